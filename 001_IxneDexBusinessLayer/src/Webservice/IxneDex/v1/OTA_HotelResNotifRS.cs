/*
 * Declares the XmlSerializer shapes of an OTA_HotelResNotifRS message in two alternative forms
 * that share the root name. The success form lists HotelReservation entries, each with its
 * reservation IDs, and the error form lists Error entries. OTA_HotelResNotifRSFunctions
 * deserializes the success form to confirm reservations and serializes either form as a reply.
 * Constructors pre-create lists and set strings to empty. A fresh object therefore writes empty
 * elements and attributes instead of omitting them, and those defaults remain after
 * deserialization wherever the input lacks the item.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Webservice.IxneDex.v1;

namespace IxneDex.BusinessLayer.Webservice.IxneDex.v1
{
    public class OTA_HotelResNotifRS
    {
        public OTA_HotelResNotifRS()
        {

        }

        #region XML-Klassen

        [Serializable]
        [XmlRoot(ElementName = "OTA_HotelResNotifRS")]
        public class ReservierungenSuccess
        {
            public ReservierungenSuccess()
            {
                this.sSuccess = "";
                this.List_Reservierung = new List<Reservierung>();
            }

            /// <summary>
            /// Because the default is empty rather than null, a Success element is written unless
            /// this is set to null.
            /// </summary>
            [XmlElement("Success")]
            public string sSuccess { get; set; }

            [XmlArrayItem(typeof(OTA_HotelResNotifRS.Reservierung), ElementName = "HotelReservation")]
            [XmlArray("HotelReservations")]
            public List<OTA_HotelResNotifRS.Reservierung> List_Reservierung { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "HotelReservation")]
        public class Reservierung
        {
            public Reservierung()
            {
                // Pre-created, so a reservation without ResGlobalInfo still has a non-null, empty
                // ID list after deserialization.
                this.AllgemeineInformationen = new OTA_HotelResNotifRS.AllgemeineInformationen();
            }

            [XmlElement("ResGlobalInfo")]
            public AllgemeineInformationen AllgemeineInformationen { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "ResGlobalInfo")]
        public class AllgemeineInformationen
        {
            public AllgemeineInformationen()
            {
                this.List_HotelReservationID = new List<HotelReservationID>();
            }

            [XmlArrayItem(typeof(OTA_HotelResNotifRS.HotelReservationID), ElementName = "HotelReservationID")]
            [XmlArray("HotelReservationIDs")]
            public List<HotelReservationID> List_HotelReservationID { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "HotelReservationID")]
        public class HotelReservationID
        {
            public HotelReservationID()
            {
                this.sResID_Value = "";
                this.sResID_Source = "";
                this.sResID_Type = "";
            }

            /// <summary>
            /// The confirm path only uses an ID when both its value and its source are present.
            /// </summary>
            [XmlAttribute("ResID_Value")]
            public string sResID_Value { get; set; }

            [XmlAttribute("ResID_Source")]
            public string sResID_Source { get; set; }

            [XmlAttribute("ResID_Type")]
            public string sResID_Type { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "OTA_HotelResNotifRS")]
        public class ReservierungenError
        {
            public ReservierungenError()
            {
                this.List_Error = new List<Error>();
            }

            [XmlArrayItem(typeof(OTA_HotelResNotifRS.Error), ElementName = "Error")]
            [XmlArray("Errors")]
            public List<OTA_HotelResNotifRS.Error> List_Error { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "Error")]
        public class Error
        {
            /// <summary>
            /// Code, record ID and short text default to empty, so an Error writes all three
            /// attributes unless one is set to null.
            /// </summary>
            public Error()
            {
                this.sCode = "";
                this.sRecordID = "";
                this.sShortText = "";
            }

            [XmlAttribute("Code")]
            public string sCode { get; set; }

            [XmlAttribute("RecordID")]
            public string sRecordID { get; set; }

            [XmlAttribute("ShortText")]
            public string sShortText { get; set; }
        }

        #endregion XML-Klassen
    }
}
