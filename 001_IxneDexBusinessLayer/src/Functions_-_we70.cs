/*
 * Translates between internal setting IDs and the mapping codes that external booking systems use,
 * both of which are stored in the MAPPINGCODES table, and also reads a few hotel settings, global
 * program parameters, child price tiers and board types. Every method builds its SQL as a string,
 * runs it through a fresh SqlFunctions instance and shares no state except the database.
 * Copy_Mapping fills MAPPINGCODES. Get_EinstellungIdZumMapping and Get_MappingSystem read it in
 * opposite directions, and each calls Check_Mappings first. HRS room codes are translated to the
 * stored internal names on the way in and back again on the way out. Errors are logged through
 * Write_ProtokollFehler; some methods also email the error and rethrow it, while others return a
 * fallback value.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.Database;

namespace IxneDex.BusinessLayer
{
    public partial class Functions
    {
        /// <summary>
        /// Copies the mapping text in column sSystem of row i into MAPPINGCODES, keyed to the
        /// interface row of this hotel and system. Nothing is written when the mapping cell is
        /// blank, when no interface row matches, or when a row with the same key columns already
        /// exists. Exceptions are only logged, so the caller cannot tell whether a row was
        /// inserted.
        /// </summary>
        private void Copy_Mapping(DataTable DataTable_Temp, int i, string sSystem, string sHotelId,
            bool bStandardSchnittstelle = false)
        {
            try
            {
                SqlFunctions SqlFunctions_Temp = new SqlFunctions();

                // The raw, untrimmed cell text is what gets stored in MAPPING. The blank test
                // below only decides whether anything is copied at all.
                string sDataTable_Temp = DataTable_Temp.Rows[i][sSystem].ToString();

                if (Check_NullValues(DataTable_Temp.Rows[i][sSystem], "STRING").ToString().Trim() != "")
                {
                    string sSql_Temp = "";
                    // The booking account of the source row narrows the interface lookup. After
                    // that lookup the same variable is reused to hold the interface row's ID.
                    string sChannelAccountId = Check_NullValues(DataTable_Temp.Rows[i]["BOOKING_ACCOUNTID"], "STRING").ToString();

                    // For standard interfaces, one shared table is filtered by SYSTEM. Otherwise
                    // the table name is built from the system, so sSystem "HRS" reads
                    // SCHNITTSTELLE_HRS, and sSystem must name an existing table.
                    if (bStandardSchnittstelle) sSql_Temp = "select * from SCHNITTSTELLE_STANDARD where SYSTEM='" + Check_Eingaben(sSystem) + "' and HOTEL_ID='" + Check_Eingaben(sHotelId) + "'";
                    else sSql_Temp = "select * from SCHNITTSTELLE_" + sSystem + " where HOTEL_ID='" + Check_Eingaben(sHotelId) + "'";

                    // The filtered column is also built from the system name, for example
                    // HOTELID_HRS, and it is only added when the source row carries an account.
                    if (sChannelAccountId != "") sSql_Temp = sSql_Temp + " and HOTELID_" + sSystem + "='" + Check_Eingaben(sChannelAccountId) + "'";

                    DataTable DataTable_Hotelvendor_Temp = SqlFunctions_Temp.Get_DataFromDatabase(sSql_Temp);

                    // Only the first matching interface row is used. Its ID, not the booking
                    // account value, becomes ACCOUNT_ID in MAPPINGCODES, and that is the ID that
                    // later lookups by account must pass.
                    if (DataTable_Hotelvendor_Temp != null && DataTable_Hotelvendor_Temp.Rows.Count > 0) sChannelAccountId = Check_NullValues(DataTable_Hotelvendor_Temp.Rows[0]["ID"], "STRING").ToString();
                    else sChannelAccountId = "";

                    if (sChannelAccountId != "")
                    {
                        // The existence check compares every key column: ZAHLUNG_ID as text and
                        // the others as the Guid the value is cast to. The MAPPING text is not
                        // part of the check, so an existing row with different text blocks the
                        // insert and is left unchanged.
                        DataTable DataTable_Temp_XXX = SqlFunctions_Temp.Get_DataFromDatabase("select ID from MAPPINGCODES where HOTEL_ID='" + Check_Eingaben(sHotelId) + "' and ACCOUNT_ID='" + Check_Eingaben(sChannelAccountId) + "' and SYSTEM='" + Check_Eingaben(sSystem) + "' and KATEGORIE_ID='" + (Guid)Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID") + "' and ARRANGEMENT_ID='" + (Guid)Check_NullValues(DataTable_Temp.Rows[i]["ARRANGEMENT_ID"], "GUID") + "' and EXTRALEISTUNG_ID='" + (Guid)Check_NullValues(DataTable_Temp.Rows[i]["EXTRALEISTUNG_ID"], "GUID") + "' and HPVPZUSCHLAG_ID='" + (Guid)Check_NullValues(DataTable_Temp.Rows[i]["HPVPZUSCHLAG_ID"], "GUID") + "' and RATE_KATEGORIE_ID='" + (Guid)Check_NullValues(DataTable_Temp.Rows[i]["RATE_KATEGORIE_ID"], "GUID") + "' and ZAHLUNG_ID='" + Check_Eingaben(Check_NullValues(DataTable_Temp.Rows[i]["ZAHLUNG_ID"], "STRING").ToString()) + "' and HOTDEAL_ID='" + (Guid)Check_NullValues(DataTable_Temp.Rows[i]["HOTDEAL_ID"], "GUID") + "' and FRUEHBUCHER_ID='" + (Guid)Check_NullValues(DataTable_Temp.Rows[i]["FRUEHBUCHER_ID"], "GUID") + "' and BONUS_ID='" + (Guid)Check_NullValues(DataTable_Temp.Rows[i]["BONUS_ID"], "GUID") + "' and KURZZEIT_ID='" + (Guid)Check_NullValues(DataTable_Temp.Rows[i]["KURZZEIT_ID"], "GUID") + "'");
                        // A null result is treated like an empty one, so the insert is attempted
                        // in that case as well.
                        if (DataTable_Temp_XXX == null || DataTable_Temp_XXX.Rows.Count == 0)
                        {
                            // The new row gets a fresh Guid. Both audit pairs are set to 'System'
                            // and DateTime.Now, and the time is written in the format of its
                            // default ToString.
                            string sNewData = "insert MAPPINGCODES (ID, HOTEL_ID, ACCOUNT_ID, SYSTEM, MAPPING, KATEGORIE_ID, ARRANGEMENT_ID, EXTRALEISTUNG_ID, HPVPZUSCHLAG_ID, RATE_KATEGORIE_ID, ZAHLUNG_ID, HOTDEAL_ID, FRUEHBUCHER_ID, BONUS_ID, KURZZEIT_ID, ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values('" + Guid.NewGuid() + "', '" + Check_Eingaben(sHotelId) + "', '" + Check_Eingaben(sChannelAccountId) + "', '" + Check_Eingaben(sSystem) + "', '" + Check_Eingaben(sDataTable_Temp) + "', '" + (Guid)Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID") + "', '" + (Guid)Check_NullValues(DataTable_Temp.Rows[i]["ARRANGEMENT_ID"], "GUID") + "', '" + (Guid)Check_NullValues(DataTable_Temp.Rows[i]["EXTRALEISTUNG_ID"], "GUID") + "', '" + (Guid)Check_NullValues(DataTable_Temp.Rows[i]["HPVPZUSCHLAG_ID"], "GUID") + "', '" + (Guid)Check_NullValues(DataTable_Temp.Rows[i]["RATE_KATEGORIE_ID"], "GUID") + "', '" + Check_Eingaben(Check_NullValues(DataTable_Temp.Rows[i]["ZAHLUNG_ID"], "STRING").ToString()) + "', '" + (Guid)Check_NullValues(DataTable_Temp.Rows[i]["HOTDEAL_ID"], "GUID") + "', '" + (Guid)Check_NullValues(DataTable_Temp.Rows[i]["FRUEHBUCHER_ID"], "GUID") + "', '" + (Guid)Check_NullValues(DataTable_Temp.Rows[i]["BONUS_ID"], "GUID") + "', '" + (Guid)Check_NullValues(DataTable_Temp.Rows[i]["KURZZEIT_ID"], "GUID") + "', 'System', '" + DateTime.Now + "', 'System', '" + DateTime.Now + "')";
                            SqlFunctions_Temp.Save_DataToDatabase(sNewData);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is swallowed after logging, so a loop over many rows continues
                // with the next row.
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Resolves an external mapping code to the internal setting ID held in column
        /// sSpalteEinstellungId, for one hotel, account and system. HRS codes and some BOOKING
        /// codes are first rewritten to the names stored in MAPPING. When the HRS extra category is
        /// given, the candidate is chosen by standard occupancy. It returns Guid.Empty when nothing
        /// fits, and after logging and emailing an error it rethrows it.
        /// </summary>
        public Guid Get_EinstellungIdZumMapping(string sHotelId, string sMapping, string sSystem, string sSpalteEinstellungId, string sAccountId, string sZusatzkategorieHrs = "")
        {
            try
            {
                // Runs before the lookup, as it does in Get_MappingSystem, so both directions see
                // the mapping table after the same step.
                Check_Mappings(sHotelId);

                // HRS room codes become the internal names stored in MAPPING, so "double" becomes
                // "StandardDZ". Unknown codes pass through unchanged. Get_MappingSystem performs
                // the reverse translation. The system name is compared exactly here, with no
                // trimming or upper-casing.
                if (sSystem == "HRS")
                {
                    switch (sMapping)
                    {
                        case "single":
                            sMapping = "StandardEZ";
                            break;
                        case "double":
                            sMapping = "StandardDZ";
                            break;
                        case "extraBed1":
                            sMapping = "Dreibettzimmer";
                            break;
                        case "extraBed2":
                            sMapping = "Vierbettzimmer";
                            break;
                        case "terrace":
                            sMapping = "ZimmerMitTerrasse";
                            break;
                        case "comfort":
                            sMapping = "Komfortzimmer";
                            break;
                        case "business":
                            sMapping = "BusinessZimmer";
                            break;
                        case "juniorSuite":
                            sMapping = "JuniorSuite";
                            break;
                        case "suite":
                            sMapping = "Suite";
                            break;
                        case "apartment":
                            sMapping = "Appartement";
                            break;
                        case "family":
                            sMapping = "Familienzimmer";
                            break;
                        case "balcony":
                            sMapping = "ZimmerMitBalkon";
                            break;
                        case "lakeView":
                            sMapping = "ZimmerMitSeeblick";
                            break;
                        case "mountainView":
                            sMapping = "ZimmerMitBergblick";
                            break;
                        case "riverView":
                            sMapping = "ZimmerMitFlussblick";
                            break;
                        case "oceanView":
                            sMapping = "ZimmerMitMeerblick";
                            break;
                        case "poolView":
                            sMapping = "ZimmerMitPoolblick";
                            break;
                        case "economy":
                            sMapping = "EconomyZimmer";
                            break;
                    }
                }

                // BOOKING numeric codes are only rewritten when the lookup targets
                // EXTRALEISTUNG_ID or HPVPZUSCHLAG_ID, so "8" becomes "Halbpension". Codes with no
                // case, such as "10", are searched as given.
                if (sSystem == "BOOKING")
                {
                    if (sSpalteEinstellungId == "EXTRALEISTUNG_ID" || sSpalteEinstellungId == "HPVPZUSCHLAG_ID")
                    {
                        switch (sMapping)
                        {
                            case "1":
                                sMapping = "Fruehstueck";
                                break;
                            case "2":
                                sMapping = "FruehstueckKontinental";
                                break;
                            case "3":
                                sMapping = "FruehstueckAmerikanisch";
                                break;
                            case "4":
                                sMapping = "FruehstueckBuffet";
                                break;
                            case "5":
                                sMapping = "FruehstueckEnglisch";
                                break;
                            case "6":
                                sMapping = "Mittagessen";
                                break;
                            case "7":
                                sMapping = "Abendessen";
                                break;
                            case "8":
                                sMapping = "Halbpension";
                                break;
                            case "9":
                                sMapping = "Vollpension";
                                break;
                            case "11":
                                sMapping = "FruehstueckKinder";
                                break;
                            case "12":
                                sMapping = "FruehstueckKinderKontinental";
                                break;
                            case "13":
                                sMapping = "FruehstueckKinderAmerikanisch";
                                break;
                            case "14":
                                sMapping = "FruehstueckKinderBuffet";
                                break;
                            case "15":
                                sMapping = "FruehstueckKinderEnglisch";
                                break;
                            case "16":
                                sMapping = "MittagessenKinder";
                                break;
                            case "17":
                                sMapping = "AbendessenKinder";
                                break;
                            case "18":
                                sMapping = "HalbpensionKinder";
                                break;
                            case "19":
                                sMapping = "VollpensionKinder";
                                break;
                            case "20":
                                sMapping = "WiFi";
                                break;
                            case "21":
                                sMapping = "Internet";
                                break;
                            case "22":
                                sMapping = "Parkplatz";
                                break;
                            case "23":
                                sMapping = "Extrabett";
                                break;
                            case "24":
                                sMapping = "Babybett";
                                break;
                        }
                    }
                }

                SqlFunctions SqlFunctions_Temp = new SqlFunctions();

                // The column name is inserted as is and is also used to read the result, so it
                // must be a Guid column of MAPPINGCODES. Rows holding Guid.Empty are excluded, so
                // settings that were never assigned cannot match.
                string sSQL = "select " + sSpalteEinstellungId + " from MAPPINGCODES where ACCOUNT_ID='" +
                              Check_Eingaben(sAccountId) + "' and HOTEL_ID='" + Check_Eingaben(sHotelId) + "' and " +
                              sSpalteEinstellungId + " <> '" + Guid.Empty + "' and SYSTEM='" + Check_Eingaben(sSystem) + "' and ";

                // EXPEDIA uses a prefix match, so the code "ABC" matches stored values "ABC" and
                // "ABC-1". All other systems need exact equality. Only this comparison trims and
                // upper-cases the system name.
                if (sSystem.Trim().ToUpper() == "EXPEDIA")
                    sSQL = sSQL + "MAPPING LIKE '" + Check_Eingaben(sMapping) + "%'";
                else sSQL = sSQL + "MAPPING='" + Check_Eingaben(sMapping) + "'";

                DataTable DataTable_Mapping_Temp = SqlFunctions_Temp.Get_DataFromDatabase(sSQL);

                if (DataTable_Mapping_Temp != null)
                {
                    // With an extra category given, the candidate rows are filtered by the
                    // occupancy of the mapped category instead of being picked by position.
                    if (sZusatzkategorieHrs != "")
                    {
                        int iBelegungProDatensatz_Temp = -1;
                        Guid sId_Temp = Guid.Empty;

                        // All categories of the hotel are loaded once, and each candidate ID is
                        // then looked up in this table with Select.
                        DataTable DataTable_Kategorien_Temp = Get_DatenAusDatenbank(sHotelId, "KATEGORIE");

                        if (DataTable_Mapping_Temp != null)
                        {
                            for (int i = 0; i < DataTable_Mapping_Temp.Rows.Count; i++)
                            {
                                Guid KategorieId_Temp = (Guid) DataTable_Mapping_Temp.Rows[i][sSpalteEinstellungId];

                                DataRow[] DataRow_Temp =
                                    DataTable_Kategorien_Temp.Select("ID='" + KategorieId_Temp + "'");

                                if (DataRow_Temp.Length > 0)
                                {
                                    // The occupancy comes from BELEGUNG_STD of the matching
                                    // category.
                                    iBelegungProDatensatz_Temp =
                                        Get_Integer(Check_NullValues(DataRow_Temp[0]["BELEGUNG_STD"], "INT").ToString());

                                    // The first candidate that fits is returned. "SINGLE" needs
                                    // occupancy 1. "DOUBLE" accepts occupancy 2, and also 3 for
                                    // Dreibettzimmer or 4 for Vierbettzimmer. For example,
                                    // "extraBed2" with "double" returns the first row whose
                                    // category has occupancy 2 or 4.
                                    if (sZusatzkategorieHrs.Trim().ToUpper() == "SINGLE" &&
                                        iBelegungProDatensatz_Temp == 1)
                                        return KategorieId_Temp;
                                    if (sZusatzkategorieHrs.Trim().ToUpper() == "DOUBLE" &&
                                        iBelegungProDatensatz_Temp == 2)
                                        return KategorieId_Temp;
                                    if (sZusatzkategorieHrs.Trim().ToUpper() == "DOUBLE" &&
                                        sMapping.Trim().ToUpper() == "DREIBETTZIMMER" && iBelegungProDatensatz_Temp == 3)
                                        return KategorieId_Temp;
                                    if (sZusatzkategorieHrs.Trim().ToUpper() == "DOUBLE" &&
                                        sMapping.Trim().ToUpper() == "VIERBETTZIMMER" && iBelegungProDatensatz_Temp == 4)
                                        return KategorieId_Temp;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without an extra category, the last row is returned. The query has no
                        // ORDER BY, so which row is last depends on the order the database
                        // returns.
                        if (DataTable_Mapping_Temp.Rows.Count > 0)
                            return (Guid) DataTable_Mapping_Temp.Rows[DataTable_Mapping_Temp.Rows.Count - 1][
                                sSpalteEinstellungId];
                    }
                }

                // This line is reached on a null table, on no rows, or when no candidate passed
                // the occupancy tests.
                return Guid.Empty;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(),
                    System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                    ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Reads MAPPING for one setting ID from the table named in sTabelle, which is inserted as
        /// is. It returns "" when there is no row, and rethrows after logging and emailing.
        /// </summary>
        public string Get_MappingIxneDexZurEinstellungId(string sHotelId, string sTabelle, Guid EinstellungId)
        {
            try
            {
                SqlFunctions SqlFunctions_Temp = new SqlFunctions();

                DataTable DataTable_Temp =
                    SqlFunctions_Temp.Get_DataFromDatabase("select MAPPING from " + sTabelle + " where HOTEL_ID='" +
                                                           Check_Eingaben(sHotelId) + "' and ID='" + EinstellungId +
                                                           "'");
                if (DataTable_Temp != null && DataTable_Temp.Rows.Count > 0)
                    return Check_NullValues(DataTable_Temp.Rows[0]["MAPPING"], "STRING").ToString();

                return "";
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(),
                    System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                    ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Formats only the date part as year-month-day with hyphens, dropping the time. Formatting
        /// errors give "".
        /// </summary>
        public string Get_XmlDatum(DateTime dtDate)
        {
            try
            {
                return dtDate.ToString("yyyy-MM-dd");
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Finds the external code for a setting: it takes the first non-empty MAPPING of the given
        /// system where column sSpalteId equals the key. For ZAHLUNG_ID the key is sMapping instead
        /// of Id. When nothing is found, sMapping is returned unchanged.
        /// </summary>
        public string Get_MappingSystem(string sHotelId, Guid Id, string sMapping, string sSystem, string sSpalteId,
            string sAccountId)
        {
            try
            {
                Check_Mappings(sHotelId);

                SqlFunctions SqlFunctions_Temp = new SqlFunctions();

                string sId = Id.ToString();
                // Payment keys are stored as text, so in this case sMapping serves as both the
                // search key and the fallback result.
                if (sSpalteId == "ZAHLUNG_ID") sId = sMapping;

                string sTemp = "select MAPPING from MAPPINGCODES where SYSTEM='" + Check_Eingaben(sSystem) + "' and HOTEL_ID='" +
                               Check_Eingaben(sHotelId) + "' and " + sSpalteId + "='" + Check_Eingaben(sId) +
                               "' and MAPPING is not null and MAPPING <> ''";
                // An empty account searches across all accounts, and the first row returned is
                // used.
                if (sAccountId != "") sTemp = sTemp + " and ACCOUNT_ID='" + Check_Eingaben(sAccountId) + "'";

                DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase(sTemp);

                if (DataTable_Temp.Rows.Count > 0)
                {
                    string sTemp2 = Check_NullValues(DataTable_Temp.Rows[0]["MAPPING"], "STRING").ToString();

                    if (!string.IsNullOrWhiteSpace(sTemp2))
                    {
                        // For HRS, the stored internal name is turned back into the HRS code, so
                        // "StandardDZ" becomes "double". A stored name with no case returns "",
                        // not the stored text.
                        if (sSystem.Trim().ToUpper() == "HRS")
                        {
                            try
                            {
                                switch (sTemp2)
                                {
                                    case "StandardEZ":
                                        return "single";
                                    case "StandardDZ":
                                        return "double";
                                    case "Dreibettzimmer":
                                        return "extraBed1";
                                    case "Vierbettzimmer":
                                        return "extraBed2";
                                    case "ZimmerMitTerrasse":
                                        return "terrace";
                                    case "Komfortzimmer":
                                        return "comfort";
                                    case "BusinessZimmer":
                                        return "business";
                                    case "JuniorSuite":
                                        return "juniorSuite";
                                    case "Suite":
                                        return "suite";
                                    case "Appartement":
                                        return "apartment";
                                    case "Familienzimmer":
                                        return "family";
                                    case "ZimmerMitBalkon":
                                        return "balcony";
                                    case "ZimmerMitSeeblick":
                                        return "lakeView";
                                    case "ZimmerMitBergblick":
                                        return "mountainView";
                                    case "ZimmerMitFlussblick":
                                        return "riverView";
                                    case "ZimmerMitMeerblick":
                                        return "oceanView";
                                    case "ZimmerMitPoolblick":
                                        return "poolView";
                                    case "EconomyZimmer":
                                        return "economy";
                                    default:
                                        return "";
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }

                        // Systems other than HRS receive the stored text, trimmed.
                        return sTemp2.Trim();
                    }
                }

                // The fallback is the caller's own input, so an unmapped value comes back
                // unchanged rather than empty.
                return sMapping;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(),
                    System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                    ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns every row of table sTabelle for the hotel. sWhere is appended verbatim after the
        /// hotel filter, so it must start with a connector such as "and ...". On any error the
        /// method logs, emails and returns a new DataTable that has no columns.
        /// </summary>
        public DataTable Get_DatenAusDatenbank(string sHotelId, string sTabelle, string sWhere = "")
        {
            try
            {
                SqlFunctions SqlFunctions_Temp = new SqlFunctions();

                DataTable DataTable_Temp =
                    SqlFunctions_Temp.Get_DataFromDatabase("select * from " + sTabelle + " where HOTEL_ID='" +
                                                           Check_Eingaben(sHotelId) + "' " + sWhere);

                // Making ID the primary key lets callers use Rows.Find. The ID values must be
                // unique, or setting the key throws and the method falls into the error path.
                DataTable_Temp.PrimaryKey = new DataColumn[1] {DataTable_Temp.Columns["ID"]};

                return DataTable_Temp;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(),
                    System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                    ex.Message, ex.StackTrace);
                return new DataTable();
            }
        }

        /// <summary>
        /// Reads the hotel's DESIGN integer and casts it to EnumDesign. The cast does not check the
        /// value, so an undefined number is returned as is. A missing hotel row or an error gives
        /// Standard.
        /// </summary>
        public IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumDesign Get_Design(string sHotelId)
        {
            try
            {
                SqlFunctions SqlFunctions_Temp = new SqlFunctions();

                DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select DESIGN from HOTEL where HOTEL_ID='" + Check_Eingaben(sHotelId) + "'");
                if (DataTable_Temp.Rows.Count > 0) return (IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumDesign)Check_NullValues(DataTable_Temp.Rows[0]["DESIGN"], "INT");

                return EnumDesign.Standard;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return EnumDesign.Standard;
            }
        }

        /// <summary>
        /// Returns true only when both HOTEL.ONEPAGE and LIZENZEN.ONEPAGE are true in the first
        /// joined row. The inner join means a hotel without a LIZENZEN row yields false, as do
        /// errors.
        /// </summary>
        public bool Check_OnePager(string sHotelId)
        {
            try
            {
                SqlFunctions SqlFunctions_Temp = new SqlFunctions();

                DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select HOTEL.ONEPAGE AS HOTEL_ONEPAGE, LIZENZEN.ONEPAGE AS LIZENZEN_ONEPAGE from HOTEL inner join LIZENZEN on HOTEL.HOTEL_ID = LIZENZEN.HOTEL_ID where HOTEL.HOTEL_ID='" + Check_Eingaben(sHotelId) + "'");
                if (DataTable_Temp.Rows.Count > 0)
                {
                    bool bLicense = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["LIZENZEN_ONEPAGE"], "BOOL"));
                    bool bHotel = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["HOTEL_ONEPAGE"], "BOOL"));

                    if (bLicense && bHotel) return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Program parameters are global, not per hotel. The WERT of the first row with this name
        /// is returned, and a missing name, an empty value and a failure all give "".
        /// </summary>
        public string Get_ProgrammParameter(string sName)
        {
            try
            {
                SqlFunctions SqlFunctions_Temp = new SqlFunctions();

                DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from PROGRAMM_PARAMETER where BEZEICHNUNG='" + Check_Eingaben(sName) + "'");
                if (DataTable_Temp.Rows.Count > 0)
                {
                    return Check_NullValues(DataTable_Temp.Rows[0]["WERT"], "STRING").ToString();
                }
                return "";
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler("", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// Only updates existing rows. An unknown name changes nothing and creates no row, and
        /// errors are logged and emailed but not rethrown.
        /// </summary>
        public void Save_ProgrammParameter(string sName, string sWert)
        {
            try
            {
                SqlFunctions SqlFunctions_Temp = new SqlFunctions();

                SqlFunctions_Temp.Save_DataToDatabase("update PROGRAMM_PARAMETER set WERT='" + Check_Eingaben(sWert) + "' where BEZEICHNUNG='" + Check_Eingaben(sName) + "'");
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler("", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Matches both age bounds exactly. For example, 0 and 5 finds only a tier stored with VON
        /// 0 and BIS 5, not a tier from 0 to 11 that covers them. It returns Guid.Empty when there
        /// is no match, and rethrows after logging and emailing.
        /// </summary>
        public Guid Get_KinderpreisstufeId(string sHotelId, int iAlterVon, int iAlterBis)
        {
            try
            {
                SqlFunctions SqlFunctions_Temp = new SqlFunctions();

                string sSQL = "select ID from KINDERPREISSTUFEN where HOTEL_ID='" + Check_Eingaben(sHotelId) + "' and KINDERPREISSTUFE_VON='" + iAlterVon + "' and KINDERPREISSTUFE_BIS='" + iAlterBis + "'";
                DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase(sSQL);

                if (DataTable_Temp != null && DataTable_Temp.Rows.Count > 0)
                {
                    return (Guid)DataTable_Temp.Rows[0]["ID"];
                }
                else
                {
                    return Guid.Empty;
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns all child price tier rows of the hotel. Both an empty result and an error return
        /// a DataTable with no columns, so callers must check Rows.Count before reading any column.
        /// </summary>
        public DataTable Get_Kinderpreisstufen(string sHotelId)
        {
            try
            {
                SqlFunctions SqlFunctions_Temp = new SqlFunctions();

                DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from KINDERPREISSTUFE where HOTEL_ID='" + Check_Eingaben(sHotelId) + "'");
                if (DataTable_Temp.Rows.Count > 0)
                {
                    return DataTable_Temp;
                }
                else
                {
                    return new DataTable();
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return new DataTable();
            }
        }

        /// <summary>
        /// Returns only the ID column of the hotel's arrangements. When there are none, or on
        /// error, it returns a DataTable with no columns.
        /// </summary>
        public DataTable Get_ArrangementsId(string sHotelId)
        {
            try
            {
                SqlFunctions SqlFunctions_Temp = new SqlFunctions();

                DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select ID from ARRANGEMENT_DATEN where HOTEL_ID='" + Check_Eingaben(sHotelId) + "'");
                if (DataTable_Temp.Rows.Count > 0)
                {
                    return DataTable_Temp;
                }
                else
                {
                    return new DataTable();
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return new DataTable();
            }
        }

        /// <summary>
        /// Returns the board type of a category, or -1 in two cases: when Check_HotlineV4Aktiv
        /// reports the hotel as active, or when no active board entry exists. Errors are logged,
        /// emailed and rethrown.
        /// </summary>
        public int Get_Verpflegung(Guid KategorieId, string sHotelId)
        {
            try
            {
                var HotelV4Aktiv_Temp = Check_HotlineV4Aktiv(sHotelId);
                SqlFunctions SqlFunctions_Temp = new SqlFunctions();

                if (HotelV4Aktiv_Temp)
                {
                    return -1;
                }
                else
                {
                    // Sorting by TYP descending with top 1 picks the highest active type, so
                    // active entries with TYP 1 and 3 give 3. AKTIV is compared with the text of
                    // true. The hotel filter on the joined table drops entries that the left join
                    // could not match.
                    DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select top 1 HPVPZUSCHLAEGE.TYP from KATEGORIE_VERPFLEGUNG left join HPVPZUSCHLAEGE on KATEGORIE_VERPFLEGUNG.VERPFLEGUNG_ID = HPVPZUSCHLAEGE.ID where KATEGORIE_ID='" + KategorieId + "' and HPVPZUSCHLAEGE.HOTEL_ID='" + Check_Eingaben(sHotelId) + "'  and KATEGORIE_VERPFLEGUNG.AKTIV = '" + true.ToString() + "' order by HPVPZUSCHLAEGE.TYP desc");
                    if (DataTable_Temp.Rows.Count > 0)
                    {
                        return Convert.ToInt32(Check_NullValues(DataTable_Temp.Rows[0]["TYP"], "INT"));
                    }
                    return -1;
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

    }
}
