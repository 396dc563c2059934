using IxneDex.Database;
using System;
using System.Web;
using System.ComponentModel.DataAnnotations;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.Translation.Admin;

namespace IxneDex.BusinessLayer.Admin.Konfiguration
{
    /// <summary>
    /// Repräsentiert die Allgemeinen Einstellungen des Hotels.
    /// </summary>
    public class Allgemein : AktiveSprachen
    {
        /// <summary>
        /// Einzigartiger Schlüssel der Entität.
        /// </summary>
        [Display(AutoGenerateField = false), Key]
        public Guid Id { get; set; }

        /// <summary>
        /// Einzigartige Hotel-ID.
        /// </summary>
        [Display(Name = "HotelId", ResourceType=typeof(Beschriftung))]
        public string sHotelId { get; set; }

        /// <summary>
        /// Passwort für den Web-Server. Wird wieder aus der Datenbank gelöscht, da das Passwort ausschließlich für den Web-Server benötigt wird. Der Admin-Bereich benutzt den Verbindungsstring aus Web.config.
        /// </summary>
        [Display(AutoGenerateField = false)]
        public string sPasswort { get; set; }

        /// <summary>
        /// Name des Hotels.
        /// </summary>
        [Required, Display(Name = "Hotelname", ResourceType = typeof(Beschriftung))]
        public string sHotelname { get; set; }

        /// <summary>
        /// Ansprechpartner für die Korrespondenz.
        /// </summary>
        [Display(Name = "Ansprechpartner", ResourceType = typeof(Beschriftung))]
        public string sAnsprechpartner { get; set; }

        /// <summary>
        /// Straße des Hotels.
        /// </summary>
        [Required, Display(Name = "Straße", ResourceType = typeof(Beschriftung))]
        public string sStrasse { get; set; }

        /// <summary>
        /// Postleitzahl des Hotels.
        /// </summary>
        [Required, Display(Name = "Plz", ResourceType = typeof(Beschriftung))]
        public string sPlz { get; set; }

        /// <summary>
        /// Ort des Hotels.
        /// </summary>
        [Required, Display(Name = "Ort", ResourceType = typeof(Beschriftung))]
        public string sOrt { get; set; }

        /// <summary>
        /// Land des Hotels.
        /// </summary>
        [Display(Name = "Land", ResourceType = typeof (Beschriftung))]
        public Allgemein.EnumLand enumLand { get; set; }

        /// <summary>
        /// Telefonnummer des Hotels.
        /// </summary>
        [Required, Display(Name = "Telefon", ResourceType = typeof(Beschriftung))]
        public string sTelefon { get; set; }

        /// <summary>
        /// Faxnummer des Hotels.
        /// </summary>
        [Display(Name = "Fax", ResourceType = typeof(Beschriftung))]
        public string sFax { get; set; }

        /// <summary>
        /// Primäre Email-Adresse des Hotels.
        /// </summary>
        [Required, EmailAddress, Display(Name = "Email", ResourceType = typeof(Beschriftung))]
        public string sEmail1 { get; set; }

        /// <summary>
        /// Sekundäre Email-Adresse des Hotels.
        /// </summary>
        [EmailAddress, Display(Name="Email2", ResourceType = typeof(Beschriftung))]
        public string sEmail2 { get; set; }

        /// <summary>
        /// Homepage des Hotels.
        /// </summary>
        [Required, Url, Display(Name = "Homepage", ResourceType = typeof(Beschriftung))]
        public string sHomepage { get; set; }

        /// <summary>
        /// Anzahl Sterne des Hotels.
        /// </summary>
        [Display(Name = "AnzahlSterne", ResourceType = typeof(Beschriftung))]
        public Allgemein.EnumSterne enumAnzahlSterne { get; set; }

        /// <summary>
        /// GPS-Daten des Hotels.
        /// </summary>
        [Required, RegularExpression(@"^([-+]?)([\d]{1,2})(((\.)(\d+)(,)))(\s*)(([-+]?)([\d]{1,3})((\.)(\d+))?)$", ErrorMessage = "Die GPS-Daten müssen in folgendem Format eingetragen werden: xx.xxx, xx.xxx")]
        [Display(Name = "GpsDaten", ResourceType = typeof(Beschriftung))]
        public string sGpsDaten { get; set; }

        /// <summary>
        /// URL zum Impressum.
        /// </summary>
        [Url, Display(Name = "LinkImpressum", ResourceType = typeof(Beschriftung))]
        public string sLinkImpressum { get; set; }

        [Url, Display(Name = "LinkAgb", ResourceType = typeof(Beschriftung))]
        public string sLinkAgb { get; set; }

        /// <summary>
        /// Link to the booking conditions page. Like the other links it may stay empty, but any
        /// value given must be an absolute http, https or ftp address. The property name is shorter
        /// than its label key "LinkBuchungsbedingungen", so searching the resources for the
        /// property name will not find the label.
        /// </summary>
        [Url, Display(Name = "LinkBuchungsbedingungen", ResourceType = typeof(Beschriftung))]
        public string sLinkBuchBed { get; set; }

        /// <summary>
        /// Link to the privacy policy page. It is optional but must be an absolute address when
        /// filled in.
        /// </summary>
        [Url, Display(Name = "LinkDatenschutz", ResourceType = typeof(Beschriftung))]
        public string sLinkDatenschutz { get; set; }

        /// <summary>
        /// Link to the information sheet. It is optional but must be an absolute address when
        /// filled in. The label key is "LinkInformationsblatt", not the abbreviated property name.
        /// </summary>
        [Url, Display(Name = "LinkInformationsblatt", ResourceType = typeof(Beschriftung))]
        public string sLinkInfoblatt { get; set; }

        /// <summary>
        /// Link to the cancellation conditions. It is optional but must be an absolute address when
        /// filled in. The label key is "LinkStornobedingungen", not the abbreviated property name.
        /// </summary>
        [Url, Display(Name = "LinkStornobedingungen", ResourceType = typeof(Beschriftung))]
        public string sLinkStornobed { get; set; }

        /// <summary>
        /// Hauptbild des Hotels.
        /// </summary>
        [Display(Name = "Hotelbild", ResourceType = typeof(Beschriftung))]
        public string sHotelbild { get; set; }

        /// <summary>
        /// Dateiname des Hauptbildes im Temp-Ordner.
        /// </summary>
        public string sHotelbildDateiname { get; set; }

        /// <summary>
        /// Bild für IBE.
        /// </summary>
        [Display(Name = "HauptbildIBE", ResourceType = typeof(Beschriftung))]
        public string sHauptbildIBE { get; set; }

        /// <summary>
        /// Dateiname des Bildes im Temp-Ordner.
        /// </summary>
        public string sHauptbildIBEDateiname { get; set; }

        /// <summary>
        /// Bild für IBE.
        /// </summary>
        [Display(Name = "ResponsivesBildIBE", ResourceType = typeof(Beschriftung))]
        public string sResponsivesBildIBE { get; set; }

        /// <summary>
        /// Dateiname des Bildes im Temp-Ordner.
        /// </summary>
        public string sResponsivesBildIBEDateiname { get; set; }

        /// <summary>
        /// Bild für CleO.
        /// </summary>
        [Display(Name = "HauptbildCleo", ResourceType = typeof(Beschriftung))]
        public string sHauptbildCleo { get; set; }

        /// <summary>
        /// Dateiname des Bildes im Temp-Ordner.
        /// </summary>
        public string sHauptbildCleoDateiname { get; set; }

        /// <summary>
        /// Bild für Cleo.
        /// </summary>
        [Display(Name = "ResponsivesBildCleo", ResourceType = typeof(Beschriftung))]
        public string sResponsivesBildCleo { get; set; }

        /// <summary>
        /// Dateiname des Bildes im Temp-Ordner.
        /// </summary>
        public string sResponsivesBildCleoDateiname { get; set; }

        /// <summary>
        /// Logo des Hotels.
        /// </summary>
        [Display(Name = "Logo", ResourceType = typeof(Beschriftung))]
        public string sLogo { get; set; }

        /// <summary>
        /// Dateiname des Logos im Temp-Ordner.
        /// </summary>
        public string sLogoDateiname { get; set; }

        /// <summary>
        /// Hintergrundgrafik des Hotels.
        /// </summary>
        [Display(Name = "Hintergrundgrafik", ResourceType = typeof(Beschriftung))]
        public string sHintergrundgrafik { get; set; }

        /// <summary>
        /// Währung des Hotels.
        /// </summary>
        [Display(Name = "Waehrung", ResourceType = typeof(Beschriftung))]
        public Allgemein.EnumWaehrung enumWaehrung { get; set; }

        /// <summary>
        /// Primär-Sprache der Webseite.
        /// </summary>
        [Display(Name = "Sprache", ResourceType = typeof(Beschriftung))]
        public Allgemein.EnumSprache enumSprache { get; set; }

        /// <summary>
        /// Zeitzone an der sich das Hotel befindet.
        /// </summary>
        [Display(Name = "Zeitzone", ResourceType = typeof(Beschriftung))]
        public Allgemein.EnumZeitzone enumZeitzone { get; set; }

        /// <summary>
        /// Gibt an, ob das Arrangement-Modul im Buchungsvorgang sichtbar ist.
        /// </summary>
        [Display(Name = "ArrangementSichtbar", ResourceType = typeof(Beschriftung))]
        public bool bArrangements { get; set; }

        /// <summary>
        /// Gibt an, ob ein entsprechendes Modul im IBE erscheinen soll.
        /// </summary>
        [Display(Name = "StornierungSichtbar", ResourceType = typeof(Beschriftung))]
        public bool bStornierung { get; set; }

        /// <summary>
        /// Gibt an, ob ein entsprechendes Modul im IBE erscheinen soll.
        /// </summary>
        [Display(Name = "NewsletterSichtbarErklärung", ResourceType = typeof(Beschriftung))]
        public bool bNewsletter { get; set; }

        /// <summary>
        /// Gibt an, ob im Buchungsworgang "Erwachsene" und "Kinder" oder "Adults" und "Children" erscheinen sollen.
        /// </summary>
        [Display(Name = "BezeichnungPersonen", ResourceType = typeof(Beschriftung))]
        public bool bBezeichnungPersonen { get; set; }

        /// <summary>
        /// Switches the one-page layout of the booking process on or off. The switch itself carries
        /// no licence check here. bLizenzOnePage, the next property, is kept separately.
        /// </summary>
        [Display(Name = "OnePage", ResourceType = typeof(Beschriftung))]
        public bool bOnePage { get; set; }

        /// <summary>
        /// Licence flag for the one-page layout, stored next to bOnePage. It has no Display
        /// attribute, so a generated label falls back to the raw property name. Unlike Id and
        /// sPasswort it is not hidden with AutoGenerateField = false.
        /// </summary>
        public bool bLizenzOnePage { get; set; }

        /// <summary>
        /// Design welches in der Webseite verwendet werden soll.
        /// </summary>
        [Display(Name = "Design", ResourceType = typeof(Beschriftung))]
        public Allgemein.EnumDesign enumDesign { get; set; }

        /// <summary>
        /// Design welches in der Webseite verwendet werden soll.
        /// </summary>
        [Display(Name = "Design", ResourceType = typeof(Beschriftung))]
        public string sDesignV5 { get; set; }

        #region Meldung zu den Zimmerkategorien

        /// <summary>
        /// Decides whether the room category message is shown. Its label key
        /// "ZimmerMeldungAnzeigen" differs from the key "ZimmerMeldung" used by enumZimmerMeldung.
        /// The two must not be swapped when editing the resources.
        /// </summary>
        [Display(Name = "ZimmerMeldungAnzeigen", ResourceType = typeof(Beschriftung))]
        public bool bZimmerMeldung { get; set; }

        /// <summary>
        /// Gibt an ob "Anrede" im Buchungsworgang sichtbar ist.
        /// </summary>
        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bGastAnredeSB { get; set; }

        /// <summary>
        /// Gibt an ob "Anrede" im Buchungsworgang als Pflichtfeld behandelt wird.
        /// </summary>
        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bGastAnredePF { get; set; }

        /// <summary>
        /// Gibt den Index gegenüber anderen Feldern an den "Anrede" im Buchungsworgang bekommt wird.
        /// </summary>
        [Display(Name = "Reihenfolge", ResourceType = typeof(Beschriftung))]
        public int iGastAnredeIndex { get; set; }

        /// <summary>
        /// Gibt an ob "Vorname" im Buchungsworgang sichtbar ist.
        /// </summary>
        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bGastVornameSB { get; set; }

        /// <summary>
        /// Gibt an ob "Vorname" im Buchungsworgang als Pflichtfeld behandelt wird.
        /// </summary>
        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bGastVornamePF { get; set; }

        /// <summary>
        /// Gibt den Index gegenüber anderen Feldern an den "Vorname" im Buchungsworgang bekommt wird.
        /// </summary>
        [Display(Name = "Reihenfolge", ResourceType = typeof(Beschriftung))]
        public int iGastVornameIndex { get; set; }

        /// <summary>
        /// Gibt an ob "Name" im Buchungsworgang sichtbar ist.
        /// </summary>
        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bGastNachnameSB { get; set; }

        /// <summary>
        /// Gibt an ob "Name" im Buchungsworgang als Pflichtfeld behandelt wird.
        /// </summary>
        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bGastNachnamePF { get; set; }

        /// <summary>
        /// Gibt den Index gegenüber anderen Feldern an den "Name" im Buchungsworgang bekommt wird.
        /// </summary>
        [Display(Name = "Reihenfolge", ResourceType = typeof(Beschriftung))]
        public int iGastNachnameIndex { get; set; }

        /// <summary>
        /// Gibt an ob "Email" im Buchungsworgang sichtbar ist.
        /// </summary>
        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bGastEmailSB { get; set; }

        /// <summary>
        /// Gibt an ob "Email" im Buchungsworgang als Pflichtfeld behandelt wird.
        /// </summary>
        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bGastEmailPF { get; set; }

        /// <summary>
        /// Gibt den Index gegenüber anderen Feldern an den "Email" im Buchungsworgang bekommt wird.
        /// </summary>
        [Display(Name = "Reihenfolge", ResourceType = typeof(Beschriftung))]
        public int iGastEmailIndex { get; set; }

        /// <summary>
        /// Gibt an ob "Geburtsdatum" im Buchungsworgang sichtbar ist.
        /// </summary>
        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bGastGeburtsdatumSB { get; set; }
        /// <summary>
        /// Gibt an ob "Geburtsdatum" im Buchungsworgang als Pflichtfeld behandelt wird.
        /// </summary>
        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bGastGeburtsdatumPF { get; set; }

        /// <summary>
        /// Gibt den Index gegenüber anderen Feldern an den "Geburtsdatum" im Buchungsworgang bekommt wird.
        /// </summary>
        [Display(Name = "Reihenfolge", ResourceType = typeof(Beschriftung))]
        public int iGastGeburtsdatumIndex { get; set; }

        #endregion

        #region Meldung zu den Extraleistungen

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang sichtbar ist.
        /// </summary>
        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bAnredeSB { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang als Pflichtfeld behandelt wird.
        /// </summary>
        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bAnredePF { get; set; }

        /// <summary>
        /// Gibt den Index gegenüber anderen Feldern an den "Anrede" im Buchungsworgang bekommt wird.
        /// </summary>
        [Display(Name = "Reihenfolge", ResourceType = typeof(Beschriftung))]
        public int iAnredeIndex { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang sichtbar ist.
        /// </summary>
        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bTitelSB { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang als Pflichtfeld behandelt wird.
        /// </summary>
        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bTitelPF { get; set; }

        /// <summary>
        /// Gibt den Index gegenüber anderen Feldern an den den gewählten Wert im Buchungsworgang bekommt.
        /// </summary>
        [Display(Name = "Reihenfolge", ResourceType = typeof(Beschriftung))]
        public int iTitelIndex { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang sichtbar ist.
        /// </summary>
        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bVornameSB { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang als Pflichtfeld behandelt wird.
        /// </summary>
        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bVornamePF { get; set; }

        /// <summary>
        /// Gibt den Index gegenüber anderen Feldern an den "Vorname" im Buchungsworgang bekommt wird.
        /// </summary>
        [Display(Name = "Reihenfolge", ResourceType = typeof(Beschriftung))]
        public int iVornameIndex { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang sichtbar ist.
        /// </summary>
        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bNachnameSB { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang als Pflichtfeld behandelt wird.
        /// </summary>
        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bNachnamePF { get; set; }

        /// <summary>
        /// Gibt den Index gegenüber anderen Feldern an den "Nachname" im Buchungsworgang bekommt wird.
        /// </summary>
        [Display(Name = "Reihenfolge", ResourceType = typeof(Beschriftung))]
        public int iNachnameIndex { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang sichtbar ist.
        /// </summary>
        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bFirmaSB { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang als Pflichtfeld behandelt wird.
        /// </summary>
        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bFirmaPF { get; set; }

        /// <summary>
        /// Gibt den Index gegenüber anderen Feldern an den "Firma" im Buchungsworgang bekommt wird.
        /// </summary>
        [Display(Name = "Reihenfolge", ResourceType = typeof(Beschriftung))]
        public int iFirmaIndex { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang sichtbar ist.
        /// </summary>
        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bStrasseSB { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang als Pflichtfeld behandelt wird.
        /// </summary>
        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bStrassePF { get; set; }

        /// <summary>
        /// Gibt den Index gegenüber anderen Feldern an den "Straße" im Buchungsworgang bekommt wird.
        /// </summary>
        [Display(Name = "Reihenfolge", ResourceType = typeof(Beschriftung))]
        public int iStrasseIndex { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang sichtbar ist.
        /// </summary>
        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bPlzSB { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang als Pflichtfeld behandelt wird.
        /// </summary>
        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bPlzPF { get; set; }

        /// <summary>
        /// Gibt den Index gegenüber anderen Feldern an den "Plz" im Buchungsworgang bekommt wird.
        /// </summary>
        [Display(Name = "Reihenfolge", ResourceType = typeof(Beschriftung))]
        public int iPlzIndex { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang sichtbar ist.
        /// </summary>
        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bOrtSB { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang als Pflichtfeld behandelt wird.
        /// </summary>
        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bOrtPF { get; set; }

        /// <summary>
        /// Gibt den Index gegenüber anderen Feldern an den "Ort" im Buchungsworgang bekommt wird.
        /// </summary>
        [Display(Name = "Reihenfolge", ResourceType = typeof(Beschriftung))]
        public int iOrtIndex { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang sichtbar ist.
        /// </summary>
        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bLandSB { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang als Pflichtfeld behandelt wird.
        /// </summary>
        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bLandPF { get; set; }

        /// <summary>
        /// Gibt den Index gegenüber anderen Feldern an den "Land" im Buchungsworgang bekommt wird.
        /// </summary>
        [Display(Name = "Reihenfolge", ResourceType = typeof(Beschriftung))]
        public int iLandIndex { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang sichtbar ist.
        /// </summary>
        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bTelefonSB { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang als Pflichtfeld behandelt wird.
        /// </summary>
        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bTelefonPF { get; set; }

        /// <summary>
        /// Gibt den Index gegenüber anderen Feldern an den "Telefon" im Buchungsworgang bekommt wird.
        /// </summary>
        [Display(Name = "Reihenfolge", ResourceType = typeof(Beschriftung))]
        public int iTelefonIndex { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang sichtbar ist.
        /// </summary>
        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bFaxSB { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang als Pflichtfeld behandelt wird.
        /// </summary>
        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bFaxPF { get; set; }

        /// <summary>
        /// Gibt den Index gegenüber anderen Feldern an den "Fax" im Buchungsworgang bekommt wird.
        /// </summary>
        [Display(Name = "Reihenfolge", ResourceType = typeof(Beschriftung))]
        public int iFaxIndex { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang sichtbar ist.
        /// </summary>
        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bEmailSB { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang als Pflichtfeld behandelt wird.
        /// </summary>
        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bEmailPF { get; set; }

        /// <summary>
        /// Gibt den Index gegenüber anderen Feldern an den "Email" im Buchungsworgang bekommt wird.
        /// </summary>
        [Display(Name = "Reihenfolge", ResourceType = typeof(Beschriftung))]
        public int iEmailIndex { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang sichtbar ist.
        /// </summary>
        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bRechnungAnredeSB { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang als Pflichtfeld behandelt wird.
        /// </summary>
        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bRechnungAnredePF { get; set; }

        /// <summary>
        /// Gibt den Index gegenüber anderen Feldern an den "Anrede" im Buchungsworgang bekommt wird.
        /// </summary>
        [Display(Name = "Reihenfolge", ResourceType = typeof(Beschriftung))]
        public int iRechnungAnredeIndex { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang sichtbar ist.
        /// </summary>
        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bRechnungVornameSB { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang als Pflichtfeld behandelt wird.
        /// </summary>
        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bRechnungVornamePF { get; set; }

        /// <summary>
        /// Gibt den Index gegenüber anderen Feldern an den "Vorname" im Buchungsworgang bekommt wird.
        /// </summary>
        [Display(Name = "Reihenfolge", ResourceType = typeof(Beschriftung))]
        public int iRechnungVornameIndex { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang sichtbar ist.
        /// </summary>
        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bRechnungNachnameSB { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang als Pflichtfeld behandelt wird.
        /// </summary>
        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bRechnungNachnamePF { get; set; }

        /// <summary>
        /// Gibt den Index gegenüber anderen Feldern an den "Nachname" im Buchungsworgang bekommt wird.
        /// </summary>
        [Display(Name = "Reihenfolge", ResourceType = typeof(Beschriftung))]
        public int iRechnungNachnameIndex { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang sichtbar ist.
        /// </summary>
        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bRechnungFirmaSB { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang als Pflichtfeld behandelt wird.
        /// </summary>
        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bRechnungFirmaPF { get; set; }

        /// <summary>
        /// Gibt den Index gegenüber anderen Feldern an den "Firma" im Buchungsworgang bekommt wird.
        /// </summary>
        [Display(Name = "Reihenfolge", ResourceType = typeof(Beschriftung))]
        public int iRechnungFirmaIndex { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang sichtbar ist.
        /// </summary>
        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bRechnungStrasseSB { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang als Pflichtfeld behandelt wird.
        /// </summary>
        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bRechnungStrassePF { get; set; }

        /// <summary>
        /// Gibt den Index gegenüber anderen Feldern an den "Straße" im Buchungsworgang bekommt wird.
        /// </summary>
        [Display(Name = "Reihenfolge", ResourceType = typeof(Beschriftung))]
        public int iRechnungStrasseIndex { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang sichtbar ist.
        /// </summary>
        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bRechnungPlzSB { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang als Pflichtfeld behandelt wird.
        /// </summary>
        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bRechnungPlzPF { get; set; }

        /// <summary>
        /// Gibt den Index gegenüber anderen Feldern an den "Plz" im Buchungsworgang bekommt wird.
        /// </summary>
        [Display(Name = "Reihenfolge", ResourceType = typeof(Beschriftung))]
        public int iRechnungPlzIndex { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang sichtbar ist.
        /// </summary>
        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bRechnungOrtSB { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang als Pflichtfeld behandelt wird.
        /// </summary>
        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bRechnungOrtPF { get; set; }

        /// <summary>
        /// Gibt den Index gegenüber anderen Feldern an den "Ort" im Buchungsworgang bekommt wird.
        /// </summary>
        [Display(Name = "Reihenfolge", ResourceType = typeof(Beschriftung))]
        public int iRechnungOrtIndex { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang sichtbar ist.
        /// </summary>
        [Display(Name = "Sichtbar", ResourceType = typeof(Beschriftung))]
        public bool bRechnungLandSB { get; set; }

        /// <summary>
        /// Gibt an ob Feld im Buchungsworgang als Pflichtfeld behandelt wird.
        /// </summary>
        [Display(Name = "Pflichtfeld", ResourceType = typeof(Beschriftung))]
        public bool bRechnungLandPF { get; set; }

        /// <summary>
        /// Gibt den Index gegenüber anderen Feldern an den "Land" im Buchungsworgang bekommt wird.
        /// </summary>
        [Display(Name = "Reihenfolge", ResourceType = typeof(Beschriftung))]
        public int iRechnungLandIndex { get; set; }
        #endregion

        /// <summary>
        /// Vorausbuchungsfrist für kurzfristige Buchungen bis zu diesem Datum nicht möglich ist.
        /// </summary>
        [Display(Name = "Vorausbuchungsfrist", ResourceType = typeof(Beschriftung))]
        public Allgemein.EnumVorausbuchungsfrist enumVBuchFrist { get; set; }

        /// <summary>
        /// Gibt an, ob alle Buchungen im Hotel-Admin als garantiert oder als nicht garantiert erfasst werden sollen.
        /// </summary>
        [Display(Name = "Buchungsart", ResourceType = typeof(Beschriftung))]
        public Allgemein.EnumBuchungsart enumBuchungsart { get; set; }

        /// <summary>
        /// Gibt an, welche Art der Garantie durchzuführen ist.
        /// </summary>
        [Display(Name = "GarantieArt", ResourceType = typeof(Beschriftung))]
        public Allgemein.EnumBuchungsgarantie enumGarantie { get; set; }

        /// <summary>
        /// Gibt an welche Garantieoptionen im entsprechenden Lizenzmodell zur Verfügung stehen.
        /// </summary>
        public bool bLizenzGarantie { get; set; }

        /// <summary>
        /// Gibt die Höhe der Anzahlung an.
        /// </summary>
        [Display(Name = "AnzahlungHoehe", ResourceType = typeof(Beschriftung))]
        public double dAnzahlungHoehe { get; set; }

        #region Komplettauslastung
        /// <summary>
        /// Gibt an, ob und auf welche Art der Gast auf einen bestimmten Zeitraum oder Zimmerkategorie hingewiesen wird im Falle er eine Budchung durchführen will, welche kann im Hotel für den geforderten Zeitraum erfolgen kann.
        /// </summary>
        [Display(Name = "Komplettauslastung", ResourceType = typeof(Beschriftung))]
        public Allgemein.EnumKomplettauslastung enumKomplettauslastung { get; set; }
        #endregion

        /// <summary>
        /// Gibt an nach welchen Kriterien die Kategorien sortiert werden sollen.
        /// </summary>
        [Display(Name = "SortierungVerfuegbarkeiten", ResourceType = typeof(Beschriftung))]
        public Allgemein.EnumSortierung enumSortierung { get; set; }

        /// <summary>
        /// Gibt an ob Buchungen an das Haus weitergeleitet werden
        /// </summary>
        [Display(Name = "BestaetigungHotel", ResourceType = typeof(Beschriftung))]
        public bool bBestaetigungHotel { get; set; }

        /// <summary>
        /// Gibt an ob Buchungsbestätigung an den Gast weitergeleitet wird.
        /// </summary>
        [Display(Name = "BestaetigungGast", ResourceType = typeof(Beschriftung))]
        public bool bBestaetigungGast { get; set; }

        /// <summary>
        /// Gibt an ob Buchungsbestätigung an den Gast und das Haus weitergeleitet wird.
        /// </summary>
        [Display(Name = "BestaetigungGastHotel", ResourceType = typeof(Beschriftung))]
        public bool bBestaetigungGastHotel { get; set; }

        #region Bankinformationen
        /// <summary>
        /// Die IBAN-Nummer zum Bankkonto.
        /// </summary>
        [Display(Name = "IBAN", ResourceType = typeof(Beschriftung))]
        public string sIban { get; set; }

        /// <summary>
        /// Die BIC des Bankkontos.
        /// </summary>
        [Display(Name = "BIC", ResourceType = typeof(Beschriftung))]
        public string sBic { get; set; }
        #endregion

        #region Kreditkartenmodul
        /// <summary>
        /// Gibt an ob die Kreditkarte Diners Club im Buchungsvorgang erscheint.
        /// </summary>
        [Display(Name = "DinersClub", ResourceType = typeof(Beschriftung))]
        public bool bKK_DinersClub { get; set; }

        /// <summary>
        /// Gibt an ob die Kreditkarte Discover im Buchungsvorgang erscheint.
        /// </summary>
        [Display(Name = "Discover", ResourceType = typeof(Beschriftung))]
        public bool bKK_Discover { get; set; }

        /// <summary>
        /// Gibt an ob die Kreditkarte Mastercard im Buchungsvorgang erscheint.
        /// </summary>
        [Display(Name = "Mastercard", ResourceType = typeof(Beschriftung))]
        public bool bKK_Mastercard { get; set; }

        /// <summary>
        /// Gibt an ob die Kreditkarte American Express im Buchungsvorgang erscheint.
        /// </summary>
        [Display(Name = "AmericanExpress", ResourceType = typeof(Beschriftung))]
        public bool bKK_AmericanExpress { get; set; }

        /// <summary>
        /// Gibt an ob die Kreditkarte Maestro im Buchungsvorgang erscheint.
        /// </summary>
        [Display(Name = "Maestro", ResourceType = typeof(Beschriftung))]
        public bool bKK_Maestro { get; set; }

        /// <summary>
        /// Gibt an ob die Kreditkarte Bancontact im Buchungsvorgang erscheint.
        /// </summary>
        [Display(Name = "Bancontact", ResourceType = typeof(Beschriftung))]
        public bool bKK_Bancontact { get; set; }

        /// <summary>
        /// Gibt an ob die Kreditkarte Jcb im Buchungsvorgang erscheint.
        /// </summary>
        [Display(Name = "Jcb", ResourceType = typeof(Beschriftung))]
        public bool bKK_Jcb { get; set; }

        /// <summary>
        /// Gibt an ob die Kreditkarte Visa im Buchungsvorgang erscheint.
        /// </summary>
        [Display(Name = "Visa", ResourceType = typeof(Beschriftung))]
        public bool bKK_Visa { get; set; }

        /// <summary>
        /// Gibt an ob die Kreditkarte UnionPay im Buchungsvorgang erscheint.
        /// </summary>
        [Display(Name = "UnionPay", ResourceType = typeof(Beschriftung))]
        public bool bKK_UnionPay { get; set; }
        #endregion

        /// <summary>
        /// When set, the booking engine offers only requests instead of bookings. The label key is
        /// "NurAnfragen".
        /// </summary>
        [Display(Name = "NurAnfragen", ResourceType = typeof(Beschriftung))]
        public bool bNurAnfragen { get; set; }


        /// <summary>
        /// Gibt an, ob der Gast zusätzlich zur erwarteten Nachricht für die Reservierung eine Bestätigung seiner Buchung bekommt für den Fall, dass eine oder mehrere der von ihm gebuchten Kategorien im entsprechenden Zeitraum ausgebucht sind.
        /// </summary>
        public bool bEmailKategorieAusgebucht { get; set; }

        /// <summary>
        /// Gibt an, in welcher Reihenfolge die Seiten nach der Angebotsauswahl angezeigt werden sollen.
        /// </summary>
        [Display(Name = "ReihenfolgeBuchungsvorgang", ResourceType = typeof(Beschriftung))]
        public Allgemein.EnumReihenfolgeBuchungsvorgang enumReihenfolgeBuchungsvorgang { get; set; }

        /// <summary>
        /// Gibt an, ob die Details des Angebotes im Falle dicht verfügbar sind im IBE angezeigt werden sollen.
        /// </summary>
        [Display(Name = "AngebotdetailsImmerAnzeigen", ResourceType = typeof(Beschriftung))]
        public bool bAngebotdetailsImmerAnzeigen { get; set; }

        /// <summary>
        /// Gibt an ob die technische Komponente zum Vorhersagen vom Wetter abgeschaltet ist.
        /// </summary>
        [Display(Name = "WetterAusblenden", ResourceType = typeof(Beschriftung))]
        public bool bWetterAusblenden { get; set; }

        #region Preisinformation
        /// <summary>
        /// Der Preisinformationstext auf Deutsch.
        /// </summary>
        [Display(Name = "Deutsch", ResourceType = typeof(Beschriftung))]
        public string sPreisInfoDeutsch { get; set; }

        /// <summary>
        /// Der Preisinformationstext auf Englisch.
        /// </summary>
        [Display(Name = "Englisch", ResourceType = typeof(Beschriftung))]
        public string sPreisInfoEnglisch { get; set; }
        #endregion

        /// <summary>
        /// Gibt die maximale Anzahl der Zimmer beim Buchungsvorgang im IBE an.
        /// </summary>
        [Display(Name = "AnzahlZimmerImBuchungsvorgang", ResourceType = typeof(Beschriftung))]
        public Allgemein.EnumZimmer enumZimmer { get; set; } = Allgemein.EnumZimmer.eins;

        /// <summary>
        /// Uses the same 1 to 5 scale as enumZimmer and starts at eins. EnumZimmer has no member
        /// with value 0. Without the initializer, a new instance would hold 0, which is not a
        /// defined member and has no label to show.
        /// </summary>
        [Display(Name = "ZimmerMeldung", ResourceType = typeof(Beschriftung))]
        public Allgemein.EnumZimmer enumZimmerMeldung { get; set; } = Allgemein.EnumZimmer.eins;

        /// <summary>
        /// Gibt an mit welche Reservierungsart die Home-Adresse vorbelegt wird.
        /// </summary>
        [Display(Name = "Reservierungsart", ResourceType = typeof(Beschriftung))]
        public Allgemein.EnumFristNichtGarantierteBuchung enumFristNGarantBuchung { get; set; } = EnumFristNichtGarantierteBuchung.Bis18;

        /// <summary>
        /// Has no Display attribute, so it gets no translated label of its own. The initializer
        /// sets Euro because EnumAnzahlungArt starts at 1. Without it, a new instance would hold
        /// the undefined value 0.
        /// </summary>
        public Allgemein.EnumAnzahlungArt enumAnzahlungArt { get; set; } = Allgemein.EnumAnzahlungArt.Euro;






        /// <summary>
        /// Gibt die Währung des Hotels an.
        /// </summary>
        public enum EnumWaehrung
        {
            /// <summary>
            /// Euro
            /// </summary>
            [Display(Name = "Euro", ResourceType = typeof(Beschriftung))] Euro = 0,

            /// <summary>
            /// Dollar
            /// </summary>
            [Display(Name = "Dollar", ResourceType = typeof(Beschriftung))] Dollar = 1,

            /// <summary>
            /// Britische Pfund
            /// </summary>
            [Display(Name = "BritischePfund", ResourceType = typeof(Beschriftung))] BritischePfund = 2,

            /// <summary>
            /// Schweizer Franken
            /// </summary>
            [Display(Name = "SchweizerFranken", ResourceType = typeof(Beschriftung))] SchweizerFranken = 3

        }

        /// <summary>
        /// Gibt die Zeitzone des Hotels an.
        /// </summary>
        public enum EnumZeitzone
        {
            /// <summary>
            /// Westzeitzone, Baker Inseln, Internationale Zeitzone
            /// </summary>
            [Display(Name = "UTCM1200", ResourceType = typeof(Beschriftung))] UTCM1200 = 0, //  Westzeitzone, Baker Inseln, Internationale Zeitzone

            /// <summary>
            /// Samoa, Midway-Inseln
            /// </summary>
            [Display(Name = "UTCM1100", ResourceType = typeof(Beschriftung))] UTCM1100 = 1, //  Samoa, Midway-Inseln

            /// <summary>
            /// Hawaii, Aleuten
            /// </summary>
            [Display(Name = "UTCM1000", ResourceType = typeof(Beschriftung))] UTCM1000 = 2, //  Hawaii, Aleuten

            /// <summary>
            /// Alaska
            /// </summary>
            [Display(Name = "UTCM0900", ResourceType = typeof(Beschriftung))] UTCM0900 = 3, //  Alaska

            /// <summary>
            /// Kanada (Pacific Standard Time), Mexiko (Baja California), Vereinigte Staaten (Los Angeles, San Francisco, Vancouver, Oregon, Nevada, Washington)
            /// </summary>
            [Display(Name = "UTCM0800", ResourceType = typeof(Beschriftung))] UTCM0800 = 4, //  Kanada (Pacific Standard Time), Mexiko (Baja California), Vereinigte Staaten (Los Angeles, San Francisco, Vancouver, Oregon, Nevada, Washington)

            /// <summary>
            /// Kanada (Mountain Standard Time), Mexiko (Chihuahua), Vereinigte Staaten (Arizona, Colorado, Montana, New Mexico)
            /// </summary>
            [Display(Name = "UTCM0700", ResourceType = typeof(Beschriftung))] UTCM0700 = 5, //  Kanada (Mountain Standard Time), Mexiko (Chihuahua), Vereinigte Staaten (Arizona, Colorado, Montana, New Mexico)

            /// <summary>
            /// Kanada (Central Standard Time), Mexiko (Mexiko-Stadt), Vereinigte Staaten (Chicago, Winnipeg), Mittelamerika
            /// </summary>
            [Display(Name = "UTCM0600", ResourceType = typeof(Beschriftung))] UTCM0600 = 6, //  Kanada (Central Standard Time), Mexiko (Mexiko-Stadt), Vereinigte Staaten (Chicago, Winnipeg), Mittelamerika

            /// <summary>
            /// Kanada (Eastern Standard Time), Mexiko (Quintana Roo), Vereinigte Staaten (New York)
            /// </summary>
            [Display(Name = "UTCM0500", ResourceType = typeof(Beschriftung))] UTCM0500 = 7, //  Kanada (Eastern Standard Time), Mexiko (Quintana Roo), Vereinigte Staaten (New York)

            /// <summary>
            /// Bermudas (Atlantic Standard Time), Chile (Santiago), Paraguay (Asunción)
            /// </summary>
            [Display(Name = "UTCM0400", ResourceType = typeof(Beschriftung))] UTCM0400 = 8, //  Bermudas (Atlantic Standard Time), Chile (Santiago), Paraguay (Asunción)

            /// <summary>
            /// Neufundland
            /// </summary>
            [Display(Name = "UTCM0330", ResourceType = typeof(Beschriftung))] UTCM0330 = 9, //  Neufundland

            /// <summary>
            /// Argentinien (Buenos Aires), Grönland, St.-Pierre und Miquelon, Brasilien (Brasilia), Uruguay (Montevideo)
            /// </summary>
            [Display(Name = "UTCM0300", ResourceType = typeof(Beschriftung))] UTCM0300 = 10, //  Argentinien (Buenos Aires), Grönland, St.-Pierre und Miquelon, Brasilien (Brasilia), Uruguay (Montevideo)

            /// <summary>
            /// Mid-Atlantik, Azoren, Südgeorgien, Südliche Sandwichinseln, Mittelatlantische Rücken
            /// </summary>
            [Display(Name = "UTCM0200", ResourceType = typeof(Beschriftung))] UTCM0200 = 11, //  Mid-Atlantik, Azoren, Südgeorgien, Südliche Sandwichinseln, Mittelatlantische Rücken

            /// <summary>
            /// Kap Verde, Ostgrönland
            /// </summary>
            [Display(Name = "UTCM0100", ResourceType = typeof(Beschriftung))] UTCM0100 = 12, //  Kap Verde, Ostgrönland

            /// <summary>
            /// Westafrika
            /// </summary>
            [Display(Name = "UTC", ResourceType = typeof(Beschriftung))] UTC = 13, //  Westafrika

            /// <summary>
            /// Mitteleuropäische Zeit, Westafrika, Zentralafrika
            /// </summary>
            [Display(Name = "UTCP0100", ResourceType = typeof(Beschriftung))] UTCP0100 = 14, //  Mitteleuropäische Zeit, Westafrika, Zentralafrika

            /// <summary>
            /// Griechenland (UTC + 2, EET), Israel (UTC + 2, IST), Türkei (UTC + 2, EET), Osteuropa, Südafrika
            /// </summary>
            [Display(Name = "UTCP0200", ResourceType = typeof(Beschriftung))] UTCP0200 = 15, //  Griechenland (UTC + 2, EET), Israel (UTC + 2, IST), Türkei (UTC + 2, EET), Osteuropa, Südafrika

            /// <summary>
            /// Moskau, Saudi-Arabien, Ostafrika, Madagaskar
            /// </summary>
            [Display(Name = "UTCP0300", ResourceType = typeof(Beschriftung))] UTCP0300 = 16, //  Moskau, Saudi-Arabien, Ostafrika, Madagaskar

            /// <summary>
            /// Iran (UTC+3:30, IRT)
            /// </summary>
            [Display(Name = "UTCP0330", ResourceType = typeof(Beschriftung))] UTCP0330 = 17, //  Iran (UTC+3:30, IRT)

            /// <summary>
            /// Vereinigte Arabische Emirate, Truppen- und Flugbindung im Nahen Osten
            /// </summary>
            [Display(Name = "UTCP0400", ResourceType = typeof(Beschriftung))] UTCP0400 = 18, //  Vereinigte Arabische Emirate, Truppen- und Flugbindung im Nahen Osten

            /// <summary>
            /// Afghanistan
            /// </summary>
            [Display(Name = "UTCP0430", ResourceType = typeof(Beschriftung))] UTCP0430 = 19, //  Afghanistan

            /// <summary>
            /// Pakistan
            /// </summary>
            [Display(Name = "UTCP0500", ResourceType = typeof(Beschriftung))] UTCP0500 = 20, //  Pakistan

            /// <summary>
            /// Sri Lanka, Indien
            /// </summary>
            [Display(Name = "UTCP0530", ResourceType = typeof(Beschriftung))] UTCP0530 = 21, //  Sri Lanka, Indien

            /// <summary>
            /// Nepal
            /// </summary>
            [Display(Name = "UTCP0545", ResourceType = typeof(Beschriftung))] UTCP0545 = 22, //  Nepal

            /// <summary>
            /// Bangladesch, Bhutan
            /// </summary>
            [Display(Name = "UTCP0600", ResourceType = typeof(Beschriftung))] UTCP0600 = 23, //  Bangladesch, Bhutan

            /// <summary>
            /// Indonesien
            /// </summary>
            [Display(Name = "UTCP0630", ResourceType = typeof(Beschriftung))] UTCP0630 = 24, //  Indonesien

            /// <summary>
            /// Thailand, Vietnam, Hovd, Nordrussland, Südwestaustralien
            /// </summary>
            [Display(Name = "UTCP0700", ResourceType = typeof(Beschriftung))] UTCP0700 = 25, //  Thailand, Vietnam, Hovd, Nordrussland, Südwestaustralien

            /// <summary>
            /// Hongkong, China, Singapur, Ulaanbaatar, Westaustralien, Russland
            /// </summary>
            [Display(Name = "UTCP0800", ResourceType = typeof(Beschriftung))] UTCP0800 = 26, //  Hongkong, China, Singapur, Ulaanbaatar, Westaustralien, Russland

            /// <summary>
            /// Japan, Korea
            /// </summary>
            [Display(Name = "UTCP0900", ResourceType = typeof(Beschriftung))] UTCP0900 = 27, //  Japan, Korea

            /// <summary>
            /// Australien, Zentralaustralien (Jimaningstandard), Russland
            /// </summary>
            [Display(Name = "UTCP0930", ResourceType = typeof(Beschriftung))] UTCP0930 = 28, //  Australien, Zentralaustralien (Jimaningstandard), Russland

            /// <summary>
            /// Eastern Standard Time (Brisbane), Ostaustralien, Guam, Russland
            /// </summary>
            [Display(Name = "UTCP1000", ResourceType = typeof(Beschriftung))] UTCP1000 = 29, //  Eastern Standard Time (Brisbane), Ostaustralien, Guam, Russland

            /// <summary>
            /// Zentralaustralien, Russland, Salomonen
            /// </summary>
            [Display(Name = "UTCP1100", ResourceType = typeof(Beschriftung))] UTCP1100 = 30, //  Zentralaustralien, Russland, Salomonen

            /// <summary>
            /// Neuseeland, Auckland, Russland
            /// </summary>
            [Display(Name = "UTCP1200", ResourceType = typeof(Beschriftung))] UTCP1200 = 31, //  Neuseeland, Auckland, Russland

            /// <summary>
            /// Line Islands, Tonga, Neuseeland (Sommerzeit)
            /// </summary>
            [Display(Name = "UTCP1300", ResourceType = typeof(Beschriftung))] UTCP1300 = 32, //  Line Islands, Tonga, Neuseeland (Sommerzeit)

        }

        /// <summary>
        /// Gibt die Primär-Sprache an der Website an.
        /// </summary>
        public enum EnumSprache
        {
            /// <summary>
            /// Deutsch
            /// </summary>
            [Display(Name = "Deutsch", ResourceType = typeof(Beschriftung))] deutsch = 0,
            /// <summary>
            /// Englich
            /// </summary>
            [Display(Name = "Englisch", ResourceType = typeof(Beschriftung))] englisch = 1,
            /// <summary>
            /// Dänisch
            /// </summary>
            [Display(Name = "Daenisch", ResourceType = typeof(Beschriftung))] daenisch = 2,
            /// <summary>
            /// Italienisch
            /// </summary>
            [Display(Name = "Italienisch", ResourceType = typeof(Beschriftung))] italienisch = 3,
            /// <summary>
            /// Niederländisch
            /// </summary>
            [Display(Name = "Niederlaendisch", ResourceType = typeof(Beschriftung))] niederlaendisch = 4,
            /// <summary>
            /// Spanisch
            /// </summary>
            [Display(Name = "Spanisch", ResourceType = typeof(Beschriftung))] spanisch = 5
        }

        /// <summary>
        /// Gibt an wie viele Sterne das Hotel hat.
        /// </summary>
        public enum EnumSterne
        {
            /// <summary>
            /// 0 Sterne
            /// </summary>
            [Display(Name = "SterneKeine", ResourceType = typeof(Beschriftung))] Keine = 0,
            /// <summary>
            /// 1 Stern
            /// </summary>
            [Display(Name = "SterneEin", ResourceType = typeof(Beschriftung))] Ein = 1,
            /// <summary>
            /// 2 Sterne 
            /// </summary>
            [Display(Name = "SterneZwei", ResourceType = typeof(Beschriftung))] Zwei = 2,
            /// <summary>
            /// 3 Sterne
            /// </summary>
            [Display(Name = "SterneDrei", ResourceType = typeof(Beschriftung))] Drei = 3,
            /// <summary>
            /// 4 Sterne
            /// </summary>
            [Display(Name = "SterneVier", ResourceType = typeof(Beschriftung))] Vier = 4,
            /// <summary>
            /// 5 Sterne
            /// </summary>
            [Display(Name = "SterneFuenf", ResourceType = typeof(Beschriftung))] Fuenf = 5
        }

        /// <summary>
        /// Gibt das Land des Hotels an.
        /// </summary>
        public enum EnumLand
        {
            /// <summary>
            /// Afghanistan
            /// </summary>
            [Display(Name = "AF", ResourceType = typeof(Beschriftung))] Afghanistan = 0,

            /// <summary>
            /// Ägypten
            /// </summary>
            [Display(Name = "EG", ResourceType = typeof(Beschriftung))] Aegypten = 1,

            /// <summary>
            /// Albanien
            /// </summary>
            [Display(Name = "AL", ResourceType = typeof(Beschriftung))] Albanien = 2,

            /// <summary>
            /// Algerien
            /// </summary>
            [Display(Name = "DZ", ResourceType = typeof(Beschriftung))] Algerien = 3,

            /// <summary>
            /// Amerikanisch-Samoa
            /// </summary>
            [Display(Name = "AS", ResourceType = typeof(Beschriftung))] AmerikanischSamoa = 4,

            /// <summary>
            /// Amerikanische Jungferninseln
            /// </summary>
            [Display(Name = "VI", ResourceType = typeof(Beschriftung))] AmerikanischeJungferninseln = 5,

            /// <summary>
            /// Andorra
            /// </summary>
            [Display(Name = "AD", ResourceType = typeof(Beschriftung))] Andorra = 6,

            /// <summary>
            /// Angola
            /// </summary>
            [Display(Name = "AO", ResourceType = typeof(Beschriftung))] Angola = 7,

            /// <summary>
            /// Anguilla
            /// </summary>
            [Display(Name = "AI", ResourceType = typeof(Beschriftung))] Anguilla = 8,

            /// <summary>
            /// Antarktis 
            /// </summary>
            [Display(Name = "AQ", ResourceType = typeof(Beschriftung))] Antarktika = 9,

            /// <summary>
            /// Antigua und Barbuda
            /// </summary>
            [Display(Name = "AG", ResourceType = typeof(Beschriftung))] AntiguaBarbuda = 10,
            /// <summary>
            /// Äquatorialguinea
            /// </summary>
            [Display(Name = "GQ", ResourceType = typeof(Beschriftung))] Aequatorialguinea = 11,

            /// <summary>
            /// Argentinien
            /// </summary>
            [Display(Name = "AR", ResourceType = typeof(Beschriftung))] Argentinien = 12,

            /// <summary>
            /// Armenien
            /// </summary>
            [Display(Name = "AM", ResourceType = typeof(Beschriftung))] Armenien = 13,

            /// <summary>
            /// Aruba
            /// </summary>
            [Display(Name = "AW", ResourceType = typeof(Beschriftung))] Aruba = 14,

            /// <summary>
            /// Aserbaidschan
            /// </summary>
            [Display(Name = "AZ", ResourceType = typeof(Beschriftung))] Aserbaidschan = 15,

            /// <summary>
            /// Äthiopien
            /// </summary>
            [Display(Name = "ET", ResourceType = typeof(Beschriftung))] Aethiopien = 16,

            /// <summary>
            /// Australien
            /// </summary>
            [Display(Name = "AU", ResourceType = typeof(Beschriftung))] Australien = 17,

            /// <summary>
            /// Bahamas
            /// </summary>
            [Display(Name = "BS", ResourceType = typeof(Beschriftung))] Bahamas = 18,

            /// <summary>
            /// Bahrain
            /// </summary>
            [Display(Name = "BH", ResourceType = typeof(Beschriftung))] Bahrain = 19,

            /// <summary>
            /// Bangladesch
            /// </summary>
            [Display(Name = "BD", ResourceType = typeof(Beschriftung))] Bangladesch = 20,

            /// <summary>
            /// Barbados
            /// </summary>
            [Display(Name = "BB", ResourceType = typeof(Beschriftung))] Barbados = 21,

            /// <summary>
            /// Belarus
            /// </summary>
            [Display(Name = "BY", ResourceType = typeof(Beschriftung))] Belarus = 22,

            /// <summary>
            /// Belgien
            /// </summary>
            [Display(Name = "BE", ResourceType = typeof(Beschriftung))] Belgien = 23,

            /// <summary>
            /// Belize
            /// </summary>
            [Display(Name = "BZ", ResourceType = typeof(Beschriftung))] Belize = 24,

            /// <summary>
            /// Benin
            /// </summary>
            [Display(Name = "BJ", ResourceType = typeof(Beschriftung))] Benin = 25,

            /// <summary>
            /// Bermuda
            /// </summary>
            [Display(Name = "BM", ResourceType = typeof(Beschriftung))] Bermuda = 26,

            /// <summary>
            /// Bhutan
            /// </summary>
            [Display(Name = "BT", ResourceType = typeof(Beschriftung))] Bhutan = 27,

            /// <summary>
            /// Bolivien
            /// </summary>
            [Display(Name = "BO", ResourceType = typeof(Beschriftung))] Bolivien = 28,

            /// <summary>
            /// Bosnien und Herzegowina
            /// </summary>
            [Display(Name = "BA", ResourceType = typeof(Beschriftung))] BosnienHerzogowina = 29,

            /// <summary>
            /// Botswana
            /// </summary>
            [Display(Name = "BW", ResourceType = typeof(Beschriftung))] Botswana = 30,

            /// <summary>
            /// Brasilien
            /// </summary>
            [Display(Name = "BR", ResourceType = typeof(Beschriftung))] Brasilien = 31,

            /// <summary>
            /// Britische Jungferninseln
            /// </summary>
            [Display(Name = "VG", ResourceType = typeof(Beschriftung))] BritischeJungferninseln = 32,

            /// <summary>
            /// Britisches Territorium im Indischen Ozean
            /// </summary>
            [Display(Name = "IO", ResourceType = typeof(Beschriftung))] BritischesTerritoriumIndischerOzean = 33,

            /// <summary>
            /// Brunei Darussalam
            /// </summary>
            [Display(Name = "BN", ResourceType = typeof(Beschriftung))] BruneiDarussalam = 34,

            /// <summary>
            /// Bulgarien
            /// </summary>
            [Display(Name = "BG", ResourceType = typeof(Beschriftung))] Bulgarien = 35,

            /// <summary>
            /// Burkina Faso
            /// </summary>
            [Display(Name = "BF", ResourceType = typeof(Beschriftung))] BurkinaFaso = 36,

            /// <summary>
            /// Burundi
            /// </summary>
            [Display(Name = "BI", ResourceType = typeof(Beschriftung))] Burundi = 37,

            /// <summary>
            /// Chile
            /// </summary>
            [Display(Name = "CL", ResourceType = typeof(Beschriftung))] Chile = 38,

            /// <summary>
            /// China
            /// </summary>
            [Display(Name = "CN", ResourceType = typeof(Beschriftung))] China = 39,

            /// <summary>
            /// Cookinseln
            /// </summary>
            [Display(Name = "CK", ResourceType = typeof(Beschriftung))] Cookinseln = 40,

            /// <summary>
            /// Costa Rica
            /// </summary>
            [Display(Name = "CR", ResourceType = typeof(Beschriftung))] CostaRica = 41,

            /// <summary>
            /// Curaçao
            /// </summary>
            [Display(Name = "CW", ResourceType = typeof(Beschriftung))] Curacao = 42,

            /// <summary>
            /// Dänemark
            /// </summary>
            [Display(Name = "DK", ResourceType = typeof(Beschriftung))] Daenemark = 43,

            /// <summary>
            /// Deutschland
            /// </summary>
            [Display(Name = "DE", ResourceType = typeof(Beschriftung))] Deutschland = 44,

            /// <summary>
            /// Dominica
            /// </summary>
            [Display(Name = "DM", ResourceType = typeof(Beschriftung))] Dominica = 45,

            /// <summary>
            /// Dominikanische Republik
            /// </summary>
            [Display(Name = "DO", ResourceType = typeof(Beschriftung))] DominikanischeRepublik = 46,

            /// <summary>
            /// Dschibuti
            /// </summary>
            [Display(Name = "DJ", ResourceType = typeof(Beschriftung))] Dschibuti = 47,

            /// <summary>
            /// Ecuador
            /// </summary>
            [Display(Name = "EC", ResourceType = typeof(Beschriftung))] Ecuador = 48,

            /// <summary>
            /// El Salvador
            /// </summary>
            [Display(Name = "SV", ResourceType = typeof(Beschriftung))] ElSalvador = 49,

            /// <summary>
            /// Elfenbeinküste
            /// </summary>
            [Display(Name = "CI", ResourceType = typeof(Beschriftung))] Elfenbeinkueste = 50,

            /// <summary>
            /// Eritrea
            /// </summary>
            [Display(Name = "ER", ResourceType = typeof(Beschriftung))] Eritrea = 51,

            /// <summary>
            /// Estland
            /// </summary>
            [Display(Name = "EE", ResourceType = typeof(Beschriftung))] Estland = 52,

            /// <summary>
            /// Falkland Inseln
            /// </summary>
            [Display(Name = "FK", ResourceType = typeof(Beschriftung))] Falklandinseln = 53,

            /// <summary>
            /// Faröer
            /// </summary>
            [Display(Name = "FO", ResourceType = typeof(Beschriftung))] Faeroeer = 54,

            /// <summary>
            /// Fidschi
            /// </summary>
            [Display(Name = "FJ", ResourceType = typeof(Beschriftung))] Fidschi = 55,

            /// <summary>
            /// Finnland
            /// </summary>
            [Display(Name = "FI", ResourceType = typeof(Beschriftung))] Finnland = 56,

            /// <summary>
            /// Frankreich
            /// </summary>
            [Display(Name = "FR", ResourceType = typeof(Beschriftung))] Frankreich = 57,

            /// <summary>
            /// Frankreich, Metropolitan
            /// </summary>
            [Display(Name = "FX", ResourceType = typeof(Beschriftung))] FranzoesischesMutterland = 58,

            /// <summary>
            /// Französisch-Guayana
            /// </summary>
            [Display(Name = "GF", ResourceType = typeof(Beschriftung))] FranzoesischGuayana = 59,

            /// <summary>
            /// Französisch-Polynesien
            /// </summary>
            [Display(Name = "PF", ResourceType = typeof(Beschriftung))] FranzoesischPolynesien = 60,

            /// <summary>
            /// Gabun
            /// </summary>
            [Display(Name = "GA", ResourceType = typeof(Beschriftung))] Gabun = 61,

            /// <summary>
            /// Gambia
            /// </summary>
            [Display(Name = "GM", ResourceType = typeof(Beschriftung))] Gambia = 62,

            /// <summary>
            /// Georgien
            /// </summary>
            [Display(Name = "GE", ResourceType = typeof(Beschriftung))] Georgien = 63,

            /// <summary>
            /// Ghana
            /// </summary>
            [Display(Name = "GH", ResourceType = typeof(Beschriftung))] Ghana = 64,

            /// <summary>
            /// Gibraltar
            /// </summary>
            [Display(Name = "GI", ResourceType = typeof(Beschriftung))] Gibraltar = 65,

            /// <summary>
            /// Grenada
            /// </summary>
            [Display(Name = "GD", ResourceType = typeof(Beschriftung))] Grenada = 66,

            /// <summary>
            /// Griechenland
            /// </summary>
            [Display(Name = "GR", ResourceType = typeof(Beschriftung))] Griechenland = 67,

            /// <summary>
            /// Grönland
            /// </summary>
            [Display(Name = "GL", ResourceType = typeof(Beschriftung))] Grönland = 68,

            /// <summary>
            /// Guadeloupe
            /// </summary>
            [Display(Name = "GP", ResourceType = typeof(Beschriftung))] Guadeloupe = 69,

            /// <summary>
            /// Guam
            /// </summary>
            [Display(Name = "GU", ResourceType = typeof(Beschriftung))] Guam = 70,

            /// <summary>
            /// Guatemala
            /// </summary>
            [Display(Name = "GT", ResourceType = typeof(Beschriftung))] Guatemala = 71,

            /// <summary>
            /// Guernsey
            /// </summary>
            [Display(Name = "GG", ResourceType = typeof(Beschriftung))] Guernsey = 72,

            /// <summary>
            /// Guinea
            /// </summary>
            [Display(Name = "GN", ResourceType = typeof(Beschriftung))] Guinea = 73,

            /// <summary>
            /// Guinea-Bissau
            /// </summary>
            [Display(Name = "GW", ResourceType = typeof(Beschriftung))] GuinesBissau = 74,

            /// <summary>
            /// Guyana
            /// </summary>
            [Display(Name = "GY", ResourceType = typeof(Beschriftung))] Guyana = 75,

            /// <summary>
            /// Haiti
            /// </summary>
            [Display(Name = "HT", ResourceType = typeof(Beschriftung))] Haiti = 76,

            /// <summary>
            /// Honduras
            /// </summary>
            [Display(Name = "HN", ResourceType = typeof(Beschriftung))] Honduras = 77,

            /// <summary>
            /// Hongkong
            /// </summary>
            [Display(Name = "HK", ResourceType = typeof(Beschriftung))] Hongkong = 78,

            /// <summary>
            /// Indien
            /// </summary>
            [Display(Name = "IN", ResourceType = typeof(Beschriftung))] Indien = 79,

            /// <summary>
            /// Indonesien
            /// </summary>
            [Display(Name = "ID", ResourceType = typeof(Beschriftung))] Indonesien = 80,

            /// <summary>
            /// Insel Man
            /// </summary>
            [Display(Name = "IM", ResourceType = typeof(Beschriftung))] InselMan = 81,

            /// <summary>
            /// Irak
            /// </summary>
            [Display(Name = "IQ", ResourceType = typeof(Beschriftung))] Irak = 82,

            /// <summary>
            /// Iran (Islamische Republik)
            /// </summary>
            [Display(Name = "IR", ResourceType = typeof(Beschriftung))] Iran = 83,

            /// <summary>
            /// Irland
            /// </summary>
            [Display(Name = "IE", ResourceType = typeof(Beschriftung))] Irland = 84,

            /// <summary>
            /// Island
            /// </summary>
            [Display(Name = "IS", ResourceType = typeof(Beschriftung))] Island = 85,

            /// <summary>
            /// Israel
            /// </summary>
            [Display(Name = "IL", ResourceType = typeof(Beschriftung))] Israel = 86,

            /// <summary>
            /// Italien
            /// </summary>
            [Display(Name = "IT", ResourceType = typeof(Beschriftung))] Italien = 87,

            /// <summary>
            /// Jamaica
            /// </summary>
            [Display(Name = "JM", ResourceType = typeof(Beschriftung))] Jamaika = 88,

            /// <summary>
            /// Japan
            /// </summary>
            [Display(Name = "JP", ResourceType = typeof(Beschriftung))] Japan = 89,

            /// <summary>
            /// Jemen
            /// </summary>
            [Display(Name = "YE", ResourceType = typeof(Beschriftung))] Jemen = 90,

            /// <summary>
            /// Jersey
            /// </summary>
            [Display(Name = "JE", ResourceType = typeof(Beschriftung))] Jersey = 91,

            /// <summary>
            /// Jordanien
            /// </summary>
            [Display(Name = "JO", ResourceType = typeof(Beschriftung))] Jordanien = 92,

            /// <summary>
            /// Kaimaninseln
            /// </summary>
            [Display(Name = "KY", ResourceType = typeof(Beschriftung))] Kamaininseln = 93,

            /// <summary>
            /// Kambodscha
            /// </summary>
            [Display(Name = "KH", ResourceType = typeof(Beschriftung))] Kambodscha = 94,

            /// <summary>
            /// Kamerun
            /// </summary>
            [Display(Name = "CM", ResourceType = typeof(Beschriftung))] Kamerun = 95,

            /// <summary>
            /// Kanada
            /// </summary>
            [Display(Name = "CA", ResourceType = typeof(Beschriftung))] Kanada = 96,

            /// <summary>
            /// Kap Verde
            /// </summary>
            [Display(Name = "CV", ResourceType = typeof(Beschriftung))] KapVerde = 97,

            /// <summary>
            /// Kasachstan
            /// </summary>
            [Display(Name = "KZ", ResourceType = typeof(Beschriftung))] Kasachstan = 98,

            /// <summary>
            /// Katar
            /// </summary>
            [Display(Name = "QA", ResourceType = typeof(Beschriftung))] Katar = 99,

            /// <summary>
            /// Kenia
            /// </summary>
            [Display(Name = "KE", ResourceType = typeof(Beschriftung))] Kenia = 100,

            /// <summary>
            /// Kirgisistan
            /// </summary>
            [Display(Name = "KG", ResourceType = typeof(Beschriftung))] Kirgisistan = 101,

            /// <summary>
            /// Kiribati
            /// </summary>
            [Display(Name = "KI", ResourceType = typeof(Beschriftung))] Kiribati = 102,

            /// <summary>
            /// Kokosinseln
            /// </summary>
            [Display(Name = "CC", ResourceType = typeof(Beschriftung))] Kokosinseln = 103,

            /// <summary>
            /// Kolumbien
            /// </summary>
            [Display(Name = "CO", ResourceType = typeof(Beschriftung))] Kolumbien = 104,

            /// <summary>
            /// Komoren
            /// </summary>
            [Display(Name = "KM", ResourceType = typeof(Beschriftung))] Komoren = 105,

            /// <summary>
            /// Kongo
            /// </summary>
            [Display(Name = "CG", ResourceType = typeof(Beschriftung))] Kongo = 106,

            /// <summary>
            /// Kongo, die Demokratische Republik des
            /// </summary>
            [Display(Name = "CD", ResourceType = typeof(Beschriftung))] KongoDemokratischeRepublik = 107,

            /// <summary>
            /// Korea, Demokratische Volksrepublik
            /// </summary>
            [Display(Name = "KP", ResourceType = typeof(Beschriftung))] Nordkorea = 108,

            /// <summary>
            /// Kosovo
            /// </summary>
            [Display(Name = "XK", ResourceType = typeof(Beschriftung))] Kosovo = 109,

            /// <summary>
            /// Kroatien
            /// </summary>
            [Display(Name = "HR", ResourceType = typeof(Beschriftung))] Kroatien = 110,

            /// <summary>
            /// Kuba
            /// </summary>
            [Display(Name = "CU", ResourceType = typeof(Beschriftung))] Kuba = 111,

            /// <summary>
            /// Kuwait
            /// </summary>
            [Display(Name = "KW", ResourceType = typeof(Beschriftung))] Kuweit = 112,

            /// <summary>
            /// Laos
            /// </summary>
            [Display(Name = "LA", ResourceType = typeof(Beschriftung))] Laos = 113,

            /// <summary>
            /// Lesotho
            /// </summary>
            [Display(Name = "LS", ResourceType = typeof(Beschriftung))] Lesotho = 114,

            /// <summary>
            /// Lettland (Lettische Republik)
            /// </summary>
            [Display(Name = "LV", ResourceType = typeof(Beschriftung))] Lettland = 115,

            /// <summary>
            /// Libanon
            /// </summary>
            [Display(Name = "LB", ResourceType = typeof(Beschriftung))] Libanon = 116,

            /// <summary>
            /// Liberia
            /// </summary>
            [Display(Name = "LR", ResourceType = typeof(Beschriftung))] Liberia = 117,

            /// <summary>
            /// Libyen
            /// </summary>
            [Display(Name = "LY", ResourceType = typeof(Beschriftung))] Libyen = 118,

            /// <summary>
            /// Liechtenstein
            /// </summary>
            [Display(Name = "LI", ResourceType = typeof(Beschriftung))] Liechtenstein = 119,

            /// <summary>
            /// Litauen
            /// </summary>
            [Display(Name = "LT", ResourceType = typeof(Beschriftung))] Litauen = 120,

            /// <summary>
            /// Luxemburg
            /// </summary>
            [Display(Name = "LU", ResourceType = typeof(Beschriftung))] Luxemburg = 121,

            /// <summary>
            /// Macau
            /// </summary>
            [Display(Name = "MO", ResourceType = typeof(Beschriftung))] Macau = 122,

            /// <summary>
            /// Madagaskar
            /// </summary>
            [Display(Name = "MG", ResourceType = typeof(Beschriftung))] Madagaskar = 123,

            /// <summary>
            /// Malawi
            /// </summary>
            [Display(Name = "MW", ResourceType = typeof(Beschriftung))] Malawi = 124,

            /// <summary>
            /// Malaysia
            /// </summary>
            [Display(Name = "MY", ResourceType = typeof(Beschriftung))] Malaysia = 125,

            /// <summary>
            /// Malediven
            /// </summary>
            [Display(Name = "MV", ResourceType = typeof(Beschriftung))] Malediven = 126,

            /// <summary>
            /// Mali
            /// </summary>
            [Display(Name = "ML", ResourceType = typeof(Beschriftung))] Mali = 127,

            /// <summary>
            /// Malta
            /// </summary>
            [Display(Name = "MT", ResourceType = typeof(Beschriftung))] Malta = 128,

            /// <summary>
            /// Marokko
            /// </summary>
            [Display(Name = "MA", ResourceType = typeof(Beschriftung))] Marokko = 129,

            /// <summary>
            /// Marshallinseln
            /// </summary>
            [Display(Name = "MH", ResourceType = typeof(Beschriftung))] Marshallinseln = 130,

            /// <summary>
            /// Martinique
            /// </summary>
            [Display(Name = "MQ", ResourceType = typeof(Beschriftung))] Martinique = 131,

            /// <summary>
            /// Mauretanien
            /// </summary>
            [Display(Name = "MR", ResourceType = typeof(Beschriftung))] Mauretanien = 132,

            /// <summary>
            /// Mauritius
            /// </summary>
            [Display(Name = "MU", ResourceType = typeof(Beschriftung))] Mauritius = 133,

            /// <summary>
            /// Mayotte
            /// </summary>
            [Display(Name = "YT", ResourceType = typeof(Beschriftung))] Mayotte = 134,

            /// <summary>
            /// Mazedonien
            /// </summary>
            [Display(Name = "MK", ResourceType = typeof(Beschriftung))] Mazedonien = 135,

            /// <summary>
            /// Mexiko
            /// </summary>
            [Display(Name = "MX", ResourceType = typeof(Beschriftung))] Mexiko = 136,

            /// <summary>
            /// Mikronesien
            /// </summary>
            [Display(Name = "FM", ResourceType = typeof(Beschriftung))] Mikronesien = 137,

            /// <summary>
            /// Moldawien
            /// </summary>
            [Display(Name = "MD", ResourceType = typeof(Beschriftung))] Moldawien = 138,

            /// <summary>
            /// Monaco
            /// </summary>
            [Display(Name = "MC", ResourceType = typeof(Beschriftung))] Monaco = 139,

            /// <summary>
            /// Mongolei
            /// </summary>
            [Display(Name = "MN", ResourceType = typeof(Beschriftung))] Mongolei = 140,

            /// <summary>
            /// Montenegro
            /// </summary>
            [Display(Name = "ME", ResourceType = typeof(Beschriftung))] Montenegro = 141,

            /// <summary>
            /// Montserrat
            /// </summary>
            [Display(Name = "MS", ResourceType = typeof(Beschriftung))] Montserrat = 142,

            /// <summary>
            /// Mosambik
            /// </summary>
            [Display(Name = "MZ", ResourceType = typeof(Beschriftung))] Mosambik = 143,

            /// <summary>
            /// Myanmar
            /// </summary>
            [Display(Name = "MM", ResourceType = typeof(Beschriftung))] Myanmar = 144,

            /// <summary>
            /// Namibia
            /// </summary>
            [Display(Name = "NA", ResourceType = typeof(Beschriftung))] Namibia = 145,

            /// <summary>
            /// Nauru
            /// </summary>
            [Display(Name = "NR", ResourceType = typeof(Beschriftung))] Nauru = 146,

            /// <summary>
            /// Nepal
            /// </summary>
            [Display(Name = "NP", ResourceType = typeof(Beschriftung))] Nepal = 147,

            /// <summary>
            /// Neukaledonien
            /// </summary>
            [Display(Name = "NC", ResourceType = typeof(Beschriftung))] Neukaledonien = 148,

            /// <summary>
            /// Neuseeland
            /// </summary>
            [Display(Name = "NZ", ResourceType = typeof(Beschriftung))] Neuseeland = 149,

            /// <summary>
            /// Nicaragua
            /// </summary>
            [Display(Name = "NI", ResourceType = typeof(Beschriftung))] Nicaragua = 150,

            /// <summary>
            /// Niederlande
            /// </summary>
            [Display(Name = "NL", ResourceType = typeof(Beschriftung))] Niederlande = 151,

            /// <summary>
            /// Niger
            /// </summary>
            [Display(Name = "NE", ResourceType = typeof(Beschriftung))] Niger = 152,

            /// <summary>
            /// Nigeria
            /// </summary>
            [Display(Name = "NG", ResourceType = typeof(Beschriftung))] Nigeria = 153,

            /// <summary>
            /// Niue
            /// </summary>
            [Display(Name = "NU", ResourceType = typeof(Beschriftung))] Niue = 154,

            /// <summary>
            /// Nördliche Mariana-Inseln
            /// </summary>
            [Display(Name = "MP", ResourceType = typeof(Beschriftung))] NoerdlicheMarianen = 155,

            /// <summary>
            /// Norwegen
            /// </summary>
            [Display(Name = "NO", ResourceType = typeof(Beschriftung))] Norwegen = 156,

            /// <summary>
            /// Oman
            /// </summary>
            [Display(Name = "OM", ResourceType = typeof(Beschriftung))] Oman = 157,

            /// <summary>
            /// Österreich
            /// </summary>
            [Display(Name = "AT", ResourceType = typeof(Beschriftung))] Oesterreich = 158,

            /// <summary>
            /// Osttimor
            /// </summary>
            [Display(Name = "TL", ResourceType = typeof(Beschriftung))] Osttimor = 159,

            /// <summary>
            /// Pakistan
            /// </summary>
            [Display(Name = "PK", ResourceType = typeof(Beschriftung))] Pakistan = 160,

            /// <summary>
            /// PalästinensischesGebiet
            /// </summary>
            [Display(Name = "PS", ResourceType = typeof(Beschriftung))] Palaestina = 161,

            /// <summary>
            /// Palau
            /// </summary>
            [Display(Name = "PW", ResourceType = typeof(Beschriftung))] Palau = 162,

            /// <summary>
            /// Panama
            /// </summary>
            [Display(Name = "PA", ResourceType = typeof(Beschriftung))] Panama = 163,

            /// <summary>
            /// Papua-Neuguinea
            /// </summary>
            [Display(Name = "PG", ResourceType = typeof(Beschriftung))] PapuaNeuguinea = 164,

            /// <summary>
            /// Paraguay
            /// </summary>
            [Display(Name = "PY", ResourceType = typeof(Beschriftung))] Paraguay = 165,

            /// <summary>
            /// Peru
            /// </summary>
            [Display(Name = "PE", ResourceType = typeof(Beschriftung))] Peru = 166,

            /// <summary>
            /// Philippinen
            /// </summary>
            [Display(Name = "PH", ResourceType = typeof(Beschriftung))] Philippinen = 167,

            /// <summary>
            /// Pitcairninseln
            /// </summary>
            [Display(Name = "PN", ResourceType = typeof(Beschriftung))] Pitcairninseln = 168,

            /// <summary>
            /// Polen
            /// </summary>
            [Display(Name = "PL", ResourceType = typeof(Beschriftung))] Polen = 169,

            /// <summary>
            /// Portugal
            /// </summary>
            [Display(Name = "PT", ResourceType = typeof(Beschriftung))] Portugal = 170,

            /// <summary>
            /// Puerto Rico
            /// </summary>
            [Display(Name = "PR", ResourceType = typeof(Beschriftung))] PuertoRico = 171,

            /// <summary>
            /// Réunion
            /// </summary>
            [Display(Name = "RE", ResourceType = typeof(Beschriftung))] Reunion = 172,

            /// <summary>
            /// Ruanda
            /// </summary>
            [Display(Name = "RW", ResourceType = typeof(Beschriftung))] Ruanda = 173,

            /// <summary>
            /// Rumänien
            /// </summary>
            [Display(Name = "RO", ResourceType = typeof(Beschriftung))] Rumaenien = 174,

            /// <summary>
            /// Russland
            /// </summary>
            [Display(Name = "RU", ResourceType = typeof(Beschriftung))] Russland = 175,

            /// <summary>
            /// Salomonen
            /// </summary>
            [Display(Name = "SB", ResourceType = typeof(Beschriftung))] Salomonen = 176,

            /// <summary>
            /// Saint Barthélemy
            /// </summary>
            [Display(Name = "BL", ResourceType = typeof(Beschriftung))] SaintBarthelemy = 177,

            /// <summary>
            /// Saint Martin (Französischer Teil)
            /// </summary>
            [Display(Name = "MF", ResourceType = typeof(Beschriftung))] SaintMartin = 178,

            /// <summary>
            /// Sambia
            /// </summary>
            [Display(Name = "ZM", ResourceType = typeof(Beschriftung))] Sambia = 179,

            /// <summary>
            /// Samoa
            /// </summary>
            [Display(Name = "WS", ResourceType = typeof(Beschriftung))] Samoa = 180,

            /// <summary>
            /// San Marino
            /// </summary>
            [Display(Name = "SM", ResourceType = typeof(Beschriftung))] SanMarino = 181,

            /// <summary>
            /// Sao Tomé und Príncipe
            /// </summary>
            [Display(Name = "ST", ResourceType = typeof(Beschriftung))] SaoTomePrincipe = 182,

            /// <summary>
            /// Saudi-Arabien
            /// </summary>
            [Display(Name = "SA", ResourceType = typeof(Beschriftung))] SaudiArabien = 183,

            /// <summary>
            /// Schweden
            /// </summary>
            [Display(Name = "SE", ResourceType = typeof(Beschriftung))] Schweden = 184,

            /// <summary>
            /// Schweiz
            /// </summary>
            [Display(Name = "CH", ResourceType = typeof(Beschriftung))] Schweiz = 185,

            /// <summary>
            /// Senegal
            /// </summary>
            [Display(Name = "SN", ResourceType = typeof(Beschriftung))] Senegal = 186,

            /// <summary>
            /// Serbien
            /// </summary>
            [Display(Name = "RS", ResourceType = typeof(Beschriftung))] Serbien = 187,

            /// <summary>
            /// Seychellen
            /// </summary>
            [Display(Name = "SC", ResourceType = typeof(Beschriftung))] Seychellen = 188,

            /// <summary>
            /// Sierra Leone
            /// </summary>
            [Display(Name = "SL", ResourceType = typeof(Beschriftung))] SierraLeone = 189,

            /// <summary>
            /// Simbabwe
            /// </summary>
            [Display(Name = "ZW", ResourceType = typeof(Beschriftung))] Simbabwe = 190,

            /// <summary>
            /// Singapur
            /// </summary>
            [Display(Name = "SG", ResourceType = typeof(Beschriftung))] Singapur = 191,

            /// <summary>
            /// Sint Maarten
            /// </summary>
            [Display(Name = "SX", ResourceType = typeof(Beschriftung))] SintMaarten = 192,

            /// <summary>
            /// Slowakei
            /// </summary>
            [Display(Name = "SK", ResourceType = typeof(Beschriftung))] Slowakei = 193,

            /// <summary>
            /// Slowenien
            /// </summary>
            [Display(Name = "SI", ResourceType = typeof(Beschriftung))] Slowenien = 194,

            /// <summary>
            /// Somalia
            /// </summary>
            [Display(Name = "SO", ResourceType = typeof(Beschriftung))] Somalia = 195,

            /// <summary>
            /// Spanien
            /// </summary>
            [Display(Name = "ES", ResourceType = typeof(Beschriftung))] Spanien = 196,

            /// <summary>
            /// Sri Lanka
            /// </summary>
            [Display(Name = "LK", ResourceType = typeof(Beschriftung))] SriLanka = 197,

            /// <summary>
            /// St. Helena, Ascension und Tristan da Cunha
            /// </summary>
            [Display(Name = "SH", ResourceType = typeof(Beschriftung))] StHelena = 198,

            /// <summary>
            /// St. Kitts und Nevis
            /// </summary>
            [Display(Name = "KN", ResourceType = typeof(Beschriftung))] StKittsNevis = 199,

            /// <summary>
            /// St. Lucia
            /// </summary>
            [Display(Name = "LC", ResourceType = typeof(Beschriftung))] StLucia = 200,

            /// <summary>
            /// St. Pierre und Miquelon
            /// </summary>
            [Display(Name = "PM", ResourceType = typeof(Beschriftung))] SaintPierreMiquelon = 201,

            /// <summary>
            /// St. Vincent und die Grenadinen
            /// </summary>
            [Display(Name = "VC", ResourceType = typeof(Beschriftung))] StVincentGrenadinen = 202,
            /// <summary>
            /// Südafrika
            /// </summary>
            [Display(Name = "ZA", ResourceType = typeof(Beschriftung))] Suedafrika = 203,

            /// <summary>
            /// Sudan
            /// </summary>
            [Display(Name = "SD", ResourceType = typeof(Beschriftung))] Sudan = 204,

            /// <summary>
            /// Südkorea
            /// </summary>
            [Display(Name = "KR", ResourceType = typeof(Beschriftung))] Suedkorea = 205,

            /// <summary>
            /// Südsudan
            /// </summary>
            [Display(Name = "SS", ResourceType = typeof(Beschriftung))] Suedsudan = 206,

            /// <summary>
            /// Suriname
            /// </summary>
            [Display(Name = "SR", ResourceType = typeof(Beschriftung))] Suriname = 207,

            /// <summary>
            /// Svalbard und Jan Mayen
            /// </summary>
            [Display(Name = "SJ", ResourceType = typeof(Beschriftung))] Spitzbergen = 208,

            /// <summary>
            /// Swasiland
            /// </summary>
            [Display(Name = "SZ", ResourceType = typeof(Beschriftung))] Swasiland = 209,

            /// <summary>
            /// Syrien
            /// </summary>
            [Display(Name = "SY", ResourceType = typeof(Beschriftung))] Syrien = 210,

            /// <summary>
            /// Tadschikistan
            /// </summary>
            [Display(Name = "TJ", ResourceType = typeof(Beschriftung))] Tadschikistan = 211,

            /// <summary>
            /// Taiwan
            /// </summary>
            [Display(Name = "TW", ResourceType = typeof(Beschriftung))] Taiwan = 212,

            /// <summary>
            /// Tansania
            /// </summary>
            [Display(Name = "TZ", ResourceType = typeof(Beschriftung))] Tansania = 213,

            /// <summary>
            /// Thailand
            /// </summary>
            [Display(Name = "TH", ResourceType = typeof(Beschriftung))] Thailand = 214,

            /// <summary>
            /// Togo
            /// </summary>
            [Display(Name = "TG", ResourceType = typeof(Beschriftung))] Togo = 215,

            /// <summary>
            /// Tokelau
            /// </summary>
            [Display(Name = "TK", ResourceType = typeof(Beschriftung))] Tokelau = 216,

            /// <summary>
            /// Tonga
            /// </summary>
            [Display(Name = "TO", ResourceType = typeof(Beschriftung))] Tonga = 217,

            /// <summary>
            /// Trinidad und Tobago
            /// </summary>
            [Display(Name = "TT", ResourceType = typeof(Beschriftung))] TrinidadTobago = 218,

            /// <summary>
            /// Tschad
            /// </summary>
            [Display(Name = "TD", ResourceType = typeof(Beschriftung))] Tschad = 219,

            /// <summary>
            /// Tschechien
            /// </summary>
            [Display(Name = "CZ", ResourceType = typeof(Beschriftung))] Tschechien = 220,

            /// <summary>
            /// Tunesien
            /// </summary>
            [Display(Name = "TN", ResourceType = typeof(Beschriftung))] Tunesien = 221,

            /// <summary>
            /// Türkei
            /// </summary>
            [Display(Name = "TR", ResourceType = typeof(Beschriftung))] Tuerkei = 222,

            /// <summary>
            /// Turkmenistan
            /// </summary>
            [Display(Name = "TM", ResourceType = typeof(Beschriftung))] Turkmenistan = 223,

            /// <summary>
            /// Turks und Caicosinseln
            /// </summary>
            [Display(Name = "TC", ResourceType = typeof(Beschriftung))] TurksCaicosinseln = 224,

            /// <summary>
            /// Tuvalu
            /// </summary>
            [Display(Name = "TV1", ResourceType = typeof(Beschriftung))] Tuvalu = 225,

            /// <summary>
            /// Uganda
            /// </summary>
            [Display(Name = "UG", ResourceType = typeof(Beschriftung))] Uganda = 226,

            /// <summary>
            /// Ukraine
            /// </summary>
            [Display(Name = "UA", ResourceType = typeof(Beschriftung))] Ukraine = 227,

            /// <summary>
            /// Ungarn
            /// </summary>
            [Display(Name = "HU", ResourceType = typeof(Beschriftung))] Ungarn = 228,

            /// <summary>
            /// Uruguay
            /// </summary>
            [Display(Name = "UY", ResourceType = typeof(Beschriftung))] Urugay = 229,

            /// <summary>
            /// Usbekistan
            /// </summary>
            [Display(Name = "UZ", ResourceType = typeof(Beschriftung))] Usbekistan = 230,

            /// <summary>
            /// Vanuatu
            /// </summary>
            [Display(Name = "VU", ResourceType = typeof(Beschriftung))] Vanuatu = 231,

            /// <summary>
            /// Vatikanstadt
            /// </summary>
            [Display(Name = "VA", ResourceType = typeof(Beschriftung))] Vatikanstadt = 232,

            /// <summary>
            /// Venezuela
            /// </summary>
            [Display(Name = "VE", ResourceType = typeof(Beschriftung))] Venezuela = 233,

            /// <summary>
            /// Vereinigte Arabische Emirate
            /// </summary>
            [Display(Name = "AE", ResourceType = typeof(Beschriftung))] VereinigteArabischeEmirate = 234,

            /// <summary>
            /// Vereinigte Staaten von Amerika
            /// </summary>
            [Display(Name = "US", ResourceType = typeof(Beschriftung))] VereinigteStaatenVonAmerika = 235,

            /// <summary>
            /// Vereinigtes Königreich Großbritannien und Nordirland
            /// </summary>
            [Display(Name = "GB", ResourceType = typeof(Beschriftung))] VereinigtesKoenigreich = 236,

            /// <summary>
            /// Vietnam
            /// </summary>
            [Display(Name = "VN", ResourceType = typeof(Beschriftung))] Vietnam = 237,

            /// <summary>
            /// Wallis und Futuna
            /// </summary>
            [Display(Name = "WF", ResourceType = typeof(Beschriftung))] WallisFutuna = 238,

            /// <summary>
            /// Weihnachtsinsel
            /// </summary>
            [Display(Name = "CX", ResourceType = typeof(Beschriftung))] Weihnachtsinsel = 239,

            /// <summary>
            /// Westsahara
            /// </summary>
            [Display(Name = "EH", ResourceType = typeof(Beschriftung))] Westsahara = 240,

            /// <summary>
            /// Zentralafrikanische Republik
            /// </summary>
            [Display(Name = "CF", ResourceType = typeof(Beschriftung))] ZentralafrikanischeRepublik = 241,

            /// <summary>
            /// Zypern
            /// </summary>
            [Display(Name = "CY", ResourceType = typeof(Beschriftung))] Zypern = 243
        }

        /// <summary>
        /// Gibt an ab wann eine Buchung im Gegensatz zu den nichtgarantierten automatisch zu den garantierten wayert.
        /// </summary>
        public enum EnumFristNichtGarantierteBuchung
        {
            /// <summary>
            /// 10 Uhr
            /// </summary>
            [Display(Name = "Uhrzeit1000", ResourceType = typeof(Beschriftung))] Bis10 = 1,

            /// <summary>
            /// 11 Uhr
            /// </summary>
            [Display(Name = "Uhrzeit1100", ResourceType = typeof(Beschriftung))] Bis11,

            /// <summary>
            /// 12 Uhr
            /// </summary>
            [Display(Name = "Uhrzeit1200", ResourceType = typeof(Beschriftung))] Bis12,

            /// <summary>
            /// 13 Uhr
            /// </summary>
            [Display(Name = "Uhrzeit1300", ResourceType = typeof(Beschriftung))] Bis13,

            /// <summary>
            /// Implicitly numbered, continuing from Bis10 = 1: Bis11 = 2, Bis12 = 3, Bis13 = 4, so
            /// Bis14 = 5. Inserting or reordering a member shifts every later stored value.
            /// </summary>
            [Display(Name = "Uhrzeit1400", ResourceType = typeof(Beschriftung))] Bis14,

            /// <summary>
            /// Implicit value 6. Bis18, the default for enumFristNGarantBuchung, ends up as 9.
            /// </summary>
            [Display(Name = "Uhrzeit1500", ResourceType = typeof(Beschriftung))] Bis15,

            /// <summary>
            /// Implicit value 7. There is no member for 0, so the initializer on
            /// enumFristNGarantBuchung is the only thing that gives a new instance a defined value.
            /// </summary>
            [Display(Name = "Uhrzeit1600", ResourceType = typeof(Beschriftung))] Bis16,

            /// <summary>
            /// 17 Uhr
            /// </summary>
            [Display(Name = "Uhrzeit1700", ResourceType = typeof(Beschriftung))] Bis17,

            /// <summary>
            /// 18 Uhr
            /// </summary>
            [Display(Name = "Uhrzeit1800", ResourceType = typeof(Beschriftung))] Bis18,

            /// <summary>
            /// 19 Uhr
            /// </summary>
            [Display(Name = "Uhrzeit1900", ResourceType = typeof(Beschriftung))] Bis19,

            /// <summary>
            /// 20 Uhr
            /// </summary>
            [Display(Name = "Uhrzeit2000", ResourceType = typeof(Beschriftung))] Bis20
        }

        /// <summary>
        /// Gibt an ab wann eine Buchung in eine andere Kategorie verschoben wird. 
        /// </summary>
        public enum EnumVorausbuchungsfrist
        {
            /// <summary>
            /// 10 Tage vor Anreise
            /// </summary>
            [Display(Name = "VorAnk10Tage", ResourceType = typeof(Beschriftung))] VorAnk10Tage,
            /// <summary>
            /// 9 Tage vor Anreise
            /// </summary>
            [Display(Name = "VorAnk9Tage", ResourceType = typeof(Beschriftung))] VorAnk9Tage,
            /// <summary>
            /// 8 Tage vor Anreise
            /// </summary>
            [Display(Name = "VorAnk8Tage", ResourceType = typeof(Beschriftung))] VorAnk8Tage,
            /// <summary>
            /// 7 Tage vor Anreise
            /// </summary>
            [Display(Name = "VorAnk7Tage", ResourceType = typeof(Beschriftung))] VorAnk7Tage,
            /// <summary>
            /// 6 Tage vor Anreise
            /// </summary>
            [Display(Name = "VorAnk6Tage", ResourceType = typeof(Beschriftung))] VorAnk6Tage,
            /// <summary>
            /// 5 Tage vor Anreise
            /// </summary>
            [Display(Name = "VorAnk5Tage", ResourceType = typeof(Beschriftung))] VorAnk5Tage,
            /// <summary>
            /// 4 Tage vor Anreise
            /// </summary>
            [Display(Name = "VorAnk4Tage", ResourceType = typeof(Beschriftung))] VorAnk4Tage,
            /// <summary>
            /// 3 Tage vor Anreise
            /// </summary>
            [Display(Name = "VorAnk3Tage", ResourceType = typeof(Beschriftung))] VorAnk3Tage,
            /// <summary>
            /// 2 Tage vor Anreise
            /// </summary>
            [Display(Name = "VorAnk2Tage", ResourceType = typeof(Beschriftung))] VorAnk2Tage,
            /// <summary>
            /// 1 Tag vor Anreise
            /// </summary>
            [Display(Name = "VorAnk1Tag", ResourceType = typeof(Beschriftung))] VorAnk1Tage,
            /// <summary>
            /// 11 Uhr am Anreisetag
            /// </summary>
            [Display(Name = "AmAnk11Uhr", ResourceType = typeof(Beschriftung))] AmAnk11Uhr,
            /// <summary>
            /// 12 Uhr am Anreisetag
            /// </summary>
            [Display(Name = "AmAnk12Uhr", ResourceType = typeof(Beschriftung))] AmAnk12Uhr,
            /// <summary>
            /// 13 Uhr am Anreisetag
            /// </summary>
            [Display(Name = "AmAnk13Uhr", ResourceType = typeof(Beschriftung))] AmAnk13Uhr,
            /// <summary>
            /// 14 Uhr am Anreisetag
            /// </summary>
            [Display(Name = "AmAnk14Uhr", ResourceType = typeof(Beschriftung))] AmAnk14Uhr,
            /// <summary>
            /// 15 Uhr am Anreisetag
            /// </summary>
            [Display(Name = "AmAnk15Uhr", ResourceType = typeof(Beschriftung))] AmAnk15Uhr,
            /// <summary>
            /// 16 Uhr am Anreisetag
            /// </summary>
            [Display(Name = "AmAnk16Uhr", ResourceType = typeof(Beschriftung))] AmAnk16Uhr,
            /// <summary>
            /// 17 Uhr am Anreisetag
            /// </summary>
            [Display(Name = "AmAnk17Uhr", ResourceType = typeof(Beschriftung))] AmAnk17Uhr,
            /// <summary>
            /// 18 Uhr am Anreisetag
            /// </summary>
            [Display(Name = "AmAnk18Uhr", ResourceType = typeof(Beschriftung))] AmAnk18Uhr,
            /// <summary>
            /// 19 Uhr am Anreisetag
            /// </summary>
            [Display(Name = "AmAnk19Uhr", ResourceType = typeof(Beschriftung))] AmAnk19Uhr,
            /// <summary>
            /// 20 Uhr am Anreisetag
            /// </summary>
            [Display(Name = "AmAnk20Uhr", ResourceType = typeof(Beschriftung))] AmAnk20Uhr,
            /// <summary>
            /// 21 Uhr am Anreisetag
            /// </summary>
            [Display(Name = "AmAnk21Uhr", ResourceType = typeof(Beschriftung))] AmAnk21Uhr,
            /// <summary>
            /// 22 Uhr am Anreisetag
            /// </summary>
            [Display(Name = "AmAnk22Uhr", ResourceType = typeof(Beschriftung))] AmAnk22Uhr,
            /// <summary>
            /// 23 Uhr am Anreisetag
            /// </summary>
            [Display(Name = "AmAnk23Uhr", ResourceType = typeof(Beschriftung))] AmAnk23Uhr,
            /// <summary>
            /// 24 Uhr am Anreisetag
            /// </summary>
            [Display(Name = "AmAnk24Uhr", ResourceType = typeof(Beschriftung))] AmAnk24Uhr
        }

        /// <summary>
        /// Gibt die Buchungsart im Hotel an. Diese Einstellung ist dann relevant wenn im Hotel-Backend die Direkte-Buchung verwendet wird.
        /// </summary>
        public enum EnumBuchungsart
        {
            /// <summary>
            /// Buchungen können zwischen garantierter und nicht garantierter Buchung gewählt werden
            /// </summary>
            [Display(Name = "Buchungsart_Beides", ResourceType = typeof(Beschriftung))] Beides = 0,

            /// <summary>
            /// Buchungen können nur als garantiert erfasst werden
            /// </summary>
            [Display(Name = "Buchungsart_Garantiert", ResourceType = typeof(Beschriftung))] Garantiert = 1,

            /// <summary>
            /// Keine Angabe gibt Standardeinstellung "Garantiert"
            /// </summary>
            [Display(Name = "Buchungsart_KeineAngabe", ResourceType = typeof(Beschriftung))] KeineAngabe = 2
        }

        /// <summary>
        /// Gibt die Art der Garantie an, die das Hotel verwendet.
        /// </summary>
        public enum EnumBuchungsgarantie
        {
            /// <summary>
            /// Kreditkarte
            /// </summary>
            [Display(Name = "GarantieArt_Kreditkarte", ResourceType = typeof(Beschriftung))] Kreditkarte = 0,
            /// <summary>
            /// Kreditkarte oder Anzahlung
            /// </summary>
            [Display(Name = "GarantieArt_KreditkarteAnzahlung", ResourceType = typeof(Beschriftung))] KreditkarteOderAnzahlung = 1,
            /// <summary>
            /// Anzahlung
            /// </summary>
            [Display(Name = "GarantieArt_Anzahlung", ResourceType = typeof(Beschriftung))] Anzahlung = 2
        }

        /// <summary>
        /// Type of the deposit, shown with the labels "EuroZeichen" and "%". Numbering starts at 1,
        /// so default(EnumAnzahlungArt) is not a member. The property initializer covers this for
        /// new instances.
        /// </summary>
        public enum EnumAnzahlungArt
        {
            /// <summary>
            /// Value 1. Stored values depend on this explicit number, so renaming the member is
            /// harmless but renumbering it is not.
            /// </summary>
            [Display(Name = "EuroZeichen", ResourceType = typeof(Beschriftung))] Euro = 1,
            /// <summary>
            /// No ResourceType is set, so the name "%" is used as the literal label in every
            /// language instead of being looked up in Beschriftung.
            /// </summary>
            [Display(Name = "%")] Prozent = 2
        }

        /// <summary>
        /// Gibt an, ob und auf welche Art der Gast auf einen bestimmten Zeitraum oder Zimmerkategorie hingewiesen wird im Falle er eine Budchung durchführen will, welche kann im Hotel für den geforderten Zeitraum erfolgen kann.
        /// </summary>
        public enum EnumKomplettauslastung
        {
            /// <summary>
            /// Auf eine Anfragemöglichkeit hinweisen, ohne Kalender
            /// </summary>
            [Display(Name = "Komplettauslastung_Anfrage", ResourceType = typeof(Beschriftung))] Anfrage = 0,
            /// <summary>
            /// Kalender anzeigen, ohne auf die Anfragemöglichkeit hinzuweisen
            /// </summary>
            [Display(Name = "Komplettauslastung_Kalender", ResourceType = typeof(Beschriftung))] Plan = 1,
            /// <summary>
            /// Auf sowohl Anfragemöglichkeit als auch Kalender hinweisen
            /// </summary>
            [Display(Name = "Komplettauslastung_Beides", ResourceType = typeof(Beschriftung))] Beides = 2,
            /// <summary>
            /// Keine Informationen zeigen
            /// </summary>
            [Display(Name = "Komplettauslastung_Keine", ResourceType = typeof(Beschriftung))] Keine = 3
        }

        /// <summary>
        /// Gibt an, in welcher Reihenfolge die Seiten nach der Angebotsauswahl angezeigt werden sollen.
        /// </summary>
        public enum EnumReihenfolgeBuchungsvorgang
        {
            /// <summary>
            /// Es sollen zuerst alle Kategorieseiten gezeigt werden, erst dann Extraleistungen
            /// </summary>
            AlleKategorienDannExtraleistung,
            /// <summary>
            /// Es sollen direkt nach jeder Kategorie die Extraleistungsseite angzeigt werden
            /// </summary>
            KategorieUndExtraleistungProZimmer
        }

        /// <summary>
        /// Gibt an, nach welchen Kriterien die Kategorien sortiert werden sollen.
        /// </summary>
        public enum EnumSortierung
        {
            /// <summary>
            /// Kategorien werden nach dem günstigstem Preis sortiert
            /// </summary>
            [Display(Name = "SortierungVerfuegbarkeiten_Guenstig", ResourceType = typeof(Beschriftung))] Guenstigste = 0,
            /// <summary>
            /// Kategorien werden nach dem teuersten Preis sortiert
            /// </summary>
            [Display(Name = "SortierungVerfuegbarkeiten_Teuer", ResourceType = typeof(Beschriftung))] Teuerste = 1,
            /// <summary>
            /// Kategorien werden keiner Sortierung unterzogen
            /// </summary>
            [Display(Name = "SortierungVerfuegbarkeiten_Keine", ResourceType = typeof(Beschriftung))] Keine = 2
        }

        /// <summary>
        /// Gibt das Design der Home-Seite an.
        /// </summary>
        public enum EnumDesign
        {
            /// <summary>
            /// Standarddesign, dass in allen bisherigen IBEs verwendet wurde.
            /// </summary>
            [Display(Name = "DesignStandard", ResourceType = typeof(Beschriftung))] Standard = 0,
            /// <summary>
            /// Kachel-Design, mit mehreren optionalen Bildern im Hintergrund
            /// </summary>
            [Display(Name = "DesignKacheln", ResourceType = typeof(Beschriftung))] Kacheln = 1
        }

        /// <summary>
        /// Number of rooms, where each value equals the count it stands for (eins = 1 through fuenf
        /// = 5). This makes a cast to int give the count directly. There is no 0 member, which is
        /// why the properties of this type have initializers.
        /// </summary>
        public enum EnumZimmer
        {
            /// <summary>
            /// The label is the literal digit without ResourceType, so it is not translated. The
            /// same applies to the other members.
            /// </summary>
            [Display(Name = "1")] eins = 1,
            /// <summary>
            /// Value 2. Keep the value equal to the count it represents.
            /// </summary>
            [Display(Name = "2")] zwei = 2,
            /// <summary>
            /// Value 3. Keep the value equal to the count it represents.
            /// </summary>
            [Display(Name = "3")] drei = 3,
            /// <summary>
            /// Value 4. Keep the value equal to the count it represents.
            /// </summary>
            [Display(Name = "4")] vier = 4,
            /// <summary>
            /// Value 5, the largest number of rooms offered. A larger maximum needs a new member
            /// whose value equals its count.
            /// </summary>
            [Display(Name = "5")] fuenf = 5
        }
    }
}
