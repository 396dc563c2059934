/*
 * Holds, for one VerpflegungId and year, a day-column SQL assignment text and a parameter list;
 * XmlIgnore keeps the parameters out of XML serialization.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin;
using IxneDex.Database;

// ReSharper disable once CheckNamespace
namespace IxneDex.BusinessLayer.Webservice
{
    public class VerpflegungAktiv
    {
        public Guid VerpflegungId { get; set; }
        public string sSqlTage { get; set; }
        public int iJahr { get; set; }
        [XmlIgnore]
        public List<SqlParameter> List_SqlParameter { get; set; }
    }
}
