/*
 * Defines the XML shapes of an OTA_HotelInvCountNotifRS reply, one for success and one for errors.
 * Both use the same root element name, so the type handed to XmlSerializer decides which variant
 * is written.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.PMS.hotline
{
	public class OTA_HotelInvCountNotifRS
	{
		#region Klasse AntwortVerfuegbarkeitHotelSuccess

			[Serializable]
			[XmlRoot("OTA_HotelInvCountNotifRS")]
			public class AntwortVerfuegbarkeitHotelSuccess
			{
				#region Properties

				[XmlAttribute("TimeStamp")]
				public string sDatum { get; set; }

				[XmlAttribute("Version")]
				public string sVersion { get; set; }

				[XmlAttribute("Target")]
				public string sTarget { get; set; }

				[XmlAttribute("PrimaryLangID")]
				public string sSprache { get; set; }

				/// <summary>
				/// A null value omits the Success element, and an empty string writes an empty one.
				/// </summary>
				[XmlElement("Success")]
				public string sSuccess { get; set; }

				#endregion
			}

		#endregion

		#region Klasse AntwortVerfuegbarkeitHotelError

			[Serializable]
			[XmlRoot("OTA_HotelInvCountNotifRS")]
			public class AntwortVerfuegbarkeitHotelError
			{
				#region Construktoren

					public AntwortVerfuegbarkeitHotelError()
					{
						// The list is created here so callers can add errors right after
						// construction.
						List_Error = new List<Error>();
					}

				#endregion

				#region Properties

					[XmlAttribute("TimeStamp")]
					public string sDatum { get; set; }
				
					[XmlAttribute("Version")]
					public string sVersion { get; set; }

					[XmlAttribute("Target")]
					public string sTarget { get; set; }

					[XmlAttribute("PrimaryLangID")]
					public string sSprache { get; set; }
					
					/// <summary>
					/// Each Error item is serialized inside a wrapping Errors element.
					/// </summary>
					[XmlArray("Errors"),
					XmlArrayItem(typeof(Error), ElementName = "Error")]
					public List<Error> List_Error { get; set; }
				
				#endregion
			}

		#endregion

		#region Klasse Error

			[Serializable]
			[XmlRoot("Error")]
			public class Error
			{
				#region Properties

					[XmlAttribute("Type")]
					public string sTyp { get; set; }

					[XmlAttribute("Code")]
					public string sCode { get; set; }

					/// <summary>
					/// The message becomes the element's text content, while Type and Code become
					/// attributes.
					/// </summary>
					[XmlText]
					public string sText { get; set; }

					#endregion
			}

		#endregion
	}
}
