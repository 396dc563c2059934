/*
 * Describes the XML reply to a booking_get_rq request, for deserializing with XmlSerializer.
 * ReservierungenRS holds the record counters and the bookings list. Each Booking carries the same
 * fields as the request template, except that children, additional services and references are
 * nested lists of small item types instead of plain strings. All values are kept as strings, so
 * any parsing of numbers or dates is left to the code that consumes these objects. Properties have
 * no defaults: an element missing from the reply leaves its property null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.ImWeb
{
    /// <summary>
    /// Container class only; its nested types are referred to as booking_get_rs.ReservierungenRS,
    /// booking_get_rs.Booking and so on.
    /// </summary>
    public class booking_get_rs
    {
        /// <summary>
        /// The document element must be booking_get_rs in the namespace given here for
        /// XmlSerializer to accept it as this root type.
        /// </summary>
        [Serializable()]
        [XmlRoot("booking_get_rs", Namespace = "https://zimmer.im-web.de/Schnittstellen/xmlschema")]
        public class ReservierungenRS
        {
            /// <summary>
            /// The counters stay strings; an absent element leaves them null, not zero.
            /// </summary>
            [XmlElement("total_records")]
            public string sTotalRecords { get; set; }

            [XmlElement("first_record")]
            public string sFirstRecord { get; set; }

            [XmlElement("last_record")]
            public string sLastRecord { get; set; }

            /// <summary>
            /// Maps &lt;bookings&gt;&lt;booking …/&gt;&lt;/bookings&gt;. An absent bookings element
            /// leaves the list null, while a present but empty one yields an empty list, so callers
            /// must handle both cases.
            /// </summary>
            [XmlArray("bookings"), XmlArrayItem(typeof(Booking), ElementName = "booking")]
            public List<Booking> List_Booking { get; set; }
        }

        /// <summary>
        /// One booking. Most fields are flat strings that mirror the request's booking_data_get
        /// template.
        /// </summary>
        [Serializable()]
        [XmlRoot("booking")]
        public class Booking
        {
            /// <summary>
            /// The booking number comes from the number attribute of the booking element, not from
            /// a child element.
            /// </summary>
            [XmlAttribute("number")]
            public string sNumber { get; set; }

            [XmlElement("booking_type")]
            public string sBookingType { get; set; }

            [XmlElement("arrival_day")]
            public string sArrivalDay { get; set; }

            [XmlElement("departure_day")]
            public string sDepartureDay { get; set; }

            [XmlElement("arrival_time")]
            public string sArrivalTime { get; set; }

            [XmlElement("booking_time")]
            public string sBookingTime { get; set; }

            [XmlElement("status")]
            public string sStatus { get; set; }

            [XmlElement("adults")]
            public string sAdults { get; set; }

            /// <summary>
            /// Each child_item stands for a group of children, given by its age and count
            /// attributes, rather than for a single child; childs holds no text value here.
            /// </summary>
            [XmlArray("childs"), XmlArrayItem(typeof(Child), ElementName = "child_item")]
            public List<Child> List_Child { get; set; }

            [XmlElement("price")]
            public string sPrice { get; set; }

            [XmlElement("extra_charge")]
            public string sExtraCharge { get; set; }

            [XmlElement("currency")]
            public string sCurrency { get; set; }

            [XmlElement("vat")]
            public string sVat { get; set; }

            [XmlElement("commission")]
            public string sCommission { get; set; }

            [XmlElement("commission_vat")]
            public string sCommissionVat { get; set; }

            [XmlElement("down_payment")]
            public string sDownPayment { get; set; }

            [XmlElement("down_payment_day")]
            public string sDownPaymentDay { get; set; }

            [XmlElement("final_payment_day")]
            public string sFinalPaymentDay { get; set; }

            [XmlElement("system_fee")]
            public string sSystemFee { get; set; }

            [XmlElement("system_fee_currency")]
            public string sSystemFeeCurrency { get; set; }

            [XmlElement("rental_price")]
            public string sRentalPrice { get; set; }

            [XmlElement("notes")]
            public string sNotes { get; set; }

            [XmlElement("splitting_commission")]
            public string sSplittingCommission { get; set; }

            [XmlElement("on_site_services")]
            public string sOnSiteServices { get; set; }

            /// <summary>
            /// Each additional_service element becomes one AdditionalService whose child elements
            /// carry the as_ prefix.
            /// </summary>
            [XmlArray("additional_services"), XmlArrayItem(typeof(AdditionalService), ElementName = "additional_service")]
            public List<AdditionalService> List_AdditionalService { get; set; }

            [XmlElement("broker_fee")]
            public string sBrokerFee { get; set; }

            [XmlElement("broker_id")]
            public string sBrokerId { get; set; }

            [XmlElement("broker_name")]
            public string sBrokerName { get; set; }

            [XmlElement("broker_city_zip")]
            public string sBrokerCityZip { get; set; }

            [XmlElement("broker_city_name")]
            public string sBrokerCityName { get; set; }

            [XmlElement("broker_street")]
            public string sBrokerStreet { get; set; }

            [XmlElement("broker_phone")]
            public string sBrokerPhone { get; set; }

            [XmlElement("broker_fax")]
            public string sBrokerFax { get; set; }

            [XmlElement("broker_email")]
            public string sBrokerEmail { get; set; }

            [XmlElement("broker_homepage")]
            public string sBrokerHomepage { get; set; }

            [XmlElement("object_id")]
            public string sObjectId { get; set; }

            [XmlElement("object_name")]
            public string sObjectName { get; set; }

            [XmlElement("object_city_zip")]
            public string sObjectCityZip { get; set; }

            [XmlElement("object_city_name")]
            public string sObjectCityName { get; set; }

            [XmlElement("object_street")]
            public string sObjectStreet { get; set; }

            [XmlElement("object_homepage")]
            public string sObjectHomepage { get; set; }

            [XmlElement("object_phone")]
            public string sObjectPhone { get; set; }

            [XmlElement("object_fax")]
            public string sObjectFax { get; set; }

            [XmlElement("object_email")]
            public string sObjectEmail { get; set; }

            [XmlElement("object_commercial")]
            public string sObjectCommercial { get; set; }

            [XmlElement("category_id")]
            public string sCategoryId { get; set; }

            [XmlElement("category_name")]
            public string sCategoryName { get; set; }

            [XmlElement("room_id")]
            public string sRoomId { get; set; }

            /// <summary>
            /// sRommName maps the room_name element; the property name is used as it stands.
            /// </summary>
            [XmlElement("room_name")]
            public string sRommName { get; set; }

            [XmlElement("pm_down_payment")]
            public string sPmDownPayment { get; set; }

            [XmlElement("pm_final_payment")]
            public string sPmFinalPayment { get; set; }

            [XmlElement("pm_interim_payment")]
            public string sPmInterimPayment { get; set; }

            [XmlElement("pm_rental_price")]
            public string sPmRentalPrice { get; set; }

            [XmlElement("pm_cancellation_fee")]
            public string sPmCancellationFee { get; set; }

            [XmlElement("customer_number")]
            public string sCustomerNumber { get; set; }

            [XmlElement("customer_last_name")]
            public string sCustomerLastName { get; set; }

            [XmlElement("customer_first_name")]
            public string sCustomerFirstName { get; set; }

            [XmlElement("customer_salutation")]
            public string sCustomerSalutation { get; set; }

            [XmlElement("customer_country")]
            public string sCustomerCountry { get; set; }

            [XmlElement("customer_city_zip")]
            public string sCustomerCityZip { get; set; }

            [XmlElement("customer_city_name")]
            public string sCustomerCityName { get; set; }

            [XmlElement("customer_street")]
            public string sCustomerStreet { get; set; }

            [XmlElement("customer_phone")]
            public string sCustomerPhone { get; set; }

            [XmlElement("customer_fax")]
            public string sCustomerFax { get; set; }

            [XmlElement("customer_email")]
            public string sCustomerEmail { get; set; }

            [XmlElement("customer_mobile_phone")]
            public string sCustomerMobilePhone { get; set; }

            [XmlElement("customer_company")]
            public string sCustomerCompany { get; set; }

            [XmlElement("data_owner")]
            public string sDataOwner { get; set; }

            /// <summary>
            /// The booking's own last_change element. Its text is kept verbatim and is not
            /// converted to a DateTime.
            /// </summary>
            [XmlElement("last_change")]
            public string sLastChange { get; set; }

            [XmlElement("cancellation_day")]
            public string sCancellationDay { get; set; }

            [XmlElement("rate")]
            public string sRate { get; set; }

            [XmlElement("cancellation_reason")]
            public string sCancellationReason { get; set; }

            [XmlElement("cancellation_note")]
            public string sCancellationNote { get; set; }

            /// <summary>
            /// Each reference carries its data only in the system and type attributes; any text
            /// inside the element is not captured.
            /// </summary>
            [XmlArray("references"), XmlArrayItem(typeof(Reference), ElementName = "reference")]
            public List<Reference> List_Reference { get; set; }
        }

        /// <summary>
        /// Both values are attributes of child_item and stay strings, so count is not checked to be
        /// numeric.
        /// </summary>
        [Serializable()]
        [XmlRoot("child_item")]
        public class Child
        {
            [XmlAttribute("age")]
            public string sAge { get; set; }

            [XmlAttribute("count")]
            public string sCount { get; set; }
        }

        /// <summary>
        /// A priced extra on a booking; the element names differ from the property names by the as_
        /// prefix.
        /// </summary>
        [Serializable()]
        [XmlRoot("additional_service")]
        public class AdditionalService
        {
            [XmlElement("as_name")]
            public string sName { get; set; }

            [XmlElement("as_count")]
            public string sCount { get; set; }

            [XmlElement("as_price")]
            public string sPrice { get; set; }

            [XmlElement("as_vat")]
            public string sVat { get; set; }

            [XmlElement("as_commission")]
            public string sCommission { get; set; }

            [XmlElement("as_splitting_commission")]
            public string sSplittingCommission { get; set; }

            [XmlElement("as_shortcut")]
            public string sShortcut { get; set; }
        }

        /// <summary>
        /// A reference to the booking in another system, identified by the system and type
        /// attributes.
        /// </summary>
        [Serializable()]
        [XmlRoot("reference")]
        public class Reference
        {
            [XmlAttribute("system")]
            public string sSystem { get; set; }

            [XmlAttribute("type")]
            public string sType { get; set; }
        }
    }
}
