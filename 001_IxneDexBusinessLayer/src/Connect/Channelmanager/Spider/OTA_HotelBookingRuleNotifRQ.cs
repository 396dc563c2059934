/*
 * Describes, as XmlSerializer-mapped classes, a booking-rule notification message. The message has
 * a root element with timestamp, target, version and language attributes, a POS block identifying
 * the sender, and a RuleMessages block listing rule messages for one hotel. The nested types
 * mirror the XML tree: Buchungsregeln holds POS and RulesMessages, POS holds Source, and Source
 * holds RequestorID. Each RulesMessage pairs a StatusApplicationControl with a wrapped list of
 * BookingRule entries, and each BookingRule carries lengths of stay and a restriction status. The
 * upper-level constructors build their children so a message can be filled by assigning along the
 * chain, while the leaf types create nothing. Every attribute is a string, so dates, codes and
 * counts must already be formatted by the caller.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Spider
{
    /// <summary>
    /// Serves only as a container scoping the message types; it has no serialization attributes of
    /// its own, and the type to hand to XmlSerializer is the nested Buchungsregeln.
    /// </summary>
    public class OTA_HotelBookingRuleNotifRQ
    {
        public OTA_HotelBookingRuleNotifRQ()
        {
        }


        /// <summary>
        /// This is the only type here whose XmlRoot sets a namespace, so serializing an instance of
        /// it yields the complete request document.
        /// </summary>
        [System.Serializable()]
        [System.Xml.Serialization.XmlRootAttribute("OTA_HotelBookingRuleNotifRQ", Namespace = "http://www.opentravel.org/OTA/2003/05", IsNullable = false)]
        public class Buchungsregeln
        {

            /// <summary>
            /// Because POS and Source also build their own children, a caller can set
            /// msg.POS.Source.RequestorID.sID right after construction without any null checks.
            /// </summary>
            public Buchungsregeln()
            {
                POS = new global::IxneDex.BusinessLayer.Connect.Channelmanager.Spider.OTA_HotelBookingRuleNotifRQ.POS();
                RulesMessages = new global::IxneDex.BusinessLayer.Connect.Channelmanager.Spider.OTA_HotelBookingRuleNotifRQ.RulesMessages();
            }
            [System.Xml.Serialization.XmlAttributeAttribute("TimeStamp")]
            public string sTimeStamp { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Target")]
            public string sTarget { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Version")]
            public string sVersion { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("PrimaryLangID")]
            public string sPrimaryLangID { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("POS")]
            public global::IxneDex.BusinessLayer.Connect.Channelmanager.Spider.OTA_HotelBookingRuleNotifRQ.POS POS { get; set; }

            /// <summary>
            /// The XML element is named RuleMessages even though the property and its type are
            /// named RulesMessages; the output follows the attribute string.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("RuleMessages")]
            public global::IxneDex.BusinessLayer.Connect.Channelmanager.Spider.OTA_HotelBookingRuleNotifRQ.RulesMessages RulesMessages { get; set; }
        }

        [System.Serializable()]
        [System.Xml.Serialization.XmlRootAttribute("POS")]
        public class POS
        {

            public POS()
            {
                Source = new global::IxneDex.BusinessLayer.Connect.Channelmanager.Spider.OTA_HotelBookingRuleNotifRQ.Source();
            }

            [System.Xml.Serialization.XmlElementAttribute("Source")]
            public global::IxneDex.BusinessLayer.Connect.Channelmanager.Spider.OTA_HotelBookingRuleNotifRQ.Source Source { get; set; }
        }

        [System.Serializable()]
        [System.Xml.Serialization.XmlRootAttribute("Source")]
        public class Source
        {

            public Source()
            {
                RequestorID = new global::IxneDex.BusinessLayer.Connect.Channelmanager.Spider.OTA_HotelBookingRuleNotifRQ.RequestorID();
            }
            [System.Xml.Serialization.XmlElementAttribute("RequestorID")]
            public global::IxneDex.BusinessLayer.Connect.Channelmanager.Spider.OTA_HotelBookingRuleNotifRQ.RequestorID RequestorID { get; set; }
        }

        /// <summary>
        /// There is no constructor, so both attributes stay null until set, and XmlSerializer
        /// leaves null string attributes out of the output.
        /// </summary>
        [System.Serializable()]
        [System.Xml.Serialization.XmlRootAttribute("RequestorID")]
        public class RequestorID
        {
            [System.Xml.Serialization.XmlAttributeAttribute("ID")]
            public string sID { get; set; }
            [System.Xml.Serialization.XmlAttributeAttribute("MessagePassword")]
            public string sMessagePassword { get; set; }
        }

      
        [System.Serializable()]
        [System.Xml.Serialization.XmlRootAttribute("RuleMessages")]
        public class RulesMessages
        {
            /// <summary>
            /// Only an empty list is created here; callers must add RuleMessage entries themselves,
            /// and if none are added no RuleMessage element is written.
            /// </summary>
            public RulesMessages()
            {
                List_RulesMessage = new List<RulesMessage>();
            }

            [System.Xml.Serialization.XmlAttributeAttribute("HotelCode")]
            public string sHotelCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("HotelName")]
            public string sHotelName { get; set; }

            /// <summary>
            /// XmlElement on a list writes each entry as a repeated RuleMessage element placed
            /// directly inside RuleMessages, with no wrapper element, unlike the BookingRules list
            /// further down.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("RuleMessage")]
            public List<RulesMessage> List_RulesMessage { get; set; }
        }

        [System.Serializable()]
        [System.Xml.Serialization.XmlRootAttribute("RuleMessage")]
        public class RulesMessage
        {
            public RulesMessage()
            {
                StatusApplicationControl = new global::IxneDex.BusinessLayer.Connect.Channelmanager.Spider.OTA_HotelBookingRuleNotifRQ.StatusApplicationControl();
                List_BookingRule = new List<global::IxneDex.BusinessLayer.Connect.Channelmanager.Spider.OTA_HotelBookingRuleNotifRQ.BookingRule>();
            }
            [System.Xml.Serialization.XmlElementAttribute("StatusApplicationControl")]
            public global::IxneDex.BusinessLayer.Connect.Channelmanager.Spider.OTA_HotelBookingRuleNotifRQ.StatusApplicationControl StatusApplicationControl { get; set; }

            /// <summary>
            /// XmlArray together with XmlArrayItem produces one BookingRules wrapper element
            /// holding one BookingRule child per list entry; for example, two entries give a single
            /// wrapper with two BookingRule children.
            /// </summary>
            [System.Xml.Serialization.XmlArray("BookingRules")]
            [System.Xml.Serialization.XmlArrayItem(typeof(global::IxneDex.BusinessLayer.Connect.Channelmanager.Spider.OTA_HotelBookingRuleNotifRQ.BookingRule), ElementName = "BookingRule")]
            public  List<global::IxneDex.BusinessLayer.Connect.Channelmanager.Spider.OTA_HotelBookingRuleNotifRQ.BookingRule> List_BookingRule {get;set;}
        }

        /// <summary>
        /// Selects what the rules apply to: a Start and End range plus room and rate plan codes,
        /// each written exactly as given.
        /// </summary>
        [System.Serializable()]
        [System.Xml.Serialization.XmlRootAttribute("StatusApplicationControl")]
        public class StatusApplicationControl
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Start")]
            public string sStart { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("End")]
            public string sEnd { get; set; }
            [System.Xml.Serialization.XmlAttributeAttribute("InvCode")]
            public string sInvCode { get; set; }
            [System.Xml.Serialization.XmlAttributeAttribute("RatePlanCode")]
            public string sRatePlanCode { get; set; }
        }

        /// <summary>
        /// There is no constructor, so List_LengthOfStay and RestrictionStatus start null; a null
        /// list or object is omitted from the XML, so both must be set whenever they have to
        /// appear.
        /// </summary>
        [System.Serializable()]
        [System.Xml.Serialization.XmlRootAttribute("BookingRule")]
        public class BookingRule
        {
            [System.Xml.Serialization.XmlArray("LengthsOfStay")]
            [System.Xml.Serialization.XmlArrayItem(typeof(global::IxneDex.BusinessLayer.Connect.Channelmanager.Spider.OTA_HotelBookingRuleNotifRQ.LengthOfStay), ElementName = "LengthOfStay")]
            public List<LengthOfStay> List_LengthOfStay { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("RestrictionStatus")]
            public global::IxneDex.BusinessLayer.Connect.Channelmanager.Spider.OTA_HotelBookingRuleNotifRQ.RestrictionStatus RestrictionStatus { get; set; }
        }


        [System.Serializable()]
        [System.Xml.Serialization.XmlRootAttribute("LengthOfStay")]
        public class LengthOfStay
        {
            /// <summary>
            /// The serializer writes MinMaxMessageType and Time verbatim and does not check that
            /// Time holds a number.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("MinMaxMessageType")]
            public string sMinMaxMessageType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Time")]
            public string sTime { get; set; }
        }

        [System.Serializable()]
        [System.Xml.Serialization.XmlRootAttribute("RestrictionStatus")]
        public class RestrictionStatus
        {
            /// <summary>
            /// Restriction and Status are free strings; this code enforces no set of allowed values
            /// for either.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("Restriction")]
            public string sRestriction { get; set; }
            [System.Xml.Serialization.XmlAttributeAttribute("Status")]
            public string sStatus { get; set; }
        }
    }


}
