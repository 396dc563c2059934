/*
 * Maps an OpenTravel OTA_ResRetrieveRS reservation-list response to and from objects through
 * XmlSerializer. BuchungenRS is the type whose root attribute carries the OpenTravel namespace,
 * and most other nested classes form the element tree below it. Each HotelReservation holds room
 * stays, guests, services and global info, and these in turn hold rates, profiles, addresses and
 * comments. Attribute and simple element values are kept as raw strings, so no dates, counts or
 * amounts are parsed or checked here. Free-text fields that must be written as CDATA pair an
 * ignored string field with an XmlCDataSection property, and the serializer reads and writes that
 * property instead.
 */
namespace IxneDex.BusinessLayer.Connect.Channelmanager.Viato
{
    using System.Xml.Serialization;
    using System.Collections.Generic;

    /// <summary>
    /// Holds no members of its own and only groups the element classes. Inside it, an unqualified
    /// name such as TimeSpan resolves to the nested type rather than to a System type.
    /// </summary>
    public class OTA_ResRetrieveRS
    {
        /// <summary>
        /// Root type for XmlSerializer. The XmlRoot attribute binds it to the OTA_ResRetrieveRS
        /// element in the OpenTravel namespace. A document whose root element has another name or
        /// namespace therefore fails to deserialize into this class.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute(ElementName = "OTA_ResRetrieveRS", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class BuchungenRS
        {
            /// <summary>
            /// Starts with an empty reservation list, so a response without a ReservationsList
            /// element still yields a non-null list. The other list properties in this file have no
            /// initializer and stay null when their element is absent.
            /// </summary>
            public BuchungenRS()
            {
                List_HotelReservation = new List<OTA_ResRetrieveRS.HotelReservation>();
            }

            /// <summary>
            /// TimeStamp is kept as raw text; nothing here parses it as a date. As with every
            /// string attribute in this file, a null value leaves the attribute out when writing,
            /// and a missing attribute reads back as null.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("TimeStamp")]
            public string sDatum { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Version")]
            public string sVersion { get; set; }

            /// <summary>
            /// Success is mapped as a string element. An empty Success element reads as an empty
            /// string, while a missing one leaves the property null, so the two cases are not the
            /// same value.
            /// </summary>
            [System.Xml.Serialization.XmlElement("Success")]
            public string sSuccess { get; set; }

            /// <summary>
            /// Reservations sit inside a ReservationsList wrapper, one HotelReservation element per
            /// list item. An empty list writes an empty wrapper element, and a null list drops the
            /// wrapper completely.
            /// </summary>
            [System.Xml.Serialization.XmlArray("ReservationsList")]
            [System.Xml.Serialization.XmlArrayItem("HotelReservation", typeof(OTA_ResRetrieveRS.HotelReservation))]
            public List<OTA_ResRetrieveRS.HotelReservation> List_HotelReservation { get; set; }
        }

        /// <summary>
        /// One reservation. Like the other nested classes, it depends on the implicit public
        /// parameterless constructor that XmlSerializer needs, so adding a constructor with
        /// parameters would stop the whole tree from serializing. When the class is nested, the
        /// element name comes from the owning member's XmlElement or XmlArrayItem, not from this
        /// XmlRoot.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("HotelReservation")]
        public class HotelReservation
        {
            /// <summary>
            /// Status and the two timestamps stay raw text; nothing here interprets the status
            /// codes or converts the dates.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("ResStatus")]
            public string sResStatus { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("CreateDateTime")]
            public string sCreateDateTime { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("LastModifyDateTime")]
            public string sLastModifyDateTime { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("WalkInIndicator")]
            public string sWalkInIndicator { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("OriginalDeliveryMethodCode")]
            public string sOriginalDeliveryMethodCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("RoomNumberLockedIndicator")]
            public string sRoomNumberLockedIndicator { get; set; }

            /// <summary>
            /// Single UniqueId child element; leaving it null omits the element when writing.
            /// </summary>
            [System.Xml.Serialization.XmlElement("UniqueId")]
            public OTA_ResRetrieveRS.UniqueId UniqueId { get; set; }

            /// <summary>
            /// The POS wrapper holds Source items, and each Source wraps exactly one BookingChannel
            /// element.
            /// </summary>
            [System.Xml.Serialization.XmlArray("POS")]
            [System.Xml.Serialization.XmlArrayItem("Source", typeof(OTA_ResRetrieveRS.Source))]
            public List<OTA_ResRetrieveRS.Source> List_Source { get; set; }

            /// <summary>
            /// RoomStay, ResGuest and Service are sibling lists of the reservation; room stays
            /// reference guests and services by RPH strings instead of holding them (see RoomStay).
            /// </summary>
            [System.Xml.Serialization.XmlArray("RoomStays")]
            [System.Xml.Serialization.XmlArrayItem("RoomStay", typeof(OTA_ResRetrieveRS.RoomStay))]
            public List<OTA_ResRetrieveRS.RoomStay> List_RoomStay { get; set; }

            [System.Xml.Serialization.XmlArray("ResGuests")]
            [System.Xml.Serialization.XmlArrayItem("ResGuest", typeof(OTA_ResRetrieveRS.ResGuest))]
            public List<OTA_ResRetrieveRS.ResGuest> List_ResGuest { get; set; }

            [System.Xml.Serialization.XmlArray("Services")]
            [System.Xml.Serialization.XmlArrayItem("Service", typeof(OTA_ResRetrieveRS.Service))]
            public List<OTA_ResRetrieveRS.Service> List_Service { get; set; }

            /// <summary>
            /// Reservation-wide data that sits beside the per-room lists rather than inside them.
            /// </summary>
            [System.Xml.Serialization.XmlElement("ResGlobalInfo")]
            public OTA_ResRetrieveRS.ResGlobalInfo ResGlobalInfo { get; set; }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("UniqueId")]
        public class UniqueId
        {
            /// <summary>
            /// Type, ID and ID_Context are three independent attributes; nothing here combines them
            /// into one key.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("Type")]
            public string sType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ID")]
            public string sID { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ID_Context")]
            public string sID_Context { get; set; }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Source")]
        public class Source
        {
            [System.Xml.Serialization.XmlElement("BookingChannel")]
            public OTA_ResRetrieveRS.BookingChannel BookingChannel { get; set; }
        }

        /// <summary>
        /// Primary and Type are attributes of BookingChannel, while CompanyName is a child element
        /// written as plain escaped text, not CDATA.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("BookingChannel")]
        public class BookingChannel
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Primary")]
            public string sPrimary { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Type")]
            public string sType { get; set; }

            [System.Xml.Serialization.XmlElement("CompanyName")]
            public string CompanyName { get; set; }
        }

        /// <summary>
        /// One booked room. Guests and services are not nested here; ResGuestRPHs and ServiceRPHs
        /// only carry RPH strings. Nothing in these classes resolves an RPH to its ResGuest or
        /// Service, so matching the strings is left to whoever reads the tree.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("RoomStay")]
        public class RoomStay
        {
            /// <summary>
            /// IndexNumber stays a string, so ordering by it would be textual unless a caller
            /// converts it.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("IndexNumber")]
            public string sIndexNumber { get; set; }

            /// <summary>
            /// Hotel code, name and currency for this room stay, held per stay rather than per
            /// reservation.
            /// </summary>
            [System.Xml.Serialization.XmlElement("BasicPropertyInfo")]
            public OTA_ResRetrieveRS.BasicPropertyInfo BasicPropertyInfo { get; set; }

            [System.Xml.Serialization.XmlElement("RoomType")]
            public OTA_ResRetrieveRS.RoomType RoomType { get; set; }

            [System.Xml.Serialization.XmlArray("GuestCounts")]
            [System.Xml.Serialization.XmlArrayItem("GuestCount", typeof(OTA_ResRetrieveRS.GuestCount))]
            public List<OTA_ResRetrieveRS.GuestCount> List_GuestCount { get; set; }

            [System.Xml.Serialization.XmlArray("ResGuestRPHs")]
            [System.Xml.Serialization.XmlArrayItem("ResGuestRPH", typeof(OTA_ResRetrieveRS.ResGuestRPH))]
            public List<OTA_ResRetrieveRS.ResGuestRPH> List_ResGuestRPH { get; set; }

            [System.Xml.Serialization.XmlArray("ServiceRPHs")]
            [System.Xml.Serialization.XmlArrayItem("ServiceRPH", typeof(OTA_ResRetrieveRS.ServiceRPH))]
            public List<OTA_ResRetrieveRS.ServiceRPH> List_ServiceRPH { get; set; }

            /// <summary>
            /// The same Guarantee class also appears under RatePlan, so changing it affects both
            /// places.
            /// </summary>
            [System.Xml.Serialization.XmlElement("Guarantee")]
            public OTA_ResRetrieveRS.Guarantee Guarantee { get; set; }

            /// <summary>
            /// Rates sit under a RoomRates wrapper, and each RoomRate nests its own Rates list.
            /// </summary>
            [System.Xml.Serialization.XmlArray("RoomRates")]
            [System.Xml.Serialization.XmlArrayItem("RoomRate", typeof(OTA_ResRetrieveRS.RoomRate))]
            public List<OTA_ResRetrieveRS.RoomRate> List_RoomRate { get; set; }

            [System.Xml.Serialization.XmlArray("RatePlans")]
            [System.Xml.Serialization.XmlArrayItem("RatePlan", typeof(OTA_ResRetrieveRS.RatePlan))]
            public List<OTA_ResRetrieveRS.RatePlan> List_RatePlan { get; set; }

            /// <summary>
            /// Room-stay comments use CommentCdata, whose Text is written as CDATA. Service
            /// comments use the separate Comment class with plain text, even though both map to
            /// Comment elements.
            /// </summary>
            [System.Xml.Serialization.XmlArray("Comments")]
            [System.Xml.Serialization.XmlArrayItem("Comment", typeof(OTA_ResRetrieveRS.CommentCdata))]
            public List<OTA_ResRetrieveRS.CommentCdata> List_Comment { get; set; }

            /// <summary>
            /// This is the nested TimeSpan class, not System.TimeSpan. Start, End and Duration
            /// remain strings, so no date arithmetic happens here.
            /// </summary>
            [System.Xml.Serialization.XmlElement("TimeSpan")]
            public OTA_ResRetrieveRS.TimeSpan TimeSpan { get; set; }

            /// <summary>
            /// Room-stay total, using the same Total shape as Price and ResGlobalInfo.
            /// </summary>
            [System.Xml.Serialization.XmlElement("Total")]
            public OTA_ResRetrieveRS.Total Total { get; set; }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("BasicPropertyInfo")]
        public class BasicPropertyInfo
        {
            /// <summary>
            /// All three property details are attributes, so each reads back as null when missing.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("HotelCode")]
            public string sHotelCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("HotelName")]
            public string sHotelName { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("RoomType")]
        public class RoomType
        {
            /// <summary>
            /// NumberOfUnits and IsRoom are kept as text; no count or boolean conversion is
            /// applied.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("NumberOfUnits")]
            public string sNumberOfUnits { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("IsRoom")]
            public string sIsRoom { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("RoomTypeCode")]
            public string sRoomTypeCode { get; set; }

            /// <summary>
            /// The only child element of RoomType, carrying the description text as CDATA.
            /// </summary>
            [System.Xml.Serialization.XmlElement("RoomDescription")]
            public OTA_ResRetrieveRS.RoomDescription RoomDescription { get; set; }
        }

        /// <summary>
        /// This CDATA pattern is shared with RateDescription, CommentCdata, Customer.Email,
        /// PersonName and Address. The string field holds the text and is ignored by the
        /// serializer, while the XmlCDataSection property is the member that gets read and written.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("RoomDescription")]
        public class RoomDescription
        {
            /// <summary>
            /// Code reads and sets the text through this field; the Text property only wraps and
            /// unwraps it.
            /// </summary>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public string sCdataText;

            /// <summary>
            /// The getter builds a new CDATA section around the current string on each call, using
            /// a throwaway XmlDocument, so the serializer writes the text inside a CDATA block.
            /// Because the getter does not return null, the Text element is written even when
            /// sCdataText is null. Editing the returned section does not change sCdataText.
            /// </summary>
            [System.Xml.Serialization.XmlElement("Text")]
            public System.Xml.XmlCDataSection Text
            {
                get
                {
                    return new System.Xml.XmlDocument().CreateCDataSection(sCdataText);
                }
                // On reading, the serializer passes in the parsed section and only its Value text
                // is kept. The setter reads value.Value, so it needs a non-null section.
                set
                {
                    sCdataText = value.Value;
                }
            }
        }

        /// <summary>
        /// Reused by RoomStay and ServiceDetails; Count and AgeQualifyingCode stay unparsed
        /// strings.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("GuestCount")]
        public class GuestCount
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Count")]
            public string sCount { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("AgeQualifyingCode")]
            public string sAgeQualifyingCode { get; set; }
        }

        /// <summary>
        /// The RPH text is its only data; see RoomStay for how these references are left
        /// unresolved.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("ResGuestRPH")]
        public class ResGuestRPH
        {
            [System.Xml.Serialization.XmlAttributeAttribute("RPH")]
            public string sRPH { get; set; }
        }

        /// <summary>
        /// Same shape as ResGuestRPH, but listed under ServiceRPHs; both are plain text references.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("ServiceRPH")]
        public class ServiceRPH
        {
            [System.Xml.Serialization.XmlAttributeAttribute("RPH")]
            public string sRPH { get; set; }
        }

        /// <summary>
        /// Both guarantee values are attributes; the class has no child elements.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Guarantee")]
        public class Guarantee
        {
            [System.Xml.Serialization.XmlAttributeAttribute("GuaranteeType")]
            public string sGuaranteeType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("GuaranteeCode")]
            public string sGuaranteeCode { get; set; }
        }

        /// <summary>
        /// Maps a plain-text Text child element, unlike the CDATA description classes.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("GuaranteeDescription")]
        public class GuaranteeDescription
        {
            [System.Xml.Serialization.XmlElement("Text")]
            public string sText { get; set; }
        }

        /// <summary>
        /// One rate line of a room stay with its own RatePlanCode. Each nested Rate also carries a
        /// RatePlanCode, and the two are stored independently.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("RoomRate")]
        public class RoomRate
        {
            [System.Xml.Serialization.XmlAttributeAttribute("RatePlanCode")]
            public string sRatePlanCode { get; set; }

            /// <summary>
            /// RoomID, EffectiveDate and NumberOfUnits are kept as text, like every other attribute
            /// here.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("RoomID")]
            public string sRoomID { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("EffectiveDate")]
            public string sEffectiveDate { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("NumberOfUnits")]
            public string sNumberOfUnits { get; set; }

            [System.Xml.Serialization.XmlArray("Rates")]
            [System.Xml.Serialization.XmlArrayItem("Rate", typeof(OTA_ResRetrieveRS.Rate))]
            public List<OTA_ResRetrieveRS.Rate> List_Rate { get; set; }
        }

        /// <summary>
        /// Pairs a price (Base) with an optional CDATA description for a single rate.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Rate")]
        public class Rate
        {
            [System.Xml.Serialization.XmlAttributeAttribute("RatePlanCode")]
            public string sRatePlanCode { get; set; }

            [System.Xml.Serialization.XmlElement("Base")]
            public OTA_ResRetrieveRS.Base Base { get; set; }

            [System.Xml.Serialization.XmlElement("RateDescription")]
            public OTA_ResRetrieveRS.RateDescription RateDescription { get; set; }
        }

        /// <summary>
        /// Base and Total have the same three attributes. AmountAfterTax, DecimalPlaces and
        /// CurrencyCode are kept as separate strings, and nothing here combines them into a number.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Base")]
        public class Base
        {
            [System.Xml.Serialization.XmlAttributeAttribute("DecimalPlaces")]
            public string sDecimalPlaces { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("AmountAfterTax")]
            public string sAmountAfterTax { get; set; }
        }

        /// <summary>
        /// Uses the same CDATA wrapping and getter and setter rules as RoomDescription.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("RateDescription")]
        public class RateDescription
        {
            /// <summary>
            /// Backing text for Text below; the serializer skips this field.
            /// </summary>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public string sCdataText;

            /// <summary>
            /// Returns a fresh CDATA section on each call, so the Text element is always present
            /// when writing.
            /// </summary>
            [System.Xml.Serialization.XmlElement("Text")]
            public System.Xml.XmlCDataSection Text
            {
                get
                {
                    return new System.Xml.XmlDocument().CreateCDataSection(sCdataText);
                }
                set
                {
                    sCdataText = value.Value;
                }
            }
        }

        /// <summary>
        /// Plan-level data: dates and quantity as text, plus restriction, guarantee, meal and
        /// cancellation children.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("RatePlan")]
        public class RatePlan
        {
            [System.Xml.Serialization.XmlAttributeAttribute("EffectiveDate")]
            public string sEffectiveDate { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("AvailableQuantity")]
            public string sAvailableQuantity { get; set; }

            [System.Xml.Serialization.XmlElement("RestrictionStatus")]
            public OTA_ResRetrieveRS.RestrictionStatus RestrictionStatus { get; set; }

            [System.Xml.Serialization.XmlElement("Guarantee")]
            public OTA_ResRetrieveRS.Guarantee Guarantee { get; set; }

            [System.Xml.Serialization.XmlElement("MealsIncluded")]
            public OTA_ResRetrieveRS.MealsIncluded MealsIncluded { get; set; }

            /// <summary>
            /// CancelPenalty items sit under a CancelPenalties wrapper, and each one carries only a
            /// Status attribute.
            /// </summary>
            [System.Xml.Serialization.XmlArray("CancelPenalties")]
            [System.Xml.Serialization.XmlArrayItem("CancelPenalty", typeof(OTA_ResRetrieveRS.CancelPenalty))]
            public List<OTA_ResRetrieveRS.CancelPenalty> List_CancelPenalty { get; set; }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("RestrictionStatus")]
        public class RestrictionStatus
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Status")]
            public string sStatus { get; set; }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("MealsIncluded")]
        public class MealsIncluded
        {
            /// <summary>
            /// MealPlanCodes is one attribute string; any list it contains is not split here.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("MealPlanCodes")]
            public string sMealPlanCodes { get; set; }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("CancelPenalty")]
        public class CancelPenalty
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Status")]
            public string sStatus { get; set; }
        }

        /// <summary>
        /// Comment with Name and GuestViewable attributes and CDATA text, used under RoomStay and
        /// ResGlobalInfo. Its XmlRoot name equals that of the Comment class, which has no effect
        /// when either class is nested.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Comment")]
        public class CommentCdata
        {
            /// <summary>
            /// Backing text for Text; the serializer ignores it.
            /// </summary>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public string sCdataText;

            [System.Xml.Serialization.XmlAttributeAttribute("Name")]
            public string sName { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("GuestViewable")]
            public string sGuestViewable { get; set; }

            /// <summary>
            /// Same wrapping as RoomDescription.Text: a new CDATA section per get, and only Value
            /// is kept on set.
            /// </summary>
            [System.Xml.Serialization.XmlElement("Text")]
            public System.Xml.XmlCDataSection Text
            {
                get
                {
                    return new System.Xml.XmlDocument().CreateCDataSection(sCdataText);
                }
                set
                {
                    sCdataText = value.Value;
                }
            }
        }

        /// <summary>
        /// Shadows System.TimeSpan for all code inside OTA_ResRetrieveRS, so code there that needs
        /// the system type must write System.TimeSpan.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("TimeSpan")]
        public class TimeSpan
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Start")]
            public string sStart { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("End")]
            public string sEnd { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Duration")]
            public string sDuration { get; set; }
        }

        /// <summary>
        /// Amount and currency attributes, reused by RoomStay, Price and ResGlobalInfo.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Total")]
        public class Total
        {
            [System.Xml.Serialization.XmlAttributeAttribute("DecimalPlaces")]
            public string sDecimalPlaces { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("AmountAfterTax")]
            public string sAmountAfterTax { get; set; }
        }

        /// <summary>
        /// Guest record that carries its own ResGuestRPH attribute as text; see RoomStay for how
        /// room stays point at guests.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("ResGuest")]
        public class ResGuest
        {
            [System.Xml.Serialization.XmlAttributeAttribute("ResGuestRPH")]
            public string sResGuestRPH { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("AgeQualifyingCode")]
            public string sAgeQualifyingCode { get; set; }

            /// <summary>
            /// ProfileInfo items sit under a Profiles wrapper; ResGlobalInfo repeats this same
            /// mapping.
            /// </summary>
            [System.Xml.Serialization.XmlArray("Profiles")]
            [System.Xml.Serialization.XmlArrayItem("ProfileInfo", typeof(OTA_ResRetrieveRS.ProfileInfo))]
            public List<OTA_ResRetrieveRS.ProfileInfo> List_ProfileInfo { get; set; }
        }

        /// <summary>
        /// Adds one wrapping level: each ProfileInfo holds exactly one Profile element.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("ProfileInfo")]
        public class ProfileInfo
        {
            [System.Xml.Serialization.XmlElement("Profile")]
            public OTA_ResRetrieveRS.Profile Profile { get; set; }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Profile")]
        public class Profile
        {
            [System.Xml.Serialization.XmlAttributeAttribute("ProfileType")]
            public string sProfileType { get; set; }

            [System.Xml.Serialization.XmlElement("Customer")]
            public OTA_ResRetrieveRS.Customer Customer { get; set; }
        }

        /// <summary>
        /// Person data: gender as an attribute, name and address as child objects, phones as a flat
        /// list, and email as CDATA.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Customer")]
        public class Customer
        {
            /// <summary>
            /// Backing text for Email; the serializer ignores it.
            /// </summary>
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public string sCdataEmail;

            [System.Xml.Serialization.XmlAttributeAttribute("Gender")]
            public string sGender { get; set; }

            [System.Xml.Serialization.XmlElement("PersonName")]
            public OTA_ResRetrieveRS.PersonName PersonName { get; set; }

            /// <summary>
            /// XmlElement on a list instead of XmlArray means Telephone elements repeat directly
            /// under Customer without a wrapper element, and each one becomes one list item.
            /// </summary>
            [System.Xml.Serialization.XmlElement("Telephone")]
            public List<OTA_ResRetrieveRS.Telephone> List_Telephone { get; set; }

            /// <summary>
            /// Written as CDATA from sCdataEmail, with the same getter and setter rules as
            /// RoomDescription.Text, so an Email element is produced even when no address is set.
            /// </summary>
            [System.Xml.Serialization.XmlElement("Email")]
            public System.Xml.XmlCDataSection Email
            {
                get
                {
                    return new System.Xml.XmlDocument().CreateCDataSection(sCdataEmail);
                }
                set
                {
                    sCdataEmail = value.Value;
                }
            }

            [System.Xml.Serialization.XmlElement("Address")]
            public OTA_ResRetrieveRS.Address Address { get; set; }
        }

        /// <summary>
        /// Two CDATA-wrapped names, each with its own ignored backing field.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("PersonName")]
        public class PersonName
        {
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public string sCdataGivenName;

            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public string sCdataSurname;

            /// <summary>
            /// A new CDATA section is built on each get; setting it keeps only the section's Value
            /// in sCdataGivenName.
            /// </summary>
            [System.Xml.Serialization.XmlElement("GivenName")]
            public System.Xml.XmlCDataSection GivenName
            {
                get
                {
                    return new System.Xml.XmlDocument().CreateCDataSection(sCdataGivenName);
                }
                set
                {
                    sCdataGivenName = value.Value;
                }
            }

            /// <summary>
            /// Same wrapping as GivenName, backed by sCdataSurname.
            /// </summary>
            [System.Xml.Serialization.XmlElement("Surname")]
            public System.Xml.XmlCDataSection Surname
            {
                get
                {
                    return new System.Xml.XmlDocument().CreateCDataSection(sCdataSurname);
                }
                set
                {
                    sCdataSurname = value.Value;
                }
            }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Telephone")]
        public class Telephone
        {
            [System.Xml.Serialization.XmlAttributeAttribute("PhoneNumber")]
            public string sPhoneNumber { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("PhoneTechType")]
            public string sPhoneTechType { get; set; }
        }

        /// <summary>
        /// Postal address with three CDATA-wrapped text fields and a plain CountryName child.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Address")]
        public class Address
        {
            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public string sCdataAddressLine;

            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public string sCdataCityName;

            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public string sCdataPostalCode;

            [System.Xml.Serialization.XmlAttributeAttribute("FormattedInd")]
            public string sFormattedInd { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Type")]
            public string sType { get; set; }

            /// <summary>
            /// Single AddressLine element backed by sCdataAddressLine; several address lines cannot
            /// be held here.
            /// </summary>
            [System.Xml.Serialization.XmlElement("AddressLine")]
            public System.Xml.XmlCDataSection AddressLine
            {
                get
                {
                    return new System.Xml.XmlDocument().CreateCDataSection(sCdataAddressLine);
                }
                set
                {
                    sCdataAddressLine = value.Value;
                }
            }

            /// <summary>
            /// CDATA wrapping of sCdataCityName, rebuilt on every get.
            /// </summary>
            [System.Xml.Serialization.XmlElement("CityName")]
            public System.Xml.XmlCDataSection CityName
            {
                get
                {
                    return new System.Xml.XmlDocument().CreateCDataSection(sCdataCityName);
                }
                set
                {
                    sCdataCityName = value.Value;
                }
            }

            /// <summary>
            /// CDATA wrapping of sCdataPostalCode; the code is text, so leading zeros are kept.
            /// </summary>
            [System.Xml.Serialization.XmlElement("PostalCode")]
            public System.Xml.XmlCDataSection PostalCode
            {
                get
                {
                    return new System.Xml.XmlDocument().CreateCDataSection(sCdataPostalCode);
                }
                set
                {
                    sCdataPostalCode = value.Value;
                }
            }

            /// <summary>
            /// Unlike the fields above, the country is a typed child with a Code attribute and
            /// plain text, not CDATA.
            /// </summary>
            [System.Xml.Serialization.XmlElement("CountryName")]
            public OTA_ResRetrieveRS.CountryName CountryName { get; set; }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("CountryName")]
        public class CountryName
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Code")]
            public string sCode { get; set; }

            /// <summary>
            /// XmlText makes sText the element's own text content next to the Code attribute,
            /// rather than a child element.
            /// </summary>
            [System.Xml.Serialization.XmlText]
            public string sText { get; set; }
        }

        /// <summary>
        /// One booked extra. Its ServiceRPH attribute is the text that RoomStay's ServiceRPH
        /// entries carry, and nothing here links the two.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Service")]
        public class Service
        {
            [System.Xml.Serialization.XmlAttributeAttribute("ServicePricingType")]
            public string sServicePricingType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("PriceGuaranteed")]
            public string sPriceGuaranteed { get; set; }

            /// <summary>
            /// Quantity, Inclusive and PriceGuaranteed stay strings; no numeric or boolean parsing
            /// is done.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("Quantity")]
            public string sQuantity { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Inclusive")]
            public string sInclusive { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ServiceRPH")]
            public string sServiceRPH { get; set; }

            [System.Xml.Serialization.XmlElement("ServiceDetails")]
            public OTA_ResRetrieveRS.ServiceDetails ServiceDetails { get; set; }

            [System.Xml.Serialization.XmlElement("Price")]
            public OTA_ResRetrieveRS.Price Price { get; set; }
        }

        /// <summary>
        /// Service-level details that reuse GuestCount but use the plain-text Comment class, not
        /// CommentCdata.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("ServiceDetails")]
        public class ServiceDetails
        {
            [System.Xml.Serialization.XmlArray("Comments")]
            [System.Xml.Serialization.XmlArrayItem("Comment", typeof(OTA_ResRetrieveRS.Comment))]
            public List<OTA_ResRetrieveRS.Comment> List_Comment { get; set; }

            [System.Xml.Serialization.XmlArray("GuestCounts")]
            [System.Xml.Serialization.XmlArrayItem("GuestCount", typeof(OTA_ResRetrieveRS.GuestCount))]
            public List<OTA_ResRetrieveRS.GuestCount> List_GuestCount { get; set; }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Comment")]
        public class Comment
        {
            /// <summary>
            /// Plain string, so on writing the serializer escapes markup characters instead of
            /// wrapping them in CDATA.
            /// </summary>
            [System.Xml.Serialization.XmlElement("Text")]
            public string sText { get; set; }
        }

        /// <summary>
        /// Unit count plus both a Base and a Total price, held as two separate objects of their own
        /// types.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Price")]
        public class Price
        {
            [System.Xml.Serialization.XmlAttributeAttribute("NumberOfUnits")]
            public string sNumberOfUnits { get; set; }

            [System.Xml.Serialization.XmlElement("Base")]
            public OTA_ResRetrieveRS.Base Base { get; set; }

            [System.Xml.Serialization.XmlElement("Total")]
            public OTA_ResRetrieveRS.Total Total { get; set; }
        }

        /// <summary>
        /// Reservation-wide IDs, total, profiles and comments, reusing Total, ProfileInfo and
        /// CommentCdata from the room-level classes.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("ResGlobalInfo")]
        public class ResGlobalInfo
        {
            /// <summary>
            /// HotelReservationID items sit under a HotelReservationIDs wrapper; a reservation may
            /// carry several.
            /// </summary>
            [System.Xml.Serialization.XmlArray("HotelReservationIDs")]
            [System.Xml.Serialization.XmlArrayItem("HotelReservationID", typeof(OTA_ResRetrieveRS.HotelReservationID))]
            public List<OTA_ResRetrieveRS.HotelReservationID> List_HotelReservationID { get; set; }

            [System.Xml.Serialization.XmlElement("Total")]
            public OTA_ResRetrieveRS.Total Total { get; set; }

            [System.Xml.Serialization.XmlArray("Profiles")]
            [System.Xml.Serialization.XmlArrayItem("ProfileInfo", typeof(OTA_ResRetrieveRS.ProfileInfo))]
            public List<OTA_ResRetrieveRS.ProfileInfo> List_ProfileInfo { get; set; }

            [System.Xml.Serialization.XmlArray("Comments")]
            [System.Xml.Serialization.XmlArrayItem("Comment", typeof(OTA_ResRetrieveRS.CommentCdata))]
            public List<OTA_ResRetrieveRS.CommentCdata> List_Comment { get; set; }
        }

        /// <summary>
        /// One reservation identifier. Entries are told apart only by the ResID_Type text, which is
        /// not interpreted here.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("HotelReservationID")]
        public class HotelReservationID
        {
            [System.Xml.Serialization.XmlAttributeAttribute("ResID_Type")]
            public string sResID_Type { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ResID_Value")]
            public string sResID_Value { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ForGuest")]
            public string sForGuest { get; set; }
        }

    }
}
