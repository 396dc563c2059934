/*
 * Checks a booking-engine voucher against an external voucher web service, books a voucher amount
 * there and reverses it, and loads Wunsch records for a hotel from the database. The voucher
 * methods each build an XML request object, serialize it through the shared Functions helper, and
 * POST it with fixed credentials. They log the raw request and response, and Check_Gutschein also
 * reads the reply back into typed objects. Check_Gutschein writes its result into the passed IBE
 * object, while the other two voucher calls only take a number and an amount. No state is kept
 * between calls, because every method creates its own helper instances. Voucher errors are logged
 * and swallowed, whereas the Wunsch loaders log and rethrow.
 */
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Wunsch;
using IxneDex.Database;
using IxneDex.Translation.IBE;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.IBE.V5.Konfiguration
{
    #region Voucher
    /// <summary>
    /// Stateless wrapper around the voucher service; each method can be called on its own.
    /// </summary>
    public class VoucherFunctions
    {
        public VoucherFunctions() { }
        /// <summary>
        /// Works out how much of the voucher can be applied to the current selection and stores it
        /// in dGutscheinBetrag, or sets sGutscheinFehler. It always returns the same IBE_Temp it
        /// was given, including when no voucher number is set or an exception occurs.
        /// </summary>
        public BusinessLayer.IBE.V5.IBE Check_Gutschein(BusinessLayer.IBE.V5.IBE IBE_Temp)
        {
            BusinessLayer.Functions bFunctionsV5 = new BusinessLayer.Functions();
            try
            {
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sGutscheinNr))
                {
                    // Running total of the booking. The remaining voucher value is later capped to
                    // this amount.
                    double dGesamtpreis = 0;
                    // Walks rooms, then their Zimmer, then arrangements, then rates, and descends
                    // only into entries whose bAktiv is true and whose child list is not null.
                    if (IBE_Temp.List_BuchbareZimmer != null)
                    {
                        for (int x = 0; x < IBE_Temp.List_BuchbareZimmer.Count; x++)
                        {
                            if (IBE_Temp.List_BuchbareZimmer[x].bAktiv == true && IBE_Temp.List_BuchbareZimmer[x].List_Zimmer != null)
                            {
                                for (int y = 0; y < IBE_Temp.List_BuchbareZimmer[x].List_Zimmer.Count; y++)
                                {
                                    if (IBE_Temp.List_BuchbareZimmer[x].List_Zimmer[y].bAktiv == true && IBE_Temp.List_BuchbareZimmer[x].List_Zimmer[y].List_RatenArrangement != null)
                                    {
                                        for (int z = 0; z < IBE_Temp.List_BuchbareZimmer[x].List_Zimmer[y].List_RatenArrangement.Count; z++)
                                        {
                                            if (IBE_Temp.List_BuchbareZimmer[x].List_Zimmer[y].List_RatenArrangement[z].bAktiv == true && IBE_Temp.List_BuchbareZimmer[x].List_Zimmer[y].List_RatenArrangement[z].List_Raten != null)
                                            {
                                                for (int a = 0; a < IBE_Temp.List_BuchbareZimmer[x].List_Zimmer[y].List_RatenArrangement[z].List_Raten.Count; a++)
                                                {
                                                    // Room-level meal and extra prices are added inside
                                                    // this check, so they are summed once for every
                                                    // active rate under that room, not once per room.
                                                    if (IBE_Temp.List_BuchbareZimmer[x].List_Zimmer[y].List_RatenArrangement[z].List_Raten[a].bAktiv == true)
                                                    {
                                                        // A meal entry counts if it is selected or
                                                        // mandatory. Its dPreis is added as a flat amount.
                                                        if (IBE_Temp.List_BuchbareZimmer[x].List_Verpflegungen != null)
                                                        {
                                                            for (int b = 0; b < IBE_Temp.List_BuchbareZimmer[x].List_Verpflegungen.Count; b++)
                                                            {
                                                                if (IBE_Temp.List_BuchbareZimmer[x].List_Verpflegungen[b].bAktiv == true || IBE_Temp.List_BuchbareZimmer[x].List_Verpflegungen[b].bBuchungPflicht == true)
                                                                {
                                                                    dGesamtpreis = dGesamtpreis + IBE_Temp.List_BuchbareZimmer[x].List_Verpflegungen[b].dPreis;
                                                                }
                                                            }
                                                        }

                                                        // An extra counts if it is mandatory or has a
                                                        // quantity, and it adds price times quantity. For
                                                        // example, 12.5 × 2 adds 25, while a mandatory extra
                                                        // with iMenge 0 adds 0.
                                                        if (IBE_Temp.List_BuchbareZimmer[x].List_Extraleistungen != null)
                                                        {
                                                            for (int b = 0; b < IBE_Temp.List_BuchbareZimmer[x].List_Extraleistungen.Count; b++)
                                                            {
                                                                if (IBE_Temp.List_BuchbareZimmer[x].List_Extraleistungen[b].bBuchungPflicht == true || IBE_Temp.List_BuchbareZimmer[x].List_Extraleistungen[b].iMenge > 0)
                                                                {
                                                                    dGesamtpreis = dGesamtpreis + (IBE_Temp.List_BuchbareZimmer[x].List_Extraleistungen[b].dPreis * IBE_Temp.List_BuchbareZimmer[x].List_Extraleistungen[b].iMenge);
                                                                }
                                                            }
                                                        }


                                                        // The discounted total is used whenever it is
                                                        // positive, and otherwise the regular total. For
                                                        // example, dGesamtpreisRabatt 180 and dGesamtpreis
                                                        // 200 add 180, while a rabatt of 0 adds 200.
                                                        if (IBE_Temp.List_BuchbareZimmer[x].List_Zimmer[y].List_RatenArrangement[z].List_Raten[a].dGesamtpreisRabatt > 0)
                                                        {
                                                            dGesamtpreis = dGesamtpreis + IBE_Temp.List_BuchbareZimmer[x].List_Zimmer[y].List_RatenArrangement[z].List_Raten[a].dGesamtpreisRabatt;
                                                        }
                                                        else
                                                        {
                                                            dGesamtpreis = dGesamtpreis + IBE_Temp.List_BuchbareZimmer[x].List_Zimmer[y].List_RatenArrangement[z].List_Raten[a].dGesamtpreis;
                                                        }
                                                    }
                                                }

                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }

                    // The request serializer and a separate response serializer are needed because
                    // the reply comes back as a different type.
                    XmlSerializer ser = new XmlSerializer(typeof(OrderRQ));
                    XmlSerializer serializer2 = new XmlSerializer(typeof(OrderRS));

                    OrderRQ OrderRQ_Temp = new OrderRQ();
                    OrderRQ_Temp.sTarget = "Production";
                    OrderRQ_Temp.sVersion = "1";
                    // The timestamp uses local time without a zone offset.
                    OrderRQ_Temp.sTimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");

                    OrderRQ_Temp.OrderID.sId = IBE_Temp.sGutscheinNr;
                    // The voucher service identifies the hotel by the system-specific id that is
                    // mapped from sHotelId for the "VOUCHER" system, not by sHotelId itself.
                    OrderRQ_Temp.CustomerID.sId = bFunctionsV5.Get_HotelIdSystem(IBE_Temp.sHotelId, "VOUCHER");


                    XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                    // An empty prefix and namespace mapping stop the serializer from emitting the
                    // default xsi/xsd namespace declarations on the root element.
                    namespaces.Add(string.Empty, string.Empty);
                    string XML_Request = bFunctionsV5.Get_ResponseXml(ser, OrderRQ_Temp, namespaces, "UTF-8");

                    // The first 39 characters of the serialized text are dropped before it is
                    // posted. Get_ResponseXml must therefore produce at least that many
                    // characters, or Substring throws and the exception path is taken.
                    string XML_Content = bFunctionsV5.Send_Request("https://voucher-api.example/api/Order/GetOrder",
                        XML_Request.Substring(39), "VOUCHER_API_USER", "VOUCHER_API_PASSWORD", "text/xml", false, null, "POST", "", null, false, "");

                    // Both the full request, including its first 39 characters, and the raw
                    // response are written to the web service log before parsing, so they are kept
                    // even if deserialization fails.
                    bFunctionsV5.Write_ProtokollWebservice("IBE", XML_Request, "GetOrderRQ", "https://voucher-api.example/api/Order/GetOrder Request", IBE_Temp.sHotelId, "Voucher");
                    bFunctionsV5.Write_ProtokollWebservice("IBE", XML_Content, "GetOrderRQ", "https://voucher-api.example/api/Order/GetOrder Response", IBE_Temp.sHotelId, "Voucher");

                    // Deserialize throws on malformed XML. That exception is caught below, and the
                    // voucher is then left without an amount or an error message.
                    OrderRS OrderRS_Temp = (OrderRS)serializer2.Deserialize(new StringReader(XML_Content));
                    if (OrderRS_Temp != null)
                    {
                        //response vorhanden

                        double dGutscheinWert = 0;
                        double dGutscheinWert_Verwendet = 0;
                        bool bGutscheinBezahlt = false;
                        // This defaults to cancelled, so a reply without a cancellation state, or
                        // with any text other than "NOT CANCELLED", is treated as cancelled.
                        bool bGutscheinStorniert = true;



                        // Comparisons are trimmed and upper-cased, so " not cancelled " matches as
                        // well.
                        if (OrderRS_Temp.OrderCancellationState != null)
                        {
                            if (OrderRS_Temp.OrderCancellationState.sCancellationState != null)
                            {
                                if (OrderRS_Temp.OrderCancellationState.sCancellationState.Trim().ToUpper() == "NOT CANCELLED")
                                {
                                    bGutscheinStorniert = false;
                                }
                            }
                        }

                        // The voucher counts as paid only for the exact state "PAYED" after
                        // trimming and upper-casing. A missing state leaves it unpaid.
                        if (OrderRS_Temp.OrderPaymentState != null)
                        {
                            if (OrderRS_Temp.OrderPaymentState.sPaymentState != null)
                            {
                                if (OrderRS_Temp.OrderPaymentState.sPaymentState.Trim().ToUpper() == "PAYED")
                                {
                                    bGutscheinBezahlt = true;
                                }
                            }
                        }


                        // Missing value fields stay 0. Each text is converted through Get_Decimal
                        // and then to double.
                        if (OrderRS_Temp.OrderValue != null)
                        {
                            if (OrderRS_Temp.OrderValue.sValue != null)
                            {
                                dGutscheinWert = Convert.ToDouble(bFunctionsV5.Get_Decimal(OrderRS_Temp.OrderValue.sValue));
                            }
                        }

                        if (OrderRS_Temp.OrderValueRedeemed != null)
                        {
                            if (OrderRS_Temp.OrderValueRedeemed.sValueRedeemed != null)
                            {
                                dGutscheinWert_Verwendet = Convert.ToDouble(bFunctionsV5.Get_Decimal(OrderRS_Temp.OrderValueRedeemed.sValueRedeemed));
                            }
                        }


                        // An amount is granted only when the voucher is both paid and not
                        // cancelled.
                        if (bGutscheinBezahlt == true && bGutscheinStorniert == false)
                        {
                            // When the redeemed amount has reached or passed the value, nothing is
                            // set on this path, and the method ends at the final return with no
                            // amount and no error.
                            if (dGutscheinWert > dGutscheinWert_Verwendet)
                            {
                                IBE_Temp.dGutscheinBetrag = dGutscheinWert - dGutscheinWert_Verwendet;
                                // The voucher amount is capped to the booking total, and the
                                // booking is then marked as fully paid. For example, value 100,
                                // redeemed 30 and total 50 give 70, which is capped to 50 with
                                // bBezahlt true. A total of 120 keeps 70 and leaves bBezahlt
                                // unchanged, and an exact match of 50 and 50 also leaves bBezahlt
                                // unchanged.
                                if (IBE_Temp.dGutscheinBetrag > dGesamtpreis)
                                {
                                    IBE_Temp.dGutscheinBetrag = dGesamtpreis;
                                    IBE_Temp.bBezahlt = true;
                                }
                                return IBE_Temp;
                            }
                        }
                        else
                        {
                            // These checks run in sequence and overwrite one another, so the last
                            // matching message wins. An unpaid and cancelled voucher reports the
                            // cancelled message, and a fully redeemed one reports the redeemed
                            // message regardless of the other two.
                            if (bGutscheinBezahlt == false)
                            {
                                IBE_Temp.sGutscheinFehler = Beschriftung.GutscheinFehlerBezahlt;
                            }
                            if (bGutscheinStorniert == true)
                            {
                                IBE_Temp.sGutscheinFehler = Beschriftung.GutscheinFehlerStorniert;
                            }
                            // Only exact equality counts here, so a redeemed amount above the
                            // value sets no redeemed message on this path.
                            if (dGutscheinWert == dGutscheinWert_Verwendet)
                            {
                                IBE_Temp.sGutscheinFehler = Beschriftung.GutscheinFehlerEingeloest;
                            }

                            return IBE_Temp;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors are logged with the hotel id and method name. The voucher then stays
                // without amount or error, and the method falls through to the return below.
                bFunctionsV5.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
            return IBE_Temp;
        }
        /// <summary>
        /// Books dGutscheinBetrag against the voucher through the SetOrder endpoint. It returns
        /// true only when the call completes and the response text contains no "ERROR".
        /// </summary>
        public bool Set_GutscheinZahlung(string sHotelId, string sGutscheinNr, double dGutscheinBetrag)
        {
            BusinessLayer.Functions bFunctionsV5 = new BusinessLayer.Functions();
            try
            {
                // A null number or an amount of zero or less skips the call and returns false. An
                // empty number is not filtered here.
                if (sGutscheinNr != null && dGutscheinBetrag > 0)
                {
                    XmlSerializer ser = new XmlSerializer(typeof(SetValueRQ));

                    SetValueRQ Voucher_BuchungRQTranslation = new SetValueRQ();
                    Voucher_BuchungRQTranslation.OrderID.sId = sGutscheinNr;
                    Voucher_BuchungRQTranslation.CustomerID.sId = bFunctionsV5.Get_HotelIdSystem(sHotelId, "VOUCHER");
                    // The amount is formatted with double.ToString(), which follows the current
                    // culture, so the decimal separator depends on the server's culture settings.
                    Voucher_BuchungRQTranslation.OrderValue.sValue = dGutscheinBetrag.ToString();


                    XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                    namespaces.Add(string.Empty, string.Empty);
                    string XML_Request = bFunctionsV5.Get_ResponseXml(ser, Voucher_BuchungRQTranslation, namespaces, "UTF-8");

                    // This uses the same credentials and the same 39-character trim of the
                    // serialized request as the order lookup.
                    string XML_Content = bFunctionsV5.Send_Request("https://voucher-api.example/api/Order/SetOrder",
                         XML_Request.Substring(39), "VOUCHER_API_USER", "VOUCHER_API_PASSWORD", "text/xml", false, null, "POST", "", null, false, "");

                    bFunctionsV5.Write_ProtokollWebservice("IBE", XML_Request, "SetValueRQ", "https://voucher-api.example/api/Order/SetOrder Request", sHotelId, "Voucher");
                    bFunctionsV5.Write_ProtokollWebservice("IBE", XML_Content, "SetValueRQ", "https://voucher-api.example/api/Order/SetOrder Response", sHotelId, "Voucher");
                    // Success is judged only by the absence of "ERROR" in any letter case anywhere
                    // in the response text, so an empty response counts as success.
                    if (XML_Content.ToUpper().Contains("ERROR") == false)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                bFunctionsV5.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
            return false;
        }
        /// <summary>
        /// Sends a reversal for a voucher amount through SetReversal. The caller gets no result,
        /// because the response is only logged and exceptions are logged and swallowed.
        /// </summary>
        public void Delete_GutscheinZahlung(string sHotelId, string sGutscheinNr, double dGutscheinBetrag)
        {
            BusinessLayer.Functions bFunctionsV5 = new BusinessLayer.Functions();
            try
            {
                if (sGutscheinNr != null && dGutscheinBetrag > 0)
                {
                    XmlSerializer ser = new XmlSerializer(typeof(ReversalRQ));

                    ReversalRQ Voucher_BuchungRQTranslation = new ReversalRQ();
                    Voucher_BuchungRQTranslation.ReversalID.sId = sGutscheinNr;
                    Voucher_BuchungRQTranslation.ReversalCustomerID.sId = bFunctionsV5.Get_HotelIdSystem(sHotelId, "VOUCHER");
                    Voucher_BuchungRQTranslation.ReversalValue.sValue = dGutscheinBetrag.ToString();


                    XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                    namespaces.Add(string.Empty, string.Empty);
                    string XML_Request = bFunctionsV5.Get_ResponseXml(ser, Voucher_BuchungRQTranslation, namespaces, "UTF-8");

                    // The reversal uses the voucher number as its id and the system-specific hotel
                    // id, formatted the same way as in Set_GutscheinZahlung.
                    string XML_Content = bFunctionsV5.Send_Request("https://voucher-api.example/api/Order/SetReversal",
                         XML_Request.Substring(39), "VOUCHER_API_USER", "VOUCHER_API_PASSWORD", "text/xml", false, null, "POST", "", null, false, "");

                    bFunctionsV5.Write_ProtokollWebservice("IBE", XML_Request, "ReversalRQ", "https://voucher-api.example/api/Order/SetReversal Request", sHotelId, "Voucher");
                    bFunctionsV5.Write_ProtokollWebservice("IBE", XML_Content, "ReversalRQ", "https://voucher-api.example/api/Order/SetReversal Response", sHotelId, "Voucher");
                }

            }
            catch (Exception ex)
            {
                bFunctionsV5.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
    }
    #endregion


    /// <summary>
    /// Reads Wunsch configuration for the booking engine. Unlike the voucher calls, database or
    /// conversion errors propagate to the caller after logging.
    /// </summary>
    public class WunschFunctions
    {
        public WunschFunctions() { }

        /// <summary>
        /// Returns the Wunsch entries linked to the given category that are valid for the stay. The
        /// list can be empty but is never null on a successful return.
        /// </summary>
        public List<Admin.Zusatzoptionen.Wunsch.Wunsch> Get_WuenscheVerfuegbarkeit(string sHotelId, string sSprache, DateTime Anreise, DateTime Abreise, Guid KategorieId)
        {
            Functions bFunctionsV5 = new Functions();
            SqlFunctions aFunctions = new SqlFunctions();
            try
            {
                List<Admin.Zusatzoptionen.Wunsch.Wunsch> List_Wunsch = new List<Admin.Zusatzoptionen.Wunsch.Wunsch>();
                // The SQL is built by string concatenation. The hotel id passes through
                // Check_Eingaben, the Guid is inserted as text, and the bool renders as 'True'.
                // Because the WHERE clause filters on WUNSCH_KATEGORIE columns, the left join
                // keeps only wishes that have an active row for this category.
                DataTable dtTemp_Wunsch = aFunctions.Get_DataFromDatabase("select * from WUNSCH left join WUNSCH_KATEGORIE on WUNSCH.ID = WUNSCH_KATEGORIE.WUNSCH_ID where WUNSCH.HOTEL_ID='" + bFunctionsV5.Check_Eingaben(sHotelId, true) +
                     "' and WUNSCH_KATEGORIE.KATEGORIE_ID='" + KategorieId +
                     "' and WUNSCH_KATEGORIE.AKTIV='" + true + "' order by SORTIERUNG");
                for (int x = 0; x < dtTemp_Wunsch.Rows.Count; x++)
                {
                    // A row is included if it is flagged as always valid. Otherwise Check_Aktiv
                    // decides from the WUNSCH_AKTIV entries for this wish id and the arrival and
                    // departure dates, and in that case the flag check short-circuits the date
                    // lookup.
                    if (Convert.ToBoolean(bFunctionsV5.Check_NullValues(dtTemp_Wunsch.Rows[x]["DURCHGEHEND_GUELTIG"], "BOOL")) || bFunctionsV5.Check_Aktiv("WUNSCH_AKTIV", "WUNSCH_ID", bFunctionsV5.Check_NullValues(dtTemp_Wunsch.Rows[x]["ID"], "GUID").ToString(), Anreise, Abreise, true))
                    {
                        // L_Z starts as an empty list, not null. sBezDe holds the label in the
                        // requested language as chosen by Get_BezeichnungIbe, and nulls are mapped
                        // through Check_NullValues before conversion.
                        Admin.Zusatzoptionen.Wunsch.Wunsch L_WunschTemp = new Admin.Zusatzoptionen.Wunsch.Wunsch()
                        {
                            L_Z = new List<Zulassen>(),
                            Id = (Guid)bFunctionsV5.Check_NullValues(dtTemp_Wunsch.Rows[x]["ID"], "GUID"),
                            sHotelId = bFunctionsV5.Check_NullValues(dtTemp_Wunsch.Rows[x]["HOTEL_ID"], "STRING").ToString(),
                            sBezDe = bFunctionsV5.Get_BezeichnungIbe(dtTemp_Wunsch, x, bFunctionsV5.Check_Eingaben(sSprache, true)),
                            iSortierung = Convert.ToInt32(bFunctionsV5.Check_NullValues(dtTemp_Wunsch.Rows[x]["SORTIERUNG"], "INT")),
                            bDurchgehendGueltig = Convert.ToBoolean(bFunctionsV5.Check_NullValues(dtTemp_Wunsch.Rows[x]["DURCHGEHEND_GUELTIG"], "BOOL"))
                        };
                        List_Wunsch.Add(L_WunschTemp);
                    }
                }
                return List_Wunsch;
            }
            catch (Exception ex)
            {
                bFunctionsV5.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                // The exception is rethrown after logging, so callers receive the original
                // exception and stack trace.
                throw;
            }
        }

        /// <summary>
        /// Loads the hotel-wide Wunsch settings. With no rows, it returns a fresh WunschDaten with
        /// default values rather than null.
        /// </summary>
        public BusinessLayer.Admin.Zusatzoptionen.Wunsch.WunschDaten Get_WunschDaten(string sHotelId, string sSprache)
        {
            Functions bFunctionsV5 = new Functions();
            SqlFunctions aFunctions = new SqlFunctions();
            try
            {
                BusinessLayer.Admin.Zusatzoptionen.Wunsch.WunschDaten WunschDatenTemp = new BusinessLayer.Admin.Zusatzoptionen.Wunsch.WunschDaten();
                DataTable dtWunschDaten = aFunctions.Get_DataFromDatabase("select * from WUNSCH_DATEN where HOTEL_ID='" + bFunctionsV5.Check_Eingaben(sHotelId, true) + "'");

                if (dtWunschDaten != null)
                {
                    if (dtWunschDaten.Rows.Count > 0)
                    {
                        // Every row is written into the same object, so with several rows for one
                        // hotel, the values of the last row returned are kept.
                        for (int x = 0; x < dtWunschDaten.Rows.Count; x++)
                        {
                            WunschDatenTemp.Id = (Guid)bFunctionsV5.Check_NullValues(dtWunschDaten.Rows[x]["ID"], "GUID");
                            WunschDatenTemp.sHotelId = bFunctionsV5.Check_NullValues(dtWunschDaten.Rows[x]["HOTEL_ID"], "STRING").ToString();
                            WunschDatenTemp.sBezDe = bFunctionsV5.Get_BezeichnungIbe(dtWunschDaten, x, sSprache);
                            // MEHRFACHAUSWAHL is read as an INT and converted to bool, so any
                            // non-zero value allows multiple selection and 0 or a mapped null does
                            // not.
                            WunschDatenTemp.bMehrfachauswahlErlaubt = Convert.ToBoolean(bFunctionsV5.Check_NullValues(dtWunschDaten.Rows[x]["MEHRFACHAUSWAHL"], "INT"));
                        }
                    }
                }
                return WunschDatenTemp;
            }
            catch (Exception ex)
            {
                // Errors are logged under the Admin area string, unlike the other methods here,
                // and are then rethrown.
                bFunctionsV5.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }
    }
}
