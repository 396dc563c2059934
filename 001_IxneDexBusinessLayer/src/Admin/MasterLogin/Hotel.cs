/*
 * Plain data holders with no logic: Hotels wraps an action string, an integer flag and a list of
 * Hotel records, each a set of string properties.
 */
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.Admin.MasterLogin
{
	public class Hotels
	{
		public string sAktion { get; set; }
		public int iAktiv { get; set; }

		public List<Hotel> List_Hotel { get; set; }
	}

	public class Hotel
	{
		public string sHotelId { get; set; }
		public string sHotelname { get; set; }
		public string sPlz { get; set; }
		public string sOrt { get; set; }
		public string sPasswort { get; set; }
		public string sUser { get; set; }
		public string sHomepage { get; set; }
	}
}
