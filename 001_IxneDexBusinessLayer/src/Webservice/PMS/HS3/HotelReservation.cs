/*
 * Maps a hotel reservation XML document to and from plain objects through XmlSerializer, using
 * attributes only and no hand-written parsing. Reservierung is the root and holds room stays,
 * guests and global info; each branch is a chain of small nested classes, one per XML element.
 * Constructors create every single child object and empty list in advance, so callers can fill or
 * read deep paths at once. Every value is kept as a raw string, so dates, counts and amounts pass
 * through unchecked. Name, address and e-mail texts are stored in ignored string fields and
 * written through XmlCDataSection properties, so they appear as CDATA sections.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;

namespace IxneDex.BusinessLayer.Webservice.PMS.HS3
{
    /// <summary>
    /// Has no data members; it only groups the nested types. Reservierung, not this class, is the
    /// type passed to XmlSerializer, and its XmlRoot gives the document element the name
    /// HotelReservation.
    /// </summary>
    public class HotelReservation
    {
        public HotelReservation() { }

        /// <summary>
        /// The serializer writes child elements in the order the properties are declared: UniqueId,
        /// RoomStays, ResGuests, ResGlobalInfo. Moving a property therefore changes the element
        /// order of the output.
        /// </summary>
        [Serializable]
        [XmlRoot("HotelReservation")]
        [XmlInclude(typeof(Id))]
        [XmlInclude(typeof(ZimmerInformationen.Zimmer))]
        [XmlInclude(typeof(GaesteInformationen.Gaeste))]
        [XmlInclude(typeof(AllgemeineInformationen.Informationen))]
        public class Reservierung
        {
            /// <summary>
            /// XmlSerializer also calls this parameterless constructor when reading. A child
            /// element missing from the input therefore leaves an empty pre-built object rather
            /// than null, and a missing element cannot be told apart from an empty one. In the same
            /// way, serializing a fresh instance writes empty UniqueId, RoomStays, ResGuests and
            /// ResGlobalInfo elements.
            /// </summary>
            public Reservierung()
            {
                Id = new Id();
                List_Zimmer = new List<ZimmerInformationen.Zimmer>();
                Gaeste = new GaesteInformationen.Gaeste();
                Informationen = new AllgemeineInformationen.Informationen();
            }

            /// <summary>
            /// The timestamps and status are opaque strings; no format is enforced here. A null
            /// attribute string is left out of the output.
            /// </summary>
            [XmlAttribute("LastModifyDateTime")]
            public string sBearbeitet { get; set; }
            [XmlAttribute("CreateDateTime")]
            public string sErstellt { get; set; }
            [XmlAttribute("ResStatus")]
            public string sReservierungsStatus { get; set; }

            [XmlElement("UniqueId")]
            public Id Id { get; set; }

            /// <summary>
            /// XmlArray adds a RoomStays wrapper and writes each list entry as a RoomStay inside
            /// it. For example, two entries give RoomStays containing two RoomStay elements. An
            /// empty list gives an empty RoomStays element.
            /// </summary>
            [XmlArray("RoomStays")]
            [XmlArrayItem(typeof(ZimmerInformationen.Zimmer), ElementName = "RoomStay")]
            public List<ZimmerInformationen.Zimmer> List_Zimmer { get; set; }

            [XmlElement("ResGuests")]
            public GaesteInformationen.Gaeste Gaeste { get; set; }

            [XmlElement("ResGlobalInfo")]
            public AllgemeineInformationen.Informationen Informationen { get; set; }
        }

        /// <summary>
        /// Used as the UniqueId child of the reservation. Both the ID and the Type are free
        /// strings.
        /// </summary>
        [Serializable]
        [XmlRoot("UniqueId")]
        public class Id
        {
            [XmlAttribute("ID")]
            public string sID { get; set; }
            [XmlAttribute("Type")]
            public string sTyp { get; set; }
        }

        /// <summary>
        /// Has no members of its own. It only scopes the types that describe a RoomStay and its
        /// sub-elements.
        /// </summary>
        public class ZimmerInformationen
        {
            public ZimmerInformationen() { }

            /// <summary>
            /// Describes one RoomStay. The global ResGlobalInfo branch has its own TimeSpan and
            /// Total types with the same attributes, kept separate from the ones used here.
            /// </summary>
            [Serializable]
            [XmlRoot("RoomStay")]
            [XmlInclude(typeof(ZimmerTypen))]
            [XmlInclude(typeof(ZimmerGaeste))]
            [XmlInclude(typeof(ZimmerRaten))]
            [XmlInclude(typeof(ZimmerZeitraum))]
            [XmlInclude(typeof(ZimmerPreisTotal))]
            [XmlInclude(typeof(ZimmerHotelInfo))]
            public class Zimmer
            {
                /// <summary>
                /// Builds every child in advance, so a new room stay serializes with empty
                /// RoomTypes, GuestCounts, RoomRates, TimeSpan, Total and BasicPropertyInfo
                /// elements, in declaration order.
                /// </summary>
                public Zimmer()
                {
                    ZimmerTypen = new ZimmerTypen();
                    ZimmerGaeste = new ZimmerGaeste();
                    ZimmerRaten = new ZimmerRaten();
                    ZimmerZeitraum = new ZimmerZeitraum();
                    ZimmerPreis = new ZimmerPreisTotal();
                    ZimmerHotelInfo = new ZimmerHotelInfo();
                }

                /// <summary>
                /// IndexNumber is kept as text. Nothing here checks that it is unique among the
                /// list's entries.
                /// </summary>
                [XmlAttribute("IndexNumber")]
                public string sIndex { get; set; }
                [XmlAttribute("RoomStayStatus")]
                public string sStatus { get; set; }

                [XmlElement("RoomTypes")]
                public ZimmerTypen ZimmerTypen { get; set; }

                [XmlElement("GuestCounts")]
                public ZimmerGaeste ZimmerGaeste { get; set; }

                [XmlElement("RoomRates")]
                public ZimmerRaten ZimmerRaten { get; set; }

                [XmlElement("TimeSpan")]
                public ZimmerZeitraum ZimmerZeitraum { get; set; }

                /// <summary>
                /// This room-level Total reuses ZimmerPreisTotal, the same type as a Rate's Total,
                /// so both carry CurrencyCode and AmountAfterTax.
                /// </summary>
                [XmlElement("Total")]
                public ZimmerPreisTotal ZimmerPreis { get; set; }

                [XmlElement("BasicPropertyInfo")]
                public ZimmerHotelInfo ZimmerHotelInfo { get; set; }
            }

            /// <summary>
            /// Holds exactly one RoomType, not a list, so only a single room type per stay can be
            /// represented.
            /// </summary>
            [Serializable]
            [XmlRoot("RoomTypes")]
            [XmlInclude(typeof(ZimmerTyp))]
            public class ZimmerTypen
            {
                public ZimmerTypen()
                {
                    ZimmerTyp = new ZimmerTyp();
                }

                [XmlElement("RoomType")]
                public ZimmerTyp ZimmerTyp { get; set; }
            }

            [Serializable]
            [XmlRoot("RoomType")]
            [XmlInclude(typeof(ZimmerBeschreibung))]
            public class ZimmerTyp
            {
                public ZimmerTyp()
                {
                    ZimmerBeschreibung = new ZimmerBeschreibung();
                }

                /// <summary>
                /// RoomTypeCode here is stored in sZimmerCode, while the same attribute on
                /// ZimmerRate is stored in sKategorie. Mapping code must use the property of the
                /// class it works on.
                /// </summary>
                [XmlAttribute("RoomTypeCode")]
                public string sZimmerCode { get; set; }
                [XmlAttribute("NumberOfUnits")]
                public string sAnzahl { get; set; }

                [XmlElement("RoomDescription")]
                public ZimmerBeschreibung ZimmerBeschreibung { get; set; }
            }

            [Serializable]
            [XmlRoot("RoomDescription")]
            public class ZimmerBeschreibung
            {
                [XmlAttribute("Name")]
                public string sName { get; set; }
            }

            /// <summary>
            /// Unlike the global GuestCounts, this version holds a list, so several GuestCount
            /// entries can sit under one stay.
            /// </summary>
            [Serializable]
            [XmlRoot("GuestCounts")]
            [XmlInclude(typeof(ZimmerGast))]
            public class ZimmerGaeste
            {
                public ZimmerGaeste()
                {
                    GastAnzahl = new List<ZimmerGast>();
                }

                [XmlAttribute("IsPerRoom")]
                public string sProZimmer { get; set; }

                /// <summary>
                /// XmlElement on a list writes no wrapper, so every entry is a GuestCount directly
                /// under GuestCounts. For example, entries with codes for two age groups give two
                /// sibling GuestCount elements.
                /// </summary>
                [XmlElement("GuestCount")]
                public List<ZimmerGast> GastAnzahl { get; set; }
            }

            [Serializable]
            [XmlRoot("GuestCount")]
            public class ZimmerGast
            {
                [XmlAttribute("Count")]
                public string sAnzahlGaeste { get; set; }
                [XmlAttribute("AgeQualifyingCode")]
                public string sCodeAlter { get; set; }
            }

            /// <summary>
            /// Holds a single RoomRate. The repeated part is the Rates list inside it.
            /// </summary>
            [Serializable]
            [XmlRoot("RoomRates")]
            [XmlInclude(typeof(ZimmerRate))]
            public class ZimmerRaten
            {
                public ZimmerRaten()
                {
                    ZimmerRate = new ZimmerRate();
                }

                [XmlElement("RoomRate")]
                public ZimmerRate ZimmerRate { get; set; }
            }

            [Serializable]
            [XmlRoot("RoomRate")]
            [XmlInclude(typeof(Rate))]
            public class ZimmerRate
            {
                public ZimmerRate()
                {
                    List_Rate = new List<Rate>();
                }

                /// <summary>
                /// BookingCode, RatePlanCode, NumberOfUnits and RoomTypeCode are copied verbatim,
                /// and none of them is checked against the matching RoomType attributes.
                /// </summary>
                [XmlAttribute("BookingCode")]
                public string sReservierungsnummer { get; set; }
                [XmlAttribute("RatePlanCode")]
                public string sVerpflegung { get; set; }
                [XmlAttribute("NumberOfUnits")]
                public string sAnzahl { get; set; }
                [XmlAttribute("RoomTypeCode")]
                public string sKategorie { get; set; }

                /// <summary>
                /// Wrapped list: entries are written as Rate children of a Rates element. Three
                /// entries give Rates containing three Rate elements, kept in list order.
                /// </summary>
                [XmlArray("Rates")]
                [XmlArrayItem(typeof(Rate), ElementName = "Rate")]
                public List<Rate> List_Rate { get; set; }
            }

            /// <summary>
            /// One priced period inside a RoomRate. The constructor creates both Total and Base, so
            /// a fresh rate writes both elements even when only one is filled.
            /// </summary>
            [Serializable]
            [XmlRoot("Rate")]
            [XmlInclude(typeof(ZimmerPreisTotal))]
            [XmlInclude(typeof(ZimmerPreisBase))]
            public class Rate
            {
                public Rate()
                {
                    ZimmerPreisTotal = new ZimmerPreisTotal();
                    ZimmerPreisBase = new ZimmerPreisBase();
                }

                /// <summary>
                /// The multiplier, time unit and EffectiveDate/ExpireDate bounds are raw strings.
                /// No arithmetic or date handling is done on them here.
                /// </summary>
                [XmlAttribute("UnitMultiplier")]
                public string sUnitMultiplier { get; set; }
                [XmlAttribute("RateTimeUnit")]
                public string sRateTimeUnit { get; set; }
                [XmlAttribute("ExpireDate")]
                public string sEnde { get; set; }
                [XmlAttribute("EffectiveDate")]
                public string sStart { get; set; }

                [XmlElement("Total")]
                public ZimmerPreisTotal ZimmerPreisTotal { get; set; }

                [XmlElement("Base")]
                public ZimmerPreisBase ZimmerPreisBase { get; set; }
            }

            /// <summary>
            /// Shared by a room stay's Total and a rate's Total. Because the amount is a string,
            /// the decimal separator and precision are whatever the caller supplies.
            /// </summary>
            [Serializable]
            [XmlRoot("Total")]
            public class ZimmerPreisTotal
            {
                [XmlAttribute("CurrencyCode")]
                public string sWaehrung { get; set; }
                [XmlAttribute("AmountAfterTax")]
                public string sBetrag { get; set; }
            }

            /// <summary>
            /// Same attributes as ZimmerPreisTotal, including AmountAfterTax, but written as the
            /// Base element of a Rate.
            /// </summary>
            [Serializable]
            [XmlRoot("Base")]
            public class ZimmerPreisBase
            {
                [XmlAttribute("CurrencyCode")]
                public string sWaehrung { get; set; }
                [XmlAttribute("AmountAfterTax")]
                public string sBetrag { get; set; }
            }

            /// <summary>
            /// Start, End and Duration are independent strings. Nothing keeps Duration consistent
            /// with the two dates.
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
            }

            /// <summary>
            /// HotelName and HotelCode for the stay are set per room stay, not once per
            /// reservation.
            /// </summary>
            [Serializable]
            [XmlRoot("BasicPropertyInfo")]
            public class ZimmerHotelInfo
            {
                [XmlAttribute("HotelName")]
                public string sHotelname { get; set; }
                [XmlAttribute("HotelCode")]
                public string sHotelId { get; set; }
            }
        }
        /// <summary>
        /// Has no members of its own. It only scopes the types under ResGuests.
        /// </summary>
        public class GaesteInformationen
        {
            public GaesteInformationen() { }

            [Serializable]
            [XmlRoot("ResGuests")]
            [XmlInclude(typeof(GaesteGastProfile))]
            public class Gaeste
            {
                public Gaeste()
                {
                    List_GaesteGastProfile = new List<GaesteGastProfile>();
                }

                /// <summary>
                /// XmlArray makes ResGuest the single wrapper, and each list entry is written as a
                /// Profiles element inside it. For example, two entries give ResGuests, then one
                /// ResGuest, then two Profiles. Several guests therefore share one ResGuest element
                /// rather than getting one each.
                /// </summary>
                [XmlArray("ResGuest")]
                [XmlArrayItem(typeof(GaesteGastProfile), ElementName = "Profiles")]
                public List<GaesteGastProfile> List_GaesteGastProfile { get; set; }
            }

            /// <summary>
            /// The chain Profiles, ProfileInfo, Profile, Customer has one object per level. Each
            /// constructor builds the next level, so a new GaesteGastProfile already reaches an
            /// empty Customer.
            /// </summary>
            [Serializable]
            [XmlRoot("Profiles")]
            [XmlInclude(typeof(GaesteGastProfileInfo))]
            public class GaesteGastProfile
            {
                public GaesteGastProfile()
                {
                    GaesteGastProfileInfo = new GaesteGastProfileInfo();
                }

                [XmlElement("ProfileInfo")]
                public GaesteGastProfileInfo GaesteGastProfileInfo { get; set; }
            }

            [Serializable]
            [XmlRoot("ProfileInfo")]
            [XmlInclude(typeof(GaesteGastProfil))]
            public class GaesteGastProfileInfo
            {
                public GaesteGastProfileInfo()
                {
                    GaesteGastProfil = new GaesteGastProfil();
                }

                [XmlElement("Profile")]
                public GaesteGastProfil GaesteGastProfil { get; set; }
            }

            [Serializable]
            [XmlRoot("Profile")]
            [XmlInclude(typeof(GaesteGastInfo))]
            public class GaesteGastProfil
            {
                public GaesteGastProfil()
                {
                    GaesteGastInfo = new GaesteGastInfo();
                }

                /// <summary>
                /// ProfileType is the only attribute on Profile and is kept as text.
                /// </summary>
                [XmlAttribute("ProfileType")]
                public string sTyp { get; set; }

                [XmlElement("Customer")]
                public GaesteGastInfo GaesteGastInfo { get; set; }
            }

            /// <summary>
            /// The serializer writes Gender as an attribute, then PersonName, Telephone, Email and
            /// Address in that order.
            /// </summary>
            [Serializable]
            [XmlRoot("Customer")]
            [XmlInclude(typeof(GaesteName))]
            [XmlInclude(typeof(GaesteTelefon))]
            [XmlInclude(typeof(GaesteAdresse))]
            public class GaesteGastInfo
            {
                public GaesteGastInfo()
                {
                    GaesteAdresse = new GaesteAdresse();
                    GaesteName = new GaesteName();
                    GaesteTelefon = new GaesteTelefon();
                }

                [XmlAttribute("Gender")]
                public string sGeschlecht { get; set; }

                [XmlElement("PersonName")]
                public GaesteName GaesteName { get; set; }

                [XmlElement("Telephone")]
                public GaesteTelefon GaesteTelefon { get; set; }

                /// <summary>
                /// Holds the plain e-mail text. XmlIgnore keeps it out of the XML, and the Email
                /// property below is what actually gets serialized.
                /// </summary>
                [XmlIgnore]
                public string sCdataEmail;
                /// <summary>
                /// The getter wraps the current text in a new CDATA node, made by a new XmlDocument
                /// on every call, so the serializer writes it as a CDATA section. On reading, the
                /// serializer passes the parsed section to the setter, which keeps only its Value,
                /// so the setter needs a non-null section.
                /// </summary>
                [XmlElement("Email")]
                public XmlCDataSection Email
                {
                    get
                    {
                        XmlDocument doc = new XmlDocument();
                        XmlCDataSection cdata = doc.CreateCDataSection(sCdataEmail);
                        return cdata;
                    }
                    set
                    {
                        sCdataEmail = value.Value;
                    }
                }

                [XmlElement("Address")]
                public GaesteAdresse GaesteAdresse { get; set; }
            }

            [Serializable]
            [XmlRoot("PersonName")]
            public class GaesteName
            {
                /// <summary>
                /// NamePrefix is a plain string element, so the serializer escapes its special
                /// characters. The first and last names below are written as CDATA instead.
                /// </summary>
                [XmlElement("NamePrefix")]
                public string sAnrede { get; set; }

                /// <summary>
                /// Backing text for GivenName. Set this field directly, because the Vorname
                /// property only builds a CDATA wrapper around it.
                /// </summary>
                [XmlIgnore]
                public string sCdataVorname;
                [XmlElement("GivenName")]
                public XmlCDataSection Vorname
                {
                    get
                    {
                        XmlDocument doc = new XmlDocument();
                        XmlCDataSection cdata = doc.CreateCDataSection(sCdataVorname);
                        return cdata;
                    }
                    set
                    {
                        sCdataVorname = value.Value;
                    }
                }

                /// <summary>
                /// Backing text for Surname. It uses the same CDATA wrapping as the first name and
                /// the e-mail.
                /// </summary>
                [XmlIgnore]
                public string sCdataNachname;
                [XmlElement("Surname")]
                public XmlCDataSection Nachname
                {
                    get
                    {
                        XmlDocument doc = new XmlDocument();
                        XmlCDataSection cdata = doc.CreateCDataSection(sCdataNachname);
                        return cdata;
                    }
                    set
                    {
                        sCdataNachname = value.Value;
                    }
                }

            }

            [Serializable]
            [XmlRoot("Telephone")]
            public class GaesteTelefon
            {
                /// <summary>
                /// The phone number is an attribute string, so no format is checked here.
                /// </summary>
                [XmlAttribute("PhoneNumber")]
                public string sTelefonnummer { get; set; }
            }

            /// <summary>
            /// AddressLine, CityName and PostalCode use CDATA-wrapped backing fields, while the
            /// country is a child element carrying a Code attribute.
            /// </summary>
            [Serializable]
            [XmlRoot("Address")]
            [XmlInclude(typeof(GaesteLand))]
            public class GaesteAdresse
            {
                public GaesteAdresse()
                {
                    GaesteLand = new GaesteLand();
                }

                /// <summary>
                /// Holds the single address line. Only one AddressLine element is mapped per
                /// address.
                /// </summary>
                [XmlIgnore]
                public string sCdataStrasse;
                [XmlElement("AddressLine")]
                public XmlCDataSection Strasse
                {
                    get
                    {
                        XmlDocument doc = new XmlDocument();
                        XmlCDataSection cdata = doc.CreateCDataSection(sCdataStrasse);
                        return cdata;
                    }
                    set
                    {
                        sCdataStrasse = value.Value;
                    }
                }

                [XmlIgnore]
                public string sCdataOrt;
                [XmlElement("CityName")]
                public XmlCDataSection Ort
                {
                    get
                    {
                        XmlDocument doc = new XmlDocument();
                        XmlCDataSection cdata = doc.CreateCDataSection(sCdataOrt);
                        return cdata;
                    }
                    set
                    {
                        sCdataOrt = value.Value;
                    }
                }

                /// <summary>
                /// The postal code is stored as text, so leading zeros and letters are kept
                /// unchanged.
                /// </summary>
                [XmlIgnore]
                public string sCdataPlz;
                [XmlElement("PostalCode")]
                public XmlCDataSection Plz
                {
                    get
                    {
                        XmlDocument doc = new XmlDocument();
                        XmlCDataSection cdata = doc.CreateCDataSection(sCdataPlz);
                        return cdata;
                    }
                    set
                    {
                        sCdataPlz = value.Value;
                    }
                }

                [XmlElement("CountryName")]
                public GaesteLand GaesteLand { get; set; }

            }

            [Serializable]
            [XmlRoot("CountryName")]
            public class GaesteLand
            {
                /// <summary>
                /// The country code is stored in sLaendercode here, while the global AllgemeinLand
                /// stores the same attribute in sCode.
                /// </summary>
                [XmlAttribute("Code")]
                public string sLaendercode { get; set; }
            }
        }
        /// <summary>
        /// Has no members of its own. It only scopes the types under ResGlobalInfo.
        /// </summary>
        public class AllgemeineInformationen
        {
            public AllgemeineInformationen() { }

            /// <summary>
            /// Output order follows property declaration: GuestCounts, TimeSpan, Total,
            /// HotelReservationID, Profiles. The order in which the constructor creates the objects
            /// has no effect on this.
            /// </summary>
            [Serializable]
            [XmlRoot("ResGlobalInfo")]
            [XmlInclude(typeof(AllgemeinGaeste))]
            [XmlInclude(typeof(AllgemeinZeitraum))]
            [XmlInclude(typeof(Preis))]
            [XmlInclude(typeof(Reservierungsnummer))]
            [XmlInclude(typeof(AllgemeinGastProfile))]
            public class Informationen
            {
                /// <summary>
                /// Every sub-object is built in advance, so a fresh reservation writes a complete,
                /// empty ResGlobalInfo skeleton.
                /// </summary>
                public Informationen()
                {
                    AllgemeinGaeste = new AllgemeinGaeste();
                    AllgemeinGastProfile = new AllgemeinGastProfile();
                    AllgemeinZeitraum = new AllgemeinZeitraum();
                    Preis = new Preis();
                    Reservierungsnummer = new Reservierungsnummer();
                }

                [XmlElement("GuestCounts")]
                public AllgemeinGaeste AllgemeinGaeste { get; set; }

                [XmlElement("TimeSpan")]
                public AllgemeinZeitraum AllgemeinZeitraum { get; set; }

                [XmlElement("Total")]
                public Preis Preis { get; set; }

                [XmlElement("HotelReservationID")]
                public Reservierungsnummer Reservierungsnummer { get; set; }

                [XmlElement("Profiles")]
                public AllgemeinGastProfile AllgemeinGastProfile { get; set; }

            }

            /// <summary>
            /// Unlike ZimmerGaeste, this holds one GuestCount and has no age-code attribute, so it
            /// carries only a total count.
            /// </summary>
            [Serializable]
            [XmlRoot("GuestCounts")]
            [XmlInclude(typeof(AllgemeinGast))]
            public class AllgemeinGaeste
            {
                public AllgemeinGaeste()
                {
                    AllgemeinGast = new AllgemeinGast();
                }

                [XmlElement("GuestCount")]
                public AllgemeinGast AllgemeinGast { get; set; }
            }

            [Serializable]
            [XmlRoot("GuestCount")]
            public class AllgemeinGast
            {
                [XmlAttribute("Count")]
                public string sAnzahl { get; set; }
            }

            /// <summary>
            /// Same attributes as the room-level ZimmerZeitraum but a separate type. Values are not
            /// synchronized with any room stay.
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
            }

            /// <summary>
            /// The reservation-wide Total. Nothing here adds up the room totals to fill or check
            /// it.
            /// </summary>
            [Serializable]
            [XmlRoot("Total")]
            public class Preis
            {
                [XmlAttribute("CurrencyCode")]
                public string sWaehrung { get; set; }
                [XmlAttribute("AmountAfterTax")]
                public string sBetrag { get; set; }
            }

            /// <summary>
            /// The reservation number with its Res_Source, Res_SourceID and Res_Type attributes,
            /// all stored as opaque strings.
            /// </summary>
            [Serializable]
            [XmlRoot("HotelReservationID")]
            public class Reservierungsnummer
            {
                [XmlAttribute("Res_Source")]
                public string sQuelle1 { get; set; }
                [XmlAttribute("Res_SourceID")]
                public string sQuelle2 { get; set; }
                [XmlAttribute("ResID")]
                public string sNummer { get; set; }
                [XmlAttribute("Res_Type")]
                public string sTyp { get; set; }
            }

            /// <summary>
            /// Holds a single profile chain. Unlike ResGuests, there is no list here, so only one
            /// Customer is represented at the global level.
            /// </summary>
            [Serializable]
            [XmlRoot("Profiles")]
            [XmlInclude(typeof(AllgemeinGastProfileInfo))]
            public class AllgemeinGastProfile
            {
                public AllgemeinGastProfile()
                {
                    AllgemeinGastProfileInfo = new AllgemeinGastProfileInfo();
                }

                [XmlElement("ProfileInfo")]
                public AllgemeinGastProfileInfo AllgemeinGastProfileInfo { get; set; }
            }

            [Serializable]
            [XmlRoot("ProfileInfo")]
            [XmlInclude(typeof(AllgemeinGastProfil))]
            public class AllgemeinGastProfileInfo
            {
                public AllgemeinGastProfileInfo()
                {
                    AllgemeinGastProfil = new AllgemeinGastProfil();
                }

                [XmlElement("Profile")]
                public AllgemeinGastProfil AllgemeinGastProfil { get; set; }
            }

            /// <summary>
            /// Unlike GaesteGastProfil, this Profile maps no ProfileType attribute.
            /// </summary>
            [Serializable]
            [XmlRoot("Profile")]
            [XmlInclude(typeof(AllgemeinGastInfo))]
            public class AllgemeinGastProfil
            {
                public AllgemeinGastProfil()
                {
                    AllgemeinGastInfo = new AllgemeinGastInfo();
                }

                [XmlElement("Customer")]
                public AllgemeinGastInfo AllgemeinGastInfo { get; set; }
            }

            /// <summary>
            /// Same element layout and order as GaesteGastInfo, but separate classes, so values are
            /// not shared or copied between the guest and global profiles.
            /// </summary>
            [Serializable]
            [XmlRoot("Customer")]
            [XmlInclude(typeof(AllgemeinName))]
            [XmlInclude(typeof(AllgemeinTelefon))]
            [XmlInclude(typeof(AllgemeinAdresse))]
            public class AllgemeinGastInfo
            {
                public AllgemeinGastInfo()
                {
                    AllgemeinName = new AllgemeinName();
                    AllgemeinTelefon = new AllgemeinTelefon();
                    AllgemeinAdresse = new AllgemeinAdresse();
                }

                [XmlAttribute("Gender")]
                public string sGeschlecht { get; set; }

                [XmlElement("PersonName")]
                public AllgemeinName AllgemeinName { get; set; }

                [XmlElement("Telephone")]
                public AllgemeinTelefon AllgemeinTelefon { get; set; }

                /// <summary>
                /// Plain e-mail text, serialized as a CDATA section through the Email property
                /// below.
                /// </summary>
                [XmlIgnore]
                public string sCdataEmail;
                /// <summary>
                /// Same CDATA round trip as GaesteGastInfo.Email: a new document and section on
                /// each get, and only Value is kept on set.
                /// </summary>
                [XmlElement("Email")]
                public XmlCDataSection Email
                {
                    get
                    {
                        XmlDocument doc = new XmlDocument();
                        XmlCDataSection cdata = doc.CreateCDataSection(sCdataEmail);
                        return cdata;
                    }
                    set
                    {
                        sCdataEmail = value.Value;
                    }
                }

                [XmlElement("Address")]
                public AllgemeinAdresse AllgemeinAdresse { get; set; }
            }

            /// <summary>
            /// NamePrefix is written as an escaped element, while GivenName and Surname are written
            /// as CDATA through their backing fields.
            /// </summary>
            [Serializable]
            [XmlRoot("PersonName")]
            public class AllgemeinName
            {
                [XmlElement("NamePrefix")]
                public string sAnrede { get; set; }

                [XmlIgnore]
                public string sCdataVorname;
                [XmlElement("GivenName")]
                public XmlCDataSection Vorname
                {
                    get
                    {
                        XmlDocument doc = new XmlDocument();
                        XmlCDataSection cdata = doc.CreateCDataSection(sCdataVorname);
                        return cdata;
                    }
                    set
                    {
                        sCdataVorname = value.Value;
                    }
                }

                [XmlIgnore]
                public string sCdataNachname;
                [XmlElement("Surname")]
                public XmlCDataSection Nachname
                {
                    get
                    {
                        XmlDocument doc = new XmlDocument();
                        XmlCDataSection cdata = doc.CreateCDataSection(sCdataNachname);
                        return cdata;
                    }
                    set
                    {
                        sCdataNachname = value.Value;
                    }
                }

            }

            [Serializable]
            [XmlRoot("Telephone")]
            public class AllgemeinTelefon
            {
                [XmlAttribute("PhoneNumber")]
                public string sTelefonnummer { get; set; }

            }

            /// <summary>
            /// Like GaesteAdresse, the street, city and postal code are CDATA-wrapped, and the
            /// constructor creates the CountryName child.
            /// </summary>
            [Serializable]
            [XmlRoot("Address")]
            [XmlInclude(typeof(AllgemeinLand))]
            public class AllgemeinAdresse
            {
                public AllgemeinAdresse()
                {
                    AllgemeinLand = new AllgemeinLand();
                }

                [XmlIgnore]
                public string sCdataStrasse;
                [XmlElement("AddressLine")]
                public XmlCDataSection Strasse
                {
                    get
                    {
                        XmlDocument doc = new XmlDocument();
                        XmlCDataSection cdata = doc.CreateCDataSection(sCdataStrasse);
                        return cdata;
                    }
                    set
                    {
                        sCdataStrasse = value.Value;
                    }
                }

                [XmlIgnore]
                public string sCdataOrt;
                [XmlElement("CityName")]
                public XmlCDataSection Ort
                {
                    get
                    {
                        XmlDocument doc = new XmlDocument();
                        XmlCDataSection cdata = doc.CreateCDataSection(sCdataOrt);
                        return cdata;
                    }
                    set
                    {
                        sCdataOrt = value.Value;
                    }
                }

                [XmlIgnore]
                public string sCdataPlz;
                [XmlElement("PostalCode")]
                public XmlCDataSection Plz
                {
                    get
                    {
                        XmlDocument doc = new XmlDocument();
                        XmlCDataSection cdata = doc.CreateCDataSection(sCdataPlz);
                        return cdata;
                    }
                    set
                    {
                        sCdataPlz = value.Value;
                    }
                }

                [XmlElement("CountryName")]
                public AllgemeinLand AllgemeinLand { get; set; }

            }

            [Serializable]
            [XmlRoot("CountryName")]
            public class AllgemeinLand
            {
                /// <summary>
                /// The attribute is named Code here as in GaesteLand, but the property is sCode
                /// rather than sLaendercode.
                /// </summary>
                [XmlAttribute("Code")]
                public string sCode { get; set; }
            }
        }
    }
}
