/*
 * Loads, saves and queues jobs for a hotel's settings of the Hotelpartner receiving channel
 * manager interface, kept in SCHNITTSTELLE_HOTELPARTNER rows with TYP 'E'. Get_Hotelpartner reads
 * the hotel's row, or builds defaults with a fresh Guid, and then adds mapping and held-back
 * availability data through Functions and MappingFunctions. InsertOrUpdateData looks the hotel up
 * again to choose between update and insert, writes a data log entry, then saves mappings and
 * held-back availabilities, and reports whether every step succeeded. Add_Vollmeldung queues one
 * VOLLMELDUNG job for HOTELPARTNER unless one is already present. Each method creates its own
 * helper instances and logs exceptions through Write_ProtokollFehler, but the methods differ in
 * whether they then swallow, rethrow or return false.
 */
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager
{
    /// <summary>
    /// Holds no fields, so every call works only with the helper instances it creates itself and
    /// calls do not depend on each other.
    /// </summary>
    public class HotelpartnerFunctions
    {
        /// <summary>
        /// Function um den ChannelManager Hotelpartner als schnellzugriff zu verwenden.
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sUser"></param>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions CaesarFunctions = new Functions();

            try
            {
                CaesarFunctions.Set_Schnellzugriff(sHotelId, "HotelpartnerE", "Edit", "", "", sUser, "Hotelpartner", "Hotelpartner");
            }
            catch (Exception ex)
            {
                // The exception is logged but not rethrown, so the caller gets no sign that the
                // quick-access entry was not stored.
                CaesarFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Holt den ChannelManager Hotelpartner aus der Datenbank
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sUser"></param>
        /// <returns></returns>
        public Hotelpartner Get_Hotelpartner(string sHotelId, string sUser)
        {
            Functions CaesarFunctions = new Functions();
            SqlFunctions DB = new SqlFunctions();

            try
            {
                // Both lists are set to empty, non-null lists before any loading, so the mapping
                // and availability helpers below receive a ready object even when no row exists.
                Hotelpartner Hotelpartner_Temp = new Hotelpartner();
                Hotelpartner_Temp.L_K = new List<Mapping>();
                Hotelpartner_Temp.List_Verfuegbarkeiten = new List<Verfuegbarkeit>();

                #region Data - Hotelpartner Allgemein

                // Only TYP 'E' rows for this hotel are read, the same filter InsertOrUpdateData
                // uses to decide between update and insert.
                string sSQL = "select * from SCHNITTSTELLE_HOTELPARTNER where TYP='E' and HOTEL_ID='" + CaesarFunctions.Check_Eingaben(sHotelId, true, -1) + "'";
                DataTable DT = DB.Get_DataFromDatabase(sSQL);

                if (DT.Rows.Count > 0)
                {
                    #region Tabelle
                    // If several rows match, each pass overwrites every field, so the values of
                    // the last row returned win.
                    for (int i = 0; i < DT.Rows.Count; i++)
                    {
                        Hotelpartner_Temp.Id = (Guid)CaesarFunctions.Check_NullValues(DT.Rows[i]["ID"], "GUID");
                        Hotelpartner_Temp.sHotelId = CaesarFunctions.Check_NullValues(DT.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Flags go through ToString and Convert.ToBoolean, so the value from
                        // Check_NullValues must render as "True" or "False"; any other text
                        // throws, and the exception is logged and rethrown below.
                        Hotelpartner_Temp.bAktiv = Convert.ToBoolean(CaesarFunctions.Check_NullValues(DT.Rows[i]["AKTIV"], "BOOL").ToString());
                        Hotelpartner_Temp.sHotelIdHotelpartner = CaesarFunctions.Check_NullValues(DT.Rows[i]["HOTELID_HOTELPARTNER"], "STRING").ToString();
                        Hotelpartner_Temp.sMessagePasswort = CaesarFunctions.Check_NullValues(DT.Rows[i]["MESSAGE_PASSWORD"], "STRING").ToString();
                        Hotelpartner_Temp.bPreise = Convert.ToBoolean(CaesarFunctions.Check_NullValues(DT.Rows[i]["PREISE"], "BOOL").ToString());
                        Hotelpartner_Temp.bVerfuegbarkeiten = Convert.ToBoolean(CaesarFunctions.Check_NullValues(DT.Rows[i]["VERFUEGBARKEITEN"], "BOOL").ToString());
                        Hotelpartner_Temp.bMindestaufenthalt = Convert.ToBoolean(CaesarFunctions.Check_NullValues(DT.Rows[i]["MINDESTAUFENTHALT"], "BOOL").ToString());
                        Hotelpartner_Temp.bAbreise = Convert.ToBoolean(CaesarFunctions.Check_NullValues(DT.Rows[i]["ABREISE"], "BOOL").ToString());
                        Hotelpartner_Temp.bAnreise = Convert.ToBoolean(CaesarFunctions.Check_NullValues(DT.Rows[i]["ANREISE"], "BOOL").ToString());
                        Hotelpartner_Temp.bReservierungen = Convert.ToBoolean(CaesarFunctions.Check_NullValues(DT.Rows[i]["RESERVIERUNGEN"], "BOOL").ToString());
                        // PREISART_AUFPREIS holds the enum's integer value, matching the (int)
                        // cast that InsertOrUpdateData writes.
                        Hotelpartner_Temp.enumPreisart = (EnumPreisart)CaesarFunctions.Check_NullValues(DT.Rows[i]["PREISART_AUFPREIS"], "INT");
                        Hotelpartner_Temp.dAufpreis = Convert.ToDouble(CaesarFunctions.Check_NullValues(DT.Rows[i]["AUFPREIS"], "DOUBLE").ToString());
                    }
                    #endregion
                }
                else
                {
                    // Without a stored row a new Guid is generated but not persisted here, so
                    // repeated calls for an unconfigured hotel return different Ids until
                    // InsertOrUpdateData inserts one.
                    Hotelpartner_Temp.Id = Guid.NewGuid();
                    Hotelpartner_Temp.sHotelId = sHotelId;
                    Hotelpartner_Temp.bAktiv = false;
                    Hotelpartner_Temp.sHotelIdHotelpartner = "";
                    Hotelpartner_Temp.sMessagePasswort = "";
                    // Defaults: interface inactive, every data type enabled, and a surcharge of
                    // type Betrag with value 0.
                    Hotelpartner_Temp.bPreise = true;
                    Hotelpartner_Temp.bVerfuegbarkeiten = true;
                    Hotelpartner_Temp.bMindestaufenthalt = true;
                    Hotelpartner_Temp.bAbreise = true;
                    Hotelpartner_Temp.bAnreise = true;
                    Hotelpartner_Temp.bReservierungen = true;
                    Hotelpartner_Temp.enumPreisart = EnumPreisart.Betrag;
                    Hotelpartner_Temp.dAufpreis = 0;
                }
                #endregion

                #region Data - Hotelpartner
                MappingFunctions Mapping_Functions = new MappingFunctions();
                // Mappings are looked up by the settings Id, so this must run after Id has been
                // set by either branch above.
                List<Mapping> L_Mapping_Hotelpartner = Mapping_Functions.Get_MappingListe(sHotelId, "HOTELPARTNER", Hotelpartner_Temp.Id.ToString());
                // The helper returns the object, which is assigned back so its changes are kept.
                Hotelpartner_Temp = CaesarFunctions.Get_MappingKategorie(Hotelpartner_Temp, L_Mapping_Hotelpartner, Mapping_Functions, sHotelId, sUser, "HOTELPARTNER");
                #endregion

                #region Get_ZurückgehalteneVerfügbarkeiten

                //Zurückgehaltene Verfügbarkeiten
                Hotelpartner_Temp = CaesarFunctions.Get_ZurueckgehalteneVerfuegbarkeiten(Hotelpartner_Temp, sHotelId, "Hotelpartner", Hotelpartner_Temp.Id.ToString());
                #endregion

                return Hotelpartner_Temp;
            }
            catch (Exception ex)
            {
                CaesarFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrown after logging, so callers see the failure instead of getting a partial
                // object.
                throw;
            }
        }

        /// <summary>
        /// FNC-Schnittstelle 'Hotelpartner' Einstellungen werden geändert oder neu in die DB gespeichert
        /// </summary>
        /// <param name="Hotelpartner_Temp"></param>
        /// <returns></returns>
        public bool InsertOrUpdateData(Hotelpartner Hotelpartner_Temp, string sUser)
        {
            Functions CaesarFunctions = new Functions();
            SqlFunctions SqlFunctions = new SqlFunctions();

            try
            {
                // Failures are collected in this flag rather than returned early, so the later
                // save steps still run after one of them fails.
                bool bFehler = false;

                //Speichern der Einträge im Channelmanager
                if (Hotelpartner_Temp != null)
                {
                    MappingFunctions MappingFunctions_Temp = new MappingFunctions();

                    // Existence is decided by hotel ID, but the update below targets the row by
                    // Id, so the object should carry the Id read by Get_Hotelpartner.
                    DataTable DT = SqlFunctions.Get_DataFromDatabase("select * from SCHNITTSTELLE_HOTELPARTNER where TYP='E' and HOTEL_ID='" + CaesarFunctions.Check_Eingaben(Hotelpartner_Temp.sHotelId, true, -1) + "'");
                    // A null result is treated like a missing row and leads to an insert.
                    if (DT != null && DT.Rows.Count > 0)
                    {
                        #region Update

                        try
                        {
                            // Flags are written as True/False text, the enum as its int value, and
                            // the surcharge with ',' replaced by '.', so 2,5 under a German
                            // culture is stored as 2.5; GEAENDERT_DATUM is DateTime.Now in the
                            // current culture's format.
                            string sSQL = "update SCHNITTSTELLE_HOTELPARTNER" +
                                          " set AKTIV='" + Hotelpartner_Temp.bAktiv + "', HOTELID_HOTELPARTNER='" + CaesarFunctions.Check_Eingaben(Hotelpartner_Temp.sHotelIdHotelpartner, true, -1).Trim() + "', MESSAGE_PASSWORD='" + CaesarFunctions.Check_Eingaben(Hotelpartner_Temp.sMessagePasswort, true, -1).Trim() + "', PREISE='" + Hotelpartner_Temp.bPreise + "', VERFUEGBARKEITEN='" + Hotelpartner_Temp.bVerfuegbarkeiten + "', MINDESTAUFENTHALT='" + Hotelpartner_Temp.bMindestaufenthalt + "', ANREISE='" + Hotelpartner_Temp.bAnreise + "', ABREISE='" + Hotelpartner_Temp.bAbreise + "', RESERVIERUNGEN='" + Hotelpartner_Temp.bReservierungen + "', PREISART_AUFPREIS='" + (int)Hotelpartner_Temp.enumPreisart + "', AUFPREIS='" + Hotelpartner_Temp.dAufpreis.ToString().Replace(",", ".") + "', GEAENDERT_VON='" + CaesarFunctions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now + "' where ID='" + Hotelpartner_Temp.Id + "'";
                            SqlFunctions.Save_DataToDatabase(sSQL, false);
                        }
                        catch (Exception ex)
                        {
                            CaesarFunctions.Write_ProtokollFehler(Hotelpartner_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                            // The failure is flagged, but the data log entry below is still
                            // written.
                            bFehler = true;
                        }

                        XmlSerializer XML_Serializer = new XmlSerializer(typeof(Hotelpartner));
                        // Logs the serialized object as "BEARBEITEN" whether or not the update
                        // succeeded.
                        CaesarFunctions.Write_ProtokollDaten(XML_Serializer, Hotelpartner_Temp, "BEARBEITEN", "Schnittstelle_Hotelpartner", sUser, Hotelpartner_Temp.sHotelId, Hotelpartner_Temp.Id.ToString(), "");
                        #endregion
                    }
                    else
                    {
                        #region Insert

                        try
                        {
                            // TYP 'E' is written explicitly so that later lookups with the same
                            // filter find this row, and the object's Id becomes the row's ID for
                            // later updates.
                            string sSQL = "insert SCHNITTSTELLE_HOTELPARTNER (ID, HOTEL_ID, AKTIV, HOTELID_HOTELPARTNER, MESSAGE_PASSWORD, TYP, PREISE, VERFUEGBARKEITEN, MINDESTAUFENTHALT, ANREISE, ABREISE, RESERVIERUNGEN, PREISART_AUFPREIS, AUFPREIS, GEAENDERT_VON, GEAENDERT_DATUM) " +
                                          "values ('" + Hotelpartner_Temp.Id + "', '" + CaesarFunctions.Check_Eingaben(Hotelpartner_Temp.sHotelId, true, -1) + "', '" + Hotelpartner_Temp.bAktiv + "', '" + CaesarFunctions.Check_Eingaben(Hotelpartner_Temp.sHotelIdHotelpartner, true, -1).Trim() + "', '" + CaesarFunctions.Check_Eingaben(Hotelpartner_Temp.sMessagePasswort, true, -1).Trim() + "', 'E', '" + Hotelpartner_Temp.bPreise + "', '" + Hotelpartner_Temp.bVerfuegbarkeiten + "', '" + Hotelpartner_Temp.bMindestaufenthalt + "', '" + Hotelpartner_Temp.bAnreise + "', '" + Hotelpartner_Temp.bAbreise + "', '" + Hotelpartner_Temp.bReservierungen + "', '" + (int)Hotelpartner_Temp.enumPreisart + "', '" + Hotelpartner_Temp.dAufpreis.ToString().Replace(",", ".") + "', '" + CaesarFunctions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now + "')";
                            SqlFunctions.Save_DataToDatabase(sSQL, false);
                        }
                        catch (Exception ex)
                        {
                            CaesarFunctions.Write_ProtokollFehler(Hotelpartner_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                            bFehler = true;
                        }

                        XmlSerializer XML_Serializer = new XmlSerializer(typeof(Hotelpartner));
                        // Logged as "ERSTELLEN", again regardless of whether the insert succeeded.
                        CaesarFunctions.Write_ProtokollDaten(XML_Serializer, Hotelpartner_Temp, "ERSTELLEN", "Schnittstelle_Hotelpartner", sUser, Hotelpartner_Temp.sHotelId, Hotelpartner_Temp.Id.ToString(), "");
                        #endregion
                    }

                    #region Update - Mapping Hotelpartner
                    // In both branches, mappings and held-back availabilities are saved after the
                    // settings row; a false result from either only sets the flag and does not
                    // stop the other.
                    if (!MappingFunctions_Temp.Update_Mapping(Hotelpartner_Temp, "Hotelpartner", sUser))
                    {
                        bFehler = true;
                    }
                    #endregion

                    #region Update - Zurückgehaltene Verfügbarkeiten
                    if (!CaesarFunctions.Save_ZurueckgehalteneVerfuegbarkeiten(Hotelpartner_Temp, Hotelpartner_Temp.sHotelId, "HOTELPARTNER", sUser, Hotelpartner_Temp.Id.ToString()))
                    {
                        bFehler = true;
                    }
                    #endregion
                }

                // True only if no step flagged an error; a null argument skips all work and also
                // yields true.
                return !bFehler;
            }
            catch (Exception ex)
            {
                // Exceptions outside the inner try blocks, such as from the lookup query or the
                // log write, are logged and reported as false instead of being thrown.
                CaesarFunctions.Write_ProtokollFehler(Hotelpartner_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Rückmeldung dass die Zimmer, Raten und Verfügbarkeiten geändert wurden ( Raten, Verfügbarkeiten, Zimmer) 
        /// </summary>
        /// <param name="sHotelId"></param>
        public void Add_Vollmeldung(string sHotelId)
        {
            Functions CaesarFunctions = new Functions();
            SqlFunctions DB = new SqlFunctions();

            try
            {
                // A null hotel ID queues nothing and raises no error.
                if (sHotelId != null)
                {
                    //prüfung, dass Vollmeldung nicht doppelt vorkommt
                    DataTable DT = DB.Get_DataFromDatabase("select * from JOBS where ART='VOLLMELDUNG' and SYSTEM='HOTELPARTNER' and HOTEL_ID='" + CaesarFunctions.Check_Eingaben(sHotelId, true, -1) + "'");
                    // Prevents duplicates: a second call while a VOLLMELDUNG job for this hotel
                    // and system still exists inserts nothing, leaving one row.
                    if (DT == null || DT.Rows.Count == 0)
                    {
                        // Only ART, SYSTEM and HOTEL_ID are given values by this insert.
                        string sSQL = "insert JOBS (ART, SYSTEM, HOTEL_ID) values ('VOLLMELDUNG', 'HOTELPARTNER', '" + CaesarFunctions.Check_Eingaben(sHotelId, true, -1) + "')";
                        DB.Save_DataToDatabase(sSQL, false);
                    }
                }
            }
            catch (Exception ex)
            {
                CaesarFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrown after logging, so callers learn that the job may not have been queued.
                throw;
            }
        }
    }
}
