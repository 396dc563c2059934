/*
 * Describes the package upload XML as classes for XmlSerializer. The IxneDex root carries a
 * RequestorID element with id, password and hotel id attributes, plus an items list. Each item
 * holds names, descriptions and one season, and the season holds an arrival value plus lists of
 * periods and prices. ArrangementFunctions deserializes a request into UebergabeArrangement and
 * walks this tree item by item. The constructors create the nested objects and lists up front, so
 * these properties start non-null on a fresh instance.
 */
using System;
using System.Collections.Generic;
using IxneDex.BusinessLayer.Webservice.PMS.hotline;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.PMS.hotline
{
    /// <summary>
    /// Entity classes for the package XML sent by the hotel system. The root element is IxneDex.
    /// Every value stays a string, so parsing and checking happen in ArrangementFunctions.
    /// </summary>
    public class Arrangement
    {
        public Arrangement() { }

        [Serializable]
        [XmlRoot("IxneDex")]
        public class UebergabeArrangement
        {
            public UebergabeArrangement()
            {
                ID = new ID();
                List_ArrangementDaten = new List<ArrangementDaten>();
            }

            [XmlElement("RequestorID")]
            public ID ID { get; set; }
            /// <summary>
            /// Items are wrapped: one items element contains one item element per package.
            /// </summary>
            [XmlArray("items")]
            [XmlArrayItem(typeof(ArrangementDaten), ElementName = "item")]
            public List<ArrangementDaten> List_ArrangementDaten { get; set; }
        }

        [Serializable]
        [XmlRoot("RequestorID")]
        public class ID
        {
            [XmlAttribute("ID")]
            public string sID { get; set; }
            /// <summary>
            /// Compared with the configured systems after both sides are trimmed and upper-cased.
            /// </summary>
            [XmlAttribute("MessagePassword")]
            public string sPasswort { get; set; }
            [XmlAttribute("Hotel_ID")]
            public string sHotelId { get; set; }
        }

        [Serializable]
        [XmlRoot("item")]
        public class ArrangementDaten
        {
            public ArrangementDaten()
            {
                Saisonzeit = new Saisonzeit();
            }

            [XmlAttribute("type")]
            public string sTyp { get; set; }
            /// <summary>
            /// ArrangementFunctions drops the first seven characters of this value before it looks
            /// up the mapping.
            /// </summary>
            [XmlAttribute("unique")]
            public string sArrangementId { get; set; }
            [XmlAttribute("name_de")]
            public string sBezeichnungDE { get; set; }
            [XmlAttribute("name_en")]
            public string sBezeichnungEN { get; set; }
            [XmlAttribute("info_de")]
            public string sBeschreibungDE { get; set; }
            [XmlAttribute("info_en")]
            public string sBeschreibungEN { get; set; }
            [XmlElement("season")]
            public Saisonzeit Saisonzeit { get; set; }
        }

        [Serializable]
        [XmlRoot("season")]
        public class Saisonzeit
        {
            public Saisonzeit()
            {
                List_Zeitraum = new List<Zeitraum>();
                List_Preis = new List<Preis>();
            }

            [XmlAttribute("unique")]
            public string sSaisonzeitId { get; set; }
            [XmlAttribute("name")]
            public string sBezeichnung { get; set; }
            /// <summary>
            /// An integer sum of weekday bits, Monday 1 through Sunday 64, which
            /// ArrangementFunctions splits into seven flags.
            /// </summary>
            [XmlAttribute("arrival")]
            public string sAnreisetage { get; set; }
            [XmlArray("periods")]
            [XmlArrayItem(typeof(Zeitraum), ElementName = "period")]
            public List<Zeitraum> List_Zeitraum { get; set; }
            [XmlArray("prices")]
            [XmlArrayItem(typeof(Preis), ElementName = "price")]
            public List<Preis> List_Preis { get; set; }
        }

        [Serializable]
        [XmlRoot("period")]
        public class Zeitraum
        {
            [XmlAttribute("from")]
            public string sVon { get; set; }
            [XmlAttribute("to")]
            public string sBis { get; set; }
        }

        [Serializable]
        [XmlRoot("price")]
        public class Preis
        {
            /// <summary>
            /// Mapped to a category through the KATEGORIE mapping; a price whose category fails
            /// Check_Kategorie is dropped.
            /// </summary>
            [XmlAttribute("class")]
            public string sKategorie { get; set; }
            [XmlAttribute("p")]
            public string sPreis { get; set; }
            /// <summary>
            /// Read as the minimum number of nights, and replaced by an empty string when it is not
            /// an integer.
            /// </summary>
            [XmlAttribute("min")]
            public string sUebernachtungen { get; set; }
            [XmlAttribute("max")]
            public string sMax { get; set; }
            [XmlAttribute("persons")]
            public string sPersonenanzahl { get; set; }
        }
    }
}
