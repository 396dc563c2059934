/*
 * Defines the object graph that XmlSerializer turns into an OTA_HotelInvCountNotifRQ XML message.
 * The message has a root with TimeStamp, Target, Version and PrimaryLangID attributes, a POS block
 * that identifies the sender, and an Inventories block that lists availability counts per
 * inventory code over date ranges. The outer class only groups the nested types. Constructors
 * pre-create every single child object, so callers can set nested attributes without null checks.
 * Every value is a string, so callers must format dates and numbers before assigning them.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.HotelNetSolutions
{
	public class OTA_HotelInvCountNotifRQ
	{
		public OTA_HotelInvCountNotifRQ()
		{
		}

		/// <summary>
		/// This XmlRoot names the document element, so this is the type to give the serializer. The
		/// XmlRoot attributes on the other nested types only take effect if one of them is
		/// serialized by itself.
		/// </summary>
		[System.Serializable()]
		[System.Xml.Serialization.XmlRoot("OTA_HotelInvCountNotifRQ")]
		public class Verfuegbarkeiten
		{
			public Verfuegbarkeiten()
			{
				POS = new POS();
				Inventories = new Inventories();
			}

			[System.Xml.Serialization.XmlAttribute("TimeStamp")]
			public string sTimeStamp { get; set; }

			[System.Xml.Serialization.XmlAttribute("Target")]
			public string sTarget { get; set; }

			[System.Xml.Serialization.XmlAttribute("Version")]
			public string sVersion { get; set; }

			[System.Xml.Serialization.XmlAttribute("PrimaryLangID")]
			public string sPrimaryLangID { get; set; }

			[System.Xml.Serialization.XmlElement("POS")]
			public POS POS { get;  set; }

			[System.Xml.Serialization.XmlElement("Inventories")]
			public Inventories Inventories { get; set; }
		}

		[System.Serializable()]
		[System.Xml.Serialization.XmlRoot("POS")]
		public class POS
		{
			public POS()
			{
				Source = new Source();
			}

			[System.Xml.Serialization.XmlElement("Source")]
			public Source Source { get; set; }
		}

		[System.Serializable()]
		[System.Xml.Serialization.XmlRoot("Source")]
		public class Source
		{
			public Source()
			{
				RequestorID = new RequestorID();
				BookingChannel = new BookingChannel();
			}

			[System.Xml.Serialization.XmlElement("RequestorID")]
			public RequestorID RequestorID { get; set; }

			[System.Xml.Serialization.XmlElement("BookingChannel")]
			public BookingChannel BookingChannel { get; set; }
		}

		[System.Serializable()]
		[System.Xml.Serialization.XmlRoot("RequestorID")]
		public class RequestorID
		{
            /// <summary>
            /// ID, ID_Context and MessagePassword are all written as attributes of the RequestorID
            /// element, with no extra handling.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("ID")]
            public string sID { get; set; }

            [System.Xml.Serialization.XmlAttribute("ID_Context")]
			public string sIdContext { get; set; }

			[System.Xml.Serialization.XmlAttribute("MessagePassword")]
			public string sMessagePassword { get; set; }
		}

		[System.Serializable()]
		[System.Xml.Serialization.XmlRoot("BookingChannel")]
		public class BookingChannel
		{
			[System.Xml.Serialization.XmlAttribute("Type")]
			public string sTyp { get; set; }
		}

		[System.Serializable()]
		[System.Xml.Serialization.XmlRoot("Inventories")]
		public class Inventories
		{
			public Inventories()
			{
				// The list starts empty, so callers can Add inventories right away.
				List_Inventory = new List<Inventory>();
			}

			[System.Xml.Serialization.XmlAttribute("HotelCode")]
			public string sHotelCode { get; set; }

			[System.Xml.Serialization.XmlAttribute("HotelName")]
			public string sHotelName { get; set; }

			/// <summary>
			/// XmlElement on a list writes each Inventory as its own repeated element directly
			/// under Inventories, with no wrapper element.
			/// </summary>
			[System.Xml.Serialization.XmlElement("Inventory")]
			public List<Inventory> List_Inventory { get; set; }
		}

		[System.Serializable()]
		[System.Xml.Serialization.XmlRoot("Inventory")]
		public class Inventory
		{
			public Inventory()
			{
				// Only StatusApplicationControl is created here. List_InvCount stays null until
				// the caller assigns a list.
				StatusApplicationControl = new StatusApplicationControl();
			}

			[System.Xml.Serialization.XmlElement("StatusApplicationControl")]
			public StatusApplicationControl StatusApplicationControl { get; set; }

			/// <summary>
			/// Unlike the inventory list, these counts sit inside a single InvCounts wrapper
			/// element, with one InvCount child per list entry.
			/// </summary>
			[System.Xml.Serialization.XmlArray("InvCounts"), System.Xml.Serialization.XmlArrayItem(ElementName = "InvCount", Type = typeof(InvCount))]
			public List<InvCount> List_InvCount { get; set; }
		}

		[System.Serializable()]
		[System.Xml.Serialization.XmlRoot("StatusApplicationControl")]
		public class StatusApplicationControl
		{
			/// <summary>
			/// Start and End are copied into the XML exactly as given. Nothing here checks their
			/// format or that Start comes before End.
			/// </summary>
			[System.Xml.Serialization.XmlAttribute("Start")]
			public string sStart { get; set; }

			[System.Xml.Serialization.XmlAttribute("End")]
			public string sEnd { get; set; }

			[System.Xml.Serialization.XmlAttribute("InvCode")]
			public string sInvCode { get; set; }
		}

		[System.Serializable()]
		[System.Xml.Serialization.XmlRoot("InvCount")]
		public class InvCount
		{
			[System.Xml.Serialization.XmlAttribute("CountType")]
			public string sCountType { get; set; }

			[System.Xml.Serialization.XmlAttribute("Count")]
			public string sCount { get; set; }

			[System.Xml.Serialization.XmlAttribute("ActionType")]
			public string sActionType { get; set; }
		}

	}
}
