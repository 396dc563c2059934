/*
 * Holds one reservation's booking, pricing and guest-address data as plain settable properties
 * with no logic or validation, plus DataAnnotations metadata that UI rendering can read. Labels
 * come from keys looked up in the Beschriftung resource type, dates are shown as
 * day.month.four-digit-year and prices with two decimals.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;

namespace IxneDex.BusinessLayer.IBE.V5
{
    using Beschriftung = IxneDex.Translation.IBE.Beschriftung;

    /// <summary>
    /// Nothing is initialised here, so a new instance has null strings and list, empty Guids,
    /// DateTime.MinValue dates and the zero value of each enum until a caller assigns them.
    /// </summary>
    public class Reservierung
    {
        #region Members
        public string sXml { get; set; }
        public string sLogo { get; set; }
        public string sHomepage { get; set; }

        public Guid Id { get; set; }
        public Guid VId { get; set; }
        public Guid KId { get; set; }
        public Guid AId { get; set; }
        public string sHotelId { get; set; }
        public string sVMap { get; set; }
        public string sKMap { get; set; }
        public string sAMap { get; set; }

        public EnumWaehrung enumWaehrung { get; set; }
        public EnumAngebotArt enumAngebotArt { get; set; }

        /// <summary>
        /// Each Display Name is a resource key, not the visible text; the label is read from a
        /// matching static property on Beschriftung, so renaming a key without renaming that
        /// property breaks the label lookup.
        /// </summary>
        [Display(Name = "KategorieReservierung", ResourceType = typeof(Beschriftung))]
        public string sKBez { get; set; }
        [Display(Name = "VerpflegungReservierung", ResourceType = typeof(Beschriftung))]
        public string sVBez { get; set; }
        [Display(Name = "ArrangementReservierung", ResourceType = typeof(Beschriftung))]
        public string sABez { get; set; }

        [Display(Name = "Reservierungsnummer", ResourceType = typeof(Beschriftung))]
        public string sResNr { get; set; }
        [Display(Name = "Reservierungscode", ResourceType = typeof(Beschriftung))]
        public string sResCode { get; set; }
        /// <summary>
        /// Unlike its neighbours this has no Display attribute, so a generated label falls back to
        /// the property name itself.
        /// </summary>
        public int iResZusatz { get; set; }
        /// <summary>
        /// ApplyFormatInEditMode makes edit fields use the same dd.MM.yyyy pattern as read-only
        /// display, so the time part is never shown in either.
        /// </summary>
        [Display(Name = "Anreise", ResourceType = typeof(Beschriftung))]
        [DisplayFormat(DataFormatString = "{0:dd.MM.yyyy}", ApplyFormatInEditMode = true)]
        public DateTime Anreise { get; set; }
        [Display(Name = "Abreise", ResourceType = typeof(Beschriftung))]
        [DisplayFormat(DataFormatString = "{0:dd.MM.yyyy}", ApplyFormatInEditMode = true)]
        public DateTime Abreise { get; set; }
        [Display(Name = "AnzahlErwachsene", ResourceType = typeof(Beschriftung))]
        public int iAnzErw { get; set; }
        [Display(Name = "AnzahlKinder", ResourceType = typeof(Beschriftung))]
        public int iAnzKind { get; set; }
        /// <summary>
        /// The pattern "#0.00" always keeps at least one integer digit and exactly two decimals:
        /// 12.5 shows as 12.50 and 0.5 as 0.50, with the decimal separator taken from the current
        /// culture.
        /// </summary>
        [Display(Name = "PreisUebernachtung", ResourceType = typeof(Beschriftung))]
        [DisplayFormat(DataFormatString = "{0:#0.00}", ApplyFormatInEditMode = true)]
        public double dPreisUebernachtung { get; set; }
        [Display(Name = "PreisVerpflegung", ResourceType = typeof(Beschriftung))]
        [DisplayFormat(DataFormatString = "{0:#0.00}", ApplyFormatInEditMode = true)]
        public double dPreisVerpflegung { get; set; }
        [Display(Name = "PreisExtraleistung", ResourceType = typeof(Beschriftung))]
        [DisplayFormat(DataFormatString = "{0:#0.00}", ApplyFormatInEditMode = true)]
        public double dPreisExtraleistung { get; set; }

        [Display(Name = "Anrede", ResourceType = typeof(Beschriftung))]
        public string sReAnrede { get; set; }
        [Display(Name = "Vorname", ResourceType = typeof(Beschriftung))]
        public string sReVorname { get; set; }
        [Display(Name = "Nachname", ResourceType = typeof(Beschriftung))]
        public string sReNachname { get; set; }
        [Display(Name = "Firma", ResourceType = typeof(Beschriftung))]
        public string sReFirma { get; set; }
        [Display(Name = "Titel", ResourceType = typeof(Beschriftung))]
        public string sReTitel { get; set; }
        [Display(Name = "Strasse", ResourceType = typeof(Beschriftung))]
        public string sReStrasse { get; set; }
        [Display(Name = "Plz", ResourceType = typeof(Beschriftung))]
        public string sRePlz { get; set; }
        [Display(Name = "Ort", ResourceType = typeof(Beschriftung))]
        public string sReOrt { get; set; }
        [Display(Name = "Land", ResourceType = typeof(Beschriftung))]
        public EnumLand enumReLand { get; set; }
        [Display(Name = "Telefon", ResourceType = typeof(Beschriftung))]
        public string sReTelefon { get; set; }
        [Display(Name = "Fax", ResourceType = typeof(Beschriftung))]
        public string sReFax { get; set; }
        [Display(Name = "Email", ResourceType = typeof(Beschriftung))]
        public string sReEmail { get; set; }

        /// <summary>
        /// With no DisplayFormat, the booking date renders in the culture's default date-and-time
        /// form rather than date-only like Anreise and Abreise.
        /// </summary>
        [Display(Name = "Buchungsdatum", ResourceType = typeof(Beschriftung))]
        public DateTime Buchungsdatum { get; set; }
        public DateTime DatumLetzteAenderung { get; set; }
        public string sFremdResNr { get; set; }
        public string sFremdResCode { get; set; }

        /// <summary>
        /// Like DatumLetzteAenderung and the foreign reservation number and code above, this
        /// carries no display metadata, so neither label nor format is set for it.
        /// </summary>
        public DateTime Stornofrist { get; set; }

        /// <summary>
        /// Left null by default, so code that adds entries must create the list first.
        /// </summary>
        public List<Gast> L_G { get; set; }
        #endregion
    }
}
