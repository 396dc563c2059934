/*
 * Defines the XmlSerializer model for an OTA_ReadRQ message that Get_Reservierungen builds for
 * each hotel. The root carries Target, TimeStamp and Version attributes, a POS/Source/RequestorID
 * chain holding the agent duty code and requestor ID, and a ReadRequests wrapper of
 * HotelReadRequest items. Each HotelReadRequest names a hotel code and a SelectionCriteria with a
 * SelectionType attribute. Constructors create the nested objects and the list, so callers can
 * fill them in without null checks.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Viato
{
    public class OTA_ReadRQ
    {
        public OTA_ReadRQ()
        {
        }

        [Serializable]
        [XmlRoot(ElementName = "OTA_ReadRQ")]
        public class BuchungenRQ
        {
            public BuchungenRQ()
            {
                POS = new POS();
                List_HotelReadRequest = new List<HotelReadRequest>();
            }

            [XmlAttribute("Target")]
            public string sTarget { get; set; }

            [XmlAttribute("TimeStamp")]
            public string sTimeStamp { get; set; }

            [XmlAttribute("Version")]
            public string sVersion { get; set; }

            [XmlElement("POS")]
            public POS POS { get; set; }

            /// <summary>
            /// Serialized as a ReadRequests wrapper containing one HotelReadRequest element per
            /// list entry.
            /// </summary>
            [XmlArray("ReadRequests")]
            [XmlArrayItem(typeof(HotelReadRequest), ElementName = "HotelReadRequest")]
            public List<HotelReadRequest> List_HotelReadRequest { get; set; }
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

            /// <summary>
            /// Written as an attribute on Source; a null value omits it.
            /// </summary>
            [XmlAttribute("AgentDutyCode")]
            public string sAgentDutyCode { get; set; }

            [XmlElement("RequestorID")]
            public RequestorID RequestorID { get; set; }
        }

        [Serializable]
        [XmlRoot("RequestorID")]
        public class RequestorID
        {
            [XmlAttribute("ID")]
            public string sID { get; set; }
        }

        [Serializable]
        [XmlRoot("HotelReadRequest")]
        public class HotelReadRequest
        {
            public HotelReadRequest()
            {
                SelectionCriteria = new SelectionCriteria();
            }

            [XmlAttribute("HotelCode")]
            public string sHotelCode { get; set; }

            [XmlElement("SelectionCriteria")]
            public SelectionCriteria SelectionCriteria { get; set; }
        }

        [Serializable]
        [XmlRoot("SelectionCriteria")]
        public class SelectionCriteria
        {
            /// <summary>
            /// Get_Reservierungen sets this to "Undelivered".
            /// </summary>
            [XmlAttribute("SelectionType")]
            public string sSelectionType { get; set; }
        }
    }
}
