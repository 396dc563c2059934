/*
 * Builds payment-method mappings for a hotel and works out which calendar days are closed for
 * arrival or departure. Get_MappingZahlart asks which payment interfaces are active for the hotel
 * and passes each payment code of the matching Common list through AddMappingZahlart.
 * AddMappingZahlart reuses a stored mapping or inserts a new one, then appends it to the dynamic
 * object's L_Z collection. Get_AbsageKalender reads per-year arrival, departure and availability
 * tables and walks each day from today to two years ahead, filling the IBE object's two
 * blocked-date lists. Get_MappingZahlart and Get_AbsageKalender log errors and rethrow them, while
 * AddMappingZahlart only logs them.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Schnittstellen;
using IxneDex.BusinessLayer.Angebotmanager;
using IxneDex.Database;
using Microsoft.CSharp;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Mail;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Json;
using System.Transactions;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
namespace IxneDex.BusinessLayer
{
    public partial class Functions
    {
        /// <summary>
        /// Klasse_Temp must expose Id and L_Z at run time, since both are reached dynamically in
        /// AddMappingZahlart. Entries are appended in a fixed order: SIX, ADYEN, CONCARDIS, HOBEX,
        /// then VCC. No duplicate check is made across lists, so a code present in two active lists
        /// is appended twice.
        /// </summary>
        public dynamic Get_MappingZahlart(dynamic Klasse_Temp, List<Mapping> List_Mapping, MappingFunctions MappingFunctions_Temp, string sHotelId, string sUser, string sSystem)
        {
            try
            {
                if (Check_Schnittstelle(sHotelId, "SIX", "", false))
                {
                    for (int i=0; i<Common.List_ZahlartenSix.Count; i++) Klasse_Temp = AddMappingZahlart(Klasse_Temp, List_Mapping, MappingFunctions_Temp, Common.List_ZahlartenSix[i], sHotelId, sUser, sSystem);
                }
                if (Check_Schnittstelle(sHotelId, "ADYEN", "", false))
                {
                    for (int i = 0; i < Common.List_ZahlartenAdyen.Count; i++) Klasse_Temp = AddMappingZahlart(Klasse_Temp, List_Mapping, MappingFunctions_Temp, Common.List_ZahlartenAdyen[i], sHotelId, sUser, sSystem);
                }
                if (Check_Schnittstelle(sHotelId, "CONCARDIS", "", false))
                {
                    for (int i = 0; i < Common.List_ZahlartenConcardis.Count; i++) Klasse_Temp = AddMappingZahlart(Klasse_Temp, List_Mapping, MappingFunctions_Temp, Common.List_ZahlartenConcardis[i], sHotelId, sUser, sSystem);
                }
                if (Check_Schnittstelle(sHotelId, "HOBEX", "", false))
                {
                    for (int i = 0; i < Common.List_ZahlartenHobex.Count; i++) Klasse_Temp = AddMappingZahlart(Klasse_Temp, List_Mapping, MappingFunctions_Temp, Common.List_ZahlartenHobex[i], sHotelId, sUser, sSystem);
                }
                // Any one of the three channels being active is enough, and the OR makes sure the
                // single "VCC" entry is added only once even when all three are active.
                if (Check_Schnittstelle(sHotelId, "BOOKING", "", false) || Check_Schnittstelle(sHotelId, "EXPEDIA", "", false) || Check_Schnittstelle(sHotelId, "HRS", "", false))
                {
                    Klasse_Temp = AddMappingZahlart(Klasse_Temp, List_Mapping, MappingFunctions_Temp, "VCC", sHotelId, sUser, sSystem);
                }

                return Klasse_Temp;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// The payment code serves as ZId, map code and label at once. An existing mapping keeps
        /// its Id and sMapSys so earlier target-system assignments survive. A new one gets a fresh
        /// Guid and an empty sMapSys and is stored under Klasse_Temp.Id before being appended.
        /// </summary>
        public dynamic AddMappingZahlart(dynamic Klasse_Temp, List<Mapping> List_Mapping, MappingFunctions MappingFunctions_Temp, string sZahlart, string sHotelId, string sUser, string sSystem)
        {
            try
            {
                Mapping Mapping_Temp = new Mapping();
                Mapping_Temp.ZId = sZahlart;
                Mapping_Temp.sMapCD = sZahlart;
                Mapping_Temp.sBez = sZahlart;
                Mapping_Temp.sHotelId = sHotelId;
                // Only the first mapping with a matching ZId is used if several exist.
                Mapping Mapping_Vorhanden = List_Mapping.Where(o => o.ZId == sZahlart).FirstOrDefault();
                if (Mapping_Vorhanden != null)
                {
                    Mapping_Temp.Id = Mapping_Vorhanden.Id;
                    Mapping_Temp.sMapSys = Mapping_Vorhanden.sMapSys;
                }
                else
                {
                    Guid NewId = Guid.NewGuid();
                    Mapping_Temp.Id = NewId;
                    Mapping_Temp.sMapSys = "";
                    // If this insert throws, the catch below logs it and the mapping is not added
                    // to L_Z, because the Add comes after it.
                    MappingFunctions_Temp.Insert_Mapping(Mapping_Temp, sUser, Klasse_Temp.Id.ToString(), sSystem);
                }
                Klasse_Temp.L_Z.Add(Mapping_Temp);
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
            // Returned even after a logged failure, so the caller's loop carries on with the
            // remaining codes.
            return Klasse_Temp;
        }

      
        /// <summary>
        /// IBE_Temp is passed by ref; both blocked-date lists are replaced with new lists, not
        /// extended.
        /// </summary>
        public void Get_AbsageKalender(ref IxneDex.BusinessLayer.Angebotmanager.IBE IBE_Temp)
        {
            try
            {
                IxneDex.Database.SqlFunctions SqlFunctions_Temp = new IxneDex.Database.SqlFunctions();
                IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions KategorieFunctions_Temp = new IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions();

                DateTime dtVon, dtBis;
                List<Admin.Konfiguration.Kategorie> List_Kategorien = new List<Admin.Konfiguration.Kategorie>();

                dtVon = DateTime.Now.Date;
                // The loop covers today through the same date two years on, both ends included,
                // which is 731 or 732 days.
                dtBis = DateTime.Now.AddYears(2).Date;


                // Tables are filtered by the JAHR year column. Sorting by GEAENDERT_DATUM
                // descending makes row [0] of each later Select the most recently changed row for
                // a category.
                DataTable dataTable = SqlFunctions_Temp.Get_DataFromDatabase("select * from ANREISETAGE where HOTEL_ID='" + Check_Eingaben(IBE_Temp.sHotelId, true, -1) + "' and JAHR ='" + dtVon.Year.ToString() + "' order by GEAENDERT_DATUM desc");
                DataTable dataTable2 = SqlFunctions_Temp.Get_DataFromDatabase("select * from ABREISETAGE where HOTEL_ID='" + Check_Eingaben(IBE_Temp.sHotelId, true, -1) + "' and JAHR ='" + dtVon.Year.ToString() + "' order by GEAENDERT_DATUM desc");
                DataTable dataTable3 = SqlFunctions_Temp.Get_DataFromDatabase("select * from VERFUEGBARKEIT where HOTEL_ID='" + Check_Eingaben(IBE_Temp.sHotelId, true, -1) + "' and JAHR='" + dtVon.Year.ToString() + "' order by GEAENDERT_DATUM desc"); ;

                List_Kategorien = KategorieFunctions_Temp.Get_Kategorieliste(IBE_Temp.sHotelId, false, "");
                IBE_Temp.List_GesperrteTageAnreise = new List<DateTime>();
                IBE_Temp.List_GesperrteTageAbreise = new List<DateTime>();
                // iTemp holds the year whose tables are currently loaded. When the loop crosses
                // into a new year, the three tables are reloaded for it.
                int iTemp = dtVon.Year;
                for (DateTime dtSchleife = dtVon.Date; dtSchleife <= dtBis.Date; dtSchleife = dtSchleife.AddDays(1))
                {

                    if (iTemp != dtSchleife.Year)
                    {
                        dataTable = SqlFunctions_Temp.Get_DataFromDatabase("select * from ANREISETAGE where HOTEL_ID='" + Check_Eingaben(IBE_Temp.sHotelId, true, -1) + "' and JAHR ='" + dtSchleife.Year.ToString() + "' order by GEAENDERT_DATUM desc");
                        dataTable2 = SqlFunctions_Temp.Get_DataFromDatabase("select * from ABREISETAGE where HOTEL_ID='" + Check_Eingaben(IBE_Temp.sHotelId, true, -1) + "' and JAHR ='" + dtSchleife.Year.ToString() + "' order by GEAENDERT_DATUM desc");
                        dataTable3 = SqlFunctions_Temp.Get_DataFromDatabase("select * from VERFUEGBARKEIT where HOTEL_ID='" + Check_Eingaben(IBE_Temp.sHotelId, true, -1) + "' and JAHR='" + dtSchleife.Year.ToString() + "' order by GEAENDERT_DATUM desc"); ;
                        iTemp = dtSchleife.Year;
                    }
                    bool Available = false;
                    bool Arrival = false;
                    bool Leave = false;

                    // With a null category list, all three flags stay false, so every day ends up
                    // blocked for both arrival and departure.
                    if (List_Kategorien != null)
                    {
                        for (int i = 0; i < List_Kategorien.Count; i++)
                        {
                            // The column name comes from the day of the year, padded to three
                            // digits, for example 3 February gives 34 and so "TAG034".
                            string Day = "TAG" + dtSchleife.DayOfYear.ToString().PadLeft(3, '0');
                            // A positive value in any category marks the day available. An empty
                            // table, or no row for the category, leaves Available unchanged.
                            if (dataTable3.Rows.Count > 0)
                            {
                                DataRow[] dataRow = dataTable3.Select("KATEGORIE_ID='" + List_Kategorien[i].Id.ToString() + "'");
                                if (dataRow.Length > 0)
                                {
                                    if (Convert.ToInt32(Check_NullValues(dataRow[0][Day], "INT")) > 0) Available = true;
                                }
                            }


                            // An arrival cell that converts to false means arrival is allowed. An
                            // empty table means no restrictions at all, but a table with rows and
                            // none for this category leaves Arrival unchanged.
                            if (dataTable.Rows.Count > 0)
                            {
                                DataRow[] dataRow1 = dataTable.Select("KATEGORIE_ID='" + List_Kategorien[i].Id.ToString() + "'");
                                if (dataRow1.Length > 0)
                                {
                                    if (!Convert.ToBoolean(Check_NullValues(dataRow1[0][Day], "BOOL"))) Arrival = true;
                                }
                            }
                            else
                            {
                                Arrival = true;
                            }

                            // Departure follows the same rule as arrival, using the ABREISETAGE
                            // table.
                            if (dataTable2.Rows.Count > 0)
                            {
                                DataRow[] dataRow2 = dataTable2.Select("KATEGORIE_ID='" + List_Kategorien[i].Id.ToString() + "'");
                                if (dataRow2.Length > 0)
                                {
                                    if (!Convert.ToBoolean(Check_NullValues(dataRow2[0][Day], "BOOL"))) Leave = true;
                                }
                            }
                            else
                            {
                                Leave = true;
                            }

                            // The flags accumulate over categories, so they may come from
                            // different categories. Stopping once all three are true saves
                            // scanning the rest.
                            if (Available && Arrival && Leave) break;
                        }


                    }

                    // An unavailable night blocks arrival that day and departure the next day. For
                    // example, no availability on 10 March blocks arrival on 10 March and
                    // departure on 11 March. A date can appear twice in a list when several
                    // conditions hit it.
                    if (Available == false)
                    {
                        IBE_Temp.List_GesperrteTageAnreise.Add(dtSchleife);
                        IBE_Temp.List_GesperrteTageAbreise.Add(dtSchleife.AddDays(1));
                    }
                    if (Arrival == false)
                    {
                        IBE_Temp.List_GesperrteTageAnreise.Add(dtSchleife);
                    }
                    if (Leave == false)
                    {
                        IBE_Temp.List_GesperrteTageAbreise.Add(dtSchleife);
                    }
                }

            }
            catch (Exception ex)
            {
                // After logging, the exception is rethrown, and the blocked-date lists may hold
                // only the days processed before the failure.
                Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }

        }
    }
}
