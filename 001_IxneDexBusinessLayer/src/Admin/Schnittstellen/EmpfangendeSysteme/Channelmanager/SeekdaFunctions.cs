/*
 * Reads, creates, updates and deletes a hotel's Seekda connection settings in table
 * SCHNITTSTELLE_SEEKDA, and queues a VOLLMELDUNG job for the SEEKDA system. Each method creates
 * its own Functions and SqlFunctions helpers and builds its SQL text by joining values, each
 * string passed through Check_Eingaben. Errors go to Write_ProtokollFehler. Get_Seekda loads one
 * row, then its mapping lists and withheld availabilities, or returns defaults with Id Guid.Empty
 * when no row matches. The write methods log the object as XML through Write_ProtokollDaten after
 * the database step and report failure as false, while the read methods and Add_Vollmeldung log
 * the error and rethrow it.
 */
using IxneDex.Database;
using IxneDex.Translation.Admin;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager
{
    /// <summary>
    /// Holds no fields, so any instance behaves the same; every method creates the helpers it
    /// needs.
    /// </summary>
    public class SeekdaFunctions
    {
        public SeekdaFunctions()
        {}
        /// <summary>
        /// Passes the account id to Set_Schnellzugriff with the fixed values "Seekda" and "Edit"; a
        /// failure is only logged and never reaches the caller.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser, string sSeekdaAccountId)
        {
            Functions clsFunctions = new Functions();

            try
            {
                clsFunctions.Set_Schnellzugriff(sHotelId, "Seekda", "Edit", sSeekdaAccountId, "", sUser, "Seekda", "Seekda");
            }
            catch (Exception ex)
            {
                clsFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds one Seekda per row for the hotel, ordered by HOTELID_SEEKDA. Only Id, both hotel
        /// ids, user name and password are filled, so flags, surcharge, mappings and availability
        /// lists stay unset. No matching rows give an empty list.
        /// </summary>
        public List<Seekda> Get_SeekdaListe(string sHotelId)
        {
            Functions clsFunctions = new Functions();
            SqlFunctions clsSql = new SqlFunctions();

            try
            {
                List<Seekda> List_Seekda = new List<Seekda>();
                DataTable dt = clsSql.Get_DataFromDatabase("select * from SCHNITTSTELLE_SEEKDA where HOTEL_ID='" + clsFunctions.Check_Eingaben(sHotelId, true) + "' order by HOTELID_SEEKDA");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    List_Seekda.Add(new Seekda()
                    {
                        Id = (Guid)clsFunctions.Check_NullValues(dt.Rows[i]["ID"], "GUID"),
                        sHotelId = clsFunctions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                        sHotelIdSeekda = clsFunctions.Check_NullValues(dt.Rows[i]["HOTELID_SEEKDA"], "STRING").ToString(),
                        sBenutzername = clsFunctions.Check_NullValues(dt.Rows[i]["BENUTZERNAME"], "STRING").ToString(),
                        sPasswort = clsFunctions.Check_NullValues(dt.Rows[i]["PASSWORT"], "STRING").ToString()
                    });
                }

                return List_Seekda;
            }
            catch (Exception ex)
            {
                clsFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Loads the settings for one hotel and Seekda account id, adds mappings and withheld
        /// availabilities, or returns default settings when no row matches.
        /// </summary>
        public Seekda Get_Seekda(string sHotelId, string sUser, string sSeekdaAccountId)
        {
            Functions clsFunctions = new Functions();
            SqlFunctions clsSql = new SqlFunctions();

            try
            {
                // The lists start empty, so an object returned from the no-row branch has empty
                // lists rather than null ones.
                Seekda clsSeekda = new Seekda()
                {
                    L_K = new List<Mapping>(),
                    L_R = new List<Mapping>(),
                    L_A = new List<Mapping>(),
                    L_E = new List<Mapping>(),
                    List_Verfuegbarkeiten = new List<Verfuegbarkeit>()
                };

                string sql = "select * from SCHNITTSTELLE_SEEKDA where HOTEL_ID='" + clsFunctions.Check_Eingaben(sHotelId, true) + "' and HOTELID_SEEKDA='" + clsFunctions.Check_Eingaben(sSeekdaAccountId, true) + "'";
                DataTable dt = clsSql.Get_DataFromDatabase(sql);
                if (dt.Rows.Count > 0)
                {
                    // If several rows match, each pass overwrites the same fields, so the values
                    // of the last row are kept.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        clsSeekda.Id = (Guid)clsFunctions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        clsSeekda.sHotelId = clsFunctions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Bool columns are turned into text and parsed back with
                        // Convert.ToBoolean, which accepts only True or False text, ignoring case.
                        clsSeekda.bAktiv = Convert.ToBoolean(clsFunctions.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL").ToString());
                        clsSeekda.sHotelIdSeekda = clsFunctions.Check_NullValues(dt.Rows[i]["HOTELID_SEEKDA"], "STRING").ToString();
                        clsSeekda.sBenutzername = clsFunctions.Check_NullValues(dt.Rows[i]["BENUTZERNAME"], "STRING").ToString();
                        clsSeekda.sPasswort = clsFunctions.Check_NullValues(dt.Rows[i]["PASSWORT"], "STRING").ToString();
                        clsSeekda.bPreise = Convert.ToBoolean(clsFunctions.Check_NullValues(dt.Rows[i]["PREISE"], "BOOL").ToString());
                        clsSeekda.bKinderpreise = Convert.ToBoolean(clsFunctions.Check_NullValues(dt.Rows[i]["KINDERPREISE"], "BOOL").ToString());
                        clsSeekda.bVerfuegbarkeiten = Convert.ToBoolean(clsFunctions.Check_NullValues(dt.Rows[i]["VERFUEGBARKEITEN"], "BOOL").ToString());
                        clsSeekda.bMindestaufenthalt = Convert.ToBoolean(clsFunctions.Check_NullValues(dt.Rows[i]["MINDESTAUFENTHALT"], "BOOL").ToString());
                        clsSeekda.bAbreise = Convert.ToBoolean(clsFunctions.Check_NullValues(dt.Rows[i]["ABREISE"], "BOOL").ToString());
                        clsSeekda.bAnreise = Convert.ToBoolean(clsFunctions.Check_NullValues(dt.Rows[i]["ANREISE"], "BOOL").ToString());
                        clsSeekda.bReservierungen = Convert.ToBoolean(clsFunctions.Check_NullValues(dt.Rows[i]["RESERVIERUNGEN"], "BOOL").ToString());
                        clsSeekda.bArrangement = Convert.ToBoolean(clsFunctions.Check_NullValues(dt.Rows[i]["ARRANGEMENTS"], "BOOL").ToString());
                        // The boxed value is unboxed directly to EnumPreisart, which needs it to
                        // be a boxed int; an int that matches no enum member is still accepted.
                        clsSeekda.enumPreisart = (EnumPreisart)clsFunctions.Check_NullValues(dt.Rows[i]["PREISART_AUFPREIS"], "INT");
                        clsSeekda.dAufpreis = Convert.ToDouble(clsFunctions.Check_NullValues(dt.Rows[i]["AUFPREIS"], "DOUBLE").ToString());
                    }

                    MappingFunctions clsMapping = new MappingFunctions();
                    // Mappings are looked up by the Id the loop has just set, so this step has to
                    // follow the loop.
                    List<Mapping> List_Mapping = clsMapping.Get_MappingListe(sHotelId, "Seekda", clsSeekda.Id.ToString());

                    // Each helper takes the Seekda object and returns it, and the result is
                    // reassigned, so every later step works on the object the step before it
                    // returned.
                    clsSeekda = clsFunctions.Get_MappingKategorie(clsSeekda, List_Mapping, clsMapping, sHotelId, sUser, "Seekda");
                    clsSeekda = clsFunctions.Get_MappingKategorieVerpflegungRaten(clsSeekda, List_Mapping, clsMapping, sHotelId, sUser, "Seekda", DateTime.MinValue);
                    clsSeekda = clsFunctions.Get_MappingArrangement(clsSeekda, List_Mapping, clsMapping, sHotelId, sUser, "Seekda");
                    clsSeekda = clsFunctions.Get_MappingExtraleistung(clsSeekda, List_Mapping, clsMapping, sHotelId, sUser, "Seekda");

                    // Withheld availabilities come last and are keyed by the same Id string as the
                    // mappings.
                    clsSeekda = clsFunctions.Get_ZurueckgehalteneVerfuegbarkeiten(clsSeekda, sHotelId, "Seekda", clsSeekda.Id.ToString());
                }
                else
                {
                    // Id Guid.Empty marks settings that are not stored yet. The connection starts
                    // inactive, with every transfer flag on and a surcharge of 0 of type Betrag.
                    clsSeekda.Id = Guid.Empty;
                    clsSeekda.sHotelId = sHotelId;
                    clsSeekda.bAktiv = false;

                    clsSeekda.sHotelIdSeekda = "";
                    clsSeekda.sBenutzername = "";
                    clsSeekda.sPasswort = "";
                    clsSeekda.bPreise = true;
                    clsSeekda.bKinderpreise = true;
                    clsSeekda.bVerfuegbarkeiten = true;
                    clsSeekda.bMindestaufenthalt = true;
                    clsSeekda.bAbreise = true;
                    clsSeekda.bAnreise = true;
                    clsSeekda.bReservierungen = true;
                    clsSeekda.bArrangement = true;
                    clsSeekda.enumPreisart = EnumPreisart.Betrag;
                    clsSeekda.dAufpreis = 0;
                }

                return clsSeekda;
            }
            catch (Exception ex)
            {
                clsFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Inserts a new row and logs the object with action ERSTELLEN; mappings and withheld
        /// availabilities are not saved here. A null Seekda_Temp writes nothing and returns true.
        /// The result is false only when the insert fails or another step throws.
        /// </summary>
        public bool Insert_Seekda(Seekda Seekda_Temp, string sUser)
        {
            Functions clsFunctions = new Functions();
            SqlFunctions clsSql = new SqlFunctions();

            try
            {
                bool blnFehler = false;

                if (Seekda_Temp != null)
                {
                    MappingFunctions clsMapping = new MappingFunctions();

                    #region Datenbankeintrag
                    try
                    {
                        // The row gets a fresh Guid, not Seekda_Temp.Id. Bools are written as True
                        // or False text and the enum as its int. Any comma in the surcharge
                        // becomes a dot, so 2,5 under a culture that uses a decimal comma is
                        // written as 2.5.
                        string sql = "insert SCHNITTSTELLE_SEEKDA (ID, HOTEL_ID, AKTIV, HOTELID_SEEKDA, BENUTZERNAME, PASSWORT, PREISE, KINDERPREISE, VERFUEGBARKEITEN, MINDESTAUFENTHALT, ANREISE, ABREISE, RESERVIERUNGEN, ARRANGEMENTS, PREISART_AUFPREIS, AUFPREIS, GEAENDERT_VON, GEAENDERT_DATUM) " +
                            "values ('" +
                            Guid.NewGuid() + "', '" +
                            clsFunctions.Check_Eingaben(Seekda_Temp.sHotelId, true) + "', '" +
                            Seekda_Temp.bAktiv.ToString() + "', '" +
                            clsFunctions.Check_Eingaben(Seekda_Temp.sHotelIdSeekda, true).Trim() + "', '" +
                            clsFunctions.Check_Eingaben(Seekda_Temp.sBenutzername, true).Trim() + "', '" +
                            clsFunctions.Check_Eingaben(Seekda_Temp.sPasswort, true).Trim() + "', '" +
                            Seekda_Temp.bPreise.ToString() + "', '" +
                            Seekda_Temp.bKinderpreise.ToString() + "', '" +
                            Seekda_Temp.bVerfuegbarkeiten.ToString() + "', '" +
                            Seekda_Temp.bMindestaufenthalt.ToString() + "', '" +
                            Seekda_Temp.bAnreise.ToString() + "', '" +
                            Seekda_Temp.bAbreise.ToString() + "', '" +
                            Seekda_Temp.bReservierungen.ToString() + "', '" +
                            Seekda_Temp.bArrangement.ToString() + "', '" +
                            ((int)Seekda_Temp.enumPreisart).ToString() + "', '" +
                            Seekda_Temp.dAufpreis.ToString().Replace(",", ".") + "', '" +
                            clsFunctions.Check_Eingaben(sUser, true) + "', '" +
                            DateTime.Now.ToString() + "')";

                        clsSql.Save_DataToDatabase(sql);
                    }
                    catch (Exception ex)
                    {
                        clsFunctions.Write_ProtokollFehler(Seekda_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        // Execution goes on after a failed insert, so the protocol entry below is
                        // still written.
                        blnFehler = true;
                    }
                    #endregion

                    #region Protokoll
                    // The entry is keyed by Seekda_Temp.Id as passed in; the Guid generated for
                    // the new row is not kept.
                    clsFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Seekda)), Seekda_Temp, "ERSTELLEN", "Schnittstelle_Seekda", sUser, Seekda_Temp.sHotelId, Seekda_Temp.Id.ToString(), "");
                    #endregion
                }

                #region Rückgabe
                if (blnFehler)
                {
                    return false;
                }
                else
                {
                    return true;
                }
                #endregion
            }
            catch (Exception ex)
            {
                clsFunctions.Write_ProtokollFehler(Seekda_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Updates the row, saves the mappings, then saves the withheld availabilities and logs
        /// with action BEARBEITEN. Each step runs even if an earlier one failed, and any failed
        /// step makes the result false. A null Seekda_Temp does nothing and returns true.
        /// </summary>
        public bool Update_Seekda(Seekda Seekda_Temp, string sUser)
        {
            Functions clsFunctions = new Functions();
            SqlFunctions clsSql = new SqlFunctions();

            try
            {
                bool blnFehler = false;

                if (Seekda_Temp != null)
                {
                    MappingFunctions clsMapping = new MappingFunctions();

                    #region Datenbankeintrag
                    try
                    {
                        // The row is matched only by ID and HOTEL_ID is not set, so the hotel of a
                        // stored row never changes; an Id that matches no row leaves the table
                        // unchanged.
                        string sql = "update SCHNITTSTELLE_SEEKDA set AKTIV='" +
                            Seekda_Temp.bAktiv.ToString() + "', HOTELID_SEEKDA='" +
                            clsFunctions.Check_Eingaben(Seekda_Temp.sHotelIdSeekda, true).Trim() + "', BENUTZERNAME='" +
                            clsFunctions.Check_Eingaben(Seekda_Temp.sBenutzername, true).Trim() + "', PASSWORT='" +
                            clsFunctions.Check_Eingaben(Seekda_Temp.sPasswort, true).Trim() + "', PREISE='" +
                            Seekda_Temp.bPreise.ToString() + "', KINDERPREISE='" +
                            Seekda_Temp.bKinderpreise.ToString() + "', VERFUEGBARKEITEN='" +
                            Seekda_Temp.bVerfuegbarkeiten.ToString() + "', MINDESTAUFENTHALT='" +
                            Seekda_Temp.bMindestaufenthalt.ToString() + "', ANREISE='" +
                            Seekda_Temp.bAnreise.ToString() + "', ABREISE='" +
                            Seekda_Temp.bAbreise.ToString() + "', RESERVIERUNGEN='" +
                            Seekda_Temp.bReservierungen.ToString() + "', ARRANGEMENTS='" +
                            Seekda_Temp.bArrangement.ToString() + "', PREISART_AUFPREIS='" +
                            ((int)Seekda_Temp.enumPreisart).ToString() + "', AUFPREIS='" +
                            Seekda_Temp.dAufpreis.ToString().Replace(",", ".") + "', GEAENDERT_VON='" +
                            clsFunctions.Check_Eingaben(sUser, true) + "', GEAENDERT_DATUM='" +
                            DateTime.Now.ToString() + "' where ID='" +
                            Seekda_Temp.Id.ToString() + "'";

                        clsSql.Save_DataToDatabase(sql);
                    }
                    catch (Exception ex)
                    {
                        clsFunctions.Write_ProtokollFehler(Seekda_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        blnFehler = true;
                    }
                    #endregion

                    #region Mapping
                    // Mappings are saved whatever the outcome of the row update was; a false
                    // result from Update_Mapping marks the whole call as failed.
                    if (!clsMapping.Update_Mapping(Seekda_Temp, "Seekda", sUser))
                    {
                        blnFehler = true;
                    }
                    #endregion

                    #region Zurückgehaltene Verfuegbarkeiten
                    // Withheld availabilities are saved under the same Id string that Get_Seekda
                    // uses to load them.
                    if (!clsFunctions.Save_ZurueckgehalteneVerfuegbarkeiten(Seekda_Temp, Seekda_Temp.sHotelId, "Seekda", sUser, Seekda_Temp.Id.ToString()))
                    {
                        blnFehler = true;
                    }
                    #endregion

                    #region Protokoll
                    clsFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Seekda)), Seekda_Temp, "BEARBEITEN", "Schnittstelle_Seekda", sUser, Seekda_Temp.sHotelId, Seekda_Temp.Id.ToString(), "");
                    #endregion
                }

                #region Rückgabe
                if (blnFehler)
                {
                    return false;
                }
                else
                {
                    return true;
                }
                #endregion
            }
            catch (Exception ex)
            {
                clsFunctions.Write_ProtokollFehler(Seekda_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Deletes by hotel id and Seekda account id rather than by ID, so every row with that pair
        /// is removed; mappings and withheld availabilities are not touched. It returns true for
        /// null input and whenever nothing throws, even if no row matched.
        /// </summary>
        public bool Delete_Seekda(Seekda Seekda_Temp, string sUser)
        {
            Functions clsFunctions = new Functions();
            SqlFunctions clsSql = new SqlFunctions();

            try
            {
                if (Seekda_Temp != null)
                {
                    #region Datenbankeintrag
                    clsSql.Save_DataToDatabase("delete from SCHNITTSTELLE_SEEKDA where HOTEL_ID='" + clsFunctions.Check_Eingaben(Seekda_Temp.sHotelId, true) + "' and HOTELID_SEEKDA='" + clsFunctions.Check_Eingaben(Seekda_Temp.sHotelIdSeekda, true) + "'");
                    #endregion

                    #region Protokoll
                    // Unlike insert and update, this entry is keyed by the Seekda account id
                    // instead of Id.
                    clsFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Seekda)), Seekda_Temp, "LOESCHEN", "Schnittstelle_Seekda", sUser, Seekda_Temp.sHotelId, Seekda_Temp.sHotelIdSeekda, "");
                    #endregion
                }

                return true;
            }
            catch (Exception ex)
            {
                clsFunctions.Write_ProtokollFehler(Seekda_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Adds a VOLLMELDUNG job for SEEKDA and the hotel to JOBS only when the lookup finds no
        /// such job; a null hotel id does nothing.
        /// </summary>
        public void Add_Vollmeldung(string sHotelId)
        {
            Functions clsFunctions = new Functions();
            SqlFunctions clsSql = new SqlFunctions();

            try
            {
                if (sHotelId != null)
                {
                    DataTable dt = clsSql.Get_DataFromDatabase("select * from JOBS where ART='VOLLMELDUNG' and SYSTEM='SEEKDA' and HOTEL_ID='" + clsFunctions.Check_Eingaben(sHotelId, true) + "'");
                    // A null DataTable is treated like an empty result, so the job is inserted.
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        string sql = "insert JOBS (ART, SYSTEM, HOTEL_ID) values ('VOLLMELDUNG', 'SEEKDA', '" + clsFunctions.Check_Eingaben(sHotelId, true) + "')";
                        clsSql.Save_DataToDatabase(sql);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
