/*
 * Defines the XML shapes of the availability response. One shape is a success document: RoomStays
 * holding RoomStay items, each with RoomTypes and RatePlans. The other is an error document with
 * an Errors list. Both use the root name OTA_HotelAvailRS, and the caller decides which one to
 * serialize.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Web;


namespace IxneDex.BusinessLayer.Webservice.Channelmanager.siteminder
{
	public class OTA_HotelAvailRS
	{

		/// <summary>
		/// The constructor creates the room list, so a response with no categories still serializes
		/// an empty RoomStays element. The namespace is not set here; it comes from the
		/// XmlSerializer the caller builds.
		/// </summary>
		[Serializable()]
		[XmlRoot("OTA_HotelAvailRS")]
		public class AntwortKategorieHotelSuccess
		{
			public AntwortKategorieHotelSuccess()
			{
				List_Zimmer = new List<OTA_HotelAvailRS.Zimmer>();
			}


			[XmlAttributeAttribute("TimeStamp")]
			public string sDatum { get; set; }

			[XmlAttributeAttribute("Version")]
			public string sVersion { get; set; }

			[XmlAttributeAttribute("EchoToken")]
			public string sToken { get; set; }

			[XmlElement("Success")]
			public string sSuccess { get; set; }

			/// <summary>
			/// XmlArray together with XmlArrayItem gives a RoomStays wrapper with one RoomStay
			/// child per list entry.
			/// </summary>
			[XmlArray("RoomStays")]
			[XmlArrayItem(typeof(OTA_HotelAvailRS.Zimmer), ElementName = "RoomStay")]
			public List<Zimmer> List_Zimmer { get; set; }

		}


		/// <summary>
		/// OTA_HotelAvailRQFunctions.Get_Kategorien fills each RoomStay with exactly one RoomType
		/// and one RatePlan.
		/// </summary>
		[Serializable()]
		[XmlRoot("RoomStay")]
		public class Zimmer
		{
			public Zimmer()
			{
				List_ZimmerTyp = new List<ZimmerTyp>();
				List_Rate = new List<Rate>();
			}

			[XmlArray("RoomTypes")]
			[XmlArrayItem(typeof(OTA_HotelAvailRS.ZimmerTyp), ElementName = "RoomType")]
			public List<ZimmerTyp> List_ZimmerTyp { get; set; }

			[XmlArray("RatePlans")]
			[XmlArrayItem(typeof(OTA_HotelAvailRS.Rate), ElementName = "RatePlan")]
			public List<Rate> List_Rate { get; set; }

		}

		[Serializable()]
		[XmlRoot("RoomType")]
		public class ZimmerTyp
		{
			public ZimmerTyp()
			{
				ZimmerBeschreibung = new ZimmerBeschreibung();
			}

			/// <summary>
			/// Holds the external room type code that the mapping lookup produced, not the internal
			/// category id.
			/// </summary>
			[XmlAttributeAttribute("RoomTypeCode")]
			public string sMapping { get; set; }

			[XmlElement("RoomDescription")]
			public ZimmerBeschreibung ZimmerBeschreibung { get; set; }



		}

		[Serializable()]
		[XmlRoot("RoomDescription")]
		public class ZimmerBeschreibung
		{
			[XmlAttributeAttribute("Name")]
			public string sBezeichnung { get; set; }
		}

		[Serializable()]
		[XmlRoot("RatePlan")]
		public class Rate
		{
			/// <summary>
			/// The constructor creates the description object, so callers can set
			/// RateBeschreibung.sName directly without a null check.
			/// </summary>
			public Rate()
			{
				RateBeschreibung = new RateBeschreibung();
			}

			[XmlAttributeAttribute("RatePlanCode")]
			public string sCode { get; set; }

			[XmlElement("RatePlanDescription")]
			public RateBeschreibung RateBeschreibung { get; set; }



		}

		[Serializable()]
		[XmlRoot("RatePlanDescription")]
		public class RateBeschreibung
		{
			[XmlAttributeAttribute("Name")]
			public string sName { get; set; }
		}



		/// <summary>
		/// Uses the same root name as the success type. Create_Error serializes this type in place
		/// of the success document.
		/// </summary>
		[Serializable()]
		[XmlRoot("OTA_HotelAvailRS")]
		public class AntwortKategorieHotelError
		{
			public AntwortKategorieHotelError()
			{
				List_Error = new List<OTA_HotelAvailRS.Error>();
			}

			[XmlAttributeAttribute("TimeStamp")]
			public string sDatum { get; set; }

			[XmlAttributeAttribute("Version")]
			public string sVersion { get; set; }

			[XmlAttributeAttribute("Target")]
			public string sTarget { get; set; }

			[XmlAttributeAttribute("PrimaryLangID")]
			public string sSprache { get; set; }

			[XmlAttributeAttribute("AltLangID")]
			public string sSpracheAlt { get; set; }

			[XmlArray("Errors")]
			[XmlArrayItem(typeof(OTA_HotelAvailRS.Error), ElementName = "Error")]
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
			/// XmlText puts the message in the element's text content, while type and code go into
			/// attributes.
			/// </summary>
			[XmlTextAttribute()]
			public string sText { get; set; }

		}
	}
}
