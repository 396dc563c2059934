/*
 * Nested classes that XmlSerializer maps to and from an OTA_HotelResNotifRQ document in the OTA
 * 2003/05 namespace. The root, AntwortReservierungen, holds string attributes, a POS chain
 * (Source, then RequestorID and BookingChannel) and a HotelReservations list. Each
 * HotelReservation carries a ResGlobalInfo, which lists HotelReservationID entries. Constructors
 * create the nested objects and lists up front, so a caller can fill the tree without null checks.
 * OTA_HotelResNotifRQFunctions.Create_Success turns a filled root into XML text.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Cultuzz
{
    public class OTA_HotelResNotifRQ
    {
        #region OTA_HotelResNotifRQ Response

        /// <summary>
        /// Document root. The serializer writes each string attribute verbatim with no formatting,
        /// so TimeStamp must already be in the text form the receiver expects. A null attribute is
        /// left out.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "OTA_HotelResNotifRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class AntwortReservierungen
        {
            //-------------------------------------------------
            //Attribute
            //-------------------------------------------------
            [XmlAttribute("TimeStamp")]
            public String sTimeStamp { get; set; }
            [XmlAttribute("PrimaryLangID")]
            public String sPrimaryLangID { get; set; }
            [XmlAttribute("ResStatus")]
            public String sResStatus { get; set; }
            [XmlAttribute("Version")]
            public String sVersion { get; set; }
            [XmlAttribute("Target")]
            public String sTarget { get; set; }

            //-------------------------------------------------
            //Einfache Unterklasse
            //-------------------------------------------------
            [XmlElement("POS")]
            public POS POS { get; set; }
            //-------------------------------------------------
            //Liste als Unterklasse
            //-------------------------------------------------
            [XmlArray("HotelReservations")]
            [XmlArrayItem(typeof(HotelReservation), ElementName = "HotelReservation")]
            public List<OTA_HotelResNotifRQ.HotelReservation> List_HotelReservation { get; set; }
            
            /// <summary>
            /// Creates POS and the reservation list so that List_HotelReservation.Add works at
            /// once. An empty list still writes an empty HotelReservations element. Setting the
            /// list to null removes the element.
            /// </summary>
            public AntwortReservierungen()
            {
                POS = new POS();
                List_HotelReservation = new List<HotelReservation>();
            }
        }

        /// <summary>
        /// XmlRoot on this class and on the other nested classes applies only when one of them is
        /// serialized on its own. As a member, the element name comes from the XmlElement or
        /// XmlArrayItem on the owning property.
        /// </summary>
        [Serializable]
        [XmlRoot("POS")]
        public class POS
        {
            [XmlElement("Source")]
            public Source Source { get; set; }
            
            /// <summary>
            /// Creates Source. Source has no constructor, so its RequestorID and BookingChannel
            /// stay null and are left out of the XML unless the caller sets them.
            /// </summary>
            public POS()
            {
                Source = new Source();
            }
        }
        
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

        [Serializable]
        [XmlRoot("HotelReservation")]
        public class HotelReservation
        {
            [XmlAttribute("CreateDateTime")]
            public String sCreateDateTime { get; set; }
            [XmlAttribute("RoomStayReservation")]
            public String sRoomStayReservation { get; set; }
            [XmlAttribute("ResStatus")]
            public String sResStatus { get; set; }
            
            [XmlElement("ResGlobalInfo")]
            public ResGlobalInfo ResGlobalInfo { get; set; }

            /// <summary>
            /// Creates ResGlobalInfo, whose constructor creates the ID list. IDs can therefore go
            /// straight into ResGlobalInfo.List_HotelReservationID on a new reservation.
            /// </summary>
            public HotelReservation ()
            {
                ResGlobalInfo = new ResGlobalInfo();
            }
        }

        [Serializable]
        [XmlRoot("ResGlobalInfo")]
        public class ResGlobalInfo
        {
            [XmlArray("HotelReservationIDs")]
            [XmlArrayItem(typeof(HotelReservationID), ElementName = "HotelReservationID")]
            public List<HotelReservationID> List_HotelReservationID { get; set; }

            public ResGlobalInfo()
            {
                List_HotelReservationID = new List<HotelReservationID>();
            }
        }
        
        /// <summary>
        /// Each list item becomes one HotelReservationID element with up to four attributes. Any
        /// attribute left null is omitted.
        /// </summary>
        [Serializable]
        [XmlRoot("HotelReservationID")]
        public class HotelReservationID
        {
            [XmlAttribute("ResID_Value")]
            public String sResID_Value { get; set; }
            [XmlAttribute("ResID_Type")]
            public String sResID_Type { get; set; }
            [XmlAttribute("ResID_Source")]
            public String sResID_Source { get; set; }
            [XmlAttribute("ResID_SourceContext")]
            public String sResID_SourceContext { get; set; }
        }
        #endregion

    }
}
