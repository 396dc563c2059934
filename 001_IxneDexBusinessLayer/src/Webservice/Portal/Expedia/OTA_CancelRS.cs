using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Portal.Expedia
{
    /// <summary>
    /// Container for the XML shapes of the cancellation reply. The success and error variants share
    /// the root name OTA_CancelRS in the OTA 2003/05 namespace, so a serializer is created for
    /// exactly one of them.
    /// </summary>
    public class OTA_CancelRS
    {
        #region Constructors
        public OTA_CancelRS()
        {
        }

        #endregion

        #region Serialisierung - Klassen

        #region OTA_CancelRS_Stornierung_Success

        /// <summary>
        /// Success variant of the reply. The constructor creates the list and CancelInfoRS, so
        /// callers can add or set values without null checks.
        /// </summary>
        [Serializable]
        [XmlRoot("OTA_CancelRS", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class StornierungenSuccess
        {
            #region Constructor

            public StornierungenSuccess()
            {
                // A list left empty writes no UniqueID elements. Because XmlElement is used on a
                // list, the items appear directly under the root with no wrapper element.
                this.List_UniqueID = new List<UniqueID>();

                this.CancelInfoRS = new CancelInfoRS();
            }

            #endregion

            #region Serialisierung - Attribute

            /// <summary>
            /// required; String
            /// </summary>
            [XmlAttribute("EchoToken")]
            public string sEchoToken { get; set; }

            /// <summary>
            /// required; DateTime; hier kann nur im Format "yyyy-MM-ddTHH:mm:ss.sssZ" angegeben werden
            /// </summary>
            [XmlAttribute("TimeStamp")]
            public DateTime DateTime_TimeStamp { get; set; }

            /// <summary>
            /// required; Text "Production" or "Test"
            /// </summary>
            [XmlAttribute("Target")]
            public string sTarget { get; set; }

            /// <summary>
            /// required; Text "1"
            /// </summary>
            [XmlAttribute("Version")]
            public string sVersion { get; set; }

            /// <summary>
            /// optional; Text
            /// </summary>
            [XmlAttribute("PrimaryLangID")]
            public string sPrimaryLangID { get; set; }

            /// <summary>
            /// optional; Text "Committed" or "Uncommitted"
            /// </summary>
            [XmlAttribute("ResResponseType")]
            public string sResResponseType { get; set; }
            #endregion

            #region Serialisierung - Klassen

            /// <summary>
            /// optional;
            /// </summary>
            [XmlElement("Success")]
            public string sSuccess { get; set; }

            /// <summary>
            /// optional;
            /// </summary>
            [XmlElement("UniqueID")]
            public List<UniqueID> List_UniqueID { get; set; }

            /// <summary>
            /// optional;
            /// </summary>
            [XmlElement("CancelInfoRS")]
            public CancelInfoRS CancelInfoRS { get; set; }
            #endregion
        }

        /// <summary>
        /// Booking reference. Type tells which side's number sID holds. sID is required and must be
        /// 1 to 32 characters long.
        /// </summary>
        [Serializable]
        [XmlRoot("UniqueID")]
        public class UniqueID
        {
            #region Serialisierung - Attribute

            /// <summary>
            /// 14 fuers Hotel
            /// 10 fuer Reservierung Expedia
            /// 
            /// 4 fuer aendern storno
            /// </summary>
            [XmlAttribute("Type")]
            public int iType { get; set; }

            /// <summary>
            /// req; 1-32
            /// </summary>
            [XmlAttribute("ID")]
            public string sID { get; set; }
            #endregion

            #region Serialisierung - Klassen

            /// <summary>
            /// optional;
            /// </summary>
            [XmlElement("CompanyName")]
            public string sCompanyName { get; set; }

            #endregion
        }

        /// <summary>
        /// Holds the single reference of the cancellation itself. The constructor creates it so
        /// that callers can set its fields directly.
        /// </summary>
        [Serializable]
        [XmlRoot("CancelInfoRS")]
        public class CancelInfoRS
        {
            #region Constructor

            public CancelInfoRS()
            {
                this.UniqueID = new UniqueID();
            }
            #endregion

            #region Serialisierung - Klassen

            /// <summary>
            /// optional;
            /// </summary>
            [XmlElement("UniqueID")]
            public UniqueID UniqueID { get; set; }

            #endregion
        }

        #endregion

        #region OTA_CancelRS_Stornierung_Error

        /// <summary>
        /// Error variant of the reply. It shares the root name with the success variant, so the
        /// receiver tells the two apart by its content, Errors against Success.
        /// </summary>
        [Serializable]
        [XmlRoot("OTA_CancelRS", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class StornierungError
        {
            #region Constructor

            public StornierungError()
            {
                // XmlArray wraps the items in one Errors element. An empty list still writes an
                // empty Errors element.
                this.List_Error = new List<Error>();
            }

            #endregion

            #region Serialisierung - Attribute

            /// <summary>
            /// required; String
            /// </summary>
            [XmlAttribute("EchoToken")]
            public string sEchoToken { get; set; }

            /// <summary>
            /// required; DateTime; hier kann nur im Format "yyyy-MM-ddTHH:mm:ss.sssZ" angegeben werden
            /// </summary>
            [XmlAttribute("TimeStamp")]
            public DateTime DateTime_TimeStamp { get; set; }

            /// <summary>
            /// required; Text "Production" or "Test"
            /// </summary>
            [XmlAttribute("Target")]
            public string sTarget { get; set; }

            /// <summary>
            /// required; Text "1"
            /// </summary>
            [XmlAttribute("Version")]
            public string sVersion { get; set; }

            /// <summary>
            /// optional; Text
            /// </summary>
            [XmlAttribute("PrimaryLangID")]
            public string sPrimaryLangID { get; set; }

            /// <summary>
            /// optional; Text
            /// </summary>
            [XmlAttribute("Status")]
            public string sStatus { get; set; }
            #endregion

            #region Serialisierung - Klassen

            /// <summary>
            /// optional;
            /// </summary>
            [XmlArray("Errors")]
            [XmlArrayItem(typeof(Error), ElementName = "Error")]
            public List<Error> List_Error { get; set; }
            #endregion
        }

        /// <summary>
        /// One error entry. All fields are attributes, so a null value leaves that attribute out
        /// instead of writing an empty one.
        /// </summary>
        [Serializable]
        [XmlRoot("Error")]
        public class Error
        {
            #region Serialisierung - Attribute

            /// <summary>
            /// optional Text en-us bissel kompliziert sind noch andere Werte moeglich
            /// </summary>
            [XmlAttribute("Language")]
            public string sLanguage { get; set; }

            /// <summary>
            /// optional; Text "Authentication", "Authorization", "Unknown", "Connectivity", "Protocol" or "Validation"
            /// </summary>
            [XmlAttribute("Type")]
            public string sType { get; set; }

            /// <summary>
            /// optional; Text ::: https://support.expediaconnect.com/hc/en-us/articles/227166628-Elements-R14-Error-Codes
            /// 920': 'The submitted hotel ID is incorrect', 
            ///'301': 'Invalid message content.  Check schema for valid value or submit value in payload root'
            /// </summary>
            [XmlAttribute("Code")]
            public string sCode { get; set; }

            /// <summary>
            /// optional; Text 
            /// </summary>
            [XmlAttribute("ShortText")]
            public string sShortText { get; set; }

            #endregion
        }

        #endregion


        #endregion
    }
}
