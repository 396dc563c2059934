/*
 * Loads and saves one settings record per hotel for the ERV DE interface, stored in table
 * SCHNITTSTELLE_ERV_DE. ErvDe holds the values an edit form binds to. ErvDeFunctions fills it from
 * the hotel's row in Get_ErvDe, writes it back in InsertOrUpdateData, and registers a quick-access
 * entry in Save_Schnellzugriff. Reading and the choice between update and insert both go by hotel
 * id, while the update statement addresses the row by its ID. Errors are logged; the two data
 * methods rethrow them, but Save_Schnellzugriff does not.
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
    public class ErvDe
    {
        /// <summary>
        /// Guid.Empty when Get_ErvDe found no row; otherwise the key that the update in
        /// InsertOrUpdateData matches on.
        /// </summary>
        public Guid Id { get; set; }
        public string sHotelId { get; set; }

        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }

        [Display(Name = "Agenturnummer", ResourceType = typeof(Beschriftung))]
        public string sAgenturnummer { get; set; }
    }

    public class ErvDeFunctions
    {
        /// <summary>
        /// Quick-access entry under the key "ErvDe" with the title "ERV DE". A failure is logged
        /// and swallowed, so the caller carries on.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions myFunctions = new Functions();
            try
            { myFunctions.Set_Schnellzugriff(sHotelId, "ErvDe", "Edit", "", "", sUser, "ERV DE", "ERV DE"); }
            catch (Exception ex)
            { myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace); }
        }

        public ErvDe Get_ErvDe(string sHotelId)
        {
            Functions myFunctions = new Functions();
            SqlFunctions mySQL = new SqlFunctions();

            try
            {
                ErvDe ErvDe_Temp = new ErvDe();

                // The hotel id goes through Check_Eingaben before it is placed into the quoted SQL
                // literal.
                string sql = "select * from SCHNITTSTELLE_ERV_DE where HOTEL_ID='" + myFunctions.Check_Eingaben(sHotelId, true, -1) + "'";
                DataTable dt = mySQL.Get_DataFromDatabase(sql);
                if (dt.Rows.Count > 0)
                {
                    // With more than one matching row, each overwrites the fields, so the last
                    // row's values are returned.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        ErvDe_Temp.Id = (Guid)myFunctions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        ErvDe_Temp.sHotelId = myFunctions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Check_NullValues gets the expected type per column; the bool result is
                        // turned into text and parsed back by Convert.ToBoolean.
                        ErvDe_Temp.bAktiv = Convert.ToBoolean(myFunctions.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL").ToString());
                        ErvDe_Temp.sAgenturnummer = myFunctions.Check_NullValues(dt.Rows[i]["AGENTURNUMMER"], "STRING").ToString();
                    }
                }
                else
                {
                    // No row for this hotel: an inactive default with an empty agency number,
                    // keeping the requested hotel id so that saving it inserts a row for that
                    // hotel.
                    ErvDe_Temp.Id = Guid.Empty;
                    ErvDe_Temp.sHotelId = sHotelId;
                    ErvDe_Temp.bAktiv = false;
                    ErvDe_Temp.sAgenturnummer = "";
                }

                return ErvDe_Temp;
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrow after logging so the caller still sees the failure with its original
                // stack trace.
                throw;
            }
        }

        public void InsertOrUpdateData(ErvDe ErvDe_Temp, string sUser)
        {
            Functions myFunctions = new Functions();
            SqlFunctions mySQL = new SqlFunctions();

            try
            {
                // A null object is ignored silently.
                if (ErvDe_Temp != null)
                {
                    // The same hotel-id lookup as in Get_ErvDe decides whether to update or
                    // insert.
                    string mySQLCommand = "select * from SCHNITTSTELLE_ERV_DE where HOTEL_ID='" + myFunctions.Check_Eingaben(ErvDe_Temp.sHotelId, true, -1) + "'";
                    DataTable dtResult = mySQL.Get_DataFromDatabase(mySQLCommand);
                    if (dtResult != null && dtResult.Rows.Count > 0)
                    {
                        // The flag is written as "True" or "False", the agency number is trimmed
                        // after the input check, and the change stamp is the current local time as
                        // default text.
                        mySQLCommand = "update SCHNITTSTELLE_ERV_DE set " +
                            "AKTIV='" + ErvDe_Temp.bAktiv.ToString() + "', " +
                            "AGENTURNUMMER='" + myFunctions.Check_Eingaben(ErvDe_Temp.sAgenturnummer, true, -1).Trim() + "', " +
                            "GEAENDERT_VON='" + myFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                            "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' " +
                            "where ID='" + ErvDe_Temp.Id.ToString() + "'";
                        mySQL.Save_DataToDatabase(mySQLCommand, false);

                        // Audit entry with action BEARBEITEN containing the object as passed in.
                        myFunctions.Write_ProtokollDaten((new XmlSerializer(typeof(ErvDe))), ErvDe_Temp, "BEARBEITEN", "Schnittstelle_ErvDe", sUser, ErvDe_Temp.sHotelId, ErvDe_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // A new row gets a newly generated Guid as its ID.
                        mySQLCommand = "insert SCHNITTSTELLE_ERV_DE " +
                            "(ID, HOTEL_ID, AKTIV, AGENTURNUMMER, GEAENDERT_VON, " +
                            "GEAENDERT_DATUM) values " +
                            "('" + Guid.NewGuid().ToString() + "', " +
                            "'" + myFunctions.Check_Eingaben(ErvDe_Temp.sHotelId, true, -1) + "', " +
                            "'" + ErvDe_Temp.bAktiv.ToString() + "', " +
                            "'" + myFunctions.Check_Eingaben(ErvDe_Temp.sAgenturnummer, true, -1).Trim() + "', " +
                            "'" + myFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                            "'" + DateTime.Now.ToString() + "')";
                        mySQL.Save_DataToDatabase(mySQLCommand, false);

                        // Audit entry with action ERSTELLEN for the inserted row.
                        myFunctions.Write_ProtokollDaten((new XmlSerializer(typeof(ErvDe))), ErvDe_Temp, "ERSTELLEN", "Schnittstelle_ErvDe", sUser, ErvDe_Temp.sHotelId, ErvDe_Temp.Id.ToString(), "");
                    }
                }
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(ErvDe_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
