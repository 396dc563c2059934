/*
 * Writes the edited mapping codes of one interface back to MAPPINGCODES, with one UPDATE per
 * mapping row identified by its Id. For most rows the free text sMapSys is stored. For HRS
 * categories, Booking rows with a VId or EId, and Smarthotel rows with a VId, the name of the
 * selected enum value is stored instead. Each row is saved in its own try block, so a failing row
 * is logged and the loop continues. The return value only reports whether any row failed.
 */
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen
{
    public partial class MappingFunctions
    {
        /// <summary>
        /// Speichert die Mappingcodes aller Listen (L_K, L_A, L_E, L_V, L_R, L_Z, L_MHS) einer
        /// Schnittstelle in MAPPINGCODES. Wie beim Lesen (Get_MappingListe) steht bei HRS-Kategorien,
        /// Booking-Services und Smarthotel-Verpflegungen der Name des gewählten Enums in MAPPING.
        /// Gibt false, wenn ein Mapping nicht gespeichert werden konnte.
        /// </summary>
        /// <param name="MappingListen_Temp">Schnittstelle mit ihren Mappinglisten</param>
        /// <param name="sSystem">System, z.B. HRS, BOOKING</param>
        /// <param name="sUser"></param>
        public bool Update_Mapping(MappingListen MappingListen_Temp, string sSystem, string sUser)
        {
            Functions oFunctions = new Functions();
            SqlFunctions database = new SqlFunctions();
            bool bFehler = false;

            // A missing container counts as success, because there is nothing to save.
            if (MappingListen_Temp == null)
            {
                return true;
            }

            // The seven lists are processed in this fixed order; null lists are skipped below.
            List<List<Mapping>> List_Listen = new List<List<Mapping>>
            {
                MappingListen_Temp.L_K, MappingListen_Temp.L_A, MappingListen_Temp.L_E, MappingListen_Temp.L_V,
                MappingListen_Temp.L_R, MappingListen_Temp.L_Z, MappingListen_Temp.L_MHS
            };

            foreach (List<Mapping> List_Mapping in List_Listen)
            {
                if (List_Mapping == null)
                {
                    continue;
                }

                foreach (Mapping Mapping_Temp in List_Mapping)
                {
                    try
                    {
                        // Rows without an Id have no MAPPINGCODES record to update and are passed
                        // over.
                        if (Mapping_Temp == null || Mapping_Temp.Id == Guid.Empty)
                        {
                            continue;
                        }

                        string sMapping = Mapping_Temp.sMapSys;
                        // The system name is compared trimmed and upper-case, so hrs with a
                        // trailing blank behaves like HRS. A null system matches no branch, so the
                        // row keeps sMapSys.
                        string sSystemGross = (sSystem ?? "").Trim().ToUpper();
                        // Only one branch applies per row. For example, with BOOKING a row with a
                        // VId or EId stores the enum name, while a row carrying only a KId keeps
                        // its sMapSys.
                        if (sSystemGross == "HRS" && Mapping_Temp.KId != Guid.Empty)
                        {
                            sMapping = Mapping_Temp.enumMapKHrs.ToString();
                        }
                        else if (sSystemGross == "BOOKING" && (Mapping_Temp.VId != Guid.Empty || Mapping_Temp.EId != Guid.Empty))
                        {
                            sMapping = Mapping_Temp.enumMapSBooking.ToString();
                        }
                        else if (sSystemGross == "SMARTHOTEL" && Mapping_Temp.VId != Guid.Empty)
                        {
                            sMapping = Mapping_Temp.enumMapVSmarthotel.ToString();
                        }

                        // PREISE_SENDEN is written as the .NET text of the bool (True or False).
                        // GEAENDERT_DATUM is written as DateTime.Now in the format of the current
                        // culture.
                        string sql = "update MAPPINGCODES set " +
                                     "MAPPING='" + oFunctions.Check_Eingaben(sMapping, true, -1).Trim() + "', " +
                                     "PREISE_SENDEN='" + Mapping_Temp.bPreiseSenden.ToString() + "', " +
                                     "GEAENDERT_VON='" + oFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                                     "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' " +
                                     "where ID='" + Mapping_Temp.Id.ToString() + "'";
                        database.Save_DataToDatabase(sql, false);
                    }
                    catch (Exception ex)
                    {
                        oFunctions.Write_ProtokollFehler(MappingListen_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        // The flag only records the failure; later rows are still saved.
                        bFehler = true;
                    }
                }
            }

            // Returns true when every row was saved or skipped, and false as soon as any single
            // update threw.
            return !bFehler;
        }
    }
}
