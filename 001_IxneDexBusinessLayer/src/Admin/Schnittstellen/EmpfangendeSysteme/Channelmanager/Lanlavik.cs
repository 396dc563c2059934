/*
 * Settings object for the Lanlavik interface of one hotel; it inherits the mapping lists from
 * MappingListen. The Display attributes take their labels by key from the Beschriftung resource
 * type, so every key named here must exist there. The boolean switches choose which kinds of data
 * are transferred, and enumPreisart with dAufpreis together describe a surcharge or discount as a
 * kind and a value.
 */
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.Translation.Admin;
using System;
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager
{
    public class Lanlavik : MappingListen
    {
        #region Attribute

        /// <summary>
        /// Identifies this settings record; related data such as mappings can be keyed by it.
        /// </summary>
        public Guid Id { get; set; }

        public string sHotelId { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }

        /// <summary>
        /// The partner's hotel id, shown under the label key PartnerId.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "PartnerId", ResourceType = typeof(Beschriftung))]
        public string sHotelIdLanlavik { get; set; }

        /// <summary>
        /// A default rate code held as free text.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "RateCodeStandard", ResourceType = typeof(Beschriftung))]
        public string sRateCodeStandard { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Preise", ResourceType = typeof(Beschriftung))]
        public bool bPreise { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Kinderpreise", ResourceType = typeof(Beschriftung))]
        public bool bKinderpreise { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Verfuegbarkeiten", ResourceType = typeof(Beschriftung))]
        public bool bVerfuegbarkeiten { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Mindestaufenthalt", ResourceType = typeof(Beschriftung))]
        public bool bMindestaufenthalt { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "GesperrteAnreisetage", ResourceType = typeof(Beschriftung))]
        public bool bAnreise { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "GesperrteAbreisetage", ResourceType = typeof(Beschriftung))]
        public bool bAbreise { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Reservierungen", ResourceType = typeof(Beschriftung))]
        public bool bReservierungen { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Arrangements", ResourceType = typeof(Beschriftung))]
        public bool bArrangement { get; set; }

        /// <summary>
        /// Chooses how dAufpreis is read, as one of the EnumPreisart kinds.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "PreisartAufpreis", ResourceType = typeof(Beschriftung))]
        public EnumPreisart enumPreisart { get; set; }

        /// <summary>
        /// The surcharge or discount value; how it applies depends on enumPreisart.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "AufAbschlag", ResourceType = typeof(Beschriftung))]
        public double dAufpreis { get; set; }

        /// <summary>
        /// The availabilities held back from the interface.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "ZurueckgehalteneVerfuegbarkeiten", ResourceType = typeof(Beschriftung))]
        public List<Verfuegbarkeit> List_Verfuegbarkeiten { get; set; }

        /// <summary>
        /// Has no Display attribute, so this list gets no resource label.
        /// </summary>
        public List<HpVpZuschlagDaten> List_Verpflegung { get; set; }
        #endregion
    }
}
