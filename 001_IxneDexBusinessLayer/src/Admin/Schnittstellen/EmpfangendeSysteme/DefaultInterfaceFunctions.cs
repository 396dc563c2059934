/*
 * Reads, saves and queues work for one hotel's settings of a standard receiving interface, kept in
 * SCHNITTSTELLE_STANDARD and keyed by the upper-cased system name plus hotel id. Get_Settings
 * loads the row, or builds defaults under a new Guid when there is none, and then lets Functions
 * attach the withheld availabilities stored under that Id. InsertOrUpdateData repeats the same
 * lookup to choose between update and insert, writes an audit entry, and then saves the withheld
 * availabilities under the same Id. Add_Vollmeldung queues a VOLLMELDUNG job in JOBS. Each method
 * builds its own Functions and SqlFunctions, so nothing is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using System.Web.Mvc;

using IxneDex.Database;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxneDex.Translation.Admin;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme
{
    #region DefaultInterfaceFunctions
    public class DefaultInterfaceFunctions
    {
        #region Methods
        public DefaultInterfaceFunctions()
        {
        }

        /// <summary>
        /// Records a quick-access entry with the action "Edit", passing the system name in three
        /// argument positions. A failure is logged and swallowed, so the caller gets no signal that
        /// it failed.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser, string sSystem)
        {
            Functions _Functions = new Functions();

            try
            {
                _Functions.Set_Schnellzugriff(sHotelId, sSystem, "Edit", "", "", sUser, sSystem, sSystem);
            }
            catch (Exception exc)
            {
                _Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, exc.Message, exc.StackTrace);
            }
        }

        /// <summary>
        /// Builds the settings object for one hotel and system. If no row exists, it returns
        /// defaults that are not stored: inactive, every data flag on, price type Betrag and a
        /// surcharge of 0. The row is only written when InsertOrUpdateData is called with the
        /// returned object.
        /// </summary>
        public DefaultInterface Get_Settings(string sHotelId, string sUser, string sSystem)
        {
            Functions _Functions = new Functions();
            SqlFunctions _SqlFunctions = new SqlFunctions();

            try
            {
                DateTime dDate = DateTime.MinValue;

                //Variablebelegung
                DefaultInterface DefaultInterface = new DefaultInterface();
                DefaultInterface.List_Verfuegbarkeiten = new List<Verfuegbarkeit>();

                //Datenbankabfrage
                string sSQL = "select * from SCHNITTSTELLE_STANDARD where SYSTEM='" + sSystem.ToUpper().Replace("'", "''") + "' and HOTEL_ID='" + _Functions.Check_Eingaben(sHotelId, true, -1) + "'";
                DataTable dtSettings = _SqlFunctions.Get_DataFromDatabase(sSQL);
                if (dtSettings.Rows.Count > 0)
                {
                    // Each matching row overwrites every field. If more than one row matches, the
                    // values from the last row in result order win.
                    for (int q = 0; q < dtSettings.Rows.Count; q++)
                    {

                        DefaultInterface.Id = (Guid)_Functions.Check_NullValues(dtSettings.Rows[q]["ID"], "GUID");
                        DefaultInterface.sHotelId = _Functions.Check_NullValues(dtSettings.Rows[q]["HOTEL_ID"], "STRING").ToString();
                        // Flags pass through ToString and then Convert.ToBoolean, so the
                        // "True"/"False" text written by InsertOrUpdateData parses. Any other text
                        // throws FormatException, which the catch below logs and rethrows.
                        DefaultInterface.bAktiv = Convert.ToBoolean(_Functions.Check_NullValues(dtSettings.Rows[q]["AKTIV"], "BOOL").ToString());
                        DefaultInterface.sHotelIdSystem = _Functions.Check_NullValues(dtSettings.Rows[q]["HOTELID_SYSTEM"], "STRING").ToString();
                        DefaultInterface.bPreise = Convert.ToBoolean(_Functions.Check_NullValues(dtSettings.Rows[q]["PREISE"], "BOOL").ToString());
                        DefaultInterface.bVerfuegbarkeiten = Convert.ToBoolean(_Functions.Check_NullValues(dtSettings.Rows[q]["VERFUEGBARKEITEN"], "BOOL").ToString());
                        DefaultInterface.bMindestaufenthalt = Convert.ToBoolean(_Functions.Check_NullValues(dtSettings.Rows[q]["MINDESTAUFENTHALT"], "BOOL").ToString());
                        DefaultInterface.bAbreise = Convert.ToBoolean(_Functions.Check_NullValues(dtSettings.Rows[q]["ABREISE"], "BOOL").ToString());
                        DefaultInterface.bAnreise = Convert.ToBoolean(_Functions.Check_NullValues(dtSettings.Rows[q]["ANREISE"], "BOOL").ToString());
                        DefaultInterface.bReservierungen = Convert.ToBoolean(_Functions.Check_NullValues(dtSettings.Rows[q]["RESERVIERUNGEN"], "BOOL").ToString());

                        // The stored integer is unboxed straight into the enum, which matches the
                        // (int) cast that InsertOrUpdateData writes.
                        DefaultInterface.enumPreisart = (EnumPreisart)_Functions.Check_NullValues(dtSettings.Rows[q]["PREISART_AUFPREIS"], "INT");
                        DefaultInterface.dAufpreis = Convert.ToDouble(_Functions.Check_NullValues(dtSettings.Rows[q]["AUFPREIS"], "DOUBLE").ToString());

                        dDate = Convert.ToDateTime(_Functions.Check_NullValues(dtSettings.Rows[q]["GEAENDERT_DATUM"], "DATETIME").ToString());
                    }
                }
                else
                {
                    // A new Guid is created on every call until a row is saved. Two unsaved loads
                    // therefore return different Ids, and the Id the caller sends back becomes the
                    // row's key on insert.
                    DefaultInterface.Id = Guid.NewGuid();

                    DefaultInterface.sHotelId = sHotelId;
                    DefaultInterface.bAktiv = false;
                    DefaultInterface.sHotelIdSystem = "";
                    DefaultInterface.bPreise = true;
                    DefaultInterface.bVerfuegbarkeiten = true;
                    DefaultInterface.bMindestaufenthalt = true;
                    DefaultInterface.bAbreise = true;
                    DefaultInterface.bAnreise = true;
                    DefaultInterface.bReservierungen = true;
                    DefaultInterface.enumPreisart = EnumPreisart.Betrag;
                    DefaultInterface.dAufpreis = 0;
                }

                //Zurückgehaltene Verfügbarkeiten
                DefaultInterface = _Functions.Get_ZurueckgehalteneVerfuegbarkeiten(DefaultInterface, sHotelId, sSystem.ToUpper(), DefaultInterface.Id.ToString());

                return DefaultInterface;
            }
            catch (Exception exc)
            {
                _Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, exc.Message, exc.StackTrace);
                // The error is logged and then rethrown, so callers must handle the exception
                // themselves.
                throw;
            }
        }

        /// <summary>
        /// Returns true only if the row write and the saving of the withheld availabilities both
        /// succeed. A null argument writes nothing and returns true.
        /// </summary>
        public bool InsertOrUpdateData(DefaultInterface DefaultInterface_Temp, string sUser, string sSystem)
        {
            Functions _Functions = new Functions();
            SqlFunctions _SqlFunctions = new SqlFunctions();

            try
            {
                bool bError = false;

                if (DefaultInterface_Temp != null)
                {
                    // The hotel id comes from the object, but the system comes from the parameter.
                    // The update below targets the row by ID, not by this key, so the object's Id
                    // must be the Id of the row found here, as Get_Settings supplies it.
                    DataTable dtSettings = _SqlFunctions.Get_DataFromDatabase("select * from SCHNITTSTELLE_STANDARD where SYSTEM='" + sSystem.ToUpper().Replace("'", "''") + "' and HOTEL_ID='" + _Functions.Check_Eingaben(DefaultInterface_Temp.sHotelId, true, -1) + "'");
                    if (dtSettings != null && dtSettings.Rows.Count > 0)
                    {
                        //Update der DefaultInterface Daten
                        try
                        {
                            // Booleans are written as their ToString text ("True"/"False"). The
                            // timestamp uses the current culture's formatting.
                            string sSQLv = "update SCHNITTSTELLE_STANDARD set AKTIV='" + DefaultInterface_Temp.bAktiv.ToString() + "', HOTELID_SYSTEM='" + _Functions.Check_Eingaben(DefaultInterface_Temp.sHotelIdSystem, true, -1).Trim() + "', PREISE='" + DefaultInterface_Temp.bPreise.ToString() + "', VERFUEGBARKEITEN='" + DefaultInterface_Temp.bVerfuegbarkeiten.ToString() + "', MINDESTAUFENTHALT='" + DefaultInterface_Temp.bMindestaufenthalt.ToString() + "', ANREISE='" + DefaultInterface_Temp.bAnreise.ToString() + "', ABREISE='" + DefaultInterface_Temp.bAbreise.ToString() + "', RESERVIERUNGEN='" + DefaultInterface_Temp.bReservierungen.ToString() + "', PREISART_AUFPREIS='" + ((int)DefaultInterface_Temp.enumPreisart).ToString() + "', AUFPREIS='" + DefaultInterface_Temp.dAufpreis.ToString().Replace(",", ".") + "', GEAENDERT_VON='" + _Functions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + DefaultInterface_Temp.Id.ToString() + "'";
                            // A failed update only sets bError. The audit entry and the withheld
                            // availabilities are still written afterwards.
                            _SqlFunctions.Save_DataToDatabase(sSQLv, false);
                        }
                        catch (Exception exc)
                        {
                            _Functions.Write_ProtokollFehler(DefaultInterface_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, exc.Message, exc.StackTrace);
                            bError = true;
                        }

                        //Protokollierung
                        _Functions.Write_ProtokollDaten(new XmlSerializer(typeof(DefaultInterface)), DefaultInterface_Temp, "BEARBEITEN", "Schnittstelle_" + sSystem, sUser, DefaultInterface_Temp.sHotelId, DefaultInterface_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        //Insert der DefaultInterface Daten
                        try
                        {
                            // The object's Id becomes the row key, which keeps the Guid from
                            // Get_Settings. A decimal comma in the surcharge is turned into a dot,
                            // so 2,5 is written as 2.5.
                            string sSQLv = "insert SCHNITTSTELLE_STANDARD (ID, HOTEL_ID, SYSTEM, AKTIV, HOTELID_SYSTEM, PREISE, VERFUEGBARKEITEN, MINDESTAUFENTHALT, ANREISE, ABREISE, RESERVIERUNGEN, PREISART_AUFPREIS, AUFPREIS, GEAENDERT_VON, GEAENDERT_DATUM) values ('" + DefaultInterface_Temp.Id.ToString() + "', '" + _Functions.Check_Eingaben(DefaultInterface_Temp.sHotelId, true, -1) + "', '" + sSystem.ToUpper().Replace("'", "''") + "', '" + DefaultInterface_Temp.bAktiv.ToString() + "', '" + _Functions.Check_Eingaben(DefaultInterface_Temp.sHotelIdSystem, true, -1).Trim() + "', '" + DefaultInterface_Temp.bPreise.ToString() + "', '" + DefaultInterface_Temp.bVerfuegbarkeiten.ToString() + "', '" + DefaultInterface_Temp.bMindestaufenthalt.ToString() + "', '" + DefaultInterface_Temp.bAnreise.ToString() + "', '" + DefaultInterface_Temp.bAbreise.ToString() + "', '" + DefaultInterface_Temp.bReservierungen.ToString() + "', '" + ((int)DefaultInterface_Temp.enumPreisart).ToString() + "', '" + DefaultInterface_Temp.dAufpreis.ToString().Replace(",", ".") + "', '" + _Functions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "')";
                            _SqlFunctions.Save_DataToDatabase(sSQLv, false);
                        }
                        catch (Exception exc)
                        {
                            _Functions.Write_ProtokollFehler(DefaultInterface_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, exc.Message, exc.StackTrace);
                            // As with the update, a failed insert still goes on to the audit entry
                            // and the availability save.
                            bError = true;
                        }

                        //Protokollierung
                        _Functions.Write_ProtokollDaten(new XmlSerializer(typeof(DefaultInterface)), DefaultInterface_Temp, "ERSTELLEN", "Schnittstelle_" + sSystem, sUser, DefaultInterface_Temp.sHotelId, DefaultInterface_Temp.Id.ToString(), "");
                    }

                    //Zurückgehaltene Verfügbarkeiten übernehmen
                    if (_Functions.Save_ZurueckgehalteneVerfuegbarkeiten(DefaultInterface_Temp, DefaultInterface_Temp.sHotelId, sSystem.ToUpper(), sUser, DefaultInterface_Temp.Id.ToString()) == false)
                    {
                        // A failure here makes the result false even when the settings row itself
                        // was saved.
                        bError = true;
                    }
                }

                if (bError == true) { return false; } else { return true; }
            }
            catch (Exception exc)
            {
                _Functions.Write_ProtokollFehler(DefaultInterface_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, exc.Message, exc.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Queues a full-report job for one hotel and system. It does nothing when sHotelId is
        /// null, and inserts only when the lookup finds no VOLLMELDUNG job for that pair. A null
        /// lookup result is treated as no job. Errors are logged and rethrown.
        /// </summary>
        public void Add_Vollmeldung(string sHotelId, string sSystem)
        {
            Functions _Functions = new Functions();
            SqlFunctions _SqlFunctions = new SqlFunctions();

            try
            {
                if (sHotelId != null)
                {
                    DataTable dtVollmeldung = _SqlFunctions.Get_DataFromDatabase("select * from JOBS where ART='VOLLMELDUNG' and SYSTEM='" + sSystem.ToUpper().Replace("'", "''") + "' and HOTEL_ID='" + _Functions.Check_Eingaben(sHotelId, true, -1) + "'");
                    if (dtVollmeldung == null || dtVollmeldung.Rows.Count == 0)
                    {
                        string sSQL = "insert JOBS (ART, SYSTEM, HOTEL_ID) values ('VOLLMELDUNG', '" + sSystem.ToUpper().Replace("'", "''") + "', '" + _Functions.Check_Eingaben(sHotelId, true, -1) + "')";

                        _SqlFunctions.Save_DataToDatabase(sSQL, false);
                    }
                }
            }
            catch (Exception exc)
            {
                _Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, exc.Message, exc.StackTrace);
                throw;
            }
        }

        #endregion
    }
    #endregion
}
