/*
 * Reads, creates and stores one hotel's Casablanca interface settings in table
 * SCHNITTSTELLE_CASABLANCA, and saves a quick-access entry for them. Get_Casablanca returns the
 * hotel's stored row, or unsaved defaults with a generated password, and passes the result through
 * Get_MappingKategorie. InsertOrUpdateData writes the edited object back: it updates when a row
 * for the hotel is found and inserts otherwise, logging either write with Write_ProtokollDaten.
 * Every method logs errors with Write_ProtokollFehler, but only Get_Casablanca rethrows them.
 */
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware
{
    public class CasablancaFunctions
    {
        /// <summary>
        /// Saves a quick-access entry keyed "CasablancaS" and "Edit" for this user and hotel.
        /// Exceptions are logged and not passed on.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions objFunctions = new Functions();

            try
            {
                objFunctions.Set_Schnellzugriff(sHotelId, "CasablancaS", "Edit", "", "", sUser, "Casablanca", "Casablanca");
            }
            catch (Exception ex)
            {
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        public Casablanca Get_Casablanca(string sHotelId)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                Casablanca _casablanca = new Casablanca();
                // Starts the mapping list as an empty list before the object reaches
                // Get_MappingKategorie below.
                _casablanca.L_K = new List<Mapping>();

                string strSQL = "select * from SCHNITTSTELLE_CASABLANCA where HOTEL_ID='" + objFunctions.Check_Eingaben(sHotelId, true) + "'";

                System.Data.DataTable dt = new System.Data.DataTable();
                dt = objSqlFunctions.Get_DataFromDatabase(strSQL);

                if (dt.Rows.Count > 0)
                {
                    // All rows write into one object, so with duplicate rows for a hotel only the
                    // values of the last row remain.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        _casablanca.Id = (Guid)objFunctions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        _casablanca.sHotelId = objFunctions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        _casablanca.bAktiv = Convert.ToBoolean(objFunctions.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL").ToString());
                        _casablanca.sKennwort = objFunctions.Check_NullValues(dt.Rows[i]["KENNWORT"], "STRING").ToString();
                        _casablanca.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(objFunctions.Check_NullValues(dt.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());
                    }
                }
                else
                {
                    // No row is stored yet, so defaults are returned without saving. Id Guid.Empty
                    // signals a new record, and the password comes from Get_Zufallskennwort, which
                    // here is given only the digits and the letters A to F.
                    _casablanca.Id = Guid.Empty;
                    _casablanca.sHotelId = sHotelId;
                    _casablanca.bAktiv = false;
                    _casablanca.sKennwort = Functions.Get_Zufallskennwort("0123456789ABCDEF");
                    _casablanca.bVerfuegbarkeitAutomatisch = false;
                }

                // Whatever object Get_MappingKategorie returns becomes the result.
                _casablanca = objFunctions.Get_MappingKategorie(_casablanca, sHotelId);

                return _casablanca;
            }
            catch (Exception ex)
            {
                // The error is logged and then rethrown, unlike in the other two methods.
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }


        /// <summary>
        /// Returns true after the update or insert and its protocol entry succeed. It returns false
        /// when the argument is null (without logging) or when an exception was caught and logged.
        /// </summary>
        public bool InsertOrUpdateData(Casablanca Casablanca_Temp, string sUser)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                if (Casablanca_Temp != null)
                {
                    // The lookup is by hotel id, while the update matches by Casablanca_Temp.Id,
                    // so the Id loaded by Get_Casablanca has to be kept on the object.
                    string strSQL = "select * from SCHNITTSTELLE_CASABLANCA where HOTEL_ID='" + objFunctions.Check_Eingaben(Casablanca_Temp.sHotelId, true) + "'";
                    System.Data.DataTable dtTemp = objSqlFunctions.Get_DataFromDatabase(strSQL);

                    // A null result is treated like an empty one and ends in the insert branch.
                    if ((dtTemp != null) && (dtTemp.Rows.Count > 0))
                    {
                        // bAktiv and bVerfuegbarkeitAutomatisch are written as "True" or "False",
                        // the text that Convert.ToBoolean reads back in Get_Casablanca.
                        // GEAENDERT_DATUM takes DateTime.Now formatted for the current culture.
                        strSQL = "update SCHNITTSTELLE_CASABLANCA set " +
                            "AKTIV='" + Casablanca_Temp.bAktiv.ToString() + "', " +
                            "KENNWORT='" + objFunctions.Check_Eingaben(Casablanca_Temp.sKennwort, true) + "', " +
                            "VERFUEGBARKEIT_AUTOMATISCH='" + Casablanca_Temp.bVerfuegbarkeitAutomatisch.ToString() + "', " +
                            "GEAENDERT_VON='" + objFunctions.Check_Eingaben(sUser, true) + "', " +
                            "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' " +
                            "where ID='" + Casablanca_Temp.Id + "'";
                        objSqlFunctions.Save_DataToDatabase(strSQL, false);

                        XmlSerializer ser = new XmlSerializer(typeof(Casablanca));
                        objFunctions.Write_ProtokollDaten(ser, Casablanca_Temp, "BEARBEITEN", "Schnittstelle_Casablanca", sUser, Casablanca_Temp.sHotelId, Casablanca_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // ID gets a new Guid here, not Casablanca_Temp.Id. A defaults object from
                        // Get_Casablanca still has Guid.Empty, and the protocol entry below
                        // records that value as the id.
                        strSQL = "insert SCHNITTSTELLE_CASABLANCA (" +
                            "ID, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, GEAENDERT_VON, GEAENDERT_DATUM) " +
                            "values ('" +
                            Guid.NewGuid().ToString() + "', '" +
                            objFunctions.Check_Eingaben(Casablanca_Temp.sHotelId, true) + "', '" +
                            Casablanca_Temp.bAktiv.ToString() + "', '" +
                            objFunctions.Check_Eingaben(Casablanca_Temp.sKennwort, true) + "', '" +
                            Casablanca_Temp.bVerfuegbarkeitAutomatisch.ToString() + "', '" +
                            objFunctions.Check_Eingaben(sUser, true) + "', '" +
                            DateTime.Now.ToString() + "')";
                        objSqlFunctions.Save_DataToDatabase(strSQL, false);

                        XmlSerializer ser = new XmlSerializer(typeof(Casablanca));
                        objFunctions.Write_ProtokollDaten(ser, Casablanca_Temp, "ERSTELLEN", "Schnittstelle_Casablanca", sUser, Casablanca_Temp.sHotelId, Casablanca_Temp.Id.ToString(), "");
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                objFunctions.Write_ProtokollFehler(Casablanca_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            return false;
        }
    }
}
