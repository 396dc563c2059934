/*
 * Maps the XML of an OTA_HotelDescriptiveInfoRQ request onto nested classes for XmlSerializer:
 * requestor credentials under POS, plus one HotelDescriptiveInfo with its hotel code and facility
 * flag. Constructors create each child object, so absent elements leave empty instances instead of
 * null.
 */
using System;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.IxneDex.v1
{
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    //XML-Klassen für OTA_HotelDescriptiveInfo
    public class OTA_HotelDescriptiveInfoRQ
    {
        [Serializable, XmlRoot("OTA_HotelDescriptiveInfoRQ")]
        public class KategorienRQ
        {
            public KategorienRQ()
            {
                HotelDescriptiveInfos = new HotelDescriptiveInfos();
                POS = new POS();
            }

            [XmlElement("HotelDescriptiveInfos")]
            public HotelDescriptiveInfos HotelDescriptiveInfos { get; set; }

            [XmlElement("POS")]
            public POS POS { get; set; }

            [XmlAttribute("EchoToken")]
            public string EchoToken { get; set; }

            [XmlAttribute("PrimaryLangID")]
            public string PrimaryLangID { get; set; }

            [XmlAttribute("Target")]
            public string Target { get; set; }

            [XmlAttribute("TimeStamp")]
            public string TimeStamp { get; set; }

            [XmlAttribute("Version")]
            public string Version { get; set; }
        }

        [Serializable, XmlRoot("POS")]
        public class POS
        {
            public POS()
            {
                Source = new Source();
            }

            [XmlElement("Source")]
            public Source Source { get; set; }
        }

        [Serializable, XmlRoot("Source")]
        public class Source
        {
            public Source()
            {
                RequestorID = new RequestorID();
            }

            [XmlElement("RequestorID")]
            public RequestorID RequestorID { get; set; }
        }

        /// <summary>
        /// Same credential shape as in the booking-rule request, including the alternative password
        /// attribute.
        /// </summary>
        [Serializable, XmlRoot("RequestorID")]
        public class RequestorID
        {
            [XmlAttribute("ID")]
            public string ID { get; set; }

            [XmlAttribute("MessagePassword")]
            public string MessagePassword { get; set; }

            //Schreibweise mit Tippfehler wird ebenfalls akzeptiert - MessagePassword
            [XmlAttribute("MessagePasswort")]
            public string MessagePasswort { get; set; }
        }

        [Serializable, XmlRoot("HotelDescriptiveInfos")]
        public class HotelDescriptiveInfos
        {
            public HotelDescriptiveInfos()
            {
                HotelDescriptiveInfo = new HotelDescriptiveInfo();
            }

            /// <summary>
            /// A single HotelDescriptiveInfo, not a list.
            /// </summary>
            [XmlElement("HotelDescriptiveInfo")]
            public HotelDescriptiveInfo HotelDescriptiveInfo { get; set; }
        }

        [Serializable, XmlRoot("HotelDescriptiveInfo")]
        public class HotelDescriptiveInfo
        {
            public HotelDescriptiveInfo()
            {
                FacilityInfo = new FacilityInfo();
            }

            [XmlElement("FacilityInfo")]
            public FacilityInfo FacilityInfo { get; set; }

            [XmlAttribute("HotelCode")]
            public string HotelCode { get; set; }
        }

        [Serializable, XmlRoot("FacilityInfo")]
        public class FacilityInfo
        {
            /// <summary>
            /// The bool the code works with; it is excluded from XML so that the string property
            /// below handles the attribute.
            /// </summary>
            [XmlIgnore]
            public bool SendGuestRooms { get; set; }

            /// <summary>
            /// Convert.ToBoolean accepts "true" or "false" in any letter case and throws
            /// FormatException for other text such as "1"; if the attribute is absent the setter is
            /// not called and the value stays false. On output the value is written as "True" or
            /// "False".
            /// </summary>
            [XmlAttribute("SendGuestRooms")]
            public string SendGuestRoomsSerializable
            {
                get { return SendGuestRooms.ToString(); }
                set { SendGuestRooms = Convert.ToBoolean(value); }
            }
        }
    }
}
