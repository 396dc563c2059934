/*
 * Defines the XML shape of an OTA_HotelRateAmountNotifRQ message for XmlSerializer, as nested
 * classes inside a container class. Preise is the document root, and each property attribute sets
 * whether a value becomes an XML attribute or a child element. Constructors create the child
 * objects and lists ahead of time, so callers can fill in values without null checks. Every value
 * is a string, so the caller does all formatting of dates, flags and amounts.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using IxneDex.Database;

namespace IxneDex.BusinessLayer.Connect.Portal.Google
{
    /// <summary>
    /// The outer class holds no data; callers reach the nested types by qualified name, e.g.
    /// OTA_HotelRateAmountNotifRQ.Preise.
    /// </summary>
    public class OTA_HotelRateAmountNotifRQ
    {
        public OTA_HotelRateAmountNotifRQ()
        {
        }

        /// <summary>
        /// XmlRoot here names the document element, so serializing a Preise produces an
        /// &lt;OTA_HotelRateAmountNotifRQ&gt; element.
        /// </summary>
        [Serializable()]
        [XmlRoot("OTA_HotelRateAmountNotifRQ")]
        public class Preise
        {
            public Preise()
            {
                // Because these children are created here, a fresh instance still serializes an
                // empty POS/Source/RequestorID chain and a RateAmountMessages element.
                this.Pos = new Pos();
                this.RateAmountMessages = new RateAmountMessages();
            }

            /// <summary>
            /// XmlSerializer leaves out string attributes that are null, so any header attribute
            /// that is never set is absent from the output.
            /// </summary>
            [XmlAttribute("EchoToken")]
            public string EchoToken { get; set; }

            [XmlAttribute("TimeStamp")]
            public string TimeStamp { get; set; }

            [XmlAttribute("Version")]
            public string Version { get; set; }

            [XmlAttribute("NotifType")]
            public string NotifType { get; set; }

            [XmlAttribute("NotifScopeType")]
            public string NotifScopeType { get; set; }

            [XmlElement("POS")]
            public Pos Pos { get; set; }

            [XmlElement("RateAmountMessages")]
            public RateAmountMessages RateAmountMessages { get; set; }
        }

        /// <summary>
        /// XmlRoot on a nested type applies only when that type is serialized alone; as a child,
        /// its element name comes from XmlElement on the parent property.
        /// </summary>
        [Serializable()]
        [XmlRoot("POS")]
        public class Pos
        {
            public Pos()
            {
                this.Source = new Source();
            }

            [XmlElement("Source")]
            public Source Source { get; set; }
        }

        [Serializable()]
        [XmlRoot("Source")]
        public class Source
        {
            public Source()
            {
                this.RequestorID = new RequestorID();
            }

            [XmlElement("RequestorID")]
            public RequestorID RequestorID { get; set; }
        }

        [Serializable()]
        [XmlRoot("RequestorID")]
        public class RequestorID
        {
            [XmlAttribute("ID")]
            public string ID { get; set; }
        }

        [Serializable()]
        [XmlRoot("RateAmountMessages")]
        public class RateAmountMessages
        {
            public RateAmountMessages()
            {
                this.RateAmountMessage = new List<RateAmountMessage>();
            }

            [XmlAttribute("HotelCode")]
            public string HotelCode { get; set; }

            /// <summary>
            /// XmlElement on a list writes each item as a repeated &lt;RateAmountMessage&gt;
            /// directly under RateAmountMessages, with no wrapper element.
            /// </summary>
            [XmlElement("RateAmountMessage")]
            public List<RateAmountMessage> RateAmountMessage { get; set; }
        }

        [Serializable()]
        [XmlRoot("RateAmountMessage")]
        public class RateAmountMessage
        {
            public RateAmountMessage()
            {
                this.StatusApplicationControl = new StatusApplicationControl();
                Rates = new List<Rate>();
            }

            [XmlElement("StatusApplicationControl")]
            public StatusApplicationControl StatusApplicationControl { get; set; }


            /// <summary>
            /// XmlArray with XmlArrayItem wraps the items, giving
            /// &lt;Rates&gt;&lt;Rate/&gt;...&lt;/Rates&gt;; an empty but non-null list still writes
            /// an empty &lt;Rates/&gt; element.
            /// </summary>
            [XmlArray("Rates"), XmlArrayItem(typeof(Rate), ElementName = "Rate")]
            public List<Rate> Rates { get; set; }
        }

        [Serializable()]
        [XmlRoot("StatusApplicationControl")]
        public class StatusApplicationControl
        {
            /// <summary>
            /// Start, End and the day flags are written exactly as the caller supplies them; no
            /// date or boolean formatting happens here.
            /// </summary>
            [XmlAttribute("Start")]
            public string Start { get; set; }


            [XmlAttribute("End")]
            public string End { get; set; }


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


            [XmlAttribute("InvTypeCode")]
            public string InvTypeCode { get; set; }


            [XmlAttribute("RatePlanCode")]
            public string RatePlanCode { get; set; }
        }

        [Serializable()]
        [XmlRoot("Rate")]
        public class Rate
        {
            public Rate()
            {
                BaseByGuestAmts = new List<BaseByGuestAmt>();
            }

            /// <summary>
            /// Same wrapper pattern as Rates: the items go inside a single &lt;BaseByGuestAmts&gt;
            /// element.
            /// </summary>
            [XmlArray("BaseByGuestAmts"), XmlArrayItem(typeof(BaseByGuestAmt), ElementName = "BaseByGuestAmt")]
            public List<BaseByGuestAmt> BaseByGuestAmts { get; set; }

        }

        [Serializable()]
        [XmlRoot("BaseByGuestAmt")]
        public class BaseByGuestAmt
        {      
            /// <summary>
            /// Amounts are strings, so the caller's number formatting, including decimal separator
            /// and culture, goes into the XML unchanged.
            /// </summary>
            [XmlAttribute("AmountBeforeTax")]
            public string AmountBeforeTax { get; set; }

            [XmlAttribute("AmountAfterTax")]
            public string AmountAfterTax { get; set; }

            [XmlAttribute("CurrencyCode")]
            public string CurrencyCode { get; set; }

            /// <summary>
            /// NumberOfGuests is likewise a string, so nothing here checks that it is a valid
            /// count.
            /// </summary>
            [XmlAttribute("NumberOfGuests")]
            public string NumberOfGuests { get; set; }
     
        }
    }
}
