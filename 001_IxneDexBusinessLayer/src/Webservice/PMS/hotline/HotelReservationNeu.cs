/*
 * Models a hotel reservation as a tree of classes that XmlSerializer maps to and from a
 * HotelReservation XML document. The element and attribute names come from the Xml* attributes,
 * not from the property names. Reservierung is the root: it holds a UniqueId, lists of RoomStay,
 * Service and ResGuest entries, and a ResGlobalInfo block, and each of these nests further wrapper
 * types down to string-valued attributes and elements. Every leaf value is a string, so dates,
 * counts, amounts and codes pass through exactly as written in the XML, with no parsing or
 * checking. Most constructors pre-build their child objects, so a new tree can be filled by
 * walking property chains without null checks; the few object members left unset stay null and are
 * omitted from the output.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.PMS.hotline
{
    /// <summary>
    /// Serves only as a container for the nested types: it declares no data members of its own, and
    /// no reservation data lives on an instance of it.
    /// </summary>
    public class HotelReservationNeu
    {
        #region Haupt

        /// <summary>
        /// Root type of the document: XmlRoot names the outermost element HotelReservation, so a
        /// serializer created for this type reads and writes &lt;HotelReservation ...&gt; whatever
        /// the class is called. The XmlInclude entries register the listed nested types with the
        /// serializer.
        /// </summary>
        [Serializable]
        [XmlInclude(typeof(HotelReservationNeu.Id))]
        [XmlInclude(typeof(HotelReservationNeu.ZimmerInformationen.Zimmer))]
        [XmlInclude(typeof(HotelReservationNeu.Zusatzleistungen.Zusatzleistung))]
        [XmlInclude(typeof(HotelReservationNeu.GaesteInformationen.Gaeste))]
        [XmlInclude(typeof(HotelReservationNeu.AllgemeineInformationen.Informationen))]
        [XmlRoot(ElementName = "HotelReservation")]
        public class Reservierung
        {
            /// <summary>
            /// Creates UniqueId, the RoomStays and ResGuests lists and ResGlobalInfo up front. A
            /// new reservation serialized as is therefore yields empty &lt;UniqueId /&gt;,
            /// &lt;RoomStays /&gt; and &lt;ResGuests /&gt; elements plus a ResGlobalInfo filled
            /// with its own pre-built children. XmlSerializer calls this constructor before
            /// reading, so if any of these elements is missing from the input, the empty instance
            /// stays in place rather than null. List_Zusatzleistung is not created here and stays
            /// null until it is assigned or read.
            /// </summary>
            public Reservierung()
            {
                this.Id = new HotelReservationNeu.Id();

                this.List_Zimmer = new List<HotelReservationNeu.ZimmerInformationen.Zimmer>();
                this.List_Gaeste = new List<HotelReservationNeu.GaesteInformationen.Gaeste>();
                this.Informationen = new HotelReservationNeu.AllgemeineInformationen.Informationen();
            }

            /// <summary>
            /// The timestamps and the status are kept as raw attribute text and no date format is
            /// enforced. A null value omits the attribute, while an empty string writes it as an
            /// empty attribute.
            /// </summary>
            [XmlAttribute("PrebookingDateTime")]
            public string sVormerkung { get; set; }

            [XmlAttribute("LastModifyDateTime")]
            public string sBearbeitet { get; set; }

            [XmlAttribute("CreateDateTime")]
            public string sErstellt { get; set; }

            [XmlAttribute("ResStatus")]
            public string sReservierungsStatus { get; set; }

            [XmlElement(ElementName = "UniqueId")]
            public Id Id { get; set; }

            /// <summary>
            /// XmlArray together with XmlArrayItem produces a wrapper with one child per entry: two
            /// rooms give &lt;RoomStays&gt;&lt;RoomStay .../&gt;&lt;RoomStay
            /// .../&gt;&lt;/RoomStays&gt;. An empty list still writes an empty &lt;RoomStays /&gt;,
            /// because the list itself is not null.
            /// </summary>
            [XmlArray(ElementName = "RoomStays")]
            [XmlArrayItem(ElementName = "RoomStay", Type = typeof(ZimmerInformationen.Zimmer))]
            public List<HotelReservationNeu.ZimmerInformationen.Zimmer> List_Zimmer { get; set; }

            /// <summary>
            /// Left null by the constructor. With nothing assigned, the Services wrapper is omitted
            /// from the output, and after reading XML that has no Services element the property is
            /// null. Callers adding a service must create the list first.
            /// </summary>
            [XmlArray(ElementName = "Services")]
            [XmlArrayItem(ElementName = "Service", Type = typeof(Zusatzleistungen.Zusatzleistung))]
            public List<HotelReservationNeu.Zusatzleistungen.Zusatzleistung> List_Zusatzleistung { get; set; }

            /// <summary>
            /// The item name ResGuest given here is what appears inside ResGuests; the XmlRoot on
            /// Gaeste only applies when that type is serialized on its own.
            /// </summary>
            [XmlArray(ElementName = "ResGuests")]
            [XmlArrayItem(ElementName = "ResGuest", Type = typeof(GaesteInformationen.Gaeste))]
            public List<HotelReservationNeu.GaesteInformationen.Gaeste> List_Gaeste { get; set; }

            [XmlElement(ElementName = "ResGlobalInfo")]
            public HotelReservationNeu.AllgemeineInformationen.Informationen Informationen { get; set; }
        }

        /// <summary>
        /// Identifier of the whole reservation, written as &lt;UniqueId ID="..." Type="..."/&gt;,
        /// with both values as plain strings.
        /// </summary>
        [Serializable]
        [XmlRoot("UniqueId")]
        public class Id
        {
            [XmlAttribute("ID")]
            public string sID { get; set; }

            [XmlAttribute("Type")]
            public string sTyp { get; set; }

            /// <summary>
            /// XmlSerializer needs a public parameterless constructor to create instances while
            /// reading. The empty constructors throughout these classes meet that requirement and
            /// leave all string properties null.
            /// </summary>
            public Id()
            {
            }
        }

        #endregion Haupt

        /// <summary>
        /// Groups the types that make up one RoomStay; like the outer container, it carries no data
        /// and no serialization attributes of its own.
        /// </summary>
        public class ZimmerInformationen
        {
            public ZimmerInformationen()
            {
            }

            /// <summary>
            /// One entry of Reservierung.List_Zimmer. Apart from the two string attributes, each
            /// member is a nested element: RoomTypes, GuestCounts, the RoomRates list, TimeSpan, a
            /// Total and BasicPropertyInfo. Room type, occupancy, rates, dates and hotel identity
            /// for the stay therefore all sit under this one element.
            /// </summary>
            [Serializable]
            [XmlInclude(typeof(ZimmerTypen))]
            [XmlInclude(typeof(ZimmerGaeste))]
            [XmlInclude(typeof(ZimmerRate))]
            [XmlInclude(typeof(ZimmerZeitraum))]
            [XmlInclude(typeof(ZimmerPreis))]
            [XmlInclude(typeof(ZimmerHotelInfo))]
            [XmlRoot("RoomStay")]
            public class Zimmer
            {
                /// <summary>
                /// Pre-builds every child object, and the chain continues inside them: ZimmerTypen
                /// creates a ZimmerTyp, which creates a ZimmerBeschreibung. Code can therefore set
                /// ZimmerTypen.ZimmerTyp.ZimmerBeschreibung.sName on a fresh instance without null
                /// checks. The rate list starts empty, so a new Zimmer writes &lt;RoomRates /&gt;
                /// until rates are added.
                /// </summary>
                public Zimmer()
                {
                    this.ZimmerTypen = new HotelReservationNeu.ZimmerInformationen.ZimmerTypen();
                    this.ZimmerGaeste = new HotelReservationNeu.ZimmerInformationen.ZimmerGaeste();

                    this.List_ZimmerRate = new List<HotelReservationNeu.ZimmerInformationen.ZimmerRate>();

                    this.ZimmerZeitraum = new HotelReservationNeu.ZimmerInformationen.ZimmerZeitraum();
                    this.ZimmerPreis = new HotelReservationNeu.ZimmerInformationen.ZimmerPreis();
                    this.ZimmerHotelInfo = new HotelReservationNeu.ZimmerInformationen.ZimmerHotelInfo();
                }

                /// <summary>
                /// Index and status are attribute strings. Nothing here ties IndexNumber to the
                /// entry's position in List_Zimmer, so the value is whatever the caller or the
                /// input document supplies.
                /// </summary>
                [XmlAttribute("IndexNumber")]
                public string sIndex { get; set; }

                [XmlAttribute("RoomStayStatus")]
                public string sStatus { get; set; }

                [XmlElement(ElementName = "RoomTypes")]
                public HotelReservationNeu.ZimmerInformationen.ZimmerTypen ZimmerTypen { get; set; }

                [XmlElement(ElementName = "GuestCounts")]
                public HotelReservationNeu.ZimmerInformationen.ZimmerGaeste ZimmerGaeste { get; set; }

                /// <summary>
                /// Unlike GuestCounts, this list gets a RoomRates wrapper with one RoomRate child
                /// per entry. Each ZimmerRate carries its own Rates/Rate/Total amount, in addition
                /// to the stay-level Total below.
                /// </summary>
                [XmlArray(ElementName = "RoomRates")]
                [XmlArrayItem(ElementName = "RoomRate", Type = typeof(HotelReservationNeu.ZimmerInformationen.ZimmerRate))]
                public List<HotelReservationNeu.ZimmerInformationen.ZimmerRate> List_ZimmerRate { get; set; }

                [XmlElement(ElementName = "TimeSpan")]
                public HotelReservationNeu.ZimmerInformationen.ZimmerZeitraum ZimmerZeitraum { get; set; }

                /// <summary>
                /// Uses the same ZimmerPreis type as Rate.ZimmerPreis, so both the stay total and
                /// each rate total are written as &lt;Total CurrencyCode="..."
                /// AmountAfterTax="..."/&gt;. A change to ZimmerPreis changes both.
                /// </summary>
                [XmlElement(ElementName = "Total")]
                public HotelReservationNeu.ZimmerInformationen.ZimmerPreis ZimmerPreis { get; set; }

                [XmlElement(ElementName = "BasicPropertyInfo")]
                public HotelReservationNeu.ZimmerInformationen.ZimmerHotelInfo ZimmerHotelInfo { get; set; }
            }

            /// <summary>
            /// Wrapper holding a single RoomType rather than a list; its constructor creates that
            /// ZimmerTyp.
            /// </summary>
            [Serializable]
            [XmlInclude(typeof(ZimmerTyp))]
            [XmlRoot("RoomTypes")]
            public class ZimmerTypen
            {
                public ZimmerTypen()
                {
                    this.ZimmerTyp = new HotelReservationNeu.ZimmerInformationen.ZimmerTyp();
                }

                [XmlElement(ElementName = "RoomType")]
                public HotelReservationNeu.ZimmerInformationen.ZimmerTyp ZimmerTyp { get; set; }
            }

            [Serializable]
            [XmlInclude(typeof(ZimmerBeschreibung))]
            [XmlRoot("RoomType")]
            public class ZimmerTyp
            {
                public ZimmerTyp()
                {
                    this.ZimmerBeschreibung = new HotelReservationNeu.ZimmerInformationen.ZimmerBeschreibung();
                }

                /// <summary>
                /// Room type code and unit count are both strings, so NumberOfUnits is not checked
                /// as a number.
                /// </summary>
                [XmlAttribute("RoomTypeCode")]
                public string sZimmerCode { get; set; }

                [XmlAttribute("NumberOfUnits")]
                public string sAnzahl { get; set; }

                [XmlElement(ElementName = "RoomDescription")]
                public HotelReservationNeu.ZimmerInformationen.ZimmerBeschreibung ZimmerBeschreibung { get; set; }
            }

            /// <summary>
            /// Room description holding only a Name attribute; ZimmerTyp's constructor creates it
            /// empty.
            /// </summary>
            [Serializable]
            [XmlRoot("RoomDescription")]
            public class ZimmerBeschreibung
            {
                [XmlAttribute("Name")]
                public string sName { get; set; }

                public ZimmerBeschreibung()
                {
                }
            }

            /// <summary>
            /// Occupancy for one stay: the IsPerRoom flag is stored as text, and the individual
            /// counts go into GastAnzahl.
            /// </summary>
            [Serializable]
            [XmlInclude(typeof(ZimmerGast))]
            [XmlRoot("GuestCounts")]
            public class ZimmerGaeste
            {
                public ZimmerGaeste()
                {
                    this.GastAnzahl = new List<HotelReservationNeu.ZimmerInformationen.ZimmerGast>();
                }

                [XmlAttribute("IsPerRoom")]
                public string sProZimmer { get; set; }

                /// <summary>
                /// XmlElement on a list, with no XmlArray, writes the entries directly inside
                /// GuestCounts with no extra wrapper. Two entries give &lt;GuestCounts
                /// IsPerRoom="..."&gt;&lt;GuestCount Count="2" .../&gt;&lt;GuestCount Count="1"
                /// Age="5" .../&gt;&lt;/GuestCounts&gt;. An empty list writes no GuestCount
                /// children at all.
                /// </summary>
                [XmlElement(ElementName = "GuestCount")]
                public List<HotelReservationNeu.ZimmerInformationen.ZimmerGast> GastAnzahl { get; set; }
            }

            /// <summary>
            /// One occupancy line: count, age-qualifying code and age, all kept as strings and
            /// written as attributes of GuestCount.
            /// </summary>
            [Serializable]
            [XmlRoot("GuestCount")]
            public class ZimmerGast
            {
                [XmlAttribute("Count")]
                public string sAnzahlGaeste { get; set; }

                [XmlAttribute("AgeQualifyingCode")]
                public string sCodeAlter { get; set; }

                [XmlAttribute("Age")]
                public string sAlter { get; set; }

                public ZimmerGast()
                {
                }
            }

            /// <summary>
            /// One RoomRate entry, with plan identifiers and validity dates as attributes and the
            /// price nested as Rates/Rate/Total. The constructor creates that chain, so the amount
            /// can be set directly via Raten.Rate.ZimmerPreis.sBetrag.
            /// </summary>
            [Serializable]
            [XmlInclude(typeof(Raten))]
            [XmlRoot("RoomRate")]
            public class ZimmerRate
            {
                public ZimmerRate()
                {
                    this.Raten = new HotelReservationNeu.ZimmerInformationen.Raten();
                }

                /// <summary>
                /// Only the attribute names given here (RatePlanID, RatePlanCode, ArrTypeCode,
                /// ExpireDate, EffectiveDate) appear in the XML. Renaming a property leaves the
                /// document unchanged, while changing one of these names changes what is read and
                /// written.
                /// </summary>
                [XmlAttribute("RatePlanID")]
                public string sArrangementNummer { get; set; }

                [XmlAttribute("RatePlanCode")]
                public string sVerpflegungAlt { get; set; }

                [XmlAttribute("ArrTypeCode")]
                public string sVerpflegungNeu { get; set; }

                [XmlAttribute("ExpireDate")]
                public string sDatumEnde { get; set; }

                [XmlAttribute("EffectiveDate")]
                public string sDatumStart { get; set; }

                [XmlElement(ElementName = "Rates")]
                public HotelReservationNeu.ZimmerInformationen.Raten Raten { get; set; }
            }

            /// <summary>
            /// Holds one Rate, not a list. Through its constructor and Rate's constructor, a new
            /// Raten already contains an empty Total element.
            /// </summary>
            [Serializable]
            [XmlInclude(typeof(Rate))]
            [XmlRoot("Rates")]
            public class Raten
            {
                public Raten()
                {
                    this.Rate = new HotelReservationNeu.ZimmerInformationen.Rate();
                }

                [XmlElement(ElementName = "Rate")]
                public HotelReservationNeu.ZimmerInformationen.Rate Rate { get; set; }
            }

            /// <summary>
            /// A Rate whose only content is its Total; the constructor creates that ZimmerPreis, so
            /// Rate.ZimmerPreis is not null on a fresh instance.
            /// </summary>
            [Serializable]
            [XmlInclude(typeof(ZimmerPreis))]
            [XmlRoot("Rate")]
            public class Rate
            {
                public Rate()
                {
                    this.ZimmerPreis = new ZimmerInformationen.ZimmerPreis();
                }

                [XmlElement(ElementName = "Total")]
                public HotelReservationNeu.ZimmerInformationen.ZimmerPreis ZimmerPreis { get; set; }
            }

            /// <summary>
            /// Amount and currency are raw strings, so AmountAfterTax is written exactly as stored;
            /// the decimal separator and rounding are left to whoever fills it.
            /// </summary>
            [Serializable]
            [XmlRoot("Total")]
            public class ZimmerPreis
            {
                [XmlAttribute("CurrencyCode")]
                public string sWaehrung { get; set; }

                [XmlAttribute("AmountAfterTax")]
                public string sBetrag { get; set; }

                public ZimmerPreis()
                {
                }
            }

            /// <summary>
            /// Start, End and Duration are independent strings: nothing computes Duration from
            /// Start and End, and nothing checks them against each other.
            /// </summary>
            [Serializable]
            [XmlRoot("TimeSpan")]
            public class ZimmerZeitraum
            {
                [XmlAttribute("End")]
                public string sEnde { get; set; }

                [XmlAttribute("Start")]
                public string sStart { get; set; }

                [XmlAttribute("Duration")]
                public string sDauer { get; set; }

                public ZimmerZeitraum()
                {
                }
            }

            /// <summary>
            /// Identifies the hotel for this stay through the HotelName and HotelCode attributes
            /// under BasicPropertyInfo.
            /// </summary>
            [Serializable]
            [XmlRoot("BasicPropertyInfo")]
            public class ZimmerHotelInfo
            {
                [XmlAttribute("HotelName")]
                public string sHotelname { get; set; }

                [XmlAttribute("HotelCode")]
                public string sHotelId { get; set; }

                public ZimmerHotelInfo()
                {
                }
            }
        }

        /// <summary>
        /// Groups the types for the additional services listed under Services.
        /// </summary>
        public class Zusatzleistungen
        {
            public Zusatzleistungen()
            {
            }

            /// <summary>
            /// One Service entry, with description, quantity, inventory code and pricing type as
            /// attribute strings. Its price sits in Price/Total and is pre-built by the
            /// constructor, so ZusatzleistungPreise.ZusatzleistungPreis.sBetrag can be set
            /// directly.
            /// </summary>
            [Serializable]
            [XmlInclude(typeof(ZusatzleistungPreise))]
            [XmlRoot("Service")]
            public class Zusatzleistung
            {
                public Zusatzleistung()
                {
                    this.ZusatzleistungPreise = new HotelReservationNeu.Zusatzleistungen.ZusatzleistungPreise();
                }

                [XmlAttribute("Description")]
                public string sBezeichnung { get; set; }

                [XmlAttribute("Quantity")]
                public string sAnzahl { get; set; }

                [XmlAttribute("ServiceInventoryCode")]
                public string sArtikelnummer { get; set; }

                [XmlAttribute("ServicePricingType")]
                public string sPreisberechnung { get; set; }

                [XmlElement(ElementName = "Price")]
                public HotelReservationNeu.Zusatzleistungen.ZusatzleistungPreise ZusatzleistungPreise { get; set; }
            }

            [Serializable]
            [XmlInclude(typeof(ZusatzleistungPreis))]
            [XmlRoot("Price")]
            public class ZusatzleistungPreise
            {
                public ZusatzleistungPreise()
                {
                    this.ZusatzleistungPreis = new HotelReservationNeu.Zusatzleistungen.ZusatzleistungPreis();
                }

                [XmlElement(ElementName = "Total")]
                public HotelReservationNeu.Zusatzleistungen.ZusatzleistungPreis ZusatzleistungPreis { get; set; }
            }

            /// <summary>
            /// Same attributes as ZimmerPreis but a separate type, so the two can be changed
            /// independently.
            /// </summary>
            [Serializable]
            [XmlRoot("Total")]
            public class ZusatzleistungPreis
            {
                [XmlAttribute("CurrencyCode")]
                public string sWaehrung { get; set; }

                [XmlAttribute("AmountAfterTax")]
                public string sBetrag { get; set; }

                public ZusatzleistungPreis()
                {
                }
            }
        }

        /// <summary>
        /// Groups the guest types used under ResGuests. AllgemeineInformationen has a parallel set
        /// for the ResGlobalInfo profiles. The two sets differ: only GaesteName has DateOfBirth,
        /// and only GaesteGastProfil has ProfileType.
        /// </summary>
        public class GaesteInformationen
        {
            public GaesteInformationen()
            {
            }

            /// <summary>
            /// One ResGuest, whose only content is the fixed chain
            /// Profiles/ProfileInfo/Profile/Customer; each level holds one child that its parent's
            /// constructor creates. A guest's surname is reached as
            /// GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sNachname
            /// and is written at ResGuest/Profiles/ProfileInfo/Profile/Customer/PersonName/Surname.
            /// </summary>
            [Serializable]
            [XmlInclude(typeof(GaesteGastProfile))]
            [XmlRoot("ResGuests")]
            public class Gaeste
            {
                public Gaeste()
                {
                    this.GaesteGastProfile = new HotelReservationNeu.GaesteInformationen.GaesteGastProfile();
                }

                [XmlElement(ElementName = "Profiles")]
                public HotelReservationNeu.GaesteInformationen.GaesteGastProfile GaesteGastProfile { get; set; }
            }

            [Serializable]
            [XmlInclude(typeof(GaesteGastProfileInfo))]
            [XmlRoot("Profiles")]
            public class GaesteGastProfile
            {
                public GaesteGastProfile()
                {
                    this.GaesteGastProfileInfo = new HotelReservationNeu.GaesteInformationen.GaesteGastProfileInfo();
                }

                [XmlElement(ElementName = "ProfileInfo")]
                public HotelReservationNeu.GaesteInformationen.GaesteGastProfileInfo GaesteGastProfileInfo { get; set; }
            }

            [Serializable]
            [XmlInclude(typeof(GaesteGastProfil))]
            [XmlRoot("ProfileInfo")]
            public class GaesteGastProfileInfo
            {
                public GaesteGastProfileInfo()
                {
                    this.GaesteGastProfil = new HotelReservationNeu.GaesteInformationen.GaesteGastProfil();
                }

                [XmlElement(ElementName = "Profile")]
                public HotelReservationNeu.GaesteInformationen.GaesteGastProfil GaesteGastProfil { get; set; }
            }

            /// <summary>
            /// ProfileType is kept as a string attribute on Profile; the guest data itself sits in
            /// the Customer child.
            /// </summary>
            [Serializable]
            [XmlInclude(typeof(GaesteGastInfo))]
            [XmlRoot("Profile")]
            public class GaesteGastProfil
            {
                public GaesteGastProfil()
                {
                    this.GaesteGastInfo = new HotelReservationNeu.GaesteInformationen.GaesteGastInfo();
                }

                [XmlAttribute("ProfileType")]
                public string sTyp { get; set; }

                [XmlElement(ElementName = "Customer")]
                public HotelReservationNeu.GaesteInformationen.GaesteGastInfo GaesteGastInfo { get; set; }
            }

            /// <summary>
            /// Customer block: gender as an attribute, and name, phone, email and address as child
            /// elements. The constructor pre-builds PersonName, Telephone and Address (whose own
            /// constructor adds CountryName). sEmail is a plain string, so the Email element is
            /// omitted while it is null.
            /// </summary>
            [Serializable]
            [XmlInclude(typeof(GaesteName))]
            [XmlInclude(typeof(GaesteTelefon))]
            [XmlInclude(typeof(GaesteAdresse))]
            [XmlRoot("Customer")]
            public class GaesteGastInfo
            {
                public GaesteGastInfo()
                {
                    this.GaesteAdresse = new HotelReservationNeu.GaesteInformationen.GaesteAdresse();
                    this.GaesteName = new HotelReservationNeu.GaesteInformationen.GaesteName();
                    this.GaesteTelefon = new HotelReservationNeu.GaesteInformationen.GaesteTelefon();
                }

                [XmlAttribute("Gender")]
                public string sGeschlecht { get; set; }

                [XmlElement(ElementName = "PersonName")]
                public HotelReservationNeu.GaesteInformationen.GaesteName GaesteName { get; set; }

                [XmlElement(ElementName = "Telephone")]
                public HotelReservationNeu.GaesteInformationen.GaesteTelefon GaesteTelefon { get; set; }

                /// <summary>
                /// A string marked XmlElement becomes element text, as in
                /// &lt;Email&gt;value&lt;/Email&gt;, instead of an attribute.
                /// </summary>
                [XmlElement(ElementName = "Email")]
                public string sEmail { get; set; }

                [XmlElement(ElementName = "Address")]
                public HotelReservationNeu.GaesteInformationen.GaesteAdresse GaesteAdresse { get; set; }
            }

            /// <summary>
            /// Name parts are element text, not attributes. DateOfBirth is a string too, so its
            /// format is whatever the source delivers.
            /// </summary>
            [Serializable]
            [XmlRoot("PersonName")]
            public class GaesteName
            {
                [XmlElement(ElementName = "NamePrefix")]
                public string sAnrede { get; set; }

                [XmlElement(ElementName = "GivenName")]
                public string sVorname { get; set; }

                [XmlElement(ElementName = "Surname")]
                public string sNachname { get; set; }

                [XmlElement(ElementName = "DateOfBirth")]
                public string sGeburtstag { get; set; }

                public GaesteName()
                {
                }
            }

            [Serializable]
            [XmlRoot("Telephone")]
            public class GaesteTelefon
            {
                [XmlAttribute("PhoneNumber")]
                public string sTelefonnummer { get; set; }

                public GaesteTelefon()
                {
                }
            }

            /// <summary>
            /// Postal address: street, city, postal code and company are text elements, and the
            /// country is a nested element that carries both a code and a display text.
            /// </summary>
            [Serializable]
            [XmlInclude(typeof(GaesteLand))]
            [XmlRoot("Address")]
            public class GaesteAdresse
            {
                public GaesteAdresse()
                {
                    this.GaesteLand = new HotelReservationNeu.GaesteInformationen.GaesteLand();
                }

                [XmlElement(ElementName = "AddressLine")]
                public string sStrasse { get; set; }

                [XmlElement(ElementName = "CityName")]
                public string sOrt { get; set; }

                [XmlElement(ElementName = "PostalCode")]
                public string sPlz { get; set; }

                [XmlElement(ElementName = "CountryName")]
                public HotelReservationNeu.GaesteInformationen.GaesteLand GaesteLand { get; set; }

                [XmlElement(ElementName = "CompanyName")]
                public string sFirma { get; set; }
            }

            /// <summary>
            /// XmlText puts sText into the element content while sLaendercode becomes the Code
            /// attribute, giving &lt;CountryName Code="..."&gt;text&lt;/CountryName&gt;; either
            /// part can be null on its own.
            /// </summary>
            [Serializable]
            [XmlRoot("CountryName")]
            public class GaesteLand
            {
                [XmlAttribute("Code")]
                public string sLaendercode { get; set; }

                [XmlText]
                public string sText { get; set; }

                public GaesteLand()
                {
                }
            }
        }

        /// <summary>
        /// Groups the types under ResGlobalInfo: the reservation-wide guest count, time span and
        /// total, reservation IDs, profiles, invoice, special requests, comments and deposit
        /// payments.
        /// </summary>
        public class AllgemeineInformationen
        {
            #region Haupt

            public AllgemeineInformationen()
            {
            }

            /// <summary>
            /// Reservation-wide data, as opposed to one room stay. It repeats the GuestCounts,
            /// TimeSpan and Total shapes also found on Zimmer, but uses its own types for them.
            /// </summary>
            [Serializable]
            [XmlInclude(typeof(AllgemeinGaeste))]
            [XmlInclude(typeof(AllgemeinZeitraum))]
            [XmlInclude(typeof(Preis))]
            [XmlInclude(typeof(Reservierungsnummern))]
            [XmlInclude(typeof(AllgemeinGastProfile))]
            [XmlInclude(typeof(Kommentare))]
            [XmlInclude(typeof(Sonderwunsch))]
            [XmlInclude(typeof(DepositPayments))]
            [XmlRoot("ResGlobalInfo")]
            public class Informationen
            {
                /// <summary>
                /// Creates six children up front and leaves AllgemeinRechnung, List_Sonderwunsch
                /// and DepositPayments null. Serializing a fresh instance therefore writes
                /// GuestCounts, TimeSpan, Total, HotelReservationIDs, Profiles and Comments, each
                /// with its own pre-built empty children, but no Invoice, SpecialRequests or
                /// DepositPayments. After reading, those three are null whenever the input lacks
                /// them, so callers must test them before walking into them.
                /// </summary>
                public Informationen()
                {
                    this.AllgemeinGaeste = new HotelReservationNeu.AllgemeineInformationen.AllgemeinGaeste();
                    this.AllgemeinGastProfile = new HotelReservationNeu.AllgemeineInformationen.AllgemeinGastProfile();
                    this.AllgemeinZeitraum = new HotelReservationNeu.AllgemeineInformationen.AllgemeinZeitraum();
                    this.Preis = new HotelReservationNeu.AllgemeineInformationen.Preis();
                    this.Reservierungsnummern = new HotelReservationNeu.AllgemeineInformationen.Reservierungsnummern();
                    this.Kommentare = new HotelReservationNeu.AllgemeineInformationen.Kommentare();
                }

                [XmlElement(ElementName = "GuestCounts")]
                public HotelReservationNeu.AllgemeineInformationen.AllgemeinGaeste AllgemeinGaeste { get; set; }

                [XmlElement(ElementName = "TimeSpan")]
                public HotelReservationNeu.AllgemeineInformationen.AllgemeinZeitraum AllgemeinZeitraum { get; set; }

                [XmlElement(ElementName = "Total")]
                public HotelReservationNeu.AllgemeineInformationen.Preis Preis { get; set; }

                [XmlElement(ElementName = "HotelReservationIDs")]
                public HotelReservationNeu.AllgemeineInformationen.Reservierungsnummern Reservierungsnummern { get; set; }

                /// <summary>
                /// Uses AllgemeinGastProfile, the same type that Invoice nests, so the
                /// reservation-level profile and the invoice profile share one shape and one
                /// property chain.
                /// </summary>
                [XmlElement(ElementName = "Profiles")]
                public HotelReservationNeu.AllgemeineInformationen.AllgemeinGastProfile AllgemeinGastProfile { get; set; }

                [XmlElement(ElementName = "Invoice")]
                public HotelReservationNeu.AllgemeineInformationen.AllgemeinRechnung AllgemeinRechnung { get; set; }

                /// <summary>
                /// SpecialRequests wrapper with one SpecialRequest per entry. Unlike Comments, this
                /// is a list, so several requests can be carried.
                /// </summary>
                [XmlArray(ElementName = "SpecialRequests")]
                [XmlArrayItem(ElementName = "SpecialRequest", Type = typeof(Sonderwunsch))]
                public List<HotelReservationNeu.AllgemeineInformationen.Sonderwunsch> List_Sonderwunsch { get; set; }

                [XmlElement(ElementName = "Comments")]
                public HotelReservationNeu.AllgemeineInformationen.Kommentare Kommentare { get; set; }

                [XmlElement(ElementName = "DepositPayments")]
                public DepositPayments DepositPayments { get; set; }
            }

            /// <summary>
            /// Invoice block whose only child is a Profiles element of the same
            /// AllgemeinGastProfile type as ResGlobalInfo/Profiles. It is pre-built, so the invoice
            /// customer can be filled through the same chain.
            /// </summary>
            [Serializable]
            [XmlInclude(typeof(AllgemeinGastProfile))]
            [XmlRoot("Invoice")]
            public class AllgemeinRechnung
            {
                public AllgemeinRechnung()
                {
                    this.AllgemeinGastProfile = new HotelReservationNeu.AllgemeineInformationen.AllgemeinGastProfile();
                }

                [XmlElement(ElementName = "Profiles")]
                public HotelReservationNeu.AllgemeineInformationen.AllgemeinGastProfile AllgemeinGastProfile { get; set; }
            }

            /// <summary>
            /// Reservation-wide guest count with a single GuestCount child, unlike the per-stay
            /// ZimmerGaeste, which holds a list. It has only Count, with no age fields.
            /// </summary>
            [Serializable]
            [XmlInclude(typeof(AllgemeinGast))]
            [XmlRoot("GuestCounts")]
            public class AllgemeinGaeste
            {
                public AllgemeinGaeste()
                {
                    this.AllgemeinGast = new HotelReservationNeu.AllgemeineInformationen.AllgemeinGast();
                }

                [XmlElement(ElementName = "GuestCount")]
                public HotelReservationNeu.AllgemeineInformationen.AllgemeinGast AllgemeinGast { get; set; }
            }

            [Serializable]
            [XmlRoot("GuestCount")]
            public class AllgemeinGast
            {
                [XmlAttribute("Count")]
                public string sAnzahl { get; set; }

                public AllgemeinGast()
                {
                }
            }

            /// <summary>
            /// Same Start/End/Duration string attributes as ZimmerZeitraum, in a separate type.
            /// Nothing links this span to the spans of the individual stays.
            /// </summary>
            [Serializable]
            [XmlRoot("TimeSpan")]
            public class AllgemeinZeitraum
            {
                [XmlAttribute("End")]
                public string sEnde { get; set; }

                [XmlAttribute("Start")]
                public string sStart { get; set; }

                [XmlAttribute("Duration")]
                public string sDauer { get; set; }

                public AllgemeinZeitraum()
                {
                }
            }

            /// <summary>
            /// Reservation-wide total. Nothing computes it from the room or service totals; it
            /// holds whatever string is assigned or read.
            /// </summary>
            [Serializable]
            [XmlRoot("Total")]
            public class Preis
            {
                [XmlAttribute("CurrencyCode")]
                public string sWaehrung { get; set; }

                [XmlAttribute("AmountAfterTax")]
                public string sBetrag { get; set; }

                public Preis()
                {
                }
            }

            /// <summary>
            /// Holds one HotelReservationID rather than a list.
            /// </summary>
            [Serializable]
            [XmlInclude(typeof(Reservierungsnummer))]
            [XmlRoot("HotelReservationIDs")]
            public class Reservierungsnummern
            {
                public Reservierungsnummern()
                {
                    this.Reservierungsnummer = new HotelReservationNeu.AllgemeineInformationen.Reservierungsnummer();
                }

                [XmlElement(ElementName = "HotelReservationID")]
                public HotelReservationNeu.AllgemeineInformationen.Reservierungsnummer Reservierungsnummer { get; set; }
            }

            /// <summary>
            /// One reservation ID record in which all six values, including ResID_Date, are
            /// attribute strings. sNummer, sNummerExtern and sNummerIxneDex map to three separate
            /// attributes (ResID_Value, ResID_ValueExtern, ResID_ValueCaesar) and are set
            /// independently.
            /// </summary>
            [Serializable]
            [XmlRoot("HotelReservationID")]
            public class Reservierungsnummer
            {
                [XmlAttribute("ResID_Source")]
                public string sQuelle { get; set; }

                [XmlAttribute("ResID_Value")]
                public string sNummer { get; set; }

                [XmlAttribute("ResID_ValueExtern")]
                public string sNummerExtern { get; set; }

                [XmlAttribute("ResID_ValueCaesar")]
                public string sNummerIxneDex { get; set; }

                [XmlAttribute("ResID_Type")]
                public string sTyp { get; set; }

                [XmlAttribute("ResID_Date")]
                public string sDatum { get; set; }

                public Reservierungsnummer()
                {
                }
            }

            /// <summary>
            /// Start of the Profiles/ProfileInfo/Profile/Customer chain used by both ResGlobalInfo
            /// and Invoice. Each constructor creates the next level, so
            /// AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo is reachable on a
            /// fresh instance without null checks.
            /// </summary>
            [Serializable]
            [XmlInclude(typeof(AllgemeinGastProfileInfo))]
            [XmlRoot("Profiles")]
            public class AllgemeinGastProfile
            {
                public AllgemeinGastProfile()
                {
                    this.AllgemeinGastProfileInfo = new HotelReservationNeu.AllgemeineInformationen.AllgemeinGastProfileInfo();
                }

                [XmlElement(ElementName = "ProfileInfo")]
                public HotelReservationNeu.AllgemeineInformationen.AllgemeinGastProfileInfo AllgemeinGastProfileInfo { get; set; }
            }

            [Serializable]
            [XmlInclude(typeof(AllgemeinGastProfil))]
            [XmlRoot("ProfileInfo")]
            public class AllgemeinGastProfileInfo
            {
                public AllgemeinGastProfileInfo()
                {
                    this.AllgemeinGastProfil = new HotelReservationNeu.AllgemeineInformationen.AllgemeinGastProfil();
                }

                [XmlElement(ElementName = "Profile")]
                public HotelReservationNeu.AllgemeineInformationen.AllgemeinGastProfil AllgemeinGastProfil { get; set; }
            }

            /// <summary>
            /// Unlike GaesteGastProfil, this Profile has no ProfileType attribute, so a ProfileType
            /// in the input is not kept on this path.
            /// </summary>
            [Serializable]
            [XmlInclude(typeof(AllgemeinGastInfo))]
            [XmlRoot("Profile")]
            public class AllgemeinGastProfil
            {
                public AllgemeinGastProfil()
                {
                    this.AllgemeinGastInfo = new HotelReservationNeu.AllgemeineInformationen.AllgemeinGastInfo();
                }

                [XmlElement(ElementName = "Customer")]
                public HotelReservationNeu.AllgemeineInformationen.AllgemeinGastInfo AllgemeinGastInfo { get; set; }
            }

            /// <summary>
            /// Same layout as GaesteGastInfo: a Gender attribute, then PersonName, Telephone, Email
            /// text and Address, with name, phone and address pre-built.
            /// </summary>
            [Serializable]
            [XmlInclude(typeof(AllgemeinName))]
            [XmlInclude(typeof(AllgemeinTelefon))]
            [XmlInclude(typeof(AllgemeinAdresse))]
            [XmlRoot("Customer")]
            public class AllgemeinGastInfo
            {
                public AllgemeinGastInfo()
                {
                    this.AllgemeinName = new HotelReservationNeu.AllgemeineInformationen.AllgemeinName();
                    this.AllgemeinTelefon = new HotelReservationNeu.AllgemeineInformationen.AllgemeinTelefon();
                    this.AllgemeinAdresse = new HotelReservationNeu.AllgemeineInformationen.AllgemeinAdresse();
                }

                [XmlAttribute("Gender")]
                public string sGeschlecht { get; set; }

                [XmlElement(ElementName = "PersonName")]
                public HotelReservationNeu.AllgemeineInformationen.AllgemeinName AllgemeinName { get; set; }

                [XmlElement(ElementName = "Telephone")]
                public HotelReservationNeu.AllgemeineInformationen.AllgemeinTelefon AllgemeinTelefon { get; set; }

                [XmlElement(ElementName = "Email")]
                public string sEmail { get; set; }

                [XmlElement(ElementName = "Address")]
                public HotelReservationNeu.AllgemeineInformationen.AllgemeinAdresse AllgemeinAdresse { get; set; }
            }

            /// <summary>
            /// Has no DateOfBirth member, so a birth date inside ResGlobalInfo profiles is not read
            /// into this model.
            /// </summary>
            [Serializable]
            [XmlRoot("PersonName")]
            public class AllgemeinName
            {
                [XmlElement(ElementName = "NamePrefix")]
                public string sAnrede { get; set; }

                [XmlElement(ElementName = "GivenName")]
                public string sVorname { get; set; }

                [XmlElement(ElementName = "Surname")]
                public string sNachname { get; set; }

                public AllgemeinName()
                {
                }
            }

            [Serializable]
            [XmlRoot("Telephone")]
            public class AllgemeinTelefon
            {
                [XmlAttribute("PhoneNumber")]
                public string sTelefonnummer { get; set; }

                public AllgemeinTelefon()
                {
                }
            }

            [Serializable]
            [XmlInclude(typeof(AllgemeinLand))]
            [XmlRoot("Address")]
            public class AllgemeinAdresse
            {
                public AllgemeinAdresse()
                {
                    this.AllgemeinLand = new HotelReservationNeu.AllgemeineInformationen.AllgemeinLand();
                }

                [XmlElement(ElementName = "AddressLine")]
                public string sStrasse { get; set; }

                [XmlElement(ElementName = "CityName")]
                public string sOrt { get; set; }

                [XmlElement(ElementName = "PostalCode")]
                public string sPlz { get; set; }

                [XmlElement(ElementName = "CountryName")]
                public HotelReservationNeu.AllgemeineInformationen.AllgemeinLand AllgemeinLand { get; set; }

                [XmlElement(ElementName = "CompanyName")]
                public string sFirma { get; set; }
            }

            /// <summary>
            /// Same shape as GaesteLand but with the code property named sCode; the XML attribute
            /// is Code in both.
            /// </summary>
            [Serializable]
            [XmlRoot("CountryName")]
            public class AllgemeinLand
            {
                [XmlAttribute("Code")]
                public string sCode { get; set; }

                [XmlText]
                public string sText { get; set; }

                public AllgemeinLand()
                {
                }
            }

            /// <summary>
            /// One SpecialRequest, with its wording in a Text child element.
            /// </summary>
            [Serializable]
            [XmlRoot("SpecialRequest")]
            public class Sonderwunsch
            {
                [XmlElement(ElementName = "Text")]
                public string sText { get; set; }

                public Sonderwunsch()
                {
                }
            }

            /// <summary>
            /// Holds a single Comment with one Text element; unlike the SpecialRequests list, only
            /// one comment fits here.
            /// </summary>
            [Serializable]
            [XmlInclude(typeof(Kommentar))]
            [XmlRoot("Comments")]
            public class Kommentare
            {
                public Kommentare()
                {
                    this.Kommentar = new HotelReservationNeu.AllgemeineInformationen.Kommentar();
                }

                [XmlElement(ElementName = "Comment")]
                public HotelReservationNeu.AllgemeineInformationen.Kommentar Kommentar { get; set; }
            }

            [Serializable]
            [XmlRoot("Comment")]
            public class Kommentar
            {
                [XmlElement(ElementName = "Text")]
                public string sText { get; set; }

                public Kommentar()
                {
                }
            }

            /// <summary>
            /// Reached only when Informationen.DepositPayments has been assigned or read. Its
            /// constructor pre-builds GuaranteePayment, which in turn pre-builds
            /// AcceptedPayments/AcceptedPayment/PaymentCard and AmountPercent.
            /// </summary>
            [Serializable]
            [XmlInclude(typeof(GuaranteePayment))]
            [XmlRoot("DepositPayments")]
            public class DepositPayments
            {
                public DepositPayments()
                {
                    this.GuaranteePayment = new HotelReservationNeu.AllgemeineInformationen.GuaranteePayment();
                }

                [XmlElement(ElementName = "GuaranteePayment")]
                public HotelReservationNeu.AllgemeineInformationen.GuaranteePayment GuaranteePayment { get; set; }
            }

            /// <summary>
            /// Pairs the accepted payment method with the guaranteed amount. Both children are
            /// created here, so either can be filled without null checks.
            /// </summary>
            [Serializable]
            [XmlInclude(typeof(AcceptedPayments))]
            [XmlInclude(typeof(AmountPercent))]
            [XmlRoot("GuaranteePayment")]
            public class GuaranteePayment
            {
                public GuaranteePayment()
                {
                    this.AcceptedPayments = new HotelReservationNeu.AllgemeineInformationen.AcceptedPayments();
                    this.AmountPercent = new HotelReservationNeu.AllgemeineInformationen.AmountPercent();
                }

                [XmlElement(ElementName = "AcceptedPayments")]
                public HotelReservationNeu.AllgemeineInformationen.AcceptedPayments AcceptedPayments { get; set; }

                [XmlElement(ElementName = "AmountPercent")]
                public HotelReservationNeu.AllgemeineInformationen.AmountPercent AmountPercent { get; set; }
            }

            [Serializable]
            [XmlInclude(typeof(AcceptedPayment))]
            [XmlRoot("AcceptedPayments")]
            public class AcceptedPayments
            {
                public AcceptedPayments()
                {
                    this.AcceptedPayment = new HotelReservationNeu.AllgemeineInformationen.AcceptedPayment();
                }

                [XmlElement(ElementName = "AcceptedPayment")]
                public HotelReservationNeu.AllgemeineInformationen.AcceptedPayment AcceptedPayment { get; set; }
            }

            [Serializable]
            [XmlInclude(typeof(PaymentCard))]
            [XmlRoot("AcceptedPayment")]
            public class AcceptedPayment
            {
                public AcceptedPayment()
                {
                    this.PaymentCard = new HotelReservationNeu.AllgemeineInformationen.PaymentCard();
                }

                [XmlElement(ElementName = "PaymentCard")]
                public HotelReservationNeu.AllgemeineInformationen.PaymentCard PaymentCard { get; set; }
            }

            /// <summary>
            /// Card type and card code are kept as attribute strings and written as stored.
            /// </summary>
            [Serializable]
            [XmlRoot("PaymentCard")]
            public class PaymentCard
            {
                [XmlAttribute("CardType")]
                public string sCardType { get; set; }

                [XmlAttribute("CardCode")]
                public string sCardCode { get; set; }

                public PaymentCard()
                {
                }
            }

            /// <summary>
            /// The currency attribute here is named Currency, not CurrencyCode as on the Total
            /// types, so this class cannot be merged with them without changing the XML. Amount is
            /// a string as well.
            /// </summary>
            [Serializable]
            [XmlRoot("AmountPercent")]
            public class AmountPercent
            {
                [XmlAttribute("Amount")]
                public string sAmount { get; set; }

                [XmlAttribute("Currency")]
                public string sCurrency { get; set; }

                public AmountPercent()
                {
                }
            }

            #endregion Haupt
        }
    }
}
