/*
 * Holds the settings of one Kurzzeit entry for a hotel: an active flag, label, sort order, night
 * limit, calculation mode, price type, currency and the offer kinds it applies to, plus lists of
 * categories, prices and calendar entries. The range and weekday fields come from the
 * Ausfuellhilfe base. Display attributes take field labels from the Beschriftung resources. The
 * class defines data only, no behaviour.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen
{
    /// <summary>
    /// Objekt: Kurzzeit
    /// </summary>
    public class Kurzzeit : Ausfuellhilfe
    {
        /// <summary>
        /// ID
        /// </summary>
        [Key]
        public Guid Id { set; get; }

        /// <summary>
        /// Hotel-Id
        /// </summary>
        public string sHotelId { set; get; }

        /// <summary>
        /// Plain string; nothing in this class fills or splits it.
        /// </summary>
        public string sArrayIds { set; get; }

        /// <summary>
        /// Currency setting from Konfiguration.Allgemein; unlike most properties here it has no
        /// Display label.
        /// </summary>
        public Konfiguration.Allgemein.EnumWaehrung enumWaehrung { get; set; }

        /// <summary>
        /// Aktiv
        /// </summary>
        [Display(Name = "AufpreisAktiv", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bAktiv { set; get; }

        /// <summary>
        /// Bezeichnung
        /// </summary>
        [Display(Name = "Bezeichnung", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public string sBez { set; get; }

        /// <summary>
        /// Sortierung
        /// </summary>
        public int iSortierung { set; get; }

        /// <summary>
        /// Berechnung bei Anzahl Übernachtungen überschritten
        /// </summary>
        [Display(Name = "BerechnungRabatt", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public EnumBerechnung enumBerechnung { set; get; }

        /// <summary>
        /// Anzahl Nächte
        /// </summary>
        [Display(Name = "AufpreisMaximalAufenthalt", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public int iAnzahlNaechte { set; get; }

        /// <summary>
        /// Preisart
        /// </summary>
        [Display(Name = "PreisartAufpreis", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public EnumPreisart enumPreisart { set; get; }

        /// <summary>
        /// Tagespreis
        /// </summary>
        [Display(Name = "Tagespreis", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bTagespreis { set; get; }

        /// <summary>
        /// Arrangements
        /// </summary>
        [Display(Name = "Arrangements", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bArrangement { set; get; }

        /// <summary>
        /// HotDeal / FruehbucherLastMinute
        /// </summary>
        [Display(Name = "HotDeal", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bHotDeal { set; get; }

        /// <summary>
        /// Frühbucher
        /// </summary>
        [Display(Name = "Fruehbucher_LastMinute", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bFruehbucher { set; get; }

        /// <summary>
        /// Durchgehend gültig
        /// </summary>
        [Display(Name = "DurchgehendeGueltigkeit", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bDurchgehendGueltig { set; get; }

        /// <summary>
        /// Liste Zimmerkategorien
        /// </summary>
        [Display(Name = "AngebotZimmerkategorien", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public List<Kategorie> L_K { set; get; }

        /// <summary>
        /// Liste Preise
        /// </summary>
        [Display(Name = "Aufpreis", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public List<Preis> L_P { set; get; }

        /// <summary>
        /// Liste Zulassen
        /// </summary>
        [Display(Name = "AngebotKalender", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public List<Zulassen> L_Z { set; get; }

        /// <summary>
        /// Berechnung bei maximaler Aufenthaltstage
        /// </summary>
        public enum EnumBerechnung
        {
            /// <summary>
            /// Explicit values keep Teil at 0 and Komplett at 1 whatever the declaration order;
            /// since 0 is the enum default, a new Kurzzeit holds Teil until enumBerechnung is set.
            /// </summary>
            [Display(Name = "BerechnungTeil", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            Teil = 0,
            [Display(Name = "BerechnungKomplett", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            Komplett = 1
        }

        /// <summary>
        /// Preisart
        /// </summary>
        public enum EnumPreisart
        {
            /// <summary>
            /// Prozent has value 0, so it is the price type of a newly created Kurzzeit until
            /// enumPreisart is set.
            /// </summary>
            [Display(Name = "RabattProzent", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            Prozent = 0,
            [Display(Name = "RabattBetrag", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            Betrag = 1,
            /// <summary>
            /// Amount per person is 2 and percent per person is 3, so code comparing these as
            /// integers must use these exact values rather than assume percent types are grouped.
            /// </summary>
            [Display(Name = "RabattBetragProPerson", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            BetragProPerson = 2,
            [Display(Name = "RabattProzentProPerson", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            ProzentProPerson = 3
        }
    }
}
