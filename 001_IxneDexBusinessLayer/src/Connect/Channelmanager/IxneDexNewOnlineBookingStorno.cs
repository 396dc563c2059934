using System;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager
{
    public class IxneDexNewOnlineBookingStorno
    {
        public IxneDexNewOnlineBookingStorno()
        {
        }

        /// <summary>
        /// Cancellation message. It shares the root name "IxneDexNewOnlineBooking" with new
        /// bookings, so partners tell the two apart by the Cancellation element.
        /// </summary>
        [System.Serializable()]
        [XmlRoot("IxneDexNewOnlineBooking")]
        public class Stornierung
        {
            [XmlElement("HotelID")]
            public string sHotelId { get; set; }

            [XmlElement("TimeStamp")]
            public string sDatum { get; set; }

            [XmlElement("BookingNumber")]
            public string sBuchungsnummer { get; set; }

            /// <summary>
            /// Always "1" for cancellations.
            /// </summary>
            [XmlElement("Cancellation")]
            public string sStorno { get; set; }
        }
    }
}
