/*
 * Defines the XmlSerializer shapes of the OTA_HotelDescriptiveInfoRS reply. KategorienRS is the
 * success form, nesting HotelDescriptiveContents, FacilityInfo and GuestRoom elements.
 * KategorienErrorRS uses the same root name but carries an Errors list instead.
 * OTA_HotelDescriptiveInfoRSFunctions fills one of the two and serializes it, so a client tells
 * success from error by whether a Success or an Errors element is present.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.IxneDex.v1
{
	public class OTA_HotelDescriptiveInfoRS
	{
		public OTA_HotelDescriptiveInfoRS()
		{
		}

		[XmlRoot("OTA_HotelDescriptiveInfoRS")]
		[System.SerializableAttribute()]
		public class KategorienRS
		{
			/// <summary>
			/// Typed as object and carries no data of its own; XmlSerializer writes the element
			/// only when the property is non-null.
			/// </summary>
			[XmlElement("Success")]
			public object Success { get; set; }
			[System.Xml.Serialization.XmlArrayAttribute("HotelDescriptiveContents")]
			[System.Xml.Serialization.XmlArrayItemAttribute(typeof(HotelDescriptiveContent), ElementName = "HotelDescriptiveContent")]
			public List<HotelDescriptiveContent> HotelDescriptiveContents { get; set; }

			[System.Xml.Serialization.XmlAttribute()]
			public string EchoToken { get; set; }
			[System.Xml.Serialization.XmlAttribute()]
			public string PrimaryLangID { get; set; }
			[System.Xml.Serialization.XmlAttribute()]
			public string Target { get; set; }
			[System.Xml.Serialization.XmlAttribute()]
			public string TimeStamp { get; set; }
			[System.Xml.Serialization.XmlAttribute()]
			public string Version { get; set; }

			/// <summary>
			/// The list is created here so callers can Add to it without a null check.
			/// </summary>
			public KategorienRS()
			{
				HotelDescriptiveContents = new List<HotelDescriptiveContent>();
			}
		}

		[XmlRoot("HotelDescriptiveContent")]
		[System.SerializableAttribute()]
		public class HotelDescriptiveContent
		{
			[XmlElement("FacilityInfo")]
			public FacilityInfo FacilityInfo { get; set; }
		}

		[XmlRoot("FacilityInfo")]
		[System.SerializableAttribute()]
		public class FacilityInfo
		{
			[System.Xml.Serialization.XmlArrayAttribute("GuestRooms")]
			[System.Xml.Serialization.XmlArrayItemAttribute(typeof(GuestRoom), ElementName = "GuestRoom")]
			public List<GuestRoom> GuestRooms { get; set; }

			public FacilityInfo()
			{
				GuestRooms = new List<GuestRoom>();
			}
		}

		[XmlRoot("GuestRoom")]
		[System.SerializableAttribute()]
		public class GuestRoom
		{
			/// <summary>
			/// String attributes left null, such as the occupancy values that Get_Kategorien never
			/// sets, are left out of the output.
			/// </summary>
			[System.Xml.Serialization.XmlAttribute()]
			public string RoomTypeName { get; set; }
			[System.Xml.Serialization.XmlAttribute()]
			public string MinOccupancy { get; set; }
			[System.Xml.Serialization.XmlAttribute()]
			public string StandardOccupancy { get; set; }
			[System.Xml.Serialization.XmlAttribute()]
			public string MaxOccupancy { get; set; }
			/// <summary>
			/// Because Code is an int, it is always written, as 0 when never set.
			/// </summary>
			[System.Xml.Serialization.XmlAttribute()]
			public int Code { get; set; }
		}

		/// <summary>
		/// Shares its root name with KategorienRS, so both forms serialize as
		/// OTA_HotelDescriptiveInfoRS and differ only in their content.
		/// </summary>
		[XmlRoot("OTA_HotelDescriptiveInfoRS")]
		[System.SerializableAttribute()]
		public class KategorienErrorRS
		{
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

			public KategorienErrorRS()
			{
				List_Error = new List<Error>();
			}
		}

		[XmlRoot("Error")]
		[System.SerializableAttribute()]
		public class Error
		{
			[XmlAttribute("Type")]
			public string sTyp { get; set; }
			[XmlAttribute("Code")]
			public string sCode { get; set; }
			[XmlAttribute("ShortText")]
			public string sText { get; set; }
		}
	}
}
