/*
 * Defines the XML shapes of the descriptive-info response: a success document listing hotels with
 * their guest room categories, and an error document listing errors. Both root classes serialize
 * to the same OTA_HotelDescriptiveInfoRS root element, so the type handed to XmlSerializer alone
 * decides which shape is written. Constructors create their child objects and lists, so builders
 * can add entries without null checks, and an empty list still appears as an empty wrapper
 * element. All values are strings, and a property left null is not written.
 */
using System;
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.Webservice.PMS.hotline
{
    public class OTA_HotelDescriptiveInfoRS
    {
        #region --- Success ----------------------------------------
        [Serializable, System.Xml.Serialization.XmlRoot("OTA_HotelDescriptiveInfoRS")]
        public class AntwortKategorieHotelSuccess
        {
            public AntwortKategorieHotelSuccess()
            {
                List_Hotel = new List<Hotel>();
            }

            [System.Xml.Serialization.XmlAttribute("TimeStamp")]
            public string sDatum { get; set; }
            [System.Xml.Serialization.XmlAttribute("Version")]
            public string sVersion { get; set; }
            [System.Xml.Serialization.XmlAttribute("Target")]
            public string sTarget { get; set; }
            [System.Xml.Serialization.XmlAttribute("PrimaryLangID")]
            public string sSprache { get; set; }
            [System.Xml.Serialization.XmlAttribute("AltLangID")]
            public string sSpracheAlt { get; set; }
            [System.Xml.Serialization.XmlElement("Success")]
            public string sSuccess { get; set; }
            /// <summary>
            /// XmlArray with XmlArrayItem writes a HotelDescriptiveContents wrapper holding one
            /// HotelDescriptiveContent child per hotel.
            /// </summary>
            [System.Xml.Serialization.XmlArray("HotelDescriptiveContents"), System.Xml.Serialization.XmlArrayItem(typeof(Hotel), ElementName = "HotelDescriptiveContent")]
            public List<Hotel> List_Hotel { set; get; }
        }

        /// <summary>
        /// An XmlRoot name only counts when the class itself is the serialized root; as a member,
        /// the XmlElement or XmlArrayItem name on the property applies instead.
        /// </summary>
        [Serializable, System.Xml.Serialization.XmlRoot("HotelDescriptiveContent")]
        public class Hotel
        {
            public Hotel()
            {
                HotelInfo = new HotelInfo();
            }

            [System.Xml.Serialization.XmlAttribute("HotelCode")]
            public string sHotelId { get; set; }
            /// <summary>
            /// Get_Kategorien sets only HotelCode on this class. HotelName, and both attributes on
            /// FacilityInfo, stay null and are therefore not written.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("HotelName")]
            public string sHotelname { get; set; }
            [System.Xml.Serialization.XmlElement("FacilityInfo")]
            public HotelInfo HotelInfo { get; set; }
        }

        [Serializable, System.Xml.Serialization.XmlRoot("FacilityInfo")]
        public class HotelInfo
        {
            public HotelInfo()
            {
                List_Kategorie = new List<Kategorie>();
            }

            [System.Xml.Serialization.XmlAttribute("HotelCode")]
            public string sHotelId { get; set; }
            [System.Xml.Serialization.XmlAttribute("HotelName")]
            public string sHotelname { get; set; }
            /// <summary>
            /// Categories come out as FacilityInfo/GuestRooms/GuestRoom, and an empty list still
            /// produces an empty GuestRooms element.
            /// </summary>
            [System.Xml.Serialization.XmlArray("GuestRooms"), System.Xml.Serialization.XmlArrayItem(typeof(Kategorie), ElementName = "GuestRoom")]
            public List<Kategorie> List_Kategorie { set; get; }
        }

        [Serializable, System.Xml.Serialization.XmlRoot("GuestRoom")]
        public class Kategorie
        {
            public Kategorie()
            {
                KategorieInfo = new KategorieInfo();
            }

            /// <summary>
            /// Filled with the result of Get_MappingSystem rather than the internal category Id.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("ID")]
            public string sMapping { get; set; }
            [System.Xml.Serialization.XmlAttribute("MaxChildOccupancy")]
            public string sKinderMax { get; set; }
            [System.Xml.Serialization.XmlAttribute("MaxAdultOccupancy")]
            public string sErwachseneMax { get; set; }
            [System.Xml.Serialization.XmlAttribute("MaxOccupancy")]
            public string sBelegungMax { get; set; }
            [System.Xml.Serialization.XmlAttribute("RoomTypeName")]
            public string sBezeichnung { get; set; }
            [System.Xml.Serialization.XmlElement("TypeRoom")]
            public KategorieInfo KategorieInfo { get; set; }
        }

        /// <summary>
        /// Has no constructor because it holds only strings; a null Name is omitted from the
        /// output.
        /// </summary>
        [Serializable, System.Xml.Serialization.XmlRoot("TypeRoom")]
        public class KategorieInfo
        {
            [System.Xml.Serialization.XmlAttribute("Name")]
            public string sBezeichnung { set; get; }
            [System.Xml.Serialization.XmlAttribute("StandardOccupancy")]
            public string sBelegungStd { set; get; }
        }
        #endregion

        #region --- Error ------------------------------------------
        /// <summary>
        /// Shares its root name with AntwortKategorieHotelSuccess but carries only an Errors list
        /// and no Success element.
        /// </summary>
        [Serializable, System.Xml.Serialization.XmlRoot("OTA_HotelDescriptiveInfoRS")]
        public class AntwortKategorieHotelError
        {
            public AntwortKategorieHotelError()
            {
                List_Error = new List<Error>();
            }

            [System.Xml.Serialization.XmlAttribute("TimeStamp")]
            public string sDatum { get; set; }
            [System.Xml.Serialization.XmlAttribute("Version")]
            public string sVersion { get; set; }
            [System.Xml.Serialization.XmlAttribute("Target")]
            public string sTarget { get; set; }
            [System.Xml.Serialization.XmlAttribute("PrimaryLangID")]
            public string sSprache { get; set; }
            [System.Xml.Serialization.XmlAttribute("AltLangID")]
            public string sSpracheAlt { get; set; }
            [System.Xml.Serialization.XmlArray("Errors"), System.Xml.Serialization.XmlArrayItem(typeof(Error), ElementName = "Error")]
            public List<Error> List_Error { set; get; }
        }

        [Serializable, System.Xml.Serialization.XmlRoot("Error")]
        public class Error
        {
            [System.Xml.Serialization.XmlAttribute("Type")]
            public string sTyp { get; set; }
            [System.Xml.Serialization.XmlAttribute("Code")]
            public string sCode { get; set; }
            /// <summary>
            /// XmlText puts the message into the element's text content, so each error becomes an
            /// Error element with Type and Code attributes around the message.
            /// </summary>
            [System.Xml.Serialization.XmlText]
            public string sText { get; set; }
        }
        #endregion
    }
}
