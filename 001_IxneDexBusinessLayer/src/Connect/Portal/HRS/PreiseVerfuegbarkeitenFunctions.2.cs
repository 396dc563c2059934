/*
 * Pushes one hotel's prices and availabilities for this year and the next two to HRS through a
 * login session. After loading settings, Kontingent data, Buchungsgarantie entries and hot deals,
 * it walks years, categories and days. For each day it derives a price and a net availability,
 * then splits that availability by percentages across the HRS, tradeshow and hot deal channels.
 * Each channel keeps an accumulator request, so consecutive days that compare equal become one
 * date range, sent when the data changes or the year ends. City hotels send rate, tradeshow and
 * hot deal requests; other types send season and hot deal requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using IxneDex.BusinessLayer;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Rabatte;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt;
using IxneDex.BusinessLayer.WebReferences.WebService_HRS;

namespace IxneDex.BusinessLayer.Connect.Portal.HRS
{
    using PreisDatum = global::IxneDex.BusinessLayer.Admin.Preise.PreisDatum;
    using IxneDex = global::IxneDex;
    public partial class PreiseVerfuegbarkeitenFunctions
    {
        /// <summary>
        /// Does a full send for one hotel, identified by sHotelId, which is passed on to nearly
        /// every lookup and request. It returns nothing. The caller learns of a problem only
        /// through the protocol entries written on a failed login and in the catch block. All of
        /// the work happens in nested loops inside this one method, so one call covers three years
        /// of data for every category of the hotel.
        /// </summary>
        public void Send_DatenKomplett(string sHotelId)
        {
            #region Deklarationen

            // Shared helper for the gate checks, the mapping lookups and protocol writing. It is
            // declared before the try block, so it is still in scope in the catch block, which
            // uses it to log and email failures.
            Functions fFunctions = new Functions();

            //Requests
            HRSHSVRateSaveRequestFunctions fRequest_Rate = new HRSHSVRateSaveRequestFunctions();
            // Builds, compares and sends category availability requests. It is used only for
            // categories whose HRS mapping code is neither SINGLE nor DOUBLE, in both the city
            // branch and the season branch.
            HRSHSVCategoryAvailabilitySaveRequestFunctions fRequest_Verfuegbarkeit = new HRSHSVCategoryAvailabilitySaveRequestFunctions();
            // Used for a single call, Check_Raten, right after login and before any rate request
            // is built.
            HRSHSVGroupsRequestFunctions fRequest_Check = new HRSHSVGroupsRequestFunctions();
            #endregion

            // Everything from the data loading to the logout sits inside this try block. An
            // exception from any lookup, date conversion or send ends the whole run at that point,
            // and the remaining days, categories and years are not processed. The catch block
            // reports the exception and does not rethrow it.
            try
            {
                // Year counter of the main loop. It runs from the current year to two years ahead,
                // so one call processes three years.
                int iJahr;

                #region Funktionen

                // The helper objects below are created once per call and reused for every year,
                // category and day of the loops.
                IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRSFunctions cHrsFunctions = new Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRSFunctions();
                KategorieFunctions cKategorieFunctions = new KategorieFunctions();
                PreiseFunctions cPreiseFunctions = new PreiseFunctions();
                AnreisetageFunctions cAnreisetageFunctions = new AnreisetageFunctions();
                MindestaufenthaltFunctions cMindestaufenthaltFunctions = new MindestaufenthaltFunctions();
                HotDealFunctions cHotDealFunctions = new HotDealFunctions();
                BuchungsgarantieFunctions cBuchungsgarantieFunctions = new BuchungsgarantieFunctions();
                // Only Id and sVerfallsdatum of the Kontingent master data are read in this
                // method. The daily amounts come from the availability helper created next, one
                // list per Kontingent and month.
                KontingentDatenFunctions cKontingentDatenFunctions = new KontingentDatenFunctions();
                KontingentVerfuegbarkeitFunctions cKontingentVerfuegbarkeitFunctions = new KontingentVerfuegbarkeitFunctions();
                HpVpZuschlagDatenFunctions cHpVpZuschlagDatenFunctions = new HpVpZuschlagDatenFunctions();
                // The per-year Hp Vp price list built with this helper travels together with the
                // Hp Vp master list into every Get_Preis call and every category availability
                // request.
                HpVpZuschlagPreiseFunctions cHpVpZuschlagPreiseFunctions = new HpVpZuschlagPreiseFunctions();
                #endregion

                #region Daten holen HRS

                // HRS settings for the hotel under the "Connect" context. Besides bAktiv and
                // sHotelIdHrs, the loops read several more fields: enumHoteltyp picks the city or
                // season branch, and iRateHrs, iRateTradeshow and iRateHotDeal act as percentage
                // shares. List_Verfuegbarkeiten supplies the EF amounts, and Id is the key of
                // every mapping lookup.
                Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRS cHRS = cHrsFunctions.Get_HRS(sHotelId, "Connect");

                // Stornofristen holen
                List<Stornofrist> List_Stornofrist = Get_StornofristListe(sHotelId);

                // Kategorien holen
                List<Admin.Konfiguration.Kategorie> List_Kategorie = cKategorieFunctions.Get_Kategorieliste(sHotelId, false);

                // Holds the Buchungsgarantie entries for the current year and the two following
                // years, added in that order. This matches the three years of the main loop. The
                // whole list is handed to every tradeshow and season request, not only the entry
                // of the year being processed.
                List<Buchungsgarantie> List_Buchungsgarantie = new List<Buchungsgarantie>();

                // Kontingente holen und abgelaufene Kontingente ignorieren
                List<KontingentDaten> List_Kontingente = cKontingentDatenFunctions.Get_KontingentListe(sHotelId);
                // Keeps only Kontingent entries whose expiry date, taken as a date, is today or
                // later. Convert.ToDateTime turns a null sVerfallsdatum into DateTime.MinValue, so
                // that entry is dropped. Text it cannot parse throws, which ends the whole run in
                // the catch block. Entries that expire later within a year are checked again per
                // day further down.
                List_Kontingente = List_Kontingente.Where(x => Convert.ToDateTime(x.sVerfallsdatum).Date >= DateTime.Now.Date).ToList();

                // Buchungsgarantien holen
                List_Buchungsgarantie.Add(cBuchungsgarantieFunctions.Get_Buchungsgarantie(DateTime.Now.Year, sHotelId, "Connect"));
                // AddYears(1).Year and AddYears(2).Year are the current year plus one and plus
                // two. They match the bounds of the year loop.
                List_Buchungsgarantie.Add(cBuchungsgarantieFunctions.Get_Buchungsgarantie(DateTime.Now.AddYears(1).Year, sHotelId, "Connect"));
                List_Buchungsgarantie.Add(cBuchungsgarantieFunctions.Get_Buchungsgarantie(DateTime.Now.AddYears(2).Year, sHotelId, "Connect"));

                // Hotlinev4 aktiv -> jahr übermittlung notwendig
                bool bHotlineV4 = fFunctions.Check_HotlineV4Aktiv(sHotelId);

                // Hp Vp Zuschlag holen
                List<HpVpZuschlagDaten> List_HpVp = cHpVpZuschlagDatenFunctions.Get_HpVpZuschlaege(sHotelId);

                #endregion

                // Two gates: Check_HotelId must accept the id, and the HRS settings must be marked
                // active. If either fails, nothing is sent, no login happens and the method ends
                // without a protocol entry. Everything loaded above is then discarded.
                if (fFunctions.Check_HotelId(sHotelId))
                {
                    if (cHRS.bAktiv)
                    {
                        // Login and logout helpers. The session id returned by the login is passed
                        // into every request built below and finally to Logout.
                        HRSHSVLoginRequestFunctions vLogin = new HRSHSVLoginRequestFunctions();
                        HRSHSVLogoutRequestFunctions cLogout = new HRSHSVLogoutRequestFunctions();

                        #region HRS loginen

                        string sError = "";
                        // Login takes sHotelIdHrs and the local hotel id and returns the session
                        // id. sError is passed by reference, but this method never reads its
                        // content afterwards.
                        string hrsSessionId = vLogin.Login(ref sError, cHRS.sHotelIdHrs, sHotelId);
                        // An empty session id ends the method after one interface protocol entry.
                        // This return happens before any request is built, so no Logout call is
                        // needed on this path.
                        if (hrsSessionId == "")
                        {
                            fFunctions.Write_SchnittstelleAblaufProtokoll("Fehler beim Login (keine Session von Hrs erhalten) ", "ConnectHrs");
                            return;
                        }
                        #endregion

                        #region Check ob body und hotel.ratecontrol gleich sind -> sonst ratefehler bei HRS

                        // Runs once per call, with the hotel type and the fresh session, before
                        // the year loop. Every rate request sent afterwards therefore follows this
                        // check.
                        fRequest_Check.Check_Raten(sHotelId, cHRS.enumHoteltyp, hrsSessionId);

                        #endregion

                        #region Mapping holen zum umwandeln in codes

                        // Setting ids for the three HRS codes single, double and extraBed1, looked
                        // up once per call for this HRS setup. The single and double ids go into
                        // the hot deal list lookup. All three are passed to every category
                        // availability request.
                        Guid sMapping_Single = fFunctions.Get_EinstellungIdZumMapping(sHotelId, "single", "HRS", "KATEGORIE_ID", cHRS.Id.ToString());
                        Guid sMapping_Double = fFunctions.Get_EinstellungIdZumMapping(sHotelId, "double", "HRS", "KATEGORIE_ID", cHRS.Id.ToString());
                        Guid sMapping_Extrabed = fFunctions.Get_EinstellungIdZumMapping(sHotelId, "extraBed1", "HRS", "KATEGORIE_ID", cHRS.Id.ToString());

                        #endregion

                        #region check HD
                        // Hot deals for the hotel, fetched once and reused for all three years.
                        // Entries of List_HotDeal are replaced in place by the reload inside the
                        // year loop, so later years see the reloaded objects.
                        HotDealListe cHotDealGesamt = cHotDealFunctions.Get_HotDealListeHrs(sHotelId, sMapping_Single, sMapping_Double);
                        #endregion

                        #region Alle Jahre durchgehen

                        // Year loop. With the current year Y it runs for Y, Y + 1 and Y + 2, each
                        // year ending on its last day.
                        for (iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                        {
                            // First day to send. For the current year it is today, so past days
                            // are skipped. For the two later years it is the first of January.
                            // DateTime.Now carries a time of day, which is why the day loops start
                            // from DateTime_Start.Date.
                            DateTime DateTime_Start = DateTime.Now;

                            if (DateTime.Now.Year != iJahr)
                            {
                                DateTime_Start = new DateTime(iJahr, 1, 1);
                            }

                            // Prices and daily availabilities of all categories for this year. Its
                            // L_P holds the per-category entries, matched by KId further down.
                            Admin.Preise.Preisliste cPreisliste = cPreiseFunctions.Get_Preiseliste(sHotelId, "Connect", iJahr);

                            // Anreisetage holen
                            Anreisetage cAnreisetage_Vorjahr = cAnreisetageFunctions.Get_Anreisetage(iJahr - 1, sHotelId, "Connect");
                            // Anreisetage of the previous, current and following year. The three
                            // are passed together to the tradeshow, hot deal and season requests.
                            Anreisetage cAnreisetage_Jahr = cAnreisetageFunctions.Get_Anreisetage(iJahr, sHotelId, "Connect");
                            Anreisetage cAnreisetage_Nachjahr = cAnreisetageFunctions.Get_Anreisetage(iJahr + 1, sHotelId, "Connect");

                            // Mindestaufenthalt holen
                            Mindestaufenthalt cMindestaufenthalt = cMindestaufenthaltFunctions.Get_Mindestaufenthalt(sHotelId, "Connect", iJahr);

                            // Kontingentverfügbarkeit holen
                            List<KontingentVerfuegbarkeitListe> List_KontigentVerfuegbarkeit = new List<KontingentVerfuegbarkeitListe>();
                            // Availability is loaded per Kontingent and per month of this year,
                            // giving twelve lookups per Kontingent; with three Kontingent entries
                            // that makes 36 lists. The day loop finds the right list by Kontingent
                            // Id and month. Every list belongs to the year in iJahr, so the month
                            // number alone tells the entries of one Kontingent apart.
                            for (int i = 0; i < List_Kontingente.Count; i++)
                            {
                                for (int y = 1; y <= 12; y++)
                                {
                                    List_KontigentVerfuegbarkeit.Add(cKontingentVerfuegbarkeitFunctions.Get_KontingentVerfuegbarkeitListe(sHotelId, "Connect", List_Kontingente[i].Id, iJahr, y));
                                }
                            }

                            // Hp Vp Zuschlag holen
                            Admin.Zusatzoptionen.HpVpZuschlag.Preisliste cHpVpPreisliste = cHpVpZuschlagPreiseFunctions.Get_Preisliste(sHotelId, "Connect", iJahr);

                            // Prüfen ob gültige Hotdeals existieren
                            if (cHRS.iRateHotDeal > 0)
                            {
                                // This block runs only when a hot deal share is configured. Each
                                // active hot deal in the shared list is replaced by the object
                                // Get_HotDeal returns for its Id. The reload runs once per year,
                                // so an active hot deal is reloaded three times per call. Inactive
                                // entries keep the object from the list lookup.
                                for (int i = 0; i < cHotDealGesamt.List_HotDeal.Count; i++)
                                {
                                    if (cHotDealGesamt.List_HotDeal[i].bAktiv == true)
                                    {
                                        cHotDealGesamt.List_HotDeal[i] = cHotDealFunctions.Get_HotDeal(cHotDealGesamt.List_HotDeal[i].Id, "Connect", "");
                                    }
                                }
                            }

                            // Category loop. Every category of the hotel is visited. Whether
                            // anything is sent for a category depends on its mapping code, its
                            // price entry and its Person entry.
                            for (int iKategorie = 0; iKategorie < List_Kategorie.Count; iKategorie++)
                            {
                                #region -> evtl. Verfügbarkeit aus EF holen

                                int iEF_Verfuegbarkeit = 0;

                                // Verfügbarkeit aus EF holen falls bereits gesendet
                                if (cHRS.List_Verfuegbarkeiten != null)
                                {
                                    // EF amount for this category, subtracted from every day's
                                    // availability for this year. It stays 0 when the HRS settings
                                    // have no List_Verfuegbarkeiten or no entry for the category.
                                    // If a category has several entries, only the first one
                                    // counts.
                                    Verfuegbarkeit oVerfuegbarkeit_EF = cHRS.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                    if (oVerfuegbarkeit_EF != null)
                                    {
                                        iEF_Verfuegbarkeit = oVerfuegbarkeit_EF.iVerfuegbarkeit;
                                    }
                                }
                                #endregion

                                #region Mapping holen falls vorhanden

                                // Occupancy range, seeded from the category's iStd and capped at
                                // 2. Start and end always hold the same value, so the occupancy
                                // loop below runs exactly once. For example, iStd 3 gives 2, and
                                // iStd 1 gives 1. The switch on the mapping code overwrites both
                                // values for the four known codes.
                                int iKapazitaet_Start = List_Kategorie[iKategorie].iStd;
                                int iKapazitaet_Ende = List_Kategorie[iKategorie].iStd;

                                if (iKapazitaet_Start > 2)
                                {
                                    iKapazitaet_Start = 2;
                                }
                                if (iKapazitaet_Ende > 2)
                                {
                                    iKapazitaet_Ende = 2;
                                }

                                // HRS code for this category, looked up by category Id and the
                                // category's own sMapping under this HRS setup. The category sends
                                // nothing when this code is blank or equal to sMapping. Otherwise
                                // the code decides the occupancy, whether rate requests are sent,
                                // and whether category availability requests are sent.
                                string sMapping_CodeGesendet = fFunctions.Get_MappingSystem(sHotelId, List_Kategorie[iKategorie].Id, List_Kategorie[iKategorie].sMapping, "HRS", "KATEGORIE_ID", cHRS.Id.ToString());

                                #endregion

                                // Bei Kategorie die HRS behalten will (extraBed1/extraBed2) werden aus beiden Kategorien Preise gesendet

                                #region Nicht behalten

                                if (!String.IsNullOrWhiteSpace(sMapping_CodeGesendet) && sMapping_CodeGesendet != List_Kategorie[iKategorie].sMapping)
                                {
                                    // VP Code holen
                                    string sVpCode = Get_Verpflegung(cHRS, iJahr, sHotelId);

                                    // Maps the code, after trimming and converting to upper case,
                                    // to a fixed occupancy: SINGLE 1, DOUBLE 2, EXTRABED1 3,
                                    // EXTRABED2 4. Any other code keeps the capped iStd value from
                                    // above.
                                    switch (sMapping_CodeGesendet.Trim().ToUpper())
                                    {
                                        case "SINGLE":
                                            iKapazitaet_Start = 1;
                                            iKapazitaet_Ende = 1;
                                            break;
                                        case "DOUBLE":
                                            iKapazitaet_Start = 2;
                                            iKapazitaet_Ende = 2;
                                            break;
                                        // Extra-bed codes lead to occupancy 3 or 4. The loop below
                                        // turns these into the string "double" and the number 2
                                        // for prices. The raw value 3 or 4 still goes to the
                                        // category availability request.
                                        case "EXTRABED1":
                                            iKapazitaet_Start = 3;
                                            iKapazitaet_Ende = 3;
                                            break;
                                        case "EXTRABED2":
                                            iKapazitaet_Start = 4;
                                            iKapazitaet_Ende = 4;
                                            break;
                                    }

                                    // Preise vorhanden
                                    if (cPreisliste.L_P != null)
                                    {
                                        // Price entry of this category in the year's price list.
                                        // Both the list's L_P and the entry's L_P must be present,
                                        // or the category is skipped for this year.
                                        Admin.Preise.Preise cPreis = cPreisliste.L_P.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);

                                        // Preise vorhanden
                                        if (cPreis != null && cPreis.L_P != null)
                                        {
                                            // Runs once, because start and end are equal.
                                            // iBelegung is the occupancy chosen by the cap or the
                                            // switch above.
                                            for (int iBelegung = iKapazitaet_Start; iBelegung <= iKapazitaet_Ende; iBelegung++)
                                            {
                                                // Occupancy for Get_Preis and the rate requests. A
                                                // value of 1 gives "single" and 1. Any value from 2
                                                // upward gives "double" and 2. A value of 0 or less
                                                // also gives "single" and 1. For example, EXTRABED2
                                                // (4) yields "double" and 2.
                                                string sBelegung = "single";
                                                int iBelegung_int = 1;
                                                if (iBelegung >= 2)
                                                {
                                                    sBelegung = "double";
                                                    iBelegung_int = 2;
                                                }

                                                Person cPerson = null;

                                                // Per-person prices are looked up by the exact
                                                // occupancy, so a category mapped to EXTRABED1 needs
                                                // a Person entry with iAnz 3. Every other price type
                                                // uses the entry with iAnz -1, whatever the
                                                // occupancy. Without a matching entry, nothing is
                                                // sent for the category this year.
                                                if (cPreis.enumPreisArt == global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson)
                                                {
                                                    cPerson = cPreis.L_P.FirstOrDefault(o => o.iAnz == iBelegung);
                                                }
                                                else
                                                {
                                                    cPerson = cPreis.L_P.FirstOrDefault(o => o.iAnz == -1);
                                                }

                                                if (cPerson != null)
                                                {
                                                    #region Daten existieren

                                                    // City hotels send basic rate, tradeshow and hot
                                                    // deal requests. Every other hotel type takes the
                                                    // season branch, which has no tradeshow channel and
                                                    // sends a season rate instead of the basic rate.
                                                    if (cHRS.enumHoteltyp == Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRS.EnumHoteltyp.City)
                                                    {
                                                        #region Preis & Verfuegbarkeiten

                                                        #region Variante BASIC -> Rate

                                                        // Both lists must exist: the daily prices of the
                                                        // Person entry (L_PD) and the daily availabilities
                                                        // of the price entry (L_V). Otherwise the category
                                                        // sends nothing for this year.
                                                        if (cPerson.L_PD != null && cPreis.L_V != null)
                                                        {
                                                            // Accumulator for the basic rate. It holds the date
                                                            // range being collected and is sent when a differing
                                                            // day arrives or the year ends. It starts empty:
                                                            // from is set to the start day, and room exists but
                                                            // has no roomType. A null roomType later marks the
                                                            // accumulator as not yet filled.
                                                            HRSHSVRateSaveRequest oRequest_Basic = new HRSHSVRateSaveRequest();
                                                            oRequest_Basic.from = DateTime_Start.Date;

                                                            // rate and room are created up front because the
                                                            // flush step reads rate.room.roomType. Without them,
                                                            // that read would throw the first time a day does
                                                            // not match.
                                                            oRequest_Basic.locale = new HRSLocale();
                                                            oRequest_Basic.rate = new HRSHSVRate();
                                                            oRequest_Basic.session = new HRSHSVSession();
                                                            oRequest_Basic.rate.hrsRateExtension = new HRSHSVHRSRateExtension();
                                                            oRequest_Basic.rate.room = new HRSHSVRoom();

                                                            // Separate accumulator for the tradeshow rate, with
                                                            // its own extension and week-day objects. Tradeshow
                                                            // ranges are merged and sent independently of the
                                                            // basic rate.
                                                            HRSHSVRateSaveRequest oRequest_Basic_Tradeshow = new HRSHSVRateSaveRequest();
                                                            oRequest_Basic_Tradeshow.from = DateTime_Start.Date;
                                                            oRequest_Basic_Tradeshow.locale = new HRSLocale();
                                                            oRequest_Basic_Tradeshow.session = new HRSHSVSession();
                                                            oRequest_Basic_Tradeshow.rate = new HRSHSVRate();
                                                            oRequest_Basic_Tradeshow.rate.tradeShowRateExtension = new HRSHSVTradeShowRateExtension();
                                                            oRequest_Basic_Tradeshow.rate.tradeShowRateExtension.arrivalDays = new HRSHSVWeekRateDays();
                                                            oRequest_Basic_Tradeshow.rate.tradeShowRateExtension.reservableDays = new HRSHSVWeekRateDays();
                                                            oRequest_Basic_Tradeshow.rate.room = new HRSHSVRoom();

                                                            // Accumulator for hot deal rates. It is shared by
                                                            // all hot deals of the category, so consecutive days
                                                            // coming from different hot deals are merged only
                                                            // when their requests compare equal.
                                                            HRSHSVRateSaveRequest oRequest_Rate_Basic_Hotdeal = new HRSHSVRateSaveRequest();
                                                            oRequest_Rate_Basic_Hotdeal.from = DateTime_Start.Date;
                                                            oRequest_Rate_Basic_Hotdeal.locale = new HRSLocale();
                                                            oRequest_Rate_Basic_Hotdeal.session = new HRSHSVSession();
                                                            oRequest_Rate_Basic_Hotdeal.rate = new HRSHSVRate();
                                                            oRequest_Rate_Basic_Hotdeal.rate.hotDealRateExtension = new HRSHSVHotDealRateExtension();
                                                            oRequest_Rate_Basic_Hotdeal.rate.hotDealRateExtension.arrivalDays = new HRSHSVWeekRateDays();
                                                            oRequest_Rate_Basic_Hotdeal.rate.hotDealRateExtension.reservableDays = new HRSHSVWeekRateDays();
                                                            oRequest_Rate_Basic_Hotdeal.rate.room = new HRSHSVRoom();

                                                            #region Verfuegbarkeiten (Single & Double)

                                                            // Accumulator for the category availability of
                                                            // extra-bed codes. categoryAvailability and
                                                            // categoryRoom are created so that the null check on
                                                            // categoryType at the flush step can be evaluated.
                                                            HRSHSVCategoryAvailabilitySaveRequest oRequest_Verfuegbarkeit = new HRSHSVCategoryAvailabilitySaveRequest();
                                                            oRequest_Verfuegbarkeit.from = DateTime_Start.Date;
                                                            oRequest_Verfuegbarkeit.locale = new HRSLocale();
                                                            oRequest_Verfuegbarkeit.session = new HRSHSVSession();
                                                            oRequest_Verfuegbarkeit.categoryAvailability = new HRSHSVCategoryAvailability();
                                                            oRequest_Verfuegbarkeit.categoryAvailability.categoryRoom = new HRSHSVCategoryRoom();

                                                            #endregion

                                                            // Day loop from the start day to the last day of the
                                                            // year, inclusive. DateTime_Temp is always at
                                                            // midnight, so the checks against new
                                                            // DateTime(iJahr, 12, 31) compare exact values.
                                                            for (DateTime DateTime_Temp = DateTime_Start.Date; DateTime_Temp <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                                            {
                                                                #region Daten holen

                                                                // Price and availability for this exact date. A day
                                                                // lacking either one is skipped entirely: no request
                                                                // is built for it, and no accumulator is extended or
                                                                // sent on that day.
                                                                PreisDatum cPreisDatum = cPerson.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                                Admin.Preise.Verfuegbarkeit cVerfuegbarkeit = cPreis.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                                #endregion

                                                                if (cPreisDatum != null && cVerfuegbarkeit != null)
                                                                {
                                                                    #region Preis & Verfuegbarkeit

                                                                    // Price sent to HRS for this day. Get_Preis derives
                                                                    // it from the stored daily price, together with the
                                                                    // category, date, Hp Vp data, numeric occupancy and
                                                                    // the HotlineV4 flag.
                                                                    double dPreis = Get_Preis(cHRS, sHotelId, cPreisDatum.dPreis, List_Kategorie[iKategorie].Id, DateTime_Temp, List_HpVp, cHpVpPreisliste, iBelegung_int, bHotlineV4);
                                                                    // Net availability starts as the day's count minus
                                                                    // the EF amount. For example, 10 rooms with an EF
                                                                    // amount of 2 leave 8.
                                                                    int iVerfuegbarkeit = cVerfuegbarkeit.iAnz - iEF_Verfuegbarkeit;

                                                                    // Channel allotments start at 0 and stay 0 for any
                                                                    // channel whose percentage is not positive.
                                                                    int iVerfuegbarkeit_Hrs = 0;
                                                                    int iVerfuegbarkeit_Tradeshow = 0;
                                                                    int iVerfuegbarkeit_Hotdeal = 0;

                                                                    #region Kontingent berücksichtigen

                                                                    // Subtracts every Kontingent amount for this
                                                                    // category and day. A Kontingent counts only while
                                                                    // its expiry date is on or after the day being sent,
                                                                    // so one that expires mid-month stops reducing
                                                                    // availability from the next day on. For example, 8
                                                                    // rooms with amounts of 2 and 1 on that day leave 5.
                                                                    for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                                                    {
                                                                        if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date >= DateTime_Temp.Date)
                                                                        {
                                                                            // Picks this Kontingent's list for the month of the
                                                                            // day. Missing lists, category entries or date
                                                                            // entries leave the availability unchanged.
                                                                            KontingentVerfuegbarkeitListe cKontingentVerfuegbarkeitListe = List_KontigentVerfuegbarkeit.FirstOrDefault(o => o.Id == List_Kontingente[iKontingent].Id && o.iMonat == DateTime_Temp.Month);

                                                                            if (cKontingentVerfuegbarkeitListe != null && cKontingentVerfuegbarkeitListe.L_K != null)
                                                                            {
                                                                                Admin.Zusatzoptionen.Kontingent.Kategorie cEinzelKontingentKategorie = cKontingentVerfuegbarkeitListe.L_K.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);

                                                                                if (cEinzelKontingentKategorie != null && cEinzelKontingentKategorie.L_V != null)
                                                                                {
                                                                                    Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit cEinzelVerfuegbarkeit = cEinzelKontingentKategorie.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                                                    if (cEinzelVerfuegbarkeit != null)
                                                                                    {
                                                                                        iVerfuegbarkeit = iVerfuegbarkeit - cEinzelVerfuegbarkeit.iAnz;
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }

                                                                    // The EF amount and the Kontingent amounts can
                                                                    // exceed the day's count, so the result is clamped.
                                                                    // For example, 8 rooms minus 10 sends 0 rather than
                                                                    // -2.
                                                                    if (iVerfuegbarkeit < 0)
                                                                    {
                                                                        iVerfuegbarkeit = 0;
                                                                    }

                                                                    #endregion

                                                                    #region Check für Hrs-Allotment

                                                                    // Each positive percentage takes its share of the
                                                                    // net availability, rounded with Math.Round, which
                                                                    // rounds midpoints to the nearest even number.
                                                                    // Example with 5 rooms, HRS 50 %, tradeshow 30 % and
                                                                    // hot deal 20 %: 2.5 becomes 2, 1.5 becomes 2, and
                                                                    // 1.0 stays 1.
                                                                    if (cHRS.iRateHrs > 0)
                                                                    {
                                                                        iVerfuegbarkeit_Hrs = Convert.ToInt32(Math.Round(((cHRS.iRateHrs / 100.0) * iVerfuegbarkeit), 0));
                                                                    }

                                                                    if (cHRS.iRateTradeshow > 0)
                                                                    {
                                                                        iVerfuegbarkeit_Tradeshow = Convert.ToInt32(Math.Round(((cHRS.iRateTradeshow / 100.0) * iVerfuegbarkeit), 0));
                                                                    }

                                                                    if (cHRS.iRateHotDeal > 0)
                                                                    {
                                                                        iVerfuegbarkeit_Hotdeal = Convert.ToInt32(Math.Round(((cHRS.iRateHotDeal / 100.0) * iVerfuegbarkeit), 0));
                                                                    }

                                                                    // Restverfuegbarkeit berechnen da evtl. gerundet wird
                                                                    int iVerfuegbarkeit_Rest = iVerfuegbarkeit - iVerfuegbarkeit_Hotdeal - iVerfuegbarkeit_Hrs - iVerfuegbarkeit_Tradeshow;

                                                                    // The rounding remainder goes to the first channel
                                                                    // with a positive share, in the order HRS,
                                                                    // tradeshow, hot deal. The allotments then add up to
                                                                    // the net availability whenever at least one share
                                                                    // is set. The remainder can be negative: 7 rooms
                                                                    // split 50/50 between HRS and hot deal round to 4
                                                                    // and 4, leaving -1, so HRS gets 3. Shares totalling
                                                                    // less than 100 % also end up with the first
                                                                    // channel: 10 rooms with only HRS at 50 % give 5
                                                                    // plus a remainder of 5.
                                                                    if (cHRS.iRateHrs > 0)
                                                                    {
                                                                        iVerfuegbarkeit_Hrs = iVerfuegbarkeit_Hrs + iVerfuegbarkeit_Rest;
                                                                    }
                                                                    else
                                                                    {
                                                                        if (cHRS.iRateTradeshow > 0)
                                                                        {
                                                                            //Restkontigent & Hrs-Allotment Tradeshow
                                                                            iVerfuegbarkeit_Tradeshow = iVerfuegbarkeit_Tradeshow + iVerfuegbarkeit_Rest;
                                                                        }
                                                                        else
                                                                        {
                                                                            if (cHRS.iRateHotDeal > 0)
                                                                            {
                                                                                iVerfuegbarkeit_Hotdeal = iVerfuegbarkeit_Hotdeal + iVerfuegbarkeit_Rest;
                                                                            }
                                                                        }
                                                                    }

                                                                    #endregion

                                                                    // Rate senden falls Datum gültig
                                                                    if (cHRS.iRateHrs > 0)
                                                                    {
                                                                        // The basic rate is sent only for the codes SINGLE
                                                                        // and DOUBLE. Extra-bed codes are handled by the
                                                                        // availability block further down.
                                                                        if (sMapping_CodeGesendet.Trim().ToUpper() == "SINGLE" || sMapping_CodeGesendet.Trim().ToUpper() == "DOUBLE")
                                                                        {
                                                                            // Request for this single day. Of the four flags,
                                                                            // only the first is set here; the tradeshow, hot
                                                                            // deal and season calls set the second, third and
                                                                            // fourth. It carries the price, the HRS allotment,
                                                                            // the occupancy string and sVpCode, which comes from
                                                                            // Get_Verpflegung per category. Anreisetage,
                                                                            // Mindestaufenthalt, Stornofrist, Buchungsgarantie
                                                                            // and hot deal are passed as null, and the hotel
                                                                            // type is fixed to City.
                                                                            HRSHSVRateSaveRequest oRequest_Rate = fRequest_Rate.Create_Request(sHotelId, true, false, false, false, 1, hrsSessionId, DateTime_Temp, dPreis, iVerfuegbarkeit_Hrs, sBelegung, sVpCode, -1, -1, -1, -1, null, null, null, null, null, null, null, null, Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRS.EnumHoteltyp.City);

                                                                            #region Alle bisherigen gesammelten Rates in einen Request zusammenfügen

                                                                            // Merge step. When Check_DatenVergleich, under the
                                                                            // key "HRS", reports that the accumulator and
                                                                            // today's request match, and today is not the last
                                                                            // day of the year, the accumulator's end moves to
                                                                            // today. Otherwise a filled accumulator is sent, and
                                                                            // today's request becomes the new one. For example,
                                                                            // with prices 80, 80 and 90 on three days, the first
                                                                            // two days form one range, which is sent when the 90
                                                                            // arrives.
                                                                            if (fRequest_Rate.Check_DatenVergleich(oRequest_Basic, oRequest_Rate, "HRS", sHotelId) && DateTime_Temp != new DateTime(iJahr, 12, 31))
                                                                            //NUR wann verwenden man schaut/öffnet ob die Rates die gleichen sind
                                                                            {
                                                                                // Extends the pending range to today's end. Nothing
                                                                                // is sent on this path.
                                                                                oRequest_Basic.to = oRequest_Rate.to;
                                                                            }
                                                                            else
                                                                            {
                                                                                // A null roomType means the accumulator is still the
                                                                                // empty one created before the day loop; it is never
                                                                                // sent. In both cases, today's request takes its
                                                                                // place.
                                                                                if (oRequest_Basic.rate.room.roomType != null)
                                                                                {
                                                                                    fRequest_Rate.Send_Request(oRequest_Basic, sHotelId, false, null);
                                                                                    // From here on, the accumulator is the same object
                                                                                    // as today's request, so later merges change that
                                                                                    // request.
                                                                                    oRequest_Basic = oRequest_Rate;
                                                                                }
                                                                                else
                                                                                {
                                                                                    oRequest_Basic = oRequest_Rate;
                                                                                }

                                                                                // Rate am Ende des Jahres immer senden
                                                                                if (DateTime_Temp == new DateTime(iJahr, 12, 31))
                                                                                {
                                                                                    oRequest_Basic.to = oRequest_Rate.to;
                                                                                    // On the last day of the year the merge is bypassed.
                                                                                    // The range up to the previous day is sent first,
                                                                                    // and the last day then goes out as its own request.
                                                                                    // When that day has data, nothing stays pending as
                                                                                    // the loops move on.
                                                                                    fRequest_Rate.Send_Request(oRequest_Basic, sHotelId, false, null);
                                                                                }
                                                                            }
                                                                            #endregion
                                                                        }
                                                                    }

                                                                    // Rate trade shows senden falls Datum gültig
                                                                    if (cHRS.iRateTradeshow > 0)
                                                                    {
                                                                        // Tradeshow rate, again only for the codes SINGLE
                                                                        // and DOUBLE.
                                                                        if (sMapping_CodeGesendet.Trim().ToUpper() == "SINGLE" || sMapping_CodeGesendet.Trim().ToUpper() == "DOUBLE")
                                                                        {
                                                                            #region Alle bisherigen gesammelten Rates in einen Request zusammenfügen

                                                                            // Sets the second flag and the value 2. Unlike the
                                                                            // basic rate, it carries the Anreisetage of three
                                                                            // years, the Mindestaufenthalt, List_Stornofrist,
                                                                            // List_Buchungsgarantie, the category Id and the
                                                                            // configured hotel type.
                                                                            HRSHSVRateSaveRequest oRequest_Rate = fRequest_Rate.Create_Request(sHotelId, false, true, false, false, 2, hrsSessionId, DateTime_Temp, dPreis, iVerfuegbarkeit_Tradeshow, sBelegung, sVpCode, -1, -1, -1, -1, cAnreisetage_Jahr, cAnreisetage_Vorjahr, cAnreisetage_Nachjahr, cMindestaufenthalt, List_Stornofrist, List_Buchungsgarantie, null, List_Kategorie[iKategorie].Id.ToString(), cHRS.enumHoteltyp);

                                                                            // Follows the same merge and year-end rules as the
                                                                            // basic rate. It is compared under the key
                                                                            // "TRADESHOW" against the tradeshow accumulator
                                                                            // only.
                                                                            if (fRequest_Rate.Check_DatenVergleich(oRequest_Basic_Tradeshow, oRequest_Rate, "TRADESHOW", sHotelId) && DateTime_Temp != new DateTime(iJahr, 12, 31))
                                                                            //NUR wann verwenden man schaut/öffnet ob die Rates die gleichen sind
                                                                            {
                                                                                oRequest_Basic_Tradeshow.to = oRequest_Rate.to;
                                                                            }
                                                                            else
                                                                            {
                                                                                if (oRequest_Basic_Tradeshow.rate.room.roomType != null)
                                                                                {
                                                                                    fRequest_Rate.Send_Request(oRequest_Basic_Tradeshow, sHotelId, false, null);
                                                                                    oRequest_Basic_Tradeshow = oRequest_Rate;
                                                                                }
                                                                                else
                                                                                {
                                                                                    oRequest_Basic_Tradeshow = oRequest_Rate;
                                                                                }

                                                                                // Rate am Ende des Jahres immer senden
                                                                                if (DateTime_Temp == new DateTime(iJahr, 12, 31))
                                                                                {
                                                                                    oRequest_Basic_Tradeshow.to = oRequest_Rate.to;
                                                                                    // Year-end send of the tradeshow accumulator.
                                                                                    fRequest_Rate.Send_Request(oRequest_Basic_Tradeshow, sHotelId, false, null);
                                                                                }
                                                                            }

                                                                            #endregion
                                                                        }
                                                                    }

                                                                    // Rate hot deal senden falls Datum gültig
                                                                    if (cHRS.iRateHotDeal > 0)
                                                                    {
                                                                        // Hot deal rate, only for the codes SINGLE and
                                                                        // DOUBLE. The loop below sends at most one hot deal
                                                                        // request per day, taken from the first hot deal
                                                                        // that applies to this category, year and date.
                                                                        if (sMapping_CodeGesendet.Trim().ToUpper() == "SINGLE" || sMapping_CodeGesendet.Trim().ToUpper() == "DOUBLE")
                                                                        {
                                                                            #region Alle bisherigen gesammelten Rates in einen Request zusammenfügen

                                                                            // The hot deal list and its List_HotDeal must both
                                                                            // exist before the search starts.
                                                                            if (cHotDealGesamt != null && cHotDealGesamt.List_HotDeal != null)
                                                                            {
                                                                                // Walks the hot deals in list order. The first one
                                                                                // that passes the checks and has an L_A list for
                                                                                // this year ends the loop through one of the two
                                                                                // breaks below, whether or not it has an entry for
                                                                                // this date.
                                                                                for (int iHotDeal = 0; iHotDeal < cHotDealGesamt.List_HotDeal.Count; iHotDeal++)
                                                                                {
                                                                                    // A hot deal is considered only when it is active
                                                                                    // and has an L_K list. Its L_K entry for this
                                                                                    // category must also exist, be active, and come with
                                                                                    // an L_Z list.
                                                                                    if (cHotDealGesamt.List_HotDeal[iHotDeal].bAktiv == true && cHotDealGesamt.List_HotDeal[iHotDeal] != null && cHotDealGesamt.List_HotDeal[iHotDeal].L_K != null)
                                                                                    {
                                                                                        Kategorie cHotDealKategorie = cHotDealGesamt.List_HotDeal[iHotDeal].L_K.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);

                                                                                        if (cHotDealKategorie != null)
                                                                                        {
                                                                                            if (cHotDealKategorie.bAktiv == true && cHotDealGesamt.List_HotDeal[iHotDeal].L_Z != null)
                                                                                            {
                                                                                                // Prüfen ob HotDeal zugelassen ist
                                                                                                Zulassen cHotDealZulassen = cHotDealGesamt.List_HotDeal[iHotDeal].L_Z.FirstOrDefault(o => o.iJahr == iJahr);

                                                                                                // The L_Z entry for the year being sent must exist
                                                                                                // and have an L_A list. Only then is the date looked
                                                                                                // up.
                                                                                                if (cHotDealZulassen != null && cHotDealZulassen.L_A != null)
                                                                                                {
                                                                                                    // Prüfen ob HotDeal am Datum aktiv gesetzt ist
                                                                                                    Aktiv cHotDealDatum = cHotDealZulassen.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                                                                    // A date entry exists, so this hot deal produces the
                                                                                                    // day's request, even when the entry itself is
                                                                                                    // marked inactive.
                                                                                                    if (cHotDealDatum != null)
                                                                                                    {
                                                                                                        // The hot deal price defaults to the normal day
                                                                                                        // price. If the hot deal carries a price for this
                                                                                                        // category, Get_Preis is called again with the hot
                                                                                                        // deal flag, that price and the hot deal's
                                                                                                        // enumPreisart, still starting from the stored daily
                                                                                                        // price.
                                                                                                        double dPreisHotdeal = dPreis;

                                                                                                        if (cHotDealGesamt.List_HotDeal[iHotDeal].L_P != null)
                                                                                                        {
                                                                                                            Preis cHotDealPreis = cHotDealGesamt.List_HotDeal[iHotDeal].L_P.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);

                                                                                                            if (cHotDealPreis != null)
                                                                                                            {
                                                                                                                dPreisHotdeal = Get_Preis(cHRS, sHotelId, cPreisDatum.dPreis, List_Kategorie[iKategorie].Id, DateTime_Temp, List_HpVp, cHpVpPreisliste, iBelegung_int, bHotlineV4, true, cHotDealPreis.dPreis, cHotDealGesamt.List_HotDeal[iHotDeal].enumPreisart);
                                                                                                            }
                                                                                                        }

                                                                                                        // HotDeal als Aktionspreis senden falls verfügbar
                                                                                                        if (cHotDealDatum.bAktiv == false)
                                                                                                        {
                                                                                                            // An inactive date entry still produces a request,
                                                                                                            // but with an allotment of 0. The variable is
                                                                                                            // recomputed for each day, so this affects only the
                                                                                                            // current day.
                                                                                                            iVerfuegbarkeit_Hotdeal = 0;
                                                                                                        }

                                                                                                        // -1 is sent unless the hot deal's validity is
                                                                                                        // VorAnkunft. In that case its iVorAnkunft value is
                                                                                                        // sent instead.
                                                                                                        int iVorAnkunftTage_Hotdeal = -1;

                                                                                                        if (cHotDealGesamt.List_HotDeal[iHotDeal].enumGueltigkeit == HotDeal.EnumGueltigkeit.VorAnkunft)
                                                                                                        {
                                                                                                            iVorAnkunftTage_Hotdeal = cHotDealGesamt.List_HotDeal[iHotDeal].iVorAnkunft;
                                                                                                        }

                                                                                                        // Sets the third flag. It carries the hot deal price
                                                                                                        // and allotment, iVorauszahlung and iErstattung, the
                                                                                                        // VorAnkunft days, the Anreisetage and
                                                                                                        // Mindestaufenthalt, and the hot deal object itself.
                                                                                                        // List_Stornofrist and List_Buchungsgarantie are
                                                                                                        // null here.
                                                                                                        HRSHSVRateSaveRequest oRequest_RateHotdeal = fRequest_Rate.Create_Request(sHotelId, false, false, true, false, 1, hrsSessionId, DateTime_Temp, dPreisHotdeal, iVerfuegbarkeit_Hotdeal, sBelegung, sVpCode, -1, cHotDealGesamt.List_HotDeal[iHotDeal].iVorauszahlung, cHotDealGesamt.List_HotDeal[iHotDeal].iErstattung, iVorAnkunftTage_Hotdeal, cAnreisetage_Jahr, cAnreisetage_Vorjahr, cAnreisetage_Nachjahr, cMindestaufenthalt, null, null, cHotDealGesamt.List_HotDeal[iHotDeal], List_Kategorie[iKategorie].Id.ToString(), cHRS.enumHoteltyp);

                                                                                                        // Merged under the key "HOTDEAL" into the single hot
                                                                                                        // deal accumulator of this category, with the same
                                                                                                        // send and year-end rules as the basic rate.
                                                                                                        if (fRequest_Rate.Check_DatenVergleich(oRequest_Rate_Basic_Hotdeal, oRequest_RateHotdeal, "HOTDEAL", sHotelId) && DateTime_Temp != new DateTime(iJahr, 12, 31))
                                                                                                        {
                                                                                                            //NUR wann verwenden man schaut/öffnet ob die Rates die gleichen sind
                                                                                                            oRequest_Rate_Basic_Hotdeal.to = oRequest_RateHotdeal.to;
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            if (oRequest_Rate_Basic_Hotdeal.rate.room.roomType != null)
                                                                                                            {
                                                                                                                fRequest_Rate.Send_Request(oRequest_Rate_Basic_Hotdeal, sHotelId, false, null);
                                                                                                                oRequest_Rate_Basic_Hotdeal = oRequest_RateHotdeal;
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                oRequest_Rate_Basic_Hotdeal = oRequest_RateHotdeal;
                                                                                                            }

                                                                                                            // Rate am Ende des Jahres immer senden
                                                                                                            if (DateTime_Temp == new DateTime(iJahr, 12, 31))
                                                                                                            {
                                                                                                                oRequest_Rate_Basic_Hotdeal.to = oRequest_RateHotdeal.to;
                                                                                                                // Year-end send of the hot deal accumulator. It is
                                                                                                                // reached only when a hot deal request was built for
                                                                                                                // the last day.
                                                                                                                fRequest_Rate.Send_Request(oRequest_Rate_Basic_Hotdeal, sHotelId, false, null);
                                                                                                            }
                                                                                                        }

                                                                                                        // Ends the search once this day's hot deal request
                                                                                                        // has been merged or sent.
                                                                                                        break;
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        // The first hot deal that reached this point has no
                                                                                                        // entry for this date. The search still ends here,
                                                                                                        // so later hot deals in the list are not checked for
                                                                                                        // this day.
                                                                                                        break;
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

                                                                    #region Verfuegbarkeiten Extrabed

                                                                    // Extra-bed codes, meaning any mapped code other
                                                                    // than SINGLE or DOUBLE, send category availability
                                                                    // instead of rates. This block runs regardless of
                                                                    // the channel percentages. It sends the full net
                                                                    // availability together with the raw occupancy
                                                                    // value, the price list, the three mapping ids, the
                                                                    // HRS settings and the Hp Vp data.
                                                                    if (sMapping_CodeGesendet.Trim().ToUpper() != "SINGLE" && sMapping_CodeGesendet.Trim().ToUpper() != "DOUBLE")
                                                                    {
                                                                        // Verfügbarkeit senden 
                                                                        HRSHSVCategoryAvailabilitySaveRequest oRequest_Verfuegbarkeit_Neu = fRequest_Verfuegbarkeit.Create_Request(sHotelId, hrsSessionId, sMapping_CodeGesendet, iVerfuegbarkeit, sBelegung, DateTime_Temp, dPreis, iBelegung, cPreisliste, sMapping_Single, sMapping_Double, sMapping_Extrabed, cHRS, List_HpVp, cHpVpPreisliste);

                                                                        // Verfügbarkeit immer am Ende vom Jahr senden
                                                                        if (fRequest_Verfuegbarkeit.Check_DatenVergleich(oRequest_Verfuegbarkeit, oRequest_Verfuegbarkeit_Neu, sHotelId) && DateTime_Temp != new DateTime(iJahr, 12, 31))
                                                                        //NUR wann verwenden man schaut/öffnet ob die Rates die gleichen sind
                                                                        {
                                                                            // Matching availability on any day but the last
                                                                            // extends the pending range. Check_DatenVergleich
                                                                            // takes no key string here.
                                                                            oRequest_Verfuegbarkeit.to = oRequest_Verfuegbarkeit_Neu.to;
                                                                        }
                                                                        else
                                                                        {
                                                                            // A null categoryType marks the empty accumulator
                                                                            // from before the day loop; it is replaced without
                                                                            // being sent. On the last day, the pending range is
                                                                            // sent first and the last day follows as its own
                                                                            // request, as with the rates.
                                                                            if (oRequest_Verfuegbarkeit.categoryAvailability.categoryType != null)
                                                                            {
                                                                                fRequest_Verfuegbarkeit.Send_Request(oRequest_Verfuegbarkeit, sHotelId, false, null);
                                                                                oRequest_Verfuegbarkeit = oRequest_Verfuegbarkeit_Neu;
                                                                            }
                                                                            else
                                                                            {
                                                                                oRequest_Verfuegbarkeit = oRequest_Verfuegbarkeit_Neu;
                                                                            }

                                                                            // Verfügbarkeit immer am Ende vom Jahr senden
                                                                            if (DateTime_Temp == new DateTime(iJahr, 12, 31))
                                                                            {
                                                                                oRequest_Verfuegbarkeit.to = oRequest_Verfuegbarkeit_Neu.to;
                                                                                // Year-end send of the availability accumulator.
                                                                                fRequest_Verfuegbarkeit.Send_Request(oRequest_Verfuegbarkeit, sHotelId, false, null);
                                                                            }
                                                                        }
                                                                    }

                                                                    #endregion
                                                                    #endregion
                                                                }
                                                            }
                                                        }

                                                        #endregion
                                                        #endregion
                                                    }
                                                    else
                                                    {
                                                        #region Preis & Verfuegbarkeiten

                                                        #region Variante RESORT -> Season

                                                        // Season branch for every hotel type other than
                                                        // City. It keeps three accumulators: season rate,
                                                        // hot deal and extra-bed availability. Unlike in the
                                                        // city branch, their from is not preset. Empty
                                                        // accumulators are recognised by a null roomType or
                                                        // categoryType, as before.
                                                        if (cPerson.L_PD != null && cPreis.L_V != null)
                                                        {
                                                            // Season rate accumulator, with a season extension
                                                            // and its arrival and reservable week-day objects.
                                                            // room is created so that the roomType check at the
                                                            // flush step can be read.
                                                            HRSHSVRateSaveRequest oRequest_Basic = new HRSHSVRateSaveRequest();
                                                            oRequest_Basic.locale = new HRSLocale();
                                                            oRequest_Basic.session = new HRSHSVSession();
                                                            oRequest_Basic.rate = new HRSHSVRate();

                                                            oRequest_Basic.rate.seasonRateExtension = new HRSHSVSeasonRateExtension();
                                                            oRequest_Basic.rate.seasonRateExtension.arrivalDays = new HRSHSVWeekRateDays();
                                                            oRequest_Basic.rate.seasonRateExtension.reservableDays = new HRSHSVWeekRateDays();
                                                            oRequest_Basic.rate.room = new HRSHSVRoom();

                                                            // Hot deal accumulator, shared by all hot deals of
                                                            // this category, as in the city branch.
                                                            HRSHSVRateSaveRequest oRequest_Rate_Basic_Hotdeal = new HRSHSVRateSaveRequest();
                                                            oRequest_Rate_Basic_Hotdeal.locale = new HRSLocale();
                                                            oRequest_Rate_Basic_Hotdeal.session = new HRSHSVSession();
                                                            oRequest_Rate_Basic_Hotdeal.rate = new HRSHSVRate();
                                                            oRequest_Rate_Basic_Hotdeal.rate.hotDealRateExtension = new HRSHSVHotDealRateExtension();
                                                            oRequest_Rate_Basic_Hotdeal.rate.hotDealRateExtension.arrivalDays = new HRSHSVWeekRateDays();
                                                            oRequest_Rate_Basic_Hotdeal.rate.hotDealRateExtension.reservableDays = new HRSHSVWeekRateDays();
                                                            oRequest_Rate_Basic_Hotdeal.rate.room = new HRSHSVRoom();

                                                            #region Verfuegbarkeiten (Single & Double)

                                                            // Availability accumulator for extra-bed codes. Its
                                                            // nested objects exist for the categoryType check at
                                                            // the flush step.
                                                            HRSHSVCategoryAvailabilitySaveRequest oRequest_Verfuegbarkeit = new HRSHSVCategoryAvailabilitySaveRequest();
                                                            oRequest_Verfuegbarkeit.session = new HRSHSVSession();
                                                            oRequest_Verfuegbarkeit.locale = new HRSLocale();
                                                            oRequest_Verfuegbarkeit.categoryAvailability = new HRSHSVCategoryAvailability();
                                                            oRequest_Verfuegbarkeit.categoryAvailability.categoryRoom = new HRSHSVCategoryRoom();

                                                            #endregion

                                                            // Same day loop as the city branch: from the start
                                                            // day to the last day of the year, at midnight,
                                                            // skipping days that lack a price or an availability
                                                            // entry.
                                                            for (DateTime DateTime_Temp = DateTime_Start.Date; DateTime_Temp <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                                            {
                                                                #region Daten holen

                                                                PreisDatum cPreisDatum = cPerson.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                                Admin.Preise.Verfuegbarkeit cVerfuegbarkeit = cPreis.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                                #endregion

                                                                if (cPreisDatum != null && cVerfuegbarkeit != null)
                                                                {
                                                                    #region Preis & Verfuegbarkeit

                                                                    // Day price and net availability are derived exactly
                                                                    // as in the city branch: Get_Preis on the stored
                                                                    // price, then the day's count minus the EF amount.
                                                                    double dPreis = Get_Preis(cHRS, sHotelId, cPreisDatum.dPreis, List_Kategorie[iKategorie].Id, DateTime_Temp, List_HpVp, cHpVpPreisliste, iBelegung_int, bHotlineV4);
                                                                    int iVerfuegbarkeit = cVerfuegbarkeit.iAnz - iEF_Verfuegbarkeit;

                                                                    int iVerfuegbarkeit_Hrs = 0;
                                                                    // Only two channels exist here. Hotel types other
                                                                    // than City get no tradeshow allotment.
                                                                    int iVerfuegbarkeit_Hotdeal = 0;

                                                                    #region Kontingent berücksichtigen

                                                                    // Identical to the city branch: every Kontingent
                                                                    // still valid on this day subtracts its amount for
                                                                    // this category and date.
                                                                    for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                                                    {
                                                                        if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date >= DateTime_Temp.Date)
                                                                        {
                                                                            KontingentVerfuegbarkeitListe cKontingentVerfuegbarkeitListe = List_KontigentVerfuegbarkeit.FirstOrDefault(o => o.Id == List_Kontingente[iKontingent].Id && o.iMonat == DateTime_Temp.Month);

                                                                            if (cKontingentVerfuegbarkeitListe != null && cKontingentVerfuegbarkeitListe.L_K != null)
                                                                            {
                                                                                Admin.Zusatzoptionen.Kontingent.Kategorie cEinzelKontingentKategorie = cKontingentVerfuegbarkeitListe.L_K.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);

                                                                                if (cEinzelKontingentKategorie != null && cEinzelKontingentKategorie.L_V != null)
                                                                                {
                                                                                    Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit cEinzelVerfuegbarkeit = cEinzelKontingentKategorie.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                                                    if (cEinzelVerfuegbarkeit != null)
                                                                                    {
                                                                                        iVerfuegbarkeit = iVerfuegbarkeit - cEinzelVerfuegbarkeit.iAnz;
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }

                                                                    // Clamped to 0, as in the city branch.
                                                                    if (iVerfuegbarkeit < 0)
                                                                    {
                                                                        iVerfuegbarkeit = 0;
                                                                    }

                                                                    #endregion

                                                                    #region Check für Hrs-Allotment

                                                                    // Shares use the same midpoint-to-even rounding. For
                                                                    // example, 9 rooms with HRS 60 % and hot deal 40 %
                                                                    // give 5.4, rounded to 5, and 3.6, rounded to 4,
                                                                    // leaving a remainder of 0.
                                                                    if (cHRS.iRateHrs > 0)
                                                                    {
                                                                        iVerfuegbarkeit_Hrs = Convert.ToInt32(Math.Round(((cHRS.iRateHrs / 100.0) * iVerfuegbarkeit), 0));
                                                                    }

                                                                    if (cHRS.iRateHotDeal > 0)
                                                                    {
                                                                        iVerfuegbarkeit_Hotdeal = Convert.ToInt32(Math.Round(((cHRS.iRateHotDeal / 100.0) * iVerfuegbarkeit), 0));
                                                                    }

                                                                    // Restverfuegbarkeit berechnen da evtl. gerundet wird
                                                                    int iVerfuegbarkeit_Rest = iVerfuegbarkeit - iVerfuegbarkeit_Hotdeal - iVerfuegbarkeit_Hrs;

                                                                    // The remainder goes to HRS when it has a share, and
                                                                    // otherwise to the hot deal channel. For example,
                                                                    // with 10 rooms and only a hot deal share of 30 %,
                                                                    // the hot deal allotment is 3 plus 7, so 10.
                                                                    if (cHRS.iRateHrs > 0)
                                                                    {
                                                                        iVerfuegbarkeit_Hrs = iVerfuegbarkeit_Hrs + iVerfuegbarkeit_Rest;
                                                                    }
                                                                    else
                                                                    {
                                                                        if (cHRS.iRateHotDeal > 0)
                                                                        {
                                                                            iVerfuegbarkeit_Hotdeal = iVerfuegbarkeit_Hotdeal + iVerfuegbarkeit_Rest;
                                                                        }
                                                                    }

                                                                    #endregion

                                                                    // Rate senden falls Datum gültig
                                                                    if (cHRS.iRateHrs > 0)
                                                                    {
                                                                        // Season rate, only for the codes SINGLE and DOUBLE.
                                                                        if (sMapping_CodeGesendet.Trim().ToUpper() == "SINGLE" || sMapping_CodeGesendet.Trim().ToUpper() == "DOUBLE")
                                                                        {
                                                                            #region Alle bisherigen gesammelten Rates in einen Request zusammenfügen

                                                                            // Sets the fourth flag. Instead of the "single" or
                                                                            // "double" string, it passes the mapping code itself
                                                                            // as occupancy. It also carries the Anreisetage,
                                                                            // Mindestaufenthalt, List_Stornofrist,
                                                                            // List_Buchungsgarantie, category Id and hotel type.
                                                                            HRSHSVRateSaveRequest oRequest_Rate = fRequest_Rate.Create_Request(sHotelId, false, false, false, true, 1, hrsSessionId, DateTime_Temp, dPreis, iVerfuegbarkeit_Hrs, sMapping_CodeGesendet, sVpCode, -1, -1, -1, -1, cAnreisetage_Jahr, cAnreisetage_Vorjahr, cAnreisetage_Nachjahr, cMindestaufenthalt, List_Stornofrist, List_Buchungsgarantie, null, List_Kategorie[iKategorie].Id.ToString(), cHRS.enumHoteltyp);

                                                                            // Merged under the key "SEASON" with the same rules
                                                                            // as the city rates. Matching days before the last
                                                                            // one extend the range, any other day flushes it,
                                                                            // and the last day goes out as its own request.
                                                                            if (fRequest_Rate.Check_DatenVergleich(oRequest_Basic, oRequest_Rate, "SEASON", sHotelId) && DateTime_Temp != new DateTime(iJahr, 12, 31))
                                                                            //NUR wann verwenden man schaut/öffnet ob die Rates die gleichen sind
                                                                            {
                                                                                oRequest_Basic.to = oRequest_Rate.to;
                                                                            }
                                                                            else
                                                                            {
                                                                                if (oRequest_Basic.rate.room.roomType != null)
                                                                                {
                                                                                    fRequest_Rate.Send_Request(oRequest_Basic, sHotelId, false, null);
                                                                                    oRequest_Basic = oRequest_Rate;
                                                                                }
                                                                                else
                                                                                {
                                                                                    oRequest_Basic = oRequest_Rate;
                                                                                }

                                                                                // Rate am Ende des Jahres immer senden
                                                                                if (DateTime_Temp == new DateTime(iJahr, 12, 31))
                                                                                {
                                                                                    oRequest_Basic.to = oRequest_Rate.to;
                                                                                    // Year-end send of the season rate accumulator.
                                                                                    fRequest_Rate.Send_Request(oRequest_Basic, sHotelId, false, null);
                                                                                }
                                                                            }

                                                                            #endregion
                                                                        }
                                                                    }

                                                                    #region Verfuegbarkeiten Extrabed

                                                                    // Extra-bed availability is built and merged exactly
                                                                    // as in the city branch. In this branch it runs
                                                                    // before the hot deal block. Each block has its own
                                                                    // accumulator, so the order only changes the
                                                                    // sequence of sends within a day.
                                                                    if (sMapping_CodeGesendet.Trim().ToUpper() != "SINGLE" && sMapping_CodeGesendet.Trim().ToUpper() != "DOUBLE")
                                                                    {
                                                                        HRSHSVCategoryAvailabilitySaveRequest oRequest_Verfuegbarkeit_Neu = fRequest_Verfuegbarkeit.Create_Request(sHotelId, hrsSessionId, sMapping_CodeGesendet, iVerfuegbarkeit, sBelegung, DateTime_Temp, dPreis, iBelegung, cPreisliste, sMapping_Single, sMapping_Double, sMapping_Extrabed, cHRS, List_HpVp, cHpVpPreisliste);

                                                                        // Verfügbarkeiten immer am Ende vom Jahr schicken -> Letztes Datum immer senden
                                                                        if (fRequest_Verfuegbarkeit.Check_DatenVergleich(oRequest_Verfuegbarkeit, oRequest_Verfuegbarkeit_Neu, sHotelId) && DateTime_Temp != new DateTime(iJahr, 12, 31))
                                                                        //NUR wann verwenden man schaut/öffnet ob die Rates die gleichen sind
                                                                        {
                                                                            oRequest_Verfuegbarkeit.to = oRequest_Verfuegbarkeit_Neu.to;
                                                                        }
                                                                        else
                                                                        {
                                                                            if (oRequest_Verfuegbarkeit.categoryAvailability.categoryType != null)
                                                                            {
                                                                                fRequest_Verfuegbarkeit.Send_Request(oRequest_Verfuegbarkeit, sHotelId, false, null);
                                                                                oRequest_Verfuegbarkeit = oRequest_Verfuegbarkeit_Neu;
                                                                            }
                                                                            else
                                                                            {
                                                                                oRequest_Verfuegbarkeit = oRequest_Verfuegbarkeit_Neu;
                                                                            }

                                                                            // Verfügbarkeiten immer am Ende vom Jahr schicken
                                                                            if (DateTime_Temp == new DateTime(iJahr, 12, 31))
                                                                            {
                                                                                oRequest_Verfuegbarkeit.to = oRequest_Verfuegbarkeit_Neu.to;
                                                                                // Year-end send of the availability accumulator in
                                                                                // the season branch.
                                                                                fRequest_Verfuegbarkeit.Send_Request(oRequest_Verfuegbarkeit, sHotelId, false, null);
                                                                            }
                                                                        }
                                                                    }

                                                                    #endregion

                                                                    // Rate hot deal senden falls Datum gültig
                                                                    if (cHRS.iRateHotDeal > 0)
                                                                    {
                                                                        // Hot deal handling is identical to the city branch.
                                                                        // At most one hot deal request is sent per day,
                                                                        // taken from the first hot deal that applies and
                                                                        // merged into the shared hot deal accumulator under
                                                                        // "HOTDEAL".
                                                                        if (sMapping_CodeGesendet.Trim().ToUpper() == "SINGLE" || sMapping_CodeGesendet.Trim().ToUpper() == "DOUBLE")
                                                                        {
                                                                            #region Alle bisherigen gesammelten Rates in einen Request zusammenfügen

                                                                            if (cHotDealGesamt != null && cHotDealGesamt.List_HotDeal != null)
                                                                            {
                                                                                // The first hot deal that passes the activity checks
                                                                                // and has an L_A list for this year ends the search,
                                                                                // whether or not it has an entry for this date.
                                                                                for (int iHotDeal = 0; iHotDeal < cHotDealGesamt.List_HotDeal.Count; iHotDeal++)
                                                                                {
                                                                                    if (cHotDealGesamt.List_HotDeal[iHotDeal].bAktiv == true && cHotDealGesamt.List_HotDeal[iHotDeal] != null && cHotDealGesamt.List_HotDeal[iHotDeal].L_K != null)
                                                                                    {
                                                                                        Kategorie cHotDealKategorie = cHotDealGesamt.List_HotDeal[iHotDeal].L_K.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);

                                                                                        if (cHotDealKategorie != null)
                                                                                        {
                                                                                            if (cHotDealKategorie.bAktiv == true && cHotDealGesamt.List_HotDeal[iHotDeal].L_Z != null)
                                                                                            {
                                                                                                // Prüfen ob HotDeal zugelassen ist
                                                                                                Zulassen cHotDealZulassen = cHotDealGesamt.List_HotDeal[iHotDeal].L_Z.FirstOrDefault(o => o.iJahr == iJahr);

                                                                                                if (cHotDealZulassen != null && cHotDealZulassen.L_A != null)
                                                                                                {
                                                                                                    // Prüfen ob HotDeal am Datum aktiv gesetzt ist
                                                                                                    Aktiv cHotDealDatum = cHotDealZulassen.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                                                                    if (cHotDealDatum != null)
                                                                                                    {
                                                                                                        double dPreisHotdeal = dPreis;

                                                                                                        if (cHotDealGesamt.List_HotDeal[iHotDeal].L_P != null)
                                                                                                        {
                                                                                                            Preis cHotDealPreis = cHotDealGesamt.List_HotDeal[iHotDeal].L_P.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);

                                                                                                            if (cHotDealPreis != null)
                                                                                                            {
                                                                                                                // The hot deal price is recomputed from the stored
                                                                                                                // daily price when the hot deal has a price for this
                                                                                                                // category. Otherwise the normal day price is kept.
                                                                                                                dPreisHotdeal = Get_Preis(cHRS, sHotelId, cPreisDatum.dPreis, List_Kategorie[iKategorie].Id, DateTime_Temp, List_HpVp, cHpVpPreisliste, iBelegung_int, bHotlineV4, true, cHotDealPreis.dPreis, cHotDealGesamt.List_HotDeal[iHotDeal].enumPreisart);
                                                                                                            }
                                                                                                        }

                                                                                                        // HotDeal als Aktionspreis senden falls verfügbar
                                                                                                        if (cHotDealDatum.bAktiv == false)
                                                                                                        {
                                                                                                            // An inactive date entry still produces a request,
                                                                                                            // with an allotment of 0 for this day only.
                                                                                                            iVerfuegbarkeit_Hotdeal = 0;
                                                                                                        }

                                                                                                        // -1 unless the hot deal's validity is VorAnkunft,
                                                                                                        // in which case its iVorAnkunft value is sent.
                                                                                                        int iVorAnkunftTage_Hotdeal = -1;

                                                                                                        if (cHotDealGesamt.List_HotDeal[iHotDeal].enumGueltigkeit == HotDeal.EnumGueltigkeit.VorAnkunft)
                                                                                                        {
                                                                                                            iVorAnkunftTage_Hotdeal = cHotDealGesamt.List_HotDeal[iHotDeal].iVorAnkunft;
                                                                                                        }

                                                                                                        // Built with the same arguments as the city branch's
                                                                                                        // hot deal request, including the configured hotel
                                                                                                        // type.
                                                                                                        HRSHSVRateSaveRequest oRequest_RateHotdeal = fRequest_Rate.Create_Request(sHotelId, false, false, true, false, 1, hrsSessionId, DateTime_Temp, dPreisHotdeal, iVerfuegbarkeit_Hotdeal, sBelegung, sVpCode, -1, cHotDealGesamt.List_HotDeal[iHotDeal].iVorauszahlung, cHotDealGesamt.List_HotDeal[iHotDeal].iErstattung, iVorAnkunftTage_Hotdeal, cAnreisetage_Jahr, cAnreisetage_Vorjahr, cAnreisetage_Nachjahr, cMindestaufenthalt, null, null, cHotDealGesamt.List_HotDeal[iHotDeal], List_Kategorie[iKategorie].Id.ToString(), cHRS.enumHoteltyp);

                                                                                                        // Uses the same merge and year-end send rules as
                                                                                                        // every other accumulator.
                                                                                                        if (fRequest_Rate.Check_DatenVergleich(oRequest_Rate_Basic_Hotdeal, oRequest_RateHotdeal, "HOTDEAL", sHotelId) && DateTime_Temp != new DateTime(iJahr, 12, 31))
                                                                                                        {
                                                                                                            //NUR wann verwenden man schaut/öffnet ob die Rates die gleichen sind
                                                                                                            oRequest_Rate_Basic_Hotdeal.to = oRequest_RateHotdeal.to;
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            if (oRequest_Rate_Basic_Hotdeal.rate.room.roomType != null)
                                                                                                            {
                                                                                                                fRequest_Rate.Send_Request(oRequest_Rate_Basic_Hotdeal, sHotelId, false, null);
                                                                                                                oRequest_Rate_Basic_Hotdeal = oRequest_RateHotdeal;
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                oRequest_Rate_Basic_Hotdeal = oRequest_RateHotdeal;
                                                                                                            }

                                                                                                            // Rate am Ende des Jahres immer senden
                                                                                                            if (DateTime_Temp == new DateTime(iJahr, 12, 31))
                                                                                                            {
                                                                                                                oRequest_Rate_Basic_Hotdeal.to = oRequest_RateHotdeal.to;
                                                                                                                // Year-end send of the hot deal accumulator. It is
                                                                                                                // reached only when a hot deal request was built for
                                                                                                                // the last day.
                                                                                                                fRequest_Rate.Send_Request(oRequest_Rate_Basic_Hotdeal, sHotelId, false, null);
                                                                                                            }
                                                                                                        }

                                                                                                        // Ends the search after this day's hot deal request.
                                                                                                        break;
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        // Ends the search even though no date entry was
                                                                                                        // found for this hot deal.
                                                                                                        break;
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
                                                                    #endregion
                                                                }
                                                            }
                                                        }

                                                        #endregion
                                                        #endregion
                                                    }

                                                    #endregion
                                                }
                                            }
                                        }
                                    }
                                }
                                #endregion // nicht behalten
                            }
                        }

                        #endregion

                        // Logout senden
                        cLogout.Logout(hrsSessionId);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures go to the error protocol with the hotel id, class name, method name,
                // message and stack trace, and are then emailed. The exception is not rethrown,
                // and nothing here undoes any request sent before the failure.
                fFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                fFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
    }
}
