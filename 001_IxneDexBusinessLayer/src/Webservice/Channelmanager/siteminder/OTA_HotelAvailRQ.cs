/*
 * This is the XmlSerializer mapping for an incoming OTA_HotelAvailRQ request. The root carries the
 * OTA namespace and header attributes, all kept as strings. The tree runs AvailRequestSegments →
 * AvailRequestSegment → HotelSearchCriteria → Criterion → HotelRef, which gives the requested
 * hotel's code.
 */
using IxneDex.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.siteminder
{
    public class OTA_HotelAvailRQ
    {
        #region AnfrageKategorienHotel
        /// <summary>
        /// The root element must be OTA_HotelAvailRQ in this OTA namespace for the type to match
        /// when deserializing.
        /// </summary>
        [Serializable, XmlRoot("OTA_HotelAvailRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class AnfrageKategorienHotel
        {
            public AnfrageKategorienHotel()
            {
                this.List_AvailRequestSegment = new List<AvailRequestSegment>();
            }

            [XmlAttribute("TimeStamp")]
            public string sDatum { get; set; }

            [XmlAttribute("Version")]
            public string sVersion { get; set; }

            [XmlAttribute("EchoToken")]
            public string sToken { get; set; }

            [XmlAttribute("AvailRatesOnly")]
            public string sRaten { get; set; }

            /// <summary>
            /// Each list is created in its constructor and mapped as a wrapper element with
            /// repeated child elements, for example AvailRequestSegments holding several
            /// AvailRequestSegment elements.
            /// </summary>
            [XmlArray("AvailRequestSegments")]
            [XmlArrayItem(typeof(OTA_HotelAvailRQ.AvailRequestSegment), ElementName = "AvailRequestSegment")]
            public List<OTA_HotelAvailRQ.AvailRequestSegment> List_AvailRequestSegment { get; set; }
        }

        [Serializable, XmlRoot("AvailRequestSegment")]
        public class AvailRequestSegment
        {
            public AvailRequestSegment()
            {
                this.List_Kriterien = new List<Kriterien>();
            }

            [XmlAttribute("AvailReqType")]
            public string sTyp { get; set; }

            [XmlArray("HotelSearchCriteria")]
            [XmlArrayItem(typeof(OTA_HotelAvailRQ.Kriterien), ElementName = "Criterion")]
            public List<OTA_HotelAvailRQ.Kriterien> List_Kriterien { get; set; }
        }

        [Serializable, XmlRoot("Criterion")]
        public class Kriterien
        {
            public Kriterien()
            {
                // A new Criterion already has an empty HotelRef, so its hotel code can be set
                // directly.
                this.Hotel = new Hotel();
            }

            [XmlElement("HotelRef")]
            public Hotel Hotel { get; set; }
        }

        [Serializable, XmlRoot("HotelRef")]
        public class Hotel
        {
            /// <summary>
            /// The hotel code is read from the HotelCode attribute of HotelRef.
            /// </summary>
            [XmlAttribute("HotelCode")]
            public string sHotelId { get; set; }
        }
        #endregion
    }
}
