/*
 * Reads and writes minimum-stay values per room category for one hotel in the MINDESTAUFENTHALT
 * table, where a row holds one category and year with one column per day of the year (TAG001 to
 * TAG366). Both Get overloads build a Mindestaufenthalt with one entry per category, fill its days
 * from the newest matching row, and call Insert_Mindestaufenthalt for every category still without
 * days, so a read can also create rows. Update_Mindestaufenthalt compares the incoming values with
 * a fresh read and writes only changed days. Update_MindestaufenthaltAusfuellhilfe writes one
 * value over a date range, filtered by weekday. Each method creates its own Functions and
 * SqlFunctions, so no state is kept between calls.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.Database;

#endregion

namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt
{
    public class MindestaufenthaltFunctions
    {
        public MindestaufenthaltFunctions()

        {

        }

        #region Schnellzugriff

        /// <summary>
        /// Passes a quick-access entry to Set_Schnellzugriff with the year as text, "iMonat=" plus
        /// the month, and a German and an English caption; month 3 of 2024 gives "Minimum stay (3 -
        /// 2024)". A failure is only logged, never rethrown, so the caller cannot tell whether the
        /// entry was stored.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser, int iJahr, int iMonat)
        {
            var Functions_Temp = new Functions();

            try
            {
                Functions_Temp.Set_Schnellzugriff(sHotelId, "Mindestaufenthalt", "Edit", iJahr.ToString(),
                    "iMonat=" + iMonat, sUser, "Mindestaufenthalt (" + iMonat + " - " + iJahr + ")",
                    "Minimum stay (" + iMonat + " - " + iJahr + ")");
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                    MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        #endregion

        #region Datenhandling

        /// <summary>
        /// Month view: the same build as the year overload, limited to the days of one month, and
        /// it also fills L_VD from the VERFUEGBARKEIT table. Exceptions are logged and rethrown.
        /// </summary>
        public Mindestaufenthalt Get_Mindestaufenthalt(string sHotelId, string sUser, int iJahr, int iMonat)
        {
            DataTable DataTable_Mindestaufenthalt;
            DataTable DataTable_Verfuegbarkeit;
            var Functions_Temp = new Functions();
            var SqlFunctions_Temp = new SqlFunctions();

            try
            {
                // Day-of-year bounds of the month; March 2024 gives 61 (31 January days + 29
                // February days + 1) to 91.
                var iMinTagHeute = new DateTime(iJahr, iMonat, 1).DayOfYear;
                var iMaxTag = new DateTime(iJahr, iMonat, DateTime.DaysInMonth(iJahr, iMonat)).DayOfYear;

                // Da der Zeitraum in der Vergangenheit liegt, keinen Mindestaufenthalt mehr zeigen
                if (iJahr == DateTime.Now.Year)
                {
                    // Only the current month of the current year is trimmed to start today;
                    // earlier months of this year and all other years are read in full.
                    if (iMonat == DateTime.Now.Month) iMinTagHeute = DateTime.Now.DayOfYear;
                }

                var KategorieFunctions_Temp = new KategorieFunctions();
                // Each category becomes one entry with empty lists; rows from the database are
                // later matched to these entries through KId.
                var L_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");

                var Mindestaufenthalt_Temp = new Mindestaufenthalt
                {
                    L_MK = new List<MindestaufenthaltKategorie>(),
                    iJahr = iJahr
                };

                if (L_Kategorie != null)
                {
                    // Pro Kategorie die JahresDaten in eine Liste einstellen
                    foreach (var Kategorie_Temp in L_Kategorie)
                    {
                        var MindestaufenthaltKategorie_Temp = new MindestaufenthaltKategorie
                        {
                            L_MD = new List<MindestaufenthaltDatum>(),
                            L_VD = new List<MindestaufenthaltDatum>(),
                            sHotelId = sHotelId,
                            KId = Kategorie_Temp.Id,
                            sBez = Kategorie_Temp.sBezDe
                        };

                        Mindestaufenthalt_Temp.L_MK.Add(MindestaufenthaltKategorie_Temp);
                    }
                }

                // Sorting newest first matters: together with the L_MD.Count == 0 test below, only
                // the most recently changed row per category is used and older rows for the same
                // category are skipped.
                DataTable_Mindestaufenthalt =
                    SqlFunctions_Temp.Get_DataFromDatabase("select * from MINDESTAUFENTHALT where HOTEL_ID='" +
                                                           Functions_Temp.Check_Eingaben(sHotelId) +
                                                           "' and JAHR='" + iJahr +
                                                           "' order by GEAENDERT_DATUM desc");

                if (Mindestaufenthalt_Temp != null)
                    for (var iTabRow = 0; iTabRow < DataTable_Mindestaufenthalt.Rows.Count; iTabRow++)
                    {
                        // Rows whose KATEGORIE_ID matches no listed category find no entry and are
                        // ignored.
                        var MindestaufenthaltKategorie_Temp =
                            Mindestaufenthalt_Temp.L_MK.FirstOrDefault(
                                o => o.KId == (Guid) Functions_Temp.Check_NullValues(
                                         DataTable_Mindestaufenthalt.Rows[iTabRow]["KATEGORIE_ID"], "GUID"));

                        if (MindestaufenthaltKategorie_Temp != null &&
                            MindestaufenthaltKategorie_Temp.L_MD.Count == 0)
                        {
                            // The row ID is kept on the entry; Update_Mindestaufenthalt uses it in
                            // its where clause.
                            MindestaufenthaltKategorie_Temp.Id = (Guid) Functions_Temp.Check_NullValues(
                                DataTable_Mindestaufenthalt.Rows[iTabRow]["ID"], "GUID");

                            for (var i = iMinTagHeute; i <= iMaxTag; i++)
                            {
                                // Column name from the day of year, padded to three digits: day 61
                                // becomes TAG061.
                                var sDatum = "TAG" + i.ToString().PadLeft(3, '0');
                                // The date is rebuilt from the row's JAHR plus i - 1 days, e.g.
                                // JAHR 2024 and i = 61 give 1 March 2024.
                                var datum = new DateTime(
                                        Convert.ToInt32(Functions_Temp.Check_NullValues(
                                            DataTable_Mindestaufenthalt.Rows[iTabRow]["JAHR"], "INT")), 1, 1)
                                    .AddDays(i - 1);
                                var iAnz = Convert.ToInt32(Functions_Temp.Check_NullValues(
                                    DataTable_Mindestaufenthalt.Rows[iTabRow][sDatum], "INT"));

                                if (datum.Year == iJahr)
                                {
                                    var MindestaufenthaltDatum_Temp = new MindestaufenthaltDatum
                                    {
                                        Datum = datum,
                                        iAnz = iAnz
                                    };

                                    MindestaufenthaltKategorie_Temp.L_MD.Add(MindestaufenthaltDatum_Temp);
                                }
                            }
                        }
                    }

                // Same newest-row-first scan for the VERFUEGBARKEIT table into L_VD; here no row
                // ID is kept and no row is created when a category has none.
                DataTable_Verfuegbarkeit =
                    SqlFunctions_Temp.Get_DataFromDatabase("select * from VERFUEGBARKEIT where HOTEL_ID='" +
                                                           Functions_Temp.Check_Eingaben(sHotelId) +
                                                           "' and JAHR='" + iJahr +
                                                           "' order by GEAENDERT_DATUM desc");

                if (Mindestaufenthalt_Temp != null)
                    for (var iTabRow = 0; iTabRow < DataTable_Verfuegbarkeit.Rows.Count; iTabRow++)
                    {
                        var MindestaufenthaltKategorie_Temp =
                            Mindestaufenthalt_Temp.L_MK.FirstOrDefault(
                                o => o.KId == (Guid) Functions_Temp.Check_NullValues(
                                         DataTable_Verfuegbarkeit.Rows[iTabRow]["KATEGORIE_ID"], "GUID"));

                        if (MindestaufenthaltKategorie_Temp != null &&
                            MindestaufenthaltKategorie_Temp.L_VD.Count == 0)
                            for (var i = iMinTagHeute; i <= iMaxTag; i++)
                            {
                                var sDatum = "TAG" + i.ToString().PadLeft(3, '0');
                                var datum = new DateTime(
                                        Convert.ToInt32(Functions_Temp.Check_NullValues(
                                            DataTable_Verfuegbarkeit.Rows[iTabRow]["JAHR"], "INT")), 1, 1)
                                    .AddDays(i - 1);
                                var iAnz = Convert.ToInt32(Functions_Temp.Check_NullValues(
                                    DataTable_Verfuegbarkeit.Rows[iTabRow][sDatum], "INT"));

                                if (datum.Year == iJahr)
                                    MindestaufenthaltKategorie_Temp.L_VD.Add(new MindestaufenthaltDatum
                                    {
                                        Datum = datum,
                                        iAnz = iAnz
                                    });
                            }
                    }

                // Categories without a minimum-stay row get one from Insert_Mindestaufenthalt,
                // which fills that entry in place. Its day range is worked out per year (today's
                // day if the year is the current one, else day 1, up to year end), so a new entry
                // holds the rest of the year, not only the requested month.
                if (Mindestaufenthalt_Temp.L_MK != null)
                    for (var i = 0; i < Mindestaufenthalt_Temp.L_MK.Count; i++)
                    {
                        if (Mindestaufenthalt_Temp.L_MK[i].L_MD != null &&
                            Mindestaufenthalt_Temp.L_MK[i].L_MD.Count == 0)
                            Insert_Mindestaufenthalt(ref Mindestaufenthalt_Temp, Mindestaufenthalt_Temp.L_MK[i].KId,
                                iJahr, sHotelId, sUser);
                    }

                return Mindestaufenthalt_Temp;
            }
            catch (Exception ex)
            {
                // The error is logged and then rethrown, so the caller still receives the
                // exception.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                    MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Year view used by Update_Mindestaufenthalt: minimum-stay days only, from today in the
        /// current year or from 1 January otherwise, to year end. L_VD is not created here.
        /// </summary>
        public Mindestaufenthalt Get_Mindestaufenthalt(string sHotelId, string sUser, int iJahr)
        {
            DataTable DataTable_Temp;
            var Functions_Temp = new Functions();
            var SqlFunctions_Temp = new SqlFunctions();

            try
            {
                // Other years start at day 1, so past years are shown in full.
                var iMinTagHeute = 1;

                // Da der Zeitraum in der Vergangenheit liegt, keinen Mindestaufenthalt mehr zeigen
                if (iJahr == DateTime.Now.Year) iMinTagHeute = DateTime.Now.DayOfYear;

                var KategorieFunctions_Temp = new KategorieFunctions();
                var L_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");

                var Mindestaufenthalt_Temp = new Mindestaufenthalt
                {
                    L_MK = new List<MindestaufenthaltKategorie>(),
                    iJahr = iJahr
                };

                if (L_Kategorie != null)
                    // Pro Kategorie die JahresDaten in eine Liste einstellen
                    foreach (var Kategorie_Temp in L_Kategorie)
                    {
                        var MindestaufenthaltDatumListe_Temp = new MindestaufenthaltKategorie
                        {
                            L_MD = new List<MindestaufenthaltDatum>(),
                            sHotelId = sHotelId,
                            KId = Kategorie_Temp.Id,
                            sBez = Kategorie_Temp.sBezDe
                        };

                        Mindestaufenthalt_Temp.L_MK.Add(MindestaufenthaltDatumListe_Temp);
                    }

                // Newest rows come first; the L_MD.Count == 0 test below then keeps only the first
                // row found per category.
                DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from MINDESTAUFENTHALT where HOTEL_ID='" +
                                                                        Functions_Temp.Check_Eingaben(sHotelId) +
                                                                        "' and JAHR='" + iJahr +
                                                                        "' order by GEAENDERT_DATUM desc");

                for (var iTabRow = 0; iTabRow < DataTable_Temp.Rows.Count; iTabRow++)
                {
                    if (Mindestaufenthalt_Temp != null)
                    {
                        var MindestaufenthaltDatumKatListe_Temp =
                            Mindestaufenthalt_Temp.L_MK.FirstOrDefault(
                                o => o.KId == (Guid) Functions_Temp.Check_NullValues(
                                         DataTable_Temp.Rows[iTabRow]["KATEGORIE_ID"], "GUID"));

                        if (MindestaufenthaltDatumKatListe_Temp != null &&
                            MindestaufenthaltDatumKatListe_Temp.L_MD.Count == 0)
                        {
                            MindestaufenthaltDatumKatListe_Temp.Id =
                                (Guid) Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iTabRow]["ID"], "GUID");

                            // The loop always runs to 366; the year test below drops day 366 of a
                            // non-leap year, e.g. 2023 day 366 would be 1 January 2024.
                            for (var i = iMinTagHeute; i <= 366; i++)
                            {
                                var sDatum = "TAG" + i.ToString().PadLeft(3, '0');
                                var datum = new DateTime(
                                        Convert.ToInt32(Functions_Temp.Check_NullValues(
                                            DataTable_Temp.Rows[iTabRow]["JAHR"], "INT")), 1, 1).AddDays(i - 1);
                                var iAnz = Convert.ToInt32(Functions_Temp.Check_NullValues(
                                    DataTable_Temp.Rows[iTabRow][sDatum], "INT"));

                                if (datum.Year == iJahr)
                                {
                                    var MindestaufenthaltDatum_Temp = new MindestaufenthaltDatum
                                    {
                                        Datum = datum,
                                        iAnz = iAnz
                                    };

                                    MindestaufenthaltDatumKatListe_Temp.L_MD.Add(MindestaufenthaltDatum_Temp);
                                }
                            }
                        }
                    }
                }

                // Any category that still has no days gets a new zero row and zero days, the same
                // as in the month view.
                if (Mindestaufenthalt_Temp.L_MK != null)
                    for (var i = 0; i < Mindestaufenthalt_Temp.L_MK.Count; i++)
                    {
                        if (Mindestaufenthalt_Temp.L_MK[i].L_MD != null &&
                            Mindestaufenthalt_Temp.L_MK[i].L_MD.Count == 0)
                            Insert_Mindestaufenthalt(ref Mindestaufenthalt_Temp, Mindestaufenthalt_Temp.L_MK[i].KId,
                                iJahr, sHotelId, sUser);
                    }

                return Mindestaufenthalt_Temp;
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                    MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Writes only the days whose value differs from the database. A fresh read is taken with
        /// the year overload, which may itself insert missing rows. Returns false if any category
        /// failed, and true otherwise, including for null input.
        /// </summary>
        public bool Update_Mindestaufenthalt(Mindestaufenthalt Mindestaufenthalt_Temp, string sHotelId, string sUser)
        {
            var Functions_Temp = new Functions();
            var SqlFunctions_Temp = new SqlFunctions();

            try
            {
                var bError = false;

                if (Mindestaufenthalt_Temp != null)
                {
                    // The read gives the database side of the comparison; its day list starts
                    // today in the current year, so earlier dates in the incoming data find no
                    // match and are dropped.
                    var Mindestaufenthalt_Datenbank = Get_Mindestaufenthalt(sHotelId, sUser, Mindestaufenthalt_Temp.iJahr);

                    if (Mindestaufenthalt_Temp.L_MK != null)
                        for (var iListMindestaufenthaltKategorie = 0;
                            iListMindestaufenthaltKategorie < Mindestaufenthalt_Temp.L_MK.Count;
                            iListMindestaufenthaltKategorie++)
                        {
                            // Categories are matched by list position, not by KId, so both lists
                            // depend on Get_Kategorieliste returning the same categories in the
                            // same order. The incoming object's L_MD is replaced by the filtered
                            // list, which changes the caller's object and what the audit log below
                            // records.
                            if (Mindestaufenthalt_Temp.L_MK[iListMindestaufenthaltKategorie].L_MD != null)
                                Mindestaufenthalt_Temp.L_MK[iListMindestaufenthaltKategorie].L_MD = Mindestaufenthalt_Temp
                                    .L_MK[iListMindestaufenthaltKategorie].L_MD.Where(x =>
                                        Mindestaufenthalt_Datenbank.L_MK[iListMindestaufenthaltKategorie].L_MD.Any(o =>
                                            (o.iAnz != x.iAnz && o.Datum.Date == x.Datum.Date))).ToList(); // Find only the dates where the minimum stay has changed

                            // Each category has its own try, so a failed statement is logged,
                            // marks bError, and the loop goes on with the next category.
                            try
                            {
                                // Änderung speichern
                                if (Mindestaufenthalt_Temp.L_MK[iListMindestaufenthaltKategorie].L_MD != null &&
                                    Mindestaufenthalt_Temp.L_MK[iListMindestaufenthaltKategorie].L_MD.Count > 0)
                                {
                                    // One UPDATE per category with a pair per changed day; a
                                    // change to 3 on 1 March 2024 adds "TAG061='3', " before the
                                    // audit columns.
                                    var sSQL = "update MINDESTAUFENTHALT set ";

                                    for (var i = 0;
                                        i < Mindestaufenthalt_Temp.L_MK[iListMindestaufenthaltKategorie].L_MD.Count;
                                        i++)
                                    {
                                        var iTagInJahr = Mindestaufenthalt_Temp.L_MK[iListMindestaufenthaltKategorie]
                                            .L_MD[i].Datum
                                            .DayOfYear;
                                        var sTag = "TAG" + iTagInJahr.ToString().PadLeft(3, '0');

                                        sSQL = sSQL + sTag + "='" + Mindestaufenthalt_Temp.L_MK[
                                                   iListMindestaufenthaltKategorie].L_MD[i].iAnz + "', ";
                                    }

                                    // The row is chosen by the Id on the incoming entry, set
                                    // earlier when it was read or inserted. DateTime.Now is turned
                                    // into text with the current culture.
                                    sSQL = sSQL + " GEAENDERT_VON='" +
                                           Functions_Temp.Check_Eingaben(sUser) +
                                           "', GEAENDERT_DATUM='" + DateTime.Now + "' where ID='" +
                                           Mindestaufenthalt_Temp.L_MK[iListMindestaufenthaltKategorie].Id + "'";

                                    SqlFunctions_Temp.Save_DataToDatabase(sSQL, false);
                                }
                            }
                            catch (Exception ex)
                            {
                                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin",
                                    GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message,
                                    ex.StackTrace);
                                bError = true;
                            }
                        }

                    // The audit entry is written even when a category failed, and it holds the
                    // filtered lists, i.e. only the changed days.
                    Functions_Temp.Write_ProtokollDaten(
                        new XmlSerializer(typeof(Mindestaufenthalt)), Mindestaufenthalt_Temp, "BEARBEITEN",
                        "Mindestaufenthalt", sUser, sHotelId,
                        Guid.Empty.ToString(), "");
                }

                if (bError) return false;

                return true;
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                    MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Fill helper: for each category whose sAnz is a non-blank whole number, writes sAnz to
        /// every day from Ausfuellhilfe_Von to Ausfuellhilfe_Bis whose weekday flag (bMo to bSo) is
        /// set. Returns false if any year's statement failed.
        /// </summary>
        public bool Update_MindestaufenthaltAusfuellhilfe(Mindestaufenthalt Mindestaufenthalt_Temp, string sHotelId,
            string sUser)
        {
            var Functions_Temp = new Functions();
            var SqlFunctions_Temp = new SqlFunctions();

            try
            {
                var bError = false;
                // Rows of another year are created once per year, not once per category.
                HashSet<int> L_JahrAngelegt = new HashSet<int>();

                if (Mindestaufenthalt_Temp != null)
                {
                    if (Mindestaufenthalt_Temp.L_MK != null)
                        for (var iKategorie = 0; iKategorie < Mindestaufenthalt_Temp.L_MK.Count; iKategorie++)
                        {
                            // Categories with an empty or non-integer sAnz are skipped without an
                            // error.
                            if (!string.IsNullOrWhiteSpace(Mindestaufenthalt_Temp.L_MK[iKategorie].sAnz) &&
                                Functions_Temp.Check_Integer(Mindestaufenthalt_Temp.L_MK[iKategorie].sAnz.Trim()))
                                for (var iJahr = Mindestaufenthalt_Temp.Ausfuellhilfe_Von.Year;
                                    iJahr <= Mindestaufenthalt_Temp.Ausfuellhilfe_Bis.Year;
                                    iJahr++)
                                {
                                    try
                                    {
                                        // Each calendar year in the range is handled alone; 15 Nov
                                        // 2024 to 10 Feb 2025 gives 15 Nov to 31 Dec 2024, then 1
                                        // Jan to 10 Feb 2025.
                                        var dTag_Von = Mindestaufenthalt_Temp.Ausfuellhilfe_Von;
                                        var dTag_Bis = Mindestaufenthalt_Temp.Ausfuellhilfe_Bis;

                                        if (iJahr != Mindestaufenthalt_Temp.Ausfuellhilfe_Von.Year)
                                            dTag_Von = new DateTime(iJahr, 1, 1);

                                        if (iJahr != Mindestaufenthalt_Temp.Ausfuellhilfe_Bis.Year)
                                            dTag_Bis = new DateTime(iJahr, 12, 31);

                                        // For a year other than the object's own, the year Get
                                        // runs once so that rows exist before the update; its
                                        // result is discarded. HashSet.Add returns false for a
                                        // year already seen, so later categories skip the call.
                                        // The object's own year gets no such call.
                                        if (iJahr != Mindestaufenthalt_Temp.iJahr && L_JahrAngelegt.Add(iJahr))
                                            Get_Mindestaufenthalt(sHotelId, sUser, iJahr);

                                        var sSQL = "update MINDESTAUFENTHALT set ";
                                        var bWeiter = false;

                                        // Both bounds are days of the same year, so the loop
                                        // covers only that year's part of the range.
                                        for (var i = dTag_Von.DayOfYear; i <= dTag_Bis.DayOfYear; i++)
                                        {
                                            bWeiter = false;

                                            // The weekday is worked out from 1 January plus i - 1
                                            // days, in step with the day number used for the
                                            // column name.
                                            switch (new DateTime(dTag_Von.Year, 1, 1).AddDays(i - 1).DayOfWeek)
                                            {
                                                case DayOfWeek.Sunday:
                                                    bWeiter = Mindestaufenthalt_Temp.bSo;
                                                    break;
                                                case DayOfWeek.Monday:
                                                    bWeiter = Mindestaufenthalt_Temp.bMo;
                                                    break;
                                                case DayOfWeek.Tuesday:
                                                    bWeiter = Mindestaufenthalt_Temp.bDi;
                                                    break;
                                                case DayOfWeek.Wednesday:
                                                    bWeiter = Mindestaufenthalt_Temp.bMi;
                                                    break;
                                                case DayOfWeek.Thursday:
                                                    bWeiter = Mindestaufenthalt_Temp.bDo;
                                                    break;
                                                case DayOfWeek.Friday:
                                                    bWeiter = Mindestaufenthalt_Temp.bFr;
                                                    break;
                                                case DayOfWeek.Saturday:
                                                    bWeiter = Mindestaufenthalt_Temp.bSa;
                                                    break;
                                            }

                                            // Days whose weekday is not ticked add no column. If
                                            // no flag is set, the statement still runs and changes
                                            // only the audit columns.
                                            if (bWeiter)
                                            {
                                                var sDay = "TAG" + i.ToString().PadLeft(3, '0');
                                                sSQL = sSQL + sDay + "='" + Mindestaufenthalt_Temp.L_MK[iKategorie].sAnz +
                                                       "', ";
                                            }
                                        }

                                        // Rows are matched by hotel, category and year rather than
                                        // by row ID, so every row for that category and year is
                                        // updated, not only the newest.
                                        sSQL = sSQL + " GEAENDERT_VON='" +
                                               Functions_Temp.Check_Eingaben(sUser) +
                                               "', GEAENDERT_DATUM='" + DateTime.Now + "' where HOTEL_ID='" +
                                               Functions_Temp.Check_Eingaben(sHotelId) + "' and KATEGORIE_ID='" +
                                               Mindestaufenthalt_Temp.L_MK[iKategorie].KId + "' and JAHR='" + iJahr + "'";

                                        // Each year is its own statement; a failure is logged,
                                        // marks bError, and the loop goes on with the remaining
                                        // years and categories.
                                        SqlFunctions_Temp.Save_DataToDatabase(sSQL, false);
                                    }
                                    catch (Exception ex)
                                    {
                                        Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin",
                                            GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message,
                                            ex.StackTrace);
                                        bError = true;
                                    }
                                }
                        }

                    // Logged even when some statements failed, with the whole incoming object
                    // including the range and weekday flags.
                    Functions_Temp.Write_ProtokollDaten(
                        new XmlSerializer(typeof(Mindestaufenthalt)), Mindestaufenthalt_Temp, "BEARBEITEN AUSFUELLHILFE",
                        "Mindestaufenthalt", sUser, sHotelId,
                        Guid.Empty.ToString(), "");
                }

                if (bError) return false;

                return true;
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                    MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Creates a row with a new ID and all 366 day columns set to 0, then sets that ID on the
        /// matching entry and appends zero days to its L_MD. The Get methods call it only when L_MD
        /// is empty, so no days are doubled. Errors are logged and rethrown, which aborts the
        /// calling Get.
        /// </summary>
        private void Insert_Mindestaufenthalt(ref Mindestaufenthalt Mindestaufenthalt_Temp, Guid KategorieId,
            int iJahr, string sHotelId, string sUser)
        {
            var Functions_Temp = new Functions();
            var SqlFunctions_Temp = new SqlFunctions();

            try
            {
                var iMinTagHeute = 1;

                // Da der Zeitraum in der Vergangenheit liegt, keinen Mindestaufenthalt mehr zeigen
                if (iJahr == DateTime.Now.Year) iMinTagHeute = DateTime.Now.DayOfYear;

                var ID = Guid.NewGuid();
                var sSQL = "insert MINDESTAUFENTHALT (ID, HOTEL_ID, KATEGORIE_ID, JAHR, ";
                var sinserts = "values('" + ID + "', '" +
                               Functions_Temp.Check_Eingaben(sHotelId) + "', '" + KategorieId +
                               "', '" + iJahr + "', ";

                // All 366 columns are written even in a non-leap year; column TAG366 then holds 0.
                for (var i = 1; i <= 366; i++)
                {
                    var sDatum = "TAG" + i.ToString().PadLeft(3, '0');

                    sSQL = sSQL + sDatum + ", ";
                    sinserts = sinserts + "'" + 0 + "', ";
                }

                // Both the created and the changed columns get the same user and time.
                sSQL = sSQL + "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) ";
                sinserts = sinserts + "'" + Functions_Temp.Check_Eingaben(sUser) +
                           "', '" + DateTime.Now + "', '" +
                           Functions_Temp.Check_Eingaben(sUser) + "', '" + DateTime.Now + "')";

                SqlFunctions_Temp.Save_DataToDatabase(sSQL + sinserts, false);

                // With no entry for KategorieId, the row is still inserted but the object is left
                // unchanged.
                var MindestaufenthaltKategorie_Temp =
                    Mindestaufenthalt_Temp.L_MK.FirstOrDefault(o => o.KId == KategorieId);

                if (MindestaufenthaltKategorie_Temp != null)
                {
                    MindestaufenthaltKategorie_Temp.Id = ID;

                    // Same day range as the year view: from today in the current year, and the
                    // year test drops day 366 of a non-leap year.
                    for (var i = iMinTagHeute; i <= 366; i++)
                    {
                        var datum = new DateTime(Convert.ToInt32(iJahr), 1, 1).AddDays(i - 1);

                        if (datum.Year == iJahr)
                            MindestaufenthaltKategorie_Temp.L_MD.Add(new MindestaufenthaltDatum
                            {
                                Datum = datum,
                                iAnz = 0
                            });
                    }
                }
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                    MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        #endregion
    }
}
