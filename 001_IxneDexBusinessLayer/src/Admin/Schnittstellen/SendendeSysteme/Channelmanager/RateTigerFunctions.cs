/*
 * Reads and writes a hotel's RateTiger interface settings in table SCHNITTSTELLE_RATETIGER, and
 * registers a quick-access entry for them. Get_RateTiger returns the stored row, or a default
 * object with an empty ID and a generated password if the hotel has none, and then adds the
 * category mappings. InsertOrUpdateData writes such an object back, choosing update or insert by
 * whether a row exists for its hotel ID, and logs the change in the transfer protocol. Each method
 * creates its own Functions and SqlFunctions helpers, so calls share no state. An update only
 * reaches the row when the object carries the ID that Get_RateTiger read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Data;
using System.ComponentModel.DataAnnotations;
using IxneDex.Translation.Admin;
using IxneDex.Database;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Channelmanager
{
    public class RateTigerFunctions
    {
        /// <summary>Schnittstelle für Schnellzugriff abspeichern</summary>
        /// <param name="sHotelId">Hotel-Id</param>
        /// <param name="sUser">Benutzername</param>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions CaesarFunctions = new Functions();

            try
            {
                // Fixed key "RateTigerS" with action "Edit". Any exception is logged below and
                // swallowed, so the caller never learns of a failure.
                CaesarFunctions.Set_Schnellzugriff(sHotelId, "RateTigerS", "Edit", "", "", sUser, "RateTiger", "RateTiger");
            }
            catch (Exception e)
            {
                CaesarFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }
        }

        /// <summary>Alle Schnittstelle RateTiger für Hotel lesen</summary>
        /// <param name="sHotelId">Hotel-Id</param>
        /// <returns>Schnittstelle RateTiger als Objekt</returns>
        public RateTiger Get_RateTiger(string sHotelId)
        {
            Functions CaesarFunctions = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                RateTiger RateTiger_Temp = new RateTiger
                {
                    L_K = new List<Mapping>()
                };

                //Gebe ausgewählten Datensatz an
                String sql = "select * from SCHNITTSTELLE_RATETIGER where HOTEL_ID='" + CaesarFunctions.Check_Eingaben(sHotelId, true, -1) + "'";
                // The hotel ID goes through Check_Eingaben before it is spliced into the SQL text.
                // Every string value in this class is handled the same way.
                DataTable dt = SqlFunctions_Temp.Get_DataFromDatabase(sql);

                if (dt.Rows.Count > 0)
                {
                    // Every row overwrites the same object, so if one hotel has several rows, the
                    // last one wins. For example, rows A then B leave B's ID and password.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        RateTiger_Temp.Id = (Guid)CaesarFunctions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        RateTiger_Temp.sHotelId = CaesarFunctions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // The value from Check_NullValues is turned into text and parsed by
                        // Convert.ToBoolean. That accepts only "True" or "False", in any case, and
                        // throws FormatException for anything else.
                        RateTiger_Temp.bAktiv = Convert.ToBoolean(CaesarFunctions.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL").ToString());
                        RateTiger_Temp.sKennwort = CaesarFunctions.Check_NullValues(dt.Rows[i]["KENNWORT"], "STRING").ToString();
                        RateTiger_Temp.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(CaesarFunctions.Check_NullValues(dt.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());
                    }
                }
                else
                {
                    // With no stored row, the object gets Guid.Empty as its ID and stays inactive.
                    // It receives a new password from Get_Zufallskennwort, passed the sixteen hex
                    // digit characters. Nothing is saved here.
                    RateTiger_Temp.Id = Guid.Empty;
                    RateTiger_Temp.sHotelId = sHotelId;
                    RateTiger_Temp.bAktiv = false;
                    RateTiger_Temp.sKennwort = Functions.Get_Zufallskennwort("0123456789ABCDEF");
                    RateTiger_Temp.bVerfuegbarkeitAutomatisch = false;
                }

                // Category mappings are added in both branches, so a default object carries them
                // too.
                RateTiger_Temp = CaesarFunctions.Get_MappingKategorie(RateTiger_Temp, sHotelId);

                return RateTiger_Temp;
            }
            catch (Exception e)
            {
                CaesarFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                // The exception is rethrown after logging, with its stack intact, so callers must
                // handle it.
                throw;
            }
        }

        /// <summary>Schnittstelle anlegen, wenn nicht bereits vorhanden ist</summary>
        /// <param name="RateTiger_Temp">RateTiger-Objekt</param>
        /// <param name="sUser">Benutzer</param>
        /// <returns>Rückgabewert, ob Ausführung erfolgreich war</returns>
        public Boolean InsertOrUpdateData(RateTiger RateTiger_Temp, String sUser)
        {
            Functions CaesarFunctions = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                //Prüfe, ob RateTiger bereits vorhanden ist, dann ändern wir das Objekt ab, ansonsten erstellen wir ein neues Objekt
                if (RateTiger_Temp != null)
                {
                    // A null argument skips this block and falls through to return false without
                    // any log entry.
                    String sql = "select * from SCHNITTSTELLE_RATETIGER where HOTEL_ID='" + CaesarFunctions.Check_Eingaben(RateTiger_Temp.sHotelId, true, -1) + "'";
                    DataTable dt = SqlFunctions_Temp.Get_DataFromDatabase(sql);

                    // An existing row for the hotel selects update; a null table counts as no row.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        //Objekt RateTiger abändern
                        sql = "update SCHNITTSTELLE_RATETIGER set " +
                                "AKTIV='" + RateTiger_Temp.bAktiv + "', " +
                                "KENNWORT='" + CaesarFunctions.Check_Eingaben(RateTiger_Temp.sKennwort, true, -1) + "', " +
                                "VERFUEGBARKEIT_AUTOMATISCH='" + RateTiger_Temp.bVerfuegbarkeitAutomatisch + "', " +
                                //Protokollfelder
                                "GEAENDERT_VON='" + CaesarFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                                "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' " +
                                "where ID='" + RateTiger_Temp.Id.ToString() + "'";
                        // The WHERE clause matches RateTiger_Temp.Id, not the row found above, so
                        // the object must carry the stored ID or no row matches. Booleans are
                        // written as "True"/"False", and GEAENDERT_DATUM as DateTime.Now in the
                        // current culture's format.
                        SqlFunctions_Temp.Save_DataToDatabase(sql, false);

                        //Daten in Übergabeprotokoll für diese Schnittstelle schreiben
                        CaesarFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(RateTiger)), RateTiger_Temp, "BEARBEITEN", "Schnittstelle_RateTiger", sUser, RateTiger_Temp.sHotelId, RateTiger_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // The new row gets a fresh Guid that is not copied back to RateTiger_Temp.
                        // The protocol entry below therefore receives the ID the object arrived
                        // with, for example Guid.Empty from a default object.
                        sql = "insert SCHNITTSTELLE_RATETIGER (ID, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, GEAENDERT_VON, GEAENDERT_DATUM) " +
                              "values ('" + Guid.NewGuid().ToString() + "', '" +
                                            CaesarFunctions.Check_Eingaben(RateTiger_Temp.sHotelId, true, -1) + "', '" +
                                            RateTiger_Temp.bAktiv + "', '" +
                                            CaesarFunctions.Check_Eingaben(RateTiger_Temp.sKennwort, true, -1) + "', '" +
                                            RateTiger_Temp.bVerfuegbarkeitAutomatisch + "', '" +
                                            CaesarFunctions.Check_Eingaben(sUser, true, -1) + "', '" +
                                            DateTime.Now.ToString() + "')";
                        SqlFunctions_Temp.Save_DataToDatabase(sql, false);

                        //Daten in Übergabeprotokoll für diese Schnittstelle schreiben
                        CaesarFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(RateTiger)), RateTiger_Temp, "ERSTELLEN", "Schnittstelle_RateTiger", sUser, RateTiger_Temp.sHotelId, RateTiger_Temp.Id.ToString(), "");
                    }

                    return true;
                }
            }
            catch (Exception e)
            {
                // RateTiger_Temp cannot be null here, because only the non-null branch can throw.
                // The error is logged and the method returns false.
                CaesarFunctions.Write_ProtokollFehler(RateTiger_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }

            //Wenn man bis hier hin kommt, dann ist die Aktion fehlgeschlagen
            return false;
        }
    }
}
