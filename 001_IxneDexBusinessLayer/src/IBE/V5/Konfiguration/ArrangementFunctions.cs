/*
 * Reads hotel arrangements from the database and shapes them for a booking engine in three ways: a
 * list filtered to one concrete stay (with extra services and images), an overview list with a
 * readable validity text and a first arrival date, and a price list built from per-day price
 * columns. The stay list goes through the private Get_Extraleistungen for each row. The overview
 * list goes through Get_KalenderAktiv, whose calendar is then read by Get_Gueltigkeit and
 * Get_ErsteAnreise. The price list calls Get_Preise once per calendar year, because price rows
 * hold one year each in columns TAG001 to TAG366. Every method logs failures through
 * Write_ProtokollFehler and then rethrows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static IxneDex.BusinessLayer.Admin.Arrangements.ArrangementDaten;

namespace IxneDex.BusinessLayer.IBE.V5.Konfiguration
{
    /// <summary>
    /// Holds no fields, so instances share no state; each method creates its own Functions and
    /// SqlFunctions helpers.
    /// </summary>
    public class ArrangementFunctions
    {
        /// <summary>
        /// Returns the hotel's active arrangements that fit one stay: number of nights, arrival
        /// weekday, advance booking lead time (iTageAnreise) and person count. Rows that pass the
        /// query are then checked against their active dates. Each kept arrangement gets its extra
        /// services and images before it is added.
        /// </summary>
        public List<IxneDex.BusinessLayer.Admin.Arrangements.ArrangementDaten> Get_ArrangementlisteVerfuegbarkeit(string sHotelId, string sSprache, string sArrangementId, DateTime Anreise, DateTime Abreise, string sPfad, int iAnzahlPersonen, int iTageAnreise)
        {
            Functions Functions_Temp = new Functions();
            Database.SqlFunctions SqlFunctions_Temp = new Database.SqlFunctions();

            try
            {
                string sDayOfWeek = "";
                // TimeSpan.Days counts whole days only, so time of day matters: arrival at 14:00
                // and departure three calendar days later at 10:00 is 2 days 20 hours, which gives
                // 2 nights.
                int iNightsDate = Abreise.Subtract(Anreise).Days;

                string sFilterOben = "";
                // By default only rows whose OEFFENTLICH equals false.ToString(), i.e. "False",
                // are read.
                string sFilterUnten = " and OEFFENTLICH='" + false.ToString() + "'";
                if (!string.IsNullOrWhiteSpace(sArrangementId))
                {
                    // With an explicit id the query is narrowed to that row and the OEFFENTLICH
                    // restriction is dropped. A malformed id makes the Guid constructor throw,
                    // which is logged and rethrown below.
                    sFilterOben = " and ID='" + new Guid(sArrangementId).ToString() + "' ";
                    sFilterUnten = "";
                }

                // Turns the arrival weekday into the name of that weekday's arrival flag column.
                // The query requires that column to be true, so only arrangements that allow
                // arrival on that day are returned.
                switch (Anreise.DayOfWeek)
                {
                    case DayOfWeek.Sunday:
                        sDayOfWeek = "ANKUNFT_SONNTAG";
                        break;
                    case DayOfWeek.Monday:
                        sDayOfWeek = "ANKUNFT_MONTAG";
                        break;
                    case DayOfWeek.Tuesday:
                        sDayOfWeek = "ANKUNFT_DIENSTAG";
                        break;
                    case DayOfWeek.Wednesday:
                        sDayOfWeek = "ANKUNFT_MITTWOCH";
                        break;
                    case DayOfWeek.Thursday:
                        sDayOfWeek = "ANKUNFT_DONNERSTAG";
                        break;
                    case DayOfWeek.Friday:
                        sDayOfWeek = "ANKUNFT_FREITAG";
                        break;
                    case DayOfWeek.Saturday:
                        sDayOfWeek = "ANKUNFT_SAMSTAG";
                        break;
                }
                List<IxneDex.BusinessLayer.Admin.Arrangements.ArrangementDaten> List_Arrangements = new List<IxneDex.BusinessLayer.Admin.Arrangements.ArrangementDaten>(); ;
                // In SQL, AND binds tighter than OR, so the nights group reads: exactly
                // iNightsDate nights, or (fewer nights AND extendable AND base plus extension
                // nights at least iNightsDate). Example with 5 nights: a row with 3 nights,
                // extendable, 2 extension nights matches because 3+2≥5; with 1 extension night it
                // does not. A null VORAUSBUCHUNGSFRIST never blocks a row. Results come back
                // ordered by SORTIERUNG, and the returned list keeps that order.
                DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from ARRANGEMENT_DATEN where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true) + "' and " +
                                                                                "AKTIV='" + true.ToString() + "' " + sFilterOben + sFilterUnten + "and " +
                                                                                "(VORAUSBUCHUNGSFRIST<='" + iTageAnreise.ToString() + "' or VORAUSBUCHUNGSFRIST is null)and " +
                                                                                "(ANZAHL_UEBERNACHTUNGEN='" + iNightsDate.ToString() + "' or " +
                                                                                "ANZAHL_UEBERNACHTUNGEN<'" + iNightsDate.ToString() + "' and AUFENTHALT_VERLAENGERBAR='" + true.ToString() + "' and " +
                                                                                "ANZAHL_VERLAENGERUNG + ANZAHL_UEBERNACHTUNGEN>='" + iNightsDate.ToString() + "') and " +
                                                                                Functions_Temp.Check_Eingaben(sDayOfWeek, true) + "='" + true.ToString() + "' and " +
                                                                                "BELEGUNG_MIN <= '" + iAnzahlPersonen.ToString() + "' and " +
                                                                                "BELEGUNG_MAX >= '" + iAnzahlPersonen.ToString() + "' " +
                                                                                "order by SORTIERUNG");

                // Rows are walked in query order, so the output keeps the SORTIERUNG sequence.
                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    // A row marked DURCHGEHEND_GUELTIG is kept straight away. Because ||
                    // short-circuits, Check_Aktiv on ARRANGEMENT_AKTIV for the arrival to
                    // departure range runs only for rows without that flag.
                    if (Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL")) || Functions_Temp.Check_Aktiv("ARRANGEMENT_AKTIV", "ARRANGEMENT_ID",
                        Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID").ToString(), Anreise, Abreise, true))
                    {
                        // Image, extra and calendar lists start empty so later steps can fill or
                        // replace them. sBezDe and sBesDe receive the text for the requested
                        // sSprache as returned by the helper.
                        IxneDex.BusinessLayer.Admin.Arrangements.ArrangementDaten Arrangement_Temp = new IxneDex.BusinessLayer.Admin.Arrangements.ArrangementDaten()
                        {
                            L_B = new List<BusinessLayer.Bild>(),
                            L_E = new List<IxneDex.BusinessLayer.Admin.Arrangements.Extraleistungen>(),
                            L_Z = new List<Zulassen>(),
                            Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"),
                            sHotelId = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                            bAktiv = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["AKTIV"], "BOOL")),
                            bOffen = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["OEFFENTLICH"], "BOOL")),
                            sBezDe = Functions_Temp.Get_BezeichnungIbe(DataTable_Temp, i, Functions_Temp.Check_Eingaben(sSprache, true)),
                            sBesDe = Functions_Temp.Get_BeschreibungIbe(DataTable_Temp, i, Functions_Temp.Check_Eingaben(sSprache, true)),
                            iSortierung = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["SORTIERUNG"], "INT")),
                            iMin = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["BELEGUNG_MIN"], "INT")),
                            iStd = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["BELEGUNG_STD"], "INT")),
                            iMax = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["BELEGUNG_MAX"], "INT")),
                            enumPreisArt = (IxneDex.BusinessLayer.Admin.Arrangements.ArrangementDaten.EnumPreisArt)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PREISGESTALTUNG"], "INT"),
                            bAnMo = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ANKUNFT_MONTAG"], "BOOL")),
                            bAnDi = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ANKUNFT_DIENSTAG"], "BOOL")),
                            bAnMi = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ANKUNFT_MITTWOCH"], "BOOL")),
                            bAnDo = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ANKUNFT_DONNERSTAG"], "BOOL")),
                            bAnFr = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ANKUNFT_FREITAG"], "BOOL")),
                            bAnSa = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ANKUNFT_SAMSTAG"], "BOOL")),
                            bAnSo = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ANKUNFT_SONNTAG"], "BOOL")),
                            iAnzNaechte = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ANZAHL_UEBERNACHTUNGEN"], "INT")),
                            bVerlaengerbar = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["AUFENTHALT_VERLAENGERBAR"], "BOOL")),
                            iAnzVerlaengerung = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ANZAHL_VERLAENGERUNG"], "INT")),
                            bOhneKinder = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["OHNEKINDER"], "BOOL")),
                            bHotDeal = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["HOTDEAL"], "BOOL"))
                        };
                        // Passes the new object by ref; the callee sets its L_E to the extras
                        // active over the same arrival and departure dates.
                        this.Get_Extraleistungen(ref Arrangement_Temp, Arrangement_Temp.Id, sSprache, Anreise, Abreise);
                        // Overwrites the empty image list set in the initializer.
                        Arrangement_Temp.L_B = Functions_Temp.Get_BilderListe(Arrangement_Temp.Id, sPfad, sHotelId);                        
                        List_Arrangements.Add(Arrangement_Temp);
                    }
                }
                // Empty when no row matches or none passes the active date check.
                return List_Arrangements;
            }
            catch (Exception e)
            {
                // Records hotel, area label, class, method name, message and stack trace. The bare
                // throw that follows keeps the original stack trace for the caller.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(),
                    System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                
                throw;
            }
        }

        /// <summary>
        /// Fills IBE_Temp.List_Arrangement with the hotel's active arrangements for an overview,
        /// without any stay filter, and returns the same IBE_Temp object. Each arrangement gets a
        /// calendar of bookable days, a validity text and a first arrival date. Arrangements whose
        /// validity text comes out empty are left out.
        /// </summary>
        public IBE Get_VerfuegbareArrangementListe(IBE IBE_Temp, string sPfad, string sArrangemenId)
        {
            Functions Functions_Temp = new Functions();
            Database.SqlFunctions SqlFunctions_Temp = new Database.SqlFunctions();

            try
            {
                string sFilterOben = "";
                string sFilterUnten = " and OEFFENTLICH='" + false.ToString() + "'";
                // Replaces any list from an earlier call, so the result holds only this call's
                // arrangements.
                IBE_Temp.List_Arrangement = new List<Arrangement>();
                if (!string.IsNullOrWhiteSpace(sArrangemenId))
                {
                    sFilterOben = " and ID='" + new Guid(sArrangemenId).ToString() + "' ";
                    sFilterUnten = "";
                }

                // Only hotel, AKTIV and the public or id filter apply here; nights, weekday and
                // occupancy are not checked, unlike Get_ArrangementlisteVerfuegbarkeit.
                DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from ARRANGEMENT_DATEN where HOTEL_ID='" + Functions_Temp.Check_Eingaben(IBE_Temp.sHotelId, true) + "' and " +
                                                                                "AKTIV='" + true.ToString() + "' " + sFilterOben + sFilterUnten + " order by SORTIERUNG");

                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    // Decides whether the calendar is generated (every day active) or read from
                    // ARRANGEMENT_AKTIV.
                    bool bDurchgehendGueltig = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL"));
                    // Calendar covering the current year and the two following years, starting
                    // today, used by both text builders below.
                    IxneDex.BusinessLayer.Admin.Arrangements.ArrangementDaten Arrangement_Datenbank = Get_KalenderAktiv((Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"), IBE_Temp.sHotelId, bDurchgehendGueltig);
                    
                    Arrangement Arrangement_Temp = new Arrangement()
                    {
                        List_Bilder = new List<Bild>(),
                        Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"),
                        sBezeichnung = Functions_Temp.Get_BezeichnungIbe(DataTable_Temp, i, IBE_Temp.sSprache),
                        sBeschreibung = Functions_Temp.Get_BeschreibungIbe(DataTable_Temp, i, IBE_Temp.sSprache),
                        sMapping = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["MAPPING"], "STRING").ToString(),
                        iSortierung = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["SORTIERUNG"], "INT")),
                        iMin = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["BELEGUNG_MIN"], "INT")),
                        iStd = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["BELEGUNG_STD"], "INT")),
                        iMax = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["BELEGUNG_MAX"], "INT")),
                        enumPreisgestaltung = (Arrangement.EnumPreisgestaltungMin)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PREISGESTALTUNG"], "INT"),
                        bAnreiseMontag = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ANKUNFT_MONTAG"], "BOOL")),
                        bAnreiseDienstag = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ANKUNFT_DIENSTAG"], "BOOL")),
                        bAnreiseMittwoch = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ANKUNFT_MITTWOCH"], "BOOL")),
                        bAnreiseDonnerstag = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ANKUNFT_DONNERSTAG"], "BOOL")),
                        bAnreiseFreitag = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ANKUNFT_FREITAG"], "BOOL")),
                        bAnreiseSamstag = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ANKUNFT_SAMSTAG"], "BOOL")),
                        bAnreiseSonntag = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ANKUNFT_SONNTAG"], "BOOL")),
                        iAnzahlNaechte = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ANZAHL_UEBERNACHTUNGEN"], "INT")),
                        bVerlaengerbar = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["AUFENTHALT_VERLAENGERBAR"], "BOOL")),
                        iAnzahlVerlaengerungsnaechte = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ANZAHL_VERLAENGERUNG"], "INT")),
                        bOhneKinder = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["OHNEKINDER"], "BOOL"))
                    };
                    // Get_Gueltigkeit sorts the calendar lists in place on Arrangement_Datenbank,
                    // so Get_ErsteAnreise then sees them already sorted. Both use the same lead
                    // time read from VORAUSBUCHUNGSFRIST.
                    Arrangement_Temp.sGueltigkeit = Get_Gueltigkeit(Arrangement_Datenbank, Arrangement_Temp, IBE_Temp.sHotelId, Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["VORAUSBUCHUNGSFRIST"], "INT")));
                    // The earliest bookable arrival date, or the current time if the calendar
                    // offers none.
                    Arrangement_Temp.DateTime_Anreise = Get_ErsteAnreise(Arrangement_Datenbank, Arrangement_Temp, IBE_Temp.sHotelId, Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["VORAUSBUCHUNGSFRIST"], "INT")));                   
                    Arrangement_Temp.List_Bilder = Functions_Temp.Get_BilderIbeListeV5(Arrangement_Temp.Id, sPfad, IBE_Temp.sHotelId, false);
                    // An empty validity text means no allowed arrival day lies inside the calendar
                    // after the lead time, so the arrangement is not shown.
                    if (!string.IsNullOrWhiteSpace(Arrangement_Temp.sGueltigkeit))
                    {
                        IBE_Temp.List_Arrangement.Add(Arrangement_Temp);
                    }
                }
                return IBE_Temp;
            }
            catch (Exception e)
            {
                Functions_Temp.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(),
                    System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                
                throw;
            }
        }

        /// <summary>
        /// Finds the earliest calendar day that is on or after today plus the lead time and falls
        /// on a weekday the arrangement allows for arrival. Example: today is Monday and the lead
        /// time is 3, so the threshold is Thursday. If Thursday arrival is not allowed but Friday
        /// is, and Friday is active, Friday is returned. The calendar years arrive in ascending
        /// order from Get_KalenderAktiv, so the first hit is the earliest.
        /// </summary>
        private DateTime Get_ErsteAnreise(IxneDex.BusinessLayer.Admin.Arrangements.ArrangementDaten Arrangement_Datenbank, Arrangement Arrangement_Temp, string sHotelId, int iVorausbuchungsfrist)
        {
            // Placeholder only; every path below either returns a calendar date or the current
            // time.
            DateTime DateTime_Erstes = new DateTime();

            Functions Functions_Temp = new Functions();

            try
            {
                // A missing calendar or year list skips the search and goes straight to the
                // fallback.
                if (Arrangement_Datenbank != null && Arrangement_Datenbank.L_Z != null)
                {
                    
                    for (int i = 0; i < Arrangement_Datenbank.L_Z.Count; i++)
                    {
                        if (Arrangement_Datenbank.L_Z[i].L_A != null && Arrangement_Datenbank.L_Z[i].L_A.Count > 0)
                        {                         
                            // The sorted list is assigned back to the shared object, so callers
                            // see the sorted order too.
                            Arrangement_Datenbank.L_Z[i].L_A = Arrangement_Datenbank.L_Z[i].L_A.OrderBy(o => o.Datum.Date).ToList();
                            for (int iK = 0; iK < Arrangement_Datenbank.L_Z[i].L_A.Count; iK++)
                            {
                                // The threshold is recomputed for every entry from the current
                                // clock, so a call that runs across midnight can shift it by one
                                // day.
                                DateTime DateTime_Temp = DateTime.Now;
                                DateTime_Temp = DateTime_Temp.AddDays(iVorausbuchungsfrist);

                                // Compares dates only, so time of day in either value is ignored.
                                if (DateTime_Temp.Date <= Arrangement_Datenbank.L_Z[i].L_A[iK].Datum.Date)
                                {
                                    bool bVorhandesDay = false;
                                    // Maps the day's weekday to the arrangement's matching arrival
                                    // flag; days with a false flag are passed over.
                                    switch (Arrangement_Datenbank.L_Z[i].L_A[iK].Datum.DayOfWeek)
                                    {
                                        case DayOfWeek.Sunday:
                                            bVorhandesDay = Arrangement_Temp.bAnreiseSonntag;
                                            break;
                                        case DayOfWeek.Monday:
                                            bVorhandesDay = Arrangement_Temp.bAnreiseMontag;
                                            break;
                                        case DayOfWeek.Tuesday:
                                            bVorhandesDay = Arrangement_Temp.bAnreiseDienstag;
                                            break;
                                        case DayOfWeek.Wednesday:
                                            bVorhandesDay = Arrangement_Temp.bAnreiseMittwoch;
                                            break;
                                        case DayOfWeek.Thursday:
                                            bVorhandesDay = Arrangement_Temp.bAnreiseDonnerstag;
                                            break;
                                        case DayOfWeek.Friday:
                                            bVorhandesDay = Arrangement_Temp.bAnreiseFreitag;
                                            break;
                                        case DayOfWeek.Saturday:
                                            bVorhandesDay = Arrangement_Temp.bAnreiseSamstag;
                                            break;
                                    }

                                    // Returns at the first qualifying day, so later years are
                                    // never scanned once a match is found.
                                    if (bVorhandesDay)
                                    {
                                        DateTime_Erstes = Arrangement_Datenbank.L_Z[i].L_A[iK].Datum.Date;
                                        return DateTime_Erstes;
                                    }
                                }
                            }
                        }
                    }
                }
                // Fallback keeps the time of day of DateTime.Now, unlike the date-only values
                // returned above.
                DateTime_Erstes = DateTime.Now;
                return DateTime_Erstes;
            }
            catch (Exception e)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(),
                    System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Builds a comma-separated text of up to five bookable periods from the calendar, as
        /// single days or "start - end" ranges formatted "dd. MMM yyyy", with month names from the
        /// current culture. A period may only start on an allowed arrival weekday, but it then runs
        /// through the following consecutive active days whatever their weekday. Example with every
        /// weekday allowed and active days 1–3 and 10–11 of a month: day 10 breaks the run, so
        /// "1–3" is written and 10 starts a new period; day 11 is the last entry, so "10–11" is
        /// written. Result: two entries.
        /// </summary>
        private string Get_Gueltigkeit(IxneDex.BusinessLayer.Admin.Arrangements.ArrangementDaten Arrangement_Datenbank, Arrangement Arrangement_Temp, string sHotelId, int iVorausbuchungsfrist)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                string sGueltigkeit = "";
                // Counts written periods across all years; reaching 5 stops every loop.
                int iAnzahlEintraege = 0;

                // Without a calendar the result stays empty, and the caller then drops the
                // arrangement.
                if (Arrangement_Datenbank != null && Arrangement_Datenbank.L_Z != null)
                {
                    for (int iJ = 0; iJ < Arrangement_Datenbank.L_Z.Count; iJ++)
                    {
                        if (Arrangement_Datenbank.L_Z[iJ].L_A != null)
                        {
                            // Sorting by date is required: the gap test below compares each day
                            // with the one before it in the list.
                            Arrangement_Datenbank.L_Z[iJ].L_A = Arrangement_Datenbank.L_Z[iJ].L_A.OrderBy(o => o.Datum.Date).ToList();

                            // Reset for each year, so a run crossing from the last day of one year
                            // into the next is written as two periods.
                            DateTime DateTime_BuchbarStart = DateTime.MinValue;
                            for (int iK = 0; iK < Arrangement_Datenbank.L_Z[iJ].L_A.Count; iK++)
                            {
                                // Same lead-time threshold as Get_ErsteAnreise, recomputed for
                                // each entry.
                                DateTime DateTime_Temp = DateTime.Now;
                                DateTime_Temp = DateTime_Temp.AddDays(iVorausbuchungsfrist);

                                if (DateTime_Temp.Date <= Arrangement_Datenbank.L_Z[iJ].L_A[iK].Datum.Date)
                                {
                                    // Only when no period is open does the weekday rule apply;
                                    // once a start is set, following days are taken as they come.
                                    if (DateTime_BuchbarStart == DateTime.MinValue)
                                    {
                                        bool bVorhandesDay = false;
                                        switch (Arrangement_Datenbank.L_Z[iJ].L_A[iK].Datum.DayOfWeek)
                                        {
                                            case DayOfWeek.Sunday:
                                                bVorhandesDay = Arrangement_Temp.bAnreiseSonntag;
                                                break;
                                            case DayOfWeek.Monday:
                                                bVorhandesDay = Arrangement_Temp.bAnreiseMontag;
                                                break;
                                            case DayOfWeek.Tuesday:
                                                bVorhandesDay = Arrangement_Temp.bAnreiseDienstag;
                                                break;
                                            case DayOfWeek.Wednesday:
                                                bVorhandesDay = Arrangement_Temp.bAnreiseMittwoch;
                                                break;
                                            case DayOfWeek.Thursday:
                                                bVorhandesDay = Arrangement_Temp.bAnreiseDonnerstag;
                                                break;
                                            case DayOfWeek.Friday:
                                                bVorhandesDay = Arrangement_Temp.bAnreiseFreitag;
                                                break;
                                            case DayOfWeek.Saturday:
                                                bVorhandesDay = Arrangement_Temp.bAnreiseSamstag;
                                                break;
                                        }

                                        // The first allowed arrival day at or after the threshold
                                        // opens the period.
                                        if (bVorhandesDay)
                                        {
                                            DateTime_BuchbarStart = Arrangement_Datenbank.L_Z[iJ].L_A[iK].Datum.Date;
                                        }
                                        else
                                        {
                                            // Days before the first allowed arrival weekday are
                                            // skipped entirely and cannot end a period.
                                            continue;
                                        }
                                    }

                                    // The first entry can only close a period when it is also the
                                    // only entry in the year.
                                    if (iK == 0)
                                    {
                                        // A one-day calendar year yields just that day as a single
                                        // date.
                                        if (iK == Arrangement_Datenbank.L_Z[iJ].L_A.Count - 1)
                                        {
                                            sGueltigkeit = sGueltigkeit + DateTime_BuchbarStart.Date.ToString("dd. MMM yyyy") + ", ";
                                            iAnzahlEintraege = iAnzahlEintraege + 1;
                                        }
                                    }
                                    else if (Arrangement_Datenbank.L_Z[iJ].L_A[iK - 1].Datum.AddDays(1).Date != Arrangement_Datenbank.L_Z[iJ].L_A[iK].Datum.Date)
                                    {
                                        // The period's last day is its start, so a single date is
                                        // written instead of a range.
                                        if (Arrangement_Datenbank.L_Z[iJ].L_A[iK - 1].Datum.Date == DateTime_BuchbarStart.Date)
                                        {
                                            sGueltigkeit = sGueltigkeit + DateTime_BuchbarStart.Date.ToString("dd. MMM yyyy") + ", ";
                                            iAnzahlEintraege = iAnzahlEintraege + 1;
                                        }
                                        else
                                        {
                                            // Ends the period at the previous entry, which is the
                                            // last day before the gap.
                                            sGueltigkeit = sGueltigkeit + DateTime_BuchbarStart.Date.ToString("dd. MMM yyyy") + " - " + Arrangement_Datenbank.L_Z[iJ].L_A[iK - 1].Datum.Date.ToString("dd. MMM yyyy") + ", ";
                                            iAnzahlEintraege = iAnzahlEintraege + 1;
                                        }

                                        // After a gap the current day opens the next period
                                        // without a weekday check.
                                        DateTime_BuchbarStart = Arrangement_Datenbank.L_Z[iJ].L_A[iK].Datum.Date;

                                        // Stops scanning this year once five periods are written;
                                        // the check after the loop stops the remaining years.
                                        if (iAnzahlEintraege == 5)
                                        {
                                            break;
                                        }
                                    }
                                    else if (iK == Arrangement_Datenbank.L_Z[iJ].L_A.Count - 1)
                                    {
                                        // The final entry continues the run, so the period is
                                        // closed at this day.
                                        sGueltigkeit = sGueltigkeit + DateTime_BuchbarStart.Date.ToString("dd. MMM yyyy") + " - " + Arrangement_Datenbank.L_Z[iJ].L_A[iK].Datum.Date.ToString("dd. MMM yyyy") + ", ";
                                        iAnzahlEintraege = iAnzahlEintraege + 1;
                                        DateTime_BuchbarStart = Arrangement_Datenbank.L_Z[iJ].L_A[iK].Datum.Date;

                                        if (iAnzahlEintraege == 5)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }

                            // Propagates the five-entry limit out of the year loop.
                            if (iAnzahlEintraege == 5)
                            {
                                break;
                            }
                        }
                    }
                }
                // Removes the trailing ", " added after each entry; for example "A, B, " becomes
                // "A, B".
                if (!string.IsNullOrWhiteSpace(sGueltigkeit))
                {
                    sGueltigkeit = sGueltigkeit.Substring(0, sGueltigkeit.Length - 2);
                }
                return sGueltigkeit;
            }
            catch (Exception e)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(),
                    System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                
                throw;
            }
        }

        /// <summary>
        /// Builds an ArrangementDaten that holds only L_Z, with one Zulassen per calendar year from
        /// this year to two years ahead, each listing active days through Add_Aktiv. With
        /// bDurchgehendGueltig, every day from today to the end of the third year is generated.
        /// Otherwise the daily TAG flags are read from ARRANGEMENT_AKTIV. An empty id returns an
        /// empty L_Z.
        /// </summary>
        private IxneDex.BusinessLayer.Admin.Arrangements.ArrangementDaten Get_KalenderAktiv(Guid ArrangementId, string sHotelId, bool bDurchgehendGueltig)
        {
            Functions Functions_Temp = new Functions();
            Database.SqlFunctions SqlFunctions_Temp = new Database.SqlFunctions();

            try
            {
                IxneDex.BusinessLayer.Admin.Arrangements.ArrangementDaten Arrangement_Temp = new IxneDex.BusinessLayer.Admin.Arrangements.ArrangementDaten()
                {
                    L_Z = new List<Zulassen>()
                };
                if (ArrangementId != Guid.Empty)
                {
                    if (bDurchgehendGueltig)
                    {

                        // Covers three years: in year Y, the years Y, Y+1 and Y+2, in ascending
                        // order.
                        for (int iYear = DateTime.Now.Year; iYear <= DateTime.Now.AddYears(2).Year; iYear++)
                        {
                            DateTime DateTime_Start = new DateTime(iYear, 1, 1);
                            DateTime DateTime_End = new DateTime(iYear, 12, 31);
                            Zulassen Zulassen_Temp = new Zulassen()
                            {
                                L_A = new List<Aktiv>(),
                                Id = Guid.Empty,
                                sHotelId = sHotelId,
                                iJahr = iYear
                            };
                            // Days of the current year before today are not generated, so past
                            // days never appear as bookable.
                            if (Zulassen_Temp.iJahr == DateTime.Now.Year)
                            {
                                DateTime_Start = DateTime.Now.Date;
                            }

                            // Steps one day at a time up to and including 31 December; DateTime
                            // handles leap years, so day 366 appears only when it exists.
                            for (DateTime DateTime_Temp = DateTime_Start; DateTime_Temp <= DateTime_End; DateTime_Temp = DateTime_Temp.AddDays(1))
                            {
                                // Generated days are marked active; these synthetic years carry
                                // Guid.Empty as their id.
                                Functions_Temp.Add_Aktiv(ref Zulassen_Temp, DateTime_Temp, true);
                            }

                            Arrangement_Temp.L_Z.Add(Zulassen_Temp);
                        }
                    }
                    else
                    {
                        // Only stored years inside the three-year window are read, ordered by JAHR
                        // so the calendar list is chronological; years with no stored row are
                        // simply absent.
                        DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from ARRANGEMENT_AKTIV where ARRANGEMENT_ID='" + ArrangementId.ToString() + "' and " +
                            "JAHR >= '" + DateTime.Now.Year.ToString() + "' and " +
                            "JAHR <= '" + DateTime.Now.AddYears(2).Year.ToString() + "' order by JAHR");

                        for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                        {
                            // Day numbers start at 1 for future years.
                            int iStart = 1;
                            Zulassen Zulassen_Temp = new Zulassen()
                            {
                                L_A = new List<Aktiv>(),
                                Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"),
                                sHotelId = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                                iJahr = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT"))
                            };

                            if (Zulassen_Temp.iJahr == DateTime.Now.Year)
                            {
                                // For the current year, reading starts at today's day number, so
                                // past days are skipped.
                                iStart = DateTime.Now.DayOfYear;
                            }

                            // Reads up to column TAG366 for every year, including non-leap years.
                            for (int iK = iStart; iK <= 366; iK++)
                            {
                                // Column names are zero-padded to three digits: day 7 gives
                                // TAG007, day 123 gives TAG123.
                                string sDay = "TAG" + iK.ToString().PadLeft(3, '0');
                                // Day number to date: 1 January plus (iK−1) days, so day 60 is 1
                                // March in a non-leap year and 29 February in a leap year.
                                DateTime DateTime_Day = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iK - 1);
                                bool bVorhanden = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sDay], "BOOL"));
                                // In a non-leap year, day 366 lands on 1 January of the next year;
                                // the year check drops it. Only days flagged true are added.
                                if (DateTime_Day.Year == Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")) && bVorhanden)
                                {
                                    Functions_Temp.Add_Aktiv(ref Zulassen_Temp, DateTime_Day, bVorhanden);
                                }
                            }

                            // Rows without any true flag still add an empty year entry.
                            Arrangement_Temp.L_Z.Add(Zulassen_Temp);
                        }
                    }
                }
                return Arrangement_Temp;
            }
            catch (Exception e)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(),
                    System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                
                throw;
            }
        }

        /// <summary>
        /// Sets Arrangement_Temp.L_E to the extra services linked to the arrangement that pass
        /// Check_Aktiv on EXTRALEISTUNG_AKTIV for the stay. The object is only changed through the
        /// ref parameter and never replaced. Unlike the public overload, there is no
        /// DURCHGEHEND_GUELTIG shortcut and the labels are filled.
        /// </summary>
        private void Get_Extraleistungen(ref IxneDex.BusinessLayer.Admin.Arrangements.ArrangementDaten Arrangement_Temp, Guid ArrangementId, string sSprache, DateTime Anreise, DateTime Abreise)
        {
            Functions Functions_Temp = new Functions();
            Database.SqlFunctions SqlFunctions_Temp = new Database.SqlFunctions();

            try
            {
                // A null arrangement leaves everything untouched and returns normally.
                if (Arrangement_Temp != null)
                {
                    // The left join keeps link rows even when no matching EXTRALEISTUNG row
                    // exists.
                    DataTable dt = SqlFunctions_Temp.Get_DataFromDatabase("select * from ARRANGEMENT_EXTRALEISTUNGEN left join EXTRALEISTUNG ON ARRANGEMENT_EXTRALEISTUNGEN.EXTRALEISTUNG_ID = EXTRALEISTUNG.ID " +
                        "where ARRANGEMENT_ID='" + ArrangementId.ToString() + "' and AKTIV='" + true.ToString() + "'");

                    // Replaces whatever list was on the object, so extras are never duplicated
                    // across calls.
                    Arrangement_Temp.L_E = new List<IxneDex.BusinessLayer.Admin.Arrangements.Extraleistungen>();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // An extra is kept only if the active check for the stay succeeds with
                        // this row's ID.
                        if (Functions_Temp.Check_Aktiv("EXTRALEISTUNG_AKTIV", "EXTRALEISTUNG_ID",
                        Functions_Temp.Check_NullValues(dt.Rows[i]["ID"], "GUID").ToString(), Anreise, Abreise, true))
                        {
                            Arrangement_Temp.L_E.Add(new IxneDex.BusinessLayer.Admin.Arrangements.Extraleistungen()
                            {
                                Id = (Guid)Functions_Temp.Check_NullValues(dt.Rows[i]["ID"], "GUID"),
                                EId = (Guid)Functions_Temp.Check_NullValues(dt.Rows[i]["EXTRALEISTUNG_ID"], "GUID"),
                                sHotelId = Functions_Temp.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                                bAktiv = Convert.ToBoolean(Functions_Temp.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL")),
                                sBez = Functions_Temp.Get_BezeichnungIbe(dt, i, Functions_Temp.Check_Eingaben(sSprache, true))
                            });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Functions_Temp.Write_ProtokollFehler(Arrangement_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(),
                    System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                
                throw;
            }
        }

        /// <summary>
        /// Returns, for one arrangement and stay, the links to extra services that are valid,
        /// carrying only the link Id and the service EId. The inner join drops links whose service
        /// row is missing. sHotelId is used only for error logging.
        /// </summary>
        public List<Admin.Arrangements.Extraleistungen> Get_Extraleistungen(string sHotelId, Guid ArrangementId, DateTime Anreise, DateTime Abreise)
        {
            Functions Functions_Temp = new Functions();
            Database.SqlFunctions SqlFunctions_Temp = new Database.SqlFunctions();

            try
            {
                List<IxneDex.BusinessLayer.Admin.Arrangements.Extraleistungen> List_Extraleistungen = new List<Admin.Arrangements.Extraleistungen>();

                // Selects the link columns plus the service's DURCHGEHEND_GUELTIG flag, which the
                // filter below needs.
                DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select ARRANGEMENT_EXTRALEISTUNGEN.*, DURCHGEHEND_GUELTIG from " +
                    "ARRANGEMENT_EXTRALEISTUNGEN inner join EXTRALEISTUNG ON ARRANGEMENT_EXTRALEISTUNGEN.EXTRALEISTUNG_ID = EXTRALEISTUNG.ID " +
                    "where ARRANGEMENT_ID='" + ArrangementId.ToString() + "' and AKTIV='" + true.ToString() + "'");

                for (int r = 0; r < DataTable_Temp.Rows.Count; r++)
                {
                    // Services valid throughout skip Check_Aktiv; the others are checked by their
                    // EXTRALEISTUNG_ID against the stay dates.
                    if (Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[r]["DURCHGEHEND_GUELTIG"], "BOOL")) ||
                        Functions_Temp.Check_Aktiv("EXTRALEISTUNG_AKTIV", "EXTRALEISTUNG_ID",
                        Functions_Temp.Check_NullValues(DataTable_Temp.Rows[r]["EXTRALEISTUNG_ID"], "GUID").ToString(), Anreise, Abreise, true))
                    {
                        List_Extraleistungen.Add(new IxneDex.BusinessLayer.Admin.Arrangements.Extraleistungen()
                        {
                            Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[r]["ID"], "GUID"),
                            EId = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[r]["EXTRALEISTUNG_ID"], "GUID")
                        });
                    }
                }
                // Empty when nothing is linked or no link is active.
                return List_Extraleistungen;
            }
            catch (Exception e)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(),
                    System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Gibt die Preisliste zurück
        /// </summary>
        public IxneDex.BusinessLayer.Admin.Arrangements.Preisliste Get_PreiselisteVerfuegbarkeit(List<IxneDex.BusinessLayer.Admin.Arrangements.ArrangementDaten> List_Arrangement, 
            string sHotelId, DateTime Anreise,  DateTime Abreise, IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein Allgemein_Temp,
            List<IxneDex.BusinessLayer.Admin.Konfiguration.Kinderpreisstufen> List_Kinderpreisstufen, List<IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie> List_Kategorie)
        {
            // In this method the helper is used only for error logging; prices are loaded by
            // Get_Preise.
            Functions Functions_Temp = new Functions();
            try
            {
                // Skeleton price list: the child price tiers and categories are the caller's
                // lists, used by reference. iJahr is the current year, not the stay year. iMin and
                // iMax start at 100 and 0 and are not changed in this file.
                IxneDex.BusinessLayer.Admin.Arrangements.Preisliste Preisliste = new IxneDex.BusinessLayer.Admin.Arrangements.Preisliste()
                {
                    L_PA = new List<IxneDex.BusinessLayer.Admin.Arrangements.Preise>(),
                    L_Kps = List_Kinderpreisstufen,
                    L_K = List_Kategorie,
#pragma warning disable CS0618 // Typ oder Element ist veraltet
                    enumWaehrung = Allgemein_Temp.enumWaehrung,
#pragma warning restore CS0618 // Typ oder Element ist veraltet
                    iJahr = DateTime.Now.Year,
                    iMin = 100,
                    iMax = 0
                };

                // With a null list, no arrangement entries exist and every price row read later
                // finds no match.
                if (List_Arrangement != null)
                {
                    foreach (IxneDex.BusinessLayer.Admin.Arrangements.ArrangementDaten Arrangement in List_Arrangement)
                    {
                        // One price block per arrangement, copying its id, texts and occupancy
                        // range.
                        IxneDex.BusinessLayer.Admin.Arrangements.Preise Preisliste_Original = new IxneDex.BusinessLayer.Admin.Arrangements.Preise()
                        {
                            L_K = new List<IxneDex.BusinessLayer.Admin.Arrangements.ArrangementKategorie>(),
                            ArrId = Arrangement.Id,
                            sBez = Arrangement.sBezDe,
                            sBes = Arrangement.sBesDe,
                            iMin = Arrangement.iMin,
                            iMax = Arrangement.iMax
                        };

                        // Iterates the caller's List_Kategorie; if that is null while arrangements
                        // are present, the foreach throws, and the error is logged and rethrown.
                        foreach (IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie Kategorie in Preisliste.L_K)
                        {
                            // Keeps a category when its occupancy range overlaps the
                            // arrangement's. Example: arrangement 2–4 with category 1–2 gives 2≥2
                            // and 1≤4, so it is kept; category 5–6 gives 5≤4 false, so it is left
                            // out.
                            if ((Kategorie.iMax >= Arrangement.iMin) &&
                                (Kategorie.iMin <= Arrangement.iMax))
                            {
                                // Each kept category starts with empty person and child tier
                                // lists, which Get_Preise fills.
                                Preisliste_Original.L_K.Add(new IxneDex.BusinessLayer.Admin.Arrangements.ArrangementKategorie()
                                {
                                    KId = Kategorie.Id,
                                    sHotelId = sHotelId,
                                    iMax = Kategorie.iMax,
                                    iMin = Kategorie.iMin,
                                    sBez = Kategorie.sBezDe,
                                    L_P = new List<IxneDex.BusinessLayer.Admin.Arrangements.Person>(),
                                    L_PV = new List<IxneDex.BusinessLayer.Admin.Arrangements.Person>(),
                                    L_Kps = new List<IxneDex.BusinessLayer.Admin.Arrangements.Kinderpreisstufe>(),
                                    L_KpsV = new List<IxneDex.BusinessLayer.Admin.Arrangements.Kinderpreisstufe>()
                                });
                            }
                        }

                        // Arrangements with no overlapping category are still added, with an empty
                        // category list.
                        Preisliste.L_PA.Add(Preisliste_Original);                        
                    }
                }

                // Price rows cover one JAHR each, so a stay spanning a year change is split at
                // year boundaries. Example: arrival 20 December of year Y and departure 5 January
                // of Y+1 gives two calls, 20–31 December of Y and 1–5 January of Y+1; any year in
                // between is loaded whole.
                if (Anreise.Year != Abreise.Year)
                {
                    for (int i = Anreise.Year; i <= Abreise.Year; i++)
                    {
                        if (i == Anreise.Year)
                        {
                            this.Get_Preise(ref Preisliste, sHotelId, Anreise, new DateTime(Anreise.Year, 12, 31));
                        }
                        else if (i == Abreise.Year)
                        {
                            this.Get_Preise(ref Preisliste, sHotelId, new DateTime(Abreise.Year, 1, 1), Abreise);
                        }
                        else
                        {
                            this.Get_Preise(ref Preisliste, sHotelId, new DateTime(i, 1, 1), new DateTime(i, 12, 31));
                        }
                    }
                }
                else
                {
                    // Same year: one call covers the whole stay.
                    this.Get_Preise(ref Preisliste, sHotelId, Anreise, Abreise);
                }

                // Returned even when no price row matched; the blocks are then empty.
                return Preisliste;
            }
            catch (Exception e)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(),
                    System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                
                throw;
            }
        }

        /// <summary>
        /// Loads the ARRANGEMENT_PREISE rows for the hotel and the start date's year and adds day
        /// prices from DateTime_Start to DateTime_Ende into Preisliste_Temp. Start and end must lie
        /// in the same year, because only the start year is queried and the columns are chosen by
        /// day number. PREISTYP 0 and 2 give person prices, filed in L_P and L_PV. Every other type
        /// gives child tier prices, filed in L_Kps for 1 and L_KpsV otherwise. Calling it again for
        /// another year appends to the same entries.
        /// </summary>
        private void Get_Preise(ref IxneDex.BusinessLayer.Admin.Arrangements.Preisliste Preisliste_Temp, string sHotelId, DateTime DateTime_Start, DateTime DateTime_Ende)
        {
            DataTable DataTable_Preise;

            Functions Functions_Temp = new Functions();
            Database.SqlFunctions SqlFunctions_Temp = new Database.SqlFunctions();
            try
            {
                // Fixed key columns; the day columns for the range are added next.
                string sSelect = "ID, HOTEL_ID, ARRANGEMENT_ID, KATEGORIE_ID, PREISTYP, PERSONENANZAHL, KINDERPREISSTUFE_ID, JAHR";

                // Builds the column list: start day 5 and end day 7 add TAG005, TAG006 and TAG007.
                for (int i = DateTime_Start.DayOfYear; i <= DateTime_Ende.DayOfYear; i++)
                {
                    sSelect = sSelect + ", TAG" + i.ToString().PadLeft(3, '0');
                }

                // Reads every arrangement's price rows for the hotel in that year; rows are
                // matched to arrangements in memory below.
                DataTable_Preise = SqlFunctions_Temp.Get_DataFromDatabase("select " + sSelect + " from ARRANGEMENT_PREISE where " +
                    "HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true) + "' and " +
                    "JAHR='" + DateTime_Start.Year + "'");

                // A null table adds nothing.
                if (DataTable_Preise != null)
                {
                    for (int i = 0; i < DataTable_Preise.Rows.Count; i++)
                    {
                        // Rows for arrangements not in the price list are skipped.
                        IxneDex.BusinessLayer.Admin.Arrangements.Preise Preisliste_Original = Preisliste_Temp.L_PA.FirstOrDefault(o => o.ArrId == (Guid)Functions_Temp.Check_NullValues(DataTable_Preise.Rows[i]["ARRANGEMENT_ID"], "GUID"));

                        // Rows without a price type are ignored.
                        if (Preisliste_Original != null && DataTable_Preise.Rows[i]["PREISTYP"] != DBNull.Value)
                        {
                            // Rows whose category was not kept for this arrangement by the
                            // occupancy overlap test are ignored.
                            IxneDex.BusinessLayer.Admin.Arrangements.ArrangementKategorie Kategorie_Liste = Preisliste_Original.L_K.FirstOrDefault(o => o.KId == (Guid)Functions_Temp.Check_NullValues(DataTable_Preise.Rows[i]["KATEGORIE_ID"], "GUID"));

                            if (Kategorie_Liste != null)
                            {
                                // Types 0 and 2 are priced per person count; any other type goes
                                // to the child tier branch.
                                if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Preise.Rows[i]["PREISTYP"], "INT")) == 0 || Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Preise.Rows[i]["PREISTYP"], "INT")) == 2)
                                {
                                    // Person counts above the arrangement's maximum occupancy are
                                    // not loaded.
                                    if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Preise.Rows[i]["PERSONENANZAHL"], "INT").ToString()) <= Preisliste_Original.iMax)
                                    {
                                        // Marks whether the entry still has to be attached to the
                                        // category after its days are filled.
                                        bool bNeuAnlegen = false;
                                        IxneDex.BusinessLayer.Admin.Arrangements.Person Person_Liste = null;
                                        // Type 0 rows are looked up in L_P and type 2 rows in
                                        // L_PV, each keyed by person count.
                                        if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Preise.Rows[i]["PREISTYP"], "INT")) == 0)
                                        {
                                            Person_Liste = Kategorie_Liste.L_P.FirstOrDefault(o => o.iAnz == Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Preise.Rows[i]["PERSONENANZAHL"], "INT")));

                                        }
                                        else
                                        {
                                            Person_Liste = Kategorie_Liste.L_PV.FirstOrDefault(o => o.iAnz == Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Preise.Rows[i]["PERSONENANZAHL"], "INT")));

                                        }


                                        // The first row for a person count creates the entry;
                                        // later rows or later years append days to it.
                                        if (Person_Liste == null)
                                        {
                                            Person_Liste = new IxneDex.BusinessLayer.Admin.Arrangements.Person()
                                            {
                                                Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Preise.Rows[i]["ID"], "GUID"),
                                                sHotelId = Functions_Temp.Check_NullValues(DataTable_Preise.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                                                iAnz = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Preise.Rows[i]["PERSONENANZAHL"], "INT")),
                                                L_PD = new List<IxneDex.BusinessLayer.Admin.Arrangements.PreisDatum>(),
                                            };
                                            // A new entry is attached only after its day prices
                                            // are added.
                                            bNeuAnlegen = true;
                                        }

                                        // Same day-number walk as the column list, so each TAGnnn
                                        // read here was selected above.
                                        for (int iK = DateTime_Start.DayOfYear; iK <= DateTime_Ende.DayOfYear; iK++)
                                        {
                                            string sDay = "TAG" + iK.ToString().PadLeft(3, '0');
                                            // Day number to date as in Get_KalenderAktiv: 1
                                            // January of JAHR plus (iK−1) days.
                                            DateTime DateTime_Day = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Preise.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iK - 1);
                                            // Reads the day column through the "INT" null
                                            // handling, then converts it to double.
                                            double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Preise.Rows[i][sDay], "INT"));
                                            // Keeps only days that still fall inside the row's
                                            // year.
                                            if (DateTime_Day.Year == Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Preise.Rows[i]["JAHR"], "INT")))
                                            {
                                                Person_Liste.L_PD.Add(new IxneDex.BusinessLayer.Admin.Arrangements.PreisDatum()
                                                {
                                                    Datum = DateTime_Day,
                                                    dPreis = dPreis
                                                });
                                            }
                                        }

                                        // Existing entries are already in their list and only
                                        // receive more days.
                                        if (bNeuAnlegen)
                                        {
                                            if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Preise.Rows[i]["PREISTYP"], "INT")) == 0)
                                            {
                                                Kategorie_Liste.L_P.Add(Person_Liste);
                                            }
                                            else
                                            {
                                                Kategorie_Liste.L_PV.Add(Person_Liste);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Without configured child tiers, child price rows are
                                    // skipped.
                                    if (Preisliste_Temp.L_Kps != null)
                                    {

                                        // Finds the configured tier by the row's
                                        // KINDERPREISSTUFE_ID; rows with an unknown tier are
                                        // skipped.
                                        IxneDex.BusinessLayer.Admin.Konfiguration.Kinderpreisstufen Kinderpreisstufen_Liste = Preisliste_Temp.L_Kps.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Preise.Rows[i]["KINDERPREISSTUFE_ID"], "GUID"));

                                        if (Kinderpreisstufen_Liste != null)
                                        {
                                            bool bNeuAnlegen = false;
                                            IxneDex.BusinessLayer.Admin.Arrangements.Kinderpreisstufe Kinderpreisstufe_Liste = null;
                                            // Type 1 goes to L_Kps; every other type outside 0 and
                                            // 2 goes to L_KpsV.
                                            if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Preise.Rows[i]["PREISTYP"], "INT")) == 1)
                                            {
                                                // Matched by the tier's iVon and iBis rather than
                                                // its id, so two configured tiers with the same
                                                // range share one entry.
                                                Kinderpreisstufe_Liste = Kategorie_Liste.L_Kps.FirstOrDefault(o => o.iVon == Kinderpreisstufen_Liste.iVon && o.iBis == Kinderpreisstufen_Liste.iBis);

                                            }
                                            else
                                            {
                                                Kinderpreisstufe_Liste = Kategorie_Liste.L_KpsV.FirstOrDefault(o => o.iVon == Kinderpreisstufen_Liste.iVon && o.iBis == Kinderpreisstufen_Liste.iBis);
                                            }

                                            if (Kinderpreisstufe_Liste == null)
                                            {
                                                // Copies the configured tier's id and range; Id
                                                // comes from the first price row seen for it.
                                                Kinderpreisstufe_Liste = new IxneDex.BusinessLayer.Admin.Arrangements.Kinderpreisstufe()
                                                {
                                                    Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Preise.Rows[i]["ID"], "GUID"),
                                                    sHotelId = Functions_Temp.Check_NullValues(DataTable_Preise.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                                                    KpsId = Kinderpreisstufen_Liste.Id,
                                                    iVon = Kinderpreisstufen_Liste.iVon,
                                                    iBis = Kinderpreisstufen_Liste.iBis,
                                                    L_PD = new List<IxneDex.BusinessLayer.Admin.Arrangements.PreisDatum>(),
                                                };
                                                bNeuAnlegen = true;
                                            }

                                            // Same day walk and year check as for person prices.
                                            for (int iK = DateTime_Start.DayOfYear; iK <= DateTime_Ende.DayOfYear; iK++)
                                            {
                                                string sDay = "TAG" + iK.ToString().PadLeft(3, '0');
                                                DateTime DateTime_Day = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Preise.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iK - 1);
                                                double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Preise.Rows[i][sDay], "INT"));
                                                if (DateTime_Day.Year == Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Preise.Rows[i]["JAHR"], "INT")))
                                                {
                                                    Kinderpreisstufe_Liste.L_PD.Add(new IxneDex.BusinessLayer.Admin.Arrangements.PreisDatum()
                                                    {
                                                        Datum = DateTime_Day,
                                                        dPreis = dPreis
                                                    });
                                                }
                                            }
                                            // A new tier entry is attached once, to the list that
                                            // matches its type.
                                            if (bNeuAnlegen)
                                            {
                                                if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Preise.Rows[i]["PREISTYP"], "INT")) == 1)
                                                {
                                                    Kategorie_Liste.L_Kps.Add(Kinderpreisstufe_Liste);
                                                }
                                                else
                                                {
                                                    Kategorie_Liste.L_KpsV.Add(Kinderpreisstufe_Liste);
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
            catch (Exception e)
            {
                // Logged against the hotel and rethrown, so Get_PreiselisteVerfuegbarkeit logs the
                // same failure again before rethrowing.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(),
                    System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                
                throw;
            }
        }
    }
}
