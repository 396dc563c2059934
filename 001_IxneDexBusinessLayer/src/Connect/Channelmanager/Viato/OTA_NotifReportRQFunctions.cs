/*
 * Serializes a prepared OTA_NotifReportRQ message and posts it to a fixed endpoint, then writes
 * the request and response to the webservice log under the system name "Viato". Unlike the read
 * request, the full serialized text is sent without cutting any leading characters. Errors are
 * logged and emailed, then rethrown to the caller.
 */
using System;
using System.Xml.Serialization;
using System.Reflection;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Viato
{
    public class OTA_NotifReportRQFunctions
    {
        public OTA_NotifReportRQFunctions()
        {
        }

        /// <summary>
        /// sHotelId is used only for logging; the message body is taken entirely from the passed
        /// object.
        /// </summary>
        public void Send_ReservierungSuccess(OTA_NotifReportRQ.ReservierungenSuccess ReservierungenSuccess_Temp, string sHotelId)
        {
            Functions functions_Temp = new Functions();

            try
            {
                var SerializerRQ = new XmlSerializer(typeof(OTA_NotifReportRQ.ReservierungenSuccess));
                string sXmlRequest = functions_Temp.Get_ResponseXml(SerializerRQ, ReservierungenSuccess_Temp, null, "UTF-8");

                // Holt die Daten vom Server mit den Abfragedaten

                string sResponse = functions_Temp.Send_Request("http://cmm3.cm/ix/ota", sXmlRequest, "", "", "text/xml", false, null, "POST", "", null, false, "");

                // The log entries are written only after Send_Request returns, so a failed send
                // leaves only the error entries.
                functions_Temp.Write_ProtokollWebservice("Connect", sXmlRequest, "OTA_NotifReportRQ", " Request", sHotelId, "Viato");
                functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_NotifReportRQ", " Response", sHotelId, "Viato");
            }
            catch (Exception e)
            {
                functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);

                // The bare throw keeps the original stack trace for the caller.
                throw;
            }
        }
    }
}
