/*
 * Plain data shapes for the JSON hotel-data answer built by Get_HotelDataJson: one header object
 * with a Rooms array, where each room holds a code, a name and a ppp or ppu flag. No constructor
 * sets defaults, so unset properties stay null.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;


namespace IxneDex.BusinessLayer.Webservice.Channelmanager
{
    public class ChannelmanagerCheckHotelDataJson
    {
        public ChannelmanagerCheckHotelDataJson()
        {

        }

        public class DatenChannelmanager
        {
            public string HotelID { get; set; }

            public string CaesarHotelType { get; set; }

            public string BookingEngineVersion { get; set; }

            public string Request { get; set; }

            public string Year { get; set; }

            public Room[] Rooms { get; set; }
        }

        public class Room
        {
            public string RoomCode { get; set; }

            public string RoomName { get; set; }

            public string ppu { get; set; }

            public string ppp { get; set; }
        }
    }
}
