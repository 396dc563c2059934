/*
 * Reads and writes the per-hotel settings of the Cultuzz interface, which are kept in table
 * SCHNITTSTELLE_CULTUZZ, always for rows with TYP 'E'. Get_Cultuzz loads that row, or builds
 * defaults with a fresh Id when there is none. It then attaches category mappings and held-back
 * availabilities keyed by that Id. InsertOrUpdateData writes the object back as an update or an
 * insert, logs the change, and saves mappings and held-back availabilities under the same Id.
 * Save_Schnellzugriff registers a quick-access entry, and Add_Vollmeldung queues a full-report job
 * only when none is listed for the hotel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager
{
    public class CultuzzFunctions
    {
        #region Funktionen

        /// <summary>
        /// Speichert einen Schnellzugriff
        /// </summary>
        /// <param name="sHotelId">Die zu verwendende Hotel Id</param>
        /// <param name="sUser">Der aktuelle Benutzer</param>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            // Every method creates its own helper instances, so no state is shared between calls.
            Functions fClassFunctions = new Functions();

            try
            {
                // The fixed values 'CultuzzE', 'Edit' and 'Cultuzz' and the two empty strings are
                // passed as they are; Set_Schnellzugriff decides what they mean.
                fClassFunctions.Set_Schnellzugriff(sHotelId, "CultuzzE", "Edit", "", "", sUser, "Cultuzz", "Cultuzz");
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed here, so the caller gets no sign that saving
                // the quick access failed.
                fClassFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Gibt die Einstellungen für das Cultuzz zurück
        /// </summary>
        /// <param name="sHotelId">Die zu verwendende Hotel Id</param>
        /// <param name="sUser">Der aktuelle Benutzer</param>
        /// <returns>Gibt ein Objekt von Cultuzz zurück</returns>
        public Cultuzz Get_Cultuzz(string sHotelId, string sUser)
        {
            Functions fClassFunctions = new Functions();
            IxneDex.Database.SqlFunctions fClassSql = new Database.SqlFunctions();

            try
            {
                // Both lists start empty, so the object never carries null lists into the mapping
                // and availability helpers further down.
                Cultuzz Cultuzz_Temp = new Cultuzz() { L_K = new List<Mapping>(), List_Verfuegbarkeiten = new List<Verfuegbarkeit>() };

                // Only rows of type 'E' for this hotel are read, which is the same filter used by
                // InsertOrUpdateData.
                string sSqlString = @"select * from SCHNITTSTELLE_CULTUZZ where TYP='E' and HOTEL_ID='" + fClassFunctions.Check_Eingaben(sHotelId, true) + "'";

                DataTable dtTable = fClassSql.Get_DataFromDatabase(sSqlString);

                if (dtTable.Rows.Count > 0)
                {
                    // Every row overwrites the same object, so if a hotel has several type 'E'
                    // rows, the values of the last row read win.
                    for (int Counter = 0; Counter < dtTable.Rows.Count; Counter++)
                    {
                        // Check_NullValues receives a type tag with each column, and its result is
                        // cast or converted to the property's type.
                        Cultuzz_Temp.Id = (Guid)fClassFunctions.Check_NullValues(dtTable.Rows[Counter]["ID"], "GUID");

                        Cultuzz_Temp.sHotelId = fClassFunctions.Check_NullValues(dtTable.Rows[Counter]["HOTEL_ID"], "STRING").ToString();
                        // Each flag is turned into text and parsed back by Convert.ToBoolean,
                        // which accepts the strings 'True' and 'False'.
                        Cultuzz_Temp.bAktiv = Convert.ToBoolean(fClassFunctions.Check_NullValues(dtTable.Rows[Counter]["AKTIV"], "BOOL").ToString());
                        Cultuzz_Temp.sHotelIdCultuzz = fClassFunctions.Check_NullValues(dtTable.Rows[Counter]["HOTELID_CULTUZZ"], "STRING").ToString();
                        Cultuzz_Temp.bPreise = Convert.ToBoolean(fClassFunctions.Check_NullValues(dtTable.Rows[Counter]["PREISE"], "BOOL").ToString());
                        Cultuzz_Temp.bVerfuegbarkeiten = Convert.ToBoolean(fClassFunctions.Check_NullValues(dtTable.Rows[Counter]["VERFUEGBARKEITEN"], "BOOL").ToString());
                        Cultuzz_Temp.bMindestaufenthalt = Convert.ToBoolean(fClassFunctions.Check_NullValues(dtTable.Rows[Counter]["MINDESTAUFENTHALT"], "BOOL").ToString());
                        Cultuzz_Temp.bAbreise = Convert.ToBoolean(fClassFunctions.Check_NullValues(dtTable.Rows[Counter]["ABREISE"], "BOOL").ToString());
                        Cultuzz_Temp.bAnreise = Convert.ToBoolean(fClassFunctions.Check_NullValues(dtTable.Rows[Counter]["ANREISE"], "BOOL").ToString());
                        Cultuzz_Temp.bReservierungen = Convert.ToBoolean(fClassFunctions.Check_NullValues(dtTable.Rows[Counter]["RESERVIERUNGEN"], "BOOL").ToString());
                        // The stored integer is cast straight to EnumPreisart, so the numbers in
                        // the database must match the enum values.
                        Cultuzz_Temp.enumPreisart = (EnumPreisart)fClassFunctions.Check_NullValues(dtTable.Rows[Counter]["PREISART_AUFPREIS"], "INT");
                        // The number is formatted as text and parsed again with the current
                        // culture.
                        Cultuzz_Temp.dAufpreis = Convert.ToDouble(fClassFunctions.Check_NullValues(dtTable.Rows[Counter]["AUFPREIS"], "DOUBLE").ToString());
                    }
                }
                else
                {
                    // When no row is stored, the defaults are a new Guid, an inactive interface,
                    // every transfer switch on, and a surcharge of 0 as an amount. Nothing is
                    // written here; a later InsertOrUpdateData inserts the row under this Id.
                    Cultuzz_Temp.Id = Guid.NewGuid();
                    Cultuzz_Temp.sHotelId = sHotelId;
                    Cultuzz_Temp.bAktiv = false;
                    Cultuzz_Temp.sHotelIdCultuzz = "";
                    Cultuzz_Temp.bPreise = true;
                    Cultuzz_Temp.bVerfuegbarkeiten = true;
                    Cultuzz_Temp.bMindestaufenthalt = true;
                    Cultuzz_Temp.bAbreise = true;
                    Cultuzz_Temp.bAnreise = true;
                    Cultuzz_Temp.bReservierungen = true;
                    Cultuzz_Temp.enumPreisart = EnumPreisart.Betrag;
                    Cultuzz_Temp.dAufpreis = 0;
                }

                MappingFunctions mappingFunctions = new MappingFunctions();
                // Mappings are looked up by the system name and the settings Id, so the Id must
                // already be final at this point.
                var mappingList = mappingFunctions.Get_MappingListe(sHotelId, "CULTUZZ", Cultuzz_Temp.Id.ToString());

                // Both helpers return the object, and the result is assigned back each time.
                Cultuzz_Temp = fClassFunctions.Get_MappingKategorie(Cultuzz_Temp, mappingList, mappingFunctions, sHotelId, sUser, "CULTUZZ");
                Cultuzz_Temp = fClassFunctions.Get_ZurueckgehalteneVerfuegbarkeiten(Cultuzz_Temp, sHotelId, "CULTUZZ", Cultuzz_Temp.Id.ToString());

                return Cultuzz_Temp;
            }
            catch (Exception ex)
            {
                fClassFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The error is logged and then rethrown, so callers must handle the exception.
                throw;
            }
        }

        /// <summary>
        /// Führt Update an den Einstellungenen für die Cultuzz Schnittstelle durch
        /// </summary>
        /// <param name="Cultuzz_Temp">Ein Objekt Cultuzz mit den neuen Einstellungen</param>
        /// <param name="sUser">Der aktuelle Benutzer</param>
        /// <returns>Gibt True/False zurück</returns>
        public bool InsertOrUpdateData(Cultuzz Cultuzz_Temp, string sUser)
        {
            Functions fClassFunctions = new Functions();
            IxneDex.Database.SqlFunctions fClassSql = new Database.SqlFunctions();
            // This flag collects partial failures. The method keeps going after one step fails so
            // that the remaining steps still run. A null argument skips every step and leaves the
            // flag false, so the method returns true.
            Boolean bError = false;
            try
            {
                if (Cultuzz_Temp != null)
                {
                    MappingFunctions mappingFunctions = new MappingFunctions();

                    // Whether a type 'E' row exists for the hotel decides between update and
                    // insert.
                    string sSqlString = @"select * from SCHNITTSTELLE_CULTUZZ where TYP='E' and HOTEL_ID='" + fClassFunctions.Check_Eingaben(Cultuzz_Temp.sHotelId, true) + "'";

                    DataTable dtTable = fClassSql.Get_DataFromDatabase(sSqlString);

                    if (dtTable != null && dtTable.Rows.Count > 0)
                    {
                        try
                        {
                            // The row is matched by the object's Id, not by the hotel id used in
                            // the check above. Flags are written as 'True' or 'False', the enum as
                            // its integer, and the surcharge with commas replaced by dots, so 12,5
                            // under a German culture becomes '12.5'. The timestamp uses the
                            // current culture's format.
                            sSqlString = @"update SCHNITTSTELLE_CULTUZZ set 
                                                AKTIV='" + Cultuzz_Temp.bAktiv.ToString() + @"',
                                                HOTELID_CULTUZZ='" + fClassFunctions.Check_Eingaben(Cultuzz_Temp.sHotelIdCultuzz, true).Trim() + @"',
                                                PREISE='" + Cultuzz_Temp.bPreise.ToString() + @"',
                                                VERFUEGBARKEITEN='" + Cultuzz_Temp.bVerfuegbarkeiten.ToString() + @"',
                                                MINDESTAUFENTHALT='" + Cultuzz_Temp.bMindestaufenthalt.ToString() + @"',
                                                ANREISE='" + Cultuzz_Temp.bAnreise.ToString() + @"',
                                                ABREISE='" + Cultuzz_Temp.bAbreise.ToString() + @"',
                                                RESERVIERUNGEN='" + Cultuzz_Temp.bReservierungen.ToString() + @"',
                                                PREISART_AUFPREIS='" + ((int)Cultuzz_Temp.enumPreisart).ToString() + @"',
                                                AUFPREIS='" + Cultuzz_Temp.dAufpreis.ToString().Replace(",", ".") + @"',
                                                GEAENDERT_VON='" + fClassFunctions.Check_Eingaben(sUser, true) + @"',
                                                GEAENDERT_DATUM='" + DateTime.Now.ToString() + @"'
                                            where ID='" + Cultuzz_Temp.Id + @"'";

                            fClassSql.Save_DataToDatabase(sSqlString, false);
                        }
                        catch (Exception ex)
                        {
                            // The failure is logged and marked, and the method carries on, so the
                            // change log, mappings and availabilities are still processed.
                            fClassFunctions.Write_ProtokollFehler(Cultuzz_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                            bError = true;
                        }

                        // This runs after the try/catch, so the change log entry is written even
                        // when the update failed.
                        fClassFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Cultuzz)), Cultuzz_Temp, "BEARBEITEN", "Schnittstelle_Cultuzz", sUser, Cultuzz_Temp.sHotelId, Cultuzz_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        try
                        {
                            // TYP is fixed to 'E', so Get_Cultuzz finds the inserted row again,
                            // and the Id from the object becomes the key for the mappings saved
                            // below.
                            sSqlString = @"insert SCHNITTSTELLE_CULTUZZ (ID, HOTEL_ID, AKTIV, HOTELID_CULTUZZ, TYP, PREISE, VERFUEGBARKEITEN, MINDESTAUFENTHALT, ANREISE, ABREISE, RESERVIERUNGEN, PREISART_AUFPREIS, AUFPREIS, GEAENDERT_VON, GEAENDERT_DATUM) 
                                                 values 
                                                (
                                                    '" + Cultuzz_Temp.Id.ToString() + @"', 
                                                    '" + fClassFunctions.Check_Eingaben(Cultuzz_Temp.sHotelId, true) + @"', 
                                                    '" + Cultuzz_Temp.bAktiv.ToString() + @"', 
                                                    '" + fClassFunctions.Check_Eingaben(Cultuzz_Temp.sHotelIdCultuzz, true).Trim() + @"', 
                                                    'E', 
                                                    '" + Cultuzz_Temp.bPreise.ToString() + @"', 
                                                    '" + Cultuzz_Temp.bVerfuegbarkeiten.ToString() + @"', 
                                                    '" + Cultuzz_Temp.bMindestaufenthalt.ToString() + @"', 
                                                    '" + Cultuzz_Temp.bAnreise.ToString() + @"', 
                                                    '" + Cultuzz_Temp.bAbreise.ToString() + @"', 
                                                    '" + Cultuzz_Temp.bReservierungen.ToString() + @"', 
                                                    '" + ((int)Cultuzz_Temp.enumPreisart).ToString() + @"', 
                                                    '" + Cultuzz_Temp.dAufpreis.ToString().Replace(",", ".") + @"', 
                                                    '" + fClassFunctions.Check_Eingaben(sUser, true) + @"', 
                                                    '" + DateTime.Now.ToString() + @"'
                                                )";

                            fClassSql.Save_DataToDatabase(sSqlString, false);
                        }
                        catch (Exception ex)
                        {
                            fClassFunctions.Write_ProtokollFehler(Cultuzz_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                            bError = true;
                        }

                        // As in the update branch, the change is logged whether or not the insert
                        // succeeded.
                        fClassFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Cultuzz)), Cultuzz_Temp, "ERSTELLEN", "Schnittstelle_Cultuzz", sUser, Cultuzz_Temp.sHotelId, Cultuzz_Temp.Id.ToString(), "");
                    }

                    // Mappings are saved after the settings in both branches, under the same
                    // system name and object.
                    if (!mappingFunctions.Update_Mapping(Cultuzz_Temp, "CULTUZZ", sUser))
                        bError = true;

                    // Held-back availabilities are stored under the settings Id as text, the same
                    // key Get_Cultuzz uses to read them.
                    if (!fClassFunctions.Save_ZurueckgehalteneVerfuegbarkeiten(Cultuzz_Temp, Cultuzz_Temp.sHotelId, "CULTUZZ", sUser, Cultuzz_Temp.Id.ToString()))
                        bError = true;
                }

                if (bError)
                    return false;
                else
                    return true;
            }
            catch (Exception ex)
            {
                // Unexpected exceptions are logged and not rethrown; the method then falls through
                // to return false.
                fClassFunctions.Write_ProtokollFehler(Cultuzz_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// Legt einen Job für eine Vollmeldung an, sofern noch keiner vorhanden ist
        /// </summary>
        /// <param name="sHotelId">Die zu verwendende Hotel Id</param>
        public void Add_Vollmeldung(string sHotelId)
        {
            Functions fClassFunctions = new Functions();
            IxneDex.Database.SqlFunctions fClassSql = new Database.SqlFunctions();

            try
            {
                // A null hotel id does nothing and raises no error.
                if (sHotelId != null)
                {
                    // Looks for an existing full-report job for this hotel so that a second one is
                    // not queued.
                    string sSqlString = @"select * from JOBS where ART='VOLLMELDUNG' and SYSTEM='CULTUZZ' and HOTEL_ID='" + fClassFunctions.Check_Eingaben(sHotelId, true) + "'";
                    DataTable dtTable = fClassSql.Get_DataFromDatabase(sSqlString);

                    if (dtTable == null || dtTable.Rows.Count == 0)
                    {
                        // Only ART, SYSTEM and HOTEL_ID are written; every other column of JOBS
                        // takes whatever the database supplies.
                        sSqlString = @"insert JOBS (ART, SYSTEM, HOTEL_ID) values ('VOLLMELDUNG', 'CULTUZZ', '" + fClassFunctions.Check_Eingaben(sHotelId, true) + "')";
                        fClassSql.Save_DataToDatabase(sSqlString, false);
                    }
                }
            }
            catch (Exception ex)
            {
                fClassFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The error is logged and rethrown to the caller.
                throw;
            }
        }
        #endregion
    }
}
