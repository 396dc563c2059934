/*
 * Reads and writes yearly counters in the STATISTIK table, keyed by hotel, year, type and system,
 * with one column per month plus GESAMT. Get_Statistik returns a month or total value and creates
 * the row for the year when it is missing. Update_Statistik relies on that row, since its update
 * statement changes nothing when no row matches. Get_Monat turns a month number into the column
 * name used by both, and every method logs errors under Statistik.cs and rethrows.
 */
using System;
using System.Data;
using System.Reflection;
using IxneDex.Database;

namespace IxneDex.BusinessLayer.IBE.V4
{
    public class Statistik
    {
        /// <summary>
        /// Returns a value from the month column of DateTime_Temp when bMonat is true, and from
        /// GESAMT otherwise; e.g. a date in March with bMonat true reads MAERZ.
        /// </summary>
        public double Get_Statistik(string sHotelId, string sTyp, string sSystem, DateTime DateTime_Temp, bool bMonat= true)
        {
            SqlFunctions SQL_Aufruf = new SqlFunctions();
            Functions FU_Aufruf = new Functions();
            try
            {
                DataTable DT_Statistik = SQL_Aufruf.Get_DataFromDatabase("select * from STATISTIK where HOTEL_ID='" + FU_Aufruf.Check_Eingaben(sHotelId) + "' and JAHR='" + DateTime_Temp.Year.ToString() + "' and TYP='" + FU_Aufruf.Check_Eingaben(sTyp) + "' and SYSTEM='" + FU_Aufruf.Check_Eingaben(sSystem) + "'");
                if (DT_Statistik.Rows.Count > 0)
                {
                    for(int i =0; i<DT_Statistik.Rows.Count; i++)
                    {
                        string sSpaltenname = "GESAMT";
                        if (bMonat)
                        {
                            sSpaltenname = Get_Monat(sHotelId, DateTime_Temp.Month);
                        }
                        // Because the return sits inside the loop, only the first row is read even
                        // if several rows match.
                        return Convert.ToDouble(FU_Aufruf.Check_NullValues(DT_Statistik.Rows[i][sSpaltenname], "DOUBLE"));
                    }
                }
                else
                {
                    // A missing row is inserted with only its key columns and the call returns 0,
                    // so the next Update_Statistik for that year finds a row to change.
                    Insert_Statistik(sHotelId, sTyp, sSystem, DateTime_Temp.Year);
                }
                return 0;
            }
            catch (Exception EX_Fehler)
            {
                FU_Aufruf.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", "Statistik.cs", MethodBase.GetCurrentMethod().Name, EX_Fehler.Message, EX_Fehler.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Maps 1 to 12 to the German month column names. Any other number gives an empty string,
        /// which callers passing DateTime.Month never produce.
        /// </summary>
        private string Get_Monat(string sHotelId, int iMonat)
        {
            Functions FU_Aufruf = new Functions();
            try
            {
                switch (iMonat)
                {
                    case 1:
                        return "JANUAR";
                    case 2:
                        return "FEBRUAR";
                    case 3:
                        return "MAERZ";
                    case 4:
                        return "APRIL";
                    case 5:
                        return "MAI";
                    case 6:
                        return "JUNI";
                    case 7:
                        return "JULI";
                    case 8:
                        return "AUGUST";
                    case 9:
                        return "SEPTEMBER";
                    case 10:
                        return "OKTOBER";
                    case 11:
                        return "NOVEMBER";
                    case 12:
                        return "DEZEMBER";
                    default:
                        return "";
                }
            }
            catch (Exception EX_Fehler)
            {
                FU_Aufruf.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", "Statistik.cs", MethodBase.GetCurrentMethod().Name, EX_Fehler.Message, EX_Fehler.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Overwrites, rather than adds to, the month or GESAMT cell of the matching row with
        /// dWert.
        /// </summary>
        public void Update_Statistik(string sHotelId, string sTyp, string sSystem, double dWert, DateTime DateTime_Temp, bool bMonat = true)
        {
            SqlFunctions SQL_Aufruf = new SqlFunctions();
            Functions FU_Aufruf = new Functions();
            try
            {
                string sSpaltenname = "GESAMT";
                if(bMonat)
                {
                    sSpaltenname = Get_Monat(sHotelId, DateTime_Temp.Month);
                }
                // ToString follows the current culture, so a decimal comma is replaced by a point,
                // e.g. 12,5 is written as 12.5.
                string sSql = "update STATISTIK set " + sSpaltenname + "='" + dWert.ToString().Replace(",", ".") + "' where HOTEL_ID='" + FU_Aufruf.Check_Eingaben(sHotelId) + "' and JAHR='" + DateTime_Temp.Year.ToString() + "' and TYP='" + FU_Aufruf.Check_Eingaben(sTyp) + "' and SYSTEM='" + FU_Aufruf.Check_Eingaben(sSystem) + "'";

                SQL_Aufruf.Save_DataToDatabase(sSql);
            }
            catch (Exception EX_Fehler)
            {
                FU_Aufruf.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", "Statistik.cs", MethodBase.GetCurrentMethod().Name, EX_Fehler.Message, EX_Fehler.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Creates the row for a hotel, type, system and year under a fresh Guid id. The month and
        /// total columns are left out of the insert.
        /// </summary>
        private void Insert_Statistik(string sHotelId, string sTyp, string sSystem, int iJahr)
        {
            SqlFunctions SQL_Aufruf = new SqlFunctions();
            Functions FU_Aufruf = new Functions();
            try
            {
                string sSql = "insert STATISTIK (ID, HOTEL_ID, TYP, JAHR, SYSTEM) values ('" + Guid.NewGuid().ToString() + "', '" + FU_Aufruf.Check_Eingaben(sHotelId) + "', '" + FU_Aufruf.Check_Eingaben(sTyp) + "', '" + iJahr.ToString() + "', '" + FU_Aufruf.Check_Eingaben(sSystem) +"')";
                SQL_Aufruf.Save_DataToDatabase(sSql);
            }
            catch (Exception EX_Fehler)
            {
                FU_Aufruf.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", "Statistik.cs", MethodBase.GetCurrentMethod().Name, EX_Fehler.Message, EX_Fehler.StackTrace);
                throw;
            }
        }
    }
}
