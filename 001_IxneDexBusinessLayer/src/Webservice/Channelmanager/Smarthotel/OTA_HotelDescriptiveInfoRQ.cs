/*
 * Describes the OTA_HotelDescriptiveInfoRQ request as a tree of nested classes that XmlSerializer
 * reads into. The tree is rooted at AnfrageKategorien. It descends through POS/Source/RequestorID
 * for the caller's ID and password, and through HotelDescriptiveInfos/HotelDescriptiveInfo for the
 * hotel code and the switches that say which data is asked for. Each parent's constructor creates
 * its child objects, so a new or freshly deserialized request already holds the whole chain of
 * children. Boolean switches are bool properties hidden from XML and carried by string attribute
 * wrappers that convert on read and write.
 */
using System;
using System.Xml.Serialization;

using IxneDex.BusinessLayer;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Smarthotel
{
    public class OTA_HotelDescriptiveInfoRQ
    {
        #region AnfrageKategorien
        /// <summary>
        /// Root of the request; the document's top element must carry this XmlRoot name for
        /// XmlSerializer to read it into this type.
        /// </summary>
        [Serializable]
        [XmlRoot("OTA_HotelDescriptiveInfoRQ")]
        public class AnfrageKategorien
        {
            /// <summary>
            /// XmlSerializer calls this constructor before it fills properties, so when the XML has
            /// no POS or HotelDescriptiveInfos element the property keeps this default object
            /// instead of being null.
            /// </summary>
            public AnfrageKategorien()
            {
                HotelDescriptiveInfos = new HotelDescriptiveInfos();
                POS = new POS();
            }

            [XmlElement("HotelDescriptiveInfos")]
            public HotelDescriptiveInfos HotelDescriptiveInfos { get; set; }

            [XmlElement("POS")]
            public POS POS { get; set; }

            /// <summary>
            /// The header attributes have no default, so each stays null when it is absent from the
            /// XML.
            /// </summary>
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

        [Serializable]
        [XmlRoot("POS")]
        public class POS
        {
            public POS()
            {
                Source = new Source();
            }

            [XmlElement("Source")]
            public Source Source { get; set; }
        }

        [Serializable]
        [XmlRoot("Source")]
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
        /// Both attributes stay null when missing from the XML; together they are matched against
        /// the list of known systems when the request is handled.
        /// </summary>
        [Serializable]
        [XmlRoot("RequestorID")]
        public class RequestorID
        {
            [XmlAttribute("ID")]
            public string ID { get; set; }

            [XmlAttribute("MessagePassword")]
            public string MessagePassword { get; set; }
        }

        [Serializable]
        [XmlRoot("HotelDescriptiveInfos")]
        public class HotelDescriptiveInfos
        {
            public HotelDescriptiveInfos()
            {
                HotelDescriptiveInfo = new HotelDescriptiveInfo();
            }

            [XmlElement("HotelDescriptiveInfo")]
            public HotelDescriptiveInfo HotelDescriptiveInfo { get; set; }
        }

        /// <summary>
        /// HotelCode carries the hotel id, and each child element holds one switch saying which
        /// kind of data the request asks for.
        /// </summary>
        [Serializable]
        [XmlRoot("HotelDescriptiveInfo")]
        public class HotelDescriptiveInfo
        {
            public HotelDescriptiveInfo()
            {
                FacilityInfo = new FacilityInfo();
                AffiliationInfo = new AffiliationInfo();
                ContactInfo = new ContactInfo();
                HotelInfo = new HotelInfo();
                MultimediaObjects = new MultimediaObjects();
            }

            [XmlElement("FacilityInfo")]
            public FacilityInfo FacilityInfo { get; set; }

            [XmlElement("AffiliationInfo")]
            public AffiliationInfo AffiliationInfo { get; set; }

            [XmlElement("ContactInfo")]
            public ContactInfo ContactInfo { get; set; }

            [XmlElement("HotelInfo")]
            public HotelInfo HotelInfo { get; set; }

            [XmlElement("MultimediaObjects")]
            public MultimediaObjects MultimediaObjects { get; set; }

            [XmlAttribute("HotelCode")]
            public string HotelCode { get; set; }
        }

        /// <summary>
        /// XmlIgnore keeps the bool out of the XML, and SendGuestRoomsSerializable carries it as
        /// the SendGuestRooms attribute instead.
        /// </summary>
        [Serializable]
        [XmlRoot("FacilityInfo")]
        public class FacilityInfo
        {
            [XmlIgnore]
            public bool SendGuestRooms { get; set; }

            [XmlAttribute("SendGuestRooms")]
            public string SendGuestRoomsSerializable
            {
                // bool.ToString writes "True" or "False" with a capital first letter, not the
                // lowercase form XML Schema uses.
                get { return SendGuestRooms.ToString(); }
                // Convert.ToBoolean accepts "true" or "false" in any letter case, with surrounding
                // whitespace. A value such as "1" throws FormatException, which Deserialize
                // reports as an InvalidOperationException. When the attribute is absent this
                // setter is never called and the bool stays false.
                set { SendGuestRooms = Convert.ToBoolean(value); }
            }
        }

        /// <summary>
        /// Same bool-to-string wrapper as FacilityInfo, bound to the SendAwards attribute.
        /// </summary>
        [Serializable]
        [XmlRoot("AffiliationInfo")]
        public class AffiliationInfo
        {
            [XmlIgnore]
            public bool SendAwards { get; set; }

            [XmlAttribute("SendAwards")]
            public string SendAwardsSerializable
            {
                get { return SendAwards.ToString(); }
                set { SendAwards = Convert.ToBoolean(value); }
            }
        }

        /// <summary>
        /// Same wrapper again, bound to a SendData attribute.
        /// </summary>
        [Serializable]
        [XmlRoot("ContactInfo")]
        public class ContactInfo
        {
            [XmlIgnore]
            public bool SendData { get; set; }

            [XmlAttribute("SendData")]
            public string SendDataSerializable
            {
                get { return SendData.ToString(); }
                set { SendData = Convert.ToBoolean(value); }
            }
        }

        /// <summary>
        /// Same wrapper, bound to SendData; this one decides whether extra services are returned.
        /// </summary>
        [Serializable]
        [XmlRoot("HotelInfo")]
        public class HotelInfo
        {
            [XmlIgnore]
            public bool SendData { get; set; }

            [XmlAttribute("SendData")]
            public string SendDataSerializable
            {
                get { return SendData.ToString(); }
                set { SendData = Convert.ToBoolean(value); }
            }
        }

        /// <summary>
        /// Same wrapper, bound to SendData on the MultimediaObjects element.
        /// </summary>
        [Serializable]
        [XmlRoot("MultimediaObjects")]
        public class MultimediaObjects
        {
            [XmlIgnore]
            public bool SendData { get; set; }

            [XmlAttribute("SendData")]
            public string SendDataSerializable
            {
                get { return SendData.ToString(); }
                set { SendData = Convert.ToBoolean(value); }
            }
        }
        #endregion
    }
}
