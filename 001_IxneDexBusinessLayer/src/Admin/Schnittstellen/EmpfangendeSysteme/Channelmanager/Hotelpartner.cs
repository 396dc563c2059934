/*
 * Holds one hotel's settings for the Hotelpartner connection. It has the same properties, types
 * and Display labels as HotelNetSolutions, except that the partner's hotel id is held in
 * sHotelIdHotelpartner.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager
{
    /// <summary>
    /// Derives from MappingListen, as HotelNetSolutions does, so it carries the same mapping list.
    /// </summary>
    public class Hotelpartner : MappingListen
    {
        /// <summary>
        /// Row key of the settings. The hotel they belong to is in sHotelId.
        /// </summary>
        public Guid Id { get; set; }
        public string sHotelId { get; set; }
        /// <summary>
        /// Each Display attribute reads its label from the Beschriftung resource, so the Name must
        /// match a key there.
        /// </summary>
        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bAktiv { get; set; }
        [Display(Name = "PartnerId", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public string sHotelIdHotelpartner { get; set; }
        [Display(Name ="MessagePasswort", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public string sMessagePasswort { get; set; }
        [Display(Name = "Preise", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bPreise { get; set; }
        [Display(Name = "Verfuegbarkeiten", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bVerfuegbarkeiten { get; set; }
        [Display(Name = "Mindestaufenthalt", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bMindestaufenthalt { get; set; }
        [Display(Name = "GesperrteAnreisetage", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bAnreise { get; set; }
        [Display(Name = "GesperrteAbreisetage", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bAbreise { get; set; }
        [Display(Name = "Reservierungen", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bReservierungen { get; set; }

        [Display(Name = "PreisartAufpreis", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public EnumPreisart enumPreisart { get; set; }
        [Display(Name = "AufAbschlag", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public double dAufpreis { get; set; }

        [Display(Name = "ZurueckgehalteneVerfuegbarkeiten", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public List<Verfuegbarkeit> List_Verfuegbarkeiten { get; set; }
    }
}
