/*
 * Describes, for XmlSerializer, a message whose root element is OTA_NotifReportRQ. The root has
 * TimeStamp and Version attributes, a Success element and a NotifDetails wrapper of
 * HotelNotifReport entries. Each entry holds a HotelReservations wrapper of HotelReservation
 * entries, and each of those carries one UniqueID with Type and ID attributes.
 * Send_ReservierungSuccess serializes the outer ReservierungenSuccess and posts it. Constructors
 * create every list and child object up front, so callers can add entries at once without null
 * checks.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Viato
{
    public class OTA_NotifReportRQ
    {
        #region ReservierungenSuccess
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("OTA_NotifReportRQ")]
        public class ReservierungenSuccess
        {
            /// <summary>
            /// A plain field rather than a property, initialized to the XML Schema instance
            /// namespace URI and marked to be written as an attribute under that name on each
            /// serialized instance.
            /// </summary>
            [XmlAttribute("xmlns:xsi")]
            public string sSchemaLocation = "http://www.w3.org/2001/XMLSchema-instance";
            [System.Xml.Serialization.XmlAttributeAttribute("TimeStamp")]
            public string sDatum { get; set; }
            [System.Xml.Serialization.XmlAttributeAttribute("Version")]
            public string sVersion { get; set; }
            [System.Xml.Serialization.XmlElementAttribute("Success")]
            public string sSuccess { get; set; }
            [XmlArray("NotifDetails")]
            [XmlArrayItem(typeof(HotelNotifReport), ElementName = "HotelNotifReport")]
            public List<HotelNotifReport> List_HotelNotifReport { get; set; }

            public ReservierungenSuccess()
            {
                // An empty string rather than null makes the serializer write an empty Success
                // element; a null string would be left out of the output.
                sSuccess = "";
                List_HotelNotifReport = new List<HotelNotifReport>();
            }
        }
        #endregion

        #region HotelNotifReport
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("HotelNotifReport")]
        public class HotelNotifReport
        {
            [XmlArray("HotelReservations")]
            [XmlArrayItem(typeof(HotelReservation), ElementName = "HotelReservation")]
            public List<HotelReservation> List_HotelReservation { get; set; }

            public HotelNotifReport()
            {
                List_HotelReservation = new List<HotelReservation>();
            }
        }
        #endregion

        #region HotelReservation
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("HotelReservation")]
        public class HotelReservation
        {
            [XmlElement("UniqueID")]
            public UniqueID UniqueID { get; set; }

            public HotelReservation()
            {
                // Each reservation starts with a UniqueID whose Type and ID stay null until set,
                // and null attributes are omitted when serialized.
                UniqueID = new UniqueID();
            }
        }
        #endregion

        #region UniqueID
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("UniqueID")]
        public class UniqueID
        {
            [XmlAttribute("Type")]
            public string sType { get; set; }
            [XmlAttribute("ID")]
            public string sID { get; set; }
        }
        #endregion
    }
}
