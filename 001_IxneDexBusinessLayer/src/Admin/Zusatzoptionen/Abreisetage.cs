/*
 * Loads, creates and updates per-category calendars of blocked departure days for one hotel and
 * year. They are stored as one ABREISETAGE row per category and year, with day columns TAG001 to
 * TAG366. Get_Abreisetage builds one entry per category, fills its days from the newest matching
 * row, and has Insert_Abreisetage add an all-False row for any category that has none.
 * Update_Abreisetage reloads that state and writes only the days whose flag changed.
 * Update_AbreisetageAusfuellhilfe writes one flag to every chosen weekday in a date range,
 * possibly across several years. Both updates log failures per category, carry on, and report them
 * by returning false.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.Database;
using IxneDex.Translation.Admin;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen
{
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    /// <summary>
    /// Calendar for one year; the weekday flags bMo to bSo and the range Ausfuellhilfe_Von to
    /// Ausfuellhilfe_Bis read by Update_AbreisetageAusfuellhilfe come from the base class
    /// Ausfuellhilfe.
    /// </summary>
    public class Abreisetage : Ausfuellhilfe
    {
        public int iJahr { get; set; }

        [Display(Name = nameof(Beschriftung.AngebotKalender), ResourceType = typeof(Beschriftung))]
        public List<AbreisetageKategorie> L_AbK { get; set; }
    }

    public class AbreisetageKategorie
    {
        /// <summary>
        /// Id of the ABREISETAGE row, used as the key of Update_Abreisetage's statement; set by
        /// Get_Abreisetage or Insert_Abreisetage.
        /// </summary>
        [Key]
        public Guid Id { get; set; }
        public string sHotelId { get; set; }
        [Required]
        public Guid KId { get; set; }
        public string sBez { get; set; }
        /// <summary>
        /// Set by the fill-in helper to pick this category; bAktiv is also the value written, so it
        /// decides between True and False.
        /// </summary>
        public bool bAktiv { get; set; }
        public bool bNichtAktiv { get; set; }
        /// <summary>
        /// Day flags from the first loaded day to the year end; an empty list means no row has been
        /// read for this category yet, which Get_Abreisetage uses both to keep only the newest row
        /// and to decide on an insert.
        /// </summary>
        public List<Aktiv> L_A { get; set; }
    }

    public class AbreisetageFunctions
    {
        /// <summary>
        /// Registers a quick-access entry for editing this year's departure days, with German and
        /// English labels containing the year; failures are only logged, never thrown.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser, int iJahr)
        {
            Functions cs = new Functions();

            try
            {
                cs.Set_Schnellzugriff(sHotelId, "Abreise", "Edit", iJahr.ToString(), "", sUser, "Gesperrte Abreisetage (" + iJahr.ToString() + ")", "Blocked Departure Days (" + iJahr.ToString() + ")");
            }
            catch (Exception ex)
            {
                cs.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        public Abreisetage Get_Abreisetage(int iJahr, string sHotelId, string sUser)
        {
            Functions cs = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();
            DataTable DataTable_Temp;
            Abreisetage Abreisetage_Temp;
            int iTag;

            try
            {
                // For the current year, days before today are not loaded: on day-of-year 45 the
                // lists start at day 45, while any other year starts at day 1.
                iTag = 1;
                if (iJahr == DateTime.Now.Year)
                    iTag = DateTime.Now.DayOfYear;

                Abreisetage_Temp = new Abreisetage() { L_AbK = new List<AbreisetageKategorie>(), iJahr = iJahr };

                KategorieFunctions kFunctions_Temp = new KategorieFunctions();
                List<Kategorie> L_Kategorie_Temp = kFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                if (L_Kategorie_Temp != null)
                    foreach (Kategorie KategorieData_Temp in L_Kategorie_Temp)
                        Abreisetage_Temp.L_AbK.Add(new AbreisetageKategorie() { L_A = new List<Aktiv>(), sHotelId = sHotelId, KId = KategorieData_Temp.Id, sBez = KategorieData_Temp.sBezDe });

                // Rows come newest change first, so when a category has more than one row for the
                // year, the empty-list check below keeps only the most recently changed one.
                DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from ABREISETAGE where HOTEL_ID='" + cs.Check_Eingaben(sHotelId, true, -1) + "' and JAHR='" + iJahr.ToString() + "' order by GEAENDERT_DATUM desc");
                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    if (Abreisetage_Temp != null)
                    {
                        AbreisetageKategorie AbreisetageKategorie_Temp = Abreisetage_Temp.L_AbK.FirstOrDefault(o => o.KId == (Guid)cs.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                        if (AbreisetageKategorie_Temp != null && AbreisetageKategorie_Temp.L_A.Count == 0)
                        {
                            AbreisetageKategorie_Temp.Id = (Guid)cs.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID");

                            // Column names use three digits, e.g. day 7 reads TAG007; dates count
                            // from 1 January of the row's year, and in a non-leap year day 366
                            // lands in the next year and is dropped by the year check.
                            for (int j = iTag; j <= 366; j++)
                            {
                                string sTag = "TAG" + j.ToString().PadLeft(3, '0');
                                DateTime dTag = new DateTime(Convert.ToInt32(cs.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(j - 1);
                                bool bAktiv = Convert.ToBoolean(cs.Check_NullValues(DataTable_Temp.Rows[i][sTag], "BOOL"));

                                if (dTag.Year == iJahr)
                                    AbreisetageKategorie_Temp.L_A.Add(new Aktiv() { Datum = dTag, bAktiv = bAktiv });
                            }
                        }
                    }
                }

                // Categories still without days had no row for this year; an all-False row is
                // inserted and the entry filled, so the returned calendar has a row for every
                // category and the updates find one to change.
                if (Abreisetage_Temp.L_AbK != null)
                    for (int i = 0; i < Abreisetage_Temp.L_AbK.Count; i++)
                        if (Abreisetage_Temp.L_AbK[i].L_A != null && Abreisetage_Temp.L_AbK[i].L_A.Count == 0)
                            Insert_Abreisetage(ref Abreisetage_Temp, Abreisetage_Temp.L_AbK[i].KId, iJahr, sHotelId, sUser);

                return Abreisetage_Temp;
            }
            catch (Exception ex)
            {
                cs.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrown after logging, so callers such as Update_Abreisetage land in their own
                // outer catch.
                throw;
            }
        }

        /// <summary>
        /// Writes only the day flags that differ from the stored state, one UPDATE per category,
        /// and returns false if any category failed or the whole call threw.
        /// </summary>
        public bool Update_Abreisetage(Abreisetage Abreisetage_Temp, string sHotelId, string sUser)
        {
            Functions cs = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();
            string sStmt;
            bool bError;

            try
            {
                bError = false;

                if (Abreisetage_Temp != null)
                {
                    // Reloading also inserts rows for categories that have none, so each submitted
                    // category has a stored counterpart to compare against.
                    Abreisetage Abreisetage_Datenbank = Get_Abreisetage(Abreisetage_Temp.iJahr, sHotelId, sUser);

                    if (Abreisetage_Temp.L_AbK != null)
                    {
                        for (int i = 0; i < Abreisetage_Temp.L_AbK.Count; i++)
                        {
                            if (Abreisetage_Temp.L_AbK[i].L_A != null)
                                Abreisetage_Temp.L_AbK[i].L_A = Abreisetage_Temp.L_AbK[i].L_A.Where(x => ((Abreisetage_Datenbank.L_AbK[i].L_A.Any(o => o.bAktiv != x.bAktiv && o.Datum.Date == x.Datum.Date)))).ToList();

                            // A failure in one category is logged and flagged, and the loop moves
                            // on to the next category.
                            try
                            {

                                // Without changed days no statement is sent, so unchanged
                                // categories keep their GEAENDERT fields.
                                if (Abreisetage_Temp.L_AbK[i].L_A != null && Abreisetage_Temp.L_AbK[i].L_A.Count > 0)
                                {
                                    sStmt = "update ABREISETAGE set ";

                                    for (int j = 0; j < Abreisetage_Temp.L_AbK[i].L_A.Count; j++)
                                    {
                                        DateTime dTag = Abreisetage_Temp.L_AbK[i].L_A[j].Datum;
                                        int iTag = dTag.DayOfYear;
                                        string sTag = "TAG" + iTag.ToString().PadLeft(3, '0');

                                        // Each flag is written as the text True or False for the
                                        // column matching the date's day of the year, e.g.
                                        // TAG032='True' for 1 February.
                                        sStmt = sStmt + sTag + "='" + Abreisetage_Temp.L_AbK[i].L_A[j].bAktiv.ToString() + "', ";
                                    }

                                    sStmt = sStmt + " GEAENDERT_VON='" + cs.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + Abreisetage_Temp.L_AbK[i].Id.ToString() + "' and HOTEL_ID='" + cs.Check_Eingaben(sHotelId, true, -1) + "'";
                                    SqlFunctions_Temp.Save_DataToDatabase(sStmt, false);
                                }
                            }
                            catch (Exception ex)
                            {
                                cs.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                bError = true;
                            }
                        }
                    }

                    // The logged object is the filtered one, so it records only the changed days
                    // per category.
                    cs.Write_ProtokollDaten(new XmlSerializer(typeof(Abreisetage)), Abreisetage_Temp, "BEARBEITEN", "Abreisetage", sUser, sHotelId, Guid.Empty.ToString(), "");
                }

                if (bError)
                    return false;
                else
                    return true;
            }
            catch (Exception ex)
            {
                cs.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// For each category marked bAktiv or bNichtAktiv, sets every selected weekday between
        /// Ausfuellhilfe_Von and Ausfuellhilfe_Bis to that category's bAktiv, with one UPDATE per
        /// category and year.
        /// </summary>
        public bool Update_AbreisetageAusfuellhilfe(Abreisetage Abreisetage_Temp, string sHotelId, string sUser)
        {
            Functions cs = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();
            string sStmt, sTag;
            DateTime dTag, dStart, dEnde;
            bool bError, bTag;

            try
            {
                bError = false;
                // Rows of another year are created once per year, not once per category.
                HashSet<int> L_JahrAngelegt = new HashSet<int>();

                if (Abreisetage_Temp != null)
                {
                    if (Abreisetage_Temp.L_AbK != null)
                    {
                        for (int i = 0; i < Abreisetage_Temp.L_AbK.Count; i++)
                        {
                            // Categories with neither flag are skipped; because the written value
                            // is bAktiv, a category marked only bNichtAktiv gets False and one
                            // marked with both gets True.
                            if (Abreisetage_Temp.L_AbK[i].bAktiv || Abreisetage_Temp.L_AbK[i].bNichtAktiv)
                            {
                                for (int iJahr = Abreisetage_Temp.Ausfuellhilfe_Von.Year; iJahr <= Abreisetage_Temp.Ausfuellhilfe_Bis.Year; iJahr++)
                                {
                                    try
                                    {
                                        // The range is cut per year: from 30 December to 2 January
                                        // of the next year gives one pass from day 364 (non-leap
                                        // year) to 31 December, then one from day 1 to day 2.
                                        dStart = Abreisetage_Temp.Ausfuellhilfe_Von;
                                        dEnde = Abreisetage_Temp.Ausfuellhilfe_Bis;
                                        if (iJahr != Abreisetage_Temp.Ausfuellhilfe_Von.Year)
                                            dStart = new DateTime(iJahr, 1, 1);
                                        if (iJahr != Abreisetage_Temp.Ausfuellhilfe_Bis.Year)
                                            dEnde = new DateTime(iJahr, 12, 31);
                                        // Rows for years other than the edited one may not exist
                                        // yet, so Get_Abreisetage is called only for its side
                                        // effect of inserting them, once per year; the edited year
                                        // is not loaded here.
                                        if (iJahr != Abreisetage_Temp.iJahr && L_JahrAngelegt.Add(iJahr))
                                            Get_Abreisetage(iJahr, sHotelId, sUser);

                                        sStmt = "update ABREISETAGE set ";

                                        for (int j = dStart.DayOfYear; j <= dEnde.DayOfYear; j++)
                                        {
                                            bTag = false;
                                            // Day j counts from 1 January of the pass's year, so
                                            // for j equal to dStart.DayOfYear the date is dStart
                                            // itself.
                                            dTag = new DateTime(dStart.Year, 1, 1);
                                            dTag = dTag.AddDays(j - 1);

                                            // Only weekdays whose flag is set get a column; with
                                            // no weekday chosen the statement still updates
                                            // GEAENDERT_VON and GEAENDERT_DATUM.
                                            switch (dTag.DayOfWeek)
                                            {
                                                case DayOfWeek.Sunday:
                                                    bTag = Abreisetage_Temp.bSo;
                                                    break;
                                                case DayOfWeek.Monday:
                                                    bTag = Abreisetage_Temp.bMo;
                                                    break;
                                                case DayOfWeek.Tuesday:
                                                    bTag = Abreisetage_Temp.bDi;
                                                    break;
                                                case DayOfWeek.Wednesday:
                                                    bTag = Abreisetage_Temp.bMi;
                                                    break;
                                                case DayOfWeek.Thursday:
                                                    bTag = Abreisetage_Temp.bDo;
                                                    break;
                                                case DayOfWeek.Friday:
                                                    bTag = Abreisetage_Temp.bFr;
                                                    break;
                                                case DayOfWeek.Saturday:
                                                    bTag = Abreisetage_Temp.bSa;
                                                    break;
                                            }

                                            if (bTag)
                                            {
                                                sTag = "TAG" + j.ToString().PadLeft(3, '0');
                                                sStmt = sStmt + sTag + "='" + Abreisetage_Temp.L_AbK[i].bAktiv.ToString() + "', ";
                                            }
                                        }

                                        // The WHERE clause selects the category's row for the year
                                        // of this loop pass, so each year's statement hits its own
                                        // row.
                                        sStmt = sStmt + " GEAENDERT_VON='" + cs.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where KATEGORIE_ID='" + Abreisetage_Temp.L_AbK[i].KId.ToString() + "' and JAHR='" + iJahr.ToString() + "' and HOTEL_ID='" + cs.Check_Eingaben(sHotelId, true, -1) + "'";
                                        SqlFunctions_Temp.Save_DataToDatabase(sStmt, false);
                                    }
                                    catch (Exception ex)
                                    {
                                        // A failed year is logged and flagged, while the remaining
                                        // years and categories still run.
                                        cs.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                        bError = true;
                                    }
                                }
                            }
                        }
                    }

                    cs.Write_ProtokollDaten(new XmlSerializer(typeof(Abreisetage)), Abreisetage_Temp, "BEARBEITEN AUSFUELLHILFE", "Abreisetage", sUser, sHotelId, Guid.Empty.ToString(), "");
                }

                if (bError)
                    return false;
                else
                    return true;
            }
            catch (Exception ex)
            {
                cs.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Inserts an all-False row with a new Id for one category and year, then sets that Id on
        /// the matching entry of the passed calendar and fills its days from the same start day as
        /// Get_Abreisetage.
        /// </summary>
        private void Insert_Abreisetage(ref Abreisetage Abreisetage_Temp, Guid KategorieId, int iJahr, string sHotelId, string sUser)
        {
            Functions cs = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();
            string sStmt, sStmt_Values, sTag;
            DateTime dTag;

            try
            {
                int iTag = 1;
                if (iJahr == DateTime.Now.Year)
                    iTag = DateTime.Now.DayOfYear;

                Guid newid = Guid.NewGuid();
                sStmt = "insert ABREISETAGE (ID, HOTEL_ID, KATEGORIE_ID, JAHR, ";
                sStmt_Values = "values('" + newid.ToString() + "', '" + cs.Check_Eingaben(sHotelId, true, -1) + "', '" + KategorieId.ToString() + "', '" + iJahr.ToString() + "', ";

                // All 366 columns are written even in non-leap years, so TAG366 is part of every
                // inserted row.
                for (int i = 1; i <= 366; i++)
                {
                    sTag = "TAG" + i.ToString().PadLeft(3, '0');
                    sStmt = sStmt + sTag + ", ";
                    sStmt_Values = sStmt_Values + "'" + false.ToString() + "', ";
                }

                sStmt = sStmt + "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) ";
                sStmt_Values = sStmt_Values + "'" + cs.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "', '" + cs.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "')";
                SqlFunctions_Temp.Save_DataToDatabase(sStmt + sStmt_Values, false);

                // If no entry has this category, the row is still inserted but the calendar stays
                // unchanged.
                AbreisetageKategorie AbreisetageKategorie_Temp = Abreisetage_Temp.L_AbK.FirstOrDefault(o => o.KId == KategorieId);
                if (AbreisetageKategorie_Temp != null)
                {
                    AbreisetageKategorie_Temp.Id = newid;
                    for (int i = iTag; i <= 366; i++)
                    {
                        sTag = "TAG" + i.ToString().PadLeft(3, '0');
                        dTag = new DateTime(iJahr, 1, 1).AddDays(i - 1);

                        if (dTag.Year == iJahr)
                            AbreisetageKategorie_Temp.L_A.Add(new Aktiv() { Datum = dTag, bAktiv = false });
                    }
                }
            }
            catch (Exception ex)
            {
                cs.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrown after logging, so Get_Abreisetage fails as a whole and logs the same
                // error a second time.
                throw;
            }
        }
    }
}
