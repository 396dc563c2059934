/*
 * Defines the XML shape of a CommitRequest document for XmlSerializer. The root carries DateTime
 * and Property_id attributes and a Reservations child, which holds a Numbers/Value element and a
 * Status element. The constructors create the nested objects, so a caller can set
 * Reservations.Numbers.sValue right after new without null checks, and a fresh object already
 * serializes the full nesting.
 */
using IxneDex.BusinessLayer;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Lanlavik
{
    public class CommitRequest
    {
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("CommitRequest")]
        public class ReservierungenStatus
        {
            public ReservierungenStatus()
            {
                Reservations = new Reservations();
            }
            [System.Xml.Serialization.XmlAttributeAttribute("DateTime")]
            public string sDateTime { get; set; }
            /// <summary>
            /// As a value type this is always written; if it is never set, the output reads
            /// Property_id="0".
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("Property_id")]
            public long lPropertyId { get; set; }
            [XmlElement("Reservations")]
            public Reservations Reservations { get; set; }
        }

        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Reservations")]
        public class Reservations
        {
            public Reservations()
            {
                Numbers = new Numbers();
            }
            [System.Xml.Serialization.XmlElement("Numbers")]
            public Numbers Numbers { get; set; }
            /// <summary>
            /// If the status stays null, XmlSerializer leaves the Status element out rather than
            /// writing it empty.
            /// </summary>
            [System.Xml.Serialization.XmlElement("Status")]
            public string sStatus { get; set; }
        }

        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Numbers")]
        public class Numbers
        {
            [System.Xml.Serialization.XmlElementAttribute("Value")]
            public string sValue { get; set; }
        }
    }
}
