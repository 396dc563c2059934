//------------------------------------------------------------------------------
// Webverweis auf den HSV-Webservice von HRS (Raten, Verfügbarkeiten, Kategorien, Gruppen, Reservierungen).
// Die Adresse des Dienstes ist die Einstellung "HrsServiceUrl" (appSettings).
// Enthält nur die Operationen und Nachrichten-Elemente, die Connect.Portal.HRS und Admin...Portal.HRSFunctions nutzen.
//------------------------------------------------------------------------------

using System;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.WebReferences.WebService_HRS
{
    /// <summary>
    /// The binding and every message type in this file take their XML namespace from this one
    /// constant, so requests are written and responses read in the same namespace; if it differs
    /// from the service's namespace, incoming elements are not matched and the fields keep their
    /// defaults.
    /// </summary>
    internal static class HSVNamespace
    {
        /// <summary>
        /// XML-Namensraum der HSV-Nachrichten (Target-Namespace des Dienstes)
        /// </summary>
        public const string sNamespace = "urn:IxneDex:WebReferences:HRS:HSV";
    }

    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "HSVServiceSoapBinding", Namespace = HSVNamespace.sNamespace)]
    public partial class HSVService : SoapHttpClientProtocol
    {
        /// <summary>
        /// Reads the endpoint per instance from appSettings; when the key is missing the Url
        /// property is left as the base class has it, while an empty value is assigned as it is.
        /// </summary>
        public HSVService()
        {
            string sUrl = ConfigurationManager.AppSettings["HrsServiceUrl"];
            if (sUrl != null)
            {
                Url = sUrl;
            }
        }

        /// <summary>
        /// Document/literal wrapped: the request object goes out inside an element named after the
        /// operation, with an empty SOAPAction; every operation below repeats this attribute
        /// pattern with its own response element name.
        /// </summary>
        [SoapDocumentMethod("", RequestNamespace = HSVNamespace.sNamespace, ResponseNamespace = HSVNamespace.sNamespace, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("HRSHSVLoginResponse")]
        public HRSHSVLoginResponse hsvLogin(HRSHSVLoginRequest HRSHSVLoginRequest)
        {
            // Invoke sends the call synchronously and blocks until the answer arrives; results[0]
            // is the deserialized response element, and a SOAP fault from the service reaches the
            // caller as a SoapException.
            object[] results = Invoke("hsvLogin", new object[] { HRSHSVLoginRequest });
            return (HRSHSVLoginResponse)results[0];
        }

        /// <summary>
        /// Closes the session that hsvLogin returned; the request carries only that session object
        /// and a locale.
        /// </summary>
        [SoapDocumentMethod("", RequestNamespace = HSVNamespace.sNamespace, ResponseNamespace = HSVNamespace.sNamespace, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("HRSHSVLogoutResponse")]
        public HRSHSVLogoutResponse hsvLogout(HRSHSVLogoutRequest HRSHSVLogoutRequest)
        {
            object[] results = Invoke("hsvLogout", new object[] { HRSHSVLogoutRequest });
            return (HRSHSVLogoutResponse)results[0];
        }

        /// <summary>
        /// Sends one rate for a date range under an open session; the response type has no members,
        /// so success shows only as the absence of an exception.
        /// </summary>
        [SoapDocumentMethod("", RequestNamespace = HSVNamespace.sNamespace, ResponseNamespace = HSVNamespace.sNamespace, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("HRSHSVRateSaveResponse")]
        public HRSHSVRateSaveResponse hsvRateSave(HRSHSVRateSaveRequest HRSHSVRateSaveRequest)
        {
            object[] results = Invoke("hsvRateSave", new object[] { HRSHSVRateSaveRequest });
            return (HRSHSVRateSaveResponse)results[0];
        }

        /// <summary>
        /// Same session-based pattern, for the availability and price details of one category over
        /// a date range.
        /// </summary>
        [SoapDocumentMethod("", RequestNamespace = HSVNamespace.sNamespace, ResponseNamespace = HSVNamespace.sNamespace, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("HRSHSVCategoryAvailabilitySaveResponse")]
        public HRSHSVCategoryAvailabilitySaveResponse hsvCategoryAvailabilitySave(HRSHSVCategoryAvailabilitySaveRequest HRSHSVCategoryAvailabilitySaveRequest)
        {
            object[] results = Invoke("hsvCategoryAvailabilitySave", new object[] { HRSHSVCategoryAvailabilitySaveRequest });
            return (HRSHSVCategoryAvailabilitySaveResponse)results[0];
        }

        /// <summary>
        /// Reads the category definitions under an open session.
        /// </summary>
        [SoapDocumentMethod("", RequestNamespace = HSVNamespace.sNamespace, ResponseNamespace = HSVNamespace.sNamespace, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("HRSHSVCategoriesResponse")]
        public HRSHSVCategoriesResponse hsvCategories(HRSHSVCategoriesRequest HRSHSVCategoriesRequest)
        {
            object[] results = Invoke("hsvCategories", new object[] { HRSHSVCategoriesRequest });
            return (HRSHSVCategoriesResponse)results[0];
        }

        /// <summary>
        /// Reads the groups under an open session, optionally filtered by the hot-deal flag of the
        /// request.
        /// </summary>
        [SoapDocumentMethod("", RequestNamespace = HSVNamespace.sNamespace, ResponseNamespace = HSVNamespace.sNamespace, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("HRSHSVGroupsResponse")]
        public HRSHSVGroupsResponse hsvGroups(HRSHSVGroupsRequest HRSHSVGroupsRequest)
        {
            object[] results = Invoke("hsvGroups", new object[] { HRSHSVGroupsRequest });
            return (HRSHSVGroupsResponse)results[0];
        }

        /// <summary>
        /// Adds a group under an open session; the empty response again signals success only by not
        /// throwing.
        /// </summary>
        [SoapDocumentMethod("", RequestNamespace = HSVNamespace.sNamespace, ResponseNamespace = HSVNamespace.sNamespace, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("HRSHSVGroupAddResponse")]
        public HRSHSVGroupAddResponse hsvGroupAdd(HRSHSVGroupAddRequest HRSHSVGroupAddRequest)
        {
            object[] results = Invoke("hsvGroupAdd", new object[] { HRSHSVGroupAddRequest });
            return (HRSHSVGroupAddResponse)results[0];
        }

        /// <summary>
        /// Unlike the other operations this one takes credentials and a hotel key directly, so it
        /// needs no prior hsvLogin.
        /// </summary>
        [SoapDocumentMethod("", RequestNamespace = HSVNamespace.sNamespace, ResponseNamespace = HSVNamespace.sNamespace, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("HRSHSVReservationInformationResponse")]
        public HRSHSVReservationInformationResponse hsvReservationInformation(HRSHSVReservationInformationRequest HRSHSVReservationInformationRequest)
        {
            object[] results = Invoke("hsvReservationInformation", new object[] { HRSHSVReservationInformationRequest });
            return (HRSHSVReservationInformationResponse)results[0];
        }
    }

    #region Allgemein

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSLocale
    {
        /// <summary>
        /// The codes are plain strings; nothing in this client checks them against any code list.
        /// </summary>
        public string iso3Country;
        public string iso3Language;
        public string isoCurrency;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSCredentials
    {
        /// <summary>
        /// Sent as plain strings in the login and reservation-information requests.
        /// </summary>
        public string clientType;
        public string clientKey;
        public string clientPassword;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVSession
    {
        /// <summary>
        /// Opaque id returned by hsvLogin and passed back in every session-based request; the
        /// client keeps no session state of its own.
        /// </summary>
        public string sessionId;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVWeekRateDays
    {
        /// <summary>
        /// Each flag has no Specified companion and is always written, so a new instance, with
        /// every flag false, sends a week with no day selected.
        /// </summary>
        public bool monday;
        public bool tuesday;
        public bool wednesday;
        public bool thursday;
        public bool friday;
        public bool saturday;
        public bool sunday;
    }

    #endregion

    #region hsvLogin / hsvLogout

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVLoginRequest
    {
        /// <summary>
        /// Credentials and hotelKey are exchanged here for the session that the rate, category and
        /// group requests then carry.
        /// </summary>
        public HRSCredentials credentials;
        public HRSLocale locale;
        public string hotelKey;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVLoginResponse
    {
        public HRSHSVSession session;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVLogoutRequest
    {
        /// <summary>
        /// The session must be the one from hsvLogin; after logout it should not be reused in
        /// further requests.
        /// </summary>
        public HRSLocale locale;
        public HRSHSVSession session;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVLogoutResponse
    {
    }

    #endregion

    #region hsvRateSave

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVRateSaveRequest
    {
        /// <summary>
        /// Every session-based request carries locale and session in this same order of members.
        /// </summary>
        public HRSLocale locale;
        public HRSHSVSession session;
        public HRSHSVRate rate;
        /// <summary>
        /// DataType "date" writes only the calendar day as xs:date, so the time part of from and to
        /// is lost in both directions.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime from;
        [XmlElement(DataType = "date")]
        public DateTime to;
        /// <summary>
        /// A plain bool with no Specified companion, so false is written explicitly when it is left
        /// unset.
        /// </summary>
        public bool removeOtherRates;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVRateSaveResponse
    {
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVRate
    {
        /// <summary>
        /// Value members such as rateGroup are always written, 0 when unset, while any extension
        /// left null is omitted from the XML entirely.
        /// </summary>
        public int rateGroup;
        public string rateType;
        public HRSHSVRoom room;
        public HRSHSVHRSRateExtension hrsRateExtension;
        public HRSHSVSeasonRateExtension seasonRateExtension;
        public HRSHSVTradeShowRateExtension tradeShowRateExtension;
        public HRSHSVHotDealRateExtension hotDealRateExtension;
        public HRSHSVSpecialRateExtension specialRateExtension;
        public HRSHSVWeekendRateExtension weekendRateExtension;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVRoom
    {
        public string roomType;
        /// <summary>
        /// price is written only while priceSpecified is true, and on reading priceSpecified
        /// becomes true when the element was present; setting price alone sends no price.
        /// </summary>
        public decimal price;
        [XmlIgnore]
        public bool priceSpecified;
        /// <summary>
        /// availableRooms and freeSale have no Specified flag, so 0 and false are sent when they
        /// are not set.
        /// </summary>
        public int availableRooms;
        public bool freeSale;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVHRSRateExtension
    {
        public bool exclusiveRate;
        public string breakfastType;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVSeasonRateExtension
    {
        /// <summary>
        /// Like the other extensions, its int and bool members are always written, and the string
        /// codes are passed through without any check.
        /// </summary>
        public bool exclusiveRate;
        public string boardType;
        public string reservationMode;
        public int minimumStay;
        public bool cancelable;
        public string cancellationDeadlineType;
        /// <summary>
        /// A null day set is omitted from the XML, which differs from sending an instance with
        /// every day false.
        /// </summary>
        public HRSHSVWeekRateDays arrivalDays;
        public HRSHSVWeekRateDays reservableDays;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVTradeShowRateExtension
    {
        public bool exclusiveRate;
        public string breakfastType;
        public string reservationMode;
        public int minimumStay;
        public bool cancelable;
        public string cancellationDeadlineType;
        public HRSHSVWeekRateDays arrivalDays;
        public HRSHSVWeekRateDays reservableDays;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVHotDealRateExtension
    {
        public string boardType;
        public string reservationMode;
        public int minimumStay;
        /// <summary>
        /// Deadlines are counted in days and fees in percent as plain ints; each one is sent even
        /// when 0, and no range is enforced here.
        /// </summary>
        public int reservationDeadlineDays;
        public bool cancelable;
        public int cancellationDeadlineDays;
        public int cancellationFeePercent;
        public int prepayFeePercent;
        public HRSHSVWeekRateDays arrivalDays;
        public HRSHSVWeekRateDays reservableDays;
    }

    /// <summary>
    /// Wird von IxneDex nicht befüllt (immer null)
    /// </summary>
    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVSpecialRateExtension
    {
    }

    /// <summary>
    /// Wird von IxneDex nicht befüllt (immer null)
    /// </summary>
    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVWeekendRateExtension
    {
    }

    #endregion

    #region hsvCategoryAvailabilitySave

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVCategoryAvailabilitySaveRequest
    {
        public HRSLocale locale;
        public HRSHSVSession session;
        /// <summary>
        /// A request holds exactly one category, so several categories need one call each.
        /// </summary>
        public HRSHSVCategoryAvailability categoryAvailability;
        /// <summary>
        /// Date-only like the rate request: the time part of from and to is not sent.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime from;
        [XmlElement(DataType = "date")]
        public DateTime to;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVCategoryAvailabilitySaveResponse
    {
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVCategoryAvailability
    {
        /// <summary>
        /// Price-detail members left null are omitted, so only the details that were set reach the
        /// service.
        /// </summary>
        public string categoryType;
        public HRSHSVCategoryRoom categoryRoom;
        public HRSHSVCategoryPriceDetail categoryPriceDetail;
        public HRSHSVEconomyCategoryPriceDetail economyCategoryPriceDetail;
        public HRSHSVExtraBedCategoryPriceDetail extraBedCategoryPriceDetail;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVCategoryRoom
    {
        /// <summary>
        /// availableRooms and freeSale are always written, 0 and false when unset.
        /// </summary>
        public string roomType;
        public int availableRooms;
        public bool freeSale;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVCategoryPriceDetail
    {
        /// <summary>
        /// Each surcharge is sent only while its Specified flag is true, so a surcharge of 0 can be
        /// sent on purpose while an unset one is left out.
        /// </summary>
        public decimal surchargeSingleRoom;
        [XmlIgnore]
        public bool surchargeSingleRoomSpecified;
        public decimal surchargeDoubleRoom;
        [XmlIgnore]
        public bool surchargeDoubleRoomSpecified;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVEconomyCategoryPriceDetail
    {
        /// <summary>
        /// Same Specified pattern for the absolute rebates per room type.
        /// </summary>
        public decimal rebateAbsoluteSingleRoom;
        [XmlIgnore]
        public bool rebateAbsoluteSingleRoomSpecified;
        public decimal rebateAbsoluteDoubleRoom;
        [XmlIgnore]
        public bool rebateAbsoluteDoubleRoomSpecified;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVExtraBedCategoryPriceDetail
    {
        /// <summary>
        /// Same Specified pattern for the extra-bed surcharge.
        /// </summary>
        public decimal surchargeAbsolute;
        [XmlIgnore]
        public bool surchargeAbsoluteSpecified;
    }

    #endregion

    #region hsvCategories

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVCategoriesRequest
    {
        /// <summary>
        /// Needs only locale and an open session.
        /// </summary>
        public HRSLocale locale;
        public HRSHSVSession session;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVCategoriesResponse
    {
        /// <summary>
        /// Items arrive as repeated "categories" elements directly inside the response, with no
        /// wrapper element around them.
        /// </summary>
        [XmlElement("categories")]
        public HRSHSVCategory[] categories;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVCategory
    {
        /// <summary>
        /// Detail members that are absent in the response stay null.
        /// </summary>
        public string categoryType;
        public HRSHSVCategoryDetail categoryDetail;
        public HRSHSVExtraBedCategoryDetail extraBedCategoryDetail;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVCategoryDetail
    {
        public string categoryAvailabilityType;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVExtraBedCategoryDetail
    {
        /// <summary>
        /// breakfastIncluded has no Specified flag, so an absent element reads as false.
        /// </summary>
        public string categoryAvailabilityType;
        public bool breakfastIncluded;
    }

    #endregion

    #region hsvGroups / hsvGroupAdd

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVGroupsRequest
    {
        public HRSLocale locale;
        public HRSHSVSession session;
        /// <summary>
        /// hotDealGroups is written only while hotDealGroupsSpecified is true; otherwise the
        /// element is left out of the request.
        /// </summary>
        public bool hotDealGroups;
        [XmlIgnore]
        public bool hotDealGroupsSpecified;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVGroupsResponse
    {
        /// <summary>
        /// Items arrive as repeated "groups" elements without a wrapper element.
        /// </summary>
        [XmlElement("groups")]
        public HRSHSVGroup[] groups;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVGroup
    {
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVGroupAddRequest
    {
        public HRSLocale locale;
        public HRSHSVSession session;
        /// <summary>
        /// Sent only while hotDealGroupSpecified is true, as in the groups request.
        /// </summary>
        public bool hotDealGroup;
        [XmlIgnore]
        public bool hotDealGroupSpecified;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVGroupAddResponse
    {
    }

    #endregion

    #region hsvReservationInformation

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVReservationInformationRequest
    {
        /// <summary>
        /// Carries credentials and hotelKey in place of a session.
        /// </summary>
        public HRSCredentials credentials;
        public HRSLocale locale;
        public string hotelKey;
        public string ipAddress;
        /// <summary>
        /// Without a date DataType this is written as a full dateTime including the time, and only
        /// while modificationTimestampSpecified is true.
        /// </summary>
        public DateTime modificationTimestamp;
        [XmlIgnore]
        public bool modificationTimestampSpecified;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVReservationInformationResponse
    {
        /// <summary>
        /// Processes arrive as repeated elements, each holding its own repeated reservations.
        /// </summary>
        [XmlElement("reservationsProcesses")]
        public HRSHSVReservationProcess[] reservationsProcesses;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVReservationProcess
    {
        public string reservationProcessKey;
        [XmlElement("reservations")]
        public HRSHSVReservation[] reservations;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVReservation
    {
        public string reservationKey;
        public string predecessorReservationKey;
        public string reservationStatus;
        /// <summary>
        /// With IsNullable, a null value is written as an empty element marked xsi:nil instead of
        /// being omitted, and a nil element reads back as null.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public DateTime? reservation;
        [XmlElement(IsNullable = true)]
        public DateTime? modificationTimestamp;
        /// <summary>
        /// from and to are date-only and may also be nil.
        /// </summary>
        [XmlElement(DataType = "date", IsNullable = true)]
        public DateTime? from;
        [XmlElement(DataType = "date", IsNullable = true)]
        public DateTime? to;
        /// <summary>
        /// adultCount and childCount are plain ints, so an absent element reads as 0.
        /// </summary>
        public int adultCount;
        public int childCount;
        public string bookedVia;
        public string reservationWish;
        public string paymentMethod;
        public HRSHSVAddress billingAddress;
        public HRSHSVPerson orderer;
        /// <summary>
        /// Guests and rates appear as repeated elements directly inside the reservation; the
        /// orderer and billing address are single elements.
        /// </summary>
        [XmlElement("guests")]
        public HRSHSVPerson[] guests;
        [XmlElement("rates")]
        public HRSHSVReservedRate[] rates;
        public HRSHSVPrice totalPrice;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVPerson
    {
        public string title;
        public string firstName;
        public string middleName;
        public string lastName;
        public string email;
        public string phone;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVAddress
    {
        public string company;
        public string title;
        public string firstName;
        public string middleName;
        public string lastName;
        public string street;
        public string postalCode;
        public string city;
        public string iso3Country;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVReservedRate
    {
        public string rateKey;
        public string categoryType;
        public string roomType;
        public string boardType;
        [XmlElement(IsNullable = true)]
        public int? rateColumn;
        public int reservedRates;
        [XmlElement(DataType = "date", IsNullable = true)]
        public DateTime? from;
        public HRSHSVPrice price;
    }

    [Serializable]
    [XmlType(Namespace = HSVNamespace.sNamespace)]
    public partial class HRSHSVPrice
    {
        /// <summary>
        /// amount reads as null when the element is nil; the currency code is carried separately as
        /// a string.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public decimal? amount;
        public string isoCurrency;
    }

    #endregion
}
