/*
 * Defines the two reply shapes for a rate plan notification, both serialized under the root
 * OTA_HotelRatePlanNotifRS: one with an empty Success element and one with an Errors list.
 * OTA_HotelProductNotifRSFunctions fills and serializes them.
 */
using System;
using System.Collections.Generic;
using IxneDex.BusinessLayer.Webservice.PMS.hotline;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.PMS.hotline
{
    public class OTA_HotelProductNotifRS
    {
        public OTA_HotelProductNotifRS() { }

        [Serializable]
        [XmlRoot("OTA_HotelRatePlanNotifRS")]
        public class AntwortPreiseHotelSuccess
        {
            [XmlAttribute("TimeStamp")]
            public string sDatum { get; set; }
            [XmlAttribute("Version")]
            public string sVersion { get; set; }
            [XmlAttribute("Target")]
            public string sTarget { get; set; }
            [XmlAttribute("PrimaryLangID")]
            public string sSprache { get; set; }
            [XmlElement("Success")]
            public string sSuccess { get; set; }
        }

        /// <summary>
        /// Shares its root name with the success class, so a receiver tells the two apart by the
        /// Success or Errors child.
        /// </summary>
        [Serializable]
        [XmlRoot("OTA_HotelRatePlanNotifRS")]
        public class AntwortPreiseHotelError
        {
            public AntwortPreiseHotelError()
            {
                List_Error = new List<Error>();
            }

            [XmlAttribute("TimeStamp")]
            public string sDatum { get; set; }
            [XmlAttribute("Version")]
            public string sVersion { get; set; }
            [XmlAttribute("Target")]
            public string sTarget { get; set; }
            [XmlAttribute("PrimaryLangID")]
            public string sSprache { get; set; }
            [XmlArray("Errors")]
            [XmlArrayItem(typeof(Error), ElementName = "Error")]
            public List<Error> List_Error { get; set; }

        }

        [Serializable]
        [XmlRoot("Error")]
        public class Error
        {
            [XmlAttribute("Type")]
            public string sTyp { get; set; }
            [XmlAttribute("Code")]
            public string sCode { get; set; }
            /// <summary>
            /// XmlText puts the message into the Error element's content, while type and code are
            /// written as attributes.
            /// </summary>
            [XmlText]
            public string sText { get; set; }
        }

    }
}
