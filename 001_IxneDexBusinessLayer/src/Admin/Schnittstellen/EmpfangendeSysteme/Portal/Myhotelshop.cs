/*
 * Holds a hotel's myhotelshop interface settings as a plain data object with no behaviour of its
 * own. Labels come from the Beschriftung resources through the Display attributes, so each Name
 * must match an existing resource key.
 */
using IxneDex.Translation.Admin;
using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal
{
    /// <summary>
    /// Extends MappingListen, so its members travel together with these settings.
    /// </summary>
    public class Myhotelshop : MappingListen
    {
        //Outputvariablen 
        #region Output
        public Guid Id { get; set; }
        public string sHotelId { get; set; }

        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }
        
        [Display(Name = "MyHotelShopId", ResourceType = typeof(Beschriftung))]
        public string sMyHotelShopId { get; set; }

        [Display(Name = "RateCodeStandard", ResourceType = typeof(Beschriftung))]
        public string sRateCodeStandard { get; set; }

        [Display(Name = "Preise", ResourceType = typeof(Beschriftung))]
        public bool bPreise { get; set; }

        [Display(Name = "Verfuegbarkeiten", ResourceType = typeof(Beschriftung))]
        public bool bVerfuegbarkeiten { get; set; }

        [Display(Name = "Mindestaufenthalt", ResourceType = typeof(Beschriftung))]
        public bool bMindestaufenthalt { get; set; }

        [Display(Name = "GesperrteAnreisetage", ResourceType = typeof(Beschriftung))]
        public bool bAnreise { get; set; }

        [Display(Name = "GesperrteAbreisetage", ResourceType = typeof(Beschriftung))]
        public bool bAbreise { get; set; }

        [Display(Name = "PreisartAufpreis", ResourceType = typeof(Beschriftung))]
        public EnumPreisart enumPreisart { get; set; }

        [Display(Name = "AufAbschlag", ResourceType = typeof(Beschriftung))]
        public double dAufpreis { get; set; }

        /// <summary>
        /// The list has no initializer, so it stays null until a caller assigns one.
        /// </summary>
        [Display(Name = "ZurueckgehalteneVerfuegbarkeiten", ResourceType = typeof(Beschriftung))]
        public List<Verfuegbarkeit> List_Verfuegbarkeiten { get; set; }
        
        /// <summary>
        /// A free-text string with no length or format attribute.
        /// </summary>
        [Display(Name = "Hotelbeschreibung", ResourceType = typeof(Beschriftung))]
        public string sHotelbeschreibung { get; set; }
        #endregion
    }
}
