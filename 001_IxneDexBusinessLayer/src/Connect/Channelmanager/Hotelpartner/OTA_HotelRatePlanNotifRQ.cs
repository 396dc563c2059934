/*
 * Defines the object model that XmlSerializer turns into an OTA_HotelRatePlanNotifRQ rate message,
 * with Preise as the document root in the OpenTravel namespace. The outer class only groups the
 * nested types; the shape runs Preise to POS, Source and RequestorID for sender identity, and
 * Preise to RatePlans, RatePlan, Rate and BaseByGuestAmt for prices. Constructors create the child
 * objects and most lists up front, so a caller can fill nested properties straight after
 * construction without null checks.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Hotelpartner
{
    public class OTA_HotelRatePlanNotifRQ
    {
        /// <summary>
        /// The root type, which emits the OTA_HotelRatePlanNotifRQ element; the XmlRoot attributes
        /// on the other nested types apply only when one of them is serialized on its own.
        /// </summary>
        [Serializable()]
        [System.Xml.Serialization.XmlRootAttribute("OTA_HotelRatePlanNotifRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class Preise
        {
            public Preise()
            {
                POS = new POS();
                RatePlans = new RatePlans();
            }
            /// <summary>
            /// TimeStamp, Target and Version are plain strings, so their formats are whatever the
            /// caller sets; the serializer leaves a null one out.
            /// </summary>
            [XmlAttribute("TimeStamp")]
            public string sTimeStamp { get; set; }

            [XmlAttribute("Target")]
            public string sTarget { get; set; }

            [XmlAttribute("Version")]
            public string sVersion { get; set; }

            [XmlElement("POS")]
            public POS POS { get; set; }

            [XmlElement("RatePlans")]
            public RatePlans RatePlans { get; set; }
        }

        [Serializable()]
        [System.Xml.Serialization.XmlRootAttribute("POS")]
        public class POS
        {
            public POS()
            {
                Source = new Source();
            }
            [XmlElement("Source")]
            public Source Source { get; set; }
        }

        [Serializable()]
        [System.Xml.Serialization.XmlRootAttribute("Source")]
        public class Source
        {
            public Source()
            {
                RequestorID = new RequestorID();
            }

            [XmlElement("RequestorID")]
            public RequestorID RequestorID { get; set; }
        }

        [Serializable()]
        [System.Xml.Serialization.XmlRootAttribute("RequestorID")]
        public class RequestorID
        {
            /// <summary>
            /// Sender credentials, written as the ID and MessagePassword attributes of RequestorID
            /// inside POS/Source.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("ID")]
            public string sID { get; set; }
            [System.Xml.Serialization.XmlAttributeAttribute("MessagePassword")]
            public string sMessagePassword { get; set; }
        }

        [Serializable()]
        [System.Xml.Serialization.XmlRootAttribute("RatePlans")]
        public class RatePlans
        {
            public RatePlans()
            {
                List_RatePlan = new List<RatePlan>();
            }
            [System.Xml.Serialization.XmlAttributeAttribute("HotelCode")]
            public string sHotelCode { get; set; }

            /// <summary>
            /// XmlElement on a list writes each RatePlan as a repeated element directly under
            /// RatePlans, with no wrapper, unlike the Rates and SellableProducts arrays below.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("RatePlan")]
            public List<RatePlan> List_RatePlan { get; set; }
        }

        [Serializable()]
        [System.Xml.Serialization.XmlRootAttribute("RatePlan")]
        public class RatePlan
        {
            public RatePlan()
            {
                List_Rate = new List<Rate>();
            }
            [System.Xml.Serialization.XmlAttributeAttribute("RatePlanCode")]
            public string sRatePlanCode { get; set; }

            [System.Xml.Serialization.XmlArray("Rates")]
            [System.Xml.Serialization.XmlArrayItem(typeof(Rate), ElementName = "Rate")]
            public List<Rate> List_Rate { get; set; }

            /// <summary>
            /// Not created in the constructor, unlike List_Rate, so no SellableProducts element is
            /// written unless a caller assigns a list.
            /// </summary>
            [System.Xml.Serialization.XmlArray("SellableProducts")]
            [System.Xml.Serialization.XmlArrayItem(typeof(SellableProduct), ElementName = "SellableProduct")]
            public List<SellableProduct> List_SellableProduct { get; set; }
        }

        [Serializable()]
        [System.Xml.Serialization.XmlRootAttribute("Rate")]
        public class Rate
        {
            public Rate()
            {
                List_BaseByGuestAmt = new List<BaseByGuestAmt>();
            }
            /// <summary>
            /// Start and End are strings, so the date text goes into the XML exactly as the caller
            /// formats it.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("Start")]
            public string sStart { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("End")]
            public string sEnd { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("InvCode")]
            public string sInvCode { get; set; }

            /// <summary>
            /// Written as a BaseByGuestAmts wrapper that holds one BaseByGuestAmt element per list
            /// entry.
            /// </summary>
            [System.Xml.Serialization.XmlArray("BaseByGuestAmts")]
            [System.Xml.Serialization.XmlArrayItem(typeof(BaseByGuestAmt), ElementName = "BaseByGuestAmt")]
            public List<BaseByGuestAmt> List_BaseByGuestAmt { get; set; }
        }

        [Serializable()]
        [System.Xml.Serialization.XmlRootAttribute("BaseByGuestAmt")]
        public class BaseByGuestAmt
        {
            /// <summary>
            /// The double and int members are value types, so their attributes are always written,
            /// including 0 when unset; the string members are left out when null.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("AmountAfterTax")]
            public double dAmountAfterTax { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("NumberOfGuests")]
            public string sNumberOfGuests { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("DecimalPlaces")]
            public int iDecimalPlaces { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("AgeQualifyingCode")]
            public string sAgeQualifyingCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }
        }

        [Serializable()]
        [System.Xml.Serialization.XmlRootAttribute("SellableProduct")]
        public class SellableProduct
        {
            [System.Xml.Serialization.XmlAttributeAttribute("InvCode")]
            public string sInvCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("InvType")]
            public string sInvType { get; set; }
        }
    }
}
