/*
 * Loads and saves one hotel's Channelrush interface settings in table SCHNITTSTELLE_CHANNELRUSH,
 * matched by HOTEL_ID. Get_Channelrush reads the hotel's row into a Channelrush object, or builds
 * defaults when there is none, and then passes the object through Functions.Get_MappingKategorie.
 * InsertOrUpdateData writes such an object back: it updates when a row for the hotel exists and
 * inserts otherwise, then logs the serialized object. Save_Schnellzugriff registers the edit page
 * for quick access. Each method creates its own Functions and SqlFunctions instances, so nothing
 * is kept between calls.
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
    #region allgemeine Klasse
    public class ChannelrushFunctions
    {

        #region Hilfsfunktionen
        public ChannelrushFunctions()
        {

        }

        /// <summary>
        /// Registers the quick-access entry with fixed values for the Channelrush edit page. Any
        /// exception is written to the error log and swallowed, so the caller gets no sign that it
        /// failed.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions oFunctions = new Functions();
            try
            {
                oFunctions.Set_Schnellzugriff(sHotelId, "ChannelrushS", "Edit", "", "", sUser, "Channelrush", "Channelrush");
            }
            catch (Exception ex)
            {
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns the settings for one hotel. L_K starts as an empty list of Mapping entries
        /// before the object is handed to Get_MappingKategorie. On any exception the error is
        /// logged and then rethrown, unlike the other two methods.
        /// </summary>
        public Channelrush Get_Channelrush(string sHotelId)
        {
            Functions oFunction = new Functions();
            SqlFunctions oSql = new SqlFunctions();
            try
            {
                Channelrush Channelrush = new Channelrush { L_K = new List<Mapping>() };

                string strSql = "select * from SCHNITTSTELLE_CHANNELRUSH where HOTEL_ID='" + oFunction.Check_Eingaben(sHotelId, true) + "'";
                DataTable dtTemp = oSql.Get_DataFromDatabase(strSql);
                if (dtTemp.Rows.Count > 0)
                {
                    // Each row overwrites every field, so when several rows share the HOTEL_ID the
                    // last row returned wins. The hotel id in the result comes from the row, not
                    // from the argument.
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        Channelrush.Id = (Guid)oFunction.Check_NullValues(dtTemp.Rows[i]["ID"], "GUID");
                        Channelrush.sHotelId = oFunction.Check_NullValues(dtTemp.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // The value from Check_NullValues is turned into text and back into a
                        // bool. Convert.ToBoolean accepts only "True" or "False" in any case and
                        // throws a FormatException on other text.
                        Channelrush.bAktiv = Convert.ToBoolean(oFunction.Check_NullValues(dtTemp.Rows[i]["AKTIV"], "BOOL").ToString());
                        Channelrush.sKennwort = oFunction.Check_NullValues(dtTemp.Rows[i]["KENNWORT"], "STRING").ToString();
                        Channelrush.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(oFunction.Check_NullValues(dtTemp.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());
                    }
                }
                else
                {
                    // When no row exists, Id stays Guid.Empty and the interface starts inactive.
                    // The default password comes from Functions.Get_Zufallskennwort, called with a
                    // digits-only character set.
                    Channelrush.Id = Guid.Empty;
                    Channelrush.sHotelId = sHotelId;
                    Channelrush.bAktiv = false;
                    Channelrush.sKennwort = Functions.Get_Zufallskennwort("0123456789");
                    Channelrush.bVerfuegbarkeitAutomatisch = false;
                }
                // This runs for both branches, and the object it returns is the one handed back to
                // the caller.
                Channelrush = oFunction.Get_MappingKategorie(Channelrush, sHotelId);
                return Channelrush;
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
        public bool InsertOrUpdateData(Channelrush Channelrush_Temp, string sUser)
        {
            // Returns true after a write. It returns false when the argument is null or when any
            // step throws; exceptions are logged, not rethrown.
            Functions oFunction = new Functions();
            SqlFunctions oSql = new SqlFunctions();
            try
            {
                if (Channelrush_Temp != null)
                {
                    // The existence check uses the hotel id, but the update below finds its row by
                    // the object's Id. An object being updated must therefore carry the ID that
                    // Get_Channelrush read.
                    string strSql = "select * from SCHNITTSTELLE_CHANNELRUSH where HOTEL_ID='" + oFunction.Check_Eingaben(Channelrush_Temp.sHotelId, true) + "'";
                    DataTable dtTemp = oSql.Get_DataFromDatabase(strSql);
                    if (dtTemp != null && dtTemp.Rows.Count > 0)
                    {
                        // The bool fields are concatenated through bool.ToString(), which gives
                        // 'True' or 'False'. The timestamp comes from DateTime.Now.ToString(),
                        // whose format follows the current culture.
                        strSql = "update SCHNITTSTELLE_CHANNELRUSH set" +
                        " AKTIV='" + Channelrush_Temp.bAktiv +
                        "', KENNWORT='" + oFunction.Check_Eingaben(Channelrush_Temp.sKennwort, true) +
                        "', VERFUEGBARKEIT_AUTOMATISCH='" + Channelrush_Temp.bVerfuegbarkeitAutomatisch +
                        "', GEAENDERT_VON='" + oFunction.Check_Eingaben(sUser, true) +
                        "', GEAENDERT_DATUM='" + DateTime.Now.ToString() +
                        "' where ID='" + Channelrush_Temp.Id.ToString() + "'";
                        oSql.Save_DataToDatabase(strSql);

                        //Protokollierung
                        oFunction.Write_ProtokollDaten(new XmlSerializer(typeof(Channelrush)), Channelrush_Temp, "BEARBEITEN", "Schnittstelle_Channelrush", sUser, Channelrush_Temp.sHotelId, Channelrush_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // A fresh Guid becomes the row ID. It is not written back to
                        // Channelrush_Temp, whose Id is what the log call below receives.
                        strSql = "insert SCHNITTSTELLE_CHANNELRUSH (ID, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, GEAENDERT_VON, GEAENDERT_DATUM) values (" +
                        "'" + Guid.NewGuid().ToString() +
                        "', '" + oFunction.Check_Eingaben(Channelrush_Temp.sHotelId, true) +
                        "', '" + Channelrush_Temp.bAktiv +
                        "', '" + oFunction.Check_Eingaben(Channelrush_Temp.sKennwort, true) +
                        "', '" + Channelrush_Temp.bVerfuegbarkeitAutomatisch +
                        "', '" + oFunction.Check_Eingaben(sUser, true) +
                        "', '" + DateTime.Now.ToString() + "')";
                        oSql.Save_DataToDatabase(strSql);

                        //Protokollierung
                        oFunction.Write_ProtokollDaten(new XmlSerializer(typeof(Channelrush)), Channelrush_Temp, "ERSTELLEN", "Schnittstelle_Channelrush", sUser, Channelrush_Temp.sHotelId, Channelrush_Temp.Id.ToString(), "");

                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                // This is reached only with a non-null argument, because a null argument skips the
                // try body without throwing.
                oFunction.Write_ProtokollFehler(Channelrush_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
            // Both a null argument and a caught exception end here.
            return false;
        }
        #endregion

    }
    #endregion allgemeine Klasse
}
