/*
 * Reads and writes yearly counters in the STATISTIK table, one row per hotel, year, type and
 * system, with a column for each month and a GESAMT column for the whole year. Get_Statistik
 * returns a month or year value and creates the row if it is missing; Update_Statistik writes a
 * value into an existing row. An update for a row that does not exist matches nothing, so
 * Get_Statistik must have created the row first. Every method logs failures with the hotel id and
 * method name, then rethrows.
 */
using System;
using System.Linq;

namespace IxneDex.BusinessLayer.IBE.V5
{
    public class Statistik
    {
        /// <summary>
        /// Get_Statistik
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sTyp"></param>
        /// <param name="sSystem"></param>
        /// <param name="DateTime_Temp"></param>
        /// <param name="bMonat"></param>
        /// <returns></returns>
        public double Get_Statistik(string sHotelId, string sTyp, string sSystem, DateTime DateTime_Temp, bool bMonat = true)
        {
            Database.SqlFunctions SqlFunctions = new Database.SqlFunctions();
            Functions Functions = new Functions();

            try
            {
                // JAHR is compared as the year written as text. Hotel id and type go through
                // Check_Eingaben, and the system has its quotes doubled, with null treated as
                // empty.
                System.Data.DataTable List_Statistik = SqlFunctions.Get_DataFromDatabase("select * from STATISTIK where HOTEL_ID='" + Functions.Check_Eingaben(sHotelId, true, -1) + "' and JAHR='" + DateTime_Temp.Year.ToString() + "' and TYP='" + Functions.Check_Eingaben(sTyp, true, -1) + "' and SYSTEM='" + (sSystem ?? "").Replace("'", "''") + "'");

                if (List_Statistik.Rows.Count > 0)
                {
                    // The loop returns on its first pass, so when several rows match, only the
                    // first row's value is read.
                    for (int i = 0; i < List_Statistik.Rows.Count; i++)
                    {
                        string sFeld = "GESAMT";

                        // With bMonat true the column for DateTime_Temp's month is read, so month
                        // 3 reads MAERZ; with false, GESAMT is read.
                        if (bMonat)
                        { sFeld = Get_Monat(sHotelId, DateTime_Temp.Month); }

                        return Convert.ToDouble((Functions.Check_NullValues(List_Statistik.Rows[i][sFeld], "DOUBLE")));
                    }
                }
                else
                {
                    // A missing row is inserted for that year and 0 is returned, so the next call
                    // finds the row.
                    Insert_Statistik(sHotelId, sTyp, sSystem, DateTime_Temp.Year);
                }

                return 0;
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", "Statistik.cs", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Get_Monat
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="iMonat"></param>
        /// <returns></returns>
        string Get_Monat(string sHotelId, int iMonat)
        {
            Functions Functions = new Functions();
            try
            {
                // Maps month numbers to column names. Callers in this class pass DateTime.Month,
                // which is always 1 to 12, so they never reach the empty default.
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
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", "Statistik.cs", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Update_Statistik
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sTyp"></param>
        /// <param name="sSystem"></param>
        /// <param name="dWert"></param>
        /// <param name="DateTime_Temp"></param>
        /// <param name="bMonat"></param>
        public void Update_Statistik(string sHotelId, string sTyp, string sSystem, double dWert, DateTime DateTime_Temp, bool bMonat = true)
        {
            Database.SqlFunctions SqlFunctions = new Database.SqlFunctions();
            Functions Functions = new Functions();

            try
            {
                // The column is chosen by the same rule as in Get_Statistik, so a read and a write
                // for the same date use the same column.
                string sFeld = "GESAMT";

                if (bMonat)
                {
                    sFeld = Get_Monat(sHotelId, DateTime_Temp.Month);
                }

                // dWert.ToString() follows the current culture, so a comma decimal separator is
                // turned into a dot, 12,5 becoming 12.5, before the value is written as a quoted
                // literal into the chosen column.
                string sSQL = "update STATISTIK set " + sFeld + "='" + dWert.ToString().Replace(",", ".") + "' where HOTEL_ID='" + Functions.Check_Eingaben(sHotelId, true, -1) + "' and JAHR='" + DateTime_Temp.Year.ToString() + "' and TYP='" + Functions.Check_Eingaben(sTyp, true, -1) + "' and SYSTEM='" + (sSystem ?? "").Replace("'", "''") + "'";
                SqlFunctions.Save_DataToDatabase(sSQL, true);
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", "Statistik.cs", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Insert_Statistik
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sTyp"></param>
        /// <param name="sSystem"></param>
        /// <param name="iJahr"></param>
        void Insert_Statistik(string sHotelId, string sTyp, string sSystem, int iJahr)
        {
            Database.SqlFunctions SqlFunctions = new Database.SqlFunctions();
            Functions Functions = new Functions();

            try
            {
                // Creates the row with a new Guid id and only the key columns set; the value
                // columns are not part of this insert.
                string sSQL = "insert STATISTIK (ID, HOTEL_ID, TYP, JAHR, SYSTEM) values ('" + Guid.NewGuid().ToString() + "', '" + Functions.Check_Eingaben(sHotelId, true, -1) + "', '" + Functions.Check_Eingaben(sTyp, true, -1) + "', '" + iJahr.ToString() + "', '" + (sSystem ?? "").Replace("'", "''") + "')";
                SqlFunctions.Save_DataToDatabase(sSQL, true);
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", "Statistik.cs", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
