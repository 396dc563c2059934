/*
 * Defines the XML request body for fetching bookings from the channel manager's booking interface.
 * An instance of ReservierungenRQ is serialized with XmlSerializer into a booking_get_rq document
 * with three sections: authentication, a filter on last change time, and a booking_data_get block.
 * Authentication values sit in plain string fields and are written through wrapper properties as
 * CDATA sections. Get_Reservierungen builds one request per hotel, filling the credentials and the
 * filter start. It leaves the booking block at its constructor default, so every child element in
 * that block goes out empty.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.ImWeb
{
    /// <summary>
    /// Serves only as a container that groups the request types; callers refer to them as
    /// booking_get_rq.ReservierungenRQ, booking_get_rq.Filter and so on.
    /// </summary>
    public class booking_get_rq
    {
        /// <summary>
        /// Root of the serialized request. Its XmlRoot attribute supplies the element name and
        /// namespace for the document element, because this is the type handed to the
        /// XmlSerializer.
        /// </summary>
        [Serializable()]
        [XmlRoot("booking_get_rq", Namespace = "https://zimmer.im-web.de/Schnittstellen/xmlschema")]
        public class ReservierungenRQ
        {
            /// <summary>
            /// Creates all three sections so that a bare instance never serializes with a section
            /// missing. An object initializer runs after this constructor and replaces only the
            /// sections it names. Get_Reservierungen sets Authentication and Filter, so BookingData
            /// keeps the instance made here.
            /// </summary>
            public ReservierungenRQ()
            {
                Authentication = new Authentication();
                Filter = new Filter();
                BookingData = new BookingData();
            }

            [XmlElement("authentication")]
            public Authentication Authentication { get; set; }
            [XmlElement("filter")]
            public Filter Filter { get; set; }
            /// <summary>
            /// The element is named booking_data_get even though the property is called
            /// BookingData.
            /// </summary>
            [XmlElement("booking_data_get")]
            public BookingData BookingData { get; set; }
        }

        /// <summary>
        /// The XmlRoot name here matters only if Authentication is serialized on its own; inside
        /// the request, the XmlElement name on the parent property decides the tag.
        /// </summary>
        [Serializable()]
        [XmlRoot("authentication")]
        public class Authentication
        {
            /// <summary>
            /// The raw values are hidden from the serializer so that each one is written once,
            /// through its CDATA wrapper property below, and not also as a plain element.
            /// </summary>
            [XmlIgnore()]
            public string sCdataCompany;
            [XmlIgnore()]
            public string sCdataUser;
            [XmlIgnore()]
            public string sCdataPassword;
            [XmlIgnore()]
            public string sCdataAccessToken;

            /// <summary>
            /// Each read builds a new CDATA node from a throwaway XmlDocument, so the value is
            /// written verbatim inside a CDATA section instead of being entity-escaped. For
            /// example, A&amp;B is sent as &lt;![CDATA[A&amp;B]]&gt; rather than A&amp;amp;B.
            /// </summary>
            [XmlElement("company")]
            public XmlCDataSection Company
            {
                get
                {
                    return new XmlDocument().CreateCDataSection(sCdataCompany);
                }
                // Used when deserializing: copies the text of the CDATA section back into the raw
                // field.
                set
                {
                    sCdataCompany = value.Value;
                }
            }

            /// <summary>
            /// Same CDATA wrapping as Company, backed by sCdataUser.
            /// </summary>
            [XmlElement("user")]
            public XmlCDataSection User
            {
                get
                {
                    return new XmlDocument().CreateCDataSection(sCdataUser);
                }
                set
                {
                    sCdataUser = value.Value;
                }
            }

            /// <summary>
            /// Same CDATA wrapping, backed by sCdataPassword. Get_Reservierungen overwrites that
            /// field with a mask after sending, before it serializes the request again for logging.
            /// </summary>
            [XmlElement("password")]
            public XmlCDataSection Password
            {
                get
                {
                    return new XmlDocument().CreateCDataSection(sCdataPassword);
                }
                set
                {
                    sCdataPassword = value.Value;
                }
            }

            /// <summary>
            /// Same CDATA wrapping, backed by sCdataAccessToken. Get_Reservierungen does not set
            /// this field.
            /// </summary>
            [XmlElement("access_token")]
            public XmlCDataSection AccessToken
            {
                get
                {
                    return new XmlDocument().CreateCDataSection(sCdataAccessToken);
                }
                set
                {
                    sCdataAccessToken = value.Value;
                }
            }
        }

        [Serializable()]
        [XmlRoot("filter")]
        public class Filter
        {
            /// <summary>
            /// Creates LastChange up front so that a default Filter already contains a last_change
            /// element.
            /// </summary>
            public Filter()
            {
                LastChange = new LastChange();
            }

            [XmlElement("last_change")]
            public LastChange LastChange { get; set; }
        }

        [Serializable()]
        [XmlRoot("last_change")]
        public class LastChange
        {
            /// <summary>
            /// Written as the start attribute of last_change. If it is null, the serializer omits
            /// the attribute. Get_Reservierungen fills it with the pattern yyyy-MM-ddTHH:mm:ss,
            /// where the T is copied literally; 9:05:03 in the morning becomes 09:05:03, because HH
            /// is the zero-padded 24-hour hour.
            /// </summary>
            [XmlAttribute("start")]
            public string sStart { get; set; }
        }

        /// <summary>
        /// A flat template of booking fields, all strings that default to "". An empty string makes
        /// XmlSerializer write an empty element, where a null would be skipped, so each tag below
        /// appears in the request. Childs, additional services and references are single strings
        /// here, whereas the response models them as lists.
        /// </summary>
        [Serializable()]
        [XmlRoot("booking_data_get")]
        public class BookingData
        {
            [XmlElement("booking_type")]
            public string sBookingType { get; set; } = "";

            [XmlElement("arrival_day")]
            public string sArrivalDay { get; set; } = "";

            [XmlElement("departure_day")]
            public string sDepartureDay { get; set; } = "";

            [XmlElement("arrival_time")]
            public string sArrivalTime { get; set; } = "";

            [XmlElement("booking_time")]
            public string sBookingTime { get; set; } = "";

            [XmlElement("status")]
            public string sStatus { get; set; } = "";

            [XmlElement("adults")]
            public string sAdults { get; set; } = "";

            [XmlElement("childs")]
            public string sChilds { get; set; } = "";

            [XmlElement("price")]
            public string sPrice { get; set; } = "";

            [XmlElement("extra_charge")]
            public string sExtraCharge { get; set; } = "";

            [XmlElement("currency")]
            public string sCurrency { get; set; } = "";

            [XmlElement("vat")]
            public string sVat { get; set; } = "";

            [XmlElement("commission")]
            public string sCommission { get; set; } = "";

            [XmlElement("commission_vat")]
            public string sCommissionVat { get; set; } = "";

            [XmlElement("down_payment")]
            public string sDownPayment { get; set; } = "";

            [XmlElement("down_payment_day")]
            public string sDownPaymentDay { get; set; } = "";

            [XmlElement("final_payment_day")]
            public string sFinalPaymentDay { get; set; } = "";

            [XmlElement("system_fee")]
            public string sSystemFee { get; set; } = "";

            [XmlElement("system_fee_currency")]
            public string sSystemFeeCurrency { get; set; } = "";

            [XmlElement("rental_price")]
            public string sRentalPrice { get; set; } = "";

            [XmlElement("notes")]
            public string sNotes { get; set; } = "";

            [XmlElement("splitting_commission")]
            public string sSplittingCommission { get; set; } = "";

            [XmlElement("on_site_services")]
            public string sOnSiteServices { get; set; } = "";

            [XmlElement("additional_services")]
            public string sAdditionalServices { get; set; } = "";

            [XmlElement("broker_fee")]
            public string sBrokerFee { get; set; } = "";

            [XmlElement("broker_id")]
            public string sBrokerId { get; set; } = "";

            [XmlElement("broker_name")]
            public string sBrokerName { get; set; } = "";

            [XmlElement("broker_city_zip")]
            public string sBrokerCityZip { get; set; } = "";

            [XmlElement("broker_city_name")]
            public string sBrokerCityName { get; set; } = "";

            [XmlElement("broker_street")]
            public string sBrokerStreet { get; set; } = "";

            [XmlElement("broker_phone")]
            public string sBrokerPhone { get; set; } = "";

            [XmlElement("broker_fax")]
            public string sBrokerFax { get; set; } = "";

            [XmlElement("broker_email")]
            public string sBrokerEmail { get; set; } = "";

            [XmlElement("broker_homepage")]
            public string sBrokerHomepage { get; set; } = "";

            [XmlElement("object_id")]
            public string sObjectId { get; set; } = "";

            [XmlElement("object_name")]
            public string sObjectName { get; set; } = "";

            [XmlElement("object_city_zip")]
            public string sObjectCityZip { get; set; } = "";

            [XmlElement("object_city_name")]
            public string sObjectCityName { get; set; } = "";

            [XmlElement("object_street")]
            public string sObjectStreet { get; set; } = "";

            [XmlElement("object_homepage")]
            public string sObjectHomepage { get; set; } = "";

            [XmlElement("object_phone")]
            public string sObjectPhone { get; set; } = "";

            [XmlElement("object_fax")]
            public string sObjectFax { get; set; } = "";

            [XmlElement("object_email")]
            public string sObjectEmail { get; set; } = "";

            [XmlElement("object_commercial")]
            public string sObjectCommercial { get; set; } = "";

            [XmlElement("category_id")]
            public string sCategoryId { get; set; } = "";

            [XmlElement("category_name")]
            public string sCategoryName { get; set; } = "";

            [XmlElement("room_id")]
            public string sRoomId { get; set; } = "";

            /// <summary>
            /// sRommName maps the room_name element; the property name is used as it stands.
            /// </summary>
            [XmlElement("room_name")]
            public string sRommName { get; set; } = "";

            [XmlElement("pm_down_payment")]
            public string sPmDownPayment { get; set; } = "";

            [XmlElement("pm_final_payment")]
            public string sPmFinalPayment { get; set; } = "";

            [XmlElement("pm_interim_payment")]
            public string sPmInterimPayment { get; set; } = "";

            [XmlElement("pm_rental_price")]
            public string sPmRentalPrice { get; set; } = "";

            [XmlElement("pm_cancellation_fee")]
            public string sPmCancellationFee { get; set; } = "";

            [XmlElement("customer_number")]
            public string sCustomerNumber { get; set; } = "";

            [XmlElement("customer_last_name")]
            public string sCustomerLastName { get; set; } = "";

            [XmlElement("customer_first_name")]
            public string sCustomerFirstName { get; set; } = "";

            [XmlElement("customer_salutation")]
            public string sCustomerSalutation { get; set; } = "";

            [XmlElement("customer_country")]
            public string sCustomerCountry { get; set; } = "";

            [XmlElement("customer_city_zip")]
            public string sCustomerCityZip { get; set; } = "";

            [XmlElement("customer_city_name")]
            public string sCustomerCityName { get; set; } = "";

            [XmlElement("customer_street")]
            public string sCustomerStreet { get; set; } = "";

            [XmlElement("customer_phone")]
            public string sCustomerPhone { get; set; } = "";

            [XmlElement("customer_fax")]
            public string sCustomerFax { get; set; } = "";

            [XmlElement("customer_email")]
            public string sCustomerEmail { get; set; } = "";

            [XmlElement("customer_mobile_phone")]
            public string sCustomerMobilePhone { get; set; } = "";

            [XmlElement("customer_company")]
            public string sCustomerCompany { get; set; } = "";

            [XmlElement("data_owner")]
            public string sDataOwner { get; set; } = "";

            /// <summary>
            /// This last_change is a child element of booking_data_get and is distinct from the
            /// last_change element under filter that carries the start attribute.
            /// </summary>
            [XmlElement("last_change")]
            public string sLastChange { get; set; } = "";

            [XmlElement("cancellation_day")]
            public string sCancellationDay { get; set; } = "";

            [XmlElement("rate")]
            public string sRate { get; set; } = "";

            [XmlElement("cancellation_reason")]
            public string sCancellationReason { get; set; } = "";

            [XmlElement("cancellation_note")]
            public string sCancellationNote { get; set; } = "";

            /// <summary>
            /// A plain string here; in the response, references is an array of reference items that
            /// carry attributes.
            /// </summary>
            [XmlElement("references")]
            public string sReferences { get; set; } = "";
        }
    }
}
