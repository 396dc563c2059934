/*
 * Defines the XmlSerializer shapes of the OTA_HotelResNotifRS reply in two alternative root types
 * that serialize under the same root name and namespace: ReservierungenSuccess carries a Success
 * element plus a HotelReservations, HotelReservation, ResGlobalInfo, HotelReservationIDs chain,
 * and ReservierungenError carries an Errors list instead. The caller picks the root type, and that
 * choice decides which reply is written. The success chain's constructors create each child, so a
 * new ReservierungenSuccess is ready for IDs to be added to ResGlobalInfo.List_HotelReservationID
 * without null checks.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Portal.Expedia
{
    /// <summary>
    /// Holds no data of its own and serves only as the qualifying name for the nested types, as in
    /// OTA_HotelResNotifRS.ReservierungenSuccess.
    /// </summary>
    public class OTA_HotelResNotifRS
    {

        #region =============================  Reservierungseingang Success - Rückmeldung ====================================================================

        /// <summary>
        /// ReservierungenError declares the identical XmlRoot, so the two replies differ only in
        /// their child elements, not in the root name.
        /// </summary>
        [Serializable]
        [XmlRoot("OTA_HotelResNotifRS", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class ReservierungenSuccess
        {
            [XmlAttribute("EchoToken")]
            public System.String sEchoToken { get; set; }

            [XmlAttribute("TimeStamp")]
            public System.DateTime DateTime_TimeStamp { get; set; }

            [XmlAttribute("Target")]
            public System.String sTarget { get; set; }

            [XmlAttribute("Version")]
            public System.String sVersion { get; set; }

            [XmlAttribute("PrimaryLangID")]
            public System.String sPrimaryLangID { get; set; }

            [XmlAttribute("ResResponseType")]
            public System.String sResResponseType { get; set; }


            /// <summary>
            /// Any non-null value makes XmlSerializer write a Success element, while null omits it,
            /// so setting an empty value is what marks the reply as a success.
            /// </summary>
            [XmlElement("Success")]
            public System.String sSuccess { get; set; }

            [XmlElement("HotelReservations")]
            public HotelReservations HotelReservations { get; set; }

            /// <summary>
            /// Creating the child here lets callers dot straight down to List_HotelReservationID,
            /// and it also means HotelReservations is written unless someone sets it to null.
            /// </summary>
            public ReservierungenSuccess()
            {
                this.HotelReservations = new HotelReservations();
            }
        }


        #region HotelReservations
        [Serializable()]
        [XmlRoot("HotelReservations")]
        public class HotelReservations
        {
            [XmlElement("HotelReservation")]
            public HotelReservation HotelReservation { get; set; }

            public HotelReservations()
            {
                HotelReservation = new HotelReservation();
            }
        }
        #endregion

        #region HotelReservation
        [Serializable()]
        [XmlRoot("HotelReservation")]
        public class HotelReservation
        {
            [XmlElement("ResGlobalInfo")]
            public ResGlobalInfo ResGlobalInfo { get; set; }

            public HotelReservation()
            {
                ResGlobalInfo = new ResGlobalInfo();
            }
        }
        #endregion

        #region ResGlobalInfo
        [Serializable()]
        [XmlRoot("ResGlobalInfo")]
        public class ResGlobalInfo
        {

            /// <summary>
            /// XmlArray adds a wrapper element, so two entries serialize as one HotelReservationIDs
            /// element holding two HotelReservationID elements, and an empty list still writes the
            /// empty wrapper.
            /// </summary>
            [XmlArray("HotelReservationIDs")]
            [XmlArrayItem(typeof(HotelReservationID), ElementName = "HotelReservationID")]
            public List<HotelReservationID> List_HotelReservationID { get; set; }

            public ResGlobalInfo()
            {
                List_HotelReservationID = new List<HotelReservationID>();
            }
        }
        #endregion

        #region HotelReservationID
        [Serializable]
        [XmlRoot("HotelReservationID")]
        public class HotelReservationID
        {
            /// <summary>
            /// All four attributes are plain strings written as given, so the date format is
            /// whatever the caller passes, and a null attribute is left out.
            /// </summary>
            [XmlAttribute("ResID_Type")]
            public String sResID_Type { get; set; }
            [XmlAttribute("ResID_Value")]
            public String sResID_Value { get; set; }
            [XmlAttribute("ResID_Source")]
            public String sResID_Source { get; set; }
            [XmlAttribute("ResID_Date")]
            public String sResID_Date { get; set; }

            public HotelReservationID()
            {
            }
        }
        #endregion

        #endregion


        #region =============================  Reservierungseingang Error - Rückmeldung ====================================================================

        [Serializable]
        [XmlRoot("OTA_HotelResNotifRS", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class ReservierungenError
        {
            [XmlAttribute("EchoToken")]
            public System.String sEchoToken { get; set; }

            [XmlAttribute("TimeStamp")]
            public System.DateTime DateTime_TimeStamp { get; set; }

            [XmlAttribute("Target")]
            public System.String sTarget { get; set; }

            [XmlAttribute("Version")]
            public System.String sVersion { get; set; }

            [XmlAttribute("PrimaryLangID")]
            public System.String sPrimaryLangID { get; set; }

            [XmlAttribute("ResResponseType")]
            public System.String sResResponseType { get; set; }


            /// <summary>
            /// The constructor starts the list empty so Create_Error can Add to it, and each entry
            /// becomes one Error element inside Errors.
            /// </summary>
            [XmlArray("Errors")]
            [XmlArrayItem(typeof(Error), ElementName = "Error")]
            public List<Error> List_Error { get; set; }

            public ReservierungenError()
            {
                List_Error = new List<Error>();
            }
        }

        #region Error
        /// <summary>
        /// Relies on the default constructor, and any attribute left null is omitted from the Error
        /// element.
        /// </summary>
        [Serializable()]
        [XmlRoot("Error")]
        public class Error
        {
            [XmlAttribute("Language")]
            public System.String sLanguage { get; set; }
            [XmlAttribute("Type")]
            public System.String sType { get; set; }
            [XmlAttribute("Code")]
            public System.String sCode { get; set; }
            [XmlAttribute("ShortText")]
            public System.String sShortText { get; set; }
        }
        #endregion

        #endregion
    }
}
