/*
 * Maps the OTA_HotelRateAmountNotifRQ XML message onto classes for XmlSerializer, all nested
 * inside one outer container class. Preise is the root element and carries the OTA namespace. It
 * holds a POS with a Source, and a RateAmountMessages block for one hotel code. Each
 * RateAmountMessage pairs a StatusApplicationControl (date range and codes) with Rates, and each
 * Rate lists a price for each guest count. Constructors create the child objects and empty lists,
 * so a caller can fill in values along the path and then serialize Preise.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Feratel
{
    public class OTA_HotelRateAmountNotifRQ
    {
        [Serializable]
        [XmlRoot(Namespace = "http://www.opentravel.org/OTA/2003/05", ElementName = "OTA_HotelRateAmountNotifRQ")]
        public class Preise
        {
            /// <summary>
            /// Creating POS and RateAmountMessages here lets callers set values such as
            /// POS.Source.sAgentDutyCode straight away without null checks.
            /// </summary>
            public Preise()
            {
                this.POS = new POS();
                this.RateAmountMessages = new RateAmountMessages();
            }

            /// <summary>
            /// Timestamp, target and version are plain strings and are written exactly as set;
            /// XmlSerializer leaves out an attribute whose value is null.
            /// </summary>
            [XmlAttribute("TimeStamp")]
            public string sTimeStamp { get; set; }

            [XmlAttribute("Target")]
            public string sTarget { get; set; }

            [XmlAttribute("Version")]
            public string sVersion { get; set; }

            [XmlElement("POS")]
            public POS POS { get; set; }

            [XmlElement("RateAmountMessages")]
            public RateAmountMessages RateAmountMessages { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "POS")]
        public class POS
        {
            public POS()
            {
                this.Source = new Source();
            }

            [XmlElement("Source")]
            public Source Source { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "Source")]
        public class Source
        {
            [XmlAttribute("AgentDutyCode")]
            public string sAgentDutyCode { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "RateAmountMessages")]
        public class RateAmountMessages
        {
            public RateAmountMessages()
            {
                List_RateAmountMessage = new List<RateAmountMessage>();
            }

            [XmlAttribute("HotelCode")]
            public string sHotelCode { get; set; }

            /// <summary>
            /// XmlElement on a list gives no wrapper: each item becomes its own RateAmountMessage
            /// element directly under RateAmountMessages, and an empty list writes none.
            /// </summary>
            [XmlElement("RateAmountMessage")]
            public List<RateAmountMessage> List_RateAmountMessage { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "RateAmountMessage")]
        public class RateAmountMessage
        {
            public RateAmountMessage()
            {
                this.StatusApplicationControl = new StatusApplicationControl();
                List_Rate = new List<Rate>();
            }

            [XmlElement("StatusApplicationControl")]
            public StatusApplicationControl StatusApplicationControl { get; set; }

            /// <summary>
            /// XmlArray adds a Rates wrapper element around the Rate items, unlike the flat list
            /// above; an empty list still writes an empty Rates element.
            /// </summary>
            [XmlArray("Rates")]
            [XmlArrayItem(ElementName = "Rate", Type = typeof(Rate))]
            public List<Rate> List_Rate { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "StatusApplicationControl")]
        public class StatusApplicationControl
        {
            /// <summary>
            /// Start and End are strings, so callers must supply the date text already in the
            /// format the receiver expects.
            /// </summary>
            [XmlAttribute("Start")]
            public string sStart { get; set; }

            [XmlAttribute("End")]
            public string sEnd { get; set; }

            [XmlAttribute("InvCode")]
            public string sInvCode { get; set; }

            [XmlAttribute("RatePlanCode")]
            public string sRatePlanCode { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "Rate")]
        public class Rate
        {
            public Rate()
            {
                List_BaseByGuestAmt = new List<BaseByGuestAmt>();
            }

            [XmlAttribute("MinLOS")]
            public string sMinLos { get; set; }

            [XmlAttribute("MaxLOS")]
            public string sMaxLos { get; set; }

            [XmlArray("BaseByGuestAmts")]
            [XmlArrayItem(ElementName = "BaseByGuestAmt", Type = typeof(BaseByGuestAmt))]
            public List<BaseByGuestAmt> List_BaseByGuestAmt { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "BaseByGuestAmt")]
        public class BaseByGuestAmt
        {
            /// <summary>
            /// XmlSerializer writes the double in invariant culture, so 89.5 becomes "89.5". A
            /// value of 0 is still written.
            /// </summary>
            [XmlAttribute("AmountAfterTax")]
            public double dAmountAfterTax { get; set; }

            /// <summary>
            /// Pairs with AmountAfterTax: for example, one entry with 2 guests and 120 means the
            /// price for two guests.
            /// </summary>
            [XmlAttribute("NumberOfGuests")]
            public int iNumberOfGuests { get; set; }
        }

    }
}
