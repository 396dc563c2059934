/*
 * Builds OTA_HotelInvCountNotifRQ availability messages for a hotel and posts them to the Spider
 * channel-manager endpoint, either as a full resend or as a batch of changed days. Both public
 * methods load the hotel's Spider settings and its allotment quotas, drop quotas that are inactive
 * or already expired, and go on only when the hotel id checks out and Spider is active with
 * availabilities enabled. A day's count is the stored availability, minus the minimum configured
 * for the category, minus the amount of every quota still valid on that day. Days with equal
 * counts are joined into date ranges using Check_Daten, and each request is logged with its
 * message password masked by Get_RequestOhnePasswort. Send_DatenKomplett sends one message per
 * category and month and rethrows errors, while Send_VerfuegbarkeitenAenderung sends one message
 * for all changed rows and then marks those rows depending on the response.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Spider
{
    using IxneDex = global::IxneDex;
    /// <summary>
    /// Holds no state of its own, so every call builds its helper objects afresh and instances can
    /// be created per use.
    /// </summary>
    public class OTA_HotelInvCountNotifRQFunctions
    {
        public OTA_HotelInvCountNotifRQFunctions()
        {
        }

        /// <summary>
        /// Resends the availability of every mapped category for the rest of the current month
        /// through the same month two years ahead, as one separate request per category and month,
        /// so each message carries the date ranges of one category in one month.
        /// </summary>
        public void Send_DatenKomplett(string sHotelId)
        {
            // Created before the try block so that the catch handler can use it for logging and
            // mailing.
            Functions Functions_Temp = new Functions();
            try
            {
                string sRequest = "", sResponse = "";

                SpiderFunctions SpiderFunctions_Temp = new SpiderFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                PreiseFunctions PreiseFunctions_Temp = new PreiseFunctions();
                KontingentDatenFunctions KontingentDatenFunctions_Temp = new KontingentDatenFunctions();
                KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeitFunctions_Temp = new KontingentVerfuegbarkeitFunctions();

                // These Spider settings supply the gate flags, the minimum availabilities per
                // category, the credentials and the hotel code for every message built below.
                IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Spider Spider_Temp = SpiderFunctions_Temp.Get_Spider(sHotelId, "Connect");

                // Loaded once and trimmed in place, so the month and day loops below only ever see
                // active, unexpired quotas.
                List<KontingentDaten> List_Kontingente = KontingentDatenFunctions_Temp.Get_KontingentListe(sHotelId);
                for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                {
                    // Inactive quotas are removed outright; active ones are removed only when
                    // their expiry date lies before today, so a quota that expires today is kept.
                    // An sVerfallsdatum that Convert.ToDateTime cannot parse throws and ends the
                    // whole method through the catch.
                    if (List_Kontingente[iKontingent].bAktiv)
                    {
                        DateTime DateTime_Verfallsdatum = Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum);
                        if (DateTime_Verfallsdatum.Date < DateTime.Now.Date)
                        {
                            // Removing shifts the next quota into the current index, so the index
                            // is stepped back to test that quota too. Example: with quotas A, B, C
                            // and B inactive, B is removed at index 1, the index returns to 1 and
                            // C is tested there.
                            List_Kontingente.RemoveAt(iKontingent);
                            iKontingent--;
                        }
                    }
                    else
                    {
                        List_Kontingente.RemoveAt(iKontingent);
                        iKontingent--;
                    }
                }

                // The quota list is trimmed even when this gate fails; nothing is sent unless the
                // hotel id is valid and Spider is active with availabilities switched on.
                if (Functions_Temp.Check_HotelId(sHotelId) && Spider_Temp.bAktiv && Spider_Temp.bVerfuegbarkeiten)
                {
                    List<IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");

                    for (int iKategorie = 0; iKategorie < List_Kategorie.Count; iKategorie++)
                    {
                        // Stays 0 when Spider has no minimum list or no entry for this category,
                        // so the stored count is then reported without that reduction.
                        int iAnzahlMindestverfuegbarkeit = 0;
                        if (Spider_Temp.List_Verfuegbarkeiten != null)
                        {
                            Verfuegbarkeit Verfuegbarkeit_Temp = Spider_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                            if (Verfuegbarkeit_Temp != null)
                            {
                                iAnzahlMindestverfuegbarkeit = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                            }
                        }

                        // Resolves the category's code for this Spider connection; the result
                        // becomes sInvCode of every entry sent for the category.
                        string sMapping = Functions_Temp.Get_MappingSystem(sHotelId, List_Kategorie[iKategorie].Id, List_Kategorie[iKategorie].sMapping, "SPIDER", "KATEGORIE_ID", Spider_Temp.Id.ToString());

                        // A category whose resolved code equals its own sMapping gets no message
                        // at all, so only categories with a differing code are sent.
                        if (sMapping == List_Kategorie[iKategorie].sMapping)
                            continue;

                        int iJahr_Start = DateTime.Now.Year;

                        // Covers the current year and the two following years, for example Y, Y+1
                        // and Y+2; the break further down cuts off the last year after the current
                        // month.
                        for (int iJahr = iJahr_Start; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                        {
                            // Only the month of this date is used: the current year starts at the
                            // current month, and later years start in January.
                            DateTime DateTime_VonDatum = DateTime.Now;
                            if (iJahr != DateTime.Now.Year)
                            {
                                DateTime_VonDatum = new DateTime(iJahr, 1, 1);
                            }

                            // One price list per year is fetched for each category and shared by
                            // all months and days of that year.
                            Preisliste Preisliste_Temp = PreiseFunctions_Temp.Get_Preiseliste(sHotelId, "Connect", iJahr);
                            for (int iMonat = DateTime_VonDatum.Month; iMonat <= 12; iMonat++)
                            {
                                // Rebuilt per month; it holds one entry per remaining quota in the
                                // same order as List_Kontingente, and the day loop finds entries
                                // again by quota Id and month.
                                List<KontingentVerfuegbarkeitListe> List_KontingenteVerfuegbarkeitListe = new List<KontingentVerfuegbarkeitListe>();
                                for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                {
                                    List_KontingenteVerfuegbarkeitListe.Add(KontingentVerfuegbarkeitFunctions_Temp.Get_KontingentVerfuegbarkeitListe(sHotelId, "Connect", List_Kontingente[iKontingent].Id, iJahr, iMonat));
                                }

                                DateTime DateTime_Start = new DateTime(iJahr, iMonat, 1);
                                DateTime DateTime_Ende = new DateTime(iJahr, iMonat, DateTime.DaysInMonth(iJahr, iMonat));

                                // In the current month the range starts today, so past days are
                                // never sent. Example: on day 17 of month 5 the first range runs
                                // from day 17 to the month's last day.
                                if (iMonat == DateTime.Now.Month && iJahr == DateTime.Now.Year)
                                {
                                    DateTime_Start = new DateTime(iJahr, iMonat, DateTime.Now.Day);
                                }

                                // Stops the year loop in its last year once the current month has
                                // passed. Example: starting in month 5 of year Y, the last month
                                // sent is month 5 of year Y+2.
                                if (iJahr == DateTime.Now.AddYears(2).Year && iMonat > DateTime.Now.Month)
                                    break;

                                // A new message is built for each category and month, with a fresh
                                // timestamp each time.
                                OTA_HotelInvCountNotifRQ.Verfuegbarkeiten OTA_HotelInvCountNotifRQ_Temp = new OTA_HotelInvCountNotifRQ.Verfuegbarkeiten();
                                OTA_HotelInvCountNotifRQ_Temp.sTimeStamp = DateTime.UtcNow.ToString("o");
                                // Demo accounts are sent as Test, all other hotels as Production.
                                OTA_HotelInvCountNotifRQ_Temp.sTarget = Functions_Temp.Check_DemoAccount(sHotelId) ? "Test" : "Production";
                                OTA_HotelInvCountNotifRQ_Temp.sVersion = "1.0";
                                OTA_HotelInvCountNotifRQ_Temp.sPrimaryLangID = "en";
                                // The requestor id and message password come from the Spider
                                // settings; the password is masked again before the request is
                                // logged or mailed.
                                OTA_HotelInvCountNotifRQ_Temp.POS = new OTA_HotelInvCountNotifRQ.POS()
                                {
                                    Source = new OTA_HotelInvCountNotifRQ.Source()
                                    {
                                        RequestorID = new OTA_HotelInvCountNotifRQ.RequestorID()
                                        {
                                            sID = Spider_Temp.sRequestorId,
                                            sMessagePassword = Spider_Temp.sMessagePasswort
                                        }
                                    }
                                };
                                OTA_HotelInvCountNotifRQ_Temp.Inventories = new OTA_HotelInvCountNotifRQ.Inventories()
                                {
                                    sHotelCode = Spider_Temp.sHotelIdSpider,
                                    sHotelName = Spider_Temp.sHotelname
                                };

                                // Holds the currently open date range; it is extended while
                                // following days carry equal counts and is added to the message
                                // when the counts change or the month ends.
                                OTA_HotelInvCountNotifRQ.Inventory Inventory_Temp = new OTA_HotelInvCountNotifRQ.Inventory();
                                for (DateTime DateTime_Temp = DateTime_Start.Date; DateTime_Temp <= DateTime_Ende.Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                {
                                    // Each day first gets its own single-day entry with the
                                    // category's resolved code; the block after the count
                                    // calculation then either joins it into the open range or
                                    // starts a new one.
                                    OTA_HotelInvCountNotifRQ.Inventory Inventory_Neu = new OTA_HotelInvCountNotifRQ.Inventory()
                                    {
                                        StatusApplicationControl = new OTA_HotelInvCountNotifRQ.StatusApplicationControl()
                                        {
                                            sStart = DateTime_Temp.ToString("yyyy-MM-dd"),
                                            sEnd = DateTime_Temp.ToString("yyyy-MM-dd"),
                                            sInvCode = sMapping
                                        }
                                    };

                                    // When the price list, its category entry or the availability
                                    // for this day is missing, no InvCount is added for the day
                                    // here.
                                    if (Preisliste_Temp != null && Preisliste_Temp.L_P != null)
                                    {
                                        Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                        if (Preise_Temp != null && Preise_Temp.L_V != null)
                                        {
                                            IxneDex.BusinessLayer.Admin.Preise.Verfuegbarkeit Verfuegbarkeit_Temp = Preise_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                            if (Verfuegbarkeit_Temp != null)
                                            {
                                                // Example: a stored availability of 10 with a
                                                // minimum of 2 gives 8; a valid quota holding 3 for
                                                // that day then leaves 5.
                                                int iVerfuegbarkeit = Verfuegbarkeit_Temp.iAnz - iAnzahlMindestverfuegbarkeit;
                                                //Allotingkontingent abrechnen
                                                for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                                {
                                                    DateTime DateTime_Verfallsdatum = Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum);
                                                    // A quota is subtracted only up to and including its
                                                    // expiry date, so days after that date keep the full
                                                    // amount.
                                                    if (DateTime_Verfallsdatum.Date >= DateTime_Temp.Date) //Nur wenn das Kontingent noch benutzt werden kann
                                                    {
                                                        // Month filter matters because each quota's list is
                                                        // loaded for the current month; the Id picks this
                                                        // quota's entry from the month's list.
                                                        KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp = List_KontingenteVerfuegbarkeitListe.FirstOrDefault(o => o.Id == List_Kontingente[iKontingent].Id && o.iMonat == DateTime_Temp.Month);
                                                        if (KontingentVerfuegbarkeitListe_Temp != null && KontingentVerfuegbarkeitListe_Temp.L_K != null)
                                                        {
                                                            IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.Kategorie Kategorie_Temp = KontingentVerfuegbarkeitListe_Temp.L_K.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                                            if (Kategorie_Temp != null && Kategorie_Temp.L_V != null)
                                                            {
                                                                IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit Verfuegbarkeit_Temp_Allotingkontingent = Kategorie_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                                if (Verfuegbarkeit_Temp_Allotingkontingent != null)
                                                                {
                                                                    iVerfuegbarkeit = iVerfuegbarkeit - Verfuegbarkeit_Temp_Allotingkontingent.iAnz;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                                // Each day gets a single InvCount, with its count
                                                // type and action type taken as set here, and an
                                                // OffSell flag derived from the same count.
                                                Inventory_Neu.List_InvCount = new List<OTA_HotelInvCountNotifRQ.InvCount>();
                                                Inventory_Neu.OffSell = new OTA_HotelInvCountNotifRQ.OffSell();
                                                // A negative result is not clamped here and is sent
                                                // as it is, for example "-1".
                                                OTA_HotelInvCountNotifRQ.InvCount InvCount_Temp = new OTA_HotelInvCountNotifRQ.InvCount()
                                                {
                                                    sCount = iVerfuegbarkeit.ToString(),
                                                    sCountType = "14",
                                                    sActionType = "Allocation"
                                                };

                                                // OffSell is "0" only while at least one unit
                                                // remains; a count of 0 or below sets it to "1".
                                                if (iVerfuegbarkeit > 0)
                                                {
                                                    Inventory_Neu.OffSell.sOffSellValue = "0";
                                                }
                                                else
                                                {
                                                    Inventory_Neu.OffSell.sOffSellValue = "1";
                                                }

                                                Inventory_Neu.List_InvCount.Add(InvCount_Temp);
                                            }
                                        }
                                    }

                                    // Example of the joining with counts 5, 5, 3, 3 on days 1 to
                                    // 4: day 1 opens a range, day 2 extends it to day 2, day 3
                                    // differs so 1–2 is added and day 3 opens a new range, and day
                                    // 4, being the last day and equal, extends it to 4 and adds
                                    // it.
                                    if (DateTime_Temp == DateTime_Start.Date)
                                    {
                                        Inventory_Temp = Inventory_Neu;
                                        // When the range is a single day, for example today being
                                        // the last day of the month, the first day is also the
                                        // last and is added at once.
                                        if (DateTime_Temp == DateTime_Ende.Date)
                                        {
                                            OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory.Add(Inventory_Temp);
                                        }
                                    }
                                    else if (DateTime_Temp == DateTime_Ende.Date)
                                    {
                                        // On the last day the open range must be added in both
                                        // cases: either extended to include this day, or added
                                        // alongside the last day as its own entry.
                                        if (Check_Daten(sHotelId, Inventory_Temp, Inventory_Neu))
                                        {
                                            Inventory_Temp.StatusApplicationControl.sEnd = DateTime_Temp.ToString("yyyy-MM-dd");
                                            OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory.Add(Inventory_Temp);
                                        }
                                        else
                                        {
                                            OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory.Add(Inventory_Temp);
                                            OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory.Add(Inventory_Neu);
                                        }
                                    }
                                    else
                                    {
                                        // Middle days only extend the open range while counts
                                        // match; on a difference the old range is added and this
                                        // day becomes the new open range.
                                        if (Check_Daten(sHotelId, Inventory_Temp, Inventory_Neu))
                                        {
                                            Inventory_Temp.StatusApplicationControl.sEnd = DateTime_Temp.ToString("yyyy-MM-dd");
                                        }
                                        else
                                        {
                                            OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory.Add(Inventory_Temp);
                                            Inventory_Temp = Inventory_Neu;
                                        }
                                    }
                                }

                                XmlSerializerNamespaces Namespaces = new XmlSerializerNamespaces();
                                // The empty prefix makes the OTA 2003/05 namespace the default
                                // namespace of the serialized message.
                                Namespaces.Add(string.Empty, "http://www.opentravel.org/OTA/2003/05");

                                XmlSerializer Serializer = new XmlSerializer(typeof(OTA_HotelInvCountNotifRQ.Verfuegbarkeiten));
                                // Serialized as UTF-8 text; this full text is what gets logged,
                                // while the next line posts it without its first 39 characters.
                                sRequest = Functions_Temp.Get_ResponseXml(Serializer, OTA_HotelInvCountNotifRQ_Temp, Namespaces, "UTF-8");
                                // The message is posted as text/xml with POST to the fixed
                                // OTA_HotelInvCountNotifRQ endpoint, once per category and month.
                                sResponse = Functions_Temp.Send_Request("https://staging.hotel-spider.ch/ota/OTA_HotelInvCountNotifRQ/2014A", sRequest.Substring(39), "", "", "text/xml", false, null, "POST", "", null, false, "");
                                // Both the masked request and the raw response are written to the
                                // web-service log before the response is judged.
                                Functions_Temp.Write_ProtokollWebservice("Connect", Get_RequestOhnePasswort(sRequest, Spider_Temp.sMessagePasswort), "OTA_HotelInvCountNotifRQ", "https://staging.hotel-spider.ch/ota/OTA_HotelInvCountNotifRQ/2014A Request", sHotelId, "Spider", null, null);
                                Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelInvCountNotifRQ", "https://staging.hotel-spider.ch/ota/OTA_HotelInvCountNotifRQ/2014A Response", sHotelId, "Spider", null, null);
                                // A blank response raises no support mail; otherwise the
                                // comparison is case-insensitive, so a response mails support when
                                // it lacks SUCCESS or contains ERROR anywhere. Later months are
                                // still sent either way.
                                if (!string.IsNullOrWhiteSpace(sResponse))
                                {
                                    if (!sResponse.ToUpper().Contains("SUCCESS") || sResponse.ToUpper().Contains("ERROR"))
                                    {
                                        Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, Get_RequestOhnePasswort(sRequest, Spider_Temp.sMessagePasswort), sResponse, "Spider", "");
                                    }
                                }       
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends all remaining categories and months; it is logged, mailed and
                // then rethrown with "throw;", which keeps the original stack trace for the
                // caller.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns the request unchanged when either value is null or empty; otherwise every
        /// occurrence of the password in the text is replaced by "***". Example: a password "abc"
        /// turns sMessagePassword="abc" into sMessagePassword="***".
        /// </summary>
        private string Get_RequestOhnePasswort(string sRequest, string sPasswort)
        {
            if (string.IsNullOrEmpty(sRequest) || string.IsNullOrEmpty(sPasswort))
                return sRequest;

            return sRequest.Replace(sPasswort, "***");
        }

        /// <summary>
        /// Returns true when two entries carry the same counts, comparing InvCount items by
        /// position on action type, count and count type. If either list is null the entries are
        /// treated as equal; a length difference returns false.
        /// </summary>
        private bool Check_Daten(string sHotelId, OTA_HotelInvCountNotifRQ.Inventory Inventory_Alt, OTA_HotelInvCountNotifRQ.Inventory Inventory_Neu)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                if (Inventory_Alt.List_InvCount != null && Inventory_Neu.List_InvCount != null)
                {
                    if (Inventory_Alt.List_InvCount.Count != Inventory_Neu.List_InvCount.Count)
                        return false;

                    for (int i = 0; i < Inventory_Alt.List_InvCount.Count; i++)
                    {
                        // With the lengths already checked equal, this branch always holds; the
                        // else only returns false.
                        if (Inventory_Neu.List_InvCount.Count > i)
                        {
                            if (Inventory_Alt.List_InvCount[i].sActionType != Inventory_Neu.List_InvCount[i].sActionType)
                                return false;

                            if (Inventory_Alt.List_InvCount[i].sCount != Inventory_Neu.List_InvCount[i].sCount)
                                return false;

                            if (Inventory_Alt.List_InvCount[i].sCountType != Inventory_Neu.List_InvCount[i].sCountType)
                                return false;
                        }
                        else
                            return false;
                    }
                }
                // Also reached when both lists are empty, so two days without any count are
                // treated as equal and can be joined.
                return true;
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Any exception is logged and reported as "different", so the callers then keep
                // the entries apart instead of joining them.
                return false;
            }
        }

        /// <summary>
        /// Sends the changed availability rows of a DataTable as one message. Each row gives a
        /// category, a year, a day of the year and a new value; rows already flagged for Spider or
        /// for unknown categories are skipped. After sending, the rows are marked or support is
        /// mailed depending on the response.
        /// </summary>
        public void Send_VerfuegbarkeitenAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            // Created before the try block so that the catch handler can use it.
            Functions Functions_Temp = new Functions();
            try
            {
                string sRequest = "", sResponse = "";

                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                SpiderFunctions SpiderFunctions = new SpiderFunctions();
                KontingentDatenFunctions KontingentDatenFunctions_Temp = new KontingentDatenFunctions();
                KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeitFunctions_Temp = new KontingentVerfuegbarkeitFunctions();

                List<IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie> L_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Spider Spider_Temp = SpiderFunctions.Get_Spider(sHotelId, "Connect");

                // Same trimming as in Send_DatenKomplett: inactive quotas and quotas that expired
                // before today are removed, with the index stepped back after each removal.
                List<KontingentDaten> List_Kontingente = KontingentDatenFunctions_Temp.Get_KontingentListe(sHotelId);
                for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                {
                    if (List_Kontingente[iKontingent].bAktiv)
                    {
                        DateTime DateTime_Verfallsdatum = Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum);
                        if (DateTime_Verfallsdatum.Date < DateTime.Now.Date)
                        {
                            List_Kontingente.RemoveAt(iKontingent);
                            iKontingent--;
                        }
                    }
                    else
                    {
                        List_Kontingente.RemoveAt(iKontingent);
                        iKontingent--;
                    }
                }

                // When this gate fails, nothing is built or sent and sResponse stays empty for the
                // check at the end of the method.
                if (Functions_Temp.Check_HotelId(sHotelId) && Spider_Temp.bAktiv && Spider_Temp.bVerfuegbarkeiten)
                {
                    // Unlike the full send, one message collects the entries of all rows and
                    // categories; its header and credentials are set once here.
                    OTA_HotelInvCountNotifRQ.Verfuegbarkeiten OTA_HotelInvCountNotifRQ_Temp = new OTA_HotelInvCountNotifRQ.Verfuegbarkeiten();
                    OTA_HotelInvCountNotifRQ_Temp.sTimeStamp = DateTime.UtcNow.ToString("o");
                    OTA_HotelInvCountNotifRQ_Temp.sTarget = "Production";
                    OTA_HotelInvCountNotifRQ_Temp.sVersion = "1.0";
                    OTA_HotelInvCountNotifRQ_Temp.sPrimaryLangID = "en";
                    OTA_HotelInvCountNotifRQ_Temp.POS = new OTA_HotelInvCountNotifRQ.POS()
                    {
                        Source = new OTA_HotelInvCountNotifRQ.Source()
                        {
                            RequestorID = new OTA_HotelInvCountNotifRQ.RequestorID()
                            {
                                sID = Spider_Temp.sRequestorId,
                                sMessagePassword = Spider_Temp.sMessagePasswort
                            }
                        }
                    };
                    OTA_HotelInvCountNotifRQ_Temp.Inventories = new OTA_HotelInvCountNotifRQ.Inventories()
                    {
                        sHotelCode = Spider_Temp.sHotelIdSpider,
                        sHotelName = Spider_Temp.sHotelname
                    };

                    for (int iDT = 0; iDT < DataTable_Temp.Rows.Count; iDT++)
                    {
                        // Refilled for every row; each quota adds its list for the row's year and
                        // month in the loop below.
                        List<KontingentVerfuegbarkeitListe> List_KontingenteVerfuegbarkeitListe = new List<KontingentVerfuegbarkeitListe>();

                        // Only rows whose SPIDER column is false are processed; the DataTable is
                        // still passed on whole at the end.
                        if (!Convert.ToBoolean(DataTable_Temp.Rows[iDT]["SPIDER"]))
                        {
                            // Rows whose KATEGORIE_ID matches no category of the hotel are skipped
                            // without error.
                            IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie Kategorie_Temp = L_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iDT]["KATEGORIE_ID"], "GUID"));
                            if (Kategorie_Temp != null)
                            {
                                int iAnzahlMindestverfuegbarkeit = 0;
                                if (Spider_Temp.List_Verfuegbarkeiten != null)
                                {
                                    Verfuegbarkeit Verfuegbarkeit_Temp = Spider_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                    if (Verfuegbarkeit_Temp != null)
                                    {
                                        iAnzahlMindestverfuegbarkeit = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                                    }
                                }

                                string sMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "SPIDER", "KATEGORIE_ID", Spider_Temp.Id.ToString());
                                // Same rule as the full send: rows are processed only when the
                                // resolved code differs from the category's own sMapping.
                                if (sMapping != Kategorie_Temp.sMapping)
                                {

                                    // Each changed day of a category gets its own entry. The
                                    // later merge step then joins equal neighbouring days.
                                    OTA_HotelInvCountNotifRQ.Inventory OTA_HotelInvCountNotifRQ_Inventory = null;
                                    // The entry is put into the request list before its dates and
                                    // count are filled in; the later assignments change this same
                                    // object.
                                    if (OTA_HotelInvCountNotifRQ_Inventory == null || string.IsNullOrWhiteSpace(OTA_HotelInvCountNotifRQ_Inventory.StatusApplicationControl.sInvCode))
                                    {
                                        OTA_HotelInvCountNotifRQ_Inventory = new OTA_HotelInvCountNotifRQ.Inventory();
                                        OTA_HotelInvCountNotifRQ_Inventory.StatusApplicationControl.sInvCode = sMapping;
                                        OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory.Add(OTA_HotelInvCountNotifRQ_Inventory);
                                    }

                                    // TAG is counted from 1 within JAHR. Example: TAG 1 gives the
                                    // first of January, TAG 32 the first of February; AddDays
                                    // rolls a value past the year's end into the next year, so TAG
                                    // 366 in a 365-day year gives the next year's first of
                                    // January.
                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iDT]["TAG"], "INT"));
                                    int iJahr = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iDT]["JAHR"], "INT"));

                                    DateTime DateTime_StartDatum = new DateTime(iJahr, 1, 1);
                                    DateTime DateTime_Datum;
                                    DateTime_Datum = DateTime_StartDatum.AddDays(iTag - 1);

                                    // WERT_NEU is read as text and turned into a number before the
                                    // minimum and the quotas are subtracted from it.
                                    int iVerfuegbarkeit = Functions_Temp.Get_Integer(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iDT]["WERT_NEU"], "STRING").ToString());
                                    iVerfuegbarkeit = iVerfuegbarkeit - iAnzahlMindestverfuegbarkeit;

                                    //Allotingkontingent abrechnen
                                    for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                    {
                                        // The quota's list for the row's year and month is loaded
                                        // before the expiry check, so the lookup that follows
                                        // finds it by Id and month.
                                        List_KontingenteVerfuegbarkeitListe.Add(KontingentVerfuegbarkeitFunctions_Temp.Get_KontingentVerfuegbarkeitListe(sHotelId, "Connect", List_Kontingente[iKontingent].Id, DateTime_Datum.Year, DateTime_Datum.Month));

                                        DateTime DateTime_Verfallsdatum = Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum);
                                        // Quotas expiring before the row's date are not subtracted
                                        // for that day.
                                        if (DateTime_Verfallsdatum.Date >= DateTime_Datum.Date) //Nur wenn das Kontingent noch benutzt werden kann
                                        {
                                            KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp = List_KontingenteVerfuegbarkeitListe.FirstOrDefault(o => o.Id == List_Kontingente[iKontingent].Id && o.iMonat == DateTime_Datum.Month);
                                            if (KontingentVerfuegbarkeitListe_Temp != null && KontingentVerfuegbarkeitListe_Temp.L_K != null)
                                            {
                                                IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.Kategorie Kategorie_Temp_2 = KontingentVerfuegbarkeitListe_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                if (Kategorie_Temp_2 != null && Kategorie_Temp_2.L_V != null)
                                                {
                                                    IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit Verfuegbarkeit_Temp = Kategorie_Temp_2.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                    if (Verfuegbarkeit_Temp != null)
                                                    {
                                                        iVerfuegbarkeit = iVerfuegbarkeit - Verfuegbarkeit_Temp.iAnz;
                                                    }
                                                }
                                            }
                                        }

                                    }

                                    // Clamped at zero here. Example: a new value of 4 with minimum
                                    // 2 and a quota of 3 gives -1, which is sent as 0 with OffSell
                                    // "1".
                                    if (iVerfuegbarkeit < 0)
                                    {
                                        iVerfuegbarkeit = 0;
                                    }

                                    OTA_HotelInvCountNotifRQ_Inventory.OffSell = new OTA_HotelInvCountNotifRQ.OffSell();
                                    // Each entry covers a single day at first; the merge step
                                    // after sorting widens ranges of equal neighbouring days.
                                    OTA_HotelInvCountNotifRQ_Inventory.StatusApplicationControl.sStart = DateTime_Datum.ToString("yyyy-MM-dd");
                                    OTA_HotelInvCountNotifRQ_Inventory.StatusApplicationControl.sEnd = DateTime_Datum.ToString("yyyy-MM-dd");
                                    OTA_HotelInvCountNotifRQ.InvCount OTA_HotelInvCountNotifRQ_InvCount = new OTA_HotelInvCountNotifRQ.InvCount()
                                    {
                                        sCount = iVerfuegbarkeit.ToString(),
                                        sCountType = "14",
                                        sActionType = "Allocation"
                                    };

                                    if (iVerfuegbarkeit > 0)
                                    {
                                        OTA_HotelInvCountNotifRQ_Inventory.OffSell.sOffSellValue = "0";
                                    }
                                    else
                                    {
                                        OTA_HotelInvCountNotifRQ_Inventory.OffSell.sOffSellValue = "1";
                                    }

                                    OTA_HotelInvCountNotifRQ_Inventory.List_InvCount.Add(OTA_HotelInvCountNotifRQ_InvCount);
                                }
                            }
                        }
                    }

                    // Without any entry nothing is posted, and sResponse stays empty.
                    if (OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory.Count > 0)
                    {
                        // Sorting works on the yyyy-MM-dd strings, which order the same way as the
                        // dates, so days of one code end up next to each other in date order.
                        OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory = OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory.OrderBy(o => o.StatusApplicationControl.sInvCode).ThenBy(o => o.StatusApplicationControl.sStart).ToList();
                        for (int i = 0; i < OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory.Count; i++)
                        {
                            if (i + 1 < OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory.Count)
                            {
                                // Only neighbours with the same code and equal counts are
                                // candidates; other pairs are left as they are.
                                if (OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory[i].StatusApplicationControl.sInvCode == OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory[i + 1].StatusApplicationControl.sInvCode && Check_Daten(sHotelId, OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory[i], OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory[i + 1]))
                                {
                                    // Joins a next entry that ends on the day before this entry
                                    // starts, taking over its start date.
                                    if (Functions_Temp.Get_Datetime(OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory[i].StatusApplicationControl.sStart).Date == Functions_Temp.Get_Datetime(OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory[i + 1].StatusApplicationControl.sEnd).AddDays(1).Date)
                                    {
                                        OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory[i].StatusApplicationControl.sStart = OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory[i + 1].StatusApplicationControl.sStart;
                                    }
                                    else
                                    {
                                        // Joins a next entry that starts on the day after this
                                        // entry ends, taking over its end date. Entries for the
                                        // same day or with a gap of a day or more are not joined
                                        // and are both sent.
                                        if (Functions_Temp.Get_Datetime(OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory[i].StatusApplicationControl.sEnd).AddDays(1).Date == Functions_Temp.Get_Datetime(OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory[i + 1].StatusApplicationControl.sStart).Date)
                                        {
                                            OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory[i].StatusApplicationControl.sEnd = OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory[i + 1].StatusApplicationControl.sEnd;
                                        }
                                        else {
                                            continue;
                                        }
                                    }

                                    // After a join the neighbour is removed and the index is
                                    // stepped back, so the widened entry is compared again with
                                    // its new neighbour. Example: equal days 3, 4 and 5 become 3–4
                                    // and then 3–5.
                                    OTA_HotelInvCountNotifRQ_Temp.Inventories.List_Inventory.RemoveAt(i + 1);
                                    i--;
                                }
                            }

                        }

                        XmlSerializerNamespaces Namespaces = new XmlSerializerNamespaces();
                        Namespaces.Add(string.Empty, "http://www.opentravel.org/OTA/2003/05");

                        XmlSerializer Serializer = new XmlSerializer(typeof(OTA_HotelInvCountNotifRQ.Verfuegbarkeiten));
                        // Serialized as UTF-8 with the OTA namespace as default; the full text is
                        // logged and mailed, while only the text after its first 39 characters is
                        // posted.
                        sRequest = Functions_Temp.Get_ResponseXml(Serializer, OTA_HotelInvCountNotifRQ_Temp, Namespaces, "UTF-8");
                        // All changed days are sent in this single POST to the same fixed endpoint
                        // as the full send.
                        sResponse = Functions_Temp.Send_Request("https://staging.hotel-spider.ch/ota/OTA_HotelInvCountNotifRQ/2014A", sRequest.Substring(39), "", "", "text/xml", false, null, "POST", "", null, false, "");
                        Functions_Temp.Write_ProtokollWebservice("Connect", Get_RequestOhnePasswort(sRequest, Spider_Temp.sMessagePasswort), "OTA_HotelInvCountNotifRQ", "https://staging.hotel-spider.ch/ota/OTA_HotelInvCountNotifRQ/2014A Request", sHotelId, "Spider", null, null);
                        Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelInvCountNotifRQ", "https://staging.hotel-spider.ch/ota/OTA_HotelInvCountNotifRQ/2014A Response", sHotelId, "Spider", null, null);
                    }
                }

                // The changed rows are marked as sent when there was no response at all, or when
                // the response contains SUCCESS and no ERROR. This also covers the case where the
                // hotel is inactive and nothing was sent. Any other response keeps the rows and
                // mails support.
                if (sResponse == "" || (sResponse.ToUpper().Contains("SUCCESS") && !sResponse.ToUpper().Contains("ERROR")))
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "SPIDER", 0);
                }
                else
                {
                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, Get_RequestOhnePasswort(sRequest, Spider_Temp.sMessagePasswort), sResponse, "Spider", "");
                }


            }
            catch (Exception ex)
            {
                // Unlike Send_DatenKomplett, the exception is logged and mailed but not rethrown,
                // so the caller returns normally; if it happens before the status update, the rows
                // are not marked.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
    }
}
