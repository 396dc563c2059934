/*
 * Loads and saves the receiving-side settings of one hotel's channel interface, stored as
 * SCHNITTSTELLE_SPIDER rows with TYP 'E'. Get_Spider reads that row, or builds defaults with a
 * fresh Id, and then fills in mappings and held-back availability keyed by that Id.
 * InsertOrUpdateData writes the object back, updating or inserting depending on whether a row
 * exists, and then saves mappings and held-back availability under the same Id. Add_Vollmeldung
 * queues a full-report job for a hotel, and Save_Schnellzugriff records a quick-access entry.
 * Every method logs errors through Functions; afterwards some rethrow, some swallow the error and
 * one returns false.
 */
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using System.Reflection;
using IxneDex.BusinessLayer.Admin;
using IxneDex.BusinessLayer.IBE;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager
{
    public class SpiderFunctions
    {
        /// <summary>
        /// Datum, Benutzer im Schnellzugriff speichern
        /// </summary>
        /// <param name="sHotelId">Hotel Home Id</param>
        /// <param name="sUser">Benutzer Id</param>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions CD = new Functions();
            try
            {
                CD.Set_Schnellzugriff(sHotelId, "SpiderE", "Edit", "", "", sUser, "Hotel Spider", "Hotel Spider");
            }
            catch (Exception ex)
            {
                // Logs and swallows the error, so the caller never learns that the quick-access
                // entry failed.
                CD.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin",
                                this.GetType().ToString(),
                                System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        /// <summary>
        /// Returns the stored settings, or defaults when no row exists; sUser is only passed on to
        /// the mapping helpers.
        /// </summary>
        public Spider Get_Spider(string sHotelId, string sUser)
        {
            Functions CD = new Functions();
            SqlFunctions SQL = new SqlFunctions();
            try
            {
                // The lists are created first so the mapping and availability helpers below always
                // receive non-null targets.
                Spider Spidertemp = new Spider
                {
                    L_K = new List<Mapping>(),
                    L_R = new List<Mapping>(),
                    List_Verfuegbarkeiten = new List<Verfuegbarkeit>()
                };
                // Check_Eingaben is applied to the hotel id before it is joined into the query
                // text.
                string sql = "select * from SCHNITTSTELLE_SPIDER where TYP='E' and HOTEL_ID='" + CD.Check_Eingaben(sHotelId) + "'";
                DataTable dta = SQL.Get_DataFromDatabase(sql);
                if (dta.Rows.Count > 0)
                {
                    // Every row writes to the same fields, so if several TYP 'E' rows exist for a
                    // hotel, the last row returned wins.
                    for (int z = 0; z < dta.Rows.Count; z++)
                    {
                        // Check_NullValues takes a type hint for each column; the cast expects a
                        // Guid for ID, and each flag goes through ToString into Convert.ToBoolean,
                        // e.g. "True" becomes true.
                        Spidertemp.Id = (Guid)CD.Check_NullValues(dta.Rows[z]["ID"], "GUID");
                        Spidertemp.sHotelId = CD.Check_NullValues(dta.Rows[z]["HOTEL_ID"], "STRING").ToString();
                        Spidertemp.bAktiv = Convert.ToBoolean(CD.Check_NullValues(dta.Rows[z]["AKTIV"], "BOOL").ToString());
                        Spidertemp.sHotelIdSpider = CD.Check_NullValues(dta.Rows[z]["HOTELID_SPIDER"], "STRING").ToString();
                        Spidertemp.sHotelname = CD.Check_NullValues(dta.Rows[z]["HOTELNAME"], "STRING").ToString();
                        Spidertemp.sRequestorId = CD.Check_NullValues(dta.Rows[z]["REQUESTOR_ID"], "STRING").ToString();
                        Spidertemp.sMessagePasswort = CD.Check_NullValues(dta.Rows[z]["MESSAGE_PASSWORD"], "STRING").ToString();
                        Spidertemp.bPreise = Convert.ToBoolean(CD.Check_NullValues(dta.Rows[z]["PREISE"], "BOOL").ToString());
                        Spidertemp.bVerfuegbarkeiten = Convert.ToBoolean(CD.Check_NullValues(dta.Rows[z]["VERFUEGBARKEITEN"], "BOOL").ToString());
                        Spidertemp.bMindestaufenthalt = Convert.ToBoolean(CD.Check_NullValues(dta.Rows[z]["MINDESTAUFENTHALT"], "BOOL").ToString());
                        Spidertemp.bAbreise = Convert.ToBoolean(CD.Check_NullValues(dta.Rows[z]["ABREISE"], "BOOL").ToString());
                        Spidertemp.bAnreise = Convert.ToBoolean(CD.Check_NullValues(dta.Rows[z]["ANREISE"], "BOOL").ToString());
                        Spidertemp.bReservierungen = Convert.ToBoolean(CD.Check_NullValues(dta.Rows[z]["RESERVIERUNGEN"], "BOOL").ToString());
                        // The column holds the integer value of the enum, as InsertOrUpdateData
                        // writes it.
                        Spidertemp.enumPreisart = (EnumPreisart)CD.Check_NullValues(dta.Rows[z]["PREISART_AUFPREIS"], "INT");
                        Spidertemp.dAufpreis = Convert.ToDouble(CD.Check_NullValues(dta.Rows[z]["AUFPREIS"], "DOUBLE").ToString());

                    }
                }
                else
                {
                    // With no row yet, a new Id is generated so that mappings and held-back
                    // availability can be keyed to it before the first save; InsertOrUpdateData
                    // later inserts the row with this same Id.
                    Spidertemp.Id = Guid.NewGuid();
                    Spidertemp.sHotelId = sHotelId;
                    Spidertemp.bAktiv = false;
                    Spidertemp.sHotelIdSpider = "";
                    Spidertemp.sHotelname = "";
                    Spidertemp.sRequestorId = "";
                    Spidertemp.sMessagePasswort = "";
                    // New connections start inactive but with every data kind switched on, a
                    // Betrag surcharge type and a surcharge of zero.
                    Spidertemp.bPreise = true;
                    Spidertemp.bVerfuegbarkeiten = true;
                    Spidertemp.bMindestaufenthalt = true;
                    Spidertemp.bAbreise = true;
                    Spidertemp.bAnreise = true;
                    Spidertemp.bReservierungen = true;
                    Spidertemp.enumPreisart = EnumPreisart.Betrag;
                    Spidertemp.dAufpreis = 0;


                }

                MappingFunctions MF = new MappingFunctions();
                // Mappings are selected by hotel, the system tag "SPIDER" and the settings Id, so
                // a different Id selects a different set.
                List<Mapping> Liste_Mappings = MF.Get_MappingListe(sHotelId, "SPIDER", Spidertemp.Id.ToString());
                // Each helper returns the updated object, which is reassigned before the next
                // call; categories are filled before category rates, and both use the same mapping
                // list.
                Spidertemp = CD.Get_MappingKategorie(Spidertemp, Liste_Mappings, MF, sHotelId, sUser, "SPIDER");
                Spidertemp = CD.Get_MappingKategorieRaten(Spidertemp, Liste_Mappings, MF, sHotelId, sUser, "SPIDER");
                Spidertemp = CD.Get_ZurueckgehalteneVerfuegbarkeiten(Spidertemp, sHotelId, "SPIDER", Spidertemp.Id.ToString());

                return Spidertemp;
            }
            catch (Exception ex)
            {
                CD.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin",
                                          this.GetType().ToString(),
                                          System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrows after logging, unlike Save_Schnellzugriff, so the caller sees the
                // failure.
                throw;
            }

        }

        /// <summary>
        /// Returns true only when no step failed; a null argument does nothing and also returns
        /// true, because the flag stays false.
        /// </summary>
        public bool InsertOrUpdateData(BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Spider Spider_Temp, string sUser)
        {
            Functions CD = new Functions();
            SqlFunctions SQL = new SqlFunctions();
            // Failures are collected in this flag instead of ending the method, so later steps
            // still run after an earlier one fails.
            bool sfehlerAufgetreten = false;
            try
            {
                if (Spider_Temp != null)
                {
                    MappingFunctions MF = new MappingFunctions();
                    // A row is found by hotel and TYP 'E', but the update below targets it by Id,
                    // so the object's Id must match the stored row.
                    DataTable dta = SQL.Get_DataFromDatabase("select * from SCHNITTSTELLE_SPIDER where TYP='E' and HOTEL_ID='" + CD.Check_Eingaben(Spider_Temp.sHotelId) + "'");
                    if (dta != null && dta.Rows.Count > 0)
                    {

                        try
                        {
                            // Flags are written as "True"/"False", the enum as its integer, and
                            // dAufpreis with any comma changed to a dot, e.g. 2,5 under a German
                            // culture becomes '2.5'; the date uses the current culture's format.
                            string update = "update SCHNITTSTELLE_SPIDER set AKTIV='" + Spider_Temp.bAktiv.ToString() + "', " +
                                                          "HOTELID_SPIDER='" + CD.Check_Eingaben(Spider_Temp.sHotelIdSpider).Trim() + "', " +
                                                             "HOTELNAME='" + CD.Check_Eingaben(Spider_Temp.sHotelname).Trim() + "', " +
                                                            "REQUESTOR_ID='" + CD.Check_Eingaben(Spider_Temp.sRequestorId).Trim() + "', " +                                                          
                                                            "MESSAGE_PASSWORD='" + CD.Check_Eingaben(Spider_Temp.sMessagePasswort).Trim() + "', " +
                                                            "PREISE='" + Spider_Temp.bPreise.ToString() + "', " +
                                                            "VERFUEGBARKEITEN='" + Spider_Temp.bVerfuegbarkeiten.ToString() + "', " +
                                                            "MINDESTAUFENTHALT='" + Spider_Temp.bMindestaufenthalt.ToString() + "', " +
                                                            "ANREISE='" + Spider_Temp.bAnreise.ToString() + "', " +
                                                            "ABREISE='" + Spider_Temp.bAbreise.ToString() + "', " +
                                                            "RESERVIERUNGEN='" + Spider_Temp.bReservierungen.ToString() + "', " +
                                                            "PREISART_AUFPREIS='" + ((int)Spider_Temp.enumPreisart).ToString() + "', " +
                                                            "AUFPREIS='" + Spider_Temp.dAufpreis.ToString().Replace(",", ".") + "', " +
                                                            "GEAENDERT_VON='" + CD.Check_Eingaben(sUser) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + Spider_Temp.Id.ToString() + "'";
                            SQL.Save_DataToDatabase(update);
                        }
                        catch (Exception ex)
                        {
                            CD.Write_ProtokollFehler(Spider_Temp.sHotelId, "IxneDex.BusinessLayer/Admin",
                                                         this.GetType().ToString(),
                                                         System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                            sfehlerAufgetreten = true;
                        }
                        // The change is logged as BEARBEITEN with the serialized object, even when
                        // the update threw.
                        CD.Write_ProtokollDaten(new XmlSerializer(typeof(Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Spider)), Spider_Temp, "BEARBEITEN", "Schnittstelle_Spider", sUser, Spider_Temp.sHotelId, Spider_Temp.Id.ToString());
                    }
                    else
                    {
                        try
                        {
                            // Uses the same value formats as the update, with TYP fixed to 'E' so
                            // that Get_Spider finds the row; the Id comes from the object.
                            string insert = "insert SCHNITTSTELLE_SPIDER (ID, HOTEL_ID, AKTIV, HOTELID_SPIDER, HOTELNAME, REQUESTOR_ID, MESSAGE_PASSWORD, TYP, PREISE, VERFUEGBARKEITEN, MINDESTAUFENTHALT, ANREISE, ABREISE, RESERVIERUNGEN, PREISART_AUFPREIS, AUFPREIS, GEAENDERT_VON, GEAENDERT_DATUM) values ('" + Spider_Temp.Id.ToString() + "', '" + CD.Check_Eingaben(Spider_Temp.sHotelId) + "', '" + Spider_Temp.bAktiv.ToString() + "', '" + CD.Check_Eingaben(Spider_Temp.sHotelIdSpider).Trim() + "', '" + CD.Check_Eingaben(Spider_Temp.sHotelname).Trim() + "', '" + CD.Check_Eingaben(Spider_Temp.sRequestorId).Trim() + "', '" + CD.Check_Eingaben(Spider_Temp.sMessagePasswort).Trim() + "', 'E', '" + Spider_Temp.bPreise.ToString() + "', '" + Spider_Temp.bVerfuegbarkeiten.ToString() + "', '" +  Spider_Temp.bMindestaufenthalt.ToString() + "', '" + Spider_Temp.bAnreise.ToString() + "', '" +  Spider_Temp.bAbreise.ToString() + "', '" + Spider_Temp.bReservierungen.ToString() + "', '" +  ((int)Spider_Temp.enumPreisart).ToString() + "', '" + Spider_Temp.dAufpreis.ToString().Replace(",", ".") + "', '" + CD.Check_Eingaben(sUser) + "', '" + DateTime.Now.ToString() + "')";
                            SQL.Save_DataToDatabase(insert);
                        }
                        catch (Exception ex)
                        {
                            CD.Write_ProtokollFehler(Spider_Temp.sHotelId, "IxneDex.BusinessLayer/Admin",
                                                        this.GetType().ToString(),
                                                        System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                            sfehlerAufgetreten = true;
                        }
                        // Logged as ERSTELLEN, whatever the outcome of the insert.
                        CD.Write_ProtokollDaten(new XmlSerializer(typeof(Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Spider)), Spider_Temp, "ERSTELLEN", "Schnittstelle_Spider", sUser, Spider_Temp.sHotelId, Spider_Temp.Id.ToString());
                    }
                    // Mappings and held-back availability are saved after either branch, keyed by
                    // the object's Id; a false result from either marks the whole call as failed.
                    if (!MF.Update_Mapping(Spider_Temp, "SPIDER", sUser))
                    {
                        sfehlerAufgetreten = true;
                    }
                    if (!CD.Save_ZurueckgehalteneVerfuegbarkeiten(Spider_Temp, Spider_Temp.sHotelId, "SPIDER", sUser, Spider_Temp.Id.ToString()))
                    {
                        sfehlerAufgetreten = true;
                    }

                }
                return sfehlerAufgetreten ? false : true;
            }
            catch (Exception ex)
            {
                // Any other exception is logged and reported as false instead of being rethrown.
                CD.Write_ProtokollFehler(Spider_Temp.sHotelId, "IxneDex.BusinessLayer/Admin",
                                          this.GetType().ToString(),
                                          System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Legt für das Hotel einen Job für eine Vollmeldung an die Spider Schnittstelle an, sofern noch keiner vorhanden ist.
        /// </summary>
        /// <param name="sHotelId"></param>
        public void Add_Vollmeldung(string sHotelId)
        {
            Functions CD = new Functions();
            SqlFunctions SQL = new SqlFunctions();
            try
            {
                // A null hotel id creates no job.
                if (sHotelId != null)
                {
                    var sqlAbfrage = "select * from JOBS where ART='VOLLMELDUNG' and SYSTEM='SPIDER' and HOTEL_ID='" + CD.Check_Eingaben(sHotelId) + "'";
                    DataTable dta = SQL.Get_DataFromDatabase(sqlAbfrage);
                    // An existing job of this kind for the hotel prevents a second insert here; a
                    // null result counts as no job.
                    if (dta == null || dta.Rows.Count == 0)
                    {
                        string insert = "insert JOBS (ART, SYSTEM, HOTEL_ID) values ('VOLLMELDUNG', 'SPIDER', '" + CD.Check_Eingaben(sHotelId) + "')";
                        SQL.Save_DataToDatabase(insert);
                    }
                }
            }
            catch (Exception ex)
            {
                CD.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin",
                                  this.GetType().ToString(),
                                  System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Logged, then rethrown to the caller.
                throw;
            }
        }
    }
}
