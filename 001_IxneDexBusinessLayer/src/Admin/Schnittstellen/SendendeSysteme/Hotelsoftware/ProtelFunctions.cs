/*
 * Reads and saves one hotel's settings for this interface in table SCHNITTSTELLE_PROTEL, and
 * records a quick-access entry for its edit page. Get_Protel turns the hotel's row into a Protel
 * object, or fills inactive defaults with a random numeric password, and then attaches the
 * category mappings. InsertOrUpdateData checks whether the hotel already has a row, then either
 * updates it by ID or inserts a new one, and logs the object as XML in both cases. The methods
 * build fresh Functions and SqlFunctions helpers per call and keep no state.
 */
using IxneDex.Database;
using System;
using System.Data;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware
{
    /// <summary>
    /// Klasse für Funktionen/Methoden zum Datenzugriff
    /// </summary>    
    public class ProtelFunctions
    {
        #region Klassen

        #endregion

        #region Objekte

        #endregion

        #region Membervariablen

        #endregion

        #region Properties

        #endregion

        #region Constructoren

        /// <summary>
        /// Konstruktor;
        /// </summary>
        public ProtelFunctions()
        {
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Datenbankaktion speichern (für Schnellzugriff)
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            // Set_Schnellzugriff is called with the fixed key "ProtelS" and action "Edit"; only
            // hotel and user come from the caller.
            Functions clsF = new Functions();
            try
            {
                //Datenbankaktion speichern (für Schnellzugriff)
                clsF.Set_Schnellzugriff(sHotelId, "ProtelS", "Edit", "", "", sUser, "Protel", "Protel");

                return;
            }
            catch (Exception ex)
            {
                // Errors are written to the error log and swallowed here, so a failed entry does
                // not stop the caller.
                clsF.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Werte aus dem ADO-Objekt holen und in Varibale setzen
        /// </summary>
        public Protel Get_Protel(string sHotelId)
        {
            Functions clsF = new Functions();
            SqlFunctions clsD = new SqlFunctions();
            try
            {
                // The method yields either the stored values or the defaults below; it returns
                // nothing only by throwing.
                Protel Protel_Temp = new Protel();
                // L_K, inherited from MappingListen, is set to an empty list before
                // Get_MappingKategorie receives the object.
                Protel_Temp.L_K = new System.Collections.Generic.List<Mapping>();

                // The hotel id goes through Check_Eingaben before it is placed between the quotes.
                string sql = "select * from SCHNITTSTELLE_PROTEL where HOTEL_ID='" + clsF.Check_Eingaben(sHotelId) + "'";
                DataTable dtTemp = clsD.Get_DataFromDatabase(sql);
                // There is no null test on the table here; a null result throws, is logged and is
                // rethrown.
                if (dtTemp.Rows.Count > 0)
                {
                    // More than one matching row leaves the object holding the last row's values,
                    // since each pass overwrites them.
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        Protel_Temp.Id = (Guid)(clsF.Check_NullValues(dtTemp.Rows[i]["ID"], "GUID"));
                        Protel_Temp.sHotelId = clsF.Check_NullValues(dtTemp.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // The BOOL-tagged result of Check_NullValues is parsed from its text, so
                        // only True or False are accepted.
                        Protel_Temp.bAktiv = Convert.ToBoolean(clsF.Check_NullValues(dtTemp.Rows[i]["AKTIV"], "BOOL").ToString());
                        Protel_Temp.sKennwort = clsF.Check_NullValues(dtTemp.Rows[i]["KENNWORT"], "STRING").ToString();
                        Protel_Temp.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(clsF.Check_NullValues(dtTemp.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());
                    }
                }
                else
                {
                    // No row yet: for hotel H2 the object gets Guid.Empty, H2, inactive and no
                    // automatic availability.
                    Protel_Temp.Id = Guid.Empty;
                    Protel_Temp.sHotelId = sHotelId;
                    Protel_Temp.bAktiv = false;
                    // Only the decimal digits 0-9 are passed to Get_Zufallskennwort; the password
                    // is saved only when InsertOrUpdateData is called.
                    Protel_Temp.sKennwort = Functions.Get_Zufallskennwort("0123456789");
                    Protel_Temp.bVerfuegbarkeitAutomatisch = false;
                }

                //Mappings ermitteln
                Protel_Temp = clsF.Get_MappingKategorie(Protel_Temp, sHotelId);

                // Mappings are added for both stored and default objects before the result is
                // returned.
                return Protel_Temp;
            }
            catch (Exception ex)
            {
                // The error is logged and then rethrown, so callers must handle it.
                clsF.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Daten erstellen/bearbeiten wenn Protel übergeben wird
        /// </summary>
        public bool InsertOrUpdateData(Protel Protel_Temp, string sUser)
        {
            Functions clsF = new Functions();
            SqlFunctions clsD = new SqlFunctions();
            try
            {
                // With a null object nothing is read or written, and false is returned.
                if (Protel_Temp != null)
                {
                    string sql = "select * from SCHNITTSTELLE_PROTEL where HOTEL_ID='" + clsF.Check_Eingaben(Protel_Temp.sHotelId) + "'";
                    DataTable dtTemp = clsD.Get_DataFromDatabase(sql);
                    // The test is by hotel, but the update matches on ID, so the object needs the
                    // Id that Get_Protel loaded.
                    if (dtTemp != null && dtTemp.Rows.Count > 0)
                    {
                        // bAktiv true is written as 'True'; GEAENDERT_DATUM uses DateTime.Now in
                        // the current culture's format.
                        sql = "update SCHNITTSTELLE_PROTEL set AKTIV='" + Protel_Temp.bAktiv.ToString() + "', KENNWORT='" + clsF.Check_Eingaben(Protel_Temp.sKennwort) + "', VERFUEGBARKEIT_AUTOMATISCH='" + Protel_Temp.bVerfuegbarkeitAutomatisch.ToString() + "', GEAENDERT_VON='" + clsF.Check_Eingaben(sUser) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + Protel_Temp.Id.ToString() + "'";
                        clsD.Save_DataToDatabase(sql);
                        //Protokollieren
                        clsF.Write_ProtokollDaten(new XmlSerializer(typeof(Protel)), Protel_Temp, "BEARBEITEN", "Schnittstelle_Protel", sUser, Protel_Temp.sHotelId, Protel_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // A new ID is generated within this statement and is not copied back into
                        // the object.
                        sql = "insert SCHNITTSTELLE_PROTEL (ID, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, GEAENDERT_VON, GEAENDERT_DATUM) values ('" + Guid.NewGuid().ToString() + "', '" + clsF.Check_Eingaben(Protel_Temp.sHotelId) + "', '" + Protel_Temp.bAktiv.ToString() + "', '" + clsF.Check_Eingaben(Protel_Temp.sKennwort) + "', '" + Protel_Temp.bVerfuegbarkeitAutomatisch.ToString() + "', '" + clsF.Check_Eingaben(sUser) + "', '" + DateTime.Now.ToString() + "')";
                        clsD.Save_DataToDatabase(sql);
                        //Protokollieren
                        clsF.Write_ProtokollDaten(new XmlSerializer(typeof(Protel)), Protel_Temp, "ERSTELLEN", "Schnittstelle_Protel", sUser, Protel_Temp.sHotelId, Protel_Temp.Id.ToString(), "");
                    }

                    // true is returned only after a write and its log entry complete.
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed; the caller gets false instead of the exception.
                clsF.Write_ProtokollFehler(Protel_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            // Covers both the null object and the caught exception.
            return false;
        }
        #endregion

    }
}
