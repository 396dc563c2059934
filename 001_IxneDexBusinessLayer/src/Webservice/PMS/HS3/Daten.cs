/*
 * Data classes that System.Xml.Serialization maps to and from XML elements: a DatenChannelmanager
 * root carries user, hotel id, password and a repeated Kontingent element. Each Kontingent holds a
 * from/to period, a room type and an allocation value, all kept as plain strings.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.PMS.HS3
{
    public class Daten
    {
        public Daten()
        {
        }

        /// <summary>
        /// Serialised under the root element "Daten" rather than its own class name.
        /// </summary>
        [Serializable]
        [XmlRoot("Daten")]
        public class DatenChannelmanager
        {
            [XmlElement("User")]
            public string sSystem { get; set; }

            [XmlElement("HotelID")]
            public string sHotelId { get; set; }

            [XmlElement("Password")]
            public string sPasswort { get; set; }

            /// <summary>
            /// Attached to a list, XmlElement writes one "Kontingent" element per entry directly
            /// under the root, with no wrapping list element.
            /// </summary>
            [XmlElement("Kontingent")]
            public List<Kontingent> List_Kontingent { get; set; }

            public DatenChannelmanager()
            {
            }
        }

        /// <summary>
        /// Every field is a string, so date and number formats must match what the other side sends
        /// or expects.
        /// </summary>
        [Serializable]
        [XmlRoot("Kontingent")]
        public class Kontingent
        {
            [XmlElement("Date_Von")]
            public string sStart { get; set; }

            [XmlElement("Date_Bis")]
            public string sEnde { get; set; }

            [XmlElement("RoomType")]
            public string sKategorie { get; set; }

            [XmlElement("Allocation")]
            public string sVerfuegbarkeit { get; set; }

            public Kontingent()
            {
            }
        }
    }
}
