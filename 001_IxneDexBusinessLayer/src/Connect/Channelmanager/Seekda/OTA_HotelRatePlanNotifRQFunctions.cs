/*
 * Builds OTA_HotelRatePlanNotifRQ messages from day-level data and posts them to Seekda for each
 * active Seekda access of a hotel whose switch for the data kind is set. The data comes from
 * change rows, or from tables that Get_DatenKomplett assembles out of the yearly day columns, and
 * flows into Send_Daten. Send_Daten loads each access, fills messages through Create_Preise and
 * Add_Rate, and flushes them through Send_Request in batches. Add_Rate turns one row into a
 * single-day Rate under the RatePlan of its mapped rate or arrangement code. Change rows are
 * acknowledged only when no batch failed.
 */
using IxneDex.BusinessLayer.Admin.Schnittstellen;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using SeekdaEinstellungen = IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Seekda;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Seekda
{
    /// <summary>
    /// Sendet Preise, Arrangement-Preise, Mindestaufenthalt sowie gesperrte An- und Abreisetage als
    /// OTA_HotelRatePlanNotifRQ an Seekda. Jede Änderung (Tabelle CONNECT) wird eine Rate für einen Tag
    /// im RatePlan des gemappten Raten- bzw. Arrangement-Codes.
    /// </summary>
    public class OTA_HotelRatePlanNotifRQFunctions
    {
        private const string sUrlSeekda = "https://switch.seekda.com/switch/1.009/ChannelConnect";

        public OTA_HotelRatePlanNotifRQFunctions()
        { }

        #region public
        /// <summary>
        /// Sendet alle Preis- und Restriktionsdaten eines Hotels ab heute (aktuelles Jahr bis in zwei Jahren).
        /// Die Änderungen in CONNECT werden dabei nicht quittiert.
        /// </summary>
        public void Send_DatenKomplett(string sHotelId, string sUser)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                // The five data kinds are sent one after the other. An exception while building
                // one of the tables ends the run here and skips the later kinds. Send errors are
                // handled inside Send_Daten and do not stop the sequence.
                Send_Daten(Get_DatenKomplett(sHotelId, "PREISE"), sHotelId, sUser, "PREISE", false);
                Send_Daten(Get_DatenKomplett(sHotelId, "ARRANGEMENT_PREISE"), sHotelId, sUser, "ARRANGEMENT_PREISE", false);
                Send_Daten(Get_DatenKomplett(sHotelId, "MINDESTAUFENTHALT"), sHotelId, sUser, "MINDESTAUFENTHALT", false);
                Send_Daten(Get_DatenKomplett(sHotelId, "ANREISETAGE"), sHotelId, sUser, "ANREISETAGE", false);
                Send_Daten(Get_DatenKomplett(sHotelId, "ABREISETAGE"), sHotelId, sUser, "ABREISETAGE", false);
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// The public change methods pass their rows on with bQuittieren set, so the rows are
        /// acknowledged for SEEKDA when every batch succeeds.
        /// </summary>
        public void Send_PreiseAenderung(DataTable DataTable_Temp, string sHotelId, string sUser)
        {
            Send_Daten(DataTable_Temp, sHotelId, sUser, "PREISE", true);
        }

        public void Send_ArrangementPreiseAenderung(DataTable DataTable_Temp, string sHotelId, string sUser)
        {
            Send_Daten(DataTable_Temp, sHotelId, sUser, "ARRANGEMENT_PREISE", true);
        }

        public void Send_MindestaufenthaltAenderung(DataTable DataTable_Temp, string sHotelId, string sUser)
        {
            Send_Daten(DataTable_Temp, sHotelId, sUser, "MINDESTAUFENTHALT", true);
        }

        public void Send_AnreisetageAenderung(DataTable DataTable_Temp, string sHotelId, string sUser)
        {
            Send_Daten(DataTable_Temp, sHotelId, sUser, "ANREISETAGE", true);
        }

        public void Send_AbreisetageAenderung(DataTable DataTable_Temp, string sHotelId, string sUser)
        {
            Send_Daten(DataTable_Temp, sHotelId, sUser, "ABREISETAGE", true);
        }
        #endregion

        #region private
        /// <summary>
        /// Wandelt die Tages-Spalten (TAG001..TAG366) der Tabelle ab heute in Zeilen wie die der Änderungen um
        /// (KATEGORIE_ID, JAHR, TAG, WERT_NEU, bei Preisen PERSONENANZAHL, KINDERPREISSTUFE_ID, ARRANGEMENT_ID).
        /// </summary>
        private DataTable Get_DatenKomplett(string sHotelId, string sTabelle)
        {
            Functions Functions_Temp = new Functions();
            // The columns mirror those of the change rows, so Add_Rate reads both kinds of table
            // the same way. NUMMER is always 0 here, and there is no SEEKDA column, so Add_Rate's
            // already-sent check never applies to these rows.
            DataTable DataTable_Daten = new DataTable();
            DataTable_Daten.Columns.Add("NUMMER", typeof(int));
            DataTable_Daten.Columns.Add("KATEGORIE_ID", typeof(Guid));
            DataTable_Daten.Columns.Add("ARRANGEMENT_ID", typeof(Guid));
            DataTable_Daten.Columns.Add("JAHR", typeof(int));
            DataTable_Daten.Columns.Add("TAG", typeof(int));
            DataTable_Daten.Columns.Add("WERT_NEU", typeof(string));
            DataTable_Daten.Columns.Add("PERSONENANZAHL", typeof(int));
            DataTable_Daten.Columns.Add("KINDERPREISSTUFE_ID", typeof(Guid));

            // Price tables supply a person count and a child price level per row; the other tables
            // only supply one value per day.
            bool bPreise = sTabelle == "PREISE" || sTabelle == "ARRANGEMENT_PREISE";
            DataTable DataTable_Tabelle = Functions_Temp.Get_DatenAusDatenbank(sHotelId, sTabelle);
            for (int i = 0; i < DataTable_Tabelle.Rows.Count; i++)
            {
                DataRow DataRow_Tabelle = DataTable_Tabelle.Rows[i];
                int iJahr = Convert.ToInt32(Functions_Temp.Check_NullValues(DataRow_Tabelle["JAHR"], "INT"));
                // Only rows from the current year up to two years ahead are used. For example, in
                // year Y the rows for Y-1 and Y+3 are dropped.
                if (iJahr < DateTime.Now.Year || iJahr > DateTime.Now.AddYears(2).Year)
                {
                    continue;
                }
                // nur Standardpreise (PREISTYP 0)
                if (bPreise && Convert.ToInt32(Functions_Temp.Check_NullValues(DataRow_Tabelle["PREISTYP"], "INT")) != 0)
                {
                    // Because of the && order, PREISTYP is only read for the two price tables.
                    continue;
                }
                // For the current year the days start at today, otherwise at day 1. For example,
                // on day 100 of the current year, days 100 through 365 (366 in a leap year) are
                // produced; later years produce all their days.
                int iTagStart = iJahr == DateTime.Now.Year ? DateTime.Now.DayOfYear : 1;
                int iTageJahr = DateTime.IsLeapYear(iJahr) ? 366 : 365;
                for (int iTag = iTagStart; iTag <= iTageJahr; iTag++)
                {
                    DataRow DataRow_Neu = DataTable_Daten.NewRow();
                    DataRow_Neu["NUMMER"] = 0;
                    DataRow_Neu["KATEGORIE_ID"] = (Guid)Functions_Temp.Check_NullValues(DataRow_Tabelle["KATEGORIE_ID"], "GUID");
                    DataRow_Neu["ARRANGEMENT_ID"] = sTabelle == "ARRANGEMENT_PREISE" ? (Guid)Functions_Temp.Check_NullValues(DataRow_Tabelle["ARRANGEMENT_ID"], "GUID") : Guid.Empty;
                    DataRow_Neu["JAHR"] = iJahr;
                    DataRow_Neu["TAG"] = iTag;
                    // The day number is padded to three digits to find its column, so day 7 reads
                    // TAG007 and day 366 reads TAG366. Non-price rows get 0 persons and empty ids.
                    DataRow_Neu["WERT_NEU"] = Functions_Temp.Check_NullValues(DataRow_Tabelle["TAG" + iTag.ToString().PadLeft(3, '0')], "STRING").ToString();
                    DataRow_Neu["PERSONENANZAHL"] = bPreise ? Convert.ToInt32(Functions_Temp.Check_NullValues(DataRow_Tabelle["PERSONENANZAHL"], "INT")) : 0;
                    DataRow_Neu["KINDERPREISSTUFE_ID"] = bPreise ? (Guid)Functions_Temp.Check_NullValues(DataRow_Tabelle["KINDERPREISSTUFE_ID"], "GUID") : Guid.Empty;
                    DataTable_Daten.Rows.Add(DataRow_Neu);
                }
            }
            return DataTable_Daten;
        }

        /// <summary>
        /// Sendet die Zeilen für jeden aktiven Seekda-Zugang des Hotels, dessen Schalter für die Datenart gesetzt ist,
        /// in Paketen zu höchstens 1000 Raten. Mit bQuittieren werden die Änderungen ohne Fehler in CONNECT als gesendet markiert.
        /// </summary>
        private void Send_Daten(DataTable DataTable_Temp, string sHotelId, string sUser, string sMenue, bool bQuittieren)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                bool bFehler = false;
                SeekdaFunctions SeekdaFunctions_Temp = new SeekdaFunctions();
                // The list only identifies the accesses. Each one is reloaded through Get_Seekda
                // below, and that object supplies the switches, credentials, mappings and
                // surcharge.
                List<SeekdaEinstellungen> List_Seekda = SeekdaFunctions_Temp.Get_SeekdaListe(sHotelId);

                // Nothing is sent for a null or empty table, a failed hotel id check or a missing
                // access list. The acknowledgement step below does not depend on this check.
                if (DataTable_Temp != null && DataTable_Temp.Rows.Count > 0 && Functions_Temp.Check_HotelId(sHotelId) && List_Seekda != null)
                {
                    for (int iSeekda = 0; iSeekda < List_Seekda.Count; iSeekda++)
                    {
                        SeekdaEinstellungen Seekda_Temp = SeekdaFunctions_Temp.Get_Seekda(sHotelId, sUser, List_Seekda[iSeekda].sHotelIdSeekda);
                        if (Seekda_Temp == null || !Seekda_Temp.bAktiv || !Check_Datenart(Seekda_Temp, sMenue))
                        {
                            continue;
                        }

                        // Each access gets its own messages, because the header carries that
                        // access's credentials and Seekda hotel code.
                        OTA_HotelRatePlanNotifRQ.Preise Preise_Temp = Create_Preise(Seekda_Temp);
                        int iAnzahlRaten = 0;
                        for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                        {
                            // Rows rejected by Add_Rate do not count toward the batch size.
                            if (Add_Rate(Preise_Temp, DataTable_Temp.Rows[i], Seekda_Temp, sMenue, Functions_Temp))
                            {
                                iAnzahlRaten++;
                            }
                            // A message is sent once it holds 1000 rates, or when the last row is
                            // reached with at least one rate pending. For example, 2500 accepted
                            // rows go out as 1000, 1000 and 500, and a table with no accepted rows
                            // sends nothing.
                            if (iAnzahlRaten > 0 && (iAnzahlRaten == 1000 || i == DataTable_Temp.Rows.Count - 1))
                            {
                                // A failed batch only sets the flag; the remaining batches and
                                // accesses are still sent.
                                if (!Send_Request(Preise_Temp, sHotelId, Seekda_Temp, Functions_Temp))
                                {
                                    bFehler = true;
                                }
                                // A new message object replaces the sent one, so the next batch
                                // gets its own echo token and empty rate plans.
                                Preise_Temp = Create_Preise(Seekda_Temp);
                                iAnzahlRaten = 0;
                            }
                        }
                    }
                }

                // Acknowledgement covers the whole table at once. A single failed batch on any
                // access leaves every row unacknowledged, and an exception above skips this step
                // as well.
                if (bQuittieren && !bFehler && DataTable_Temp != null)
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "SEEKDA", 0);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and mailed but not rethrown, so callers of the public send
                // methods do not see failures.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Kopf der Nachricht wie bei OTA_HotelAvailNotifRQ
        /// </summary>
        private OTA_HotelRatePlanNotifRQ.Preise Create_Preise(SeekdaEinstellungen Seekda_Temp)
        {
            // Every message gets a new echo token and requestor id and is sent as version 1.001.
            OTA_HotelRatePlanNotifRQ.Preise Preise_Temp = new OTA_HotelRatePlanNotifRQ.Preise()
            {
                sEchoToken = Guid.NewGuid().ToString(),
                sVersion = "1.001"
            };
            Preise_Temp.POS.Source.sTerminalID = "203.0.113.74";
            // The access user name goes into the requestor's URL attribute and the password into
            // MessagePassword.
            Preise_Temp.POS.Source.RequestorID.sURL = Seekda_Temp.sBenutzername;
            Preise_Temp.POS.Source.RequestorID.sMessagePassword = Seekda_Temp.sPasswort;
            Preise_Temp.POS.Source.RequestorID.sID = Guid.NewGuid().ToString();
            Preise_Temp.POS.Source.RequestorID.sType = "10";
            Preise_Temp.POS.Source.BookingChannel.sType = "7";
            Preise_Temp.POS.Source.BookingChannel.CompanyName.sCode = "Integration";
            // Seekda's hotel code for this access applies to all rate plans in the message.
            Preise_Temp.RatePlans.sHotelCode = Seekda_Temp.sHotelIdSeekda;
            return Preise_Temp;
        }

        /// <summary>
        /// Sendet die Nachricht; gibt false zurück, wenn Seekda mit einem Fehler antwortet.
        /// </summary>
        private bool Send_Request(OTA_HotelRatePlanNotifRQ.Preise Preise_Temp, string sHotelId, SeekdaEinstellungen Seekda_Temp, Functions Functions_Temp)
        {
            XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelRatePlanNotifRQ.Preise));
            XmlSerializerNamespaces XmlSerializerNamespaces_Temp = new XmlSerializerNamespaces();
            // The OTA 2003/05 namespace is registered with the prefix ota for the serialized
            // request.
            XmlSerializerNamespaces_Temp.Add("ota", "http://www.opentravel.org/OTA/2003/05");
            string sSend = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, Preise_Temp, XmlSerializerNamespaces_Temp, "UTF-8");

            // The password is masked with asterisks only in the logged copy; the unmasked text is
            // what gets sent.
            string sProtokoll = string.IsNullOrEmpty(Seekda_Temp.sPasswort) ? sSend : sSend.Replace(Seekda_Temp.sPasswort, "********");
            Functions_Temp.Write_ProtokollWebservice("Connect", sProtokoll, "OTA_HotelRatePlanNotifRQ", sUrlSeekda + " Request", sHotelId, "Seekda", null, null);
            string strBody = Functions_Temp.Send_Request(sUrlSeekda, sSend, "", "", "text/xml", false, null, "POST", "", null, false, "");
            Functions_Temp.Write_ProtokollWebservice("Connect", strBody, "OTA_HotelRatePlanNotifRQ", sUrlSeekda + " Response", sHotelId, "Seekda", null, null);

            // A null body, or any occurrence of ERROR in the response in any letter case, counts
            // as a failure. Support is then mailed the masked request together with the response.
            if (strBody == null || strBody.ToUpper().Contains("ERROR"))
            {
                Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sProtokoll, strBody, "Seekda", "");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Prüft den Schalter des Seekda-Zugangs für die Datenart.
        /// </summary>
        private bool Check_Datenart(SeekdaEinstellungen Seekda_Temp, string sMenue)
        {
            // Unknown data kinds fall through to false, so Send_Daten skips every access for them.
            switch (sMenue)
            {
                case "PREISE": return Seekda_Temp.bPreise;
                case "ARRANGEMENT_PREISE": return Seekda_Temp.bArrangement;
                case "MINDESTAUFENTHALT": return Seekda_Temp.bMindestaufenthalt;
                case "ANREISETAGE": return Seekda_Temp.bAnreise;
                case "ABREISETAGE": return Seekda_Temp.bAbreise;
            }
            return false;
        }

        /// <summary>
        /// Fügt die Rate der Zeile dem RatePlan ihres Codes hinzu. False, wenn Kategorie, Rate oder Arrangement
        /// kein Seekda-Mapping haben, der Tag vergangen ist oder die Zeile schon an Seekda gesendet wurde.
        /// </summary>
        private bool Add_Rate(OTA_HotelRatePlanNotifRQ.Preise Preise_Temp, DataRow DataRow_Temp, SeekdaEinstellungen Seekda_Temp, string sMenue, Functions Functions_Temp)
        {
            // Rows already marked as sent to Seekda are skipped. Tables without a SEEKDA column,
            // such as those from Get_DatenKomplett, are never skipped here.
            if (DataRow_Temp.Table.Columns.Contains("SEEKDA") && Convert.ToBoolean(Functions_Temp.Check_NullValues(DataRow_Temp["SEEKDA"], "BOOL")))
            {
                return false;
            }

            Guid KategorieId = (Guid)Functions_Temp.Check_NullValues(DataRow_Temp["KATEGORIE_ID"], "GUID");
            // The room type is the first category mapping for the row's category that has a
            // non-blank Seekda code.
            Mapping Mapping_Zimmer = Seekda_Temp.L_K == null ? null : Seekda_Temp.L_K.FirstOrDefault(o => o.KId == KategorieId && !string.IsNullOrWhiteSpace(o.sMapSys));
            Mapping Mapping_Rate;
            if (sMenue == "ARRANGEMENT_PREISE")
            {
                Guid ArrangementId = (Guid)Functions_Temp.Check_NullValues(DataRow_Temp["ARRANGEMENT_ID"], "GUID");
                // For arrangement prices, the mapping of ARRANGEMENT_ID supplies the rate plan
                // code.
                Mapping_Rate = Seekda_Temp.L_A == null ? null : Seekda_Temp.L_A.FirstOrDefault(o => o.AId == ArrangementId && !string.IsNullOrWhiteSpace(o.sMapSys));
            }
            else
            {
                // For the other kinds, the rate is looked up in L_R by the category id,
                // considering only entries without a VId.
                Mapping_Rate = Seekda_Temp.L_R == null ? null : Seekda_Temp.L_R.FirstOrDefault(o => o.RId == KategorieId && o.VId == Guid.Empty && !string.IsNullOrWhiteSpace(o.sMapSys));
            }
            // Without both a room code and a rate plan code, the row cannot be placed in the
            // message.
            if (Mapping_Zimmer == null || Mapping_Rate == null)
            {
                return false;
            }

            int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataRow_Temp["TAG"], "INT"));
            // JAHR and TAG become a date by adding TAG-1 days to the first of January, so TAG 32
            // is the first of February. Days before today are dropped.
            DateTime DateTime_Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataRow_Temp["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
            if (DateTime_Datum.Date < DateTime.Now.Date)
            {
                return false;
            }
            string sWert = Functions_Temp.Check_NullValues(DataRow_Temp["WERT_NEU"], "STRING").ToString();

            // Each rate covers a single day, so Start and End carry the same yyyy-MM-dd value.
            OTA_HotelRatePlanNotifRQ.Rate Rate_Temp = new OTA_HotelRatePlanNotifRQ.Rate()
            {
                sInvTypeCode = Mapping_Zimmer.sMapSys,
                sStart = DateTime_Datum.ToString("yyyy-MM-dd"),
                sEnd = DateTime_Datum.ToString("yyyy-MM-dd")
            };

            switch (sMenue)
            {
                case "PREISE":
                case "ARRANGEMENT_PREISE":
                    {
                        int iPersonen = Convert.ToInt32(Functions_Temp.Check_NullValues(DataRow_Temp["PERSONENANZAHL"], "INT"));
                        Guid KinderpreisstufeId = (Guid)Functions_Temp.Check_NullValues(DataRow_Temp["KINDERPREISSTUFE_ID"], "GUID");
                        // Prices of zero or below are not sent.
                        double dPreis = Convert.ToDouble(Functions_Temp.Get_Decimal(sWert));
                        if (dPreis <= 0)
                        {
                            return false;
                        }
                        // A positive surcharge is added either as a fixed amount or as a
                        // percentage. For example, 80.00 with 10 as Betrag gives 90.00, and with
                        // 10 as a percentage gives 80 + 0.8 × 10 = 88.00.
                        if (Seekda_Temp.dAufpreis > 0)
                        {
                            if (Seekda_Temp.enumPreisart == EnumPreisart.Betrag)
                            {
                                dPreis = dPreis + Seekda_Temp.dAufpreis;
                            }
                            else
                            {
                                dPreis = dPreis + ((dPreis / 100) * Seekda_Temp.dAufpreis);
                            }
                        }
                        // The price is rounded to two places and formatted with 0.00, and a
                        // decimal comma from the current culture is turned into a point, so 88,5
                        // becomes 88.50.
                        string sBetrag = Math.Round(dPreis, 2).ToString("0.00").Replace(",", ".");
                        if (KinderpreisstufeId != Guid.Empty)
                        {
                            // Kinderpreise nur, wenn sie für den Zugang freigeschaltet sind (AgeQualifyingCode 8 = Kind)
                            if (!Seekda_Temp.bKinderpreise)
                            {
                                return false;
                            }
                            Rate_Temp.List_AdditionalGuestAmount = new List<OTA_HotelRatePlanNotifRQ.AdditionalGuestAmount> { new OTA_HotelRatePlanNotifRQ.AdditionalGuestAmount { sAgeQualifyingCode = "8", sAmount = sBetrag } };
                        }
                        else if (iPersonen > 0)
                        {
                            // Adult prices are sent per number of guests; for example,
                            // PERSONENANZAHL 2 with 120.00 becomes an amount for 2 guests.
                            Rate_Temp.List_BaseByGuestAmt = new List<OTA_HotelRatePlanNotifRQ.BaseByGuestAmt> { new OTA_HotelRatePlanNotifRQ.BaseByGuestAmt { sNumberOfGuests = iPersonen.ToString(), sAmountAfterTax = sBetrag } };
                        }
                        else
                        {
                            // A row with neither a child price level nor a person count gives no
                            // price and is not added.
                            return false;
                        }
                        break;
                    }
                case "MINDESTAUFENTHALT":
                    {
                        int iMindestaufenthalt = Functions_Temp.Get_Integer(sWert);
                        // Values below 1 are sent as 1, so WERT_NEU 0 becomes MinLOS 1.
                        Rate_Temp.sMinLOS = (iMindestaufenthalt < 1 ? 1 : iMindestaufenthalt).ToString();
                        break;
                    }
                case "ANREISETAGE":
                case "ABREISETAGE":
                    {
                        // WERT_NEU true heißt: An- bzw. Abreise an diesem Tag gesperrt
                        Rate_Temp.List_RestrictionStatus = new List<OTA_HotelRatePlanNotifRQ.RestrictionStatus>
                        {
                            new OTA_HotelRatePlanNotifRQ.RestrictionStatus
                            {
                                sRestriction = sMenue == "ANREISETAGE" ? "Arrival" : "Departure",
                                sStatus = Functions_Temp.Get_Boolean(sWert) ? "Close" : "Open"
                            }
                        };
                        break;
                    }
                default:
                    // Unknown data kinds add nothing.
                    return false;
            }

            // Rates are grouped by rate plan code. The first rate for a code opens a Delta rate
            // plan, and later rates for the same code are appended to it.
            OTA_HotelRatePlanNotifRQ.RatePlan RatePlan_Temp = Preise_Temp.RatePlans.List_RatePlan.FirstOrDefault(o => o.sRatePlanCode == Mapping_Rate.sMapSys);
            if (RatePlan_Temp == null)
            {
                RatePlan_Temp = new OTA_HotelRatePlanNotifRQ.RatePlan() { sRatePlanCode = Mapping_Rate.sMapSys, sRatePlanNotifType = "Delta" };
                Preise_Temp.RatePlans.List_RatePlan.Add(RatePlan_Temp);
            }
            RatePlan_Temp.List_Rate.Add(Rate_Temp);
            return true;
        }
        #endregion
    }
}
