/*
 * Holds an old and a new hotel id string as a pair, with no logic.
 */
namespace IxneDex.BusinessLayer.Admin.MasterLogin
{
	public class HotelIdAendern
	{
		public string sHotelIdAlt { get; set; }
		public string sHotelIdNeu { get; set; }
	}
}
