/*
 * XmlSerializer shapes for the hotel-data answer built by Get_HotelDataXml. The
 * ChannelmanagerCheckHotelData root holds hotel header elements and a Rooms wrapper of Room
 * elements. Each room writes its code, name, rate type, multiplier and parent ID as attributes,
 * and may carry an Occupancies list of guest counts.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager
{
    public class ChannelmanagerCheckHotelDataXml
    {
        public ChannelmanagerCheckHotelDataXml()
        {

        }

        #region XML-Klassen
        [Serializable]
        [XmlRoot(ElementName = "ChannelmanagerCheckHotelData")]
        public class DatenChannelmanager
        {
            /// <summary>
            /// The room list starts empty so rooms can be added directly. An empty list still
            /// writes an empty Rooms element.
            /// </summary>
            public DatenChannelmanager()
            {
                this.List_Room = new List<Room>();
            }

            [XmlElement("HotelID")]
            public string sHotelId { get; set; }

            [XmlElement("CaesarHotelType")]
            public string sHotelTyp { get; set; }

            [XmlElement("BookingEngineVersion")]
            public string sBookingEngineVersion { get; set; }

            [XmlElement("Year")]
            public string sJahr { get; set; }

            [XmlArrayItem(typeof(ChannelmanagerCheckHotelDataXml.Room), ElementName = "Room")]
            [XmlArray("Rooms")]
            public List<ChannelmanagerCheckHotelDataXml.Room> List_Room { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "Room")]
        public class Room
        {
            public Room()
            {

            }

            [XmlAttribute("Code")]
            public string sCode { get; set; }

            [XmlAttribute("Name")]
            public string sName { get; set; }

            [XmlAttribute("RateType")]
            public string sRateType { get; set; }

            [XmlAttribute("Multiplier")]
            public string sMultiplier { get; set; }

            [XmlAttribute("ParentId")]
            public string sParentId { get; set; }

            /// <summary>
            /// When this list is null the Occupancies wrapper is omitted. An empty list writes the
            /// wrapper with no children.
            /// </summary>
            [XmlArray("Occupancies")]
            [XmlArrayItem(typeof(ChannelmanagerCheckHotelDataXml.Occupancy), ElementName = "Occupancy")]
            public List<ChannelmanagerCheckHotelDataXml.Occupancy> List_Occupancy { get; set; }
        }

        [Serializable]
        [XmlRoot(ElementName = "Occupancy")]
        public class Occupancy
        {
            public Occupancy()
            {

            }
            /// <summary>
            /// The guest count is kept as text, for example "2" for two guests.
            /// </summary>
            [XmlAttribute("NumberOfGuests")]
            public string sNumberOfGuests { get; set; }
        }
        #endregion XML-Klassen
    }
}
