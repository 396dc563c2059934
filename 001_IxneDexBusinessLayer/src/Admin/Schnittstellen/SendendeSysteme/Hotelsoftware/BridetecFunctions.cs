/*
 * Loads, creates and updates one hotel's settings for this interface, which are kept in table
 * SCHNITTSTELLE_BRIDETEC, and records a quick-access entry for the edit page. Get_Bridetec reads
 * the hotel's row into a Bridetec object. When there is no row, it builds inactive defaults with a
 * random password instead, and then adds the category mappings. InsertOrUpdateData writes such an
 * object back, choosing update or insert by whether a row exists for the hotel, and logs the saved
 * object as XML. Each method creates its own Functions and SqlFunctions helpers, so calls share no
 * state.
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
    public class BridetecFunctions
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
        public BridetecFunctions()
        {
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Datenbankaktion speichern (für Schnellzugriff)
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            // Only hotel and user vary here; the key "BridetecS", the action "Edit" and the labels
            // passed to Set_Schnellzugriff are fixed for this page.
            Functions clsF = new Functions();
            try
            {
                //Datenbankaktion speichern (für Schnellzugriff)
                clsF.Set_Schnellzugriff(sHotelId, "BridetecS", "Edit", "", "", sUser, "Bridetec", "Bridetec");

                return;
            }
            catch (Exception ex)
            {
                // Failures are only logged, not rethrown, so a caller never sees an exception from
                // this method.
                clsF.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Werte aus dem ADO-Objekt holen und in Varibale setzen
        /// </summary>
        public Bridetec Get_Bridetec(string sHotelId)
        {
            Functions clsF = new Functions();
            SqlFunctions clsD = new SqlFunctions();
            try
            {
                // The caller always receives an object unless an exception is thrown: either the
                // stored values or the defaults set below.
                Bridetec Bridetec_Temp = new Bridetec();
                // The inherited mapping list L_K starts as an empty list before the object is
                // handed to Get_MappingKategorie.
                Bridetec_Temp.L_K = new System.Collections.Generic.List<Mapping>();

                // The hotel id passes through Check_Eingaben before it is placed inside the quoted
                // literal.
                string sql = "select * from SCHNITTSTELLE_BRIDETEC where HOTEL_ID='" + clsF.Check_Eingaben(sHotelId) + "'";
                DataTable dtTemp = clsD.Get_DataFromDatabase(sql);
                // The table is not checked for null here; a null result lands in the catch, where
                // it is logged and rethrown.
                if (dtTemp.Rows.Count > 0)
                {
                    // If several rows match the hotel, each pass overwrites the fields, so the
                    // values of the last row are kept.
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        Bridetec_Temp.Id = (Guid)(clsF.Check_NullValues(dtTemp.Rows[i]["ID"], "GUID"));
                        Bridetec_Temp.sHotelId = clsF.Check_NullValues(dtTemp.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Check_NullValues gets the type tag BOOL, and its result is turned into
                        // text and parsed, so it must read as True or False.
                        Bridetec_Temp.bAktiv = Convert.ToBoolean(clsF.Check_NullValues(dtTemp.Rows[i]["AKTIV"], "BOOL").ToString());
                        Bridetec_Temp.sKennwort = clsF.Check_NullValues(dtTemp.Rows[i]["KENNWORT"], "STRING").ToString();
                        Bridetec_Temp.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(clsF.Check_NullValues(dtTemp.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());

                    }
                }
                else
                {
                    // Defaults for a hotel without a row, e.g. hotel H1 gives Id Guid.Empty,
                    // sHotelId H1, inactive and no automatic availability.
                    Bridetec_Temp.Id = Guid.Empty;
                    Bridetec_Temp.sHotelId = sHotelId;
                    Bridetec_Temp.bAktiv = false;
                    // Get_Zufallskennwort is passed the hex digits 0-9 and A-F; the new password
                    // is stored only once InsertOrUpdateData runs.
                    Bridetec_Temp.sKennwort = Functions.Get_Zufallskennwort("0123456789ABCDEF");
                    Bridetec_Temp.bVerfuegbarkeitAutomatisch = false;
                }

                //Mappings ermitteln
                Bridetec_Temp = clsF.Get_MappingKategorie(Bridetec_Temp, sHotelId);

                // Get_MappingKategorie runs in both branches, and the object it returns is the one
                // handed back.
                return Bridetec_Temp;
            }
            catch (Exception ex)
            {
                // The error is logged with hotel, class and method name, then rethrown to the
                // caller.
                clsF.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Daten erstellen/bearbeiten wenn Bridetec übergeben wird
        /// </summary>
        public bool InsertOrUpdateData(Bridetec Bridetec_Temp, string sUser)
        {
            Functions clsF = new Functions();
            SqlFunctions clsD = new SqlFunctions();
            try
            {
                // A null object skips all database work and falls through to return false.
                if (Bridetec_Temp != null)
                {
                    string sql = "select * from SCHNITTSTELLE_BRIDETEC where HOTEL_ID='" + clsF.Check_Eingaben(Bridetec_Temp.sHotelId) + "'";
                    DataTable dtTemp = clsD.Get_DataFromDatabase(sql);
                    // Existence is tested by hotel, but the update below matches on ID, so the
                    // object must carry the Id that Get_Bridetec read from the row.
                    if (dtTemp != null && dtTemp.Rows.Count > 0)
                    {
                        // Booleans are written via ToString, so true becomes 'True';
                        // GEAENDERT_DATUM takes DateTime.Now in the current culture's format.
                        sql = "update SCHNITTSTELLE_BRIDETEC set AKTIV='" + Bridetec_Temp.bAktiv.ToString() + "', KENNWORT='" + clsF.Check_Eingaben(Bridetec_Temp.sKennwort) + "', VERFUEGBARKEIT_AUTOMATISCH='" + Bridetec_Temp.bVerfuegbarkeitAutomatisch.ToString() + "', GEAENDERT_VON='" + clsF.Check_Eingaben(sUser) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + Bridetec_Temp.Id.ToString() + "'";
                        clsD.Save_DataToDatabase(sql);
                        //Protokollieren
                        clsF.Write_ProtokollDaten(new XmlSerializer(typeof(Bridetec)), Bridetec_Temp, "BEARBEITEN", "Schnittstelle_Bridetec", sUser, Bridetec_Temp.sHotelId, Bridetec_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // The row's ID is generated inside this statement and is not assigned to
                        // the object.
                        sql = "insert SCHNITTSTELLE_BRIDETEC (ID, HOTEL_ID, AKTIV, KENNWORT, VERFUEGBARKEIT_AUTOMATISCH, GEAENDERT_VON, GEAENDERT_DATUM) values ('" + Guid.NewGuid().ToString() + "', '" + clsF.Check_Eingaben(Bridetec_Temp.sHotelId) + "', '" + Bridetec_Temp.bAktiv.ToString() + "', '" + clsF.Check_Eingaben(Bridetec_Temp.sKennwort) + "', '" + Bridetec_Temp.bVerfuegbarkeitAutomatisch.ToString() + "', '" + clsF.Check_Eingaben(sUser) + "', '" + DateTime.Now.ToString() + "')";
                        clsD.Save_DataToDatabase(sql);
                        //Protokollieren
                        clsF.Write_ProtokollDaten(new XmlSerializer(typeof(Bridetec)), Bridetec_Temp, "ERSTELLEN", "Schnittstelle_Bridetec", sUser, Bridetec_Temp.sHotelId, Bridetec_Temp.Id.ToString(), "");
                    }

                    // true means the write and its log entry both ran without an exception.
                    return true;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed; the caller only sees the false below.
                clsF.Write_ProtokollFehler(Bridetec_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            // Reached for a null object or after a caught exception.
            return false;
        }
        #endregion

    }
}
