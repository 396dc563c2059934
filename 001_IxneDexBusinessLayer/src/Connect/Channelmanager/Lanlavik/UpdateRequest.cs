/*
 * Defines the XML shape of an update message. Daten is serialized as the UpdateRequest root, with
 * a timestamp and property id as attributes and a list of ProductUpdate elements. Each
 * ProductUpdate holds its _id and DateRange entries. Each DateRange combines an availability value
 * with rate updates, and each rate update carries a Rate with an offset type and a value. The
 * nested types only describe layout for XmlSerializer, and callers fill the lists and strings
 * before serializing.
 */
namespace IxneDex.BusinessLayer.Connect.Channelmanager.Lanlavik
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// Acts only as a container for the nested message types and has no members of its own.
    /// </summary>
    public class UpdateRequest
    {
        [XmlRoot("UpdateRequest")]
        [Serializable]
        public class Daten
        {
            /// <summary>
            /// Starts the list empty so callers can add product updates without a null check.
            /// </summary>
            public Daten()
            {
                this.List_ProductUpdate = new List<UpdateRequest.ProductUpdate>();
            }

            /// <summary>
            /// Kept as a string, so the caller decides which date format is written.
            /// </summary>
            [XmlAttribute("DateTime")]
            public string sDateTime { get; set; }

            [XmlAttribute("Property_id")]
            public long lPropertyId { get; set; }

            [XmlArray("ProductUpdates")]
            [XmlArrayItem(typeof(UpdateRequest.ProductUpdate), ElementName = "ProductUpdate")]
            public List<UpdateRequest.ProductUpdate> List_ProductUpdate { get; set; }
        }

        [XmlRoot("ProductUpdate")]
        [Serializable]
        public class ProductUpdate
        {
            public ProductUpdate()
            {
                this.List_DateRange = new List<UpdateRequest.DateRange>();
            }

            /// <summary>
            /// Order is set on every element here, as XmlSerializer requires once any element of a
            /// type specifies it.
            /// </summary>
            [XmlElement("_id", Order = 1)]
            public long lId { get; set; }

            [XmlArray("DateRanges", Order = 2)]
            [XmlArrayItem(typeof(UpdateRequest.DateRange), ElementName = "DateRange")]
            public List<UpdateRequest.DateRange> List_DateRange { get; set; }
        }

        /// <summary>
        /// Has no constructor, so Availability and both rate lists stay null until the caller
        /// assigns them.
        /// </summary>
        [XmlRoot("DateRange")]
        [Serializable]
        public class DateRange
        {
            /// <summary>
            /// Elements are written by ascending Order, not declaration order: Availability (1),
            /// End (2), RateUpdates (3 and 4), then Start (5).
            /// </summary>
            [XmlElement("Start", Order = 5)]
            public string sStart { get; set; }

            [XmlElement("End", Order = 2)]
            public string sEnd { get; set; }

            [XmlElement("Availability", Order = 1)]
            public Availability Availability { get; set; }

            /// <summary>
            /// Both lists use the same RateUpdates wrapper and RateUpdate item name. This one takes
            /// the form with age and occupancy ranges, and the next takes the arrangement form with
            /// an IsPackage flag.
            /// </summary>
            [XmlArray("RateUpdates", Order = 3)]
            [XmlArrayItem(typeof(UpdateRequest.RateUpdate), ElementName = "RateUpdate")]
            public List<UpdateRequest.RateUpdate> List_RateUpdate { get; set; }

            [XmlArray("RateUpdates", Order = 4)]
            [XmlArrayItem(typeof(UpdateRequest.RateUpdateArrangement), ElementName = "RateUpdate")]
            public List<UpdateRequest.RateUpdateArrangement> List_RateUpdateArrangement { get; set; }
        }

        [XmlRoot("Availability")]
        [Serializable]
        public class Availability
        {
            [XmlElement("Value")]
            public double dValue { get; set; }
        }

        [XmlRoot("RateUpdate")]
        [Serializable]
        public class RateUpdateArrangement
        {
            /// <summary>
            /// Creates the Rate up front, so a Rate element with Value 0 is written unless the
            /// caller replaces or fills it.
            /// </summary>
            public RateUpdateArrangement()
            {
                this.Rate = new UpdateRequest.Rate();
            }

            [XmlElement("MinLos", Order = 1)]
            public string sMinLos { get; set; }

            [XmlElement("_id", Order = 2)]
            public int iId { get; set; }

            [XmlElement("CTD", Order = 3)]
            public string sCtd { get; set; }

            [XmlElement("Occupancy", Order = 4)]
            public string sOccupancy { get; set; }

            /// <summary>
            /// XmlSerializer writes this as true or false.
            /// </summary>
            [XmlElement("IsPackage", Order = 5)]
            public bool bPackage { get; set; }

            [XmlElement("Status", Order = 6)]
            public string sStatus { get; set; }

            [XmlElement("Rate", Order = 7)]
            public UpdateRequest.Rate Rate { get; set; }
        }

        [XmlRoot("RateUpdate")]
        [Serializable]
        public class RateUpdate
        {
            public RateUpdate()
            {
                this.Rate = new UpdateRequest.Rate();
            }

            [XmlElement("_id", Order = 1)]
            public int iId { get; set; }

            [XmlElement("Age", Order = 2)]
            public string sAge { get; set; }

            [XmlElement("AgeRank", Order = 3)]
            public string sAgeRank { get; set; }

            [XmlElement("CTA", Order = 4)]
            public string sCta { get; set; }

            [XmlElement("CTD", Order = 5)]
            public string sCtd { get; set; }

            [XmlElement("MaxLos", Order = 6)]
            public string sMaxLos { get; set; }

            [XmlElement("MinLos", Order = 7)]
            public string sMinLos { get; set; }

            [XmlElement("Occupancy", Order = 8)]
            public string sOccupancy { get; set; }

            [XmlElement("OccupancyMax", Order = 9)]
            public string sOccupancyMax { get; set; }

            [XmlElement("OccupancyMin", Order = 10)]
            public string sOccupancyMin { get; set; }

            /// <summary>
            /// Order 12 places Status after Rate (11) in the output, even though Status is declared
            /// first.
            /// </summary>
            [XmlElement("Status", Order = 12)]
            public string sStatus { get; set; }

            [XmlElement("Rate", Order = 11)]
            public UpdateRequest.Rate Rate { get; set; }
        }

        [XmlRoot("Rate")]
        [Serializable]
        public class Rate
        {
            /// <summary>
            /// Value is a double, which XmlSerializer writes in culture-independent form with a dot
            /// as the decimal separator.
            /// </summary>
            [XmlElement("Offsetyp", Order = 1)]
            public string sOffsetType { get; set; }

            [XmlElement("Value", Order = 2)]
            public double dValue { get; set; }
        }
    }
}
