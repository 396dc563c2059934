/*
 * Describes the OTA_ReadRQ message that asks a portal for reservations. The root carries Target
 * and Version attributes and a POS block whose Source names the agent duty code and a RequestorID.
 * XmlRoot binds the root to the OpenTravel namespace. The constructors chain Reservierungen to
 * POS, Source and RequestorID, so a new object always has the full path, though
 * OTA_ReadRQFunctions replaces it with its own object initializer.
 */
using System;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;

namespace IxneDex.BusinessLayer.Connect.Portal.Kurzurlaub
{
    public class OTA_ReadRQ
    {
        // OTA_ReadRQ - Reservierungen
        [Serializable]
        [XmlRoot("OTA_ReadRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class Reservierungen
        {
            public Reservierungen()
            {
                POS = new POS();
            }

            /// <summary>
            /// Target and Version are null until they are set, and null strings are left out as
            /// attributes.
            /// </summary>
            [XmlAttribute("Target")]
            public string Target
            {
                get;
                set;
            }

            [XmlAttribute("Version")]
            public string Version
            {
                get;
                set;
            }

            [XmlElement("POS")]
            public POS POS
            {
                get;
                set;
            }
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
            public Source Source
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlRoot("Source")]
        public class Source
        {
            public Source()
            {
                RequestorID = new RequestorID();
            }

            [XmlAttribute("AgentDutyCode")]
            public string AgentDutyCode
            {
                get;
                set;
            }

            [XmlElement("RequestorID")]
            public RequestorID RequestorID
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlRoot("RequestorID")]
        public class RequestorID
        {
            /// <summary>
            /// ID and Type are both strings, so a type code such as "4" is written exactly as it
            /// was assigned.
            /// </summary>
            [XmlAttribute("ID")]
            public string ID
            {
                get;
                set;
            }

            [XmlAttribute("Type")]
            public string Type
            {
                get;
                set;
            }
        }
    }
}
