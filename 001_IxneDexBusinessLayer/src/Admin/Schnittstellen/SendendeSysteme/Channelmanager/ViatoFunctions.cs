/*
 * Reads and saves a hotel's Viato settings, kept in SCHNITTSTELLE_VIATO rows with TYP='S',
 * together with their L_K mapping list. Get_Viato reads the row or builds defaults with a new Guid
 * and a generated password, then fills L_K through MappingFunctions and
 * Functions.Get_MappingKategorie. InsertOrUpdateData updates or inserts the row under that same
 * Id, writes a protocol entry and then saves the mappings with Update_Mapping. A failure in either
 * the row step or the mapping step makes it return false.
 */
using System;
using System.Collections.Generic;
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
    /// <summary>	ViatoFunctions </summary>
    ///--------------------------------------------------------------------------------------------
    public class ViatoFunctions
    {
        ///--------------------------------------------------------------------------------------------
        /// <summary>	Gets the Viato. </summary>
        ///
        /// <param name="sHotelId">	Identifier for the s hotel. </param>
        ///
        /// <returns>	The Viato. </returns>
        ///--------------------------------------------------------------------------------------------

        public Viato Get_Viato(string sHotelId, string sUser)
        {
            Functions clsFunctions = new Functions();
            SqlFunctions clsSqlFunctions = new SqlFunctions();

            try
            {
                Viato Viato_Temp = new Viato();
                // L_K is created empty before Get_MappingKategorie runs, so the list handed to
                // that call is not null.
                Viato_Temp.L_K = new List<Mapping>();

                // Only rows with TYP='S' are read. The insert in InsertOrUpdateData writes 'S', so
                // rows saved there are found again here.
                string sSQL = "select * from SCHNITTSTELLE_VIATO where TYP='S' and HOTEL_ID='" + clsFunctions.Check_Eingaben(sHotelId, true, -1) + "'";
                DataTable dtTemp = clsSqlFunctions.Get_DataFromDatabase(sSQL);
                if (dtTemp.Rows.Count > 0)
                {
                    // If more than one row matches, each pass overwrites every field, so the last
                    // row returned wins.
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        // The object returned for "GUID" must be a boxed Guid, or the cast throws
                        // and the catch rethrows.
                        Viato_Temp.Id = (Guid)clsFunctions.Check_NullValues(dtTemp.Rows[i]["ID"], "GUID");
                        Viato_Temp.sHotelId = clsFunctions.Check_NullValues(dtTemp.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Both flags are read through ToString and Convert.ToBoolean, which
                        // accepts the 'True' or 'False' text that the save writes.
                        Viato_Temp.bAktiv = Convert.ToBoolean(clsFunctions.Check_NullValues(dtTemp.Rows[i]["AKTIV"], "BOOL").ToString());
                        Viato_Temp.sKennwort = clsFunctions.Check_NullValues(dtTemp.Rows[i]["KENNWORT"], "STRING").ToString();
                        Viato_Temp.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(clsFunctions.Check_NullValues(dtTemp.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());
                    }
                }
                else
                {
                    // This new Guid is used twice: it is the key for Get_MappingListe below, and
                    // it becomes the row ID when InsertOrUpdateData inserts.
                    Viato_Temp.Id = Guid.NewGuid();
                    Viato_Temp.sHotelId = sHotelId;
                    Viato_Temp.bAktiv = false;
                    // Get_Zufallskennwort is given the allowed characters. This set leaves out I,
                    // O, l, 0 and 1.
                    Viato_Temp.sKennwort = Functions.Get_Zufallskennwort("ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnopqrstuvwxyz23456789");
                    Viato_Temp.bVerfuegbarkeitAutomatisch = false;
                }

                MappingFunctions clsMappingFunctions = new MappingFunctions();
                // Mappings are looked up by hotel id, the tag "VIATO" and the Id as text, so a new
                // default object asks with its fresh Guid.
                List<Mapping> L_Mapping = clsMappingFunctions.Get_MappingListe(sHotelId, "VIATO", Viato_Temp.Id.ToString());
                // Get_MappingKategorie returns the object and it is reassigned here, so whatever
                // instance that call returns is the one handed back.
                Viato_Temp = clsFunctions.Get_MappingKategorie(Viato_Temp, L_Mapping, clsMappingFunctions, sHotelId, sUser, "VIATO");
                return Viato_Temp;
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown, so callers see the original exception.
                clsFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }


        ///--------------------------------------------------------------------------------------------
        /// <summary>	Inserts or update data. </summary>
        ///
        /// <param name="Viato_Temp">	The Viato temporary. </param>
        /// <param name="sUser">			The user. </param>
        ///
        /// <returns>	True if it succeeds, false if it fails. </returns>
        ///--------------------------------------------------------------------------------------------

        public bool InsertOrUpdateData(Viato Viato_Temp, string sUser)
        {
            Functions clsFunctions = new Functions();
            SqlFunctions clsSqlFunctions = new SqlFunctions();

            try
            {
                // bError collects failures from the row save and the mapping save. Both steps
                // still run, and the method reports either failure.
                bool bError = false;
                if (Viato_Temp != null)
                {
                    MappingFunctions clsMappingFunctions = new MappingFunctions();

                    DataTable dtTemp = new DataTable();
                    // The branch is chosen by HOTEL_ID with TYP='S', the same filter Get_Viato
                    // uses.
                    string sSQL = "select * from SCHNITTSTELLE_VIATO where TYP='S' and HOTEL_ID='" + clsFunctions.Check_Eingaben(Viato_Temp.sHotelId, true, -1) + "'";
                    dtTemp = clsSqlFunctions.Get_DataFromDatabase(sSQL);
                    if ((dtTemp != null) && (dtTemp.Rows.Count > 0))
                    {
                        // The inner try logs and flags a failed UPDATE, then execution carries on
                        // to the protocol entry and the mapping save.
                        try
                        {
                            // The row is matched by ID, and the password passes through
                            // Check_Eingaben. Booleans are written as 'True' or 'False', and the
                            // time comes from DateTime.Now.ToString().
                            sSQL = "update SCHNITTSTELLE_VIATO set " +
                            "AKTIV='" + Viato_Temp.bAktiv.ToString() + "', " +
                            "KENNWORT='" + clsFunctions.Check_Eingaben(Viato_Temp.sKennwort, true, -1) + "', " +
                            "VERFUEGBARKEIT_AUTOMATISCH='" + Viato_Temp.bVerfuegbarkeitAutomatisch.ToString() + "', " +
                            "GEAENDERT_VON='" + clsFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                            "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' " +
                            "where ID='" + Viato_Temp.Id.ToString() + "'";
                            clsSqlFunctions.Save_DataToDatabase(sSQL);
                        }
                        catch (Exception ex)
                        {
                            clsFunctions.Write_ProtokollFehler(Viato_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                            bError = true;
                        }
                        // This call sits after the inner try, so the BEARBEITEN entry is written
                        // whether or not the update succeeded.
                        clsFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Viato)), Viato_Temp, "BEARBEITEN", "Schnittstelle_Viato", sUser, Viato_Temp.sHotelId, Viato_Temp.Id.ToString());
                    }
                    else
                    {
                        try
                        {
                            // The insert uses Viato_Temp.Id from Get_Viato as ID and writes TYP
                            // 'S' explicitly, matching the read filter. A second save of the same
                            // object therefore finds the row and updates it.
                            sSQL = "insert SCHNITTSTELLE_VIATO (" +
                            "ID, " +
                            "HOTEL_ID, " +
                            "AKTIV, " +
                            "KENNWORT, " +
                            "VERFUEGBARKEIT_AUTOMATISCH, " +
                            "TYP, " +
                            "GEAENDERT_VON, " +
                            "GEAENDERT_DATUM) " +
                            "values ('" + Viato_Temp.Id.ToString() + "', " +
                            "'" + clsFunctions.Check_Eingaben(Viato_Temp.sHotelId, true, -1) + "', " +
                            "'" + Viato_Temp.bAktiv.ToString() + "', " +
                            "'" + clsFunctions.Check_Eingaben(Viato_Temp.sKennwort, true, -1) + "', " +
                            "'" + Viato_Temp.bVerfuegbarkeitAutomatisch.ToString() + "', " +
                            "'S', " +
                            "'" + clsFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                            "'" + DateTime.Now.ToString() + "')";
                            clsSqlFunctions.Save_DataToDatabase(sSQL);
                        }
                        catch (Exception ex)
                        {
                            clsFunctions.Write_ProtokollFehler(Viato_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                            bError = true;
                        }
                        // The ERSTELLEN entry is written after the insert attempt, whatever its
                        // outcome.
                        clsFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Viato)), Viato_Temp, "ERSTELLEN", "Schnittstelle_Viato", sUser, Viato_Temp.sHotelId, Viato_Temp.Id.ToString());
                    }
                    // Update_Mapping runs after the row step in both branches. If it returns
                    // false, bError is set, even when the row was saved.
                    if (!clsMappingFunctions.Update_Mapping(Viato_Temp, "VIATO", sUser))
                    {
                        bError = true;
                    }
                }
                // Example: the row is saved but Update_Mapping returns false, so bError is true
                // and the method returns false.
                if (bError)
                    return false;
                else
                    return true;
            }
            catch (Exception ex)
            {
                // An exception outside the inner tries, such as in the lookup, the protocol or
                // Update_Mapping, is logged and reported as false.
                clsFunctions.Write_ProtokollFehler(Viato_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Passes fixed values for Viato to Set_Schnellzugriff. A failure is only logged and never
        /// reaches the caller.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions clsFunctions = new Functions();
            try
            {
                clsFunctions.Set_Schnellzugriff(sHotelId, "ViatoS", "Edit", "", "", sUser, "Viato", "Viato");
            }
            catch (Exception ex)
            {
                clsFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
    }
}
