/*
 * Builds hotel_availability_rates_set_rq XML requests for the ImWeb channel target and posts them.
 * The requests are filled from a hotel's categories, prices, availabilities, contingents, minimum
 * stays and arrival and departure days, and every exchange is logged. Send_DatenKomplett walks
 * each mapped category day by day, from today to 31 December two years ahead. It fills one-day
 * periods through the private Get_* helpers, merges runs of equal days with Check_Daten and sends
 * one request per category and year. The five Send_*Aenderung methods instead turn rows of a
 * change table into one-day periods, sort and merge them, send a single request and hand the table
 * to Update_AenderungenSchnittstelle when the answer is accepted. The class has no fields, so
 * nothing is shared between calls; errors are logged and mailed, and Send_DatenKomplett and the
 * Get_* helpers rethrow them while the Send_*Aenderung methods absorb them.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt;
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.ImWeb
{
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    /// <summary>
    /// Has no fields, so an instance keeps no state between calls and any method can be called on
    /// its own in any order. Every helper object a method needs is created inside that method.
    /// </summary>
    public class hotel_availability_rates_set_rqFunctions
    {
        #region Öffentliche Methoden

        /// <summary>
        /// Nothing to initialise, because all data is loaded per call inside the send methods.
        /// </summary>
        public hotel_availability_rates_set_rqFunctions()
        {
        }

        // Kategoriedaten komplett an das Zielsystem senden
        public void Send_DatenKomplett(string sHotelId)
        {
            // Created before the try block so the catch handler below can still use it to write
            // the error log and the error mail.
            Functions Functions_Temp = new Functions();

            try
            {
                // Both strings are overwritten on every pass of the year loop, so after the loop
                // they only hold the last request and response.
                string sPostDatenAnZiel = "";
                string sPostAntwortVonZiel = "";

                // Each loader below is created once per call and reused for every category and
                // year inside the loops.
                ImWebFunctions ImWebFunctions_Temp = new ImWebFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                PreiseFunctions PreiseFunctions_Temp = new PreiseFunctions();
                MindestaufenthaltFunctions MindestaufenthaltFunctions_Temp = new MindestaufenthaltFunctions();
                AnreisetageFunctions AnreisetageFunctions_Temp = new AnreisetageFunctions();
                AbreisetageFunctions AbreisetageFunctions_Temp = new AbreisetageFunctions();
                KontingentDatenFunctions KontingentDatenFunctions_Temp = new KontingentDatenFunctions();
                KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeitFunctions_Temp = new KontingentVerfuegbarkeitFunctions();

                // The connection settings hold the credentials, the five section flags, the
                // retained availabilities per category, the markup and the Id used in the mapping
                // lookup. They are read once and used for all categories and years.
                global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.ImWeb ImWeb_Temp = ImWebFunctions_Temp.Get_ImWeb(sHotelId, "Connect");

                // The contingent list is loaded and filtered before the hotel id and the active
                // flag are checked, so this read happens even when nothing is sent afterwards.
                List<KontingentDaten> List_KontingentDaten = KontingentDatenFunctions_Temp.Get_KontingentListe(sHotelId);
                // Removes inactive contingents and those whose expiry date lies before today; an
                // expiry of today is kept. After RemoveAt the index steps back so the element that
                // moved into the freed slot is not skipped. For example, [A inactive, B active and
                // expired, C active] removes A at index 0, revisits index 0 and removes B, then
                // keeps C.
                for (int iKontingent = 0; iKontingent < List_KontingentDaten.Count; iKontingent++)
                {
                    if (List_KontingentDaten[iKontingent].bAktiv)
                    {
                        // The expiry is a string parsed with Convert.ToDateTime. An unparseable
                        // value throws, reaches the catch below and is rethrown to the caller.
                        if (Convert.ToDateTime(List_KontingentDaten[iKontingent].sVerfallsdatum).Date < DateTime.Now.Date)
                        {
                            List_KontingentDaten.RemoveAt(iKontingent);
                            iKontingent--;
                        }
                    }
                    else
                    {
                        List_KontingentDaten.RemoveAt(iKontingent);
                        iKontingent--;
                    }
                }

                // A request is only built when Check_HotelId accepts the hotel and the connection
                // is active; otherwise the method returns without sending or logging anything.
                if ((Functions_Temp.Check_HotelId(sHotelId)) && (ImWeb_Temp.bAktiv))
                {
                    // At least one of the five sections must be enabled. The per-day helpers below
                    // are then called only for the enabled ones.
                    if ((ImWeb_Temp.bPreise) || (ImWeb_Temp.bVerfuegbarkeiten) || (ImWeb_Temp.bMindestaufenthalt) || (ImWeb_Temp.bAnreise) || (ImWeb_Temp.bAbreise))
                    {
                        List<Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false);
                        // Every category gets its own requests. Categories are never mixed in one
                        // request body.
                        for (int iKategorie = 0; iKategorie < List_Kategorie.Count; iKategorie++)
                        {
                            // The number of rooms held back for this category defaults to 0 when
                            // the settings have no retained list or no entry for the category.
                            // Get_Verfuegbarkeit subtracts it from the stored room count.
                            int iVerfuegbarkeit = 0;

                            if (ImWeb_Temp.List_Verfuegbarkeiten != null)
                            {
                                Verfuegbarkeit Verfuegbarkeit_Temp = ImWeb_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                if (Verfuegbarkeit_Temp != null)
                                {
                                    iVerfuegbarkeit = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                                }
                            }

                            // The category is processed only when Get_MappingSystem returns
                            // something other than the category's own sMapping. The returned value
                            // becomes the numeric iRoomCategoryId through Get_Integer in every
                            // period below.
                            string sMapping = Functions_Temp.Get_MappingSystem(sHotelId, List_Kategorie[iKategorie].Id, List_Kategorie[iKategorie].sMapping, "IMWEB", "KATEGORIE_ID", ImWeb_Temp.Id.ToString());
                            if (sMapping != List_Kategorie[iKategorie].sMapping)
                            {
                                // Runs for the current year and the two following ones. For year N
                                // the loop covers N, N+1 and N+2, which makes three requests per
                                // mapped category. The upper bound is recomputed from DateTime.Now
                                // on each pass.
                                int iJahr = DateTime.Now.Year;
                                while (iJahr <= (DateTime.Now.AddYears(2).Year))
                                {
                                    // A fresh request object per year means that periods of
                                    // different years never share one request. The authentication
                                    // block is copied from the connection settings each time.
                                    hotel_availability_rates_set_rq.Daten hotel_availability_rates_set_rq_Temp = new hotel_availability_rates_set_rq.Daten
                                    {
                                        Authentication = new hotel_availability_rates_set_rq.Authentication
                                        {
                                            sCdataCompany = ImWeb_Temp.sHotelIdImWeb,
                                            sCdataPassword = ImWeb_Temp.sPasswort,
                                            sCdataUser = ImWeb_Temp.sBenutzer
                                        }
                                    };

                                    // An empty period that only holds the slot until the first day
                                    // of the year replaces it in the merge step below.
                                    hotel_availability_rates_set_rq.Period hotel_availability_rates_set_rq_Period_Alt = new hotel_availability_rates_set_rq.Period();

                                    // The current year starts today, so past days are not sent.
                                    // Each later year starts on 1 January.
                                    DateTime DateTime_Datum = DateTime.Now;
                                    if (iJahr != DateTime.Now.Year)
                                    {
                                        DateTime_Datum = new DateTime(iJahr, 1, 1);
                                    }

                                    // Prices, minimum stays and arrival and departure days are
                                    // loaded per year because each loader takes the year as an
                                    // argument. They are reloaded for every category even though
                                    // the same year is read each time.
                                    Preisliste Preisliste_Temp = PreiseFunctions_Temp.Get_Preiseliste(sHotelId, "Connect", iJahr);
                                    Mindestaufenthalt Mindestaufenthalt_Temp = MindestaufenthaltFunctions_Temp.Get_Mindestaufenthalt(sHotelId, "Connect", iJahr);
                                    Anreisetage Anreisetage_Temp = AnreisetageFunctions_Temp.Get_Anreisetage(iJahr, sHotelId, "Connect");
                                    Abreisetage Abreisetage_Temp = AbreisetageFunctions_Temp.Get_Abreisetage(iJahr, sHotelId, "Connect");

                                    // Collects one availability list per remaining contingent and
                                    // month, which is 12 lists per contingent and year. Because
                                    // this sits inside the category loop it is repeated for each
                                    // category. Get_Verfuegbarkeit later finds the right list by
                                    // contingent Id and month.
                                    List<KontingentVerfuegbarkeitListe> List_KontingentVerfuegbarkeit = new List<KontingentVerfuegbarkeitListe>();
                                    for (int iKontingent = 0; iKontingent < List_KontingentDaten.Count; iKontingent++)
                                    {
                                        for (int iMonat = 1; iMonat <= 12; iMonat++)
                                        {
                                            List_KontingentVerfuegbarkeit.Add(KontingentVerfuegbarkeitFunctions_Temp.Get_KontingentVerfuegbarkeitListe(sHotelId, "Connect", List_KontingentDaten[iKontingent].Id, iJahr, iMonat));
                                        }
                                    }

                                    // The cursor runs from the start date up to and including 31
                                    // December of iJahr, one day per pass.
                                    DateTime DateTime_Temp = DateTime_Datum.Date;

                                    // Both sides are compared as dates without time, so 31
                                    // December is always the last pass whatever the time of day.
                                    while (DateTime_Temp <= (new DateTime(iJahr, 12, 31)).Date)
                                    {
                                        // Each day starts as its own period with the same start
                                        // and end date in yyyy-MM-dd form. Every period carries
                                        // the rate type "standard", so that field never stops two
                                        // days from being merged.
                                        hotel_availability_rates_set_rq.Period hotel_availability_rates_set_rq_Period_Neu = new hotel_availability_rates_set_rq.Period
                                        {
                                            sStart = DateTime_Temp.ToString("yyyy-MM-dd"),
                                            sEnde = DateTime_Temp.ToString("yyyy-MM-dd"),
                                            iRoomCategoryId = Functions_Temp.Get_Integer(sMapping),
                                            sRateType = "standard"
                                        };

                                        // Each helper writes only its own fields, so the order of
                                        // these five calls does not change the result. Get_Preis
                                        // writes the three price fields, Get_Verfuegbarkeit
                                        // sRoomQuantity, and the others sAnreise, sAbreise and
                                        // sMinimumStay. A disabled section leaves its fields as
                                        // constructed, so they stay equal from day to day and do
                                        // not block merging.
                                        if (ImWeb_Temp.bPreise)
                                        {
                                            // The category's minimum, standard and maximum
                                            // occupancy decide which person prices are read for
                                            // the single-occupancy rate and the extra-bed
                                            // surcharge.
                                            Get_Preis(ref hotel_availability_rates_set_rq_Period_Neu,
                                                      Preisliste_Temp,
                                                      List_Kategorie[iKategorie].Id,
                                                      DateTime_Temp,
                                                      List_Kategorie[iKategorie].iMin,
                                                      List_Kategorie[iKategorie].iStd,
                                                      List_Kategorie[iKategorie].iMax,
                                                      sHotelId,
                                                      ImWeb_Temp);
                                        }

                                        if (ImWeb_Temp.bVerfuegbarkeiten)
                                        {
                                            // The price list is passed here as well because the
                                            // stored room counts for a day are read from the price
                                            // entry of the category.
                                            Get_Verfuegbarkeit(ref hotel_availability_rates_set_rq_Period_Neu,
                                                               Preisliste_Temp,
                                                               List_Kategorie[iKategorie].Id,
                                                               DateTime_Temp,
                                                               sHotelId,
                                                               iVerfuegbarkeit,
                                                               List_KontingentDaten,
                                                               List_KontingentVerfuegbarkeit);
                                        }

                                        if (ImWeb_Temp.bAnreise)
                                        {
                                            // Leaves sAnreise untouched when no arrival entry
                                            // exists for the day.
                                            Get_Anreisetage(ref hotel_availability_rates_set_rq_Period_Neu, 
                                                            Anreisetage_Temp, 
                                                            List_Kategorie[iKategorie].Id, 
                                                            DateTime_Temp, 
                                                            sHotelId);
                                        }

                                        if (ImWeb_Temp.bAbreise)
                                        {
                                            // Leaves sAbreise untouched when no departure entry
                                            // exists for the day.
                                            Get_Abreisetage(ref hotel_availability_rates_set_rq_Period_Neu, 
                                                            Abreisetage_Temp, 
                                                            List_Kategorie[iKategorie].Id, 
                                                            DateTime_Temp, 
                                                            sHotelId);
                                        }

                                        if (ImWeb_Temp.bMindestaufenthalt)
                                        {
                                            // Leaves sMinimumStay untouched when no minimum-stay
                                            // entry exists for the day.
                                            Get_Mindestaufenthalt(ref hotel_availability_rates_set_rq_Period_Neu, 
                                                                  Mindestaufenthalt_Temp, 
                                                                  List_Kategorie[iKategorie].Id, 
                                                                  DateTime_Temp,
                                                                  sHotelId);
                                        }

                                        // This run-length merge keeps one open period. On the
                                        // first day the new period simply becomes the open one and
                                        // nothing is added to the request yet.
                                        if (DateTime_Temp == DateTime_Datum.Date)
                                        {
                                            hotel_availability_rates_set_rq_Period_Alt = hotel_availability_rates_set_rq_Period_Neu;
                                        }
                                        else if (DateTime_Temp == (new DateTime(iJahr, 12, 31)).Date)
                                        {
                                            // On 31 December the open period is either extended to
                                            // include the last day and added, or added together
                                            // with the last day as a separate period. For example,
                                            // starting on 29 December with prices 80, 80, 90 gives
                                            // 29–30 December at 80 and 31 December at 90, which
                                            // are two periods.
                                            if (Check_Daten(sHotelId, hotel_availability_rates_set_rq_Period_Alt, hotel_availability_rates_set_rq_Period_Neu))
                                            {
                                                // A merged end is rewritten with a date-and-time
                                                // format, while freshly created periods carry a
                                                // date-only end.
                                                hotel_availability_rates_set_rq_Period_Alt.sEnde = DateTime_Temp.ToString("yyyy-MM-ddTHH:mm:ss");
                                                hotel_availability_rates_set_rq_Temp.List_Period.Add(hotel_availability_rates_set_rq_Period_Alt);
                                            }
                                            else
                                            {
                                                hotel_availability_rates_set_rq_Temp.List_Period.Add(hotel_availability_rates_set_rq_Period_Alt);
                                                hotel_availability_rates_set_rq_Temp.List_Period.Add(hotel_availability_rates_set_rq_Period_Neu);
                                            }
                                        }
                                        else
                                        {
                                            // On a middle day, an equal period only moves the end
                                            // of the open period forward.
                                            if (Check_Daten(sHotelId, hotel_availability_rates_set_rq_Period_Alt, hotel_availability_rates_set_rq_Period_Neu))
                                            {
                                                hotel_availability_rates_set_rq_Period_Alt.sEnde = DateTime_Temp.ToString("yyyy-MM-ddTHH:mm:ss");
                                            }
                                            else
                                            {
                                                // On a change, the open period is added and the
                                                // current day opens the next run. Since a new Period
                                                // object is created every day, the added period is
                                                // not changed by later days.
                                                hotel_availability_rates_set_rq_Temp.List_Period.Add(hotel_availability_rates_set_rq_Period_Alt);
                                                hotel_availability_rates_set_rq_Period_Alt = hotel_availability_rates_set_rq_Period_Neu;
                                            }
                                        }

                                        // Advances the cursor by one day. The loop ends after 31
                                        // December has been handled in the branch above.
                                        DateTime_Temp = DateTime_Temp.AddDays(1);
                                    }

                                    // An empty prefix makes the serializer write this namespace as
                                    // the default namespace with no prefix on the elements.
                                    XmlSerializerNamespaces XmlSerializerNamespaces_Temp = new XmlSerializerNamespaces();
                                    XmlSerializerNamespaces_Temp.Add("", "https://zimmer.im-web.de/Schnittstellen/xmlschema");

                                    // The serializer is built from the request type on each pass.
                                    XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(hotel_availability_rates_set_rq.Daten));

                                    // Serializes the whole request for the year, including
                                    // authentication and all merged periods, as UTF-8 text.
                                    sPostDatenAnZiel = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, hotel_availability_rates_set_rq_Temp, XmlSerializerNamespaces_Temp, "UTF-8");
                                    // The first 39 characters of the serialized text are cut off
                                    // before posting. The rest goes out as a text/xml POST, and
                                    // the response body is kept as a string.
                                    sPostAntwortVonZiel = Functions_Temp.Send_Request("https://zimmerdemo.im-web.de/Schnittstellen/ZiW.php", sPostDatenAnZiel.Substring(39), "", "", "text/xml", false, null, "POST");

                                    // Request and response are both written to the web-service log
                                    // for every year, even when the response is empty.
                                    Functions_Temp.Write_ProtokollWebservice("Connect", sPostDatenAnZiel, "hotel_availability_rates_set_rq", "https://zimmerdemo.im-web.de/Schnittstellen/ZiW.php Request", sHotelId, "ImWeb");
                                    Functions_Temp.Write_ProtokollWebservice("Connect", sPostAntwortVonZiel, "hotel_availability_rates_set_rq", "https://zimmerdemo.im-web.de/Schnittstellen/ZiW.php Response", sHotelId, "ImWeb");

                                    // An empty or whitespace response triggers no mail. Otherwise
                                    // the response is upper-cased and a support mail is sent when
                                    // it lacks SUCCESS or contains ERROR. For example, a response
                                    // holding both ERROR and SUCCESS is mailed.
                                    if (!string.IsNullOrWhiteSpace(sPostAntwortVonZiel))
                                    {
                                        if (!(sPostAntwortVonZiel.ToUpper().Contains("SUCCESS")) || (sPostAntwortVonZiel.ToUpper().Contains("ERROR")))
                                        {
                                            Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sPostDatenAnZiel, sPostAntwortVonZiel, "Im-Web");
                                        }
                                    }

                                    // The next year is sent whatever the response was, so a
                                    // rejected year does not stop the later ones.
                                    iJahr++;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                // Any exception from loading, the helpers or sending is logged and mailed, then
                // rethrown. The remaining categories and years of this run are therefore not sent,
                // and the caller receives the exception.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                throw;
            }
        }

        #endregion

        #region private Methoden

        // Preisdaten prüfen
        private bool Check_Daten(string sHotelId,
                                 hotel_availability_rates_set_rq.Period Period_Alt,
                                 hotel_availability_rates_set_rq.Period Period_Neu)
        {
            // Created before the try block so the catch handler can write the error log.
            Functions Functions_Temp = new Functions();

            // Compares 14 content fields in a fixed order and returns false at the first
            // difference. Start, end and room category are not compared; callers check category
            // and date adjacency themselves. String comparison here is by value, so two nulls
            // count as equal while null and an empty string differ.
            try
            {
                if (Period_Alt.sAbreise != Period_Neu.sAbreise)
                {
                    return false;
                }
                if (Period_Alt.sAnreise != Period_Neu.sAnreise)
                {
                    return false;
                }
                if (Period_Alt.sExactStay != Period_Neu.sExactStay)
                {
                    return false;
                }
                if (Period_Alt.sExactStayThrough != Period_Neu.sExactStayThrough)
                {
                    return false;
                }
                if (Period_Alt.sMaximumStay != Period_Neu.sMaximumStay)
                {
                    return false;
                }
                if (Period_Alt.sMaximumStayThrough != Period_Neu.sMaximumStayThrough)
                {
                    return false;
                }
                if (Period_Alt.sMinimumStay != Period_Neu.sMinimumStay)
                {
                    return false;
                }
                if (Period_Alt.sMinimumStayThrough != Period_Neu.sMinimumStayThrough)
                {
                    return false;
                }
                if (Period_Alt.sRate != Period_Neu.sRate)
                {
                    return false;
                }
                if (Period_Alt.sRateSingleOccupancy != Period_Neu.sRateSingleOccupancy)
                {
                    return false;
                }
                if (Period_Alt.sRateType != Period_Neu.sRateType)
                {
                    return false;
                }
                if (Period_Alt.sRoomQuantity != Period_Neu.sRoomQuantity)
                {
                    return false;
                }
                if (Period_Alt.sRoomQuantityInRate != Period_Neu.sRoomQuantityInRate)
                {
                    return false;
                }
                if (Period_Alt.sSurchargeExtraBed != Period_Neu.sSurchargeExtraBed)
                {
                    return false;
                }

                // All 14 fields are equal, so the two periods may be joined into one date range.
                return true;
            }
            catch (Exception Exception_Temp)
            {
                // An exception is logged without a mail, and false is returned. The two periods
                // then simply stay separate.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                return false;
            }
        }

        // set_rq-Werte für Preise ermitteln
        private void Get_Preis(ref hotel_availability_rates_set_rq.Period Period_Temp,
                               Preisliste Preisliste_Temp,
                               Guid KategorieId,
                               DateTime DateTime_Temp,
                               int iBelegungMin,
                               int iBelegungStd,
                               int iBelegungMax,
                               string sHotelId,
                               global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.ImWeb ImWeb_Temp)
        {
            // Fills the price fields of one period for one category and day. When the price list,
            // the category entry or the day entry is missing, the period keeps its fields
            // unchanged.
            try
            {
                // Guards against a missing price list or one without entries before the category
                // lookup.
                if ((Preisliste_Temp != null) && (Preisliste_Temp.L_P != null))
                {
                    // Takes the first price entry whose KId equals the category. Person prices
                    // hang below it in L_P.
                    Preise Preis_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == KategorieId);
                    if ((Preis_Temp != null) && (Preis_Temp.L_P != null))
                    {
                        // Datum-Preise
                        if (Preis_Temp.enumPreisArt == global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson)
                        {
                            // Stays 0 when no standard-occupancy price exists for the day. The
                            // extra-bed surcharge below then subtracts 0.
                            double dPreis_Standardbelegung = 0;

                            // Personenpreise Standardbelegung
                            Person Person_Temp = Preis_Temp.L_P.FirstOrDefault(o => o.iAnz == iBelegungStd);
                            // The person-price list entry with iAnz equal to the standard
                            // occupancy supplies sRate.
                            if ((Person_Temp != null) && (Person_Temp.L_PD != null))
                            {
                                // Matches the day by date only, so a time part on either side does
                                // not matter.
                                PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                if (PreisDatum_Temp != null)
                                {
                                    // The markup is added only when both the markup and the price
                                    // are above 0. The amount type adds it as a fixed sum, and any
                                    // other type treats it as a percentage. For example, price 80
                                    // with a 10% markup gives 80 + 0.8 × 10 = 88.
                                    double dPreisTemp = PreisDatum_Temp.dPreis;
                                    if ((ImWeb_Temp.dAufpreis > 0) && (dPreisTemp > 0))
                                    {
                                        if (ImWeb_Temp.enumPreisart == EnumPreisart.Betrag)
                                        {
                                            dPreisTemp = dPreisTemp + ImWeb_Temp.dAufpreis;
                                        }
                                        else
                                        {
                                            dPreisTemp = dPreisTemp + ((dPreisTemp / 100) * ImWeb_Temp.dAufpreis);
                                        }
                                    }
                                    // "F" gives two decimals in the current culture, and any comma
                                    // is then turned into a dot. For example, 88 becomes "88.00"
                                    // in every culture.
                                    Period_Temp.sRate = dPreisTemp.ToString("F").Replace(",", ".");
                                    // The marked-up standard price is kept for the surcharge
                                    // calculation below.
                                    dPreis_Standardbelegung = dPreisTemp;
                                }
                            }

                            // Personenpreise Einzelbelegung
                            if (iBelegungMin == 1)
                            {
                                // The single-occupancy rate is read only when the category's
                                // minimum occupancy is 1, from the person-price list entry with
                                // iAnz equal to 1.
                                Person_Temp = Preis_Temp.L_P.FirstOrDefault(o => o.iAnz == 1);
                                if ((Person_Temp != null) && (Person_Temp.L_PD != null))
                                {
                                    PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                    if (PreisDatum_Temp != null)
                                    {
                                        // Gets the same markup rule as the standard price before
                                        // it is formatted.
                                        double dPreisTemp = PreisDatum_Temp.dPreis;
                                        if ((ImWeb_Temp.dAufpreis > 0) && (dPreisTemp > 0))
                                        {
                                            if (ImWeb_Temp.enumPreisart == EnumPreisart.Betrag)
                                            {
                                                dPreisTemp = dPreisTemp + ImWeb_Temp.dAufpreis;
                                            }
                                            else
                                            {
                                                dPreisTemp = dPreisTemp + ((dPreisTemp / 100) * ImWeb_Temp.dAufpreis);
                                            }
                                        }
                                        // Uses the same two-decimal, dot-separated format as
                                        // sRate.
                                        Period_Temp.sRateSingleOccupancy = dPreisTemp.ToString("F").Replace(",", ".");
                                    }
                                }
                            }

                            // Personenpreise Mehrbelegung
                            if ((iBelegungStd + 1) <= iBelegungMax)
                            {
                                // The occupancy one above standard is read only when it does not
                                // exceed the category's maximum. For example, standard 2 and
                                // maximum 4 read iAnz 3; standard 2 and maximum 2 read nothing.
                                Person_Temp = Preis_Temp.L_P.FirstOrDefault(o => o.iAnz == (iBelegungStd + 1));
                                if ((Person_Temp != null) && (Person_Temp.L_PD != null))
                                {
                                    PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                    if (PreisDatum_Temp != null)
                                    {
                                        // Gets the same markup rule as the standard price, so both
                                        // sides of the subtraction are compared after markup.
                                        double dPreisTemp = PreisDatum_Temp.dPreis;
                                        if ((ImWeb_Temp.dAufpreis > 0) && (dPreisTemp > 0))
                                        {
                                            if (ImWeb_Temp.enumPreisart == EnumPreisart.Betrag)
                                            {
                                                dPreisTemp = dPreisTemp + ImWeb_Temp.dAufpreis;
                                            }
                                            else
                                            {
                                                dPreisTemp = dPreisTemp + ((dPreisTemp / 100) * ImWeb_Temp.dAufpreis);
                                            }
                                        }
                                        // The surcharge is the marked-up price for one more person
                                        // minus the marked-up standard price. For example, 110 −
                                        // 88 gives "22.00".
                                        Period_Temp.sSurchargeExtraBed = (dPreisTemp - dPreis_Standardbelegung).ToString("F").Replace(",", ".");
                                    }
                                }
                            }
                        }

                        // Pauschalpreise
                        else
                        {
                            // Flat prices are stored under the person count -1 instead of a real
                            // occupancy.
                            Person Person_Temp = Preis_Temp.L_P.FirstOrDefault(o => o.iAnz == -1);
                            if ((Person_Temp != null) && (Person_Temp.L_PD != null))
                            {
                                PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                if (PreisDatum_Temp != null)
                                {
                                    // The same markup rule applies to the flat price before it is
                                    // written.
                                    double dPreisTemp = PreisDatum_Temp.dPreis;
                                    if ((ImWeb_Temp.dAufpreis > 0) && (dPreisTemp > 0))
                                    {
                                        if (ImWeb_Temp.enumPreisart == EnumPreisart.Betrag)
                                        {
                                            dPreisTemp = dPreisTemp + ImWeb_Temp.dAufpreis;
                                        }
                                        else
                                        {
                                            dPreisTemp = dPreisTemp + ((dPreisTemp / 100) * ImWeb_Temp.dAufpreis);
                                        }
                                    }
                                    // A flat price is sent as both the regular and the
                                    // single-occupancy rate, and no extra-bed surcharge is set.
                                    Period_Temp.sRate = dPreisTemp.ToString("F").Replace(",", ".");
                                    Period_Temp.sRateSingleOccupancy = dPreisTemp.ToString("F").Replace(",", ".");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                // The error is logged and mailed here and then rethrown. Send_DatenKomplett's own
                // catch therefore logs and mails the same exception a second time.
                Functions Functions_Temp = new Functions();
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                throw;
            }
        }

        // set_rq-Werte für Verfügbarkeiten ermitteln
        private void Get_Verfuegbarkeit(ref hotel_availability_rates_set_rq.Period Period_Temp,
                                        Preisliste Preisliste_Temp,
                                        Guid KategorieId,
                                        DateTime DateTime_Temp,
                                        string sHotelId,
                                        int iZurueckgehalteneVerfuegbarkeit,
                                        List<KontingentDaten> List_Kontingente,
                                        List<KontingentVerfuegbarkeitListe> List_KontingentVerfuegbarkeit)
        {
            // Sets sRoomQuantity for one category and day from the stored room count, minus the
            // retained rooms and the contingent allotments. When the day has no stored count, the
            // period keeps its field unchanged.
            try
            {
                // Room counts live on the category's price entry in L_V, so a missing price list
                // or entry means no quantity is written.
                if ((Preisliste_Temp != null) && (Preisliste_Temp.L_P != null))
                {
                    Preise Preis_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == KategorieId);
                    if ((Preis_Temp != null) && (Preis_Temp.L_V != null))
                    {
                        // Takes the first stored room count for the day, compared by date only.
                        global::IxneDex.BusinessLayer.Admin.Preise.Verfuegbarkeit Verfuegbarkeit_Temp = Preis_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                        if (Verfuegbarkeit_Temp != null)
                        {
                            // Starts from the stored count minus the rooms held back for this
                            // category. For example, 10 stored rooms and 2 retained leave 8.
                            int iAnzahlZimmer = Verfuegbarkeit_Temp.iAnz - iZurueckgehalteneVerfuegbarkeit;

                            // Kontingent reduzieren
                            for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                            {
                                // A contingent only reduces days up to and including its expiry
                                // date. For example, an expiry on the 15th reduces the 15th but
                                // not the 16th.
                                if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date >= DateTime_Temp.Date)
                                {
                                    // Finds the availability list of this contingent for the day's
                                    // month among the lists loaded by the caller.
                                    KontingentVerfuegbarkeitListe KontingentVerfuegbarkeit_Temp = List_KontingentVerfuegbarkeit.FirstOrDefault(o => o.Id == List_Kontingente[iKontingent].Id && o.iMonat == DateTime_Temp.Month);
                                    if ((KontingentVerfuegbarkeit_Temp != null) && (KontingentVerfuegbarkeit_Temp.L_K != null))
                                    {
                                        // Looks up the category inside the contingent's month
                                        // list. A contingent without this category leaves the
                                        // count unchanged.
                                        global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.Kategorie KontingentKategorie_Temp = KontingentVerfuegbarkeit_Temp.L_K.FirstOrDefault(o => o.KId == KategorieId);
                                        if ((KontingentKategorie_Temp != null) && (KontingentKategorie_Temp.L_V != null))
                                        {
                                            global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit KontingentVerfuegbarkeitDatum_Temp = KontingentKategorie_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                            if (KontingentVerfuegbarkeitDatum_Temp != null)
                                            {
                                                // Each contingent that has an entry for the day
                                                // subtracts its allotment. Continuing the example, 8
                                                // rooms minus an allotment of 3 leaves 5.
                                                iAnzahlZimmer = iAnzahlZimmer - KontingentVerfuegbarkeitDatum_Temp.iAnz;
                                            }
                                        }
                                    }
                                }
                            }

                            // Negative results are raised to 0. For example, 8 minus allotments of
                            // 6 and 3 gives -1 and sends 0.
                            if (iAnzahlZimmer < 0)
                            {
                                iAnzahlZimmer = 0;
                            }

                            // The count is sent as a plain integer string.
                            Period_Temp.sRoomQuantity = iAnzahlZimmer.ToString();
                        }
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                Functions Functions_Temp = new Functions();
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                // Rethrown after logging and mailing, so Send_DatenKomplett stops as well.
                throw;
            }
        }

        // set_rq-Werte für Anreisetage ermitteln
        private void Get_Anreisetage(ref hotel_availability_rates_set_rq.Period Period_Temp,
                                     Anreisetage Anreisetage_Temp,
                                     Guid KategorieId,
                                     DateTime DateTime_Temp,
                                     string sHotelId)
        {
            try
            {
                // Writes sAnreise for one category and day only when an arrival entry exists for
                // that date. Otherwise the field keeps its value.
                if ((Anreisetage_Temp != null) && (Anreisetage_Temp.L_AnK != null))
                {
                    AnreisetageKategorie AnreisetageKategorie_Temp = Anreisetage_Temp.L_AnK.FirstOrDefault(o => o.KId == KategorieId);
                    if ((AnreisetageKategorie_Temp != null) && (AnreisetageKategorie_Temp.L_A != null))
                    {
                        // Takes the first arrival entry whose date matches the day, ignoring time.
                        Aktiv Anreisetage_Temp1 = AnreisetageKategorie_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                        if (Anreisetage_Temp1 != null)
                        {
                            // Starts from "false" and switches to "true" only for an active entry,
                            // so the field is always one of these two strings when written.
                            Period_Temp.sAnreise = "false";

                            if (Anreisetage_Temp1.bAktiv)
                            {
                                Period_Temp.sAnreise = "true";
                            }
                        }
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                Functions Functions_Temp = new Functions();
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                // Rethrown after logging and mailing, so Send_DatenKomplett stops as well.
                throw;
            }
        }

        // set_rq-Werte für Abreisetage ermitteln
        private void Get_Abreisetage(ref hotel_availability_rates_set_rq.Period Period_Temp,
                                     Abreisetage Abreisetage_Temp,
                                     Guid KategorieId,
                                     DateTime DateTime_Temp,
                                     string sHotelId)
        {
            try
            {
                // Works like Get_Anreisetage but reads the departure list and writes sAbreise.
                if ((Abreisetage_Temp != null) && (Abreisetage_Temp.L_AbK != null))
                {
                    AbreisetageKategorie AbreisetageKategorie_Temp = Abreisetage_Temp.L_AbK.FirstOrDefault(o => o.KId == KategorieId);
                    if ((AbreisetageKategorie_Temp != null) && (AbreisetageKategorie_Temp.L_A != null))
                    {
                        // Takes the first departure entry whose date matches the day, ignoring
                        // time.
                        Aktiv Abreisetage_Temp1 = AbreisetageKategorie_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                        if (Abreisetage_Temp1 != null)
                        {
                            // Starts from "false" and switches to "true" only for an active entry.
                            Period_Temp.sAbreise = "false";

                            if (Abreisetage_Temp1.bAktiv)
                            {
                                Period_Temp.sAbreise = "true";
                            }
                        }
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                Functions Functions_Temp = new Functions();
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                // Rethrown after logging and mailing, so Send_DatenKomplett stops as well.
                throw;
            }
        }

        // set_rq-Werte für Mindestaufenthalt ermitteln
        private void Get_Mindestaufenthalt(ref hotel_availability_rates_set_rq.Period Period_Temp,
                                           Mindestaufenthalt Mindestaufenthalt_Temp,
                                           Guid KategorieId,
                                           DateTime DateTime_Temp,
                                           string sHotelId)
        {
            try
            {
                // Writes sMinimumStay for one category and day only when a minimum-stay entry
                // exists for that date.
                if ((Mindestaufenthalt_Temp != null) && (Mindestaufenthalt_Temp.L_MK != null))
                {
                    MindestaufenthaltKategorie MindestaufenthaltKategorie_Temp = Mindestaufenthalt_Temp.L_MK.FirstOrDefault(o => o.KId == KategorieId);
                    if ((MindestaufenthaltKategorie_Temp != null) && (MindestaufenthaltKategorie_Temp.L_MD != null))
                    {
                        // Takes the first minimum-stay entry whose date matches the day, ignoring
                        // time.
                        MindestaufenthaltDatum MindestaufenthaltDatum_Temp = MindestaufenthaltKategorie_Temp.L_MD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                        if (MindestaufenthaltDatum_Temp != null)
                        {
                            // Values of 1 or less, including 0 and negatives, are sent as "1". For
                            // example, 0 becomes "1" while 3 becomes "3".
                            Period_Temp.sMinimumStay = "1";

                            if (MindestaufenthaltDatum_Temp.iAnz > 1)
                            {
                                Period_Temp.sMinimumStay = MindestaufenthaltDatum_Temp.iAnz.ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                Functions Functions_Temp = new Functions();
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                // Rethrown after logging and mailing, so Send_DatenKomplett stops as well.
                throw;
            }
        }

        #endregion

        #region Sendungsfunktionen

        // Preisdaten ändern
        public void Send_PreiseAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            // Created before the try block so the catch handler can use it.
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                // The response stays empty when nothing is sent, which the success check at the
                // end treats as accepted.
                string sPostDatenAnZiel = "";
                string sPostAntwortVonZiel = "";

                ImWebFunctions ImWebFunctions_Temp = new ImWebFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                // Categories and connection settings are read once and used for every row of the
                // change table.
                List<Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false);
                global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.ImWeb ImWeb_Temp = ImWebFunctions_Temp.Get_ImWeb(sHotelId, "Connect");

                // Requires a valid hotel, an active connection and the price section to be
                // enabled. Otherwise nothing is sent, but the table is still handed to
                // Update_AenderungenSchnittstelle below, because the response stays empty.
                if ((Functions_Temp.Check_HotelId(sHotelId)) && (ImWeb_Temp.bAktiv) && (ImWeb_Temp.bPreise))
                {
                    // All rows end up in this single request, across all categories and dates.
                    hotel_availability_rates_set_rq.Daten hotel_availability_rates_set_rq_Temp = new hotel_availability_rates_set_rq.Daten
                    {
                        Authentication = new hotel_availability_rates_set_rq.Authentication
                        {
                            sCdataCompany = ImWeb_Temp.sHotelIdImWeb,
                            sCdataPassword = ImWeb_Temp.sPasswort,
                            sCdataUser = ImWeb_Temp.sBenutzer
                        }
                    };

                    // Each row describes one changed price for one category, year, day of year and
                    // person count.
                    for (int iZeile = 0; iZeile < DataTable_Temp.Rows.Count; iZeile++)
                    {
                        // Rows whose IMWEB column is true are skipped here, but they are still
                        // part of the table passed on at the end.
                        if (!(Convert.ToBoolean(DataTable_Temp.Rows[iZeile]["IMWEB"])))
                        {
                            // The row's KATEGORIE_ID is read through Check_NullValues and cast to
                            // Guid. Rows with an unknown category are skipped.
                            Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZeile]["KATEGORIE_ID"], "GUID"));
                            if (Kategorie_Temp != null)
                            {
                                string sMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "IMWEB", "KATEGORIE_ID", ImWeb_Temp.Id.ToString());
                                // As in Send_DatenKomplett, only categories whose mapping result
                                // differs from their own sMapping are sent.
                                if (sMapping != Kategorie_Temp.sMapping)
                                {
                                    // TAG is the day of the year counted from 1. JAHR plus TAG − 1
                                    // days gives the date: TAG 1 is 1 January and TAG 32 is 1
                                    // February.
                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZeile]["TAG"], "INT"));
                                    int iBelegung = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZeile]["PERSONENANZAHL"], "INT"));

                                    DateTime DateTimeNull_Temp = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZeile]["JAHR"], "INT")), 1, 1);
                                    DateTime DateTime_Temp = DateTimeNull_Temp.AddDays(iTag - 1);

                                    // WERT_NEU is read as a string, converted by Get_Decimal and
                                    // then to double.
                                    double dPreis = Convert.ToDouble(Functions_Temp.Get_Decimal(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZeile]["WERT_NEU"], "STRING").ToString()));

                                    // Rows with person count 0 add no period.
                                    if (iBelegung != 0)
                                    {
                                        // Same markup rule as in Get_Preis: a fixed amount or a
                                        // percentage, applied only when both values are above 0.
                                        if ((ImWeb_Temp.dAufpreis > 0) && (dPreis > 0))
                                        {
                                            if (ImWeb_Temp.enumPreisart == EnumPreisart.Betrag)
                                            {
                                                dPreis = dPreis + ImWeb_Temp.dAufpreis;
                                            }
                                            else
                                            {
                                                dPreis = dPreis + ((dPreis / 100) * ImWeb_Temp.dAufpreis);
                                            }
                                        }

                                        // Each row becomes a one-day period for its mapped
                                        // category with rate type "standard". The price fields are
                                        // filled below depending on the person count.
                                        hotel_availability_rates_set_rq.Period hotel_availability_rates_set_rq_Period_Temp = new hotel_availability_rates_set_rq.Period()
                                        {
                                            sStart = DateTime_Temp.ToString("yyyy-MM-dd"),
                                            sEnde = DateTime_Temp.ToString("yyyy-MM-dd"),
                                            iRoomCategoryId = Functions_Temp.Get_Integer(sMapping),
                                            sRateType = "standard"
                                        };

                                        // The branches are checked in order and the first match
                                        // wins. When the standard occupancy is 1, a row for one
                                        // person fills sRate, not sRateSingleOccupancy.
                                        if (iBelegung == Kategorie_Temp.iStd)
                                        {
                                            hotel_availability_rates_set_rq_Period_Temp.sRate = dPreis.ToString("F").Replace(",", ".");
                                        }
                                        else if (iBelegung == (Kategorie_Temp.iStd + 1))
                                        {
                                            // The standard price is read from the PREISE column
                                            // TAG plus the day number padded to three digits. For
                                            // example, TAG 5 reads TAG005. The stored value gets
                                            // the same markup as dPreis before it is subtracted.
                                            DataTable DataTable2_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select TAG" + iTag.ToString().PadLeft(3, '0') + "" +
                                                                                                                                     " from PREISE where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "'" +
                                                                                                                                                     " and KATEGORIE_ID='" + Kategorie_Temp.Id.ToString() + "'" +
                                                                                                                                                     " and JAHR='" + DateTime_Temp.Year.ToString() + "'" +
                                                                                                                                                     " and PERSONENZAHL='" + Kategorie_Temp.iStd.ToString() + "'");
                                            // When no PREISE row is found, the surcharge is left
                                            // unset, but the period is still added.
                                            if ((DataTable2_Temp != null) && (DataTable2_Temp.Rows.Count > 0))
                                            {
                                                // The stored standard price is read as a double from
                                                // the day's column. For example, TAG 5 reads TAG005.
                                                double dPreisStandardbelegung = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable2_Temp.Rows[0]["TAG" + iTag.ToString().PadLeft(3, '0')], "DOUBLE"));
                                                if ((ImWeb_Temp.dAufpreis > 0) && (dPreisStandardbelegung > 0))
                                                {
                                                    if (ImWeb_Temp.enumPreisart == EnumPreisart.Betrag)
                                                    {
                                                        dPreisStandardbelegung = dPreisStandardbelegung + ImWeb_Temp.dAufpreis;
                                                    }
                                                    else
                                                    {
                                                        dPreisStandardbelegung = dPreisStandardbelegung + ((dPreisStandardbelegung / 100) * ImWeb_Temp.dAufpreis);
                                                    }
                                                }
                                                // For example, a new price of 110 and a marked-up
                                                // standard price of 88 give a surcharge of "22.00".
                                                hotel_availability_rates_set_rq_Period_Temp.sSurchargeExtraBed = (dPreis - dPreisStandardbelegung).ToString("F").Replace(",", ".");
                                            }
                                        }
                                        else if (iBelegung == 1)
                                        {
                                            // A one-person row that is not the standard occupancy
                                            // fills the single-occupancy rate.
                                            hotel_availability_rates_set_rq_Period_Temp.sRateSingleOccupancy = dPreis.ToString("F").Replace(",", ".");
                                        }

                                        // Every row with a non-zero person count adds a period,
                                        // even when its count matches none of the branches above
                                        // and no price field was set.
                                        hotel_availability_rates_set_rq_Temp.List_Period.Add(hotel_availability_rates_set_rq_Period_Temp);
                                    }
                                }
                            }
                        }
                    }

                    // Without periods, nothing is sent and the response stays empty.
                    if (hotel_availability_rates_set_rq_Temp.List_Period.Count > 0)
                    {
                        // Sorting by category and then by start groups each category's days in
                        // date order. The yyyy-MM-dd form of sStart sorts the same way as the
                        // dates.
                        hotel_availability_rates_set_rq_Temp.List_Period = hotel_availability_rates_set_rq_Temp.List_Period.OrderBy(o => o.iRoomCategoryId).ThenBy(o => o.sStart).ToList();

                        // Merges neighbouring periods of the same category whose 14 compared
                        // fields are equal and whose dates are consecutive.
                        for (int iListPeriod = 0; iListPeriod < hotel_availability_rates_set_rq_Temp.List_Period.Count; iListPeriod++)
                        {
                            // The last element has no right neighbour, so it is only ever the
                            // target of a merge.
                            if ((iListPeriod + 1) < hotel_availability_rates_set_rq_Temp.List_Period.Count)
                            {
                                if (hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod].iRoomCategoryId == hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1].iRoomCategoryId)
                                {
                                    if (Check_Daten(sHotelId, hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod], hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1]))
                                    {
                                        // If the neighbour ends the day before the current period
                                        // starts, the current period takes over the neighbour's
                                        // start.
                                        if (Functions_Temp.Get_Datetime(hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod].sStart).Date == Functions_Temp.Get_Datetime(hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1].sEnde).AddDays(1).Date)
                                        {
                                            hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod].sStart = hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1].sStart;
                                        }
                                        else if (Functions_Temp.Get_Datetime(hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod].sEnde).AddDays(1).Date == Functions_Temp.Get_Datetime(hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1].sStart).Date)
                                        {
                                            // If the current period ends the day before the
                                            // neighbour starts, the current period takes over the
                                            // neighbour's end. For example, 3 May and 4 May with
                                            // equal values become 3–4 May.
                                            hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod].sEnde = hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1].sEnde;
                                        }
                                        else
                                        {
                                            // Equal values with a gap, or on the same date, are
                                            // not merged and both periods stay.
                                            continue;
                                        }
                                        // The absorbed neighbour is removed and the index steps
                                        // back, so the grown period is compared with its new
                                        // neighbour. Three equal consecutive days 1, 2 and 3
                                        // therefore collapse into one period from 1 to 3.
                                        hotel_availability_rates_set_rq_Temp.List_Period.RemoveAt(iListPeriod + 1);
                                        iListPeriod--;
                                    }
                                }
                            }
                        }

                        // Serialization, sending and logging work as in Send_DatenKomplett, but
                        // with a single request for all changed rows.
                        XmlSerializerNamespaces XmlSerializerNamespaces_Temp = new XmlSerializerNamespaces();
                        XmlSerializerNamespaces_Temp.Add("", "https://zimmer.im-web.de/Schnittstellen/xmlschema");

                        XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(hotel_availability_rates_set_rq.Daten));

                        sPostDatenAnZiel = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, hotel_availability_rates_set_rq_Temp, XmlSerializerNamespaces_Temp, "UTF-8");
                        // The first 39 characters of the serialized text are dropped, and the rest
                        // is posted as text/xml.
                        sPostAntwortVonZiel = Functions_Temp.Send_Request("https://zimmerdemo.im-web.de/Schnittstellen/ZiW.php", sPostDatenAnZiel.Substring(39), "", "", "text/xml", false, null, "POST");

                        // Request and response are both logged, but only when a request was sent.
                        Functions_Temp.Write_ProtokollWebservice("Connect", sPostDatenAnZiel, "hotel_availability_rates_set_rq", "https://zimmerdemo.im-web.de/Schnittstellen/ZiW.php Request", sHotelId, "ImWeb");
                        Functions_Temp.Write_ProtokollWebservice("Connect", sPostAntwortVonZiel, "hotel_availability_rates_set_rq", "https://zimmerdemo.im-web.de/Schnittstellen/ZiW.php Response", sHotelId, "ImWeb");
                    }
                }

                // Counts as accepted when the response is empty, contains SUCCESS, or lacks ERROR
                // (case-insensitive). Only a response with ERROR and without SUCCESS leads to the
                // support mail instead of the update. For example, "OK" is accepted.
                if ((sPostAntwortVonZiel == "") || (sPostAntwortVonZiel.ToUpper().Contains("SUCCESS")) || (sPostAntwortVonZiel.ToUpper().Contains("ERROR") == false))
                {
                    // Hands the whole change table, skipped rows included, to
                    // Update_AenderungenSchnittstelle together with the IMWEB column name.
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "IMWEB", 0);
                }
                else
                {
                    // A rejected response is mailed to support, and the table is not passed on.
                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sPostDatenAnZiel, sPostAntwortVonZiel, "Im-Web");
                }
            }
            catch (Exception Exception_Temp)
            {
                // The exception is logged and mailed but not rethrown.
                // Update_AenderungenSchnittstelle is then not called, and the caller sees a normal
                // return.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
            }
        }

        // Verfügbarkeiten ändern
        public void Send_VerfuegbarkeitenAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            // Created before the try block so the catch handler can use it.
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                string sPostDatenAnZiel = "";
                string sPostAntwortVonZiel = "";

                ImWebFunctions ImWebFunctions_Temp = new ImWebFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                KontingentDatenFunctions KontingentDatenFunctions_Temp = new KontingentDatenFunctions();
                KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeitFunctions_Temp = new KontingentVerfuegbarkeitFunctions();
                // Categories and connection settings are read once for all rows.
                List<Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false);
                global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.ImWeb ImWeb_Temp = ImWebFunctions_Temp.Get_ImWeb(sHotelId, "Connect");

                // Contingents are loaded and filtered as in Send_DatenKomplett: inactive ones and
                // those expired before today are removed, and the index steps back after each
                // removal.
                List<KontingentDaten> List_KontingentDaten = KontingentDatenFunctions_Temp.Get_KontingentListe(sHotelId);
                for (int iKontingent = 0; iKontingent < List_KontingentDaten.Count; iKontingent++)
                {
                    if (List_KontingentDaten[iKontingent].bAktiv)
                    {
                        if (Convert.ToDateTime(List_KontingentDaten[iKontingent].sVerfallsdatum).Date < DateTime.Now.Date)
                        {
                            List_KontingentDaten.RemoveAt(iKontingent);
                            iKontingent--;
                        }
                    }
                    else
                    {
                        List_KontingentDaten.RemoveAt(iKontingent);
                        iKontingent--;
                    }
                }

                // Requires a valid hotel, an active connection and the availability section.
                // Otherwise the empty response still lets the table pass to
                // Update_AenderungenSchnittstelle.
                if ((Functions_Temp.Check_HotelId(sHotelId)) && (ImWeb_Temp.bAktiv) && (ImWeb_Temp.bVerfuegbarkeiten))
                {
                    hotel_availability_rates_set_rq.Daten hotel_availability_rates_set_rq_Temp = new hotel_availability_rates_set_rq.Daten
                    {
                        Authentication = new hotel_availability_rates_set_rq.Authentication
                        {
                            sCdataCompany = ImWeb_Temp.sHotelIdImWeb,
                            sCdataPassword = ImWeb_Temp.sPasswort,
                            sCdataUser = ImWeb_Temp.sBenutzer
                        }
                    };

                    for (int iZeile = 0; iZeile < DataTable_Temp.Rows.Count; iZeile++)
                    {
                        // Rows whose IMWEB column is true are skipped but remain in the table
                        // passed on at the end.
                        if (!(Convert.ToBoolean(DataTable_Temp.Rows[iZeile]["IMWEB"])))
                        {
                            // Rows with an unknown KATEGORIE_ID add no period.
                            Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZeile]["KATEGORIE_ID"], "GUID"));
                            if (Kategorie_Temp != null)
                            {
                                // Retained rooms for the category default to 0 when the settings
                                // have no list or no entry for it.
                                int iVerfuegbarkeit = 0;

                                if (ImWeb_Temp.List_Verfuegbarkeiten != null)
                                {
                                    Verfuegbarkeit Verfuegbarkeit_Temp = ImWeb_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                    if (Verfuegbarkeit_Temp != null)
                                    {
                                        iVerfuegbarkeit = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                                    }
                                }

                                string sMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "IMWEB", "KATEGORIE_ID", ImWeb_Temp.Id.ToString());
                                // Only categories whose mapping result differs from their own
                                // sMapping are sent.
                                if (sMapping != Kategorie_Temp.sMapping)
                                {
                                    // TAG counts days of JAHR from 1, so TAG 1 is 1 January.
                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZeile]["TAG"], "INT"));

                                    DateTime DateTimeNull_Temp = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZeile]["JAHR"], "INT")), 1, 1);
                                    DateTime DateTime_Datum = DateTimeNull_Temp.AddDays(iTag - 1);

                                    // The new room count from WERT_NEU is reduced by the retained
                                    // rooms. For example, 10 new rooms and 2 retained leave 8.
                                    int iAnzahlZimmer = Functions_Temp.Get_Integer(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZeile]["WERT_NEU"], "STRING").ToString());
                                    iAnzahlZimmer = iAnzahlZimmer - iVerfuegbarkeit;

                                    // A fresh list is built per row. Each contingent's list for
                                    // the row's year and month is fetched and added, then found
                                    // again by Id and month.
                                    List<KontingentVerfuegbarkeitListe> List_KontingentVerfuegbarkeit = new List<KontingentVerfuegbarkeitListe>();
                                    for (int iKontingent = 0; iKontingent < List_KontingentDaten.Count; iKontingent++)
                                    {
                                        List_KontingentVerfuegbarkeit.Add(KontingentVerfuegbarkeitFunctions_Temp.Get_KontingentVerfuegbarkeitListe(sHotelId, "Connect", List_KontingentDaten[iKontingent].Id, DateTime_Datum.Year, DateTime_Datum.Month));

                                        // Only contingents that have not expired by the row's date
                                        // reduce the count.
                                        if (Convert.ToDateTime(List_KontingentDaten[iKontingent].sVerfallsdatum).Date >= DateTime_Datum.Date)
                                        {
                                            KontingentVerfuegbarkeitListe KontingentVerfuegbarkeit_Temp = List_KontingentVerfuegbarkeit.FirstOrDefault(o => o.Id == List_KontingentDaten[iKontingent].Id && o.iMonat == DateTime_Datum.Month);
                                            if ((KontingentVerfuegbarkeit_Temp != null) && (KontingentVerfuegbarkeit_Temp.L_K != null))
                                            {
                                                global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.Kategorie KontingentKategorie_Temp = KontingentVerfuegbarkeit_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                if ((KontingentKategorie_Temp != null) && (KontingentKategorie_Temp.L_V != null))
                                                {
                                                    global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit KontingentVerfuegbarkeitDatum_Temp = KontingentKategorie_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                    if (KontingentVerfuegbarkeitDatum_Temp != null)
                                                    {
                                                        // Each allotment for the row's date is subtracted.
                                                        // For example, 8 minus 3 leaves 5.
                                                        iAnzahlZimmer = iAnzahlZimmer - KontingentVerfuegbarkeitDatum_Temp.iAnz;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Negative results become 0, so the count sent is never below
                                    // zero.
                                    if (iAnzahlZimmer < 0)
                                    {
                                        iAnzahlZimmer = 0;
                                    }

                                    // The one-day period carries only the room count apart from
                                    // the fixed fields.
                                    hotel_availability_rates_set_rq.Period hotel_availability_rates_set_rq_Period_Temp = new hotel_availability_rates_set_rq.Period()
                                    {
                                        sStart = DateTime_Datum.ToString("yyyy-MM-dd"),
                                        sEnde = DateTime_Datum.ToString("yyyy-MM-dd"),
                                        iRoomCategoryId = Functions_Temp.Get_Integer(sMapping),
                                        sRateType = "standard",
                                        sRoomQuantity = iAnzahlZimmer.ToString()
                                    };

                                    hotel_availability_rates_set_rq_Temp.List_Period.Add(hotel_availability_rates_set_rq_Period_Temp);
                                }
                            }
                        }
                    }

                    // Without periods, nothing is sent and the response stays empty.
                    if (hotel_availability_rates_set_rq_Temp.List_Period.Count > 0)
                    {
                        // Sorted by category and start, so each category's days are consecutive
                        // and in date order for merging.
                        hotel_availability_rates_set_rq_Temp.List_Period = hotel_availability_rates_set_rq_Temp.List_Period.OrderBy(o => o.iRoomCategoryId).ThenBy(o => o.sStart).ToList();

                        // Same merge as in Send_PreiseAenderung: equal neighbouring days of one
                        // category are joined, and the index steps back after each removal.
                        for (int iListPeriod = 0; iListPeriod < hotel_availability_rates_set_rq_Temp.List_Period.Count; iListPeriod++)
                        {
                            if ((iListPeriod + 1) < hotel_availability_rates_set_rq_Temp.List_Period.Count)
                            {
                                if (hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod].iRoomCategoryId == hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1].iRoomCategoryId)
                                {
                                    if (Check_Daten(sHotelId, hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod], hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1]))
                                    {
                                        if (Functions_Temp.Get_Datetime(hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod].sStart).Date == Functions_Temp.Get_Datetime(hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1].sEnde).AddDays(1).Date)
                                        {
                                            hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod].sStart = hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1].sStart;
                                        }
                                        else if (Functions_Temp.Get_Datetime(hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod].sEnde).AddDays(1).Date == Functions_Temp.Get_Datetime(hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1].sStart).Date)
                                        {
                                            hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod].sEnde = hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1].sEnde;
                                        }
                                        else
                                        {
                                            // Same-date or non-adjacent periods stay separate.
                                            continue;
                                        }
                                        hotel_availability_rates_set_rq_Temp.List_Period.RemoveAt(iListPeriod + 1);
                                        iListPeriod--;
                                    }
                                }
                            }
                        }

                        XmlSerializerNamespaces XmlSerializerNamespaces_Temp = new XmlSerializerNamespaces();
                        XmlSerializerNamespaces_Temp.Add("", "https://zimmer.im-web.de/Schnittstellen/xmlschema");

                        XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(hotel_availability_rates_set_rq.Daten));

                        sPostDatenAnZiel = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, hotel_availability_rates_set_rq_Temp, XmlSerializerNamespaces_Temp, "UTF-8");
                        // The first 39 characters of the serialized text are dropped before the
                        // POST.
                        sPostAntwortVonZiel = Functions_Temp.Send_Request("https://zimmerdemo.im-web.de/Schnittstellen/ZiW.php", sPostDatenAnZiel.Substring(39), "", "", "text/xml", false, null, "POST");

                        Functions_Temp.Write_ProtokollWebservice("Connect", sPostDatenAnZiel, "hotel_availability_rates_set_rq", "https://zimmerdemo.im-web.de/Schnittstellen/ZiW.php Request", sHotelId, "ImWeb");
                        Functions_Temp.Write_ProtokollWebservice("Connect", sPostAntwortVonZiel, "hotel_availability_rates_set_rq", "https://zimmerdemo.im-web.de/Schnittstellen/ZiW.php Response", sHotelId, "ImWeb");
                    }
                }

                // Same acceptance rule as for prices: empty, SUCCESS, or no ERROR passes the table
                // on.
                if ((sPostAntwortVonZiel == "") || (sPostAntwortVonZiel.ToUpper().Contains("SUCCESS")) || (sPostAntwortVonZiel.ToUpper().Contains("ERROR") == false))
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "IMWEB", 0);
                }
                else
                {
                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sPostDatenAnZiel, sPostAntwortVonZiel, "Im-Web");
                }
            }
            catch (Exception Exception_Temp)
            {
                // Logged and mailed without rethrowing, and the table is not passed on.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
            }
        }

        // Mindestaufenthalt ändern
        public void Send_MindestaufenthaltAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            // Created before the try block so the catch handler can use it.
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                string sPostDatenAnZiel = "";
                string sPostAntwortVonZiel = "";

                ImWebFunctions ImWebFunctions_Temp = new ImWebFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                // Categories and connection settings are read once for all rows.
                List<Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false);
                global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.ImWeb ImWeb_Temp = ImWebFunctions_Temp.Get_ImWeb(sHotelId, "Connect");

                // Requires a valid hotel, an active connection and the minimum-stay section.
                // Otherwise the empty response still lets the table pass to
                // Update_AenderungenSchnittstelle.
                if ((Functions_Temp.Check_HotelId(sHotelId)) && (ImWeb_Temp.bAktiv) && (ImWeb_Temp.bMindestaufenthalt))
                {
                    hotel_availability_rates_set_rq.Daten hotel_availability_rates_set_rq_Temp = new hotel_availability_rates_set_rq.Daten
                    {
                        Authentication = new hotel_availability_rates_set_rq.Authentication
                        {
                            sCdataCompany = ImWeb_Temp.sHotelIdImWeb,
                            sCdataPassword = ImWeb_Temp.sPasswort,
                            sCdataUser = ImWeb_Temp.sBenutzer
                        }
                    };

                    for (int iZeile = 0; iZeile < DataTable_Temp.Rows.Count; iZeile++)
                    {
                        // Rows whose IMWEB column is true are skipped but remain in the table
                        // passed on at the end.
                        if (!(Convert.ToBoolean(DataTable_Temp.Rows[iZeile]["IMWEB"])))
                        {
                            // Rows with an unknown KATEGORIE_ID add no period.
                            Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZeile]["KATEGORIE_ID"], "GUID"));
                            if (Kategorie_Temp != null)
                            {
                                string sMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "IMWEB", "KATEGORIE_ID", ImWeb_Temp.Id.ToString());
                                // Only categories whose mapping result differs from their own
                                // sMapping are sent.
                                if (sMapping != Kategorie_Temp.sMapping)
                                {
                                    // TAG counts days of JAHR from 1, so TAG 1 is 1 January.
                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZeile]["TAG"], "INT"));

                                    DateTime DateTimeNull_Temp = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZeile]["JAHR"], "INT")), 1, 1);
                                    DateTime DateTime_Temp = DateTimeNull_Temp.AddDays(iTag - 1);

                                    // WERT_NEU is converted with Get_Integer and sent as it is.
                                    // Unlike Get_Mindestaufenthalt, a value of 0 is not raised to
                                    // 1 here.
                                    int iAnzahl = Functions_Temp.Get_Integer(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZeile]["WERT_NEU"], "STRING").ToString());

                                    // Each row becomes a one-day period that carries only the
                                    // minimum stay apart from the fixed fields.
                                    hotel_availability_rates_set_rq_Temp.List_Period.Add(new hotel_availability_rates_set_rq.Period()
                                    {
                                        sStart = DateTime_Temp.ToString("yyyy-MM-dd"),
                                        sEnde = DateTime_Temp.ToString("yyyy-MM-dd"),
                                        iRoomCategoryId = Functions_Temp.Get_Integer(sMapping),
                                        sRateType = "standard",
                                        sMinimumStay = iAnzahl.ToString()
                                    });
                                }
                            }
                        }
                    }

                    // Without periods, nothing is sent and the response stays empty.
                    if (hotel_availability_rates_set_rq_Temp.List_Period.Count > 0)
                    {
                        // Sorted by category and start so the merge only ever compares
                        // neighbouring days of one category.
                        hotel_availability_rates_set_rq_Temp.List_Period = hotel_availability_rates_set_rq_Temp.List_Period.OrderBy(o => o.iRoomCategoryId).ThenBy(o => o.sStart).ToList();

                        // Same merge as in Send_PreiseAenderung: equal consecutive days of one
                        // category are joined, and the index steps back after each removal.
                        for (int iListPeriod = 0; iListPeriod < hotel_availability_rates_set_rq_Temp.List_Period.Count; iListPeriod++)
                        {
                            if ((iListPeriod + 1) < hotel_availability_rates_set_rq_Temp.List_Period.Count)
                            {
                                if (hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod].iRoomCategoryId == hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1].iRoomCategoryId)
                                {
                                    if (Check_Daten(sHotelId, hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod], hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1]))
                                    {
                                        if (Functions_Temp.Get_Datetime(hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod].sStart).Date == Functions_Temp.Get_Datetime(hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1].sEnde).AddDays(1).Date)
                                        {
                                            hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod].sStart = hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1].sStart;
                                        }
                                        else if (Functions_Temp.Get_Datetime(hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod].sEnde).AddDays(1).Date == Functions_Temp.Get_Datetime(hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1].sStart).Date)
                                        {
                                            hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod].sEnde = hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1].sEnde;
                                        }
                                        else
                                        {
                                            continue;
                                        }
                                        hotel_availability_rates_set_rq_Temp.List_Period.RemoveAt(iListPeriod + 1);
                                        iListPeriod--;
                                    }
                                }
                            }
                        }

                        XmlSerializerNamespaces XmlSerializerNamespaces_Temp = new XmlSerializerNamespaces();
                        XmlSerializerNamespaces_Temp.Add("", "https://zimmer.im-web.de/Schnittstellen/xmlschema");

                        XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(hotel_availability_rates_set_rq.Daten));

                        sPostDatenAnZiel = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, hotel_availability_rates_set_rq_Temp, XmlSerializerNamespaces_Temp, "UTF-8");
                        // The first 39 characters of the serialized text are dropped before the
                        // POST.
                        sPostAntwortVonZiel = Functions_Temp.Send_Request("https://zimmerdemo.im-web.de/Schnittstellen/ZiW.php", sPostDatenAnZiel.Substring(39), "", "", "text/xml", false, null, "POST");

                        Functions_Temp.Write_ProtokollWebservice("Connect", sPostDatenAnZiel, "hotel_availability_rates_set_rq", "https://zimmerdemo.im-web.de/Schnittstellen/ZiW.php Request", sHotelId, "ImWeb");
                        Functions_Temp.Write_ProtokollWebservice("Connect", sPostAntwortVonZiel, "hotel_availability_rates_set_rq", "https://zimmerdemo.im-web.de/Schnittstellen/ZiW.php Response", sHotelId, "ImWeb");
                    }
                }

                // Same acceptance rule as the other change senders: empty, SUCCESS, or no ERROR
                // passes the table on.
                if ((sPostAntwortVonZiel == "") || (sPostAntwortVonZiel.ToUpper().Contains("SUCCESS")) || (sPostAntwortVonZiel.ToUpper().Contains("ERROR") == false))
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "IMWEB", 0);
                }
                else
                {
                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sPostDatenAnZiel, sPostAntwortVonZiel, "Im-Web");
                }
            }
            catch (Exception Exception_Temp)
            {
                // Logged and mailed without rethrowing, and the table is not passed on.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
            }
        }

        // Anreisetage ändern
        public void Send_AnreisetageAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            // Created before the try block so the catch handler can use it.
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                string sPostDatenAnZiel = "";
                string sPostAntwortVonZiel = "";

                ImWebFunctions ImWebFunctions_Temp = new ImWebFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                // Categories and connection settings are read once for all rows.
                List<Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false);
                global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.ImWeb ImWeb_Temp = ImWebFunctions_Temp.Get_ImWeb(sHotelId, "Connect");

                // Requires a valid hotel, an active connection and the arrival section. Otherwise
                // the empty response still lets the table pass to Update_AenderungenSchnittstelle.
                if ((Functions_Temp.Check_HotelId(sHotelId)) && (ImWeb_Temp.bAktiv) && (ImWeb_Temp.bAnreise))
                {
                    hotel_availability_rates_set_rq.Daten hotel_availability_rates_set_rq_Temp = new hotel_availability_rates_set_rq.Daten
                    {
                        Authentication = new hotel_availability_rates_set_rq.Authentication
                        {
                            sCdataCompany = ImWeb_Temp.sHotelIdImWeb,
                            sCdataPassword = ImWeb_Temp.sPasswort,
                            sCdataUser = ImWeb_Temp.sBenutzer
                        }
                    };

                    for (int iZeile = 0; iZeile < DataTable_Temp.Rows.Count; iZeile++)
                    {
                        // Rows whose IMWEB column is true are skipped but remain in the table
                        // passed on at the end.
                        if (!(Convert.ToBoolean(DataTable_Temp.Rows[iZeile]["IMWEB"])))
                        {
                            // Rows with an unknown KATEGORIE_ID add no period.
                            Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZeile]["KATEGORIE_ID"], "GUID"));
                            if (Kategorie_Temp != null)
                            {
                                string sMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "IMWEB", "KATEGORIE_ID", ImWeb_Temp.Id.ToString());
                                // Only categories whose mapping result differs from their own
                                // sMapping are sent.
                                if (sMapping != Kategorie_Temp.sMapping)
                                {
                                    // TAG counts days of JAHR from 1, so TAG 1 is 1 January.
                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZeile]["TAG"], "INT"));

                                    DateTime DateTimeNull_Temp = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZeile]["JAHR"], "INT")), 1, 1);
                                    DateTime DateTime_Temp = DateTimeNull_Temp.AddDays(iTag - 1);

                                    // WERT_NEU is read through Check_NullValues as a boolean and
                                    // converted with Get_Boolean.
                                    bool bAktiv = Functions_Temp.Get_Boolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZeile]["WERT_NEU"], "BOOL").ToString());

                                    // The period starts with sAnreise "false", so an inactive row
                                    // still sends an explicit value.
                                    hotel_availability_rates_set_rq.Period hotel_availability_rates_set_rq_Period_Temp = new hotel_availability_rates_set_rq.Period()
                                    {
                                        sStart = DateTime_Temp.ToString("yyyy-MM-dd"),
                                        sEnde = DateTime_Temp.ToString("yyyy-MM-dd"),
                                        iRoomCategoryId = Functions_Temp.Get_Integer(sMapping),
                                        sRateType = "standard",
                                        sAnreise = "false"
                                    };

                                    // Only an active row switches the value to "true".
                                    if (bAktiv)
                                    {
                                        hotel_availability_rates_set_rq_Period_Temp.sAnreise = "true";
                                    }

                                    hotel_availability_rates_set_rq_Temp.List_Period.Add(hotel_availability_rates_set_rq_Period_Temp);
                                }
                            }
                        }
                    }

                    // Without periods, nothing is sent and the response stays empty.
                    if (hotel_availability_rates_set_rq_Temp.List_Period.Count > 0)
                    {
                        // Sorted by category and start before merging.
                        hotel_availability_rates_set_rq_Temp.List_Period = hotel_availability_rates_set_rq_Temp.List_Period.OrderBy(o => o.iRoomCategoryId).ThenBy(o => o.sStart).ToList();

                        // Same merge as in Send_PreiseAenderung, so a run of consecutive days with
                        // the same arrival value becomes one date range.
                        for (int iListPeriod = 0; iListPeriod < hotel_availability_rates_set_rq_Temp.List_Period.Count; iListPeriod++)
                        {
                            if ((iListPeriod + 1) < hotel_availability_rates_set_rq_Temp.List_Period.Count)
                            {
                                if (hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod].iRoomCategoryId == hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1].iRoomCategoryId)
                                {
                                    if (Check_Daten(sHotelId, hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod], hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1]))
                                    {
                                        if (Functions_Temp.Get_Datetime(hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod].sStart).Date == Functions_Temp.Get_Datetime(hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1].sEnde).AddDays(1).Date)
                                        {
                                            hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod].sStart = hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1].sStart;
                                        }
                                        else if (Functions_Temp.Get_Datetime(hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod].sEnde).AddDays(1).Date == Functions_Temp.Get_Datetime(hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1].sStart).Date)
                                        {
                                            hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod].sEnde = hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1].sEnde;
                                        }
                                        else
                                        {
                                            continue;
                                        }
                                        hotel_availability_rates_set_rq_Temp.List_Period.RemoveAt(iListPeriod + 1);
                                        iListPeriod--;
                                    }
                                }
                            }
                        }

                        XmlSerializerNamespaces XmlSerializerNamespaces_Temp = new XmlSerializerNamespaces();
                        XmlSerializerNamespaces_Temp.Add("", "https://zimmer.im-web.de/Schnittstellen/xmlschema");

                        XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(hotel_availability_rates_set_rq.Daten));

                        sPostDatenAnZiel = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, hotel_availability_rates_set_rq_Temp, XmlSerializerNamespaces_Temp, "UTF-8");
                        // The first 39 characters of the serialized text are dropped before the
                        // POST.
                        sPostAntwortVonZiel = Functions_Temp.Send_Request("https://zimmerdemo.im-web.de/Schnittstellen/ZiW.php", sPostDatenAnZiel.Substring(39), "", "", "text/xml", false, null, "POST");

                        Functions_Temp.Write_ProtokollWebservice("Connect", sPostDatenAnZiel, "hotel_availability_rates_set_rq", "https://zimmerdemo.im-web.de/Schnittstellen/ZiW.php Request", sHotelId, "ImWeb");
                        Functions_Temp.Write_ProtokollWebservice("Connect", sPostAntwortVonZiel, "hotel_availability_rates_set_rq", "https://zimmerdemo.im-web.de/Schnittstellen/ZiW.php Response", sHotelId, "ImWeb");
                    }
                }

                // Same acceptance rule as the other change senders. A rejected response is mailed
                // to support instead.
                if ((sPostAntwortVonZiel == "") || (sPostAntwortVonZiel.ToUpper().Contains("SUCCESS")) || (sPostAntwortVonZiel.ToUpper().Contains("ERROR") == false))
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "IMWEB", 0);
                }
                else
                {
                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sPostDatenAnZiel, sPostAntwortVonZiel, "Hotelpartner");
                }
            }
            catch (Exception Exception_Temp)
            {
                // Logged and mailed without rethrowing, and the table is not passed on.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
            }
        }

        // Abreisetage ändern
        public void Send_AbreisetageAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            // Created before the try block so the catch handler can use it.
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                string sPostDatenAnZiel = "";
                string sPostAntwortVonZiel = "";

                ImWebFunctions ImWebFunctions_Temp = new ImWebFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                // Categories and connection settings are read once for all rows.
                List<Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false);
                global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.ImWeb ImWeb_Temp = ImWebFunctions_Temp.Get_ImWeb(sHotelId, "Connect");

                // Requires a valid hotel, an active connection and the departure section.
                // Otherwise the empty response still lets the table pass to
                // Update_AenderungenSchnittstelle.
                if ((Functions_Temp.Check_HotelId(sHotelId)) && (ImWeb_Temp.bAktiv) && (ImWeb_Temp.bAbreise))
                {
                    hotel_availability_rates_set_rq.Daten hotel_availability_rates_set_rq_Temp = new hotel_availability_rates_set_rq.Daten
                    {
                        Authentication = new hotel_availability_rates_set_rq.Authentication
                        {
                            sCdataCompany = ImWeb_Temp.sHotelIdImWeb,
                            sCdataPassword = ImWeb_Temp.sPasswort,
                            sCdataUser = ImWeb_Temp.sBenutzer
                        }
                    };

                    for (int iZeile = 0; iZeile < DataTable_Temp.Rows.Count; iZeile++)
                    {
                        // Rows whose IMWEB column is true are skipped but remain in the table
                        // passed on at the end.
                        if (!(Convert.ToBoolean(DataTable_Temp.Rows[iZeile]["IMWEB"])))
                        {
                            // Rows with an unknown KATEGORIE_ID add no period.
                            Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZeile]["KATEGORIE_ID"], "GUID"));
                            if (Kategorie_Temp != null)
                            {
                                string sMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "IMWEB", "KATEGORIE_ID", ImWeb_Temp.Id.ToString());
                                // Only categories whose mapping result differs from their own
                                // sMapping are sent.
                                if (sMapping != Kategorie_Temp.sMapping)
                                {
                                    // TAG counts days of JAHR from 1, so TAG 1 is 1 January.
                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZeile]["TAG"], "INT"));

                                    DateTime DateTimeNull_Temp = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZeile]["JAHR"], "INT")), 1, 1);
                                    DateTime DateTime_Temp = DateTimeNull_Temp.AddDays(iTag - 1);

                                    // WERT_NEU is read through Check_NullValues as a boolean and
                                    // converted with Get_Boolean.
                                    bool bAktiv = Functions_Temp.Get_Boolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZeile]["WERT_NEU"], "BOOL").ToString());

                                    // The period starts with sAbreise "false", so an inactive row
                                    // still sends an explicit value.
                                    hotel_availability_rates_set_rq.Period hotel_availability_rates_set_rq_Period_Temp = new hotel_availability_rates_set_rq.Period()
                                    {
                                        sStart = DateTime_Temp.ToString("yyyy-MM-dd"),
                                        sEnde = DateTime_Temp.ToString("yyyy-MM-dd"),
                                        iRoomCategoryId = Functions_Temp.Get_Integer(sMapping),
                                        sRateType = "standard",
                                        sAbreise = "false"
                                    };

                                    // Only an active row switches the value to "true".
                                    if (bAktiv)
                                    {
                                        hotel_availability_rates_set_rq_Period_Temp.sAbreise = "true";
                                    }

                                    hotel_availability_rates_set_rq_Temp.List_Period.Add(hotel_availability_rates_set_rq_Period_Temp);
                                }
                            }
                        }
                    }

                    // Without periods, nothing is sent and the response stays empty.
                    if (hotel_availability_rates_set_rq_Temp.List_Period.Count > 0)
                    {
                        // Sorted by category and start before merging.
                        hotel_availability_rates_set_rq_Temp.List_Period = hotel_availability_rates_set_rq_Temp.List_Period.OrderBy(o => o.iRoomCategoryId).ThenBy(o => o.sStart).ToList();

                        // Same merge as in Send_PreiseAenderung, so a run of consecutive days with
                        // the same departure value becomes one date range.
                        for (int iListPeriod = 0; iListPeriod < hotel_availability_rates_set_rq_Temp.List_Period.Count; iListPeriod++)
                        {
                            if ((iListPeriod + 1) < hotel_availability_rates_set_rq_Temp.List_Period.Count)
                            {
                                if (hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod].iRoomCategoryId == hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1].iRoomCategoryId)
                                {
                                    if (Check_Daten(sHotelId, hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod], hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1]))
                                    {
                                        if (Functions_Temp.Get_Datetime(hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod].sStart).Date == Functions_Temp.Get_Datetime(hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1].sEnde).AddDays(1).Date)
                                        {
                                            hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod].sStart = hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1].sStart;
                                        }
                                        else if (Functions_Temp.Get_Datetime(hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod].sEnde).AddDays(1).Date == Functions_Temp.Get_Datetime(hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1].sStart).Date)
                                        {
                                            hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod].sEnde = hotel_availability_rates_set_rq_Temp.List_Period[iListPeriod + 1].sEnde;
                                        }
                                        else
                                        {
                                            continue;
                                        }
                                        hotel_availability_rates_set_rq_Temp.List_Period.RemoveAt(iListPeriod + 1);
                                        iListPeriod--;
                                    }
                                }
                            }
                        }

                        XmlSerializerNamespaces XmlSerializerNamespaces_Temp = new XmlSerializerNamespaces();
                        XmlSerializerNamespaces_Temp.Add("", "https://zimmer.im-web.de/Schnittstellen/xmlschema");

                        XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(hotel_availability_rates_set_rq.Daten));

                        sPostDatenAnZiel = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, hotel_availability_rates_set_rq_Temp, XmlSerializerNamespaces_Temp, "UTF-8");
                        // The first 39 characters of the serialized text are dropped before the
                        // POST.
                        sPostAntwortVonZiel = Functions_Temp.Send_Request("https://zimmerdemo.im-web.de/Schnittstellen/ZiW.php", sPostDatenAnZiel.Substring(39), "", "", "text/xml", false, null, "POST");

                        Functions_Temp.Write_ProtokollWebservice("Connect", sPostDatenAnZiel, "hotel_availability_rates_set_rq", "https://zimmerdemo.im-web.de/Schnittstellen/ZiW.php Request", sHotelId, "ImWeb");
                        Functions_Temp.Write_ProtokollWebservice("Connect", sPostAntwortVonZiel, "hotel_availability_rates_set_rq", "https://zimmerdemo.im-web.de/Schnittstellen/ZiW.php Response", sHotelId, "ImWeb");
                    }
                }

                // Same acceptance rule as the other change senders. A rejected response is mailed
                // to support instead.
                if ((sPostAntwortVonZiel == "") || (sPostAntwortVonZiel.ToUpper().Contains("SUCCESS")) || (sPostAntwortVonZiel.ToUpper().Contains("ERROR") == false))
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "IMWEB", 0);
                }
                else
                {
                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sPostDatenAnZiel, sPostAntwortVonZiel, "Hotelpartner");
                }
            }
            catch (Exception Exception_Temp)
            {
                // Logged and mailed without rethrowing, and the table is not passed on.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
            }
        }

        #endregion
    }
}
