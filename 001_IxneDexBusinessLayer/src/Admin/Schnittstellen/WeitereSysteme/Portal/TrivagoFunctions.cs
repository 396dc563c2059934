/*
 * Keeps one hotel's partner settings, stored in table SCHNITTSTELLE_TRIVAGO, and records a
 * quick-access entry for the edit page. Get_Trivago maps the hotel's row onto a Trivago object, or
 * returns inactive defaults with empty partner id, API key and user id. InsertOrUpdateData decides
 * between update and insert by looking for the hotel's row. It trims the three text fields before
 * storing them and logs the object as XML. Unlike a load, a failed save is rethrown to the caller
 * after logging, and each call uses its own helper instances.
 */
using IxneDex.Database;
using System;
using System.Data;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme.Portal
{
    /// <summary>
    /// Klasse für Funktionen/Methoden zum Datenzugriff
    /// </summary>    
    public class TrivagoFunctions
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
        public TrivagoFunctions()
        {
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Datenbankaktion speichern (für Schnellzugriff)
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            // Only hotel and user vary here; key, action "Edit" and labels passed to
            // Set_Schnellzugriff are fixed.
            Functions clsF = new Functions();
            try
            {
                //Datenbankaktion speichern (für Schnellzugriff)
                clsF.Set_Schnellzugriff(sHotelId, "Trivago", "Edit", "", "", sUser, "Trivago", "Trivago");

                return;
            }
            catch (Exception ex)
            {
                // Errors from the quick-access entry are logged and not rethrown.
                clsF.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Werte aus dem ADO-Objekt holen und in Varibale setzen
        /// </summary>
        public Trivago Get_Trivago(string sHotelId)
        {
            Functions clsF = new Functions();
            SqlFunctions clsD = new SqlFunctions();
            try
            {
                // Filled either from the stored row or from the empty defaults below; no mapping
                // list is loaded for this type.
                Trivago Trivago_Temp = new Trivago();

                // The hotel id passes through Check_Eingaben before it is put into the quoted
                // literal.
                string sql = "select * from SCHNITTSTELLE_TRIVAGO where HOTEL_ID='" + clsF.Check_Eingaben(sHotelId) + "'";
                DataTable dtTemp = clsD.Get_DataFromDatabase(sql);
                // The table is used without a null check; a null result throws and ends in the
                // catch.
                if (dtTemp.Rows.Count > 0)
                {
                    // When several rows match the hotel, the last one's values remain, since each
                    // pass overwrites all fields.
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        Trivago_Temp.Id = (Guid)(clsF.Check_NullValues(dtTemp.Rows[i]["ID"], "GUID"));
                        Trivago_Temp.sHotelId = clsF.Check_NullValues(dtTemp.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Parsed from the text of the BOOL-tagged value, so it must read True or
                        // False.
                        Trivago_Temp.bAktiv = Convert.ToBoolean(clsF.Check_NullValues(dtTemp.Rows[i]["AKTIV"], "BOOL").ToString());
                        Trivago_Temp.sPartnerId = clsF.Check_NullValues(dtTemp.Rows[i]["PARTNER_ID"], "STRING").ToString();
                        Trivago_Temp.sApiKey = clsF.Check_NullValues(dtTemp.Rows[i]["API_KEY"], "STRING").ToString();
                        Trivago_Temp.sUserId = clsF.Check_NullValues(dtTemp.Rows[i]["USER_ID"], "STRING").ToString();
                    }
                }
                else
                {
                    // Defaults, e.g. hotel H3 without a row gives Guid.Empty, H3, inactive and
                    // empty strings for partner id, API key and user id.
                    Trivago_Temp.Id = Guid.Empty;
                    Trivago_Temp.sHotelId = sHotelId;
                    Trivago_Temp.bAktiv = false;
                    Trivago_Temp.sPartnerId = "";
                    Trivago_Temp.sApiKey = "";
                    Trivago_Temp.sUserId = "";
                }

                // The object is returned as built; nothing else is attached.
                return Trivago_Temp;
            }
            catch (Exception ex)
            {
                // Logged with hotel, class and method name, then rethrown.
                clsF.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Daten erstellen/bearbeiten wenn Trivago übergeben wird
        /// </summary>
        public void InsertOrUpdateData(Trivago Trivago_Temp, string sUser)
        {
            Functions clsF = new Functions();
            SqlFunctions clsD = new SqlFunctions();
            try
            {
                // A null object leads to no database call and a normal return.
                if (Trivago_Temp != null)
                {
                    string sql = "select * from SCHNITTSTELLE_TRIVAGO where HOTEL_ID='" + clsF.Check_Eingaben(Trivago_Temp.sHotelId) + "'";
                    DataTable dtTemp = clsD.Get_DataFromDatabase(sql);
                    // The row is found by hotel, yet the update matches on ID, so the object must
                    // hold the Id loaded by Get_Trivago.
                    if (dtTemp != null && dtTemp.Rows.Count > 0)
                    {
                        // Partner id, API key and user id are trimmed after Check_Eingaben, e.g. "
                        // 42 " is stored as 42; true is written as 'True'.
                        sql = "update SCHNITTSTELLE_TRIVAGO set AKTIV='" + Trivago_Temp.bAktiv.ToString() + "', PARTNER_ID='" + clsF.Check_Eingaben(Trivago_Temp.sPartnerId).Trim() + "', API_KEY='" + clsF.Check_Eingaben(Trivago_Temp.sApiKey).Trim() + "', USER_ID='" + clsF.Check_Eingaben(Trivago_Temp.sUserId).Trim() + "', GEAENDERT_VON='" + clsF.Check_Eingaben(sUser) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + Trivago_Temp.Id.ToString() + "'";
                        clsD.Save_DataToDatabase(sql);
                        //Protokollieren
                        clsF.Write_ProtokollDaten(new XmlSerializer(typeof(Trivago)), Trivago_Temp, "BEARBEITEN", "Schnittstelle_Trivago", sUser, Trivago_Temp.sHotelId, Trivago_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // The new Id is set on the object first, so the insert, the log entry and
                        // the caller's object all carry the same value.
                        Trivago_Temp.Id = Guid.NewGuid();
                        sql = "insert SCHNITTSTELLE_TRIVAGO (ID, HOTEL_ID, AKTIV, PARTNER_ID, API_KEY, USER_ID, GEAENDERT_VON, GEAENDERT_DATUM) values ('" + Trivago_Temp.Id.ToString() + "', '" + clsF.Check_Eingaben(Trivago_Temp.sHotelId) + "', '" + Trivago_Temp.bAktiv.ToString() + "', '" + clsF.Check_Eingaben(Trivago_Temp.sPartnerId).Trim() + "', '" + clsF.Check_Eingaben(Trivago_Temp.sApiKey).Trim() + "', '" + clsF.Check_Eingaben(Trivago_Temp.sUserId).Trim() + "', '" + clsF.Check_Eingaben(sUser) + "', '" + DateTime.Now.ToString() + "')";
                        clsD.Save_DataToDatabase(sql);
                        //Protokollieren
                        clsF.Write_ProtokollDaten(new XmlSerializer(typeof(Trivago)), Trivago_Temp, "ERSTELLEN", "Schnittstelle_Trivago", sUser, Trivago_Temp.sHotelId, Trivago_Temp.Id.ToString(), "");
                    }
                }

                // Reached after a successful write or when the object was null.
                return;
            }
            catch (Exception ex)
            {
                // Save failures are logged and rethrown, so the caller learns of them.
                clsF.Write_ProtokollFehler(Trivago_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion

    }
}
