/*
 * Reads and writes one hotel's Sihot interface settings in table SCHNITTSTELLE_SIHOT, and
 * registers a top-menu favourite for its edit page. Get_Sihot loads the row for a hotel, or builds
 * defaults with Guid.Empty and a generated password when there is none, and then passes the object
 * through Functions.Get_MappingKategorie. InsertOrUpdateData looks for a row by HOTEL_ID to choose
 * between an UPDATE and an INSERT, and afterwards records the change with
 * Functions.Write_ProtokollDaten. Each method creates its own Functions and SqlFunctions helpers,
 * so no state is shared between calls.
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
    public class SihotFunctions
    {
        #region Constructor

        public SihotFunctions()
        {
        }

        #endregion

        #region SAVE DATA

        /// <summary>
        /// An exception from Set_Schnellzugriff is logged with the hotel id and then swallowed, so
        /// the caller cannot tell that the favourite was not stored.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions Functions = new Functions();
            try
            {
                //----- insert item in top menu favourites -----//
                Functions.Set_Schnellzugriff(sHotelId, "SihotS", "Edit", "", "", sUser, "Sihot", "Sihot");
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        #endregion

        #region GET DATA

        /// <summary>
        /// Unlike the save methods, this logs an error and rethrows it with its original stack
        /// trace, so callers must handle exceptions themselves.
        /// </summary>
        public Sihot Get_Sihot(string sHotelId)
        {
            Functions Functions = new Functions();
            IxneDex.Database.SqlFunctions SqlFunctions = new IxneDex.Database.SqlFunctions();

            try
            {
                Sihot Sihot = new Sihot();
                // L_K starts as an empty list, so the mapping list is not null when the object
                // reaches Get_MappingKategorie.
                Sihot.L_K = new List<Mapping>();

                //----- get data from database -----//
                string sSql = "select * from SCHNITTSTELLE_SIHOT where HOTEL_ID='" + Functions.Check_Eingaben(sHotelId, true, -1) + "'";
                DataTable dt = SqlFunctions.Get_DataFromDatabase(sSql);
                if (dt.Rows.Count > 0)
                {
                    // Each matching row overwrites the same fields, so if two rows shared one
                    // HOTEL_ID, the last row's values would be returned.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        Sihot.Id = (Guid)Functions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        Sihot.sHotelId = Functions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // The BOOL value is turned into text and parsed by Convert.ToBoolean,
                        // which accepts only "True" or "False" in any letter case and throws
                        // FormatException otherwise.
                        Sihot.bAktiv = Convert.ToBoolean(Functions.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL").ToString());
                        Sihot.sKennwort = Functions.Check_NullValues(dt.Rows[i]["KENNWORT"], "STRING").ToString();
                        Sihot.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(Functions.Check_NullValues(dt.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());
                    }
                }
                else
                {
                    // With no row yet, Id stays Guid.Empty, the interface starts inactive, and the
                    // password comes from Get_Zufallskennwort, which here is given only the ten
                    // digits.
                    Sihot.Id = Guid.Empty;
                    Sihot.sHotelId = sHotelId;
                    Sihot.bAktiv = false;
                    Sihot.sKennwort = IxneDex.BusinessLayer.Functions.Get_Zufallskennwort("0123456789");
                    Sihot.bVerfuegbarkeitAutomatisch = false;
                }

                //----- Get mapping kategorie -----//
                Sihot = Functions.Get_MappingKategorie(Sihot, sHotelId);

                return Sihot;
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
        /// Returns true only after the row and its protocol entry are written. A null argument
        /// returns false without logging, and an exception is logged before false is returned.
        /// </summary>
        public bool InsertOrUpdateData(Sihot Sihot_Temp, string sUser)
        {
            Functions Functions = new Functions();
            IxneDex.Database.SqlFunctions SqlFunctions = new IxneDex.Database.SqlFunctions();

            try
            {
                if ((Sihot_Temp != null))
                {
                    //----- check data exist -----//
                    DataTable dt = SqlFunctions.Get_DataFromDatabase("select * from SCHNITTSTELLE_SIHOT where HOTEL_ID='" + Functions.Check_Eingaben(Sihot_Temp.sHotelId, true, -1) + "'");

                    // Existence is checked by HOTEL_ID but the UPDATE matches on ID, so
                    // Sihot_Temp.Id must hold the row's ID as loaded by Get_Sihot; an Id that
                    // matches no row changes nothing.
                    if ((dt != null) && (dt.Rows.Count > 0))
                    {
                        //----- Update Data -----//
                        string sSql = "update SCHNITTSTELLE_SIHOT set" + 
                                                            " AKTIV='" + Sihot_Temp.bAktiv.ToString() +
                                                            "', KENNWORT='" + Functions.Check_Eingaben(Sihot_Temp.sKennwort, true, -1) +
                                                            "', VERFUEGBARKEIT_AUTOMATISCH='" + Sihot_Temp.bVerfuegbarkeitAutomatisch.ToString() +
                                                            "', GEAENDERT_VON='" + Functions.Check_Eingaben(sUser, true, -1) +
                                                            "', GEAENDERT_DATUM='" + System.DateTime.Now.ToString() +
                                                            "' where ID='" + Sihot_Temp.Id.ToString() + "'";

                        // Booleans are written as "True" or "False" by bool.ToString(), and
                        // GEAENDERT_DATUM uses DateTime.Now.ToString(), whose format follows the
                        // current culture.
                        SqlFunctions.Save_DataToDatabase(sSql, false);

                        //----- Write Protokoll -----//
                        Functions.Write_ProtokollDaten(new XmlSerializer(typeof(Sihot)), Sihot_Temp, "BEARBEITEN",
                                                       "Schnittstelle_Sihot", sUser, Sihot_Temp.sHotelId, Sihot_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        //----- Put Data -----//
                        string sSql = "insert SCHNITTSTELLE_SIHOT (ID, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, GEAENDERT_VON, GEAENDERT_DATUM) values ('" +
                                                            System.Guid.NewGuid().ToString() + "', '" +
                                                            Functions.Check_Eingaben(Sihot_Temp.sHotelId, true, -1) +"', '" +
                                                            Sihot_Temp.bAktiv.ToString() + "', '" +
                                                            Functions.Check_Eingaben(Sihot_Temp.sKennwort, true, -1) + "', '" +
                                                            Sihot_Temp.bVerfuegbarkeitAutomatisch.ToString() + "', '" +
                                                            Functions.Check_Eingaben(sUser, true, -1) + "', '" +
                                                            System.DateTime.Now.ToString() + "')";

                        // The new row gets a fresh Guid from Guid.NewGuid(), so the protocol entry
                        // below receives Sihot_Temp.Id rather than the ID that was stored.
                        SqlFunctions.Save_DataToDatabase(sSql, false);

                        //----- Write Protokoll -----//
                        Functions.Write_ProtokollDaten(new XmlSerializer(typeof(Sihot)), Sihot_Temp, "ERSTELLEN",
                                                       "Schnittstelle_Sihot", sUser, Sihot_Temp.sHotelId, Sihot_Temp.Id.ToString(), "");
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(Sihot_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            return false;
        }

        #endregion
    }
}
