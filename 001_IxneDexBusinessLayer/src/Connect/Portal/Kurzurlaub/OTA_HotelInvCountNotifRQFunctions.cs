/*
 * Pushes room availability counts for a hotel to an external portal's OTA HotelInvCountNotif
 * endpoint, either as a full resend or from a table of recorded changes. Both methods load the
 * hotel's categories, portal entries and contingents, and first drop inactive or expired
 * contingents. For each portal entry that is active and has availabilities enabled, they compute a
 * count per category and day: a base value, minus the entry's per-category value, minus the
 * allocations of contingents still valid on that day, clamped at zero. The result is serialized
 * with XmlSerializer, logged, POSTed with the configured credentials, and checked for failure. The
 * change method then marks its processed change rows, leaving out rows whose request returned an
 * error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Portal.Kurzurlaub
{
    /// <summary>
    /// Holds no state of its own: each public method creates its own Functions helper and loader
    /// objects, so calls are independent of each other.
    /// </summary>
    public class OTA_HotelInvCountNotifRQFunctions
    {
        public OTA_HotelInvCountNotifRQFunctions()
        {

        }

        #region Send_DatenKomplett
        /// <summary>
        /// Full resend for one hotel. For each qualifying portal entry, each year from the current
        /// year through two years ahead, and each mapped category, it sends one request. The
        /// request holds date ranges of equal count, built from the price list's daily counts.
        /// Nothing is returned: failures are reported by log entries and emails only.
        /// </summary>
        public void Send_DatenKomplett(string sHotelId)
        {
            // Shared helper used for the hotel check, the category mapping, date formatting,
            // serialization, the HTTP call and all logging, including in the catch block.
            Functions Functions_Temp = new Functions();

            try
            {
                Admin.Schnittstellen.EmpfangendeSysteme.Portal.KurzurlaubFunctions Kurzurlaub_Functions = new Admin.Schnittstellen.EmpfangendeSysteme.Portal.KurzurlaubFunctions();
                Admin.Konfiguration.KategorieFunctions Kategorie_Functions = new Admin.Konfiguration.KategorieFunctions();
                Admin.Zusatzoptionen.Kontingent.KontingentDatenFunctions KontingentDaten_Functions = new Admin.Zusatzoptionen.Kontingent.KontingentDatenFunctions();
                Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeit_Functions = new Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitFunctions();
                Admin.Preise.PreiseFunctions Preise_Functions = new Admin.Preise.PreiseFunctions();

                List<Admin.Schnittstellen.EmpfangendeSysteme.Portal.Kurzurlaub> List_Kurzurlaub = Kurzurlaub_Functions.Get_KurzurlaubListe(sHotelId);
                List<Admin.Zusatzoptionen.Kontingent.KontingentDaten> List_Kontingente = KontingentDaten_Functions.Get_KontingentListe(sHotelId);
                List<Admin.Konfiguration.Kategorie> List_Kategorie = Kategorie_Functions.Get_Kategorieliste(sHotelId, false, "");

                #region Check_KontingentInhalte
                // Removes a contingent if it is inactive, or if it is active but its expiry date
                // is before today. Stepping i back after RemoveAt keeps the next element from
                // being skipped when the list shifts down. sVerfallsdatum is parsed with
                // Convert.ToDateTime, so an unparsable value throws and ends in the catch block.
                for (int i = 0; i < List_Kontingente.Count; i++)
                {
                    if (List_Kontingente[i].bAktiv)
                    {
                        if (Convert.ToDateTime(List_Kontingente[i].sVerfallsdatum).Date < DateTime.Now.Date)
                        {
                            List_Kontingente.RemoveAt(i);
                            i--;
                        }
                    }
                    else
                    {
                        List_Kontingente.RemoveAt(i);
                        i--;
                    }
                }
                #endregion

                // The lists above are loaded before this check. When it fails, nothing is sent and
                // the method ends without any further log entry.
                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    #region _Kurzurlaub

                    for (int iKurzurlaub = 0; iKurzurlaub < List_Kurzurlaub.Count; iKurzurlaub++)
                    {
                        // Reloads the full entry by its portal hotel id, because the list entry is
                        // only used to enumerate the ids. The reloaded object supplies bAktiv,
                        // bVerfuegbarkeiten, List_Verfuegbarkeiten and Id.
                        Admin.Schnittstellen.EmpfangendeSysteme.Portal.Kurzurlaub Kurzurlaub_Temp = Kurzurlaub_Functions.Get_Kurzurlaub(sHotelId, "Connect", List_Kurzurlaub[iKurzurlaub].sHotelIdKurzurlaub);

                        if (Kurzurlaub_Temp != null && Kurzurlaub_Temp.bAktiv && Kurzurlaub_Temp.bVerfuegbarkeiten)
                        {
                            #region _Datum
                            // Three calendar years are covered: the current one, the next, and the
                            // one two years ahead.
                            for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                            {
                                // In the current year the range starts now. In later years it
                                // starts on 1 January. The end is 31 December, capped at two years
                                // from now, so the last year is cut short.
                                DateTime DateTime_Von = DateTime.Now;
                                DateTime DateTime_Bis = new DateTime(iJahr, 12, 31);

                                if (iJahr != DateTime.Now.Year)
                                {
                                    DateTime_Von = new DateTime(iJahr, 1, 1);
                                }
                                if (DateTime_Bis > DateTime.Now.AddYears(2))
                                {
                                    DateTime_Bis = DateTime.Now.AddYears(2);
                                }

                                // One price list per year. Its L_P entries hold, per category, the
                                // daily L_V records whose iAnz is the base count for that day.
                                Admin.Preise.Preisliste Preisliste = Preise_Functions.Get_Preiseliste(sHotelId, "Connect", iJahr);

                                #region List_Kontingente
                                // Preloads twelve monthly allocation lists for every remaining
                                // contingent in this year. The day loop below picks the matching
                                // one by contingent Id and month.
                                List<Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitListe> List_KontingentVerfuegbarkeitListe = new List<Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitListe>();

                                for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                {
                                    for (int i = 1; i <= 12; i++)
                                    {
                                        List_KontingentVerfuegbarkeitListe.Add(KontingentVerfuegbarkeit_Functions.Get_KontingentVerfuegbarkeitListe(sHotelId, "Connect", List_Kontingente[iKontingent].Id, iJahr, i));
                                    }
                                }
                                #endregion

                                #region _Kategorie
                                for (int iKategorie = 0; iKategorie < List_Kategorie.Count; iKategorie++)
                                {
                                    // Categories are only sent when the mapping lookup returns
                                    // something other than their own sMapping. That result becomes
                                    // the InvTypeCode of every inventory in the request.
                                    string sInvTypeCode = Functions_Temp.Get_MappingSystem(sHotelId, List_Kategorie[iKategorie].Id, List_Kategorie[iKategorie].sMapping, "KURZURLAUB", "KATEGORIE_ID", Kurzurlaub_Temp.Id.ToString());

                                    if (sInvTypeCode != List_Kategorie[iKategorie].sMapping)
                                    {
                                        // One request object per category per year, so each
                                        // category's ranges travel in a separate POST.
                                        OTA_HotelInvCountNotifRQ.VerfuegbarkeitenRQ VerfuegbarkeitRQ = new OTA_HotelInvCountNotifRQ.VerfuegbarkeitenRQ();

                                        VerfuegbarkeitRQ.POS.Source.AgentDutyCode = Common.sSystemKurzurlaubAgentdutycode;
                                        VerfuegbarkeitRQ.POS.Source.RequestorID.ID = Kurzurlaub_Temp.sHotelIdKurzurlaub;
                                        VerfuegbarkeitRQ.POS.Source.RequestorID.Type = "4";

                                        // Per-category value stored on the portal entry. It is
                                        // subtracted from every day's count, and is 0 when the
                                        // entry has no list or no item for this category.
                                        int iAnzahl = 0;
                                        if (Kurzurlaub_Temp.List_Verfuegbarkeiten != null)
                                        {
                                            global::IxneDex.BusinessLayer.Verfuegbarkeit Verfuegbarkeit_Temp = Kurzurlaub_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);

                                            if (Verfuegbarkeit_Temp != null)
                                            {
                                                iAnzahl = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                                            }
                                        }

                                        // Without a price entry or daily records for this
                                        // category, the day loop is skipped, no inventory is added
                                        // and nothing is sent.
                                        Admin.Preise.Preise Preise_Temp = Preisliste.L_P.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                        if (Preise_Temp != null && Preise_Temp.L_V != null)
                                        {
                                            // DateTime_Von_Temp marks the first day of the run
                                            // being collected, and iAnzahlVorher holds that run's
                                            // count.
                                            DateTime DateTime_Von_Temp = DateTime_Von;
                                            int iAnzahlVorher = 0;

                                            // Days without a daily record are passed over. They
                                            // neither close nor extend the current run.
                                            for (DateTime DateTime_Datum = DateTime_Von.Date; DateTime_Datum.Date <= DateTime_Bis.Date; DateTime_Datum = DateTime_Datum.AddDays(1))
                                            {
                                                Admin.Preise.Verfuegbarkeit VerfuegbarkeitDatum = Preise_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                if (VerfuegbarkeitDatum != null)
                                                {
                                                    #region Anzahl
                                                    // Example: iAnz 10 and an entry value of 2 give 8. A
                                                    // contingent allocating 3 on that day brings it to
                                                    // 5. Allocations totalling 12 would give -2, which
                                                    // the clamp below turns into 0.
                                                    int iAnzahlKomplett = VerfuegbarkeitDatum.iAnz - iAnzahl;

                                                    #region _Kontingent
                                                    for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                                    {
                                                        // A contingent only reduces the count on days up to
                                                        // and including its expiry date.
                                                        if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date >= DateTime_Datum.Date)
                                                        {
                                                            Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp = List_KontingentVerfuegbarkeitListe.FirstOrDefault(o => o.Id == List_Kontingente[iKontingent].Id && o.iMonat == DateTime_Datum.Month);

                                                            if (KontingentVerfuegbarkeitListe_Temp != null)
                                                            {
                                                                if (KontingentVerfuegbarkeitListe_Temp.L_K != null)
                                                                {
                                                                    Admin.Zusatzoptionen.Kontingent.Kategorie Kategorie_KontingentTemp = KontingentVerfuegbarkeitListe_Temp.L_K.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);

                                                                    if (Kategorie_KontingentTemp != null && Kategorie_KontingentTemp.L_V != null)
                                                                    {
                                                                        Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit Verfuegbarkeit_KontingentTemp = Kategorie_KontingentTemp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                                        if (Verfuegbarkeit_KontingentTemp != null)
                                                                        {
                                                                            iAnzahlKomplett -= Verfuegbarkeit_KontingentTemp.iAnz;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    #endregion

                                                    if (iAnzahlKomplett < 0)
                                                    {
                                                        iAnzahlKomplett = 0;
                                                    }

                                                    // On the first day the run count is set to that
                                                    // day's count. The skip test below then holds, and
                                                    // the first day just opens a run.
                                                    if (DateTime_Datum.Date == DateTime_Von.Date)
                                                    {
                                                        iAnzahlVorher = iAnzahlKomplett;
                                                    }
                                                    #endregion

                                                    #region Anlegen
                                                    // Extends the current run while the count is
                                                    // unchanged, the day is not 31 December, and the run
                                                    // is younger than three months. Any of these failing
                                                    // closes the run. Example: counts 5, 5, 5, 3 on four
                                                    // consecutive days emit one inventory for the first
                                                    // three days with Count 5, and the fourth day starts
                                                    // a new run. A run starting on the 10th of a month
                                                    // closes when the 10th three months later is
                                                    // reached.
                                                    if (iAnzahlVorher == iAnzahlKomplett && DateTime_Datum.Date != new DateTime(iJahr, 12, 31).Date && DateTime_Von_Temp.Date.AddMonths(3) > DateTime_Datum.Date)
                                                    {
                                                        continue;
                                                    }

                                                    // Writes the closed run: Start is the run's first
                                                    // day, End is the day before the current one, and
                                                    // Count is the run's value, not the current day's.
                                                    VerfuegbarkeitRQ.Inventories.Add(new OTA_HotelInvCountNotifRQ.Inventory()
                                                    {
                                                        StatusApplicationControl = new OTA_HotelInvCountNotifRQ.StatusApplicationControl()
                                                        {
                                                            InvTypeCode = sInvTypeCode,
                                                            Start = Functions_Temp.Get_XmlDatum(DateTime_Von_Temp),
                                                            End = Functions_Temp.Get_XmlDatum(VerfuegbarkeitDatum.Datum.Subtract(new TimeSpan(1, 0, 0, 0)))
                                                        },
                                                        InvCounts = new List<OTA_HotelInvCountNotifRQ.InvCount>()
                                                        {
                                                            new OTA_HotelInvCountNotifRQ.InvCount()
                                                            {
                                                                CountType = 1,
                                                                Count = iAnzahlVorher
                                                            }
                                                        }
                                                    });
                                                    // On 31 December the range is extended to include
                                                    // that day itself.
                                                    if (DateTime_Datum.Date == new DateTime(iJahr, 12, 31).Date)
                                                    {
                                                        VerfuegbarkeitRQ.Inventories.Last().StatusApplicationControl.End = Functions_Temp.Get_XmlDatum(VerfuegbarkeitDatum.Datum.Date);
                                                    }

                                                    // The current day starts the next run with its own
                                                    // count.
                                                    DateTime_Von_Temp = DateTime_Datum;
                                                    iAnzahlVorher = iAnzahlKomplett;
                                                    #endregion
                                                }
                                            }
                                        }

                                        // Categories whose day loop added nothing produce no
                                        // request.
                                        if (VerfuegbarkeitRQ.Inventories.Count > 0)
                                        {
                                            #region Senden
                                            XmlSerializer Serializer = new XmlSerializer(typeof(OTA_HotelInvCountNotifRQ.VerfuegbarkeitenRQ));
                                            // The serialized XML is written to the webservice log
                                            // before sending and is also used as the body of the
                                            // POST.
                                            string sUebergabe = Functions_Temp.Get_ResponseXml(Serializer, VerfuegbarkeitRQ);
                                            Functions_Temp.Write_ProtokollWebservice("Connect", sUebergabe, "OTA_HotelInvCountNotifRQ", "https://www.kurzurlaub.de/ota/api/HotelInvCountNotif Request", sHotelId, "Kurzurlaub");

                                            // The agent duty code and portal hotel code go into
                                            // the query string as well as into the POS block. The
                                            // request is a POST with text/xml and the configured
                                            // user name and password.
                                            string sResponse = Functions_Temp.Send_Request("https://www.kurzurlaub.de/ota/api/HotelInvCountNotif?AgentDutyCode=" + Common.sSystemKurzurlaubAgentdutycode + "&HotelCode=" + Kurzurlaub_Temp.sHotelIdKurzurlaub, sUebergabe, Common.sSystemKurzurlaubBenutzername, Common.sSystemKurzurlaubPasswort, "text/xml", false, null, "POST");
                                            Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelInvCountNotifRQ", "https://www.kurzurlaub.de/ota/api/HotelInvCountNotif Response", sHotelId, "Kurzurlaub");

                                            #region Senden Bestätigung prüfen Fehlerversand
                                            // An empty or whitespace response raises no mail.
                                            // Otherwise a support mail is sent when the
                                            // upper-cased response lacks "SUCCESS" or contains
                                            // "ERROR".
                                            if (!String.IsNullOrWhiteSpace(sResponse))
                                            {
                                                if (!sResponse.ToUpper().Contains("SUCCESS") || sResponse.ToUpper().Contains("ERROR"))
                                                {
                                                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId + " - " + Kurzurlaub_Temp.sHotelIdKurzurlaub, sUebergabe, sResponse, "Kurzurlaub");
                                                }
                                            }
                                            #endregion
                                            #endregion
                                        }
                                    }
                                }
                                #endregion
                            }
                            #endregion
                        }
                    }
                    #endregion
                }
            }
            catch (Exception Exception_Fehler)
            {
                // Any exception ends the whole resend: remaining categories, years and portal
                // entries are not processed. The error is logged and mailed, not rethrown.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, Exception_Fehler.Message, Exception_Fehler.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, Exception_Fehler.Message, Exception_Fehler.StackTrace);
            }
        }
        #endregion

        #region Send_VerfuegbarkeitenAenderung
        /// <summary>
        /// Sends single-day counts from a table of change rows. It reads the columns NUMMER,
        /// KURZURLAUB, KATEGORIE_ID, TAG, JAHR and WERT_NEU. Each qualifying portal entry gets one
        /// request holding all rows. Afterwards Update_AenderungenSchnittstelle marks the rows by
        /// their NUMMER, except those that were part of a request answered with an error.
        /// </summary>
        public void Send_VerfuegbarkeitenAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            Functions Functions_Temp = new Functions();

            try
            {
                // List_iNummer collects row numbers to mark as handled. List_iNummerFehler
                // collects those from requests that failed.
                List<int> List_iNummer = new List<int>();
                List<int> List_iNummerFehler = new List<int>();
                Admin.Schnittstellen.EmpfangendeSysteme.Portal.KurzurlaubFunctions Kurzurlaub_Functions = new Admin.Schnittstellen.EmpfangendeSysteme.Portal.KurzurlaubFunctions();
                Admin.Konfiguration.KategorieFunctions Kategorie_Functions = new Admin.Konfiguration.KategorieFunctions();
                Admin.Zusatzoptionen.Kontingent.KontingentDatenFunctions KontingentDaten_Functions = new Admin.Zusatzoptionen.Kontingent.KontingentDatenFunctions();
                Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeit_Functions = new Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitFunctions();


                List<Admin.Konfiguration.Kategorie> List_Kategorie = Kategorie_Functions.Get_Kategorieliste(sHotelId, false, "");      
                List<Admin.Schnittstellen.EmpfangendeSysteme.Portal.Kurzurlaub> List_Kurzurlaub = Kurzurlaub_Functions.Get_KurzurlaubListe(sHotelId);
                List<Admin.Zusatzoptionen.Kontingent.KontingentDaten> List_Kontingente = KontingentDaten_Functions.Get_KontingentListe(sHotelId);

                #region Check_KontingentInhalte
                // Same filtering as in the full resend: inactive contingents and contingents that
                // have expired before today are removed, and the index steps back after each
                // removal.
                for (int i = 0; i < List_Kontingente.Count; i++)
                {
                    if (List_Kontingente[i].bAktiv)
                    {
                        if (Convert.ToDateTime(List_Kontingente[i].sVerfallsdatum).Date < DateTime.Now.Date)
                        {
                            List_Kontingente.RemoveAt(i);
                            i--;
                        }
                    }
                    else
                    {
                        List_Kontingente.RemoveAt(i);
                        i--;
                    }
                }
                #endregion

                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    #region _Kurzurlaub

                    for (int iKurzurlaub = 0; iKurzurlaub < List_Kurzurlaub.Count; iKurzurlaub++)
                    {
                        Admin.Schnittstellen.EmpfangendeSysteme.Portal.Kurzurlaub Kurzurlaub_Temp = Kurzurlaub_Functions.Get_Kurzurlaub(sHotelId, "Connect", List_Kurzurlaub[iKurzurlaub].sHotelIdKurzurlaub);

                        if (Kurzurlaub_Temp != null && Kurzurlaub_Temp.bAktiv && Kurzurlaub_Temp.bVerfuegbarkeiten)
                        {
                            // One request per portal entry collects the rows of the whole table.
                            // Unlike the full resend, there is no split by category.
                            OTA_HotelInvCountNotifRQ.VerfuegbarkeitenRQ VerfuegbarkeitRQ = new OTA_HotelInvCountNotifRQ.VerfuegbarkeitenRQ();

                            VerfuegbarkeitRQ.POS.Source.AgentDutyCode = Common.sSystemKurzurlaubAgentdutycode;
                            VerfuegbarkeitRQ.POS.Source.RequestorID.ID = Kurzurlaub_Temp.sHotelIdKurzurlaub;
                            VerfuegbarkeitRQ.POS.Source.RequestorID.Type = "4";

                            // Row numbers that went into this entry's request. On an error
                            // response all of them are moved to the failed list.
                            List<int> List_iNummerTemp = new List<int>();

                            for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                            {
                                #region Datensaetze
                                // The number is recorded before any filtering, so skipped rows and
                                // past days still count as handled. With several qualifying portal
                                // entries, the same number is added once per entry.
                                List_iNummer.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));
                                List_iNummerTemp.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));
                                // Recreated for every row, so the lookup below only sees
                                // allocation lists loaded for this row's month.
                                List<Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitListe> List_KontingentVerfuegbarkeitListe = new List<Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitListe>();

                                // Rows flagged KURZURLAUB are not sent, but their numbers stay
                                // recorded.
                                if (!Convert.ToBoolean(DataTable_Temp.Rows[i]["KURZURLAUB"]))
                                {
                                    // Rows whose KATEGORIE_ID matches none of the hotel's
                                    // categories are skipped.
                                    Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID")));

                                    if (Kategorie_Temp != null)
                                    {
                                        #region _Kurzurlaub

                                        int iAnzahl = 0;
                                        if (Kurzurlaub_Temp.List_Verfuegbarkeiten != null)
                                        {
                                            global::IxneDex.BusinessLayer.Verfuegbarkeit Verfuegbarkeit_Temp = Kurzurlaub_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                            if (Verfuegbarkeit_Temp != null)
                                            {
                                                iAnzahl = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                                            }
                                        }

                                        string sInvTypeCode = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "KURZURLAUB", "KATEGORIE_ID", Kurzurlaub_Temp.Id.ToString());

                                        // As in the full resend, only categories whose mapping
                                        // lookup differs from their own sMapping are sent.
                                        if (sInvTypeCode != Kategorie_Temp.sMapping)
                                        {
                                            int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                            // TAG is a day of the year counted from 1 within JAHR.
                                            // For example, TAG 32 gives the 1st of February of
                                            // that year.
                                            DateTime DateTime_Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                                            // WERT_NEU is the base count for this day, read as a
                                            // string and turned into an integer by Get_Integer.
                                            int iAnzahlKomplett = Functions_Temp.Get_Integer(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString());
                                            iAnzahlKomplett -= iAnzahl;

                                            #region _Kontingent
                                            for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                            {
                                                // Loads the allocation list of each contingent for
                                                // this row's month and appends it. The following
                                                // lookup then finds the one just added by contingent
                                                // Id and month.
                                                List_KontingentVerfuegbarkeitListe.Add(KontingentVerfuegbarkeit_Functions.Get_KontingentVerfuegbarkeitListe(sHotelId, "Connect", List_Kontingente[iKontingent].Id, DateTime_Datum.Year, DateTime_Datum.Month));

                                                // Only contingents that have not expired before this
                                                // day reduce the count.
                                                if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date >= DateTime_Datum.Date)
                                                {
                                                    Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp = List_KontingentVerfuegbarkeitListe.FirstOrDefault(o => o.Id == List_Kontingente[iKontingent].Id && o.iMonat == DateTime_Datum.Month);

                                                    if (KontingentVerfuegbarkeitListe_Temp != null)
                                                    {
                                                        if (KontingentVerfuegbarkeitListe_Temp.L_K != null)
                                                        {
                                                            Admin.Zusatzoptionen.Kontingent.Kategorie Kategorie_KontingentTemp = KontingentVerfuegbarkeitListe_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);

                                                            if (Kategorie_KontingentTemp != null && Kategorie_KontingentTemp.L_V != null)
                                                            {
                                                                Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit Verfuegbarkeit_KontingentTemp = Kategorie_KontingentTemp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                                if (Verfuegbarkeit_KontingentTemp != null)
                                                                {
                                                                    iAnzahlKomplett -= Verfuegbarkeit_KontingentTemp.iAnz;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            #endregion

                                            if (iAnzahlKomplett < 0)
                                            {
                                                iAnzahlKomplett = 0;
                                            }

                                            // Days before today produce no inventory, although
                                            // their row numbers are still marked as handled later.
                                            if (DateTime_Datum.Date >= DateTime.Now.Date)
                                            {
                                                // Start and End are the same day, so every sent row
                                                // is a one-day range.
                                                VerfuegbarkeitRQ.Inventories.Add(new OTA_HotelInvCountNotifRQ.Inventory()
                                                {
                                                    StatusApplicationControl = new OTA_HotelInvCountNotifRQ.StatusApplicationControl()
                                                    {
                                                        InvTypeCode = sInvTypeCode,
                                                        Start = Functions_Temp.Get_XmlDatum(DateTime_Datum),
                                                        End = Functions_Temp.Get_XmlDatum(DateTime_Datum)
                                                    },
                                                    InvCounts = new List<OTA_HotelInvCountNotifRQ.InvCount>()
                                                    {
                                                        new OTA_HotelInvCountNotifRQ.InvCount()
                                                        {                                                            
                                                            // Unlike the full resend, CountType is not set here,
                                                            // only Count.
                                                            Count = iAnzahlKomplett
                                                        }
                                                    }
                                                });
                                            }
                                        }
                                        #endregion
                                    }
                                }
                                #endregion
                            }

                            #region Senden
                            // If no row produced an inventory for this entry, nothing is sent. Its
                            // row numbers then stay in List_iNummer and are marked as handled.
                            if (VerfuegbarkeitRQ.Inventories.Count > 0)
                            {
                                XmlSerializer Serializer = new XmlSerializer(typeof(OTA_HotelInvCountNotifRQ.VerfuegbarkeitenRQ));
                                string sUebergabe = Functions_Temp.Get_ResponseXml(Serializer, VerfuegbarkeitRQ);
                                Functions_Temp.Write_ProtokollWebservice("Connect", sUebergabe, "OTA_HotelInvCountNotifRQ", "https://www.kurzurlaub.de/ota/api/HotelInvCountNotif Request", sHotelId, "Kurzurlaub");

                                // Same endpoint, query string, credentials and content type as the
                                // full resend.
                                string sResponse = Functions_Temp.Send_Request("https://www.kurzurlaub.de/ota/api/HotelInvCountNotif?AgentDutyCode=" + Common.sSystemKurzurlaubAgentdutycode + "&HotelCode=" + Kurzurlaub_Temp.sHotelIdKurzurlaub, sUebergabe, Common.sSystemKurzurlaubBenutzername, Common.sSystemKurzurlaubPasswort, "text/xml", false, null, "POST");
                                Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelInvCountNotifRQ", "https://www.kurzurlaub.de/ota/api/HotelInvCountNotif Response", sHotelId, "Kurzurlaub");

                                #region Senden Bestätigung prüfen Fehlerversand
                                // Only an upper-cased "ERROR" counts as failure here. Unlike the
                                // full resend, a missing "SUCCESS" is not checked.
                                if (sResponse.ToUpper().Contains("ERROR"))
                                {
                                    //Fehler aufgetreten                           
                                    List_iNummerFehler.AddRange(List_iNummerTemp);
                                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sUebergabe, sResponse, "Kurzurlaub");
                                }
                                #endregion
                            }
                            #endregion
                            #endregion
                        }
                    }
                }

                #region Datensaetze aus Update raus, die Fehler enthalten
                // Removes every occurrence of each failed number, including copies added for other
                // portal entries. Those rows are therefore not marked and remain for a later run.
                if (List_iNummerFehler.Count > 0)
                {
                    for (int i = 0; i < List_iNummerFehler.Count; i++)
                    {
                        List_iNummer.RemoveAll(o => o == List_iNummerFehler[i]);
                    }
                }
                #endregion

                #region Ändern Datensätze in der AenderungSchnittstelle
                // When no number is left and none failed, the update is called once with 0. Otherwise it is called
                // once for each remaining number.
                if (List_iNummer.Count == 0 && List_iNummerFehler.Count == 0)
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "KURZURLAUB", 0);
                }
                else
                {
                    for (int i = 0; i < List_iNummer.Count; i++)
                    {
                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "KURZURLAUB", List_iNummer[i]);
                    }
                }
                #endregion
            }
            catch (Exception Exception_Fehler)
            {
                // An exception here also skips Update_AenderungenSchnittstelle, so none of the
                // rows in the table are marked, even those whose request had already been sent
                // successfully.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, Exception_Fehler.Message, Exception_Fehler.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, Exception_Fehler.Message, Exception_Fehler.StackTrace);
            }
        }
        #endregion
    }
}
