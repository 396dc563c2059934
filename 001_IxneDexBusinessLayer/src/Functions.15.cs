/*
 * Sets the active flag and change stamp on rows of a caller-named table with one SQL UPDATE per
 * entry in the dynamic object's L_K list, logging and rethrowing any failure.
 */
using IxneDex.Database;
using System;

namespace IxneDex.BusinessLayer
{
    public partial class Functions
    {
        public void Update_Kategorie(dynamic dynamic_Temp, string sTabelle, string sUser)
        {
            try
            {
                SqlFunctions sql = new SqlFunctions();

                if (dynamic_Temp != null)
                {
                    if (dynamic_Temp.L_K != null)
                    {
                        for (int j = 0; j < dynamic_Temp.L_K.Count; j++)
                        {
                            // Doubling single quotes keeps bAktiv and Id inside their quoted
                            // literals; the change date is written in the current culture's
                            // DateTime text format.
                            string sSQL = "update " + sTabelle + " set AKTIV='" + Convert.ToString((object)dynamic_Temp.L_K[j].bAktiv).Replace("'", "''") + "', " +
                                "GEAENDERT_VON='" + Check_Eingaben(sUser, true, -1) + "', " +
                                "GEAENDERT_DATUM='" + DateTime.Now + "' "+
                                "where ID='" + Convert.ToString((object)dynamic_Temp.L_K[j].Id).Replace("'", "''") + "'";

                            // An exception here ends the loop, so later entries are not updated.
                            sql.Save_DataToDatabase(sSQL, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(dynamic_Temp.sHotelId, "IxneDex.BusinessLayer", "Functions.cs", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrowing keeps the original stack trace for the caller.
                throw;
            }
        }
    }
}
