/*
 * Reads and writes a hotel's HRS interface settings and queries the HRS web service. Get_Mappings
 * gets a session id from Login using the HRS and local hotel ids, fetches the room categories,
 * turns them into HrsMappings sorted by category type, and passes the session to Logout. Get_HRS
 * loads the SCHNITTSTELLE_HRS row and the yearly board rows, inserts any missing years up to two
 * years ahead, then adds category mappings and withheld availabilities. InsertOrUpdateData writes
 * that object back, as an update or as an insert. Save_Schnellzugriff records a quick-access
 * entry, and Add_Vollmeldung queues at most one full-report job per hotel.
 */
using IxneDex.Database;
using IxneDex.BusinessLayer.WebReferences.WebService_HRS;
using IxneDex.BusinessLayer.Connect.Portal.HRS;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Transactions;
using System.Web;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal
{
    /// <summary>
    /// Holds no fields: each method creates its own Functions, SqlFunctions or service helpers. The
    /// only link between calls is that InsertOrUpdateData saves an HRS object of the shape Get_HRS
    /// builds.
    /// </summary>
    public class HRSFunctions
    {
        #region Mappings

        /// <summary>
        /// Returns the HRS categories for one hotel. On an error it logs and returns whatever was
        /// collected up to that point, which may be an empty list.
        /// </summary>
        public List<HrsMappings> Get_Mappings(string sHotelId, string sHotelIdHrs)
        {
            Functions cFunctions = new Functions();

            List<HrsMappings> List_Mappings = new List<HrsMappings>();
            try
            {
                HSVService HRSService = new HSVService();

                HRSHSVLoginRequestFunctions cLogin = new HRSHSVLoginRequestFunctions();
                HRSHSVLogoutRequestFunctions cLogout = new HRSHSVLogoutRequestFunctions();

                string sOperation = "";

                // sOperation is passed by ref so Login can set it; it is not read afterwards. The
                // returned session id goes into the categories request and is later passed to
                // Logout.
                string sSessionId = cLogin.Login(ref sOperation, sHotelIdHrs, sHotelId);


                // Locale values are fixed to DEU country, DEU language and EUR currency for every
                // hotel.
                HRSHSVCategoriesRequest HSVRequest = new HRSHSVCategoriesRequest
                {
                    locale = new HRSLocale
                    {
                        iso3Country = "DEU",
                        iso3Language = "DEU",
                        isoCurrency = "EUR"
                    },
                    session = new HRSHSVSession
                    {
                        sessionId = sSessionId
                    }
                };

                HRSHSVCategoriesResponse HRSResponse = HRSService.hsvCategories(HSVRequest);

                // A null response or a null category array gives an empty list rather than an
                // error.
                if (HRSResponse != null && HRSResponse.categories != null)
                {
                    for (int i = 0; i < HRSResponse.categories.Length; i++)
                    {
                        // Categories without a categoryType are dropped, because that type is the
                        // mapping key that is shown and sorted on.
                        if (HRSResponse.categories[i].categoryType != null)
                        {
                            HrsMappings cMapping = new HrsMappings
                            {
                                sMapping = HRSResponse.categories[i].categoryType,
                            };
                            if (HRSResponse.categories[i].categoryDetail != null && HRSResponse.categories[i].categoryDetail.categoryAvailabilityType != null)
                            {
                                cMapping.sVerfuegbarkeit = HRSResponse.categories[i].categoryDetail.categoryAvailabilityType;
                            }
                            // When extra-bed details exist, their availability type overrides the
                            // one from categoryDetail, and breakfast becomes Inklusive or
                            // Exklusive. Without them, sFruehstueck stays null.
                            if (HRSResponse.categories[i].extraBedCategoryDetail != null)
                            {
                                if (HRSResponse.categories[i].extraBedCategoryDetail.categoryAvailabilityType != null)
                                {
                                    cMapping.sVerfuegbarkeit = HRSResponse.categories[i].extraBedCategoryDetail.categoryAvailabilityType;
                                }
                                if (HRSResponse.categories[i].extraBedCategoryDetail.breakfastIncluded)
                                {
                                    cMapping.sFruehstueck = "Inklusive";
                                }
                                else
                                {
                                    cMapping.sFruehstueck = "Exklusive";
                                }
                            }

                            List_Mappings.Add(cMapping);
                        }
                    }
                }

                // Sorting is by category type only. For example, types "SGL" and "DBL" come back
                // in the order "DBL", "SGL".
                List_Mappings = List_Mappings.OrderBy(o => o.sMapping).ToList();
                
                // Logout is reached only when every step above finished without an exception.
                cLogout.Logout(sSessionId);
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so callers still get a list when HRS
                // cannot be reached.
                cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            return List_Mappings;
        }
        
        #endregion
        
        /// <summary>
        /// Registers an HRS edit entry in the user's quick access. A failure is only logged, so
        /// callers never see it.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions cFunctions = new Functions();
            try
            {
                cFunctions.Set_Schnellzugriff(sHotelId, "Hrs", "Edit", "", "", sUser, "HRS", "HRS");
            }
            catch (Exception ex)
            {
                cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds the HRS settings for a hotel, using defaults when no row exists. It makes sure
        /// board entries exist for the current year and the next two, and inserts missing ones into
        /// the database with sUser as creator. Unlike Get_Mappings, errors are logged and then
        /// rethrown.
        /// </summary>
        public HRS Get_HRS(string sHotelId, string sUser)
        {
            Functions cFunctions = new Functions();
            SqlFunctions cSqlFunctions = new SqlFunctions();
            try
            {
                // The board defaults start at Keines. They are replaced first by the hotel row's
                // columns and then by the newest yearly entry, and the result seeds any new yearly
                // rows.
                HrsVerpflegung.EnumFruehstueck enumFruehstueck = HrsVerpflegung.EnumFruehstueck.Keines;
                HrsVerpflegung.EnumVerpflegung enumVerpflegung = HrsVerpflegung.EnumVerpflegung.Keines;


                HRS HRS_Temp = new HRS();
                HRS_Temp.L_K = new List<Mapping>();
                HRS_Temp.List_Verfuegbarkeiten = new List<Verfuegbarkeit>();
                HRS_Temp.List_Verpflegung = new List<HrsVerpflegung>();
                // The hotel id passes through Check_Eingaben before it is joined into the SQL
                // text.
                DataTable dt_HRS = cSqlFunctions.Get_DataFromDatabase("select * from SCHNITTSTELLE_HRS where HOTEL_ID='" + cFunctions.Check_Eingaben(sHotelId, true, -1) + "'");
                // Only years from the current one onward are loaded. The year is compared against
                // a quoted string literal.
                DataTable dt_Verpflegung = cSqlFunctions.Get_DataFromDatabase("select * from SCHNITTSTELLE_HRS_VERPFLEGUNG where HOTEL_ID='" + cFunctions.Check_Eingaben(sHotelId, true, -1) + "' and JAHR >= '" + DateTime.Now.Year.ToString() + "'");
                if (dt_HRS.Rows.Count > 0)
                {
                    // If several rows share the hotel id, the loop overwrites the fields each
                    // time, so the last row's values remain.
                    for (int i = 0; i < dt_HRS.Rows.Count; i++)
                    {
                        HRS_Temp.Id = (Guid)cFunctions.Check_NullValues(dt_HRS.Rows[i]["ID"], "GUID");
                        HRS_Temp.sHotelId = cFunctions.Check_NullValues(dt_HRS.Rows[i]["HOTEL_ID"], "STRING").ToString();

                        HRS_Temp.bAktiv = Convert.ToBoolean(cFunctions.Check_NullValues(dt_HRS.Rows[i]["AKTIV"], "BOOL").ToString());
                        HRS_Temp.sHotelIdHrs = cFunctions.Check_NullValues(dt_HRS.Rows[i]["HOTELID_HRS"], "STRING").ToString();
                        HRS_Temp.enumHoteltyp = (HRS.EnumHoteltyp)cFunctions.Check_NullValues(dt_HRS.Rows[i]["HOTELTYP"], "INT");
                        HRS_Temp.enumPreisart = (EnumPreisart)cFunctions.Check_NullValues(dt_HRS.Rows[i]["PREISART_AUFPREIS"], "INT");
                        HRS_Temp.dAufpreis = Convert.ToDouble(cFunctions.Check_NullValues(dt_HRS.Rows[i]["AUFPREIS"], "DOUBLE").ToString());
                        // Rate columns are read as DOUBLE, turned into text and parsed with
                        // Convert.ToInt32. A stored 100 parses, but text with a fractional part,
                        // such as 1.5, makes the parse throw.
                        HRS_Temp.iRateHotDeal = Convert.ToInt32(cFunctions.Check_NullValues(dt_HRS.Rows[i]["RATE_HOTDEAL"], "DOUBLE").ToString());
                        HRS_Temp.iRateHrs = Convert.ToInt32(cFunctions.Check_NullValues(dt_HRS.Rows[i]["RATE_HRS"], "DOUBLE").ToString());
                        HRS_Temp.iRateTradeshow = Convert.ToInt32(cFunctions.Check_NullValues(dt_HRS.Rows[i]["RATE_TRADESHOW"], "DOUBLE").ToString());

                        
                        // On the main row, the breakfast and board columns only provide fallback
                        // values for new yearly entries.
                        enumFruehstueck = (HrsVerpflegung.EnumFruehstueck)cFunctions.Check_NullValues(dt_HRS.Rows[i]["FRUEHSTUECK"], "INT");
                        enumVerpflegung = (HrsVerpflegung.EnumVerpflegung)cFunctions.Check_NullValues(dt_HRS.Rows[i]["VERPFLEGUNG"], "INT");
                    }
                }
                else
                {
                    // When no row exists, a fresh Id and default values are used and nothing is
                    // written for the main row. InsertOrUpdateData inserts it later, under this
                    // Id.
                    HRS_Temp.Id = Guid.NewGuid();
                    HRS_Temp.sHotelId = sHotelId;

                    HRS_Temp.bAktiv = false;
                    HRS_Temp.sHotelIdHrs = "";
                    HRS_Temp.enumHoteltyp = HRS.EnumHoteltyp.City;
                    HRS_Temp.enumPreisart = EnumPreisart.Betrag;
                    HRS_Temp.dAufpreis = 0;
                    HRS_Temp.iRateHotDeal = 0;
                    HRS_Temp.iRateHrs = 100;
                    HRS_Temp.iRateHrs = 0;
                }
                if (dt_Verpflegung != null)
                {
                    for (int i = 0; i < dt_Verpflegung.Rows.Count; i++)
                    {
                        HRS_Temp.List_Verpflegung.Add(new HrsVerpflegung
                        {
                            Id = (Guid)cFunctions.Check_NullValues(dt_Verpflegung.Rows[i]["ID"], "GUID"),
                            sHotelId = cFunctions.Check_NullValues(dt_Verpflegung.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                            iJahr = Convert.ToInt32(cFunctions.Check_NullValues(dt_Verpflegung.Rows[i]["JAHR"], "INT").ToString()),
                            enumFruehstueck = (HrsVerpflegung.EnumFruehstueck)cFunctions.Check_NullValues(dt_Verpflegung.Rows[i]["FRUEHSTUECK"], "INT"),
                            enumVerpflegung = (HrsVerpflegung.EnumVerpflegung)cFunctions.Check_NullValues(dt_Verpflegung.Rows[i]["VERPFLEGUNG"], "INT")
                        });
                    }
                }
                // The entry with the highest year serves as the template. For example, with rows
                // for years N and N+1, the N+1 breakfast and board values are copied to missing
                // years.
                HrsVerpflegung CurrentVerpflegung = HRS_Temp.List_Verpflegung.OrderByDescending(o => o.iJahr).FirstOrDefault();
                if (CurrentVerpflegung != null)
                {
                    enumFruehstueck = CurrentVerpflegung.enumFruehstueck;
                    enumVerpflegung = CurrentVerpflegung.enumVerpflegung;
                }
                // Covers three years. With current year N, iJahr runs through N, N+1 and N+2.
                for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                {
                    HrsVerpflegung cVerpflegung = HRS_Temp.List_Verpflegung.FirstOrDefault(o => o.iJahr == iJahr);
                    // A year counts as missing when no entry exists for it or its Id is
                    // Guid.Empty. A missing year gets a new entry, which is added to the list and
                    // inserted at once, so reading settings also writes rows.
                    if (cVerpflegung == null || cVerpflegung.Id == Guid.Empty)
                    {
                        cVerpflegung = new HrsVerpflegung
                        {
                            Id = Guid.NewGuid(),
                            sHotelId = sHotelId,
                            iJahr = iJahr,
                            enumFruehstueck = enumFruehstueck,
                            enumVerpflegung = enumVerpflegung
                        };

                        HRS_Temp.List_Verpflegung.Add(cVerpflegung);
                        // The insert runs even when the hotel has no SCHNITTSTELLE_HRS row yet, so
                        // yearly rows can exist before the main row.
                        cSqlFunctions.Save_DataToDatabase("insert SCHNITTSTELLE_HRS_VERPFLEGUNG (ID, HOTEL_ID, JAHR, FRUEHSTUECK, VERPFLEGUNG, ERFASST_DATUM, ERFASST_VON, GEAENDERT_DATUM, GEAENDERT_VON) values ('" + cVerpflegung.Id.ToString() + "', '" + cFunctions.Check_Eingaben(sHotelId, true, -1) + "', '" + iJahr.ToString() + "', '" + ((int)cVerpflegung.enumFruehstueck).ToString() + "', '" + ((int)cVerpflegung.enumVerpflegung).ToString() + "', '" + DateTime.Now.ToString() + "', '" + cFunctions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "', '" + cFunctions.Check_Eingaben(sUser, true, -1) + "')", false);
                    }
                }
                // Sorted by year, so the list runs from oldest to newest whatever order entries
                // were loaded or added in.
                HRS_Temp.List_Verpflegung = HRS_Temp.List_Verpflegung.OrderBy(o => o.iJahr).ToList();

                


                MappingFunctions cMappingFunctions = new MappingFunctions();
                // Mappings are looked up by hotel, system name HRS and this object's Id. The Id
                // must therefore already be set, either loaded or newly generated, before this
                // call.
                List<Mapping> l_Mappings = cMappingFunctions.Get_MappingListe(sHotelId, "HRS", HRS_Temp.Id.ToString());
                

                //Paketkategorie ermitteln
                HRS_Temp = cFunctions.Get_MappingKategorie(HRS_Temp, l_Mappings, cMappingFunctions, sHotelId, sUser, "HRS");

                //Verfügbarkeiten ermitteln
                HRS_Temp = cFunctions.Get_ZurueckgehalteneVerfuegbarkeiten(HRS_Temp, sHotelId, "HRS", HRS_Temp.Id.ToString());

                return HRS_Temp;
            }
            catch (Exception ex)
            {
                cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                // The exception is rethrown after logging, so callers of Get_HRS see the failure.
                throw;
            }
        }

        /// <summary>
        /// Saves the settings and yearly board entries. It updates when a SCHNITTSTELLE_HRS row
        /// exists for the hotel and inserts otherwise, then writes an audit entry and saves
        /// mappings and withheld availabilities. Each step catches its own error and sets
        /// bErrorValue, so later steps still run and the result is false if any step failed. A null
        /// HRS_Temp returns true without writing anything.
        /// </summary>
        public bool InsertOrUpdateData(HRS HRS_Temp, string sUser)
        {
            Functions cFunctions = new Functions();
            SqlFunctions cSqlFunctions = new SqlFunctions();
            try
            {
                bool bErrorValue = false;

                if (HRS_Temp != null)
                {
                    MappingFunctions cMappingFunctions = new MappingFunctions();

                    // Existence is checked by hotel id, but the update below targets the row by
                    // HRS_Temp.Id. The object's Id must match the stored row, or the update
                    // changes nothing.
                    DataTable dt_HRS = cSqlFunctions.Get_DataFromDatabase("select * from SCHNITTSTELLE_HRS where HOTEL_ID='" + cFunctions.Check_Eingaben(HRS_Temp.sHotelId, true, -1) + "'");
                    if (dt_HRS != null && dt_HRS.Rows.Count > 0)
                    {
                        try
                        {
                            // Booleans are written as their ToString text. In AUFPREIS, commas
                            // become dots, so a value formatted as 12,5 is stored as 12.5.
                            string sSql = "update SCHNITTSTELLE_HRS set AKTIV='" + HRS_Temp.bAktiv.ToString() +
                                          "', HOTELID_HRS='" + cFunctions.Check_Eingaben(HRS_Temp.sHotelIdHrs, true, -1).Trim() +
                                          "', HOTELTYP='" + ((int)HRS_Temp.enumHoteltyp).ToString() +
                                          "', PREISART_AUFPREIS='" + ((int)HRS_Temp.enumPreisart).ToString() +
                                          "', AUFPREIS='" + HRS_Temp.dAufpreis.ToString().Replace(",", ".") +
                                          "', RATE_HRS='" + HRS_Temp.iRateHrs.ToString() +
                                          "', RATE_TRADESHOW='" + HRS_Temp.iRateTradeshow.ToString() +
                                          "', RATE_HOTDEAL='" + HRS_Temp.iRateHotDeal.ToString() +
                                          "', GEAENDERT_VON='" + cFunctions.Check_Eingaben(sUser, true, -1) +
                                          "', GEAENDERT_DATUM='" + DateTime.Now.ToString() +
                                          "' where ID='" + HRS_Temp.Id.ToString() + "'";
                            cSqlFunctions.Save_DataToDatabase(sSql, false);
                        }
                        catch (Exception ex)
                        {
                            cFunctions.Write_ProtokollFehler(HRS_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                            bErrorValue = true;
                        }

                        //Verpflegungen
                        try
                        {
                            if (HRS_Temp.List_Verpflegung != null)
                            {
                                for (int i = 0; i < HRS_Temp.List_Verpflegung.Count; i++)
                                {
                                    // Only existing yearly rows are updated, matched by Id. No new
                                    // rows are created here, so this step relies on Get_HRS having
                                    // inserted the missing years.
                                    cSqlFunctions.Save_DataToDatabase("update SCHNITTSTELLE_HRS_VERPFLEGUNG set FRUEHSTUECK='" + ((int)HRS_Temp.List_Verpflegung[i].enumFruehstueck).ToString() + "', VERPFLEGUNG='" + ((int)HRS_Temp.List_Verpflegung[i].enumVerpflegung).ToString() + "', GEAENDERT_VON='" + cFunctions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + HRS_Temp.List_Verpflegung[i].Id.ToString() + "'", false);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            cFunctions.Write_ProtokollFehler(HRS_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                            bErrorValue = true;
                        }

                        // The audit entry is the whole object serialized as XML, and it is written
                        // even when the update step set bErrorValue.
                        cFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(HRS)), HRS_Temp, "BEARBEITEN", "Schnittstelle_HRS", sUser, HRS_Temp.sHotelId, HRS_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        // Neu eintragen
                        try
                        {
                            // New rows store 0 for FRUEHSTUECK and VERPFLEGUNG. Per-year values
                            // are kept in SCHNITTSTELLE_HRS_VERPFLEGUNG and saved only by the
                            // update path.
                            string sSql = "insert SCHNITTSTELLE_HRS (ID, HOTEL_ID, AKTIV, HOTELID_HRS, HOTELTYP, PREISART_AUFPREIS, AUFPREIS, RATE_HRS, RATE_TRADESHOW, RATE_HOTDEAL, FRUEHSTUECK, VERPFLEGUNG, GEAENDERT_VON, GEAENDERT_DATUM) values ('" + HRS_Temp.Id.ToString() +
                            "', '" + cFunctions.Check_Eingaben(HRS_Temp.sHotelId, true, -1) + "', '" + HRS_Temp.bAktiv.ToString() +
                            "', '" + cFunctions.Check_Eingaben(HRS_Temp.sHotelIdHrs, true, -1).Trim() +
                            "', '" + ((int)HRS_Temp.enumHoteltyp).ToString() +
                            "', '" + ((int)HRS_Temp.enumPreisart).ToString() +
                            "', '" + HRS_Temp.dAufpreis.ToString().Replace(",", ".") +
                            "', '" + HRS_Temp.iRateHrs.ToString() +
                            "', '" + HRS_Temp.iRateTradeshow.ToString() +
                            "', '" + HRS_Temp.iRateHotDeal.ToString() +
                            "', '0', '0', '" + cFunctions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now.ToString() + "')";
                            cSqlFunctions.Save_DataToDatabase(sSql, false);
                        }
                        catch (Exception ex)
                        {
                            cFunctions.Write_ProtokollFehler(HRS_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                            bErrorValue = true;
                        }

                        cFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(HRS)), HRS_Temp, "ERSTELLEN", "Schnittstelle_HRS", sUser, HRS_Temp.sHotelId, HRS_Temp.Id.ToString(), "");
                    }

                    // Mappings and withheld availabilities are saved on both the update and the
                    // insert path. A false return from either marks the whole save as failed.
                    if (!cMappingFunctions.Update_Mapping(HRS_Temp, "HRS", sUser))
                    {
                        bErrorValue = true;
                    }

                    if (!cFunctions.Save_ZurueckgehalteneVerfuegbarkeiten(HRS_Temp, HRS_Temp.sHotelId, "HRS", sUser, HRS_Temp.Id.ToString()))
                    {
                        bErrorValue = true;
                    }
                }

                if (bErrorValue)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Only exceptions outside the inner try blocks get here, and they make the method
                // return false.
                cFunctions.Write_ProtokollFehler(HRS_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Queues one VOLLMELDUNG job for HRS per hotel. The insert is skipped when such a job row
        /// already exists, so repeated calls leave a single pending job. A null hotel id does
        /// nothing, and errors are logged and rethrown.
        /// </summary>
        public void Add_Vollmeldung(string sHotelId)
        {
            Functions cFunctions = new Functions();
            SqlFunctions cSqlFunctions = new SqlFunctions();
            try
            {
                if (sHotelId != null)
                {
                    DataTable dt_HRS = cSqlFunctions.Get_DataFromDatabase("select * from JOBS where ART='VOLLMELDUNG' and SYSTEM='HRS' and HOTEL_ID='" + cFunctions.Check_Eingaben(sHotelId, true, -1) + "'");
                    // A null result is treated like an empty table, so the job is inserted.
                    if (dt_HRS == null || dt_HRS.Rows.Count == 0)
                    {
                        string sSql = "insert JOBS (ART, SYSTEM, HOTEL_ID) values ('VOLLMELDUNG', 'HRS', '" + cFunctions.Check_Eingaben(sHotelId, true, -1) + "')";
                        cSqlFunctions.Save_DataToDatabase(sSql, false);
                    }
                }
            }
            catch (Exception ex)
            {
                cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
