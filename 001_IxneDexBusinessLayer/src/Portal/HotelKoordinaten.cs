/*
 * Carries a hotel's identity, address and GPS string, with latitude and longitude as doubles,
 * unlike the string sLat and sLong on Hotel.
 */
namespace IxneDex.BusinessLayer.Portal
{
    public class HotelKoordinaten
    {
        public string sHotelId { get; set; }
        public string sHotelname { get; set; }
        public string sStrasse { get; set; }
        public string sOrt { get; set; }
        public string sGps { get; set; }
        public double dLatitude { get; set; }
        public double dLongitude { get; set; }
    }
}
