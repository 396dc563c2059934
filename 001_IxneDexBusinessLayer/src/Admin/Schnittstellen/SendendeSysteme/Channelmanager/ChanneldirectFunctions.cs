/*
 * Defines the Channeldirect settings object and the functions that load and save it in
 * SCHNITTSTELLE_CHANNELDIRECT, one row per hotel. Get_Channeldirect fills the object from the row.
 * When no row exists, it uses defaults, including a generated value from letters and digits. It
 * then adds category mappings through Functions.Get_MappingKategorie. InsertOrUpdateData checks
 * whether the hotel already has a row, then updates or inserts, and writes an audit entry through
 * Write_ProtokollDaten. Save_Schnellzugriff only registers fixed keys.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using IxneDex.BusinessLayer.Admin.Schnittstellen;
using IxneDex.Database;
using IxneDex.Translation.Admin;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Channelmanager
{
    /// <summary>
    /// Settings for one hotel; the mapping list L_K, assigned in Get_Channeldirect, comes from the
    /// MappingListen base.
    /// </summary>
    public class Channeldirect : MappingListen
    {
        /// <summary>
        /// Primary key of the stored row, and the filter used by the update in InsertOrUpdateData;
        /// Guid.Empty when no row was found.
        /// </summary>
        public Guid Id { get; set; }
        public string sHotelId { get; set; }
        /// <summary>
        /// Display attributes take their labels from the Beschriftung resources under the given key
        /// names.
        /// </summary>
        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }
        [Display(Name = "Schnittstellenpasswort", ResourceType = typeof(Beschriftung))]
        public string sKennwort { get; set; }
        [Display(Name = "VerfuegbarkeitAutomatisch", ResourceType = typeof(Beschriftung))]
        public bool bVerfuegbarkeitAutomatisch { get; set; }
    }
    /// <summary>
    /// Each method creates its own Functions and SqlFunctions instances, so no state is kept
    /// between calls.
    /// </summary>
    public class ChanneldirectFunctions
    {
        /// <summary>
        /// Set_Schnellzugriff receives fixed "ChanneldirectS"/"Edit" keys; failures are logged, not
        /// rethrown.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions C_Functions = new Functions();
            try
            {
                C_Functions.Set_Schnellzugriff(sHotelId, "ChanneldirectS", "Edit", "", "", sUser, "Channeldirect", "Channeldirect");
            }
            catch (Exception a_Exception)
            {
                C_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, a_Exception.Message, a_Exception.StackTrace);
            }
        }
        //Get_Channeldirect
        public Channeldirect Get_Channeldirect(string sHotelId)
        {
            Functions C_Functions = new Functions();
            SqlFunctions C_SqlFunctions = new SqlFunctions();
            try
            {
                // L_K starts empty so it is never null before mappings are loaded.
                Channeldirect C_Channeldirect = new Channeldirect() { L_K = new List<Mapping>() };
                var sSQL = @"select * from SCHNITTSTELLE_CHANNELDIRECT where HOTEL_ID='" + C_Functions.Check_Eingaben(sHotelId, true, -1) + "'";
                DataTable dt = C_SqlFunctions.Get_DataFromDatabase(sSQL);
                if (dt.Rows.Count > 0)
                {
                    // All matching rows overwrite the same object in turn; with duplicates, the
                    // last row's values are returned.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        C_Channeldirect.Id = (Guid)C_Functions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        C_Channeldirect.sHotelId = C_Functions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Values stored as "True"/"False" by InsertOrUpdateData parse back through
                        // Convert.ToBoolean.
                        C_Channeldirect.bAktiv = Convert.ToBoolean(C_Functions.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL").ToString());
                        C_Channeldirect.sKennwort = C_Functions.Check_NullValues(dt.Rows[i]["KENNWORT"], "STRING").ToString();
                        C_Channeldirect.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(C_Functions.Check_NullValues(dt.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());
                    }
                }
                else
                {
                    // Defaults for a hotel without a row: empty Id, the requested hotel id, and
                    // both flags off.
                    C_Channeldirect.Id = Guid.Empty;
                    C_Channeldirect.sHotelId = sHotelId;
                    C_Channeldirect.bAktiv = false;
                    // The character string passed holds 26 upper-case letters, 26 lower-case
                    // letters and 10 digits; Acihotel passes digits only.
                    C_Channeldirect.sKennwort = Functions.Get_Zufallskennwort("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789");
                    C_Channeldirect.bVerfuegbarkeitAutomatisch = false;
                }
                // The result of Get_MappingKategorie is what the caller gets, not the object built
                // above.
                C_Channeldirect = C_Functions.Get_MappingKategorie(C_Channeldirect, sHotelId);
                return C_Channeldirect;
            }
            catch (Exception a_Exception)
            {
                C_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, a_Exception.Message, a_Exception.StackTrace);
                // Logged, then rethrown, so a failed read still reaches the caller.
                throw;
            }
        }
        //InsertOrUpdateData
        public bool InsertOrUpdateData(Channeldirect Channeldirect_Temp, string sUser)
        {
            Functions C_Functions = new Functions();
            SqlFunctions C_SqlFunctions = new SqlFunctions();
            try
            {
                // Null input returns false silently, with no log entry.
                if (Channeldirect_Temp != null)
                {
                    // HOTEL_ID decides between update and insert; the update itself then filters
                    // by the object's Id, which must match the stored row.
                    DataTable dtChanneldirect = C_SqlFunctions.Get_DataFromDatabase("select * from SCHNITTSTELLE_CHANNELDIRECT where HOTEL_ID='" + C_Functions.Check_Eingaben(Channeldirect_Temp.sHotelId, true, -1) + "'");
                    if (dtChanneldirect != null && dtChanneldirect.Rows.Count > 0)
                    {
                        // bool.ToString() writes "True"/"False"; the date uses DateTime.Now with
                        // current-culture formatting.
                        string sSQL = @"update SCHNITTSTELLE_CHANNELDIRECT set AKTIV='" + Channeldirect_Temp.bAktiv.ToString() +
                                      "', KENNWORT='" + C_Functions.Check_Eingaben(Channeldirect_Temp.sKennwort, true, -1) +
                                      "', VERFUEGBARKEIT_AUTOMATISCH='" + Channeldirect_Temp.bVerfuegbarkeitAutomatisch.ToString() +
                                      "', GEAENDERT_VON='" + C_Functions.Check_Eingaben(sUser, true, -1) +
                                      "', GEAENDERT_DATUM='" + DateTime.Now.ToString() +
                                      "' where ID='" + Channeldirect_Temp.Id + "'";
                        C_SqlFunctions.Save_DataToDatabase(sSQL, false);
                        // Audit entry marked BEARBEITEN, with the whole object serialised by an
                        // XmlSerializer built for Channeldirect.
                        C_Functions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(Channeldirect)), Channeldirect_Temp, "BEARBEITEN", "Schnittstelle_Channeldirect", sUser, Channeldirect_Temp.sHotelId, Channeldirect_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // The row gets a new Guid that is not written back to Channeldirect_Temp,
                        // so the audit entry below logs the object's earlier Id.
                        string sSQL = @"insert SCHNITTSTELLE_CHANNELDIRECT (ID, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, GEAENDERT_VON, GEAENDERT_DATUM) values ('" + Guid.NewGuid().ToString() +
                                      "', '" + C_Functions.Check_Eingaben(Channeldirect_Temp.sHotelId, true, -1) +
                                      "', '" + Channeldirect_Temp.bAktiv.ToString() +
                                      "', '" + C_Functions.Check_Eingaben(Channeldirect_Temp.sKennwort, true, -1) +
                                      "', '" + Channeldirect_Temp.bVerfuegbarkeitAutomatisch.ToString() +
                                      "', '" + C_Functions.Check_Eingaben(sUser, true, -1) +
                                      "', '" + DateTime.Now.ToString() + "')";
                        C_SqlFunctions.Save_DataToDatabase(sSQL, false);
                        C_Functions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(Channeldirect)), Channeldirect_Temp, "ERSTELLEN", "Schnittstelle_Channeldirect", sUser, Channeldirect_Temp.sHotelId, Channeldirect_Temp.Id.ToString(), "");
                    }
                    // Reached only if the SQL and audit calls did not throw.
                    return true;
                }

            }
            catch (Exception a_Exception)
            {
                // Errors are logged under the object's hotel id and swallowed; the method returns
                // false.
                C_Functions.Write_ProtokollFehler(Channeldirect_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, a_Exception.Message, a_Exception.StackTrace);
            }
            return false;
        }
    }
}
