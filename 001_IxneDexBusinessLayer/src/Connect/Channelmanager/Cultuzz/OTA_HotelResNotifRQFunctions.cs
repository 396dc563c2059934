/*
 * Serializes a reservation-notification root to XML text through Functions.Get_ResponseXml, using
 * UTF-8. On failure it writes an error protocol entry and an error email, then rethrows.
 */
using System;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Cultuzz
{
    public class OTA_HotelResNotifRQFunctions
    {
        public string Create_Success(OTA_HotelResNotifRQ.AntwortReservierungen AntwortReservierungen_Temp)
        {
            // Functions is created before the try block so the catch can use it. After logging,
            // "throw;" rethrows the original exception with its stack trace, so the caller still
            // sees the failure.
            Functions Functions = new Functions();
            try
            {
                //XML aufbauen (Objekt in XML umwandeln)
                XmlSerializer Serializer = new XmlSerializer(typeof(OTA_HotelResNotifRQ.AntwortReservierungen));
                String sResponse = Functions.Get_ResponseXml(Serializer, AntwortReservierungen_Temp, null, "UTF-8");

                return sResponse;
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions.Write_EmailFehler("", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
