/*
 * Links a hotel's account on a remote SOAP endpoint to the local SCHNITTSTELLE_KURZMALWEG table
 * and to the shared mapping tables. Get_MappingsKategorien and the private
 * Get_MappingsArrangements each post a hand-built SOAP envelope through
 * Functions.Send_RequestKurzmalweg and log both the request and the reply. They then walk the
 * reply's Envelope, Body, response, return, item and key/value nodes to fill a KurzmalwegMappings.
 * Get_Kurzmalweg reads the stored row and then enriches it through the mapping, availability and
 * arrangement helpers. Insert, Update and Delete write the table and record an audit entry through
 * Write_ProtokollDaten. Every method creates its own Functions instance, so no state is shared
 * between calls.
 */
using IxneDex.BusinessLayer.Admin.Arrangements;
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

// ReSharper disable once CheckNamespace
namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal
{
    /// <summary>
    /// Schnittstelle Kurzmalweg Funktionsklasse
    /// </summary>
    public class KurzmalwegFunctions
    {
        #region Variablen
        public string sBenutzerKurzmalweg = "";
        public string sPasswortKurzmalweg = "";
        #endregion

        #region Konstruktoren
        public KurzmalwegFunctions()
        {

        }
        #endregion

        #region Abfragen Mappings
        /// <summary>
        /// --- Öffentlich --- |
        /// 
        /// Verbindet sich mit der Schnittstelle um alle Kategorien zu finden
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sHotelIdKurzmalweg"></param>
        /// <returns></returns>
        public KurzmalwegMappings Get_MappingsKategorien(string sHotelId, string sHotelIdKurzmalweg)
        {
            //Vars
            Functions MyGlobalFunctions = new Functions();

            // This empty object is replaced by the arrangement result on the next step. The caller
            // therefore gets Angebote (active and inactive, because true is passed) and Kategorien
            // in one object. The arrangement method catches its own errors, so the value stays
            // non-null even if that call fails.
            KurzmalwegMappings MyKurzmalwegMappings = new KurzmalwegMappings();
            

            //Meldung
            try
            {
                //Arrangements holen
                MyKurzmalwegMappings = Get_MappingsArrangements(sHotelId, sHotelIdKurzmalweg, true);

                // The room request runs only for a non-blank, integer, non-zero remote hotel id.
                // For "abc", "" or "0" it is skipped, and the arrangement call has applied the
                // same check, so both lists come back empty. For "4711" the parsed int is written
                // back into the hotelid element as "4711".
                if (!string.IsNullOrWhiteSpace(sHotelIdKurzmalweg) && int.TryParse(sHotelIdKurzmalweg, out int iHotelIdKurzmalweg) && iHotelIdKurzmalweg != 0)
                {
                    //xml Daten holen
                    var sGetRooms = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                                    "<SOAP-ENV:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\">"+
                                        "<SOAP-ENV:Body>"+
                                            "<getRooms>" +
                                                "<hotelid>"+iHotelIdKurzmalweg.ToString()+"</hotelid>" +
                                            "</getRooms>" +
                                        "</SOAP-ENV:Body>" +
                                    "</SOAP-ENV:Envelope>";

                    //Allgemein Bereich
                    MyGlobalFunctions.Write_ProtokollWebservice("Connect", sGetRooms, "getRooms", "https://extranet.kurz-mal-weg.de/ChannelManager/Soap/request Request", sHotelId, "Kurzmalweg");

                    //Send_RequestKurzmalweg
                    var sGetData = MyGlobalFunctions.Send_RequestKurzmalweg(sGetRooms, "getRooms", "POST", "https://extranet.kurz-mal-weg.de/ChannelManager/Soap/request");

                    //Allgemein Bereich
                    MyGlobalFunctions.Write_ProtokollWebservice("Connect", sGetData, "getRooms", "https://extranet.kurz-mal-weg.de/ChannelManager/Soap/request Request", sHotelId, "Kurzmalweg");

                    //Datei umwandeln
                    var MyXML = new XmlDocument();
                    // The first 39 characters of the reply are dropped and only the rest is
                    // parsed. A reply that is null or shorter than 39 characters throws here, and
                    // the catch below logs it. In that case Kategorien stays empty while the
                    // Angebote already loaded are kept.
                    var MyString = sGetData.Substring(39);
                    // Assigning InnerXml parses the string. Malformed text raises an XmlException,
                    // which ends in the same catch, so no categories are added.
                    MyXML.InnerXml = MyString;

                    if (MyXML != null && MyXML.ChildNodes != null)
                    {
                        // The nested loops follow the fixed path Envelope → Body →
                        // ns1:getRoomsResponse → return. Names are trimmed and upper-cased before
                        // they are compared, so the case of the tags does not matter. The prefixes
                        // SOAP-ENV and ns1 must still appear exactly as written, or nothing is
                        // collected.
                        for (var i = 0; i < MyXML.ChildNodes.Count; i++)
                        {
                            if (MyXML.ChildNodes[i].Name.Trim().ToUpper() == "SOAP-ENV:ENVELOPE" && MyXML.ChildNodes[i].ChildNodes != null)
                            {
                                for (var j = 0; j < MyXML.ChildNodes[i].ChildNodes.Count; j++)
                                {
                                    if (MyXML.ChildNodes[i].ChildNodes[j].Name.Trim().ToUpper() == "SOAP-ENV:BODY" && MyXML.ChildNodes[i].ChildNodes[j].ChildNodes != null)
                                    {
                                        for (var k = 0; k < MyXML.ChildNodes[i].ChildNodes[j].ChildNodes.Count; k++)
                                        {
                                            if (MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].Name.Trim().ToUpper() == "NS1:GETROOMSRESPONSE" && MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes != null)
                                            {
                                                for (var l = 0; l < MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes.Count; l++)
                                                {
                                                    if (MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].Name.Trim().ToUpper() == "RETURN" && MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].ChildNodes != null)
                                                    {
                                                        

                                                        // Every child of the return element counts as one
                                                        // room item, whatever its tag name. An item that
                                                        // holds no usable pairs still adds a
                                                        // KurzmalwegKategorie, with its fields left as the
                                                        // constructor set them.
                                                        for (var m = 0; m < MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].ChildNodes.Count; m++)
                                                        {
                                                            //ChildNodes (item)
                                                            if (MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].ChildNodes[m].ChildNodes != null)
                                                            {
                                                                // A new category is created for each item. Only the
                                                                // fields whose key shows up among the item's pairs
                                                                // are set below.
                                                                KurzmalwegKategorie Kategorie_Temp = new KurzmalwegKategorie();

                                                                // Each child of the item is read as one pair element
                                                                // that holds a key child and a value child.
                                                                for (var n = 0; n < MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].ChildNodes[m].ChildNodes.Count; n++)
                                                                {
                                                                    if (MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].ChildNodes[m].ChildNodes[n].ChildNodes != null)
                                                                    {
                                                                        //attribute
                                                                        string sKey = "";
                                                                        // The key and value are reset for each pair. A pair
                                                                        // that lacks either one is then skipped, and it does
                                                                        // not reuse the text of the previous pair.
                                                                        string sValue = "";

                                                                        //Werte auslesen
                                                                        for (var o = 0; o < MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].ChildNodes[m].ChildNodes[n].ChildNodes.Count; o++)
                                                                        {
                                                                            // If a pair has several key or value children, the
                                                                            // last one read wins, because each match overwrites
                                                                            // the earlier text.
                                                                            if (MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].ChildNodes[m].ChildNodes[n].ChildNodes[o].Name.Trim().ToUpper() == "KEY" && MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].ChildNodes[m].ChildNodes[n].ChildNodes[o].InnerText != null)
                                                                            {
                                                                                sKey = MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].ChildNodes[m].ChildNodes[n].ChildNodes[o].InnerText;
                                                                            }
                                                                            if (MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].ChildNodes[m].ChildNodes[n].ChildNodes[o].Name.Trim().ToUpper() == "VALUE" && MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].ChildNodes[m].ChildNodes[n].ChildNodes[o].InnerText != null)
                                                                            {
                                                                                sValue = MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].ChildNodes[m].ChildNodes[n].ChildNodes[o].InnerText;

                                                                            }
                                                                        }

                                                                        //Wert anhängen
                                                                        if (sValue != "" && sKey != "")
                                                                        {
                                                                            // Only two keys are used, compared trimmed and
                                                                            // case-insensitively. For example, key "roomId" with
                                                                            // value "12" sets sMapping to "12", and key "nameDe"
                                                                            // with value "Doppelzimmer" sets sName. Any other
                                                                            // key is ignored.
                                                                            if (sKey.Trim().ToUpper() == "ROOMID")
                                                                            {
                                                                                Kategorie_Temp.sMapping = sValue;
                                                                            }
                                                                            else if (sKey.Trim().ToUpper() == "NAMEDE")
                                                                            {
                                                                                Kategorie_Temp.sName = sValue;
                                                                            }
                                                                        }
                                                                    }
                                                                }

                                                                //Kategorie hinzufügen
                                                                MyKurzmalwegMappings.Kategorien.Add(Kategorie_Temp);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception Exc)
            {
                // Errors from the request, from trimming or from parsing are logged and not
                // rethrown. The caller always receives an object, possibly holding only part of
                // the rooms.
                MyGlobalFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod()?.Name, Exc.Message, Exc.StackTrace);
            }

            //Rückgabe
            return MyKurzmalwegMappings;
            
        }
        /// <summary>
        /// Fetches the remote arrangements for one remote hotel id. bAlleArrangementsAnzeigen
        /// decides whether inactive offers are kept: Get_MappingsKategorien passes true to get all
        /// of them, and Get_MappingArrangement passes false to get only the active ones.
        /// </summary>
        private KurzmalwegMappings Get_MappingsArrangements(string sHotelId, string sHotelIdKurzmalweg, bool bAlleArrangementsAnzeigen)
        {
            //Vars
            Functions MyGlobalFunctions = new Functions();

            // This is returned unchanged when the id check fails or an error occurs, so callers
            // never get null from this method.
            KurzmalwegMappings MyKurzmalwegMappings = new KurzmalwegMappings();
            

            //Meldung
            try
            {
                // Same guard as for the room request: a blank, non-numeric or zero remote id
                // returns empty lists without calling the endpoint.
                if (!string.IsNullOrWhiteSpace(sHotelIdKurzmalweg) && int.TryParse(sHotelIdKurzmalweg, out int iHotelIdKurzmalweg) && iHotelIdKurzmalweg != 0)
                {
                    //xml Daten holen
                    var sGetRooms = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                                    "<SOAP-ENV:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                                        "<SOAP-ENV:Body>" +
                                            "<getArrangements>" +
                                                "<hotelid>" + iHotelIdKurzmalweg.ToString() + "</hotelid>" +
                                            "</getArrangements>" +
                                        "</SOAP-ENV:Body>" +
                                    "</SOAP-ENV:Envelope>";

                    //Allgemein Bereich
                    MyGlobalFunctions.Write_ProtokollWebservice("Connect", sGetRooms, "getArrangements", "https://extranet.kurz-mal-weg.de/ChannelManager/Soap/request Request", sHotelId, "Kurzmalweg");

                    //Send_RequestKurzmalweg
                    var sGetData = MyGlobalFunctions.Send_RequestKurzmalweg(sGetRooms, "getArrangements", "POST", "https://extranet.kurz-mal-weg.de/ChannelManager/Soap/request");

                    //Allgemein Bereich
                    MyGlobalFunctions.Write_ProtokollWebservice("Connect", sGetData, "getArrangements", "https://extranet.kurz-mal-weg.de/ChannelManager/Soap/request Request", sHotelId, "Kurzmalweg");

                    //Datei umwandeln
                    var MyXML = new XmlDocument();
                    // Drops the same 39 leading characters as the room request before parsing. A
                    // reply that is too short or null ends in the catch, and the offers added up
                    // to that point are kept.
                    var MyString = sGetData.Substring(39);
                    MyXML.InnerXml = MyString;

                    if (MyXML != null && MyXML.ChildNodes != null)
                    {
                        for (var i = 0; i < MyXML.ChildNodes.Count; i++)
                        {
                            if (MyXML.ChildNodes[i].Name.Trim().ToUpper() == "SOAP-ENV:ENVELOPE" && MyXML.ChildNodes[i].ChildNodes != null)
                            {
                                for (var j = 0; j < MyXML.ChildNodes[i].ChildNodes.Count; j++)
                                {
                                    if (MyXML.ChildNodes[i].ChildNodes[j].Name.Trim().ToUpper() == "SOAP-ENV:BODY" && MyXML.ChildNodes[i].ChildNodes[j].ChildNodes != null)
                                    {
                                        for (var k = 0; k < MyXML.ChildNodes[i].ChildNodes[j].ChildNodes.Count; k++)
                                        {
                                            // The loops follow the same path as the room parse,
                                            // except that the response element must be
                                            // ns1:getArrangementsResponse.
                                            if (MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].Name.Trim().ToUpper() == "NS1:GETARRANGEMENTSRESPONSE" && MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes != null)
                                            {
                                                for (var l = 0; l < MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes.Count; l++)
                                                {
                                                    if (MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].Name.Trim().ToUpper() == "RETURN" && MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].ChildNodes != null)
                                                    {
                                                        

                                                        for (var m = 0; m < MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].ChildNodes.Count; m++)
                                                        {
                                                            //ChildNodes (item)
                                                            if (MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].ChildNodes[m].ChildNodes != null)
                                                            {
                                                                // One offer is built per item of the return element.
                                                                // If no ISACTIVE pair arrives, bAktiv keeps whatever
                                                                // value KurzmalwegAngebot gives it at construction.
                                                                KurzmalwegAngebot Angebot_Temp = new KurzmalwegAngebot();

                                                                for (var n = 0; n < MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].ChildNodes[m].ChildNodes.Count; n++)
                                                                {
                                                                    if (MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].ChildNodes[m].ChildNodes[n].ChildNodes != null)
                                                                    {
                                                                        //attribute
                                                                        string sKey = "";
                                                                        string sValue = "";

                                                                        //Werte auslesen
                                                                        for (var o = 0; o < MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].ChildNodes[m].ChildNodes[n].ChildNodes.Count; o++)
                                                                        {
                                                                            if (MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].ChildNodes[m].ChildNodes[n].ChildNodes[o].Name.Trim().ToUpper() == "KEY" && MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].ChildNodes[m].ChildNodes[n].ChildNodes[o].InnerText != null)
                                                                            {
                                                                                sKey = MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].ChildNodes[m].ChildNodes[n].ChildNodes[o].InnerText;
                                                                            }
                                                                            if (MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].ChildNodes[m].ChildNodes[n].ChildNodes[o].Name.Trim().ToUpper() == "VALUE" && MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].ChildNodes[m].ChildNodes[n].ChildNodes[o].InnerText != null)
                                                                            {
                                                                                sValue = MyXML.ChildNodes[i].ChildNodes[j].ChildNodes[k].ChildNodes[l].ChildNodes[m].ChildNodes[n].ChildNodes[o].InnerText;

                                                                            }
                                                                        }

                                                                        //Wert anhängen
                                                                        if (sValue != "" && sKey != "")
                                                                        {
                                                                            // Three keys are read, case-insensitively:
                                                                            // ARRANGEMENTID becomes sMapping, NAME becomes
                                                                            // sName, and ISACTIVE becomes bAktiv. All other keys
                                                                            // are ignored.
                                                                            if (sKey.Trim().ToUpper() == "ARRANGEMENTID")
                                                                            {
                                                                                Angebot_Temp.sMapping = sValue;
                                                                            }
                                                                            else if (sKey.Trim().ToUpper() == "NAME")
                                                                            {
                                                                                Angebot_Temp.sName = sValue;
                                                                            }
                                                                            else if (sKey.Trim().ToUpper() == "ISACTIVE")
                                                                            {
                                                                                // Convert.ToBoolean(string) accepts only "true" or
                                                                                // "false" in any case, with surrounding whitespace
                                                                                // allowed. A value such as "1" throws a
                                                                                // FormatException, which ends the whole parse in the
                                                                                // catch. Offers added before that item are kept.
                                                                                Angebot_Temp.bAktiv = Convert.ToBoolean(sValue);
                                                                            }
                                                                        }
                                                                    }
                                                                }

                                                                //Angebot hinzufügen
                                                                if (Angebot_Temp.bAktiv || bAlleArrangementsAnzeigen)
                                                                {
                                                                    // An inactive offer is kept only when all
                                                                    // arrangements were requested. For example, ISACTIVE
                                                                    // "false" with bAlleArrangementsAnzeigen false drops
                                                                    // the offer.
                                                                    MyKurzmalwegMappings.Angebote.Add(Angebot_Temp);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception Exc)
            {
                // Failures are logged and swallowed, and the partly filled result is returned.
                MyGlobalFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod()?.Name, Exc.Message, Exc.StackTrace);
            }

            //Rückgabe
            return MyKurzmalwegMappings;
            
        }
        #endregion

        #region Schnellzugriff speichern
        /// <summary>
        /// Records that the given account was opened for editing, through the shared
        /// Set_Schnellzugriff helper. Errors are logged and not rethrown, so the caller is never
        /// stopped by this step.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser, string sKurzmalwegAccountId)
        {
            //Vars
            Functions MyGlobalFunctions = new Functions();
            

            //Meldung
            try
            {
                //Schnellzugriff
                MyGlobalFunctions.Set_Schnellzugriff(sHotelId, "Kurzmalweg", "Edit", sKurzmalwegAccountId, "", sUser, "Kurzmalweg", "Kurzmalweg");
            }
            catch (Exception Exc)
            {
                MyGlobalFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod()?.Name, Exc.Message, Exc.StackTrace);
            }
        }
        #endregion

        #region Abfragen Kurzmalweg
        /// <summary>
        /// Ruft die Liste aller Kurzmalweg Datensätze ab
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <returns></returns>
        public List<Kurzmalweg> Get_KurzmalwegListe(string sHotelId)
        {
            //Vars
            Functions MyGlobalFunctions = new Functions();
            // Lists every stored account of a hotel, sorted by HOTELID_KURZMALWEG. Only ID,
            // HOTEL_ID, AKTIV, HOTELID_KURZMALWEG and RESERVIERUNGEN are filled; VERFUEGBARKEITEN
            // and ANREISE are not read here.
            SqlFunctions MySQL = new SqlFunctions();
            

            //Meldung
            try
            {
                //list
                List<Kurzmalweg> List = new List<Kurzmalweg>();
                
                //Daten holen
                DataTable MyDataTable = MySQL.Get_DataFromDatabase("select * from SCHNITTSTELLE_KURZMALWEG where HOTEL_ID='" + MyGlobalFunctions.Check_Eingaben(sHotelId, true) + "' order by HOTELID_KURZMALWEG");
                
                //Combo aufbauen
                for (int i = 0; i < MyDataTable.Rows.Count; i++)
                {
                    // Check_NullValues is called with a type hint for each column. For the BOOL
                    // columns its result is turned into text and parsed back, so that text must
                    // read True or False, or Convert.ToBoolean throws and the catch takes over.
                    List.Add(new Kurzmalweg {
                        Id = (Guid)MyGlobalFunctions.Check_NullValues(MyDataTable.Rows[i]["ID"], "GUID")!,
                        sHotelId = MyGlobalFunctions.Check_NullValues(MyDataTable.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                        bAktiv = Convert.ToBoolean(MyGlobalFunctions.Check_NullValues(MyDataTable.Rows[i]["AKTIV"], "BOOL").ToString()),
                        sHotelIdKurzmalweg = MyGlobalFunctions.Check_NullValues(MyDataTable.Rows[i]["HOTELID_KURZMALWEG"], "STRING").ToString(),
                        bReservierungen = Convert.ToBoolean(MyGlobalFunctions.Check_NullValues(MyDataTable.Rows[i]["RESERVIERUNGEN"], "BOOL").ToString())
                    });
                }

                //Combo übergeben
                return List;
            }
            catch (Exception Exc)
            {
                // Unlike the remote lookups, this method logs the error and rethrows it, so
                // callers see a failed read instead of an empty list.
                MyGlobalFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod()?.Name, Exc.Message, Exc.StackTrace);

                //Fehler
                throw;
            }
        }
        /// <summary>
        /// Ruft einen Kurzmalweg Datensätze eines Kurzmalweg Accounts ab
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sUser"></param>
        /// <param name="sKurzmalwegAccountId"></param>
        /// <returns></returns>
        public Kurzmalweg Get_Kurzmalweg(string sHotelId, string sUser, string sKurzmalwegAccountId)
        {
            //Vars
            Functions MyGlobalFunctions = new Functions();
            // Builds the edit model for one account. It holds the stored flags plus the category
            // mappings, the held-back availabilities and the arrangement mappings. The arrangement
            // mappings need a live remote call.
            SqlFunctions MySQL = new SqlFunctions();
            ArrangementDatenFunctions MyArrangementFunctions = new ArrangementDatenFunctions();
            

            //Meldung
            try
            {
                //Verbuchen aufbauen
                Kurzmalweg Verbuchen_Temp = new Kurzmalweg
                {
                    L_K = new List<Mapping>(),
                    L_A = new List<Mapping>(),
                    List_Verfuegbarkeiten = new List<Verfuegbarkeit>(),

                    // Arrangements
                    List_Arrangement = new List<ArrangementDaten>
                    {
                        new ArrangementDaten {
                            // A blank first entry with Guid.Empty and an empty name is placed
                            // ahead of the hotel's arrangements, so the list always holds at least
                            // one element.
                            Id = Guid.Empty,
                            sBezDe = ""
                        }
                    }
                };
                // The hotel's own arrangements are appended after the blank entry, in the order
                // Get_Arrangementliste returns them.
                Verbuchen_Temp.List_Arrangement.AddRange(MyArrangementFunctions.Get_Arrangementliste(sHotelId));

                //Daten holen
                var sSQL = "select * from SCHNITTSTELLE_KURZMALWEG where HOTEL_ID='" + MyGlobalFunctions.Check_Eingaben(sHotelId, true) + "' and HOTELID_KURZMALWEG='" + MyGlobalFunctions.Check_Eingaben(sKurzmalwegAccountId, true) + "'";
                // The row is selected by hotel id and remote account id together, and both are
                // passed through Check_Eingaben before they are concatenated.
                DataTable MyDataTable = MySQL.Get_DataFromDatabase(sSQL);
                
                //Verbuchen aufbauen
                if (MyDataTable.Rows.Count > 0)
                {
                    // If several rows match, each pass overwrites the same fields, so the values
                    // of the last row returned are the ones kept.
                    for (var i = 0; i < MyDataTable.Rows.Count; i++)
                    {
                        Verbuchen_Temp.Id = (Guid)MyGlobalFunctions.Check_NullValues(MyDataTable.Rows[i]["ID"], "GUID")!;
                        Verbuchen_Temp.sHotelId = MyGlobalFunctions.Check_NullValues(MyDataTable.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        Verbuchen_Temp.bAktiv = Convert.ToBoolean(MyGlobalFunctions.Check_NullValues(MyDataTable.Rows[i]["AKTIV"], "BOOL").ToString());
                        Verbuchen_Temp.sHotelIdKurzmalweg = MyGlobalFunctions.Check_NullValues(MyDataTable.Rows[i]["HOTELID_KURZMALWEG"], "STRING").ToString();
                        Verbuchen_Temp.bVerfuegbarkeiten = Convert.ToBoolean(MyGlobalFunctions.Check_NullValues(MyDataTable.Rows[i]["VERFUEGBARKEITEN"], "BOOL").ToString());
                        Verbuchen_Temp.bReservierungen = Convert.ToBoolean(MyGlobalFunctions.Check_NullValues(MyDataTable.Rows[i]["RESERVIERUNGEN"], "BOOL").ToString());
                        Verbuchen_Temp.bAnreise = Convert.ToBoolean(MyGlobalFunctions.Check_NullValues(MyDataTable.Rows[i]["ANREISE"], "BOOL").ToString());
                    }
                    
                    //Mapping holen
                    MappingFunctions MyMappingFunctions = new MappingFunctions();
                    // Mappings are looked up by the account's Id. That is why this step, and the
                    // loaders after it, run only after the loop has copied ID from the row. Each
                    // loader receives and returns the model, so their order matters.
                    var List_Mapping = MyMappingFunctions.Get_MappingListe(sHotelId, "KURZMALWEG", Verbuchen_Temp.Id.ToString());

                    //Kategorien nachladen
                    Verbuchen_Temp = MyGlobalFunctions.Get_MappingKategorie((object)Verbuchen_Temp, List_Mapping, MyMappingFunctions, sHotelId, sUser, "KURZMALWEG");

                    //Verfügbarkeiten nachladen
                    Verbuchen_Temp = MyGlobalFunctions.Get_ZurueckgehalteneVerfuegbarkeiten(Verbuchen_Temp, sHotelId, "KURZMALWEG", Verbuchen_Temp.Id.ToString());

                    //Angebote nachladen
                    Verbuchen_Temp = Get_MappingArrangement(sHotelId, sKurzmalwegAccountId, List_Mapping, Verbuchen_Temp, sUser);
                }
                else
                {
                    // When no row exists, the model describes a new account: inactive, with an
                    // empty Guid and no remote id. Availabilities, reservations and arrival are
                    // switched on. The mapping and availability lists stay empty because no loader
                    // runs.
                    Verbuchen_Temp.Id = Guid.Empty;
                    Verbuchen_Temp.sHotelId = sHotelId;
                    Verbuchen_Temp.bAktiv = false;
                    Verbuchen_Temp.sHotelIdKurzmalweg = "";
                    Verbuchen_Temp.bVerfuegbarkeiten = true;
                    Verbuchen_Temp.bReservierungen = true;
                    Verbuchen_Temp.bAnreise = true;
                }

                //Rückgabe
                return Verbuchen_Temp;
            }
            catch (Exception Exc)
            {
                // The error is logged and rethrown, so the caller never receives a half-built
                // model from a failed read.
                MyGlobalFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod()?.Name, Exc.Message, Exc.StackTrace);

                //Fehler
                throw;
            }
        }
        /// <summary>
        /// For each active remote arrangement this adds a Mapping to L_A. An existing mapping is
        /// reused when one exists; otherwise a new one is inserted at once. Opening an account can
        /// therefore write new mapping rows.
        /// </summary>
        private Kurzmalweg Get_MappingArrangement(string sHotelId, string sKurzmalwegAccountId, List<Mapping> List_Mapping, Kurzmalweg Kurzmalweg_Temp, string sUser)
        {
            //Vars
            Functions MyGlobalFunctions = new Functions();
            MappingFunctions MyMappingFunctions = new MappingFunctions();
            
            //Meldung
            try
            {
                // Passing false keeps only active offers. Each call sends a live getArrangements
                // request for sKurzmalwegAccountId.
                KurzmalwegMappings KurzmalwegMappings = Get_MappingsArrangements(sHotelId, sKurzmalwegAccountId, false);
                if (KurzmalwegMappings != null && KurzmalwegMappings.Angebote != null)
                {
                    for (var i = 0; i < KurzmalwegMappings.Angebote.Count; i++)
                    {
                        //Mapping setzen
                        Mapping Mapping_Temp = new Mapping
                        {
                            sMapSys = KurzmalwegMappings.Angebote[i].sMapping,
                            sBez = KurzmalwegMappings.Angebote[i].sName,
                            sHotelId = sHotelId
                        };

                        //Bestehendes Mapping finden
                        var MyMapping = List_Mapping.FirstOrDefault(o => o.sMapSys == KurzmalwegMappings.Angebote[i].sMapping && o.VId == Guid.Empty && o.HdId == Guid.Empty && o.FId == Guid.Empty && o.BId == Guid.Empty && o.KzId == Guid.Empty && o.KId == Guid.Empty && o.EId == Guid.Empty && o.RId == Guid.Empty && string.IsNullOrWhiteSpace(o.ZId));

                        // A stored mapping matches only when its sMapSys equals the remote id and
                        // every other reference Guid is empty and ZId is blank. In that case its
                        // Id and its linked local arrangement AId are carried over. sBez still
                        // takes the current remote name, but that name is not saved here.
                        if (MyMapping != null)
                        {
                            Mapping_Temp.Id = MyMapping.Id;
                            Mapping_Temp.AId = MyMapping.AId;
                        }

                        //Mapping einfügen
                        else
                        {
                            // With no match, a new Guid is created and the mapping is stored under
                            // the account's Id for system KURZMALWEG. Its AId is left unset, so it
                            // is not yet linked to a local arrangement.
                            Guid MyMappingGuid = Guid.NewGuid();
                            Mapping_Temp.Id = MyMappingGuid;
                            MyMappingFunctions.Insert_Mapping(Mapping_Temp, sUser, Kurzmalweg_Temp.Id.ToString(), "KURZMALWEG");
                        }
                        // Reused and new mappings alike are appended, in the order the remote
                        // offers arrived.
                        Kurzmalweg_Temp.L_A.Add(Mapping_Temp);
                    }
                }
            }
            catch (Exception Exc)
            {
                // Errors are logged and swallowed. The model is returned with whatever L_A entries
                // were added before the failure.
                MyGlobalFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod()?.Name, Exc.Message, Exc.StackTrace);
            }

            //Rückgabe
            return Kurzmalweg_Temp;
        }

        #endregion

        #region Insert
        /// <summary>
        /// Inserts one row with a freshly generated Guid. That Guid is not written back to
        /// Kurzmalweg_Temp, so the protocol entry uses the object's own Id. The flags are
        /// concatenated as True/False text, and DateTime.Now as text in the current culture.
        /// </summary>
        public bool Insert_Kurzmalweg(Kurzmalweg Kurzmalweg_Temp, string sUser)
        {
            //Vars
            Functions MyGlobalFunctions = new Functions();
            SqlFunctions MySQL = new SqlFunctions();

            
            try
            {
                //Störung merken
                bool bCheckError = false;

                // A null model skips every write, and the method returns true.
                if (Kurzmalweg_Temp != null)
                {
                    //Mappings
                    MappingFunctions MyMappingFunctions = new MappingFunctions();

                    //insert Daten
                    try
                    {
                        var sSQL = "insert SCHNITTSTELLE_KURZMALWEG (ID, HOTEL_ID, AKTIV, HOTELID_KURZMALWEG, VERFUEGBARKEITEN, RESERVIERUNGEN, ANREISE, GEAENDERT_VON, GEAENDERT_DATUM) values ('" + Guid.NewGuid() + "', '" + MyGlobalFunctions.Check_Eingaben(Kurzmalweg_Temp.sHotelId, true) + "', '" + Kurzmalweg_Temp.bAktiv + "', '" + MyGlobalFunctions.Check_Eingaben(Kurzmalweg_Temp.sHotelIdKurzmalweg, true).Trim() + "', '" + Kurzmalweg_Temp.bVerfuegbarkeiten + "', '" + Kurzmalweg_Temp.bReservierungen + "', '" + Kurzmalweg_Temp.bAnreise + "', '" + MyGlobalFunctions.Check_Eingaben(sUser, true) + "', '" + DateTime.Now + "')";
                        MySQL.Save_DataToDatabase(sSQL);
                    }
                    catch (Exception Exc)
                    {
                        MyGlobalFunctions.Write_ProtokollFehler(Kurzmalweg_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod()?.Name, Exc.Message, Exc.StackTrace);

                        // A failed insert is only flagged here. The protocol entry is still
                        // written, and the method then returns false.
                        bCheckError = true;
                    }

                    //Daten in Protokoll speichern
                    MyGlobalFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Kurzmalweg)), Kurzmalweg_Temp, "ERSTELLEN", "Schnittstelle_Kurzmalweg", sUser, Kurzmalweg_Temp.sHotelId, Kurzmalweg_Temp.Id.ToString());
                }

                //Rückgabe
                if (bCheckError)
                {
                    return false;
                }

                return true;
            }
            catch (Exception Exc)
            {
                // Failures outside the insert itself, such as in the protocol write, also end in a
                // logged error and false.
                MyGlobalFunctions.Write_ProtokollFehler(Kurzmalweg_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod()?.Name, Exc.Message, Exc.StackTrace);
                
                //Fehler
                return false;
            }
        }
        #endregion

        #region Update
        /// <summary>
        /// Updates the row found by ID. HOTEL_ID is not changed. The mapping update, the
        /// availability save and the protocol entry run even when the row update failed; any
        /// failing step makes the result false. A null model returns true without writing.
        /// </summary>
        public bool Update_Kurzmalweg(Kurzmalweg Kurzmalweg_Temp, string sUser)
        {
            //Vars
            Functions MyGlobalFunctions = new Functions();
            SqlFunctions MySQL = new SqlFunctions();

            
            try
            {
                //Störung merken
                bool bCheckError = false;

                if (Kurzmalweg_Temp != null)
                { 
                    //Mappings
                    MappingFunctions MyMappingFunctions = new MappingFunctions();

                    //update Daten
                    try
                    {
                        // Only the flags, the trimmed remote id and the change user and date are
                        // rewritten. The WHERE clause uses the Guid's default string form.
                        var sSQL = "update SCHNITTSTELLE_KURZMALWEG set AKTIV='" + Kurzmalweg_Temp.bAktiv + "', HOTELID_KURZMALWEG='" + MyGlobalFunctions.Check_Eingaben(Kurzmalweg_Temp.sHotelIdKurzmalweg, true).Trim() + "', VERFUEGBARKEITEN='" + Kurzmalweg_Temp.bVerfuegbarkeiten + "', RESERVIERUNGEN='" + Kurzmalweg_Temp.bReservierungen + "', ANREISE='" + Kurzmalweg_Temp.bAnreise + "', GEAENDERT_VON='" + MyGlobalFunctions.Check_Eingaben(sUser, true) + "', GEAENDERT_DATUM='" + DateTime.Now + "' where ID='" + Kurzmalweg_Temp.Id + "'";
                        MySQL.Save_DataToDatabase(sSQL);
                    }
                    catch (Exception Exc)
                    {
                        MyGlobalFunctions.Write_ProtokollFehler(Kurzmalweg_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod()?.Name, Exc.Message, Exc.StackTrace);

                        bCheckError = true;
                    }

                    //Mappings aktualisieren
                    if (!MyMappingFunctions.Update_Mapping(Kurzmalweg_Temp, "KURZMALWEG", sUser))
                    {
                        // Update_Mapping receives the whole model, so the mapping lists loaded by
                        // Get_Kurzmalweg are saved here.
                        bCheckError = true;
                    }

                    //Verfügbarkeiten
                    if (!MyGlobalFunctions.Save_ZurueckgehalteneVerfuegbarkeiten(Kurzmalweg_Temp, Kurzmalweg_Temp.sHotelId, "KURZMALWEG", sUser, Kurzmalweg_Temp.Id.ToString()))
                    {
                        // The held-back availabilities are saved under the account's Id for system
                        // KURZMALWEG.
                        bCheckError = true;
                    }

                    //Daten in Protokoll speichern
                    MyGlobalFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Kurzmalweg)), Kurzmalweg_Temp, "BEARBEITEN", "Schnittstelle_Kurzmalweg", sUser, Kurzmalweg_Temp.sHotelId, Kurzmalweg_Temp.Id.ToString());
                }

                //Rückgabe
                if (bCheckError)
                {
                    return false;
                }

                return true;
            }
            catch (Exception Exc)
            {
                // Errors outside the inner try, such as in the protocol write, are logged and
                // turned into false.
                MyGlobalFunctions.Write_ProtokollFehler(Kurzmalweg_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod()?.Name, Exc.Message, Exc.StackTrace);
                
                //Fehler
                return false;
            }
        }
        #endregion

        #region Delete
        /// <summary>
        /// Löscht alle Daten eines Kurzmalweg Accounts
        /// </summary>
        /// <param name="Kurzmalweg_Temp"></param>
        /// <param name="sUser"></param>
        /// <returns></returns>
        public bool Delete_Kurzmalweg(Kurzmalweg Kurzmalweg_Temp, string sUser)
        {
            //Vars
            Functions MyGlobalFunctions = new Functions();
            // Deletes by hotel id and remote account id, not by ID, so every row with that pair is
            // removed. Mappings and availabilities are not touched here. The protocol entry is
            // keyed by the remote id. A null model returns true.
            SqlFunctions MySQL = new SqlFunctions();
            

            //Meldung
            try
            {
                if (Kurzmalweg_Temp != null)
                {
                    //Schnittstellen löschen
                    MySQL.Save_DataToDatabase("delete from SCHNITTSTELLE_KURZMALWEG where HOTEL_ID='" + MyGlobalFunctions.Check_Eingaben(Kurzmalweg_Temp.sHotelId, true) + "' and HOTELID_KURZMALWEG='" + MyGlobalFunctions.Check_Eingaben(Kurzmalweg_Temp.sHotelIdKurzmalweg, true) + "'");
                    
                    //Daten in Protokoll speichern
                    MyGlobalFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Kurzmalweg)), Kurzmalweg_Temp, "LOESCHEN", "Schnittstelle_Kurzmalweg", sUser, Kurzmalweg_Temp.sHotelId, Kurzmalweg_Temp.sHotelIdKurzmalweg);
                }

                //Rückgabe
                return true;
            }
            catch (Exception Exc)
            {
                // Any failure, including one in the delete statement itself, is logged and
                // reported as false.
                MyGlobalFunctions.Write_ProtokollFehler(Kurzmalweg_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod()?.Name, Exc.Message, Exc.StackTrace);
                
                //Fehler
                return false;
            }
        }
        #endregion

        #region Vollmeldung
        /// <summary>
        /// Für die Vollmeldung wird bei jedem Serivcenutzung einfach ein Eintrag in der Jobs Tabelle gesetzt.
        /// </summary>
        /// <param name="sHotelId"></param>
        public void Add_Vollmeldung(string sHotelId)
        {
            //Vars
            Functions MyGlobalFunctions = new Functions();
            // Queues a full-report job for the hotel. The job is added only when no VOLLMELDUNG
            // row for KURZMALWEG and this hotel exists yet, so repeated calls add no second row
            // while one exists. A null hotel id does nothing.
            SqlFunctions MySQL = new SqlFunctions();
            

            try
            {
                //SQL - Anweisungen
                if (sHotelId != null)
                { 
                    //Vollmeldung vorhanden
                    var MyDataTable = MySQL.Get_DataFromDatabase("select * from JOBS where ART='VOLLMELDUNG' and SYSTEM='KURZMALWEG' and HOTEL_ID='" + MyGlobalFunctions.Check_Eingaben(sHotelId, true) + "'");

                    // A null table and an empty table are both treated as "no job yet", and in
                    // either case the insert runs.
                    if (MyDataTable == null || MyDataTable.Rows.Count == 0)
                    {
                        //Daten als Jobs setzen
                        var sSQL = "insert JOBS (ART, SYSTEM, HOTEL_ID) values ('VOLLMELDUNG', 'KURZMALWEG', '" + MyGlobalFunctions.Check_Eingaben(sHotelId, true) + "')";
                            
                        MySQL.Save_DataToDatabase(sSQL);
                    }
                }
            }
            catch (Exception Exc)
            {
                // Errors are logged and rethrown to the caller.
                MyGlobalFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod()?.Name, Exc.Message, Exc.StackTrace);
                
                //Fehler
                throw;
            }
        }
        #endregion
    }
}
