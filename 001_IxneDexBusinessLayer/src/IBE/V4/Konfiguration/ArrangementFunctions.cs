/*
 * Loads a hotel's active arrangements from ARRANGEMENT_DATEN for the booking engine and builds
 * their price lists. There are two ways to load them. Get_ArrangementlisteVerfuegbarkeit filters
 * in SQL by stay length, arrival weekday, guest count and advance-booking period, then attaches
 * extra services and images. Get_VerfuegbareArrangementListe loads all active arrangements, builds
 * a day calendar for the current year and the next two through Get_KalenderAktiv, and keeps those
 * for which Get_Gueltigkeit produces a non-empty list of bookable date ranges.
 * Get_PreiselisteVerfuegbarkeit takes such a list and fills per-day prices from ARRANGEMENT_PREISE
 * through Get_Preise, one call per calendar year. Every method creates its own Functions and
 * SqlFunctions helpers, and on any exception it logs through Write_ProtokollFehler and rethrows.
 */
using IxneDex.BusinessLayer.Admin.Arrangements;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace IxneDex.BusinessLayer.IBE.V4.Konfiguration
{
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    /// <summary>
    /// The class has no fields and nothing is kept between calls, so a fresh instance and a reused
    /// one give the same results.
    /// </summary>
    public class ArrangementFunctions
    {
        public ArrangementFunctions() { }

        /// <summary>
        /// Methode um alle zu diesem Zeitraum aktiven und verfügbaren Arrangements zu laden
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sSprache"></param>
        /// <param name="sArrangementId"></param>
        /// <param name="sAnreise"></param>
        /// <param name="sAbreise"></param>
        /// <returns></returns>
        public List<ArrangementDaten> Get_ArrangementlisteVerfuegbarkeit(string sHotelId, string sSprache, string sArrangementId, string sAnreise, string sAbreise, string sPfad, int iAnzahlPersonen, int iTageAnreise)
        {
            // Both helpers are created per call. Functions parses dates, checks inputs and reads
            // nullable cells; SqlFunctions runs the SQL text and returns a DataTable.
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();
            try
            {
                string sAnkunft = "";
                // The number of nights is the whole-day difference between departure and arrival.
                // For example, arrival on the 10th and departure on the 13th of a month gives 3.
                // Any time-of-day part can shorten the result, because Days truncates.
                int iAnzahlTage = Functions_Temp.Get_Datetime(sAbreise).Subtract(Functions_Temp.Get_Datetime(sAnreise)).Days;
                string sQueryArrangementId = "";
                // With no arrangement id given, only rows whose OEFFENTLICH column holds the
                // string form of false are considered.
                string sHelpOeffentlich = " and OEFFENTLICH='" + false.ToString() + "'";
                if (!string.IsNullOrWhiteSpace(sArrangementId))
                {
                    // When a specific id is requested, it is parsed as a Guid and the OEFFENTLICH
                    // restriction is dropped, so that arrangement is found whatever its flag. A
                    // string that is not a Guid throws here, and the catch below logs it and
                    // rethrows.
                    sQueryArrangementId = " and ID='" + new Guid(sArrangementId).ToString() + "' ";
                    sHelpOeffentlich = "";
                }

                // Maps the arrival weekday to the ARRANGEMENT_DATEN column that flags whether
                // arrival on that day is allowed. All seven DayOfWeek values are covered, so
                // sAnkunft is always set before it is used as a column name in the query.
                switch (Functions_Temp.Get_Datetime(sAnreise).DayOfWeek)
                {
                    case DayOfWeek.Sunday:
                        sAnkunft = "ANKUNFT_SONNTAG"; break;
                    case DayOfWeek.Monday:
                        sAnkunft = "ANKUNFT_MONTAG"; break;
                    case DayOfWeek.Tuesday:
                        sAnkunft = "ANKUNFT_DIENSTAG"; break;
                    case DayOfWeek.Wednesday:
                        sAnkunft = "ANKUNFT_MITTWOCH"; break;
                    case DayOfWeek.Thursday:
                        sAnkunft = "ANKUNFT_DONNERSTAG"; break;
                    case DayOfWeek.Friday:
                        sAnkunft = "ANKUNFT_FREITAG"; break;
                    case DayOfWeek.Saturday:
                        sAnkunft = "ANKUNFT_SAMSTAG"; break;
                }

                // Collects the matches in the order of SORTIERUNG, taken from the query.
                List<ArrangementDaten> List_Arrangement = new List<ArrangementDaten>();
                // A row matches when it belongs to the hotel and is AKTIV; its advance-booking
                // period is at most iTageAnreise or is null; its arrival-weekday column is true;
                // and the guest count lies within BELEGUNG_MIN..BELEGUNG_MAX. The stay must also
                // fit: either exactly ANZAHL_UEBERNACHTUNGEN nights, or more nights when the stay
                // is extendable and nights plus ANZAHL_VERLAENGERUNG cover it. For example, 3
                // nights with 2 extension nights accepts a 5-night stay but not a 6-night one. SQL
                // AND binds tighter than OR, which groups the extension conditions together.
                DataTable DataTable_TempArrangement = SqlFunctions_Temp.Get_DataFromDatabase("select * from ARRANGEMENT_DATEN where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "' and AKTIV='" + true.ToString() + "' " + sQueryArrangementId + sHelpOeffentlich + "and (VORAUSBUCHUNGSFRIST<='" + iTageAnreise.ToString() + "' or VORAUSBUCHUNGSFRIST is null)and (ANZAHL_UEBERNACHTUNGEN='" + iAnzahlTage.ToString() + "' or ANZAHL_UEBERNACHTUNGEN<'" + iAnzahlTage.ToString() + "' and AUFENTHALT_VERLAENGERBAR='" + true.ToString() + "' and ANZAHL_VERLAENGERUNG + ANZAHL_UEBERNACHTUNGEN>='" + iAnzahlTage.ToString() + "') and " + Functions_Temp.Check_Eingaben(sAnkunft, true, -1) + "='" + true.ToString() + "' and BELEGUNG_MIN <= '" + iAnzahlPersonen.ToString() + "' and BELEGUNG_MAX >= '" + iAnzahlPersonen.ToString() + "' order by SORTIERUNG");
                for (int AZ = 0; AZ < DataTable_TempArrangement.Rows.Count; AZ++)
                {
                    // A second, per-row filter keeps an arrangement that is continuously valid
                    // outright. Otherwise Check_Aktiv is asked about its ARRANGEMENT_AKTIV entries
                    // for the arrival to departure span. The || skips the Check_Aktiv lookup
                    // whenever DURCHGEHEND_GUELTIG is true.
                    if (Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["DURCHGEHEND_GUELTIG"], "BOOL")) || Functions_Temp.Check_Aktiv("ARRANGEMENT_AKTIV", "ARRANGEMENT_ID", Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["ID"], "GUID").ToString(), sAnreise, sAbreise, true))
                    {
                        // Copies the row into an ArrangementDaten. Name and description come in
                        // the requested language through Get_BezeichnungIbe and
                        // Get_BeschreibungIbe, and the lists start empty. L_Z is not filled on
                        // this path.
                        ArrangementDaten ArrangementDaten_Temp = new ArrangementDaten()
                        {
                            L_B = new List<IxneDex.BusinessLayer.Bild>(),
                            L_E = new List<Extraleistungen>(),
                            L_Z = new List<Zulassen>(),
                            Id = (Guid)Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["ID"], "GUID"),
                            sHotelId = Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["HOTEL_ID"], "STRING").ToString(),
                            bAktiv = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["AKTIV"], "BOOL")),
                            bOffen = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["OEFFENTLICH"], "BOOL")),
                            sBezDe = Functions_Temp.Get_BezeichnungIbe(DataTable_TempArrangement, AZ, Functions_Temp.Check_Eingaben(sSprache, true, -1)),
                            sBesDe = Functions_Temp.Get_BeschreibungIbe(DataTable_TempArrangement, AZ, Functions_Temp.Check_Eingaben(sSprache, true, -1)),
                            iSortierung = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["SORTIERUNG"], "INT")),
                            iMin = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["BELEGUNG_MIN"], "INT")),
                            iStd = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["BELEGUNG_STD"], "INT")),
                            iMax = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["BELEGUNG_MAX"], "INT")),
                            enumPreisArt = (ArrangementDaten.EnumPreisArt)Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["PREISGESTALTUNG"], "INT"),
                            bAnMo = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["ANKUNFT_MONTAG"], "BOOL")),
                            bAnDi = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["ANKUNFT_DIENSTAG"], "BOOL")),
                            bAnMi = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["ANKUNFT_MITTWOCH"], "BOOL")),
                            bAnDo = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["ANKUNFT_DONNERSTAG"], "BOOL")),
                            bAnFr = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["ANKUNFT_FREITAG"], "BOOL")),
                            bAnSa = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["ANKUNFT_SAMSTAG"], "BOOL")),
                            bAnSo = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["ANKUNFT_SONNTAG"], "BOOL")),
                            iAnzNaechte = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["ANZAHL_UEBERNACHTUNGEN"], "INT")),
                            bVerlaengerbar = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["AUFENTHALT_VERLAENGERBAR"], "BOOL")),
                            iAnzVerlaengerung = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["ANZAHL_VERLAENGERUNG"], "INT")),
                            bOhneKinder = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["OHNEKINDER"], "BOOL")),
                            bHotDeal = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["HOTDEAL"], "BOOL"))
                        };
                        // Replaces L_E with the extra services linked to this arrangement that
                        // Check_Aktiv accepts for the stay.
                        Get_Extraleistungen(ref ArrangementDaten_Temp, ArrangementDaten_Temp.Id, sSprache, sAnreise, sAbreise);
                        // Replaces the empty image list with the arrangement's images from sPfad.
                        ArrangementDaten_Temp.L_B = Functions_Temp.Get_BilderListe(ArrangementDaten_Temp.Id, sPfad, sHotelId);
                        List_Arrangement.Add(ArrangementDaten_Temp);
                    }
                }

                // This list is empty when no row passes both the SQL filter and the validity
                // check.
                return List_Arrangement;
            }
            catch (Exception e)
            {
                // Logs with the hotel id, class name and method name. The bare throw then rethrows
                // the original exception with its stack trace intact.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Methode um alle für diesen Zeitraum verfüghabre und aktiven Arrangements (für IBE) zu laden
        /// </summary>
        /// <param name="IBE_Temp"></param>
        /// <param name="sPfad"></param>
        /// <param name="sArrangemenId"></param>
        public IBE Get_VerfuegbareArrangementListe(IBE IBE_Temp, string sPfad, string sArrangemenId)
        {
            // Each call uses its own helper instances, as in the other methods.
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                string sQueryArrangementId = "";
                string sHelpOeffentlich = " and OEFFENTLICH='" + false.ToString() + "'";
                // Any arrangements already on the passed IBE are discarded. The same IBE object is
                // filled and returned.
                IBE_Temp.L_Arr = new List<Arrangement>();

                // The same id handling as the date-based method applies: a given id must parse as
                // a Guid and lifts the OEFFENTLICH restriction.
                if (!string.IsNullOrWhiteSpace(sArrangemenId))
                {
                    sQueryArrangementId = " and ID='" + new Guid(sArrangemenId).ToString() + "' ";
                    sHelpOeffentlich = "";
                }

                // Unlike Get_ArrangementlisteVerfuegbarkeit, there is no filter on dates, stay
                // length, weekday or guest count. Availability is judged afterwards from each
                // arrangement's calendar.
                DataTable DataTable_TempArrangement = SqlFunctions_Temp.Get_DataFromDatabase("select * from ARRANGEMENT_DATEN where HOTEL_ID='" + Functions_Temp.Check_Eingaben(IBE_Temp.sHotelId, true, -1) + "' and AKTIV='" + true.ToString() + "' " + sQueryArrangementId + sHelpOeffentlich + " order by SORTIERUNG");
                for (int AZ = 0; AZ < DataTable_TempArrangement.Rows.Count; AZ++)
                {
                    // The flag decides whether Get_KalenderAktiv synthesizes an all-days calendar
                    // or reads the stored ARRANGEMENT_AKTIV rows.
                    bool bDurchgehendGueltig = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["DURCHGEHEND_GUELTIG"], "BOOL"));
                    // Builds one Zulassen per year, from the current year up to two years ahead,
                    // each holding the active days as Aktiv entries. Both Get_Gueltigkeit and
                    // Get_ErsteAnreise read this object.
                    ArrangementDaten Drivers_ArrangementDaten_Temp = Get_KalenderAktiv((Guid)Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["ID"], "GUID"), IBE_Temp.sHotelId, bDurchgehendGueltig);
                    // The weekday flags bMo..bSo copied here decide which days Get_Gueltigkeit and
                    // Get_ErsteAnreise accept as an arrival.
                    Arrangement Arrangement_Temp = new Arrangement()
                    {
                        L_B = new List<Bild>(),
                        Id = (Guid)Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["ID"], "GUID"),
                        sBez = Functions_Temp.Get_BezeichnungIbe(DataTable_TempArrangement, AZ, IBE_Temp.sSprache),
                        sBes = Functions_Temp.Get_BeschreibungIbe(DataTable_TempArrangement, AZ, IBE_Temp.sSprache),
                        sMap = Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["MAPPING"], "STRING").ToString(),
                        iSortierung = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["SORTIERUNG"], "INT")),
                        iMin = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["BELEGUNG_MIN"], "INT")),
                        iStd = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["BELEGUNG_STD"], "INT")),
                        iMax = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["BELEGUNG_MAX"], "INT")),
                        enumPreisgestaltung = (Arrangement.EnumPreisgestaltungMin)Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["PREISGESTALTUNG"], "INT"),
                        bMo = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["ANKUNFT_MONTAG"], "BOOL")),
                        bDi = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["ANKUNFT_DIENSTAG"], "BOOL")),
                        bMi = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["ANKUNFT_MITTWOCH"], "BOOL")),
                        bDo = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["ANKUNFT_DONNERSTAG"], "BOOL")),
                        bFr = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["ANKUNFT_FREITAG"], "BOOL")),
                        bSa = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["ANKUNFT_SAMSTAG"], "BOOL")),
                        bSo = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["ANKUNFT_SONNTAG"], "BOOL")),
                        iAnzNaechte = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["ANZAHL_UEBERNACHTUNGEN"], "INT")),
                        bVerlaengerbar = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["AUFENTHALT_VERLAENGERBAR"], "BOOL")),
                        iAnzVerlaengerung = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["ANZAHL_VERLAENGERUNG"], "INT")),
                        bOhneKinder = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["OHNEKINDER"], "BOOL")),
                    };
                    // Builds the text of up to five bookable date ranges, starting no earlier than
                    // today plus the advance-booking period read from VORAUSBUCHUNGSFRIST.
                    // Get_Gueltigkeit sorts each year's day list in place on the shared calendar
                    // object.
                    Arrangement_Temp.sGueltigkeit = Get_Gueltigkeit(Drivers_ArrangementDaten_Temp, Arrangement_Temp, IBE_Temp.sHotelId, Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["VORAUSBUCHUNGSFRIST"], "INT")));
                    // Gets the earliest allowed arrival on or after the same advance-booking
                    // cutoff. If no such day exists, the current date and time is returned.
                    Arrangement_Temp.DateTime_Anreise = Get_ErsteAnreise(Drivers_ArrangementDaten_Temp, Arrangement_Temp, IBE_Temp.sHotelId, Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_TempArrangement.Rows[AZ]["VORAUSBUCHUNGSFRIST"], "INT")));
                    // Loads the arrangement's images for the booking engine through the V4 image
                    // helper.
                    Arrangement_Temp.L_B = Functions_Temp.Get_BilderIbeListeV4(Arrangement_Temp.Id, sPfad, IBE_Temp.sHotelId, false);
                    // An arrangement is listed only when Get_Gueltigkeit returned some text. For
                    // example, one whose calendar has no active day from the cutoff on, or none on
                    // an allowed arrival weekday, is left out.
                    if (!string.IsNullOrWhiteSpace(Arrangement_Temp.sGueltigkeit))
                    {
                        IBE_Temp.L_Arr.Add(Arrangement_Temp);
                    }
                }

                // The result is the same IBE instance that was passed in, with L_Arr rebuilt.
                return IBE_Temp;
            }
            catch (Exception e)
            {
                Functions_Temp.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Methode um das erste Anreisedatum zu ermitteln
        /// </summary>
        /// <param name="Arrangement_Datenbank"></param>
        /// <param name="Arrangement_Temp"></param>
        /// <param name="sHotelId"></param>
        /// <param name="iVorausbuchungsfrist"></param>
        /// <returns></returns>
        private DateTime Get_ErsteAnreise(ArrangementDaten Arrangement_Datenbank, Arrangement Arrangement_Temp, string sHotelId, int iVorausbuchungsfrist)
        {
            // Only Functions is needed here, and only for logging.
            Functions Functions_Temp = new Functions();

            try
            {
                // Years are visited in L_Z order. Get_KalenderAktiv adds them in ascending year
                // order, so the first hit is the earliest date overall.
                if (Arrangement_Datenbank != null && Arrangement_Datenbank.L_Z != null)
                {
                    for (int Z = 0; Z < Arrangement_Datenbank.L_Z.Count; Z++)
                    {
                        if (Arrangement_Datenbank.L_Z[Z].L_A != null && Arrangement_Datenbank.L_Z[Z].L_A.Count > 0)
                        {
                            // Sorting by date replaces the year's list on the shared calendar
                            // object, so the caller also sees it sorted.
                            Arrangement_Datenbank.L_Z[Z].L_A = Arrangement_Datenbank.L_Z[Z].L_A.OrderBy(o => o.Datum.Date).ToList();
                            for (int A = 0; A < Arrangement_Datenbank.L_Z[Z].L_A.Count; A++)
                            {
                                // Days before today plus iVorausbuchungsfrist are skipped. For
                                // example, with a period of 3 and today a Monday, the earliest
                                // candidate is Thursday. Only the date parts are compared, so the
                                // time of day plays no part.
                                if (DateTime.Now.AddDays(iVorausbuchungsfrist).Date <= Arrangement_Datenbank.L_Z[Z].L_A[A].Datum.Date)
                                {
                                    bool bAkt = false;
                                    // A day qualifies only if the arrangement allows arrival on
                                    // its weekday. Otherwise the search moves on to the next day.
                                    switch (Arrangement_Datenbank.L_Z[Z].L_A[A].Datum.DayOfWeek)
                                    {
                                        case DayOfWeek.Sunday: bAkt = Arrangement_Temp.bSo; break;
                                        case DayOfWeek.Monday: bAkt = Arrangement_Temp.bMo; break;
                                        case DayOfWeek.Tuesday: bAkt = Arrangement_Temp.bDi; break;
                                        case DayOfWeek.Wednesday: bAkt = Arrangement_Temp.bMi; break;
                                        case DayOfWeek.Thursday: bAkt = Arrangement_Temp.bDo; break;
                                        case DayOfWeek.Friday: bAkt = Arrangement_Temp.bFr; break;
                                        case DayOfWeek.Saturday: bAkt = Arrangement_Temp.bSa; break;
                                    }
                                    if (bAkt)
                                    {
                                        // Returns the date at midnight, with the time part
                                        // removed.
                                        return Arrangement_Datenbank.L_Z[Z].L_A[A].Datum.Date;
                                    }
                                }
                            }
                        }
                    }
                }
                // The fallback, used when there is no calendar, no day after the cutoff or no
                // allowed weekday, is the current time rather than a midnight date.
                return DateTime.Now;
            }
            catch (Exception e)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Methode um die Gültigkeit festzustelle
        /// </summary>
        /// <param name="Arrangement_Datenbank"></param>
        /// <param name="Arrangement_Temp"></param>
        /// <param name="sHotelId"></param>
        /// <param name="iVorausbuchungsfrist"></param>
        private string Get_Gueltigkeit(ArrangementDaten Arrangement_Datenbank, Arrangement Arrangement_Temp, string sHotelId, int iVorausbuchungsfrist)
        {
            // Only Functions is needed here, and only for logging.
            Functions Functions_Temp = new Functions();

            try
            {
                // sHelp accumulates entries of the form "date, " or "start - end, ". iZaehler
                // counts the entries and stops the search once it reaches five, across all years.
                string sHelp = "";
                int iZaehler = 0;
                if (Arrangement_Datenbank != null && Arrangement_Datenbank.L_Z != null)
                {
                    for (int Z = 0; Z < Arrangement_Datenbank.L_Z.Count; Z++)
                    {
                        if (Arrangement_Datenbank.L_Z[Z].L_A != null)
                        {
                            // Each year's days are sorted, because the run detection below
                            // compares every day with its predecessor in the list.
                            Arrangement_Datenbank.L_Z[Z].L_A = Arrangement_Datenbank.L_Z[Z].L_A.OrderBy(o => o.Datum.Date).ToList();
                            // DateTime_Temp holds the first day of the current run. MinValue means
                            // no run has started yet in this year, and it is reset for each year.
                            DateTime DateTime_Temp = DateTime.MinValue;
                            for (int A = 0; A < Arrangement_Datenbank.L_Z[Z].L_A.Count; A++)
                            {
                                // Only days on or after today plus the advance-booking period take
                                // part.
                                if (DateTime.Now.AddDays(iVorausbuchungsfrist).Date <= Arrangement_Datenbank.L_Z[Z].L_A[A].Datum.Date)
                                {
                                    // While no run has started, days whose weekday is not an
                                    // allowed arrival day are skipped. Once the first allowed day
                                    // opens a run, later days are taken regardless of weekday.
                                    if (DateTime_Temp == DateTime.MinValue)
                                    {
                                        bool bAkt = false;
                                        switch (Arrangement_Datenbank.L_Z[Z].L_A[A].Datum.DayOfWeek)
                                        {
                                            case DayOfWeek.Sunday: bAkt = Arrangement_Temp.bSo; break;
                                            case DayOfWeek.Monday: bAkt = Arrangement_Temp.bMo; break;
                                            case DayOfWeek.Tuesday: bAkt = Arrangement_Temp.bDi; break;
                                            case DayOfWeek.Wednesday: bAkt = Arrangement_Temp.bMi; break;
                                            case DayOfWeek.Thursday: bAkt = Arrangement_Temp.bDo; break;
                                            case DayOfWeek.Friday: bAkt = Arrangement_Temp.bFr; break;
                                            case DayOfWeek.Saturday: bAkt = Arrangement_Temp.bSa; break;
                                        }
                                        if (!bAkt)
                                        {
                                            continue;
                                        }
                                        DateTime_Temp = Arrangement_Datenbank.L_Z[Z].L_A[A].Datum.Date;
                                    }

                                    // At list index 0 an entry is written only when that day is
                                    // the year's only entry. Otherwise the run continues with the
                                    // next day.
                                    if (A == 0)
                                    {
                                        if (A == Arrangement_Datenbank.L_Z[Z].L_A.Count - 1)
                                        {
                                            sHelp = sHelp + DateTime_Temp.Date.ToString("dd. MMM yyyy") + ", ";
                                            iZaehler = iZaehler + 1;
                                        }
                                    }
                                    else
                                    {
                                        // A gap is found when the previous day plus one is not
                                        // this day. The run that ended at the previous day is then
                                        // written out.
                                        if (Arrangement_Datenbank.L_Z[Z].L_A[A - 1].Datum.AddDays(1).Date != Arrangement_Datenbank.L_Z[Z].L_A[A].Datum.Date)
                                        {
                                            // If the ended run began on the previous day, it
                                            // covers a single day and is written as one date.
                                            // Otherwise it is written as a "start - end" range.
                                            if (Arrangement_Datenbank.L_Z[Z].L_A[A - 1].Datum.Date == DateTime_Temp.Date)
                                            {
                                                sHelp = sHelp + DateTime_Temp.Date.ToString("dd. MMM yyyy") + ", ";
                                                iZaehler = iZaehler + 1;
                                            }
                                            else
                                            {
                                                sHelp = sHelp + DateTime_Temp.Date.ToString("dd. MMM yyyy") + " - " + Arrangement_Datenbank.L_Z[Z].L_A[A - 1].Datum.Date.ToString("dd. MMM yyyy") + ", ";
                                                iZaehler = iZaehler + 1;
                                            }

                                            // The day after the gap opens the next run without a
                                            // weekday check, since DateTime_Temp is no longer
                                            // MinValue.
                                            DateTime_Temp = Arrangement_Datenbank.L_Z[Z].L_A[A].Datum.Date;
                                            // Stops at five entries. For example, days 1, 2, 3, 7
                                            // and 8 of a month, all allowed, give two entries: the
                                            // 1st to the 3rd and the 7th to the 8th.
                                            if (iZaehler == 5)
                                            {
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            // At the year's last day inside an unbroken run, the
                                            // run is closed at that day. A run crossing New Year
                                            // therefore becomes two entries, one per year.
                                            if (A == Arrangement_Datenbank.L_Z[Z].L_A.Count - 1)
                                            {
                                                sHelp = sHelp + DateTime_Temp.Date.ToString("dd. MMM yyyy") + " - " + Arrangement_Datenbank.L_Z[Z].L_A[A].Datum.Date.ToString("dd. MMM yyyy") + ", ";
                                                iZaehler = iZaehler + 1;
                                                DateTime_Temp = Arrangement_Datenbank.L_Z[Z].L_A[A].Datum.Date;
                                                if (iZaehler == 5)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // The five-entry cap also ends the scan over the remaining years.
                            if (iZaehler == 5)
                            {
                                break;
                            }
                        }
                    }
                }


                if (!string.IsNullOrWhiteSpace(sHelp))
                {
                    // Removes the trailing ", " left by the last entry. An empty result is
                    // returned unchanged.
                    sHelp = sHelp.Substring(0, sHelp.Length - 2);
                }
                return sHelp;
            }
            catch (Exception e)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Methode um den Aktiv-Kalendar zu laden
        /// </summary>
        /// <param name="ArrangementId"></param>
        /// <param name="sHotelId"></param>
        /// <param name="bDurchgehendGueltig"></param>
        /// <returns></returns>
        private ArrangementDaten Get_KalenderAktiv(Guid ArrangementId, string sHotelId, bool bDurchgehendGueltig)
        {
            // Both helpers are created per call, as elsewhere in the class.
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                // The result always has a non-null L_Z. It stays empty when ArrangementId is
                // Guid.Empty or when no ARRANGEMENT_AKTIV rows exist.
                ArrangementDaten ArrangementDaten_Temp = new ArrangementDaten() { L_Z = new List<Zulassen>() };
                if (ArrangementId != Guid.Empty)
                {
                    // wenn durchgehend gültig, dann trotzdem die kalendartage anzeigen!
                    if (bDurchgehendGueltig)
                    {
                        // A continuously valid arrangement gets a synthesized calendar covering
                        // the current year and the next two. Every day is marked active and the
                        // year entries carry Guid.Empty as Id.
                        for (int Jahr = DateTime.Now.Year; Jahr <= DateTime.Now.AddYears(2).Year; Jahr++)
                        {
                            DateTime DateTime_Von = new DateTime(Jahr, 1, 1);
                            DateTime DateTime_Bis = new DateTime(Jahr, 12, 31);
                            Zulassen Zulassen_Temp = new Zulassen() { L_A = new List<Aktiv>(), Id = Guid.Empty, sHotelId = sHotelId, iJahr = Jahr };
                            if (Zulassen_Temp.iJahr == DateTime.Now.Year)
                            {
                                // In the current year the calendar starts today, so past days
                                // never appear. Later years start on January 1.
                                DateTime_Von = DateTime.Now.Date;
                            }
                            for (DateTime a = DateTime_Von; a <= DateTime_Bis; a = a.AddDays(1))
                            {
                                // Adds one active day at a time through Add_Aktiv, passing the
                                // year entry by reference, which gives 365 or 366 calls per full
                                // year.
                                Functions_Temp.Add_Aktiv(ref Zulassen_Temp, a, true);
                            }
                            ArrangementDaten_Temp.L_Z.Add(Zulassen_Temp);
                        }
                    }
                    else
                    {
                        // Otherwise the stored ARRANGEMENT_AKTIV rows for the current year and the
                        // next two are read, ordered by JAHR so that L_Z is in ascending year
                        // order.
                        DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from ARRANGEMENT_AKTIV where ARRANGEMENT_ID='" + ArrangementId.ToString() + "' and JAHR >= '" + DateTime.Now.Year.ToString() + "' and JAHR <= '" + DateTime.Now.AddYears(2).Year.ToString() + "' order by JAHR");
                        for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                        {
                            int iStartTag = 1;
                            Zulassen Zulassen_Temp = new Zulassen() { L_A = new List<Aktiv>(), Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"), sHotelId = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString(), iJahr = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")) };
                            if (Zulassen_Temp.iJahr == DateTime.Now.Year)
                            {
                                // In the current year, scanning starts at today's day of the year,
                                // so earlier days are not added.
                                iStartTag = DateTime.Now.DayOfYear;
                            }
                            // Columns TAG001 to TAG366 hold one flag per day of the year. For
                            // example, x = 60 reads TAG060, which is January 1 plus 59 days: March
                            // 1 in a common year, February 29 in a leap year.
                            for (int x = iStartTag; x <= 366; x++)
                            {
                                string sHelp = "TAG" + x.ToString().PadLeft(3, '0');
                                DateTime DateTime_HelpDatum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(x - 1);
                                bool BoolAktiv = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sHelp], "BOOL"));
                                // Day 366 of a common year falls in the next year and is dropped
                                // by the year comparison. Only days whose flag is true are added,
                                // so L_A holds active days only.
                                if (DateTime_HelpDatum.Year == Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")) & BoolAktiv)
                                {
                                    Functions_Temp.Add_Aktiv(ref Zulassen_Temp, DateTime_HelpDatum, BoolAktiv);
                                }
                            }
                            ArrangementDaten_Temp.L_Z.Add(Zulassen_Temp);
                        }
                    }
                }
                return ArrangementDaten_Temp;
            }
            catch (Exception e)
            {
                // Errors here are logged under the Admin label, unlike the other methods, which
                // use IBE.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Methode um die zum Zeitraum aktiven Extraleistungen zu ermitteln
        /// </summary>
        /// <param name="Arrangement_Temp"></param>
        /// <param name="ArrangementId"></param>
        /// <param name="sSprache"></param>
        /// <param name="sAnreise"></param>
        /// <param name="sAbreise"></param>
        private void Get_Extraleistungen(ref ArrangementDaten Arrangement_Temp, Guid ArrangementId, string sSprache, string sAnreise, string sAbreise)
        {
            // Both helpers are created per call, as elsewhere in the class.
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();
            try
            {
                // A null arrangement is left as it is and nothing is queried.
                if (Arrangement_Temp != null)
                {
                    // Joins the arrangement's service links with EXTRALEISTUNG so that the
                    // service's name columns are available to Get_BezeichnungIbe.
                    DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from ARRANGEMENT_EXTRALEISTUNGEN left join EXTRALEISTUNG ON ARRANGEMENT_EXTRALEISTUNGEN.EXTRALEISTUNG_ID = EXTRALEISTUNG.ID where ARRANGEMENT_ID='" + ArrangementId.ToString() + "' and AKTIV='" + true.ToString() + "'");
                    // Any earlier L_E content is replaced, not merged.
                    Arrangement_Temp.L_E = new List<Extraleistungen>();
                    for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        // The row's ID value is checked against EXTRALEISTUNG_AKTIV for the stay.
                        // Only services that pass are added.
                        if (Functions_Temp.Check_Aktiv("EXTRALEISTUNG_AKTIV", "EXTRALEISTUNG_ID", Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID").ToString(), sAnreise, sAbreise, true))
                        {
                            // Id comes from the row's ID column and EId from EXTRALEISTUNG_ID. The
                            // name is resolved in the requested language.
                            Arrangement_Temp.L_E.Add(new Extraleistungen() { Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"), EId = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["EXTRALEISTUNG_ID"], "GUID"), sHotelId = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString(), bAktiv = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["AKTIV"], "BOOL")), sBez = Functions_Temp.Get_BezeichnungIbe(DataTable_Temp, i, Functions_Temp.Check_Eingaben(sSprache, true, -1)) });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged under the arrangement's own hotel id.
                Functions_Temp.Write_ProtokollFehler(Arrangement_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Methode um alle zu diesem Zeitraum verfügbare Extraleistungen (für IBE) zu laden
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="ArrangementId"></param>
        /// <param name="sAnreise"></param>
        /// <param name="sAbreise"></param>
        public List<Extraleistungen> Get_Extraleistungen(string sHotelId, Guid ArrangementId, string sAnreise, string sAbreise)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();
            try
            {
                List<Extraleistungen> Return_List = new List<Extraleistungen>();
                // Reads only the link table with no join, so the returned entries carry Id and EId
                // but no name or hotel id.
                DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from ARRANGEMENT_EXTRALEISTUNGEN where ARRANGEMENT_ID='" + ArrangementId.ToString() + "' and AKTIV='" + true.ToString() + "'");
                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    // Unlike the private overload, this one checks EXTRALEISTUNG_ID against
                    // EXTRALEISTUNG_AKTIV for the stay.
                    if (Functions_Temp.Check_Aktiv("EXTRALEISTUNG_AKTIV", "EXTRALEISTUNG_ID", Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["EXTRALEISTUNG_ID"], "GUID").ToString(), sAnreise, sAbreise, true))
                    {
                        Return_List.Add(new Extraleistungen() { Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"), EId = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["EXTRALEISTUNG_ID"], "GUID") });
                    }
                }
                // The list is empty when no linked service passes the check.
                return Return_List;
            }
            catch (Exception e)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Methode um die Preisliste in Abhängigkeit der verfügbaren Arrangements zu laden
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sAnreise"></param>
        /// <param name="sAbreise"></param>
        /// <param name="Allgemein_Temp"></param>
        /// <param name="List_Kinderpreisstufen"></param>
        /// <param name="List_Kategorie"></param>
        public Preisliste Get_PreiselisteVerfuegbarkeit(List<ArrangementDaten> List_Arrangement, string sHotelId, string sAnreise, string sAbreise, Allgemein Allgemein_Temp, List<Kinderpreisstufen> List_Kinderpreisstufen, List<Admin.Konfiguration.Kategorie> List_Kategorie)
        {
            // Only Functions is needed here, for parsing dates and for logging.
            Functions Functions_Temp = new Functions();

            try
            {
                // L_Kps and L_K take the caller's lists themselves, so changes to them are shared
                // with the caller. iMin starts at 100 and iMax at 0.
                Preisliste Preisliste_Temp = new Preisliste()
                {
                    L_PA = new List<Preise>(),
                    L_Kps = List_Kinderpreisstufen,
                    L_K = List_Kategorie,
                    enumWaehrung = Allgemein_Temp.enumWaehrung,
                    iJahr = DateTime.Now.Year,
                    iMin = 100,
                    iMax = 0
                };

                // A null arrangement list gives an empty L_PA. Get_Preise still runs but finds no
                // arrangement to attach prices to.
                if (List_Arrangement != null)
                {
                    foreach (ArrangementDaten Drivers_ArrangementDaten_Temp in List_Arrangement)
                    {
                        Preise Preise_Temp = new Preise()
                        {
                            L_K = new List<ArrangementKategorie>(),
                            ArrId = Drivers_ArrangementDaten_Temp.Id,
                            sBez = Drivers_ArrangementDaten_Temp.sBezDe,
                            sBes = Drivers_ArrangementDaten_Temp.sBesDe,
                            iMin = Drivers_ArrangementDaten_Temp.iMin,
                            iMax = Drivers_ArrangementDaten_Temp.iMax
                        };
                        // Each arrangement gets an entry for every category whose occupancy range
                        // overlaps its own.
                        foreach (Admin.Konfiguration.Kategorie Kategorie_Temp in Preisliste_Temp.L_K)
                        {
                            // Overlap test. For example, a category for 2–4 guests and an
                            // arrangement for 1–2 overlap, because 4 >= 1 and 2 <= 2. A category
                            // for 3–4 does not, because 3 > 2.
                            if (Kategorie_Temp.iMax >= Drivers_ArrangementDaten_Temp.iMin && Kategorie_Temp.iMin <= Drivers_ArrangementDaten_Temp.iMax)
                            {
                                // Each category entry starts with empty adult (L_P, L_PV) and
                                // child (L_Kps, L_KpsV) price lists. Get_Preise fills them.
                                Preise_Temp.L_K.Add(new ArrangementKategorie()
                                {
                                    KId = Kategorie_Temp.Id,
                                    sHotelId = sHotelId,
                                    iMax = Kategorie_Temp.iMax,
                                    iMin = Kategorie_Temp.iMin,
                                    sBez = Kategorie_Temp.sBezDe,
                                    L_P = new List<Person>(),
                                    L_PV = new List<Person>(),
                                    L_Kps = new List<Kinderpreisstufe>(),
                                    L_KpsV = new List<Kinderpreisstufe>()
                                });
                            }
                        }

                        Preisliste_Temp.L_PA.Add(Preise_Temp);
                    }
                }

                // Get_Preise reads a single JAHR and day columns by day of year, so each call must
                // stay within one calendar year. A stay spanning years is split here.
                if (Functions_Temp.Get_Datetime(sAnreise).Year != Functions_Temp.Get_Datetime(sAbreise).Year)
                {
                    for (int Jahr = Functions_Temp.Get_Datetime(sAnreise).Year; Jahr <= Functions_Temp.Get_Datetime(sAbreise).Year; Jahr++)
                    {
                        if (Jahr == Functions_Temp.Get_Datetime(sAnreise).Year)
                        {
                            // The first year runs from arrival to December 31.
                            Get_Preise(ref Preisliste_Temp, sHotelId, Functions_Temp.Get_Datetime(sAnreise), new DateTime(Functions_Temp.Get_Datetime(sAnreise).Year, 12, 31));
                        }
                        else if (Jahr == Functions_Temp.Get_Datetime(sAbreise).Year)
                        {
                            // The last year runs from January 1 through the departure day.
                            Get_Preise(ref Preisliste_Temp, sHotelId, new DateTime(Functions_Temp.Get_Datetime(sAbreise).Year, 1, 1), Functions_Temp.Get_Datetime(sAbreise));
                        }
                        else
                        {
                            // Any full years in between are read whole.
                            Get_Preise(ref Preisliste_Temp, sHotelId, new DateTime(Jahr, 1, 1), new DateTime(Jahr, 12, 31));
                        }
                    }
                }
                else
                {
                    // A stay within one year is read in a single call from arrival through
                    // departure, and the departure day is included.
                    Get_Preise(ref Preisliste_Temp, sHotelId, Functions_Temp.Get_Datetime(sAnreise), Functions_Temp.Get_Datetime(sAbreise));
                }
                return Preisliste_Temp;
            }
            catch (Exception e)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }

        private void Get_Preise(ref Preisliste Preisliste_Temp, string sHotelId, DateTime DateTime_Start, DateTime DateTime_Ende)
        {
            // Both helpers are created per call, as elsewhere in the class.
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                // Selects the fixed key columns plus one TAG column per day in the range. For
                // example, days of the year 100 to 102 add TAG100, TAG101 and TAG102.
                string sHelp = "ID, HOTEL_ID, ARRANGEMENT_ID, KATEGORIE_ID, PREISTYP, PERSONENANZAHL, KINDERPREISSTUFE_ID, JAHR";
                for (int i = DateTime_Start.DayOfYear; i <= DateTime_Ende.DayOfYear; i++)
                {
                    sHelp = sHelp + ", TAG" + i.ToString().PadLeft(3, '0');
                }
                // Reads the hotel's price rows for the start date's year. The callers make sure
                // the end date lies in the same year.
                DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select " + sHelp + " from ARRANGEMENT_PREISE where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "' and JAHR='" + DateTime_Start.Year + "'");
                if (DataTable_Temp != null)
                {
                    for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        // Looks up which requested arrangement the row belongs to. Rows for
                        // arrangements not in L_PA are ignored.
                        Preise Preise_Arrangement = Preisliste_Temp.L_PA.FirstOrDefault(o => o.ArrId == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ARRANGEMENT_ID"], "GUID"));
                        if (Preise_Arrangement != null)
                        {
                            // Rows without a PREISTYP are skipped.
                            if (DataTable_Temp.Rows[i]["PREISTYP"] != DBNull.Value)
                            {
                                // Preise_Temp here is the category entry inside the arrangement.
                                // Rows for categories that were filtered out by occupancy find
                                // nothing and are skipped.
                                ArrangementKategorie Preise_Temp = Preise_Arrangement.L_K.FirstOrDefault(o => o.KId == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                                if (Preise_Temp != null)
                                {
                                    // PREISTYP 0 and 2 are per-person prices, stored in L_P and
                                    // L_PV respectively. Every other type is treated as a child
                                    // price-level row below.
                                    if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PREISTYP"], "INT")) == 0 || Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PREISTYP"], "INT")) == 2)
                                    {
                                        // Person-price rows for more guests than the arrangement's
                                        // maximum are ignored.
                                        if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PERSONENANZAHL"], "INT").ToString()) <= Preise_Arrangement.iMax)
                                        {
                                            bool bAdd = false;
                                            Person Liste_Person = null;
                                            if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PREISTYP"], "INT")) == 0)
                                            {
                                                // Reuses an existing entry with the same person
                                                // count. When a stay spans years, the second
                                                // Get_Preise call therefore appends January's dates
                                                // to the list started in December.
                                                Liste_Person = Preise_Temp.L_P.FirstOrDefault(o => o.iAnz == Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PERSONENANZAHL"], "INT")));
                                            }
                                            else
                                            {
                                                Liste_Person = Preise_Temp.L_PV.FirstOrDefault(o => o.iAnz == Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PERSONENANZAHL"], "INT")));
                                            }
                                            if (Liste_Person == null)
                                            {
                                                // A new entry takes the ID and hotel of the first
                                                // row seen for that person count.
                                                Liste_Person = new Person()
                                                {
                                                    Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"),
                                                    sHotelId = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                                                    iAnz = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PERSONENANZAHL"], "INT")),
                                                    L_PD = new List<PreisDatum>()
                                                };
                                                bAdd = true;
                                            }

                                            // Adds one PreisDatum per day in the range. The cell
                                            // is read as INT and converted to double.
                                            for (int a = DateTime_Start.DayOfYear; a <= DateTime_Ende.DayOfYear; a++)
                                            {
                                                string sHelpSpalte = "TAG" + a.ToString().PadLeft(3, '0');
                                                DateTime DateTime_HelpDatum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(a - 1);
                                                double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sHelpSpalte], "INT"));
                                                // Keeps only dates that fall inside the row's JAHR.
                                                // A day 366 beyond a common year would otherwise
                                                // land in the next year.
                                                if (DateTime_HelpDatum.Year == Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")))
                                                {
                                                    Liste_Person.L_PD.Add(new PreisDatum()
                                                    {
                                                        Datum = DateTime_HelpDatum,
                                                        dPreis = dPreis
                                                    });
                                                }
                                            }
                                            // Only newly created entries are added to a list.
                                            // Reused ones already belong to it.
                                            if (bAdd)
                                            {
                                                if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PREISTYP"], "INT")) == 0)
                                                {
                                                    Preise_Temp.L_P.Add(Liste_Person);
                                                }
                                                else
                                                {
                                                    Preise_Temp.L_PV.Add(Liste_Person);
                                                }
                                            }
                                        }
                                    }
                                    else if (Preisliste_Temp.L_Kps != null)
                                    {
                                        // The row's KINDERPREISSTUFE_ID must name one of the
                                        // caller's price levels. Rows with unknown ids are
                                        // skipped.
                                        Kinderpreisstufen Kinderpreisstufen_Liste = Preisliste_Temp.L_Kps.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KINDERPREISSTUFE_ID"], "GUID"));
                                        if (Kinderpreisstufen_Liste != null)
                                        {
                                            bool bAdd = false;
                                            Kinderpreisstufe Liste_Kinderpreisstufe = null;
                                            // Type 1 goes to L_Kps. Any other type reaching this
                                            // branch goes to L_KpsV.
                                            if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PREISTYP"], "INT")) == 1)
                                            {
                                                // Merging is by the level's age range, iVon and
                                                // iBis, not by id, so two levels with the same range
                                                // share one entry.
                                                Liste_Kinderpreisstufe = Preise_Temp.L_Kps.FirstOrDefault(o => o.iVon == Kinderpreisstufen_Liste.iVon && o.iBis == Kinderpreisstufen_Liste.iBis);
                                            }
                                            else
                                            {
                                                Liste_Kinderpreisstufe = Preise_Temp.L_KpsV.FirstOrDefault(o => o.iVon == Kinderpreisstufen_Liste.iVon && o.iBis == Kinderpreisstufen_Liste.iBis);
                                            }
                                            if (Liste_Kinderpreisstufe == null)
                                            {
                                                // A new entry records the price level's id and age
                                                // range, plus the ID of the first price row seen.
                                                Liste_Kinderpreisstufe = new Kinderpreisstufe()
                                                {
                                                    Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"),
                                                    sHotelId = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                                                    KpsId = Kinderpreisstufen_Liste.Id,
                                                    iVon = Kinderpreisstufen_Liste.iVon,
                                                    iBis = Kinderpreisstufen_Liste.iBis,
                                                    L_PD = new List<PreisDatum>()
                                                };
                                                bAdd = true;
                                            }

                                            // Fills the per-day prices the same way as for person
                                            // counts, including the year check.
                                            for (int a = DateTime_Start.DayOfYear; a <= DateTime_Ende.DayOfYear; a++)
                                            {
                                                string sHelpSpalte = "TAG" + a.ToString().PadLeft(3, '0');
                                                DateTime DateTime_HelpDatum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(a - 1);
                                                double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sHelpSpalte], "INT"));
                                                if (DateTime_HelpDatum.Year == Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")))
                                                {
                                                    Liste_Kinderpreisstufe.L_PD.Add(new PreisDatum()
                                                    {
                                                        Datum = DateTime_HelpDatum,
                                                        dPreis = dPreis
                                                    });
                                                }
                                            }
                                            // Only newly created entries are added. Reused ones
                                            // are already in their list.
                                            if (bAdd)
                                            {
                                                if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PREISTYP"], "INT")) == 1)
                                                {
                                                    Preise_Temp.L_Kps.Add(Liste_Kinderpreisstufe);
                                                }
                                                else
                                                {
                                                    Preise_Temp.L_KpsV.Add(Liste_Kinderpreisstufe);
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
                // Logs with the hotel id and rethrows. The caller's price list may already hold
                // prices added before the failure.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }
    }
}
