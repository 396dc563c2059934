/*
 * Describes, as XmlSerializer mappings, the XML of a request that lists reservations by number and
 * the short reply sent back. The request classes use all-lowercase element and attribute names and
 * no namespace. XmlSerializer compares names case-sensitively, so they only match input whose
 * names are lowercase; OTA_NotifReportRQFunctions reads them with namespace handling turned off.
 * Most constructors create their child objects up front, so a missing element leaves an empty
 * object in place rather than null. The response class uses capitalized names in the OTA
 * namespace.
 */
using IxneDex.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.PMS
{
    #region OTA_NotifReportRQ
    public class OTA_NotifReportRQ
    {
        #region BuchungLoeschenRequest
        /// <summary>
        /// Root of the incoming request. The echotoken is copied back into the response, and the
        /// credentials sit under pos/source.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "ota_notifreportrq")]
        public class BuchungLoeschenRequest
        {
            public BuchungLoeschenRequest()
            {
                Informationen = new Informationen();
                Details = new Details();
            }
            [XmlAttribute("echotoken")]
            public String sToken { get; set; }
            [XmlAttribute("version")]
            public String sVersion { get; set; }
            [XmlAttribute("target")]
            public String sTarget { get; set; }
            [XmlElement("success")]
            public String sSuccess { get; set; }
            [XmlElement("pos")]
            public Informationen Informationen { get; set; }
            [XmlElement("notifdetails")]
            public Details Details { get; set; }
        }

        /// <summary>
        /// Unlike the other containers, the requestorid here is not created by the constructor and
        /// stays null when absent. The credentials are read from the requestorid inside source
        /// instead.
        /// </summary>
        [Serializable]
        [XmlRoot("pos")]
        public class Informationen
        {
            public Informationen()
            {
                Quelle = new Quelle();
            }
            [XmlElement("source")]
            public Quelle Quelle { get; set; }

            [XmlElement("requestorid")]
            public Id Id { get; set; }
        }

        /// <summary>
        /// agentsine and agentdutycode hold the system login that is matched against the configured
        /// systems. The nested requestorid holds the hotel id and the hotel password.
        /// </summary>
        [Serializable]
        [XmlRoot("source")]
        public class Quelle
        {
            public Quelle()
            {
                Id = new Id();
            }

            [XmlAttribute("agentsine")]
            public String sSystemId { get; set; }
            [XmlAttribute("agentdutycode")]
            public String sPasswort { get; set; }

            [XmlElement("requestorid")]
            public Id Id { get; set; }
        }

        [Serializable]
        [XmlRoot("requestorid")]
        public class Id
        {
            [XmlAttribute("id")]
            public String sHotelId { get; set; }

            [XmlAttribute("messagepassword")]
            public String sPasswort { get; set; }
        }

        [Serializable]
        [XmlRoot("notifdetails")]
        public class Details
        {
            public Details()
            {
                DetailsReport = new DetailsReport();
            }
            [XmlElement("hotelnotifreport")]
            public DetailsReport DetailsReport { get; set; }
        }

        [Serializable]
        [XmlRoot("hotelnotifreport")]
        public class DetailsReport
        {
            /// <summary>
            /// Because the list is pre-created, a request without a hotelreservations wrapper
            /// deserializes to an empty list, and the caller's loop simply runs zero times.
            /// </summary>
            public DetailsReport()
            {
                List_Reservierung = new List<Reservierung>();
            }

            // Hollt eine Liste von Reservierungen
            [XmlArray("hotelreservations")]
            [XmlArrayItem(typeof(Reservierung), ElementName = "hotelreservation")]
            public List<Reservierung> List_Reservierung { get; set; }
        }

        [Serializable]
        [XmlRoot("hotelreservation")]
        public class Reservierung
        {
            public Reservierung()
            {
                ReservierungId = new ReservierungId();
            }

            [XmlElement("uniqueid")]
            public ReservierungId ReservierungId { get; set; }
        }

        [Serializable]
        [XmlRoot("uniqueid")]
        public class ReservierungId
        {
            [XmlAttribute("id")]
            public String sReservierungsnummer { get; set; }
        }
        #endregion

        #region BuchungLoeschenResponse
        /// <summary>
        /// An empty sSuccess string serializes as an empty Success element, while null would leave
        /// the element out.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "OTA_NotifReportRS", Namespace = "http://www.opentravel.org/ota/2003/05")]
        public class BuchungLoeschenResponse
        {
            [XmlAttribute("TimeStamp")]
            public String sDatum { get; set; }
            [XmlAttribute("Target")]
            public String sTarget { get; set; }
            [XmlAttribute("Version")]
            public String sVersion { get; set; }
            [XmlAttribute("EchoToken")]
            public String sToken { get; set; }
            [XmlElement("Success")]
            public String sSuccess { get; set; }
        }
        #endregion
    }
    #endregion
}
