/*
 * Reads the Smarthotel reply to a reservation notification and marks the reservations it confirms
 * as fetched. Get_Response deserializes the reply into OTA_HotelResNotifRS.AntwortReservierungen.
 * Only when a Success element is present does it pass each reservation's UniqueID ID, with the
 * hotel id, to Set_StatusReservierungAbgeholt. Any failure is logged and mailed, then rethrown.
 */
namespace IxneDex.BusinessLayer.Connect.Channelmanager.Smarthotel
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Xml.Serialization;

    /// <summary>
    /// The OTA_HotelResNotifRS Functions Class.
    /// </summary>
    public class OTA_HotelResNotifRSFunctions
    {
        #region Construktoren

        /// <summary>
        /// Initializes a new instance of the <see cref="OTA_HotelResNotifRSFunctions"/> class.
        /// </summary>
        public OTA_HotelResNotifRSFunctions()
        {
        }

        #endregion

        #region Procedures

        /// <summary>
        /// Get the web service response.
        /// </summary>
        /// <param name="sAntwort">
        /// The web service response string.
        /// </param>
        /// <param name="sHotelId">
        /// The id of the hotel.
        /// </param>
        public void Get_Response(string sAntwort, string sHotelId)
        {
            var pub_Functions = new Functions();

            try
            {
                var x = new XmlSerializer(typeof(OTA_HotelResNotifRS.AntwortReservierungen));
                // Text that is not an OTA_HotelResNotifRS document, such as an empty reply, makes
                // Deserialize throw InvalidOperationException. A null sAntwort makes the
                // StringReader constructor throw ArgumentNullException.
                var pub_AntwortSmarthotel = (OTA_HotelResNotifRS.AntwortReservierungen)x.Deserialize(new StringReader(sAntwort));

                // A reply without a Success element changes no reservation status. When the
                // HotelReservations element is missing, the list created by the constructor stays
                // empty and the loop does nothing.
                if (pub_AntwortSmarthotel != null && pub_AntwortSmarthotel.Success != null && pub_AntwortSmarthotel.HotelReservations != null)
                {
                    for (var i = 0; i < pub_AntwortSmarthotel.HotelReservations.Count; i++)
                    {
                        // Entries without a UniqueID or without an ID are skipped.
                        if (pub_AntwortSmarthotel.HotelReservations[i].UniqueID != null
                            && pub_AntwortSmarthotel.HotelReservations[i].UniqueID.ID != null)
                        {
                            pub_Functions.Set_StatusReservierungAbgeholt(pub_AntwortSmarthotel.HotelReservations[i].UniqueID.ID, sHotelId, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                pub_Functions.Write_ProtokollFehler(
                    sHotelId, 
                    "IxneDex.BusinessLayer/Connect", 
                    GetType().ToString(), 
                    MethodBase.GetCurrentMethod().Name, 
                    ex.Message, 
                    ex.StackTrace);

                pub_Functions.Write_EmailFehler(
                    sHotelId, 
                    GetType().ToString(), 
                    MethodBase.GetCurrentMethod().Name, 
                    ex.Message, 
                    ex.StackTrace);
                // The bare throw keeps the original stack trace. Send_Buchung's handler then logs
                // and mails the same error again.
                throw;
            }
        }
        #endregion
    }
}
