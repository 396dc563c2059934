/*
 * Loads and stores one hotel's Google settings (conversion tracker id and label, analytics,
 * universal analytics, tag manager, active flag) in table SCHNITTSTELLE_GOOGLE. Google only holds
 * data, while GoogleFunctions builds SQL strings from it, runs them through SqlFunctions and logs
 * through Functions. Get_Google returns either the stored row or defaults with Guid.Empty as Id.
 * InsertOrUpdateData later looks the hotel up by HOTEL_ID but updates by that Id, so the object
 * passed in should carry the Id it was loaded with. Save_Schnellzugriff records a separate
 * quick-access entry for the editing user.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Web.UI;
using System.Xml.Serialization;
using IxneDex.Database;
using IxneDex.Translation.Admin;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme
{
    /// <summary>
    /// Definiert die Schnittstelle zu Google
    /// Die Klasse "GoogleFunctions" ist ein Helfer fuer diese Klasse
    /// </summary>
    public class Google
    {
        /// <summary>
        /// GUID-Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// HotelId wird der Hotellogin genannt
        /// </summary>
        public string sHotelId { get; set; }

        /// <summary>
        /// gibt an ob die Schnittstelle aktiv ist
        /// </summary>
        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }

        /// <summary>
        /// gibt die Conversion-Tracker-Id an
        /// </summary>
        [Display(Name = "ConversionTrackerId", ResourceType = typeof(Beschriftung))]
        public string sConversionTrackerId { get; set; }

        /// <summary>
        /// gibt das Conversion-Tracker-Label an
        /// </summary>
        [Display(Name = "ConversionTrackerLabel", ResourceType = typeof(Beschriftung))]
        public string sConversionTrackerLabel { get; set; }

        /// <summary>
        /// gibt die Analytics-Kennung an
        /// </summary>
        [Display(Name = "Analytics", ResourceType = typeof(Beschriftung))]
        public string sAnalytics { get; set; }

        /// <summary>
        /// gibt die Universal-Analytics-Kennung an
        /// </summary>
        [Display(Name = "UniversalAnalytics", ResourceType = typeof(Beschriftung))]
        public string sUniversalAnalytics { get; set; }

        /// <summary>
        /// gibt die Tag-Manager-Kennung an
        /// </summary>
        [Display(Name = "TagManager", ResourceType = typeof(Beschriftung))]
        public string sTagManager { get; set; }
    }

    /// <summary>
    /// Hilfsklasse die die Datenbankfunktionen fuer Google verwaltet
    /// </summary>
    public class GoogleFunctions
    {
        /// <summary>
        /// The class has no fields, and each method creates its own helper objects, so instances
        /// share no state between calls.
        /// </summary>
        public GoogleFunctions() { }



        /// <summary>
        /// aktualisiert den Schnellzugriff
        /// </summary>
        /// <param name="sHotelId">die HotelId</param>
        /// <param name="sUser">der User</param>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions cF = new Functions();

            //die letzte Aktualisierung des Schnellzugriffes aktualisieren

            try
            {
                cF.Set_Schnellzugriff(sHotelId, "Google", "Edit", "", "", sUser, "Google", "Google");
            }
            catch (Exception ex)
            {
                // The error is only logged and not rethrown, so a failing quick-access update
                // never stops the caller.
                cF.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }



        /// <summary>
        /// Liefert die Daten vom Hotel
        /// </summary>
        /// <param name="sHotelId">die HotelId</param>
        public Google Get_Google(string sHotelId)
        {
            Functions cF = new Functions();
            SqlFunctions cDBF = new SqlFunctions();
            try
            {
                //zuerst ein Object mit den Rückgabe-Einstellungen erstellen
                Google m_Google = new Google();

                //zuerst die Daten vom Hotel aus der Datenbank ermitteln
                string sSql = "select * from SCHNITTSTELLE_GOOGLE where HOTEL_ID='" + cF.Check_Eingaben(sHotelId) + "'";
                DataTable dt = cDBF.Get_DataFromDatabase(sSql);
                // If Get_DataFromDatabase returns null, reading Rows throws, and the catch below
                // logs and rethrows it. InsertOrUpdateData instead checks for null.
                if (dt.Rows.Count > 0)
                {
                    // Every row overwrites the same object, so if a hotel has several rows, the
                    // last one returned wins.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // The cast is an unboxing, so it throws InvalidCastException unless
                        // Check_NullValues hands back a Guid.
                        m_Google.Id = (Guid)cF.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        m_Google.sHotelId = cF.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Convert.ToBoolean on a string accepts only "True" or "False"
                        // (case-insensitive, surrounding whitespace ignored) and throws
                        // FormatException for anything else, which ends in the catch.
                        m_Google.bAktiv = Convert.ToBoolean(cF.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL").ToString());
                        m_Google.sAnalytics = cF.Check_NullValues(dt.Rows[i]["ANALYTICS"], "STRING").ToString();
                        m_Google.sConversionTrackerId = cF.Check_NullValues(dt.Rows[i]["CONVERSION_TRACKER_ID"], "STRING").ToString();
                        m_Google.sConversionTrackerLabel = cF.Check_NullValues(dt.Rows[i]["CONVERSION_TRACKER_LABEL"], "STRING").ToString();
                        m_Google.sTagManager = cF.Check_NullValues(dt.Rows[i]["TAG_MANAGER"], "STRING").ToString();
                        m_Google.sUniversalAnalytics = cF.Check_NullValues(dt.Rows[i]["UNIVERSAL_ANALYTICS"], "STRING").ToString();
                    }
                }
                else
                {
                    // No row yet: defaults are returned with Guid.Empty as Id and the requested
                    // hotel id, so InsertOrUpdateData will take its insert path for this object,
                    // because its lookup by hotel id finds nothing.
                    m_Google.Id = Guid.Empty;
                    m_Google.sHotelId = sHotelId;
                    m_Google.bAktiv = false;
                    m_Google.sAnalytics = "";
                    m_Google.sConversionTrackerId = "";
                    m_Google.sConversionTrackerLabel = "";
                    m_Google.sTagManager = "";
                    m_Google.sUniversalAnalytics = "";
                }

                return m_Google;
            }
            catch (Exception ex)
            {
                // Logs with the hotel id and method name, then the bare throw passes the exception
                // on with its original stack trace.
                cF.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }




        /// <summary>
        /// aktualisiert oder fuegt die Daten von dem Hotel in die Datenbank ein
        /// </summary>
        /// <param name="Google_Temp">das Google-Object</param>
        /// <param name="sUser">der aktuelle Benutzer</param>
        public void InsertOrUpdateData(Google Google_Temp, string sUser)
        {
            Functions cF = new Functions();
            SqlFunctions cDBF = new SqlFunctions();

            try
            {
                // A null argument does nothing and returns without error.
                if (Google_Temp != null)
                {
                    //ueberpruefen ob der Eintrag schon in der Datanebank besteht
                    string sSql = "select * from SCHNITTSTELLE_GOOGLE where HOTEL_ID='" + cF.Check_Eingaben(Google_Temp.sHotelId) + "'";
                    DataTable dt = cDBF.Get_DataFromDatabase(sSql);

                    // A null table counts like an empty one and leads to an insert.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        //aktualisieren
                        string sDbSql = "update SCHNITTSTELLE_GOOGLE set " +
                                 "AKTIV='" + Google_Temp.bAktiv.ToString() + "', " +
                                 "CONVERSION_TRACKER_ID='" + cF.Check_Eingaben(Google_Temp.sConversionTrackerId).Trim() + "', " +
                                 "CONVERSION_TRACKER_LABEL='" + cF.Check_Eingaben(Google_Temp.sConversionTrackerLabel).Trim() + "', " +
                                 "ANALYTICS='" + cF.Check_Eingaben(Google_Temp.sAnalytics).Trim() + "', " +
                                 "UNIVERSAL_ANALYTICS='" + cF.Check_Eingaben(Google_Temp.sUniversalAnalytics).Trim() + "', " +
                                 "TAG_MANAGER='" + cF.Check_Eingaben(Google_Temp.sTagManager).Trim() + "', " +
                                 "GEAENDERT_VON='" + cF.Check_Eingaben(sUser) + "', " +
                                 "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' " +
                                 "where ID='" + Google_Temp.Id.ToString() + "'";
                        // The update matches the row by Google_Temp.Id, not by hotel id: an object
                        // still carrying Guid.Empty would change only a row whose ID is
                        // Guid.Empty, yet it is still logged as BEARBEITEN below.
                        cDBF.Save_DataToDatabase(sDbSql);


                        //die Aenderung protokollieren
                        cF.Write_ProtokollDaten(new XmlSerializer(typeof(Google)), Google_Temp, "BEARBEITEN", "Schnittstelle_Google", sUser, Google_Temp.sHotelId, Google_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        //fuegt die Daten ein
                        Google_Temp.Id = System.Guid.NewGuid();
                        // The new Guid has just been written into Google_Temp, so after the call
                        // the caller's object carries the stored Id and a second call takes the
                        // update path. Text values are trimmed after Check_Eingaben, but hotel id
                        // and user are not trimmed. bAktiv is stored as "True" or "False", and the
                        // timestamp is DateTime.Now formatted in the current thread culture.
                        string sDbSql = "insert SCHNITTSTELLE_GOOGLE (ID, HOTEL_ID, AKTIV, CONVERSION_TRACKER_ID, CONVERSION_TRACKER_LABEL, ANALYTICS, UNIVERSAL_ANALYTICS, TAG_MANAGER, GEAENDERT_VON, GEAENDERT_DATUM) values " +
                                 "('" + Google_Temp.Id.ToString() + "', " +
                                 "'" + cF.Check_Eingaben(Google_Temp.sHotelId) + "', " +
                                 "'" + Google_Temp.bAktiv.ToString() + "', " +
                                 "'" + cF.Check_Eingaben(Google_Temp.sConversionTrackerId).Trim() + "', " +
                                 "'" + cF.Check_Eingaben(Google_Temp.sConversionTrackerLabel).Trim() + "', " +
                                 "'" + cF.Check_Eingaben(Google_Temp.sAnalytics).Trim() + "', " +
                                 "'" + cF.Check_Eingaben(Google_Temp.sUniversalAnalytics).Trim() + "', " +
                                 "'" + cF.Check_Eingaben(Google_Temp.sTagManager).Trim() + "', " +
                                 "'" + cF.Check_Eingaben(sUser) + "', " +
                                 "'" + DateTime.Now.ToString() + "')";
                        // The log entry is written only after the insert succeeded, and it
                        // serializes the whole object, including the new Id.
                        cDBF.Save_DataToDatabase(sDbSql);

                        //die Aenderung protokollieren
                        cF.Write_ProtokollDaten(new XmlSerializer(typeof(Google)), Google_Temp, "ERSTELLEN", "Schnittstelle_Google", sUser, Google_Temp.sHotelId, Google_Temp.Id.ToString(), "");
                    }
                }

            }
            catch (Exception ex)
            {
                // Only code inside the non-null branch can throw here, so Google_Temp is set when
                // its hotel id is read for the log.
                cF.Write_ProtokollFehler(Google_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrows after logging, so the caller still sees the failure.
                throw;
            }
        }
    }
}
