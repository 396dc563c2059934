/*
 * Two single-string holders used as search input, one for a hotel id and one for a reservation
 * number.
 */
namespace IxneDex.BusinessLayer.Admin.MasterLogin
{
	public class SuchenHotelId
	{
		public string sHotelIdSuche { get; set; }
	}

	public class SuchenReservierung
	{
		public string sReservierungsnummer { get; set; }
	}
}
