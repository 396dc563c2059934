/*
 * Maps a cancellation-style hotel reservation notification onto classes that
 * System.Xml.Serialization.XmlSerializer turns into XML and back. StornierungenHotel is the
 * document root. It holds the POS sender block and a list of Stornierung reservations. Each
 * reservation in turn carries room stays, guests and a global info block, with guest names as the
 * leaves. Every value is a plain string, so dates, counts and amounts pass through unconverted.
 * Constructors pre-create each child object, so a freshly built tree serializes with its full
 * element skeleton even before any value is filled in.
 */
using System;
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.siteminder
{
    /// <summary>
    /// Only a container that groups the nested message types. It has no members of its own and is
    /// never itself part of the XML.
    /// </summary>
    public class OTA_HotelResNotifRQStorno
    {

        public OTA_HotelResNotifRQStorno()
        {

        }
        /// <summary>
        /// The XmlRoot here names the outermost element and sets the namespace. It takes effect
        /// only when an instance of this class is passed directly to the serializer.
        /// </summary>
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("OTA_HotelResNotifRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]

        public class StornierungenHotel
        {

            /// <summary>
            /// XmlSerializer leaves out a child element when its property is null. Creating POS and
            /// the reservation list up front means an untouched instance still writes
            /// POS/Source/RequestorID and an empty HotelReservations wrapper instead of dropping
            /// them.
            /// </summary>
            public StornierungenHotel()
            {
                this.Informationen = new Informationen();
                this.List_Stornierung = new List<Stornierung>();
            }

            /// <summary>
            /// String attributes left null are not written at all, while an empty string is written
            /// as an empty attribute.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("Version")]
            public string sVersion { get; set; }

            [System.Xml.Serialization.XmlAttribute("EchoToken")]
            public string sToken { get; set; }

            [System.Xml.Serialization.XmlAttribute("ResStatus")]
            public string sStatus { get; set; }

            /// <summary>
            /// The timestamp is kept as text, so whatever format the caller puts in is what appears
            /// in the XML, and no date parsing happens on read.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("TimeStamp")]
            public string sDatum { get; set; }

            [System.Xml.Serialization.XmlElement("POS")]
            public Informationen Informationen { get; set; }

            /// <summary>
            /// XmlArray plus XmlArrayItem produce a HotelReservations wrapper with one
            /// HotelReservation child per list entry. With zero entries the wrapper is written
            /// empty.
            /// </summary>
            [System.Xml.Serialization.XmlArray("HotelReservations")]
            [System.Xml.Serialization.XmlArrayItem(typeof(Stornierung), ElementName = "HotelReservation")]
            public List<Stornierung> List_Stornierung { get; set; }

        }
        /// <summary>
        /// Mirrors the POS element. Its only purpose is to reach the Source element beneath it.
        /// </summary>
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("POS")]

        public class Informationen
        {

            public Informationen()
            {
                this.Quelle = new Quelle();
            }

            [System.Xml.Serialization.XmlElement("Source")]
            public Quelle Quelle { get; set; }

        }
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("Source")]

        public class Quelle
        {

            /// <summary>
            /// Pre-creating Id makes the RequestorID element appear even when neither of its
            /// attributes is set.
            /// </summary>
            public Quelle()
            {
                this.Id = new Id();
            }

            [System.Xml.Serialization.XmlElement("RequestorID")]
            public Id Id { get; set; }

        }
        /// <summary>
        /// Used both as RequestorID under Source and as UniqueID under each reservation. Because
        /// the element name is set by the referencing property, the same Type/ID attribute pair
        /// serves both places. There is no constructor, so both attributes start null and are
        /// omitted until assigned.
        /// </summary>
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("RequestorID")]

        public class Id
        {

            [System.Xml.Serialization.XmlAttribute("Type")]
            public string sTyp { get; set; }

            [System.Xml.Serialization.XmlAttribute("ID")]
            public string sId { get; set; }


        }

        /// <summary>
        /// One reservation entry inside HotelReservations. Its status and modification time are
        /// attributes, and the identifier, rooms, guests and global info are child elements.
        /// </summary>
        [Serializable()]
        [System.Xml.Serialization.XmlRoot("HotelReservation")]
        [System.Xml.Serialization.XmlInclude(typeof(Id))]
        [System.Xml.Serialization.XmlInclude(typeof(ZimmerInformationen.Zimmer))]
        [System.Xml.Serialization.XmlInclude(typeof(GaesteInformationen.Gaeste))]
        [System.Xml.Serialization.XmlInclude(typeof(Allgemein.AllgemeineInformationen))]
        public class Stornierung
        {

            /// <summary>
            /// Each collection and child object is created here. Callers can then add rooms or
            /// guests and set nested values without null checks, and an unfilled reservation still
            /// emits UniqueID, empty RoomStays and ResGuests wrappers, and a ResGlobalInfo
            /// skeleton.
            /// </summary>
            public Stornierung()
            {
                this.Id = new Id();
                this.List_Zimmer = new List<ZimmerInformationen.Zimmer>();
                this.List_Gaeste = new List<GaesteInformationen.Gaeste>();
                this.Informationen = new Allgemein.AllgemeineInformationen();
            }

            /// <summary>
            /// The date is stored as the raw attribute text and is not parsed.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("LastModifyDateTime")]
            public string sDatum { get; set; }

            /// <summary>
            /// This status is per reservation and is separate from the ResStatus attribute on the
            /// root.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("ResStatus")]
            public string sReservierungsStatus { get; set; }

            [System.Xml.Serialization.XmlElement("UniqueID")]
            public Id Id { get; set; }
            /// <summary>
            /// Produces a RoomStays wrapper with one RoomStay per entry in List_Zimmer.
            /// </summary>
            [System.Xml.Serialization.XmlArray("RoomStays")]
            [System.Xml.Serialization.XmlArrayItem(typeof(ZimmerInformationen.Zimmer), ElementName = "RoomStay")]
            public List<ZimmerInformationen.Zimmer> List_Zimmer { get; set; }

            /// <summary>
            /// Produces a ResGuests wrapper with one ResGuest per entry. The ResGuest name given
            /// here overrides the ResGuests root name declared on the Gaeste class.
            /// </summary>
            [System.Xml.Serialization.XmlArray("ResGuests")]
            [System.Xml.Serialization.XmlArrayItem(typeof(GaesteInformationen.Gaeste), ElementName = "ResGuest")]
            public List<GaesteInformationen.Gaeste> List_Gaeste { get; set; }

            /// <summary>
            /// The total price and a further guest profile chain for the whole reservation live
            /// here, separate from the per-room data.
            /// </summary>
            [System.Xml.Serialization.XmlElement("ResGlobalInfo")]
            public Allgemein.AllgemeineInformationen Informationen { get; set; }
        }
        /// <summary>
        /// Pure grouping class for the room-related types. Only its nested classes are serialized.
        /// </summary>
        public class ZimmerInformationen
        {

            public ZimmerInformationen()
            {

            }

            /// <summary>
            /// One RoomStay. It holds rates and guest counts as lists, and the stay period, total
            /// price and hotel code as single child elements.
            /// </summary>
            [Serializable()]
            [System.Xml.Serialization.XmlRoot("RoomStay")]
            [System.Xml.Serialization.XmlInclude(typeof(ZimmerGast))]
            [System.Xml.Serialization.XmlInclude(typeof(ZimmerRate))]
            [System.Xml.Serialization.XmlInclude(typeof(ZimmerZeitraum))]
            [System.Xml.Serialization.XmlInclude(typeof(ZimmerHotelInfo))]
            [System.Xml.Serialization.XmlInclude(typeof(ZimmerRate))]
            [System.Xml.Serialization.XmlInclude(typeof(Allgemein.Preis))]
            public class Zimmer
            {

                /// <summary>
                /// Pre-creating the single children means an empty RoomStay still writes TimeSpan,
                /// Total and BasicPropertyInfo. The two lists start empty, so their wrappers appear
                /// with no items.
                /// </summary>
                public Zimmer()
                {
                    this.ZimmerZeitraum = new ZimmerZeitraum();
                    this.ZimmerHotelInfo = new ZimmerHotelInfo();
                    this.List_ZimmerRate = new List<ZimmerRate>();
                    this.List_ZimmerGast = new List<ZimmerGast>();
                    this.Preis = new Allgemein.Preis();
                }
                /// <summary>
                /// Each rate line gives unit count, room type code and rate plan code as attributes
                /// of a RoomRate element inside RoomRates.
                /// </summary>
                [System.Xml.Serialization.XmlArray("RoomRates")]
                [System.Xml.Serialization.XmlArrayItem(typeof(ZimmerRate), ElementName = "RoomRate")]
                public List<ZimmerRate> List_ZimmerRate { get; set; }
                /// <summary>
                /// One GuestCount per age group. For example, two entries with Count "2" and "1"
                /// under different AgeQualifyingCode values describe a mixed party.
                /// </summary>
                [System.Xml.Serialization.XmlArray("GuestCounts")]
                [System.Xml.Serialization.XmlArrayItem(typeof(ZimmerGast), ElementName = "GuestCount")]
                public List<ZimmerGast> List_ZimmerGast { get; set; }

                [System.Xml.Serialization.XmlElement("TimeSpan")]
                public ZimmerZeitraum ZimmerZeitraum { get; set; }

                /// <summary>
                /// Reuses the Preis type from Allgemein, so a room total and the reservation total
                /// in ResGlobalInfo share the same CurrencyCode/AmountAfterTax shape.
                /// </summary>
                [System.Xml.Serialization.XmlElement("Total")]
                public Allgemein.Preis Preis { get; set; }
                [System.Xml.Serialization.XmlElement("BasicPropertyInfo")]
                public ZimmerHotelInfo ZimmerHotelInfo { get; set; }
            }
            /// <summary>
            /// Count is text, so a value such as "2" is neither checked nor converted to a number.
            /// </summary>
            [Serializable()]
            [System.Xml.Serialization.XmlRoot("GuestCount")]
            public class ZimmerGast
            {
                [System.Xml.Serialization.XmlAttribute("Count")]
                public string sAnzahlGaeste { get; set; }
                [System.Xml.Serialization.XmlAttribute("AgeQualifyingCode")]
                public string sCodeAlter { get; set; }
            }

            [Serializable()]
            [System.Xml.Serialization.XmlRoot("RoomRate")]
            public class ZimmerRate
            {
                [System.Xml.Serialization.XmlAttribute("NumberOfUnits")]
                public string sAnzahl { get; set; }
                [System.Xml.Serialization.XmlAttribute("RoomTypeCode")]
                public string sKategorie { get; set; }
                [System.Xml.Serialization.XmlAttribute("RatePlanCode")]
                public string sVerpflegung { get; set; }
            }
            /// <summary>
            /// Start and End are copied verbatim in both directions. Nothing checks that End comes
            /// after Start or that either has a date format.
            /// </summary>
            [Serializable()]
            [System.Xml.Serialization.XmlRoot("TimeSpan")]
            public class ZimmerZeitraum
            {
                [System.Xml.Serialization.XmlAttribute("End")]
                public string sEnde { get; set; }
                [System.Xml.Serialization.XmlAttribute("Start")]
                public string sStart { get; set; }
            }
            /// <summary>
            /// Holds only the HotelCode attribute that identifies the property for this room stay.
            /// </summary>
            [Serializable()]
            [System.Xml.Serialization.XmlRoot("BasicPropertyInfo")]
            public class ZimmerHotelInfo
            {
                [System.Xml.Serialization.XmlAttribute("HotelCode")]
                public string sHotelId { get; set; }
            }
        }
        /// <summary>
        /// Grouping class for the guest profile chain attached to each reservation's ResGuests
        /// list.
        /// </summary>
        public class GaesteInformationen
        {

            public GaesteInformationen()
            {

            }

            /// <summary>
            /// Each guest wraps a fixed nesting Profiles → ProfileInfo → Profile → Customer →
            /// PersonName. Each level is one class whose constructor creates the next, so setting a
            /// name needs no intermediate allocation.
            /// </summary>
            [Serializable()]
            [System.Xml.Serialization.XmlRoot("ResGuests")]
            [System.Xml.Serialization.XmlInclude(typeof(GaesteGastProfile))]
            public class Gaeste
            {

                public Gaeste()
                {

                    // Starts the constructor chain. Creating a Gaeste builds the whole path down
                    // to an empty GaesteName.
                    this.GaesteGastProfile = new GaesteGastProfile();
                }

                [System.Xml.Serialization.XmlElement("Profiles")]
                public GaesteGastProfile GaesteGastProfile { get; set; }
            }
            [Serializable()]
            [System.Xml.Serialization.XmlRoot("Profiles")]
            [System.Xml.Serialization.XmlInclude(typeof(GaesteGastProfileInfo))]
            public class GaesteGastProfile
            {
                public GaesteGastProfile()
                {
                    this.GaesteGastProfileInfo = new GaesteGastProfileInfo();

                }

                [System.Xml.Serialization.XmlElement("ProfileInfo")]
                public GaesteGastProfileInfo GaesteGastProfileInfo { get; set; }
            }
            [Serializable()]
            [System.Xml.Serialization.XmlRoot("ProfileInfo")]
            [System.Xml.Serialization.XmlInclude(typeof(GaesteGastProfil))]
            public class GaesteGastProfileInfo
            {
                public GaesteGastProfileInfo()
                {
                    this.GaesteGastProfil = new GaesteGastProfil();
                }

                [System.Xml.Serialization.XmlElement("Profile")]
                public GaesteGastProfil GaesteGastProfil { get; set; }
            }
            [Serializable()]
            [System.Xml.Serialization.XmlRoot("Profile")]
            [System.Xml.Serialization.XmlInclude(typeof(GaesteGastInfo))]
            public class GaesteGastProfil
            {
                public GaesteGastProfil()
                {
                    this.GaesteGastInfo = new GaesteGastInfo();
                }
                /// <summary>
                /// Written as an attribute on the Profile element, next to the Customer child.
                /// </summary>
                [System.Xml.Serialization.XmlAttribute("ProfileType")]
                public string sTyp { get; set; }

                [System.Xml.Serialization.XmlElement("Customer")]
                public GaesteGastInfo GaesteGastInfo { get; set; }
            }
            [Serializable()]
            [System.Xml.Serialization.XmlRoot("Customer")]
            [System.Xml.Serialization.XmlInclude(typeof(GaesteName))]
            public class GaesteGastInfo
            {
                public GaesteGastInfo()
                {
                    this.GaesteName = new GaesteName();
                }

                [System.Xml.Serialization.XmlElement("PersonName")]
                public GaesteName GaesteName { get; set; }
            }
            /// <summary>
            /// Prefix, given name and surname are child elements rather than attributes. A null
            /// value leaves its element out.
            /// </summary>
            [Serializable()]
            [System.Xml.Serialization.XmlRoot("PersonName")]
            public class GaesteName
            {
                [System.Xml.Serialization.XmlElement("NamePrefix")]
                public string sAnrede { get; set; }
                [System.Xml.Serialization.XmlElement("GivenName")]
                public string sVorname { get; set; }
                [System.Xml.Serialization.XmlElement("Surname")]
                public string sNachname { get; set; }
            }
        }
        /// <summary>
        /// Grouping class for the ResGlobalInfo types: the reservation total and a second guest
        /// profile chain.
        /// </summary>
        public class Allgemein
        {
            public Allgemein()
            {

            }
            /// <summary>
            /// Built with a non-null Total and Profiles chain, so an empty reservation still writes
            /// both under ResGlobalInfo.
            /// </summary>
            [Serializable()]
            [System.Xml.Serialization.XmlRoot("ResGlobalInfo")]
            [System.Xml.Serialization.XmlInclude(typeof(Preis))]
            public class AllgemeineInformationen
            {
                public AllgemeineInformationen()
                {
                    this.Preis = new Preis();
                    this.AllgemeinGastProfile = new AllgemeinGastProfile();
                }

                [System.Xml.Serialization.XmlElement("Total")]
                public Preis Preis { get; set; }

                [System.Xml.Serialization.XmlElement("Profiles")]
                public AllgemeinGastProfile AllgemeinGastProfile { get; set; }
            }
            /// <summary>
            /// The amount stays a string. A value such as "245.00" is written and read exactly as
            /// given, with no currency or decimal-separator handling.
            /// </summary>
            [Serializable()]
            [System.Xml.Serialization.XmlRoot("Total")]
            public class Preis
            {
                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string sWaehrung { get; set; }

                [System.Xml.Serialization.XmlAttribute("AmountAfterTax")]
                public string sBetrag { get; set; }
            }
            /// <summary>
            /// Repeats the Profiles → ProfileInfo → Profile → Customer → PersonName structure of
            /// the guest classes with separate types. Changes to one chain do not carry over to the
            /// other.
            /// </summary>
            [Serializable()]
            [System.Xml.Serialization.XmlRoot("Profiles")]
            [System.Xml.Serialization.XmlInclude(typeof(AllgemeinGastProfileInfo))]
            public class AllgemeinGastProfile
            {
                public AllgemeinGastProfile()
                {
                    this.AllgemeinGastProfileInfo = new AllgemeinGastProfileInfo();

                }
                [System.Xml.Serialization.XmlElement("ProfileInfo")]
                public AllgemeinGastProfileInfo AllgemeinGastProfileInfo { get; set; }
            }
            [Serializable()]
            [System.Xml.Serialization.XmlRoot("ProfileInfo")]
            [System.Xml.Serialization.XmlInclude(typeof(AllgemeinGastProfil))]
            public class AllgemeinGastProfileInfo
            {
                public AllgemeinGastProfileInfo()
                {
                    this.AllgemeinGastProfil = new AllgemeinGastProfil();

                }

                [System.Xml.Serialization.XmlElement("Profile")]
                public AllgemeinGastProfil AllgemeinGastProfil { get; set; }
            }
            [Serializable()]
            [System.Xml.Serialization.XmlRoot("Profile")]
            [System.Xml.Serialization.XmlInclude(typeof(AllgemeinGastInfo))]
            public class AllgemeinGastProfil
            {
                /// <summary>
                /// As in the guest chain, each constructor here creates the next level, so the
                /// chain always reaches an AllgemeinName.
                /// </summary>
                public AllgemeinGastProfil()
                {
                    this.AllgemeinGastInfo = new AllgemeinGastInfo();
                }
                [System.Xml.Serialization.XmlAttribute("ProfileType")]
                public string sTyp { get; set; }

                [System.Xml.Serialization.XmlElement("Customer")]
                public AllgemeinGastInfo AllgemeinGastInfo { get; set; }
            }
            [Serializable()]
            [System.Xml.Serialization.XmlRoot("Customer")]
            [System.Xml.Serialization.XmlInclude(typeof(AllgemeinName))]
            public class AllgemeinGastInfo
            {
                public AllgemeinGastInfo()
                {
                    this.AllgemeinName = new AllgemeinName();
                }

                [System.Xml.Serialization.XmlElement("PersonName")]
                public AllgemeinName AllgemeinName { get; set; }
            }
            /// <summary>
            /// Same three name elements as GaesteName. Each one is omitted from the XML while its
            /// property is null.
            /// </summary>
            [Serializable()]
            [System.Xml.Serialization.XmlRoot("PersonName")]
            public class AllgemeinName
            {
                [System.Xml.Serialization.XmlElement("NamePrefix")]
                public string sAnrede { get; set; }
                [System.Xml.Serialization.XmlElement("GivenName")]
                public string sVorname { get; set; }
                [System.Xml.Serialization.XmlElement("Surname")]
                public string sNachname { get; set; }
            }
        }
    }
}
