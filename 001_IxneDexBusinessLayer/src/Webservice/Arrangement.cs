/*
 * Plain data holders for one arrangement, with no logic of their own. ArrangementAktiv holds one
 * year of bookable days. ArrangementPreise holds one year of prices per category, guest count or
 * child age band. ArrangementDaten holds the base record: occupancy limits, allowed arrival
 * weekdays, night count and extension settings.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml.Serialization;

// ReSharper disable once CheckNamespace
namespace IxneDex.BusinessLayer.Webservice
{
    /// <summary>
    /// Webservice - Arrangements: Daten, Aktiv-Tage und Preis-Tage, wie ArrangementFunctions sie sammelt und sichert
    /// </summary>
    public class Arrangement
    {
        /// <summary>
        /// Aktiv-Tage eines Arrangements pro Jahr (ARRANGEMENT_AKTIV)
        /// </summary>
        public class ArrangementAktiv
        {
            public Guid ArrangementId { get; set; }
            /// <summary>
            /// Text copy of the collected day values, meant to be readable when an entry is
            /// serialized for the protocol.
            /// </summary>
            public string sSqlTage { get; set; }
            public int iJahr { get; set; }
            /// <summary>
            /// XmlIgnore keeps the SqlParameter list out of XmlSerializer output, so a serialized
            /// entry shows its days only through sSqlTage.
            /// </summary>
            [XmlIgnore]
            public List<SqlParameter> List_SqlParameter { get; set; }
        }

        /// <summary>
        /// Preis-Tage eines Arrangements pro Kategorie, Jahr, Personenanzahl bzw. Kinderpreisstufe (ARRANGEMENT_PREISE)
        /// </summary>
        public class ArrangementPreise
        {
            public Guid ArrangementId { get; set; }
            public Guid KategorieId { get; set; }
            /// <summary>
            /// Read together with iAlterVon and iAlterBis; an unset Guid property is Guid.Empty by
            /// language default.
            /// </summary>
            public Guid KinderpreisstufeId { get; set; }
            public string sSqlTage { get; set; }
            public int iJahr { get; set; }
            public int iAnzahlGaeste { get; set; }
            public int iAlterVon { get; set; }
            public int iAlterBis { get; set; }
            /// <summary>
            /// Excluded from XML for the same reason as in ArrangementAktiv.
            /// </summary>
            [XmlIgnore]
            public List<SqlParameter> List_SqlParameter { get; set; }
        }

        /// <summary>
        /// Stammdaten eines Arrangements (ARRANGEMENT_DATEN)
        /// </summary>
        public class ArrangementDaten : Beschreibung
        {
            public Guid ArrangementId { get; set; }
            public string sMapping { get; set; }
            /// <summary>
            /// Not set by anything shown here; its value comes from whoever fills the record.
            /// </summary>
            public bool bNeuesArrangement { get; set; }
            public int iMinBelegung { get; set; }
            public int iStdBelegung { get; set; }
            public int iMaxBelegung { get; set; }
            public bool bAnreiseMontag { get; set; }
            public bool bAnreiseDienstag { get; set; }
            public bool bAnreiseMittwoch { get; set; }
            public bool bAnreiseDonnerstag { get; set; }
            public bool bAnreiseFreitag { get; set; }
            public bool bAnreiseSamstag { get; set; }
            public bool bAnreiseSonntag { get; set; }
            public int iUebernachtungen { get; set; }
            public bool bVerlaengerbar { get; set; }
            public int iAnzahlVerlaengerung { get; set; }
        }
    }
}
