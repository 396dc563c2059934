/*
 * Reads, creates, updates and deletes channel-manager interface settings stored in
 * SCHNITTSTELLE_LANLAVIK, where every row this code writes or reads has TYP 'E'. It also fetches
 * the remote inventory of rooms, rates, packages and add-ons as XML over HTTP. Get_Lanlavik is the
 * main read path: it loads one hotel/account row, then fills the category, extra-service, package,
 * withheld-availability and rate mappings, the last through Get_MappingRaten, which calls
 * Get_Mappings and stores new mapping rows for unknown rates. Update_Lanlavik saves the row,
 * mappings and withheld availabilities together, while Insert_Lanlavik writes only the row. Each
 * method builds its own helper objects, so no state carries over between calls.
 */
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager
{
    /// <summary>
    /// Stateless service class: every public method creates its own Functions/SqlFunctions helpers,
    /// so instances can be created freely and calls need no particular order, except that
    /// Get_Lanlavik must run before Update_Lanlavik if existing mappings are to be kept.
    /// </summary>
    public class Dirs21Functions
    {
        /// <summary>
        /// Asks the remote inventory endpoint for the account sHotelIdLanlavik and sorts the answer
        /// into four lists: rooms become categories, rates flagged as packages become arrangements,
        /// other rates stay rates, and add-ons become services. sHotelId is used only for logging.
        /// Never returns null. On any failure it returns whatever was collected so far, usually
        /// empty lists.
        /// </summary>
        public Dirs21Mappings Get_Mappings(string sHotelId, string sHotelIdLanlavik)
        {
            Functions Functions = new Functions();

            Dirs21Mappings Dirs21Mappings = new Dirs21Mappings();

            try
            {
                // The request carries the current local time and the remote account id, not the
                // local hotel id.
                Dirs21MappingsRequest Dirs21MappingsRequest = new Dirs21MappingsRequest
                {
                    DateTime = DateTime.Now,
                    HotelId = sHotelIdLanlavik
                };

                // Registers the standard xsd/xsi prefixes so the serialized request declares them
                // under those names.
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("xsd", "http://www.w3.org/2001/XMLSchema");
                ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");

                XmlSerializer xmlSerializer = new XmlSerializer(typeof(Dirs21MappingsRequest));
                // Serializes the request object to an XML string with UTF-8 declared as its
                // encoding.
                string sDirs21MappingsRequest = Functions.Get_ResponseXml(xmlSerializer, Dirs21MappingsRequest, ns, "UTF-8");

                // Provider credentials travel as HTTP header values taken from the shared Common
                // settings, not inside the XML body.
                NameValueCollection HeaderVariablen = new NameValueCollection
                {
                    { "provider_name", Common.sSystemDirs21Benutzername },
                    { "provider_password", Common.sSystemDirs21Passwort }
                };
                // Posts the XML as text/xml. The empty strings, false flags and null are left at
                // those values for this call.
                string sDirs21MappingsResponse = Functions.Send_Request("https://v3.pms.lanlavik.de/api/default/inventory", sDirs21MappingsRequest, "", "", "text/xml", false, HeaderVariablen, "POST", "", null, false, "");

                // Request and response are both written to the webservice log before the response
                // is checked, so failed or error responses are recorded as well.
                Functions.Write_ProtokollWebservice("Connect", sDirs21MappingsRequest, "InventoryRequest", "https://v3.pms.lanlavik.de/api/default/inventory Request", sHotelId, "Lanlavik", null, null);
                Functions.Write_ProtokollWebservice("Connect", sDirs21MappingsResponse, "InventoryRequest", "https://v3.pms.lanlavik.de/api/default/inventory Response", sHotelId, "Lanlavik", null, null);

                // An empty response, or any response containing "error" in any letter case, skips
                // parsing entirely. The method then returns four empty lists rather than throwing.
                if (!string.IsNullOrWhiteSpace(sDirs21MappingsResponse) && !sDirs21MappingsResponse.ToUpper().Contains("ERROR"))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(Dirs21MappingsResponse));
                    StringReader stringReader = new StringReader(sDirs21MappingsResponse);
                    // Malformed XML makes Deserialize throw. The catch below logs it, and the
                    // method returns the still-empty result.
                    Dirs21MappingsResponse Dirs21MappingsResponse = (Dirs21MappingsResponse)serializer.Deserialize(stringReader);
                    if (Dirs21MappingsResponse != null)
                    {
                        if (Dirs21MappingsResponse.List_Room != null)
                        {
                            // Each room's numeric Id is turned into its string form for sMapping,
                            // which is the key later matched against stored mappings (for example
                            // Id 4711 becomes "4711").
                            for (int i = 0; i < Dirs21MappingsResponse.List_Room.Count; i++)
                            {
                                Dirs21MappingsElement Dirs21MappingsElement = new Dirs21MappingsElement
                                {
                                    sMapping = Dirs21MappingsResponse.List_Room[i].Id.ToString()
                                };
                                // A null remote name leaves sName at the element's default instead
                                // of overwriting it.
                                if (Dirs21MappingsResponse.List_Room[i].Name != null)
                                    Dirs21MappingsElement.sName = Dirs21MappingsResponse.List_Room[i].Name;
                                Dirs21Mappings.List_Kategorien.Add(Dirs21MappingsElement);
                            }
                        }

                        if (Dirs21MappingsResponse.List_Rates != null)
                        {
                            for (int i = 0; i < Dirs21MappingsResponse.List_Rates.Count; i++)
                            {
                                Dirs21MappingsElement Dirs21MappingsElement = new Dirs21MappingsElement
                                {
                                    sMapping = Dirs21MappingsResponse.List_Rates[i].Id.ToString()
                                };
                                if (Dirs21MappingsResponse.List_Rates[i].Name != null)
                                    Dirs21MappingsElement.sName = Dirs21MappingsResponse.List_Rates[i].Name;
                                // The IsPackage flag decides the target list: a rate with
                                // IsPackage true goes only to List_Arrangement and never to
                                // List_Raten, so Get_MappingRaten does not see packages.
                                if (Dirs21MappingsResponse.List_Rates[i].IsPackage)
                                    Dirs21Mappings.List_Arrangement.Add(Dirs21MappingsElement);
                                else
                                    Dirs21Mappings.List_Raten.Add(Dirs21MappingsElement);
                            }
                        }

                        // Add-ons fill List_Leistungen with the same Id/Name handling as rooms.
                        if (Dirs21MappingsResponse.List_AddOn != null)
                        {
                            for (int i = 0; i < Dirs21MappingsResponse.List_AddOn.Count; i++)
                            {
                                Dirs21MappingsElement Dirs21MappingsElement = new Dirs21MappingsElement
                                {
                                    sMapping = Dirs21MappingsResponse.List_AddOn[i].Id.ToString()
                                };
                                if (Dirs21MappingsResponse.List_AddOn[i].Name != null)
                                    Dirs21MappingsElement.sName = Dirs21MappingsResponse.List_AddOn[i].Name;
                                Dirs21Mappings.List_Leistungen.Add(Dirs21MappingsElement);
                            }
                        }
                    }
                }

                // Every list is sorted by name, ascending. OrderBy is stable, so entries with
                // equal names keep the order of the response. Sorting runs even when parsing was
                // skipped, leaving the empty lists unchanged.
                Dirs21Mappings.List_Kategorien = Dirs21Mappings.List_Kategorien.OrderBy(o => o.sName).ToList();
                Dirs21Mappings.List_Raten = Dirs21Mappings.List_Raten.OrderBy(o => o.sName).ToList();
                Dirs21Mappings.List_Arrangement = Dirs21Mappings.List_Arrangement.OrderBy(o => o.sName).ToList();
                Dirs21Mappings.List_Leistungen = Dirs21Mappings.List_Leistungen.OrderBy(o => o.sName).ToList();
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so callers cannot tell a failed call from
                // an account with no inventory.
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            return Dirs21Mappings;
        }

        /// <summary>
        /// Records a quick-access entry for editing this interface, keyed by the given account id.
        /// The key strings passed along are fixed. Errors are logged and not rethrown.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser, string sAccountId)
        {
            Functions Functions = new Functions();

            try
            {
                Functions.Set_Schnellzugriff(sHotelId, "Dirs21E", "Edit", sAccountId, "", sUser, "Lanlavik", "Lanlavik");
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Lists all TYP 'E' interface rows of one hotel, ordered by the remote account id. Only
        /// ID, HOTEL_ID and HOTELID_LANLAVIK are filled in each returned object. Unlike
        /// Get_Mappings, errors are logged and then rethrown.
        /// </summary>
        public List<Lanlavik> Get_Dirs21Liste(string sHotelId)
        {
            Functions Functions = new Functions();

            SqlFunctions SqlFunctions = new SqlFunctions();

            try
            {
                List<Lanlavik> Dirs21Liste = new List<Lanlavik>();

                DataTable dt = SqlFunctions.Get_DataFromDatabase(
                    "select * " +
                    "   from SCHNITTSTELLE_LANLAVIK " +
                    "   where TYP='E' and HOTEL_ID='" + Functions.Check_Eingaben(sHotelId, true, -1) + "' " +
                    "   order by HOTELID_LANLAVIK"
                    );

                // One object per row. A hotel with no rows yields an empty list, not null.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    Dirs21Liste.Add(new Lanlavik()
                    {
                        Id = (Guid)Functions.Check_NullValues(dt.Rows[i]["ID"], "GUID"),
                        sHotelId = Functions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                        sHotelIdLanlavik = Functions.Check_NullValues(dt.Rows[i]["HOTELID_LANLAVIK"], "STRING").ToString()
                    });
                }

                return Dirs21Liste;
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Builds the full settings object for one hotel and remote account. If a stored row
        /// exists, it loads the flags and surcharge and then all mapping lists. If none exists, it
        /// returns unsaved defaults with a fresh Id. Reading can write to the database, because
        /// Get_MappingRaten inserts mapping rows for rates not seen before. Errors are logged and
        /// rethrown.
        /// </summary>
        public Lanlavik Get_Lanlavik(string sHotelId, string sUser, string sAccountId)
        {
            Functions Functions = new Functions();

            SqlFunctions SqlFunctions = new SqlFunctions();

            HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions = new HpVpZuschlagDatenFunctions();

            try
            {
                // All mapping and availability lists start empty but non-null, so the mapping
                // helpers and callers can add to them without null checks, even on the default
                // path.
                Lanlavik Lanlavik_Temp = new Lanlavik()
                {
                    L_K = new List<Mapping>(),
                    L_R = new List<Mapping>(),
                    L_E = new List<Mapping>(),
                    L_A = new List<Mapping>(),
                    List_Verfuegbarkeiten = new List<Verfuegbarkeit>(),
                    List_Verpflegung = new List<HpVpZuschlagDaten>()
                    {
                        new HpVpZuschlagDaten() {Id = Guid.Empty, sBezDe = ""}
                    }
                };
                // The entry with Guid.Empty and an empty label always stays first. The hotel's
                // board surcharges from HpVpZuschlagDatenFunctions follow in the order that call
                // returns them.
                Lanlavik_Temp.List_Verpflegung.AddRange(HpVpZuschlagDatenFunctions.Get_HpVpZuschlaege(sHotelId));

                string sSQL =
                    "select * " +
                    "   from SCHNITTSTELLE_LANLAVIK " +
                    "   where TYP='E' and HOTEL_ID='" + Functions.Check_Eingaben(sHotelId, true, -1) + "' and HOTELID_LANLAVIK='" + Functions.Check_Eingaben(sAccountId, true, -1) + "'";
                DataTable dt = SqlFunctions.Get_DataFromDatabase(sSQL);
                if (dt.Rows.Count > 0)
                {
                    // If several rows match the hotel and account, each pass overwrites the same
                    // fields, so the last row returned wins.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        Lanlavik_Temp.Id = (Guid)Functions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        Lanlavik_Temp.sHotelId = Functions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Check_NullValues with "BOOL" is turned into text and parsed again, so
                        // its result must render as "True" or "False" for Convert.ToBoolean to
                        // succeed.
                        Lanlavik_Temp.bAktiv = Convert.ToBoolean(Functions.Check_NullValues(dt.Rows[i]["AKTIV"], "BOOL").ToString());
                        Lanlavik_Temp.sHotelIdLanlavik = Functions.Check_NullValues(dt.Rows[i]["HOTELID_LANLAVIK"], "STRING").ToString();
                        Lanlavik_Temp.sRateCodeStandard = Functions.Check_NullValues(dt.Rows[i]["RATECODE_STANDARD"], "STRING").ToString();
                        Lanlavik_Temp.bPreise = Convert.ToBoolean(Functions.Check_NullValues(dt.Rows[i]["PREISE"], "BOOL").ToString());
                        Lanlavik_Temp.bKinderpreise = Convert.ToBoolean(Functions.Check_NullValues(dt.Rows[i]["KINDERPREISE"], "BOOL").ToString());
                        Lanlavik_Temp.bVerfuegbarkeiten = Convert.ToBoolean(Functions.Check_NullValues(dt.Rows[i]["VERFUEGBARKEITEN"], "BOOL").ToString());
                        Lanlavik_Temp.bMindestaufenthalt = Convert.ToBoolean(Functions.Check_NullValues(dt.Rows[i]["MINDESTAUFENTHALT"], "BOOL").ToString());
                        Lanlavik_Temp.bAbreise = Convert.ToBoolean(Functions.Check_NullValues(dt.Rows[i]["ABREISE"], "BOOL").ToString());
                        Lanlavik_Temp.bAnreise = Convert.ToBoolean(Functions.Check_NullValues(dt.Rows[i]["ANREISE"], "BOOL").ToString());
                        Lanlavik_Temp.bReservierungen = Convert.ToBoolean(Functions.Check_NullValues(dt.Rows[i]["RESERVIERUNGEN"], "BOOL").ToString());
                        Lanlavik_Temp.bArrangement = Convert.ToBoolean(Functions.Check_NullValues(dt.Rows[i]["ARRANGEMENTS"], "BOOL").ToString());
                        // The stored integer is cast straight to EnumPreisart. An integer with no
                        // matching member still casts without error.
                        Lanlavik_Temp.enumPreisart = (EnumPreisart)Functions.Check_NullValues(dt.Rows[i]["PREISART_AUFPREIS"], "INT");
                        Lanlavik_Temp.dAufpreis = Convert.ToDouble(Functions.Check_NullValues(dt.Rows[i]["AUFPREIS"], "DOUBLE").ToString());
                    }

                    // The order matters: Lanlavik_Temp.Id must already hold the stored row id,
                    // because the mapping list and the withheld availabilities are looked up by
                    // it. The mapping list is read once and shared by the helpers. Each helper
                    // returns the object, and the result is reassigned here.
                    MappingFunctions MappingFunctions = new MappingFunctions();
                    List<Mapping> List_Mapping = MappingFunctions.Get_MappingListe(sHotelId, "LANLAVIK", Lanlavik_Temp.Id.ToString());
                    Lanlavik_Temp = Functions.Get_MappingKategorie(Lanlavik_Temp, List_Mapping, MappingFunctions, sHotelId, sUser, "LANLAVIK");
                    Lanlavik_Temp = Functions.Get_MappingExtraleistung(Lanlavik_Temp, List_Mapping, MappingFunctions, sHotelId, sUser, "LANLAVIK");
                    Lanlavik_Temp = Functions.Get_MappingArrangement(Lanlavik_Temp, List_Mapping, MappingFunctions, sHotelId, sUser, "LANLAVIK");
                    Lanlavik_Temp = Functions.Get_ZurueckgehalteneVerfuegbarkeiten(Lanlavik_Temp, sHotelId, "LANLAVIK", Lanlavik_Temp.Id.ToString());
                    // Rates come last and are the only mappings built from a live remote call.
                    // sAccountId serves as the remote account id.
                    Lanlavik_Temp = Get_MappingRaten(sHotelId, sAccountId, List_Mapping, Lanlavik_Temp, sUser);
                }
                else
                {
                    // Defaults for a new interface: inactive, every transfer flag on, amount-based
                    // surcharge of 0. Nothing is saved here. The new Id is the one Insert_Lanlavik
                    // will write. The mapping lists stay empty on this path.
                    Lanlavik_Temp.Id = Guid.NewGuid();
                    Lanlavik_Temp.sHotelId = sHotelId;
                    Lanlavik_Temp.bAktiv = false;
                    Lanlavik_Temp.sHotelIdLanlavik = "";
                    Lanlavik_Temp.sRateCodeStandard = "";
                    Lanlavik_Temp.bPreise = true;
                    Lanlavik_Temp.bKinderpreise = true;
                    Lanlavik_Temp.bVerfuegbarkeiten = true;
                    Lanlavik_Temp.bMindestaufenthalt = true;
                    Lanlavik_Temp.bAbreise = true;
                    Lanlavik_Temp.bAnreise = true;
                    Lanlavik_Temp.bReservierungen = true;
                    Lanlavik_Temp.bArrangement = true;
                    Lanlavik_Temp.enumPreisart = EnumPreisart.Betrag;
                    Lanlavik_Temp.dAufpreis = 0;
                }

                return Lanlavik_Temp;
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Joins the remote rate list with the stored mappings. Each remote rate yields one entry
        /// in L_R, reusing the stored mapping when there is one and otherwise creating and
        /// immediately inserting a new mapping. Errors are logged and swallowed, so L_R may be
        /// partly filled when the object is returned.
        /// </summary>
        private Lanlavik Get_MappingRaten(string sHotelId, string sAccountId, List<Mapping> List_Mapping, Lanlavik Lanlavik_Temp, string sUser)
        {
            Functions Functions = new Functions();

            MappingFunctions MappingFunctions = new MappingFunctions();

            try
            {
                // A failed or error remote call gives empty lists, so L_R then receives no rates.
                // Stored rate mappings are neither loaded nor removed in that case.
                Dirs21Mappings Dirs21Mappings = Get_Mappings(sHotelId, sAccountId);
                if (Dirs21Mappings != null)
                {
                    if (Dirs21Mappings.List_Raten != null)
                    {
                        for (int i = 0; i < Dirs21Mappings.List_Raten.Count; i++)
                        {
                            Mapping Mapping_Temp = new Mapping()
                            {
                                sMapSys = Dirs21Mappings.List_Raten[i].sMapping,
                                sBez = Dirs21Mappings.List_Raten[i].sName,
                                sHotelId = sHotelId
                            };

                            // A stored entry counts as a plain rate mapping only when its sMapSys
                            // equals the remote rate key and every other link id is empty,
                            // including a blank ZId. Entries that also link a category, service,
                            // package or other object are ignored here. If duplicates match,
                            // FirstOrDefault takes the first in list order.
                            Mapping Mapping_Liste = List_Mapping.FirstOrDefault(o => o.sMapSys == Dirs21Mappings.List_Raten[i].sMapping &&
                                                                                  o.VId == Guid.Empty &&
                                                                                  o.HdId == Guid.Empty &&
                                                                                  o.FId == Guid.Empty &&
                                                                                  o.BId == Guid.Empty &&
                                                                                  o.KzId == Guid.Empty &&
                                                                                  o.KId == Guid.Empty &&
                                                                                  o.EId == Guid.Empty &&
                                                                                  o.AId == Guid.Empty &&
                                                                                  string.IsNullOrWhiteSpace(o.ZId)
                                                                            );
                            // The stored Id, RId and send-prices flag are reused. The name always
                            // comes from the remote side, so renaming a rate remotely shows up
                            // without a write.
                            if (Mapping_Liste != null)
                            {
                                Mapping_Temp.Id = Mapping_Liste.Id;
                                Mapping_Temp.RId = Mapping_Liste.RId;
                                Mapping_Temp.bPreiseSenden = Mapping_Liste.bPreiseSenden;
                            }
                            else
                            {
                                // An unknown rate is stored at once with a new id, no RId set, and
                                // price sending on, tied to this interface's Id under the system
                                // key "LANLAVIK".
                                Guid IdTemp = Guid.NewGuid();
                                Mapping_Temp.Id = IdTemp;
                                Mapping_Temp.bPreiseSenden = true;
                                MappingFunctions.Insert_Mapping(Mapping_Temp, sUser, Lanlavik_Temp.Id.ToString(), "LANLAVIK");
                            }

                            // Both reused and newly inserted mappings are added in the sorted
                            // order of the remote rate names.
                            Lanlavik_Temp.L_R.Add(Mapping_Temp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            return Lanlavik_Temp;
        }

        /// <summary>
        /// Writes a new TYP 'E' row from the settings object and records an audit entry with action
        /// ERSTELLEN. Mapping lists and withheld availabilities are not saved here. Returns false
        /// if the insert failed. A null argument writes nothing and returns true.
        /// </summary>
        public bool Insert_Lanlavik(Lanlavik Lanlavik_Temp, string sUser)
        {
            Functions Functions = new Functions();

            SqlFunctions SqlFunctions = new SqlFunctions();

            try
            {
                bool bFehler = false;
                if (Lanlavik_Temp != null)
                {
                    MappingFunctions MappingFunctions = new MappingFunctions();

                    try
                    {
                        // Booleans concatenated into the statement render as True/False. The enum
                        // is stored as its integer. The hotel id, account id, rate code and user
                        // pass through Check_Eingaben, and the account id and rate code are
                        // trimmed.
                        string sSQL = "insert SCHNITTSTELLE_LANLAVIK " +
                            "   (ID, " +
                            "   HOTEL_ID, " +
                            "   AKTIV, " +
                            "   HOTELID_LANLAVIK, " +
                            "   TYP, " +
                            "   PREISE, " +
                            "   VERFUEGBARKEITEN, " +
                            "   MINDESTAUFENTHALT, " +
                            "   ANREISE, " +
                            "   ABREISE, " +
                            "   RESERVIERUNGEN, " +
                            "   PREISART_AUFPREIS, " +
                            "   AUFPREIS, " +
                            "   RATECODE_STANDARD, " +
                            "   ARRANGEMENTS, " +
                            "   KINDERPREISE, " +
                            "   GEAENDERT_VON, " +
                            "   GEAENDERT_DATUM) values (" +
                            "   '" + Lanlavik_Temp.Id + "', " +
                            "   '" + Functions.Check_Eingaben(Lanlavik_Temp.sHotelId, true, -1) + "', " +
                            "   '" + Lanlavik_Temp.bAktiv + "', " +
                            "   '" + Functions.Check_Eingaben(Lanlavik_Temp.sHotelIdLanlavik, true, -1).Trim() + "', " +
                            "   'E', " +
                            "   '" + Lanlavik_Temp.bPreise + "', " +
                            "   '" + Lanlavik_Temp.bVerfuegbarkeiten + "', " +
                            "   '" + Lanlavik_Temp.bMindestaufenthalt + "', " +
                            "   '" + Lanlavik_Temp.bAnreise + "', " +
                            "   '" + Lanlavik_Temp.bAbreise + "', " +
                            "   '" + Lanlavik_Temp.bReservierungen + "', " +
                            "   '" + (int)Lanlavik_Temp.enumPreisart + "', " +
                            "   '" + Lanlavik_Temp.dAufpreis.ToString().Replace(",", ".") + "', " +
                            "   '" + Functions.Check_Eingaben(Lanlavik_Temp.sRateCodeStandard, true, -1).Trim() + "', " +
                            "   '" + Lanlavik_Temp.bArrangement + "', " +
                            "   '" + Lanlavik_Temp.bKinderpreise + "', " +
                            "   '" + Functions.Check_Eingaben(sUser, true, -1) + "', " +
                            "   '" + DateTime.Now + "')";
                        // The statement runs on its own. Any exception from it is handled by the
                        // inner catch, so the audit entry below is still written.
                        SqlFunctions.Save_DataToDatabase(sSQL, false);
                    }
                    catch (Exception ex)
                    {
                        Functions.Write_ProtokollFehler(Lanlavik_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        // The flag only turns the return value into false. Processing continues.
                        bFehler = true;
                    }

                    // The audit record is written whether or not the insert succeeded.
                    Functions.Write_ProtokollDaten(new XmlSerializer(typeof(Lanlavik)), Lanlavik_Temp, "ERSTELLEN", "Schnittstelle_Lanlavik", sUser, Lanlavik_Temp.sHotelId, Lanlavik_Temp.Id.ToString(), "");
                }

                // Returns true unless the insert failed, including when Lanlavik_Temp was null and
                // nothing was written.
                if (!bFehler)
                    return true;
                else
                    return false;

            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(Lanlavik_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Saves an existing interface in three independent steps: the settings row (found by ID),
        /// the mapping lists, and the withheld availabilities. Each step runs even if an earlier
        /// one failed. Any failure makes the result false. An audit entry BEARBEITEN is written in
        /// all cases when the object is non-null.
        /// </summary>
        public bool Update_Lanlavik(Lanlavik Lanlavik_Temp, string sUser)
        {
            Functions Functions = new Functions();

            SqlFunctions SqlFunctions = new SqlFunctions();

            try
            {
                bool bFehler = false;
                if (Lanlavik_Temp != null)
                {
                    MappingFunctions MappingFunctions = new MappingFunctions();

                    try
                    {
                        // The update is keyed by ID alone. HOTEL_ID and TYP are never changed. The
                        // surcharge uses the same comma-to-point conversion as the insert, so 2,5
                        // rendered under a comma-decimal culture is stored as 2.5.
                        string sSQL = "update SCHNITTSTELLE_LANLAVIK set AKTIV='" + Lanlavik_Temp.bAktiv + "', " +
                            "   HOTELID_LANLAVIK='" + Functions.Check_Eingaben(Lanlavik_Temp.sHotelIdLanlavik, true, -1).Trim() + "', " +
                            "   RATECODE_STANDARD='" + Functions.Check_Eingaben(Lanlavik_Temp.sRateCodeStandard, true, -1).Trim() + "', " +
                            "   PREISE='" + Lanlavik_Temp.bPreise + "', " +
                            "   KINDERPREISE='" + Lanlavik_Temp.bKinderpreise + "', " +
                            "   VERFUEGBARKEITEN='" + Lanlavik_Temp.bVerfuegbarkeiten + "', " +
                            "   MINDESTAUFENTHALT='" + Lanlavik_Temp.bMindestaufenthalt + "', " +
                            "   ANREISE='" + Lanlavik_Temp.bAnreise + "', " +
                            "   ABREISE='" + Lanlavik_Temp.bAbreise + "', " +
                            "   RESERVIERUNGEN='" + Lanlavik_Temp.bReservierungen + "', " +
                            "   ARRANGEMENTS='" + Lanlavik_Temp.bArrangement + "', " +
                            "   PREISART_AUFPREIS='" + (int)Lanlavik_Temp.enumPreisart + "', " +
                            "   AUFPREIS='" + Lanlavik_Temp.dAufpreis.ToString().Replace(",", ".") + "', " +
                            "   GEAENDERT_VON='" + Functions.Check_Eingaben(sUser, true, -1) + "', " +
                            "   GEAENDERT_DATUM='" + DateTime.Now + "' " +
                            "   where ID='" + Lanlavik_Temp.Id + "'";
                        SqlFunctions.Save_DataToDatabase(sSQL, false);
                    }
                    catch (Exception ex)
                    {
                        Functions.Write_ProtokollFehler(Lanlavik_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bFehler = true;
                    }

                    // Mappings are saved from the object's lists under the system key "LANLAVIK".
                    // A false return here only flags the result.
                    if (!MappingFunctions.Update_Mapping(Lanlavik_Temp, "LANLAVIK", sUser))
                        bFehler = true;
                    // The withheld availabilities are saved with the interface Id as key, after
                    // the mappings.
                    if (!Functions.Save_ZurueckgehalteneVerfuegbarkeiten(Lanlavik_Temp, Lanlavik_Temp.sHotelId, "LANLAVIK", sUser, Lanlavik_Temp.Id.ToString()))
                        bFehler = true;

                    Functions.Write_ProtokollDaten(new XmlSerializer(typeof(Lanlavik)), Lanlavik_Temp, "BEARBEITEN", "Schnittstelle_Lanlavik", sUser, Lanlavik_Temp.sHotelId, Lanlavik_Temp.Id.ToString(), "");
                }

                if (!bFehler)
                    return true;
                else
                    return false;

            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(Lanlavik_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Deletes by hotel id and remote account id, not by ID, so every row of that hotel with
        /// that account id is removed, whatever its TYP. Mapping rows are not deleted here. Null
        /// fields are treated as empty strings. Returns true even when no row matched, and true for
        /// a null argument.
        /// </summary>
        public bool Delete_Lanlavik(Lanlavik Lanlavik_Temp, string sUser)
        {
            Functions Functions = new Functions();

            SqlFunctions SqlFunctions = new SqlFunctions();

            try
            {
                if (Lanlavik_Temp != null)
                {
                    SqlFunctions.Save_DataToDatabase("delete from SCHNITTSTELLE_LANLAVIK where HOTEL_ID='" + Functions.Check_Eingaben(Lanlavik_Temp.sHotelId ?? "", true, -1) + "' and HOTELID_LANLAVIK='" + Functions.Check_Eingaben(Lanlavik_Temp.sHotelIdLanlavik ?? "", true, -1) + "'", false);

                    // The audit entry uses the remote account id as its key, whereas insert and
                    // update use the row Id.
                    Functions.Write_ProtokollDaten(new XmlSerializer(typeof(Lanlavik)), Lanlavik_Temp, "LOESCHEN", "Schnittstelle_Lanlavik", sUser, Lanlavik_Temp.sHotelId, Lanlavik_Temp.sHotelIdLanlavik, "");
                }

                return true;
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(Lanlavik_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Queues a full-report job for the hotel in the JOBS table with system key "LANLAVIK",
        /// unless such a job already exists for that hotel. A null hotel id does nothing. Errors
        /// are logged and rethrown.
        /// </summary>
        public void Add_Vollmeldung(string sHotelId)
        {
            Functions Functions = new Functions();

            SqlFunctions SqlFunctions = new SqlFunctions();

            try
            {
                if (sHotelId != null)
                {
                    DataTable dt = SqlFunctions.Get_DataFromDatabase("select * from JOBS where ART='VOLLMELDUNG' and SYSTEM='LANLAVIK' and HOTEL_ID='" + Functions.Check_Eingaben(sHotelId, true, -1) + "'");
                    // A null table is treated like no match, so in that case a job is inserted as
                    // well.
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        string sSQL = "insert JOBS (ART, SYSTEM, HOTEL_ID) values ('VOLLMELDUNG', 'LANLAVIK', '" + Functions.Check_Eingaben(sHotelId, true, -1) + "')";
                        SqlFunctions.Save_DataToDatabase(sSQL, false);
                    }
                }
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
