/*
 * Models the incoming rate plan notification as classes for XmlSerializer. A POS block identifies
 * the requesting system by id and message password. A RatePlans block names one hotel with its
 * password and lists rate plans, each holding dated rates with guest-based amounts and sellable
 * products identified by InvCode and InvType. Every value is kept as the raw attribute string, so
 * parsing dates, amounts and counts falls to the code consuming these objects. Constructors
 * pre-create nested objects and lists, so absent elements deserialize to empty objects rather than
 * null.
 */
using System;
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.Webservice.PMS.hotline
{
    public class OTA_HotelRatePlanNotifRQ
    {
        #region --- Request-Felder ---------------------------------
        /// <summary>
        /// Deserialization expects the root element in this XML namespace; a root without it makes
        /// XmlSerializer throw instead of returning an object.
        /// </summary>
        [Serializable, System.Xml.Serialization.XmlRoot("OTA_HotelRatePlanNotifRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class AnfragePreiseHotel
        {
            /// <summary>
            /// Pre-creating POS and RatePlans means a request missing either element still yields
            /// non-null objects whose strings are null.
            /// </summary>
            public AnfragePreiseHotel()
            {
                Informationen = new Informationen();
                RatenPlaene = new RatenPlaene();
            }

            [System.Xml.Serialization.XmlAttribute("TimeStamp")]
            public string sDatum { get; set; }
            [System.Xml.Serialization.XmlAttribute("Version")]
            public string sVersion { get; set; }
            [System.Xml.Serialization.XmlAttribute("Target")]
            public string sTarget { get; set; }
            [System.Xml.Serialization.XmlElement("POS")]
            public Informationen Informationen { get; set; }
            [System.Xml.Serialization.XmlElement("RatePlans")]
            public RatenPlaene RatenPlaene { get; set; }
        }

        [Serializable, System.Xml.Serialization.XmlRoot("POS")]
        public class Informationen
        {
            public Informationen()
            {
                Quelle = new Quelle();
            }

            [System.Xml.Serialization.XmlElement("Source")]
            public Quelle Quelle { get; set; }
        }

        [Serializable, System.Xml.Serialization.XmlRoot("Source")]
        public class Quelle
        {
            public Quelle()
            {
                ID = new ID();
                Channel = new Channel();
            }

            [System.Xml.Serialization.XmlElement("RequestorID")]
            public ID ID { get; set; }
            [System.Xml.Serialization.XmlElement("BookingChannel")]
            public Channel Channel { get; set; }
        }

        [Serializable, System.Xml.Serialization.XmlRoot("RequestorID")]
        public class ID
        {
            [System.Xml.Serialization.XmlAttribute("ID")]
            public string sID { get; set; }
            /// <summary>
            /// MessagePassword belongs to the requesting system and is separate from the hotel's
            /// HotelPassword on RatePlans.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("MessagePassword")]
            public string sPasswort { get; set; }
            /// <summary>
            /// The ID_Context attribute maps to sFirma and the CompanyName child element maps to
            /// Firma; the two are independent values.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("ID_Context")]
            public string sFirma { get; set; }
            [System.Xml.Serialization.XmlElement("CompanyName")]
            public string Firma { get; set; }
        }

        [Serializable, System.Xml.Serialization.XmlRoot("BookingChannel")]
        public class Channel
        {
            [System.Xml.Serialization.XmlAttribute("Type")]
            public string sTyp { get; set; }
        }

        [Serializable, System.Xml.Serialization.XmlRoot("RatePlans")]
        public class RatenPlaene
        {
            public RatenPlaene()
            {
                List_RatenPlan = new List<RatenPlan>();
            }

            /// <summary>
            /// HotelCode and HotelPassword appear once on RatePlans, so all rate plans in one
            /// message share the same hotel.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("HotelCode")]
            public string sHotelId { get; set; }
            [System.Xml.Serialization.XmlAttribute("HotelPassword")]
            public string sHotelPasswort { get; set; }
            [System.Xml.Serialization.XmlAttribute("HotelName")]
            public string sHotelname { get; set; }
            /// <summary>
            /// XmlElement on a list writes no wrapper, so RatePlan elements repeat directly inside
            /// RatePlans. Rates and SellableProducts instead use XmlArray wrappers.
            /// </summary>
            [System.Xml.Serialization.XmlElement("RatePlan")]
            public List<RatenPlan> List_RatenPlan { get; set; }
        }

        [Serializable, System.Xml.Serialization.XmlRoot("RatePlan")]
        public class RatenPlan
        {
            public RatenPlan()
            {
                List_Rate = new List<Rate>();
                List_Produkt = new List<Produkt>();
            }
            [System.Xml.Serialization.XmlAttribute("RatePlanCode")]
            public string sRatePlanCode { get; set; }
            [System.Xml.Serialization.XmlArray("Rates"), System.Xml.Serialization.XmlArrayItem(typeof(Rate), ElementName = "Rate")]
            public List<Rate> List_Rate { get; set; }
            [System.Xml.Serialization.XmlArray("SellableProducts"), System.Xml.Serialization.XmlArrayItem(typeof(Produkt), ElementName = "SellableProduct")]
            public List<Produkt> List_Produkt { get; set; }
        }

        [Serializable, System.Xml.Serialization.XmlRoot("Rate")]
        public class Rate
        {
            public Rate()
            {
                List_PreisProAnzahl = new List<PreisProAnzahl>();
            }
            /// <summary>
            /// MinLOS, Start, End and Status remain unparsed strings, and a missing attribute
            /// leaves the property null.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("MinLOS")]
            public string sMindestaufenthalt { get; set; }
            [System.Xml.Serialization.XmlAttribute("Start")]
            public string sStart { get; set; }
            [System.Xml.Serialization.XmlAttribute("End")]
            public string sEnde { get; set; }
            [System.Xml.Serialization.XmlAttribute("Status")]
            public string sStatus { get; set; }
            /// <summary>
            /// Each BaseByGuestAmt under BaseByGuestAmts carries NumberOfGuests, AgeQualifyingCode,
            /// the amount with its DecimalPlaces and currency, and an age range.
            /// </summary>
            [System.Xml.Serialization.XmlArray("BaseByGuestAmts"), System.Xml.Serialization.XmlArrayItem(typeof(PreisProAnzahl), ElementName = "BaseByGuestAmt")]
            public List<PreisProAnzahl> List_PreisProAnzahl { get; set; }
        }

        [Serializable, System.Xml.Serialization.XmlRoot("BaseByGuestAmt")]
        public class PreisProAnzahl
        {
            [System.Xml.Serialization.XmlAttribute("NumberOfGuests")]
            public string sAnzahlGaeste { get; set; }
            [System.Xml.Serialization.XmlAttribute("AgeQualifyingCode")]
            public string sAlterCode { get; set; }
            [System.Xml.Serialization.XmlAttribute("DecimalPlaces")]
            public string sDezimalstellen { get; set; }
            /// <summary>
            /// AmountAfterTax and DecimalPlaces are read as separate strings, and these classes
            /// apply no conversion between them.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("AmountAfterTax")]
            public string sBetrag { get; set; }
            [System.Xml.Serialization.XmlAttribute("CurrencyCode")]
            public string sWaehrung { get; set; }
            [System.Xml.Serialization.XmlAttribute("MinAge")]
            public string sAlterVon { get; set; }
            [System.Xml.Serialization.XmlAttribute("MaxAge")]
            public string sAlterBis { get; set; }
        }

        [Serializable, System.Xml.Serialization.XmlRoot("SellableProduct")]
        public class Produkt
        {
            /// <summary>
            /// A SellableProduct carries only the InvCode and InvType strings, and these classes
            /// match them against nothing.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("InvCode")]
            public string sKategorie { get; set; }
            [System.Xml.Serialization.XmlAttribute("InvType")]
            public string sKategorieTyp { get; set; }
        }
        #endregion
    }
}
