/*
 * Data shapes for arrival-day calendars, built like the departure-day ones: a year, the fill-in
 * helper base class, and one list of day flags per category.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.Database;
using IxneDex.Translation.Admin;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen
{
    public class Anreisetage : Ausfuellhilfe
    {
        public int iJahr { get; set; }

        [Display(Name = nameof(Beschriftung.AngebotKalender), ResourceType = typeof(Beschriftung))]
        public List<AnreisetageKategorie> L_AnK { get; set; }
    }

    /// <summary>
    /// Per-category entry holding the row Id, the category KId, the fill-in flags bAktiv and
    /// bNichtAktiv, and the day flags in L_A.
    /// </summary>
    public class AnreisetageKategorie
    {
        [Key]
        public Guid Id { get; set; }
        public string sHotelId { get; set; }
        [Required]
        public Guid KId { get; set; }
        public string sBez { get; set; }
        public bool bAktiv { get; set; }
        public bool bNichtAktiv { get; set; }
        public List<Aktiv> L_A { get; set; }
    }
}
