/*
 * Writes imported selling prices back into a price table named by the caller. Each entry of the
 * dynamic object's L_P list becomes one UPDATE statement. That statement sets PREIS, the changing
 * user and the current time on the row whose ID matches the entry's Id. The statements run one at
 * a time through a single SqlFunctions instance, and any failure is logged against the object's
 * sHotelId and then rethrown.
 */
using IxneDex.Database;
using System;
using System.Reflection;

namespace IxneDex.BusinessLayer
{
    public partial class Functions
    {

        #region Update_Preise()

        /// <summary>
        /// Übernimmt einen Update-Befehl aus einem Verkaufspreis-Import
        /// </summary>
        /// <param name="dynamic_Temp">das dynamische Objekt, z.B. aus dem Importfile per XML-Serialisierung erstellt</param>
        /// <param name="sTabelle">die jeweilige Zieltabelle (HOTELPREISLISTE, HOTELRAUMPREISSTAFFEL usw.) </param>
        /// <param name="sUser">Benutzer-Kuerzel</param>
        public void Update_Preise(dynamic dynamic_Temp, string sTabelle, string sUser)
        {
            try
            {
                // One instance serves every update sent by the loop below.
                SqlFunctions sqlFunctions = new SqlFunctions();

                // A null object or a null L_P list writes nothing and the method returns normally.
                if (dynamic_Temp != null)
                {
                    if (dynamic_Temp.L_P != null)
                    {
                        //einzelne Updates erzeugen aus dem dynamischen Objekt
                        for (int ix = 0; ix < dynamic_Temp.L_P.Count; ix++)
                        {
                            // Convert.ToString uses the current culture, so a price of 12.5 on a
                            // German system gives "12,5", which the Replace turns into "12.5".
                            // Doubled quotes keep the value inside its SQL string literal.
                            string sSql = "update " + sTabelle + " set PREIS='" +
                                            Convert.ToString(dynamic_Temp.L_P[ix].dPreis).Replace(",", ".").Replace("'", "''")
                                            + "', "
                                            + "GEAENDERT_VON='"
                                            + Check_Eingaben(sUser)
                                            + "', "
                                            + "GEAENDERT_DATUM='"
                                            + DateTime.Now
                                            + "' "
                                            + "where ID='"
                                            + Convert.ToString(dynamic_Temp.L_P[ix].Id).Replace("'", "''")
                                            + "'";

                            //jetzt Datensatz speichern
                            sqlFunctions.Save_DataToDatabase(sSql, false);

                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // The log entry needs the dynamic object's sHotelId member.
                Write_ProtokollFehler(dynamic_Temp.sHotelId, "IxneDex.BusinessLayer", "Functions.cs", MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The bare throw keeps the original exception and stack trace for the caller after
                // the error has been logged.
                throw;
            }

        }
        #endregion Update_Preise()
    }
}
