/*
 * Models one OTA_HotelRatePlanNotifRQ message as a tree of nested classes for XmlSerializer, with
 * Preise as the root element. Preise holds POS (Source, then RequestorID credentials) and
 * RatePlans (hotel code plus a list of RatePlan). Each RatePlan carries Rates, whose per-guest
 * amounts live in BaseByGuestAmt, and SellableProducts. Constructors create child objects and
 * lists in advance, so a caller can fill values along a path such as
 * Preise.RatePlans.List_RatePlan without null checks before serializing.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Connect.Channelmanager.HotelNetSolutions;



namespace IxneDex.BusinessLayer.Connect.Channelmanager.HotelNetSolutions
{
    /// <summary>
    /// The outer class holds no data of its own; serialization starts from the nested Preise type.
    /// </summary>
    public class OTA_HotelRatePlanNotifRQ
    {
        public OTA_HotelRatePlanNotifRQ()
        {
        }

        #region Class Preise
        /// <summary>
        /// Only this root carries the OpenTravel namespace; when Preise is serialized, child
        /// elements without their own namespace are written in it as well.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "OTA_HotelRatePlanNotifRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class Preise
        {
            public Preise()
            {
                // Both children are created here; setting either to null drops that element from
                // the output, because XmlSerializer skips null members.
                POS = new POS();
                RatePlans = new RatePlans();
            }

            #region XML-Attribute
            /// <summary>
            /// The string attributes here and below are omitted from the XML while null.
            /// </summary>
            [XmlAttribute(AttributeName = "TimeStamp")]
            public string sTimeStamp { get; set; }
            
            [XmlAttribute(AttributeName = "Target")]
            public string sTarget { get; set; }

            [XmlAttribute(AttributeName = "Version")]
            public string sVersion { get; set; }
            #endregion

            #region Properties
            [XmlElement(ElementName = "POS")]
            public POS POS { get; set; }

            [XmlElement(ElementName = "RatePlans")]
            public RatePlans RatePlans { get; set; }
            #endregion
        }

        #region Class POS
        [Serializable]
        [XmlRoot(ElementName = "POS")]
        public class POS
        {
            public POS()
            {
                Source = new Source();
            }

            #region Properties
            [XmlElement(ElementName = "Source")]
            public Source Source { get; set; }
            #endregion
        }

        #region Class Source
        [Serializable]
        [XmlRoot(ElementName = "Source")]
        public class Source
        {
            public Source()
            {
                RequestorID = new RequestorID();
            }

            #region Properties
            [XmlElement(ElementName = "RequestorID")]
            public RequestorID RequestorID { get; set; }
            #endregion
        }

        #region Class RequestorID
        [Serializable]
        [XmlRoot(ElementName = "RequestorID")]
        public class RequestorID
        {
            #region XML-Attribute
            /// <summary>
            /// ID and MessagePassword are written as attributes of RequestorID, nested as
            /// POS/Source/RequestorID.
            /// </summary>
            [XmlAttribute(AttributeName = "ID")]
            public string sID { get; set; }

            [XmlAttribute(AttributeName = "MessagePassword")]
            public string sMessagePassword { get; set; }
            #endregion
        }
        #endregion
        #endregion
        #endregion

        #region Class RatePlans
        [Serializable]
        [XmlRoot(ElementName = "RatePlans")]
        public class RatePlans
        {
            public RatePlans()
            {
                // XmlSerializer calls this parameterless constructor when deserializing and adds
                // parsed items to the list created here.
                List_RatePlan = new List<RatePlan>();
            }

            #region XML-Attribute
            [XmlAttribute(AttributeName = "HotelCode")]
            public string sHotelCode { get; set; }
            #endregion

            #region Properties
            /// <summary>
            /// Plain XmlElement on a list writes one RatePlan element per item directly under
            /// RatePlans, with no wrapper; an empty list writes nothing.
            /// </summary>
            [XmlElement("RatePlan")]
            public List<RatePlan> List_RatePlan { get; set; }
            #endregion
        }

        #region Class RatePlan
        [Serializable]
        [XmlRoot(ElementName = "RatePlan")]
        public class RatePlan
        {
            public RatePlan()
            {
                List_Rate = new List<Rate>();
                List_SellableProduct = new List<SellableProduct>();
            }
            #region XML-Attribute
            [XmlAttribute(AttributeName = "RatePlanCode")]
            public string sRatePlanCode { get; set; }
            #endregion
            #region Properties
            /// <summary>
            /// XmlArray wraps the items in a Rates element; a non-null but empty list still
            /// produces an empty Rates element.
            /// </summary>
            [XmlArray("Rates")]
            [XmlArrayItem(typeof(Rate), ElementName = "Rate")]
            public List<Rate> List_Rate { get; set; }

            [XmlArray("SellableProducts")]
            [XmlArrayItem(typeof(SellableProduct), ElementName = "SellableProduct")]
            public List<SellableProduct> List_SellableProduct { get; set; }
            #endregion
        }
        #endregion

        #region Class Rate
        [Serializable]
        [XmlRoot(ElementName = "Rate")]
        public class Rate
        {
            public Rate()
            {
                List_BaseByGuestAmt = new List<BaseByGuestAmt>();
            }
            #region XML-Attribute
            /// <summary>
            /// Start and End are plain strings, so the caller decides their date format.
            /// </summary>
            [XmlAttribute(AttributeName = "Start")]
            public string sStart { get; set; }
            [XmlAttribute(AttributeName = "End")]
            public string sEnd { get; set; }
            [XmlAttribute(AttributeName = "InvCode")]
            public string sInvCode { get; set; }
            #endregion
            #region Properties
            [XmlArray("BaseByGuestAmts")]
            [XmlArrayItem(typeof(BaseByGuestAmt), ElementName = "BaseByGuestAmt")]
            public List<BaseByGuestAmt> List_BaseByGuestAmt { get; set; }
            #endregion
        }

        #region Class BaseByGuestAmt
        [Serializable]
        [XmlRoot(ElementName = "BaseByGuestAmt")]
        public class BaseByGuestAmt
        {
            #region XML-Attribute
            /// <summary>
            /// Value-type attributes are always written, even at default; a double such as 89.9 is
            /// written in invariant form as "89.9".
            /// </summary>
            [XmlAttribute(AttributeName = "AmountAfterTax")]
            public double dAmountAfterTax { get; set; }

            [XmlAttribute(AttributeName = "NumberOfGuests")]
            public string sNumberOfGuests { get; set; }

            /// <summary>
            /// Left unset, DecimalPlaces is written as "0" rather than being omitted.
            /// </summary>
            [XmlAttribute(AttributeName = "DecimalPlaces")]
            public int iDecimalPlaces { get; set; }

            [XmlAttribute(AttributeName = "AgeQualifyingCode")]
            public string sAgeQualifyingCode { get; set; }

            [XmlAttribute(AttributeName = "CurrencyCode")]
            public string sCurrencyCode { get; set; }
            #endregion
        }
        #endregion
        #endregion

        #region Class SellableProduct
        [Serializable]
        [XmlRoot(ElementName = "SellableProduct")]
        public class SellableProduct
        {
           #region XML-Attribute
                /// <summary>
                /// SellableProduct has only these two string attributes; both are omitted while
                /// null.
                /// </summary>
                [XmlAttribute(AttributeName = "InvCode")]
                public string sInvCode { get; set; }

                [XmlAttribute(AttributeName = "InvType")]
                public string sInvType { get; set; }
           #endregion
        }
        #endregion
        #endregion
        #endregion
    }
}
