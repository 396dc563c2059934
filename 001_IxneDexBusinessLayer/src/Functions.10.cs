/*
 * Builds the column assignments for an SQL UPDATE that sets eight language-specific description
 * columns from one dynamic object, logging and rethrowing any failure.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Transactions;
using System.Web.Mvc;
using System.Xml.XPath;
using IxneDex.BusinessLayer.Admin;
using System.Runtime.CompilerServices;

namespace IxneDex.BusinessLayer
{
    public partial class Functions
    {
        /// <summary>
        /// dynamic_Temp must expose sBesDe, sBesEn, sBesFr, sBesIt, sBesNl, sBesPl, sBesEs and
        /// sBesDk, or the runtime binder throws into the catch.
        /// </summary>
        public string Get_BeschreibungSqlUpdate(dynamic dynamic_Temp)
        {
            try
            {
                // Each value goes through Check_Eingaben and into single quotes, giving
                // "BESCHREIBUNG_DEUTSCH='…', …, BESCHREIBUNG_DAENISCH='…'" with no SET keyword or
                // trailing comma.
                return string.Concat("BESCHREIBUNG_DEUTSCH='", Check_Eingaben(dynamic_Temp.sBesDe),
                    "', BESCHREIBUNG_ENGLISCH='", Check_Eingaben(dynamic_Temp.sBesEn),
                    "', BESCHREIBUNG_FRANZOESISCH='", Check_Eingaben(dynamic_Temp.sBesFr), "', ",
                    "BESCHREIBUNG_ITALIENISCH='", Check_Eingaben(dynamic_Temp.sBesIt),
                    "', BESCHREIBUNG_NIEDERLAENDISCH='", Check_Eingaben(dynamic_Temp.sBesNl),
                    "', BESCHREIBUNG_POLNISCH='", Check_Eingaben(dynamic_Temp.sBesPl), "', ",
                    "BESCHREIBUNG_SPANISCH='", Check_Eingaben(dynamic_Temp.sBesEs),
                    "', BESCHREIBUNG_DAENISCH='", Check_Eingaben(dynamic_Temp.sBesDk), "'");
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", "Functions.cs",
                    System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // A bare throw keeps the original stack trace for the caller after logging.
                throw;
            }
        }
    }
}
