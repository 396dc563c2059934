/*
 * Reads and writes one hotel's row of type 'E' in SCHNITTSTELLE_VIATO, together with its mappings
 * and withheld availabilities, and queues a VOLLMELDUNG job for that hotel. Get_Viato turns the
 * row into a Viato object, or builds defaults with a fresh Guid when no row exists, and then adds
 * the mapping and withheld-availability data keyed by that Id. InsertOrUpdateData looks up the row
 * by hotel, updates it by Id or inserts it, and then saves the mappings and withheld
 * availabilities. Failures inside InsertOrUpdateData are logged and turned into a false result
 * instead of being thrown. The class has no fields, and every method creates its own helper
 * objects on each call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;

using IxneDex.Database;
using IxneDex.Translation.Admin;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager {
    /// <summary>
    /// Kapselt alle ViatoFunktionen.
    /// </summary>
    public class ViatoFunctions {
        /// <summary>
        /// Konstruktor.
        /// </summary>
        public ViatoFunctions() { }

        /// <summary>
        /// Speichert den Zugriff als Schnellzugriff 
        /// </summary>
        /// <param name="sHotelId">die Hotel-ID</param>
        /// <param name="sUser">die User-ID</param>
        public void Save_Schnellzugriff(string sHotelId, string sUser) {
            // The helper is created outside the try so the catch block can use it for logging.
            // Errors are logged and swallowed, so the caller never sees that recording the quick
            // access failed.
            Functions _Functions_BL = new Functions();

            try {
                // Only the hotel and the user vary here; all the other arguments are constants.
                _Functions_BL.Set_Schnellzugriff(sHotelId, "ViatoE", "Edit", "", "", sUser, "Viato", "Viato");
            }
            catch (Exception ex) {
                _Functions_BL.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Holt die Viato-Daten.
        /// </summary>
        /// <param name="sHotelId">die Hotel-ID</param>
        /// <param name="sUser">die User-ID</param>
        /// <returns>die Viato-Daten</returns>
        public Viato Get_Viato(string sHotelId, string sUser) {
            Functions _Functions_BL = new Functions();
            // Both helpers are created before the try so the catch can still log through
            // _Functions_BL.
            SqlFunctions _SqlFunctions = new SqlFunctions();

            try {
                Viato _Viato = new Viato();
                // Both lists are set up before the load, so the object never carries null lists,
                // whether or not a row is found.
                _Viato.L_K = new List<Mapping>();
                _Viato.List_Verfuegbarkeiten = new List<Verfuegbarkeit>();

                // The hotel is taken only after passing through Check_Eingaben, and TYP='E' limits
                // the result to rows of that type.
                string sql = "select * from SCHNITTSTELLE_VIATO where TYP='E' and HOTEL_ID='" + _Functions_BL.Check_Eingaben(sHotelId, true, -1) + "'";

                DataTable dt_Temp = _SqlFunctions.Get_DataFromDatabase(sql);

                if (dt_Temp.Rows.Count > 0) {
                    // If several rows match, each pass overwrites the same fields, so the values
                    // of the last row returned are the ones kept.
                    for (int i = 0; i < dt_Temp.Rows.Count; i++) {
                        // Check_NullValues gets a type tag for each column; the bool and double
                        // columns then go through ToString and Convert, so a stored bit becomes
                        // "True" or "False" and then a bool.
                        _Viato.Id = (Guid)(_Functions_BL.Check_NullValues(dt_Temp.Rows[i]["ID"], "GUID"));
                        _Viato.sHotelId = _Functions_BL.Check_NullValues(dt_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        _Viato.bAktiv = Convert.ToBoolean(_Functions_BL.Check_NullValues(dt_Temp.Rows[i]["AKTIV"], "BOOL").ToString());
                        _Viato.sHotelIdViato = _Functions_BL.Check_NullValues(dt_Temp.Rows[i]["HOTELID_VIATO"], "STRING").ToString();
                        _Viato.sRequestorId = _Functions_BL.Check_NullValues(dt_Temp.Rows[i]["CHANNELMANAGER_ID"], "STRING").ToString();
                        _Viato.bPreise = Convert.ToBoolean(_Functions_BL.Check_NullValues(dt_Temp.Rows[i]["PREISE"], "BOOL").ToString());
                        _Viato.bVerfuegbarkeiten = Convert.ToBoolean(_Functions_BL.Check_NullValues(dt_Temp.Rows[i]["VERFUEGBARKEITEN"], "BOOL").ToString());
                        _Viato.bMindestaufenthalt = Convert.ToBoolean(_Functions_BL.Check_NullValues(dt_Temp.Rows[i]["MINDESTAUFENTHALT"], "BOOL").ToString());
                        _Viato.bAbreise = Convert.ToBoolean(_Functions_BL.Check_NullValues(dt_Temp.Rows[i]["ABREISE"], "BOOL").ToString());
                        _Viato.bAnreise = Convert.ToBoolean(_Functions_BL.Check_NullValues(dt_Temp.Rows[i]["ANREISE"], "BOOL").ToString());
                        _Viato.bReservierungen = Convert.ToBoolean(_Functions_BL.Check_NullValues(dt_Temp.Rows[i]["RESERVIERUNGEN"], "BOOL").ToString());
                        // The stored integer is cast straight to EnumPreisart; a number with no
                        // matching enum member still casts without error.
                        _Viato.enumPreisart = (EnumPreisart)_Functions_BL.Check_NullValues(dt_Temp.Rows[i]["PREISART_AUFPREIS"], "INT");
                        _Viato.dAufpreis = Convert.ToDouble(_Functions_BL.Check_NullValues(dt_Temp.Rows[i]["AUFPREIS"], "DOUBLE").ToString());
                    }
                }
                else {
                    // Defaults for a hotel with no row: a new Guid that is not stored until
                    // InsertOrUpdateData inserts an object carrying it, the record inactive, every
                    // transfer switch on, and a surcharge of 0 as Betrag.
                    _Viato.Id = Guid.NewGuid();
                    _Viato.sHotelId = sHotelId;
                    _Viato.bAktiv = false;
                    _Viato.sHotelIdViato = "";
                    _Viato.sRequestorId = "";
                    _Viato.bPreise = true;
                    _Viato.bVerfuegbarkeiten = true;
                    _Viato.bMindestaufenthalt = true;
                    _Viato.bAbreise = true;
                    _Viato.bAnreise = true;
                    _Viato.bReservierungen = true;
                    _Viato.enumPreisart = EnumPreisart.Betrag;
                    _Viato.dAufpreis = 0;
                }

                // Laden der Mappingwerte
                MappingFunctions _MappingFunctions = new MappingFunctions();

                // Mappings are looked up by the system key "VIATO" and by the Id, whether that Id
                // came from the database or was just generated.
                List<Mapping> _L_ExternMappings = _MappingFunctions.Get_MappingListe(sHotelId, "VIATO", _Viato.Id.ToString());

                // Both helpers return the object and replace _Viato, so the withheld
                // availabilities are added to the object that already carries the mapping
                // categories.
                _Viato = _Functions_BL.Get_MappingKategorie(_Viato, _L_ExternMappings, _MappingFunctions, sHotelId, sUser, "VIATO");
                _Viato = _Functions_BL.Get_ZurueckgehalteneVerfuegbarkeiten(_Viato, sHotelId, "VIATO", _Viato.Id.ToString());

                return _Viato;
            }
            catch (Exception ex) {
                // The error is logged and then rethrown, so callers of Get_Viato still receive the
                // exception.
                _Functions_BL.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Speichert den Viato-Datensatz.
        /// </summary>
        /// <param name="Viato_Temp">die Viato-Daten</param>
        /// <param name="sUser">die User-ID</param>
        /// <returns>gibt true bei Erfolg, ansonsten false zurück</returns>
        public bool InsertOrUpdateData(Viato Viato_Temp, string sUser) {
            Functions _Functions_BL = new Functions();
            SqlFunctions _SqlFunctions = new SqlFunctions();
            // Collects failures of the single steps so that later steps still run and the method
            // reports false at the end.
            bool bError_Temp;

            try {
                bError_Temp = false;

                // A null argument skips all work and leaves the flag false, so the method then
                // returns true.
                if (Viato_Temp != null) {
                    MappingFunctions _MappingFunctions = new MappingFunctions();

                    // Existence is checked by hotel and TYP='E', but the update below matches the
                    // row by ID, so the object's Id must be the stored one.
                    string _sql_Temp = "select * from SCHNITTSTELLE_VIATO where TYP='E' and HOTEL_ID='" + _Functions_BL.Check_Eingaben(Viato_Temp.sHotelId, true, -1) + "'";
                    DataTable _dt_Temp = _SqlFunctions.Get_DataFromDatabase(_sql_Temp);

                    if (_dt_Temp != null && _dt_Temp.Rows.Count > 0) {
                        // Datensatz gefunden                        
                        try {
                            // Bools are written as their text "True"/"False", the enum as its
                            // integer, and the surcharge with any comma replaced by a point, e.g.
                            // 12,5 becomes "12.5". DateTime.Now is written in the current
                            // culture's format.
                            string _sql_Temp1 = "update SCHNITTSTELLE_VIATO set AKTIV='" + Viato_Temp.bAktiv + "', HOTELID_VIATO='" + _Functions_BL.Check_Eingaben(Viato_Temp.sHotelIdViato, true, -1).Trim() + "', " +
                                                    "CHANNELMANAGER_ID='" + _Functions_BL.Check_Eingaben(Viato_Temp.sRequestorId, true, -1).Trim() + "', PREISE='" + Viato_Temp.bPreise + "', VERFUEGBARKEITEN='" + Viato_Temp.bVerfuegbarkeiten + "', " +
                                                    "MINDESTAUFENTHALT='" + Viato_Temp.bMindestaufenthalt + "', ANREISE='" + Viato_Temp.bAnreise + "', ABREISE='" + Viato_Temp.bAbreise + "', RESERVIERUNGEN='" + Viato_Temp.bReservierungen + "', " +
                                                    "PREISART_AUFPREIS='" + Convert.ToInt32(Viato_Temp.enumPreisart) + "', AUFPREIS='" + Viato_Temp.dAufpreis.ToString().Replace(",", ".") + "', GEAENDERT_VON='" + _Functions_BL.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now + "' " +
                                               "where ID='" + Viato_Temp.Id + "'";

                            _SqlFunctions.Save_DataToDatabase(_sql_Temp1, false);
                        }
                        catch (Exception ex) {
                            // The failure is logged and flagged, not rethrown, so the log entry
                            // and the mapping saves below still run.
                            _Functions_BL.Write_ProtokollFehler(Viato_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                            bError_Temp = true;
                        }

                        // The serialized object is logged as BEARBEITEN even when the update above
                        // failed.
                        _Functions_BL.Write_ProtokollDaten(new XmlSerializer(typeof(Viato)), Viato_Temp, "BEARBEITEN", "Schnittstelle_Viato", sUser, Viato_Temp.sHotelId, Viato_Temp.Id.ToString(), "");
                    }
                    else {
                        // Datensatz noch nicht vorhanden
                        try {
                            // TYP is set to 'E' explicitly so that the new row is found by the
                            // selects in Get_Viato and in this method.
                            string _sql_Temp1 = "insert SCHNITTSTELLE_VIATO (ID, HOTEL_ID, AKTIV, HOTELID_VIATO, CHANNELMANAGER_ID, TYP, PREISE, VERFUEGBARKEITEN, MINDESTAUFENTHALT, ANREISE, ABREISE, RESERVIERUNGEN, PREISART_AUFPREIS, AUFPREIS, GEAENDERT_VON, GEAENDERT_DATUM) " +
                                                          "values ('" + Viato_Temp.Id + "', '" + _Functions_BL.Check_Eingaben(Viato_Temp.sHotelId, true, -1) + "', '" + Viato_Temp.bAktiv + "', '" + _Functions_BL.Check_Eingaben(Viato_Temp.sHotelIdViato, true, -1).Trim() + "', " +
                                                                 "'" + _Functions_BL.Check_Eingaben(Viato_Temp.sRequestorId, true, -1).Trim() + "', 'E', '" + Viato_Temp.bPreise + "', '" + Viato_Temp.bVerfuegbarkeiten + "', '" + Viato_Temp.bMindestaufenthalt + "', " +
                                                                 "'" + Viato_Temp.bAnreise + "', '" + Viato_Temp.bAbreise + "', '" + Viato_Temp.bReservierungen + "', '" + Convert.ToInt32(Viato_Temp.enumPreisart) + "', '" + Viato_Temp.dAufpreis.ToString().Replace(",", ".") + "', " +
                                                                 "'" + _Functions_BL.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now + "')";

                            _SqlFunctions.Save_DataToDatabase(_sql_Temp1, false);
                        }
                        catch (Exception ex) {
                            // As in the update branch, the failure is logged and flagged, not
                            // rethrown, so the log entry and the mapping saves below still run.
                            _Functions_BL.Write_ProtokollFehler(Viato_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                            bError_Temp = true;
                        }

                        // The serialized object is logged as ERSTELLEN, again regardless of
                        // whether the insert succeeded.
                        _Functions_BL.Write_ProtokollDaten(new XmlSerializer(typeof(Viato)), Viato_Temp, "ERSTELLEN", "Schnittstelle_Viato", sUser, Viato_Temp.sHotelId, Viato_Temp.Id.ToString(), "");
                    }

                    // Mapping-Einträge updaten
                    if (!_MappingFunctions.Update_Mapping(Viato_Temp, "VIATO", sUser)) {
                        bError_Temp = true;
                    }

                    // Zurückgehaltene Verfügbarkeiten speichern
                    if (!_Functions_BL.Save_ZurueckgehalteneVerfuegbarkeiten(Viato_Temp, Viato_Temp.sHotelId, "VIATO", sUser, Viato_Temp.Id.ToString())) {
                        bError_Temp = true;
                    }
                }

                // True only when no step set the flag.
                if (bError_Temp)
                    return false;
                else
                    return true;
            }
            catch (Exception ex) {
                // Unexpected errors are logged and turned into false rather than rethrown, unlike
                // in Get_Viato and Add_Vollmeldung.
                _Functions_BL.Write_ProtokollFehler(Viato_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Fügt den Job zum Ausführen der Vollmeldung hinzu.
        /// </summary>
        /// <param name="sHotelId">Die Hotel-ID</param>
        public void Add_Vollmeldung(string sHotelId) {
            // A null hotel does nothing. Otherwise a VOLLMELDUNG job for VIATO is inserted only
            // when none exists yet for that hotel, so calls made one after another leave a single
            // job.
            Functions _Functions_BL = new Functions();
            SqlFunctions _SqlFunctions = new SqlFunctions();
            
            try {
                if (sHotelId != null) {
                    string sql = "select * from JOBS where ART='VOLLMELDUNG' and SYSTEM='VIATO' and HOTEL_ID='" + _Functions_BL.Check_Eingaben(sHotelId, true, -1) + "'";

                    DataTable dt_Temp = _SqlFunctions.Get_DataFromDatabase(sql);
                    
                    // A null result table is treated like an empty one, and the job is inserted in
                    // both cases.
                    if ((dt_Temp == null) || (dt_Temp.Rows.Count == 0)) {
                        // Vollmeldung noch nicht vorhanden, hinzufügen
                        string _sql_Temp = "insert JOBS (ART, SYSTEM, HOTEL_ID) values ('VOLLMELDUNG', 'VIATO', '" + _Functions_BL.Check_Eingaben(sHotelId, true, -1) + "')";

                        _SqlFunctions.Save_DataToDatabase(_sql_Temp, false);
                    }
                }
            }
            catch (Exception ex) {
                // The error is logged and then rethrown, so the caller sees that the job could not
                // be checked or added.
                _Functions_BL.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
