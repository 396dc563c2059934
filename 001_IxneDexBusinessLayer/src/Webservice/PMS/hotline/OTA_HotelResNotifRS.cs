/*
 * Describes, for XmlSerializer, the XML of an OTA_HotelResNotifRS exchange. BuchungLoeschenRequest
 * reads an incoming message whose element and attribute names are all lowercase.
 * BuchungLoeschenResponse writes the reply with PascalCase names.
 * OTA_HotelResNotifRSFunctions.Delete_Reservierungen deserializes the request, uses its
 * requestorid credentials and its hotelreservations list, and then serializes a response object.
 * XmlSerializer matches names case-sensitively, so the request types accept only the lowercase
 * spelling. Where a constructor is present it creates the object-valued children, so a message
 * that omits an element still leaves an empty child instead of null.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.PMS.hotline
{
    public class OTA_HotelResNotifRS
    {
        #region Buchungen Übertragen
        /// <summary>
        /// Root of the request. Both the element name and the namespace must match exactly;
        /// otherwise Deserialize throws instead of returning an object.
        /// </summary>
        [Serializable, XmlRoot(ElementName = "ota_hotelresnotifrs", Namespace = "http://www.opentravel.org/ota/2003/05")]
        public class BuchungLoeschenRequest
        {
            /// <summary>
            /// The timestamp is kept as raw text and is not parsed here, so any format is accepted.
            /// </summary>
            [XmlAttribute("timestamp")]
            public string sDatum { get; set; }
            [XmlAttribute("target")]
            public string sTarget { get; set; }
            [XmlAttribute("version")]
            public string sVersion { get; set; }
            [XmlAttribute("primarylangid")]
            public string sSprache { get; set; }
            [XmlElement("pos")]
            public Informationen Informationen { get; set; }
            [XmlElement("hotelreservations")]
            public ReservierungListe ReservierungListe { get; set; }

            /// <summary>
            /// Creating pos and hotelreservations up front lets the reader walk the chain of child
            /// objects even when the message leaves those elements out.
            /// </summary>
            public BuchungLoeschenRequest()
            {
                Informationen = new Informationen();
                ReservierungListe = new ReservierungListe();
            }
        }


        /// <summary>
        /// When this type is used as a property, the XmlElement name on that property decides the
        /// tag. This XmlRoot applies only if the type is serialized on its own.
        /// </summary>
        [Serializable, XmlRoot("pos")]
        public class Informationen
        {
            [XmlElement("source")]
            public Quelle Quelle { get; set; }

            public Informationen()
            {
                Quelle = new Quelle();

            }
        }

        [Serializable, XmlRoot("source")]
        public class Quelle
        {
            [XmlElement("requestorid")]
            public Id Id { get; set; }
            [XmlElement("bookingchannel")]
            public Channelmanager Channelmanager { get; set; }

            public Quelle()
            {
                Id = new Id();
                Channelmanager = new Channelmanager();

            }
        }

        [Serializable, XmlRoot("requestorid")]
        public class Id
        {
            [XmlAttribute("id")]
            public string sSystemId { get; set; }
            /// <summary>
            /// Delete_Reservierungen matches messagepassword, together with id, against the
            /// registered systems.
            /// </summary>
            [XmlAttribute("messagepassword")]
            public string sPasswort { get; set; }
            [XmlAttribute("id_context")]
            public string sSystem { get; set; }
            [XmlElement("companyname")]
            public Firma Firma { get; set; }

            public Id()
            {
                Firma = new Firma();

            }
        }

        [Serializable, XmlRoot("companyname")]
        public class Firma
        {
            /// <summary>
            /// XmlText binds the element's inner text, so companyname carries its value as content
            /// rather than as an attribute.
            /// </summary>
            [XmlText]
            public string sText { get; set; }
        }

        [Serializable, XmlRoot("bookingchannel")]
        public class Channelmanager
        {
            [XmlAttribute("type")]
            public string sTyp { get; set; }
        }

        [Serializable, XmlRoot("hotelreservations")]
        public class ReservierungListe
        {
            /// <summary>
            /// Delete_Reservierungen hands hotelcode back to its caller through its ref parameter
            /// sHotelId.
            /// </summary>
            [XmlAttribute("hotelcode")]
            public string sHotelId { get; set; }
            /// <summary>
            /// XmlElement on a list maps each repeated hotelreservation child directly, with no
            /// wrapping element. This class has no constructor, so a ReservierungListe created in
            /// code starts with a null list.
            /// </summary>
            [XmlElement("hotelreservation")]
            public List<Reservierung> List_Reservierung { get; set; }
        }

        [Serializable, XmlRoot("hotelreservation")]
        public class Reservierung
        {
            [XmlElement("resglobalinfo")]
            public ReservierungInfo ReservierungInfo { get; set; }

            public Reservierung()
            {
                ReservierungInfo = new ReservierungInfo();


            }
        }

        [Serializable, XmlRoot("resglobalinfo")]
        public class ReservierungInfo
        {
            [XmlElement("hotelreservationids")]
            public ReservierungIds ReservierungIds { get; set; }

            public ReservierungInfo()
            {
                ReservierungIds = new ReservierungIds();


            }
        }

        [Serializable, XmlRoot("hotelreservationids")]
        public class ReservierungIds
        {
            /// <summary>
            /// Holds only one hotelreservationid, so each reservation entry yields at most one
            /// number to mark.
            /// </summary>
            [XmlElement("hotelreservationid")]
            public ReservierungId ReservierungId { get; set; }

            public ReservierungIds()
            {
                ReservierungId = new ReservierungId();


            }
        }

        [Serializable, XmlRoot("hotelreservationid")]
        public class ReservierungId
        {
            /// <summary>
            /// resid_value is the number passed to Set_StatusReservierungAbgeholt. An entry without
            /// it is skipped.
            /// </summary>
            [XmlAttribute("resid_value")]
            public string sReservierungsnummer { get; set; }
            [XmlAttribute("resid_type")]
            public string sReservierungTyp { get; set; }
        }
        #endregion

        #region Antwort 
        /// <summary>
        /// The reply root is the PascalCase OTA_HotelResNotifRS, unlike the lowercase request root,
        /// in the same namespace URI.
        /// </summary>
        [Serializable, XmlRoot(ElementName = "OTA_HotelResNotifRS", Namespace = "http://www.opentravel.org/ota/2003/05")]
        public class BuchungLoeschenResponse
        {
            [XmlAttribute("TimeStamp")]
            public string sDatum { get; set; }
            [XmlAttribute("Target")]
            public string sTarget { get; set; }
            [XmlAttribute("Version")]
            public string sVersion { get; set; }
            [XmlAttribute("PrimaryLangID")]
            public string sSprache { get; set; }
            /// <summary>
            /// Delete_Reservierungen sets this to an empty string, so the element is written as an
            /// empty Success element rather than omitted.
            /// </summary>
            [XmlElement("Success")]
            public string sSuccess { get; set; }
        }
        #endregion

    }
}
