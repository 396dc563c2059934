/*
 * Holds the settings of one Feratel channel-manager connection for a hotel: an on switch, the
 * partner id, one flag per kind of data exchanged, a price adjustment, and lists of held-back
 * availabilities and meal surcharges. It inherits from MappingListen. Its Display attributes take
 * their captions from the Translation.Admin.Beschriftung resources, looked up by the Name key, so
 * forms show localized labels.
 */
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager
{
    public class Feratel : MappingListen
    {

        public Guid Id { get; set; }

        /// <summary>
        /// Kept apart from sHotelIdFeratel, the id labelled PartnerId; the two are separate
        /// properties and nothing here keeps them in step.
        /// </summary>
        public string sHotelId { get; set; }

        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public bool bAktiv { get; set; }

        [Display(Name = "PartnerId", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sHotelIdFeratel { get; set; }

        /// <summary>
        /// Each of these bool flags defaults to false, so a newly created object has no kind of
        /// data switched on until it is set.
        /// </summary>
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

        /// <summary>
        /// Paired by their labels with dAufpreis: enumPreisart gives the price kind of the
        /// surcharge and dAufpreis its amount, labelled surcharge or discount, so nothing here
        /// rules out negative values.
        /// </summary>
        [Display(Name = "PreisartAufpreis", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public EnumPreisart enumPreisart { get; set; }

        [Display(Name = "AufAbschlag", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public double dAufpreis { get; set; }

        [Display(Name = "FeratelVerpflegungPreis", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public Guid VerpflegungPreisId { get; set; }

        /// <summary>
        /// Unlike the lists in FeratelMappings, these lists are not created in a constructor, so
        /// they are null until assigned.
        /// </summary>
        [Display(Name = "ZurueckgehalteneVerfuegbarkeiten", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public List<Verfuegbarkeit> List_Verfuegbarkeiten { get; set; }

        public List<HpVpZuschlagDaten> List_Verpflegung { get; set; }
    }
}
