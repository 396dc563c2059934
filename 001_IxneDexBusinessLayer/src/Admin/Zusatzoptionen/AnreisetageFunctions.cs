/*
 * Loads, creates and updates per-category arrival-day flags kept in the ANREISETAGE table. Each
 * row holds one hotel, one category and one year, with one column per day from TAG001 to TAG366.
 * Get_Anreisetage builds one AnreisetageKategorie for each category in the category list and fills
 * it with one Aktiv entry per date from the newest stored row. For any category left empty,
 * Insert_Anreisetage writes an all-false row. Update_Anreisetage reloads that stored state through
 * Get_Anreisetage and writes back only the dates whose flag changed.
 * Update_AnreisetageAusfuellhilfe applies a weekday pattern over a date range, first calling
 * Get_Anreisetage for other years so their rows exist.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using IxneDex.Database;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using System.Xml.Serialization;
using System.Reflection;

namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen
{
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    /// <summary>
    /// Holds no state: each method creates its own Functions and SqlFunctions, so instances can be
    /// created freely per call.
    /// </summary>
    public class AnreisetageFunctions
    {
        public AnreisetageFunctions()
        {
        }

        /// <summary>
        /// Registers a quick-access entry for the given year, with German and English captions that
        /// both embed the year. Exceptions are only logged, so the caller gets no sign of failure.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser, int iJahr)
        {
            Functions Functions_Temp = new Functions();

            try
            {
                Functions_Temp.Set_Schnellzugriff(sHotelId, "Anreise", "Edit", iJahr.ToString(), "", sUser, "Gesperrte Anreisetage (" + iJahr.ToString() + ")", "Blocked Arrival Days (" + iJahr.ToString() + ")");
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns the year's flags for every category and can insert rows as a side effect.
        /// Exceptions are logged and then rethrown to the caller.
        /// </summary>
        public Anreisetage Get_Anreisetage(int iJahr, string sHotelId, string sUser)
        {
            DataTable DataTable_Temp;
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();
            
            try
            {
                // Past days of the current year are never loaded. If today is day 40, entries
                // start at day 40. Any other year, past or future, starts at day 1.
                int  iBeginnJahr = 1;
                if (iJahr == DateTime.Now.Year)
                {
                    iBeginnJahr = DateTime.Now.DayOfYear;
                }

                Anreisetage Anreisetage_Temp = new Anreisetage()
                {
                    L_AnK = new List<AnreisetageKategorie>(),
                    iJahr = iJahr
                };

                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                // This list sets the order of L_AnK and decides which stored rows are used: rows
                // whose KATEGORIE_ID matches no listed category find no entry at 77 and are
                // skipped.
                List<Kategorie> L_K = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                if(L_K != null)
                {
                    foreach (Kategorie Kategorie_Temp in L_K)
                    {
                        Anreisetage_Temp.L_AnK.Add(new AnreisetageKategorie()
                        {
                            L_A = new List<Aktiv>(),
                            sHotelId = sHotelId,
                            KId = Kategorie_Temp.Id,
                            sBez = Kategorie_Temp.sBezDe
                        });
                    }
                }

                // Newest rows come first. Together with the L_A.Count == 0 test at 79, only the
                // most recently changed row per category is read, and older duplicates are
                // ignored.
                DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from ANREISETAGE where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "' and JAHR='" + iJahr.ToString() + "' order by GEAENDERT_DATUM desc");

                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    if(Anreisetage_Temp != null)
                    {
                        AnreisetageKategorie AnreisetageKategorie_Temp = Anreisetage_Temp.L_AnK.FirstOrDefault(o => o.KId == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));

                        if (AnreisetageKategorie_Temp != null && AnreisetageKategorie_Temp.L_A.Count == 0)
                        {
                            AnreisetageKategorie_Temp.Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID");

                            // The loop always runs to 366. In a non-leap year, day 366 is 1
                            // January plus 365 days, which is 1 January of the next year. The Year
                            // check at 89 drops that entry.
                            for (int iTag = iBeginnJahr; iTag <= 366; iTag++)
                            {
                                // Builds the column name from the day number, padded to three
                                // digits; day 7 becomes TAG007.
                                string sTag = "TAG" + iTag.ToString().PadLeft(3, '0');
                                // JAHR comes from the row itself, but the query filters on iJahr,
                                // so this is the same year as the one requested.
                                DateTime Datum_Temp = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                                bool b_Aktiv = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sTag], "BOOL"));

                                if (Datum_Temp.Year == iJahr)
                                {
                                    AnreisetageKategorie_Temp.L_A.Add(new Aktiv()
                                    {
                                        Datum = Datum_Temp,
                                        bAktiv = b_Aktiv
                                    });
                                }
                            }
                        }
                    }
                }

                if(Anreisetage_Temp.L_AnK != null)
                {
                    // A category still without entries has no stored row. Insert_Anreisetage
                    // creates that row and fills L_A on the same object, so the caller receives a
                    // complete list.
                    for (int i = 0; i < Anreisetage_Temp.L_AnK.Count; i++)
                    {
                        if (Anreisetage_Temp.L_AnK[i].L_A != null && Anreisetage_Temp.L_AnK[i].L_A.Count == 0)
                        {
                            Insert_Anreisetage(ref Anreisetage_Temp, Anreisetage_Temp.L_AnK[i].KId, iJahr, sHotelId, sUser);
                        }
                    }
                }
                
                return Anreisetage_Temp;
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns true when every category update succeeded or the input is null. It returns false
        /// if any single category failed or an outer exception occurred. bOK is set only when a
        /// failure happens, and the result is its inverse.
        /// </summary>
        public bool Update_Anreisetage(Anreisetage Anreisetage_Temp, string sHotelId, string sUser)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                bool bOK = false;

                if (Anreisetage_Temp != null)
                {
                    // Reloading also inserts any missing rows. The comparison below pairs
                    // categories by list index, so the caller's L_AnK must be in the same order as
                    // the stored list and no longer than it.
                    Anreisetage Anreisetage_Datenbank = Get_Anreisetage(Anreisetage_Temp.iJahr, sHotelId, sUser);

                    if (Anreisetage_Temp.L_AnK != null)
                    {
                        for (int iListAnreiseZulassen = 0; iListAnreiseZulassen < Anreisetage_Temp.L_AnK.Count; iListAnreiseZulassen++)
                        {
                            if (Anreisetage_Temp.L_AnK[iListAnreiseZulassen].L_A != null)
                            {
                                // Keeps a submitted entry only if the stored entry for the same
                                // date holds a different flag. Stored false with submitted true is
                                // kept; equal values are dropped; dates missing from the stored
                                // list, such as past days of the current year, are dropped. L_A is
                                // replaced in place, so the audit log at 172 records only the
                                // changed dates.
                                Anreisetage_Temp.L_AnK[iListAnreiseZulassen].L_A = (from x in Anreisetage_Temp.L_AnK[iListAnreiseZulassen].L_A
                                                                                    where ((from o in Anreisetage_Datenbank.L_AnK[iListAnreiseZulassen].L_A
                                                                                            where o.bAktiv != x.bAktiv && o.Datum.Date == x.Datum.Date
                                                                                            select o).Any())
                                                                                    select x).ToList();
                            }

                            // Each category has its own try, so a failed update is logged and the
                            // remaining categories are still written.
                            try
                            {
                                if (Anreisetage_Temp.L_AnK[iListAnreiseZulassen].L_A != null && Anreisetage_Temp.L_AnK[iListAnreiseZulassen].L_A.Count > 0)
                                {
                                    // Builds one UPDATE with a TAGnnn='True' or 'False' assignment
                                    // for each changed date, taking the column from DayOfYear. The
                                    // trailing ", " of the last assignment is followed by the
                                    // audit columns, so the SET list stays well-formed.
                                    string sQuery = "update ANREISETAGE set ";
                                    for (int i = 0; i < Anreisetage_Temp.L_AnK[iListAnreiseZulassen].L_A.Count; i++)
                                    {
                                        DateTime Datum_Temp = Anreisetage_Temp.L_AnK[iListAnreiseZulassen].L_A[i].Datum;
                                        int iTage = Datum_Temp.DayOfYear;
                                        string sTage = "TAG" + iTage.ToString().PadLeft(3, '0');
                                        sQuery = sQuery + sTage + "='" + Anreisetage_Temp.L_AnK[iListAnreiseZulassen].L_A[i].bAktiv.ToString() + "', ";
                                    }
                                    // The row is matched by the Id taken from the caller's
                                    // category entry and by hotel, not by year or category.
                                    sQuery = sQuery + " GEAENDERT_VON='" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now + "' where ID='" + Anreisetage_Temp.L_AnK[iListAnreiseZulassen].Id + "' and HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "'";
                                    SqlFunctions_Temp.Save_DataToDatabase(sQuery, false);
                                }
                            }
                            catch (Exception ex)
                            {
                                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                bOK = true;
                            }
                        }
                    }

                    // The audit entry is written even when some category updates failed.
                    Functions_Temp.Write_ProtokollDaten(new XmlSerializer(typeof(Anreisetage)), Anreisetage_Temp, "BEARBEITEN", "Anreisetage", sUser, sHotelId, Guid.Empty.ToString(), "");
                }

                if (bOK == true)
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
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// For every category whose bAktiv or bNichtAktiv is set, writes bAktiv to each date in
        /// Ausfuellhilfe_Von..Ausfuellhilfe_Bis that falls on a selected weekday (bMo..bSo). When
        /// only bNichtAktiv is set, 'False' is written. The return value follows the same rule as
        /// Update_Anreisetage.
        /// </summary>
        public bool Update_AnreisetageAusfuellhilfe(Anreisetage Anreisetage_Temp, string sHotelId, string sUser)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                bool bOK = false;
                // Rows of another year are created once per year, not once per category.
                HashSet<int> L_JahrAngelegt = new HashSet<int>();

                if (Anreisetage_Temp != null)
                {
                    if (Anreisetage_Temp.L_AnK != null)
                    {
                        for (int i = 0; i < Anreisetage_Temp.L_AnK.Count; i++)
                        {
                            if (Anreisetage_Temp.L_AnK[i].bAktiv || Anreisetage_Temp.L_AnK[i].bNichtAktiv)
                            {
                                // Splits the range into calendar years. For a range from 20
                                // November of year Y to 10 February of Y+1, year Y covers 20
                                // November to 31 December, and year Y+1 covers 1 January to 10
                                // February.
                                for (int iYear = Anreisetage_Temp.Ausfuellhilfe_Von.Year; iYear <= Anreisetage_Temp.Ausfuellhilfe_Bis.Year; iYear++)
                                {
                                    try
                                    {
                                        DateTime Von_Temp;
                                        DateTime Bis_Temp;

                                        Von_Temp = Anreisetage_Temp.Ausfuellhilfe_Von;
                                        Bis_Temp = Anreisetage_Temp.Ausfuellhilfe_Bis;

                                        if (iYear != Anreisetage_Temp.Ausfuellhilfe_Von.Year)
                                        {
                                            Von_Temp = new DateTime(iYear, 1, 1);
                                        }

                                        // The result is discarded; the call only ensures rows
                                        // exist for years other than iJahr. HashSet.Add returns
                                        // false on a repeat, so later categories skip the reload
                                        // for that year.
                                        if (iYear != Anreisetage_Temp.iJahr && L_JahrAngelegt.Add(iYear))
                                        {
                                            Get_Anreisetage(iYear, sHotelId, sUser);
                                        }

                                        if (iYear != Anreisetage_Temp.Ausfuellhilfe_Bis.Year)
                                        {
                                            Bis_Temp = new DateTime(iYear, 12, 31);
                                        }

                                        string sQuery = "update ANREISETAGE set ";
                                        // Looping by day-of-year keeps the loop index equal to the
                                        // TAGnnn column number. If the start day is after the end
                                        // day in the same year, nothing is added.
                                        for (int iTag = Von_Temp.DayOfYear; iTag <= Bis_Temp.DayOfYear; iTag++)
                                        {
                                            bool bTag_OK = false;

                                            // Rebuilds the date from the day number only to find
                                            // its weekday for the switch below.
                                            DateTime Datum_Temp = new DateTime(Von_Temp.Year, 1, 1);
                                            Datum_Temp = Datum_Temp.AddDays(iTag - 1);
                                            switch (Datum_Temp.DayOfWeek)
                                            {
                                                case DayOfWeek.Sunday:
                                                    bTag_OK = Anreisetage_Temp.bSo;
                                                    break;
                                                case DayOfWeek.Monday:
                                                    bTag_OK = Anreisetage_Temp.bMo;
                                                    break;
                                                case DayOfWeek.Tuesday:
                                                    bTag_OK = Anreisetage_Temp.bDi;
                                                    break;
                                                case DayOfWeek.Wednesday:
                                                    bTag_OK = Anreisetage_Temp.bMi;
                                                    break;
                                                case DayOfWeek.Thursday:
                                                    bTag_OK = Anreisetage_Temp.bDo;
                                                    break;
                                                case DayOfWeek.Friday:
                                                    bTag_OK = Anreisetage_Temp.bFr;
                                                    break;
                                                case DayOfWeek.Saturday:
                                                    bTag_OK = Anreisetage_Temp.bSa;
                                                    break;
                                            }
                                            // If no day in the range matches a selected weekday,
                                            // the query holds only the audit columns and still
                                            // runs, so GEAENDERT_VON and GEAENDERT_DATUM change
                                            // anyway.
                                            if (bTag_OK == true)
                                            {
                                                string sTag = "TAG" + iTag.ToString().PadLeft(3, '0');
                                                sQuery = sQuery + sTag + "='" + Anreisetage_Temp.L_AnK[i].bAktiv + "', ";
                                            }
                                        }
                                        // Matches by category, year and hotel instead of row Id,
                                        // so every stored row of that category and year is
                                        // updated, including older duplicates.
                                        sQuery = sQuery + " GEAENDERT_VON='" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now + "' where KATEGORIE_ID='" + Anreisetage_Temp.L_AnK[i].KId + "' and JAHR='" + iYear.ToString() + "' and HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "'";
                                        SqlFunctions_Temp.Save_DataToDatabase(sQuery, false);
                                    }
                                    catch (Exception ex)
                                    {
                                        // A failure in one year is logged and the loop goes on to
                                        // the next year and category.
                                        Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                        bOK = true;
                                    }
                                }
                            }
                        }
                    }

                    Functions_Temp.Write_ProtokollDaten(new XmlSerializer(typeof(Anreisetage)), Anreisetage_Temp, "BEARBEITEN AUSFUELLHILFE", "Anreisetage", sUser, sHotelId, Guid.Empty.ToString(), "");
                }

                if (bOK == true)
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
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Writes a new row with a fresh Guid, 'False' in all 366 day columns and both creation and
        /// change audit fields. It then gives the matching category in the passed object that Id
        /// and false entries. After logging, an exception is rethrown to Get_Anreisetage, which
        /// logs it again.
        /// </summary>
        private void Insert_Anreisetage(ref Anreisetage Anreisetage_Temp, Guid KategorieId, int iJahr, string sHotelId, string sUser)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                int iBeginnJahr = 1;
                if (iJahr == DateTime.Now.Year)
                {
                    iBeginnJahr = DateTime.Now.DayOfYear;
                }

                Guid ID_Temp = Guid.NewGuid();

                string sQuery = "insert ANREISETAGE (ID, HOTEL_ID, KATEGORIE_ID, JAHR, ";
                string sQueryValues = "values('" + ID_Temp + "', '" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "', '" + KategorieId + "', '" + iJahr.ToString() + "', ";
                // All 366 columns are written even for a non-leap year. That keeps the column list
                // fixed, and the readers skip the extra day by its year.
                for (int iTag = 1; iTag <= 366; iTag++)
                {
                    string sTag = "TAG" + iTag.ToString().PadLeft(3, '0');
                    sQuery = sQuery + sTag + ", ";
                    sQueryValues = sQueryValues + "'" + false.ToString() + "', ";
                }
                sQuery = sQuery + "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) ";
                sQueryValues = sQueryValues + "'" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "', '" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "')";
                SqlFunctions_Temp.Save_DataToDatabase(sQuery + sQueryValues, false);

                AnreisetageKategorie AnreisetageKategorie_Temp = Anreisetage_Temp.L_AnK.FirstOrDefault(o => o.KId == KategorieId);
                if(AnreisetageKategorie_Temp != null)
                {
                    AnreisetageKategorie_Temp.Id = ID_Temp;

                    // Uses the same start day and year filter as Get_Anreisetage, so a newly
                    // inserted category gets the same date list as a loaded one.
                    for (int iTag = iBeginnJahr; iTag <= 366; iTag++)
                    {
                        DateTime Datum_Temp = new DateTime(iJahr, 1, 1).AddDays(iTag - 1);
                        if (Datum_Temp.Year == iJahr)
                        {
                            AnreisetageKategorie_Temp.L_A.Add(new Aktiv()
                            {
                                Datum = Datum_Temp,
                                bAktiv = false
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
