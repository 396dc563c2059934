/*
 * Defines the XML shape of the OTA_HotelResModifyNotifRS reply in the OTA 2003/05 namespace: a
 * root holding an optional Success element and an optional Errors list of Error elements, each
 * with type, language and code attributes and the message as text.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Web;

using IxneDex.BusinessLayer.IBE.V5;
using IxneDex.BusinessLayer;
using IxneDex.Database;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Feratel
{
 public class OTA_HotelResModifyNotifRS
{
    public OTA_HotelResModifyNotifRS()
    {
    }

    [Serializable]
 	[XmlRoot("OTA_HotelResModifyNotifRS", Namespace = "http://www.opentravel.org/OTA/2003/05")]
	public class Reservierungen
	{
        [XmlElement("Success")]
	    public string sSuccess { get; set; }

        /// <summary>
        /// A null list leaves Errors out of the output.
        /// </summary>
        [XmlArray("Errors"), XmlArrayItem(typeof(Error), ElementName = "Error")]
        public List<Error> List_Error { get; set; }
	}

    [Serializable]
	[XmlRoot("Error")]
	public class Error
	{
        [XmlAttribute("Type")]
        public string sType { get; set; }

        [XmlAttribute("Language")]
        public string sLanguage { get; set; }

        [XmlAttribute("Code")]
        public string sCode { get; set; }

        [XmlText]
        public string sText { get; set; } 
	}
}
}
