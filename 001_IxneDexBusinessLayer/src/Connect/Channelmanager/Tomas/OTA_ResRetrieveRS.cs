/*
 * Describes the OTA_ResRetrieveRS reply as nested classes for XmlSerializer, with BuchungenRS as
 * the root: a timestamp, a Success element and a ReservationsList of HotelReservation entries.
 * Each reservation splits into room stays, services with fees, and guests with customer profiles.
 * Room stays hold room types, rates with totals, guest counts, dates, property info and service
 * references. A global-info block adds further profiles, comments, the guarantee code and
 * reservation IDs. Every leaf value is a string, so amounts, counts, ages and timestamps must be
 * parsed by whoever reads the model. No class here has a constructor, so an element missing from
 * the XML leaves its property null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Tomas
{
    /// <summary>
    /// Container only; deserialization targets the nested BuchungenRS.
    /// </summary>
    public class OTA_ResRetrieveRS
    {
        public OTA_ResRetrieveRS()
        { }


        /// <summary>
        /// Only this class sets a namespace on its root, so a serializer for this type accepts the
        /// root element only in the OTA namespace and rejects any other.
        /// </summary>
        [Serializable()]
        [XmlRoot(ElementName = "OTA_ResRetrieveRS", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class BuchungenRS
        {
            [XmlAttribute("TimeStamp")]
            public string sTimeStamp { get; set; }

            /// <summary>
            /// Read as element text: an empty Success element yields an empty string, a missing one
            /// null, so the two cases can be told apart.
            /// </summary>
            [XmlElement("Success")]
            public string sSuccess { get; set; }

            /// <summary>
            /// The HotelReservation elements are read only inside a ReservationsList wrapper; such
            /// elements placed directly under the root are not mapped.
            /// </summary>
            [XmlArray("ReservationsList")]
            [XmlArrayItem(typeof(HotelReservation), ElementName = "HotelReservation")]
            public List<HotelReservation> List_HotelReservation { get; set; }
        }

        [Serializable()]
        [XmlRoot("HotelReservation")]
        public class HotelReservation
        {
            /// <summary>
            /// Timestamps and ResStatus stay raw attribute text; no date parsing or status mapping
            /// happens in this model.
            /// </summary>
            [XmlAttribute("CreateDateTime")]
            public string sCreateDateTime { get; set; }

            [XmlAttribute("LastModifyDateTime")]
            public string sLastModifyDateTime { get; set; }

            [XmlAttribute("ResStatus")]
            public string sResStatus { get; set; }

            [XmlArray("RoomStays")]
            [XmlArrayItem(typeof(RoomStay), ElementName = "RoomStay")]
            public List<RoomStay> List_RoomStay { get; set; }

            [XmlArray("Services")]
            [XmlArrayItem(typeof(Service), ElementName = "Service")]
            public List<Service> List_Service { get; set; }

            [XmlArray("ResGuests")]
            [XmlArrayItem(typeof(ResGuest), ElementName = "ResGuest")]
            public List<ResGuest> List_ResGuest { get; set; }

            [XmlElement("ResGlobalInfo")]
            public ResGlobalInfo ResGlobalInfo { get; set; }
        }

        [Serializable()]
        [XmlRoot("RoomStay")]
        public class RoomStay
        {            
            [XmlArray("RoomTypes")]
            [XmlArrayItem(typeof(RoomType), ElementName = "RoomType")]
            public List<RoomType> List_RoomType { get; set; }

            [XmlArray("RoomRates")]
            [XmlArrayItem(typeof(RoomRate), ElementName = "RoomRate")]
            public List<RoomRate> List_RoomRate { get; set; }

            [XmlElement("GuestCounts")]
            public GuestCounts GuestCounts { get; set; }

            /// <summary>
            /// Inside OTA_ResRetrieveRS the name TimeSpan refers to the nested class below and
            /// hides System.TimeSpan, so code added within this class that needs the system type
            /// must qualify it.
            /// </summary>
            [XmlElement("TimeSpan")]
            public TimeSpan TimeSpan { get; set; }

            /// <summary>
            /// The C# name differs from the XML name; the element read is BasicPropertyInfo.
            /// </summary>
            [XmlElement("BasicPropertyInfo")]
            public BasicPropertyInfo AllgemeineInfo { get; set; }

            /// <summary>
            /// Only the reference strings are held here; the services themselves sit in
            /// HotelReservation.List_Service, whose items carry a ServiceRPH attribute.
            /// </summary>
            [XmlArray("ServiceRPHs")]
            [XmlArrayItem(typeof(ServiceRPH), ElementName = "ServiceRPH")]
            public List<ServiceRPH> List_ServiceRPH { get; set; }
        }

        [Serializable()]
        [XmlRoot("RoomType")]
        public class RoomType
        {
            [XmlAttribute("RoomTypeCode")]
            public string sRoomTypeCode { get; set; }

            [XmlAttribute("NumberOfUnits")]
            public string sNumberOfUnits { get; set; }

            [XmlAttribute("IsRoom")]
            public string sIsRoom { get; set; }

            [XmlElement("RoomDescription")]
            public RoomDescription RoomDescription { get; set; }
        }

        [Serializable()]
        [XmlRoot("RoomDescription")]
        public class RoomDescription
        {
            [XmlAttribute("Name")]
            public string sName { get; set; }
        }

        [Serializable()]
        [XmlRoot("RoomRate")]
        public class RoomRate
        {
            [XmlAttribute("RoomTypeCode")]
            public string sRoomTypeCode { get; set; }

            [XmlAttribute("NumberOfUnits")]
            public string sNumberOfUnits { get; set; }

            [XmlAttribute("RatePlanCode")]
            public string sRatePlanCode { get; set; }

            [XmlElement("RoomRateDescription")]
            public RoomRateDescription RoomRateDescription { get; set; }

            [XmlElement("Total")]
            public Total Total { get; set; }
        }

        [Serializable()]
        [XmlRoot("RoomRateDescription")]
        public class RoomRateDescription
        {
            [XmlAttribute("Name")]
            public string sName { get; set; }
        }

        [Serializable()]
        [XmlRoot("Total")]
        public class Total
        {
            /// <summary>
            /// Amount, decimal places and currency arrive as separate strings; nothing in this
            /// model converts or checks them.
            /// </summary>
            [XmlAttribute("AmountAfterTax")]
            public string sAmountAfterTax { get; set; }

            [XmlAttribute("DecimalPlaces")]
            public string sDecimalPlaces { get; set; }

            [XmlAttribute("CurrencyCode")]
            public string sCurrencyCode { get; set; }
        }

        [Serializable()]
        [XmlRoot("GuestCounts")]
        public class GuestCounts
        {
            [XmlAttribute("IsPerRoom")]
            public string sIsPerRoom { get; set; }

            /// <summary>
            /// XmlElement on a list means GuestCount elements sit directly inside GuestCounts
            /// without a wrapper, unlike the XmlArray lists elsewhere; each such element adds one
            /// entry.
            /// </summary>
            [XmlElement("GuestCount")]
            public List<GuestCount> List_GuestCount { get; set; }
        }

        [Serializable()]
        [XmlRoot("GuestCount")]
        public class GuestCount
        {
            [XmlAttribute("Age")]
            public string sAge { get; set; }

            [XmlAttribute("Count")]
            public string sCount { get; set; }
        }

        [Serializable()]
        [XmlRoot("TimeSpan")]
        public class TimeSpan
        {
            [XmlAttribute("Start")]
            public string sStart { get; set; }

            [XmlAttribute("End")]
            public string sEnd { get; set; }
        }

        [Serializable()]
        [XmlRoot("BasicPropertyInfo")]
        public class BasicPropertyInfo
        {
            [XmlAttribute("HotelCode")]
            public string sHotelCode { get; set; }

            [XmlAttribute("BrandCode")]
            public string sBrandCode { get; set; }

            [XmlAttribute("BrandName")]
            public string sBrandName { get; set; }
        }

        [Serializable()]
        [XmlRoot("ServiceRPH")]
        public class ServiceRPH
        {
            [XmlAttribute("RPH")]
            public string sRPH { get; set; }
        }

        [Serializable()]
        [XmlRoot("Service")]
        public class Service
        {
            [XmlAttribute("ServiceRPH")]
            public string sServiceRPH { get; set; }

            [XmlAttribute("ServiceInventoryCode")]
            public string sServiceInventoryCode { get; set; }

            [XmlElement("ServiceDetails")]
            public ServiceDetails ServiceDetails { get; set; }
        }

        [Serializable()]
        [XmlRoot("ServiceDetails")]
        public class ServiceDetails
        {
            [XmlArray("Fees")]
            [XmlArrayItem(typeof(Fee), ElementName = "Fee")]
            public List<Fee> List_Fee { get; set; }
        }

        [Serializable()]
        [XmlRoot("Fee")]
        public class Fee
        {
            /// <summary>
            /// Property and XML names differ: the Amount attribute is read into sBetrag.
            /// </summary>
            [XmlAttribute("Amount")]
            public string sBetrag { get; set; }
        }

        [Serializable()]
        [XmlRoot("ResGuest")]
        public class ResGuest
        {
            /// <summary>
            /// The same ProfileInfo type serves guest profiles here and reservation-level profiles
            /// in ResGlobalInfo, both under a Profiles wrapper.
            /// </summary>
            [XmlArray("Profiles")]
            [XmlArrayItem(typeof(ProfileInfo), ElementName = "ProfileInfo")]
            public List<ProfileInfo> List_ProfileInfo { get; set; }
        }

        [Serializable()]
        [XmlRoot("ProfileInfo")]
        public class ProfileInfo
        {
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

            [XmlElement("Address")]
            public Address Address { get; set; }

            /// <summary>
            /// Email, like GivenName and Surname, is read from a child element's text, not from an
            /// attribute.
            /// </summary>
            [XmlElement("Email")]
            public string sEmail { get; set; }
        }

        [Serializable()]
        [XmlRoot("PersonName")]
        public class PersonName
        {
            [XmlAttribute("NameType")]
            public string sNameType { get; set; }

            [XmlElement("GivenName")]
            public string sGivenName { get; set; }

            [XmlElement("Surname")]
            public string sSurname { get; set; }
        }

        [Serializable()]
        [XmlRoot("Address")]
        public class Address
        {
            [XmlElement("AddressLine")]
            public string sAddressLine { get; set; }

            [XmlElement("CityName")]
            public string sCityName { get; set; }

            [XmlElement("PostalCode")]
            public string sPostalCode { get; set; }

            /// <summary>
            /// Only the Code attribute of CountryName is mapped; any text content of that element
            /// is not kept.
            /// </summary>
            [XmlElement("CountryName")]
            public CountryName CountryName { get; set; }
        }

        [Serializable()]
        [XmlRoot("CountryName")]
        public class CountryName
        {
            [XmlAttribute("Code")]
            public string sCode { get; set; }
        }


        [Serializable()]
        [XmlRoot("ResGlobalInfo")]
        public class ResGlobalInfo
        {
            [XmlArray("Profiles")]
            [XmlArrayItem(typeof(ProfileInfo), ElementName = "ProfileInfo")]
            public List<ProfileInfo> List_ProfileInfo { get; set; }

            [XmlArray("Comments")]
            [XmlArrayItem(typeof(Comment), ElementName = "Comment")]
            public List<Comment> List_Comment { get; set; }

            [XmlElement("Guarantee")]
            public Guarantee Guarantee { get; set; }

            /// <summary>
            /// A reservation can carry several IDs; the list keeps all of them in document order
            /// without choosing one.
            /// </summary>
            [XmlArray("HotelReservationIDs")]
            [XmlArrayItem(typeof(HotelReservationID), ElementName = "HotelReservationID")]
            public List<HotelReservationID> List_HotelReservationID { get; set; }
        }

        [Serializable()]
        [XmlRoot("Comment")]
        public class Comment
        {
            /// <summary>
            /// Each Comment contributes only the text of its Text child.
            /// </summary>
            [XmlElement("Text")]
            public string sText { get; set; }
        }

        [Serializable()]
        [XmlRoot("Guarantee")]
        public class Guarantee
        {
            [XmlAttribute("GuaranteeCode")]
            public string sGuaranteeCode { get; set; }
        }

        [Serializable()]
        [XmlRoot("HotelReservationID")]
        public class HotelReservationID
        {
            [XmlAttribute("ResID_Value")]
            public string sResID_Value { get; set; }

            [XmlAttribute("ResID_Date")]
            public string sResID_Date { get; set; }

            [XmlAttribute("ResID_Source")]
            public string sResID_Source { get; set; }

            [XmlAttribute("ResID_SourceContext")]
            public string sResID_SourceContext { get; set; }
        }
    }
}
