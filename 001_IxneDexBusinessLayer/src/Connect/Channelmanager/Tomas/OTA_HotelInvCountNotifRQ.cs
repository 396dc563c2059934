/*
 * Builds the OTA_HotelInvCountNotifRQ XML message in the OpenTravel 2003/05 namespace as classes
 * shaped for XmlSerializer. The outer class holds nothing itself and only groups the nested types.
 * Verfuegbarkeiten is the root element. It holds POS, then Source, then RequestorID, plus a list
 * of Inventory entries. Each entry has a StatusApplicationControl and four optional lists: counts,
 * rates, length-of-stay conditions and booking-day conditions. Every value is a string attribute,
 * so callers must format dates and numbers before filling them in.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Xml;
using System.Xml.Serialization;
using System.Web.Mvc;
using IxneDex.BusinessLayer.Admin.Arrangements;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Tomas
{
	public class OTA_HotelInvCountNotifRQ
	{
		[Serializable]
		[XmlRoot(Namespace = "http://www.opentravel.org/OTA/2003/05", ElementName = "OTA_HotelInvCountNotifRQ")]
		public class Verfuegbarkeiten
		{
			/// <summary>
			/// Pre-creating POS and the inventory list lets callers set nested values and add
			/// inventories straight away, without null checks.
			/// </summary>
			public Verfuegbarkeiten()
			{
				this.POS = new POS();
				this.List_Inventory = new List<Inventory>();
			}

			/// <summary>
			/// Target and Version go out as attributes on the root element, not as child elements.
			/// </summary>
			[XmlAttribute()]
			public string Target { get; set; }
			[XmlAttribute()]
			public string Version { get; set; }
			[XmlElement(ElementName = "POS")]
			public POS POS { get; set; }
			/// <summary>
			/// The list is written as an Inventories wrapper element with one Inventory child per
			/// entry.
			/// </summary>
			[XmlArray(ElementName = "Inventories")]
			[XmlArrayItem(typeof(Inventory), ElementName = "Inventory")]
			public List<Inventory> List_Inventory { get; set; }
		}

		/// <summary>
		/// The XmlRoot names on nested types apply only when a type is serialised on its own. As a
		/// property, the XmlElement or XmlArrayItem name on that property decides the element name.
		/// </summary>
		[Serializable]
		[XmlRoot(ElementName = "POS")]
		public class POS
		{
			public POS()
			{
				this.Source = new Source();
			}

			[XmlElement(ElementName = "Source")]
			public Source Source { get; set; }
		}

		[Serializable]
		[XmlRoot(ElementName = "Source")]
		public class Source
		{
			public Source()
			{
				this.RequestorID = new RequestorID();
			}

			/// <summary>
			/// The s prefixes exist only in C#. The XmlAttribute names are the names written to the
			/// XML.
			/// </summary>
			[XmlAttribute("AgentSine")]
			public string sAgentSine { get; set; }
			[XmlAttribute("AgentDutyCode")]
			public string sAgentDutyCode { get; set; }
			[XmlAttribute("TerminalID")]
			public string sTerminalID { get; set; }
			[XmlAttribute("ERSP_UserID")]
			public string sERSP_UserID { get; set; }
			[XmlElement(ElementName = "RequestorID")]
			public RequestorID RequestorID { get; set; }
		}

		[Serializable]
		[XmlRoot(ElementName = "RequestorID")]
		public class RequestorID
		{
			[XmlAttribute("URL")]
			public string sURL { get; set; }
			[XmlAttribute("Type")]
			public string sType { get; set; }
			[XmlAttribute("ID")]
			public string sID { get; set; }
			[XmlAttribute("MessagePassword")]
			public string sMessagePassword { get; set; }
		}


		[Serializable]
		[XmlRoot(ElementName = "Inventory")]
		public class Inventory
		{
			/// <summary>
			/// Only StatusApplicationControl is created here. The four lists stay null until the
			/// caller assigns them.
			/// </summary>
			public Inventory()
			{
				this.StatusApplicationControl = new StatusApplicationControl();
			}

			[XmlElement(ElementName = "StatusApplicationControl")]
			public StatusApplicationControl StatusApplicationControl { get; set; }
			/// <summary>
			/// A list left null is left out of the XML entirely. A list set but empty still
			/// produces its empty wrapper element.
			/// </summary>
			[XmlArray(ElementName = "InvCounts")]
			[XmlArrayItem(typeof(InvCount), ElementName = "InvCount")]
			public List<InvCount> List_InvCount { get; set; }
			[XmlArray(ElementName = "InvRates")]
			[XmlArrayItem(typeof(InvRate), ElementName = "InvRate")]
			public List<InvRate> List_InvRate { get; set; }
			[XmlArray(ElementName = "InvLengthOfStayConditions")]
			[XmlArrayItem(typeof(InvLengthOfStayCondition), ElementName = "InvLengthOfStayCondition")]
			public List<InvLengthOfStayCondition> List_InvLengthOfStayCondition { get; set; }
			[XmlArray(ElementName = "InvBookStartEndConditions")]
			[XmlArrayItem(typeof(InvBookStartEndCondition), ElementName = "InvBookStartEndCondition")]
			public List<InvBookStartEndCondition> List_InvBookStartEndCondition { get; set; }
		}

		[Serializable]
		[XmlRoot(ElementName = "StatusApplicationControl")]
		public class StatusApplicationControl
		{
			/// <summary>
			/// Start, End and InvCode are copied verbatim, so the caller controls the date format
			/// and the code mapping.
			/// </summary>
			[XmlAttribute("Start")]
			public string sStart { get; set; }
			[XmlAttribute("End")]
			public string sEnd { get; set; }
			[XmlAttribute("InvCode")]
			public string sInvCode { get; set; }
		}

		[Serializable]
		[XmlRoot(ElementName = "InvCount")]
		public class InvCount
		{
			[XmlAttribute("Count")]
			public string sCount { get; set; }
			[XmlAttribute("Name")]
			public string sName { get; set; }
		}

		[Serializable]
		[XmlRoot(ElementName = "InvRate")]
		public class InvRate
		{
			/// <summary>
			/// The rate fields are all free strings with no validation, Amount and Persons
			/// included.
			/// </summary>
			[XmlAttribute("FactoryType")]
			public string sFactoryType { get; set; }
			[XmlAttribute("PriceType")]
			public string sPriceType { get; set; }
			[XmlAttribute("Name")]
			public string sName { get; set; }
			[XmlAttribute("Calc")]
			public string sCalc { get; set; }
			[XmlAttribute("Persons")]
			public string sPersons { get; set; }
			[XmlAttribute("Amount")]
			public string sAmount { get; set; }
			[XmlAttribute("FromCondition")]
			public string sFromCondition { get; set; }
			[XmlAttribute("ToCondition")]
			public string sToCondition { get; set; }
		}

		[Serializable]
		[XmlRoot(ElementName = "InvLengthOfStayCondition")]
		public class InvLengthOfStayCondition
		{
			[XmlAttribute("Name")]
			public string sName { get; set; }
			[XmlAttribute("MinimumLengthOfStay")]
			public string sMinimumLengthOfStay { get; set; }
			[XmlAttribute("LengthOfStayDivisibleBy")]
			public string sLengthOfStayDivisibleBy { get; set; }
		}

		[Serializable]
		[XmlRoot(ElementName = "InvBookStartEndCondition")]
		public class InvBookStartEndCondition
		{
			/// <summary>
			/// One start and one end attribute per weekday. Any left null is omitted from the
			/// element, so only the days a caller fills appear.
			/// </summary>
			[XmlAttribute("Name")]
			public string sName { get; set; }
			[XmlAttribute("BookStartMon")]
			public string sBookStartMon { get; set; }
			[XmlAttribute("BookStartTue")]
			public string sBookStartTue { get; set; }
			[XmlAttribute("BookStartWed")]
			public string sBookStartWed { get; set; }
			[XmlAttribute("BookStartThu")]
			public string sBookStartThu { get; set; }
			[XmlAttribute("BookStartFri")]
			public string sBookStartFri { get; set; }
			[XmlAttribute("BookStartSat")]
			public string sBookStartSat { get; set; }
			[XmlAttribute("BookStartSun")]
			public string sBookStartSun { get; set; }

			[XmlAttribute("BookEndMon")]
			public string sBookEndMon { get; set; }
			[XmlAttribute("BookEndTue")]
			public string sBookEndTue { get; set; }
			[XmlAttribute("BookEndWed")]
			public string sBookEndWed { get; set; }
			[XmlAttribute("BookEndThu")]
			public string sBookEndThu { get; set; }
			[XmlAttribute("BookEndFri")]
			public string sBookEndFri { get; set; }
			[XmlAttribute("BookEndSat")]
			public string sBookEndSat { get; set; }
			[XmlAttribute("BookEndSun")]
			public string sBookEndSun { get; set; }
		}
	}
}
