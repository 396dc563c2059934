/*
 * Models the OTA_HotelResNotifRS response as classes that XmlSerializer reads back into objects.
 * ReservierungenSuccess is the root and holds the text of the Success element, the
 * HotelReservations list and the Errors list. Each reservation reaches its HotelReservationID
 * entries through ResGlobalInfo. The serializer runs the default constructors before it fills in
 * what the XML contains, so any values the constructors set remain for parts the response leaves
 * out.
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
    // XML-Response Verarbeiten ist die Antwort nach der XML-Übergabe
    public class OTA_HotelResNotifRS
    {
        public OTA_HotelResNotifRS()
        {
        }

        //Klasse: Reservierungen
        //- XML-Response
        [Serializable()]
        [XmlRoot("OTA_HotelResNotifRS", IsNullable = false)]
        public class ReservierungenSuccess
        {
            public ReservierungenSuccess()
            {
            }

            [XmlElement("Success")]
            public String sSuccess { get; set; }

            /// <summary>
            /// Neither this list nor List_Error is created in the constructor, so each stays null
            /// when its element is missing from the response and must be checked before use.
            /// </summary>
            [XmlArray("HotelReservations"), XmlArrayItem(typeof(Reservierung), ElementName = "HotelReservation")]
            public List<Reservierung> List_Reservierung { get; set; }
            [XmlArray("Errors"), XmlArrayItem(typeof(Error), ElementName = "Error")]
            public List<Error> List_Error { get; set; }
        }

        [Serializable()]
        [XmlRoot("HotelReservation", IsNullable = false)]
        public class Reservierung
        {
            public Reservierung()
            {
                // ResGlobalInfo is created here, so a reservation without that element still has
                // an empty ID list rather than a null one.
                AllgemeineInformationen = new AllgemeineInformationen();
            }

            [XmlElement("ResGlobalInfo")]
            public AllgemeineInformationen AllgemeineInformationen { get; set; }
        }
        [Serializable()]
        [XmlRoot("ResGlobalInfo", IsNullable = false)]
        public class AllgemeineInformationen
        {
            public AllgemeineInformationen()
            {
                List_HotelReservationID = new List<HotelReservationID>();
            }

            [XmlArray("HotelReservationIDs"), XmlArrayItem(typeof(HotelReservationID), ElementName = "HotelReservationID")]
            public List<HotelReservationID> List_HotelReservationID { get; set; }
        }

        [Serializable()]
        [XmlRoot("HotelReservationID", IsNullable = false)]
        public class HotelReservationID
        {
            public HotelReservationID()
            {
                // Empty defaults mean that an attribute missing from the XML reads as an empty
                // string instead of null.
                this.sResID_Value = "";
                this.sResID_Source = "";
                this.sResID_Type = "";
            }

            [XmlAttribute("ResID_Value")]
            public String sResID_Value { get; set; }

            [XmlAttribute("ResID_Source")]
            public String sResID_Source { get; set; }

            [XmlAttribute("ResID_Type")]
            public String sResID_Type { get; set; }
        }

        [Serializable()]
        [XmlRoot("Error", IsNullable = false)]
        public class Error
        {
            public Error()
            {
                // The same rule applies here as for HotelReservationID: a missing Code, RecordID
                // or ShortText attribute reads as an empty string.
                this.sCode = "";
                this.sRecordID = "";
                this.sShortText = "";
            }

            [XmlAttribute("Code")]
            public String sCode { get; set; }
            [XmlAttribute("RecordID")]
            public String sRecordID { get; set; }
            [XmlAttribute("ShortText")]
            public String sShortText { get; set; }
        }
    }
}
