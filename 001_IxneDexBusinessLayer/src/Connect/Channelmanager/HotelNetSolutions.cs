/*
 * Builds, sends and reads OTA XML messages for a channel manager interface: a read request asking
 * each configured hotel's channel for reservations, the reservation list that comes back, and a
 * notification response listing reservation IDs. The nested classes are XmlSerializer data shapes.
 * OTA_ReadRQ and OTA_HotelResNotifRS are filled in code and serialized, while OTA_ResRetrieveRS
 * mirrors the incoming reservation answer. Get_Reservierungen walks the hotels linked to the
 * interface and, for each one with reservation fetching switched on, posts one serialized
 * OTA_ReadRQ. It hands the raw answer on for storing, then logs request and answer with the
 * password and card data masked. Errors in either function class are written to the error log and
 * mailed, then rethrown.
 */
using System;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using System.Collections.Generic;
using System.Reflection;
using System.Data;
using System.Xml;
using System.Xml.Serialization;
using System.Text.RegularExpressions;

namespace IxneDex.BusinessLayer.Connect.Channelmanager
{
    using IxneDex = global::IxneDex;
    #region -- Transfer- / Austauschklassen Connect <-> Empfangenes System ( klassenspeziefisch ) --
    namespace HotelNetSolutions
    {
        #region -- RQ-RS Austauschklasse --

        #region -- OTA_HotelResNotifRS --
        /// <summary>
        /// Container only, with no members of its own: its nested classes describe the response
        /// document that Create_Success serializes.
        /// </summary>
        public class OTA_HotelResNotifRS
        {
            /// <summary>
            /// Root of the response document. XmlRoot takes effect only when a type is serialized
            /// as the root, as here. On the other nested classes it is inert, and element names
            /// come from the property attributes. Null string properties are left out of the output
            /// rather than written as empty attributes.
            /// </summary>
            [Serializable]
            [XmlRoot("OTA_HotelResNotifRS")]
            public class AntwortReservierungen
            {
                [XmlAttribute("Target")] public string sTarget { get; set; }
                [XmlAttribute("TimeStamp")] public string sTimeStamp { get; set; }
                [XmlAttribute("Version")] public string sVersion { get; set; }
                [XmlElement("POS")] public POS POS { get; set; }
                [XmlArray("HotelReservations"), XmlArrayItem(typeof(HotelReservation), ElementName = "HotelReservation")] public List<HotelReservation> HotelReservations { get; set; }

                /// <summary>
                /// The list is created up front so callers can Add reservations directly. An empty
                /// list still serializes as an empty HotelReservations element, whereas a null one
                /// would drop the element entirely.
                /// </summary>
                public AntwortReservierungen()
                {
                    //Initialisierung aller Objektvariablen
                    this.HotelReservations = new List<HotelReservation>();
                }
            }

            [Serializable]
            [XmlRoot("POS")]
            public class POS
            {
                [XmlElement("Source")] public Source Source { get; set; }

                /// <summary>
                /// Pre-creating Source means a fresh POS serializes with an empty Source child, and
                /// callers can assign into Source without a null check.
                /// </summary>
                public POS()
                {
                    this.Source = new Source();
                }
            }

            [Serializable]
            [XmlRoot("Source")]
            public class Source
            {
                [XmlElement("RequestorID")] public RequestorID RequestorID { get; set; }
                [XmlElement("BookingChannel")] public BookingChannel BookingChannel { get; set; }

                /// <summary>
                /// Both children exist from construction, so the whole POS, Source, RequestorID and
                /// BookingChannel chain can be filled by assignment without null checks.
                /// </summary>
                public Source()
                {
                    this.RequestorID = new RequestorID();
                    this.BookingChannel = new BookingChannel();
                }
            }

            [Serializable]
            [XmlRoot("RequestorID")]
            public class RequestorID
            {
                /// <summary>
                /// ID, MessagePassword and ID_Context are attributes of RequestorID, while
                /// CompanyName is written as a child element's text.
                /// </summary>
                [XmlAttribute("ID")] public string sID { get; set; }
                [XmlAttribute("MessagePassword")] public string sMessagePassword { get; set; }
                [XmlAttribute("ID_Context")] public string sIDContext { get; set; }
                [XmlElement("CompanyName")] public string sCompanyName { get; set; }
            }

            [Serializable]
            [XmlRoot("BookingChannel")]
            public class BookingChannel
            {
                /// <summary>
                /// Type is written as a child element's text, not as an attribute.
                /// </summary>
                [XmlElement("Type")] public string sType { get; set; }
            }

            [Serializable]
            [XmlRoot("HotelReservation")]
            public class HotelReservation
            {
                [XmlElement("ResGlobalInfo")] public ResGlobalInfo ResGlobalInfo { get; set; }

                public HotelReservation()
                {
                    // ResGlobalInfo is always present after construction, so its
                    // HotelReservationIDs list can be added to straight away.
                    this.ResGlobalInfo = new ResGlobalInfo();
                }
            }

            [Serializable]
            [XmlRoot("ResGlobalInfo")]
            public class ResGlobalInfo
            {
                /// <summary>
                /// Serialized as a HotelReservationIDs wrapper element with one HotelReservationID
                /// element per list entry.
                /// </summary>
                [XmlArray("HotelReservationIDs"), XmlArrayItem(typeof(HotelReservationID), ElementName = "HotelReservationID")] public List<HotelReservationID> HotelReservationIDs { get; set; }

                public ResGlobalInfo()
                {
                    //Initialisierung aller Objektvariablen
                    this.HotelReservationIDs = new List<HotelReservationID>();
                }
            }

            [Serializable]
            [XmlRoot("HotelReservationID")]
            public class HotelReservationID
            {
                /// <summary>
                /// The two attributes identifying one reservation. Both are plain strings written
                /// exactly as the caller sets them.
                /// </summary>
                [XmlAttribute("ResID_Type")] public string sResID_Type { get; set; }
                [XmlAttribute("ResID_Value")] public string sResID_Value { get; set; }
            }
        }
        #endregion
        #region -- OTA_HotelResNotifRSFunctions --
        /// <summary>
        /// Holds no state, so a new instance per call is enough.
        /// </summary>
        public class OTA_HotelResNotifRSFunctions
        {
            #region -- Create_Success --
            /// <summary>
            /// Methode zur Erstellung der Buchungsantwort an HotelNetSolutions
            /// </summary>
            /// <param name="AntwortReservierungen_Temp">Objekt mit den Daten der Buchungsantwort</param>
            /// <param name="sHotelId">HotelId welche die Aktivität aufruft</param>
            public string Create_Success(OTA_HotelResNotifRS.AntwortReservierungen AntwortReservierungen_Temp, string sHotelId)
            {
                // Created before the try block because the catch block needs it for the error log
                // and mail.
                Functions oFunctions = new Functions();

                try
                {
                    // The serializer is built on each call from the response type.
                    XmlSerializer serializer = new XmlSerializer(typeof(OTA_HotelResNotifRS.AntwortReservierungen));
                    // Get_ResponseXml receives the serializer, the filled object, null and the
                    // encoding name "UTF-8", and its string is returned unchanged to the caller.
                    return oFunctions.Get_ResponseXml(serializer, AntwortReservierungen_Temp, null, "UTF-8");
                }
                catch (Exception ex)
                {
                    // A failure is written to the error log and then mailed with the calling hotel
                    // id. The bare throw that follows keeps the original stack trace for the
                    // caller.
                    oFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                    oFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                    throw;
                }
            }
            #endregion
        }
        #endregion
        #region -- OTA_ReadRQ --
        /// <summary>
        /// Container for the outgoing read request classes; it has no members of its own.
        /// </summary>
        public class OTA_ReadRQ
        {
            /// <summary>
            /// Root of the outgoing read request. Get_Reservierungen builds one instance per hotel
            /// and adds exactly one HotelReadRequest to it.
            /// </summary>
            [Serializable]
            [XmlRoot(ElementName = "OTA_ReadRQ")]
            public class BuchungenRQ
            {
                [XmlAttribute("Target")] public string sTarget { get; set; }
                [XmlAttribute("EchoToken")] public string sEchoToken { get; set; }
                [XmlAttribute("TimeStamp")] public string sTimeStamp { get; set; }
                [XmlAttribute("Version")] public string sVersion { get; set; }
                [XmlElement("POS")] public POS POS { get; set; }
                [XmlArray("ReadRequests"), XmlArrayItem(typeof(HotelReadRequest), ElementName = "HotelReadRequest")] public List<HotelReadRequest> List_HotelReadRequest { get; set; }

                /// <summary>
                /// POS and the list exist after construction. Get_Reservierungen replaces POS
                /// through its object initializer but never sets the list, so its Add call depends
                /// on the list created here; without it that call would throw
                /// NullReferenceException.
                /// </summary>
                public BuchungenRQ()
                {
                    //Initialisierung aller Objektvariablen
                    this.POS = new POS();
                    List_HotelReadRequest = new List<HotelReadRequest>();
                }
            }

            [Serializable]
            [XmlRoot("POS")]
            public class POS
            {
                [XmlElement("Source")] public Source Source { get; set; }

                public POS()
                {
                    this.Source = new Source();
                }
            }

            [Serializable]
            [XmlRoot("Source")]
            public class Source
            {
                [XmlElement("RequestorID")] public RequestorID RequestorID { get; set; }

                public Source()
                {
                    this.RequestorID = new RequestorID();
                }
            }

            [Serializable]
            [XmlRoot("RequestorID")]
            public class RequestorID
            {
                /// <summary>
                /// Same shape as the RequestorID of the notification response, but a separate type,
                /// so changing one message's XML does not affect the other.
                /// </summary>
                [XmlAttribute("ID")] public string sID { get; set; }
                [XmlAttribute("MessagePassword")] public string sMessagePassword { get; set; }
                [XmlAttribute("ID_Context")] public string sIDContext { get; set; }
                [XmlElement("CompanyName")] public string sCompanyName { get; set; }
            }

            [Serializable]
            [XmlRoot("HotelReadRequest")]
            public class HotelReadRequest
            {
                /// <summary>
                /// Both attributes are filled by Get_Reservierungen with the same hotel id value
                /// from the interface settings.
                /// </summary>
                [XmlAttribute("HotelCode")] public string sHotelCode { get; set; }
                [XmlAttribute("HotelName")] public string sHotelName { get; set; }
                [XmlElement("SelectionCriteria")] public SelectionCriteria SelectionCriteria { get; set; }

                /// <summary>
                /// SelectionCriteria is created up front so a new request always serializes a
                /// SelectionCriteria element, even when no selection type has been set.
                /// </summary>
                public HotelReadRequest()
                {
                    //Initialisierung aller Objektvariablen
                    this.SelectionCriteria = new SelectionCriteria();
                }
            }

            [Serializable]
            [XmlRoot("SelectionCriteria")]
            public class SelectionCriteria
            {
                /// <summary>
                /// Get_Reservierungen sets this to the literal "Undelivered"; it is written as an
                /// attribute on SelectionCriteria.
                /// </summary>
                [XmlAttribute("SelectionType")] public string sSelectionType { get; set; }
            }
        }
        #endregion
        #region -- OTA_ReadRQFunctions --
        /// <summary>
        /// Holds the fetch loop for all hotels and the helper that masks card data in logged
        /// answers.
        /// </summary>
        public class OTA_ReadRQFunctions
        {
            #region -- public void Get_Reservierungen() --
            /// <summary>
            /// Methode für alle Aktivitäten zur Abfrage der Buchungen aller HotelNetSolutions Hotels
            /// </summary>
            public void Get_Reservierungen()
            {
                //Variablendefinition
                string sHotelId = "";

                //Objektinitialisierung
                Functions oFunctions = new Functions();

                // Everything for all hotels runs inside one try block. An exception at any hotel
                // leaves the loop, so later hotels are not processed in that run.
                try
                {
                    //Objektinitialisierung
                    HotelNetSolutionsFunctions oHotelNetSolutionsFunctions = new HotelNetSolutionsFunctions();
                    // Created once and reused for every hotel in the loop.
                    OTA_ResRetrieveRSFunctions oOTA_ResRetrieveRSFunctions = new OTA_ResRetrieveRSFunctions();

                    //Hotels zu welchen eine Schnittstelle besteht
                    DataTable oTable_Hotels = oFunctions.Get_HotelIdsZurSchnittstelle("HotelNetSolutions", "", "");

                    // Zero rows means nothing is sent and nothing is logged. The hotels are
                    // processed one after another in table order.
                    for (int i = 0; i < oTable_Hotels.Rows.Count; i++)
                    {
                        // Stored in the outer sHotelId so the catch block can report which hotel
                        // was in progress. It stays empty if the failure happens before the first
                        // row is read.
                        sHotelId = oFunctions.Check_NullValues(oTable_Hotels.Rows[i]["HOTEL_ID"], "STRING").ToString();

                        //Wert für die sHotelIdHotelNetSolutions holen
                        IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.HotelNetSolutions oHotelNetSolutions = oHotelNetSolutionsFunctions.Get_HotelNetSolutions(sHotelId, "Connect");

                        // Hotels whose reservation flag is not true are skipped silently, with no
                        // request and no log entries.
                        if (oHotelNetSolutions.bReservierungen == true)
                        {
                            #region XML && senden

                            //Inhalt
                            OTA_ReadRQ.BuchungenRQ oBuchungenRQ = new OTA_ReadRQ.BuchungenRQ
                            {
                                POS = new OTA_ReadRQ.POS
                                {
                                    Source = new OTA_ReadRQ.Source
                                    {
                                        RequestorID = new OTA_ReadRQ.RequestorID
                                        {
                                            sID = "Hotline",
                                            sMessagePassword = oHotelNetSolutions.sMessagePasswort,
                                            sIDContext = "Hotline",
                                            sCompanyName = "Hotline"
                                        }
                                    }
                                }

                                //HotelReadRequest kommen weiter unten..
                            };


                            // One read request per message. Hotel code and hotel name both take
                            // sHotelIdHotelNetSolutions, the hotel's id on the channel side, not
                            // the local HOTEL_ID.
                            OTA_ReadRQ.HotelReadRequest oHotelReadRequest = new OTA_ReadRQ.HotelReadRequest
                            {
                                sHotelCode = oHotelNetSolutions.sHotelIdHotelNetSolutions,
                                sHotelName = oHotelNetSolutions.sHotelIdHotelNetSolutions,
                                SelectionCriteria = new OTA_ReadRQ.SelectionCriteria
                                {
                                    sSelectionType = "Undelivered"
                                }
                            };

                            // Works only because the BuchungenRQ constructor created the list,
                            // since the object initializer above sets POS alone.
                            oBuchungenRQ.List_HotelReadRequest.Add(oHotelReadRequest);

                            //Erzeugen der XML
                            XmlSerializer serializer = new XmlSerializer(typeof(OTA_ReadRQ.BuchungenRQ));
                            // sXML is used twice: a trimmed copy is sent, and the full text is
                            // logged after the message password is replaced by "***". That
                            // replacement runs only when the password is non-empty, because
                            // string.Replace throws on an empty search string. It swaps every
                            // occurrence of the password text anywhere in the XML, not just the
                            // attribute.
                            string sXML = oFunctions.Get_ResponseXml(serializer, oBuchungenRQ, null, "UTF-8");

                            //Senden des Request
                            string sUrl = "https://cbooking.de/xml/Hotline/service.aspx";
                            // The posted body is the serialized text without its first 39
                            // characters, sent as text/xml with POST. The answer goes to
                            // Save_Reservierungen before anything is logged, so if storing fails,
                            // neither request nor answer is logged for that hotel.
                            string sResponse = oFunctions.Send_Request(sUrl, sXML.Substring(39), "", "", "text/xml", false, null, "POST", "", null, false, "");

                            //Reservierungen in die Datenbank speichern
                            oOTA_ResRetrieveRSFunctions.Save_Reservierungen(sHotelId, sResponse);

                            //Passwort nicht im Protokoll speichern
                            string sXMLProtokoll = string.IsNullOrEmpty(oHotelNetSolutions.sMessagePasswort) ? sXML : sXML.Replace(oHotelNetSolutions.sMessagePasswort, "***");

                            //Protokolleintrag
                            oFunctions.Write_ProtokollWebservice("Connect", sXMLProtokoll, "OTA_ReadRQ", "OTA_ReadRQ Request", sHotelId, "HotelNetSolutions", null, null);
                            // The response is logged with payment card number, series code and expiry date masked.
                            oFunctions.Write_ProtokollWebservice("Connect", MaskPaymentCards(sResponse), "OTA_ReadRQ", "OTA_ResRetrieveRS Response", sHotelId, "HotelNetSolutions", null, null);

                            #endregion
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Uses the sHotelId of the hotel being processed when the exception occurred,
                    // or an empty value if none had been read yet.
                    oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                    oFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                    // Rethrowing after logging and mailing means the caller sees the failure and
                    // no later hotel is fetched in this run.
                    throw;
                }

            }
            #endregion

            /// <summary>
            /// Masks card data in the raw answer text before it is written to the webservice log.
            /// The stored answer passed to Save_Reservierungen is not changed.
            /// </summary>
            private static string MaskPaymentCards(string sXml)
            {
                // Null or empty text is returned as is, so Regex.Replace never receives null,
                // which would make it throw ArgumentNullException.
                if (string.IsNullOrEmpty(sXml)) return sXml;
                // The outer pattern finds each PaymentCard start tag, with or without a namespace
                // prefix. The inner replacement runs only on that tag's text, rewriting
                // CardNumber, SeriesCode and ExpireDate values in either quote style to "***" in
                // double quotes. Example: <PaymentCard CardCode="VI" CardNumber="1234"
                // ExpireDate='0101'> becomes <PaymentCard CardCode="VI" CardNumber="***"
                // ExpireDate="***">. A tag named PaymentCards is not matched, because \b needs a
                // boundary right after PaymentCard.
                return Regex.Replace(sXml, @"<(\w+:)?PaymentCard\b[^>]*>", m => Regex.Replace(m.Value, @"\b(CardNumber|SeriesCode|ExpireDate)\s*=\s*(""[^""]*""|'[^']*')", "$1=\"***\""));
            }
        }
        #endregion

        #region -- OTA_ResRetrieveRS --
        /// <summary>
        /// Container for the reservation list answer. None of its classes has a constructor, so
        /// after deserialization a list or child property is null whenever its element is missing
        /// from the XML.
        /// </summary>
        public class OTA_ResRetrieveRS
        {
            /// <summary>
            /// The root element is recognized only when it carries the given namespace; the same
            /// name in another namespace is not accepted as this type.
            /// </summary>
            [Serializable]
            [XmlRoot(ElementName = "OTA_ResRetrieveRS", Namespace = "http://www.opentravel.org/OTA/2003/05")]
            public class BuchungenRS
            {
                [XmlAttribute("TimeStamp")] public string sTimeStamp { get; set; }
                /// <summary>
                /// The Success element is read as plain text, so an empty Success element and a
                /// missing one are told apart only by empty string versus null.
                /// </summary>
                [XmlElement("Success")] public string sSuccess { get; set; }
                [XmlArray("ReservationsList"), XmlArrayItem(typeof(HotelReservation), ElementName = "HotelReservation")] public List<HotelReservation> List_HotelReservation { get; set; }
            }

            [Serializable]
            [XmlRoot("HotelReservation")]
            public class HotelReservation
            {
                [XmlAttribute("ResStatus")] public string sResStatus { get; set; }
                /// <summary>
                /// Each RoomStays wrapper yields one RoomStay per child element, with the order
                /// kept as in the XML.
                /// </summary>
                [XmlArray("RoomStays"), XmlArrayItem(typeof(RoomStay), ElementName = "RoomStay")] public List<RoomStay> List_RoomStay { get; set; }
                [XmlElement("ResGlobalInfo")] public ResGlobalInfo ResGlobalInfo { get; set; }
            }

            [Serializable]
            [XmlRoot("RoomStay")]
            public class RoomStay
            {
                /// <summary>
                /// IndexNumber and RoomStayStatus stay raw strings; nothing here converts or
                /// validates them.
                /// </summary>
                [XmlAttribute("IndexNumber")] public string sIndexNumber { get; set; }
                [XmlAttribute("RoomStayStatus")] public string sRoomStayStatus { get; set; }
                [XmlArray("RoomTypes"), XmlArrayItem(typeof(RoomType), ElementName = "RoomType")] public List<RoomType> List_RoomType { get; set; }
                [XmlArray("RoomRates"), XmlArrayItem(typeof(RoomRate), ElementName = "RoomRate")] public List<RoomRate> List_RoomRate { get; set; }
                [XmlArray("GuestCounts"), XmlArrayItem(typeof(GuestCount), ElementName = "GuestCount")] public List<GuestCount> List_GuestCount { get; set; }
                /// <summary>
                /// TimeSpan here is the nested class of OTA_ResRetrieveRS, not System.TimeSpan,
                /// because the nested name takes precedence inside this class.
                /// </summary>
                [XmlElement("TimeSpan")] public TimeSpan TimeSpan { get; set; }
                [XmlElement("Total")] public Total Total { get; set; }
                /// <summary>
                /// The property name differs from its element name. XML binding uses
                /// BasicPropertyInfo from the attribute, so renaming the property does not change
                /// the XML.
                /// </summary>
                [XmlElement("BasicPropertyInfo")] public BasicPropertyInfo AllgemeineInfo { get; set; }
            }

            [Serializable]
            [XmlRoot("RoomType")]
            public class RoomType
            {
                [XmlAttribute("RoomTypeCode")] public string sRoomTypeCode { get; set; }
                /// <summary>
                /// Room type code is an attribute, while the description is a child element
                /// carrying its own Name attribute and Text element.
                /// </summary>
                [XmlElement("RoomDescription")] public RoomDescription RoomDescription { get; set; }
            }

            [Serializable]
            [XmlRoot("RoomDescription")]
            public class RoomDescription
            {
                [XmlAttribute("Name")] public string sName { get; set; }
                [XmlElement("Text")] public string sText { get; set; }
            }

            [Serializable]
            [XmlRoot("RoomRate")]
            public class RoomRate
            {
                /// <summary>
                /// Effective and expire dates are kept as the raw attribute strings, with no date
                /// parsing at this level.
                /// </summary>
                [XmlAttribute("EffectiveDate")] public string sEffectiveDate { get; set; }
                [XmlAttribute("ExpireDate")] public string sExpireDate { get; set; }
                [XmlAttribute("RatePlanCode")] public string sRatePlanCode { get; set; }
                [XmlArray("Rates"), XmlArrayItem(typeof(Rate), ElementName = "Rate")] public List<Rate> List_Rate { get; set; }
            }

            [Serializable]
            [XmlRoot("Rate")]
            public class Rate
            {
                /// <summary>
                /// The same Total type serves a single rate, a room stay and the reservation's
                /// global info.
                /// </summary>
                [XmlElement("Total")] public Total Total { get; set; }
            }

            [Serializable]
            [XmlRoot("Total")]
            public class Total
            {
                /// <summary>
                /// Amount, decimal places and currency are all kept as unparsed attribute strings.
                /// Any conversion to a number happens outside these classes.
                /// </summary>
                [XmlAttribute("AmountAfterTax")] public string sAmountAfterTax { get; set; }
                [XmlAttribute("DecimalPlaces")] public string sDecimalPlaces { get; set; }
                [XmlAttribute("CurrencyCode")] public string sCurrencyCode { get; set; }
            }

            [Serializable]
            [XmlRoot("GuestCount")]
            public class GuestCount
            {
                /// <summary>
                /// The guest count is text; a missing Count attribute leaves it null.
                /// </summary>
                [XmlAttribute("Count")] public string sCount { get; set; }
            }

            /// <summary>
            /// Shadows System.TimeSpan for all code inside OTA_ResRetrieveRS. Start, End and
            /// Duration are kept as raw strings.
            /// </summary>
            [Serializable]
            [XmlRoot("TimeSpan")]
            public class TimeSpan
            {
                [XmlAttribute("Duration")] public string sDuration { get; set; }
                [XmlAttribute("Start")] public string sStart { get; set; }
                [XmlAttribute("End")] public string sEnd { get; set; }
            }

            [Serializable]
            [XmlRoot("BasicPropertyInfo")]
            public class BasicPropertyInfo
            {
                [XmlAttribute("HotelCode")] public string sHotelCode { get; set; }
                [XmlAttribute("HotelName")] public string sHotelName { get; set; }
            }

            [Serializable]
            [XmlRoot("ProfileInfo")]
            public class ProfileInfo
            {
                /// <summary>
                /// Each ProfileInfo holds a single Profile, and each Profile a single Customer.
                /// </summary>
                [XmlElement("Profile")] public Profile Profile { get; set; }
            }

            [Serializable]
            [XmlRoot("Profile")]
            public class Profile
            {
                [XmlElement("Customer")] public Customer Customer { get; set; }
            }

            [Serializable]
            [XmlRoot("Customer")]
            public class Customer
            {
                [XmlElement("PersonName")] public PersonName PersonName { get; set; }
                [XmlElement("Telephone")] public Telephone Telephone { get; set; }
                /// <summary>
                /// The property type is AddressGast, but the XML element name is Address.
                /// </summary>
                [XmlElement("Address")] public AddressGast Address { get; set; }
                /// <summary>
                /// Email is read as element text, while the phone number sits in an attribute of
                /// Telephone.
                /// </summary>
                [XmlElement("Email")] public string sEmail { get; set; }
            }

            [Serializable]
            [XmlRoot("PersonName")]
            public class PersonName
            {
                [XmlElement("GivenName")] public string sGivenName { get; set; }
                [XmlElement("Surname")] public string sSurname { get; set; }
            }

            [Serializable]
            [XmlRoot("Telephone")]
            public class Telephone
            {
                [XmlAttribute("PhoneNumber")] public string sPhoneNumber { get; set; }
            }

            [Serializable]
            [XmlRoot("Address")]
            public class AddressGast
            {
                /// <summary>
                /// Each address part is a child element holding plain text.
                /// </summary>
                [XmlElement("AddressLine")] public string sAddressLine { get; set; }
                [XmlElement("CityName")] public string sCityName { get; set; }
                [XmlElement("PostalCode")] public string sPostalCode { get; set; }
                [XmlElement("CountryName")] public string sCountryName { get; set; }
            }

            [Serializable]
            [XmlRoot("ResGlobalInfo")]
            public class ResGlobalInfo
            {
                /// <summary>
                /// Comments, special requests, profiles and reservation IDs are lists read from
                /// their wrapper elements. Each stays null when its wrapper is absent.
                /// </summary>
                [XmlArray("Comments"), XmlArrayItem(typeof(Comment), ElementName = "Comment")] public List<Comment> List_Comment { get; set; }
                [XmlElement("Guarantee")] public Guarantee Guarantee { get; set; }
                [XmlArray("HotelReservationIDs"), XmlArrayItem(typeof(HotelReservationID), ElementName = "HotelReservationID")] public List<HotelReservationID> List_HotelReservationID { get; set; }
                [XmlArray("SpecialRequests"), XmlArrayItem(typeof(SpecialRequest), ElementName = "SpecialRequest")] public List<SpecialRequest> List_SpecialRequest { get; set; }
                /// <summary>
                /// This reservation-level TimeSpan and Total are separate from the ones on each
                /// RoomStay.
                /// </summary>
                [XmlElement("TimeSpan")] public TimeSpan TimeSpan { get; set; }
                [XmlElement("Total")] public Total Total { get; set; }
                [XmlArray("Profiles"), XmlArrayItem(typeof(ProfileInfo), ElementName = "ProfileInfo")] public List<ProfileInfo> List_ProfileInfo { get; set; }
            }

            [Serializable]
            [XmlRoot("Comment")]
            public class Comment
            {
                [XmlElement("Text")] public string sText { get; set; }
            }
            
            [Serializable]
            [XmlRoot("Guarantee")]
            public class Guarantee
            {
                /// <summary>
                /// Guarantee holds a GuaranteesAccepted wrapper, and each GuaranteeAccepted entry
                /// carries one PaymentCard.
                /// </summary>
                [XmlArray("GuaranteesAccepted"), XmlArrayItem(typeof(GuaranteeAccepted), ElementName = "GuaranteeAccepted")] public List<GuaranteeAccepted> List_GuaranteeAccepted { get; set; }
            }

            [Serializable]
            [XmlRoot("GuaranteeAccepted")]
            public class GuaranteeAccepted
            {
                [XmlElement("PaymentCard")] public PaymentCard PaymentCard { get; set; }
            }

            [Serializable]
            [XmlRoot("PaymentCard")]
            public class PaymentCard
            {
                /// <summary>
                /// CardNumber, SeriesCode and ExpireDate here are the attributes that
                /// MaskPaymentCards blanks in the logged answer text. The deserialized values
                /// themselves are not touched.
                /// </summary>
                [XmlAttribute("CardCode")] public string sCardCode { get; set; }
                [XmlAttribute("CardNumber")] public string sCardNumber { get; set; }
                [XmlAttribute("SeriesCode")] public string sSeriesCode { get; set; }
                [XmlAttribute("ExpireDate")] public string sExpireDate { get; set; }
                [XmlElement("CardHolderName")] public string sCardHolderName { get; set; }
            }


            [Serializable]
            [XmlRoot("HotelReservationID")]
            public class HotelReservationID
            {
                /// <summary>
                /// Same element name as the notification response's HotelReservationID, but this
                /// type also reads the date, source and source context attributes.
                /// </summary>
                [XmlAttribute("ResID_Value")] public string sResID_Value { get; set; }
                [XmlAttribute("ResID_Type")] public string sResID_Type { get; set; }
                [XmlAttribute("ResID_Date")] public string sResID_Date { get; set; }
                [XmlAttribute("ResID_Source")] public string sResID_Source { get; set; }
                [XmlAttribute("ResID_SourceContext")] public string sResID_SourceContext { get; set; }
            }

            [Serializable]
            [XmlRoot("SpecialRequest")]
            public class SpecialRequest
            {
                /// <summary>
                /// Special request text is read as a child element, just like Comment.
                /// </summary>
                [XmlElement("Text")] public string sText { get; set; }
            }
        }
        #endregion
        #endregion
    }
    #endregion
}
