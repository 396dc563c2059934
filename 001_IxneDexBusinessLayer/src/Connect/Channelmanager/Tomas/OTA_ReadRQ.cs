/*
 * Describes the OTA_ReadRQ request as nested classes that XmlSerializer turns into XML.
 * BuchungenRQ is the root. It holds the POS, Source and RequestorID chain that identifies the
 * sender, and a ReadRequests list of HotelReadRequest items, each with a Verification and
 * ReservationTimeSpan window. Every value is a string, so callers format dates and versions
 * themselves. The constructors create only the POS chain and the empty request list; the
 * hotel-request classes start with null members.
 */
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Tomas
{
    /// <summary>
    /// Only a container for the nested types; the type actually serialized is BuchungenRQ, whose
    /// root element carries the OTA_ReadRQ name and the OTA namespace.
    /// </summary>
    public class OTA_ReadRQ
    {
        public OTA_ReadRQ()
        {

        }


        [Serializable()]
        [XmlRoot(ElementName = "OTA_ReadRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class BuchungenRQ
        {
            /// <summary>
            /// Object initializers run after this constructor, so a caller that sets POS in an
            /// initializer replaces the instance created here. The list, by contrast, must exist
            /// here, because callers Add to it without creating one.
            /// </summary>
            public BuchungenRQ()
            {
                POS = new POS();
                List_HotelReadRequest = new List<HotelReadRequest>();
            }

            [XmlAttribute("Target")]
            public string sTarget { get; set; }

            [XmlAttribute("Version")]
            public string sVersion { get; set; }

            [XmlElement("POS")]
            public POS POS { get; set; }

            /// <summary>
            /// XmlArray with XmlArrayItem writes a ReadRequests wrapper holding one
            /// HotelReadRequest child per list entry.
            /// </summary>
            [XmlArray("ReadRequests")]
            [XmlArrayItem(typeof(HotelReadRequest), ElementName = "HotelReadRequest")]
            public List<HotelReadRequest> List_HotelReadRequest { get; set; }
        }


        [Serializable()]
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

        [Serializable()]
        [XmlRoot("Source")]
        public class Source
        {
            public Source()
            {
                RequestorID = new RequestorID();
            }
            
            /// <summary>
            /// Attributes left null, such as AgentSine when it is not assigned, are omitted from
            /// the XML rather than written empty.
            /// </summary>
            [XmlAttribute("AgentSine")]
            public string sAgentSine { get; set; }

            [XmlAttribute("AgentDutyCode")]
            public string sAgentDutyCode { get; set; }

            [XmlAttribute("TerminalID")]
            public string sTerminalID { get; set; }

            [XmlAttribute("ERSP_UserID")]
            public string sERSP_UserID { get; set; }

            [XmlElement("RequestorID")]
            public RequestorID RequestorID { get; set; }
        }

        [Serializable()]
        [XmlRoot("RequestorID")]
        public class RequestorID
        {
            [XmlAttribute("URL")]
            public string sURL { get; set; }

            [XmlAttribute("Type")]
            public string sType { get; set; }

            [XmlAttribute("ID")]
            public string sID { get; set; }

            [XmlAttribute("MessagePassword")]
            public string sMessagePassword { get; set; }
        }


        [Serializable()]
        [XmlRoot("HotelReadRequest")]
        public class HotelReadRequest
        {
            [XmlAttribute("HotelCode")]
            public string sHotelCode { get; set; }

            [XmlElement("Verification")]
            public Verification Verification { get; set; }
        }

        [Serializable()]
        [XmlRoot("Verification")]
        public class Verification
        {
            [XmlElement("ReservationTimeSpan")]
            public ReservationTimeSpan ReservationTimeSpan { get; set; }
        }

        [Serializable()]
        [XmlRoot("ReservationTimeSpan")]
        public class ReservationTimeSpan
        {
            [XmlAttribute("Start")]
            public string sStart { get; set; }

            [XmlAttribute("End")]
            public string sEnd { get; set; }
        }
    }
}
