/*
 * Describes an OTA_HotelResNotifRQ message as plain classes for XmlSerializer: Reservierungen is
 * the document root, holding header attributes, a POS/Source/RequestorID chain and a
 * HotelReservations list, and each Reservierung fans out into room stays, services, guests and a
 * ResGlobalInfo block. Every leaf value, including dates, amounts and counts, is held as a string
 * and written or read as text unchanged, so formatting and parsing belong to the callers.
 * Constructors pre-create nested objects and lists, so callers can fill deep paths without null
 * checks, and those defaults stay in place when a document being read lacks the element.
 * XmlSerializer needs each type's public parameterless constructor and writes child elements in
 * the order the properties are declared.
 */
namespace IxneDex.BusinessLayer.Webservice.IxneDex.v1
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// Has no members of its own; it only groups the nested message types, which are referenced as
    /// OTA_HotelResNotifRQ.Reservierungen and so on.
    /// </summary>
    public class OTA_HotelResNotifRQ
    {
        public OTA_HotelResNotifRQ()
        {
        }

        /// <summary>
        /// Root of the message: its XmlRoot makes a serialized instance start with an
        /// OTA_HotelResNotifRQ element, and the five header properties below become attributes of
        /// that element.
        /// </summary>
        [Serializable]
        [XmlRoot("OTA_HotelResNotifRQ")]
        public class Reservierungen
        {
            /// <summary>
            /// Creating POS and the list here means a new instance already serializes with a POS
            /// element holding an empty Source and RequestorID chain, plus an empty
            /// HotelReservations wrapper.
            /// </summary>
            public Reservierungen()
            {
                List_Reservierung = new List<Reservierung>();
                this.POS = new POS();
            }

            /// <summary>
            /// Header attributes are plain text, and a string left null is left out of the output,
            /// so an unset header produces no attribute rather than an empty one.
            /// </summary>
            [XmlAttribute("EchoToken")]
            public string EchoToken
            {
                get;
                set;
            }

            [XmlAttribute("PrimaryLangID")]
            public string PrimaryLangID
            {
                get;
                set;
            }

            [XmlAttribute("Target")]
            public string Target
            {
                get;
                set;
            }

            [XmlAttribute("TimeStamp")]
            public string TimeStamp
            {
                get;
                set;
            }

            [XmlAttribute("Version")]
            public string Version
            {
                get;
                set;
            }

            /// <summary>
            /// Setting this to null drops the POS element from the output; after reading a message
            /// without POS, it still holds the instance made by the constructor.
            /// </summary>
            [XmlElement("POS")]
            public POS POS
            {
                get;
                set;
            }

            /// <summary>
            /// XmlArray plus XmlArrayItem wrap the list: two entries become a HotelReservations
            /// element with two HotelReservation children, an empty list still writes the empty
            /// wrapper, and a null list writes none.
            /// </summary>
            [XmlArray("HotelReservations")]
            [XmlArrayItem(typeof(Reservierung), ElementName = "HotelReservation")]
            public List<Reservierung> List_Reservierung
            {
                get;
                set;
            }
        }

        /// <summary>
        /// XmlRoot on this and the other nested types only names the element when the type itself
        /// is serialized as the document root; inside a parent, the name comes from the parent's
        /// XmlElement or XmlArrayItem attribute.
        /// </summary>
        [Serializable]
        [XmlRoot("POS")]
        public class POS
        {
            public POS()
            {
                this.Source = new Source();
            }

            [XmlElement("Source")]
            public Source Source
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlRoot("Source")]
        public class Source
        {
            public Source()
            {
                this.RequestorID = new RequestorID();
            }

            [XmlElement("RequestorID")]
            public RequestorID RequestorID
            {
                get;
                set;
            }
        }

        /// <summary>
        /// The constructor does no work, so ID and both password attributes start null and are
        /// emitted only after a caller assigns them.
        /// </summary>
        [Serializable]
        [XmlRoot("RequestorID")]
        public class RequestorID
        {
            [XmlAttribute("ID")]
            public string ID
            {
                get;
                set;
            }

            /// <summary>
            /// MessagePassword and MessagePasswort are separate attributes: each is written only
            /// when non-null, and reading fills only the one whose exact attribute name appears.
            /// </summary>
            [XmlAttribute("MessagePassword")]
            public string MessagePassword
            {
                get;
                set;
            }

            [XmlAttribute("MessagePasswort")]
            public string MessagePasswort
            {
                get;
                set;
            }

            public RequestorID()
            {
            }
        }

        /// <summary>
        /// One reservation, written as a HotelReservation element with CreateDateTime and ResStatus
        /// attributes, followed by RoomStays, Services, ResGuests and ResGlobalInfo in that order.
        /// </summary>
        [Serializable]
        [XmlRoot("HotelReservation")]
        public class Reservierung
        {
            /// <summary>
            /// The three lists and ResGlobalInfo are created up front, so a reservation with
            /// nothing added still serializes empty RoomStays, Services and ResGuests wrappers plus
            /// a ResGlobalInfo element holding its own empty wrappers.
            /// </summary>
            public Reservierung()
            {
                List_Zimmer = new List<Zimmer>();
                List_Service = new List<Service>();
                List_ResGuest = new List<ResGuest>();
                this.AllgemeineInformationen = new AllgemeineInformationen();
            }

            /// <summary>
            /// The creation time is kept as text and copied into the attribute verbatim; no date
            /// format is applied or checked here.
            /// </summary>
            [XmlAttribute("CreateDateTime")]
            public string sErstelltDatum
            {
                get;
                set;
            }

            [XmlAttribute("ResStatus")]
            public string sResStatus
            {
                get;
                set;
            }

            [XmlArray("RoomStays")]
            [XmlArrayItem(typeof(Zimmer), ElementName = "RoomStay")]
            public List<Zimmer> List_Zimmer
            {
                get;
                set;
            }

            [XmlArray("Services")]
            [XmlArrayItem(typeof(Service), ElementName = "Service")]
            public List<Service> List_Service
            {
                get;
                set;
            }

            [XmlArray("ResGuests")]
            [XmlArrayItem(typeof(ResGuest), ElementName = "ResGuest")]
            public List<ResGuest> List_ResGuest
            {
                get;
                set;
            }

            [XmlElement("ResGlobalInfo")]
            public AllgemeineInformationen AllgemeineInformationen
            {
                get;
                set;
            }
        }

        /// <summary>
        /// One room stay, whose child elements are written in declaration order: RoomTypes,
        /// RoomRates, GuestCounts, Total, TimeSpan, BasicPropertyInfo.
        /// </summary>
        [Serializable]
        [XmlRoot("RoomStay")]
        public class Zimmer
        {
            public Zimmer()
            {
                List_ZimmerTyp = new List<ZimmerTyp>();
                List_ZimmerRate = new List<ZimmerRate>();
                List_AnzahlGaeste = new List<AnzahlGaeste>();
                this.Total = new Total();
                // Inside these nested classes the simple name TimeSpan means the nested TimeSpan
                // class below, which takes precedence over System.TimeSpan from the using
                // directive; code here that needs the framework type must write System.TimeSpan.
                this.TimeSpan = new TimeSpan();
                AllgemeineInfo = new BasicPropertyInfo();
            }

            [XmlArray("RoomTypes")]
            [XmlArrayItem(typeof(ZimmerTyp), ElementName = "RoomType")]
            public List<ZimmerTyp> List_ZimmerTyp
            {
                get;
                set;
            }

            [XmlArray("RoomRates")]
            [XmlArrayItem(typeof(ZimmerRate), ElementName = "RoomRate")]
            public List<ZimmerRate> List_ZimmerRate
            {
                get;
                set;
            }

            [XmlArray("GuestCounts")]
            [XmlArrayItem(typeof(AnzahlGaeste), ElementName = "GuestCount")]
            public List<AnzahlGaeste> List_AnzahlGaeste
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

            /// <summary>
            /// The property shares its type's name; it serializes as a TimeSpan element whose Start
            /// and End attributes are plain strings.
            /// </summary>
            [XmlElement("TimeSpan")]
            public TimeSpan TimeSpan
            {
                get;
                set;
            }

            [XmlElement("BasicPropertyInfo")]
            public BasicPropertyInfo AllgemeineInfo
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Carries only the RoomTypeCode attribute, so each entry in RoomTypes is a RoomType
        /// element with no content.
        /// </summary>
        [Serializable]
        [XmlRoot("RoomType")]
        public class ZimmerTyp 
        {
            [XmlAttribute("RoomTypeCode")]
            public string sMapping
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlRoot("RoomRate")]
        public class ZimmerRate
        {
            /// <summary>
            /// Pre-creating Total means every RoomRate built by this constructor is written with a
            /// Total child, even when all of its attributes are null.
            /// </summary>
            public ZimmerRate()
            {
                this.Total = new Total();
            }

            [XmlAttribute("EffectiveDate")]
            public string sDatum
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
        }

        /// <summary>
        /// Used by room stays, room rates and service prices; each of those constructors creates
        /// its own instance, so each use writes its own Total element.
        /// </summary>
        [Serializable]
        [XmlRoot("Total")]
        public class Total
        {
            /// <summary>
            /// AmountAfterTax, DecimalPlaces and CurrencyCode are three independent strings;
            /// nothing here checks that the amount agrees with the decimal places or converts
            /// between them.
            /// </summary>
            [XmlAttribute("AmountAfterTax")]
            public string sBetragBrutto
            {
                get;
                set;
            }

            [XmlAttribute("DecimalPlaces")]
            public string sDezimalstellen
            {
                get;
                set;
            }

            [XmlAttribute("CurrencyCode")]
            public string sWaehrung
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlRoot("TimeSpan")]
        public class TimeSpan
        {
            [XmlAttribute("Start")]
            public string sStart
            {
                get;
                set;
            }

            [XmlAttribute("End")]
            public string sEnde
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Count, AgeQualifyingCode and Age are each optional attributes; for example, setting only
        /// Count to "2" writes a GuestCount element with just Count="2".
        /// </summary>
        [Serializable]
        [XmlRoot("GuestCount")]
        public class AnzahlGaeste
        {
            [XmlAttribute("Count")]
            public string sAnzahlGaeste
            {
                get;
                set;
            }

            [XmlAttribute("AgeQualifyingCode")]
            public string sAgeQualifyingCode
            {
                get;
                set;
            }

            [XmlAttribute("Age")]
            public string sAlter
            {
                get;
                set;
            }
        }

        /// <summary>
        /// HotelCode is the only attribute written on BasicPropertyInfo.
        /// </summary>
        [Serializable]
        [XmlRoot("BasicPropertyInfo")]
        public class BasicPropertyInfo
        {
            [XmlAttribute("HotelCode")]
            public string sHotelId
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Text is a child element, not an attribute, so a comment serializes as a Comment element
        /// containing a Text element, and a null text leaves the Comment element empty.
        /// </summary>
        [Serializable]
        [XmlRoot("Comment")]
        public class Kommentar
        {
            [XmlElement("Text")]
            public string sText
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Service attributes come before its Price child; Quantity is a string like the other
        /// values, so a count of 3 is given as "3".
        /// </summary>
        [Serializable]
        [XmlRoot("Service")]
        public class Service
        {
            public Service()
            {
                this.Price = new Price();
            }

            [XmlAttribute("ServiceInventoryCode")]
            public string sServiceInventoryCode
            {
                get;
                set;
            }

            [XmlAttribute("ServicePricingType")]
            public string sServicePricingType
            {
                get;
                set;
            }

            [XmlAttribute("Quantity")]
            public string iQuantity
            {
                get;
                set;
            }

            [XmlElement("Price")]
            public Price Price
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Price only wraps a Total, giving the nesting Service, Price, Total; its constructor
        /// creates that Total, so the chain from a new Service is complete.
        /// </summary>
        [Serializable]
        [XmlRoot("Price")]
        public class Price
        {
            public Price()
            {
                this.Total = new Total();
            }

            [XmlElement("Total")]
            public Total Total
            {
                get;
                set;
            }
        }

        /// <summary>
        /// A guest entry whose profiles use the Gast types; these share the element names
        /// ProfileInfo, Profile, Customer and PersonName with the Besteller types under
        /// ResGlobalInfo but have a different shape, so the two chains cannot be swapped.
        /// </summary>
        [Serializable]
        [XmlRoot("ResGuest")]
        public class ResGuest
        {
            public ResGuest()
            {
                List_ProfileInfo = new List<ProfileInfoGast>();
            }

            [XmlArray("Profiles")]
            [XmlArrayItem(typeof(ProfileInfoGast), ElementName = "ProfileInfo")]
            public List<ProfileInfoGast> List_ProfileInfo
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlRoot("ProfileInfo")]
        public class ProfileInfoGast
        {
            /// <summary>
            /// Together with the ProfileGast and CustomerGast constructors, this builds the full
            /// ProfileInfo, Profile, Customer, PersonName chain, so a new entry can take a name
            /// through Profile.Customer.PersonName at once.
            /// </summary>
            public ProfileInfoGast()
            {
                Profile = new ProfileGast();
            }

            [XmlElement("Profile")]
            public ProfileGast Profile
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlRoot("Profile")]
        public class ProfileGast
        {
            public ProfileGast()
            {
                Customer = new CustomerGast();
            }

            [XmlElement("Customer")]
            public CustomerGast Customer
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlRoot("Customer")]
        public class CustomerGast
        {
            public CustomerGast()
            {
                PersonName = new PersonNameGast();
            }

            /// <summary>
            /// DateOfBirth is an attribute on Customer, whereas the name parts sit in child
            /// elements of PersonName.
            /// </summary>
            [XmlAttribute("DateOfBirth")]
            public string sGeburtsdatum
            {
                get;
                set;
            }

            [XmlElement("PersonName")]
            public PersonNameGast PersonName
            {
                get;
                set;
            }
        }

        /// <summary>
        /// GivenName, Surname and NamePrefix are written as child elements in that order, and each
        /// one is omitted while null.
        /// </summary>
        [Serializable]
        [XmlRoot("PersonName")]
        public class PersonNameGast
        {
            [XmlElement("GivenName")]
            public string sVorname
            {
                get;
                set;
            }

            [XmlElement("Surname")]
            public string sNachname
            {
                get;
                set;
            }

            [XmlElement("NamePrefix")]
            public string sAnrede
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlRoot("ResGlobalInfo")]
        public class AllgemeineInformationen
        {
            /// <summary>
            /// All three lists start empty, so Comments, HotelReservationIDs and Profiles are
            /// written as empty wrapper elements until entries are added.
            /// </summary>
            public AllgemeineInformationen()
            {
                List_Kommentar = new List<Kommentar>();
                List_HotelReservationID = new List<HotelReservationID>();
                List_ProfileInfo = new List<ProfileInfoBesteller>();
            }

            [XmlArray("Comments")]
            [XmlArrayItem(typeof(Kommentar), ElementName = "Comment")]
            public List<Kommentar> List_Kommentar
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

            /// <summary>
            /// Uses the same Profiles and ProfileInfo element names as ResGuest, but here the items
            /// are ProfileInfoBesteller, which lead to a Customer with phone, email and address.
            /// </summary>
            [XmlArray("Profiles")]
            [XmlArrayItem(typeof(ProfileInfoBesteller), ElementName = "ProfileInfo")]
            public List<ProfileInfoBesteller> List_ProfileInfo
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Both values are attributes of one HotelReservationID element, so each list entry pairs a
        /// ResID_Value with its ResID_Source.
        /// </summary>
        [Serializable]
        [XmlRoot("HotelReservationID")]
        public class HotelReservationID
        {
            [XmlAttribute("ResID_Value")]
            public string sResID_Value
            {
                get;
                set;
            }

            [XmlAttribute("ResID_Source")]
            public string sResID_Source
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlRoot("ProfileInfo")]
        public class ProfileInfoBesteller
        {
            public ProfileInfoBesteller()
            {
                Profile = new ProfileBesteller();
            }

            [XmlElement("Profile")]
            public ProfileBesteller Profile
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlRoot("Profile")]
        public class ProfileBesteller
        {
            public ProfileBesteller()
            {
                Customer = new CustomerBesteller();
            }

            [XmlElement("Customer")]
            public CustomerBesteller Customer
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlRoot("Customer")]
        public class CustomerBesteller
        {
            /// <summary>
            /// Telephone and Address are pre-created, so a customer written without contact data
            /// still yields empty Telephone and Address elements, the latter containing an empty
            /// CountryName; Email is a string and is omitted while null.
            /// </summary>
            public CustomerBesteller()
            {
                PersonName = new PersonNameBesteller();
                this.Telephone = new Telephone();
                this.Address = new Address();
            }

            [XmlElement("PersonName")]
            public PersonNameBesteller PersonName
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
            /// Written between Telephone and Address, following declaration order.
            /// </summary>
            [XmlElement("Email")]
            public string sEmail
            {
                get;
                set;
            }

            [XmlElement("Address")]
            public Address Address
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Adds NameTitle after the three name parts that PersonNameGast also has.
        /// </summary>
        [Serializable]
        [XmlRoot("PersonName")]
        public class PersonNameBesteller
        {
            [XmlElement("GivenName")]
            public string sVorname
            {
                get;
                set;
            }

            [XmlElement("Surname")]
            public string sNachname
            {
                get;
                set;
            }

            [XmlElement("NamePrefix")]
            public string sAnrede
            {
                get;
                set;
            }

            [XmlElement("NameTitle")]
            public string sTitel
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlRoot("Telephone")]
        public class Telephone
        {
            /// <summary>
            /// The phone number is an attribute of Telephone, not its text content.
            /// </summary>
            [XmlAttribute("PhoneNumber")]
            public string sTelefonnummer
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Output order is AddressLine, CityName, PostalCode, CompanyName, CountryName; the four
        /// text parts are child elements, not attributes.
        /// </summary>
        [Serializable]
        [XmlRoot("Address")]
        public class Address
        {
            public Address()
            {
                this.Land = new Land();
            }

            [XmlElement("AddressLine")]
            public string sAdresse
            {
                get;
                set;
            }

            [XmlElement("CityName")]
            public string sOrt
            {
                get;
                set;
            }

            [XmlElement("PostalCode")]
            public string sPlz
            {
                get;
                set;
            }

            [XmlElement("CompanyName")]
            public string sFirma
            {
                get;
                set;
            }

            /// <summary>
            /// The country is an element named CountryName, and its value lives in the Code
            /// attribute of Land; Land has no text content, so only that attribute appears.
            /// </summary>
            [XmlElement("CountryName")]
            public Land Land
            {
                get;
                set;
            }
        }

        /// <summary>
        /// No constructor sets Code, so it stays null, and its attribute is omitted, until a caller
        /// assigns it.
        /// </summary>
        [Serializable]
        [XmlRoot("CountryName")]
        public class Land
        {
            [XmlAttribute("Code")]
            public string sCode
            {
                get;
                set;
            }
        }
    }
}
