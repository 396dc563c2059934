/*
 * Holds the data for one insurance quote-and-book flow, together with the XmlSerializer object
 * models for four messages: a plan search request and its reply, and a booking request and its
 * reply. The state class keeps hotel, tariff, customer and payment values, a list of trips to
 * insure, and the two reply trees. Its trip list already uses the booking request's trip type.
 * Each message has its own nested set of classes, so a name such as POS, Service or CoveredTrip
 * means a different type in each container, and those types are not interchangeable. The only
 * behaviour is in constructors that pre-create child objects; everything else about the XML shape
 * comes from the serialization attributes.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.IBE.V4
{
    /// <summary>
    /// The outer class has no members of its own. It only groups the nested types, which are
    /// reached as outer class, then container, then type.
    /// </summary>
    public class Allianz
    {
        #region AllianzIBE
        /// <summary>
        /// Plain holder for one flow. It carries hotel context, the chosen plan and service
        /// identifiers with a price and currency, guests, the booking customer's contact and
        /// address, bank and card fields, the trips to insure, and the last search and booking
        /// replies. Nothing here validates or links these values, so every string property stays
        /// null until it is assigned.
        /// </summary>
        public class AllianzIBE
        {
            public String sHotelId { get; set; }
            public String sSprache { get; set; }
            public String sLogo { get; set; }
            public String sHomepage { get; set; }
            /// <summary>
            /// Kept apart from enumLand further down. Both use the same enum type, so the two
            /// values can differ and neither is derived from the other.
            /// </summary>
            public IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumLand enumHotelLand { get; set; }

            //Tarifinformation für Buchung
            public String sPlanID { get; set; }
            /// <summary>
            /// Plan and service identifiers are plain text with no tie to the stored search reply.
            /// Nothing here checks that they match a plan or service in it.
            /// </summary>
            public String sServiceID { get; set; }
            public String sResNr { get; set; }
            /// <summary>
            /// A double, unlike the string amounts used in the payment fields and every XML model
            /// below. Writing it into an Amount attribute needs explicit formatting by the caller,
            /// and binary floating point can make a sum such as 0.1 + 0.2 print as
            /// 0.30000000000000004.
            /// </summary>
            public double dGesamtpreis { get; set; }
            public String sWaehrung { get; set; }

            //Kunden
            public List<Gast> L_Gast { get; set; }

            //Kunde
            public IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede enumAnrede { get; set; }
            /// <summary>
            /// The customer's name, phone, mail and address fields are independent strings. None of
            /// them is required or checked here, so any one may still be null when the object is
            /// read.
            /// </summary>
            public String sVorname { get; set; }
            public String sNachname { get; set; }
            public String sTelefon { get; set; }
            public String sEmail { get; set; }
            public String sStrasse { get; set; }
            public String sOrt { get; set; }
            public String sPlz { get; set; }
            public IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumLand enumLand { get; set; }

            //Zahlungsinformation
            public String sKontoinhaber { get; set; }
            /// <summary>
            /// Bank fields and card fields sit side by side, and no flag chooses between them. This
            /// type does not decide which payment path applies.
            /// </summary>
            public String sIBAN { get; set; }
            public String sBIC { get; set; }
            /// <summary>
            /// The card fields, including the amount sKKBetrag and the date sKKGueltigBis, are all
            /// strings, so no numeric or date parsing happens here and each value is kept exactly
            /// as assigned.
            /// </summary>
            public String sKKInhaber { get; set; }
            public String sKKGueltigBis { get; set; }
            public String sKKTransactionId { get; set; }
            public String sTokenKK { get; set; }
            public String sTokenKKCvv { get; set; }
            public String sKKTyp { get; set; }
            public String sKKBetrag { get; set; }
            public String sKKWaehrung { get; set; }

            //Liste von Reiseteilnehmern für den Abschluss der Versicherung
            public List<TarifBuchenRequest.CoveredTrip> L_CoveredTrip { get; set; }

            /// <summary>
            /// Starts as an empty reply object, so its Warnings, Errors and AvailablePlans are null
            /// until a deserialized reply is stored here in its place. Reading
            /// AvailablePlans.AvailablePlan before a search has been stored therefore needs a null
            /// check at AvailablePlans.
            /// </summary>
            public TarifeAnzeigenResponse.Elvia_InsurancePlanSearchRS Elvia_InsurancePlanSearchRS { get; set; }
            /// <summary>
            /// Also starts empty, with PlanForBookRS null. Reaching a policy number means checking
            /// PlanForBookRS, PolicyDetail and PolicyNumber for null in turn.
            /// </summary>
            public TarifBuchenResponse.Elvia_InsuranceBookRS Elvia_InsuranceBookRS { get; set; }

            /// <summary>
            /// Pre-creates both lists and both reply objects, so callers can add guests and trips
            /// or read top-level reply properties without a null check; objects nested inside the
            /// replies are not created. Because L_CoveredTrip holds the booking request's
            /// CoveredTrip type, its items can be added directly to a booking request's
            /// InsCoverageDetail.CoveredTrips. A search request uses its own CoveredTrip type and
            /// needs the fields copied.
            /// </summary>
            public AllianzIBE()
            {
                L_Gast = new List<Gast>();
                Elvia_InsurancePlanSearchRS = new TarifeAnzeigenResponse.Elvia_InsurancePlanSearchRS();
                Elvia_InsuranceBookRS = new TarifBuchenResponse.Elvia_InsuranceBookRS();
                L_CoveredTrip = new List<TarifBuchenRequest.CoveredTrip>();
            }
        }
        #endregion



        #region TarifeAnzeigen
        /// <summary>
        /// Groups the plan search request types. The container is never serialized itself; only its
        /// root type and the children reachable from that root are.
        /// </summary>
        public class TarifeAnzeigenRequest
        {
            #region Elvia_InsurancePlanSearchRQ
            /// <summary>
            /// Root of the search request. The XmlRoot namespace is set only here, and the XmlRoot
            /// attributes on the nested types take effect only if one of them is serialized on its
            /// own. [Serializable] plays no part in XmlSerializer, which needs public types, a
            /// public parameterless constructor and public read-write properties.
            /// </summary>
            [Serializable()]
            [XmlRoot("Elvia_InsurancePlanSearchRQ", Namespace = "http://xml.elvia-merlin.de/2005/")]
            public class Elvia_InsurancePlanSearchRQ
            {
                #region Attributen
                /// <summary>
                /// A non-nullable bool, so XmlSerializer always writes it, as DetailResponse="true"
                /// unless the value is set to false.
                /// </summary>
                [XmlAttribute("DetailResponse")]
                public bool DetailResponse { get; set; } = true;
                #endregion

                /// <summary>
                /// Creates POS, SearchTripInfo and SearchTravInfo, so a new request always writes
                /// those three elements even when they are empty. CoveragePreferences and
                /// TPA_Extensions stay null and are left out until assigned.
                /// </summary>
                public Elvia_InsurancePlanSearchRQ()
                {
                    POS = new POS();
                    SearchTripInfo = new SearchTripInfo();
                    SearchTravInfo = new SearchTravInfo();
                }

                /// <summary>
                /// String attributes here and in every class below are written only when non-null.
                /// Assigning null removes an attribute from the output; no error is raised.
                /// </summary>
                [XmlAttribute("EchoToken")]
                public string EchoToken { get; set; }

                /// <summary>
                /// Kept as text, so no date formatting is applied. The caller supplies the
                /// timestamp string exactly as it is to appear in the XML.
                /// </summary>
                [XmlAttribute("TimeStamp")]
                public string TimeStamp { get; set; }

                [XmlAttribute("Target")]
                public string Target { get; set; }

                [XmlAttribute("Version")]
                public string Version { get; set; }

                [XmlAttribute("TransactionIdentifier")]
                public string TransactionIdentifier { get; set; }

                [XmlAttribute("TransactionStatusCode")]
                public string TransactionStatusCode { get; set; }

                /// <summary>
                /// Like the other header attributes, it is passed through verbatim, with no check
                /// against the country or currency values held in Source.
                /// </summary>
                [XmlAttribute("PrimaryLandID")]
                public string PrimaryLandID { get; set; }

                [XmlAttribute("AltLangID")]
                public string AltLangID { get; set; }

                /// <summary>
                /// Once one element member has Order, XmlSerializer requires Order on every element
                /// and array member of the class and throws while building the serializer if one is
                /// missing. The Order values, not the declaration order, set the output sequence:
                /// POS, CoveragePreferences, SearchTripInfo, SearchTravInfo, TPA_Extensions.
                /// </summary>
                [XmlElement("POS", Order = 1)]
                public POS POS { get; set; }

                /// <summary>
                /// Order 5 puts it last in the output although it is declared second among the
                /// elements. It is null by default and so is omitted until assigned.
                /// </summary>
                [XmlElement("TPA_Extensions", Order = 5)]
                public TPA_Extensions TPA_Extensions { get; set; }

                /// <summary>
                /// XmlArray with XmlArrayItem produces a wrapper element with one
                /// CoveragePreference child per item. For example, two items give a
                /// CoveragePreferences element containing two CoveragePreference elements, while a
                /// null list leaves out the wrapper entirely.
                /// </summary>
                [XmlArray("CoveragePreferences", Order = 2)]
                [XmlArrayItem(typeof(CoveragePreference), ElementName = "CoveragePreference")]
                public List<CoveragePreference> CoveragePreferences { get; set; }

                [XmlElement("SearchTripInfo", Order = 3)]
                public SearchTripInfo SearchTripInfo { get; set; }

                [XmlElement("SearchTravInfo", Order = 4)]
                public SearchTravInfo SearchTravInfo { get; set; }


            }
            #endregion
            #region POS
            /// <summary>
            /// Wrapper whose only child is Source. Source's constructor in turn creates
            /// RequestorID, so a fresh request always writes the POS, Source, RequestorID chain,
            /// even if no attribute on it is set.
            /// </summary>
            [Serializable()]
            [XmlRoot("POS")]
            public class POS
            {
                public POS()
                {
                    Source = new Source();
                }

                [XmlElement("Source")]
                public Source Source { get; set; }

            }
            #endregion
            #region Source
            /// <summary>
            /// Identifies the sender through ten optional attributes and one RequestorID child.
            /// Each attribute is left out of the XML until it is given a value.
            /// </summary>
            [Serializable()]
            [XmlRoot("Source")]
            public class Source
            {
                public Source()
                {
                    RequestorID = new RequestorID();
                }

                /// <summary>
                /// Every Source attribute is a free string, with no length or format check before
                /// serialization.
                /// </summary>
                [XmlAttribute("AgentSine")]
                public string AgentSine { get; set; }

                [XmlAttribute("PseudoCityCode")]
                public string PseudoCityCode { get; set; }

                [XmlAttribute("ISOCountry")]
                public string ISOCountry { get; set; }

                [XmlAttribute("ISOCurrency")]
                public string ISOCurrency { get; set; }

                [XmlAttribute("AgentDutyCode")]
                public string AgentDutyCode { get; set; }

                [XmlAttribute("AirlineVendorID")]
                public string AirlineVendorID { get; set; }

                [XmlAttribute("AirportCode")]
                public string AirportCode { get; set; }

                [XmlAttribute("FirstDepartPoint")]
                public string FirstDepartPoint { get; set; }

                [XmlAttribute("ERSP_UserID")]
                public string ERSP_UserID { get; set; }

                [XmlAttribute("TerminalID")]
                public string TerminalID { get; set; }

                /// <summary>
                /// Created by the constructor and written as a child element. Setting it to null
                /// drops the element, and with it the only attribute that has a default value.
                /// </summary>
                [XmlElement("RequestorID")]
                public RequestorID RequestorID { get; set; }

            }
            #endregion
            #region RequestorID
            /// <summary>
            /// Its Type attribute is the only one with a default. A RequestorID written from a
            /// fresh object already carries Type="40", while URL, Instance, ID and ID_Context are
            /// absent.
            /// </summary>
            [Serializable()]
            [XmlRoot("RequestorID")]
            public class RequestorID
            {
                public RequestorID() { }

                [XmlAttribute("URL")]
                public string URL { get; set; }

                [XmlAttribute("Instance")]
                public string Instance { get; set; }

                [XmlAttribute("ID")]
                public string ID { get; set; }

                [XmlAttribute("ID_Context")]
                public string ID_Context { get; set; }

                /// <summary>
                /// The initializer runs only at construction. Assigning null later removes the
                /// attribute from the output instead of restoring "40".
                /// </summary>
                [XmlAttribute("Type")]
                public string Type { get; set; } = "40";

            }
            #endregion
            #region TPA_Extensions
            /// <summary>
            /// The search-side extension block. CreditCardLabelId is written as element text, not
            /// as an attribute, and the whole block appears only when TPA_Extensions is assigned on
            /// the root.
            /// </summary>
            [Serializable()]
            [XmlRoot("TPA_Extensions")]
            public class TPA_Extensions
            {
                public TPA_Extensions() { }

                [XmlElement("CreditCardLabelId")]
                public string CreditCardLabelId { get; set; }

            }
            #endregion
            #region CoveragePreference
            /// <summary>
            /// Both values are attributes, so each preference serializes as a single element with
            /// no content.
            /// </summary>
            [Serializable()]
            [XmlRoot("CoveragePreference")]
            public class CoveragePreference
            {
                public CoveragePreference() { }

                [XmlAttribute("InsuranceCompany")]
                public string InsuranceCompany { get; set; }

                [XmlAttribute("TariffCategory")]
                public string TariffCategory { get; set; }

            }
            #endregion

            #region SearchTripInfo
            /// <summary>
            /// The constructor pre-creates TotalTripCost and an empty trip list, so the search
            /// always sends a TotalTripCost element and a CoveredTrips wrapper. With no trips
            /// added, the wrapper is written empty.
            /// </summary>
            [Serializable()]
            [XmlRoot("SearchTripInfo")]
            public class SearchTripInfo
            {
                public SearchTripInfo()
                {
                    TotalTripCost = new TotalTripCost();
                    CoveredTrips = new List<CoveredTrip>();
                }

                [XmlElement("TotalTripCost")]
                public TotalTripCost TotalTripCost { get; set; }

                /// <summary>
                /// Each list item becomes one CoveredTrip child inside the CoveredTrips wrapper, in
                /// list order.
                /// </summary>
                [XmlArray("CoveredTrips")]
                [XmlArrayItem(typeof(CoveredTrip), ElementName = "CoveredTrip")]
                public List<CoveredTrip> CoveredTrips { get; set; }

            }
            #endregion
            #region TotalTripCost
            /// <summary>
            /// Amount, CurrencyCode and DecimalPlaces are strings with no numeric check, and
            /// whatever text is assigned is written verbatim. A caller formatting 1234.5 must
            /// choose the separator itself, because a culture-dependent ToString can yield
            /// "1234,5".
            /// </summary>
            [Serializable()]
            [XmlRoot("TotalTripCost")]
            public class TotalTripCost
            {
                public TotalTripCost() { }

                [XmlAttribute("Amount")]
                public string Amount { get; set; }

                [XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

            }
            #endregion
            #region CoveredTrip
            /// <summary>
            /// One trip to be covered in the search. Start, End and Duration are independent
            /// strings, so nothing here keeps Duration consistent with the two dates.
            /// </summary>
            [Serializable()]
            [XmlRoot("CoveredTrip")]
            public class CoveredTrip
            {
                /// <summary>
                /// Only Destinations is created here. Operators and the three amount children stay
                /// null and are omitted, while Destinations is always written, as an empty wrapper
                /// if no destination is added.
                /// </summary>
                public CoveredTrip()
                {
                    Destinations = new List<Destination>();
                }

                [XmlAttribute("BookingConfirmation")]
                public string BookingConfirmation { get; set; }

                [XmlAttribute("Start")]
                public string Start { get; set; }

                [XmlAttribute("End")]
                public string End { get; set; }

                /// <summary>
                /// Free text like Start and End. Date arithmetic, for example turning a seven-night
                /// stay into a duration value, happens outside this type if at all.
                /// </summary>
                [XmlAttribute("Duration")]
                public string Duration { get; set; }

                [XmlAttribute("TravelType")]
                public string TravelType { get; set; }

                [XmlArray("Destinations")]
                [XmlArrayItem(typeof(Destination), ElementName = "Destination")]
                public List<Destination> Destinations { get; set; }

                /// <summary>
                /// Null by default, unlike Destinations. Calling Add on it before assigning a new
                /// list throws a NullReferenceException.
                /// </summary>
                [XmlArray("Operators")]
                [XmlArrayItem(typeof(Operator), ElementName = "Operator")]
                public List<Operator> Operators { get; set; }

                /// <summary>
                /// Coverage, TotalCoveredLuggage and CarCurrentAmount are optional children, each
                /// written only when assigned. Their three attributes follow the same verbatim
                /// string rule as TotalTripCost.
                /// </summary>
                [XmlElement("Coverage")]
                public Coverage Coverage { get; set; }

                [XmlElement("TotalCoveredLuggage")]
                public TotalCoveredLuggage TotalCoveredLuggage { get; set; }

                [XmlElement("CarCurrentAmount")]
                public CarCurrentAmount CarCurrentAmount { get; set; }

            }
            #endregion
            #region Destination
            /// <summary>
            /// Creates its DestinationCategory up front. Each destination therefore serializes with
            /// that child even when Region, Country and Airport are all null, which gives an empty
            /// DestinationCategory element.
            /// </summary>
            [Serializable()]
            [XmlRoot("Destination")]
            public class Destination
            {
                public Destination()
                {
                    DestinationCategory = new DestinationCategory();
                }

                [XmlElement("DestinationCategory")]
                public DestinationCategory DestinationCategory { get; set; }

            }
            #endregion
            #region Operator
            /// <summary>
            /// A single attribute, so each operator serializes as an element with no content.
            /// </summary>
            [Serializable()]
            [XmlRoot("Operator")]
            public class Operator
            {
                public Operator() { }

                [XmlAttribute("CompanyShortName")]
                public string CompanyShortName { get; set; }

            }
            #endregion
            #region Coverage
            /// <summary>
            /// Same three-attribute amount shape as TotalTripCost but a separate class. The booking
            /// side defines its own copy as well, so a value cannot move between them without
            /// copying fields.
            /// </summary>
            [Serializable()]
            [XmlRoot("Coverage")]
            public class Coverage
            {
                public Coverage() { }

                [XmlAttribute("Amount")]
                public string Amount { get; set; }

                [XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

            }
            #endregion
            #region TotalCoveredLuggage
            [Serializable()]
            [XmlRoot("TotalCoveredLuggage")]
            public class TotalCoveredLuggage
            {
                public TotalCoveredLuggage() { }

                [XmlAttribute("Amount")]
                public string Amount { get; set; }

                [XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

            }
            #endregion
            #region CarCurrentAmount
            [Serializable()]
            [XmlRoot("CarCurrentAmount")]
            public class CarCurrentAmount
            {
                public CarCurrentAmount() { }

                [XmlAttribute("Amount")]
                public string Amount { get; set; }

                [XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

            }
            #endregion

            #region DestinationCategory
            /// <summary>
            /// No Order is set, so the elements follow member order, which in practice is
            /// declaration order: Region, Country, Airport. The booking side's copy declares
            /// Country, Airport, Region, so the two messages write these in different sequences,
            /// and reordering the properties changes the output.
            /// </summary>
            [Serializable()]
            [XmlRoot("DestinationCategory")]
            public class DestinationCategory
            {

                [XmlElement("Region")]
                public string Region { get; set; }

                [XmlElement("Country")]
                public string Country { get; set; }

                [XmlElement("Airport")]
                public string Airport { get; set; }

            }
            #endregion

            #region SearchTravInfo
            /// <summary>
            /// MaxTravelers and MinTravelers are strings that are never derived from
            /// SearchTravelers. They can disagree with the list length unless the caller sets them
            /// to match, for example "2" and "2" for two travelers.
            /// </summary>
            [Serializable()]
            [XmlRoot("SearchTravInfo")]
            public class SearchTravInfo
            {
                public SearchTravInfo()
                {
                    SearchTravelers = new List<SearchTraveler>();
                }

                [XmlAttribute("MaxTravelers")]
                public string MaxTravelers { get; set; }

                [XmlAttribute("MinTravelers")]
                public string MinTravelers { get; set; }

                /// <summary>
                /// Pre-created by the constructor, so the SearchTravelers wrapper is always
                /// present, holding one SearchTraveler child per item.
                /// </summary>
                [XmlArray("SearchTravelers")]
                [XmlArrayItem(typeof(SearchTraveler), ElementName = "SearchTraveler")]
                public List<SearchTraveler> SearchTravelers { get; set; }

            }
            #endregion
            #region SearchTraveler
            /// <summary>
            /// ID and NamePrefix are attributes, while IndCoverageReqs, BirthDate and Age are child
            /// elements. None is created by default, so a traveler with only ID set serializes as a
            /// bare element with one attribute.
            /// </summary>
            [Serializable()]
            [XmlRoot("SearchTraveler")]
            public class SearchTraveler
            {

                [XmlAttribute("ID")]
                public string ID { get; set; }

                [XmlAttribute("NamePrefix")]
                public string NamePrefix { get; set; }

                [XmlElement("IndCoverageReqs")]
                public IndCoverageReqs IndCoverageReqs { get; set; }

                /// <summary>
                /// Text rather than DateTime, so no date format is imposed. BirthDate and Age are
                /// independent, and both are written when both are set.
                /// </summary>
                [XmlElement("BirthDate")]
                public string BirthDate { get; set; }

                [XmlElement("Age")]
                public string Age { get; set; }

            }
            #endregion
            #region IndCoverageReqs
            /// <summary>
            /// In the search it holds only the per-traveler trip cost; the booking variant of this
            /// class adds three more amounts.
            /// </summary>
            [Serializable()]
            [XmlRoot("IndCoverageReqs")]
            public class IndCoverageReqs
            {

                [XmlElement("IndTripCost")]
                public IndTripCost IndTripCost { get; set; }

            }
            #endregion
            #region IndTripCost
            /// <summary>
            /// A per-traveler cost with the same verbatim amount strings as the trip total. Nothing
            /// sums these into TotalTripCost or checks them against it.
            /// </summary>
            [Serializable()]
            [XmlRoot("IndTripCost")]
            public class IndTripCost
            {
                public IndTripCost() { }

                [XmlAttribute("Amount")]
                public string Amount { get; set; }

                [XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

            }
            #endregion
        }
        /// <summary>
        /// Groups the types read from the search reply. XmlSerializer skips elements and attributes
        /// it has no member for, so reply content outside these classes is dropped without error
        /// and the matching properties stay at their defaults.
        /// </summary>
        public class TarifeAnzeigenResponse
        {
            #region Elvia_InsurancePlanSearchRS
            /// <summary>
            /// Deserializing succeeds only when the reply's root element has this name and
            /// namespace; any other root makes XmlSerializer throw InvalidOperationException.
            /// </summary>
            [Serializable()]
            [XmlRoot("Elvia_InsurancePlanSearchRS", Namespace = "http://xml.elvia-merlin.de/2005/")]
            public class Elvia_InsurancePlanSearchRS
            {
                #region Attribuuten
                /// <summary>
                /// Keeps the initializer's true when the reply omits the attribute, so a true value
                /// does not prove that the reply sent it.
                /// </summary>
                [XmlAttribute("DetailResponse")]
                public bool DetailResponse { get; set; } = true;
                #endregion

                [XmlAttribute("EchoToken")]
                public string EchoToken { get; set; }

                [XmlAttribute("TimeStamp")]
                public string TimeStamp { get; set; }

                [XmlAttribute("Target")]
                public string Target { get; set; }

                [XmlAttribute("Version")]
                public string Version { get; set; }

                [XmlAttribute("TransactionIdentifier")]
                public string TransactionIdentifier { get; set; }

                [XmlAttribute("TransactionStatusCode")]
                public string TransactionStatusCode { get; set; }

                [XmlAttribute("PrimaryLandID")]
                public string PrimaryLandID { get; set; }

                [XmlAttribute("AltLangID")]
                public string AltLangID { get; set; }

                /// <summary>
                /// A missing Success element leaves null, while a Success element that is present
                /// yields a non-null string even without text. A null check, not the content, shows
                /// whether the element came.
                /// </summary>
                [XmlElement("Success")]
                public string Success { get; set; }

                /// <summary>
                /// Read through the Warnings wrapper; each Warning child becomes one list item, in
                /// document order.
                /// </summary>
                [XmlArray("Warnings")]
                [XmlArrayItem(typeof(Warning), ElementName = "Warning")]
                public List<Warning> Warnings { get; set; }

                /// <summary>
                /// Read the same way as Warnings. Errors, Warnings and AvailablePlans are mapped
                /// independently, and nothing here enforces that an error reply carries no plans.
                /// </summary>
                [XmlArray("Errors")]
                [XmlArrayItem(typeof(Error), ElementName = "Error")]
                public List<Error> Errors { get; set; }

                /// <summary>
                /// The plan list sits one level down inside this object, which itself may be null
                /// when the reply has no AvailablePlans element.
                /// </summary>
                [XmlElement("AvailablePlans")]
                public AvailablePlans AvailablePlans { get; set; }

            }
            #endregion
            #region Warning
            /// <summary>
            /// Every field is an attribute. Any text placed inside a Warning element has no member
            /// to land in and is lost on reading.
            /// </summary>
            [Serializable()]
            [XmlRoot("Warning")]
            public class Warning
            {

                [XmlAttribute("Language")]
                public string Language { get; set; }

                [XmlAttribute("Type")]
                public string Type { get; set; }

                [XmlAttribute("ShortText")]
                public string ShortText { get; set; }

                [XmlAttribute("Code")]
                public string Code { get; set; }

            }
            #endregion
            #region Error
            /// <summary>
            /// Same attribute-only shape as Warning, so only Language, Type, ShortText and Code are
            /// kept from each Error element.
            /// </summary>
            [Serializable()]
            [XmlRoot("Error")]
            public class Error
            {

                [XmlAttribute("Language")]
                public string Language { get; set; }

                [XmlAttribute("Type")]
                public string Type { get; set; }

                [XmlAttribute("ShortText")]
                public string ShortText { get; set; }

                [XmlAttribute("Code")]
                public string Code { get; set; }

            }
            #endregion
            #region AvailablePlans
            /// <summary>
            /// Mixes two list styles: SearchTravelers uses a wrapper element, while AvailablePlan
            /// uses XmlElement on a list. Plans therefore appear as repeated AvailablePlan elements
            /// directly inside AvailablePlans; a reply with three of them fills a three-item list
            /// in reply order.
            /// </summary>
            [Serializable()]
            [XmlRoot("AvailablePlans")]
            public class AvailablePlans
            {
                [XmlArray("SearchTravelers")]
                [XmlArrayItem(typeof(SearchTraveler), ElementName = "SearchTraveler")]
                public List<SearchTraveler> SearchTravelers { get; set; }

                /// <summary>
                /// The singular name follows the repeated element name, but the property holds
                /// every plan in the reply.
                /// </summary>
                [XmlElement("AvailablePlan")]
                public List<AvailablePlan> AvailablePlan { get; set; }

            }
            #endregion
            #region SearchTraveler
            /// <summary>
            /// A separate class from the request's SearchTraveler despite the same name and
            /// members, so reply travelers cannot be put into a search request list without copying
            /// their fields.
            /// </summary>
            [Serializable()]
            [XmlRoot("SearchTraveler")]
            public class SearchTraveler
            {

                [XmlAttribute("ID")]
                public string ID { get; set; }

                [XmlAttribute("NamePrefix")]
                public string NamePrefix { get; set; }

                [XmlElement("IndCoverageReqs")]
                public IndCoverageReqs IndCoverageReqs { get; set; }

                [XmlElement("BirthDate")]
                public string BirthDate { get; set; }

                [XmlElement("Age")]
                public string Age { get; set; }

            }
            #endregion
            #region IndCoverageReqs
            [Serializable()]
            [XmlRoot("IndCoverageReqs")]
            public class IndCoverageReqs
            {

                [XmlElement("IndTripCost")]
                public IndTripCost IndTripCost { get; set; }

            }
            #endregion
            #region IndTripCost
            [Serializable()]
            [XmlRoot("IndTripCost")]
            public class IndTripCost
            {
                public IndTripCost() { }


                [XmlAttribute("Amount")]
                public string Amount { get; set; }

                [XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

            }
            #endregion
            #region AvailablePlan
            /// <summary>
            /// One offered plan. PlanID, InsuranceCompany and Ordering are attributes; PlanDetail,
            /// Quote and TPA_Extensions are child elements that may each be null.
            /// </summary>
            [Serializable()]
            [XmlRoot("AvailablePlan")]
            public class AvailablePlan
            {

                [XmlAttribute("PlanID")]
                public string PlanID { get; set; }

                [XmlAttribute("InsuranceCompany")]
                public string InsuranceCompany { get; set; }

                /// <summary>
                /// Kept as text. Sorting plans by it needs a numeric parse, because string order
                /// puts "10" before "9".
                /// </summary>
                [XmlAttribute("Ordering")]
                public string Ordering { get; set; }

                [XmlElement("PlanDetail")]
                public PlanDetail PlanDetail { get; set; }

                [XmlElement("Quote")]
                public Quote Quote { get; set; }

                [XmlElement("TPA_Extensions")]
                public TPA_Extensions TPA_Extensions { get; set; }

            }
            #endregion
            #region TPA_Extensions
            /// <summary>
            /// The reply-side extension block. Besides CreditCardLabelId it maps several
            /// policy-number fields, an end date and a ProductInfos list, all as element content.
            /// </summary>
            [Serializable()]
            [XmlRoot("TPA_Extensions")]
            public class TPA_Extensions
            {
                [XmlElement("CreditCardLabelId")]
                public string CreditCardLabelId { get; set; }

                [XmlElement("RebookPolicyNumber")]
                public string RebookPolicyNumber { get; set; }

                [XmlElement("NumberPlate")]
                public string NumberPlate { get; set; }

                [XmlElement("PreviousPolicyNumber")]
                public string PreviousPolicyNumber { get; set; }

                [XmlElement("FollowUpPolicyNumber")]
                public string FollowUpPolicyNumber { get; set; }

                [XmlElement("EndOfInsurance")]
                public string EndOfInsurance { get; set; }

                /// <summary>
                /// Wrapped list: a ProductInfos element containing one ProductInfo per entry.
                /// </summary>
                [XmlArray("ProductInfos")]
                [XmlArrayItem(typeof(ProductInfo), ElementName = "ProductInfo")]
                public List<ProductInfo> ProductInfos { get; set; }
            }
            #endregion
            #region ProductInfos
            /// <summary>
            /// Desc, Code and InfoLink are all attributes, so each ProductInfo element is read
            /// without any content.
            /// </summary>
            [Serializable()]
            [XmlRoot("ProductInfo")]
            public class ProductInfo
            {

                [XmlAttribute("Desc")]
                public string Desc { get; set; }

                [XmlAttribute("Code")]
                public string Code { get; set; }

                [XmlAttribute("InfoLink")]
                public string InfoLink { get; set; }

            }
            #endregion
            #region PlanDetail
            /// <summary>
            /// One level of nesting over PlanDescription. Reaching a title means checking
            /// PlanDetail and then PlanDescription for null.
            /// </summary>
            [Serializable()]
            [XmlRoot("PlanDetail")]
            public class PlanDetail
            {

                [XmlElement("PlanDescription")]
                public PlanDescription PlanDescription { get; set; }

            }
            #endregion
            #region PlanDescription
            /// <summary>
            /// Title and Language are attributes, while URL is element text, so the three are read
            /// from different parts of the XML.
            /// </summary>
            [Serializable()]
            [XmlRoot("PlanDescription")]
            public class PlanDescription
            {

                [XmlAttribute("Title")]
                public string Title { get; set; }

                [XmlAttribute("Language")]
                public string Language { get; set; }

                [XmlElement("URL")]
                public string URL { get; set; }
            }
            #endregion
            #region Quote
            /// <summary>
            /// The quote ID is an attribute and Services a child element. Either may be null if the
            /// reply leaves it out.
            /// </summary>
            [Serializable()]
            [XmlRoot("Quote")]
            public class Quote
            {

                [XmlAttribute("ID")]
                public string ID { get; set; }

                [XmlElement("Services")]
                public Services Services { get; set; }

            }
            #endregion
            #region Services
            /// <summary>
            /// Services appear as repeated Service elements directly under Services, next to a
            /// single TotalPremium. A quote with two services yields a two-item list and one total.
            /// </summary>
            [Serializable()]
            [XmlRoot("Services")]
            public class Services
            {

                [XmlElement("Service")]
                public List<Service> Service { get; set; }

                [XmlElement("TotalPremium")]
                public TotalPremium TotalPremium { get; set; }

            }
            #endregion
            #region Service
            /// <summary>
            /// One priced service. ID and SourceServiceID are attributes, followed by the tariff,
            /// the service premium and a wrapped list of traveler allocations.
            /// </summary>
            [Serializable()]
            [XmlRoot("Service")]
            public class Service
            {

                [XmlAttribute("ID")]
                public string ID { get; set; }

                [XmlAttribute("SourceServiceID")]
                public string SourceServiceID { get; set; }

                [XmlElement("Tariff")]
                public Tariff Tariff { get; set; }

                [XmlElement("ServiceTotalPremium")]
                public ServiceTotalPremium ServiceTotalPremium { get; set; }

                [XmlArray("TravelerAllocations")]
                [XmlArrayItem(typeof(TravelerAllocation), ElementName = "TravelerAllocation")]
                public List<TravelerAllocation> TravelerAllocations { get; set; }

            }
            #endregion
            #region Tariff
            /// <summary>
            /// TariffCode is element text; Premium and TariffDescription are optional child
            /// objects.
            /// </summary>
            [Serializable()]
            [XmlRoot("Tariff")]
            public class Tariff
            {

                [XmlElement("TariffCode")]
                public string TariffCode { get; set; }

                [XmlElement("Premium")]
                public Premium Premium { get; set; }

                [XmlElement("TariffDescription")]
                public TariffDescription TariffDescription { get; set; }
            }
            #endregion
            #region Premium
            /// <summary>
            /// Amount and DecimalPlaces arrive as text, and turning them into a number is left to
            /// the code that reads this object.
            /// </summary>
            [Serializable()]
            [XmlRoot("Premium")]
            public class Premium
            {

                [XmlAttribute("Amount")]
                public string Amount { get; set; }

                [XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

            }
            #endregion
            #region TariffDescription
            /// <summary>
            /// Title and URL are both element text here, unlike PlanDescription, where Title is an
            /// attribute.
            /// </summary>
            [Serializable()]
            [XmlRoot("TariffDescription")]
            public class TariffDescription
            {

                [XmlElement("Title")]
                public string Title { get; set; }

                [XmlElement("URL")]
                public string URL { get; set; }

            }
            #endregion
            #region TravelerAllocation
            /// <summary>
            /// CoInsured is read as raw text and is not converted to bool, so comparisons on it are
            /// string comparisons.
            /// </summary>
            [Serializable()]
            [XmlRoot("TravelerAllocation")]
            public class TravelerAllocation
            {
                [XmlAttribute("ID")]
                public string ID { get; set; }

                [XmlAttribute("TravelerIDRef")]
                public string TravelerIDRef { get; set; }

                [XmlAttribute("CoInsured")]
                public string CoInsured { get; set; }

            }
            #endregion
            #region ServiceTotalPremium
            /// <summary>
            /// The per-service total uses the same three-attribute string shape as the other
            /// amounts in this reply.
            /// </summary>
            [Serializable()]
            [XmlRoot("ServiceTotalPremium")]
            public class ServiceTotalPremium
            {

                [XmlAttribute("Amount")]
                public string Amount { get; set; }

                [XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }
            }
            #endregion
            #region TotalPremium
            /// <summary>
            /// The single total for the whole quote. Nothing here checks that it equals the sum of
            /// the ServiceTotalPremium amounts.
            /// </summary>
            [Serializable()]
            [XmlRoot("TotalPremium")]
            public class TotalPremium
            {

                [XmlAttribute("Amount")]
                public string Amount { get; set; }

                [XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }
            }
            #endregion
        }
        #endregion
        #region TarifBuchen
        /// <summary>
        /// Groups the booking request types. They are separate classes from the search ones even
        /// where names match, and they carry more Order constraints and more constructors that
        /// pre-build children.
        /// </summary>
        public class TarifBuchenRequest
        {

            #region Elvia_InsuranceBookRQ
            /// <summary>
            /// Root of the booking request, in the same namespace as the search messages. Unlike
            /// the search root, it has no DetailResponse attribute.
            /// </summary>
            [Serializable()]
            [XmlRoot("Elvia_InsuranceBookRQ", Namespace = "http://xml.elvia-merlin.de/2005/")]
            public class Elvia_InsuranceBookRQ
            {
                /// <summary>
                /// Creates POS and PlanForBookRQ. Through their constructors, a fresh request
                /// already holds Source, RequestorID, the traveler and service lists,
                /// InsCoverageDetail with its TotalTripCost and trip list, and InsuranceCustomer
                /// with name, phone, address and payment form objects.
                /// </summary>
                public Elvia_InsuranceBookRQ()
                {
                    POS = new POS();
                    PlanForBookRQ = new PlanForBookRQ();
                }

                [XmlAttribute("EchoToken")]
                public string EchoToken { get; set; }

                [XmlAttribute("TimeStamp")]
                public string TimeStamp { get; set; }

                [XmlAttribute("Target")]
                public string Target { get; set; }

                [XmlAttribute("Version")]
                public string Version { get; set; }

                [XmlAttribute("TransactionIdentifier")]
                public string TransactionIdentifier { get; set; }

                [XmlAttribute("TransactionStatusCode")]
                public string TransactionStatusCode { get; set; }

                [XmlAttribute("PrimaryLandID")]
                public string PrimaryLandID { get; set; }

                [XmlAttribute("AltLangID")]
                public string AltLangID { get; set; }

                /// <summary>
                /// Both element members carry Order, which XmlSerializer demands once one member
                /// does. POS is written before PlanForBookRQ.
                /// </summary>
                [XmlElement("POS", Order = 1)]
                public POS POS { get; set; }


                [XmlElement("PlanForBookRQ", Order = 2)]
                public PlanForBookRQ PlanForBookRQ { get; set; }
            }
            #endregion
            #region POS
            [Serializable()]
            [XmlRoot("POS")]
            public class POS
            {
                public POS()
                {
                    Source = new Source();
                }

                [XmlElement("Source")]
                public Source Source { get; set; }

            }
            #endregion
            #region Source
            [Serializable()]
            [XmlRoot("Source")]
            public class Source
            {
                public Source()
                {
                    RequestorID = new RequestorID();
                }

                [XmlAttribute("AgentSine")]
                public string AgentSine { get; set; }

                [XmlAttribute("PseudoCityCode")]
                public string PseudoCityCode { get; set; }

                [XmlAttribute("ISOCountry")]
                public string ISOCountry { get; set; }

                [XmlAttribute("ISOCurrency")]
                public string ISOCurrency { get; set; }

                [XmlAttribute("AgentDutyCode")]
                public string AgentDutyCode { get; set; }

                [XmlAttribute("AirlineVendorID")]
                public string AirlineVendorID { get; set; }

                [XmlAttribute("AirportCode")]
                public string AirportCode { get; set; }

                [XmlAttribute("FirstDepartPoint")]
                public string FirstDepartPoint { get; set; }

                [XmlAttribute("ERSP_UserID")]
                public string ERSP_UserID { get; set; }

                [XmlAttribute("TerminalID")]
                public string TerminalID { get; set; }

                [XmlElement("RequestorID")]
                public RequestorID RequestorID { get; set; }

            }
            #endregion
            #region RequestorID
            /// <summary>
            /// Same default Type as the search request's RequestorID, but a separate class, so
            /// changing one default does not change the other.
            /// </summary>
            [Serializable()]
            [XmlRoot("RequestorID")]
            public class RequestorID
            {
                public RequestorID() { }

                [XmlAttribute("URL")]
                public string URL { get; set; }

                [XmlAttribute("Instance")]
                public string Instance { get; set; }

                [XmlAttribute("ID")]
                public string ID { get; set; }

                [XmlAttribute("ID_Context")]
                public string ID_Context { get; set; }

                /// <summary>
                /// As on the search side, assigning null drops the attribute rather than falling
                /// back to "40".
                /// </summary>
                [XmlAttribute("Type")]
                public string Type { get; set; } = "40";

            }
            #endregion
            #region PlanForBookRQ
            /// <summary>
            /// Core of the booking. The Order values, not the declaration order, set the element
            /// sequence: CoveredTravelers, InsCoverageDetail, QuoteIDRef, InsuranceCustomer,
            /// BookServices, AdditionalPolicyInfo, EmailPolicy. Adding an element member without an
            /// Order value makes serializer construction throw.
            /// </summary>
            [Serializable()]
            [XmlRoot("PlanForBookRQ")]
            public class PlanForBookRQ
            {

                [XmlAttribute("PlanID")]
                public string PlanID { get; set; }

                [XmlAttribute("InsuranceCompany")]
                public string InsuranceCompany { get; set; }

                [XmlArray("CoveredTravelers", Order = 1)]
                [XmlArrayItem(typeof(CoveredTraveler), ElementName = "CoveredTraveler")]
                public List<CoveredTraveler> CoveredTravelers { get; set; }

                /// <summary>
                /// Written third, after InsCoverageDetail, although it is declared before it. When
                /// null the element is omitted.
                /// </summary>
                [XmlElement("QuoteIDRef", Order = 3)]
                public string QuoteIDRef { get; set; }

                [XmlElement("InsCoverageDetail", Order = 2)]
                public InsCoverageDetail InsCoverageDetail { get; set; }

                [XmlElement("InsuranceCustomer", Order = 4)]
                public InsuranceCustomer InsuranceCustomer { get; set; }

                /// <summary>
                /// Order 6 places it between BookServices and EmailPolicy, and it is written as
                /// plain element text when set.
                /// </summary>
                [XmlElement("AdditionalPolicyInfo", Order = 6)]
                public string AdditionalPolicyInfo { get; set; }

                [XmlArray("BookServices", Order = 5)]
                [XmlArrayItem(typeof(Service), ElementName = "Service")]
                public List<Service> BookServices { get; set; }

                /// <summary>
                /// Not created by the constructor, so it is omitted unless assigned. When present
                /// it is the last element of the plan.
                /// </summary>
                [XmlElement("EmailPolicy", Order = 7)]
                public EmailPolicy EmailPolicy { get; set; }

                /// <summary>
                /// CoveredTravelers and BookServices start as empty lists, so their wrappers are
                /// always written, empty if nothing is added. The PlanID and InsuranceCompany
                /// attributes appear only once set.
                /// </summary>
                public PlanForBookRQ()
                {
                    CoveredTravelers = new List<CoveredTraveler>();
                    InsCoverageDetail = new InsCoverageDetail();
                    InsuranceCustomer = new InsuranceCustomer();
                    BookServices = new List<Service>();
                }
            }
            #endregion
            #region CoveredTraveler
            /// <summary>
            /// Writes CoveredPerson before IndCoverageReqs. The constructor creates only
            /// CoveredPerson, so IndCoverageReqs is omitted until assigned.
            /// </summary>
            [Serializable()]
            [XmlRoot("CoveredTraveler")]
            public class CoveredTraveler
            {

                [XmlAttribute("ID")]
                public string ID { get; set; }

                [XmlElement("CoveredPerson", Order = 1)]
                public CoveredPerson CoveredPerson { get; set; }

                [XmlElement("IndCoverageReqs", Order = 2)]
                public IndCoverageReqs IndCoverageReqs { get; set; }

                public CoveredTraveler()
                {
                    CoveredPerson = new CoveredPerson();
                }
            }
            #endregion
            #region CoveredPerson
            /// <summary>
            /// All fields are child elements with no Order, so they appear as declared: NamePrefix,
            /// GivenName, Surname, NameTitle, BirthDate, Age, each one left out when null.
            /// </summary>
            [Serializable()]
            [XmlRoot("CoveredPerson")]
            public class CoveredPerson
            {
                [XmlElement("NamePrefix")]
                public string NamePrefix { get; set; }

                [XmlElement("GivenName")]
                public string GivenName { get; set; }

                [XmlElement("Surname")]
                public string Surname { get; set; }

                [XmlElement("NameTitle")]
                public string NameTitle { get; set; }

                [XmlElement("BirthDate")]
                public string BirthDate { get; set; }

                [XmlElement("Age")]
                public string Age { get; set; }

            }
            #endregion
            #region IndCoverageReqs
            /// <summary>
            /// Four optional per-traveler amounts. None is pre-created, so each appears only when
            /// assigned, in the declared order trip cost, flight accident, trip accident, luggage.
            /// </summary>
            [Serializable()]
            [XmlRoot("IndCoverageReqs")]
            public class IndCoverageReqs
            {

                [XmlElement("IndTripCost")]
                public IndTripCost IndTripCost { get; set; }

                [XmlElement("FlightAccidentAmount")]
                public FlightAccidentAmount FlightAccidentAmount { get; set; }

                [XmlElement("TripAccidentAmount")]
                public TripAccidentAmount TripAccidentAmount { get; set; }

                [XmlElement("CoverageLuggage")]
                public CoverageLuggage CoverageLuggage { get; set; }

            }
            #endregion
            #region IndTripCost
            [Serializable()]
            [XmlRoot("IndTripCost")]
            public class IndTripCost
            {

                [XmlAttribute("Amount")]
                public string Amount { get; set; }

                [XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

            }
            #endregion
            #region FlightAccidentAmount
            /// <summary>
            /// Same amount shape as IndTripCost, a separate class, written only when set on
            /// IndCoverageReqs.
            /// </summary>
            [Serializable()]
            [XmlRoot("FlightAccidentAmount")]
            public class FlightAccidentAmount
            {

                [XmlAttribute("Amount")]
                public string Amount { get; set; }

                [XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

            }
            #endregion
            #region TripAccidentAmount
            [Serializable()]
            [XmlRoot("TripAccidentAmount")]
            public class TripAccidentAmount
            {

                [XmlAttribute("Amount")]
                public string Amount { get; set; }

                [XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

            }
            #endregion
            #region CoverageLuggage
            [Serializable()]
            [XmlRoot("CoverageLuggage")]
            public class CoverageLuggage
            {

                [XmlAttribute("Amount")]
                public string Amount { get; set; }

                [XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

            }
            #endregion
            #region InsCoverageDetail
            /// <summary>
            /// Its three members carry Order 1 to 3. The constructor creates TotalTripCost and the
            /// trip list but not CoverageRequirements, so the requirements are omitted unless a
            /// list is assigned, while TotalTripCost and a CoveredTrips wrapper, possibly empty,
            /// are always written.
            /// </summary>
            [Serializable()]
            [XmlRoot("InsCoverageDetail")]
            public class InsCoverageDetail
            {

                /// <summary>
                /// Null by default. Calling Add before assigning a list throws, and once a list is
                /// assigned each item becomes one CoverageRequirement element carrying a single
                /// TariffCategory attribute.
                /// </summary>
                [XmlArray("CoverageRequirements", Order = 1)]
                [XmlArrayItem(typeof(CoverageRequirement), ElementName = "CoverageRequirement")]
                public List<CoverageRequirement> CoverageRequirements { get; set; }

                [XmlElement("TotalTripCost", Order = 2)]
                public TotalTripCost TotalTripCost { get; set; }

                [XmlArray("CoveredTrips", Order = 3)]
                [XmlArrayItem(typeof(CoveredTrip), ElementName = "CoveredTrip")]
                public List<CoveredTrip> CoveredTrips { get; set; }

                public InsCoverageDetail()
                {
                    TotalTripCost = new TotalTripCost();
                    CoveredTrips = new List<CoveredTrip>();
                }
            }
            #endregion
            #region CoverageRequirement
            [Serializable()]
            [XmlRoot("CoverageRequirement")]
            public class CoverageRequirement
            {

                [XmlAttribute("TariffCategory")]
                public string TariffCategory { get; set; }
            }
            #endregion
            #region TotalTripCost
            /// <summary>
            /// Pre-created by InsCoverageDetail, so a TotalTripCost element is written even when
            /// none of its three attributes is set.
            /// </summary>
            [Serializable()]
            [XmlRoot("TotalTripCost")]
            public class TotalTripCost
            {

                [XmlAttribute("Amount")]
                public string Amount { get; set; }

                [XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }
            }
            #endregion
            #region CoveredTrip
            /// <summary>
            /// Same attributes as the search trip but declared in another order. Attribute order
            /// has no meaning in XML, so only the sequence of the child elements matters.
            /// </summary>
            [Serializable()]
            [XmlRoot("CoveredTrip")]
            public class CoveredTrip
            {
                /// <summary>
                /// Creates only Destinations, so an added trip always writes that wrapper.
                /// </summary>
                public CoveredTrip()
                {
                    Destinations = new List<Destination>();
                }

                [XmlAttribute("Start")]
                public string Start { get; set; }

                [XmlAttribute("Duration")]
                public string Duration { get; set; }

                [XmlAttribute("End")]
                public string End { get; set; }

                [XmlAttribute("BookingConfirmation")]
                public string BookingConfirmation { get; set; }

                [XmlAttribute("TravelType")]
                public string TravelType { get; set; }

                [XmlArray("Destinations")]
                [XmlArrayItem(typeof(Destination), ElementName = "Destination")]
                public List<Destination> Destinations { get; set; }

                /// <summary>
                /// Not created by the constructor. It must be assigned a list before operators can
                /// be added, and it is omitted while null.
                /// </summary>
                [XmlArray("Operators")]
                [XmlArrayItem(typeof(Operator), ElementName = "Operator")]
                public List<Operator> Operators { get; set; }

                [XmlElement("Coverage")]
                public Coverage Coverage { get; set; }

                [XmlElement("TotalCoveredLuggage")]
                public TotalCoveredLuggage TotalCoveredLuggage { get; set; }

                [XmlElement("CarCurrentAmount")]
                public CarCurrentAmount CarCurrentAmount { get; set; }

            }
            #endregion
            #region Destination
            [Serializable()]
            [XmlRoot("Destination")]
            public class Destination
            {

                [XmlElement("DestinationCategory")]
                public DestinationCategory DestinationCategory { get; set; }

                public Destination()
                {
                    DestinationCategory = new DestinationCategory();
                }
            }
            #endregion
            #region DestinationCategory
            /// <summary>
            /// Declared as Country, Airport, Region with no Order, so the booking writes them in
            /// that sequence, unlike the search request.
            /// </summary>
            [Serializable()]
            [XmlRoot("DestinationCategory")]
            public class DestinationCategory
            {

                [XmlElement("Country")]
                public string Country { get; set; }

                [XmlElement("Airport")]
                public string Airport { get; set; }


                [XmlElement("Region")]
                public string Region { get; set; }
            }
            #endregion
            #region Operator
            [Serializable()]
            [XmlRoot("Operator")]
            public class Operator
            {

                [XmlAttribute("CompanyShortName")]
                public string CompanyShortName { get; set; }
            }
            #endregion
            #region Coverage
            [Serializable()]
            [XmlRoot("Coverage")]
            public class Coverage
            {

                [XmlAttribute("Amount")]
                public string Amount { get; set; }

                [XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }
            }
            #endregion
            #region TotalCoveredLuggage
            [Serializable()]
            [XmlRoot("TotalCoveredLuggage")]
            public class TotalCoveredLuggage
            {

                [XmlAttribute("Amount")]
                public string Amount { get; set; }

                [XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }
            }
            #endregion
            #region CarCurrentAmount
            [Serializable()]
            [XmlRoot("CarCurrentAmount")]
            public class CarCurrentAmount
            {

                [XmlAttribute("Amount")]
                public string Amount { get; set; }

                [XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }
            }
            #endregion
            #region InsuranceCustomer
            /// <summary>
            /// No Order, so the children follow declaration order: PersonName, Telephone, Email,
            /// Address, PaymentForm. The constructor creates all of them except Email, so those
            /// four are always written, with PaymentForm empty unless PaymentCard or BankAcct is
            /// set.
            /// </summary>
            [Serializable()]
            [XmlRoot("InsuranceCustomer")]
            public class InsuranceCustomer
            {

                [XmlElement("PersonName")]
                public PersonName PersonName { get; set; }

                [XmlElement("Telephone")]
                public Telephone Telephone { get; set; }

                /// <summary>
                /// Plain element text between Telephone and Address, omitted when null.
                /// </summary>
                [XmlElement("Email")]
                public string Email { get; set; }

                [XmlElement("Address")]
                public Address Address { get; set; }

                [XmlElement("PaymentForm")]
                public PaymentForm PaymentForm { get; set; }

                public InsuranceCustomer()
                {
                    PersonName = new PersonName();
                    Telephone = new Telephone();
                    Address = new Address();
                    PaymentForm = new PaymentForm();
                }
            }
            #endregion
            #region PersonName
            /// <summary>
            /// Four child elements in declared order, each omitted when null. It has the same
            /// members as CoveredPerson except BirthDate and Age.
            /// </summary>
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

                [XmlElement("NameTitle")]
                public string NameTitle { get; set; }
            }
            #endregion
            #region Telephone
            /// <summary>
            /// Both values are attributes, so the phone serializes as one element with no content.
            /// </summary>
            [Serializable()]
            [XmlRoot("Telephone")]
            public class Telephone
            {

                [XmlAttribute("PhoneTechType")]
                public string PhoneTechType { get; set; }

                [XmlAttribute("PhoneNumber")]
                public string PhoneNumber { get; set; }
            }
            #endregion
            #region Address
            /// <summary>
            /// All five are child elements written in declared order, and null ones are left out,
            /// so an address with no company simply omits CompanyName.
            /// </summary>
            [Serializable()]
            [XmlRoot("Address")]
            public class Address
            {

                [XmlElement("StreetNmbr")]
                public string StreetNmbr { get; set; }

                [XmlElement("CityName")]
                public string CityName { get; set; }

                [XmlElement("PostalCode")]
                public string PostalCode { get; set; }

                [XmlElement("CountryName")]
                public string CountryName { get; set; }

                [XmlElement("CompanyName")]
                public string CompanyName { get; set; }
            }
            #endregion
            #region PaymentForm
            /// <summary>
            /// Holds a card and a bank account side by side. Nothing here stops both from being
            /// set; in that case both are written, card first.
            /// </summary>
            [Serializable()]
            [XmlRoot("PaymentForm")]
            public class PaymentForm
            {

                [XmlElement("PaymentCard")]
                public PaymentCard PaymentCard { get; set; }

                [XmlElement("BankAcct")]
                public BankAcct BankAcct { get; set; }
            }
            #endregion
            #region PaymentCard
            /// <summary>
            /// CardCode, CardNumber, ExpireDate and SeriesCode are attributes, while CardHolderName
            /// and Authentication are child elements. Every value is written verbatim, so
            /// ExpireDate is whatever string the caller supplies.
            /// </summary>
            [Serializable()]
            [XmlRoot("PaymentCard")]
            public class PaymentCard
            {

                [XmlAttribute("CardCode")]
                public string CardCode { get; set; }

                [XmlAttribute("CardNumber")]
                public string CardNumber { get; set; }

                [XmlAttribute("ExpireDate")]
                public string ExpireDate { get; set; }

                [XmlAttribute("SeriesCode")]
                public string SeriesCode { get; set; }

                [XmlElement("CardHolderName")]
                public string CardHolderName { get; set; }

                [XmlElement("Authentication")]
                public Authentication Authentication { get; set; }
            }
            #endregion
            #region Authentication
            /// <summary>
            /// Five optional attributes, written only when an Authentication object is assigned to
            /// the card.
            /// </summary>
            [Serializable()]
            [XmlRoot("Authentication")]
            public class Authentication
            {

                [XmlAttribute("CAVV")]
                public string CAVV { get; set; }

                [XmlAttribute("ECI")]
                public string ECI { get; set; }

                [XmlAttribute("ThreeDSV")]
                public string ThreeDSV { get; set; }

                [XmlAttribute("DSTID")]
                public string DSTID { get; set; }

                [XmlAttribute("XID")]
                public string XID { get; set; }
            }
            #endregion
            #region BankAcct
            /// <summary>
            /// BankID and BankAcctNumber are attributes; the account and bank names are child
            /// elements.
            /// </summary>
            [Serializable()]
            [XmlRoot("BankAcct")]
            public class BankAcct
            {

                [XmlAttribute("BankID")]
                public string BankID { get; set; }

                [XmlAttribute("BankAcctNumber")]
                public string BankAcctNumber { get; set; }

                [XmlElement("BankAcctName")]
                public string BankAcctName { get; set; }

                [XmlElement("BankName")]
                public string BankName { get; set; }
            }
            #endregion
            #region Service
            /// <summary>
            /// The constructor creates QuotedTariff and TravelerAllocations, so each added service
            /// always writes both, the allocations as an empty wrapper when none is added.
            /// </summary>
            [Serializable()]
            [XmlRoot("Service")]
            public class Service
            {

                [XmlAttribute("ID")]
                public string ID { get; set; }

                [XmlElement("QuotedTariff")]
                public QuotedTariff QuotedTariff { get; set; }

                [XmlArray("TravelerAllocations")]
                [XmlArrayItem(typeof(TravelerAllocation), ElementName = "TravelerAllocation")]
                public List<TravelerAllocation> TravelerAllocations { get; set; }

                public Service()
                {
                    QuotedTariff = new QuotedTariff();
                    TravelerAllocations = new List<TravelerAllocation>();
                }
            }
            #endregion
            #region QuotedTariff
            /// <summary>
            /// TariffCode and PlanCodeRef are element text, written in that order.
            /// </summary>
            [Serializable()]
            [XmlRoot("QuotedTariff")]
            public class QuotedTariff
            {

                [XmlElement("TariffCode")]
                public string TariffCode { get; set; }

                [XmlElement("PlanCodeRef")]
                public string PlanCodeRef { get; set; }
            }
            #endregion
            #region TravelerAllocation
            /// <summary>
            /// Three attributes only. Each allocation serializes as an element with no content
            /// inside the TravelerAllocations wrapper.
            /// </summary>
            [Serializable()]
            [XmlRoot("TravelerAllocation")]
            public class TravelerAllocation
            {
                [XmlAttribute("ID")]
                public string ID { get; set; }

                [XmlAttribute("TravelerIDRef")]
                public string TravelerIDRef { get; set; }

                [XmlAttribute("CoInsured")]
                public string CoInsured { get; set; }

            }
            #endregion
            #region EmailPolicy
            /// <summary>
            /// AdditionalEmail is a single string, so at most one such element is written per
            /// booking.
            /// </summary>
            [Serializable()]
            [XmlRoot("EmailPolicy")]
            public class EmailPolicy
            {

                [XmlElement("AdditionalEmail")]
                public string AdditionalEmail { get; set; }
            }
            #endregion
        }
        /// <summary>
        /// Types read from the booking reply. None of them has a constructor that pre-creates
        /// children, so every non-list child object missing from the reply is null after
        /// deserialization.
        /// </summary>
        public class TarifBuchenResponse
        {
            #region Elvia_InsuranceBookRS
            /// <summary>
            /// Same header attributes as the search reply but no DetailResponse. Success, Warnings,
            /// Errors and the booked plan are child elements.
            /// </summary>
            [Serializable()]
            [XmlRoot("Elvia_InsuranceBookRS", Namespace = "http://xml.elvia-merlin.de/2005/")]
            public class Elvia_InsuranceBookRS
            {

                [XmlAttribute("EchoToken")]
                public string EchoToken { get; set; }

                [XmlAttribute("TimeStamp")]
                public string TimeStamp { get; set; }

                [XmlAttribute("Target")]
                public string Target { get; set; }

                [XmlAttribute("Version")]
                public string Version { get; set; }

                [XmlAttribute("TransactionIdentifier")]
                public string TransactionIdentifier { get; set; }

                [XmlAttribute("TransactionStatusCode")]
                public string TransactionStatusCode { get; set; }

                [XmlAttribute("PrimaryLandID")]
                public string PrimaryLandID { get; set; }

                [XmlAttribute("AltLangID")]
                public string AltLangID { get; set; }

                /// <summary>
                /// Same presence rule as the search reply's Success: null means the element was
                /// absent, whatever its text.
                /// </summary>
                [XmlElement("Success")]
                public string Success { get; set; }

                [XmlArray("Warnings")]
                [XmlArrayItem(typeof(Warning), ElementName = "Warning")]
                public List<Warning> Warnings { get; set; }

                [XmlArray("Errors")]
                [XmlArrayItem(typeof(Error), ElementName = "Error")]
                public List<Error> Errors { get; set; }

                [XmlElement("PlanForBookRS")]
                public PlanForBookRS PlanForBookRS { get; set; }

            }
            #endregion
            #region Warning
            [Serializable()]
            [XmlRoot("Warning")]
            public class Warning
            {

                [XmlAttribute("Language")]
                public string Language { get; set; }

                [XmlAttribute("Type")]
                public string Type { get; set; }

                [XmlAttribute("ShortText")]
                public string ShortText { get; set; }

                [XmlAttribute("Code")]
                public string Code { get; set; }

            }
            #endregion
            #region Error
            [Serializable()]
            [XmlRoot("Error")]
            public class Error
            {

                [XmlAttribute("Language")]
                public string Language { get; set; }

                [XmlAttribute("Type")]
                public string Type { get; set; }

                [XmlAttribute("ShortText")]
                public string ShortText { get; set; }

                [XmlAttribute("Code")]
                public string Code { get; set; }

            }
            #endregion
            #region PlanForBookRS
            /// <summary>
            /// Returns the booking's plan attributes, policy detail, covered travelers, coverage
            /// detail, services and customer. A policy number sits at
            /// PlanForBookRS.PolicyDetail.PolicyNumber, three nullable steps below the reply root.
            /// </summary>
            [Serializable()]
            [XmlRoot("PlanForBookRS")]
            public class PlanForBookRS
            {

                [XmlAttribute("PlanID")]
                public string PlanID { get; set; }

                [XmlAttribute("InsuranceCompany")]
                public string InsuranceCompany { get; set; }

                [XmlElement("PolicyDetail")]
                public PolicyDetail PolicyDetail { get; set; }

                [XmlArray("CoveredTravelers")]
                [XmlArrayItem(typeof(CoveredTraveler), ElementName = "CoveredTraveler")]
                public List<CoveredTraveler> CoveredTravelers { get; set; }

                [XmlElement("InsCoverageDetail")]
                public InsCoverageDetail InsCoverageDetail { get; set; }

                [XmlElement("Services")]
                public Services Services { get; set; }

                [XmlElement("InsuranceCustomer")]
                public InsuranceCustomer InsuranceCustomer { get; set; }

            }
            #endregion
            #region PolicyDetail
            /// <summary>
            /// OrderDate and CancelDate arrive as strings and are not parsed. PolicyNumber is an
            /// element with attributes, while the remaining members are element text.
            /// </summary>
            [Serializable()]
            [XmlRoot("PolicyDetail")]
            public class PolicyDetail
            {

                [XmlAttribute("OrderDate")]
                public string OrderDate { get; set; }

                [XmlAttribute("OrderTravelAgent")]
                public string OrderTravelAgent { get; set; }

                [XmlAttribute("CancelDate")]
                public string CancelDate { get; set; }

                [XmlAttribute("CancelTravelAgent")]
                public string CancelTravelAgent { get; set; }

                [XmlElement("PolicyNumber")]
                public PolicyNumber PolicyNumber { get; set; }

                [XmlElement("PolicyDetailURL")]
                public string PolicyDetailURL { get; set; }

                [XmlElement("Status")]
                public string Status { get; set; }

                [XmlElement("PolicyPeriod")]
                public string PolicyPeriod { get; set; }

                [XmlElement("ParentPolicyNumber")]
                public string ParentPolicyNumber { get; set; }

                [XmlElement("ChildPolicyNumber")]
                public string ChildPolicyNumber { get; set; }

                [XmlElement("AdditionalPolicyInfo")]
                public string AdditionalPolicyInfo { get; set; }

            }
            #endregion
            #region PolicyNumber
            /// <summary>
            /// Attributes URL, Type, Instance, ID and ID_Context, plus CompanyName as child text.
            /// It has the same attribute set as the request's RequestorID, but Type has no default
            /// here.
            /// </summary>
            [Serializable()]
            [XmlRoot("PolicyNumber")]
            public class PolicyNumber
            {

                [XmlAttribute("URL")]
                public string URL { get; set; }

                [XmlAttribute("Type")]
                public string Type { get; set; }

                [XmlAttribute("Instance")]
                public string Instance { get; set; }

                [XmlAttribute("ID")]
                public string ID { get; set; }

                [XmlAttribute("ID_Context")]
                public string ID_Context { get; set; }

                [XmlElement("CompanyName")]
                public string CompanyName { get; set; }

            }
            #endregion
            #region CoveredTraveler
            /// <summary>
            /// A separate class from the request's CoveredTraveler, with no Order values and no
            /// pre-created CoveredPerson, so both children may be null.
            /// </summary>
            [Serializable()]
            [XmlRoot("CoveredTraveler")]
            public class CoveredTraveler
            {

                [XmlAttribute("ID")]
                public string ID { get; set; }

                [XmlElement("CoveredPerson")]
                public CoveredPerson CoveredPerson { get; set; }

                [XmlElement("IndCoverageReqs")]
                public IndCoverageReqs IndCoverageReqs { get; set; }

            }
            #endregion
            #region CoveredPerson
            [Serializable()]
            [XmlRoot("CoveredPerson")]
            public class CoveredPerson
            {

                [XmlElement("NamePrefix")]
                public string NamePrefix { get; set; }

                [XmlElement("GivenName")]
                public string GivenName { get; set; }

                [XmlElement("Surname")]
                public string Surname { get; set; }

                [XmlElement("NameTitle")]
                public string NameTitle { get; set; }

                [XmlElement("BirthDate")]
                public string BirthDate { get; set; }

                [XmlElement("Age")]
                public string Age { get; set; }

            }
            #endregion
            #region IndCoverageReqs
            /// <summary>
            /// Mirrors the booking request's per-traveler amounts. Each of the four is null when
            /// the reply leaves it out.
            /// </summary>
            [Serializable()]
            [XmlRoot("IndCoverageReqs")]
            public class IndCoverageReqs
            {

                [XmlElement("IndTripCost")]
                public IndTripCost IndTripCost { get; set; }

                [XmlElement("FlightAccidentAmount")]
                public FlightAccidentAmount FlightAccidentAmount { get; set; }

                [XmlElement("TripAccidentAmount")]
                public TripAccidentAmount TripAccidentAmount { get; set; }

                [XmlElement("CoverageLuggage")]
                public CoverageLuggage CoverageLuggage { get; set; }

            }
            #endregion
            #region IndTripCost
            [Serializable()]
            [XmlRoot("IndTripCost")]
            public class IndTripCost
            {

                [XmlAttribute("Amount")]
                public string Amount { get; set; }

                [XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

            }
            #endregion
            #region FlightAccidentAmount
            [Serializable()]
            [XmlRoot("FlightAccidentAmount")]
            public class FlightAccidentAmount
            {

                [XmlAttribute("Amount")]
                public string Amount { get; set; }

                [XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

            }
            #endregion
            #region TripAccidentAmount
            [Serializable()]
            [XmlRoot("TripAccidentAmount")]
            public class TripAccidentAmount
            {

                [XmlAttribute("Amount")]
                public string Amount { get; set; }

                [XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

            }
            #endregion
            #region CoverageLuggage
            [Serializable()]
            [XmlRoot("CoverageLuggage")]
            public class CoverageLuggage
            {

                [XmlAttribute("Amount")]
                public string Amount { get; set; }

                [XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

            }
            #endregion
            #region Services
            /// <summary>
            /// Repeated Service elements directly under Services, plus one TotalPremium, as in the
            /// search reply.
            /// </summary>
            [Serializable()]
            [XmlRoot("Services")]
            public class Services
            {
                [XmlElement("Service")]
                public List<Service> Service { get; set; }

                [XmlElement("TotalPremium")]
                public TotalPremium TotalPremium { get; set; }

            }
            #endregion
            #region Service
            /// <summary>
            /// Declares TravelerAllocations before ServiceTotalPremium, the reverse of the search
            /// reply's Service; it is a separate class with its own members.
            /// </summary>
            [Serializable()]
            [XmlRoot("Service")]
            public class Service
            {
                [XmlAttribute("ID")]
                public string ID { get; set; }

                [XmlAttribute("SourceServiceID")]
                public string SourceServiceID { get; set; }

                [XmlElement("Tariff")]
                public Tariff Tariff { get; set; }

                [XmlArray("TravelerAllocations")]
                [XmlArrayItem(typeof(TravelerAllocation), ElementName = "TravelerAllocation")]
                public List<TravelerAllocation> TravelerAllocations { get; set; }

                [XmlElement("ServiceTotalPremium")]
                public ServiceTotalPremium ServiceTotalPremium { get; set; }

            }
            #endregion
            #region Tariff
            /// <summary>
            /// Property ID maps to the TariffCode element, so the tariff code of a booked service
            /// is read through Tariff.ID.
            /// </summary>
            [Serializable()]
            [XmlRoot("Tariff")]
            public class Tariff
            {

                [XmlElement("TariffCode")]
                public string ID { get; set; }

                [XmlElement("Premium")]
                public Premium Premium { get; set; }

                [XmlElement("TariffDescription")]
                public TariffDescription TariffDescription { get; set; }

            }
            #endregion
            #region Premium
            [Serializable()]
            [XmlRoot("Premium")]
            public class Premium
            {

                [XmlAttribute("Amount")]
                public string Amount { get; set; }

                [XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

            }
            #endregion
            #region TariffDescription
            [Serializable()]
            [XmlRoot("TariffDescription")]
            public class TariffDescription
            {

                [XmlElement("Title")]
                public string Title { get; set; }

                [XmlElement("URL")]
                public string URL { get; set; }

            }
            #endregion
            #region TravelerAllocation
            [Serializable()]
            [XmlRoot("TravelerAllocation")]
            public class TravelerAllocation
            {
                [XmlAttribute("ID")]
                public string ID { get; set; }

                [XmlAttribute("TravelerIDRef")]
                public string TravelerIDRef { get; set; }

                [XmlAttribute("CoInsured")]
                public string CoInsured { get; set; }

            }
            #endregion
            #region ServiceTotalPremium
            [Serializable()]
            [XmlRoot("ServiceTotalPremium")]
            public class ServiceTotalPremium
            {
                [XmlAttribute("ID")]
                public string ID { get; set; }

                [XmlAttribute("TravelerIDRef")]
                public string TravelerIDRef { get; set; }

                [XmlAttribute("CoInsured")]
                public string CoInsured { get; set; }

            }
            #endregion
            #region TotalPremium
            [Serializable()]
            [XmlRoot("TotalPremium")]
            public class TotalPremium
            {

                [XmlAttribute("Amount")]
                public string Amount { get; set; }

                [XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

            }
            #endregion
            #region InsCoverageDetail
            /// <summary>
            /// Has no Order values, unlike the request's copy, and no constructor, so TotalTripCost
            /// may be null after reading.
            /// </summary>
            [Serializable()]
            [XmlRoot("InsCoverageDetail")]
            public class InsCoverageDetail
            {
                [XmlArray("CoverageRequirements")]
                [XmlArrayItem(typeof(CoverageRequirement), ElementName = "CoverageRequirement")]
                public List<CoverageRequirement> CoverageRequirements { get; set; }


                [XmlElement("TotalTripCost")]
                public TotalTripCost TotalTripCost { get; set; }

                [XmlArray("CoveredTrips")]
                [XmlArrayItem(typeof(CoveredTrip), ElementName = "CoveredTrip")]
                public List<CoveredTrip> CoveredTrips { get; set; }

            }
            #endregion
            #region CoverageRequirement
            [Serializable()]
            [XmlRoot("CoverageRequirement")]
            public class CoverageRequirement
            {
                [XmlAttribute("TariffCategory")]
                public string TariffCategory { get; set; }

            }
            #endregion
            #region TotalTripCost
            [Serializable()]
            [XmlRoot("TotalTripCost")]
            public class TotalTripCost
            {

                [XmlAttribute("Amount")]
                public string Amount { get; set; }

                [XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

            }
            #endregion
            #region CoveredTrip
            /// <summary>
            /// Reply copy of a trip. Destinations and Operators are wrapped lists, and the three
            /// amount children are null when absent.
            /// </summary>
            [Serializable()]
            [XmlRoot("CoveredTrip")]
            public class CoveredTrip
            {
                [XmlAttribute("Start")]
                public string Start { get; set; }

                [XmlAttribute("Duration")]
                public string Duration { get; set; }

                [XmlAttribute("End")]
                public string End { get; set; }

                [XmlAttribute("BookingConfirmation")]
                public string BookingConfirmation { get; set; }

                [XmlAttribute("TravelType")]
                public string TravelType { get; set; }

                [XmlArray("Destinations")]
                [XmlArrayItem(typeof(Destination), ElementName = "Destination")]
                public List<Destination> Destinations { get; set; }

                [XmlArray("Operators")]
                [XmlArrayItem(typeof(Operator), ElementName = "Operator")]
                public List<Operator> Operators { get; set; }

                [XmlElement("Coverage")]
                public Coverage Coverage { get; set; }

                [XmlElement("TotalCoveredLuggage")]
                public TotalCoveredLuggage TotalCoveredLuggage { get; set; }

                [XmlElement("CarCurrentAmount")]
                public CarCurrentAmount CarCurrentAmount { get; set; }

            }
            #endregion
            #region Destination
            [Serializable()]
            [XmlRoot("Destination")]
            public class Destination
            {
                [XmlElement("DestinationCategory")]
                public DestinationCategory DestinationCategory { get; set; }

            }
            #endregion
            #region DestinationCategory
            /// <summary>
            /// Country, Airport and Region are element text, each null when the reply omits it.
            /// </summary>
            [Serializable()]
            [XmlRoot("DestinationCategory")]
            public class DestinationCategory
            {

                [XmlElement("Country")]
                public string Country { get; set; }

                [XmlElement("Airport")]
                public string Airport { get; set; }

                [XmlElement("Region")]
                public string Region { get; set; }

            }
            #endregion
            #region Operator
            [Serializable()]
            [XmlRoot("Operator")]
            public class Operator
            {

                [XmlAttribute("CompanyShortName")]
                public string CompanyShortName { get; set; }

            }
            #endregion
            #region Coverage
            [Serializable()]
            [XmlRoot("Coverage")]
            public class Coverage
            {

                [XmlAttribute("Amount")]
                public string Amount { get; set; }

                [XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

            }
            #endregion
            #region TotalCoveredLuggage
            [Serializable()]
            [XmlRoot("TotalCoveredLuggage")]
            public class TotalCoveredLuggage
            {

                [XmlAttribute("Amount")]
                public string Amount { get; set; }

                [XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

            }
            #endregion
            #region CarCurrentAmount
            [Serializable()]
            [XmlRoot("CarCurrentAmount")]
            public class CarCurrentAmount
            {

                [XmlAttribute("Amount")]
                public string Amount { get; set; }

                [XmlAttribute("CurrencyCode")]
                public string CurrencyCode { get; set; }

                [XmlAttribute("DecimalPlaces")]
                public string DecimalPlaces { get; set; }

            }
            #endregion
            #region InsuranceCustomer
            /// <summary>
            /// Same members as the request's InsuranceCustomer but without a constructor, so each
            /// child object is null when the reply omits it.
            /// </summary>
            [Serializable()]
            [XmlRoot("InsuranceCustomer")]
            public class InsuranceCustomer
            {

                [XmlElement("PersonName")]
                public PersonName PersonName { get; set; }

                [XmlElement("Telephone")]
                public Telephone Telephone { get; set; }

                [XmlElement("Email")]
                public string Email { get; set; }

                [XmlElement("Address")]
                public Address Address { get; set; }

                [XmlElement("PaymentForm")]
                public PaymentForm PaymentForm { get; set; }

            }
            #endregion
            #region PersonName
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

                [XmlElement("NameTitle")]
                public string NameTitle { get; set; }

            }
            #endregion
            #region Telephone
            [Serializable()]
            [XmlRoot("Telephone")]
            public class Telephone
            {

                [XmlAttribute("PhoneTechType")]
                public string PhoneTechType { get; set; }

                [XmlAttribute("PhoneNumber")]
                public string PhoneNumber { get; set; }

            }
            #endregion
            #region Address
            /// <summary>
            /// Five optional element texts, read by name into the matching properties.
            /// </summary>
            [Serializable()]
            [XmlRoot("Address")]
            public class Address
            {

                [XmlElement("StreetNmbr")]
                public string StreetNmbr { get; set; }

                [XmlElement("CityName")]
                public string CityName { get; set; }

                [XmlElement("PostalCode")]
                public string PostalCode { get; set; }

                [XmlElement("CountryName")]
                public string CountryName { get; set; }

                [XmlElement("CompanyName")]
                public string CompanyName { get; set; }

            }
            #endregion
            #region PaymentForm
            [Serializable()]
            [XmlRoot("PaymentForm")]
            public class PaymentForm
            {

                [XmlElement("PaymentCard")]
                public PaymentCard PaymentCard { get; set; }

                [XmlElement("BankAcct")]
                public BankAcct BankAcct { get; set; }

            }
            #endregion
            #region PaymentCard
            /// <summary>
            /// The reply card shape has EffectiveDate and CardHolderRPH but no SeriesCode or
            /// Authentication. Values sent in those request fields therefore have no place to be
            /// read back into here.
            /// </summary>
            [Serializable()]
            [XmlRoot("PaymentCard")]
            public class PaymentCard
            {

                [XmlAttribute("CardCode")]
                public string CardCode { get; set; }

                [XmlAttribute("CardNumber")]
                public string CardNumber { get; set; }

                [XmlAttribute("EffectiveDate")]
                public string EffectiveDate { get; set; }

                [XmlAttribute("ExpireDate")]
                public string ExpireDate { get; set; }

                [XmlAttribute("CardHolderRPH")]
                public string CardHolderRPH { get; set; }

                [XmlElement("CardHolderName")]
                public string CardHolderName { get; set; }

            }
            #endregion
            #region BankAcct
            /// <summary>
            /// Same layout as the request's BankAcct: two attributes and two child texts, each null
            /// when absent.
            /// </summary>
            [Serializable()]
            [XmlRoot("BankAcct")]
            public class BankAcct
            {

                [XmlAttribute("BankID")]
                public string BankID { get; set; }

                [XmlAttribute("BankAcctNumber")]
                public string BankAcctNumber { get; set; }

                [XmlElement("BankAcctName")]
                public string BankAcctName { get; set; }

                [XmlElement("BankName")]
                public string BankName { get; set; }

            }
            #endregion
        }

        #endregion
    }
}
