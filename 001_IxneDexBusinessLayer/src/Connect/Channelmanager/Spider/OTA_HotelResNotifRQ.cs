/*
 * Maps a hotel reservation notification XML document onto a tree of nested classes, so that
 * XmlSerializer can read or write it. Reservierungen is the root and carries the
 * OTA_HotelResNotifRQ element name and namespace. Data runs down from Reservierungen to each
 * HotelReservation, then into POS, RoomStays, ResGuests and ResGlobalInfo, and from there to
 * rates, guests, profiles and guarantees. Every leaf value is kept as a raw string, so dates,
 * amounts, counts and flags arrive unparsed and any conversion is left to the caller. Total,
 * GuestCount, ProfileInfo, TimeSpan and BasicPropertyInfo are each reused in more than one branch,
 * so a change to one of them affects every element that uses it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Spider
{
    /// <summary>
    /// Serves only as an enclosing scope for the nested mapping types. It has no XML attributes of
    /// its own and is not mapped to any element; the document root is Reservierungen.
    /// </summary>
    public class OTA_HotelResNotifRQ
    {
        /// <summary>
        /// Does nothing, and the nested types are reached through the class name, so no instance is
        /// needed to use them.
        /// </summary>
        public OTA_HotelResNotifRQ() { }

        #region Klasse Reservierungen

        /// <summary>
        /// XmlSerializer matches the root element by both the name OTA_HotelResNotifRQ and the
        /// given namespace. A document whose root uses another namespace, or none, is rejected with
        /// an InvalidOperationException instead of being read as empty.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "OTA_HotelResNotifRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class Reservierungen
        {
            /// <summary>
            /// Creating the list here means a document without a HotelReservations element still
            /// yields an empty list rather than null. On writing, an empty list produces an empty
            /// HotelReservations wrapper. No other list in this file is created up front, so the
            /// other lists stay null when their wrapper is missing.
            /// </summary>
            public Reservierungen()
            {
                List_HotelReservation = new List<HotelReservation>();
            }

            /// <summary>
            /// An absent Success attribute leaves null, and any text that is present is passed
            /// through unchecked.
            /// </summary>
            [XmlAttribute(AttributeName = "Success")]
            public string sSuccess { get; set; }


            /// <summary>
            /// Expects a HotelReservations wrapper around repeated HotelReservation children. A
            /// HotelReservation placed directly under the root, without the wrapper, is not
            /// collected, because unknown elements are skipped by default.
            /// </summary>
            [System.Xml.Serialization.XmlArray("HotelReservations")]
            [System.Xml.Serialization.XmlArrayItem(typeof(HotelReservation), ElementName = "HotelReservation")]
            public List<HotelReservation> List_HotelReservation { get; set; }
        }

        #endregion

        #region Klasse HotelReservation

        /// <summary>
        /// Represents one reservation. The [Serializable] attribute has no effect on XmlSerializer,
        /// which needs public types, public read-write properties and a public parameterless
        /// constructor; every class here gets that constructor implicitly.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "HotelReservation")]
        public class HotelReservation
        {
            [XmlAttribute(AttributeName = "ResStatus")]
            public string sResStatus { get; set; }

            [XmlAttribute(AttributeName = "ForcedSellIndicator")]
            public string sForcedSellIndicator { get; set; }

            [XmlAttribute(AttributeName = "OriginalDeliveryMethodCode")]
            public string sOriginalDeliveryMethodCode { get; set; }

            [XmlAttribute(AttributeName = "RoomStayReservation")]
            public string sRoomStayReservation { get; set; }

            [XmlAttribute(AttributeName = "WalkInIndicator")]
            public string sWalkInIndicator { get; set; }

            /// <summary>
            /// CreateDateTime and LastModifyDateTime are kept as text here, so comparing them as
            /// strings only orders correctly when both use the same format.
            /// </summary>
            [XmlAttribute(AttributeName = "CreateDateTime")]
            public string sCreateDateTime { get; set; }

            [XmlAttribute(AttributeName = "LastModifyDateTime")]
            public string sLastModifyDateTime { get; set; }



            /// <summary>
            /// Reached as POS, then Source, then RequestorID or BookingChannel. Any level is null
            /// when its element is missing, so each step needs a null check.
            /// </summary>
            [XmlElement(ElementName = "POS")]
            public POS POS { get; set; }


            /// <summary>
            /// This list and List_ResGuest are not created in a constructor. Without a RoomStays or
            /// ResGuests wrapper they stay null, while an empty wrapper yields an empty list.
            /// </summary>
            [System.Xml.Serialization.XmlArray("RoomStays")]
            [System.Xml.Serialization.XmlArrayItem(typeof(RoomStay), ElementName = "RoomStay")]
            public List<RoomStay> List_RoomStay { get; set; }


            [System.Xml.Serialization.XmlArray("ResGuests")]
            [System.Xml.Serialization.XmlArrayItem(typeof(ResGuest), ElementName = "ResGuest")]
            public List<ResGuest> List_ResGuest { get; set; }


            /// <summary>
            /// A single element that holds reservation-wide data. It repeats GuestCounts, TimeSpan,
            /// Total, Profiles and BasicPropertyInfo, which RoomStay and ResGuest also carry, and
            /// nothing here reconciles the two copies.
            /// </summary>
            [XmlElement(ElementName = "ResGlobalInfo")]
            public ResGlobalInfo ResGlobalInfo { get; set; }

        }

        #endregion


        #region Klasse POS

        /// <summary>
        /// An XmlRoot name on a nested type matters only when that type is serialized on its own.
        /// As a member, the element name comes from the XmlElement or XmlArrayItem on the owning
        /// property.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "POS")]
        public class POS
        {
            [XmlElement(ElementName = "Source")]
            public Source Source { get; set; }
        }

        #endregion


        #region Klasse Source

        [Serializable]
        [XmlRoot(ElementName = "Source")]
        public class Source
        {
            [XmlElement(ElementName = "RequestorID")]
            public RequestorID RequestorID { get; set; }

            [XmlElement(ElementName = "BookingChannel")]
            public BookingChannel BookingChannel { get; set; }
        }

        #endregion


        #region Klasse RequestorID

        [Serializable]
        [XmlRoot(ElementName = "RequestorID")]
        public class RequestorID
        {
            [XmlAttribute(AttributeName = "ID")]
            public string sID { get; set; }

            [XmlAttribute(AttributeName = "Type")]
            public string sType { get; set; }
        }

        #endregion


        #region Klasse BookingChannel

        /// <summary>
        /// CompanyName is a child element, while Type is an attribute on BookingChannel itself.
        /// Swapping XmlElement and XmlAttribute would leave existing documents reading as null.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "BookingChannel")]
        public class BookingChannel
        {
            [XmlElement(ElementName = "CompanyName")]
            public string sCompanyName { get; set; }

            [XmlAttribute(AttributeName = "Type")]
            public string sType { get; set; }
        }

        #endregion


        #region Klasse RoomStay

        /// <summary>
        /// Represents one booked room within a reservation, with its own room types, rate plans,
        /// rates per period, guest counts, stay period, penalties, total and property info.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "RoomStay")]
        public class RoomStay
        {
            /// <summary>
            /// IndexNumber stays a string. Sorting RoomStays by it needs a numeric parse, because
            /// in string order "10" comes before "2".
            /// </summary>
            [XmlAttribute(AttributeName = "IndexNumber")]
            public string sIndexNumber { get; set; }

            [XmlAttribute(AttributeName = "RoomStayStatus")]
            public string sRoomStayStatus { get; set; }



            [System.Xml.Serialization.XmlArray("RoomTypes")]
            [System.Xml.Serialization.XmlArrayItem(typeof(RoomType), ElementName = "RoomType")]
            public List<RoomType> List_RoomType { get; set; }


            [System.Xml.Serialization.XmlArray("RatePlans")]
            [System.Xml.Serialization.XmlArrayItem(typeof(RatePlan), ElementName = "RatePlan")]
            public List<RatePlan> List_RatePlan { get; set; }


            [System.Xml.Serialization.XmlArray("RoomRates")]
            [System.Xml.Serialization.XmlArrayItem(typeof(RoomRate), ElementName = "RoomRate")]
            public List<RoomRate> List_RoomRate { get; set; }


            [System.Xml.Serialization.XmlArray("GuestCounts")]
            [System.Xml.Serialization.XmlArrayItem(typeof(GuestCount), ElementName = "GuestCount")]
            public List<GuestCount> List_GuestCount { get; set; }


            /// <summary>
            /// This is the nested TimeSpan class below, not System.TimeSpan. Inside
            /// OTA_HotelResNotifRQ the nested name hides the one brought in by using System.
            /// </summary>
            [XmlElement(ElementName = "TimeSpan")]
            public TimeSpan TimeSpan { get; set; }


            [System.Xml.Serialization.XmlArray("CancelPenalties")]
            [System.Xml.Serialization.XmlArrayItem(typeof(CancelPenalty), ElementName = "CancelPenalty")]
            public List<CancelPenalty> List_CancelPenalty { get; set; }


            [XmlElement(ElementName = "Total")]
            public Total Total { get; set; }


            /// <summary>
            /// The property name differs from the element name. Renaming the property leaves the
            /// XML unchanged, but changing ElementName breaks reading of existing documents.
            /// </summary>
            [XmlElement(ElementName = "BasicPropertyInfo")]
            public BasicPropertyInfo AllgemeineInfo { get; set; }

            /// <summary>
            /// Read as one string from the ResGuestRPHs element. Its only tie to
            /// ResGuest.sResGuestRPH is equal text compared by the caller, since no reference
            /// between the two exists here.
            /// </summary>
            [XmlElement(ElementName = "ResGuestRPHs")]
            public string sResGuestRPHs { get; set; }

        }

        #endregion


        #region Klasse RoomType

        /// <summary>
        /// RoomID and IsRoom are kept as text. Comparing sIsRoom with "true" is an exact string
        /// test, so "True" or "1" would not match.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "RoomType")]
        public class RoomType
        {
            [XmlAttribute(AttributeName = "RoomID")]
            public string sRoomID { get; set; }

            [XmlAttribute(AttributeName = "IsRoom")]
            public string sIsRoom { get; set; }

            [XmlElement(ElementName = "RoomDescription")]
            public RoomDescription RoomDescription { get; set; }

        }

        #endregion


        #region Klasse RoomDescription

        [Serializable]
        [XmlRoot(ElementName = "RoomDescription")]
        public class RoomDescription
        {
            [XmlAttribute(AttributeName = "Name")]
            public string sName { get; set; }
        }

        #endregion


        #region Klasse RatePlan

        [Serializable]
        [XmlRoot(ElementName = "RatePlan")]
        public class RatePlan
        {
            /// <summary>
            /// The only link between a RatePlan and a RoomRate in the same RoomStay is an equal
            /// RatePlanID string.
            /// </summary>
            [XmlAttribute(AttributeName = "RatePlanID")]
            public string sRatePlanID { get; set; }

            [XmlElement(ElementName = "MealsIncluded")]
            public MealsIncluded MealsIncluded { get; set; }
        }

        #endregion


        #region Klasse MealsIncluded

        [Serializable]
        [XmlRoot(ElementName = "MealsIncluded")]
        public class MealsIncluded
        {
            [XmlAttribute(AttributeName = "MealPlanIndicator")]
            public string sMealPlanIndicator { get; set; }

            [XmlAttribute(AttributeName = "MealPlanCodes")]
            public string sMealPlanCodes { get; set; }
        }

        #endregion


        #region Klasse RoomRate

        /// <summary>
        /// Covers the period from EffectiveDate to ExpireDate, both unparsed, and lists its amounts
        /// under a Rates wrapper.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "RoomRate")]
        public class RoomRate
        {
            [XmlAttribute(AttributeName = "EffectiveDate")]
            public string sEffectiveDate { get; set; }

            [XmlAttribute(AttributeName = "ExpireDate")]
            public string sExpireDate { get; set; }

            /// <summary>
            /// A value that matches no RatePlan in the same RoomStay is still kept, unchanged.
            /// </summary>
            [XmlAttribute(AttributeName = "RatePlanID")]
            public string sRatePlanID { get; set; }


            [System.Xml.Serialization.XmlArray("Rates")]
            [System.Xml.Serialization.XmlArrayItem(typeof(Rate), ElementName = "Rate")]
            public List<Rate> List_Rate { get; set; }

            [XmlElement(ElementName = "RoomRateDescription")]
            public RoomRateDescription RoomRateDescription { get; set; }
        }

        #endregion


        #region Klasse Rate

        /// <summary>
        /// Can carry both Total and Base; either one is null when its element is absent.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "Rate")]
        public class Rate
        {
            [XmlElement(ElementName = "Total")]
            public Total Total { get; set; }

            [XmlElement(ElementName = "Base")]
            public Base Base { get; set; }

        }

        #endregion


        #region Klasse Base

        /// <summary>
        /// Has the same four attributes as Total but is a separate type, so a change to one does
        /// not reach the other. AmountAfterTax="240.00" stays the string "240.00", and
        /// DecimalPlaces is not applied to it anywhere here.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "Base")]
        public class Base
        {
            [XmlAttribute(AttributeName = "AmountAfterTax")]
            public string sAmountAfterTax { get; set; }

            [XmlAttribute(AttributeName = "AmountBeforeTax")]
            public string sAmountBeforeTax { get; set; }

            [XmlAttribute(AttributeName = "DecimalPlaces")]
            public string sDecimalPlaces { get; set; }

            [XmlAttribute(AttributeName = "CurrencyCode")]
            public string sCurrencyCode { get; set; }
        }

        #endregion


        #region Klasse Total

        /// <summary>
        /// Shared by RoomStay, Rate and ResGlobalInfo, so an attribute added here appears in all
        /// three places.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "Total")]
        public class Total
        {
            [XmlAttribute(AttributeName = "AmountAfterTax")]
            public string sAmountAfterTax { get; set; }

            [XmlAttribute(AttributeName = "AmountBeforeTax")]
            public string sAmountBeforeTax { get; set; }

            [XmlAttribute(AttributeName = "DecimalPlaces")]
            public string sDecimalPlaces { get; set; }

            [XmlAttribute(AttributeName = "CurrencyCode")]
            public string sCurrencyCode { get; set; }
        }

        #endregion


        #region Klasse RoomRateDescription

        /// <summary>
        /// Text is a child element, not the content of RoomRateDescription, so text written
        /// directly inside RoomRateDescription is not captured.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "RoomRateDescription")]
        public class RoomRateDescription
        {
            [XmlElement(ElementName = "Text")]
            public string sText { get; set; }
        }

        #endregion


        #region Klasse GuestCount

        /// <summary>
        /// Used by both RoomStay and ResGlobalInfo. Count is text: entries of "2" and "1" give 3
        /// only after parsing, while joining them as strings gives "21".
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "GuestCount")]
        public class GuestCount
        {
            [XmlAttribute(AttributeName = "Count")]
            public string sCount { get; set; }

            [XmlAttribute(AttributeName = "AgeQualifyingCode")]
            public string sAgeQualifyingCode { get; set; }
        }

        #endregion


        #region Klasse TimeSpan

        /// <summary>
        /// Holds Start, End and Duration as separate strings. No arithmetic links them, so a
        /// Duration that disagrees with Start and End is kept as read.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "TimeSpan")]
        public class TimeSpan
        {
            [XmlAttribute(AttributeName = "Duration")]
            public string sDuration { get; set; }

            [XmlAttribute(AttributeName = "Start")]
            public string sStart { get; set; }

            [XmlAttribute(AttributeName = "End")]
            public string sEnd { get; set; }
        }

        #endregion


        #region Klasse CancelPenalty

        /// <summary>
        /// Each weekday attribute is an independent string, with the exact names Mon, Tue, Weds,
        /// Thur, Fri, Sat and Sun. An attribute spelled differently in a document, such as Wed or
        /// Thu, is ignored and leaves null.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "CancelPenalty")]
        public class CancelPenalty
        {
            [XmlAttribute(AttributeName = "PolicyCode")]
            public string sPolicyCode { get; set; }

            [XmlAttribute(AttributeName = "Fri")]
            public string sFri { get; set; }

            [XmlAttribute(AttributeName = "Mon")]
            public string sMon { get; set; }

            [XmlAttribute(AttributeName = "Sat")]
            public string sSat { get; set; }

            [XmlAttribute(AttributeName = "Sun")]
            public string sSun { get; set; }

            [XmlAttribute(AttributeName = "Thur")]
            public string sThur { get; set; }

            [XmlAttribute(AttributeName = "Tue")]
            public string sTue { get; set; }

            [XmlAttribute(AttributeName = "Weds")]
            public string sWeds { get; set; }

            [XmlElement(ElementName = "AmountPercent")]
            public AmountPercent AmountPercent { get; set; }

            [XmlElement(ElementName = "PenaltyDescription")]
            public PenaltyDescription PenaltyDescription { get; set; }

        }

        #endregion


        #region Klasse AmountPercent

        /// <summary>
        /// Amount and FeesInclusive are unparsed strings, and nothing here interprets either of
        /// them.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "AmountPercent")]
        public class AmountPercent
        {
            [XmlAttribute(AttributeName = "FeesInclusive")]
            public string sFeesInclusive { get; set; }

            [XmlAttribute(AttributeName = "Amount")]
            public string sAmount { get; set; }
        }

        #endregion


        #region Klasse PenaltyDescription

        [Serializable]
        [XmlRoot(ElementName = "PenaltyDescription")]
        public class PenaltyDescription
        {
            [XmlAttribute(AttributeName = "Name")]
            public string sName { get; set; }
        }

        #endregion


        #region Klasse BasicPropertyInfo

        /// <summary>
        /// Shared by RoomStay, through AllgemeineInfo, and by ResGlobalInfo, which can therefore
        /// name different hotel codes without any check here.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "BasicPropertyInfo")]
        public class BasicPropertyInfo
        {
            [XmlAttribute(AttributeName = "HotelCode")]
            public string sHotelCode { get; set; }

            [XmlAttribute(AttributeName = "HotelName")]
            public string sHotelName { get; set; }

            [XmlAttribute(AttributeName = "CurrencyCode")]
            public string sCurrencyCode { get; set; }
        }

        #endregion


        #region Klasse ResGuest

        /// <summary>
        /// A guest entry keyed by ResGuestRPH, with its profiles under a Profiles wrapper.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "ResGuest")]
        public class ResGuest
        {
            [XmlAttribute(AttributeName = "ResGuestRPH")]
            public string sResGuestRPH { get; set; }


            [System.Xml.Serialization.XmlArray("Profiles")]
            [System.Xml.Serialization.XmlArrayItem(typeof(ProfileInfo), ElementName = "ProfileInfo")]
            public List<ProfileInfo> List_ProfileInfo { get; set; }
        }

        #endregion


        #region Klasse ProfileInfo

        /// <summary>
        /// Used under both ResGuest and ResGlobalInfo. Each entry holds an optional UniqueID and an
        /// optional Profile, and either can be null independently.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "ProfileInfo")]
        public class ProfileInfo
        {
            [XmlElement(ElementName = "UniqueID")]
            public UniqueID UniqueID { get; set; }

            [XmlElement(ElementName = "Profile")]
            public Profile Profile { get; set; }

        }

        #endregion


        #region Klasse UniqueID

        [Serializable]
        [XmlRoot(ElementName = "UniqueID")]
        public class UniqueID
        {
            [XmlAttribute(AttributeName = "ID")]
            public string sID { get; set; }

            [XmlAttribute(AttributeName = "ID_Context")]
            public string sID_Context { get; set; }

            [XmlAttribute(AttributeName = "Type")]
            public string sType { get; set; }
        }

        #endregion


        #region Klasse Profile

        /// <summary>
        /// The status, date and type values are attributes. The person data itself sits one level
        /// deeper, in Customer.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "Profile")]
        public class Profile
        {
            [XmlAttribute(AttributeName = "StatusCode")]
            public string sStatusCode { get; set; }

            [XmlAttribute(AttributeName = "CreateDateTime")]
            public string sCreateDateTime { get; set; }

            [XmlAttribute(AttributeName = "LastModifyDateTime")]
            public string sLastModifyDateTime { get; set; }

            [XmlAttribute(AttributeName = "ProfileType")]
            public string sProfileType { get; set; }

            [XmlAttribute(AttributeName = "OptInStatus")]
            public string sOptInStatus { get; set; }

            [XmlElement(ElementName = "Customer")]
            public Customer Customer { get; set; }
        }

        #endregion


        #region Klasse Customer

        /// <summary>
        /// The Address property's type is AddressGast. The element name Address comes from the
        /// XmlElement on this property, not from the XmlRoot on AddressGast.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "Customer")]
        public class Customer
        {
            [XmlAttribute(AttributeName = "MaritalStatus")]
            public string sMaritalStatus { get; set; }

            [XmlAttribute(AttributeName = "Gender")]
            public string sGender { get; set; }

            [XmlElement(ElementName = "PersonName")]
            public PersonName PersonName { get; set; }

            [XmlElement(ElementName = "Address")]
            public AddressGast Address { get; set; }

            [XmlElement(ElementName = "Email")]
            public Email Email { get; set; }
        }

        #endregion


        #region Klasse PersonName

        /// <summary>
        /// GivenName and Surname are child elements holding text, so a single name field or a name
        /// given as attributes leaves them null.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "PersonName")]
        public class PersonName
        {
            [XmlElement(ElementName = "GivenName")]
            public string sGivenName { get; set; }

            [XmlElement(ElementName = "Surname")]
            public string sSurname { get; set; }
        }

        #endregion


        #region Klasse Email

        /// <summary>
        /// XmlText puts the address itself in the element content, while the other four properties
        /// become attributes of the same Email element.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "Email")]
        public class Email
        {
            [XmlAttribute(AttributeName = "EmailType")]
            public string sEmailType { get; set; }

            [XmlAttribute(AttributeName = "TextFormat")]
            public string sTextFormat { get; set; }

            [XmlAttribute(AttributeName = "ShareMarketInd")]
            public string sShareMarketInd { get; set; }

            [XmlAttribute(AttributeName = "ShareSynchInd")]
            public string sShareSynchInd { get; set; }

            [XmlText]
            public string sText { get; set; }
        }

        #endregion


        #region Klasse Address

        /// <summary>
        /// The five flag and status values are attributes, and the four address parts are child
        /// elements; only one AddressLine element is mapped.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "Address")]
        public class AddressGast
        {
            [XmlAttribute(AttributeName = "UseType")]
            public string sUseType { get; set; }

            [XmlAttribute(AttributeName = "ValidationStatus")]
            public string sValidationStatus { get; set; }

            [XmlAttribute(AttributeName = "ValidInd")]
            public string sValidInd { get; set; }

            [XmlAttribute(AttributeName = "ShareMarketInd")]
            public string sShareMarketInd { get; set; }

            [XmlAttribute(AttributeName = "ShareSynchInd")]
            public string sShareSynchInd { get; set; }

            [XmlElement(ElementName = "AddressLine")]
            public string sAddressLine { get; set; }

            [XmlElement(ElementName = "CityName")]
            public string sCityName { get; set; }

            [XmlElement(ElementName = "PostalCode")]
            public string sPostalCode { get; set; }

            [XmlElement(ElementName = "CountryName")]
            public string sCountryName { get; set; }
        }

        #endregion


        #region Klasse ResGlobalInfo

        [Serializable]
        [XmlRoot(ElementName = "ResGlobalInfo")]
        public class ResGlobalInfo
        {
            /// <summary>
            /// A wrapper named GuestCounts here holds the reservation-wide counts, separate from
            /// the identically named list on RoomStay.
            /// </summary>
            [System.Xml.Serialization.XmlArray("GuestCounts")]
            [System.Xml.Serialization.XmlArrayItem(typeof(GuestCount), ElementName = "GuestCount")]
            public List<GuestCount> List_GuestCount { get; set; }


            [XmlElement(ElementName = "TimeSpan")]
            public TimeSpan TimeSpan { get; set; }


            /// <summary>
            /// Collects zero or more Comment entries; the list is null when the Comments wrapper is
            /// absent.
            /// </summary>
            [System.Xml.Serialization.XmlArray("Comments")]
            [System.Xml.Serialization.XmlArrayItem(typeof(Comment), ElementName = "Comment")]
            public List<Comment> List_Comment { get; set; }

            [XmlElement(ElementName = "Guarantee")]
            public Guarantee Guarantee { get; set; }

            [XmlElement(ElementName = "Total")]
            public Total Total { get; set; }


            /// <summary>
            /// Holds several IDs in document order, with no lookup by ResID_Type.
            /// </summary>
            [System.Xml.Serialization.XmlArray("HotelReservationIDs")]
            [System.Xml.Serialization.XmlArrayItem(typeof(HotelReservationID), ElementName = "HotelReservationID")]
            public List<HotelReservationID> List_HotelReservationID { get; set; }


            [System.Xml.Serialization.XmlArray("Profiles")]
            [System.Xml.Serialization.XmlArrayItem(typeof(ProfileInfo), ElementName = "ProfileInfo")]
            public List<ProfileInfo> List_ProfileInfo { get; set; }

            [XmlElement(ElementName = "BasicPropertyInfo")]
            public BasicPropertyInfo BasicPropertyInfo { get; set; }


        }

        #endregion


        #region Klasse Comment

        /// <summary>
        /// HotelReservation and Profile carry CreateDateTime and LastModifyDateTime as attributes,
        /// but Comment maps them as child elements. Attributes with those names on a Comment would
        /// leave these properties null.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "Comment")]
        public class Comment
        {
            [XmlElement(ElementName = "CreateDateTime")]
            public string sCreateDateTime { get; set; }

            [XmlElement(ElementName = "LastModifyDateTime")]
            public string sLastModifyDateTime { get; set; }

            [XmlElement(ElementName = "Language")]
            public string sLanguage { get; set; }

            [XmlElement(ElementName = "Text")]
            public string sText { get; set; }
        }

        #endregion


        #region Klasse Guarantee

        /// <summary>
        /// GuaranteeType and GuaranteeCode are attributes, and the accepted payments sit under a
        /// GuaranteesAccepted wrapper.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "Guarantee")]
        public class Guarantee
        {
            [XmlAttribute(AttributeName = "GuaranteeType")]
            public string sGuaranteeType { get; set; }

            [XmlAttribute(AttributeName = "GuaranteeCode")]
            public string sGuaranteeCode { get; set; }


            [System.Xml.Serialization.XmlArray("GuaranteesAccepted")]
            [System.Xml.Serialization.XmlArrayItem(typeof(GuaranteeAccepted), ElementName = "GuaranteeAccepted")]
            public List<GuaranteeAccepted> List_GuaranteeAccepted { get; set; }
        }

        #endregion


        #region Klasse GuaranteeAccepted

        /// <summary>
        /// Each accepted guarantee carries at most one PaymentCard, which is null when absent.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "GuaranteeAccepted")]
        public class GuaranteeAccepted
        {
            [XmlElement(ElementName = "PaymentCard")]
            public PaymentCard PaymentCard { get; set; }

        }

        #endregion


        #region Klasse PaymentCard

        /// <summary>
        /// ExpireDate is an attribute and CardHolderName is a child element. The number and the
        /// series code each have their own element, with their text in a nested PlainText child.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "PaymentCard")]
        public class PaymentCard
        {
            [XmlAttribute(AttributeName = "CardCode")]
            public string sCardCode { get; set; }

            [XmlAttribute(AttributeName = "ExpireDate")]
            public string sExpireDate { get; set; }

            [XmlElement(ElementName = "CardHolderName")]
            public string sCardHolderName { get; set; }

            [XmlElement(ElementName = "CardNumber")]
            public CardNumber CardNumber { get; set; }

            [XmlElement(ElementName = "SeriesCode")]
            public SeriesCode SeriesCode { get; set; }
        }

        #endregion


        #region Klasse CardNumber

        /// <summary>
        /// Mask and PlainText are independent strings, and neither is derived from the other here.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "CardNumber")]
        public class CardNumber
        {
            [XmlAttribute(AttributeName = "Mask")]
            public string sMask { get; set; }

            [XmlElement(ElementName = "PlainText")]
            public string sPlainText { get; set; }
        }

        #endregion


        #region Klasse SeriesCode

        [Serializable]
        [XmlRoot(ElementName = "SeriesCode")]
        public class SeriesCode
        {
            [XmlElement(ElementName = "PlainText")]
            public string sPlainText { get; set; }
        }

        #endregion


        #region Klasse HotelReservationID

        /// <summary>
        /// All five ResID_ attributes are strings, and ResID_Date is not parsed as a date.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "HotelReservationID")]
        public class HotelReservationID
        {
            [XmlAttribute(AttributeName = "ResID_Value")]
            public string sResID_Value { get; set; }

            [XmlAttribute(AttributeName = "ResID_Type")]
            public string sResID_Type { get; set; }

            [XmlAttribute(AttributeName = "ResID_Date")]
            public string sResID_Date { get; set; }

            [XmlAttribute(AttributeName = "ResID_Source")]
            public string sResID_Source { get; set; }

            [XmlAttribute(AttributeName = "ResID_SourceContext")]
            public string sResID_SourceContext { get; set; }
        }

        #endregion

    }
}
