/*
 * Plain data classes holding an Expedia connection's settings for a hotel: category mappings that
 * each own a list of rate mappings, and the Expedia class with its interface switches, price types
 * and surcharge. No behaviour lives here; values are only stored and read by other code, while the
 * Display attributes supply localised form labels from the Beschriftung resources.
 */
using IxneDex.Translation.Admin;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal
{
    /// <summary>
    /// One category mapping; the rate mappings that belong to this category are kept in its own
    /// List_Raten.
    /// </summary>
    public class ExpediaMappings
    {
        public ExpediaMappings()
        {
            // Starting with an empty list lets callers add rates to a freshly built mapping
            // without first creating the list.
            this.List_Raten = new List<ExpediaRate>();
        }



        /// <summary>
        /// schliesst sHotelCode_sProduktCode_sKategorieCode_iPaxAnzahl_sAgeCodes
        /// </summary>
        public string sMapping { get; set; }

        /// <summary>
        /// Kategoriebezeichnung in der Datenbank
        /// </summary>
        public string sKategorieName { get; set; }

        public bool bAktiv { get; set; }

        public List<ExpediaRate> List_Raten { get; set; }
    }

    /// <summary>
    /// sRateType and sVerkaufArt are free strings; nothing here limits them to a set of values.
    /// </summary>
    public class ExpediaRate
    {
        /// <summary>
        /// schliesst sHotelCode_sProduktCode_RateCode_iPaxAnzahl_sAgeCodes
        /// </summary>
        public string sMapping { get; set; }


        /// <summary>
        /// Ratebezeichnung in der Datenbank
        /// </summary>
        public string sRateName { get; set; }
        public string sRateType { get; set; }
        public string sVerkaufArt { get; set; }
        public bool bAktiv { get; set; }
    }


    public class Expedia : MappingListen
    {
        /// <summary>
        /// A new instance holds Guid.Empty here until a value is assigned.
        /// </summary>
        public Guid Id { get; set; }
        public string sHotelId { get; set; }

        /// <summary>
        /// With ResourceType set, Name is a resource key: the label shown is read from the property
        /// of that name on Beschriftung, so every key used below must exist there.
        /// </summary>
        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bAktiv { get; set; }

        /// <summary>
        /// Two hotel ids are stored side by side; only this one carries a form label, sHotelId has
        /// none.
        /// </summary>
        [Display(Name = "HotelId", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public string sHotelIdExpedia { get; set; }

        [Display(Name = "ExpediaPreisart", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public EnumPreisartExpedia enumPreisart { get; set; }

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
        public EnumPreisart enumPreisartAufpreis { get; set; }

        [Display(Name = "AufAbschlag", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public double dAufpreis { get; set; }

        /// <summary>
        /// Unlike List_Raten, this list gets no initial value and stays null until assigned.
        /// </summary>
        [Display(Name = "ZurueckgehalteneVerfuegbarkeiten", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public List<Verfuegbarkeit> List_Verfuegbarkeiten { get; set; }

        /// <summary>
        /// Nested, so outside code names it Expedia.EnumPreisartExpedia; Tagespreise is 0 and
        /// PreiseProBelegung is 1, so a new Expedia starts with Tagespreise.
        /// </summary>
        public enum EnumPreisartExpedia
        {
            [Display(Name = "ExpediaPreisProTag", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            Tagespreise,

            [Display(Name = "ExpediaPreisProBelegung", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            PreiseProBelegung,
        }
    }

}
