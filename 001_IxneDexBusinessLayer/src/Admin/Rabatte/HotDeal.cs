/*
 * Describes a hotel offer (hot deal) and a wrapper that pairs a boolean flag with a list of such
 * offers. Each HotDeal holds its settings as plain auto-properties, and nested enums and constant
 * aliases limit which values those settings take. Display attributes on enum members and
 * properties look up their labels by key in the Beschriftung resource type, so the text shown in a
 * UI comes from that resource and not from the member names. There are no method bodies, so every
 * value is whatever callers assign.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.Translation.Admin;

namespace IxneDex.BusinessLayer.Admin.Rabatte
{
    /// <summary>
    /// Liste der Angebote
    /// </summary>
    public class HotDealListe
    {
        public bool bLizenz { get; set; }
        /// <summary>
        /// No initializer, so this stays null until a caller assigns a list; code that reads it
        /// should allow for null.
        /// </summary>
        public List<HotDeal> List_HotDeal { get; set; }
    }

    /// <summary>
    /// Einzelnes Angebot.
    /// </summary>
    public class HotDeal : Bezeichnung
    {
        #region Enum

        /// <summary>
        /// Zeitraum, in dem das Angebot noch buchbar ist
        /// </summary>
        public enum EnumGueltigkeit
        {
            /// <summary>
            /// Durchgehend is the first member and so has value 0, which is what a new HotDeal
            /// holds in enumGueltigkeit until it is set.
            /// </summary>
            [Display(Name = "Durchgehend", ResourceType = typeof(Beschriftung))]
            Durchgehend,
            [Display(Name = "AmAnk", ResourceType = typeof(Beschriftung))]
            AmAnkunftstag,
            [Display(Name = "VorAnk", ResourceType = typeof(Beschriftung))]
            VorAnkunft,
            /// <summary>
            /// Andere Namen für Durchgehend (keine Einschränkung des Buchungszeitpunkts)
            /// </summary>
            Immer = Durchgehend,
            /// <summary>
            /// Immer, Keine and Standard all share value 0 with Durchgehend. .NET does not define
            /// which of these names ToString or Enum.GetName returns for 0, so compare values, not
            /// names.
            /// </summary>
            Keine = Durchgehend,
            Standard = Durchgehend
        }

        /// <summary>
        /// Preisart des Angebots: die allgemeine EnumPreisart (Spalte PREISART); Prozentual und
        /// Standard sind andere Namen für Prozent.
        /// </summary>
        public static class EnumPreisart
        {
            /// <summary>
            /// Inside HotDeal the bare name EnumPreisart means this static class and not the enum,
            /// so each constant and the enumPreisart property must spell out
            /// IxneDex.BusinessLayer.EnumPreisart.
            /// </summary>
            public const IxneDex.BusinessLayer.EnumPreisart Prozent = IxneDex.BusinessLayer.EnumPreisart.Prozent;
            public const IxneDex.BusinessLayer.EnumPreisart Betrag = IxneDex.BusinessLayer.EnumPreisart.Betrag;
            public const IxneDex.BusinessLayer.EnumPreisart Prozentual = IxneDex.BusinessLayer.EnumPreisart.Prozent;
            public const IxneDex.BusinessLayer.EnumPreisart Standard = IxneDex.BusinessLayer.EnumPreisart.Prozent;
        }

        /// <summary>
        /// Art des Angebots
        /// </summary>
        public enum EnumBerechnung
        {
            /// <summary>
            /// Teil is 0, so a new HotDeal defaults to this calculation type.
            /// </summary>
            [Display(Name = "BerechnungTeil", ResourceType = typeof(Beschriftung))]
            Teil,
            [Display(Name = "BerechnungKomplett", ResourceType = typeof(Beschriftung))]
            Komplett
        }

        /// <summary>
        /// Guarantee required for the offer. Going by the label keys, the options are credit card,
        /// online payment, or either one. GarantieOderZahlung is 0 and therefore the default.
        /// </summary>
        public enum EnumGarantie
        {
            [Display(Name = "GarantieArt_KreditkarteOderOnlineZahlung", ResourceType = typeof(Beschriftung))]
            GarantieOderZahlung,
            [Display(Name = "GarantieArt_Kreditkarte", ResourceType = typeof(Beschriftung))]
            Garantie,
            [Display(Name = "GarantieArt_OnlineZahlung", ResourceType = typeof(Beschriftung))]
            Zahlung
        }

        /// <summary>
        /// Zeitpunkt am letzten Ankunftstag
        /// </summary>
        public enum EnumAmAnkunftstag
        {
            /// <summary>
            /// The 24 members are numbered implicitly from 0, so each value equals its hour. For
            /// example, (int)EnumAmAnkunftstag.Uhrzeit1500 is 15 and Uhrzeit0000 is 0.
            /// </summary>
            [Display(Name = "Uhrzeit0000", ResourceType = typeof(Beschriftung))]
            Uhrzeit0000,
            [Display(Name = "Uhrzeit0100", ResourceType = typeof(Beschriftung))]
            Uhrzeit0100,
            [Display(Name = "Uhrzeit0200", ResourceType = typeof(Beschriftung))]
            Uhrzeit0200,
            [Display(Name = "Uhrzeit0300", ResourceType = typeof(Beschriftung))]
            Uhrzeit0300,
            [Display(Name = "Uhrzeit0400", ResourceType = typeof(Beschriftung))]
            Uhrzeit0400,
            [Display(Name = "Uhrzeit0500", ResourceType = typeof(Beschriftung))]
            Uhrzeit0500,
            [Display(Name = "Uhrzeit0600", ResourceType = typeof(Beschriftung))]
            Uhrzeit0600,
            [Display(Name = "Uhrzeit0700", ResourceType = typeof(Beschriftung))]
            Uhrzeit0700,
            [Display(Name = "Uhrzeit0800", ResourceType = typeof(Beschriftung))]
            Uhrzeit0800,
            [Display(Name = "Uhrzeit0900", ResourceType = typeof(Beschriftung))]
            Uhrzeit0900,
            [Display(Name = "Uhrzeit1000", ResourceType = typeof(Beschriftung))]
            Uhrzeit1000,
            [Display(Name = "Uhrzeit1100", ResourceType = typeof(Beschriftung))]
            Uhrzeit1100,
            [Display(Name = "Uhrzeit1200", ResourceType = typeof(Beschriftung))]
            Uhrzeit1200,
            [Display(Name = "Uhrzeit1300", ResourceType = typeof(Beschriftung))]
            Uhrzeit1300,
            [Display(Name = "Uhrzeit1400", ResourceType = typeof(Beschriftung))]
            Uhrzeit1400,
            [Display(Name = "Uhrzeit1500", ResourceType = typeof(Beschriftung))]
            Uhrzeit1500,
            [Display(Name = "Uhrzeit1600", ResourceType = typeof(Beschriftung))]
            Uhrzeit1600,
            [Display(Name = "Uhrzeit1700", ResourceType = typeof(Beschriftung))]
            Uhrzeit1700,
            [Display(Name = "Uhrzeit1800", ResourceType = typeof(Beschriftung))]
            Uhrzeit1800,
            [Display(Name = "Uhrzeit1900", ResourceType = typeof(Beschriftung))]
            Uhrzeit1900,
            [Display(Name = "Uhrzeit2000", ResourceType = typeof(Beschriftung))]
            Uhrzeit2000,
            [Display(Name = "Uhrzeit2100", ResourceType = typeof(Beschriftung))]
            Uhrzeit2100,
            [Display(Name = "Uhrzeit2200", ResourceType = typeof(Beschriftung))]
            Uhrzeit2200,
            [Display(Name = "Uhrzeit2300", ResourceType = typeof(Beschriftung))]
            Uhrzeit2300
        }

        #endregion

        #region Eigenschaften

        /// <summary>
        /// Key marks Id as the identifying property for consumers of data annotations. It stays
        /// Guid.Empty until it is assigned.
        /// </summary>
        [Key]
        public Guid Id { get; set; }

        public string sHotelId { get; set; }

        /// <summary>
        /// Bei doppelter Datenhaltung
        /// </summary>
        public string sArrayIds { get; set; }

        public EnumWaehrung enumWaehrung { get; set; }

        [Display(Name = "AngebotAktiv", ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }

        public int iSortierung { get; set; }

        [Display(Name = "BerechnungRabatt", ResourceType = typeof(Beschriftung))]
        public EnumBerechnung enumBerechnung { get; set; }

        /// <summary>
        /// No Range or other validation attribute is applied, so any int, including negatives, is
        /// accepted at this level.
        /// </summary>
        [Display(Name = "VorauszahlungHoehe", ResourceType = typeof(Beschriftung))]
        public int iVorauszahlung { get; set; }

        /// <summary>
        /// Like iVorauszahlung, this is an unconstrained int with no validation attribute.
        /// </summary>
        [Display(Name = "StornierungHoehe", ResourceType = typeof(Beschriftung))]
        public int iErstattung { get; set; }

        [Display(Name = "Gueltigkeitszeitraum", ResourceType = typeof(Beschriftung))]
        public EnumGueltigkeit enumGueltigkeit { get; set; }

        /// <summary>
        /// Holds an hour from 0 to 23 as an enum member. Casting it to int gives the hour directly,
        /// and the default is Uhrzeit0000.
        /// </summary>
        public EnumAmAnkunftstag enumAmAnkunftstag { get; set; }

        public int iVorAnkunft { get; set; }

        [Display(Name = "PreisartRabatt", ResourceType = typeof(Beschriftung))]
        public IxneDex.BusinessLayer.EnumPreisart enumPreisart { get; set; }

        [Display(Name = "GarantieArt", ResourceType = typeof(Beschriftung))]
        public EnumGarantie enumGarantie { get; set; }

        /// <summary>
        /// A separate flag that stands beside enumGueltigkeit. No code here links the two, so each
        /// must be set on its own.
        /// </summary>
        [Display(Name = "DurchgehendeGueltigkeit", ResourceType = typeof(Beschriftung))]
        public bool bDurchgehendGueltig { get; set; }

        /// <summary>
        /// Like L_P and L_Z, this list has no initializer and is null until assigned.
        /// </summary>
        [Display(Name = "AngebotZimmerkategorien", ResourceType = typeof(Beschriftung))]
        public List<Kategorie> L_K { get; set; }

        [Display(Name = "Nachlass", ResourceType = typeof(Beschriftung))]
        public List<Preis> L_P { get; set; }

        [Display(Name = "AngebotKalender", ResourceType = typeof(Beschriftung))]
        public List<Zulassen> L_Z { get; set; }

        #endregion
    }
}
