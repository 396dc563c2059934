/*
 * Defines the XML shape of a Trivago hotel availability answer. The HotelAvailability root carries
 * the echoed request, a deep link and a list of available rates, each with a total cost, daily
 * rates and booking terms. Every value is a string, so the code that fills it decides the
 * formatting, and XmlSerializer does not write string properties left null.
 */
using System;
using System.Collections.Generic;

using IxneDex.BusinessLayer.Webservice.Portal;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.IBE.V5;
using System.Xml.Serialization;

using Admin = IxneDex.BusinessLayer.Admin;

namespace IxneDex.BusinessLayer.Webservice.Portal.Trivago
{
    /// <summary>
    /// Only a container for the nested XML classes; it has no members of its own.
    /// </summary>
    public class HotelAvailability
    {
        public HotelAvailability() { }
    
        #region Xml Klassen
        /// <summary>
        /// The root element. XmlRoot on the other nested types only matters when one of them is
        /// serialized on its own; inside this tree the names come from the XmlElement and
        /// XmlArrayItem attributes on the properties.
        /// </summary>
        [XmlRoot("HotelAvailability")]
        [Serializable()]
        public class PreiseHotelPortal
        {
            /// <summary>
            /// Creates the rate list up front so callers can add rates without a null check; an
            /// empty list is written as an empty AvailableRates element.
            /// </summary>
            public PreiseHotelPortal()
            {
                List_Verfuegbarkeit = new List<Verfuegbarkeit>();
            }

            [XmlElement("HotelID")]
            public string sHotelId { get; set; }

            [XmlElement("Currency")]
            public string sWaehrung { get; set; }

            [XmlElement("CheckIn")]
            public string sAnreise { get; set; }

            [XmlElement("CheckOut")]
            public string sAbreise { get; set; }

            [XmlElement("NumberOfRooms")]
            public string sAnzahlZimmer { get; set; }

            [XmlElement("NumberOfAdults")]
            public string sAnzahlErwachsene { get; set; }

            [XmlElement("NumberOfChildren")]
            public string sAnzahlKinder { get; set; }

            [XmlElement("DeepLink")]
            public string sLink { get; set; }

            /// <summary>
            /// Wraps the rates in one AvailableRates element, with one AvailableRate child per
            /// rate.
            /// </summary>
            [XmlArray("AvailableRates"), XmlArrayItem(typeof(Verfuegbarkeit), ElementName = "AvailableRate")]
            public List<Verfuegbarkeit> List_Verfuegbarkeit { get; set; }   
        }
        
        [XmlRoot("AvailableRate")]
        [Serializable()]
        public class Verfuegbarkeit
        {
            /// <summary>
            /// All three child objects are created here so callers can set their fields directly.
            /// </summary>
            public Verfuegbarkeit()
            {
                PreisGesamt = new PreisGesamt();
                List_Preis = new List<Preis>();
                Buchungsbedingung = new Buchungsbedingung();
            }
            
            [XmlElement("RateDescription")]
            public string sArt { get; set; }
            
            [XmlElement("RoomName")]
            public string sKategorieBezeichnung { get; set; }
            
            [XmlElement("TotalCostOfBooking")]
            public PreisGesamt PreisGesamt { get; set; }
            
            [XmlArray("DailyRates"), XmlArrayItem(typeof(Preis), ElementName = "DailyRate")]
            public List<Preis> List_Preis { get; set; }
            
            [XmlElement("BookingTerms")]
            public Buchungsbedingung Buchungsbedingung { get; set; }
        }

        /// <summary>
        /// All four values are written as attributes of the TotalCostOfBooking element.
        /// </summary>
        [XmlRoot("TotalCostOfBooking")]
        [Serializable()]
        public class PreisGesamt
        {
            [XmlAttribute("VAT")]
            public string sSteuer { get; set; }
            
            [XmlAttribute("RateInclTouristTax")]
            public string sPreisInklKurtaxe { get; set; }
            
            [XmlAttribute("TouristTax")]
            public string sKurtaxe { get; set; }
            
            [XmlAttribute("RateExclTouristTax")]
            public string sPreisExklKurtaxe { get; set; }
        }
        
        /// <summary>
        /// Written as attributes of one DailyRate element.
        /// </summary>
        [XmlRoot("DailyRate")]
        [Serializable()]
        public class Preis
        {
            [XmlAttribute("BoardingIncluded")]
            public string sVerpflegungInklusive { get; set; }
            
            [XmlAttribute("BoardingType")]
            public string sVerpflegung { get; set; }
            
            [XmlAttribute("RoomRatePerUnit")]
            public string sPreis { get; set; }
            
            [XmlAttribute("Day")]
            public string sTag { get; set; }
        }
        
        /// <summary>
        /// Written as attributes of the BookingTerms element.
        /// </summary>
        [XmlRoot("BookingTerms")]
        [Serializable()]
        public class Buchungsbedingung
        {
            [XmlAttribute("GuaranteeNeeded")]
            public string sGarantie { get; set; }
            
            [XmlAttribute("CancellationDeadline")]
            public string sStornofrist { get; set; }
            
            [XmlAttribute("FreeCancellation")]
            public string sStornoKostenfrei { get; set; }
        }
        #endregion
    }
}
