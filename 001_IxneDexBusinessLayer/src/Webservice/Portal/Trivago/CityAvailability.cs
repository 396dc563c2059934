/*
 * Defines the XmlSerializer shape of a city availability answer for a portal. PreiseHotelPortal is
 * the CityAvailability root, holding the search parameters as string elements and an
 * AvailableHotels list. Each Hotel in that list carries an ID, a currency, total cost, daily
 * rates, booking terms and a deep link. Every value is a string, so the formatting of dates,
 * prices and flags is set by whoever fills them. Constructors pre-create the nested objects and
 * lists so callers can add to them without null checks.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Portal.Trivago
{
    /// <summary>
    /// Holds only nested types and an empty constructor; the CityAvailability root element itself
    /// is produced by PreiseHotelPortal.
    /// </summary>
    public class CityAvailability
    {
        public CityAvailability() {}

        #region CityAvailability
        /// <summary>
        /// XmlRoot names the document element CityAvailability regardless of the class name, and
        /// the child elements follow the property order, with AvailableHotels last.
        /// </summary>
        [Serializable()]
        [XmlRoot("CityAvailability")]
        public class PreiseHotelPortal
        {
            [XmlElement("CheckIn")]
            public String sAnreise { get; set; }

            [XmlElement("CheckOut")]
            public String sAbreise { get; set; }

            [XmlElement("NumberOfRooms")]
            public String sAnzahlZimmer { get; set; }

            [XmlElement("NumberOfAdults")]
            public String sAnzahlErwachsene { get; set; }

            [XmlElement("NumberOfChildren")]
            public String sAnzahlKinder { get; set; }


            /// <summary>
            /// Each Hotel becomes one AvailableHotel element inside the AvailableHotels wrapper,
            /// and an empty list still writes the empty wrapper.
            /// </summary>
            [XmlArray("AvailableHotels")]
            [XmlArrayItem(typeof(Hotel), ElementName = "AvailableHotel")]
            public List<Hotel> List_Hotel { get; set; }


            public PreiseHotelPortal()
            {
                List_Hotel = new List<Hotel>();
            }
        }
        #endregion

        #region Hotel
        [Serializable]
        [XmlRoot("AvailableHotel")]
        public class Hotel
        {
            [XmlElement("HotelID")]
            public String sHotelId { get; set; }

            [XmlElement("Currency")]
            public String sWaehrung { get; set; }

            [XmlElement("TotalCostOfBooking")]
            public PreisGesamt PreisGesamt { get; set; }

            [XmlArray("DailyRates")]
            [XmlArrayItem(typeof(Preis), ElementName = "DailyRate")]
            public List<Preis> List_Preis { get; set; }

            [XmlElement("BookingTerms")]
            public Buchungsbedingung Buchungsbedingung { get; set; }

            /// <summary>
            /// Written as element text, so the serializer turns any &amp; in the link into
            /// &amp;amp;.
            /// </summary>
            [XmlElement("DeepLink")]
            public String sLink { get; set; }

            /// <summary>
            /// Because the total-cost and booking-terms objects are created here, their elements
            /// are written even when none of their attributes are set, unless a caller replaces
            /// them with null.
            /// </summary>
            public Hotel()
            {
                PreisGesamt = new PreisGesamt();
                List_Preis = new List<Preis>();
                Buchungsbedingung = new Buchungsbedingung();
            }
        }
        #endregion

        #region PreisGesamt
        /// <summary>
        /// Holds its four values as attributes, and any left null is omitted, which can leave an
        /// empty TotalCostOfBooking element.
        /// </summary>
        [Serializable()]
        [XmlRoot("TotalCostOfBooking")]
        public class PreisGesamt
        {
            [XmlAttribute("VAT")]
            public String sSteuer { get; set; }

            [XmlAttribute("RateInclTouristTax")]
            public String sPreisInklKurtaxe { get; set; }

            [XmlAttribute("TouristTax")]
            public String sKurtaxe { get; set; }

            [XmlAttribute("RateExclTouristTax")]
            public String sPreisExklKurtaxe { get; set; }
        }
        #endregion

        #region Preis
        /// <summary>
        /// One DailyRate element is written per list entry in list order, each identifying its day
        /// through the Day attribute.
        /// </summary>
        [Serializable()]
        [XmlRoot("DailyRate")]
        public class Preis
        {
            [XmlAttribute("BoardingIncluded")]
            public String sVerpflegungInklusive { get; set; }

            [XmlAttribute("BoardingType")]
            public String sVerpflegung { get; set; }

            [XmlAttribute("RoomRatePerUnit")]
            public String sPreis { get; set; }

            [XmlAttribute("Day")]
            public String sTag { get; set; }
        }
        #endregion

        #region Buchungsbedingung
        /// <summary>
        /// Holds guarantee, cancellation deadline and free-cancellation values as string
        /// attributes, written exactly as the caller sets them.
        /// </summary>
        [Serializable()]
        [XmlRoot("BookingTerms")]
        public class Buchungsbedingung
        {
            [XmlAttribute("GuaranteeNeeded")]
            public String sGarantie { get; set; }

            [XmlAttribute("CancellationDeadline")]
            public String sStornofrist { get; set; }

            [XmlAttribute("FreeCancellation")]
            public String sStornoKostenfrei { get; set; }
        }
        #endregion
    }
}
