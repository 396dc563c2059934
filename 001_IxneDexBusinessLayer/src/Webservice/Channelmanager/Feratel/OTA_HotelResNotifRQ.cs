/*
 * Maps a reservation notification in the OpenTravel OTA_HotelResNotifRQ XML format onto plain
 * classes so that XmlSerializer can turn the message into an object graph or write one back out.
 * Reservierungen is the document root; every other nested type is reached through its properties,
 * so a message is read by passing typeof(OTA_HotelResNotifRQ.Reservierungen) to XmlSerializer.
 * Most scalar values, including dates, counts and amounts, are kept as raw strings, so any parsing
 * or validation falls to the code that reads the graph. An absent attribute or element leaves its
 * property at the type's default: null for strings and objects, false for bools.
 */
namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Feratel
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// The outer class has no members of its own and only groups the nested message types, so they
    /// are referred to as OTA_HotelResNotifRQ.Name.
    /// </summary>
    public class OTA_HotelResNotifRQ
    {
        /// <summary>
        /// Only this class carries the OTA namespace in its XmlRoot, so the root element of an
        /// incoming document must be OTA_HotelResNotifRQ in that namespace or Deserialize throws.
        /// XmlSerializer does not need Serializable; it matters only to other serializers.
        /// </summary>
        [Serializable]
        [XmlRoot("OTA_HotelResNotifRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class Reservierungen
        {
            [XmlElement("POS")]
            public POS POS { get; set; }

            [XmlElement("UniqueID")]
            public UniqueID UniqueID { get; set; }

            /// <summary>
            /// XmlArray plus XmlArrayItem expects a HotelReservations wrapper element with
            /// HotelReservation children, and each child becomes one list entry in document order.
            /// </summary>
            [XmlArray("HotelReservations")]
            [XmlArrayItem(typeof(HotelReservation), ElementName = "HotelReservation")]
            public List<HotelReservation> List_HotelReservation { get; set; }
        }

        [Serializable]
        [XmlRoot("UniqueID")]
        public class UniqueID
        {
            /// <summary>
            /// The ID attribute is read as text, so leading zeros or non-numeric identifiers
            /// survive unchanged.
            /// </summary>
            [XmlAttribute("ID")]
            public String sId { get; set; }
        }

        [Serializable]
        [XmlRoot("POS")]
        public class POS
        {
            [XmlElement("Source")]
            public Source Source { get; set; }
        }

        [Serializable]
        [XmlRoot("Source")]
        public class Source
        {
            [XmlAttribute("AgentDutyCode")]
            public String sAgentDutyCode { get; set; }
        }

        [Serializable]
        [XmlRoot("HotelReservation")]
        public class HotelReservation
        {
            /// <summary>
            /// The status and both timestamps stay as the sender's literal text; no date or enum
            /// conversion happens during deserialization.
            /// </summary>
            [XmlAttribute("ResStatus")]
            public String sResStatus { get; set; }

            [XmlAttribute("CreateDateTime")]
            public String sCreateDateTime { get; set; }

            [XmlAttribute("LastModifyDateTime")]
            public String sLastModifyDateTime { get; set; }

            /// <summary>
            /// XmlSerializer reads this attribute as xsd:boolean, which accepts "true", "false",
            /// "1" or "0"; any other text makes Deserialize throw, and a missing attribute leaves
            /// false.
            /// </summary>
            [XmlAttribute("ForcedSellIndicator")]
            public bool bForcedSellIndicator { get; set; }

            [XmlArray("RoomStays")]
            [XmlArrayItem(typeof(RoomStay), ElementName = "RoomStay")]
            public List<RoomStay> List_RoomStay { get; set; }

            [XmlArray("ResGuests")]
            [XmlArrayItem(typeof(ResGuest), ElementName = "ResGuest")]
            public List<ResGuest> List_ResGuest { get; set; }

            [XmlElement("ResGlobalInfo")]
            public ResGlobalInfo ResGlobalInfo { get; set; }
        }

        [Serializable]
        [XmlRoot("RoomStay")]
        public class RoomStay
        {
            [XmlArray("RoomTypes")]
            [XmlArrayItem(typeof(RoomType), ElementName = "RoomType")]
            public List<RoomType> List_RoomType { get; set; }

            [XmlArray("RatePlans")]
            [XmlArrayItem(typeof(RatePlan), ElementName = "RatePlan")]
            public List<RatePlan> List_RatePlan { get; set; }

            [XmlElement("GuestCounts")]
            public GuestCounts GuestCounts { get; set; }

            /// <summary>
            /// The property type resolves to the nested TimeSpan class below, not System.TimeSpan,
            /// because C# name lookup finds the nested type first. System.TimeSpan would need its
            /// full name anywhere inside this class.
            /// </summary>
            [XmlElement("TimeSpan")]
            public TimeSpan TimeSpan { get; set; }

            [XmlElement("BasicPropertyInfo")]
            public BasicPropertyInfo BasicPropertyInfo { get; set; }

            [XmlArray("Comments")]
            [XmlArrayItem(typeof(Comment), ElementName = "Comment")]
            public List<Comment> List_Comment { get; set; }

            [XmlElement("DepositPayments")]
            public DepositPayments DepositPayments { get; set; }

            [XmlElement("Total")]
            public Total Total { get; set; }

            /// <summary>
            /// This list maps the Taxes wrapper element with Tax children, although the property
            /// name differs from the pattern used by the other lists.
            /// </summary>
            [XmlArray("Taxes")]
            [XmlArrayItem(typeof(Tax), ElementName = "Tax")]
            public List<Tax> List_Taxes { get; set; }
        }

        [Serializable]
        [XmlRoot("RoomType")]
        public class RoomType
        {
            [XmlAttribute("RoomTypeCode")]
            public String sRoomTypeCode { get; set; }

            [XmlAttribute("RoomID")]
            public String sRoomId { get; set; }

            /// <summary>
            /// NumberOfUnits is kept as a string, so "2" and "02" arrive as different text and
            /// callers must parse it before using it as a count.
            /// </summary>
            [XmlAttribute("NumberOfUnits")]
            public String sNumberOfUnits { get; set; }
        }

        [Serializable]
        [XmlRoot("RatePlan")]
        public class RatePlan
        {
            [XmlAttribute("RoomTypeCode")]
            public String sRoomTypeCode { get; set; }

            /// <summary>
            /// Attribute names are matched case-sensitively, so this reads RoomId while RoomType
            /// reads RoomID; a document using the other spelling leaves the property null.
            /// </summary>
            [XmlAttribute("RoomId")]
            public String sRoomId { get; set; }

            [XmlAttribute("NumberOfUnits")]
            public String sNumberOfUnits { get; set; }

            [XmlElement("Commission")]
            public Commission Commission { get; set; }

            [XmlElement("MealsIncluded")]
            public MealsIncluded MealsIncluded { get; set; }
        }

        [Serializable]
        [XmlRoot("Commission")]
        public class Commission
        {
            [XmlAttribute("Percent")]
            public String sPercent { get; set; }
        }

        [Serializable]
        [XmlRoot("MealsIncluded")]
        public class MealsIncluded
        {
            [XmlAttribute("MealPlanCodes")]
            public String sMealPlanCodes { get; set; }
        }

        [Serializable]
        [XmlRoot("GuestCounts")]
        public class GuestCounts
        {
            /// <summary>
            /// A missing IsPerRoom attribute deserializes as false, which cannot be told apart from
            /// an explicit "false".
            /// </summary>
            [XmlAttribute("IsPerRoom")]
            public bool bIsPerRoom { get; set; }

            /// <summary>
            /// XmlElement on a list means there is no wrapper: each GuestCount element directly
            /// under GuestCounts adds one entry, so two GuestCount elements give a list of two.
            /// </summary>
            [XmlElement("GuestCount")]
            public List<GuestCount> List_GuestCount { get; set; }
        }

        [Serializable]
        [XmlRoot("GuestCount")]
        public class GuestCount
        {
            [XmlAttribute("AgeQualifyingCode")]
            public string sAgeQualifyingCode { get; set; }

            /// <summary>
            /// Count and Age are both text; a GuestCount element carrying only AgeQualifyingCode
            /// and Count leaves sAge null.
            /// </summary>
            [XmlAttribute("Count")]
            public String sCount { get; set; }

            [XmlAttribute("Age")]
            public String sAge { get; set; }
        }

        [Serializable]
        [XmlRoot("TimeSpan")]
        public class TimeSpan
        {
            /// <summary>
            /// Start and End are kept as raw text rather than parsed dates, so their format is
            /// whatever the sender wrote.
            /// </summary>
            [XmlAttribute("Start")]
            public String sStart { get; set; }

            [XmlAttribute("End")]
            public String sEnd { get; set; }
        }

        [Serializable]
        [XmlRoot("BasicPropertyInfo")]
        public class BasicPropertyInfo
        {
            [XmlAttribute("HotelCode")]
            public String sHotelCode { get; set; }
        }

        [Serializable]
        [XmlRoot("Comment")]
        public class Comment
        {
            /// <summary>
            /// Text is a child element here, not an attribute or inner text, so a comment's content
            /// is read only from a nested Text element.
            /// </summary>
            [XmlElement("Text")]
            public String sText { get; set; }

            [XmlAttribute("Name")]
            public String sName { get; set; }

            /// <summary>
            /// Each ListItem element becomes one string in this list, with no wrapper element
            /// around them.
            /// </summary>
            [XmlElement("ListItem")]
            public List<String> ListItems { get; set; }
        }

        [Serializable]
        [XmlRoot("DepositPayments")]
        public class DepositPayments
        {
            [XmlElement("GuaranteePayment")]
            public GuaranteePayment GuaranteePayment { get; set; }
        }

        [Serializable]
        [XmlRoot("GuaranteePayment")]
        public class GuaranteePayment
        {
            /// <summary>
            /// AmountPercent is a child element, while PaymentCode is an attribute on
            /// GuaranteePayment itself.
            /// </summary>
            [XmlElement("AmountPercent")]
            public AmountPercent AmountPercent { get; set; }

            [XmlAttribute("PaymentCode")]
            public String sPaymentCode { get; set; }

            /// <summary>
            /// The Address element under a guarantee payment maps to AddressPayment, which reads
            /// only the addressee attribute, not the customer Address type with its address lines.
            /// </summary>
            [XmlElement("Address")]
            public AddressPayment Address { get; set; }
        }

        [Serializable]
        [XmlRoot("AmountPercent")]
        public class AmountPercent
        {
            [XmlAttribute("Amount")]
            public String sAmount { get; set; }

            [XmlAttribute("CurrencyCode")]
            public String CurrencyCode { get; set; }
        }

        /// <summary>
        /// AddressPayment and Address declare the same XmlRoot name, but as properties each element
        /// name comes from the XmlElement on the owning property, so which type is used depends
        /// only on where the element appears.
        /// </summary>
        [Serializable]
        [XmlRoot("Address")]
        public class AddressPayment
        {
            [XmlAttribute("AdresseeName")]
            public String sAdresseeName { get; set; }
        }

        [Serializable]
        [XmlRoot("Total")]
        public class Total
        {
            [XmlAttribute("CurrencyCode")]
            public String sCurrencyCode { get; set; }

            /// <summary>
            /// Amounts and currency stay as strings, so decimal separators and precision are
            /// exactly as received and must be parsed with an explicit culture by the reader.
            /// </summary>
            [XmlAttribute("AmountAfterTax")]
            public String sAmountAfterTax { get; set; }

            [XmlAttribute("AmountBeforeTax")]
            public String sAmountBeforeTax { get; set; }
        }

        [Serializable]
        [XmlRoot("Tax")]
        public class Tax
        {
            [XmlAttribute("Type")]
            public String sType { get; set; }

            [XmlAttribute("Code")]
            public String sCode { get; set; }

            [XmlAttribute("Amount")]
            public String sAmount { get; set; }

            [XmlAttribute("CurrencyCode")]
            public String sCurrencyCode { get; set; }

            /// <summary>
            /// Tax text is nested two levels deep: Tax, then TaxDescription, then Text with a
            /// Language attribute.
            /// </summary>
            [XmlElement("TaxDescription")]
            public TaxDescription TaxDescription { get; set; }
        }

        [Serializable]
        [XmlRoot("TaxDescription")]
        public class TaxDescription
        {
            [XmlElement("Text")]
            public Text Text { get; set; }
        }

        [Serializable]
        [XmlRoot("Text")]
        public class Text
        {
            [XmlAttribute("Language")]
            public String sLanguage { get; set; }

            /// <summary>
            /// XmlText maps the element's inner character content to sText, while Language comes
            /// from an attribute of the same element.
            /// </summary>
            [XmlText]
            public String sText { get; set; }
        }


        [Serializable]
        [XmlRoot("ResGuest")]
        public class ResGuest
        {
            [XmlElement("Profiles")]
            public Profiles Profiles { get; set; }

            /// <summary>
            /// Guest comments reuse the same Comment type as room stay comments, so both carry
            /// Name, Text and ListItem values.
            /// </summary>
            [XmlArray("Comments")]
            [XmlArrayItem(typeof(Comment), ElementName = "Comment")]
            public List<Comment> List_Comment { get; set; }
        }

        [Serializable]
        [XmlRoot("Profiles")]
        public class Profiles
        {
            [XmlElement("ProfileInfo")]
            public ProfileInfo ProfileInfo { get; set; }
        }

        [Serializable]
        [XmlRoot("ProfileInfo")]
        public class ProfileInfo
        {
            [XmlElement("Profile")]
            public Profile Profile { get; set; }
        }

        [Serializable]
        [XmlRoot("Profile")]
        public class Profile
        {
            [XmlElement("Customer")]
            public Customer Customer { get; set; }
        }

        [Serializable]
        [XmlRoot("Customer")]
        public class Customer
        {
            [XmlElement("PersonName")]
            public PersonName PersonName { get; set; }

            /// <summary>
            /// Telephone elements repeat directly under Customer without a wrapper, and each one
            /// adds one entry carrying a tech type and a number.
            /// </summary>
            [XmlElement("Telephone")]
            public List<Telephone> List_Telephone { get; set; }

            /// <summary>
            /// Email is read as the element's text content with no format check.
            /// </summary>
            [XmlElement("Email")]
            public String sEmail { get; set; }

            [XmlElement("Address")]
            public Address Address { get; set; }
        }

        [Serializable]
        [XmlRoot("PersonName")]
        public class PersonName
        {
            [XmlElement("NamePrefix")]
            public String sNamePrefix { get; set; }

            [XmlElement("GivenName")]
            public String sGivenName { get; set; }

            [XmlElement("Surname")]
            public String sSurname { get; set; }
        }

        [Serializable]
        [XmlRoot("Telephone")]
        public class Telephone
        {
            [XmlAttribute("PhoneTechType")]
            public String sPhoneTechType { get; set; }

            [XmlAttribute("PhoneNumber")]
            public String sPhoneNumber { get; set; }
        }

        [Serializable]
        [XmlRoot("Address")]
        public class Address
        {
            /// <summary>
            /// Each AddressLine element adds one string in document order, so a multi-line street
            /// address keeps its line order.
            /// </summary>
            [XmlElement("AddressLine")]
            public List<String> List_AddressLine { get; set; }

            [XmlElement("CityName")]
            public String sCityName { get; set; }

            [XmlElement("PostalCode")]
            public String sPostalCode { get; set; }

            [XmlElement("CountryName")]
            public String sCountryName { get; set; }
        }

        [Serializable]
        [XmlRoot("ResGlobalInfo")]
        public class ResGlobalInfo
        {
            /// <summary>
            /// A reservation can carry several identifiers; each HotelReservationID child of the
            /// HotelReservationIDs wrapper becomes one entry.
            /// </summary>
            [XmlArray("HotelReservationIDs")]
            [XmlArrayItem(typeof(HotelReservationID), ElementName = "HotelReservationID")]
            public List<HotelReservationID> List_HotelReservationID { get; set; }
        }

        [Serializable]
        [XmlRoot("HotelReservationID")]
        public class HotelReservationID
        {
            /// <summary>
            /// All four ResID attributes are plain strings; a type code stays text and is not
            /// mapped to any enumeration.
            /// </summary>
            [XmlAttribute("ResID_Type")]
            public string sResID_Type { get; set; }

            [XmlAttribute("ResID_Value")]
            public string sResID_Value { get; set; }

            [XmlAttribute("ResID_Source")]
            public string sResID_Source { get; set; }

            [XmlAttribute("ResID_SourceContext")]
            public string sResID_SourceContext { get; set; }
        }
    }
}
