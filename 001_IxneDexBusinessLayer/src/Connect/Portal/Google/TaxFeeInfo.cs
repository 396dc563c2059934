/*
 * XML object model for a tax and fee message whose root element is TaxFeeInfo, with timestamp, id
 * and partner attributes. Steuern holds one Property, which holds the hotel ID and a wrapped list
 * of Fee elements. Each Fee is limited to certain room types, rate plans and date ranges, and
 * gives its type, basis, period, currency and amount as strings, so the caller controls number and
 * date formatting. Constructors create only some children: Property.Fees, Fee.RoomTypes,
 * Fee.StayDates and StayDates.DateRange. RatePlans, the three date lists, ApplicableNights,
 * LengthOfStay and Brackets stay null unless set, and XmlSerializer writes no element for a null
 * member.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace IxneDex.BusinessLayer.Connect.Portal.Google
{
    /// <summary>
    /// This class only groups the nested XML types and has no members of its own. Callers address
    /// the types as TaxFeeInfo.Steuern, TaxFeeInfo.Fee and so on.
    /// </summary>
    public class TaxFeeInfo
    {
        /// <summary>
        /// Steuern
        /// </summary> 
        [Serializable()]
        [XmlRoot("TaxFeeInfo")]
        public class Steuern
        {
            /// <summary>
            /// These three values are written as attributes on the root element, not as child
            /// elements.
            /// </summary>
            [XmlAttribute("timestamp")]
            public string TimeStamp { get; set; }

            [XmlAttribute("id")]
            public string id { get; set; }

            [XmlAttribute("partner")]
            public string partner { get; set; }

            [XmlElement("Property")]
            public Property Property { get; set; }

            public Steuern()
            {
                this.Property = new Property();

            }
        }

        [Serializable()]
        [XmlRoot("Property")]
        public class Property
        {
            [XmlElement("ID")]
            public string HotelId { get; set; }

            /// <summary>
            /// XmlArray plus XmlArrayItem produce a Fees wrapper element containing one Fee element
            /// per list entry. An empty list still yields the wrapper with no Fee children.
            /// </summary>
            [XmlArray("Fees")]
            [XmlArrayItem(typeof(Fee), ElementName = "Fee")]
            public List<Fee> Fees { get; set; }

            /// <summary>
            /// The list is created up front so callers can add fees right away.
            /// </summary>
            public Property()
            {
                Fees = new List<Fee>();
            }
        }

        [Serializable()]
        [XmlRoot("Fee")]
        public class Fee
        {
            [XmlArray("RoomTypes")]
            [XmlArrayItem(typeof(RoomType), ElementName = "RoomType")]
            public List<RoomType> RoomTypes { get; set; }

            [XmlArray("RatePlans")]
            [XmlArrayItem(typeof(RatePlan), ElementName = "RatePlan")]
            public List<RatePlan> RatePlans { get; set; }

            [XmlArray("BookingDates")]
            [XmlArrayItem(typeof(DateRange), ElementName = "DateRange")]
            public List<DateRange> BookingDates { get; set; }

            [XmlArray("CheckinDates")]
            [XmlArrayItem(typeof(DateRange), ElementName = "DateRange")]
            public List<DateRange> CheckinDates { get; set; }

            [XmlArray("CheckoutDates")]
            [XmlArrayItem(typeof(DateRange), ElementName = "DateRange")]
            public List<DateRange> CheckoutDates { get; set; }

            [XmlElement("StayDates")]
            public StayDates StayDates { get; set; }

            [XmlElement("Type")]
            public string Type { get; set; }

            [XmlElement("Basis")]
            public string Basis { get; set; }

            [XmlElement("Period")]
            public string Period { get; set; }

            [XmlElement("Currency")]
            public string Currency { get; set; }

            [XmlElement("Amount")]
            public string Amount { get; set; }

            [XmlElement("ApplicableNights")]
            public ApplicableNights ApplicableNights { get; set; }

            [XmlElement("LengthOfStay")]
            public LengthOfStay LengthOfStay { get; set; }

            [XmlElement("Brackets")]
            public Brackets Brackets { get; set; }

            /// <summary>
            /// Only RoomTypes and StayDates are pre-created. Callers must assign the other list and
            /// child members before using them.
            /// </summary>
            public Fee()
            {
                RoomTypes = new List<RoomType>();
                this.StayDates = new StayDates();
            }
        }
        [Serializable()]
        [XmlRoot("RoomType")]
        public class RoomType
        {
            [XmlAttribute("id")]
            public string id { get; set; }
        }

        [Serializable()]
        [XmlRoot("RatePlan")]
        public class RatePlan
        {
            [XmlAttribute("id")]
            public string id { get; set; }
        }

        [Serializable()]
        [XmlRoot("StayDates")]
        public class StayDates
        {
            [XmlAttribute("application")]
            public string application { get; set; }

            /// <summary>
            /// A bare XmlElement on a list writes each DateRange directly under StayDates, without
            /// a wrapper. This differs from the XmlArray lists on Fee, which use wrappers.
            /// </summary>
            [XmlElement]
            public List<DateRange> DateRange { get; set; }

            public StayDates()
            {
                this.DateRange = new List<DateRange>();
            }
        }

        [Serializable()]
        [XmlRoot("DateRange")]
        public class DateRange
        {
            /// <summary>
            /// Dates are plain strings, so the writer decides the format. TaxFeeInfoFunctions uses
            /// yyyy-MM-dd.
            /// </summary>
            [XmlAttribute("start")]
            public string start { get; set; }

            [XmlAttribute("end")]
            public string end { get; set; }

            [XmlAttribute("days_of_week")]
            public string days_of_week { get; set; }
        }
        [Serializable()]
        [XmlRoot("ApplicableNights")]
        public class ApplicableNights
        {
            /// <summary>
            /// These are int attributes, so whenever an ApplicableNights element exists, both are
            /// written, with 0 for unset values.
            /// </summary>
            [XmlAttribute("max")]
            public int max { get; set; }

            [XmlAttribute("excluded")]
            public int excluded { get; set; }
        }
        [Serializable()]
        [XmlRoot("LengthOfStay")]
        public class LengthOfStay
        {
            /// <summary>
            /// As with ApplicableNights, both bounds are value types and are always written once
            /// the element exists.
            /// </summary>
            [XmlAttribute("max")]
            public int max { get; set; }

            [XmlAttribute("min")]
            public int min { get; set; }
        }
        [Serializable()]
        [XmlRoot("Brackets")]
        public class Brackets
        {
            [XmlAttribute("base_amount")]
            public string base_amount { get; set; }

            /// <summary>
            /// Each Bracket appears directly under Brackets, without a wrapper. This list is not
            /// created by a constructor, so it is null until assigned.
            /// </summary>
            [XmlElement("Bracket")]
            public List<Bracket> Bracket { get; set; }
        }
        [Serializable()]
        [XmlRoot("Bracket")]
        public class Bracket
        {
            [XmlAttribute("starts_at")]
            public string starts_at { get; set; }

            [XmlAttribute("amount")]
            public string amount { get; set; }
        }
    }
}
