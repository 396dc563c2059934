/*
 * XML object model for an OTA_HotelResNotifRQ hotel reservation notification, read and written
 * with XmlSerializer. Reservierungen is the document root; from there the tree runs POS → Source →
 * RequestorID, and HotelReservations → each Reservierung with its room stays, services, guests and
 * global info. Constructors create every nested object and list up front, so a freshly built tree
 * can be filled in without null checks, and a deserialized tree keeps those defaults where the XML
 * has no matching element. Every value except Service.iQuantity is kept as raw text, so no dates,
 * amounts or counts are parsed or checked here.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.IxneDex.v1
{
    /// <summary>
    /// Only a container for the nested types. The outer class has no members, and the XML root
    /// element comes from Reservierungen.
    /// </summary>
    public class OTA_HotelResNotifRQ
    {
        #region Classes
        /// <summary>
        /// Serializing or deserializing Reservierungen produces or reads the
        /// &lt;OTA_HotelResNotifRQ&gt; document element.
        /// </summary>
        [Serializable, XmlRoot("OTA_HotelResNotifRQ")]
        public class Reservierungen
        {
            /// <summary>
            /// Both members are created here, so serializing an empty instance still writes a POS
            /// chain and an empty &lt;HotelReservations/&gt; wrapper.
            /// </summary>
            public Reservierungen()
            {
                this.List_Reservierung = new List<Reservierung>();
                this.POS = new POS();
            }
            #region Properties
            [XmlAttribute("EchoToken")]
            public string EchoToken { get; set; }
            [XmlAttribute("PrimaryLangID")]
            public string PrimaryLangID { get; set; }
            [XmlAttribute("Target")]
            public string Target { get; set; }
            /// <summary>
            /// Copied to and from the attribute as text, with no date formatting or parsing.
            /// </summary>
            [XmlAttribute("TimeStamp")]
            public string TimeStamp { get; set; }
            [XmlAttribute("Version")]
            public string Version { get; set; }
            [XmlElement("POS")]
            public POS POS { get; set; }
            /// <summary>
            /// XmlArray writes the &lt;HotelReservations&gt; wrapper, and XmlArrayItem names each
            /// entry &lt;HotelReservation&gt;.
            /// </summary>
            [XmlArray("HotelReservations")]
            [XmlArrayItem(typeof(Reservierung), ElementName = "HotelReservation")]
            public List<Reservierung> List_Reservierung { get; set; }
            #endregion
        }
        /// <summary>
        /// POS, Source and RequestorID form a fixed one-path chain whose only value is
        /// RequestorID.ID. Each constructor creates the next link, so POS.Source.RequestorID.ID can
        /// be set directly.
        /// </summary>
        [Serializable, XmlRoot("POS")]
        public class POS
        {
            public POS()
            {
                this.Source = new Source();
            }
            [XmlElement("Source")]
            public Source Source { get; set; }
        }
        [Serializable, XmlRoot("Source")]
        public class Source
        {
            public Source()
            {
                this.RequestorID = new RequestorID();
            }
            [XmlElement("RequestorID")]
            public RequestorID RequestorID { get; set; }
        }
        [Serializable, XmlRoot("RequestorID")]
        public class RequestorID
        {
            #region Properties
            [XmlAttribute("ID")]
            public string ID { get; set; }
            #endregion
        }
        /// <summary>
        /// One reservation with its room stays, services, guests and ResGlobalInfo. The constructor
        /// creates all three lists and the global info object, so these members are non-null after
        /// construction.
        /// </summary>
        [Serializable, XmlRoot("HotelReservation")]
        public class Reservierung
        {
            public Reservierung()
            {
                this.List_Zimmer = new List<Zimmer>();
                this.List_Service = new List<Service>();
                this.List_ResGuest = new List<ResGuest>();
                this.AllgemeineInformationen = new AllgemeineInformationen();
            }
            #region Properties
            /// <summary>
            /// CreateDateTime and ResStatus are taken as plain strings, with no check on format or
            /// allowed values.
            /// </summary>
            [XmlAttribute("CreateDateTime")]
            public string sErstelltDatum { get; set; }
            [XmlAttribute("ResStatus")]
            public string sResStatus { get; set; }
            [XmlArray("RoomStays")]
            [XmlArrayItem(typeof(Zimmer), ElementName = "RoomStay")]
            public List<Zimmer> List_Zimmer { get; set; }
            [XmlArray("Services")]
            [XmlArrayItem(typeof(Service), ElementName = "Service")]
            public List<Service> List_Service { get; set; }
            [XmlArray("ResGuests")]
            [XmlArrayItem(typeof(ResGuest), ElementName = "ResGuest")]
            public List<ResGuest> List_ResGuest { get; set; }
            [XmlElement("ResGlobalInfo")]
            public AllgemeineInformationen AllgemeineInformationen { get; set; }
            #endregion
        }
        /// <summary>
        /// One room stay. Room types, rates and guest counts are lists, while the total, date range
        /// and hotel code are single objects.
        /// </summary>
        [Serializable, XmlRoot("RoomStay")]
        public class Zimmer
        {
            public Zimmer()
            {
                this.List_ZimmerTyp = new List<ZimmerTyp>();
                this.List_ZimmerRate = new List<ZimmerRate>();
                this.List_AnzahlGaeste = new List<AnzahlGaeste>();
                this.Total = new Total();
                // TimeSpan here is the nested class declared below, not System.TimeSpan. The
                // nested type hides the imported System type inside this class.
                this.TimeSpan = new TimeSpan();
                this.AllgemeineInfo = new BasicPropertyInfo();
            }
            #region Properties
            [XmlArray("RoomTypes")]
            [XmlArrayItem(typeof(ZimmerTyp), ElementName = "RoomType")]
            public List<ZimmerTyp> List_ZimmerTyp { get; set; }
            [XmlArray("RoomRates")]
            [XmlArrayItem(typeof(ZimmerRate), ElementName = "RoomRate")]
            public List<ZimmerRate> List_ZimmerRate { get; set; }
            [XmlArray("GuestCounts")]
            [XmlArrayItem(typeof(AnzahlGaeste), ElementName = "GuestCount")]
            public List<AnzahlGaeste> List_AnzahlGaeste { get; set; }
            [XmlElement("Total")]
            public Total Total { get; set; }
            /// <summary>
            /// Maps the &lt;TimeSpan Start=".." End=".."&gt; element through the nested class. Both
            /// bounds are strings, so the stay dates are never parsed.
            /// </summary>
            [XmlElement("TimeSpan")]
            public TimeSpan TimeSpan { get; set; }
            [XmlElement("BasicPropertyInfo")]
            public BasicPropertyInfo AllgemeineInfo { get; set; }

            #endregion
        }
        /// <summary>
        /// Holds the RoomTypeCode attribute under the property name sMapping. Code that reads the
        /// room type code must use that name.
        /// </summary>
        [Serializable, XmlRoot("RoomType")]
        public class ZimmerTyp
        {
            #region Properties
            [XmlAttribute("RoomTypeCode")]
            public string sMapping { get; set; }
            #endregion
        }
        /// <summary>
        /// A rate entry tied to the EffectiveDate attribute, carrying its own Total. A stay can
        /// hold several of these next to the stay-level Total.
        /// </summary>
        [Serializable, XmlRoot("RoomRate")]
        public class ZimmerRate
        {
            public ZimmerRate()
            {
                this.Total = new Total();
            }
            #region Properties
            [XmlAttribute("EffectiveDate")]
            public string sDatum { get; set; }
            [XmlElement("Total")]
            public Total Total { get; set; }
            #endregion
        }   
        /// <summary>
        /// Reused for the stay total, each room rate total and each service price. A change here
        /// affects all three XML locations.
        /// </summary>
        [Serializable, XmlRoot("Total")]
        public class Total
        {
            #region Properties
            /// <summary>
            /// The amount, decimal places and currency are stored as text exactly as written. Any
            /// numeric use has to parse sBetragBrutto and sDezimalstellen itself.
            /// </summary>
            [XmlAttribute("AmountAfterTax")]
            public string sBetragBrutto { get; set; }
            [XmlAttribute("DecimalPlaces")]
            public string sDezimalstellen { get; set; }
            [XmlAttribute("CurrencyCode")]
            public string sWaehrung { get; set; }
            #endregion
        }
        [Serializable, XmlRoot("TimeSpan")]
        public class TimeSpan
        {
            #region Properties
            [XmlAttribute("Start")]
            public string sStart { get; set; }
            [XmlAttribute("End")]
            public string sEnde { get; set; }
            #endregion
        }
        /// <summary>
        /// Each GuestCount entry keeps the count, the age qualifying code and the age as separate
        /// strings. None of them is converted to a number.
        /// </summary>
        [Serializable, XmlRoot("GuestCount")]
        public class AnzahlGaeste
        {
            #region Properties
            [XmlAttribute("Count")]
            public string sAnzahlGaeste { get; set; }
            [XmlAttribute("AgeQualifyingCode")]
            public string sAgeQualifyingCode { get; set; }
            [XmlAttribute("Age")]
            public string sAlter { get; set; }
            #endregion
        }
        [Serializable, XmlRoot("BasicPropertyInfo")]
        public class BasicPropertyInfo
        {
            #region Properties
            [XmlAttribute("HotelCode")]
            public string sHotelId { get; set; }
        }
            #endregion
        /// <summary>
        /// The comment text is a child &lt;Text&gt; element, not an attribute. A &lt;Comment&gt;
        /// without &lt;Text&gt; leaves sText null.
        /// </summary>
        [Serializable, XmlRoot("Comment")]
        public class Kommentar
        {
            #region Properties
            [XmlElement("Text")]
            public string sText { get; set; }
            #endregion
        }
        /// <summary>
        /// One booked service. Its Price wraps a Total, and the constructor creates both so
        /// Price.Total can be filled without extra allocations.
        /// </summary>
        [Serializable, XmlRoot("Service")]
        public class Service
        {
            public Service()
            {
                this.Price = new Price();
            }
            #region Properties
            [XmlAttribute("ServiceInventoryCode")]
            public string sServiceInventoryCode { get; set; }
            [XmlAttribute("ServicePricingType")]
            public string sServicePricingType { get; set; }
            /// <summary>
            /// The only non-string value in the model. Because it is an int, Quantity="0" is
            /// written when it is unset, and deserializing a non-integer Quantity value makes
            /// XmlSerializer fail.
            /// </summary>
            [XmlAttribute("Quantity")]
            public int iQuantity { get; set; }
            [XmlElement("Price")]
            public Price Price { get; set; }
            #endregion
        }
        [Serializable, XmlRoot("Price")]
        public class Price
        {
            public Price()
            {
                this.Total = new Total();
            }
            [XmlElement("Total")]
            public Total Total { get; set; }
        }
        /// <summary>
        /// A guest, reached through the
        /// &lt;ResGuests&gt;/&lt;ResGuest&gt;/&lt;Profiles&gt;/&lt;ProfileInfo&gt;/&lt;Profile&gt;/&lt;Customer&gt;
        /// path. Only the birth date and name are mapped on that Customer.
        /// </summary>
        [Serializable, XmlRoot("ResGuest")]
        public class ResGuest
        {
            public ResGuest()
            {
                this.List_ProfileInfo = new List<ProfileInfoGast>();
            }
            #region Properties
            [XmlArray("Profiles")]
            [XmlArrayItem(typeof(ProfileInfoGast), ElementName = "ProfileInfo")]
            public List<ProfileInfoGast> List_ProfileInfo { get; set; }
            #endregion
        }
        /// <summary>
        /// ProfileInfoGast and ProfileInfoBesteller map to the same element names. The containing
        /// property decides which class is used: guest profiles use the Gast types, and
        /// ResGlobalInfo profiles use the Besteller types.
        /// </summary>
        [Serializable, XmlRoot("ProfileInfo")]
        public class ProfileInfoGast
        {
            public ProfileInfoGast()
            {
                this.Profile = new ProfileGast();
            }
            #region Properties
            [XmlElement("Profile")]
            public ProfileGast Profile { get; set; }
            #endregion
        }                               
        [Serializable, XmlRoot("Profile")]
        public class ProfileGast
        {
            public ProfileGast()
            {
                this.Customer = new CustomerGast();
            }
            #region Properties
            [XmlElement("Customer")]
            public CustomerGast Customer { get; set; }
            #endregion
        }
        [Serializable, XmlRoot("Customer")]
        public class CustomerGast
        {
            public CustomerGast()
            {
                this.PersonName = new PersonNameGast();
            }
            #region Properties
            [XmlAttribute("BirthDate")]
            public string sGeburtsdatum { get; set; }
            [XmlElement("PersonName")]
            public PersonNameGast PersonName { get; set; }
            #endregion
        }
        [Serializable, XmlRoot("PersonName")]
        public class PersonNameGast
        {
            #region Properties
            [XmlElement("GivenName")]
            public string sVorname { get; set; }
            [XmlElement("Surname")]
            public string sNachname { get; set; }
            [XmlElement("NamePrefix")]
            public string sAnrede { get; set; }
            #endregion
        }
        /// <summary>
        /// Global reservation data: comments, reservation IDs and the orderer's profiles. All three
        /// lists are created in the constructor.
        /// </summary>
        [Serializable, XmlRoot("ResGlobalInfo")]
        public class AllgemeineInformationen
        {
            public AllgemeineInformationen()
            {
                this.List_Kommentar = new List<Kommentar>();
                this.List_HotelReservationID = new List<HotelReservationID>();
                this.List_ProfileInfo = new List<ProfileInfoBesteller>();
            }
            #region Properties
            [XmlArray("Comments")]
            [XmlArrayItem(typeof(Kommentar), ElementName = "Comment")]
            public List<Kommentar> List_Kommentar { get; set; }
            [XmlArray("HotelReservationIDs")]
            [XmlArrayItem(typeof(HotelReservationID), ElementName = "HotelReservationID")]
            public List<HotelReservationID> List_HotelReservationID { get; set; }
            /// <summary>
            /// Uses the same &lt;Profiles&gt;/&lt;ProfileInfo&gt; names as
            /// ResGuest.List_ProfileInfo but holds ProfileInfoBesteller entries. These carry
            /// contact and address data as well as the name.
            /// </summary>
            [XmlArray("Profiles")]
            [XmlArrayItem(typeof(ProfileInfoBesteller), ElementName = "ProfileInfo")]
            public List<ProfileInfoBesteller> List_ProfileInfo { get; set; }
            #endregion
        }
        [Serializable, XmlRoot("HotelReservationID")]
        public class HotelReservationID
        {
            #region Properties
            /// <summary>
            /// ResID_Value and ResID_Source are kept together in one HotelReservationID entry. A
            /// reservation may carry several of these in its list.
            /// </summary>
            [XmlAttribute("ResID_Value")]
            public string sResID_Value { get; set; }
            [XmlAttribute("ResID_Source")]
            public string sResID_Source { get; set; }
            #endregion
        }
        [Serializable, XmlRoot("ProfileInfo")]
        public class ProfileInfoBesteller
        {
            public ProfileInfoBesteller()
            {
                this.Profile = new ProfileBesteller();
            }
            #region Properties
            [XmlElement("Profile")]
            public ProfileBesteller Profile { get; set; }
            #endregion
        }
        [Serializable, XmlRoot("Profile")]
        public class ProfileBesteller
        {
            public ProfileBesteller()
            {
                this.Customer = new CustomerBesteller();
            }
            #region Properties
            [XmlElement("Customer")]
            public CustomerBesteller Customer { get; set; }
            #endregion
        }
        /// <summary>
        /// The orderer's customer record: name, telephone, email, address and birth date. The
        /// constructor creates the name, telephone and address objects, and the email and birth
        /// date stay null until set.
        /// </summary>
        [Serializable, XmlRoot("Customer")]
        public class CustomerBesteller
        {
            public CustomerBesteller()
            {
                this.PersonName = new PersonNameBesteller();
                this.Telephone = new Telephone();
                this.Address = new Address();
            }
            #region Properties
            /// <summary>
            /// The child elements are serialized in declaration order, so reordering these
            /// properties changes the order of PersonName, Telephone, Email and Address in the
            /// output.
            /// </summary>
            [XmlElement("PersonName")]
            public PersonNameBesteller PersonName { get; set; }
            [XmlElement("Telephone")]
            public Telephone Telephone { get; set; }
            [XmlElement("Email")]
            public string sEmail { get; set; }
            [XmlElement("Address")]
            public Address Address { get; set; }
            [XmlAttribute("BirthDate")]
            public string sGeburtsdatum { get; set; }
            #endregion
            
        }
        [Serializable, XmlRoot("PersonName")]
        public class PersonNameBesteller
        {
            #region Properties
            [XmlElement("GivenName")]
            public string sVorname { get; set; }
            [XmlElement("Surname")]
            public string sNachname { get; set; }
            [XmlElement("NamePrefix")]
            public string sAnrede { get; set; }
            /// <summary>
            /// NameTitle exists only on the orderer's name. PersonNameGast has no title.
            /// </summary>
            [XmlElement("NameTitle")]
            public string sTitel { get; set; }
            #endregion
        }
        [Serializable, XmlRoot("Telephone")]
        public class Telephone
        {
            #region Properties
            /// <summary>
            /// The phone number is an attribute of &lt;Telephone&gt;, not element text.
            /// </summary>
            [XmlAttribute("PhoneNumber")]
            public string sTelefonnummer { get; set; }
            #endregion
        }
        [Serializable, XmlRoot("Address")]
        public class Address
        {
            public Address()
            {
                this.Land = new Land();
            }
            #region Properties
            [XmlElement("AddressLine")]
            public string sAdresse { get; set; }
            [XmlElement("CityName")]
            public string sOrt { get; set; }
            [XmlElement("PostalCode")]
            public string sPlz { get; set; }
            [XmlElement("CompanyName")]
            public string sFirma { get; set; }
            /// <summary>
            /// The country is mapped as a &lt;CountryName&gt; element object, not a string. Only
            /// its Code attribute is captured, and any text inside &lt;CountryName&gt; is not read.
            /// </summary>
            [XmlElement("CountryName")]
            public Land Land { get; set; }
            #endregion
        }
        [Serializable, XmlRoot("CountryName")]
        public class Land
        {
            #region Properties
            [XmlAttribute("Code")]
            public string sCode { get; set; }
            #endregion
        }
        #endregion
    }
}
