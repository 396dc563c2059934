/*
 * Holds one editable record with an Id key, hotel id, an active flag, a label of up to 100
 * characters, a sort order, three day counts, three percentages, three offer-type flags, a
 * time-of-day choice, a validity flag and lists of Kategorie and Zulassen. It inherits from
 * Ausfuellhilfe. It has no logic of its own. Display attributes take their captions from the
 * Beschriftung resource class by key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen
{
    public class Stornofrist : Ausfuellhilfe
    {
        /// <summary>
        /// Key marks Id as the entity key for data-annotation-aware frameworks.
        /// </summary>
        [Key]
        public Guid Id { get; set; }

        public string sHotelId { get; set; }

        public string sArrayIds { get; set; }

        [Display(Name = "StornofristAktiv", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bAktiv { get; set; }

        /// <summary>
        /// MaxLength limits sBez to 100 characters during validation.
        /// </summary>
        [Display(Name = "Bezeichnung", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        [MaxLength(100)]
        public string sBez { get; set; }

        public int iSortierung { get; set; }

        [Display(Name = "Stornofrist1_Teil1", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public int iStornofrist1Tage { get; set; }

        [Display(Name = "Stornofrist2_Teil1", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public int iStornofrist2Tage { get; set; }

        /// <summary>
        /// Uses the Stornofrist2_Teil1 resource key, the same as iStornofrist2Tage, so both fields
        /// show the same caption.
        /// </summary>
        [Display(Name = "Stornofrist2_Teil1", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public int iStornofrist3Tage { get; set; }

        [Display(Name = "Stornofrist2_Teil2", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public double dStornofrist2Prozent { get; set; }

        /// <summary>
        /// Uses the Stornofrist2_Teil2 key, the same as dStornofrist2Prozent, so both show the same
        /// caption.
        /// </summary>
        [Display(Name = "Stornofrist2_Teil2", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public double dStornofrist3Prozent { get; set; }

        /// <summary>
        /// Its caption key is Stornofrist3_Teil1, although the property is the fourth percentage.
        /// </summary>
        [Display(Name = "Stornofrist3_Teil1", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public double dStornofrist4Prozent { get; set; }

        [Display(Name = "Tagespreis", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bTagespreis { get; set; }

        [Display(Name = "Arrangements", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bArrangement { get; set; }

        [Display(Name = "HotDeal", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bHotDeal { get; set; }

        [Display(Name = "Uhrzeit", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public EnumFristUhrzeit enumFristUhrzeit { get; set; }

        [Display(Name = "DurchgehendeGueltigkeit", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bDurchgehendGueltig { get; set; }

        /// <summary>
        /// Neither list is initialised here, so both stay null until set.
        /// </summary>
        [Display(Name = "AngebotZimmerkategorien", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public List<Kategorie> L_K { get; set; }

        [Display(Name = "AngebotKalender", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public List<Zulassen> L_Z { get; set; }

        /// <summary>
        /// Keine = 0 is the default for a new instance. The other values go one hour apart in
        /// resource keys from Uhrzeit1000 to Uhrzeit2000, and the stored number is not the hour:
        /// Bis14 is 5 and shows the Uhrzeit1400 caption.
        /// </summary>
        public enum EnumFristUhrzeit
        {
            [Display(Name = "Keine", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            Keine = 0,
            [Display(Name = "Uhrzeit1000", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            Bis10 = 1,
            [Display(Name = "Uhrzeit1100", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            Bis11 = 2,
            [Display(Name = "Uhrzeit1200", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            Bis12 = 3,
            [Display(Name = "Uhrzeit1300", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            Bis13 = 4,
            [Display(Name = "Uhrzeit1400", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            Bis14 = 5,
            [Display(Name = "Uhrzeit1500", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            Bis15 = 6,
            [Display(Name = "Uhrzeit1600", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            Bis16 = 7,
            [Display(Name = "Uhrzeit1700", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            Bis17 = 8,
            [Display(Name = "Uhrzeit1800", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            Bis18 = 9,
            [Display(Name = "Uhrzeit1900", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            Bis19 = 10,
            [Display(Name = "Uhrzeit2000", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            Bis20 = 11
        }
    }
}
