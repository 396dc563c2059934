/*
 * Loads and saves one hotel's Expedia connection settings and reads its room types and rate plans
 * from the Expedia partner API. Get_Mappings makes one GET for the property's room types, then one
 * more per room type that has a resource id, and flattens the JSON into a list of ExpediaMappings,
 * each with its ExpediaRate entries. Get_Expedia builds an Expedia object from the
 * SCHNITTSTELLE_EXPEDIA row, or from defaults with a new Guid, then passes it through Functions
 * helpers that attach mappings and availability data keyed by that Id. InsertOrUpdateData writes
 * the object back, updating or inserting, then saves mappings and availabilities. Add_Vollmeldung
 * queues a VOLLMELDUNG job for the hotel if none exists yet.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using IxneDex.Database;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal
{
    /// <summary>
    /// Holds no state of its own: each method creates its own Functions and SqlFunctions instances,
    /// so calls do not depend on one another through this class.
    /// </summary>
    public class ExpediaFunctions
    {
        public ExpediaFunctions()
        { }

        /// <summary>
        /// sHotelIdExpedia goes into the request URLs; sHotelId is used only for error logging.
        /// Exceptions are logged and not rethrown, so a failure partway through returns the
        /// mappings gathered so far, unsorted, because the sort at the end is skipped.
        /// </summary>
        public List<ExpediaMappings> Get_Mappings(string sHotelId, string sHotelIdExpedia)
        {
            Functions Functions_Temp = new Functions();
            List<ExpediaMappings> list_Mappings = new List<ExpediaMappings>();

            try
            {
                // The response is parsed as JSON below, and the property's room types are expected
                // in its "entity" member.
                string stringJSON_Temp = Functions_Temp.Send_Request("https://services.expediapartnercentral.com/properties/" + sHotelIdExpedia + "/roomTypes",
                    "", Common.sSystemExpediaBenutzername, Common.sSystemExpediaPasswort, "text/xml", false, null, "GET", "", null, false, "");

                // A blank response, or one containing "ERROR" in any letter case anywhere in the
                // text, yields an empty list without an exception.
                if (!string.IsNullOrWhiteSpace(stringJSON_Temp) && !stringJSON_Temp.ToUpper().Contains("ERROR"))
                {
                    // The result is dynamic, so missing members surface as null or as runtime
                    // binder exceptions; a missing "entity" makes the foreach throw, which the
                    // outer catch logs.
                    dynamic JSON = JsonConvert.DeserializeObject(stringJSON_Temp);

                    foreach (dynamic roomType in JSON.entity)
                    {
                        // A mapping starts inactive; only a status exactly equal to "Active"
                        // (case-sensitive) turns it on below.
                        ExpediaMappings ExpediaMapping_Temp = new ExpediaMappings() { bAktiv = false };

                        if (roomType.resourceId != null)
                        {
                            ExpediaMapping_Temp.sMapping = roomType.resourceId;
                        }

                        if (roomType.name != null)
                        {
                            // The room type name is an object whose text sits in "value"; a name
                            // without "value" leaves sKategorieName unset.
                            if (roomType.name.value != null)
                            {
                                ExpediaMapping_Temp.sKategorieName = roomType.name.value;
                            }
                        }

                        if (roomType.status != null && roomType.status == "Active")
                        {
                            ExpediaMapping_Temp.bAktiv = true;
                        }

                        // Room types without a resourceId are dropped entirely: no rate request is
                        // made and nothing is added to the result.
                        if (ExpediaMapping_Temp.sMapping != null && ExpediaMapping_Temp.sMapping != "")
                        {
                            string stringJSON_Raten = Functions_Temp.Send_Request("https://services.expediapartnercentral.com/properties/" + sHotelIdExpedia + "/roomTypes/" + ExpediaMapping_Temp.sMapping + "/ratePlans",
                                "", Common.sSystemExpediaBenutzername, Common.sSystemExpediaPasswort, "text/xml", false, null, "GET", "", null, false, "");

                            // If the rate call fails or reports an error, this block is skipped,
                            // but the mapping is still added below with whatever rates it already
                            // holds.
                            if (!string.IsNullOrWhiteSpace(stringJSON_Raten) && !stringJSON_Raten.ToUpper().Contains("ERROR"))
                            {
                                dynamic JSON_Raten = JsonConvert.DeserializeObject(stringJSON_Raten);

                                foreach (dynamic ratePlan in JSON_Raten.entity)
                                {
                                    // These locals are reset for every rate plan, so values never
                                    // leak from one plan into the next.
                                    string sRatenId_Temp = "";
                                    string sRatenName_Temp = "";
                                    string sRatenartExpedia = "";
                                    string sRatenverkaufsArt = "";
                                    bool bRatenAktiv = false;

                                    if (ratePlan.resourceId != null)
                                    {
                                        sRatenId_Temp = ratePlan.resourceId;
                                    }

                                    if (ratePlan.name != null)
                                    {
                                        // Unlike the room type, the rate plan name is read
                                        // directly, not from a nested "value".
                                        sRatenName_Temp = ratePlan.name;
                                    }

                                    if (ratePlan.rateAcquisitionType != null)
                                    {
                                        sRatenartExpedia = ratePlan.rateAcquisitionType;
                                    }

                                    if (ratePlan.status != null && ratePlan.status == "Active")
                                    {
                                        bRatenAktiv = true;
                                    }

                                    // With distribution rules present, one ExpediaRate is added
                                    // per rule, and the rule's expediaId replaces the plan's
                                    // resourceId. The id and distribution model are not reset
                                    // between rules. For example, rules [{expediaId:"A",
                                    // distributionModel:"X"}, {distributionModel:"Y"}] give two
                                    // rates, both with id "A", with sale types X and Y.
                                    if (ratePlan.distributionRules != null)
                                    {
                                        foreach (dynamic rule in ratePlan.distributionRules)
                                        {
                                            if (rule.expediaId != null)
                                            {
                                                sRatenId_Temp = rule.expediaId;
                                            }

                                            if (rule.distributionModel != null)
                                            {
                                                sRatenverkaufsArt = rule.distributionModel;
                                            }

                                            if (!string.IsNullOrWhiteSpace(sRatenId_Temp))
                                            {
                                                ExpediaMapping_Temp.List_Raten.Add(new ExpediaRate() { bAktiv = bRatenAktiv, sMapping = sRatenId_Temp, sRateName = sRatenName_Temp, sRateType = sRatenartExpedia, sVerkaufArt = sRatenverkaufsArt });
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Without distribution rules, the plan yields at most one
                                        // rate, keyed by its resourceId, with an empty
                                        // sVerkaufArt.
                                        if (!string.IsNullOrWhiteSpace(sRatenId_Temp))
                                        {
                                            ExpediaMapping_Temp.List_Raten.Add(new ExpediaRate() { bAktiv = bRatenAktiv, sMapping = sRatenId_Temp, sRateName = sRatenName_Temp, sRateType = sRatenartExpedia, sVerkaufArt = sRatenverkaufsArt });
                                        }
                                    }
                                }
                            }

                            // Rates are ordered by name using the default string comparer; null
                            // names sort first.
                            ExpediaMapping_Temp.List_Raten = ExpediaMapping_Temp.List_Raten.OrderBy(o => o.sRateName).ToList();
                            list_Mappings.Add(ExpediaMapping_Temp);
                        }
                    }
                }

                // Room types are ordered by category name; mappings whose name was never set have
                // null there and come first.
                list_Mappings = list_Mappings.OrderBy(o => o.sKategorieName).ToList();
            }
            catch (Exception E)
            {
                // The error is logged and swallowed, so callers cannot tell a failed call from a
                // property that has no room types.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, E.Message, E.StackTrace);
            }

            return list_Mappings;
        }

        /// <summary>
        /// Passes fixed "Expedia"/"Edit" arguments to Set_Schnellzugriff for the given hotel and
        /// user; errors are logged and not rethrown.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser)
        {
            Functions Functions_Temp = new Functions();

            try
            {
                Functions_Temp.Set_Schnellzugriff(sHotelId, "Expedia", "Edit", "", "", sUser, "Expedia", "Expedia");
            }
            catch (Exception E)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, E.Message, E.StackTrace);
            }
        }

        /// <summary>
        /// Unlike Get_Mappings, this method logs and then rethrows, so callers see database and
        /// helper failures.
        /// </summary>
        public Expedia Get_Expedia(string sHotelId, string sUser)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                // The three lists start empty rather than null, so the helper calls below receive
                // initialized collections.
                Expedia Expedia_Temp = new Expedia() { L_K = new List<Mapping>(), L_R = new List<Mapping>(), List_Verfuegbarkeiten = new List<Verfuegbarkeit>() };

                // The hotel id goes through Check_Eingaben before it is concatenated into the
                // query.
                string stringSQL = "select * from SCHNITTSTELLE_EXPEDIA where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "'";
                DataTable dataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase(stringSQL);

                if (dataTable_Temp.Rows.Count > 0)
                {
                    // Every row overwrites the same object, so if several rows share the hotel id,
                    // the last row returned wins.
                    for (int i = 0; i < dataTable_Temp.Rows.Count; i++)
                    {
                        // Check_NullValues is given a type tag per column. Booleans are converted
                        // via their string form, so "True"/"False" parse and anything else throws
                        // into the catch below.
                        Expedia_Temp.Id = (Guid)Functions_Temp.Check_NullValues(dataTable_Temp.Rows[i]["ID"], "GUID");
                        Expedia_Temp.sHotelId = Functions_Temp.Check_NullValues(dataTable_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        Expedia_Temp.bAktiv = Convert.ToBoolean(Functions_Temp.Check_NullValues(dataTable_Temp.Rows[i]["AKTIV"], "BOOL").ToString());
                        Expedia_Temp.sHotelIdExpedia = Functions_Temp.Check_NullValues(dataTable_Temp.Rows[i]["HOTELID_EXPEDIA"], "STRING").ToString();
                        // An integer that matches no EnumPreisartExpedia member is still cast, and
                        // the enum then holds the raw number.
                        Expedia_Temp.enumPreisart = (Expedia.EnumPreisartExpedia)Functions_Temp.Check_NullValues(dataTable_Temp.Rows[i]["PREISART"], "INT");
                        Expedia_Temp.bPreise = Convert.ToBoolean(Functions_Temp.Check_NullValues(dataTable_Temp.Rows[i]["PREISE"], "BOOL").ToString());
                        Expedia_Temp.bVerfuegbarkeiten = Convert.ToBoolean(Functions_Temp.Check_NullValues(dataTable_Temp.Rows[i]["VERFUEGBARKEITEN"], "BOOL").ToString());
                        Expedia_Temp.bMindestaufenthalt = Convert.ToBoolean(Functions_Temp.Check_NullValues(dataTable_Temp.Rows[i]["MINDESTAUFENTHALT"], "BOOL").ToString());
                        Expedia_Temp.bAbreise = Convert.ToBoolean(Functions_Temp.Check_NullValues(dataTable_Temp.Rows[i]["ABREISE"], "BOOL").ToString());
                        Expedia_Temp.bAnreise = Convert.ToBoolean(Functions_Temp.Check_NullValues(dataTable_Temp.Rows[i]["ANREISE"], "BOOL").ToString());
                        Expedia_Temp.bReservierungen = Convert.ToBoolean(Functions_Temp.Check_NullValues(dataTable_Temp.Rows[i]["RESERVIERUNGEN"], "BOOL").ToString());
                        Expedia_Temp.enumPreisartAufpreis = (EnumPreisart)Functions_Temp.Check_NullValues(dataTable_Temp.Rows[i]["PREISART_AUFPREIS"], "INT");
                        Expedia_Temp.dAufpreis = Convert.ToDouble(Functions_Temp.Check_NullValues(dataTable_Temp.Rows[i]["AUFPREIS"], "DOUBLE").ToString());
                    }
                }
                else
                {
                    // A hotel without a row gets a fresh Guid, is inactive, has every transfer
                    // flag on, uses Tagespreise and a Betrag AUFPREIS of 0. Nothing is saved here;
                    // the row appears only when InsertOrUpdateData inserts this object.
                    Expedia_Temp.Id = Guid.NewGuid();
                    Expedia_Temp.sHotelId = sHotelId;
                    Expedia_Temp.bAktiv = false;
                    Expedia_Temp.sHotelIdExpedia = "";
                    Expedia_Temp.enumPreisart = Expedia.EnumPreisartExpedia.Tagespreise;
                    Expedia_Temp.bPreise = true;
                    Expedia_Temp.bVerfuegbarkeiten = true;
                    Expedia_Temp.bMindestaufenthalt = true;
                    Expedia_Temp.bAbreise = true;
                    Expedia_Temp.bAnreise = true;
                    Expedia_Temp.bReservierungen = true;
                    Expedia_Temp.enumPreisartAufpreis = EnumPreisart.Betrag;
                    Expedia_Temp.dAufpreis = 0;
                }

                MappingFunctions MappingFunctions_Temp = new MappingFunctions();

                // Mappings are looked up by system "EXPEDIA" and this connection's Id, which for a
                // hotel without a row is the new Guid just created.
                List<Mapping> list_Mapping = MappingFunctions_Temp.Get_MappingListe(sHotelId, "EXPEDIA", Expedia_Temp.Id.ToString());

                // Each helper returns the object and the result is reassigned. The category
                // mapping runs first, then the category/board/rate mapping with DateTime.MinValue,
                // then Get_ZurueckgehalteneVerfuegbarkeiten.
                Expedia_Temp = Functions_Temp.Get_MappingKategorie(Expedia_Temp, list_Mapping, MappingFunctions_Temp, sHotelId, sUser, "EXPEDIA");
                Expedia_Temp = Functions_Temp.Get_MappingKategorieVerpflegungRaten(Expedia_Temp, list_Mapping, MappingFunctions_Temp, sHotelId, sUser, "EXPEDIA", DateTime.MinValue);
                Expedia_Temp = Functions_Temp.Get_ZurueckgehalteneVerfuegbarkeiten(Expedia_Temp, sHotelId, "EXPEDIA", Expedia_Temp.Id.ToString());

                return Expedia_Temp;
            }
            catch (Exception E)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, E.Message, E.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns true only when the row write, the mapping update and the availability save all
        /// succeed. A failing step sets bFehler and later steps still run. A null argument does
        /// nothing and returns true.
        /// </summary>
        public bool InsertOrUpdateData(Expedia Expedia_Temp, string sUser)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                bool bFehler = false;

                if (Expedia_Temp != null)
                {
                    MappingFunctions MappingFunctions_Temp = new MappingFunctions();

                    // Existence is checked by hotel id, but the update below targets the row whose
                    // ID equals the object's Id, so the object should carry the Id loaded by
                    // Get_Expedia.
                    DataTable dataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from SCHNITTSTELLE_EXPEDIA where HOTEL_ID='" + Functions_Temp.Check_Eingaben(Expedia_Temp.sHotelId, true, -1) + "'");

                    if (dataTable_Temp != null && dataTable_Temp.Rows.Count > 0)
                    {
                        try
                        {
                            // Booleans are written as "True"/"False" and enums as their integer
                            // values. The comma in AUFPREIS is replaced, so 12,5 under a German
                            // culture is stored as 12.5. DateTime.Now is formatted with the
                            // current culture.
                            string sStringSQL = "update SCHNITTSTELLE_EXPEDIA set " +
                                                "AKTIV='" + Expedia_Temp.bAktiv + "', " +
                                                "HOTELID_EXPEDIA='" + Functions_Temp.Check_Eingaben(Expedia_Temp.sHotelIdExpedia, true, -1).Trim() + "', " +
                                                "PREISART='" + ((int)Expedia_Temp.enumPreisart).ToString() + "', " +
                                                "PREISE='" + Expedia_Temp.bPreise + "', " +
                                                "VERFUEGBARKEITEN='" + Expedia_Temp.bVerfuegbarkeiten + "', " +
                                                "MINDESTAUFENTHALT='" + Expedia_Temp.bMindestaufenthalt + "', " +
                                                "ANREISE='" + Expedia_Temp.bAnreise + "', " +
                                                "ABREISE='" + Expedia_Temp.bAbreise + "', " +
                                                "RESERVIERUNGEN='" + Expedia_Temp.bReservierungen + "', " +
                                                "PREISART_AUFPREIS='" + ((int)Expedia_Temp.enumPreisartAufpreis).ToString() + "', " +
                                                "AUFPREIS='" + Expedia_Temp.dAufpreis.ToString().Replace(",", ".") + "', " +
                                                "GEAENDERT_VON='" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', " +
                                                "GEAENDERT_DATUM='" + DateTime.Now + "' " +
                                                "where ID='" + Expedia_Temp.Id + "'";

                            // A failure here is logged and flagged, and the audit entry below is
                            // still written.
                            SqlFunctions_Temp.Save_DataToDatabase(sStringSQL, false);
                        }
                        catch (Exception E)
                        {
                            Functions_Temp.Write_ProtokollFehler(Expedia_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, E.Message, E.StackTrace);
                            bFehler = true;
                        }

                        // The whole object is serialized with XmlSerializer into the data log as
                        // "BEARBEITEN", keyed by hotel and Id.
                        Functions_Temp.Write_ProtokollDaten(new XmlSerializer(typeof(Expedia)), Expedia_Temp, "BEARBEITEN", "Schnittstelle_Expedia", sUser, Expedia_Temp.sHotelId, Expedia_Temp.Id.ToString(), "");
                    }
                    else
                    {
                        try
                        {
                            // The object's own Id becomes the row ID, so a later Get_Expedia
                            // returns the same Id that the mappings were saved under.
                            string sStringSQL = "insert SCHNITTSTELLE_EXPEDIA (ID, HOTEL_ID, AKTIV, HOTELID_EXPEDIA, PREISART, PREISE, VERFUEGBARKEITEN, MINDESTAUFENTHALT, ANREISE, ABREISE, RESERVIERUNGEN, PREISART_AUFPREIS, AUFPREIS, GEAENDERT_VON, GEAENDERT_DATUM) values (" +
                                                "'" + Expedia_Temp.Id + "', " +
                                                "'" + Functions_Temp.Check_Eingaben(Expedia_Temp.sHotelId, true, -1) + "', " +
                                                "'" + Expedia_Temp.bAktiv + "', " +
                                                "'" + Functions_Temp.Check_Eingaben(Expedia_Temp.sHotelIdExpedia, true, -1).Trim() + "', " +
                                                "'" + ((int)Expedia_Temp.enumPreisart).ToString() + "', " +
                                                "'" + Expedia_Temp.bPreise + "', " +
                                                "'" + Expedia_Temp.bVerfuegbarkeiten + "', " +
                                                "'" + Expedia_Temp.bMindestaufenthalt + "', " +
                                                "'" + Expedia_Temp.bAnreise + "', " +
                                                "'" + Expedia_Temp.bAbreise + "', " +
                                                "'" + Expedia_Temp.bReservierungen + "', " +
                                                "'" + ((int)Expedia_Temp.enumPreisartAufpreis).ToString() + "', " +
                                                "'" + Expedia_Temp.dAufpreis.ToString().Replace(",", ".") + "', " +
                                                "'" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', " +
                                                "'" + DateTime.Now + "')";

                            SqlFunctions_Temp.Save_DataToDatabase(sStringSQL, false);
                        }
                        catch (Exception E)
                        {
                            Functions_Temp.Write_ProtokollFehler(Expedia_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, E.Message, E.StackTrace);
                            bFehler = true;
                        }

                        // The same audit entry as for updates, marked "ERSTELLEN", is written even
                        // if the insert failed.
                        Functions_Temp.Write_ProtokollDaten(new XmlSerializer(typeof(Expedia)), Expedia_Temp, "ERSTELLEN", "Schnittstelle_Expedia", sUser, Expedia_Temp.sHotelId, Expedia_Temp.Id.ToString(), "");
                    }

                    // Mappings are saved even when the settings row could not be written; only the
                    // return value reflects that.
                    if (!MappingFunctions_Temp.Update_Mapping(Expedia_Temp, "EXPEDIA", sUser))
                    {
                        bFehler = true;
                    }

                    // Availability data is saved under the same system name and Id used by
                    // Get_ZurueckgehalteneVerfuegbarkeiten when loading.
                    if (!Functions_Temp.Save_ZurueckgehalteneVerfuegbarkeiten(Expedia_Temp, Expedia_Temp.sHotelId, "EXPEDIA", sUser, Expedia_Temp.Id.ToString()))
                    {
                        bFehler = true;
                    }
                }

                if (bFehler)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception E)
            {
                // Reached for failures outside the inner try blocks, such as the existence query,
                // the audit log or the helpers; these are logged and reported as false.
                Functions_Temp.Write_ProtokollFehler(Expedia_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, E.Message, E.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Does nothing for a null hotel id. Otherwise it checks for an existing
        /// VOLLMELDUNG/EXPEDIA job for the hotel and inserts one only if none is found, so repeated
        /// calls leave one such row. Errors are logged and rethrown.
        /// </summary>
        public void Add_Vollmeldung(string sHotelId)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                if (sHotelId != null)
                {
                    DataTable dataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from JOBS where ART='VOLLMELDUNG' and SYSTEM='EXPEDIA' and HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "'");

                    // A null result is treated like an empty one, so a job is inserted.
                    if (dataTable_Temp == null || dataTable_Temp.Rows.Count == 0)
                    {
                        string sStringSQL_Temp = "insert JOBS (ART, SYSTEM, HOTEL_ID) values ('VOLLMELDUNG', 'EXPEDIA', '" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "')";
                        SqlFunctions_Temp.Save_DataToDatabase(sStringSQL_Temp, false);
                    }
                }
            }
            catch (Exception E)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, E.Message, E.StackTrace);
                throw;
            }
        }
    }
}
