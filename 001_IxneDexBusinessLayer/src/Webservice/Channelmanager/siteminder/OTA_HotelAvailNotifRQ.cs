/*
 * Maps the inbound OTA_HotelAvailNotifRQ message, in the OTA 2003/05 namespace, onto classes that
 * OTA_HotelAvailNotifRQFunctions deserializes. One AvailStatusMessages block names the hotel and
 * holds repeated AvailStatusMessage entries. Each entry gives a room type and date range, an
 * optional booking limit, a restriction status and a list of stay lengths. Every value is kept as
 * a string, so numbers and dates are checked only later by the caller. Constructors pre-create the
 * child objects and lists.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.siteminder
{
    public class OTA_HotelAvailNotifRQ
    {
        #region AnfrageVerfuegbarkeitenHotel
        [Serializable()]
        [XmlRootAttribute("OTA_HotelAvailNotifRQ", Namespace = "http://www.opentravel.org/OTA/2003/05")]
        public class AnfrageVerfuegbarkeitenHotel
        {
            [XmlAttribute("TimeStamp")]
            public string sDatum { get; set; }
            [XmlAttribute("Version")]
            public string sVersion { get; set; }
            [XmlAttribute("EchoToken")]
            public string sToken { get; set; }
            [XmlElement("AvailStatusMessages")]
            public Verfuegbarkeiten Verfuegbarkeiten { get; set; }

            public AnfrageVerfuegbarkeitenHotel()
            {
                Verfuegbarkeiten = new Verfuegbarkeiten();
            }
        }
        #endregion

        #region Verfuegbarkeiten
        [Serializable()]
        [XmlRoot("AvailStatusMessages")]
        public class Verfuegbarkeiten
        {
            [XmlAttribute("HotelCode")]
            public string sHotelId { get; set; }
            /// <summary>
            /// XmlElement on a list puts each AvailStatusMessage directly under AvailStatusMessages
            /// with no extra wrapper element, unlike LengthsOfStay below, which has one.
            /// </summary>
            [XmlElement("AvailStatusMessage")]
            public List<Verfuegbarkeit> List_Verfuegbarkeit { get; set; }

            public Verfuegbarkeiten()
            {
                List_Verfuegbarkeit = new List<Verfuegbarkeit>();
            }
        }
        #endregion

        #region Verfuegbarkeit
        [Serializable()]
        [XmlRoot("AvailStatusMessage")]
        public class Verfuegbarkeit
        {
            /// <summary>
            /// Kept as text; the caller drops the whole message when a non-blank value here is not
            /// an integer.
            /// </summary>
            [XmlAttribute("BookingLimit")]
            public string sVerfuegbarkeit { get; set; }
            [XmlElement("StatusApplicationControl")]
            public Zeitraum Zeitraum { get; set; }
            [XmlElement("RestrictionStatus")]
            public Status Status { get; set; }
            [XmlArray("LengthsOfStay")]
            [XmlArrayItem(typeof(Mindestaufenthalt), ElementName = "LengthOfStay")]
            public List<Mindestaufenthalt> List_Mindestaufenthalt { get; set; }

            public Verfuegbarkeit()
            {
                Zeitraum = new Zeitraum();
                Status = new Status();
                List_Mindestaufenthalt = new List<Mindestaufenthalt>();
            }
        }
        #endregion

        #region Zeitraum
        [Serializable()]
        [XmlRoot("StatusApplicationControl")]
        public class Zeitraum
        {
            /// <summary>
            /// InvTypeCode is the channel's room type code, which the caller translates to an
            /// internal category ID; Start and End are checked by the caller's date checks, which
            /// take them by reference and can rewrite them.
            /// </summary>
            [XmlAttribute("InvTypeCode")]
            public string sKategorie { get; set; }
            [XmlAttribute("Start")]
            public string sStart { get; set; }
            [XmlAttribute("End")]
            public string sEnde { get; set; }
            [XmlAttribute("RatePlanCode")]
            public string sVerpflegung { get; set; }
        }
        #endregion

        #region Status
        [Serializable()]
        [XmlRoot("RestrictionStatus")]
        public class Status
        {
            [XmlAttribute("Status")]
            public string sStatus { get; set; }
            /// <summary>
            /// The caller compares Restriction case-insensitively after trimming and acts only on
            /// Arrival and Departure; Status is handed on unchanged.
            /// </summary>
            [XmlAttribute("Restriction")]
            public string sArt { get; set; }
        }
        #endregion

        #region Mindestaufenthalt
        [Serializable()]
        [XmlRoot("LengthOfStay")]
        public class Mindestaufenthalt
        {
            [XmlAttribute("Time")]
            public string sMindestaufenthalt { get; set; }
            /// <summary>
            /// The caller uses only entries whose MinMaxMessageType trims and upper-cases to
            /// SETMINLOS.
            /// </summary>
            [XmlAttribute("MinMaxMessageType")]
            public string sTyp { get; set; }
        }
        #endregion
    }
}
