/*
 * Manages each hotel's TOMAS channel-manager settings in table SCHNITTSTELLE_TOMAS and fetches the
 * mapping codes offered by the remote hub. Get_Tomas reads one settings row and then attaches
 * category, board-supplement and extra-service mappings and held-back availabilities. If no row
 * exists, it builds defaults with a new Guid instead. Get_Mappings calls Get_Tomas first and uses
 * the stored credentials to send an OTA-style XML request, then sorts the reply into room
 * categories, services and four fixed meal plans. Insert_Tomas, Update_Tomas and Delete_Tomas
 * change the settings row and write an audit record. Add_Vollmeldung queues at most one full-sync
 * job per hotel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.IO;
using System.Web;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.Database;
using IxneDex.Translation.Admin;
using Newtonsoft.Json;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager
{
    /// <summary>
    /// Holds no fields, so every method builds its own Functions and SqlFunctions helpers and
    /// instances can be created per call.
    /// </summary>
    public class TomasFunctions
    {
        public TomasFunctions()
        {
        }

        /// <summary>
        /// Always returns an object; when there is no usable reply or any step throws, the three
        /// lists stay empty. Errors are logged and swallowed, so callers cannot tell a failure from
        /// an empty result. sHotelIdTomas is passed to Get_Tomas as its account id.
        /// </summary>
        public TomasMappings Get_Mappings(string sHotelId, string sHotelIdTomas, string sUser)
        {
            Functions objFunctions = new Functions();
            TomasMappings objTomasMappings = new TomasMappings();
            try
            {
                // Schnittstellendaten holen (muss hier eigentlich nur vorhanden sein)
                Tomas objTomas = Get_Tomas(sHotelId, sUser, sHotelIdTomas);
                // Get_Tomas returns defaults rather than null when no row matches, so this branch
                // also runs with unset credentials; a missing password is handled by the masking
                // check below.
                if (objTomas != null)
                {
                    // Terminal, user, hotel id and password come from the stored settings, while
                    // AgentDutyCode is the system-wide TOMAS user name from Common.
                    TomasMappingsRequest objRequest = new TomasMappingsRequest
                    {
                        Target = "Production",
                        Version = "1.007",
                        POS = new POS
                        {
                            Source = new Source
                            {
                                AgentDutyCode = Common.sSystemTomasBenutzername,
                                TerminalID = objTomas.sTerminalId,
                                ERSP_UserID = objTomas.sBenutzer,

                                RequestorID = new RequestorID
                                {
                                    ID = objTomas.sHotelIdTomas,
                                    MessagePassword = objTomas.sPasswort
                                }
                            }
                        }
                    };

                    // Default Namespace entfernen
                    System.Xml.Serialization.XmlSerializerNamespaces objNameSpace = 
                        new System.Xml.Serialization.XmlSerializerNamespaces();

                    // Registering only this namespace under the empty prefix stops the serializer
                    // from adding its own xsi and xsd declarations, so elements are written
                    // unprefixed.
                    objNameSpace.Add(string.Empty, "http://www.opentravel.org/OTA/2003/05");

                    XmlSerializer objSerializer = new XmlSerializer(typeof(TomasMappingsRequest), "http://www.opentravel.org/OTA/2003/05");
                    // Serialized with UTF-8 encoding; this full text is also what gets logged.
                    String sRequest = objFunctions.Get_ResponseXml(objSerializer, objRequest, objNameSpace, "UTF-8");

                    // The first 39 characters of the serialized text are cut off before posting. A
                    // string shorter than that throws into the outer catch, which gives empty
                    // mappings. The call authenticates with the system-wide bearer token and posts
                    // as text/xml.
                    string sResponse = objFunctions.Send_Request("https://tconnect.tomas-travel.com/hub/data", sRequest.Substring(39),
                        Common.sSystemTomasBearerToken,
                        "", "text/xml", false,
                        null, "POST", "", null, false, "");

                    // string.Replace throws on an empty search value, so the password is masked
                    // only when one is set.
                    string sRequestProtokoll = string.IsNullOrEmpty(objTomas.sPasswort)
                        ? sRequest
                        : sRequest.Replace(objTomas.sPasswort, "***");

                    // Request and response are both logged under MappingCodes, even when the
                    // response is empty or an error.
                    objFunctions.Write_ProtokollWebservice("Connect", sRequestProtokoll, "MappingCodes",
                        "https://tconnect.tomas-travel.com/hub/data Request", objTomas.sHotelId, "Tomas", null, null);
                    objFunctions.Write_ProtokollWebservice("Connect", sResponse, "MappingCodes",
                        "https://tconnect.tomas-travel.com/hub/data Response", objTomas.sHotelId, "Tomas", null, null);

                    // A response containing ERROR in any letter case is not parsed. In that case
                    // only the meal plans are missing, and the still-empty lists are sorted below.
                    if (!string.IsNullOrWhiteSpace(sResponse) && !(sResponse.ToUpper().Contains("ERROR")))
                    {
                        XmlSerializer objSerializer2 = new XmlSerializer(typeof(TomasMappingsResponse), "http://www.opentravel.org/OTA/2003/05");
                        // Malformed XML makes Deserialize throw, and the outer catch then returns
                        // the mappings collected so far, which is nothing at this point.
                        TomasMappingsResponse objTomasMappingsResponse = (TomasMappingsResponse)objSerializer2.Deserialize(new StringReader(sResponse));
                        if (objTomasMappingsResponse != null)
                        {
                            if (objTomasMappingsResponse.NotifDetails != null)
                            {
                                // Mealplan Codes vordefinieren
                                objTomasMappings.List_Verpflegung.Add(new TomasMappingsElement { sMapping = "Frühstück", sName = "Frühstück" });
                                // The four meal plans are fixed entries whose code equals the
                                // name. They are added only when the reply has NotifDetails, not
                                // taken from the hub.
                                objTomasMappings.List_Verpflegung.Add(new TomasMappingsElement { sMapping = "Halbpension", sName = "Halbpension" });
                                objTomasMappings.List_Verpflegung.Add(new TomasMappingsElement { sMapping = "Vollpension", sName = "Vollpension" });
                                objTomasMappings.List_Verpflegung.Add(new TomasMappingsElement { sMapping = "All Inclusive", sName = "All Inclusive" });

                                // Walks every status message of every detail block and skips null
                                // lists and messages without StatusApplicationControl.
                                for (int i = 0; i < objTomasMappingsResponse.NotifDetails.Count; i++)
                                {
                                    if (objTomasMappingsResponse.NotifDetails[i].AvailStatusMessages != null)
                                    {
                                        for (int j = 0; j < objTomasMappingsResponse.NotifDetails[i].AvailStatusMessages.Count; j++)
                                        {
                                            if (objTomasMappingsResponse.NotifDetails[i].AvailStatusMessages[j].StatusApplicationControl != null)
                                            {
                                                // A missing InvType or InvCode stays an empty
                                                // string, so an entry lacking both is still added
                                                // once as an empty name and code.
                                                string sName = "";
                                                string sMapping = "";

                                                if (objTomasMappingsResponse.NotifDetails[i].AvailStatusMessages[j].StatusApplicationControl.InvType != null)
                                                {
                                                    sName = objTomasMappingsResponse.NotifDetails[i].AvailStatusMessages[j].StatusApplicationControl.InvType;
                                                }
                                                if (objTomasMappingsResponse.NotifDetails[i].AvailStatusMessages[j].StatusApplicationControl.InvCode != null)
                                                {
                                                    sMapping = objTomasMappingsResponse.NotifDetails[i].AvailStatusMessages[j].StatusApplicationControl.InvCode;
                                                }

                                                // IsRoom is compared with "true" ignoring case. For
                                                // example, "True" makes a room category, while "1",
                                                // any other value or a missing value makes a
                                                // service.
                                                if (objTomasMappingsResponse.NotifDetails[i].AvailStatusMessages[j].StatusApplicationControl.IsRoom != null &&
                                                    objTomasMappingsResponse.NotifDetails[i].AvailStatusMessages[j].StatusApplicationControl.IsRoom.ToLower() == "true")
                                                {
                                                    // Duplicates are detected on the name and code pair.
                                                    // For example, code DZ with names Double and Doppel
                                                    // gives two entries, but a repeated pair is added
                                                    // only once.
                                                    if (objTomasMappings.List_Kategorien.FirstOrDefault(x => x.sName == sName && x.sMapping == sMapping) == null)
                                                    {
                                                        objTomasMappings.List_Kategorien.Add(new TomasMappingsElement { sName = sName, sMapping = sMapping });
                                                    }
                                                }
                                                else
                                                {
                                                    if (objTomasMappings.List_Leistungen.FirstOrDefault(x => x.sName == sName && x.sMapping == sMapping) == null)
                                                    {
                                                        objTomasMappings.List_Leistungen.Add(new TomasMappingsElement { sName = sName, sMapping = sMapping });
                                                    }
                                                }

                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // All three lists are sorted by name with the default string comparison
                    // whenever settings were found, including after an error reply.
                    objTomasMappings.List_Kategorien = objTomasMappings.List_Kategorien.OrderBy(o => o.sName).ToList();
                    objTomasMappings.List_Verpflegung = objTomasMappings.List_Verpflegung.OrderBy(o => o.sName).ToList();
                    objTomasMappings.List_Leistungen = objTomasMappings.List_Leistungen.OrderBy(o => o.sName).ToList();
                }
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so the method returns whatever was collected,
                // which is normally empty lists.
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            return objTomasMappings;
        }

        /// <summary>
        /// Registers a quick-access entry for the TOMAS edit view of this account; failures are
        /// logged and swallowed.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser, string sAccountId)
        {
            Functions objFunctions = new Functions();
            try
            {
                objFunctions.Set_Schnellzugriff(sHotelId, "TomasE", "Edit", sAccountId, "", sUser, "Tomas", "Tomas");
            }
            catch(Exception ex)
            {
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
            
        }

        /// <summary>
        /// Builds a light list with only Id, hotel id and TOMAS id per row, ordered by TOMAS id;
        /// all other fields keep their defaults. Errors are logged and rethrown.
        /// </summary>
        public List<Tomas> Get_TomasListe(string sHotelId)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();
            try
            {
                List<Tomas> list_temp = new List<Tomas>();

                DataTable dt_temp =
                    objSqlFunctions.Get_DataFromDatabase(
                        "select * from SCHNITTSTELLE_TOMAS where HOTEL_ID='" + objFunctions.Check_Eingaben(sHotelId, true, -1) + "' order by HOTELID_TOMAS");
                for (int i = 0; i < dt_temp.Rows.Count; i++)
                {
                    Tomas Tomas = new Tomas();
                    // Check_NullValues is given a type tag, and its result is cast to Guid
                    // directly, so the column must hold a Guid value.
                    Tomas.Id = (Guid)objFunctions.Check_NullValues(dt_temp.Rows[i]["ID"], "GUID");
                    Tomas.sHotelId = objFunctions.Check_NullValues(dt_temp.Rows[i]["HOTEL_ID"], "STRING").ToString();
                    Tomas.sHotelIdTomas = objFunctions.Check_NullValues(dt_temp.Rows[i]["HOTELID_TOMAS"], "STRING").ToString();

                    list_temp.Add(Tomas);
                }

                return list_temp;
            }
            catch (Exception ex)
            {
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// sAccountId is matched against HOTELID_TOMAS. The result is either the stored row with
        /// its mappings or a default object ready for insertion. Errors are logged and rethrown,
        /// unlike in Get_Mappings.
        /// </summary>
        public Tomas Get_Tomas(string sHotelId, string sUser, string sAccountId)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();
            HpVpZuschlagDatenFunctions objHpVpFunctions = new HpVpZuschlagDatenFunctions();

            try
            {
                // Lists start non-null so that both the stored and the default path hand callers
                // usable collections, even when no mappings get loaded.
                Tomas objTomas = new Tomas { L_K = new List<Mapping>(), L_V = new List<Mapping>(), L_E = new List<Mapping>(), List_Verfuegbarkeiten = new List<Verfuegbarkeit>() };

                string sSql = "select * from SCHNITTSTELLE_TOMAS where HOTEL_ID='" + objFunctions.Check_Eingaben(sHotelId, true, -1) +
                              "' and HOTELID_TOMAS='" + objFunctions.Check_Eingaben(sAccountId, true, -1) + "'";

                DataTable dtTomas = objSqlFunctions.Get_DataFromDatabase(sSql);
                if (dtTomas.Rows.Count > 0)
                {
                    // Each matching row overwrites the same object, so if several rows match, the
                    // last one read wins.
                    for (int i = 0; i < dtTomas.Rows.Count; i++)
                    {
                        objTomas.Id = (Guid)objFunctions.Check_NullValues(dtTomas.Rows[i]["ID"], "GUID");
                        objTomas.sHotelId = objFunctions.Check_NullValues(dtTomas.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Booleans go through their text form, so the value Check_NullValues
                        // returns must print as True or False for Convert.ToBoolean to accept it.
                        objTomas.bAktiv = Convert.ToBoolean(objFunctions.Check_NullValues(dtTomas.Rows[i]["AKTIV"], "BOOL").ToString());
                        objTomas.sHotelIdTomas = objFunctions.Check_NullValues(dtTomas.Rows[i]["HOTELID_TOMAS"], "STRING").ToString();
                        objTomas.sRateCodeStandard = objFunctions.Check_NullValues(dtTomas.Rows[i]["RATECODE_STANDARD"], "STRING").ToString();
                        objTomas.sTerminalId = objFunctions.Check_NullValues(dtTomas.Rows[i]["TERMINAL_ID"], "STRING").ToString();
                        objTomas.sBenutzer = objFunctions.Check_NullValues(dtTomas.Rows[i]["BENUTZER"], "STRING").ToString();
                        objTomas.sPasswort = objFunctions.Check_NullValues(dtTomas.Rows[i]["PASSWORT"], "STRING").ToString();
                        objTomas.bPreise = Convert.ToBoolean(objFunctions.Check_NullValues(dtTomas.Rows[i]["PREISE"], "BOOL").ToString());
                        objTomas.bVerfuegbarkeiten = Convert.ToBoolean(objFunctions.Check_NullValues(dtTomas.Rows[i]["VERFUEGBARKEITEN"], "BOOL").ToString());
                        objTomas.bMindestaufenthalt = Convert.ToBoolean(objFunctions.Check_NullValues(dtTomas.Rows[i]["MINDESTAUFENTHALT"], "BOOL").ToString());
                        objTomas.bAbreise = Convert.ToBoolean(objFunctions.Check_NullValues(dtTomas.Rows[i]["ABREISE"], "BOOL").ToString());
                        objTomas.bAnreise = Convert.ToBoolean(objFunctions.Check_NullValues(dtTomas.Rows[i]["ANREISE"], "BOOL").ToString());
                        objTomas.bReservierungen = Convert.ToBoolean(objFunctions.Check_NullValues(dtTomas.Rows[i]["RESERVIERUNGEN"], "BOOL").ToString());
                        // The boxed value is unboxed straight into the enum, so Check_NullValues
                        // must return an int for this tag or the cast throws.
                        objTomas.enumPreisart = (EnumPreisart)objFunctions.Check_NullValues(dtTomas.Rows[i]["PREISART_AUFPREIS"], "INT");
                        // The double is parsed from its text form with the current culture.
                        objTomas.dAufpreis = Convert.ToDouble(objFunctions.Check_NullValues(dtTomas.Rows[i]["AUFPREIS"], "DOUBLE").ToString());
                        objTomas.enumPreisartTomas = (Tomas.EnumPreisartTomas)objFunctions.Check_NullValues(dtTomas.Rows[i]["PREISART_PREISE"], "INT");
                    }

                    MappingFunctions objMappingFunctions = new MappingFunctions();
                    // Mappings are looked up by the settings Id, which is why this runs only after
                    // the row has been read.
                    List<Mapping> Mapping_List = objMappingFunctions.Get_MappingListe(sHotelId, "TOMAS", objTomas.Id.ToString());

                    // Each helper returns the updated settings object, which is reassigned in
                    // order: categories, board supplements, extra services, then held-back
                    // availabilities.
                    objTomas = objFunctions.Get_MappingKategorie(objTomas, Mapping_List, objMappingFunctions,
                                                                 sHotelId, sUser, "TOMAS");
                    objTomas = objFunctions.Get_MappingHpVpZuschlag(objTomas, Mapping_List, objMappingFunctions, sHotelId, sUser, "TOMAS");
                    objTomas = objFunctions.Get_MappingExtraleistung(objTomas, Mapping_List, objMappingFunctions, sHotelId, sUser, "TOMAS");
                    objTomas = objFunctions.Get_ZurueckgehalteneVerfuegbarkeiten(objTomas, sHotelId, "TOMAS", objTomas.Id.ToString());
                }
                else
                {
                    // The fresh Guid lets Insert_Tomas store this object as-is. The defaults are
                    // inactive, all data types enabled, a zero amount surcharge and
                    // MaximaleBelegung pricing. Terminal, user and password are left unset.
                    objTomas.Id = Guid.NewGuid();
                    objTomas.sHotelId = sHotelId;
                    objTomas.bAktiv = false;
                    objTomas.sHotelIdTomas = "";
                    objTomas.sRateCodeStandard = "";
                    objTomas.bPreise = true;
                    objTomas.bVerfuegbarkeiten = true;
                    objTomas.bMindestaufenthalt = true;
                    objTomas.bAbreise = true;
                    objTomas.bAnreise = true;
                    objTomas.bReservierungen = true;
                    objTomas.enumPreisart = EnumPreisart.Betrag;
                    objTomas.dAufpreis = 0;
                    objTomas.enumPreisartTomas = Tomas.EnumPreisartTomas.MaximaleBelegung;
                }

                return objTomas;
            }
            catch (Exception ex)
            {
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns true for null input because nothing is written. Only the settings row is
        /// inserted; mappings and held-back availabilities are not saved here. An insert error is
        /// logged and turns the result to false.
        /// </summary>
        public bool Insert_Tomas(Tomas Tomas_Temp, string sUser)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();
            try
            {
                bool bError = false;
                if (Tomas_Temp != null)
                {
                    // Einstellungen
                    MappingFunctions objMappingFunctions = new MappingFunctions();

                    try
                    {
                        // Booleans are written as True or False text and enums as their int value.
                        // The surcharge's culture-formatted decimal comma becomes a dot, so 12,5
                        // is stored as 12.5. The TOMAS id is trimmed, and the change date uses the
                        // current culture's DateTime format.
                        string sSql = @"insert SCHNITTSTELLE_TOMAS (ID, HOTEL_ID, AKTIV, HOTELID_TOMAS, PREISE, VERFUEGBARKEITEN, MINDESTAUFENTHALT, ANREISE, ABREISE, RESERVIERUNGEN, PREISART_AUFPREIS, AUFPREIS, RATECODE_STANDARD, TERMINAL_ID, BENUTZER, PASSWORT, PREISART_PREISE, GEAENDERT_VON, GEAENDERT_DATUM) values ('" + Tomas_Temp.Id + "', '" + objFunctions.Check_Eingaben(Tomas_Temp.sHotelId, true, -1) + "', '" +
                        Tomas_Temp.bAktiv + "', '" + objFunctions.Check_Eingaben(Tomas_Temp.sHotelIdTomas, true, -1).Trim() + "', '" + Tomas_Temp.bPreise + "', '" +
                        Tomas_Temp.bVerfuegbarkeiten + "', '" + Tomas_Temp.bMindestaufenthalt + "', '" + Tomas_Temp.bAnreise + "', '" + Tomas_Temp.bAbreise + "', '" + Tomas_Temp.bReservierungen + "', '" + (int)Tomas_Temp.enumPreisart + "', '" +
                        Tomas_Temp.dAufpreis.ToString().Replace(",", ".") + "', '" + objFunctions.Check_Eingaben(Tomas_Temp.sRateCodeStandard, true, -1) + "', '" + objFunctions.Check_Eingaben(Tomas_Temp.sTerminalId, true, -1) + "', '" + objFunctions.Check_Eingaben(Tomas_Temp.sBenutzer, true, -1) + "', '" + objFunctions.Check_Eingaben(Tomas_Temp.sPasswort, true, -1) + "', '" + (int)Tomas_Temp.enumPreisartTomas + "', '" +
                        objFunctions.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now + "')";

                        objSqlFunctions.Save_DataToDatabase(sSql, false);
                    }
                    catch (Exception ex)
                    {
                        objFunctions.Write_ProtokollFehler(Tomas_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bError = true;
                    }

                    // The ERSTELLEN audit record is written even when the insert failed.
                    XmlSerializer x = new XmlSerializer(typeof(Tomas));
                    objFunctions.Write_ProtokollDaten(x, Tomas_Temp, "ERSTELLEN",
                        "Schnittstelle_Tomas", sUser, Tomas_Temp.sHotelId, Tomas_Temp.Id.ToString(), "");
                }

                if (bError)
                    return false;
                return true;
            }
            catch (Exception ex)
            {
                objFunctions.Write_ProtokollFehler(Tomas_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Updates the row by Id and then saves mappings and held-back availabilities. Each of the
        /// three steps can mark the result as failed without stopping the ones after it. Null input
        /// returns true without writing anything.
        /// </summary>
        public bool Update_Tomas(Tomas Tomas_Temp, string sUser)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();
            
            try
            {
                bool bError = false;
                if (Tomas_Temp != null)
                {
                    // Einstellungen
                    MappingFunctions objMappingFunctions = new MappingFunctions();

                    try
                    {
                        // Only settings columns and the change stamp are set, while ID and
                        // HOTEL_ID stay as they are. The TOMAS id and default rate code are
                        // trimmed, and booleans, enums and the surcharge are formatted as on
                        // insert.
                        string sSql =
                                    @"update SCHNITTSTELLE_TOMAS set AKTIV='" + Tomas_Temp.bAktiv + "', HOTELID_TOMAS='" +
                                    objFunctions.Check_Eingaben(Tomas_Temp.sHotelIdTomas, true, -1).Trim() + "', RATECODE_STANDARD='" +
                                    objFunctions.Check_Eingaben(Tomas_Temp.sRateCodeStandard, true, -1).Trim() + "', PREISE='" + Tomas_Temp.bPreise +
                                    "', VERFUEGBARKEITEN='" + Tomas_Temp.bVerfuegbarkeiten +
                                    "', MINDESTAUFENTHALT='" + Tomas_Temp.bMindestaufenthalt + "', ANREISE='" + Tomas_Temp.bAnreise +
                                    "', ABREISE='" + Tomas_Temp.bAbreise + "', RESERVIERUNGEN='" + Tomas_Temp.bReservierungen + "', PREISART_AUFPREIS='" +
                            (int)Tomas_Temp.enumPreisart + "', AUFPREIS='" +
                                    Tomas_Temp.dAufpreis.ToString().Replace(",", ".") + "', TERMINAL_ID='" + objFunctions.Check_Eingaben(Tomas_Temp.sTerminalId, true, -1) + "', BENUTZER='" + objFunctions.Check_Eingaben(Tomas_Temp.sBenutzer, true, -1) + "', PASSWORT='" + objFunctions.Check_Eingaben(Tomas_Temp.sPasswort, true, -1) + "', PREISART_PREISE='" + (int)Tomas_Temp.enumPreisartTomas + "', GEAENDERT_VON='" +
                                    objFunctions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now + "' where " +
                                    "ID='" + Tomas_Temp.Id + "'";

                        objSqlFunctions.Save_DataToDatabase(sSql, false);
                    }
                    catch (Exception ex)
                    {
                        objFunctions.Write_ProtokollFehler(Tomas_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bError = true;
                    }

                    // Einstellungen
                    if (!objMappingFunctions.Update_Mapping(Tomas_Temp, "TOMAS", sUser))
                    {
                        // A failed mapping save marks the result as failed, but held-back
                        // availabilities are still saved and the audit record is still written.
                        bError = true;
                    }

                    // Held-back availabilities are keyed by the settings Id, the same key
                    // Get_Tomas uses to read them back.
                    if (!objFunctions.Save_ZurueckgehalteneVerfuegbarkeiten(Tomas_Temp, Tomas_Temp.sHotelId, "TOMAS", sUser, Tomas_Temp.Id.ToString()))
                    {
                        bError = true;
                    }

                    // The BEARBEITEN audit record holds the whole submitted object, whatever the
                    // outcome of the steps above.
                    XmlSerializer x = new XmlSerializer(typeof(Tomas));
                    objFunctions.Write_ProtokollDaten(x, Tomas_Temp, "BEARBEITEN",
                        "Schnittstelle_Tomas", sUser, Tomas_Temp.sHotelId, Tomas_Temp.Id.ToString(), "");
                }

                if (bError)
                    return false;
                return true;
            }
            catch (Exception ex)
            {
                objFunctions.Write_ProtokollFehler(Tomas_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Deletes by hotel id and TOMAS id rather than by Id, so every row with that pair is
        /// removed. Only SCHNITTSTELLE_TOMAS is touched here. The audit record is keyed by the
        /// TOMAS id instead of the Guid, and null input returns true.
        /// </summary>
        public bool Delete_Tomas(Tomas Tomas_Temp, string sUser)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();

            try
            {
                if (Tomas_Temp != null)
                {
                    objSqlFunctions.Save_DataToDatabase("delete from SCHNITTSTELLE_TOMAS where HOTEL_ID='" +
                                                    objFunctions.Check_Eingaben(Tomas_Temp.sHotelId, true, -1) + "' and HOTELID_TOMAS='" + objFunctions.Check_Eingaben(Tomas_Temp.sHotelIdTomas, true, -1) + "'", false);

                    XmlSerializer x = new XmlSerializer(typeof(Tomas));
                    objFunctions.Write_ProtokollDaten(x, Tomas_Temp, "LOESCHEN",
                        "Schnittstelle_Tomas", sUser, Tomas_Temp.sHotelId, Tomas_Temp.sHotelIdTomas, "");
                }

                return true;
            }
            catch (Exception ex)
            {
                objFunctions.Write_ProtokollFehler(Tomas_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Queues a VOLLMELDUNG job for system TOMAS unless one already exists for the hotel, so
        /// repeated calls add only one job. A null hotel id does nothing, and errors are logged and
        /// rethrown.
        /// </summary>
        public void Add_Vollmeldung(string sHotelId)
        {
            Functions objFunctions = new Functions();
            SqlFunctions objSqlFunctions = new SqlFunctions();
            try
            {
                if (sHotelId != null)
                {
                    DataTable dt_temp = objSqlFunctions.Get_DataFromDatabase("select * from JOBS where ART='VOLLMELDUNG' " +
                                                        "and SYSTEM='TOMAS' and HOTEL_ID='" + objFunctions.Check_Eingaben(sHotelId, true, -1) + "'");
                    // A null table is treated the same as no existing job.
                    if (dt_temp == null || dt_temp.Rows.Count == 0)
                    {
                        string sSql = "insert JOBS (ART, SYSTEM, HOTEL_ID) values ('VOLLMELDUNG', 'TOMAS', '" + objFunctions.Check_Eingaben(sHotelId, true, -1) + "')";
                        objSqlFunctions.Save_DataToDatabase(sSql, false);
                    }
                }
            }
            catch (Exception ex)
            {
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
