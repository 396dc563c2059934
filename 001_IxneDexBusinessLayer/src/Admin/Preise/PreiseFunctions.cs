/*
 * Loads, edits and carries forward a hotel's availability and price calendars. The database stores
 * them as one row per category and year, with one column per day of the year (TAG001 to TAG366),
 * in the VERFUEGBARKEIT and PREISE tables. Get_Preiseliste turns those rows into a Preisliste of
 * categories, each holding availability days, person-count prices and child-level prices, and
 * through Check_Listen and the Insert_ methods writes any missing rows before returning.
 * Update_Preise writes only the days that differ from a fresh load. Update_PreiseAusfuellhilfe
 * writes one value over a weekday-filtered date range that may span years. Update_PreiseVomVorjahr
 * copies the previous year's prices into the new year's existing rows, adding an optional
 * surcharge.
 */
using System;
using System.Data;
using System.Reflection;
using System.Collections.Generic;
using System.Xml.Serialization;


using System.Linq;

namespace IxneDex.BusinessLayer.Admin.Preise
{
    /// <summary>
    /// Enthält alle Funktionen des Admincenters für die Preise
    /// </summary>
    public class PreiseFunctions
    {
        #region Konstruktor
        /// <summary>
        /// Takes no arguments and sets nothing; the class has no fields, so an instance carries no
        /// state from one call to the next.
        /// </summary>
        public PreiseFunctions()
        {                       
        }
        #endregion

        #region Schnellzugriff
        /// <summary>
        /// Einfügen eines Schellzugriffintrags
        /// </summary>
        /// <param name="sHotelId">Hotelid</param>
        /// <param name="sUser">User</param>
        /// <param name="iJahr">Jahr</param>
        /// <param name="iMonat">Monat</param>
        public void Save_Schnellzugriff(string sHotelId, string sUser, int iJahr, int iMonat, int iDropdown)
        {
            // Created before the try block so the catch block can still log through it.
            Functions myFunctions = new Functions();

            try
            {
                // Stores the entry under "Preise" and "Edit" with the year as its own argument,
                // packs month and dropdown into a query-style string, and builds both label texts
                // from month and year; for example, month 3 gives labels ending in "(3 - "
                // followed by the year and ")".
                myFunctions.Set_Schnellzugriff(sHotelId, "Preise", "Edit", iJahr.ToString(), "iMonat=" + iMonat.ToString() + "&iDropdown=" + iDropdown.ToString(), sUser, "Preise & Verfügbarkeiten (" + iMonat.ToString() + " - " + iJahr.ToString() + ")", "Prices & Availability (" + iMonat.ToString() + " - " + iJahr.ToString() + ")");
            }
            catch (Exception ex)
            {
                // Errors are only logged and not rethrown, so the caller gets no sign that the
                // entry was not saved.
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region Daten holen
        /// <summary>
        /// Holt die Preisliste zu einem Monat
        /// </summary>
        /// <param name="sHotelId">HotelId</param>
        /// <param name="sUser">User</param>
        /// <param name="iJahr">Jahr</param>
        /// <returns>Preisliste</returns>
        public Preisliste Get_Preiseliste(string sHotelId, string sUser, int iJahr, int iMonat)
        {
            #region Variablen deklarieren
            // Created outside the try block so the catch block can log through it even when a
            // later constructor or query fails.
            Functions myFunctions = new Functions();
            // The database reader and the configuration readers for currency, categories and child
            // price levels that feed the Preisliste below.
            IxneDex.Database.SqlFunctions myDatabaseFunctions = new IxneDex.Database.SqlFunctions();
            Admin.Konfiguration.AllgemeinFunctions myKonfigurationenAllgemeinFunctions = new Admin.Konfiguration.AllgemeinFunctions();
            Admin.Konfiguration.KategorieFunctions myKategorieFunctions = new Admin.Konfiguration.KategorieFunctions();
            Admin.Konfiguration.KinderpreisstufenFunctions myKinderpreisstufenFunctions = new Admin.Konfiguration.KinderpreisstufenFunctions();

            // Hold the raw VERFUEGBARKEIT and PREISE rows for the hotel and year; each row has one
            // TAG column per day of the year.
            DataTable DataTable_Verfuegbarkeit;
            DataTable DataTable_Preise;
            #endregion

            try
            {
                // Day-of-year bounds of the month, used to choose which TAG columns are read. For
                // example, month 3 gives days 60 to 90 in a non-leap year and 61 to 91 in a leap
                // year. A month outside 1 to 12 makes the DateTime constructor throw, and the
                // exception is logged and rethrown below.
                int iDayOfYear_Von = new DateTime(iJahr, iMonat, 1).DayOfYear;
                int iDayOfYear_Bis = new DateTime(iJahr, iMonat, DateTime.DaysInMonth(iJahr, iMonat)).DayOfYear;

                // For the current year, days before today are left out. In the current month the
                // range starts at today's day of year. For an earlier month the start lands after
                // the end, so the day loops below add no entries for that month.
                if (iJahr == System.DateTime.Now.Year)
                {
                    if (iMonat <= System.DateTime.Now.Month)
                    {
                        iDayOfYear_Von = System.DateTime.Now.DayOfYear;
                    }                    
                }

                #region Konfigurationen, Kategorien, Kinderpreisstufen holen
                // Currency and category list come from the configuration classes; the Preisliste
                // built next is the object that every later step fills and that the method
                // returns.
                Admin.Konfiguration.Allgemein.EnumWaehrung enumWaehrung = myKonfigurationenAllgemeinFunctions.Get_Waehrung(sHotelId);
                List<Admin.Konfiguration.Kategorie> L_Kategorien = myKategorieFunctions.Get_Kategorieliste(sHotelId, false, "");
                // iMin starts at 100 and iMax at 0 so the category loop can lower and raise them;
                // with no categories they stay at 100 and 0. The two flags come from two
                // Check_SchnittstellenAktiv calls that differ only in their second argument.
                Preisliste Preisliste_Temp = new Preisliste()
                {
                    L_P = new List<Preise>(),
                    L_Kps = myKinderpreisstufenFunctions.Get_Kinderpreisstufenliste(sHotelId),
                    enumWaehrung = enumWaehrung,
                    iJahr = iJahr,
                    iMin = 100,
                    iMax = 0,
                    bSchnittstelleAktiv = myFunctions.Check_SchnittstellenAktiv(sHotelId, false, false),
                    bNurVerfuegbarkeitenSperren = myFunctions.Check_SchnittstellenAktiv(sHotelId, true, false)
                };


                // A null category list leaves L_P empty, so every database row read below finds no
                // category and is skipped.
                if (L_Kategorien != null)
                {
                    foreach (IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie Kategorie in L_Kategorien)
                    {
                        // Each category starts with empty lists and an iMin of 1, while iStd, iMax
                        // and enumPreisArt come from the category. The lists are filled from the
                        // rows read below and topped up by Check_Listen.
                        Preise Preise_Temp = new Preise()
                        {
                            L_V = new List<Verfuegbarkeit>(),
                            L_P = new List<Person>(),
                            L_Kps = new List<Kinderpreisstufe>(),
                            sHotelId = Kategorie.sHotelId,
                            KId = Kategorie.Id,
                            sBez = Kategorie.sBezDe,
                            iMin = 1,
                            iStd = Kategorie.iStd,
                            iMax = Kategorie.iMax,
                            enumPreisArt = Kategorie.enumPreisArt
                        };

                        // Categories are added before any rows are read, so a row whose
                        // KATEGORIE_ID matches none of them is ignored later.
                        Preisliste_Temp.L_P.Add(Preise_Temp);

                        // Every entry has iMin 1, so the list's iMin becomes 1 once one category
                        // exists. iMax ends as the largest category iMax; for example, categories
                        // with 2 and 4 give 4.
                        if (Preise_Temp.iMin < Preisliste_Temp.iMin)
                        {
                            Preisliste_Temp.iMin = Preise_Temp.iMin;
                        }

                        if (Preise_Temp.iMax > Preisliste_Temp.iMax)
                        {
                            Preisliste_Temp.iMax = Preise_Temp.iMax;
                        }
                    }
                }
                #endregion

                #region Verfuegbarkeiten holen
                // Reads every availability row of the hotel and year, most recently changed first.
                // The hotel id is passed through Check_Eingaben before it is placed in the SQL
                // text.
                DataTable_Verfuegbarkeit = myDatabaseFunctions.Get_DataFromDatabase("select * from VERFUEGBARKEIT where HOTEL_ID='" + myFunctions.Check_Eingaben(sHotelId, true, -1) + "' and JAHR='" + iJahr.ToString() + "' order by GEAENDERT_DATUM desc");

                // A null result skips this block, so no category has availability days and
                // Check_Listen later decides whether to insert a row.
                if (DataTable_Verfuegbarkeit != null)
                {
                    for (int i = 0; i < DataTable_Verfuegbarkeit.Rows.Count; i++)
                    {
                        #region Regel holen
                        // Finds the category entry for the row by comparing KId with the row's
                        // KATEGORIE_ID, read through Check_NullValues with "GUID" and cast to
                        // Guid.
                        Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == (System.Guid)myFunctions.Check_NullValues(DataTable_Verfuegbarkeit.Rows[i]["KATEGORIE_ID"], "GUID"));

                        // A row for a category that is not in the list is skipped.
                        if (Preise_Temp != null)
                        {
                            // Only the first row per category that yields days is used. Because
                            // rows arrive newest first, this is the most recently changed row, and
                            // its ID becomes the entry's Id, which Update_Preise later uses as the
                            // update key.
                            if (Preise_Temp.L_V == null || Preise_Temp.L_V.Count <= 0)
                            {
                                Preise_Temp.Id = (System.Guid)myFunctions.Check_NullValues(DataTable_Verfuegbarkeit.Rows[i]["ID"], "GUID");

                                #region DaysOfYear holen
                                // Walks the day range and reads the matching column; for example,
                                // day 7 pads to "TAG007" and day 123 stays "TAG123".
                                for (int DayOfYear = iDayOfYear_Von; DayOfYear <= iDayOfYear_Bis; DayOfYear++)
                                {
                                    string sTag = "TAG" + DayOfYear.ToString().PadLeft(3, '0');
                                    // The date is rebuilt from the row's own JAHR plus the day
                                    // offset. For example, day 60 gives March 1 in a non-leap year
                                    // and February 29 in a leap year.
                                    DateTime dDatum = new DateTime(System.Convert.ToInt32(myFunctions.Check_NullValues(DataTable_Verfuegbarkeit.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(DayOfYear - 1);
                                    int iAnz = System.Convert.ToInt32(myFunctions.Check_NullValues(DataTable_Verfuegbarkeit.Rows[i][sTag], "INT"));

                                    // Keeps only dates in the requested year. Here the month
                                    // bounds already stay inside the year; in the yearly overload
                                    // this test drops day 366 of a non-leap year.
                                    if (dDatum.Year == iJahr)
                                    {
                                        Verfuegbarkeit Verfuegbarkeit_Temp = new Verfuegbarkeit()
                                        {
                                            Datum = dDatum,
                                            iAnz = iAnz
                                        };

                                        Preise_Temp.L_V.Add(Verfuegbarkeit_Temp);
                                    }
                                }
                                #endregion
                            }
                        }
                        #endregion
                    }
                }
                #endregion

                #region Preise holen
                // Reads every price row of the hotel and year, most recently changed first, so the
                // first row seen for each key is the newest one.
                DataTable_Preise = myDatabaseFunctions.Get_DataFromDatabase("select * from PREISE where HOTEL_ID='" + myFunctions.Check_Eingaben(sHotelId, true, -1) + "' and JAHR='" + iJahr.ToString() + "' order by GEAENDERT_DATUM desc");

                if (DataTable_Preise != null)
                {
                    for (int i = 0; i < DataTable_Preise.Rows.Count; i++)
                    {
                        #region Regel holen
                        Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == (System.Guid)myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["KATEGORIE_ID"], "GUID"));

                        // Rows without a matching category or with a null PREISTYP are skipped
                        // entirely.
                        if (Preise_Temp != null && DataTable_Preise.Rows[i]["PREISTYP"] != System.DBNull.Value)
                        {
                            #region Person holen
                            // PREISTYP 0 takes the person-count path; any other non-null value is
                            // treated as a child price level in the else branch.
                            if (System.Convert.ToInt32(myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["PREISTYP"], "INT")) == 0)
                            {
                                // A row is taken when the category's enumPreisArt is 0 and
                                // PERSONENANZAHL lies between the entry's iMin (1) and iMax, or
                                // when the category is ProZimmer and PERSONENANZAHL is -1. For
                                // example, with iMax 3 a type-0 category accepts counts 1 to 3 and
                                // drops 0, 4 and -1.
                                if (((int)Preise_Temp.enumPreisArt == 0 && System.Convert.ToInt32(myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["PERSONENANZAHL"], "INT").ToString()) >= Preise_Temp.iMin && System.Convert.ToInt32(myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["PERSONENANZAHL"], "INT").ToString()) <= Preise_Temp.iMax) ||
                                    (Preise_Temp.enumPreisArt == IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProZimmer && System.Convert.ToInt32(myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["PERSONENANZAHL"], "INT").ToString()) == -1))
                                {
                                    // If a Person with this count already exists, a newer row was
                                    // taken first, so older rows for the same count are not read.
                                    Person Person_Temp = Preise_Temp.L_P.FirstOrDefault(x => x.iAnz == System.Convert.ToInt32(myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["PERSONENANZAHL"], "INT").ToString()));

                                    if (Person_Temp == null)
                                    {
                                        // The Person takes the row's ID, which Update_Preise later
                                        // uses to address exactly this row.
                                        Person_Temp = new Person()
                                        {
                                            Id = (System.Guid)myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["ID"], "GUID"),
                                            sHotelId = myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                                            iAnz = System.Convert.ToInt32(myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["PERSONENANZAHL"], "INT").ToString()),
                                            L_PD = new List<PreisDatum>()
                                        };

                                        #region DaysOfYear holen
                                        // Same day range as the availability loop, so prices and
                                        // availability cover the same dates.
                                        for (int DayOfYear = iDayOfYear_Von; DayOfYear <= iDayOfYear_Bis; DayOfYear++)
                                        {
                                            string sTag = "TAG" + DayOfYear.ToString().PadLeft(3, '0');
                                            DateTime dDatum = new DateTime(System.Convert.ToInt32(myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(DayOfYear - 1);
                                            // The TAG value is read as a double through
                                            // Check_NullValues with "DOUBLE".
                                            double dPreis = System.Convert.ToDouble(myFunctions.Check_NullValues(DataTable_Preise.Rows[i][sTag], "DOUBLE"));

                                            if (dDatum.Year == iJahr)
                                            {
                                                PreisDatum PreisDatum_Temp = new PreisDatum()
                                                {
                                                    Datum = dDatum,
                                                    dPreis = dPreis
                                                };

                                                Person_Temp.L_PD.Add(PreisDatum_Temp);
                                            }
                                        }
                                        #endregion

                                        // The Person is added only after its days are filled;
                                        // Check_Listen adds entries for counts that are still
                                        // missing.
                                        Preise_Temp.L_P.Add(Person_Temp);
                                    }
                                }
                            }
                            #endregion
                            #region Kinderpreisstufe holen
                            else if (Preisliste_Temp.L_Kps != null)
                            {
                                // Looks up the configured child level whose Id equals the row's
                                // KINDERPREISSTUFE_ID; a row whose level is no longer configured
                                // is ignored.
                                Admin.Konfiguration.Kinderpreisstufen Kinderpreisstufen_Liste = Preisliste_Temp.L_Kps.FirstOrDefault(x => x.Id == (System.Guid)myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["KINDERPREISSTUFE_ID"], "GUID"));

                                if (Kinderpreisstufen_Liste != null)
                                {
                                    // The entry's KId holds the configured level's Id, so each
                                    // level appears at most once per category and comes from its
                                    // newest row.
                                    Kinderpreisstufe Kinderpreisstufe_Temp = Preise_Temp.L_Kps.FirstOrDefault(x => x.KId == Kinderpreisstufen_Liste.Id);

                                    if (Kinderpreisstufe_Temp == null)
                                    {
                                        // iVon and iBis are copied from the configuration rather
                                        // than the row, and iVon later sets the sort order of the
                                        // child levels.
                                        Kinderpreisstufe_Temp = new Kinderpreisstufe()
                                        {
                                            Id = (System.Guid)myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["ID"], "GUID"),
                                            sHotelId = myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                                            KId = Kinderpreisstufen_Liste.Id,
                                            iVon = Kinderpreisstufen_Liste.iVon,
                                            iBis = Kinderpreisstufen_Liste.iBis,
                                            L_PD = new List<PreisDatum>()
                                        };

                                        #region DaysOfYear holen
                                        // Fills the child level's prices for the same day range
                                        // and with the same year test as the person prices.
                                        for (int DayOfYear = iDayOfYear_Von; DayOfYear <= iDayOfYear_Bis; DayOfYear++)
                                        {
                                            string sTag = "TAG" + DayOfYear.ToString().PadLeft(3, '0');
                                            DateTime dDatum = new DateTime(System.Convert.ToInt32(myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(DayOfYear - 1);
                                            double dPreis = System.Convert.ToDouble(myFunctions.Check_NullValues(DataTable_Preise.Rows[i][sTag], "DOUBLE"));

                                            if (dDatum.Year == iJahr)
                                            {
                                                PreisDatum PreisDatum_Temp = new PreisDatum()
                                                {
                                                    Datum = dDatum,
                                                    dPreis = dPreis
                                                };

                                                Kinderpreisstufe_Temp.L_PD.Add(PreisDatum_Temp);
                                            }
                                        }
                                        #endregion

                                        // Levels that are configured but missing for this category
                                        // are added later by Check_Listen.
                                        Preise_Temp.L_Kps.Add(Kinderpreisstufe_Temp);
                                    }
                                }
                            }
                            #endregion
                        }
                        #endregion
                    }
                }
                #endregion

                // Runs after all rows are read, so it creates only what is still missing: a Person
                // for each count from iMin to iMax or one -1 entry, each configured child level,
                // and an availability row when none was found. Each of these is written to the
                // database as well as to the list.
                Check_Listen(ref Preisliste_Temp, Preisliste_Temp.L_Kps, sHotelId, sUser);

                #region Listen sortieren
                if (Preisliste_Temp.L_P != null)
                {
                    for (int i = 0; i < Preisliste_Temp.L_P.Count; i++)
                    {
                        // Check_Listen appends new entries at the end, so every list is sorted
                        // here. Availability is sorted by date, persons by count (a -1 entry comes
                        // first), child levels by iVon, and each price list by date.
                        Preisliste_Temp.L_P[i].L_V = Preisliste_Temp.L_P[i].L_V.OrderBy(o => o.Datum).ToList();
                        Preisliste_Temp.L_P[i].L_P = Preisliste_Temp.L_P[i].L_P.OrderBy(o => o.iAnz).ToList();
                        Preisliste_Temp.L_P[i].L_Kps = Preisliste_Temp.L_P[i].L_Kps.OrderBy(o => o.iVon).ToList();

                        if (Preisliste_Temp.L_P[i].L_P != null)
                        {
                            for (int j = 0; j < Preisliste_Temp.L_P[i].L_P.Count; j++)
                            {
                                // Each Person's prices are sorted by date so that the days line up
                                // with the availability days of the same category.
                                Preisliste_Temp.L_P[i].L_P[j].L_PD = Preisliste_Temp.L_P[i].L_P[j].L_PD.OrderBy(o => o.Datum).ToList();
                            }
                        }

                        if (Preisliste_Temp.L_P[i].L_Kps != null)
                        {
                            for (int j = 0; j < Preisliste_Temp.L_P[i].L_Kps.Count; j++)
                            {
                                // Child-level prices are sorted by date in the same way.
                                Preisliste_Temp.L_P[i].L_Kps[j].L_PD = Preisliste_Temp.L_P[i].L_Kps[j].L_PD.OrderBy(o => o.Datum).ToList();
                            }
                        }
                    }
                }
                #endregion

                return Preisliste_Temp;
            }
            catch (Exception ex)
            {
                // Logs and rethrows, so callers such as Update_Preise see the failure in their own
                // catch blocks.
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Holt die Preisliste zu einem Jahr
        /// </summary>
        /// <param name="sHotelId">HotelId</param>
        /// <param name="sUser">User</param>
        /// <param name="iJahr">Jahr</param>
        /// <returns>Preisliste</returns>
        public Preisliste Get_Preiseliste(string sHotelId, string sUser, int iJahr)
        {
            #region Variablen deklarieren
            Functions myFunctions = new Functions();
            IxneDex.Database.SqlFunctions myDatabaseFunctions = new IxneDex.Database.SqlFunctions();
            Admin.Konfiguration.AllgemeinFunctions myKonfigurationenAllgemeinFunctions = new Admin.Konfiguration.AllgemeinFunctions();
            Admin.Konfiguration.KategorieFunctions myKategorieFunctions = new Admin.Konfiguration.KategorieFunctions();
            Admin.Konfiguration.KinderpreisstufenFunctions myKinderpreisstufenFunctions = new Admin.Konfiguration.KinderpreisstufenFunctions();

            DataTable DataTable_Verfuegbarkeit;
            DataTable DataTable_Preise;
            // Starts at day 1, so past and future years are loaded in full.
            int iDayOfYear_Von = 1;
            #endregion

            try
            {
                // For the current year only today and later days are loaded; for example, on day
                // 100 the range is day 100 to the end of the year.
                if (iJahr == System.DateTime.Now.Year)
                {
                    iDayOfYear_Von = System.DateTime.Now.DayOfYear;
                }

                #region Konfigurationen, Kategorien, Kinderpreisstufen holen
                // Same setup as the monthly overload, except that the two interface flags are not
                // assigned here.
                Admin.Konfiguration.Allgemein.EnumWaehrung enumWaehrung = myKonfigurationenAllgemeinFunctions.Get_Waehrung(sHotelId);
                List<Admin.Konfiguration.Kategorie> L_Kategorien = myKategorieFunctions.Get_Kategorieliste(sHotelId, false, "");
                Preisliste Preisliste_Temp = new Preisliste()
                {
                    L_P = new List<Preise>(),
                    L_Kps = myKinderpreisstufenFunctions.Get_Kinderpreisstufenliste(sHotelId),
                    enumWaehrung = enumWaehrung,
                    iJahr = iJahr,
                    iMin = 100,
                    iMax = 0
                };


                // A null category list leaves L_P empty, and every row read below is skipped.
                if (L_Kategorien != null)
                {
                    foreach (IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie Kategorie in L_Kategorien)
                    {
                        // Each category starts with empty lists and iMin 1, just as in the monthly
                        // overload, so both overloads build entries of the same shape.
                        Preise Preise_Temp = new Preise()
                        {
                            L_V = new List<Verfuegbarkeit>(),
                            L_P = new List<Person>(),
                            L_Kps = new List<Kinderpreisstufe>(),
                            sHotelId = Kategorie.sHotelId,
                            KId = Kategorie.Id,
                            sBez = Kategorie.sBezDe,
                            iMin = 1,
                            iStd = Kategorie.iStd,
                            iMax = Kategorie.iMax,
                            enumPreisArt = Kategorie.enumPreisArt
                        };

                        Preisliste_Temp.L_P.Add(Preise_Temp);

                        // The list's iMin becomes 1 once one category exists, and iMax becomes the
                        // largest category iMax.
                        if (Preise_Temp.iMin < Preisliste_Temp.iMin)
                        {
                            Preisliste_Temp.iMin = Preise_Temp.iMin;
                        }

                        if (Preise_Temp.iMax > Preisliste_Temp.iMax)
                        {
                            Preisliste_Temp.iMax = Preise_Temp.iMax;
                        }
                    }
                }
                #endregion

                #region Verfuegbarkeiten holen
                // Reads all availability rows of the hotel and year, newest change first.
                DataTable_Verfuegbarkeit = myDatabaseFunctions.Get_DataFromDatabase("select * from VERFUEGBARKEIT where HOTEL_ID='" + myFunctions.Check_Eingaben(sHotelId, true, -1) + "' and JAHR='" + iJahr.ToString() + "' order by GEAENDERT_DATUM desc");

                if (DataTable_Verfuegbarkeit != null)
                {
                    for (int i = 0; i < DataTable_Verfuegbarkeit.Rows.Count; i++)
                    {
                        #region Regel holen
                        // Matches the row to a category by KATEGORIE_ID; rows of unknown
                        // categories are skipped.
                        Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == (System.Guid)myFunctions.Check_NullValues(DataTable_Verfuegbarkeit.Rows[i]["KATEGORIE_ID"], "GUID"));

                        if (Preise_Temp != null)
                        {
                            // L_V was created for every entry above, so only the count is tested.
                            // The first row, which is the newest, supplies the Id and the days.
                            if (Preise_Temp.L_V.Count == 0)
                            {
                                Preise_Temp.Id = (System.Guid)myFunctions.Check_NullValues(DataTable_Verfuegbarkeit.Rows[i]["ID"], "GUID");

                                #region DaysOfYear holen
                                // Runs up to 366 in every year. In a non-leap year, day 366 maps
                                // to January 1 of the next year and the year test below drops it.
                                for (int DayOfYear = iDayOfYear_Von; DayOfYear <= 366; DayOfYear++)
                                {
                                    string sTag = "TAG" + DayOfYear.ToString().PadLeft(3, '0');
                                    // The date comes from the row's JAHR plus the day offset; for
                                    // example, day 1 is January 1 and day 365 is December 31 in a
                                    // non-leap year.
                                    DateTime dDatum = new DateTime(System.Convert.ToInt32(myFunctions.Check_NullValues(DataTable_Verfuegbarkeit.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(DayOfYear - 1);
                                    int iAnz = System.Convert.ToInt32(myFunctions.Check_NullValues(DataTable_Verfuegbarkeit.Rows[i][sTag], "INT"));

                                    // Drops the extra day 366 of non-leap years so that L_V holds
                                    // only real dates of iJahr.
                                    if (dDatum.Year == iJahr)
                                    {
                                        Verfuegbarkeit Verfuegbarkeit_Temp = new Verfuegbarkeit()
                                        {
                                            Datum = dDatum,
                                            iAnz = iAnz
                                        };

                                        Preise_Temp.L_V.Add(Verfuegbarkeit_Temp);
                                    }
                                }
                                #endregion
                            }
                        }
                        #endregion
                    }
                }
                #endregion

                #region Preise holen
                // Reads all price rows of the hotel and year, newest change first, so the first
                // row per count or child level wins.
                DataTable_Preise = myDatabaseFunctions.Get_DataFromDatabase("select * from PREISE where HOTEL_ID='" + myFunctions.Check_Eingaben(sHotelId, true, -1) + "' and JAHR='" + iJahr.ToString() + "' order by GEAENDERT_DATUM desc");

                if (DataTable_Preise != null)
                {
                    for (int i = 0; i < DataTable_Preise.Rows.Count; i++)
                    {
                        #region Regel holen
                        Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == (System.Guid)myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["KATEGORIE_ID"], "GUID"));

                        // Rows without a category match or without PREISTYP are skipped.
                        if (Preise_Temp != null && DataTable_Preise.Rows[i]["PREISTYP"] != System.DBNull.Value)
                        {
                            #region Person holen
                            // PREISTYP 0 means person-count prices; any other value goes to the
                            // child-level branch.
                            if (System.Convert.ToInt32(myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["PREISTYP"], "INT")) == 0)
                            {
                                // Accepts the same counts as the monthly overload: iMin to iMax
                                // for enumPreisArt 0, and only -1 for ProZimmer.
                                if (((int)Preise_Temp.enumPreisArt == 0 && System.Convert.ToInt32(myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["PERSONENANZAHL"], "INT").ToString()) >= Preise_Temp.iMin && System.Convert.ToInt32(myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["PERSONENANZAHL"], "INT").ToString()) <= Preise_Temp.iMax) ||
                                    (Preise_Temp.enumPreisArt == IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProZimmer && System.Convert.ToInt32(myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["PERSONENANZAHL"], "INT").ToString()) == -1))
                                {
                                    // An existing Person with this count means a newer row has
                                    // already been read.
                                    Person Person_Temp = Preise_Temp.L_P.FirstOrDefault(x => x.iAnz == System.Convert.ToInt32(myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["PERSONENANZAHL"], "INT").ToString()));

                                    if (Person_Temp == null)
                                    {
                                        // The row ID is kept as the Person's Id so that
                                        // Update_Preise can update exactly this row.
                                        Person_Temp = new Person()
                                        {
                                            Id = (System.Guid)myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["ID"], "GUID"),
                                            sHotelId = myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                                            iAnz = System.Convert.ToInt32(myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["PERSONENANZAHL"], "INT").ToString()),
                                            L_PD = new List<PreisDatum>()
                                        };

                                        #region DaysOfYear holen
                                        // Reads from the start day up to 366; the year test
                                        // removes the overflow day in non-leap years.
                                        for (int DayOfYear = iDayOfYear_Von; DayOfYear <= 366; DayOfYear++)
                                        {
                                            string sTag = "TAG" + DayOfYear.ToString().PadLeft(3, '0');
                                            DateTime dDatum = new DateTime(System.Convert.ToInt32(myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(DayOfYear - 1);
                                            double dPreis = System.Convert.ToDouble(myFunctions.Check_NullValues(DataTable_Preise.Rows[i][sTag], "DOUBLE"));

                                            if (dDatum.Year == iJahr)
                                            {
                                                PreisDatum PreisDatum_Temp = new PreisDatum()
                                                {
                                                    Datum = dDatum,
                                                    dPreis = dPreis
                                                };

                                                Person_Temp.L_PD.Add(PreisDatum_Temp);
                                            }
                                        }
                                        #endregion

                                        // Counts that are still missing are inserted by
                                        // Check_Listen.
                                        Preise_Temp.L_P.Add(Person_Temp);
                                    }
                                }
                            }
                            #endregion
                            #region Kinderpreisstufe holen
                            else if (Preisliste_Temp.L_Kps != null)
                            {
                                // Only child levels still present in the configuration are read.
                                Admin.Konfiguration.Kinderpreisstufen Kinderpreisstufen_Liste = Preisliste_Temp.L_Kps.FirstOrDefault(x => x.Id == (System.Guid)myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["KINDERPREISSTUFE_ID"], "GUID"));

                                if (Kinderpreisstufen_Liste != null)
                                {
                                    // One entry per configured level and category, taken from the
                                    // newest row.
                                    Kinderpreisstufe Kinderpreisstufe_Temp = Preise_Temp.L_Kps.FirstOrDefault(x => x.KId == Kinderpreisstufen_Liste.Id);

                                    if (Kinderpreisstufe_Temp == null)
                                    {
                                        // iVon and iBis come from the configured level and later
                                        // decide the order of the child levels.
                                        Kinderpreisstufe_Temp = new Kinderpreisstufe()
                                        {
                                            Id = (System.Guid)myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["ID"], "GUID"),
                                            sHotelId = myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                                            KId = Kinderpreisstufen_Liste.Id,
                                            iVon = Kinderpreisstufen_Liste.iVon,
                                            iBis = Kinderpreisstufen_Liste.iBis,
                                            L_PD = new List<PreisDatum>()
                                        };

                                        #region DaysOfYear holen
                                        // Same day walk and year filter as the person prices.
                                        for (int DayOfYear = iDayOfYear_Von; DayOfYear <= 366; DayOfYear++)
                                        {
                                            string sTag = "TAG" + DayOfYear.ToString().PadLeft(3, '0');
                                            DateTime dDatum = new DateTime(System.Convert.ToInt32(myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(DayOfYear - 1);
                                            double dPreis = System.Convert.ToDouble(myFunctions.Check_NullValues(DataTable_Preise.Rows[i][sTag], "DOUBLE"));

                                            if (dDatum.Year == iJahr)
                                            {
                                                PreisDatum PreisDatum_Temp = new PreisDatum()
                                                {
                                                    Datum = dDatum,
                                                    dPreis = dPreis
                                                };

                                                Kinderpreisstufe_Temp.L_PD.Add(PreisDatum_Temp);
                                            }
                                        }
                                        #endregion

                                        // Levels that are missing are created by Check_Listen.
                                        Preise_Temp.L_Kps.Add(Kinderpreisstufe_Temp);
                                    }
                                }
                            }
                            #endregion
                        }
                        #endregion
                    }
                }
                #endregion

                // In-memory entries that Check_Listen inserts start on the same day as the loaded
                // ones, because the Insert_ methods also begin at today for the current year.
                Check_Listen(ref Preisliste_Temp, Preisliste_Temp.L_Kps, sHotelId, sUser);

                #region Listen sortieren
                if (Preisliste_Temp.L_P != null)
                {
                    for (int i = 0; i < Preisliste_Temp.L_P.Count; i++)
                    {
                        // Sorting is needed because Check_Listen appends entries at the end;
                        // persons are sorted by count and child levels by iVon.
                        Preisliste_Temp.L_P[i].L_V = Preisliste_Temp.L_P[i].L_V.OrderBy(o => o.Datum).ToList();
                        Preisliste_Temp.L_P[i].L_P = Preisliste_Temp.L_P[i].L_P.OrderBy(o => o.iAnz).ToList();
                        Preisliste_Temp.L_P[i].L_Kps = Preisliste_Temp.L_P[i].L_Kps.OrderBy(o => o.iVon).ToList();

                        if (Preisliste_Temp.L_P[i].L_P != null)
                        {
                            for (int j = 0; j < Preisliste_Temp.L_P[i].L_P.Count; j++)
                            {
                                // Prices of each Person are sorted by date.
                                Preisliste_Temp.L_P[i].L_P[j].L_PD = Preisliste_Temp.L_P[i].L_P[j].L_PD.OrderBy(o => o.Datum).ToList();
                            }
                        }

                        if (Preisliste_Temp.L_P[i].L_Kps != null)
                        {
                            for (int j = 0; j < Preisliste_Temp.L_P[i].L_Kps.Count; j++)
                            {
                                // Prices of each child level are sorted by date.
                                Preisliste_Temp.L_P[i].L_Kps[j].L_PD = Preisliste_Temp.L_P[i].L_Kps[j].L_PD.OrderBy(o => o.Datum).ToList();
                            }
                        }
                    }
                }
                #endregion

                return Preisliste_Temp;
            }
            catch (Exception ex)
            {
                // Logs and rethrows, so Update_Preise and Update_PreiseAusfuellhilfe can report
                // the failure.
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion

        #region Daten speichern
        /// <summary>
        /// Update der Preise
        /// </summary>
        /// <param name="Preisliste_Temp">Preisliste</param>
        /// <param name="sHotelId">HotelId</param>
        /// <param name="sUser">User</param>
        /// <returns>True/false</returns>
        public bool Update_Preise(Preisliste Preisliste_Temp, string sHotelId, string sUser)
        {
            #region Variablen deklarieren
            Functions myFunctions = new Functions();
            IxneDex.Database.SqlFunctions myDatabaseFunctions = new IxneDex.Database.SqlFunctions();
            Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRSFunctions myHRSFunctions = new Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRSFunctions();

            // Set by any failing section. Each section has its own try block, so a failure in one
            // part still lets the remaining parts and categories be written.
            bool bError = false;

            // A fresh load of the same year, used as the baseline for finding changed days.
            Preisliste Preisliste_Datenbank;
            // Collects, per category, the day numbers of changed availability; an entry is created
            // the first time a category has changes.
            List<AenderungenHrs> L_AenderungenHrs = new List<AenderungenHrs>();
            #endregion                        

            try
            {
                // A null list skips all work, and the method still returns true.
                if (Preisliste_Temp != null)
                {
                    #region Preisliste_Datenbank holen
                    // Loaded for the list's own iJahr; this call can itself insert missing rows
                    // through Check_Listen before the comparison starts.
                    Preisliste_Datenbank = Get_Preiseliste(sHotelId, sUser, Preisliste_Temp.iJahr);
                    #endregion

                    if (Preisliste_Temp.L_P != null)
                    {
                        int iListPreise;

                        // Categories are paired with Preisliste_Datenbank by index, not by KId, so
                        // the edited list must hold the categories in the same order as a fresh
                        // load. The same holds for persons and child levels below.
                        for (iListPreise = 0; iListPreise < Preisliste_Temp.L_P.Count; iListPreise++)
                        {
                            #region Änderungen
                            if (Preisliste_Temp.L_P[iListPreise].L_V != null)
                            {
                                // Keeps only edited days for which the stored list has the same
                                // date with a different iAnz. For example, stored 5 and edited 3
                                // keeps the day, while 5 and 5 drops it. Days missing from the
                                // stored list, such as days before today in the current year, are
                                // dropped too. The filtered list replaces the caller's list in
                                // place.
                                Preisliste_Temp.L_P[iListPreise].L_V = Preisliste_Temp.L_P[iListPreise].L_V.Where(x => Preisliste_Datenbank.L_P[iListPreise].L_V.Any(o => o.iAnz != x.iAnz && o.Datum.Date == x.Datum.Date)).ToList();
                            }
                            #endregion

                            #region Verfuegbarkeiten
                            try
                            {
                                // With no changed days no statement is sent for this category's
                                // availability.
                                if (Preisliste_Temp.L_P[iListPreise].L_V != null && Preisliste_Temp.L_P[iListPreise].L_V.Count > 0)
                                {
                                    // One change entry per category, looked up by KId.
                                    AenderungenHrs AenderungenHrs_Temp = L_AenderungenHrs.FirstOrDefault(o => o.KategorieId == Preisliste_Temp.L_P[iListPreise].KId);

                                    if (AenderungenHrs_Temp == null)
                                    {
                                        AenderungenHrs_Temp = new AenderungenHrs()
                                        {
                                            List_Tage = new List<int>(),
                                            KategorieId = Preisliste_Temp.L_P[iListPreise].KId
                                        };

                                        L_AenderungenHrs.Add(AenderungenHrs_Temp);
                                    }

                                    // Builds one UPDATE that sets a TAG column for each changed
                                    // day; for example, a change to 3 on day 45 adds TAG045='3'
                                    // followed by a comma, which the audit columns appended after
                                    // the loop complete.
                                    string sSql = "update VERFUEGBARKEIT set ";
                                    for (int i = 0; i < Preisliste_Temp.L_P[iListPreise].L_V.Count; i++)
                                    {
                                        int iDayOfYear = Preisliste_Temp.L_P[iListPreise].L_V[i].Datum.DayOfYear;
                                        string sTag = "TAG" + iDayOfYear.ToString().PadLeft(3, '0');

                                        sSql = sSql + sTag + "='" + Preisliste_Temp.L_P[iListPreise].L_V[i].iAnz.ToString() + "', ";
                                        // Records the changed day number for this category.
                                        AenderungenHrs_Temp.List_Tage.Add(iDayOfYear);
                                    }

                                    // The row is addressed by the entry's Id, which
                                    // Get_Preiseliste took from the newest availability row or
                                    // which Insert_Verfuegbarkeiten created, and by the hotel id.
                                    sSql = sSql + " GEAENDERT_VON='" + myFunctions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + System.DateTime.Now.ToString() + "' where ID='" + Preisliste_Temp.L_P[iListPreise].Id + "' and HOTEL_ID='" + myFunctions.Check_Eingaben(sHotelId, true, -1) + "'";

                                    myDatabaseFunctions.Save_DataToDatabase(sSql, false);
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure is logged and marked, and the loop goes on with the
                                // person prices and the other categories.
                                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                bError = true;
                            }
                            #endregion

                            #region Personen
                            try
                            {
                                if (Preisliste_Temp.L_P[iListPreise].L_P != null)
                                {
                                    for (int iListPerson = 0; iListPerson < Preisliste_Temp.L_P[iListPreise].L_P.Count; iListPerson++)
                                    {
                                        #region Änderungen
                                        if (Preisliste_Temp.L_P[iListPreise].L_P[iListPerson].L_PD != null)
                                        {
                                            // Keeps only days whose price differs from the stored
                                            // price for the same date; the comparison is exact, so
                                            // 89.5 against 89.5 is dropped.
                                            Preisliste_Temp.L_P[iListPreise].L_P[iListPerson].L_PD = Preisliste_Temp.L_P[iListPreise].L_P[iListPerson].L_PD.Where(x => Preisliste_Datenbank.L_P[iListPreise].L_P[iListPerson].L_PD.Any(o => o.dPreis != x.dPreis && o.Datum.Date == x.Datum.Date)).ToList();
                                        }
                                        #endregion

                                        // A Person without changed days produces no statement.
                                        if (Preisliste_Temp.L_P[iListPreise].L_P[iListPerson].L_PD != null && Preisliste_Temp.L_P[iListPreise].L_P[iListPerson].L_PD.Count > 0)
                                        {
                                            string sSql = "update PREISE set ";
                                            for (int i = 0; i < Preisliste_Temp.L_P[iListPreise].L_P[iListPerson].L_PD.Count; i++)
                                            {
                                                int iDayOfYear = Preisliste_Temp.L_P[iListPreise].L_P[iListPerson].L_PD[i].Datum.DayOfYear;
                                                string sTag = "TAG" + iDayOfYear.ToString().PadLeft(3, '0');

                                                // The double is turned into text with the current
                                                // culture, and a comma becomes a point for the SQL
                                                // text; for example, 89,5 becomes 89.5.
                                                sSql = sSql + sTag + "='" + Preisliste_Temp.L_P[iListPreise].L_P[iListPerson].L_PD[i].dPreis.ToString().Replace(",", ".") + "', ";
                                            }

                                            // Addresses the PREISE row by the Person's Id, which
                                            // Get_Preiseliste took from the row ID or
                                            // Insert_Preise created.
                                            sSql = sSql + " GEAENDERT_VON='" + myFunctions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + System.DateTime.Now.ToString() + "' where ID='" + Preisliste_Temp.L_P[iListPreise].L_P[iListPerson].Id + "' and HOTEL_ID='" + myFunctions.Check_Eingaben(sHotelId, true, -1) + "'";

                                            myDatabaseFunctions.Save_DataToDatabase(sSql, false);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Logged and marked; the child levels of the same category are
                                // still processed.
                                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                bError = true;
                            }
                            #endregion

                            #region Kinderpreisstufen
                            try
                            {
                                if (Preisliste_Temp.L_P[iListPreise].L_Kps != null)
                                {
                                    for (int iListKinderpreisstufe = 0; iListKinderpreisstufe < Preisliste_Temp.L_P[iListPreise].L_Kps.Count; iListKinderpreisstufe++)
                                    {
                                        #region Änderungen
                                        if (Preisliste_Temp.L_P[iListPreise].L_Kps[iListKinderpreisstufe].L_PD != null)
                                        {
                                            // Pairs child levels by index with the stored list, so
                                            // their order must match the fresh load, which is
                                            // sorted by iVon.
                                            Preisliste_Temp.L_P[iListPreise].L_Kps[iListKinderpreisstufe].L_PD = Preisliste_Temp.L_P[iListPreise].L_Kps[iListKinderpreisstufe].L_PD.Where(x => Preisliste_Datenbank.L_P[iListPreise].L_Kps[iListKinderpreisstufe].L_PD.Any(o => o.dPreis != x.dPreis && o.Datum.Date == x.Datum.Date)).ToList();
                                        }
                                        #endregion

                                        if (Preisliste_Temp.L_P[iListPreise].L_Kps[iListKinderpreisstufe].L_PD != null && Preisliste_Temp.L_P[iListPreise].L_Kps[iListKinderpreisstufe].L_PD.Count > 0)
                                        {
                                            string sSql = "update PREISE set ";
                                            for (int i = 0; i < Preisliste_Temp.L_P[iListPreise].L_Kps[iListKinderpreisstufe].L_PD.Count; i++)
                                            {
                                                int iDayOfYear = Preisliste_Temp.L_P[iListPreise].L_Kps[iListKinderpreisstufe].L_PD[i].Datum.DayOfYear;
                                                string sTag = "TAG" + iDayOfYear.ToString().PadLeft(3, '0');

                                                // The same decimal-point conversion as for person
                                                // prices.
                                                sSql = sSql + sTag + "='" + Preisliste_Temp.L_P[iListPreise].L_Kps[iListKinderpreisstufe].L_PD[i].dPreis.ToString().Replace(",", ".") + "', ";
                                            }

                                            // Uses the child entry's Id, the PREISE row id, not
                                            // its KId, which is the configured level's id.
                                            sSql = sSql + " GEAENDERT_VON='" + myFunctions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + System.DateTime.Now.ToString() + "' where ID='" + Preisliste_Temp.L_P[iListPreise].L_Kps[iListKinderpreisstufe].Id + "' and HOTEL_ID='" + myFunctions.Check_Eingaben(sHotelId, true, -1) + "'";

                                            myDatabaseFunctions.Save_DataToDatabase(sSql, false);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                bError = true;
                            }
                            #endregion
                        }
                    }
                    #region Protokoll Daten
                    // Logged after filtering, so the record holds only the changed days and not
                    // the full edit.
                    myFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Preisliste)), Preisliste_Temp, "BEARBEITEN", "Preise", sUser, sHotelId, System.Guid.Empty.ToString(), "");
                    #endregion
                }

                // Returns false if any section failed, even if other sections were written.
                if (bError)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Reached when the baseline load or the logging throws; the method then returns
                // false.
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Update der Preise aus der Ausfuellhilfe
        /// </summary>
        /// <param name="Preisliste_Temp">Preisliste</param>
        /// <param name="sHotelId">HotelId</param>
        /// <param name="sUser">User</param>
        /// <returns>True/false</returns>
        public bool Update_PreiseAusfuellhilfe(Preisliste Preisliste_Temp, string sHotelId, string sUser)
        {
            #region Variablen deklarieren
            Functions myFunctions = new Functions();
            IxneDex.Database.SqlFunctions myDatabaseFunctions = new IxneDex.Database.SqlFunctions();
            Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRSFunctions myHRSFunctions = new Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRSFunctions();

            bool bError = false;

            // Collects the day numbers written per category, as in Update_Preise.
            List<AenderungenHrs> L_AenderungenHrs = new List<AenderungenHrs>();
            // Rows of another year are created once per year, not once per category.
            HashSet<int> L_JahrAngelegt = new HashSet<int>();
            #endregion

            try
            {
                // A null list or null L_P skips the writes; the result is then true.
                if (Preisliste_Temp != null)
                {
                    if (Preisliste_Temp.L_P != null)
                    {
                        int iListPreise;

                        for (iListPreise = 0; iListPreise < Preisliste_Temp.L_P.Count; iListPreise++)
                        {                            
                            // Each category walks every calendar year the fill range touches, so a
                            // range across a year boundary is written into each year's rows. If
                            // Ausfuellhilfe_Von lies in a later year than Ausfuellhilfe_Bis, the
                            // loop never runs.
                            for (int iYear = Preisliste_Temp.Ausfuellhilfe_Von.Year; iYear <= Preisliste_Temp.Ausfuellhilfe_Bis.Year; iYear++)
                            {
                                // HashSet.Add returns false for a year already seen. The returned
                                // Preisliste is discarded; the call is made for the rows that
                                // Check_Listen inserts when a category's rows for that year are
                                // missing, so the UPDATEs below have rows to hit.
                                if (iYear != Preisliste_Temp.iJahr && L_JahrAngelegt.Add(iYear))
                                {
                                    Get_Preiseliste(sHotelId, sUser, iYear);
                                }

                                #region Verfuegbarkeiten
                                try
                                {
                                    // Availability is written only when sAnz is not blank and
                                    // passes Check_Integer after trimming; otherwise this
                                    // category's availability is left as it is.
                                    if (!string.IsNullOrWhiteSpace(Preisliste_Temp.L_P[iListPreise].sAnz) && myFunctions.Check_Integer(Preisliste_Temp.L_P[iListPreise].sAnz.Trim()))
                                    {
                                        // Finds or creates the per-category change entry before
                                        // the days are written.
                                        AenderungenHrs AenderungenHrs_Temp = L_AenderungenHrs.FirstOrDefault(o => o.KategorieId == Preisliste_Temp.L_P[iListPreise].KId);

                                        if (AenderungenHrs_Temp == null)
                                        {
                                            AenderungenHrs_Temp = new AenderungenHrs()
                                            {
                                                List_Tage = new List<int>(),
                                                KategorieId = Preisliste_Temp.L_P[iListPreise].KId
                                            };

                                            L_AenderungenHrs.Add(AenderungenHrs_Temp);
                                        }

                                        // Clips the range to the current year: the first year
                                        // starts at Ausfuellhilfe_Von and later years at January
                                        // 1, and the last year ends at Ausfuellhilfe_Bis and
                                        // earlier years at December 31. For example, Von on day
                                        // 360 of year N and Bis on day 5 of N+1 give days 360 to
                                        // the end of N and days 1 to 5 of N+1.
                                        DateTime dVon = Preisliste_Temp.Ausfuellhilfe_Von;
                                        DateTime dBis = Preisliste_Temp.Ausfuellhilfe_Bis;

                                        if (iYear != Preisliste_Temp.Ausfuellhilfe_Von.Year)
                                        {
                                            dVon = new DateTime(iYear, 1, 1);
                                        }

                                        if (iYear != Preisliste_Temp.Ausfuellhilfe_Bis.Year)
                                        {
                                            dBis = new DateTime(iYear, 12, 31);
                                        }

                                        string sSql = "update VERFUEGBARKEIT set ";

                                        // If Von lies after Bis within one year, this loop adds no
                                        // columns and the statement sets only the audit columns.
                                        for (int iDayOfYear = dVon.DayOfYear; iDayOfYear <= dBis.DayOfYear; iDayOfYear++)
                                        {
                                            bool bAdd = false;
                                            // Rebuilds the date from the day number to test its
                                            // weekday against the flags bMo to bSo; a day whose
                                            // weekday flag is false is skipped.
                                            DateTime dCheck = new DateTime(dVon.Year, 1, 1);

                                            dCheck = dCheck.AddDays(iDayOfYear - 1);

                                            switch (dCheck.DayOfWeek)
                                            {
                                                case DayOfWeek.Sunday: bAdd = Preisliste_Temp.bSo; break;
                                                case DayOfWeek.Monday: bAdd = Preisliste_Temp.bMo; break;
                                                case DayOfWeek.Tuesday: bAdd = Preisliste_Temp.bDi; break;
                                                case DayOfWeek.Wednesday: bAdd = Preisliste_Temp.bMi; break;
                                                case DayOfWeek.Thursday: bAdd = Preisliste_Temp.bDo; break;
                                                case DayOfWeek.Friday: bAdd = Preisliste_Temp.bFr; break;
                                                case DayOfWeek.Saturday: bAdd = Preisliste_Temp.bSa; break;
                                            }

                                            if (bAdd)
                                            {
                                                string sTag = "TAG" + iDayOfYear.ToString().PadLeft(3, '0');

                                                // The sAnz text is written into the column as given;
                                                // with no weekday flagged, the statement changes
                                                // only the audit columns.
                                                sSql = sSql + sTag + "='" + Preisliste_Temp.L_P[iListPreise].sAnz + "', ";
                                                AenderungenHrs_Temp.List_Tage.Add(iDayOfYear);
                                            }
                                        }

                                        // Matches by KATEGORIE_ID, JAHR and HOTEL_ID rather than
                                        // by row ID, so every availability row of that category
                                        // and year receives the values.
                                        sSql = sSql + " GEAENDERT_VON='" + myFunctions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + System.DateTime.Now.ToString() + "' where KATEGORIE_ID='" + Preisliste_Temp.L_P[iListPreise].KId + "' and JAHR='" + iYear.ToString() + "' and HOTEL_ID='" + myFunctions.Check_Eingaben(sHotelId, true, -1) + "'";

                                        myDatabaseFunctions.Save_DataToDatabase(sSql, false);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Logged and marked; the person and child prices of the same
                                    // year are still written.
                                    myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                    bError = true;
                                }
                                #endregion

                                #region Personen
                                try
                                {
                                    if (Preisliste_Temp.L_P[iListPreise].L_P != null)
                                    {
                                        for (int iListPerson = 0; iListPerson < Preisliste_Temp.L_P[iListPreise].L_P.Count; iListPerson++)
                                        {
                                            // A Person is written only when its sPreis is not
                                            // blank and passes Check_Decimal after trimming.
                                            if (!string.IsNullOrWhiteSpace(Preisliste_Temp.L_P[iListPreise].L_P[iListPerson].sPreis) && myFunctions.Check_Decimal(Preisliste_Temp.L_P[iListPreise].L_P[iListPerson].sPreis.Trim()))
                                            {
                                                // Same per-year clipping as for availability.
                                                DateTime dVon = Preisliste_Temp.Ausfuellhilfe_Von;
                                                DateTime dBis = Preisliste_Temp.Ausfuellhilfe_Bis;

                                                if (iYear != Preisliste_Temp.Ausfuellhilfe_Von.Year)
                                                {
                                                    dVon = new DateTime(iYear, 1, 1);
                                                }

                                                if (iYear != Preisliste_Temp.Ausfuellhilfe_Bis.Year)
                                                {
                                                    dBis = new DateTime(iYear, 12, 31);
                                                }

                                                string sSql = "update PREISE set ";

                                                // Walks the clipped days and applies the same
                                                // weekday filter as the availability block.
                                                for (int iDayOfYear = dVon.DayOfYear; iDayOfYear <= dBis.DayOfYear; iDayOfYear++)
                                                {
                                                    bool bAdd = false;
                                                    DateTime dCheck = new DateTime(dVon.Year, 1, 1);

                                                    dCheck = dCheck.AddDays(iDayOfYear - 1);

                                                    switch (dCheck.DayOfWeek)
                                                    {
                                                        case DayOfWeek.Sunday: bAdd = Preisliste_Temp.bSo; break;
                                                        case DayOfWeek.Monday: bAdd = Preisliste_Temp.bMo; break;
                                                        case DayOfWeek.Tuesday: bAdd = Preisliste_Temp.bDi; break;
                                                        case DayOfWeek.Wednesday: bAdd = Preisliste_Temp.bMi; break;
                                                        case DayOfWeek.Thursday: bAdd = Preisliste_Temp.bDo; break;
                                                        case DayOfWeek.Friday: bAdd = Preisliste_Temp.bFr; break;
                                                        case DayOfWeek.Saturday: bAdd = Preisliste_Temp.bSa; break;
                                                    }

                                                    if (bAdd)
                                                    {
                                                        string sTag = "TAG" + iDayOfYear.ToString().PadLeft(3, '0');

                                                        // The price text is trimmed and any comma becomes a
                                                        // point; for example, " 89,50" is written as 89.50.
                                                        sSql = sSql + sTag + "='" + Preisliste_Temp.L_P[iListPreise].L_P[iListPerson].sPreis.Trim().Replace(",", ".") + "', ";
                                                    }
                                                }

                                                // Addresses all PREISE rows of the category and year
                                                // with PREISTYP 0 and this Person's count, which is
                                                // -1 for a per-room entry.
                                                sSql = sSql + " GEAENDERT_VON='" + myFunctions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + System.DateTime.Now.ToString() + "' where KATEGORIE_ID='" + Preisliste_Temp.L_P[iListPreise].KId + "' and PREISTYP='0' and PERSONENANZAHL='" + Preisliste_Temp.L_P[iListPreise].L_P[iListPerson].iAnz + "' and JAHR='" + iYear.ToString() + "' and HOTEL_ID='" + myFunctions.Check_Eingaben(sHotelId, true, -1) + "'";

                                                myDatabaseFunctions.Save_DataToDatabase(sSql, false);
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Logged and marked; the loop continues with the child levels.
                                    myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                    bError = true;
                                }
                                #endregion

                                #region Kinderpreisstufen
                                try
                                {
                                    if (Preisliste_Temp.L_P[iListPreise].L_Kps != null)
                                    {
                                        for (int iListKinderpreisstufe = 0; iListKinderpreisstufe < Preisliste_Temp.L_P[iListPreise].L_Kps.Count; iListKinderpreisstufe++)
                                        {
                                            // A child level is written only when its sPreis is not
                                            // blank and passes Check_Decimal.
                                            if (!string.IsNullOrWhiteSpace(Preisliste_Temp.L_P[iListPreise].L_Kps[iListKinderpreisstufe].sPreis) && myFunctions.Check_Decimal(Preisliste_Temp.L_P[iListPreise].L_Kps[iListKinderpreisstufe].sPreis.Trim()))
                                            {
                                                // Same clipping to the year being written.
                                                DateTime dVon = Preisliste_Temp.Ausfuellhilfe_Von;
                                                DateTime dBis = Preisliste_Temp.Ausfuellhilfe_Bis;

                                                if (iYear != Preisliste_Temp.Ausfuellhilfe_Von.Year)
                                                {
                                                    dVon = new DateTime(iYear, 1, 1);
                                                }

                                                if (iYear != Preisliste_Temp.Ausfuellhilfe_Bis.Year)
                                                {
                                                    dBis = new DateTime(iYear, 12, 31);
                                                }

                                                string sSql = "update PREISE set ";

                                                // Same weekday-filtered day walk as for person
                                                // prices.
                                                for (int iDayOfYear = dVon.DayOfYear; iDayOfYear <= dBis.DayOfYear; iDayOfYear++)
                                                {
                                                    bool bAdd = false;
                                                    DateTime dCheck = new DateTime(dVon.Year, 1, 1);

                                                    dCheck = dCheck.AddDays(iDayOfYear - 1);

                                                    switch (dCheck.DayOfWeek)
                                                    {
                                                        case DayOfWeek.Sunday: bAdd = Preisliste_Temp.bSo; break;
                                                        case DayOfWeek.Monday: bAdd = Preisliste_Temp.bMo; break;
                                                        case DayOfWeek.Tuesday: bAdd = Preisliste_Temp.bDi; break;
                                                        case DayOfWeek.Wednesday: bAdd = Preisliste_Temp.bMi; break;
                                                        case DayOfWeek.Thursday: bAdd = Preisliste_Temp.bDo; break;
                                                        case DayOfWeek.Friday: bAdd = Preisliste_Temp.bFr; break;
                                                        case DayOfWeek.Saturday: bAdd = Preisliste_Temp.bSa; break;
                                                    }

                                                    if (bAdd)
                                                    {
                                                        string sTag = "TAG" + iDayOfYear.ToString().PadLeft(3, '0');

                                                        // Trimmed and converted to a decimal point as for
                                                        // person prices.
                                                        sSql = sSql + sTag + "='" + Preisliste_Temp.L_P[iListPreise].L_Kps[iListKinderpreisstufe].sPreis.Trim().Replace(",", ".") + "', ";
                                                    }
                                                }

                                                // KINDERPREISSTUFE_ID is matched against the entry's
                                                // KId, the configured level id, together with
                                                // PREISTYP 1, category, year and hotel.
                                                sSql = sSql + " GEAENDERT_VON='" + myFunctions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + System.DateTime.Now.ToString() + "' where KATEGORIE_ID='" + Preisliste_Temp.L_P[iListPreise].KId + "' and PREISTYP='1' and KINDERPREISSTUFE_ID='" + Preisliste_Temp.L_P[iListPreise].L_Kps[iListKinderpreisstufe].KId + "' and JAHR='" + iYear.ToString() + "' and HOTEL_ID='" + myFunctions.Check_Eingaben(sHotelId, true, -1) + "'";

                                                myDatabaseFunctions.Save_DataToDatabase(sSql, false);
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Logged and marked; the next year or category is still
                                    // processed.
                                    myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                    bError = true;
                                }
                                #endregion
                            }                            
                        }
                    }

                    #region Protokoll Daten
                    // Logs the full input list with the action "BEARBEITEN AUSFUELLHILFE"; here
                    // nothing is filtered before logging.
                    myFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Preisliste)), Preisliste_Temp, "BEARBEITEN AUSFUELLHILFE", "Preise", sUser, sHotelId, System.Guid.Empty.ToString(), "");
                    #endregion
                }

                // Returns false if any section failed, even though the other sections were
                // written.
                if (bError)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // An exception outside the sections, for example from Get_Preiseliste, stops the
                // walk and returns false.
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }
        #endregion
        #region Übernahme vom Vorjahr auf das neue Jahr
        /// <summary>
        /// Update der Preise
        /// </summary>
        /// <param name="Preisliste_Temp">Preisliste vom Vorjahr</param>
        /// <param name="sHotelId">HotelId</param>
        /// <param name="sUser">User</param>
        /// <returns>True/false</returns>
        public bool Update_PreiseVomVorjahr(Preisliste Preisliste_Temp, string sHotelId, string sUser)
        {
            #region Variablen deklarieren
            Functions myFunctions = new Functions();
            IxneDex.Database.SqlFunctions myDatabaseFunctions = new IxneDex.Database.SqlFunctions();
            #endregion

            try
            {
                // A null list skips the copy and still returns true.
                if (Preisliste_Temp != null)
                {
                    if (Preisliste_Temp.L_P != null)
                    {
                        #region Preise vom Vorjahr holen
                        // Reads every price row of the year before iJahr, in no set order. Each
                        // row drives one UPDATE of the matching row in iJahr, so rows in the new
                        // year without a counterpart are left untouched, and nothing is inserted
                        // here.
                        DataTable DataTable_Preise = myDatabaseFunctions.Get_DataFromDatabase("select * from PREISE where HOTEL_ID='" + myFunctions.Check_Eingaben(sHotelId, true, -1) + "' and JAHR='" + (Preisliste_Temp.iJahr - 1).ToString() + "'");
                        #endregion

                        if (DataTable_Preise != null)
                        {
                            for (int i = 0; i < DataTable_Preise.Rows.Count; i++)
                            {
                                // The keys that identify the target row in the new year: category,
                                // child level, price type and person count.
                                System.Guid KategorieId = (System.Guid)myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["KATEGORIE_ID"], "GUID");
                                System.Guid KinderpreisstufeId = (System.Guid)myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["KINDERPREISSTUFE_ID"], "GUID");
                                // Get_Integer turns the checked values into integers for the type
                                // test and the WHERE clause.
                                int iPreistyp = myFunctions.Get_Integer(myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["PREISTYP"], "INT").ToString());
                                int iPersonenzahl = myFunctions.Get_Integer(myFunctions.Check_NullValues(DataTable_Preise.Rows[i]["PERSONENANZAHL"],"INT").ToString());

                                // PREISTYP 0 rows are person-count prices; any other type is
                                // handled as a child level.
                                if (iPreistyp == 0)
                                {
                                    #region Anzahl holen
                                    // dAnzahl is the surcharge from the edited list, read through
                                    // Get_Double from the matching Person's sPreis; it stays 0
                                    // when the category, the Person or the text is missing.
                                    double dAnzahl = 0;
                                    Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == KategorieId);

                                    if (Preise_Temp != null)
                                    {
                                        // Skips rows whose count does not fit the category's kind:
                                        // -1 for a category with enumPreisArt 0, or a positive
                                        // count for ProZimmer. A count of 0 passes both tests.
                                        if ((iPersonenzahl == -1 && (int)Preise_Temp.enumPreisArt == 0) ||
                                            (iPersonenzahl > 0 && Preise_Temp.enumPreisArt == Admin.Konfiguration.Kategorie.EnumPreisArt.ProZimmer))
                                        {
                                            continue;
                                        }

                                        if (Preise_Temp.L_P != null)
                                        {
                                            // The surcharge is taken from the Person with the same
                                            // count as the row.
                                            Person Person_Temp = Preise_Temp.L_P.FirstOrDefault(o => o.iAnz == iPersonenzahl);

                                            if (Person_Temp != null && Person_Temp.sPreis != null)
                                            {
                                                dAnzahl = myFunctions.Get_Double(Person_Temp.sPreis, false);
                                            }
                                        }
                                    }
                                    #endregion
                                    #region DaysOfYear holen
                                    // Builds one UPDATE per source row that sets a column for
                                    // every date of the new year.
                                    string sql = "update PREISE set ";

                                    // Walks every date of the new year. The column written always
                                    // uses the new year's day of year, while the source column
                                    // shifts around February 29 when only one of the two years is
                                    // a leap year.
                                    for (DateTime dDateTime = new DateTime(Preisliste_Temp.iJahr, 1, 1); dDateTime <= new DateTime(Preisliste_Temp.iJahr, 12, 31); dDateTime = dDateTime.AddDays(1))
                                    {
                                        // New year is leap, previous is not: February 29 gets no
                                        // column and keeps its stored value. Dates before it copy
                                        // the same day number, and dates after read one day
                                        // earlier; for example, March 1 is day 61 and reads
                                        // TAG060.
                                        if (System.DateTime.IsLeapYear(Preisliste_Temp.iJahr))
                                        {
                                            #region 29.Februar
                                            if (dDateTime.Date != new DateTime(Preisliste_Temp.iJahr, 2, 29).Date)
                                            {
                                                if (dDateTime.Date < new DateTime(Preisliste_Temp.iJahr, 2, 29).Date)
                                                {
                                                    // Before February 29 the day numbers of both years
                                                    // match.
                                                    string sTag = "TAG" + dDateTime.DayOfYear.ToString().PadLeft(3, '0');

                                                    double dPreis = Convert.ToDouble(myFunctions.Check_NullValues(DataTable_Preise.Rows[i][sTag], "DOUBLE"));
                                                    // Only positive prices get the surcharge, while 0
                                                    // and negative values are copied unchanged; for
                                                    // example, 80 with dAnzahl 5 becomes 85 and 0 stays
                                                    // 0.
                                                    if (dPreis > 0)
                                                    {
                                                        dPreis = dPreis + dAnzahl;
                                                    }

                                                    // The current culture's comma is turned into a point
                                                    // for the SQL text.
                                                    sql = sql + sTag + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                                }
                                                else
                                                {
                                                    int iDayOfYear = dDateTime.DayOfYear;

                                                    // The source column is one day earlier; December 31,
                                                    // day 366, reads TAG365.
                                                    string sTag_Vorjahr = "TAG" + (iDayOfYear - 1).ToString().PadLeft(3, '0');
                                                    string sTag = "TAG" + iDayOfYear.ToString().PadLeft(3, '0');

                                                    double dPreis = Convert.ToDouble(myFunctions.Check_NullValues(DataTable_Preise.Rows[i][sTag_Vorjahr], "DOUBLE"));
                                                    if (dPreis > 0)
                                                    {
                                                        dPreis = dPreis + dAnzahl;
                                                    }

                                                    sql = sql + sTag + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                                }
                                            }
                                            #endregion
                                        }
                                        else if (System.DateTime.IsLeapYear(Preisliste_Temp.iJahr - 1))
                                        {
                                            #region 29.Februar
                                            // Previous year is leap: dates up to February 28 copy
                                            // the same day. From March 1 on the source is one day
                                            // later; for example, March 1 is day 60 and reads
                                            // TAG061, so the previous year's TAG060 is not copied.
                                            if (dDateTime.Date < new DateTime(Preisliste_Temp.iJahr, 3, 1).Date)
                                            {
                                                string sTag = "TAG" + dDateTime.DayOfYear.ToString().PadLeft(3, '0');

                                                // Same day number and same surcharge rule as the
                                                // other branches.
                                                double dPreis = Convert.ToDouble(myFunctions.Check_NullValues(DataTable_Preise.Rows[i][sTag], "DOUBLE"));
                                                if (dPreis > 0)
                                                {
                                                    dPreis = dPreis + dAnzahl;
                                                }

                                                sql = sql + sTag + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                            }
                                            else
                                            {
                                                int iDayOfYear = dDateTime.DayOfYear;

                                                // December 31, day 365, reads TAG366, the previous
                                                // year's last day.
                                                string sTag_Vorjahr = "TAG" + (iDayOfYear + 1).ToString().PadLeft(3, '0');
                                                string sTag = "TAG" + iDayOfYear.ToString().PadLeft(3, '0');

                                                double dPreis = Convert.ToDouble(myFunctions.Check_NullValues(DataTable_Preise.Rows[i][sTag_Vorjahr], "DOUBLE"));
                                                if (dPreis > 0)
                                                {
                                                    dPreis = dPreis + dAnzahl;
                                                }

                                                sql = sql + sTag + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                            }
                                            #endregion
                                        }
                                        else
                                        {
                                            // Neither year is a leap year, so every date copies
                                            // the same day number.
                                            string sTag = "TAG" + dDateTime.DayOfYear.ToString().PadLeft(3, '0');

                                            double dPreis = Convert.ToDouble(myFunctions.Check_NullValues(DataTable_Preise.Rows[i][sTag], "DOUBLE"));
                                            if (dPreis > 0)
                                            {
                                                dPreis = dPreis + dAnzahl;
                                            }

                                            sql = sql + sTag + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                        }
                                    }

                                    // The target row is found by KATEGORIE_ID, PREISTYP,
                                    // PERSONENANZAHL and the new JAHR.
                                    sql = sql + " GEAENDERT_VON='" + myFunctions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where KATEGORIE_ID='" + KategorieId + "' and PREISTYP='" + iPreistyp + "' and PERSONENANZAHL='" + iPersonenzahl + "' and JAHR='" + Preisliste_Temp.iJahr.ToString() + "'";

                                    // Saved one row at a time; an exception ends the whole loop,
                                    // and the method returns false.
                                    myDatabaseFunctions.Save_DataToDatabase(sql,false);
                                    #endregion
                                }
                                else
                                {
                                    #region Anzahl holen
                                    // Child rows have no kind check; the surcharge comes from the
                                    // child level whose KId equals the row's KINDERPREISSTUFE_ID,
                                    // and stays 0 otherwise.
                                    double dAnzahl = 0;
                                    Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == KategorieId);

                                    if (Preise_Temp != null)
                                    {
                                        if (Preise_Temp.L_Kps != null)
                                        {
                                            Kinderpreisstufe Kinderpreisstufe_Temp = Preise_Temp.L_Kps.FirstOrDefault(o => o.KId == KinderpreisstufeId);

                                            if (Kinderpreisstufe_Temp != null && Kinderpreisstufe_Temp.sPreis != null)
                                            {
                                                dAnzahl = myFunctions.Get_Double(Kinderpreisstufe_Temp.sPreis, false);
                                            }
                                        }
                                    }
                                    #endregion
                                    #region DaysOfYear holen
                                    // Same per-date column building as for person prices.
                                    string sql = "update PREISE set ";

                                    for (DateTime dDateTime = new DateTime(Preisliste_Temp.iJahr, 1, 1); dDateTime <= new DateTime(Preisliste_Temp.iJahr, 12, 31); dDateTime = dDateTime.AddDays(1))
                                    {
                                        // Leap new year: February 29 is left out and later dates
                                        // read one day earlier.
                                        if (System.DateTime.IsLeapYear(Preisliste_Temp.iJahr))
                                        {
                                            #region 29.Februar
                                            if (dDateTime.Date != new DateTime(Preisliste_Temp.iJahr, 2, 29).Date)
                                            {
                                                if (dDateTime.Date < new DateTime(Preisliste_Temp.iJahr, 2, 29).Date)
                                                {
                                                    string sTag = "TAG" + dDateTime.DayOfYear.ToString().PadLeft(3, '0');

                                                    // Only positive prices get the surcharge.
                                                    double dPreis = Convert.ToDouble(myFunctions.Check_NullValues(DataTable_Preise.Rows[i][sTag], "DOUBLE"));
                                                    if (dPreis > 0)
                                                    {
                                                        dPreis = dPreis + dAnzahl;
                                                    }
                                                    sql = sql + sTag + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                                }
                                                else
                                                {
                                                    int iDayOfYear = dDateTime.DayOfYear;

                                                    string sTag_Vorjahr = "TAG" + (iDayOfYear - 1).ToString().PadLeft(3, '0');
                                                    string sTag = "TAG" + iDayOfYear.ToString().PadLeft(3, '0');

                                                    // For example, the new year's day 61 reads the
                                                    // previous year's TAG060, both being March 1.
                                                    double dPreis = Convert.ToDouble(myFunctions.Check_NullValues(DataTable_Preise.Rows[i][sTag_Vorjahr], "DOUBLE"));
                                                    if (dPreis > 0)
                                                    {
                                                        dPreis = dPreis + dAnzahl;
                                                    }
                                                    sql = sql + sTag + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                                }
                                            }
                                            #endregion
                                        }
                                        else if (System.DateTime.IsLeapYear(Preisliste_Temp.iJahr - 1))
                                        {
                                            #region 29.Februar
                                            // Leap previous year: from March 1 on the source is
                                            // one day later.
                                            if (dDateTime.Date < new DateTime(Preisliste_Temp.iJahr, 3, 1).Date)
                                            {
                                                string sTag = "TAG" + dDateTime.DayOfYear.ToString().PadLeft(3, '0');

                                                double dPreis = Convert.ToDouble(myFunctions.Check_NullValues(DataTable_Preise.Rows[i][sTag], "DOUBLE"));
                                                if (dPreis > 0)
                                                {
                                                    dPreis = dPreis + dAnzahl;
                                                }
                                                sql = sql + sTag + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                            }
                                            else
                                            {
                                                int iDayOfYear = dDateTime.DayOfYear;

                                                string sTag_Vorjahr = "TAG" + (iDayOfYear + 1).ToString().PadLeft(3, '0');
                                                string sTag = "TAG" + iDayOfYear.ToString().PadLeft(3, '0');

                                                // For example, day 60 of the new year reads TAG061
                                                // of the previous year, both being March 1.
                                                double dPreis = Convert.ToDouble(myFunctions.Check_NullValues(DataTable_Preise.Rows[i][sTag_Vorjahr], "DOUBLE"));
                                                if (dPreis > 0)
                                                {
                                                    dPreis = dPreis + dAnzahl;
                                                }
                                                sql = sql + sTag + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                            }
                                            #endregion
                                        }
                                        else
                                        {
                                            // Neither year is a leap year, so day numbers match
                                            // one to one.
                                            string sTag = "TAG" + dDateTime.DayOfYear.ToString().PadLeft(3, '0');

                                            double dPreis = Convert.ToDouble(myFunctions.Check_NullValues(DataTable_Preise.Rows[i][sTag], "DOUBLE"));
                                            if (dPreis > 0)
                                            {
                                                dPreis = dPreis + dAnzahl;
                                            }
                                            sql = sql + sTag + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                        }
                                    }

                                    // The target is matched by KINDERPREISSTUFE_ID instead of
                                    // PERSONENANZAHL.
                                    sql = sql + " GEAENDERT_VON='" + myFunctions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where KATEGORIE_ID='" + KategorieId + "' and PREISTYP='" + iPreistyp + "' and KINDERPREISSTUFE_ID='" + KinderpreisstufeId + "' and JAHR='" + Preisliste_Temp.iJahr.ToString() + "'";

                                    myDatabaseFunctions.Save_DataToDatabase(sql,false);
                                    #endregion
                                }                                
                            }
                        }
                    }

                    #region Protokoll Daten
                    // Logs the input list with the action "BEARBEITEN IMPORT".
                    myFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Preisliste)), Preisliste_Temp, "BEARBEITEN IMPORT", "Preise", sUser, sHotelId, System.Guid.Empty.ToString(), "");
                    #endregion
                }

                // Returns true whether or not any rows were copied.
                return true;
            }
            catch (Exception ex)
            {
                // Any exception ends the copy at the current row and returns false.
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }
        #endregion

        #region Zusätzliche Funktionen
        /// <summary>
        /// Prüft die vorhandenen Listen, ob alle inkl. aller Einträge vorhanden sind.
        /// </summary>
        /// <param name="Kinderpreisstufen">Kinderpreisstufen</param>
        /// <param name="sHotelId">HotelId</param>
        /// <param name="sUser">User</param>
        private void Check_Listen(ref Preisliste Preisliste_Temp, List<Admin.Konfiguration.Kinderpreisstufen> Kinderpreisstufen, string sHotelId, string sUser)
        {
            #region Variablen deklarieren
            Functions myFunctions = new Functions();
            #endregion

            try
            {
                // A null list or null L_P leaves nothing to check.
                if (Preisliste_Temp != null)
                {
                    if (Preisliste_Temp.L_P != null)
                    {
                        for (int i = 0; i < Preisliste_Temp.L_P.Count; i++)
                        {
                            // Entries with a null L_P get no Persons and are not sorted.
                            if (Preisliste_Temp.L_P[i].L_P != null)
                            {
                                // For enumPreisArt 0, every count from iMin to iMax needs a
                                // Person. For example, iMin 1 and iMax 3 with only count 2 loaded
                                // inserts rows for counts 1 and 3.
                                if ((int)Preisliste_Temp.L_P[i].enumPreisArt == 0)
                                {
                                    for (int iBelegung = Preisliste_Temp.L_P[i].iMin; iBelegung <= Preisliste_Temp.L_P[i].iMax; iBelegung++)
                                    {
                                        // Each count is tested against the list as it grows, so a
                                        // count is never inserted twice in one run.
                                        Person Person_Temp = Preisliste_Temp.L_P[i].L_P.FirstOrDefault(o => o.iAnz == iBelegung);

                                        if (Person_Temp == null)
                                        {
                                            // Inserts a database row and appends the Person to the
                                            // same entry through the shared Preisliste.
                                            Insert_Preise(ref Preisliste_Temp, Preisliste_Temp.L_P[i].KId, Preisliste_Temp.iJahr, Preisliste_Temp.L_P[i].sHotelId, sUser, iBelegung);
                                        }
                                    }
                                }
                                else if (Preisliste_Temp.L_P[i].L_P.Count == 0)
                                {
                                    // Any other price kind gets one Person with count -1 when it
                                    // has none at all.
                                    Insert_Preise(ref Preisliste_Temp, Preisliste_Temp.L_P[i].KId, Preisliste_Temp.iJahr, Preisliste_Temp.L_P[i].sHotelId, sUser, -1);
                                }

                                // Re-sorted by count because inserted Persons are appended at the
                                // end.
                                Preisliste_Temp.L_P[i].L_P = Preisliste_Temp.L_P[i].L_P.OrderBy(o => o.iAnz).ToList();
                            }

                            // Each configured child level missing from the category gets a row;
                            // with a null configuration list nothing is added.
                            if (Kinderpreisstufen != null && Preisliste_Temp.L_P[i].L_Kps != null)
                            {
                                for (int iKinderpreisstufe = 0; iKinderpreisstufe < Kinderpreisstufen.Count; iKinderpreisstufe++)
                                {
                                    // Tests by KId, the configured level's Id, which
                                    // Get_Preiseliste and Insert_Kinderpreisstufe both set.
                                    Kinderpreisstufe Kinderpreisstufe_Temp = Preisliste_Temp.L_P[i].L_Kps.FirstOrDefault(o => o.KId == Kinderpreisstufen[iKinderpreisstufe].Id);

                                    if (Kinderpreisstufe_Temp == null)
                                    {
                                        // Passes the list and the index so the insert can copy the
                                        // level's Id, iVon and iBis.
                                        Insert_Kinderpreisstufe(ref Preisliste_Temp, Preisliste_Temp.L_P[i].KId, Preisliste_Temp.iJahr, Preisliste_Temp.L_P[i].sHotelId, sUser, Kinderpreisstufen, iKinderpreisstufe);
                                    }
                                }

                                // Sorted by iVon because new levels are appended at the end.
                                Preisliste_Temp.L_P[i].L_Kps = Preisliste_Temp.L_P[i].L_Kps.OrderBy(o => o.iVon).ToList();
                            }

                            // An availability row is inserted only when no days were loaded and no
                            // row Id was taken. A row found with an empty day range, as for an
                            // earlier month of the current year, keeps its Id and gets no second
                            // row.
                            if (Preisliste_Temp.L_P[i].L_V != null && Preisliste_Temp.L_P[i].L_V.Count == 0 && Preisliste_Temp.L_P[i].Id == System.Guid.Empty)
                            {
                                Insert_Verfuegbarkeiten(ref Preisliste_Temp, Preisliste_Temp.L_P[i].KId, Preisliste_Temp.iJahr, Preisliste_Temp.L_P[i].sHotelId, sUser);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs and rethrows so the calling Get_Preiseliste fails as well.
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Fügt die Verfuegbarkeiten hinzu
        /// </summary>
        /// <param name="KategorieId">KategorieId</param>
        /// <param name="iJahr">Jahr</param>
        /// <param name="sHotelId">HotelId</param>
        /// <param name="sUser">User</param>
        private void Insert_Verfuegbarkeiten(ref Preisliste Preisliste_Temp, System.Guid KategorieId, int iJahr, string sHotelId, string sUser)
        {
            #region Variablen deklarieren
            Functions myFunctions = new Functions();
            IxneDex.Database.SqlFunctions myDatabaseFunctions = new IxneDex.Database.SqlFunctions();

            // In-memory days start at day 1, or at today for the current year, matching the days
            // Get_Preiseliste loads; the database row still gets all 366 columns.
            int iDayOfYear_Von = 1;
            #endregion

            try
            {
                if (iJahr == System.DateTime.Now.Year)
                {
                    iDayOfYear_Von = System.DateTime.Now.DayOfYear;
                }

                #region Insert
                // New row id, used both in the INSERT and as the entry's Id, so a later
                // Update_Preise addresses this row.
                System.Guid Id = System.Guid.NewGuid();

                // Column list and value list are built in parallel, so the nth column always gets
                // the nth value.
                string sql_ins = "insert VERFUEGBARKEIT (ID, HOTEL_ID, KATEGORIE_ID, JAHR, ";
                string sql_val = "values('" + Id + "', '" + myFunctions.Check_Eingaben(sHotelId, true, -1) + "', '" + KategorieId + "', '" + iJahr.ToString() + "', ";

                // Every column from TAG001 to TAG366 is set to 0, including day 366 in non-leap
                // years.
                for (int i = 1; i <= 366; i++)
                {
                    string sTag = "TAG" + i.ToString().PadLeft(3, '0');

                    sql_ins = sql_ins + sTag + ", ";
                    sql_val = sql_val + "'" + 0.ToString() + "', ";
                }

                // The audit columns take the checked user and the current time for both creation
                // and change.
                sql_ins = sql_ins + "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) ";
                sql_val = sql_val + "'" + myFunctions.Check_Eingaben(sUser, true, -1) + "', '" + System.DateTime.Now.ToString() + "', '" + myFunctions.Check_Eingaben(sUser, true, -1) + "', '" + System.DateTime.Now.ToString() + "')";

                // Saved before the list changes, so an insert that throws leaves the in-memory
                // list as it was.
                myDatabaseFunctions.Save_DataToDatabase(sql_ins + sql_val, false);
                #endregion

                #region In Liste einfügen
                // If the category is not in the list, the row is still inserted but nothing is
                // added in memory.
                Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == KategorieId);

                if (Preise_Temp != null)
                {
                    Preise_Temp.Id = Id;
                    // The year test drops the overflow day 366 in non-leap years, so L_V holds
                    // only real dates.
                    for (int i = iDayOfYear_Von; i <= 366; i++)
                    {
                        DateTime dDatetime = new DateTime(iJahr, 1, 1).AddDays(i - 1);

                        if (dDatetime.Year == iJahr)
                        {
                            Verfuegbarkeit Verfuegbarkeit_Temp = new Verfuegbarkeit()
                            {
                                Datum = dDatetime,
                                iAnz = 0
                            };

                            Preise_Temp.L_V.Add(Verfuegbarkeit_Temp);
                        }
                    }
                }
                #endregion                
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Fügt den Preis hinzu
        /// </summary>
        /// <param name="KategorieId">KategorieId</param>
        /// <param name="iJahr">Jahr</param>
        /// <param name="sHotelId">HotelId</param>
        /// <param name="sUser">User</param>
        /// <param name="iBelegungNeu">Belegung</param>
        private void Insert_Preise(ref Preisliste Preisliste_Temp, System.Guid KategorieId, int iJahr, string sHotelId, string sUser, int iBelegungNeu)
        {
            #region Variablen deklarieren
            Functions myFunctions = new Functions();
            IxneDex.Database.SqlFunctions myDatabaseFunctions = new IxneDex.Database.SqlFunctions();

            int iDayOfYear_Von = 1;
            #endregion

            try
            {
                // For the current year, in-memory prices start at today to match loaded entries.
                if (iJahr == System.DateTime.Now.Year)
                {
                    iDayOfYear_Von = System.DateTime.Now.DayOfYear;
                }

                #region Insert
                // New row id, shared by the database row and the in-memory Person.
                System.Guid Id = System.Guid.NewGuid();

                // Writes PREISTYP 0 with the given count and an empty Guid as KINDERPREISSTUFE_ID.
                string sql_ins = "insert PREISE (ID, HOTEL_ID, KATEGORIE_ID, PREISTYP, PERSONENANZAHL, KINDERPREISSTUFE_ID, JAHR, ";
                string sql_val = "values('" + Id + "', '" + myFunctions.Check_Eingaben(sHotelId, true, -1) + "', '" + KategorieId + "', '" + 0.ToString() + "', '" + iBelegungNeu.ToString() + "', '" + Guid.Empty.ToString() + "', '" + iJahr.ToString() + "', ";

                for (int i = 1; i <= 366; i++)
                {
                    string sTag = "TAG" + i.ToString().PadLeft(3, '0');

                    sql_ins = sql_ins + sTag + ", ";
                    // Every day column starts with the value 999, and the in-memory prices below
                    // use the same value.
                    sql_val = sql_val + "'" + 999.ToString() + "', ";
                }

                sql_ins = sql_ins + "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) ";
                sql_val = sql_val + "'" + myFunctions.Check_Eingaben(sUser, true, -1) + "', '" + System.DateTime.Now.ToString() + "', '" + myFunctions.Check_Eingaben(sUser, true, -1) + "', '" + System.DateTime.Now.ToString() + "')";

                // Saved first, so an insert that throws leaves the list unchanged.
                myDatabaseFunctions.Save_DataToDatabase(sql_ins + sql_val, false);
                #endregion

                #region In Liste einfügen
                // Without a matching category only the database row is created.
                Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == KategorieId);

                if (Preise_Temp != null)
                {
                    // The Person carries the new Id so that Update_Preise can later update this
                    // row.
                    Person Person_Temp = new Person()
                    {
                        Id = Id,
                        sHotelId = sHotelId,
                        iAnz = iBelegungNeu,
                        L_PD = new List<PreisDatum>()
                    };
                    // Days from the start day up to 366, with the year test dropping the overflow
                    // day.
                    for (int i = iDayOfYear_Von; i <= 366; i++)
                    {
                        DateTime dDatetime = new DateTime(iJahr, 1, 1).AddDays(i - 1);

                        if (dDatetime.Year == iJahr)
                        {
                            PreisDatum PreisDatum_Temp = new PreisDatum()
                            {
                                Datum = dDatetime,
                                dPreis = 999d
                            };

                            Person_Temp.L_PD.Add(PreisDatum_Temp);
                        }
                    }
                    // Appended at the end; Check_Listen sorts the list by count afterwards.
                    Preise_Temp.L_P.Add(Person_Temp);
                }
                #endregion
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Fügt den Preis hinzu
        /// </summary>
        /// <param name="KategorieId">KategorieId</param>
        /// <param name="iJahr">Jahr</param>
        /// <param name="sHotelId">HotelId</param>
        /// <param name="sUser">User</param>
        private void Insert_Kinderpreisstufe(ref Preisliste Preisliste_Temp, System.Guid KategorieId, int iJahr, string sHotelId, string sUser, List<Admin.Konfiguration.Kinderpreisstufen> List_Kinderpreisstufen, int iIndexKinderpreisstufe)
        {
            #region Variablen deklarieren
            Functions myFunctions = new Functions();
            IxneDex.Database.SqlFunctions myDatabaseFunctions = new IxneDex.Database.SqlFunctions();

            int iDayOfYear_Von = 1;
            #endregion

            try
            {
                // For the current year the in-memory prices start at today, as in the other
                // inserts.
                if (iJahr == System.DateTime.Now.Year)
                {
                    iDayOfYear_Von = System.DateTime.Now.DayOfYear;
                }

                #region Insert
                // New row id for both the database row and the in-memory child level.
                System.Guid Id = System.Guid.NewGuid();

                string sql_ins = "insert PREISE (ID, HOTEL_ID, KATEGORIE_ID, PREISTYP, PERSONENANZAHL, KINDERPREISSTUFE_ID, JAHR, ";
                // Writes PREISTYP 1, PERSONENANZAHL 0 and the Id of the level at
                // iIndexKinderpreisstufe in List_Kinderpreisstufen, which must be a valid index.
                string sql_val = "values('" + Id + "', '" + myFunctions.Check_Eingaben(sHotelId, true, -1) + "', '" + KategorieId + "', '" + 1.ToString() + "', '" + 0.ToString() + "', '" + List_Kinderpreisstufen[iIndexKinderpreisstufe].Id.ToString() + "', '" + iJahr.ToString() + "', ";

                for (int i = 1; i <= 366; i++)
                {
                    string sTag = "TAG" + i.ToString().PadLeft(3, '0');

                    sql_ins = sql_ins + sTag + ", ";
                    // Every day starts with 999, as for person prices.
                    sql_val = sql_val + "'" + 999.ToString() + "', ";
                }

                sql_ins = sql_ins + "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) ";
                sql_val = sql_val + "'" + myFunctions.Check_Eingaben(sUser, true, -1) + "', '" + System.DateTime.Now.ToString() + "', '" + myFunctions.Check_Eingaben(sUser, true, -1) + "', '" + System.DateTime.Now.ToString() + "')";

                // Saved before the list is touched, so a failed insert leaves the list unchanged.
                myDatabaseFunctions.Save_DataToDatabase(sql_ins + sql_val, false);
                #endregion

                #region In Liste einfügen
                Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == KategorieId);

                if (Preise_Temp != null)
                {
                    // KId, iVon and iBis copy the configured level, so later lookups by KId find
                    // this entry and the sort by iVon places it.
                    Kinderpreisstufe Kinderpreisstufe_Temp = new Kinderpreisstufe()
                    {
                        Id = Id,
                        sHotelId = sHotelId,
                        KId = List_Kinderpreisstufen[iIndexKinderpreisstufe].Id,
                        iVon = List_Kinderpreisstufen[iIndexKinderpreisstufe].iVon,
                        iBis = List_Kinderpreisstufen[iIndexKinderpreisstufe].iBis,
                        L_PD = new List<PreisDatum>()
                    };
                    // Fills prices from the start day on, skipping the day that overflows into the
                    // next year.
                    for (int i = iDayOfYear_Von; i <= 366; i++)
                    {
                        DateTime dDatetime = new DateTime(iJahr, 1, 1).AddDays(i - 1);

                        if (dDatetime.Year == iJahr)
                        {
                            PreisDatum PreisDatum_Temp = new PreisDatum()
                            {
                                Datum = dDatetime,
                                dPreis = 999d
                            };

                            Kinderpreisstufe_Temp.L_PD.Add(PreisDatum_Temp);
                        }
                    }
                    // Appended at the end; Check_Listen sorts the levels by iVon afterwards.
                    Preise_Temp.L_Kps.Add(Kinderpreisstufe_Temp);
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Logs and rethrows so Check_Listen and its caller fail as well.
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion
    }
}
