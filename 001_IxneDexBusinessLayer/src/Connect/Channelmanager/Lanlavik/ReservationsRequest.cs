/*
 * Describes the ReservationsRequest XML that is sent to pull reservations: DateTime and
 * Property_id attributes plus Limit and Type child elements. ReservationRequestFunctions fills all
 * but Limit, and a null string member is left out of the XML, so no Limit element is written.
 */
using System;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Lanlavik
{
    public class ReservationsRequest
    {
        [System.Serializable]
        [System.Xml.Serialization.XmlRootAttribute("ReservationsRequest")]
        public class ReservierungenAnfrage
        {
            [XmlAttribute("DateTime")]
            public string sDateTime { get; set; }
            [XmlAttribute("Property_id")]
            public long lPropertyId { get; set; }
            [System.Xml.Serialization.XmlElement("Limit")]
            public string sLimit { get; set; }
            [System.Xml.Serialization.XmlElement("Type")]
            public string sTyp { get; set; }
        }
    }
}
