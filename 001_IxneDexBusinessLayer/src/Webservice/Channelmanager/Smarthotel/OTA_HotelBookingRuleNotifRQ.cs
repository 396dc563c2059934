/*
 * Describes the incoming booking-rule notification as nested classes that XmlSerializer maps onto
 * the request XML. The root holds the requestor credentials under POS and a RuleMessages block.
 * Each RuleMessage pairs a StatusApplicationControl (room type, date range, weekday flags) with
 * BookingRule entries that hold arrival/departure restrictions and lengths of stay. Get_Regeln
 * deserializes into AnfrageBuchungsregeln and walks this tree. Constructors create child objects
 * and lists up front, so those members are non-null after deserialization even when the element
 * was absent, while attributes left out of the XML stay null.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Smarthotel
{
    /// <summary>
    /// Only groups the nested types; Get_Regeln hands the nested AnfrageBuchungsregeln, not this
    /// class, to XmlSerializer.
    /// </summary>
    public class OTA_HotelBookingRuleNotifRQ
    {
        /// <summary>
        /// The XmlRoot name, not the class name, is the element the request must start with.
        /// </summary>
        [Serializable()]
        [XmlRoot("OTA_HotelBookingRuleNotifRQ")]
        public class AnfrageBuchungsregeln
        {
            [XmlElement("RuleMessages")]
            public RuleMessages RuleMessages { get; set; }

            [XmlElement("POS")]
            public POS POS { get; set; }
            
            [XmlAttribute("EchoToken")]
            public string EchoToken { get; set; }
            
            [XmlAttribute("PrimaryLangID")]
            public string PrimaryLangID { get; set; }
            
            [XmlAttribute("Target")]
            public string Target { get; set; }
           

            [XmlAttribute("TimeStamp")]
            public string TimeStamp { get; set; }

            [XmlAttribute("Version")]
            public string Version { get; set; }

            /// <summary>
            /// XmlSerializer runs this constructor before it fills members, so RuleMessages and POS
            /// start as empty objects and stay that way if the request lacks those elements.
            /// </summary>
            public AnfrageBuchungsregeln()
            {
                RuleMessages = new RuleMessages();
                POS = new POS();
            }
        }

        [Serializable()]
        [XmlRoot("POS")]
        public class POS
        {
            [XmlElement("Source")]
            public Source Source { get; set; }

            /// <summary>
            /// Source is created here and RequestorID is created in Source, which builds the whole
            /// credential chain in advance; if the element is omitted, ID and MessagePassword stay
            /// null.
            /// </summary>
            public POS()
            {
                Source = new Source();
            }
        }

        [Serializable()]
        [XmlRoot("Source")]
        public class Source
        {
            [XmlElement("RequestorID")]
            public RequestorID RequestorID { get; set; }

            public Source()
            {
                RequestorID = new RequestorID();
            }
        }

        [Serializable()]
        [XmlRoot("RequestorID")]
        public class RequestorID
        {
            [XmlAttribute("ID")]
            public string ID { get; set; }

            [XmlAttribute("MessagePassword")]
            public string MessagePassword { get; set; }
        }

        [Serializable()]
        [XmlRoot("RuleMessages")]
        public class RuleMessages
        {
            /// <summary>
            /// XmlElement on a list means RuleMessage elements sit directly inside RuleMessages
            /// with no wrapper; deserialized items are added to the list the constructor created.
            /// </summary>
            [XmlElement("RuleMessage")]
            public List<RuleMessage> RuleMessage { get; set; }
            /// <summary>
            /// Get_Regeln copies this into the caller's hotel id before it validates it.
            /// </summary>
            [XmlAttribute("HotelCode")]
            public string HotelCode { get; set; }

            public RuleMessages()
            {
                RuleMessage = new List<RuleMessage>();
            }
        }

        [Serializable()]
        [XmlRoot("RuleMessage")]
        public class RuleMessage
        {
            [XmlElement("StatusApplicationControl")]
            public StatusApplicationControl StatusApplicationControl { get; set; }
            
            /// <summary>
            /// XmlArray plus XmlArrayItem expects a BookingRules wrapper element whose BookingRule
            /// children fill this list.
            /// </summary>
            [XmlArray("BookingRules"), XmlArrayItem("BookingRule", typeof(BookingRule))]
            public List<BookingRule> BookingRules { get; set; }

            public RuleMessage()
            {
                StatusApplicationControl = new StatusApplicationControl();
                BookingRules = new List<BookingRule>();
            }
        }

        [Serializable()]
        [XmlRoot("StatusApplicationControl")]
        public class StatusApplicationControl
        {
            [XmlAttribute("InvTypeCode")]
            public string InvTypeCode { get; set; }
            [XmlAttribute("InvType")]
            public string InvType { get; set; }
            /// <summary>
            /// Typed as Int32, so a non-numeric InvCode makes deserialization throw, and an absent
            /// one reads as 0.
            /// </summary>
            [XmlAttribute("InvCode")]
            public Int32 InvCode { get; set; }
            [XmlAttribute("RatePlanCode")]
            public string RatePlanCode { get; set; }
            [XmlAttribute("RateTier")]
            public string RateTier { get; set; }
            /// <summary>
            /// Start and End stay raw strings; Get_Regeln checks them with Check_Datum.
            /// </summary>
            [XmlAttribute("Start")]
            public string Start { get; set; }
            [XmlAttribute("End")]
            public string End { get; set; }
            /// <summary>
            /// Weekday flags stay strings; null means the attribute was absent, and Get_Regeln uses
            /// that to tell whether any day was named.
            /// </summary>
            [XmlAttribute("Mon")]
            public string Mon { get; set; }
            [XmlAttribute("Tue")]
            public string Tue { get; set; }
            [XmlAttribute("Weds")]
            public string Weds { get; set; }
            [XmlAttribute("Thur")]
            public string Thur { get; set; }
            [XmlAttribute("Fri")]
            public string Fri { get; set; }
            [XmlAttribute("Sat")]
            public string Sat { get; set; }
            [XmlAttribute("Sun")]
            public string Sun { get; set; }
        }

        [Serializable()]
        [XmlRoot("BookingRule")]
        public class BookingRule
        {
            /// <summary>
            /// RestrictionStatus elements repeat directly under BookingRule, each naming one
            /// restriction and its status.
            /// </summary>
            [XmlElement("RestrictionStatus")]
            public List<RestrictionStatus> RestrictionStatus { get; set; }

            [XmlElement("LengthsOfStay")]
            public LengthsOfStay LengthsOfStay { get; set; }       

            public BookingRule()
            {
                RestrictionStatus = new List<RestrictionStatus>();
                LengthsOfStay = new LengthsOfStay();
            }
        }

        [Serializable()]
        [XmlRoot("RestrictionStatus")]
        public class RestrictionStatus
        {
            [XmlAttribute("Restriction")]
            public string Restriction { get; set; }
            [XmlAttribute("Status")]
            public string Status { get; set; }
        }

        [Serializable()]
        [XmlRoot("LengthsOfStay")]
        public class LengthsOfStay
        {
            [XmlAttribute("FixedPatternLength")]
            public Int32 FixedPatternLength { get; set; }

            [XmlElement("LengthOfStay")]
            public List<LengthOfStay> LengthOfStay { get; set; }

            public LengthsOfStay()
            {
                LengthOfStay = new List<LengthOfStay>();
            }
        }

        [Serializable()]
        [XmlRoot("LengthOfStay")]
        public class LengthOfStay
        {
            [XmlAttribute("MinMaxMessageType")]
            public string MinMaxMessageType { get; set; }

            /// <summary>
            /// An absent Time reads as 0; a non-integer value fails deserialization.
            /// </summary>
            [XmlAttribute("Time")]
            public Int32 Time { get; set; }
        }
    }
}
