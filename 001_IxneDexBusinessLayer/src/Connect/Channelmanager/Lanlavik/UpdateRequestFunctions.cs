/*
 * Pushes a hotel's room and package data for up to three calendar years to every active Lanlavik
 * entry of the hotel, as serialized XML update requests. Send_DatenKomplett first loads the
 * hotel-wide lists (contingents, categories, surcharges, packages) and drops inactive or expired
 * contingents. For each qualifying entry it then loads per-year price, arrival, departure,
 * minimum-stay, surcharge and contingent data. Next, for each mapped category and year, it walks
 * the days, fills one date range per day through helper methods and merges matching neighbouring
 * days. It posts one request per category, year and block, logging both sides and flagging failed
 * responses to support.
 */
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Arrangements;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Win32;
using System.Web;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Lanlavik
{
    using IxneDex = global::IxneDex;
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    public partial class UpdateRequestFunctions
    {
        public UpdateRequestFunctions()
        {
        }

        /// <summary>
        /// Builds and sends the complete update for one hotel. Nothing is returned; any exception
        /// ends the whole run at that point, so entries and categories not yet reached are not
        /// sent, and the error is logged and emailed from the catch block.
        /// </summary>
        public void Send_DatenKomplett(string sHotelId, string sUser)
        {
            // Shared helper used throughout for the hotel check, id mapping, conversion to long,
            // XML output, sending and logging.
            Functions oFunctions = new Functions();
            try
            {
                // Collects one price list per active package, appended for each qualifying entry
                // and read by Get_ArrangementPreise.
                List<ArrangementPreislisten> List_ArrangementPreislisten = new List<ArrangementPreislisten>();
                Dirs21Functions oDirs21Functions = new Dirs21Functions();
                KategorieFunctions oKategorieFunctions = new KategorieFunctions();
                PreiseFunctions oPreiseFunctions = new PreiseFunctions();
                MindestaufenthaltFunctions oMindestaufenthaltFunctions = new MindestaufenthaltFunctions();
                AnreisetageFunctions oAnreisetageFunctions = new AnreisetageFunctions();
                AbreisetageFunctions oAbreisetageFunctions = new AbreisetageFunctions();
                HpVpZuschlagDatenFunctions oHpVpZuschlagDatenFunctions = new HpVpZuschlagDatenFunctions();
                HpVpZuschlagPreiseFunctions oHpVpZuschlagPreiseFunctions = new HpVpZuschlagPreiseFunctions();
                KontingentDatenFunctions oKontingentDatenFunctions = new KontingentDatenFunctions();
                KontingentVerfuegbarkeitFunctions oKontingentVerfuegbarkeitFunctions = new KontingentVerfuegbarkeitFunctions();
                ArrangementDatenFunctions oArrangementDatenFunctions = new ArrangementDatenFunctions();
                ArrangementPreiseFunctions oArrangementPreiseFunctions = new ArrangementPreiseFunctions();
                // Entries returned here are only used for their sHotelIdLanlavik; each one is
                // reloaded inside the loop.
                List<IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Lanlavik> List_Lanlavik = oDirs21Functions.Get_Dirs21Liste(sHotelId);
                List<KontingentDaten> List_KontingentDaten = oKontingentDatenFunctions.Get_KontingentListe(sHotelId);
                List<Kategorie> List_Kategorie = oKategorieFunctions.Get_Kategorieliste(sHotelId, false, "");
                List<HpVpZuschlagDaten> List_HpVpZuschlag = oHpVpZuschlagDatenFunctions.Get_HpVpZuschlaege(sHotelId);
                List<ArrangementDaten> List_Arrangement = oArrangementDatenFunctions.Get_Arrangementliste(sHotelId);
                // The per-year lists below start empty and are filled inside the year loop of each
                // qualifying entry, so they grow by one item per year for every such entry; the
                // later lookups by iJahr take the first match.
                List<IxneDex.BusinessLayer.Admin.Preise.Preisliste> List_Preisliste = new List<IxneDex.BusinessLayer.Admin.Preise.Preisliste>();
                List<Anreisetage> List_Anreisetage = new List<Anreisetage>();
                List<Abreisetage> List_Abreisetage = new List<Abreisetage>();
                List<Mindestaufenthalt> List_Mindestaufenthalt = new List<Mindestaufenthalt>();
                List<IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.Preisliste> List_PreislisteZuschlag = new List<IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.Preisliste>();
                List<KontingentVerfuegbarkeitListe> List_KontingentVerfuegbarkeitListe = new List<KontingentVerfuegbarkeitListe>();
                // Keeps only active contingents whose sVerfallsdatum is today or later; the i--
                // after each RemoveAt makes the next pass read the item that moved into the freed
                // index. A string Convert.ToDateTime cannot parse throws and ends the method
                // through the catch block.
                for (int i = 0; i < List_KontingentDaten.Count; i++)
                {
                    if (List_KontingentDaten[i].bAktiv == true)
                    {
                        // A null string converts to DateTime.MinValue, so a contingent without an
                        // expiry date is removed here.
                        if (Convert.ToDateTime(List_KontingentDaten[i].sVerfallsdatum).Date < DateTime.Now.Date)
                        {
                            List_KontingentDaten.RemoveAt(i);
                            i--;
                        }
                    }
                    else
                    {
                        List_KontingentDaten.RemoveAt(i);
                        i--;
                    }
                }
                // The contingent filtering above runs even when this check fails; only the sending
                // is skipped.
                if (oFunctions.Check_HotelId(sHotelId) == true)
                {
                    if (List_Lanlavik != null)
                    {
                        for (int j = 0; j < List_Lanlavik.Count; j++)
                        {
                            // Each list entry is reloaded in full through its sHotelIdLanlavik. An
                            // entry for which null comes back is skipped.
                            IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Lanlavik oLanlavik = oDirs21Functions.Get_Lanlavik(sHotelId, sUser, List_Lanlavik[j].sHotelIdLanlavik);
                            if (oLanlavik != null)
                            {
                                // Inactive entries are skipped without any request.
                                if (oLanlavik.bAktiv == true)
                                {
                                    // An entry needs at least one of these flags to get any data;
                                    // bKinderpreise is not part of this test, so an entry whose
                                    // only flag is bKinderpreise sends nothing.
                                    if (oLanlavik.bPreise == true || oLanlavik.bVerfuegbarkeiten == true || oLanlavik.bMindestaufenthalt == true || oLanlavik.bAnreise == true || oLanlavik.bAbreise == true || oLanlavik.bArrangement == true)
                                    {
                                        // Covers the current year and the next two, the same three
                                        // years each block below walks.
                                        for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                                        {
                                            List_Preisliste.Add(oPreiseFunctions.Get_Preiseliste(sHotelId, sUser, iJahr));
                                            List_Anreisetage.Add(oAnreisetageFunctions.Get_Anreisetage(iJahr, sHotelId, sUser));
                                            List_Abreisetage.Add(oAbreisetageFunctions.Get_Abreisetage(iJahr, sHotelId, sUser));
                                            List_Mindestaufenthalt.Add(oMindestaufenthaltFunctions.Get_Mindestaufenthalt(sHotelId, "Connect", iJahr));
                                            List_PreislisteZuschlag.Add(oHpVpZuschlagPreiseFunctions.Get_Preisliste(sHotelId, sUser, iJahr));

                                            // Contingent availability is fetched per contingent
                                            // and month: with two contingents that is 2 × 12 = 24
                                            // calls per year, 72 over the three years, repeated
                                            // for every qualifying entry.
                                            for (int iKontingent = 0; iKontingent < List_KontingentDaten.Count; iKontingent++)
                                            {
                                                for (int iMonat = 1; iMonat <= 12; iMonat++)
                                                {
                                                    List_KontingentVerfuegbarkeitListe.Add(oKontingentVerfuegbarkeitFunctions.Get_KontingentVerfuegbarkeitListe(sHotelId, sUser, List_KontingentDaten[iKontingent].Id, iJahr, iMonat));
                                                }
                                            }
                                        }

                                        // Package data is only loaded when the entry sends
                                        // packages.
                                        if (oLanlavik.bArrangement == true && List_Arrangement != null)
                                        {
                                            for (int iArrangement = 0; iArrangement < List_Arrangement.Count; iArrangement++)
                                            {
                                                if (List_Arrangement[iArrangement].bAktiv == true)
                                                {
                                                    // Replaces the list item with the fully loaded
                                                    // package, so later entries and
                                                    // Get_ArrangementPreise see the reloaded object.
                                                    List_Arrangement[iArrangement] = oArrangementDatenFunctions.Get_Arrangement(List_Arrangement[iArrangement].Id, "", sHotelId, sUser);
                                                    List_ArrangementPreislisten.Add(new ArrangementPreislisten
                                                    {
                                                        ArrangementId = List_Arrangement[iArrangement].Id,
                                                        Preisliste = oArrangementPreiseFunctions.Get_Preisliste(sHotelId, sUser, List_Arrangement[iArrangement].Id)
                                                    });
                                                }
                                            }
                                        }

                                        // Every category is handled on its own and gets its own
                                        // requests for each year and block.
                                        for (int iKategorie = 0; iKategorie < List_Kategorie.Count; iKategorie++)
                                        {
                                            // When the value returned equals the category's own
                                            // sMapping the category is skipped, so only categories
                                            // with a separate Lanlavik id are sent.
                                            string sKategorie_Id = oFunctions.Get_MappingSystem(sHotelId, List_Kategorie[iKategorie].Id, List_Kategorie[iKategorie].sMapping, "LANLAVIK", "KATEGORIE_ID", oLanlavik.Id.ToString());
                                            if (sKategorie_Id != List_Kategorie[iKategorie].sMapping)
                                            {
                                                // Stays 0 when the entry has no availability list or
                                                // no item for this category; otherwise the first
                                                // item whose KId matches the category is used.
                                                int iVerfuegbarkeit = 0;
                                                if (oLanlavik.List_Verfuegbarkeiten != null)
                                                {
                                                    Verfuegbarkeit oVerfuegbarkeit = oLanlavik.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                                    if (oVerfuegbarkeit != null)
                                                    {
                                                        iVerfuegbarkeit = oVerfuegbarkeit.iVerfuegbarkeit;
                                                    }
                                                }

                                                #region arrangements
                                                // Package block: one request per year for this
                                                // category, carrying per-day package rates.
                                                if (oLanlavik.bArrangement == true)
                                                {
                                                    #region UpdateRequestDaten
                                                    for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                                                    {
                                                        #region allgemein
                                                        // Request header for this year: creation time and
                                                        // the property id converted from sHotelIdLanlavik.
                                                        UpdateRequest.Daten oDaten = new UpdateRequest.Daten { sDateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"), lPropertyId = oFunctions.Get_Long(oLanlavik.sHotelIdLanlavik) };
                                                        // The product id sent is the mapped category id, not
                                                        // the internal one.
                                                        UpdateRequest.ProductUpdate oProductUpdate = new UpdateRequest.ProductUpdate { lId = oFunctions.Get_Long(sKategorie_Id) };
                                                        UpdateRequest.DateRange oDateRange = new UpdateRequest.DateRange();
                                                        // The current year starts today, later years start
                                                        // on 1 January, so past days of the current year are
                                                        // not sent.
                                                        DateTime dDatum = DateTime.Now;
                                                        if (iJahr != DateTime.Now.Year)
                                                        {
                                                            dDatum = new DateTime(iJahr, 1, 1);
                                                        }
                                                        // Dropping the time part matters: the loop below
                                                        // compares dDatum with dStart and with 31 December
                                                        // by exact equality, which only matches at midnight.
                                                        DateTime dStart = dDatum.Date;

                                                        IxneDex.BusinessLayer.Admin.Preise.Preisliste oPreisliste = null;
                                                        Anreisetage oAnreisetage = null;
                                                        Abreisetage oAbreisetage = null;

                                                        // Picks this year's price, arrival and departure
                                                        // data; the variables stay null when no item has
                                                        // this year.
                                                        if (List_Preisliste != null)
                                                        {
                                                            oPreisliste = List_Preisliste.FirstOrDefault(x => x.iJahr == iJahr);
                                                        }
                                                        if (List_Anreisetage != null)
                                                        {
                                                            oAnreisetage = List_Anreisetage.FirstOrDefault(x => x.iJahr == iJahr);
                                                        }
                                                        if (List_Abreisetage != null)
                                                        {
                                                            oAbreisetage = List_Abreisetage.FirstOrDefault(x => x.iJahr == iJahr);
                                                        }
                                                        #endregion

                                                        #region datumsschleife
                                                        // Resets dDatum to midnight, even for the current
                                                        // year where it held the current time.
                                                        dDatum = dStart;
                                                        // Walks each day through 31 December inclusive.
                                                        while (dDatum.Date <= new DateTime(iJahr, 12, 31).Date)
                                                        {
                                                            // A fresh range per day, with an empty package rate
                                                            // list that Get_ArrangementPreise fills.
                                                            UpdateRequest.DateRange oDateRangeActual = new UpdateRequest.DateRange { List_RateUpdateArrangement = new List<UpdateRequest.RateUpdateArrangement>() };

                                                            #region availability
                                                            if (oLanlavik.bVerfuegbarkeiten == true)
                                                            {
                                                                oDateRangeActual.Availability = new UpdateRequest.Availability();
                                                                // Availability is only filled when the entry sends
                                                                // availabilities; it works from the price list, the
                                                                // category's fallback count iVerfuegbarkeit and the
                                                                // filtered contingents.
                                                                Get_Verfuegbarkeit(ref oDateRangeActual, oPreisliste, List_Kategorie[iKategorie].Id, dDatum, sHotelId, iVerfuegbarkeit, List_KontingentDaten, List_KontingentVerfuegbarkeitListe);
                                                            }
                                                            #endregion

                                                            #region availability_flags
                                                            // In this block arrival and departure default to "0"
                                                            // and become "1" only when the entry's flag is set
                                                            // and the helper returns true for this day.
                                                            string sArrival = "0";
                                                            string sDeparture = "0";
                                                            // Each day's range starts and ends on that day;
                                                            // merging below stretches sEnd.
                                                            oDateRangeActual.sStart = dDatum.ToString("yyyy-MM-ddTHH:mm:ss");
                                                            oDateRangeActual.sEnd = dDatum.ToString("yyyy-MM-ddTHH:mm:ss");

                                                            if (oLanlavik.bAnreise == true && Get_Anreisetage(oAnreisetage, List_Kategorie[iKategorie].Id, dDatum, sHotelId) == true)
                                                            {
                                                                sArrival = "1";
                                                            }
                                                            if (oLanlavik.bAbreise == true && Get_Abreisetage(oAbreisetage, List_Kategorie[iKategorie].Id, dDatum, sHotelId) == true)
                                                            {
                                                                sDeparture = "1";
                                                            }
                                                            #endregion

                                                            #region preise
                                                            // Called for every day, whatever the other flags
                                                            // are; it receives the arrival and departure flags
                                                            // to use in the package rates.
                                                            Get_ArrangementPreise(ref oDateRangeActual, List_Arrangement, List_ArrangementPreislisten, List_Kategorie[iKategorie].Id, dDatum, List_Kategorie[iKategorie].iMin, List_Kategorie[iKategorie].iMax, sHotelId, sArrival, sDeparture, oLanlavik);
                                                            #endregion

                                                            #region datumsbereich
                                                            // Merges days into ranges. Example: days D, D+1, D+2
                                                            // judged equal by Check_Daten and D+3 not: on D the
                                                            // range is opened, on D+1 and D+2 its sEnd is moved
                                                            // on, on D+3 the D to D+2 range is added and D+3
                                                            // becomes the open range.
                                                            if (dDatum == dStart)
                                                            {
                                                                oDateRange = oDateRangeActual;
                                                            }
                                                            else if (dDatum == new DateTime(iJahr, 12, 31))
                                                            {
                                                                // On 31 December the open range is closed out:
                                                                // extended and added when Check_Daten returns true,
                                                                // otherwise added together with the last day's own
                                                                // range.
                                                                if (Check_Daten(sHotelId, oDateRange, oDateRangeActual) == true)
                                                                {
                                                                    oDateRange.sEnd = dDatum.ToString("yyyy-MM-ddTHH:mm:ss");
                                                                    oProductUpdate.List_DateRange.Add(oDateRange);
                                                                }
                                                                else
                                                                {
                                                                    oProductUpdate.List_DateRange.Add(oDateRange);
                                                                    oProductUpdate.List_DateRange.Add(oDateRangeActual);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                if (Check_Daten(sHotelId, oDateRange, oDateRangeActual) == true)
                                                                {
                                                                    oDateRange.sEnd = dDatum.ToString("yyyy-MM-ddTHH:mm:ss");
                                                                }
                                                                else
                                                                {
                                                                    oProductUpdate.List_DateRange.Add(oDateRange);
                                                                    oDateRange = oDateRangeActual;
                                                                }
                                                            }
                                                            #endregion
                                                            dDatum = dDatum.AddDays(1);
                                                        }
                                                        #endregion

                                                        #region request
                                                        // One product update per request, holding all ranges
                                                        // of this category and year.
                                                        oDaten.List_ProductUpdate.Add(oProductUpdate);
                                                        XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                                                        ns.Add("xsd", "http://www.w3.org/2001/XMLSchema");
                                                        ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                                                        XmlSerializer oSerializer = new XmlSerializer(typeof(UpdateRequest.Daten));
                                                        // Serializes with the xsd and xsi prefixes declared
                                                        // above and the UTF-16 encoding name.
                                                        string sXmlRequest = oFunctions.Get_ResponseXml(oSerializer, oDaten, ns, "UTF-16");
                                                        // The request is logged before sending, so it is
                                                        // kept even when sending fails.
                                                        oFunctions.Write_ProtokollWebservice("Connect", sXmlRequest, "UpdateRequest", "https://v3.pms.lanlavik.de/api/default/update Request", sHotelId, "Lanlavik");
                                                        // The provider credentials come from fields of
                                                        // Common and are sent as request headers.
                                                        NameValueCollection reqHeaders = new NameValueCollection { { "provider_name", Common.sSystemDirs21Benutzername }, { "provider_password", Common.sSystemDirs21Passwort } };
                                                        string result = oFunctions.Send_Request("https://v3.pms.lanlavik.de/api/default/update", sXmlRequest, "", "", "text/xml", false, reqHeaders, "POST");
                                                        if (!string.IsNullOrWhiteSpace(result))
                                                        {
                                                            // A non-blank response counts as failed when it
                                                            // lacks SUCCESS or contains ERROR, compared in upper
                                                            // case; a blank response sends no email.
                                                            if (result.ToUpper().Contains("SUCCESS") == false || result.ToUpper().Contains("ERROR") == true)
                                                            {
                                                                oFunctions.Write_EmailFehlerConnectFuerSupport(sHotelId, sXmlRequest, result, "Lanlavik");
                                                            }
                                                        }
                                                        // The response is logged in every case, also when it
                                                        // is blank.
                                                        oFunctions.Write_ProtokollWebservice("Connect", result, "UpdateRequest", "https://v3.pms.lanlavik.de/api/default/update Response", sHotelId, "Lanlavik");
                                                        #endregion
                                                    }
                                                    #endregion
                                                }
                                                #endregion

                                                #region rooms
                                                // Room block: unlike the package block this one also
                                                // runs for bKinderpreise and sends regular and child
                                                // prices, flags and minimum stays.
                                                if (oLanlavik.bPreise == true ||
                                                    oLanlavik.bKinderpreise == true ||
                                                    oLanlavik.bVerfuegbarkeiten == true ||
                                                    oLanlavik.bAnreise == true ||
                                                    oLanlavik.bAbreise == true ||
                                                    oLanlavik.bMindestaufenthalt == true)
                                                {
                                                    #region UpdateRequestDaten
                                                    // Same three-year walk and range merging as the
                                                    // package block, with minimum-stay and surcharge
                                                    // data added.
                                                    for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                                                    {
                                                        #region allgemein
                                                        UpdateRequest.Daten oDaten = new UpdateRequest.Daten { sDateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"), lPropertyId = oFunctions.Get_Long(oLanlavik.sHotelIdLanlavik) };
                                                        UpdateRequest.ProductUpdate oProductUpdate = new UpdateRequest.ProductUpdate { lId = oFunctions.Get_Long(sKategorie_Id) };
                                                        UpdateRequest.DateRange oDateRange = new UpdateRequest.DateRange();
                                                        DateTime dDatum = DateTime.Now;
                                                        if (iJahr != DateTime.Now.Year)
                                                        {
                                                            dDatum = new DateTime(iJahr, 1, 1);
                                                        }
                                                        DateTime dStart = dDatum.Date;

                                                        IxneDex.BusinessLayer.Admin.Preise.Preisliste oPreisliste = null;
                                                        Anreisetage oAnreisetage = null;
                                                        Abreisetage oAbreisetage = null;
                                                        // Minimum-stay and surcharge data are looked up by
                                                        // year like the others and stay null when missing.
                                                        Mindestaufenthalt oMindestaufenthalt = null;
                                                        IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.Preisliste oPreislisteZuschlag = null;

                                                        if (List_Preisliste != null)
                                                        {
                                                            oPreisliste = List_Preisliste.FirstOrDefault(x => x.iJahr == iJahr);
                                                        }
                                                        if (List_Anreisetage != null)
                                                        {
                                                            oAnreisetage = List_Anreisetage.FirstOrDefault(x => x.iJahr == iJahr);
                                                        }
                                                        if (List_Abreisetage != null)
                                                        {
                                                            oAbreisetage = List_Abreisetage.FirstOrDefault(x => x.iJahr == iJahr);
                                                        }
                                                        if (List_Mindestaufenthalt != null)
                                                        {
                                                            oMindestaufenthalt = List_Mindestaufenthalt.FirstOrDefault(x => x.iJahr == iJahr);
                                                        }
                                                        if (List_PreislisteZuschlag != null)
                                                        {
                                                            oPreislisteZuschlag = List_PreislisteZuschlag.FirstOrDefault(x => x.iJahr == iJahr);
                                                        }
                                                        #endregion

                                                        #region datumsschleife
                                                        dDatum = dStart;
                                                        while (dDatum.Date <= new DateTime(iJahr, 12, 31).Date)
                                                        {
                                                            // No rate list is created here; it is only set below
                                                            // when a price-related flag is on.
                                                            UpdateRequest.DateRange oDateRangeActual = new UpdateRequest.DateRange();

                                                            #region availability
                                                            if (oLanlavik.bVerfuegbarkeiten == true)
                                                            {
                                                                oDateRangeActual.Availability = new UpdateRequest.Availability();
                                                                Get_Verfuegbarkeit(ref oDateRangeActual, oPreisliste, List_Kategorie[iKategorie].Id, dDatum, sHotelId, iVerfuegbarkeit, List_KontingentDaten, List_KontingentVerfuegbarkeitListe);
                                                            }
                                                            #endregion

                                                            #region availability_flags
                                                            // In this block the flags default to an empty string
                                                            // rather than "0", so "1" is the only value set.
                                                            string sArrival = "";
                                                            string sDeparture = "";
                                                            string sMinimumStay = "";
                                                            oDateRangeActual.sStart = dDatum.ToString("yyyy-MM-ddTHH:mm:ss");
                                                            oDateRangeActual.sEnd = dDatum.ToString("yyyy-MM-ddTHH:mm:ss");

                                                            if (oLanlavik.bAnreise == true && Get_Anreisetage(oAnreisetage, List_Kategorie[iKategorie].Id, dDatum, sHotelId) == true)
                                                            {
                                                                sArrival = "1";
                                                            }
                                                            if (oLanlavik.bAbreise == true && Get_Abreisetage(oAbreisetage, List_Kategorie[iKategorie].Id, dDatum, sHotelId) == true)
                                                            {
                                                                sDeparture = "1";
                                                            }
                                                            if (oLanlavik.bMindestaufenthalt == true)
                                                            {
                                                                // The day's minimum stay as a number, sent as text;
                                                                // it stays empty when the entry does not send
                                                                // minimum stays.
                                                                int iMindestaufenthalt = Get_Mindestaufenthalt(oMindestaufenthalt, List_Kategorie[iKategorie].Id, dDatum, sHotelId);
                                                                sMinimumStay = iMindestaufenthalt.ToString();
                                                            }
                                                            #endregion

                                                            #region preise
                                                            // Without any of these flags List_RateUpdate stays
                                                            // null, so an entry with only bVerfuegbarkeiten
                                                            // sends availability ranges without rates.
                                                            if (oLanlavik.bPreise == true || oLanlavik.bKinderpreise == true || oLanlavik.bAnreise == true || oLanlavik.bAbreise == true || oLanlavik.bMindestaufenthalt == true)
                                                            {
                                                                oDateRangeActual.List_RateUpdate = new List<UpdateRequest.RateUpdate>();
                                                                if (oLanlavik.bPreise == true)
                                                                {
                                                                    // Regular prices also receive the minimum stay,
                                                                    // arrival and departure flags and the surcharge data
                                                                    // for this year.
                                                                    Get_Preis(ref oDateRangeActual, oPreisliste, List_Kategorie[iKategorie].Id, dDatum, List_Kategorie[iKategorie].iMin, List_Kategorie[iKategorie].iMax, sHotelId, sMinimumStay.ToString(), sArrival, sDeparture, oLanlavik.bPreise, oLanlavik, List_HpVpZuschlag, oPreislisteZuschlag);
                                                                }
                                                                if (oLanlavik.bKinderpreise == true)
                                                                {
                                                                    // Child prices use the same inputs as Get_Preis plus
                                                                    // the category's iMin and iMax.
                                                                    Get_Kinderpreis(ref oDateRangeActual, oPreisliste, List_Kategorie[iKategorie].Id, dDatum, sHotelId, sMinimumStay.ToString(), sArrival, sDeparture, oLanlavik.bKinderpreise, oLanlavik, List_HpVpZuschlag, oPreislisteZuschlag, List_Kategorie[iKategorie].iMin, List_Kategorie[iKategorie].iMax);
                                                                }
                                                            }
                                                            #endregion

                                                            #region datumsbereich
                                                            // Same merging rules as in the package block: the
                                                            // open range is extended while Check_Daten returns
                                                            // true and closed on 31 December.
                                                            if (dDatum == dStart)
                                                            {
                                                                oDateRange = oDateRangeActual;
                                                            }
                                                            else if (dDatum == new DateTime(iJahr, 12, 31))
                                                            {
                                                                if (Check_Daten(sHotelId, oDateRange, oDateRangeActual) == true)
                                                                {
                                                                    oDateRange.sEnd = dDatum.ToString("yyyy-MM-ddTHH:mm:ss");
                                                                    oProductUpdate.List_DateRange.Add(oDateRange);
                                                                }
                                                                else
                                                                {
                                                                    oProductUpdate.List_DateRange.Add(oDateRange);
                                                                    oProductUpdate.List_DateRange.Add(oDateRangeActual);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                if (Check_Daten(sHotelId, oDateRange, oDateRangeActual) == true)
                                                                {
                                                                    oDateRange.sEnd = dDatum.ToString("yyyy-MM-ddTHH:mm:ss");
                                                                }
                                                                else
                                                                {
                                                                    oProductUpdate.List_DateRange.Add(oDateRange);
                                                                    oDateRange = oDateRangeActual;
                                                                }
                                                            }
                                                            #endregion
                                                            dDatum = dDatum.AddDays(1);
                                                        }
                                                        #endregion

                                                        #region request
                                                        // Serialized, logged, sent and checked the same way
                                                        // as the package request.
                                                        oDaten.List_ProductUpdate.Add(oProductUpdate);
                                                        XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                                                        ns.Add("xsd", "http://www.w3.org/2001/XMLSchema");
                                                        ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                                                        XmlSerializer oSerializer = new XmlSerializer(typeof(UpdateRequest.Daten));
                                                        string sXmlRequest = oFunctions.Get_ResponseXml(oSerializer, oDaten, ns, "UTF-16");
                                                        oFunctions.Write_ProtokollWebservice("Connect", sXmlRequest, "UpdateRequest", "https://v3.pms.lanlavik.de/api/default/update Request", sHotelId, "Lanlavik");
                                                        NameValueCollection reqHeaders = new NameValueCollection { { "provider_name", Common.sSystemDirs21Benutzername }, { "provider_password", Common.sSystemDirs21Passwort } };
                                                        string result = oFunctions.Send_Request("https://v3.pms.lanlavik.de/api/default/update", sXmlRequest, "", "", "text/xml", false, reqHeaders, "POST");
                                                        if (!string.IsNullOrWhiteSpace(result))
                                                        {
                                                            if (result.ToUpper().Contains("SUCCESS") == false || result.ToUpper().Contains("ERROR") == true)
                                                            {
                                                                oFunctions.Write_EmailFehlerConnectFuerSupport(sHotelId, sXmlRequest, result, "Lanlavik");
                                                            }
                                                        }
                                                        oFunctions.Write_ProtokollWebservice("Connect", result, "UpdateRequest", "https://v3.pms.lanlavik.de/api/default/update Response", sHotelId, "Lanlavik");
                                                        #endregion
                                                    }
                                                    #endregion
                                                }
                                                #endregion
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The error is written both to the error log and as an email, with the class and
                // method name taken at runtime.
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                oFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }
        }
    }
}
