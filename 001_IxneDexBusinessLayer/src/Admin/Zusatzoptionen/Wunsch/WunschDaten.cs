/*
 * Loads and saves the per-hotel wish settings: a multilingual label taken from the Bezeichnung
 * base and a flag that allows multiple selection. Get_WunschDaten reads the WUNSCH_DATEN row for a
 * hotel and then adds the active languages. When no row exists, it returns an unsaved object whose
 * Id is Guid.Empty and writes nothing. InsertOrUpdateData checks by hotel id whether a row exists.
 * If one does, it updates by the object's Id, so the Id returned by Get_WunschDaten must come back
 * unchanged. If none does, it inserts with a fresh Guid. Both branches write a log entry.
 */
using System;
using Microsoft.CSharp.RuntimeBinder;
using IxneDex.Translation.Admin;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using IxneDex.Database;
using System.Xml.Schema;
using IxneDex.Translation.IBE;
using Beschriftung = IxneDex.Translation.Admin.Beschriftung;


// WunschDaten
namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen.Wunsch
{
    /// <summary>
    /// Label columns are read and written through the Functions Bezeichnung helpers, not by this
    /// class itself.
    /// </summary>
    public class WunschDaten : Bezeichnung
    {
        [Key]
        public System.Guid Id { get; set; }
        public string sHotelId { get; set; }
        [Display(Name = "MehrfachauswahlErlaubtWunsch", ResourceType = typeof(Beschriftung))]
        public bool bMehrfachauswahlErlaubt { get; set; }
    }

    public class WunschDatenFunctions
    {

        /// <summary>
        /// Failures are logged and swallowed.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions Functions = new Functions();

            try
            {
                Functions.Set_Schnellzugriff(sHotelId, "WunschDaten", "Edit", "", "", sUser, "Wünsche - Einstellungen", "Wishes - Settings");
            }
            catch (Exception e)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }
        }

        public WunschDaten Get_WunschDaten(string sHotelId)
        {
            Functions Functions = new Functions();
            SqlFunctions SqlFunctions = new SqlFunctions();

            try
            {
                WunschDaten WunschDaten = new WunschDaten();
                System.Data.DataTable dt = SqlFunctions.Get_DataFromDatabase("select * from WUNSCH_DATEN where HOTEL_ID='" + Functions.Check_Eingaben(sHotelId, true, -1) + "'");
                // A null table or an empty one both lead to the default branch.
                if (dt != null && dt.Rows.Count > 0)
                {
                    // With several matching rows, later rows overwrite earlier values, so the last
                    // row wins.
                    for (int iDt = 0; iDt < dt.Rows.Count; iDt++)
                    {
                        WunschDaten.Id = (Guid)Functions.Check_NullValues(dt.Rows[iDt]["ID"], "GUID");
                        WunschDaten.sHotelId = Functions.Check_NullValues(dt.Rows[iDt]["HOTEL_ID"], "STRING").ToString();
                        // The helper returns the object, which replaces the local reference, so
                        // the fields set before this call must already be on the returned
                        // instance.
                        WunschDaten = Functions.Get_BezeichnungFuerEdit(WunschDaten, dt, iDt);
                        // MEHRFACHAUSWAHL is read as an int: 0 gives false, any other value gives
                        // true.
                        WunschDaten.bMehrfachauswahlErlaubt = Convert.ToBoolean(Functions.Check_NullValues(dt.Rows[iDt]["MEHRFACHAUSWAHL"], "INT"));
                    }
                }
                else
                {
                    // Id stays Guid.Empty here, and nothing is written until InsertOrUpdateData
                    // takes its insert branch.
                    WunschDaten.sHotelId = sHotelId;
                }
                // Runs on both the found and the default path.
                WunschDaten = Functions.Get_AktiveSprachen(WunschDaten, sHotelId);

                return WunschDaten;
            }
            catch (Exception e)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns true after an update or insert. It returns false when the argument is null or
        /// when an exception was logged.
        /// </summary>
        public bool InsertOrUpdateData(WunschDaten WunschDaten_Temp, string sUser)
        {
            Functions Functions = new Functions();
            SqlFunctions SqlFunctions = new SqlFunctions();

            try
            {

                if (WunschDaten_Temp != null)
                {
                    System.Data.DataTable dt = SqlFunctions.Get_DataFromDatabase("select * from WUNSCH_DATEN where HOTEL_ID='" + Functions.Check_Eingaben(WunschDaten_Temp.sHotelId, true, -1) + "'");
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Concatenating the bool writes the text True or False into
                        // MEHRFACHAUSWAHL.
                        string strSql = "update WUNSCH_DATEN set " + Functions.Get_BezeichnungSqlUpdate(WunschDaten_Temp)
                             + ", MEHRFACHAUSWAHL='" + WunschDaten_Temp.bMehrfachauswahlErlaubt
                            + "', GEAENDERT_VON='" + Functions.Check_Eingaben(sUser, true, -1)
                            + "', GEAENDERT_DATUM='" + DateTime.Now.ToString()
                            + "' where ID='" + WunschDaten_Temp.Id.ToString() + "'";
                        SqlFunctions.Save_DataToDatabase(strSql, false);

                        Functions.Write_ProtokollDaten(new XmlSerializer(typeof(WunschDaten)), WunschDaten_Temp, "BEARBEITEN", "Wunsch-Daten", sUser, WunschDaten_Temp.sHotelId, WunschDaten_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // The new Guid is set on the caller's object, so after an insert the
                        // caller holds the Id needed for later updates.
                        WunschDaten_Temp.Id = System.Guid.NewGuid();
                        // Both the ERFASST and the GEAENDERT columns get the same user and
                        // DateTime.Now.
                        string strSql = "insert WUNSCH_DATEN (ID, HOTEL_ID, " + Functions.Get_BezeichnungSqlInsert(true) +
                            ", MEHRFACHAUSWAHL, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values('" + WunschDaten_Temp.Id.ToString() + "', '" + Functions.Check_Eingaben(WunschDaten_Temp.sHotelId, true, -1) + "', "
                            + Functions.Get_SqlBezeichnung(WunschDaten_Temp) + ", '" + WunschDaten_Temp.bMehrfachauswahlErlaubt +
                            "', '" + Functions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "', '" + Functions.Check_Eingaben(sUser, true, -1) +
                            "', '" + DateTime.Now.ToString() + "')";
                        SqlFunctions.Save_DataToDatabase(strSql, false);

                        Functions.Write_ProtokollDaten(new XmlSerializer(typeof(WunschDaten)), WunschDaten_Temp, "ERSTELLEN", "Wunsch-Daten", sUser, WunschDaten_Temp.sHotelId, WunschDaten_Temp.Id.ToString(), "");
                    }
                    return true;
                }
            }
            catch (Exception E)
            {
                Functions.Write_ProtokollFehler(WunschDaten_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, E.Message, E.StackTrace);
            }
            // Reached after a null argument or a logged exception.
            return false;
        }

    }
}
