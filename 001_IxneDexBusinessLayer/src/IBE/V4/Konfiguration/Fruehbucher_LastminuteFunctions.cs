/*
 * Selects the discount offers that apply to one hotel stay and returns them with their details
 * filled in. A SQL query first filters offers by minimum stay and by how many days remain before
 * arrival. Each remaining row then has to pass a day-level activity check before its fields,
 * categories and prices are filled in. Check_Aktiv splits the stay into per-year ranges.
 * Check_AktiveTage reads the per-day TAGnnn columns for one year and appends what it reads to the
 * offer's L_Z list. Every public and checking method logs failures through Write_ProtokollFehler
 * and rethrows them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

using IxneDex.Database;
using IxneDex.BusinessLayer.Admin.Rabatte;

namespace IxneDex.BusinessLayer.IBE.V4.Konfiguration
{
    /// <summary>
    /// Holds no state: each method creates its own Functions and SqlFunctions helpers, so an
    /// instance can be created per call.
    /// </summary>
    public class Fruehbucher_LastminuteFunctions
    {
        public Fruehbucher_LastminuteFunctions()
        {

        }

        #region Hole von der Datenbank

        /// <summary>
        /// iTage is compared with MINDESTAUFENTHALT and iTageAnkunft with FRIST_TAGE, while
        /// sAnreise and sAbreise drive the day checks; the result keeps SORTIERUNG order and is
        /// empty when no row qualifies.
        /// </summary>
        public List<Fruehbucher_LastMinute> Get_FruehbucherLastminuteListeVerfuegbarkeit(string sHotelId, string sSprache, string sAnreise, string sAbreise, int iTage, int iTageAnkunft, string sUser)
        {
            Functions oFunctions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();

            try
            {
                List<Fruehbucher_LastMinute> L_Fruehbucher_Lastminute = new List<Fruehbucher_LastMinute>();
                // With iTageAnkunft 30, a FRIST_ART 0 row with FRIST_TAGE 21 passes (21 <= 30),
                // but a FRIST_ART 1 row with FRIST_TAGE 14 fails (14 < 30); rows also need
                // MINDESTAUFENTHALT at most iTage.
                DataTable dt = oSqlFunctions.Get_DataFromDatabase("select * from FRUEHBUCHER_LASTMINUTE where HOTEL_ID='" + oFunctions.Check_Eingaben(sHotelId, true) + "' and AKTIV='" + true.ToString() + "'" + " and MINDESTAUFENTHALT<='" + iTage.ToString() + "'" + " and ((FRIST_ART=0 and FRIST_TAGE<='" + iTageAnkunft.ToString() + "') or (FRIST_ART=1 and FRIST_TAGE>='" + iTageAnkunft.ToString() + "')) order by SORTIERUNG");
                for (int ii = 0; ii < dt.Rows.Count; ii++)
                {
                    // The lists are created before the condition below because the local
                    // Check_Aktiv appends to L_Z while the condition is being evaluated.
                    Fruehbucher_LastMinute oFruehbucher_Lastminute = new Fruehbucher_LastMinute();
                    oFruehbucher_Lastminute.L_Z = new List<Zulassen>();
                    oFruehbucher_Lastminute.L_P = new List<IxneDex.BusinessLayer.Preis>();
                    oFruehbucher_Lastminute.L_K = new List<Kategorie>();

                    // A row passes in one of three ways: it is DURCHGEHEND_GUELTIG; its BERECHNUNG
                    // is Komplett and Functions.Check_Aktiv accepts the dates; or its BERECHNUNG
                    // is 0 and the local Check_Aktiv finds active days. Because || short-circuits,
                    // the local Check_Aktiv and its side effects on L_Z run only when the first
                    // two ways fail.
                    if (Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[ii]["DURCHGEHEND_GUELTIG"], "BOOL")) == true ||
                        ((Fruehbucher_LastMinute.EnumBerechnung)oFunctions.Check_NullValues(dt.Rows[ii]["BERECHNUNG"], "INT") == Fruehbucher_LastMinute.EnumBerechnung.Komplett && oFunctions.Check_Aktiv("FRUEHBUCHER_LASTMINUTE_AKTIV", "FRUEHBUCHER_LASTMINUTE_ID", oFunctions.Check_NullValues(dt.Rows[ii]["ID"], "GUID").ToString(), oFunctions.Check_Eingaben(sAnreise, true), oFunctions.Check_Eingaben(sAbreise, true), true)) ||
                        ((int)(Fruehbucher_LastMinute.EnumBerechnung)oFunctions.Check_NullValues(dt.Rows[ii]["BERECHNUNG"], "INT") == 0 && Check_Aktiv(ref oFruehbucher_Lastminute, (Guid)oFunctions.Check_NullValues(dt.Rows[ii]["ID"], "GUID"), oFunctions.Check_Eingaben(sAnreise, true), oFunctions.Check_Eingaben(sAbreise, true))))
                    {
                        // Fields are copied only for rows that passed; a rejected object, together
                        // with any L_Z entries the check added to it, is discarded.
                        oFruehbucher_Lastminute.Id = (Guid)oFunctions.Check_NullValues(dt.Rows[ii]["ID"], "GUID");
                        oFruehbucher_Lastminute.sHotelId = oFunctions.Check_NullValues(dt.Rows[ii]["HOTEL_ID"], "STRING").ToString();
                        oFruehbucher_Lastminute.bAktiv = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[ii]["AKTIV"], "BOOL"));
                        oFruehbucher_Lastminute.sBezDe = oFunctions.Get_BezeichnungZumAnzeigen(dt, ii);
                        oFruehbucher_Lastminute.iSortierung = Convert.ToInt32(oFunctions.Check_NullValues(dt.Rows[ii]["SORTIERUNG"], "INT"));
                        oFruehbucher_Lastminute.enumBerechnung = (Fruehbucher_LastMinute.EnumBerechnung)oFunctions.Check_NullValues(dt.Rows[ii]["BERECHNUNG"], "INT");
                        oFruehbucher_Lastminute.iMindestaufenthalt = Convert.ToInt32(oFunctions.Check_NullValues(dt.Rows[ii]["MINDESTAUFENTHALT"], "INT"));
                        oFruehbucher_Lastminute.enumFrist = (Fruehbucher_LastMinute.EnumFrist)oFunctions.Check_NullValues(dt.Rows[ii]["FRIST_ART"], "INT");
                        oFruehbucher_Lastminute.iFristTage = Convert.ToInt32(oFunctions.Check_NullValues(dt.Rows[ii]["FRIST_TAGE"], "INT"));
                        oFruehbucher_Lastminute.enumPreisart = (EnumPreisart)oFunctions.Check_NullValues(dt.Rows[ii]["PREISART"], "INT");
                        oFruehbucher_Lastminute.bTagespreis = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[ii]["TAGESPREIS"], "BOOL"));
                        oFruehbucher_Lastminute.bArrangement = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[ii]["ARRANGEMENT"], "BOOL"));
                        oFruehbucher_Lastminute.bHotDeal = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[ii]["HOTDEAL"], "BOOL"));
                        oFruehbucher_Lastminute.bDurchgehendGueltig = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[ii]["DURCHGEHEND_GUELTIG"], "BOOL"));
                        // Id must be assigned first because both loaders query by it; they append
                        // to L_K and L_P.
                        Get_Kategorie(ref oFruehbucher_Lastminute, oFruehbucher_Lastminute.Id, oFunctions.Check_Eingaben(sSprache, true));
                        Get_Preise(ref oFruehbucher_Lastminute, oFruehbucher_Lastminute.Id, oFunctions.Check_Eingaben(sSprache, true));
                        // A continuously valid offer short-circuits the condition, so its L_Z is
                        // still empty here and receives a generated calendar in which every day is
                        // active.
                        if (oFruehbucher_Lastminute.bDurchgehendGueltig == true)
                        {
                            Get_KalenderAktiv(ref oFruehbucher_Lastminute);
                        }
                        L_Fruehbucher_Lastminute.Add(oFruehbucher_Lastminute);
                    }
                }
                return L_Fruehbucher_Lastminute;
            }
            catch (Exception ex)
            {
                // The hotel id and method name are logged, then throw; rethrows the same
                // exception, so the caller keeps the original stack trace.
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }

        }

        /// <summary>
        /// Appends to L_K one Kategorie per linked category row whose AKTIV flag is set, labelled
        /// in sSprache; an empty id skips the query and leaves L_K unchanged, and L_K must already
        /// exist.
        /// </summary>
        public void Get_Kategorie(ref Fruehbucher_LastMinute Fruehbucher_LastMinute_Temp, Guid FruehbucherLastminuteId, string sSprache)
        {
            Functions oFunctions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();
            try
            {
                if (FruehbucherLastminuteId != Guid.Empty)
                {
                    DataTable dt = oSqlFunctions.Get_DataFromDatabase("select * from FRUEHBUCHER_LASTMINUTE_KATEGORIE left join KATEGORIE on FRUEHBUCHER_LASTMINUTE_KATEGORIE.KATEGORIE_ID = KATEGORIE.ID where FRUEHBUCHER_LASTMINUTE_ID='" + FruehbucherLastminuteId.ToString() + "' and AKTIV='" + true.ToString() + "'");
                    for (int ii = 0; ii < dt.Rows.Count; ii++)
                    {
                        Kategorie oKategorie = new Kategorie();
                        oFunctions.Add_Kategorie(ref oKategorie, (Guid)oFunctions.Check_NullValues(dt.Rows[ii]["ID"], "GUID"), (Guid)oFunctions.Check_NullValues(dt.Rows[ii]["KATEGORIE_ID"], "GUID"), Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[ii]["AKTIV"], "BOOL")), oFunctions.Get_BezeichnungIbe(dt, ii, sSprache), oFunctions.Check_NullValues(dt.Rows[ii]["HOTEL_ID"], "STRING").ToString());
                        Fruehbucher_LastMinute_Temp.L_K.Add(oKategorie);
                    }
                }
            }
            catch (Exception ex)
            {
                oFunctions.Write_ProtokollFehler(Fruehbucher_LastMinute_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Appends to L_P one Preis per stored price row for the offer, taking the amount from
        /// PREIS and the joined category's label in sSprache; unlike the category loader, no AKTIV
        /// filter is applied.
        /// </summary>
        public void Get_Preise(ref Fruehbucher_LastMinute Fruehbucher_LastMinute_Temp, Guid FruehbucherLastminuteId, string sSprache)
        {
            Functions oFunctions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();
            try
            {
                if (FruehbucherLastminuteId != Guid.Empty)
                {
                    DataTable dt = oSqlFunctions.Get_DataFromDatabase("select * from FRUEHBUCHER_LASTMINUTE_PREISE left join KATEGORIE on FRUEHBUCHER_LASTMINUTE_PREISE.KATEGORIE_ID = KATEGORIE.ID where FRUEHBUCHER_LASTMINUTE_ID='" + FruehbucherLastminuteId.ToString() + "'");
                    for (int ii = 0; ii < dt.Rows.Count; ii++)
                    {
                        IxneDex.BusinessLayer.Preis oPreis = new IxneDex.BusinessLayer.Preis();
                        oFunctions.Add_Preis(ref oPreis, (Guid)oFunctions.Check_NullValues(dt.Rows[ii]["ID"], "GUID"), (Guid)oFunctions.Check_NullValues(dt.Rows[ii]["KATEGORIE_ID"], "GUID"), Convert.ToDouble(oFunctions.Check_NullValues(dt.Rows[ii]["PREIS"], "DOUBLE")), oFunctions.Get_BezeichnungIbe(dt, ii, sSprache), oFunctions.Check_NullValues(dt.Rows[ii]["HOTEL_ID"], "STRING").ToString());
                        Fruehbucher_LastMinute_Temp.L_P.Add(oPreis);
                    }
                }
            }
            catch (Exception ex)
            {
                oFunctions.Write_ProtokollFehler(Fruehbucher_LastMinute_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns true only if every calendar year touched by the stay has at least one active
        /// night, and appends day flags to L_Z for each year it checks.
        /// </summary>
        private bool Check_Aktiv(ref Fruehbucher_LastMinute Fruehbucher_LastMinute_Temp, Guid Id, string sAnreise, string sAbreise)
        {
            Functions oFunctions = new Functions();
            try
            {
                bool blReturn = true;
                // The departure day is not a night of the stay, so the last night is departure
                // minus one day; the range is split only when that night falls in a different year
                // from arrival.
                if (oFunctions.Get_Datetime(sAnreise).Year != oFunctions.Get_Datetime(sAbreise).Subtract(new TimeSpan(1, 0, 0, 0)).Year)
                {
                    // For arrival 2023-12-30 and departure 2024-01-02, the loop checks
                    // 2023-12-30..2023-12-31 and then 2024-01-01..2024-01-01; any year in between
                    // is checked from 1 January to 31 December.
                    for (int ii = oFunctions.Get_Datetime(sAnreise).Year; ii <= oFunctions.Get_Datetime(sAbreise).Year; ii++)
                    {
                        if (ii == oFunctions.Get_Datetime(sAnreise).Year)
                        {
                            if (Check_AktiveTage(ref Fruehbucher_LastMinute_Temp, Id, oFunctions.Get_Datetime(sAnreise), new DateTime(oFunctions.Get_Datetime(sAnreise).Year, 12, 31)) == false)
                            {
                                blReturn = false;
                            }
                        }
                        else if (ii == oFunctions.Get_Datetime(sAbreise).Year)
                        {
                            if (Check_AktiveTage(ref Fruehbucher_LastMinute_Temp, Id, new DateTime(oFunctions.Get_Datetime(sAbreise).Year, 1, 1), oFunctions.Get_Datetime(sAbreise).Subtract(new TimeSpan(1, 0, 0, 0))) == false)
                            {
                                blReturn = false;
                            }
                        }
                        else
                        {
                            if (Check_AktiveTage(ref Fruehbucher_LastMinute_Temp, Id, new DateTime(ii, 1, 1), new DateTime(ii, 12, 31)) == false)
                            {
                                blReturn = false;
                            }
                        }
                    }
                }
                else
                {
                    // For arrival 2024-03-01 and departure 2024-03-05, the nights
                    // 2024-03-01..2024-03-04 are checked in one call.
                    blReturn = Check_AktiveTage(ref Fruehbucher_LastMinute_Temp, Id, oFunctions.Get_Datetime(sAnreise), oFunctions.Get_Datetime(sAbreise).Subtract(new TimeSpan(1, 0, 0, 0)));
                }
                return blReturn;
            }
            catch (Exception ex)
            {
                oFunctions.Write_ProtokollFehler(Fruehbucher_LastMinute_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Adds one Zulassen per year, from the current year through two years ahead, and marks
        /// every day active; Id stays Guid.Empty because nothing is read from the database.
        /// </summary>
        private void Get_KalenderAktiv(ref Fruehbucher_LastMinute Fruehbucher_LastMinute_Temp)
        {
            Functions oFunctions = new Functions();
            try
            {
                // DateTime.Now is local time, so a call made in 2024 produces entries for 2024,
                // 2025 and 2026.
                for (int ii = DateTime.Now.Year; ii <= DateTime.Now.AddYears(2).Year; ii++)
                {
                    DateTime DateTime_Start = new DateTime(ii, 1, 1);
                    DateTime DateTime_Ende = new DateTime(ii, 12, 31);
                    Zulassen oZulassen = new Zulassen();
                    oZulassen.L_A = new List<Aktiv>();
                    oZulassen.Id = Guid.Empty;
                    oZulassen.sHotelId = Fruehbucher_LastMinute_Temp.sHotelId;
                    oZulassen.iJahr = ii;
                    if (oZulassen.iJahr == DateTime.Now.Year)
                    {
                        // The current year starts today, so days already past get no Aktiv entry.
                        DateTime_Start = DateTime.Now.Date;
                    }
                    for (DateTime dd = DateTime_Start; dd <= DateTime_Ende; dd = dd.AddDays(1))
                    {
                        oFunctions.Add_Aktiv(ref oZulassen, dd, true);
                    }
                    Fruehbucher_LastMinute_Temp.L_Z.Add(oZulassen);
                }
            }
            catch (Exception)
            {
                // Unlike the other methods, this one rethrows without logging.
                throw;
            }
        }

        /// <summary>
        /// Reads only the day columns between the two dates for the start date's year and turns
        /// each row into a Zulassen with one Aktiv per day. Returns true if any of those days is
        /// active in any row.
        /// </summary>
        private bool Check_AktiveTage(ref Fruehbucher_LastMinute Fruehbucher_LastMinute_Temp, Guid Id, DateTime DateTime_Start, DateTime DateTime_Ende)
        {
            Functions oFunctions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();
            try
            {
                bool blReturn = false;
                string strFelder = "ID, HOTEL_ID, JAHR";
                // Columns are named by zero-padded day of year, so 2024-03-01 (day 61) through
                // 2024-03-04 (day 64) select TAG061 to TAG064.
                for (int ii = DateTime_Start.DayOfYear; ii <= DateTime_Ende.DayOfYear; ii++)
                {
                    strFelder = strFelder + ", TAG" + ii.ToString().PadLeft(3, '0');
                }
                // Only the start date's year is queried, so both dates must lie in the same
                // calendar year, as Check_Aktiv ensures.
                DataTable dt = oSqlFunctions.Get_DataFromDatabase("select " + strFelder + " from FRUEHBUCHER_LASTMINUTE_AKTIV where FRUEHBUCHER_LASTMINUTE_ID='" + Id.ToString() + "' and JAHR='" + DateTime_Start.Year.ToString() + "'");
                for (int ii = 0; ii < dt.Rows.Count; ii++)
                {
                    Zulassen oZulassen = new Zulassen();
                    oZulassen.L_A = new List<Aktiv>();
                    oZulassen.Id = (Guid)oFunctions.Check_NullValues(dt.Rows[ii]["ID"], "GUID");
                    oZulassen.sHotelId = oFunctions.Check_NullValues(dt.Rows[ii]["HOTEL_ID"], "STRING").ToString();
                    oZulassen.iJahr = Convert.ToInt32(oFunctions.Check_NullValues(dt.Rows[ii]["JAHR"], "INT"));
                    for (int iii = DateTime_Start.DayOfYear; iii <= DateTime_Ende.DayOfYear; iii++)
                    {
                        string strFeldName = "TAG" + iii.ToString().PadLeft(3, '0');
                        // The date is rebuilt from JAHR plus the day offset; day 366 in a non-leap
                        // year lands on 1 January of the next year and is skipped by the year
                        // check below.
                        DateTime dt_Datum = new DateTime(Convert.ToInt32(oFunctions.Check_NullValues(dt.Rows[ii]["JAHR"], "INT")), 1, 1).AddDays(iii - 1);
                        bool blAktiv = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[ii][strFeldName], "BOOL"));
                        if (dt_Datum.Year == Convert.ToInt32(oFunctions.Check_NullValues(dt.Rows[ii]["JAHR"], "INT")))
                        {
                            oZulassen.L_A.Add(new Aktiv() { Datum = dt_Datum, bAktiv = blAktiv });
                            if (blAktiv == true)
                            {
                                blReturn = true;
                            }
                        }
                    }
                    // Each row is added to L_Z whether or not any of its days is active; with no
                    // rows nothing is added and false is returned.
                    Fruehbucher_LastMinute_Temp.L_Z.Add(oZulassen);
                }
                return blReturn;
            }
            catch (Exception ex)
            {
                oFunctions.Write_ProtokollFehler(Fruehbucher_LastMinute_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion
    }
}
