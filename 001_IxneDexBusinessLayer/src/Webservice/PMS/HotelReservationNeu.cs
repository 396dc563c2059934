/*
 * Maps a hotel reservation XML document onto nested classes for
 * System.Xml.Serialization.XmlSerializer. Reservierung is the root element HotelReservation and
 * holds a UniqueId, a list of RoomStay entries, the ResGuests block and the ResGlobalInfo block.
 * Every value is a string, so dates, counts and amounts pass through exactly as written, with no
 * parsing or checking. Each constructor creates its child objects, so a new reservation is a
 * complete tree: callers can assign nested values without null checks, and serializing it unfilled
 * writes each child as an empty element. The guest types under ResGuests and those under
 * ResGlobalInfo are near copies kept as separate classes, so a change to one XML shape does not
 * carry over to the other.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.PMS
{
    /// <summary>
    /// Only an outer container for the serialized types; it has no members of its own, and code
    /// reaches the types as HotelReservationNeu.Reservierung,
    /// HotelReservationNeu.ZimmerInformationen.Zimmer and so on.
    /// </summary>
    public class HotelReservationNeu
    {
        #region Reservierung
        /// <summary>
        /// Document root. Serialized as the root, it writes &lt;HotelReservation&gt; with the three
        /// string attributes, then UniqueId, RoomStays, ResGuests and ResGlobalInfo in that order,
        /// because XmlSerializer writes elements in member declaration order. A string attribute
        /// left null is omitted from the output, while an empty string is written as an empty
        /// attribute value.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("HotelReservation")]
        [System.Xml.Serialization.XmlInclude(typeof(Id))]
        [System.Xml.Serialization.XmlInclude(typeof(ZimmerInformationen.Zimmer))]
        [System.Xml.Serialization.XmlInclude(typeof(GaesteInformationen.Gaeste))]
        [System.Xml.Serialization.XmlInclude(typeof(AllgemeineInformationen.Informationen))]
        public class Reservierung
        {
            /// <summary>
            /// Beinhaltet das letzte Änderungsdatum der Reservierung
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("LastModifyDateTime")]
            public string sBearbeitet { get; set; }
            /// <summary>
            /// Beinhaltet den Zeitpunkt, wann die Reservierung erstellt wurde
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("CreateDateTime")]
            public string sErstellt { get; set; }
            /// <summary>
            /// Beinhaltet den Status der Reservierung
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("ResStatus")]
            public string sReservierungsStatus { get; set; }

            /// <summary>
            /// Beinhaltet eine Id(Unique Kennzeichnung der Reservierung) und Typ
            /// </summary>
            [System.Xml.Serialization.XmlElement("UniqueId")]
            public Id Id { get; set; }
            ///<summary>
            ///Liste worin alle Zimmer gespeichert werden
            ///</summary>
            [System.Xml.Serialization.XmlArray("RoomStays")]
            [System.Xml.Serialization.XmlArrayItem(typeof(ZimmerInformationen.Zimmer), ElementName = "RoomStay")]
            public List<ZimmerInformationen.Zimmer> List_Zimmer { get; set; }
            ///<summary>
            ///Beinhaltete Gäste
            ///</summary>
            [System.Xml.Serialization.XmlElement("ResGuests")]
            public GaesteInformationen.Gaeste Gaeste { get; set; }
            ///<summary>
            ///Beinhaltet allgemeine Informationen zu der Reservierung
            ///</summary>
            [System.Xml.Serialization.XmlElement("ResGlobalInfo")]
            public AllgemeineInformationen.Informationen Informationen { get; set; }

            /// <summary>
            /// Fills every child, so the tree can be navigated at once: for example,
            /// reservation.Informationen.Preis.sBetrag = "120.00" works on a fresh instance.
            /// XmlSerializer also runs this constructor before reading, so elements missing from
            /// the input leave these empty defaults in place instead of null.
            /// </summary>
            public Reservierung()
            {
                Id = new Id();
                // Because the list is non-null, a reservation with no rooms still writes an empty
                // <RoomStays/> wrapper and does not drop the element.
                List_Zimmer = new List<ZimmerInformationen.Zimmer>();
                Gaeste = new GaesteInformationen.Gaeste();
                Informationen = new AllgemeineInformationen.Informationen();
            }
        }
        #region UniqueId
        /// <summary>
        /// Written as &lt;UniqueId ID="..." Type="..."/&gt;. The XmlRoot name only matters when an
        /// Id is serialized on its own, and it matches the element name that Reservierung gives
        /// this member.
        /// </summary>
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("UniqueId")]
        public class Id
        {
            [System.Xml.Serialization.XmlAttribute("ID")]
            public string sID { get; set; }

            [System.Xml.Serialization.XmlAttribute("Type")]
            public string sTyp { get; set; }
        }
        #endregion
        #endregion
        #region Zimmerinformationen
        /// <summary>
        /// Groups the RoomStay types only; it has no members of its own.
        /// </summary>
        public class ZimmerInformationen
        {
            /// <summary>
            /// One entry of the RoomStays list. The IndexNumber and RoomStayStatus attributes come
            /// first, then the children in declaration order: RoomTypes, GuestCounts, RoomRates,
            /// TimeSpan, Total, BasicPropertyInfo. sIndex is plain text, so numbering the rooms of
            /// a reservation ("1", "2", ...) is left to the caller.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("RoomStay")]
            [System.Xml.Serialization.XmlInclude(typeof(ZimmerTypen))]
            [System.Xml.Serialization.XmlInclude(typeof(ZimmerGaeste))]
            [System.Xml.Serialization.XmlInclude(typeof(ZimmerRaten))]
            [System.Xml.Serialization.XmlInclude(typeof(ZimmerZeitraum))]
            [System.Xml.Serialization.XmlInclude(typeof(ZimmerPreisTotal))]
            [System.Xml.Serialization.XmlInclude(typeof(ZimmerHotelInfo))]
            public class Zimmer
            {
                /// <summary>
                /// Index für alle zu einer Reservierung gehörigen Zimmer
                /// </summary>
                [System.Xml.Serialization.XmlAttribute("IndexNumber")]
                public string sIndex { get; set; }
                /// <summary>
                /// Beinhaltet den Status des Zimmers
                /// </summary>
                [System.Xml.Serialization.XmlAttribute("RoomStayStatus")]
                public string sStatus { get; set; }

                /// <summary>
                /// Beinhaltet alle Typen des Zimmers
                /// </summary>
                [System.Xml.Serialization.XmlElement("RoomTypes")]
                public ZimmerTypen ZimmerTypen { get; set; }
                /// <summary>
                /// Beinhaltet alle Infos zu den Gästen des Zimmers
                /// </summary>
                [System.Xml.Serialization.XmlElement("GuestCounts")]
                public ZimmerGaeste ZimmerGaeste { get; set; }
                /// <summary>
                /// Beinhaltet alle Raten des Zimmers
                /// </summary>
                [System.Xml.Serialization.XmlElement("RoomRates")]
                public ZimmerRaten ZimmerRaten { get; set; }
                /// <summary>
                /// Beinhaltet alle Infos des Aufenthaltszeitraumes des Zimmer
                /// </summary>
                [System.Xml.Serialization.XmlElement("TimeSpan")]
                public ZimmerZeitraum ZimmerZeitraum { get; set; }
                /// <summary>
                /// Beinhaltet den Gesamtpreis des Zimmers (nach Steuern)
                /// </summary>
                [System.Xml.Serialization.XmlElement("Total")]
                public ZimmerPreisTotal ZimmerPreis { get; set; }
                /// <summary>
                /// Beinhaltet Hotelinformationen (Name, ID)
                /// </summary>
                [System.Xml.Serialization.XmlElement("BasicPropertyInfo")]
                public ZimmerHotelInfo ZimmerHotelInfo { get; set; }

                /// <summary>
                /// Creates all six children, so a Zimmer added to List_Zimmer without further
                /// filling still produces six empty child elements rather than leaving them out.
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
            }
            #region ZimmerTypen
            /// <summary>
            /// Holds exactly one RoomType rather than a list, so with this shape a single RoomStay
            /// can carry only one room type.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("RoomTypes")]
            [System.Xml.Serialization.XmlInclude(typeof(ZimmerTyp))]
            public class ZimmerTypen
            {
                [System.Xml.Serialization.XmlElement("RoomType")]
                public ZimmerTyp ZimmerTyp { get; set; }

                public ZimmerTypen()
                {
                    ZimmerTyp = new ZimmerInformationen.ZimmerTyp();
                }
            }
            /// <summary>
            /// A room type with code and unit count as attributes and a nested RoomDescription
            /// element. sAnzahl maps to NumberOfUnits, the same attribute name that
            /// ZimmerRate.sAnzahl writes on RoomRate.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("RoomType")]
            [System.Xml.Serialization.XmlInclude(typeof(ZimmerBeschreibung))]
            public class ZimmerTyp
            {
                /// <summary>
                /// Beinhaltet den Zimmertyp-Code
                /// </summary>
                [System.Xml.Serialization.XmlAttribute("RoomTypeCode")]
                public string sZimmerCode { get; set; }
                /// <summary>
                /// Beinhaltet die Anzahl dieser Zimmer
                /// </summary>
                [System.Xml.Serialization.XmlAttribute("NumberOfUnits")]
                public string sAnzahl { get; set; }
                /// <summary>
                /// Beinhaltet eine Zimmer-Beschreibung 
                /// </summary>
                [System.Xml.Serialization.XmlElement("RoomDescription")]
                public ZimmerBeschreibung ZimmerBeschreibung { get; set; }

                /// <summary>
                /// Pre-creating the description means RoomDescription is always written, as an
                /// empty element when sName is null.
                /// </summary>
                public ZimmerTyp()
                {
                    ZimmerBeschreibung = new ZimmerBeschreibung();
                }
            }
            /// <summary>
            /// Only a Name attribute, so the description text sits in an attribute and is escaped
            /// as attribute text.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("RoomDescription")]
            public class ZimmerBeschreibung
            {
                [System.Xml.Serialization.XmlAttribute("Name")]
                public string sName { get; set; }
            }
            #endregion
            #region Gäste
            /// <summary>
            /// GuestCounts for one room. IsPerRoom is a string, so whatever text is set, for
            /// example "true", is written as given.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("GuestCounts")]
            [System.Xml.Serialization.XmlInclude(typeof(ZimmerGast))]
            public class ZimmerGaeste
            {
                /// <summary>
                /// Gibt an, ob die Gästeanzahl pro Zimmer gilt
                /// </summary>
                [System.Xml.Serialization.XmlAttribute("IsPerRoom")]
                public string sProZimmer { get; set; }

                /// <summary>
                /// A plain XmlElement on a list adds no wrapper element: each ZimmerGast is written
                /// directly as a GuestCount child. Two entries give &lt;GuestCounts
                /// IsPerRoom="..."&gt;&lt;GuestCount .../&gt;&lt;GuestCount
                /// .../&gt;&lt;/GuestCounts&gt;.
                /// </summary>
                [System.Xml.Serialization.XmlElement("GuestCount")]
                public List<ZimmerGast> GastAnzahl { get; set; }

                /// <summary>
                /// Starts empty; with no entries added, GuestCounts is written with no GuestCount
                /// children.
                /// </summary>
                public ZimmerGaeste()
                {
                    GastAnzahl = new List<ZimmerGast>();
                }
            }

            /// <summary>
            /// One GuestCount line with the Count and AgeQualifyingCode attributes, each kept as
            /// text.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("GuestCount")]
            public class ZimmerGast
            {
                [System.Xml.Serialization.XmlAttribute("Count")]
                public string sAnzahlGaeste { get; set; }
                [System.Xml.Serialization.XmlAttribute("AgeQualifyingCode")]
                public string sCodeAlter { get; set; }
            }
            #endregion
            #region ZimmerRaten
            /// <summary>
            /// Only one RoomRate per RoomRates; more than one price period goes into the Rates list
            /// of that single RoomRate.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("RoomRates")]
            [System.Xml.Serialization.XmlInclude(typeof(ZimmerRate))]
            public class ZimmerRaten
            {
                [System.Xml.Serialization.XmlElement("RoomRate")]
                public ZimmerRate ZimmerRate { get; set; }

                public ZimmerRaten()
                {
                    ZimmerRate = new ZimmerRate();
                }
            }

            /// <summary>
            /// RoomRate with the BookingCode, RatePlanCode, NumberOfUnits and RoomTypeCode
            /// attributes, followed by the Rates wrapper. The property names differ from the XML
            /// names (sKategorie is written as RoomTypeCode, sVerpflegung as RatePlanCode), so
            /// match incoming XML by the XmlAttribute name, not the property name.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("RoomRate")]
            [System.Xml.Serialization.XmlInclude(typeof(Rate))]
            public class ZimmerRate
            {
                /// <summary>
                /// Beinhaltet die Reservierungsnummer
                /// </summary>
                [System.Xml.Serialization.XmlAttribute("BookingCode")]
                public string sReservierungsnummer { get; set; }
                /// <summary>
                /// Enthält Code zur Verpflegung
                /// </summary>
                [System.Xml.Serialization.XmlAttribute("RatePlanCode")]
                public string sVerpflegung { get; set; }
                /// <summary>
                /// Anzahl der gebuchten Zimmer
                /// </summary>
                [System.Xml.Serialization.XmlAttribute("NumberOfUnits")]
                public string sAnzahl { get; set; }
                /// <summary>
                /// Beinhaltet das Zimmer-Code
                /// </summary>
                [System.Xml.Serialization.XmlAttribute("RoomTypeCode")]
                public string sKategorie { get; set; }
                /// <summary>
                /// Liste für Raten
                /// </summary>
                [System.Xml.Serialization.XmlArray("Rates")]
                [System.Xml.Serialization.XmlArrayItem(typeof(Rate), ElementName = "Rate")]
                public List<ZimmerInformationen.Rate> List_Rate { get; set; }

                /// <summary>
                /// An empty List_Rate still writes an empty &lt;Rates/&gt; wrapper, because
                /// XmlSerializer writes the XmlArray wrapper for any non-null list.
                /// </summary>
                public ZimmerRate()
                {
                    List_Rate = new List<ZimmerInformationen.Rate>();
                }
            }
            /// <summary>
            /// One priced period inside Rates: EffectiveDate (sStart) and ExpireDate (sEnde) bound
            /// it, RateTimeUnit and UnitMultiplier are carried as text, and Total and Base hold the
            /// amounts. Attributes are written in declaration order, so ExpireDate comes out before
            /// EffectiveDate.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("Rate")]
            [System.Xml.Serialization.XmlInclude(typeof(ZimmerPreisTotal))]
            [System.Xml.Serialization.XmlInclude(typeof(ZimmerPreisBase))]
            public class Rate
            {
                [System.Xml.Serialization.XmlAttribute("UnitMultiplier")]
                public string sUnitMultiplier { get; set; }
                [System.Xml.Serialization.XmlAttribute("RateTimeUnit")]
                public string sRateTimeUnit { get; set; }
                [System.Xml.Serialization.XmlAttribute("ExpireDate")]
                public string sEnde { get; set; }
                [System.Xml.Serialization.XmlAttribute("EffectiveDate")]
                public string sStart { get; set; }


                /// <summary>
                /// Reuses the room-level ZimmerPreisTotal type, so the Total of one Rate and the
                /// Total of the whole RoomStay have the same CurrencyCode and AmountAfterTax shape.
                /// </summary>
                [System.Xml.Serialization.XmlElement("Total")]
                public ZimmerPreisTotal ZimmerPreisTotal { get; set; }
                [System.Xml.Serialization.XmlElement("Base")]
                public ZimmerPreisBase ZimmerPreisBase { get; set; }

                /// <summary>
                /// Both amount elements are pre-created, so every Rate writes Total and Base, even
                /// when only one amount is set.
                /// </summary>
                public Rate()
                {
                    ZimmerPreisTotal = new ZimmerPreisTotal();
                    ZimmerPreisBase = new ZimmerPreisBase();
                }
            }
            /// <summary>
            /// Shared by Zimmer.ZimmerPreis and Rate.ZimmerPreisTotal. The element name comes from
            /// each member's XmlElement, and both use "Total".
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("Total")]
            public class ZimmerPreisTotal
            {
                /// <summary>
                /// Beinhaltet die Währung
                /// </summary>
                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string sWaehrung { get; set; }
                /// <summary>
                /// Beinhaltet den Betrag vom Gesamtpreis (Total)
                /// </summary>
                [System.Xml.Serialization.XmlAttribute("AmountAfterTax")]
                public string sBetrag { get; set; }
            }
            /// <summary>
            /// Has the same two attributes as ZimmerPreisTotal, including the AmountAfterTax name
            /// for the base amount. It differs only in the element name Base, so a Base and a Total
            /// cannot be told apart by their attributes.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("Base")]
            public class ZimmerPreisBase
            {
                /// <summary>
                /// Beinhaltet die Währung
                /// </summary>
                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string sWaehrung { get; set; }
                /// <summary>
                /// Beinhaltet den Betrag vom Basispreis (Base)
                /// </summary>
                [System.Xml.Serialization.XmlAttribute("AmountAfterTax")]
                public string sBetrag { get; set; }
            }
            #endregion
            #region Zimmer_Zeitraum
            /// <summary>
            /// Stay period of a room. Start, End and Duration are separate text attributes and
            /// nothing here derives one from another: a two-night stay needs sDauer set to "2" by
            /// the caller alongside the two dates.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("TimeSpan")]
            public class ZimmerZeitraum
            {
                /// <summary>
                /// Enddatum der gebuchten Zimmer
                /// </summary>
                [System.Xml.Serialization.XmlAttribute("End")]
                public string sEnde { get; set; }
                /// <summary>
                /// Anfangsdatum von den gebuchten Zimmer
                /// </summary>
                [System.Xml.Serialization.XmlAttribute("Start")]
                public string sStart { get; set; }
                /// <summary>
                /// Anzahl der Übernachtungen von den gebuchten Zimmern
                /// </summary>
                [System.Xml.Serialization.XmlAttribute("Duration")]
                public string sDauer { get; set; }
            }
            #endregion
            #region Zimmer_Hotel-Info
            /// <summary>
            /// Hotel name and code are written as attributes of BasicPropertyInfo inside each
            /// RoomStay, so each room entry carries its own copy.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("BasicPropertyInfo")]
            public class ZimmerHotelInfo
            {
                /// <summary>
                /// Beinhaltet den Hotel-Namen
                /// </summary>
                [System.Xml.Serialization.XmlAttribute("HotelName")]
                public string sHotelname { get; set; }
                /// <summary>
                /// Beinhaltet den Hotel-Code
                /// </summary>
                [System.Xml.Serialization.XmlAttribute("HotelCode")]
                public string sHotelId { get; set; }
            }
            #endregion
        }
        #endregion
        #region Gästeinformationen 
        /// <summary>
        /// Groups the ResGuests types; it has no members of its own.
        /// </summary>
        public class GaesteInformationen
        {
            #region Gästeinformationen
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("ResGuests")]
            [System.Xml.Serialization.XmlInclude(typeof(GaesteGastProfile))]
            public class Gaeste
            {
                /// <summary>
                /// XmlArray with XmlArrayItem gives a single ResGuest wrapper holding one Profiles
                /// element per list entry. Two guests give
                /// &lt;ResGuests&gt;&lt;ResGuest&gt;&lt;Profiles&gt;…&lt;/Profiles&gt;&lt;Profiles&gt;…&lt;/Profiles&gt;&lt;/ResGuest&gt;&lt;/ResGuests&gt;,
                /// not one ResGuest per guest.
                /// </summary>
                [System.Xml.Serialization.XmlArray("ResGuest")]
                [System.Xml.Serialization.XmlArrayItem(typeof(GaesteGastProfile), ElementName = "Profiles")]
                public List<GaesteGastProfile> List_GaesteGastProfile { get; set; }

                /// <summary>
                /// The list starts empty, so a reservation with no guests still writes
                /// &lt;ResGuests&gt;&lt;ResGuest/&gt;&lt;/ResGuests&gt;.
                /// </summary>
                public Gaeste()
                {
                    List_GaesteGastProfile = new List<GaesteGastProfile>();
                }
            }

            /// <summary>
            /// Profiles, ProfileInfo and Profile are one-child wrappers. Their constructors chain,
            /// so new GaesteGastProfile() already reaches down to an empty Customer with name,
            /// telephone and address.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("Profiles")]
            [System.Xml.Serialization.XmlInclude(typeof(GaesteGastProfileInfo))]
            public class GaesteGastProfile
            {
                [System.Xml.Serialization.XmlElement("ProfileInfo")]
                public GaesteGastProfileInfo GaesteGastProfileInfo { get; set; }

                public GaesteGastProfile()
                {
                    GaesteGastProfileInfo = new GaesteGastProfileInfo();
                }
            }

            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("ProfileInfo")]
            [System.Xml.Serialization.XmlInclude(typeof(GaesteGastProfil))]
            public class GaesteGastProfileInfo
            {
                [System.Xml.Serialization.XmlElement("Profile")]
                public GaesteGastProfil GaesteGastProfil { get; set; }

                public GaesteGastProfileInfo()
                {
                    GaesteGastProfil = new GaesteGastProfil();
                }
            }

            /// <summary>
            /// Profile carries the ProfileType attribute; the ResGlobalInfo copy,
            /// AllgemeinGastProfil, has no such attribute.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("Profile")]
            [System.Xml.Serialization.XmlInclude(typeof(GaesteGastInfo))]
            public class GaesteGastProfil
            {
                [System.Xml.Serialization.XmlAttribute("ProfileType")]
                public string sTyp { get; set; }

                [System.Xml.Serialization.XmlElement("Customer")]
                public GaesteGastInfo GaesteGastInfo { get; set; }

                public GaesteGastProfil()
                {
                    GaesteGastInfo = new GaesteGastInfo();
                }
            }

            /// <summary>
            /// Customer element: the Gender attribute, then PersonName, Telephone, Email and
            /// Address in declaration order. Email is the only child the constructor does not
            /// create; its getter never returns null, so the Email element is written on every
            /// serialization.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("Customer")]
            [System.Xml.Serialization.XmlInclude(typeof(GaesteName))]
            [System.Xml.Serialization.XmlInclude(typeof(GaesteTelefon))]
            [System.Xml.Serialization.XmlInclude(typeof(GaesteAdresse))]
            public class GaesteGastInfo
            {
                [System.Xml.Serialization.XmlAttribute("Gender")]
                public string sGeschlecht { get; set; }

                [System.Xml.Serialization.XmlElement("PersonName")]
                public GaesteName GaesteName { get; set; }
                [System.Xml.Serialization.XmlElement("Telephone")]
                public GaesteTelefon GaesteTelefon { get; set; }
                /// <summary>
                /// Public backing text for Email that callers set and read directly. XmlIgnore
                /// keeps it from being written a second time as a plain element next to the CDATA
                /// version.
                /// </summary>
                [System.Xml.Serialization.XmlIgnore]
                public string sCdataEmail;
                /// <summary>
                /// Exposes the text as a CDATA node, so XmlSerializer writes
                /// &lt;Email&gt;&lt;![CDATA[...]]&gt;&lt;/Email&gt; and characters such as &amp;
                /// and &lt; inside the section stay unescaped.
                /// </summary>
                [System.Xml.Serialization.XmlElement("Email")]
                public XmlCDataSection Email
                {
                    // Builds a new XmlDocument on each read only to create the node. The node is a
                    // fresh object every time, so edits made to it are lost; only the setter
                    // changes sCdataEmail.
                    get { return new XmlDocument().CreateCDataSection(sCdataEmail); }
                    // Runs when XML is read and copies the CDATA text back into the backing field,
                    // so after deserialization the value sits in sCdataEmail.
                    set { sCdataEmail = value.Value; }
                }
                [System.Xml.Serialization.XmlElement("Address")]
                public GaesteAdresse GaesteAdresse { get; set; }

                /// <summary>
                /// Allocates name, telephone and address so callers can write, for example,
                /// info.GaesteName.sCdataVorname directly; Email needs no object because it is
                /// built from the backing field.
                /// </summary>
                public GaesteGastInfo()
                {
                    GaesteAdresse = new GaesteAdresse();
                    GaesteName = new GaesteName();
                    GaesteTelefon = new GaesteTelefon();
                }
            }
            /// <summary>
            /// NamePrefix is a plain string element, while GivenName and Surname follow the same
            /// CDATA pattern as Email, each with its own public XmlIgnore backing field.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("PersonName")]
            public class GaesteName
            {
                /// <summary>
                /// A null sAnrede omits NamePrefix, whereas GivenName and Surname are always
                /// written because their getters always return a node.
                /// </summary>
                [System.Xml.Serialization.XmlElement("NamePrefix")]
                public string sAnrede { get; set; }
                [System.Xml.Serialization.XmlIgnore]
                public string sCdataVorname;
                [System.Xml.Serialization.XmlElement("GivenName")]
                public XmlCDataSection Vorname
                {
                    get { return new XmlDocument().CreateCDataSection(sCdataVorname); }
                    set { sCdataVorname = value.Value; }
                }
                [System.Xml.Serialization.XmlIgnore]
                public string sCdataNachname;
                [System.Xml.Serialization.XmlElement("Surname")]
                public XmlCDataSection Nachname
                {
                    get { return new XmlDocument().CreateCDataSection(sCdataNachname); }
                    set { sCdataNachname = value.Value; }
                }
            }
            /// <summary>
            /// The phone number is an attribute, not element text, so it gets ordinary attribute
            /// escaping instead of CDATA.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("Telephone")]
            public class GaesteTelefon
            {
                [System.Xml.Serialization.XmlAttribute("PhoneNumber")]
                public string sTelefonnummer { get; set; }
            }
            /// <summary>
            /// Children are written as AddressLine, CityName, PostalCode and CountryName in that
            /// order. The first three follow the CDATA pattern with public XmlIgnore backing
            /// fields, and only CountryName is a nested object.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("Address")]
            [System.Xml.Serialization.XmlInclude(typeof(GaesteLand))]
            public class GaesteAdresse
            {
                [System.Xml.Serialization.XmlIgnore]
                public string sCdataStrasse;
                [System.Xml.Serialization.XmlElement("AddressLine")]
                public XmlCDataSection Strasse
                {
                    get { return new XmlDocument().CreateCDataSection(sCdataStrasse); }
                    set { sCdataStrasse = value.Value; }
                }
                [System.Xml.Serialization.XmlIgnore]
                public string sCdataOrt;
                [System.Xml.Serialization.XmlElement("CityName")]
                public XmlCDataSection Ort
                {
                    get { return new XmlDocument().CreateCDataSection(sCdataOrt); }
                    set { sCdataOrt = value.Value; }
                }
                [System.Xml.Serialization.XmlIgnore]
                public string sCdataPlz;
                [System.Xml.Serialization.XmlElement("PostalCode")]
                public XmlCDataSection Plz
                {
                    get { return new XmlDocument().CreateCDataSection(sCdataPlz); }
                    set { sCdataPlz = value.Value; }
                }
                [System.Xml.Serialization.XmlElement("CountryName")]
                public GaesteLand GaesteLand { get; set; }

                public GaesteAdresse()
                {
                    GaesteLand = new GaesteLand();
                }
            }
            /// <summary>
            /// XmlText places sText as the element's content beside the Code attribute:
            /// sLaendercode "DE" with sText "Deutschland" gives &lt;CountryName
            /// Code="DE"&gt;Deutschland&lt;/CountryName&gt;.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("CountryName")]
            public class GaesteLand
            {
                [System.Xml.Serialization.XmlAttribute("Code")]
                public string sLaendercode { get; set; }
                [System.Xml.Serialization.XmlText]
                public string sText { get; set; }
            }
            #endregion
        }
        #endregion
        #region Allgemeine Informationen
        /// <summary>
        /// Groups the ResGlobalInfo types, which repeat the room and guest shapes at reservation
        /// level through their own classes.
        /// </summary>
        public class AllgemeineInformationen
        {
            /// <summary>
            /// Reservation-wide data: the total guest count, the overall stay period, the overall
            /// Total price, the hotel reservation IDs and one customer profile.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("ResGlobalInfo")]
            [System.Xml.Serialization.XmlInclude(typeof(AllgemeinGaeste))]
            [System.Xml.Serialization.XmlInclude(typeof(AllgemeinZeitraum))]
            [System.Xml.Serialization.XmlInclude(typeof(Preis))]
            [System.Xml.Serialization.XmlInclude(typeof(Reservierungsnummern))]
            [System.Xml.Serialization.XmlInclude(typeof(AllgemeinGastProfile))]
            public class Informationen
            {
                [System.Xml.Serialization.XmlElement("GuestCounts")]
                public AllgemeinGaeste AllgemeinGaeste { get; set; }
                [System.Xml.Serialization.XmlElement("TimeSpan")]
                public AllgemeinZeitraum AllgemeinZeitraum { get; set; }
                [System.Xml.Serialization.XmlElement("Total")]
                public Preis Preis { get; set; }
                [System.Xml.Serialization.XmlElement("HotelReservationIDs")]
                public Reservierungsnummern Reservierungsnummern { get; set; }
                [System.Xml.Serialization.XmlElement("Profiles")]
                public AllgemeinGastProfile AllgemeinGastProfile { get; set; }

                /// <summary>
                /// The assignment order here differs from the declaration order. Output follows the
                /// declarations, so GuestCounts is written first and Profiles last, whatever order
                /// the constructor uses.
                /// </summary>
                public Informationen()
                {
                    AllgemeinGaeste = new AllgemeinGaeste();
                    AllgemeinGastProfile = new AllgemeinGastProfile();
                    AllgemeinZeitraum = new AllgemeinZeitraum();
                    Preis = new Preis();
                    Reservierungsnummern = new Reservierungsnummern();
                }
            }

            /// <summary>
            /// Unlike ZimmerGaeste, this holds a single GuestCount rather than a list and has no
            /// IsPerRoom attribute, so only one count can be expressed at reservation level.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("GuestCounts")]
            [System.Xml.Serialization.XmlInclude(typeof(AllgemeinGast))]
            public class AllgemeinGaeste
            {
                [System.Xml.Serialization.XmlElement("GuestCount")]
                public AllgemeinGast AllgemeinGast { get; set; }

                public AllgemeinGaeste()
                {
                    AllgemeinGast = new AllgemeinGast();
                }
            }

            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("GuestCount")]
            public class AllgemeinGast
            {
                [System.Xml.Serialization.XmlAttribute("Count")]
                public string sAnzahl { get; set; }
            }

            /// <summary>
            /// Same attributes as ZimmerZeitraum but a separate class; nothing here links it to the
            /// per-room TimeSpan values.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("TimeSpan")]
            public class AllgemeinZeitraum
            {
                [System.Xml.Serialization.XmlAttribute("End")]
                public string sEnde { get; set; }
                [System.Xml.Serialization.XmlAttribute("Start")]
                public string sStart { get; set; }
                [System.Xml.Serialization.XmlAttribute("Duration")]
                public string sDauer { get; set; }
            }
            /// <summary>
            /// Same CurrencyCode and AmountAfterTax attributes and the same Total element name as
            /// ZimmerPreisTotal, but a distinct type, so values must be copied field by field
            /// between the two.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("Total")]
            public class Preis
            {
                /// <summary>
                /// Beinhaltet die Währung
                /// </summary>
                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string sWaehrung { get; set; }
                /// <summary>
                /// Beinhaltet den Betrag vom Gesamtpreis (Total)
                /// </summary>
                [System.Xml.Serialization.XmlAttribute("AmountAfterTax")]
                public string sBetrag { get; set; }
            }
            /// <summary>
            /// Holds a single HotelReservationID; with this property only one ID per reservation
            /// can be written.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("HotelReservationIDs")]
            [System.Xml.Serialization.XmlInclude(typeof(Reservierungsnummer))]
            public class Reservierungsnummern
            {
                [System.Xml.Serialization.XmlElement("HotelReservationID")]
                public Reservierungsnummer Reservierungsnummer { get; set; }

                public Reservierungsnummern()
                {
                    Reservierungsnummer = new Reservierungsnummer();
                }
            }
            /// <summary>
            /// The four ResID_ attributes are written in declaration order: Source, Value, Type,
            /// Date. Each is plain text.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("HotelReservationID")]
            public class Reservierungsnummer
            {
                [System.Xml.Serialization.XmlAttribute("ResID_Source")]
                public string sQuelle { get; set; }
                [System.Xml.Serialization.XmlAttribute("ResID_Value")]
                public string sNummer { get; set; }
                [System.Xml.Serialization.XmlAttribute("ResID_Type")]
                public string sTyp { get; set; }
                [System.Xml.Serialization.XmlAttribute("ResID_Date")]
                public string sDatum { get; set; }
            }
            /// <summary>
            /// The Profiles, ProfileInfo, Profile and Customer chain mirrors the ResGuests one,
            /// with constructors again creating each level. Here Profiles holds a single profile,
            /// not a list.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("Profiles")]
            [System.Xml.Serialization.XmlInclude(typeof(AllgemeinGastProfileInfo))]
            public class AllgemeinGastProfile
            {
                [System.Xml.Serialization.XmlElement("ProfileInfo")]
                public AllgemeinGastProfileInfo AllgemeinGastProfileInfo { get; set; }

                public AllgemeinGastProfile()
                {
                    AllgemeinGastProfileInfo = new AllgemeinGastProfileInfo();
                }
            }

            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("ProfileInfo")]
            [System.Xml.Serialization.XmlInclude(typeof(AllgemeinGastProfil))]
            public class AllgemeinGastProfileInfo
            {
                [System.Xml.Serialization.XmlElement("Profile")]
                public AllgemeinGastProfil AllgemeinGastProfil { get; set; }

                public AllgemeinGastProfileInfo()
                {
                    AllgemeinGastProfil = new AllgemeinGastProfil();
                }
            }

            /// <summary>
            /// No ProfileType attribute, so a Profile written from this block carries only its
            /// Customer child.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("Profile")]
            [System.Xml.Serialization.XmlInclude(typeof(AllgemeinGastInfo))]
            public class AllgemeinGastProfil
            {
                [System.Xml.Serialization.XmlElement("Customer")]
                public AllgemeinGastInfo AllgemeinGastInfo { get; set; }

                public AllgemeinGastProfil()
                {
                    AllgemeinGastInfo = new AllgemeinGastInfo();
                }
            }

            /// <summary>
            /// Customer shape identical in XML to GaesteGastInfo. Its CDATA Email getter also
            /// always yields a node, so Email is always written here too.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("Customer")]
            [System.Xml.Serialization.XmlInclude(typeof(AllgemeinName))]
            [System.Xml.Serialization.XmlInclude(typeof(AllgemeinTelefon))]
            [System.Xml.Serialization.XmlInclude(typeof(AllgemeinAdresse))]
            public class AllgemeinGastInfo
            {
                [System.Xml.Serialization.XmlAttribute("Gender")]
                public string sGeschlecht { get; set; }

                [System.Xml.Serialization.XmlElement("PersonName")]
                public AllgemeinName AllgemeinName { get; set; }
                [System.Xml.Serialization.XmlElement("Telephone")]
                public AllgemeinTelefon AllgemeinTelefon { get; set; }
                /// <summary>
                /// Backing text for Email; XmlIgnore stops it from appearing as a second, plain
                /// element.
                /// </summary>
                [System.Xml.Serialization.XmlIgnore]
                public string sCdataEmail;
                /// <summary>
                /// Same CDATA wrapping as GaesteGastInfo.Email: the getter creates a new node from
                /// sCdataEmail on each read, and the setter stores the read text back into the
                /// field.
                /// </summary>
                [System.Xml.Serialization.XmlElement("Email")]
                public XmlCDataSection Email
                {
                    get { return new XmlDocument().CreateCDataSection(sCdataEmail); }
                    set { sCdataEmail = value.Value; }
                }
                [System.Xml.Serialization.XmlElement("Address")]
                public AllgemeinAdresse AllgemeinAdresse { get; set; }

                /// <summary>
                /// Assigns the children in a different order from GaesteGastInfo, which has no
                /// effect on output order.
                /// </summary>
                public AllgemeinGastInfo()
                {
                    AllgemeinName = new AllgemeinName();
                    AllgemeinTelefon = new AllgemeinTelefon();
                    AllgemeinAdresse = new AllgemeinAdresse();
                }
            }
            /// <summary>
            /// Same XML and CDATA pattern as GaesteName: NamePrefix is plain and omitted when null,
            /// while GivenName and Surname are always written.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("PersonName")]
            public class AllgemeinName
            {
                [System.Xml.Serialization.XmlElement("NamePrefix")]
                public string sAnrede { get; set; }
                [System.Xml.Serialization.XmlIgnore]
                public string sCdataVorname;
                [System.Xml.Serialization.XmlElement("GivenName")]
                public XmlCDataSection Vorname
                {
                    get { return new XmlDocument().CreateCDataSection(sCdataVorname); }
                    set { sCdataVorname = value.Value; }
                }
                [System.Xml.Serialization.XmlIgnore]
                public string sCdataNachname;
                [System.Xml.Serialization.XmlElement("Surname")]
                public XmlCDataSection Nachname
                {
                    get { return new XmlDocument().CreateCDataSection(sCdataNachname); }
                    set { sCdataNachname = value.Value; }
                }
            }
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("Telephone")]
            public class AllgemeinTelefon
            {
                [System.Xml.Serialization.XmlAttribute("PhoneNumber")]
                public string sTelefonnummer { get; set; }
            }
            /// <summary>
            /// Same XML as GaesteAdresse, with AddressLine, CityName and PostalCode as CDATA
            /// sections backed by public XmlIgnore fields.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("Address")]
            [System.Xml.Serialization.XmlInclude(typeof(AllgemeinLand))]
            public class AllgemeinAdresse
            {
                [System.Xml.Serialization.XmlIgnore]
                public string sCdataStrasse;
                [System.Xml.Serialization.XmlElement("AddressLine")]
                public XmlCDataSection Strasse
                {
                    get { return new XmlDocument().CreateCDataSection(sCdataStrasse); }
                    set { sCdataStrasse = value.Value; }
                }
                [System.Xml.Serialization.XmlIgnore]
                public string sCdataOrt;
                [System.Xml.Serialization.XmlElement("CityName")]
                public XmlCDataSection Ort
                {
                    get { return new XmlDocument().CreateCDataSection(sCdataOrt); }
                    set { sCdataOrt = value.Value; }
                }
                [System.Xml.Serialization.XmlIgnore]
                public string sCdataPlz;
                [System.Xml.Serialization.XmlElement("PostalCode")]
                public XmlCDataSection Plz
                {
                    get { return new XmlDocument().CreateCDataSection(sCdataPlz); }
                    set { sCdataPlz = value.Value; }
                }
                [System.Xml.Serialization.XmlElement("CountryName")]
                public AllgemeinLand AllgemeinLand { get; set; }


                public AllgemeinAdresse()
                {
                    AllgemeinLand = new AllgemeinLand();
                }
            }
            /// <summary>
            /// Same XML as GaesteLand, but the code property is named sCode instead of
            /// sLaendercode, so code that copies between the two blocks has to map the names.
            /// </summary>
            [System.Serializable]
            [System.Xml.Serialization.XmlRootAttribute("CountryName")]
            public class AllgemeinLand
            {
                [System.Xml.Serialization.XmlAttribute("Code")]
                public string sCode { get; set; }
                /// <summary>
                /// Written as the text content of CountryName, next to the Code attribute.
                /// </summary>
                [System.Xml.Serialization.XmlText]
                public string sText { get; set; }
            }
        }
        #endregion
    }
}
