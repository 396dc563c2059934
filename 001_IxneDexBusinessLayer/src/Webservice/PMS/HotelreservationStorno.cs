/*
 * Defines the object model that XmlSerializer turns into the cancellation document built by
 * HotelReservationStornoFunctions.Get_Xml. Stornierung is the root, written as a HotelReservation
 * element, and holds a UniqueId, wrapped lists of room stays and guests, and a ResGlobalInfo
 * block. The outer classes ZimmerInformationen, GaesteInformationen and AllgemeineInformationen
 * group nested types. Each complex property is created in its owner's constructor, so callers can
 * assign deep paths such as Informationen.Preis.sBetrag without null checks. Every leaf value is a
 * string, so numbers and dates must be formatted before assignment.
 */
namespace IxneDex.BusinessLayer.Webservice.PMS
{
    /// <summary>
    /// Holds no data of its own; it scopes the nested types, which are reached as
    /// HotelReservationStorno.Stornierung, HotelReservationStorno.ZimmerInformationen.Zimmer and so
    /// on.
    /// </summary>
    public class HotelReservationStorno
    {
        public HotelReservationStorno() { }

        #region "Klassen"

        /// <summary>
        /// XmlRoot names the element only when Stornierung is the object handed to the serializer;
        /// Get_Xml creates its XmlSerializer for this type, so the document element is
        /// HotelReservation.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("HotelReservation")]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(Id))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(ZimmerInformationen.Zimmer))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(GaesteInformationen.Gaeste))]
        [System.Xml.Serialization.XmlIncludeAttribute(typeof(AllgemeineInformationen.Informationen))]
        public class Stornierung
        {
            /// <summary>
            /// Because the identifier, both lists and the global info are created here, even an
            /// unfilled Stornierung serializes with an empty UniqueId, empty RoomStays and
            /// ResGuests wrappers and an empty ResGlobalInfo.
            /// </summary>
            public Stornierung()
            {
                Id = new Id();
                List_Zimmer = new System.Collections.Generic.List<ZimmerInformationen.Zimmer>();
                List_Gaeste = new System.Collections.Generic.List<GaesteInformationen.Gaeste>();
                Informationen = new AllgemeineInformationen.Informationen();
            }

            #region "Attribute"

            /// <summary>
            /// Written as an attribute of the root element; Get_Xml stores the booking date here in
            /// round-trip format.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("LastModifyDateTime")]
            public string sBearbeitet { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ResStatus")]
            public string sReservierungsStatus { get; set; }

            /// <summary>
            /// The element name comes from this attribute, not from the XmlRoot on Id, since
            /// XmlRoot is ignored for objects nested inside another.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("UniqueId")]
            public Id Id { get; set; }

            /// <summary>
            /// XmlArray with XmlArrayItem produces a RoomStays wrapper with one RoomStay child per
            /// entry; a null list would drop the wrapper, and an empty list writes it empty.
            /// </summary>
            [System.Xml.Serialization.XmlArrayAttribute("RoomStays")]
            [System.Xml.Serialization.XmlArrayItemAttribute(typeof(ZimmerInformationen.Zimmer), ElementName = "RoomStay")]
            public System.Collections.Generic.List<ZimmerInformationen.Zimmer> List_Zimmer { get; set; }

            /// <summary>
            /// Same wrapper pattern: a ResGuests element with one ResGuest child per entry of
            /// List_Gaeste.
            /// </summary>
            [System.Xml.Serialization.XmlArrayAttribute("ResGuests")]
            [System.Xml.Serialization.XmlArrayItemAttribute(typeof(GaesteInformationen.Gaeste), ElementName = "ResGuest")]
            public System.Collections.Generic.List<GaesteInformationen.Gaeste> List_Gaeste { get; set; }

            /// <summary>
            /// ResGlobalInfo carries the reservation-wide Total and the HotelReservationIDs entry.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("ResGlobalInfo")]
            public AllgemeineInformationen.Informationen Informationen { get; set; }

            #endregion
        }

        /// <summary>
        /// Both values are written as attributes of UniqueId; Get_Xml puts the reservation
        /// identifier in ID and the literal "15" in Type.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("UniqueId")]
        public class Id
        {
            #region "Attribute"

            [System.Xml.Serialization.XmlAttributeAttribute("ID")]
            public string sID { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Type")]
            public string sTyp { get; set; }

            #endregion
        }

        public class ZimmerInformationen
        {
            public ZimmerInformationen() { }

            /// <summary>
            /// One Zimmer serializes as one RoomStay element; Get_Xml builds exactly one per
            /// cancellation.
            /// </summary>
            [System.SerializableAttribute()]
            [System.Xml.Serialization.XmlRootAttribute("RoomStay")]
            [System.Xml.Serialization.XmlIncludeAttribute(typeof(ZimmerTyp))]
            [System.Xml.Serialization.XmlIncludeAttribute(typeof(ZimmerGast))]
            [System.Xml.Serialization.XmlIncludeAttribute(typeof(ZimmerRate))]
            [System.Xml.Serialization.XmlIncludeAttribute(typeof(ZimmerZeitraum))]
            [System.Xml.Serialization.XmlIncludeAttribute(typeof(ZimmerPreis))]
            [System.Xml.Serialization.XmlIncludeAttribute(typeof(ZimmerHotelInfo))]
            public class Zimmer
            {
                /// <summary>
                /// Creating the three lists and three child objects here lets Get_Xml set
                /// ZimmerZeitraum.sStart or add to List_ZimmerTyp right after construction.
                /// </summary>
                public Zimmer()
                {
                    List_ZimmerTyp = new System.Collections.Generic.List<ZimmerTyp>();
                    List_ZimmerGast = new System.Collections.Generic.List<ZimmerGast>();
                    List_ZimmerRate = new System.Collections.Generic.List<ZimmerRate>();
                    ZimmerZeitraum = new ZimmerZeitraum();
                    Preis = new ZimmerPreis();
                    ZimmerHotelInfo = new ZimmerHotelInfo();
                }

                #region "Attribute"

                /// <summary>
                /// IndexNumber is kept as text; Get_Xml writes "0" for its single room stay.
                /// </summary>
                [System.Xml.Serialization.XmlAttributeAttribute("IndexNumber")]
                public string sIndex { get; set; }

                /// <summary>
                /// RoomStayStatus is the per-room status, set to "Cancelled" alongside the root
                /// ResStatus.
                /// </summary>
                [System.Xml.Serialization.XmlAttributeAttribute("RoomStayStatus")]
                public string sStatus { get; set; }

                /// <summary>
                /// RoomTypes, GuestCounts and RoomRates each wrap their items in the same way;
                /// Get_Xml adds one item to each.
                /// </summary>
                [System.Xml.Serialization.XmlArrayAttribute("RoomTypes")]
                [System.Xml.Serialization.XmlArrayItemAttribute(typeof(ZimmerTyp), ElementName = "RoomType")]
                public System.Collections.Generic.List<ZimmerTyp> List_ZimmerTyp { get; set; }

                [System.Xml.Serialization.XmlArrayAttribute("GuestCounts")]
                [System.Xml.Serialization.XmlArrayItemAttribute(typeof(ZimmerGast), ElementName = "GuestCount")]
                public System.Collections.Generic.List<ZimmerGast> List_ZimmerGast { get; set; }

                [System.Xml.Serialization.XmlArrayAttribute("RoomRates")]
                [System.Xml.Serialization.XmlArrayItemAttribute(typeof(ZimmerRate), ElementName = "RoomRate")]
                public System.Collections.Generic.List<ZimmerRate> List_ZimmerRate { get; set; }

                [System.Xml.Serialization.XmlElementAttribute("TimeSpan")]
                public ZimmerZeitraum ZimmerZeitraum { get; set; }

                /// <summary>
                /// This Total is the room-level price, a separate element from the Total under
                /// ResGlobalInfo, although both use the same attribute names.
                /// </summary>
                [System.Xml.Serialization.XmlElementAttribute("Total")]
                public ZimmerPreis Preis { get; set; }

                [System.Xml.Serialization.XmlElementAttribute("BasicPropertyInfo")]
                public ZimmerHotelInfo ZimmerHotelInfo { get; set; }

                #endregion
            }

            /// <summary>
            /// RoomTypeCode holds the category code mapped for the system passed to Get_Xml.
            /// </summary>
            [System.SerializableAttribute()]
            [System.Xml.Serialization.XmlRootAttribute("RoomType")]
            public class ZimmerTyp
            {
                #region "Attribute"

                [System.Xml.Serialization.XmlAttributeAttribute("RoomTypeCode")]
                public string sZimmerCode { get; set; }

                #endregion
            }

            /// <summary>
            /// Get_Xml writes a single GuestCount that holds adults and children together, with
            /// AgeQualifyingCode "10".
            /// </summary>
            [System.SerializableAttribute()]
            [System.Xml.Serialization.XmlRootAttribute("GuestCount")]
            public class ZimmerGast
            {
                #region "Attribute"

                [System.Xml.Serialization.XmlAttributeAttribute("Count")]
                public string sAnzahlGaeste { get; set; }

                [System.Xml.Serialization.XmlAttributeAttribute("AgeQualifyingCode")]
                public string sCodeAlter { get; set; }

                #endregion
            }

            /// <summary>
            /// Property and attribute names differ here: sKategorie is written as RoomTypeCode and
            /// sVerpflegung as RatePlanCode.
            /// </summary>
            [System.SerializableAttribute()]
            [System.Xml.Serialization.XmlRootAttribute("RoomRate")]
            public class ZimmerRate
            {
                #region "Attribute"

                /// <summary>
                /// NumberOfUnits is the room count as text; Get_Xml writes "1".
                /// </summary>
                [System.Xml.Serialization.XmlAttributeAttribute("NumberOfUnits")]
                public string sAnzahl { get; set; }

                [System.Xml.Serialization.XmlAttributeAttribute("RoomTypeCode")]
                public string sKategorie { get; set; }

                [System.Xml.Serialization.XmlAttributeAttribute("RatePlanCode")]
                public string sVerpflegung { get; set; }

                #endregion
            }

            /// <summary>
            /// Start and End arrive already formatted by Get_XmlDatum, and the serializer writes
            /// them as given.
            /// </summary>
            [System.SerializableAttribute()]
            [System.Xml.Serialization.XmlRootAttribute("TimeSpan")]
            public class ZimmerZeitraum
            {
                #region "Attribute"

                [System.Xml.Serialization.XmlAttributeAttribute("End")]
                public string sEnde { get; set; }

                [System.Xml.Serialization.XmlAttributeAttribute("Start")]
                public string sStart { get; set; }

                #endregion
            }

            /// <summary>
            /// Same shape as AllgemeineInformationen.Preis, but a distinct class, so changing one
            /// does not change the other.
            /// </summary>
            [System.SerializableAttribute()]
            [System.Xml.Serialization.XmlRootAttribute("Total")]
            public class ZimmerPreis
            {
                #region "Attribute"

                /// <summary>
                /// When the reservation's currency is not one of the four handled in Get_Xml, this
                /// stays null and the attribute is left out.
                /// </summary>
                [System.Xml.Serialization.XmlAttributeAttribute("CurrencyCode")]
                public string sWaehrung { get; set; }

                /// <summary>
                /// AmountAfterTax receives the price with its decimal comma already replaced by a
                /// dot.
                /// </summary>
                [System.Xml.Serialization.XmlAttributeAttribute("AmountAfterTax")]
                public string sBetrag { get; set; }

                #endregion
            }

            /// <summary>
            /// HotelCode takes the reservation's hotel id unchanged.
            /// </summary>
            [System.SerializableAttribute()]
            [System.Xml.Serialization.XmlRootAttribute("BasicPropertyInfo")]
            public class ZimmerHotelInfo
            {
                #region "Attribute"

                [System.Xml.Serialization.XmlAttributeAttribute("HotelCode")]
                public string sHotelId { get; set; }

                #endregion
            }
        }

        /// <summary>
        /// Groups the guest types, which nest as ResGuest, Profiles, ProfileInfo, Profile,
        /// Customer, PersonName.
        /// </summary>
        public class GaesteInformationen
        {
            public GaesteInformationen() { }

            [System.SerializableAttribute()]
            [System.Xml.Serialization.XmlRootAttribute("ResGuest")]
            [System.Xml.Serialization.XmlIncludeAttribute(typeof(GaesteGastProfileInfo))]
            public class Gaeste
            {
                /// <summary>
                /// The list exists from construction, so Get_Xml can add its single profile per
                /// guest at once.
                /// </summary>
                public Gaeste()
                {
                    List_GaesteGastProfileInfo = new System.Collections.Generic.List<GaesteGastProfileInfo>();
                }

                #region "Attribute"

                [System.Xml.Serialization.XmlArrayAttribute("Profiles")]
                [System.Xml.Serialization.XmlArrayItemAttribute(typeof(GaesteGastProfileInfo), ElementName = "ProfileInfo")]
                public System.Collections.Generic.List<GaesteGastProfileInfo> List_GaesteGastProfileInfo { get; set; }

                #endregion
            }

            [System.SerializableAttribute()]
            [System.Xml.Serialization.XmlRootAttribute("ProfileInfo")]
            [System.Xml.Serialization.XmlIncludeAttribute(typeof(GaesteGastProfil))]
            public class GaesteGastProfileInfo
            {
                /// <summary>
                /// The constructor chain through GaesteGastProfil and GaesteGastInfo down to
                /// GaesteName means a new ProfileInfo already has the full path to PersonName.
                /// </summary>
                public GaesteGastProfileInfo()
                {
                    GaesteGastProfil = new GaesteGastProfil();
                }

                #region "Attribute"

                [System.Xml.Serialization.XmlElementAttribute("Profile")]
                public GaesteGastProfil GaesteGastProfil { get; set; }

                #endregion
            }

            [System.SerializableAttribute()]
            [System.Xml.Serialization.XmlRootAttribute("Profile")]
            [System.Xml.Serialization.XmlIncludeAttribute(typeof(GaesteGastInfo))]
            public class GaesteGastProfil
            {
                public GaesteGastProfil()
                {
                    GaesteGastInfo = new GaesteGastInfo();
                }

                #region "Attribute"

                /// <summary>
                /// ProfileType is an attribute of Profile; Get_Xml writes "1".
                /// </summary>
                [System.Xml.Serialization.XmlAttributeAttribute("ProfileType")]
                public string sTyp { get; set; }

                [System.Xml.Serialization.XmlElementAttribute("Customer")]
                public GaesteGastInfo GaesteGastInfo { get; set; }

                #endregion
            }

            [System.SerializableAttribute()]
            [System.Xml.Serialization.XmlRootAttribute("Customer")]
            [System.Xml.Serialization.XmlIncludeAttribute(typeof(GaesteName))]
            public class GaesteGastInfo
            {
                public GaesteGastInfo()
                {
                    GaesteName = new GaesteName();
                }

                #region "Attribute"

                [System.Xml.Serialization.XmlElementAttribute("PersonName")]
                public GaesteName GaesteName { get; set; }

                #endregion
            }

            /// <summary>
            /// Unlike most types here, PersonName writes its values as child elements rather than
            /// attributes.
            /// </summary>
            [System.SerializableAttribute()]
            [System.Xml.Serialization.XmlRootAttribute("PersonName")]
            public class GaesteName
            {
                #region "Attribute"

                /// <summary>
                /// A null value leaves NamePrefix out, while an empty string writes an empty
                /// element; Get_Xml uses the empty string for salutations other than Frau and Herr.
                /// </summary>
                [System.Xml.Serialization.XmlElementAttribute("NamePrefix")]
                public string sAnrede { get; set; }

                /// <summary>
                /// GivenName and Surname receive the guest names after they pass through
                /// Check_Umlaute in Get_Xml.
                /// </summary>
                [System.Xml.Serialization.XmlElementAttribute("GivenName")]
                public string sVorname { get; set; }

                [System.Xml.Serialization.XmlElementAttribute("Surname")]
                public string sNachname { get; set; }

                #endregion
            }
        }

        /// <summary>
        /// Groups the types that make up ResGlobalInfo.
        /// </summary>
        public class AllgemeineInformationen
        {
            public AllgemeineInformationen() { }

            [System.SerializableAttribute()]
            [System.Xml.Serialization.XmlRootAttribute("ResGlobalInfo")]
            [System.Xml.Serialization.XmlIncludeAttribute(typeof(Preis))]
            [System.Xml.Serialization.XmlIncludeAttribute(typeof(Reservierungsnummern))]
            public class Informationen
            {
                /// <summary>
                /// Both children are created here, so Informationen.Preis and
                /// Informationen.Reservierungsnummern.Reservierungsnummer can be assigned at once.
                /// </summary>
                public Informationen()
                {
                    Preis = new Preis();
                    Reservierungsnummern = new Reservierungsnummern();
                }

                #region "Attribute"

                [System.Xml.Serialization.XmlElementAttribute("Total")]
                public Preis Preis { get; set; }

                /// <summary>
                /// HotelReservationIDs holds a single HotelReservationID rather than a list, so
                /// only one reservation number is written.
                /// </summary>
                [System.Xml.Serialization.XmlElementAttribute("HotelReservationIDs")]
                public Reservierungsnummern Reservierungsnummern { get; set; }

                #endregion
            }

            [System.SerializableAttribute()]
            [System.Xml.Serialization.XmlRootAttribute("Total")]
            public class Preis
            {
                #region "Attribute"

                [System.Xml.Serialization.XmlAttributeAttribute("CurrencyCode")]
                public string sWaehrung { get; set; }

                [System.Xml.Serialization.XmlAttributeAttribute("AmountAfterTax")]
                public string sBetrag { get; set; }

                #endregion
            }

            [System.SerializableAttribute()]
            [System.Xml.Serialization.XmlRootAttribute("HotelReservationIDs")]
            [System.Xml.Serialization.XmlIncludeAttribute(typeof(Reservierungsnummer))]
            public class Reservierungsnummern
            {
                public Reservierungsnummern()
                {
                    Reservierungsnummer = new Reservierungsnummer();
                }

                #region "Attribute"

                [System.Xml.Serialization.XmlElementAttribute("HotelReservationID")]
                public Reservierungsnummer Reservierungsnummer { get; set; }

                #endregion
            }

            [System.SerializableAttribute()]
            [System.Xml.Serialization.XmlRootAttribute("HotelReservationID")]
            public class Reservierungsnummer
            {
                #region "Attribute"

                /// <summary>
                /// ResID_Source takes the reservation's sQuelle.
                /// </summary>
                [System.Xml.Serialization.XmlAttributeAttribute("ResID_Source")]
                public string sQuelle { get; set; }

                /// <summary>
                /// ResID_Value is either the composed number, e.g. "4711-2", or the foreign
                /// reservation number when one is set.
                /// </summary>
                [System.Xml.Serialization.XmlAttributeAttribute("ResID_Value")]
                public string sNummer { get; set; }

                /// <summary>
                /// ResID_Type is filled with the literal "14" by Get_Xml.
                /// </summary>
                [System.Xml.Serialization.XmlAttributeAttribute("ResID_Type")]
                public string sTyp { get; set; }

                /// <summary>
                /// ResID_Date carries the booking date in round-trip format.
                /// </summary>
                [System.Xml.Serialization.XmlAttributeAttribute("ResID_Date")]
                public string sDatum { get; set; }

                #endregion
            }
        }

        #endregion
    }
}
