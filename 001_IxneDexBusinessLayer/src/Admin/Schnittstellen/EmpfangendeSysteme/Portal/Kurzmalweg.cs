/*
 * Holds a hotel's Kurzmalweg interface settings and the category and offer codes available for
 * mapping. KurzmalwegMappings groups named category and offer entries. Kurzmalweg adds the
 * interface flags, the partner-side hotel ID, withheld availabilities and arrangements to the
 * mapping lists it inherits from MappingListen, with labels resolved from the Beschriftung
 * resources.
 */
using IxneDex.BusinessLayer.Admin.Arrangements;
using IxneDex.Translation.Admin;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal
{
    public class KurzmalwegMappings
    {
        /// <summary>
        /// Both lists start empty, so callers can add entries without a null check.
        /// </summary>
        public KurzmalwegMappings()
        {
            // Kategorien
            Kategorien = new List<KurzmalwegKategorie>();

            // Angebote
            Angebote = new List<KurzmalwegAngebot>();
        }

        // Kategorien
        public List<KurzmalwegKategorie> Kategorien { get; set; }

        // Angebote
        public List<KurzmalwegAngebot> Angebote { get; set; }
    }

    public class KurzmalwegKategorie
    {
        public string sMapping { get; set; }
        public string sName { get; set; }
    }

    /// <summary>
    /// Like a category entry, plus a flag for whether the offer is active.
    /// </summary>
    public class KurzmalwegAngebot
    {
        public string sMapping { get; set; }
        public string sName { get; set; }
        public bool bAktiv { get; set; }
    }

    /// <summary>
    /// The availability and arrangement lists are not initialised here and stay null until set.
    /// </summary>
    public class Kurzmalweg : MappingListen
    {
        // Hotel Id
        public Guid Id { get; set; }
        public string sHotelId { get; set; }

        // Schnittstelle aktiv?
        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }

        // Hotel Id Kurzmalweg
        [Display(Name = "HotelId", ResourceType = typeof(Beschriftung))]
        public string sHotelIdKurzmalweg { get; set; }

        // Verfuegbarkeiten
        [Display(Name = "Verfuegbarkeiten", ResourceType = typeof(Beschriftung))]
        public bool bVerfuegbarkeiten { get; set; }

        // Gesperrte Anreisetage
        [Display(Name = "GesperrteAnreisetage", ResourceType = typeof(Beschriftung))]
        public bool bAnreise { get; set; }

        // Reservierungen
        [Display(Name = "Reservierungen", ResourceType = typeof(Beschriftung))]
        public bool bReservierungen { get; set; }

        // Zurückgehaltene Verfügbarkeiten
        [Display(Name = "ZurueckgehalteneVerfuegbarkeiten", ResourceType = typeof(Beschriftung))]
        public List<Verfuegbarkeit> List_Verfuegbarkeiten { get; set; }

        // Mitgelieferte Arrangements
        public List<ArrangementDaten> List_Arrangement { get; set; }
    }
}
