/*
 * Holds the Winhotel interface code: WinhotelFunctions reads and writes one hotel's settings in
 * table SCHNITTSTELLE_WINHOTEL, and the Winhotel class carries one such row. Get_Winhotel loads
 * the hotel's row, or defaults with Guid.Empty and a generated password, and hands the result to
 * Functions.Get_MappingKategorie. InsertOrUpdateData looks the hotel up by HOTEL_ID, runs an
 * UPDATE or an INSERT, and then writes a BEARBEITEN or ERSTELLEN protocol entry.
 * Save_Schnellzugriff registers a top-menu favourite under "WinhotelS". Nothing is kept between
 * calls, as every method builds its own helpers.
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
    public class WinhotelFunctions
    {
        #region Constructor

        public WinhotelFunctions()
        {
        }

        #endregion

        #region SAVE DATA

        /// <summary>
        /// An error is logged with the hotel id and swallowed, and the method has no return value
        /// to signal it.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions Functions = new Functions();
            try
            {
                //----- insert item in top menu favourites -----//
                Functions.Set_Schnellzugriff(sHotelId, "WinhotelS", "Edit", "", "", sUser, "Winhotel", "Winhotel");
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        #endregion

        #region GET DATA

        /// <summary>
        /// On failure the error is logged and the exception rethrown unchanged, so no partial
        /// object is returned.
        /// </summary>
        public Winhotel Get_Winhotel(string sHotelId)
        {
            Functions Functions = new Functions();
            IxneDex.Database.SqlFunctions SqlFunctions = new IxneDex.Database.SqlFunctions();

            try
            {
                Winhotel Winhotel = new Winhotel();
                // Setting L_K first means Get_MappingKategorie receives an object whose mapping
                // list already exists, even for a hotel without a row.
                Winhotel.L_K = new List<Mapping>();

                //----- get data from database -----//
                string sSql = "select * from SCHNITTSTELLE_WINHOTEL where HOTEL_ID='" + Functions.Check_Eingaben(sHotelId, true, -1) + "'";
                DataTable dt = SqlFunctions.Get_DataFromDatabase(sSql);
                if (dt.Rows.Count > 0)
                {
                    // If more than one row matched, each pass overwrites the fields and the last
                    // row wins.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        Winhotel.Id = (Guid)Functions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        Winhotel.sHotelId = Functions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // The result of Check_NullValues is converted to text and parsed by
                        // Convert.ToBoolean, which throws FormatException for anything but "True"
                        // or "False" in any case; the catch then logs and rethrows it.
                        Winhotel.bAktiv = Convert.ToBoolean(Functions.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL").ToString());
                        Winhotel.sKennwort = Functions.Check_NullValues(dt.Rows[i]["KENNWORT"], "STRING").ToString();
                        Winhotel.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(Functions.Check_NullValues(dt.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());
                    }
                }
                else
                {
                    // For a hotel with no row, the object starts with Id Guid.Empty, both flags
                    // false, and a password from Get_Zufallskennwort given only the digits 0–9.
                    Winhotel.Id = Guid.Empty;
                    Winhotel.sHotelId = sHotelId;
                    Winhotel.bAktiv = false;
                    Winhotel.sKennwort = IxneDex.BusinessLayer.Functions.Get_Zufallskennwort("0123456789");
                    Winhotel.bVerfuegbarkeitAutomatisch = false;
                }

                //----- Get mapping kategorie -----//
                Winhotel = Functions.Get_MappingKategorie(Winhotel, sHotelId);

                return Winhotel;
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
        /// Outcomes: true after the statement and the protocol entry ran; false for a null
        /// argument, with nothing logged; false after any exception, which is logged first.
        /// </summary>
        public bool InsertOrUpdateData(Winhotel Winhotel_Temp, string sUser)
        {
            Functions Functions = new Functions();
            IxneDex.Database.SqlFunctions SqlFunctions = new IxneDex.Database.SqlFunctions();

            try
            {
                if ((Winhotel_Temp != null))
                {
                    //----- check data exist -----//
                    DataTable dt = SqlFunctions.Get_DataFromDatabase("select * from SCHNITTSTELLE_WINHOTEL where HOTEL_ID='" + Functions.Check_Eingaben(Winhotel_Temp.sHotelId, true, -1) + "'");

                    // The check uses HOTEL_ID but the UPDATE's WHERE uses ID, so Winhotel_Temp.Id
                    // must be the row ID returned by Get_Winhotel, or no row is updated.
                    if ((dt != null) && (dt.Rows.Count > 0))
                    {
                        //----- Update Data -----//
                        string sSql = "update SCHNITTSTELLE_WINHOTEL set" + 
                                                            " AKTIV='" + Winhotel_Temp.bAktiv.ToString() +
                                                            "', KENNWORT='" + Functions.Check_Eingaben(Winhotel_Temp.sKennwort, true, -1) +
                                                            "', VERFUEGBARKEIT_AUTOMATISCH='" + Winhotel_Temp.bVerfuegbarkeitAutomatisch.ToString() +
                                                            "', GEAENDERT_VON='" + Functions.Check_Eingaben(sUser, true, -1) +
                                                            "', GEAENDERT_DATUM='" + System.DateTime.Now.ToString() +
                                                            "' where ID='" + Winhotel_Temp.Id.ToString() + "'";

                        // Flags are stored as the "True"/"False" text from bool.ToString(), and
                        // GEAENDERT_DATUM as DateTime.Now.ToString() in the current culture's
                        // format.
                        SqlFunctions.Save_DataToDatabase(sSql, false);

                        //----- Write Protokoll -----//
                        Functions.Write_ProtokollDaten(new XmlSerializer(typeof(Winhotel)), Winhotel_Temp, "BEARBEITEN",
                                                       "Schnittstelle_Winhotel", sUser, Winhotel_Temp.sHotelId, Winhotel_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        //----- Put Data -----//
                        string sSql = "insert SCHNITTSTELLE_WINHOTEL (ID, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, GEAENDERT_VON, GEAENDERT_DATUM) values ('" +
                                                            System.Guid.NewGuid().ToString() + "', '" +
                                                            Functions.Check_Eingaben(Winhotel_Temp.sHotelId, true, -1) +"', '" +
                                                            Winhotel_Temp.bAktiv.ToString() + "', '" +
                                                            Functions.Check_Eingaben(Winhotel_Temp.sKennwort, true, -1) + "', '" +
                                                            Winhotel_Temp.bVerfuegbarkeitAutomatisch.ToString() + "', '" +
                                                            Functions.Check_Eingaben(sUser, true, -1) + "', '" +
                                                            System.DateTime.Now.ToString() + "')";

                        // Guid.NewGuid() supplies the stored ID, but the protocol entry below
                        // still gets Winhotel_Temp.Id, which is Guid.Empty when the object came
                        // from Get_Winhotel's defaults.
                        SqlFunctions.Save_DataToDatabase(sSql, false);

                        //----- Write Protokoll -----//
                        Functions.Write_ProtokollDaten(new XmlSerializer(typeof(Winhotel)), Winhotel_Temp, "ERSTELLEN",
                                                       "Schnittstelle_Winhotel", sUser, Winhotel_Temp.sHotelId, Winhotel_Temp.Id.ToString(), "");
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(Winhotel_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            return false;
        }

        #endregion
    }

    /// <summary>
    /// Carries one row of SCHNITTSTELLE_WINHOTEL. L_K is inherited, since it is assigned in
    /// Get_Winhotel but not declared in this class.
    /// </summary>
    public class Winhotel : MappingListen
    {
        #region Member Variables

        //--- Table: SCHNITTSTELLE_WINHOTEL ---//
        public Guid Id { get; set; }
        public string sHotelId { get; set; }
        /// <summary>
        /// ResourceType makes Display look up Name as a property of Translation.Admin.Beschriftung,
        /// which supplies the label shown for each of these fields.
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
