/*
 * Reads and writes the per-hotel settings row in SCHNITTSTELLE_ACIHOTEL for the Acihotel
 * interface. Get_Acihotel copies that row into an Acihotel object. If no row exists, it fills in
 * defaults instead. It then passes the object through Functions.Get_MappingKategorie.
 * InsertOrUpdateData writes the object back, choosing update or insert by looking up HOTEL_ID, and
 * then writes an audit entry. Errors go to Functions.Write_ProtokollFehler.
 */
using System;
using System.Collections.Generic;
using System.Data;
using IxneDex.BusinessLayer.Admin.Schnittstellen;
using IxneDex.Database;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Channelmanager
{
    public class AcihotelFunctions
    {
        /// <summary>
        /// Registers fixed keys for this interface through Set_Schnellzugriff; any exception is
        /// logged and swallowed, so the caller never sees a failure.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions C_Functions = new Functions();
            try
            {
                C_Functions.Set_Schnellzugriff(sHotelId, "AcihotelS", "Edit", "", "", sUser, "Acihotel", "Acihotel");
            }
            catch (Exception a_Exception)
            {
                C_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, a_Exception.Message, a_Exception.StackTrace);
            }
        }
        //Get_Acihotel
        public Acihotel Get_Acihotel(string sHotelId)
        {
            Functions C_Functions = new Functions();
            SqlFunctions C_SqlFunctions = new SqlFunctions();
            try
            {
                // L_K is set to an empty list before any row is read, so it is not null when the
                // object reaches Get_MappingKategorie.
                Acihotel C_Acihotel = new Acihotel() { L_K = new List<Mapping>() };
                var sSQL = @"select * from SCHNITTSTELLE_ACIHOTEL where HOTEL_ID='" + C_Functions.Check_Eingaben(sHotelId, true, -1) + "'";
                DataTable dt = C_SqlFunctions.Get_DataFromDatabase(sSQL);
                if (dt.Rows.Count > 0)
                {
                    // Each matching row is copied over the same object, so if a hotel has several
                    // rows the last one's values remain.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        C_Acihotel.Id = (Guid)C_Functions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        C_Acihotel.sHotelId = C_Functions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // AKTIV holds the text written by bool.ToString(), e.g. "True", which
                        // Convert.ToBoolean parses back; NULL cells are handled by
                        // Check_NullValues with the "BOOL" hint.
                        C_Acihotel.bAktiv = Convert.ToBoolean(C_Functions.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL").ToString());
                        C_Acihotel.sKennwort = C_Functions.Check_NullValues(dt.Rows[i]["KENNWORT"], "STRING").ToString();
                        C_Acihotel.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(C_Functions.Check_NullValues(dt.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());
                    }
                }
                else
                {
                    // Id stays Guid.Empty here; InsertOrUpdateData decides on insert by its own
                    // HOTEL_ID lookup, not by this Id.
                    C_Acihotel.Id = Guid.Empty;
                    C_Acihotel.sHotelId = sHotelId;
                    C_Acihotel.bAktiv = false;
                    // The default value comes from Get_Zufallskennwort given a string of the ten
                    // digits; the Channeldirect and Channelpro versions pass upper and lower case
                    // letters plus digits.
                    C_Acihotel.sKennwort = Functions.Get_Zufallskennwort("0123456789");
                    C_Acihotel.bVerfuegbarkeitAutomatisch = false;
                }
                // The returned object replaces the local reference, so the caller receives
                // whatever Get_MappingKategorie hands back.
                C_Acihotel = C_Functions.Get_MappingKategorie(C_Acihotel, sHotelId);
                return C_Acihotel;
            }
            catch (Exception a_Exception)
            {
                C_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, a_Exception.Message, a_Exception.StackTrace);
                // Unlike the save methods, read failures are logged and then rethrown, so callers
                // must handle them.
                throw;
            }
        }

        //InsertOrUpdateData
        public bool InsertOrUpdateData(Acihotel Acihotel_Temp, string sUser)
        {
            Functions C_Functions = new Functions();
            SqlFunctions C_SqlFunctions = new SqlFunctions();
            try
            {
                // A null argument skips the body and reaches return false without a log entry.
                if (Acihotel_Temp != null)
                {
                    // The existence check filters by HOTEL_ID, but the update below filters by ID,
                    // so Id must be the stored row's value, as read by Get_Acihotel; with
                    // Guid.Empty the update matches no row.
                    DataTable dtAcihotel = C_SqlFunctions.Get_DataFromDatabase("select * from SCHNITTSTELLE_ACIHOTEL where HOTEL_ID='" + C_Functions.Check_Eingaben(Acihotel_Temp.sHotelId, true, -1) + "'");
                    if (dtAcihotel != null && dtAcihotel.Rows.Count > 0)
                    {
                        // Booleans are stored as "True" or "False", and the timestamp is
                        // DateTime.Now in the current culture's default format.
                        string sSQL = @"update SCHNITTSTELLE_ACIHOTEL set AKTIV='" + Acihotel_Temp.bAktiv.ToString() +
                                      "', KENNWORT='" + C_Functions.Check_Eingaben(Acihotel_Temp.sKennwort, true, -1) +
                                      "', VERFUEGBARKEIT_AUTOMATISCH='" + Acihotel_Temp.bVerfuegbarkeitAutomatisch.ToString() +
                                      "', GEAENDERT_VON='" + C_Functions.Check_Eingaben(sUser, true, -1) +
                                      "', GEAENDERT_DATUM='" + DateTime.Now.ToString() +
                                      "' where ID='" + Acihotel_Temp.Id + "'";
                        C_SqlFunctions.Save_DataToDatabase(sSQL, false);
                        C_Functions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(Acihotel)), Acihotel_Temp, "BEARBEITEN", "Schnittstelle_Acihotel", sUser, Acihotel_Temp.sHotelId, Acihotel_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // A new Guid becomes the row's ID but is not copied into Acihotel_Temp, so
                        // the ERSTELLEN audit entry below records the object's old Id, Guid.Empty
                        // when it came from the defaults.
                        string sSQL = @"insert SCHNITTSTELLE_ACIHOTEL (ID, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, GEAENDERT_VON, GEAENDERT_DATUM) values ('" + Guid.NewGuid().ToString() +
                                      "', '" + C_Functions.Check_Eingaben(Acihotel_Temp.sHotelId, true, -1) +
                                      "', '" + Acihotel_Temp.bAktiv.ToString() +
                                      "', '" + C_Functions.Check_Eingaben(Acihotel_Temp.sKennwort, true, -1) +
                                      "', '" + Acihotel_Temp.bVerfuegbarkeitAutomatisch.ToString() +
                                      "', '" + C_Functions.Check_Eingaben(sUser, true, -1) +
                                      "', '" + DateTime.Now.ToString() + "')";
                        C_SqlFunctions.Save_DataToDatabase(sSQL, false);
                        C_Functions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(Acihotel)), Acihotel_Temp, "ERSTELLEN", "Schnittstelle_Acihotel", sUser, Acihotel_Temp.sHotelId, Acihotel_Temp.Id.ToString(), "");
                    }
                    // true means both SQL and audit calls finished without throwing.
                    return true;
                }

            }
            catch (Exception a_Exception)
            {
                // Exceptions are logged under the object's hotel id and swallowed, and the method
                // falls through to return false.
                C_Functions.Write_ProtokollFehler(Acihotel_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, a_Exception.Message, a_Exception.StackTrace);
            }
            return false;
        }
    }
}
