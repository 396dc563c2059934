/*
 * Builds a cancellation request for one reservation, posts it to a caller-given endpoint, and
 * updates reservation status from the reply. Send_Stornierung first checks that the hotel's
 * interface is enabled for the given system and loads the hotel's settings to get the white-label
 * ID. It then asks Create_Xml for the request bodies and posts each one. Each reply is
 * deserialized into OTA_CancelRS.AntwortStornierung, and every returned UniqueID of Type "14" is
 * marked through Set_StatusReservierungAbgeholt. Failures in either method are written to the
 * error log and emailed, never rethrown, so callers cannot tell whether the cancellation went out.
 */
using IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Channelmanager;
using IxneDex.BusinessLayer.Admin.Verwaltung;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Smarthotel
{
    public class OTA_CancelRQFunctions
    {
        public OTA_CancelRQFunctions()
        {
        }
        /// <summary>
        /// sSystem is trimmed and upper-cased only for the interface check; its raw value is what
        /// goes into the log entries. sLink is both the target URL and the prefix of the log
        /// labels.
        /// </summary>
        public void Send_Stornierung(Reservierung Reservierung_Temp, string sSystem, string sLink)
        {
            Functions functions_Temp = new Functions();
            try
            {
                // When the check fails, nothing is built, sent or logged.
                if (functions_Temp.Check_Schnittstelle(Reservierung_Temp.sHotelId, sSystem.Trim().ToUpper(), "", false) == true)
                {
                    SmarthotelFunctions smarthotelFunctions_Temp = new SmarthotelFunctions();
                    Admin.Schnittstellen.SendendeSysteme.Channelmanager.Smarthotel Smarthotel_Temp = smarthotelFunctions_Temp.Get_Smarthotel(Reservierung_Temp.sHotelId);

                    List<string> lXml = new List<string>();
                    // Create_Xml returns at most one body, or an empty list if the reservation is
                    // null or building fails; then the loop below does not run.
                    lXml = Create_Xml(Reservierung_Temp);

                    // Abfragekriterien erstellen
                    
                    NameValueCollection nvc = new NameValueCollection
                    {
                        { "WhiteLabelID", Smarthotel_Temp.sWhiteLabelId }
                    };

                    // Holt die Daten vom Server mit den Abfragedaten

                    for (int i = 0; i < lXml.Count; i++)
                    {
                        // The white-label collection is passed unchanged with every request in the
                        // loop.
                        string sResponse = functions_Temp.Send_Request(sLink, lXml[i], "", "", "text/xml", false, nvc, "POST", "", null, false, "");

                        XmlSerializer deserializer = new XmlSerializer(typeof(OTA_CancelRS.AntwortStornierung));
                        // A reply that is not well-formed XML, or whose root is not OTA_CancelRS,
                        // makes Deserialize throw. That jumps to the catch block, so this
                        // iteration's request and response are never written to the webservice
                        // log.
                        OTA_CancelRS.AntwortStornierung AntwortStornierung_Temp = (OTA_CancelRS.AntwortStornierung)deserializer.Deserialize(new StringReader(sResponse));

                        if (AntwortStornierung_Temp != null)
                        {
                            // A reply without a Success element leaves Success null, so no status
                            // is changed even if UniqueIDs are present.
                            if (AntwortStornierung_Temp.Success != null && AntwortStornierung_Temp.List_UniqueID != null)
                            {
                                for (int j = 0; j < AntwortStornierung_Temp.List_UniqueID.Count; j++)
                                {
                                    // Only IDs with Type exactly "14" are acted on; all other
                                    // types are ignored.
                                    if (AntwortStornierung_Temp.List_UniqueID[j].ID != null && AntwortStornierung_Temp.List_UniqueID[j].Type != null && AntwortStornierung_Temp.List_UniqueID[j].Type == "14")
                                    {
                                        functions_Temp.Set_StatusReservierungAbgeholt(AntwortStornierung_Temp.List_UniqueID[j].ID.ToString(), Reservierung_Temp.sHotelId, true);
                                    }
                                }
                            }
                        }

                        // Logging happens after the status updates, so a throw in
                        // Set_StatusReservierungAbgeholt also skips these entries.
                        functions_Temp.Write_ProtokollWebservice("Connect", lXml[i], "OTA_CancelRQ", sLink + " Request", Reservierung_Temp.sHotelId, sSystem);
                        functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_CancelRQ", sLink + " Response", Reservierung_Temp.sHotelId, sSystem);
                    }
                }
            }
            catch (Exception e)
            {
                functions_Temp.Write_ProtokollFehler(Reservierung_Temp.sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                functions_Temp.Write_EmailFehler(Reservierung_Temp.sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }
        }

        /// <summary>
        /// Returns the serialized request as a single-entry list. On any exception it returns what
        /// was collected so far, which is empty because the Add is the last step.
        /// </summary>
        private List<string> Create_Xml(Reservierung Reservierung_Temp)
        {
            List<string> lXml_Temp = new List<string>();
            Functions functions_Temp = new Functions();
            try
            {
                if (Reservierung_Temp != null)
                {
                    OTA_CancelRQ.AnfrageStornierung AnfrageStornierung_Temp = new OTA_CancelRQ.AnfrageStornierung();

                    // The "o" format gives an ISO 8601 round-trip timestamp in UTC.
                    AnfrageStornierung_Temp.sTimeStamp = DateTime.UtcNow.ToString("o");
                    AnfrageStornierung_Temp.sVersion = "1.0";
                    AnfrageStornierung_Temp.sPrimaryLangID = "eng";
                    AnfrageStornierung_Temp.sTarget = "Production";
                    // The date parts are added as integers before the time string is appended, and
                    // local time is used rather than UTC. Example: 5 March 2024 at 14:07:09 gives
                    // 5+3+2024-1000 = 1032, then "140709", so the token is "1032140709".
                    AnfrageStornierung_Temp.sEchoToken = Convert.ToInt32(DateTime.Now.Day) + Convert.ToInt32(DateTime.Now.Month) + Convert.ToInt32(DateTime.Now.Year) - 1000 + DateTime.Now.ToString("HHmmss");
                    AnfrageStornierung_Temp.POS = new OTA_CancelRQ.POS
                    {
                        Source = new OTA_CancelRQ.Source
                        {
                            sAgentDutyCode = "CA2",
                            RequestorID = new OTA_CancelRQ.RequestorID
                            {
                                sID = Common.sSystemIdSmarthotel,
                                sMessagePassword = "MESSAGE_PASSWORD_PLACEHOLDER"
                            }
                        }
                    };

                    // The default ID is the reservation number and the suffix joined by a hyphen,
                    // e.g. sResNr "4711" with iResZusatz 2 gives "4711-2".
                    AnfrageStornierung_Temp.UniqueID.sID = Reservierung_Temp.sResNr + "-" + Reservierung_Temp.iResZusatz.ToString();
                    AnfrageStornierung_Temp.UniqueID.sID_Context = "20072";
                    AnfrageStornierung_Temp.UniqueID.sType = "15";
                    // Assigning through this chain requires UniqueID, TPA_Extensions and HotelInfo
                    // to be non-null already.
                    AnfrageStornierung_Temp.UniqueID.TPA_Extensions.HotelInfo.sHotelCode = Reservierung_Temp.sHotelId;

                    // The external reservation number replaces the internal ID only when both it
                    // and the source are non-blank, and the trimmed, upper-cased source neither
                    // contains "IXNEDEX" nor equals "CLEO". For example, a source of " cleo "
                    // becomes "CLEO", so the internal "4711-2" is kept.
                    if (string.IsNullOrWhiteSpace(Reservierung_Temp.sResNrFremd) == false && string.IsNullOrWhiteSpace(Reservierung_Temp.sQuelle) == false && Reservierung_Temp.sQuelle.Trim().ToUpper().Contains("IXNEDEX") == false && Reservierung_Temp.sQuelle.Trim().ToUpper() != "CLEO")
                    {
                        AnfrageStornierung_Temp.UniqueID.sID = Reservierung_Temp.sResNrFremd;
                    }

                    // Anfrage
                    
                    var ns = new XmlSerializerNamespaces();
                    ns.Add(string.Empty, string.Empty);
                    var SerializerRQ = new XmlSerializer(typeof(OTA_CancelRQ.AnfrageStornierung));

                    // The first 39 characters of the serialized text are cut off before it is
                    // queued. A result shorter than that throws ArgumentOutOfRangeException, which
                    // the catch block below handles.
                    lXml_Temp.Add(functions_Temp.Get_ResponseXml(SerializerRQ, AnfrageStornierung_Temp, null, "UTF-8").Substring(39));
                }

                return lXml_Temp;
            }
            catch (Exception e)
            {
                functions_Temp.Write_ProtokollFehler(Reservierung_Temp.sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                functions_Temp.Write_EmailFehler(Reservierung_Temp.sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);

                return lXml_Temp;
            }
        }
    }
}
