/*
 * Holds the settings of one hotel's Spider connection: partner id, hotel name, requestor id and
 * message password, flags for which kinds of data are transferred, a surcharge with its type, and
 * withheld availabilities. Labels come from the Beschriftung resources through the Display
 * attributes.
 */
using IxneDex.Translation.Admin;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager
{
    /// <summary>
    /// Extends MappingListen, so it carries that base class's members as well.
    /// </summary>
    public class Spider : MappingListen
    {
        /// <summary>
        /// Id and sHotelId have no Display attribute, unlike every other property of the class.
        /// </summary>
        public Guid Id { get; set; }
        public string sHotelId { get; set; }

        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }

        [Display(Name = "PartnerId", ResourceType = typeof(Beschriftung))]
        public string sHotelIdSpider { get; set; }

        [Display(Name = "Hotelname", ResourceType = typeof(Beschriftung))]
        public string sHotelname { get; set; }

        [Display(Name = "RequestorId", ResourceType = typeof(Beschriftung))]
        public string sRequestorId { get; set; }

        [Display(Name = "MessagePasswort", ResourceType = typeof(Beschriftung))]
        public string sMessagePasswort { get; set; }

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

        [Display(Name = "Reservierungen", ResourceType = typeof(Beschriftung))]
        public bool bReservierungen { get; set; }

        /// <summary>
        /// enumPreisart and dAufpreis give the type and amount of the surcharge; when unset they
        /// hold the enum's zero value and 0.
        /// </summary>
        [Display(Name = "PreisartAufpreis", ResourceType = typeof(Beschriftung))]
        public EnumPreisart enumPreisart { get; set; }

        [Display(Name = "AufAbschlag", ResourceType = typeof(Beschriftung))]
        public double dAufpreis { get; set; }

        /// <summary>
        /// The list has no initializer, so it stays null until it is set.
        /// </summary>
        [Display(Name = "ZurueckgehalteneVerfuegbarkeiten", ResourceType = typeof(Beschriftung))]
        public List<Verfuegbarkeit> List_Verfuegbarkeiten { get; set; }
    }
}
