/*
 * Holds one VerpflegungId's day-column assignment text for a year, distinguished by price type and
 * age range; the SqlParameter list is marked XmlIgnore so XML serialization skips it.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml.Serialization;

// ReSharper disable once CheckNamespace
namespace IxneDex.BusinessLayer.Webservice
{
    public class VerpflegungPreise
    {
        public Guid VerpflegungId { get; set; }
        public string sSqlTage { get; set; }
        public int iJahr { get; set; }
	    public int iPreistyp { get; set; }
	    public int iAlterVon { get; set; }
	    public int iAlterBis { get; set; }
        [XmlIgnore]
        public List<SqlParameter> List_SqlParameter { get; set; }
    }
}
