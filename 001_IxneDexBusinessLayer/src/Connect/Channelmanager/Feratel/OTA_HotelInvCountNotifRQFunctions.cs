/*
 * Builds availability notifications for each active channel account of a hotel, wraps them in a
 * SOAP envelope and posts them to the channel's availability import service. Send_DatenKomplett
 * works out a daily free-room count for each mapped category over up to 800 days and merges runs
 * of equal days into date ranges. Each count starts from the price list's daily number, then
 * subtracts a per-category value from the account and the active quotas.
 * Send_VerfuegbarkeitenAenderung does the same only for the changed days held in a DataTable, then
 * passes the row ids whose requests reported no error to Update_AenderungenSchnittstelle.
 * Check_Daten decides whether two day entries carry equal counts and so may be merged. No state is
 * kept between calls; each method creates its own helper objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using System.Xml.Serialization;
using System.Collections.Specialized;
using System.Data;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Feratel
{
    using Verfuegbarkeit = global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit;
    /// <summary>
    /// Holds no fields, so an instance needs no setup and can be created for a single call.
    /// </summary>
    public class OTA_HotelInvCountNotifRQFunctions
    {
        public OTA_HotelInvCountNotifRQFunctions()
        {

        }


        /// <summary>
        /// Sendet alle Verfügbarkeiten eines Hotels an den Webservice.
        /// </summary>
        /// <param name="sHotelId">Hotel-ID</param>
        public void Send_DatenKomplett(String sHotelId)
        {
            // Created outside the try block so the catch handler can still log and mail an
            // exception thrown anywhere below, including in the helper constructors.
            Functions Functions_Temp = new Functions();

            try
            {
                // These helper objects are created fresh for this call and serve all accounts,
                // categories and years processed below.
                FeratelFunctions Hotel_Feratel = new FeratelFunctions();
                KategorieFunctions Hotel_Kategorie = new KategorieFunctions();
                PreiseFunctions Preise_Connect = new PreiseFunctions();
                KontingentDatenFunctions Kontingente_Daten = new KontingentDatenFunctions();
                KontingentVerfuegbarkeitFunctions Kontingente_Verfuegbarkeit = new KontingentVerfuegbarkeitFunctions();

                // The account list is loaded before the hotel id check below. Only its
                // sHotelIdFeratel values are used, as keys for the full record fetched for each
                // entry.
                var List_Feratel = Hotel_Feratel.Get_FeratelListe(sHotelId);
                var List_Kontingente = Kontingente_Daten.Get_KontingentListe(sHotelId);
                // Drops inactive quotas and quotas whose expiry date is before today, so only the
                // rest can lower the counts below. After RemoveAt, the next element moves into
                // index i, and i-- makes the loop test it next. Example: with quotas A (inactive),
                // B and C, removing A at index 0 sets i to -1, the increment makes it 0, and B is
                // checked. A null expiry converts to DateTime.MinValue and is dropped. An
                // unparsable expiry throws and ends the whole send in the catch.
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


                // Nothing is sent unless the hotel id passes Check_HotelId and an account list
                // exists. An empty list also sends nothing.
                if (Functions_Temp.Check_HotelId(sHotelId) && List_Feratel != null)
                {
                    for (int iFeratel = 0; iFeratel < List_Feratel.Count; iFeratel++)
                    {
                        // Each account is reloaded in full. It is used only when the record exists
                        // and both bAktiv and bVerfuegbarkeiten are set, and each such account
                        // gets its own request.
                        var Feratel = Hotel_Feratel.Get_Feratel(sHotelId, "Connect", List_Feratel[iFeratel].sHotelIdFeratel);;
                        if (Feratel != null && Feratel.bAktiv && Feratel.bVerfuegbarkeiten)
                        {
                            // The category list is reloaded once for each qualifying account.
                            var List_Kategorie = Hotel_Kategorie.Get_Kategorieliste(sHotelId, false, "");
                            // Request header: the UTC time in round-trip format, fixed target,
                            // version and language values, and the configured agent duty code. The
                            // account's hotel code goes on the inventory list that the loops below
                            // fill.
                            var Verfuegbarkeiten = new OTA_HotelInvCountNotifRQ.Verfuegbarkeiten()
                            {
                                sTimeStamp = DateTime.UtcNow.ToString("o"),
                                sTarget = "Production",
                                sVersion = "1.0",
                                sPrimaryLangID = "en",
                                POS = new OTA_HotelInvCountNotifRQ.POS() {Source = new OTA_HotelInvCountNotifRQ.Source() {sAgentDutyCode = Common.sSystemFeratelBenutzername}},
                                Inventories = new OTA_HotelInvCountNotifRQ.Inventories() { sHotelCode = Feratel.sHotelIdFeratel }
                            };

                            for (int iKategorie = 0; iKategorie < List_Kategorie.Count; iKategorie++)
                            {

                                // The account's List_Verfuegbarkeiten value for this category,
                                // subtracted from every day's count. It is 0 when the account has
                                // no list or no entry for the category.
                                int iFreiAbKategorie = 0;
                                if (Feratel.List_Verfuegbarkeiten != null)
                                {
                                    var Verfuegbarkeit_Temp = Feratel.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                    if (Verfuegbarkeit_Temp != null)
                                    {
                                        iFreiAbKategorie = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                                    }
                                }

                                // Get_MappingSystem resolves the account's code for this category.
                                // A result equal to the category's own sMapping counts as no
                                // mapping, and the category then sends nothing.
                                string sMapping = Functions_Temp.Get_MappingSystem(sHotelId, List_Kategorie[iKategorie].Id, List_Kategorie[iKategorie].sMapping, "FERATEL", "KATEGORIE_ID", Feratel.Id.ToString());
                                if (sMapping != List_Kategorie[iKategorie].sMapping)
                                {
                                    // The year loop covers the current year and the next two,
                                    // three passes in all. The 800-day cap below can stop the last
                                    // pass early.
                                    int iToDate = DateTime.Now.Year;
                                    // Inventory_Temp is the open range being extended. It belongs
                                    // to one category and is replaced on the first day of each
                                    // year.
                                    var Inventory_Temp = new OTA_HotelInvCountNotifRQ.Inventory();

                                    for (int iJahr = iToDate; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                                    {
                                        // The current year starts today and later years start on 1
                                        // January. This start day is also the marker that seeds
                                        // the open range.
                                        DateTime DateTime_ControlEnd = DateTime.Now;
                                        if (iJahr != DateTime.Now.Year)
                                        {
                                            DateTime_ControlEnd = new DateTime(iJahr, 1, 1);
                                        }

                                        // Prices and quota data are fetched per year inside the
                                        // category loop, so they are reloaded for each category.
                                        var Preisliste = Preise_Connect.Get_Preiseliste(sHotelId, "Connect", iJahr);
                                        // Holds one month list for each remaining quota in this
                                        // year, which is 12 calls per quota. With 3 quotas that
                                        // makes 36 lists, searched by quota id and month below.
                                        var List_DatenKontingente = new List<KontingentVerfuegbarkeitListe>();
                                        for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                        {
                                            for (int iMonat = 1; iMonat <= 12; iMonat++)
                                            {
                                                List_DatenKontingente.Add(Kontingente_Verfuegbarkeit.Get_KontingentVerfuegbarkeitListe(sHotelId, "Connect", List_Kontingente[iKontingent].Id, iJahr, iMonat));
                                            }
                                        }

                                        // Walks each day from the start day up to and including 31
                                        // December of the year.
                                        for (DateTime DateTime_Temp = DateTime_ControlEnd.Date; DateTime_Temp.Date <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                        {
                                            // The window is capped at 800 days from today. If the
                                            // cap falls inside the last year, the loop breaks
                                            // before the 31 December flush, so the last open range
                                            // of that year is added here first.
                                            if (DateTime_Temp.Date > DateTime.Now.AddDays(800).Date)
                                            {
                                                // When the cap hits on the year's start day,
                                                // Inventory_Temp still holds the range already
                                                // flushed on 31 December of the year before, so it
                                                // is not added twice.
                                                if (DateTime_Temp.Date != DateTime_ControlEnd.Date)
                                                {
                                                    Verfuegbarkeiten.Inventories.List_Inventory.Add(Inventory_Temp);
                                                }
                                                break;
                                            }
                                            // A one-day entry whose end is the next day, so a
                                            // range runs from sStart up to but not including sEnd.
                                            // The entry stays without counts when the price list
                                            // has no entry for the category or the day.
                                            var Inventory_Neu = new OTA_HotelInvCountNotifRQ.Inventory()
                                            {
                                                StatusApplicationControl = new OTA_HotelInvCountNotifRQ.StatusApplicationControl(){ sStart = DateTime_Temp.ToString("yyyy-MM-dd"), sEnd = DateTime_Temp.AddDays(1).ToString("yyyy-MM-dd"), sInvCode = sMapping, sIsRoom = "1" },
                                            };
                                            // The day's base count comes from the price list's L_P
                                            // entry for this category and from that entry's L_V
                                            // item for the day.
                                            if (Preisliste != null && Preisliste.L_P != null)
                                            {
                                                var Preis = Preisliste.L_P.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                                if (Preis != null && Preis.L_V != null)
                                                {
                                                    var Verfuegbarkeit_Temp = Preis.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                    if (Verfuegbarkeit_Temp != null)
                                                    {
                                                        var InvCount_Temp = new OTA_HotelInvCountNotifRQ.InvCount();
                                                        // Base count minus the account value. Example: iAnz
                                                        // 10, account value 2, and quotas of 3 and 6 for the
                                                        // day give 10 - 2 - 3 - 6 = -1, which is clamped to
                                                        // 0 below.
                                                        int iZimmerfrei = Verfuegbarkeit_Temp.iAnz - iFreiAbKategorie;
                                                        for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                                        {
                                                            // A quota lowers the count only on days up to and
                                                            // including its expiry date.
                                                            if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date >= DateTime_Temp.Date)
                                                            {
                                                                // Matching on month alone is enough, because
                                                                // List_DatenKontingente holds only this year's
                                                                // lists.
                                                                var Kontingent_ListeAllg = List_DatenKontingente.FirstOrDefault(o => o.Id == List_Kontingente[iKontingent].Id && o.iMonat == DateTime_Temp.Month);
                                                                if (Kontingent_ListeAllg != null && Kontingent_ListeAllg.L_K != null)
                                                                {
                                                                    var Kontingent_Kategorie = Kontingent_ListeAllg.L_K.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                                                    if (Kontingent_Kategorie != null && Kontingent_Kategorie.L_V != null)
                                                                    {
                                                                        // The quota's L_V item for this exact day supplies
                                                                        // the number of rooms it holds. A day without an
                                                                        // item leaves the count unchanged.
                                                                        var Kontingent = Kontingent_Kategorie.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                                        if (Kontingent != null)
                                                                        {
                                                                            iZimmerfrei = iZimmerfrei - Kontingent.iAnz;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        // A negative result is sent as 0.
                                                        if (iZimmerfrei < 0)
                                                        {
                                                            iZimmerfrei = 0;
                                                        }

                                                        // Each day carries at most one count entry, with
                                                        // type "2".
                                                        InvCount_Temp.sCount = iZimmerfrei.ToString();
                                                        InvCount_Temp.sCountType = "2";
                                                        Inventory_Neu.List_InvCount.Add(InvCount_Temp);
                                                    }
                                                }
                                            }

                                            // The year's start day only opens the range; nothing
                                            // is compared or added on that day.
                                            if (DateTime_Temp == DateTime_ControlEnd.Date)
                                            {
                                                Inventory_Temp = Inventory_Neu;
                                                continue;
                                            }

                                            // On 31 December the open range is flushed. If the
                                            // counts match, the range is extended to cover the
                                            // day; otherwise it is added together with the day's
                                            // own entry. Either way, no range crosses a year end.
                                            if (DateTime_Temp == new DateTime(iJahr, 12, 31))
                                            {
                                                if (Check_Daten(sHotelId, Inventory_Temp, Inventory_Neu))
                                                {
                                                    Inventory_Temp.StatusApplicationControl.sEnd = DateTime_Temp.AddDays(1).ToString("yyyy-MM-dd");
                                                    Verfuegbarkeiten.Inventories.List_Inventory.Add(Inventory_Temp);
                                                }
                                                else
                                                {
                                                    Verfuegbarkeiten.Inventories.List_Inventory.Add(Inventory_Temp);
                                                    Verfuegbarkeiten.Inventories.List_Inventory.Add(Inventory_Neu);
                                                }
                                                continue;
                                            }

                                            // On other days, an equal count moves the open range's
                                            // end to the next day. A different count adds the open
                                            // range and starts a new one from this day. Example:
                                            // counts 4, 4, 4, 5 on days 1 to 4 give a range from
                                            // day 1 to day 4 with count 4, then a new range
                                            // opening on day 4.
                                            if (Check_Daten(sHotelId, Inventory_Temp, Inventory_Neu))
                                            {
                                                Inventory_Temp.StatusApplicationControl.sEnd = DateTime_Temp.AddDays(1).ToString("yyyy-MM-dd");
                                                continue;
                                            }
                                            else
                                            {
                                                Verfuegbarkeiten.Inventories.List_Inventory.Add(Inventory_Temp);
                                                Inventory_Temp = Inventory_Neu;
                                            }
                                        }
                                    }
                                }
                            }

                            // The xsd and xsi prefixes are declared for serialization, and the
                            // serializer takes the channel's schema namespace as its default.
                            var xmlns = new XmlSerializerNamespaces();
                            xmlns.Add("xsd", "http://www.w3.org/2001/XMLSchema");
                            xmlns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");

                            XmlSerializer serializer = new XmlSerializer(typeof(OTA_HotelInvCountNotifRQ.Verfuegbarkeiten), "http://interface.deskline.net/DSI/XSD");
                            string sRequestXml = Functions_Temp.Get_ResponseXml(serializer, Verfuegbarkeiten, xmlns, "UTF-8");
                            // Substring(39) drops the first 39 characters of the serialized text,
                            // which assumes Get_ResponseXml always begins with an XML declaration
                            // of exactly that length. The rest is escaped with &lt;/&gt; so the
                            // whole request document travels as the text of xmlString, not as
                            // child elements.
                            sRequestXml =
                                "<soap:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                                "   <GetResponse xmlns=\"http://tempuri.org/\">" +
                                "       <xmlString>" + sRequestXml.Substring(39).Replace("<", "&lt;").Replace(">", "&gt;") + "</xmlString>" +
                                "   </GetResponse>" +
                                "</soap:Body></soap:Envelope>";

                            // The SOAPAction header names the GetResponse operation that the
                            // envelope body calls.
                            NameValueCollection Namevaluecollection = new NameValueCollection()
                            {
                                {"SOAPAction", "http://tempuri.org/GetResponse"}
                            };

                            string sAntwort = Functions_Temp.Send_Request("http://interface.deskline.net/OTA/ImportAvailability.asmx", sRequestXml, "", "", "text/xml; charset=utf-8", false, Namevaluecollection, "POST", "", null, false, "interface.deskline.net");
                            // Request and reply are both logged before the reply is checked, so
                            // failed sends also appear in the log.
                            Functions_Temp.Write_ProtokollWebservice("Connect", sRequestXml, "OTA_HotelInvCountNotifRQ", "http://interface.deskline.net/OTA/ImportAvailability.asmx Request", sHotelId, "Feratel");
                            Functions_Temp.Write_ProtokollWebservice("Connect", sAntwort, "OTA_HotelInvCountNotifRQ", "http://interface.deskline.net/OTA/ImportAvailability.asmx Response", sHotelId, "Feratel");
                            if (!string.IsNullOrWhiteSpace(sAntwort))
                            {
                                // A non-empty reply counts as a failure unless it contains
                                // "SUCCESS" and no "ERROR", ignoring case. A failure mails the
                                // request and reply to support. An empty reply sends no mail.
                                if (!sAntwort.ToUpper().Contains("SUCCESS") || sAntwort.ToUpper().Contains("ERROR"))
                                {
                                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequestXml, sAntwort, "Feratel");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception stops the remaining accounts; it is written to the error log and
                // mailed.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Gibt true zurück, wenn die Verfügbarkeiten übereinstimmen.
        /// </summary>
        /// <param name="sHotelId">Hotel-ID</param>
        /// <param name="Inventory_Alt">Alte Verfügbarkeiten</param>
        /// <param name="Inventory_Neu">Neue Verfügbarkeiten</param>
        /// <returns>True = Übereinstimmung</returns>
        private bool Check_Daten(string sHotelId, OTA_HotelInvCountNotifRQ.Inventory Inventory_Alt, OTA_HotelInvCountNotifRQ.Inventory Inventory_Neu)
        {
            // Used only for logging in the catch.
            Functions Functions_Temp = new Functions();

            try
            {
                // Two Inventories with empty lists are equal, because the loop never runs.
                if (Inventory_Alt.List_InvCount != null && Inventory_Neu.List_InvCount != null)
                {
                    // If either list is null, the pair counts as equal. Lists of different length
                    // never match, for example one count against an empty list.
                    if (Inventory_Alt.List_InvCount.Count != Inventory_Neu.List_InvCount.Count)
                    {
                        return false;
                    }
                    // Entries are compared by position, and both sCount and sCountType must be
                    // equal at every index.
                    for (int i = 0; i < Inventory_Alt.List_InvCount.Count; i++)
                    {
                        if (Inventory_Neu.List_InvCount.Count > i)
                        {
                            if (Inventory_Alt.List_InvCount[i].sCount != Inventory_Neu.List_InvCount[i].sCount)
                            {
                                return false;
                            }
                            if (Inventory_Alt.List_InvCount[i].sCountType == Inventory_Neu.List_InvCount[i].sCountType)
                            {
                                continue;
                            }
                            return false;
                        }
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // An exception is logged and reported as no match, so callers keep the two entries
                // apart instead of merging them.
                return false;
            }
        }


        /// <summary>
        /// Sendet die Verfügbarkeiten an den Webservice
        /// </summary>
        /// <param name="DataTable_Temp">Geänderte Verfügbarkeiten einer Buchung</param>
        /// <param name="sHotelId">Hotel-ID</param>
        public void Send_VerfuegbarkeitenAenderung(System.Data.DataTable DataTable_Temp, string sHotelId)
        {
            Functions Functions_Temp = new Functions();

            try
            {
                // The first list holds the ids of every row seen, for every qualifying account.
                // The second holds the ids of rows in requests whose reply reported an error.
                // Together they decide which ids are passed on at the end.
                List<int> List_Ids_Gesendet = new List<int>();
                List<int> List_Ids_Fehler = new List<int>();
                FeratelFunctions Hotel_Feratel = new FeratelFunctions();
                KategorieFunctions Hotel_Kategorie = new KategorieFunctions();
                KontingentDatenFunctions Kontingente_Daten = new KontingentDatenFunctions();
                KontingentVerfuegbarkeitFunctions Kontingente_Verfuegbarkeit = new KontingentVerfuegbarkeitFunctions();
                // Categories, accounts and quotas are loaded once here and shared by all accounts,
                // unlike in the full send.
                var List_Kategorie = Hotel_Kategorie.Get_Kategorieliste(sHotelId, false, "");
                var List_Feratel = Hotel_Feratel.Get_FeratelListe(sHotelId);
                var List_Kontingente = Kontingente_Daten.Get_KontingentListe(sHotelId);
                // Same filter as the full send: inactive quotas and quotas that expired before
                // today are removed, and i-- rechecks the shifted index.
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

                // Runs only when the hotel id passes Check_HotelId and an account list exists.
                if (Functions_Temp.Check_HotelId(sHotelId) && List_Feratel != null)
                {
                    for (int iFeratel = 0; iFeratel < List_Feratel.Count; iFeratel++)
                    {
                        var Feratel = Hotel_Feratel.Get_Feratel(sHotelId, "Connect", List_Feratel[iFeratel].sHotelIdFeratel); ;
                        // Each active account with bVerfuegbarkeiten gets its own request, built
                        // from the same rows.
                        if (Feratel != null && Feratel.bAktiv && Feratel.bVerfuegbarkeiten)
                        {
                            // Row ids put into this account's request. If its reply reports an
                            // error, they are added to the error list.
                            List<int> List_Ids = new List<int>();
                            var Verfuegbarkeiten = new OTA_HotelInvCountNotifRQ.Verfuegbarkeiten()
                            {
                                sTimeStamp = DateTime.UtcNow.ToString("o"),
                                sTarget = "Production",
                                sVersion = "1.0",
                                sPrimaryLangID = "en",
                                POS = new OTA_HotelInvCountNotifRQ.POS() {Source = new OTA_HotelInvCountNotifRQ.Source() {sAgentDutyCode = Common.sSystemFeratelBenutzername}},
                                Inventories = new OTA_HotelInvCountNotifRQ.Inventories() { sHotelCode = Feratel.sHotelIdFeratel }
                            };

                            // Every row's NUMMER is recorded for this account, even for rows
                            // skipped below. With two accounts, each id therefore appears twice in
                            // the sent list.
                            for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                            {
                                List_Ids_Gesendet.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));
                                List_Ids.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));
                                List<KontingentVerfuegbarkeitListe> List_DatenKontingente = new List<KontingentVerfuegbarkeitListe>();

                                // Rows whose FERATEL column is true add no count for any account.
                                if (!Convert.ToBoolean(DataTable_Temp.Rows[i]["FERATEL"]))
                                {

                                    // KATEGORIE_ID is read through Check_NullValues as a Guid and
                                    // matched against the hotel's categories. Rows for an unknown
                                    // category add nothing.
                                    var Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                                    if (Kategorie_Temp != null)
                                    {

                                        // Same account value per category as in the full send,
                                        // subtracted from the row's new value.
                                        int iFreiAbKategorie = 0;
                                        if (Feratel.List_Verfuegbarkeiten != null)
                                        {
                                            var Verfuegbarkeit_Temp = Feratel.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                            if (Verfuegbarkeit_Temp != null)
                                            {
                                                iFreiAbKategorie = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                                            }
                                        }

                                        // Same mapping rule as in the full send: a result equal to
                                        // the category's own sMapping means the row sends nothing.
                                        string sMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "FERATEL", "KATEGORIE_ID", Feratel.Id.ToString());
                                        if (sMapping != Kategorie_Temp.sMapping)
                                        {
                                            int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                            // JAHR and TAG give the day: 1 January of JAHR plus
                                            // TAG - 1 days. So TAG 1 is 1 January and TAG 32 is 1
                                            // February.
                                            DateTime DateTime_Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(Convert.ToInt32(iTag - 1));

                                            // Rows with the same platform code and the same day
                                            // write into the same Inventory object, whose InvCount
                                            // is appended. Every other day gets its own Inventory.
                                            var Verfuegbarkeit = Verfuegbarkeiten.Inventories.List_Inventory.FirstOrDefault(o => o.StatusApplicationControl.sInvCode == sMapping && (string.IsNullOrEmpty(o.StatusApplicationControl.sStart) || o.StatusApplicationControl.sStart == DateTime_Datum.ToString("yyyy-MM-dd")));
                                            // A new entry gets only its code here. Its dates are
                                            // set below once the day lies within the cap.
                                            if (Verfuegbarkeit == null || string.IsNullOrWhiteSpace(Verfuegbarkeit.StatusApplicationControl.sInvCode))
                                            {
                                                Verfuegbarkeit = new OTA_HotelInvCountNotifRQ.Inventory();
                                                Verfuegbarkeit.StatusApplicationControl.sInvCode = sMapping;
                                                Verfuegbarkeiten.Inventories.List_Inventory.Add(Verfuegbarkeit);
                                            }
                                            // WERT_NEU is read as text and parsed by Get_Integer,
                                            // and the account value is then subtracted from it.
                                            int iZimmer = Functions_Temp.Get_Integer(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString());
                                            iZimmer = iZimmer - iFreiAbKategorie;

                                            // Days more than 800 days ahead send no count. An
                                            // entry created above for such a day keeps an empty
                                            // sStart, so the lookup above can reuse it for a later
                                            // row with the same code.
                                            if (DateTime_Datum.Date <= DateTime.Now.AddDays(800).Date)
                                            {
                                                for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                                {
                                                    // Fetches each quota's list for the row's year and
                                                    // month into List_DatenKontingente, which is created
                                                    // fresh for each row.
                                                    List_DatenKontingente.Add(Kontingente_Verfuegbarkeit.Get_KontingentVerfuegbarkeitListe(sHotelId, "Connect", List_Kontingente[iKontingent].Id, DateTime_Datum.Year, DateTime_Datum.Month));
                                                    // A quota counts only up to its expiry date, as in
                                                    // the full send. Example: new value 8, account value
                                                    // 1 and one quota of 3 give 4.
                                                    if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date >= DateTime_Datum.Date)
                                                    {
                                                        var Kontingent_ListeAllg = List_DatenKontingente.FirstOrDefault(o => o.Id == List_Kontingente[iKontingent].Id && o.iMonat == DateTime_Datum.Month);
                                                        if (Kontingent_ListeAllg != null && Kontingent_ListeAllg.L_K != null)
                                                        {
                                                            var Kontingent_Kategorie = Kontingent_ListeAllg.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                            if (Kontingent_Kategorie != null && Kontingent_Kategorie.L_V != null)
                                                            {
                                                                var Kontingent = Kontingent_Kategorie.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                                if (Kontingent != null)
                                                                {
                                                                    iZimmer = iZimmer - Kontingent.iAnz;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                                // A negative result is sent as 0; for example, 2 - 1
                                                // - 3 = -2 becomes 0.
                                                if (iZimmer < 0)
                                                {
                                                    iZimmer = 0;
                                                }
                                                var InvCount_Temp = new OTA_HotelInvCountNotifRQ.InvCount()
                                                {
                                                    sCount = iZimmer.ToString(),
                                                    sCountType = "2"
                                                };

                                                // Sets the entry to one day. A second row for the
                                                // same code and day appends another count to the
                                                // same entry, which then no longer equals a
                                                // neighbour with one count.
                                                Verfuegbarkeit.StatusApplicationControl.sStart = DateTime_Datum.ToString("yyyy-MM-dd");
                                                Verfuegbarkeit.StatusApplicationControl.sEnd = DateTime_Datum.AddDays(1).ToString("yyyy-MM-dd");
                                                Verfuegbarkeit.StatusApplicationControl.sIsRoom = "1";
                                                Verfuegbarkeit.List_InvCount.Add(InvCount_Temp);
                                            }
                                        }
                                    }
                                }
                            }

                            // When no row produced an entry for this account, nothing is sent and
                            // no id is counted as failed.
                            if (Verfuegbarkeiten.Inventories.List_Inventory.Count > 0)
                            {
                                // Sorting by code and then by start text puts each code's days in
                                // date order, since yyyy-MM-dd strings sort chronologically.
                                Verfuegbarkeiten.Inventories.List_Inventory = Verfuegbarkeiten.Inventories.List_Inventory.OrderBy(o => o.StatusApplicationControl.sInvCode).ThenBy(o => o.StatusApplicationControl.sStart).ToList();

                                for (int i = 0; i < Verfuegbarkeiten.Inventories.List_Inventory.Count; i++)
                                {
                                    // Neighbours with the same code and equal counts are joined
                                    // when the first ends where the second starts: the first takes
                                    // the second's end and the second is removed. i-- makes the
                                    // loop compare the widened entry again, so days 5, 6 and 7
                                    // with the same count become one range from day 5 to day 8.
                                    if (i + 1 < Verfuegbarkeiten.Inventories.List_Inventory.Count && Verfuegbarkeiten.Inventories.List_Inventory[i].StatusApplicationControl.sInvCode == Verfuegbarkeiten.Inventories.List_Inventory[i + 1].StatusApplicationControl.sInvCode && Check_Daten(sHotelId, Verfuegbarkeiten.Inventories.List_Inventory[i], Verfuegbarkeiten.Inventories.List_Inventory[i + 1]))
                                    {
                                        if (Functions_Temp.Get_Datetime(Verfuegbarkeiten.Inventories.List_Inventory[i].StatusApplicationControl.sEnd).Date == Functions_Temp.Get_Datetime(Verfuegbarkeiten.Inventories.List_Inventory[i + 1].StatusApplicationControl.sStart).Date)
                                        {
                                            Verfuegbarkeiten.Inventories.List_Inventory[i].StatusApplicationControl.sEnd = Verfuegbarkeiten.Inventories.List_Inventory[i + 1].StatusApplicationControl.sEnd;
                                            Verfuegbarkeiten.Inventories.List_Inventory.RemoveAt(i + 1);
                                            i--;
                                        }
                                    }
                                }

                                // Serialization and the envelope are built as in the full send,
                                // including dropping the first 39 characters of the serialized
                                // text.
                                var xmlns = new XmlSerializerNamespaces();
                                xmlns.Add("xsd", "http://www.w3.org/2001/XMLSchema");
                                xmlns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");

                                XmlSerializer serializer = new XmlSerializer(typeof(OTA_HotelInvCountNotifRQ.Verfuegbarkeiten), "http://interface.deskline.net/DSI/XSD");
                                string sRequestXml = Functions_Temp.Get_ResponseXml(serializer, Verfuegbarkeiten, xmlns, "UTF-8");
                                sRequestXml =
                                    "<soap:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                                    "   <GetResponse xmlns=\"http://tempuri.org/\">" +
                                    "       <xmlString>" + sRequestXml.Substring(39).Replace("<", "&lt;").Replace(">", "&gt;") + "</xmlString>" +
                                    "   </GetResponse>" +
                                    "</soap:Body></soap:Envelope>";

                                NameValueCollection Namevaluecollection = new NameValueCollection()
                                {
                                    {"SOAPAction", "http://tempuri.org/GetResponse"}
                                };

                                // Request and reply are both logged before the reply is checked.
                                string sAntwort = Functions_Temp.Send_Request("http://interface.deskline.net/OTA/ImportAvailability.asmx", sRequestXml, "", "", "text/xml; charset=utf-8", false, Namevaluecollection, "POST", "", null, false, "interface.deskline.net");
                                Functions_Temp.Write_ProtokollWebservice("Connect", sRequestXml, "OTA_HotelInvCountNotifRQ", "http://interface.deskline.net/OTA/ImportAvailability.asmx Request", sHotelId, "Feratel");
                                Functions_Temp.Write_ProtokollWebservice("Connect", sAntwort, "OTA_HotelInvCountNotifRQ", "http://interface.deskline.net/OTA/ImportAvailability.asmx Response", sHotelId, "Feratel");

                                // Only a reply containing "ERROR", ignoring case, marks the
                                // request as failed; its row ids go to the error list and support
                                // is mailed. Unlike the full send, a reply without "SUCCESS" is
                                // not treated as a failure.
                                if (sAntwort.ToUpper().Contains("ERROR"))
                                {
                                    List_Ids_Fehler.AddRange(List_Ids);
                                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequestXml, sAntwort, "Feratel");
                                }
                            }
                        }
                    }
                }


                // Failed ids are removed from the sent list with every occurrence, so an id that
                // failed for any platform account is not marked as sent.
                if (List_Ids_Fehler.Count > 0)
                {
                    for (int i = 0; i < List_Ids_Fehler.Count; i++)
                    {
                        List_Ids_Gesendet.RemoveAll(o => o == List_Ids_Fehler[i]);
                    }
                }

                // When no id was collected and none failed, the call is made once with id 0.
                // Otherwise each remaining id is marked individually as processed for FERATEL.
                if (List_Ids_Gesendet.Count == 0 && List_Ids_Fehler.Count == 0)
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "FERATEL", 0);
                }
                else
                {
                    for (int i = 0; i < List_Ids_Gesendet.Count; i++)
                    {
                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "FERATEL", List_Ids_Gesendet[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception skips the remaining accounts and all
                // Update_AenderungenSchnittstelle calls, so no row id is passed on; it is logged
                // and mailed.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
    }
}
