/*
 * Defines the deserialization targets for an OTA rate amount notification. A root element carries
 * RateAmountMessages with a HotelCode. Each RateAmountMessage pairs a StatusApplicationControl
 * (room type code, start, end, rate plan code) with Rates that hold per-occupancy base amounts and
 * additional-guest amounts. All values stay strings; OTA_HotelRateAmountNotifRQFunctions validates
 * and converts them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;



namespace IxneDex.BusinessLayer.Webservice.Channelmanager.siteminder
{
	public class OTA_HotelRateAmountNotifRQ
	{
		public OTA_HotelRateAmountNotifRQ ()
		{

		}

		/// <summary>
		/// Only the root element names the OTA namespace. Unqualified child elements inherit it as
		/// their default, so incoming messages must use that namespace throughout.
		/// </summary>
		[Serializable()]
		[XmlRoot("OTA_HotelRateAmountNotifRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
		public class AnfragePreiseHotel
		{
			public AnfragePreiseHotel()
			{
				// XmlSerializer runs this constructor, so a missing RateAmountMessages element
				// leaves an empty object instead of null.
				Kategorien = new Kategorien();
			}

			[XmlAttributeAttribute("TimeStamp")]
			public string sDatum { get; set; }

			[XmlAttributeAttribute("Version")]
			public string sVersion { get; set; }

			[XmlAttributeAttribute("EchoToken")]
			public string sToken { get; set; }

			[XmlElement("RateAmountMessages")]
			public Kategorien Kategorien { get; set; }

		}

		[Serializable()]
		[XmlRoot("RateAmountMessages")]
		public class Kategorien
		{
			public Kategorien()
			{
				List_Kategorie = new List<Kategorie>();
			}

			[XmlAttributeAttribute("HotelCode")]
			public string sHotelId { get; set; }

			/// <summary>
			/// XmlElement on a list flattens it, so RateAmountMessage elements appear directly
			/// under RateAmountMessages without an extra wrapper.
			/// </summary>
			[XmlElement("RateAmountMessage")]
			public List<Kategorie> List_Kategorie { get; set; }
		}

		[Serializable()]
		[XmlRoot("RateAmountMessage")]
		public class Kategorie
		{
			public Kategorie()
			{
				Zeitraum = new Zeitraum();
				List_Rate = new List<Rate>();
			}

			[XmlElement("StatusApplicationControl")]
			public Zeitraum Zeitraum { get; set; }

			[XmlArray("Rates")]
			[XmlArrayItem(typeof(OTA_HotelRateAmountNotifRQ.Rate), ElementName = "Rate")]
			public List<Rate> List_Rate { get; set; }
		}

		[Serializable()]
		[XmlRoot("StatusApplicationControl")]
		public class Zeitraum
		{
			/// <summary>
			/// Holds the external room type code, which Save_Preise maps to an internal category
			/// id.
			/// </summary>
			[XmlAttributeAttribute("InvTypeCode")]
			public string sKategorie { get; set; }

			/// <summary>
			/// Start and End stay unparsed text here; Functions.Check_Datum validates them later.
			/// </summary>
			[XmlAttributeAttribute("Start")]
			public string sStart { get; set; }

			[XmlAttributeAttribute("End")]
			public string sEnde { get; set; }

			[XmlAttributeAttribute("RatePlanCode")]
			public string sVerpflegung { get; set; }


		}

		[Serializable()]
		[XmlRoot("Rate")]
		public class Rate
		{
			public Rate()
			{
				List_PreisPerson = new List<PreisPerson>();
				List_PreisZusaetzlichePerson = new List<PreisZusaetzlichePerson>();
			}
			/// <summary>
			/// Base amounts are listed per guest count. Each additional-guest amount is added once
			/// for every occupancy above the last base entry.
			/// </summary>
			[XmlArray("BaseByGuestAmts")]
			[XmlArrayItem(typeof(OTA_HotelRateAmountNotifRQ.PreisPerson), ElementName = "BaseByGuestAmt")]
			public List<PreisPerson> List_PreisPerson { get; set; }

			[XmlArray("AdditionalGuestAmounts")]
			[XmlArrayItem(typeof(OTA_HotelRateAmountNotifRQ.PreisZusaetzlichePerson), ElementName = "AdditionalGuestAmount")]
			public List<PreisZusaetzlichePerson> List_PreisZusaetzlichePerson { get; set; }

		}


		[Serializable()]
		[XmlRoot("BaseByGuestAmt")]
		public class PreisPerson
		{
			/// <summary>
			/// NumberOfGuests must pass Check_Integer and AmountAfterTax must pass Check_Decimal,
			/// or Save_Preise skips the entry.
			/// </summary>
			[XmlAttributeAttribute("NumberOfGuests")]
			public string sBelegung { get; set; }

			[XmlAttributeAttribute("AmountAfterTax")]
			public string sPreis { get; set; }

			[XmlAttributeAttribute("AgeQualifyingCode")]
			public string sAlterCode { get; set; }


		}

		[Serializable()]
		[XmlRoot("AdditionalGuestAmount")]
		public class PreisZusaetzlichePerson
		{
			/// <summary>
			/// The additional-guest amount is a per-person surcharge, not a total price.
			/// </summary>
			[XmlAttributeAttribute("Amount")]
			public string sPreis { get; set; }

			[XmlAttributeAttribute("AgeQualifyingCode")]
			public string sAlterCode { get; set; }
		}


	}
}
