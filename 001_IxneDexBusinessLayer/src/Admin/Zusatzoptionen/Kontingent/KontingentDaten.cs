/*
 * Holds one record as a plain property bag with no logic of its own: keys tying it to a hotel, a
 * currency, an active flag, a label, sort order, booking code, minimum stay, an expiry date kept
 * as text and a list of Preis entries. Captions come from the Beschriftung resources, and
 * MaxLength caps the label at 100 and the booking code at 30 characters.
 */
using IxneDex.BusinessLayer.Admin;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent;
using IxneDex.Database;
using IxneDex.Translation.IBE;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent
{
    public class KontingentDaten
    {
        [Key]
        public Guid Id { get; set; }
        public string sHotelId { get; set; }
        public string sArrayIds { get; set; }
        public EnumWaehrung enumWaehrung { get; set; }

        [Display(Name = "AngebotAktiv", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public bool bAktiv { get; set; }

        [Display(Name = "Bezeichnung", ResourceType = typeof(Translation.Admin.Beschriftung))]
        [MaxLength(100)]
        public string sBez { get; set; }

        public int iSortierung { get; set; }

        [Display(Name = "Buchungscode", ResourceType = typeof(Translation.Admin.Beschriftung))]
        [MaxLength(30)]
        public string sBuchungscode { get; set; }

        [Display(Name = "AngebotMindestaufenthalt_Teil1", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public int iMindestaufenthalt { get; set; }

        [Display(Name = "Verfallsdatum", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sVerfallsdatum { get; set; }

        [Display(Name = "Preise", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public List<Preis> L_P { get; set; }

        /// <summary>
        /// The empty public constructor lets serializers and model binders create an instance
        /// before they fill the properties.
        /// </summary>
        public KontingentDaten() { }
    }
}
