/*
 * Defines the XmlSerializer model for an OTA_NotifReportRQ message, which Send_ReservierungSuccess
 * serializes and posts. The root carries TimeStamp and Version attributes and a Success element,
 * followed by the nesting NotifDetails, HotelNotifReport, HotelReservations, HotelReservation and
 * UniqueID. Each constructor creates its child collection or object, so callers can add items
 * straight away.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace IxneDex.BusinessLayer.Connect.Channelmanager.Viato
{
    public class OTA_NotifReportRQ
    {
        public OTA_NotifReportRQ()
        {
        }

        [Serializable]
        [XmlRootAttribute("OTA_NotifReportRQ")]
        public class ReservierungenSuccess
        {
            public ReservierungenSuccess()
            {
                // An empty string still produces an empty Success element, while null would leave
                // the element out entirely.
                sSuccess = "";
                List_HotelNotifReport = new List<HotelNotifReport>();
            }

            /// <summary>
            /// Left null, the TimeStamp attribute is not written.
            /// </summary>
            [XmlAttribute("TimeStamp")]
            public string sDatum { get; set; }

            [XmlAttribute("Version")]
            public string sVersion { get; set; }

            [XmlElement("Success")]
            public string sSuccess { get; set; }

            /// <summary>
            /// XmlArray adds a NotifDetails wrapper element around the HotelNotifReport items,
            /// unlike a plain XmlElement list.
            /// </summary>
            [XmlArray("NotifDetails")]
            [XmlArrayItem(typeof(HotelNotifReport), ElementName = "HotelNotifReport")]
            public List<HotelNotifReport> List_HotelNotifReport { get; set; }
        }

        [Serializable]
        [XmlRoot("HotelNotifReport")]
        public class HotelNotifReport
        {
            public HotelNotifReport()
            {
                List_HotelReservation = new List<HotelReservation>();
            }

            [XmlArray("HotelReservations")]
            [XmlArrayItem(typeof(HotelReservation), ElementName = "HotelReservation")]
            public List<HotelReservation> List_HotelReservation { get; set; }
        }

        [Serializable]
        [XmlRoot("HotelReservation")]
        public class HotelReservation
        {
            public HotelReservation()
            {
                // Each reservation always serializes a UniqueID element, even if no ID or Type is
                // set.
                UniqueID = new UniqueID();
            }

            [XmlElement("UniqueID")]
            public UniqueID UniqueID { get; set; }
        }

        [Serializable]
        [XmlRoot("UniqueID")]
        public class UniqueID
        {
            [XmlAttribute("Type")]
            public string sType { get; set; }

            [XmlAttribute("ID")]
            public string sID { get; set; }
        }
    }
}
