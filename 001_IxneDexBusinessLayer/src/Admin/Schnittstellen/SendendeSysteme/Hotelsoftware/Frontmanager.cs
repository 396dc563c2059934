/*
 * Frontmanager is the settings object for one hotel's Frontmanager interface, and
 * FrontmanagerFunctions loads and saves it against the SCHNITTSTELLE_FRONTMANAGER table.
 * InsertOrUpdateData updates by Id, so the object passed in should carry the Id that
 * Get_Frontmanager loaded for the hotel. Reads never write: a hotel without a row gets defaults in
 * memory only, and the row is created on the first save. Every save also stores an XML-serialized
 * snapshot through Write_ProtokollDaten, tagged ERSTELLEN or BEARBEITEN.
 */
using IxneDex.Translation.Admin;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Transactions;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware
{
    /// <summary>
    /// Inherits MappingListen, whose L_K list Get_Frontmanager initialises before calling
    /// Get_MappingKategorie.
    /// </summary>
    public class Frontmanager : MappingListen
    {
        public Guid Id { get; set; }

        public string sHotelId { get; set; }

        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }

        /// <summary>
        /// Kept as text in KENNWORT; a hotel without a row gets a generated value from
        /// Get_Frontmanager until one is saved.
        /// </summary>
        [Display(Name = "Schnittstellenpasswort", ResourceType = typeof(Beschriftung))]
        public string sKennwort { get; set; }

        [Display(Name = "VerfuegbarkeitAutomatisch", ResourceType = typeof(Beschriftung))]
        public bool bVerfuegbarkeitAutomatisch { get; set; }
    }
    public class FrontmanagerFunctions
    {
        public FrontmanagerFunctions()
        {

        }

        /// <summary>
        /// Passes fixed identifiers (FrontmanagerS, Edit, Frontmanager) with the hotel and user to
        /// Set_Schnellzugriff; an exception is logged and swallowed, so the caller cannot tell
        /// whether the entry was set.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {

            Functions objFunctions = new Functions();
            try
            {
                objFunctions.Set_Schnellzugriff(sHotelId, "FrontmanagerS", "Edit", "", "", sUser, "Frontmanager", "Frontmanager");
            }
            catch (Exception ex)
            {
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        public Frontmanager Get_Frontmanager(string sHotelId)
        {

            Functions objFunctions = new Functions();
            IxneDex.Database.SqlFunctions objDataSQL = new IxneDex.Database.SqlFunctions();

            try
            {
                // L_K gets an empty list up front, so it is non-null before Get_MappingKategorie
                // is called.
                Frontmanager _Frontmanager = new Frontmanager
                {
                    L_K = new List<Mapping>()
                };
                string sSQL = "select * from SCHNITTSTELLE_FRONTMANAGER where HOTEL_ID='" + objFunctions.Check_Eingaben(sHotelId) + "'";
                DataTable DataTable_Temp = objDataSQL.Get_DataFromDatabase(sSQL);
                // Zero rows means no settings have been saved yet for this hotel.
                if (DataTable_Temp.Rows.Count > 0)
                {
                    // Fields are overwritten per row; with two rows for the same hotel, the values
                    // of the later row are returned.
                    for (int iRow = 0; iRow < DataTable_Temp.Rows.Count; iRow++)
                    {
                        /// Read values from database
                        _Frontmanager.Id = (Guid)objFunctions.Check_NullValues(DataTable_Temp.Rows[iRow]["ID"], "GUID");
                        // Check_NullValues gets a type tag per column (GUID, STRING, BOOL); the
                        // STRING and BOOL results are turned into text with ToString before use.
                        _Frontmanager.sHotelId = objFunctions.Check_NullValues(DataTable_Temp.Rows[iRow]["HOTEL_ID"], "STRING").ToString();
                        // Example: a stored true comes back as "True", which Convert.ToBoolean
                        // parses; any text other than True or False, ignoring case, throws
                        // FormatException and is logged and rethrown below.
                        _Frontmanager.bAktiv = Convert.ToBoolean(objFunctions.Check_NullValues(DataTable_Temp.Rows[iRow]["AKTIV"], "BOOL").ToString());
                        _Frontmanager.sKennwort = objFunctions.Check_NullValues(DataTable_Temp.Rows[iRow]["KENNWORT"], "STRING").ToString();
                        _Frontmanager.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(objFunctions.Check_NullValues(DataTable_Temp.Rows[iRow]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());
                    }
                }
                else
                {
                    // Default object: empty Id, inactive, automatic availability off; nothing is
                    // written to the table until InsertOrUpdateData runs.
                    _Frontmanager.Id = Guid.Empty;
                    _Frontmanager.sHotelId = sHotelId;
                    _Frontmanager.bAktiv = false;
                    // Its argument holds upper- and lower-case letters plus digits, a wider set
                    // than the digits-only one Fidelio passes.
                    _Frontmanager.sKennwort = Functions.Get_Zufallskennwort("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789");
                    _Frontmanager.bVerfuegbarkeitAutomatisch = false;
                }
                // Both branches end here; if Get_MappingKategorie returned another type, the cast
                // would throw and the error would be logged and rethrown.
                _Frontmanager = (Frontmanager)objFunctions.Get_MappingKategorie(_Frontmanager, sHotelId);
                return _Frontmanager;
            }
            catch (Exception ex)
            {
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // throw; keeps the original stack trace for the caller.
                throw;
            }
        }

        /// <summary>
        /// True only after the SQL write and the protocol entry succeed; false for a null argument
        /// or any exception, which is logged.
        /// </summary>
        public Boolean InsertOrUpdateData(Frontmanager Frontmanager_Temp, string sUser)
        {
            Functions objFunctions = new Functions();
            IxneDex.Database.SqlFunctions objDataSQL = new IxneDex.Database.SqlFunctions();

            try
            {
                if (Frontmanager_Temp != null)
                {
                    DataTable DataTable_Temp;
                    string sSQL;
                    sSQL = "select * from SCHNITTSTELLE_FRONTMANAGER where HOTEL_ID='" + objFunctions.Check_Eingaben(Frontmanager_Temp.sHotelId) + "'";
                    DataTable_Temp = objDataSQL.Get_DataFromDatabase(sSQL);
                    // A null DataTable is treated like an empty one and leads to an insert.
                    if (DataTable_Temp != null && DataTable_Temp.Rows.Count > 0)
                    {
                        // Changes only AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH and the
                        // GEAENDERT fields, matched by Id; if Frontmanager_Temp.Id is Guid.Empty
                        // while a row exists for the hotel, the statement matches no row.
                        sSQL = "update SCHNITTSTELLE_FRONTMANAGER set AKTIV='" + Frontmanager_Temp.bAktiv + "', KENNWORT='" + objFunctions.Check_Eingaben(Frontmanager_Temp.sKennwort) + "', VERFUEGBARKEIT_AUTOMATISCH='" + Frontmanager_Temp.bVerfuegbarkeitAutomatisch + "', GEAENDERT_VON='" + objFunctions.Check_Eingaben(sUser) + "', GEAENDERT_DATUM='" + DateTime.Now + "' where ID='" + Frontmanager_Temp.Id + "'";
                        objDataSQL.Save_DataToDatabase(sSQL);
                        // Logged as BEARBEITEN under the section name Schnittstelle_Frontmanager,
                        // with the object's Id as key.
                        objFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Frontmanager)), Frontmanager_Temp, "BEARBEITEN", "Schnittstelle_Frontmanager", sUser, Frontmanager_Temp.sHotelId, Frontmanager_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // Booleans become "True"/"False" and DateTime.Now uses the current
                        // culture's default format, as in the update.
                        sSQL = "insert SCHNITTSTELLE_FRONTMANAGER (ID, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, GEAENDERT_VON, GEAENDERT_DATUM) values ('" + Guid.NewGuid().ToString() + "', '" + objFunctions.Check_Eingaben(Frontmanager_Temp.sHotelId) + "', '" + Frontmanager_Temp.bAktiv + "', '" + objFunctions.Check_Eingaben(Frontmanager_Temp.sKennwort) + "', '" + Frontmanager_Temp.bVerfuegbarkeitAutomatisch + "', '" + objFunctions.Check_Eingaben(sUser) + "', '" + DateTime.Now + "')";
                        objDataSQL.Save_DataToDatabase(sSQL);
                        // The protocol receives Frontmanager_Temp.Id, which the insert does not
                        // change, not the Guid written as ID.
                        objFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Frontmanager)), Frontmanager_Temp, "ERSTELLEN", "Schnittstelle_Frontmanager", sUser, Frontmanager_Temp.sHotelId, Frontmanager_Temp.Id.ToString(), "");
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Frontmanager_Temp cannot be null here: a null argument skips the try body
                // without throwing.
                objFunctions.Write_ProtokollFehler(Frontmanager_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
            return false;
        }
    }
}
