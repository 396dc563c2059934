/*
 * Reads, creates and updates per-category availability rows for a hotel and year. Each database
 * row holds one count per day in the columns TAG001 to TAG366. Get_Verfuegbarkeitenliste builds
 * one entry per category and fills it from that category's most recently changed row. Through
 * Check_Listen and Insert_Verfuegbarkeiten it also inserts a zeroed row for any category that has
 * none, so reading can write to the database. Update_Verfuegbarkeiten reloads the stored state and
 * writes only the days whose counts changed. Update_VerfuegbarkeitenAusfuellhilfe writes one count
 * over a date range, filtered by weekday. The reading path logs errors and rethrows, while both
 * update paths log errors and return false.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Verfuegbarkeiten
{
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    public class VerfuegbarkeitenFunctions
    {
        #region Funktionen
        /// <summary>
        /// Speichert die Schnellzugriffe zu den Verfuegabrkeiten.
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sUser"></param>
        /// <param name="iJahr"></param>
        public void Save_Schnellzugriff(string sHotelId, string sUser, int iJahr) {
            Functions Functions_Temp = new Functions();

            try {
                // The year is passed as the entry's value and is also built into the German and
                // English labels. For example, 2024 gives "Verfügbarkeiten (2024)" and
                // "Availabilities (2024)".
                Functions_Temp.Set_Schnellzugriff(sHotelId, "Verfuegbarkeiten", "Edit", iJahr.ToString(), "", sUser, "Verfügbarkeiten (" + iJahr.ToString() + ")", "Availabilities (" + iJahr.ToString() + ")");
            }
            catch (Exception e) {
                // The failure is only logged and then swallowed, so the caller cannot tell whether
                // the quick-access entry was stored.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }
        }

        /// <summary>
        /// Liefert die Liste mit allen Datensaetzen der Verfuegbarkeiten zurueck. Alle Kategorien werden bereits als eigener Datensatz zurueckgegeben.
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sUser"></param>
        /// <param name="iJahr"></param>
        /// <returns></returns>
        public Verfuegbarkeitenliste Get_Verfuegbarkeitenliste(string sHotelId, string sUser, int iJahr) {
            Functions Functions_Temp = new Functions();
            KategorieFunctions KategorieFunctions_Ref = new KategorieFunctions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();
            List<Kategorie> L_Kategorien;
            Verfuegbarkeitenliste Verfuegbarkeitenliste_Temp;
            DataTable DataTable_Verfuegbarkeit;

            try {
                // In the current year, days before today are left out of the list. For example, on
                // 14 February the list starts at day 45. Any other year, past or future, starts at
                // day 1.
                int iStart = 1;
                if(iJahr == DateTime.Now.Year) {
                    iStart = DateTime.Now.DayOfYear;
                }

                L_Kategorien = KategorieFunctions_Ref.Get_Kategorieliste(sHotelId, false, "");
                Verfuegbarkeitenliste_Temp = new Verfuegbarkeitenliste();
                Verfuegbarkeitenliste_Temp.L_V = new List<Verfuegbarkeiten>();
                Verfuegbarkeitenliste_Temp.iJahr = iJahr;
                Verfuegbarkeitenliste_Temp.bSchnittstelleAktiv = Functions_Temp.Check_SchnittstellenAktiv(sHotelId, false, false);
                if (L_Kategorien != null) {
                    foreach(Kategorie Kategorie_Temp in L_Kategorien) {
                        // Every category starts with an empty, non-null day list. Later steps rely
                        // on this: an empty list means "not yet filled from the database", and
                        // Check_Listen inserts a row for it.
                        Verfuegbarkeitenliste_Temp.L_V.Add(new Verfuegbarkeiten() { L_V = new List<Verfuegbarkeit>(), sHotelId = Kategorie_Temp.sHotelId, KId = Kategorie_Temp.Id, sBez = Kategorie_Temp.sBezDe });
                    }
                }

                // Sorting by GEAENDERT_DATUM descending puts the most recently changed row of each
                // category first. The hotel id passes through Check_Eingaben before it is
                // concatenated, and the year comes from an int.
                DataTable_Verfuegbarkeit = SqlFunctions_Temp.Get_DataFromDatabase("select * from VERFUEGBARKEIT where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "' and JAHR='" + iJahr.ToString() + "' order by GEAENDERT_DATUM desc");
                if (DataTable_Verfuegbarkeit != null) {
                    for (int iDataTableVerfuegbarkeit = 0; iDataTableVerfuegbarkeit < DataTable_Verfuegbarkeit.Rows.Count; iDataTableVerfuegbarkeit++) {
                        // Each row is matched to its category by KATEGORIE_ID. Rows for categories
                        // not in the category list find no entry and are skipped.
                        Verfuegbarkeiten Verfuegbarkeiten_Temp = Verfuegbarkeitenliste_Temp.L_V.FirstOrDefault(o => o.KId == (Guid)Functions_Temp.Check_NullValues(DataTable_Verfuegbarkeit.Rows[iDataTableVerfuegbarkeit]["KATEGORIE_ID"], "GUID"));
                        if (Verfuegbarkeiten_Temp != null) {
                            // Only the first matching row fills an entry, because afterwards its
                            // day list is no longer empty. Older duplicate rows for the same
                            // category are therefore ignored, and the entry's Id is that newest
                            // row's ID.
                            if (Verfuegbarkeiten_Temp.L_V == null || Verfuegbarkeiten_Temp.L_V.Count <= 0) {
                                Verfuegbarkeiten_Temp.Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Verfuegbarkeit.Rows[iDataTableVerfuegbarkeit]["ID"], "GUID");
                                for (int iTag = iStart; iTag <= 366; iTag++) {
                                    // The column name is the day number padded to three digits.
                                    // For example, day 7 becomes TAG007.
                                    string sColumnTag = "TAG" + iTag.ToString().PadLeft(3, '0');
                                    // The date is 1 January of the row's year plus iTag − 1 days.
                                    // For example, iTag 60 gives 1 March in 2023 but 29 February
                                    // in 2024.
                                    DateTime dtDatum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Verfuegbarkeit.Rows[iDataTableVerfuegbarkeit]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                                    int iAnzahl = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Verfuegbarkeit.Rows[iDataTableVerfuegbarkeit][sColumnTag], "INT"));
                                    // In a year that is not a leap year, day 366 falls on 1
                                    // January of the next year. This check drops it, so the list
                                    // holds 365 or 366 days minus any skipped past days.
                                    if (dtDatum.Year == iJahr) {
                                        Verfuegbarkeiten_Temp.L_V.Add(new Verfuegbarkeit() { Datum = dtDatum, iAnz = iAnzahl });
                                    }
                                }
                            }
                        }
                    }
                }

                // This must run after filling, because it inserts zeroed rows only for entries
                // that found no database row. The inserted days are added to the returned list.
                Check_Listen(ref Verfuegbarkeitenliste_Temp, sHotelId, sUser);

                return Verfuegbarkeitenliste_Temp;
            }
            catch (Exception e) {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                // After logging, the exception is rethrown, so callers such as
                // Update_Verfuegbarkeiten receive the failure.
                throw;
            }
        }

        /// <summary>
        /// Aktualisiert die Verfuegbarkeiten in der Datenbank.
        /// </summary>
        /// <param name="Verfuegbarkeitenliste_Temp"></param>
        /// <param name="sHotelId"></param>
        /// <param name="sUser"></param>
        /// <returns></returns>
        public bool Update_Verfuegbarkeiten(Verfuegbarkeitenliste Verfuegbarkeitenliste_Temp, string sHotelId, string sUser) {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();
            Verfuegbarkeitenliste Verfuegbarkeitenliste_Datenbank;

            try {
                bool bError = false;
                List<AenderungenHrs> L_Aenderungen = new List<AenderungenHrs>();
                if (Verfuegbarkeitenliste_Temp != null) {
                    HRSFunctions HRSFunctionsRef = new HRSFunctions();

                    // The stored state is reloaded for the submitted year. This call can itself
                    // insert missing rows, and it is the reference used to detect which days
                    // changed.
                    Verfuegbarkeitenliste_Datenbank = Get_Verfuegbarkeitenliste(sHotelId, sUser, Verfuegbarkeitenliste_Temp.iJahr);
                    if (Verfuegbarkeitenliste_Temp.L_V != null) {
                        for(int iListVerfuegbarkeiten = 0; iListVerfuegbarkeiten < Verfuegbarkeitenliste_Temp.L_V.Count; iListVerfuegbarkeiten++) {
                            if(Verfuegbarkeitenliste_Temp.L_V[iListVerfuegbarkeiten].L_V != null) {
                                // Entries are paired by position, so the submitted list must hold
                                // its categories in the same order as Get_Verfuegbarkeitenliste
                                // returns them. A submitted day is kept only if the stored list
                                // has the same date with a different count. For example, suppose 3
                                // Jan is stored as 5 and submitted as 5, and 4 Jan is stored as 4
                                // and submitted as 2; only 4 Jan is kept. Days absent from the
                                // stored list, such as past days of the current year, are dropped.
                                // The submitted object is changed in place.
                                Verfuegbarkeitenliste_Temp.L_V[iListVerfuegbarkeiten].L_V = Verfuegbarkeitenliste_Temp.L_V[iListVerfuegbarkeiten].L_V.Where(x => Verfuegbarkeitenliste_Datenbank.L_V[iListVerfuegbarkeiten].L_V.Any(o => (o.iAnz != x.iAnz && o.Datum.Date == x.Datum.Date))).ToList();
                            }

                            try {
                                // A category with no changed days issues no SQL statement.
                                if (Verfuegbarkeitenliste_Temp.L_V[iListVerfuegbarkeiten].L_V != null && Verfuegbarkeitenliste_Temp.L_V[iListVerfuegbarkeiten].L_V.Count > 0) {
                                    AenderungenHrs Aenderungen_Temp = L_Aenderungen.FirstOrDefault(o => o.KategorieId == Verfuegbarkeitenliste_Temp.L_V[iListVerfuegbarkeiten].KId);
                                    if (Aenderungen_Temp == null) {
                                        Aenderungen_Temp = new AenderungenHrs() { List_Tage = new List<int>(), KategorieId = Verfuegbarkeitenliste_Temp.L_V[iListVerfuegbarkeiten].KId };
                                        L_Aenderungen.Add(Aenderungen_Temp);
                                    }

                                    string sSql;
                                    sSql = "update VERFUEGBARKEIT set ";

                                    for (int iVerfuegbarkeiten = 0; iVerfuegbarkeiten < Verfuegbarkeitenliste_Temp.L_V[iListVerfuegbarkeiten].L_V.Count; iVerfuegbarkeiten++) {
                                        // DayOfYear maps the date to its column. For example, 4
                                        // January becomes TAG004, and 31 December becomes TAG366
                                        // in a leap year.
                                        int iTag = Verfuegbarkeitenliste_Temp.L_V[iListVerfuegbarkeiten].L_V[iVerfuegbarkeiten].Datum.DayOfYear;
                                        string sColumnTag = "TAG" + iTag.ToString().PadLeft(3, '0');
                                        sSql += sColumnTag + "='" + Verfuegbarkeitenliste_Temp.L_V[iListVerfuegbarkeiten].L_V[iVerfuegbarkeiten].iAnz.ToString() + "', ";
                                        Aenderungen_Temp.List_Tage.Add(iTag);
                                    }
                                    // The loop leaves a trailing comma, which the GEAENDERT_VON
                                    // assignment then follows directly. The update targets the row
                                    // by the entry's Id and the hotel id, so the entry must carry
                                    // the ID from the loaded list.
                                    sSql += " GEAENDERT_VON='" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + Verfuegbarkeitenliste_Temp.L_V[iListVerfuegbarkeiten].Id.ToString() + "' and HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "'";
                                    SqlFunctions_Temp.Save_DataToDatabase(sSql, false);
                                }
                            }
                            catch (Exception e) {
                                // A failure affects only the current category. It is logged and
                                // flagged, and the loop goes on with the remaining categories.
                                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                                bError = true;
                            }
                        }
                    }

                    // The logged object is the filtered list from the filter above, so the
                    // protocol records only the days that actually changed.
                    Functions_Temp.Write_ProtokollDaten(new XmlSerializer(typeof(Verfuegbarkeitenliste)), Verfuegbarkeitenliste_Temp, "BEARBEITEN", "Verfügbarkeiten", sUser, sHotelId, Guid.Empty.ToString(), "");
                }

                // The method returns false if at least one category failed, even though other
                // categories may already have been written.
                if(bError) {
                    return false;
                }

                return true;
            }
            catch (Exception e) {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Aktualisiert die Verfuegbarkeiten in der Datenbank.
        /// </summary>
        /// <param name="Verfuegbarkeitenliste_Temp"></param>
        /// <param name="sHotelId"></param>
        /// <param name="sUser"></param>
        /// <returns></returns>
        public bool Update_VerfuegbarkeitenAusfuellhilfe(Verfuegbarkeitenliste Verfuegbarkeitenliste_Temp, string sHotelId, string sUser) {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try {
                bool bError = false;
                List<AenderungenHrs> L_Aenderungen = new List<AenderungenHrs>();
                // Rows of another year are created once per year, not once per category.
                HashSet<int> L_JahrAngelegt = new HashSet<int>();
                if (Verfuegbarkeitenliste_Temp != null) {
                    HRSFunctions HRSFunctionsRef = new HRSFunctions();

                    if (Verfuegbarkeitenliste_Temp.L_V != null) {
                        for (int iListVerfuegbarkeiten = 0; iListVerfuegbarkeiten < Verfuegbarkeitenliste_Temp.L_V.Count; iListVerfuegbarkeiten++) {
                            // Only categories with a non-blank value that passes Check_Integer
                            // after trimming are written. Categories left blank keep their stored
                            // counts.
                            if (!string.IsNullOrWhiteSpace(Verfuegbarkeitenliste_Temp.L_V[iListVerfuegbarkeiten].sAnz) && Functions_Temp.Check_Integer(Verfuegbarkeitenliste_Temp.L_V[iListVerfuegbarkeiten].sAnz.Trim())) {
                                // The range is split into calendar years, because each year has
                                // its own row and its own day-number columns.
                                for (int iJahr = Verfuegbarkeitenliste_Temp.Ausfuellhilfe_Von.Year; iJahr <= Verfuegbarkeitenliste_Temp.Ausfuellhilfe_Bis.Year; iJahr++) {
                                    try {
                                        AenderungenHrs Aenderungen_Temp = L_Aenderungen.FirstOrDefault(o => o.KategorieId == Verfuegbarkeitenliste_Temp.L_V[iListVerfuegbarkeiten].KId);
                                        if (Aenderungen_Temp == null) {
                                            Aenderungen_Temp = new AenderungenHrs() { List_Tage = new List<int>(), KategorieId = Verfuegbarkeitenliste_Temp.L_V[iListVerfuegbarkeiten].KId };
                                            L_Aenderungen.Add(Aenderungen_Temp);
                                        }

                                        // The first and last years keep the given boundary dates,
                                        // while the years between are widened to the full year.
                                        // For example, 15 Nov 2024 to 10 Feb 2025 gives 15 Nov–31
                                        // Dec for 2024 and 1 Jan–10 Feb for 2025.
                                        DateTime dtVon = Verfuegbarkeitenliste_Temp.Ausfuellhilfe_Von,
                                                        dtBis = Verfuegbarkeitenliste_Temp.Ausfuellhilfe_Bis;
                                        if (iJahr != Verfuegbarkeitenliste_Temp.Ausfuellhilfe_Von.Year) {
                                            dtVon = new DateTime(iJahr, 1, 1);
                                        }
                                        if (iJahr != Verfuegbarkeitenliste_Temp.Ausfuellhilfe_Bis.Year) {
                                            dtBis = new DateTime(iJahr, 12, 31);
                                        }

                                        // Loading another year runs Check_Listen, which creates
                                        // any missing rows, so the following update has a row to
                                        // hit. HashSet.Add returns false on repeats, so this
                                        // happens once per year. No load is done for the list's
                                        // own year, which assumes those rows already exist.
                                        if (iJahr != Verfuegbarkeitenliste_Temp.iJahr && L_JahrAngelegt.Add(iJahr)) {
                                            Get_Verfuegbarkeitenliste(sHotelId, sUser, iJahr);
                                        }

                                        string sSql;
                                        sSql = "update VERFUEGBARKEIT set ";
                                        // Both bounds lie in the same year after the clamping
                                        // above, so their day numbers form a valid ascending
                                        // range.
                                        for (int iTag = dtVon.DayOfYear; iTag <= dtBis.DayOfYear; iTag++) {
                                            bool bUebernehmen = false;

                                            // The date is rebuilt from the day number only to look
                                            // up its weekday.
                                            DateTime dtDatum = new DateTime(dtVon.Year, 1, 1);
                                            dtDatum = dtDatum.AddDays(iTag - 1);
                                            // The seven weekday flags decide which days receive
                                            // the value. For example, if only bSa and bSo are set,
                                            // only weekends in the range are written.
                                            switch (dtDatum.DayOfWeek) {
                                                case System.DayOfWeek.Sunday:
                                                    bUebernehmen = Verfuegbarkeitenliste_Temp.bSo;
                                                    break;
                                                case System.DayOfWeek.Monday:
                                                    bUebernehmen = Verfuegbarkeitenliste_Temp.bMo;
                                                    break;
                                                case System.DayOfWeek.Tuesday:
                                                    bUebernehmen = Verfuegbarkeitenliste_Temp.bDi;
                                                    break;
                                                case System.DayOfWeek.Wednesday:
                                                    bUebernehmen = Verfuegbarkeitenliste_Temp.bMi;
                                                    break;
                                                case System.DayOfWeek.Thursday:
                                                    bUebernehmen = Verfuegbarkeitenliste_Temp.bDo;
                                                    break;
                                                case System.DayOfWeek.Friday:
                                                    bUebernehmen = Verfuegbarkeitenliste_Temp.bFr;
                                                    break;
                                                case System.DayOfWeek.Saturday:
                                                    bUebernehmen = Verfuegbarkeitenliste_Temp.bSa;
                                                    break;
                                            }
                                            if (bUebernehmen) {
                                                string sColumnTag = "TAG" + iTag.ToString().PadLeft(3, '0');
                                                // The value is inserted as sAnz holds it; the
                                                // integer check above was made on the trimmed text.
                                                sSql += sColumnTag + "='" + Verfuegbarkeitenliste_Temp.L_V[iListVerfuegbarkeiten].sAnz + "', ";
                                                Aenderungen_Temp.List_Tage.Add(iTag);
                                            }
                                        }
                                        // The update selects by KATEGORIE_ID, JAHR and HOTEL_ID
                                        // rather than by row ID, so it affects every row of that
                                        // category and year. If no day matched a flag, only the
                                        // change fields are updated.
                                        sSql += " GEAENDERT_VON='" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where KATEGORIE_ID='" + Verfuegbarkeitenliste_Temp.L_V[iListVerfuegbarkeiten].KId.ToString() + "' and JAHR='" + iJahr.ToString() + "' and HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "'";
                                        SqlFunctions_Temp.Save_DataToDatabase(sSql, false);
                                    }
                                    catch (Exception e) {
                                        // A failure affects only this category and year. It is
                                        // logged and flagged, and the loops continue.
                                        Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                                        bError = true;
                                    }
                                }
                            }
                        }
                    }

                    // The whole submitted object is logged, including the range and weekday flags,
                    // under the action name "BEARBEITEN AUSFUELLHILFE".
                    Functions_Temp.Write_ProtokollDaten(new XmlSerializer(typeof(Verfuegbarkeitenliste)), Verfuegbarkeitenliste_Temp, "BEARBEITEN AUSFUELLHILFE", "Verfügbarkeiten", sUser, sHotelId, Guid.Empty.ToString(), "");
                }

                if (bError) {
                    return false;
                }

                return true;
            }
            catch (Exception e) {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Walks the loaded list and inserts a database row for each entry whose day list is empty.
        /// Entries whose day list is null are skipped.
        /// </summary>
        private void Check_Listen(ref Verfuegbarkeitenliste Verfuegbarkeitenliste_Temp, string sHotelId, string sUser) {
            Functions Functions_Temp = new Functions();

            try {
                if (Verfuegbarkeitenliste_Temp != null) {
                    if (Verfuegbarkeitenliste_Temp.L_V != null) {
                        for (int iListVerfuegbarkeiten = 0; iListVerfuegbarkeiten < Verfuegbarkeitenliste_Temp.L_V.Count; iListVerfuegbarkeiten++) {
                            if (Verfuegbarkeitenliste_Temp.L_V[iListVerfuegbarkeiten].L_V != null && Verfuegbarkeitenliste_Temp.L_V[iListVerfuegbarkeiten].L_V.Count == 0) {
                                // The entry's own sHotelId, taken from the category, is passed to
                                // the insert rather than the sHotelId parameter.
                                Insert_Verfuegbarkeiten(ref Verfuegbarkeitenliste_Temp, Verfuegbarkeitenliste_Temp.L_V[iListVerfuegbarkeiten].KId, Verfuegbarkeitenliste_Temp.iJahr, Verfuegbarkeitenliste_Temp.L_V[iListVerfuegbarkeiten].sHotelId, sUser);
                            }
                        }
                    }
                }
            }
            catch (Exception e) {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Inserts one row in which every day column is '0', then fills the matching in-memory
        /// entry with the new ID and zero-count days. Any exception is logged and rethrown through
        /// Check_Listen to the reader.
        /// </summary>
        private void Insert_Verfuegbarkeiten(ref Verfuegbarkeitenliste Verfuegbarkeitenliste_Temp, Guid KategorieId, int iJahr, string sHotelId, string sUser) {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try {
                // The same start rule as in Get_Verfuegbarkeitenliste keeps a newly inserted entry
                // in the same shape as one loaded from the database.
                int iStart = 1;
                if (iJahr == DateTime.Now.Year) {
                    iStart = DateTime.Now.DayOfYear;
                }

                // The ID is generated here so that it can be stored on the in-memory entry without
                // reading the row back.
                Guid NewId_Temp = Guid.NewGuid();
                string sSqlColumn = "insert VERFUEGBARKEIT (ID, HOTEL_ID, KATEGORIE_ID, JAHR, ";
                string sSqlValues = "values('" + NewId_Temp.ToString() + "', '" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "', '" + KategorieId.ToString() + "', '" + iJahr.ToString() + "', ";
                // All 366 day columns are always written, even in a year that is not a leap year;
                // TAG366 then stays 0 and is never read.
                for (int iTag = 1; iTag <= 366; iTag++) {
                    string sColumnTag = "TAG" + iTag.ToString().PadLeft(3, '0');
                    sSqlColumn += sColumnTag + ", ";
                    sSqlValues += "'" + 0.ToString() + "', ";
                }
                // Both the creation and the change audit fields are set to the same user and the
                // current time.
                sSqlColumn += "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) ";
                sSqlValues += "'" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "', '" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "')";
                SqlFunctions_Temp.Save_DataToDatabase(sSqlColumn + sSqlValues, false);

                // Only the first entry with this category id receives the new ID and days.
                Verfuegbarkeiten Verfuegbarkeiten_Temp = Verfuegbarkeitenliste_Temp.L_V.FirstOrDefault(o => o.KId == KategorieId);
                if (Verfuegbarkeiten_Temp != null) {
                    Verfuegbarkeiten_Temp.Id = NewId_Temp;
                    for (int iTag = iStart; iTag <= 366; iTag++) {
                        DateTime dtDatum = new DateTime(iJahr, 1, 1).AddDays(iTag - 1);
                        // This drops day 366 in a year that is not a leap year, as the loader
                        // does, because that date belongs to the next year.
                        if (dtDatum.Year == iJahr) {
                            Verfuegbarkeit Verfuegbarkeit_Temp = new Verfuegbarkeit() { Datum = dtDatum, iAnz = 0 };
                            Verfuegbarkeiten_Temp.L_V.Add(Verfuegbarkeit_Temp);
                        }
                    }
                }
            }
            catch (Exception e) {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }
        #endregion
    }
}
