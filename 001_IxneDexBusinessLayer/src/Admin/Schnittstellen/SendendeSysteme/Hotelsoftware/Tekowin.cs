/*
 * Reads and writes one hotel's Tekowin interface settings in table SCHNITTSTELLE_TEKOWIN, and
 * defines Tekowin, the object that carries one row of it. Get_Tekowin fills a Tekowin from the row
 * for a hotel, or from defaults when there is none, then passes it through
 * Functions.Get_MappingKategorie. InsertOrUpdateData uses a lookup by HOTEL_ID to pick an UPDATE
 * or an INSERT, and then logs the change through Functions.Write_ProtokollDaten with an
 * XmlSerializer for Tekowin. Save_Schnellzugriff adds a top-menu favourite under the key
 * "TekowinS". The helper objects are created per call, so the methods share no state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using System.Xml.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware
{
    public class TekowinFunctions
    {
        #region Constructor

        public TekowinFunctions()
        {
        }

        #endregion

        #region SAVE DATA

        /// <summary>
        /// Failures are written to the error protocol and not rethrown, so a missing favourite goes
        /// unnoticed by the caller.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions Functions = new Functions();
            try
            {
                //----- insert item in top menu favourites -----//
                Functions.Set_Schnellzugriff(sHotelId, "TekowinS", "Edit", "", "", sUser, "Tekowin", "Tekowin");
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        #endregion

        #region GET DATA

        /// <summary>
        /// Errors are logged and rethrown with throw;, which keeps the stack trace, so the caller
        /// receives the exception.
        /// </summary>
        public Tekowin Get_Tekowin(string sHotelId)
        {
            Functions Functions = new Functions();
            IxneDex.Database.SqlFunctions SqlFunctions = new IxneDex.Database.SqlFunctions();

            try
            {
                Tekowin Tekowin = new Tekowin();
                // L_K is set to an empty list before Get_MappingKategorie receives the object, so
                // the list is not null at that point.
                Tekowin.L_K = new List<Mapping>();

                //----- get data from database -----//
                string sSql = "select * from SCHNITTSTELLE_TEKOWIN where HOTEL_ID='" + Functions.Check_Eingaben(sHotelId, true, -1) + "'";
                DataTable dt = SqlFunctions.Get_DataFromDatabase(sSql);
                if (dt.Rows.Count > 0)
                {
                    // Should several rows match the hotel id, the loop leaves the values of the
                    // last one in the object.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        Tekowin.Id = (Guid)Functions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        Tekowin.sHotelId = Functions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        Tekowin.bAktiv = Convert.ToBoolean(Functions.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL").ToString());
                        Tekowin.sKennwort = Functions.Check_NullValues(dt.Rows[i]["KENNWORT"], "STRING").ToString();
                        // Convert.ToBoolean parses the text form of the checked value and throws
                        // FormatException unless it reads "True" or "False", ignoring case.
                        Tekowin.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(Functions.Check_NullValues(dt.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());
                    }
                }
                else
                {
                    // Defaults for a hotel without a row: Id remains Guid.Empty, both flags are
                    // false, and Get_Zufallskennwort receives the letters A–Z and a–z and the
                    // digits 0–9.
                    Tekowin.Id = Guid.Empty;
                    Tekowin.sHotelId = sHotelId;
                    Tekowin.bAktiv = false;
                    Tekowin.sKennwort = IxneDex.BusinessLayer.Functions.Get_Zufallskennwort("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789");
                    Tekowin.bVerfuegbarkeitAutomatisch = false;
                }

                //----- Get mapping kategorie -----//
                Tekowin = Functions.Get_MappingKategorie(Tekowin, sHotelId);

                return Tekowin;
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        #endregion

        #region SAVE DATA

        /// <summary>
        /// A null argument returns false without any log entry, and an exception is logged and also
        /// ends in false. True means the SQL statement and the protocol entry both ran.
        /// </summary>
        public bool InsertOrUpdateData(Tekowin Tekowin_Temp, string sUser)
        {
            Functions Functions = new Functions();
            IxneDex.Database.SqlFunctions SqlFunctions = new IxneDex.Database.SqlFunctions();

            try
            {
                if ((Tekowin_Temp != null))
                {
                    //----- check data exist -----//
                    DataTable dt = SqlFunctions.Get_DataFromDatabase("select * from SCHNITTSTELLE_TEKOWIN where HOTEL_ID='" + Functions.Check_Eingaben(Tekowin_Temp.sHotelId, true, -1) + "'");

                    // The row is found by HOTEL_ID, yet the UPDATE targets ID, so Tekowin_Temp.Id
                    // has to be the ID loaded by Get_Tekowin for any row to change.
                    if ((dt != null) && (dt.Rows.Count > 0))
                    {
                        //----- Update Data -----//
                        string sSql = "update SCHNITTSTELLE_TEKOWIN set" + 
                                                            " AKTIV='" + Tekowin_Temp.bAktiv.ToString() +
                                                            "', KENNWORT='" + Functions.Check_Eingaben(Tekowin_Temp.sKennwort, true, -1) +
                                                            "', VERFUEGBARKEIT_AUTOMATISCH='" + Tekowin_Temp.bVerfuegbarkeitAutomatisch.ToString() +
                                                            "', GEAENDERT_VON='" + Functions.Check_Eingaben(sUser, true, -1) +
                                                            "', GEAENDERT_DATUM='" + System.DateTime.Now.ToString() +
                                                            "' where ID='" + Tekowin_Temp.Id.ToString() + "'";

                        // AKTIV and VERFUEGBARKEIT_AUTOMATISCH hold the "True"/"False" text of
                        // bool.ToString(), and GEAENDERT_DATUM holds DateTime.Now in the current
                        // culture's format.
                        SqlFunctions.Save_DataToDatabase(sSql, false);

                        //----- Write Protokoll -----//
                        Functions.Write_ProtokollDaten(new XmlSerializer(typeof(Tekowin)), Tekowin_Temp, "BEARBEITEN",
                                                       "Schnittstelle_Tekowin", sUser, Tekowin_Temp.sHotelId, Tekowin_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        //----- Put Data -----//
                        string sSql = "insert SCHNITTSTELLE_TEKOWIN (ID, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, GEAENDERT_VON, GEAENDERT_DATUM) values ('" +
                                                            System.Guid.NewGuid().ToString() + "', '" +
                                                            Functions.Check_Eingaben(Tekowin_Temp.sHotelId, true, -1) +"', '" +
                                                            Tekowin_Temp.bAktiv.ToString() + "', '" +
                                                            Functions.Check_Eingaben(Tekowin_Temp.sKennwort, true, -1) + "', '" +
                                                            Tekowin_Temp.bVerfuegbarkeitAutomatisch.ToString() + "', '" +
                                                            Functions.Check_Eingaben(sUser, true, -1) + "', '" +
                                                            System.DateTime.Now.ToString() + "')";

                        // The stored ID comes from Guid.NewGuid(), while the protocol entry below
                        // is given Tekowin_Temp.Id, which is Guid.Empty for defaults from
                        // Get_Tekowin.
                        SqlFunctions.Save_DataToDatabase(sSql, false);

                        //----- Write Protokoll -----//
                        Functions.Write_ProtokollDaten(new XmlSerializer(typeof(Tekowin)), Tekowin_Temp, "ERSTELLEN",
                                                       "Schnittstelle_Tekowin", sUser, Tekowin_Temp.sHotelId, Tekowin_Temp.Id.ToString(), "");
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(Tekowin_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            return false;
        }

        #endregion
    }

    /// <summary>
    /// Carries one row of SCHNITTSTELLE_TEKOWIN. L_K, which Get_Tekowin sets, is not declared here
    /// and so is inherited.
    /// </summary>
    public class Tekowin : MappingListen
    {
        #region Member Variables

        //--- Table: SCHNITTSTELLE_TEKOWIN ---//
        public Guid Id { get; set; }
        public string sHotelId { get; set; }
        /// <summary>
        /// With ResourceType set, the Display name is looked up as a property of that resource
        /// type, so these labels come from Translation.Admin.Beschriftung.
        /// </summary>
        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public bool bAktiv { get; set; }
        [Display(Name = "Schnittstellenpasswort", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sKennwort { get; set; }
        [Display(Name = "VerfuegbarkeitAutomatisch", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public bool bVerfuegbarkeitAutomatisch { get; set; }
        #endregion
    }
}
