/*
 * Maps an OTA reservation-modification request in the 2003/05 OTA namespace onto classes for
 * XmlSerializer. The nested Reservierungen type is the document root and carries a POS/Source, a
 * UniqueID and a list of HotelResModify entries. Each entry holds room stays (room types, rate
 * plans, guest counts, stay span, hotel code, comments, deposit, totals and taxes), guests with
 * nested customer profiles, and global reservation IDs. There is no logic here: values move in or
 * out only through the serializer's attribute mapping. Almost every value, including counts,
 * amounts and dates, stays raw text, so the caller does any conversion.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Feratel
{
    /// <summary>
    /// Holds no data of its own and serves only to group the nested types; the serializable root is
    /// the nested Reservierungen class.
    /// </summary>
    public class OTA_HotelResModifyNotifRQ
    {
        public OTA_HotelResModifyNotifRQ()
        {
        }

        /// <summary>
        /// XmlRoot matters only for the type handed to the XmlSerializer. Here it sets the document
        /// element and the OTA namespace. The XmlRoot on the other nested classes has no effect
        /// when they appear as members, because the referencing property's XmlElement or XmlArray
        /// name is used instead.
        /// </summary>
        [XmlRoot("OTA_HotelResModifyNotifRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [System.Serializable()]
        public class Reservierungen
        {
            [XmlElement("POS")]
            public POS POS { get; set; }

            [XmlElement("UniqueID")]
            public UniqueID UniqueID { get; set; }

            /// <summary>
            /// XmlArray with XmlArrayItem expects a HotelResModifies wrapper holding HotelResModify
            /// children. If the wrapper is missing, the list stays null rather than empty, so
            /// readers need a null check.
            /// </summary>
            [XmlArray("HotelResModifies")]
            [XmlArrayItem(typeof(HotelResModify), ElementName = "HotelResModify")]
            public List<HotelResModify> List_HotelResModify { get; set; }
        }

        [XmlRoot("UniqueID")]
        [System.Serializable()]
        public class UniqueID
        {
            /// <summary>
            /// Filled from the ID attribute of UniqueID; if the attribute is absent, the value
            /// stays null.
            /// </summary>
            [XmlAttribute("ID")]
            public string sId { get; set; }
        }

        [XmlRoot("POS")]
        [System.Serializable()]
        public class POS
        {
            [XmlElement("Source")]
            public Source Source { get; set; }
        }

        [XmlRoot("Source")]
        [System.Serializable()]
        public class Source
        {
            [XmlAttribute("AgentDutyCode")]
            public string sAgentDutyCode { get; set; }
        }

        /// <summary>
        /// One modification entry: status, timestamps and the forced-sell flag are attributes,
        /// while stays, guests and global info are child elements.
        /// </summary>
        [XmlRoot("HotelResModify")]
        [System.Serializable()]
        public class HotelResModify
        {
            [XmlAttribute("ResStatus")]
            public string sResStatus { get; set; }

            /// <summary>
            /// Timestamps are kept as raw attribute text and nothing checks their format, so a bad
            /// value only fails where a caller converts it.
            /// </summary>
            [XmlAttribute("CreateDateTime")]
            public string sCreateDateTime { get; set; }

            [XmlAttribute("LastModifyDateTime")]
            public string sLastModifyDateTime { get; set; }

            /// <summary>
            /// Unlike the string fields, this bool is parsed as xsd:boolean ("true", "false", "1"
            /// or "0"). Any other text makes deserialization fail, and an absent attribute leaves
            /// it false.
            /// </summary>
            [XmlAttribute("ForcedSellIndicator")]
            public bool bForcedSellIndicator { get; set; }

            [XmlArray("RoomStays")]
            [XmlArrayItem(typeof(RoomStay), ElementName = "RoomStay")]
            public List<RoomStay> List_RoomStay { get; set; }

            [XmlArray("ResGuests")]
            [XmlArrayItem(typeof(ResGuest), ElementName = "ResGuest")]
            public List<ResGuest> List_ResGuest { get; set; }

            /// <summary>
            /// A single element, not a list; a missing ResGlobalInfo leaves this null.
            /// </summary>
            [XmlElement("ResGlobalInfo")]
            public ResGlobalInfo ResGlobalInfo { get; set; }
        }

        [XmlRoot("RoomStay")]
        [System.Serializable()]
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
            /// Refers to the nested TimeSpan class with Start and End strings, not System.TimeSpan,
            /// because the nested name takes precedence inside the outer class.
            /// </summary>
            [XmlElement("TimeSpan")]
            public TimeSpan TimeSpan { get; set; }

            [XmlElement("BasicPropertyInfo")]
            public BasicPropertyInfo BasicPropertyInfo { get; set; }

            /// <summary>
            /// Comments at stay level; ResGuest has its own Comments list of the same Comment type.
            /// </summary>
            [XmlArray("Comments")]
            [XmlArrayItem(typeof(Comment), ElementName = "Comment")]
            public List<Comment> List_Comment { get; set; }

            [XmlElement("DepositPayments")]
            public DepositPayments DepositPayments { get; set; }

            [XmlElement("Total")]
            public Total Total { get; set; }

            /// <summary>
            /// The property is named List_Taxes, but the items map to Tax elements under a Taxes
            /// wrapper.
            /// </summary>
            [XmlArray("Taxes")]
            [XmlArrayItem(typeof(Tax), ElementName = "Tax")]
            public List<Tax> List_Taxes { get; set; }
        }

        [XmlRoot("RoomType")]
        [System.Serializable()]
        public class RoomType
        {
            /// <summary>
            /// XML attribute names are case-sensitive: this reads RoomID, whereas RatePlan reads
            /// RoomId.
            /// </summary>
            [XmlAttribute("RoomID")]
            public string sRoomId { get; set; }

            /// <summary>
            /// Kept as text, so "2" stays the string "2" and must be converted before any
            /// arithmetic.
            /// </summary>
            [XmlAttribute("NumberOfUnits")]
            public string sNumberOfUnits { get; set; }
        }

        [XmlRoot("RatePlan")]
        [System.Serializable()]
        public class RatePlan
        {
            [XmlAttribute("RoomTypeCode")]
            public string sRoomTypeCode { get; set; }

            /// <summary>
            /// Matches only an attribute spelled RoomId, which differs in case from the RoomID read
            /// by RoomType.
            /// </summary>
            [XmlAttribute("RoomId")]
            public string sRoomId { get; set; }

            [XmlAttribute("NumberOfUnits")]
            public string sNumberOfUnits { get; set; }

            [XmlElement("Commission")]
            public Commission Commission { get; set; }

            [XmlElement("MealsIncluded")]
            public MealsIncluded MealsIncluded { get; set; }
        }

        [XmlRoot("Commission")]
        [System.Serializable()]
        public class Commission
        {
            [XmlAttribute("Percent")]
            public string sPercent { get; set; }
        }

        [XmlRoot("MealsIncluded")]
        [System.Serializable()]
        public class MealsIncluded
        {
            [XmlAttribute("MealPlanCodes")]
            public string sMealPlanCodes { get; set; }
        }

        [XmlRoot("GuestCounts")]
        [System.Serializable()]
        public class GuestCounts
        {
            [XmlAttribute("IsPerRoom")]
            public bool bIsPerRoom { get; set; }

            /// <summary>
            /// Plain XmlElement on a list means GuestCount elements repeat directly under
            /// GuestCounts with no wrapper; two GuestCount siblings yield a list of two.
            /// </summary>
            [XmlElement("GuestCount")]
            public List<GuestCount> List_GuestCount { get; set; }
        }

        [XmlRoot("GuestCount")]
        [System.Serializable()]
        public class GuestCount
        {
            [XmlAttribute("AgeQualifyingCode")]
            public string sAgeQualifyingCode { get; set; }

            [XmlAttribute("Count")]
            public string sCount { get; set; }

            [XmlAttribute("Age")]
            public string sAge { get; set; }
        }

        [XmlRoot("TimeSpan")]
        [System.Serializable()]
        public class TimeSpan
        {
            [XmlAttribute("Start")]
            public string sStart { get; set; }

            [XmlAttribute("End")]
            public string sEnd { get; set; }
        }

        [XmlRoot("BasicPropertyInfo")]
        [System.Serializable()]
        public class BasicPropertyInfo
        {
            [XmlAttribute("HotelCode")]
            public string sHotelCode { get; set; }
        }

        [XmlRoot("Comment")]
        [System.Serializable()]
        public class Comment
        {
            [XmlElement("Text")]
            public string sText { get; set; }

            [XmlAttribute("Name")]
            public string sName { get; set; }

            /// <summary>
            /// ListItem elements repeat directly under Comment, and each becomes one string in
            /// document order; Text, by contrast, is a single child element's content.
            /// </summary>
            [XmlElement("ListItem")]
            public List<string> ListItems { get; set; }
        }

        [XmlRoot("DepositPayments")]
        [System.Serializable()]
        public class DepositPayments
        {
            [XmlElement("GuaranteePayment")]
            public GuaranteePayment GuaranteePayment { get; set; }
        }

        [XmlRoot("GuaranteePayment")]
        [System.Serializable()]
        public class GuaranteePayment
        {
            [XmlElement("AmountPercent")]
            public AmountPercent AmountPercent { get; set; }

            [XmlAttribute("PaymentCode")]
            public string sPaymentCode { get; set; }

            /// <summary>
            /// Uses AddressPayment, which carries only an AdresseeName attribute. The customer
            /// address uses the separate Address class, although both map an element named Address.
            /// </summary>
            [XmlElement("Address")]
            public AddressPayment Address { get; set; }
        }

        [XmlRoot("AmountPercent")]
        [System.Serializable()]
        public class AmountPercent
        {
            [XmlAttribute("Amount")]
            public string sAmount { get; set; }

            [XmlAttribute("CurrencyCode")]
            public string CurrencyCode { get; set; }
        }

        [XmlRoot("Address")]
        [System.Serializable()]
        public class AddressPayment
        {
            [XmlAttribute("AdresseeName")]
            public string sAdresseeName { get; set; }
        }

        [XmlRoot("Total")]
        [System.Serializable()]
        public class Total
        {
            /// <summary>
            /// Currency and both amounts stay strings, so before- and after-tax values are compared
            /// or summed only after the caller parses them.
            /// </summary>
            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }

            [XmlAttribute("AmountAfterTax")]
            public string sAmountAfterTax { get; set; }

            [XmlAttribute("AmountBeforeTax")]
            public string sAmountBeforeTax { get; set; }
        }

        [XmlRoot("Tax")]
        [System.Serializable()]
        public class Tax
        {
            [XmlAttribute("Type")]
            public string sType { get; set; }

            [XmlAttribute("Code")]
            public string sCode { get; set; }

            [XmlAttribute("Amount")]
            public string sAmount { get; set; }

            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }

            [XmlElement("TaxDescription")]
            public TaxDescription TaxDescription { get; set; }
        }

        [XmlRoot("TaxDescription")]
        [System.Serializable()]
        public class TaxDescription
        {
            [XmlElement("Text")]
            public Text Text { get; set; }
        }

        [XmlRoot("Text")]
        [System.Serializable()]
        public class Text
        {
            [XmlAttribute("Language")]
            public string sLanguage { get; set; }

            /// <summary>
            /// XmlText maps the element's inner text, so for &lt;Text
            /// Language="de"&gt;Kurtaxe&lt;/Text&gt; sLanguage gets "de" from the attribute and
            /// sText gets "Kurtaxe" from the content.
            /// </summary>
            [XmlText]
            public string sText { get; set; }
        }

        [XmlRoot("ResGuest")]
        [System.Serializable()]
        public class ResGuest
        {
            /// <summary>
            /// Customer data sits four levels down (Profiles, ProfileInfo, Profile, Customer). Any
            /// missing level leaves a null, so each step needs a null check.
            /// </summary>
            [XmlElement("Profiles")]
            public Profiles Profiles { get; set; }

            [XmlArray("Comments")]
            [XmlArrayItem(typeof(Comment), ElementName = "Comment")]
            public List<Comment> List_Comment { get; set; }
        }

        [XmlRoot("Profiles")]
        [System.Serializable()]
        public class Profiles
        {
            [XmlElement("ProfileInfo")]
            public ProfileInfo ProfileInfo { get; set; }
        }

        [XmlRoot("ProfileInfo")]
        [System.Serializable()]
        public class ProfileInfo
        {
            [XmlElement("Profile")]
            public Profile Profile { get; set; }
        }

        [XmlRoot("Profile")]
        [System.Serializable()]
        public class Profile
        {
            [XmlElement("Customer")]
            public Customer Customer { get; set; }
        }

        [XmlRoot("Customer")]
        [System.Serializable()]
        public class Customer
        {
            [XmlElement("PersonName")]
            public PersonName PersonName { get; set; }

            /// <summary>
            /// Telephone elements repeat directly under Customer without a wrapper, and each
            /// becomes one PhoneTechType/PhoneNumber pair.
            /// </summary>
            [XmlElement("Telephone")]
            public List<Telephone> List_Telephone { get; set; }

            [XmlElement("Email")]
            public string sEmail { get; set; }

            [XmlElement("Address")]
            public Address Address { get; set; }
        }

        [XmlRoot("PersonName")]
        [System.Serializable()]
        public class PersonName
        {
            [XmlElement("NamePrefix")]
            public string sNamePrefix { get; set; }

            [XmlElement("GivenName")]
            public string sGivenName { get; set; }

            [XmlElement("Surname")]
            public string sSurname { get; set; }
        }

        [XmlRoot("Telephone")]
        [System.Serializable()]
        public class Telephone
        {
            [XmlAttribute("PhoneTechType")]
            public string sPhoneTechType { get; set; }

            [XmlAttribute("PhoneNumber")]
            public string sPhoneNumber { get; set; }
        }

        [XmlRoot("Address")]
        [System.Serializable()]
        public class Address
        {
            /// <summary>
            /// Each AddressLine element becomes one list entry, so a two-line street address gives
            /// a list of two strings.
            /// </summary>
            [XmlElement("AddressLine")]
            public List<string> List_AddressLine { get; set; }

            [XmlElement("CityName")]
            public string sCityName { get; set; }

            [XmlElement("PostalCode")]
            public string sPostalCode { get; set; }

            [XmlElement("CountryName")]
            public string sCountryName { get; set; }
        }

        [XmlRoot("ResGlobalInfo")]
        [System.Serializable()]
        public class ResGlobalInfo
        {
            /// <summary>
            /// Maps the HotelReservationIDs wrapper and its HotelReservationID children, each
            /// carrying type, value, source and source-context attributes.
            /// </summary>
            [XmlArray("HotelReservationIDs")]
            [XmlArrayItem(typeof(HotelReservationID), ElementName = "HotelReservationID")]
            public List<HotelReservationID> List_HotelResModifyID { get; set; }
        }

        [XmlRoot("HotelReservationID")]
        [System.Serializable()]
        public class HotelReservationID
        {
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
