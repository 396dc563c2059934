/*
 * Defines the Cultuzz settings model and the functions that load and save it in table
 * SCHNITTSTELLE_CULTUZZ, working only on rows with TYP 'S'. Get_Cultuzz reads the hotel's row, or
 * builds defaults whose password is derived from the hotel's ERFASST_DATUM, and then passes the
 * object through Functions.Get_MappingKategorie. InsertOrUpdateData writes the object back as an
 * update, or as an insert that carries TYP 'S', and logs the serialized object.
 * Save_Schnellzugriff registers the edit page for quick access. Each call uses fresh Functions and
 * SqlFunctions objects, so no state is shared.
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
    /// Settings for one hotel's Cultuzz interface. The inherited L_K list of Mapping entries is set
    /// up empty by Get_Cultuzz. The Display attributes take their labels from the Beschriftung
    /// resources.
    /// </summary>
    public class Cultuzz : MappingListen
    {
        /// <summary>
        /// Row ID, which is Guid.Empty while the hotel has no row. The update in InsertOrUpdateData
        /// uses it as its WHERE key.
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
    public class CultuzzFunctions
    {

        #region Hilfsfunktionen
        public CultuzzFunctions()
        {

        }

        /// <summary>
        /// Registers the quick-access entry for the Cultuzz edit page. Errors are logged and
        /// swallowed.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions oFunctions = new Functions();
            try
            {
                oFunctions.Set_Schnellzugriff(sHotelId, "CultuzzS", "Edit", "", "", sUser, "Cultuzz", "Cultuzz");
            }
            catch (Exception ex)
            {
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns the hotel's settings, or defaults if none are stored. Errors are logged and
        /// rethrown.
        /// </summary>
        public Cultuzz Get_Cultuzz(string sHotelId)
        {
            Functions oFunction = new Functions();
            SqlFunctions oSql = new SqlFunctions();
            try
            {
                Cultuzz Cultuzz = new Cultuzz { L_K = new List<Mapping>() };

                // The TYP='S' filter limits the read to rows of this kind. InsertOrUpdateData
                // inserts with the same TYP, so a saved row is found here again.
                string strSql = "select * from SCHNITTSTELLE_CULTUZZ where TYP='S' and HOTEL_ID='" + oFunction.Check_Eingaben(sHotelId, true) + "'";
                DataTable dtTemp = oSql.Get_DataFromDatabase(strSql);
                if (dtTemp.Rows.Count > 0)
                {
                    // Each row overwrites every field, so the last row returned wins.
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        Cultuzz.Id = (Guid)oFunction.Check_NullValues(dtTemp.Rows[i]["ID"], "GUID");
                        Cultuzz.sHotelId = oFunction.Check_NullValues(dtTemp.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        Cultuzz.bAktiv = Convert.ToBoolean(oFunction.Check_NullValues(dtTemp.Rows[i]["AKTIV"], "BOOL").ToString());
                        Cultuzz.sKennwort = oFunction.Check_NullValues(dtTemp.Rows[i]["KENNWORT"], "STRING").ToString();
                        Cultuzz.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(oFunction.Check_NullValues(dtTemp.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());
                    }
                }
                else
                {
                    // The default password is based on the hotel's ERFASST_DATUM. If the HOTEL
                    // table has no row for the id, the current time at this call is used instead.
                    DateTime dZeitstempel = DateTime.Now;
                    strSql = "select ERFASST_DATUM from HOTEL where HOTEL_ID='" + oFunction.Check_Eingaben(sHotelId, true) + "'";
                    dtTemp = oSql.Get_DataFromDatabase(strSql);
                    if (dtTemp.Rows.Count > 0)
                    {
                        for (int i = 0; i < dtTemp.Rows.Count; i++)
                        {
                            // Convert.ToDateTime parses the text form using the current culture.
                            // With several rows, the last one wins.
                            dZeitstempel = Convert.ToDateTime(oFunction.Check_NullValues(dtTemp.Rows[i]["ERFASST_DATUM"], "DATETIME").ToString());
                        }
                    }

                    Cultuzz.Id = Guid.Empty;
                    Cultuzz.sHotelId = sHotelId;
                    Cultuzz.bAktiv = false;
                    // The format ddMMyyHHmm gives ten digits: day, month, two-digit year, hour on
                    // the 24-hour clock and minute. The same creation time therefore always gives
                    // the same default password.
                    Cultuzz.sKennwort = dZeitstempel.ToString("ddMMyyHHmm");
                    Cultuzz.bVerfuegbarkeitAutomatisch = false;
                }
                // The mapping step runs on both branches, and its returned object replaces the
                // local one.
                Cultuzz = oFunction.Get_MappingKategorie(Cultuzz, sHotelId);
                return Cultuzz;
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
        public bool InsertOrUpdateData(Cultuzz Cultuzz_Temp, string sUser)
        {
            // Returns true after a write, and false on a null argument or a logged exception.
            Functions oFunction = new Functions();
            SqlFunctions oSql = new SqlFunctions();
            try
            {
                if (Cultuzz_Temp != null)
                {
                    // The existence check matches on TYP and HOTEL_ID, while the update finds its
                    // row by Id. An object being updated must therefore keep the ID read by
                    // Get_Cultuzz.
                    string strSql = "select * from SCHNITTSTELLE_CULTUZZ where TYP='S' and HOTEL_ID='" + oFunction.Check_Eingaben(Cultuzz_Temp.sHotelId, true) + "'";
                    DataTable dtTemp = oSql.Get_DataFromDatabase(strSql);
                    if (dtTemp != null && dtTemp.Rows.Count > 0)
                    {
                        // Bools become 'True' or 'False', and the timestamp uses the current
                        // culture's format.
                        strSql = "update SCHNITTSTELLE_CULTUZZ set" +
                        " AKTIV='" + Cultuzz_Temp.bAktiv +
                        "', KENNWORT='" + oFunction.Check_Eingaben(Cultuzz_Temp.sKennwort, true) +
                        "', VERFUEGBARKEIT_AUTOMATISCH='" + Cultuzz_Temp.bVerfuegbarkeitAutomatisch +
                        "', GEAENDERT_VON='" + oFunction.Check_Eingaben(sUser, true) +
                        "', GEAENDERT_DATUM='" + DateTime.Now.ToString() +
                        "' where ID='" + Cultuzz_Temp.Id.ToString() + "'";
                        oSql.Save_DataToDatabase(strSql);

                        //Protokollierung
                        oFunction.Write_ProtokollDaten(new XmlSerializer(typeof(Cultuzz)), Cultuzz_Temp, "BEARBEITEN", "Schnittstelle_Cultuzz", sUser, Cultuzz_Temp.sHotelId, Cultuzz_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // 'S' is written into the TYP column, which is second in the column list,
                        // so the new row matches the filter in Get_Cultuzz. The row ID is a fresh
                        // Guid that is not copied back to the object.
                        strSql = "insert SCHNITTSTELLE_CULTUZZ (ID, TYP, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, GEAENDERT_VON, GEAENDERT_DATUM) values (" +
                        "'" + Guid.NewGuid().ToString() +
                        "', 'S" +
                        "', '" + oFunction.Check_Eingaben(Cultuzz_Temp.sHotelId, true) +
                        "', '" + Cultuzz_Temp.bAktiv +
                        "', '" + oFunction.Check_Eingaben(Cultuzz_Temp.sKennwort, true) +
                        "', '" + Cultuzz_Temp.bVerfuegbarkeitAutomatisch +
                        "', '" + oFunction.Check_Eingaben(sUser, true) +
                        "', '" + DateTime.Now.ToString() + "')";
                        oSql.Save_DataToDatabase(strSql);

                        //Protokollierung
                        oFunction.Write_ProtokollDaten(new XmlSerializer(typeof(Cultuzz)), Cultuzz_Temp, "ERSTELLEN", "Schnittstelle_Cultuzz", sUser, Cultuzz_Temp.sHotelId, Cultuzz_Temp.Id.ToString(), "");

                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                // This runs only for a non-null argument, because null never enters the inner
                // block and so never throws.
                oFunction.Write_ProtokollFehler(Cultuzz_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
            // Both a null argument and a caught exception end here.
            return false;
        }
        #endregion

    }
    #endregion allgemeine Klasse
}
