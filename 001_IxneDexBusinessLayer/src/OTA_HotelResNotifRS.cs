/*
 * Defines the XML shape of the OTA_HotelResNotifRS reply: a root element in the OTA namespace
 * holding an optional Success element and an Errors list, whose Error items carry Type, Language
 * and Code attributes plus text content.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Web.UI;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;


namespace IxneDex.BusinessLayer
{
    namespace Webservice.Channelmanager.Feratel
    {
        public class OTA_HotelResNotifRS
        {
            #region Reservierungen
            // ------------------------------------------------------------
            // Besondere Serializing für HotelRes-Notif-RS
            // ------------------------------------------------------------
            [Serializable]
            [XmlRoot(Namespace = "http://www.opentravel.org/OTA/2003/05", ElementName = "OTA_HotelResNotifRS")]
            public class Reservierungen
            {
                /// <summary>
                /// A null value leaves the element out when serialized; an empty string writes an
                /// empty Success element, which is how Create_Success marks success.
                /// </summary>
                [XmlElement("Success")]
                public string sSuccess { get; set; }


                // ------------------------------------------------------------
                // Schnittstellenmeldungen
                // ------------------------------------------------------------
                [XmlArray("Errors")]
                [XmlArrayItem(typeof(Error), ElementName = "Error")]
                public List<Error> List_Error { get; set; }
            }
            #endregion


            #region Error
            // ------------------------------------------------------------
            // Error
            // ------------------------------------------------------------
            [Serializable]
            [XmlRoot("Error")]
            public class Error
            {
                [XmlAttribute("Type")]
                public string sType { get; set; }

                /// <summary>
                /// Create_Error never sets Language, so it stays null and the attribute is left
                /// out.
                /// </summary>
                [XmlAttribute("Language")]
                public string sLanguage { get; set; }

                [XmlAttribute("Code")]
                public string sCode { get; set; }

                /// <summary>
                /// The message text becomes the element content rather than an attribute.
                /// </summary>
                [XmlText]
                public string sText { get; set; }
            }
            #endregion
        }
    }
}
