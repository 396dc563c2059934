/*
 * These nested classes are the XmlSerializer shape of an incoming OTA_HotelInvCountNotifRQ
 * availability message. The root holds a POS element, whose RequestorID carries the sender's ID
 * and MessagePassword, and an Inventories element, which holds a HotelCode and a list of Inventory
 * entries. Each Inventory has a StatusApplicationControl that gives the room type, the date range
 * and the weekday flags, plus an InvCounts list with the numbers. Get_Verfuegbarkeit deserializes
 * a request string into AnfrageVerfuegbarkeiten and walks this tree in that order.
 */
using IxneDex.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Smarthotel
{
    /// <summary>
    /// Only a container for the nested types. A nested class's XmlRoot takes effect only when that
    /// class is serialized as the document root. As a member, its element name comes from the
    /// XmlElement or XmlArray attribute on the parent property.
    /// </summary>
    public class OTA_HotelInvCountNotifRQ
    {

        #region Root
        /// <summary>
        /// Root
        /// </summary>
        [Serializable, XmlRoot("OTA_HotelInvCountNotifRQ")]
        public class AnfrageVerfuegbarkeiten
        {
            /// <summary>
            /// Creates both child objects up front, so code that builds a request can set nested
            /// values without allocating them first.
            /// </summary>
            public AnfrageVerfuegbarkeiten()
            {
                this.Inventories = new OTA_HotelInvCountNotifRQ.Inventories();
                this.POS = new OTA_HotelInvCountNotifRQ.POS();
            }

            /// <summary>
            /// Inventories
            /// </summary>
            [XmlElement("Inventories")]
            public OTA_HotelInvCountNotifRQ.Inventories Inventories { get; set; }

            /// <summary>
            /// POS
            /// </summary>
            [XmlElement("POS")]
            public OTA_HotelInvCountNotifRQ.POS POS { get; set; }

            /// <summary>
            /// EchoToken
            /// </summary>
            [XmlAttribute("EchoToken")]
            public string EchoToken { get; set; }

            /// <summary>
            /// PrimaryLangID
            /// </summary>
            [XmlAttribute("PrimaryLangID")]
            public string PrimaryLangID { get; set; }

            /// <summary>
            /// Target
            /// </summary>
            [XmlAttribute("Target")]
            public string Target { get; set; }

            /// <summary>
            /// TimeStamp
            /// </summary>
            [XmlAttribute("TimeStamp")]
            public string TimeStamp { get; set; }

            /// <summary>
            /// Version
            /// </summary>
            [XmlAttribute("Version")]
            public string Version { get; set; }
        }
        #endregion


        #region POS
        /// <summary>
        /// POS
        /// </summary>
        [Serializable, XmlRoot("POS")]
        public class POS
        {
            /// <summary>
            /// Creates Source, so a new POS already has a POS → Source → RequestorID chain.
            /// </summary>
            public POS()
            {
                this.Source = new OTA_HotelInvCountNotifRQ.Source();
            }

            /// <summary>
            /// Source
            /// </summary>
            [XmlElement("Source")]
            public OTA_HotelInvCountNotifRQ.Source Source { get; set; }
        }
        #endregion


        #region Source
        /// <summary>
        /// Source
        /// </summary>
        [Serializable, XmlRoot("Source")]
        public class Source
        {
            /// <summary>
            /// Creates RequestorID. Its ID and MessagePassword attributes are the credentials that
            /// Get_Verfuegbarkeit checks against the configured systems.
            /// </summary>
            public Source()
            {
                this.RequestorID = new OTA_HotelInvCountNotifRQ.RequestorID();
            }

            /// <summary>
            /// RequestorID
            /// </summary>
            [XmlElement("RequestorID")]
            public OTA_HotelInvCountNotifRQ.RequestorID RequestorID { get; set; }
        }
        #endregion


        #region RequestorID
        /// <summary>
        /// RequestorID
        /// </summary>
        [Serializable, XmlRoot("RequestorID")]
        public class RequestorID
        {
            /// <summary>
            /// ID
            /// </summary>
            [XmlAttribute("ID")]
            public string ID { get; set; }

            /// <summary>
            /// MessagePassword
            /// </summary>
            [XmlAttribute("MessagePassword")]
            public string MessagePassword { get; set; }
        }
        #endregion


        #region Inventories
        /// <summary>
        /// Inventories
        /// </summary>
        [Serializable, XmlRoot("Inventories")]
        public class Inventories
        {
            /// <summary>
            /// Inventory is mapped with XmlElement on a list, so each Inventory element sits
            /// directly under Inventories with no wrapper element. InvCounts is mapped differently.
            /// </summary>
            public Inventories()
            {
                this.Inventory = new List<OTA_HotelInvCountNotifRQ.Inventory>();
            }

            /// <summary>
            /// Inventory
            /// </summary>
            [XmlElement("Inventory")]
            public List<OTA_HotelInvCountNotifRQ.Inventory> Inventory { get; set; }

            /// <summary>
            /// The hotel identifier. Get_Verfuegbarkeit copies it into its ref hotel id, checks
            /// that it exists, and uses it for the interface check and for every error it returns
            /// after that point.
            /// </summary>
            [XmlAttribute("HotelCode")]
            public string HotelCode { get; set; }

        }
        #endregion


        #region Inventory
        /// <summary>
        /// Inventory
        /// </summary>
        [Serializable, XmlRoot("Inventory")]
        public class Inventory
        {
            /// <summary>
            /// Creates both children, so a new Inventory has an empty InvCounts list rather than
            /// null.
            /// </summary>
            public Inventory()
            {
                this.StatusApplicationControl = new OTA_HotelInvCountNotifRQ.StatusApplicationControl();
                // Because of XmlArray/XmlArrayItem, the counts are nested as InvCounts → InvCount,
                // unlike the unwrapped Inventory list above.
                InvCounts = new List<InvCount>();
            }

            /// <summary>
            /// StatusApplicationControl
            /// </summary>
            [XmlElement("StatusApplicationControl")]
            public OTA_HotelInvCountNotifRQ.StatusApplicationControl StatusApplicationControl { get; set; }

            /// <summary>
            /// InvCounts
            /// </summary>
            [XmlArray("InvCounts")]
            [XmlArrayItem(typeof(OTA_HotelInvCountNotifRQ.InvCount), ElementName = "InvCount")]
            public List<OTA_HotelInvCountNotifRQ.InvCount> InvCounts { get; set; }
        }
        #endregion


        #region StatusApplicationControl
        /// <summary>
        /// StatusApplicationControl
        /// </summary>
        [Serializable, XmlRoot("StatusApplicationControl")]
        public class StatusApplicationControl
        {
            /// <summary>
            /// InvTypeCode
            /// </summary>
            [XmlAttribute("InvTypeCode")]
            public string InvTypeCode { get; set; }

            [XmlAttribute("InvType")]
            public string InvType { get; set; }

            /// <summary>
            /// InvCode
            /// </summary>
            [XmlAttribute("InvCode")]
            public int InvCode { get; set; }

            /// <summary>
            /// InvCodeApplication
            /// </summary>
            [XmlAttribute("InvCodeApplication")]
            public string InvCodeApplication { get; set; }

            /// <summary>
            /// Start
            /// </summary>
            [XmlAttribute("Start")]
            public string Start { get; set; }

            /// <summary>
            /// End
            /// </summary>
            [XmlAttribute("End")]
            public string End { get; set; }

            /// <summary>
            /// The weekday attributes are strings and are passed to Functions.Get_Boolean. Any text
            /// in them therefore deserializes without error. If none of the seven is present,
            /// Get_Verfuegbarkeit treats the range as covering every day.
            /// </summary>
            [XmlAttribute("Mon")]
            public string Mon { get; set; }

            [XmlAttribute("Tue")]
            public string Tue { get; set; }

            [XmlAttribute("Weds")]
            public string Weds { get; set; }

            [XmlAttribute("Thur")]
            public string Thur { get; set; }

            [XmlAttribute("Fri")]
            public string Fri { get; set; }

            [XmlAttribute("Sat")]
            public string Sat { get; set; }

            [XmlAttribute("Sun")]
            public string Sun { get; set; }
        }
        #endregion


        #region InvCount
        /// <summary>
        /// InvCount
        /// </summary>
        [Serializable, XmlRoot("InvCount")]
        public class InvCount
        {
            /// <summary>
            /// Count is an int attribute. When it is absent, it deserializes as 0. Text that is not
            /// a number makes XmlSerializer.Deserialize throw.
            /// </summary>
            [XmlAttribute("Count")]
            public int Count { get; set; }

            /// <summary>
            /// Get_Verfuegbarkeit accepts only CountType 1. A missing attribute leaves 0, which is
            /// reported as an invalid CountType.
            /// </summary>
            [XmlAttribute("CountType")]
            public int CountType { get; set; }
        }
        #endregion
    }

}
