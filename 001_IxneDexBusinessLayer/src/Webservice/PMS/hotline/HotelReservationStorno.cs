/*
 * These are XmlSerializer mapping types for a hotel-reservation XML message rooted at
 * HotelReservation, which carries its status, unique id, room stays, guests and global info. The
 * outer classes only group related nested types, and each nested type maps one XML element.
 * Serialization runs from Stornierung down through the lists and single child objects, and
 * deserialization fills the same tree back in. Every leaf value is a plain string, so dates,
 * counts, codes and amounts pass through unchanged without parsing or format checks.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.PMS.hotline
{
    /// <summary>
    /// Acts only as a container; callers reach the mapped types as
    /// HotelReservationStorno.Stornierung and so on, and the container itself is never serialized.
    /// </summary>
    public class HotelReservationStorno
    {
        public HotelReservationStorno()
        {
        }

        #region Hotelverwaltung->IxneDex Objekte
        /// <summary>
        /// Root type for the serializer. XmlRoot names the document element HotelReservation, so a
        /// reader expecting that root can use this class even though its name differs.
        /// </summary>
        [Serializable]
        [XmlRoot("HotelReservation"), XmlInclude(typeof(Id)),
                           XmlInclude(typeof(ZimmerInformationen.Zimmer)),
                           XmlInclude(typeof(GaesteInformationen.Gaeste)),
                           XmlInclude(typeof(AllgemeineInformationen.Informationen))]
        public class Stornierung
        {
            /// <summary>
            /// Creates every child object and list up front, so callers can write into nested
            /// members without null checks. As a side effect, XmlSerializer writes UniqueId and
            /// ResGlobalInfo even when all their values are null, and writes RoomStays and
            /// ResGuests as empty elements when no entries are added.
            /// </summary>
            public Stornierung()
            {
                Id = new Id();
                List_Zimmer = new List<ZimmerInformationen.Zimmer>();
                List_Gaeste = new List<GaesteInformationen.Gaeste>();
                Informationen = new AllgemeineInformationen.Informationen();
            }

            /// <summary>
            /// Kept as raw text, so a value such as a timestamp is emitted exactly as assigned; an
            /// invalid date is not caught here. A null string leaves the attribute out of the
            /// output.
            /// </summary>
            [XmlAttribute("PrebookingDateTime")]
            public string sVormerkung { get; set; }

            [XmlAttribute("LastModifyDateTime")]
            public string sBearbeitet { get; set; }

            [XmlAttribute("ResStatus")]
            public string sReservierungsStatus { get; set; }


            /// <summary>
            /// The element name comes from this XmlElement, not from the XmlRoot on Id; that
            /// XmlRoot only matters when Id is serialized on its own.
            /// </summary>
            [XmlElement("UniqueId")]
            public Id Id { get; set; }

            /// <summary>
            /// Wrapper and item names give RoomStays containing one RoomStay per list entry, in
            /// list order.
            /// </summary>
            [XmlArray("RoomStays"), XmlArrayItem(typeof(ZimmerInformationen.Zimmer), ElementName = "RoomStay")]
            public List<ZimmerInformationen.Zimmer> List_Zimmer { get; set; }

            /// <summary>
            /// Gives ResGuests containing one ResGuest per entry; each guest's name sits five
            /// levels deeper, as traced on Gaeste.
            /// </summary>
            [XmlArray("ResGuests"), XmlArrayItem(typeof(GaesteInformationen.Gaeste), ElementName = "ResGuest")]
            public List<GaesteInformationen.Gaeste> List_Gaeste { get; set; }

            /// <summary>
            /// A single element rather than a list, so the message carries exactly one
            /// ResGlobalInfo block.
            /// </summary>
            [XmlElement("ResGlobalInfo")]
            public AllgemeineInformationen.Informationen Informationen { get; set; }



        }



        /// <summary>
        /// Both values are attributes, so the output is an empty element like UniqueId with ID and
        /// Type attributes and no text content.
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
        /// Grouping class for the RoomStay part of the message; only its nested types are
        /// serialized.
        /// </summary>
        public class ZimmerInformationen
        {
            public ZimmerInformationen()
            {
            }

            /// <summary>
            /// One room stay. It holds three lists (room types, guest counts, rates) next to single
            /// time-span, total and hotel-info elements.
            /// </summary>
            [Serializable]
            [XmlRoot("RoomStay"), XmlInclude(typeof(ZimmerTyp)),
                               XmlInclude(typeof(ZimmerGast)),
                               XmlInclude(typeof(ZimmerRate)),
                               XmlInclude(typeof(ZimmerZeitraum)),
                               XmlInclude(typeof(ZimmerPreis)),
                               XmlInclude(typeof(ZimmerHotelInfo))]
            public class Zimmer
            {
                /// <summary>
                /// Pre-creating the three single children means TimeSpan, Total and
                /// BasicPropertyInfo are always written for each RoomStay, even if left empty.
                /// </summary>
                public Zimmer()
                {
                    List_ZimmerTyp = new List<ZimmerTyp>();
                    List_ZimmerGast = new List<ZimmerGast>();
                    List_ZimmerRate = new List<ZimmerRate>();
                    ZimmerZeitraum = new ZimmerZeitraum();
                    Preis = new ZimmerPreis();
                    ZimmerHotelInfo = new ZimmerHotelInfo();
                }

                /// <summary>
                /// IndexNumber is text, so ordering or uniqueness across stays is whatever the
                /// caller puts in; nothing here checks it.
                /// </summary>
                [XmlAttribute("IndexNumber")]
                public string sIndex { get; set; }

                [XmlAttribute("RoomStayStatus")]
                public string sStatus { get; set; }

                /// <summary>
                /// Each entry becomes RoomTypes/RoomType with a RoomTypeCode attribute.
                /// </summary>
                [XmlArray("RoomTypes"), XmlArrayItem(typeof(ZimmerTyp), ElementName = "RoomType")]
                public List<ZimmerTyp> List_ZimmerTyp { get; set; }

                
                /// <summary>
                /// One GuestCount per entry, pairing a count with an age-qualifying code. For
                /// example, two entries can describe two guests of one code and one of another,
                /// both as strings.
                /// </summary>
                [XmlArray("GuestCounts"), XmlArrayItem(typeof(ZimmerGast), ElementName = "GuestCount")]
                public List<ZimmerGast> List_ZimmerGast { get; set; }

                /// <summary>
                /// Each RoomRate also carries RoomTypeCode. It is stored in sKategorie here,
                /// independent of the RoomType list above, so the two can differ.
                /// </summary>
                [XmlArray("RoomRates"), XmlArrayItem(typeof(ZimmerRate), ElementName = "RoomRate")]
                public List<ZimmerRate> List_ZimmerRate { get; set; }

                
                /// <summary>
                /// Start and End are plain attribute strings (see ZimmerZeitraum). Nothing here
                /// checks that End is later than Start.
                /// </summary>
                [XmlElement("TimeSpan")]
                public ZimmerZeitraum ZimmerZeitraum { get; set; }

                [XmlElement("Total")]
                public ZimmerPreis Preis { get; set; }

                [XmlElement("BasicPropertyInfo")]
                public ZimmerHotelInfo ZimmerHotelInfo { get; set; }

            }

            [Serializable]
            [XmlRoot("RoomType")]
            public class ZimmerTyp
            {
                [XmlAttribute("RoomTypeCode")]
                public string sZimmerCode { get; set; }
            }

            /// <summary>
            /// Count is a string, so a value like "2" is not validated as a number.
            /// </summary>
            [Serializable]
            [XmlRoot("GuestCount")]
            public class ZimmerGast
            {
                [XmlAttribute("Count")]
                public string sAnzahlGaeste { get; set; }

                [XmlAttribute("AgeQualifyingCode")]
                public string sCodeAlter { get; set; }
            }

            [Serializable]
            [XmlRoot("RoomRate")]
            public class ZimmerRate
            {
                /// <summary>
                /// NumberOfUnits is kept as text, like every other attribute in this file.
                /// </summary>
                [XmlAttribute("NumberOfUnits")]
                public string sAnzahl { get; set; }

                [XmlAttribute("RoomTypeCode")]
                public string sKategorie { get; set; }

                [XmlAttribute("RatePlanID")]
                public string sArrangementNummer { get; set; }

                /// <summary>
                /// The rate plan is spread over three attributes: RatePlanID, RatePlanCode and
                /// ArrTypeCode, each mapped independently.
                /// </summary>
                [XmlAttribute("RatePlanCode")]
                public string sVerpflegungAlt { get; set; }

                [XmlAttribute("ArrTypeCode")]
                public string sVerpflegungNeu { get; set; }
            }

            /// <summary>
            /// The property order decides the attribute order on output, so End is written before
            /// Start.
            /// </summary>
            [Serializable]
            [XmlRoot("TimeSpan")]
            public class ZimmerZeitraum
            {
                [XmlAttribute("End")]
                public string sEnde { get; set; }

                [XmlAttribute("Start")]
                public string sStart { get; set; }
            }

            [Serializable]
            [XmlRoot("Total")]
            public class ZimmerPreis
            {
                //<Total CurrencyCode="EUR" AmountAfterTax="123.00" />
                [XmlAttribute("CurrencyCode")]
                public string sWaehrung { get; set; }

                /// <summary>
                /// The amount stays a string, so "123.00" round-trips as "123.00" with no decimal
                /// or culture conversion. This is the per-room total, separate from the global
                /// Total in ResGlobalInfo.
                /// </summary>
                [XmlAttribute("AmountAfterTax")]
                public string sBetrag { get; set; }
            }

            /// <summary>
            /// Holds only the HotelCode attribute for the stay's property.
            /// </summary>
            [Serializable]
            [XmlRoot("BasicPropertyInfo")]
            public class ZimmerHotelInfo
            {
                [XmlAttribute("HotelCode")]
                public string sHotelId { get; set; }
            }

        }



        /// <summary>
        /// Grouping class for the ResGuests part of the message.
        /// </summary>
        public class GaesteInformationen
        {
            public GaesteInformationen()
            {
            }

            /// <summary>
            /// The guest path nests as
            /// ResGuest/Profiles/Profile/ProfileInfo/Profile/Customer/PersonName. Each step is its
            /// own class, and every constructor on the chain creates the next link.
            /// </summary>
            [Serializable]
            [XmlRoot("ResGuest"), XmlInclude(typeof(GaesteGastProfile))]
            public class Gaeste
            {
                public Gaeste()
                {
                    List_GaesteGastProfile = new List<GaesteGastProfile>();
                }

                /// <summary>
                /// Wrapper Profiles with one Profile item per list entry; the list starts empty, so
                /// a guest has no profiles until the caller adds one.
                /// </summary>
                [XmlArray("Profiles"), XmlArrayItem(typeof(GaesteGastProfile), ElementName = "Profile")]
                public List<GaesteGastProfile> List_GaesteGastProfile { get; set; }
            }

            /// <summary>
            /// The outer Profile level. It holds only ProfileInfo and no attributes, unlike
            /// GaesteGastProfil, which reuses the element name Profile one level deeper.
            /// </summary>
            [Serializable]
            [XmlRoot("Profile"), XmlInclude(typeof(GaesteGastProfileInfo))]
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
            /// Wraps exactly one inner Profile, so every added GaesteGastProfile carries one full
            /// chain down to PersonName.
            /// </summary>
            [Serializable]
            [XmlRoot("ProfileInfo"), XmlInclude(typeof(GaesteGastProfil))]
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
            /// The inner Profile element, the one that carries the ProfileType attribute.
            /// </summary>
            [Serializable]
            [XmlRoot("Profile"), XmlInclude(typeof(GaesteGastInfo))]
            public class GaesteGastProfil
            {
                public GaesteGastProfil()
                {
                    GaesteGastInfo = new GaesteGastInfo();
                }

                [XmlAttribute("ProfileType")]
                public string sTyp { get; set; }

                /// <summary>
                /// Customer holds only PersonName for guests; contact and address data appear only
                /// in the global profile under ResGlobalInfo.
                /// </summary>
                [XmlElement("Customer")]
                public GaesteGastInfo GaesteGastInfo { get; set; }
            }

            [Serializable]
            [XmlRoot("Customer"), XmlInclude(typeof(GaesteName))]
            public class GaesteGastInfo
            {
                public GaesteGastInfo()
                {
                    GaesteName = new GaesteName();
                }

                [XmlElement("PersonName")]
                public GaesteName GaesteName { get; set; }
            }

            /// <summary>
            /// Unlike the rest of the file, these values are child elements with text content, not
            /// attributes, so each non-null string becomes its own element such as GivenName.
            /// </summary>
            [Serializable]
            [XmlRoot("PersonName")]
            public class GaesteName
            {
                [XmlElement("NamePrefix")]
                public string sAnrede { get; set; }

                [XmlElement("GivenName")]
                public string sVorname { get; set; }

                [XmlElement("Surname")]
                public string sNachname { get; set; }

                /// <summary>
                /// DateOfBirth is written as given, with no date parsing.
                /// </summary>
                [XmlElement("DateOfBirth")]
                public string sGeburtstag { get; set; }
            }
        }



        /// <summary>
        /// Grouping class for the ResGlobalInfo block.
        /// </summary>
        public class AllgemeineInformationen
        {
            public AllgemeineInformationen()
            {
            }

            [Serializable]
            [XmlRoot("ResGlobalInfo"), XmlInclude(typeof(Preis)),
                                       XmlInclude(typeof(Reservierungsnummern))]
            public class Informationen
            {
                /// <summary>
                /// All three children are created, so Total, HotelReservationIDs and Profiles
                /// always appear inside ResGlobalInfo.
                /// </summary>
                public Informationen()
                {
                    Preis = new Preis();
                    Reservierungsnummern = new Reservierungsnummern();
                    AllgemeinGastProfile = new AllgemeinGastProfile();
                }

                [XmlElement("Total")]
                public Preis Preis { get; set; }

                /// <summary>
                /// Mapped as a single object, so only one HotelReservationID is written under
                /// HotelReservationIDs.
                /// </summary>
                [XmlElement("HotelReservationIDs")]
                public Reservierungsnummern Reservierungsnummern { get; set; }

                [XmlElement("Profiles")]
                public AllgemeinGastProfile AllgemeinGastProfile { get; set; }
            }

            /// <summary>
            /// Same shape as ZimmerPreis but a separate class, holding the reservation-wide total
            /// rather than a per-room one.
            /// </summary>
            [Serializable]
            [XmlRoot("Total")]
            public class Preis
            {
                //<Total CurrencyCode="EUR" AmountAfterTax="123.00" />
                [XmlAttribute("CurrencyCode")]
                public string sWaehrung { get; set; }

                [XmlAttribute("AmountAfterTax")]
                public string sBetrag { get; set; }
            }


            [Serializable]
            [XmlRoot("HotelReservationIDs"), XmlInclude(typeof(Reservierungsnummer))]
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
            /// Every value is an attribute of HotelReservationID. The several number attributes are
            /// independent strings, and the code keeps no link between them.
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

                /// <summary>
                /// ResID_Date is raw text, like the other dates in this file.
                /// </summary>
                [XmlAttribute("ResID_Date")]
                public string sDatum { get; set; }
            }

            /// <summary>
            /// Here Profiles maps to a single object, not an XmlArray, so the global block holds
            /// exactly one ProfileInfo. The guest section, by contrast, allows a list.
            /// </summary>
            [Serializable]
            [XmlRoot("Profiles"), XmlInclude(typeof(AllgemeinGastProfileInfo))]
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
            [XmlRoot("ProfileInfo"), XmlInclude(typeof(AllgemeinGastProfil))]
            public class AllgemeinGastProfileInfo
            {
                public AllgemeinGastProfileInfo()
                {
                    AllgemeinGastProfil = new AllgemeinGastProfil();
                }

                [XmlElement("Profile")]
                public AllgemeinGastProfil AllgemeinGastProfil { get; set; }
            }

            [Serializable]
            [XmlRoot("Profile"), XmlInclude(typeof(AllgemeinGastInfo))]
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
            /// The global customer carries more than the guest Customer: a Gender attribute plus
            /// name, telephone, email and address elements.
            /// </summary>
            [Serializable]
            [XmlRoot("Customer"), XmlInclude(typeof(AllgemeinName)),
                                  XmlInclude(typeof(AllgemeinTelefon)),
                                  XmlInclude(typeof(AllgemeinAdresse))]
            public class AllgemeinGastInfo
            {
                /// <summary>
                /// Name, telephone and address objects are always created, so those elements are
                /// emitted even when empty; sEmail is a string and is left out while null.
                /// </summary>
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
                /// Email is a text element directly under Customer, not a nested type.
                /// </summary>
                [XmlElement("Email")]
                public string sEmail { get; set; }

                [XmlElement("Address")]
                public AllgemeinAdresse AllgemeinAdresse { get; set; }
            }

            [Serializable]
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

            [Serializable]
            [XmlRoot("Telephone")]
            public class AllgemeinTelefon
            {
                /// <summary>
                /// The number is an attribute of Telephone, so the element itself has no text.
                /// </summary>
                [XmlAttribute("PhoneNumber")]
                public string sTelefonnummer { get; set; }
            }

            [Serializable]
            [XmlRoot("Address"), XmlInclude(typeof(AllgemeinLand))]
            public class AllgemeinAdresse
            {
                /// <summary>
                /// Creating AllgemeinLand means CountryName is always written inside Address, while
                /// the four string elements appear only when set.
                /// </summary>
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

                /// <summary>
                /// The country combines an attribute and text, so it gets its own type instead of a
                /// string element.
                /// </summary>
                [XmlElement("CountryName")]
                public AllgemeinLand AllgemeinLand { get; set; }

                [XmlElement("CompanyName")]
                public string sFirma { get; set; }
            }

            [Serializable]
            [XmlRoot("CountryName")]
            public class AllgemeinLand
            {
                /// <summary>
                /// Written as the Code attribute of CountryName.
                /// </summary>
                [XmlAttribute("Code")]
                public string sCode { get; set; }

                /// <summary>
                /// XmlText puts this value in the element's text content, giving a CountryName with
                /// a Code attribute and the country text between its tags.
                /// </summary>
                [XmlText]
                public string sText { get; set; }
            }
        }
        #endregion




    }
}
