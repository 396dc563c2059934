/*
 * Defines the XML shapes of the OTA_HotelResModifyNotifRS reply for XmlSerializer. There are two
 * alternative root classes, ReservierungenSuccess and ReservierungenError, and both serialize to
 * the same root element name in the OpenTravel 2003/05 namespace, so a caller picks one type per
 * reply. The success shape nests HotelResModifies, HotelResModify, ResGlobalInfo and a list of
 * HotelReservationID, while the error shape carries a list of Error. The constructors create every
 * nested object up front, so callers can fill the deepest list without null checks.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Portal.Expedia
{
    /// <summary>
    /// Antwort auf OTA_HotelResModifyNotifRQ
    /// </summary>
    public class OTA_HotelResModifyNotifRS
    {
        public OTA_HotelResModifyNotifRS(){}

        #region Reservierungen erfolgreich
        /// <summary>
        /// Root of the success reply. Its constructor builds the whole nested chain, so
        /// Create_Success can call
        /// HotelResModifies.HotelResModify.ResGlobalInfo.List_HotelReservationID.Add directly on a
        /// new instance.
        /// </summary>
        [Serializable()]
        [XmlRoot("OTA_HotelResModifyNotifRS", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class ReservierungenSuccess
        {
            public ReservierungenSuccess()
            {
                HotelResModifies = new HotelResModifies();
            }

            [XmlAttribute("EchoToken")]
            public string sEchoToken { get; set; }

            /// <summary>
            /// XmlSerializer writes a DateTime attribute in xsd:dateTime form, and a value of Utc
            /// kind, such as DateTime.UtcNow, gets a trailing Z.
            /// </summary>
            [XmlAttribute("TimeStamp")]
            public DateTime DateTime_TimeStamp { get; set; }

            [XmlAttribute("Target")]
            public string sTarget { get; set; }

            [XmlAttribute("Version")]
            public string sVersion { get; set; }

            [XmlAttribute("PrimaryLangID")]
            public string sPrimaryLangID { get; set; }

            [XmlAttribute("ResResponseType")]
            public string sResResponseType { get; set; }

            /// <summary>
            /// As an element string, an empty value is written as an empty Success element, while
            /// null leaves the element out, so "" is what makes the success marker appear.
            /// </summary>
            [XmlElement("Success")]
            public string sSuccess { get; set; }

            [XmlElement("HotelResModifies")]
            public HotelResModifies HotelResModifies { get; set; }
        }

        /// <summary>
        /// XmlRoot on the nested classes only takes effect when a class is serialized as the root;
        /// inside the reply, the member's XmlElement or XmlArrayItem name decides the tag.
        /// </summary>
        [Serializable()]
        [XmlRoot("HotelResModifies")]
        public class HotelResModifies
        {
            public HotelResModifies()
            { 
                HotelResModify = new HotelResModify();
            }

            [XmlElement("HotelResModify")]
            public HotelResModify HotelResModify { get; set; }
        }

        [Serializable()]
        [XmlRoot("HotelResModify")]
        public class HotelResModify
        {
            public HotelResModify()
            {
                ResGlobalInfo = new ResGlobalInfo();
            }

            [XmlElement("ResGlobalInfo")]
            public ResGlobalInfo ResGlobalInfo { get; set; }
        }

        [Serializable()]
        [XmlRoot("ResGlobalInfo")]
        public class ResGlobalInfo
        {
            public ResGlobalInfo()
            {
                List_HotelReservationID = new List<HotelReservationID>();
            }

            /// <summary>
            /// This writes a HotelReservationIDs wrapper with one HotelReservationID child per list
            /// entry; an empty list still gives the wrapper element, and a null list leaves it out.
            /// </summary>
            [XmlArray("HotelReservationIDs")]
            [XmlArrayItem(typeof(HotelReservationID), ElementName = "HotelReservationID")]
            public List<HotelReservationID> List_HotelReservationID { get; set; }
        }

        [Serializable()]
        [XmlRoot("HotelReservationID")]
        public class HotelReservationID
        {
            [XmlAttribute("ResID_Type")]
            public string sResID_Type { get; set; }

            [XmlAttribute("ResID_Value")]
            public string sResID_Value { get; set; }

            [XmlAttribute("ResID_Source")]
            public string sResID_Source { get; set; }

            /// <summary>
            /// The date is kept as a string, so it is written exactly as the caller passes it, with
            /// no DateTime formatting.
            /// </summary>
            [XmlAttribute("ResID_Date")]
            public string sResID_Date { get; set; }
        }
        #endregion

        #region Reservierungen mit Fehler
        /// <summary>
        /// Root of the error reply, with the same root name and namespace as ReservierungenSuccess
        /// but with no Success or HotelResModifies member, only the Errors list.
        /// </summary>
        [Serializable()]
        [XmlRoot("OTA_HotelResModifyNotifRS", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class ReservierungenError
        {
            public ReservierungenError()
            {
                List_Error = new List<Error>();
            }

            [XmlAttribute("EchoToken")]
            public string sEchoToken { get; set; }

            [XmlAttribute("TimeStamp")]
            public DateTime DateTime_TimeStamp { get; set; }

            [XmlAttribute("Target")]
            public string sTarget { get; set; }

            [XmlAttribute("Version")]
            public string sVersion { get; set; }

            [XmlAttribute("PrimaryLangID")]
            public string sPrimaryLangID { get; set; }

            [XmlAttribute("ResResponseType")]
            public string sResResponseType { get; set; }

            /// <summary>
            /// Each Error added becomes one Error element inside a single Errors wrapper.
            /// </summary>
            [XmlArray("Errors")]
            [XmlArrayItem(typeof(Error), ElementName = "Error")]
            public List<Error> List_Error { get; set; }
        }

        [Serializable()]
        [XmlRoot("Error")]
        public class Error
        {
            [XmlAttribute("Language")]
            public string sLanguage { get; set; }

            [XmlAttribute("Type")]
            public string sType { get; set; }

            [XmlAttribute("Code")]
            public string sCode { get; set; }

            [XmlAttribute("ShortText")]
            public string sShortText { get; set; }
        }
        #endregion
    }
}
