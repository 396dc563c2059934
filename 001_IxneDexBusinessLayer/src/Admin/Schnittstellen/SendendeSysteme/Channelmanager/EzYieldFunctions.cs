/*
 * Loads and saves one hotel's Ez-Yield channel-manager settings, which are kept in table
 * SCHNITTSTELLE_EZYIELD and looked up by HOTEL_ID. Get_EzYield reads that row into an EzYield
 * model. If the hotel has no row, it builds defaults with Guid.Empty as Id instead, and then
 * passes the model to Get_MappingKategorie for the category mappings. InsertOrUpdateData takes
 * such a model back, looks the hotel's row up again to choose between update and insert, and then
 * writes a change-log entry. All three methods report errors through Write_ProtokollFehler.
 */
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme;
using IxneDex.Translation.IBE;
using System;
using System.Data;
using System.Net.Mail;
using System.Web;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Channelmanager
{
    /// <summary>
    /// Has no fields; each method creates its own Functions and SqlFunctions helpers, so an
    /// instance carries nothing from one call to the next.
    /// </summary>
    public class EzYieldFunctions
    {
        public EzYieldFunctions()
        {

        }

        /// <summary>
        /// Updated Schnellzugriffsdaten
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sUser"></param>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            // Failures are logged and then swallowed, so the caller gets no exception and no
            // result telling whether the entry was stored.
            Functions cAllgemein = new Functions();             //Allgemeine Funktionen

            try
            {
                // The arguments are fixed for this channel: key "EzYieldS", action "Edit", two
                // empty strings, the user, then the label "Ez-Yield" twice.
                cAllgemein.Set_Schnellzugriff(sHotelId, "EzYieldS", "Edit", "", "", sUser
                                            , "Ez-Yield", "Ez-Yield");
            }
            catch (Exception ex)
            {
                cAllgemein.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString()
                    , System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Übergibt die EzYield-einstellungen zu einem Hotel
        /// </summary>
        /// <param name="sHotelId">Hotel-ID (Guid)</param>
        /// <returns>Mappingliste mit Werten</returns>
        public EzYield Get_EzYield(string sHotelId)
        {
            Functions cAllgemein = new Functions();                                 //Allgemeine Funktionen
            IxneDex.Database.SqlFunctions cSql = new Database.SqlFunctions();    //Sql-Verarbeitung

            try
            {
                EzYield EzYield_Temp = new EzYield();                    //Temporär

                // L_K gets an empty list first, so the model already holds a non-null list when it
                // reaches Get_MappingKategorie.
                EzYield_Temp.L_K = new System.Collections.Generic.List<global::IxneDex.BusinessLayer.Admin.Schnittstellen.Mapping>();     //Initialisierung

                // The hotel id passes through Check_Eingaben before it is placed between the
                // quotes of the query text.
                string sAbfrage = "select * from SCHNITTSTELLE_EZYIELD where HOTEL_ID='" + cAllgemein.Check_Eingaben(sHotelId, true) + "'";
                DataTable dt = cSql.Get_DataFromDatabase(sAbfrage);

                // If several rows match, the loop assigns the fields again on every pass, so the
                // model keeps the values of the last row returned.
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)                 //Alle Datensätze durchlaufen
                    {
                        // Each column goes through Check_NullValues with a type name. ID is then
                        // cast straight to Guid, while the flags are turned into text and parsed
                        // by Convert.ToBoolean, which accepts "True" or "False".
                        EzYield_Temp.Id = (System.Guid)cAllgemein.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        EzYield_Temp.sHotelId = cAllgemein.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        EzYield_Temp.bAktiv = Convert.ToBoolean(cAllgemein.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL").ToString());
                        EzYield_Temp.sKennwort = cAllgemein.Check_NullValues(dt.Rows[i]["KENNWORT"], "STRING").ToString();
                        EzYield_Temp.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(cAllgemein.Check_NullValues(dt.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());
                    }
                }
                else
                {
                    // Guid.Empty marks a model with no stored row, but InsertOrUpdateData does not
                    // test it; it checks for the hotel's row by hotel id.
                    EzYield_Temp.Id = Guid.Empty;                      //Es gibt noch keinen Datensatz in der DB
                    EzYield_Temp.sHotelId = sHotelId;
                    EzYield_Temp.bAktiv = false;
                    // A new hotel gets a generated password; the string passed here holds digits
                    // only, whereas the Figaro version also passes A to F.
                    EzYield_Temp.sKennwort = Functions.Get_Zufallskennwort("0123456789");
                    EzYield_Temp.bVerfuegbarkeitAutomatisch = false;
                }

                //Mapping-Struktur übergeben
                EzYield_Temp = cAllgemein.Get_MappingKategorie(EzYield_Temp, sHotelId);

                // The caller receives the instance that Get_MappingKategorie handed back, which
                // need not be the one built above.
                return EzYield_Temp;
            }
            catch (Exception ex)
            {
                cAllgemein.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString()
                    , System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                // Unlike the other two methods, a read error is rethrown after logging and keeps
                // its original stack, so the caller must handle it.
                throw;
            }
        }

        /// <summary>
        /// Prüfen/Speichern EzYield
        /// </summary>
        /// <param name="EzYield_Temp">Model</param>
        /// <param name="sUser">Bearbeitender Endnutzer</param>
        /// <returns>bool für Erfolg</returns>
        public bool InsertOrUpdateData(EzYield EzYield_Temp, string sUser)
        {
            Functions cAllgemein = new Functions();                                             //Allgemeine Funktionen
            IxneDex.Database.SqlFunctions cSql = new IxneDex.Database.SqlFunctions();     //Sql-Verarbeitung

            try
            {
                // A null model skips all work and falls through to return false without writing
                // any log entry.
                if (EzYield_Temp != null)       //Speichern
                {
                    // Existence is decided by hotel id, not by the model's Id.
                    DataTable dt = cSql.Get_DataFromDatabase("select * from SCHNITTSTELLE_EZYIELD " +
                                                                "where HOTEL_ID='" + cAllgemein.Check_Eingaben(EzYield_Temp.sHotelId, true) + "'");
                    if (dt != null && dt.Rows.Count > 0)            //Datensatz bearbeiten
                    {
                        // The update is keyed on the model's Id, so the model must carry the Id of
                        // the stored row, as Get_EzYield reads it. The bools are concatenated as
                        // "True" or "False", and DateTime.Now uses the current culture's format.
                        string sAbfrage = "update SCHNITTSTELLE_EZYIELD set AKTIV='" + EzYield_Temp.bAktiv +
                                            "', KENNWORT='" + cAllgemein.Check_Eingaben(EzYield_Temp.sKennwort, true) +
                                            "', VERFUEGBARKEIT_AUTOMATISCH='" + EzYield_Temp.bVerfuegbarkeitAutomatisch +
                                            "', GEAENDERT_VON='" + cAllgemein.Check_Eingaben(sUser, true) +
                                            "', GEAENDERT_DATUM='" + DateTime.Now +
                                        "' where ID='" + EzYield_Temp.Id + "'";

                        cSql.Save_DataToDatabase(sAbfrage, false);

                        // After the write, the whole model is serialized with XmlSerializer and
                        // logged as "BEARBEITEN" under "Schnittstelle_EzYield".
                        cAllgemein.Write_ProtokollDaten(new XmlSerializer(typeof(EzYield)), EzYield_Temp, "BEARBEITEN"
                            , "Schnittstelle_EzYield", sUser, EzYield_Temp.sHotelId, EzYield_Temp.Id.ToString(), "");
                    }
                    else                                    //Datensatz neu anlegen
                    {
                        // The new row gets a freshly generated Guid; the model's own Id property
                        // is left unchanged.
                        string sAbfrage = "insert SCHNITTSTELLE_EZYIELD (ID, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, GEAENDERT_VON, GEAENDERT_DATUM) values ('" +
                               System.Guid.NewGuid().ToString() + "', '" + cAllgemein.Check_Eingaben(EzYield_Temp.sHotelId, true) +
                               "', '" + EzYield_Temp.bAktiv +
                               "', '" + cAllgemein.Check_Eingaben(EzYield_Temp.sKennwort, true) +
                               "', '" + EzYield_Temp.bVerfuegbarkeitAutomatisch +
                               "', '" + cAllgemein.Check_Eingaben(sUser, true) +
                               "', '" + DateTime.Now + "')";

                        cSql.Save_DataToDatabase(sAbfrage, false);

                        cAllgemein.Write_ProtokollDaten(new XmlSerializer(typeof(EzYield)), EzYield_Temp, "ERSTELLEN"
                            , "Schnittstelle_EzYield", sUser, EzYield_Temp.sHotelId, EzYield_Temp.Id.ToString(), "");
                    }

                    // True only means that the write and the log call returned without throwing,
                    // because the result of Save_DataToDatabase is not examined.
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the lookup, the write or the logging ends here and turns into
                // a false result.
                cAllgemein.Write_ProtokollFehler(EzYield_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString()
                    , System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            return false;
        }
    }
}
