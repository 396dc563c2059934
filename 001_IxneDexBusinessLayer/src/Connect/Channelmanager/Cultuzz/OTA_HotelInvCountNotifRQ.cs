/*
 * Nested classes map an inventory-count notification document for XmlSerializer. Verfuegbarkeiten
 * is the root element: it holds header attributes, a POS element and an Inventories wrapper of
 * Inventory items. Each Inventory pairs a StatusApplicationControl, which carries a date span, an
 * inventory code and weekday flags, with an InvCounts wrapper of InvCount entries. Every attribute
 * is held as a string, so callers must pass values already formatted, and the serializer leaves
 * out null attributes. The constructors of Verfuegbarkeiten, POS and Inventory create their child
 * objects and lists so callers can add to them at once, while Source leaves RequestorID and
 * BookingChannel null, so they are omitted unless set.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Cultuzz
{
    public class OTA_HotelInvCountNotifRQ
    {
        public OTA_HotelInvCountNotifRQ()
        {

        }

        #region Verfuegbarkeiten
        /// <summary>
        /// The XmlRoot name and namespace apply only when this type is serialized as the root
        /// object; nested instances take their element names from the XmlElement and XmlArray
        /// attributes of the parent property.
        /// </summary>
        [Serializable]
        [XmlRoot("OTA_HotelInvCountNotifRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class Verfuegbarkeiten
        {
            public Verfuegbarkeiten()
            {
                POS = new POS();
                List_Inventory = new List<Inventory>();
            }

            /// <summary>
            /// The XML names come from these attributes, not from the s-prefixed property names, so
            /// a property can be renamed without changing the output.
            /// </summary>
            [XmlAttribute("TimeStamp")]
            public string sTimeStamp { get; set; }
            [XmlAttribute("Target")]
            public string sTarget { get; set; }
            [XmlAttribute("Version")]
            public string sVersion { get; set; }
            [XmlAttribute("PrimaryLangID")]
            public string sPrimaryLangID { get; set; }

            [XmlElement("POS")]
            public POS POS { get; set; }

            /// <summary>
            /// Writes an Inventories wrapper element with one Inventory child per list item; an
            /// empty list still yields the wrapper element.
            /// </summary>
            [XmlArray("Inventories")]
            [XmlArrayItem(typeof(Inventory), ElementName = "Inventory")]
            public List<Inventory> List_Inventory { get; set; }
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
            [XmlAttribute("AgentSine")]
            public string sAgentSine { get; set; }
            [XmlAttribute("AgentDutyCode")]
            public string sAgentDutyCode { get; set; }

            /// <summary>
            /// Left null by Source, which has no constructor, so the element is omitted unless a
            /// caller creates it.
            /// </summary>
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
            public string sType { get; set; }
            [XmlAttribute("ID")]
            public string sID { get; set; }
            [XmlAttribute("ID_Context")]
            public string sIDContext { get; set; }
        }

        [Serializable]
        [XmlRoot("BookingChannel")]
        public class BookingChannel
        {
            [XmlAttribute("Type")]
            public string sType { get; set; }
        }

        [Serializable]
        [XmlRoot("Inventory")]
        public class Inventory
        {
            public Inventory()
            {
                StatusApplicationControl = new StatusApplicationControl();
                List_InvCount = new List<InvCount>();
            }

            [XmlElement("StatusApplicationControl")]
            public StatusApplicationControl StatusApplicationControl { get; set; }

            /// <summary>
            /// Same wrapper pattern as Inventories: InvCounts contains one InvCount element per
            /// list entry.
            /// </summary>
            [XmlArray("InvCounts")]
            [XmlArrayItem(typeof(InvCount), ElementName = "InvCount")]
            public List<InvCount> List_InvCount { get; set; }
        }

        [Serializable]
        [XmlRoot("StatusApplicationControl")]
        public class StatusApplicationControl
        {
            /// <summary>
            /// Start and End are plain strings, and nothing here checks their format or that Start
            /// comes before End.
            /// </summary>
            [XmlAttribute("Start")]
            public string sStart { get; set; }
            [XmlAttribute("End")]
            public string sEnd { get; set; }
            [XmlAttribute("InvCode")]
            public string sInvCode { get; set; }
            [XmlAttribute("IsRoom")]
            public string sIsRoom { get; set; }
            [XmlAttribute("Mon")]
            public string sMon { get; set; }
            [XmlAttribute("Tue")]
            public string sTue { get; set; }
            [XmlAttribute("Weds")]
            public string sWeds { get; set; }
            [XmlAttribute("Thur")]
            public string sThur { get; set; }
            [XmlAttribute("Fri")]
            public string sFri { get; set; }
            [XmlAttribute("Sat")]
            public string sSat { get; set; }
            [XmlAttribute("Sun")]
            public string sSun { get; set; }
        }

        [Serializable]
        [XmlRoot("InvCount")]
        public class InvCount
        {
            [XmlAttribute("CountType")]
            public string sCountType { get; set; }
            /// <summary>
            /// The count is serialized exactly as given, because no numeric type or check sits
            /// between the caller and the attribute.
            /// </summary>
            [XmlAttribute("Count")]
            public string sCount { get; set; }
        }
        #endregion
    }
}
