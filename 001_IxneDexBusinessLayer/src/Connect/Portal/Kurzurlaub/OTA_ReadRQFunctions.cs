/*
 * Fetches reservations from the Kurzurlaub portal for each hotel linked to that interface.
 * GetReservierungen reads the hotel IDs and looks up each hotel's Kurzurlaub entries through
 * KurzurlaubFunctions. For each entry it builds an OTA_ReadRQ, serializes it and posts it, then
 * passes usable responses to OTA_HotelResNotifRSFunctions.SaveReservierung. Request and response
 * are both written to the webservice protocol before any check is made. Errors for a single entry
 * are logged and mailed without stopping the loop, while errors outside it end the run for all
 * remaining hotels.
 */
using System;
using System.Data;
using System.Reflection;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;

namespace IxneDex.BusinessLayer.Connect.Portal.Kurzurlaub
{
    public class OTA_ReadRQFunctions
    {
        public OTA_ReadRQFunctions()
        {
        }

        /// <summary>
        /// OTA_ReadRQ - Reservierungen
        /// </summary>
        public void GetReservierungen()
        {
            // Functions is created outside the try so that the outer catch can still use it for
            // logging.
            var uf = new Functions();
            try
            {
                var kuf = new KurzurlaubFunctions();
                var hf = new OTA_HotelResNotifRSFunctions();

                var dtHotelIds = uf.Get_HotelIdsZurSchnittstelle("KURZURLAUB", "", "");
                if (dtHotelIds != null)
                {
                    for (var i = 0; i < dtHotelIds.Rows.Count; i++) // For each Hotel in DataTable Hotels
                    {
                        var sHotelId = uf.Check_NullValues(dtHotelIds.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // A hotel whose list is null is skipped without a log line. An empty list
                        // still writes the log line but sends no request.
                        var lKurzurlaub = kuf.Get_KurzurlaubListe(sHotelId);
                        if (lKurzurlaub != null)
                        {
                            uf.Write_SchnittstelleAblaufProtokoll("Kurzurlaub - Hotel-ID: " + sHotelId, "ConnectReservierungen");

                            for (var x = 0; x < lKurzurlaub.Count; x++)
                            {
                                // The inner try isolates each Kurzurlaub entry, so a failed
                                // request for one portal ID is reported with the hotel ID and the
                                // loop moves on to the next entry.
                                try
                                {
                                    // Target depends on demo status: demo hotels send "Test" and
                                    // all others send "Production". RequestorID carries the
                                    // portal-side hotel ID from the list entry, not the internal
                                    // HOTEL_ID.
                                    var oRequest = new OTA_ReadRQ.Reservierungen
                                    {
                                        Target = uf.Check_DemoAccount(sHotelId) ? "Test" : "Production",
                                        Version = "2.0",
                                        POS = new OTA_ReadRQ.POS
                                        {
                                            Source = new OTA_ReadRQ.Source
                                            {
                                                AgentDutyCode = Common.sSystemKurzurlaubAgentdutycode,
                                                RequestorID = new OTA_ReadRQ.RequestorID
                                                {
                                                    ID = lKurzurlaub[x].sHotelIdKurzurlaub,
                                                    Type = "4"
                                                }
                                            }
                                        }
                                    };

                                    var oSerializer = new XmlSerializer(typeof(OTA_ReadRQ.Reservierungen));
                                    var oNamespaces = new XmlSerializerNamespaces();
                                    // Registering the empty prefix for the OTA namespace makes it
                                    // the default xmlns on the root instead of a generated prefix.
                                    // It also drops the xsi/xsd declarations that XmlSerializer
                                    // adds otherwise.
                                    oNamespaces.Add("", "http://www.opentravel.org/OTA/2003/05");

                                    var sRequestXml = uf.Get_ResponseXml(oSerializer, oRequest, oNamespaces, "UTF-8");
                                    uf.Write_ProtokollWebservice("Connect", sRequestXml, "OTA_ReadRQ", "OTA_ReadRQ Request", sHotelId, "Kurzurlaub");
                                    // The request is posted with the Kurzurlaub user name and
                                    // password taken from Common.
                                    var sResponse = uf.Send_Request("https://www.kurzurlaub.de/ota/api/Read", sRequestXml, Common.sSystemKurzurlaubBenutzername, Common.sSystemKurzurlaubPasswort, "text/xml", false, null, "POST", "", null, false, "");
                                    uf.Write_ProtokollWebservice("Connect", sResponse, "OTA_ReadRQ", "OTA_ReadRQ Response", sHotelId, "Kurzurlaub");

                                    // ToUpper makes the error-tag check case-insensitive. A blank
                                    // response, or any response containing OTA_ErrorRS, is only
                                    // logged and never saved.
                                    if (!String.IsNullOrWhiteSpace(sResponse) && !sResponse.ToUpper().Contains("OTA_ERRORRS"))
                                    {
                                        hf.SaveReservierung(sHotelId, sResponse);
                                    }
                                }
                                catch (Exception e)
                                {
                                    uf.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                                    uf.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The outer catch covers reading the hotel IDs and each hotel's list. It logs with
                // an empty hotel ID, and any hotels after the failing one are not processed in
                // this run.
                uf.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                uf.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }
        }
    }
}
