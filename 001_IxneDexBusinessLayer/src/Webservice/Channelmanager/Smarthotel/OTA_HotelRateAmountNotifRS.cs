/*
 * Defines the XML shapes of the hotel rate-amount notification reply: a success form and an error
 * form that both serialize to the same root element name, plus the UniqueID, Warning and Error
 * child elements they contain. Callers choose one root class and hand it to XmlSerializer.
 * Properties map to attributes, child elements or element text through the attributes on them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Smarthotel
{
    public class OTA_HotelRateAmountNotifRS
    {
        [Serializable]
        [XmlRoot(ElementName = "OTA_HotelRateAmountNotifRS")]
        public class AntwortPreiseSuccess
        {
            /// <summary>
            /// Pre-creating UniqueID means callers that set only ID and Type never hit a null
            /// child.
            /// </summary>
            public AntwortPreiseSuccess()
            {
                UniqueID = new UniqueID();
            }

            /// <summary>
            /// Typed as object, so the element's presence is what matters: a non-null value emits a
            /// Success element, and null leaves it out.
            /// </summary>
            [XmlElement(ElementName = "Success")]
            public object Success { get; set; }
            [XmlElement(ElementName = "UniqueID")]
            public UniqueID UniqueID { get; set; }
            [XmlAttribute(AttributeName = "EchoToken")]
            public string EchoToken { get; set; }
            [XmlAttribute(AttributeName = "PrimaryLangID")]
            public string PrimaryLangID { get; set; }
            [XmlAttribute(AttributeName = "Target")]
            public string Target { get; set; }
            [XmlAttribute(AttributeName = "TimeStamp")]
            public string TimeStamp { get; set; }
            [XmlAttribute(AttributeName = "Version")]
            public string Version { get; set; }
            /// <summary>
            /// When this list is null the Warnings wrapper is left out entirely; each entry becomes
            /// one Warning element inside it.
            /// </summary>
            [XmlArray(ElementName = "Warnings"), XmlArrayItem(typeof(Warnung), ElementName = "Warning")]
            public List<Warnung> List_Warnung { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "UniqueID")]
        public class UniqueID
        {
            [XmlAttribute(AttributeName = "ID")]
            public int ID { get; set; }
            [XmlAttribute(AttributeName = "Type")]
            public int Type { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "Warning")]
        public class Warnung
        {
            /// <summary>
            /// Type and Code become attributes, and sText becomes the element's inner text.
            /// </summary>
            [XmlAttribute(AttributeName = "Type")]
            public string sTyp { get; set; }
            [XmlAttribute(AttributeName = "Code")]
            public string sCode { get; set; }
            [XmlText]
            public string sText { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "OTA_HotelRateAmountNotifRS")]
        public class AntwortPreiseError
        {
            /// <summary>
            /// The error list is created here so callers can Add to it at once, without a null
            /// check.
            /// </summary>
            public AntwortPreiseError()
            {
                List_Error = new List<Error>();
            }

            [XmlAttribute(AttributeName = "TimeStamp")]
            public string sDatum { get; set; }
            [XmlAttribute(AttributeName = "Version")]
            public string sVersion { get; set; }
            [XmlAttribute(AttributeName = "Target")]
            public string sTarget { get; set; }
            [XmlAttribute(AttributeName = "PrimaryLangID")]
            public string sSprache { get; set; }
            /// <summary>
            /// Each Error entry is written as an Error element inside a single Errors wrapper.
            /// </summary>
            [XmlArray(ElementName = "Errors"), XmlArrayItem(typeof(Error), ElementName = "Error")]
            public List<Error> List_Error { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "Error")]
        public class Error
        {
            [XmlAttribute(AttributeName = "Type")]
            public string sTyp { get; set; }
            [XmlAttribute(AttributeName = "Code")]
            public string sCode { get; set; }
            [XmlText]
            public string sText { get; set; }
        }
    }
}
