/*
 * Keeps one interface settings row per hotel in SCHNITTSTELLE_PARITYRATE, with active flag,
 * password and automatic-availability flag in the Parityrate model. Get_Parityrate reads the
 * hotel's row, or fills unsaved defaults with a password from Get_Zufallskennwort, and then runs
 * the model through Get_MappingKategorie. InsertOrUpdateData writes it back: it updates by ID when
 * a row with the hotel id exists and inserts a new row otherwise. In both cases it adds a protocol
 * entry, and Save_Schnellzugriff records a quick-access link to the edit view.
 */
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Data;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Channelmanager
{
    /// <summary>
    /// Per-hotel settings model; labels come from Translation.Admin.Beschriftung through the
    /// Display attributes, and Get_MappingKategorie fills the inherited MappingListen part.
    /// </summary>
    public class Parityrate : MappingListen
    {
        /// <summary>
        /// Database key; Guid.Empty signals defaults that have not been saved.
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
    /// Stateless; Functions and SqlFunctions are created anew inside each method.
    /// </summary>
    public class ParityrateFunctions
    {
        public ParityrateFunctions()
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
                // Creates the quick-access entry with fixed keys; exceptions are logged and not
                // passed on.
                l_Functions.Set_Schnellzugriff(sHotelId, "ParityrateS", "Edit", "", "", sUser,
                                                "Parityrate", "Parityrate");
            }
            catch (Exception l_Exception)
            {
                l_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                  l_Exception.Message, l_Exception.StackTrace);
            }
        }

        /// <summary>
        /// Exceptions are logged and rethrown here, whereas the save methods swallow them.
        /// </summary>
        public Parityrate Get_Parityrate(string sHotelId)
        {
            var l_Functions = new Functions();
            var l_DB = new SqlFunctions();

            DataTable l_Datatable;
            string l_Query;

            try
            {
                Parityrate l_Parityrate_Temp = new Parityrate();

                l_Parityrate_Temp.L_K = new List<Mapping>();

                // Check_Eingaben prepares the hotel id before it is quoted into the query; the
                // save path uses the same call for its lookup.
                l_Query = "select * from SCHNITTSTELLE_PARITYRATE where HOTEL_ID='" + l_Functions.Check_Eingaben(sHotelId, true, -1) + "'";

                l_Datatable = l_DB.Get_DataFromDatabase(l_Query);

                if (l_Datatable.Rows.Count > 0)
                {
                    // Every matching row overwrites the same fields, leaving the last row's
                    // values.
                    for (int i = 0; i < l_Datatable.Rows.Count; i++)
                    {
                        l_Parityrate_Temp.Id = (System.Guid)l_Functions.Check_NullValues(l_Datatable.Rows[i]["ID"], "GUID");
                        l_Parityrate_Temp.sHotelId = l_Functions.Check_NullValues(l_Datatable.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Convert.ToBoolean throws unless the text reads "True" or "False",
                        // ignoring case.
                        l_Parityrate_Temp.bAktiv = Convert.ToBoolean(l_Functions.Check_NullValues(l_Datatable.Rows[i]["AKTIV"], "BOOL").ToString());
                        l_Parityrate_Temp.sKennwort = l_Functions.Check_NullValues(l_Datatable.Rows[i]["KENNWORT"], "STRING").ToString();
                        l_Parityrate_Temp.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(l_Functions.Check_NullValues(l_Datatable.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());
                    }
                }
                else
                {
                    // Without a row, the Id stays Guid.Empty so a later InsertOrUpdateData takes
                    // its insert branch.
                    l_Parityrate_Temp.Id = Guid.Empty;
                    l_Parityrate_Temp.sHotelId = sHotelId;
                    l_Parityrate_Temp.bAktiv = false;
                    // The password is generated by Get_Zufallskennwort from this character set and
                    // stays unsaved until InsertOrUpdateData runs.
                    l_Parityrate_Temp.sKennwort = Functions.Get_Zufallskennwort("0123456789ABCDEF");
                    l_Parityrate_Temp.bVerfuegbarkeitAutomatisch = false;
                }

                // Applies to both loaded and default objects; the returned instance is handed to
                // the caller.
                l_Parityrate_Temp = l_Functions.Get_MappingKategorie(l_Parityrate_Temp, sHotelId);

                return l_Parityrate_Temp;
            }
            catch (Exception l_Exception)
            {
                l_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                  l_Exception.Message, l_Exception.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Gives true after the write and protocol entry finish, false for a null argument or after
        /// an exception that was logged and swallowed.
        /// </summary>
        public bool InsertOrUpdateData(Parityrate Parityrate_Temp, string sUser)
        {
            var l_Functions = new Functions();
            var l_DB = new SqlFunctions();

            try
            {
                if (Parityrate_Temp != null)
                {
                    DataTable l_Datatable;
                    string l_Query;

                    // Whether to update or insert depends on HOTEL_ID alone, yet the update
                    // selects by the object's Id, so that Id must match the row Get_Parityrate
                    // read.
                    l_Datatable = l_DB.Get_DataFromDatabase("select * from SCHNITTSTELLE_PARITYRATE where HOTEL_ID='" + l_Functions.Check_Eingaben(Parityrate_Temp.sHotelId, true, -1) + "'");

                    if ((l_Datatable != null) && (l_Datatable.Rows.Count > 0))
                    {
                        // bool fields become "True" or "False" in the text, and the timestamp
                        // follows the current culture's date format.
                        l_Query = "update SCHNITTSTELLE_PARITYRATE set " +
                                        "AKTIV='" + Parityrate_Temp.bAktiv + "', " +
                                        "KENNWORT='" + l_Functions.Check_Eingaben(Parityrate_Temp.sKennwort, true, -1) + "', " +
                                        "VERFUEGBARKEIT_AUTOMATISCH='" + Parityrate_Temp.bVerfuegbarkeitAutomatisch + "', " +
                                        "GEAENDERT_VON='" + l_Functions.Check_Eingaben(sUser, true, -1) + "', " +
                                        "GEAENDERT_DATUM='" + System.DateTime.Now.ToString() + "' where ID='" + Parityrate_Temp.Id + "'";

                        l_DB.Save_DataToDatabase(l_Query, false);

                        // Serializes the whole model as XML for the protocol, tagged BEARBEITEN.
                        l_Functions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(Parityrate)), Parityrate_Temp, "BEARBEITEN", "Schnittstelle_Parityrate", sUser,
                                                               Parityrate_Temp.sHotelId, Parityrate_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // A fresh ID is created for the row and not stored back in
                        // Parityrate_Temp, so the ERSTELLEN entry below logs the object's old Id.
                        l_Query = "insert SCHNITTSTELLE_PARITYRATE (ID, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, GEAENDERT_VON, GEAENDERT_DATUM) values ('" +
                                        System.Guid.NewGuid() + "', '" +
                                        l_Functions.Check_Eingaben(Parityrate_Temp.sHotelId, true, -1) + "', '" +
                                        Parityrate_Temp.bAktiv + "', '" +
                                        l_Functions.Check_Eingaben(Parityrate_Temp.sKennwort, true, -1) + "', '" +
                                        Parityrate_Temp.bVerfuegbarkeitAutomatisch + "', '" +
                                        l_Functions.Check_Eingaben(sUser, true, -1) + "', '" +
                                        System.DateTime.Now + "')";

                        l_DB.Save_DataToDatabase(l_Query, false);

                        l_Functions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(Parityrate)), Parityrate_Temp, "ERSTELLEN", "Schnittstelle_Parityrate", sUser,
                                                          Parityrate_Temp.sHotelId, Parityrate_Temp.Id.ToString(), "");
                    }

                    return true;
                }
            }
            catch (Exception l_Exception)
            {
                // Parityrate_Temp is non-null here, as all code in the try block that can throw
                // lies inside the null check.
                l_Functions.Write_ProtokollFehler(Parityrate_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                  l_Exception.Message, l_Exception.StackTrace);
            }

            // Result after a null argument or a logged exception.
            return false;
        }
    }
}
