/*
 * Answers per-hotel questions about which external systems are licensed and switched on, and keeps
 * the CONNECT and JOBS bookkeeping tables. Get_AktiveSchnittstellen reads one row of license flags
 * from the Get_Schnittstellen database function. Check_SchnittstellenAktiv walks those flags, and
 * for some flags it also requires an active row of type S in that system's own SCHNITTSTELLE_
 * table, read through Get_DatenAusDatenbank. Check_Lizenz and Check_Hotelportal each read one
 * named boolean column, and Check_HotlineV4Aktiv combines Check_Lizenz with the hotline table's
 * version. Update_AenderungenSchnittstelle marks CONNECT rows per system and
 * Delete_AenderungenSchnittstelle removes them; most methods build SQL as text on a fresh
 * SqlFunctions and log failures through Write_ProtokollFehler.
 */
using System;
using System.Linq;
using System.Data.Sql;
using Newtonsoft.Json;
using System.Xml.Serialization;
using System.Net.Mail;
using System.Diagnostics;
using System.Data;
using IxneDex.Database;
using IxneDex.BusinessLayer.Admin;

namespace IxneDex.BusinessLayer
{
    public partial class Functions
    {
        #region Check

        /// <summary>
        /// Returns true at the first set flag of the chosen group, testing flags in a fixed order,
        /// and false only when no flag of the group counts. The two switches pick the group:
        /// availability only, reservations only, or, with both false, the full list. In the
        /// reservation and full groups, four flags count only when their system table also holds an
        /// active row of type S. Every other flag counts on the license alone.
        /// </summary>
        public bool Check_SchnittstellenAktiv(string sHotelId, bool bNurVerfuegbarkeiten = false, bool bNurReservierungen = false)
        {
            try
            {
                // Loads all license flags in one query. If that throws, the error is logged there
                // and again by the catch below, which then answers true.
                Admin.MasterLogin.Lizenz lizenzen = Get_AktiveSchnittstellen(sHotelId);

                // The availability switch is tested first. When both switches are true, only this
                // branch runs and the reservation switch is ignored.
                if (bNurVerfuegbarkeiten)
                {
                    // A single flag decides this group. When it is unset, control skips the other
                    // branches and reaches the final return false.
                    if (lizenzen.bHs3)
                    {
                        return true;
                    }
                }
                else if (bNurReservierungen)
                {
                    if (lizenzen.bCasablanca)
                    {
                        return true;
                    }
                    if (lizenzen.bSiteminder)
                    {
                        return true;
                    }
                    if (lizenzen.bDirs21S)
                    {
                        // Here the license alone is not enough: the system's own table is read,
                        // and at least one of its rows must qualify. A null table, or one without
                        // a qualifying row, falls through to the next flag rather than returning
                        // false.
                        DataTable Schnittstelle = Get_DatenAusDatenbank(sHotelId, "SCHNITTSTELLE_LANLAVIK", "");
                        if (Schnittstelle != null)
                        {
                            for (int i = 0; i < Schnittstelle.Rows.Count; i++)
                            {
                                // A row qualifies when its TYP, trimmed and upper-cased, is S and
                                // its AKTIV converts to true. Example: TYP ' s ' with AKTIV True
                                // qualifies, while TYP 'E' with AKTIV True does not. AKTIV goes
                                // through its string form, so Convert.ToBoolean accepts True or
                                // False in any letter case and throws on other text, which leads
                                // to the catch and a true result.
                                if (Check_NullValues(Schnittstelle.Rows[i]["TYP"], "STRING").ToString().Trim().ToUpper() == "S" && Convert.ToBoolean(Check_NullValues(Schnittstelle.Rows[i]["AKTIV"], "BOOL").ToString()))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    if (lizenzen.bSpider)
                    {
                        // Same qualifying-row test as above, run against a different
                        // SCHNITTSTELLE_ table.
                        DataTable Schnittstelle = Get_DatenAusDatenbank(sHotelId, "SCHNITTSTELLE_SPIDER", "");
                        if (Schnittstelle != null)
                        {
                            for (int i = 0; i < Schnittstelle.Rows.Count; i++)
                            {
                                if (Check_NullValues(Schnittstelle.Rows[i]["TYP"], "STRING").ToString().Trim().ToUpper() == "S" && Convert.ToBoolean(Check_NullValues(Schnittstelle.Rows[i]["AKTIV"], "BOOL").ToString()))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    if (lizenzen.bCultuzz)
                    {
                        return true;
                    }
                    if (lizenzen.bGastrodat)
                    {
                        return true;
                    }
                    if (lizenzen.bChannelrush)
                    {
                        return true;
                    }
                    if (lizenzen.bViato)
                    {
                        // Same row test again, for this flag's own table.
                        DataTable Schnittstelle = Get_DatenAusDatenbank(sHotelId, "SCHNITTSTELLE_VIATO", "");
                        if (Schnittstelle != null)
                        {
                            for (int i = 0; i < Schnittstelle.Rows.Count; i++)
                            {
                                if (Check_NullValues(Schnittstelle.Rows[i]["TYP"], "STRING").ToString().Trim().ToUpper() == "S" && Convert.ToBoolean(Check_NullValues(Schnittstelle.Rows[i]["AKTIV"], "BOOL").ToString()))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    if (lizenzen.bSmarthotel)
                    {
                        return true;
                    }
                    if (lizenzen.bHotline)
                    {
                        return true;
                    }
                    if (lizenzen.bHs3)
                    {
                        return true;
                    }
                    if (lizenzen.bSihot)
                    {
                        return true;
                    }                    
                    if (lizenzen.bHores)
                    {
                        return true;
                    }
                    if (lizenzen.bHotelpartner)
                    {
                        // Same row test again, for this flag's own table.
                        DataTable Schnittstelle = Get_DatenAusDatenbank(sHotelId, "SCHNITTSTELLE_HOTELPARTNER", "");
                        if (Schnittstelle != null)
                        {
                            for (int i = 0; i < Schnittstelle.Rows.Count; i++)
                            {
                                if (Check_NullValues(Schnittstelle.Rows[i]["TYP"], "STRING").ToString().Trim().ToUpper() == "S" && Convert.ToBoolean(Check_NullValues(Schnittstelle.Rows[i]["AKTIV"], "BOOL").ToString()))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    if (lizenzen.bFigaro)
                    {
                        return true;
                    }
                }
                else
                {
                    // The full group contains every flag of the reservation group plus more, so
                    // for the same data a true reservation check implies a true full check. Flags
                    // such as bVoucher or bKreditkarte are loaded but belong to no group, so they
                    // never make this method return true.
                    if (lizenzen.bAcihotel)
                    {
                        return true;
                    }
                    if (lizenzen.bAida)
                    {
                        return true;
                    }
                    if (lizenzen.bCasablanca)
                    {
                        return true;
                    }
                    if (lizenzen.bChanneldirect)
                    {
                        return true;
                    }
                    if (lizenzen.bChannelpro)
                    {
                        return true;
                    }
                    if (lizenzen.bChannelrush)
                    {
                        return true;
                    }
                    if (lizenzen.bCultuzz)
                    {
                        return true;
                    }
                    if (lizenzen.bDirs21S)
                    {
                        DataTable Schnittstelle = Get_DatenAusDatenbank(sHotelId, "SCHNITTSTELLE_LANLAVIK", "");
                        if (Schnittstelle != null)
                        {
                            for (int i = 0; i < Schnittstelle.Rows.Count; i++)
                            {
                                if (Check_NullValues(Schnittstelle.Rows[i]["TYP"], "STRING").ToString().Trim().ToUpper() == "S" && Convert.ToBoolean(Check_NullValues(Schnittstelle.Rows[i]["AKTIV"], "BOOL").ToString()))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    if (lizenzen.bEtracker)
                    {
                        return true;
                    }
                    if (lizenzen.bEzYield)
                    {
                        return true;
                    }
                    if (lizenzen.bFidelio)
                    {
                        return true;
                    }
                    if (lizenzen.bFigaro)
                    {
                        return true;
                    }
                    if (lizenzen.bFrontmanager)
                    {
                        return true;
                    }
                    if (lizenzen.bGastrodat)
                    {
                        return true;
                    }
                    if (lizenzen.bGnaes)
                    {
                        return true;
                    }
                    if (lizenzen.bHogasys)
                    {
                        return true;
                    }
                    if (lizenzen.bHope)
                    {
                        return true;
                    }
                    if (lizenzen.bHores)
                    {
                        return true;
                    }
                    if (lizenzen.bHotelpartner)
                    {
                        DataTable Schnittstelle = Get_DatenAusDatenbank(sHotelId, "SCHNITTSTELLE_HOTELPARTNER", "");
                        if (Schnittstelle != null)
                        {
                            for (int i = 0; i < Schnittstelle.Rows.Count; i++)
                            {
                                if (Check_NullValues(Schnittstelle.Rows[i]["TYP"], "STRING").ToString().Trim().ToUpper() == "S" && Convert.ToBoolean(Check_NullValues(Schnittstelle.Rows[i]["AKTIV"], "BOOL").ToString()))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    if (lizenzen.bHotline)
                    {
                        return true;
                    }
                    if (lizenzen.bHs3)
                    {
                        return true;
                    }
                    if (lizenzen.bBridetec)
                    {
                        return true;
                    }
                    if (lizenzen.bParityrate)
                    {
                        return true;
                    }
                    if (lizenzen.bProtel)
                    {
                        return true;
                    }
                    if (lizenzen.bRatetiger)
                    {
                        return true;
                    }
                    if (lizenzen.bSihot)
                    {
                        return true;
                    }
                    if (lizenzen.bSiteminder)
                    {
                        return true;
                    }
                    if (lizenzen.bSmarthotel)
                    {
                        return true;
                    }
                    if (lizenzen.bSpider)
                    {
                        DataTable Schnittstelle = Get_DatenAusDatenbank(sHotelId, "SCHNITTSTELLE_SPIDER", "");
                        if (Schnittstelle != null)
                        {
                            for (int i = 0; i < Schnittstelle.Rows.Count; i++)
                            {
                                if (Check_NullValues(Schnittstelle.Rows[i]["TYP"], "STRING").ToString().Trim().ToUpper() == "S" && Convert.ToBoolean(Check_NullValues(Schnittstelle.Rows[i]["AKTIV"], "BOOL").ToString()))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    if (lizenzen.bTomas)
                    {
                        return true;
                    }
                    if (lizenzen.bTekowin)
                    {
                        return true;
                    }
                    if (lizenzen.bVelox)
                    {
                        return true;
                    }
                    if (lizenzen.bViato)
                    {
                        DataTable Schnittstelle = Get_DatenAusDatenbank(sHotelId, "SCHNITTSTELLE_VIATO", "");
                        if (Schnittstelle != null)
                        {
                            for (int i = 0; i < Schnittstelle.Rows.Count; i++)
                            {
                                if (Check_NullValues(Schnittstelle.Rows[i]["TYP"], "STRING").ToString().Trim().ToUpper() == "S" && Convert.ToBoolean(Check_NullValues(Schnittstelle.Rows[i]["AKTIV"], "BOOL").ToString()))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    if (lizenzen.bWinhotel)
                    {
                        return true;
                    }
                    if (lizenzen.bXsoft)
                    {
                        return true;
                    }
                }
                // Reached when nothing in the selected group matched. This includes a hotel
                // without a row in Get_Schnittstellen, whose flags keep their initial values.
                return false;
            }
            catch (Exception ex)
            {
                // Any failure, whether in the license load, a table read or an unconvertible
                // AKTIV, is logged and reported as true. Callers therefore see an undecidable
                // hotel as having an active system.
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return true;
            }
        }

        /// <summary>
        /// True only when three conditions hold: the HOTLINE column of LIZENZEN is true, the
        /// hotline table's first row has AKTIV true, and that row's VERSION equals EnumVersion.V4.
        /// Any other version, a missing row or any error gives false.
        /// </summary>
        public bool Check_HotlineV4Aktiv(string sHotelId)
        {
            try
            {
                bool bHotlineV4Aktiv = false;
                // Check_Lizenz logs and rethrows on failure. Here that produces a second log entry
                // and a false result.
                bool bHotlineLizenz = Check_Lizenz(sHotelId, "HOTLINE");
                DataTable Schnittstelle = Get_DatenAusDatenbank(sHotelId, "SCHNITTSTELLE_HOTLINE", "");
                if (Schnittstelle != null && Schnittstelle.Rows.Count > 0)
                {
                    bool bHotline = Convert.ToBoolean(Check_NullValues(Schnittstelle.Rows[0]["AKTIV"], "BOOL").ToString());
                    // The INT value from Check_NullValues is cast directly to the enum. Only row 0
                    // is examined; any further rows are ignored.
                    Admin.Schnittstellen.SendendeSysteme.Hotelsoftware.Hotline.EnumVersion iEnumVersion = (Admin.Schnittstellen.SendendeSysteme.Hotelsoftware.Hotline.EnumVersion)Check_NullValues(Schnittstelle.Rows[0]["VERSION"], "INT");
                    if (bHotlineLizenz)
                    {
                        if (bHotline && iEnumVersion == Admin.Schnittstellen.SendendeSysteme.Hotelsoftware.Hotline.EnumVersion.V4)
                        {
                            bHotlineV4Aktiv = true;
                        }
                    }
                }
                return bHotlineV4Aktiv;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Fills the two ref strings with coordinates for a place. It reads them from GPSDATEN when
        /// a matching row exists; otherwise it asks Get_Koordinaten and stores the answer as a new
        /// GPSDATEN row. A two-character part after the last comma is treated as LAND and narrows
        /// the lookup. Errors are logged and rethrown.
        /// </summary>
        public void Check_Koordinaten(ref string sLatitude, ref string sLongitude, string sOrt)
        {
            try
            {
                SqlFunctions SqlFunctions = new SqlFunctions();

                string sCode = "";

                // Example: 'Wien,AT' gives sCode 'AT' and sOrt 'Wien'. With 'Wien, AT' the text
                // after the comma is ' AT', three characters, so sOrt stays whole and no LAND
                // filter is added, although sCode still carries ' AT' into Get_Koordinaten and the
                // insert. Without a comma, sCode stays empty.
                if (sOrt.Contains(","))
                {
                    sCode = sOrt.Substring(sOrt.LastIndexOf(",") + 1);
                    if (!string.IsNullOrWhiteSpace(sCode) && sCode.Length == 2)
                    {
                        sOrt = sOrt.Substring(0, sOrt.LastIndexOf(","));
                    }
                }

                string sSQL = "select LATITUDE, LONGITUDE from GPSDATEN where ORT='" + Check_Eingaben(sOrt, true) + "'";
                if (!string.IsNullOrWhiteSpace(sCode) && sCode.Length == 2)
                {
                    sSQL += " and LAND='" + Check_Eingaben(sCode, true) + "'";
                }
                DataTable DataTable_Temp = SqlFunctions.Get_DataFromDatabase(sSQL);
                // When several rows match, each one overwrites the previous values, so the last
                // row returned wins.
                if (DataTable_Temp.Rows.Count > 0)
                {
                    for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        sLatitude = Check_NullValues(DataTable_Temp.Rows[i]["LATITUDE"], "STRING").ToString();
                        sLongitude = Check_NullValues(DataTable_Temp.Rows[i]["LONGITUDE"], "STRING").ToString();
                    }
                }
                else
                {
                    // On a miss, Get_Koordinaten receives all three values by ref, including
                    // sCode, and the insert uses them as they come back. sOrt is already stripped
                    // of a recognised code at this point.
                    Get_Koordinaten(ref sLatitude, ref sLongitude, ref sCode, sOrt);

                    // A fresh GUID becomes the ID. Every value passes through Check_Eingaben, as
                    // in the lookup, and the insert follows the Get_Koordinaten call
                    // unconditionally.
                    sSQL = "insert GPSDATEN (ID, ORT, LAND, LATITUDE, LONGITUDE) values('" + Guid.NewGuid().ToString() + "', '" + Check_Eingaben(sOrt, true) + "', '" + Check_Eingaben(sCode, true) + "', '" + Check_Eingaben(sLatitude, true) + "', '" + Check_Eingaben(sLongitude, true) + "')";
                    SqlFunctions.Save_DataToDatabase(sSQL, false);
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// This is only a shape test: the text must begin with { and end with }, or begin with [
        /// and end with ]; the content is never parsed. Example: '{abc}' gives true, ' {}' with a
        /// leading space gives false, and '{' alone gives false because it does not end with }. A
        /// null argument throws inside the try and returns false after logging.
        /// </summary>
        public bool Check_Json(string sJson)
        {
            try
            {
                return (sJson.StartsWith("{") && sJson.EndsWith("}")) || //For object
                      (sJson.StartsWith("[") && sJson.EndsWith("]")); //For array
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Builds a license object from the first row of the database function Get_Schnittstellen,
        /// one flag per column. Without a row, only sHotelId is set and every flag keeps its
        /// initial value. A missing column or an unconvertible value throws, and the error is
        /// logged and rethrown; Check_SchnittstellenAktiv turns that into true.
        /// </summary>
        public Admin.MasterLogin.Lizenz Get_AktiveSchnittstellen(string sHotelId)
        {
            try
            {
                SqlFunctions SqlFunctions = new SqlFunctions();
                Admin.MasterLogin.Lizenz Lizenz = new Admin.MasterLogin.Lizenz { sHotelId = sHotelId };
                DataTable DataTable_Temp = SqlFunctions.Get_DataFromDatabase("select * from Get_Schnittstellen('" + Check_Eingaben(sHotelId, true) + "')");
                if (DataTable_Temp.Rows.Count > 0)
                {
                    // Each column passes through Check_NullValues with BOOL before
                    // Convert.ToBoolean. Most flags read the column of the same name in upper
                    // case, but a few differ: KREDITKARTEN fills bKreditkarte and GOOGLE_HOTELS
                    // fills bGoogleHotels. Renaming either side must keep such pairs in step.
                    Lizenz.bAcihotel = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["ACIHOTEL"], "BOOL"));
                    Lizenz.bAida = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["AIDA"], "BOOL"));
                    Lizenz.bBooking = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["BOOKING"], "BOOL"));
                    Lizenz.bCasablanca = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["CASABLANCA"], "BOOL"));
                    Lizenz.bChanneldirect = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["CHANNELDIRECT"], "BOOL"));
                    Lizenz.bChannelpro = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["CHANNELPRO"], "BOOL"));
                    Lizenz.bChannelrush = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["CHANNELRUSH"], "BOOL"));
                    Lizenz.bConcardis = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["CONCARDIS"], "BOOL"));
                    Lizenz.bAdyen = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["ADYEN"], "BOOL"));
                    Lizenz.bCultuzz = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["CULTUZZ"], "BOOL"));
                    Lizenz.bDirs21S = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["LANLAVIK_S"], "BOOL"));
                    Lizenz.bDirs21E = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["LANLAVIK_E"], "BOOL"));
                    Lizenz.bAllianz = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["ALLIANZ"], "BOOL"));
                    Lizenz.bEtracker = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["ETRACKER"], "BOOL"));
                    Lizenz.bExpedia = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["EXPEDIA"], "BOOL"));
                    Lizenz.bEzYield = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["EZYIELD"], "BOOL"));
                    Lizenz.bFacebook = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["FACEBOOK"], "BOOL"));
                    Lizenz.bFeratel = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["FERATEL"], "BOOL"));
                    Lizenz.bFidelio = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["FIDELIO"], "BOOL"));
                    Lizenz.bFigaro = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["FIGARO"], "BOOL"));
                    Lizenz.bFrontmanager = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["FRONTMANAGER"], "BOOL"));
                    Lizenz.bGastrodat = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["GASTRODAT"], "BOOL"));
                    Lizenz.bGnaes = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["GNAES"], "BOOL"));
                    Lizenz.bGoogle = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["GOOGLE"], "BOOL"));
                    Lizenz.bGoogleHotels = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["GOOGLE_HOTELS"], "BOOL"));
                    Lizenz.bHobex = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["HOBEX"], "BOOL"));
                    Lizenz.bHogasys = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["HOGASYS"], "BOOL"));
                    Lizenz.bHope = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["HOPE"], "BOOL"));
                    Lizenz.bHores = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["HORES"], "BOOL"));
                    Lizenz.bHotelpartner = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["HOTELPARTNER"], "BOOL"));
                    Lizenz.bHotline = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["HOTLINE"], "BOOL"));
                    Lizenz.bHrs = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["HRS"], "BOOL"));
                    Lizenz.bHs3 = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["HS3"], "BOOL"));
                    Lizenz.bKreditkarte = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["KREDITKARTEN"], "BOOL"));
                    Lizenz.bLiverate = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["LIVERATE"], "BOOL"));
                    Lizenz.bBridetec = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["BRIDETEC"], "BOOL"));
                    Lizenz.bMyhotelshop = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["MYHOTELSHOP"], "BOOL"));
                    Lizenz.bParityrate = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["PARITYRATE"], "BOOL"));
                    Lizenz.bProtel = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["PROTEL"], "BOOL"));
                    Lizenz.bRatetiger = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["RATETIGER"], "BOOL"));
                    Lizenz.bSihot = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["SIHOT"], "BOOL"));
                    Lizenz.bSiteminder = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["SITEMINDER"], "BOOL"));
                    Lizenz.bSix = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["SIX"], "BOOL"));
                    Lizenz.bSmarthotel = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["SMARTHOTEL"], "BOOL"));
                    Lizenz.bSpider = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["SPIDER"], "BOOL"));
                    Lizenz.bTomas = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["TOMAS"], "BOOL"));
                    Lizenz.bTekowin = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["TEKOWIN"], "BOOL"));
                    Lizenz.bTravelseller = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["TRAVELSELLER"], "BOOL"));
                    Lizenz.bTrivago = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["TRIVAGO"], "BOOL"));
                    Lizenz.bVelox = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["VELOX"], "BOOL"));
                    Lizenz.bViato = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["VIATO"], "BOOL"));
                    Lizenz.bVoucher = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["VOUCHER"], "BOOL"));
                    Lizenz.bWinhotel = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["WINHOTEL"], "BOOL"));
                    Lizenz.bXsoft = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["XSOFT"], "BOOL"));
                    Lizenz.bKurzurlaub = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["KURZURLAUB"], "BOOL"));
                    Lizenz.bKurzmalweg = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["KURZMALWEG"], "BOOL"));
                    Lizenz.bSeekda = Convert.ToBoolean(Check_NullValues(DataTable_Temp.Rows[0]["SEEKDA"], "BOOL"));
                }
                return Lizenz;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Reads one boolean column, named by sSpalte, from the hotel's LIZENZEN row. The same text
        /// both selects the column and indexes the result, so it must be a plain column name, not
        /// an expression or alias. A null table or no row gives false, only the first row is read,
        /// and errors are logged and rethrown.
        /// </summary>
        public bool Check_Lizenz(string sHotelId, string sSpalte)
        {
            // Created outside the try, so a failure here is neither logged nor caught by this
            // method.
            SqlFunctions SqlFunctions = new SqlFunctions();

            try
            {
                DataTable DataTable_Ergebnis = SqlFunctions.Get_DataFromDatabase("select " + sSpalte + " from LIZENZEN where HOTEL_ID='" + Check_Eingaben(sHotelId, true) + "'");
                if (DataTable_Ergebnis != null && DataTable_Ergebnis.Rows.Count > 0)
                {
                    return Convert.ToBoolean(Check_NullValues(DataTable_Ergebnis.Rows[0][sSpalte], "BOOL"));
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Same pattern as Check_Lizenz for the HOTELPORTAL table, but the column name comes first
        /// and the hotel id second. Swapped arguments at a call site still compile.
        /// </summary>
        public bool Check_Hotelportal(string sPortal, string sHotelId)
        {
            SqlFunctions SqlFunctions = new SqlFunctions();

            try
            {
                DataTable DataTable_Ergebnis = SqlFunctions.Get_DataFromDatabase("select " + sPortal + " from HOTELPORTAL where HOTEL_ID='" + Check_Eingaben(sHotelId, true) + "'");
                if (DataTable_Ergebnis != null && DataTable_Ergebnis.Rows.Count > 0)
                {
                    return Convert.ToBoolean(Check_NullValues(DataTable_Ergebnis.Rows[0][sPortal], "BOOL"));
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// With sTabelle JOBS, in any letter case and with surrounding spaces, each row of the
        /// given table supplies a HOTEL_ID and a NUMMER. All CONNECT rows of that hotel are
        /// deleted, then the JOBS row with that number. Any other sTabelle deletes the CONNECT rows
        /// whose twelve listed system columns all equal True. Errors are logged and emailed but not
        /// rethrown, and deletes made before a failure remain.
        /// </summary>
        public void Delete_AenderungenSchnittstelle(DataTable DataTable_Temp, string sTabelle)
        {
            try
            {
                SqlFunctions SqlFunctions = new SqlFunctions();

                // The loop drives both branches. An empty table issues no delete at all, even in
                // the other branch, whose statement does not use the row.
                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    if (sTabelle.Trim().ToUpper() == "JOBS")
                    {
                        string sHotelId = Check_NullValues(DataTable_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        int iNummer = Convert.ToInt32(Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT"));

                        // CONNECT is cleared for the whole hotel, not only for this NUMMER, before
                        // the job row is removed.
                        SqlFunctions.Save_DataToDatabase("delete from CONNECT where HOTEL_ID='" + Check_Eingaben(sHotelId, true) + "'", false);

                        SqlFunctions.Save_DataToDatabase("delete from JOBS where NUMMER='" + iNummer.ToString() + "'", false);
                    }
                    else
                    {
                        // true.ToString() yields 'True', so each column is compared with the text
                        // True, which is the same text Update_AenderungenSchnittstelle writes. A
                        // CONNECT row is removed here only once every one of the twelve columns
                        // has been set that way.
                        SqlFunctions.Save_DataToDatabase("delete from CONNECT where BOOKING='" + true.ToString() + "' and EXPEDIA='" + true.ToString() +
                                                                                      "' and HRS='" + true.ToString() + "' and LANLAVIK='" + true.ToString() +
                                                                                      "' and MYHOTELSHOP='" + true.ToString() + "' and GOOGLEHOTELS='" + true.ToString() +
                                                                                      "' and TRAVELSELLER='" + true.ToString() + "' and KURZURLAUB='" + true.ToString() +
                                                                                      "' and KURZMALWEG='" + true.ToString() + "' and SEEKDA='" + true.ToString() +
                                                                                      "' and FERATEL='" + true.ToString() + "' and TOMAS='" + true.ToString() + "'", false);
                    }
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler("", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Marks CONNECT rows as handled for one system by setting the column named by sSystem,
        /// trimmed and upper-cased, to True. With iNummer 0, the NUMMER of each row in
        /// DataTable_Temp is used. With any other value, only that number is updated and the table
        /// is not read. Errors are logged and emailed, not rethrown.
        /// </summary>
        public void Update_AenderungenSchnittstelle(DataTable DataTable_Temp, string sSystem, int iNummer = 0)
        {
            try
            {
                SqlFunctions SqlFunctions = new SqlFunctions();

                if (iNummer == 0)
                {
                    for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        // Example: rows with NUMMER 7 and 9 and sSystem ' abc ' issue two updates,
                        // setting ABC='True' where NUMMER is '7' and where it is '9'.
                        iNummer = Convert.ToInt32(Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT"));

                        SqlFunctions.Save_DataToDatabase("update CONNECT set " + sSystem.Trim().ToUpper() + "='" + true.ToString() + "' where NUMMER='" + iNummer.ToString() + "'", false);
                    }
                }
                else
                {
                    SqlFunctions.Save_DataToDatabase("update CONNECT set " + sSystem.Trim().ToUpper() + "='" + true.ToString() + "' where NUMMER='" + iNummer.ToString() + "'", false);
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler("", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns the rows of SCHNITTSTELLE_&lt;system&gt;, joined to LIZENZEN and HOTEL on
        /// HOTEL_ID, whose AKTIV and license column are True and whose GELOESCHT is False or null.
        /// sSystemLizenzen names the license column when it differs from the table suffix; empty
        /// means the same name. sWhere is appended verbatim after a space, so it must begin with
        /// its own connector such as 'and'. Errors yield an empty DataTable after logging and
        /// email.
        /// </summary>
        public DataTable Get_HotelIdsZurSchnittstelle(string sSystem, string sWhere = "", string sSystemLizenzen = "")
        {
            try
            {
                SqlFunctions SqlFunctions = new SqlFunctions();

                // Example: sSystem 'hotline' with no license name selects from
                // SCHNITTSTELLE_HOTLINE and filters on HOTLINE='True'.
                if (sSystemLizenzen == "")
                {
                    sSystemLizenzen = sSystem;
                }

                // Only the SCHNITTSTELLE_ table's columns are returned; the joins serve only the
                // filters. AKTIV and GELOESCHT are unqualified, so each must exist in just one of
                // the three joined tables, or the query fails and the catch returns an empty
                // table.
                return SqlFunctions.Get_DataFromDatabase("select SCHNITTSTELLE_" + sSystem.Trim().ToUpper() + ".* from SCHNITTSTELLE_" + sSystem.Trim().ToUpper() + " left join LIZENZEN on SCHNITTSTELLE_" + sSystem.Trim().ToUpper() + ".HOTEL_ID = LIZENZEN.HOTEL_ID left join HOTEL on SCHNITTSTELLE_" + sSystem.Trim().ToUpper() + ".HOTEL_ID = HOTEL.HOTEL_ID where AKTIV='" + true.ToString() + "' and " + sSystemLizenzen.Trim().ToUpper() + "='" + true.ToString() + "' and (GELOESCHT = '" + false.ToString() + "' or GELOESCHT is null) " + sWhere);
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler("", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return new DataTable();
            }
        }

        /// <summary>
        /// True when KATEGORIE has a row with this ID for the hotel. False when there is none, and
        /// also when the query fails, after logging and email. The Guid enters the SQL in its
        /// default string form.
        /// </summary>
        public bool Check_Kategorie(string sHotelId, Guid KategorieMapping)
        {
            try
            {
                SqlFunctions SqlFunctions = new SqlFunctions();
                DataTable DataTable_Temp = SqlFunctions.Get_DataFromDatabase("select ID from KATEGORIE where ID='" + KategorieMapping + "' and HOTEL_ID='" + Check_Eingaben(sHotelId, true) + "'");
                if (DataTable_Temp.Rows.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Same existence test as Check_Kategorie, against HPVPZUSCHLAEGE, with the same false
        /// result on error.
        /// </summary>
        public bool Check_Verpflegung(string sHotelId, Guid VerpflegungMapping)
        {
            try
            {
                SqlFunctions SqlFunctions = new SqlFunctions();
                DataTable DataTable_Temp = SqlFunctions.Get_DataFromDatabase("select ID from HPVPZUSCHLAEGE where ID='" + VerpflegungMapping + "' and HOTEL_ID='" + Check_Eingaben(sHotelId, true) + "'");
                if (DataTable_Temp.Rows.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Returns column sSpalte of the hotel's row in SCHNITTSTELLE_&lt;system&gt; as text, or an
        /// empty string when there is no row or the query fails. With several rows the last one
        /// returned is used. The query has no ORDER BY, so which row that is depends on the
        /// database.
        /// </summary>
        public string Check_SystemIdHotel(string sHotelId, string sSystem, string sSpalte)
        {
            try
            {
                SqlFunctions SqlFunctions = new SqlFunctions();
                DataTable DataTable_Temp = SqlFunctions.Get_DataFromDatabase("select " + sSpalte + " from SCHNITTSTELLE_" + sSystem.Trim().ToUpper() + " where HOTEL_ID='" + Check_Eingaben(sHotelId, true) + "'");
                if (DataTable_Temp.Rows.Count > 0)
                {
                    return Check_NullValues(DataTable_Temp.Rows[DataTable_Temp.Rows.Count - 1][sSpalte], "STRING").ToString();
                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return "";
            }
        }

        #endregion
    }
}
