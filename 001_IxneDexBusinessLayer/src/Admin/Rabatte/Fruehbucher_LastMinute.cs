/*
 * Holds one early-booking or last-minute discount offer as a plain data model for the admin area,
 * with no behaviour of its own. Each Display attribute names a resource key in the admin label
 * resources, so forms show translated captions. The nested enums and constants set how the
 * deadline and the discount amount are read. The three lists hold the Kategorie, Preis and
 * Zulassen entries attached to the offer.
 */
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.Translation.IBE;

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace IxneDex.BusinessLayer.Admin.Rabatte
{
    /// <summary>
    /// Derives from Bezeichnung, so an offer also carries every member that base class declares.
    /// </summary>
    public class Fruehbucher_LastMinute : Bezeichnung
    {
        /// <summary>
        /// Key marks Id as the identifying key for tooling that reads data annotations.
        /// </summary>
        [Key]
        public Guid Id { get; set; }
        public String sHotelId { get; set; }

        public String sArrayIds { get; set; }


        public EnumWaehrung enumWaehrung { get; set; }

        [Display(Name = "AngebotAktiv", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public Boolean bAktiv { get; set; }
        public int iSortierung { get; set; }
        [Display(Name = "BerechnungRabatt", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public EnumBerechnung enumBerechnung { get; set; }
        public enum EnumBerechnung
        {
            [Display(Name = "BerechnungTeil", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            Teil,
            [Display(Name = "BerechnungKomplett", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            Komplett
        }

        public EnumFrist enumFrist { get; set; }
        /// <summary>
        /// Bis is 0 and Innerhalb is 1. The three aliases share the value of Bis, so comparisons
        /// and switches treat them as Bis, and ToString on that value may return any of the four
        /// names.
        /// </summary>
        public enum EnumFrist
        {
            [Display(Name = "Bis", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            Bis,
            [Display(Name = "Innerhalb", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            Innerhalb,
            /// <summary>
            /// Andere Namen für Bis: mindestens iFristTage vor Ankunft gebucht (FRIST_ART=0)
            /// </summary>
            Ausserhalb = Bis,
            VorAnkunft = Bis,
            Standard = Bis
        }
        /// <summary>
        /// Preisart des Angebots: die allgemeine EnumPreisart (Spalte PREISART); Prozentual und
        /// Standard sind andere Namen für Prozent.
        /// </summary>
        public static class EnumPreisart
        {
            /// <summary>
            /// These are const members, so they can serve as switch case labels and attribute
            /// arguments while still being typed as the shared enum.
            /// </summary>
            public const IxneDex.BusinessLayer.EnumPreisart Prozent = IxneDex.BusinessLayer.EnumPreisart.Prozent;
            public const IxneDex.BusinessLayer.EnumPreisart Betrag = IxneDex.BusinessLayer.EnumPreisart.Betrag;
            public const IxneDex.BusinessLayer.EnumPreisart Prozentual = IxneDex.BusinessLayer.EnumPreisart.Prozent;
            public const IxneDex.BusinessLayer.EnumPreisart Standard = IxneDex.BusinessLayer.EnumPreisart.Prozent;
            /// <summary>
            /// Anderer Name für Betrag (fester Preisnachlass)
            /// </summary>
            public const IxneDex.BusinessLayer.EnumPreisart Preis = IxneDex.BusinessLayer.EnumPreisart.Betrag;
        }
        /// <summary>
        /// The meaning of this day count depends on enumFrist, as described for Bis above.
        /// </summary>
        [Display(Name = "AngebotFrist_Teil1", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public Int32 iFristTage { get; set; }
        [Display(Name = "AngebotMindestaufenthalt_Teil1", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public Int32 iMindestaufenthalt { get; set; }
        [Display(Name = "PreisartRabatt", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public IxneDex.BusinessLayer.EnumPreisart enumPreisart { get; set; }
        [Display(Name = "Tagespreis", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public Boolean bTagespreis { get; set; }
        [Display(Name = "Arrangements", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public Boolean bArrangement { get; set; }
        [Display(Name = "HotDeal", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public Boolean bHotDeal { get; set; }
        [Display(Name = "DurchgehendeGueltigkeit", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public Boolean bDurchgehendGueltig { get; set; }
        [Display(Name = "AngebotZimmerkategorien", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public List<Kategorie> L_K { get; set; }
        [Display(Name = "Nachlass", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public List<Preis> L_P { get; set; }
        [Display(Name = "AngebotKalender", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public List<Zulassen> L_Z { get; set; }
    }
}
