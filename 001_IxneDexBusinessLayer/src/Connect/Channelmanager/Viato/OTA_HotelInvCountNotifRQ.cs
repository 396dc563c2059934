/*
 * Classes that XmlSerializer turns into an OTA_HotelInvCountNotifRQ document, which reports room
 * inventory counts for one hotel. VerfuegbarkeitenHotel is the root object, and its child objects
 * mirror the XML element tree: POS/Source/RequestorID and
 * Inventories/Inventory/StatusApplicationControl and InvCounts/InvCount. Each constructor creates
 * its child objects up front, so a caller can fill in nested values such as
 * POS.Source.RequestorID.sSystemId without null checks. All values are strings and are written
 * exactly as given.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Viato
{
    /// <summary>
    /// The outer class holds no state of its own and only groups the nested types.
    /// </summary>
    public class OTA_HotelInvCountNotifRQ
    {
        public OTA_HotelInvCountNotifRQ() { }

        [Serializable]
        [XmlRoot("OTA_HotelInvCountNotifRQ")]
        public class VerfuegbarkeitenHotel
        {
            /// <summary>
            /// This is a public field rather than a property, and it is still serialized as an
            /// attribute, with the default value shown here.
            /// </summary>
            [XmlAttribute("schemaLocation")]
            public string sSchemaLocation = "http://www.opentravel.org/OTA/2003/05 OTA_HotelInvCountNotifRQ.xsd";
            public VerfuegbarkeitenHotel()
            {
                this.POS = new POS();
                this.Inventories = new Inventories();
            }
            [XmlElement("POS")]
            public POS POS { get; set; }
            [XmlElement("Inventories")]
            public Inventories Inventories { get; set; }
        }
        [Serializable]
        [XmlRoot("POS")]
        public class POS
        {
            public POS()
            {
                this.Source = new Source();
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
                this.RequestorID = new RequestorID();
            }

            [XmlAttribute("AgentDutyCode")]
            public string sAgentDutyCode { get; set; }
            [XmlElement("RequestorID")]
            public RequestorID RequestorID { get; set; }
        }

        [Serializable]
        [XmlRoot("RequestorID")]
        public class RequestorID
        {
            [XmlAttribute("ID")]
            public string sSystemId { get; set; }
        }

        [Serializable]
        [XmlRoot("Inventories")]
        public class Inventories
        {
            public Inventories()
            {
                // Because of XmlElement, each list item is written as an Inventory element
                // directly under Inventories, with no extra wrapper element. An empty list writes
                // no Inventory elements.
                this.Inventory = new List<Inventory>();
            }
            [XmlAttribute("HotelCode")]
            public string sHotelId { get; set; }
            [XmlElement("Inventory")]
            public List<Inventory> Inventory { get; set; }
        }

        [Serializable]
        [XmlRoot("Inventory")]
        public class Inventory
        {
            public Inventory()
            {
                this.StatusApplicationControl = new StatusApplicationControl();
                this.InvCounts = new InvCounts();
            }
            [XmlAttribute("LocatorID")]
            public string sLocatorID { get; set; }
            [XmlElement("StatusApplicationControl")]
            public StatusApplicationControl StatusApplicationControl { get; set; }
            [XmlElement("InvCounts")]
            public InvCounts InvCounts { get; set; }
        }

        [Serializable]
        [XmlRoot("StatusApplicationControl")]
        public class StatusApplicationControl
        {
            [XmlAttribute("InvTypeCode")]
            public string sKategorie { get; set; }
            /// <summary>
            /// Start and End are plain strings, so the caller must format the dates as the receiver
            /// expects.
            /// </summary>
            [XmlAttribute("Start")]
            public string sStart { get; set; }
            [XmlAttribute("End")]
            public string sEnde { get; set; }
        }

        [Serializable]
        [XmlRoot("InvCounts")]
        public class InvCounts
        {
            public InvCounts()
            {
                // Each Inventory carries exactly one InvCount, not a list.
                this.InvCount = new InvCount();
            }
            [XmlElement("InvCount")]
            public InvCount InvCount { get; set; }
        }

        [Serializable]
        [XmlRoot("InvCount")]
        public class InvCount
        {
            /// <summary>
            /// Count is a string, so nothing checks that it is numeric.
            /// </summary>
            [XmlAttribute("Count")]
            public string sAnzahl { get; set; }
            [XmlAttribute("DestinationSystemCode")]
            public string sDestinationSystemCode { get; set; }
        }
    }
}
