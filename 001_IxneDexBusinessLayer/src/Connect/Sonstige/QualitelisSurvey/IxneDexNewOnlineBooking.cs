/*
 * Describes the XML message that reports a new online booking to an external survey service. It
 * has a root element with the booking facts, a BookingData block about the stay and the first
 * guest, and a BookingMadeBy block about the booker. All values are plain strings written as child
 * elements, not attributes, so numbers and dates must be formatted beforehand. The constructor
 * creates both nested blocks, so they appear in the output even when left empty.
 * IxneDexNewOnlineBookingFunctions fills and serializes this tree.
 */
using System;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Sonstige.QualitelisSurvey
{
    public class IxneDexNewOnlineBooking
    {
        [System.Serializable]
        [System.Xml.Serialization.XmlRoot("IxneDexNewOnlineBooking")]
        public class Reservierung
        {
            /// <summary>
            /// Because both blocks already exist, callers can set nested fields directly, and
            /// XmlSerializer leaves out any element whose string is null.
            /// </summary>
            public Reservierung()
            {
                BookingData = new BookingData();
                BookingMadeBy = new BookingMadeBy();
            }

            //Attribute
            [System.Xml.Serialization.XmlElement("HotelID")]
            public string sHotelId { get; set; }
            [System.Xml.Serialization.XmlElement("TimeStamp")]
            public string sDatum { get; set; }
            [System.Xml.Serialization.XmlElement("BookingNumber")]
            public string sBuchungsnummer { get; set; }
            [System.Xml.Serialization.XmlElement("ArrivalDay")]
            public string sAnkunftstag { get; set; }
            /// <summary>
            /// The night count and room count are text, not integers; the sender writes a count of
            /// whole days and a fixed "1".
            /// </summary>
            [System.Xml.Serialization.XmlElement("NumberOfNights")]
            public string sAnzahlNaechte { get; set; }
            [System.Xml.Serialization.XmlElement("NumberOfRooms")]
            public string sAnzahlZimmer { get; set; }
            [System.Xml.Serialization.XmlElement("BookingData")]
            public BookingData BookingData { get; set; }
            [System.Xml.Serialization.XmlElement("BookingMadeBy")]
            public BookingMadeBy BookingMadeBy { get; set; }
        }

        [System.Serializable]
        [System.Xml.Serialization.XmlRoot("BookingData")]
        public class BookingData
        {
            //Attribute
            [System.Xml.Serialization.XmlElement("RoomType")]
            public string sZimmerTyp { get; set; }
            /// <summary>
            /// The sender fills Occupancy with adults plus children as a single total.
            /// </summary>
            [System.Xml.Serialization.XmlElement("Occupancy")]
            public string sBelegung { get; set; }
            [System.Xml.Serialization.XmlElement("FirstNameOfGuest")]
            public string sVorname { get; set; }
            [System.Xml.Serialization.XmlElement("SurnameOfGuest")]
            public string sNachname { get; set; }
            [System.Xml.Serialization.XmlElement("Gender")]
            public string sGeschlecht { get; set; }
        }

        [System.Serializable]
        [System.Xml.Serialization.XmlRoot("BookingMadeBy")]
        public class BookingMadeBy
        {
            //Attribute
            [System.Xml.Serialization.XmlElement("FirstName")]
            public string sVorname { get; set; }
            [System.Xml.Serialization.XmlElement("Surname")]
            public string sNachname { get; set; }
            /// <summary>
            /// Gender holds "F", "M" or an empty string as set by the sender; this type itself does
            /// not restrict the value.
            /// </summary>
            [System.Xml.Serialization.XmlElement("Gender")]
            public string sGeschlecht { get; set; }
            [System.Xml.Serialization.XmlElement("Address")]
            public string sAdresse { get; set; }
            [System.Xml.Serialization.XmlElement("ZIP")]
            public string sPlz { get; set; }
            [System.Xml.Serialization.XmlElement("Town")]
            public string sOrt { get; set; }
            [System.Xml.Serialization.XmlElement("Country")]
            public string sLand { get; set; }
            [System.Xml.Serialization.XmlElement("Mail")]
            public string sEmail { get; set; }
            [System.Xml.Serialization.XmlElement("Language")]
            public string sSprache { get; set; }
        }
    }
}
