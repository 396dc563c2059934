/*
 * Describes an AvailRateUpdateRQ XML request as nested classes mapped for XmlSerializer: login
 * attributes, a hotel id and a list of availability and rate updates, each for a date range and
 * room type. A caller fills a PreiseVerfuegbarkeiten object down through Update, Kategorie and
 * RatenPlan, and serializing it gives the element tree named in the attributes. Every value is a
 * string, so dates, counts, prices and flags must already be formatted by the caller. Children
 * created in constructors are always written as elements, and children left null are left out.
 */
namespace IxneDex.BusinessLayer.Connect.Portal.Expedia
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// Only groups the mapped types and holds no data of its own.
    /// </summary>
    public class AvailRateUpdateRQ
    {
        [Serializable]
        [XmlRoot("AvailRateUpdateRQ")]
        public class PreiseVerfuegbarkeiten
        {
            [XmlElement(ElementName = "Authentication")]
            public Authentifizierung Authentifizierung { get; set; }

            [XmlElement(ElementName = "Hotel")]
            public Hotel Hotel { get; set; }

            /// <summary>
            /// XmlElement on a list writes each entry as its own AvailRateUpdate element directly
            /// under the root, with no wrapper; two entries give two sibling elements, and an empty
            /// list gives none.
            /// </summary>
            [XmlElement(ElementName = "AvailRateUpdate")]
            public List<Update> List_Update { get; set; }

            public PreiseVerfuegbarkeiten()
            {
                // Created up front so callers can set attributes without null checks, which also
                // means these elements are written even when their attributes stay unset.
                this.Authentifizierung = new Authentifizierung();
                this.Hotel = new Hotel();
                this.List_Update = new List<Update>();
            }
        }

        /// <summary>
        /// XmlRoot here applies only when this type is serialized on its own; as a member, the
        /// XmlElement name on the referring property is used.
        /// </summary>
        [Serializable]
        [XmlRoot("Authentication")]
        public class Authentifizierung
        {
            [XmlAttribute("username")]
            public string sBenutzer { get; set; }

            [XmlAttribute("password")]
            public string sPasswort { get; set; }
        }

        [Serializable]
        [XmlRoot("Hotel")]
        public class Hotel
        {
            [XmlAttribute("id")]
            public string sId { get; set; }
        }

        [Serializable]
        [XmlRoot("AvailRateUpdate")]
        public class Update
        {
            [XmlElement(ElementName = "DateRange")]
            public Zeitraum Zeitraum { get; set; }

            [XmlElement(ElementName = "RoomType")]
            public Kategorie Kategorie { get; set; }

            public Update()
            {
                this.Zeitraum = new Zeitraum();
                this.Kategorie = new Kategorie();
            }
        }

        [Serializable]
        [XmlRoot("DateRange")]
        public class Zeitraum
        {
            [XmlAttribute("from")]
            public string sStart { get; set; }

            [XmlAttribute("to")]
            public string sEnde { get; set; }
        }

        [Serializable]
        [XmlRoot("RoomType")]
        public class Kategorie
        {
            [XmlAttribute("id")]
            public string sId { get; set; }

            [XmlAttribute("closed")]
            public string sStatus { get; set; }

            /// <summary>
            /// Kategorie has no constructor, so Inventory and RatePlan appear only once they are
            /// assigned.
            /// </summary>
            [XmlElement(ElementName = "Inventory")]
            public Verfuegbarkeit Verfuegbarkeit { get; set; }

            [XmlElement(ElementName = "RatePlan")]
            public RatenPlan RatenPlan { get; set; }
        }

        [Serializable]
        [XmlRoot("Inventory")]
        public class Verfuegbarkeit
        {
            [XmlAttribute("totalInventoryAvailable")]
            public string sAnzahl { get; set; }
        }

        [Serializable]
        [XmlRoot("RatePlan")]
        public class RatenPlan
        {
            [XmlAttribute("id")]
            public string sId { get; set; }

            [XmlAttribute("closed")]
            public string sStatus { get; set; }

            [XmlElement(ElementName = "Rate")]
            public Rate Rate { get; set; }

            /// <summary>
            /// Unlike Rate, this is not created by the constructor, so Restrictions is left out
            /// unless it is assigned.
            /// </summary>
            [XmlElement(ElementName = "Restrictions")]
            public Restriktionen Restriktionen { get; set; }

            public RatenPlan()
            {
                this.Rate = new Rate();
            }
        }

        [Serializable]
        [XmlRoot("Rate")]
        public class Rate
        {
            [XmlAttribute("currency")]
            public string sWaehrung { get; set; }

            [XmlElement(ElementName = "PerOccupancy")]
            public List<PreisProBelegung> List_PreisProBelegung { get; set; }

            [XmlElement(ElementName = "PerDay")]
            public List<PreisProTag> List_PreisProTag { get; set; }
        }

        [Serializable]
        [XmlRoot("PerOccupancy")]
        public class PreisProBelegung
        {
            [XmlAttribute("rate")]
            public string sPreis { get; set; }

            [XmlAttribute("occupancy")]
            public string sBelegung { get; set; }
        }

        [Serializable]
        [XmlRoot("PerDay")]
        public class PreisProTag
        {
            [XmlAttribute("rate")]
            public string sPreis { get; set; }
        }

        [Serializable]
        [XmlRoot("Restrictions")]
        public class Restriktionen
        {
            [XmlAttribute("closedToArrival")]
            public string sAnreise { get; set; }

            [XmlAttribute("closedToDeparture")]
            public string sAbreise { get; set; }

            /// <summary>
            /// The minimum and maximum lengths of stay are passed through as text, with no range
            /// check.
            /// </summary>
            [XmlAttribute("minLOS")]
            public string sMindestaufenthalt { get; set; }

            [XmlAttribute("maxLOS")]
            public string sMaxaufenthalt { get; set; }
        }
    }
}
