/*
 * Reads and saves a hotel's Hotline settings in SCHNITTSTELLE_HOTLINE together with five mapping
 * lists. Get_Hotline reads the row or builds defaults with a new Guid, a digits-only password and
 * version V3. It then fills the lists through Functions' Get_Mapping calls in a fixed order, and
 * adds the "VCC" and "Sonstige" entries to L_Z when they are missing. InsertOrUpdateData writes
 * the row under that Id, with the version stored as an integer, logs a protocol entry and saves
 * the mappings through Update_Mapping. Read failures and unexpected save failures are logged and
 * rethrown.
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

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware
{
    ///--------------------------------------------------------------------------------------------
    /// <summary>	HotlineFunctions </summary>
    ///--------------------------------------------------------------------------------------------

    public class HotlineFunctions
    {
        ///--------------------------------------------------------------------------------------------
        /// <summary>	Gets the hotline. </summary>
        ///
        /// <param name="sHotelId">	Identifier for the s hotel. </param>
        /// <param name="sUser">	The user. </param>
        ///
        /// <returns>	The hotline. </returns>
        ///--------------------------------------------------------------------------------------------

        public Hotline Get_Hotline(string sHotelId, string sUser)
        {
            // Each call creates its own helpers, and the two methods share no state.
            Functions clsFunctions = new Functions();
            SqlFunctions clsSqlFunctions = new SqlFunctions();

            try
            {
                Hotline Hotline_Temp = new Hotline();
                // All five lists are created empty before any Get_Mapping call fills them, so none
                // of them is null when passed on.
                Hotline_Temp.L_A = new List<Mapping>();
                Hotline_Temp.L_E = new List<Mapping>();
                Hotline_Temp.L_V = new List<Mapping>();
                Hotline_Temp.L_K = new List<Mapping>();
                Hotline_Temp.L_Z = new List<Mapping>();
                // Unlike the Viato table, no TYP filter is applied, so every row of the hotel
                // matches.
                string sSQL = "select * from SCHNITTSTELLE_HOTLINE where HOTEL_ID='" + clsFunctions.Check_Eingaben(sHotelId, true, -1) + "'";
                DataTable dtTemp = clsSqlFunctions.Get_DataFromDatabase(sSQL);
                if (dtTemp.Rows.Count > 0)
                {
                    // With several matching rows, each pass overwrites every field, so the last
                    // row wins.
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        Hotline_Temp.Id = (Guid)clsFunctions.Check_NullValues(dtTemp.Rows[i]["ID"], "GUID");
                        Hotline_Temp.sHotelId = clsFunctions.Check_NullValues(dtTemp.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        Hotline_Temp.bAktiv = Convert.ToBoolean(clsFunctions.Check_NullValues(dtTemp.Rows[i]["AKTIV"], "BOOL").ToString());
                        Hotline_Temp.sKennwort = clsFunctions.Check_NullValues(dtTemp.Rows[i]["KENNWORT"], "STRING").ToString();
                        Hotline_Temp.bVerfuegbarkeitAutomatisch = Convert.ToBoolean(clsFunctions.Check_NullValues(dtTemp.Rows[i]["VERFUEGBARKEIT_AUTOMATISCH"], "BOOL").ToString());
                        // The object returned for "INT" is unboxed straight to
                        // Hotline.EnumVersion. This works only when it is a boxed int; otherwise
                        // the cast throws and the catch rethrows.
                        Hotline_Temp.enumVersion = (Hotline.EnumVersion)clsFunctions.Check_NullValues(dtTemp.Rows[i]["VERSION"], "INT");
                    }
                }
                else
                {
                    // This new Guid keys the mapping lookup below, and it becomes the row ID on
                    // the first insert.
                    Hotline_Temp.Id = Guid.NewGuid();
                    Hotline_Temp.sHotelId = sHotelId;
                    Hotline_Temp.bAktiv = false;
                    // Only digits are allowed for this password.
                    Hotline_Temp.sKennwort = Functions.Get_Zufallskennwort("0123456789");
                    Hotline_Temp.bVerfuegbarkeitAutomatisch = false;
                    // Hotels without a saved row start on version V3.
                    Hotline_Temp.enumVersion = Hotline.EnumVersion.V3;
                }

                MappingFunctions clsMappingFunctions = new MappingFunctions();
                // L_Mapping is fetched once with the tag "HOTLINE" and the Id, then shared by all
                // five Get_Mapping calls below.
                List<Mapping> L_Mapping = clsMappingFunctions.Get_MappingListe(sHotelId, "HOTLINE", Hotline_Temp.Id.ToString());
                // Each Get_Mapping call returns the object, which is reassigned before the next
                // call, so the calls build on one another in this order.
                Hotline_Temp = clsFunctions.Get_MappingArrangement(Hotline_Temp, L_Mapping, clsMappingFunctions, sHotelId, sUser, "HOTLINE");
                Hotline_Temp = clsFunctions.Get_MappingExtraleistung(Hotline_Temp, L_Mapping, clsMappingFunctions, sHotelId, sUser, "HOTLINE");
                Hotline_Temp = clsFunctions.Get_MappingHpVpZuschlag(Hotline_Temp, L_Mapping, clsMappingFunctions, sHotelId, sUser, "HOTLINE");

                Hotline_Temp = clsFunctions.Get_MappingKategorie(Hotline_Temp, L_Mapping, clsMappingFunctions, sHotelId, sUser, "HOTLINE");
                Hotline_Temp = clsFunctions.Get_MappingZahlart(Hotline_Temp, L_Mapping, clsMappingFunctions, sHotelId, sUser, "HOTLINE");

                // FirstOrDefault returns null when no entry has that ZId. The string == comparison
                // is ordinal and case-sensitive, so "vcc" would not count as present.
                Mapping ZahlartVcc = Hotline_Temp.L_Z.FirstOrDefault(o => o.ZId == "VCC");
                Mapping ZahlartSonstige = Hotline_Temp.L_Z.FirstOrDefault(o => o.ZId == "Sonstige");

                if (ZahlartVcc == null)
                {
                    // Example: if L_Z already holds "VCC" but not "Sonstige", only the second
                    // AddMappingZahlart call runs.
                    Hotline_Temp = clsFunctions.AddMappingZahlart(Hotline_Temp, L_Mapping, clsMappingFunctions, "VCC", sHotelId, sUser, "HOTLINE");
                }
                if (ZahlartSonstige == null)
                {
                    Hotline_Temp = clsFunctions.AddMappingZahlart(Hotline_Temp, L_Mapping, clsMappingFunctions, "Sonstige", sHotelId, sUser, "HOTLINE");
                }

                return Hotline_Temp;
            }
            catch (Exception ex)
            {
                clsFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The error is logged and rethrown, so callers receive the original exception.
                throw;
            }
        }

        ///--------------------------------------------------------------------------------------------
        /// <summary>	Inserts or update data. </summary>
        ///
        /// <param name="Hotline_Temp">	The hotline temporary. </param>
        /// <param name="sUser">		The user. </param>
        ///
        /// <returns>	True if it succeeds, false if it fails. </returns>
        ///--------------------------------------------------------------------------------------------

        public bool InsertOrUpdateData(Hotline Hotline_Temp, string sUser)
        {
            Functions clsFunctions = new Functions();
            SqlFunctions clsSqlFunctions = new SqlFunctions();

            try
            {
                // bError collects failures from the row save and from Update_Mapping, so both
                // steps run and either failure yields false.
                bool bError = false;
                if (Hotline_Temp != null)
                {
                    MappingFunctions clsMappingFunctions = new MappingFunctions();

                    DataTable dtTemp = new DataTable();
                    // The branch is chosen by HOTEL_ID alone, the same lookup Get_Hotline uses.
                    string sSQL = "select * from SCHNITTSTELLE_HOTLINE where HOTEL_ID='" + clsFunctions.Check_Eingaben(Hotline_Temp.sHotelId, true, -1) + "'";
                    dtTemp = clsSqlFunctions.Get_DataFromDatabase(sSQL);
                    if ((dtTemp != null) && (dtTemp.Rows.Count > 0))
                    {
                        // The inner try logs and flags a failed UPDATE, and execution continues to
                        // the protocol entry and the mapping save.
                        try
                        {
                            // The row is matched by ID, so Hotline_Temp.Id must be the ID from
                            // Get_Hotline. VERSION is written as the enum's underlying int in text
                            // form, which Get_Hotline reads back through its "INT" cast.
                            sSQL = "update SCHNITTSTELLE_HOTLINE set " +
                            "AKTIV='" + Hotline_Temp.bAktiv.ToString() + "', " +
                            "KENNWORT='" + clsFunctions.Check_Eingaben(Hotline_Temp.sKennwort, true, -1) + "', " +
                            "VERFUEGBARKEIT_AUTOMATISCH='" + Hotline_Temp.bVerfuegbarkeitAutomatisch.ToString() + "', " +
                            "VERSION='" + ((int)(Hotline_Temp.enumVersion)).ToString() + "', " +
                            "GEAENDERT_VON='" + clsFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                            "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' " +
                            "where ID='" + Hotline_Temp.Id.ToString() + "'";
                            clsSqlFunctions.Save_DataToDatabase(sSQL);
                        }
                        catch (Exception ex)
                        {
                            clsFunctions.Write_ProtokollFehler(Hotline_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                            bError = true;
                        }
                        // This sits after the inner try, so the BEARBEITEN entry is written even
                        // when the update failed.
                        clsFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Hotline)), Hotline_Temp, "BEARBEITEN", "Schnittstelle_Hotline", sUser, Hotline_Temp.sHotelId, Hotline_Temp.Id.ToString());
                    }
                    else
                    {
                        try
                        {
                            // The insert uses Hotline_Temp.Id as ID, so the Guid used for the
                            // mapping lookup in Get_Hotline is also the row's key. There is no TYP
                            // column here.
                            sSQL = "insert SCHNITTSTELLE_HOTLINE (" +
                            "ID, " +
                            "HOTEL_ID, " +
                            "AKTIV, " +
                            "KENNWORT, " +
                            "VERFUEGBARKEIT_AUTOMATISCH, " +
                            "VERSION, " +
                            "GEAENDERT_VON, " +
                            "GEAENDERT_DATUM) " +
                            "values ('" + Hotline_Temp.Id.ToString() + "', " +
                            "'" + clsFunctions.Check_Eingaben(Hotline_Temp.sHotelId, true, -1) + "', " +
                            "'" + Hotline_Temp.bAktiv.ToString() + "', " +
                            "'" + clsFunctions.Check_Eingaben(Hotline_Temp.sKennwort, true, -1) + "', " +
                            "'" + Hotline_Temp.bVerfuegbarkeitAutomatisch.ToString() + "', " +
                            "'" + ((int)(Hotline_Temp.enumVersion)).ToString() + "', " +
                            "'" + clsFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                            "'" + DateTime.Now.ToString() + "')";
                            clsSqlFunctions.Save_DataToDatabase(sSQL);
                        }
                        catch (Exception ex)
                        {
                            clsFunctions.Write_ProtokollFehler(Hotline_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                            bError = true;
                        }
                        // The ERSTELLEN entry is written after the insert attempt, whatever its
                        // outcome.
                        clsFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Hotline)), Hotline_Temp, "ERSTELLEN", "Schnittstelle_Hotline", sUser, Hotline_Temp.sHotelId, Hotline_Temp.Id.ToString());
                    }
                    // Update_Mapping runs in both branches once the row step is done, and a false
                    // result sets bError.
                    if (!clsMappingFunctions.Update_Mapping(Hotline_Temp, "HOTLINE", sUser))
                    {
                        bError = true;
                    }
                }
                // Example: the row is saved and Update_Mapping returns true, so bError stays false
                // and the method returns true.
                if (bError)
                    return false;
                else
                    return true;
            }
            catch (Exception ex)
            {
                // Unlike ViatoFunctions, which returns false here, this catch logs and rethrows,
                // so callers must handle the exception.
                clsFunctions.Write_ProtokollFehler(Hotline_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Passes fixed values for Hotline to Set_Schnellzugriff. An exception is logged and
        /// swallowed.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions clsFunctions = new Functions();
            try
            {
                clsFunctions.Set_Schnellzugriff(sHotelId, "HotlineS", "Edit", "", "", sUser, "Hotline", "Hotline");
            }
            catch (Exception ex)
            {
                clsFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
    }
}
