/*
 * Builds month-by-month day calendars for one hotel and reads rows from the JOBS table.
 * Get_AbsageKalenderV5 and Get_AbsageKalenderV4 fill the object passed by ref with one Monat per
 * month between the start and end dates, and each Monat holds one Tag per calendar day. Every day
 * starts fully closed and is then opened per room category from the tables ANREISETAGE,
 * ABREISETAGE, VERFUEGBARKEIT and MINDESTAUFENTHALT. Those tables are keyed by hotel and year,
 * with one column per day of the year named TAG plus the three-digit day number. Across categories
 * a day opens if any category opens it, and the minimum stay takes the lowest value found; V4 can
 * also require a run of consecutive free nights and read allowed arrangement days. The calendar
 * methods log an exception through Write_ProtokollFehler and rethrow it, and Get_Jobs runs a
 * single query on JOBS.
 */
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace IxneDex.BusinessLayer
{
    public partial class Functions
    {
        #region IBE V5.0

        #region Absagekalender
        /// <summary>
        /// Fills IBE_Temp.List_Monate for each month from DateTime_Start up to DateTime_Ende and
        /// sets a night count of 1. A non-empty sKategorieId narrows the calendar to that one
        /// category, and an empty one uses all categories of IBE_Temp.sHotelId. IBE_Temp.sHotelId,
        /// sArrangementId and iAbsagePersonen are read from the object, so they must be set before
        /// the call.
        /// </summary>
        public void Get_AbsageKalenderV5(ref IBE.V5.IBE IBE_Temp, DateTime DateTime_Start, DateTime DateTime_Ende, string sKategorieId = "")
        {
            try
            {
                SqlFunctions sqlFunc = new SqlFunctions();
                Admin.Konfiguration.KategorieFunctions KAT_Func = new Admin.Konfiguration.KategorieFunctions();

                // No minimum over booked periods is computed here, unlike V4, and no
                // consecutive-night check follows, so every day is judged as a single night.
                IBE_Temp.iAbsageAnzahlNaechte = 1;

                List<Admin.Konfiguration.Kategorie> List_Kategorien = new List<Admin.Konfiguration.Kategorie>();

                // Only DateTime_Start's year is loaded here; the month loop reloads all four
                // tables when it reaches another year. Each query orders by GEAENDERT_DATUM
                // descending, and every lookup further down reads only the first row matched for a
                // category.
                DataTable dt_AnreiseTag = sqlFunc.Get_DataFromDatabase("select * from ANREISETAGE where HOTEL_ID='" + Check_Eingaben(IBE_Temp.sHotelId, true) + "' and JAHR ='" + DateTime_Start.Year.ToString() + "' order by GEAENDERT_DATUM desc");
                DataTable dt_AbreiseTag = sqlFunc.Get_DataFromDatabase("select * from ABREISETAGE where HOTEL_ID='" + Check_Eingaben(IBE_Temp.sHotelId, true) + "' and JAHR ='" + DateTime_Start.Year.ToString() + "' order by GEAENDERT_DATUM desc");
                DataTable dt_Verfuegbarkeit = sqlFunc.Get_DataFromDatabase("select * from VERFUEGBARKEIT where HOTEL_ID='" + Check_Eingaben(IBE_Temp.sHotelId, true) + "' and JAHR='" + DateTime_Start.Year.ToString() + "' order by GEAENDERT_DATUM desc");
                DataTable dt_Mindestaufenthalt = sqlFunc.Get_DataFromDatabase("select * from MINDESTAUFENTHALT where HOTEL_ID='" + Check_Eingaben(IBE_Temp.sHotelId, true) + "' and JAHR='" + DateTime_Start.Year.ToString() + "' order by GEAENDERT_DATUM desc");


                DataTable dt_Arrangement = new DataTable();
                // A given id must be a GUID string, because Guid.Parse throws otherwise and the
                // catch below then logs and rethrows. If the category is not found (Id is
                // Guid.Empty), the list stays empty and every day keeps its closed defaults.
                if (!string.IsNullOrWhiteSpace(sKategorieId))
                {
                    Admin.Konfiguration.Kategorie Kategorie_Temp = KAT_Func.Get_Kategorie(Guid.Parse(sKategorieId), "", IBE_Temp.sHotelId);
                    if (Kategorie_Temp.Id != Guid.Empty)
                    {
                        List_Kategorien.Add(Kategorie_Temp);
                    }
                }
                else
                {
                    // If this returns null, the null check before the category loop skips the flag
                    // step, and all days keep their closed defaults.
                    List_Kategorien = KAT_Func.Get_Kategorieliste(IBE_Temp.sHotelId);
                }

                // ARRANGEMENT_DATEN is not keyed by year, so this row is loaded once and reused
                // for every month. Without an arrangement id, dt_Arrangement stays an empty table
                // and the weekday rule never applies.
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sArrangementId))
                {
                    dt_Arrangement = sqlFunc.Get_DataFromDatabase("select * from ARRANGEMENT_DATEN where HOTEL_ID='" + Check_Eingaben(IBE_Temp.sHotelId, true) + "' and ID='" + Check_Eingaben(IBE_Temp.sArrangementId, true) + "'");
                }

                IBE_Temp.List_Monate = new List<IBE.V5.Monat>();

                int iJahr = DateTime_Start.Year;
                // Steps by whole months from the start date itself, not from the first of the
                // month, and stops once that date passes DateTime_Ende. Example: start 15 Nov 2024
                // and end 10 Jan 2025 yield November and December only, because the third step, 15
                // Jan 2025, lies after 10 Jan. A start on 31 Jan 2024 steps to 29 Feb and then 29
                // Mar, which still lands in each month.
                for (DateTime i = DateTime_Start.Date; i <= DateTime_Ende.Date; i = i.AddMonths(1))
                {
                    // iJahr records which year the four tables hold. On the first month of a new
                    // year, such as January after December, all four are reloaded so that the TAG
                    // columns refer to that year's days.
                    if (iJahr != i.Year)
                    {
                        dt_AnreiseTag = sqlFunc.Get_DataFromDatabase("select * from ANREISETAGE where HOTEL_ID='" + Check_Eingaben(IBE_Temp.sHotelId, true) + "' and JAHR ='" + i.Year.ToString() + "' order by GEAENDERT_DATUM desc");
                        dt_AbreiseTag = sqlFunc.Get_DataFromDatabase("select * from ABREISETAGE where HOTEL_ID='" + Check_Eingaben(IBE_Temp.sHotelId, true) + "' and JAHR ='" + i.Year.ToString() + "' order by GEAENDERT_DATUM desc");
                        dt_Verfuegbarkeit = sqlFunc.Get_DataFromDatabase("select * from VERFUEGBARKEIT where HOTEL_ID='" + Check_Eingaben(IBE_Temp.sHotelId, true) + "' and JAHR='" + i.Year.ToString() + "' order by GEAENDERT_DATUM desc");
                        dt_Mindestaufenthalt = sqlFunc.Get_DataFromDatabase("select * from MINDESTAUFENTHALT where HOTEL_ID='" + Check_Eingaben(IBE_Temp.sHotelId, true) + "' and JAHR='" + i.Year.ToString() + "' order by GEAENDERT_DATUM desc");
                        iJahr = i.Year;
                    }

                    IBE.V5.Monat Monat_Temp = new IBE.V5.Monat()
                    {
                        List_Tage = new List<IBE.V5.Tag>(),
                        iMonat = i.Month,
                        iJahr = i.Year
                    };
                    //Anzahl Tage aus Monat mit Tagesflags anreichern
                    int iTagVon = new DateTime(i.Year, i.Month, 1).DayOfYear;
                    // iTagVon and iTagBis are the day-of-year numbers of the month's first and
                    // last day, and they index the TAG columns. Example: March 2024, a leap year,
                    // gives 61 to 91, while March 2025 gives 60 to 90.
                    int iTagBis = new DateTime(i.Year, i.Month, DateTime.DaysInMonth(i.Year, i.Month)).DayOfYear;
                    for (int iTag = iTagVon; iTag <= iTagBis; iTag++)
                    {
                        // Turns the day-of-year number back into a date; iTag 61 in 2024 gives 1
                        // March, whose Day of 1 is stored in the Tag.
                        DateTime DateTime_Tag = new DateTime(i.Year, 1, 1).AddDays(iTag - 1).Date;
                        string sFeldname = "TAG" + (iTag).ToString().PadLeft(3, '0');
                        // Every day starts fully closed: arrival and departure blocked, minimum
                        // stay 99 and not available. Days the category loop never touches, such as
                        // past days or days without an availability row, are returned with exactly
                        // these values.
                        IBE.V5.Tag Tag_Temp = new IBE.V5.Tag()
                        {
                            iTag = DateTime_Tag.Day,
                            bAnreiseGesperrt = true,
                            bAbreiseGesperrt = true,
                            iMindestaufenthalt = 99,
                            bVerfuegbar = false,
                            bNurArrangements = false
                        };
                        Monat_Temp.List_Tage.Add(Tag_Temp);
                    }

                    //Ermitteln der Sperren/Flags
                    if (List_Kategorien != null)
                    {
                        // Categories are applied one after another to the same Tag objects, so a
                        // day opens as soon as any matching category opens it. Apart from the
                        // arrangement weekday rule, nothing in this loop closes a day again.
                        for (int iIndex_Kategorie = 0; iIndex_Kategorie < List_Kategorien.Count; iIndex_Kategorie++)
                        {
                            // An iAbsagePersonen of zero or less disables the occupancy filter.
                            // Otherwise only categories whose iMin to iMax range includes the
                            // person count take part; for example, 3 persons skip a category with
                            // iMin 1 and iMax 2.
                            if (IBE_Temp.iAbsagePersonen <= 0 || (IBE_Temp.iAbsagePersonen >= List_Kategorien[iIndex_Kategorie].iMin && IBE_Temp.iAbsagePersonen <= List_Kategorien[iIndex_Kategorie].iMax))
                            {
                                for (int iTag = iTagVon; iTag <= iTagBis; iTag++)
                                {
                                    DateTime DateTime_Tag = new DateTime(i.Year, 1, 1).AddDays(iTag - 1).Date;
                                    // The three-digit padding turns day 5 into TAG005 and day 61
                                    // into TAG061, matching the column names.
                                    string sFeldname = "TAG" + (iTag).ToString().PadLeft(3, '0');

                                    // Days before today, and years without any VERFUEGBARKEIT
                                    // rows, are skipped entirely and keep their closed defaults,
                                    // including departure.
                                    if (DateTime_Tag >= DateTime.Now.Date && dt_Verfuegbarkeit.Rows.Count > 0)
                                    {
                                        // Picks this category's availability row. If the category
                                        // has no row, the day is left unchanged for this category.
                                        DataRow[] dr = dt_Verfuegbarkeit.Select("KATEGORIE_ID='" + List_Kategorien[iIndex_Kategorie].Id.ToString() + "'");
                                        if (dr.Length > 0)
                                        {
                                            // A value above zero counts as available for this
                                            // category. Any other value leaves the day
                                            // unavailable, though departure can still be released
                                            // further down.
                                            if (Convert.ToInt32(Check_NullValues(dr[0][sFeldname], "INT")) > 0)
                                            {
                                                // Matching on the day of month finds a single Tag,
                                                // because Monat_Temp holds only the days of this one
                                                // month.
                                                IBE.V5.Tag Tag_Temp = Monat_Temp.List_Tage.Where(o => o.iTag == DateTime_Tag.Day).FirstOrDefault();
                                                if (Tag_Temp != null)
                                                {
                                                    bool bVerfuegbar = true;
                                                    // bVerfuegbar is true at this point, so the day is
                                                    // marked available; once it is set, no later
                                                    // category resets it.
                                                    if (!Tag_Temp.bVerfuegbar & bVerfuegbar)
                                                    {
                                                        Tag_Temp.bVerfuegbar = true;
                                                    }

                                                    // Arrival rule: an empty ANREISETAGE table for the
                                                    // year opens arrival on every available day.
                                                    // Otherwise a false TAG value in the category's row
                                                    // opens it, while a true value or a missing category
                                                    // row leaves it blocked.
                                                    if (dt_AnreiseTag.Rows.Count > 0)
                                                    {
                                                        DataRow[] dr_AnreiseTag = dt_AnreiseTag.Select("KATEGORIE_ID='" + List_Kategorien[iIndex_Kategorie].Id.ToString() + "'");
                                                        if (dr_AnreiseTag.Length > 0)
                                                        {
                                                            if (!Convert.ToBoolean(Check_NullValues(dr_AnreiseTag[0][sFeldname], "BOOL")))
                                                            {
                                                                Tag_Temp.bAnreiseGesperrt = false;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        Tag_Temp.bAnreiseGesperrt = false;
                                                    }
                                                    // Departure follows the same rule with ABREISETAGE:
                                                    // an empty table opens it, and a false TAG value in
                                                    // the category's row opens it.
                                                    if (dt_AbreiseTag.Rows.Count > 0)
                                                    {
                                                        DataRow[] dr_AbreiseTag = dt_AbreiseTag.Select("KATEGORIE_ID='" + List_Kategorien[iIndex_Kategorie].Id.ToString() + "'");
                                                        if (dr_AbreiseTag.Length > 0)
                                                        {
                                                            if (!Convert.ToBoolean(Check_NullValues(dr_AbreiseTag[0][sFeldname], "BOOL")))
                                                            {
                                                                Tag_Temp.bAbreiseGesperrt = false;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        Tag_Temp.bAbreiseGesperrt = false;
                                                    }

                                                    // Minimum stay is the smallest value over all
                                                    // categories available on this day, starting from
                                                    // 99; categories with 3 and 2 leave 2. An empty
                                                    // MINDESTAUFENTHALT table for the year sets 1
                                                    // outright, and a table without a row for this
                                                    // category leaves the value unchanged.
                                                    if (dt_Mindestaufenthalt.Rows.Count > 0)
                                                    {
                                                        DataRow[] dr_MaAu = dt_Mindestaufenthalt.Select("KATEGORIE_ID='" + List_Kategorien[iIndex_Kategorie].Id.ToString() + "'");
                                                        if (dr_MaAu.Length > 0)
                                                        {
                                                            int iMaUe = Convert.ToInt32(Check_NullValues(dr_MaAu[0][sFeldname], "INT"));
                                                            if (Tag_Temp.iMindestaufenthalt > iMaUe)
                                                            {
                                                                Tag_Temp.iMindestaufenthalt = iMaUe;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        Tag_Temp.iMindestaufenthalt = 1;
                                                    }

                                                    //Bei einem Arrangement dann Anreisetage sperren, die nicht erlaubt sind
                                                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sArrangementId))
                                                    {
                                                        // Only an open arrival day is checked, and only the
                                                        // first arrangement row is read. The ANKUNFT_ column
                                                        // for the day's weekday decides: true keeps arrival
                                                        // open and false blocks it again. A later category
                                                        // may reopen arrival through ANREISETAGE, but the
                                                        // same weekday check then blocks it again, so
                                                        // category order does not change the outcome of this
                                                        // rule.
                                                        if (!Tag_Temp.bAnreiseGesperrt & dt_Arrangement.Rows.Count > 0)
                                                        {
                                                            switch (DateTime_Tag.DayOfWeek)
                                                            {
                                                                case DayOfWeek.Sunday:
                                                                    Tag_Temp.bAnreiseGesperrt = !Convert.ToBoolean(dt_Arrangement.Rows[0]["ANKUNFT_SONNTAG"]);
                                                                    break;
                                                                case DayOfWeek.Monday:
                                                                    Tag_Temp.bAnreiseGesperrt = !Convert.ToBoolean(dt_Arrangement.Rows[0]["ANKUNFT_MONTAG"]);
                                                                    break;
                                                                case DayOfWeek.Tuesday:
                                                                    Tag_Temp.bAnreiseGesperrt = !Convert.ToBoolean(dt_Arrangement.Rows[0]["ANKUNFT_DIENSTAG"]);
                                                                    break;
                                                                case DayOfWeek.Wednesday:
                                                                    Tag_Temp.bAnreiseGesperrt = !Convert.ToBoolean(dt_Arrangement.Rows[0]["ANKUNFT_MITTWOCH"]);
                                                                    break;
                                                                case DayOfWeek.Thursday:
                                                                    Tag_Temp.bAnreiseGesperrt = !Convert.ToBoolean(dt_Arrangement.Rows[0]["ANKUNFT_DONNERSTAG"]);
                                                                    break;
                                                                case DayOfWeek.Friday:
                                                                    Tag_Temp.bAnreiseGesperrt = !Convert.ToBoolean(dt_Arrangement.Rows[0]["ANKUNFT_FREITAG"]);
                                                                    break;
                                                                case DayOfWeek.Saturday:
                                                                    Tag_Temp.bAnreiseGesperrt = !Convert.ToBoolean(dt_Arrangement.Rows[0]["ANKUNFT_SAMSTAG"]);
                                                                    break;
                                                            }
                                                        }
                                                    }
                                                }

                                            }

                                            // This block runs whenever the category has an
                                            // availability row, even when availability is zero, so
                                            // departure can open on a day that is not available.
                                            // For available days it repeats the departure check
                                            // made above and gives the same result.
                                            IBE.V5.Tag Tag_Temp1 = Monat_Temp.List_Tage.Where(o => o.iTag == DateTime_Tag.Day).FirstOrDefault();
                                            if (Tag_Temp1 != null)
                                            {
                                                //Abreise freigeben, sofern der Abreisetag nicht gesperrt ist
                                                if (dt_AbreiseTag.Rows.Count > 0)
                                                {
                                                    DataRow[] dr_AbreiseTag = dt_AbreiseTag.Select("KATEGORIE_ID='" + List_Kategorien[iIndex_Kategorie].Id.ToString() + "'");
                                                    if (dr_AbreiseTag.Length > 0)
                                                    {
                                                        if (!Convert.ToBoolean(Check_NullValues(dr_AbreiseTag[0][sFeldname], "BOOL")))
                                                        {
                                                            Tag_Temp1.bAbreiseGesperrt = false;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    Tag_Temp1.bAbreiseGesperrt = false;
                                                }
                                            }

                                        }
                                    }

                                }
                            }
                        }
                    }
                    //Monat zur Liste hinzufügen
                    IBE_Temp.List_Monate.Add(Monat_Temp);
                }
            }
            catch (Exception ex)
            {
                // Logs hotel id, class, method name, message and stack trace, then rethrows with
                // throw; so the caller receives the original exception and stack trace. Months
                // added before the failure remain in IBE_Temp.List_Monate.
                Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion
        #endregion

        #region IBE V4.0

        #region Absagekalender
        /// <summary>
        /// Fills IBE_Temp.L_M in the same way as the V5 calendar, using the fields bAn, bAb, iMin,
        /// bVer and bArr. When bKalenderKomplett is true, the night count comes from the booked
        /// periods in L_BZ, and the method also loads next-year availability, minimum stays and
        /// ARRANGEMENT_ZULASSEN. When it is false, the night count is 1 and those three tables stay
        /// empty, so every day keeps iMin 99 and bArr false.
        /// </summary>
        public void Get_AbsageKalenderV4(ref IBE.V4.IBE IBE_Temp, DateTime DateTime_Start, DateTime DateTime_Ende, bool bKalenderKomplett = true, string sKategorieId = "")
        {
            try
            {
                SqlFunctions sqlFunc = new SqlFunctions();
                Admin.Konfiguration.KategorieFunctions KAT_Func = new Admin.Konfiguration.KategorieFunctions();

                // 99 is the starting value for the minimum search below. In complete mode it stays
                // the night count when L_BZ is null or empty.
                IBE_Temp.iAbsAnzNaechte = 99;

                // The else branch runs whenever bKalenderKomplett is false and fixes the night
                // count at a single night.
                if (IBE_Temp != null & bKalenderKomplett)
                {
                    if (IBE_Temp.L_BZ != null)
                    {
                        //Ermittlung der kleinsten Anzahl von Nächten
                        for (int iIndex_Zeitraum = 0; iIndex_Zeitraum < IBE_Temp.L_BZ.Count; iIndex_Zeitraum++)
                        {
                            // sAnreise and sAbreise are strings parsed by Convert.ToDateTime under
                            // the current culture. A value that cannot be parsed throws, and the
                            // catch below logs and rethrows the exception.
                            DateTime D_Anreise = Convert.ToDateTime(IBE_Temp.L_BZ[iIndex_Zeitraum].sAnreise);
                            DateTime D_Abreise = Convert.ToDateTime(IBE_Temp.L_BZ[iIndex_Zeitraum].sAbreise);
                            // The night count is the whole-day difference, and the smallest value
                            // over all periods wins. Example: 1 Jul to 5 Jul gives 4 and 10 Aug to
                            // 12 Aug gives 2, so iAbsAnzNaechte becomes 2. A departure on or
                            // before the arrival gives 0 or less, which switches off the
                            // consecutive-night check further down.
                            int iAnzNaechteBerechnung = D_Abreise.Subtract(D_Anreise).Days;

                            if (iAnzNaechteBerechnung < IBE_Temp.iAbsAnzNaechte)
                            {
                                IBE_Temp.iAbsAnzNaechte = iAnzNaechteBerechnung;
                            }
                        }
                    }
                }
                else
                {
                    IBE_Temp.iAbsAnzNaechte = 1;
                }
                List<Admin.Konfiguration.Kategorie> List_Kategorien = new List<Admin.Konfiguration.Kategorie>();

                // As in V5, only the start year's tables are loaded here and they are replaced on
                // a year change. The tables created empty below have no rows unless complete mode
                // fills them.
                DataTable dt_AnreiseTag = sqlFunc.Get_DataFromDatabase("select * from ANREISETAGE where HOTEL_ID='" + Check_Eingaben(IBE_Temp.sHotelId, true) + "' and JAHR ='" + DateTime_Start.Year.ToString() + "' order by GEAENDERT_DATUM desc");
                DataTable dt_AbreiseTag = sqlFunc.Get_DataFromDatabase("select * from ABREISETAGE where HOTEL_ID='" + Check_Eingaben(IBE_Temp.sHotelId, true) + "' and JAHR ='" + DateTime_Start.Year.ToString() + "' order by GEAENDERT_DATUM desc");
                DataTable dt_Verfuegbarkeit = sqlFunc.Get_DataFromDatabase("select * from VERFUEGBARKEIT where HOTEL_ID='" + Check_Eingaben(IBE_Temp.sHotelId, true) + "' and JAHR='" + DateTime_Start.Year.ToString() + "' order by GEAENDERT_DATUM desc");
                DataTable dt_Mindestaufenthalt = new DataTable();
                DataTable dt_Arrangement_zulassen = new DataTable();
                DataTable dt_Arrangement = new DataTable();
                DataTable dt_Verfuegbarkeit_FolgeJahr = new DataTable();
                if (!string.IsNullOrWhiteSpace(sKategorieId))
                {
                    // As in V5, the id must parse as a GUID, and a category that is not found
                    // leaves the list empty.
                    Admin.Konfiguration.Kategorie Kategorie_Temp = KAT_Func.Get_Kategorie(Guid.Parse(sKategorieId), "", IBE_Temp.sHotelId);
                    if (Kategorie_Temp.Id != Guid.Empty)
                    {
                        List_Kategorien.Add(Kategorie_Temp);
                    }
                }
                else
                {
                    List_Kategorien = KAT_Func.Get_Kategorieliste(IBE_Temp.sHotelId);
                }

                if (bKalenderKomplett)
                {
                    // Availability for the following year is needed because a run of nights
                    // starting late in December reaches into January. Minimum stay and
                    // ARRANGEMENT_ZULASSEN are read only in complete mode.
                    dt_Verfuegbarkeit_FolgeJahr = sqlFunc.Get_DataFromDatabase("select * from VERFUEGBARKEIT where HOTEL_ID='" + Check_Eingaben(IBE_Temp.sHotelId, true) + "' and JAHR='" + DateTime_Start.AddYears(1).Year.ToString() + "' order by GEAENDERT_DATUM desc");
                    dt_Mindestaufenthalt = sqlFunc.Get_DataFromDatabase("select * from MINDESTAUFENTHALT where HOTEL_ID='" + Check_Eingaben(IBE_Temp.sHotelId, true) + "' and JAHR='" + DateTime_Start.Year.ToString() + "' order by GEAENDERT_DATUM desc");
                    dt_Arrangement_zulassen = sqlFunc.Get_DataFromDatabase("select * from ARRANGEMENT_ZULASSEN where HOTEL_ID='" + Check_Eingaben(IBE_Temp.sHotelId, true) + "' and JAHR='" + DateTime_Start.Year.ToString() + "' order by GEAENDERT_DATUM desc");
                }
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sArrId))
                {
                    // This is the same single arrangement row as in V5, selected by sArrId, and it
                    // is reused for all months.
                    dt_Arrangement = sqlFunc.Get_DataFromDatabase("select * from ARRANGEMENT_DATEN where HOTEL_ID='" + Check_Eingaben(IBE_Temp.sHotelId, true) + "' and ID='" + Check_Eingaben(IBE_Temp.sArrId, true) + "'");
                }

                IBE_Temp.L_M = new List<IBE.V4.Monat>();

                int iJahr = DateTime_Start.Year;
                // Month stepping follows the V5 rules: it starts at the start date, moves by whole
                // months and stops once the date passes DateTime_Ende.
                for (DateTime i = DateTime_Start.Date; i <= DateTime_Ende.Date; i = i.AddMonths(1))
                {
                    if (iJahr != i.Year)
                    {
                        dt_AnreiseTag = sqlFunc.Get_DataFromDatabase("select * from ANREISETAGE where HOTEL_ID='" + Check_Eingaben(IBE_Temp.sHotelId, true) + "' and JAHR ='" + i.Year.ToString() + "' order by GEAENDERT_DATUM desc");
                        dt_AbreiseTag = sqlFunc.Get_DataFromDatabase("select * from ABREISETAGE where HOTEL_ID='" + Check_Eingaben(IBE_Temp.sHotelId, true) + "' and JAHR ='" + i.Year.ToString() + "' order by GEAENDERT_DATUM desc");
                        dt_Verfuegbarkeit = sqlFunc.Get_DataFromDatabase("select * from VERFUEGBARKEIT where HOTEL_ID='" + Check_Eingaben(IBE_Temp.sHotelId, true) + "' and JAHR='" + i.Year.ToString() + "' order by GEAENDERT_DATUM desc");
                        // On a year change the complete-mode tables move along, so
                        // dt_Verfuegbarkeit_FolgeJahr again holds the year after i.
                        if (bKalenderKomplett)
                        {
                            dt_Verfuegbarkeit_FolgeJahr = sqlFunc.Get_DataFromDatabase("select * from VERFUEGBARKEIT where HOTEL_ID='" + Check_Eingaben(IBE_Temp.sHotelId, true) + "' and JAHR='" + i.AddYears(1).Year.ToString() + "' order by GEAENDERT_DATUM desc");
                            dt_Mindestaufenthalt = sqlFunc.Get_DataFromDatabase("select * from MINDESTAUFENTHALT where HOTEL_ID='" + Check_Eingaben(IBE_Temp.sHotelId, true) + "' and JAHR='" + i.Year.ToString() + "' order by GEAENDERT_DATUM desc");
                            dt_Arrangement_zulassen = sqlFunc.Get_DataFromDatabase("select * from ARRANGEMENT_ZULASSEN where HOTEL_ID='" + Check_Eingaben(IBE_Temp.sHotelId, true) + "' and JAHR='" + i.Year.ToString() + "' order by GEAENDERT_DATUM desc");
                        }
                        iJahr = i.Year;
                    }

                    IBE.V4.Monat Monat_Temp = new IBE.V4.Monat()
                    {
                        L_T = new List<IBE.V4.Tag>(),
                        iMonat = i.Month,
                        iJahr = i.Year
                    };
                    //Anzahl Tage aus Monat mit Tagesflags anreichern
                    int iTagVon = new DateTime(i.Year, i.Month, 1).DayOfYear;
                    int iTagBis = new DateTime(i.Year, i.Month, DateTime.DaysInMonth(i.Year, i.Month)).DayOfYear;
                    for (int iTag = iTagVon; iTag <= iTagBis; iTag++)
                    {
                        DateTime DateTime_Tag = new DateTime(i.Year, 1, 1).AddDays(iTag - 1).Date;
                        string sFeldname = "TAG" + (iTag).ToString().PadLeft(3, '0');
                        IBE.V4.Tag Tag_Temp = new IBE.V4.Tag()
                        {
                            iTag = DateTime_Tag.Day,
                            bAn = true,
                            bAb = true,
                            iMin = 99,
                            bVer = false,
                            bArr = false
                        };
                        Monat_Temp.L_T.Add(Tag_Temp);
                    }

                    //Ermitteln der Sperren/Flags
                    if (List_Kategorien != null)
                    {
                        for (int iIndex_Kategorie = 0; iIndex_Kategorie < List_Kategorien.Count; iIndex_Kategorie++)
                        {
                            // Same occupancy filter as V5: an iAbsPers of zero or less admits all
                            // categories, otherwise only categories whose iMin to iMax range
                            // includes it.
                            if (IBE_Temp.iAbsPers <= 0 || (IBE_Temp.iAbsPers >= List_Kategorien[iIndex_Kategorie].iMin && IBE_Temp.iAbsPers <= List_Kategorien[iIndex_Kategorie].iMax))
                            {
                                for (int iTag = iTagVon; iTag <= iTagBis; iTag++)
                                {
                                    DateTime DateTime_Tag = new DateTime(i.Year, 1, 1).AddDays(iTag - 1).Date;
                                    string sFeldname = "TAG" + (iTag).ToString().PadLeft(3, '0');

                                    // Past days, and years without availability rows, keep their
                                    // closed defaults.
                                    if (DateTime_Tag >= DateTime.Now.Date && dt_Verfuegbarkeit.Rows.Count > 0)
                                    {
                                        DataRow[] dr = dt_Verfuegbarkeit.Select("KATEGORIE_ID='" + List_Kategorien[iIndex_Kategorie].Id.ToString() + "'");
                                        if (dr.Length > 0)
                                        {
                                            if (Convert.ToInt32(Check_NullValues(dr[0][sFeldname], "INT")) > 0)
                                            {
                                                IBE.V4.Tag Tag_Temp = Monat_Temp.L_T.Where(o => o.iTag == DateTime_Tag.Day).FirstOrDefault();
                                                if (Tag_Temp != null)
                                                {
                                                    bool bVerfuegbar = true;
                                                    // With more than one night, the day counts as
                                                    // available only if each night from this day through
                                                    // iAbsAnzNaechte minus one days later has
                                                    // availability for the same category. A count of 1,
                                                    // which short mode always uses, skips this check.
                                                    if (IBE_Temp.iAbsAnzNaechte > 1)
                                                    {
                                                        // Example: iAbsAnzNaechte 3 on day 364 of 2025 (30
                                                        // Dec) checks iTagen 364, 365 and 366. Day 366 is 1
                                                        // Jan 2026 and is read from the following year's
                                                        // table.
                                                        for (int iTagen = iTag; iTagen < iTag + IBE_Temp.iAbsAnzNaechte; iTagen++)
                                                        {
                                                            DateTime DateTime_Tagen = new DateTime(i.Year, 1, 1).AddDays(iTagen - 1).Date;
                                                            // Nights after 31 December are looked up in
                                                            // dt_Verfuegbarkeit_FolgeJahr. If that table is
                                                            // empty or has no row for the category, those nights
                                                            // do not block the day.
                                                            if (i.Year != DateTime_Tagen.Year)
                                                            {
                                                                // Uses the night's own DayOfYear, so 1 Jan is read
                                                                // as TAG001 and not as TAG366.
                                                                string sFeldname_Folgetag = "TAG" + DateTime_Tagen.DayOfYear.ToString().PadLeft(3, '0');
                                                                if (dt_Verfuegbarkeit_FolgeJahr.Rows.Count > 0)
                                                                {
                                                                    DataRow[] dr_Tagen = dt_Verfuegbarkeit_FolgeJahr.Select("KATEGORIE_ID='" + List_Kategorien[iIndex_Kategorie].Id.ToString() + "'");
                                                                    if (dr_Tagen.Length > 0)
                                                                    {
                                                                        if (Convert.ToInt32(Check_NullValues(dr_Tagen[0][sFeldname_Folgetag], "INT")) == 0)
                                                                        {
                                                                            bVerfuegbar = false;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // Nights in the same year are read from the same
                                                                // category row, dr[0], as the start day.
                                                                string sFeldname_Folgetag = "TAG" + (iTagen).ToString().PadLeft(3, '0');
                                                                if (Convert.ToInt32(Check_NullValues(dr[0][sFeldname_Folgetag], "INT")) == 0)
                                                                {
                                                                    bVerfuegbar = false;
                                                                }
                                                            }

                                                        }
                                                    }

                                                    // If any night in the window had zero availability,
                                                    // bVer stays false. The arrival and departure flags
                                                    // below are still evaluated and can open anyway.
                                                    if (!Tag_Temp.bVer & bVerfuegbar)
                                                    {
                                                        Tag_Temp.bVer = true;
                                                    }

                                                    // Arrival and departure use the V5 rules: an empty
                                                    // table for the year opens the flag, and a false TAG
                                                    // value in the category row opens it.
                                                    if (dt_AnreiseTag.Rows.Count > 0)
                                                    {
                                                        DataRow[] dr_AnreiseTag = dt_AnreiseTag.Select("KATEGORIE_ID='" + List_Kategorien[iIndex_Kategorie].Id.ToString() + "'");
                                                        if (dr_AnreiseTag.Length > 0)
                                                        {
                                                            if (!Convert.ToBoolean(Check_NullValues(dr_AnreiseTag[0][sFeldname], "BOOL")))
                                                            {
                                                                Tag_Temp.bAn = false;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        Tag_Temp.bAn = false;
                                                    }
                                                    if (dt_AbreiseTag.Rows.Count > 0)
                                                    {
                                                        DataRow[] dr_AbreiseTag = dt_AbreiseTag.Select("KATEGORIE_ID='" + List_Kategorien[iIndex_Kategorie].Id.ToString() + "'");
                                                        if (dr_AbreiseTag.Length > 0)
                                                        {
                                                            if (!Convert.ToBoolean(Check_NullValues(dr_AbreiseTag[0][sFeldname], "BOOL")))
                                                            {
                                                                Tag_Temp.bAb = false;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        Tag_Temp.bAb = false;
                                                    }

                                                    // Only complete mode sets bArr and the minimum stay.
                                                    // In short mode iMin stays at 99 on every day.
                                                    if (bKalenderKomplett)
                                                    {
                                                        if (dt_Arrangement_zulassen.Rows.Count > 0)
                                                        {
                                                            // ARRANGEMENT_ZULASSEN is read without a category
                                                            // filter, so its first row decides for every
                                                            // category. A true value sets bArr, and nothing
                                                            // clears it afterwards.
                                                            if (Convert.ToBoolean(Check_NullValues(dt_Arrangement_zulassen.Rows[0][sFeldname], "BOOL")))
                                                            {
                                                                Tag_Temp.bArr = true;
                                                            }
                                                        }

                                                        // Minimum stay combines across categories as in V5:
                                                        // the lowest value wins, an empty table for the year
                                                        // sets 1, and a missing category row changes
                                                        // nothing.
                                                        if (dt_Mindestaufenthalt.Rows.Count > 0)
                                                        {
                                                            DataRow[] dr_MaAu = dt_Mindestaufenthalt.Select("KATEGORIE_ID='" + List_Kategorien[iIndex_Kategorie].Id.ToString() + "'");
                                                            if (dr_MaAu.Length > 0)
                                                            {
                                                                int iMaUe = Convert.ToInt32(Check_NullValues(dr_MaAu[0][sFeldname], "INT"));
                                                                if (Tag_Temp.iMin > iMaUe)
                                                                {
                                                                    Tag_Temp.iMin = iMaUe;
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            Tag_Temp.iMin = 1;
                                                        }
                                                    }

                                                    //Bei einem Arrangement dann Anreisetage sperren, die nicht erlaubt sind
                                                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sArrId))
                                                    {
                                                        // Arrangement weekday rule as in V5: an open arrival
                                                        // day is blocked again when the ANKUNFT_ column for
                                                        // its weekday is false.
                                                        if (!Tag_Temp.bAn & dt_Arrangement.Rows.Count > 0)
                                                        {
                                                            switch (DateTime_Tag.DayOfWeek)
                                                            {
                                                                case DayOfWeek.Sunday:
                                                                    Tag_Temp.bAn = !Convert.ToBoolean(dt_Arrangement.Rows[0]["ANKUNFT_SONNTAG"]);
                                                                    break;
                                                                case DayOfWeek.Monday:
                                                                    Tag_Temp.bAn = !Convert.ToBoolean(dt_Arrangement.Rows[0]["ANKUNFT_MONTAG"]);
                                                                    break;
                                                                case DayOfWeek.Tuesday:
                                                                    Tag_Temp.bAn = !Convert.ToBoolean(dt_Arrangement.Rows[0]["ANKUNFT_DIENSTAG"]);
                                                                    break;
                                                                case DayOfWeek.Wednesday:
                                                                    Tag_Temp.bAn = !Convert.ToBoolean(dt_Arrangement.Rows[0]["ANKUNFT_MITTWOCH"]);
                                                                    break;
                                                                case DayOfWeek.Thursday:
                                                                    Tag_Temp.bAn = !Convert.ToBoolean(dt_Arrangement.Rows[0]["ANKUNFT_DONNERSTAG"]);
                                                                    break;
                                                                case DayOfWeek.Friday:
                                                                    Tag_Temp.bAn = !Convert.ToBoolean(dt_Arrangement.Rows[0]["ANKUNFT_FREITAG"]);
                                                                    break;
                                                                case DayOfWeek.Saturday:
                                                                    Tag_Temp.bAn = !Convert.ToBoolean(dt_Arrangement.Rows[0]["ANKUNFT_SAMSTAG"]);
                                                                    break;
                                                            }
                                                        }
                                                    }
                                                }

                                            }

                                            // As in V5, departure is released for each day that
                                            // has a category availability row, including days with
                                            // zero availability.
                                            IBE.V4.Tag Tag_Temp1 = Monat_Temp.L_T.Where(o => o.iTag == DateTime_Tag.Day).FirstOrDefault();
                                            if (Tag_Temp1 != null)
                                            {
                                                //Abreise freigeben, sofern der Abreisetag nicht gesperrt ist
                                                if (dt_AbreiseTag.Rows.Count > 0)
                                                {
                                                    DataRow[] dr_AbreiseTag = dt_AbreiseTag.Select("KATEGORIE_ID='" + List_Kategorien[iIndex_Kategorie].Id.ToString() + "'");
                                                    if (dr_AbreiseTag.Length > 0)
                                                    {
                                                        if (!Convert.ToBoolean(Check_NullValues(dr_AbreiseTag[0][sFeldname], "BOOL")))
                                                        {
                                                            Tag_Temp1.bAb = false;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    Tag_Temp1.bAb = false;
                                                }
                                            }

                                        }
                                    }

                                }
                            }
                        }
                    }
                    //Monat zur Liste hinzufügen
                    IBE_Temp.L_M.Add(Monat_Temp);
                }
            }
            catch (Exception ex)
            {
                // Logs with the hotel id and rethrows the original exception. Months already added
                // stay in IBE_Temp.L_M.
                Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion
        #endregion


        #region Jobs
        /// <summary>
        /// Ermittle alle Jobs der Art sJob
        /// </summary>
        /// <param name="sJob">Art des Jobs</param>
        /// <param name="sWhere">zusätzliche Bedingung, die an die Abfrage angehängt wird</param>
        /// <returns></returns>
        public DataTable Get_Jobs(string sJob, string sWhere = "")
        {
            try
            {
                SqlFunctions sqlFunc = new SqlFunctions();
                // sWhere is appended after a space without any change, so it must be a complete
                // SQL fragment that continues or follows the where clause, such as one starting
                // with and or order by. With the default empty string, the query returns every
                // JOBS row of that Art.
                return sqlFunc.Get_DataFromDatabase("select * from JOBS where Art='" + Check_Eingaben(sJob, true) + "' " + sWhere);
            }
            catch (Exception ex)
            {
                // Errors are logged with an empty hotel id, since this method receives none, and
                // then rethrown to the caller.
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion
    }
}
