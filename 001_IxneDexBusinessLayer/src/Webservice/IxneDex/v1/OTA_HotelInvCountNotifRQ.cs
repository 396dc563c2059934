/*
 * Declares the XmlSerializer shape of an OTA_HotelInvCountNotifRQ availability request.
 * POS/Source/RequestorID carries the credentials. Inventories carries the hotel code and a list of
 * Inventory entries, each with a StatusApplicationControl (category code, start, end) and its
 * InvCount values. OTA_HotelInvCountNotifRQFunctions deserializes incoming XML into
 * VerfuegbarkeitenRQ and reads it from there.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.IxneDex.v1
{
	public class OTA_HotelInvCountNotifRQ
	{
		public OTA_HotelInvCountNotifRQ()
		{
		}

		[System.SerializableAttribute()]
		[XmlRootAttribute("OTA_HotelInvCountNotifRQ")]
		public class VerfuegbarkeitenRQ
		{
			[XmlElement("Inventories")]
			public Inventories Inventories { get; set; }
			[XmlElement("POS")]
			public POS POS { get; set; }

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
			/// These constructors, like those of the nested types, create every child object.
			/// XmlSerializer keeps such a default when the element is absent, so a request without
			/// POS or Inventories still yields non-null objects whose attributes are null.
			/// </summary>
			public VerfuegbarkeitenRQ()
			{
				this.Inventories = new Inventories();
				this.POS = new POS();
			}
		}

		[System.SerializableAttribute()]
		[XmlRootAttribute("POS")]
		public class POS
		{
			[XmlElement("Source")]
			public Source Source { get; set; }

			public POS()
			{
				this.Source = new Source();
			}
		}

		[System.SerializableAttribute()]
		[XmlRootAttribute("Source")]
		public class Source
		{
			[XmlElement("RequestorID")]
			public RequestorID RequestorID { get; set; }

			public Source()
			{
				this.RequestorID = new RequestorID();
			}
		}

		[System.SerializableAttribute()]
		[XmlRootAttribute("RequestorID")]
		public class RequestorID
		{
			[System.Xml.Serialization.XmlAttribute()]
			public string ID { get; set; }
			[System.Xml.Serialization.XmlAttribute()]
			public string MessagePassword { get; set; }
			/// <summary>
			/// Both spellings of the password attribute are accepted; the processing code prefers
			/// MessagePasswort when both are present.
			/// </summary>
			[System.Xml.Serialization.XmlAttribute()]
			public string MessagePasswort { get; set; }
		}

		[System.SerializableAttribute()]
		[XmlRootAttribute("Inventories")]
		public class Inventories
		{
			/// <summary>
			/// Mapped with XmlElement, so Inventory elements sit directly inside Inventories
			/// without a wrapper, whereas InvCount items are wrapped in an InvCounts element.
			/// </summary>
			[XmlElement("Inventory")]
			public List<Inventory> Inventory { get; set; }

			[System.Xml.Serialization.XmlAttribute()]
			public string HotelCode { get; set; }

			public Inventories()
			{
				this.Inventory = new List<Inventory>();
			}
		}

		[System.SerializableAttribute()]
		[XmlRootAttribute("Inventory")]
		public class Inventory
		{
			[XmlElement("StatusApplicationControl")]
			public StatusApplicationControl StatusApplicationControl { get; set; }
			[System.Xml.Serialization.XmlArrayAttribute("InvCounts")]
			[System.Xml.Serialization.XmlArrayItemAttribute(typeof(InvCount), ElementName = "InvCount")]
			public List<InvCount> InvCounts { get; set; }

			public Inventory()
			{
				this.StatusApplicationControl = new StatusApplicationControl();

				InvCounts = new List<InvCount>();
			}
		}

		[System.SerializableAttribute()]
		[XmlRootAttribute("StatusApplicationControl")]
		public class StatusApplicationControl
		{
			[System.Xml.Serialization.XmlAttribute()]
			public string InvTypeCode { get; set; }
			[System.Xml.Serialization.XmlAttribute()]
			public string Start { get; set; }
			[System.Xml.Serialization.XmlAttribute()]
			public string End { get; set; }
		}

		[System.SerializableAttribute()]
		[XmlRootAttribute("InvCount")]
		public class InvCount
		{
			/// <summary>
			/// Declared as int, so a Count attribute that is not a whole number makes
			/// deserialization throw.
			/// </summary>
			[System.Xml.Serialization.XmlAttribute()]
			public int Count { get; set; }
		}
	}
}
