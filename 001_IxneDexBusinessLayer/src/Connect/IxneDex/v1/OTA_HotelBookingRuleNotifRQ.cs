/*
 * Models an OTA hotel booking-rule notification as classes for XmlSerializer, all nested in one
 * outer class. Serializing BuchungsregelnRQ produces the root element with its header attributes
 * and a RuleMessages child that carries the hotel code. Each RuleMessage pairs a
 * StatusApplicationControl, which names an inventory type and a Start to End range, with a wrapped
 * list of booking rules, each holding a restriction status and lengths of stay. Constructors
 * create child objects and lists so callers can add items without null checks. POS, Source and
 * RequestorID hold requestor ID and password attributes.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.Connect.IxneDex.v1
{
    public class OTA_HotelBookingRuleNotifRQ
    {
        #region "BuchungsregelnRQ"
        [XmlRoot(ElementName = "OTA_HotelBookingRuleNotifRQ")]
        [Serializable()]
        public class BuchungsregelnRQ
        {
            /// <summary>
            /// Because RuleMessages is always created here, serialization writes a RuleMessages
            /// element even when it holds no messages.
            /// </summary>
            public BuchungsregelnRQ()
            {
                RuleMessages = new RuleMessages();
            }

            [XmlElement("RuleMessages")]
            public RuleMessages RuleMessages { get; set; }
            /// <summary>
            /// The header attributes are plain strings written as given, and a null one is left out
            /// of the output.
            /// </summary>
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
        }

        #endregion

        [XmlRoot(ElementName = "POS")]
        [Serializable()]
        public class POS
        {
            /// <summary>
            /// POS builds its Source and RequestorID chain on construction, so setting
            /// pos.Source.RequestorID.ID works on a fresh object.
            /// </summary>
            public POS()
            {
                Source = new Source();
            }
            [XmlElement("Source")]
            public Source Source { get; set; }
        }

        [XmlRoot(ElementName = "Source")]
        [Serializable()]
        public class Source
        {
            public Source()
            {
                RequestorID = new RequestorID();
            }
            [XmlElement("RequestorID")]
            public RequestorID RequestorID { get; set; }
        }

        [XmlRoot(ElementName = "RequestorID")]
        [Serializable()]
        public class RequestorID
        {
            [XmlAttribute("ID")]
            public string ID { get; set; }
            [XmlAttribute("MessagePassword")]
            public string MessagePassword { get; set; }
        }

        [XmlRoot(ElementName = "RuleMessages")]
        [Serializable()]
        public class RuleMessages
        {
            public RuleMessages()
            {
                RuleMessage = new List<RuleMessage>();
            }
            /// <summary>
            /// XmlElement on a list writes each RuleMessage directly under RuleMessages with no
            /// wrapper element, so an empty list writes nothing.
            /// </summary>
            [XmlElement("RuleMessage")]
            public List<RuleMessage> RuleMessage { get; set; }
            [XmlAttribute("HotelCode")]
            public string HotelCode { get; set; }
        }

        [XmlRoot(ElementName = "RuleMessage")]
        [Serializable()]
        public class RuleMessage
        {
            public RuleMessage()
            {
                StatusApplicationControl = new StatusApplicationControl();
                BookingRules = new List<BookingRule>();
            }
            [XmlElement("StatusApplicationControl")]
            public StatusApplicationControl StatusApplicationControl { get; set; }

            /// <summary>
            /// XmlArray adds a BookingRules wrapper around the BookingRule items, so an empty list
            /// still produces an empty BookingRules element.
            /// </summary>
            [XmlArray("BookingRules")]
            [XmlArrayItem(typeof(BookingRule), ElementName = "BookingRule")]
            public List<BookingRule> BookingRules { get; set; }
        }

        [XmlRoot(ElementName = "StatusApplicationControl")]
        [Serializable()]
        public class StatusApplicationControl
        {
            [XmlAttribute("InvTypeCode")]
            public string InvTypeCode { get; set; }
            /// <summary>
            /// Start and End are strings, so no date format is applied or checked, and callers must
            /// supply the exact text the receiver expects.
            /// </summary>
            [XmlAttribute("Start")]
            public string Start { get; set; }
            [XmlAttribute("End")]
            public string End { get; set; }
        }

        [XmlRoot(ElementName = "BookingRule")]
        [Serializable()]
        public class BookingRule
        {
            /// <summary>
            /// No constructor creates either child, so a BookingRule left without them serializes
            /// as an empty BookingRule element.
            /// </summary>
            [XmlElement("RestrictionStatus")]
            public RestrictionStatus RestrictionStatus { get; set; }
            [XmlElement("LengthsOfStay")]
            public LengthsOfStay LengthsOfStay { get; set; }
        }

        [XmlRoot(ElementName = "RestrictionStatus")]
        [Serializable()]
        public class RestrictionStatus
        {
            [XmlAttribute("Restriction")]
            public string Restriction { get; set; }
            [XmlAttribute("Status")]
            public string Status { get; set; }
        }

        [XmlRoot(ElementName = "LengthsOfStay")]
        [Serializable()]
        public class LengthsOfStay
        {
            public LengthsOfStay()
            {
                LengthOfStay = new List<LengthOfStay>();
            }

            /// <summary>
            /// As with RuleMessage, these items repeat directly under LengthsOfStay without an
            /// extra wrapper.
            /// </summary>
            [XmlElement("LengthOfStay")]
            public List<LengthOfStay> LengthOfStay { get; set; }
        }

        [XmlRoot(ElementName = "LengthOfStay")]
        [Serializable()]
        public class LengthOfStay
        {
            [XmlAttribute("MinMaxMessageType")]
            public string MinMaxMessageType { get; set; }
            /// <summary>
            /// Time is an int, so it is always written, as 0 when unset, and reading an attribute
            /// that is not an integer makes deserialization fail.
            /// </summary>
            [XmlAttribute("Time")]
            public int Time { get; set; }
        }
    }
}
