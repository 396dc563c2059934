/*
 * Builds one-day category availability and price requests for the HRS HSV web service, joins runs
 * of consecutive days that carry the same data, and sends each result. Create_Request builds the
 * request for one day and asks Get_Aufpreis for the surcharge or rebate, measured against a price
 * computed by PreiseVerfuegbarkeitenFunctions.Get_Preis. Check_Listen takes a list of such
 * requests, sorts it by date, merges neighbouring days through Check_DatenVergleich, and hands
 * each remaining request to Send_Request with bLoeschen set. Send_Request retries SOAP faults,
 * logs every request and answer, and on success marks the changes in the given DataTable. Errors
 * are logged and mailed; some are rethrown and others end the method quietly.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.BusinessLayer.WebReferences.WebService_HRS;
using System;
using System.Data;
using System.Linq;

namespace IxneDex.BusinessLayer.Connect.Portal.HRS
{
    using Preise = global::IxneDex.BusinessLayer.Admin.Preise.Preise;
    using PreisDatum = global::IxneDex.BusinessLayer.Admin.Preise.PreisDatum;
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    /// <summary>
    /// Holds no fields; each method makes its own Functions helper for logging, mail and interface
    /// data.
    /// </summary>
    public class HRSHSVCategoryAvailabilitySaveRequestFunctions
    {
        #region variablen

        #endregion

        #region webservice

        #region sends

        /// <summary>
        /// Sends one request to hsvCategoryAvailabilitySave and sorts the outcome into success,
        /// listed error or other error. bLoeschen and DataTable_Temp only matter on success, and
        /// both must be set for Update_AenderungenSchnittstelle to run with "HRS" and 0. Any
        /// exception other than a SOAP fault inside the retry loop is logged, mailed and rethrown.
        /// </summary>
        public void Send_Request(HRSHSVCategoryAvailabilitySaveRequest HRSHSVCategoryAvailabilitySaveRequest_Temp, string sHotelId, Boolean bLoeschen = false, DataTable DataTable_Temp = null)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                System.Xml.Serialization.XmlSerializer xmlsSend = new System.Xml.Serialization.XmlSerializer(typeof(HRSHSVCategoryAvailabilitySaveRequest));
                System.Xml.Serialization.XmlSerializer xmlsReceive = new System.Xml.Serialization.XmlSerializer(typeof(HRSHSVCategoryAvailabilitySaveResponse));

                // Counts attempts. The loop below runs while the count is at most 2, so the
                // service is called at most three times. A successful call sets it to 99 to leave
                // the loop.
                int iAnzahlLaeufe = 0;
                // Holds the text judged later: empty if nothing came back, otherwise the last SOAP
                // fault detail or the serialized response once one arrived.
                string sFehlermeldung = "";
                WebReferences.WebService_HRS.HSVService HSVService_Temp = new WebReferences.WebService_HRS.HSVService();

                //request
                var sSend = Functions_Temp.Get_ResponseXml(xmlsSend, HRSHSVCategoryAvailabilitySaveRequest_Temp, null, "UTF-8");
                // The outgoing XML is logged before the first attempt and kept in sSend so it can
                // go into the support mail.
                Functions_Temp.Write_ProtokollWebservice("Connect", sSend, "HRSHSVCategoryAvailabilitySave", "HRSHSVCategoryAvailabilitySave Request", sHotelId, "Hrs");

                HRSHSVCategoryAvailabilitySaveResponse HRSHSVCategoryAvailabilitySaveResponse_Temp = null;
                while (iAnzahlLaeufe <= 2)
                {
                    try
                    {
                        HRSHSVCategoryAvailabilitySaveResponse_Temp = HSVService_Temp.hsvCategoryAvailabilitySave(HRSHSVCategoryAvailabilitySaveRequest_Temp);
                        iAnzahlLaeufe = 99;
                    }
                    catch (System.Web.Services.Protocols.SoapException e)
                    {
                        // Only SOAP faults are retried; any other exception leaves the loop and
                        // reaches the outer catch. Each fault is written to both logs with its
                        // attempt number.
                        iAnzahlLaeufe++;
                        sFehlermeldung = e.Detail.InnerText;

                        Functions_Temp.Write_SchnittstelleAblaufProtokoll("Fehler Versuch " + iAnzahlLaeufe.ToString() + ": " + sFehlermeldung, "ConnectHrs");
                        Functions_Temp.Write_ProtokollWebservice("Connect", sFehlermeldung, "HRSHSVCategoryAvailabilitySave", "HRSHSVCategoryAvailabilitySave Response - FEHLER (Versuch " + iAnzahlLaeufe.ToString() + ")", sHotelId, "Hrs");
                    }
                }
                // A response replaces any earlier fault text, so a success on the second or third
                // attempt is judged by its own XML and not by the failure before it.
                if (HRSHSVCategoryAvailabilitySaveResponse_Temp != null)
                {
                    sFehlermeldung = Functions_Temp.Get_ResponseXml(xmlsReceive, HRSHSVCategoryAvailabilitySaveResponse_Temp, null, "UTF-8");
                }
                Functions_Temp.Write_ProtokollWebservice("Connect", sFehlermeldung, "HRSHSVCategoryAvailabilitySave", "HRSHSVCategoryAvailabilitySave Response", sHotelId, "Hrs");

                // Counts as success when there is nothing to read, when the text contains SUCCESS
                // or RESULTCODE, or when it contains neither ERROR nor EXCEPTION, all checked in
                // upper case. For example, a response with RESULTCODE passes even if it also holds
                // ERROR. "Rate save failed due to validation errors" contains ERROR and neither
                // success word, so it falls to the next branch.
                if (sFehlermeldung == "" || sFehlermeldung.ToUpper().Contains("SUCCESS") || sFehlermeldung.ToUpper().Contains("RESULTCODE") || (!sFehlermeldung.ToUpper().Contains("ERROR") && !sFehlermeldung.ToUpper().Contains("EXCEPTION")))
                {
                    // Check_Listen passes true here together with its table, so only its sends
                    // update the table.
                    if (DataTable_Temp != null & bLoeschen)
                    {
                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "HRS", 0);
                    }
                }
                else if (sFehlermeldung.ToUpper().Contains("YOU DON'T HAVE A VALID SESSION. PLEASE GET A NEW VALID SESSION!") || sFehlermeldung.ToUpper().Contains("SESSION IS NOT VALID") ||
                    sFehlermeldung.ToUpper().Contains("RATE SAVE FAILED DUE TO VALIDATION ERRORS") || sFehlermeldung.ToUpper().Contains("RATE MUST BE SPECIFIED FOR THE WHOLE YEAR"))
                {
                    // The listed messages are only written to the run log and send no support
                    // mail.
                    Functions_Temp.Write_SchnittstelleAblaufProtokoll("Fehler: " + sFehlermeldung, "ConnectHrs");
                }
                else
                {
                    // Any other error is logged and also mailed to support together with the
                    // request XML from sSend.
                    Functions_Temp.Write_SchnittstelleAblaufProtokoll("Fehler: " + sFehlermeldung, "ConnectHrs");
                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sSend, sFehlermeldung, "Hrs");
                }
            }
            catch (Exception ex)
            {
                // Rethrown after logging and mailing, so Check_Listen sees the failure.
                Functions_Temp.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_SchnittstelleAblaufProtokoll("Fehler: " + ex.Message, "ConnectHrs");
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Builds a request for the single day DateTime_Temp, with from and to equal, using a fixed
        /// DEU locale and EUR currency. sMapping goes into categoryType and also decides which
        /// single price detail is filled. Each of the three category ids is only used by the branch
        /// that needs it. Exceptions are logged, mailed and rethrown.
        /// </summary>
        public HRSHSVCategoryAvailabilitySaveRequest Create_Request(string sHotelId, string sSession, string sMapping, int iVerfuegbarkeit, string sZimmertyp, DateTime DateTime_Temp, double dPreis, int iBelegung,
            Admin.Preise.Preisliste Preisliste_Temp, Guid KategorieIdEz, Guid KategorieIdDz, Guid KategorieId3Z, Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRS HRS_Temp, System.Collections.Generic.List<HpVpZuschlagDaten> List_Verpflegung, Admin.Zusatzoptionen.HpVpZuschlag.Preisliste List_VerpflegungPreise)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                HRSHSVCategoryAvailabilitySaveRequest HRSHSVCategoryAvailabilitySaveRequest_Temp = new HRSHSVCategoryAvailabilitySaveRequest() { from = DateTime_Temp, to = DateTime_Temp };
                HRSHSVCategoryAvailabilitySaveRequest_Temp.session = new HRSHSVSession() { sessionId = sSession };
                HRSHSVCategoryAvailabilitySaveRequest_Temp.locale = new HRSLocale() { iso3Country = "DEU", iso3Language = "DEU", isoCurrency = "EUR" };
                // freeSale is always false, and availableRooms comes from iVerfuegbarkeit.
                HRSHSVCategoryAvailabilitySaveRequest_Temp.categoryAvailability = new HRSHSVCategoryAvailability() { categoryType = sMapping, categoryRoom = new HRSHSVCategoryRoom() { availableRooms = iVerfuegbarkeit, roomType = sZimmertyp, freeSale = false } };
                // A price of exactly 0 sends the day with no available rooms, while the price
                // detail below is still computed.
                if (dPreis == 0)
                {
                    HRSHSVCategoryAvailabilitySaveRequest_Temp.categoryAvailability.categoryRoom.availableRooms = 0;
                }

                // The comparison ignores case and surrounding spaces. EXTRABED1 prices against the
                // double-room category with occupancy 2 and iBelegungPreisVerpflegung 3. EXTRABED2
                // uses the three-bed category with 3 and 4. Both send an absolute surcharge.
                if (sMapping.Trim().ToUpper() == "EXTRABED1")
                {
                    HRSHSVCategoryAvailabilitySaveRequest_Temp.categoryAvailability.extraBedCategoryPriceDetail = new HRSHSVExtraBedCategoryPriceDetail() { surchargeAbsolute = Convert.ToDecimal(Get_Aufpreis(Preisliste_Temp, KategorieIdDz, 2, DateTime_Temp, dPreis, sHotelId, HRS_Temp, List_Verpflegung, List_VerpflegungPreise, 3)), surchargeAbsoluteSpecified = true };
                }
                else if (sMapping.Trim().ToUpper() == "EXTRABED2")
                {
                    HRSHSVCategoryAvailabilitySaveRequest_Temp.categoryAvailability.extraBedCategoryPriceDetail = new HRSHSVExtraBedCategoryPriceDetail() { surchargeAbsolute = Convert.ToDecimal(Get_Aufpreis(Preisliste_Temp, KategorieId3Z, 3, DateTime_Temp, dPreis, sHotelId, HRS_Temp, List_Verpflegung, List_VerpflegungPreise, 4)), surchargeAbsoluteSpecified = true };
                }
                else if (sMapping.Trim().ToUpper() == "ECONOMY")
                {
                    // ECONOMY sends a rebate and every other mapping sends a surcharge. In both
                    // cases iBelegung 1 uses the single-room category and any other value uses the
                    // double-room one. Only the matching field and its Specified flag are set; the
                    // other field keeps its default.
                    if (iBelegung == 1)
                    {
                        HRSHSVCategoryAvailabilitySaveRequest_Temp.categoryAvailability.economyCategoryPriceDetail = new HRSHSVEconomyCategoryPriceDetail() { rebateAbsoluteSingleRoom = Convert.ToDecimal(Get_Aufpreis(Preisliste_Temp, KategorieIdEz, 1, DateTime_Temp, dPreis, sHotelId, HRS_Temp, List_Verpflegung, List_VerpflegungPreise, 1)), rebateAbsoluteSingleRoomSpecified = true };
                    }
                    else
                    {
                        HRSHSVCategoryAvailabilitySaveRequest_Temp.categoryAvailability.economyCategoryPriceDetail = new HRSHSVEconomyCategoryPriceDetail() { rebateAbsoluteDoubleRoom = Convert.ToDecimal(Get_Aufpreis(Preisliste_Temp, KategorieIdDz, 2, DateTime_Temp, dPreis, sHotelId, HRS_Temp, List_Verpflegung, List_VerpflegungPreise, 2)), rebateAbsoluteDoubleRoomSpecified = true };
                    }
                }
                else
                {
                    // Every mapping not named above lands here, including an empty string.
                    if (iBelegung == 1)
                    {
                        HRSHSVCategoryAvailabilitySaveRequest_Temp.categoryAvailability.categoryPriceDetail = new HRSHSVCategoryPriceDetail() { surchargeSingleRoom = Convert.ToDecimal(Get_Aufpreis(Preisliste_Temp, KategorieIdEz, 1, DateTime_Temp, dPreis, sHotelId, HRS_Temp, List_Verpflegung, List_VerpflegungPreise, 1)), surchargeSingleRoomSpecified = true };
                    }
                    else
                    {
                        HRSHSVCategoryAvailabilitySaveRequest_Temp.categoryAvailability.categoryPriceDetail = new HRSHSVCategoryPriceDetail() { surchargeDoubleRoom = Convert.ToDecimal(Get_Aufpreis(Preisliste_Temp, KategorieIdDz, 2, DateTime_Temp, dPreis, sHotelId, HRS_Temp, List_Verpflegung, List_VerpflegungPreise, 2)), surchargeDoubleRoomSpecified = true };
                    }
                }
                return HRSHSVCategoryAvailabilitySaveRequest_Temp;
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Decides whether two requests carry the same data so Check_Listen may join them; from, to
        /// and the session are not compared. Returns false at the first difference and true if none
        /// is found. Because categoryType is compared first and Create_Request picks the price
        /// detail from that value, requests built by Create_Request that reach the price checks
        /// hold the same kind of detail object.
        /// </summary>
        public Boolean Check_DatenVergleich(HRSHSVCategoryAvailabilitySaveRequest HRSHSVCategoryAvailabilitySaveRequest_1, HRSHSVCategoryAvailabilitySaveRequest HRSHSVCategoryAvailabilitySaveRequest_2, string sHotelId)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                //categoryType
                if (HRSHSVCategoryAvailabilitySaveRequest_1.categoryAvailability.categoryType != HRSHSVCategoryAvailabilitySaveRequest_2.categoryAvailability.categoryType)
                {
                    return false;
                }

                //AnzahlZimmer
                if (HRSHSVCategoryAvailabilitySaveRequest_1.categoryAvailability.categoryRoom.availableRooms != HRSHSVCategoryAvailabilitySaveRequest_2.categoryAvailability.categoryRoom.availableRooms)
                {
                    return false;
                }

                //Zimmerart
                if (HRSHSVCategoryAvailabilitySaveRequest_1.categoryAvailability.categoryRoom.roomType != HRSHSVCategoryAvailabilitySaveRequest_2.categoryAvailability.categoryRoom.roomType)
                {
                    return false;
                }

                //ExtraBed/Preise
                if (HRSHSVCategoryAvailabilitySaveRequest_1.categoryAvailability.extraBedCategoryPriceDetail != null)
                {
                    if (HRSHSVCategoryAvailabilitySaveRequest_1.categoryAvailability.extraBedCategoryPriceDetail.surchargeAbsolute != HRSHSVCategoryAvailabilitySaveRequest_2.categoryAvailability.extraBedCategoryPriceDetail.surchargeAbsolute)
                    {
                        return false;
                    }
                }

                //Economy/Preise
                if (HRSHSVCategoryAvailabilitySaveRequest_1.categoryAvailability.economyCategoryPriceDetail != null)
                {
                    // Both rebate fields are compared. The one Create_Request left unset is 0 on
                    // both sides, so only the filled field can differ.
                    if (HRSHSVCategoryAvailabilitySaveRequest_1.categoryAvailability.economyCategoryPriceDetail.rebateAbsoluteSingleRoom != HRSHSVCategoryAvailabilitySaveRequest_2.categoryAvailability.economyCategoryPriceDetail.rebateAbsoluteSingleRoom)
                    {
                        return false;
                    }

                    if (HRSHSVCategoryAvailabilitySaveRequest_1.categoryAvailability.economyCategoryPriceDetail.rebateAbsoluteDoubleRoom != HRSHSVCategoryAvailabilitySaveRequest_2.categoryAvailability.economyCategoryPriceDetail.rebateAbsoluteDoubleRoom)
                    {
                        return false;
                    }
                }

                //Preise
                if (HRSHSVCategoryAvailabilitySaveRequest_1.categoryAvailability.categoryPriceDetail != null)
                {
                    // As with the rebates, both surcharge fields are compared and the unset one
                    // stays 0.
                    if (HRSHSVCategoryAvailabilitySaveRequest_1.categoryAvailability.categoryPriceDetail.surchargeSingleRoom != HRSHSVCategoryAvailabilitySaveRequest_2.categoryAvailability.categoryPriceDetail.surchargeSingleRoom)
                    {
                        return false;
                    }

                    if (HRSHSVCategoryAvailabilitySaveRequest_1.categoryAvailability.categoryPriceDetail.surchargeDoubleRoom != HRSHSVCategoryAvailabilitySaveRequest_2.categoryAvailability.categoryPriceDetail.surchargeDoubleRoom)
                    {
                        return false;
                    }
                }

                //wenn alle gleich sind
                return true;
            }
            catch (Exception ex)
            {
                // Any exception is logged and mailed and counts as different data, so those days
                // are sent separately.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Sorts the requests by start date, joins runs of consecutive days with equal data, and
        /// sends each remaining request. The merge changes the to date on the request objects
        /// themselves, which the caller still holds, but the caller's list keeps its order and
        /// count because sorting builds a new list. An empty list sends nothing. Exceptions,
        /// including one rethrown by Send_Request, are logged and mailed but not passed on, and
        /// requests after the failing one are not sent.
        /// </summary>
        public void Check_Listen(System.Collections.Generic.List<HRSHSVCategoryAvailabilitySaveRequest> List_Aenderungen, string sHotelId, DataTable DataTable_Temp)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                if (List_Aenderungen.Count > 0)
                {
                    //sortieren nach datum
                    List_Aenderungen = System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(List_Aenderungen, x => x.from));

                    //wenn die daten gleich sind und nebeneinander stehen, daten kombinieren
                    for (int iCount = 0; iCount < List_Aenderungen.Count; iCount++)
                    {
                        // Each entry is compared with its next neighbour; the last entry has none.
                        if (List_Aenderungen.Count > iCount + 1)
                        {
                            // Days count as adjacent when the current end plus one day equals the
                            // next start, compared by date only.
                            if (List_Aenderungen[iCount].to.AddDays(1).Date == List_Aenderungen[iCount + 1].from.Date)
                            {
                                if (Check_DatenVergleich(List_Aenderungen[iCount], List_Aenderungen[iCount + 1], sHotelId))
                                {
                                    //1. datum setzen
                                    List_Aenderungen[iCount].to = List_Aenderungen[iCount + 1].to;

                                    //2. datum aus liste nehmen
                                    List_Aenderungen.RemoveAt(iCount + 1);
                                    // Steps back so the loop's increment revisits the same entry,
                                    // which is then compared with its new neighbour. Example:
                                    // equal data on days 1, 2 and 3 becomes 1 to 2, then 1 to 3,
                                    // leaving one request.
                                    iCount = iCount - 1;
                                }
                            }
                        }
                    }

                    //übergebe
                    for (int iCount = 0; iCount < List_Aenderungen.Count; iCount++)
                    {
                        // Each request is sent with bLoeschen true and the same DataTable, so
                        // every successful send calls Update_AenderungenSchnittstelle for that
                        // table again.
                        Send_Request(List_Aenderungen[iCount], sHotelId, true, DataTable_Temp);
                    }
                }
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        #endregion
        /// <summary>
        /// Returns the amount sent as surcharge or rebate: the distance between dPreis and the
        /// price computed for this category, person entry and day. iBelegung selects the person
        /// entry, and iBelegungPreisVerpflegung is only passed on to Get_Preis. Returns 999 when no
        /// category, person or day entry is found, and also after any exception, which is logged
        /// and mailed.
        /// </summary>
        private double Get_Aufpreis(Admin.Preise.Preisliste Preisliste_Temp, Guid KategorieId, int iBelegung, DateTime DateTime_Temp, double dPreis, string sHotelId, Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRS HRS_Temp, System.Collections.Generic.List<HpVpZuschlagDaten> List_Verpflegung, Admin.Zusatzoptionen.HpVpZuschlag.Preisliste List_VerpflegungPreise, int iBelegungPreisVerpflegung)
        {
            Functions Functions_Temp = new Functions();
            PreiseVerfuegbarkeitenFunctions PreiseVerfuegbarkeitenFunctions_Temp = new PreiseVerfuegbarkeitenFunctions();
            try
            {
                // A null Preisliste_Temp or L_P throws here and ends in the catch with 999.
                Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == KategorieId);

                // Read on every call, even when the lookups below find nothing and 999 is
                // returned.
                var bHotlineV4Aktiv = Functions_Temp.Check_HotlineV4Aktiv(sHotelId);

                if (Preise_Temp != null && Preise_Temp.L_P != null)
                {
                    Person Person_Temp = Preise_Temp.L_P.FirstOrDefault(o => o.iAnz == iBelegung);
                    // For per-room pricing, the entry with iAnz -1 replaces the occupancy lookup
                    // above, so iBelegung plays no part.
                    if (Preise_Temp.enumPreisArt == Kategorie.EnumPreisArt.ProZimmer)
                    {
                        Person_Temp = Preise_Temp.L_P.FirstOrDefault(o => o.iAnz == -1);
                    }
                    if (Person_Temp != null && Person_Temp.L_PD != null)
                    {
                        // Only an entry whose date matches the day, ignoring time, is used; the
                        // first match wins.
                        PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                        if (PreisDatum_Temp != null)
                        {
                            // The stored day price goes through Get_Preis together with
                            // List_Verpflegung, List_VerpflegungPreise and the HotlineV4 flag, and
                            // that result is the reference for the difference.
                            double dPreisVerpflegung = PreiseVerfuegbarkeitenFunctions_Temp.Get_Preis(HRS_Temp, sHotelId, PreisDatum_Temp.dPreis, KategorieId, DateTime_Temp, List_Verpflegung, List_VerpflegungPreise, iBelegungPreisVerpflegung, bHotlineV4Aktiv);
                            //wenn gleich, dann auf prozent
                            double Preis = dPreis - dPreisVerpflegung;
                            // Equal prices would give 0, so 10 percent of the computed price is
                            // used instead, or 1 if that is still 0. Example: dPreis 100 against
                            // 100 gives 10; both at 0 gives 1.
                            if (Preis == 0)
                            {
                                Preis = (dPreisVerpflegung / 100) * 10;

                                if (Preis == 0)
                                {
                                    Preis = 1;
                                }
                            }
                            // The sign is dropped, so dPreis 80 against 100 and dPreis 120 against
                            // 100 both return 20.
                            if (Preis < 0)
                            {
                                Preis = Preis * -1;
                            }
                            return Preis;
                        }
                    }
                }
                // Reached when no matching category, person or day entry exists.
                return 999;
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return 999;
            }
        }

        #endregion
    }
}
