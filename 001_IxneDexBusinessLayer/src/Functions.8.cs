/*
 * Builds the column assignments for an SQL UPDATE of eight language-specific name columns, reading
 * each value from a runtime-typed object and logging any failure before rethrowing it.
 */
using IxneDex.Database;
using IxneDex.Translation.Admin;
using IxneDex.Translation.IBE;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using System;
using System.Data.SqlClient;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Transactions;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using System.Web.Services;
using File = System.IO.File;

namespace IxneDex.BusinessLayer
{
    public partial class Functions
    {
        public string Get_BezeichnungSqlUpdate(dynamic dynamic_Temp)
        {
            try
            {
                // Returns only comma-separated assignments with no SET keyword, WHERE clause or
                // trailing comma, so the caller supplies those; each property passes through
                // Check_Eingaben before being wrapped in single quotes.
                return "BEZEICHNUNG_DEUTSCH='" + Check_Eingaben(dynamic_Temp.sBezDe) + "', BEZEICHNUNG_ENGLISCH='" +
                       Check_Eingaben(dynamic_Temp.sBezEn) + "', BEZEICHNUNG_FRANZOESISCH='" +
                       Check_Eingaben(dynamic_Temp.sBezFr) + "', " + "BEZEICHNUNG_ITALIENISCH='" +
                       Check_Eingaben(dynamic_Temp.sBezIt) + "', BEZEICHNUNG_NIEDERLAENDISCH='" +
                       Check_Eingaben(dynamic_Temp.sBezNl) + "', BEZEICHNUNG_POLNISCH='" +
                       Check_Eingaben(dynamic_Temp.sBezPl) + "', " + "BEZEICHNUNG_SPANISCH='" +
                       Check_Eingaben(dynamic_Temp.sBezEs) + "', BEZEICHNUNG_DAENISCH='" +
                       Check_Eingaben(dynamic_Temp.sBezDk) + "'";
            }
            catch (Exception ex)
            {
                // Because dynamic_Temp is dynamic, a missing sBez property fails only at runtime
                // here.
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", "Functions.cs", MethodBase.GetCurrentMethod().Name,
                    ex.Message, ex.StackTrace);
                // A bare throw keeps the original stack trace for the caller after logging.
                throw;
            }
        }
    }
}
