using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal
{
    /// <summary>
    /// Antwort von booking.com auf "reservationssummary": die Reservierungen des Hotels
    /// </summary>
    [XmlRoot("reservations")]
    public class BookingBuchungen
    {
        [XmlElement("reservation")]
        public List<BookingBuchung> List_Buchungen { get; set; }
    }

    public class BookingBuchung
    {
        /// <summary>
        /// Reservierungsnummer bei booking.com
        /// </summary>
        [XmlAttribute("id")]
        public string sId { get; set; }
    }

    /// <summary>
    /// Antwort von booking.com auf "roomrates": die Zimmer des Hotels mit ihren Raten
    /// </summary>
    [XmlRoot("rooms")]
    public class BookingKategorien
    {
        [XmlElement("room")]
        public List<BookingKategorie> List_Kategorien { get; set; }
    }

    public class BookingKategorie
    {
        [XmlAttribute("id")]
        public string sId { get; set; }

        [XmlAttribute("room_name")]
        public string sKategorieName { get; set; }

        [XmlArray("rates")]
        [XmlArrayItem("rate")]
        public List<BookingRateXml> List_Raten { get; set; }
    }

    public class BookingRateXml
    {
        [XmlAttribute("id")]
        public string sId { get; set; }

        [XmlAttribute("rate_name")]
        public string sRateName { get; set; }
    }

    /// <summary>
    /// Zimmer von booking.com mit seinen Raten zur Auswahl der Mappingcodes
    /// </summary>
    public class BookingMappings
    {
        /// <summary>
        /// Zimmer-Id bei booking.com
        /// </summary>
        public string sMapping { get; set; }

        public string sKategorieName { get; set; }

        public List<BookingRate> List_Raten { get; set; } = new List<BookingRate>();
    }

    public class BookingRate
    {
        /// <summary>
        /// Raten-Id bei booking.com
        /// </summary>
        public string sMapping { get; set; }

        public string sRateName { get; set; }
    }
}
