/*
 * Defines the object tree that XmlSerializer writes as, or reads from, an OTA_HotelInvCountNotifRQ
 * inventory-count message. Verfuegbarkeiten is the root and is serialized in the OTA 2003/05
 * namespace. It holds POS, which leads through Source to the RequestorID attributes, and
 * Inventories, which holds a list of Inventory entries. Constructors create most child objects up
 * front, so callers can fill deep properties directly. Every value is a string, so callers must
 * format dates and counts themselves.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Spider
{
    /// <summary>
    /// Serves only as a container for the nested message types; its own instances carry no data.
    /// </summary>
    public class OTA_HotelInvCountNotifRQ
    {
        public OTA_HotelInvCountNotifRQ()
        {
        }

        /// <summary>
        /// XmlRoot applies only when this type is the object passed to XmlSerializer. The nested
        /// types' XmlRoot names give way to the element names set on the properties that use them.
        /// </summary>
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("OTA_HotelInvCountNotifRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class Verfuegbarkeiten
        {
            /// <summary>
            /// Creating POS and Inventories here means a new request already has the full POS,
            /// Source and RequestorID chain and an empty inventory list, with no null checks
            /// needed.
            /// </summary>
            public Verfuegbarkeiten()
            {
                POS = new POS();
                Inventories = new Inventories();
            }

            [System.Xml.Serialization.XmlAttributeAttribute("TimeStamp")]
            public string sTimeStamp { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Target")]
            public string sTarget { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Version")]
            public string sVersion { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("PrimaryLangID")]
            public string sPrimaryLangID { get; set; }


            [System.Xml.Serialization.XmlElementAttribute("POS")]
            public POS POS { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Inventories")]
            public Inventories Inventories { get; set; }
        }

        [Serializable()]
        [System.Xml.Serialization.XmlRoot("POS")]
        public class POS
        {
            public POS()
            {
                Source = new Source();
            }

            [System.Xml.Serialization.XmlElementAttribute("Source")]
            public Source Source { get; set; }
        }

        [Serializable()]
        [System.Xml.Serialization.XmlRoot("Source")]
        public class Source
        {
            public Source()
            {
                RequestorID = new RequestorID();
            }

            [System.Xml.Serialization.XmlElementAttribute("RequestorID")]
            public RequestorID RequestorID { get; set; }
        }

        [Serializable()]
        [System.Xml.Serialization.XmlRoot("RequestorID")]
        public class RequestorID
        {
            /// <summary>
            /// Both attributes stay null until set, and XmlSerializer writes no attribute for a
            /// null string.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("ID")]
            public string sID { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("MessagePassword")]
            public string sMessagePassword { get; set; }
        }

        [Serializable()]
        [System.Xml.Serialization.XmlRoot("Inventories")]
        public class Inventories
        {
            public Inventories()
            {
                List_Inventory = new List<Inventory>();
            }

            [System.Xml.Serialization.XmlAttributeAttribute("HotelCode")]
            public string sHotelCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("HotelName")]
            public string sHotelName { get; set; }


            /// <summary>
            /// XmlElement on a list writes each Inventory directly under Inventories with no
            /// wrapper element. An empty list produces no Inventory elements at all.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("Inventory")]
            public List<Inventory> List_Inventory { get; set; }
        }

        [Serializable()]
        [System.Xml.Serialization.XmlRoot("Inventory")]
        public class Inventory
        {
            /// <summary>
            /// Only StatusApplicationControl is created here. OffSell and List_InvCount stay null
            /// and are left out of the output unless a caller assigns them, so code that adds
            /// counts must first create the list.
            /// </summary>
            public Inventory()
            {
                StatusApplicationControl = new StatusApplicationControl();
            }
            [System.Xml.Serialization.XmlElementAttribute("StatusApplicationControl")]
            public StatusApplicationControl StatusApplicationControl { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("OffSell")]
            public OffSell OffSell { get; set; }

            /// <summary>
            /// XmlArray wraps the entries in a single InvCounts element; for example, two entries
            /// give one InvCounts element with two InvCount children.
            /// </summary>
            [System.Xml.Serialization.XmlArray("InvCounts")]
            [System.Xml.Serialization.XmlArrayItem(typeof(InvCount), ElementName = "InvCount")]
            public List<InvCount> List_InvCount { get; set; }
            
        }

        [Serializable()]
        [System.Xml.Serialization.XmlRoot("StatusApplicationControl")]
        public class StatusApplicationControl
        {
            /// <summary>
            /// Start and End are plain strings, so the date text sent is exactly what the caller
            /// assigns.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("Start")]
            public string sStart { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("End")]
            public string sEnd { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("InvCode")]
            public string sInvCode { get; set; }
        }

        [Serializable()]
        [System.Xml.Serialization.XmlRoot("InvCount")]
        public class InvCount
        {
            [System.Xml.Serialization.XmlAttributeAttribute("CountType")]
            public string sCountType { get; set; }

            /// <summary>
            /// Count is a string as well, so a number of rooms such as 5 must be assigned as "5".
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("Count")]
            public string sCount { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ActionType")]
            public string sActionType { get; set; }
        }

        [Serializable()]
        [System.Xml.Serialization.XmlRoot("OffSell")]
        public class OffSell
        {
            /// <summary>
            /// This attribute is written only when an OffSell object has been attached to the
            /// Inventory.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("OffSellValue")]
            public string sOffSellValue { get; set; }
        }
    }
}
