/*
 * Supplies fixed SQL text for the eight language columns of Bezeichnung and Beschreibung, for
 * callers to splice into insert and update statements. The insert helpers return either the column
 * list or the matching parameter list, in the same language order, and the update helper pairs
 * each column with its parameter.
 */
namespace IxneDex.BusinessLayer
{
    using System;
    using System.Data.SqlClient;
    using System.Reflection;
    using System.Web.Mvc;
    using IxneDex.Database;
    using Newtonsoft.Json;

    public partial class Functions
    {
        /// <summary>
        /// Called with true it returns the column list and with false the parameter list, so
        /// calling it once each way yields the two halves of INSERT (...) VALUES (...), with
        /// positions that line up.
        /// </summary>
        public string Get_BezeichnungSqlInsert(bool bSpalten = true)
        {
            try
            {
                if (bSpalten == true)
                {
                    return "BEZEICHNUNG_DEUTSCH, BEZEICHNUNG_ENGLISCH, BEZEICHNUNG_FRANZOESISCH, BEZEICHNUNG_ITALIENISCH, BEZEICHNUNG_NIEDERLAENDISCH, BEZEICHNUNG_POLNISCH, BEZEICHNUNG_SPANISCH, BEZEICHNUNG_DAENISCH";
                }
                else
                {
                    // The command using this text must bind all eight @Bezeichnung parameters, or
                    // SQL Server rejects the statement.
                    return "@BezeichnungDeutsch, @BezeichnungEnglisch, @BezeichnungFranzoesisch, @BezeichnungItalienisch, @BezeichnungNiederlaendisch, @BezeichnungPolnisch, @BezeichnungSpanisch, @BezeichnungDaenisch";
                }
            }
            catch (Exception ex)
            {
                // Logs the error under this method's name, and then `throw;` rethrows the original
                // exception with its stack trace intact.
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", "Functions.cs", MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        public string Get_BeschreibungSqlInsert(bool bSpalten = true)
        {
            try
            {
                if (bSpalten == true)
                {
                    return "BESCHREIBUNG_DEUTSCH, BESCHREIBUNG_ENGLISCH, BESCHREIBUNG_FRANZOESISCH, BESCHREIBUNG_ITALIENISCH, BESCHREIBUNG_NIEDERLAENDISCH, BESCHREIBUNG_POLNISCH, BESCHREIBUNG_SPANISCH, BESCHREIBUNG_DAENISCH";
                }
                else
                {
                    return "@BeschreibungDeutsch, @BeschreibungEnglisch, @BeschreibungFranzoesisch, @BeschreibungItalienisch, @BeschreibungNiederlaendisch, @BeschreibungPolnisch, @BeschreibungSpanisch, @BeschreibungDaenisch";
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", "Functions.cs", MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        public string Get_BezeichnungSqlUpdate()
        {
            try
            {
                return "BEZEICHNUNG_DEUTSCH=@BezeichnungDeutsch, BEZEICHNUNG_ENGLISCH=@BezeichnungEnglisch, BEZEICHNUNG_FRANZOESISCH=@BezeichnungFranzoesisch, BEZEICHNUNG_ITALIENISCH=@BezeichnungItalienisch, BEZEICHNUNG_NIEDERLAENDISCH=@BezeichnungNiederlaendisch, BEZEICHNUNG_POLNISCH=@BezeichnungPolnisch, BEZEICHNUNG_SPANISCH=@BezeichnungSpanisch, BEZEICHNUNG_DAENISCH=@BezeichnungDaenisch";
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", "Functions.cs", MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
