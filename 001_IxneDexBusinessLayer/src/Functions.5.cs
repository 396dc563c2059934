using System;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Net.Mail;
using Newtonsoft.Json;

namespace IxneDex.BusinessLayer
{
    public partial class Functions
    {
        #region Exceptions and Debug Automatization
        /// <summary>
        /// This function returns the sql-String for the description, needed by the search function
        /// </summary>
        /// <param name="dynamic_Temp">Object holding the descriptions in all languages</param>
        /// <returns>Returns the part of the sql-String for the description, needed by the search function</returns>
        public string Get_SqlBezeichnung(dynamic dynamic_Temp)
        {
            try
            {
                string s_Return_Value;
            
                // -----------------------------------------------------------------------------------
                // Weitere Freie Textfelder
                s_Return_Value = "";
                s_Return_Value += "'" + Check_Eingaben(dynamic_Temp.sBezDe) + "', ";
                s_Return_Value += "'" + Check_Eingaben(dynamic_Temp.sBezEn) + "', ";
                s_Return_Value += "'" + Check_Eingaben(dynamic_Temp.sBezFr) + "', ";
                s_Return_Value += "'" + Check_Eingaben(dynamic_Temp.sBezIt) + "', ";
                s_Return_Value += "'" + Check_Eingaben(dynamic_Temp.sBezNl) + "', ";
                s_Return_Value += "'" + Check_Eingaben(dynamic_Temp.sBezPl) + "', ";
                s_Return_Value += "'" + Check_Eingaben(dynamic_Temp.sBezEs) + "', ";
                s_Return_Value += "'" + Check_Eingaben(dynamic_Temp.sBezDk) + "'";

                return s_Return_Value;
            }
            catch (Exception Ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", "Functions.cs", System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                return "";
            }
        }
        #endregion

        
    }
}
