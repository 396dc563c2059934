/*
 * Reads and writes a hotel's Spider interface settings in table SCHNITTSTELLE_SPIDER, and only
 * touches rows whose TYP is 'S'. Get_Spider selects the TYP 'S' row for the hotel, or builds
 * defaults, and then adds the category mappings. InsertOrUpdateData repeats that lookup to decide
 * between an UPDATE keyed on the object's Id and an INSERT that writes TYP 'S', so newly inserted
 * rows are found by later lookups. Every change is also logged to the transfer protocol.
 * Save_Schnellzugriff registers a quick-access entry on its own. No state is kept between calls.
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
    public class SpiderFunctions
    {
        /// <summary>Schnittstelle für Schnellzugriff abspeichern</summary>
        /// <param name="sHotelId">Hotel-Id</param>
        /// <param name="sUser">Benutzername</param>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions CaesarFunctions = new Functions();

            try
            {
                // Quick access is stored under "SpiderS" with action "Edit". Exceptions are logged
                // and not passed on.
                CaesarFunctions.Set_Schnellzugriff(sHotelId, "SpiderS", "Edit", "", "", sUser, "Spider", "Spider");
            }
            catch (Exception e)
            {
                CaesarFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }
        }

        /// <summary>Alle Schnittstelle Spider für Hotel lesen</summary>
        /// <param name="sHotelId">Hotel-Id</param>
        /// <returns>Schnittstelle Spider als Objekt</returns>
        public Spider Get_Spider(string sHotelId)
        {
            Functions CaesarFunctions = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                Spider Spider_Temp = new Spider
                {
                    L_K = new List<Mapping>()
                };

                //Gebe ausgewählten Datensatz an
                String sql = "select * from SCHNITTSTELLE_SPIDER where TYP='S' and HOTEL_ID='" + CaesarFunctions.Check_Eingaben(sHotelId, true, -1) + "'";
                // The TYP='S' condition limits the result to these rows, so other TYP values for
                // the same hotel are never loaded here.
                DataTable dt = SqlFunctions_Temp.Get_DataFromDatabase(sql);

                if (dt.Rows.Count > 0)
                {
                    // Each row overwrites the object's fields, so the last matching row determines
                    // the result.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        Spider_Temp.Id = (Guid)CaesarFunctions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        Spider_Temp.sHotelId = CaesarFunctions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Convert.ToBoolean parses the text "True" or "False"; any other text
                        // throws and ends in the catch below.
                        Spider_Temp.bAktiv = Convert.ToBoolean(CaesarFunctions.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL").ToString());
                        Spider_Temp.sKennwort = CaesarFunctions.Check_NullValues(dt.Rows[i]["KENNWORT"], "STRING").ToString();
                        Spider_Temp.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(CaesarFunctions.Check_NullValues(dt.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());
                    }
                }
                else
                {
                    // Without a row, the object gets defaults: empty ID, inactive, no automatic
                    // sending. The password comes from Get_Zufallskennwort with the hex digit
                    // characters. Nothing is written to the database.
                    Spider_Temp.Id = Guid.Empty;
                    Spider_Temp.sHotelId = sHotelId;
                    Spider_Temp.bAktiv = false;
                    Spider_Temp.sKennwort = Functions.Get_Zufallskennwort("0123456789ABCDEF");
                    Spider_Temp.bVerfuegbarkeitAutomatisch = false;
                }

                // Mappings are attached on both paths, after the scalar fields.
                Spider_Temp = CaesarFunctions.Get_MappingKategorie(Spider_Temp, sHotelId);

                return Spider_Temp;
            }
            catch (Exception e)
            {
                CaesarFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                // The exception is logged and rethrown, so the caller still sees it.
                throw;
            }
        }

        /// <summary>Schnittstelle anlegen, wenn nicht bereits vorhanden ist</summary>
        /// <param name="Spider_Temp">Spider-Objekt</param>
        /// <param name="sUser">Benutzer</param>
        /// <returns>Rückgabewert, ob Ausführung erfolgreich war</returns>
        public Boolean InsertOrUpdateData(Spider Spider_Temp, String sUser)
        {
            Functions CaesarFunctions = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                //Prüfe, ob Spider bereits vorhanden ist, dann ändern wir das Objekt ab, ansonsten erstellen wir ein neues Objekt
                if (Spider_Temp != null)
                {
                    // The same TYP='S' filter as in Get_Spider, so the insert/update choice
                    // matches what Get_Spider sees.
                    String sql = "select * from SCHNITTSTELLE_SPIDER where TYP='S' and HOTEL_ID='" + CaesarFunctions.Check_Eingaben(Spider_Temp.sHotelId, true, -1) + "'";
                    DataTable dt = SqlFunctions_Temp.Get_DataFromDatabase(sql);

                    // A null table is treated like zero rows and leads to the insert.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        //Objekt Spider abändern
                        sql = "update SCHNITTSTELLE_SPIDER set " +
                                "AKTIV='" + Spider_Temp.bAktiv + "', " +
                                "KENNWORT='" + CaesarFunctions.Check_Eingaben(Spider_Temp.sKennwort, true, -1) + "', " +
                                "VERFUEGBARKEIT_AUTOMATISCH='" + Spider_Temp.bVerfuegbarkeitAutomatisch + "', " +
                                //Protokollfelder
                                "GEAENDERT_VON='" + CaesarFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                                "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' " +
                                "where ID='" + Spider_Temp.Id.ToString() + "'";
                        // The WHERE clause uses only Spider_Temp.Id, without TYP or hotel ID, so
                        // the object must hold the stored ID. Booleans become "True"/"False", and
                        // the date uses the current culture's format.
                        SqlFunctions_Temp.Save_DataToDatabase(sql, false);

                        //Daten in Übergabeprotokoll für diese Schnittstelle schreiben
                        CaesarFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Spider)), Spider_Temp, "BEARBEITEN", "Schnittstelle_Spider", sUser, Spider_Temp.sHotelId, Spider_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // The literal 'S' in TYP keeps the new row visible to the filtered selects
                        // above. Its new Guid is not copied to Spider_Temp.Id, so the protocol
                        // entry below gets the incoming ID.
                        sql = "insert SCHNITTSTELLE_SPIDER (ID, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, TYP, GEAENDERT_VON, GEAENDERT_DATUM) " +
                              "values ('" + Guid.NewGuid().ToString() + "', '" +
                                            CaesarFunctions.Check_Eingaben(Spider_Temp.sHotelId, true, -1) + "', '" +
                                            Spider_Temp.bAktiv + "', '" +
                                            CaesarFunctions.Check_Eingaben(Spider_Temp.sKennwort, true, -1) + "', '" +
                                            Spider_Temp.bVerfuegbarkeitAutomatisch + "', 'S', '" +
                                            CaesarFunctions.Check_Eingaben(sUser, true, -1) + "', '" +
                                            DateTime.Now.ToString() + "')";
                        SqlFunctions_Temp.Save_DataToDatabase(sql, false);

                        //Daten in Übergabeprotokoll für diese Schnittstelle schreiben
                        CaesarFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Spider)), Spider_Temp, "ERSTELLEN", "Schnittstelle_Spider", sUser, Spider_Temp.sHotelId, Spider_Temp.Id.ToString(), "");
                    }

                    // Returned only after save and protocol logging both completed.
                    return true;
                }
            }
            catch (Exception e)
            {
                // Spider_Temp is non-null here, because the null case never enters the try body's
                // branch. The method logs the error and then returns false.
                CaesarFunctions.Write_ProtokollFehler(Spider_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }

            //Wenn man bis hier hin kommt, dann ist die Aktion fehlgeschlagen
            return false;
        }
    }
}
