/*
 * Models an inventory count notification as nested types for XmlSerializer. Verfuegbarkeiten is
 * the root; it holds POS, whose Source carries a RequestorID, and Inventories, which carries the
 * hotel code and a list of Inventory entries. Each Inventory pairs a StatusApplicationControl,
 * holding a date range and weekday flags, with a list of InvCount values. Constructors create
 * every child object and list up front, so callers can set nested values right after creating the
 * root. All data is held as strings, so date and number formats are whatever the caller writes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Portal.Google
{
    /// <summary>
    /// A class to hold all the elements for the xml document
    /// </summary>
    public class OTA_HotelInvCountNotifRQ
    {
        /// <summary>
        /// The outer class only groups the nested types, and serialization starts from
        /// Verfuegbarkeiten, whose XmlRoot gives the document element the name
        /// OTA_HotelInvCountNotifRQ.
        /// </summary>
        public OTA_HotelInvCountNotifRQ()
        {
        }

        /// <summary>
        /// A class to hold all the elements for the xml document
        /// </summary>
        [System.Serializable]
        [XmlRoot("OTA_HotelInvCountNotifRQ")]
        public class Verfuegbarkeiten
        {
            /// <summary>
            /// Because Pos and Inventories are created here, a fresh root already serializes with
            /// POS, Source, RequestorID and Inventories elements, even when none of their values
            /// are set.
            /// </summary>
            public Verfuegbarkeiten()
            {
                this.Pos = new Pos();
                this.Inventories = new Inventories();
            }
            /// <summary>
            /// XmlSerializer leaves out attributes whose string is null, so EchoToken, TimeStamp
            /// and Version appear only once they are assigned.
            /// </summary>
            [XmlAttribute("EchoToken")]
            public string EchoToken { get; set; }
            [XmlAttribute("TimeStamp")]
            public string TimeStamp { get; set; }
            [XmlAttribute("Version")]
            public string Version { get; set; }
            [XmlElement("POS")]
            public Pos Pos { get; set; }
            [XmlElement("Inventories")]
            public Inventories Inventories { get; set; }
        }

        [System.Serializable]
        [XmlRoot("POS")]
        public class Pos
        {
            public Pos()
            {
                this.Source = new Source();
            }
            [XmlElement("Source")]
            public Source Source { get; set; }
        }

        [System.Serializable]
        [XmlRoot("Source")]
        public class Source
        {
            public Source()
            {
                this.RequestorID = new RequestorID();
            }
            [XmlElement("RequestorID")]
            public RequestorID RequestorID { get; set; }
        }

        [System.Serializable]
        [XmlRoot("RequestorID")]
        public class RequestorID
        {
            [XmlAttribute("ID")]
            public string ID { get; set; }
        }

        [System.Serializable]
        [XmlRoot("Inventories")]
        public class Inventories
        {
            public Inventories()
            {
                this.Inventory = new List<Inventory>();
            }
            [XmlAttribute("HotelCode")]
            public string HotelCode { get; set; }
            /// <summary>
            /// XmlElement on a list writes each Inventory as a repeated Inventory element directly
            /// under Inventories, with no wrapper element around them.
            /// </summary>
            [XmlElement("Inventory")]
            public List<Inventory> Inventory { get; set; }
        }

        [System.Serializable]
        [XmlRoot("Inventory")]
        public class Inventory
        {
            public Inventory()
            {
                this.StatusApplicationControl = new StatusApplicationControl();
                InvCounts = new List<InvCount>();
            }
            [XmlElement("StatusApplicationControl")]
            public StatusApplicationControl StatusApplicationControl { get; set; }

            /// <summary>
            /// XmlArray instead wraps the counts in a single InvCounts element holding one InvCount
            /// element per item, so an empty list still produces an empty InvCounts element.
            /// </summary>
            [XmlArray("InvCounts")]
            [XmlArrayItem(typeof(OTA_HotelInvCountNotifRQ.InvCount), ElementName = "InvCount")]
            
            public List<InvCount> InvCounts { get; set; }
        }

        [System.Serializable]
        [XmlRoot("StatusApplicationControl")]
        public class StatusApplicationControl
        {
            /// <summary>
            /// Start and End are written verbatim, so they must already be in the format the
            /// receiver expects.
            /// </summary>
            [XmlAttribute("Start")]
            public string Start { get; set; }
            [XmlAttribute("End")]
            public string End { get; set; }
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
            [XmlAttribute("InvTypeCode")]
            public string InvTypeCode { get; set; }
        }

        [System.Serializable]
        [XmlRoot("InvCount")]
        public class InvCount
        {
            /// <summary>
            /// Count and CountType are written as attributes of each InvCount element, so a number
            /// must be turned into a string by the caller, for example 5 becomes Count="5".
            /// </summary>
            [XmlAttribute("Count")]
            public string Count { get; set; }
            [XmlAttribute("CountType")]
            public string CountType { get; set; }
        }
    }
}
