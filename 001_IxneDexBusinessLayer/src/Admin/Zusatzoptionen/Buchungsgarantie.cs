/*
 * Builds and maintains, per hotel and year, a calendar of booking-guarantee flags for each room
 * category. The flags are stored as one BUCHUNGSGARANTIE row per hotel, category and year, with
 * day columns TAG001 to TAG366. Get_Buchungsgarantie reads the categories and matches them to the
 * year's rows, turning the day columns into dated Aktiv entries; for categories without a row it
 * creates an all-False one through Insert_Buchungsgarantie. Update_Buchungsgarantie writes only
 * the days whose flag differs from what Get_Buchungsgarantie returns.
 * Update_BuchungsgarantieAusfuellhilfe fills a date range by weekday across years, first calling
 * Get_Buchungsgarantie so the rows exist, and both updates log the submitted object and report
 * failures by returning false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Web;
using System.Reflection;
using System.Xml.Serialization;

using IxneDex.Database;

namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen
{
    /// <summary>
    /// Objekt: Buchungsgarantie
    /// </summary>
    public class Buchungsgarantie : Ausfuellhilfe
    {
        /// <summary>
        /// Jahr
        /// </summary>
        public int iJahr { set; get; }

        /// <summary>
        /// Liste Buchungsgarantie Kategorien
        /// </summary>
        [Display(Name = "AngebotKalender", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public List<BuchungsgarantieKategorie> L_BK { set; get; }
    }

    /// <summary>
    /// Objekt: Buchungsgarantie Kategorie
    /// </summary>
    public class BuchungsgarantieKategorie
    {
        /// <summary>
        /// ID
        /// </summary>
        [Key]
        public Guid Id { set; get; }

        /// <summary>
        /// Hotel-Id
        /// </summary>
        public string sHotelId { set; get; }

        /// <summary>
        /// ID der Kategorie
        /// </summary>
        [Required]
        public Guid KId { set; get;}

        /// <summary>
        /// Bezeichnung
        /// </summary>
        public string sBez { set; get; }

        /// <summary>
        /// Fill-in marker: a category takes part in Update_BuchungsgarantieAusfuellhilfe when this
        /// or bNichtAktiv is set, and this value is what gets written into the chosen days, so with
        /// only bNichtAktiv set those days become False.
        /// </summary>
        public bool bAktiv { set;get;}

        /// <summary>
        /// Only selects the category for the fill-in; its own value is never written, because the
        /// day columns always receive bAktiv.
        /// </summary>
        public bool bNichtAktiv { set;get;}

        /// <summary>
        /// Liste der Tage (aktiv/nicht aktiv)
        /// </summary>
        public List<Aktiv> L_A { set; get; }
    }

    /// <summary>
    /// Funktionen: Buchungsgarantie
    /// </summary>
    public class BuchungsgarantieFunctions
    {
        /// <summary>
        /// Speichern Schnellzugriff
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser, int iJahr)
        {
            // Created before the try so the catch can log through the same instance.
            Functions Functions_Temp = new Functions();
            try
            {
                // Registers a quick-access entry for the Buchungsgarantie edit view, with the year
                // as argument and a German and an English label, e.g. year N gives
                // "Buchungsgarantie (N)".
                Functions_Temp.Set_Schnellzugriff(sHotelId, "Buchungsgarantie", "Edit",
                    iJahr.ToString(),"", sUser, "Buchungsgarantie (" + iJahr.ToString() + ")", "Booking guarantee (" + iJahr.ToString() + ")");
            }
            catch (Exception e)
            {
                // Failures are only logged; the caller gets neither an exception nor a result.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, 
                    e.Message, e.StackTrace);
            }
        }

        /// <summary>
        /// Ermitteln aller Buchungsgarantien
        /// </summary>
        /// <returns>Objekt Buchungsgarantie</returns>
        public Buchungsgarantie Get_Buchungsgarantie(int iJahr, string sHotelId, string sUser)
        {
            DataTable DataTable_Temp;
            
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();
            try
            {
                // First day column to read: 1 for past and future years, today's day-of-year for
                // the current year, so days already past are left out of the lists.
                int iTag = 1;
                if (iJahr == DateTime.Now.Year)
                {
                    iTag = DateTime.Now.DayOfYear;
                }

                // L_BK starts empty so the result is usable even when the category lookup returns
                // null.
                Buchungsgarantie Buchungsgarantie_Temp = new Buchungsgarantie()
                {
                    L_BK = new List<BuchungsgarantieKategorie>(),
                    iJahr = iJahr
                };

                Konfiguration.KategorieFunctions KategorieFunctions_Temp = new Konfiguration.KategorieFunctions();
                // Each returned category becomes one BuchungsgarantieKategorie with an empty L_A
                // and its German name as label; its Id stays empty until a row is matched or
                // inserted.
                List<Konfiguration.Kategorie> L_Kategorie_Temp = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                if (L_Kategorie_Temp != null)
                {
                    foreach (Konfiguration.Kategorie Kategorie_Temp in L_Kategorie_Temp)
                    {
                        Buchungsgarantie_Temp.L_BK.Add(new BuchungsgarantieKategorie
                        {
                            L_A = new List<Aktiv>(),
                            sHotelId = sHotelId,
                            KId = Kategorie_Temp.Id,
                            sBez = Kategorie_Temp.sBezDe
                        });
                    }
                }

                // Reads every row of this hotel and year; the hotel id passes through
                // Check_Eingaben before it is placed in the query text.
                DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from BUCHUNGSGARANTIE where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) +
                    "' and JAHR='" + iJahr.ToString() + "'");
                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    if (Buchungsgarantie_Temp != null)
                    {
                        // Links the row to its category by KATEGORIE_ID; rows whose category is
                        // not in the list are ignored.
                        BuchungsgarantieKategorie BuchungsgarantieKategorie_Temp = Buchungsgarantie_Temp.L_BK.FirstOrDefault(o => o.KId == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                        if (BuchungsgarantieKategorie_Temp != null)
                        {
                            // The row's key is kept on the category, and Update_Buchungsgarantie
                            // uses it in its where clause.
                            BuchungsgarantieKategorie_Temp.Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID");

                            // Walks the column numbers from iTag up to 366, the table having one
                            // column for each possible day of a leap year.
                            for (int l = iTag; l <= 366; l++)
                            {
                                // Column names are zero padded to three digits, e.g. 7 gives
                                // TAG007 and 123 gives TAG123.
                                string sTag = "TAG" + l.ToString().PadLeft(3, '0');
                                // Column l maps to 1 January plus l-1 days, so l=1 is 1 January,
                                // and l=60 is 29 February in a leap year but 1 March otherwise.
                                DateTime Datum_Temp = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(l - 1);
                                bool bAktiv_Temp = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sTag], "BOOL"));

                                // Drops column 366 in non-leap years: 1 January plus 365 days
                                // lands in the next year, so that column has no date in iJahr.
                                if (Datum_Temp.Year == iJahr)
                                {
                                    BuchungsgarantieKategorie_Temp.L_A.Add(new Aktiv
                                    {
                                        Datum = Datum_Temp,
                                        bAktiv = bAktiv_Temp
                                    });
                                }
                            }
                        }
                    }
                }

                // Datensätze welche nicht in der DB enthalten sind anlegen
                if (Buchungsgarantie_Temp.L_BK != null)
                {
                    // After matching, a category whose L_A is still empty had no row for this
                    // year, because a matched row always yields at least one day (iTag never
                    // exceeds the year's last day).
                    for (int i = 0; i < Buchungsgarantie_Temp.L_BK.Count; i++)
                    {
                        if (Buchungsgarantie_Temp.L_BK[i].L_A != null)
                        {
                            if (Buchungsgarantie_Temp.L_BK[i].L_A.Count == 0)
                            {
                                // Inserts an all-False row and fills the same category object, so
                                // the returned result already carries the new Id and days.
                                Insert_Buchungsgarantie(ref Buchungsgarantie_Temp, Buchungsgarantie_Temp.L_BK[i].KId, iJahr, 
                                    sHotelId, sUser);
                            }
                        }
                    }
                }

                // Besides the result, callers rely on the side effect that every listed category
                // now has a row for iJahr.
                return Buchungsgarantie_Temp;
            }
            catch (Exception e)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodInfo.GetCurrentMethod().Name,
                    e.Message, e.StackTrace);

                // Logged and rethrown so callers see the failure; errors from
                // Insert_Buchungsgarantie are logged there and once more here.
                throw;
            }
        }

        /// <summary>
        /// Buchungsgarantie aktualisieren
        /// </summary>
        /// <param name="Buchungsgarantie_Temp">Buchungsgarantie Kategorie</param>
        /// <returns>true/false</returns>
        public bool Update_Buchungsgarantie(Buchungsgarantie Buchungsgarantie_Temp, string sHotelId, string sUser)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();
            try
            {
                bool bFehler_Temp = false;
                // A null argument skips all work and logging and returns true.
                if (Buchungsgarantie_Temp != null)
                {
                    // Daten aus der Datenbank laden zwecks Ermittlung der Logbucheintraege
                    Buchungsgarantie Buchungsgarantie_Datenbank = Get_Buchungsgarantie(Buchungsgarantie_Temp.iJahr, sHotelId, sUser);
                    
                    // Each category's L_A is replaced in place by the filtered list, so the
                    // caller's object and the log entry written afterwards hold only the changed
                    // days.
                    if (Buchungsgarantie_Temp.L_BK != null)
                    {
                        // Each category is saved in its own try, so a failing update is logged,
                        // sets bFehler_Temp, and the loop goes on with the next category.
                        for (int iListAbreiseZulassen = 0; iListAbreiseZulassen < Buchungsgarantie_Temp.L_BK.Count; iListAbreiseZulassen++)
                        {
                            // Logbucheintrag Datenbank
                            if (Buchungsgarantie_Temp.L_BK[iListAbreiseZulassen].L_A != null) 
                            {
                                // Keeps only days whose flag differs from the stored value on the
                                // same date; stored True and submitted True is dropped, stored
                                // True and submitted False is kept. Matching is by list position,
                                // so both lists must hold the categories in the same order. Days
                                // missing from the stored list, such as past days of the current
                                // year, drop out and are not saved.
                                Buchungsgarantie_Temp.L_BK[iListAbreiseZulassen].L_A = Buchungsgarantie_Temp.L_BK[iListAbreiseZulassen].L_A.Where(x => 
                                    Buchungsgarantie_Datenbank.L_BK[iListAbreiseZulassen].L_A.Any(o => o.bAktiv != x.bAktiv && o.Datum.Date == x.Datum.Date)).ToList();
                            }

                            // Speichern Datenbank
                            try
                            {
                                string sCommand_Temp;
                                // With no changed day no statement is sent, so the row's change
                                // fields stay untouched.
                                if (Buchungsgarantie_Temp.L_BK[iListAbreiseZulassen].L_A != null && Buchungsgarantie_Temp.L_BK[iListAbreiseZulassen].L_A.Count > 0)
                                {
                                    sCommand_Temp = "update BUCHUNGSGARANTIE set ";

                                    // Einzelne Tage
                                    for (int iListTage = 0; iListTage < Buchungsgarantie_Temp.L_BK[iListAbreiseZulassen].L_A.Count; iListTage++)
                                    {
                                        DateTime Datum_Temp = Buchungsgarantie_Temp.L_BK[iListAbreiseZulassen].L_A[iListTage].Datum;
                                        // The column comes from the date's day of year, the
                                        // reverse of the mapping in Get_Buchungsgarantie, e.g. 29
                                        // February gives day 60 and TAG060.
                                        int iTag = Datum_Temp.DayOfYear;

                                        string Tag_Temp = "TAG" + iTag.ToString().PadLeft(3, '0');
                                        // The bool is written in its string form True or False
                                        // inside quotes; the trailing comma of the last day is
                                        // followed by the change fields appended next.
                                        sCommand_Temp = sCommand_Temp + Tag_Temp + "='" + Buchungsgarantie_Temp.L_BK[iListAbreiseZulassen].L_A[iListTage].bAktiv + "', ";
                                    }

                                    // Standards
                                    sCommand_Temp = sCommand_Temp + " GEAENDERT_VON='" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" +
                                        DateTime.Now.ToString() + "' where ID='" +
                                        Buchungsgarantie_Temp.L_BK[iListAbreiseZulassen].Id.ToString() + "'";

                                    // Speichern
                                    SqlFunctions_Temp.Save_DataToDatabase(sCommand_Temp, false);
                                }
                            }
                            catch (Exception e)
                            {
                                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, e.Message, e.StackTrace);
                                // Only this category counts as failed; the method still writes the
                                // log entry and returns false at the end.
                                bFehler_Temp = true;
                            }
                        }
                    }

                    // Logbucheintrag
                    Functions_Temp.Write_ProtokollDaten(new XmlSerializer(typeof(Buchungsgarantie)), Buchungsgarantie_Temp, "BEARBEITEN", "Buchungsgarantie", sUser, sHotelId, Guid.Empty.ToString(), "");
                }

                // True only when no category update failed; failures while loading or logging
                // reach the outer catch and also return false.
                return (bFehler_Temp) ? false : true;
            }
            catch (Exception e)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, e.Message, e.StackTrace);
                // Unlike Get_Buchungsgarantie, errors are not rethrown; the caller only sees
                // false.
                return false;
            }
        }
        
        /// <summary>
        /// Buchungsgarantie aktualisieren (Datum)
        /// </summary>
        /// <param name="Buchungsgarantie_Temp">Buchungsgarantie Kategorie</param>
        /// <returns>true/false</returns>
        public bool Update_BuchungsgarantieAusfuellhilfe(Buchungsgarantie Buchungsgarantie_Temp, string sHotelId, string sUser)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();
            try
            {
                bool bFehler_Temp = false;
                // Rows of another year are created once per year, not once per category.
                HashSet<int> L_JahrAngelegt = new HashSet<int>();
                if (Buchungsgarantie_Temp != null)
                {
                    // Zimmerkategorie
                    if (Buchungsgarantie_Temp.L_BK != null)
                    {
                        for (int iListAbreiseZulassen = 0; iListAbreiseZulassen < Buchungsgarantie_Temp.L_BK.Count; iListAbreiseZulassen++)
                        {
                            // Categories with neither flag set are left unchanged.
                            if (Buchungsgarantie_Temp.L_BK[iListAbreiseZulassen].bAktiv || Buchungsgarantie_Temp.L_BK[iListAbreiseZulassen].bNichtAktiv)
                            {
                                // Jahre
                                for (int iJahr = Buchungsgarantie_Temp.Ausfuellhilfe_Von.Year; iJahr <= Buchungsgarantie_Temp.Ausfuellhilfe_Bis.Year; iJahr++)
                                {
                                    // Von und bis Datum
                                    try
                                    {
                                        // Each year gets its own slice of the range: the first
                                        // year starts at Ausfuellhilfe_Von, the last ends at
                                        // Ausfuellhilfe_Bis, and years in between cover 1 January
                                        // to 31 December. Example: from day 300 of one year to day
                                        // 20 of the next gives days 300 to that year's last day,
                                        // then days 1 to 20. If Bis lies in an earlier year than
                                        // Von, the year loop does not run.
                                        DateTime dVon_Temp = Buchungsgarantie_Temp.Ausfuellhilfe_Von;
                                        DateTime dBis_Temp = Buchungsgarantie_Temp.Ausfuellhilfe_Bis;

                                        if (iJahr != Buchungsgarantie_Temp.Ausfuellhilfe_Von.Year)
                                        {
                                            dVon_Temp = new DateTime(iJahr, 1, 1);
                                        }

                                        if (iJahr != Buchungsgarantie_Temp.Ausfuellhilfe_Bis.Year)
                                        {
                                            dBis_Temp = new DateTime(iJahr, 12, 31);
                                        }

                                        // Datensätze des Jahres anlegen, falls nicht vorhanden
                                        if (L_JahrAngelegt.Add(iJahr))
                                        {
                                            // Only the side effect is used: rows missing for this
                                            // year are inserted first, since the update below
                                            // changes existing rows only.
                                            Get_Buchungsgarantie(iJahr, sHotelId, sUser);
                                        }

                                        // Einzelne Tage
                                        string sCommand_Temp = "update BUCHUNGSGARANTIE set ";

                                        // The statement targets the row by hotel, KATEGORIE_ID and
                                        // JAHR instead of its Id; if no day in the slice matches a
                                        // chosen weekday, it sets only the change fields.
                                        bool bZulassen_Temp;
                                        for (int iTag = dVon_Temp.DayOfYear; iTag <= dBis_Temp.DayOfYear; iTag++)
                                        {
                                            bZulassen_Temp = false;

                                            DateTime Datum_Temp = new DateTime(dVon_Temp.Year, 1, 1);
                                            // Rebuilds the date of column iTag in the slice's
                                            // year, the same mapping Get_Buchungsgarantie uses.
                                            Datum_Temp = Datum_Temp.AddDays(iTag - 1);

                                            // The weekday flags bMo to bSo from the Ausfuellhilfe
                                            // base decide which days are written; days of unticked
                                            // weekdays keep their stored value.
                                            switch (Datum_Temp.DayOfWeek)
                                            {
                                                case DayOfWeek.Sunday:
                                                    bZulassen_Temp = Buchungsgarantie_Temp.bSo;
                                                    break;
                                                case DayOfWeek.Monday:
                                                    bZulassen_Temp = Buchungsgarantie_Temp.bMo;
                                                    break;
                                                case DayOfWeek.Tuesday:
                                                    bZulassen_Temp = Buchungsgarantie_Temp.bDi;
                                                    break;
                                                case DayOfWeek.Wednesday:
                                                    bZulassen_Temp = Buchungsgarantie_Temp.bMi;
                                                    break;
                                                case DayOfWeek.Thursday:
                                                    bZulassen_Temp = Buchungsgarantie_Temp.bDo;
                                                    break;
                                                case DayOfWeek.Friday:
                                                    bZulassen_Temp = Buchungsgarantie_Temp.bFr;
                                                    break;
                                                case DayOfWeek.Saturday:
                                                    bZulassen_Temp = Buchungsgarantie_Temp.bSa;
                                                    break;
                                            }

                                            if (bZulassen_Temp)
                                            {
                                                string sTag_Temp = "TAG" + iTag.ToString().PadLeft(3, '0');
                                                // Chosen days receive the category's bAktiv, so a
                                                // category marked only bNichtAktiv gets False on
                                                // those days.
                                                sCommand_Temp = sCommand_Temp + sTag_Temp + "='" + Buchungsgarantie_Temp.L_BK[iListAbreiseZulassen].bAktiv + "', ";
                                            }
                                        }

                                        // Standards
                                        sCommand_Temp = sCommand_Temp + " GEAENDERT_VON='" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" +
                                            DateTime.Now.ToString() +
                                            "' where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) +
                                            "' and KATEGORIE_ID='" + Buchungsgarantie_Temp.L_BK[iListAbreiseZulassen].KId.ToString() +
                                            "' and JAHR='" + iJahr.ToString() + "'";

                                        // Speichern
                                        SqlFunctions_Temp.Save_DataToDatabase(sCommand_Temp, false);
                                    }
                                    catch (Exception e)
                                    {
                                        Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, e.Message, e.StackTrace);
                                        // A failing year is logged and makes the result false,
                                        // while the remaining years and categories still run.
                                        bFehler_Temp = true;
                                    }
                                }
                            }
                        }
                    }

                    // Logbucheintrag
                    Functions_Temp.Write_ProtokollDaten(new XmlSerializer(typeof(Buchungsgarantie)), Buchungsgarantie_Temp, "BEARBEITEN AUSFUELLHILFE", "Buchungsgarantie", sUser, sHotelId, Guid.Empty.ToString(), "");
                }

                return (bFehler_Temp) ? false : true;
            }
            catch (Exception e)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, e.Message, e.StackTrace);
                
                // Any error outside the per-year tries, including one in the log entry, also ends
                // in false without rethrowing.
                return false;
            }
        }

        #region private
        /// <summary>
        /// Buchungsgarantie speichern (initial)
        /// </summary>
        /// <param name="KategorieId">ID der Zimmerkategorie</param>
        /// <param name="iJahr">Aktuelles Jahr</param>
        /// <param name="sHotelId">Hotel ID</param>
        /// <param name="sUser">Benutzer</param>
        private void Insert_Buchungsgarantie(ref Buchungsgarantie Buchungsgarantie_Temp, Guid KategorieId, int iJahr, string sHotelId, string sUser)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();
            try
            {
                // Same start day as in Get_Buchungsgarantie, so the in-memory list matches what a
                // later read of this row would return.
                int iTag = 1;
                if (iJahr == DateTime.Now.Year)
                {
                    iTag = DateTime.Now.DayOfYear;
                }

                // Hauptdaten
                Guid GuId_Temp = Guid.NewGuid();
                // The new row gets a fresh Guid, all 366 day columns set to False, and the user
                // plus current time as both creator and last changer.
                string sCommand_Temp = "insert BUCHUNGSGARANTIE (ID, HOTEL_ID, KATEGORIE_ID, JAHR, ";
                string sValues_Temp = "values('" + GuId_Temp.ToString() + "', '" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "', '" + KategorieId.ToString() + "', '" + iJahr.ToString() + "', ";

                // Einzelne Tage
                for (int i = 1; i <= 366; i++)
                {
                    string sTag_Temp = "TAG" + i.ToString().PadLeft(3, '0');
                    sCommand_Temp = sCommand_Temp + sTag_Temp + ", ";

                    // Every column starts False, including column 366 of a non-leap year, which
                    // has no date.
                    sValues_Temp = sValues_Temp + "'" + false.ToString() + "', ";
                }

                // Standards
                sCommand_Temp = sCommand_Temp + "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) ";
                sValues_Temp = sValues_Temp + "'" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() +
                    "', '" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "')";

                // Speichern
                SqlFunctions_Temp.Save_DataToDatabase(sCommand_Temp + sValues_Temp, false);
                
                // Objekt
                BuchungsgarantieKategorie BuchungsgarantieKategorie_Temp = Buchungsgarantie_Temp.L_BK.FirstOrDefault(o => o.KId == KategorieId);
                // If no category with KategorieId is in the list, the row is still inserted but
                // the object is left as it was.
                if (BuchungsgarantieKategorie_Temp != null)
                {                    
                    BuchungsgarantieKategorie_Temp.Id = GuId_Temp;

                    for (int i = iTag; i <= 366; i++)
                    {
                        DateTime Datum_Temp = new DateTime(iJahr, 1, 1).AddDays(i - 1);

                        // Same year cut-off as in Get_Buchungsgarantie, dropping column 366
                        // outside leap years.
                        if (Datum_Temp.Year == iJahr)
                        {
                            BuchungsgarantieKategorie_Temp.L_A.Add(new Aktiv
                            {
                                Datum = Datum_Temp,
                                bAktiv = false
                            });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, e.Message, e.StackTrace);

                // Rethrown so Get_Buchungsgarantie does not return a result with a category that
                // has no row.
                throw;
            }
        }
        #endregion
    }
}
