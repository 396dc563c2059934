using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.Translation.Admin;

namespace IxneDex.BusinessLayer.Admin.Rabatte
{
    /// <summary>
    /// Einzelnes Bonusprogramm (Tabelle BONUS mit BONUS_KATEGORIE, BONUS_PREISE und BONUS_AKTIV).
    /// </summary>
    public class Bonus : Bezeichnung
    {
        #region Enum

        /// <summary>
        /// Preisart des Bonus (Spalte PREISART). Prozent und Betrag haben dieselben Zahlen wie die
        /// allgemeine EnumPreisart; Prozentual und Standard sind andere Namen für Prozent.
        /// </summary>
        public enum EnumPreisart
        {
            [Display(Name = "RabattProzent", ResourceType = typeof(Beschriftung))]
            Prozent = 0,
            [Display(Name = "RabattBetrag", ResourceType = typeof(Beschriftung))]
            Betrag = 1,
            /// <summary>
            /// Betrag, der von jeder Nacht abgezogen wird
            /// </summary>
            BetragProTag = 2,
            /// <summary>
            /// Anzahl der Nächte, die frei sind (die günstigsten Nächte kosten 0)
            /// </summary>
            AnzahlNaechte = 3,
            /// <summary>
            /// Kein Nachlass
            /// </summary>
            Nichts = 4,
            Prozentual = Prozent,
            Standard = Prozent
        }

        /// <summary>
        /// Art der Vorausbuchungsfrist (Spalte VORAUSBUCHUNG_ART): 0 = mindestens iVBuchFrist Tage
        /// vor Anreise gebucht, 1 = innerhalb von iVBuchFrist Tagen vor Anreise gebucht.
        /// Ausserhalb, VorAnkunft und Standard sind andere Namen für Bis.
        /// </summary>
        public enum EnumFrist
        {
            [Display(Name = "Bis", ResourceType = typeof(Beschriftung))]
            Bis = 0,
            [Display(Name = "Innerhalb", ResourceType = typeof(Beschriftung))]
            Innerhalb = 1,
            Ausserhalb = Bis,
            VorAnkunft = Bis,
            Standard = Bis
        }

        /// <summary>
        /// Berechnung (Spalte BERECHNUNG): Teil/Zeitraumweise prüft die Tage im Kalender einzeln,
        /// Komplett verlangt den ganzen Aufenthalt im Kalender.
        /// </summary>
        public enum EnumBerechnung
        {
            [Display(Name = "BerechnungTeil", ResourceType = typeof(Beschriftung))]
            Teil = 0,
            [Display(Name = "BerechnungKomplett", ResourceType = typeof(Beschriftung))]
            Komplett = 1,
            Zeitraumweise = Teil
        }

        #endregion

        #region Eigenschaften

        [Key]
        public Guid Id { get; set; }

        public string sHotelId { get; set; }

        /// <summary>
        /// Neue Reihenfolge als Ids mit Komma getrennt (Save_Sortierung)
        /// </summary>
        public string sArrayIds { get; set; }

        public EnumWaehrung enumWaehrung { get; set; }

        public int iSortierung { get; set; }

        [Display(Name = "BerechnungRabatt", ResourceType = typeof(Beschriftung))]
        public EnumBerechnung enumBerechnung { get; set; }

        [MaxLength(Feldlaengen.Buchungscode)]
        public string sBuchungscode { get; set; }

        [Display(Name = "AngebotMindestaufenthalt_Teil1", ResourceType = typeof(Beschriftung))]
        public int iMinAufenthalt { get; set; }

        /// <summary>
        /// 0 = ohne Höchstaufenthalt
        /// </summary>
        public int iMaxAufenthalt { get; set; }

        [Display(Name = "AngebotFrist_Teil1", ResourceType = typeof(Beschriftung))]
        public int iVBuchFrist { get; set; }

        public EnumFrist enumFrist { get; set; }

        [Display(Name = "PreisartRabatt", ResourceType = typeof(Beschriftung))]
        public EnumPreisart enumPreisart { get; set; }

        /// <summary>
        /// Angebotsarten, zu denen der Bonus gewährt wird
        /// </summary>
        [Display(Name = "Tagespreis", ResourceType = typeof(Beschriftung))]
        public bool bTagespreis { get; set; }

        [Display(Name = "Arrangements", ResourceType = typeof(Beschriftung))]
        public bool bArrangement { get; set; }

        [Display(Name = "HotDeal", ResourceType = typeof(Beschriftung))]
        public bool bHotDeal { get; set; }

        public bool bFruehbucher { get; set; }

        public bool bBonus { get; set; }

        [Display(Name = "DurchgehendeGueltigkeit", ResourceType = typeof(Beschriftung))]
        public bool bDurchgehendGueltig { get; set; }

        [Display(Name = "AngebotZimmerkategorien", ResourceType = typeof(Beschriftung))]
        public List<Kategorie> L_K { get; set; }

        [Display(Name = "Nachlass", ResourceType = typeof(Beschriftung))]
        public List<Preis> L_P { get; set; }

        [Display(Name = "AngebotKalender", ResourceType = typeof(Beschriftung))]
        public List<Zulassen> L_Z { get; set; }

        #endregion
    }
}
