/*
 * Turns the hotel's price-list availability, channel settings and quotas into
 * OTA_HotelInvCountNotifRQ messages and posts them to the channel manager. Send_DatenKomplett
 * rebuilds every mapped category from today to the end of next year.
 * Send_VerfuegbarkeitenAenderung sends only the days listed in a change table. Both first drop
 * inactive and expired quotas. Both then compute each day's count as a base number minus the
 * channel's per-category amount minus every quota still valid that day, clamped at zero, and join
 * days with equal counts into date ranges through Check_Daten. Requests and responses are logged,
 * and responses without success are emailed to support.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Cultuzz
{
    using IxneDex = global::IxneDex;
    /// <summary>
    /// Holds no fields. Each public method creates its own helper objects, so calls do not depend
    /// on each other or on any call order.
    /// </summary>
    public class OTA_HotelInvCountNotifRQFunctions
    {

        #region SEND

        #region SendDatenKomplett

        /// <summary>
        /// Sends full availability for every mapped category, one request per category, covering
        /// today to the end of the following year. Nothing is sent unless the hotel id passes
        /// Check_HotelId and the channel settings have both bAktiv and bVerfuegbarkeiten set. Any
        /// exception is logged, emailed and rethrown.
        /// </summary>
        public void Send_DatenKomplett(string sHotelId, string sUser)
        {
            // Created before the try block so the catch can still log and email through it.
            Functions Functions_Temp = new Functions();
            try
            {
                // Keeps only the response of the latest send. It stays empty when nothing was
                // sent, and then the response check at the end is skipped.
                string ResponseText_Temp = "";
                string ResponseXml_Temp = "";

                CultuzzFunctions CultuzzFunctions_Temp = new CultuzzFunctions();
                Admin.Konfiguration.KategorieFunctions KategorieFunctions_Temp = new Admin.Konfiguration.KategorieFunctions();
                PreiseFunctions PreiseFunctions_Temp = new PreiseFunctions();
                KontingentDatenFunctions KontingentDatenFunctions_Temp = new KontingentDatenFunctions();
                KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeitFunctions_Temp = new KontingentVerfuegbarkeitFunctions();

                List<Admin.Konfiguration.Kategorie> List_Kategorie;
                // Channel settings for this hotel: activation flags, the hotel's id at the
                // channel, per-category amounts and the settings Id used for mapping lookups.
                Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Cultuzz Cultuzz_Temp = CultuzzFunctions_Temp.Get_Cultuzz(sHotelId, "Connect");

                // Quotas are loaded and filtered before the activation check. Convert.ToDateTime
                // throws on an expiry string it cannot parse, which ends in the catch block.
                List<KontingentDaten> List_Kontingente = KontingentDatenFunctions_Temp.Get_KontingentListe(sHotelId);
                // Keeps only active quotas whose expiry date is today or later. The i-- after each
                // RemoveAt makes the loop revisit the index the next quota has moved into.
                // Example: with A inactive, B and C, removing A at 0 sets i to -1, the increment
                // returns it to 0, and B is checked next.
                for (int i = 0; i < List_Kontingente.Count; i++)
                {
                    if (List_Kontingente[i].bAktiv)
                    {
                        // Compares dates only, so a quota expiring today stays in.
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

                // The hotel id check and both channel flags gate all work. If any of them fails,
                // no request is built and the method ends without sending or emailing.
                if (Functions_Temp.Check_HotelId(sHotelId) && Cultuzz_Temp.bAktiv && Cultuzz_Temp.bVerfuegbarkeiten)
                {
                    List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");

                    // One request object serves all categories. Entries keep being added to its
                    // List_Inventory, so each category's send also carries the entries of the
                    // categories handled before it.
                    OTA_HotelInvCountNotifRQ.Verfuegbarkeiten Verfuegbarkeiten_Temp = new OTA_HotelInvCountNotifRQ.Verfuegbarkeiten();
                    // The round-trip format of a UTC time ends in Z, so the timestamp carries its
                    // offset.
                    Verfuegbarkeiten_Temp.sTimeStamp = DateTime.UtcNow.ToString("o");
                    Verfuegbarkeiten_Temp.sTarget = "Production";
                    Verfuegbarkeiten_Temp.sVersion = "3.30";
                    Verfuegbarkeiten_Temp.sPrimaryLangID = "en";
                    // The requestor carries the hotel's id at the channel under the context
                    // "CLTZ". The other POS values are fixed strings.
                    Verfuegbarkeiten_Temp.POS = new OTA_HotelInvCountNotifRQ.POS()
                    {
                        Source = new OTA_HotelInvCountNotifRQ.Source()
                        {
                            sAgentSine = "AGENT_SINE",
                            sAgentDutyCode = "AGENT_DUTY_CODE",
                            RequestorID = new OTA_HotelInvCountNotifRQ.RequestorID()
                            {
                                sID = Cultuzz_Temp.sHotelIdCultuzz,
                                sIDContext = "CLTZ",
                                sType = "10"
                            },
                            BookingChannel = new OTA_HotelInvCountNotifRQ.BookingChannel()
                            {
                                sType = "4"
                            }
                        }
                    };

                    #region Kategorien

                    for (int iKategorie = 0; iKategorie < List_Kategorie.Count; iKategorie++)
                    {
                        // Per-category amount from the channel settings, subtracted from every
                        // day's count. It is 0 when the settings list is null or has no entry for
                        // the category.
                        int iAnzahl = 0;
                        if (Cultuzz_Temp.List_Verfuegbarkeiten != null)
                        {
                            // Only the first settings entry matching the category Id is used.
                            Verfuegbarkeit Verfuegbarkeit_Temp = Cultuzz_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                            if (Verfuegbarkeit_Temp != null)
                            {
                                iAnzahl = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                            }
                        }

                        // Looks up the category's code at the channel for this settings Id. The
                        // result becomes sInvCode of every entry for this category.
                        string sKategorieMapping = Functions_Temp.Get_MappingSystem(sHotelId, List_Kategorie[iKategorie].Id, List_Kategorie[iKategorie].sMapping, "CULTUZZ", "KATEGORIE_ID", Cultuzz_Temp.Id.ToString());

                        // A category is only sent when the lookup returns something other than the
                        // category's own sMapping value. Otherwise it is skipped without building
                        // or sending anything.
                        if (sKategorieMapping != List_Kategorie[iKategorie].sMapping)
                        {
                            #region Jahr

                            // Covers the current and the next year, because the bound two years
                            // ahead is exclusive. Started in year Y, iJahr takes Y and then Y+1.
                            for (int iJahr = DateTime.Now.Year; iJahr < DateTime.Now.AddYears(2).Year; iJahr++)
                            {
                                // Holds the open date range that is extended day by day. It is
                                // replaced on the first day of the year before any comparison, so
                                // the empty instance created here is never sent.
                                OTA_HotelInvCountNotifRQ.Inventory Letzt_Inventory = new OTA_HotelInvCountNotifRQ.Inventory();
                                // In the current year the ranges start today; later years start on
                                // 1 January.
                                DateTime DateTime_Temp = DateTime.Now;
                                if (iJahr != DateTime.Now.Year)
                                {
                                    DateTime_Temp = new DateTime(iJahr, 1, 1);
                                }

                                // Price list for this year. It may be null, and then the days get
                                // entries without any InvCount.
                                Preisliste Preisliste_Temp = PreiseFunctions_Temp.Get_Preiseliste(sHotelId, "Connect", iJahr);

                                // Loads twelve month lists per remaining quota for this year. The
                                // day loop later picks a list by quota Id and month number only,
                                // so each year needs its own load. Example: three quotas give 36
                                // lists.
                                List<KontingentVerfuegbarkeitListe> List_KontingentVerfuegbarkeitListe = new List<KontingentVerfuegbarkeitListe>();
                                for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                {
                                    for (int iMonat = 1; iMonat <= 12; iMonat++)
                                    {
                                        List_KontingentVerfuegbarkeitListe.Add(KontingentVerfuegbarkeitFunctions_Temp.Get_KontingentVerfuegbarkeitListe(sHotelId, "Connect", List_Kontingente[iKontingent].Id, iJahr, iMonat));
                                    }
                                }

                                #region Datum

                                // Visits each day from the start date up to and including 31
                                // December, building one single-day entry per day.
                                for (DateTime DateTime_Temp1 = DateTime_Temp.Date; DateTime_Temp1 <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp1 = DateTime_Temp1.AddDays(1))
                                {
                                    // Every day starts as a one-day range for the category's
                                    // channel code with all weekdays set. Merging later therefore
                                    // only has to move sEnd.
                                    OTA_HotelInvCountNotifRQ.Inventory Inventory_Temp = new OTA_HotelInvCountNotifRQ.Inventory()
                                    {
                                        StatusApplicationControl = new OTA_HotelInvCountNotifRQ.StatusApplicationControl()
                                        {
                                            sStart = DateTime_Temp1.ToString("yyyy-MM-dd"),
                                            sEnd = DateTime_Temp1.ToString("yyyy-MM-dd"),
                                            sInvCode = sKategorieMapping,
                                            sIsRoom = "1",
                                            sFri = "True",
                                            sMon = "True",
                                            sSat = "True",
                                            sSun = "True",
                                            sThur = "True",
                                            sTue = "True",
                                            sWeds = "True"
                                        }
                                    };

                                    #region Preise
                                    // A day only gets an InvCount when the price list, its
                                    // category entry and a value for that exact date all exist.
                                    // Otherwise the entry's count list stays empty.
                                    if (Preisliste_Temp != null && Preisliste_Temp.L_P != null)
                                    {
                                        Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                        if (Preise_Temp != null && Preise_Temp.L_V != null)
                                        {
                                            IxneDex.BusinessLayer.Admin.Preise.Verfuegbarkeit Verfuegbarkeit = Preise_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp1.Date);
                                            if (Verfuegbarkeit != null)
                                            {
                                                OTA_HotelInvCountNotifRQ.InvCount InvCount = new OTA_HotelInvCountNotifRQ.InvCount();
                                                // Starts from the price list's number for the day
                                                // minus the channel's per-category amount.
                                                int iHoechstanzahlProTag = Verfuegbarkeit.iAnz - iAnzahl;

                                                #region Kontingente
                                                // Worked example: price-list number 10, channel
                                                // amount 2, and two valid quotas holding 3 and 4 on
                                                // the day give 10 - 2 - 3 - 4 = 1. With holds of 6
                                                // and 5 the result -3 is raised to 0 below.
                                                for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                                {
                                                    // A quota counts only for days up to and including
                                                    // its expiry date. After that its hold no longer
                                                    // reduces the count.
                                                    if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date >= DateTime_Temp1.Date)
                                                    {
                                                        // Picks this quota's list for the month of the
                                                        // current day from the twelve loaded for this year.
                                                        KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp = List_KontingentVerfuegbarkeitListe.FirstOrDefault(o => o.Id == List_Kontingente[iKontingent].Id && o.iMonat == DateTime_Temp1.Month);
                                                        if (KontingentVerfuegbarkeitListe_Temp != null && KontingentVerfuegbarkeitListe_Temp.L_K != null)
                                                        {
                                                            // Takes the hold for this category from that month
                                                            // list. A missing category or day list leaves the
                                                            // count unchanged.
                                                            Admin.Zusatzoptionen.Kontingent.Kategorie Kategorie_Kontingent = KontingentVerfuegbarkeitListe_Temp.L_K.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                                            if (Kategorie_Kontingent != null && Kategorie_Kontingent.L_V != null)
                                                            {
                                                                IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit Verfuegbarkeit_Kontingent = Kategorie_Kontingent.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp1.Date);
                                                                if (Verfuegbarkeit_Kontingent != null)
                                                                {
                                                                    iHoechstanzahlProTag -= Verfuegbarkeit_Kontingent.iAnz;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                #endregion

                                                // Holds larger than the available number would give
                                                // a negative count, which is sent as 0 instead.
                                                if (iHoechstanzahlProTag < 0)
                                                {
                                                    iHoechstanzahlProTag = 0;
                                                }

                                                InvCount.sCount = iHoechstanzahlProTag.ToString();
                                                InvCount.sCountType = "2";
                                                Inventory_Temp.List_InvCount.Add(InvCount);
                                            }
                                        }
                                    }
                                    #endregion

                                    // The first day opens the range. Every later day either
                                    // extends it or closes it and starts a new one.
                                    if (DateTime_Temp1 == DateTime_Temp.Date)
                                    {
                                        Letzt_Inventory = Inventory_Temp;
                                    }
                                    else
                                    {
                                        // On 31 December the open range must be flushed, because
                                        // the next year starts with a fresh range.
                                        if (DateTime_Temp1 == new DateTime(iJahr, 12, 31).Date)
                                        {
                                            // With equal counts, the last day joins the open
                                            // range, which is then added as a whole.
                                            if (Check_Daten(sHotelId, Letzt_Inventory, Inventory_Temp))
                                            {
                                                Letzt_Inventory.StatusApplicationControl.sEnd = DateTime_Temp1.ToString("yyyy-MM-dd");
                                                Verfuegbarkeiten_Temp.List_Inventory.Add(Letzt_Inventory);
                                            }
                                            else
                                            {
                                                // With different counts, the open range and the
                                                // single last day are added as two entries.
                                                Verfuegbarkeiten_Temp.List_Inventory.Add(Letzt_Inventory);
                                                Verfuegbarkeiten_Temp.List_Inventory.Add(Inventory_Temp);
                                            }
                                        }
                                        else
                                        {
                                            // Check_Daten compares only the count lists, so
                                            // consecutive days with equal counts, or both without
                                            // counts, grow one range. Example: counts 5, 5, 5, 4
                                            // give one range of three days followed by a new range
                                            // starting on the fourth day.
                                            if (Check_Daten(sHotelId, Letzt_Inventory, Inventory_Temp))
                                            {
                                                Letzt_Inventory.StatusApplicationControl.sEnd = DateTime_Temp1.ToString("yyyy-MM-dd");
                                            }
                                            else
                                            {
                                                // The closed range is stored, and the current day
                                                // becomes the new open range.
                                                Verfuegbarkeiten_Temp.List_Inventory.Add(Letzt_Inventory);
                                                Letzt_Inventory = Inventory_Temp;
                                            }
                                        }
                                    }
                                }
                                #endregion
                            }
                            #endregion

                            #region Send

                            // An empty prefix and namespace keep the serializer from adding its
                            // default xsi and xsd namespace declarations to the root element.
                            var ns = new XmlSerializerNamespaces();
                            ns.Add(string.Empty, string.Empty);
                            var serializer = new XmlSerializer(typeof(OTA_HotelInvCountNotifRQ.Verfuegbarkeiten));

                            // Serializes the whole shared request object, including the entries of
                            // earlier categories, with UTF-8 as the encoding argument.
                            ResponseXml_Temp = Functions_Temp.Get_ResponseXml(serializer, Verfuegbarkeiten_Temp, ns, "UTF-8");
                            // The first 39 characters of the serialized text are cut off before
                            // posting, while the logged request keeps them. Each send overwrites
                            // the previous response.
                            ResponseText_Temp = Functions_Temp.Send_Request("https://cultswitch.cultuzz.de:8443/cultswitch/processOTA", ResponseXml_Temp.Substring(39), "", "", "text/xml", false, null, "POST","", null, false, ""); ;

                            Functions_Temp.Write_ProtokollWebservice("Connect", ResponseXml_Temp, "OTA_HotelInvCountNotifRQ", "https://cultswitch.cultuzz.de:8443/cultswitch/processOTA Request", sHotelId, "Cultuzz");
                            Functions_Temp.Write_ProtokollWebservice("Connect", ResponseText_Temp, "OTA_HotelInvCountNotifRQ", "https://cultswitch.cultuzz.de:8443/cultswitch/processOTA Response", sHotelId, "Cultuzz");

                            #endregion
                        }
                    }
                    #endregion
                }

                // Only the response of the last category's send is checked. An empty response,
                // including when nothing was sent, triggers no email.
                if (!string.IsNullOrWhiteSpace(ResponseText_Temp))
                {
                    // Uses ToUpper for a case-insensitive check. A response counts as failed if it
                    // lacks SUCCESS, or if it contains ERROR anywhere, even alongside SUCCESS.
                    if (!ResponseText_Temp.ToUpper().Contains("SUCCESS") || ResponseText_Temp.ToUpper().Contains("ERROR"))
                    {
                        Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, ResponseXml_Temp, ResponseText_Temp,"Cultuzz");
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs and emails the error, then rethrows with the original stack trace so the
                // caller sees the failure.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns true when two entries may be merged into one date range. Counts and count types
        /// are compared position by position. When either list is null, or both lists have the same
        /// length and every position matches, the result is true. Any exception yields false, so the
        /// entries stay separate.
        /// </summary>
        private bool Check_Daten(string sHotelId, OTA_HotelInvCountNotifRQ.Inventory Inventory_Alt, OTA_HotelInvCountNotifRQ.Inventory Inventory_Neu)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                // If either list is null, the comparison is skipped and the method falls through
                // to true.
                if (Inventory_Alt.List_InvCount != null && Inventory_Neu.List_InvCount != null)
                {
                    if (Inventory_Alt.List_InvCount.Count != Inventory_Neu.List_InvCount.Count)
                    {
                        return false;
                    }
                    // Compares only sCount and sCountType, in list order; dates and sInvCode are
                    // not compared, so callers must check those themselves. Example: [5/"2"] and
                    // [5/"2"] match, while [5/"2"] and [4/"2"] do not.
                    for (int i = 0; i < Inventory_Alt.List_InvCount.Count; i++)
                    {
                        if (Inventory_Neu.List_InvCount.Count > i)
                        {
                            if (Inventory_Alt.List_InvCount[i].sCount != Inventory_Neu.List_InvCount[i].sCount)
                            {
                                return false;
                            }

                            if (Inventory_Alt.List_InvCount[i].sCountType != Inventory_Neu.List_InvCount[i].sCountType)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Logs only, with no email, and returns false. A failing comparison therefore
                // keeps ranges apart instead of stopping the send.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }
        #endregion

        #region SendVerfuegbarkeitenAenderung
        /// <summary>
        /// Sends only the days listed in DataTable_Temp. Each row names a category, a year, a day
        /// of the year and a new value. On a success response the table is passed to
        /// Update_AenderungenSchnittstelle; any other or empty response is emailed to support.
        /// Exceptions are logged and emailed but not rethrown.
        /// </summary>
        public void Send_VerfuegbarkeitenAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                string ResponseText_Temp = "";
                string ResponseXml_Temp = "";

                CultuzzFunctions CultuzzFunctions_Temp = new CultuzzFunctions();
                Admin.Konfiguration.KategorieFunctions KategorieFunctions_Temp = new Admin.Konfiguration.KategorieFunctions();
                KontingentDatenFunctions KontingentDatenFunctions_Temp = new KontingentDatenFunctions();
                KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeitFunctions_Temp = new KontingentVerfuegbarkeitFunctions();

                // Categories and channel settings are loaded up front so every row can be matched
                // by category Id.
                List<Admin.Konfiguration.Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Cultuzz Cultuzz_Temp = CultuzzFunctions_Temp.Get_Cultuzz(sHotelId, "Connect");

                List<KontingentDaten> List_Kontingente = KontingentDatenFunctions_Temp.Get_KontingentListe(sHotelId);
                // Uses the same quota filter as the full send. Inactive quotas and those expired
                // before today are removed, with i-- revisiting the shifted index.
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

                // If this gate fails, nothing is sent and ResponseText_Temp stays empty, so the
                // final branch still emails support.
                if (Functions_Temp.Check_HotelId(sHotelId) && Cultuzz_Temp.bAktiv && Cultuzz_Temp.bVerfuegbarkeiten)
                {
                    OTA_HotelInvCountNotifRQ.Verfuegbarkeiten Verfuegbarkeiten_Temp = new OTA_HotelInvCountNotifRQ.Verfuegbarkeiten();
                    Verfuegbarkeiten_Temp.sTimeStamp = DateTime.UtcNow.ToString("o");
                    Verfuegbarkeiten_Temp.sTarget = "Production";
                    Verfuegbarkeiten_Temp.sVersion = "1.0";
                    Verfuegbarkeiten_Temp.sPrimaryLangID = "en";
                    Verfuegbarkeiten_Temp.POS = new OTA_HotelInvCountNotifRQ.POS()
                    {
                        Source = new OTA_HotelInvCountNotifRQ.Source()
                        {
                            sAgentSine = "AGENT_SINE",
                            sAgentDutyCode = "AGENT_DUTY_CODE",
                            RequestorID = new OTA_HotelInvCountNotifRQ.RequestorID()
                            {
                                sID = Cultuzz_Temp.sHotelIdCultuzz,
                                sIDContext = "CLTZ",
                                sType = "10"
                            },
                            BookingChannel = new OTA_HotelInvCountNotifRQ.BookingChannel()
                            {
                                sType = "4"
                            }
                        }
                    };

                    #region Kategorien

                    // Skips rows whose interface column is already true. Also skips rows whose
                    // KATEGORIE_ID matches no category of the hotel.
                    for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        // Recreated for each row, so quota month lists are fetched again for each
                        // changed day.
                        List<KontingentVerfuegbarkeitListe> List_KontingentVerfuegbarkeitListe = new List<KontingentVerfuegbarkeitListe>();
                        if (!Convert.ToBoolean(DataTable_Temp.Rows[i]["CULTUZZ"]))
                        {
                            Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));

                            if (Kategorie_Temp != null)
                            {
                                #region Anzahl am Tag

                                // The channel's per-category amount, 0 when absent. It is
                                // subtracted from the row's new value, just as the full send
                                // subtracts it from the price-list number.
                                int iAnzahl_Alt = 0;
                                if (Cultuzz_Temp.List_Verfuegbarkeiten != null)
                                {
                                    Verfuegbarkeit Verfuegbarkeit_Temp = Cultuzz_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                    if (Verfuegbarkeit_Temp != null)
                                    {
                                        iAnzahl_Alt = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                                    }
                                }

                                #endregion

                                string sKategorieMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "CULTUZZ", "KATEGORIE_ID", Cultuzz_Temp.Id.ToString());

                                // Rows of categories whose mapping lookup returns the category's
                                // own sMapping value are not sent.
                                if (sKategorieMapping != Kategorie_Temp.sMapping)
                                {
                                    // Each changed day gets its own entry; days of the same
                                    // category are joined into ranges after sorting.
                                    OTA_HotelInvCountNotifRQ.Inventory Inventory_Neu = null;
                                    if (Inventory_Neu == null || string.IsNullOrWhiteSpace(Inventory_Neu.StatusApplicationControl.sInvCode))
                                    {
                                        Inventory_Neu = new OTA_HotelInvCountNotifRQ.Inventory();
                                        Inventory_Neu.StatusApplicationControl.sInvCode = sKategorieMapping;
                                        Verfuegbarkeiten_Temp.List_Inventory.Add(Inventory_Neu);
                                    }

                                    // TAG is the 1-based day of the year. Example: JAHR Y and TAG
                                    // 32 give 1 January of Y plus 31 days, which is 1 February.
                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                    DateTime DateTime_Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                                    // The row's new value, read as text and converted by
                                    // Get_Integer. It takes the place of the price-list number
                                    // used in the full send.
                                    int iHoechstanzahlProTag = Functions_Temp.Get_Integer(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString());
                                    iHoechstanzahlProTag -= iAnzahl_Alt;

                                    #region Kontingente
                                    // For each quota, the list for the day's year and month is
                                    // fetched and then looked up by quota Id and month. A hold
                                    // counts only while the quota has not expired by that day.
                                    for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                    {
                                        List_KontingentVerfuegbarkeitListe.Add(KontingentVerfuegbarkeitFunctions_Temp.Get_KontingentVerfuegbarkeitListe(sHotelId, "Connect", List_Kontingente[iKontingent].Id, DateTime_Datum.Year, DateTime_Datum.Month));

                                        if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date >= DateTime_Datum.Date)
                                        {
                                            KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp = List_KontingentVerfuegbarkeitListe.FirstOrDefault(o => o.Id == List_Kontingente[iKontingent].Id && o.iMonat == DateTime_Datum.Month);
                                            if (KontingentVerfuegbarkeitListe_Temp != null && KontingentVerfuegbarkeitListe_Temp.L_K != null)
                                            {
                                                Admin.Zusatzoptionen.Kontingent.Kategorie Kategorie_Kontingent = KontingentVerfuegbarkeitListe_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                if (Kategorie_Kontingent != null && Kategorie_Kontingent.L_V != null)
                                                {
                                                    IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit Verfuegbarkeit_Kontingent = Kategorie_Kontingent.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                    if (Verfuegbarkeit_Kontingent != null)
                                                    {
                                                        iHoechstanzahlProTag -= Verfuegbarkeit_Kontingent.iAnz;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    #endregion

                                    // Negative results are sent as 0. Example: new value 4,
                                    // channel amount 1 and a hold of 5 give -2.
                                    if (iHoechstanzahlProTag < 0)
                                    {
                                        iHoechstanzahlProTag = 0;
                                    }

                                    OTA_HotelInvCountNotifRQ.InvCount InvCount_Neu = new OTA_HotelInvCountNotifRQ.InvCount()
                                    {
                                        sCount = iHoechstanzahlProTag.ToString(),
                                        sCountType = "2"
                                    };

                                    // Start and end are the same day, so each entry is a one-day
                                    // range until the merge pass below.
                                    Inventory_Neu.StatusApplicationControl.sStart = DateTime_Datum.ToString("yyyy-MM-dd");
                                    Inventory_Neu.StatusApplicationControl.sEnd = DateTime_Datum.ToString("yyyy-MM-dd");
                                    Inventory_Neu.StatusApplicationControl.sIsRoom = "1";
                                    Inventory_Neu.StatusApplicationControl.sMon = "True";
                                    Inventory_Neu.StatusApplicationControl.sTue = "True";
                                    Inventory_Neu.StatusApplicationControl.sWeds = "True";
                                    Inventory_Neu.StatusApplicationControl.sThur = "True";
                                    Inventory_Neu.StatusApplicationControl.sFri = "True";
                                    Inventory_Neu.StatusApplicationControl.sSat = "True";
                                    Inventory_Neu.StatusApplicationControl.sSun = "True";
                                    Inventory_Neu.List_InvCount.Add(InvCount_Neu);
                                }
                            }
                        }
                    }
                    #endregion

                    // If no entry was built, nothing is sent and ResponseText_Temp stays empty.
                    if (Verfuegbarkeiten_Temp.List_Inventory.Count > 0)
                    {
                        // Sorting by channel code and then by sStart puts each category's days
                        // next to each other in date order. Text in yyyy-MM-dd form sorts the same
                        // way as the dates.
                        Verfuegbarkeiten_Temp.List_Inventory = Verfuegbarkeiten_Temp.List_Inventory.OrderBy(o => o.StatusApplicationControl.sInvCode).ThenBy(o => o.StatusApplicationControl.sStart).ToList();
                        for (int i = 0; i < Verfuegbarkeiten_Temp.List_Inventory.Count; i++)
                        {
                            if (i + 1 < Verfuegbarkeiten_Temp.List_Inventory.Count)
                            {
                                // Neighbours of the same category with equal counts are joined
                                // when their dates touch.
                                // The range is extended at its start or its end, the neighbour is
                                // removed, and i-- compares the widened range with its new
                                // neighbour. Neighbours whose dates do not touch stay separate.
                                if (Verfuegbarkeiten_Temp.List_Inventory[i].StatusApplicationControl.sInvCode == Verfuegbarkeiten_Temp.List_Inventory[i + 1].StatusApplicationControl.sInvCode && Check_Daten(sHotelId, Verfuegbarkeiten_Temp.List_Inventory[i], Verfuegbarkeiten_Temp.List_Inventory[i + 1]))
                                {
                                    // Checks whether the neighbour ends the day before this entry
                                    // starts. If so, this entry takes over the neighbour's start.
                                    if (Functions_Temp.Get_Datetime(Verfuegbarkeiten_Temp.List_Inventory[i].StatusApplicationControl.sStart).Date == Functions_Temp.Get_Datetime(Verfuegbarkeiten_Temp.List_Inventory[i + 1].StatusApplicationControl.sEnd).AddDays(1).Date)
                                    {
                                        Verfuegbarkeiten_Temp.List_Inventory[i].StatusApplicationControl.sStart = Verfuegbarkeiten_Temp.List_Inventory[i + 1].StatusApplicationControl.sStart;
                                    }
                                    else
                                    {
                                        // Otherwise checks whether the neighbour starts the day
                                        // after this entry ends. If so, this entry takes over its
                                        // end. Example: days 3 to 5 and day 6 with equal counts
                                        // become one range from 3 to 6.
                                        if (Functions_Temp.Get_Datetime(Verfuegbarkeiten_Temp.List_Inventory[i].StatusApplicationControl.sEnd).AddDays(1).Date == Functions_Temp.Get_Datetime(Verfuegbarkeiten_Temp.List_Inventory[i + 1].StatusApplicationControl.sStart).Date)
                                        {
                                            Verfuegbarkeiten_Temp.List_Inventory[i].StatusApplicationControl.sEnd = Verfuegbarkeiten_Temp.List_Inventory[i + 1].StatusApplicationControl.sEnd;
                                        }
                                        else
                                        {
                                            // Neither range touches, for example two entries for
                                            // the same day. The loop moves on without removing
                                            // anything.
                                            continue;
                                        }
                                    }
                                    // The neighbour is now covered by entry i. The i-- repeats i
                                    // so the widened range is compared with its next neighbour.
                                    Verfuegbarkeiten_Temp.List_Inventory.RemoveAt(i + 1);
                                    i--;
                                }
                            }
                        }

                        #region Send

                        // As in the full send, the empty namespace pair keeps default declarations
                        // off the root. The first 39 characters are cut off before posting, while
                        // the full text is logged.
                        var ns = new XmlSerializerNamespaces();
                        ns.Add(string.Empty, string.Empty);
                        var serializer = new XmlSerializer(typeof(OTA_HotelInvCountNotifRQ.Verfuegbarkeiten));

                        ResponseXml_Temp = Functions_Temp.Get_ResponseXml(serializer, Verfuegbarkeiten_Temp, ns, "UTF-8");
                        ResponseText_Temp = Functions_Temp.Send_Request("https://cultswitch.cultuzz.de:8443/cultswitch/processOTA", ResponseXml_Temp.Substring(39), "", "", "text/xml", false, null, "POST","", null, false, ""); ;

                        Functions_Temp.Write_ProtokollWebservice("Connect", ResponseXml_Temp, "OTA_HotelInvCountNotifRQ", "https://cultswitch.cultuzz.de:8443/cultswitch/processOTA Request", sHotelId, "Cultuzz");
                        Functions_Temp.Write_ProtokollWebservice("Connect", ResponseText_Temp, "OTA_HotelInvCountNotifRQ", "https://cultswitch.cultuzz.de:8443/cultswitch/processOTA Response", sHotelId, "Cultuzz");

                        #endregion
                    }
                }

                if (!string.IsNullOrWhiteSpace(ResponseText_Temp))
                {
                    // Only a response that contains SUCCESS and no ERROR, ignoring case, passes
                    // the table to Update_AenderungenSchnittstelle. Otherwise the table is not
                    // passed on, and support gets the request and response.
                    if (ResponseText_Temp.ToUpper().Contains("SUCCESS") && !ResponseText_Temp.ToUpper().Contains("ERROR"))
                    {
                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "CULTUZZ");
                    }
                    else
                    {
                        Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, ResponseXml_Temp, ResponseText_Temp,"Cultuzz");
                    }
                }
                else
                {
                    // An empty response also goes to support, including the case where nothing was
                    // sent because the interface was inactive or no entry was built.
                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, ResponseXml_Temp, ResponseText_Temp, "Cultuzz");
                }
            }
            catch (Exception ex)
            {
                // Logs and emails but does not rethrow, so a caller cannot tell from the call
                // itself whether sending failed.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #endregion
    }
}
