/*
 * Decides which discount codes (bonuses) apply to a stay, and loads them with their categories,
 * prices and per-day availability for the booking engine. Check_Bonuscode only answers whether any
 * active bonus with the given booking code is valid for arrival and departure.
 * Get_BonusListeVerfuegbarkeit also filters by length of stay and booking lead time, and builds
 * full Bonus objects. Each row is judged valid in one of three ways: valid all year, a Komplett
 * calculation checked through Functions.Check_Aktiv, or calculation 0 checked here through
 * Check_Aktiv and Check_AktiveTage over the BONUS_AKTIV day columns. The private loaders append to
 * lists on the Bonus passed by ref, so those lists must exist before they are called.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using IxneDex.BusinessLayer.Admin.Rabatte;
using IxneDex.Database;

namespace IxneDex.BusinessLayer.IBE.V4.Konfiguration
{
    public class BonusFunctions
    {
        public BonusFunctions()
        {
        }

        public bool Check_Bonuscode(string sHotelId, string sBuchungscode, string sAnreise, string sAbreise)
        {
            Functions FunctionsTemp = new Functions();
            SqlFunctions SqlFunctionsTemp = new SqlFunctions();

            try
            {
                // Only rows marked AKTIV for the hotel are read. Here the booking code is trimmed
                // after Check_Eingaben, while the list query does not trim it.
                DataTable sysDefineXml = SqlFunctionsTemp.Get_DataFromDatabase("select * from BONUS where HOTEL_ID='" + FunctionsTemp.Check_Eingaben(sHotelId, true, -1) + "' and AKTIV='" + true.ToString() + "' and BUCHUNGSCODE='" + FunctionsTemp.Check_Eingaben(sBuchungscode, true, -1).Trim() + "' ");
                for (int i = 0; i < sysDefineXml.Rows.Count; i++)
                {
                    IxneDex.BusinessLayer.Admin.Rabatte.Bonus Bonus_Temp = null;

                    // The three conditions are joined with ||, so they are tried in order and a
                    // later one runs only if the earlier ones fail. Bonus_Temp stays null, so
                    // Check_AktiveTage takes its branch that only reads the day flags and builds
                    // no calendar.
                    if (Convert.ToBoolean(FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL")) ||
                        ((IxneDex.BusinessLayer.Admin.Rabatte.Firmen.EnumBerechnung)FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["BERECHNUNG"], "INT") == Admin.Rabatte.Firmen.EnumBerechnung.Komplett && FunctionsTemp.Check_Aktiv("BONUS_AKTIV", "BONUS_ID", FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["ID"], "GUID").ToString(), FunctionsTemp.Check_Eingaben(sAnreise, true, -1), FunctionsTemp.Check_Eingaben(sAbreise, true, -1), true)) ||
                        ((int)(IxneDex.BusinessLayer.Admin.Rabatte.Firmen.EnumBerechnung)FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["BERECHNUNG"], "INT") == 0 && Check_Aktiv(ref Bonus_Temp, (Guid)FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["ID"], "GUID"), FunctionsTemp.Check_Eingaben(sAnreise, true, -1), FunctionsTemp.Check_Eingaben(sAbreise, true, -1))))
                    {
                        // Returns at the first valid row. If no row comes back, or none passes,
                        // the loop ends and false is returned.
                        return true;
                    }
                }

                return false;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public List<IxneDex.BusinessLayer.Admin.Rabatte.Bonus> Get_BonusListeVerfuegbarkeit(string sHotelId, string sSprache, string sBuchungscode, string sAnreise, string sAbreise, int iTage, int iTageAnreise, string sUser)
        {
            Functions FunctionsTemp = new Functions();
            SqlFunctions SqlFunctionsTemp = new SqlFunctions();

            try
            {
                List<IxneDex.BusinessLayer.Admin.Rabatte.Bonus> L_Bonus = new List<Admin.Rabatte.Bonus>();

                // Rows must also fit the stay. MINDESTAUFENTHALT must be at most iTage, and
                // MAXIMALAUFENTHALT must be 0 (no upper limit) or at least iTage.
                // VORAUSBUCHUNGSFRIST acts as a minimum for iTageAnreise when VORAUSBUCHUNG_ART is
                // 0, and as a maximum when it is 1. Example: iTage 3 passes a row with minimum 2
                // and maximum 0, but fails one with maximum 2. Rows come back ordered by
                // SORTIERUNG, and that order is kept in the result.
                DataTable sysDefineXml = SqlFunctionsTemp.Get_DataFromDatabase("select * from BONUS where HOTEL_ID='" + FunctionsTemp.Check_Eingaben(sHotelId, true, -1) + "' and AKTIV='" + true.ToString() + "' and BUCHUNGSCODE='" + FunctionsTemp.Check_Eingaben(sBuchungscode, true, -1) + "' and MINDESTAUFENTHALT<='" + iTage.ToString() + "' and (MAXIMALAUFENTHALT='0' or MAXIMALAUFENTHALT>='" + iTage.ToString() + "') and ((VORAUSBUCHUNG_ART=0 and VORAUSBUCHUNGSFRIST<='" + iTageAnreise.ToString() + "') or (VORAUSBUCHUNG_ART=1 and VORAUSBUCHUNGSFRIST>='" + iTageAnreise.ToString() + "')) order by SORTIERUNG");
                for (int i = 0; i < sysDefineXml.Rows.Count; i++)
                {
                    IxneDex.BusinessLayer.Admin.Rabatte.Bonus BonusTemp = new Admin.Rabatte.Bonus();
                    // All three lists are created before the validity test, because the third
                    // condition passes BonusTemp by ref into Check_Aktiv, which appends calendar
                    // years to L_Z. A rejected BonusTemp is simply dropped.
                    BonusTemp.L_Z = new List<Zulassen>();
                    BonusTemp.L_P = new List<IxneDex.BusinessLayer.Preis>();
                    BonusTemp.L_K = new List<Kategorie>();

                    // Only the third condition fills L_Z before a bonus is accepted. A bonus
                    // accepted through the Komplett condition leaves L_Z empty, and an all-year
                    // bonus gets its calendar from Get_KalenderAktiv below.
                    if (Convert.ToBoolean(FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL")) ||
                        ((IxneDex.BusinessLayer.Admin.Rabatte.Bonus.EnumBerechnung)FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["BERECHNUNG"], "INT") == Admin.Rabatte.Bonus.EnumBerechnung.Komplett && FunctionsTemp.Check_Aktiv("BONUS_AKTIV", "BONUS_ID", FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["ID"], "GUID").ToString(), FunctionsTemp.Check_Eingaben(sAnreise, true, -1), FunctionsTemp.Check_Eingaben(sAbreise, true, -1), true)) ||
                        ((int)(IxneDex.BusinessLayer.Admin.Rabatte.Bonus.EnumBerechnung)FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["BERECHNUNG"], "INT") == 0 && Check_Aktiv(ref BonusTemp, (Guid)FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["ID"], "GUID"), FunctionsTemp.Check_Eingaben(sAnreise, true, -1), FunctionsTemp.Check_Eingaben(sAbreise, true, -1))))
                    {
                        // Fields are read only after the row is accepted. Id must be set before
                        // Get_Kategorie and Get_Preise, which skip their queries when the id is
                        // Guid.Empty.
                        BonusTemp.Id = (Guid)FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["ID"], "GUID");
                        BonusTemp.sHotelId = FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        BonusTemp.sBezDe = FunctionsTemp.Get_BezeichnungZumAnzeigen(sysDefineXml, i);
                        BonusTemp.sBuchungscode = FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["BUCHUNGSCODE"], "STRING").ToString();
                        BonusTemp.bTagespreis = Convert.ToBoolean(FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["TAGESPREIS"], "BOOL"));
                        BonusTemp.bArrangement = Convert.ToBoolean(FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["ARRANGEMENT"], "BOOL"));
                        BonusTemp.bFruehbucher = Convert.ToBoolean(FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["FRUEHBUCHER"], "BOOL"));
                        BonusTemp.bHotDeal = Convert.ToBoolean(FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["HOTDEAL"], "BOOL"));
                        BonusTemp.bBonus = Convert.ToBoolean(FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["BONUS"], "BOOL"));
                        BonusTemp.enumPreisart = (IxneDex.BusinessLayer.Admin.Rabatte.Bonus.EnumPreisart)FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["PREISART"], "INT");
                        BonusTemp.bDurchgehendGueltig = Convert.ToBoolean(FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL"));


                        // The checked language value is passed on to Get_BezeichnungIbe for each
                        // category and price label.
                        Get_Kategorie(ref BonusTemp, BonusTemp.Id, FunctionsTemp.Check_Eingaben(sSprache, true, -1));
                        Get_Preise(ref BonusTemp, BonusTemp.Id, FunctionsTemp.Check_Eingaben(sSprache, true, -1));

                        // bDurchgehendGueltig is the same flag as the first condition, so this
                        // branch runs only for bonuses accepted as valid all year, whose L_Z is
                        // still empty at this point.
                        if(BonusTemp.bDurchgehendGueltig)
                        {
                            Get_KalenderAktiv(ref BonusTemp);
                        }
                            
                        L_Bonus.Add(BonusTemp);
                    }
                }

                return L_Bonus;
            }
            catch (Exception ex)
            {
                // Logged with the hotel id, then rethrown.
                FunctionsTemp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        private void Get_Kategorie(ref IxneDex.BusinessLayer.Admin.Rabatte.Bonus Bonus_Temp, Guid BonusId, string sSprache)
        {
            Functions FunctionsTemp = new Functions();
            SqlFunctions SqlFunctionsTemp = new SqlFunctions();

            try
            {
                // A Guid.Empty id skips the query and leaves L_K unchanged.
                if (BonusId != Guid.Empty)
                {
                    // The left join adds the category columns to each BONUS_KATEGORIE row. Only
                    // rows whose AKTIV is true are read, and each one becomes a Kategorie appended
                    // to L_K in row order.
                    DataTable sysDefineXml = SqlFunctionsTemp.Get_DataFromDatabase("select * from BONUS_KATEGORIE left join KATEGORIE on BONUS_KATEGORIE.KATEGORIE_ID = KATEGORIE.ID where BONUS_ID='" + BonusId + "' and AKTIV='" + true.ToString() + "'");
                    for (int i = 0; i < sysDefineXml.Rows.Count; i++)
                    {
                        Kategorie KategorieTemp = new Kategorie();
                        FunctionsTemp.Add_Kategorie(ref KategorieTemp, (Guid)FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["ID"], "GUID"), (Guid)FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["KATEGORIE_ID"], "GUID"), Convert.ToBoolean(FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["AKTIV"], "BOOL")), FunctionsTemp.Get_BezeichnungIbe(sysDefineXml, i, sSprache), FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["HOTEL_ID"], "STRING").ToString());

                        Bonus_Temp.L_K.Add(KategorieTemp);
                    }
                }
            }
            catch (Exception ex)
            {
                // Bonus_Temp is the caller's object, and its sHotelId is set before this method is
                // called, so it can be used for the log entry.
                FunctionsTemp.Write_ProtokollFehler(Bonus_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        private void Get_Preise(ref IxneDex.BusinessLayer.Admin.Rabatte.Bonus Bonus_Temp, Guid BonusId, string sSprache)
        {
            Functions FunctionsTemp = new Functions();
            SqlFunctions SqlFunctionsTemp = new SqlFunctions();

            try
            {
                if (BonusId != Guid.Empty)
                {
                    // Same join pattern as Get_Kategorie but with no AKTIV filter, so every price
                    // row of the bonus is loaded. PREIS is read as a double.
                    DataTable sysDefineXml = SqlFunctionsTemp.Get_DataFromDatabase("select * from BONUS_PREISE left join KATEGORIE on BONUS_PREISE.KATEGORIE_ID = KATEGORIE.ID where BONUS_ID='" + BonusId + "'");
                    for (int i = 0; i < sysDefineXml.Rows.Count; i++)
                    {
                        IxneDex.BusinessLayer.Preis PreisTemp = new IxneDex.BusinessLayer.Preis();
                        FunctionsTemp.Add_Preis(ref PreisTemp, (Guid)FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["ID"], "GUID"), (Guid)FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["KATEGORIE_ID"], "GUID"), Convert.ToDouble(FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["PREIS"], "DOUBLE")), FunctionsTemp.Get_BezeichnungIbe(sysDefineXml, i, sSprache), FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["HOTEL_ID"], "STRING").ToString());

                        Bonus_Temp.L_P.Add(PreisTemp);
                    }
                }
            }
            catch (Exception ex)
            {
                FunctionsTemp.Write_ProtokollFehler(Bonus_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Checks whether a bonus has active days during the nights of a stay, from arrival up to
        /// the day before departure. The range is split by calendar year, because BONUS_AKTIV holds
        /// one row per year. With a non-null Bonus_Temp, each checked year is also appended to its
        /// L_Z.
        /// </summary>
        private bool Check_Aktiv(ref IxneDex.BusinessLayer.Admin.Rabatte.Bonus Bonus_Temp, Guid Id, string sAnreise, string sAbreise)
        {
            try
            {
                Functions FunctionsTemp = new Functions();
                bool bAktiv = true;

                // Compares the arrival year with the year of the last night. Example: for a
                // departure on the first day of the next year, the last night falls on the last
                // day of the arrival year, so both years match and the single-range branch is
                // used.
                if (FunctionsTemp.Get_Datetime(sAnreise).Year != (FunctionsTemp.Get_Datetime(sAbreise).Subtract(new TimeSpan(1, 0, 0, 0))).Year)
                {
                    // Multi-year stay: the arrival year is checked from arrival to its last day,
                    // the departure year from its first day to the last night, and any year in
                    // between as a whole year. bAktiv only ever goes from true to false, so one
                    // year with no active day fails the whole stay.
                    for (int i = FunctionsTemp.Get_Datetime(sAnreise).Year; i <= FunctionsTemp.Get_Datetime(sAbreise).Year; i++)
                    {
                        if (i == FunctionsTemp.Get_Datetime(sAnreise).Year)
                        {
                            if(!Check_AktiveTage(ref Bonus_Temp, Id, FunctionsTemp.Get_Datetime(sAnreise), new DateTime(FunctionsTemp.Get_Datetime(sAnreise).Year, 12, 31)))
                            {
                                bAktiv = false; 
                            }
                        }
                        else if (i == FunctionsTemp.Get_Datetime(sAbreise).Year)
                        {
                            if (!Check_AktiveTage(ref Bonus_Temp, Id, new DateTime(FunctionsTemp.Get_Datetime(sAbreise).Year, 1, 1), FunctionsTemp.Get_Datetime(sAbreise).Subtract(new TimeSpan(1, 0, 0, 0))))
                            {
                                bAktiv = false; 
                            }
                        }
                        else
                        {
                            if (!Check_AktiveTage(ref Bonus_Temp, Id, new DateTime(i, 1, 1), new DateTime(i, 12, 31)))
                            {
                                bAktiv = false; 
                            }
                        }
                    }
                }
                else
                {
                    // Single-year stay: one range from arrival to the last night.
                    if (!Check_AktiveTage(ref Bonus_Temp, Id, FunctionsTemp.Get_Datetime(sAnreise), FunctionsTemp.Get_Datetime(sAbreise).Subtract(new TimeSpan(1, 0, 0, 0))))
                    {
                        bAktiv = false; 
                    }
                }

                return bAktiv;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds an all-active calendar for bonuses valid all year. It adds three Zulassen
        /// entries, for the current year and the next two, each with Id Guid.Empty and one Aktiv
        /// per day set to true.
        /// </summary>
        private void Get_KalenderAktiv(ref IxneDex.BusinessLayer.Admin.Rabatte.Bonus Bonus_Temp)
        {
            Functions FunctionsTemp = new Functions();

            try
            {
                for (int i = DateTime.Now.Year; i <= DateTime.Now.AddYears(2).Year; i++)
                {
                    DateTime dateStart = new DateTime(i, 1, 1);
                    DateTime dateEnde = new DateTime(i, 12, 31);

                    BusinessLayer.Zulassen ZulassenTemp = new Zulassen();
                    ZulassenTemp.L_A = new List<Aktiv>();

                    ZulassenTemp.Id = Guid.Empty;
                    ZulassenTemp.sHotelId = Bonus_Temp.sHotelId;
                    ZulassenTemp.iJahr = i;

                    // The current year starts at today's date, so no past days are listed. Later
                    // years run from their first day to their last.
                    if(ZulassenTemp.iJahr == DateTime.Now.Year)
                    {
                        dateStart = DateTime.Now.Date;
                    }

                    for (DateTime DateTimeTemp = dateStart; DateTimeTemp <= dateEnde; DateTimeTemp = DateTimeTemp.AddDays(1))
                    {
                        FunctionsTemp.Add_Aktiv(ref ZulassenTemp, DateTimeTemp, true);
                    }

                    Bonus_Temp.L_Z.Add(ZulassenTemp);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Reads one year's day flags from BONUS_AKTIV and returns true if at least one day in the
        /// range is active in any returned row. If there is no row for that year, the result is
        /// false. Start and end must lie in the same year, since the year of DateTime_Start selects
        /// the row and the day-of-year numbers select the columns.
        /// </summary>
        private bool Check_AktiveTage(ref IxneDex.BusinessLayer.Admin.Rabatte.Bonus Bonus_Temp, Guid Id, DateTime DateTime_Start, DateTime DateTime_Ende)
        {
            Functions FunctionsTemp = new Functions();
            SqlFunctions SqlFunctionsTemp = new SqlFunctions();

            try
            {
                bool bAktiv = false;

                string sSpalten = "ID, HOTEL_ID, BONUS_ID, JAHR";

                // Each day becomes a column named TAG plus its day of year padded to three digits.
                // Example: days 60 to 62 add TAG060, TAG061 and TAG062 after the fixed ID,
                // HOTEL_ID, BONUS_ID and JAHR columns.
                for(int ii = DateTime_Start.DayOfYear; ii <= DateTime_Ende.DayOfYear; ii++)
                {
                    sSpalten += ", TAG" + ii.ToString().PadLeft(3, '0');
                }
                
                DataTable sysDefineXml = SqlFunctionsTemp.Get_DataFromDatabase("select " + sSpalten + " from BONUS_AKTIV where BONUS_ID='" + Id + "' and JAHR='" + DateTime_Start.Year.ToString() + "'");
                for (int i = 0; i < sysDefineXml.Rows.Count; i++)
                {
                    // With a Bonus object, the flags are also kept as a Zulassen entry for its
                    // calendar. With null, only the result is computed.
                    if (Bonus_Temp != null)
                    {
                        Zulassen ZulassenTemp = new Zulassen();
                        ZulassenTemp.L_A = new List<Aktiv>();

                        ZulassenTemp.Id = (Guid)FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["ID"], "GUID");
                        ZulassenTemp.sHotelId = FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        ZulassenTemp.iJahr = Convert.ToInt32(FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["JAHR"], "INT"));

                        for (int ii = DateTime_Start.DayOfYear; ii <= DateTime_Ende.DayOfYear; ii++)
                        {
                            string sSpalteTag = "TAG" + ii.ToString().PadLeft(3, '0');

                            // The date is rebuilt as the first day of JAHR plus the day number
                            // minus one, so day 60 becomes the 60th day of that year.
                            DateTime DatumTemp = new DateTime(Convert.ToInt32(FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(ii - 1);
                            bool bAktivTemp = Convert.ToBoolean(FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i][sSpalteTag], "BOOL"));

                            // Skips a day number that runs past the end of the year, such as 366
                            // in a non-leap year, which would otherwise land in the following
                            // year.
                            if(DatumTemp.Year == Convert.ToInt32(FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i]["JAHR"], "INT")))
                            {
                                ZulassenTemp.L_A.Add(new Aktiv() { Datum = DatumTemp, bAktiv = bAktivTemp });

                                if (bAktivTemp)
                                {
                                    bAktiv = true;
                                }
                            }
                        }

                        Bonus_Temp.L_Z.Add(ZulassenTemp);
                    }
                    else
                    {
                        // Without a Bonus object, the flags in the range are only scanned for any
                        // true value.
                        for (int ii = DateTime_Start.DayOfYear; ii <= DateTime_Ende.DayOfYear; ii++)
                        {
                            string sSpalteTag = "TAG" + ii.ToString().PadLeft(3, '0');

                            if (Convert.ToBoolean(FunctionsTemp.Check_NullValues(sysDefineXml.Rows[i][sSpalteTag], "BOOL")))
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
