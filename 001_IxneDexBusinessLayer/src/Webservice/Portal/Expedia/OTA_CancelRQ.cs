/*
 * Describes the shape of the SOAP cancellation request so that XmlSerializer can turn incoming XML
 * into objects. SoapEnvelope is the root. Its Header leads through Interface and PayloadInfo to
 * the credentials and the supplier hotel code, all in a separate header namespace. Its Body wraps
 * the OTA_CancelRQ element, mapped here to Stornierungen, whose UniqueID list, POS source and
 * Verification block hold the cancellation details. Elements and attributes are matched by name
 * and namespace, so a child whose name or namespace does not match is skipped and leaves its
 * property null or default. The classes only hold data, which OTA_CancelRQFunctions reads after
 * deserialisation.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;

namespace IxneDex.BusinessLayer.Webservice.Portal.Expedia
{
    /// <summary>
    /// Serves only as an outer container for the nested mapping types, which are reached as
    /// OTA_CancelRQ.SoapEnvelope and so on; an instance of it carries no state.
    /// </summary>
    public class OTA_CancelRQ
    {
        public OTA_CancelRQ()
        { 
        }

        #region Soap-Header-Informationen
            
        /// <summary>
        /// Root type given to XmlSerializer; the root name and the SOAP envelope namespace must
        /// match the incoming document exactly, otherwise Deserialize throws
        /// InvalidOperationException before any field is read.
        /// </summary>
        [Serializable()]
        [XmlRoot(ElementName = "Envelope", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", IsNullable = false)]
        [XmlType(Namespace = "http://schemas.xmlsoap.org/soap/envelope/", AnonymousType = true)]
        public class SoapEnvelope
        {
            /// <summary>
            /// Header and Body take the envelope namespace from the XmlType, so a Header in another
            /// namespace is skipped and this stays null, which the caller treats as missing
            /// credentials.
            /// </summary>
            [XmlElement(ElementName = "Header")]
            public SoapHeader SoapHeader { get; set; }
            /// <summary>
            /// Stays null when the body is absent; the caller then falls through to an empty-string
            /// return instead of a reply.
            /// </summary>
            [XmlElement(ElementName = "Body")]
            public SoapBody SoapBody { get; set; }
        }

        /// <summary>
        /// Has no XmlRoot because it is only reached as the envelope's Header child, where the
        /// XmlType namespace decides the match.
        /// </summary>
        [XmlType(Namespace = "http://schemas.xmlsoap.org/soap/envelope/", AnonymousType = true)]
        public class SoapHeader
        {
            /// <summary>
            /// From here on the elements switch from the SOAP namespace to the header namespace
            /// that all header types below share.
            /// </summary>
            [XmlElement(ElementName = "Interface", Namespace = "http://www.newtrade.com/expedia/R14/header")]
            public Interface Interface { get; set; }
        }

        #endregion

        /// <summary>
        /// XmlRoot only applies if Interface is serialised on its own; nested under SoapHeader, the
        /// property's XmlElement name and namespace decide the match.
        /// </summary>
        [Serializable()]
        [XmlRoot(ElementName = "Interface", Namespace = "http://www.newtrade.com/expedia/R14/header", IsNullable = false)]
        [XmlType(Namespace = "http://www.newtrade.com/expedia/R14/header", AnonymousType = true)]
        public class Interface
        {
            [XmlAttribute("Name")]
            public string sName { get; set; }
            [XmlAttribute("Version")]
            public string sVersion { get; set; }   
            /// <summary>
            /// Carries both the credentials, via CommDescriptor, and the hotel code, via
            /// PayloadDescriptor; when it is missing, user and password stay empty and the caller
            /// answers with error 1001.
            /// </summary>
            [XmlElement(ElementName = "PayloadInfo")]
            public PayloadInfo PayloadInfo { get; set; }
        }

        /// <summary>
        /// All attributes are plain strings, so values such as the expiration date-time are kept as
        /// raw text and are neither parsed nor checked during deserialisation.
        /// </summary>
        [Serializable()]
        [XmlRoot(ElementName = "PayloadInfo")]
        [XmlType(Namespace = "http://www.newtrade.com/expedia/R14/header", AnonymousType = true)]
        public class PayloadInfo
        {
            [XmlAttribute("ExpirationDateTime")]
            public string sExpirationDateTime { get; set; }
            [XmlAttribute("Location")]
            public string sLocation { get; set; }
            [XmlAttribute("RequestId")]
            public string sRequestId { get; set; }
            [XmlAttribute("RequestorId")]
            public string sRequestorId { get; set; }
            [XmlAttribute("ResponderId")]
            public string sResponderId { get; set; }
            [XmlElement(ElementName = "CommDescriptor")]
            public CommDescriptor CommDescriptor { get; set; }
            [XmlElement(ElementName = "PayloadDescriptor")]
            public PayloadDescriptor PayloadDescriptor { get; set; }
        }

        /// <summary>
        /// Save_Stornierung reads only the Authentication child from this element.
        /// </summary>
        [Serializable()]
        [XmlRoot(ElementName = "CommDescriptor")]
        [XmlType(Namespace = "http://www.newtrade.com/expedia/R14/header", AnonymousType = true)]
        public class CommDescriptor
        {
            [XmlAttribute("SourceId")]
            public string sSourceId { get; set; }
            [XmlAttribute("DestinationId")]
            public string sDestinationId { get; set; }
            /// <summary>
            /// Kept as a string, so a value such as true is not converted to bool and any text is
            /// accepted.
            /// </summary>
            [XmlAttribute("RetryIndicator")]
            public string sRetryIndicator { get; set; }
            [XmlElement(ElementName = "Authentication")]
            public Authentication Authentication { get; set; }
        }

        /// <summary>
        /// A missing attribute leaves its property null; the caller turns null or whitespace in
        /// either value into authentication error 1001.
        /// </summary>
        [Serializable()]
        [XmlRoot(ElementName = "Authentication")]
        [XmlType(Namespace = "http://www.newtrade.com/expedia/R14/header", AnonymousType = true)]
        public class Authentication
        {
            [XmlAttribute("Username")]
            public string sUsername { get; set; }
            [XmlAttribute("Password")]
            public string sPassword { get; set; }
        }

        /// <summary>
        /// Reaches Save_Stornierung only as the carrier of PayloadReference and its supplier hotel
        /// code.
        /// </summary>
        [Serializable()]
        [XmlRoot(ElementName = "PayloadDescriptor")]
        [XmlType(Namespace = "http://www.newtrade.com/expedia/R14/header", AnonymousType = true)]
        public class PayloadDescriptor
        {
            [XmlAttribute("Name")]
            public string sName { get; set; }
            [XmlAttribute("Version")]
            public string sVersion { get; set; }
            [XmlElement(ElementName = "PayloadReference")]
            public PayloadReference PayloadReference { get; set; }
        }

        [Serializable()]
        [XmlRoot(ElementName = "PayloadReference")]
        [XmlType(Namespace = "http://www.newtrade.com/expedia/R14/header", AnonymousType = true)]
        public class PayloadReference
        {
            /// <summary>
            /// Mapped to the internal hotel id via Get_HotelIdIxneDex. If absent, the hotel id
            /// passed in by the caller stays unchanged.
            /// </summary>
            [XmlAttribute("SupplierHotelCode")]
            public string sSupplierHotelCode { get; set; }
            /// <summary>
            /// Mapped but not part of the hotel lookup, which uses only SupplierHotelCode.
            /// </summary>
            [XmlAttribute("DistributorHotelId")]
            public string sDistributorHotelId { get; set; }
        }

        #region Soap-Body-Informationen

        /// <summary>
        /// The body's one mapped child is the OTA_CancelRQ element in the OTA namespace; other body
        /// content is ignored by the serializer.
        /// </summary>
        [Serializable()]
        [XmlRoot(ElementName = "Body", Namespace = "http://schemas.xmlsoap.org/soap/envelope/", IsNullable = false)]
        [XmlType(Namespace = "http://schemas.xmlsoap.org/soap/envelope/", AnonymousType = true)]
        public class SoapBody
        {
            /// <summary>
            /// #00482: Vorgang
            /// </summary>
            [XmlElement(ElementName = "OTA_CancelRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
            public Stornierungen Stornierungen { get; set; }
        }

        #endregion

        #region Stornierungen

        /// <summary>
        /// Core cancellation data; XmlRoot matters only when the type is serialised alone, while
        /// inside the envelope the SoapBody property's XmlElement controls the name.
        /// </summary>
        [Serializable()]
        [XmlRoot(ElementName = "OTA_CancelRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        [XmlType(Namespace = "http://www.opentravel.org/OTA/2003/05", AnonymousType = true)]
        public class Stornierungen
        {
            [XmlAttribute("EchoToken")]
            public string sEchoToken { get; set; }
            /// <summary>
            /// XmlSerializer parses this as xs:dateTime, so a value in another format makes
            /// Deserialize throw and the whole request fail; when absent it stays
            /// DateTime.MinValue.
            /// </summary>
            [XmlAttribute("TimeStamp")]
            public DateTime DateTime_TimeStamp { get; set; }
            [XmlAttribute("Target")]
            public string sTarget { get; set; }
            [XmlAttribute("Version")]
            public string sVersion { get; set; }
            [XmlAttribute("PrimaryLangID")]
            public string sPrimaryLangID { get; set; }
            /// <summary>
            /// Free text; nothing here limits it to particular status values.
            /// </summary>
            [XmlAttribute("ResStatus")]
            public string sResStatus { get; set; }
            [XmlElement(ElementName = "POS")]
            public POS POS { get; set; }
            /// <summary>
            /// XmlElement on a List maps each repeated UniqueID child directly, with no wrapper
            /// element, and the list stays null when none occur. The caller takes the entries of
            /// Type 10 and Type 14, and with repeats the last one of each type wins.
            /// </summary>
            [XmlElement(ElementName = "UniqueID")]
            public List<UniqueID> List_UniqueID { get; set; }
            [XmlElement(ElementName = "Verification")]
            public Verification Verification { get; set; }
        }

        #region Source

        /// <summary>
        /// Save_Stornierung does not read POS; it remains available only through the envelope
        /// passed to the reply builders.
        /// </summary>
        [Serializable()]
        [XmlRoot(ElementName = "POS")]
        [XmlType(Namespace = "http://www.opentravel.org/OTA/2003/05", AnonymousType = true)]
        public class POS
        {
            /// <summary>
            /// #00495: Reiseanbieter
            /// ID: Source
            /// </summary>
            [XmlElement(ElementName = "Source")]
            public Source Source { get; set; }
        }

        [Serializable()]
        [XmlRoot(ElementName = "Source")]
        [XmlType(Namespace = "http://www.opentravel.org/OTA/2003/05", AnonymousType = true)]
        public class Source
        {
            /// <summary>
            /// #00445: Benutzer
            /// ID: BookingAgentId
            /// </summary>
            [XmlElement(ElementName = "RequestorID")]
            public RequestorID RequestorID { get; set; }
            /// <summary>
            /// #00846: Buchung-Technologie
            /// ID: NewTradeSystem
            /// </summary>
            [XmlElement(ElementName = "BookingChannel")]
            public BookingChannel BookingChannel { get; set; }
        }

        /// <summary>
        /// Type is an int attribute, so non-numeric text makes deserialisation throw, and a missing
        /// attribute leaves 0.
        /// </summary>
        [Serializable()]
        [XmlRoot(ElementName = "RequestorID")]
        [XmlType(Namespace = "http://www.opentravel.org/OTA/2003/05", AnonymousType = true)]
        public class RequestorID
        {
            /// <summary>
            /// #00733: Identifikation-Type
            /// ID: 251
            /// </summary> 
            [XmlAttribute("Type")]
            public int iType { get; set; }
            /// <summary>
            /// #00460: Benutzer-Identifikation
            /// BookingAgentId / SupplierBookingAgentId
            /// </summary>
            [XmlAttribute("ID")]
            public string sID { get; set;}
        }

        /// <summary>
        /// Primary is a bool attribute that XmlSerializer accepts as true, false, 1 or 0; other
        /// text makes deserialisation throw.
        /// </summary>
        [Serializable()]
        [XmlRoot(ElementName = "BookingChannel")]
        [XmlType(Namespace = "http://www.opentravel.org/OTA/2003/05", AnonymousType = true)]
        public class BookingChannel
        {
            /// <summary>
            /// #00247: CRS/Broker-Typ
            /// ID: N.v.
            /// </summary> 
            [XmlAttribute("Type")]
            public int iType { get; set; }
            /// <summary>
            /// #00244: Buchungs-Sender
            /// ID: N.v.
            /// </summary> 
            [XmlAttribute("Primary")]
            public bool bPrimary { get; set; }
            /// <summary>
            /// #00315: Name der Buchungssystem-Firma
            /// ID: N.v.
            /// </summary> 
            [XmlElement(ElementName = "CompanyName")]
            public string sCompanyName { get; set; }
        }

        #endregion

        #region UniqueID

        /// <summary>
        /// Type gives ID its meaning in the caller: Type 10 fills sBuchungsnummer_IBE and Type 14
        /// fills sBuchungsnummer_PMS, which is the key used to find the reservations to delete.
        /// </summary>
        [Serializable()]
        [XmlRoot(ElementName = "UniqueID")]
        [XmlType(Namespace = "http://www.opentravel.org/OTA/2003/05", AnonymousType = true)]
        public class UniqueID
        {
            /// <summary>
            /// #00217: Buchungsnummer
            /// ID: 10
            /// </summary> 
            [XmlAttribute("Type")]
            public int iType { get; set; }
            /// <summary> 
            /// #00218: Buchungsnummer-Code
            /// NID / KID
            /// </summary>
            [XmlAttribute("ID")]
            public string sID { get; set; }
            /// <summary>
            /// #00315: Name der Buchungssystem-Firma
            /// ID: N.v.
            /// </summary> 
            [XmlElement(ElementName = "CompanyName")]
            public string sCompanyName { get; set; }
        }

        #endregion

        #region Verification

        /// <summary>
        /// Save_Stornierung does not use these guest and stay details for matching; reservations
        /// are found by the UniqueID numbers alone.
        /// </summary>
        [Serializable()]
        [XmlRoot(ElementName = "Verification")]
        [XmlType(Namespace = "http://www.opentravel.org/OTA/2003/05", AnonymousType = true)]
        public class Verification
        {
            /// <summary>
            /// #00338: Gastname
            /// </summary> 
            [XmlElement(ElementName = "PersonName")]
            public PersonName PersonName { get; set; }
            /// <summary>
            /// #00482: Vorgang
            /// ID: Location
            /// </summary> 
            [XmlElement(ElementName = "Vendor")]
            public List<Vendor> List_Vendor { get; set; }
            /// <summary>
            /// #00521: Aufenthaltsdauer
            /// </summary> 
            [XmlElement(ElementName = "TimeSpan")]
            public TimeSpan TimeSpan { get; set; }
            /// <summary>
            /// #00508: Erwachsene
            /// ID: 33
            /// </summary> 
            [XmlElement(ElementName = "AssociatedQuantity")]
            public List<AssociatedQuantity> List_AssociatedQuantity { get; set; }
        }

        #region Besteller

        [Serializable()]
        [XmlRoot(ElementName = "PersonName")]
        [XmlType(Namespace = "http://www.opentravel.org/OTA/2003/05", AnonymousType = true)]
        public class PersonName
        {
            /// <summary>
            /// #00374: Vorname
            /// </summary> 
            [XmlElement(ElementName = "GivenName")]
            public string sGivenName { get; set; }
            /// <summary>
            /// #00376: Vornamen
            /// </summary> 
            [XmlElement(ElementName = "MiddleName")]
            public string sMiddleName { get; set; }
            /// <summary>
            /// #00564: Nachname
            /// </summary> 
            [XmlElement(ElementName = "Surname")]
            public string sSurname { get; set; }
        }

        #endregion

        #region Vorgang

        /// <summary>
        /// Code and CodeContext come from attributes, while XmlText puts the element's inner text
        /// into sText, so one Vendor element fills all three.
        /// </summary>
        [Serializable()]
        [XmlRoot(ElementName = "Vendor")]
        [XmlType(Namespace = "http://www.opentravel.org/OTA/2003/05", AnonymousType = true)]
        public class Vendor
        {
            [XmlAttribute("Code")]
            public string sCode { get; set; }
            [XmlAttribute("CodeContext")]
            public string sCodeContext { get; set; }
            /// <summary>
            /// An element with no text content leaves this null.
            /// </summary>
            [XmlText()]
            public string sText { get; set; }
        }

        #endregion

        #region Reiseantritt - Reiseende / "checkin - checkout"

        /// <summary>
        /// Hides System.TimeSpan inside OTA_CancelRQ, so TimeSpan here always means this Start and
        /// End pair. The XmlRoot name differs from the TimeSpan element name used in Verification,
        /// but nested mapping follows the property's XmlElement, so the TimeSpan elements are the
        /// ones read.
        /// </summary>
        [Serializable()]
        [XmlRoot(ElementName = "ReservationTimeSpan")]
        [XmlType(Namespace = "http://www.opentravel.org/OTA/2003/05", AnonymousType = true)]
        public class TimeSpan
        {
            /// <summary>
            /// #00444: Das Reiseen-Datum
            /// </summary> 
            [XmlAttribute("Start")]
            public DateTime DateTime_Start { get; set; }
            /// <summary>
            /// #00444: Das Reiseen-Datum
            /// </summary> 
            [XmlAttribute("End")]
            public DateTime DateTime_End { get; set; }
        }

        #endregion

        /// <summary>
        /// #00276: Erwachsene
        /// </summary> 
        [Serializable()]
        [XmlRoot(ElementName = "AssociatedQuantity")]
        [XmlType(Namespace = "http://www.opentravel.org/OTA/2003/05", AnonymousType = true)]
        public class AssociatedQuantity
        {
            /// <summary>
            /// #00211: Besitzer des Buchungsnummer-Typs ist zu verstehen
            /// </summary> 
            [XmlAttribute("Code")]
            public string sCode { get; set; }
            /// <summary>
            /// #00218: Buchungsnummer-Code
            /// NID / KID
            /// </summary>
            [XmlAttribute("CodeContext")]
            public string sCodeContext { get; set; }
            /// <summary>
            /// Kept as a string, so no numeric check happens: a count of two is read as the text 2,
            /// and an empty or non-numeric value passes deserialisation unchanged.
            /// </summary>
            [XmlAttribute("Quantity")]
            public string sQuantity { get; set; }
        }
        #endregion
        #endregion
    }
}
