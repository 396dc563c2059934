/*
 * Holds the settings of one company discount offer for the admin area: whether it is active, its
 * booking code and name, its sort order, its calculation mode, its booking guarantee and booking
 * choice, prices for one to four occupants, allowed room categories and time windows. The nested
 * enums give the allowed values for the mode, guarantee and choice properties. Most properties
 * carry Display attributes whose names are keys into the Beschriftung resource, so MVC views show
 * localized labels. The class holds data only and defines no behaviour of its own beyond what it
 * inherits from Ausfuellhilfe.
 */
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.Translation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace IxneDex.BusinessLayer.Admin.Rabatte
{
    /// <summary>
    /// Id, sHotelId, sArrayIds, enumWaehrung and iSortierung have no Display attribute, so MVC
    /// label helpers fall back to the raw property name for them.
    /// </summary>
    public class Firmen : Ausfuellhilfe
    {
        #region Enum

        /// <summary>
        /// Zeitraumweise has the same value 0 as Teil, so both names compare equal, and ToString or
        /// Enum.GetName for 0 may return either name. A new instance starts with Teil because enum
        /// properties default to 0.
        /// </summary>
        public enum EnumBerechnung
        {
            /// <summary>
            /// Name is a resource key rather than label text; the shown label is read from the
            /// Beschriftung property of that name in the current UI culture.
            /// </summary>
            [Display(Name = "BerechnungTeil", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            Teil = 0,
            /// <summary>
            /// Komplett is the only calculation mode that is not 0, so it must be set explicitly.
            /// </summary>
            [Display(Name = "BerechnungKomplett", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            Komplett = 1,
            /// <summary>
            /// Anderer Name für Teil: der Zeitraum wird Tag für Tag geprüft
            /// </summary>
            Zeitraumweise = Teil
        }


        /// <summary>
        /// Standard is 0, so an offer that never sets a guarantee behaves as Standard.
        /// </summary>
        public enum EnumBuchungsgarantie
        {
            [Display(Name = "Standard", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            Standard = 0,
            [Display(Name = "Immer", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            Immer = 1,
            /// <summary>
            /// The trailing comma after Nie is allowed in C# and adds no member.
            /// </summary>
            [Display(Name = "Nie", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            Nie = 2,
        }

        /// <summary>
        /// NurFirmenpreis is 0 and therefore the default; Beides is labelled with the key
        /// FirmenpreisUndGuenstiger, so the member name and the label key differ.
        /// </summary>
        public enum EnumBuchungsauswahl
        {
            [Display(Name = "NurFirmenpreis", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            NurFirmenpreis = 0,
            [Display(Name = "FirmenpreisUndGuenstiger", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
            Beides = 1
        }
        #endregion Enum

        /// <summary>
        /// Key marks Id as the identifying property for data annotation consumers; an unset Guid is
        /// Guid.Empty, so a caller has to assign a real value before the record can be told apart
        /// from others.
        /// </summary>
        [Key]
        public Guid Id { get; set; }

        // Liste
        public string sHotelId { get; set; }
        /// <summary>
        /// Both identifier fields are plain strings, and this class does not check their content or
        /// format.
        /// </summary>
        public string sArrayIds { get; set; }

        // WÃ¤hrung
        public EnumWaehrung enumWaehrung { get; set; }

        /////////////////////////////////
        //Hauptdaten

        /// <summary>
        /// Angebot aktiv?
        /// </summary>
        [Display(Name = "AngebotAktiv", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bAktiv { get; set; }

        /// <summary>
        /// Buchungscode(z.B.xyz = Priceline Angebotsname)
        /// </summary>
        [Display(Name = "Buchungscode", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public string sFirmencode { get; set; }

        /// <summary>
        /// Angebotsname
        /// </summary>
        [Display(Name = "FirmaName", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public string sFirma { get; set; }

        /// <summary>
        /// Reihenfolge der Angebote bei Hotel- und Angebotssuche
        /// </summary>
        public int iSortierung { get; set; }

        /// <summary>
        /// Berechnung
        /// </summary>
        [Display(Name = "BerechnungRabatt", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public EnumBerechnung enumBerechnung { get; set; }

        /// <summary>
        /// Buchungsgarantie
        /// </summary>
        [Display(Name = "GarantieArt", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public EnumBuchungsgarantie enumBuchungsgarantie { get; set; }

        /// <summary>
        /// Buchungsauswahl
        /// </summary>
        [Display(Name = "Buchungsauswahl", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public EnumBuchungsauswahl enumBuchungsauswahl { get; set; }

        /// <summary>
        /// Rohfunktion
        /// </summary>
        [Display(Name = "RohFunktion", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bRohFunktion { get; set; }

        /////////////////////////////////
        //Preise je Personenkategorie

        /// <summary>
        /// Rabatt bei 1 Belegung
        /// </summary>
        [Display(Name = "Person1", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public double dPreis1Person { get; set; }

        /// <summary>
        /// Rabatt bei 2 Belegung
        /// </summary>
        [Display(Name = "Person2", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public double dPreis2Personen { get; set; }

        /// <summary>
        /// Rabatt bei 3 Belegung
        /// </summary>
        [Display(Name = "Person3", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public double dPreis3Personen { get; set; }

        /// <summary>
        /// Rabatt bei 4 Belegung
        /// </summary>
        [Display(Name = "Person4", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public double dPreis4Personen { get; set; }

        /// <summary>
        /// Gueltigkeit
        /// </summary>
        [Display(Name = "DurchgehendeGueltigkeit", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public bool bDurchgehendGueltig { get; set; }

        /// <summary>
        /// Zulässige Zimmerkategorien
        /// </summary>
        [Display(Name = "AngebotZimmerkategorien", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public List<Kategorie> L_K { get; set; }

        /// <summary>
        /// Zeitlicher Rahmen
        /// </summary>
        [Display(Name = "AngebotKalender", ResourceType = typeof(IxneDex.Translation.Admin.Beschriftung))]
        public List<Zulassen> L_Z { get; set; }
    }
}
