/*
 * Holds the data of one reservation for display: ids, hotel and currency, the category, catering
 * and arrangement labels, reservation number and code, stay dates, guest counts, price parts, the
 * Re-prefixed name and address fields, booking date, cancellation deadline and the guest list.
 * Data annotations take labels from the Beschriftung resources and fix date and price formats. The
 * class has no logic of its own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using IxneDex.Translation.IBE;

namespace IxneDex.BusinessLayer.IBE.V4
{
    public class Reservierung
    {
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
        public IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung enumWaehrung { get; set; }
        public IxneDex.BusinessLayer.EnumAngebotArt enumAngebotArt { get; set; }
        /// <summary>
        /// Display names are resource keys looked up in Beschriftung when the label is requested,
        /// so the shown text follows the current UI culture. A key missing from the resource type
        /// throws at that point.
        /// </summary>
        [Display(Name = "KategorieReservierung", ResourceType = typeof(IxneDex.Translation.IBE.Beschriftung))]
        public string sKBez { get; set; }
        [Display(Name = "VerpflegungReservierung", ResourceType = typeof(IxneDex.Translation.IBE.Beschriftung))]
        public string sVBez { get; set; }
        [Display(Name = "ArrangementReservierung", ResourceType = typeof(IxneDex.Translation.IBE.Beschriftung))]
        public string sABez { get; set; }
        [Display(Name = "Reservierungsnummer", ResourceType = typeof(IxneDex.Translation.IBE.Beschriftung))]
        public string sResNr { get; set; }
        [Display(Name = "Reservierungscode", ResourceType = typeof(IxneDex.Translation.IBE.Beschriftung))]
        public string sResCode { get; set; }
        public int iResZusatz { get; set; }
        /// <summary>
        /// Arrival and departure render as dd.MM.yyyy, in edit fields too because
        /// ApplyFormatInEditMode is set. The time part is dropped only from the display, not from
        /// the stored value.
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
        /// Prices render with at least one integer digit and exactly two decimals, e.g. 5 shows as
        /// 5.00 and 89.456 as 89.46, using the decimal separator of the current culture.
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
        /// <summary>
        /// The country is an enum from the hotel configuration, so only its listed values can be
        /// held.
        /// </summary>
        [Display(Name = "Land", ResourceType = typeof(Beschriftung))]
        public IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumLand enumReLand { get; set; }
        [Display(Name = "Telefon", ResourceType = typeof(Beschriftung))]
        public string sReTelefon { get; set; }
        [Display(Name = "Fax", ResourceType = typeof(Beschriftung))]
        public string sReFax { get; set; }
        [Display(Name = "Email", ResourceType = typeof(Beschriftung))]
        public string sReEmail { get; set; }
        [Display(Name = "Buchungsdatum", ResourceType = typeof(Beschriftung))]
        public DateTime Buchungsdatum { get; set; }
        /// <summary>
        /// Stornofrist and Buchungsdatum are plain DateTime values. Only Buchungsdatum has a label,
        /// and neither has a display format.
        /// </summary>
        public DateTime Stornofrist { get; set; }
        /// <summary>
        /// The guest list has no initializer, so it is null until a caller assigns it.
        /// </summary>
        public List<IxneDex.BusinessLayer.IBE.V4.Gast> L_G { get; set; }
    }
}
