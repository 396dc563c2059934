/*
 * Maps, for XmlSerializer, the request in which a system asks for a hotel's reservations:
 * credentials under pos/source and one read request with selection criteria. As in
 * OTA_NotifReportRQ, every name is lowercase and namespace-free. The constructors pre-create each
 * child, so absent elements deserialize as empty objects instead of null.
 */
using IxneDex.BusinessLayer;
using System;
using System.Xml;
using System.Xml.Serialization;


namespace IxneDex.BusinessLayer.Webservice.PMS
{
    #region OTA_ReadRQ
    public class OTA_ReadRQ
    {
        #region AnfrageBuchungenHotel
        /// <summary>
        /// The root element is ota_readrq. The echotoken, target and version attributes are stored
        /// as plain strings.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "ota_readrq")]
        public class AnfrageBuchungenHotel
        {
            public AnfrageBuchungenHotel()
            {
                Informationen = new Informationen();
                Anfragen = new Anfragen();
            }

            /// <summary>
            /// The timestamp is kept as the raw attribute string; nothing here parses it into a
            /// date.
            /// </summary>
            [XmlAttribute("timestamp")]
            public String sDatum { get; set; }
            [XmlAttribute("target")]
            public String sTarget { get; set; }
            [XmlAttribute("echotoken")]
            public String sToken { get; set; }
            [XmlAttribute("version")]
            public String sVersion { get; set; }
            [XmlElement("pos")]
            public Informationen Informationen { get; set; }

            [XmlElement("readrequests")]
            public Anfragen Anfragen { get; set; }
        }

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
        }

        /// <summary>
        /// agentsine and agentdutycode carry the system login. The nested requestorid carries the
        /// hotel id and its message password.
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
        [XmlRoot("readrequests")]
        public class Anfragen
        {
            public Anfragen()
            {
                Anfrage = new Anfrage();
            }
            /// <summary>
            /// This is mapped with XmlElement on a single object rather than a list, so the class
            /// holds one hotelreadrequest.
            /// </summary>
            [XmlElement("hotelreadrequest")]
            public Anfrage Anfrage { get; set; }
        }

        [Serializable]
        [XmlRoot("hotelreadrequest")]
        public class Anfrage
        {
            public Anfrage()
            {
                Filter = new Filter();
            }
            [XmlElement("selectioncriteria")]
            public Filter Filter { get; set; }
        }

        /// <summary>
        /// selectiontype and selectiontypeid are kept as plain strings, and this class does not
        /// check their values.
        /// </summary>
        [Serializable]
        [XmlRoot("selectioncriteria")]
        public class Filter
        {
            [XmlAttribute("selectiontype")]
            public String sStatus { get; set; }
            [XmlAttribute("selectiontypeid")]
            public String sStatusId { get; set; }
        }
        #endregion
    }
    #endregion
}
