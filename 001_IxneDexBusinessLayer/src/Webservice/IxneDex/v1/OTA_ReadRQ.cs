/*
 * XmlSerializer shape of an OTA_ReadRQ request. Root attributes carry timestamp, target and
 * version. A POS/Source/RequestorID chain carries the requestor's ID and password, and
 * ReadRequests/HotelReadRequest carries the hotel code. Get_Reservierungen in OTA_ReadRQFunctions
 * reads these values to authenticate the requestor and pick the hotel. Each constructor creates
 * its child object, so the nested chain is non-null on a fresh instance and stays so after
 * deserialization where elements are missing.
 */
using System;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin.Konfiguration;

namespace IxneDex.BusinessLayer.Webservice.IxneDex.v1
{
    public class OTA_ReadRQ
    {
        public OTA_ReadRQ()
        {

        }

        #region XML-Klassen

        [Serializable]
        [XmlRoot(ElementName = "OTA_ReadRQ")]
        public class ReservierungenRQ
        {
            public ReservierungenRQ()
            {
                this.Informationen = new OTA_ReadRQ.Informationen();
                this.Anfragen = new OTA_ReadRQ.Anfragen();
            }

            /// <summary>
            /// TimeStamp is kept as raw text and not parsed here.
            /// </summary>
            [XmlAttribute("TimeStamp")]
            public string sDatum { get; set; }

            [XmlAttribute("Target")]
            public string sTarget { get; set; }

            [XmlAttribute("Version")]
            public string sVersion { get; set; }

            [XmlElement("POS")]
            public Informationen Informationen { get; set; }

            [XmlElement("ReadRequests")]
            public Anfragen Anfragen { get; set; }

        }

        [Serializable]
        [XmlRoot(ElementName = "POS")]
        public class Informationen
        {
            public Informationen()
            {
                this.Quelle = new OTA_ReadRQ.Quelle();
            }

            [XmlElement("Source")]
            public OTA_ReadRQ.Quelle Quelle { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "Source")]
        public class Quelle
        {
            public Quelle()
            {
                this.Id = new OTA_ReadRQ.Id();
            }

            [XmlElement("RequestorID")]
            public OTA_ReadRQ.Id Id { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "RequestorID")]
        public class Id
        {
            [XmlAttribute("ID")]
            public string sSystemId { get; set; }

            /// <summary>
            /// The password can arrive in either of two attributes, MessagePassword or
            /// MessagePasswort. Both are read, and MessagePassword wins when both are present.
            /// </summary>
            [XmlAttribute("MessagePassword")]
            public string sPassword { get; set; }

            [XmlAttribute("MessagePasswort")]
            public string sPasswort { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "ReadRequests")]
        public class Anfragen
        {
            public Anfragen()
            {
                this.Anfrage = new OTA_ReadRQ.Anfrage();
            }

            [XmlElement("HotelReadRequest")]
            public OTA_ReadRQ.Anfrage Anfrage { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "HotelReadRequest")]
        public class Anfrage
        {
            [XmlAttribute("HotelCode")]
            public string sHotelId { get; set; }
        }

        #endregion XML-Klassen

    }
}
