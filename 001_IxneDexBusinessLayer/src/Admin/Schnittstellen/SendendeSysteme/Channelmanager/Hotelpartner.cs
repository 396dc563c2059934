/*
 * Reads and writes one interface settings row per hotel in SCHNITTSTELLE_HOTELPARTNER, limited to
 * rows with TYP 'S', through the Hotelpartner model. Get_Hotelpartner returns the stored row or,
 * if none exists, unsaved defaults whose password is derived from the hotel's ERFASST_DATUM in
 * table HOTEL. In both cases the model then passes through Get_MappingKategorie.
 * InsertOrUpdateData updates the existing 'S' row or inserts one with TYP 'S', and logs the change
 * with Write_ProtokollDaten; Save_Schnellzugriff registers the quick-access entry for the edit
 * view.
 */
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Data;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Channelmanager
{
    /// <summary>
    /// Settings model for one hotel; the Display attributes resolve labels from
    /// Translation.Admin.Beschriftung, and the MappingListen part is filled by
    /// Get_MappingKategorie.
    /// </summary>
    public class Hotelpartner : MappingListen
    {
        /// <summary>
        /// Row key; Guid.Empty means the values are defaults not yet saved.
        /// </summary>
        public System.Guid Id { get; set; }
        public string sHotelId { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public bool bAktiv { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Schnittstellenpasswort", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sKennwort { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "VerfuegbarkeitAutomatisch", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public bool bVerfuegbarkeitAutomatisch { get; set; }
    }

    /// <summary>
    /// Keeps no state; every method makes fresh Functions and SqlFunctions objects.
    /// </summary>
    public class HotelpartnerFunctions
    {
        public HotelpartnerFunctions()
        { }

        /// <summary>
        /// Schnellzugriff anlegen
        /// </summary>
        /// <param name="sHotelId">HotelId</param>
        /// <param name="sUser">Schnellzugriff duer User updaten</param>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            var l_Functions = new Functions();

            try
            {
                // Fixed keys name the edit view; a failure is written to the error protocol and
                // swallowed.
                l_Functions.Set_Schnellzugriff(sHotelId, "HotelpartnerS", "Edit", "", "", sUser,
                                                "Hotelpartner", "Hotelpartner");
            }
            catch (Exception l_Exception)
            {
                l_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                  l_Exception.Message, l_Exception.StackTrace);
            }
        }

        /// <summary>
        /// Logs and rethrows any exception, so callers must handle failures of the query or of
        /// Get_MappingKategorie.
        /// </summary>
        public Hotelpartner Get_Hotelpartner(string sHotelId)
        {
            var l_Functions = new Functions();
            var l_DB = new SqlFunctions();

            DataTable l_Datatable;
            string l_Query;

            try
            {
                Hotelpartner l_Hotelpartner_Temp = new Hotelpartner();

                l_Hotelpartner_Temp.L_K = new List<Mapping>();

                // Only TYP 'S' rows are read; InsertOrUpdateData checks for and inserts the same
                // TYP, so rows of other TYP values in this table are not touched here.
                l_Query = "select * from SCHNITTSTELLE_HOTELPARTNER where TYP='S' and HOTEL_ID='" + l_Functions.Check_Eingaben(sHotelId, true, -1) + "'";

                l_Datatable = l_DB.Get_DataFromDatabase(l_Query);

                if (l_Datatable.Rows.Count > 0)
                {
                    // With more than one matching row, later rows overwrite earlier ones and the
                    // last one read is returned.
                    for (int i = 0; i < l_Datatable.Rows.Count; i++)
                    {
                        l_Hotelpartner_Temp.Id = (System.Guid)l_Functions.Check_NullValues(l_Datatable.Rows[i]["ID"], "GUID");
                        l_Hotelpartner_Temp.sHotelId = l_Functions.Check_NullValues(l_Datatable.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // The BOOL value goes to text and back through Convert.ToBoolean, which
                        // throws unless the text is "True" or "False".
                        l_Hotelpartner_Temp.bAktiv = Convert.ToBoolean(l_Functions.Check_NullValues(l_Datatable.Rows[i]["AKTIV"], "BOOL").ToString());
                        l_Hotelpartner_Temp.sKennwort = l_Functions.Check_NullValues(l_Datatable.Rows[i]["KENNWORT"], "STRING").ToString();
                        l_Hotelpartner_Temp.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(l_Functions.Check_NullValues(l_Datatable.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());
                    }
                }
                else
                {
                    DateTime l_Datum;

                    // The current time stays as the fallback when HOTEL has no row for sHotelId.
                    l_Datum = DateTime.Now;

                    l_Query = "select ERFASST_DATUM from HOTEL where HOTEL_ID='" + l_Functions.Check_Eingaben(sHotelId, true, -1) + "'";

                    l_Datatable = l_DB.Get_DataFromDatabase(l_Query);

                    if (l_Datatable.Rows.Count > 0)
                    {
                        for (int i = 0; i < l_Datatable.Rows.Count; i++)
                        {
                            // The value is made text and parsed again with Convert.ToDateTime
                            // under the current culture; with several HOTEL rows the last one
                            // wins.
                            l_Datum = Convert.ToDateTime(l_Functions.Check_NullValues(l_Datatable.Rows[i]["ERFASST_DATUM"], "DATETIME").ToString());
                        }
                    }

                    // Guid.Empty makes a later save insert a new row rather than update one.
                    l_Hotelpartner_Temp.Id = Guid.Empty;
                    l_Hotelpartner_Temp.sHotelId = sHotelId;
                    l_Hotelpartner_Temp.bAktiv = false;
                    // The default password is ten digits: two each for day, month, year, hour and
                    // minute. So repeated loads of an unsaved hotel give the same value unless the
                    // current-time fallback was used.
                    l_Hotelpartner_Temp.sKennwort = l_Datum.ToString("ddMMyyHHmm");
                    l_Hotelpartner_Temp.bVerfuegbarkeitAutomatisch = false;
                }

                // Called on both paths; its returned instance replaces the local one.
                l_Hotelpartner_Temp = l_Functions.Get_MappingKategorie(l_Hotelpartner_Temp, sHotelId);

                return l_Hotelpartner_Temp;
            }
            catch (Exception l_Exception)
            {
                l_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                  l_Exception.Message, l_Exception.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// True after a completed update or insert with its protocol entry; false when the argument
        /// is null or an exception was logged.
        /// </summary>
        public bool InsertOrUpdateData(Hotelpartner Hotelpartner_Temp, string sUser)
        {
            var l_Functions = new Functions();
            var l_DB = new SqlFunctions();

            try
            {
                if (Hotelpartner_Temp != null)
                {
                    DataTable l_Datatable;
                    string l_Query;

                    // The lookup uses HOTEL_ID and TYP 'S', while the update filters by ID only,
                    // so the object's Id has to be the one read for this hotel.
                    l_Datatable = l_DB.Get_DataFromDatabase("select * from SCHNITTSTELLE_HOTELPARTNER where TYP='S' and HOTEL_ID='" + l_Functions.Check_Eingaben(Hotelpartner_Temp.sHotelId, true, -1) + "'");

                    if ((l_Datatable != null) && (l_Datatable.Rows.Count > 0))
                    {
                        // Booleans appear as "True"/"False", and the change date is formatted with
                        // the current culture.
                        l_Query = "update SCHNITTSTELLE_HOTELPARTNER set " +
                                        "AKTIV='" + Hotelpartner_Temp.bAktiv + "', " +
                                        "KENNWORT='" + l_Functions.Check_Eingaben(Hotelpartner_Temp.sKennwort, true, -1) + "', " +
                                        "VERFUEGBARKEIT_AUTOMATISCH='" + Hotelpartner_Temp.bVerfuegbarkeitAutomatisch + "', " +
                                        "GEAENDERT_VON='" + l_Functions.Check_Eingaben(sUser, true, -1) + "', " +
                                        "GEAENDERT_DATUM='" + System.DateTime.Now.ToString() + "' where ID='" + Hotelpartner_Temp.Id + "'";

                        l_DB.Save_DataToDatabase(l_Query, false);

                        l_Functions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(Hotelpartner)), Hotelpartner_Temp, "BEARBEITEN", "Schnittstelle_Hotelpartner", sUser,
                                                               Hotelpartner_Temp.sHotelId, Hotelpartner_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // TYP 'S' is written explicitly so this row matches the filter used for
                        // reading and for the existence check.
                        l_Query = "insert SCHNITTSTELLE_HOTELPARTNER (ID, HOTEL_ID, TYP, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, GEAENDERT_VON, GEAENDERT_DATUM) values ('" +
                                        System.Guid.NewGuid() + "', '" +
                                        l_Functions.Check_Eingaben(Hotelpartner_Temp.sHotelId, true, -1) + "', 'S', '" +
                                        Hotelpartner_Temp.bAktiv + "', '" +
                                        l_Functions.Check_Eingaben(Hotelpartner_Temp.sKennwort, true, -1) + "', '" +
                                        Hotelpartner_Temp.bVerfuegbarkeitAutomatisch + "', '" +
                                        l_Functions.Check_Eingaben(sUser, true, -1) + "', '" +
                                        System.DateTime.Now + "')";

                        l_DB.Save_DataToDatabase(l_Query, false);

                        l_Functions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(Hotelpartner)), Hotelpartner_Temp, "ERSTELLEN", "Schnittstelle_Hotelpartner", sUser,
                                                          Hotelpartner_Temp.sHotelId, Hotelpartner_Temp.Id.ToString(), "");
                    }

                    return true;
                }
            }
            catch (Exception l_Exception)
            {
                // Hotelpartner_Temp is non-null whenever this runs, since nothing outside its null
                // check can throw in the try block.
                l_Functions.Write_ProtokollFehler(Hotelpartner_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                  l_Exception.Message, l_Exception.StackTrace);
            }

            // Reached after a null argument or a logged exception.
            return false;
        }
    }
}
