/*
 * Defines the two reply shapes for a booking-rule notification, both rooted at
 * OTA_HotelBookingRuleNotifRS. One is a success form with Success, UniqueID and optional Warnings;
 * the other is an error form that carries an Errors list. OTA_HotelBookingRuleNotifRSFunctions
 * fills one of them and serializes it to a string.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Smarthotel
{
    public class OTA_HotelBookingRuleNotifRS
    {
        [Serializable()]
        [XmlRoot("OTA_HotelBookingRuleNotifRS")]
        public class AntwortBuchungsregelnSuccess
        {
            /// <summary>
            /// Typed as object so that Create_Success can assign a bare instance and make the
            /// Success element appear; left null, the element is not written.
            /// </summary>
            [XmlElement("Success")]
            public object Success { get; set; }

            [XmlElement("UniqueID")]
            public UniqueID UniqueID { get; set; }

            [XmlAttribute("EchoToken")]
            public string EchoToken { get; set; }

            [XmlAttribute("PrimaryLangID")]
            public string PrimaryLangID { get; set; }

            [XmlAttribute("Target")]
            public string Target { get; set; }

            [XmlAttribute("TimeStamp")]
            public string TimeStamp { get; set; }

            [XmlAttribute("Version")]
            public string Version { get; set; }

            /// <summary>
            /// Not created in the constructor; while it is null no Warnings element is written, and
            /// Create_Success fills it only when warning text exists.
            /// </summary>
            [XmlArray("Warnings"), XmlArrayItem("Warning", typeof(Warnung))]
            public List<Warnung> List_Warnung { get; set; }

            public AntwortBuchungsregelnSuccess()
            {
                UniqueID = new UniqueID();
            }
        }

        [Serializable()]
        [XmlRoot("UniqueID")]
        public class UniqueID
        {
            [XmlAttribute("ID")]
            public Int32 ID { get; set; }
            [XmlAttribute("Type")]
            public Int32 Type { get; set; }
        }

        [Serializable()]
        [XmlRoot("Warning")]
        public class Warnung
        {
            [XmlAttribute("Type")]
            public string sTyp { get; set; }
            [XmlAttribute("Code")]
            public string sCode { get; set; }
            /// <summary>
            /// XmlText writes the message as the element body, while type and code become
            /// attributes.
            /// </summary>
            [XmlText]
            public string sText { get; set; }
        }

        [Serializable()]
        [XmlRoot("OTA_HotelBookingRuleNotifRS")]
        public class AntwortBuchungsregelnError
        {
            [XmlAttribute("TimeStamp")]
            public string sDatum { get; set; }
            [XmlAttribute("Version")]
            public string sVersion { get; set; }
            [XmlAttribute("Target")]
            public string sTarget { get; set; }
            [XmlAttribute("PrimaryLangID")]
            public string sSprache { get; set; }
            [XmlArray("Errors"), XmlArrayItem("Error", typeof(Error))]
            public List<Error> List_Error { get; set; }

            /// <summary>
            /// The list is created in advance so Create_Error can add its single entry straight
            /// away.
            /// </summary>
            public AntwortBuchungsregelnError()
            {
                List_Error = new List<Error>();
            }
        }

        [Serializable()]
        [XmlRoot("Error")]
        public class Error
        {
            [XmlAttribute("Type")]
            public string sTyp { get; set; }
            [XmlAttribute("Code")]
            public string sCode { get; set; }
            /// <summary>
            /// Same layout as Warnung: text in the body, type and code as attributes.
            /// </summary>
            [XmlText]
            public string sText { get; set; }
        }
    }
}
