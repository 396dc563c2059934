using System;

namespace IxneDex.BusinessLayer.Connect.Portal.BookingCom
{
    /// <summary>
    /// Neue Buchungen von Booking.com (OTA_HotelResNotif). Sie haben denselben Aufbau wie geänderte
    /// Buchungen und laufen deshalb durch die Verarbeitung von OTA_HotelResModifyNotifRQFunctions.
    /// </summary>
    public class OTA_HotelResNotifRQFunctions
    {
        /// <summary>
        /// Holt alle offenen neuen Buchungen, speichert sie und bestätigt sie gegenüber Booking.com.
        /// </summary>
        public void Get_ReservierungenNeu()
        {
            Get_ReservierungenNeu(false, "");
        }

        /// <summary>
        /// Holt neue Buchungen; mit sReservierungId nur diese eine.
        /// </summary>
        /// <param name="bAlteReservierung">Die Buchung wurde schon vom alten System abgeholt: sie wird nur
        /// gespeichert, Booking.com wird nichts bestätigt</param>
        /// <param name="sReservierungId">Reservierungsnummer bei Booking.com, leer = alle offenen</param>
        public void Get_ReservierungenNeu(bool bAlteReservierung, string sReservierungId)
        {
            string sParameter = String.IsNullOrWhiteSpace(sReservierungId) ? "" : "?id=" + Uri.EscapeDataString(sReservierungId.Trim());

            new OTA_HotelResModifyNotifRQFunctions().Get_Reservierungen(true, sParameter, !bAlteReservierung);
        }
    }
}
