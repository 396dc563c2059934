/*
 * Defines the two reply shapes for an availability update: a success form with an empty Success
 * element and an error form with an Errors list. Both carry TimeStamp, Version and EchoToken
 * attributes and share the root name OTA_HotelAvailNotifRS, so the serializer built for one type
 * decides which shape is written.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.siteminder
{
    public class OTA_HotelAvailNotifRS
    {
        #region AntwortVerfuegbarkeitHotelSuccess
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("OTA_HotelAvailNotifRS")]
        public class AntwortVerfuegbarkeitHotelSuccess
        {
            [System.Xml.Serialization.XmlAttributeAttribute("TimeStamp")]
            public string sDatum { get; set; }
            [XmlAttribute("Version")]
            public string sVersion { get; set; }
            [XmlAttribute("EchoToken")]
            public string sToken { get; set; }
            /// <summary>
            /// The builder sets this to an empty string so that an empty Success element appears;
            /// null would omit it.
            /// </summary>
            [XmlElement("Success")]
            public string sSuccess { get; set; }
        }
        #endregion

        #region AntwortVerfuegbarkeitHotelError
        [System.SerializableAttribute()]
        [XmlRoot("OTA_HotelAvailNotifRS")]
        public class AntwortVerfuegbarkeitHotelError
        {
            [XmlAttribute("TimeStamp")]
            public string sDatum { get; set; }
            [XmlAttribute("Version")]
            public string sVersion { get; set; }
            [XmlAttribute("EchoToken")]
            public string sToken { get; set; }
            [XmlArray("Errors")]
            [XmlArrayItem(typeof(Error), ElementName = "Error")]
            public List<Error> List_Error { get; set; }

            /// <summary>
            /// The Errors list exists from construction, so Create_Error can add to it directly.
            /// </summary>
            public AntwortVerfuegbarkeitHotelError()
            {
                List_Error = new List<Error>();
            }
        }
        #endregion

        #region Error
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlRootAttribute("Error")]
        public class Error
        {
            [System.Xml.Serialization.XmlAttributeAttribute("Type")]
            public string sTyp { get; set; }
            [System.Xml.Serialization.XmlAttributeAttribute("Code")]
            public string sCode { get; set; }
            /// <summary>
            /// XmlText writes the message as the element's text content, next to the Type and Code
            /// attributes.
            /// </summary>
            [System.Xml.Serialization.XmlTextAttribute()]
            public string sText { get; set; }
        }
        #endregion
    }
}
