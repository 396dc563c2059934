/*
 * Defines data classes that carry an insurance plan search and an insurance booking as XML through
 * System.Xml.Serialization.XmlSerializer, plus a plain holder class with string, enum and list
 * properties. Four container classes group the nested types by message: search request, search
 * response, booking request and booking response. Each container has an empty constructor and no
 * members, so it is only a naming scope, and identically named nested types in different
 * containers are distinct types that cannot be assigned to each other. The holder creates one
 * empty instance of each response root and a list of booking trip entries but never fills them
 * itself. Serializing a request root writes elements in the sequence set by its Order values, and
 * deserializing a response root fills only the properties whose attribute or element names match,
 * leaving the rest at their initial values.
 */
using System;
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.IBE.V5
{
    /// <summary>
    /// Outer class with no members of its own; it only nests the holder and the four message
    /// containers, so code elsewhere reaches every type here through this class's name, for example
    /// as a nested path ending in TarifBuchenRequest.CoveredTrip.
    /// </summary>
    public class Allianz
    {
        #region Allianz IBE Klasse

        /// <summary>
        /// Mutable holder with no serialization attributes and no behaviour beyond its constructor;
        /// every member is a public auto-property, so any caller may overwrite any of them,
        /// including the lists and response objects the constructor creates, and nothing here keeps
        /// the values consistent with each other.
        /// </summary>
        public class AllianzIBE
        {
            /// <summary>
            /// Creates the guest list, both response roots and the booking trip list so that
            /// callers can add to the lists and read the response objects without first checking
            /// for null. The response roots start with every reference property null, and the
            /// search response also has DetailResponse true from its initializer, so a fresh holder
            /// cannot be told apart from one holding an empty reply by testing the response object
            /// itself; callers have to inspect members such as Success or Errors.
            /// </summary>
            public AllianzIBE()
            {
                L_Gast = new List<Gast>();

                // These placeholders can be replaced by assigning a deserialized result to the
                // property; code that kept a reference to the earlier instance goes on seeing the
                // old, empty object.
                Elvia_InsurancePlanSearchRS = new TarifeAnzeigenResponse.Elvia_InsurancePlanSearchRS();
                Elvia_InsuranceBookRS = new TarifBuchenResponse.Elvia_InsuranceBookRS();

                // The element type is the booking-request CoveredTrip, not the search-request
                // CoveredTrip of the same simple name, so entries from this list cannot be added
                // to SearchTripInfo.CoveredTrips without copying each value into a new object of
                // the other type.
                L_CoveredTrip = new List<TarifBuchenRequest.CoveredTrip>();
            }

            /// <summary>
            /// Plain strings with no defaults or validation; each stays null until a caller sets
            /// it.
            /// </summary>
            public string sHotelId { get; set; }
            public string sSprache { get; set; }

            public string sLogo { get; set; }
            public string sHomepage { get; set; }

            /// <summary>
            /// Independent of enumLand further down: both use the same enum type but are separate
            /// values, so setting one leaves the other unchanged. Being an enum, it starts at the
            /// enum's default value rather than null.
            /// </summary>
            public IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumLand enumHotelLand { get; set; }

            //TarifeAnzeigenRequest
            public string sPlanID { get; set; }
            /// <summary>
            /// Stored as text only; the holder does not compare these identifiers with PlanID or
            /// Service ID values in the response objects it owns.
            /// </summary>
            public string sServiceID { get; set; }
            public string sResNr { get; set; }
            /// <summary>
            /// Kept as a double while every amount in the XML classes is a string, so it has to be
            /// turned into text before it can go into an Amount attribute. double.ToString()
            /// without a culture argument uses the current culture: 1234.5 becomes "1234,5" under a
            /// German culture and "1234.5" under the invariant culture.
            /// </summary>
            public double dGesamtpreis { get; set; }
            public string sWaehrung { get; set; }

            /// <summary>
            /// Created empty by the constructor, so it is non-null until a caller assigns null;
            /// duplicates are not prevented.
            /// </summary>
            public List<Gast> L_Gast { get; set; }

            //TarifeAnzeigenResponse
            public IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede enumAnrede { get; set; }
            /// <summary>
            /// These contact values and enumAnrede above are plain properties with no link to the
            /// XML classes; nothing in these classes copies them into an InsuranceCustomer or a
            /// CoveredPerson, and the country here is an enum whereas the XML Address takes
            /// CountryName as text.
            /// </summary>
            public string sVorname { get; set; }
            public string sNachname { get; set; }
            public string sTelefon { get; set; }
            public string sEmail { get; set; }
            public string sStrasse { get; set; }
            public string sOrt { get; set; }
            public string sPlz { get; set; }
            public IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumLand enumLand { get; set; }

            /// <summary>
            /// Account and card values are unvalidated strings, including the amount in sKKBetrag
            /// and the currency in sKKWaehrung; this class neither formats, checks nor masks any of
            /// them, so length or format rules have to be applied wherever they are set or read.
            /// </summary>
            public string sKontoinhaber { get; set; }
            public string sIBAN { get; set; }
            public string sBIC { get; set; }
            public string sKKInhaber { get; set; }
            public string sKKGueltigBis { get; set; }
            public string sKKTransactionId { get; set; }
            /// <summary>
            /// Like the other card fields these are opaque strings; nothing in the holder relates
            /// them to the PaymentCard or Authentication attributes of the booking request.
            /// </summary>
            public string sTokenKK { get; set; }
            public string sTokenKKCvv { get; set; }
            public string sKKTyp { get; set; }
            public string sKKBetrag { get; set; }
            public string sKKWaehrung { get; set; }

            /// <summary>
            /// Typed with the response containers' root classes, so the object produced by
            /// deserializing a reply fits here without conversion.
            /// </summary>
            public TarifeAnzeigenResponse.Elvia_InsurancePlanSearchRS Elvia_InsurancePlanSearchRS { get; set; }
            public TarifBuchenResponse.Elvia_InsuranceBookRS Elvia_InsuranceBookRS { get; set; }

            /// <summary>
            /// Starts empty and is filled only by callers; each entry already holds an empty
            /// Destinations list from its own constructor.
            /// </summary>
            public List<TarifBuchenRequest.CoveredTrip> L_CoveredTrip { get; set; }
        }

        #endregion

        #region Allianz Request Klasssen

        /// <summary>
        /// Container with an empty constructor and no data; it only scopes the search request
        /// types, and none of them needs an instance of it to be created or used.
        /// </summary>
        public class TarifeAnzeigenRequest
        {
            public TarifeAnzeigenRequest()
            {
                
            }

            /// <summary>
            /// Root of the search request. The XmlRoot name and namespace apply only when this
            /// class is the type given to the XmlSerializer, and the Serializable attribute has no
            /// effect on XML output. Because its element members carry Order values, XmlSerializer
            /// requires every element member of this class to carry one, so a new element property
            /// added without Order makes creating the serializer throw InvalidOperationException.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("Elvia_InsurancePlanSearchRQ", Namespace = "http://xml.elvia-merlin.de/2005/")]
            public class Elvia_InsurancePlanSearchRQ
            {
                /// <summary>
                /// Pre-creates POS, SearchTripInfo and SearchTravInfo so nested values can be set
                /// by path without null checks. CoveragePreferences and TPA_Extensions stay null
                /// and are left out of the output until assigned; the lists created inside
                /// SearchTripInfo and SearchTravInfo start empty, which still writes their wrapper
                /// elements without children.
                /// </summary>
                public Elvia_InsurancePlanSearchRQ()
                {
                    POS = new POS();
                    SearchTripInfo = new SearchTripInfo();
                    SearchTravInfo = new SearchTravInfo();
                }

                /// <summary>
                /// A bool attribute is always written, as "true" unless set to false, because there
                /// is no Specified flag or ShouldSerialize method to suppress it.
                /// </summary>
                [System.Xml.Serialization.XmlAttribute("DetailResponse")]
                public bool DetailResponse { get; set; } = true;

                /// <summary>
                /// String attributes like this one are written only when non-null; with no default
                /// supplied, an unset value is simply missing from the output.
                /// </summary>
                [System.Xml.Serialization.XmlAttribute("EchoToken")]
                public string EchoToken { get; set; }

                /// <summary>
                /// Held as a string, so the serializer writes exactly the text supplied and applies
                /// no date format of its own.
                /// </summary>
                [System.Xml.Serialization.XmlAttribute("TimeStamp")]
                public string TimeStamp { get; set; }

                [System.Xml.Serialization.XmlAttribute("Target")]
                public string Target { get; set; }

                [System.Xml.Serialization.XmlAttribute("Version")]
                public string Version { get; set; }

                [System.Xml.Serialization.XmlAttribute("TransactionIdentifier")]
                public string TransactionIdentifier { get; set; }

                [System.Xml.Serialization.XmlAttribute("TransactionStatusCode")]
                public string TransactionStatusCode { get; set; }

                [System.Xml.Serialization.XmlAttribute("PrimaryLandID")]
                public string PrimaryLandID { get; set; }

                [System.Xml.Serialization.XmlAttribute("AltLangID")]
                public string AltLangID { get; set; }

                /// <summary>
                /// The Order values give the child sequence POS, CoveragePreferences,
                /// SearchTripInfo, SearchTravInfo, TPA_Extensions, not the declaration order:
                /// TPA_Extensions is declared second but written last.
                /// </summary>
                [System.Xml.Serialization.XmlElement("POS", Order = 1)]
                public POS POS { get; set; }

                [System.Xml.Serialization.XmlElement("TPA_Extensions", Order = 5)]
                public TPA_Extensions TPA_Extensions { get; set; }

                /// <summary>
                /// XmlArray with XmlArrayItem writes a CoveragePreferences wrapper holding one
                /// CoveragePreference element per entry; a null list writes nothing, an empty list
                /// writes only the wrapper.
                /// </summary>
                [System.Xml.Serialization.XmlArray("CoveragePreferences", Order = 2)]
                [System.Xml.Serialization.XmlArrayItem(ElementName = "CoveragePreference", Type = typeof(CoveragePreference))]
                public List<CoveragePreference> CoveragePreferences { get; set; }

                [System.Xml.Serialization.XmlElement("SearchTripInfo", Order = 3)]
                public SearchTripInfo SearchTripInfo { get; set; }

                [System.Xml.Serialization.XmlElement("SearchTravInfo", Order = 4)]
                public SearchTravInfo SearchTravInfo { get; set; }
            }

            /// <summary>
            /// Wraps a single Source. Its XmlRoot matters only if POS itself is serialized as a
            /// root; as a member, its element name comes from the XmlElement on the referencing
            /// property, and the same holds for every nested class here.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("POS")]
            public class POS
            {
                /// <summary>
                /// Creates the Source, which in turn creates its RequestorID, so every new search
                /// request writes a POS, Source and RequestorID chain even if nothing in it is set.
                /// </summary>
                public POS()
                {
                    Source = new Source();
                }

                [System.Xml.Serialization.XmlElement("Source")]
                public Source Source { get; set; }
            }

            /// <summary>
            /// All identification values are optional string attributes and only the non-null ones
            /// are written; RequestorID is the single child element and is always present because
            /// the constructor creates it.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("Source")]
            public class Source
            {
                public Source()
                {
                    RequestorID = new RequestorID();
                }

                [System.Xml.Serialization.XmlAttribute("AgentSine")]
                public string AgentSine { get; set; }

                [System.Xml.Serialization.XmlAttribute("PseudoCityCode")]
                public string PseudoCityCode { get; set; }

                [System.Xml.Serialization.XmlAttribute("ISOCountry")]
                public string ISOCountry { get; set; }

                [System.Xml.Serialization.XmlAttribute("ISOCurrency")]
                public string ISOCurrency { get; set; }

                [System.Xml.Serialization.XmlAttribute("AgentDutyCode")]
                public string AgentDutyCode { get; set; }

                [System.Xml.Serialization.XmlAttribute("AirlineVendorID")]
                public string AirlineVendorID { get; set; }

                [System.Xml.Serialization.XmlAttribute("AirportCode")]
                public string AirportCode { get; set; }

                [System.Xml.Serialization.XmlAttribute("FirstDepartPoint")]
                public string FirstDepartPoint { get; set; }

                [System.Xml.Serialization.XmlAttribute("ERSP_UserID")]
                public string ERSP_UserID { get; set; }

                [System.Xml.Serialization.XmlAttribute("TerminalID")]
                public string TerminalID { get; set; }

                [System.Xml.Serialization.XmlElement("RequestorID")]
                public RequestorID RequestorID { get; set; }
            }

            /// <summary>
            /// Identifies the requester inside Source; URL, Instance, ID and ID_Context are written
            /// only when set.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("RequestorID")]
            public class RequestorID
            {
                /// <summary>
                /// The only property in the search request with a preset string, so a new request
                /// always writes Type="40" unless a caller overwrites it; setting it to null
                /// removes the attribute altogether.
                /// </summary>
                [System.Xml.Serialization.XmlAttribute("Type")]
                public string Type { get; set; } = "40";

                [System.Xml.Serialization.XmlAttribute("URL")]
                public string URL { get; set; }

                [System.Xml.Serialization.XmlAttribute("Instance")]
                public string Instance { get; set; }

                [System.Xml.Serialization.XmlAttribute("ID")]
                public string ID { get; set; }

                [System.Xml.Serialization.XmlAttribute("ID_Context")]
                public string ID_Context { get; set; }
            }

            /// <summary>
            /// Optional extension block with one child element; it appears only when the root's
            /// TPA_Extensions is assigned, since the root constructor leaves it null, and it is
            /// written last because of its Order value.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("TPA_Extensions")]
            public class TPA_Extensions
            {
                [System.Xml.Serialization.XmlElement("CreditCardLabelId")]
                public string CreditCardLabelId { get; set; }
            }

            /// <summary>
            /// One preference entry with two string attributes, each omitted when null, so an entry
            /// with both null still writes an empty CoveragePreference element.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("CoveragePreference")]
            public class CoveragePreference
            {
                [System.Xml.Serialization.XmlAttribute("InsuranceCompany")]
                public string InsuranceCompany { get; set; }

                [System.Xml.Serialization.XmlAttribute("TariffCategory")]
                public string TariffCategory { get; set; }
            }

            /// <summary>
            /// Trip part of the search. Unlike the root, its members carry no Order values, so
            /// their sequence follows the serializer's member ordering rather than explicit
            /// numbers.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("SearchTripInfo")]
            public class SearchTripInfo
            {
                /// <summary>
                /// Creates TotalTripCost and the CoveredTrips list, so an untouched instance still
                /// writes an empty TotalTripCost element and an empty CoveredTrips wrapper.
                /// </summary>
                public SearchTripInfo()
                {
                    TotalTripCost = new TotalTripCost();
                    CoveredTrips = new List<CoveredTrip>();
                }

                [System.Xml.Serialization.XmlElement("TotalTripCost")]
                public TotalTripCost TotalTripCost { get; set; }

                [System.Xml.Serialization.XmlArray("CoveredTrips")]
                [System.Xml.Serialization.XmlArrayItem(ElementName = "CoveredTrip", Type = typeof(CoveredTrip))]
                public List<CoveredTrip> CoveredTrips { get; set; }
            }

            /// <summary>
            /// Amount, currency code and decimal places are all strings; the class does no
            /// arithmetic or parsing, so it neither checks nor derives any one of them from the
            /// others.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("TotalTripCost")]
            public class TotalTripCost
            {
                [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

                [System.Xml.Serialization.XmlAttribute("Amount")]
                public string Amount { get; set; }

                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }
            }

            /// <summary>
            /// One trip in the search. Start, End and Duration are independent strings: nothing
            /// computes Duration from the dates or checks that End follows Start.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("CoveredTrip")]
            public class CoveredTrip
            {
                /// <summary>
                /// Only Destinations is created, so Operators, Coverage, TotalCoveredLuggage and
                /// CarCurrentAmount stay null and are omitted from the output until a caller
                /// assigns them.
                /// </summary>
                public CoveredTrip()
                {
                    Destinations = new List<Destination>();
                }

                [System.Xml.Serialization.XmlAttribute("BookingConfirmation")]
                public string BookingConfirmation { get; set; }

                [System.Xml.Serialization.XmlAttribute("Start")]
                public string Start { get; set; }

                [System.Xml.Serialization.XmlAttribute("End")]
                public string End { get; set; }

                [System.Xml.Serialization.XmlAttribute("Duration")]
                public string Duration { get; set; }

                [System.Xml.Serialization.XmlAttribute("TravelType")]
                public string TravelType { get; set; }

                [System.Xml.Serialization.XmlArray("Destinations")]
                [System.Xml.Serialization.XmlArrayItem(ElementName = "Destination", Type = typeof(Destination))]
                public List<Destination> Destinations { get; set; }

                /// <summary>
                /// Null by default, so no Operators wrapper is written; once a list is assigned, an
                /// empty list writes the wrapper alone and each entry writes one Operator element.
                /// </summary>
                [System.Xml.Serialization.XmlArray("Operators")]
                [System.Xml.Serialization.XmlArrayItem(ElementName = "Operator", Type = typeof(Operator))]
                public List<Operator> Operators { get; set; }

                [System.Xml.Serialization.XmlElement("Coverage")]
                public Coverage Coverage { get; set; }

                [System.Xml.Serialization.XmlElement("TotalCoveredLuggage")]
                public TotalCoveredLuggage TotalCoveredLuggage { get; set; }

                [System.Xml.Serialization.XmlElement("CarCurrentAmount")]
                public CarCurrentAmount CarCurrentAmount { get; set; }
            }

            /// <summary>
            /// Each Destination wraps exactly one DestinationCategory created by the constructor,
            /// so a destination added without further settings writes an empty DestinationCategory
            /// element.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("Destination")]
            public class Destination
            {
                public Destination()
                {
                    DestinationCategory = new DestinationCategory();
                }

                [System.Xml.Serialization.XmlElement("DestinationCategory")]
                public DestinationCategory DestinationCategory { get; set; }
            }

            /// <summary>
            /// One operator entry with a single string attribute, omitted when null.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("Operator")]
            public class Operator
            {
                [System.Xml.Serialization.XmlAttribute("CompanyShortName")]
                public string CompanyShortName { get; set; }
            }

            /// <summary>
            /// Same three string attributes as TotalTripCost but a separate class, so instances
            /// cannot be swapped between the properties even though the XML they produce has the
            /// same shape.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("Coverage")]
            public class Coverage
            {
                [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

                [System.Xml.Serialization.XmlAttribute("Amount")]
                public string Amount { get; set; }

                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }
            }

            /// <summary>
            /// Another separate class with the same three attributes; it appears inside a
            /// CoveredTrip only when assigned.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("TotalCoveredLuggage")]
            public class TotalCoveredLuggage
            {
                [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

                [System.Xml.Serialization.XmlAttribute("Amount")]
                public string Amount { get; set; }

                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }
            }

            /// <summary>
            /// Same three attributes again; the CoveredTrip constructor does not create it, so it
            /// is absent unless assigned.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("CarCurrentAmount")]
            public class CarCurrentAmount
            {
                [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

                [System.Xml.Serialization.XmlAttribute("Amount")]
                public string Amount { get; set; }

                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }
            }

            /// <summary>
            /// Region, Country and Airport are child elements rather than attributes; each is
            /// written only when non-null, so a category can name any subset of the three.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("DestinationCategory")]
            public class DestinationCategory
            {
                [System.Xml.Serialization.XmlElement("Region")]
                public string Region { get; set; }

                [System.Xml.Serialization.XmlElement("Country")]
                public string Country { get; set; }

                [System.Xml.Serialization.XmlElement("Airport")]
                public string Airport { get; set; }
            }

            /// <summary>
            /// Traveller part of the search. MaxTravelers and MinTravelers are strings, and nothing
            /// ties them to the number of entries in SearchTravelers.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("SearchTravInfo")]
            public class SearchTravInfo
            {
                /// <summary>
                /// Created empty, so the SearchTravelers wrapper is always written even before any
                /// traveller is added.
                /// </summary>
                public SearchTravInfo()
                {
                    SearchTravelers = new List<SearchTraveler>();
                }

                [System.Xml.Serialization.XmlAttribute("MaxTravelers")]
                public string MaxTravelers { get; set; }

                [System.Xml.Serialization.XmlAttribute("MinTravelers")]
                public string MinTravelers { get; set; }

                [System.Xml.Serialization.XmlArray("SearchTravelers")]
                [System.Xml.Serialization.XmlArrayItem(ElementName = "SearchTraveler", Type = typeof(SearchTraveler))]
                public List<SearchTraveler> SearchTravelers { get; set; }
            }

            /// <summary>
            /// One traveller: ID and NamePrefix as attributes, then IndCoverageReqs, BirthDate and
            /// Age as child elements. BirthDate and Age are separate strings, neither derived from
            /// the other, and IndCoverageReqs is not created here, so it is omitted unless
            /// assigned.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("SearchTraveler")]
            public class SearchTraveler
            {
                [System.Xml.Serialization.XmlAttribute("ID")]
                public string ID { get; set; }

                [System.Xml.Serialization.XmlAttribute("NamePrefix")]
                public string NamePrefix { get; set; }

                [System.Xml.Serialization.XmlElement("IndCoverageReqs")]
                public IndCoverageReqs IndCoverageReqs { get; set; }

                [System.Xml.Serialization.XmlElement("BirthDate")]
                public string BirthDate { get; set; }

                [System.Xml.Serialization.XmlElement("Age")]
                public string Age { get; set; }
            }

            /// <summary>
            /// In the search request this holds only a per-traveller trip cost, whereas the booking
            /// request's class of the same name adds accident and luggage amounts.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("IndCoverageReqs")]
            public class IndCoverageReqs
            {
                [System.Xml.Serialization.XmlElement("IndTripCost")]
                public IndTripCost IndTripCost { get; set; }
            }

            /// <summary>
            /// Same three string attributes as the other amount classes; each is omitted when null.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("IndTripCost")]
            public class IndTripCost
            {
                [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

                [System.Xml.Serialization.XmlAttribute("Amount")]
                public string Amount { get; set; }

                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }
            }
        }

        #endregion

        #region Allianz Response Klassen

        /// <summary>
        /// Container for the search response types and, like the request container, without data.
        /// Its nested SearchTraveler, IndCoverageReqs, IndTripCost and TPA_Extensions repeat or
        /// extend the request shapes but are separate types, so values read here cannot be passed
        /// straight into a request.
        /// </summary>
        public class TarifeAnzeigenResponse
        {
            public TarifeAnzeigenResponse()
            {
            }

            /// <summary>
            /// Target type for deserializing a search reply. Deserialization throws
            /// InvalidOperationException unless the document's root element has this name and
            /// namespace; inside it, elements and attributes without a matching property are
            /// skipped instead of causing an error. There is no constructor, so every reference
            /// property stays null when its element is absent.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("Elvia_InsurancePlanSearchRS", Namespace = "http://xml.elvia-merlin.de/2005/")]
            public class Elvia_InsurancePlanSearchRS
            {
                [System.Xml.Serialization.XmlAttribute("EchoToken")]
                public string EchoToken { get; set; }

                [System.Xml.Serialization.XmlAttribute("TimeStamp")]
                public string TimeStamp { get; set; }

                [System.Xml.Serialization.XmlAttribute("Target")]
                public string Target { get; set; }

                [System.Xml.Serialization.XmlAttribute("Version")]
                public string Version { get; set; }

                [System.Xml.Serialization.XmlAttribute("TransactionIdentifier")]
                public string TransactionIdentifier { get; set; }

                [System.Xml.Serialization.XmlAttribute("TransactionStatusCode")]
                public string TransactionStatusCode { get; set; }

                [System.Xml.Serialization.XmlAttribute("PrimaryLandID")]
                public string PrimaryLandID { get; set; }

                [System.Xml.Serialization.XmlAttribute("AltLangID")]
                public string AltLangID { get; set; }

                /// <summary>
                /// Remains true when the reply has no DetailResponse attribute, because the
                /// initializer runs when the deserializer creates the object and only attributes
                /// actually present are then set.
                /// </summary>
                [System.Xml.Serialization.XmlAttribute("DetailResponse")]
                public bool DetailResponse { get; set; } = true;

                /// <summary>
                /// A string, so only presence carries information: an absent Success element leaves
                /// null, while a present one, even without content, gives a non-null string, which
                /// means callers have to test for null rather than for content.
                /// </summary>
                [System.Xml.Serialization.XmlElement("Success")]
                public string Success { get; set; }              

                /// <summary>
                /// Null when the reply has no Warnings element; each Warning child becomes one
                /// entry. Errors below behaves the same way, so both need a null check before
                /// iterating.
                /// </summary>
                [System.Xml.Serialization.XmlArray("Warnings")]
                [System.Xml.Serialization.XmlArrayItem(ElementName = "Warning", Type = typeof(Warning))]
                public List<Warning> Warnings { get; set; }

                [System.Xml.Serialization.XmlArray("Errors")]
                [System.Xml.Serialization.XmlArrayItem(ElementName = "Error", Type = typeof(Error))]
                public List<Error> Errors { get; set; }

                /// <summary>
                /// Null when the reply offers no AvailablePlans element, so code reading plans must
                /// check it before going down to AvailablePlan.
                /// </summary>
                [System.Xml.Serialization.XmlElement("AvailablePlans")]
                public AvailablePlans AvailablePlans { get; set; }
            }

            #region Warning

            /// <summary>
            /// Warning and Error have identical attribute sets but are two types, so code that
            /// handles both must treat them separately or map them to a common shape; Code is kept
            /// as text and is not parsed.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("Warning")]
            public class Warning
            {
                [System.Xml.Serialization.XmlAttribute("Language")]
                public string Language { get; set; }

                [System.Xml.Serialization.XmlAttribute("Type")]
                public string Type { get; set; }

                [System.Xml.Serialization.XmlAttribute("ShortText")]
                public string ShortText { get; set; }

                [System.Xml.Serialization.XmlAttribute("Code")]
                public string Code { get; set; }
            }

            #endregion

            #region Error

            /// <summary>
            /// Same four string attributes as Warning, each null when absent from the reply.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("Error")]
            public class Error
            {
                [System.Xml.Serialization.XmlAttribute("Language")]
                public string Language { get; set; }

                [System.Xml.Serialization.XmlAttribute("Type")]
                public string Type { get; set; }

                [System.Xml.Serialization.XmlAttribute("ShortText")]
                public string ShortText { get; set; }

                [System.Xml.Serialization.XmlAttribute("Code")]
                public string Code { get; set; }
            }

            #endregion

            #region AvailablePlans

            /// <summary>
            /// SearchTravelers uses XmlArray and so expects a wrapper element, whereas
            /// AvailablePlan uses XmlElement on a list and so reads AvailablePlan elements repeated
            /// directly under AvailablePlans with no wrapper. Swapping either attribute kind would
            /// no longer match the incoming layout and would leave the list unfilled.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("AvailablePlans")]
            public class AvailablePlans
            {
                [System.Xml.Serialization.XmlArray("SearchTravelers")]
                [System.Xml.Serialization.XmlArrayItem(ElementName = "SearchTraveler", Type = typeof(SearchTraveler))]
                public List<SearchTraveler> SearchTravelers { get; set; }

                [System.Xml.Serialization.XmlElement("AvailablePlan")]
                public List<AvailablePlan> AvailablePlan { get; set; }
            }

            /// <summary>
            /// Traveller as returned in the reply; its ID is a plain string, and nothing here links
            /// it to the TravelerIDRef values inside Service allocations.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("SearchTraveler")]
            public class SearchTraveler
            {
                [System.Xml.Serialization.XmlAttribute("ID")]
                public string ID { get; set; }

                [System.Xml.Serialization.XmlAttribute("NamePrefix")]
                public string NamePrefix { get; set; }

                [System.Xml.Serialization.XmlElement("IndCoverageReqs")]
                public IndCoverageReqs IndCoverageReqs { get; set; }

                [System.Xml.Serialization.XmlElement("BirthDate")]
                public string BirthDate { get; set; }

                [System.Xml.Serialization.XmlElement("Age")]
                public string Age { get; set; }
            }

            /// <summary>
            /// Response version with only IndTripCost, matching the search request's shape.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("IndCoverageReqs")]
            public class IndCoverageReqs
            {
                [System.Xml.Serialization.XmlElement("IndTripCost")]
                public IndTripCost IndTripCost { get; set; }
            }

            [Serializable]
            [System.Xml.Serialization.XmlRoot("IndTripCost")]
            public class IndTripCost
            {
                [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

                [System.Xml.Serialization.XmlAttribute("Amount")]
                public string Amount { get; set; }

                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }
            }

            /// <summary>
            /// One offered plan. PlanID, InsuranceCompany and Ordering are strings, and Ordering is
            /// not parsed: sorting plans by it as text puts "10" before "2", so a numeric sort has
            /// to convert it first.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("AvailablePlan")]
            public class AvailablePlan
            {
                [System.Xml.Serialization.XmlAttribute("PlanID")]
                public string PlanID { get; set; }

                [System.Xml.Serialization.XmlAttribute("InsuranceCompany")]
                public string InsuranceCompany { get; set; }

                [System.Xml.Serialization.XmlAttribute("Ordering")]
                public string Ordering { get; set; }

                /// <summary>
                /// PlanDetail, Quote and TPA_Extensions are each optional and stay null when the
                /// plan element lacks them.
                /// </summary>
                [System.Xml.Serialization.XmlElement("PlanDetail")]
                public PlanDetail PlanDetail { get; set; }

                [System.Xml.Serialization.XmlElement("Quote")]
                public Quote Quote { get; set; }

                [System.Xml.Serialization.XmlElement("TPA_Extensions")]
                public TPA_Extensions TPA_Extensions { get; set; }
            }

            /// <summary>
            /// The response version reads more extension elements than the request version, among
            /// them policy numbers, an end date as text and the ProductInfos array; every one of
            /// them stays null when absent.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("TPA_Extensions")]
            public class TPA_Extensions
            {
                [System.Xml.Serialization.XmlElement("CreditCardLabelId")]
                public string CreditCardLabelId { get; set; }

                [System.Xml.Serialization.XmlElement("RebookPolicyNumber")]
                public string RebookPolicyNumber { get; set; }

                [System.Xml.Serialization.XmlElement("NumberPlate")]
                public string NumberPlate { get; set; }

                [System.Xml.Serialization.XmlElement("PreviousPolicyNumber")]
                public string PreviousPolicyNumber { get; set; }

                [System.Xml.Serialization.XmlElement("FollowUpPolicyNumber")]
                public string FollowUpPolicyNumber { get; set; }

                [System.Xml.Serialization.XmlElement("EndOfInsurance")]
                public string EndOfInsurance { get; set; }

                /// <summary>
                /// Expects a ProductInfos wrapper containing ProductInfo elements; without the
                /// wrapper the list stays null.
                /// </summary>
                [System.Xml.Serialization.XmlArray("ProductInfos")]
                [System.Xml.Serialization.XmlArrayItem(ElementName = "ProductInfo", Type = typeof(ProductInfo))]
                public List<ProductInfo> ProductInfos { get; set; }
            }

            /// <summary>
            /// Three string attributes; InfoLink is kept as text and is not checked or converted
            /// into a Uri.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("ProductInfo")]
            public class ProductInfo
            {
                [System.Xml.Serialization.XmlAttribute("Desc")]
                public string Desc { get; set; }

                [System.Xml.Serialization.XmlAttribute("Code")]
                public string Code { get; set; }

                [System.Xml.Serialization.XmlAttribute("InfoLink")]
                public string InfoLink { get; set; }
            }

            /// <summary>
            /// Holds a single PlanDescription, which stays null if the reply omits it.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("PlanDetail")]
            public class PlanDetail
            {
                [System.Xml.Serialization.XmlElement("PlanDescription")]
                public PlanDescription PlanDescription { get; set; }
            }

            /// <summary>
            /// Title and Language are attributes while URL is read from child element text, so the
            /// two kinds of value come from different places in the XML.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("PlanDescription")]
            public class PlanDescription
            {
                [System.Xml.Serialization.XmlAttribute("Title")]
                public string Title { get; set; }

                [System.Xml.Serialization.XmlAttribute("Language")]
                public string Language { get; set; }

                [System.Xml.Serialization.XmlElement("URL")]
                public string URL { get; set; }
            }

            /// <summary>
            /// The quote ID is kept verbatim as an attribute string next to the Services block.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("Quote")]
            public class Quote
            {
                [System.Xml.Serialization.XmlAttribute("ID")]
                public string ID { get; set; }

                [System.Xml.Serialization.XmlElement("Services")]
                public Services Services { get; set; }
            }

            /// <summary>
            /// Service is a flat list of repeated Service elements followed by one TotalPremium;
            /// the per-service premiums and the total are separate strings, and nothing here checks
            /// that they add up.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("Services")]
            public class Services
            {
                [System.Xml.Serialization.XmlElement("Service")]
                public List<Service> Service { get; set; }

                [System.Xml.Serialization.XmlElement("TotalPremium")]
                public TotalPremium TotalPremium { get; set; }
            }

            /// <summary>
            /// ID and SourceServiceID are plain strings. TravelerAllocations expects a wrapper
            /// element, unlike the flat Service list that contains this class.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("Service")]
            public class Service
            {
                [System.Xml.Serialization.XmlAttribute("ID")]
                public string ID { get; set; }

                [System.Xml.Serialization.XmlAttribute("SourceServiceID")]
                public string SourceServiceID { get; set; }

                [System.Xml.Serialization.XmlElement("Tariff")]
                public Tariff Tariff { get; set; }

                [System.Xml.Serialization.XmlArray("TravelerAllocations")]
                [System.Xml.Serialization.XmlArrayItem(ElementName = "TravelerAllocation", Type = typeof(TravelerAllocation))]
                public List<TravelerAllocation> TravelerAllocations { get; set; }

                [System.Xml.Serialization.XmlElement("ServiceTotalPremium")]
                public ServiceTotalPremium ServiceTotalPremium { get; set; }
            }

            /// <summary>
            /// Here the TariffCode element maps to a property also named TariffCode, whereas in the
            /// booking response the same element maps to a property named ID, so code moving values
            /// between the two has to use the different names.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("Tariff")]
            public class Tariff
            {
                [System.Xml.Serialization.XmlElement("TariffCode")]
                public string TariffCode { get; set; }

                [System.Xml.Serialization.XmlElement("Premium")]
                public Premium Premium { get; set; }

                [System.Xml.Serialization.XmlElement("TariffDescription")]
                public TariffDescription TariffDescription { get; set; }
            }

            /// <summary>
            /// Amount, currency and decimal places arrive as strings with no numeric parsing.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("Premium")]
            public class Premium
            {
                [System.Xml.Serialization.XmlAttribute("Amount")]
                public string Amount { get; set; }

                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }
            }

            /// <summary>
            /// Title and URL are child elements here, unlike PlanDescription where Title is an
            /// attribute, so a change to one class's mapping does not carry over to the other.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("TariffDescription")]
            public class TariffDescription
            {
                [System.Xml.Serialization.XmlElement("Title")]
                public string Title { get; set; }

                [System.Xml.Serialization.XmlElement("URL")]
                public string URL { get; set; }
            }

            /// <summary>
            /// CoInsured is read as text rather than bool, so whatever literal the reply uses is
            /// kept unchanged and must be compared as a string.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("TravelerAllocation")]
            public class TravelerAllocation
            {
                [System.Xml.Serialization.XmlAttribute("ID")]
                public string ID { get; set; }

                [System.Xml.Serialization.XmlAttribute("TravelerIDRef")]
                public string TravelerIDRef { get; set; }

                [System.Xml.Serialization.XmlAttribute("CoInsured")]
                public string CoInsured { get; set; }
            }

            /// <summary>
            /// Per-service total with the same three string attributes as Premium.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("ServiceTotalPremium")]
            public class ServiceTotalPremium
            {
                [System.Xml.Serialization.XmlAttribute("Amount")]
                public string Amount { get; set; }

                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }
            }

            /// <summary>
            /// Overall total for all services of a quote, again three strings with no computation.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("TotalPremium")]
            public class TotalPremium
            {
                [System.Xml.Serialization.XmlAttribute("Amount")]
                public string Amount { get; set; }

                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }
            }

            #endregion
        }

        /// <summary>
        /// Container for the booking request types, without data of its own. Its POS, Source,
        /// RequestorID and CoveredTrip mirror the search request classes but are separate types.
        /// </summary>
        public class TarifBuchenRequest
        {
            public TarifBuchenRequest()
            {
            }

            /// <summary>
            /// Root of the booking request. POS and PlanForBookRQ carry Order 1 and 2, and as with
            /// the search root any further element property would also need an Order value. The
            /// constructor creates both children, so a new request already writes the POS chain and
            /// a PlanForBookRQ skeleton.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("Elvia_InsuranceBookRQ", Namespace = "http://xml.elvia-merlin.de/2005/")]
            public class Elvia_InsuranceBookRQ
            {
                public Elvia_InsuranceBookRQ()
                {
                    POS = new POS();
                    PlanForBookRQ = new PlanForBookRQ();
                }

                [System.Xml.Serialization.XmlAttribute("EchoToken")]
                public string EchoToken { get; set; }

                [System.Xml.Serialization.XmlAttribute("TimeStamp")]
                public string TimeStamp { get; set; }

                [System.Xml.Serialization.XmlAttribute("Target")]
                public string Target { get; set; }

                [System.Xml.Serialization.XmlAttribute("Version")]
                public string Version { get; set; }

                [System.Xml.Serialization.XmlAttribute("TransactionIdentifier")]
                public string TransactionIdentifier { get; set; }

                [System.Xml.Serialization.XmlAttribute("TransactionStatusCode")]
                public string TransactionStatusCode { get; set; }

                [System.Xml.Serialization.XmlAttribute("PrimaryLandID")]
                public string PrimaryLandID { get; set; }

                [System.Xml.Serialization.XmlAttribute("AltLangID")]
                public string AltLangID { get; set; }

                [System.Xml.Serialization.XmlElement("POS", Order = 1)]
                public POS POS { get; set; }

                /*
                 * Achtung TPA_Extensions wird in der TarifBuchen-Request der Doku (Allianz_XML_Reference_Guide.pdf) auf Seite 302 nicht korrekt dargestellt!
                 * Hinweis auf Seite 240 in der Doku beachten!
                */

                [System.Xml.Serialization.XmlElement("PlanForBookRQ", Order = 2)]
                public PlanForBookRQ PlanForBookRQ { get; set; }
            }

            /// <summary>
            /// Same shape as the search request's POS, but a separate type, so a filled search POS
            /// cannot be assigned here; its values have to be copied field by field.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("POS")]
            public class POS
            {
                public POS()
                {
                    Source = new Source();
                }

                [System.Xml.Serialization.XmlElement("Source")]
                public Source Source { get; set; }
            }

            /// <summary>
            /// Same optional string attributes as the search Source, with a RequestorID created by
            /// the constructor.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("Source")]
            public class Source
            {
                public Source()
                {
                    RequestorID = new RequestorID();
                }

                [System.Xml.Serialization.XmlAttribute("AgentSine")]
                public string AgentSine { get; set; }

                [System.Xml.Serialization.XmlAttribute("PseudoCityCode")]
                public string PseudoCityCode { get; set; }

                [System.Xml.Serialization.XmlAttribute("ISOCountry")]
                public string ISOCountry { get; set; }

                [System.Xml.Serialization.XmlAttribute("ISOCurrency")]
                public string ISOCurrency { get; set; }

                [System.Xml.Serialization.XmlAttribute("AgentDutyCode")]
                public string AgentDutyCode { get; set; }

                [System.Xml.Serialization.XmlAttribute("AirlineVendorID")]
                public string AirlineVendorID { get; set; }

                [System.Xml.Serialization.XmlAttribute("AirportCode")]
                public string AirportCode { get; set; }

                [System.Xml.Serialization.XmlAttribute("FirstDepartPoint")]
                public string FirstDepartPoint { get; set; }

                [System.Xml.Serialization.XmlAttribute("ERSP_UserID")]
                public string ERSP_UserID { get; set; }

                [System.Xml.Serialization.XmlAttribute("TerminalID")]
                public string TerminalID { get; set; }

                [System.Xml.Serialization.XmlElement("RequestorID")]
                public RequestorID RequestorID { get; set; }
            }

            [Serializable]
            [System.Xml.Serialization.XmlRoot("RequestorID")]
            public class RequestorID
            {
                /// <summary>
                /// Preset to "40" as in the search request, so this attribute is written unless a
                /// caller overwrites it or sets it to null.
                /// </summary>
                [System.Xml.Serialization.XmlAttribute("Type")]
                public string Type { get; set; } = "40";

                [System.Xml.Serialization.XmlAttribute("URL")]
                public string URL { get; set; }

                [System.Xml.Serialization.XmlAttribute("Instance")]
                public string Instance { get; set; }

                [System.Xml.Serialization.XmlAttribute("ID")]
                public string ID { get; set; }

                [System.Xml.Serialization.XmlAttribute("ID_Context")]
                public string ID_Context { get; set; }
            }

            /// <summary>
            /// Core of the booking. PlanID and InsuranceCompany are attributes; the child elements
            /// are written in Order sequence CoveredTravelers, InsCoverageDetail, QuoteIDRef,
            /// InsuranceCustomer, BookServices, AdditionalPolicyInfo, EmailPolicy, which differs
            /// from the declaration order. Any new element member needs an Order value that fits
            /// this sequence.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("PlanForBookRQ")]
            public class PlanForBookRQ
            {
                /// <summary>
                /// Pre-creates CoveredTravelers, InsCoverageDetail, InsuranceCustomer and
                /// BookServices. QuoteIDRef, AdditionalPolicyInfo and EmailPolicy stay null and are
                /// omitted; the created lists write empty wrapper elements until entries are added.
                /// </summary>
                public PlanForBookRQ()
                {
                    CoveredTravelers = new List<CoveredTraveler>();
                    InsCoverageDetail = new InsCoverageDetail();
                    InsuranceCustomer = new InsuranceCustomer();
                    BookServices = new List<Service>();
                }

                [System.Xml.Serialization.XmlAttribute("PlanID")]
                public string PlanID { get; set; }

                [System.Xml.Serialization.XmlAttribute("InsuranceCompany")]
                public string InsuranceCompany { get; set; }

                /// <summary>
                /// Element text rather than an attribute, written third among the children although
                /// declared first.
                /// </summary>
                [System.Xml.Serialization.XmlElement("QuoteIDRef", Order = 3)]
                public string QuoteIDRef { get; set; }

                [System.Xml.Serialization.XmlElement("AdditionalPolicyInfo", Order = 6)]
                public string AdditionalPolicyInfo { get; set; }

                [System.Xml.Serialization.XmlElement("EmailPolicy", Order = 7)]
                public EmailPolicy EmailPolicy { get; set; }

                [System.Xml.Serialization.XmlArray("CoveredTravelers", Order = 1)]
                [System.Xml.Serialization.XmlArrayItem(ElementName = "CoveredTraveler", Type = typeof(CoveredTraveler))]
                public List<CoveredTraveler> CoveredTravelers { get; set; }

                [System.Xml.Serialization.XmlElement("InsCoverageDetail", Order = 2)]
                public InsCoverageDetail InsCoverageDetail { get; set; }

                [System.Xml.Serialization.XmlElement("InsuranceCustomer", Order = 4)]
                public InsuranceCustomer InsuranceCustomer { get; set; }

                /// <summary>
                /// Writes a BookServices wrapper whose items are Service elements of this
                /// container's Service type, which carries QuotedTariff rather than the response's
                /// Tariff.
                /// </summary>
                [System.Xml.Serialization.XmlArray("BookServices", Order = 5)]
                [System.Xml.Serialization.XmlArrayItem(ElementName = "Service", Type = typeof(Service))]
                public List<Service> BookServices { get; set; }
            }

            /// <summary>
            /// ID attribute followed by CoveredPerson and then IndCoverageReqs in Order sequence.
            /// CoveredPerson is created by the constructor; IndCoverageReqs is not and stays out of
            /// the output until assigned.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("CoveredTraveler")]
            public class CoveredTraveler
            {
                public CoveredTraveler()
                {
                    CoveredPerson = new CoveredPerson();
                }

                [System.Xml.Serialization.XmlAttribute("ID")]
                public string ID { get; set; }

                [System.Xml.Serialization.XmlElement("CoveredPerson", Order = 1)]
                public CoveredPerson CoveredPerson { get; set; }

                [System.Xml.Serialization.XmlElement("IndCoverageReqs", Order = 2)]
                public IndCoverageReqs IndCoverageReqs { get; set; }
            }

            /// <summary>
            /// Unlike the search traveller, all name and birth values here are child elements; each
            /// null one is left out, so a person with only GivenName and Surname set writes just
            /// those two children.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("CoveredPerson")]
            public class CoveredPerson
            {
                [System.Xml.Serialization.XmlElement("NamePrefix")]
                public string NamePrefix { get; set; }

                [System.Xml.Serialization.XmlElement("GivenName")]
                public string GivenName { get; set; }

                [System.Xml.Serialization.XmlElement("Surname")]
                public string Surname { get; set; }

                [System.Xml.Serialization.XmlElement("NameTitle")]
                public string NameTitle { get; set; }

                [System.Xml.Serialization.XmlElement("BirthDate")]
                public string BirthDate { get; set; }

                [System.Xml.Serialization.XmlElement("Age")]
                public string Age { get; set; }
            }

            /// <summary>
            /// Four optional amount blocks, each a separate class with the same three attributes;
            /// none is created by a constructor, so only the ones assigned appear.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("IndCoverageReqs")]
            public class IndCoverageReqs
            {
                [System.Xml.Serialization.XmlElement("IndTripCost")]
                public IndTripCost IndTripCost { get; set; }

                [System.Xml.Serialization.XmlElement("FlightAccidentAmount")]
                public FlightAccidentAmount FlightAccidentAmount { get; set; }

                [System.Xml.Serialization.XmlElement("TripAccidentAmount")]
                public TripAccidentAmount TripAccidentAmount { get; set; }

                [System.Xml.Serialization.XmlElement("CoverageLuggage")]
                public CoverageLuggage CoverageLuggage { get; set; }
            }

            [Serializable]
            [System.Xml.Serialization.XmlRoot("IndTripCost")]
            public class IndTripCost
            {
                [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

                [System.Xml.Serialization.XmlAttribute("Amount")]
                public string Amount { get; set; }

                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }
            }

            /// <summary>
            /// Separate class with the same three string attributes as IndTripCost; it is not
            /// interchangeable with the other amount classes.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("FlightAccidentAmount")]
            public class FlightAccidentAmount
            {
                [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

                [System.Xml.Serialization.XmlAttribute("Amount")]
                public string Amount { get; set; }

                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }
            }

            [Serializable]
            [System.Xml.Serialization.XmlRoot("TripAccidentAmount")]
            public class TripAccidentAmount
            {
                [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

                [System.Xml.Serialization.XmlAttribute("Amount")]
                public string Amount { get; set; }

                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }
            }

            [Serializable]
            [System.Xml.Serialization.XmlRoot("CoverageLuggage")]
            public class CoverageLuggage
            {
                [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

                [System.Xml.Serialization.XmlAttribute("Amount")]
                public string Amount { get; set; }

                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }
            }

            /// <summary>
            /// Order puts CoverageRequirements before TotalTripCost and CoveredTrips. The
            /// constructor creates TotalTripCost and CoveredTrips but not CoverageRequirements,
            /// which therefore stays out of the XML until a list is assigned.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("InsCoverageDetail")]
            public class InsCoverageDetail
            {
                public InsCoverageDetail()
                {
                    TotalTripCost = new TotalTripCost();
                    CoveredTrips = new List<CoveredTrip>();
                }

                [System.Xml.Serialization.XmlArray("CoverageRequirements", Order = 1)]
                [System.Xml.Serialization.XmlArrayItem(ElementName = "CoverageRequirement", Type = typeof(CoverageRequirement))]
                public List<CoverageRequirement> CoverageRequirements { get; set; }

                [System.Xml.Serialization.XmlElement("TotalTripCost", Order = 2)]
                public TotalTripCost TotalTripCost { get; set; }

                [System.Xml.Serialization.XmlArray("CoveredTrips", Order = 3)]
                [System.Xml.Serialization.XmlArrayItem(ElementName = "CoveredTrip", Type = typeof(CoveredTrip))]
                public List<CoveredTrip> CoveredTrips { get; set; }
            }

            /// <summary>
            /// One requirement entry with a single TariffCategory attribute, omitted when null.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("CoverageRequirement")]
            public class CoverageRequirement
            {
                [System.Xml.Serialization.XmlAttribute("TariffCategory")]
                public string TariffCategory { get; set; }
            }

            /// <summary>
            /// Same attributes as the search TotalTripCost but a separate type, so a search value
            /// has to be copied rather than assigned.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("TotalTripCost")]
            public class TotalTripCost
            {
                [System.Xml.Serialization.XmlAttribute("Amount")]
                public string Amount { get; set; }

                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }
            }

            /// <summary>
            /// Booking-side trip and also the element type of the holder's trip list. Like the
            /// search version it creates only Destinations; Operators and the three amount blocks
            /// stay null and are omitted until set.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("CoveredTrip")]
            public class CoveredTrip
            {
                public CoveredTrip()
                {
                    Destinations = new List<Destination>();
                }

                [System.Xml.Serialization.XmlAttribute("Start")]
                public string Start { get; set; }

                [System.Xml.Serialization.XmlAttribute("Duration")]
                public string Duration { get; set; }

                [System.Xml.Serialization.XmlAttribute("End")]
                public string End { get; set; }

                [System.Xml.Serialization.XmlAttribute("BookingConfirmation")]
                public string BookingConfirmation { get; set; }

                [System.Xml.Serialization.XmlAttribute("TravelType")]
                public string TravelType { get; set; }

                [System.Xml.Serialization.XmlArray("Destinations")]
                [System.Xml.Serialization.XmlArrayItem(ElementName = "Destination", Type = typeof(Destination))]
                public List<Destination> Destinations { get; set; }

                [System.Xml.Serialization.XmlArray("Operators")]
                [System.Xml.Serialization.XmlArrayItem(ElementName = "Operator", Type = typeof(Operator))]
                public List<Operator> Operators { get; set; }

                [System.Xml.Serialization.XmlElement("Coverage")]
                public Coverage Coverage { get; set; }

                [System.Xml.Serialization.XmlElement("TotalCoveredLuggage")]
                public TotalCoveredLuggage TotalCoveredLuggage { get; set; }

                [System.Xml.Serialization.XmlElement("CarCurrentAmount")]
                public CarCurrentAmount CarCurrentAmount { get; set; }
            }

            /// <summary>
            /// Wraps one DestinationCategory created by the constructor, so an otherwise unset
            /// destination writes an empty category element.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("Destination")]
            public class Destination
            {
                public Destination()
                {
                    DestinationCategory = new DestinationCategory();
                }

                [System.Xml.Serialization.XmlElement("DestinationCategory")]
                public DestinationCategory DestinationCategory { get; set; }
            }

            /// <summary>
            /// Country, Airport and Region are optional child elements, each written only when
            /// non-null.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("DestinationCategory")]
            public class DestinationCategory
            {
                [System.Xml.Serialization.XmlElement("Country")]
                public string Country { get; set; }

                [System.Xml.Serialization.XmlElement("Airport")]
                public string Airport { get; set; }

                [System.Xml.Serialization.XmlElement("Region")]
                public string Region { get; set; }
            }

            [Serializable]
            [System.Xml.Serialization.XmlRoot("Operator")]
            public class Operator
            {
                [System.Xml.Serialization.XmlAttribute("CompanyShortName")]
                public string CompanyShortName { get; set; }
            }

            [Serializable]
            [System.Xml.Serialization.XmlRoot("Coverage")]
            public class Coverage
            {
                [System.Xml.Serialization.XmlAttribute("Amount")]
                public string Amount { get; set; }

                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }
            }

            [Serializable]
            [System.Xml.Serialization.XmlRoot("TotalCoveredLuggage")]
            public class TotalCoveredLuggage
            {
                [System.Xml.Serialization.XmlAttribute("Amount")]
                public string Amount { get; set; }

                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }
            }

            [Serializable]
            [System.Xml.Serialization.XmlRoot("CarCurrentAmount")]
            public class CarCurrentAmount
            {
                [System.Xml.Serialization.XmlAttribute("Amount")]
                public string Amount { get; set; }

                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }
            }

            /// <summary>
            /// Creates PersonName, Telephone, Address and PaymentForm, so all four elements are
            /// written even when empty; Email is a bare string element and is omitted while null.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("InsuranceCustomer")]
            public class InsuranceCustomer
            {
                public InsuranceCustomer()
                {
                    PersonName = new PersonName();
                    Telephone = new Telephone();
                    Address = new Address();
                    // PaymentForm is created empty: with neither PaymentCard nor BankAcct assigned
                    // it serializes as an empty PaymentForm element, and if both are assigned both
                    // are written.
                    PaymentForm = new PaymentForm();
                }

                [System.Xml.Serialization.XmlElement("PersonName")]
                public PersonName PersonName { get; set; }

                [System.Xml.Serialization.XmlElement("Telephone")]
                public Telephone Telephone { get; set; }

                [System.Xml.Serialization.XmlElement("Email")]
                public string Email { get; set; }

                [System.Xml.Serialization.XmlElement("Address")]
                public Address Address { get; set; }

                [System.Xml.Serialization.XmlElement("PaymentForm")]
                public PaymentForm PaymentForm { get; set; }
            }

            /// <summary>
            /// Customer name parts as optional child elements, each omitted when null.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("PersonName")]
            public class PersonName
            {
                [System.Xml.Serialization.XmlElement("NamePrefix")]
                public string NamePrefix { get; set; }

                [System.Xml.Serialization.XmlElement("GivenName")]
                public string GivenName { get; set; }

                [System.Xml.Serialization.XmlElement("Surname")]
                public string Surname { get; set; }

                [System.Xml.Serialization.XmlElement("NameTitle")]
                public string NameTitle { get; set; }
            }

            /// <summary>
            /// Two string attributes; because the customer constructor always creates this object,
            /// an unset phone still writes an empty Telephone element.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("Telephone")]
            public class Telephone
            {
                [System.Xml.Serialization.XmlAttribute("PhoneTechType")]
                public string PhoneTechType { get; set; }

                [System.Xml.Serialization.XmlAttribute("PhoneNumber")]
                public string PhoneNumber { get; set; }
            }

            /// <summary>
            /// All address parts are child elements. CountryName is text, so an enum country value
            /// has to be converted before it fits here; these classes contain no such conversion.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("Address")]
            public class Address
            {
                [System.Xml.Serialization.XmlElement("StreetNmbr")]
                public string StreetNmbr { get; set; }

                [System.Xml.Serialization.XmlElement("CityName")]
                public string CityName { get; set; }

                [System.Xml.Serialization.XmlElement("PostalCode")]
                public string PostalCode { get; set; }

                [System.Xml.Serialization.XmlElement("CountryName")]
                public string CountryName { get; set; }

                [System.Xml.Serialization.XmlElement("CompanyName")]
                public string CompanyName { get; set; }
            }

            [Serializable]
            [System.Xml.Serialization.XmlRoot("PaymentForm")]
            public class PaymentForm
            {
                [System.Xml.Serialization.XmlElement("PaymentCard")]
                public PaymentCard PaymentCard { get; set; }

                [System.Xml.Serialization.XmlElement("BankAcct")]
                public BankAcct BankAcct { get; set; }
            }

            /// <summary>
            /// Card code, number, expiry date and series code are attributes, while CardHolderName
            /// and Authentication are child elements; each null value is omitted, and
            /// Authentication is not created by any constructor.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("PaymentCard")]
            public class PaymentCard
            {
                [System.Xml.Serialization.XmlAttribute("CardCode")]
                public string CardCode { get; set; }

                [System.Xml.Serialization.XmlAttribute("CardNumber")]
                public string CardNumber { get; set; }

                [System.Xml.Serialization.XmlAttribute("ExpireDate")]
                public string ExpireDate { get; set; }

                [System.Xml.Serialization.XmlAttribute("SeriesCode")]
                public string SeriesCode { get; set; }

                [System.Xml.Serialization.XmlElement("CardHolderName")]
                public string CardHolderName { get; set; }

                [System.Xml.Serialization.XmlElement("Authentication")]
                public Authentication Authentication { get; set; }
            }

            /// <summary>
            /// All five values are attributes of one element, so an Authentication object assigned
            /// with every value null still writes an empty Authentication element.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("Authentication")]
            public class Authentication
            {
                [System.Xml.Serialization.XmlAttribute("CAVV")]
                public string CAVV { get; set; } /* if three-domain secure auth was successful, the value of the CAVV will be returned by ITransact in the response on this parameter */

                [System.Xml.Serialization.XmlAttribute("ECI")]
                public string ECI { get; set; } /* ECI indicator: 5 = fully authenticated, 6 = attempted authentication, 7 = failed or non participating */

                [System.Xml.Serialization.XmlAttribute("ThreeDSV")]
                public string ThreeDSV { get; set; }

                [System.Xml.Serialization.XmlAttribute("DSTID")]
                public string DSTID { get; set; } /* Used to store the Directory Server Transaction ID value (returned by ITransact in the response as the directoryServerTransactionId parameter). This parameter is used it you need to populate the XID value (transaction identifier for the 3DS transaction in an 8 byte binary format, base64 encoded) in an SMS message.*/

                [System.Xml.Serialization.XmlAttribute("XID")]
                public string XID { get; set; }
            }

           
            /// <summary>
            /// BankID and BankAcctNumber are attributes, while the account holder name and bank
            /// name are child elements; PaymentForm writes this block only when it is assigned.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("BankAcct")]
            public class BankAcct
            {
                [System.Xml.Serialization.XmlAttribute("BankID")]
                public string BankID { get; set; } /* BIC */

                [System.Xml.Serialization.XmlAttribute("BankAcctNumber")]
                public string BankAcctNumber { get; set; }

                [System.Xml.Serialization.XmlElement("BankAcctName")]
                public string BankAcctName { get; set; }

                [System.Xml.Serialization.XmlElement("BankName")]
                public string BankName { get; set; }
            }

            /// <summary>
            /// Creates QuotedTariff and TravelerAllocations, so every Service added to BookServices
            /// writes a QuotedTariff element and a TravelerAllocations wrapper even before they are
            /// filled.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("Service")]
            public class Service
            {
                public Service()
                {
                    QuotedTariff = new QuotedTariff();
                    TravelerAllocations = new List<TravelerAllocation>();
                }

                [System.Xml.Serialization.XmlAttribute("ID")]
                public string ID { get; set; }

                [System.Xml.Serialization.XmlElement("QuotedTariff")]
                public QuotedTariff QuotedTariff { get; set; }

                [System.Xml.Serialization.XmlArray("TravelerAllocations")]
                [System.Xml.Serialization.XmlArrayItem(ElementName = "TravelerAllocation", Type = typeof(TravelerAllocation))]
                public List<TravelerAllocation> TravelerAllocations { get; set; }
            }

            /// <summary>
            /// TariffCode and PlanCodeRef are child elements, each omitted when null.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("QuotedTariff")]
            public class QuotedTariff
            {
                [System.Xml.Serialization.XmlElement("TariffCode")]
                public string TariffCode { get; set; }

                [System.Xml.Serialization.XmlElement("PlanCodeRef")]
                public string PlanCodeRef { get; set; }
            }

            /// <summary>
            /// Same three attributes as the response allocation. TravelerIDRef is a plain string,
            /// and nothing here checks it against CoveredTraveler IDs.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("TravelerAllocation")]
            public class TravelerAllocation
            {
                [System.Xml.Serialization.XmlAttribute("ID")]
                public string ID { get; set; }

                [System.Xml.Serialization.XmlAttribute("TravelerIDRef")]
                public string TravelerIDRef { get; set; }

                [System.Xml.Serialization.XmlAttribute("CoInsured")]
                public string CoInsured { get; set; }
            }

            /// <summary>
            /// One optional AdditionalEmail element; the whole EmailPolicy block is omitted unless
            /// the plan's EmailPolicy is assigned.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("EmailPolicy")]
            public class EmailPolicy
            {
                [System.Xml.Serialization.XmlElement("AdditionalEmail")]
                public string AdditionalEmail { get; set; }
            }
        }

        /// <summary>
        /// Container for the booking response types, without data of its own; its classes have no
        /// constructors, so every nested reference stays null when the reply omits it.
        /// </summary>
        public class TarifBuchenResponse
        {
            public TarifBuchenResponse()
            {

            }

            /// <summary>
            /// Target for deserializing a booking reply. Unlike the search response root it has no
            /// DetailResponse property, so such an attribute in the reply is ignored. Success,
            /// Warnings, Errors and PlanForBookRS all stay null when absent, with Success following
            /// the same presence rule as in the search response.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("Elvia_InsuranceBookRS", Namespace = "http://xml.elvia-merlin.de/2005/")]
            public class Elvia_InsuranceBookRS
            {
                [System.Xml.Serialization.XmlAttribute("EchoToken")]
                public string EchoToken { get; set; }

                [System.Xml.Serialization.XmlAttribute("TimeStamp")]
                public string TimeStamp { get; set; }

                [System.Xml.Serialization.XmlAttribute("Target")]
                public string Target { get; set; }

                [System.Xml.Serialization.XmlAttribute("Version")]
                public string Version { get; set; }

                [System.Xml.Serialization.XmlAttribute("TransactionIdentifier")]
                public string TransactionIdentifier { get; set; }

                [System.Xml.Serialization.XmlAttribute("TransactionStatusCode")]
                public string TransactionStatusCode { get; set; }

                [System.Xml.Serialization.XmlAttribute("PrimaryLandID")]
                public string PrimaryLandID { get; set; }

                [System.Xml.Serialization.XmlAttribute("AltLangID")]
                public string AltLangID { get; set; }

                [System.Xml.Serialization.XmlElement("Success")]
                public string Success { get; set; }

                [System.Xml.Serialization.XmlArray("Warnings")]
                [System.Xml.Serialization.XmlArrayItem(ElementName = "Warning", Type = typeof(Warning))]
                public List<Warning> Warnings { get; set; }

                [System.Xml.Serialization.XmlArray("Errors")]
                [System.Xml.Serialization.XmlArrayItem(ElementName = "Error", Type = typeof(Error))]
                public List<Error> Errors { get; set; }

                [System.Xml.Serialization.XmlElement("PlanForBookRS")]
                public PlanForBookRS PlanForBookRS { get; set; }
            }

            #region Warning

            /// <summary>
            /// Same attributes as the search response Warning but a different type, so warnings
            /// from the two replies cannot share one list without mapping.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("Warning")]
            public class Warning
            {
                [System.Xml.Serialization.XmlAttribute("Language")]
                public string Language { get; set; }

                [System.Xml.Serialization.XmlAttribute("Type")]
                public string Type { get; set; }

                [System.Xml.Serialization.XmlAttribute("ShortText")]
                public string ShortText { get; set; }

                [System.Xml.Serialization.XmlAttribute("Code")]
                public string Code { get; set; }
            }

            #endregion

            #region Error

            /// <summary>
            /// Four string attributes, each null when the reply leaves it out.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("Error")]
            public class Error
            {
                [System.Xml.Serialization.XmlAttribute("Language")]
                public string Language { get; set; }

                [System.Xml.Serialization.XmlAttribute("Type")]
                public string Type { get; set; }

                [System.Xml.Serialization.XmlAttribute("ShortText")]
                public string ShortText { get; set; }

                [System.Xml.Serialization.XmlAttribute("Code")]
                public string Code { get; set; }
            }

            #endregion

            /// <summary>
            /// Reads PlanID and InsuranceCompany attributes plus five optional child blocks; any
            /// block missing in the reply stays null, so each needs a null check before its members
            /// are read.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("PlanForBookRS")]
            public class PlanForBookRS
            {
                [System.Xml.Serialization.XmlAttribute("PlanID")]
                public string PlanID { get; set; }

                [System.Xml.Serialization.XmlAttribute("InsuranceCompany")]
                public string InsuranceCompany { get; set; }

                [System.Xml.Serialization.XmlElement("PolicyDetail")]
                public PolicyDetail PolicyDetail { get; set; }

                [System.Xml.Serialization.XmlArray("CoveredTravelers")]
                [System.Xml.Serialization.XmlArrayItem(ElementName = "CoveredTraveler", Type = typeof(CoveredTraveler))]
                public List<CoveredTraveler> CoveredTravelers { get; set; }

                [System.Xml.Serialization.XmlElement("InsCoverageDetail")]
                public InsCoverageDetail InsCoverageDetail { get; set; }

                [System.Xml.Serialization.XmlElement("Services")]
                public Services Services { get; set; }

                [System.Xml.Serialization.XmlElement("InsuranceCustomer")]
                public InsuranceCustomer InsuranceCustomer { get; set; }
            }

            /// <summary>
            /// Order and cancel values arrive as strings, so dates such as OrderDate are not parsed
            /// here and keep whatever format the reply uses; PolicyNumber is a structured element,
            /// while PolicyDetailURL, Status and the remaining items are plain text.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("PolicyDetail")]
            public class PolicyDetail
            {
                [System.Xml.Serialization.XmlAttribute("OrderDate")]
                public string OrderDate { get; set; }

                [System.Xml.Serialization.XmlAttribute("OrderTravelAgent")]
                public string OrderTravelAgent { get; set; }

                [System.Xml.Serialization.XmlAttribute("CancelDate")]
                public string CancelDate { get; set; }

                [System.Xml.Serialization.XmlAttribute("CancelTravelAgent")]
                public string CancelTravelAgent { get; set; }

                [System.Xml.Serialization.XmlElement("PolicyNumber")]
                public PolicyNumber PolicyNumber { get; set; }

                [System.Xml.Serialization.XmlElement("PolicyDetailURL")]
                public string PolicyDetailURL { get; set; }

                [System.Xml.Serialization.XmlElement("Status")]
                public string Status { get; set; }

                [System.Xml.Serialization.XmlElement("PolicyPeriod")]
                public string PolicyPeriod { get; set; }

                [System.Xml.Serialization.XmlElement("ParentPolicyNumber")]
                public string ParentPolicyNumber { get; set; }

                [System.Xml.Serialization.XmlElement("ChildPolicyNumber")]
                public string ChildPolicyNumber { get; set; }

                [System.Xml.Serialization.XmlElement("AdditionalPolicyInfo")]
                public string AdditionalPolicyInfo { get; set; }
            }

            /// <summary>
            /// Five identifier attributes, the same set as RequestorID, plus a CompanyName child
            /// element.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("PolicyNumber")]
            public class PolicyNumber
            {
                [System.Xml.Serialization.XmlAttribute("URL")]
                public string URL { get; set; }

                [System.Xml.Serialization.XmlAttribute("Type")]
                public string Type { get; set; }

                [System.Xml.Serialization.XmlAttribute("Instance")]
                public string Instance { get; set; }

                [System.Xml.Serialization.XmlAttribute("ID")]
                public string ID { get; set; }

                [System.Xml.Serialization.XmlAttribute("ID_Context")]
                public string ID_Context { get; set; }

                [System.Xml.Serialization.XmlElement("CompanyName")]
                public string CompanyName { get; set; }
            }

            /// <summary>
            /// Unlike the request version there is no constructor, so CoveredPerson is null
            /// whenever the reply's traveller element lacks it.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("CoveredTraveler")]
            public class CoveredTraveler
            {
                [System.Xml.Serialization.XmlAttribute("ID")]
                public string ID { get; set; }

                [System.Xml.Serialization.XmlElement("CoveredPerson")]
                public CoveredPerson CoveredPerson { get; set; }

                [System.Xml.Serialization.XmlElement("IndCoverageReqs")]
                public IndCoverageReqs IndCoverageReqs { get; set; }
            }

            /// <summary>
            /// Name and birth values as child elements, each null when absent.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("CoveredPerson")]
            public class CoveredPerson
            {
                [System.Xml.Serialization.XmlElement("NamePrefix")]
                public string NamePrefix { get; set; }

                [System.Xml.Serialization.XmlElement("GivenName")]
                public string GivenName { get; set; }

                [System.Xml.Serialization.XmlElement("Surname")]
                public string Surname { get; set; }

                [System.Xml.Serialization.XmlElement("NameTitle")]
                public string NameTitle { get; set; }

                [System.Xml.Serialization.XmlElement("BirthDate")]
                public string BirthDate { get; set; }

                [System.Xml.Serialization.XmlElement("Age")]
                public string Age { get; set; }
            }

            /// <summary>
            /// Same four optional amount blocks as the booking request, read back as separate
            /// response types.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("IndCoverageReqs")]
            public class IndCoverageReqs
            {
                [System.Xml.Serialization.XmlElement("IndTripCost")]
                public IndTripCost IndTripCost { get; set; }

                [System.Xml.Serialization.XmlElement("FlightAccidentAmount")]
                public FlightAccidentAmount FlightAccidentAmount { get; set; }

                [System.Xml.Serialization.XmlElement("TripAccidentAmount")]
                public TripAccidentAmount TripAccidentAmount { get; set; }

                [System.Xml.Serialization.XmlElement("CoverageLuggage")]
                public CoverageLuggage CoverageLuggage { get; set; }
            }

            [Serializable]
            [System.Xml.Serialization.XmlRoot("IndTripCost")]
            public class IndTripCost
            {
                [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

                [System.Xml.Serialization.XmlAttribute("Amount")]
                public string Amount { get; set; }

                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }
            }

            [Serializable]
            [System.Xml.Serialization.XmlRoot("FlightAccidentAmount")]
            public class FlightAccidentAmount
            {
                [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

                [System.Xml.Serialization.XmlAttribute("Amount")]
                public string Amount { get; set; }

                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }
            }

            [Serializable]
            [System.Xml.Serialization.XmlRoot("TripAccidentAmount")]
            public class TripAccidentAmount
            {
                [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

                [System.Xml.Serialization.XmlAttribute("Amount")]
                public string Amount { get; set; }

                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }
            }

            [Serializable]
            [System.Xml.Serialization.XmlRoot("CoverageLuggage")]
            public class CoverageLuggage
            {
                [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

                [System.Xml.Serialization.XmlAttribute("Amount")]
                public string Amount { get; set; }

                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }
            }

            /// <summary>
            /// Flat list of repeated Service elements followed by TotalPremium, as in the search
            /// response.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("Services")]
            public class Services
            {
                [System.Xml.Serialization.XmlElement("Service")]
                public List<Service> Service { get; set; }

                [System.Xml.Serialization.XmlElement("TotalPremium")]
                public TotalPremium TotalPremium { get; set; }
            }

            /// <summary>
            /// The response Service carries Tariff and ServiceTotalPremium, not the request's
            /// QuotedTariff, so a booked service cannot be fed back into BookServices without
            /// conversion.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("Service")]
            public class Service
            {
                [System.Xml.Serialization.XmlAttribute("ID")]
                public string ID { get; set; }

                [System.Xml.Serialization.XmlAttribute("SourceServiceID")]
                public string SourceServiceID { get; set; }

                [System.Xml.Serialization.XmlElement("Tariff")]
                public Tariff Tariff { get; set; }

                [System.Xml.Serialization.XmlArray("TravelerAllocations")]
                [System.Xml.Serialization.XmlArrayItem(ElementName = "TravelerAllocation", Type = typeof(TravelerAllocation))]
                public List<TravelerAllocation> TravelerAllocations { get; set; }

                [System.Xml.Serialization.XmlElement("ServiceTotalPremium")]
                public ServiceTotalPremium ServiceTotalPremium { get; set; }
            }

            /// <summary>
            /// The TariffCode element is read into the property named ID; the XmlElement name, not
            /// the property name, decides what is matched.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("Tariff")]
            public class Tariff
            {
                [System.Xml.Serialization.XmlElement("TariffCode")]
                public string ID { get; set; }

                [System.Xml.Serialization.XmlElement("Premium")]
                public Premium Premium { get; set; }

                [System.Xml.Serialization.XmlElement("TariffDescription")]
                public TariffDescription TariffDescription { get; set; }
            }

            [Serializable]
            [System.Xml.Serialization.XmlRoot("Premium")]
            public class Premium
            {
                [System.Xml.Serialization.XmlAttribute("Amount")]
                public string Amount { get; set; }

                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }
            }

            [Serializable]
            [System.Xml.Serialization.XmlRoot("TariffDescription")]
            public class TariffDescription
            {
                [System.Xml.Serialization.XmlElement("Title")]
                public string Title { get; set; }

                [System.Xml.Serialization.XmlElement("URL")]
                public string URL { get; set; }
            }

            [Serializable]
            [System.Xml.Serialization.XmlRoot("TravelerAllocation")]
            public class TravelerAllocation
            {
                [System.Xml.Serialization.XmlAttribute("ID")]
                public string ID { get; set; }

                [System.Xml.Serialization.XmlAttribute("TravelerIDRef")]
                public string TravelerIDRef { get; set; }

                [System.Xml.Serialization.XmlAttribute("CoInsured")]
                public string CoInsured { get; set; }
            }

            [Serializable]
            [System.Xml.Serialization.XmlRoot("ServiceTotalPremium")]
            public class ServiceTotalPremium
            {
                [System.Xml.Serialization.XmlAttribute("ID")]
                public string ID { get; set; }

                [System.Xml.Serialization.XmlAttribute("TravelerIDRef")]
                public string TravelerIDRef { get; set; }

                [System.Xml.Serialization.XmlAttribute("CoInsured")]
                public string CoInsured { get; set; }
            }

            /// <summary>
            /// Overall premium of the booking, held as three strings.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("TotalPremium")]
            public class TotalPremium
            {
                [System.Xml.Serialization.XmlAttribute("Amount")]
                public string Amount { get; set; }

                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }
            }

            /// <summary>
            /// No constructor, so CoverageRequirements, TotalTripCost and CoveredTrips are each
            /// null unless present in the reply.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("InsCoverageDetail")]
            public class InsCoverageDetail
            {
                [System.Xml.Serialization.XmlArray("CoverageRequirements")]
                [System.Xml.Serialization.XmlArrayItem(ElementName = "CoverageRequirement", Type = typeof(CoverageRequirement))]
                public List<CoverageRequirement> CoverageRequirements { get; set; }

                [System.Xml.Serialization.XmlElement("TotalTripCost")]
                public TotalTripCost TotalTripCost { get; set; }

                [System.Xml.Serialization.XmlArray("CoveredTrips")]
                [System.Xml.Serialization.XmlArrayItem(ElementName = "CoveredTrip", Type = typeof(CoveredTrip))]
                public List<CoveredTrip> CoveredTrips { get; set; }
            }

            [Serializable]
            [System.Xml.Serialization.XmlRoot("CoverageRequirement")]
            public class CoverageRequirement
            {
                [System.Xml.Serialization.XmlAttribute("TariffCategory")]
                public string TariffCategory { get; set; }
            }

            [Serializable]
            [System.Xml.Serialization.XmlRoot("TotalTripCost")]
            public class TotalTripCost
            {
                [System.Xml.Serialization.XmlAttribute("Amount")]
                public string Amount { get; set; }

                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }
            }

            /// <summary>
            /// Response trip with the same attributes and children as the request trip;
            /// Destinations stays null when the reply has none.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("CoveredTrip")]
            public class CoveredTrip
            {
                [System.Xml.Serialization.XmlAttribute("Start")]
                public string Start { get; set; }

                [System.Xml.Serialization.XmlAttribute("Duration")]
                public string Duration { get; set; }

                [System.Xml.Serialization.XmlAttribute("End")]
                public string End { get; set; }

                [System.Xml.Serialization.XmlAttribute("BookingConfirmation")]
                public string BookingConfirmation { get; set; }

                [System.Xml.Serialization.XmlAttribute("TravelType")]
                public string TravelType { get; set; }

                [System.Xml.Serialization.XmlArray("Destinations")]
                [System.Xml.Serialization.XmlArrayItem(ElementName = "Destination", Type = typeof(Destination))]
                public List<Destination> Destinations { get; set; }

                [System.Xml.Serialization.XmlArray("Operators")]
                [System.Xml.Serialization.XmlArrayItem(ElementName = "Operator", Type = typeof(Operator))]
                public List<Operator> Operators { get; set; }

                [System.Xml.Serialization.XmlElement("Coverage")]
                public Coverage Coverage { get; set; }

                [System.Xml.Serialization.XmlElement("TotalCoveredLuggage")]
                public TotalCoveredLuggage TotalCoveredLuggage { get; set; }

                [System.Xml.Serialization.XmlElement("CarCurrentAmount")]
                public CarCurrentAmount CarCurrentAmount { get; set; }
            }

            /// <summary>
            /// DestinationCategory is null unless the reply contains it, unlike the request
            /// Destination that creates one.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("Destination")]
            public class Destination
            {
                [System.Xml.Serialization.XmlElement("DestinationCategory")]
                public DestinationCategory DestinationCategory { get; set; }
            }

            [Serializable]
            [System.Xml.Serialization.XmlRoot("DestinationCategory")]
            public class DestinationCategory
            {
                [System.Xml.Serialization.XmlElement("Country")]
                public string Country { get; set; }

                [System.Xml.Serialization.XmlElement("Airport")]
                public string Airport { get; set; }

                [System.Xml.Serialization.XmlElement("Region")]
                public string Region { get; set; }
            }

            [Serializable]
            [System.Xml.Serialization.XmlRoot("Operator")]
            public class Operator
            {
                [System.Xml.Serialization.XmlAttribute("CompanyShortName")]
                public string CompanyShortName { get; set; }
            }

            [Serializable]
            [System.Xml.Serialization.XmlRoot("Coverage")]
            public class Coverage
            {
                [System.Xml.Serialization.XmlAttribute("Amount")]
                public string Amount { get; set; }

                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }
            }

            [Serializable]
            [System.Xml.Serialization.XmlRoot("TotalCoveredLuggage")]
            public class TotalCoveredLuggage
            {
                [System.Xml.Serialization.XmlAttribute("Amount")]
                public string Amount { get; set; }

                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }
            }

            [Serializable]
            [System.Xml.Serialization.XmlRoot("CarCurrentAmount")]
            public class CarCurrentAmount
            {
                [System.Xml.Serialization.XmlAttribute("Amount")]
                public string Amount { get; set; }

                [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }
            }

            /// <summary>
            /// No constructor, so PersonName, Telephone, Address and PaymentForm are null unless
            /// the reply contains them, unlike the request version that pre-creates all four.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("InsuranceCustomer")]
            public class InsuranceCustomer
            {
                [System.Xml.Serialization.XmlElement("PersonName")]
                public PersonName PersonName { get; set; }

                [System.Xml.Serialization.XmlElement("Telephone")]
                public Telephone Telephone { get; set; }

                [System.Xml.Serialization.XmlElement("Email")]
                public string Email { get; set; }

                [System.Xml.Serialization.XmlElement("Address")]
                public Address Address { get; set; }

                [System.Xml.Serialization.XmlElement("PaymentForm")]
                public PaymentForm PaymentForm { get; set; }
            }

            [Serializable]
            [System.Xml.Serialization.XmlRoot("PersonName")]
            public class PersonName
            {
                [System.Xml.Serialization.XmlElement("NamePrefix")]
                public string NamePrefix { get; set; }

                [System.Xml.Serialization.XmlElement("GivenName")]
                public string GivenName { get; set; }

                [System.Xml.Serialization.XmlElement("Surname")]
                public string Surname { get; set; }

                [System.Xml.Serialization.XmlElement("NameTitle")]
                public string NameTitle { get; set; }
            }

            [Serializable]
            [System.Xml.Serialization.XmlRoot("Telephone")]
            public class Telephone
            {
                [System.Xml.Serialization.XmlAttribute("PhoneTechType")]
                public string PhoneTechType { get; set; }

                [System.Xml.Serialization.XmlAttribute("PhoneNumber")]
                public string PhoneNumber { get; set; }
            }

            [Serializable]
            [System.Xml.Serialization.XmlRoot("Address")]
            public class Address
            {
                [System.Xml.Serialization.XmlElement("StreetNmbr")]
                public string StreetNmbr { get; set; }

                [System.Xml.Serialization.XmlElement("CityName")]
                public string CityName { get; set; }

                [System.Xml.Serialization.XmlElement("PostalCode")]
                public string PostalCode { get; set; }

                [System.Xml.Serialization.XmlElement("CountryName")]
                public string CountryName { get; set; }

                [System.Xml.Serialization.XmlElement("CompanyName")]
                public string CompanyName { get; set; }
            }

            /// <summary>
            /// Either child may be missing; both stay null when the reply carries no payment
            /// details.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("PaymentForm")]
            public class PaymentForm
            {
                [System.Xml.Serialization.XmlElement("PaymentCard")]
                public PaymentCard PaymentCard { get; set; }

                [System.Xml.Serialization.XmlElement("BankAcct")]
                public BankAcct BankAcct { get; set; }
            }

            /// <summary>
            /// Reads a different attribute set from the request card: EffectiveDate and
            /// CardHolderRPH are present, SeriesCode and the Authentication child are not, so those
            /// request values never come back through this type.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("PaymentCard")]
            public class PaymentCard
            {
                [System.Xml.Serialization.XmlAttribute("CardCode")]
                public string CardCode { get; set; }

                [System.Xml.Serialization.XmlAttribute("CardNumber")]
                public string CardNumber { get; set; }

                [System.Xml.Serialization.XmlAttribute("EffectiveDate")]
                public string EffectiveDate { get; set; }

                [System.Xml.Serialization.XmlAttribute("ExpireDate")]
                public string ExpireDate { get; set; }

                [System.Xml.Serialization.XmlAttribute("CardHolderRPH")]
                public string CardHolderRPH { get; set; }

                [System.Xml.Serialization.XmlElement("CardHolderName")]
                public string CardHolderName { get; set; }
            }

            /// <summary>
            /// Same mapping as the request BankAcct: two attributes and two child elements, each
            /// null when absent.
            /// </summary>
            [Serializable]
            [System.Xml.Serialization.XmlRoot("BankAcct")]
            public class BankAcct
            {
                [System.Xml.Serialization.XmlAttribute("BankID")]
                public string BankID { get; set; } /* BIC */

                [System.Xml.Serialization.XmlAttribute("BankAcctNumber")]
                public string BankAcctNumber { get; set; }

                [System.Xml.Serialization.XmlElement("BankAcctName")]
                public string BankAcctName { get; set; }

                [System.Xml.Serialization.XmlElement("BankName")]
                public string BankName { get; set; }
            }
        }

        #endregion
    }
}
