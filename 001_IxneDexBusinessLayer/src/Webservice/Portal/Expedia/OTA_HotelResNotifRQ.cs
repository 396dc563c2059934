/*
 * Maps a SOAP message carrying an OTA hotel reservation notification onto nested classes that
 * XmlSerializer can read and write. SoapEnvelope is the root: its Header holds an Interface block
 * in a separate header namespace with payload routing, authentication and hotel reference
 * attributes, and its Body holds Reservierungen, the OTA_HotelResNotifRQ payload in the OpenTravel
 * namespace. Under the payload, one HotelReservation branches into a RoomStay (rates, guest
 * counts, stay dates, guarantee, totals, special requests), a list of ResGuest profiles, and
 * ResGlobalInfo with memberships and reservation IDs. The classes hold no logic or shared state;
 * the XML attribute on each property alone decides whether it maps to an XML attribute, a child
 * element, a wrapped list, a flat repeated list or element text.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Portal.Expedia
{
    /// <summary>
    /// Serves only as a container and has no members of its own, so callers name the types as
    /// OTA_HotelResNotifRQ.SoapEnvelope and so on. Inside this class the simple name TimeSpan
    /// resolves to the nested class declared further down, so code here that needs the framework
    /// type must write System.TimeSpan.
    /// </summary>
    public class OTA_HotelResNotifRQ
    {
        #region SoapEnvelope
        /// <summary>
        /// Root type to pass to XmlSerializer when reading a whole message. The document's root
        /// must be an Envelope element in the SOAP 1.1 envelope namespace, or Deserialize throws
        /// InvalidOperationException. [Serializable] only matters to runtime serialization;
        /// XmlSerializer ignores it and works from the Xml attributes.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
        [XmlRoot("Envelope", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", IsNullable = false)]
        public class SoapEnvelope
        {
            /// <summary>
            /// Header and Body carry no Namespace of their own, so they are matched in the envelope
            /// namespace taken from XmlType. A message without a Header leaves this property null.
            /// </summary>
            [XmlElement("Header")]
            public SoapHeader SoapHeader { get; set; }

            [XmlElement("Body")]
            public SoapBody SoapBody { get; set; }
        }

        /// <summary>
        /// Has no XmlRoot, so it is only meant to be reached as the Header child of SoapEnvelope.
        /// </summary>
        [XmlType(AnonymousType = true, Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
        public class SoapHeader
        {
            /// <summary>
            /// The explicit Namespace switches to the header namespace here. Without it the
            /// serializer would look for Interface in the envelope namespace, skip the real element
            /// as unknown and leave this property null without an error.
            /// </summary>
            [XmlElement("Interface", Namespace = "http://www.newtrade.com/expedia/R14/header")]
            public Interface Interface { get; set; }

        }

        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.newtrade.com/expedia/R14/header")]
        [XmlRoot("Interface", Namespace = "http://www.newtrade.com/expedia/R14/header", IsNullable = false)]
        public class Interface
        {
            [XmlAttribute("Name")]
            public string sName { get; set; }

            [XmlAttribute("Version")]
            public string sVersion { get; set; }

            [XmlElement("PayloadInfo")]
            public PayloadInfo PayloadInfo { get; set; }
        }

        /// <summary>
        /// Routing metadata for the payload. ExpirationDateTime is a string, not a DateTime, so its
        /// format is never checked: an unparseable value passes through deserialization unchanged,
        /// unlike the DateTime attributes in the payload part.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.newtrade.com/expedia/R14/header")]
        [XmlRoot("PayloadInfo")]
        public class PayloadInfo
        {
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

            [XmlElement("CommDescriptor")]
            public CommDescriptor CommDescriptor { get; set; }

            [XmlElement("PayloadDescriptor")]
            public PayloadDescriptor PayloadDescriptor { get; set; }
        }

        /// <summary>
        /// RetryIndicator is read as a string, so any text is accepted and nothing maps it to a
        /// bool.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.newtrade.com/expedia/R14/header")]
        [XmlRoot("CommDescriptor")]
        public class CommDescriptor
        {
            [XmlAttribute("SourceId")]
            public string sSourceId { get; set; }

            [XmlAttribute("DestinationId")]
            public string sDestinationId { get; set; }

            [XmlAttribute("RetryIndicator")]
            public string sRetryIndicator { get; set; }

            /// <summary>
            /// Missing Authentication leaves this null, so code that reads the credentials has to
            /// check it first.
            /// </summary>
            [XmlElement("Authentication")]
            public Authentication Authentication { get; set; }
        }

        /// <summary>
        /// Username and Password are plain string attributes; they are held as given and written
        /// back the same way when the envelope is serialized.
        /// </summary>
        [Serializable()]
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
        /// Describes the payload by Name and Version and carries the hotel reference below it.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.newtrade.com/expedia/R14/header")]
        [XmlRoot("PayloadDescriptor")]
        public class PayloadDescriptor
        {
            [XmlAttribute("Name")]
            public string sName { get; set; }

            [XmlAttribute("Version")]
            public string sVersion { get; set; }

            [XmlElement("PayloadReference")]
            public PayloadReference PayloadReference { get; set; }
        }

        /// <summary>
        /// Both hotel identifiers are strings, so leading zeros or non-numeric codes survive as
        /// given.
        /// </summary>
        [Serializable()]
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
        /// Like SoapEnvelope, its XmlRoot only applies when SoapBody itself is the type handed to
        /// XmlSerializer; inside an envelope the Body element name on SoapEnvelope governs.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
        [XmlRoot("Body", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", IsNullable = false)]
        public class SoapBody
        {
            /// <summary>
            /// The element name OTA_HotelResNotifRQ, not the class name Reservierungen, is what is
            /// matched. The OpenTravel namespace must be given here because it differs from the
            /// envelope namespace; a payload in any other namespace is skipped and this property
            /// stays null.
            /// </summary>
            [XmlElement("OTA_HotelResNotifRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
            public Reservierungen Reservierungen { get; set; }
        }

        #endregion


        #region Reservierungen

        /// <summary>
        /// The OTA payload itself. Its XmlRoot lets the payload be serialized or read on its own
        /// with OTA_HotelResNotifRQ as the root element; when reached through SoapBody that root
        /// setting is ignored. All child elements below inherit the OpenTravel namespace from
        /// XmlType.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("OTA_HotelResNotifRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class Reservierungen
        {
            [XmlAttribute("EchoToken")]
            public string sEchoToken { get; set; }

            /// <summary>
            /// Must parse as an xs:dateTime or Deserialize throws InvalidOperationException. A
            /// missing TimeStamp leaves DateTime.MinValue, and because DateTime is a value type
            /// with no Specified flag, the attribute is always written on serialization, even when
            /// it was never set.
            /// </summary>
            [XmlAttribute("TimeStamp")]
            public System.DateTime DateTime_TimeStamp { get; set; }

            [XmlAttribute("Target")]
            public string sTarget { get; set; }

            [XmlAttribute("Version")]
            public string sVersion { get; set; }

            [XmlAttribute("PrimaryLangID")]
            public string sPrimaryLangID { get; set; }

            /// <summary>
            /// Kept as a string; no set of allowed status values is enforced here.
            /// </summary>
            [XmlAttribute("ResStatus")]
            public string sResStatus { get; set; }

            [XmlElement("POS")]
            public POS POS { get; set; }

            [XmlElement("HotelReservations")]
            public HotelReservations HotelReservations { get; set; }
        }

        /// <summary>
        /// Holds a single Source, so only one point-of-sale entry is represented.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("POS")]
        public class POS
        {
            [XmlElement("Source")]
            public Source Source { get; set; }
        }

        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Source")]
        public class Source
        {
            [XmlElement("RequestorID")]
            public RequestorID RequestorID { get; set; }

            [XmlElement("BookingChannel")]
            public BookingChannel BookingChannel { get; set; }
        }

        /// <summary>
        /// Type is an int, so a non-numeric Type attribute makes deserialization throw, and a
        /// missing one reads as 0, the same as an explicit 0.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("RequestorID")]
        public class RequestorID
        {
            [XmlAttribute("Type")]
            public int iType { get; set; }

            [XmlAttribute("ID")]
            public string sID { get; set; }
        }

        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("BookingChannel")]
        public class BookingChannel
        {
            /// <summary>
            /// Primary follows xs:boolean, so only true, false, 1 or 0 are accepted; anything else
            /// throws during deserialization, and a missing attribute reads as false.
            /// </summary>
            [XmlAttribute("Type")]
            public int iType { get; set; }

            [XmlAttribute("Primary")]
            public bool bPrimary { get; set; }

            /// <summary>
            /// CompanyName is an element, not an attribute, so its text content becomes the string.
            /// </summary>
            [XmlElement("CompanyName")]
            public string sCompanyName { get; set; }
        }

        /// <summary>
        /// The property type holds one HotelReservation, so this model represents exactly one
        /// reservation per message.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("HotelReservations")]
        public class HotelReservations
        {
            [XmlElement("HotelReservation")]
            public HotelReservation HotelReservation { get; set; }
        }

        /// <summary>
        /// Root of a single booking. Nested elements that are absent in the XML come back as null,
        /// so a path such as RoomStays.RoomStay.Total needs a null check at every step.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("HotelReservation")]
        public class HotelReservation
        {
            [XmlAttribute("RoomStayReservation")]
            public bool bRoomStayReservation { get; set; }

            /// <summary>
            /// Same rules as the payload TimeStamp: invalid text throws, a missing value gives
            /// DateTime.MinValue.
            /// </summary>
            [XmlAttribute("CreateDateTime")]
            public System.DateTime DateTime_CreateDateTime { get; set; }

            [XmlAttribute("CreatorID")]
            public string sCreatorID { get; set; }

            [XmlElement("UniqueID")]
            public UniqueID UniqueID { get; set; }

            [XmlElement("RoomStays")]
            public RoomStays RoomStays { get; set; }

            /// <summary>
            /// XmlArray maps a ResGuests wrapper element with ResGuest children. Without the
            /// wrapper the list stays null; a wrapper with no children gives an empty list. On
            /// serialization a null list omits the wrapper, while an empty list writes an empty
            /// ResGuests element.
            /// </summary>
            [XmlArray("ResGuests")]
            [XmlArrayItem(typeof(ResGuest), ElementName = "ResGuest")]
            public List<ResGuest> List_ResGuest { get; set; }

            [XmlElement("ResGlobalInfo")]
            public ResGlobalInfo ResGlobalInfo { get; set; }
        }

        /// <summary>
        /// Type is parsed as an int, ID kept as a string.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("UniqueID")]
        public class UniqueID
        {
            [XmlAttribute("Type")]
            public int iType { get; set; }

            [XmlAttribute("ID")]
            public string sID { get; set; }
        }

        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("RoomStays")]
        public class RoomStays
        {
            /// <summary>
            /// Only one RoomStay can be held, so this model covers a reservation with a single room
            /// stay.
            /// </summary>
            [XmlElement("RoomStay")]
            public RoomStay RoomStay { get; set; }
        }

        /// <summary>
        /// Mixes three wrapped lists (RatePlans, RoomRates, SpecialRequests) with single child
        /// elements; each list follows the null-versus-empty rule described on
        /// HotelReservation.List_ResGuest.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("RoomStay")]
        public class RoomStay
        {
            [XmlElement("RoomTypes")]
            public RoomTypes RoomTypes { get; set; }

            [XmlArray("RatePlans")]
            [XmlArrayItem(typeof(RatePlan), ElementName = "RatePlan")]
            public List<RatePlan> List_RatePlan { get; set; }

            [XmlArray("RoomRates")]
            [XmlArrayItem(typeof(RoomRate), ElementName = "RoomRate")]
            public List<RoomRate> List_RoomRate { get; set; }

            [XmlElement("GuestCounts")]
            public GuestCounts GuestCounts { get; set; }

            /// <summary>
            /// The property type is the nested TimeSpan class with Start and End dates, not
            /// System.TimeSpan; C# allows the property to share its type's name.
            /// </summary>
            [XmlElement("TimeSpan")]
            public TimeSpan TimeSpan { get; set; }

            [XmlElement("Guarantee")]
            public Guarantee Guarantee { get; set; }

            [XmlElement("Total")]
            public Total Total { get; set; }

            [XmlElement("BasicPropertyInfo")]
            public BasicPropertyInfo BasicPropertyInfo { get; set; }

            /// <summary>
            /// Holds one ResGuestRPH, so a stay refers to at most one guest entry here.
            /// </summary>
            [XmlElement("ResGuestRPHs")]
            public ResGuestRPHs ResGuestRPHs { get; set; }

            [XmlArray("SpecialRequests")]
            [XmlArrayItem(typeof(SpecialRequest), ElementName = "SpecialRequest")]
            public List<SpecialRequest> List_SpecialRequest { get; set; }
        }

        /// <summary>
        /// Only one RoomType child is kept in the model.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("RoomTypes")]
        public class RoomTypes
        {
            [XmlElement("RoomType")]
            public RoomType RoomType { get; set; }
        }

        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("RoomType")]
        public class RoomType
        {
            [XmlAttribute("RoomTypeCode")]
            public string sRoomTypeCode { get; set; }

            /// <summary>
            /// IsRoom follows xs:boolean: true, false, 1 or 0, with a missing value read as false.
            /// </summary>
            [XmlAttribute("IsRoom")]
            public bool bIsRoom { get; set; }
        }

        /// <summary>
        /// EffectiveDate and ExpireDate must both parse as xs:dateTime; either one missing reads as
        /// DateTime.MinValue.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("RatePlan")]
        public class RatePlan
        {
            [XmlAttribute("RatePlanCode")]
            public string sRatePlanCode { get; set; }

            [XmlAttribute("EffectiveDate")]
            public System.DateTime DateTime_EffectiveDate { get; set; }

            [XmlAttribute("ExpireDate")]
            public System.DateTime DateTime_ExpireDate { get; set; }
        }

        /// <summary>
        /// RoomTypeCode and RatePlanCode repeat the codes of RoomType and RatePlan; these classes
        /// hold the values only, and nothing here checks that they match.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("RoomRate")]
        public class RoomRate
        {
            [XmlAttribute("RoomTypeCode")]
            public string sRoomTypeCode { get; set; }

            [XmlAttribute("RatePlanCode")]
            public string sRatePlanCode { get; set; }

            [XmlAttribute("EffectiveDate")]
            public System.DateTime DateTime_EffectiveDate { get; set; }

            [XmlAttribute("ExpireDate")]
            public System.DateTime DateTime_ExpireDate { get; set; }

            /// <summary>
            /// A missing NumberOfUnits reads as 0, the same as an explicit 0, and 0 is written back
            /// on serialization.
            /// </summary>
            [XmlAttribute("NumberOfUnits")]
            public int iNumberOfUnits { get; set; }

            [XmlAttribute("PromotionCode")]
            public string sPromotionCode { get; set; }

            /// <summary>
            /// Wrapped list: a Rates element holding Rate children.
            /// </summary>
            [XmlArray("Rates")]
            [XmlArrayItem(typeof(Rate), ElementName = "Rate")]
            public List<Rate> List_Rate { get; set; }
        }

        /// <summary>
        /// One priced period; RateTimeUnit is free text and UnitMultiplier an int that reads as 0
        /// when missing.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Rate")]
        public class Rate
        {
            [XmlAttribute("EffectiveDate")]
            public System.DateTime DateTime_EffectiveDate { get; set; }

            [XmlAttribute("ExpireDate")]
            public System.DateTime DateTime_ExpireDate { get; set; }

            [XmlAttribute("RateTimeUnit")]
            public string sRateTimeUnit { get; set; }

            [XmlAttribute("UnitMultiplier")]
            public int iUnitMultiplier { get; set; }

            [XmlElement("Base")]
            public Base Base { get; set; }

            /// <summary>
            /// Wrapped list: an AdditionalGuestAmounts element holding AdditionalGuestAmount
            /// children.
            /// </summary>
            [XmlArray("AdditionalGuestAmounts")]
            [XmlArrayItem(typeof(AdditionalGuestAmount), ElementName = "AdditionalGuestAmount")]
            public List<AdditionalGuestAmount> List_AdditionalGuestAmount { get; set; }

            [XmlElement("Fees")]
            public Fees Fees { get; set; }
        }

        /// <summary>
        /// AmountBeforeTax is parsed as xs:double, independent of the machine's culture: "120.50"
        /// reads as 120.5 everywhere, while "120,50" makes deserialization throw. A missing amount
        /// reads as 0.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Base")]
        public class Base
        {
            [XmlAttribute("AmountBeforeTax")]
            public double dAmountBeforeTax { get; set; }

            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }
        }

        /// <summary>
        /// AgeQualifyingCode is an int, so a non-numeric code throws and a missing one reads as 0.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("AdditionalGuestAmount")]
        public class AdditionalGuestAmount
        {
            [XmlAttribute("AgeQualifyingCode")]
            public int iAgeQualifyingCode { get; set; }

            [XmlElement("Amount")]
            public Amount Amount { get; set; }
        }

        /// <summary>
        /// Same shape and parsing rules as Base, but used as the Amount child of an additional
        /// guest charge.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Amount")]
        public class Amount
        {
            [XmlAttribute("AmountBeforeTax")]
            public double dAmountBeforeTax { get; set; }

            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }
        }

        /// <summary>
        /// Holds a single Fee, so only one fee per rate is represented.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Fees")]
        public class Fees
        {
            [XmlElement("Fee")]
            public Fee Fee { get; set; }
        }

        /// <summary>
        /// Code is parsed as an int and Amount as a culture-independent double; Type stays free
        /// text. TaxInclusive reads as false when missing.
        /// </summary>
        [Serializable()]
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

            [XmlAttribute("Amount")]
            public double dAmount { get; set; }

            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }
        }

        /// <summary>
        /// Unlike the XmlArray lists, XmlElement on a List flattens the collection: GuestCount
        /// elements repeat directly inside GuestCounts with no extra wrapper, so two GuestCount
        /// children give two list entries.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("GuestCounts")]
        public class GuestCounts
        {
            [XmlAttribute("IsPerRoom")]
            public bool bIsPerRoom { get; set; }

            [XmlElement("GuestCount")]
            public List<GuestCount> List_GuestCount { get; set; }
        }

        /// <summary>
        /// Count and Age read as 0 when missing, with no way to tell that apart from an explicit 0;
        /// on serialization Age is always written, even when it is 0.
        /// </summary>
        [Serializable()]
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
        /// Stay dates as Start and End. This name hides System.TimeSpan throughout the enclosing
        /// class.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("TimeSpan")]
        public class TimeSpan
        {
            [XmlAttribute("Start")]
            public System.DateTime DateTime_Start { get; set; }

            [XmlAttribute("End")]
            public System.DateTime DateTime_End { get; set; }
        }

        /// <summary>
        /// The card sits four levels down: Guarantee, GuaranteesAccepted, GuaranteeAccepted,
        /// PaymentCard. Each level holds one child and is null when its element is absent.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Guarantee")]
        public class Guarantee
        {
            [XmlElement("GuaranteesAccepted")]
            public GuaranteesAccepted GuaranteesAccepted { get; set; }
        }

        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("GuaranteesAccepted")]
        public class GuaranteesAccepted
        {
            [XmlElement("GuaranteeAccepted")]
            public GuaranteeAccepted GuaranteeAccepted { get; set; }
        }

        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("GuaranteeAccepted")]
        public class GuaranteeAccepted
        {
            [XmlElement("PaymentCard")]
            public PaymentCard PaymentCard { get; set; }
        }

        /// <summary>
        /// All card attributes, including ExpireDate and EffectiveDate, are strings, so the
        /// serializer applies no format checks. CardHolderName is read from a child element rather
        /// than an attribute.
        /// </summary>
        [Serializable()]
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

            [XmlElement("CardHolderName")]
            public string CardHolderName { get; set; }

            [XmlElement("Address")]
            public Address Address { get; set; }
        }

        /// <summary>
        /// Holds one AddressLine string. FormattedInd follows xs:boolean and reads as false when
        /// missing.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Address")]
        public class Address
        {
            [XmlAttribute("FormattedInd")]
            public bool bFormattedInd { get; set; }

            [XmlElement("AddressLine")]
            public string sAddressLine { get; set; }

            [XmlElement("CityName")]
            public string sCityName { get; set; }

            [XmlElement("PostalCode")]
            public string sPostalCode { get; set; }

            [XmlElement("StateProv")]
            public StateProv StateProv { get; set; }

            [XmlElement("CountryName")]
            public CountryName CountryName { get; set; }
        }

        /// <summary>
        /// Only the StateCode attribute is mapped; with no XmlText member, any text inside
        /// StateProv is not captured.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("StateProv")]
        public class StateProv
        {
            [XmlAttribute("StateCode")]
            public string sStateCode { get; set; }
        }

        /// <summary>
        /// Like StateProv, only the Code attribute is mapped and the element's text is not kept.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("CountryName")]
        public class CountryName
        {
            [XmlAttribute("Code")]
            public string sCode { get; set; }
        }

        /// <summary>
        /// AmountAfterTax is a culture-independent xs:double, 0 when missing, with Taxes as its
        /// breakdown.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Total")]
        public class Total
        {
            [XmlAttribute("AmountAfterTax")]
            public double dAmountAfterTax { get; set; }

            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }

            [XmlElement("Taxes")]
            public Taxes Taxes { get; set; }
        }

        /// <summary>
        /// Tax elements repeat directly inside Taxes, flattened by XmlElement on the List, as in
        /// GuestCounts.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Taxes")]
        public class Taxes
        {
            [XmlAttribute("Amount")]
            public double dAmount { get; set; }

            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }

            [XmlElement("Tax")]
            public List<Tax> List_Tax { get; set; }
        }

        /// <summary>
        /// Code must be numeric or deserialization throws; Amount follows the same double rules as
        /// Base.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Tax")]
        public class Tax
        {
            [XmlAttribute("Type")]
            public string sType { get; set; }

            [XmlAttribute("Code")]
            public int iCode { get; set; }

            [XmlAttribute("Amount")]
            public double dAmount { get; set; }

            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }
        }

        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("BasicPropertyInfo")]
        public class BasicPropertyInfo
        {
            [XmlAttribute("HotelCode")]
            public string sHotelCode { get; set; }
        }

        /// <summary>
        /// Holds a single ResGuestRPH reference.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("ResGuestRPHs")]
        public class ResGuestRPHs
        {
            [XmlElement("ResGuestRPH")]
            public ResGuestRPH ResGuestRPH { get; set; }
        }

        /// <summary>
        /// RPH is a string here, while ResGuest.iResGuestRPH is an int, so matching a stay to its
        /// guest needs a conversion between the two.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("ResGuestRPH")]
        public class ResGuestRPH
        {
            [XmlAttribute("RPH")]
            public string sRPH { get; set; }
        }

        /// <summary>
        /// RequestCode and Language are strings; the request text itself comes from the nested Text
        /// element.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("SpecialRequest")]
        public class SpecialRequest
        {
            [XmlAttribute("Language")]
            public string sLanguage { get; set; }

            [XmlAttribute("RequestCode")]
            public string sRequestCode { get; set; }

            [XmlElement("Text")]
            public Text Text { get; set; }
        }

        /// <summary>
        /// XmlText maps the element's character content next to its attributes: &lt;Text
        /// Formatted="false" Language="en"&gt;late arrival&lt;/Text&gt; gives bFormatted false,
        /// sLanguage "en" and sText "late arrival".
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Text")]
        public class Text
        {
            [XmlAttribute("Formatted")]
            public bool bFormatted { get; set; }

            [XmlAttribute("Language")]
            public string sLanguage { get; set; }

            [XmlText]
            public string sText { get; set; }
        }

        /// <summary>
        /// ResGuestRPH is parsed as an int, so a non-numeric value throws; this is the number that
        /// ResGuestRPH.sRPH refers to as text.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("ResGuest")]
        public class ResGuest
        {
            [XmlAttribute("ResGuestRPH")]
            public int iResGuestRPH { get; set; }

            [XmlAttribute("AgeQualifyingCode")]
            public int iAgeQualifyingCode { get; set; }

            /// <summary>
            /// Profiles, ProfileInfo and Profile each hold one child, so one customer profile per
            /// guest.
            /// </summary>
            [XmlElement("Profiles")]
            public Profiles Profiles { get; set; }
        }

        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Profiles")]
        public class Profiles
        {
            [XmlElement("ProfileInfo")]
            public ProfileInfo ProfileInfo { get; set; }
        }

        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("ProfileInfo")]
        public class ProfileInfo
        {
            [XmlElement("Profile")]
            public Profile Profile { get; set; }
        }

        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Profile")]
        public class Profile
        {
            /// <summary>
            /// ProfileType is an int and reads as 0 when missing.
            /// </summary>
            [XmlAttribute("ProfileType")]
            public int iProfileType { get; set; }

            [XmlElement("Customer")]
            public Customer Customer { get; set; }
        }

        /// <summary>
        /// Email is an element whose text becomes the string; Telephone holds one number.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Customer")]
        public class Customer
        {
            [XmlElement("PersonName")]
            public PersonName PersonName { get; set; }

            [XmlElement("Telephone")]
            public Telephone Telephone { get; set; }

            [XmlElement("Email")]
            public string Email { get; set; }
        }

        /// <summary>
        /// All three name parts are child elements; MiddleName stays null when absent.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("PersonName")]
        public class PersonName
        {
            [XmlElement("GivenName")]
            public string sGivenName { get; set; }

            [XmlElement("MiddleName")]
            public string sMiddleName { get; set; }

            [XmlElement("Surname")]
            public string sSurname { get; set; }
        }

        /// <summary>
        /// All phone parts are strings, so leading zeros are kept: "0049" stays "0049", where an
        /// int would read 49.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("Telephone")]
        public class Telephone
        {
            [XmlAttribute("CountryAccessCode")]
            public string sCountryAccessCode { get; set; }

            [XmlAttribute("AreaCityCode")]
            public string sAreaCityCode { get; set; }

            [XmlAttribute("PhoneNumber")]
            public string sPhoneNumber { get; set; }

            [XmlAttribute("Extension")]
            public string sExtension { get; set; }
        }

        /// <summary>
        /// Two wrapped lists, Memberships and HotelReservationIDs, each null when its wrapper is
        /// absent and empty when the wrapper has no children.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("ResGlobalInfo")]
        public class ResGlobalInfo
        {
            [XmlArray("Memberships")]
            [XmlArrayItem(typeof(Membership), ElementName = "Membership")]
            public List<Membership> List_Membership { get; set; }

            [XmlArray("HotelReservationIDs")]
            [XmlArrayItem(typeof(HotelReservationID), ElementName = "HotelReservationID")]
            public List<HotelReservationID> List_HotelReservationID { get; set; }
        }

        /// <summary>
        /// All three membership attributes are kept as strings without validation.
        /// </summary>
        [Serializable()]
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

        /// <summary>
        /// Attribute names contain underscores and are matched exactly. ResID_Date is a string, not
        /// a DateTime, so it stays in whatever form it was sent.
        /// </summary>
        [Serializable()]
        [XmlType(AnonymousType = true, Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlRoot("HotelReservationID")]
        public class HotelReservationID
        {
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
