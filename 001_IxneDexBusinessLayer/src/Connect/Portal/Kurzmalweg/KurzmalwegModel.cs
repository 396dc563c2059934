/*
 * Plain data types that hold one reservation with its booker, booked rooms and auxiliary services,
 * with no behaviour of their own. Reservierungen is the root, holding one Customer and arrays of
 * Room and Auxiliary, and every value is filled in by other code.
 */
using System;

namespace IxneDex.BusinessLayer.Connect.Portal.Kurzmalweg
{
    public class Reservierungen
    {
        public int Number { get; set; }  //Quote Number.
        public int KmwBookingNumber { get; set; }  //Booking number at kurzmalweg.
        public DateTime BookedAt { get; set; }
        public DateTime ModificationDate { get; set; }
        public DateTime CheckIn { get; set; }
        public DateTime CheckOut { get; set; }
        public string Comment { get; set; }
        public int NumberOfRooms { get; set; }
        public int NumberOfTravellers { get; set; }
        /// <summary>
        /// Prices are float, so amounts carry about seven significant digits. The EUR pair sits
        /// beside a second pair and the Currency string, and no conversion happens here.
        /// </summary>
        public float OriginalPriceEUR { get; set; }
        public float CurrentPriceEUR { get; set; }
        public float OriginalPrice { get; set; }
        public float CurrentPrice { get; set; }
        public string Currency { get; set; }
        public string BookingStatus { get; set; }
        public int ArrangementId { get; set; }
        public bool BookedAsVoucher { get; set; }
        public bool AuxiliariesBooked { get; set; }
        public string BookingSource { get; set; }
        public float AuxiliaryExtraCosts { get; set; }

        /// <summary>
        /// Stays null until assigned.
        /// </summary>
        public Customer Customer { get; set; }

        /// <summary>
        /// Like Rooms and Auxiliaries, this array is null until set. Nothing here keeps
        /// NumberOfRooms equal to the length of Rooms.
        /// </summary>
        public string[] Inclusives { get; set; }

        public Room[] Rooms { get; set; }

        public Auxiliary[] Auxiliaries { get; set; }
    }


    /// <summary>
    /// Booker of the reservation; the portal sends it as key/value pairs (TITLE, FIRSTNAME, ...).
    /// </summary>
    public class Customer
    {
        public string Title { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string Street { get; set; }
        public string Zip { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
    }

    public class Room
    {
        public int RoomId { get; set; }
        public string Name { get; set; }
    }

    public class Auxiliary
    {
        public string Name { get; set; }
        public int Count { get; set; }
        public float Price { get; set; }
        /// <summary>
        /// A stored flag only; nothing here adds Price to any total.
        /// </summary>
        public bool InBookingPrice { get; set; }
    }

}
