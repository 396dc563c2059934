/*
 * Defines the data classes that XmlSerializer maps to and from an OTA_HotelBookingRuleNotifRQ
 * message. Buchungsregeln is the root element; the classes under it form a tree in which POS holds
 * Source, and RuleMessages holds RuleMessage entries. Each RuleMessage carries a
 * StatusApplicationControl and a list of BookingRule entries, and each BookingRule has lengths of
 * stay and a RestrictionStatus. Most constructors create their child objects and lists up front. A
 * freshly built tree can therefore be filled in and serialized without null checks on those
 * members.
 */
using System;
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Feratel
{
    /// <summary>
    /// The outer class holds no data of its own. It only groups the nested types, which callers
    /// name as OTA_HotelBookingRuleNotifRQ.Buchungsregeln and so on.
    /// </summary>
    public class OTA_HotelBookingRuleNotifRQ
    {
        public OTA_HotelBookingRuleNotifRQ()
        {

        }

        /// <summary>
        /// This is the root type to serialize. Its XmlRoot attribute puts the whole message in the
        /// OTA namespace. Because the constructor creates POS and RuleMessages, a new instance
        /// always writes both elements. String attributes left null are omitted from the output.
        /// </summary>
        [System.Xml.Serialization.XmlRoot(ElementName = "OTA_HotelBookingRuleNotifRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [Serializable()]
        public class Buchungsregeln
        {
            public Buchungsregeln()
            {
                POS = new POS();
                RuleMessages = new RuleMessages();
            }

            [System.Xml.Serialization.XmlAttribute("TimeStamp")]
            public string sTimeStamp { get; set; }

            [System.Xml.Serialization.XmlAttribute("Target")]
            public string sTarget { get; set; }

            [System.Xml.Serialization.XmlAttribute("Version")]
            public string sVersion { get; set; }

            [System.Xml.Serialization.XmlAttribute("PrimaryLangID")]
            public string sPrimaryLangID { get; set; }

            [System.Xml.Serialization.XmlElement("POS")]
            public POS POS { get; set; }

            [System.Xml.Serialization.XmlElement("RuleMessages")]
            public RuleMessages RuleMessages { get; set; }
        }

        /// <summary>
        /// XmlRoot on the nested child types only takes effect when one of them is serialized on
        /// its own. Inside the tree, the element name comes from the XmlElement or XmlArrayItem
        /// attribute on the parent's property.
        /// </summary>
        [System.Xml.Serialization.XmlRoot("POS")]
        [Serializable()]
        public class POS
        {
            public POS()
            {
                Source = new Source();
            }

            [System.Xml.Serialization.XmlElement("Source")]
            public Source Source { get; set; }
        }

        [System.Xml.Serialization.XmlRoot("Source")]
        [Serializable()]
        public class Source
        {
            public Source()
            {

            }

            [System.Xml.Serialization.XmlAttribute("AgentDutyCode")]
            public string sAgentDutyCode { get; set; }
        }

        [System.Xml.Serialization.XmlRoot("RuleMessages")]
        [Serializable()]
        public class RuleMessages
        {
            public RuleMessages()
            {
                // The list is marked XmlElement, so each entry is written as a sibling RuleMessage
                // element directly under RuleMessages, with no wrapper element. An empty list
                // writes no RuleMessage at all.
                List_RuleMessage = new List<RuleMessage>();
            }

            [System.Xml.Serialization.XmlAttribute("HotelCode")]
            public string sHotelCode { get; set; }

            [System.Xml.Serialization.XmlElement("RuleMessage")]
            public List<RuleMessage> List_RuleMessage { get; set; }
        }

        [System.Xml.Serialization.XmlRoot("RuleMessage")]
        [Serializable()]
        public class RuleMessage
        {
            public RuleMessage()
            {
                StatusApplicationControl = new StatusApplicationControl();
                List_BookingRule = new List<BookingRule>();
            }

            [System.Xml.Serialization.XmlElement("StatusApplicationControl")]
            public StatusApplicationControl StatusApplicationControl { get; set; }

            /// <summary>
            /// XmlArray wraps the entries in a BookingRules element, with one BookingRule child per
            /// entry. An empty list still produces an empty BookingRules element.
            /// </summary>
            [System.Xml.Serialization.XmlArray("BookingRules"), System.Xml.Serialization.XmlArrayItem(ElementName = "BookingRule", Type = typeof(BookingRule))]
            public List<BookingRule> List_BookingRule { get; set; }
        }

        [System.Xml.Serialization.XmlRoot("StatusApplicationControl")]
        [Serializable()]
        public class StatusApplicationControl
        {
            public StatusApplicationControl()
            {

            }

            [System.Xml.Serialization.XmlAttribute("InvCode")]
            public string sInvCode { get; set; }
        }

        [System.Xml.Serialization.XmlRoot("BookingRule")]
        [Serializable()]
        public class BookingRule
        {
            public BookingRule()
            {
                RestrictionStatus = new RestrictionStatus();
            }

            [System.Xml.Serialization.XmlAttribute("Start")]
            public string sStart { get; set; }

            [System.Xml.Serialization.XmlAttribute("End")]
            public string sEnd { get; set; }

            /// <summary>
            /// The constructor does not create this list, so it stays null unless a caller assigns
            /// one. XmlSerializer then leaves out the LengthsOfStay element entirely.
            /// </summary>
            [System.Xml.Serialization.XmlArray("LengthsOfStay"), System.Xml.Serialization.XmlArrayItem(ElementName = "LengthOfStay", Type = typeof(LengthOfStay))]
            public List<LengthOfStay> List_LengthOfStay { get; set; }

            [System.Xml.Serialization.XmlElement("RestrictionStatus")]
            public RestrictionStatus RestrictionStatus { get; set; }
        }

        [System.Xml.Serialization.XmlRoot("LengthOfStay")]
        [Serializable()]
        public class LengthOfStay
        {
            public LengthOfStay()
            {

            }

            [System.Xml.Serialization.XmlAttribute("MinMaxMessageType")]
            public string sMinMaxMessageType { get; set; }

            [System.Xml.Serialization.XmlAttribute("Time")]
            public string sTime { get; set; }

            [System.Xml.Serialization.XmlAttribute("TimeUnit")]
            public string sTimeUnit { get; set; }
        }

        [System.Xml.Serialization.XmlRoot("RestrictionStatus")]
        [Serializable()]
        public class RestrictionStatus
        {
            public RestrictionStatus()
            {
                // Bool attributes are written on every serialization. With this default,
                // SellThroughOpenIndicator appears as "true" unless a caller sets it to false.
                bSellThroughOpenIndicator = true;
            }

            [System.Xml.Serialization.XmlAttribute("Restriction")]
            public string sRestriction { get; set; }

            [System.Xml.Serialization.XmlAttribute("Status")]
            public string sStatus { get; set; }

            [System.Xml.Serialization.XmlAttribute("SellThroughOpenIndicator")]
            public bool bSellThroughOpenIndicator { get; set; }
        }
    }
}
