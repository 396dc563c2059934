/*
 * Declares XmlSerializer shapes for channel-manager data under a CDChannelData root. There are two
 * forms: a hotel-data message (the nested DatenChannelmanager with flat nested Daten rows), and a
 * VerifyDataResponse whose rows group per-date values under one room type. Both roots have the
 * same element name, so a caller must pick the type before serializing or deserializing. Every
 * value, including dates, counts and prices, is kept as a string, so nothing here parses or
 * range-checks it. RoomRateByOccupancy is shared by both row shapes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager
{
    public class CDChannelData
    {
        public CDChannelData()
        {

        }

        #region XML-Klassen
        /// <summary>
        /// Root of the flat hotel-data message. The constructor creates an empty row list, so a
        /// fresh object serializes with no HotelData elements instead of failing on a null list.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "CDChannelData")]
        public class DatenChannelmanager
        {
            public DatenChannelmanager()
            {
                this.List_Daten = new List<CDChannelData.Daten>();
            }

            [XmlElement("ChannelName")]
            public string sSystem { get; set; }

            [XmlElement("HotelID")]
            public string sHotelId { get; set; }

            [XmlElement("Password")]
            public string sPasswort { get; set; }

            [XmlElement("Task")]
            public string sTask { get; set; }

            [XmlElement("Length")]
            public string sLaenge { get; set; }

            [XmlElement("StartDate")]
            public string sStart { get; set; }

            /// <summary>
            /// There is no XmlArray wrapper, so each row is written as a repeated HotelData element
            /// directly under the root.
            /// </summary>
            [XmlElement("HotelData")]
            public List<CDChannelData.Daten> List_Daten { get; set; }
        }

        /// <summary>
        /// One flat row. The room type can arrive either as a RoomType child element or as a
        /// RoomType attribute. The two land in separate properties, so a reader has to check both.
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "HotelData")]
        public class Daten
        {
            [XmlElement("StartDate")]
            public string sStart { get; set; }

            [XmlElement("EndDate")]
            public string sEnde { get; set; }

            [XmlElement("RoomType")]
            public string sKategorieElement { get; set; }

            [XmlAttribute("RoomType")]
            public string sKategorieAttribut { get; set; }
            
            [XmlElement("Allocation")]
            public string sVerfuegbarkeit { get; set; }

            [XmlElement("RoomRate")]
            public string sPreis { get; set; }

            [XmlElement("Breakfast")]
            public string sFruehstueck { get; set; }

            [XmlElement("CTA")]
            public string sAnreiseGesperrt { get; set; }

            [XmlElement("CTD")]
            public string sAbreiseGesperrt { get; set; }

            [XmlElement("GTD")]
            public string sGarantie { get; set; }

            [XmlElement("MLOS")]
            public string sMindestaufenthalt { get; set; }

            [XmlElement("Date")]
            public string sDatum { get; set; }

            [XmlElement("Length")]
            public string sLaenge { get; set; }

            /// <summary>
            /// Left null by default, so the RoomRateByOccupancy element is omitted unless a caller
            /// sets it.
            /// </summary>
            [XmlElement("RoomRateByOccupancy")]
            public RoomRateByOccupancy RoomRateByOccupancy { get; set; }
        }
        #endregion XML-Klassen
    }

    /// <summary>
    /// Per-occupancy prices as the attributes Single through NineBeds, one for each guest count
    /// from one to nine. Attributes left null are not written to the XML.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "RoomRateByOccupancy")]
    public class RoomRateByOccupancy
    {
        [XmlAttribute("Single")]
        public string sPreis1Person { get; set; }

        [XmlAttribute("Double")]
        public string sPreis2Personen { get; set; }

        [XmlAttribute("Triple")]
        public string sPreis3Personen { get; set; }

        [XmlAttribute("Quadruple")]
        public string sPreis4Personen { get; set; }

        [XmlAttribute("FiveBeds")]
        public string sPreis5Personen { get; set; }

        [XmlAttribute("SixBeds")]
        public string sPreis6Personen { get; set; }

        [XmlAttribute("SevenBeds")]
        public string sPreis7Personen { get; set; }

        [XmlAttribute("EightBeds")]
        public string sPreis8Personen { get; set; }

        [XmlAttribute("NineBeds")]
        public string sPreis9Personen { get; set; }
    }

    /// <summary>
    /// Response shape that shares the CDChannelData root name. This class sits outside
    /// CDChannelData, so its HotelData rows resolve to the namespace-level Daten below, not to the
    /// nested CDChannelData.Daten.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "CDChannelData")]
    public class VerifyDataResponse
    {
        public VerifyDataResponse()
        {
            this.List_Daten = new List<Daten>();
        }

        [XmlElement("HotelID")]
        public string sHotelId { get; set; }

        [XmlElement("Task")]
        public string sTask { get; set; }

        [XmlElement("Length")]
        public string sLaenge { get; set; }

        [XmlElement("StartDate")]
        public string sStart { get; set; }

        [XmlElement("HotelData")]
        public List<Daten> List_Daten { get; set; }
    }

    /// <summary>
    /// Groups a list of Date entries under a single RoomType attribute. In the nested flat row, by
    /// contrast, each row carries its own dates.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "HotelData")]
    public class Daten
    {
        public Daten()
        {
            this.List_Datum = new List<Datum>();
        }

        [XmlAttribute("RoomType")]
        public string sKategorie { get; set; }

        [XmlElement("Date")]
        public List<Datum> List_Datum { get; set; }
    }

    [Serializable]
    [XmlRoot(ElementName = "Date")]
    public class Datum
    {
        /// <summary>
        /// The price object is pre-created. As long as it is not replaced or cleared, a Datum
        /// writes an empty RoomRateByOccupancy element even when no price is set.
        /// </summary>
        public Datum()
        {
            this.RoomRateByOccupancy = new RoomRateByOccupancy(); 
        }

        [XmlAttribute("Value")]
        public string sDatum { get; set; }

        [XmlElement("Allocation")]
        public string sVerfuegbarkeit { get; set; }

        [XmlElement("RoomRate")]
        public string sPreis { get; set; }

        [XmlElement("Breakfast")]
        public string sFruehstueck { get; set; }

        [XmlElement("CTA")]
        public string sAnreiseGesperrt { get; set; }

        [XmlElement("CTD")]
        public string sAbreiseGesperrt { get; set; }

        [XmlElement("GTD")]
        public string sGarantie { get; set; }

        [XmlElement("MLOS")]
        public string sMindestaufenthalt { get; set; }

        [XmlElement("RoomRateByOccupancy")]
        public RoomRateByOccupancy RoomRateByOccupancy { get; set; }

    }
}
