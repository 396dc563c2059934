/*
 * Reads and writes one interface settings row per hotel in table SCHNITTSTELLE_GNAES: an active
 * flag, an interface password and an automatic-availability flag, carried by the Gnaes model.
 * Get_Gnaes looks the row up by HOTEL_ID or, when none exists, builds unsaved defaults with Id
 * Guid.Empty and a generated password. In both cases it then hands the model to
 * Get_MappingKategorie. InsertOrUpdateData writes the model back, choosing update or insert by
 * whether the hotel already has a row, and records the change through Write_ProtokollDaten.
 */
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Data;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Channelmanager
{
    /// <summary>
    /// Settings model for one hotel; Get_Gnaes fills the inherited MappingListen part through
    /// Get_MappingKategorie, and the Display attributes take their labels from
    /// Translation.Admin.Beschriftung resources.
    /// </summary>
    public class Gnaes : MappingListen
    {
        /// <summary>
        /// Key of the stored row; Guid.Empty marks defaults built because the hotel has no row yet.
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
    /// Holds no fields; each method creates its own Functions and SqlFunctions helpers.
    /// </summary>
    public class GnaesFunctions
    {
        public GnaesFunctions()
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
                // Registers the quick-access entry with fixed keys for the edit view; an exception
                // is logged and not rethrown, so the caller gets no sign of failure.
                l_Functions.Set_Schnellzugriff(sHotelId, "GnaesS", "Edit", "", "", sUser,
                                                "Gnaes", "Gnaes");
            }
            catch (Exception l_Exception)
            {
                l_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                  l_Exception.Message, l_Exception.StackTrace);
            }
        }

        /// <summary>
        /// Exceptions here are logged and then rethrown, unlike in the two other methods of this
        /// class.
        /// </summary>
        public Gnaes Get_Gnaes(string sHotelId)
        {
            var l_Functions = new Functions();
            var l_DB = new SqlFunctions();

            DataTable l_Datatable;
            string l_Query;

            try
            {
                Gnaes l_Gnaes_Temp = new Gnaes();

                l_Gnaes_Temp.L_K = new List<Mapping>();

                // The hotel id passes through Check_Eingaben before going between the quotes;
                // InsertOrUpdateData builds its lookup the same way, so both find the same row.
                l_Query = "select * from SCHNITTSTELLE_GNAES where HOTEL_ID='" + l_Functions.Check_Eingaben(sHotelId, true, -1) + "'";

                l_Datatable = l_DB.Get_DataFromDatabase(l_Query);

                if (l_Datatable.Rows.Count > 0)
                {
                    // If several rows share the HOTEL_ID, each pass overwrites the fields and the
                    // last row returned wins.
                    for (int i = 0; i < l_Datatable.Rows.Count; i++)
                    {
                        l_Gnaes_Temp.Id = (System.Guid)l_Functions.Check_NullValues(l_Datatable.Rows[i]["ID"], "GUID");
                        l_Gnaes_Temp.sHotelId = l_Functions.Check_NullValues(l_Datatable.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Convert.ToBoolean on the text accepts only "True" or "False"
                        // (case-insensitive) and throws on anything else.
                        l_Gnaes_Temp.bAktiv = Convert.ToBoolean(l_Functions.Check_NullValues(l_Datatable.Rows[i]["AKTIV"], "BOOL").ToString());
                        l_Gnaes_Temp.sKennwort = l_Functions.Check_NullValues(l_Datatable.Rows[i]["KENNWORT"], "STRING").ToString();
                        l_Gnaes_Temp.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(l_Functions.Check_NullValues(l_Datatable.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());
                    }
                }
                else
                {
                    // No row yet, so the Id is Guid.Empty and both flags are off; a later
                    // InsertOrUpdateData call takes its insert branch because its check is by
                    // HOTEL_ID.
                    l_Gnaes_Temp.Id = Guid.Empty;
                    l_Gnaes_Temp.sHotelId = sHotelId;
                    l_Gnaes_Temp.bAktiv = false;
                    // The default password comes from Get_Zufallskennwort with this character set
                    // and is stored only once InsertOrUpdateData runs.
                    l_Gnaes_Temp.sKennwort = Functions.Get_Zufallskennwort("ABCDEFGHJKLMNPQRSTUVWXYZ23456789");
                    l_Gnaes_Temp.bVerfuegbarkeitAutomatisch = false;
                }

                // Runs on both paths after the fields are set; the instance it returns is what the
                // caller receives.
                l_Gnaes_Temp = l_Functions.Get_MappingKategorie(l_Gnaes_Temp, sHotelId);

                return l_Gnaes_Temp;
            }
            catch (Exception l_Exception)
            {
                l_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                  l_Exception.Message, l_Exception.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Returns true once the write and its protocol entry ran without exception; returns false
        /// for a null argument or after a logged exception.
        /// </summary>
        public bool InsertOrUpdateData(Gnaes Gnaes_Temp, string sUser)
        {
            var l_Functions = new Functions();
            var l_DB = new SqlFunctions();

            try
            {
                if (Gnaes_Temp != null)
                {
                    DataTable l_Datatable;
                    string l_Query;

                    // Existence is decided by HOTEL_ID, but the update targets the object's Id, so
                    // that Id must be the one Get_Gnaes read for this hotel.
                    l_Datatable = l_DB.Get_DataFromDatabase("select * from SCHNITTSTELLE_GNAES where HOTEL_ID='" + l_Functions.Check_Eingaben(Gnaes_Temp.sHotelId, true, -1) + "'");

                    if ((l_Datatable != null) && (l_Datatable.Rows.Count > 0))
                    {
                        // bool values concatenate as "True" or "False", and
                        // DateTime.Now.ToString() uses the current culture's format.
                        l_Query = "update SCHNITTSTELLE_GNAES set " +
                                        "AKTIV='" + Gnaes_Temp.bAktiv + "', " +
                                        "KENNWORT='" + l_Functions.Check_Eingaben(Gnaes_Temp.sKennwort, true, -1) + "', " +
                                        "VERFUEGBARKEIT_AUTOMATISCH='" + Gnaes_Temp.bVerfuegbarkeitAutomatisch + "', " +
                                        "GEAENDERT_VON='" + l_Functions.Check_Eingaben(sUser, true, -1) + "', " +
                                        "GEAENDERT_DATUM='" + System.DateTime.Now.ToString() + "' where ID='" + Gnaes_Temp.Id + "'";

                        l_DB.Save_DataToDatabase(l_Query, false);

                        l_Functions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(Gnaes)), Gnaes_Temp, "BEARBEITEN", "Schnittstelle_Gnaes", sUser,
                                                               Gnaes_Temp.sHotelId, Gnaes_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // The new ID is created here and not written back to Gnaes_Temp, so the
                        // ERSTELLEN protocol entry still gets the object's old Id, Guid.Empty when
                        // it came from the defaults.
                        l_Query = "insert SCHNITTSTELLE_GNAES (ID, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, GEAENDERT_VON, GEAENDERT_DATUM) values ('" +
                                        System.Guid.NewGuid() + "', '" +
                                        l_Functions.Check_Eingaben(Gnaes_Temp.sHotelId, true, -1) + "', '" +
                                        Gnaes_Temp.bAktiv + "', '" +
                                        l_Functions.Check_Eingaben(Gnaes_Temp.sKennwort, true, -1) + "', '" +
                                        Gnaes_Temp.bVerfuegbarkeitAutomatisch + "', '" +
                                        l_Functions.Check_Eingaben(sUser, true, -1) + "', '" +
                                        System.DateTime.Now + "')";

                        l_DB.Save_DataToDatabase(l_Query, false);

                        l_Functions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(Gnaes)), Gnaes_Temp, "ERSTELLEN", "Schnittstelle_Gnaes", sUser,
                                                          Gnaes_Temp.sHotelId, Gnaes_Temp.Id.ToString(), "");
                    }

                    return true;
                }
            }
            catch (Exception l_Exception)
            {
                // Gnaes_Temp cannot be null here, because every statement in the try block sits
                // inside the null check.
                l_Functions.Write_ProtokollFehler(Gnaes_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                  l_Exception.Message, l_Exception.StackTrace);
            }

            return false;
        }
    }
}
