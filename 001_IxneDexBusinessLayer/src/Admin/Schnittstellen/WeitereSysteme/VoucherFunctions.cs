/*
 * Manages one hotel's voucher interface settings in table SCHNITTSTELLE_VOUCHER and records a
 * quick-access entry for the edit page. Get_Voucher reads the hotel's row into a Voucher object
 * with its own voucher hotel id and active flag, or returns inactive defaults. InsertOrUpdateData
 * looks for the hotel's row and then either updates it by ID or inserts it under a new Id, logging
 * the object as XML. Loading and saving errors are logged and rethrown, while quick-access errors
 * are only logged.
 */
using IxneDex.Database;
using System;
using System.Data;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme
{
    /// <summary>
    /// Klasse für Funktionen/Methoden zum Datenzugriff
    /// </summary>    
    public class VoucherFunctions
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
        public VoucherFunctions()
        {
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Datenbankaktion speichern (für Schnellzugriff)
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            // Set_Schnellzugriff gets the fixed key "Voucher" and action "Edit"; only hotel and
            // user vary.
            Functions clsF = new Functions();
            try
            {
                //Datenbankaktion speichern (für Schnellzugriff)
                clsF.Set_Schnellzugriff(sHotelId, "Voucher", "Edit", "", "", sUser, "Voucher", "Voucher");

                return;
            }
            catch (Exception ex)
            {
                // Logged and swallowed; the caller continues without an exception.
                clsF.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Werte aus dem ADO-Objekt holen und in Varibale setzen
        /// </summary>
        public Voucher Get_Voucher(string sHotelId)
        {
            Functions clsF = new Functions();
            SqlFunctions clsD = new SqlFunctions();
            try
            {
                // Ends up holding either the stored row's values or the defaults below.
                Voucher Voucher_Temp = new Voucher();

                // The hotel id is run through Check_Eingaben before it is quoted into the
                // statement.
                string sql = "select * from SCHNITTSTELLE_VOUCHER where HOTEL_ID='" + clsF.Check_Eingaben(sHotelId) + "'";
                DataTable dtTemp = clsD.Get_DataFromDatabase(sql);
                // The table is not checked for null, so a null result ends in the catch and is
                // rethrown.
                if (dtTemp.Rows.Count > 0)
                {
                    // Each matching row overwrites the fields, so with duplicates the last row
                    // wins.
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        Voucher_Temp.Id = (Guid)(clsF.Check_NullValues(dtTemp.Rows[i]["ID"], "GUID"));
                        Voucher_Temp.sHotelId = clsF.Check_NullValues(dtTemp.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        Voucher_Temp.sHotelIdVoucher = clsF.Check_NullValues(dtTemp.Rows[i]["HOTELID_VOUCHER"], "STRING").ToString();
                        // The BOOL-tagged value is parsed from text and must read True or False.
                        Voucher_Temp.bAktiv = Convert.ToBoolean(clsF.Check_NullValues(dtTemp.Rows[i]["AKTIV"], "BOOL").ToString());
                    }
                }
                else
                {
                    // Defaults, e.g. hotel H4 without a row gives Guid.Empty, H4, an empty voucher
                    // hotel id and inactive.
                    Voucher_Temp.Id = Guid.Empty;
                    Voucher_Temp.sHotelId = sHotelId;
                    Voucher_Temp.sHotelIdVoucher = "";
                    Voucher_Temp.bAktiv = false;
                }

                // Returned without any mapping lookup.
                return Voucher_Temp;
            }
            catch (Exception ex)
            {
                // The error is logged, then rethrown to the caller.
                clsF.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Daten erstellen/bearbeiten wenn Voucher übergeben wird
        /// </summary>
        public void InsertOrUpdateData(Voucher Voucher_Temp, string sUser)
        {
            Functions clsF = new Functions();
            SqlFunctions clsD = new SqlFunctions();
            try
            {
                // A null object causes no database call and a normal return.
                if (Voucher_Temp != null)
                {
                    string sql = "select * from SCHNITTSTELLE_VOUCHER where HOTEL_ID='" + clsF.Check_Eingaben(Voucher_Temp.sHotelId) + "'";
                    DataTable dtTemp = clsD.Get_DataFromDatabase(sql);
                    // The lookup is by hotel, but the update matches on ID, so the object must
                    // carry the Id that Get_Voucher read.
                    if (dtTemp != null && dtTemp.Rows.Count > 0)
                    {
                        // The voucher hotel id is trimmed after Check_Eingaben; the active flag is
                        // written as 'True' or 'False'.
                        sql = "update SCHNITTSTELLE_VOUCHER set AKTIV='" + Voucher_Temp.bAktiv.ToString() + "', HOTELID_VOUCHER='" + clsF.Check_Eingaben(Voucher_Temp.sHotelIdVoucher).Trim() + "', GEAENDERT_VON='" + clsF.Check_Eingaben(sUser) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + Voucher_Temp.Id.ToString() + "'";
                        clsD.Save_DataToDatabase(sql);
                        //Protokollieren
                        clsF.Write_ProtokollDaten(new XmlSerializer(typeof(Voucher)), Voucher_Temp, "BEARBEITEN", "Schnittstelle_Voucher", sUser, Voucher_Temp.sHotelId, Voucher_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // The new Id is stored on the object before the insert, so the database
                        // row, the log and the caller share it.
                        Voucher_Temp.Id = Guid.NewGuid();
                        sql = "insert SCHNITTSTELLE_VOUCHER (ID, HOTEL_ID, AKTIV, HOTELID_VOUCHER, GEAENDERT_VON, GEAENDERT_DATUM) values ('" + Voucher_Temp.Id.ToString() + "', '" + clsF.Check_Eingaben(Voucher_Temp.sHotelId) + "', '" + Voucher_Temp.bAktiv.ToString() + "', '" + clsF.Check_Eingaben(Voucher_Temp.sHotelIdVoucher).Trim() + "', '" + clsF.Check_Eingaben(sUser) + "', '" + DateTime.Now.ToString() + "')";
                        clsD.Save_DataToDatabase(sql);
                        //Protokollieren
                        clsF.Write_ProtokollDaten(new XmlSerializer(typeof(Voucher)), Voucher_Temp, "ERSTELLEN", "Schnittstelle_Voucher", sUser, Voucher_Temp.sHotelId, Voucher_Temp.Id.ToString(), "");
                    }
                }

                // Reached after a completed write or for a null object.
                return;
            }
            catch (Exception ex)
            {
                // Logged with hotel, class and method, then rethrown.
                clsF.Write_ProtokollFehler(Voucher_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion

    }
}
