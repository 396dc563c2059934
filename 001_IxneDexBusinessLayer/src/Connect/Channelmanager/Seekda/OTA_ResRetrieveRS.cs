/*
 * Maps a hotel reservation retrieval response onto nested classes that
 * System.Xml.Serialization.XmlSerializer fills by matching the XML names given in the attributes,
 * so those names, not the property names, define what is read. BuchungenRS is the root: it holds
 * the paging flag and echo token, a Success marker, Warnings, Errors and the HotelReservation
 * list, and each reservation fans out into room stays, guests, global info and extension data. The
 * classes hold no logic and no shared state, and no call order is involved beyond a single
 * Deserialize or Serialize. Attributes typed bool, int, long, decimal, float or DateTime are
 * parsed by the serializer and keep their default when absent, while amounts, codes and several
 * dates stay raw strings for callers to parse. Shapes such as Description, Comment, TimeSpan,
 * Guarantee and the Amount base class are reused in many places, so changing one of them changes
 * every place that uses it.
 */
namespace IxneDex.BusinessLayer.Connect.Channelmanager.Seekda
{
    /// <summary>
    /// Declares no members of its own and only holds the nested response types, which is why
    /// members refer to one another as OTA_ResRetrieveRS.Name. Inside this class a bare TimeSpan,
    /// Text, Comment or URL binds to the nested type, not to System.TimeSpan or any other framework
    /// type with that name.
    /// </summary>
    public class OTA_ResRetrieveRS
    {
        /// <summary>
        /// The root type to hand to XmlSerializer. Its XmlRoot sets both the element name and the
        /// namespace, so a document whose root has another name or namespace makes Deserialize
        /// throw InvalidOperationException. SerializableAttribute plays no part in XmlSerializer,
        /// which needs only the public parameterless constructor that the compiler supplies here.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute(ElementName = "OTA_ResRetrieveRS", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class BuchungenRS
        {
            /// <summary>
            /// Read as xs:boolean, so only "true", "false", "1" or "0" are accepted,
            /// case-sensitively; text such as "True" or "yes" makes the whole Deserialize call
            /// throw. An absent attribute leaves the default false, which reads the same as an
            /// explicit "false", so a response without it looks like the last page.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("MoreIndicator")]
            public bool bMoreIndicator { get; set; }

            /// <summary>
            /// This stays null when the attribute is absent. Read it only when bMoreIndicator is
            /// true.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("MoreDataEchoToken")]
            public string sMoreDataEchoToken { get; set; }

            /// <summary>
            /// Kept as a string, not a bool: an empty Success element gives an empty string while a
            /// missing element leaves null, so a presence check must test for null rather than for
            /// empty text.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("Success")]
            public string sSuccess { get; set; }

            /// <summary>
            /// XmlArray expects one Warnings wrapper element, and XmlArrayItem collects only its
            /// children named Warning; other child names are skipped. Without the wrapper the list
            /// stays null, and an empty wrapper gives an empty list, so callers must handle both
            /// before iterating.
            /// </summary>
            [System.Xml.Serialization.XmlArrayAttribute("Warnings")]
            [System.Xml.Serialization.XmlArrayItemAttribute("Warning", typeof(OTA_ResRetrieveRS.Warning))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.Warning> List_Warnings { get; set; }

            /// <summary>
            /// Reservations come from the HotelReservation children of ReservationsList, in
            /// document order; three such children give a list of three. The property name is never
            /// seen by the serializer, so renaming it does not change what is read.
            /// </summary>
            [System.Xml.Serialization.XmlArrayAttribute("ReservationsList")]
            [System.Xml.Serialization.XmlArrayItemAttribute("HotelReservation", typeof(OTA_ResRetrieveRS.HotelReservation))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.HotelReservation> List_HotelReservation { get; set; }

            /// <summary>
            /// Follows the same wrapper rule as List_Warnings. Nothing here makes Errors and
            /// ReservationsList exclusive, so a response can fill both, and callers that look only
            /// at one of them can miss the other.
            /// </summary>
            [System.Xml.Serialization.XmlArrayAttribute("Errors")]
            [System.Xml.Serialization.XmlArrayItemAttribute("Error", typeof(OTA_ResRetrieveRS.Error))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.Error> List_Error { get; set; }
        }

        /// <summary>
        /// One reservation. Its XmlRoot name applies only when this type is serialized on its own;
        /// inside BuchungenRS the element name comes from the XmlArrayItem on
        /// List_HotelReservation. Scalar details arrive as attributes, while rooms, guests, totals
        /// and extensions arrive as child elements.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("HotelReservation")]
        public class HotelReservation
        {
            /// <summary>
            /// Kept as the raw attribute text; no set of allowed statuses is enforced, so any
            /// value, including an empty string, passes through unchanged.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("ResStatus")]
            public string sResStatus { get; set; }

            /// <summary>
            /// Stored as text rather than DateTime, so the serializer never parses it and accepts
            /// any format; a caller that needs a date must parse it and handle failure itself.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("ReservedDateTime")]
            public string sReservedDateTime { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ItineraryType")]
            public string sItineraryType { get; set; }

            /// <summary>
            /// Like the other date attributes on this class, left unparsed. Comparing two of these
            /// as strings orders them by time only when both use the same fixed-width format and
            /// the same offset.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("CreateDateTime")]
            public string sCreateDateTime { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("LastModifyDateTime")]
            public string sLastModifyDateTime { get; set; }

            /// <summary>
            /// Amounts throughout the reservation are strings, so nothing here ties any amount to
            /// this code or converts between it and sGuestCurrencyCode; absent gives null.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("GuestCurrencyCode")]
            public string sGuestCurrencyCode { get; set; }

            /// <summary>
            /// Falls back to false when the attribute is missing, so a missing NetRate and
            /// NetRate="false" can't be told apart after deserialization.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("NetRate")]
            public bool bNetRate { get; set; }

            /// <summary>
            /// A single RoomStays element whose RoomStay children are collected without another
            /// wrapper; the property is null when the element is absent.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("RoomStays")]
            public OTA_ResRetrieveRS.RoomStays RoomStays { get; set; }

            /// <summary>
            /// Guests are held apart from the rooms: RoomStay lists RPH strings in
            /// List_ResGuestRPHs and each ResGuest carries sResGuestRPH, and these classes keep
            /// only those strings, with no object reference between a room and its guests.
            /// </summary>
            [System.Xml.Serialization.XmlArrayAttribute("ResGuests")]
            [System.Xml.Serialization.XmlArrayItemAttribute("ResGuest", typeof(OTA_ResRetrieveRS.ResGuest))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.ResGuest> List_ResGuests { get; set; }

            /// <summary>
            /// Reservation-wide data such as IDs, guest counts, guarantee, deposits, penalties,
            /// fees and a total, which sit beside the per-room data in RoomStays.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("ResGlobalInfo")]
            public OTA_ResRetrieveRS.ResGlobalInfo ResGlobalInfo { get; set; }

            /// <summary>
            /// The same TPA_Extensions type is also read under Profile, so adding or renaming a
            /// member here changes both places.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("TPA_Extensions")]
            public OTA_ResRetrieveRS.TPA_Extensions TPA_Extensions { get; set; }
        }

        /// <summary>
        /// Has no SerializableAttribute or XmlRoot, which XmlSerializer does not need; it is
        /// reached only as the RoomStays element of a HotelReservation.
        /// </summary>
        public class RoomStays
        {
            /// <summary>
            /// XmlElement on a list flattens it: each RoomStay element directly under RoomStays
            /// becomes one entry, with no inner wrapper. Two RoomStay children give a list of two.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("RoomStay")]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.RoomStay> List_RoomStays { get; set; }

            /// <summary>
            /// Total derives from Base, which derives from Amount, so this element may carry
            /// attributes declared on all three classes, such as RefundAmount, AmountAfterTax and
            /// Unit.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("Total")]
            public OTA_ResRetrieveRS.Total Total { get; set; }
        }

        /// <summary>
        /// One booked room. Rates, guests, policies and the room description all arrive as child
        /// elements, most of them as wrapper lists, and every list here stays null when its wrapper
        /// is missing.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("RoomStay")]
        public class RoomStay
        {
            /// <summary>
            /// A single BedOption element here, while GuestRoom reads a BedOptions wrapper of the
            /// same type; both read the same two attributes.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("BedOption")]
            public OTA_ResRetrieveRS.BedOption BedOption { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("GuestRoom")]
            public OTA_ResRetrieveRS.GuestRoom GuestRoom { get; set; }

            /// <summary>
            /// Rules are read from BookingRule items inside a BookingRules wrapper; their offsets
            /// and durations stay strings, so no period format is checked on read.
            /// </summary>
            [System.Xml.Serialization.XmlArrayAttribute("BookingRules")]
            [System.Xml.Serialization.XmlArrayItemAttribute("BookingRule", typeof(OTA_ResRetrieveRS.BookingRule))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.BookingRule> List_BookingRules { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("SpecialRequests")]
            [System.Xml.Serialization.XmlArrayItemAttribute("SpecialRequest", typeof(OTA_ResRetrieveRS.SpecialRequest))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.SpecialRequest> List_SpecialRequests { get; set; }

            /// <summary>
            /// Comment is shared with Guarantee, ResGuest and ResGlobalInfo, each of which reads it
            /// from its own Comments wrapper.
            /// </summary>
            [System.Xml.Serialization.XmlArrayAttribute("Comments")]
            [System.Xml.Serialization.XmlArrayItemAttribute("Comment", typeof(OTA_ResRetrieveRS.Comment))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.Comment> List_Comments { get; set; }

            /// <summary>
            /// Each item carries only an RPH string; the list holds references by value, not the
            /// guest records themselves.
            /// </summary>
            [System.Xml.Serialization.XmlArrayAttribute("ResGuestRPHs")]
            [System.Xml.Serialization.XmlArrayItemAttribute("ResGuestRPH", typeof(OTA_ResRetrieveRS.ResGuestRPH))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.ResGuestRPH> List_ResGuestRPHs { get; set; }

            /// <summary>
            /// RoomType items carry int and bool attributes, so a non-numeric NumberOfUnits or
            /// Quantity in any item makes the whole Deserialize call throw.
            /// </summary>
            [System.Xml.Serialization.XmlArrayAttribute("RoomTypes")]
            [System.Xml.Serialization.XmlArrayItemAttribute("RoomType", typeof(OTA_ResRetrieveRS.RoomType))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.RoomType> List_RoomTypes { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("Promotions")]
            [System.Xml.Serialization.XmlArrayItemAttribute("Promotion", typeof(OTA_ResRetrieveRS.Promotion))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.Promotion> List_Promotions { get; set; }

            /// <summary>
            /// Several RatePlan items may be present; each carries its own Guarantee and
            /// CancelPenalties, distinct from the ones on this RoomStay and on ResGlobalInfo.
            /// </summary>
            [System.Xml.Serialization.XmlArrayAttribute("RatePlans")]
            [System.Xml.Serialization.XmlArrayItemAttribute("RatePlan", typeof(OTA_ResRetrieveRS.RatePlan))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.RatePlan> List_RatePlans { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("RoomRates")]
            [System.Xml.Serialization.XmlArrayItemAttribute("RoomRate", typeof(OTA_ResRetrieveRS.RoomRate))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.RoomRate> List_RoomRates { get; set; }

            /// <summary>
            /// Counts are strings, so totals need parsing: with GuestCount items whose Count is "2"
            /// and "1", the sum 3 only appears after the caller parses both values.
            /// </summary>
            [System.Xml.Serialization.XmlArrayAttribute("GuestCounts")]
            [System.Xml.Serialization.XmlArrayItemAttribute("GuestCount", typeof(OTA_ResRetrieveRS.GuestCount))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.GuestCount> List_GuestCounts { get; set; }

            /// <summary>
            /// Refers to the nested OTA_ResRetrieveRS.TimeSpan, whose Start and End are DateTime
            /// values parsed by the serializer; System.TimeSpan plays no part.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("TimeSpan")]
            public OTA_ResRetrieveRS.TimeSpan TimeSpan { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Guarantee")]
            public OTA_ResRetrieveRS.Guarantee Guarantee { get; set; }

            /// <summary>
            /// One DepositPayment element per room stay, whereas ResGlobalInfo reads a
            /// DepositPayments wrapper holding any number of them.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("DepositPayment")]
            public OTA_ResRetrieveRS.DepositPayment DepositPayment { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("CancelPenalties")]
            public OTA_ResRetrieveRS.CancelPenalties CancelPenalties { get; set; }

            /// <summary>
            /// Only the PolicyCode of each TaxPolicy is kept; tax amounts and rates are read from
            /// Fee and Tax under ResGlobalInfo instead.
            /// </summary>
            [System.Xml.Serialization.XmlArrayAttribute("TaxPolicies")]
            [System.Xml.Serialization.XmlArrayItemAttribute("TaxPolicy", typeof(OTA_ResRetrieveRS.TaxPolicy))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.TaxPolicy> List_TaxPolicies { get; set; }

            /// <summary>
            /// The room-level total; RoomStays and ResGlobalInfo each hold their own Total of the
            /// same type, and these classes add up none of them.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("Total")]
            public OTA_ResRetrieveRS.Total Total { get; set; }

            /// <summary>
            /// Voucher is also read under TPA_Extensions, so the same element shape can appear in
            /// two places in one reservation.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("Voucher")]
            public OTA_ResRetrieveRS.Voucher Voucher { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Allocation")]
            public OTA_ResRetrieveRS.Allocation Allocation { get; set; }

            /// <summary>
            /// Property details such as codes, address, contacts and descriptions; HotelName exists
            /// both as an attribute and as a child element there, and the serializer keeps them
            /// apart.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("BasicPropertyInfo")]
            public OTA_ResRetrieveRS.BasicPropertyInfo BasicPropertyInfo { get; set; }
        }

        /// <summary>
        /// Wraps a single RPH attribute so it can be an item of the ResGuestRPHs wrapper list.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("ResGuestRPH")]
        public class ResGuestRPH
        {
            /// <summary>
            /// Kept as raw text with no numeric parsing, so a value such as "01" stays "01" and
            /// does not equal "1" in a string comparison.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("RPH")]
            public string sRPH { get; set; }
        }

        /// <summary>
        /// A free comment with flags, a Name, and optional Text and Image children; reused by
        /// RoomStay, Guarantee, ResGuest, ResGlobalInfo and Commission.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Comment")]
        public class Comment
        {
            [System.Xml.Serialization.XmlAttributeAttribute("CommentOriginatorCode")]
            public string sCommentOriginatorCode { get; set; }

            /// <summary>
            /// This flag and the two that follow default to false when absent, so a comment with no
            /// flags at all reads as not guest viewable, not portal only and not derived.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("GuestViewable")]
            public bool bGuestViewable { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("PortalOnly")]
            public bool bPortalOnly { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Derived")]
            public bool bDerived { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Name")]
            public string sName { get; set; }

            /// <summary>
            /// Reads the Text child into the nested Text type, which captures the element's
            /// character content along with its attributes.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("Text")]
            public OTA_ResRetrieveRS.Text Text { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Image")]
            public OTA_ResRetrieveRS.Image Image { get; set; }
        }

        /// <summary>
        /// Holds one element's text content plus language and bookkeeping attributes; used for
        /// comments, special requests, descriptions and erratas.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Text")]
        public class Text
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Language")]
            public string sLanguage { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("LanguageCode")]
            public string sLanguageCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Subject")]
            public string sSubject { get; set; }

            /// <summary>
            /// XML names are case-sensitive, so only a lowercase id attribute is read. The value is
            /// parsed as a long, and any non-numeric id makes the whole Deserialize call throw, not
            /// just this element.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("id")]
            public long lId { get; set; }

            /// <summary>
            /// Read only from a lowercase delete attribute; a Delete attribute is ignored and the
            /// property stays false.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("delete")]
            public bool bDelete { get; set; }

            /// <summary>
            /// Parsed as an int; an absent sortOrder gives 0, the same as an explicit 0, so items
            /// without it sort as if they came first.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("sortOrder")]
            public int iSortOrder { get; set; }

            /// <summary>
            /// XmlText maps the element's character content here, so for a Text element holding
            /// "Late arrival" this is "Late arrival" while the attributes go to the other
            /// properties.
            /// </summary>
            [System.Xml.Serialization.XmlTextAttribute()]
            public string sText { get; set; }
        }

        /// <summary>
        /// Image element holding a Category attribute and its text content, the text landing in
        /// sText.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Image")]
        public class Image
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Category")]
            public string sCategory { get; set; }

            [System.Xml.Serialization.XmlTextAttribute()]
            public string sText { get; set; }
        }

        /// <summary>
        /// A guest request. Its NumberOfUnits is a string, unlike the int NumberOfUnits on RoomType
        /// and Rate, so any text is accepted here.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("SpecialRequest")]
        public class SpecialRequest
        {
            [System.Xml.Serialization.XmlAttributeAttribute("RequestCode")]
            public string sRequestCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("CodeContext")]
            public string sCodeContext { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("NumberOfUnits")]
            public string sNumberOfUnits { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Name")]
            public string sName { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Text")]
            public OTA_ResRetrieveRS.Text Text { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Image")]
            public OTA_ResRetrieveRS.Image Image { get; set; }
        }

        /// <summary>
        /// Booking constraints for a room stay. All offsets, durations and period bounds are
        /// strings, so the serializer accepts any text and callers must parse the period formats
        /// themselves.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("BookingRule")]
        public class BookingRule
        {
            [System.Xml.Serialization.XmlAttributeAttribute("MinAdvancedBookingOffset")]
            public string sMinAdvancedBookingOffset { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("MaxAdvancedBookingOffset")]
            public string sMaxAdvancedBookingOffset { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("BookingOffsetEvaluation")]
            public string sBookingOffsetEvaluation { get; set; }

            /// <summary>
            /// Defaults to false when the attribute is absent.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("DisallowExtendingPackage")]
            public bool bDisallowExtendingPackage { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Start")]
            public string sStart { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Duration")]
            public string sDuration { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("MaxDuration")]
            public string sMaxDuration { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("End")]
            public string sEnd { get; set; }

            /// <summary>
            /// Reads the Description child through the shared Description type; its element name
            /// comes from this property, not from Description's XmlRoot.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("Description")]
            public OTA_ResRetrieveRS.Description Description { get; set; }

            /// <summary>
            /// The only place CheckoutCharge is read; its values are child elements, apart from
            /// Percent.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("CheckoutCharge")]
            public OTA_ResRetrieveRS.CheckoutCharge CheckoutCharge { get; set; }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Description")]
        public class Description
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Name")]
            public string sName { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Caption")]
            public string sCaption { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Language")]
            public string sLanguage { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("id")]
            public long lId { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("delete")]
            public bool bDelete { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("sortOrder")]
            public int iSortOrder { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Text")]
            public OTA_ResRetrieveRS.Text Text { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Image")]
            public OTA_ResRetrieveRS.Image Image { get; set; }
        }

        /// <summary>
        /// Mixes one attribute, Percent, with values held as child elements. The element values are
        /// typed per property, so their text must match that type.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("CheckoutCharge")]
        public class CheckoutCharge
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Percent")]
            public string sPercent { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Type")]
            public string sType { get; set; }

            /// <summary>
            /// Read from an element named NmbrOfNights, not NumberOfNights. It is an int, so an
            /// empty NmbrOfNights element makes Deserialize throw, because an empty string does not
            /// parse as an int.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("NmbrOfNights")]
            public int iNumberOfNights { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("ExistsCode")]
            public string sExistsCode { get; set; }

            /// <summary>
            /// An element, not an attribute, parsed as xs:boolean; absent leaves false.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("BalanceOfStayInd")]
            public bool bBalanceOfStayInd { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("TypeOfCharging")]
            public string sTypeOfCharging { get; set; }

            /// <summary>
            /// Held as text, so amounts keep their written form; parsing "120.50" with a culture
            /// that uses a comma decimal separator, such as de-DE, yields 12050, so callers should
            /// parse with the invariant culture.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("Amount")]
            public string sAmount { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("CodeDetail")]
            public string sCodeDetail { get; set; }
        }

        /// <summary>
        /// Two attributes only; used both as a single element on RoomStay and as items of
        /// GuestRoom's BedOptions wrapper.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("BedOption")]
        public class BedOption
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Option")]
            public string sOption { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("PromotionCode")]
            public string sPromotionCode { get; set; }
        }

        /// <summary>
        /// The room description. Occupancies, quantity, id and sortOrder are strings here, so none
        /// of them is parsed on read.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("GuestRoom")]
        public class GuestRoom
        {
            [System.Xml.Serialization.XmlAttributeAttribute("RoomTypeCode")]
            public string sRoomTypeCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("URI")]
            public string sUri { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Code")]
            public string sCode { get; set; }

            /// <summary>
            /// Quantity stays a string here but is an int on TypeRoom and RoomType, so "two" is
            /// accepted here yet would make deserialization throw on those types.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("Quantity")]
            public string sQuantity { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("MinOccupancy")]
            public string sMinOccupancy { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("MaxOccupancy")]
            public string sMaxOccupancy { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("MinChildOccupancy")]
            public string sMinChildOccupancy { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("MaxChildOccupancy")]
            public string sMaxChildOccupancy { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("MinAdultOccupancy")]
            public string sMinAdultOccupancy { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("MaxAdultOccupancy")]
            public string sMaxAdultOccupancy { get; set; }

            /// <summary>
            /// Unlike the long id on Text, Description and others, this id is kept as text, so a
            /// non-numeric value passes here.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("id")]
            public string sId { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("delete")]
            public bool bDelete { get; set; }

            /// <summary>
            /// A string here while every other sortOrder in this class set is an int; sorting these
            /// as strings puts "10" before "9".
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("sortOrder")]
            public string sSortOrder { get; set; }

            /// <summary>
            /// Room dimensions and counts, read as int, decimal and bool attributes of the TypeRoom
            /// child.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("TypeRoom")]
            public OTA_ResRetrieveRS.TypeRoom TypeRoom { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("BedOptions")]
            [System.Xml.Serialization.XmlArrayItemAttribute("BedOption", typeof(OTA_ResRetrieveRS.BedOption))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.BedOption> List_BedOptions { get; set; }

            /// <summary>
            /// Exclusions nest three levels: GuestRoomExclusion, then ExcludedChildOccupancies,
            /// then ExcludedAgeGroups, each level through its own wrapper.
            /// </summary>
            [System.Xml.Serialization.XmlArrayAttribute("GuestRoomExclusions")]
            [System.Xml.Serialization.XmlArrayItemAttribute("GuestRoomExclusion", typeof(OTA_ResRetrieveRS.GuestRoomExclusion))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.GuestRoomExclusion> List_GuestRoomExclusions { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("VirtualRoom")]
            public OTA_ResRetrieveRS.VirtualRoom VirtualRoom { get; set; }

            /// <summary>
            /// A single Amenities element whose Amenity children are collected flat into its list.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("Amenities")]
            public OTA_ResRetrieveRS.Amenities Amenities { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("MultimediaDescriptions")]
            [System.Xml.Serialization.XmlArrayItemAttribute("MultimediaDescription", typeof(OTA_ResRetrieveRS.MultimediaDescription))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.MultimediaDescription> List_MultimediaDescriptions { get; set; }
        }

        /// <summary>
        /// Physical room data read into numeric types by the serializer, so any malformed number in
        /// these attributes stops the whole response from deserializing.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("TypeRoom")]
        public class TypeRoom
        {
            [System.Xml.Serialization.XmlAttributeAttribute("StandardNumBeds")]
            public int iStandardNumBeds { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("StandardOccupancy")]
            public int iStandardOccupancy { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("MaxRollaways")]
            public int iMaxRollaways { get; set; }

            /// <summary>
            /// Parsed as xs:decimal with invariant rules, independent of the current culture:
            /// "25.5" gives 25.5, while "25,5" makes Deserialize throw.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("Size")]
            public decimal dSize { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("NbrOfBedrooms")]
            public int iNbrOfBedrooms { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("RoomType")]
            public string sRoomType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("RoomTypeCode")]
            public string sRoomTypeCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("BedTypeCode")]
            public string sBedTypeCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("NonSmoking")]
            public bool bNonSmoking { get; set; }

            /// <summary>
            /// An absent Quantity and Quantity="0" both give 0.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("Quantity")]
            public int iQuantity { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("PromotionCode")]
            public string sPromotionCode { get; set; }
        }

        /// <summary>
        /// One adult occupancy and the child occupancies excluded with it.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("GuestRoomExclusion")]
        public class GuestRoomExclusion
        {
            /// <summary>
            /// Parsed as an int; absent gives 0.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("AdultOccupancy")]
            public int iAdultOccupancy { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("ExcludedChildOccupancies")]
            [System.Xml.Serialization.XmlArrayItemAttribute("ExcludedChildOccupancy", typeof(OTA_ResRetrieveRS.ExcludedChildOccupancy))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.ExcludedChildOccupancy> List_ExcludedChildOccupancies { get; set; }
        }

        /// <summary>
        /// Either all ages are excluded, via AllAges, or specific groups are listed in
        /// ExcludedAgeGroups.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("ExcludedChildOccupancy")]
        public class ExcludedChildOccupancy
        {
            /// <summary>
            /// Defaults to false when absent, so only an explicit "true" or "1" marks all ages.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("AllAges")]
            public bool bAllAges { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("ExcludedAgeGroups")]
            [System.Xml.Serialization.XmlArrayItemAttribute("ExcludedAgeGroup", typeof(OTA_ResRetrieveRS.ExcludedAgeGroup))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.ExcludedAgeGroup> List_ExcludedAgeGroups { get; set; }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("ExcludedAgeGroup")]
        public class ExcludedAgeGroup
        {
            [System.Xml.Serialization.XmlAttributeAttribute("AgeGroupQualifying")]
            public string sAgeGroupQualifying { get; set; }
        }

        /// <summary>
        /// A room defined by reference to another; BaseRoom carries only the referenced code as
        /// text.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("VirtualRoom")]
        public class VirtualRoom
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Type")]
            public string sType { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("BaseRoom")]
            public OTA_ResRetrieveRS.BaseRoom BaseRoom { get; set; }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("BaseRoom")]
        public class BaseRoom
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Code")]
            public string sCode { get; set; }
        }

        /// <summary>
        /// Container for amenity entries plus the shared id, delete and sortOrder bookkeeping
        /// attributes.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Amenities")]
        public class Amenities
        {
            [System.Xml.Serialization.XmlAttributeAttribute("id")]
            public long lId { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("delete")]
            public bool bDelete { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("sortOrder")]
            public int iSortOrder { get; set; }

            /// <summary>
            /// Flattened list: each Amenity child of Amenities becomes one entry, in document
            /// order.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("Amenity")]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.Amenity> List_Amenity { get; set; }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Amenity")]
        public class Amenity
        {
            [System.Xml.Serialization.XmlAttributeAttribute("RoomAmenityCode")]
            public string sRoomAmenityCode { get; set; }

            /// <summary>
            /// Parsed as an int; absent gives 0, the same as an explicit zero.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("Quantity")]
            public int iQuantity { get; set; }
        }

        /// <summary>
        /// Groups video, image and text items under three separate wrappers; reused by GuestRoom,
        /// Voucher, Descriptions and Service.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("MultimediaDescription")]
        public class MultimediaDescription
        {
            [System.Xml.Serialization.XmlAttributeAttribute("InfoCode")]
            public string sInfoCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("AdditionalDetailCode")]
            public string sAdditionalDetailCode { get; set; }

            /// <summary>
            /// Kept as a string rather than a bool, so any text passes and no xs:boolean parsing
            /// applies.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("SkipProcessing")]
            public string sSkipProcessing { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("VideoItems")]
            [System.Xml.Serialization.XmlArrayItemAttribute("VideoItem", typeof(OTA_ResRetrieveRS.VideoItem))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.VideoItem> List_VideoItems { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("ImageItems")]
            [System.Xml.Serialization.XmlArrayItemAttribute("ImageItem", typeof(OTA_ResRetrieveRS.ImageItem))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.ImageItem> List_ImageItems { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("TextItems")]
            [System.Xml.Serialization.XmlArrayItemAttribute("TextItem", typeof(OTA_ResRetrieveRS.TextItem))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.TextItem> List_TextItems { get; set; }
        }

        /// <summary>
        /// A video reference with the shared id, delete and sortOrder bookkeeping attributes plus a
        /// format and a description.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("VideoItem")]
        public class VideoItem
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Language")]
            public string sLanguage { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Caption")]
            public string sCaption { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Version")]
            public string sVersion { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Category")]
            public string sCategory { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("id")]
            public long lId { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("delete")]
            public bool bDelete { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("sortOrder")]
            public int iSortOrder { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("VideoFormat")]
            public OTA_ResRetrieveRS.VideoFormat VideoFormat { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Description")]
            public OTA_ResRetrieveRS.Description Description { get; set; }
        }

        /// <summary>
        /// File details of a video, with numeric attributes parsed as int.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("VideoFormat")]
        public class VideoFormat
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Title")]
            public string sTitle { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Width")]
            public int iWidth { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Height")]
            public int iHeight { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Length")]
            public int iLength { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Language")]
            public string sLanguage { get; set; }

            /// <summary>
            /// Format is an int here and on ImageFormat, so a textual format name makes Deserialize
            /// throw.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("Format")]
            public int iFormat { get; set; }

            /// <summary>
            /// An int, so the largest value that parses is 2147483647; a larger FileSize makes
            /// Deserialize throw rather than wrap.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("FileSize")]
            public int iFileSize { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("FileName")]
            public string sFileName { get; set; }

            /// <summary>
            /// The URL is a child element, not an attribute, and the property is named URL rather
            /// than following the s prefix used elsewhere.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("URL")]
            public string URL { get; set; }
        }

        /// <summary>
        /// An image reference with the same bookkeeping attributes as VideoItem.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("ImageItem")]
        public class ImageItem
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Category")]
            public string sCategory { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("id")]
            public long lId { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("delete")]
            public bool bDelete { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("sortOrder")]
            public int iSortOrder { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("ImageFormat")]
            public OTA_ResRetrieveRS.ImageFormat ImageFormat { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Description")]
            public OTA_ResRetrieveRS.Description Description { get; set; }
        }

        /// <summary>
        /// Image file details; unlike VideoFormat it has no Length, Language or FileName.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("ImageFormat")]
        public class ImageFormat
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Format")]
            public int iFormat { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("FileSize")]
            public int iFileSize { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Title")]
            public string sTitle { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Width")]
            public int iWidth { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Height")]
            public int iHeight { get; set; }

            /// <summary>
            /// Read from a URL child element into sUrl.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("URL")]
            public string sUrl { get; set; }
        }

        /// <summary>
        /// A text item whose URL is an attribute, unlike VideoFormat and ImageFormat where URL is a
        /// child element.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("TextItem")]
        public class TextItem
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Language")]
            public string sLanguage { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("URL")]
            public string sURL { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Title")]
            public string sTitle { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("id")]
            public long lId { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("delete")]
            public bool bDelete { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("sortOrder")]
            public int iSortOrder { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Description")]
            public OTA_ResRetrieveRS.Description Description { get; set; }
        }

        /// <summary>
        /// Room availability data. NumberOfUnits and Quantity are ints, while Allocation, Status
        /// and calculatedAvailability stay strings.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("RoomType")]
        public class RoomType
        {
            [System.Xml.Serialization.XmlAttributeAttribute("NumberOfUnits")]
            public int iNumberOfUnits { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("RoomType")]
            public string sRoomType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("RoomTypeCode")]
            public string sRoomTypeCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("BedTypeCode")]
            public string sBedTypeCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("NonSmoking")]
            public bool bNonSmoking { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Quantity")]
            public int iQuantity { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("PromotionCode")]
            public string sPromotionCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Allocation")]
            public string sAllocation { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Channel")]
            public string sChannel { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Status")]
            public string sStatus { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("LimitType")]
            public string sLimitType { get; set; }

            /// <summary>
            /// The attribute name starts with a lowercase c, and only that exact spelling is read.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("calculatedAvailability")]
            public string sCalculatedAvailability { get; set; }
        }

        /// <summary>
        /// Promotion data whose Discount stays a string and whose periods come from a TimeSpans
        /// wrapper.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Promotion")]
        public class Promotion
        {
            /// <summary>
            /// Read from an attribute named Id with a capital I, not the lowercase id used by most
            /// other types here, and parsed as a long.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("Id")]
            public long lId { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Code")]
            public string sCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Name")]
            public string sName { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Type")]
            public string sType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("CampaignCode")]
            public string sCampaignCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("CampaignName")]
            public string sCampaignName { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Discount")]
            public string sDiscount { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("TimeSpans")]
            [System.Xml.Serialization.XmlArrayItemAttribute("TimeSpan", typeof(OTA_ResRetrieveRS.TimeSpan))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.TimeSpan> List_TimeSpans { get; set; }
        }

        /// <summary>
        /// A period with Start and End parsed as DateTime. Both are value types, so an absent Start
        /// or End leaves DateTime.MinValue, which callers must treat as not given rather than as a
        /// real bound.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("TimeSpan")]
        public class TimeSpan
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Start")]
            public System.DateTime DateTime_Start { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("End")]
            public System.DateTime DateTime_End { get; set; }

            /// <summary>
            /// Duration, MaxDuration and Increment stay strings, so no duration format is checked
            /// on read.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("Duration")]
            public string sDuration { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("MaxDuration")]
            public string sMaxDuration { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Increment")]
            public string sIncrement { get; set; }
        }

        /// <summary>
        /// A rate plan with many code attributes, two parsed dates and nested policy, description,
        /// commission and meal children.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("RatePlan")]
        public class RatePlan
        {
            [System.Xml.Serialization.XmlAttributeAttribute("BookingCode")]
            public string sBookingCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("RatePlanCode")]
            public string sRatePlanCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("BookingPolicyCode")]
            public string sBookingPolicyCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("CancellationPolicyCode")]
            public string sCancellationPolicyCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("TaxPolicyCode")]
            public string sTaxPolicyCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ContractId")]
            public string sContractId { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ContractName")]
            public string sContractName { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("RateIndicator")]
            public string sRateIndicator { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("RatePlanType")]
            public string sRatePlanType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("RatePlanID")]
            public string sRatePlanId { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("RatePlanName")]
            public string sRatePlanName { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("MarketCode")]
            public string sMarketCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("AvailabilityStatus")]
            public string sAvailabilityStatus { get; set; }

            /// <summary>
            /// Read from ID_RequiredInd; false when absent.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("ID_RequiredInd")]
            public bool bIdRequiredInd { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("PriceViewableInd")]
            public bool bPriceViewableInd { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("QualificationType")]
            public string sQualificationType { get; set; }

            /// <summary>
            /// DateTime_EffectiveDate and DateTime_ExpireDate fall back to DateTime.MinValue when
            /// the attributes are missing.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("EffectiveDate")]
            public System.DateTime DateTime_EffectiveDate { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ExpireDate")]
            public System.DateTime DateTime_ExpireDate { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("PromotionCode")]
            public string sPromotionCode { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Guarantee")]
            public OTA_ResRetrieveRS.Guarantee Guarantee { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("CancelPenalties")]
            public OTA_ResRetrieveRS.CancelPenalties CancelPenalties { get; set; }

            /// <summary>
            /// Uses the shared Description type under the element name RatePlanDescription.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("RatePlanDescription")]
            public OTA_ResRetrieveRS.Description RatePlanDescription { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("RatePlanInclusions")]
            public OTA_ResRetrieveRS.RatePlanInclusions RatePlanInclusions { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Commission")]
            public OTA_ResRetrieveRS.Commission Commission { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("MealsIncluded")]
            public OTA_ResRetrieveRS.MealsIncluded MealsIncluded { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("RestrictionStatus")]
            public OTA_ResRetrieveRS.RestrictionStatus RestrictionStatus { get; set; }

            /// <summary>
            /// AdditionalDetail derives from Amount, so each item also accepts Amount, Total, Unit
            /// and CurrencyCode attributes.
            /// </summary>
            [System.Xml.Serialization.XmlArrayAttribute("AdditionalDetails")]
            [System.Xml.Serialization.XmlArrayItemAttribute("AdditionalDetail", typeof(OTA_ResRetrieveRS.AdditionalDetail))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.AdditionalDetail> List_AdditionalDetails { get; set; }
        }

        /// <summary>
        /// A guarantee with accepted forms, comments and a payment card; read on RoomStay, RatePlan
        /// and ResGlobalInfo.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Guarantee")]
        public class Guarantee
        {
            [System.Xml.Serialization.XmlAttributeAttribute("GuaranteeCode")]
            public string sGuaranteeCode { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("GuaranteesAccepted")]
            [System.Xml.Serialization.XmlArrayItemAttribute("GuaranteeAccepted", typeof(OTA_ResRetrieveRS.GuaranteeAccepted))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.GuaranteeAccepted> List_GuaranteesAccepted { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("Comments")]
            [System.Xml.Serialization.XmlArrayItemAttribute("Comment", typeof(OTA_ResRetrieveRS.Comment))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.Comment> List_Comments { get; set; }

            /// <summary>
            /// A PaymentCard can sit directly on the Guarantee and also inside each
            /// GuaranteeAccepted item, so the same card data may appear at two levels.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("PaymentCard")]
            public OTA_ResRetrieveRS.PaymentCard PaymentCard { get; set; }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("GuaranteeAccepted")]
        public class GuaranteeAccepted
        {
            [System.Xml.Serialization.XmlAttributeAttribute("GuaranteeID")]
            public string sGuaranteeId { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("GuaranteeSeriesCodeID")]
            public string sGuaranteeSeriesCodeId { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("PaymentTransactionTypeCode")]
            public string sPaymentTransactionTypeCode { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("PaymentCard")]
            public OTA_ResRetrieveRS.PaymentCard PaymentCard { get; set; }
        }

        /// <summary>
        /// Card data. Every attribute stays a string, so expiry and numbers keep their written form
        /// and no format is checked.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("PaymentCard")]
        public class PaymentCard
        {
            [System.Xml.Serialization.XmlAttributeAttribute("CardCode")]
            public string sCardCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("CardNumber")]
            public string sCardNumber { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("SeriesCode")]
            public string sSeriesCode { get; set; }

            /// <summary>
            /// Read from the MaskedCardNumber attribute; the property name is spelled
            /// sMasketCardNumber, and it is separate from sCardNumber, which reads CardNumber.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("MaskedCardNumber")]
            public string sMasketCardNumber { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ExpireDate")]
            public string sExpireDate { get; set; }

            /// <summary>
            /// An element, not an attribute.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("CardHolderName")]
            public string sCardHolderName { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Address")]
            public OTA_ResRetrieveRS.Address Address { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("VCCDetails")]
            public OTA_ResRetrieveRS.VCCDetails VCCDetails { get; set; }

            /// <summary>
            /// A child element kept as a string, not parsed as a bool, so any text is stored
            /// unchanged.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("HideDetails")]
            public string HideDetails { get; set; }
        }

        /// <summary>
        /// A postal address used by PaymentCard, BasicPropertyInfo and Customer. Lines, city,
        /// postal code and county are child elements; dates and type are attributes.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Address")]
        public class Address
        {
            /// <summary>
            /// An absent EffectiveDate or ExpireDate leaves DateTime.MinValue.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("EffectiveDate")]
            public System.DateTime DateTime_EffectiveDate { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ExpireDate")]
            public System.DateTime DateTime_ExpireDate { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Type")]
            public string sType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ShareMarketInd")]
            public string sShareMarketInd { get; set; }

            /// <summary>
            /// One AddressLine element maps to one string.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("AddressLine")]
            public string sAddressLine { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("CityName")]
            public string sCityName { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("PostalCode")]
            public string sPostalCode { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("County")]
            public string sCounty { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("StateProv")]
            public OTA_ResRetrieveRS.StateProv StateProv { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("CountryName")]
            public OTA_ResRetrieveRS.CountryName CountryName { get; set; }

            /// <summary>
            /// CompanyName carries its own attributes plus text content.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("CompanyName")]
            public OTA_ResRetrieveRS.CompanyName CompanyName { get; set; }
        }

        /// <summary>
        /// A company name whose element text goes to sText, alongside code and type attributes.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("CompanyName")]
        public class CompanyName
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Code")]
            public string sCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("CodeContext")]
            public string sCodeContext { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Geonameid")]
            public string sGeonameid { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Type")]
            public string sType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ShareMarketInd")]
            public string sShareMarketInd { get; set; }

            /// <summary>
            /// XmlText captures the element's text, so the name itself lands here while Code and
            /// the other attributes fill their own properties.
            /// </summary>
            [System.Xml.Serialization.XmlTextAttribute()]
            public string sText { get; set; }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("StateProv")]
        public class StateProv
        {
            [System.Xml.Serialization.XmlAttributeAttribute("StateCode")]
            public string sStateCode { get; set; }
        }

        /// <summary>
        /// Only the Code attribute is read from CountryName.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("CountryName")]
        public class CountryName
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Code")]
            public string sCode { get; set; }
        }

        /// <summary>
        /// Virtual card details as child elements; both values stay strings, including the
        /// activation date.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("VCCDetails")]
        public class VCCDetails
        {
            [System.Xml.Serialization.XmlElementAttribute("AmountAllocated")]
            public string sAmountAllocated { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("ActivationDate")]
            public string sActivationDate { get; set; }
        }

        /// <summary>
        /// A group of penalties sharing one OnlineCancellationByGuest attribute, which stays a
        /// string, not a bool.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("CancelPenalties")]
        public class CancelPenalties
        {
            [System.Xml.Serialization.XmlAttributeAttribute("OnlineCancellationByGuest")]
            public string sOnlineCancellationByGuest { get; set; }

            /// <summary>
            /// Flattened list: every CancelPenalty child of CancelPenalties becomes one entry, with
            /// no inner wrapper.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("CancelPenalty")]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.CancelPenalty> List_CancelPenalty { get; set; }
        }

        /// <summary>
        /// One cancellation rule combining a deadline, an amount or percentage, a description and
        /// periods.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("CancelPenalty")]
        public class CancelPenalty
        {
            [System.Xml.Serialization.XmlAttributeAttribute("PolicyCode")]
            public string sPolicyCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("TextOnly")]
            public bool bTextOnly { get; set; }

            /// <summary>
            /// Parsed as an int; absent gives 0.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("Priority")]
            public int iPriority { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("id")]
            public long lId { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("delete")]
            public bool bDelete { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("sortOrder")]
            public int iSortOrder { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Deadline")]
            public OTA_ResRetrieveRS.Deadline Deadline { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("AmountPercent")]
            public OTA_ResRetrieveRS.AmountPercent AmountPercent { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("PenaltyDescription")]
            public OTA_ResRetrieveRS.Description PenaltyDescription { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("TimeSpans")]
            [System.Xml.Serialization.XmlArrayItemAttribute("TimeSpan", typeof(OTA_ResRetrieveRS.TimeSpan))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.TimeSpan> List_TimeSpans { get; set; }
        }

        /// <summary>
        /// A deadline whose absolute time and offset parts all stay strings, so the serializer
        /// never parses them.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Deadline")]
        public class Deadline
        {
            [System.Xml.Serialization.XmlAttributeAttribute("AbsoluteDeadline")]
            public string sAbsoluteDeadline { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("OffsetTimeUnit")]
            public string sOffsetTimeUnit { get; set; }

            /// <summary>
            /// Read from OffsetUnitMultiplier; the property keeps the spelling
            /// sOffsetUnitMulitplier.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("OffsetUnitMultiplier")]
            public string sOffsetUnitMulitplier { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("OffsetDropTime")]
            public string sOffsetDropTime { get; set; }
        }

        /// <summary>
        /// Extends Amount, so an AmountPercent element accepts Amount, Total, Unit and CurrencyCode
        /// attributes as well as the three declared here.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("AmountPercent")]
        public class AmountPercent : OTA_ResRetrieveRS.Amount
        {
            [System.Xml.Serialization.XmlAttributeAttribute("NmbrOfNights")]
            public string sNmbrOfNights { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("BasisType")]
            public string sBasisType { get; set; }

            /// <summary>
            /// A string, so "50" and "50.0" are both kept as written; turning it into a fraction is
            /// up to the caller.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("Percent")]
            public string sPercent { get; set; }
        }

        /// <summary>
        /// Whether the rate plan includes tax and service fees, plus a description.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("RatePlanInclusions")]
        public class RatePlanInclusions
        {
            /// <summary>
            /// Both inclusion flags default to false when absent, so a missing flag reads as not
            /// inclusive.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("TaxInclusive")]
            public bool bTaxInclusive { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ServiceFeeInclusive")]
            public bool bServiceFeeInclusive { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("RatePlanInclusionDescription")]
            public OTA_ResRetrieveRS.Description RatePlanInclusionDescription { get; set; }
        }

        /// <summary>
        /// Commission terms. Percent and CapAmount stay strings, and the amount children reuse
        /// Amount or its CommissionableAmount subclass.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Commission")]
        public class Commission
        {
            [System.Xml.Serialization.XmlAttributeAttribute("StatusType")]
            public string sStatusType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Percent")]
            public string sPercent { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ReasonCode")]
            public string sReasonCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("BillToID")]
            public string sBillToID { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Frequency")]
            public string sFrequency { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("MaxCommissionUnitApplies")]
            public string sMaxCommissionUnitApplies { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("CapAmount")]
            public string sCapAmount { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }

            /// <summary>
            /// Read from an element named UniqueID; ProfileInfo reads the same type from an element
            /// named UniqueId, and since XML names are case-sensitive these are two different
            /// names.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("UniqueID")]
            public OTA_ResRetrieveRS.UniqueId UniqueID { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("CommissionableAmount")]
            public OTA_ResRetrieveRS.CommissionableAmount CommissionableAmount { get; set; }

            /// <summary>
            /// The property is called Amount but is filled from a PrepaidAmount element, so an
            /// Amount child of Commission is not read into it.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("PrepaidAmount")]
            public OTA_ResRetrieveRS.Amount Amount { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("FlatCommission")]
            public OTA_ResRetrieveRS.Amount FlatCommission { get; set; }

            /// <summary>
            /// FlatCommission and CommissionPayableAmount reuse the plain Amount type, reading only
            /// its four attributes.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("CommissionPayableAmount")]
            public OTA_ResRetrieveRS.Amount CommissionPayableAmount { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Comment")]
            public OTA_ResRetrieveRS.Comment Comment { get; set; }
        }

        /// <summary>
        /// A reference by URL, Type and ID, all kept as strings.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("UniqueID")]
        public class UniqueId
        {
            [System.Xml.Serialization.XmlAttributeAttribute("URL")]
            public string sUrl { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Type")]
            public string sType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ID")]
            public string sId { get; set; }
        }

        /// <summary>
        /// Adds a TaxInclusiveIndicator flag to the four Amount attributes; the flag is false when
        /// absent.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("CommissionableAmount")]
        public class CommissionableAmount : OTA_ResRetrieveRS.Amount
        {
            [System.Xml.Serialization.XmlAttributeAttribute("TaxInclusiveIndicator")]
            public bool bTaxInclusiveIndicator { get; set; }
        }

        /// <summary>
        /// Base of several money types, with no SerializableAttribute or XmlRoot of its own. Its
        /// four attributes are inherited by AmountPercent, CommissionableAmount, AdditionalDetail,
        /// Base, Discount and, through Base, Total.
        /// </summary>
        public class Amount
        {
            /// <summary>
            /// Kept as text, so "99.90" stays "99.90"; callers parse it, preferably with the
            /// invariant culture.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("Amount")]
            public string sAmount { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Total")]
            public string sTotal { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Unit")]
            public string sUnit { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }
        }

        /// <summary>
        /// MealPlanCodes is one string; nothing here splits it into separate codes.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("MealsIncluded")]
        public class MealsIncluded
        {
            [System.Xml.Serialization.XmlAttributeAttribute("MealPlanCodes")]
            public string sMealPlanCodes { get; set; }
        }

        /// <summary>
        /// A restriction and its status, plus a sell-through flag that is false when absent.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("RestrictionStatus")]
        public class RestrictionStatus
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Restriction")]
            public string sRestriction { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Status")]
            public string sStatus { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("SellThroughOpenIndicator")]
            public bool bSellThroughOpenIndicator { get; set; }
        }

        /// <summary>
        /// Extends Amount with a Type, a Code and a DetailDescription child.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("AdditionalDetail")]
        public class AdditionalDetail : OTA_ResRetrieveRS.Amount
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Type")]
            public string sType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Code")]
            public string sCode { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("DetailDescription")]
            public OTA_ResRetrieveRS.Description DetailDescription { get; set; }
        }

        /// <summary>
        /// Rates for a room type within a rate plan, read from a Rates wrapper, plus a description
        /// and an optional offer override.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("RoomRate")]
        public class RoomRate
        {
            [System.Xml.Serialization.XmlAttributeAttribute("RoomTypeCode")]
            public string sRoomTypeCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("PromotionRatePlanCode")]
            public string sPromotionRatePlanCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("HotelReference")]
            public string sHotelReference { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ReservationReference")]
            public string sReservationReference { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("RatePlanType")]
            public string sRatePlanType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("RatePlanCode")]
            public string sRatePlanCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("RatePlanCategory")]
            public string sRatePlanCategory { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("PromotionCode")]
            public string sPromotionCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("PackageConditionCode")]
            public string sPackageConditionCode { get; set; }

            /// <summary>
            /// Each Rate item covers its own effective and expiry dates, so a stay priced per night
            /// can yield one item per night or per span.
            /// </summary>
            [System.Xml.Serialization.XmlArrayAttribute("Rates")]
            [System.Xml.Serialization.XmlArrayItemAttribute("Rate", typeof(OTA_ResRetrieveRS.Rate))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.Rate> List_Rates { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("RoomRateDescription")]
            public OTA_ResRetrieveRS.Description RoomRateDescription { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("OfferOverride")]
            public OTA_ResRetrieveRS.OfferOverride OfferOverride { get; set; }
        }

        /// <summary>
        /// A single rate span with a base amount, an optional discount and an age code.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Rate")]
        public class Rate
        {
            /// <summary>
            /// Parsed as an int; absent gives 0.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("NumberOfUnits")]
            public int iNumberOfUnits { get; set; }

            /// <summary>
            /// An absent date leaves DateTime.MinValue here too.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("EffectiveDate")]
            public System.DateTime DateTime_EffectiveDate { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ExpireDate")]
            public System.DateTime DateTime_ExpireDate { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("AgeQualifyingCode")]
            public string sAgeQualifyingCode { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Base")]
            public OTA_ResRetrieveRS.Base Base { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Discount")]
            public OTA_ResRetrieveRS.Discount Discount { get; set; }
        }

        /// <summary>
        /// The base price element, extending Amount with before-tax, after-tax and other price
        /// attributes.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Base")]
        public class Base : OTA_ResRetrieveRS.Amount
        {
            /// <summary>
            /// Before-tax and after-tax amounts are separate strings; no code here checks that they
            /// agree with sExclusiveTaxAmount.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("AmountBeforeTax")]
            public string sAmountBeforeTax { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Amount")]
            public string sAmount { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("BaseAmount")]
            public string sBaseAmount { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("AmountAfterTax")]
            public string sAmountAfterTax { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ExclusiveTaxAmount")]
            public string sExclusiveTaxAmount { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("GuestAmount")]
            public string sGuestAmount { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Commission")]
            public string sCommission { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }
        }

        /// <summary>
        /// Extends Amount with discount-specific attributes, all strings apart from the
        /// TaxInclusive flag.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Discount")]
        public class Discount : OTA_ResRetrieveRS.Amount
        {
            [System.Xml.Serialization.XmlAttributeAttribute("AppliesTo")]
            public string sAppliesTo { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ItemRPH")]
            public string sItemRPH { get; set; }

            /// <summary>
            /// xs:boolean; absent gives false.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("TaxInclusive")]
            public bool bTaxInclusive { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Percent")]
            public string sPercent { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("DiscountCode")]
            public string sDiscountCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("RestrictedDisplayIndicator")]
            public string sRestrictedDisplayIndicator { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("IndicatedDiscountPercent")]
            public string sIndicatedDiscountPercent { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("AmountBeforeTax")]
            public string sAmountBeforeTax { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("BaseAmount")]
            public string sBaseAmount { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("AmountAfterTax")]
            public string sAmountAfterTax { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ExclusiveTaxAmount")]
            public string sExclusiveTaxAmount { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("GuestAmount")]
            public string sGuestAmount { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Commission")]
            public string sCommission { get; set; }
        }

        /// <summary>
        /// An override of an offer's rate plan; all five attributes stay strings.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("OfferOverride")]
        public class OfferOverride
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Code")]
            public string sCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Type")]
            public string sType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Name")]
            public string sName { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("OverriddenRatePlanCode")]
            public string sOverriddenRatePlanCode { get; set; }

            /// <summary>
            /// Kept as text, so a caller applying "-10" to a price must parse it first.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("PriceAdjustmentPercentage")]
            public string sPriceAdjustmentPercentage { get; set; }
        }

        /// <summary>
        /// Age code, age and count for one group of guests, all strings.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("GuestCount")]
        public class GuestCount
        {
            [System.Xml.Serialization.XmlAttributeAttribute("AgeQualifyingCode")]
            public string sAgeQualifyingCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Age")]
            public string sAge { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Count")]
            public string sCount { get; set; }
        }

        /// <summary>
        /// Wraps exactly one GuaranteePayment element.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("DepositPayment")]
        public class DepositPayment
        {
            [System.Xml.Serialization.XmlElementAttribute("GuaranteePayment")]
            public OTA_ResRetrieveRS.GuaranteePayment GuaranteePayment { get; set; }
        }

        /// <summary>
        /// A deposit or guarantee payment rule with amounts, a deadline, an on-hold setting, a
        /// description and periods.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("GuaranteePayment")]
        public class GuaranteePayment
        {
            [System.Xml.Serialization.XmlAttributeAttribute("PaymentCode")]
            public string sPaymentCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Type")]
            public string sType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("GuaranteeCode")]
            public string sGuaranteeCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Contract")]
            public string sContract { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ContractSource")]
            public string sContractSource { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("TextOnly")]
            public bool bTextOnly { get; set; }

            /// <summary>
            /// This and the next three int attributes default to 0 when absent, so a missing
            /// installment count reads as zero installments.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("MaxNumberOfInstallments")]
            public int iMaxNumberOfInstallments { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ChosenNumberOfInstallments")]
            public int iChosenNumberOfInstallments { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Priority")]
            public int iPriority { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("id")]
            public long lId { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("delete")]
            public bool bDelete { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("sortOrder")]
            public int iSortOrder { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("AmountPercent")]
            public OTA_ResRetrieveRS.AmountPercent AmountPercent { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Deadline")]
            public OTA_ResRetrieveRS.Deadline Deadline { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("OnHold")]
            public OTA_ResRetrieveRS.OnHold OnHold { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Description")]
            public OTA_ResRetrieveRS.Description Description { get; set; }

            /// <summary>
            /// The property name is singular, List_TimeSpan, while other types use List_TimeSpans;
            /// the XML wrapper is TimeSpans in both cases.
            /// </summary>
            [System.Xml.Serialization.XmlArrayAttribute("TimeSpans")]
            [System.Xml.Serialization.XmlArrayItemAttribute("TimeSpan", typeof(OTA_ResRetrieveRS.TimeSpan))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.TimeSpan> List_TimeSpan { get; set; }
        }

        /// <summary>
        /// On-hold settings. Numeric settings are ints, promotion values stay strings, and one flag
        /// per weekday says on which days it applies.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("OnHold")]
        public class OnHold
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Duration")]
            public int iDuration { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("MinimumLeadTime")]
            public int iMinimumLeadTime { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("AvailabilityThreshold")]
            public int iAvailabilityThreshold { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ReminderMailOffset")]
            public int iReminderMailOffset { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("PromotionAmount")]
            public string sPromotionAmount { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("PromotionPercent")]
            public string sPromotionPercent { get; set; }

            /// <summary>
            /// Each weekday flag is false when absent, so an OnHold with none of these attributes
            /// reads as applying on no day. The Wednesday and Thursday attributes are spelled Weds
            /// and Thur.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("Mon")]
            public bool bMon { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Tue")]
            public bool bTue { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Weds")]
            public bool bWeds { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Thur")]
            public bool bThur { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Fri")]
            public bool bFri { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Sat")]
            public bool bSat { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Sun")]
            public bool bSun { get; set; }

            /// <summary>
            /// StayDates extends TimeSpan, so it takes Start, End and the duration attributes plus
            /// periodType.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("StayDates")]
            public OTA_ResRetrieveRS.StayDates StayDates { get; set; }
        }

        /// <summary>
        /// Adds a lowercase periodType attribute to the inherited TimeSpan attributes.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("StayDates")]
        public class StayDates : OTA_ResRetrieveRS.TimeSpan
        {
            [System.Xml.Serialization.XmlAttributeAttribute("periodType")]
            public string sPeriodType { get; set; }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("TaxPolicy")]
        public class TaxPolicy
        {
            [System.Xml.Serialization.XmlAttributeAttribute("PolicyCode")]
            public string sPolicyCode { get; set; }
        }

        /// <summary>
        /// Extends Base, so a Total element accepts every attribute of Base and Amount plus
        /// RefundAmount.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Total")]
        public class Total : OTA_ResRetrieveRS.Base
        {
            [System.Xml.Serialization.XmlAttributeAttribute("RefundAmount")]
            public string sRefundAmount { get; set; }
        }

        /// <summary>
        /// A voucher with code, discount, flags, an amount, descriptions and periods.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Voucher")]
        public class Voucher
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Code")]
            public string sCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Discount")]
            public string sDiscount { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("TaxDiscountIncluded")]
            public string sTaxDiscountIncluded { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("RedemptionFee")]
            public string sRedemptionFee { get; set; }

            /// <summary>
            /// The three flags default to false when absent.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("Coupon")]
            public bool bCoupon { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Paid")]
            public bool bPaid { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("HidePrice")]
            public bool bHidePrice { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("VoucherAmount")]
            public OTA_ResRetrieveRS.VoucherAmount VoucherAmount { get; set; }

            /// <summary>
            /// The wrapper is VoucherDescriptions, but its items are read from
            /// MultimediaDescription elements.
            /// </summary>
            [System.Xml.Serialization.XmlArrayAttribute("VoucherDescriptions")]
            [System.Xml.Serialization.XmlArrayItemAttribute("MultimediaDescription", typeof(OTA_ResRetrieveRS.MultimediaDescription))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.MultimediaDescription> List_VoucherDescriptions { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("TimeSpans")]
            [System.Xml.Serialization.XmlArrayItemAttribute("TimeSpan", typeof(OTA_ResRetrieveRS.TimeSpan))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.TimeSpan> List_TimeSpans { get; set; }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("VoucherAmount")]
        public class VoucherAmount
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Mode")]
            public string sMode { get; set; }

            /// <summary>
            /// Parsed as a float with invariant rules; "19.99" is stored as the nearest float,
            /// about 19.9899997, so exact money arithmetic needs conversion to decimal first.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("Value")]
            public float fValue { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Type")]
            public string sType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("PriceBase")]
            public string sPriceBase { get; set; }
        }

        /// <summary>
        /// An allocation code with a start and end; both dates are DateTime and default to
        /// DateTime.MinValue when absent.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Allocation")]
        public class Allocation
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Start")]
            public System.DateTime DateTime_Start { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("End")]
            public System.DateTime DateTime_End { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Code")]
            public string sCode { get; set; }
        }

        /// <summary>
        /// Property information reused under RoomStay. Most fields are attributes; position,
        /// address, contacts, award, descriptions and the HotelName element are children.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("BasicPropertyInfo")]
        public class BasicPropertyInfo
        {
            [System.Xml.Serialization.XmlAttributeAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("TimeZone")]
            public string sTimeZone { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("PrimaryLangID")]
            public string sPrimaryLangID { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("BrandCode")]
            public string sBrandCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("HotelCode")]
            public string sHotelCode { get; set; }

            /// <summary>
            /// The HotelName attribute; the HotelName child element is read separately into the
            /// HotelName property, because XML attributes and elements have separate names.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("HotelName")]
            public string sHotelName { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ChainName")]
            public string sChainName { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Position")]
            public OTA_ResRetrieveRS.Position Position { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Address")]
            public OTA_ResRetrieveRS.Address Address { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Email")]
            public OTA_ResRetrieveRS.Email Email { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("URL")]
            public OTA_ResRetrieveRS.URL URL { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("ContactNumbers")]
            [System.Xml.Serialization.XmlArrayItemAttribute("ContactNumber", typeof(OTA_ResRetrieveRS.ContactNumber))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.ContactNumber> List_ContactNumbers { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Award")]
            public OTA_ResRetrieveRS.Award Award { get; set; }

            /// <summary>
            /// Flattened list: each Descriptions child becomes one entry, and each entry holds its
            /// own MultimediaDescriptions wrapper.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("Descriptions")]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.Descriptions> List_Descriptions { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("HotelName")]
            public OTA_ResRetrieveRS.HotelName HotelName { get; set; }
        }

        /// <summary>
        /// Coordinates kept as strings, so no numeric range is checked.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Position")]
        public class Position
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Latitude")]
            public string sLatitude { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Longitude")]
            public string sLongitude { get; set; }
        }

        /// <summary>
        /// An email with type attributes; the address itself is the element text, stored in sText.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Email")]
        public class Email
        {
            [System.Xml.Serialization.XmlAttributeAttribute("EmailType")]
            public string sEmailType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("RPH")]
            public string sRPH { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ShareMarketInd")]
            public string sShareMarketInd { get; set; }

            /// <summary>
            /// XmlText puts the element's character content here.
            /// </summary>
            [System.Xml.Serialization.XmlTextAttribute()]
            public string sText { get; set; }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("URL")]
        public class URL
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Type")]
            public string sType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ShareMarketInd")]
            public string sShareMarketInd { get; set; }
        }

        /// <summary>
        /// A phone number in parts; every part stays a string, so leading zeros and plus signs are
        /// kept.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("ContactNumber")]
        public class ContactNumber
        {
            [System.Xml.Serialization.XmlAttributeAttribute("PhoneTechType")]
            public string sPhoneTechType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("CountryAccessCode")]
            public string sCountryAccessCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("AreaCityCode")]
            public string sAreaCityCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("PhoneNumber")]
            public string sPhoneNumber { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Extension")]
            public string sExtension { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ShareMarketInd")]
            public string sShareMarketInd { get; set; }
        }

        /// <summary>
        /// An award entry with the shared id, delete and sortOrder bookkeeping attributes.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Award")]
        public class Award
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Provider")]
            public string sProvider { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Rating")]
            public string sRating { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("id")]
            public long lId { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("delete")]
            public bool bDelete { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("sortOrder")]
            public int iSortOrder { get; set; }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Descriptions")]
        public class Descriptions
        {
            [System.Xml.Serialization.XmlArrayAttribute("MultimediaDescriptions")]
            [System.Xml.Serialization.XmlArrayItemAttribute("MultimediaDescription", typeof(OTA_ResRetrieveRS.MultimediaDescription))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.MultimediaDescription> List_MultimediaDescriptions { get; set; }
        }

        /// <summary>
        /// Short name and language of the hotel, read from the HotelName child element.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("HotelName")]
        public class HotelName
        {
            [System.Xml.Serialization.XmlAttributeAttribute("HotelShortName")]
            public string sHotelShortName { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Language")]
            public string sLanguage { get; set; }
        }

        /// <summary>
        /// A guest on the reservation, with profiles and comments.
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
            /// false when absent, so a guest list in which no ResGuest sets PrimaryIndicator has no
            /// primary guest in this model.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("PrimaryIndicator")]
            public bool bPrimaryIndicator { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("PersonType")]
            public string sPersonType { get; set; }

            /// <summary>
            /// Profiles is the wrapper, but its items are ProfileInfo elements, each holding a
            /// Profile and a UniqueId.
            /// </summary>
            [System.Xml.Serialization.XmlArrayAttribute("Profiles")]
            [System.Xml.Serialization.XmlArrayItemAttribute("ProfileInfo", typeof(OTA_ResRetrieveRS.ProfileInfo))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.ProfileInfo> List_Profiles { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("Comments")]
            [System.Xml.Serialization.XmlArrayItemAttribute("Comment", typeof(OTA_ResRetrieveRS.Comment))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.Comment> List_Comments { get; set; }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("ProfileInfo")]
        public class ProfileInfo
        {
            [System.Xml.Serialization.XmlElementAttribute("Profile")]
            public OTA_ResRetrieveRS.Profile Profile { get; set; }

            /// <summary>
            /// Read from an element named UniqueId, the mixed-case spelling; Commission uses
            /// UniqueID for the same type.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("UniqueId")]
            public OTA_ResRetrieveRS.UniqueId UniqueId { get; set; }
        }

        /// <summary>
        /// A profile with either a Customer or a CompanyInfo, and its own TPA_Extensions.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Profile")]
        public class Profile
        {
            [System.Xml.Serialization.XmlAttributeAttribute("RPH")]
            public string sRPH { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ShareAllSynchInd")]
            public string sShareAllSynchInd { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ShareAllMarketInd")]
            public string sShareAllMarketInd { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ProfileType")]
            public string sProfileType { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Customer")]
            public OTA_ResRetrieveRS.Customer Customer { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("CompanyInfo")]
            public OTA_ResRetrieveRS.CompanyInfo CompanyInfo { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("TPA_Extensions")]
            public OTA_ResRetrieveRS.TPA_Extensions TPA_Extensions { get; set; }
        }

        /// <summary>
        /// The person behind a profile.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Customer")]
        public class Customer
        {
            /// <summary>
            /// An absent BirthDate leaves DateTime.MinValue, which callers must treat as unknown
            /// rather than as a real birth date.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("BirthDate")]
            public System.DateTime DateTime_BirthDate { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Gender")]
            public string sGender { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Language")]
            public string sLanguage { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("PersonName")]
            public OTA_ResRetrieveRS.PersonName PersonName { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Telephone")]
            public OTA_ResRetrieveRS.Telephone Telephone { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Email")]
            public OTA_ResRetrieveRS.Email Email { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Address")]
            public OTA_ResRetrieveRS.Address Address { get; set; }
        }

        /// <summary>
        /// Name parts as child elements; only one of each is read.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("PersonName")]
        public class PersonName
        {
            [System.Xml.Serialization.XmlAttributeAttribute("NameType")]
            public string sNameType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ShareMarketInd")]
            public string sShareMarketInd { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("GivenName")]
            public string sGivenName { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("MiddleName")]
            public string sMiddleName { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Surname")]
            public string sSurname { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("NameTitle")]
            public string sNameTitle { get; set; }
        }

        /// <summary>
        /// A telephone with effective and expiry dates parsed as DateTime and number parts kept as
        /// strings.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Telephone")]
        public class Telephone
        {
            [System.Xml.Serialization.XmlAttributeAttribute("EffectiveDate")]
            public System.DateTime DateTime_EffectiveDate { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ExpireDate")]
            public System.DateTime DateTime_ExpireDate { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ShareMarketInd")]
            public string sShareMarketInd { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("PhoneTechType")]
            public string sPhoneTechType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("CountryAccessCode")]
            public string sCountryAccessCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("AreaCityCode")]
            public string sAreaCityCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("PhoneNumber")]
            public string sPhoneNumber { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Extension")]
            public string sExtension { get; set; }
        }

        /// <summary>
        /// Company profile data with name, address, phone and URL.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("CompanyInfo")]
        public class CompanyInfo
        {
            [System.Xml.Serialization.XmlElementAttribute("CompanyName")]
            public OTA_ResRetrieveRS.CompanyName CompanyName { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("AddressInfo")]
            public OTA_ResRetrieveRS.AddressInfo AddressInfo { get; set; }

            /// <summary>
            /// Filled from an element named TelephoneInfo, not Telephone, though its type is the
            /// same Telephone class used by Customer.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("TelephoneInfo")]
            public OTA_ResRetrieveRS.Telephone Telephone { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("URL")]
            public OTA_ResRetrieveRS.URL URL { get; set; }
        }

        /// <summary>
        /// Address shape for company profiles; similar to Address but without dates or CompanyName,
        /// and with a Geonameid attribute.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("AddressInfo")]
        public class AddressInfo
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Geonameid")]
            public string sGeonameid { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Type")]
            public string sType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ShareMarketInd")]
            public string sShareMarketInd { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("AddressLine")]
            public string sAddressLine { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("CityName")]
            public string sCityName { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("PostalCode")]
            public string sPostalCode { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("County")]
            public string sCounty { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("StateProv")]
            public OTA_ResRetrieveRS.StateProv StateProv { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("CountryName")]
            public OTA_ResRetrieveRS.CountryName CountryName { get; set; }
        }

        /// <summary>
        /// Extension data reused by HotelReservation and Profile: services, custom questions,
        /// erratas, an itinerary reference, rewards and a voucher.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("TPA_Extensions")]
        public class TPA_Extensions
        {
            /// <summary>
            /// Each wrapper list here stays null when its wrapper element is missing.
            /// </summary>
            [System.Xml.Serialization.XmlArrayAttribute("Services")]
            [System.Xml.Serialization.XmlArrayItemAttribute("Service", typeof(OTA_ResRetrieveRS.Service))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.Service> List_Services { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("CustomQuestions")]
            [System.Xml.Serialization.XmlArrayItemAttribute("CustomQuestion", typeof(OTA_ResRetrieveRS.CustomQuestion))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.CustomQuestion> List_CustomQuestions { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("Erratas")]
            [System.Xml.Serialization.XmlArrayItemAttribute("Errata", typeof(OTA_ResRetrieveRS.Errata))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.Errata> List_Erratas { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("ItineraryReference")]
            public OTA_ResRetrieveRS.ItineraryReference ItineraryReference { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("Rewards")]
            [System.Xml.Serialization.XmlArrayItemAttribute("Reward", typeof(OTA_ResRetrieveRS.Reward))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.Reward> List_Rewards { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Voucher")]
            public OTA_ResRetrieveRS.Voucher Voucher { get; set; }
        }

        /// <summary>
        /// An extra service with codes, descriptions, constraints and rates.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Service")]
        public class Service
        {
            [System.Xml.Serialization.XmlAttributeAttribute("ServiceCode")]
            public string sServiceCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("PrepaymentType")]
            public string sPrepaymentType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("CancellationRefundType")]
            public string sCancellationRefundType { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("MultimediaDescriptions")]
            [System.Xml.Serialization.XmlArrayItemAttribute("MultimediaDescription", typeof(OTA_ResRetrieveRS.MultimediaDescription))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.MultimediaDescription> List_MultimediaDescriptions { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("ServiceConstraints")]
            public OTA_ResRetrieveRS.ServiceConstraints ServiceConstraints { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("ServiceRates")]
            public OTA_ResRetrieveRS.ServiceRates ServiceRates { get; set; }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Service")]
        public class ServiceConstraints
        {
            /// <summary>
            /// One Availability element whose only attribute is UponRequest.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("Availability")]
            public OTA_ResRetrieveRS.Availability Availability { get; set; }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Availability")]
        public class Availability
        {
            /// <summary>
            /// false when absent, so a service reads as not on request unless the attribute says
            /// otherwise.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("UponRequest")]
            public bool bUponRequest { get; set; }
        }

        /// <summary>
        /// Service pricing with unit count and price base as strings, and rate entries collected
        /// flat.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("ServiceRates")]
        public class ServiceRates
        {
            [System.Xml.Serialization.XmlAttributeAttribute("NumberOfUnits")]
            public string sNumberOfUnits { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("PriceBase")]
            public string sPriceBase { get; set; }

            /// <summary>
            /// Flattened: each ServiceRate child of ServiceRates becomes one entry.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("ServiceRate")]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.ServiceRate> List_ServiceRate { get; set; }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("ServiceRate")]
        public class ServiceRate
        {
            [System.Xml.Serialization.XmlArrayAttribute("BaseByGuestAmts")]
            [System.Xml.Serialization.XmlArrayItemAttribute("BaseByGuestAmt", typeof(OTA_ResRetrieveRS.BaseByGuestAmt))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.BaseByGuestAmt> List_BaseByGuestAmts { get; set; }
        }

        /// <summary>
        /// Base and after-tax amounts per guest, both strings.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("BaseByGuestAmt")]
        public class BaseByGuestAmt
        {
            [System.Xml.Serialization.XmlAttributeAttribute("BaseAmount")]
            public string sBaseAmount { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("AmountAfterTax")]
            public string sAmountAfterTax { get; set; }
        }

        /// <summary>
        /// A booking question with translations and answers.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("CustomQuestion")]
        public class CustomQuestion
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Id")]
            public string sId { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Type")]
            public string sType { get; set; }

            /// <summary>
            /// false when absent.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("Mandatory")]
            public bool bMandatory { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("Translations")]
            [System.Xml.Serialization.XmlArrayItemAttribute("Translation", typeof(OTA_ResRetrieveRS.Translation))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.Translation> List_Translations { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("Answers")]
            [System.Xml.Serialization.XmlArrayItemAttribute("Answer", typeof(OTA_ResRetrieveRS.Answer))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.Answer> List_Answers { get; set; }
        }

        /// <summary>
        /// Only the Language attribute of a Translation is read.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Translation")]
        public class Translation
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Language")]
            public string sLanguage { get; set; }
        }

        /// <summary>
        /// An answer holding a single Translation element.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Answer")]
        public class Answer
        {
            [System.Xml.Serialization.XmlElementAttribute("Translation")]
            public OTA_ResRetrieveRS.Translation Translation { get; set; }
        }

        /// <summary>
        /// A notice valid between two dates, with its text in a Text child.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Errata")]
        public class Errata
        {
            /// <summary>
            /// An absent StartDate or EndDate leaves DateTime.MinValue.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("StartDate")]
            public System.DateTime DateTime_StartDate { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("EndDate")]
            public System.DateTime DateTime_EndDate { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Text")]
            public OTA_ResRetrieveRS.Text Text { get; set; }
        }

        /// <summary>
        /// Property and reservation identifiers kept as strings.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("ItineraryReference")]
        public class ItineraryReference
        {
            [System.Xml.Serialization.XmlAttributeAttribute("PropertyID")]
            public string sPropertyID { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ReservationID")]
            public string sReservationID { get; set; }
        }

        /// <summary>
        /// A reward entry with amounts, a guest id, a discount, descriptions and references.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Reward")]
        public class Reward
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Channel")]
            public string sChannel { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Type")]
            public string sType { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Amount")]
            public OTA_ResRetrieveRS.Amount Amount { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("GuestAmount")]
            public OTA_ResRetrieveRS.Amount GuestAmount { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("GuestId")]
            public string sGuestId { get; set; }

            /// <summary>
            /// Read from a Discount element into GuestDiscount, a type separate from the Discount
            /// class used by Rate.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("Discount")]
            public OTA_ResRetrieveRS.GuestDiscount Discount { get; set; }

            /// <summary>
            /// The items are Description elements read into GuestDescription, which keeps only
            /// LanguageCode.
            /// </summary>
            [System.Xml.Serialization.XmlArrayAttribute("Descriptions")]
            [System.Xml.Serialization.XmlArrayItemAttribute("Description", typeof(OTA_ResRetrieveRS.GuestDescription))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.GuestDescription> List_Descriptions { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("References")]
            [System.Xml.Serialization.XmlArrayItemAttribute("Reference", typeof(OTA_ResRetrieveRS.Reference))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.Reference> List_References { get; set; }
        }

        /// <summary>
        /// A discount with mode, value, type and price base, all strings, unlike VoucherAmount,
        /// whose Value is a float.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("GuestDiscount")]
        public class GuestDiscount
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Mode")]
            public string sMode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Value")]
            public string sValue { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Type")]
            public string sType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("PriceBase")]
            public string sPriceBase { get; set; }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("GuestDescription")]
        public class GuestDescription
        {
            [System.Xml.Serialization.XmlAttributeAttribute("LanguageCode")]
            public string sLanguageCode { get; set; }
        }

        /// <summary>
        /// A reference id and timestamp, both strings.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Reference")]
        public class Reference
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Id")]
            public string sId { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Timestamp")]
            public string sTimestamp { get; set; }
        }

        /// <summary>
        /// Reservation-wide information. Totals, penalties and guarantee here stand beside those on
        /// each RoomStay, and nothing in these classes relates the two levels.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("ResGlobalInfo")]
        public class ResGlobalInfo
        {
            /// <summary>
            /// The reservation's identifiers; several HotelReservationID items can appear, one per
            /// ResID_Type or source.
            /// </summary>
            [System.Xml.Serialization.XmlArrayAttribute("HotelReservationIDs")]
            [System.Xml.Serialization.XmlArrayItemAttribute("HotelReservationID", typeof(OTA_ResRetrieveRS.HotelReservationID))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.HotelReservationID> List_HotelReservationIDs { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("GuestCounts")]
            [System.Xml.Serialization.XmlArrayItemAttribute("GuestCount", typeof(OTA_ResRetrieveRS.GuestCount))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.GuestCount> List_GuestCounts { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("TimeSpan")]
            public OTA_ResRetrieveRS.TimeSpan TimeSpan { get; set; }

            [System.Xml.Serialization.XmlArrayAttribute("Comments")]
            [System.Xml.Serialization.XmlArrayItemAttribute("Comment", typeof(OTA_ResRetrieveRS.Comment))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.Comment> List_Comments { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Guarantee")]
            public OTA_ResRetrieveRS.Guarantee Guarantee { get; set; }

            /// <summary>
            /// A DepositPayments wrapper holding any number of DepositPayment elements, each
            /// wrapping one GuaranteePayment.
            /// </summary>
            [System.Xml.Serialization.XmlArrayAttribute("DepositPayments")]
            [System.Xml.Serialization.XmlArrayItemAttribute("DepositPayment", typeof(OTA_ResRetrieveRS.DepositPayment))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.DepositPayment> List_DepositPayments { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("CancelPenalties")]
            public OTA_ResRetrieveRS.CancelPenalties CancelPenalties { get; set; }

            /// <summary>
            /// Fees are read from Fee items, each holding its own Taxes wrapper.
            /// </summary>
            [System.Xml.Serialization.XmlArrayAttribute("Fees")]
            [System.Xml.Serialization.XmlArrayItemAttribute("Fee", typeof(OTA_ResRetrieveRS.Fee))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.Fee> List_Fees { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("Total")]
            public OTA_ResRetrieveRS.Total Total { get; set; }
        }

        /// <summary>
        /// One identifier of the reservation with its type, value, source and related data.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("HotelReservationID")]
        public class HotelReservationID
        {
            [System.Xml.Serialization.XmlAttributeAttribute("ResID_Type")]
            public string sResID_Type { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ResID_Value")]
            public string sResID_Value { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ResID_Source")]
            public string sResID_Source { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ResID_SourceContext")]
            public string sResID_SourceContext { get; set; }

            /// <summary>
            /// An absent ResID_Date or CancellationDate leaves DateTime.MinValue, so callers can't
            /// tell absence from that value except by checking for it.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("ResID_Date")]
            public System.DateTime DateTime_ResID_Date { get; set; }

            /// <summary>
            /// false when absent.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("ForGuest")]
            public bool bForGuest { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ResGuestRPH")]
            public string sResGuestRPH { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("CancelOriginatorCode")]
            public string sCancelOriginatorCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("CancellationDate")]
            public System.DateTime DateTime_CancellationDate { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ResID_PIN")]
            public string sResID_PIN { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ResID_SourceType")]
            public string sResID_SourceType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ResID_AdditionalChannelParameter")]
            public string sResID_AdditionalChannelParameter { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ConfirmationSecret")]
            public string sConfirmationSecret { get; set; }
        }

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Fee")]
        public class Fee
        {
            [System.Xml.Serialization.XmlArrayAttribute("Taxes")]
            [System.Xml.Serialization.XmlArrayItemAttribute("Tax", typeof(OTA_ResRetrieveRS.Tax))]
            public System.Collections.Generic.List<OTA_ResRetrieveRS.Tax> List_Taxes { get; set; }
        }

        /// <summary>
        /// One tax with age limits, amounts, dates and bookkeeping attributes.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Tax")]
        public class Tax
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Base")]
            public string sBase { get; set; }

            /// <summary>
            /// Both age limits default to 0 when absent, so an absent bound and an explicit 0 can't
            /// be told apart.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("minApplicableAge")]
            public int iMinApplicableAge { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("maxApplicableAge")]
            public int iMaxApplicableAge { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("maxTotalCharge")]
            public string sMaxTotalCharge { get; set; }

            /// <summary>
            /// Read from a lowercase subSetId attribute and parsed as an int.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("subSetId")]
            public int iSubSetId { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("UISettingDescription")]
            public string sUISettingDescription { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("UISettingMaxTotalCharge")]
            public string sUISettingMaxTotalCharge { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("BaseAmountType")]
            public string sBaseAmountType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Type")]
            public string sType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Code")]
            public string sCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Percent")]
            public string sPercent { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Amount")]
            public string sAmount { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }

            /// <summary>
            /// Absent dates give DateTime.MinValue.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("EffectiveDate")]
            public System.DateTime DateTime_EffectiveDate { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ExpireDate")]
            public System.DateTime DateTime_ExpireDate { get; set; }

            /// <summary>
            /// Lowercase id, delete and sortOrder; a non-numeric id or sortOrder makes the whole
            /// Deserialize call throw.
            /// </summary>
            [System.Xml.Serialization.XmlAttributeAttribute("id")]
            public long lId { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("delete")]
            public bool bDelete { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("sortOrder")]
            public int iSortOrder { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Discount")]
            public string sDiscount { get; set; }

            [System.Xml.Serialization.XmlElementAttribute("TaxDescription")]
            public OTA_ResRetrieveRS.Description TaxDescription { get; set; }
        }

        /// <summary>
        /// A warning entry; all five attributes stay strings.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Warning")]
        public class Warning
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Type")]
            public string sType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ShortText")]
            public string sShortText { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Code")]
            public string sCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Tag")]
            public string sTag { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Language")]
            public string sLanguage { get; set; }
        }

        /// <summary>
        /// Same five attributes as Warning, but a separate type read from the Errors wrapper, so
        /// code that handles both must deal with each type.
        /// </summary>
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Error")]
        public class Error
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Type")]
            public string sType { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("ShortText")]
            public string sShortText { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Code")]
            public string sCode { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Tag")]
            public string sTag { get; set; }

            [System.Xml.Serialization.XmlAttributeAttribute("Language")]
            public string sLanguage { get; set; }
        }
    }
}
