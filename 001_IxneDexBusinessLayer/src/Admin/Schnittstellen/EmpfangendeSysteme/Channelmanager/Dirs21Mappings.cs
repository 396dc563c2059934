/*
 * Data classes for channel-manager inventory mapping. Dirs21Mappings holds four name and mapping
 * lists, for categories, rates, services and arrangements. The request and response classes use
 * XmlSerializer attributes that shape them as InventoryRequest and InventoryResponse documents.
 * The response carries lists of add-ons, channels, child age ranges, rates, rooms and room
 * requests, plus one Property element. Rooms reuse the shared element type and add their own
 * nested list of rates.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager
{
    public class Dirs21Mappings
    {
        /// <summary>
        /// All four lists are created here, so callers can add to them without checking for null.
        /// </summary>
        public Dirs21Mappings()
        {
            this.List_Kategorien = new List<Dirs21MappingsElement>();
            this.List_Raten = new List<Dirs21MappingsElement>();
            this.List_Leistungen = new List<Dirs21MappingsElement>();
            this.List_Arrangement = new List<Dirs21MappingsElement>();
        }

        public List<Dirs21MappingsElement> List_Kategorien { get; set; }
        public List<Dirs21MappingsElement> List_Raten { get; set; }
        public List<Dirs21MappingsElement> List_Leistungen { get; set; }
        public List<Dirs21MappingsElement> List_Arrangement { get; set; }
    }

    /// <summary>
    /// Pairs a mapping value with a display name for one entry of the lists above.
    /// </summary>
    public class Dirs21MappingsElement
    {
        public string sMapping { get; set; }
        public string sName { get; set; }
    }

    [XmlRoot("InventoryRequest")]
    [Serializable()]
    public class Dirs21MappingsRequest
    {
        /// <summary>
        /// XmlSerializer writes and reads this attribute in xs:dateTime format.
        /// </summary>
        [XmlAttribute("DateTime")]
        public DateTime DateTime { get; set; }

        /// <summary>
        /// The property HotelId is mapped to the XML attribute Property_id.
        /// </summary>
        [XmlAttribute("Property_id")]
        public string HotelId { get; set; }
    }

    [XmlRoot("InventoryResponse")]
    [Serializable()]
    public class Dirs21MappingsResponse
    {
        [XmlArray("AddOns")]
        [XmlArrayItem("AddOn", typeof(Dirs21MappingElement))]
        public List<Dirs21MappingElement> List_AddOn { get; set; }

        [XmlArray("Channels")]
        [XmlArrayItem("Channel", typeof(Dirs21MappingElement))]
        public List<Dirs21MappingElement> List_Channel { get; set; }

        /// <summary>
        /// Child age ranges use the item name Range and are read into the shared element type
        /// through AgeMin and AgeMax.
        /// </summary>
        [XmlArray("Children")]
        [XmlArrayItem("Range", typeof(Dirs21MappingElement))]
        public List<Dirs21MappingElement> List_Children { get; set; }

        [XmlArray("Rates")]
        [XmlArrayItem("Rate", typeof(Dirs21MappingElement))]
        public List<Dirs21MappingElement> List_Rates { get; set; }

        /// <summary>
        /// Room items are deserialized as Dirs21MappingRoom, so each room can carry its own rate
        /// list.
        /// </summary>
        [XmlArray("Rooms")]
        [XmlArrayItem("Room", typeof(Dirs21MappingRoom))]
        public List<Dirs21MappingRoom> List_Room { get; set; }

        [XmlArray("RoomRequests")]
        [XmlArrayItem("RoomRequest", typeof(Dirs21MappingElement))]
        public List<Dirs21MappingElement> List_RoomRequests { get; set; }

        [XmlElement("Property")]
        public Dirs21MappingElement Property { get; set; }
    }

    [Serializable()]
    public class Dirs21MappingRoom : Dirs21MappingElement
    {
        [XmlArray("Rates")]
        [XmlArrayItem("Rate", typeof(Dirs21MappingElement))]
        public List<Dirs21MappingElement> List_Rates { get; set; }
    }

    [Serializable()]
    public class Dirs21MappingElement
    {
        /// <summary>
        /// The XML attribute _id is read as a 64-bit number, so a value that is not numeric makes
        /// deserialization fail.
        /// </summary>
        [XmlAttribute("_id")]
        public Int64 Id { get; set; }

        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("Code")]
        public string Code { get; set; }

        [XmlAttribute("Type")]
        public string Type { get; set; }

        [XmlAttribute("Url")]
        public string Url { get; set; }

        [XmlAttribute("AgeMax")]
        public string AgeMax { get; set; }

        [XmlAttribute("AgeMin")]
        public string AgeMin { get; set; }

        [XmlAttribute("Description")]
        public string Description { get; set; }

        /// <summary>
        /// As an XML attribute, this flag must be 'true', 'false', '1' or '0' for XmlSerializer to
        /// read it.
        /// </summary>
        [XmlAttribute("IsPackage")]
        public bool IsPackage { get; set; }

        /// <summary>
        /// When the occupancy attributes are missing, they stay at the int default of 0.
        /// </summary>
        [XmlAttribute("DefaultOccupancy")]
        public Int32 DefaultOccupancy { get; set; }

        [XmlAttribute("MaxOccupancy")]
        public Int32 MaxOccupancy { get; set; }

        [XmlAttribute("MinOccupancy")]
        public Int32 MinOccupancy { get; set; }
    }
}
