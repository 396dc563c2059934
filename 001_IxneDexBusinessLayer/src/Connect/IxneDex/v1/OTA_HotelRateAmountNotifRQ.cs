/*
 * Defines the object graph that XmlSerializer turns into an OTA_HotelRateAmountNotifRQ price
 * message. The root carries request attributes and one RateAmountMessages container with a hotel
 * code. Each message inside holds a date range with a room type code, plus nested Rates of
 * guest-based amounts. Every constructor pre-creates its child objects and lists, so callers can
 * set attributes and add entries without null checks. POS, Source and RequestorID form a separate
 * chain of types for requestor credentials.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.IxneDex.v1
{
    public class OTA_HotelRateAmountNotifRQ
    {
        /// <summary>
        /// The XmlRoot name, not the class name, becomes the document element. String attributes
        /// left null are omitted from the output.
        /// </summary>
        [Serializable, XmlRoot("OTA_HotelRateAmountNotifRQ")]
        public class PreiseRQ
        {
            public PreiseRQ()
            {
                this.RateAmountMessages = new RateAmountMessages();
            }

            /// <summary>
            /// XmlElement on a single object places one RateAmountMessages element directly under
            /// the root.
            /// </summary>
            [XmlElement("RateAmountMessages")]
            public RateAmountMessages RateAmountMessages { get; set; }
            [XmlAttribute("EchoToken")]
            public string EchoToken { get; set; }
            [XmlAttribute("PrimaryLangID")]
            public string PrimaryLangID { get; set; }
            [XmlAttribute("Target")]
            public string Target { get; set; }
            /// <summary>
            /// TimeStamp is a preformatted string, so the serializer writes it exactly as given
            /// instead of applying its own date format.
            /// </summary>
            [XmlAttribute("TimeStamp")]
            public string TimeStamp { get; set; }
            [XmlAttribute("Version")]
            public string Version { get; set; }
        }
        [Serializable, XmlRoot("POS")]
        public class POS
        {
            public POS()
            {
                this.Source = new Source();
            }

            [XmlElement("Source")]
            public Source Source { get; set; }
        }
        [Serializable, XmlRoot("Source")]
        public class Source
        {
            public Source()
            {
                this.RequestorID = new RequestorID();
            }

            [XmlElement("RequestorID")]
            public RequestorID RequestorID { get; set; }
        }
        [Serializable, XmlRoot("RequestorID")]
        public class RequestorID
        {
            [XmlAttribute("ID")]
            public string ID { get; set; }
            [XmlAttribute("MessagePassword")]
            public string MessagePassword { get; set; }
        }
        [Serializable, XmlRoot("RateAmountMessages")]
        public class RateAmountMessages
        {
            public RateAmountMessages()
            {
                this.RateAmountMessage = new List<RateAmountMessage>();
            }

            /// <summary>
            /// XmlElement on a list writes each RateAmountMessage as a repeated child with no extra
            /// wrapper element; an empty list writes none.
            /// </summary>
            [XmlElement("RateAmountMessage")]
            public List<RateAmountMessage> RateAmountMessage { get; set; }
            [XmlAttribute("HotelCode")]
            public string HotelCode { get; set; }
        }
        [Serializable, XmlRoot("RateAmountMessage")]
        public class RateAmountMessage
        {
            public RateAmountMessage()
            {
                this.StatusApplicationControl = new StatusApplicationControl();
                this.Rates = new List<Rate>();
            }

            [XmlElement("StatusApplicationControl")]
            public StatusApplicationControl StatusApplicationControl { get; set; }
            /// <summary>
            /// XmlArray adds a Rates wrapper element, and each list entry becomes a Rate child
            /// inside it.
            /// </summary>
            [XmlArray("Rates"), XmlArrayItem(typeof(Rate), ElementName = "Rate")]
            public List<Rate> Rates { get; set; }
        }
        [Serializable, XmlRoot("StatusApplicationControl")]
        public class StatusApplicationControl
        {
            /// <summary>
            /// Start and End are strings, so callers must supply already formatted dates.
            /// </summary>
            [XmlAttribute("InvTypeCode")]
            public string InvTypeCode { get; set; }
            [XmlAttribute("Start")]
            public string Start { get; set; }
            [XmlAttribute("End")]
            public string End { get; set; }
        }
        [Serializable, XmlRoot("Rate")]
        public class Rate
        {
            public Rate()
            {
                this.BaseByGuestAmts = new List<BaseByGuestAmt>();
            }

            [XmlArray("BaseByGuestAmts"), XmlArrayItem(typeof(BaseByGuestAmt), ElementName = "BaseByGuestAmt")]
            public List<BaseByGuestAmt> BaseByGuestAmts { get; set; }
        }
        /// <summary>
        /// None of these value-type attributes has a Specified companion, so XmlSerializer writes
        /// all five on every entry, zeros included. An adult entry therefore carries MinAge and
        /// MaxAge of 0, and a child entry carries NumberOfGuests of 0.
        /// </summary>
        [Serializable, XmlRoot("BaseByGuestAmt")]
        public class BaseByGuestAmt
        {
            [XmlAttribute("NumberOfGuests")]
            public int NumberOfGuests { get; set; }
            [XmlAttribute("AgeQualifyingCode")]
            public int AgeQualifyingCode { get; set; }
            /// <summary>
            /// Doubles are written with invariant formatting, so the decimal separator is a dot
            /// whatever the server locale.
            /// </summary>
            [XmlAttribute("AmountAfterTax")]
            public double AmountAfterTax { get; set; }
            [XmlAttribute("MinAge")]
            public int MinAge { get; set; }
            [XmlAttribute("MaxAge")]
            public int MaxAge { get; set; }
        }
    }
}
