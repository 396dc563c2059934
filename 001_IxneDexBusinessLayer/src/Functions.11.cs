/*
 * Fills a caller-supplied dynamic object with eight language-specific description columns read
 * from one row of a DataTable, then returns that same object. Any exception is logged through
 * Write_ProtokollFehler and rethrown.
 */
using System;

namespace IxneDex.BusinessLayer
{
    /// Class to provide different functions in whole project
    public partial class Functions    {
        public dynamic Get_BezeichnungFuerEdit(dynamic dynamic_Temp, System.Data.DataTable DataTable_Temp, int iIndex)
        {
            try
            {
                // A null object, a null table or a negative index skips all copying, and the input
                // object is returned unchanged. An index at or beyond Rows.Count is not checked
                // here, so it throws and reaches the catch.
                if (dynamic_Temp != null && DataTable_Temp != null && iIndex >= 0)
                {
                    // Each cell goes through Check_NullValues with "STRING" before ToString. The
                    // assignments bind at runtime, so the object must accept these member names.
                    dynamic_Temp.sBezDk = Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_DAENISCH"], "STRING").ToString();
                    dynamic_Temp.sBezDe = Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_DEUTSCH"], "STRING").ToString();
                    dynamic_Temp.sBezEn = Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_ENGLISCH"], "STRING").ToString();
                    dynamic_Temp.sBezFr = Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_FRANZOESISCH"], "STRING").ToString();
                    dynamic_Temp.sBezIt = Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_ITALIENISCH"], "STRING").ToString();
                    dynamic_Temp.sBezNl = Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_NIEDERLAENDISCH"], "STRING").ToString();
                    dynamic_Temp.sBezPl = Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_POLNISCH"], "STRING").ToString();
                    dynamic_Temp.sBezEs = Check_NullValues(DataTable_Temp.Rows[iIndex]["BEZEICHNUNG_SPANISCH"], "STRING").ToString();
                }
                return dynamic_Temp;
            }
            catch (Exception objException)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", "Functions.cs", System.Reflection.MethodBase.GetCurrentMethod().Name, objException.Message, objException.StackTrace);
                // A bare throw keeps the original stack trace after logging.
                throw;
            }
        }
    }
}
