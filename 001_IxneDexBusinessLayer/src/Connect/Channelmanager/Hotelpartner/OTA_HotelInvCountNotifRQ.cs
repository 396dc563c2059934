/*
 * Defines the XML shape of an OTA_HotelInvCountNotifRQ message as classes nested inside an outer
 * class that has no members of its own. Verfuegbarkeiten is the root, and it owns POS (the
 * sender's credentials and channel) and Inventories (per-hotel availability). The constructors of
 * Verfuegbarkeiten, POS, Source and Inventories create their child objects, so a new graph can be
 * filled in without null checks down to the Inventory list. Every value is a string, so callers
 * must format dates and counts themselves.
 */
namespace IxneDex.BusinessLayer.Connect.Channelmanager.Hotelpartner
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    public class OTA_HotelInvCountNotifRQ
    {




        /// <summary>
        /// XmlRootAttribute names the element only when this class is serialized as the document
        /// root, which gives the message its OTA element name.
        /// </summary>
        [Serializable]
        [XmlRootAttribute("OTA_HotelInvCountNotifRQ")]
        public class Verfuegbarkeiten
        {
            public Verfuegbarkeiten()
            {
                POS = new POS();
                Inventories = new Inventories();
            }

            /// <summary>
            /// Each s-prefixed property is written as an XML attribute under the name given in its
            /// XmlAttribute, exactly as the string holds it.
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

            [XmlElement("Inventories")]
            public Inventories Inventories { get; set; }
        }


        /// <summary>
        /// On the nested types, XmlRootAttribute applies only when a type is serialized by itself.
        /// As a child element, its name comes from the XmlElement on the parent's property.
        /// </summary>
        [Serializable]
        [XmlRootAttribute("POS")]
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
        [XmlRootAttribute("Source")]
        public class Source
        {
            public Source()
            {
                RequestorID = new RequestorID();
                BookingChannel = new BookingChannel();
            }
            [XmlElement("RequestorID")]
            public RequestorID RequestorID { get; set; }
            [XmlElement("BookingChannel")]
            public BookingChannel BookingChannel { get; set; }
        }

        [Serializable]
        [XmlRootAttribute("RequestorID")]
        public class RequestorID
        {
            [XmlAttribute("ID")]
            public string sID { get; set; }
            [XmlAttribute("ID_Context")]
            public string sIdContext { get; set; }
            [XmlAttribute("MessagePassword")]
            public string sMessagePassword { get; set; }
        }
        [Serializable]
        [XmlRootAttribute("BookingChannel")]
        public class BookingChannel
        {
            [XmlAttribute("Type")]
            public string sTyp { get; set; }
        }

        [Serializable]
        [XmlRootAttribute("Inventories")]
        public class Inventories
        {
            public Inventories()
            {
                List_Inventory = new List<Inventory>();
            }

            [XmlAttribute("HotelCode")]
            public string sHotelCode { get; set; }
            [XmlAttribute("HotelName")]
            public string sHotelName { get; set; }
            /// <summary>
            /// XmlElement on a list writes one Inventory element per entry directly under
            /// Inventories, with no wrapper element.
            /// </summary>
            [XmlElement("Inventory")]
            public List<Inventory> List_Inventory { get; set; }
        }
        [Serializable]
        [XmlRootAttribute("Inventory")]
        public class Inventory
        {
            /// <summary>
            /// Only StatusApplicationControl is created here. List_InvCount stays null until the
            /// caller assigns it.
            /// </summary>
            public Inventory()
            {
                StatusApplicationControl = new StatusApplicationControl();
            }

            [XmlElement("StatusApplicationControl")]
            public StatusApplicationControl StatusApplicationControl { get; set; }

            /// <summary>
            /// XmlArray with XmlArrayItem writes an InvCounts wrapper around the InvCount children.
            /// This differs from the flat list used for List_Inventory.
            /// </summary>
            [XmlArray("InvCounts"), XmlArrayItem(typeof(InvCount), ElementName = "InvCount")]
            public List<InvCount> List_InvCount { get; set; }
        }
        [Serializable]
        [XmlRootAttribute("StatusApplicationControl")]
        public class StatusApplicationControl
        {
            [XmlAttribute("Start")]
            public string sStart { get; set; }
            [XmlAttribute("End")]
            public string sEnd { get; set; }
            [XmlAttribute("InvCode")]
            public string sInvCode { get; set; }
        }
        [Serializable]
        [XmlRootAttribute("InvCount")]
        public class InvCount
        {
            [XmlAttribute("CountType")]
            public string sCountType { get; set; }

            [XmlAttribute("Count")]
            public string sCount { get; set; }


            [XmlAttribute("ActionType")]
            public string sActionType { get; set; }
        }


    }






}
