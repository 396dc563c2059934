/*
 * Defines the object model that XmlSerializer fills from an OTA_ResRetrieveRS reservation
 * response. BuchungenRS is the root and carries the OTA 2003/05 namespace; each reservation hangs
 * below it as a tree of HotelReservation, RoomStay, ResGuest and ResGlobalInfo objects. Every leaf
 * value is bound as a string, so dates, amounts, counts and flags reach callers unparsed and must
 * be converted by them. Properties are matched purely by their XmlElement, XmlAttribute, XmlArray
 * and XmlArrayItem names; the XmlRoot on a nested type only takes effect when that type is itself
 * serialized as a document root. ZimmerZuordnung at the end is a plain holder with no XML mapping.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Cultuzz
{
    /// <summary>
    /// Acts only as a container grouping the nested mapping types; it has no members of its own, so
    /// callers name them as OTA_ResRetrieveRS.BuchungenRS and so on.
    /// </summary>
    public class OTA_ResRetrieveRS
    {
        /// <summary>
        /// Deserialization starts here: the document element must be OTA_ResRetrieveRS in the OTA
        /// namespace, otherwise XmlSerializer throws an InvalidOperationException.
        /// </summary>
        [XmlRoot(ElementName = "OTA_ResRetrieveRS", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [Serializable]
        public class BuchungenRS
        {
            [XmlAttribute("TimeStamp")]
            public string sTimeStamp { get; set; }

            /// <summary>
            /// Success is read as element text; an empty Success element gives an empty string, and
            /// a missing one leaves the property null.
            /// </summary>
            [XmlElement("Success")]
            public string sSuccess { get; set; }

            /// <summary>
            /// Reservations sit inside a ReservationsList wrapper, one HotelReservation child per
            /// entry; a wrapper with three such children yields a list of Count 3, while a response
            /// without the wrapper leaves the list null.
            /// </summary>
            [XmlArray("ReservationsList")]
            [XmlArrayItem(typeof(OTA_ResRetrieveRS.HotelReservation), ElementName = "HotelReservation")]
            public List<OTA_ResRetrieveRS.HotelReservation> List_HotelReservation { get; set; }



            /// <summary>
            /// XmlSerializer needs a public parameterless constructor; this one initialises
            /// nothing, so every list and string stays null until the reader assigns it.
            /// </summary>
            public BuchungenRS()
            {

            }
        }//BuchungenRS


        /// <summary>
        /// One booking made of header attributes, a UniqueID, the stay and guest lists, global info
        /// and confirmation data; any part absent from the XML stays null, so consumers check each
        /// branch before walking into it.
        /// </summary>
        [XmlRoot("HotelReservation")]
        [Serializable]
        public class HotelReservation
        {
            [XmlAttribute("CreateDateTime")]
            public string sCreateDateTime { get; set; }

            [XmlAttribute("RoomStayReservation")]
            public string sRoomStayReservation { get; set; }

            [XmlElement("UniqueID")]
            public UniqueID  UniqueID { get; set; }

            [XmlArray("RoomStays")]
            [XmlArrayItem(typeof(RoomStay), ElementName = "RoomStay")]
            public List<RoomStay> List_RoomStay { get; set; }

            [XmlArray("ResGuests")]
            [XmlArrayItem(typeof(ResGuest), ElementName = "ResGuest")]
            public List<ResGuest> List_ResGuest { get; set; }

            [XmlElement("ResGlobalInfo")]
            public ResGlobalInfo  ResGlobalInfo { get; set; }

            [XmlElement("WrittenConfInst")]
            public WrittenConfInst  WrittenConfInst { get; set; }
        }//HotelReservation

        [XmlRoot("UniqueID")]
        [Serializable]
        public class UniqueID
        {
            [XmlAttribute("ID")]
            public string sID { get; set; }

            [XmlAttribute("Type")]
            public string sType { get; set; }
        }//UniqueID

        /// <summary>
        /// One stay inside a reservation, holding its room types, rates, period, total and
        /// comments, each taken from its own child element.
        /// </summary>
        [XmlRoot("RoomStay")]
        [Serializable]
        public class  RoomStay
        {
           [XmlAttribute("IndexNumber")]
            public string  sIndexNumber { get; set; }

            [XmlAttribute("MarketCode")]
            public string sMarketCode { get; set; }

            [XmlAttribute("SourceOfBusiness")]
            public string sSourceOfBusiness { get; set; }

            [XmlArray("RoomTypes")]
            [XmlArrayItem(typeof(RoomType), ElementName = "RoomType")]
            public List<RoomType> List_RoomType { get; set; }

            [XmlArray("RoomRates")]
            [XmlArrayItem(typeof(RoomRate), ElementName = "RoomRate")]
            public List<RoomRate> List_RoomRate { get; set; }

            /// <summary>
            /// Inside OTA_ResRetrieveRS the name TimeSpan resolves to the nested class below, not
            /// System.TimeSpan, so Start and End arrive as raw strings rather than a parsed
            /// duration.
            /// </summary>
            [XmlElement("TimeSpan")]
            public TimeSpan TimeSpan { get; set; }

            [XmlElement("Total")]
            public Total Total { get; set; }

            /// <summary>
            /// Comment is shared by RoomStay, ResGuest and ResGlobalInfo; each list reads only the
            /// Comment children of its own Comments wrapper.
            /// </summary>
            [XmlArray("Comments")]
            [XmlArrayItem(typeof(Comment), ElementName = "Comment")]
            public List<Comment> List_Comment { get; set; }
        }//RoomStay

        [XmlRoot("RoomType")]
        [Serializable]
        public class RoomType
        {
            [XmlAttribute("IsRoom")]
            public string  sIsRoom { get; set; }

            [XmlAttribute("RoomTypeCode")]
            public string sRoomTypeCode { get; set; }

            /// <summary>
            /// Kept as text: NumberOfUnits="2" is held as "2", and callers convert it themselves.
            /// </summary>
            [XmlAttribute("NumberOfUnits")]
            public string sNumberOfUnits { get; set; }

            [XmlElement("RoomDescription")]
            public RoomDescription RoomDescription { get; set; }
        }//RoomType

        [XmlRoot("RoomDescription")]
        [Serializable]
        public class RoomDescription
        {
            [XmlAttribute("Name")]
            public string sName { get; set; }

            /// <summary>
            /// Text is the element content under RoomDescription, while Name is read from an
            /// attribute on the same element.
            /// </summary>
            [XmlElement("Text")]
            public string sText { get; set; }
        }//RoomDescription

        [XmlRoot("RoomRate")]
        [Serializable]
        public class RoomRate
        {
            [XmlAttribute("BookingCode")]
            public string sBookingCode { get; set; }

            [XmlAttribute("NumberOfUnits")]
            public string  sNumberOfUnits { get; set; }

            [XmlAttribute("RatePlanID")]
            public string sRatePlanID { get; set; }

            [XmlAttribute("RatePlanType")]
            public string sRatePlanType { get; set; }

            [XmlAttribute("RoomTypeCode")]
            public string sRoomTypeCode { get; set; }

            [XmlAttribute("InvBlockCode")]
            public string sInvBlockCode { get; set; }

            /// <summary>
            /// A Rates wrapper holding three Rate children gives List_Rate three items, each with
            /// its own EffectiveDate and Base amount.
            /// </summary>
            [XmlArray("Rates")]
            [XmlArrayItem(typeof(Rate), ElementName = "Rate")]
            public List<Rate> List_Rate { get; set; }
        }//RoomRate

        [XmlRoot("Rate")]
        [Serializable]
        public class Rate
        {
            [XmlAttribute("EffectiveDate")]
            public string sEffectiveDate { get; set; }

            [XmlElement("Base")]
            public Base Base { get; set; }
        }//Rate

        [XmlRoot("Base")]
        [Serializable]
        public class Base
        {
            /// <summary>
            /// Both values remain text, so AmountAfterTax="80.00" with CurrencyCode="EUR" gives the
            /// strings "80.00" and "EUR".
            /// </summary>
            [XmlAttribute("AmountAfterTax")]
            public string sAmountAfterTax { get; set; }

            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }
        }//Base

        /// <summary>
        /// Same two attributes as Base; this type is used both per RoomStay and in ResGlobalInfo.
        /// </summary>
        [XmlRoot("Total")]
        [Serializable]
        public class  Total
        {
            [XmlAttribute("AmountAfterTax")]
            public string sAmountAfterTax { get; set; }

            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }
        }//Total

        [XmlRoot("TimeSpan")]
        [Serializable]
        public class TimeSpan
        {
            /// <summary>
            /// Start and End are copied verbatim from the attributes; no date parsing or ordering
            /// check happens here.
            /// </summary>
            [XmlAttribute("Start")]
            public string sStart { get; set; }

            [XmlAttribute("End")]
            public string sEnd { get; set; }
        }//TimeSpan

        [XmlRoot("Comment")]
        [Serializable]
        public class Comment
        {
            [XmlElement("Text")]
            public string sText { get; set; }
        }//Comment

        /// <summary>
        /// ResGuestRPH and GroupEventCode are attributes; guest counts, profiles and comments hang
        /// below as child elements.
        /// </summary>
        [XmlRoot("ResGuest")]
        [Serializable]
        public class ResGuest
        {
            [XmlAttribute("ResGuestRPH")]
            public string sResGuestRPH { get; set; }

            [XmlAttribute("GroupEventCode")]
            public string sGroupEventCode { get; set; }

            [XmlElement("GuestCounts")]
            public GuestCounts GuestCounts { get; set; }

            [XmlArray("Profiles")]
            [XmlArrayItem(typeof(ProfileInfo), ElementName = "ProfileInfo")]
            public List<ProfileInfo> List_ProfileInfo { get; set; }

            [XmlArray("Comments")]
            [XmlArrayItem(typeof(Comment), ElementName = "Comment")]
            public List<Comment> List_Comment { get; set; }
        }//ResGuest

        /// <summary>
        /// Adds the extra level of the XML nesting Profiles, ProfileInfo, Profile, Customer, so
        /// reaching a customer takes three property steps from ResGuest.
        /// </summary>
        [XmlRoot("ProfileInfo")]
        [Serializable]
        public class ProfileInfo
        {
            [XmlElement("Profile")]
            public Profile Profile { get; set; }
        }//ProfileInfo

        [XmlRoot("Profile")]
        [Serializable]
        public class Profile
        {
            [XmlAttribute("ProfileType")]
            public string sProfileType { get; set; }

            [XmlElement("Customer")]
            public Customer Customer { get; set; }
        }//Profile

        [XmlRoot("Customer")]
        [Serializable]
        public class Customer
        {
            [XmlAttribute("Gender")]
            public string sGender { get; set; }

            [XmlElement("PersonName")]
            public PersonName PersonName { get; set; }


            [XmlElement("Telephone")]
            public Telephone Telephone { get; set; }

            /// <summary>
            /// Unlike the XmlArray lists, XmlElement on a List binds repeated Address elements
            /// directly under Customer with no wrapper; two Address children give two AddressGast
            /// items.
            /// </summary>
            [XmlElement("Address")]
            public List<AddressGast> List_Address { get; set; }

            /// <summary>
            /// Email is element text, not an attribute, so an empty Email element yields an empty
            /// string.
            /// </summary>
            [XmlElement("Email")]
            public string sEmail { get; set; }
        }//Customer

        [XmlRoot("PersonName")]
        [Serializable]
        public class PersonName
        {
            [XmlElement("GivenName")]
            public string sGivenName { get; set; }

            [XmlElement("Surname")]
            public string sSurname { get; set; }

            [XmlElement("NameTitle")]
            public string sNameTitle { get; set; }
        }

        [XmlRoot("Telephone")]
        [Serializable]
        public class Telephone
        {
            [XmlAttribute("PhoneNumber")]
            public string sPhoneNumber { get; set; }
        }//Telephone

        [XmlRoot("Address")]
        [Serializable]
        public class AddressGast
        {
            /// <summary>
            /// Each repeated AddressLine child becomes one string in the list, in document order.
            /// </summary>
            [XmlElement("AddressLine")]
            public List<string> List_AddressLine { get; set; }

            [XmlAttribute("FormattedInd")]
            public string sFormattedInd { get; set; }

            [XmlAttribute("UseType")]
            public string sUseType { get; set; }

            [XmlElement("StreetNmbr")]
            public string sStreetNmbr { get; set; }

            [XmlElement("CityName")]
            public string sCityName { get; set; }

            [XmlElement("PostalCode")]
            public string sPostalCode { get; set; }

            [XmlElement("StateProv")]
            public string sStateProv { get; set; }

            /// <summary>
            /// Ignored by XmlSerializer, so after reading it is null; the country code from the XML
            /// arrives only through CountryName.sCode.
            /// </summary>
            [XmlIgnore]
            public string sCountryName { get; set; }

            [XmlElement("CountryName")]
            public CountryName CountryName { get; set; }

            [XmlElement("CompanyName")]
            public string sCompanyName { get; set; }
        }//AddressGast

        [XmlRoot("CountryName")]
        [Serializable]
        public class CountryName
        {
            [XmlAttribute("Code")]
            public string sCode { get; set; }
        }//CountryName

        [XmlRoot("GuestCounts")]
        [Serializable]
        public class GuestCounts
        {
            [XmlAttribute("IsPerRoom")]
            public string sIsPerRoom { get; set; }

            /// <summary>
            /// Repeated GuestCount elements sit directly under GuestCounts with no extra wrapper
            /// element.
            /// </summary>
            [XmlElement("GuestCount")]
            public List<GuestCount> List_GuestCount { get; set; }
        }//GuestCounts

        [XmlRoot("GuestCount")]
        [Serializable]
        public class GuestCount
        {
            /// <summary>
            /// Only AgeQualifyingCode is an attribute; Count and Age are read from child elements.
            /// </summary>
            [XmlAttribute("AgeQualifyingCode")]
            public string sAgeQualifyingCode { get; set; }

            [XmlElement("Count")]
            public string sCount { get; set; }

            [XmlElement("Age")]
            public string sAge { get; set; }
        }//GuestCount

        /// <summary>
        /// Reservation-wide data reusing GuestCounts, TimeSpan, Total and Comment, so the same
        /// kinds of values can appear both here and per RoomStay or ResGuest.
        /// </summary>
        [XmlRoot("ResGlobalInfo")]
        [Serializable]
        public class ResGlobalInfo
        {
            [XmlArray("Comments")]
            [XmlArrayItem(typeof(Comment), ElementName = "Comment")]
            public List<Comment> List_Comment { get; set; }

            [XmlElement("GuestCounts")]
            public GuestCounts GuestCounts { get; set; }

            [XmlElement("TimeSpan")]
            public TimeSpan TimeSpan { get; set; }

            /// <summary>
            /// The wrapper is DepositPayments but its items are GuaranteePayment elements; both
            /// names must match the XML for the list to fill.
            /// </summary>
            [XmlArray("DepositPayments")]
            [XmlArrayItem(typeof(GuaranteePayment), ElementName = "GuaranteePayment")]
            public List<GuaranteePayment> List_GuaranteePayment { get; set; }

            [XmlElement("Guarantee")]
            public Guarantee Guarantee { get; set; }

            [XmlElement("Total")]
            public Total Total { get; set; }

            /// <summary>
            /// Several IDs may be present; the list keeps their document order, each with value,
            /// date, source and source context attributes.
            /// </summary>
            [XmlArray("HotelReservationIDs")]
            [XmlArrayItem(typeof(HotelReservationID), ElementName = "HotelReservationID")]
            public List<HotelReservationID> List_HotelReservationID { get; set; }
        }//ResGlobalInfo

        [XmlRoot("GuaranteePayment")]
        [Serializable]
        public class GuaranteePayment
        {
            [XmlAttribute("GuaranteeCode")]
            public string  sGuaranteeCode { get; set; }

            [XmlAttribute("GuaranteeType")]
            public string sGuaranteeType { get; set; }

            [XmlElement("AmountPercent")]
            public AmountPercent AmountPercent { get; set; }

            [XmlElement("Deadline")]
            public Deadline Deadline { get; set; }
        }//GuaranteePayment

        [XmlRoot("AmountPercent")]
        [Serializable]
        public class AmountPercent
        {
            [XmlAttribute("Percent")]
            public string sPercent { get; set; }
        }

        /// <summary>
        /// OffsetTimeUnit and OffsetUnitMultiplier stay separate strings; any deadline value is
        /// formed only by a caller combining the two.
        /// </summary>
        [XmlRoot("Deadline")]
        [Serializable]
        public class Deadline
        {
            [XmlAttribute("OffsetTimeUnit")]
            public string sOffsetTimeUnit { get; set; }

            [XmlAttribute("OffsetUnitMultiplier")]
            public string sOffsetUnitMultiplier { get; set; }
        }//Deadline

        [XmlRoot("Guarantee")]
        [Serializable]
        public class Guarantee
        {
            [XmlAttribute("GuaranteeCode")]
            public string sGuaranteeCode { get; set; }

            /// <summary>
            /// This property has no s prefix unlike its neighbours, so code reading it must use the
            /// name GuaranteeType.
            /// </summary>
            [XmlAttribute("GuaranteeType")]
            public string GuaranteeType { get; set; }
        }//Guarantee

        [XmlRoot("HotelReservationID")]
        [Serializable]
        public class HotelReservationID
        {
            [XmlAttribute("ResID_Value")]
            public string  sResID_Value { get; set; }

            [XmlAttribute("ResID_Date")]
            public string sResID_Date { get; set; }

            [XmlAttribute("ResID_Source")]
            public string sResID_Source { get; set; }

            [XmlAttribute("ResID_SourceContext")]
            public string sResID_SourceContext { get; set; }
        }//HotelReservationID

        /// <summary>
        /// Holds the SupplementalData child, whose URL is element text and whose other values are
        /// attributes.
        /// </summary>
        [XmlRoot("WrittenConfInst")]
        [Serializable]
        public class WrittenConfInst
        {
            [XmlElement("SupplementalData")]
            public SupplementalData SupplementalData { get; set; }
        }//WrittenConfInst

        [XmlRoot("SupplementalData")]
        [Serializable]
        public class SupplementalData
        {
            [XmlAttribute("CreateDateTime")]
            public string sCreateDateTime { get; set; }

            [XmlAttribute("ParagraphNumber")]
            public string sParagraphNumber { get; set; }

            [XmlAttribute("Name")]
            public string sName { get; set; }

            [XmlAttribute("LastModifierID")]
            public string sLastModifierID { get; set; }

            [XmlElement("URL")]
            public string sURL { get; set; }
        }//SupplementalData






    }//OTA_ResRetrieveRS


    /// <summary>
    /// Plain holder outside the OTA types with no XML attributes; a new instance has sMapping null
    /// and both integers at 0.
    /// </summary>
    public class ZimmerZuordnung
    {
        public string sMapping { get; set; }

        public int iAnzahl { get; set; }

        public int iIndex { get; set; }

    }//ZimmerZuordnung



}//IxneDex.BusinessLayer.Connect.Channelmanager.Cultuzz
