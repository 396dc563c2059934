using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice
{
    #region Preis
    //-------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Diese Klasse dient dazu den Preis abzulegen    
    /// </summary>
    //-------------------------------------------------------------------------------------------------------
    public class Preis
    {

        /// <summary>
        /// Eigenschaft welche das KATEGORIE_ID in der Datenbank ist
        /// </summary>
        public Guid KategorieId { get; set; }

        public string sSqlTage { get; set; }

        public int iJahr { get; set; }

        public int iAnzahlGaeste { get; set; }

        public int iAlterVon { get; set; }

        public int iAlterBis { get; set; }

        [XmlIgnore]
        public List<SqlParameter> List_SqlParameter { get; set; }

    }
    #endregion
}
