/*
 * Describes an OTA_HotelDescriptiveInfoRQ request for XmlSerializer. The root carries timestamp,
 * version, target and language attributes. It also holds a POS element whose Source contains the
 * RequestorID credentials and the BookingChannel type, plus a HotelDescriptiveInfos list with one
 * entry per hotel. Each hotel entry carries code, password and name attributes and a FaciltiyInfo
 * element whose SendGuestRooms value stays a string. The constructors create every nested object
 * and list, so the chain from the root to RequestorID is non-null on a fresh instance.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace IxneDex.BusinessLayer.Webservice.PMS.hotline
{
    public class OTA_HotelDescriptiveInfoRQ
    {
        public OTA_HotelDescriptiveInfoRQ() { }

        [Serializable]
        [XmlRoot("OTA_HotelDescriptiveInfoRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class AnfrageKategorienHotel
        {
            public AnfrageKategorienHotel()
            {
                Informationen = new Informationen();
                List_Hotel = new List<Hotel>();
            }

            [XmlAttribute("TimeStamp")]
            public string sDatum { get; set; }
            [XmlAttribute("Version")]
            public string sVersion { get; set; }
            [XmlAttribute("Target")]
            public string sTarget { get; set; }
            [XmlAttribute("PrimaryLangID")]
            public string sSprache { get; set; }
            [XmlElement("POS")]
            public Informationen Informationen { get; set; }
            [XmlArray("HotelDescriptiveInfos")]
            [XmlArrayItem(typeof(Hotel), ElementName = "HotelDescriptiveInfo")]
            public List<Hotel> List_Hotel { get; set; }
        }

        [Serializable]
        [XmlRoot("POS")]
        public class Informationen
        {
            public Informationen()
            {
                Quelle = new Quelle();
            }

            [XmlElement("Source")]
            public Quelle Quelle { get; set; }
        }

        [Serializable]
        [XmlRoot("Source")]
        public class Quelle
        {
            public Quelle()
            {
                ID = new ID();
                Channel = new Channel();
            }

            [XmlElement("RequestorID")]
            public ID ID { get; set; }
            [XmlElement("BookingChannel")]
            public Channel Channel { get; set; }
        }


        [Serializable]
        [XmlRoot("RequestorID")]
        public class ID
        {
            [XmlAttribute("ID")]
            public string sID { get; set; }
            [XmlAttribute("MessagePassword")]
            public string sPasswort { get; set; }
            [XmlAttribute("ID_Context")]
            public string sFirma { get; set; }
            /// <summary>
            /// CompanyName is read as the text of a child element of RequestorID, not as an
            /// attribute.
            /// </summary>
            [XmlElement("CompanyName")]
            public string sFirmaName { get; set; }
        }

        [Serializable]
        [XmlRoot("BookingChannel")]
        public class Channel
        {
            [XmlAttribute("Type")]
            public string sTyp { get; set; }
        }

        [Serializable]
        [XmlRoot("HotelDescriptiveInfo")]
        public class Hotel
        {
            public Hotel()
            {
                Info = new Info();
            }

            /// <summary>
            /// HotelCode is stored as sHotelId, and HotelPassword travels with each hotel, separate
            /// from the RequestorID password.
            /// </summary>
            [XmlAttribute("HotelCode")]
            public string sHotelId { get; set; }
            [XmlAttribute("HotelPassword")]
            public string sHotelPasswort { get; set; }
            [XmlAttribute("HotelName")]
            public string sHotelname { get; set; }
            [XmlElement("FaciltiyInfo")]
            public Info Info { get; set; }
        }

        [Serializable]
        [XmlRoot("FaciltiyInfo")]
        public class Info
        {
            [XmlAttribute("SendGuestRooms")]
            public string sZimmerSenden { get; set; }
        }
    }
}
