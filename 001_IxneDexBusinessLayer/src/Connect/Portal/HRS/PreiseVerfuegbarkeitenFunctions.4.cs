/*
 * Turns a table of changed price rows into batched rate requests and category-availability
 * requests for the one hotel interface set up for a hotel. Send_PreiseAenderung loads the
 * interface settings, the category list and the data that does not depend on the year once, then
 * logs in to get a session. It then walks the table row by row and reloads the price list, arrival
 * days, minimum stay and board-surcharge prices whenever the row's year changes. Each usable row
 * becomes a date, a person count, a price and a share of the free rooms, and its requests are
 * appended to five separate lists chosen by the category mapping and the hotel type. Only after
 * the last row are the lists handed to Check_Listen and the session logged out. Any exception is
 * written to the error protocol and mailed instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using static IxneDex.BusinessLayer.Systeme;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Rabatte;
using Hrs = IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRSFunctions;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt;
using IxneDex.BusinessLayer.Admin.Konfiguration;

namespace IxneDex.BusinessLayer.Connect.Portal.HRS
{
    using IxneDex = global::IxneDex;
    public partial class PreiseVerfuegbarkeitenFunctions
    {
        /// <summary>
        /// Reads the columns JAHR, TAG, KATEGORIE_ID, PERSONENANZAHL, WERT_NEU and HRS of every
        /// row, so the table must carry all of them. sUser is only used to fetch the interface
        /// settings and the yearly price list. The method returns nothing: its effects reach the
        /// outside only through Check_Listen, Update_AenderungenSchnittstelle, the run protocol and
        /// the error protocol and mail.
        /// </summary>
        public void Send_PreiseAenderung(DataTable DataTable_Temp, string sHotelId, string sUser)
        {
            // Declared before the try block because the catch handler uses it to write the error
            // protocol and the error mail.
            Functions Functions_Temp = new Functions();
            // The same builder instance both creates the per-row rate requests inside the loop and
            // submits the four collected rate lists after the loop.
            HRSHSVRateSaveRequestFunctions RateSaveRequestFunctions_Temp = new HRSHSVRateSaveRequestFunctions();
            // The same builder instance creates the per-row category-availability requests and
            // later submits their list, mirroring the rate builder above.
            HRSHSVCategoryAvailabilitySaveRequestFunctions RateCategoryAvailabilitySaveRequestFunctions_Temp = new HRSHSVCategoryAvailabilitySaveRequestFunctions();
            // Used once, right after login, to run Check_Raten with the new session before any
            // request is built.
            HRSHSVGroupsRequestFunctions RateGroupsRequestFunctions_Temp = new HRSHSVGroupsRequestFunctions();
            try
            {
                // Everything created from here on exists only inside the try, so any failure while
                // loading data or building requests ends in the catch block.
                Hrs HrsFunctions_Temp = new Hrs();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                PreiseFunctions PreiseFunctions_Temp = new PreiseFunctions();
                AnreisetageFunctions AnreisetageFunctions_Temp = new AnreisetageFunctions();
                MindestaufenthaltFunctions MindestaufenthaltFunctions_Temp = new MindestaufenthaltFunctions();
                HotDealFunctions HotDealFunctions_Temp = new HotDealFunctions();
                BuchungsgarantieFunctions BuchungsgarantieFunctions_Temp = new BuchungsgarantieFunctions();
                HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions_Temp = new HpVpZuschlagDatenFunctions();
                HpVpZuschlagPreiseFunctions HpVpZuschlagPreiseFunctions_Temp = new HpVpZuschlagPreiseFunctions();

                // Interface settings for the hotel. They supply the active flag, the remote hotel
                // id used at login, the hotel type, the three rate percentages and a per-category
                // availability list that is subtracted from the free rooms further down.
                IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRS Hrs_Temp = HrsFunctions_Temp.Get_HRS(sHotelId, sUser);
                // All categories of the hotel, fetched once. Rows are matched to them by
                // KATEGORIE_ID, and a row whose id is not in this list produces nothing.
                List<IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie> List_Kategorie_Temp = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                // Cancellation deadlines do not depend on the year, so they are loaded once and
                // passed unchanged into every tradeshow and season request.
                List<Stornofrist> List_Stornofrist_Temp = Get_StornofristListe(sHotelId);
                // Starts empty and is replaced inside the row loop whenever a row's year differs
                // from the cached year. The arrival-day objects, minimum stay and surcharge price
                // list below follow the same rule.
                IxneDex.BusinessLayer.Admin.Preise.Preisliste Preisliste_Perioden_Aktuell_Temp = new IxneDex.BusinessLayer.Admin.Preise.Preisliste();
                Anreisetage Anreisetage_VorJahr_Temp = new Anreisetage();
                Anreisetage Anreisetage_Aktuell_Temp = new Anreisetage();
                Anreisetage Anreisetage_NachJahr_Temp = new Anreisetage();
                Mindestaufenthalt Mindestaufenthalt_Temp = new Mindestaufenthalt();
                List<Buchungsgarantie> List_Buchungsgarantie_Temp = new List<Buchungsgarantie>();
                // Board-surcharge definitions are fetched once for the whole call. Together with
                // the surcharge price list for the current year, they are fed into every Get_Preis
                // call and every category-availability request.
                List<HpVpZuschlagDaten> List_HpVpZuschlagDaten_Temp = HpVpZuschlagDatenFunctions_Temp.Get_HpVpZuschlaege(sHotelId);
                IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.Preisliste Preisliste_HpVpZuschlagPreise_Temp = new IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.Preisliste();
                bool bHotlineV4Aktiv_Temp;

                // Booking guarantees are collected for the current calendar year and the next two,
                // based on the local clock at call time. Every tradeshow and season request
                // receives exactly these three entries, whatever the year of the row.
                List_Buchungsgarantie_Temp.Add(BuchungsgarantieFunctions_Temp.Get_Buchungsgarantie(DateTime.Now.Year, sHotelId, "Connect"));
                List_Buchungsgarantie_Temp.Add(BuchungsgarantieFunctions_Temp.Get_Buchungsgarantie(DateTime.Now.AddYears(1).Year, sHotelId, "Connect"));
                List_Buchungsgarantie_Temp.Add(BuchungsgarantieFunctions_Temp.Get_Buchungsgarantie(DateTime.Now.AddYears(2).Year, sHotelId, "Connect"));
                // Read once per call and forwarded unchanged to every Get_Preis call, both for
                // normal and for hot-deal prices.
                bHotlineV4Aktiv_Temp = Functions_Temp.Check_HotlineV4Aktiv(sHotelId);

                // No session is opened and no row is read unless the hotel id passes Check_HotelId
                // and the interface settings are active. Otherwise the method ends after the data
                // loads above without sending anything or changing the table.
                if (Functions_Temp.Check_HotelId(sHotelId) == true && Hrs_Temp.bAktiv == true)
                {
                    // Login and logout objects are only needed once the hotel and its interface
                    // have been found active.
                    HRSHSVLoginRequestFunctions LoginRequestFunctions_Temp = new HRSHSVLoginRequestFunctions();
                    HRSHSVLogoutRequestFunctions LogoutRequestFunctions_Temp = new HRSHSVLogoutRequestFunctions();

                    // Filled by Login through the ref parameter; it is only inspected when no
                    // session id comes back.
                    string sError_Temp = "";
                    // An empty session id is treated as a failed login. On success the session id
                    // is threaded into Check_Raten, into every request built below and finally
                    // into Logout.
                    string sSessionId_Temp = LoginRequestFunctions_Temp.Login(ref sError_Temp, Hrs_Temp.sHotelIdHrs, sHotelId);
                    // Without a session there is nothing to log out, so the method returns here
                    // before any row is read and without calling Logout.
                    if (sSessionId_Temp == "")
                    {
                        // The error text is upper-cased before the substring test, so the match
                        // ignores the case the remote side used. Only this refusal passes the
                        // whole table to Update_AenderungenSchnittstelle with 0; every other login
                        // error is only written to the run protocol.
                        if (sError_Temp.ToUpper().Contains("THE GIVEN HOTEL IS NOT ACTIVATED DUE TO GIVEN CHANNEL MANAGER") == true)
                        {
                            // Schnittstelle generell sperren
                            Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "HRS", 0);
                        }

                        // Written to the interface run protocol under the name ConnectHrs before
                        // the early return.
                        Functions_Temp.Write_SchnittstelleAblaufProtokoll("Fehler beim Login (keine Session von Hrs erhalten) ", "ConnectHrs");
                        return;
                    }

                    // Must run after login because it needs the session id. It receives the hotel
                    // type, which also decides later between the City request set and the season
                    // request set.
                    RateGroupsRequestFunctions_Temp.Check_Raten(sHotelId, Hrs_Temp.enumHoteltyp, sSessionId_Temp);
                    // Setting ids for the single, double and extraBed1 mappings. The single and
                    // double ids select the hot-deal list just below, and all three are handed to
                    // every category-availability request.
                    Guid guidKategorieId_SingleEinstellungId_Temp = Functions_Temp.Get_EinstellungIdZumMapping(sHotelId, "single", "HRS", "KATEGORIE_ID", Hrs_Temp.Id.ToString(), "");
                    Guid guidKategorieId_DoubleEinstellungId_Temp = Functions_Temp.Get_EinstellungIdZumMapping(sHotelId, "double", "HRS", "KATEGORIE_ID", Hrs_Temp.Id.ToString(), "");
                    Guid guidKategorieId_ExtraBedEinstellungId_Temp = Functions_Temp.Get_EinstellungIdZumMapping(sHotelId, "extraBed1", "HRS", "KATEGORIE_ID", Hrs_Temp.Id.ToString(), "");

                    // The hot-deal list is loaded once per call. Each row then walks this list and
                    // loads every active deal in full with Get_HotDeal, so the number of
                    // Get_HotDeal calls grows with the number of rows.
                    HotDealListe HotDealListe_Temp = HotDealFunctions_Temp.Get_HotDealListeHrs(sHotelId, guidKategorieId_SingleEinstellungId_Temp, guidKategorieId_DoubleEinstellungId_Temp);
                    // Year of the data currently cached in the year-dependent variables. Starting
                    // at 0 forces a load on the first row that carries a year. A reload happens
                    // each time the year differs from the previous processed row, so rows grouped
                    // by year cost one load per year, while rows that alternate between years
                    // reload every time.
                    int iJahr_alt_Temp = 0;

                    // Four rate request lists are kept apart because each is submitted with its
                    // own label: hrs, tradeshow, hotdeal and season. A City hotel fills hrs,
                    // tradeshow and hotdeal; any other hotel type fills season and hotdeal.
                    List<IxneDex.BusinessLayer.WebReferences.WebService_HRS.HRSHSVRateSaveRequest> List_HRSHSVRateSaveRequest_Hrs_Temp = new List<IxneDex.BusinessLayer.WebReferences.WebService_HRS.HRSHSVRateSaveRequest>();
                    List<IxneDex.BusinessLayer.WebReferences.WebService_HRS.HRSHSVRateSaveRequest> List_HRSHSVRateSaveRequest_Tradeshow_Temp = new List<IxneDex.BusinessLayer.WebReferences.WebService_HRS.HRSHSVRateSaveRequest>();
                    List<IxneDex.BusinessLayer.WebReferences.WebService_HRS.HRSHSVRateSaveRequest> List_HRSHSVRateSaveRequest_Hotdeal_Temp = new List<IxneDex.BusinessLayer.WebReferences.WebService_HRS.HRSHSVRateSaveRequest>();
                    List<IxneDex.BusinessLayer.WebReferences.WebService_HRS.HRSHSVRateSaveRequest> List_HRSHSVRateSaveRequest_Season_Temp = new List<IxneDex.BusinessLayer.WebReferences.WebService_HRS.HRSHSVRateSaveRequest>();

                    // Collects requests for categories whose mapping is neither SINGLE nor DOUBLE;
                    // these carry the whole free count rather than a rate share.
                    List<IxneDex.BusinessLayer.WebReferences.WebService_HRS.HRSHSVCategoryAvailabilitySaveRequest> List_HRSHSVCategoryAvailabilitySaveRequest_Temp = new List<IxneDex.BusinessLayer.WebReferences.WebService_HRS.HRSHSVCategoryAvailabilitySaveRequest>();

                    // Rows are handled in table order. Requests only accumulate in the lists here;
                    // nothing is sent until the loop has finished.
                    for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        // Only rows whose HRS column is false are turned into requests.
                        // Convert.ToBoolean throws for a DBNull value, which aborts the whole run
                        // into the catch block before anything is sent.
                        if (Convert.ToBoolean(DataTable_Temp.Rows[i]["HRS"]) == false)
                        {
                            // The year is read before the category check, so even a row for an
                            // unknown category can trigger the year reload.
                            int iJahrNeu = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT"));
                            // Reload only on a change of year. With rows from one year followed by
                            // rows from the next, the data is loaded exactly twice.
                            if (iJahr_alt_Temp != iJahrNeu)
                            {
                                // Everything that depends on the year is reloaded together, so
                                // prices, arrival days, minimum stay and surcharge prices always
                                // belong to the same year as the row.
                                Preisliste_Perioden_Aktuell_Temp = PreiseFunctions_Temp.Get_Preiseliste(sHotelId, sUser, iJahrNeu);

                                // Arrival days are loaded for the previous, the current and the
                                // following year. For a row of year Y that is Y−1, Y and Y+1, and
                                // all three objects go into every tradeshow, season and hot-deal
                                // request.
                                Anreisetage_VorJahr_Temp = AnreisetageFunctions_Temp.Get_Anreisetage(iJahrNeu - 1, sHotelId, "Connect");
                                Anreisetage_Aktuell_Temp = AnreisetageFunctions_Temp.Get_Anreisetage(iJahrNeu, sHotelId, "Connect");
                                Anreisetage_NachJahr_Temp = AnreisetageFunctions_Temp.Get_Anreisetage(iJahrNeu + 1, sHotelId, "Connect");
                                // Minimum stay and surcharge prices are only loaded for the row's
                                // own year.
                                Mindestaufenthalt_Temp = MindestaufenthaltFunctions_Temp.Get_Mindestaufenthalt(sHotelId, "Connect", iJahrNeu);
                                Preisliste_HpVpZuschlagPreise_Temp = HpVpZuschlagPreiseFunctions_Temp.Get_Preisliste(sHotelId, "Connect", iJahrNeu);

                                // Updated only after all loads have returned. If one of them
                                // throws, the catch ends the run, so a half-loaded year is never
                                // reused.
                                iJahr_alt_Temp = iJahrNeu;
                            }

                            // A row whose KATEGORIE_ID is not among the hotel's categories is
                            // skipped without any request or table update.
                            IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorie_Temp.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                            if (Kategorie_Temp != null)
                            {
                                // Number of rooms to hold back from the free count for this
                                // category. It comes from List_Verfuegbarkeiten in the interface
                                // settings and stays 0 when that list or the category's entry is
                                // missing.
                                int iVerfuegbarkeit_Temp = 0;
                                if (Hrs_Temp.List_Verfuegbarkeiten != null)
                                {
                                    Verfuegbarkeit Verfuegbarkeit_Temp = Hrs_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                    if (Verfuegbarkeit_Temp != null)
                                    {
                                        iVerfuegbarkeit_Temp = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                                    }
                                }

                                // Resolves the category's code on the interface side. The row is
                                // only processed further when that code is not blank and differs
                                // from the category's own sMapping; any other result goes to the
                                // else branch.
                                string sMappingHrs_Temp = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "HRS", "KATEGORIE_ID", Hrs_Temp.Id.ToString());
                                if (String.IsNullOrWhiteSpace(sMappingHrs_Temp) == false && sMappingHrs_Temp != Kategorie_Temp.sMapping)
                                {
                                    // Both the yearly price list and its L_P must exist; without
                                    // them the row yields no request.
                                    if (Preisliste_Perioden_Aktuell_Temp != null && Preisliste_Perioden_Aktuell_Temp.L_P != null)
                                    {
                                        // Entry of L_P for this category. Its L_V is searched by
                                        // date further down, and if L_V is null the row yields no
                                        // request.
                                        IxneDex.BusinessLayer.Admin.Preise.Preise Preise_Temp = Preisliste_Perioden_Aktuell_Temp.L_P.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                        if (Preise_Temp != null && Preise_Temp.L_V != null)
                                        {
                                            // Board type for the row's year. It goes into every
                                            // rate request but not into category-availability
                                            // requests.
                                            string sVerpflegung_Temp = Get_Verpflegung(Hrs_Temp, iJahrNeu, sHotelId);

                                            // Allowed person range for the row: both bounds start
                                            // at the category's iStd capped at 2, then a known
                                            // mapping name overrides them.
                                            int iStdMin_Temp = Kategorie_Temp.iStd;
                                            int iStdMax_Temp = Kategorie_Temp.iStd;
                                            if (iStdMin_Temp > 2)
                                            {
                                                iStdMin_Temp = 2;
                                            }
                                            if (iStdMax_Temp > 2)
                                            {
                                                iStdMax_Temp = 2;
                                            }

                                            // The comparison trims and upper-cases, so single,
                                            // Single and SINGLE padded with spaces behave alike. A
                                            // category with iStd 3 mapped to EXTRABED1 ends with
                                            // range 3..3. The same category mapped to a name not
                                            // listed here keeps the capped range 2..2.
                                            switch (sMappingHrs_Temp.Trim().ToUpper())
                                            {
                                                case "SINGLE":
                                                    iStdMin_Temp = 1;
                                                    iStdMax_Temp = 1;
                                                    break;
                                                case "DOUBLE":
                                                    iStdMin_Temp = 2;
                                                    iStdMax_Temp = 2;
                                                    break;
                                                case "EXTRABED1":
                                                    iStdMin_Temp = 3;
                                                    iStdMax_Temp = 3;
                                                    break;
                                                case "EXTRABED2":
                                                    iStdMin_Temp = 4;
                                                    iStdMax_Temp = 4;
                                                    break;
                                            }

                                            // TAG is a day of the year counted from 1: the date is
                                            // January 1 of JAHR plus TAG − 1 days. TAG 1 is
                                            // January 1, TAG 60 is February 29 in a leap year and
                                            // March 1 otherwise, and a TAG beyond the year's
                                            // length rolls into the following year.
                                            int iTag_Temp = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                            DateTime DateTime_Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iTag_Temp - 1);

                                            // A person count of 0 means the row produces no
                                            // request at all.
                                            int iStandartanzahl_Temp = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PERSONENANZAHL"], "INT"));
                                            if (iStandartanzahl_Temp != 0)
                                            {
                                                // -1 is replaced by the upper bound of the range, so
                                                // it becomes 1 for a SINGLE mapping, 2 for DOUBLE
                                                // and 3 for EXTRABED1.
                                                if (iStandartanzahl_Temp == -1)
                                                {
                                                    iStandartanzahl_Temp = iStdMax_Temp;
                                                }

                                                // Bed code and bed count for rate requests and
                                                // Get_Preis. Any count of 2 or more, including 3 or
                                                // 4, becomes double with 2 beds; 1, or any negative
                                                // count left after the -1 rule, gives single with 1
                                                // bed.
                                                string sMappingHrsBeds_Temp = "single";
                                                int iBeds_Temp = 1;
                                                if (iStandartanzahl_Temp >= 2)
                                                {
                                                    sMappingHrsBeds_Temp = "double";
                                                    iBeds_Temp = 2;
                                                }

                                                // WERT_NEU is read as text, parsed by Get_Decimal
                                                // and widened to double. This base rate is kept
                                                // separately because hot-deal prices are recomputed
                                                // from it rather than from the adjusted price.
                                                double dPreis_BasisRate_Temp = Convert.ToDouble(Functions_Temp.Get_Decimal(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString()));
                                                // Price for the date: Get_Preis takes the base rate
                                                // with the surcharge data, the bed count and the
                                                // hotline flag, and receives false, 0 and
                                                // EnumPreisart.Betrag in its last three arguments.
                                                // Hot-deal prices pass true, the deal's dPreis and
                                                // its enumPreisart there instead.
                                                double dPreis_Temp = Get_Preis(Hrs_Temp, sHotelId, dPreis_BasisRate_Temp, Kategorie_Temp.Id, DateTime_Datum, List_HpVpZuschlagDaten_Temp, Preisliste_HpVpZuschlagPreise_Temp, iBeds_Temp, bHotlineV4Aktiv_Temp, false, 0, EnumPreisart.Betrag);

                                                // Free-room entry for exactly this date in the
                                                // category's L_V, ignoring the time of day. Without
                                                // one the row yields no request at all, even when
                                                // its mapping would not use the split counts.
                                                IxneDex.BusinessLayer.Admin.Preise.Verfuegbarkeit Verfuegbarkeit_temp = Preise_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                if (Verfuegbarkeit_temp != null)
                                                {
                                                    // City hotels split the free rooms over three rates:
                                                    // hrs, tradeshow and hot deal. Every other hotel
                                                    // type splits over two and sends its main rate as a
                                                    // season rate.
                                                    if (Hrs_Temp.enumHoteltyp == IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRS.EnumHoteltyp.City)
                                                    {
                                                        // Free rooms for the interface are iAnz minus the
                                                        // held-back count, floored at 0. For example, iAnz 8
                                                        // with 3 held back gives 5, and iAnz 2 with 3 held
                                                        // back gives 0.
                                                        int iVerfuegbarkeitGesamtAnzahl_Temp = Verfuegbarkeit_temp.iAnz - iVerfuegbarkeit_Temp;
                                                        int iVerfuegbarkeitRateHrsAnzahl_Temp = 0;
                                                        int iVerfuegbarkeitRateTradeShowAnzahl_Temp = 0;
                                                        int iVerfuegbarkeitRateHotDealAnzahl_Temp = 0;

                                                        if (iVerfuegbarkeitGesamtAnzahl_Temp < 0)
                                                        {
                                                            iVerfuegbarkeitGesamtAnzahl_Temp = 0;
                                                        }

                                                        // Each rate gets its percentage of the free rooms,
                                                        // rounded with Math.Round's default
                                                        // round-half-to-even. For example, 50 % of 5 is 2.5
                                                        // and rounds to 2, while 50 % of 7 is 3.5 and rounds
                                                        // to 4. A percentage of 0 or less leaves that share
                                                        // at 0.
                                                        if (Hrs_Temp.iRateHrs > 0)
                                                        {
                                                            iVerfuegbarkeitRateHrsAnzahl_Temp = Convert.ToInt32(Math.Round(Hrs_Temp.iRateHrs / 100.0 * iVerfuegbarkeitGesamtAnzahl_Temp, 0));
                                                        }

                                                        if (Hrs_Temp.iRateTradeshow > 0)
                                                        {
                                                            iVerfuegbarkeitRateTradeShowAnzahl_Temp = Convert.ToInt32(Math.Round(Hrs_Temp.iRateTradeshow / 100.0 * iVerfuegbarkeitGesamtAnzahl_Temp, 0));
                                                        }

                                                        if (Hrs_Temp.iRateHotDeal > 0)
                                                        {
                                                            iVerfuegbarkeitRateHotDealAnzahl_Temp = Convert.ToInt32(Math.Round(Hrs_Temp.iRateHotDeal / 100.0 * iVerfuegbarkeitGesamtAnzahl_Temp, 0));
                                                        }

                                                        // Whatever the rounding leaves over or overshoots
                                                        // goes to the first rate with a positive percentage,
                                                        // in the order hrs, tradeshow, hot deal. For
                                                        // example, 10 free rooms at 33/33/33 give 3/3/3 and
                                                        // a rest of 1, so hrs ends at 4. At 60/60/0 they
                                                        // give 6/6 and a rest of -2, so hrs drops to 4. When
                                                        // no percentage is positive the rest is dropped.
                                                        int dVerfuegbarkeitRestAnzahl_Temp = iVerfuegbarkeitGesamtAnzahl_Temp - iVerfuegbarkeitRateHotDealAnzahl_Temp - iVerfuegbarkeitRateHrsAnzahl_Temp - iVerfuegbarkeitRateTradeShowAnzahl_Temp;
                                                        if (Hrs_Temp.iRateHrs > 0)
                                                        {
                                                            iVerfuegbarkeitRateHrsAnzahl_Temp = iVerfuegbarkeitRateHrsAnzahl_Temp + dVerfuegbarkeitRestAnzahl_Temp;
                                                        }
                                                        else if (Hrs_Temp.iRateTradeshow > 0)
                                                        {
                                                            iVerfuegbarkeitRateTradeShowAnzahl_Temp = iVerfuegbarkeitRateTradeShowAnzahl_Temp + dVerfuegbarkeitRestAnzahl_Temp;
                                                        }
                                                        else if (Hrs_Temp.iRateHotDeal > 0)
                                                        {
                                                            iVerfuegbarkeitRateHotDealAnzahl_Temp = iVerfuegbarkeitRateHotDealAnzahl_Temp + dVerfuegbarkeitRestAnzahl_Temp;
                                                        }

                                                        // Requests are built only when the person count lies
                                                        // within the allowed range. A DOUBLE mapping accepts
                                                        // only count 2, so a row with count 1 for that
                                                        // category yields nothing.
                                                        if (iStandartanzahl_Temp >= iStdMin_Temp && iStandartanzahl_Temp <= iStdMax_Temp)
                                                        {
                                                            // The hrs rate is sent only for SINGLE or DOUBLE
                                                            // mappings. It goes out as rate number 1 with the
                                                            // hrs share of the split and with no arrival-day,
                                                            // minimum-stay, cancellation or guarantee data.
                                                            if (Hrs_Temp.iRateHrs > 0)
                                                            {
                                                                if (sMappingHrs_Temp.Trim().ToUpper() == "SINGLE" || sMappingHrs_Temp.Trim().ToUpper() == "DOUBLE")
                                                                {
                                                                    List_HRSHSVRateSaveRequest_Hrs_Temp.Add(RateSaveRequestFunctions_Temp.Create_Request(sHotelId, true, false, false, false, 1, sSessionId_Temp, DateTime_Datum, dPreis_Temp, iVerfuegbarkeitRateHrsAnzahl_Temp, sMappingHrsBeds_Temp, sVerpflegung_Temp, -1, -1, -1, -1, null, null, null, null, null, null, null, null, IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRS.EnumHoteltyp.City));
                                                                }
                                                            }

                                                            // Any other mapping goes out as a
                                                            // category-availability request. It carries the
                                                            // whole free count rather than a rate share, plus
                                                            // the year's price list, the three setting ids and
                                                            // the surcharge data.
                                                            if (sMappingHrs_Temp.Trim().ToUpper() != "SINGLE" && sMappingHrs_Temp.Trim().ToUpper() != "DOUBLE")
                                                            {
                                                                List_HRSHSVCategoryAvailabilitySaveRequest_Temp.Add(RateCategoryAvailabilitySaveRequestFunctions_Temp.Create_Request(sHotelId, sSessionId_Temp, sMappingHrs_Temp, iVerfuegbarkeitGesamtAnzahl_Temp, sMappingHrsBeds_Temp, DateTime_Datum, dPreis_Temp, iStandartanzahl_Temp, Preisliste_Perioden_Aktuell_Temp, guidKategorieId_SingleEinstellungId_Temp, guidKategorieId_DoubleEinstellungId_Temp, guidKategorieId_ExtraBedEinstellungId_Temp, Hrs_Temp, List_HpVpZuschlagDaten_Temp, Preisliste_HpVpZuschlagPreise_Temp));
                                                            }

                                                            // The tradeshow rate goes out as rate number 2.
                                                            // Unlike the hrs rate it carries arrival days for
                                                            // three years, the minimum stay, the cancellation
                                                            // deadlines, the booking guarantees and the category
                                                            // id.
                                                            if (Hrs_Temp.iRateTradeshow > 0)
                                                            {
                                                                if (sMappingHrs_Temp.Trim().ToUpper() == "SINGLE" || sMappingHrs_Temp.Trim().ToUpper() == "DOUBLE")
                                                                {
                                                                    List_HRSHSVRateSaveRequest_Tradeshow_Temp.Add(RateSaveRequestFunctions_Temp.Create_Request(sHotelId, false, true, false, false, 2, sSessionId_Temp, DateTime_Datum, dPreis_Temp, iVerfuegbarkeitRateTradeShowAnzahl_Temp, sMappingHrsBeds_Temp, sVerpflegung_Temp, -1, -1, -1, -1, Anreisetage_Aktuell_Temp, Anreisetage_VorJahr_Temp, Anreisetage_NachJahr_Temp, Mindestaufenthalt_Temp, List_Stornofrist_Temp, List_Buchungsgarantie_Temp, null, Kategorie_Temp.Id.ToString(), Hrs_Temp.enumHoteltyp));
                                                                }
                                                            }

                                                            // Hot-deal requests are only built for SINGLE or
                                                            // DOUBLE mappings and a positive hot-deal
                                                            // percentage.
                                                            if (Hrs_Temp.iRateHotDeal > 0)
                                                            {
                                                                if (sMappingHrs_Temp.Trim().ToUpper() == "SINGLE" || sMappingHrs_Temp.Trim().ToUpper() == "DOUBLE")
                                                                {
                                                                    if (HotDealListe_Temp != null)
                                                                    {
                                                                        if (HotDealListe_Temp.List_HotDeal != null)
                                                                        {
                                                                            // Each active deal in the list is checked in turn.
                                                                            // It needs an active L_K entry for this category, an
                                                                            // L_Z entry for the row's year and an L_A entry for
                                                                            // the row's date.
                                                                            for (int hd = 0; hd < HotDealListe_Temp.List_HotDeal.Count; hd++)
                                                                            {
                                                                                if (HotDealListe_Temp.List_HotDeal[hd].bAktiv == true)
                                                                                {
                                                                                    // The deal is fetched in full per deal and per row;
                                                                                    // a null result simply moves on to the next deal.
                                                                                    HotDeal HotDeal_Temp = HotDealFunctions_Temp.Get_HotDeal(HotDealListe_Temp.List_HotDeal[hd].Id, "Connect", "");
                                                                                    if (HotDeal_Temp != null)
                                                                                    {
                                                                                        if (HotDeal_Temp.L_K != null)
                                                                                        {
                                                                                            Kategorie KategorieHotdeal_Temp = HotDeal_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                                                            if (KategorieHotdeal_Temp != null)
                                                                                            {
                                                                                                if (KategorieHotdeal_Temp.bAktiv == true)
                                                                                                {
                                                                                                    if (HotDeal_Temp.L_Z != null)
                                                                                                    {
                                                                                                        Zulassen Zulassen_Temp = HotDeal_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahrNeu);
                                                                                                        if (Zulassen_Temp != null)
                                                                                                        {
                                                                                                            if (Zulassen_Temp.L_A != null)
                                                                                                            {
                                                                                                                // Matched on the date part only, like the free-room
                                                                                                                // lookup above.
                                                                                                                Aktiv Aktiv_Temp = Zulassen_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                                                                                if (Aktiv_Temp != null)
                                                                                                                {
                                                                                                                    if (Aktiv_Temp.bAktiv == true)
                                                                                                                    {
                                                                                                                        // Starts from the normal price. Only when the deal
                                                                                                                        // has an L_P entry for this category is the price
                                                                                                                        // recomputed from the base rate with the deal's
                                                                                                                        // dPreis and enumPreisart.
                                                                                                                        double dPreisHotDeal_Temp = dPreis_Temp;
                                                                                                                        if (HotDeal_Temp.L_P != null)
                                                                                                                        {
                                                                                                                            Preis Preis_Temp = HotDeal_Temp.L_P.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                                                                                            if (Preis_Temp != null)
                                                                                                                            {
                                                                                                                                dPreisHotDeal_Temp = Get_Preis(Hrs_Temp, sHotelId, dPreis_BasisRate_Temp, Kategorie_Temp.Id, DateTime_Datum, List_HpVpZuschlagDaten_Temp, Preisliste_HpVpZuschlagPreise_Temp, iBeds_Temp, bHotlineV4Aktiv_Temp, true, Preis_Temp.dPreis, HotDeal_Temp.enumPreisart);
                                                                                                                            }
                                                                                                                        }

                                                                                                                        // -1 is passed when the deal's validity is not
                                                                                                                        // VorAnkunft; otherwise the deal's iVorAnkunft is
                                                                                                                        // forwarded.
                                                                                                                        int iVorAnkunft_Temp = -1;
                                                                                                                        if (HotDeal_Temp.enumGueltigkeit == HotDeal.EnumGueltigkeit.VorAnkunft)
                                                                                                                        {
                                                                                                                            iVorAnkunft_Temp = HotDeal_Temp.iVorAnkunft;
                                                                                                                        }

                                                                                                                        // Hot-deal rate as rate number 1 with the hot-deal
                                                                                                                        // share of the split, the deal's iVorauszahlung and
                                                                                                                        // iErstattung, the arrival days and the minimum
                                                                                                                        // stay. It gets no cancellation deadlines or
                                                                                                                        // guarantees, and the deal object itself is passed
                                                                                                                        // along.
                                                                                                                        List_HRSHSVRateSaveRequest_Hotdeal_Temp.Add(RateSaveRequestFunctions_Temp.Create_Request(sHotelId, false, false, true, false, 1, sSessionId_Temp, DateTime_Datum, dPreisHotDeal_Temp, iVerfuegbarkeitRateHotDealAnzahl_Temp, sMappingHrsBeds_Temp, sVerpflegung_Temp, -1, HotDeal_Temp.iVorauszahlung, HotDeal_Temp.iErstattung, iVorAnkunft_Temp, Anreisetage_Aktuell_Temp, Anreisetage_VorJahr_Temp, Anreisetage_NachJahr_Temp, Mindestaufenthalt_Temp, null, null, HotDeal_Temp, Kategorie_Temp.Id.ToString(), Hrs_Temp.enumHoteltyp));
                                                                                                                    }

                                                                                                                    // The break sits outside the bAktiv test. The first
                                                                                                                    // deal with an L_A entry for the date ends the
                                                                                                                    // search, so no later deal is considered for this
                                                                                                                    // row even when that entry is inactive and nothing
                                                                                                                    // was added.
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
                                                                    }
                                                                }
                                                            }

                                                            if (sMappingHrs_Temp.Trim().ToUpper() != "SINGLE" && sMappingHrs_Temp.Trim().ToUpper() != "DOUBLE")
                                                            {
                                                                for (int k = 0; k < List_Kategorie_Temp.Count; k++)
                                                                {
                                                                    if (List_Kategorie_Temp[k].iStd == iStandartanzahl_Temp)
                                                                    {
                                                                        string sMappingHrsAnderenKategorie_Temp = Functions_Temp.Get_MappingSystem(sHotelId, List_Kategorie_Temp[k].Id, List_Kategorie_Temp[k].sMapping, "HRS", "KATEGORIE_ID", Hrs_Temp.Id.ToString());
                                                                        if (String.IsNullOrWhiteSpace(sMappingHrsAnderenKategorie_Temp) == false && sMappingHrsAnderenKategorie_Temp.Trim().ToUpper() != "SINGLE" && sMappingHrsAnderenKategorie_Temp.Trim().ToUpper() != "DOUBLE")
                                                                        {
                                                                            IxneDex.BusinessLayer.Admin.Preise.Preise PreiseAndereKategorie_Temp = Preisliste_Perioden_Aktuell_Temp.L_P.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                                            if (PreiseAndereKategorie_Temp != null && PreiseAndereKategorie_Temp.L_V != null)
                                                                            {
                                                                                IxneDex.BusinessLayer.Admin.Preise.Verfuegbarkeit Verfuegbarkeit_Andere_Kategorien_Temp = Preise_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                                                if (Verfuegbarkeit_Andere_Kategorien_Temp != null)
                                                                                {
                                                                                    List_HRSHSVCategoryAvailabilitySaveRequest_Temp.Add(RateCategoryAvailabilitySaveRequestFunctions_Temp.Create_Request(sHotelId, sSessionId_Temp, sMappingHrs_Temp, iVerfuegbarkeitGesamtAnzahl_Temp, sMappingHrsBeds_Temp, DateTime_Datum, dPreis_Temp, iStandartanzahl_Temp, Preisliste_Perioden_Aktuell_Temp, guidKategorieId_SingleEinstellungId_Temp, guidKategorieId_DoubleEinstellungId_Temp, guidKategorieId_ExtraBedEinstellungId_Temp, Hrs_Temp, List_HpVpZuschlagDaten_Temp, Preisliste_HpVpZuschlagPreise_Temp));
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Same free-room count as for City hotels: the
                                                        // date's free rooms minus the held-back rooms, never
                                                        // below 0.
                                                        int iVerfuegbarkeitGesamtAnzahl_Temp = Verfuegbarkeit_temp.iAnz - iVerfuegbarkeit_Temp;
                                                        int iVerfuegbarkeitRateHrsAnzahl_Temp = 0;
                                                        int iVerfuegbarkeitRateHotDealAnzahl_Temp = 0;

                                                        if (iVerfuegbarkeitGesamtAnzahl_Temp < 0)
                                                        {
                                                            iVerfuegbarkeitGesamtAnzahl_Temp = 0;
                                                        }

                                                        // Only the hrs and hot-deal percentages are used
                                                        // here; a tradeshow percentage has no effect for
                                                        // hotels that are not City.
                                                        if (Hrs_Temp.iRateHrs > 0)
                                                        {
                                                            iVerfuegbarkeitRateHrsAnzahl_Temp = Convert.ToInt32(Math.Round(Hrs_Temp.iRateHrs / 100.0 * iVerfuegbarkeitGesamtAnzahl_Temp, 0));
                                                        }

                                                        if (Hrs_Temp.iRateHotDeal > 0)
                                                        {
                                                            iVerfuegbarkeitRateHotDealAnzahl_Temp = Convert.ToInt32(Math.Round(Hrs_Temp.iRateHotDeal / 100.0 * iVerfuegbarkeitGesamtAnzahl_Temp, 0));
                                                        }

                                                        // The rest after rounding goes to hrs if it has a
                                                        // positive share, otherwise to hot deal. For
                                                        // example, 7 free rooms at 50/50 give 4 and 4, since
                                                        // both 3.5 values round to the even 4. That leaves a
                                                        // rest of -1, so hrs ends at 3.
                                                        int dVerfuegbarkeitRestAnzahl_Temp = iVerfuegbarkeitGesamtAnzahl_Temp - iVerfuegbarkeitRateHotDealAnzahl_Temp - iVerfuegbarkeitRateHrsAnzahl_Temp;
                                                        if (Hrs_Temp.iRateHrs > 0)
                                                        {
                                                            iVerfuegbarkeitRateHrsAnzahl_Temp = iVerfuegbarkeitRateHrsAnzahl_Temp + dVerfuegbarkeitRestAnzahl_Temp;
                                                        }
                                                        else if (Hrs_Temp.iRateHotDeal > 0)
                                                        {
                                                            iVerfuegbarkeitRateHotDealAnzahl_Temp = iVerfuegbarkeitRateHotDealAnzahl_Temp + dVerfuegbarkeitRestAnzahl_Temp;
                                                        }

                                                        // Same range test as in the City branch.
                                                        if (iStandartanzahl_Temp >= iStdMin_Temp && iStandartanzahl_Temp <= iStdMax_Temp)
                                                        {
                                                            // For hotels that are not City, the hrs share goes
                                                            // into the season list as rate number 1 with the
                                                            // fourth flag set. It carries arrival days, minimum
                                                            // stay, cancellation deadlines, booking guarantees
                                                            // and the category id.
                                                            if (Hrs_Temp.iRateHrs > 0)
                                                            {
                                                                if (sMappingHrs_Temp.Trim().ToUpper() == "SINGLE" || sMappingHrs_Temp.Trim().ToUpper() == "DOUBLE")
                                                                {
                                                                    List_HRSHSVRateSaveRequest_Season_Temp.Add(RateSaveRequestFunctions_Temp.Create_Request(sHotelId, false, false, false, true, 1, sSessionId_Temp, DateTime_Datum, dPreis_Temp, iVerfuegbarkeitRateHrsAnzahl_Temp, sMappingHrs_Temp, sVerpflegung_Temp, -1, -1, -1, -1, Anreisetage_Aktuell_Temp, Anreisetage_VorJahr_Temp, Anreisetage_NachJahr_Temp, Mindestaufenthalt_Temp, List_Stornofrist_Temp, List_Buchungsgarantie_Temp, null, Kategorie_Temp.Id.ToString(), Hrs_Temp.enumHoteltyp));
                                                                }
                                                            }

                                                            // Other mappings are sent as category-availability
                                                            // requests with the whole free count, as in the City
                                                            // branch.
                                                            if (sMappingHrs_Temp.Trim().ToUpper() != "SINGLE" && sMappingHrs_Temp.Trim().ToUpper() != "DOUBLE")
                                                            {
                                                                List_HRSHSVCategoryAvailabilitySaveRequest_Temp.Add(RateCategoryAvailabilitySaveRequestFunctions_Temp.Create_Request(sHotelId, sSessionId_Temp, sMappingHrs_Temp, iVerfuegbarkeitGesamtAnzahl_Temp, sMappingHrsBeds_Temp, DateTime_Datum, dPreis_Temp, iStandartanzahl_Temp, Preisliste_Perioden_Aktuell_Temp, guidKategorieId_SingleEinstellungId_Temp, guidKategorieId_DoubleEinstellungId_Temp, guidKategorieId_ExtraBedEinstellungId_Temp, Hrs_Temp, List_HpVpZuschlagDaten_Temp, Preisliste_HpVpZuschlagPreise_Temp));
                                                            }

                                                            // Hot-deal handling is the same as in the City
                                                            // branch, but the count comes from the two-way
                                                            // split.
                                                            if (Hrs_Temp.iRateHotDeal > 0)
                                                            {
                                                                if (sMappingHrs_Temp.Trim().ToUpper() == "SINGLE" || sMappingHrs_Temp.Trim().ToUpper() == "DOUBLE")
                                                                {
                                                                    if (HotDealListe_Temp != null)
                                                                    {
                                                                        if (HotDealListe_Temp.List_HotDeal != null)
                                                                        {
                                                                            // Same per-deal checks as for City hotels: an active
                                                                            // category entry, an entry for the year and an entry
                                                                            // for the date.
                                                                            for (int hd = 0; hd < HotDealListe_Temp.List_HotDeal.Count; hd++)
                                                                            {
                                                                                if (HotDealListe_Temp.List_HotDeal[hd].bAktiv == true)
                                                                                {
                                                                                    HotDeal HotDeal_Temp = HotDealFunctions_Temp.Get_HotDeal(HotDealListe_Temp.List_HotDeal[hd].Id, "Connect", "");
                                                                                    if (HotDeal_Temp != null)
                                                                                    {
                                                                                        if (HotDeal_Temp.L_K != null)
                                                                                        {
                                                                                            Kategorie KategorieHotdeal_Temp = HotDeal_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                                                            if (KategorieHotdeal_Temp != null)
                                                                                            {
                                                                                                if (KategorieHotdeal_Temp.bAktiv == true)
                                                                                                {
                                                                                                    if (HotDeal_Temp.L_Z != null)
                                                                                                    {
                                                                                                        Zulassen Zulassen_Temp = HotDeal_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahrNeu);
                                                                                                        if (Zulassen_Temp != null)
                                                                                                        {
                                                                                                            if (Zulassen_Temp.L_A != null)
                                                                                                            {
                                                                                                                Aktiv Aktiv_Temp = Zulassen_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                                                                                if (Aktiv_Temp != null)
                                                                                                                {
                                                                                                                    if (Aktiv_Temp.bAktiv == true)
                                                                                                                    {
                                                                                                                        double dPreisHotDeal_Temp = dPreis_Temp;
                                                                                                                        if (HotDeal_Temp.L_P != null)
                                                                                                                        {
                                                                                                                            Preis Preis_Temp = HotDeal_Temp.L_P.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                                                                                            if (Preis_Temp != null)
                                                                                                                            {
                                                                                                                                // Recomputed from the base rate, not from the
                                                                                                                                // adjusted price, so the deal's dPreis and
                                                                                                                                // enumPreisart apply to the untouched rate.
                                                                                                                                dPreisHotDeal_Temp = Get_Preis(Hrs_Temp, sHotelId, dPreis_BasisRate_Temp, Kategorie_Temp.Id, DateTime_Datum, List_HpVpZuschlagDaten_Temp, Preisliste_HpVpZuschlagPreise_Temp, iBeds_Temp, bHotlineV4Aktiv_Temp, true, Preis_Temp.dPreis, HotDeal_Temp.enumPreisart);
                                                                                                                            }
                                                                                                                        }

                                                                                                                        int iVorAnkunft_Temp = -1;
                                                                                                                        if (HotDeal_Temp.enumGueltigkeit == HotDeal.EnumGueltigkeit.VorAnkunft)
                                                                                                                        {
                                                                                                                            iVorAnkunft_Temp = HotDeal_Temp.iVorAnkunft;
                                                                                                                        }

                                                                                                                        // Added to the same hot-deal list as in the City
                                                                                                                        // branch, so both hotel types submit hot deals under
                                                                                                                        // the hotdeal label.
                                                                                                                        List_HRSHSVRateSaveRequest_Hotdeal_Temp.Add(RateSaveRequestFunctions_Temp.Create_Request(sHotelId, false, false, true, false, 1, sSessionId_Temp, DateTime_Datum, dPreisHotDeal_Temp, iVerfuegbarkeitRateHotDealAnzahl_Temp, sMappingHrsBeds_Temp, sVerpflegung_Temp, -1, HotDeal_Temp.iVorauszahlung, HotDeal_Temp.iErstattung, iVorAnkunft_Temp, Anreisetage_Aktuell_Temp, Anreisetage_VorJahr_Temp, Anreisetage_NachJahr_Temp, Mindestaufenthalt_Temp, null, null, HotDeal_Temp, Kategorie_Temp.Id.ToString(), Hrs_Temp.enumHoteltyp));
                                                                                                                    }

                                                                                                                    // As in the City branch, the first deal with an L_A
                                                                                                                    // entry for the date ends the search whatever that
                                                                                                                    // entry's bAktiv is.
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
                                                                    }
                                                                }
                                                            }

                                                            if (sMappingHrs_Temp.Trim().ToUpper() != "SINGLE" && sMappingHrs_Temp.Trim().ToUpper() != "DOUBLE")
                                                            {
                                                                for (int k = 0; k < List_Kategorie_Temp.Count; k++)
                                                                {
                                                                    if (List_Kategorie_Temp[k].iStd == iStandartanzahl_Temp)
                                                                    {
                                                                        string sMappingHrsAnderenKategorie_Temp = Functions_Temp.Get_MappingSystem(sHotelId, List_Kategorie_Temp[k].Id, List_Kategorie_Temp[k].sMapping, "HRS", "KATEGORIE_ID", Hrs_Temp.Id.ToString());
                                                                        if (String.IsNullOrWhiteSpace(sMappingHrsAnderenKategorie_Temp) == false && sMappingHrsAnderenKategorie_Temp.Trim().ToUpper() != "SINGLE" && sMappingHrsAnderenKategorie_Temp.Trim().ToUpper() != "DOUBLE")
                                                                        {
                                                                            IxneDex.BusinessLayer.Admin.Preise.Preise PreiseAndereKategorie_Temp = Preisliste_Perioden_Aktuell_Temp.L_P.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                                            if (PreiseAndereKategorie_Temp != null && PreiseAndereKategorie_Temp.L_V != null)
                                                                            {
                                                                                IxneDex.BusinessLayer.Admin.Preise.Verfuegbarkeit Verfuegbarkeit_Andere_Kategorien_Temp = Preise_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                                                if (Verfuegbarkeit_Andere_Kategorien_Temp != null)
                                                                                {
                                                                                    List_HRSHSVCategoryAvailabilitySaveRequest_Temp.Add(RateCategoryAvailabilitySaveRequestFunctions_Temp.Create_Request(sHotelId, sSessionId_Temp, sMappingHrs_Temp, iVerfuegbarkeitGesamtAnzahl_Temp, sMappingHrsBeds_Temp, DateTime_Datum, dPreis_Temp, iStandartanzahl_Temp, Preisliste_Perioden_Aktuell_Temp, guidKategorieId_SingleEinstellungId_Temp, guidKategorieId_DoubleEinstellungId_Temp, guidKategorieId_ExtraBedEinstellungId_Temp, Hrs_Temp, List_HpVpZuschlagDaten_Temp, Preisliste_HpVpZuschlagPreise_Temp));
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
                                    }
                                }
                                else
                                {
                                    DataTable_Temp.Clone().Rows.Add(DataTable_Temp.Rows[i].ItemArray);
                                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "HRS", 0);
                                }
                            }
                        }
                    }

                    // The lists are submitted only here, after the whole table has been read. Each
                    // call also receives the table and a label naming the rate list, and the calls
                    // run even when a list is empty.
                    RateSaveRequestFunctions_Temp.Check_Listen(List_HRSHSVRateSaveRequest_Hrs_Temp, sHotelId, DataTable_Temp, "hrs");
                    RateSaveRequestFunctions_Temp.Check_Listen(List_HRSHSVRateSaveRequest_Tradeshow_Temp, sHotelId, DataTable_Temp, "tradeshow");
                    RateSaveRequestFunctions_Temp.Check_Listen(List_HRSHSVRateSaveRequest_Hotdeal_Temp, sHotelId, DataTable_Temp, "hotdeal");
                    RateSaveRequestFunctions_Temp.Check_Listen(List_HRSHSVRateSaveRequest_Season_Temp, sHotelId, DataTable_Temp, "season");
                    // Category-availability requests are submitted after all four rate lists.
                    RateCategoryAvailabilitySaveRequestFunctions_Temp.Check_Listen(List_HRSHSVCategoryAvailabilitySaveRequest_Temp, sHotelId, DataTable_Temp);

                    // Reached only on the normal path. A failed login returns earlier, and an
                    // exception anywhere above jumps to the catch, so Logout is not called in
                    // those cases.
                    LogoutRequestFunctions_Temp.Logout(sSessionId_Temp);
                }
            }
            catch (Exception EX_Temp)
            {
                // The error goes to the protocol with the class name and method name and is then
                // mailed. The exception is not rethrown, so the call returns normally to its
                // caller.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, EX_Temp.Message, EX_Temp.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, EX_Temp.Message, EX_Temp.StackTrace);
            }
        }
    }
}
