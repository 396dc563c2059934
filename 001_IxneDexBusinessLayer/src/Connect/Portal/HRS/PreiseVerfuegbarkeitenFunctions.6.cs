/*
 * Pushes HRS rate and availability updates for every row of a change table that has not yet been
 * sent to HRS. Send_AnreisetagAenderung loads the hotel's HRS settings, categories, booking
 * guarantees and surcharges once, logs in to get a session, then walks the rows. For each row it
 * reloads the year-dependent price, arrival-day and minimum-stay data whenever the year changes.
 * Per row, it builds one request per day of the Monday-to-Sunday week around the row's date and
 * collects them into tradeshow, hot deal and season lists. Those lists are handed to Check_Listen
 * in that order, and only then is the session logged out.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Reflection;
using System.Transactions;
using System.Web;

using IxneDex.BusinessLayer.WebReferences.WebService_HRS;

namespace IxneDex.BusinessLayer.Connect.Portal.HRS
{
    public partial class PreiseVerfuegbarkeitenFunctions
    {
        /// <summary>
        /// Sends the week around each changed day to HRS. DataTable_Temp must have the columns HRS,
        /// JAHR, TAG and KATEGORIE_ID. Requests are only collected in the loop; nothing is
        /// submitted until the three Check_Listen calls at the end. Any exception is logged and
        /// mailed in the catch block, and the method then returns normally, so the caller cannot
        /// tell that it failed.
        /// </summary>
        public void Send_AnreisetagAenderung(DataTable DataTable_Temp, string sHotelId, string sUser)
        {
            // Declared outside the try block because the catch block needs it for the error log
            // and the error mail.
            Functions Functions_Temp = new Functions();
            // One request builder serves every row, because the same instance is used at the end
            // to pass the three collected lists to Check_Listen.
            HRSHSVRateSaveRequestFunctions HRSHSVRateSaveRequestFunctions_Temp = new HRSHSVRateSaveRequestFunctions();
            HRSHSVCategoryAvailabilitySaveRequestFunctions HRSHSVCategoryAvailabilitySaveRequestFunctions_Temp = new HRSHSVCategoryAvailabilitySaveRequestFunctions();
            HRSHSVGroupsRequestFunctions HRSHSVGroupsRequestFunctions_Temp = new HRSHSVGroupsRequestFunctions();

            try
            {
                // Helpers for loading the hotel's settings. Each is created once per call and
                // reused for every row and year.
                Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRSFunctions HRSFunctions_Temp = new Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRSFunctions();                

                Admin.Konfiguration.KategorieFunctions KategorieFunctions_Temp = new Admin.Konfiguration.KategorieFunctions();                
                Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltFunctions MindestaufenthaltFunctions_Temp = new Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltFunctions();
                Admin.Zusatzoptionen.AnreisetageFunctions AnreisetageFunctions_Temp = new Admin.Zusatzoptionen.AnreisetageFunctions();
                Admin.Preise.PreiseFunctions PreiseFunctions_Temp = new Admin.Preise.PreiseFunctions();                
                Admin.Rabatte.HotDealFunctions HotDealFunctions_Temp = new Admin.Rabatte.HotDealFunctions();           
                Admin.Zusatzoptionen.BuchungsgarantieFunctions BuchungsgarantieFunctions_Temp = new Admin.Zusatzoptionen.BuchungsgarantieFunctions();
                Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions_Temp = new Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDatenFunctions();
                Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagPreiseFunctions HpVpZuschlagPreiseFunctions_Temp = new Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagPreiseFunctions();
                
                // Supplies everything the HRS side needs from configuration: the active flag, the
                // hotel id at HRS, the hotel type, the three share percentages and the
                // availability held back per category.
                Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRS HRS_Temp = HRSFunctions_Temp.Get_HRS(sHotelId, sUser);

                // Loaded once; each row's KATEGORIE_ID is matched against this list, and rows
                // whose category is not in it are skipped without a log entry.
                List<Admin.Konfiguration.Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                // Cancellation deadlines are passed only to tradeshow and season requests; hot
                // deal requests get null in that position.
                List<Admin.Zusatzoptionen.Stornofrist> List_Stornofrist = Get_StornofristListe(sHotelId);

                // These start as empty objects and are replaced by the per-year loads inside the
                // row loop, so a row's requests always use the data of its own year.
                Admin.Preise.Preisliste Preisliste_Temp = new Admin.Preise.Preisliste();
                Admin.Zusatzoptionen.Anreisetage Anreisetage_Vorjahr = new Admin.Zusatzoptionen.Anreisetage();
                Admin.Zusatzoptionen.Anreisetage Anreisetage_Jahr = new Admin.Zusatzoptionen.Anreisetage();
                Admin.Zusatzoptionen.Anreisetage Anreisetage_Nachjahr = new Admin.Zusatzoptionen.Anreisetage();
                Admin.Zusatzoptionen.Mindestaufenthalt.Mindestaufenthalt Mindestaufenthalt = new Admin.Zusatzoptionen.Mindestaufenthalt.Mindestaufenthalt();
                List<Admin.Zusatzoptionen.Buchungsgarantie> List_Buchungsgarantie = new List<Admin.Zusatzoptionen.Buchungsgarantie>();
                // Surcharge definitions are not year-bound and are loaded once, while their prices
                // are loaded per year into Preisliste_HpVpZuschlag.
                List<Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDaten> List_HpVpZuschlagDaten = HpVpZuschlagDatenFunctions_Temp.Get_HpVpZuschlaege(sHotelId);
                Admin.Zusatzoptionen.HpVpZuschlag.Preisliste Preisliste_HpVpZuschlag = new Admin.Zusatzoptionen.HpVpZuschlag.Preisliste();

                // Booking guarantees for the current year and the next two years. The list is
                // built from the clock, not from the rows, so rows further ahead than that get no
                // guarantee entry of their own.
                List_Buchungsgarantie.Add(BuchungsgarantieFunctions_Temp.Get_Buchungsgarantie(DateTime.Now.Year, sHotelId, "Connect"));
                List_Buchungsgarantie.Add(BuchungsgarantieFunctions_Temp.Get_Buchungsgarantie(DateTime.Now.Year + 1, sHotelId, "Connect"));
                List_Buchungsgarantie.Add(BuchungsgarantieFunctions_Temp.Get_Buchungsgarantie(DateTime.Now.Year + 2, sHotelId, "Connect"));
                
                // Evaluated once and handed to every Get_Preis call, so all prices in one run use
                // the same setting.
                bool bHotlineV4Aktiv = Functions_Temp.Check_HotlineV4Aktiv(sHotelId);
                // Both the hotel id check and the HRS active flag must pass. If either fails,
                // nothing is sent and nothing is logged.
                if (Functions_Temp.Check_HotelId(sHotelId) && HRS_Temp.bAktiv)
                {
                    HRSHSVLoginRequestFunctions HRSHSVLoginRequestFunctions_Temp = new HRSHSVLoginRequestFunctions();
                    HRSHSVLogoutRequestFunctions HRSHSVLogoutRequestFunctions_Temp = new HRSHSVLogoutRequestFunctions();

                    string sRetMessage = "";
                    // Login returns the session string and fills sRetMessage through ref. The
                    // message is only inspected when no session comes back.
                    string sHRSSession = HRSHSVLoginRequestFunctions_Temp.Login(ref sRetMessage, HRS_Temp.sHotelIdHrs, sHotelId);

                    // An empty session means the login failed. The method returns here, before any
                    // row is read, so no row is sent.
                    if (sHRSSession == "")
                    {
                        // Matched in upper case, so the casing of the returned message does not
                        // matter.
                        if (sRetMessage.ToUpper().Contains("THE GIVEN HOTEL IS NOT ACTIVATED DUE TO GIVEN CHANNEL MANAGER"))
                        {
                            // For this one refusal text, the whole change table is updated for HRS
                            // with status 0. Other login failures leave the table untouched, so
                            // the same rows are attempted again later.
                            Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "HRS", 0);
                        }
                        
                        Functions_Temp.Write_SchnittstelleAblaufProtokoll("Fehler beim Login (keine Session von Hrs erhalten) ", "ConnectHrs");
                        return;
                    }

                    // Runs with the fresh session before any request is built, so the rate set at
                    // HRS is checked before updates are sent against it.
                    HRSHSVGroupsRequestFunctions_Temp.Check_Raten(sHotelId, HRS_Temp.enumHoteltyp, sHRSSession);

                    // Mapping ids for the single and double categories of this HRS connection.
                    // Both feed the hot deal list lookup below.
                    Guid gGuid_Kategorie_Single = Functions_Temp.Get_EinstellungIdZumMapping(sHotelId, "single", "HRS", "KATEGORIE_ID", HRS_Temp.Id.ToString(), "");
                    Guid gGuid_Kategorie_Double = Functions_Temp.Get_EinstellungIdZumMapping(sHotelId, "double", "HRS", "KATEGORIE_ID", HRS_Temp.Id.ToString(), "");
                    Guid gGuid_Kategorie_ExtraBed1 = Functions_Temp.Get_EinstellungIdZumMapping(sHotelId, "extraBed1", "HRS", "KATEGORIE_ID", HRS_Temp.Id.ToString(), "");

                    // The list only names the hot deals. Each active entry is loaded in full per
                    // row further down.
                    Admin.Rabatte.HotDealListe HotDealListe_Temp = HotDealFunctions_Temp.Get_HotDealListeHrs(sHotelId, gGuid_Kategorie_Single, gGuid_Kategorie_Double);

                    // Holds the year whose data is currently loaded. Starting at 0 forces a load
                    // for the first row with a nonzero year.
                    int iJahrAktuellerNeu = 0;
                    
                    // Tradeshow, hot deal and season requests are collected separately because
                    // each list is passed to Check_Listen with its own type label.
                    List<HRSHSVRateSaveRequest> List_HRSHSVRateSaveRequest_Tradeshow = new List<HRSHSVRateSaveRequest>();
                    List<HRSHSVRateSaveRequest> List_HRSHSVRateSaveRequest_HotDeal = new List<HRSHSVRateSaveRequest>();
                    List<HRSHSVRateSaveRequest> List_HRSHSVRateSaveRequest_Standard = new List<HRSHSVRateSaveRequest>();

                    for (int r = 0; r < DataTable_Temp.Rows.Count; r++)
                    {
                        // The HRS column marks rows already sent. Only rows where it is false are
                        // processed, and the others are skipped in place.
                        if (!Convert.ToBoolean(DataTable_Temp.Rows[r]["HRS"]))
                        {
                            int iJahrNeu = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[r]["JAHR"], "INT"));

                            // Year data is reloaded only when a row's year differs from the
                            // previous row's. Rows grouped by year load each year once, while
                            // alternating years reload every time.
                            if (iJahrAktuellerNeu != iJahrNeu)
                            {
                                Preisliste_Temp = PreiseFunctions_Temp.Get_Preiseliste(sHotelId, sUser, iJahrNeu);

                                // The previous, current and following year are loaded because the
                                // request builder receives all three arrival-day sets, so a week
                                // that crosses a year boundary still finds its arrival days.
                                Anreisetage_Vorjahr = AnreisetageFunctions_Temp.Get_Anreisetage(iJahrNeu - 1, sHotelId, "Connect");
                                Anreisetage_Jahr = AnreisetageFunctions_Temp.Get_Anreisetage(iJahrNeu, sHotelId, "Connect");
                                Anreisetage_Nachjahr = AnreisetageFunctions_Temp.Get_Anreisetage(iJahrNeu + 1, sHotelId, "Connect");
                                Mindestaufenthalt = MindestaufenthaltFunctions_Temp.Get_Mindestaufenthalt(sHotelId, "Connect", iJahrNeu);

                                Preisliste_HpVpZuschlag = HpVpZuschlagPreiseFunctions_Temp.Get_Preisliste(sHotelId, "Connect", iJahrNeu);

                                // Set last, after every load, so that the cached year always
                                // matches the data in the variables above.
                                iJahrAktuellerNeu = iJahrNeu;
                            }

                            // Check_NullValues with "GUID" converts the cell before the cast. If
                            // no category has that id, FirstOrDefault gives null and the row is
                            // skipped by the check below.
                            Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[r]["KATEGORIE_ID"], "GUID")));
                            if (Kategorie_Temp != null && Preisliste_Temp != null)
                            {
                                // Availability held back for HRS for this category. It stays 0
                                // when HRS has no list or no entry for the category, and is
                                // subtracted from every day's count below.
                                int iKategorie_Verfuegbarkeit = 0;

                                if (HRS_Temp.List_Verfuegbarkeiten != null)
                                {
                                    Verfuegbarkeit Verfuegbarkeit_Temp = HRS_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                    if (Verfuegbarkeit_Temp != null)
                                    {
                                        iKategorie_Verfuegbarkeit = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                                    }
                                }

                                // When the year's price list has no category blocks, the row goes
                                // to the branch further down that updates the table with status 0.
                                if (Preisliste_Temp.L_P != null)
                                {
                                    // Resolves this category to its HRS occupancy name for this
                                    // connection. Only the values SINGLE and DOUBLE lead to
                                    // requests.
                                    string sKategorieBelegungHRS = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "HRS", "KATEGORIE_ID", HRS_Temp.Id.ToString());

                                    // The mapping must be set and differ from the category's own
                                    // sMapping value. A mapping equal to it is treated as not
                                    // mapped, and the row is skipped without any update.
                                    if (!String.IsNullOrWhiteSpace(sKategorieBelegungHRS) && sKategorieBelegungHRS != Kategorie_Temp.sMapping)
                                    {
                                        if (sKategorieBelegungHRS.Trim().ToUpper() == "SINGLE" || sKategorieBelegungHRS.Trim().ToUpper() == "DOUBLE")
                                        {
                                            // The meal plan code is taken for the year currently
                                            // loaded, which is always the row's year at this
                                            // point.
                                            string sVerpflegungHRS = Get_Verpflegung(HRS_Temp, iJahrAktuellerNeu, sHotelId);

                                            // Occupancy starts at the category's standard count,
                                            // capped at 2. For example, a standard of 3 becomes 2.
                                            int iBelegungAnz = Kategorie_Temp.iStd;
                                            int iBelegungAnzMax = Kategorie_Temp.iStd;

                                            if (iBelegungAnz > 2)
                                            {
                                                iBelegungAnz = 2;
                                            }

                                            if (iBelegungAnzMax > 2)
                                            {
                                                iBelegungAnzMax = 2;
                                            }
                                            
                                            // Only SINGLE or DOUBLE get past the check above, so
                                            // this switch sets both bounds to 1 or 2, and the
                                            // occupancy loop runs exactly once.
                                            switch (sKategorieBelegungHRS.Trim().ToUpper())
                                            {
                                                case "SINGLE":
                                                    {
                                                        iBelegungAnz = 1;
                                                        iBelegungAnzMax = 1;
                                                    }; break;
                                                case "DOUBLE":
                                                    {
                                                        iBelegungAnz = 2;
                                                        iBelegungAnzMax = 2;
                                                    }; break;
                                                case "EXTRABED1":
                                                    {
                                                        iBelegungAnz = 3;
                                                        iBelegungAnzMax = 3;
                                                    }; break;
                                                case "EXTRABED2":
                                                    {
                                                        iBelegungAnz = 4;
                                                        iBelegungAnzMax = 4;
                                                    }; break;
                                            }
                                            
                                            // The price block for this category. Without it, or
                                            // without its per-person list, the row sends nothing.
                                            Admin.Preise.Preise Preise_Kategorie = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                            if (Preise_Kategorie != null && Preise_Kategorie.L_P != null)
                                            {

                                                // Declared inside the row block as a default
                                                // DateTime (year 1), so the comparison further down
                                                // is true for every row.
                                                DateTime DateTime_Datum_HRS_EndeVorher = new DateTime();

                                                // The row stores its date as a day of the year. The
                                                // date is built from TAG and JAHR.
                                                int iTagNeu = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[r]["TAG"], "INT"));
                                                int iJahrException = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[r]["JAHR"], "INT"));

                                                // Day 1 adds nothing and gives January 1. Day 32
                                                // adds 31 days and gives February 1. Day numbers
                                                // past the end of the year roll into the next year.
                                                DateTime DateTime_Datum = new DateTime(iJahrException, 1, 1).AddDays((double)(iTagNeu - 1));

                                                // Stays MinValue only if no weekday case matched,
                                                // which cannot happen because all seven days are
                                                // listed.
                                                DateTime DateTime_Datum_HRS_Start = DateTime.MinValue;
                                                DateTime DateTime_Datum_HRS_End = DateTime.MinValue;

                                                if (DateTime_Datum.Date > DateTime_Datum_HRS_EndeVorher.Date)
                                                {
                                                    // Declared outside the occupancy loop. Once an
                                                    // occupancy of 2 switches it to "double", it keeps
                                                    // that value.
                                                    string sKategorieBelegungHRS_Zeitraum = "single";
                                                    int iBelegungZeitraumAnz = 1;
                                                    
                                                    // Builds the Monday-to-Sunday week that contains the
                                                    // row's date. For a Wednesday, 2 days are subtracted
                                                    // to reach Monday and 4 are added to reach Sunday. A
                                                    // Sunday is the last day of its own week, so its
                                                    // window runs from the Monday 6 days earlier.
                                                    switch (DateTime_Datum.DayOfWeek)
                                                    {
                                                        case DayOfWeek.Sunday: DateTime_Datum_HRS_Start = DateTime_Datum.Subtract(new TimeSpan(6, 0, 0, 0)).Date;
                                                                               DateTime_Datum_HRS_End = DateTime_Datum.Date;
                                                                               break;
                                                        case DayOfWeek.Monday: DateTime_Datum_HRS_Start = DateTime_Datum.Date;
                                                                               DateTime_Datum_HRS_End = DateTime_Datum.AddDays(6).Date;
                                                                               break;
                                                        case DayOfWeek.Tuesday: DateTime_Datum_HRS_Start = DateTime_Datum.Subtract(new TimeSpan(1, 0, 0, 0)).Date;
                                                                                DateTime_Datum_HRS_End = DateTime_Datum.AddDays(5).Date;
                                                                                break;
                                                        case DayOfWeek.Wednesday: DateTime_Datum_HRS_Start = DateTime_Datum.Subtract(new TimeSpan(2, 0, 0, 0)).Date;
                                                                                  DateTime_Datum_HRS_End = DateTime_Datum.AddDays(4).Date;
                                                                                  break;
                                                        case DayOfWeek.Thursday: DateTime_Datum_HRS_Start = DateTime_Datum.Subtract(new TimeSpan(3, 0, 0, 0)).Date;
                                                                                 DateTime_Datum_HRS_End = DateTime_Datum.AddDays(3).Date;
                                                                                 break;
                                                        case DayOfWeek.Friday: DateTime_Datum_HRS_Start = DateTime_Datum.Subtract(new TimeSpan(4, 0, 0, 0)).Date;
                                                                               DateTime_Datum_HRS_End = DateTime_Datum.AddDays(2).Date;
                                                                               break;
                                                        case DayOfWeek.Saturday: DateTime_Datum_HRS_Start = DateTime_Datum.Subtract(new TimeSpan(5, 0, 0, 0)).Date;
                                                                                 DateTime_Datum_HRS_End = DateTime_Datum.AddDays(1).Date;
                                                                                 break;
                                                    }

                                                                                
                                                    // Runs once for each occupancy from iBelegungAnz to
                                                    // iBelegungAnzMax. With the bounds set above, that
                                                    // is a single pass with 1 or 2 persons.
                                                    for (int iBelegung = iBelegungAnz; iBelegung <= iBelegungAnzMax; iBelegung++)
                                                    {
                                                        Admin.Preise.Person Person_Temp = null;
                                                        // A per-person price list holds an entry per
                                                        // occupancy count. Any other price type keeps a
                                                        // single entry with iAnz -1 for the whole room.
                                                        if (Preise_Kategorie.enumPreisArt == global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson)
                                                        {
                                                            Person_Temp = Preise_Kategorie.L_P.FirstOrDefault(o => o.iAnz == iBelegung);
                                                        }
                                                        else
                                                        {
                                                            Person_Temp = Preise_Kategorie.L_P.FirstOrDefault(o => o.iAnz == -1);
                                                        }

                                                        // Occupancy 2 or more switches the period label to
                                                        // "double" and the surcharge count to 2. Both are
                                                        // passed to Get_Preis and to the request builder.
                                                        if (iBelegung >= 2)
                                                        {
                                                            sKategorieBelegungHRS_Zeitraum = "double";
                                                            iBelegungZeitraumAnz = 2;
                                                        }

                                                        // Without the price entry or the availability list,
                                                        // this occupancy sends nothing for the row.
                                                        if (Person_Temp != null && Preise_Kategorie.L_V != null)
                                                        {
                                                            // City hotels send tradeshow and hot deal requests.
                                                            // The else branch sends season and hot deal
                                                            // requests.
                                                            if (HRS_Temp.enumHoteltyp == Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRS.EnumHoteltyp.City)
                                                            {
                                                                // Covers all seven days of the week window, so a
                                                                // change on one day resends its whole week.
                                                                for (DateTime DT_Datum = DateTime_Datum_HRS_Start.Date; DT_Datum <= DateTime_Datum_HRS_End.Date; DT_Datum = DT_Datum.AddDays(1))
                                                                {
                                                                    // The price is looked up per day of the week, while
                                                                    // the availability is looked up for the row's own
                                                                    // date, so every day of the week gets the row date's
                                                                    // count.
                                                                    Admin.Preise.PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DT_Datum.Date);
                                                                    Admin.Preise.Verfuegbarkeit Verfuegbarkeit_Temp = Preise_Kategorie.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);

                                                                    // A day with no price entry, or a row date with no
                                                                    // availability entry, is left out without a message.
                                                                    if (PreisDatum_Temp != null && Verfuegbarkeit_Temp != null)
                                                                    {
                                                                        // Converts the stored price for the day into the
                                                                        // price sent to HRS, using the loaded surcharge
                                                                        // prices and the occupancy count.
                                                                        double dPreis = Get_Preis(HRS_Temp, sHotelId, PreisDatum_Temp.dPreis, Kategorie_Temp.Id, DT_Datum, List_HpVpZuschlagDaten, Preisliste_HpVpZuschlag, iBelegungZeitraumAnz, bHotlineV4Aktiv);

                                                                        // Net availability is the category's count minus the
                                                                        // amount held back for HRS. A negative result is
                                                                        // clamped to 0 below.
                                                                        int iVerfuegbarkeit = Verfuegbarkeit_Temp.iAnz - iKategorie_Verfuegbarkeit;

                                                                        int iVerfuegbarkeit_HRS = 0;
                                                                        int iVerfuegbarkeit_Tradeshow = 0;
                                                                        int iVerfuegbarkeit_Manuell = 0;

                                                                        if (iVerfuegbarkeit < 0)
                                                                        {
                                                                            iVerfuegbarkeit = 0;
                                                                        }

                                                                        // Each share is a percentage of the net count,
                                                                        // rounded with Math.Round's default to-even rule.
                                                                        // For example, 5 rooms at 50 % gives 2.5, which
                                                                        // rounds to 2, not 3.
                                                                        if (HRS_Temp.iRateHrs > 0)
                                                                        {
                                                                            iVerfuegbarkeit_HRS = Convert.ToInt32(Math.Round((Convert.ToDouble(HRS_Temp.iRateHrs) / 100) * iVerfuegbarkeit, 0));
                                                                        }

                                                                        if (HRS_Temp.iRateTradeshow > 0)
                                                                        {
                                                                            iVerfuegbarkeit_Tradeshow = Convert.ToInt32(Math.Round((Convert.ToDouble(HRS_Temp.iRateTradeshow) / 100) * iVerfuegbarkeit, 0));
                                                                        }

                                                                        if (HRS_Temp.iRateHotDeal > 0)
                                                                        {
                                                                            iVerfuegbarkeit_Manuell = Convert.ToInt32(Math.Round((Convert.ToDouble(HRS_Temp.iRateHotDeal) / 100) * iVerfuegbarkeit, 0));
                                                                        }

                                                                        // The rest corrects rounding so that the shares add
                                                                        // up to the net count, and it can be negative.
                                                                        // Example: with 3 rooms and shares of 50, 30 and 20,
                                                                        // the results are 2, 1 and 1, and the rest is -1.
                                                                        int iVerfuegbarkeit_HRS_Rest = iVerfuegbarkeit - iVerfuegbarkeit_Manuell - iVerfuegbarkeit_HRS - iVerfuegbarkeit_Tradeshow;

                                                                        // The rest goes to the first positive share, in the
                                                                        // order HRS, then tradeshow, then hot deal. In the
                                                                        // example above, the HRS share drops from 2 to 1, so
                                                                        // the total is 3 again.
                                                                        if (HRS_Temp.iRateHrs > 0)
                                                                        {
                                                                            iVerfuegbarkeit_HRS = iVerfuegbarkeit_HRS + iVerfuegbarkeit_HRS_Rest;
                                                                        }
                                                                        else if (HRS_Temp.iRateTradeshow > 0)
                                                                        {
                                                                            iVerfuegbarkeit_Tradeshow = iVerfuegbarkeit_Tradeshow + iVerfuegbarkeit_HRS_Rest;
                                                                        }
                                                                        else if (HRS_Temp.iRateHotDeal > 0)
                                                                        {
                                                                            iVerfuegbarkeit_Manuell = iVerfuegbarkeit_Manuell + iVerfuegbarkeit_HRS_Rest;
                                                                        }

                                                                        // Tradeshow requests are only built when the
                                                                        // tradeshow share is positive. This call passes the
                                                                        // row's date, not the loop day, together with the
                                                                        // loop day's price and the tradeshow share.
                                                                        if (HRS_Temp.iRateTradeshow > 0)
                                                                        {
                                                                            List_HRSHSVRateSaveRequest_Tradeshow.Add(HRSHSVRateSaveRequestFunctions_Temp.Create_Request(sHotelId, false, true, false, false, 2, sHRSSession, DateTime_Datum, dPreis, iVerfuegbarkeit_Tradeshow, sKategorieBelegungHRS_Zeitraum, sVerpflegungHRS, -1, -1, -1, -1, Anreisetage_Jahr, Anreisetage_Vorjahr, Anreisetage_Nachjahr, Mindestaufenthalt, List_Stornofrist, List_Buchungsgarantie, null, Kategorie_Temp.Id.ToString(), HRS_Temp.enumHoteltyp));
                                                                        }
                                                                    }
                                                                }

                                                                // Checks the hotel's hot deals for this category.
                                                                // The first deal that applies on the row's date
                                                                // produces requests for the week, and the break
                                                                // below stops the search.
                                                                if (HotDealListe_Temp != null && HotDealListe_Temp.List_HotDeal != null)
                                                                {
                                                                    for (int i = 0; i < HotDealListe_Temp.List_HotDeal.Count; i++)
                                                                    {
                                                                        // The active flag in the list is checked first, so
                                                                        // inactive deals are never loaded in full.
                                                                        if (HotDealListe_Temp.List_HotDeal[i].bAktiv)
                                                                        {
                                                                            Admin.Rabatte.HotDeal HotDeal_Temp = HotDealFunctions_Temp.Get_HotDeal(HotDealListe_Temp.List_HotDeal[i].Id, "Connect", "");
                                                                            if (HotDeal_Temp != null && HotDeal_Temp.L_K != null)
                                                                            {
                                                                                // The deal must contain this category, and the
                                                                                // category must be switched on within the deal.
                                                                                global::IxneDex.BusinessLayer.Kategorie HotDealKategorie_Temp = HotDeal_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                                                if (HotDealKategorie_Temp != null && HotDealKategorie_Temp.bAktiv && HotDeal_Temp.L_Z != null)
                                                                                {
                                                                                    // The deal's per-year approval is looked up by the
                                                                                    // row's year. Within that year, the per-day flag for
                                                                                    // the row's date must be active.
                                                                                    global::IxneDex.BusinessLayer.Zulassen HotDeal_Zulassen = HotDeal_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahrNeu);
                                                                                    if (HotDeal_Zulassen != null && HotDeal_Zulassen.L_A != null)
                                                                                    {
                                                                                        global::IxneDex.BusinessLayer.Aktiv HotDeal_Aktiv = HotDeal_Zulassen.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                                                        if (HotDeal_Aktiv != null && HotDeal_Aktiv.bAktiv)
                                                                                        {
                                                                                            // Goes through the same week window as the tradeshow
                                                                                            // loop, with the same per-day price and row-date
                                                                                            // availability lookup.
                                                                                            for (DateTime DT_Datum = DateTime_Datum_HRS_Start.Date; DT_Datum <= DateTime_Datum_HRS_End.Date; DT_Datum = DT_Datum.AddDays(1))
                                                                                            {
                                                                                                Admin.Preise.PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DT_Datum.Date);
                                                                                                Admin.Preise.Verfuegbarkeit Verfuegbarkeit_Temp = Preise_Kategorie.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);

                                                                                                if (PreisDatum_Temp != null && Verfuegbarkeit_Temp != null)
                                                                                                {
                                                                                                    double dPreis = Get_Preis(HRS_Temp, sHotelId, PreisDatum_Temp.dPreis, Kategorie_Temp.Id, DT_Datum, List_HpVpZuschlagDaten, Preisliste_HpVpZuschlag, iBelegungZeitraumAnz, bHotlineV4Aktiv);

                                                                                                    // Same net availability as above, but split into
                                                                                                    // only the HRS and hot deal shares. The tradeshow
                                                                                                    // percentage is not used for hot deal requests.
                                                                                                    int iVerfuegbarkeit = Verfuegbarkeit_Temp.iAnz - iKategorie_Verfuegbarkeit;

                                                                                                    int iVerfuegbarkeit_HRS = 0;
                                                                                                    int iVerfuegbarkeit_Manuell = 0;

                                                                                                    if (iVerfuegbarkeit < 0)
                                                                                                    {
                                                                                                        iVerfuegbarkeit = 0;
                                                                                                    }

                                                                                                    if (HRS_Temp.iRateHrs > 0)
                                                                                                    {
                                                                                                        iVerfuegbarkeit_HRS = Convert.ToInt32(Math.Round((Convert.ToDouble(HRS_Temp.iRateHrs) / 100) * iVerfuegbarkeit, 0));
                                                                                                    }

                                                                                                    if (HRS_Temp.iRateHotDeal > 0)
                                                                                                    {
                                                                                                        iVerfuegbarkeit_Manuell = Convert.ToInt32(Math.Round((Convert.ToDouble(HRS_Temp.iRateHotDeal) / 100) * iVerfuegbarkeit, 0));
                                                                                                    }

                                                                                                    // The rounding rest goes to the HRS share if it is
                                                                                                    // positive, and otherwise to the hot deal share.
                                                                                                    // Example: with 3 rooms and shares of 50 and 50, the
                                                                                                    // results are 2 and 2, the rest is -1, and HRS ends
                                                                                                    // at 1.
                                                                                                    int iVerfuegbarkeit_HRS_Rest = iVerfuegbarkeit - iVerfuegbarkeit_Manuell - iVerfuegbarkeit_HRS;

                                                                                                    if (HRS_Temp.iRateHrs > 0)
                                                                                                    {
                                                                                                        iVerfuegbarkeit_HRS = iVerfuegbarkeit_HRS + iVerfuegbarkeit_HRS_Rest;
                                                                                                    }
                                                                                                    else if (HRS_Temp.iRateHotDeal > 0)
                                                                                                    {
                                                                                                        iVerfuegbarkeit_Manuell = iVerfuegbarkeit_Manuell + iVerfuegbarkeit_HRS_Rest;
                                                                                                    }

                                                                                                    // Hot deal requests are only built when the hot deal
                                                                                                    // share is positive. Without a deal price for the
                                                                                                    // category, the day keeps the normal price from
                                                                                                    // above.
                                                                                                    if (HRS_Temp.iRateHotDeal > 0)
                                                                                                    {
                                                                                                        if (HotDeal_Temp.L_P != null)
                                                                                                        {
                                                                                                            global::IxneDex.BusinessLayer.Preis HotDeal_Preis = HotDeal_Temp.L_P.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                                                                            if (HotDeal_Preis != null)
                                                                                                            {
                                                                                                                // Recomputes the day's price with the hot deal flag,
                                                                                                                // the deal price and the deal's price type. What
                                                                                                                // these do depends on the extra parameters of
                                                                                                                // Get_Preis.
                                                                                                                dPreis = Get_Preis(HRS_Temp, sHotelId, PreisDatum_Temp.dPreis, Kategorie_Temp.Id, DT_Datum, List_HpVpZuschlagDaten, Preisliste_HpVpZuschlag, iBelegungZeitraumAnz, bHotlineV4Aktiv, true, HotDeal_Preis.dPreis, HotDeal_Temp.enumPreisart);
                                                                                                            }
                                                                                                        }

                                                                                                        // -1 is sent when the deal is not limited to a time
                                                                                                        // before arrival. Otherwise the deal's own lead
                                                                                                        // value is sent.
                                                                                                        int iVorAnkunftHRS = -1;

                                                                                                        if (HotDeal_Temp.enumGueltigkeit == Admin.Rabatte.HotDeal.EnumGueltigkeit.VorAnkunft)
                                                                                                        {
                                                                                                            iVorAnkunftHRS = HotDeal_Temp.iVorAnkunft;
                                                                                                        }

                                                                                                        // Hot deal requests carry the loop day, the deal's
                                                                                                        // prepayment and refund values, and the deal object
                                                                                                        // itself. They pass null for the cancellation
                                                                                                        // deadlines and the booking guarantees.
                                                                                                        List_HRSHSVRateSaveRequest_HotDeal.Add(HRSHSVRateSaveRequestFunctions_Temp.Create_Request(sHotelId, false, false, true, false, 1, sHRSSession, DT_Datum, dPreis, iVerfuegbarkeit_Manuell, sKategorieBelegungHRS_Zeitraum, sVerpflegungHRS, -1, HotDeal_Temp.iVorauszahlung, HotDeal_Temp.iErstattung, iVorAnkunftHRS, Anreisetage_Jahr, Anreisetage_Vorjahr, Anreisetage_Nachjahr, Mindestaufenthalt, null, null, HotDeal_Temp, Kategorie_Temp.Id.ToString(), HRS_Temp.enumHoteltyp));
                                                                                                    }
                                                                                                }
                                                                                            }

                                                                                            // Leaves the hot deal loop after the first deal that
                                                                                            // applies, so at most one deal is sent per row and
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
                                                            else
                                                            {
                                                                // For non-City hotels, the week window builds season
                                                                // requests from the HRS share instead of tradeshow
                                                                // requests.
                                                                for (DateTime DT_Datum = DateTime_Datum_HRS_Start.Date; DT_Datum <= DateTime_Datum_HRS_End.Date; DT_Datum = DT_Datum.AddDays(1))
                                                                {
                                                                    Admin.Preise.PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DT_Datum.Date);
                                                                    Admin.Preise.Verfuegbarkeit Verfuegbarkeit_Temp = Preise_Kategorie.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);

                                                                    if (PreisDatum_Temp != null && Verfuegbarkeit_Temp != null)
                                                                    {
                                                                        double dPreis = Get_Preis(HRS_Temp, sHotelId, PreisDatum_Temp.dPreis, Kategorie_Temp.Id, DT_Datum, List_HpVpZuschlagDaten, Preisliste_HpVpZuschlag, iBelegungZeitraumAnz, bHotlineV4Aktiv);

                                                                        // Same net count, clamping and three-way split with
                                                                        // rounding rest as in the City branch above.
                                                                        int iVerfuegbarkeit = Verfuegbarkeit_Temp.iAnz - iKategorie_Verfuegbarkeit;

                                                                        int iVerfuegbarkeit_HRS = 0;
                                                                        int iVerfuegbarkeit_Tradeshow = 0;
                                                                        int iVerfuegbarkeit_Manuell = 0;

                                                                        if (iVerfuegbarkeit < 0)
                                                                        {
                                                                            iVerfuegbarkeit = 0;
                                                                        }

                                                                        if (HRS_Temp.iRateHrs > 0)
                                                                        {
                                                                            iVerfuegbarkeit_HRS = Convert.ToInt32(Math.Round((Convert.ToDouble(HRS_Temp.iRateHrs) / 100) * iVerfuegbarkeit, 0));
                                                                        }

                                                                        if (HRS_Temp.iRateTradeshow > 0)
                                                                        {
                                                                            iVerfuegbarkeit_Tradeshow = Convert.ToInt32(Math.Round((Convert.ToDouble(HRS_Temp.iRateTradeshow) / 100) * iVerfuegbarkeit, 0));
                                                                        }

                                                                        if (HRS_Temp.iRateHotDeal > 0)
                                                                        {
                                                                            iVerfuegbarkeit_Manuell = Convert.ToInt32(Math.Round((Convert.ToDouble(HRS_Temp.iRateHotDeal) / 100) * iVerfuegbarkeit, 0));
                                                                        }

                                                                        int iVerfuegbarkeit_HRS_Rest = iVerfuegbarkeit - iVerfuegbarkeit_Manuell - iVerfuegbarkeit_HRS - iVerfuegbarkeit_Tradeshow;

                                                                        if (HRS_Temp.iRateHrs > 0)
                                                                        {
                                                                            iVerfuegbarkeit_HRS = iVerfuegbarkeit_HRS + iVerfuegbarkeit_HRS_Rest;
                                                                        }
                                                                        else if (HRS_Temp.iRateTradeshow > 0)
                                                                        {
                                                                            iVerfuegbarkeit_Tradeshow = iVerfuegbarkeit_Tradeshow + iVerfuegbarkeit_HRS_Rest;
                                                                        }
                                                                        else if (HRS_Temp.iRateHotDeal > 0)
                                                                        {
                                                                            iVerfuegbarkeit_Manuell = iVerfuegbarkeit_Manuell + iVerfuegbarkeit_HRS_Rest;
                                                                        }

                                                                        // Season requests need a positive HRS share. They
                                                                        // carry the category's HRS mapping name rather than
                                                                        // the single or double period label, and the row's
                                                                        // date rather than the loop day.
                                                                        if (HRS_Temp.iRateHrs > 0)
                                                                        {
                                                                            List_HRSHSVRateSaveRequest_Standard.Add(HRSHSVRateSaveRequestFunctions_Temp.Create_Request(sHotelId, false, false, false, true, 1, sHRSSession, DateTime_Datum, dPreis, iVerfuegbarkeit_HRS, sKategorieBelegungHRS, sVerpflegungHRS, -1, -1, -1, -1, Anreisetage_Jahr, Anreisetage_Vorjahr, Anreisetage_Nachjahr, Mindestaufenthalt, List_Stornofrist, List_Buchungsgarantie, null, Kategorie_Temp.Id.ToString(), HRS_Temp.enumHoteltyp));
                                                                        }
                                                                        
                                                                    }
                                                                }

                                                                // Same hot deal selection as in the City branch:
                                                                // only the first active deal that covers this
                                                                // category and the row's date is sent.
                                                                if (HotDealListe_Temp != null && HotDealListe_Temp.List_HotDeal != null)
                                                                {
                                                                    for (int i = 0; i < HotDealListe_Temp.List_HotDeal.Count; i++)
                                                                    {
                                                                        if (HotDealListe_Temp.List_HotDeal[i].bAktiv)
                                                                        {
                                                                            Admin.Rabatte.HotDeal HotDeal_Temp = HotDealFunctions_Temp.Get_HotDeal(HotDealListe_Temp.List_HotDeal[i].Id, "Connect", "");
                                                                            if (HotDeal_Temp != null && HotDeal_Temp.L_K != null)
                                                                            {
                                                                                global::IxneDex.BusinessLayer.Kategorie HotDealKategorie_Temp = HotDeal_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                                                if (HotDealKategorie_Temp != null && HotDealKategorie_Temp.bAktiv && HotDeal_Temp.L_Z != null)
                                                                                {
                                                                                    global::IxneDex.BusinessLayer.Zulassen HotDeal_Zulassen = HotDeal_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahrNeu);
                                                                                    if (HotDeal_Zulassen != null && HotDeal_Zulassen.L_A != null)
                                                                                    {
                                                                                        global::IxneDex.BusinessLayer.Aktiv HotDeal_Aktiv = HotDeal_Zulassen.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                                                        if (HotDeal_Aktiv != null && HotDeal_Aktiv.bAktiv)
                                                                                        {
                                                                                            // Builds one hot deal request per day of the week
                                                                                            // window, each with its own day's price.
                                                                                            for (DateTime DT_Datum = DateTime_Datum_HRS_Start.Date; DT_Datum <= DateTime_Datum_HRS_End.Date; DT_Datum = DT_Datum.AddDays(1))
                                                                                            {
                                                                                                Admin.Preise.PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DT_Datum.Date);
                                                                                                Admin.Preise.Verfuegbarkeit Verfuegbarkeit_Temp = Preise_Kategorie.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);

                                                                                                if (PreisDatum_Temp != null && Verfuegbarkeit_Temp != null)
                                                                                                {
                                                                                                    double dPreis = Get_Preis(HRS_Temp, sHotelId, PreisDatum_Temp.dPreis, Kategorie_Temp.Id, DT_Datum, List_HpVpZuschlagDaten, Preisliste_HpVpZuschlag, iBelegungZeitraumAnz, bHotlineV4Aktiv);

                                                                                                    // Splits the net count between the HRS and hot deal
                                                                                                    // shares only, with the rounding rest going to HRS
                                                                                                    // first.
                                                                                                    int iVerfuegbarkeit = Verfuegbarkeit_Temp.iAnz - iKategorie_Verfuegbarkeit;

                                                                                                    int iVerfuegbarkeit_HRS = 0;
                                                                                                    int iVerfuegbarkeit_Manuell = 0;

                                                                                                    if (iVerfuegbarkeit < 0)
                                                                                                    {
                                                                                                        iVerfuegbarkeit = 0;
                                                                                                    }

                                                                                                    if (HRS_Temp.iRateHrs > 0)
                                                                                                    {
                                                                                                        iVerfuegbarkeit_HRS = Convert.ToInt32(Math.Round((Convert.ToDouble(HRS_Temp.iRateHrs) / 100) * iVerfuegbarkeit, 0));
                                                                                                    }

                                                                                                    if (HRS_Temp.iRateHotDeal > 0)
                                                                                                    {
                                                                                                        iVerfuegbarkeit_Manuell = Convert.ToInt32(Math.Round((Convert.ToDouble(HRS_Temp.iRateHotDeal) / 100) * iVerfuegbarkeit, 0));
                                                                                                    }

                                                                                                    int iVerfuegbarkeit_HRS_Rest = iVerfuegbarkeit - iVerfuegbarkeit_Manuell - iVerfuegbarkeit_HRS;

                                                                                                    if (HRS_Temp.iRateHrs > 0)
                                                                                                    {
                                                                                                        iVerfuegbarkeit_HRS = iVerfuegbarkeit_HRS + iVerfuegbarkeit_HRS_Rest;
                                                                                                    }
                                                                                                    else if (HRS_Temp.iRateHotDeal > 0)
                                                                                                    {
                                                                                                        iVerfuegbarkeit_Manuell = iVerfuegbarkeit_Manuell + iVerfuegbarkeit_HRS_Rest;
                                                                                                    }

                                                                                                    if (HRS_Temp.iRateHotDeal > 0)
                                                                                                    {
                                                                                                        if (HotDeal_Temp.L_P != null)
                                                                                                        {
                                                                                                            global::IxneDex.BusinessLayer.Preis HotDeal_Preis = HotDeal_Temp.L_P.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                                                                            if (HotDeal_Preis != null)
                                                                                                            {
                                                                                                                dPreis = Get_Preis(HRS_Temp, sHotelId, PreisDatum_Temp.dPreis, Kategorie_Temp.Id, DT_Datum, List_HpVpZuschlagDaten, Preisliste_HpVpZuschlag, iBelegungZeitraumAnz, bHotlineV4Aktiv, true, HotDeal_Preis.dPreis, HotDeal_Temp.enumPreisart);
                                                                                                            }
                                                                                                        }

                                                                                                        int iVorAnkunftHRS = -1;

                                                                                                        if (HotDeal_Temp.enumGueltigkeit == Admin.Rabatte.HotDeal.EnumGueltigkeit.VorAnkunft)
                                                                                                        {
                                                                                                            iVorAnkunftHRS = HotDeal_Temp.iVorAnkunft;
                                                                                                        }

                                                                                                        // Identical to the City branch's hot deal request,
                                                                                                        // so hot deal requests do not depend on the hotel
                                                                                                        // type.
                                                                                                        List_HRSHSVRateSaveRequest_HotDeal.Add(HRSHSVRateSaveRequestFunctions_Temp.Create_Request(sHotelId, false, false, true, false, 1, sHRSSession, DT_Datum, dPreis, iVerfuegbarkeit_Manuell, sKategorieBelegungHRS_Zeitraum, sVerpflegungHRS, -1, HotDeal_Temp.iVorauszahlung, HotDeal_Temp.iErstattung, iVorAnkunftHRS, Anreisetage_Jahr, Anreisetage_Vorjahr, Anreisetage_Nachjahr, Mindestaufenthalt, null, null, HotDeal_Temp, Kategorie_Temp.Id.ToString(), HRS_Temp.enumHoteltyp));
                                                                                                    }
                                                                                                }
                                                                                            }

                                                                                            // Stops at the first matching deal, as in the City
                                                                                            // branch.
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

                                                    // Remembers the end of the week just handled. It is
                                                    // reset at the top of each row, so the check above
                                                    // does not carry over between rows.
                                                    DateTime_Datum_HRS_EndeVorher = DateTime_Datum_HRS_End.Date;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A one-row copy with the same columns as the change
                                        // table.
                                        DataTable DataTable_Failure = DataTable_Temp.Clone();
                                        DataTable_Failure.Rows.Add(DataTable_Temp.Rows[r].ItemArray);

                                        // Rows whose price list has no category blocks cause the
                                        // change table to be updated for HRS with status 0, the
                                        // same call that handles the login refusal.
                                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "HRS", 0);
                                    }
                                }
                            }
                        }
                    }

                    // Only after all rows are handled are the collected lists passed on, tradeshow
                    // first, then hot deal and season, each with the change table and its type
                    // label.
                    HRSHSVRateSaveRequestFunctions_Temp.Check_Listen(List_HRSHSVRateSaveRequest_Tradeshow, sHotelId, DataTable_Temp, "tradeshow");

                    HRSHSVRateSaveRequestFunctions_Temp.Check_Listen(List_HRSHSVRateSaveRequest_HotDeal, sHotelId, DataTable_Temp, "hotdeal");
                    HRSHSVRateSaveRequestFunctions_Temp.Check_Listen(List_HRSHSVRateSaveRequest_Standard, sHotelId, DataTable_Temp, "season");

                    // Ends the HRS session only after all three lists have been passed on, because
                    // their requests were built with this session.
                    HRSHSVLogoutRequestFunctions_Temp.Logout(sHRSSession);
                }                
            }
            catch (Exception ex)
            {
                // Logs the exception message and stack trace under this class and method name. The
                // next line also mails the same details.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
    }
}
