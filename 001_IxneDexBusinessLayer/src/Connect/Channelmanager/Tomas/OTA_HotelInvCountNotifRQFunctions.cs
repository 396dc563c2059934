/*
 * Turns availability, prices, minimum stay and blocked arrival and departure days into
 * OTA_HotelInvCountNotifRQ messages and posts them to the Tomas endpoint. The public
 * Send_…Aenderung methods pass change rows straight to Send_Daten with acknowledgment on.
 * Send_DatenKomplett first expands the stored TAG001..TAG366 columns into the same row shape
 * through Get_DatenKomplett, then sends without acknowledgment. Send_Daten builds one message for
 * each active access whose switch for the data kind is set, with one Inventory per row from
 * Get_Inventory. The data kind travels as one of five fixed strings that all private methods must
 * match.
 */
using IxneDex.BusinessLayer.Admin.Schnittstellen;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using TomasEinstellungen = IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Tomas;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Tomas
{
    /// <summary>
    /// Sendet Verfügbarkeiten, Preise, Mindestaufenthalt sowie gesperrte An- und Abreisetage als
    /// OTA_HotelInvCountNotifRQ an Tomas. Jede Änderung (Tabelle CONNECT) wird ein Inventory-Eintrag
    /// für einen Tag und eine gemappte Kategorie.
    /// </summary>
    public class OTA_HotelInvCountNotifRQFunctions
    {
        /// <summary>
        /// One endpoint serves every access; credentials differ per access and travel in the POS
        /// block, while the bearer token comes from Common.
        /// </summary>
        private const string sUrlTomas = "https://tconnect.tomas-travel.com/hub/data";

        public OTA_HotelInvCountNotifRQFunctions()
        { }

        #region public
        /// <summary>
        /// Sendet alle Daten eines Hotels ab heute (aktuelles Jahr bis in zwei Jahren).
        /// Die Änderungen in CONNECT werden dabei nicht quittiert.
        /// </summary>
        public void Send_DatenKomplett(string sHotelId)
        {
            // Each kind is fetched and sent in turn. Send_Daten catches its own errors, so a
            // failed send does not stop the next kind. An exception from Get_DatenKomplett lands
            // in the catch below and skips every remaining kind: a failure while loading PREISE
            // means the last three kinds are not sent.
            Functions Functions_Temp = new Functions();
            try
            {
                Send_Daten(Get_DatenKomplett(sHotelId, "VERFUEGBARKEIT"), sHotelId, "VERFUEGBARKEIT", false);
                Send_Daten(Get_DatenKomplett(sHotelId, "PREISE"), sHotelId, "PREISE", false);
                Send_Daten(Get_DatenKomplett(sHotelId, "MINDESTAUFENTHALT"), sHotelId, "MINDESTAUFENTHALT", false);
                Send_Daten(Get_DatenKomplett(sHotelId, "ANREISETAGE"), sHotelId, "ANREISETAGE", false);
                Send_Daten(Get_DatenKomplett(sHotelId, "ABREISETAGE"), sHotelId, "ABREISETAGE", false);
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// The five change entry points differ only in the kind string and pass true, so the given
        /// rows are acknowledged for TOMAS when every send succeeds. Rows need KATEGORIE_ID, JAHR,
        /// TAG and WERT_NEU, and for prices also PERSONENANZAHL and KINDERPREISSTUFE_ID.
        /// </summary>
        public void Send_VerfuegbarkeitenAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            Send_Daten(DataTable_Temp, sHotelId, "VERFUEGBARKEIT", true);
        }

        public void Send_PreiseAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            Send_Daten(DataTable_Temp, sHotelId, "PREISE", true);
        }

        public void Send_MindestaufenthaltAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            Send_Daten(DataTable_Temp, sHotelId, "MINDESTAUFENTHALT", true);
        }

        public void Send_AnreisetageAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            Send_Daten(DataTable_Temp, sHotelId, "ANREISETAGE", true);
        }

        public void Send_AbreisetageAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            Send_Daten(DataTable_Temp, sHotelId, "ABREISETAGE", true);
        }
        #endregion

        #region private
        /// <summary>
        /// Wandelt die Tages-Spalten (TAG001..TAG366) der Tabelle ab heute in Zeilen wie die der Änderungen um
        /// (KATEGORIE_ID, JAHR, TAG, WERT_NEU, bei Preisen PERSONENANZAHL und KINDERPREISSTUFE_ID).
        /// </summary>
        private DataTable Get_DatenKomplett(string sHotelId, string sTabelle)
        {
            Functions Functions_Temp = new Functions();
            DataTable DataTable_Daten = new DataTable();
            // These are the same columns as change rows, so Get_Inventory reads both alike. There
            // is no TOMAS column, so no generated row is skipped as already sent.
            DataTable_Daten.Columns.Add("NUMMER", typeof(int));
            DataTable_Daten.Columns.Add("KATEGORIE_ID", typeof(Guid));
            DataTable_Daten.Columns.Add("JAHR", typeof(int));
            DataTable_Daten.Columns.Add("TAG", typeof(int));
            DataTable_Daten.Columns.Add("WERT_NEU", typeof(string));
            DataTable_Daten.Columns.Add("PERSONENANZAHL", typeof(int));
            DataTable_Daten.Columns.Add("KINDERPREISSTUFE_ID", typeof(Guid));

            // Each stored row holds one category for one year, with a column per day; price rows
            // also carry occupancy, child price level and PREISTYP.
            DataTable DataTable_Tabelle = Functions_Temp.Get_DatenAusDatenbank(sHotelId, sTabelle);
            for (int i = 0; i < DataTable_Tabelle.Rows.Count; i++)
            {
                DataRow DataRow_Tabelle = DataTable_Tabelle.Rows[i];
                int iJahr = Convert.ToInt32(Functions_Temp.Check_NullValues(DataRow_Tabelle["JAHR"], "INT"));
                // Only the current year Y and the years Y+1 and Y+2 pass; older and later rows are
                // skipped.
                if (iJahr < DateTime.Now.Year || iJahr > DateTime.Now.AddYears(2).Year)
                {
                    continue;
                }
                // Preise: nur Standardpreise (PREISTYP 0), wie in PreisFunctions gesichert
                if (sTabelle == "PREISE" && Convert.ToInt32(Functions_Temp.Check_NullValues(DataRow_Tabelle["PREISTYP"], "INT")) != 0)
                {
                    continue;
                }
                // On day 69 of a non-leap current year, days 69 to 365 give 297 rows per stored
                // row. Later years start at day 1 and run to 365 or 366.
                int iTagStart = iJahr == DateTime.Now.Year ? DateTime.Now.DayOfYear : 1;
                int iTageJahr = DateTime.IsLeapYear(iJahr) ? 366 : 365;
                for (int iTag = iTagStart; iTag <= iTageJahr; iTag++)
                {
                    DataRow DataRow_Neu = DataTable_Daten.NewRow();
                    DataRow_Neu["NUMMER"] = 0;
                    DataRow_Neu["KATEGORIE_ID"] = (Guid)Functions_Temp.Check_NullValues(DataRow_Tabelle["KATEGORIE_ID"], "GUID");
                    DataRow_Neu["JAHR"] = iJahr;
                    DataRow_Neu["TAG"] = iTag;
                    // The column name uses three digits, so day 5 reads TAG005. The value stays
                    // text and is parsed per kind in Get_Inventory.
                    DataRow_Neu["WERT_NEU"] = Functions_Temp.Check_NullValues(DataRow_Tabelle["TAG" + iTag.ToString().PadLeft(3, '0')], "STRING").ToString();
                    // Only price rows get occupancy and child price level; in other kinds these
                    // cells stay DBNull and Get_Inventory does not read them.
                    if (sTabelle == "PREISE")
                    {
                        DataRow_Neu["PERSONENANZAHL"] = Convert.ToInt32(Functions_Temp.Check_NullValues(DataRow_Tabelle["PERSONENANZAHL"], "INT"));
                        DataRow_Neu["KINDERPREISSTUFE_ID"] = (Guid)Functions_Temp.Check_NullValues(DataRow_Tabelle["KINDERPREISSTUFE_ID"], "GUID");
                    }
                    DataTable_Daten.Rows.Add(DataRow_Neu);
                }
            }
            return DataTable_Daten;
        }

        /// <summary>
        /// Sendet die Zeilen für jeden aktiven Tomas-Zugang des Hotels, dessen Schalter für die Datenart gesetzt ist.
        /// Mit bQuittieren werden die Änderungen ohne Fehler in CONNECT als gesendet markiert.
        /// </summary>
        private void Send_Daten(DataTable DataTable_Temp, string sHotelId, string sMenue, bool bQuittieren)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                // bFehler is shared by all accesses. A failed or error response from any one of
                // them prevents acknowledgment of the whole table, even if other accesses accepted
                // it.
                bool bFehler = false;
                TomasFunctions TomasFunctions_Temp = new TomasFunctions();
                List<TomasEinstellungen> List_Tomas = TomasFunctions_Temp.Get_TomasListe(sHotelId);

                // Nothing is sent when there are no rows, when the hotel id fails Check_HotelId,
                // or when no list comes back. bFehler then stays false, so change rows are still
                // acknowledged below.
                if (DataTable_Temp != null && DataTable_Temp.Rows.Count > 0 && Functions_Temp.Check_HotelId(sHotelId) && List_Tomas != null)
                {
                    for (int iTomas = 0; iTomas < List_Tomas.Count; iTomas++)
                    {
                        // The list entry supplies only the access id. The settings used below
                        // (switches, mappings, rate code, surcharge, password) are loaded per
                        // access by Get_Tomas.
                        TomasEinstellungen Tomas_Temp = TomasFunctions_Temp.Get_Tomas(sHotelId, "Connect", List_Tomas[iTomas].sHotelIdTomas);
                        if (Tomas_Temp == null || !Tomas_Temp.bAktiv || !Check_Datenart(Tomas_Temp, sMenue))
                        {
                            continue;
                        }

                        OTA_HotelInvCountNotifRQ.Verfuegbarkeiten Verfuegbarkeiten_Temp = new OTA_HotelInvCountNotifRQ.Verfuegbarkeiten()
                        {
                            Target = "Production",
                            Version = "1.007"
                        };
                        Verfuegbarkeiten_Temp.POS.Source.sAgentDutyCode = Common.sSystemTomasBenutzername;
                        Verfuegbarkeiten_Temp.POS.Source.sTerminalID = Tomas_Temp.sTerminalId;
                        Verfuegbarkeiten_Temp.POS.Source.sERSP_UserID = Tomas_Temp.sBenutzer;
                        Verfuegbarkeiten_Temp.POS.Source.RequestorID.sID = Tomas_Temp.sHotelIdTomas;
                        Verfuegbarkeiten_Temp.POS.Source.RequestorID.sMessagePassword = Tomas_Temp.sPasswort;

                        // Rows that Get_Inventory rejects are left out, so a message can hold
                        // fewer entries than the table has rows.
                        for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                        {
                            OTA_HotelInvCountNotifRQ.Inventory Inventory_Temp = Get_Inventory(DataTable_Temp.Rows[i], Tomas_Temp, sMenue, Functions_Temp);
                            if (Inventory_Temp != null)
                            {
                                Verfuegbarkeiten_Temp.List_Inventory.Add(Inventory_Temp);
                            }
                        }

                        // An access with no sendable entries gets no request and does not count as
                        // an error.
                        if (Verfuegbarkeiten_Temp.List_Inventory.Count == 0)
                        {
                            continue;
                        }

                        XmlSerializerNamespaces XmlSerializerNamespaces_Temp = new XmlSerializerNamespaces();
                        XmlSerializerNamespaces_Temp.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                        XmlSerializerNamespaces_Temp.Add("xsd", "http://www.w3.org/2001/XMLSchema");
                        XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelInvCountNotifRQ.Verfuegbarkeiten));
                        string sRequest = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, Verfuegbarkeiten_Temp, XmlSerializerNamespaces_Temp, "UTF-8");

                        // The first 39 characters of the serialized text are cut off before
                        // posting, while the protocol below stores the full text.
                        string sResponse = Functions_Temp.Send_Request(sUrlTomas, sRequest.Substring(39), Common.sSystemTomasBearerToken, "", "text/xml", false, null, "POST", "", null, false, "");

                        //Passwort im Protokoll maskieren
                        string sProtokoll = string.IsNullOrEmpty(Tomas_Temp.sPasswort) ? sRequest : sRequest.Replace(Tomas_Temp.sPasswort, "********");
                        // The password is masked only in the logged copy; the posted request is
                        // unchanged. An empty password skips Replace, which throws on an empty
                        // search string.
                        Functions_Temp.Write_ProtokollWebservice("Connect", sProtokoll, "OTA_HotelInvCountNotifRQ", sUrlTomas + " Request", sHotelId, "TOMAS", null, null);
                        Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelInvCountNotifRQ", sUrlTomas + " Response", sHotelId, "TOMAS", null, null);

                        // An empty response, or ERROR in any letter case, counts as failure. Any
                        // other response counts as success without further parsing.
                        if (string.IsNullOrWhiteSpace(sResponse) || sResponse.ToUpper().Contains("ERROR"))
                        {
                            bFehler = true;
                            Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sProtokoll, sResponse, "Tomas");
                        }
                    }
                }

                // Rows are acknowledged only for change calls and only when no access failed. An
                // exception anywhere above skips this step, so the rows stay open.
                if (bQuittieren && !bFehler && DataTable_Temp != null)
                {
                    // Get_Inventory skips rows whose TOMAS column is true.
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "TOMAS", 0);
                }
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Prüft den Schalter des Tomas-Zugangs für die Datenart.
        /// </summary>
        private bool Check_Datenart(TomasEinstellungen Tomas_Temp, string sMenue)
        {
            switch (sMenue)
            {
                case "VERFUEGBARKEIT": return Tomas_Temp.bVerfuegbarkeiten;
                case "PREISE": return Tomas_Temp.bPreise;
                case "MINDESTAUFENTHALT": return Tomas_Temp.bMindestaufenthalt;
                case "ANREISETAGE": return Tomas_Temp.bAnreise;
                case "ABREISETAGE": return Tomas_Temp.bAbreise;
            }
            return false;
        }

        /// <summary>
        /// Ein Inventory-Eintrag für die Zeile, oder null wenn die Kategorie kein Tomas-Mapping hat, der Tag
        /// vergangen ist oder die Zeile schon an Tomas gesendet wurde.
        /// </summary>
        private OTA_HotelInvCountNotifRQ.Inventory Get_Inventory(DataRow DataRow_Temp, TomasEinstellungen Tomas_Temp, string sMenue, Functions Functions_Temp)
        {
            // Only change rows can carry a TOMAS column; when it is true, the row is skipped as
            // already sent.
            if (DataRow_Temp.Table.Columns.Contains("TOMAS") && Convert.ToBoolean(Functions_Temp.Check_NullValues(DataRow_Temp["TOMAS"], "BOOL")))
            {
                return null;
            }

            Guid KategorieId = (Guid)Functions_Temp.Check_NullValues(DataRow_Temp["KATEGORIE_ID"], "GUID");
            // The first mapping for this category with a non-blank code wins, and its code becomes
            // InvCode. A missing mapping list or no match drops the row.
            Mapping Mapping_Temp = Tomas_Temp.L_K == null ? null : Tomas_Temp.L_K.FirstOrDefault(o => o.KId == KategorieId && !string.IsNullOrWhiteSpace(o.sMapSys));
            if (Mapping_Temp == null)
            {
                return null;
            }

            int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataRow_Temp["TAG"], "INT"));
            // TAG counts from the first of January: TAG 60 gives 29 February in a leap year and 1
            // March otherwise. Days before today on the server clock are dropped.
            DateTime DateTime_Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataRow_Temp["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
            if (DateTime_Datum.Date < DateTime.Now.Date)
            {
                return null;
            }
            string sWert = Functions_Temp.Check_NullValues(DataRow_Temp["WERT_NEU"], "STRING").ToString();

            OTA_HotelInvCountNotifRQ.Inventory Inventory_Temp = new OTA_HotelInvCountNotifRQ.Inventory();
            Inventory_Temp.StatusApplicationControl.sStart = DateTime_Datum.ToString("yyyy-MM-dd");
            Inventory_Temp.StatusApplicationControl.sEnd = DateTime_Datum.ToString("yyyy-MM-dd");
            Inventory_Temp.StatusApplicationControl.sInvCode = Mapping_Temp.sMapSys;

            switch (sMenue)
            {
                case "VERFUEGBARKEIT":
                    {
                        // zurückgehaltene Verfügbarkeit der Kategorie abziehen
                        int iZimmer = Functions_Temp.Get_Integer(sWert);
                        if (Tomas_Temp.List_Verfuegbarkeiten != null)
                        {
                            var Verfuegbarkeit_Temp = Tomas_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == KategorieId);
                            if (Verfuegbarkeit_Temp != null)
                            {
                                iZimmer = iZimmer - Verfuegbarkeit_Temp.iVerfuegbarkeit;
                            }
                        }
                        if (iZimmer < 0)
                        {
                            iZimmer = 0;
                        }
                        Inventory_Temp.List_InvCount = new List<OTA_HotelInvCountNotifRQ.InvCount>
                        {
                            new OTA_HotelInvCountNotifRQ.InvCount { sCount = iZimmer.ToString(), sName = Tomas_Temp.sRateCodeStandard }
                        };
                        break;
                    }
                case "PREISE":
                    {
                        // Kinderpreise und Zeilen ohne Personenanzahl gehen nicht an Tomas
                        int iPersonen = DataRow_Temp.Table.Columns.Contains("PERSONENANZAHL") ? Convert.ToInt32(Functions_Temp.Check_NullValues(DataRow_Temp["PERSONENANZAHL"], "INT")) : 0;
                        Guid KinderpreisstufeId = DataRow_Temp.Table.Columns.Contains("KINDERPREISSTUFE_ID") ? (Guid)Functions_Temp.Check_NullValues(DataRow_Temp["KINDERPREISSTUFE_ID"], "GUID") : Guid.Empty;
                        double dPreis = Convert.ToDouble(Functions_Temp.Get_Decimal(sWert));
                        if (iPersonen == 0 || KinderpreisstufeId != Guid.Empty || dPreis <= 0)
                        {
                            return null;
                        }
                        // The surcharge applies only when it is positive. As Betrag, 80 plus 5
                        // gives 85; as a percentage, 80 plus 10 gives 80 + 0.8 * 10 = 88.
                        if (Tomas_Temp.dAufpreis > 0)
                        {
                            if (Tomas_Temp.enumPreisart == EnumPreisart.Betrag)
                            {
                                dPreis = dPreis + Tomas_Temp.dAufpreis;
                            }
                            else
                            {
                                dPreis = dPreis + ((dPreis / 100) * Tomas_Temp.dAufpreis);
                            }
                        }
                        Inventory_Temp.List_InvRate = new List<OTA_HotelInvCountNotifRQ.InvRate>
                        {
                            new OTA_HotelInvCountNotifRQ.InvRate
                            {
                                // The amount is rounded to two places and any comma becomes a dot,
                                // so a culture that writes 88,00 still sends 88.00.
                                sName = Tomas_Temp.sRateCodeStandard,
                                sPriceType = Tomas_Temp.enumPreisartTomas == TomasEinstellungen.EnumPreisartTomas.MaximaleBelegung ? "MaximaleBelegung" : "PreiseProBelegung",
                                sPersons = iPersonen.ToString(),
                                sAmount = Math.Round(dPreis, 2).ToString("0.00").Replace(",", ".")
                            }
                        };
                        break;
                    }
                case "MINDESTAUFENTHALT":
                    {
                        // A stored minimum stay below 1 is sent as 1, so 0 becomes 1 and 3 stays
                        // 3.
                        int iMindestaufenthalt = Functions_Temp.Get_Integer(sWert);
                        Inventory_Temp.List_InvLengthOfStayCondition = new List<OTA_HotelInvCountNotifRQ.InvLengthOfStayCondition>
                        {
                            new OTA_HotelInvCountNotifRQ.InvLengthOfStayCondition { sName = Tomas_Temp.sRateCodeStandard, sMinimumLengthOfStay = (iMindestaufenthalt < 1 ? 1 : iMindestaufenthalt).ToString() }
                        };
                        break;
                    }
                // Both kinds share one condition type. Only the flag for the date's weekday is
                // set: the start flag for arrival and the end flag for departure, as the inverse
                // of WERT_NEU. A blocked arrival on a Saturday sets sBookStartSat to false and
                // leaves the other six days unset.
                case "ANREISETAGE":
                case "ABREISETAGE":
                    {
                        // WERT_NEU true heißt: An- bzw. Abreise an diesem Tag gesperrt
                        string sErlaubt = Functions_Temp.Get_Boolean(sWert) ? "false" : "true";
                        OTA_HotelInvCountNotifRQ.InvBookStartEndCondition Condition_Temp = new OTA_HotelInvCountNotifRQ.InvBookStartEndCondition { sName = Tomas_Temp.sRateCodeStandard };
                        bool bAnreise = sMenue == "ANREISETAGE";
                        switch (DateTime_Datum.DayOfWeek)
                        {
                            case DayOfWeek.Monday: if (bAnreise) Condition_Temp.sBookStartMon = sErlaubt; else Condition_Temp.sBookEndMon = sErlaubt; break;
                            case DayOfWeek.Tuesday: if (bAnreise) Condition_Temp.sBookStartTue = sErlaubt; else Condition_Temp.sBookEndTue = sErlaubt; break;
                            case DayOfWeek.Wednesday: if (bAnreise) Condition_Temp.sBookStartWed = sErlaubt; else Condition_Temp.sBookEndWed = sErlaubt; break;
                            case DayOfWeek.Thursday: if (bAnreise) Condition_Temp.sBookStartThu = sErlaubt; else Condition_Temp.sBookEndThu = sErlaubt; break;
                            case DayOfWeek.Friday: if (bAnreise) Condition_Temp.sBookStartFri = sErlaubt; else Condition_Temp.sBookEndFri = sErlaubt; break;
                            case DayOfWeek.Saturday: if (bAnreise) Condition_Temp.sBookStartSat = sErlaubt; else Condition_Temp.sBookEndSat = sErlaubt; break;
                            case DayOfWeek.Sunday: if (bAnreise) Condition_Temp.sBookStartSun = sErlaubt; else Condition_Temp.sBookEndSun = sErlaubt; break;
                        }
                        Inventory_Temp.List_InvBookStartEndCondition = new List<OTA_HotelInvCountNotifRQ.InvBookStartEndCondition> { Condition_Temp };
                        break;
                    }
                default:
                    return null;
            }
            return Inventory_Temp;
        }
        #endregion
    }
}
