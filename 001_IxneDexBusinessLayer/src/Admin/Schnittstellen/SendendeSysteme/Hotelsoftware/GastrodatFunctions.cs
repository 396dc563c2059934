/*
 * GastrodatFunctions reads and writes one hotel's Gastrodat interface settings in the
 * SCHNITTSTELLE_GASTRODAT table, working on a Gastrodat object with Id, sHotelId, bAktiv,
 * sKennwort, bVerfuegbarkeitAutomatisch and the L_K list. Get_Gastrodat returns stored values or
 * in-memory defaults and passes the result through Get_MappingKategorie. InsertOrUpdateData turns
 * an edited object back into an insert or update plus a protocol entry, and Save_Schnellzugriff
 * registers a quick-access entry. Load errors are logged and rethrown, while save errors are
 * logged and reported as false.
 */
using IxneDex.Translation.Admin;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Transactions;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware
{
    public class GastrodatFunctions
    {
        public GastrodatFunctions()
        {

        }

        /// <summary>
        /// Quick-access registration with the fixed keys GastrodatS and Edit; errors are written to
        /// the error protocol and not passed on.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {

            Functions objFunctions = new Functions();
            try
            {
                objFunctions.Set_Schnellzugriff(sHotelId, "GastrodatS", "Edit", "", "", sUser, "Gastrodat", "Gastrodat");
            }
            catch (Exception ex)
            {
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Loads the Gastrodat settings for sHotelId; any exception is logged and rethrown rather
        /// than returned as a default.
        /// </summary>
        public Gastrodat Get_Gastrodat(string sHotelId)
        {

            Functions objFunctions = new Functions();
            IxneDex.Database.SqlFunctions objDataSQL = new IxneDex.Database.SqlFunctions();

            try
            {
                // L_K starts as an empty list before either branch runs.
                Gastrodat _Gastrodat = new Gastrodat
                {
                    L_K = new List<Mapping>()
                };
                string sSQL = "select * from SCHNITTSTELLE_GASTRODAT where HOTEL_ID='" + objFunctions.Check_Eingaben(sHotelId) + "'";
                DataTable DataTable_Temp = objDataSQL.Get_DataFromDatabase(sSQL);
                // No row: defaults are built in memory, and the table holds nothing for this hotel
                // until a save.
                if (DataTable_Temp.Rows.Count > 0)
                {
                    // Later rows overwrite earlier ones, so only the last matching row is
                    // reflected.
                    for (int iRow = 0; iRow < DataTable_Temp.Rows.Count; iRow++)
                    {
                        /// Read values from database
                        _Gastrodat.Id = (Guid)objFunctions.Check_NullValues(DataTable_Temp.Rows[iRow]["ID"], "GUID");
                        _Gastrodat.sHotelId = objFunctions.Check_NullValues(DataTable_Temp.Rows[iRow]["HOTEL_ID"], "STRING").ToString();
                        // BOOL values go through ToString and Convert.ToBoolean: "True" gives
                        // true, and any text other than True/False throws FormatException, ending
                        // in the catch.
                        _Gastrodat.bAktiv = Convert.ToBoolean(objFunctions.Check_NullValues(DataTable_Temp.Rows[iRow]["AKTIV"], "BOOL").ToString());
                        _Gastrodat.sKennwort = objFunctions.Check_NullValues(DataTable_Temp.Rows[iRow]["KENNWORT"], "STRING").ToString();
                        _Gastrodat.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(objFunctions.Check_NullValues(DataTable_Temp.Rows[iRow]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());
                    }
                }
                else
                {
                    // Guid.Empty marks the object as unsaved; the save path still decides insert
                    // versus update by hotel id.
                    _Gastrodat.Id = Guid.Empty;
                    _Gastrodat.sHotelId = sHotelId;
                    _Gastrodat.bAktiv = false;
                    // The argument holds digits and the letters A to F.
                    _Gastrodat.sKennwort = Functions.Get_Zufallskennwort("0123456789ABCDEF");
                    _Gastrodat.bVerfuegbarkeitAutomatisch = false;
                }
                // The result is cast back to Gastrodat; any other returned type would throw
                // InvalidCastException into the catch.
                _Gastrodat = (Gastrodat)objFunctions.Get_MappingKategorie(_Gastrodat, sHotelId);
                return _Gastrodat;
            }
            catch (Exception ex)
            {
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns false without touching the table when Gastrodat_Temp is null, and false after
        /// logging when any step throws.
        /// </summary>
        public Boolean InsertOrUpdateData(Gastrodat Gastrodat_Temp, string sUser)
        {
            Functions objFunctions = new Functions();
            IxneDex.Database.SqlFunctions objDataSQL = new IxneDex.Database.SqlFunctions();

            try
            {
                if (Gastrodat_Temp != null)
                {
                    DataTable DataTable_Temp;
                    string sSQL;
                    // Lookup is by HOTEL_ID, but the update below uses Gastrodat_Temp.Id, so the
                    // Id from Get_Gastrodat must stay in the object between read and save.
                    sSQL = "select * from SCHNITTSTELLE_GASTRODAT where HOTEL_ID='" + objFunctions.Check_Eingaben(Gastrodat_Temp.sHotelId) + "'";
                    DataTable_Temp = objDataSQL.Get_DataFromDatabase(sSQL);
                    if (DataTable_Temp != null && DataTable_Temp.Rows.Count > 0)
                    {
                        // HOTEL_ID stays unchanged; GEAENDERT_VON and GEAENDERT_DATUM record sUser
                        // and the local time.
                        sSQL = "update SCHNITTSTELLE_GASTRODAT set AKTIV='" + Gastrodat_Temp.bAktiv + "', KENNWORT='" + objFunctions.Check_Eingaben(Gastrodat_Temp.sKennwort) + "', VERFUEGBARKEIT_AUTOMATISCH='" + Gastrodat_Temp.bVerfuegbarkeitAutomatisch + "', GEAENDERT_VON='" + objFunctions.Check_Eingaben(sUser) + "', GEAENDERT_DATUM='" + DateTime.Now + "' where ID='" + Gastrodat_Temp.Id + "'";
                        objDataSQL.Save_DataToDatabase(sSQL);
                        // Written after Save_DataToDatabase; if that call throws, no BEARBEITEN
                        // entry is made.
                        objFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Gastrodat)), Gastrodat_Temp, "BEARBEITEN", "Schnittstelle_Gastrodat", sUser, Gastrodat_Temp.sHotelId, Gastrodat_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // A fresh Guid is created as ID; Gastrodat_Temp.Id is not updated, so it
                        // stays Guid.Empty for an object from the default branch.
                        sSQL = "insert SCHNITTSTELLE_GASTRODAT (ID, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, GEAENDERT_VON, GEAENDERT_DATUM) values ('" + Guid.NewGuid().ToString() + "', '" + objFunctions.Check_Eingaben(Gastrodat_Temp.sHotelId) + "', '" + Gastrodat_Temp.bAktiv + "', '" + objFunctions.Check_Eingaben(Gastrodat_Temp.sKennwort) + "', '" + Gastrodat_Temp.bVerfuegbarkeitAutomatisch + "', '" + objFunctions.Check_Eingaben(sUser) + "', '" + DateTime.Now + "')";
                        objDataSQL.Save_DataToDatabase(sSQL);
                        // The ERSTELLEN entry carries that unchanged Id rather than the generated
                        // one.
                        objFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Gastrodat)), Gastrodat_Temp, "ERSTELLEN", "Schnittstelle_Gastrodat", sUser, Gastrodat_Temp.sHotelId, Gastrodat_Temp.Id.ToString(), "");
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Reached only with a non-null Gastrodat_Temp, since the null check is the first
                // statement in the try.
                objFunctions.Write_ProtokollFehler(Gastrodat_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
            return false;
        }
    }
}
