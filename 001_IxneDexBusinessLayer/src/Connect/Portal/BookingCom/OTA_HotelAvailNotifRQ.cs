/*
 * Models the OTA_HotelAvailNotifRQ availability message as classes that XmlSerializer turns into
 * XML. Verfuegbarkeiten is the root: it carries the Version, Target and TimeStamp attributes and
 * an AvailStatusMessages array. Each AvailStatusMessage holds a StatusApplicationControl with the
 * date range and the room and rate codes, plus a BookingLimit, optional lengths of stay and an
 * optional restriction status. Every value is a string, so callers must format dates and numbers
 * before filling them in.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Net.Mail;
using System.Web;

namespace IxneDex.BusinessLayer.Connect.Portal.BookingCom
{
    //XML-Übergabe Request
    public class OTA_HotelAvailNotifRQ
    {
        public OTA_HotelAvailNotifRQ()
        {
        }

        //Allgemeine Klasse
        //- XML-Übergabe
        [Serializable()]
        [XmlRoot("OTA_HotelAvailNotifRQ", IsNullable = false)]
        public class Verfuegbarkeiten
        {
            public Verfuegbarkeiten()
            {
                // Starting with an empty list lets callers Add messages right away, and with no
                // messages the serializer still writes an empty AvailStatusMessages element.
                this.List_AvailStatusMessage = new List<AvailStatusMessage>();
            }

            [XmlAttribute("Version")]
            public String sVersion { get; set; }

            [XmlAttribute("Target")]
            public String sTarget { get; set; }

            [XmlAttribute("TimeStamp")]
            public String sDatum { get; set; }

            [XmlArray("AvailStatusMessages"), XmlArrayItem(typeof(AvailStatusMessage), ElementName = "AvailStatusMessage")]
            public List<AvailStatusMessage> List_AvailStatusMessage { get; set; }
        }

        [Serializable()]
        [XmlRoot("AvailStatusMessage", IsNullable = false)]
        public class AvailStatusMessage
        {
            public AvailStatusMessage()
            {
                // StatusApplicationControl is created up front, so it is written for every message
                // unless a caller sets it to null.
                this.StatusApplicationControl = new StatusApplicationControl();
            }

            [XmlElement("StatusApplicationControl")]
            public StatusApplicationControl StatusApplicationControl { get; set; }

            [XmlAttribute("BookingLimit")]
            public String sVerfuegbarkeit { get; set; }

            [XmlAttribute("LocatorID")]
            public String sId { get; set; }

            /// <summary>
            /// The constructor does not set this list, so it stays null unless a caller assigns it,
            /// and a null list is left out of the XML.
            /// </summary>
            [XmlArray("LengthsOfStay"), XmlArrayItem(typeof(LengthOfStay), ElementName = "LengthOfStay")]
            public List<LengthOfStay> List_LengthOfStay { get; set; }

            /// <summary>
            /// This is also null by default, so the RestrictionStatus element appears only when a
            /// caller creates one.
            /// </summary>
            [XmlElement("RestrictionStatus")]
            public RestrictionStatus RestrictionStatus { get; set; }
        }

        [Serializable()]
        [XmlRoot("StatusApplicationControl", IsNullable = false)]
        public class StatusApplicationControl
        {
            public StatusApplicationControl()
            { }

            [XmlAttribute("Start")]
            public String sStart { get; set; }

            [XmlAttribute("End")]
            public String sEnde { get; set; }

            [XmlAttribute("InvTypeCode")]
            public String sKategorieMapping { get; set; }

            [XmlAttribute("RatePlanCode")]
            public String sRateMapping { get; set; }
        }

        [Serializable()]
        [XmlRoot("LengthOfStay", IsNullable = false)]
        public class LengthOfStay
        {
            [XmlAttribute("Time")]
            public String sAnzahl { get; set; }

            [XmlAttribute("MinMaxMessageType")]
            public String sTyp { get; set; }
        }

        [Serializable()]
        [XmlRoot("RestrictionStatus", IsNullable = false)]
        public class RestrictionStatus
        {
            [XmlAttribute("Status")]
            public String sStatus { get; set; }

            [XmlAttribute("Restriction")]
            public String sAnAbreise { get; set; }
        }
    }
}
