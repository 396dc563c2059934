/*
 * Reads, creates and updates a hotel's per-day approval grid for arrangements. The grid is stored
 * as one ARRANGEMENT_ZULASSEN row per year, with one column per day named TAG followed by the
 * three-digit day of year. Get_ArrangementZulassenListe loads the current year and the two
 * following years into Zulassen entries and adds rows through Insert_ArrangementZulassen when
 * fewer than three were read. Update_ArrangementZulassen writes edited day flags back, and
 * Update_ArrangementZulassenAusfuellhilfe sets one value on chosen weekdays across a date range;
 * both then write the whole list as a protocol entry. Every method builds SQL text for
 * SqlFunctions and logs failures through Functions.Write_ProtokollFehler.
 */
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Arrangements
{
    public class ArrangementZulassenFunctions
    {
        public ArrangementZulassenFunctions()
        {

        }

        /// <summary>
        /// speichert den Aktiven Bereich im Schnellzugriff
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            // Registers the ArrangementZulassen edit screen as a quick-access entry with fixed
            // captions in two languages. An exception from that call is only logged, not rethrown,
            // so it does not reach the caller.
            Functions fc = new Functions();

            try
            {
                fc.Set_Schnellzugriff(sHotelId, "ArrangementZulassen", "Edit", "", "", sUser, "Nur Angebote zulassen", "Allow offers only");
            }
            catch (Exception ex)
            {
                fc.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns the grid for this hotel from the current year to two years ahead, creating rows
        /// as needed. Any exception is logged and rethrown.
        /// </summary>
        public ArrangementZulassenListe Get_ArrangementZulassenListe(string sHotelId, string sUser)
        {
            Functions fc = new Functions();
            SqlFunctions sq = new SqlFunctions();

            try
            {
                ArrangementZulassenListe Zulassen_Temp = new ArrangementZulassenListe();
                Zulassen_Temp.L_Z = new List<Zulassen>();

                // Selects rows whose JAHR lies between the current year and the current year plus
                // two, ordered by year, so L_Z lists the years read in ascending order.
                DataTable dt = sq.Get_DataFromDatabase("select * from ARRANGEMENT_ZULASSEN where HOTEL_ID='" + fc.Check_Eingaben(sHotelId, true, -1) + "' and JAHR >= '" + DateTime.Now.Year + "' and JAHR <= '" + DateTime.Now.AddYears(2).Year + "' order by JAHR");

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // The day loop starts at 1 for later years and at today's day of year for the
                    // current year. Days already past are not loaded, so
                    // Update_ArrangementZulassen does not write them back.
                    int iStart = 1;

                    Zulassen Zulassen_L = new Zulassen();
                    Zulassen_L.L_A = new List<Aktiv>();
                    Zulassen_L.Id = (Guid)fc.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                    Zulassen_L.sHotelId = fc.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                    Zulassen_L.iJahr = Convert.ToInt32(fc.Check_NullValues(dt.Rows[i]["JAHR"], "INT"));

                    if (Zulassen_L.iJahr == DateTime.Now.Year) iStart = DateTime.Now.DayOfYear;

                    // The loop runs to 366 in every year. The year check below drops day 366 of a
                    // non-leap year, because January 1 plus 365 days falls in the next year, so
                    // such a year read from day 1 yields 365 entries.
                    for (int j = iStart; j <= 366; j++)
                    {
                        string sTag = "TAG" + j.ToString().PadLeft(3, '0');
                        DateTime dtDatum = new DateTime(Convert.ToInt32(fc.Check_NullValues(dt.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(j - 1);
                        // The TAG column is read before the year check, so the TAG366 column is
                        // accessed even for non-leap years.
                        bool bAktiv = Convert.ToBoolean(fc.Check_NullValues(dt.Rows[i][sTag], "BOOL"));

                        if (dtDatum.Year == Convert.ToInt32(fc.Check_NullValues(dt.Rows[i]["JAHR"], "INT")))
                        {
                            Aktiv Aktiv_L = new Aktiv();
                            Aktiv_L.Datum = dtDatum;
                            Aktiv_L.bAktiv = bAktiv;
                            Zulassen_L.L_A.Add(Aktiv_L);
                        }
                    }

                    Zulassen_Temp.L_Z.Add(Zulassen_L);
                }

                // The three checks run in sequence, and each sees the count left by the one
                // before. With 0 rows read, they insert the current year, then next year, then the
                // year after. With 1 row, they insert only next year and the year after. With 2
                // rows, they insert only the year after. The year chosen depends only on the
                // count, not on which years were read.
                if (Zulassen_Temp.L_Z != null && Zulassen_Temp.L_Z.Count == 0) Insert_ArrangementZulassen(ref Zulassen_Temp, sHotelId, sUser, DateTime.Now.Year);

                if (Zulassen_Temp.L_Z != null && Zulassen_Temp.L_Z.Count == 1) Insert_ArrangementZulassen(ref Zulassen_Temp, sHotelId, sUser, DateTime.Now.AddYears(1).Year);

                if (Zulassen_Temp.L_Z != null && Zulassen_Temp.L_Z.Count == 2) Insert_ArrangementZulassen(ref Zulassen_Temp, sHotelId, sUser, DateTime.Now.AddYears(2).Year);

                return Zulassen_Temp;
            }
            catch (Exception ex)
            {
                fc.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Inserts one row for iJahr with every listed day column set to False. It also appends a
        /// matching Zulassen entry to the passed list, so the caller's list gains the new year
        /// without a reload.
        /// </summary>
        private void Insert_ArrangementZulassen(ref ArrangementZulassenListe ArrangementZulassenListe_Temp, string sHotelId, string sUser, int iJahr)
        {
            Functions fc = new Functions();
            SqlFunctions sq = new SqlFunctions();

            try
            {
                int iStart = 1;

                // As in the reader, the current year starts at today. Earlier day columns are not
                // named in the insert, and no Aktiv entries are made for them.
                if (iJahr == DateTime.Now.Year) iStart = DateTime.Now.DayOfYear;

                Guid guGuid = Guid.NewGuid();
                string sQuery = "insert ARRANGEMENT_ZULASSEN (ID, HOTEL_ID, JAHR, ";
                string sValue = "values('" + guGuid + "', '" + fc.Check_Eingaben(sHotelId, true, -1) + "', '" + iJahr + "', ";

                Zulassen Zulassen_L = new Zulassen();
                Zulassen_L.L_A = new List<Aktiv>();
                Zulassen_L.Id = guGuid;
                Zulassen_L.sHotelId = sHotelId;
                Zulassen_L.iJahr = iJahr;

                for (int i = iStart; i <= 366; i++)
                {
                    string sTag = "TAG" + i.ToString().PadLeft(3, '0');
                    sQuery += sTag + ", ";
                    // Concatenating false yields the text False, the same form bool.ToString gives
                    // in the update methods.
                    sValue += "'" + false + "', ";
                    DateTime dtDatum = new DateTime(iJahr, 1, 1).AddDays(i - 1);

                    // The column list still names TAG366 in a non-leap year, but no Aktiv entry is
                    // made for that day.
                    if (dtDatum.Year == iJahr)
                    {
                        Aktiv Aktiv_L = new Aktiv();
                        Aktiv_L.Datum = dtDatum;
                        Aktiv_L.bAktiv = false;
                        Zulassen_L.L_A.Add(Aktiv_L);
                    }
                }

                ArrangementZulassenListe_Temp.L_Z.Add(Zulassen_L);

                sQuery += "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) ";
                // The creator and changer fields get the same user and the same time.
                // DateTime.Now.ToString() formats the time with the current culture.
                sValue += "'" + fc.Check_Eingaben(sUser, true, -1) + "', " + "'" + DateTime.Now.ToString() + "', " + "'" + fc.Check_Eingaben(sUser, true, -1) + "', " + "'" + DateTime.Now.ToString() + "')";
                sQuery += sValue;

                sq.Save_DataToDatabase(sQuery, false);
            }
            catch (Exception ex)
            {
                fc.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Writes each year's Aktiv flags back as one UPDATE per Zulassen entry, keyed by its Id,
        /// then logs the whole list. A null list and entries without L_A are skipped, and any
        /// exception is logged and rethrown.
        /// </summary>
        public void Update_ArrangementZulassen(ArrangementZulassenListe ArrangementZulassenListe_Temp, string sHotelId, string sUser)
        {
            Functions fc = new Functions();
            SqlFunctions sq = new SqlFunctions();

            try
            {
                if (ArrangementZulassenListe_Temp != null)
                {
                    if (ArrangementZulassenListe_Temp.L_Z != null)
                    {
                        for (int j = 0; j < ArrangementZulassenListe_Temp.L_Z.Count; j++)
                        {
                            if (ArrangementZulassenListe_Temp.L_Z[j].L_A != null)
                            {
                                string sQuery = "update ARRANGEMENT_ZULASSEN set ";

                                for (int i = 0; i < ArrangementZulassenListe_Temp.L_Z[j].L_A.Count; i++)
                                {
                                    // The column comes from the date's DayOfYear, so only days
                                    // present in L_A are set. For example, a date on day 45
                                    // targets TAG045.
                                    int iTag = ArrangementZulassenListe_Temp.L_Z[j].L_A[i].Datum.DayOfYear;
                                    string sTag = "TAG" + iTag.ToString().PadLeft(3, '0');

                                    sQuery = sQuery + sTag + "='" + ArrangementZulassenListe_Temp.L_Z[j].L_A[i].bAktiv.ToString() + "', ";
                                }

                                // With an empty L_A, the SET list holds only the change user and
                                // time, so the statement still has at least one assignment.
                                sQuery = sQuery + " GEAENDERT_VON='" + fc.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + ArrangementZulassenListe_Temp.L_Z[j].Id.ToString() + "'";

                                sq.Save_DataToDatabase(sQuery, false);
                            }
                        }
                    }

                    // The protocol entry is written whenever the list object is not null, even if
                    // L_Z is null.
                    fc.Write_ProtokollDaten(new XmlSerializer(typeof(ArrangementZulassenListe)), ArrangementZulassenListe_Temp, "BEARBEITEN", "Arrangement-Zulassen", sUser, sHotelId, Guid.Empty.ToString(), "");
                }
            }
            catch (Exception ex)
            {
                fc.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// This fill helper works on every year entry inside the range from Ausfuellhilfe_Von to
        /// Ausfuellhilfe_Bis. It sets each day whose weekday flag (bMo to bSo) is ticked to the
        /// single value bAktiv. An error in one year is logged and the remaining years continue;
        /// only failures outside the loops are rethrown.
        /// </summary>
        public void Update_ArrangementZulassenAusfuellhilfe(ArrangementZulassenListe ArrangementZulassenListe_Temp, string sHotelId, string sUser)
        {
            Functions fc = new Functions();
            SqlFunctions sq = new SqlFunctions();

            try
            {
                if (ArrangementZulassenListe_Temp != null)
                {
                    if (ArrangementZulassenListe_Temp.L_Z != null)
                    {
                        for (int j = 0; j < ArrangementZulassenListe_Temp.L_Z.Count; j++)
                        {
                            try
                            {
                                // Each entry is compared with every year of the range, so an entry
                                // whose iJahr lies outside the range gets no update. If Von falls
                                // in a later year than Bis, the loop does not run.
                                for (int iJahr = ArrangementZulassenListe_Temp.Ausfuellhilfe_Von.Year; iJahr <= ArrangementZulassenListe_Temp.Ausfuellhilfe_Bis.Year; iJahr++)
                                {
                                    if (ArrangementZulassenListe_Temp.L_Z[j].iJahr == iJahr)
                                    {
                                        try
                                        {
                                            DateTime dtVon = ArrangementZulassenListe_Temp.Ausfuellhilfe_Von;
                                            DateTime dtBis = ArrangementZulassenListe_Temp.Ausfuellhilfe_Bis;

                                            // Clips the range to the entry's year: the first year
                                            // runs from Von, the last year ends at Bis, and years
                                            // in between cover January 1 to December 31. For
                                            // example, Von on day 300 of year Y and Bis on day 40
                                            // of Y+1 give days 300 to the end of Y, then days 1 to
                                            // 40 of Y+1.
                                            if (iJahr != ArrangementZulassenListe_Temp.Ausfuellhilfe_Von.Year) dtVon = new DateTime(iJahr, 1, 1);
                                            if (iJahr != ArrangementZulassenListe_Temp.Ausfuellhilfe_Bis.Year) dtBis = new DateTime(iJahr, 12, 31);

                                            string sQuery = "update ARRANGEMENT_ZULASSEN set ";

                                            // Unlike the reader, this range is not cut at today,
                                            // so past days inside the range are written too.
                                            for (int i = dtVon.DayOfYear; i <= dtBis.DayOfYear; i++)
                                            {
                                                bool bAutousfuellen = false;

                                                // dtVon.Year equals iJahr in both branches above, so
                                                // this is the date on day i of the entry's year, and
                                                // its weekday decides.
                                                switch (new DateTime(dtVon.Year, 1, 1).AddDays(i - 1).DayOfWeek)
                                                {
                                                    case DayOfWeek.Sunday:
                                                        bAutousfuellen = ArrangementZulassenListe_Temp.bSo;
                                                        break;
                                                    case DayOfWeek.Monday:
                                                        bAutousfuellen = ArrangementZulassenListe_Temp.bMo;
                                                        break;
                                                    case DayOfWeek.Tuesday:
                                                        bAutousfuellen = ArrangementZulassenListe_Temp.bDi;
                                                        break;
                                                    case DayOfWeek.Wednesday:
                                                        bAutousfuellen = ArrangementZulassenListe_Temp.bMi;
                                                        break;
                                                    case DayOfWeek.Thursday:
                                                        bAutousfuellen = ArrangementZulassenListe_Temp.bDo;
                                                        break;
                                                    case DayOfWeek.Friday:
                                                        bAutousfuellen = ArrangementZulassenListe_Temp.bFr;
                                                        break;
                                                    case DayOfWeek.Saturday:
                                                        bAutousfuellen = ArrangementZulassenListe_Temp.bSa;
                                                        break;
                                                }

                                                // Days whose weekday is not ticked are left out of
                                                // the statement and keep their stored value. With no
                                                // weekday ticked, the update changes only the change
                                                // user and time.
                                                if (bAutousfuellen)
                                                {
                                                    string sTag = "TAG" + i.ToString().PadLeft(3, '0');

                                                    sQuery = sQuery + sTag + "='" + ArrangementZulassenListe_Temp.bAktiv.ToString() + "', ";
                                                }
                                            }

                                            sQuery = sQuery + " GEAENDERT_VON='" + fc.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + ArrangementZulassenListe_Temp.L_Z[j].Id.ToString() + "'";

                                            sq.Save_DataToDatabase(sQuery, false);
                                        }
                                        catch (Exception ex)
                                        {
                                            fc.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Logs errors from this entry's year loop and goes on with the
                                // next entry.
                                fc.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                            }
                        }
                    }

                    // Uses its own action text, so fill operations can be told apart from plain
                    // edits in the protocol.
                    fc.Write_ProtokollDaten(new XmlSerializer(typeof(ArrangementZulassenListe)), ArrangementZulassenListe_Temp, "BEARBEITEN AUSFUELLHILFE", "Arrangement-Zulassen", sUser, sHotelId, Guid.Empty.ToString(), "");
                }
            }
            catch (Exception ex)
            {
                fc.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
