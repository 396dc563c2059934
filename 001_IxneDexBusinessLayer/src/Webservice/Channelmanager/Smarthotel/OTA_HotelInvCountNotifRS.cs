/*
 * These classes define the two possible reply shapes for an OTA_HotelInvCountNotifRS message, both
 * serialized under the same root name. AntwortVerfuegbarkeitenSuccess carries an empty Success
 * marker, a UniqueID and optional Warnings. AntwortVerfuegbarkeitenError carries a list of Error
 * entries. Both Warning and Error write the type and code as attributes and the message as element
 * text. OTA_HotelInvCountNotifRSFunctions fills and serializes one or the other.
 */
using IxneDex.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Smarthotel
{
    /// <summary>
    /// Only a container for the response types. A nested XmlRoot applies only when that class is
    /// itself the serialized root.
    /// </summary>
    public class OTA_HotelInvCountNotifRS
    {

        #region AntwortVerfuegbarkeitenSuccess
        /// <summary>
        /// OTA_HotelInvCountNotifRS
        /// </summary>
        [Serializable, XmlRoot("OTA_HotelInvCountNotifRS")]
        public class AntwortVerfuegbarkeitenSuccess
        {
            /// <summary>
            /// List_Warnung is not created here. It stays null, and XmlSerializer omits the
            /// Warnings element, unless Create_Success adds warnings.
            /// </summary>
            public AntwortVerfuegbarkeitenSuccess()
            {
                this.UniqueID = new OTA_HotelInvCountNotifRS.UniqueID();
            }
            /// <summary>
            /// Success
            /// </summary>
            [XmlElement("Success")]
            public object Success { get; set; }

            /// <summary>
            /// UniqueID
            /// </summary>
            [XmlElement("UniqueID")]
            public OTA_HotelInvCountNotifRS.UniqueID UniqueID { get; set; }

            /// <summary>
            /// EchoToken
            /// </summary>
            [XmlAttribute("EchoToken")]
            public string EchoToken { get; set; }

            /// <summary>
            /// PrimaryLangID
            /// </summary>
            [XmlAttribute("PrimaryLangID")]
            public string PrimaryLangID { get; set; }

            /// <summary>
            /// Target
            /// </summary>
            [XmlAttribute("Target")]
            public string Target { get; set; }

            /// <summary>
            /// TimeStamp
            /// </summary>
            [XmlAttribute("TimeStamp")]
            public string TimeStamp { get; set; }

            /// <summary>
            /// Version
            /// </summary>
            [XmlAttribute("Version")]
            public string Version { get; set; }

            /// <summary>
            /// Warnings
            /// </summary>
            [XmlArray("Warnings")]
            [XmlArrayItem(typeof(OTA_HotelInvCountNotifRS.Warnung), ElementName = "Warning")]
            public List<OTA_HotelInvCountNotifRS.Warnung> List_Warnung { get; set; }
        }

        /// <summary>
        /// UniqueID
        /// </summary>
        [Serializable, XmlRoot("UniqueID")]
        public class UniqueID
        {
            /// <summary>
            /// Create_Success fills this from a number built out of the current local date and
            /// time.
            /// </summary>
            [XmlAttribute("ID")]
            public int ID { get; set; }

            /// <summary>
            /// Create_Success always sets this to 18.
            /// </summary>
            [XmlAttribute("Type")]
            public int Type { get; set; }
        }
        /// <summary>
        /// Warning
        /// </summary>
        [Serializable, XmlRoot("Warning")]
        public class Warnung
        {
            /// <summary>
            /// Warnungs-Typ
            /// </summary>
            [XmlAttribute("Type")]
            public string sTyp { get; set; }

            /// <summary>
            /// Warnungs-Code
            /// </summary>
            [XmlAttribute("Code")]
            public string sCode { get; set; }

            /// <summary>
            /// Warnungstext
            /// </summary>
            [XmlText]
            public string sText { get; set; }
        }
        #endregion

        #region AntwortVerfuegbarkeitenError
        /// <summary>
        /// OTA_HotelInvCountNotifRS
        /// </summary>
        [Serializable, XmlRoot("OTA_HotelInvCountNotifRS")]
        public class AntwortVerfuegbarkeitenError
        {
            /// <summary>
            /// The list is created here so that Create_Error can add its single entry directly. An
            /// Errors wrapper with Error children is written.
            /// </summary>
            public AntwortVerfuegbarkeitenError()
            {
                this.List_Error = new List<Error>();
            }
            /// <summary>
            /// TimeStamp
            /// </summary>
            [XmlAttribute("TimeStamp")]
            public string sDatum { get; set; }

            /// <summary>
            /// Version
            /// </summary>
            [XmlAttribute("Version")]
            public string sVersion { get; set; }

            /// <summary>
            /// Target
            /// </summary>
            [XmlAttribute("Target")]
            public string sTarget { get; set; }

            /// <summary>
            /// PrimaryLangID
            /// </summary>
            [XmlAttribute("PrimaryLangID")]
            public string sSprache { get; set; }

            /// <summary>
            /// Errors
            /// </summary>
            [XmlArray("Errors")]
            [XmlArrayItem(typeof(OTA_HotelInvCountNotifRS.Error), ElementName = "Error")]
            public List<OTA_HotelInvCountNotifRS.Error> List_Error { get; set; }
        }

        /// <summary>
        /// Error
        /// </summary>
        [Serializable, XmlRoot("Error")]
        public class Error
        {
            /// <summary>
            /// Fehlertyp
            /// </summary>
            [XmlAttribute("Type")]
            public string sTyp { get; set; }

            /// <summary>
            /// Fehlercode
            /// </summary>
            [XmlAttribute("Code")]
            public string sCode { get; set; }

            /// <summary>
            /// Fehlertext
            /// </summary>
            [XmlText]
            public string sText { get; set; }
        }
        #endregion
    }

}
