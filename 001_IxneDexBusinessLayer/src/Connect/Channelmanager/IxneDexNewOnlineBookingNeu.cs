/*
 * XML object model for a booking message whose root element is IxneDexNewOnlineBooking.
 * Reservierung is the root: it carries hotel, timestamp, booking number, arrival, nights, room
 * count and guarantee values, plus one BookingData and one BookingMadeBy child element. Every
 * value is a string, so no parsing or validation happens here and callers must convert. Element
 * names come from the XmlElement attributes rather than the property names, so renaming a property
 * does not change the XML.
 */
using System;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager
{
    /// <summary>
    /// XML classes for a booking message with the root IxneDexNewOnlineBooking; each nested class
    /// maps one element.
    /// </summary>
    public class IxneDexNewOnlineBookingNeu
    {
        /// <summary>
        /// Serializable has no effect on XmlSerializer. XmlRoot sets the element name only when
        /// Reservierung is serialized as the document root.
        /// </summary>
        [Serializable()]
        [XmlRoot("IxneDexNewOnlineBooking")]
        public class Reservierung
        {
            [XmlElement("HotelID")]
            public string sHotelId { get; set; }

            [XmlElement("TimeStamp")]
            public string sDatum { get; set; }

            [XmlElement("BookingNumber")]
            public string sBuchungsnummer { get; set; }

            [XmlElement("ArrivalDay")]
            public string sAnkunftstag { get; set; }

            [XmlElement("NumberOfNights")]
            public string sAnzahlNaechte { get; set; }

            [XmlElement("NumberOfRooms")]
            public string sAnzahlZimmer { get; set; }

            [XmlElement("GuaranteedBooking")]
            public string sGarantiert { get; set; }

            [XmlElement("BookingData")]
            public BookingData BookingData { get; set; }

            [XmlElement("BookingMadeBy")]
            public BookingMadeBy BookingMadeBy { get; set; }

            /// <summary>
            /// XmlSerializer runs this parameterless constructor before it reads any elements. As a
            /// result, BookingData and BookingMadeBy are never null, even when the XML has no such
            /// element; they stay empty objects with null strings.
            /// </summary>
            public Reservierung()
            {
                this.BookingData = new BookingData();
                this.BookingMadeBy = new BookingMadeBy();
            }

        }

        /// <summary>
        /// When BookingData is nested, the XmlElement attribute on Reservierung names the element
        /// and this XmlRoot is not used.
        /// </summary>
        [Serializable()]
        [XmlRoot("BookingData")]
        public class BookingData
        {
            [XmlElement("RoomType")]
            public string sZimmerTyp { get; set; }

            [XmlElement("RoomRate")]
            public string sPreis { get; set; }

            [XmlElement("Occupancy")]
            public string sBelegung { get; set; }

            /// <summary>
            /// The full name and the separate first and last names are independent elements.
            /// Nothing here fills one from the others.
            /// </summary>
            [XmlElement("NameOfGuest")]
            public string sGastname { get; set; }

            [XmlElement("FirstNameOfGuest")]
            public string sVorname { get; set; }

            [XmlElement("LastNameOfGuest")]
            public string sNachname { get; set; }

            [XmlElement("NumberOfGuests")]
            public string sAnzahlGaeste { get; set; }

        }

        /// <summary>
        /// This class describes who made the booking, separately from the guest in BookingData. Its
        /// name fields are independent of the guest's fields.
        /// </summary>
        [Serializable()]
        [XmlRoot("BookingMadeBy")]
        public class BookingMadeBy
        {
            [XmlElement("Company")]
            public string sFirma { get; set; }

            [XmlElement("Name")]
            public string sName { get; set; }

            [XmlElement("FirstName")]
            public string sVorname { get; set; }

            [XmlElement("LastName")]
            public string sNachname { get; set; }

            [XmlElement("Address")]
            public string sAdresse { get; set; }

            [XmlElement("ZIP")]
            public string sPlz { get; set; }

            [XmlElement("Town")]
            public string sOrt { get; set; }

            [XmlElement("Country")]
            public string sLand { get; set; }

            [XmlElement("PhoneNumber")]
            public string sTelefon { get; set; }

            [XmlElement("Mail")]
            public string sEmail { get; set; }

        }
    }
}
