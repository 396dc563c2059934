/*
 * Defines the object model that XmlSerializer maps to and from a reservation-modification message.
 * Reservierungen is the root and holds HotelResModify entries, and each entry carries room stays,
 * services, guests and global info. Every class is a nested public type with public read/write
 * properties. Their XmlElement, XmlAttribute, XmlArray and XmlArrayItem attributes fix the XML
 * names, so the C# names can differ freely from the XML. Many constructors pre-create child
 * objects and lists, so those members are not null after deserialization even when their elements
 * are missing; PriceDetails, Taxes, the Tax list and GuaranteePayment are not pre-created and stay
 * null when absent. Amounts, dates and codes are kept as raw attribute or element text, and only
 * guest counts and ages are parsed, as int.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Portal.BookingCom
{
    /// <summary>
    /// Holds no data of its own and only groups the nested message types; the serialization root is
    /// the nested Reservierungen class, not this outer class.
    /// </summary>
    public class OTA_HotelResModifyNotifRQ
    {
        #region OTA_HotelResModifyNotifRQ
        /// <summary>
        /// Root type to hand to XmlSerializer. Its XmlRoot gives the element name
        /// OTA_HotelResModifyNotifRQ and the OTA namespace, so a document whose root element has a
        /// different name or namespace is rejected by Deserialize with an
        /// InvalidOperationException.
        /// </summary>
        [Serializable]
        [XmlRoot(Namespace = "http://www.opentravel.org/OTA/2003/05", ElementName = "OTA_HotelResModifyNotifRQ")]
        public class Reservierungen
        {
            /// <summary>
            /// Creating the list here means a message without a HotelResModifies element still
            /// yields an empty list, not null.
            /// </summary>
            public Reservierungen()
            {
                List_Reservierung = new List<Reservierung>();
            }

            /// <summary>
            /// XmlArray names the wrapper element and XmlArrayItem names each child, so the XML
            /// shape is HotelResModifies containing one HotelResModify per list entry, read in
            /// document order.
            /// </summary>
            [XmlArray("HotelResModifies")]
            [XmlArrayItem(typeof(Reservierung), ElementName = "HotelResModify")]
            public List<Reservierung> List_Reservierung { get; set; }
        }

        /// <summary>
        /// The XmlRoot here and on the other nested classes only matters if that class is itself
        /// given to XmlSerializer as root; inside the tree, element names come from the attribute
        /// on the referencing property. XmlSerializer does not need [Serializable]; it needs public
        /// types, a public parameterless constructor and public read/write properties.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "HotelResModify")]
        public class Reservierung
        {
            /// <summary>
            /// Pre-creates all four members so callers can add rooms, services and guests, or fill
            /// AllgemeineInformationen, without null checks. When serializing, these objects are
            /// non-null and are therefore written out, as empty elements if nothing was filled in.
            /// </summary>
            public Reservierung()
            {
                List_Zimmer = new List<Zimmer>();
                List_Service = new List<Service>();
                List_ResGuest = new List<ResGuest>();
                AllgemeineInformationen = new AllgemeineInformationen();
            }

            [XmlArray("RoomStays")]
            [XmlArrayItem(typeof(Zimmer), ElementName = "RoomStay")]
            public List<Zimmer> List_Zimmer { get; set; }

            [XmlArray("Services")]
            [XmlArrayItem(typeof(Service), ElementName = "Service")]
            public List<Service> List_Service { get; set; }

            [XmlArray("ResGuests")]
            [XmlArrayItem(typeof(ResGuest), ElementName = "ResGuest")]
            public List<ResGuest> List_ResGuest { get; set; }

            /// <summary>
            /// ResGlobalInfo has its own Comments, Total and GuestCounts, separate from those
            /// inside each RoomStay, so the same kinds of values can appear at both levels and
            /// nothing here reconciles them.
            /// </summary>
            [XmlElement("ResGlobalInfo")]
            public AllgemeineInformationen AllgemeineInformationen { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "RoomStay")]
        public class Zimmer
        {
            /// <summary>
            /// Every child object and list except PriceDetails is pre-created, so PriceDetails is
            /// the one child object of a RoomStay that is null when its element is missing.
            /// </summary>
            public Zimmer()
            {
                List_ZimmerTyp = new List<ZimmerTyp>();
                List_RatenPlan = new List<RatenPlan>();
                List_ZimmerRate = new List<ZimmerRate>();
                List_AnzahlGaeste = new List<AnzahlGaeste>();
                Total = new Total();
                AllgemeineInfo = new BasicPropertyInfo();
                List_ResGuestRPH = new List<ResGuestRPH>();
                List_Kommentar = new List<Kommentar>();
                List_SpecialRequest = new List<SpecialRequest>();
                List_ServiceRPH = new List<ServiceRPH>();
            }
            /// <summary>
            /// IndexNumber is stored as text and never parsed, so any value in the XML is accepted
            /// without error.
            /// </summary>
            [XmlAttribute("IndexNumber")]
            public string sReservierungsnummer { get; set; }

            [XmlArray("RoomTypes")]
            [XmlArrayItem(typeof(ZimmerTyp), ElementName = "RoomType")]
            public List<ZimmerTyp> List_ZimmerTyp { get; set; }

            [XmlArray("RatePlans")]
            [XmlArrayItem(typeof(RatenPlan), ElementName = "RatePlan")]
            public List<RatenPlan> List_RatenPlan { get; set; }

            [XmlArray("RoomRates")]
            [XmlArrayItem(typeof(ZimmerRate), ElementName = "RoomRate")]
            public List<ZimmerRate> List_ZimmerRate { get; set; }

            [XmlArray("GuestCounts")]
            [XmlArrayItem(typeof(AnzahlGaeste), ElementName = "GuestCount")]
            public List<AnzahlGaeste> List_AnzahlGaeste { get; set; }

            [XmlElement("Total")]
            public Total Total { get; set; }

            /// <summary>
            /// This PriceDetails and the Total above are independent properties, and nothing in
            /// these classes keeps their amounts consistent.
            /// </summary>
            [XmlElement("PriceDetails")]
            public PriceDetails PriceDetails { get; set; }

            [XmlElement("BasicPropertyInfo")]
            public BasicPropertyInfo AllgemeineInfo { get; set; }

            /// <summary>
            /// Only the RPH strings are stored. Nothing here links them to ResGuest.sResGuestRPH,
            /// so finding a room's guests means comparing these strings.
            /// </summary>
            [XmlArray("ResGuestRPHs")]
            [XmlArrayItem(typeof(ResGuestRPH), ElementName = "ResGuestRPH")]
            public List<ResGuestRPH> List_ResGuestRPH { get; set; }

            [XmlArray("Comments")]
            [XmlArrayItem(typeof(Kommentar), ElementName = "Comment")]
            public List<Kommentar> List_Kommentar { get; set; }

            [XmlArray("SpecialRequests")]
            [XmlArrayItem(typeof(SpecialRequest), ElementName = "SpecialRequest")]
            public List<SpecialRequest> List_SpecialRequest { get; set; }

            /// <summary>
            /// As with ResGuestRPHs, these strings are not resolved here; matching them to
            /// Service.sServiceRPH is a plain string comparison.
            /// </summary>
            [XmlArray("ServiceRPHs")]
            [XmlArrayItem(typeof(ServiceRPH), ElementName = "ServiceRPH")]
            public List<ServiceRPH> List_ServiceRPH { get; set; }
        }
        #endregion

        #region Total price
        /// <summary>
        /// GuestView and HotelView have identical members, so a RoomStay can carry two separate
        /// Total and Taxes pairs. Neither view is pre-created, so code reading them must allow for
        /// null.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "PriceDetails")]
        public class PriceDetails
        {
            [XmlElement("GuestView")]
            public GuestView GuestView { get; set; }

            [XmlElement("HotelView")]
            public HotelView HotelView { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "GuestView")]
        public class GuestView
        {
            [XmlElement("Total")]
            public Total Total { get; set; }

            [XmlElement("Taxes")]
            public Taxes Taxes { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "HotelView")]
        public class HotelView
        {
            [XmlElement("Total")]
            public Total Total { get; set; }

            [XmlElement("Taxes")]
            public Taxes Taxes { get; set; }
        }
        #endregion

        #region Zimmer
        [Serializable]
        [XmlRoot(ElementName = "RoomType")]
        public class ZimmerTyp
        {
            /// <summary>
            /// Pre-creating the description and both lists keeps ZimmerBeschreibung.sName readable
            /// without a null check; it is simply null when RoomDescription is missing.
            /// </summary>
            public ZimmerTyp()
            {
                ZimmerBeschreibung = new ZimmerBeschreibung();
                List_AdditionalDetail = new List<AdditionalDetail>();
                List_Amenity = new List<Amenity>();
            }

            /// <summary>
            /// Reads RoomTypeCode, while ZimmerRate.sMapping reads RatePlanCode, so the two
            /// properties named sMapping hold different codes.
            /// </summary>
            [XmlAttribute("RoomTypeCode")]
            public string sMapping { get; set; }

            [XmlElement("RoomDescription")]
            public ZimmerBeschreibung ZimmerBeschreibung { get; set; }

            [XmlArray("AdditionalDetails")]
            [XmlArrayItem(typeof(AdditionalDetail), ElementName = "AdditionalDetail")]
            public List<AdditionalDetail> List_AdditionalDetail { get; set; }

            [XmlArray("Amenities")]
            [XmlArrayItem(typeof(Amenity), ElementName = "Amenity")]
            public List<Amenity> List_Amenity { get; set; }                 // Ausstattung
        }

        [Serializable]
        [XmlRoot(ElementName = "RoomDescription")]
        public class ZimmerBeschreibung
        {
            [XmlAttribute("Name")]
            public string sName { get; set; }

            [XmlElement("Text")]
            public string sText { get; set; }

            /// <summary>
            /// MealPlan and MaxChildren are element text kept as strings; MaxChildren is not
            /// parsed, so a non-numeric value deserializes without error.
            /// </summary>
            [XmlElement("MealPlan")]
            public string sVerpflegung { get; set; }

            [XmlElement("MaxChildren")]
            public string sKinderMax { get; set; }
        }
        #endregion

        #region AdditionalDetail
        [Serializable]
        [XmlRoot(ElementName = "AdditionalDetail")]
        public class AdditionalDetail
        {
            /// <summary>
            /// The pre-created DetailDescription lets sText be read directly; it is null when the
            /// element has no Text child.
            /// </summary>
            public AdditionalDetail()
            {
                DetailDescription = new DetailDescription();
            }

            [XmlElement("DetailDescription")]
            public DetailDescription DetailDescription { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "DetailDescription")]
        public class DetailDescription
        {
            [XmlElement("Text")]
            public string sText { get; set; }
        }
        #endregion

        #region Ausstattung
        [Serializable]
        [XmlRoot(ElementName = "Amenity")]
        public class Amenity
        {
            /// <summary>
            /// XmlText maps the element's own text content rather than a child element, so an
            /// Amenity element containing x gives sText = x.
            /// </summary>
            [XmlText]
            public string sText { get; set; }
        }
        #endregion

        #region Rate plan
        [Serializable]
        [XmlRoot(ElementName = "RatePlan")]
        public class RatenPlan
        {
            /// <summary>
            /// RatenPlan, Kommission and KommissionInfo each pre-create the next level, so
            /// RatenPlan.Kommission.KommissionInfo.sGesamtBetrag can always be read and is null
            /// when no Commission element exists.
            /// </summary>
            public RatenPlan()
            {
                Kommission = new Kommission();
            }

            [XmlElement("Commission")]
            public Kommission Kommission { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "Commission")]
        public class Kommission
        {
            public Kommission()
            {
                KommissionInfo = new KommissionInfo();
            }

            [XmlElement("CommissionPayableAmount")]
            public KommissionInfo KommissionInfo { get; set; }
        }
        #endregion

        #region Kommissionsdetails
        [Serializable]
        [XmlRoot(ElementName = "CommissionPayableAmount")]
        public class KommissionInfo
        {
            /// <summary>
            /// Amount and DecimalPlaces are separate strings, and no scaling between them happens
            /// in these classes.
            /// </summary>
            [XmlAttribute("Amount")]
            public string sGesamtBetrag { get; set; }

            [XmlAttribute("DecimalPlaces")]
            public string sDezimalstellen { get; set; }

            [XmlAttribute("CurrencyCode")]
            public string sWaehrung { get; set; }
        }
        #endregion

        #region RoomRate
        [Serializable]
        [XmlRoot(ElementName = "RoomRate")]
        public class ZimmerRate
        {
            public ZimmerRate()
            {
                List_Rate = new List<Rate>();
            }

            /// <summary>
            /// EffectiveDate stays a string with no date parsing, so any ordering or comparison of
            /// rates by date must parse it first.
            /// </summary>
            [XmlAttribute("EffectiveDate")]
            public string sDatum { get; set; }

            /// <summary>
            /// Holds RatePlanCode, not the room type code held by ZimmerTyp.sMapping.
            /// </summary>
            [XmlAttribute("RatePlanCode")]
            public string sMapping { get; set; }

            /// <summary>
            /// One Rate per entry; each Rate pre-creates its own Total.
            /// </summary>
            [XmlArray("Rates")]
            [XmlArrayItem(typeof(Rate), ElementName = "Rate")]
            public List<Rate> List_Rate { get; set; }
        }

        #endregion

        #region Rate
        [Serializable]
        [XmlRoot(ElementName = "Rate")]
        public class Rate
        {
            public Rate()
            {
                Total = new Total();
            }

            [XmlElement("Total")]
            public Total Total { get; set; }
        }
        #endregion

        #region Total
        [Serializable]
        [XmlRoot(ElementName = "Total")]
        public class Total
        {
            /// <summary>
            /// All four attributes are independent strings, so gross, net, decimal places and
            /// currency may each be null on their own.
            /// </summary>
            [XmlAttribute("AmountAfterTax")]
            public string sBetragBrutto { get; set; }

            [XmlAttribute("AmountBeforeTax")]
            public string sBetragNetto { get; set; }

            [XmlAttribute("DecimalPlaces")]
            public string sDezimalstellen { get; set; }

            [XmlAttribute("CurrencyCode")]
            public string sWaehrung { get; set; }

            /// <summary>
            /// Not pre-created, so Total.Taxes is null when absent, even where the owning class
            /// pre-creates the Total itself.
            /// </summary>
            [XmlElement("Taxes")]
            public Taxes Taxes { get; set; }
        }
        
        [Serializable]
        [XmlRoot(ElementName = "Taxes")]
        public class Taxes
        {
            [XmlAttribute("Amount")]
            public string sBetrag { get; set; }

            [XmlAttribute("DecimalPlaces")]
            public string sDezimalstellen { get; set; }

            [XmlAttribute("CurrencyCode")]
            public string sWaehrung { get; set; }

            /// <summary>
            /// Without XmlArrayItem, each item element is named after the type, Tax, so the
            /// expected shape is a Tax wrapper holding Tax elements. The list is not pre-created
            /// and stays null when the wrapper is missing.
            /// </summary>
            [XmlArray("Tax")]
            public List<Tax> List_Tax { get; set; }
        }
        
        [Serializable]
        [XmlRoot(ElementName = "Tax")]
        public class Tax
        {
            [XmlAttribute("Amount")]
            public string sBetrag { get; set; }

            [XmlAttribute("DecimalPlaces")]
            public string sDezimalstellen { get; set; }

            [XmlAttribute("CurrencyCode")]
            public string sWaehrung { get; set; }

            /// <summary>
            /// ChargeFrequency, Code and Type are kept as raw strings and are not checked against
            /// any set of values.
            /// </summary>
            [XmlAttribute("ChargeFrequency")]
            public string sChargeFrequency { get; set; }

            [XmlAttribute("Code")]
            public string sCode { get; set; }

            [XmlAttribute("Type")]
            public string sType { get; set; }

            [XmlElement("TaxDescription")]
            public TaxDescription TaxDescription { get; set; }
        }
        
        [Serializable]
        [XmlRoot(ElementName = "TaxDescription")]
        public class TaxDescription
        {
            [XmlElement("Text")]
            public string sText { get; set; }
        }
        #endregion

        #region Anzahl Gäste
        /// <summary>
        /// Used for GuestCounts in RoomStay, in ServiceDetails and in ResGlobalInfo alike.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "GuestCount")]
        public class AnzahlGaeste
        {
            /// <summary>
            /// Count is an int, so a missing attribute leaves 0 and non-numeric text makes
            /// XmlSerializer throw during deserialization. On serialization, both int properties
            /// are always written, so a GuestCount with no age goes out with Age="0".
            /// </summary>
            [XmlAttribute("Count")]
            public int iAnzahlGaeste { get; set; }

            /// <summary>
            /// AgeQualifyingCode is raw text; nothing here ties its value to whether iAlter was
            /// set.
            /// </summary>
            [XmlAttribute("AgeQualifyingCode")]
            public string sAlterCode { get; set; }

            /// <summary>
            /// Only for Children - gives age
            /// </summary>
            [XmlAttribute("Age")]
            public int iAlter { get; set; }
        }
        #endregion

        #region Hotel-Info
        [Serializable]
        [XmlRoot(ElementName = "BasicPropertyInfo")]
        public class BasicPropertyInfo
        {
            /// <summary>
            /// HotelCode is stored unparsed in sHotelId.
            /// </summary>
            [XmlAttribute("HotelCode")]
            public string sHotelId { get; set; }
        }
        #endregion

        #region ResGuestRPH
        [Serializable]
        [XmlRoot(ElementName = "ResGuestRPH")]
        public class ResGuestRPH
        {
            [XmlAttribute("RPH")]
            public string sRPH { get; set; }
        }
        #endregion

        #region Kommentar
        /// <summary>
        /// Shared by RoomStay Comments and ResGlobalInfo Comments.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "Comment")]
        public class Kommentar
        {
            [XmlElement("Text")]
            public string sText { get; set; }
        }
        #endregion

        #region Spezielle Wünsche
        [Serializable]
        [XmlRoot(ElementName = "SpecialRequest")]
        public class SpecialRequest
        {
            /// <summary>
            /// Name comes from an attribute and Text from a child element; either may be null
            /// independently.
            /// </summary>
            [XmlAttribute("Name")]
            public string sName { get; set; }

            [XmlElement("Text")]
            public string sText { get; set; }
        }
        #endregion

        #region ServiceRPH
        [Serializable]
        [XmlRoot(ElementName = "ServiceRPH")]
        public class ServiceRPH
        {
            [XmlAttribute("RPH")]
            public string sRPH { get; set; }
        }
        #endregion

        #region Service (Extras)
        [Serializable]
        [XmlRoot(ElementName = "Service")]
        public class Service
        {
            /// <summary>
            /// Pre-creating ServiceDetails gives its lists and TimeSpan, so a Service's guest
            /// counts and fees can be walked without null checks.
            /// </summary>
            public Service()
            {
                ServiceDetails = new ServiceDetails();
            }

            /// <summary>
            /// This is the string that entries in a RoomStay's ServiceRPHs list would have to
            /// equal; no lookup between them exists here.
            /// </summary>
            [XmlAttribute("ServiceRPH")]
            public string sServiceRPH { get; set; }

            [XmlAttribute("ServiceInventoryCode")]
            public string sServiceInventoryCode { get; set; }

            [XmlAttribute("ServicePricingType")]
            public string sServicePricingType { get; set; }

            [XmlElement("ServiceDetails")]
            public ServiceDetails ServiceDetails { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "ServiceDetails")]
        public class ServiceDetails
        {
            public ServiceDetails()
            {
                List_AnzahlGaeste = new List<AnzahlGaeste>();
                // TimeSpan here resolves to the nested class below, not System.TimeSpan, because
                // nested types take precedence over the using System import inside this class.
                TimeSpan = new TimeSpan();
                List_Fee = new List<Fee>();
            }

            [XmlArray("GuestCounts")]
            [XmlArrayItem(typeof(AnzahlGaeste), ElementName = "GuestCount")]
            public List<AnzahlGaeste> List_AnzahlGaeste { get; set; }

            [XmlElement("TimeSpan")]
            public TimeSpan TimeSpan { get; set; }

            [XmlArray("Fees")]
            [XmlArrayItem(typeof(Fee), ElementName = "Fee")]
            public List<Fee> List_Fee { get; set; }
        }

        /// <summary>
        /// Shadows System.TimeSpan for all code inside the outer class; outside code gets this type
        /// only as OTA_HotelResModifyNotifRQ.TimeSpan. Duration is kept as text and not converted
        /// to a time interval.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "TimeSpan")]
        public class TimeSpan
        {
            [XmlAttribute("Duration")]
            public string sZeitraum { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "Fee")]
        public class Fee
        {
            /// <summary>
            /// Only Amount is mapped; any other Fee attributes are skipped on read and are lost
            /// when the object is written back.
            /// </summary>
            [XmlAttribute("Amount")]
            public string sBetrag { get; set; }
        }
        #endregion

        #region ResGuests
        [Serializable]
        [XmlRoot(ElementName = "ResGuest")]
        public class ResGuest
        {
            public ResGuest()
            {
                // Pre-created so guests without a Profiles element still give an empty list.
                List_ProfileInfo = new List<ProfileInfoGast>();
            }

            [XmlAttribute("ResGuestRPH")]
            public string sResGuestRPH { get; set; }

            [XmlArray("Profiles")]
            [XmlArrayItem(typeof(ProfileInfoGast), ElementName = "ProfileInfo")]
            public List<ProfileInfoGast> List_ProfileInfo { get; set; }
        }

        /// <summary>
        /// ProfileInfoGast and ProfileInfoBesteller both map an element named ProfileInfo, and the
        /// parent decides which is used. ResGuest profiles use this chain, which holds only a name.
        /// ResGlobalInfo profiles use the Besteller chain, which adds telephone, email and address.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "ProfileInfo")]
        public class ProfileInfoGast
        {
            /// <summary>
            /// ProfileInfoGast, ProfileGast and CustomerGast each pre-create the next level, so
            /// Profile.Customer.PersonName.sNachname can be read without null checks.
            /// </summary>
            public ProfileInfoGast()
            {
                Profile = new ProfileGast();
            }

            [XmlElement("Profile")]
            public ProfileGast Profile { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "Profile")]
        public class ProfileGast
        {
            public ProfileGast()
            {
                Customer = new CustomerGast();
            }

            [XmlElement("Customer")]
            public CustomerGast Customer { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "Customer")]
        public class CustomerGast
        {
            public CustomerGast()
            {
                PersonName = new PersonNameGast();
            }

            [XmlElement("PersonName")]
            public PersonNameGast PersonName { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "PersonName")]
        public class PersonNameGast
        {
            [XmlElement("GivenName")]
            public string sVorname { get; set; }

            [XmlElement("Surname")]
            public string sNachname { get; set; }
        }
        #endregion

        #region Allgemeine Informationen
        [Serializable]
        [XmlRoot(ElementName = "ResGlobalInfo")]
        public class AllgemeineInformationen
        {
            /// <summary>
            /// Pre-creates every member, so all of ResGlobalInfo's direct children are non-null
            /// after construction or deserialization.
            /// </summary>
            public AllgemeineInformationen()
            {
                List_Kommentar = new List<Kommentar>();
                Guarantee = new Guarantee();
                Total = new Total();
                List_HotelReservationID = new List<HotelReservationID>();
                List_ProfileInfo = new List<ProfileInfoBesteller>();
                List_AnzahlGaeste = new List<AnzahlGaeste>();
                DepositPayments = new DepositPayments();
            }


            [XmlArray("Comments")]
            [XmlArrayItem(typeof(Kommentar), ElementName = "Comment")]
            public List<Kommentar> List_Kommentar { get; set; }

            [XmlElement("Guarantee")]
            public Guarantee Guarantee { get; set; }

            [XmlElement("Total")]
            public Total Total { get; set; }

            [XmlArray("HotelReservationIDs")]
            [XmlArrayItem(typeof(HotelReservationID), ElementName = "HotelReservationID")]
            public List<HotelReservationID> List_HotelReservationID { get; set; }

            [XmlArray("Profiles")]
            [XmlArrayItem(typeof(ProfileInfoBesteller), ElementName = "ProfileInfo")]
            public List<ProfileInfoBesteller> List_ProfileInfo { get; set; }

            [XmlArray("GuestCounts")]
            [XmlArrayItem(typeof(AnzahlGaeste), ElementName = "GuestCount")]
            public List<AnzahlGaeste> List_AnzahlGaeste { get; set; }

            [XmlElement("DepositPayments")]
            public DepositPayments DepositPayments { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "DepositPayments")]
        public class DepositPayments
        {
            /// <summary>
            /// Not pre-created, so DepositPayments.GuaranteePayment is null when the element is
            /// missing, even though DepositPayments itself never is.
            /// </summary>
            [XmlElement("GuaranteePayment")]
            public GuaranteePayment GuaranteePayment { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "GuaranteePayment")]
        public class GuaranteePayment
        {
            [XmlAttribute("GuaranteeType")]
            public string sGarantieTyp { get; set; }

            /// <summary>
            /// AmountPercent and Description are also not pre-created and may be null.
            /// </summary>
            [XmlElement("AmountPercent")]
            public AmountPercent AmountPercent { get; set; }

            [XmlElement("Description")]
            public Description Description { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "AmountPercent")]
        public class AmountPercent
        {
            [XmlAttribute("Amount")]
            public string sBetrag { get; set; }

            /// <summary>
            /// This attribute is Currency, not the CurrencyCode used by Total, Taxes and
            /// KommissionInfo; a CurrencyCode attribute on AmountPercent would be ignored.
            /// </summary>
            [XmlAttribute("Currency")]
            public string sWaehrung { get; set; }

            [XmlAttribute("DecimalPlaces")]
            public string sDezimalstellen { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "Description")]
        public class Description
        {
            [XmlElement("Text")]
            public string sText { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "Guarantee")]
        public class Guarantee
        {
            /// <summary>
            /// Guarantee, GuaranteeAccepted and PaymentCard form a pre-created chain down to the
            /// card attributes.
            /// </summary>
            public Guarantee()
            {
                List_GuaranteeAccepted = new List<GuaranteeAccepted>();
            }

            [XmlArray("GuaranteesAccepted")]
            [XmlArrayItem(typeof(GuaranteeAccepted), ElementName = "GuaranteeAccepted")]
            public List<GuaranteeAccepted> List_GuaranteeAccepted { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "GuaranteeAccepted")]
        public class GuaranteeAccepted
        {
            public GuaranteeAccepted()
            {
                PaymentCard = new PaymentCard();
            }

            [XmlElement("PaymentCard")]
            public PaymentCard PaymentCard { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "PaymentCard")]
        public class PaymentCard
        {
            /// <summary>
            /// All card fields, including ExpireDate, are kept as the raw attribute text without
            /// parsing or checks.
            /// </summary>
            [XmlAttribute("CardCode")]
            public string sCardCode { get; set; }

            [XmlAttribute("CardNumber")]
            public string sCardNumber { get; set; }

            [XmlAttribute("SeriesCode")]
            public string sSeriesCode { get; set; }

            [XmlAttribute("ExpireDate")]
            public string sExpireDate { get; set; }

            [XmlElement("CardHolderName")]
            public string sCardHolderName { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "HotelReservationID")]
        public class HotelReservationID
        {
            /// <summary>
            /// ResID_Value and ResID_Date are both strings; the date is not parsed.
            /// </summary>
            [XmlAttribute("ResID_Value")]
            public string sResID_Value { get; set; }

            [XmlAttribute("ResID_Date")]
            public string sResID_Date { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "ProfileInfo")]
        public class ProfileInfoBesteller
        {
            public ProfileInfoBesteller()
            {
                Profile = new ProfileBesteller();
            }

            [XmlElement("Profile")]
            public ProfileBesteller Profile { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "Profile")]
        public class ProfileBesteller
        {
            public ProfileBesteller()
            {
                Customer = new CustomerBesteller();
            }

            [XmlElement("Customer")]
            public CustomerBesteller Customer { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "Customer")]
        public class CustomerBesteller
        {
            /// <summary>
            /// Pre-creates name, telephone and address, but sEmail is a plain string and stays null
            /// when no Email element exists.
            /// </summary>
            public CustomerBesteller()
            {
                PersonName = new PersonNameBesteller();
                Telephone = new Telephone();
                Address = new Address();
            }

            [XmlElement("PersonName")]
            public PersonNameBesteller PersonName { get; set; }

            [XmlElement("Telephone")]
            public Telephone Telephone { get; set; }

            [XmlElement("Email")]
            public string sEmail { get; set; }

            [XmlElement("Address")]
            public Address Address { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "PersonName")]
        public class PersonNameBesteller
        {
            [XmlElement("GivenName")]
            public string sVorname { get; set; }

            [XmlElement("Surname")]
            public string sNachname { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "Telephone")]
        public class Telephone
        {
            [XmlAttribute("PhoneNumber")]
            public string sTelefonnummer { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "Address")]
        public class Address
        {
            /// <summary>
            /// Pre-creating Land lets Address.Land.sCode be read directly; it is null when
            /// CountryName is missing.
            /// </summary>
            public Address()
            {
                Land = new Land();
            }

            [XmlElement("AddressLine")]
            public string sAdresse { get; set; }

            [XmlElement("CityName")]
            public string sOrt { get; set; }

            [XmlElement("PostalCode")]
            public string sPlz { get; set; }

            [XmlElement("CompanyName")]
            public string sFirma { get; set; }

            [XmlElement("CountryName")]
            public Land Land { get; set; }
        }

        /// <summary>
        /// Only the Code attribute is mapped, so any text inside the CountryName element is not
        /// kept.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "CountryName")]
        public class Land
        {
            [XmlAttribute("Code")]
            public string sCode { get; set; }
        }
        #endregion

        /// <summary>
        /// The nested types are used without any instance of this outer class, so this constructor
        /// has nothing to set up.
        /// </summary>
        public OTA_HotelResModifyNotifRQ() { }
    }
}
