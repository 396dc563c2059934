/*
 * Loads and saves one settings record per hotel for the ERV AT interface, stored in table
 * SCHNITTSTELLE_ERV_AT. ErvAt holds the values an edit form binds to. ErvAtFunctions fills it from
 * the hotel's row in Get_ErvAt, writes it back in InsertOrUpdateData, and registers a quick-access
 * entry in Save_Schnellzugriff. Reading and the choice between update and insert both go by hotel
 * id, but the update statement addresses the row by its ID. Errors are logged; the two data
 * methods rethrow them, while Save_Schnellzugriff does not.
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
    /// resources, and XmlSerializer serializes the object for the data log.
    /// </summary>
    public class ErvAt
    {
        /// <summary>
        /// Guid.Empty when Get_ErvAt found no row; otherwise the key that the update in
        /// InsertOrUpdateData matches on.
        /// </summary>
        public Guid Id { get; set; }
        public string sHotelId { get; set; }

        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }

        [Display(Name = "Agenturnummer", ResourceType = typeof(Beschriftung))]
        public string sAgenturnummer { get; set; }
    }

    public class ErvAtFunctions
    {
        /// <summary>
        /// Quick-access entry under the key "ErvAt" with the title "ERV AT". A failure is logged
        /// and swallowed, so the caller is not interrupted.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions myFunctions = new Functions();
            try
            { myFunctions.Set_Schnellzugriff(sHotelId, "ErvAt", "Edit", "", "", sUser, "ERV AT", "ERV AT"); }
            catch (Exception ex)
            { myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace); }
        }

        public ErvAt Get_ErvAt(string sHotelId)
        {
            Functions myFunctions = new Functions();
            SqlFunctions mySQL = new SqlFunctions();

            try
            {
                ErvAt ErvAt_Temp = new ErvAt();

                // The hotel id goes through Check_Eingaben before it is placed into the quoted SQL
                // literal.
                string sql = "select * from SCHNITTSTELLE_ERV_AT where HOTEL_ID='" + myFunctions.Check_Eingaben(sHotelId, true, -1) + "'";
                DataTable dt = mySQL.Get_DataFromDatabase(sql);
                if (dt.Rows.Count > 0)
                {
                    // With more than one matching row, each overwrites the fields, so the values
                    // of the last row are returned.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        ErvAt_Temp.Id = (Guid)myFunctions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        ErvAt_Temp.sHotelId = myFunctions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Check_NullValues gets the expected type per column; the bool result is
                        // turned into text and parsed back by Convert.ToBoolean.
                        ErvAt_Temp.bAktiv = Convert.ToBoolean(myFunctions.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL").ToString());
                        ErvAt_Temp.sAgenturnummer = myFunctions.Check_NullValues(dt.Rows[i]["AGENTURNUMMER"], "STRING").ToString();
                    }
                }
                else
                {
                    // No row for this hotel: an inactive default with an empty agency number,
                    // keeping the requested hotel id so that saving it inserts a row for that
                    // hotel.
                    ErvAt_Temp.Id = Guid.Empty;
                    ErvAt_Temp.sHotelId = sHotelId;
                    ErvAt_Temp.bAktiv = false;
                    ErvAt_Temp.sAgenturnummer = "";
                }

                return ErvAt_Temp;
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrow after logging so the caller still sees the failure with its original
                // stack trace.
                throw;
            }
        }

        public void InsertOrUpdateData(ErvAt ErvAt_Temp, string sUser)
        {
            Functions myFunctions = new Functions();
            SqlFunctions mySQL = new SqlFunctions();

            try
            {
                // A null object is ignored silently.
                if (ErvAt_Temp != null)
                {
                    // The same hotel-id lookup as in Get_ErvAt decides whether to update or
                    // insert.
                    string mySQLCommand = "select * from SCHNITTSTELLE_ERV_AT where HOTEL_ID='" + myFunctions.Check_Eingaben(ErvAt_Temp.sHotelId, true, -1) + "'";
                    DataTable dtResult = mySQL.Get_DataFromDatabase(mySQLCommand);
                    if (dtResult != null && dtResult.Rows.Count > 0)
                    {
                        // The flag is written as "True" or "False", the agency number is trimmed
                        // after the input check, and the change stamp is the current local time as
                        // default text.
                        mySQLCommand = "update SCHNITTSTELLE_ERV_AT set " +
                            "AKTIV='" + ErvAt_Temp.bAktiv.ToString() + "', " +
                            "AGENTURNUMMER='" + myFunctions.Check_Eingaben(ErvAt_Temp.sAgenturnummer, true, -1).Trim() + "', " +
                            "GEAENDERT_VON='" + myFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                            "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' " +
                            "where ID='" + ErvAt_Temp.Id.ToString() + "'";
                        mySQL.Save_DataToDatabase(mySQLCommand, false);

                        // Audit entry with action BEARBEITEN containing the object as passed in.
                        myFunctions.Write_ProtokollDaten((new XmlSerializer(typeof(ErvAt))), ErvAt_Temp, "BEARBEITEN", "Schnittstelle_ErvAt", sUser, ErvAt_Temp.sHotelId, ErvAt_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // A new row gets a newly generated Guid as its ID.
                        mySQLCommand = "insert SCHNITTSTELLE_ERV_AT " +
                            "(ID, HOTEL_ID, AKTIV, AGENTURNUMMER, GEAENDERT_VON, " +
                            "GEAENDERT_DATUM) values " +
                            "('" + Guid.NewGuid().ToString() + "', " +
                            "'" + myFunctions.Check_Eingaben(ErvAt_Temp.sHotelId, true, -1) + "', " +
                            "'" + ErvAt_Temp.bAktiv.ToString() + "', " +
                            "'" + myFunctions.Check_Eingaben(ErvAt_Temp.sAgenturnummer, true, -1).Trim() + "', " +
                            "'" + myFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                            "'" + DateTime.Now.ToString() + "')";
                        mySQL.Save_DataToDatabase(mySQLCommand, false);

                        // Audit entry with action ERSTELLEN for the inserted row.
                        myFunctions.Write_ProtokollDaten((new XmlSerializer(typeof(ErvAt))), ErvAt_Temp, "ERSTELLEN", "Schnittstelle_ErvAt", sUser, ErvAt_Temp.sHotelId, ErvAt_Temp.Id.ToString(), "");
                    }
                }
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(ErvAt_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
