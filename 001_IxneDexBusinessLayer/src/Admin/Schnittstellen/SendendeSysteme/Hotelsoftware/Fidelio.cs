/*
 * Fidelio holds one hotel's settings for the Fidelio interface, with Display attributes that take
 * their labels from Beschriftung resources. FidelioFunctions moves these settings between the
 * SCHNITTSTELLE_FIDELIO table and that object. Get_Fidelio reads the row for a hotel, or builds
 * inactive defaults with a generated password when none exists, and then hands the object to
 * Get_MappingKategorie. InsertOrUpdateData looks the hotel up again to choose between update and
 * insert, then writes an XML copy of the object to the data protocol. Each method creates its own
 * Functions helper and reports errors through Write_ProtokollFehler, but only Get_Fidelio
 * rethrows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Transactions;
using System.Xml.Serialization;
using IxneDex.Translation.Admin;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware
{
    /// <summary>
    /// Inherits MappingListen, which supplies the L_K list that Get_Fidelio initialises; Id stays
    /// Guid.Empty until a stored row is loaded.
    /// </summary>
    public class Fidelio : MappingListen
    {
        public Guid Id { get; set; }

        public string sHotelId { get; set; }

        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }

        /// <summary>
        /// Read from and written to column KENNWORT as text; when no row exists, Get_Fidelio fills
        /// it with a generated value.
        /// </summary>
        [Display(Name = "Schnittstellenpasswort", ResourceType = typeof(Beschriftung))]
        public string sKennwort { get; set; }

        [Display(Name = "VerfuegbarkeitAutomatisch", ResourceType = typeof(Beschriftung))]
        public bool bVerfuegbarkeitAutomatisch { get; set; }
    }
    public class FidelioFunctions
    {
        public FidelioFunctions()
        {

        }

        /// <summary>
        /// Registers a quick-access entry with action Edit for this hotel and user; failures are
        /// only logged and never reach the caller.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {

            Functions objFunctions = new Functions();
            try
            {
                objFunctions.Set_Schnellzugriff(sHotelId, "FidelioS", "Edit", "", "", sUser, "Fidelio", "Fidelio");
            }
            catch (Exception ex)
            {
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        public Fidelio Get_Fidelio(string sHotelId)
        {

            Functions objFunctions = new Functions();
            IxneDex.Database.SqlFunctions objDataSQL = new IxneDex.Database.SqlFunctions();

            try
            {
                // L_K starts as an empty list, so it is non-null whichever branch below runs.
                Fidelio _Fidelio = new Fidelio
                {
                    L_K = new List<Mapping>()
                };
                string sSQL = "select * from SCHNITTSTELLE_FIDELIO where HOTEL_ID='" + objFunctions.Check_Eingaben(sHotelId) + "'";
                DataTable DataTable_Temp = objDataSQL.Get_DataFromDatabase(sSQL);
                // A row count of zero means this hotel has no Fidelio settings yet; the else
                // branch builds defaults without writing anything.
                if (DataTable_Temp.Rows.Count > 0)
                {
                    // Each matching row overwrites the same fields, so with duplicate HOTEL_ID
                    // rows the last row returned wins.
                    for (int iRow = 0; iRow < DataTable_Temp.Rows.Count; iRow++)
                    {
                        /// Read values from database
                        _Fidelio.Id = (Guid)objFunctions.Check_NullValues(DataTable_Temp.Rows[iRow]["ID"], "GUID");
                        _Fidelio.sHotelId = objFunctions.Check_NullValues(DataTable_Temp.Rows[iRow]["HOTEL_ID"], "STRING").ToString();
                        // The boolean goes through text and back: a stored true becomes "True" and
                        // Convert.ToBoolean yields true, while any text other than True/False
                        // throws FormatException and ends in the catch below.
                        _Fidelio.bAktiv = Convert.ToBoolean(objFunctions.Check_NullValues(DataTable_Temp.Rows[iRow]["AKTIV"], "BOOL").ToString());
                        _Fidelio.sKennwort = objFunctions.Check_NullValues(DataTable_Temp.Rows[iRow]["KENNWORT"], "STRING").ToString();
                        _Fidelio.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(objFunctions.Check_NullValues(DataTable_Temp.Rows[iRow]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());
                    }
                }
                else
                {
                    // Guid.Empty marks an unsaved object; InsertOrUpdateData chooses insert by
                    // hotel id, not by this Id.
                    _Fidelio.Id = Guid.Empty;
                    _Fidelio.sHotelId = sHotelId;
                    _Fidelio.bAktiv = false;
                    // The argument here holds digits only; the other interfaces pass different
                    // character sets.
                    _Fidelio.sKennwort = Functions.Get_Zufallskennwort("0123456789");
                    _Fidelio.bVerfuegbarkeitAutomatisch = false;
                }
                // Runs for both branches; the cast assumes Get_MappingKategorie returns a Fidelio,
                // otherwise an InvalidCastException goes to the catch.
                _Fidelio = (Fidelio)objFunctions.Get_MappingKategorie(_Fidelio, sHotelId);
                return _Fidelio;
            }
            catch (Exception ex)
            {
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrown after logging, so callers must handle load failures themselves, unlike
                // Save_Schnellzugriff and InsertOrUpdateData.
                throw;
            }
        }

        /// <summary>
        /// Returns true once the row is written and the change logged; returns false for a null
        /// argument or when any step throws, the exception being logged instead.
        /// </summary>
        public Boolean InsertOrUpdateData(Fidelio Fidelio_Temp, string sUser)
        {
            Functions objFunctions = new Functions();
            IxneDex.Database.SqlFunctions objDataSQL = new IxneDex.Database.SqlFunctions();

            try
            {
                if (Fidelio_Temp != null)
                {
                    DataTable DataTable_Temp;
                    string sSQL;
                    // Existence is checked by HOTEL_ID, but the update below targets the row by
                    // Fidelio_Temp.Id, so the object must carry the Id loaded for that hotel or
                    // the update matches no row.
                    sSQL = "select * from SCHNITTSTELLE_FIDELIO where HOTEL_ID='" + objFunctions.Check_Eingaben(Fidelio_Temp.sHotelId) + "'";
                    DataTable_Temp = objDataSQL.Get_DataFromDatabase(sSQL);
                    if (DataTable_Temp != null && DataTable_Temp.Rows.Count > 0)
                    {
                        // HOTEL_ID is not changed by an update; booleans are concatenated as
                        // "True"/"False" and DateTime.Now in the current culture's default format.
                        sSQL = "update SCHNITTSTELLE_FIDELIO set AKTIV='" + Fidelio_Temp.bAktiv + "', KENNWORT='" + objFunctions.Check_Eingaben(Fidelio_Temp.sKennwort) + "', VERFUEGBARKEIT_AUTOMATISCH='" + Fidelio_Temp.bVerfuegbarkeitAutomatisch + "', GEAENDERT_VON='" + objFunctions.Check_Eingaben(sUser) + "', GEAENDERT_DATUM='" + DateTime.Now + "' where ID='" + Fidelio_Temp.Id + "'";
                        objDataSQL.Save_DataToDatabase(sSQL);
                        // The whole object is XML-serialized into the protocol with action
                        // BEARBEITEN after the save call.
                        objFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Fidelio)), Fidelio_Temp, "BEARBEITEN", "Schnittstelle_Fidelio", sUser, Fidelio_Temp.sHotelId, Fidelio_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // A new key is generated here while Fidelio_Temp.Id stays unchanged, so
                        // for an object from Get_Fidelio's default branch the protocol entry below
                        // records Guid.Empty.
                        sSQL = "insert SCHNITTSTELLE_FIDELIO (ID, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, GEAENDERT_VON, GEAENDERT_DATUM) values ('" + Guid.NewGuid().ToString() + "', '" + objFunctions.Check_Eingaben(Fidelio_Temp.sHotelId) + "', '" + Fidelio_Temp.bAktiv + "', '" + objFunctions.Check_Eingaben(Fidelio_Temp.sKennwort) + "', '" + Fidelio_Temp.bVerfuegbarkeitAutomatisch + "', '" + objFunctions.Check_Eingaben(sUser) + "', '" + DateTime.Now + "')";
                        objDataSQL.Save_DataToDatabase(sSQL);
                        objFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Fidelio)), Fidelio_Temp, "ERSTELLEN", "Schnittstelle_Fidelio", sUser, Fidelio_Temp.sHotelId, Fidelio_Temp.Id.ToString(), "");
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Fidelio_Temp is non-null here because the null case returns false without
                // throwing.
                objFunctions.Write_ProtokollFehler(Fidelio_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
            return false;
        }
    }
}
