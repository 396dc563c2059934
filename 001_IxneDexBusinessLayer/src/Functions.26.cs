/*
 * Reads pending change entries from the CONNECT table, removes stale duplicates from it, looks up
 * coordinates for a place, emails a hotel about a booked category that has no mapping yet, sends
 * HTTP and SOAP requests with up to five attempts, and turns strings into typed values, XML or
 * JSON. Change reads join CONNECT to the table named by the change kind and filter on per-portal
 * flag columns. The request senders reuse one pattern: build a fresh request per attempt, retry on
 * a TLS channel failure, and on other HTTP errors return the server's error body or the exception
 * message as text. Most methods log failures through Write_ProtokollFehler, many also through
 * Write_EmailFehler, and then either rethrow or return a neutral default such as "", 0 or false.
 * The request senders also change the process-wide ServicePointManager.SecurityProtocol.
 */
using IxneDex.Database;
using Newtonsoft.Json;
using System;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer
{
    public partial class Functions
    {
        /// <summary>
        /// Returns the CONNECT entries for one change kind (the MENUE value), each joined to its
        /// data row, newest first. bHrs selects which portal flags must still be False, and
        /// bCheckEintraege skips that filter. As a side effect, it deletes older duplicate entries
        /// from CONNECT, keeping one entry per data row and day.
        /// </summary>
        public DataTable Get_Aenderungen(string sArtAenderung, bool bCheckEintraege = false, bool bHrs = false)
        {
            try
            {
                SqlFunctions sqlFunctions = new SqlFunctions();

                DataTable DataTable_Temp = new DataTable();
                // The column list ends with a comma, so each query below must append at least one
                // table-specific column after it.
                string sSpalten = "C.NUMMER, C.DATENSATZ_ID, C.MENUE, C.HOTEL_ID, C.DATUM, C.JAHR, C.TAG, C.WERT_NEU, " +
                    "C.BOOKING, C.HRS, C.EXPEDIA, C.LANLAVIK, C.MYHOTELSHOP, C.GOOGLEHOTELS, C.TRAVELSELLER, C.KURZURLAUB, C.KURZMALWEG, C.FERATEL, C.TOMAS,";

                // The change kind is filtered through Check_Eingaben here and again where it is
                // used as a table name.
                string sWhere = "where MENUE='" + Check_Eingaben(sArtAenderung) + "'";
                string sOrderBy = "order by DATUM desc";

                // With bCheckEintraege set, no portal flag filter is added, so every entry for
                // this MENUE is returned, whatever its delivery state.
                if (!bCheckEintraege)
                {
                    if (bHrs)
                    {
                        // string.Format writes the bool as the text False, so the clause becomes "
                        // and HRS='False'". Only entries that HRS has not yet taken are kept.
                        sWhere += string.Format(" and HRS='{0}'", false);
                    }
                    else
                    {
                        // Keeps an entry if at least one of the ten listed portals still has its
                        // flag at False. HRS is not part of this list, so HRS entries are handled
                        // only through the bHrs branch.
                        sWhere += string.Format(" and (BOOKING='{0}' or EXPEDIA='{1}' or LANLAVIK='{2}' or MYHOTELSHOP='{3}' or " +
                        "GOOGLEHOTELS='{4}' OR TRAVELSELLER='{5}' OR KURZURLAUB='{6}' OR KURZMALWEG='{7}' OR FERATEL='{8}' OR TOMAS='{9}')",
                        false, false, false, false, false, false, false, false, false, false);
                    }
                }

                // PREISE and ARRANGEMENT_PREISE need extra key columns from their price tables.
                // Every other kind joins the table of the same name and adds only KATEGORIE_ID.
                if (sArtAenderung == "PREISE")
                {
                    DataTable_Temp = sqlFunctions.Get_DataFromDatabase("select " + sSpalten + " P.KATEGORIE_ID, P.PERSONENANZAHL, P.KINDERPREISSTUFE_ID from CONNECT C " +
                        "inner join PREISE P on C.DATENSATZ_ID = P.ID " + sWhere + " " + sOrderBy);
                }
                else if (sArtAenderung == "ARRANGEMENT_PREISE")
                {
                    DataTable_Temp = sqlFunctions.Get_DataFromDatabase("select " + sSpalten + " P.ARRANGEMENT_ID, P.KATEGORIE_ID, P.PERSONENANZAHL, P.PREISTYP, P.KINDERPREISSTUFE_ID from CONNECT C " +
                        "inner join ARRANGEMENT_PREISE P on C.DATENSATZ_ID = P.ID " + sWhere + " " + sOrderBy);
                }
                else
                {
                    // For any other kind, the value of sArtAenderung becomes the joined table's
                    // name. The query then only works if such a table exists and has ID and
                    // KATEGORIE_ID columns.
                    DataTable_Temp = sqlFunctions.Get_DataFromDatabase("select " + sSpalten + " T.KATEGORIE_ID from CONNECT C " +
                        "inner join " + Check_Eingaben(sArtAenderung) + " T on C.DATENSATZ_ID = T.ID " + sWhere + " " + sOrderBy);
                }

                //Doppelte Einträge entfernen

                if (DataTable_Temp.DefaultView.ToTable(true, new string[] { "DATENSATZ_ID", "TAG" }).Rows.Count != DataTable_Temp.Rows.Count)
                {
                    // The distinct-count check above is true only when some DATENSATZ_ID/TAG pair
                    // occurs more than once. Sorting by those two columns and then DATUM
                    // descending puts each group's newest entry first and its older copies right
                    // after it. Example: (A, Mon, 10:00) then (A, Mon, 09:00); the 09:00 row is
                    // the one removed.
                    DataView DataView_Temp = DataTable_Temp.DefaultView;
                    DataView_Temp.Sort = "DATENSATZ_ID, TAG, DATUM desc";
                    DataTable_Temp = DataView_Temp.ToTable();

                    // Compares each row with the row before it, so only rows that directly follow
                    // a row with the same keys are removed, and the first row of each group
                    // survives. Both keys are compared as trimmed text.
                    for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        if (i != 0)
                        {
                            if (DataTable_Temp.Rows[i]["DATENSATZ_ID"].ToString().Trim() == DataTable_Temp.Rows[i - 1]["DATENSATZ_ID"].ToString().Trim() &&
                                DataTable_Temp.Rows[i]["TAG"].ToString().Trim() == DataTable_Temp.Rows[i - 1]["TAG"].ToString().Trim())
                            {
                                string sNummer = DataTable_Temp.Rows[i]["NUMMER"].ToString().Trim();

                                // The older duplicate is deleted from the database by its NUMMER,
                                // not only from the returned table, so later calls will not see it
                                // again.
                                sqlFunctions.Save_DataToDatabase("delete from CONNECT where NUMMER='" + sNummer + "'", false);

                                DataTable_Temp.Rows.RemoveAt(i);
                                // After RemoveAt, the next row slides into index i. Stepping back
                                // makes the loop test that row against the same surviving row, so
                                // a run of three copies loses both older ones.
                                i--;
                            }
                        }
                    }
                }

                // When duplicates were removed, the table comes back in DATENSATZ_ID, TAG, DATUM
                // order from the DataView. Otherwise it keeps the query's DATUM-descending order.
                return DataTable_Temp;
            }
            catch (Exception ex)
            {
                // Logs the failure with this class and method name, then rethrows so the caller
                // still sees the exception.
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Lists each hotel that has at least one CONNECT entry for the given change kind. Unlike
        /// Get_Aenderungen, no portal flag filter is applied.
        /// </summary>
        public DataTable Get_AenderungenHotelIds(string sArtAenderung)
        {
            try
            {
                SqlFunctions sqlFunctions = new SqlFunctions();

                return sqlFunctions.Get_DataFromDatabase("select distinct HOTEL_ID from CONNECT where MENUE='" + Check_Eingaben(sArtAenderung) + "'");
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Geocodes a place name and writes the first match's latitude, longitude and two-letter
        /// country code into the ref arguments. A ref value is only overwritten when the response
        /// contains it. If there is no match, the caller's values stay unchanged and no error is
        /// raised.
        /// </summary>
        public void Get_Koordinaten(ref string sLatitude, ref string sLongitude, ref string sLand, string sOrt)
        {
            try
            {
                string sKey = "YOUR_BING_MAPS_KEY";
                // The geocoding service's address is the setting "GeoServiceUrl" (appSettings); without it,
                // the service's own address.
                string sUrl = "http://dev.virtualearth.net/REST/v1/Locations";
                // A GeoServiceUrl appSettings entry replaces the default base address. The query
                // string is still appended to it in the same form.
                if (System.Configuration.ConfigurationManager.AppSettings["GeoServiceUrl"] != null)
                {
                    sUrl = System.Configuration.ConfigurationManager.AppSettings["GeoServiceUrl"];
                }
                // o=xml matches the XML deserialization below. The country code read into sLand
                // comes from the sCountryRegionIso2 field of the response.
                string sRequest = sUrl + "?locality=" + sOrt + "&o=xml&include=ciso2&key=" + sKey;
                // Get_XmlResponse also returns an HTTP error body as text, or null after a failure
                // it could not turn into text. A null ends in an exception from StringReader,
                // which the catch below logs and rethrows.
                string sResponse = Get_XmlResponse(sRequest);

                XmlSerializer Response_Serialize = new XmlSerializer(typeof(Geodaten.Response));
                // A body that does not match the Geodaten.Response layout, such as an error text,
                // makes Deserialize throw, which goes to the same catch.
                Geodaten.Response Response = (Geodaten.Response)Response_Serialize.Deserialize(new StringReader(sResponse));

                // Each level is checked before it is read. Only ResourceSet[0] and its Location[0]
                // are used, so later matches for an ambiguous place name are ignored.
                if (Response != null)
                {
                    if (Response.List_ResourceSet != null)
                    {
                        if (Response.List_ResourceSet.Count > 0)
                        {
                            if (Response.List_ResourceSet[0].List_Location != null)
                            {
                                if (Response.List_ResourceSet[0].List_Location.Count > 0)
                                {
                                    if (Response.List_ResourceSet[0].List_Location[0].Point != null)
                                    {
                                        if (Response.List_ResourceSet[0].List_Location[0].Point.sLatitude != null)
                                        {
                                            sLatitude = Response.List_ResourceSet[0].List_Location[0].Point.sLatitude;
                                        }

                                        if (Response.List_ResourceSet[0].List_Location[0].Point.sLongitude != null)
                                        {
                                            sLongitude = Response.List_ResourceSet[0].List_Location[0].Point.sLongitude;
                                        }
                                    }

                                    // The country is read even when Point is missing, so sLand can
                                    // change while the coordinates keep the caller's values.
                                    if (Response.List_ResourceSet[0].List_Location[0].Address != null)
                                    {
                                        if (Response.List_ResourceSet[0].List_Location[0].Address.sCountryRegionIso2 != null)
                                        {
                                            sLand = Response.List_ResourceSet[0].List_Location[0].Address.sCountryRegionIso2;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Fetches a URL and returns its body read as UTF-8. For an HTTP error, it returns the
        /// error response's body, or the exception message when that body is empty. It returns
        /// null, after logging, for any other failure.
        /// </summary>
        private string Get_XmlResponse(string sRequest)
        {
            try
            {
                HttpWebRequest HttpWebRequest_Temp = WebRequest.Create(sRequest) as HttpWebRequest;

                try
                {
                    using (HttpWebResponse HttpWebResponse_Temp = (HttpWebResponse)HttpWebRequest_Temp.GetResponse())
                    {
                        return new StreamReader(HttpWebResponse_Temp.GetResponseStream(), Encoding.UTF8).ReadToEnd();
                    }
                }
                catch (WebException ex)
                {
                    // A WebException without a response, such as a name resolution failure, leaves
                    // Response null. Reading it then throws inside this catch, and the outer catch
                    // turns that into a null return.
                    using (WebResponse Response = ex.Response)
                    {
                        using (Stream ExceptionStream = Response.GetResponseStream())
                        {
                            using (StreamReader Reader = new StreamReader(ExceptionStream))
                            {
                                string sResponse = Reader.ReadToEnd();

                                // An empty error body would give the caller nothing to go on, so
                                // the exception message takes its place.
                                if (sResponse == "")
                                {
                                    sResponse = ex.Message;
                                }

                                return sResponse;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                return null;
            }
        }

        /// <summary>
        /// Notifies a hotel by email that a reservation from a portal could not be imported because
        /// its booked category is not mapped yet. Nothing is sent when the hotel record, its EMAIL1
        /// value or a valid address is missing. A failure is logged, reported through
        /// Write_EmailFehler with the hotel id, and rethrown.
        /// </summary>
        public void Send_PortalEmailKategorieMapping(string sHotelId, string sPortal, string sReservierungsnummer, string sKategorie)
        {
            try
            {
                // Only the first returned row is used. EMAIL1 supplies the recipient and LAND
                // picks the language.
                DataTable DataTable_Temp = Get_DatenAusDatenbank(sHotelId, "HOTEL", "");

                if (DataTable_Temp != null)
                {
                    if (DataTable_Temp.Rows.Count > 0)
                    {
                        // Check_NullValues with "STRING" turns a database null into a value whose
                        // text the whitespace check below can test.
                        string sEmail = Check_NullValues(DataTable_Temp.Rows[0]["EMAIL1"], "STRING").ToString();

                        if (!string.IsNullOrWhiteSpace(sEmail))
                        {
                            string sSubject = "Neue Reservierung von " + sPortal;
                            string sText = "Die folgende Reservierung konnte nicht importiert werden, da die gebuchte Kategorie " +
                                            "noch nicht mit einer Kategorie von ixnedex gemappt wurde. \r\n" +
                                            "Sofern Sie wünschen, dass diese Kategorie mit " + sPortal + " verknüpft ist, weisen " +
                                            "Sie bitte der gebuchten Kategorie eine Kategorie aus ixnedex zu. \r\n" +
                                            "Hierzu müssen Sie sich im Selbstverwaltungsmenü von ixnedex anmelden und zum " +
                                            "Menüpunkt \"Schnittstellen - Empfangende Systeme\" wechseln. Klicken Sie dann auf " + sPortal + " " +
                                            "und weisen Sie die Kategorie zu.\r\n";
                            string sEnde = "Diese Nachricht wurde automatisch erstellt.\r\n\r\n" +
                                            "ixnedex & software GmbH\r\n" +
                                            "Musterstraße 1\r\n" +
                                            "D-12345 Musterstadt\r\n\r\n" +
                                            "Telefon: +49 (0)123 / 4567 89\r\n" +
                                            "Fax: +49 (0)123 / 4567 80\r\n" +
                                            "E-Mail: info@ixnedex.example\r\n" +
                                            "Internet: www.ixnedex.example";

                            // Any LAND value other than EnumLand.Deutschland, including one that
                            // Check_NullValues maps from a null, switches the subject, text and
                            // footer to English.
                            if ((Admin.Konfiguration.Allgemein.EnumLand)Check_NullValues(DataTable_Temp.Rows[0]["LAND"], "INT") !=
                                        Admin.Konfiguration.Allgemein.EnumLand.Deutschland)
                            {
                                sSubject = "New reservation from " + sPortal;
                                sText = "The following reservation could not be imported because the booked category has not yet been mapped with a category from ixnedex.\r\n" +
                                        "If you wish this category to be linked to " + sPortal + ", please assign a category from ixnedex to the booked category.\r\n" +
                                        "To do this, you must log into the ixnedex self-administration menu and switch to the menu item \"Interfaces - Receiving systems\". Then click on " + sPortal + " and assign the category. \r\n";
                                sEnde = "This message was generated automatically\r\n\r\n" +
                                        "ixnedex & software GmbH\r\n" +
                                        "Musterstraße 1\r\n" +
                                        "D-12345 Musterstadt\r\n\r\n" +
                                        "Phone: +49 (0)123 / 4567 89\r\n" +
                                        "Fax: +49 (0)123 / 4567 80\r\n" +
                                        "Email: <a href=\"mailto:info@ixnedex.example\">info@ixnedex.example</a>\r\n" +
                                        "Website: <a href=\"www.ixnedex.example\">www.ixnedex.example</a>";
                            }

                            // The SMTP host comes from the MailServer appSettings entry, and the
                            // port is fixed at 25.
                            SmtpClient Smtp = new SmtpClient(System.Configuration.ConfigurationManager.AppSettings["MailServer"])
                            {
                                Port = 25
                            };

                            // The body joins the explanatory text, the reservation number and
                            // booked category with translated labels, and the footer. Subject and
                            // body are sent as UTF-8.
                            MailMessage Mail = new MailMessage
                            {
                                From = new MailAddress("reservierung@booking-portal.example"),
                                Sender = new MailAddress("reservierung@booking-portal.example"),
                                Subject = sSubject,
                                Body = sText + "\r\n" +
                                        IxneDex.Translation.IBE.Beschriftung.Reservierungsnummer + ": " + sReservierungsnummer + "\r\n" +
                                        IxneDex.Translation.IBE.Beschriftung.KategorieReservierung + ": " + sKategorie + "\r\n\r\n\r\n" + sEnde,
                                SubjectEncoding = Encoding.UTF8,
                                BodyEncoding = Encoding.UTF8
                            };

                            // The Message-ID is built from the local time down to ten-thousandths
                            // of a second. Two mails sent within the same tick would get the same
                            // ID.
                            Mail.Headers.Add("Message-ID", string.Format("<{0}@{1}>", DateTime.Now.ToString("yyyyMMddHHmmssffff"), "mail.booking-portal.example"));
                            // The MailAddress constructor throws for a malformed address before
                            // the validity check below runs. That exception reaches the catch,
                            // which logs, reports and rethrows.
                            Mail.To.Add(new MailAddress(sEmail));

                            // The mail is sent only when EmailAddressAttribute accepts the
                            // address. Otherwise the method returns quietly.
                            if (new EmailAddressAttribute().IsValid(sEmail))
                            {
                                Smtp.Send(Mail);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Sends sXml to sLink with the given method, content type, headers and optional
        /// credentials, and returns the response body as text. It makes up to five attempts. On an
        /// HTTP error it returns the server's error body, or the exception message, instead of
        /// throwing. Only failures outside the HTTP call, such as writing the request body, are
        /// logged, reported and rethrown.
        /// </summary>
        public string Send_Request(string sLink, string sXml, string sBenutzername = "", string sPasswort = "", string sContent = "text/xml",
                                        bool bLaenge = false, NameValueCollection NameValueCollection_Temp = null, string sMethode = "POST", string sAccept = "",
                                        Encoding encoding = null, bool bKeinSSL = false, string sHost = "")
        {
            try
            {
                string sResponse = "";

                // Each attempt ends the loop only on success. A TLS channel failure skips straight
                // to the next attempt, and any other WebException also falls through to the next
                // attempt. After five failures, sResponse holds the text captured by the last
                // attempt that captured any.
                for (int i = 0; i < 5; i++)
                {
                    // A new HttpWebRequest is built on every attempt because one that has already
                    // sent its request cannot be sent again.
                    HttpWebRequest HttpWebRequest_Temp = (HttpWebRequest)WebRequest.Create(sLink);
                    HttpWebRequest_Temp.Method = sMethode;
                    HttpWebRequest_Temp.ContentType = sContent;

                    // Setting Host sends a different Host header from the one implied by sLink.
                    if (sHost != "")
                    {
                        HttpWebRequest_Temp.Host = sHost;
                    }

                    if (bKeinSSL)
                    {
                        HttpWebRequest_Temp.ServerCertificateValidationCallback += (object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) =>
                        {
                            return true;
                        };
                    }
                    else
                    {
                        // SecurityProtocol is a process-wide setting, so this also applies to
                        // every other connection that the process opens later.
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    }

                    if (!string.IsNullOrWhiteSpace(sAccept))
                    {
                        HttpWebRequest_Temp.Accept = sAccept;
                    }

                    // Username and password together give Basic authentication, encoded as
                    // ISO-8859-1 and then Base64. A username alone is sent as a Bearer token.
                    // Example: "u" and "p" give "Basic dTpw".
                    if (!string.IsNullOrWhiteSpace(sBenutzername) && !string.IsNullOrWhiteSpace(sPasswort))
                    {
                        string sEncoded = Convert.ToBase64String(Encoding.GetEncoding("ISO-8859-1").GetBytes(sBenutzername + ":" + sPasswort));
                        HttpWebRequest_Temp.Headers.Add("Authorization", "Basic " + sEncoded);
                    }
                    else if (!string.IsNullOrWhiteSpace(sBenutzername))
                    {
                        HttpWebRequest_Temp.Headers.Add("Authorization", "Bearer " + sBenutzername);
                    }
                    if (NameValueCollection_Temp != null)
                    {
                        // Extra headers are added after Authorization. A collection that also
                        // names Authorization adds to, or clashes with, the header set above.
                        HttpWebRequest_Temp.Headers.Add(NameValueCollection_Temp);
                    }
                    if (bLaenge)
                    {
                        // ContentLength is the character count of sXml. This matches the bytes
                        // written only when each character encodes to one byte, and otherwise the
                        // write or the request fails.
                        HttpWebRequest_Temp.ContentLength = sXml.Length;
                    }

                    // GET requests carry no body, so sXml is ignored for them.
                    if (sMethode != "GET")
                    {
                        Stream Stream_Temp = HttpWebRequest_Temp.GetRequestStream();
                        // Without an explicit encoding, the StreamWriter writes UTF-8. When one is
                        // given, a second writer on the same stream replaces the first, and the
                        // first is never written to.
                        StreamWriter Writer = new StreamWriter(Stream_Temp);
                        if (encoding != null)
                        {
                            Writer = new StreamWriter(Stream_Temp, encoding);
                        }

                        Writer.Write(sXml);
                        Writer.Close();
                    }

                    try
                    {
                        // The body is always decoded as UTF-8, whatever charset the server
                        // declares.
                        using (HttpWebResponse HttpWebResponse_Temp = (HttpWebResponse)HttpWebRequest_Temp.GetResponse())
                        {
                            sResponse = new StreamReader(HttpWebResponse_Temp.GetResponseStream(), Encoding.UTF8).ReadToEnd();

                            break;
                        }
                    }
                    catch (WebException ex)
                    {
                        // The retry test matches the exact German text of the exception for a
                        // failed SSL/TLS channel. Under any other UI language the text differs and
                        // the retry shortcut does not apply.
                        if (ex.Message == "Die Anfrage wurde abgebrochen: Es konnte kein geschützter SSL/TLS-Kanal erstellt werden..")
                        {
                            continue;
                        }
                        
                        // For any other HTTP failure the server's error body is kept. Since there
                        // is no break here, the loop still makes its remaining attempts.
                        using (WebResponse Response = ex.Response)
                        {
                            HttpWebResponse Resp = (HttpWebResponse)Response;

                            if (Resp != null)
                            {
                                using (Stream ExceptionStream = Resp.GetResponseStream())
                                {
                                    using (StreamReader Reader = new StreamReader(ExceptionStream))
                                    {
                                        sResponse = Reader.ReadToEnd();
                                    }
                                }
                            }

                            // An empty sResponse at this point is replaced by the exception
                            // message, so the caller always gets some text. A body captured by an
                            // earlier attempt is kept instead.
                            if (sResponse == "")
                            {
                                sResponse = ex.Message;
                            }
                        }
                    }
                }

                return sResponse;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Sends a SOAP request to the Kurzmalweg channel endpoint and returns the response text.
        /// It uses the stored Kurzmalweg username and the stored password hash as Basic
        /// credentials, and follows the same five-attempt and error-body rules as Send_Request.
        /// </summary>
        public string Send_RequestKurzmalweg(string sXml, string sAction, string sMethod = "POST", string sUrl = "https://extranet.kurz-mal-weg.de/ChannelManager/Soap/request")
        {
            try
            {
                string sResponse = "";
                // The credentials are encoded as ASCII, so any non-ASCII character in them becomes
                // '?' before the Base64 step.
                string sAuthInfo = Convert.ToBase64String(Encoding.ASCII.GetBytes(Common.sSystemKurzmalwegBenutzername + ":" + Common.sSystemKurzmalwegPasswortMD5Hash));

                for (int i = 0; i < 5; i++)
                {
                    HttpWebRequest Request = (HttpWebRequest)WebRequest.Create(sUrl);
                    // SOAPAction is the endpoint address plus "#" and the action name. Example:
                    // action "getRates" gives ".../request#getRates".
                    Request.Headers.Add("SOAPAction", sUrl + "#" + sAction);
                    Request.Headers.Add("cache_wsdl", "WSDL_CACHE_NONE");
                    Request.Headers.Add("soap_version", "SOAP_1_2");
                    Request.Headers.Add("trace", "true");
                    Request.Headers.Add("Authorization", "Basic " + sAuthInfo);
                    Request.ContentType = "text/xml;charset=\"utf-8\"";
                    Request.Accept = "text/xml";
                    Request.Method = sMethod;
                    
                    // A GET request sends no body, so sXml is unused for GET.
                    if (sMethod != "GET")
                    {
                        StreamWriter Writer = new StreamWriter(Request.GetRequestStream());
                        Writer.Write(sXml);
                        Writer.Close();
                    }

                    // The process-wide TLS 1.2 setting is applied here, after the request stream
                    // may already have opened the connection.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                    try
                    {
                        using (WebResponse Response = Request.GetResponse())
                        {
                            using (StreamReader Reader = new StreamReader(Response.GetResponseStream()))
                            {
                                sResponse = Reader.ReadToEnd();
                            }
                        }

                        // Only a successful read ends the loop. Every other outcome goes on to the
                        // next of the five attempts.
                        break;
                    }
                    catch (WebException ex)
                    {
                        // Same exact-message test as in Send_Request: only the German TLS channel
                        // message skips straight to the next attempt.
                        if (ex.Message == "Die Anfrage wurde abgebrochen: Es konnte kein geschützter SSL/TLS-Kanal erstellt werden..")
                        {
                            continue;
                        }

                        // A failure that carries an HTTP response yields that response's body. One
                        // without a response keeps the previous text, or falls back to the message
                        // below.
                        using (WebResponse Response = ex.Response)
                        {
                            HttpWebResponse Resp = (HttpWebResponse)Response;

                            if (Resp != null)
                            {
                                using (Stream ExceptionStream = Resp.GetResponseStream())
                                {
                                    using (StreamReader Reader = new StreamReader(ExceptionStream))
                                    {
                                        sResponse = Reader.ReadToEnd();
                                    }
                                }
                            }

                            if (sResponse == "")
                            {
                                sResponse = ex.Message;
                            }
                        }
                    }
                }

                return sResponse;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Posts sDaten to the fixed PCI proxy pull endpoint, passing sLink as the X-CC-URL header
        /// rather than calling it directly. It returns the response text and follows the
        /// five-attempt and error-body rules of Send_Request.
        /// </summary>
        public string Send_RequestDatatrans(string sLink, string sDaten, string sBenutzername = "", string sPasswort = "",
                                                string sContent = "text/xml", NameValueCollection NameValueCollection_Temp = null)
        {
            try
            {
                string sResponse = "";

                for (int i = 0; i < 5; i++)
                {
                    // A new client is created and disposed on every attempt, so the headers below
                    // are set again each time.
                    using (NoKeepAliveWebClient WebClient = new NoKeepAliveWebClient())
                    {
                        // sContent serves as both Accept and Content-Type, with "; charset=utf-8"
                        // added to the latter.
                        WebClient.Headers[HttpRequestHeader.Accept] = sContent;
                        WebClient.Headers[HttpRequestHeader.ContentType] = sContent + "; charset=utf-8";
                        WebClient.Headers.Add("X-CC-MERCHANT-ID", "YOUR_MERCHANT_ID");
                        WebClient.Headers.Add("X-CC-SIGN", "YOUR_SIGN");
                        WebClient.Headers.Add("X-CC-URL", sLink);

                        if (!string.IsNullOrWhiteSpace(sBenutzername) && !string.IsNullOrWhiteSpace(sPasswort))
                        {
                            // Only the password is trimmed. Surrounding spaces in the username
                            // stay in the Basic credentials, which are encoded as UTF-8.
                            string sBase64 = string.Format("{0}:{1}", sBenutzername, sPasswort.Trim());
                            WebClient.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(sBase64));
                        }
                        if (NameValueCollection_Temp != null)
                        {
                            // Caller headers are added last. A header name already set above makes
                            // this Add fail, which the outer catch logs, reports and rethrows.
                            WebClient.Headers.Add(NameValueCollection_Temp);
                        }

                        WebClient.Encoding = Encoding.UTF8;
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                        try
                        {
                            // UploadString sends a POST. Encoding set just before this line turns
                            // sDaten into UTF-8 bytes and decodes the reply the same way.
                            sResponse = WebClient.UploadString("https://api.pci-proxy.com/v1/pull", sDaten);

                            break;
                        }
                        catch (WebException ex)
                        {
                            // Same German TLS message test as the other senders.
                            if (ex.Message == "Die Anfrage wurde abgebrochen: Es konnte kein geschützter SSL/TLS-Kanal erstellt werden..")
                            {
                                continue;
                            }

                            using (WebResponse Response = ex.Response)
                            {
                                HttpWebResponse Resp = (HttpWebResponse)Response;
                                if (Resp != null)
                                {
                                    using (Stream ExceptionStream = Resp.GetResponseStream())
                                    {
                                        using (StreamReader Reader = new StreamReader(ExceptionStream))
                                        {
                                            sResponse = Reader.ReadToEnd();
                                        }
                                    }
                                }

                                if (sResponse == "")
                                {
                                    sResponse = ex.Message;
                                }
                            }
                        }
                    }
                }

                return sResponse;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Same as Send_RequestDatatrans, but with the test merchant headers and the sandbox pull
        /// endpoint, and without extra caller headers.
        /// </summary>
        public string Send_RequestDatatransTEST(string sLink, string sDaten, string sBenutzername = "", string sPasswort = "",
                                                string sContent = "text/xml")
        {
            try
            {
                string sResponse = "";

                for (int i = 0; i < 5; i++)
                {
                    using (NoKeepAliveWebClient WebClient = new NoKeepAliveWebClient())
                    {
                        WebClient.Headers[HttpRequestHeader.Accept] = sContent;
                        WebClient.Headers[HttpRequestHeader.ContentType] = sContent + "; charset=utf-8";
                        WebClient.Headers.Add("X-CC-MERCHANT-ID", "YOUR_TEST_MERCHANT_ID");
                        WebClient.Headers.Add("X-CC-SIGN", "YOUR_TEST_SIGN");
                        WebClient.Headers.Add("X-CC-URL", sLink);

                        if (!string.IsNullOrWhiteSpace(sBenutzername) && !string.IsNullOrWhiteSpace(sPasswort))
                        {
                            string sBase64 = string.Format("{0}:{1}", sBenutzername, sPasswort.Trim());
                            WebClient.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(sBase64));
                        }

                        WebClient.Encoding = Encoding.UTF8;
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                        try
                        {
                            // The sandbox endpoint is fixed here. sLink travels only in the
                            // X-CC-URL header.
                            sResponse = WebClient.UploadString("https://sandbox.pci-proxy.com/v1/pull", sDaten);

                            break;
                        }
                        catch (WebException ex)
                        {
                            if (ex.Message == "Die Anfrage wurde abgebrochen: Es konnte kein geschützter SSL/TLS-Kanal erstellt werden..")
                            {
                                continue;
                            }

                            using (WebResponse Response = ex.Response)
                            {
                                HttpWebResponse Resp = (HttpWebResponse)Response;

                                if (Resp != null)
                                {
                                    using (Stream ExceptionStream = Resp.GetResponseStream())
                                    {
                                        using (StreamReader Reader = new StreamReader(ExceptionStream))
                                        {
                                            sResponse = Reader.ReadToEnd();
                                        }
                                    }
                                }

                                if (sResponse == "")
                                {
                                    sResponse = ex.Message;
                                }
                            }
                        }
                    }
                }

                return sResponse;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns the trimmed element at iIndex, or "" when the array is too short.
        /// </summary>
        public string Get_Daten(string[] sArray, int iIndex)
        {
            try
            {
                // A negative iIndex passes this test and then throws. So do a null array and a
                // null element. The catch logs and reports the error, then returns "".
                if (sArray.Length > iIndex)
                {
                    return sArray[iIndex].Trim();
                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                return "";
            }
        }

        /// <summary>
        /// Returns part of one array element. A negative iIndexStart counts back from the element's
        /// end, and iLaenge -1 means everything to the end. Example: "ABCDEF" with start -2 gives
        /// "EF", and with start 2 and length 3 gives "CDE".
        /// </summary>
        public string Get_DatenTeil(string[] sArray, int iIndexArray, int iIndexStart, int iLaenge = -1)
        {
            try
            {
                // The bounds test uses the start value as passed, before a negative start is
                // turned into a position. Example: "ABCDEF" with start -2 and length 3 passes (6 ≥
                // 1), then Substring(4, 3) throws, and the catch returns "".
                if (sArray.Length > iIndexArray && sArray[iIndexArray].Length > iIndexStart && sArray[iIndexArray].Length >= (iIndexStart + iLaenge))
                {
                    // Turns a negative start into a position from the end. Example: length 6 and
                    // start -2 gives 4.
                    if (iIndexStart < 0)
                    {
                        iIndexStart = sArray[iIndexArray].Length + iIndexStart;
                    }
                    // A negative start longer than the text, such as -10 on six characters, ends
                    // up at 0 and so returns from the beginning.
                    if (iIndexStart < 0)
                    {
                        iIndexStart = 0;
                    }

                    if (iLaenge > -1)
                    {
                        return sArray[iIndexArray].Substring(iIndexStart, iLaenge);
                    }
                    else
                    {
                        return sArray[iIndexArray].Substring(iIndexStart);
                    }
                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                return "";
            }
        }

        /// <summary>
        /// Finds the first element that contains sEinstellung anywhere in it, case-sensitively, and
        /// returns the text after its first "=". Example: ["PORT=25", "HOST=x"] with "HOST" gives
        /// "x".
        /// </summary>
        public string Get_EinstellungWert(string[] sArray, string sEinstellung)
        {
            try
            {
                // Contains also matches inside longer names, so "PORT" would pick "EXPORT=1" if
                // that element came first. A null element makes Find throw, and the catch returns
                // "".
                if (Array.Find(sArray, o => o.Contains(sEinstellung)) != null)
                {
                    // Without an "=", IndexOf gives -1, and Substring(0) returns the whole
                    // element.
                    return Array.Find(sArray, o => o.Contains(sEinstellung)).Substring(Array.Find(sArray, o => o.Contains(sEinstellung)).IndexOf("=") + 1);
                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                return "";
            }
        }

        /// <summary>
        /// Treats J, 1, X and TRUE as true, ignoring case and surrounding spaces. Every other
        /// value, including null, gives false.
        /// </summary>
        public bool Get_Boolean(string sWert)
        {
            try
            {
                if (sWert.Trim().ToUpper() == "J" || sWert.Trim().ToUpper() == "1" || sWert.Trim().ToUpper() == "X" || sWert.Trim().ToUpper() == "TRUE")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Convert.ToInt32 turns null into 0. Text that is not a whole number, such as "12.5", or
        /// that is out of int range also gives 0, so 0 cannot tell a failure from a real zero.
        /// </summary>
        public int Get_Integer(string sWert)
        {
            try
            {
                return Convert.ToInt32(sWert);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Same rules as Get_Integer, for the long range.
        /// </summary>
        public long Get_Long(string sWert)
        {
            try
            {
                return Convert.ToInt64(sWert);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Accepts a comma or a dot as the decimal separator. Failures give 0.
        /// </summary>
        public decimal Get_Decimal(string sWert)
        {
            try
            {
                // Every comma becomes a dot, so "12,50" parses as 12.50. But "1.234,5" becomes
                // "1.234.5", which fails and gives 0.
                sWert = sWert.Replace(",", ".");
                // AllowDecimalPoint alone rejects signs, group separators and surrounding spaces.
                // For example, "-1" and " 5" both give 0.
                return decimal.Parse(sWert, NumberStyles.AllowDecimalPoint, new CultureInfo("en-US"));
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Parses a double, giving 0 on failure. With bPunkt the dot is the decimal separator
        /// whatever the culture. Otherwise the thread's current culture decides, so under a German
        /// culture "1,5" gives 1.5.
        /// </summary>
        public double Get_Double(string sWert, bool bPunkt = false)
        {
            try
            {
                if (bPunkt)
                {
                    return Convert.ToDouble(sWert, CultureInfo.InvariantCulture);
                }
                else
                {
                    return Convert.ToDouble(sWert);
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Serializes obj_Temp to an XML string through an XmlWriter on a memory stream, then
        /// decodes the bytes as UTF-8.
        /// </summary>
        public string Get_ResponseXml(XmlSerializer XmlSerializer_Temp, object obj_Temp, XmlSerializerNamespaces XmlSerializerNamespaces_Temp = null, string sEncoding = "UTF-8")
        {
            try
            {
                using (MemoryStream MemoryStream_Temp = new MemoryStream())
                {
                    using (XmlWriter XmlWriter_Temp = XmlWriter.Create(MemoryStream_Temp))
                    {
                        if (XmlSerializerNamespaces_Temp == null)
                        {
                            // Without caller namespaces, one empty prefix/namespace pair is used,
                            // which leaves out the default xsi and xsd namespace declarations on
                            // the root.
                            XmlSerializerNamespaces_Temp = new XmlSerializerNamespaces();
                            XmlSerializerNamespaces_Temp.Add("", "");
                        }

                        XmlSerializer_Temp.Serialize(XmlWriter_Temp, obj_Temp, XmlSerializerNamespaces_Temp);

                        // For "UTF-16", the bytes are still UTF-8. Only each occurrence of the
                        // lowercase text "utf-8" is replaced, which also changes that text inside
                        // element content.
                        if (sEncoding.Trim().ToUpper() == "UTF-16")
                        {
                            return Encoding.UTF8.GetString(MemoryStream_Temp.ToArray()).Replace("utf-8", "utf-16");
                        }
                        else
                        {
                            return Encoding.UTF8.GetString(MemoryStream_Temp.ToArray());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        public string Get_Json(object obj_Temp)
        {
            try
            {
                // Writes compact JSON on one line and leaves out every property whose value is
                // null.
                return JsonConvert.SerializeObject(obj_Temp, Newtonsoft.Json.Formatting.None,
                        new JsonSerializerSettings
                        {
                            NullValueHandling = NullValueHandling.Ignore
                        });
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Returns the ixnedex id for an external mapping value. It first asks
        /// Get_EinstellungIdZumMapping, and only when that gives Guid.Empty does it look up the row
        /// in sTabelle whose MAPPING and HOTEL_ID match. If both give nothing, it returns
        /// Guid.Empty.
        /// </summary>
        public Guid Get_IdZumMappingIxneDex(string sHotelId, string sMapping, string sSpalteSystem, string sSpalteId, string sTabelle, string sAccountId)
        {
            try
            {
                Guid GuidId_MappingEinstellung = Get_EinstellungIdZumMapping(sHotelId, sMapping, sSpalteSystem, sSpalteId, sAccountId, "");

                if (GuidId_MappingEinstellung == Guid.Empty)
                {
                    // sTabelle goes into the query as a table name, while the two values pass
                    // through Check_Eingaben. When several rows match, only the first row's ID is
                    // used.
                    DataTable DataTable_Temp = new SqlFunctions().Get_DataFromDatabase("select ID from " + sTabelle + " where MAPPING='" +
                        Check_Eingaben(sMapping) + "' and HOTEL_ID='" + Check_Eingaben(sHotelId) + "'");

                    if (DataTable_Temp.Rows.Count > 0)
                    {
                        // Check_NullValues with "GUID" supplies the value that is cast to Guid
                        // here.
                        return (Guid)Check_NullValues(DataTable_Temp.Rows[0]["ID"], "GUID");
                    }
                }

                return GuidId_MappingEinstellung;
            }
            catch (Exception ex)
            {
                // Failures are logged and reported with the hotel id, then rethrown.
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        public void Check_Mappings(string sHotelId)
        {
        }
    }
}
