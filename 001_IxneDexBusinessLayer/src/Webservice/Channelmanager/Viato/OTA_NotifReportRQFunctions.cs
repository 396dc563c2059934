/*
 * Serializes a ReservierungenSuccess with UTF-8 requested and posts it to a fixed endpoint, then
 * writes both the sent XML and the reply to the webservice log for the given hotel; the reply is
 * not used otherwise.
 */
using System;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Viato
{
    public class OTA_NotifReportRQFunctions
    {
        #region Send_ReservierungSuccess
        public void Send_ReservierungSuccess(OTA_NotifReportRQ.ReservierungenSuccess ReservierungenSuccess_Temp, string sHotelId)
        {
            Functions Functions = new Functions();

            try
            {
                XmlSerializer xmlSerializer_Temp = new XmlSerializer(typeof(OTA_NotifReportRQ.ReservierungenSuccess));
                string s_Temp = Functions.Get_ResponseXml(xmlSerializer_Temp, ReservierungenSuccess_Temp, null, "UTF-8");
                string s_Response = Functions.Send_Request("http://cmm3.cm/ix/ota", s_Temp, "", "", "text/xml", false, null, "POST", "", null, false, "");

                // Logging happens only after Send_Request returns, so a failed send leaves no
                // request entry here; the failure is logged and emailed as an error and rethrown
                // instead.
                Functions.Write_ProtokollWebservice("Webservice", s_Temp, "OTA_NotifReportRQ", " Request", sHotelId, "Viato", null, null);
                Functions.Write_ProtokollWebservice("Webservice", s_Response, "OTA_NotifReportRQ", " Response", sHotelId, "Viato", null, null);
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion
    }
}
