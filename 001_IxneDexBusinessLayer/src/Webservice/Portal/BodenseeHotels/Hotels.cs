/*
 * Defines the XML shape of a price list for a hotel portal: a Hotels root holding any number of
 * Hotel elements, each with price, coordinates and an id as attributes plus one Angebot child for
 * offer details. Every value is a string, so number and date formatting is left to whoever fills
 * the objects before serializing.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.IBE.V5;
using System;
using System.Collections.Generic;
using System.Web.Services;
using System.Xml;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Portal.BodenseeHotels
{
    public class Hotels
    {
        public Hotels()
        { }

        [System.Serializable]
        [XmlRoot("Hotels")]
        public class PreiseHotelPortal
        {
            public PreiseHotelPortal()
            {
                // Starting with an empty list lets callers add hotels straight away; a root with
                // no entries serializes as an empty Hotels element.
                List_Hotel = new List<Hotel>();
            }

            [XmlElement("Hotel")]
            public List<Hotel> List_Hotel { get; set; }
        }
        [System.Serializable]
        [XmlRoot("Hotel")]
        public class Hotel
        {
            [XmlAttribute("BestAvailableRate")]
            public string sPreis { get; set; }

            [XmlAttribute("GeoLong")]
            public string sGpsLong { get; set; }

            [XmlAttribute("GeoLat")]
            public string sGpsLat { get; set; }

            [XmlAttribute("BenutzerID")]
            public string sHotelId { get; set; }

            [XmlElement("Angebot")]
            public Angebot Angebot { get; set; }
            public Hotel()
            {
                // Each new Hotel gets an empty Angebot, so unless a caller replaces it with null,
                // a serialized hotel carries an Angebot element even when no offer fields were
                // set.
                Angebot = new Angebot();
            }
        }
        [System.Serializable]
        [XmlRoot("Angebot")]
        public class Angebot
        {
            [XmlAttribute("Waehrung")]
            public string sWaehrung { get; set; }

            [XmlAttribute("AngebotNummer")]
            public string sAngebotnummer { get; set; }

            [XmlAttribute("Typ")]
            public string sTyp { get; set; }

            [XmlAttribute("Tage")]
            public string sAnzahlTage { get; set; }

            [XmlElement("AngebotName")]
            public string sAngebotArt { get; set; }

            [XmlElement("AngebotBestpreis")]
            public string sPreis { get; set; }

            [XmlElement("AnzahlZimmer")]
            public string sAnzahlZimmer { get; set; }

            [XmlElement("Querystring")]
            public string sQuery { get; set; }
        }
    }
}
