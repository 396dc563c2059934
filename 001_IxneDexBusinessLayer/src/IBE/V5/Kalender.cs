using System;
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.IBE.V5
{
    /// <summary>
    /// Working data of the occupancy calendar (Get_KalenderDaten): one AnfrageZimmer per requested
    /// room, with the categories that fit it and, per category, one Tag per calendar day.
    /// </summary>
    public class Kalender
    {
        /// <summary>
        /// One requested room with its party. List_Zimmer starts empty and is filled with the
        /// categories that fit the party.
        /// </summary>
        public class AnfrageZimmer
        {
            public int iAnzahlErwachsene { get; set; }
            public int iAnzahlKinder { get; set; }
            public int iAnzahlKinderZusaetzlich { get; set; }
            public int iAlterKind1 { get; set; }
            public int iAlterKind2 { get; set; }
            public int iAlterKind3 { get; set; }
            public int iAlterKind4 { get; set; }
            public int iAlterKind5 { get; set; }
            public int iAlterKind6 { get; set; }
            public int iAlterKind7 { get; set; }
            public int iAlterKind8 { get; set; }
            public int iAlterKind9 { get; set; }
            public int iAlterKind10 { get; set; }

            public List<Zimmer> List_Zimmer { get; set; } = new List<Zimmer>();
        }

        /// <summary>
        /// One category that fits a requested room; List_Tage holds its days in date order.
        /// </summary>
        public class Zimmer
        {
            public Guid KategorieId { get; set; }

            public List<Tag> List_Tage { get; set; } = new List<Tag>();
        }

        /// <summary>
        /// One day of one category: free rooms, arrival and departure locks, minimum and maximum
        /// stay, "packages only" and whether a chosen package can start on it.
        /// </summary>
        public class Tag
        {
            public DateTime Datum { get; set; }
            public int iVerfuegbarkeit { get; set; }
            public bool bAnreiseGesperrt { get; set; }
            public bool bAbreiseGesperrt { get; set; }
            public int iMindestaufenthalt { get; set; }
            public int iMaximalaufenthalt { get; set; }
            public bool bNurArrangements { get; set; }
            public bool bArrangementBuchbar { get; set; }
        }
    }
}
