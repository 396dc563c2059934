/*
 * Builds a fragment of eight single-quoted, comma-separated values from the sBes properties of a
 * dynamically typed object, passing each through Check_Eingaben; on any failure it logs the error
 * and returns an empty string.
 */
using Newtonsoft.Json;
using System;
using System.Data.SqlClient;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Transactions;
using System.Web;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer
{
    #region Basisklasse Funktionen

    public partial class Functions
    {
        #region sBes_ ....Vorwort/Nachwort

        /// <summary>
        /// normales Vorwort und Nachwortding auch für Splitted-Table
        /// </summary>
        public string Get_SqlBeschreibung(dynamic dynamic_Temp)
        {
            try
            {
                string sReturn_Text = "";

                // This order (sBesDe, En, Fr, It, Nl, Pl, Es, Dk) fixes each value's position in
                // the fragment.
                sReturn_Text += "'" + Check_Eingaben(dynamic_Temp.sBesDe) + "', ";
                sReturn_Text += "'" + Check_Eingaben(dynamic_Temp.sBesEn) + "', ";
                sReturn_Text += "'" + Check_Eingaben(dynamic_Temp.sBesFr) + "', ";
                sReturn_Text += "'" + Check_Eingaben(dynamic_Temp.sBesIt) + "', ";
                sReturn_Text += "'" + Check_Eingaben(dynamic_Temp.sBesNl) + "', ";
                sReturn_Text += "'" + Check_Eingaben(dynamic_Temp.sBesPl) + "', ";
                sReturn_Text += "'" + Check_Eingaben(dynamic_Temp.sBesEs) + "', ";
                // The last value has no trailing comma, giving e.g. 'a', 'b', … 'h'.
                sReturn_Text += "'" + Check_Eingaben(dynamic_Temp.sBesDk) + "'";

                return sReturn_Text;
            }
            catch (Exception ex)
            {
                // A property missing on the dynamic object throws at runtime and ends up here.
                this.Write_ProtokollFehler("", "IxneDex.BusinessLayer",
                 "Functions.cs", MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                // Callers get an empty string, never a partial list.
                return "";
            }
        }
        #endregion
    }
    #endregion
}
