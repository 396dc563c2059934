/*
 * Holds one category's availability for one year: the day-column assignment text plus the matching
 * SqlParameter list, which XmlIgnore keeps out of the XML protocol.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice
{
	public class Verfuegbarkeit
	{
		public Guid KategorieId { get; set; }
		public string sSqlTage { get; set; }
		public string sSqlTageHrs { get; set; }
		public string sSqlTageTradeshow { get; set; }
		public string sSqlTageHotDeal { get; set; }
		public int iJahr { get; set; }
		[XmlIgnore]
		public List<SqlParameter> List_SqlParameter { get; set; }
	}
}
