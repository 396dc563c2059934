/*
 * Pushes a hotel's room availability counts to a channel manager as OTA_HotelInvCountNotifRQ XML
 * sent over HTTP. Send_DatenKomplett rebuilds every day from today to the end of the year after
 * next, one request per mapped category and year. Send_VerfuegbarkeitenAenderung sends only the
 * days listed in a table of changes, all in one request, and afterwards marks those rows as
 * transferred. Both compute a day's free count the same way: the price-list count, minus the
 * booked units held on the interface record, minus the units of each still-valid contingent,
 * clamped at zero. Both merge runs of days with equal counts into date ranges, using Check_Daten
 * to compare two entries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent;
using System.Reflection;
using ViatoDaten = IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Viato;
using KategorieKonfiguration = IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
using KategorieKontingent = IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.Kategorie;
using VerfuegbarkeitPreise = IxneDex.BusinessLayer.Admin.Preise.Verfuegbarkeit;
using VerfuegbarkeitKontingent = IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Viato
{
    /// <summary>
    /// Holds no fields, so the two public methods share no state and can be called in any order or
    /// repeatedly; each one creates its own helper objects.
    /// </summary>
    public class OTA_HotelInvCountNotifRQFunctions
    {
        public OTA_HotelInvCountNotifRQFunctions() { }

        /// <summary>
        /// Full resend for one hotel. The interface record and the contingent list are loaded once.
        /// Prices, categories and contingent allocations are then reloaded for each of the three
        /// years, and a separate request is serialized, sent and logged per year and mapped
        /// category.
        /// </summary>
        public void Send_DatenKomplett(string sHotelId)
        {
            // Created before the try block so the catch block can still use it to log and email
            // the error.
            Functions Functions_Temp = new Functions();

            #region Try

            try
            {
                string Xml_Request_Temp = "";
                string Xml_Response_Temp = "";

                #region Classes

                ViatoFunctions ViatoFunctions_Temp = new ViatoFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                PreiseFunctions PreiseFunctions_Temp = new PreiseFunctions();
                KontingentDatenFunctions KontingentDatenFunctions_Temp = new KontingentDatenFunctions();
                KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeitFunctions_Temp = new KontingentVerfuegbarkeitFunctions();

                #endregion

                // The interface record supplies the switches bAktiv and bVerfuegbarkeiten, the
                // requestor id and external hotel id for the request header, and
                // List_Verfuegbarkeiten, the per-category booked units subtracted below.
                ViatoDaten Viato_Temp = ViatoFunctions_Temp.Get_Viato(sHotelId, "Connect");

                // Contingents are loaded once; the filter below leaves only those that later
                // subtract units.
                List<KontingentDaten> List_Kontingente = KontingentDatenFunctions_Temp.Get_KontingentListe(sHotelId);

                #region Kontingente nach Gültigkeit filtern

                // Keeps only active contingents whose expiry date is today or later. A contingent
                // expiring later still stops counting after its own expiry day, because the day
                // loop checks sVerfallsdatum again.
                for (int i = 0; i < List_Kontingente.Count; i++)
                {
                    if (List_Kontingente[i].bAktiv)
                    {
                        if (Convert.ToDateTime(List_Kontingente[i].sVerfallsdatum).Date < DateTime.Now.Date)
                        {
                            //Kontingent ist nicht mehr gültig -> aus der Liste nehmen
                            List_Kontingente.RemoveAt(i);
                            // Stepping the index back makes the loop look at the element that
                            // moved into the freed slot, so two removable contingents in a row are
                            // both removed.
                            i--;
                        }
                    }
                    else
                    {
                        //Kontingent ist nicht mehr gültig -> aus der Liste nehmen
                        List_Kontingente.RemoveAt(i);
                        // Same index correction for an inactive contingent.
                        i--;
                    }
                }

                #endregion

                // Declared outside the year and category loops and never reset, so locator ids
                // keep rising across every request sent in one call instead of restarting at zero
                // per request.
                int iLocatorId = 0;

                // Nothing is sent, and no error is reported, unless the hotel id passes
                // Check_HotelId and the interface has both its active switch and its availability
                // switch set.
                if (Functions_Temp.Check_HotelId(sHotelId) && Viato_Temp.bAktiv && Viato_Temp.bVerfuegbarkeiten)
                {
                    // Three passes: this year and the next two. AddYears(2).Year is fixed at the
                    // start, so the bound does not drift while the loop runs.
                    for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                    {
                        DateTime DateTime_Start = DateTime.Now;
                        // The current year starts today and earlier days are never sent; later
                        // years start on 1 January. The time of day is dropped where the day loop
                        // starts.
                        if (iJahr != DateTime.Now.Year) { DateTime_Start = new DateTime(iJahr, 1, 1); }

                        // Categories and the price list are fetched again on every year pass. The
                        // price list is asked for by year, so Preisliste_Temp only covers iJahr.
                        List<KategorieKonfiguration> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                        Preisliste Preisliste_Temp = PreiseFunctions_Temp.Get_Preiseliste(sHotelId, "Connect", iJahr);

                        List<KontingentVerfuegbarkeitListe> List_KontingenteVerfuegbarkeit = new List<KontingentVerfuegbarkeitListe>();
                        // Preloads one availability list per remaining contingent and month of
                        // iJahr, so with 2 contingents there are 24 entries. The day loop then
                        // finds a list by contingent Id and month alone; the year is implied
                        // because only iJahr was loaded.
                        for (int iListKontingent = 0; iListKontingent < List_Kontingente.Count; iListKontingent++)
                        {
                            for (int iMonat = 1; iMonat <= 12; iMonat++)
                            {
                                List_KontingenteVerfuegbarkeit.Add(KontingentVerfuegbarkeitFunctions_Temp.Get_KontingentVerfuegbarkeitListe(sHotelId, "Connect", List_Kontingente[iListKontingent].Id, iJahr, iMonat));
                            }
                        }

                        for (int iKategorie = 0; iKategorie < List_Kategorie.Count; iKategorie++)
                        {
                            // Booked units for the category come from the interface record,
                            // default to 0 when it has no list or no entry, and the same value is
                            // subtracted from every day of the year.
                            int iBelegteEinheiten = 0;
                            if(Viato_Temp.List_Verfuegbarkeiten!=null)
                            {
                                Verfuegbarkeit VVerfuegbarkeit_Temp = Viato_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                if(VVerfuegbarkeit_Temp!=null)
                                {
                                    iBelegteEinheiten = VVerfuegbarkeit_Temp.iVerfuegbarkeit;
                                }
                            }

                            // Looks up the category's code on the channel manager side for this
                            // interface, passing the category's own sMapping along.
                            string sKategorieMapping = Functions_Temp.Get_MappingSystem(sHotelId, List_Kategorie[iKategorie].Id, List_Kategorie[iKategorie].sMapping, "VIATO", "KATEGORIE_ID", Viato_Temp.Id.ToString());

                            // A category is skipped, with no request, when the lookup returns
                            // exactly its own sMapping value.
                            if (sKategorieMapping != List_Kategorie[iKategorie].sMapping)
                            {
                                // Header of the request for this category and year, with the
                                // requestor id and the hotel id the channel manager knows. The
                                // fixed "AGENT_DUTY_CODE" text is sent as it stands.
                                OTA_HotelInvCountNotifRQ.VerfuegbarkeitenHotel VerfuegbarkeitenHotel_Temp = new OTA_HotelInvCountNotifRQ.VerfuegbarkeitenHotel()
                                {
                                    POS = new OTA_HotelInvCountNotifRQ.POS()
                                    {
                                        Source = new OTA_HotelInvCountNotifRQ.Source()
                                        {
                                            sAgentDutyCode = "AGENT_DUTY_CODE",
                                            RequestorID = new OTA_HotelInvCountNotifRQ.RequestorID()
                                            {
                                                sSystemId = Viato_Temp.sRequestorId
                                            }
                                        }
                                    },
                                    Inventories = new OTA_HotelInvCountNotifRQ.Inventories()
                                    {
                                        sHotelId = Viato_Temp.sHotelIdViato
                                    }
                                };

                                // When the category has no price entry, or the entry has no daily
                                // list, no Inventory entry is added, but the request below is
                                // still serialized and sent with the header only.
                                Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                if (Preise_Temp != null)
                                {
                                    if (Preise_Temp.L_V != null)
                                    {
                                        // Placeholder for the run being built; it is replaced by
                                        // the first day's entry when that day is processed.
                                        OTA_HotelInvCountNotifRQ.Inventory VerfuegbarkeitListe_Alt = new OTA_HotelInvCountNotifRQ.Inventory();
                                        // Walks each day from the start date up to and including
                                        // 31 December of iJahr.
                                        for (DateTime DateTime_Temp = DateTime_Start.Date; DateTime_Temp <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                        {
                                            // A day with no entry in the price list adds no entry
                                            // and leaves the run being built unchanged.
                                            VerfuegbarkeitPreise Verfuegbarkeit_Temp = Preise_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                            if (Verfuegbarkeit_Temp != null)
                                            {
                                                // Worked example: a price-list count of 10 and 2
                                                // booked units give 8; a contingent holding 3 units
                                                // that day then brings it to 5.
                                                int iFreieEinheiten = Verfuegbarkeit_Temp.iAnz - iBelegteEinheiten;

                                                // Every remaining contingent is checked, so
                                                // allocations of several contingents on the same day
                                                // add up.
                                                for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                                {
                                                    // A contingent only counts on days up to and
                                                    // including its expiry date.
                                                    if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date >= DateTime_Temp.Date)
                                                    {
                                                        // Looks up the preloaded list for this contingent
                                                        // and the day's month; any missing level (list, L_K,
                                                        // category, day) means that contingent takes nothing
                                                        // that day.
                                                        KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp = List_KontingenteVerfuegbarkeit.FirstOrDefault(o => o.Id == List_Kontingente[iKontingent].Id && o.iMonat == DateTime_Temp.Month);
                                                        if (KontingentVerfuegbarkeitListe_Temp != null)
                                                        {
                                                            if (KontingentVerfuegbarkeitListe_Temp.L_K != null)
                                                            {
                                                                KategorieKontingent KategorieKontingent_Temp = KontingentVerfuegbarkeitListe_Temp.L_K.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                                                if (KategorieKontingent_Temp != null)
                                                                {
                                                                    if (KategorieKontingent_Temp.L_V != null)
                                                                    {
                                                                        VerfuegbarkeitKontingent VerfuegbarkeitKontingent_Temp = KategorieKontingent_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                                        if (VerfuegbarkeitKontingent_Temp != null)
                                                                        {
                                                                            iFreieEinheiten -= VerfuegbarkeitKontingent_Temp.iAnz;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                                // A negative result, for example 2 price-list units
                                                // against 5 booked, is sent as 0.
                                                if (iFreieEinheiten < 0) { iFreieEinheiten = 0; }

                                                // One entry covering a single day (start equals end)
                                                // with the free count as text and destination code
                                                // "0". The locator id is the counter's value when
                                                // the entry is built.
                                                OTA_HotelInvCountNotifRQ.Inventory VerfuegbarkeitListe_Neu = new OTA_HotelInvCountNotifRQ.Inventory()
                                                {
                                                    sLocatorID = iLocatorId.ToString(),
                                                    StatusApplicationControl = new OTA_HotelInvCountNotifRQ.StatusApplicationControl()
                                                    {
                                                        sKategorie = sKategorieMapping,
                                                        sStart = Functions_Temp.Get_XmlDatum(DateTime_Temp),
                                                        sEnde = Functions_Temp.Get_XmlDatum(DateTime_Temp)
                                                    },
                                                    InvCounts = new OTA_HotelInvCountNotifRQ.InvCounts()
                                                    {
                                                        InvCount = new OTA_HotelInvCountNotifRQ.InvCount()
                                                        {
                                                            sAnzahl = iFreieEinheiten.ToString(),
                                                            sDestinationSystemCode = "0"
                                                        }
                                                    }
                                                };

                                                // On the start day the new entry opens the first run
                                                // and nothing is added yet.
                                                if (DateTime_Temp == DateTime_Start.Date)
                                                {
                                                    VerfuegbarkeitListe_Alt = VerfuegbarkeitListe_Neu;
                                                }
                                                else
                                                {
                                                    // On 31 December the pending run has to be added
                                                    // here, because the loop ends after this day.
                                                    if (DateTime_Temp == new DateTime(iJahr, 12, 31))
                                                    {
                                                        // Example: counts 5, 5, 5 on the last three days.
                                                        // The run that began two days earlier is extended to
                                                        // 31 December and added as one entry.
                                                        if (Check_Daten(sHotelId, VerfuegbarkeitListe_Alt, VerfuegbarkeitListe_Neu))
                                                        {
                                                            //letzter Wert für den Tag ist gleich, alten Wert auf den aktuellen Tag setzen
                                                            VerfuegbarkeitListe_Alt.StatusApplicationControl.sEnde = DateTime_Temp.ToString("yyyy-MM-dd");

                                                            VerfuegbarkeitenHotel_Temp.Inventories.Inventory.Add(VerfuegbarkeitListe_Alt);
                                                            // The counter goes up once for each entry added to
                                                            // the request.
                                                            iLocatorId++;
                                                        }
                                                        else
                                                        {
                                                            VerfuegbarkeitenHotel_Temp.Inventories.Inventory.Add(VerfuegbarkeitListe_Alt);
                                                            iLocatorId++;

                                                            // The last-day entry was built before the increment
                                                            // above, so it gets the new counter value here to
                                                            // keep it apart from the run just added.
                                                            VerfuegbarkeitListe_Neu.sLocatorID = iLocatorId.ToString();

                                                            VerfuegbarkeitenHotel_Temp.Inventories.Inventory.Add(VerfuegbarkeitListe_Neu);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        //letzter Wert für den Tag ist gleich, alten Wert auf den aktuellen Tag setzen
                                                        if (Check_Daten(sHotelId, VerfuegbarkeitListe_Alt, VerfuegbarkeitListe_Neu))
                                                        {
                                                            // An equal count extends the open run's end date to
                                                            // this day instead of adding a new entry.
                                                            VerfuegbarkeitListe_Alt.StatusApplicationControl.sEnde = DateTime_Temp.ToString("yyyy-MM-dd");
                                                        }
                                                        else
                                                        {
                                                            // A different count closes the open run and adds it;
                                                            // the current day's entry opens the next run.
                                                            // Example: 5, 5, 4 gives one entry for the two days
                                                            // with 5, then a new run starting with 4.
                                                            VerfuegbarkeitenHotel_Temp.Inventories.Inventory.Add(VerfuegbarkeitListe_Alt);
                                                            iLocatorId++;

                                                            VerfuegbarkeitListe_Alt = VerfuegbarkeitListe_Neu;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                #region Request aufbauen und abschicken, sowie die Daten ins XML speichern

                                // Serializes the whole request for this category and year,
                                // including its collected Inventory list.
                                XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelInvCountNotifRQ.VerfuegbarkeitenHotel));

                                Xml_Request_Temp = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, VerfuegbarkeitenHotel_Temp);

                                // Sent for each category and year; the response is checked right
                                // after, before the next category is processed.
                                Xml_Response_Temp = Functions_Temp.Send_Request("http://cmm3.cm/ix/ota", Xml_Request_Temp);

                                // Request and response are both written to the web service log on
                                // every send, whatever the outcome.
                                Functions_Temp.Write_ProtokollWebservice("Connect", Xml_Request_Temp, "OTA_HotelInvCountNotifRQ", " Request", sHotelId, "Viato");
                                Functions_Temp.Write_ProtokollWebservice("Connect", Xml_Response_Temp, "OTA_HotelInvCountNotifRQ", " Response", sHotelId, "Viato");

                                // Only a non-empty response is checked. It counts as failed, and
                                // support gets the request and response by email, when it lacks
                                // "SUCCESS" or contains "ERROR" in any letter case. Processing
                                // then goes on with the next category.
                                if (!string.IsNullOrWhiteSpace(Xml_Response_Temp))
                                {
                                    if (!Xml_Response_Temp.ToUpper().Contains("SUCCESS") || Xml_Response_Temp.ToUpper().Contains("ERROR"))
                                    {
                                        Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, Xml_Request_Temp, Xml_Response_Temp, "Viato");
                                    }
                                }

                                #endregion
                            }
                        }
                    }
                }
            }

            #endregion

            catch (Exception ex)
            {
                #region Fehlermeldung

                // Any exception ends the whole run, including the remaining categories and years,
                // and is both logged and emailed.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                #endregion
            }
        }

        /// <summary>
        /// es wird geschaut, ob sich die Daten im Verfügbarkeitsdatensatz verändert haben.
        /// </summary>
        private bool Check_Daten(string sHotelId, OTA_HotelInvCountNotifRQ.Inventory VerfuegbarkeitListe_Alt, OTA_HotelInvCountNotifRQ.Inventory VerfuegbarkeitListe_Neu)
        {
            // Created outside the try block so the catch block can log with it.
            Functions Functions_Temp = new Functions();

            #region Try

            try
            {
                // If either entry lacks InvCounts or InvCount, the entries count as equal and true
                // is returned.
                if (VerfuegbarkeitListe_Alt.InvCounts != null && VerfuegbarkeitListe_Neu.InvCounts != null)
                {
                    if (VerfuegbarkeitListe_Alt.InvCounts.InvCount != null && VerfuegbarkeitListe_Neu.InvCounts.InvCount != null)
                    {
                        // Only the count text and the destination code are compared. Dates,
                        // category and locator id are not, so the callers decide which entries may
                        // be merged.
                        if (VerfuegbarkeitListe_Alt.InvCounts.InvCount.sAnzahl != VerfuegbarkeitListe_Neu.InvCounts.InvCount.sAnzahl)
                        { return false; }

                        if (VerfuegbarkeitListe_Alt.InvCounts.InvCount.sDestinationSystemCode != VerfuegbarkeitListe_Neu.InvCounts.InvCount.sDestinationSystemCode)
                        { return false; }
                    }
                }

                return true;
            }

            #endregion

            catch (Exception ex)
            {
                #region Fehlermeldung

                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                // On an exception the error is logged without an email, and false makes the
                // callers keep the two entries apart.
                return false;

                #endregion
            }
        }

        /// <summary>
        /// Sends only changed days. Each row of DataTable_Temp is read from the columns VIATO,
        /// KATEGORIE_ID, TAG, JAHR and WERT_NEU. All eligible rows go into one request, which is
        /// then merged, sent and logged once. The whole table is marked as transferred for the
        /// interface when the send succeeds or nothing was sent.
        /// </summary>
        public void Send_VerfuegbarkeitenAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            Functions Functions_Temp = new Functions();

            #region Try

            try
            {
                string Xml_Request_Temp = "";
                string Xml_Response_Temp = "";

                #region Classes

                ViatoFunctions ViatoFunctions_Temp = new ViatoFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                KontingentDatenFunctions KontingentDatenFunctions_Temp = new KontingentDatenFunctions();
                KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeitFunctions_Temp = new KontingentVerfuegbarkeitFunctions();

                #endregion

                // Categories are loaded once here, unlike the full resend, because rows can belong
                // to any category.
                List<KategorieKonfiguration> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                ViatoDaten Viato_Temp = ViatoFunctions_Temp.Get_Viato(sHotelId, "Connect");

                List<KontingentDaten> List_Kontingente = KontingentDatenFunctions_Temp.Get_KontingentListe(sHotelId);

                #region Kontingente nach Gültigkeit filtern

                // Same contingent filter as in the full resend: inactive contingents and those
                // already expired before today are removed.
                for (int i = 0; i < List_Kontingente.Count; i++)
                {
                    if (List_Kontingente[i].bAktiv)
                    {
                        if (Convert.ToDateTime(List_Kontingente[i].sVerfallsdatum).Date < DateTime.Now.Date)
                        {
                            //Kontingent ist nicht mehr gültig -> aus der Liste nehmen
                            List_Kontingente.RemoveAt(i);
                            // Stepping back keeps the next element from being skipped after the
                            // removal.
                            i--;
                        }
                    }
                    else
                    {
                        //Kontingent ist nicht mehr gültig -> aus der Liste nehmen
                        List_Kontingente.RemoveAt(i);
                        // Same index correction for an inactive contingent.
                        i--;
                    }
                }

                #endregion                

                // Counts the entries added; because of the sorting and merging below, the ids sent
                // are in row order and can have gaps.
                int iLocatorId = 0;

                // With the interface off or the hotel id failing its check, no request is built
                // and Xml_Response_Temp stays empty, so the rows are still marked as transferred
                // below.
                if (Functions_Temp.Check_HotelId(sHotelId) && Viato_Temp.bAktiv && Viato_Temp.bVerfuegbarkeiten)
                {
                    // One request collects the entries of all rows and all categories.
                    OTA_HotelInvCountNotifRQ.VerfuegbarkeitenHotel VerfuegbarkeitenHotel_Temp = new OTA_HotelInvCountNotifRQ.VerfuegbarkeitenHotel
                    {
                        POS = new OTA_HotelInvCountNotifRQ.POS
                        {
                            Source = new OTA_HotelInvCountNotifRQ.Source
                            {
                                sAgentDutyCode = "AGENT_DUTY_CODE",
                                RequestorID = new OTA_HotelInvCountNotifRQ.RequestorID
                                {
                                    sSystemId = Viato_Temp.sRequestorId
                                }
                            }
                        },
                        Inventories = new OTA_HotelInvCountNotifRQ.Inventories
                        {
                            sHotelId = Viato_Temp.sHotelIdViato
                        }
                    };

                    // The contingent availability lists are built up again for every row, for the
                    // year and month of that row's date.
                    for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        List<KontingentVerfuegbarkeitListe> List_KontingenteVerfuegbarkeit = new List<KontingentVerfuegbarkeitListe>();

                        // Rows with VIATO set are skipped.
                        if (!Convert.ToBoolean(DataTable_Temp.Rows[i]["VIATO"]))
                        {
                            // The row's KATEGORIE_ID is matched against the hotel's categories;
                            // rows with an unknown category add nothing.
                            KategorieKonfiguration Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"],"GUID"));
                            if(Kategorie_Temp!=null)
                            {
                                // Booked units for this category from the interface record, 0 when
                                // absent.
                                int iBelegteEinheiten = 0;
                                if (Viato_Temp.List_Verfuegbarkeiten != null)
                                {
                                    Verfuegbarkeit VVerfuegbarkeit_Temp = Viato_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                    if (VVerfuegbarkeit_Temp != null)
                                    {
                                        iBelegteEinheiten = VVerfuegbarkeit_Temp.iVerfuegbarkeit;
                                    }
                                }

                                string sKategorieMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "VIATO", "KATEGORIE_ID", Viato_Temp.Id.ToString());

                                // As in the full resend, a category whose mapping lookup returns
                                // its own sMapping value is skipped.
                                if (sKategorieMapping != Kategorie_Temp.sMapping)
                                {
                                    // TAG is a day of the year, counted from 1.
                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));

                                    DateTime DateTime_Temp = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1);
                                    // Example: TAG 32 gives 1 January plus 31 days, which is 1
                                    // February of JAHR.
                                    DateTime DateTime_Datum = DateTime_Temp.AddDays(iTag - 1);

                                    // The new value of the row, read as text and turned into a
                                    // number by Get_Integer.
                                    int iWert = Functions_Temp.Get_Integer(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString());

                                    #region Einheiten abziehen wenn ein Kontingent aktiv ist

                                    // Worked example: WERT_NEU 10 minus 2 booked units gives 8; a
                                    // contingent with 3 units that day leaves 5.
                                    iWert -= iBelegteEinheiten;

                                    for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                    {
                                        // Appends this contingent's list for the row's year and
                                        // month, then searches it by contingent Id and month.
                                        List_KontingenteVerfuegbarkeit.Add(KontingentVerfuegbarkeitFunctions_Temp.Get_KontingentVerfuegbarkeitListe(sHotelId, "Connect", List_Kontingente[iKontingent].Id, DateTime_Datum.Year, DateTime_Datum.Month));

                                        // DateTime_Temp is reused here to hold the contingent's
                                        // expiry date; the row date stays in DateTime_Datum.
                                        DateTime_Temp = Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum);
                                        // A contingent only subtracts units up to and including
                                        // its expiry date.
                                        if (DateTime_Temp.Date >= DateTime_Datum.Date)
                                        {
                                            KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp = List_KontingenteVerfuegbarkeit.FirstOrDefault(o => o.Id == List_Kontingente[iKontingent].Id && o.iMonat == DateTime_Datum.Month);
                                            if (KontingentVerfuegbarkeitListe_Temp != null)
                                            {
                                                if (KontingentVerfuegbarkeitListe_Temp.L_K != null)
                                                {
                                                    KategorieKontingent KategorieKontingent_Temp = KontingentVerfuegbarkeitListe_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                    if (KategorieKontingent_Temp != null)
                                                    {
                                                        if (KategorieKontingent_Temp.L_V != null)
                                                        {
                                                            VerfuegbarkeitKontingent VerfuegbarkeitKontingent_Temp = KategorieKontingent_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                            if (VerfuegbarkeitKontingent_Temp != null)
                                                            {
                                                                iWert -= VerfuegbarkeitKontingent_Temp.iAnz;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // A negative value is sent as 0.
                                    if (iWert < 0) { iWert = 0; }

                                    #endregion

                                    // One single-day entry per eligible row, built like the full
                                    // resend's daily entry.
                                    OTA_HotelInvCountNotifRQ.Inventory VerfuegbarkeitListe_Neu = new OTA_HotelInvCountNotifRQ.Inventory()
                                    {
                                        sLocatorID = iLocatorId.ToString(),
                                        StatusApplicationControl = new OTA_HotelInvCountNotifRQ.StatusApplicationControl()
                                        {
                                            sStart = Functions_Temp.Get_XmlDatum(DateTime_Datum),
                                            sEnde = Functions_Temp.Get_XmlDatum(DateTime_Datum),
                                            sKategorie = sKategorieMapping
                                        },
                                        InvCounts = new OTA_HotelInvCountNotifRQ.InvCounts()
                                        {
                                            InvCount = new OTA_HotelInvCountNotifRQ.InvCount()
                                            {
                                                sAnzahl = iWert.ToString(),
                                                sDestinationSystemCode = "0"
                                            }
                                        }
                                    };
                                    VerfuegbarkeitenHotel_Temp.Inventories.Inventory.Add(VerfuegbarkeitListe_Neu);

                                    // Counted per added entry, whatever its category.
                                    iLocatorId++;
                                }
                            }
                        }
                    }

                    // When no row was eligible no request is sent, and the empty response marks
                    // the rows as transferred.
                    if (VerfuegbarkeitenHotel_Temp.Inventories.Inventory.Count > 0)
                    {
                        // Sorts by mapped category, then by start date, both as text, so entries
                        // that may be merged sit next to each other.
                        VerfuegbarkeitenHotel_Temp.Inventories.Inventory = VerfuegbarkeitenHotel_Temp.Inventories.Inventory.OrderBy(o=>o.StatusApplicationControl.sKategorie).ThenBy(o => o.StatusApplicationControl.sStart).ToList();

                        for(int i=0;i< VerfuegbarkeitenHotel_Temp.Inventories.Inventory.Count;i++)
                        {
                            // Looks only at neighbouring pairs whose counts Check_Daten finds
                            // equal; the last entry has no neighbour and is left alone.
                            if ((i+1) < VerfuegbarkeitenHotel_Temp.Inventories.Inventory.Count && Check_Daten(sHotelId, VerfuegbarkeitenHotel_Temp.Inventories.Inventory[i], VerfuegbarkeitenHotel_Temp.Inventories.Inventory[i+1]))
                            {
                                //letzter Wert für den Tag ist gleich, Anfangsdatum des neuen Datensatzes auf den vorherigen Datensatz setzen
                                if (Functions_Temp.Get_Datetime(VerfuegbarkeitenHotel_Temp.Inventories.Inventory[i].StatusApplicationControl.sStart).Date == Functions_Temp.Get_Datetime(VerfuegbarkeitenHotel_Temp.Inventories.Inventory[i+1].StatusApplicationControl.sEnde).AddDays(1).Date)
                                {
                                    // The next entry ends the day before this one starts, so this
                                    // entry's start is moved back to the next entry's start.
                                    VerfuegbarkeitenHotel_Temp.Inventories.Inventory[i].StatusApplicationControl.sStart = VerfuegbarkeitenHotel_Temp.Inventories.Inventory[i + 1].StatusApplicationControl.sStart;
                                } 
                                else if (Functions_Temp.Get_Datetime(VerfuegbarkeitenHotel_Temp.Inventories.Inventory[i].StatusApplicationControl.sEnde).AddDays(1).Date == Functions_Temp.Get_Datetime(VerfuegbarkeitenHotel_Temp.Inventories.Inventory[i+1].StatusApplicationControl.sStart).Date)
                                {
                                    // The next entry starts the day after this one ends, so this
                                    // entry's end is moved forward. Example: day 5 and day 6 with
                                    // the same count become one entry from day 5 to day 6.
                                    VerfuegbarkeitenHotel_Temp.Inventories.Inventory[i].StatusApplicationControl.sEnde = VerfuegbarkeitenHotel_Temp.Inventories.Inventory[i+1].StatusApplicationControl.sEnde;
                                }
                                else
                                {
                                    //die Tage sind nicht aufeinander folgend und die Datumsdaten können nicht zusammengeführt werden
                                    continue;
                                }

                                // The absorbed entry is removed. Stepping back means this same
                                // entry is compared again with its new neighbour, so a run of
                                // three or more equal days becomes one range.
                                VerfuegbarkeitenHotel_Temp.Inventories.Inventory.RemoveAt(i + 1);
                                i--;
                            }
                        }

                        #region Request aufbauen und abschicken, sowie die Daten ins XML speichern

                        // Serializes the merged request once for all rows.
                        XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelInvCountNotifRQ.VerfuegbarkeitenHotel));

                        Xml_Request_Temp = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, VerfuegbarkeitenHotel_Temp);

                        // One send for all changes; the response decides below whether the rows
                        // are marked.
                        Xml_Response_Temp = Functions_Temp.Send_Request("http://cmm3.cm/ix/ota", Xml_Request_Temp);

                        // Request and response are logged whatever the result.
                        Functions_Temp.Write_ProtokollWebservice("Connect", Xml_Request_Temp, "OTA_HotelInvCountNotifRQ", " Request", sHotelId, "Viato");
                        Functions_Temp.Write_ProtokollWebservice("Connect", Xml_Response_Temp, "OTA_HotelInvCountNotifRQ", " Response", sHotelId, "Viato");

                        #endregion
                    }
                }

                // The changed rows are marked as transferred when the response contains SUCCESS
                // without ERROR, or is empty. This includes the case where no request was sent at
                // all, for example when the interface is inactive or no row was eligible.
                if (Xml_Response_Temp == "" || (Xml_Response_Temp.ToUpper().Contains("SUCCESS") && !Xml_Response_Temp.ToUpper().Contains("ERROR")))
                {
                    // Marks all rows in DataTable_Temp as transferred for the VIATO interface,
                    // including rows that were skipped above.
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "VIATO");
                }
                else
                {
                    // A non-empty response without "SUCCESS", or one containing "ERROR", leaves
                    // the rows unmarked and sends the request and response to support.
                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, Xml_Request_Temp, Xml_Response_Temp, "Viato");
                }
            }

            #endregion

            catch (Exception ex)
            {
                #region Fehlermeldung

                // An exception anywhere, even after a successful send, skips the marking step, so
                // the rows stay unmarked; the error is logged and emailed.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                #endregion
            }
        }

    }
}
