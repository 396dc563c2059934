/*
 * Loads and saves the MyHotelShop interface settings of a hotel in the SCHNITTSTELLE_MYHOTELSHOP
 * table, and sets up the hotel's quick-access entry and full-report job. Get_Myhotelshop reads the
 * hotel's row, or builds defaults with a new Id when there is none. It then adds category and rate
 * mappings, and the held-back availabilities. InsertOrUpdateData writes that object back, updating
 * when a row for the hotel exists and inserting otherwise. It then writes an audit entry and saves
 * the held-back availabilities. Every method logs errors through Write_ProtokollFehler:
 * Get_Myhotelshop and Add_Vollmeldung rethrow, Save_Schnellzugriff swallows, and
 * InsertOrUpdateData returns false.
 */
using IxneDex.Database;
using System;
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal
{
    /// <summary>
    /// Zusätzliche Funktionen der Schnittstelle MyHotelShop
    /// </summary>
    public class MyhotelshopFunctions
    {
        /// <summary>
        /// Setzt den Schnellzugriff
        /// </summary>
        /// <param name="sHotelId">Hotel-ID</param>
        /// <param name="sUser">User</param>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions oBasic = new Functions();

            try
            {
                // Registers the quick-access entry under fixed "Myhotelshop"/"Edit" arguments; a
                // failure is only logged, so the caller never sees it.
                oBasic.Set_Schnellzugriff(sHotelId, "Myhotelshop", "Edit", "", "", sUser, "Myhotelshop", "Myhotelshop");
            }
            catch (Exception ex)
            {
                oBasic.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }


        /// <summary>
        /// Holt den MyhotelshopBindings aus der Datenbank
        /// </summary>
        /// <param name="sHotelId">Hotel-ID</param>
        /// <param name="sUser">User</param>
        /// <returns>MyhotelshopBindings</returns>
        public Myhotelshop Get_Myhotelshop(string sHotelId, string sUser)
        {
            Functions oFunctions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();

            try
            {
                Myhotelshop myhotelshopTemp = new Myhotelshop();
                // The list starts non-null in every case, before any database access.
                myhotelshopTemp.List_Verfuegbarkeiten = new List<Verfuegbarkeit>();

                // Hotel id and user are compared trimmed and case-insensitively. For example, " h1
                // " and "H1" are equal, so the mapping lists stay unset and the mapping load below
                // is skipped.
                if (sHotelId.Trim().ToUpper() != sUser.Trim().ToUpper())
                {
                    myhotelshopTemp.L_K = new List<Mapping>();
                    myhotelshopTemp.L_MHS = new List<Mapping>();
                }

                // The hotel id goes through Check_Eingaben before it is joined into the SQL text.
                string sql = "select * from SCHNITTSTELLE_MYHOTELSHOP where HOTEL_ID='" + oFunctions.Check_Eingaben(sHotelId, true) + "'";
                var dt = sqlFunctions.Get_DataFromDatabase(sql);
                if (dt.Rows.Count > 0)
                {
                    // Each matching row overwrites all fields, so with several rows the last one's
                    // values remain.
                    for (int i1 = 0; i1 < dt.Rows.Count; i1++)
                    {
                        myhotelshopTemp.Id = (Guid)oFunctions.Check_NullValues(dt.Rows[i1]["ID"], "GUID");
                        myhotelshopTemp.sHotelId = oFunctions.Check_NullValues(dt.Rows[i1]["HOTEL_ID"], "STRING").ToString();
                        // Check_NullValues is given a type tag. Booleans go through ToString and
                        // back through Convert.ToBoolean, which accepts "True"/"False".
                        myhotelshopTemp.bAktiv = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i1]["AKTIV"], "BOOL").ToString());
                        myhotelshopTemp.sMyHotelShopId = oFunctions.Check_NullValues(dt.Rows[i1]["MYHOTELSHOP_ID"], "STRING").ToString();
                        myhotelshopTemp.sHotelbeschreibung = oFunctions.Check_NullValues(dt.Rows[i1]["HOTELBESCHREIBUNG"], "STRING").ToString();
                        myhotelshopTemp.sRateCodeStandard = oFunctions.Check_NullValues(dt.Rows[i1]["RATECODE_STANDARD"], "STRING").ToString();
                        myhotelshopTemp.bPreise = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i1]["PREISE"], "BOOL").ToString());
                        myhotelshopTemp.bVerfuegbarkeiten = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i1]["VERFUEGBARKEITEN"], "BOOL").ToString());
                        myhotelshopTemp.bMindestaufenthalt = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i1]["MINDESTAUFENTHALT"], "BOOL").ToString());
                        myhotelshopTemp.bAbreise = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i1]["ABREISE"], "BOOL").ToString());
                        myhotelshopTemp.bAnreise = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i1]["ANREISE"], "BOOL").ToString());
                        myhotelshopTemp.enumPreisart = (EnumPreisart)oFunctions.Check_NullValues(dt.Rows[i1]["PREISART_AUFPREIS"], "INT");
                        myhotelshopTemp.dAufpreis = Convert.ToDouble(oFunctions.Check_NullValues(dt.Rows[i1]["AUFPREIS"], "DOUBLE").ToString());
                    }
                }
                else
                {
                    // No stored row: this is a new record with a fresh Id. The interface is
                    // inactive, all data switches are on and the surcharge is 0 as Betrag. Nothing
                    // is written here; InsertOrUpdateData inserts it with this Id.
                    myhotelshopTemp.Id = Guid.NewGuid();
                    myhotelshopTemp.sHotelId = sHotelId;
                    myhotelshopTemp.bAktiv = false;
                    myhotelshopTemp.sMyHotelShopId = "";
                    myhotelshopTemp.sHotelbeschreibung = "";
                    myhotelshopTemp.sRateCodeStandard = "";
                    myhotelshopTemp.bPreise = true;
                    myhotelshopTemp.bVerfuegbarkeiten = true;
                    myhotelshopTemp.bMindestaufenthalt = true;
                    myhotelshopTemp.bAbreise = true;
                    myhotelshopTemp.bAnreise = true;
                    myhotelshopTemp.enumPreisart = EnumPreisart.Betrag;
                    myhotelshopTemp.dAufpreis = 0.0;
                }

                if (sHotelId.Trim().ToUpper() != sUser.Trim().ToUpper())
                {
                    MappingFunctions oMappingFunctions = new MappingFunctions();
                    // The mapping list is keyed by hotel, system name and record Id, so it depends
                    // on the Id set above.
                    var mappingListe = oMappingFunctions.Get_MappingListe(sHotelId, "MYHOTELSHOP", myhotelshopTemp.Id.ToString());
                    // Each helper returns the object it filled, which replaces the local
                    // reference.
                    myhotelshopTemp = oFunctions.Get_MappingKategorie(myhotelshopTemp, mappingListe, oMappingFunctions, sHotelId, sUser, "MYHOTELSHOP");
                    myhotelshopTemp = oFunctions.Get_MappingRatenMyhotelshop(myhotelshopTemp, mappingListe, oMappingFunctions, sHotelId, sUser, "MYHOTELSHOP", true);
                }

                // Held-back availabilities are loaded whatever the user check gave, again keyed by
                // the record Id.
                myhotelshopTemp = oFunctions.Get_ZurueckgehalteneVerfuegbarkeiten(myhotelshopTemp, sHotelId, "MYHOTELSHOP", myhotelshopTemp.Id.ToString());

                return myhotelshopTemp;
            }
            catch (Exception ex)
            {
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The error is logged, then rethrown so the caller still gets the exception.
                throw;
            }
        }


        /// <summary>
        /// Speichert MyhotelshopBindings in der Datenbank
        /// </summary>
        /// <param name="Myhotelshop_Temp">Daten</param>
        /// <param name="sUser">User</param>
        /// <returns>True wenn OK sonst false</returns>
        public bool InsertOrUpdateData(Myhotelshop Myhotelshop_Temp, string sUser)
        {
            Functions oFunctions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();

            try
            {
                // Daten in die Datenbank schreiben
                Boolean bError = false;
                // A null argument skips all work; bError stays false and the method returns true.
                if (Myhotelshop_Temp != null)
                {
                    // Whether a row exists for the hotel id decides between update and insert.
                    var dt = sqlFunctions.Get_DataFromDatabase("select * from SCHNITTSTELLE_MYHOTELSHOP where HOTEL_ID='" + oFunctions.Check_Eingaben(Myhotelshop_Temp.sHotelId, true) + "'");
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        try
                        {
                            // Booleans are joined in their string form ("True"/"False") and the
                            // price type as its int value. In the surcharge, commas become dots,
                            // so 12,5 under a comma-decimal culture is written as 12.5.
                            // DateTime.Now is written in the current culture's format.
                            string sSql = "update SCHNITTSTELLE_MYHOTELSHOP set AKTIV='" + Myhotelshop_Temp.bAktiv + "', MYHOTELSHOP_ID='" + oFunctions.Check_Eingaben(Myhotelshop_Temp.sMyHotelShopId, true).Trim() + "', RATECODE_STANDARD='" + oFunctions.Check_Eingaben(Myhotelshop_Temp.sRateCodeStandard, true).Trim() + "', HOTELBESCHREIBUNG='" + oFunctions.Check_Eingaben(Myhotelshop_Temp.sHotelbeschreibung, true).Trim() + "', PREISE='" + Myhotelshop_Temp.bPreise + "', VERFUEGBARKEITEN='" + Myhotelshop_Temp.bVerfuegbarkeiten + "', MINDESTAUFENTHALT='" + Myhotelshop_Temp.bMindestaufenthalt + "', ANREISE='" + Myhotelshop_Temp.bAnreise + "', ABREISE='" + Myhotelshop_Temp.bAbreise + "', PREISART_AUFPREIS='" + (int)Myhotelshop_Temp.enumPreisart + "', AUFPREIS='" + Myhotelshop_Temp.dAufpreis.ToString().Replace(",", ".") + "', GEAENDERT_VON='" + oFunctions.Check_Eingaben(sUser, true) + "', GEAENDERT_DATUM='" + DateTime.Now + "' where ID='" + Myhotelshop_Temp.Id.ToString() + "'";
                            sqlFunctions.Save_DataToDatabase(sSql);
                        }
                        catch (Exception ex)
                        {
                            // A failed update is logged and flagged. The method goes on to the
                            // audit entry and the held-back availabilities.
                            oFunctions.Write_ProtokollFehler(Myhotelshop_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                            bError = true;
                        }
                        // The object is serialized to XML for the audit log with action
                        // "BEARBEITEN", whatever the update's outcome.
                        oFunctions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(Myhotelshop)), Myhotelshop_Temp, "BEARBEITEN", "Schnittstelle_Myhotelshop", sUser, Myhotelshop_Temp.sHotelId, Myhotelshop_Temp.Id.ToString());
                    }
                    else
                    {
                        try
                        {
                            // The insert uses the object's own Id, for example the Guid.NewGuid
                            // value from Get_Myhotelshop.
                            string sSql = "insert SCHNITTSTELLE_MYHOTELSHOP (ID, HOTEL_ID, AKTIV, HOTELBESCHREIBUNG, MYHOTELSHOP_ID, RATECODE_STANDARD, PREISE, VERFUEGBARKEITEN, MINDESTAUFENTHALT, ANREISE, ABREISE, PREISART_AUFPREIS, AUFPREIS, GEAENDERT_VON, GEAENDERT_DATUM) values ('" + Myhotelshop_Temp.Id.ToString() + "', '" + oFunctions.Check_Eingaben(Myhotelshop_Temp.sHotelId, true) + "', '" + Myhotelshop_Temp.bAktiv + "', '" + oFunctions.Check_Eingaben(Myhotelshop_Temp.sHotelbeschreibung, true).Trim() + "', '" + oFunctions.Check_Eingaben(Myhotelshop_Temp.sMyHotelShopId, true).Trim() + "', '" + oFunctions.Check_Eingaben(Myhotelshop_Temp.sRateCodeStandard, true).Trim() + "', '" + Myhotelshop_Temp.bPreise + "', '" + Myhotelshop_Temp.bVerfuegbarkeiten + "', '" + Myhotelshop_Temp.bMindestaufenthalt + "', '" + Myhotelshop_Temp.bAnreise + "', '" + Myhotelshop_Temp.bAbreise + "', '" + (int)Myhotelshop_Temp.enumPreisart + "', '" + Myhotelshop_Temp.dAufpreis.ToString().Replace(",", ".") + "', '" + oFunctions.Check_Eingaben(sUser, true) + "', '" + DateTime.Now + "')";
                            sqlFunctions.Save_DataToDatabase(sSql);
                        }
                        catch (Exception ex)
                        {
                            oFunctions.Write_ProtokollFehler(Myhotelshop_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                            bError = true;
                        }
                        // Audit entry for the insert, with action "ERSTELLEN".
                        oFunctions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(Myhotelshop)), Myhotelshop_Temp, "ERSTELLEN", "Schnittstelle_Myhotelshop", sUser, Myhotelshop_Temp.sHotelId, Myhotelshop_Temp.Id.ToString());
                    }

                    // Runs after both the update and the insert branch; a false result marks the
                    // whole save as failed.
                    if (!oFunctions.Save_ZurueckgehalteneVerfuegbarkeiten(Myhotelshop_Temp, Myhotelshop_Temp.sHotelId, "MYHOTELSHOP", sUser, Myhotelshop_Temp.Id.ToString()))
                    {
                        bError = true;
                    }
                }
                // true only when no step set bError.
                if (bError)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any other exception is logged and turned into false instead of being rethrown.
                oFunctions.Write_ProtokollFehler(Myhotelshop_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }


        /// <summary>
        /// Erstellt eine Vollmeldung wenn noch keine existiert
        /// </summary>
        /// <param name="sHotelId">Hotel-ID</param>
        public void Add_Vollmeldung(string sHotelId)
        {
            Functions oFunctions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();

            try
            {
                // A null hotel id does nothing.
                if (sHotelId != null)
                {
                    // At most one VOLLMELDUNG job for MYHOTELSHOP per hotel: the insert happens
                    // only when the lookup finds none, so repeated calls add no duplicates.
                    var dt = sqlFunctions.Get_DataFromDatabase("select * from JOBS where ART='VOLLMELDUNG' and SYSTEM='MYHOTELSHOP' and HOTEL_ID='" + oFunctions.Check_Eingaben(sHotelId, true) + "'");
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        string sSql = "insert JOBS (ART, SYSTEM, HOTEL_ID) values ('VOLLMELDUNG', 'MYHOTELSHOP', '" + oFunctions.Check_Eingaben(sHotelId, true) + "')";
                        sqlFunctions.Save_DataToDatabase(sSql);
                    }
                }
            }
            catch (Exception ex)
            {
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Logged, then rethrown to the caller.
                throw;
            }
        }
    }
}
