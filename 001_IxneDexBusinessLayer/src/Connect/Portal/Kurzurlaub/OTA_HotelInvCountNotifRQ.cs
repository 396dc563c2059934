/*
 * Defines the object graph that XmlSerializer turns into an OTA_HotelInvCountNotifRQ availability
 * message. The root holds a list of Inventory entries and a POS block that identifies the sender.
 * Each Inventory pairs one StatusApplicationControl, which names a room type code and a Start/End
 * range, with a list of InvCount values. The constructors create every child object and list, so a
 * freshly built request already serializes the full POS/Source/RequestorID path and empty
 * Inventories, and callers can add items without null checks. The nested types share names with
 * those in OTA_ReadRQ but are distinct classes and cannot be used in place of each other.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Portal.Kurzurlaub
{
    /// <summary>
    /// The outer class has no members of its own and only groups the nested message types under one
    /// name.
    /// </summary>
    public class OTA_HotelInvCountNotifRQ
    {
        // OTA_HotelInvCountNotifRQ - Verfügbarkeiten
        [Serializable]
        [XmlRoot("OTA_HotelInvCountNotifRQ")]
        public class VerfuegbarkeitenRQ
        {
            public VerfuegbarkeitenRQ()
            {
                Inventories = new List<Inventory>();
                POS = new POS();
            }

            /// <summary>
            /// XmlArray with XmlArrayItem writes one Inventories wrapper with an Inventory child
            /// for each list entry. An empty list gives an empty wrapper, while a null list leaves
            /// the element out entirely.
            /// </summary>
            [XmlArray("Inventories")]
            [XmlArrayItem(typeof(Inventory), ElementName = "Inventory")]
            public List<Inventory> Inventories
            {
                get;
                set;
            }

            [XmlElement("POS")]
            public POS POS
            {
                get;
                set;
            }
        }

        /// <summary>
        /// XmlRoot on this and the other nested types only takes effect when a type is serialized
        /// on its own; as a member, the name comes from the XmlElement on the owning property.
        /// </summary>
        [Serializable]
        [XmlRoot("POS")]
        public class POS
        {
            public POS()
            {
                Source = new Source();
            }

            [XmlElement("Source")]
            public Source Source
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlRoot("Source")]
        public class Source
        {
            public Source()
            {
                RequestorID = new RequestorID();
            }

            /// <summary>
            /// AgentDutyCode is written as an attribute of Source only when it is not null, because
            /// XmlSerializer skips null string attributes.
            /// </summary>
            [XmlAttribute("AgentDutyCode")]
            public string AgentDutyCode
            {
                get;
                set;
            }

            [XmlElement("RequestorID")]
            public RequestorID RequestorID
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlRoot("RequestorID")]
        public class RequestorID
        {
            [XmlAttribute("ID")]
            public string ID
            {
                get;
                set;
            }

            [XmlAttribute("Type")]
            public string Type
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlRoot("Inventory")]
        public class Inventory
        {
            public Inventory()
            {
                StatusApplicationControl = new StatusApplicationControl();
                InvCounts = new List<InvCount>();
            }

            [XmlElement("StatusApplicationControl")]
            public StatusApplicationControl StatusApplicationControl
            {
                get;
                set;
            }

            /// <summary>
            /// InvCounts is wrapped the same way as Inventories, with one InvCount element for each
            /// list entry.
            /// </summary>
            [XmlArray("InvCounts")]
            [XmlArrayItem(typeof(InvCount), ElementName = "InvCount")]
            public List<InvCount> InvCounts
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlRoot("StatusApplicationControl")]
        public class StatusApplicationControl
        {
            [XmlAttribute("InvTypeCode")]
            public string InvTypeCode
            {
                get;
                set;
            }

            /// <summary>
            /// Start and End are plain strings written exactly as given, so the caller must produce
            /// any date format.
            /// </summary>
            [XmlAttribute("Start")]
            public string Start
            {
                get;
                set;
            }

            [XmlAttribute("End")]
            public string End
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlRoot("InvCount")]
        public class InvCount
        {
            /// <summary>
            /// Count and CountType are ints, so both attributes are always written, as 0 when they
            /// are not set.
            /// </summary>
            [XmlAttribute("Count")]
            public int Count
            {
                get;
                set;
            }

            [XmlAttribute("CountType")]
            public int CountType
            {
                get;
                set;
            }
        }
    }
}
