/*
 * Holds two dropdown selections for statistics and two DataTables of statistics data, with no
 * logic of its own.
 */
using System.Data;

namespace IxneDex.BusinessLayer.Admin.MasterLogin
{
	public class StatistikUebersicht
	{
		public EnumStatistikDropdown enumStatistikDropdown { get; set; }
		public EnumStatistikJahrDropdown enumStatistikJahrDropdown { get; set; }

		public DataTable DataTable_StatistikDaten { get; set; }
		public DataTable DataTable_StatistikDatenGesamt { get; set; }
	}
}
