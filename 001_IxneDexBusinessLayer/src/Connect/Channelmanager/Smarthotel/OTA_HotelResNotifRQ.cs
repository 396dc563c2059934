/*
 * Maps an OTA_HotelResNotifRQ reservation notification onto nested classes for XmlSerializer, with
 * AnfrageReservierungen as the document root. The root holds POS data and a list of
 * HotelReservation. Each reservation branches into room stays (room types, rates, guest counts,
 * dates, totals) and global info (customer profiles, guarantee, property and reservation IDs).
 * Constructors create most child objects and lists ahead of time, so a freshly built or
 * deserialized tree can be walked without null checks. Members that are not initialized stay null
 * and are left out of the output. Almost every value, including amounts and codes, is kept as the
 * raw XML string, and free text is written as CDATA through a string field paired with an
 * XmlCDataSection property.
 */
namespace IxneDex.BusinessLayer.Connect.Channelmanager.Smarthotel {
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using System.Xml;


    /// <summary>
    /// Enthält alle von Connect.OTA_HotelResNotifRQ notwendigen Strukturen (Klassen, Attribute, Funktionen, usw.)
    /// </summary>
    public class OTA_HotelResNotifRQ {

        /// <summary>
        /// <description> Struktur der Anfrage von Reservierungen </description>
        /// </summary>
        [Serializable()]
        [XmlRoot("OTA_HotelResNotifRQ")]
        public class AnfrageReservierungen {
            /// <summary>
            /// Builds POS, Source and RequestorID through their own constructors, so a sender can
            /// set request.POS.Source.RequestorID.sID right after construction. XmlSerializer also
            /// runs this constructor before reading. A message without a POS element therefore
            /// still yields a non-null POS whose attributes are null.
            /// </summary>
            public AnfrageReservierungen() {
                HotelReservations = new List<HotelReservation>();
                POS = new POS();
            }

            /// <summary>
            /// An empty list still produces an empty HotelReservations wrapper. Each item is
            /// written as a HotelReservation element inside that wrapper, not as a direct child of
            /// the root.
            /// </summary>
            [XmlArray("HotelReservations")]
            [XmlArrayItem(typeof(HotelReservation), ElementName = "HotelReservation")]
            public List<HotelReservation> HotelReservations { get; set; }

            [XmlElement("POS")]
            public POS POS { get; set; }

            /// <summary>
            /// String attributes left null are omitted from the output, so unset header values
            /// produce no attribute at all.
            /// </summary>
            [XmlAttribute("EchoToken")]
            public string sEchoToken { get; set; }

            [XmlAttribute("PrimaryLangID")]
            public string sPrimaryLangID { get; set; }

            [XmlAttribute("Target")]
            public string sTarget { get; set; }

            /// <summary>
            /// The timestamp is kept as text and never parsed here, so its format is whatever the
            /// sender wrote or the caller supplies.
            /// </summary>
            [XmlAttribute("TimeStamp")]
            public string sTimeStamp { get; set; }

            [XmlAttribute("Version")]
            public string sVersion { get; set; }
        }

        /// <summary>
        /// [Serializable] matters only for formatter-based serialization; XmlSerializer does not
        /// need it. The XmlRoot names on these nested classes take effect only when a class is
        /// serialized on its own. Inside the message, the XmlElement or XmlArrayItem name on the
        /// owning property sets the element name.
        /// </summary>
        [Serializable()]
        [XmlRoot("POS")]
        public class POS {
            public POS() {
                Source = new Source();
            }

            [XmlElement("Source")]
            public Source Source { get; set; }
        }

        [Serializable()]
        [XmlRoot("Source")]
        public class Source {
            public Source() {
                RequestorID = new RequestorID();
            }
            [XmlAttribute("AgentDutyCode")]
            public string sAgentDutyCode { get; set; }

            [XmlElement("RequestorID")]
            public RequestorID RequestorID { get; set; }
        }

        [Serializable()]
        [XmlRoot("RequestorID")]
        public class RequestorID {
            /// <summary>
            /// The ID and password are plain attributes of RequestorID. Both stay null, and are
            /// therefore omitted, until a caller sets them.
            /// </summary>
            [XmlAttribute("ID")]
            public string sID { get; set; }

            [XmlAttribute("MessagePassword")]
            public string sMessagePassword { get; set; }
        }

        [Serializable()]
        [XmlRoot("HotelReservation")]
        public class HotelReservation {
            /// <summary>
            /// Creates both lists and ResGlobalInfo up front. A reservation serialized straight
            /// after construction already emits empty RoomStays and ResGuests wrappers plus a
            /// ResGlobalInfo element carrying that class's own defaults.
            /// </summary>
            public HotelReservation() {
                RoomStays = new List<RoomStay>();
                ResGuests = new List<ResGuest>();
                ResGlobalInfo = new ResGlobalInfo();
            }

            [XmlArray("RoomStays")]
            [XmlArrayItem(typeof(RoomStay), ElementName = "RoomStay")]
            public List<RoomStay> RoomStays { get; set; }

            [XmlArray("ResGuests")]
            [XmlArrayItem(typeof(ResGuest), ElementName = "ResGuest")]
            public List<ResGuest> ResGuests { get; set; }

            [XmlElement("ResGlobalInfo")]
            public ResGlobalInfo ResGlobalInfo { get; set; }

            /// <summary>
            /// Status and both date-time values are strings taken as-is; no date parsing or status
            /// checking happens in these classes.
            /// </summary>
            [XmlAttribute("ResStatus")]
            public string sResStatus { get; set; }

            [XmlAttribute("CreateDateTime")]
            public string sCreateDateTime { get; set; }

            [XmlAttribute("LastModifyDateTime")]
            public string sLastModifyDateTime { get; set; }
        }

        [Serializable()]
        [XmlRoot("RoomStay")]
        public class RoomStay {
            /// <summary>
            /// RatePlans, Comments and SpecialRequests are not created here and stay null. They are
            /// omitted from output unless a caller assigns a list, and after reading they remain
            /// null when the message lacks them. The other members start non-null.
            /// </summary>
            public RoomStay() {
                RoomTypes = new List<RoomType>();
                RoomRates = new List<RoomRate>();
                GuestCounts = new List<GuestCount>();
                // This TimeSpan is the nested class holding Start and End strings. The enclosing
                // type's members are found before System.TimeSpan from the using directive.
                TimeSpan = new TimeSpan();
                Total = new Total();
                ResGuestRPHs = new ResGuestRPHs();
            }

            [XmlArray("RoomTypes")]
            [XmlArrayItem(typeof(RoomType), ElementName = "RoomType")]
            public List<RoomType> RoomTypes { get; set; }

            [XmlArray("RoomRates")]
            [XmlArrayItem(typeof(RoomRate), ElementName = "RoomRate")]
            public List<RoomRate> RoomRates { get; set; }

            [XmlArray("RatePlans")]
            [XmlArrayItem(typeof(RatePlan), ElementName = "RatePlan")]
            public List<RatePlan> RatePlans { get; set; }

            /// <summary>
            /// Each GuestCount is one age-code/count pair, so a room with adults and children
            /// carries one entry per age code.
            /// </summary>
            [XmlArray("GuestCounts")]
            [XmlArrayItem(typeof(GuestCount), ElementName = "GuestCount")]
            public List<GuestCount> GuestCounts { get; set; }

            [XmlElement("TimeSpan")]
            public TimeSpan TimeSpan { get; set; }

            [XmlArray("Comments")]
            [XmlArrayItem(typeof(Comment), ElementName = "Comment")]
            public List<Comment> Comments { get; set; }

            [XmlArray("SpecialRequests")]
            [XmlArrayItem(typeof(SpecialRequest), ElementName = "SpecialRequest")]
            public List<SpecialRequest> SpecialRequests { get; set; }

            [XmlElement("Total")]
            public Total Total { get; set; }

            [XmlElement("ResGuestRPHs")]
            public ResGuestRPHs ResGuestRPHs { get; set; }

            /// <summary>
            /// The index is a string despite its i prefix, like every other i-prefixed member here.
            /// Nothing in these classes converts such values to numbers.
            /// </summary>
            [XmlAttribute("IndexNumber")]
            public string iIndexNumber { get; set; }
        }

        [Serializable()]
        [XmlRoot("RoomType")]
        public class RoomType {
            [XmlAttribute("RoomTypeCode")]
            public string iRoomTypeCode { get; set; }

            [XmlAttribute("NumberOfUnits")]
            public string iNumberOfUnits { get; set; }
        }

        [Serializable()]
        [XmlRoot("RoomRate")]
        public class RoomRate {
            /// <summary>
            /// One RoomRate groups any number of Rate entries under a single RatePlanCode. Each
            /// Rate has its own EffectiveDate and Base.
            /// </summary>
            public RoomRate() {
                Rates = new List<Rate>();
            }

            [XmlArray("Rates")]
            [XmlArrayItem(typeof(Rate), ElementName = "Rate")]
            public List<Rate> Rates { get; set; }

            [XmlAttribute("RatePlanCode")]
            public string iRatePlanCode { get; set; }
        }

        [Serializable()]
        [XmlRoot("Rate")]
        public class Rate {
            public Rate() {
                Base = new Base();
            }

            [XmlElement("Base")]
            public Base Base { get; set; }

            [XmlAttribute("EffectiveDate")]
            public string sEffectiveDate { get; set; }
        }

        [Serializable()]
        [XmlRoot("Base")]
        public class Base {
            /// <summary>
            /// Amounts and DecimalPlaces pass through as text, so any scaling implied by
            /// DecimalPlaces is left to the code that reads them. This type also serves as
            /// ResGlobalInfo.Total.
            /// </summary>
            [XmlAttribute("AmountAfterTax")]
            public string iAmountAfterTax { get; set; }

            [XmlAttribute("AmountBeforeTax")]
            public string iAmountBeforeTax { get; set; }

            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }

            [XmlAttribute("DecimalPlaces")]
            public string iDecimalPlaces { get; set; }
        }

        [Serializable()]
        [XmlRoot("RatePlan")]
        public class RatePlan {
            /// <summary>
            /// RatePlan has no attributes of its own. It only wraps the meal-plan and commission
            /// data, and both are created here.
            /// </summary>
            public RatePlan() {
                MealsIncluded = new MealsIncluded();
                Commission = new Commission();
            }

            [XmlElement("MealsIncluded")]
            public MealsIncluded MealsIncluded { get; set; }

            [XmlElement("Commission")]
            public Commission Commission { get; set; }
        }

        [Serializable()]
        [XmlRoot("MealsIncluded")]
        public class MealsIncluded {
            [XmlAttribute("MealPlanCodes")]
            public string iMealPlanCodes { get; set; }
        }

        [Serializable()]
        [XmlRoot("Commission")]
        public class Commission {
            public Commission() {
                CommissionPayableAmount = new CommissionPayableAmount();
            }

            [XmlElement("CommissionPayableAmount")]
            public CommissionPayableAmount CommissionPayableAmount { get; set; }
        }

        [Serializable()]
        [XmlRoot("CommissionPayableAmount")]
        public class CommissionPayableAmount {
            /// <summary>
            /// Commission uses the same three-attribute amount shape as Tax: amount, decimal places
            /// and currency, all as strings.
            /// </summary>
            [XmlAttribute("Amount")]
            public string iAmount { get; set; }

            [XmlAttribute("DecimalPlaces")]
            public string iDecimalPlaces { get; set; }

            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }
        }

        [Serializable()]
        [XmlRoot("GuestCount")]
        public class GuestCount {
            [XmlAttribute("AgeQualifyingCode")]
            public string iAgeQualifyingCode { get; set; }

            [XmlAttribute("Count")]
            public string iCount { get; set; }

            /// <summary>
            /// This is the only typed value in the message. XmlSerializer always writes it as true
            /// or false, even when never set. Reading throws if the attribute holds other text, and
            /// a missing attribute leaves it false.
            /// </summary>
            [XmlAttribute("isPerRoom")]
            public bool isPerRoom { get; set; }
        }

        [Serializable()]
        [XmlRoot("TimeSpan")]
        public class TimeSpan {
            /// <summary>
            /// Start and End are copied verbatim; no date validation or ordering check is done
            /// here.
            /// </summary>
            [XmlAttribute("Start")]
            public string Start { get; set; }

            [XmlAttribute("End")]
            public string End { get; set; }
        }

        [Serializable()]
        [XmlRoot("SpecialRequest")]
        public class SpecialRequest {
            /// <summary>
            /// Holds the raw text. XmlIgnore keeps this field out of the XML, so the element comes
            /// only from the Text property below.
            /// </summary>
            [XmlIgnore]
            public string sCdataText;

            [XmlElement("Text")]
            public XmlCDataSection Text {
                // Each read builds a throwaway XmlDocument only to create a CDATA node, so markup
                // characters in the text are not escaped. The getter always returns a new node, so
                // a Text element is written even when sCdataText is unset.
                get { return new System.Xml.XmlDocument().CreateCDataSection(sCdataText); }
                // When reading, XmlSerializer passes in the CDATA node, and only its string
                // content is kept.
                set { sCdataText = value.Value; }
            }
        }

        [Serializable()]
        [XmlRoot("Total")]
        public class Total {
            public Total() {
                Taxes = new Taxes();
            }

            /// <summary>
            /// Taxes holds one Tax object, not a list, so only a single Tax element maps into it.
            /// </summary>
            [XmlElement("Taxes")]
            public Taxes Taxes { get; set; }

            [XmlAttribute("AmountAfterTax")]
            public string iAmountAfterTax { get; set; }

            [XmlAttribute("AmountBeforeTax")]
            public string iAmountBeforeTax { get; set; }

            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }

            [XmlAttribute("DecimalPlaces")]
            public string iDecimalPlaces { get; set; }
        }

        [Serializable()]
        [XmlRoot("Taxes")]
        public class Taxes {
            public Taxes() {
                Tax = new Tax();
            }

            [XmlElement("Tax")]
            public Tax Tax { get; set; }
        }

        [Serializable()]
        [XmlRoot("Tax")]
        public class Tax {
            [XmlAttribute("Amount")]
            public string iAmount { get; set; }

            [XmlAttribute("DecimalPlaces")]
            public string iDecimalPlaces { get; set; }

            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }
        }

        [Serializable()]
        [XmlRoot("ResGuestRPHs")]
        public class ResGuestRPHs {
            public ResGuestRPHs() {
                ResGuestRPH = new ResGuestRPH();
            }

            /// <summary>
            /// Without an XmlElement attribute, the serializer names this child after the property,
            /// giving ResGuestRPH inside ResGuestRPHs.
            /// </summary>
            public ResGuestRPH ResGuestRPH { get; set; }
        }

        [Serializable()]
        [XmlRoot("ResGuestRPH")]
        public class ResGuestRPH {
            /// <summary>
            /// The RPH value uses the same attribute kind as ResGuest.iResGuestRPH, which is what
            /// allows a stay and a guest to be paired; no pairing is done in these classes.
            /// </summary>
            [XmlAttribute("RPH")]
            public string iRPH { get; set; }
        }

        [Serializable()]
        [XmlRoot("ResGuest")]
        public class ResGuest {
            public ResGuest() {
                // A guest's profiles start as an empty list, so serializing a bare guest emits an
                // empty Profiles wrapper.
                Profiles = new List<ProfileInfo>();
            }

            [XmlArray("Profiles")]
            [XmlArrayItem(typeof(ProfileInfo), ElementName = "ProfileInfo")]
            public List<ProfileInfo> Profiles { get; set; }

            [XmlAttribute("ResGuestRPH")]
            public string iResGuestRPH { get; set; }
        }

        [Serializable()]
        [XmlRoot("ProfileInfo")]
        public class ProfileInfo {
            public ProfileInfo() {
                Profile = new ResGuest_Profile();
            }

            [XmlElement("Profile")]
            public ResGuest_Profile Profile { get; set; }
        }

        /// <summary>
        /// Shares the element names Profile and Customer with the ResGlobalInfo_ variants. Which
        /// class is used depends only on where the element sits: under ResGuest or under
        /// ResGlobalInfo.
        /// </summary>
        [Serializable()]
        [XmlRoot("Profile")]
        public class ResGuest_Profile {
            public ResGuest_Profile() {
                ResGuest_Customer = new ResGuest_Customer();
            }

            [XmlElement("Customer")]
            public ResGuest_Customer ResGuest_Customer { get; set; }
        }

        [Serializable()]
        [XmlRoot("Customer")]
        public class ResGuest_Customer {
            public ResGuest_Customer() {
                PersonName = new PersonName();
            }

            [XmlElement("PersonName")]
            public PersonName PersonName { get; set; }
        }

        [Serializable()]
        [XmlRoot("PersonName")]
        public class PersonName {
            /// <summary>
            /// Both names are plain strings written as CDATA through the properties below. The same
            /// PersonName type serves guest profiles and global profiles.
            /// </summary>
            [XmlIgnore]
            public string sCdataGivenName;
            [XmlIgnore]
            public string sCdataSurname;

            [XmlElement("GivenName")]
            public XmlCDataSection GivenName {
                // Follows the same CDATA pattern as SpecialRequest.Text. A Surname or GivenName
                // element is always written, because each getter returns a new node.
                get { return new System.Xml.XmlDocument().CreateCDataSection(sCdataGivenName); }
                set { sCdataGivenName = value.Value; }
            }
            [XmlElement("Surname")]
            public XmlCDataSection Surname {
                get { return new System.Xml.XmlDocument().CreateCDataSection(sCdataSurname); }
                set { sCdataSurname = value.Value; }
            }
        }

        [Serializable()]
        [XmlRoot("ResGlobalInfo")]
        public class ResGlobalInfo {
            /// <summary>
            /// Comments and Guarantee stay null and are omitted unless set. Profiles, Total,
            /// BasicPropertyInfo and HotelReservationIDs always exist after construction.
            /// </summary>
            public ResGlobalInfo() {
                Profiles = new List<ResGlobalInfo_ProfileInfo>();
                Total = new Base();
                BasicPropertyInfo = new BasicPropertyInfo();
                HotelReservationIDs = new List<HotelReservationID>();
            }

            [XmlArray("Profiles")]
            [XmlArrayItem(typeof(ResGlobalInfo_ProfileInfo), ElementName = "ProfileInfo")]
            public List<ResGlobalInfo_ProfileInfo> Profiles { get; set; }

            [XmlArray("Comments")]
            [XmlArrayItem(typeof(Comment), ElementName = "Comment")]
            public List<Comment> Comments { get; set; }

            [XmlElement("Guarantee")]
            public Guarantee Guarantee { get; set; }

            /// <summary>
            /// Total reuses Base, so the global total carries the four amount attributes. Unlike
            /// the Total under RoomStay, it has no Taxes child.
            /// </summary>
            [XmlElement("Total")]
            public Base Total { get; set; }

            [XmlElement("BasicPropertyInfo")]
            public BasicPropertyInfo BasicPropertyInfo { get; set; }

            [XmlArray("HotelReservationIDs")]
            [XmlArrayItem(typeof(HotelReservationID), ElementName = "HotelReservationID")]
            public List<HotelReservationID> HotelReservationIDs { get; set; }
        }

        [Serializable()]
        [XmlRoot("ProfileInfo")]
        public class ResGlobalInfo_ProfileInfo {
            public ResGlobalInfo_ProfileInfo() {
                Profile = new ResGlobalInfo_Profile();
            }

            [XmlElement("Profile")]
            public ResGlobalInfo_Profile Profile { get; set; }
        }

        [Serializable()]
        [XmlRoot("Profile")]
        public class ResGlobalInfo_Profile {
            public ResGlobalInfo_Profile() {
                ResGlobalInfo_Customer = new ResGlobalInfo_Customer();
            }

            [XmlElement("Customer")]
            public ResGlobalInfo_Customer ResGlobalInfo_Customer { get; set; }

            /// <summary>
            /// The profile type is kept as text, like the other codes.
            /// </summary>
            [XmlAttribute("ProfileType")]
            public string iProfileType { get; set; }
        }

        [Serializable()]
        [XmlRoot("Customer")]
        public class ResGlobalInfo_Customer {
            /// <summary>
            /// PersonName, Telephone and Address are created up front, so a customer always
            /// serializes those three elements. Email stays null and is omitted unless set.
            /// </summary>
            public ResGlobalInfo_Customer() {
                PersonName = new PersonName();
                Telephone = new Telephone();
                Address = new Address();
            }

            [XmlElement("PersonName")]
            public PersonName PersonName { get; set; }

            [XmlElement("Telephone")]
            public Telephone Telephone { get; set; }

            /// <summary>
            /// Email and the Address parts are child elements holding text rather than attributes.
            /// Null values are left out.
            /// </summary>
            [XmlElement("Email")]
            public string sEmail { get; set; }

            [XmlElement("Address")]
            public Address Address { get; set; }

            [XmlAttribute("Gender")]
            public string sGender { get; set; }

            [XmlAttribute("BirthDate")]
            public string sBirthDate { get; set; }
        }

        [Serializable()]
        [XmlRoot("Telephone")]
        public class Telephone {
            [XmlAttribute("PhoneNumber")]
            public string sPhoneNumber { get; set; }
        }

        [Serializable()]
        [XmlRoot("Address")]
        public class Address {
            [XmlElement("StreetNmbr")]
            public string sStreetNmbr { get; set; }

            [XmlElement("CityName")]
            public string sCityName { get; set; }

            [XmlElement("PostalCode")]
            public string sPostalCode { get; set; }

            [XmlElement("CountryName")]
            public string sCountryName { get; set; }

            [XmlElement("CompanyName")]
            public string sCompanyName { get; set; }
        }

        [Serializable()]
        [XmlRoot("Comment")]
        public class Comment {
            [XmlIgnore]
            public string sCdataText;

            [XmlElement("Text")]
            public XmlCDataSection Text {
                get { return new System.Xml.XmlDocument().CreateCDataSection(sCdataText); }
                set { sCdataText = value.Value; }
            }
        }

        [Serializable()]
        [XmlRoot("Guarantee")]
        public class Guarantee {
            public Guarantee() {
                // Creating GuaranteesAccepted and PaymentCard here means that once a Guarantee is
                // assigned, the card attributes can be set without further allocation.
                GuaranteesAccepted = new GuaranteesAccepted();
            }

            [XmlElement("GuaranteesAccepted")]
            public GuaranteesAccepted GuaranteesAccepted { get; set; }
        }

        [Serializable()]
        [XmlRoot("GuaranteesAccepted")]
        public class GuaranteesAccepted {
            public GuaranteesAccepted() {
                PaymentCard = new PaymentCard();
            }

            [XmlElement("PaymentCard")]
            public PaymentCard PaymentCard { get; set; }
        }

        [Serializable()]
        [XmlRoot("PaymentCard")]
        public class PaymentCard {
            [XmlAttribute("CardHolderName")]
            public string sCardHolderName { get; set; }

            [XmlAttribute("CardCode")]
            public string sCardCode { get; set; }

            /// <summary>
            /// The card number is a string, so its digits are kept exactly as received, including
            /// leading zeros.
            /// </summary>
            [XmlAttribute("CardNumber")]
            public string ulongCardNumber { get; set; }

            [XmlAttribute("SeriesCode")]
            public string iSeriesCode { get; set; }

            [XmlAttribute("ExpireDate")]
            public string sExpireDate { get; set; }
        }

        [Serializable()]
        [XmlRoot("PaymentCard")]
        public class BasicPropertyInfo {
            /// <summary>
            /// Only the hotel code is mapped. Inside a message this element is named
            /// BasicPropertyInfo, taken from the XmlElement on ResGlobalInfo.
            /// </summary>
            [XmlAttribute("HotelCode")]
            public string sHotelCode { get; set; }
        }

        [Serializable()]
        [XmlRoot("HotelReservationID")]
        public class HotelReservationID {
            /// <summary>
            /// A reservation can carry several IDs, each pairing a value with its type as two
            /// strings.
            /// </summary>
            [XmlAttribute("ResID_Value")]
            public string sResID_Value { get; set; }

            [XmlAttribute("ResID_Type")]
            public string sResID_Type { get; set; }
        }

    }
}
