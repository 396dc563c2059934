/*
 * Extends Bezeichnung with a Guid VerpflegungId and a string sMapping.
 */
using System;
using System.Data.SqlClient;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin;
using IxneDex.Database;

// ReSharper disable once CheckNamespace
namespace IxneDex.BusinessLayer.Webservice
{
    public class VerpflegungDaten : Bezeichnung
    {
        public Guid VerpflegungId { get; set; }
        public string sMapping { get; set; }
    }
}
