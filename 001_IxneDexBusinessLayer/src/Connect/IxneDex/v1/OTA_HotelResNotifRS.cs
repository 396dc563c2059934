/*
 * Reads the reply to a booking message and records success. The response model maps a Success
 * element, whose presence alone matters, and an Errors list. Get_Response deserializes the reply
 * and, when Success exists, marks the reservation as picked up for that hotel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.IxneDex.v1
{
    public class OTA_HotelResNotifRS
    {
        public OTA_HotelResNotifRS()
        {
        }

        [XmlRoot("OTA_HotelResNotifRS"), Serializable]
        public class AntwortReservierungen
        {
            [XmlElement("Success")]
            public object Success { get; set; }

            [XmlArray("Errors")]
            [XmlArrayItem(typeof(Error), ElementName = "Error")]
            public List<Error> Errors { get; set; }
        }

        [XmlRoot("Error"), Serializable()]
        public class Error { [XmlElement("Text")] public string Text { get; set; } [XmlAttribute("Code")] public string Code { get; set; } }
    }

    public class OTA_HotelResNotifRSFunctions
    {
        public OTA_HotelResNotifRSFunctions()
        {
        }

        public void Get_Response(string sAntwort, string sHotelId, string sReservierungsnummer)
        {
            Functions functions = new Functions();
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(OTA_HotelResNotifRS.AntwortReservierungen));
                OTA_HotelResNotifRS.AntwortReservierungen antwortVerfügbarkeit = (OTA_HotelResNotifRS.AntwortReservierungen)serializer.Deserialize(new StringReader(sAntwort));
                // Errors in the reply are not read. A reply without Success leaves the status
                // untouched.
                if (antwortVerfügbarkeit != null && antwortVerfügbarkeit.Success != null)
                    functions.Set_StatusReservierungAbgeholt(sReservierungsnummer, sHotelId, true);
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // After logging and mailing, the error is rethrown, so the caller's catch logs it
                // again and skips its own request and response logging.
                throw;
            }
        }
    }
}
