/*
 * Sends changed minimum-stay values from a change table to HRS as rate save requests for the
 * hotel's tradeshow, hot deal and season rates. Send_MindestaufenthaltAenderung loads the hotel's
 * HRS settings and its year-independent lookup data once, then logs into HRS. It walks the change
 * rows and reloads year-bound price, surcharge and arrival-day data whenever the row year changes.
 * For each usable row it derives the stay date, occupancy, price and a contingent share per rate,
 * and collects the requests in three lists. The lists go to Check_Listen only after all rows are
 * processed, then the session is closed with Logout; errors are written to the error protocol and
 * error mail.
 */
using IxneDex.BusinessLayer.WebReferences.WebService_HRS;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace IxneDex.BusinessLayer.Connect.Portal.HRS
{
    public partial class PreiseVerfuegbarkeitenFunctions
    {
        /// <summary>
        /// Each row of DataTable_Temp is read through the columns HRS, JAHR, TAG, KATEGORIE_ID and
        /// WERT_NEU. WERT_NEU holds the new minimum stay and TAG the day number within JAHR. The
        /// method returns nothing; results show up only through Update_AenderungenSchnittstelle,
        /// the protocol writers and Check_Listen.
        /// </summary>
        public void Send_MindestaufenthaltAenderung(DataTable DataTable_Temp, string sHotelId, string sUser)
        {
            // Helper for null checks, mapping lookups, protocol writing and status updates of the
            // change table; it is created before the try block, so the catch block can still log
            // through it.
            Functions Functions_Temp = new Functions();
            // Builds every rate save request in the row loop and afterwards hands the three
            // collected lists to Check_Listen.
            HRSHSVRateSaveRequestFunctions HRSHSVRateSaveRequestFunctions_Temp = new HRSHSVRateSaveRequestFunctions();
            HRSHSVCategoryAvailabilitySaveRequestFunctions HRSHSVCategoryAvailabilitySaveRequestFunctions_Temp = new HRSHSVCategoryAvailabilitySaveRequestFunctions();
            // Used once, right after a successful login, to run Check_Raten for the hotel type and
            // session.
            HRSHSVGroupsRequestFunctions HRSHSVGroupsRequestFunctions_Temp = new HRSHSVGroupsRequestFunctions();

            try
            {
                // The HRS settings loaded with this (active flag, HRS hotel id, rate percentages,
                // hotel type, held-back availabilities) drive every later decision in the method.
                Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRSFunctions HRSFunktions_Temp = new Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRSFunctions();
                Admin.Konfiguration.KategorieFunctions KategorieFunctions_Temp = new Admin.Konfiguration.KategorieFunctions();
                Admin.Preise.PreiseFunctions Functions_Preise = new Admin.Preise.PreiseFunctions();
                Admin.Zusatzoptionen.AnreisetageFunctions AnreisetageFunctions_Temp = new Admin.Zusatzoptionen.AnreisetageFunctions();
                Admin.Rabatte.HotDealFunctions HotDealFunctions_Temp = new Admin.Rabatte.HotDealFunctions();
                Admin.Zusatzoptionen.BuchungsgarantieFunctions BuchungsgarantieFunc_Temp = new Admin.Zusatzoptionen.BuchungsgarantieFunctions();
                Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions_Temp = new Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDatenFunctions();
                Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagPreiseFunctions HpVpZuschlagPreiseFunctions_Temp = new Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagPreiseFunctions();
                Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRS HRS_Temp = HRSFunktions_Temp.Get_HRS(sHotelId, sUser);

                // Categories, cancellation deadlines, surcharge data and booking guarantees do not
                // depend on the row year, so they are loaded once per call rather than per row.
                List<Admin.Konfiguration.Kategorie> List_Kategorien = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                List<Admin.Zusatzoptionen.Stornofrist> List_Stornofristen = Get_StornofristListe(sHotelId);
                // Arrival-day rules for the year before, the year of and the year after the
                // current row; they start empty and are replaced in the year-change block of the
                // loop.
                Admin.Zusatzoptionen.Anreisetage Anreisetage_Vorjahr = new Admin.Zusatzoptionen.Anreisetage();
                Admin.Zusatzoptionen.Anreisetage Anreisetage_Jahr = new Admin.Zusatzoptionen.Anreisetage();
                Admin.Zusatzoptionen.Anreisetage Anreisetage_Jahrnach = new Admin.Zusatzoptionen.Anreisetage();
                // Replaced per year inside the loop; these empty instances only exist until the
                // first row with HRS false sets the year.
                Admin.Preise.Preisliste Preisliste_Connect = new Admin.Preise.Preisliste();
                Admin.Zusatzoptionen.HpVpZuschlag.Preisliste Preisliste_HpVpZuschlag = new Admin.Zusatzoptionen.HpVpZuschlag.Preisliste();
                List<Admin.Zusatzoptionen.Buchungsgarantie> List_BuchungsgarantieDaten = new List<Admin.Zusatzoptionen.Buchungsgarantie>();
                List<Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDaten> List_HpVpZuschlaege = HpVpZuschlagDatenFunctions_Temp.Get_HpVpZuschlaege(sHotelId);
                // Booking guarantees are loaded for the current calendar year and the next two, so
                // the list holds three entries in that order, whatever year the rows carry.
                List_BuchungsgarantieDaten.Add(BuchungsgarantieFunc_Temp.Get_Buchungsgarantie(DateTime.Now.Year, sHotelId, "Connect"));
                List_BuchungsgarantieDaten.Add(BuchungsgarantieFunc_Temp.Get_Buchungsgarantie(DateTime.Now.Year + 1, sHotelId, "Connect"));
                List_BuchungsgarantieDaten.Add(BuchungsgarantieFunc_Temp.Get_Buchungsgarantie(DateTime.Now.Year + 2, sHotelId, "Connect"));
                // Passed to every Get_Preis call, so the price calculation can take the hotline V4
                // setting into account.
                bool blHotelHotlineV4 = Functions_Temp.Check_HotlineV4Aktiv(sHotelId);

                // Unless the hotel id passes Check_HotelId and HRS is active for the hotel, no
                // session is opened, nothing is sent and the method ends without logging.
                if (Functions_Temp.Check_HotelId(sHotelId) && HRS_Temp.bAktiv) 
                {
                    HRSHSVLoginRequestFunctions HRSHSVLoginRequestFunctions_Temp = new HRSHSVLoginRequestFunctions();
                    HRSHSVLogoutRequestFunctions HRSHSVLogoutRequestFunctions_Temp = new HRSHSVLogoutRequestFunctions();
                    string sHrsSessionReturnError = "";
                    // Login returns the session token and fills sHrsSessionReturnError by
                    // reference; an empty token means the login failed.
                    string sHrsSession = HRSHSVLoginRequestFunctions_Temp.Login(ref sHrsSessionReturnError, HRS_Temp.sHotelIdHrs, sHotelId);
                    if (sHrsSession == "")
                    {
                        // Only this error text, compared case-insensitively through ToUpper, leads
                        // to marking the change table before returning; other login errors leave
                        // the table untouched.
                        if (sHrsSessionReturnError.ToUpper().Contains("THE GIVEN HOTEL IS NOT ACTIVATED DUE TO GIVEN CHANNEL MANAGER"))
                        {
                            // Passes the whole change table with status 0, so its rows are marked
                            // for HRS before the method returns.
                            Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "HRS", 0);
                        }
                        // Every login failure, the deactivated-hotel case included, is logged and
                        // ends the method without building any requests.
                        Functions_Temp.Write_SchnittstelleAblaufProtokoll("Fehler beim Login (keine Session von Hrs erhalten) ", "ConnectHrs");
                        return;
                    }
                    
                    // Runs with the fresh session before any request is built.
                    HRSHSVGroupsRequestFunctions_Temp.Check_Raten(sHotelId, HRS_Temp.enumHoteltyp, sHrsSession);
                    Guid guid_Einstellungen;
                    Guid guid_Einstellungen2;
                    Guid guid_Einstellungen3;
                    // Looks up the setting ids mapped to HRS for single, double and extraBed1; the
                    // single and double ids select the hot deals that Get_HotDealListeHrs returns.
                    guid_Einstellungen = Functions_Temp.Get_EinstellungIdZumMapping(sHotelId, "single", "HRS", "KATEGORIE_ID", HRS_Temp.Id.ToString(), "");
                    guid_Einstellungen2 = Functions_Temp.Get_EinstellungIdZumMapping(sHotelId, "double", "HRS", "KATEGORIE_ID", HRS_Temp.Id.ToString(), "");
                    guid_Einstellungen3 = Functions_Temp.Get_EinstellungIdZumMapping(sHotelId, "extraBed1", "HRS", "KATEGORIE_ID", HRS_Temp.Id.ToString(), "");

                    // Loaded once per call; inside the row loop each listed hot deal is loaded
                    // again in full through Get_HotDeal.
                    Admin.Rabatte.HotDealListe HotDealListe_Temp = HotDealFunctions_Temp.Get_HotDealListeHrs(sHotelId, guid_Einstellungen, guid_Einstellungen2);
                    

                    // Year of the cached year data; starting at 0 makes the first processed row
                    // trigger a load.
                    int iJahrAlt = 0;
                    // Requests are collected instead of being sent per row: hot deal requests go
                    // to HRSInputList, tradeshow requests to HRSInputListTradeShowRate and season
                    // availability requests to HRSInputListSeasonAvailability.
                    List<HRSHSVRateSaveRequest> HRSInputList = new List<HRSHSVRateSaveRequest>();
                    List<HRSHSVRateSaveRequest> HRSInputListTradeShowRate = new List<HRSHSVRateSaveRequest>();
                    List<HRSHSVRateSaveRequest> HRSInputListSeasonAvailability = new List<HRSHSVRateSaveRequest>();
                    for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        // Rows already flagged as sent to HRS are skipped.
                        if (!Convert.ToBoolean(DataTable_Temp.Rows[i]["HRS"]))
                        {
                            int iJahrNeu = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT"));
                            // Year data is reloaded only when the year differs from that of the
                            // previous processed row, so consecutive rows of one year share a
                            // single load, while rows alternating between years reload every time.
                            if (iJahrAlt != iJahrNeu)
                            {
                                Preisliste_Connect = Functions_Preise.Get_Preiseliste(sHotelId, sUser, iJahrNeu);
                                // Arrival days of the neighbouring years are fetched too, because
                                // every request receives all three sets.
                                Anreisetage_Vorjahr = AnreisetageFunctions_Temp.Get_Anreisetage(iJahrNeu - 1, sHotelId, "Connect");
                                Anreisetage_Jahr = AnreisetageFunctions_Temp.Get_Anreisetage(iJahrNeu, sHotelId, "Connect");
                                Anreisetage_Jahrnach = AnreisetageFunctions_Temp.Get_Anreisetage(iJahrNeu + 1, sHotelId, "Connect");
                                // Surcharge prices of the row's year, used together with
                                // List_HpVpZuschlaege by every Get_Preis call.
                                Preisliste_HpVpZuschlag = HpVpZuschlagPreiseFunctions_Temp.Get_Preisliste(sHotelId, "Connect", iJahrNeu);
                                iJahrAlt = iJahrNeu;
                            }
                            // A row whose KATEGORIE_ID matches no category of the hotel is skipped
                            // without being marked.
                            Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorien.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));

                            if (Kategorie_Temp != null)
                            {
                                // When Get_Preiseliste returns null for the year, the row is
                                // skipped; a list without L_P is handled by the else branch
                                // further down.
                                if (Preisliste_Connect != null)
                                {
                                    // Availability held back for this category in the HRS
                                    // settings; it is subtracted from the day's availability
                                    // before the contingent is split, and stays 0 when no entry
                                    // exists.
                                    int iKontigent = 0;
                                    if (HRS_Temp.List_Verfuegbarkeiten != null)
                                    {
                                        // Matched by category id; with several entries for one
                                        // category, the first one wins.
                                        global::IxneDex.BusinessLayer.Verfuegbarkeit Verfuegbarkeit_HRS_Rate = HRS_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                        if (Verfuegbarkeit_HRS_Rate != null)
                                        {
                                            iKontigent = Verfuegbarkeit_HRS_Rate.iVerfuegbarkeit;
                                        }
                                    }

                                    if (Preisliste_Connect.L_P != null)
                                    {
                                        // Resolves the HRS mapping of this category; the mapping
                                        // text decides the occupancy of the requests.
                                        string sBelegung = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "HRS", "KATEGORIE_ID", HRS_Temp.Id.ToString());
                                        // A blank mapping, or one equal to the category's own
                                        // sMapping, counts as not mapped, and the row yields no
                                        // request.
                                        if (!String.IsNullOrWhiteSpace(sBelegung) && sBelegung != Kategorie_Temp.sMapping)
                                        {
                                            // Only SINGLE and DOUBLE mappings, in any case and
                                            // with surrounding spaces ignored, lead to requests.
                                            if (sBelegung.Trim().ToUpper() == "SINGLE" || sBelegung.Trim().ToUpper() == "DOUBLE")
                                            {
                                                // Board type for the year, passed unchanged to every
                                                // request built from this row.
                                                string sVerpflegung = Get_Verpflegung(HRS_Temp, iJahrNeu, sHotelId);
                                                // Starts from the category's standard occupancy
                                                // capped at 2; the switch then overrides both
                                                // bounds, so SINGLE gives the range 1 to 1 and
                                                // DOUBLE gives 2 to 2.
                                                int iBelegungVon = Kategorie_Temp.iStd;
                                                int iBelegungBis = Kategorie_Temp.iStd;
                                                if (iBelegungVon > 2)
                                                {
                                                    iBelegungVon = 2;
                                                }
                                                if (iBelegungBis > 2)
                                                {
                                                    iBelegungBis = 2;
                                                }
                                                switch (sBelegung.Trim().ToUpper())
                                                {
                                                    case "SINGLE":
                                                        iBelegungVon = 1;
                                                        iBelegungBis = 1;
                                                        break;
                                                    case "DOUBLE":
                                                        iBelegungVon = 2;
                                                        iBelegungBis = 2;
                                                        break;
                                                    case "EXTRABED1":
                                                        iBelegungVon = 3;
                                                        iBelegungBis = 3;
                                                        break;
                                                    case "EXTRABED2":
                                                        iBelegungVon = 4;
                                                        iBelegungBis = 4;
                                                        break;
                                                }
                                                // The stay date is January 1 of JAHR plus TAG minus
                                                // one days: TAG 1 gives January 1, TAG 32 gives
                                                // February 1, and a day number beyond the year's
                                                // length rolls into the next year.
                                                int iTagNr = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                                DateTime DateTime_Datum;
                                                DateTime_Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1);
                                                DateTime_Datum = DateTime_Datum.AddDays(iTagNr - 1);
                                                // The new minimum stay arrives as text in WERT_NEU
                                                // and is turned into a number with Get_Integer.
                                                int iAlpesStayCheckinMinimum = Functions_Temp.Get_Integer(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString());

                                                // Price data of the row's category; without it, or
                                                // without its person list, the row yields no
                                                // request.
                                                Admin.Preise.Preise Preise_Temp = Preisliste_Connect.L_P.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                if (Preise_Temp != null && Preise_Temp.L_P != null)
                                                {
                                                    #region Preise
                                                    // Defaults for single occupancy; once the occupancy
                                                    // reaches 2 they switch to double and two persons,
                                                    // and they are not reset inside the loop.
                                                    string sBelegungHrs = "single";
                                                    int iPersonenzahl = 1;
                                                    for (int iBelegung = iBelegungVon; iBelegung <= iBelegungBis; iBelegung++)
                                                    {
                                                        if (iBelegung >= 2)
                                                        {
                                                            sBelegungHrs = "double";
                                                            iPersonenzahl = 2;
                                                        }
                                                        // A minimum stay of 0 is sent as 1.
                                                        if (iAlpesStayCheckinMinimum == 0)
                                                        {
                                                            iAlpesStayCheckinMinimum = 1;
                                                        }
                                                        Admin.Preise.Person Person_Temp = null;
                                                        // Per-person pricing picks the person entry whose
                                                        // iAnz equals the occupancy; every other price type
                                                        // uses the entry with iAnz -1.
                                                        if (Preise_Temp.enumPreisArt == global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson)
                                                        {
                                                            Person_Temp = Preise_Temp.L_P.FirstOrDefault(o => o.iAnz == iBelegung);
                                                        }
                                                        else
                                                        {
                                                            Person_Temp = Preise_Temp.L_P.FirstOrDefault(o => o.iAnz == -1);
                                                        }
                                                        // Besides the person entry, an availability list
                                                        // must exist; the price and the availability of the
                                                        // exact stay date must both be found, otherwise
                                                        // nothing is sent for this occupancy.
                                                        if (Person_Temp != null && Preise_Temp.L_V != null)
                                                        {
                                                            // Price and availability are matched on the calendar
                                                            // date only, ignoring the time of day.
                                                            Admin.Preise.PreisDatum Preis_Datum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                            Admin.Preise.Verfuegbarkeit Verfuegbarkeit_Datum_Temp = Preise_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);

                                                            if (Preis_Datum_Temp != null && Verfuegbarkeit_Datum_Temp != null)
                                                            {
                                                                double dPreis;
                                                                // The day's base price, adjusted by Get_Preis with
                                                                // the surcharge data, person count and hotline flag;
                                                                // false, 0 and Betrag mean no hot deal discount is
                                                                // applied to it.
                                                                dPreis = Get_Preis(HRS_Temp, sHotelId, Preis_Datum_Temp.dPreis, Kategorie_Temp.Id, DateTime_Datum, List_HpVpZuschlaege, Preisliste_HpVpZuschlag, iPersonenzahl, blHotelHotlineV4, false, 0, EnumPreisart.Betrag);

                                                                // City hotels split the free contingent among HRS,
                                                                // tradeshow and hot deal rates; all other hotel
                                                                // types split it between HRS and hot deal only.
                                                                if (HRS_Temp.enumHoteltyp == Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRS.EnumHoteltyp.City)
                                                                {
                                                                    // The free contingent for the day is the category's
                                                                    // availability minus the held-back amount, never
                                                                    // below 0.
                                                                    int iKontigentVerfuegbar = Verfuegbarkeit_Datum_Temp.iAnz - iKontigent;
                                                                    int iKontigentRateHrs = 0;
                                                                    int iKontigentRateTradeShow = 0;
                                                                    int iKontigentRateHotDeal = 0;
                                                                    if (iKontigentVerfuegbar < 0)
                                                                    {
                                                                        iKontigentVerfuegbar = 0;
                                                                    }
                                                                    // Each rate with a percentage gets that share of the
                                                                    // free contingent, rounded with Math.Round, which
                                                                    // rounds halves to the even number: 25 percent of 10
                                                                    // is 2.5 and becomes 2.
                                                                    if (HRS_Temp.iRateHrs > 0)
                                                                    {
                                                                        iKontigentRateHrs = Convert.ToInt32(Math.Round(HRS_Temp.iRateHrs / 100d * iKontigentVerfuegbar, 0));
                                                                    }
                                                                    if (HRS_Temp.iRateTradeshow > 0)
                                                                    {
                                                                        iKontigentRateTradeShow = Convert.ToInt32(Math.Round(HRS_Temp.iRateTradeshow / 100d * iKontigentVerfuegbar, 0));
                                                                    }
                                                                    if (HRS_Temp.iRateHotDeal > 0)
                                                                    {
                                                                        iKontigentRateHotDeal = Convert.ToInt32(Math.Round(HRS_Temp.iRateHotDeal / 100d * iKontigentVerfuegbar, 0));
                                                                    }
                                                                    // The rounding difference goes to the first rate
                                                                    // with a share in the order HRS, tradeshow, hot
                                                                    // deal. Example: 10 free rooms at 33 percent each
                                                                    // gives 3 + 3 + 3 = 9, iRest 1, so HRS gets 4.
                                                                    // Percentages above 100 in total make iRest
                                                                    // negative, which then reduces that rate.
                                                                    int iRest = iKontigentVerfuegbar - iKontigentRateHotDeal - iKontigentRateHrs - iKontigentRateTradeShow;

                                                                    if (HRS_Temp.iRateHrs > 0)
                                                                    {
                                                                        iKontigentRateHrs += iRest;
                                                                    }
                                                                    else
                                                                    {
                                                                        if (HRS_Temp.iRateTradeshow > 0)
                                                                        {
                                                                            iKontigentRateTradeShow += iRest;
                                                                        }
                                                                        else
                                                                        {
                                                                            if (HRS_Temp.iRateHotDeal > 0)
                                                                            {
                                                                                iKontigentRateHotDeal += iRest;
                                                                            }
                                                                        }
                                                                    }
                                                                    #region Tradeshowrates
                                                                    // Tradeshow requests carry the plain stay price, the
                                                                    // cancellation deadlines and the booking guarantees,
                                                                    // but no hot deal.
                                                                    if (HRS_Temp.iRateTradeshow > 0)
                                                                    {
                                                                        HRSInputListTradeShowRate.Add(HRSHSVRateSaveRequestFunctions_Temp.Create_Request(sHotelId, false, true, false, false, 2, sHrsSession, DateTime_Datum, dPreis, iKontigentRateTradeShow, sBelegungHrs, sVerpflegung, iAlpesStayCheckinMinimum, -1, -1, -1, Anreisetage_Jahr, Anreisetage_Vorjahr, Anreisetage_Jahrnach, null, List_Stornofristen, List_BuchungsgarantieDaten, null, Kategorie_Temp.Id.ToString(), HRS_Temp.enumHoteltyp));
                                                                    }
                                                                    #endregion

                                                                    #region Hotdealrates
                                                                    // Hot deals are only considered when the hot deal
                                                                    // rate has a share and a hot deal list was loaded.
                                                                    if (HRS_Temp.iRateHotDeal > 0 && HotDealListe_Temp != null && HotDealListe_Temp.List_HotDeal != null)
                                                                    {
                                                                        
                                                                        // Hot deals are tried in list order; the first that
                                                                        // applies to this category, year and date produces a
                                                                        // request and ends the search.
                                                                        for (int j = 0; j < HotDealListe_Temp.List_HotDeal.Count; j++)
                                                                        {
                                                                            if (HotDealListe_Temp.List_HotDeal[j].bAktiv)
                                                                            {
                                                                                // Loads the full hot deal with its categories,
                                                                                // yearly admissions, prices and settings; a null
                                                                                // result moves on to the next hot deal.
                                                                                Admin.Rabatte.HotDeal HotDeal_Temp = HotDealFunctions_Temp.Get_HotDeal(HotDealListe_Temp.List_HotDeal[j].Id, "Connect", "");
                                                                                if (HotDeal_Temp != null)
                                                                                {
                                                                                    if (HotDeal_Temp.L_K != null)
                                                                                    {
                                                                                        // The hot deal must contain this category and have
                                                                                        // it active, otherwise the next hot deal is tried.
                                                                                        global::IxneDex.BusinessLayer.Kategorie Kategorie_Temp2 = HotDeal_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                                                        if (Kategorie_Temp2 != null)
                                                                                        {
                                                                                            if (Kategorie_Temp2.bAktiv)
                                                                                            {
                                                                                                if (HotDeal_Temp.L_Z != null)
                                                                                                {
                                                                                                    // The admission for the row's year and, within it,
                                                                                                    // the entry for the stay date decide whether the hot
                                                                                                    // deal applies; if either is missing, the next hot
                                                                                                    // deal is tried.
                                                                                                    global::IxneDex.BusinessLayer.Zulassen Zulassen_Temp = HotDeal_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahrNeu);
                                                                                                    if (Zulassen_Temp != null)
                                                                                                    {
                                                                                                        if (Zulassen_Temp.L_A != null)
                                                                                                        {
                                                                                                            global::IxneDex.BusinessLayer.Aktiv Aktiv_Datum_Temp = Zulassen_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                                                                            if (Aktiv_Datum_Temp != null)
                                                                                                            {
                                                                                                                // An inactive date entry ends the whole search, so
                                                                                                                // no later hot deal is considered for this date and
                                                                                                                // occupancy.
                                                                                                                if (!Aktiv_Datum_Temp.bAktiv)
                                                                                                                {
                                                                                                                    break;
                                                                                                                }
                                                                                                                // Uses the plain stay price unless the hot deal has
                                                                                                                // its own price for the category.
                                                                                                                double dPreisNeu = dPreis;
                                                                                                                if (HotDeal_Temp.L_P != null)
                                                                                                                {
                                                                                                                    global::IxneDex.BusinessLayer.Preis Preis_Temp = HotDeal_Temp.L_P.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                                                                                    if (Preis_Temp != null)
                                                                                                                    {
                                                                                                                        // Passes the hot deal's price value and price type,
                                                                                                                        // so Get_Preis derives the hot deal price from the
                                                                                                                        // same base day price.
                                                                                                                        dPreisNeu = Get_Preis(HRS_Temp, sHotelId, Preis_Datum_Temp.dPreis, Kategorie_Temp.Id, DateTime_Datum, List_HpVpZuschlaege, Preisliste_HpVpZuschlag, iPersonenzahl, blHotelHotlineV4, true, Preis_Temp.dPreis, HotDeal_Temp.enumPreisart);
                                                                                                                    }
                                                                                                                }

                                                                                                                if (iBelegung >= 2)
                                                                                                                {
                                                                                                                    sBelegungHrs = "double";
                                                                                                                }
                                                                                                                if (iAlpesStayCheckinMinimum == 0)
                                                                                                                {
                                                                                                                    iAlpesStayCheckinMinimum = 1;
                                                                                                                }

                                                                                                                // -1 means no advance-booking limit; only hot deals
                                                                                                                // valid before arrival pass their iVorAnkunft days.
                                                                                                                int iAdvancedBookingDays = -1;
                                                                                                                if (HotDeal_Temp.enumGueltigkeit == Admin.Rabatte.HotDeal.EnumGueltigkeit.VorAnkunft)
                                                                                                                {
                                                                                                                    iAdvancedBookingDays = HotDeal_Temp.iVorAnkunft;
                                                                                                                }
                                                                                                                // Hot deal requests carry prepayment, refund and the
                                                                                                                // hot deal itself but no cancellation deadlines or
                                                                                                                // booking guarantees, and use the hot deal share of
                                                                                                                // the contingent.
                                                                                                                HRSInputList.Add(HRSHSVRateSaveRequestFunctions_Temp.Create_Request(sHotelId, false, false, true, false, 1, sHrsSession, DateTime_Datum, dPreisNeu, iKontigentRateHotDeal, sBelegungHrs, sVerpflegung, iAlpesStayCheckinMinimum, HotDeal_Temp.iVorauszahlung, HotDeal_Temp.iErstattung, iAdvancedBookingDays, Anreisetage_Jahr, Anreisetage_Vorjahr, Anreisetage_Jahrnach, null, null, null, HotDeal_Temp, Kategorie_Temp.Id.ToString(), HRS_Temp.enumHoteltyp));
                                                                                                                // Leaves the search after the first match, so there
                                                                                                                // is at most one hot deal request per row and
                                                                                                                // occupancy.
                                                                                                                break;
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
                                                                    }
                                                                    #endregion
                                                                }
                                                                else
                                                                {
                                                                    // Same clamping as for city hotels: availability
                                                                    // minus the held-back amount, not below 0.
                                                                    int iKontigentAktuell = Verfuegbarkeit_Datum_Temp.iAnz - iKontigent;
                                                                    int iKontigentHrs = 0;
                                                                    int iKontigentHotDeal = 0;
                                                                    if (iKontigentAktuell < 0)
                                                                    {
                                                                        iKontigentAktuell = 0;
                                                                    }
                                                                    if (HRS_Temp.iRateHrs > 0)
                                                                    {
                                                                        iKontigentHrs = Convert.ToInt32(Math.Round(HRS_Temp.iRateHrs / 100d * iKontigentAktuell, 0));
                                                                    }
                                                                    if (HRS_Temp.iRateHotDeal > 0)
                                                                    {
                                                                        iKontigentHotDeal = Convert.ToInt32(Math.Round(HRS_Temp.iRateHotDeal / 100d * iKontigentAktuell, 0));
                                                                    }
                                                                    // The rounding difference goes to HRS if it has a
                                                                    // share, otherwise to the hot deal rate. Example: 7
                                                                    // free rooms at 50 percent each gives 3.5 and 3.5,
                                                                    // both rounded to 4, so iRest is -1 and HRS ends
                                                                    // with 3.
                                                                    int iRest = iKontigentAktuell - iKontigentHotDeal - iKontigentHrs;

                                                                    if (HRS_Temp.iRateHrs > 0)
                                                                    {
                                                                        iKontigentHrs += iRest;
                                                                    }
                                                                    else
                                                                    {
                                                                        if (HRS_Temp.iRateHotDeal > 0)
                                                                        {
                                                                            iKontigentHotDeal += iRest;
                                                                        }
                                                                    }
                                                                    #region Seasonavailabilities
                                                                    // A season availability request is sent only when
                                                                    // the HRS rate has a share; it passes sBelegung, the
                                                                    // mapping text as returned, where the other requests
                                                                    // pass sBelegungHrs.
                                                                    if (HRS_Temp.iRateHrs > 0)
                                                                    {
                                                                        // Uses the plain stay price and the HRS share of the
                                                                        // contingent, together with cancellation deadlines
                                                                        // and booking guarantees.
                                                                        HRSInputListSeasonAvailability.Add(HRSHSVRateSaveRequestFunctions_Temp.Create_Request(sHotelId, false, false, false, true, 1, sHrsSession, DateTime_Datum, dPreis, iKontigentHrs, sBelegung, sVerpflegung, iAlpesStayCheckinMinimum, -1, -1, -1, Anreisetage_Jahr, Anreisetage_Vorjahr, Anreisetage_Jahrnach, null, List_Stornofristen, List_BuchungsgarantieDaten, null, Kategorie_Temp.Id.ToString(), HRS_Temp.enumHoteltyp));
                                                                    }
                                                                    #endregion

                                                                    #region Hotdealrates
                                                                    // Same hot deal search as for city hotels, differing
                                                                    // only in the contingent it uses.
                                                                    if (HRS_Temp.iRateHotDeal > 0 && HotDealListe_Temp != null && HotDealListe_Temp.List_HotDeal != null)
                                                                    {
                                                                        for (int j = 0; j < HotDealListe_Temp.List_HotDeal.Count; j++)
                                                                        {
                                                                            if (HotDealListe_Temp.List_HotDeal[j].bAktiv)
                                                                            {
                                                                                Admin.Rabatte.HotDeal HotDeal_Temp = HotDealFunctions_Temp.Get_HotDeal(HotDealListe_Temp.List_HotDeal[j].Id, "Connect", "");
                                                                                if (HotDeal_Temp != null)
                                                                                {
                                                                                    if (HotDeal_Temp.L_K != null)
                                                                                    {
                                                                                        global::IxneDex.BusinessLayer.Kategorie Kategorie_Temp2 = HotDeal_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                                                        if (Kategorie_Temp2 != null)
                                                                                        {
                                                                                            if (Kategorie_Temp2.bAktiv)
                                                                                            {
                                                                                                if (HotDeal_Temp.L_Z != null)
                                                                                                {
                                                                                                    global::IxneDex.BusinessLayer.Zulassen Zulassen_Temp = HotDeal_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahrNeu);
                                                                                                    if (Zulassen_Temp != null)
                                                                                                    {
                                                                                                        if (Zulassen_Temp.L_A != null)
                                                                                                        {
                                                                                                            global::IxneDex.BusinessLayer.Aktiv Aktiv_Datum_Temp = Zulassen_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                                                                            if (Aktiv_Datum_Temp != null)
                                                                                                            {
                                                                                                                if (!Aktiv_Datum_Temp.bAktiv)
                                                                                                                {
                                                                                                                    break;
                                                                                                                }
                                                                                                                double dPreisNeu = dPreis;
                                                                                                                if (HotDeal_Temp.L_P != null)
                                                                                                                {
                                                                                                                    global::IxneDex.BusinessLayer.Preis Preis_Temp = HotDeal_Temp.L_P.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                                                                                    if (Preis_Temp != null)
                                                                                                                    {
                                                                                                                        dPreisNeu = Get_Preis(HRS_Temp, sHotelId, Preis_Datum_Temp.dPreis, Kategorie_Temp.Id, DateTime_Datum, List_HpVpZuschlaege, Preisliste_HpVpZuschlag, iPersonenzahl, blHotelHotlineV4, true, Preis_Temp.dPreis, HotDeal_Temp.enumPreisart);
                                                                                                                    }
                                                                                                                }

                                                                                                                if (iBelegung >= 2)
                                                                                                                {
                                                                                                                    sBelegungHrs = "double";
                                                                                                                }
                                                                                                                if (iAlpesStayCheckinMinimum == 0)
                                                                                                                {
                                                                                                                    iAlpesStayCheckinMinimum = 1;
                                                                                                                }

                                                                                                                int iAdvancedBookingDays = -1;
                                                                                                                if (HotDeal_Temp.enumGueltigkeit == Admin.Rabatte.HotDeal.EnumGueltigkeit.VorAnkunft)
                                                                                                                {
                                                                                                                    iAdvancedBookingDays = HotDeal_Temp.iVorAnkunft;
                                                                                                                }
                                                                                                                // Identical to the city branch except for the
                                                                                                                // contingent, which is iKontigentHotDeal here.
                                                                                                                HRSInputList.Add(HRSHSVRateSaveRequestFunctions_Temp.Create_Request(sHotelId, false, false, true, false, 1, sHrsSession, DateTime_Datum, dPreisNeu, iKontigentHotDeal, sBelegungHrs, sVerpflegung, iAlpesStayCheckinMinimum, HotDeal_Temp.iVorauszahlung, HotDeal_Temp.iErstattung, iAdvancedBookingDays, Anreisetage_Jahr, Anreisetage_Vorjahr, Anreisetage_Jahrnach, null, null, null, HotDeal_Temp, Kategorie_Temp.Id.ToString(), HRS_Temp.enumHoteltyp));
                                                                                                                break;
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
                                                                    }
                                                                    #endregion
                                                                }
                                                            }
                                                        }
                                                    }
                                                    #endregion
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //Kein Preise vorhanden, Aenderung wir spaeter gelesch
                                        DataTable DataTableTemp = DataTable_Temp.Clone();
                                        DataTableTemp.Rows.Add(DataTable_Temp.Rows[i].ItemArray);
                                        // Reached when the price list has no L_P; the whole change
                                        // table is passed with status 0, the same call the login
                                        // path makes for a deactivated hotel.
                                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "HRS", 0);
                                    }
                                }
                            }
                        }
                    }
                    #region Check Inputlisten
                    // The lists are passed even when empty, each tagged with its rate kind and
                    // given the change table.
                    HRSHSVRateSaveRequestFunctions_Temp.Check_Listen(HRSInputListTradeShowRate, sHotelId,  DataTable_Temp, "tradeshow");
                    HRSHSVRateSaveRequestFunctions_Temp.Check_Listen(HRSInputList, sHotelId, DataTable_Temp, "hotdeal");
                    HRSHSVRateSaveRequestFunctions_Temp.Check_Listen(HRSInputListSeasonAvailability, sHotelId, DataTable_Temp, "season");
                    #endregion
                    // Closes the session opened above, after all three lists have been handled.
                    HRSHSVLogoutRequestFunctions_Temp.Logout(sHrsSession);
                }
            }
            catch (Exception ex)
            {
                // Any exception ends processing, so remaining rows are not handled; the message
                // and stack trace go to the error protocol under IxneDex.Connect.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The same error is also sent by mail, with the class and method name taken at run
                // time.
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
    }
}
