/*
 * Maps a SOAP envelope that carries an OTA_HotelResModifyNotifRQ message onto nested classes, so
 * that XmlSerializer can turn that XML into objects and back. SoapEnvelope is the class whose
 * XmlRoot names Envelope. Data flows down two branches: the Header branch (Interface, PayloadInfo,
 * CommDescriptor with Authentication, PayloadDescriptor with PayloadReference) and the Body branch
 * (Reservierungen, HotelResModifies, HotelResModify, then RoomStays, ResGuests and ResGlobalInfo).
 * The classes hold no logic and no shared state; every member is a public auto-property that the
 * serializer fills on read and emits on write. Element and attribute names and namespaces come
 * only from the Xml attributes, so renaming a C# member does not change the wire format.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Portal.Expedia
{
    /// <summary>
    /// Has no members of its own and only scopes the nested types. Callers outside refer to them as
    /// OTA_HotelResModifyNotifRQ.SoapEnvelope and so on. Inside this class a nested name such as
    /// TimeSpan is found before the System type of the same name.
    /// </summary>
    public class OTA_HotelResModifyNotifRQ
    {
        #region App classes
        #endregion

        #region XmlClasses
        /// <summary>
        /// The XmlRoot is used when a serializer is built for this type, and it expects Envelope in
        /// the SOAP 1.1 envelope namespace. Header and Body are also placed in that namespace,
        /// because XmlSerializer puts member elements that name no Namespace into the namespace of
        /// their declaring type. XmlSerializer does not consult [Serializable].
        /// </summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
        [XmlRoot("Envelope", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", IsNullable = false)]
        public class SoapEnvelope
        {
            /// <summary>
            /// On read, if the Header element is missing this stays null, so code that reaches
            /// Interface through it must check for null first. On write, a null property is left
            /// out.
            /// </summary>
            [XmlElement("Header")]
            public SoapHeader SoapHeader
            {
                get;
                set;
            }

            [XmlElement("Body")]
            public SoapBody SoapBody
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Interface has to name the header namespace explicitly. Without that, XmlSerializer would
        /// expect it in the envelope namespace inherited from this type, and an incoming Interface
        /// element would not bind.
        /// </summary>
        [XmlType(AnonymousType = true, Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
        public class SoapHeader
        {
            /// <summary>
            /// A single Interface element is mapped. It stays null when the header does not contain
            /// an Interface in this namespace.
            /// </summary>
            [XmlElement("Interface", Namespace = "http://www.newtrade.com/expedia/R14/header")]
            public Interface Interface
            {
                get;
                set;
            }
        }

        /// <summary>
        /// The XmlRoot matters only when Interface is serialized on its own. As a member, its
        /// element name and namespace come from SoapHeader.Interface. PayloadInfo inherits the
        /// header namespace from this XmlType.
        /// </summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.newtrade.com/expedia/R14/header")]
        [XmlRoot("Interface", Namespace = "http://www.newtrade.com/expedia/R14/header", IsNullable = false)]
        public class Interface
        {
            /// <summary>
            /// An XmlAttribute that names no Namespace is unqualified, so only attributes without a
            /// prefix bind here. The same holds for every attribute in this file.
            /// </summary>
            [XmlAttribute("Name")]
            public string sName { get; set; }
            [XmlAttribute("Version")]
            public string sVersion { get; set; }
            [XmlElement("PayloadInfo")]
            public PayloadInfo PayloadInfo
            {
                get;
                set;
            }
        }

        /// <summary>
        /// The XmlRoot here names no namespace, but that matters only for standalone use. As a
        /// child of Interface, PayloadInfo takes the header namespace.
        /// </summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.newtrade.com/expedia/R14/header")]
        [XmlRoot("PayloadInfo")]
        public class PayloadInfo
        {
            /// <summary>
            /// Kept as a string, so the text is stored as received and is never parsed as a date.
            /// </summary>
            [XmlAttribute("ExpirationDateTime")]
            public string sExpirationDateTime { get; set; }
            [XmlAttribute("Location")]
            public string sLocation { get; set; }
            [XmlAttribute("RequestId")]
            public string sRequestId { get; set; }
            [XmlAttribute("RequestorId")]
            public string sRequestorId { get; set; }
            [XmlAttribute("ResponderId")]
            public string sResponderId { get; set; }
            /// <summary>
            /// CommDescriptor and PayloadDescriptor are single optional elements. Each stays null
            /// when absent, and each is skipped on write when null.
            /// </summary>
            [XmlElement("CommDescriptor")]
            public CommDescriptor CommDescriptor
            {
                get;
                set;
            }
            [XmlElement("PayloadDescriptor")]
            public PayloadDescriptor PayloadDescriptor
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.newtrade.com/expedia/R14/header")]
        [XmlRoot("CommDescriptor")]
        public class CommDescriptor
        {
            [XmlAttribute("SourceId")]
            public string sSourceId { get; set; }
            [XmlAttribute("DestinationId")]
            public string sDestinationId { get; set; }
            /// <summary>
            /// Typed as string rather than bool, so any text is accepted here without a parse
            /// failure.
            /// </summary>
            [XmlAttribute("RetryIndicator")]
            public string sRetryIndicator { get; set; }
            [XmlElement("Authentication")]
            public Authentication Authentication
            {
                get;
                set;
            }
        }

        /// <summary>
        /// The credentials travel as two plain attributes inside the header. Whatever the caller
        /// sets before serializing is written as is, and a null value is left out.
        /// </summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.newtrade.com/expedia/R14/header")]
        [XmlRoot("Authentication")]
        public class Authentication
        {
            [XmlAttribute("Username")]
            public string sUsername { get; set; }
            [XmlAttribute("Password")]
            public string sPassword { get; set; }
        }

        /// <summary>
        /// Identifies the payload by name and version and points, through PayloadReference, at the
        /// hotel on both sides.
        /// </summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.newtrade.com/expedia/R14/header")]
        [XmlRoot("PayloadDescriptor")]
        public class PayloadDescriptor
        {
            [XmlAttribute("Name")]
            public string sName { get; set; }
            [XmlAttribute("Version")]
            public string sVersion { get; set; }
            [XmlElement("PayloadReference")]
            public PayloadReference PayloadReference
            {
                get;
                set;
            }
        }
        /// <summary>
        /// Holds both hotel identifiers as strings, so leading zeros or letters in the codes are
        /// kept.
        /// </summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.newtrade.com/expedia/R14/header")]
        [XmlRoot("PayloadReference")]
        public class PayloadReference
        {
            [XmlAttribute("SupplierHotelCode")]
            public string sSupplierHotelCode { get; set; }
            [XmlAttribute("DistributorHotelId")]
            public string sDistributorHotelId { get; set; }
        }

        /// <summary>
        /// The only Body child mapped here is OTA_HotelResModifyNotifRQ in the OTA 2003/05
        /// namespace. Body children with other names are not bound to any property.
        /// </summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
        [XmlRoot("Body", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", IsNullable = false)]
        public class SoapBody
        {
            /// <summary>
            /// The element name differs from the property and class name. Searching the XML for
            /// OTA_HotelResModifyNotifRQ leads to this property, not to a class of that name.
            /// </summary>
            [XmlElement("OTA_HotelResModifyNotifRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
            public Reservierungen Reservierungen
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Its XmlRoot matches the element that SoapBody maps, so a serializer built for this type
        /// alone can read the message body without the envelope. Child elements inherit the OTA
        /// namespace from this XmlType.
        /// </summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("OTA_HotelResModifyNotifRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class Reservierungen
        {
            [XmlAttribute("EchoToken")]
            public string sEchoToken { get; set; }
            /// <summary>
            /// The attribute text must parse as an xs:dateTime, or Deserialize throws an
            /// InvalidOperationException. If the attribute is absent, the value stays
            /// DateTime.MinValue. On write it is always emitted, because there is no matching
            /// Specified member.
            /// </summary>
            [XmlAttribute("TimeStamp")]
            public DateTime DateTime_TimeStamp { get; set; }
            [XmlAttribute("Target")]
            public string sTarget { get; set; }
            [XmlAttribute("Version")]
            public string sVersion { get; set; }
            [XmlAttribute("PrimaryLangID")]
            public string sPrimaryLangID { get; set; }
            /// <summary>
            /// A plain string, so the serializer does not check it against any set of allowed
            /// status values.
            /// </summary>
            [XmlAttribute("ResStatus")]
            public string sResStatus { get; set; }
            [XmlElement("POS")]
            public POS POS
            {
                get;
                set;
            }
            [XmlElement("HotelResModifies")]
            public HotelResModifies HotelResModifies
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Wraps one Source, which in turn carries the requestor and the booking channel.
        /// </summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("POS")]
        public class POS
        {
            [XmlElement("Source")]
            public Source Source
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Source")]
        public class Source
        {
            [XmlElement("RequestorID")]
            public RequestorID RequestorID
            {
                get;
                set;
            }
            [XmlElement("BookingChannel")]
            public BookingChannel BookingChannel
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("RequestorID")]
        public class RequestorID
        {
            /// <summary>
            /// A non-integer value makes deserialization fail. A missing attribute leaves 0, which
            /// cannot be told apart from an explicit Type="0".
            /// </summary>
            [XmlAttribute("Type")]
            public int iType { get; set; }
            [XmlAttribute("ID")]
            public string sID { get; set; }
        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("BookingChannel")]
        public class BookingChannel
        {
            /// <summary>
            /// Parsed the same way as RequestorID.iType: a missing attribute yields 0, and text
            /// that is not an integer fails.
            /// </summary>
            [XmlAttribute("Type")]
            public int iType { get; set; }
            /// <summary>
            /// XmlSerializer reads booleans with XML rules: lowercase true or false, or 1 or 0. Any
            /// other text, such as True, fails deserialization. A missing attribute leaves false.
            /// </summary>
            [XmlAttribute("Primary")]
            public bool bPrimary { get; set; }
            /// <summary>
            /// Mapped as a child element with text content, not as an attribute, even though the
            /// other members of this class are attributes.
            /// </summary>
            [XmlElement("CompanyName")]
            public string sCompanyName { get; set; }
        }

        /// <summary>
        /// Maps exactly one HotelResModify element as a single object, not a list.
        /// </summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("HotelResModifies")]
        public class HotelResModifies
        {
            [XmlElement("HotelResModify")]
            public HotelResModify HotelResModify
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Holds the reservation itself: its identifier, the room stay, the guests and the global
        /// info. Every child is optional on read and stays null when absent.
        /// </summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("HotelResModify")]
        public class HotelResModify
        {
            /// <summary>
            /// A missing attribute reads as false, so an absent flag and an explicit false look the
            /// same.
            /// </summary>
            [XmlAttribute("RoomStayReservation")]
            public bool bRoomStayReservation { get; set; }
            /// <summary>
            /// Parsed as xs:dateTime. A missing attribute yields DateTime.MinValue, and unparseable
            /// text fails the whole deserialization.
            /// </summary>
            [XmlAttribute("CreateDateTime")]
            public DateTime DateTime_CreateDateTime { get; set; }
            [XmlAttribute("CreatorID")]
            public string sCreatorID { get; set; }
            [XmlElement("UniqueID")]
            public UniqueID UniqueID
            {
                get;
                set;
            }
            [XmlElement("RoomStays")]
            public RoomStays RoomStays
            {
                get;
                set;
            }
            /// <summary>
            /// XmlArray plus XmlArrayItem means a ResGuests wrapper element with ResGuest children.
            /// For example, &lt;ResGuests&gt;&lt;ResGuest/&gt;&lt;ResGuest/&gt;&lt;/ResGuests&gt;
            /// yields a list of two. Compare GuestCounts.List_GuestCount, which has no wrapper.
            /// </summary>
            [XmlArray("ResGuests")]
            [XmlArrayItem(typeof(ResGuest), ElementName = "ResGuest")]
            public List<ResGuest> List_ResGuest
            {
                get;
                set;
            }
            [XmlElement("ResGlobalInfo")]
            public ResGlobalInfo ResGlobalInfo
            {
                get;
                set;
            }

        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("UniqueID")]
        public class UniqueID
        {
            /// <summary>
            /// Integer parse with the same rules as the other int attributes: absent gives 0, and
            /// non-numeric text fails.
            /// </summary>
            [XmlAttribute("Type")]
            public int iType { get; set; }
            [XmlAttribute("ID")]
            public string sID { get; set; }
        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("RoomStays")]
        public class RoomStays
        {
            /// <summary>
            /// One RoomStay element is mapped as a single object.
            /// </summary>
            [XmlElement("RoomStay")]
            public RoomStay RoomStay
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Mixes single child elements with three wrapped lists (RatePlans, RoomRates,
        /// SpecialRequests). Each wrapped list expects its own wrapper element around the items.
        /// </summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("RoomStay")]
        public class RoomStay
        {
            [XmlElement("RoomTypes")]
            public RoomTypes RoomTypes
            {
                get;
                set;
            }
            [XmlArray("RatePlans")]
            [XmlArrayItem(typeof(RatePlan), ElementName = "RatePlan")]
            public List<RatePlan> List_RatePlan
            {
                get;
                set;
            }
            [XmlArray("RoomRates")]
            [XmlArrayItem(typeof(RoomRate), ElementName = "RoomRate")]
            public List<RoomRate> List_RoomRate
            {
                get;
                set;
            }
            [XmlElement("GuestCounts")]
            public GuestCounts GuestCounts
            {
                get;
                set;
            }
            /// <summary>
            /// The property type resolves to the nested TimeSpan class, which carries Start and End
            /// attributes, not to System.TimeSpan. Adding a System.TimeSpan member anywhere in this
            /// outer class needs the full name.
            /// </summary>
            [XmlElement("TimeSpan")]
            public TimeSpan TimeSpan
            {
                get;
                set;
            }
            [XmlElement("Guarantee")]
            public Guarantee Guarantee
            {
                get;
                set;
            }
            [XmlElement("Total")]
            public Total Total
            {
                get;
                set;
            }
            [XmlElement("BasicPropertyInfo")]
            public BasicPropertyInfo BasicPropertyInfo
            {
                get;
                set;
            }
            /// <summary>
            /// Holds a single ResGuestRPH. Its RPH is a string, while ResGuest.iResGuestRPH is an
            /// int, so matching them needs a conversion on one side.
            /// </summary>
            [XmlElement("ResGuestRPHs")]
            public ResGuestRPHs ResGuestRPHs
            {
                get;
                set;
            }
            [XmlArray("SpecialRequests")]
            [XmlArrayItem(typeof(SpecialRequest), ElementName = "SpecialRequest")]
            public List<SpecialRequest> List_SpecialRequest
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("RoomTypes")]
        public class RoomTypes
        {
            /// <summary>
            /// Only one RoomType element is mapped here.
            /// </summary>
            [XmlElement("RoomType")]
            public RoomType RoomType
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("RoomType")]
        public class RoomType
        {
            /// <summary>
            /// String code with no link enforced to RoomRate.sRoomTypeCode. Any matching between
            /// the two is left to the code that reads these objects.
            /// </summary>
            [XmlAttribute("RoomTypeCode")]
            public string sRoomTypeCode { get; set; }
            /// <summary>
            /// Boolean attribute read with XML rules. It is false when absent.
            /// </summary>
            [XmlAttribute("IsRoom")]
            public bool bIsRoom { get; set; }
        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("RatePlan")]
        public class RatePlan
        {
            [XmlAttribute("RatePlanCode")]
            public string sRatePlanCode { get; set; }
            /// <summary>
            /// Both dates parse as xs:dateTime. No check ensures that ExpireDate comes after
            /// EffectiveDate.
            /// </summary>
            [XmlAttribute("EffectiveDate")]
            public DateTime DateTime_EffectiveDate { get; set; }
            [XmlAttribute("ExpireDate")]
            public DateTime DateTime_ExpireDate { get; set; }
        }

        /// <summary>
        /// Refers to a room type and a rate plan only by string codes. Nothing here ties those
        /// codes to the RoomTypes or RatePlans elements.
        /// </summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("RoomRate")]
        public class RoomRate
        {
            [XmlAttribute("RoomTypeCode")]
            public string sRoomTypeCode { get; set; }
            [XmlAttribute("RatePlanCode")]
            public string sRatePlanCode { get; set; }
            [XmlAttribute("EffectiveDate")]
            public DateTime DateTime_EffectiveDate { get; set; }
            [XmlAttribute("ExpireDate")]
            public DateTime DateTime_ExpireDate { get; set; }
            /// <summary>
            /// Integer count; an absent attribute reads as 0.
            /// </summary>
            [XmlAttribute("NumberOfUnits")]
            public int iNumberOfUnits { get; set; }
            [XmlAttribute("PromotionCode")]
            public string sPromotionCode { get; set; }
            /// <summary>
            /// The Rate items sit inside a Rates wrapper element, so a bare Rate element directly
            /// under RoomRate would not bind.
            /// </summary>
            [XmlArray("Rates")]
            [XmlArrayItem(typeof(Rate), ElementName = "Rate")]
            public List<Rate> List_Rate
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Prices one period between EffectiveDate and ExpireDate. The base amount, extra-guest
        /// amounts and fees are kept as separate children.
        /// </summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Rate")]
        public class Rate
        {
            [XmlAttribute("EffectiveDate")]
            public DateTime DateTime_EffectiveDate { get; set; }
            [XmlAttribute("ExpireDate")]
            public DateTime DateTime_ExpireDate { get; set; }
            [XmlAttribute("RateTimeUnit")]
            public string sRateTimeUnit { get; set; }
            /// <summary>
            /// Integer multiplier, stored next to the string time unit. The serializer does not
            /// check either value.
            /// </summary>
            [XmlAttribute("UnitMultiplier")]
            public int iUnitMultiplier { get; set; }
            [XmlElement("Base")]
            public Base Base
            {
                get;
                set;
            }
            /// <summary>
            /// The AdditionalGuestAmount items sit inside an AdditionalGuestAmounts wrapper
            /// element.
            /// </summary>
            [XmlArray("AdditionalGuestAmounts")]
            [XmlArrayItem(typeof(AdditionalGuestAmount), ElementName = "AdditionalGuestAmount")]
            public List<AdditionalGuestAmount> List_AdditionalGuestAmount
            {
                get;
                set;
            }
            [XmlElement("Fees")]
            public Fees Fees
            {
                get;
                set;
            }
        }

        /// <summary>
        /// The amount is read with invariant XML number rules, whatever the machine culture. For
        /// example, AmountBeforeTax="120.50" becomes 120.5, while "120,50" fails deserialization.
        /// </summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Base")]
        public class Base
        {
            /// <summary>
            /// Stored as double, so a decimal amount is held as a binary approximation rather than
            /// as an exact value.
            /// </summary>
            [XmlAttribute("AmountBeforeTax")]
            public double dAmountBeforeTax { get; set; }
            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }
        }

        /// <summary>
        /// Pairs an integer age code with one Amount element. A missing code reads as 0.
        /// </summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("AdditionalGuestAmount")]
        public class AdditionalGuestAmount
        {
            [XmlAttribute("AgeQualifyingCode")]
            public int iAgeQualifyingCode { get; set; }
            [XmlElement("Amount")]
            public Amount Amount
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Same shape and parsing as Base: a double amount plus a currency string.
        /// </summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Amount")]
        public class Amount
        {
            [XmlAttribute("AmountBeforeTax")]
            public double dAmountBeforeTax { get; set; }
            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }
        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Fees")]
        public class Fees
        {
            /// <summary>
            /// Maps a single Fee element as one object.
            /// </summary>
            [XmlElement("Fee")]
            public Fee Fee
            {
                get;
                set;
            }
        }

        /// <summary>
        /// TaxInclusive is a boolean, Type is a string and Code is an integer. A missing Code reads
        /// as 0, and non-numeric Code text fails deserialization.
        /// </summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Fee")]
        public class Fee
        {
            [XmlAttribute("TaxInclusive")]
            public bool bTaxInclusive { get; set; }
            [XmlAttribute("Type")]
            public string sType { get; set; }
            [XmlAttribute("Code")]
            public int iCode { get; set; }
            /// <summary>
            /// Double parsed with invariant rules. The value is independent of any currency
            /// conversion, because the serializer only copies CurrencyCode.
            /// </summary>
            [XmlAttribute("Amount")]
            public double dAmount { get; set; }
            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }
        }

        /// <summary>
        /// IsPerRoom is a boolean attribute; the guest counts follow as child elements.
        /// </summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("GuestCounts")]
        public class GuestCounts
        {
            [XmlAttribute("IsPerRoom")]
            public bool bIsPerRoom { get; set; }
            /// <summary>
            /// XmlElement on a List means no wrapper element: GuestCount elements sit directly
            /// inside GuestCounts. Two such children give a list of two entries.
            /// </summary>
            [XmlElement("GuestCount")]
            public List<GuestCount> List_GuestCount
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Each attribute is an int. Count="2" with no Age attribute gives iCount 2 and iAge 0, so
        /// a zero age cannot be told apart from a missing one.
        /// </summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("GuestCount")]
        public class GuestCount
        {
            [XmlAttribute("AgeQualifyingCode")]
            public int iAgeQualifyingCode { get; set; }
            [XmlAttribute("Count")]
            public int iCount { get; set; }
            [XmlAttribute("Age")]
            public int iAge { get; set; }
        }

        /// <summary>
        /// Shadows System.TimeSpan for the whole outer class. The stay runs from Start to End, both
        /// parsed as xs:dateTime, and nothing checks that End is later than Start.
        /// </summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("TimeSpan")]
        public class TimeSpan
        {
            [XmlAttribute("Start")]
            public DateTime DateTime_Start { get; set; }
            [XmlAttribute("End")]
            public DateTime DateTime_End { get; set; }
        }

        /// <summary>
        /// Guarantee, GuaranteesAccepted and GuaranteeAccepted each wrap exactly one child, forming
        /// a chain that ends at PaymentCard.
        /// </summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Guarantee")]
        public class Guarantee
        {
            [XmlElement("GuaranteesAccepted")]
            public GuaranteesAccepted GuaranteesAccepted
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("GuaranteesAccepted")]
        public class GuaranteesAccepted
        {
            /// <summary>
            /// A single GuaranteeAccepted object, not a list.
            /// </summary>
            [XmlElement("GuaranteeAccepted")]
            public GuaranteeAccepted GuaranteeAccepted
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("GuaranteeAccepted")]
        public class GuaranteeAccepted
        {
            /// <summary>
            /// Stays null when the guarantee contains no PaymentCard element.
            /// </summary>
            [XmlElement("PaymentCard")]
            public PaymentCard PaymentCard
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Every card attribute, including ExpireDate and EffectiveDate, is a string. The text is
        /// kept exactly as received and is never parsed as a date or a number.
        /// </summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("PaymentCard")]
        public class PaymentCard
        {
            [XmlAttribute("CardType")]
            public string sCardType { get; set; }
            [XmlAttribute("CardCode")]
            public string sCardCode { get; set; }
            [XmlAttribute("CardNumber")]
            public string sCardNumber { get; set; }
            [XmlAttribute("ExpireDate")]
            public string sExpireDate { get; set; }
            [XmlAttribute("EffectiveDate")]
            public string sEffectiveDate { get; set; }
            [XmlAttribute("SeriesCode")]
            public string sSeriesCode { get; set; }
            /// <summary>
            /// Mapped from the text of a child element, not from an attribute.
            /// </summary>
            [XmlElement("CardHolderName")]
            public string CardHolderName
            {
                get;
                set;
            }
            /// <summary>
            /// One billing address for the card. It is null when absent.
            /// </summary>
            [XmlElement("Address")]
            public Address Address
            {
                get;
                set;
            }
        }

        /// <summary>
        /// FormattedInd is a boolean attribute. The remaining fields are child elements.
        /// </summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Address")]
        public class Address
        {
            [XmlAttribute("FormattedInd")]
            public bool bFormattedInd { get; set; }
            /// <summary>
            /// A single string, so this maps one AddressLine element rather than a list.
            /// </summary>
            [XmlElement("AddressLine")]
            public string sAddressLine { get; set; }
            [XmlElement("CityName")]
            public string sCityName { get; set; }
            [XmlElement("PostalCode")]
            public string sPostalCode { get; set; }
            [XmlElement("StateProv")]
            public StateProv StateProv
            {
                get;
                set;
            }
            [XmlElement("CountryName")]
            public CountryName CountryName
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("StateProv")]
        public class StateProv
        {
            /// <summary>
            /// Code kept as a string attribute on its own element.
            /// </summary>
            [XmlAttribute("StateCode")]
            public string sStateCode { get; set; }
        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("CountryName")]
        public class CountryName
        {
            /// <summary>
            /// The country is carried in the Code attribute as a string. The element text is not
            /// mapped.
            /// </summary>
            [XmlAttribute("Code")]
            public string sCode { get; set; }
        }

        /// <summary>
        /// AmountAfterTax and Taxes.dAmount are independent values. Nothing here checks them
        /// against each other or against the individual Tax entries.
        /// </summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Total")]
        public class Total
        {
            [XmlAttribute("AmountAfterTax")]
            public double dAmountAfterTax { get; set; }
            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }
            [XmlElement("Taxes")]
            public Taxes Taxes
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Taxes")]
        public class Taxes
        {
            [XmlAttribute("Amount")]
            public double dAmount { get; set; }
            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }
            /// <summary>
            /// Flat list with no wrapper: Tax elements sit directly inside Taxes, the same pattern
            /// as GuestCount.
            /// </summary>
            [XmlElement("Tax")]
            public List<Tax> List_Tax
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Tax")]
        public class Tax
        {
            /// <summary>
            /// Type is a string, while Code is an int that must parse. Amount is a double parsed
            /// with invariant rules.
            /// </summary>
            [XmlAttribute("Type")]
            public string sType { get; set; }
            [XmlAttribute("Code")]
            public int iCode { get; set; }
            [XmlAttribute("Amount")]
            public double dAmount { get; set; }
            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }
        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("BasicPropertyInfo")]
        public class BasicPropertyInfo
        {
            /// <summary>
            /// The hotel code is kept as a string attribute.
            /// </summary>
            [XmlAttribute("HotelCode")]
            public string sHotelCode { get; set; }
        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("ResGuestRPHs")]
        public class ResGuestRPHs
        {
            [XmlElement("ResGuestRPH")]
            public ResGuestRPH ResGuestRPH
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("ResGuestRPH")]
        public class ResGuestRPH
        {
            /// <summary>
            /// String reference, compared to ResGuest's integer attribute of the same role.
            /// </summary>
            [XmlAttribute("RPH")]
            public string sRPH { get; set; }
        }


        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("SpecialRequest")]
        public class SpecialRequest
        {
            /// <summary>
            /// Both attributes are strings; the request text itself is held in the Text child.
            /// </summary>
            [XmlAttribute("Language")]
            public string sLanguage { get; set; }
            [XmlAttribute("RequestCode")]
            public string sRequestCode { get; set; }
            [XmlElement("Text")]
            public Text Text
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Text")]
        public class Text
        {
            /// <summary>
            /// Text combines attributes with element content. Formatted is a boolean and Language
            /// is a string.
            /// </summary>
            [XmlAttribute("Formatted")]
            public bool bFormatted { get; set; }
            [XmlAttribute("Language")]
            public string sLanguage { get; set; }
            /// <summary>
            /// XmlText binds the element's character content. For example, &lt;Text
            /// Formatted="false"&gt;late arrival&lt;/Text&gt; sets sText to that string. A null
            /// value writes no content.
            /// </summary>
            [XmlText()]
            public string sText { get; set; }
        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("ResGuest")]
        public class ResGuest
        {
            /// <summary>
            /// Integer parse: an absent attribute reads as 0, and non-numeric text fails
            /// deserialization.
            /// </summary>
            [XmlAttribute("ResGuestRPH")]
            public int iResGuestRPH { get; set; }
            [XmlAttribute("AgeQualifyingCode")]
            public int iAgeQualifyingCode { get; set; }
            /// <summary>
            /// Profiles, ProfileInfo and Profile form a chain of single objects that ends at
            /// Customer.
            /// </summary>
            [XmlElement("Profiles")]
            public Profiles Profiles
            {
                get;
                set;
            }

        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Profiles")]
        public class Profiles
        {
            [XmlElement("ProfileInfo")]
            public ProfileInfo ProfileInfo
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("ProfileInfo")]
        public class ProfileInfo
        {
            [XmlElement("Profile")]
            public Profile Profile
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Profile")]
        public class Profile
        {
            /// <summary>
            /// Integer attribute with the usual rules: 0 when absent.
            /// </summary>
            [XmlAttribute("ProfileType")]
            public int iProfileType { get; set; }
            [XmlElement("Customer")]
            public Customer Customer
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Customer")]
        public class Customer
        {
            /// <summary>
            /// PersonName, Telephone and Email are single optional children. Each is null when
            /// absent.
            /// </summary>
            [XmlElement("PersonName")]
            public PersonName PersonName
            {
                get;
                set;
            }
            [XmlElement("Telephone")]
            public Telephone Telephone
            {
                get;
                set;
            }
            /// <summary>
            /// Email is the text of an element, not an attribute.
            /// </summary>
            [XmlElement("Email")]
            public string Email
            {
                get;
                set;
            }

        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("PersonName")]
        public class PersonName
        {
            /// <summary>
            /// Each name part is a child element. A null MiddleName is left out on write.
            /// </summary>
            [XmlElement("GivenName")]
            public string sGivenName { get; set; }
            [XmlElement("MiddleName")]
            public string sMiddleName { get; set; }
            [XmlElement("Surname")]
            public string sSurname { get; set; }
        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Telephone")]
        public class Telephone
        {
            /// <summary>
            /// Phone parts are strings, so leading zeros in access, area or number codes are kept.
            /// Numeric types would drop them.
            /// </summary>
            [XmlAttribute("CountryAccessCode")]
            public string sCountryAccessCode { get; set; }
            [XmlAttribute("AreaCityCode")]
            public string sAreaCityCode { get; set; }
            [XmlAttribute("PhoneNumber")]
            public string sPhoneNumber { get; set; }
            [XmlAttribute("Extension")]
            public string sExtension { get; set; }
        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("ResGlobalInfo")]
        public class ResGlobalInfo
        {
            /// <summary>
            /// Two wrapped lists: Membership items inside Memberships, and HotelReservationID items
            /// inside HotelReservationIDs.
            /// </summary>
            [XmlArray("Memberships")]
            [XmlArrayItem(typeof(Membership), ElementName = "Membership")]
            public List<Membership> List_Membership
            {
                get;
                set;
            }
            [XmlArray("HotelReservationIDs")]
            [XmlArrayItem(typeof(HotelReservationID), ElementName = "HotelReservationID")]
            public List<HotelReservationID> List_HotelReservationID
            {
                get;
                set;
            }            
        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Membership")]
        public class Membership
        {
            [XmlAttribute("ProgramCode")]
            public string sProgramCode { get; set; }
            [XmlAttribute("AccountID")]
            public string sAccountID { get; set; }
            [XmlAttribute("TravelSector")]
            public string sTravelSector { get; set; }
        }

        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("HotelReservationID")]
        public class HotelReservationID
        {
            /// <summary>
            /// All four identifiers are strings, including ResID_Date, so no date parsing happens
            /// and unusual formats are kept as received.
            /// </summary>
            [XmlAttribute("ResID_Type")]
            public string sResID_Type { get; set; }
            [XmlAttribute("ResID_Value")]
            public string sResID_Value { get; set; }
            [XmlAttribute("ResID_Source")]
            public string sResID_Source { get; set; }
            [XmlAttribute("ResID_Date")]
            public string sResID_Date { get; set; }
        }

        #endregion
    }
}
