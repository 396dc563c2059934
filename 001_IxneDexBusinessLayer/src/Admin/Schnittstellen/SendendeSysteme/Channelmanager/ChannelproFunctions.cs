/*
 * Defines the Channelpro settings object and the code that loads and stores it in
 * SCHNITTSTELLE_CHANNELPRO, keyed by hotel. Get_Channelpro copies the stored row into the object.
 * With no row it sets defaults and a generated value. It then lets Functions.Get_MappingKategorie
 * supply the category mappings. InsertOrUpdateData looks up the hotel's row, updates it or inserts
 * a new one, and writes an audit entry. Failures are logged. Reads rethrow after logging, while
 * saves return false instead.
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
    /// Per-hotel Channelpro settings; L_K, set in Get_Channelpro, is inherited from MappingListen.
    /// </summary>
    public class Channelpro : MappingListen
    {
        /// <summary>
        /// Row key and the WHERE filter of the update; Guid.Empty until a stored row is read.
        /// </summary>
        public Guid Id { get; set; }
        public string sHotelId { get; set; }
        /// <summary>
        /// Labels come from the Beschriftung resources under these key names.
        /// </summary>
        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }
        [Display(Name = "Schnittstellenpasswort", ResourceType = typeof(Beschriftung))]
        public string sKennwort { get; set; }
        [Display(Name = "VerfuegbarkeitAutomatisch", ResourceType = typeof(Beschriftung))]
        public bool bVerfuegbarkeitAutomatisch { get; set; }
    }
    /// <summary>
    /// Every method builds fresh Functions and SqlFunctions objects, so calls share no state.
    /// </summary>
    public class ChannelproFunctions
    {
        /// <summary>
        /// Passes fixed "ChannelproS"/"Edit" keys to Set_Schnellzugriff; exceptions are logged and
        /// swallowed.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions C_Functions = new Functions();
            try
            {
                C_Functions.Set_Schnellzugriff(sHotelId, "ChannelproS", "Edit", "", "", sUser, "Channelpro", "Channelpro");
            }
            catch (Exception a_Exception)
            {
                C_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, a_Exception.Message, a_Exception.StackTrace);
            }
        }
        //Get_Channelpro
        public Channelpro Get_Channelpro(string sHotelId)
        {
            Functions C_Functions = new Functions();
            SqlFunctions C_SqlFunctions = new SqlFunctions();
            try
            {
                // The empty L_K list keeps the property non-null before mappings are added.
                Channelpro C_Channelpro = new Channelpro() { L_K = new List<Mapping>() };
                var sSQL = @"select * from SCHNITTSTELLE_CHANNELPRO where HOTEL_ID='" + C_Functions.Check_Eingaben(sHotelId, true, -1) + "'";
                DataTable dt = C_SqlFunctions.Get_DataFromDatabase(sSQL);
                if (dt.Rows.Count > 0)
                {
                    // Rows are copied in order onto one object, so the last matching row wins.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        C_Channelpro.Id = (Guid)C_Functions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        C_Channelpro.sHotelId = C_Functions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Parses the "True"/"False" text that the save method writes.
                        C_Channelpro.bAktiv = Convert.ToBoolean(C_Functions.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL").ToString());
                        C_Channelpro.sKennwort = C_Functions.Check_NullValues(dt.Rows[i]["KENNWORT"], "STRING").ToString();
                        C_Channelpro.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(C_Functions.Check_NullValues(dt.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());
                    }
                }
                else
                {
                    // No stored row: empty Id, the given hotel id, both flags false.
                    C_Channelpro.Id = Guid.Empty;
                    C_Channelpro.sHotelId = sHotelId;
                    C_Channelpro.bAktiv = false;
                    // The string passed to Get_Zufallskennwort lists 62 characters: both letter
                    // cases and the digits.
                    C_Channelpro.sKennwort = Functions.Get_Zufallskennwort("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789");
                    C_Channelpro.bVerfuegbarkeitAutomatisch = false;
                }
                // The caller gets the object returned by Get_MappingKategorie.
                C_Channelpro = C_Functions.Get_MappingKategorie(C_Channelpro, sHotelId);
                return C_Channelpro;
            }
            catch (Exception a_Exception)
            {
                C_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, a_Exception.Message, a_Exception.StackTrace);
                // Rethrown after logging, unlike the save methods.
                throw;
            }
        }
        //InsertOrUpdateData
        public bool InsertOrUpdateData(Channelpro Channelpro_Temp, string sUser)
        {
            Functions C_Functions = new Functions();
            SqlFunctions C_SqlFunctions = new SqlFunctions();
            try
            {
                // A null object falls through to return false without logging.
                if (Channelpro_Temp != null)
                {
                    // Row existence by HOTEL_ID selects update or insert; the update then matches
                    // by ID, so Id must equal the stored row's key.
                    DataTable dtChannelpro = C_SqlFunctions.Get_DataFromDatabase("select * from SCHNITTSTELLE_CHANNELPRO where HOTEL_ID='" + C_Functions.Check_Eingaben(Channelpro_Temp.sHotelId, true, -1) + "'");
                    if (dtChannelpro != null && dtChannelpro.Rows.Count > 0)
                    {
                        // Flags become "True"/"False", and the timestamp follows the current
                        // culture's DateTime.ToString format.
                        string sSQL = @"update SCHNITTSTELLE_CHANNELPRO set AKTIV='" + Channelpro_Temp.bAktiv.ToString() +
                                      "', KENNWORT='" + C_Functions.Check_Eingaben(Channelpro_Temp.sKennwort, true, -1) +
                                      "', VERFUEGBARKEIT_AUTOMATISCH='" + Channelpro_Temp.bVerfuegbarkeitAutomatisch.ToString() +
                                      "', GEAENDERT_VON='" + C_Functions.Check_Eingaben(sUser, true, -1) +
                                      "', GEAENDERT_DATUM='" + DateTime.Now.ToString() +
                                      "' where ID='" + Channelpro_Temp.Id + "'";
                        C_SqlFunctions.Save_DataToDatabase(sSQL, false);
                        // Audit entry BEARBEITEN, serialising the object with an XmlSerializer for
                        // Channelpro.
                        C_Functions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(Channelpro)), Channelpro_Temp, "BEARBEITEN", "Schnittstelle_Channelpro", sUser, Channelpro_Temp.sHotelId, Channelpro_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // A new Guid is used only in the SQL; Channelpro_Temp.Id stays unchanged,
                        // so the ERSTELLEN audit entry records the old value.
                        string sSQL = @"insert SCHNITTSTELLE_CHANNELPRO (ID, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, GEAENDERT_VON, GEAENDERT_DATUM) values ('" + Guid.NewGuid().ToString() +
                                      "', '" + C_Functions.Check_Eingaben(Channelpro_Temp.sHotelId, true, -1) +
                                      "', '" + Channelpro_Temp.bAktiv.ToString() +
                                      "', '" + C_Functions.Check_Eingaben(Channelpro_Temp.sKennwort, true, -1) +
                                      "', '" + Channelpro_Temp.bVerfuegbarkeitAutomatisch.ToString() +
                                      "', '" + C_Functions.Check_Eingaben(sUser, true, -1) +
                                      "', '" + DateTime.Now.ToString() + "')";
                        C_SqlFunctions.Save_DataToDatabase(sSQL, false);
                        C_Functions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(Channelpro)), Channelpro_Temp, "ERSTELLEN", "Schnittstelle_Channelpro", sUser, Channelpro_Temp.sHotelId, Channelpro_Temp.Id.ToString(), "");
                    }
                    // true only when both writes completed without an exception.
                    return true;
                }

            }
            catch (Exception a_Exception)
            {
                // Logged under the hotel id and swallowed, so the method ends with false.
                C_Functions.Write_ProtokollFehler(Channelpro_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, a_Exception.Message, a_Exception.StackTrace);
            }
            return false;
        }
    }
}
