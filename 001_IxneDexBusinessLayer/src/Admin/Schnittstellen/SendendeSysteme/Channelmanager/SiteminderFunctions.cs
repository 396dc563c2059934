/*
 * Loads and saves a hotel's Siteminder interface settings in table SCHNITTSTELLE_SITEMINDER,
 * including the hotel name column, and stores a quick-access entry for them. Get_Siteminder builds
 * an object from the hotel's row, or defaults when no row exists, then passes it through
 * Get_MappingKategorie. InsertOrUpdateData checks again whether a row exists for the object's
 * hotel ID and runs either an UPDATE keyed on the object's Id or an INSERT with a new ID. Both
 * branches then log the object through an XmlSerializer in the transfer protocol. Each call
 * creates fresh helper objects, so calls share no state. Loading before saving keeps the Id in
 * step with the stored row.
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
    public class SiteminderFunctions
    {
        /// <summary>Schnittstelle für Schnellzugriff abspeichern</summary>
        /// <param name="sHotelId">Hotel-Id</param>
        /// <param name="sUser">Benutzername</param>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions CaesarFunctions = new Functions();

            try
            {
                // The key "SiteminderS" with action "Edit" is fixed. Failures are only logged in
                // the catch below, never passed on to the caller.
                CaesarFunctions.Set_Schnellzugriff(sHotelId, "SiteminderS", "Edit", "", "", sUser, "Siteminder", "Siteminder");
            }
            catch (Exception e)
            {
                CaesarFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }
        }

        /// <summary>Alle Schnittstelle Siteminder für Hotel lesen</summary>
        /// <param name="sHotelId">Hotel-Id</param>
        /// <returns>Schnittstelle Siteminder als Objekt</returns>
        public Siteminder Get_Siteminder(string sHotelId)
        {
            Functions CaesarFunctions = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                Siteminder Siteminder_Temp = new Siteminder
                {
                    L_K = new List<Mapping>()
                };

                //Gebe ausgewählten Datensatz an
                String sql = "select * from SCHNITTSTELLE_SITEMINDER where HOTEL_ID='" + CaesarFunctions.Check_Eingaben(sHotelId, true, -1) + "'";
                // Check_Eingaben is applied to the hotel ID before concatenation into the query.
                DataTable dt = SqlFunctions_Temp.Get_DataFromDatabase(sql);

                // The row count is read without a null check on dt, unlike InsertOrUpdateData.
                if (dt.Rows.Count > 0)
                {
                    // Each row overwrites every field of the single object, so with two rows for
                    // one hotel the second row's values are returned.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        Siteminder_Temp.Id = (Guid)CaesarFunctions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        Siteminder_Temp.sHotelId = CaesarFunctions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Check_NullValues gives an object whose text must be "True" or "False"
                        // for Convert.ToBoolean. Any other text throws FormatException, which is
                        // logged and rethrown below.
                        Siteminder_Temp.bAktiv = Convert.ToBoolean(CaesarFunctions.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL").ToString());
                        Siteminder_Temp.sKennwort = CaesarFunctions.Check_NullValues(dt.Rows[i]["KENNWORT"], "STRING").ToString();
                        // The hotel name is read only in this class; the RateTiger and Spider
                        // readers have no such column.
                        Siteminder_Temp.sHotelname = CaesarFunctions.Check_NullValues(dt.Rows[i]["HOTELNAME"], "STRING").ToString();
                        Siteminder_Temp.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(CaesarFunctions.Check_NullValues(dt.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());
                    }
                }
                else
                {
                    // For a hotel without a row, the defaults are: empty ID, inactive, no
                    // automatic sending, and an empty hotel name. The password comes from
                    // Get_Zufallskennwort, given only the ten decimal digits rather than the hex
                    // set the other two channel managers use.
                    Siteminder_Temp.Id = Guid.Empty;
                    Siteminder_Temp.sHotelId = sHotelId;
                    Siteminder_Temp.bAktiv = false;
                    Siteminder_Temp.sKennwort = Functions.Get_Zufallskennwort("0123456789");
                    Siteminder_Temp.bVerfuegbarkeitAutomatisch = false;
                    Siteminder_Temp.sHotelname = "";
                }

                // Mappings are added on both paths before the object is returned.
                Siteminder_Temp = CaesarFunctions.Get_MappingKategorie(Siteminder_Temp, sHotelId);

                return Siteminder_Temp;
            }
            catch (Exception e)
            {
                CaesarFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                // The error is logged first and then rethrown unchanged.
                throw;
            }
        }

        /// <summary>Schnittstelle anlegen, wenn nicht bereits vorhanden ist</summary>
        /// <param name="Siteminder_Temp">Siteminder-Objekt</param>
        /// <param name="sUser">Benutzer</param>
        /// <returns>Rückgabewert, ob Ausführung erfolgreich war</returns>
        public Boolean InsertOrUpdateData(Siteminder Siteminder_Temp, String sUser)
        {
            Functions CaesarFunctions = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                //Prüfe, ob Siteminder bereits vorhanden ist, dann ändern wir das Objekt ab, ansonsten erstellen wir ein neues Objekt
                if (Siteminder_Temp != null)
                {
                    // This repeats the lookup from Get_Siteminder, so the choice between update
                    // and insert depends on the database, not on whether Id is Guid.Empty.
                    String sql = "select * from SCHNITTSTELLE_SITEMINDER where HOTEL_ID='" + CaesarFunctions.Check_Eingaben(Siteminder_Temp.sHotelId, true, -1) + "'";
                    DataTable dt = SqlFunctions_Temp.Get_DataFromDatabase(sql);

                    // Either a null table or zero rows leads to the insert branch.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        //Objekt Siteminder abändern
                        sql = "update SCHNITTSTELLE_SITEMINDER set " +
                                "AKTIV='" + Siteminder_Temp.bAktiv + "', " +
                                "KENNWORT='" + CaesarFunctions.Check_Eingaben(Siteminder_Temp.sKennwort, true, -1) + "', " +
                                "VERFUEGBARKEIT_AUTOMATISCH='" + Siteminder_Temp.bVerfuegbarkeitAutomatisch + "', " +
                                "HOTELNAME='" + CaesarFunctions.Check_Eingaben(Siteminder_Temp.sHotelname, true, -1) + "', " +
                                //Protokollfelder
                                "GEAENDERT_VON='" + CaesarFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                                "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' " +
                                "where ID='" + Siteminder_Temp.Id.ToString() + "'";
                        // The UPDATE targets Siteminder_Temp.Id rather than the ID of the row just
                        // found, so it changes nothing unless the object holds the stored ID.
                        // Boolean values are written as "True"/"False", and the date as
                        // DateTime.Now.ToString() in the current culture.
                        SqlFunctions_Temp.Save_DataToDatabase(sql, false);

                        //Daten in Übergabeprotokoll für diese Schnittstelle schreiben
                        CaesarFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Siteminder)), Siteminder_Temp, "BEARBEITEN", "Schnittstelle_Siteminder", sUser, Siteminder_Temp.sHotelId, Siteminder_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // HOTELNAME is written in both statements. The generated Guid stays only
                        // in the SQL text; Siteminder_Temp.Id is not updated, so the protocol
                        // entry gets the caller's ID.
                        sql = "insert SCHNITTSTELLE_SITEMINDER (ID, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, HOTELNAME, GEAENDERT_VON, GEAENDERT_DATUM) " +
                              "values ('" + Guid.NewGuid().ToString() + "', '" +
                                            CaesarFunctions.Check_Eingaben(Siteminder_Temp.sHotelId, true, -1) + "', '" +
                                            Siteminder_Temp.bAktiv + "', '" +
                                            CaesarFunctions.Check_Eingaben(Siteminder_Temp.sKennwort, true, -1) + "', '" +
                                            Siteminder_Temp.bVerfuegbarkeitAutomatisch + "', '" +
                                            CaesarFunctions.Check_Eingaben(Siteminder_Temp.sHotelname, true, -1) + "', '" +
                                            CaesarFunctions.Check_Eingaben(sUser, true, -1) + "', '" +
                                            DateTime.Now.ToString() + "')";
                        SqlFunctions_Temp.Save_DataToDatabase(sql, false);

                        //Daten in Übergabeprotokoll für diese Schnittstelle schreiben
                        CaesarFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Siteminder)), Siteminder_Temp, "ERSTELLEN", "Schnittstelle_Siteminder", sUser, Siteminder_Temp.sHotelId, Siteminder_Temp.Id.ToString(), "");
                    }

                    // True means both the save and the protocol call finished without an
                    // exception.
                    return true;
                }
            }
            catch (Exception e)
            {
                // Only code inside the non-null branch can throw, so Siteminder_Temp is set here.
                // After logging, control reaches return false.
                CaesarFunctions.Write_ProtokollFehler(Siteminder_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }

            //Wenn man bis hier hin kommt, dann ist die Aktion fehlgeschlagen
            return false;
        }
    }
}
