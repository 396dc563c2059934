/*
 * Maps the XML of a hotel reservation notification, rooted at OTA_HotelResNotifRQ, to nested
 * classes that XmlSerializer can read and write. The root holds the POS source data and a list of
 * HotelReservation entries. Each entry holds lists of RoomStay and ResGuest elements and one
 * ResGlobalInfo block. Every element and attribute name comes from the Xml* attributes, so the C#
 * names can change freely, but an XML name change alters the wire format. Constructors build every
 * child object and list ahead of time, so code that fills the tree can write deep paths without
 * null checks. All values are kept as raw strings, so callers must parse dates, counts and amounts
 * themselves.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.siteminder
{
    /// <summary>
    /// Only a container that groups the nested mapping classes. Outside code names them as
    /// OTA_HotelResNotifRQNeu.ReservierungenHotel and so on.
    /// </summary>
    public class OTA_HotelResNotifRQNeu
    {
        /// <summary>
        /// Empty, and holds no state, because every field lives in the nested types.
        /// </summary>
        public OTA_HotelResNotifRQNeu()
        {

        }

        /// <summary>
        /// The serialization entry type. XmlSerializer must be built for this class, because only
        /// its XmlRoot, with both name and namespace, matches the document element. On reading, a
        /// root in any other namespace, or with no namespace, is rejected as unexpected.
        /// </summary>
        [Serializable()]
        [XmlRoot("OTA_HotelResNotifRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class ReservierungenHotel
        {

            /// <summary>
            /// XmlSerializer needs this public parameterless constructor. It also seeds the
            /// children, so an empty request already has a POS block and a reservation list.
            /// </summary>
            public ReservierungenHotel()
            {
                // If the input has no POS element, this default object stays in place after
                // deserialization, so Informationen is not null.
                Informationen = new Informationen();
                // Reservations are appended to this list. A non-null empty list is written as an
                // empty HotelReservations wrapper rather than being left out.
                List_Reservierung = new List<Reservierung>();
            }


            /// <summary>
            /// The root attributes are plain strings. A null value leaves the attribute out of the
            /// output, and an empty string writes it with no content.
            /// </summary>
            [XmlAttribute("Version")]
            public string sVersion { get; set; }

            [XmlAttribute("EchoToken")]
            public string sToken { get; set; }

            [XmlAttribute("ResStatus")]
            public string sStatus { get; set; }

            /// <summary>
            /// TimeStamp is kept as the exact text from the XML, and nothing here checks or
            /// converts its date format.
            /// </summary>
            [XmlAttribute("TimeStamp")]
            public string sDatum { get; set; }

            /// <summary>
            /// The element name on this property decides the tag. The XmlRoot on Informationen
            /// matters only if that class is serialized on its own.
            /// </summary>
            [XmlElement("POS")]
            public Informationen Informationen { get; set; }

            /// <summary>
            /// XmlArray gives the wrapper element, and XmlArrayItem names each child
            /// HotelReservation. Every child becomes one Reservierung, in document order.
            /// </summary>
            [XmlArray("HotelReservations"), XmlArrayItem(typeof(Reservierung), ElementName = "HotelReservation")]
            public List<Reservierung> List_Reservierung { get; set; }
        }

        /// <summary>
        /// The POS block. It holds a single Source and nothing else.
        /// </summary>
        [Serializable()]
        [XmlRoot("POS")]
        public class Informationen
        {



            /// <summary>
            /// The Source is created up front, so POS is written with a Source child even when none
            /// of its values are set.
            /// </summary>
            public Informationen()
            {
                Quelle = new Quelle();

            }



            [XmlElement("Source")]
            public Quelle Quelle { get; set; }





        }

        /// <summary>
        /// One Source holds the requestor identity and the booking channel. Both are built in the
        /// constructor, so each is written as an element even when empty.
        /// </summary>
        [Serializable()]
        [XmlRoot("Source")]
        public class Quelle
        {

            public Quelle()
            {

                Id = new Id();
                Channel = new Channel();

            }


            /// <summary>
            /// The same Id class serves here for RequestorID and inside Reservierung for UniqueID.
            /// The property's XmlElement name picks the tag, and both tags carry the same Type and
            /// ID attributes.
            /// </summary>
            [XmlElement("RequestorID")]
            public Id Id { get; set; }

            [XmlElement("BookingChannel")]
            public Channel Channel { get; set; }
        }

        /// <summary>
        /// Two string attributes with no child elements. A null value drops its attribute, so an
        /// unset Id is written as an empty element.
        /// </summary>
        [Serializable()]
        [XmlRoot("RequestorID")]
        public class Id
        {

            [XmlAttribute("Type")]
            public string sTyp { get; set; }

            [XmlAttribute("ID")]
            public string sId { get; set; }
        }

        /// <summary>
        /// The Primary and Type attributes sit on BookingChannel, while the company name is a child
        /// element with text.
        /// </summary>
        [Serializable()]
        [XmlRoot("BookingChannel")]
        public class Channel
        {

            [XmlAttribute("Primary")]
            public string sPrimary { get; set; }

            [XmlAttribute("Type")]
            public string sTyp { get; set; }

            /// <summary>
            /// The name is written as a CompanyName text element. When it is null, the element is
            /// left out.
            /// </summary>
            [XmlElement("CompanyName")]
            public string sFirma { get; set; }
        }


        /// <summary>
        /// One reservation entry. Its rooms, guests and global data come from three sibling
        /// container classes, named through those containers.
        /// </summary>
        [Serializable()]
        [XmlRoot("HotelReservation")]
        [XmlInclude(typeof(Id))]
        [XmlInclude(typeof(ZimmerInformationen.Zimmer))]
        [XmlInclude(typeof(GaesteInformationen.Gaeste))]
        [XmlInclude(typeof(AllgemeineInformationen.AllgInformationen))]
        public class Reservierung
        {
            /// <summary>
            /// Builds every part of the reservation, so a new entry can be filled by path, for
            /// example Informationen.Preis.sBetrag, without first creating objects.
            /// </summary>
            public Reservierung()
            {
                Id = new Id();

                // Each RoomStay becomes one entry here. Lists are used because one reservation can
                // hold several rooms and several guests.
                List_Zimmer = new List<ZimmerInformationen.Zimmer>();
                List_Gaeste = new List<GaesteInformationen.Gaeste>();

                // ResGlobalInfo is a single element, not a list, so there is exactly one per
                // reservation.
                Informationen = new AllgemeineInformationen.AllgInformationen();
            }

            /// <summary>
            /// The creation time and status are taken over as text, with no parsing.
            /// </summary>
            [XmlAttribute("CreateDateTime")]
            public string sErstellt { get; set; }

            [XmlAttribute("ResStatus")]
            public string sReservierungsStatus { get; set; }

            [XmlElement("UniqueID")]
            public Id Id { get; set; }

            /// <summary>
            /// Wrapper RoomStays with RoomStay children. An empty list still writes the empty
            /// wrapper.
            /// </summary>
            [XmlArray("RoomStays"), XmlArrayItem(typeof(ZimmerInformationen.Zimmer), ElementName = "RoomStay")]
            public List<ZimmerInformationen.Zimmer> List_Zimmer { get; set; }

            /// <summary>
            /// Wrapper ResGuests with ResGuest children, mapped to GaesteInformationen.Gaeste.
            /// </summary>
            [XmlArray("ResGuests"), XmlArrayItem(typeof(GaesteInformationen.Gaeste), ElementName = "ResGuest")]
            public List<GaesteInformationen.Gaeste> List_Gaeste { get; set; }

            [XmlElement("ResGlobalInfo")]
            public AllgemeineInformationen.AllgInformationen Informationen { get; set; }
        }


        /// <summary>
        /// A namespace-like holder for the room classes. It has no state, and its constructor does
        /// nothing.
        /// </summary>
        public class ZimmerInformationen
        {

            public ZimmerInformationen()
            {

            }

            /// <summary>
            /// One RoomStay. Its six child blocks each map to exactly one element, so repeated
            /// siblings of the same name have no list to land in.
            /// </summary>
            [Serializable()]
            [XmlRoot("RoomStay")]
            [XmlInclude(typeof(ZimmerTypen))]
            [XmlInclude(typeof(ZimmerGaeste))]
            [XmlInclude(typeof(ZimmerRate))]
            [XmlInclude(typeof(ZimmerZeitraum))]
            [XmlInclude(typeof(ZimmerPreisTotal))]
            [XmlInclude(typeof(ZimmerHotelInfo))]
            public class Zimmer
            {

                /// <summary>
                /// Creates all six child blocks. When this room is serialized, each is written even
                /// if none of its attributes are set.
                /// </summary>
                public Zimmer()
                {
                    ZimmerTypen = new ZimmerTypen();
                    ZimmerGaeste = new ZimmerGaeste();
                    ZimmerRaten = new ZimmerRaten();
                    ZimmerZeitraum = new ZimmerZeitraum();
                    ZimmerPreisTotal = new ZimmerPreisTotal();
                    ZimmerHotelInfo = new ZimmerHotelInfo();
                }

                /// <summary>
                /// IndexNumber and RoomStayStatus stay strings, so any numeric use of the index
                /// needs the caller to parse it.
                /// </summary>
                [XmlAttribute("IndexNumber")]
                public string sIndex { get; set; }

                [XmlAttribute("RoomStayStatus")]
                public string sStatus { get; set; }

                /// <summary>
                /// RoomTypes holds one RoomType. It is reached as Zimmer.ZimmerTypen.ZimmerTyp.
                /// </summary>
                [XmlElement("RoomTypes")]
                public ZimmerTypen ZimmerTypen { get; set; }

                /// <summary>
                /// RoomRates leads to a single RoomRate, which carries the list of per-period
                /// rates.
                /// </summary>
                [XmlElement("RoomRates")]
                public ZimmerRaten ZimmerRaten { get; set; }

                [XmlElement("GuestCounts")]
                public ZimmerGaeste ZimmerGaeste { get; set; }

                [XmlElement("TimeSpan")]
                public ZimmerZeitraum ZimmerZeitraum { get; set; }

                [XmlElement("Total")]
                public ZimmerPreisTotal ZimmerPreisTotal { get; set; }

                [XmlElement("BasicPropertyInfo")]
                public ZimmerHotelInfo ZimmerHotelInfo { get; set; }
            }





            /// <summary>
            /// A wrapper with exactly one RoomType child. A second RoomType element in the input
            /// has no property to land in.
            /// </summary>
            [Serializable()]
            [XmlRoot("RoomTypes")]
            [XmlInclude(typeof(ZimmerTyp))]
            public class ZimmerTypen
            {

                public ZimmerTypen()
                {

                    ZimmerTyp = new ZimmerTyp();

                }

                /// <summary>
                /// Created in the constructor, so the path down to ZimmerBeschreibung.sName never
                /// hits null on a newly built object.
                /// </summary>
                [XmlElement("RoomType")]
                public ZimmerTyp ZimmerTyp { get; set; }

            }

            /// <summary>
            /// The room type code and unit count are attributes, and the description is a nested
            /// element.
            /// </summary>
            [Serializable()]
            [XmlRoot("RoomType")]
            [XmlInclude(typeof(ZimmerBeschreibung))]
            public class ZimmerTyp
            {

                public ZimmerTyp()
                {
                    ZimmerBeschreibung = new ZimmerBeschreibung();
                }

                [XmlAttribute("RoomTypeCode")]
                public string sZimmerCode { get; set; }

                /// <summary>
                /// NumberOfUnits is text, so the count must be parsed before any arithmetic.
                /// </summary>
                [XmlAttribute("NumberOfUnits")]
                public string sAnzahl { get; set; }

                [XmlElement("RoomDescription")]
                public ZimmerBeschreibung ZimmerBeschreibung { get; set; }
            }


            /// <summary>
            /// Only the Name attribute of RoomDescription is mapped. Any child content of that
            /// element is not kept.
            /// </summary>
            [Serializable()]
            [XmlRoot("RoomDescription")]
            public class ZimmerBeschreibung
            {

                [XmlAttribute("Name")]
                public string sName { get; set; }

            }


            /// <summary>
            /// A per-room guest count block, limited to one GuestCount.
            /// </summary>
            [Serializable()]
            [XmlRoot("GuestCounts")]
            [XmlInclude(typeof(ZimmerGast))]
            public class ZimmerGaeste
            {

                public ZimmerGaeste()
                {

                    GastAnzahl = new ZimmerGast();

                }

                /// <summary>
                /// The property name GastAnzahl differs from its type, but the XML tag is
                /// GuestCount either way.
                /// </summary>
                [XmlElement("GuestCount")]
                public ZimmerGast GastAnzahl { get; set; }

            }


            /// <summary>
            /// Unlike AllgemeinGast, this per-room version also maps AgeQualifyingCode.
            /// </summary>
            [Serializable()]
            [XmlRoot("GuestCount")]
            public class ZimmerGast
            {

                [XmlAttribute("Count")]
                public string sAnzahlGaeste { get; set; }

                /// <summary>
                /// The age code stays the raw attribute text, and nothing here looks it up.
                /// </summary>
                [XmlAttribute("AgeQualifyingCode")]
                public string sCodeAlter { get; set; }

            }


            /// <summary>
            /// A wrapper that holds a single RoomRate.
            /// </summary>
            [Serializable()]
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



            /// <summary>
            /// A room rate. It carries booking and category codes as attributes and a Rates list of
            /// priced periods.
            /// </summary>
            [Serializable()]
            [XmlRoot("RoomRate")]
            [XmlInclude(typeof(Rate))]
            public class ZimmerRate
            {
                /// <summary>
                /// Only the list needs creating here, because the other members are strings.
                /// </summary>
                public ZimmerRate()
                {
                    List_Rate = new List<Rate>();
                }




                /// <summary>
                /// Each BookingCode, NumberOfUnits, RoomTypeCode and RatePlanCode value maps to a
                /// string property whose German name differs from the tag. For example,
                /// RatePlanCode lands in sVerpflegung.
                /// </summary>
                [XmlAttribute("BookingCode")]
                public string sReservierungsnummer { get; set; }

                [XmlAttribute("NumberOfUnits")]
                public string sAnzahl { get; set; }

                [XmlAttribute("RoomTypeCode")]
                public string sKategorie { get; set; }

                [XmlAttribute("RatePlanCode")]
                public string sVerpflegung { get; set; }

               

                /// <summary>
                /// The Rates wrapper, with one Rate per child. Each Rate stands for one priced
                /// period.
                /// </summary>
                [XmlArray("Rates"), XmlArrayItem(typeof(Rate), ElementName = "Rate")]
                public List<Rate> List_Rate { get; set; }

            }

            /// <summary>
            /// One priced period, with a date range and both a Base and a Total amount.
            /// </summary>
            [Serializable()]
            [XmlRoot("Rate")]
            [XmlInclude(typeof(ZimmerPreisTotal))]
            [XmlInclude(typeof(ZimmerPreisBase))]
            public class Rate
            {

                /// <summary>
                /// Base and Total are created up front, so both elements are written even when
                /// their amounts are unset.
                /// </summary>
                public Rate()
                {

                    ZimmerPreisBase = new ZimmerPreisBase();
                    ZimmerPreisTotal = new ZimmerPreisTotal();
                }

                [XmlAttribute("UnitMultiplier")]
                public string sUnitMultiplier { get; set; }

                [XmlAttribute("RateTimeUnit")]
                public string sRateTimeUnit { get; set; }

                /// <summary>
                /// The effective and expire dates stay strings, so compare them only after parsing.
                /// </summary>
                [XmlAttribute("EffectiveDate")]
                public string sStart { get; set; }

                [XmlAttribute("ExpireDate")]
                public string sEnde { get; set; }



                /// <summary>
                /// Base and Total have the same attribute layout but separate classes,
                /// ZimmerPreisBase and ZimmerPreisTotal, because their element names differ.
                /// </summary>
                [XmlElement("Base")]
                public ZimmerPreisBase ZimmerPreisBase { get; set; }

                [XmlElement("Total")]
                public ZimmerPreisTotal ZimmerPreisTotal { get; set; }


            }


            /// <summary>
            /// The same class serves for the Total inside each Rate and for the Total directly
            /// under RoomStay.
            /// </summary>
            [Serializable()]
            [XmlRoot("Total")]
            public class ZimmerPreisTotal
            {

                [XmlAttribute("CurrencyCode")]
                public string sWaehrung { get; set; }

                [XmlAttribute("AmountAfterTax")]
                public string sBetrag { get; set; }
            }


            /// <summary>
            /// Base is mapped with only CurrencyCode and AmountAfterTax. Any other attributes on
            /// the element are not kept.
            /// </summary>
            [Serializable()]
            [XmlRoot("Base")]
            public class ZimmerPreisBase
            {
                [XmlAttribute("CurrencyCode")]
                public string sWaehrung { get; set; }

                [XmlAttribute("AmountAfterTax")]
                public string sBetrag { get; set; }
            }


            /// <summary>
            /// The room stay's date range. It has the same shape as AllgemeinZeitraum but belongs
            /// to a single room.
            /// </summary>
            [Serializable()]
            [XmlRoot("TimeSpan")]
            public class ZimmerZeitraum
            {

                [XmlAttribute("End")]
                public string sEnde { get; set; }

                [XmlAttribute("Start")]
                public string sStart { get; set; }

                /// <summary>
                /// Duration is kept as written. Nothing here works it out from Start and End or
                /// checks it against them.
                /// </summary>
                [XmlAttribute("Duration")]
                public string sDauer { get; set; }
            }


            /// <summary>
            /// Only HotelName and HotelCode are taken from BasicPropertyInfo.
            /// </summary>
            [Serializable()]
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
        /// A holder for the guest classes, with no state of its own.
        /// </summary>
        public class GaesteInformationen
        {
            public GaesteInformationen()
            {

            }

            /// <summary>
            /// One ResGuest entry from the reservation's guest list. Its data sits several levels
            /// down, at Profiles, then ProfileInfo, then Profile, then Customer.
            /// </summary>
            [Serializable()]
            [XmlRoot("ResGuests")]
            [XmlInclude(typeof(GaesteGastProfile))]
            
            public class Gaeste
            {

                public Gaeste()
                {
                    GaesteGastProfile = new GaesteGastProfile();

                }


                /// <summary>
                /// Each guest has one Profiles element, and each level below it also holds exactly
                /// one child.
                /// </summary>
                [XmlElement("Profiles")]
                public GaesteGastProfile GaesteGastProfile { get; set; }
            }

            /// <summary>
            /// A wrapper with one ProfileInfo. It exists only to match the nesting in the XML.
            /// </summary>
            [Serializable()]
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

            /// <summary>
            /// A wrapper with one Profile. It is created eagerly like the levels above.
            /// </summary>
            [Serializable()]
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

            /// <summary>
            /// A Profile carries its ProfileType attribute and one Customer.
            /// </summary>
            [Serializable()]
            [XmlRoot("Profile")]
            [XmlInclude(typeof(GaesteGastInfo))]
           
            public class GaesteGastProfil
            {

                public GaesteGastProfil()
                {
                    GaesteGastInfo = new GaesteGastInfo();

                }

                /// <summary>
                /// The profile type is kept as raw attribute text.
                /// </summary>
                [XmlAttribute("ProfileType")]
                public string sTyp { get; set; }


                [XmlElement("Customer")]
                public GaesteGastInfo GaesteGastInfo { get; set; }
            }

            /// <summary>
            /// The guest's contact data. Name, phone and address are objects, while email is plain
            /// element text.
            /// </summary>
            [Serializable()]
            [XmlRoot("Customer")]
            [XmlInclude(typeof(GaesteName))]
            [XmlInclude(typeof(GaesteTelefon))]
            [XmlInclude(typeof(GaesteAdresse))]
           
            public class GaesteGastInfo
            {

                /// <summary>
                /// All three sub-objects are created here. AllgemeinGastInfo, by contrast, leaves
                /// its phone null until it is set.
                /// </summary>
                public GaesteGastInfo()
                {
                    GaesteAdresse = new GaesteAdresse();
                    GaesteName = new GaesteName();
                    GaesteTelefon = new GaesteTelefon();
                }
                [XmlElement("PersonName")]
                public GaesteName GaesteName { get; set; }

                [XmlElement("Telephone")]
                public GaesteTelefon GaesteTelefon { get; set; }

                /// <summary>
                /// Email is a child element with text. A null value leaves the element out.
                /// </summary>
                [XmlElement("Email")]
                public string sEmail { get; set; }

                [XmlElement("Address")]
                public GaesteAdresse GaesteAdresse { get; set; }
            }

            /// <summary>
            /// The name parts are separate child elements, each written only when not null.
            /// </summary>
            [Serializable()]
            [XmlRoot("PersonName")]
            
            public class GaesteName
            {

                [XmlElement("NamePrefix")]
                public string sAnrede { get; set; }

                [XmlElement("GivenName")]
                public string sVorname { get; set; }

                [XmlElement("Surname")]
                public string sNachname { get; set; }
            }

            [Serializable()]
            [XmlRoot("Telephone")]
            
            public class GaesteTelefon
            {

                [XmlAttribute("PhoneNumber")]
                public string sTelefonnummer { get; set; }
            }

            /// <summary>
            /// Street, city and postal code are text elements, and the country is a nested element
            /// with an attribute.
            /// </summary>
            [Serializable()]
            [XmlRoot("Address")]
            [XmlInclude(typeof(GaesteLand))]
          
            public class GaesteAdresse
            {

                public GaesteAdresse()
                {
                    GaesteLand = new GaesteLand();
                }

                /// <summary>
                /// Only one AddressLine is mapped, so several AddressLine elements are not all
                /// kept.
                /// </summary>
                [XmlElement("AddressLine")]
                public string sStrasse { get; set; }

                [XmlElement("CityName")]
                public string sOrt { get; set; }

                [XmlElement("PostalCode")]
                public string sPlz { get; set; }

                [XmlElement("CountryName")]
                public GaesteLand GaesteLand { get; set; }
            }

            /// <summary>
            /// The country element carries a Code attribute plus text content.
            /// </summary>
            [Serializable()]
            [XmlRoot("CountryName")]
           
            public class GaesteLand
            {

                [XmlAttribute("Code")]
                public string sLaendercode { get; set; }

                /// <summary>
                /// XmlText binds the element's inner text. For example, &lt;CountryName
                /// Code="c"&gt;t&lt;/CountryName&gt; gives sLaendercode "c" and sText "t".
                /// </summary>
                [XmlText()]
                public string sText { get; set; }
            }



        }



        /// <summary>
        /// A holder for the classes under ResGlobalInfo, which gives data that applies to the whole
        /// reservation.
        /// </summary>
        public class AllgemeineInformationen
        {

            public AllgemeineInformationen()
            {

            }

            /// <summary>
            /// The reservation-wide block: guest count, date range, total price, reservation IDs
            /// and a guest profile.
            /// </summary>
            [Serializable()]
            [XmlRoot("ResGlobalInfo")]
            [XmlInclude(typeof(AllgemeinGaeste))]
            [XmlInclude(typeof(AllgemeinZeitraum))]
            [XmlInclude(typeof(Preis))]
            [XmlInclude(typeof(Reservierungsnummern))]
            [XmlInclude(typeof(AllgemeinGastProfile))]
            public class AllgInformationen
            {

                /// <summary>
                /// Creates all five parts, so each is written as an element even when empty, and
                /// each is non-null after reading input that lacks it.
                /// </summary>
                public AllgInformationen()
                {
                    AllgemeinGaeste = new AllgemeinGaeste();
                    AllgemeinGastProfile = new AllgemeinGastProfile();
                    AllgemeinZeitraum = new AllgemeinZeitraum();
                    Preis = new Preis();
                    Reservierungsnummern = new Reservierungsnummern();



                }


                [XmlElement("GuestCounts")]
                public AllgemeinGaeste AllgemeinGaeste { get; set; }

                [XmlElement("TimeSpan")]
                public AllgemeinZeitraum AllgemeinZeitraum { get; set; }

                [XmlElement("Total")]
                public Preis Preis { get; set; }

                [XmlElement("HotelReservationIDs")]
                public Reservierungsnummern Reservierungsnummern { get; set; }

                [XmlElement("Profiles")]
                public AllgemeinGastProfile AllgemeinGastProfile { get; set; }
            }


            /// <summary>
            /// A reservation-wide guest count with one GuestCount child.
            /// </summary>
            [Serializable()]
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

            /// <summary>
            /// Maps only Count. The AgeQualifyingCode used in ZimmerGast is not read here.
            /// </summary>
            [Serializable()]
            [XmlRoot("GuestCount")]
            public class AllgemeinGast
            {

                [XmlAttribute("Count")]
                public string sAnzahl { get; set; }

            }

            /// <summary>
            /// The reservation-wide date range, with the same attributes as ZimmerZeitraum.
            /// </summary>
            [Serializable()]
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
            /// The reservation total, with currency and after-tax amount as strings.
            /// </summary>
            [Serializable()]
            [XmlRoot("Total")]
            public class Preis
            {
                [XmlAttribute("CurrencyCode")]
                public string sWaehrung { get; set; }

                [XmlAttribute("AmountAfterTax")]
                public string sBetrag { get; set; }
            }

            /// <summary>
            /// A wrapper that holds a single HotelReservationID, even though the wrapper's plural
            /// name suggests several.
            /// </summary>
            [Serializable()]
            [XmlRoot("HotelReservationIDs")]
            [XmlInclude(typeof(Reservierungsnummer))]
            public class Reservierungsnummern
            {

                public Reservierungsnummern()
                {
                    Reservierungsnummer = new Reservierungsnummer();
                }

                [XmlElement("HotelReservationID")]
                public Reservierungsnummer Reservierungsnummer { get; set; }
            }


            /// <summary>
            /// The source, value, type and date of a reservation ID, all taken as raw attribute
            /// strings.
            /// </summary>
            [Serializable()]
            [XmlRoot("HotelReservationID")]
            public class Reservierungsnummer
            {

                [XmlAttribute("ResID_Source")]
                public string sQuelle { get; set; }

                [XmlAttribute("ResID_Value")]
                public string sNummer { get; set; }

                [XmlAttribute("ResID_Type")]
                public string sTyp { get; set; }

                [XmlAttribute("ResID_Date")]
                public string sDatum { get; set; }
            }





            /// <summary>
            /// The Profiles chain under ResGlobalInfo, built in parallel to the one in
            /// GaesteInformationen but with its own classes.
            /// </summary>
            [Serializable()]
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

            [Serializable()]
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

            [Serializable()]
            [XmlRoot("Profile")]
            [XmlInclude(typeof(AllgemeinGastInfo))]
            public class AllgemeinGastProfil
            {

                public AllgemeinGastProfil()
                {
                    AllgemeinGastInfo = new AllgemeinGastInfo();

                }

                [XmlAttribute("ProfileType")]
                public string sTyp { get; set; }


                [XmlElement("Customer")]
                public AllgemeinGastInfo AllgemeinGastInfo { get; set; }
            }


            /// <summary>
            /// The reservation-wide customer. Its layout matches GaesteGastInfo.
            /// </summary>
            [Serializable()]
            [XmlRoot("Customer")]
            [XmlInclude(typeof(AllgemeinName))]
            [XmlInclude(typeof(AllgemeinTelefon))]
            [XmlInclude(typeof(AllgemeinAdresse))]
            public class AllgemeinGastInfo
            {

                /// <summary>
                /// The phone is not created here, so AllgemeinTelefon stays null unless set or
                /// read. A null value leaves Telephone out of the output.
                /// </summary>
                public AllgemeinGastInfo()
                {
                    AllgemeinName = new AllgemeinName();
                    AllgemeinAdresse = new AllgemeinAdresse();

                }
                [XmlElement("PersonName")]
                public AllgemeinName AllgemeinName { get; set; }

                /// <summary>
                /// Code that reads sTelefonnummer through this property must allow for it being
                /// null.
                /// </summary>
                [XmlElement("Telephone")]
                public AllgemeinTelefon AllgemeinTelefon { get; set; }

                [XmlElement("Email")]
                public string sEmail { get; set; }

                [XmlElement("Address")]
                public AllgemeinAdresse AllgemeinAdresse { get; set; }
            }

            /// <summary>
            /// The same three name elements as GaesteName, in separate classes.
            /// </summary>
            [Serializable()]
            [XmlRoot("PersonName")]

            public class AllgemeinName
            {

                [XmlElement("NamePrefix")]
                public string sAnrede { get; set; }

                [XmlElement("GivenName")]
                public string sVorname { get; set; }

                [XmlElement("Surname")]
                public string sNachname { get; set; }
            }


            [Serializable()]
            [XmlRoot("Telephone")]

            public class AllgemeinTelefon
            {

                [XmlAttribute("PhoneNumber")]
                public string sTelefonnummer { get; set; }
            }


            /// <summary>
            /// The address, with one street line, a city, a postal code and a country object
            /// created by the constructor.
            /// </summary>
            [Serializable()]
            [XmlRoot("Address")]
            [XmlInclude(typeof(AllgemeinLand))]

            public class AllgemeinAdresse
            {

                public AllgemeinAdresse()
                {
                    AllgemeinLand = new AllgemeinLand();
                }

                [XmlElement("AddressLine")]
                public string sStrasse { get; set; }

                [XmlElement("CityName")]
                public string sOrt { get; set; }

                [XmlElement("PostalCode")]
                public string sPlz { get; set; }

                [XmlElement("CountryName")]
                public AllgemeinLand AllgemeinLand { get; set; }
            }

            /// <summary>
            /// Country code attribute plus text content. The property is named sCode here but
            /// sLaendercode in GaesteLand.
            /// </summary>
            [Serializable()]
            [XmlRoot("CountryName")]

            public class AllgemeinLand
            {

                [XmlAttribute("Code")]
                public string sCode { get; set; }

                /// <summary>
                /// Receives the inner text of CountryName, while Code fills sCode.
                /// </summary>
                [XmlText()]
                public string sText { get; set; }
            }
        }
    }
}
