/*
 * One category's collected arrival-day flags for one year: a SQL text fragment and the matching
 * parameters, which XML logging skips.
 */
using System.Collections.Generic;
using System.Data.SqlClient;

namespace IxneDex.BusinessLayer.Webservice
{
    public class Anreisetage
    {
        public System.Guid KategorieId { get; set; }
        public string sSqlTage { get; set; }
        public int iJahr { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public List<SqlParameter> List_SqlParameter { get; set; }
    }
}
