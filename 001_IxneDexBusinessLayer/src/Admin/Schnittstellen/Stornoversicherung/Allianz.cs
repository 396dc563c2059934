/*
 * Loads and saves one settings record per hotel for the Allianz interface, stored in table
 * SCHNITTSTELLE_ALLIANZ. Allianz carries the values a form binds to. AllianzFunctions fills it
 * from the hotel's row in Get_Allianz, writes it back in InsertOrUpdateData, and registers a
 * quick-access entry in Save_Schnellzugriff. The hotel id is the key for reading and for choosing
 * between update and insert, while an update targets the row by its ID column. Failures are
 * written to the error log: the two data methods then rethrow, and Save_Schnellzugriff does not.
 */
using IxneDex.Database;
using System;
using System.Data;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Transactions;
using System.Xml.Serialization;
using System.Reflection;
using IxneDex.Translation.Admin;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.Stornoversicherung
{
    /// <summary>
    /// Per-hotel settings; the Display attributes take their labels from the Beschriftung
    /// resources, and XmlSerializer serializes the whole object for the data log.
    /// </summary>
    public class Allianz
    {
        /// <summary>
        /// Guid.Empty when Get_Allianz found no stored row for the hotel; otherwise the row key
        /// that InsertOrUpdateData uses in its update.
        /// </summary>
        public Guid Id { get; set; }
        public string sHotelId { get; set; }

        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }

        [Display(Name = "Agenturnummer", ResourceType = typeof(Beschriftung))]
        public string sAgenturnummer { get; set; }
    }

    public class AllianzFunctions
    {
        /// <summary>
        /// Records a quick-access entry under the key "Allianz" with action "Edit". An error here
        /// is only logged and not rethrown, so the caller continues as if it had worked.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions myFunctions = new Functions();
            try
            { myFunctions.Set_Schnellzugriff(sHotelId, "Allianz", "Edit", "", "", sUser, "Allianz", "Allianz"); }
            catch (Exception ex)
            { myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace); }
        }

        public Allianz Get_Allianz(string sHotelId)
        {
            Functions myFunctions = new Functions();
            SqlFunctions mySQL = new SqlFunctions();

            try
            {
                Allianz Allianz_Temp = new Allianz();

                // The hotel id goes through Check_Eingaben before it is placed between the quotes
                // of the SQL literal.
                string sql = "select * from SCHNITTSTELLE_ALLIANZ where HOTEL_ID='" + myFunctions.Check_Eingaben(sHotelId, true, -1) + "'";
                DataTable dt = mySQL.Get_DataFromDatabase(sql);
                if (dt.Rows.Count > 0)
                {
                    // If several rows match the hotel, each one overwrites the fields in turn, so
                    // the last row returned wins.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        Allianz_Temp.Id = (Guid)myFunctions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        Allianz_Temp.sHotelId = myFunctions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Check_NullValues is told the expected type of each column; its result is
                        // turned into text and Convert.ToBoolean parses that text back into a
                        // bool.
                        Allianz_Temp.bAktiv = Convert.ToBoolean(myFunctions.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL").ToString());
                        Allianz_Temp.sAgenturnummer = myFunctions.Check_NullValues(dt.Rows[i]["AGENTURNUMMER"], "STRING").ToString();
                    }
                }
                else
                {
                    // No stored row yet: return a default that is inactive with an empty agency
                    // number. It keeps the requested hotel id, so a later InsertOrUpdateData
                    // inserts the row for that hotel.
                    Allianz_Temp.Id = Guid.Empty;
                    Allianz_Temp.sHotelId = sHotelId;
                    Allianz_Temp.bAktiv = false;
                    Allianz_Temp.sAgenturnummer = "";
                }

                return Allianz_Temp;
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // A bare throw keeps the original stack trace after the error has been logged.
                throw;
            }
        }

        public void InsertOrUpdateData(Allianz Allianz_Temp, string sUser)
        {
            Functions myFunctions = new Functions();
            SqlFunctions mySQL = new SqlFunctions();

            try
            {
                // A null object saves nothing and returns without an error.
                if (Allianz_Temp != null)
                {
                    // Existence is checked by hotel id, the same key Get_Allianz reads with, so
                    // each hotel is meant to have at most one row.
                    string mySQLCommand = "select * from SCHNITTSTELLE_ALLIANZ where HOTEL_ID='" + myFunctions.Check_Eingaben(Allianz_Temp.sHotelId, true, -1) + "'";
                    DataTable dtResult = mySQL.Get_DataFromDatabase(mySQLCommand);
                    if (dtResult != null && dtResult.Rows.Count > 0)
                    {
                        // bool.ToString writes "True" or "False" into AKTIV. The agency number is
                        // trimmed after the input check, and the change stamp takes the current
                        // local time in the default string format.
                        mySQLCommand = "update SCHNITTSTELLE_ALLIANZ set " +
                            "AKTIV='" + Allianz_Temp.bAktiv.ToString() + "', " +
                            "AGENTURNUMMER='" + myFunctions.Check_Eingaben(Allianz_Temp.sAgenturnummer, true, -1).Trim() + "', " +
                            "GEAENDERT_VON='" + myFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                            "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' " +
                            "where ID='" + Allianz_Temp.Id.ToString() + "'";
                        mySQL.Save_DataToDatabase(mySQLCommand, false);

                        // Audit entry with action BEARBEITEN, serialized from the object as it was
                        // passed in.
                        myFunctions.Write_ProtokollDaten((new XmlSerializer(typeof(Allianz))), Allianz_Temp, "BEARBEITEN", "Schnittstelle_Allianz", sUser, Allianz_Temp.sHotelId, Allianz_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // The new row gets a freshly generated Guid as its ID.
                        mySQLCommand = "insert SCHNITTSTELLE_ALLIANZ " +
                            "(ID, HOTEL_ID, AKTIV, AGENTURNUMMER, GEAENDERT_VON, " +
                            "GEAENDERT_DATUM) values " +
                            "('" + Guid.NewGuid().ToString() + "', " +
                            "'" + myFunctions.Check_Eingaben(Allianz_Temp.sHotelId, true, -1) + "', " +
                            "'" + Allianz_Temp.bAktiv.ToString() + "', " +
                            "'" + myFunctions.Check_Eingaben(Allianz_Temp.sAgenturnummer, true, -1).Trim() + "', " +
                            "'" + myFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                            "'" + DateTime.Now.ToString() + "')";
                        mySQL.Save_DataToDatabase(mySQLCommand, false);

                        // Audit entry with action ERSTELLEN for the newly inserted row.
                        myFunctions.Write_ProtokollDaten((new XmlSerializer(typeof(Allianz))), Allianz_Temp, "ERSTELLEN", "Schnittstelle_Allianz", sUser, Allianz_Temp.sHotelId, Allianz_Temp.Id.ToString(), "");
                    }
                }
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(Allianz_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
