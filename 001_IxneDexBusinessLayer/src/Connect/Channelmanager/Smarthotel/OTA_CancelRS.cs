/*
 * Defines the XmlSerializer model for the OTA_CancelRS reply that Send_Stornierung deserializes.
 * The root maps a Success element, repeated UniqueID elements, a POS/Source/RequestorID chain and
 * five attributes. Only Success and the ID and Type of each UniqueID are read by the sending code.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Smarthotel
{
    public class OTA_CancelRS
    {
        public OTA_CancelRS()
        {
        }

        // Antwort
        [Serializable]
        [XmlRoot("OTA_CancelRS")]
        public class AntwortStornierung
        {
            /// <summary>
            /// Because the list and POS are created up front, List_UniqueID and POS are non-null
            /// even when the reply has no UniqueID or POS elements.
            /// </summary>
            public AntwortStornierung()
            {
                List_UniqueID = new List<UniqueID>();
                POS = new POS();
            }

            /// <summary>
            /// Typed as object so any content is accepted; callers test only whether it is null,
            /// that is, whether the element was present.
            /// </summary>
            [XmlElement("Success")]
            public object Success { get; set; }

            /// <summary>
            /// XmlElement on a list maps repeated UniqueID elements that sit directly under the
            /// root, with no wrapper element.
            /// </summary>
            [XmlElement("UniqueID")]
            public List<UniqueID> List_UniqueID { get; set; }

            [XmlElement("POS")]
            public POS POS { get; set; }

            [XmlAttribute("EchoToken")]
            public string EchoToken { get; set; }

            [XmlAttribute("PrimaryLangID")]
            public string PrimaryLangID { get; set; }

            [XmlAttribute("Target")]
            public string Target { get; set; }

            [XmlAttribute("TimeStamp")]
            public string TimeStamp { get; set; }

            [XmlAttribute("Version")]
            public string Version { get; set; }
        }

        [Serializable]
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

        [Serializable]
        [XmlRoot("Source")]
        public class Source
        {
            public Source()
            {
                RequestorID = new RequestorID();
            }

            [XmlElement("RequestorID")]
            public RequestorID RequestorID { get; set; }
        }

        [Serializable]
        [XmlRoot("RequestorID")]
        public class RequestorID
        {
            [XmlAttribute("ID")]
            public string ID { get; set; }

            [XmlAttribute("MessagePassword")]
            public string MessagePassword { get; set; }
        }

        [Serializable]
        [XmlRoot("UniqueID")]
        public class UniqueID
        {
            [XmlAttribute("ID")]
            public string ID { get; set; }

            /// <summary>
            /// Read as text and compared with the literal "14" by the caller.
            /// </summary>
            [XmlAttribute("Type")]
            public string Type { get; set; }
        }
    }
}
