/*
 * Defines the two response shapes for a rate amount notification. One is a success document with a
 * Success element; the other is an error document with an Errors list of typed, coded messages.
 * Both share the root name OTA_HotelRateAmountNotifRS, so the response type is chosen by which
 * class gets serialized.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Web;


namespace IxneDex.BusinessLayer.Webservice.Channelmanager.siteminder
{
	public class OTA_HotelRateAmountNotifRS
	{
		public OTA_HotelRateAmountNotifRS()
		{

		}

		/// <summary>
		/// It has no constructor or list, and the Success element is written from sSuccess as set.
		/// </summary>
		[Serializable()]
		[XmlRoot("OTA_HotelRateAmountNotifRS")]
		public class AntwortPreiseHotelSuccess
		{
			[XmlAttributeAttribute("TimeStamp")]
			public string sDatum { get; set; }

			[XmlAttributeAttribute("Version")]
			public string sVersion { get; set; }

			[XmlAttributeAttribute("EchoToken")]
			public string sToken { get; set; }

			[XmlElement("Success")]
			public string sSuccess { get; set; }

		}

		/// <summary>
		/// The constructor creates the error list, so entries can be added right away.
		/// </summary>
		[Serializable()]
		[XmlRoot("OTA_HotelRateAmountNotifRS")]
		public class AntwortPreiseHotelError
		{
			public AntwortPreiseHotelError()
			{
				List_Error = new List<OTA_HotelRateAmountNotifRS.Error>();
			}

			[XmlAttributeAttribute("TimeStamp")]
			public string sDatum { get; set; }

			[XmlAttributeAttribute("Version")]
			public string sVersion { get; set; }

			[XmlAttributeAttribute("EchoToken")]
			public string sToken { get; set; }

			[XmlArray("Errors")]
			[XmlArrayItem(typeof(OTA_HotelRateAmountNotifRS.Error), ElementName = "Error")]
			public List<Error> List_Error { get; set; }

		}

		[Serializable()]
		[XmlRoot("Error")]
		public class Error
		{
			[XmlAttributeAttribute("Type")]
			public string sTyp { get; set; }

			[XmlAttributeAttribute("Code")]
			public string sCode { get; set; }

			/// <summary>
			/// The error message is written as the Error element's text, while type and code go
			/// into its attributes.
			/// </summary>
			[XmlTextAttribute()]
			public string sText { get; set; }
		}
	}
}
