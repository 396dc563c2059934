/*
 * Bundles a database choice, a where text, a file name and a DataTable for query results, without
 * any logic.
 */
using System.Data;

namespace IxneDex.BusinessLayer.Admin.MasterLogin
{
	public class SqlAbfrage
	{
		public EnumDatenbank enumDatenbank { get; set; }
		public string sWhere { get; set; }
		public DataTable DataTable_SqlDaten { get; set; }
		public string sDateiname { get; set; }
	}
}
