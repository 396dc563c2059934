/*
 * Describes the reply to a hotel reservation retrieval as a tree of nested classes that
 * XmlSerializer maps onto XML, so a response document can be read into objects or objects written
 * back out. Reading starts at AntwortBuchungenHotel. Its list of HotelReservation entries holds
 * room stays, guests, services and global info, and each of those is built from the smaller
 * classes further down. Every attribute and most leaf values are kept as strings, so dates,
 * counts, codes and amounts pass through unparsed and any conversion falls to the caller. Free
 * text meant to stay CDATA uses paired members: an ignored string field for code, plus an
 * XmlCDataSection property that the serializer reads and writes.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Xml;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Viato
{
    /// <summary>
    /// The outer class holds no data and no XML mapping of its own. Element names come from the
    /// nested types, and AntwortBuchungenHotel is the only one that declares a namespace along with
    /// its root name.
    /// </summary>
    public class OTA_ResRetrieveRS
    {
        public OTA_ResRetrieveRS() { }

        /// <summary>
        /// This is the response root, in the OpenTravel namespace. Child elements that declare no
        /// namespace of their own use the same one, so a document whose root is in another
        /// namespace, or in none, is rejected on reading. The Serializable attribute concerns
        /// runtime binary serialization and has no effect on XmlSerializer.
        /// </summary>
        [Serializable]
        [XmlRootAttribute(ElementName = "OTA_ResRetrieveRS", Namespace = "http://www.opentravel.org/ota/2003/05")]
        public class AntwortBuchungenHotel
        {
            /// <summary>
            /// Only this list is created up front. A freshly built response therefore writes an
            /// empty ReservationsList wrapper instead of omitting it. Every other list and child
            /// object in the tree starts null and must be assigned or null-checked.
            /// </summary>
            public AntwortBuchungenHotel()
            {
                List_HotelReservation = new List<HotelReservation>();
            }

            /// <summary>
            /// This is a public field rather than a property, and XmlSerializer maps public fields
            /// as well. Its initializer sets the schema-instance namespace string on every new
            /// instance.
            /// </summary>
            [XmlAttribute("xmlns:xsi")]
            public string sSchemaLocation = "http://www.w3.org/2001/XMLSchema-instance";

            /// <summary>
            /// TimeStamp is kept as raw text. No date parsing or format check happens here, so
            /// callers receive whatever the sender wrote.
            /// </summary>
            [XmlAttribute("TimeStamp")]
            public string sDatum { get; set; }

            [XmlAttribute("Version")]
            public string sVersion { get; set; }

            /// <summary>
            /// Success is mapped as an element whose text becomes this string. For example, an
            /// empty Success element gives an empty string, while a missing element leaves the
            /// property null.
            /// </summary>
            [XmlElement("Success")]
            public string sSuccess { get; set; }

            /// <summary>
            /// XmlArray names the wrapper and XmlArrayItem the repeated child, so the XML is
            /// ReservationsList containing one HotelReservation element per list entry. The same
            /// wrapper pattern is used for every List property below except
            /// Customer.List_Telephone.
            /// </summary>
            [XmlArray("ReservationsList")]
            [XmlArrayItem(typeof(HotelReservation), ElementName = "HotelReservation")]
            public List<HotelReservation> List_HotelReservation { get; set; }
        }

        /// <summary>
        /// The XmlRoot name on this and the other nested types applies only when the type is
        /// serialized on its own. As a member, the element name comes from the parent's XmlElement
        /// or XmlArrayItem attribute instead.
        /// </summary>
        [Serializable]
        [XmlRoot("HotelReservation")]
        public class HotelReservation
        {
            /// <summary>
            /// Status, timestamps and indicator flags are all strings, so values such as true or
            /// false, or dates, are neither validated nor converted.
            /// </summary>
            [XmlAttribute("ResStatus")]
            public string sResStatus { get; set; }

            [XmlAttribute("CreateDateTime")]
            public string sCreateDateTime { get; set; }

            [XmlAttribute("LastModifyDateTime")]
            public string sLastModifyDateTime { get; set; }

            [XmlAttribute("WalkInIndicator")]
            public string sWalkInIndicator { get; set; }

            [XmlAttribute("OriginalDeliveryMethodCode")]
            public string sOriginalDeliveryMethodCode { get; set; }

            [XmlAttribute("RoomNumberLockedIndicator")]
            public string sRoomNumberLockedIndicator { get; set; }

            /// <summary>
            /// The element name is matched with this exact casing. XML names are case-sensitive, so
            /// a differently cased element is skipped on reading and this property stays null.
            /// </summary>
            [XmlElement("UniqueId")]
            public UniqueId UniqueId { get; set; }

            /// <summary>
            /// POS is the wrapper, with one Source entry per booking channel element.
            /// </summary>
            [XmlArray("POS")]
            [XmlArrayItem(typeof(Source), ElementName = "Source")]
            public List<Source> List_Source { get; set; }

            [XmlArray("RoomStays")]
            [XmlArrayItem(typeof(RoomStay), ElementName = "RoomStay")]
            public List<RoomStay> List_RoomStay { get; set; }

            /// <summary>
            /// Guests are listed once per reservation. Room stays refer to them through ResGuestRPH
            /// values instead of holding nested copies.
            /// </summary>
            [XmlArray("ResGuests")]
            [XmlArrayItem(typeof(ResGuest), ElementName = "ResGuest")]
            public List<ResGuest> List_ResGuest { get; set; }

            /// <summary>
            /// Services also sit at reservation level, and room stays list ServiceRPH values next
            /// to them. No code in these classes links a stay to a service.
            /// </summary>
            [XmlArray("Services")]
            [XmlArrayItem(typeof(Service), ElementName = "Service")]
            public List<Service> List_Service { get; set; }

            /// <summary>
            /// ResGlobalInfo is a single element for reservation-wide data: reservation IDs, an
            /// overall total, profiles and comments.
            /// </summary>
            [XmlElement("ResGlobalInfo")]
            public ResGlobalInfo ResGlobalInfo { get; set; }
        }

        [Serializable]
        [XmlRoot("UniqueId")]
        public class UniqueId
        {
            /// <summary>
            /// Type, ID and ID_Context are all optional in this mapping, so any of them can be null
            /// after reading.
            /// </summary>
            [XmlAttribute("Type")]
            public string sType { get; set; }

            [XmlAttribute("ID")]
            public string sID { get; set; }

            [XmlAttribute("ID_Context")]
            public string sID_Context { get; set; }
        }

        [Serializable]
        [XmlRoot("Source")]
        public class Source
        {
            /// <summary>
            /// Source only wraps BookingChannel. An empty Source element leaves this property null.
            /// </summary>
            [XmlElement("BookingChannel")]
            public BookingChannel BookingChannel { get; set; }
        }

        [Serializable]
        [XmlRoot("BookingChannel")]
        public class BookingChannel
        {
            /// <summary>
            /// Primary is a string rather than a bool, so its value passes through as written.
            /// CompanyName is element text, unlike the two attributes.
            /// </summary>
            [XmlAttribute("Primary")]
            public string sPrimary { get; set; }

            [XmlAttribute("Type")]
            public string sType { get; set; }

            [XmlElement("CompanyName")]
            public string CompanyName { get; set; }
        }

        [Serializable]
        [XmlRoot("RoomStay")]
        public class RoomStay
        {
            /// <summary>
            /// IndexNumber is text, so ordering stays in document order and is not sorted by this
            /// value.
            /// </summary>
            [XmlAttribute("IndexNumber")]
            public string sIndexNumber { get; set; }

            [XmlElement("BasicPropertyInfo")]
            public BasicPropertyInfo BasicPropertyInfo { get; set; }

            [XmlElement("RoomType")]
            public RoomType RoomType { get; set; }

            [XmlArray("GuestCounts")]
            [XmlArrayItem(typeof(GuestCount), ElementName = "GuestCount")]
            public List<GuestCount> List_GuestCount { get; set; }

            /// <summary>
            /// These RPH values are plain strings. Nothing here checks them against the
            /// sResGuestRPH attributes of the reservation's ResGuest entries, or checks that any
            /// match exists.
            /// </summary>
            [XmlArray("ResGuestRPHs")]
            [XmlArrayItem(typeof(ResGuestRPH), ElementName = "ResGuestRPH")]
            public List<ResGuestRPH> List_ResGuestRPH { get; set; }

            /// <summary>
            /// The same applies to ServiceRPH: the values are not checked against
            /// Service.sServiceRPH.
            /// </summary>
            [XmlArray("ServiceRPHs")]
            [XmlArrayItem(typeof(ServiceRPH), ElementName = "ServiceRPH")]
            public List<ServiceRPH> List_ServiceRPH { get; set; }

            [XmlElement("Guarantee")]
            public Guarantee Guarantee { get; set; }

            [XmlArray("RoomRates")]
            [XmlArrayItem(typeof(RoomRate), ElementName = "RoomRate")]
            public List<RoomRate> List_RoomRate { get; set; }

            [XmlArray("RatePlans")]
            [XmlArrayItem(typeof(RatePlan), ElementName = "RatePlan")]
            public List<RatePlan> List_RatePlan { get; set; }

            /// <summary>
            /// Room-stay comments use CommentCdata, so their text is written as CDATA and carries
            /// Name and GuestViewable attributes, unlike the plain Comment used in ServiceDetails.
            /// </summary>
            [XmlArray("Comments")]
            [XmlArrayItem(typeof(CommentCdata), ElementName = "Comment")]
            public List<CommentCdata> List_Comment { get; set; }

            /// <summary>
            /// Inside OTA_ResRetrieveRS, the name TimeSpan binds to the nested class below and not
            /// to System.TimeSpan. This property therefore holds Start, End and Duration strings,
            /// and code in this scope that needs the framework type must write System.TimeSpan.
            /// </summary>
            [XmlElement("TimeSpan")]
            public TimeSpan TimeSpan { get; set; }

            /// <summary>
            /// Total is shared with Price and ResGlobalInfo, so changing its attributes changes the
            /// shape of all three elements.
            /// </summary>
            [XmlElement("Total")]
            public Total Total { get; set; }
        }

        [Serializable]
        [XmlRoot("BasicPropertyInfo")]
        public class BasicPropertyInfo
        {
            /// <summary>
            /// HotelCode, HotelName and CurrencyCode are attributes on one BasicPropertyInfo
            /// element, and all stay text.
            /// </summary>
            [XmlAttribute("HotelCode")]
            public string sHotelCode { get; set; }

            [XmlAttribute("HotelName")]
            public string sHotelName { get; set; }

            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }
        }

        [Serializable]
        [XmlRoot("RoomType")]
        public class RoomType
        {
            /// <summary>
            /// NumberOfUnits and IsRoom stay strings, so a count such as "2" is not turned into a
            /// number here.
            /// </summary>
            [XmlAttribute("NumberOfUnits")]
            public string sNumberOfUnits { get; set; }

            [XmlAttribute("IsRoom")]
            public string sIsRoom { get; set; }

            [XmlAttribute("RoomTypeCode")]
            public string sRoomTypeCode { get; set; }

            [XmlElement("RoomDescription")]
            public RoomDescription RoomDescription { get; set; }
        }

        [Serializable]
        [XmlRoot("RoomDescription")]
        public class RoomDescription
        {
            /// <summary>
            /// sCdataText holds the actual text. XmlIgnore keeps it out of the XML, so only the
            /// Text property below produces the element.
            /// </summary>
            [XmlIgnore]
            public string sCdataText;
            /// <summary>
            /// The serializer reads and writes Text as an XmlCDataSection. On writing, the getter
            /// wraps sCdataText in a CDATA node, so a value like a &lt; b appears unescaped inside
            /// the section. On reading, the setter copies the node's Value back into the field.
            /// </summary>
            [XmlElement("Text")]
            public XmlCDataSection Text
            {
                get
                {
                    // A new XmlDocument is created on every get because CreateCDataSection is an
                    // instance method. The node belongs to that document, and nothing else is kept
                    // between calls.
                    XmlDocument oDoc = new XmlDocument();
                    return oDoc.CreateCDataSection(sCdataText);
                }
                set
                {
                    // The setter dereferences value, so it needs a non-null node. It keeps only
                    // the text, so the string round-trips but the node does not.
                    sCdataText = value.Value;
                }
            }
        }

        [Serializable]
        [XmlRoot("GuestCount")]
        public class GuestCount
        {
            /// <summary>
            /// Count and AgeQualifyingCode are strings. This class is used both under RoomStay and
            /// under ServiceDetails.
            /// </summary>
            [XmlAttribute("Count")]
            public string sCount { get; set; }

            [XmlAttribute("AgeQualifyingCode")]
            public string sAgeQualifyingCode { get; set; }
        }

        [Serializable]
        [XmlRoot("ResGuestRPH")]
        public class ResGuestRPH
        {
            /// <summary>
            /// The RPH is a string reference with no lookup behind it.
            /// </summary>
            [XmlAttribute("RPH")]
            public string sRPH { get; set; }
        }

        [Serializable]
        [XmlRoot("ServiceRPH")]
        public class ServiceRPH
        {
            [XmlAttribute("RPH")]
            public string sRPH { get; set; }
        }

        [Serializable]
        [XmlRoot("Guarantee")]
        public class Guarantee
        {
            /// <summary>
            /// Guarantee is shared by RoomStay and RatePlan. Only these two attributes are mapped,
            /// so any child elements inside a Guarantee are skipped on reading.
            /// </summary>
            [XmlAttribute("GuaranteeType")]
            public string sGuaranteeType { get; set; }

            [XmlAttribute("GuaranteeCode")]
            public string sGuaranteeCode { get; set; }
        }

        [Serializable]
        [XmlRoot("GuaranteeDescription")]
        public class GuaranteeDescription
        {
            /// <summary>
            /// Text is plain element content here, not CDATA, so special characters are escaped on
            /// writing.
            /// </summary>
            [XmlElement("Text")]
            public string sText { get; set; }
        }

        [Serializable]
        [XmlRoot("RoomRate")]
        public class RoomRate
        {
            /// <summary>
            /// RatePlanCode appears both here and on each Rate. The two are independent strings,
            /// and nothing keeps them equal.
            /// </summary>
            [XmlAttribute("RatePlanCode")]
            public string sRatePlanCode { get; set; }

            [XmlAttribute("RoomID")]
            public string sRoomID { get; set; }

            [XmlAttribute("EffectiveDate")]
            public string sEffectiveDate { get; set; }

            [XmlAttribute("NumberOfUnits")]
            public string sNumberOfUnits { get; set; }

            /// <summary>
            /// Each Rates entry is one priced Rate inside this room-rate line.
            /// </summary>
            [XmlArray("Rates")]
            [XmlArrayItem(typeof(Rate), ElementName = "Rate")]
            public List<Rate> List_Rate { get; set; }
        }

        [Serializable]
        [XmlRoot("Rate")]
        public class Rate
        {
            [XmlAttribute("RatePlanCode")]
            public string sRatePlanCode { get; set; }

            /// <summary>
            /// Base is shared with Price. Its DecimalPlaces, CurrencyCode and AmountAfterTax stay
            /// text, and no scaling by DecimalPlaces is done in these classes, so the caller must
            /// combine an amount with its decimal places.
            /// </summary>
            [XmlElement("Base")]
            public Base Base { get; set; }

            [XmlElement("RateDescription")]
            public RateDescription RateDescription { get; set; }

        }

        [Serializable]
        [XmlRoot("Base")]
        public class Base
        {
            [XmlAttribute("DecimalPlaces")]
            public string sDecimalPlaces { get; set; }

            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }

            [XmlAttribute("AmountAfterTax")]
            public string sAmountAfterTax { get; set; }
        }

        [Serializable]
        [XmlRoot("RateDescription")]
        public class RateDescription
        {
            /// <summary>
            /// RateDescription follows the same pairing as RoomDescription: a field for code and a
            /// CDATA property for the serializer.
            /// </summary>
            [XmlIgnore]
            public string sCdataText;
            [XmlElement("Text")]
            public XmlCDataSection Text
            {
                // Each get builds a fresh CDATA node from the current field value.
                get
                {
                    XmlDocument oDoc = new XmlDocument();
                    return oDoc.CreateCDataSection(sCdataText);
                }
                set
                {
                    // As before, value must be non-null, and only its text is kept.
                    sCdataText = value.Value;
                }
            }
        }

        [Serializable]
        [XmlRoot("RatePlan")]
        public class RatePlan
        {
            [XmlAttribute("EffectiveDate")]
            public string sEffectiveDate { get; set; }

            /// <summary>
            /// EffectiveDate and AvailableQuantity stay text, so no date or number checks are made.
            /// </summary>
            [XmlAttribute("AvailableQuantity")]
            public string sAvailableQuantity { get; set; }

            [XmlElement("RestrictionStatus")]
            public RestrictionStatus RestrictionStatus { get; set; }

            [XmlElement("Guarantee")]
            public Guarantee Guarantee { get; set; }

            [XmlElement("MealsIncluded")]
            public MealsIncluded MealsIncluded { get; set; }

            /// <summary>
            /// Each CancelPenalty maps only a Status attribute. Any other penalty content is
            /// skipped on reading.
            /// </summary>
            [XmlArray("CancelPenalties")]
            [XmlArrayItem(typeof(CancelPenalty), ElementName = "CancelPenalty")]
            public List<CancelPenalty> List_CancelPenalty { get; set; }
        }

        [Serializable]
        [XmlRoot("RestrictionStatus")]
        public class RestrictionStatus
        {
            [XmlAttribute("Status")]
            public string sStatus { get; set; }
        }

        [Serializable]
        [XmlRoot("MealsIncluded")]
        public class MealsIncluded
        {
            /// <summary>
            /// MealPlanCodes is a single attribute string. If it holds several codes, splitting
            /// them is left to the caller.
            /// </summary>
            [XmlAttribute("MealPlanCodes")]
            public string sMealPlanCodes { get; set; }
        }

        [Serializable]
        [XmlRoot("CancelPenalty")]
        public class CancelPenalty
        {
            [XmlAttribute("Status")]
            public string sStatus { get; set; }
        }

        /// <summary>
        /// CommentCdata shares the element name Comment with the Comment class below. Which class
        /// is used depends on the list holding it: the RoomStay and ResGlobalInfo lists use this
        /// CDATA variant.
        /// </summary>
        [Serializable]
        [XmlRoot("Comment")]
        public class CommentCdata
        {
            /// <summary>
            /// This field holds the comment text, while Name and GuestViewable travel as
            /// attributes.
            /// </summary>
            [XmlIgnore]
            public string sCdataText;
            [XmlAttribute("Name")]
            public string sName { get; set; }

            [XmlAttribute("GuestViewable")]
            public string sGuestViewable { get; set; }

            /// <summary>
            /// On writing, the text becomes a CDATA Text child beside those attributes.
            /// </summary>
            [XmlElement("Text")]
            public XmlCDataSection Text
            {
                get
                {
                    XmlDocument oDoc = new XmlDocument();
                    return oDoc.CreateCDataSection(sCdataText);
                }
                set
                {
                    sCdataText = value.Value;
                }
            }
        }

        [Serializable]
        [XmlRoot("TimeSpan")]
        public class TimeSpan
        {
            /// <summary>
            /// Start, End and Duration stay as given. No check ties Duration to the gap between
            /// Start and End.
            /// </summary>
            [XmlAttribute("Start")]
            public string sStart { get; set; }

            [XmlAttribute("End")]
            public string sEnd { get; set; }

            [XmlAttribute("Duration")]
            public string sDuration { get; set; }
        }

        [Serializable]
        [XmlRoot("Total")]
        public class Total
        {
            [XmlAttribute("DecimalPlaces")]
            public string sDecimalPlaces { get; set; }

            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }

            [XmlAttribute("AmountAfterTax")]
            public string sAmountAfterTax { get; set; }
        }

        [Serializable]
        [XmlRoot("ResGuest")]
        public class ResGuest
        {
            /// <summary>
            /// ResGuestRPH here is a plain string. RoomStay.List_ResGuestRPH holds values of the
            /// same kind, and these classes do no matching between them.
            /// </summary>
            [XmlAttribute("ResGuestRPH")]
            public string sResGuestRPH { get; set; }

            [XmlAttribute("AgeQualifyingCode")]
            public string sAgeQualifyingCode { get; set; }

            /// <summary>
            /// Guest person data sits in the Profiles list rather than directly on ResGuest.
            /// </summary>
            [XmlArray("Profiles")]
            [XmlArrayItem(typeof(ProfileInfo), ElementName = "ProfileInfo")]
            public List<ProfileInfo> List_ProfileInfo { get; set; }

        }

        [Serializable]
        [XmlRoot("ProfileInfo")]
        public class ProfileInfo
        {
            /// <summary>
            /// ProfileInfo is a wrapper shared by the Profiles lists of ResGuest and ResGlobalInfo,
            /// and each one holds a single Profile.
            /// </summary>
            [XmlElement("Profile")]
            public Profile Profile { get; set; }
        }

        [Serializable]
        [XmlRoot("Profile")]
        public class Profile
        {
            /// <summary>
            /// ProfileType is text.
            /// </summary>
            [XmlAttribute("ProfileType")]
            public string sProfileType { get; set; }

            [XmlElement("Customer")]
            public Customer Customer { get; set; }
        }

        [Serializable]
        [XmlRoot("Customer")]
        public class Customer
        {
            [XmlAttribute("Gender")]
            public string sGender { get; set; }

            [XmlElement("PersonName")]
            public PersonName PersonName { get; set; }

            /// <summary>
            /// Unlike the other lists, this uses XmlElement, so each Telephone element appears
            /// directly under Customer with no wrapper element.
            /// </summary>
            [XmlElement("Telephone")]
            public List<Telephone> List_Telephone { get; set; }

            /// <summary>
            /// sCdataEmail carries the address text, and the Email property below turns it into
            /// CDATA.
            /// </summary>
            [XmlIgnore]
            public string sCdataEmail;
            [XmlElement("Email")]
            public XmlCDataSection Email
            {
                get
                {
                    // A new CDATA node is built on every read of the property.
                    XmlDocument oDoc = new XmlDocument();
                    return oDoc.CreateCDataSection(sCdataEmail);
                }
                set
                {
                    // Only the node's text is stored, and the node itself must not be null.
                    sCdataEmail = value.Value;
                }
            }

            [XmlElement("Address")]
            public Address Address { get; set; }
        }

        [Serializable]
        [XmlRoot("PersonName")]
        public class PersonName
        {
            /// <summary>
            /// Given name and surname are separate CDATA pairs, so characters such as &amp; or &lt;
            /// stay literal inside each section.
            /// </summary>
            [XmlIgnore]
            public string sCdataGivenName;
            [XmlElement("GivenName")]
            public XmlCDataSection GivenName
            {
                get
                {
                    XmlDocument oDoc = new XmlDocument();
                    return oDoc.CreateCDataSection(sCdataGivenName);
                }
                set
                {
                    // Reading stores the given name text.
                    sCdataGivenName = value.Value;
                }
            }
            [XmlIgnore]
            public string sCdataSurname;
            [XmlElement("Surname")]
            public XmlCDataSection Surname
            {
                get
                {
                    XmlDocument oDoc = new XmlDocument();
                    return oDoc.CreateCDataSection(sCdataSurname);
                }
                set
                {
                    // Reading stores the surname text.
                    sCdataSurname = value.Value;
                }
            }
        }

        [Serializable]
        [XmlRoot("Telephone")]
        public class Telephone
        {
            [XmlAttribute("PhoneNumber")]
            public string sPhoneNumber { get; set; }

            [XmlAttribute("PhoneTechType")]
            public string sPhoneTechType { get; set; }
        }

        [Serializable]
        [XmlRoot("Address")]
        public class Address
        {
            /// <summary>
            /// FormattedInd and Type are text attributes. The three lines of text below are CDATA
            /// elements, and the country is its own element.
            /// </summary>
            [XmlAttribute("FormattedInd")]
            public string sFormattedInd { get; set; }

            [XmlAttribute("Type")]
            public string sType { get; set; }

            [XmlIgnore]
            public string sCdataAddressLine;
            [XmlElement("AddressLine")]
            public XmlCDataSection AddressLine
            {
                get
                {
                    // Each getter wraps its field in a fresh CDATA node, the same way for
                    // AddressLine, CityName and PostalCode.
                    XmlDocument oDoc = new XmlDocument();
                    return oDoc.CreateCDataSection(sCdataAddressLine);
                }
                set
                {
                    sCdataAddressLine = value.Value;
                }
            }

            [XmlIgnore]
            public string sCdataCityName;
            [XmlElement("CityName")]
            public XmlCDataSection CityName
            {
                get
                {
                    XmlDocument oDoc = new XmlDocument();
                    return oDoc.CreateCDataSection(sCdataCityName);
                }
                set
                {
                    sCdataCityName = value.Value;
                }
            }

            [XmlIgnore]
            public string sCdataPostalCode;
            [XmlElement("PostalCode")]
            public XmlCDataSection PostalCode
            {
                get
                {
                    XmlDocument oDoc = new XmlDocument();
                    return oDoc.CreateCDataSection(sCdataPostalCode);
                }
                set
                {
                    sCdataPostalCode = value.Value;
                }
            }

            [XmlElement("CountryName")]
            public CountryName CountryName { get; set; }
        }

        [Serializable]
        [XmlRoot("CountryName")]
        public class CountryName
        {
            [XmlIgnore]
            public string sCdataText;
            [XmlAttribute("Code")]
            public string sCode { get; set; }

            /// <summary>
            /// This uses XmlText, not XmlElement, so the CDATA becomes the CountryName element's
            /// own content, alongside its Code attribute, rather than a child element.
            /// </summary>
            [XmlText]
            public XmlCDataSection Text
            {
                get
                {
                    XmlDocument oDoc = new XmlDocument();
                    return oDoc.CreateCDataSection(sCdataText);
                }
                set
                {
                    sCdataText = value.Value;
                }
            }
        }

        [Serializable]
        [XmlRoot("Service")]
        public class Service
        {
            /// <summary>
            /// Pricing type, guarantee, quantity and inclusive flags are all text.
            /// </summary>
            [XmlAttribute("ServicePricingType")]
            public string sServicePricingType { get; set; }

            [XmlAttribute("PriceGuaranteed")]
            public string sPriceGuaranteed { get; set; }

            [XmlAttribute("Quantity")]
            public string sQuantity { get; set; }

            [XmlAttribute("Inclusive")]
            public string sInclusive { get; set; }

            /// <summary>
            /// ServiceRPH is the string that RoomStay.List_ServiceRPH entries carry values of the
            /// same kind as. No link is enforced here.
            /// </summary>
            [XmlAttribute("ServiceRPH")]
            public string sServiceRPH { get; set; }

            [XmlElement("ServiceDetails")]
            public ServiceDetails ServiceDetails { get; set; }

            [XmlElement("Price")]
            public Price Price { get; set; }
        }

        [Serializable]
        [XmlRoot("ServiceDetails")]
        public class ServiceDetails
        {
            /// <summary>
            /// ServiceDetails uses the plain Comment class, so its comment text is escaped rather
            /// than written as CDATA.
            /// </summary>
            [XmlArray("Comments")]
            [XmlArrayItem(typeof(Comment), ElementName = "Comment")]
            public List<Comment> List_Comment { get; set; }

            [XmlArray("GuestCounts")]
            [XmlArrayItem(typeof(GuestCount), ElementName = "GuestCount")]
            public List<GuestCount> List_GuestCount { get; set; }
        }

        [Serializable]
        [XmlRoot("Comment")]
        public class Comment
        {
            /// <summary>
            /// Text is a plain string element with no attributes.
            /// </summary>
            [XmlElement("Text")]
            public string sText { get; set; }
        }

        [Serializable]
        [XmlRoot("Price")]
        public class Price
        {
            [XmlAttribute("NumberOfUnits")]
            public string sNumberOfUnits { get; set; }

            /// <summary>
            /// Price reuses Base and Total, so a service price has the same text attribute shape as
            /// room rates and stay totals.
            /// </summary>
            [XmlElement("Base")]
            public Base Base { get; set; }

            [XmlElement("Total")]
            public Total Total { get; set; }
        }

        [Serializable]
        [XmlRoot("ResGlobalInfo")]
        public class ResGlobalInfo
        {
            /// <summary>
            /// HotelReservationIDs is the wrapper element, with one HotelReservationID per list
            /// entry.
            /// </summary>
            [XmlArray("HotelReservationIDs")]
            [XmlArrayItem(typeof(HotelReservationID), ElementName = "HotelReservationID")]
            public List<HotelReservationID> List_HotelReservationID { get; set; }

            [XmlElement("Total")]
            public Total Total { get; set; }

            [XmlArray("Profiles")]
            [XmlArrayItem(typeof(ProfileInfo), ElementName = "ProfileInfo")]
            public List<ProfileInfo> List_ProfileInfo { get; set; }

            /// <summary>
            /// Global comments use CommentCdata, the same as room-stay comments.
            /// </summary>
            [XmlArray("Comments")]
            [XmlArrayItem(typeof(CommentCdata), ElementName = "Comment")]
            public List<CommentCdata> List_Comment { get; set; }

        }

        [Serializable]
        [XmlRoot("HotelReservationID")]
        public class HotelReservationID
        {
            /// <summary>
            /// ResID_Type, ResID_Value and ForGuest are plain text attributes, and the type is not
            /// checked against any fixed set.
            /// </summary>
            [XmlAttribute("ResID_Type")]
            public string sResID_Type { get; set; }

            [XmlAttribute("ResID_Value")]
            public string sResID_Value { get; set; }

            [XmlAttribute("ForGuest")]
            public string sForGuest { get; set; }
        }

    }
}
