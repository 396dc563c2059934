/*
 * Holds the per-hotel settings for the Cultuzz interface: the hotel and partner ids, an active
 * switch, one switch per kind of data, a surcharge with its price type, and a list of held-back
 * availabilities. It extends MappingListen. The Display attributes take their labels from the
 * Translation.Admin.Beschriftung resources, looked up by the given resource names.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager
{
    /// <summary>
    /// Bindings für die Schnittstelle Cultuzz
    /// </summary>
    public class Cultuzz : MappingListen
    {
        /// <summary>
        /// Guid that identifies this settings record, separate from the hotel id.
        /// </summary>
        public Guid Id { get; set; }
        public string sHotelId { get; set; }
        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public bool bAktiv { get; set; }
        [Display(Name = "PartnerId", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sHotelIdCultuzz { get; set; }
        [Display(Name = "Preise", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public bool bPreise { get; set; }
        [Display(Name = "Verfuegbarkeiten", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public bool bVerfuegbarkeiten { get; set; }
        [Display(Name = "Mindestaufenthalt", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public bool bMindestaufenthalt { get; set; }
        [Display(Name = "GesperrteAnreisetage", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public bool bAnreise { get; set; }
        [Display(Name = "GesperrteAbreisetage", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public bool bAbreise { get; set; }
        [Display(Name = "Reservierungen", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public bool bReservierungen { get; set; }
        [Display(Name = "PreisartAufpreis", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public EnumPreisart enumPreisart { get; set; }
        /// <summary>
        /// Surcharge value; how it is read depends on enumPreisart.
        /// </summary>
        [Display(Name = "AufAbschlag", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public double dAufpreis { get; set; }
        /// <summary>
        /// Held-back availabilities, shown under the ZurueckgehalteneVerfuegbarkeiten label.
        /// </summary>
        [Display(Name = "ZurueckgehalteneVerfuegbarkeiten", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public List<Verfuegbarkeit> List_Verfuegbarkeiten { get; set; }
    }
}
