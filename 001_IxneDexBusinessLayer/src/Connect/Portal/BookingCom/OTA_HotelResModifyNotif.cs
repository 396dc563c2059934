/*
 * Defines the XML shape of an OTA_HotelResModifyNotifRS reply for XmlSerializer.
 * ReservierungenSuccess is the root. It carries a Success element, a HotelResModifies list of
 * Reservierung entries and an Errors list of Error entries. Each Reservierung holds a
 * ResGlobalInfo whose HotelReservationIDs list carries reservation identifiers as attributes. The
 * types are nested inside OTA_HotelResModifyNotifRS, so callers name them through that outer
 * class.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Xml.Serialization;
using System.Xml;

namespace IxneDex.BusinessLayer.Connect.Portal.BookingCom
{
    public class OTA_HotelResModifyNotifRS
    {
        public OTA_HotelResModifyNotifRS()
        {

        }

        /// <summary>
        /// When this type is serialized directly, the XmlRoot name, not the class name, becomes the
        /// document element.
        /// </summary>
        [Serializable]
        [XmlRoot("OTA_HotelResModifyNotifRS")]
        public class ReservierungenSuccess
        {
            /// <summary>
            /// Written as a child element named Success. If it is left null, XmlSerializer omits
            /// the element.
            /// </summary>
            [XmlElement("Success")]
            public string sSuccess
            {
                get;
                set;
            }

            /// <summary>
            /// Gives a HotelResModifies wrapper with one HotelResModify child per item. A null list
            /// writes no wrapper, while an empty list writes an empty one.
            /// </summary>
            [XmlArray("HotelResModifies")]
            [XmlArrayItem(typeof(Reservierung), ElementName = "HotelResModify")]
            public List<Reservierung> List_Reservierung
            {
                get;
                set;
            }

            [XmlArray("Errors")]
            [XmlArrayItem(typeof(Error), ElementName = "Error")]
            public List<Error> List_Error
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlRoot("HotelResModify")]
        public class Reservierung
        {
            /// <summary>
            /// Creating ResGlobalInfo here lets callers add IDs to a new entry without a null
            /// check.
            /// </summary>
            public Reservierung()
            {
                AllgemeineInformationen = new AllgemeineInformationen();
            }

            [XmlElement("ResGlobalInfo")]
            public AllgemeineInformationen AllgemeineInformationen
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlRoot("ResGlobalInfo")]
        public class AllgemeineInformationen
        {
            public AllgemeineInformationen()
            {
                List_HotelReservationID = new List<HotelReservationID>();
            }
            [XmlArray("HotelReservationIDs")]
            [XmlArrayItem(typeof(HotelReservationID), ElementName = "HotelReservationID")]
            public List<HotelReservationID> List_HotelReservationID
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlRoot("HotelReservationID")]
        public class HotelReservationID
        {
            /// <summary>
            /// These three values are written as attributes on each HotelReservationID element, not
            /// as child elements.
            /// </summary>
            [XmlAttribute("ResID_Value")]
            public string sResID_Value
            {
                get;
                set;
            }

            [XmlAttribute("ResID_Source")]
            public string sResID_Source
            {
                get;
                set;
            }

            [XmlAttribute("ResID_Type")]
            public string sResID_Type
            {
                get;
                set;
            }
        }

        [Serializable]
        [XmlRoot("Error")]
        public class Error
        {
            /// <summary>
            /// Code, RecordID and ShortText likewise become attributes of each Error element.
            /// </summary>
            [XmlAttribute("Code")]
            public string sCode
            {
                get;
                set;
            }

            [XmlAttribute("RecordID")]
            public string sRecordID
            {
                get;
                set;
            }

            [XmlAttribute("ShortText")]
            public string sShortText
            {
                get;
                set;
            }
        }
    }

    public class OTA_HotelResModifyNotifRSFunctions
    {
        public OTA_HotelResModifyNotifRSFunctions()
        {

        }
    }
}
