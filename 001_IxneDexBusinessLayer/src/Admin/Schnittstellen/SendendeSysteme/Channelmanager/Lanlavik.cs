/*
 * Defines the Lanlavik settings model, and Dirs21Functions, which loads and saves it in table
 * SCHNITTSTELLE_LANLAVIK, working only on rows with TYP 'S'. Get_Lanlavik reads the hotel's row,
 * or builds defaults with a password drawn from hexadecimal characters, and then runs
 * Functions.Get_MappingKategorie on the object. InsertOrUpdateData writes the object back as an
 * update, or as an insert carrying TYP 'S', and logs the serialized object. Save_Schnellzugriff
 * registers the edit page for quick access. Every method builds its own Functions and SqlFunctions
 * objects, so calls share no state.
 */
using IxneDex.Database;
using IxneDex.Translation.Admin;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Channelmanager
{
    /// <summary>
    /// Settings for one hotel's Lanlavik interface. The inherited L_K list is started empty by
    /// Get_Lanlavik, and the Display labels come from the Beschriftung resources.
    /// </summary>
    public class Lanlavik : MappingListen
    {
        /// <summary>
        /// Row ID, which is Guid.Empty until a row exists. The update uses it as its WHERE key.
        /// </summary>
        public Guid Id { get; set; }
        public string sHotelId { get; set; }
        [Display(Name = nameof(Beschriftung.SchnittstelleAktiv), ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }
        [Display(Name = nameof(Beschriftung.Schnittstellenpasswort), ResourceType = typeof(Beschriftung))]
        public string sKennwort { get; set; }
        [Display(Name = nameof(Beschriftung.VerfuegbarkeitAutomatisch), ResourceType = typeof(Beschriftung))]
        public bool bVerfuegbarkeitAutomatisch { get; set; }
    }

    #region allgemeine Klasse
    /// <summary>
    /// This class handles Lanlavik objects and the SCHNITTSTELLE_LANLAVIK table, despite its name.
    /// </summary>
    public class Dirs21Functions
    {

        #region Hilfsfunktionen
        public Dirs21Functions()
        {

        }

        /// <summary>
        /// The quick-access key passed here is "Dirs21S", while both page names are "Lanlavik".
        /// Errors are logged and swallowed.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions oFunctions = new Functions();
            try
            {
                oFunctions.Set_Schnellzugriff(sHotelId, "Dirs21S", "Edit", "", "", sUser, "Lanlavik", "Lanlavik");
            }
            catch (Exception ex)
            {
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns the hotel's settings, or defaults if none are stored. Exceptions are logged and
        /// rethrown.
        /// </summary>
        public Lanlavik Get_Lanlavik(string sHotelId)
        {
            Functions oFunction = new Functions();
            SqlFunctions oSql = new SqlFunctions();
            try
            {
                Lanlavik Lanlavik = new Lanlavik { L_K = new List<Mapping>() };

                // Only TYP 'S' rows are read. The insert below writes the same TYP, so a saved row
                // is found again here.
                string strSql = "select * from SCHNITTSTELLE_LANLAVIK where TYP='S' and HOTEL_ID='" + oFunction.Check_Eingaben(sHotelId, true) + "'";
                DataTable dtTemp = oSql.Get_DataFromDatabase(strSql);
                if (dtTemp.Rows.Count > 0)
                {
                    // Each row overwrites every field, so the last row returned wins. The hotel id
                    // is taken from the row.
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        Lanlavik.Id = (Guid)oFunction.Check_NullValues(dtTemp.Rows[i]["ID"], "GUID");
                        Lanlavik.sHotelId = oFunction.Check_NullValues(dtTemp.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Convert.ToBoolean throws a FormatException unless the text is "True" or
                        // "False" in any case.
                        Lanlavik.bAktiv = Convert.ToBoolean(oFunction.Check_NullValues(dtTemp.Rows[i]["AKTIV"], "BOOL").ToString());
                        Lanlavik.sKennwort = oFunction.Check_NullValues(dtTemp.Rows[i]["KENNWORT"], "STRING").ToString();
                        Lanlavik.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(oFunction.Check_NullValues(dtTemp.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());
                    }
                }
                else
                {
                    // When no row exists, Id stays Guid.Empty and both flags start false.
                    Lanlavik.Id = Guid.Empty;
                    Lanlavik.sHotelId = sHotelId;
                    Lanlavik.bAktiv = false;
                    // The character set passed to Get_Zufallskennwort is 0-9 and A-F, unlike the
                    // digits-only set used for Channelrush.
                    Lanlavik.sKennwort = Functions.Get_Zufallskennwort("0123456789ABCDEF");
                    Lanlavik.bVerfuegbarkeitAutomatisch = false;
                }
                // The mapping step runs on both branches, and its returned object is the result.
                Lanlavik = oFunction.Get_MappingKategorie(Lanlavik, sHotelId);
                return Lanlavik;
            }
            catch (Exception ex)
            {
                oFunction.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion
        #region Write
        /// <summary>
        /// Update SQL
        /// </summary>
        public bool InsertOrUpdateData(Lanlavik Lanlavik_Temp, string sUser)
        {
            // Returns true after a write, and false on a null argument or a logged exception.
            Functions oFunction = new Functions();
            SqlFunctions oSql = new SqlFunctions();
            try
            {
                if (Lanlavik_Temp != null)
                {
                    // The existence check matches on TYP and HOTEL_ID, but the update finds its
                    // row by Id. The object must therefore keep the ID read by Get_Lanlavik.
                    string strSql = "select * from SCHNITTSTELLE_LANLAVIK where TYP='S' and HOTEL_ID='" + oFunction.Check_Eingaben(Lanlavik_Temp.sHotelId, true) + "'";
                    DataTable dtTemp = oSql.Get_DataFromDatabase(strSql);
                    if (dtTemp != null && dtTemp.Rows.Count > 0)
                    {
                        // Bools are written as 'True' or 'False', and the timestamp in the current
                        // culture's format.
                        strSql = "update SCHNITTSTELLE_LANLAVIK set" +
                        " AKTIV='" + Lanlavik_Temp.bAktiv +
                        "', KENNWORT='" + oFunction.Check_Eingaben(Lanlavik_Temp.sKennwort, true) +
                        "', VERFUEGBARKEIT_AUTOMATISCH='" + Lanlavik_Temp.bVerfuegbarkeitAutomatisch +
                        "', GEAENDERT_VON='" + oFunction.Check_Eingaben(sUser, true) +
                        "', GEAENDERT_DATUM='" + DateTime.Now.ToString() +
                        "' where ID='" + Lanlavik_Temp.Id.ToString() + "'";
                        oSql.Save_DataToDatabase(strSql);

                        //Protokollierung
                        oFunction.Write_ProtokollDaten(new XmlSerializer(typeof(Lanlavik)), Lanlavik_Temp, "BEARBEITEN", "Schnittstelle_Lanlavik", sUser, Lanlavik_Temp.sHotelId, Lanlavik_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // Here TYP is sixth in the column list, so the literal 'S' is placed after
                        // the VERFUEGBARKEIT_AUTOMATISCH value to match it. The new Guid is not
                        // copied back to the object.
                        strSql = "insert SCHNITTSTELLE_LANLAVIK (ID, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, TYP, GEAENDERT_VON, GEAENDERT_DATUM) values (" +
                        "'" + Guid.NewGuid().ToString() +
                        "', '" + oFunction.Check_Eingaben(Lanlavik_Temp.sHotelId, true) +
                        "', '" + Lanlavik_Temp.bAktiv +
                        "', '" + oFunction.Check_Eingaben(Lanlavik_Temp.sKennwort, true) +
                        "', '" + Lanlavik_Temp.bVerfuegbarkeitAutomatisch +
                        "', 'S', '" + oFunction.Check_Eingaben(sUser, true) +
                        "', '" + DateTime.Now.ToString() + "')";
                        oSql.Save_DataToDatabase(strSql);

                        //Protokollierung
                        oFunction.Write_ProtokollDaten(new XmlSerializer(typeof(Lanlavik)), Lanlavik_Temp, "ERSTELLEN", "Schnittstelle_Lanlavik", sUser, Lanlavik_Temp.sHotelId, Lanlavik_Temp.Id.ToString(), "");

                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                // This is reached only with a non-null argument, since a null argument throws
                // nothing.
                oFunction.Write_ProtokollFehler(Lanlavik_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
            // Both a null argument and a caught exception end here.
            return false;
        }
        #endregion

    }
    #endregion allgemeine Klasse
}
