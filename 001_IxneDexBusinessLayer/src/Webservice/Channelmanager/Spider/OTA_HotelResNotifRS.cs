/*
 * Models the OTA_HotelResNotifRS reply as XmlSerializer classes, with ReservierungenSuccess as the
 * root. The root holds echo attributes, a Success marker, a HotelReservations list and Warnings
 * and Errors lists. Constructors pre-create the chain from the root's reservation list, through
 * each Reservierung's AllgemeineInformationen, down to its ID list, so builders can append without
 * null checks. The Warning and Error lists start null. Which elements appear in the output follows
 * from null versus set values, and OTA_HotelResNotifRSFunctions uses this to choose between a
 * success reply and an error reply.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Spider
{
    public class OTA_HotelResNotifRS
    {
        public OTA_HotelResNotifRS () {
        }

        /// <summary>
        /// No namespace is given, so the serialized document element is unqualified.
        /// </summary>
        [XmlRoot("OTA_HotelResNotifRS")]
        [System.Serializable()]
        public class ReservierungenSuccess
        {
            public ReservierungenSuccess()
            {
                // Pre-created, so the HotelReservations wrapper is written as an empty element
                // even when no reservation is added.
                List_Reservierung = new List<Reservierung>();
            }

            [XmlAttribute("TimeStamp")]
            public string sTimeStamp { get; set; }

            [XmlAttribute("Target")]
            public string sTarget { get; set; }

            [XmlAttribute("EchoToken")]
            public string sEchoToken { get; set; }

            [XmlAttribute("Version")]
            public string sVersion { get; set; }

            /// <summary>
            /// Written as element text: null leaves out Success entirely, while an empty string
            /// writes an empty Success element.
            /// </summary>
            [XmlElement("Success")]
            public string sSuccess { get; set; }

            [XmlArray("HotelReservations")]
            [XmlArrayItem(typeof (Reservierung), ElementName = "HotelReservation")]
            public List<Reservierung> List_Reservierung { get; set; }

            /// <summary>
            /// Left null by the constructor, so the Warnings wrapper is written only if a caller
            /// assigns a list.
            /// </summary>
            [XmlArray("Warnings")]
            [XmlArrayItem(typeof (Warning), ElementName = "Warning")]
            public List<Warning> List_Warning { get; set; }

            [XmlArray("Errors")]
            [XmlArrayItem(typeof (Error), ElementName = "Error")]
            public List<Error> List_Error { get; set; }
        }

        [XmlRoot("HotelReservation")]
        [System.Serializable()]
        public class Reservierung
        {
            public Reservierung()
            {
                // Created eagerly so that Add_Reservierung can reach the ID list directly.
                AllgemeineInformationen = new AllgemeineInformationen();
            }

            [XmlElement("ResGlobalInfo")]
            public AllgemeineInformationen AllgemeineInformationen { get; set; }
        }

        [XmlRoot("ResGlobalInfo")]
        [System.Serializable()]
        public class AllgemeineInformationen
        {   
            public AllgemeineInformationen()
            {
                List_HotelReservationID = new List<HotelReservationID>();
            }

            [XmlArray("HotelReservationIDs")]
            [XmlArrayItem(typeof (HotelReservationID), ElementName = "HotelReservationID")]
            public List<HotelReservationID> List_HotelReservationID { get; set; }
        }

        [XmlRoot("HotelReservationID")]
        [System.Serializable()]
        public class HotelReservationID
        {
            [XmlAttribute("ResID_Value")]
            public string sResID_Value { get; set; }

            [XmlAttribute("ResID_Source")]
            public string sResID_Source { get; set; }

            [XmlAttribute("ResID_SourceContext")]
            public string sResID_SourceContext { get; set; }

            [XmlAttribute("ResID_Type")]
            public string sResID_Type { get; set; }
        }

        [XmlRoot("Warning")]
        [System.Serializable()]
        public class Warning
        {
            [XmlAttribute("Code")]
            public string sCode { get; set; }

            [XmlAttribute("Type")]
            public string sType { get; set; }

            [XmlAttribute("Status")]
            public string sStatus { get; set; }

            [XmlAttribute("ShortText")]
            public string sShortText { get; set; }
        }

        [XmlRoot("Error")]
        [System.Serializable()]
        public class Error
        {
            [XmlAttribute("Code")]
            public string sCode { get; set; }

            [XmlAttribute("Type")]
            public string sType { get; set; }

            [XmlAttribute("Status")]
            public string sStatus { get; set; }

            [XmlAttribute("ShortText")]
            public string sShortText { get; set; }
        }

    }
}
