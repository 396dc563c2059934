/*
 * Describes, for XmlSerializer, an incoming ota_readrq message in which a system asks for a
 * hotel's reservations. OTA_ReadRQFunctions.Get_Reservierungen deserializes it. It reads the
 * credentials from pos/source/requestorid and the hotel from readrequests/hotelreadrequest. All
 * names are lowercase and are matched case-sensitively. The container constructors create their
 * children, so an omitted element yields an empty object instead of null.
 */
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.PMS.hotline
{
    public class OTA_ReadRQ
    {
        /// <summary>
        /// Root type. A different root name or namespace makes Deserialize throw.
        /// </summary>
        [Serializable, XmlRoot(ElementName = "ota_readrq", Namespace = "http://www.opentravel.org/ota/2003/05")]
        public class AnfrageBuchungenHotel
        {
            [XmlAttribute("timestamp")]
            public string sDatum { get; set; }
            [XmlAttribute("target")]
            public string sTarget { get; set; }
            [XmlAttribute("version")]
            public string sVersion { get; set; }
            [XmlElement("pos")]
            public Informationen Informationen { get; set; }
            [XmlElement("readrequests")]
            public Anfragen Anfragen { get; set; }

            public AnfrageBuchungenHotel()
            {
                Informationen = new Informationen();
                Anfragen = new Anfragen();

            }
        }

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

        /// <summary>
        /// id and messagepassword are compared, trimmed and case-insensitively, with the registered
        /// systems. id also becomes the caller's sSystem.
        /// </summary>
        [Serializable, XmlRoot("requestorid")]
        public class Id
        {
            [XmlAttribute("id")]
            public string sSystemId { get; set; }
            [XmlAttribute("messagepassword")]
            public string sPasswort { get; set; }
            [XmlAttribute("id_context")]
            public string sSystem { get; set; }
            /// <summary>
            /// Get_Reservierungen trims and upper-cases the companyname text into the
            /// SCHNITTSTELLE_ name that it uses to look up the interface version.
            /// </summary>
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
            [XmlText]
            public string sText { get; set; }
        }

        [Serializable, XmlRoot("bookingchannel")]
        public class Channelmanager
        {
            [XmlAttribute("type")]
            public string sTyp { get; set; }
        }

        [Serializable, XmlRoot("readrequests")]
        public class Anfragen
        {
            /// <summary>
            /// Only one hotelreadrequest is bound, so a request covers a single hotel.
            /// </summary>
            [XmlElement("hotelreadrequest")]
            public Anfrage Anfrage { get; set; }

            public Anfragen()
            {
                Anfrage = new Anfrage();

            }
        }

        [Serializable, XmlRoot("hotelreadrequest")]
        public class Anfrage
        {
            /// <summary>
            /// hotelcode becomes the caller's sHotelId and selects which hotel's reservations are
            /// exported.
            /// </summary>
            [XmlAttribute("hotelcode")]
            public string sHotelId { get; set; }
            /// <summary>
            /// hotelpassword is checked only when the interface version read for the hotel is V4.
            /// </summary>
            [XmlAttribute("hotelpassword")]
            public string sHotelPasswort { get; set; }
            [XmlAttribute("hotelname")]
            public string sHotelname { get; set; }
            [XmlElement("selectioncriteria")]
            public Filter Filter { get; set; }

            public Anfrage()
            {
                Filter = new Filter();

            }
        }

        [Serializable, XmlRoot("selectioncriteria")]
        public class Filter
        {
            [XmlAttribute("selectiontype")]
            public string sStatus { get; set; }
        }


    }
}
