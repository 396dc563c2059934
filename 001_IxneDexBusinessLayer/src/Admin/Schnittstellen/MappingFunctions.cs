/*
 * Reads and writes mapping codes for a hotel. Get_ListeAlleMappingCodes loads four master tables
 * through Functions and turns each row into a Mapping in one of four lists. Get_MappingListe
 * queries MAPPINGCODES for one hotel, system and account. For HRS, BOOKING and SMARTHOTEL it also
 * converts the stored code text into an enum value, using one of three private exact-match switch
 * lookups. Insert_Mapping writes one Mapping as a new MAPPINGCODES row. Each public method creates
 * its own Functions helper, logs any failure through Write_ProtokollFehler, and then rethrows it.
 */
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen
{
    public partial class MappingFunctions
    {
        /// <summary>
        /// The constructor does nothing. Each method shown creates its own Functions and
        /// SqlFunctions helpers per call, so nothing carries over between calls on the same
        /// instance.
        /// </summary>
        public MappingFunctions()
        {
        }


        /// <summary>
        ///     Gibt eine Mappingliste mit allen bereits im CAESAR angelegten Mappingcodes zurück.
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <returns></returns>
        public MappingListen Get_ListeAlleMappingCodes(string sHotelId)
        {
            // Created before the try block so the catch block can still use it to write the error
            // log.
            Functions oFunctions = new Functions();
            try
            {
                // All four lists are created before any table is read. A caller therefore gets
                // empty lists, not null, when a table yields no rows or comes back null.
                MappingListen liste = new MappingListen()
                {
                    L_K = new List<Mapping>(),
                    L_A = new List<Mapping>(),
                    L_E = new List<Mapping>(),
                    L_V = new List<Mapping>(),
                    sHotelId = sHotelId
                };


                // Each call names a table and passes an empty third argument. All four loads run
                // before any row is mapped, so a failure in any of them ends the method through
                // the catch before a list is filled.
                DataTable dataTableK = oFunctions.Get_DatenAusDatenbank(sHotelId, "KATEGORIE", "");
                DataTable dataTableA = oFunctions.Get_DatenAusDatenbank(sHotelId, "ARRANGEMENT_DATEN", "");
                DataTable dataTableE = oFunctions.Get_DatenAusDatenbank(sHotelId, "EXTRALEISTUNG", "");
                DataTable dataTableV = oFunctions.Get_DatenAusDatenbank(sHotelId, "HPVPZUSCHLAEGE", "");


                //Mapping Kategorien
                if (dataTableK != null)
                {
                    // Adds one Mapping per row, in table order. Of the four ID fields, only KId is
                    // set here, which is what separates these entries from those built for the
                    // other three lists.
                    for (int i = 0; i < dataTableK.Rows.Count; i++)
                    {
                        // The ID value is cast to Guid, so Check_NullValues must hand back a boxed
                        // Guid for the "GUID" tag, or the cast throws and the method logs and
                        // rethrows. sMapCD takes the MAPPING column of the master row as text, and
                        // sBez comes from Get_BezeichnungZumAnzeigen for the same table and row
                        // index.
                        liste.L_K.Add(new Mapping()
                        {
                            KId = (Guid)oFunctions.Check_NullValues(dataTableK.Rows[i]["ID"], "GUID"),
                            sBez = oFunctions.Get_BezeichnungZumAnzeigen(dataTableK, i),
                            sHotelId = sHotelId,
                            sMapCD = oFunctions.Check_NullValues(dataTableK.Rows[i]["MAPPING"], "STRING").ToString()
                        });
                    }
                }


                //Mapping Arrangements
                if (dataTableA != null)
                {
                    // Built the same way as the category entries, but the row ID goes into AId and
                    // the entry into L_A.
                    for (int i = 0; i < dataTableA.Rows.Count; i++)
                    {
                        liste.L_A.Add(new Mapping()
                        {
                            AId = (Guid)oFunctions.Check_NullValues(dataTableA.Rows[i]["ID"], "GUID"),
                            sBez = oFunctions.Get_BezeichnungZumAnzeigen(dataTableA, i),
                            sHotelId = sHotelId,
                            sMapCD = oFunctions.Check_NullValues(dataTableA.Rows[i]["MAPPING"], "STRING").ToString()
                        });
                    }
                }


                //Mapping Extraleistungen
                if (dataTableE != null)
                {
                    // Built the same way as the category entries, but the row ID goes into EId and
                    // the entry into L_E.
                    for (int i = 0; i < dataTableE.Rows.Count; i++)
                    {
                        liste.L_E.Add(new Mapping()
                        {
                            EId = (Guid)oFunctions.Check_NullValues(dataTableE.Rows[i]["ID"], "GUID"),
                            sBez = oFunctions.Get_BezeichnungZumAnzeigen(dataTableE, i),
                            sHotelId = sHotelId,
                            sMapCD = oFunctions.Check_NullValues(dataTableE.Rows[i]["MAPPING"], "STRING").ToString()
                        });
                    }
                }


                //Mapping HPVPZuschläge
                if (dataTableV != null)
                {
                    // Built the same way as the category entries, but the row ID goes into VId and
                    // the entry into L_V.
                    for (int i = 0; i < dataTableV.Rows.Count; i++)
                    {
                        liste.L_V.Add(new Mapping()
                        {
                            VId = (Guid)oFunctions.Check_NullValues(dataTableV.Rows[i]["ID"], "GUID"),
                            sBez = oFunctions.Get_BezeichnungZumAnzeigen(dataTableV, i),
                            sHotelId = sHotelId,
                            sMapCD = oFunctions.Check_NullValues(dataTableV.Rows[i]["MAPPING"], "STRING").ToString()
                        });
                    }
                }


                // Returned even when one or more tables came back null; only an exception stops
                // the method before this point.
                return liste;
            }
            catch (Exception ex)
            {
                // Logs the hotel id passed in, a fixed component label, the runtime class name,
                // the method name, the message and the stack trace.
                oFunctions.Write_ProtokollFehler(sHotelId,
                                                 "IxneDex.BusinessLayer/Admin",
                                                 this.GetType().ToString(),
                                                 MethodInfo.GetCurrentMethod().Name,
                                                 ex.Message,
                                                 ex.StackTrace);
                // The bare throw rethrows the original exception with its stack trace intact, so
                // callers still see the failure after it has been logged.
                throw;
            }
        }


        /// <summary>
        /// Get Mappingliste.
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sSystem"></param>
        /// <param name="sAccountId"></param>
        /// <returns></returns>
        public List<Mapping> Get_MappingListe(string sHotelId, string sSystem, string sAccountId)
        {
            // Created before the try block so the catch can log through it.
            Functions oFunctions = new Functions();
            try
            {
                // Runs before the query is built. Any exception it raises goes to the catch below,
                // so MAPPINGCODES is not read.
                oFunctions.Check_Mappings(sHotelId);
                SqlFunctions oDatabase = new SqlFunctions();
                List<Mapping> liste = new List<Mapping>();
                // Filters on all three of hotel, system and account, each passed through
                // Check_Eingaben and enclosed in single quotes. A row for the same hotel and
                // system under another account is not returned.
                string Sql = "select * from MAPPINGCODES where " +
                             "HOTEL_ID='" + oFunctions.Check_Eingaben(sHotelId, true, -1) + "' and " +
                             "SYSTEM='" + oFunctions.Check_Eingaben(sSystem, true, -1) + "' and " +
                             "ACCOUNT_ID='" + oFunctions.Check_Eingaben(sAccountId, true, -1) + "'";

                // A null result skips the loop, so the caller gets an empty list rather than null.
                DataTable dataTable = oDatabase.Get_DataFromDatabase(Sql);
                if (dataTable != null)
                {
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        // Every ID column is read, so a single row can carry several non-empty
                        // IDs. Here the stored code goes into sMapSys and sMapCD is set empty; in
                        // Get_ListeAlleMappingCodes, by contrast, sMapCD holds the master row's
                        // MAPPING value. bPreiseSenden passes through Convert.ToBoolean, so the
                        // "BOOL" result must be convertible.
                        Mapping mapping = new Mapping()
                        {
                            Id = (Guid)oFunctions.Check_NullValues(dataTable.Rows[i]["ID"], "GUID"),
                            AId = (Guid)oFunctions.Check_NullValues(dataTable.Rows[i]["ARRANGEMENT_ID"], "GUID"),
                            EId = (Guid)oFunctions.Check_NullValues(dataTable.Rows[i]["EXTRALEISTUNG_ID"], "GUID"),
                            VId = (Guid)oFunctions.Check_NullValues(dataTable.Rows[i]["HPVPZUSCHLAG_ID"], "GUID"),
                            KId = (Guid)oFunctions.Check_NullValues(dataTable.Rows[i]["KATEGORIE_ID"], "GUID"),
                            RId = (Guid)oFunctions.Check_NullValues(dataTable.Rows[i]["RATE_KATEGORIE_ID"], "GUID"),
                            ZId = oFunctions.Check_NullValues(dataTable.Rows[i]["ZAHLUNG_ID"], "STRING").ToString(),
                            HdId = (Guid)oFunctions.Check_NullValues(dataTable.Rows[i]["HOTDEAL_ID"], "GUID"),
                            FId = (Guid)oFunctions.Check_NullValues(dataTable.Rows[i]["FRUEHBUCHER_ID"], "GUID"),
                            BId = (Guid)oFunctions.Check_NullValues(dataTable.Rows[i]["BONUS_ID"], "GUID"),
                            KzId = (Guid)oFunctions.Check_NullValues(dataTable.Rows[i]["KURZZEIT_ID"], "GUID"),
                            sAccountId = oFunctions.Check_NullValues(dataTable.Rows[i]["ACCOUNT_ID"], "STRING").ToString(),
                            sHotelId = oFunctions.Check_NullValues(dataTable.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                            sMapCD = "",
                            sMapSys = oFunctions.Check_NullValues(dataTable.Rows[i]["MAPPING"], "STRING").ToString(),
                            bPreiseSenden = Convert.ToBoolean(oFunctions.Check_NullValues(dataTable.Rows[i]["PREISE_SENDEN"], "BOOL"))
                        };

                        //Mapping HRS Kategorien
                        if (sSystem.Trim().ToUpper() == "HRS")
                        {
                            // Reached when sSystem, trimmed and uppercased, equals "HRS", so " hrs
                            // " also matches. Only rows with a non-empty KId get an HRS category
                            // value; other rows are left untouched by this step.
                            if (mapping.KId != Guid.Empty)
                            {
                                try
                                {
                                    // Reads the MAPPING column again instead of reusing sMapSys.
                                    // Any exception raised while reading or converting it is
                                    // caught and discarded. The row is still added, with
                                    // enumMapKHrs not set by this step.
                                    mapping.enumMapKHrs = Get_MappingKategorieHrs(oFunctions.Check_NullValues(dataTable.Rows[i]["MAPPING"], "STRING").ToString());
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }


                        //Mapping Booking.com Extraleistungen und HPVPZuschläge
                        if (sSystem.Trim().ToUpper() == "BOOKING")
                        {
                            // For "BOOKING", either a non-empty VId or a non-empty EId qualifies.
                            // Surcharge rows and extra-service rows therefore both go through the
                            // same Booking.com service lookup.
                            if (mapping.VId != Guid.Empty ||
                                mapping.EId != Guid.Empty)
                            {
                                try
                                {
                                    // As in the HRS branch, a failure here is discarded. The row
                                    // is kept, with enumMapSBooking not set by this step.
                                    mapping.enumMapSBooking = Get_MappingServicesBookingCom(oFunctions.Check_NullValues(dataTable.Rows[i]["MAPPING"], "STRING").ToString());
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }


                        //Mapping Verpflegung Smarthotel
                        if (sSystem.Trim().ToUpper() == "SMARTHOTEL")
                        {
                            // For "SMARTHOTEL", only rows with a non-empty VId qualify. At most
                            // one of the three branches runs per call, because the normalised
                            // sSystem can equal only one of the literals.
                            if (mapping.VId != Guid.Empty)
                            {
                                try
                                {
                                    // A failure is discarded, and the row is kept without
                                    // enumMapVSmarthotel being set by this step.
                                    mapping.enumMapVSmarthotel = Get_MappingVerpflegungSmarthotel(oFunctions.Check_NullValues(dataTable.Rows[i]["MAPPING"], "STRING").ToString());
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }

                        // Every row is added, whichever system branch ran and whether or not its
                        // lookup succeeded.
                        liste.Add(mapping);
                    }
                }
                return liste;
            }
            catch (Exception ex)
            {
                // Keyed by the hotel id passed in, not by the HOTEL_ID of any row that was being
                // read.
                oFunctions.Write_ProtokollFehler(sHotelId,
                                                 "IxneDex.BusinessLayer/Admin",
                                                 this.GetType().ToString(),
                                                 MethodInfo.GetCurrentMethod().Name,
                                                 ex.Message,
                                                 ex.StackTrace);
                throw;
            }
        }


        /// <summary>
        /// Get Mappingwert aus Mappingname HRS Kategorie.
        /// </summary>
        /// <param name="sMapping"></param>
        /// <returns></returns>
        private EnumMappingKategorienHrs Get_MappingKategorieHrs(string sMapping)
        {
            try
            {
                // Matching is exact and case sensitive. "StandardEZ" returns StandardEZ, but
                // "standardez", a value with a trailing space, or a null string falls to default
                // and returns Keines, so stored codes must match these names character for
                // character.
                switch (sMapping)
                {
                    case "StandardEZ":
                        return EnumMappingKategorienHrs.StandardEZ;
                    case "StandardDZ":
                        return EnumMappingKategorienHrs.StandardDZ;
                    case "Dreibettzimmer":
                        return EnumMappingKategorienHrs.Dreibettzimmer;
                    case "Vierbettzimmer":
                        return EnumMappingKategorienHrs.Vierbettzimmer;
                    case "ZimmerMitTerrasse":
                        return EnumMappingKategorienHrs.ZimmerMitTerrasse;
                    case "Komfortzimmer":
                        return EnumMappingKategorienHrs.Komfortzimmer;
                    case "BusinessZimmer":
                        return EnumMappingKategorienHrs.BusinessZimmer;
                    case "JuniorSuite":
                        return EnumMappingKategorienHrs.JuniorSuite;
                    case "Suite":
                        return EnumMappingKategorienHrs.Suite;
                    case "Appartement":
                        return EnumMappingKategorienHrs.Appartement;
                    case "Familienzimmer":
                        return EnumMappingKategorienHrs.Familienzimmer;
                    case "ZimmerMitBalkon":
                        return EnumMappingKategorienHrs.ZimmerMitBalkon;
                    case "ZimmerMitSeeblick":
                        return EnumMappingKategorienHrs.ZimmerMitSeeblick;
                    case "ZimmerMitBergblick":
                        return EnumMappingKategorienHrs.ZimmerMitBergblick;
                    case "ZimmerMitFlussblick":
                        return EnumMappingKategorienHrs.ZimmerMitFlussblick;
                    case "ZimmerMitMeerblick":
                        return EnumMappingKategorienHrs.ZimmerMitMeerblick;
                    case "ZimmerMitPoolblick":
                        return EnumMappingKategorienHrs.ZimmerMitPoolblick;
                    case "EconomyZimmer":
                        return EnumMappingKategorienHrs.EconomyZimmer;
                    default:
                        return EnumMappingKategorienHrs.Keines;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Get Mappingwert aus Mappingname Booking.com Extraleistungen und HPVPZuschläge.
        /// </summary>
        /// <param name="sMapping"></param>
        /// <returns></returns>
        private EnumMappingServicesBookingCom Get_MappingServicesBookingCom(string sMapping)
        {
            try
            {
                // Same exact, case-sensitive matching. Child variants are separate codes, for
                // example "FruehstueckKinder" returns FruehstueckKinder rather than Fruehstueck.
                // Any text not listed, or null, returns Keines.
                switch (sMapping)
                {
                    case "Fruehstueck":
                        return EnumMappingServicesBookingCom.Fruehstueck;
                    case "FruehstueckKontinental":
                        return EnumMappingServicesBookingCom.FruehstueckKontinental;
                    case "FruehstueckAmerikanisch":
                        return EnumMappingServicesBookingCom.FruehstueckAmerikanisch;
                    case "FruehstueckBuffet":
                        return EnumMappingServicesBookingCom.FruehstueckBuffet;
                    case "FruehstueckEnglisch":
                        return EnumMappingServicesBookingCom.FruehstueckEnglisch;
                    case "Mittagessen":
                        return EnumMappingServicesBookingCom.Mittagessen;
                    case "Abendessen":
                        return EnumMappingServicesBookingCom.Abendessen;
                    case "Halbpension":
                        return EnumMappingServicesBookingCom.Halbpension;
                    case "Vollpension":
                        return EnumMappingServicesBookingCom.Vollpension;
                    case "FruehstueckKinder":
                        return EnumMappingServicesBookingCom.FruehstueckKinder;
                    case "FruehstueckKinderKontinental":
                        return EnumMappingServicesBookingCom.FruehstueckKinderKontinental;
                    case "FruehstueckKinderAmerikanisch":
                        return EnumMappingServicesBookingCom.FruehstueckKinderAmerikanisch;
                    case "FruehstueckKinderBuffet":
                        return EnumMappingServicesBookingCom.FruehstueckKinderBuffet;
                    case "FruehstueckKinderEnglisch":
                        return EnumMappingServicesBookingCom.FruehstueckKinderEnglisch;
                    case "MittagessenKinder":
                        return EnumMappingServicesBookingCom.MittagessenKinder;
                    case "AbendessenKinder":
                        return EnumMappingServicesBookingCom.AbendessenKinder;
                    case "HalbpensionKinder":
                        return EnumMappingServicesBookingCom.HalbpensionKinder;
                    case "VollpensionKinder":
                        return EnumMappingServicesBookingCom.VollpensionKinder;
                    case "WiFi":
                        return EnumMappingServicesBookingCom.WiFi;
                    case "Internet":
                        return EnumMappingServicesBookingCom.Internet;
                    case "Parkplatz":
                        return EnumMappingServicesBookingCom.Parkplatz;
                    case "Extrabett":
                        return EnumMappingServicesBookingCom.Extrabett;
                    case "Babybett":
                        return EnumMappingServicesBookingCom.Babybett;
                    default:
                        return EnumMappingServicesBookingCom.Keines;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Get Mappingwert aus Mappingname Smarthotel Verpflegung.
        /// </summary>
        /// <param name="sMapping"></param>
        /// <returns></returns>
        private EnumMappingVerpflegungSmarthotel Get_MappingVerpflegungSmarthotel(string sMapping)
        {
            try
            {
                // Exact, case-sensitive lookup of board codes. "Breakfast" and "Breakfast2" are
                // distinct entries, and any text not listed here returns Keines.
                switch (sMapping)
                {
                    case "AllInclusive":
                        return EnumMappingVerpflegungSmarthotel.AllInclusive;
                    case "American":
                        return EnumMappingVerpflegungSmarthotel.American;
                    case "AsBrochured":
                        return EnumMappingVerpflegungSmarthotel.AsBrochured;
                    case "Bermuda":
                        return EnumMappingVerpflegungSmarthotel.Bermuda;
                    case "Board34":
                        return EnumMappingVerpflegungSmarthotel.Board34;
                    case "Breakfast":
                        return EnumMappingVerpflegungSmarthotel.Breakfast;
                    case "Breakfast2":
                        return EnumMappingVerpflegungSmarthotel.Breakfast2;
                    case "BreakfastLunch":
                        return EnumMappingVerpflegungSmarthotel.BreakfastLunch;
                    case "BuffetBreakfast":
                        return EnumMappingVerpflegungSmarthotel.BuffetBreakfast;
                    case "CaribbeanBreakfast":
                        return EnumMappingVerpflegungSmarthotel.CaribbeanBreakfast;
                    case "ContinentalBreakfast":
                        return EnumMappingVerpflegungSmarthotel.ContinentalBreakfast;
                    case "Dinner":
                        return EnumMappingVerpflegungSmarthotel.Dinner;
                    case "DinnerBedAndBreakfastPlan":
                        return EnumMappingVerpflegungSmarthotel.DinnerBedAndBreakfastPlan;
                    case "EnglishBreakfast":
                        return EnumMappingVerpflegungSmarthotel.EnglishBreakfast;
                    case "EuropeanBreakfast":
                        return EnumMappingVerpflegungSmarthotel.EuropeanBreakfast;
                    case "FamilyAmerican":
                        return EnumMappingVerpflegungSmarthotel.FamilyAmerican;
                    case "FamilyPlan":
                        return EnumMappingVerpflegungSmarthotel.FamilyPlan;
                    case "FullBoard":
                        return EnumMappingVerpflegungSmarthotel.FullBoard;
                    case "FullBreakfast":
                        return EnumMappingVerpflegungSmarthotel.FullBreakfast;
                    case "HalfBoard":
                        return EnumMappingVerpflegungSmarthotel.HalfBoard;
                    case "Lunch":
                        return EnumMappingVerpflegungSmarthotel.Lunch;
                    case "RoomOnly":
                        return EnumMappingVerpflegungSmarthotel.RoomOnly;
                    case "SelfCatering":
                        return EnumMappingVerpflegungSmarthotel.SelfCatering;
                    default:
                        return EnumMappingVerpflegungSmarthotel.Keines;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }




        /// <summary>
        ///     Erfasst neuen Mappingcode zu einem Schnittstellenservice.
        /// </summary>
        /// <param name="Mapping_Temp"></param>
        public void Insert_Mapping(Mapping Mapping_Temp, string sUser, string sAccountId, string sSystem)
        {
            // Both helpers are created before the try block so that the catch can log through
            // oFunctions.
            Functions oFunctions = new Functions();
            SqlFunctions database = new SqlFunctions();
            try
            {
                // A null Mapping_Temp is skipped entirely: no SQL is built, nothing is saved and
                // nothing is logged.
                if (Mapping_Temp != null)
                {
                    // Builds one INSERT whose twenty columns and twenty values must stay in the
                    // same order. Guid fields use Guid.ToString(), the 36-character hyphenated
                    // form, and Id comes from the caller, so it must already be set. Account and
                    // system come from the parameters, MAPPING takes sMapSys, and sMapCD is not
                    // written. The created and changed fields both get sUser and DateTime.Now in
                    // the current culture's format, from two separate calls. bPreiseSenden becomes
                    // "True" or "False".
                    string sql = "insert MAPPINGCODES " +
                                 "(ID, " +
                                 "HOTEL_ID, " +
                                 "ACCOUNT_ID, " +
                                 "SYSTEM, " +
                                 "MAPPING, " +
                                 "KATEGORIE_ID, " +
                                 "ARRANGEMENT_ID, " +
                                 "EXTRALEISTUNG_ID, " +
                                 "HPVPZUSCHLAG_ID, " +
                                 "RATE_KATEGORIE_ID, " +
                                 "ZAHLUNG_ID, " +
                                 "HOTDEAL_ID, " +
                                 "FRUEHBUCHER_ID, " +
                                 "BONUS_ID, " +
                                 "KURZZEIT_ID, " +
                                 "ERFASST_VON, " +
                                 "ERFASST_DATUM, " +
                                 "GEAENDERT_VON, " +
                                 "GEAENDERT_DATUM, " +
                                 "PREISE_SENDEN) " +
                                 "values(" +
                                 "'" + Mapping_Temp.Id.ToString() + "', " +
                                 "'" + oFunctions.Check_Eingaben(Mapping_Temp.sHotelId, true, -1) + "', " +
                                 "'" + oFunctions.Check_Eingaben(sAccountId, true, -1) + "', " +
                                 "'" + oFunctions.Check_Eingaben(sSystem, true, -1) + "', " +
                                 "'" + oFunctions.Check_Eingaben(Mapping_Temp.sMapSys, true, -1) + "', " +
                                 "'" + Mapping_Temp.KId.ToString() + "', " +
                                 "'" + Mapping_Temp.AId.ToString() + "', " +
                                 "'" + Mapping_Temp.EId.ToString() + "', " +
                                 "'" + Mapping_Temp.VId.ToString() + "', " +
                                 "'" + Mapping_Temp.RId.ToString() + "', " +
                                 "'" + oFunctions.Check_Eingaben(Mapping_Temp.ZId, true, -1) + "', " +
                                 "'" + Mapping_Temp.HdId.ToString() + "', " +
                                 "'" + Mapping_Temp.FId.ToString() + "', " +
                                 "'" + Mapping_Temp.BId.ToString() + "', " +
                                 "'" + Mapping_Temp.KzId.ToString() + "', " +
                                 "'" + oFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                                 "'" + DateTime.Now.ToString() + "', " +
                                 "'" + oFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                                 "'" + DateTime.Now.ToString() + "', " +
                                 "'" + Mapping_Temp.bPreiseSenden.ToString() + "')";
                    // Runs only once the whole statement is built, so nothing is written if
                    // building it throws.
                    database.Save_DataToDatabase(sql, false);
                }
            }
            catch (Exception ex)
            {
                // The catch can only be reached from inside the null check, so Mapping_Temp is
                // non-null here. The log is keyed by its sHotelId because the method has no hotel
                // id parameter of its own.
                oFunctions.Write_ProtokollFehler(Mapping_Temp.sHotelId,
                                                 "IxneDex.BusinessLayer/Admin",
                                                 this.GetType().ToString(),
                                                 MethodInfo.GetCurrentMethod().Name,
                                                 ex.Message,
                                                 ex.StackTrace);
                // Rethrows the original exception after logging, keeping its stack trace.
                throw;
            }
        }
    }
}
