/*
 * Decides which bonus offers a booking request may use, and loads them with their categories,
 * prices and per-day availability. Check_Bonuscode and Get_BonusListeVerfuegbarkeit apply the same
 * three-way test to each active BONUS row. A row counts when it is valid throughout, when its
 * whole-stay calculation passes Functions.Check_Aktiv, or when its period-wise calculation passes
 * this class's Check_Aktiv. Check_Aktiv splits the stay by calendar year and hands each piece to
 * Check_AktiveTage, which reads the TAGnnn day columns of BONUS_AKTIV. A Bonus passed by ref
 * collects a Zulassen entry per row read, while a null Bonus only yields the yes/no answer.
 */
using IxneDex.BusinessLayer.Admin.Rabatte;
using System;
using System.Collections.Generic;
using System.Data;

namespace IxneDex.BusinessLayer.IBE.V5.Konfiguration
{
    public class BonusFunctions
    {
        public BonusFunctions()
        {
        }

        /// <summary>
        /// Returns true as soon as one row qualifies. Returns false when none does, which includes
        /// the case where no row matches the hotel, the active flag and the trimmed booking code.
        /// </summary>
        public bool Check_Bonuscode(string sHotelId, string sBuchungscode, DateTime Anreise, DateTime Abreise)
        {
            Functions Functions_Temp = new Functions();
            Database.SqlFunctions SqlFunctions_Temp = new Database.SqlFunctions();
            try
            {
                DataTable dtBonus_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from BONUS where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId) + "' and AKTIV='" + true.ToString() + "' and BUCHUNGSCODE='" + Functions_Temp.Check_Eingaben(sBuchungscode).Trim() + "' ");
                for (int z = 0; z < dtBonus_Temp.Rows.Count; z++)
                {
                    // Bonus_Temp stays null, so Check_Aktiv only answers yes or no and records no
                    // day data.
                    IxneDex.BusinessLayer.Admin.Rabatte.Bonus Bonus_Temp = null;
                    // The || and && operators short-circuit, so the day-table checks run only when
                    // DURCHGEHEND_GUELTIG is false and BERECHNUNG selects that branch.
                    if (Convert.ToBoolean(Functions_Temp.Check_NullValues(dtBonus_Temp.Rows[z]["DURCHGEHEND_GUELTIG"], "BOOL")) || ((IxneDex.BusinessLayer.Admin.Rabatte.Firmen.EnumBerechnung)Functions_Temp.Check_NullValues(dtBonus_Temp.Rows[z]["BERECHNUNG"], "INT") == IxneDex.BusinessLayer.Admin.Rabatte.Firmen.EnumBerechnung.Komplett &&
                                                                                            Functions_Temp.Check_Aktiv("BONUS_AKTIV", "BONUS_ID", Functions_Temp.Check_NullValues(dtBonus_Temp.Rows[z]["ID"], "GUID").ToString(), Anreise, Abreise)) ||
                                                                                           ((IxneDex.BusinessLayer.Admin.Rabatte.Firmen.EnumBerechnung)Functions_Temp.Check_NullValues(dtBonus_Temp.Rows[z]["BERECHNUNG"], "INT") == IxneDex.BusinessLayer.Admin.Rabatte.Firmen.EnumBerechnung.Zeitraumweise && Check_Aktiv(ref Bonus_Temp, (Guid)Functions_Temp.Check_NullValues(dtBonus_Temp.Rows[z]["ID"], "GUID"), Anreise, Abreise)))
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception)
            {
                // Only rethrows; unlike the list method, this one writes no log entry.
                throw;
            }
        }

        public List<IxneDex.BusinessLayer.Admin.Rabatte.Bonus> Get_BonusListeVerfuegbarkeit(string sHotelId, string sSprache, string sBuchungscode, DateTime Anreise, DateTime Abreise, int iTage, int iTageAnreise, string sUser)
        {
            Functions Functions_Temp = new Functions();
            Database.SqlFunctions SqlFunctions_Temp = new Database.SqlFunctions();
            try
            {
                List<IxneDex.BusinessLayer.Admin.Rabatte.Bonus> Bonusliste = new List<IxneDex.BusinessLayer.Admin.Rabatte.Bonus>();
                // Stay length and lead time are filtered in SQL. MINDESTAUFENTHALT must not exceed
                // iTage, and a MAXIMALAUFENTHALT of 0 sets no upper limit. For VORAUSBUCHUNG_ART 0
                // the VORAUSBUCHUNGSFRIST must be at most iTageAnreise, and for art 1 at least
                // iTageAnreise. For example, with iTageAnreise 10 and a frist of 14, an art 0 row
                // is dropped and an art 1 row is kept. Rows come back in SORTIERUNG order, which
                // the returned list keeps.
                string sSQL = "select * from BONUS where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId) + "' and AKTIV='" + true.ToString() + "' and BUCHUNGSCODE='" + Functions_Temp.Check_Eingaben(sBuchungscode) + "' and MINDESTAUFENTHALT<='" + iTage.ToString() + "' and (MAXIMALAUFENTHALT='0' or MAXIMALAUFENTHALT>='" + iTage.ToString() + "') and ((VORAUSBUCHUNG_ART=0 and VORAUSBUCHUNGSFRIST<='" + iTageAnreise.ToString() + "') or (VORAUSBUCHUNG_ART=1 and VORAUSBUCHUNGSFRIST>='" + iTageAnreise.ToString() + "')) order by SORTIERUNG";
                DataTable dtBonus_Temp = SqlFunctions_Temp.Get_DataFromDatabase(sSQL);
                for (int z = 0; z < dtBonus_Temp.Rows.Count; z++)
                {
                    // A fresh Bonus with empty lists is built before the test, because the
                    // period-wise branch of Check_Aktiv writes Zulassen entries into L_Z while it
                    // checks. A row that fails the test is dropped together with whatever was
                    // recorded.
                    IxneDex.BusinessLayer.Admin.Rabatte.Bonus Bonus_Temp = new IxneDex.BusinessLayer.Admin.Rabatte.Bonus();
                    Bonus_Temp.L_Z = new List<BusinessLayer.Zulassen>();
                    Bonus_Temp.L_P = new List<IxneDex.BusinessLayer.Preis>();
                    Bonus_Temp.L_K = new List<BusinessLayer.Kategorie>();

                    // Same test as in Check_Bonuscode. Only the period-wise branch leaves day data
                    // in L_Z; a bonus valid throughout gets its calendar from Get_KalenderAktiv
                    // below instead.
                    if (Convert.ToBoolean(Functions_Temp.Check_NullValues(dtBonus_Temp.Rows[z]["DURCHGEHEND_GUELTIG"], "BOOL")) || ((IxneDex.BusinessLayer.Admin.Rabatte.Bonus.EnumBerechnung)Functions_Temp.Check_NullValues(dtBonus_Temp.Rows[z]["BERECHNUNG"], "INT") == IxneDex.BusinessLayer.Admin.Rabatte.Bonus.EnumBerechnung.Komplett &&
                                                                                            Functions_Temp.Check_Aktiv("BONUS_AKTIV", "BONUS_ID", Functions_Temp.Check_NullValues(dtBonus_Temp.Rows[z]["ID"], "GUID").ToString(), Anreise, Abreise)) ||
                                                                                           ((IxneDex.BusinessLayer.Admin.Rabatte.Bonus.EnumBerechnung)Functions_Temp.Check_NullValues(dtBonus_Temp.Rows[z]["BERECHNUNG"], "INT") == IxneDex.BusinessLayer.Admin.Rabatte.Bonus.EnumBerechnung.Zeitraumweise && Check_Aktiv(ref Bonus_Temp, (Guid)Functions_Temp.Check_NullValues(dtBonus_Temp.Rows[z]["ID"], "GUID"), Anreise, Abreise)))
                    {
                        Bonus_Temp.Id = (Guid)Functions_Temp.Check_NullValues(dtBonus_Temp.Rows[z]["ID"], "GUID");
                        Bonus_Temp.sHotelId = Functions_Temp.Check_NullValues(dtBonus_Temp.Rows[z]["HOTEL_ID"], "STRING").ToString();
                        Bonus_Temp.sBezDe = Functions_Temp.Get_BezeichnungZumAnzeigen(dtBonus_Temp, z);
                        Bonus_Temp.sBuchungscode = Functions_Temp.Check_NullValues(dtBonus_Temp.Rows[z]["BUCHUNGSCODE"], "STRING").ToString();
                        Bonus_Temp.bTagespreis = Convert.ToBoolean(Functions_Temp.Check_NullValues(dtBonus_Temp.Rows[z]["TAGESPREIS"], "BOOL"));
                        Bonus_Temp.bArrangement = Convert.ToBoolean(Functions_Temp.Check_NullValues(dtBonus_Temp.Rows[z]["ARRANGEMENT"], "BOOL"));
                        Bonus_Temp.bFruehbucher = Convert.ToBoolean(Functions_Temp.Check_NullValues(dtBonus_Temp.Rows[z]["FRUEHBUCHER"], "BOOL"));
                        Bonus_Temp.bHotDeal = Convert.ToBoolean(Functions_Temp.Check_NullValues(dtBonus_Temp.Rows[z]["HOTDEAL"], "BOOL"));
                        Bonus_Temp.bBonus = Convert.ToBoolean(Functions_Temp.Check_NullValues(dtBonus_Temp.Rows[z]["BONUS"], "BOOL"));
                        Bonus_Temp.enumPreisart = (IxneDex.BusinessLayer.Admin.Rabatte.Bonus.EnumPreisart)Functions_Temp.Check_NullValues(dtBonus_Temp.Rows[z]["PREISART"], "INT");
                        Bonus_Temp.bDurchgehendGueltig = Convert.ToBoolean(Functions_Temp.Check_NullValues(dtBonus_Temp.Rows[z]["DURCHGEHEND_GUELTIG"], "BOOL"));
                        // Categories and prices are loaded after Id is set, since both methods
                        // query by it and skip the query for Guid.Empty.
                        Get_Kategorie(ref Bonus_Temp, Bonus_Temp.Id, Functions_Temp.Check_Eingaben(sSprache));
                        Get_Preise(ref Bonus_Temp, Bonus_Temp.Id, Functions_Temp.Check_Eingaben(sSprache));
                        if (Bonus_Temp.bDurchgehendGueltig)
                        {
                            Get_KalenderAktiv(ref Bonus_Temp);
                        }
                        Bonusliste.Add(Bonus_Temp);
                    }
                }
                return Bonusliste;
            }
            catch (Exception Excpt)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Excpt.Message, Excpt.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Adds one Kategorie to L_K for each active BONUS_KATEGORIE link of the bonus, joined to
        /// KATEGORIE, with the label from Get_BezeichnungIbe for sSprache. L_K must already be a
        /// list.
        /// </summary>
        private void Get_Kategorie(ref IxneDex.BusinessLayer.Admin.Rabatte.Bonus Bonus_Temp, Guid BonusId, string sSprache)
        {
            Functions Functions_Temp = new Functions();
            Database.SqlFunctions SqlFunctions_Temp = new Database.SqlFunctions();
            try
            {
                if (BonusId != Guid.Empty)
                {
                    DataTable dtTemp = SqlFunctions_Temp.Get_DataFromDatabase("select * from BONUS_KATEGORIE left join KATEGORIE on BONUS_KATEGORIE.KATEGORIE_ID = KATEGORIE.ID where BONUS_ID='" + BonusId.ToString() + "' and AKTIV='" + true.ToString() + "'");
                    for (int x = 0; x < dtTemp.Rows.Count; x++)
                    {
                        BusinessLayer.Kategorie Kategorie_Temp = new BusinessLayer.Kategorie();
                        Functions_Temp.Add_Kategorie(ref Kategorie_Temp, (Guid)Functions_Temp.Check_NullValues(dtTemp.Rows[x]["ID"], "GUID"), (Guid)Functions_Temp.Check_NullValues(dtTemp.Rows[x]["KATEGORIE_ID"], "GUID"), Convert.ToBoolean(Functions_Temp.Check_NullValues(dtTemp.Rows[x]["AKTIV"], "BOOL")), Functions_Temp.Get_BezeichnungIbe(dtTemp, x, sSprache), Functions_Temp.Check_NullValues(dtTemp.Rows[x]["HOTEL_ID"], "STRING").ToString());
                        Bonus_Temp.L_K.Add(Kategorie_Temp);
                    }
                }
            }
            catch (Exception Excpt)
            {
                // Logs with the bonus's hotel id, which the caller has already set, then rethrows.
                Functions_Temp.Write_ProtokollFehler(Bonus_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Excpt.Message, Excpt.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Works like Get_Kategorie but reads BONUS_PREISE into L_P with no active filter, so every
        /// price row of the bonus is added with its PREIS converted to double.
        /// </summary>
        private void Get_Preise(ref IxneDex.BusinessLayer.Admin.Rabatte.Bonus Bonus_Temp, Guid BonusId, string sSprache)
        {
            Functions Functions_Temp = new Functions();
            Database.SqlFunctions SqlFunctions_Temp = new Database.SqlFunctions();
            try
            {
                if (BonusId != Guid.Empty)
                {
                    DataTable dtTemp = SqlFunctions_Temp.Get_DataFromDatabase("select * from BONUS_PREISE left join KATEGORIE on BONUS_PREISE.KATEGORIE_ID = KATEGORIE.ID where BONUS_ID='" + BonusId.ToString() + "'");
                    for (int x = 0; x < dtTemp.Rows.Count; x++)
                    {
                        IxneDex.BusinessLayer.Preis Preis_Temp = new IxneDex.BusinessLayer.Preis();
                        Functions_Temp.Add_Preis(ref Preis_Temp, (Guid)Functions_Temp.Check_NullValues(dtTemp.Rows[x]["ID"], "GUID"), (Guid)Functions_Temp.Check_NullValues(dtTemp.Rows[x]["KATEGORIE_ID"], "GUID"), Convert.ToDouble(Functions_Temp.Check_NullValues(dtTemp.Rows[x]["PREIS"], "DOUBLE")), Functions_Temp.Get_BezeichnungIbe(dtTemp, x, sSprache), Functions_Temp.Check_NullValues(dtTemp.Rows[x]["HOTEL_ID"], "STRING").ToString());
                        Bonus_Temp.L_P.Add(Preis_Temp);
                    }
                }
            }
            catch (Exception Excpt)
            {
                Functions_Temp.Write_ProtokollFehler(Bonus_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Excpt.Message, Excpt.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Tests the nights of the stay, from Anreise up to the day before Abreise; the departure
        /// day itself is never checked. When those nights lie in one year, a single
        /// Check_AktiveTage call decides. Otherwise each year's part is checked separately, and the
        /// result is false if any part has no active day. Example: arrival on 30 December and
        /// departure on 3 January gives 30 to 31 December of the first year and 1 to 2 January of
        /// the next, and each part needs an active day.
        /// </summary>
        private bool Check_Aktiv(ref IxneDex.BusinessLayer.Admin.Rabatte.Bonus Bonus_Temp, Guid Id, DateTime Anreise, DateTime Abreise)
        {
            try
            {
                Functions Functions_Temp = new Functions();
                bool bAktiv = true;
                if (Anreise.Year != Abreise.Subtract(new TimeSpan(1, 0, 0, 0)).Year)
                {
                    // Years lying between the arrival year and the departure year are checked
                    // whole, from 1 January to 31 December.
                    for (int iYear = Anreise.Year; iYear <= Abreise.Year; iYear++)
                    {
                        if (iYear == Anreise.Year)
                        {
                            if (!Check_AktiveTage(ref Bonus_Temp, Id, Anreise, new DateTime(Anreise.Year, 12, 31)))
                            {
                                bAktiv = false;
                            }
                        }
                        else if (iYear == Abreise.Year)
                        {
                            if (!Check_AktiveTage(ref Bonus_Temp, Id, new DateTime(Abreise.Year, 1, 1), Abreise.Subtract(new TimeSpan(1, 0, 0, 0))))
                            {
                                bAktiv = false;
                            }
                        }
                        else
                        {
                            if (!Check_AktiveTage(ref Bonus_Temp, Id, new DateTime(iYear, 1, 1), new DateTime(iYear, 12, 31)))
                            {
                                bAktiv = false;
                            }
                        }
                    }
                }
                else
                {
                    bAktiv = Check_AktiveTage(ref Bonus_Temp, Id, Anreise, Abreise.Subtract(new TimeSpan(1, 0, 0, 0)));
                }

                return bAktiv;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Fills L_Z for a bonus valid throughout with one Zulassen per year for the current year
        /// and the next two, three entries in all. Each entry has Id Guid.Empty, and Add_Aktiv is
        /// called with true for every one of its days.
        /// </summary>
        private void Get_KalenderAktiv(ref IxneDex.BusinessLayer.Admin.Rabatte.Bonus Bonus_Temp)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                for (int iYear = DateTime.Now.Year; iYear <= DateTime.Now.AddYears(2).Year; iYear++)
                {
                    DateTime StartAnreise = new DateTime(iYear, 1, 1);
                    DateTime EndeAnreise = new DateTime(iYear, 12, 31);

                    BusinessLayer.Zulassen Zulassen_Temp = new BusinessLayer.Zulassen();
                    Zulassen_Temp.L_A = new List<BusinessLayer.Aktiv>();
                    Zulassen_Temp.Id = Guid.Empty;
                    Zulassen_Temp.sHotelId = Bonus_Temp.sHotelId;
                    Zulassen_Temp.iJahr = iYear;

                    // In the current year the days start at today's date, so earlier days of this
                    // year are not added; later years run from 1 January to 31 December.
                    if (Zulassen_Temp.iJahr == DateTime.Now.Year)
                    {
                        StartAnreise = DateTime.Now.Date;
                    }

                    for (DateTime Day = StartAnreise; Day <= EndeAnreise; Day = Day.AddDays(1))
                    {
                        Functions_Temp.Add_Aktiv(ref Zulassen_Temp, Day, true);
                    }

                    Bonus_Temp.L_Z.Add(Zulassen_Temp);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Both dates must fall in the same year, because the range is given as day-of-year numbers
        /// and only the JAHR of the start date is queried. The select list names just the needed
        /// day columns; for example, days 5 to 7 give ID, HOTEL_ID, BONUS_ID, JAHR, TAG005, TAG006,
        /// TAG007. The result is true when any of those days is set in any returned row, and false
        /// when no BONUS_AKTIV row exists for the bonus and year.
        /// </summary>
        private bool Check_AktiveTage(ref IxneDex.BusinessLayer.Admin.Rabatte.Bonus Bonus_Temp, Guid Id, DateTime DateTime_Start, DateTime DateTime_Ende)
        {
            Functions Functions_Temp = new Functions();
            Database.SqlFunctions SqlFunctions_Temp = new Database.SqlFunctions();
            try
            {
                bool bAktiv = false;
                string sSQL = "ID, HOTEL_ID, BONUS_ID, JAHR";
                for (int x = DateTime_Start.DayOfYear; x <= DateTime_Ende.DayOfYear; x++)
                {
                    sSQL += ", TAG" + x.ToString().PadLeft(3, '0');
                }

                DataTable dtBonusAktiv_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select " + sSQL + " from BONUS_AKTIV where BONUS_ID='" + Id.ToString() + "' and JAHR='" + DateTime_Start.Year.ToString() + "'");

                for (int x = 0; x < dtBonusAktiv_Temp.Rows.Count; x++)
                {
                    if (Bonus_Temp != null)
                    {
                        BusinessLayer.Zulassen Zulassen_Temp = new BusinessLayer.Zulassen();
                        Zulassen_Temp.L_A = new List<BusinessLayer.Aktiv>();
                        Zulassen_Temp.Id = (Guid)Functions_Temp.Check_NullValues(dtBonusAktiv_Temp.Rows[x]["ID"], "GUID");
                        Zulassen_Temp.sHotelId = Functions_Temp.Check_NullValues(dtBonusAktiv_Temp.Rows[x]["HOTEL_ID"], "STRING").ToString();
                        Zulassen_Temp.iJahr = Convert.ToInt32(Functions_Temp.Check_NullValues(dtBonusAktiv_Temp.Rows[x]["JAHR"], "INT"));

                        for (int iTag = DateTime_Start.DayOfYear; iTag <= DateTime_Ende.DayOfYear; iTag++)
                        {
                            string sDay = "TAG" + iTag.ToString().PadLeft(3, '0');
                            // The date is rebuilt from JAHR and the day number. Day 366 of a
                            // non-leap year lands in January of the next year and is skipped by
                            // the check that follows.
                            DateTime Date_Temp = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(dtBonusAktiv_Temp.Rows[x]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                            bool bAktivDay_Temp = Convert.ToBoolean(Functions_Temp.Check_NullValues(dtBonusAktiv_Temp.Rows[x][sDay], "BOOL"));
                            if (Date_Temp.Year == Convert.ToInt32(Functions_Temp.Check_NullValues(dtBonusAktiv_Temp.Rows[x]["JAHR"], "INT")))
                            {
                                Zulassen_Temp.L_A.Add(new BusinessLayer.Aktiv { Datum = Date_Temp, bAktiv = bAktivDay_Temp });
                                if (bAktivDay_Temp)
                                {
                                    bAktiv = true;
                                }
                            }
                        }

                        // Each BONUS_AKTIV row adds its own Zulassen, so a stay split over two
                        // years leaves two entries in L_Z.
                        Bonus_Temp.L_Z.Add(Zulassen_Temp);
                    }
                    else
                    {
                        // With no Bonus to fill, only the flags are read to set the result.
                        for (int iTag = DateTime_Start.DayOfYear; iTag <= DateTime_Ende.DayOfYear; iTag++)
                        {
                            string sDay = "TAG" + iTag.ToString().PadLeft(3, '0');
                            if (Convert.ToBoolean(Functions_Temp.Check_NullValues(dtBonusAktiv_Temp.Rows[x][sDay], "BOOL")))
                            {
                                bAktiv = true;
                            }
                        }
                    }
                }
                return bAktiv;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
