/*
 * Loads and saves one hotel's HotelNetSolutions connection settings through the
 * SCHNITTSTELLE_HOTELNETSOLUTIONS table, using only rows with TYP='E', and queues jobs in the JOBS
 * table. Get_HotelNetSolutions reads the row, or builds defaults with a new Id, then attaches
 * category mappings and held-back availabilities keyed by that Id. InsertOrUpdateData takes such
 * an object back, updates or inserts the row, and then saves the mappings and availabilities under
 * the same Id. SQL statements are built as text, and their string parameters and properties go
 * through Check_Eingaben first. Save_Schnellzugriff logs errors and swallows them, while the other
 * methods log errors and rethrow them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Data;
using System.Xml.Serialization;
using IxneDex.Database;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager
{
    public class HotelNetSolutionsFunctions
    {
        /// <summary>
        /// Passes the fixed identifiers "HotelNetSolutionsE", "Edit" and "HotelNetSolutions" to
        /// Set_Schnellzugriff for this hotel and user. Any exception is logged and swallowed, so
        /// the caller learns nothing of a failure.
        /// </summary>
        public void Save_Schnellzugriff(String sHotelId, String sUser)
        {
            Functions functions = new Functions();

            try
            {
                functions.Set_Schnellzugriff(sHotelId, "HotelNetSolutionsE", "Edit", "", "", sUser, "HotelNetSolutions", "HotelNetSolutions"); 
            }
            catch (Exception e)
            {
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }
        }

        /// <summary>
        /// Returns the settings for a hotel, or an unsaved default object when no row exists. In
        /// both cases mappings and held-back availabilities are attached afterwards.
        /// </summary>
        public HotelNetSolutions Get_HotelNetSolutions(string sHotelId, String sUser)
        {
            Functions functions = new Functions();
            SqlFunctions SqlFunctions = new SqlFunctions();

            try
            {
                // Both lists start empty rather than null.
                HotelNetSolutions oHotelNetSolutions = new HotelNetSolutions()
                {
                    L_K = new List<Mapping>(),
                    List_Verfuegbarkeiten = new List<Verfuegbarkeit>()
                };

                String sSql = "select * from SCHNITTSTELLE_HOTELNETSOLUTIONS where TYP='E' and HOTEL_ID='" + functions.Check_Eingaben(sHotelId,true,-1) + "'";
                DataTable DataTable_HotelNetSolutions = SqlFunctions.Get_DataFromDatabase(sSql);
                if(DataTable_HotelNetSolutions.Rows.Count > 0)
                {
                    for(int i = 0; i < DataTable_HotelNetSolutions.Rows.Count; i++)
                    {
                        // Each column goes through Check_NullValues with a type name. Booleans and
                        // the surcharge are parsed back from the string form of the returned
                        // value, so a stored "True" becomes true.
                        oHotelNetSolutions.Id = (Guid)functions.Check_NullValues(DataTable_HotelNetSolutions.Rows[i]["ID"], "GUID");
                        oHotelNetSolutions.sHotelId = functions.Check_NullValues(DataTable_HotelNetSolutions.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        oHotelNetSolutions.bAktiv = Convert.ToBoolean(functions.Check_NullValues(DataTable_HotelNetSolutions.Rows[i]["AKTIV"], "BOOL").ToString());
                        oHotelNetSolutions.sHotelIdHotelNetSolutions = functions.Check_NullValues(DataTable_HotelNetSolutions.Rows[i]["HOTELID_HOTELNETSOLUTIONS"], "STRING").ToString();
                        oHotelNetSolutions.sMessagePasswort = functions.Check_NullValues(DataTable_HotelNetSolutions.Rows[i]["MESSAGE_PASSWORD"], "STRING").ToString();
                        oHotelNetSolutions.bPreise = Convert.ToBoolean(functions.Check_NullValues(DataTable_HotelNetSolutions.Rows[i]["PREISE"], "BOOL").ToString());
                        oHotelNetSolutions.bVerfuegbarkeiten = Convert.ToBoolean(functions.Check_NullValues(DataTable_HotelNetSolutions.Rows[i]["VERFUEGBARKEITEN"], "BOOL").ToString());
                        oHotelNetSolutions.bMindestaufenthalt = Convert.ToBoolean(functions.Check_NullValues(DataTable_HotelNetSolutions.Rows[i]["MINDESTAUFENTHALT"], "BOOL").ToString());
                        oHotelNetSolutions.bAbreise = Convert.ToBoolean(functions.Check_NullValues(DataTable_HotelNetSolutions.Rows[i]["ABREISE"], "BOOL").ToString());
                        oHotelNetSolutions.bAnreise = Convert.ToBoolean(functions.Check_NullValues(DataTable_HotelNetSolutions.Rows[i]["ANREISE"], "BOOL").ToString());
                        oHotelNetSolutions.bReservierungen = Convert.ToBoolean(functions.Check_NullValues(DataTable_HotelNetSolutions.Rows[i]["RESERVIERUNGEN"], "BOOL").ToString());
                        // Cast back to EnumPreisart, the reverse of the (int) cast used when
                        // saving.
                        oHotelNetSolutions.enumPreisart = (EnumPreisart)functions.Check_NullValues(DataTable_HotelNetSolutions.Rows[i]["PREISART_AUFPREIS"], "INT");
                        oHotelNetSolutions.dAufpreis = Convert.ToDouble(functions.Check_NullValues(DataTable_HotelNetSolutions.Rows[i]["AUFPREIS"], "DOUBLE").ToString());
                    }
                }
                else
                {
                    // No row exists yet, so a fresh Guid is made here. It becomes the row's ID
                    // when InsertOrUpdateData later inserts this object.
                    oHotelNetSolutions.Id = Guid.NewGuid();
                    oHotelNetSolutions.sHotelId = sHotelId;
                    // Defaults: interface off, empty credentials, every data flag on, surcharge
                    // type Betrag with amount 0.
                    oHotelNetSolutions.bAktiv = false;
                    oHotelNetSolutions.sHotelIdHotelNetSolutions = "";
                    oHotelNetSolutions.sMessagePasswort = "";
                    oHotelNetSolutions.bPreise = true;
                    oHotelNetSolutions.bVerfuegbarkeiten = true;
                    oHotelNetSolutions.bMindestaufenthalt = true;
                    oHotelNetSolutions.bAbreise = true;
                    oHotelNetSolutions.bAnreise = true;
                    oHotelNetSolutions.bReservierungen = true;
                    oHotelNetSolutions.enumPreisart = EnumPreisart.Betrag;
                    oHotelNetSolutions.dAufpreis = 0;
                }


                MappingFunctions MappingFunctions = new MappingFunctions();
                // Mappings are looked up by hotel, the system key "HOTELNETSOLUTIONS" and this
                // object's Id, so the Id must be set before this call.
                List<Mapping> List_Mapping = MappingFunctions.Get_MappingListe(sHotelId, "HOTELNETSOLUTIONS", oHotelNetSolutions.Id.ToString());

                // The method carries on with the object that Get_MappingKategorie returns,
                // replacing the local reference.
                oHotelNetSolutions = functions.Get_MappingKategorie(oHotelNetSolutions, List_Mapping, MappingFunctions, sHotelId, sUser, "HOTELNETSOLUTIONS");

                // Held-back availabilities are added the same way, under the same system key and
                // Id.
                oHotelNetSolutions = functions.Get_ZurueckgehalteneVerfuegbarkeiten(oHotelNetSolutions, sHotelId, "HOTELNETSOLUTIONS", oHotelNetSolutions.Id.ToString());

                return oHotelNetSolutions;
            }
            catch (Exception e)
            {
                // The failure is logged and then rethrown, so the caller still receives it.
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Saves the settings row, then the mappings, then the held-back availabilities. Returns
        /// false if any step reports a failure and true otherwise; a null argument writes nothing
        /// and returns true.
        /// </summary>
        public Boolean InsertOrUpdateData(HotelNetSolutions HotelNetSolutions_Temp, String sUser)
        {
            Functions functions = new Functions();
            SqlFunctions sqlFunction = new SqlFunctions();
            // Failures from the separate steps are collected here, so one failed step does not
            // stop the ones after it.
            Boolean bError = false;

            try
            {
                if (HotelNetSolutions_Temp != null)
                {
                    MappingFunctions MappingFunctions = new MappingFunctions();

                    // Existence is checked by hotel and TYP='E', but the update below finds the
                    // row by ID. The object's Id must therefore be the one Get_HotelNetSolutions
                    // loaded for this hotel.
                    string query_HotelNetSolutions = "select * from SCHNITTSTELLE_HOTELNETSOLUTIONS where TYP='E' and HOTEL_ID='" + functions.Check_Eingaben(HotelNetSolutions_Temp.sHotelId, true, -1) + "'";
                    DataTable DataTable_HotelNetSolutions = sqlFunction.Get_DataFromDatabase(query_HotelNetSolutions);
                    if (DataTable_HotelNetSolutions != null && DataTable_HotelNetSolutions.Rows.Count > 0)
                    {
                        try
                        {
                            // Booleans are concatenated through bool.ToString, giving "True" or
                            // "False". The surcharge has commas turned into dots, so 12,5 under a
                            // comma-decimal culture is written as 12.5. GEAENDERT_DATUM receives
                            // DateTime.Now formatted in the current culture.
                            string query_update = "update SCHNITTSTELLE_HOTELNETSOLUTIONS set AKTIV='" + HotelNetSolutions_Temp.bAktiv
                                                + "', HOTELID_HOTELNETSOLUTIONS='" + functions.Check_Eingaben(HotelNetSolutions_Temp.sHotelIdHotelNetSolutions,true,-1).Trim()
                                                + "', MESSAGE_PASSWORD='" + functions.Check_Eingaben(HotelNetSolutions_Temp.sMessagePasswort, true, -1).Trim()
                                                + "', PREISE='" + HotelNetSolutions_Temp.bPreise
                                                + "', VERFUEGBARKEITEN='" + HotelNetSolutions_Temp.bVerfuegbarkeiten
                                                + "', MINDESTAUFENTHALT='" + HotelNetSolutions_Temp.bMindestaufenthalt
                                                + "', ANREISE='" + HotelNetSolutions_Temp.bAnreise
                                                + "', ABREISE='" + HotelNetSolutions_Temp.bAbreise
                                                + "', RESERVIERUNGEN='" + HotelNetSolutions_Temp.bReservierungen
                                                + "', PREISART_AUFPREIS='" + (int)HotelNetSolutions_Temp.enumPreisart
                                                + "', AUFPREIS='" + HotelNetSolutions_Temp.dAufpreis.ToString().Replace(",", ".")
                                                + "', GEAENDERT_VON='" + functions.Check_Eingaben(sUser, true, -1)
                                                + "', GEAENDERT_DATUM='" + DateTime.Now
                                                + "' where ID='" + HotelNetSolutions_Temp.Id + "'";

                            sqlFunction.Save_DataToDatabase(query_update, false);
                        }
                        catch (Exception e)
                        {
                            // A failed update is logged and flagged, but the change log and the
                            // mapping and availability saves below still run.
                            functions.Write_ProtokollFehler(HotelNetSolutions_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                            bError = true;
                        }

                        // The whole submitted object is serialized with XmlSerializer into the
                        // change log as BEARBEITEN, even when the update above failed.
                        functions.Write_ProtokollDaten(new XmlSerializer(typeof(HotelNetSolutions)), HotelNetSolutions_Temp, "BEARBEITEN", "Schnittstelle_HotelNetSolutions", sUser, HotelNetSolutions_Temp.sHotelId, HotelNetSolutions_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        try
                        {
                            // The insert stores the object's Id and sets TYP to 'E', which is what
                            // later reads filter on. Values are formatted the same way as in the
                            // update.
                            string query_insert = "insert SCHNITTSTELLE_HOTELNETSOLUTIONS (ID, HOTEL_ID, AKTIV, HOTELID_HOTELNETSOLUTIONS, MESSAGE_PASSWORD, TYP, PREISE, VERFUEGBARKEITEN, MINDESTAUFENTHALT, ANREISE, ABREISE, RESERVIERUNGEN, PREISART_AUFPREIS, AUFPREIS, GEAENDERT_VON, GEAENDERT_DATUM) values ('"
                                                + HotelNetSolutions_Temp.Id.ToString() + "', '"
                                                + functions.Check_Eingaben(HotelNetSolutions_Temp.sHotelId, true, -1) + "', '"
                                                + HotelNetSolutions_Temp.bAktiv + "', '"
                                                + functions.Check_Eingaben(HotelNetSolutions_Temp.sHotelIdHotelNetSolutions, true, -1).Trim() + "', '"
                                                + functions.Check_Eingaben(HotelNetSolutions_Temp.sMessagePasswort, true, -1).Trim() + "', 'E', '"
                                                + HotelNetSolutions_Temp.bPreise + "', '"
                                                + HotelNetSolutions_Temp.bVerfuegbarkeiten + "', '"
                                                + HotelNetSolutions_Temp.bMindestaufenthalt + "', '"
                                                + HotelNetSolutions_Temp.bAnreise + "', '"
                                                + HotelNetSolutions_Temp.bAbreise + "', '"
                                                + HotelNetSolutions_Temp.bReservierungen + "', '"
                                                + (int)HotelNetSolutions_Temp.enumPreisart + "', '"
                                                + HotelNetSolutions_Temp.dAufpreis.ToString().Replace(",", ".") + "', '"
                                                + functions.Check_Eingaben(sUser, true, -1) + "', '"
                                                + DateTime.Now
                                                + "')";

                            sqlFunction.Save_DataToDatabase(query_insert, false);
                        }
                        catch (Exception e)
                        {
                            functions.Write_ProtokollFehler(HotelNetSolutions_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                            bError = true;
                        }

                        // Logged as ERSTELLEN, again regardless of whether the insert succeeded.
                        functions.Write_ProtokollDaten(new XmlSerializer(typeof(HotelNetSolutions)), HotelNetSolutions_Temp, "ERSTELLEN", "Schnittstelle_HotelNetSolutions", sUser, HotelNetSolutions_Temp.sHotelId, HotelNetSolutions_Temp.Id.ToString(), "");
                    }

                    // The mapping and held-back availability saves run after both the insert and
                    // the update branch. If either returns false, the whole method returns false.
                    if (!MappingFunctions.Update_Mapping(HotelNetSolutions_Temp, "HOTELNETSOLUTIONS", sUser))
                    {
                        bError = true;
                    }

                    if (!functions.Save_ZurueckgehalteneVerfuegbarkeiten(HotelNetSolutions_Temp, HotelNetSolutions_Temp.sHotelId, "HOTELNETSOLUTIONS", sUser, HotelNetSolutions_Temp.Id.ToString()))
                    {
                        bError = true;
                    }
                }

                if (bError == true)
                {
                    return false;
                }
                else
                {
                    return true;
                }

            }
            catch (Exception e)
            {
                // Exceptions from the lookup, the change log, or the mapping and availability
                // steps end up here and are rethrown. The inner catches cover only the insert and
                // update statements.
                functions.Write_ProtokollFehler(HotelNetSolutions_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Adds one VOLLMELDUNG job for HOTELNETSOLUTIONS and this hotel to JOBS unless one is
        /// already there, so repeated calls leave at most one such row. A null hotel id does
        /// nothing.
        /// </summary>
        public void Add_Vollmeldung(String sHotelId)
        {
            Functions functions = new Functions();
            SqlFunctions SqlFunctions = new SqlFunctions();

            try
            {
                if(sHotelId is null == false)
                {
                    DataTable DataTable_Jobs = SqlFunctions.Get_DataFromDatabase("select * from JOBS where ART='VOLLMELDUNG' and SYSTEM='HOTELNETSOLUTIONS' and HOTEL_ID='" + functions.Check_Eingaben(sHotelId, true, -1) + "'");
                    // A null result is treated like an empty one, so the job is inserted.
                    if(DataTable_Jobs is null == true || DataTable_Jobs.Rows.Count == 0)
                    {
                        String sInsertQuery = "insert JOBS (ART, SYSTEM, HOTEL_ID) values ('VOLLMELDUNG', 'HOTELNETSOLUTIONS', '" + functions.Check_Eingaben(sHotelId, true, -1) + "')";
                        SqlFunctions.Save_DataToDatabase(sInsertQuery, false);
                    }
                }
            }
            catch (Exception e)
            {
                // Logged and rethrown, so a failed lookup or insert reaches the caller.
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }
    }
}
