/*
 * Loads and saves one settings record per hotel for the Adyen interface in table
 * SCHNITTSTELLE_ADYEN: an active flag, a ZahlungPflicht flag and a merchant id. Adyen is the bound
 * data object. AdyenFunctions reads a hotel's row with Get_Adyen and writes it back either through
 * InsertOrUpdateData, which picks update or insert by looking up the hotel id, or through
 * Insert_Adyen and Update_Adyen, which run their statement directly without any existence check.
 * Every write is followed by an audit entry. Failures are logged; the data methods rethrow them,
 * while Save_Schnellzugriff swallows them.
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

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme
{
    /// <summary>
    /// Per-hotel Adyen settings; labels come from the Beschriftung resources, and the object is
    /// XML-serialized into the audit log.
    /// </summary>
    public class Adyen
    {
        /// <summary>
        /// Guid.Empty for an unsaved default from Get_Adyen. InsertOrUpdateData assigns a new value
        /// on insert, and the update statements match rows on it.
        /// </summary>
        public Guid Id { get; set; }
        public string sHotelId { get; set; }

        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }

        [Display(Name = "ZahlungPflicht", ResourceType = typeof(Beschriftung))]
        public bool bZahlungPflicht { get; set; }

        /// <summary>
        /// Required makes DataAnnotations validation reject a missing merchant id; the save methods
        /// themselves do not check it.
        /// </summary>
        [Required]
        [Display(Name = "MerchantId", ResourceType = typeof(Beschriftung))]
        public string sMerchantId { get; set; }
    }

    public class AdyenFunctions
    {
        /// <summary>
        /// Quick-access entry under the key "Adyen" with action "Edit". A failure is logged only
        /// and not rethrown.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions myFunctions = new Functions();
            try
            { myFunctions.Set_Schnellzugriff(sHotelId, "Adyen", "Edit", "", "", sUser, "Adyen", "Adyen"); }
            catch (Exception ex)
            { myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace); }
        }

        public Adyen Get_Adyen(string sHotelId)
        {
            Functions myFunctions = new Functions();
            SqlFunctions mySQL = new SqlFunctions();

            try
            {
                Adyen Adyen_Temp = new Adyen();

                // The hotel id goes through Check_Eingaben before it is placed between the quotes
                // of the SQL literal.
                string sql = "select * from SCHNITTSTELLE_ADYEN where HOTEL_ID='" + myFunctions.Check_Eingaben(sHotelId, true, -1) + "'";
                DataTable dt = mySQL.Get_DataFromDatabase(sql);
                if (dt.Rows.Count > 0)
                {
                    // If several rows share the hotel id, each overwrites the fields in turn, so
                    // the last row returned is the one used.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        Adyen_Temp.Id = (Guid)myFunctions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        Adyen_Temp.sHotelId = myFunctions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        Adyen_Temp.bAktiv = Convert.ToBoolean(myFunctions.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL").ToString());
                        // Each flag column comes through Check_NullValues with type "BOOL", is
                        // turned into text and is parsed back with Convert.ToBoolean.
                        Adyen_Temp.bZahlungPflicht = Convert.ToBoolean(myFunctions.Check_NullValues(dt.Rows[i]["ZAHLUNG_PFLICHT"], "BOOL").ToString());
                        Adyen_Temp.sMerchantId = myFunctions.Check_NullValues(dt.Rows[i]["MERCHANTID"], "STRING").ToString();
                    }
                }
                else
                {
                    // No stored row: both flags are false and the merchant id is empty. The hotel
                    // id is kept so that InsertOrUpdateData later creates the row for this hotel.
                    Adyen_Temp.Id = Guid.Empty;
                    Adyen_Temp.sHotelId = sHotelId;
                    Adyen_Temp.bAktiv = false;
                    Adyen_Temp.bZahlungPflicht = false;
                    Adyen_Temp.sMerchantId = "";
                }

                return Adyen_Temp;
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrow after logging so callers see the original exception and its stack trace.
                throw;
            }
        }

        public void InsertOrUpdateData(Adyen Adyen_Temp, string sUser)
        {
            Functions myFunctions = new Functions();
            SqlFunctions mySQL = new SqlFunctions();

            try
            {
                // A null object means nothing is written and no error is raised.
                if (Adyen_Temp != null)
                {
                    // The update-or-insert choice uses the same hotel-id lookup as Get_Adyen.
                    string mySQLCommand = "select * from SCHNITTSTELLE_ADYEN where HOTEL_ID='" + myFunctions.Check_Eingaben(Adyen_Temp.sHotelId, true, -1) + "'";
                    DataTable dtResult = mySQL.Get_DataFromDatabase(mySQLCommand);
                    if (dtResult != null && dtResult.Rows.Count > 0)
                    {
                        // The flags become "True" or "False", the merchant id is trimmed after the
                        // input check, and GEAENDERT_DATUM gets the current local time as default
                        // text. The row is matched by Adyen_Temp.Id, which must be the ID read by
                        // Get_Adyen.
                        mySQLCommand = "update SCHNITTSTELLE_ADYEN set " +
                            "AKTIV='" + Adyen_Temp.bAktiv.ToString() + "', " +
                            "ZAHLUNG_PFLICHT='" + Adyen_Temp.bZahlungPflicht.ToString() + "', " +
                            "MERCHANTID='" + myFunctions.Check_Eingaben(Adyen_Temp.sMerchantId, true, -1).Trim() + "', " +
                            "GEAENDERT_VON='" + myFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                            "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' " +
                            "where ID='" + Adyen_Temp.Id.ToString() + "'";
                        mySQL.Save_DataToDatabase(mySQLCommand, false);

                        // Audit entry with action BEARBEITEN, containing the object as passed in.
                        myFunctions.Write_ProtokollDaten((new XmlSerializer(typeof(Adyen))), Adyen_Temp, "BEARBEITEN", "Schnittstelle_Adyen", sUser, Adyen_Temp.sHotelId, Adyen_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // The new Guid is stored on the object before the insert, so the row's ID
                        // and the audit entry below use the same value and the caller's object
                        // keeps it.
                        Adyen_Temp.Id = Guid.NewGuid();
                        mySQLCommand = "insert SCHNITTSTELLE_ADYEN " +
                            "(ID, HOTEL_ID, AKTIV, ZAHLUNG_PFLICHT, MERCHANTID, " +
                            "GEAENDERT_VON, GEAENDERT_DATUM) values " +
                            "('" + Adyen_Temp.Id.ToString() + "', " +
                            "'" + myFunctions.Check_Eingaben(Adyen_Temp.sHotelId, true, -1) + "', " +
                            "'" + Adyen_Temp.bAktiv.ToString() + "', " +
                            "'" + Adyen_Temp.bZahlungPflicht.ToString() + "', " +
                            "'" + myFunctions.Check_Eingaben(Adyen_Temp.sMerchantId, true, -1).Trim() + "', " +
                            "'" + myFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                            "'" + DateTime.Now.ToString() + "')";
                        mySQL.Save_DataToDatabase(mySQLCommand, false);

                        // Audit entry with action ERSTELLEN, keyed by the Id assigned above.
                        myFunctions.Write_ProtokollDaten((new XmlSerializer(typeof(Adyen))), Adyen_Temp, "ERSTELLEN", "Schnittstelle_Adyen", sUser, Adyen_Temp.sHotelId, Adyen_Temp.Id.ToString(), "");
                    }
                }
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(Adyen_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Inserts without first checking whether the hotel already has a row. The caller must know
        /// that no row exists yet; otherwise a second row with the same hotel id is added, unless
        /// the database forbids it.
        /// </summary>
        public void Insert_Adyen(Adyen Adyen_Temp, string sUser)
        {
            Functions myFunctions = new Functions();
            SqlFunctions mySQL = new SqlFunctions();

            try
            {
                if (Adyen_Temp != null)
                {
                    string mySQLCommand = "insert SCHNITTSTELLE_ADYEN " +
                        "(ID, HOTEL_ID, AKTIV, ZAHLUNG_PFLICHT, MERCHANTID, " +
                        "GEAENDERT_VON, GEAENDERT_DATUM) values " +
                        "('" + Guid.NewGuid().ToString() + "', " +
                        "'" + myFunctions.Check_Eingaben(Adyen_Temp.sHotelId, true, -1) + "', " +
                        "'" + Adyen_Temp.bAktiv.ToString() + "', " +
                        "'" + Adyen_Temp.bZahlungPflicht.ToString() + "', " +
                        "'" + myFunctions.Check_Eingaben(Adyen_Temp.sMerchantId, true, -1).Trim() + "', " +
                        "'" + myFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                        "'" + DateTime.Now.ToString() + "')";
                    mySQL.Save_DataToDatabase(mySQLCommand, false);

                    myFunctions.Write_ProtokollDaten((new XmlSerializer(typeof(Adyen))), Adyen_Temp, "ERSTELLEN", "Schnittstelle_Adyen", sUser, Adyen_Temp.sHotelId, Adyen_Temp.Id.ToString(), "");
                }
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(Adyen_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Updates by Adyen_Temp.Id with no lookup first. If no row has that ID, for example
        /// Guid.Empty from a default, the statement matches nothing.
        /// </summary>
        public void Update_Adyen(Adyen Adyen_Temp, string sUser)
        {
            Functions myFunctions = new Functions();
            SqlFunctions mySQL = new SqlFunctions();

            try
            {
                if (Adyen_Temp != null)
                {
                    string mySQLCommand = "update SCHNITTSTELLE_ADYEN set " +
                        "AKTIV='" + Adyen_Temp.bAktiv.ToString() + "', " +
                        "ZAHLUNG_PFLICHT='" + Adyen_Temp.bZahlungPflicht.ToString() + "', " +
                        "MERCHANTID='" + myFunctions.Check_Eingaben(Adyen_Temp.sMerchantId, true, -1).Trim() + "', " +
                        "GEAENDERT_VON='" + myFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                        "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' " +
                        "where ID='" + Adyen_Temp.Id.ToString() + "'";
                    mySQL.Save_DataToDatabase(mySQLCommand, false);

                    // Audit entry with action BEARBEITEN for the object as passed in.
                    myFunctions.Write_ProtokollDaten((new XmlSerializer(typeof(Adyen))), Adyen_Temp, "BEARBEITEN", "Schnittstelle_Adyen", sUser, Adyen_Temp.sHotelId, Adyen_Temp.Id.ToString(), "");
                }
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(Adyen_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
