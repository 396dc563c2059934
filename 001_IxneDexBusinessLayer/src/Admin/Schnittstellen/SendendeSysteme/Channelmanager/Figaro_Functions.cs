/*
 * Defines the Figaro settings model and the functions that load and save it in table
 * SCHNITTSTELLE_FIGARO, one row looked up per HOTEL_ID. Get_Figaro fills a Figaro from that row.
 * When the hotel has none, it uses defaults with Guid.Empty and a generated password, and then
 * runs the model through Get_MappingKategorie. InsertOrUpdateData queries the hotel's row again to
 * decide between update and insert, and after the write it serializes the model into a change-log
 * entry. Load errors are rethrown after logging, while save errors are logged and reported as
 * false or swallowed.
 */
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme;
using IxneDex.Translation.IBE;
using System;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Net.Mail;
using System.Web;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Channelmanager
{
    /// <summary>
    /// Figaro-Klasse
    /// </summary>
    public class Figaro : MappingListen
    {
        /// <summary>
        /// Id of the SCHNITTSTELLE_FIGARO row, or Guid.Empty when Get_Figaro found none;
        /// InsertOrUpdateData uses it as the WHERE key of its update.
        /// </summary>
        public System.Guid Id { get; set; }

        /// <summary>
        /// Hotel the settings belong to; InsertOrUpdateData searches for an existing row by it and
        /// writes it into HOTEL_ID on insert.
        /// </summary>
        public string sHotelId { get; set; }

        /// <summary>
        /// Written to AKTIV as the text "True" or "False"; false for a hotel without a stored row.
        /// </summary>
        [Display(Name = nameof(IxneDex.Translation.Admin.Beschriftung.SchnittstelleAktiv), ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bAktiv { get; set; }

        /// <summary>
        /// Stored in KENNWORT; for a hotel without a row, Get_Figaro fills it with a generated
        /// value before anything is saved.
        /// </summary>
        [Display(Name = nameof(IxneDex.Translation.Admin.Beschriftung.Schnittstellenpasswort), ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public string sKennwort { get; set; }

        /// <summary>
        /// Stored in VERFUEGBARKEIT_AUTOMATISCH; defaults to false when no row exists yet.
        /// </summary>
        [Display(Name = nameof(IxneDex.Translation.Admin.Beschriftung.VerfuegbarkeitAutomatisch), ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bVerfuegbarkeitAutomatisch { get; set; }
    }

    /// <summary>
    /// Holds no state; every method builds its own Functions and SqlFunctions objects for the call.
    /// </summary>
    public class FigaroFunctions
    {
        public FigaroFunctions()
        {

        }

        /// <summary>
        /// Updated Schnellzugriffsdaten
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sUser"></param>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions cAllgemein = new Functions();             //Allgemeine Funktionen

            // An exception here is logged and not rethrown, so a failed quick-access update is
            // invisible to the caller.
            try
            {
                // Fixed arguments for Figaro: key "FigaroS", action "Edit", two empty strings, the
                // user, and the label "Figaro" twice.
                cAllgemein.Set_Schnellzugriff(sHotelId, "FigaroS", "Edit", "", "", sUser
                                            , "Figaro", "Figaro");
            }
            catch (Exception ex)
            {
                cAllgemein.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString()
                    , System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Übergibt die Figaro-einstellungen zu einem Hotel
        /// </summary>
        /// <param name="sHotelId">Hotel-ID (Guid)</param>
        /// <returns>Mappingliste mit Werten</returns>
        public Figaro Get_Figaro(string sHotelId)
        {
            Functions cAllgemein = new Functions();                                 //Allgemeine Funktionen
            IxneDex.Database.SqlFunctions cSql = new Database.SqlFunctions();    //Sql-Verarbeitung

            try
            {
                Figaro Figaro_Temp = new Figaro();                    //Temporär

                // The mapping list is created empty up front, so L_K, which is inherited from
                // MappingListen, is never null when Get_MappingKategorie receives the model.
                Figaro_Temp.L_K = new System.Collections.Generic.List<global::IxneDex.BusinessLayer.Admin.Schnittstellen.Mapping>();     //Initialisierung

                // The hotel id goes through Check_Eingaben before it is enclosed in quotes in the
                // query.
                string sAbfrage = "select * from SCHNITTSTELLE_FIGARO where HOTEL_ID='" + cAllgemein.Check_Eingaben(sHotelId, true) + "'";
                DataTable dt = cSql.Get_DataFromDatabase(sAbfrage);

                // The loop writes every field on each pass, so with two matching rows the second
                // row's values are the ones returned.
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)                 //Alle Datensätze durchlaufen
                    {
                        // ID is cast directly from the Check_NullValues result, while the flags go
                        // through ToString and Convert.ToBoolean, which parses "True" or "False".
                        Figaro_Temp.Id = (System.Guid)cAllgemein.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        Figaro_Temp.sHotelId = cAllgemein.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        Figaro_Temp.bAktiv = Convert.ToBoolean(cAllgemein.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL").ToString());
                        Figaro_Temp.sKennwort = cAllgemein.Check_NullValues(dt.Rows[i]["KENNWORT"], "STRING").ToString();
                        Figaro_Temp.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(cAllgemein.Check_NullValues(dt.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());
                    }
                }
                else
                {
                    // With no row, the model gets Guid.Empty, the requested hotel id, both flags
                    // false and a generated password.
                    Figaro_Temp.Id = Guid.Empty;                      //Es gibt noch keinen Datensatz in der DB
                    Figaro_Temp.sHotelId = sHotelId;
                    Figaro_Temp.bAktiv = false;
                    // The string passed here holds the digits plus A to F, unlike the digits-only
                    // string in EzYieldFunctions.
                    Figaro_Temp.sKennwort = Functions.Get_Zufallskennwort("0123456789ABCDEF");
                    Figaro_Temp.bVerfuegbarkeitAutomatisch = false;
                }

                //Mapping-Struktur übergeben
                Figaro_Temp = cAllgemein.Get_MappingKategorie(Figaro_Temp, sHotelId);

                // Returns the object that Get_MappingKategorie produced, not necessarily the
                // instance created above.
                return Figaro_Temp;
            }
            catch (Exception ex)
            {
                cAllgemein.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString()
                    , System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                // Loading failures are logged and then rethrown with their stack intact, so
                // callers must handle them.
                throw;
            }
        }

        /// <summary>
        /// Prüfen/Speichern Figaro
        /// </summary>
        /// <param name="Figaro_Temp">Model</param>
        /// <param name="sUser">Bearbeitender Endnutzer</param>
        /// <returns>bool für Erfolg</returns>
        public bool InsertOrUpdateData(Figaro Figaro_Temp, string sUser)
        {
            Functions cAllgemein = new Functions();                                             //Allgemeine Funktionen
            IxneDex.Database.SqlFunctions cSql = new IxneDex.Database.SqlFunctions();     //Sql-Verarbeitung

            try
            {
                // With a null model nothing is queried or logged, and the method returns false.
                if (Figaro_Temp != null)       //Speichern
                {
                    // The insert-or-update choice rests on the hotel id only; the model's Id plays
                    // no part in it.
                    DataTable dt = cSql.Get_DataFromDatabase("select * from SCHNITTSTELLE_FIGARO " +
                                                                "where HOTEL_ID='" + cAllgemein.Check_Eingaben(Figaro_Temp.sHotelId, true) + "'");
                    if (dt != null && dt.Rows.Count > 0)            //Datensatz bearbeiten
                    {
                        // The WHERE clause uses the model's Id, so this changes the stored row
                        // only when the model carries that row's ID. The flags appear as "True" or
                        // "False" and the timestamp in the current culture's format.
                        string sAbfrage = "update SCHNITTSTELLE_FIGARO set AKTIV='" + Figaro_Temp.bAktiv +
                                            "', KENNWORT='" + cAllgemein.Check_Eingaben(Figaro_Temp.sKennwort, true) +
                                            "', VERFUEGBARKEIT_AUTOMATISCH='" + Figaro_Temp.bVerfuegbarkeitAutomatisch +
                                            "', GEAENDERT_VON='" + cAllgemein.Check_Eingaben(sUser, true) +
                                            "', GEAENDERT_DATUM='" + DateTime.Now +
                                        "' where ID='" + Figaro_Temp.Id + "'";

                        cSql.Save_DataToDatabase(sAbfrage, false);

                        // The full model, mappings included, is serialized with XmlSerializer and
                        // written to the data log as "BEARBEITEN".
                        cAllgemein.Write_ProtokollDaten(new XmlSerializer(typeof(Figaro)), Figaro_Temp, "BEARBEITEN"
                            , "Schnittstelle_Figaro", sUser, Figaro_Temp.sHotelId, Figaro_Temp.Id.ToString(), "");
                    }
                    else                                    //Datensatz neu anlegen
                    {
                        // The row ID is a new Guid created here; it is not copied back into
                        // Figaro_Temp.Id.
                        string sAbfrage = "insert SCHNITTSTELLE_FIGARO (ID, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, GEAENDERT_VON, GEAENDERT_DATUM) values ('" +
                               System.Guid.NewGuid().ToString() + "', '" + cAllgemein.Check_Eingaben(Figaro_Temp.sHotelId, true) +
                               "', '" + Figaro_Temp.bAktiv +
                               "', '" + cAllgemein.Check_Eingaben(Figaro_Temp.sKennwort, true) +
                               "', '" + Figaro_Temp.bVerfuegbarkeitAutomatisch +
                               "', '" + cAllgemein.Check_Eingaben(sUser, true) +
                               "', '" + DateTime.Now + "')";

                        cSql.Save_DataToDatabase(sAbfrage, false);

                        // Same logging as in the update branch, but with action "ERSTELLEN".
                        cAllgemein.Write_ProtokollDaten(new XmlSerializer(typeof(Figaro)), Figaro_Temp, "ERSTELLEN"
                            , "Schnittstelle_Figaro", sUser, Figaro_Temp.sHotelId, Figaro_Temp.Id.ToString(), "");
                    }

                    // Reached when no exception occurred; whatever Save_DataToDatabase may report
                    // is ignored.
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from querying, saving or logging are recorded under the model's hotel
                // id, and the method then returns false.
                cAllgemein.Write_ProtokollFehler(Figaro_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString()
                    , System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            return false;
        }
    }
}
