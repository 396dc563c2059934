/*
 * Loads, creates and saves one hotel's Aida interface settings in table SCHNITTSTELLE_AIDA, and
 * records a quick-access entry for them. Get_Aida returns the stored row, or unsaved defaults with
 * a generated password when there is none, and then runs the object through Get_MappingKategorie.
 * The edited object goes back to InsertOrUpdateData, which updates when the hotel already has a
 * row and inserts otherwise, logging each write through Write_ProtokollDaten. Errors go to
 * Write_ProtokollFehler, and only Get_Aida rethrows them.
 */
using IxneDex.Database;
using IxneDex.Translation.Admin;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Web.Configuration;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware
{
    public class AidaFunctions
    {
        /// <summary>
        /// Stores a quick-access entry under the keys "AidaS" and "Edit" for this user and hotel. A
        /// failure is logged and swallowed, so the caller never sees it.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions objFunctions = new Functions();

            try
            {
                objFunctions.Set_Schnellzugriff(sHotelId, "AidaS", "Edit", "", "", sUser, "Aida", "Aida");
            }
            catch (Exception ex)
            {
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        public Aida Get_Aida(string sHotelId)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                Aida _aida = new Aida();
                // The mapping list is set to an empty list before the object is handed to
                // Get_MappingKategorie below.
                _aida.L_K = new List<Mapping>();

                string strSQL = "select * from SCHNITTSTELLE_AIDA where HOTEL_ID='" + objFunctions.Check_Eingaben(sHotelId, true) + "'";

                System.Data.DataTable dt = new System.Data.DataTable();
                dt = objSqlFunctions.Get_DataFromDatabase(strSQL);

                if (dt.Rows.Count > 0)
                {
                    // Each row overwrites the same object, so if one hotel has several rows, the
                    // last row read wins.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        _aida.Id = (Guid)objFunctions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        _aida.sHotelId = objFunctions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        _aida.bAktiv = Convert.ToBoolean(objFunctions.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL").ToString());
                        _aida.sKennwort = objFunctions.Check_NullValues(dt.Rows[i]["KENNWORT"], "STRING").ToString();
                        _aida.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(objFunctions.Check_NullValues(dt.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());
                    }
                }
                else
                {
                    // With no stored row, the method returns unsaved defaults. Id Guid.Empty marks
                    // the record as new, and the password is a fresh value from
                    // Get_Zufallskennwort, which is given upper- and lower-case letters and
                    // digits.
                    _aida.Id = Guid.Empty;
                    _aida.sHotelId = sHotelId;
                    _aida.bAktiv = false;
                    _aida.sKennwort = Functions.Get_Zufallskennwort("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789");
                    _aida.bVerfuegbarkeitAutomatisch = false;
                }

                // The returned object replaces _aida, so the caller gets whatever
                // Get_MappingKategorie returns.
                _aida = objFunctions.Get_MappingKategorie(_aida, sHotelId);

                return _aida;
            }
            catch (Exception ex)
            {
                // Unlike Save_Schnellzugriff, this method logs the error and then rethrows it to
                // the caller.
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }


        /// <summary>
        /// Returns true once the update or insert and its protocol entry have run. It returns false
        /// for a null argument, with nothing logged, and after any logged exception.
        /// </summary>
        public bool InsertOrUpdateData(Aida Aida_Temp, string sUser)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                if (Aida_Temp != null)
                {
                    // Existence is checked by hotel id, but the update below matches by
                    // Aida_Temp.Id, so the object must carry the Id that Get_Aida loaded for that
                    // hotel.
                    string strSQL = "select * from SCHNITTSTELLE_AIDA where HOTEL_ID='" + objFunctions.Check_Eingaben(Aida_Temp.sHotelId, true) + "'";
                    System.Data.DataTable dtTemp = objSqlFunctions.Get_DataFromDatabase(strSQL);

                    // A null table counts as no row here and leads to an insert.
                    if ((dtTemp != null) && (dtTemp.Rows.Count > 0))
                    {
                        // Booleans are written as bool.ToString() text, "True" or "False", which
                        // Convert.ToBoolean in Get_Aida reads back. The change date is
                        // DateTime.Now in the current culture's format.
                        strSQL = "update SCHNITTSTELLE_AIDA set " +
                            "AKTIV='" + Aida_Temp.bAktiv.ToString() + "', " +
                            "KENNWORT='" + objFunctions.Check_Eingaben(Aida_Temp.sKennwort, true) + "', " +
                            "VERFUEGBARKEIT_AUTOMATISCH='" + Aida_Temp.bVerfuegbarkeitAutomatisch.ToString() + "', " +
                            "GEAENDERT_VON='" + objFunctions.Check_Eingaben(sUser, true) + "', " +
                            "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' " +
                            "where ID='" + Aida_Temp.Id + "'";
                        objSqlFunctions.Save_DataToDatabase(strSQL, false);

                        XmlSerializer ser = new XmlSerializer(typeof(Aida));
                        objFunctions.Write_ProtokollDaten(ser, Aida_Temp, "BEARBEITEN", "Schnittstelle_Aida", sUser, Aida_Temp.sHotelId, Aida_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // The insert makes a new Guid for ID instead of using Aida_Temp.Id. For a
                        // record from Get_Aida's default branch, Aida_Temp.Id stays Guid.Empty,
                        // and that empty value is what the protocol entry below logs as the id.
                        strSQL = "insert SCHNITTSTELLE_AIDA (" +
                            "ID, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, GEAENDERT_VON, GEAENDERT_DATUM) " +
                            "values ('" +
                            Guid.NewGuid().ToString() + "', '" +
                            objFunctions.Check_Eingaben(Aida_Temp.sHotelId, true) + "', '" +
                            Aida_Temp.bAktiv.ToString() + "', '" +
                            objFunctions.Check_Eingaben(Aida_Temp.sKennwort, true) + "', '" +
                            Aida_Temp.bVerfuegbarkeitAutomatisch.ToString() + "', '" +
                            objFunctions.Check_Eingaben(sUser, true) + "', '" +
                            DateTime.Now.ToString() + "')";
                        objSqlFunctions.Save_DataToDatabase(strSQL, false);

                        XmlSerializer ser = new XmlSerializer(typeof(Aida));
                        objFunctions.Write_ProtokollDaten(ser, Aida_Temp, "ERSTELLEN", "Schnittstelle_Aida", sUser, Aida_Temp.sHotelId, Aida_Temp.Id.ToString(), "");
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                objFunctions.Write_ProtokollFehler(Aida_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            return false;
        }
    }
}
