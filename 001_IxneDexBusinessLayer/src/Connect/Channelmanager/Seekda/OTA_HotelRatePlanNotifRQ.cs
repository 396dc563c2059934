/*
 * Models an OTA hotel rate-plan notification request as a tree of classes mapped for
 * XmlSerializer, with Preise as the document root. A caller builds the tree from the top down.
 * Preise creates its POS and RatePlans. These create Source, RequestorID, BookingChannel and
 * CompanyName in turn, so those paths can be assigned without null checks. RatePlans holds
 * RatePlan entries, each RatePlan holds Rate entries, and each Rate may carry guest amounts and
 * restriction statuses. Every value is a plain string, so whoever fills the objects fixes how
 * numbers, dates and flags are written.
 */
using System;
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Seekda
{
    /// <summary>
    /// The outer class holds no data and only encloses the message types, so callers refer to them
    /// as OTA_HotelRatePlanNotifRQ.Preise, OTA_HotelRatePlanNotifRQ.Rate and so on.
    /// </summary>
    public class OTA_HotelRatePlanNotifRQ
    {
        public OTA_HotelRatePlanNotifRQ() { }

        #region Preise-Datei für ChannelManager

        /// <summary>
        /// Serializing a Preise yields the OTA_HotelRatePlanNotifRQ root element in the OTA 2003/05
        /// namespace given here.
        /// </summary>
        [Serializable()]
        [System.Xml.Serialization.XmlRoot(ElementName = "OTA_HotelRatePlanNotifRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class Preise
        {
            public Preise()
            {
                // Both children are created up front, so a new request can be filled straight
                // through, as in POS.Source.RequestorID. Setting either property to null drops
                // that element from the output.
                RatePlans = new RatePlans(); POS = new POS();
            }

            /// <summary>
            /// Version and EchoToken start null, and XmlSerializer writes no attribute for a null
            /// string, so they appear only once assigned.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("Version")]
            public string sVersion { get; set; }

            [System.Xml.Serialization.XmlAttribute("EchoToken")]
            public string sEchoToken { get; set; }

            [System.Xml.Serialization.XmlElement(ElementName = "POS")]
            public POS POS { get; set; }

            [System.Xml.Serialization.XmlElement(ElementName = "RatePlans")]
            public RatePlans RatePlans { get; set; }
        }

        [Serializable()]
        [System.Xml.Serialization.XmlRoot(ElementName = "POS", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class POS
        {
            public POS()
            {
                // POS carries exactly one Source, created here so it is never null on a fresh
                // object.
                Source = new Source();
            }

            [System.Xml.Serialization.XmlElement(ElementName = "Source")]
            public Source Source { get; set; }
        }

        [Serializable()]
        [System.Xml.Serialization.XmlRoot(ElementName = "Source", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class Source
        {
            public Source()
            {
                // Source always starts with both child elements present. A request without a
                // BookingChannel needs that property set to null explicitly.
                RequestorID = new RequestorID(); BookingChannel = new BookingChannel();
            }

            /// <summary>
            /// TerminalID is written as an attribute of Source, next to its two child elements.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("TerminalID")]
            public string sTerminalID { get; set; }

            [System.Xml.Serialization.XmlElement(ElementName = "RequestorID")]
            public RequestorID RequestorID { get; set; }

            [System.Xml.Serialization.XmlElement(ElementName = "BookingChannel")]
            public BookingChannel BookingChannel { get; set; }
        }

        /// <summary>
        /// RequestorID has no constructor, so all four attributes start null and are written only
        /// after they are assigned.
        /// </summary>
        [Serializable()]
        [System.Xml.Serialization.XmlRoot(ElementName = "RequestorID", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class RequestorID
        {
            [System.Xml.Serialization.XmlAttribute("URL")]
            public string sURL { get; set; }

            [System.Xml.Serialization.XmlAttribute("ID")]
            public string sID { get; set; }

            [System.Xml.Serialization.XmlAttribute("Type")]
            public string sType { get; set; }

            [System.Xml.Serialization.XmlAttribute("MessagePassword")]
            public string sMessagePassword { get; set; }
        }

        [Serializable()]
        [System.Xml.Serialization.XmlRoot(ElementName = "BookingChannel", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class BookingChannel
        {
            public BookingChannel()
            {
                // The CompanyName child is created eagerly, so its Code can be set directly
                // through BookingChannel.
                CompanyName = new CompanyName();
            }

            [System.Xml.Serialization.XmlAttribute("Type")]
            public string sType { get; set; }

            [System.Xml.Serialization.XmlElement(ElementName = "CompanyName")]
            public CompanyName CompanyName { get; set; }
        }

        [Serializable()]
        [System.Xml.Serialization.XmlRoot(ElementName = "CompanyName", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class CompanyName
        {
            [System.Xml.Serialization.XmlAttribute("Code")]
            public string sCode { get; set; }
        }


        /// <summary>
        /// HotelCode sits once on the RatePlans element, above all the RatePlan children listed
        /// under it.
        /// </summary>
        [Serializable()]
        [System.Xml.Serialization.XmlRoot(ElementName = "RatePlans", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class RatePlans
        {
            public RatePlans()
            {
                List_RatePlan = new List<RatePlan>();
            }

            [System.Xml.Serialization.XmlAttribute("HotelCode")]
            public string sHotelCode { get; set; }

            /// <summary>
            /// XmlElement on a list writes each RatePlan as a direct child with no wrapper, so two
            /// plans give RatePlans &gt; RatePlan, RatePlan. An empty list writes no RatePlan
            /// element at all.
            /// </summary>
            [System.Xml.Serialization.XmlElement("RatePlan")]
            public List<RatePlan> List_RatePlan { get; set; }
        }

        [Serializable()]
        [System.Xml.Serialization.XmlRoot(ElementName = "RatePlan", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class RatePlan
        {
            public RatePlan()
            {
                List_Rate = new List<Rate>();
            }

            [System.Xml.Serialization.XmlAttribute("RatePlanNotifType")]
            public string sRatePlanNotifType { get; set; }

            [System.Xml.Serialization.XmlAttribute("AdditionalGuestAmtUpdateType")]
            public string sAdditionalGuestAmtUpdateType { get; set; }

            [System.Xml.Serialization.XmlAttribute("RatePlanType")]
            public string sRatePlanType { get; set; }

            [System.Xml.Serialization.XmlAttribute("RatePlanCode")]
            public string sRatePlanCode { get; set; }

            /// <summary>
            /// Unlike the mapping on RatePlans, XmlArray adds a Rates wrapper, so a plan with two
            /// rates serializes as RatePlan &gt; Rates &gt; Rate, Rate. Because the constructor
            /// creates the list, an empty Rates element is still written when no rate was added.
            /// </summary>
            [System.Xml.Serialization.XmlArray("Rates"), System.Xml.Serialization.XmlArrayItem(typeof(Rate), ElementName = "Rate")]
            public List<Rate> List_Rate { get; set; }
        }

        /// <summary>
        /// Rate has no constructor, so its three lists begin null. A caller must assign a new list
        /// before adding entries, and a list left null is omitted together with its wrapper
        /// element.
        /// </summary>
        [Serializable()]
        [System.Xml.Serialization.XmlRoot(ElementName = "Rate", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class Rate
        {
            [System.Xml.Serialization.XmlAttribute("InvTypeCode")]
            public string sInvTypeCode { get; set; }

            /// <summary>
            /// Start and End are plain strings, so the date text must already be in the form the
            /// receiver expects. Nothing here parses or checks it.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("Start")]
            public string sStart { get; set; }

            [System.Xml.Serialization.XmlAttribute("End")]
            public string sEnd { get; set; }

            [System.Xml.Serialization.XmlAttribute("MinLOS")]
            public string sMinLOS { get; set; }

            [System.Xml.Serialization.XmlAttribute("MaxLOS")]
            public string sMaxLOS { get; set; }

            [System.Xml.Serialization.XmlAttribute("MinLOSThru")]
            public string sMinLOSThru { get; set; }

            [System.Xml.Serialization.XmlAttribute("MaxLOSThru")]
            public string sMaxLOSThru { get; set; }

            /// <summary>
            /// Each weekday flag is its own attribute, and only the days given a value appear in
            /// the output.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("Mon")]
            public string sMon { get; set; }

            [System.Xml.Serialization.XmlAttribute("Tue")]
            public string sTue { get; set; }

            [System.Xml.Serialization.XmlAttribute("Weds")]
            public string sWeds { get; set; }

            [System.Xml.Serialization.XmlAttribute("Thur")]
            public string sThur { get; set; }

            [System.Xml.Serialization.XmlAttribute("Fri")]
            public string sFri { get; set; }

            [System.Xml.Serialization.XmlAttribute("Sat")]
            public string sSat { get; set; }

            [System.Xml.Serialization.XmlAttribute("Sun")]
            public string sSun { get; set; }

            [System.Xml.Serialization.XmlAttribute("Duration")]
            public string sDuration { get; set; }

            /// <summary>
            /// Like Rates, both amount lists get a wrapper element, BaseByGuestAmts or
            /// AdditionalGuestAmounts, around their entries.
            /// </summary>
            [System.Xml.Serialization.XmlArray("BaseByGuestAmts"), System.Xml.Serialization.XmlArrayItem(typeof(BaseByGuestAmt), ElementName = "BaseByGuestAmt")]
            public List<BaseByGuestAmt> List_BaseByGuestAmt { get; set; }

            [System.Xml.Serialization.XmlArray("AdditionalGuestAmounts"), System.Xml.Serialization.XmlArrayItem(typeof(AdditionalGuestAmount), ElementName = "AdditionalGuestAmount")]
            public List<AdditionalGuestAmount> List_AdditionalGuestAmount { get; set; }

            /// <summary>
            /// Mapped with XmlElement, so each RestrictionStatus is written directly under Rate
            /// with no wrapper.
            /// </summary>
            [System.Xml.Serialization.XmlElement(ElementName = "RestrictionStatus")]
            public List<RestrictionStatus> List_RestrictionStatus { get; set; }
        }

        /// <summary>
        /// Holds one entry per guest count. For example, NumberOfGuests "2" and AmountAfterTax
        /// "120.00" produce one BaseByGuestAmt element with exactly those two attribute texts.
        /// </summary>
        [Serializable()]
        [System.Xml.Serialization.XmlRoot(ElementName = "BaseByGuestAmt", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class BaseByGuestAmt
        {
            [System.Xml.Serialization.XmlAttribute("NumberOfGuests")]
            public string sNumberOfGuests { get; set; }

            [System.Xml.Serialization.XmlAttribute("AmountAfterTax")]
            public string sAmountAfterTax { get; set; }
        }

        /// <summary>
        /// An AgeQualifyingCode and an Amount, both written verbatim as attributes of one
        /// AdditionalGuestAmount element.
        /// </summary>
        [Serializable()]
        [System.Xml.Serialization.XmlRoot(ElementName = "AdditionalGuestAmount", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class AdditionalGuestAmount
        {
            [System.Xml.Serialization.XmlAttribute("AgeQualifyingCode")]
            public string sAgeQualifyingCode { get; set; }

            [System.Xml.Serialization.XmlAttribute("Amount")]
            public string sAmount { get; set; }
        }

        /// <summary>
        /// A Restriction and Status pair, written as attributes. Several pairs on one Rate become
        /// repeated sibling elements.
        /// </summary>
        [Serializable()]
        [System.Xml.Serialization.XmlRoot(ElementName = "RestrictionStatus", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class RestrictionStatus
        {
            [System.Xml.Serialization.XmlAttribute("Restriction")]
            public string sRestriction { get; set; }

            [System.Xml.Serialization.XmlAttribute("Status")]
            public string sStatus { get; set; }
        }

        #endregion
    }
}
