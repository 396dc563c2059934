/*
 * Reads and saves the Smarthotel settings row of a hotel in SCHNITTSTELLE_SMARTHOTEL, and
 * registers a Schnellzugriff entry for it. Get_Smarthotel looks the row up by HOTEL_ID or returns
 * unsaved defaults with Guid.Empty as Id. InsertOrUpdateData looks the row up again by HOTEL_ID,
 * then either updates it by ID or inserts it with a new Guid, and writes a protocol entry. SQL
 * text is built by concatenation, with string values passed through Check_Eingaben. Errors are
 * logged through Write_ProtokollFehler: reading rethrows, saving returns false.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using System.Data;
using System.Diagnostics;

using System.Linq;
using System.Web;

using IxneDex.Database;

using IxneDex.Translation.Admin;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Channelmanager
{
    ///--------------------------------------------------------------------------------------------
    /// <summary>	SmarthotelFunctions </summary>
    ///--------------------------------------------------------------------------------------------
    public class SmarthotelFunctions
    {
        ///--------------------------------------------------------------------------------------------
        /// <summary>	Gets the smarthotel. </summary>
        ///
        /// <param name="sHotelId">	Identifier for the s hotel. </param>
        ///
        /// <returns>	The smarthotel. </returns>
        ///--------------------------------------------------------------------------------------------

        public Smarthotel Get_Smarthotel(string sHotelId)
        {
            // Each call creates its own helpers, so no state is shared between the methods of this
            // class.
            Functions clsFunctions = new Functions();
            SqlFunctions clsSqlFunctions = new SqlFunctions();

            try
            {
                Smarthotel Smarthotel_Temp = new Smarthotel();

                // HOTEL_ID is the lookup key, and the hotel id passes through Check_Eingaben
                // before it is placed between the quotes.
                string sSQL = "select * from SCHNITTSTELLE_SMARTHOTEL where HOTEL_ID='" + clsFunctions.Check_Eingaben(sHotelId, true, -1) + "'";
                DataTable dtTemp = clsSqlFunctions.Get_DataFromDatabase(sSQL);
                if (dtTemp.Rows.Count > 0)
                {
                    // If more than one row matches, each pass overwrites all four fields, so the
                    // last row returned wins.
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        // The object returned for the "GUID" tag is cast with (Guid). Any other
                        // type makes the cast throw, and the catch below logs it and rethrows.
                        Smarthotel_Temp.Id = (Guid)clsFunctions.Check_NullValues(dtTemp.Rows[i]["ID"], "GUID");
                        Smarthotel_Temp.sHotelId = clsFunctions.Check_NullValues(dtTemp.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // AKTIV is turned into text and then parsed with Convert.ToBoolean, so the
                        // 'True' or 'False' text written by InsertOrUpdateData reads back as the
                        // matching bool.
                        Smarthotel_Temp.bAktiv = Convert.ToBoolean(clsFunctions.Check_NullValues(dtTemp.Rows[i]["AKTIV"], "BOOL").ToString());
                        Smarthotel_Temp.sWhiteLabelId = clsFunctions.Check_NullValues(dtTemp.Rows[i]["WHITELABELID"], "STRING").ToString();
                        
                    }
                }
                else
                {
                    DateTime Erstellung = DateTime.Now; ;
                    sSQL = "select ERFASST_DATUM from HOTEL where HOTEL_ID='" + clsFunctions.Check_Eingaben(sHotelId, true, -1) + "'";
                    dtTemp = clsSqlFunctions.Get_DataFromDatabase(sSQL);
                    if (dtTemp.Rows.Count > 0)
                    {
                        for (int i = 0; i < dtTemp.Rows.Count; i++)
                        {
                            Erstellung = Convert.ToDateTime(clsFunctions.Check_NullValues(dtTemp.Rows[i]["ERFASST_DATUM"], "DATETIME").ToString());
                        }
                    }
                    // Without a row, the object is returned unsaved with Guid.Empty as Id. Saving
                    // it therefore takes the insert branch of InsertOrUpdateData, which generates
                    // its own Guid.
                    Smarthotel_Temp.Id = Guid.Empty;
                    Smarthotel_Temp.sHotelId = sHotelId;
                    Smarthotel_Temp.bAktiv = false;
                    Smarthotel_Temp.sWhiteLabelId = "";                    
                }

                return Smarthotel_Temp;
            }
            catch (Exception ex)
            {
                // The error is logged with the hotel id, class name and method name, then rethrown
                // with throw; so the original stack trace is kept and the caller must handle the
                // failure.
                clsFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }


        ///--------------------------------------------------------------------------------------------
        /// <summary>	Inserts or update data. </summary>
        ///
        /// <param name="Smarthotel_Temp">	The smarthotel temporary. </param>
        /// <param name="sUser">			The user. </param>
        ///
        /// <returns>	True if it succeeds, false if it fails. </returns>
        ///--------------------------------------------------------------------------------------------

        public bool InsertOrUpdateData(Smarthotel Smarthotel_Temp, string sUser)
        {
            Functions clsFunctions = new Functions();
            SqlFunctions clsSqlFunctions = new SqlFunctions();

            try
            {
                // A null argument skips all database work and reaches return false without logging
                // anything.
                if (Smarthotel_Temp != null)
                {
                    DataTable dtTemp = new DataTable();
                    // Whether a row exists is decided by HOTEL_ID, not by Id, so a default object
                    // from Get_Smarthotel with Guid.Empty goes to the insert branch.
                    string sSQL = "select * from SCHNITTSTELLE_SMARTHOTEL where HOTEL_ID='" + clsFunctions.Check_Eingaben(Smarthotel_Temp.sHotelId, true, -1) + "'";
                    dtTemp = clsSqlFunctions.Get_DataFromDatabase(sSQL);
                    if ((dtTemp != null) && (dtTemp.Rows.Count > 0))
                    {
                        // The update matches the row by ID, so Smarthotel_Temp.Id must hold the ID
                        // loaded by Get_Smarthotel. Booleans are written as 'True' or 'False', and
                        // the timestamp comes from DateTime.Now.ToString() in the current
                        // culture's format.
                        sSQL = "update SCHNITTSTELLE_SMARTHOTEL set " +
                        "AKTIV='" + Smarthotel_Temp.bAktiv.ToString() + "', " +
                        "WHITELABELID='" + clsFunctions.Check_Eingaben(Smarthotel_Temp.sWhiteLabelId, true, -1) + "', " +
                        "GEAENDERT_VON='" + clsFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                        "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' " +
                        "where ID='" + Smarthotel_Temp.Id.ToString() + "'";
                        clsSqlFunctions.Save_DataToDatabase(sSQL);
                        // The protocol entry with action BEARBEITEN is written only after
                        // Save_DataToDatabase returned without throwing.
                        clsFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Smarthotel)), Smarthotel_Temp, "BEARBEITEN", "Schnittstelle_Smarthotel", sUser, Smarthotel_Temp.sHotelId, Smarthotel_Temp.Id.ToString());
                    }
                    else
                    {
                        // The insert creates a fresh Guid for ID here instead of using
                        // Smarthotel_Temp.Id.
                        sSQL = "insert SCHNITTSTELLE_SMARTHOTEL (ID, HOTEL_ID, AKTIV, WHITELABELID, GEAENDERT_VON, GEAENDERT_DATUM) values ('" + Guid.NewGuid().ToString() + "', '" + clsFunctions.Check_Eingaben(Smarthotel_Temp.sHotelId, true, -1) + "', '" +
                        Smarthotel_Temp.bAktiv.ToString() + "', '" + clsFunctions.Check_Eingaben(Smarthotel_Temp.sWhiteLabelId, true, -1) + "', '" + clsFunctions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "')";
                        clsSqlFunctions.Save_DataToDatabase(sSQL);
                        clsFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Smarthotel)), Smarthotel_Temp, "ERSTELLEN", "Schnittstelle_Smarthotel", sUser, Smarthotel_Temp.sHotelId, Smarthotel_Temp.Id.ToString());
                    }
                    // True is returned only when the lookup, the save and the protocol all
                    // finished without an exception.
                    return true;
                }
            }

            catch (Exception ex)
            {
                // A failure in the lookup, the save or the protocol is logged here and reported as
                // false rather than rethrown.
                clsFunctions.Write_ProtokollFehler(Smarthotel_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// Passes fixed values for this interface to Set_Schnellzugriff. An exception is only
        /// logged, so the caller is not told about the failure.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions clsFunctions = new Functions();
            try
            {
                clsFunctions.Set_Schnellzugriff(sHotelId, "SmarthotelS", "Edit", "", "", sUser, "Smarthotel", "Smarthotel");
            }
            catch (Exception ex)
            {
                clsFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
    }
}
