/*
 * Defines the object graph that XmlSerializer maps to and from an OpenTravel
 * OTA_HotelRatePlanNotifRQ rate message, with the nested Preise class as the root. Preise holds
 * the request attributes, a POS, Source and RequestorID chain for the sender's identity, and
 * RatePlans for one hotel. Each rate plan lists dated rates, each with its per-guest prices, plus
 * sellable products. Every constructor creates its nested objects and lists, so a caller can fill
 * values along the chain right after new Preise() without null checks.
 */
namespace IxneDex.BusinessLayer.Connect.Channelmanager.Spider {
    /// <summary>
    /// The outer class has no members of its own and only groups the nested types, which callers
    /// reach as OTA_HotelRatePlanNotifRQ.Preise and so on.
    /// </summary>
    public class OTA_HotelRatePlanNotifRQ {
        public OTA_HotelRatePlanNotifRQ() {
        }

        /// <summary>
        /// 
        /// XML Vorlage für das Format der Preise:
        /// 
        /// <OTA_HotelRatePlanNotifRQ TimeStamp="2004-11-07T22:00:00+00:00" Target="Test" Version="0.100">
        ///      <POS>
        ///          <Source>
        ///              <RequestorID ID="REQUESTOR_ID" MessagePassword="Firmenname"/>
        ///          </Source>
        ///      </POS>
        ///
        ///      <RatePlans HotelCode="10.10800">
        ///          <RatePlan RatePlanCode="DARK">
        ///              <Rates>
        ///                  <Rate Start="2008-10-01" End="2008-10-01" InvCode="Emotion">
        ///                      <BaseByGuestAmts>
        ///                          <BaseByGuestAmt AmountAfterTax="10.00" NumberOfGuests="1" DecimalPlaces="0" AgeQualifyingCode="10" CurrencyCode="EUR"/>
        ///                          <BaseByGuestAmt AmountAfterTax="10.00" NumberOfGuests="1" DecimalPlaces="0" AgeQualifyingCode="10" CurrencyCode="EUR"/>
        ///                          <BaseByGuestAmt AmountAfterTax="10.00" NumberOfGuests="1" DecimalPlaces="0" AgeQualifyingCode="10" CurrencyCode="EUR"/>
        ///                          <BaseByGuestAmt AmountAfterTax="10.00" NumberOfGuests="1" DecimalPlaces="0" AgeQualifyingCode="10" CurrencyCode="EUR"/>
        ///                          <BaseByGuestAmt AmountAfterTax="10.00" NumberOfGuests="1" DecimalPlaces="0" AgeQualifyingCode="10" CurrencyCode="EUR"/>
        ///                      </BaseByGuestAmts>
        ///                  </Rate>
        ///              </Rates>
        ///          </RatePlan>
        ///      </RatePlans>
        ///  </OTA_HotelRatePlanNotifRQ>
        ///  
        /// </summary>
        
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("OTA_HotelRatePlanNotifRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class Preise {
            /// <summary>
            /// The XmlRoot attribute sets the root element name and the OTA namespace, so the class
            /// name itself never appears in the XML. The XmlRoot attributes on the other nested
            /// classes only matter when one of them is serialized alone. Inside Preise, element
            /// names come from the XmlElement and XmlArray attributes on the properties.
            /// </summary>
            public Preise() {
                POS = new POS();
                RatePlans = new RatePlans();
            }

            /// <summary>
            /// TimeStamp, Target and Version are plain strings, so the caller must format them, for
            /// example the ISO date-time form used in the template. A null value leaves that
            /// attribute out of the XML.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("TimeStamp")]
            public string sTimeStamp { get; set; }

            [System.Xml.Serialization.XmlAttribute("Target")]
            public string sTarget { get; set; }

            [System.Xml.Serialization.XmlAttribute("Version")]
            public string sVersion { get; set; }

            [System.Xml.Serialization.XmlElement("POS")]
            public POS POS { get; set; }

            [System.Xml.Serialization.XmlElement("RatePlans")]
            public RatePlans RatePlans { get; set; }
        }

        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("POS")]
        public class POS {
            /// <summary>
            /// Creating Source here keeps the POS, Source, RequestorID chain complete, so
            /// RequestorID can be set right away.
            /// </summary>
            public POS() {
                Source = new Source();
            }

            [System.Xml.Serialization.XmlElement("Source")]
            public Source Source { get; set; }
        }

        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Source")]
        public class Source {
            public Source() {
                RequestorID = new RequestorID();
            }

            [System.Xml.Serialization.XmlElement("RequestorID")]
            public RequestorID RequestorID { get; set; }
        }

        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("RequestorID")]
        public class RequestorID {
            /// <summary>
            /// Both values are written as attributes of RequestorID, and a null one is left out.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("ID")]
            public string sID { get; set; }

            [System.Xml.Serialization.XmlAttribute("MessagePassword")]
            public string sMessagePassword { get; set; }
        }

        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("RatePlans")]
        public class RatePlans {
            public RatePlans() {
                List_RatePlan = new System.Collections.Generic.List<RatePlan>();
            }

            /// <summary>
            /// This one HotelCode covers every rate plan in the list below.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("HotelCode")]
            public string sHotelCode { get; set; }

            /// <summary>
            /// XmlElement on a list writes each RatePlan directly under RatePlans with no wrapper
            /// element, unlike Rates and SellableProducts, which use XmlArray.
            /// </summary>
            [System.Xml.Serialization.XmlElement("RatePlan")]
            public System.Collections.Generic.List<RatePlan> List_RatePlan { get; set; }
        }

        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("RatePlan")]
        public class RatePlan {
            public RatePlan() {
                List_Rate = new System.Collections.Generic.List<Rate>();
                List_SellableProduct = new System.Collections.Generic.List<SellableProduct>();
            }

            [System.Xml.Serialization.XmlAttribute("RatePlanCode")]
            public string sRatePlanCode { get; set; }

            /// <summary>
            /// XmlArray wraps the entries in a Rates element, with one Rate child per list entry.
            /// </summary>
            [System.Xml.Serialization.XmlArray("Rates")]
            [System.Xml.Serialization.XmlArrayItem("Rate", typeof(Rate))]
            public System.Collections.Generic.List<Rate> List_Rate { get; set; }

            /// <summary>
            /// The constructor always creates this list, so SellableProducts is still written as an
            /// element when it holds no entries.
            /// </summary>
            [System.Xml.Serialization.XmlArray("SellableProducts")]
            [System.Xml.Serialization.XmlArrayItem("SellableProduct", typeof(SellableProduct))]
            public System.Collections.Generic.List<SellableProduct> List_SellableProduct { get; set; }
        }

        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("SellableProduct")]
        public class SellableProduct {
            [System.Xml.Serialization.XmlAttribute("InvCode")]
            public string sInvCode { get; set; }

            [System.Xml.Serialization.XmlAttribute("InvType")]
            public string sInvType { get; set; }
        }

        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("Rate")]
        public class Rate {
            public Rate() {
                List_BaseByGuestAmt = new System.Collections.Generic.List<BaseByGuestAmt>();
            }

            /// <summary>
            /// Start and End are strings that the caller fills in, such as 2008-10-01 for both to
            /// price a single day. Each Rate also ties its prices to one InvCode.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("Start")]
            public string sStart { get; set; }

            [System.Xml.Serialization.XmlAttribute("End")]
            public string sEnd { get; set; }

            [System.Xml.Serialization.XmlAttribute("InvCode")]
            public string sInvCode { get; set; }

            [System.Xml.Serialization.XmlArray("BaseByGuestAmts")]
            [System.Xml.Serialization.XmlArrayItem("BaseByGuestAmt", typeof(BaseByGuestAmt))]
            public System.Collections.Generic.List<BaseByGuestAmt> List_BaseByGuestAmt { get; set; }
        }

        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("BaseByGuestAmt")]
        public class BaseByGuestAmt {

            /// <summary>
            /// As a double, the amount is written in invariant format without padding, so 10.00
            /// becomes "10". DecimalPlaces is a plain int, so it is always written, even as "0"
            /// when unset.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("AmountAfterTax")]
            public double dAmountAfterTax { get; set; }

            /// <summary>
            /// NumberOfGuests and AgeQualifyingCode are strings and are passed through unchanged.
            /// In the template both hold numbers, "1" and "10".
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("NumberOfGuests")]
            public string sNumberOfGuests { get; set; }

            [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
            public int iDecimalPlaces { get; set; }

            [System.Xml.Serialization.XmlAttribute("AgeQualifyingCode")]
            public string sAgeQualifyingCode { get; set; }

            /// <summary>
            /// The currency code is a free string, for example EUR as in the template.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }
        }
    }
}
