/*
 * Nested classes that XmlSerializer writes as an OTA_ReadRQ document in the OTA 2003/05 namespace.
 * The root, BuchungenRQ, holds string attributes, a POS chain (Source, then RequestorID and
 * BookingChannel) and a ReadRequests list of HotelReadRequest items.
 * OTA_ReadRQFunctions.Get_Reservierungen fills one root per hotel and serializes it as the request
 * body. These POS, Source, RequestorID and BookingChannel classes have the same shape as those in
 * OTA_HotelResNotifRQ. They are still separate types, so values cannot be assigned from one set to
 * the other.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Cultuzz
{
    public class OTA_ReadRQ
    {
        #region OTA_ReadRQ Anfrage

        /// <summary>
        /// Request root. Attributes are plain strings that the serializer writes as given, and a
        /// null attribute is omitted.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "OTA_ReadRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class BuchungenRQ
        {
            //-------------------------------------------------
            //Attribute
            //-------------------------------------------------
            [XmlAttribute("Target")]
            public String sTarget { get; set; }
            [XmlAttribute("TimeStamp")]
            public String sTimeStamp { get; set; }
            [XmlAttribute("Version")]
            public String sVersion { get; set; }
            [XmlAttribute("PrimaryLangID")]
            public String sPrimaryLangID { get; set; }
            [XmlAttribute("ReservationType")]
            public String sReservationType { get; set; }
            [XmlAttribute("ReqRespVersion")]
            public String sReqRespVersion { get; set; }

            //-------------------------------------------------
            //Einfache Unterklasse
            //-------------------------------------------------
            [XmlElement("POS")]
            public POS POS { get; set; }
            //-------------------------------------------------
            //Liste Unterklasse
            //-------------------------------------------------
            [XmlArray("ReadRequests")]
            [XmlArrayItem(typeof(HotelReadRequest), ElementName = "HotelReadRequest")]
            public List<OTA_ReadRQ.HotelReadRequest> List_HotelReadRequest { get; set; }

            /// <summary>
            /// Creates POS and the request list so that Add works at once. Get_Reservierungen
            /// replaces POS through its object initializer and then adds a single HotelReadRequest.
            /// </summary>
            public BuchungenRQ()
            {
                POS = new POS();
                List_HotelReadRequest = new List<HotelReadRequest>();
            }
        }

        [Serializable]
        [XmlRoot("POS")]
        public class POS
        {
            [XmlElement("Source")]
            public Source Source { get; set; }

            public POS ()
            {
                Source = new Source();
            }
        }
        
        /// <summary>
        /// Source has no constructor, so RequestorID and BookingChannel stay null and are left out
        /// of the XML unless the caller sets them.
        /// </summary>
        [Serializable]
        [XmlRoot("Source")]
        public class Source
        {
            [XmlAttribute("AgentSine")]
            public String sAgentSine { get; set; }
            [XmlAttribute("AgentDutyCode")]
            public String sAgentDutyCode { get; set; }

            [XmlElement("RequestorID")]
            public RequestorID RequestorID { get; set; }
            [XmlElement("BookingChannel")]
            public BookingChannel BookingChannel { get; set; }
        }
        
        [Serializable]
        [XmlRoot("RequestorID")]
        public class RequestorID
        {
            [XmlAttribute("Type")]
            public String sType { get; set; }
            [XmlAttribute("ID")]
            public String sID { get; set; }
            [XmlAttribute("ID_Context")]
            public string sIDContext { get; set; }
        }
        
        [Serializable]
        [XmlRoot("BookingChannel")]
        public class BookingChannel
        {
            [XmlAttribute("Type")]
            public String sType { get; set; }
        }
        
        /// <summary>
        /// Each list item becomes one HotelReadRequest element inside ReadRequests, with the hotel
        /// code and its context as attributes.
        /// </summary>
        [Serializable]
        [XmlRoot("HotelReadRequest")]
        public class HotelReadRequest
        {
            [XmlAttribute("HotelCode")]
            public String sHotelCode { get; set; }
            [XmlAttribute("HotelCodeContext")]
            public String sHotelCodeContext { get; set; }
        }
        #endregion
    }
}
