/*
 * Returns a fixed SQL UPDATE SET fragment that assigns eight language description columns from
 * named parameters, so a caller must bind each of those eight parameter names.
 */
using System;
using IxneDex.Database;
using System.Data.SqlTypes;
using System.Net.Mail;
using System.Web.UI.WebControls;
using System.Reflection;
using System.Web.Security;
using Newtonsoft.Json;
using System.Web;

namespace IxneDex.BusinessLayer
{
    public partial class Functions
    {
        public string Get_BeschreibungSqlUpdate()
        {
            try
            {
                // The column order doesn't matter to SQL, but every @ name here must exist on the
                // command.
                return "BESCHREIBUNG_DEUTSCH=@BeschreibungDeutsch, BESCHREIBUNG_ENGLISCH=@BeschreibungEnglisch, BESCHREIBUNG_FRANZOESISCH=@BeschreibungFranzoesisch, BESCHREIBUNG_ITALIENISCH=@BeschreibungItalienisch, BESCHREIBUNG_NIEDERLAENDISCH=@BeschreibungNiederlaendisch, BESCHREIBUNG_POLNISCH=@BeschreibungPolnisch, BESCHREIBUNG_SPANISCH=@BeschreibungSpanisch, BESCHREIBUNG_DAENISCH=@BeschreibungDaenisch";
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", "Functions.cs", MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // A bare throw keeps the original stack trace after logging.
                throw;
            }
        }
    }
}
