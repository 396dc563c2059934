/*
 * Maps an OTA_HotelResNotifRS hotel reservation notification XML document onto nested classes for
 * the XmlSerializer in System.Xml.Serialization. Reservierungen is the only type given the OTA
 * namespace in its XmlRoot, so it is the type to deserialize into. Every other class is reached
 * through its properties: reservation, then global info, room stays, rates, guests, profiles and
 * services. Every leaf value is kept as a string, so dates, amounts, counts and codes arrive
 * unparsed, and any conversion or checking falls to the caller. The types hold no logic and share
 * no state.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Portal.Kurzurlaub
{
    /// <summary>
    /// Serves only as a container for the nested mapping types. It has no XmlRoot of its own, so a
    /// serializer is built for typeof(OTA_HotelResNotifRS.Reservierungen) rather than for this
    /// class.
    /// </summary>
    public class OTA_HotelResNotifRS
    {
        public OTA_HotelResNotifRS()
        {
        }

        /// <summary>
        /// Root of the response. An empty Success element deserializes to a non-null string, while
        /// a missing one leaves sSuccess null, so presence is what tells the two cases apart.
        /// </summary>
        [Serializable()]
        [XmlRoot(ElementName = "OTA_HotelResNotifRS", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class Reservierungen
        {
            [XmlElement("Success")]
            public string sSuccess { get; set; }

            /// <summary>
            /// XmlArray with XmlArrayItem puts the HotelReservation items inside a
            /// HotelReservations wrapper element. If the wrapper is missing, the list stays null;
            /// if the wrapper is present with no items, the list is empty.
            /// </summary>
            [XmlArray("HotelReservations")]
            [XmlArrayItem(typeof(Reservierung), ElementName = "HotelReservation")]
            public List<Reservierung> List_Reservierung { get; set; }
        }

        /// <summary>
        /// XmlRoot on this and the other nested types only matters when a type is itself the
        /// serializer root. When the type is reached as a property, the element name comes from the
        /// XmlElement or XmlArrayItem on that property.
        /// </summary>
        [Serializable()]
        [XmlRoot("HotelReservation")]
        public class Reservierung
        {
            /// <summary>
            /// Kept as the raw attribute text with no date parsing, so a malformed timestamp still
            /// deserializes and only fails later where a caller converts it.
            /// </summary>
            [XmlAttribute("LastModifyDateTime")]
            public string DatumLetzteAenderung { get; set; }

            [XmlElement("ResGlobalInfo")]
            public AllgemeineInformationen AllgemeineInformationen { get; set; }

            [XmlArray("Comments")]
            [XmlArrayItem(typeof(Comment), ElementName = "Comment")]
            public List<Comment> List_Kommentare { get; set; }

            [XmlArray("RoomStays")]
            [XmlArrayItem(typeof(RoomStay), ElementName = "RoomStay")]
            public List<RoomStay> List_Zimmer { get; set; }

            [XmlArray("ResGuests")]
            [XmlArrayItem(typeof(ResGuest), ElementName = "ResGuest")]
            public List<ResGuest> List_Gaeste { get; set; }

            [XmlArray("Services")]
            [XmlArrayItem(typeof(Service), ElementName = "Service")]
            public List<Service> List_Leistungen { get; set; }
        }

        /// <summary>
        /// Maps the ResGlobalInfo element that belongs to one reservation; each property stays null
        /// when its element is absent.
        /// </summary>
        [Serializable()]
        [XmlRoot("ResGlobalInfo")]
        public class AllgemeineInformationen
        {
            [XmlElement("ResStatus")]
            public string sReservierungsstatus { get; set; }

            [XmlElement("BookingChannel")]
            public BookingChannel BookingChannel { get; set; }

            [XmlArray("HotelReservationIDs")]
            [XmlArrayItem(typeof(HotelReservationID), ElementName = "HotelReservationID")]
            public List<HotelReservationID> List_HotelReservationID { get; set; }

            [XmlElement("Total")]
            public Total Total { get; set; }

            /// <summary>
            /// Inside OTA_HotelResNotifRS, the name TimeSpan resolves to the nested class below and
            /// not to System.TimeSpan, because a nested type takes precedence over the using
            /// directive in name lookup. The property therefore carries the Start and End attribute
            /// strings, not a duration.
            /// </summary>
            [XmlElement("TimeSpan")]
            public TimeSpan TimeSpan { get; set; }

            [XmlArray("Profiles")]
            [XmlArrayItem(typeof(ProfileInfo), ElementName = "ProfileInfo")]
            public List<ProfileInfo> List_Profiles { get; set; }
        }

        [Serializable()]
        [XmlRoot("BookingChannel")]
        public class BookingChannel
        {
            [XmlAttribute("Primary")]
            public string Primary { get; set; }

            [XmlAttribute("Type")]
            public string Type { get; set; }
            
            [XmlElement("CompanyName")]
            public string CompanyName { get; set; }
        }

        [Serializable()]
        [XmlRoot("HotelReservationID")]
        public class HotelReservationID
        {
            /// <summary>
            /// A reservation can list several HotelReservationID entries. Nothing here picks one,
            /// so a caller must choose by position or by value.
            /// </summary>
            [XmlAttribute("ResID_Value")]
            public string sResID_Value { get; set; }

            [XmlAttribute("ResID_Date")]
            public string sResID_Date { get; set; }

            [XmlAttribute("CancellationDate")]
            public string CancellationDate { get; set; }
        }
      
        /// <summary>
        /// Has no XmlRoot and is reused for ResGlobalInfo Total and for every Base and Total under
        /// room stays, rates and service prices. Attributes that a given element lacks simply stay
        /// null.
        /// </summary>
        [Serializable()]
        public class Total
        {
            [XmlAttribute("AmountAfterTax")]
            public string AmountAfterTax { get; set; }

            [XmlAttribute("RoomStaysAmountAfterTax")]
            public string RoomStaysAmountAfterTax { get; set; }

            [XmlAttribute("ServicesAmountAfterTax")]
            public string ServicesAmountAfterTax { get; set; }

            [XmlAttribute("CouponAmountAfterTax")]
            public string CouponAmountAfterTax { get; set; }

            /// <summary>
            /// Kept apart from the amount strings, and nothing here applies it. Any scaling of
            /// AmountAfterTax or the other amounts by this value is left to whoever reads them.
            /// </summary>
            [XmlAttribute("DecimalPlaces")]
            public string DecimalPlaces { get; set; }

            [XmlAttribute("CurrencyCode")]
            public string CurrencyCode { get; set; }
        }

        [Serializable()]
        [XmlRoot("TimeSpan")]
        public class TimeSpan
        {
            [XmlAttribute("Start")]
            public string Start { get; set; }
            
            [XmlAttribute("End")]
            public string End { get; set; }
        }

        [Serializable()]
        [XmlRoot("ProfileInfo")]
        public class ProfileInfo
        {
            /// <summary>
            /// Customer data sits three levels deep, under ProfileInfo, Profile and Customer. Each
            /// level is null when its element is absent, so readers must check every step before
            /// using PersonName, Telephone or Address.
            /// </summary>
            [XmlElement("Profile")]
            public Profile Profile { get; set; }
        }

        [Serializable()]
        [XmlRoot("Profile")]
        public class Profile
        {
            [XmlElement("Customer")]
            public Customer Customer { get; set; }
        }

        [Serializable()]
        [XmlRoot("Customer")]
        public class Customer
        {
            [XmlElement("PersonName")]
            public PersonName PersonName { get; set; }

            [XmlElement("Telephone")]
            public Telephone Telephone { get; set; }

            [XmlElement("Address")]
            public Address Address { get; set; }

            [XmlElement("Email")]
            public string Email { get; set; }
        }

        [Serializable()]
        [XmlRoot("PersonName")]
        public class PersonName
        {
            [XmlElement("NamePrefix")]
            public string NamePrefix { get; set; }

            [XmlElement("GivenName")]
            public string GivenName { get; set; }

            [XmlElement("Surname")]
            public string Surname { get; set; }
        }

        [Serializable()]
        [XmlRoot("Telephone")]
        public class Telephone
        {
            [XmlAttribute("PhoneNumber")]
            public string PhoneNumber { get; set; }

            [XmlAttribute("PhoneTechType")]
            public string PhoneTechType { get; set; }
        }

        [Serializable()]
        [XmlRoot("Address")]
        public class Address
        {
            [XmlElement("CompanyName")]
            public string CompanyName { get; set; }

            [XmlElement("AddressLine")]
            public string AddressLine { get; set; }

            [XmlElement("CityName")]
            public string CityName { get; set; }

            [XmlElement("PostalCode")]
            public string PostalCode { get; set; }

            [XmlElement("CountryName")]
            public CountryName CountryName { get; set; }
        }

        [Serializable()]
        [XmlRoot("CountryName")]
        public class CountryName
        {
            [XmlAttribute("Code")]
            public string Code { get; set; }


            /// <summary>
            /// XmlText binds the element's character content. For example, &lt;CountryName
            /// Code="DE"&gt;Germany&lt;/CountryName&gt; gives Code "DE" and Country "Germany".
            /// </summary>
            [XmlText]
            public string Country { get; set; }
        }

        [Serializable()]
        [XmlRoot("Comment")]
        public class Comment
        {
            [XmlElement("Text")]
            public string Text { get; set; }
        }

        [Serializable()]
        [XmlRoot("RoomStay")]
        public class RoomStay
        {
            [XmlAttribute("IndexNumber")]
            public string IndexNumber { get; set; }

            [XmlArray("RoomTypes")]
            [XmlArrayItem(typeof(RoomType), ElementName = "RoomType")]
            public List<RoomType> List_ZimmerTypen { get; set; }

            /// <summary>
            /// Base and Total share the Total class and so have the same attribute set; which one
            /// holds a given amount depends on the incoming element name alone.
            /// </summary>
            [XmlElement("Base")]
            public Total Base { get; set; }

            [XmlElement("Total")]
            public Total Total { get; set; }

            [XmlElement("BasicPropertyInfo")]
            public BasicPropertyInfo BasicPropertyInfo { get; set; }

            /// <summary>
            /// Holds RPH strings that point at guests elsewhere in the reservation. Nothing in
            /// these classes joins them to ResGuest.ResGuestRPH, so matching a room stay to its
            /// guests means comparing the strings.
            /// </summary>
            [XmlArray("ResGuestRPHs")]
            [XmlArrayItem(typeof(ResGuestRPH), ElementName = "ResGuestRPH")]
            public List<ResGuestRPH> List_ResGuest { get; set; }

            [XmlArray("RatePlans")]
            [XmlArrayItem(typeof(RatePlan), ElementName = "RatePlan")]
            public List<RatePlan> List_RatenPlaene { get; set; }

            [XmlArray("RoomRates")]
            [XmlArrayItem(typeof(RoomRate), ElementName = "RoomRate")]
            public List<RoomRate> List_ZimmerRaten { get; set; }

            [XmlElement("GuestCounts")]
            public GuestCounts GuestCounts { get; set; }
        }

        [Serializable()]
        [XmlRoot("RoomType")]
        public class RoomType
        {
            [XmlAttribute("RoomTypeCode")]
            public string RoomTypeCode { get; set; }

            [XmlElement("RoomDescription")]
            public Description RoomDescription { get; set; }
        }

        /// <summary>
        /// Has no XmlRoot and is reused for RoomDescription, RatePlanDescription and
        /// RateDescription. Each maps a Name attribute and a single Text child element.
        /// </summary>
        [Serializable()]
        public class Description
        {
            [XmlAttribute("Name")]
            public string Name { get; set; }

            [XmlElement("Text")]
            public string Text { get; set; }
        }

        [Serializable()]
        [XmlRoot("BasicPropertyInfo")]
        public class BasicPropertyInfo
        {
            [XmlAttribute("HotelCode")]
            public string HotelCode { get; set; }
        }

        [Serializable()]
        [XmlRoot("ResGuestRPH")]
        public class ResGuestRPH
        {
            [XmlAttribute("RPH")]
            public string RPH { get; set; }
        }

        [Serializable()]
        [XmlRoot("RatePlan")]
        public class RatePlan
        {
            [XmlAttribute("RatePlanCode")]
            public string RatePlanCode { get; set; }

            [XmlAttribute("RatePlanID")]
            public string RatePlanID { get; set; }

            [XmlElement("RatePlanDescription")]
            public Description RatePlanDescription { get; set; }
        }

        [Serializable()]
        [XmlRoot("RoomRate")]
        public class RoomRate
        {
            [XmlAttribute("RoomTypeCode")]
            public string RoomTypeCode { get; set; }

            [XmlAttribute("RatePlanCode")]
            public string RatePlanCode { get; set; }

            [XmlAttribute("RatePlanID")]
            public string RatePlanID { get; set; }

            /// <summary>
            /// A string, not a number, so a value such as "2" must be parsed before it is used in
            /// any price or count arithmetic.
            /// </summary>
            [XmlAttribute("NumberOfUnits")]
            public string NumberOfUnits { get; set; }

            [XmlArray("Rates")]
            [XmlArrayItem(typeof(Rate), ElementName = "Rate")]
            public List<Rate> List_Raten { get; set; }
        }

        [Serializable()]
        [XmlRoot("Rate")]
        public class Rate
        {
            [XmlAttribute("EffectiveDate")]
            public string EffectiveDate { get; set; }

            [XmlAttribute("ExpireDate")]
            public string ExpireDate { get; set; }

            /// <summary>
            /// Also left as text, so any multiplication of rate amounts by this value happens
            /// outside these classes.
            /// </summary>
            [XmlAttribute("UnitMultiplier")]
            public string UnitMultiplier { get; set; }

            [XmlElement("RateDescription")]
            public Description RateDescription { get; set; }

            [XmlElement("Base")]
            public Total Base { get; set; }

            [XmlElement("Total")]
            public Total Total { get; set; }
        }

        [Serializable()]
        [XmlRoot("GuestCounts")]
        public class GuestCounts
        {
            /// <summary>
            /// Not converted to bool, so a caller compares the raw attribute text.
            /// </summary>
            [XmlAttribute("IsPerRoom")]
            public string IsPerRoom { get; set; }

            /// <summary>
            /// Unlike the XmlArray properties elsewhere, XmlElement on a list maps repeated
            /// GuestCount elements directly under GuestCounts with no extra wrapper; two GuestCount
            /// children give a list of two. Count stays a string, so totalling guests needs
            /// parsing.
            /// </summary>
            [XmlElement("GuestCount")]
            public List<GuestCount> List_GaesteAnzahl { get; set; }
        }

        [Serializable()]
        [XmlRoot("GuestCount")]
        public class GuestCount
        {
            [XmlAttribute("AgeQualifyingCode")]
            public string AgeQualifyingCode { get; set; }

            [XmlAttribute("Count")]
            public string Count { get; set; }
        }

        [Serializable()]
        [XmlRoot("ResGuest")]
        public class ResGuest
        {
            [XmlAttribute("ResGuestRPH")]
            public string ResGuestRPH { get; set; }

            [XmlAttribute("Age")]
            public string Age { get; set; }

            [XmlAttribute("AgeQualifyingCode")]
            public string AgeQualifyingCode { get; set; }

            /// <summary>
            /// Uses the same ProfileInfo chain as ResGlobalInfo, so guest names and contacts are
            /// read through the same null checks as the booker's profile.
            /// </summary>
            [XmlArray("Profiles")]
            [XmlArrayItem(typeof(ProfileInfo), ElementName = "ProfileInfo")]
            public List<ProfileInfo> List_Profiles { get; set; }
        }

        [Serializable()]
        [XmlRoot("Service")]
        public class Service
        {
            [XmlAttribute("ID")]
            public string ID { get; set; }

            [XmlAttribute("ServiceRPH")]
            public string ServiceRPH { get; set; }

            [XmlAttribute("ServiceInventoryCode")]
            public string ServiceInventoryCode { get; set; }

            [XmlAttribute("ServicePricingType")]
            public string ServicePricingType { get; set; }

            [XmlAttribute("Quantity")]
            public string Quantity { get; set; }

            /// <summary>
            /// Price reuses Total for Base and Total, with NumberOfUnits as an unparsed attribute
            /// on the price itself.
            /// </summary>
            [XmlElement("Price")]
            public Price Price { get; set; }

            [XmlElement("ServiceDetails")]
            public ServiceDetails ServiceDetails { get; set; }
        }

        [Serializable()]
        [XmlRoot("Price")]
        public class Price
        {
            [XmlAttribute("NumberOfUnits")]
            public string NumberOfUnits { get; set; }

            [XmlElement("Base")]
            public Total Base { get; set; }

            [XmlElement("Total")]
            public Total Total { get; set; }
        }

        [Serializable()]
        [XmlRoot("ServiceDetails")]
        public class ServiceDetails
        {
            /// <summary>
            /// Reuses Comment, so service comments and reservation comments share one shape: a
            /// single Text element each.
            /// </summary>
            [XmlArray("Comments")]
            [XmlArrayItem(typeof(Comment), ElementName = "Comment")]
            public List<Comment> List_Kommentare { get; set; }
        }
    }
}
