/*
 * Defines the data shapes for a reservation as it is shown and edited in the administration area,
 * plus two XML envelopes for a card exchange. Reservierung is the root record: it holds stay
 * dates, guest counts, prices, two billing addresses, payment details and cancellation settings,
 * and it owns lists of Extraleistung, Gast, Preis, Geschenk and Wunsch items. No type here
 * contains logic, so every value is filled and read by outside code. The Display attributes only
 * supply label keys that are looked up in the resource class Translation.Admin.Beschriftung.
 * KreditkarteRequest and KreditkarteResponse map to request and response XML roots through
 * System.Xml.Serialization attributes.
 */
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using static IxneDex.BusinessLayer.Admin.Rabatte.HotDeal;
using static IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.Verwaltung
{
    /// <summary>
    /// Every member is an auto-property with no initializer. A new instance therefore has null
    /// strings and lists, zero numbers and enums, false flags and DateTime.MinValue dates. Callers
    /// must assign L_E, L_G, L_P, L_Ges and L_W before adding to them or enumerating them.
    /// </summary>
    public class Reservierung
    {
        // Reservierung
        public Guid Id { get; set; }
        public Guid VId { get; set; }
        public Guid KId { get; set; }
        public Guid AId { get; set; }
        [Display(Name = "RateBezeichnung", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sRate { get; set; }
        public string sHotelId { get; set; }
        public string sHotelEmail { get; set; }
        public string sKMap { get; set; }
        public string sVMap { get; set; }
        public string sAMap { get; set; }
        [Display(Name = "KategorieReservierung", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sKBez { get; set; }
        public string sKBes { get; set; }
        [Display(Name = "VerpflegungReservierung", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sVBez { get; set; }
        [Display(Name = "ArrangementReservierung", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sABez { get; set; }
        public string sABes { get; set; }
        [Display(Name = "Reservierungsnummer", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sResNr { get; set; }
        [Display(Name = "Reservierungscode", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sResCode { get; set; }
        public int iResZusatz { get; set; }
        /// <summary>
        /// The foreign-system id and number are kept as strings, so no numeric parsing or range
        /// check happens here.
        /// </summary>
        [Display(Name = "FremdsystemId", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sResIdFremd { get; set; }
        [Display(Name = "FremdsystemNummer", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sResNrFremd { get; set; }
        /// <summary>
        /// bStorno and StornoDatum are independent properties. Nothing here sets the date when the
        /// flag changes, so a record keeps DateTime.MinValue as its cancellation date unless a
        /// caller assigns one.
        /// </summary>
        [Display(Name = "Storniert", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public bool bStorno { get; set; }
        [Display(Name = "VormerkungAngebotmanager", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public bool bVormerkung { get; set; }
        /// <summary>
        /// VormerkungDatum has no Display attribute, and this class does not tie it to bVormerkung.
        /// </summary>
        public DateTime VormerkungDatum { get; set; }
        public bool bAenderung { get; set; }
        /// <summary>
        /// The dd.MM.yyyy pattern also applies in edit mode, so day 5 of month 1 renders as 05.01.
        /// followed by the four-digit year. The time part is still stored but is not shown.
        /// </summary>
        [Display(Name = "Anreise", ResourceType = typeof(Translation.Admin.Beschriftung)), DisplayFormat(DataFormatString = "{0:dd.MM.yyyy}", ApplyFormatInEditMode = true)]
        public DateTime Anreise { get; set; }
        /// <summary>
        /// Nothing here checks that Abreise comes after Anreise, so any night count derived from
        /// the two must be computed and validated by the caller.
        /// </summary>
        [Display(Name = "Abreise", ResourceType = typeof(Translation.Admin.Beschriftung)), DisplayFormat(DataFormatString = "{0:dd.MM.yyyy}", ApplyFormatInEditMode = true)]
        public DateTime Abreise { get; set; }
        [Display(Name = "AnzahlErwachsene", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public int iAnzErw { get; set; }
        /// <summary>
        /// iAnzKind is not linked to the age slots below. The class offers exactly ten age
        /// properties, so ages beyond the tenth cannot be held here, and unused slots stay 0.
        /// </summary>
        [Display(Name = "AnzahlKinder", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public int iAnzKind { get; set; }
        [Display(Name = "AlterKind1", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public int iAltK1 { get; set; }
        [Display(Name = "AlterKind2", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public int iAltK2 { get; set; }
        [Display(Name = "AlterKind3", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public int iAltK3 { get; set; }
        [Display(Name = "AlterKind4", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public int iAltK4 { get; set; }
        [Display(Name = "AlterKind5", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public int iAltK5 { get; set; }
        [Display(Name = "AlterKind6", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public int iAltK6 { get; set; }
        [Display(Name = "AlterKind7", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public int iAltK7 { get; set; }
        [Display(Name = "AlterKind8", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public int iAltK8 { get; set; }
        [Display(Name = "AlterKind9", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public int iAltK9 { get; set; }
        [Display(Name = "AlterKind10", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public int iAltK10 { get; set; }
        [Display(Name = "Buchungscode", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sBuchungscode { get; set; }
        [Display(Name = "Rabatt", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sRabatt { get; set; }
        /// <summary>
        /// The {0:n} format uses the current culture's group separator and decimal digits, so
        /// 1234.5 shows as 1,234.50 under en-US. It applies in edit mode as well.
        /// </summary>
        [Display(Name = "PreisUebernachtung", ResourceType = typeof(Translation.Admin.Beschriftung)), DisplayFormat(DataFormatString = "{0:n}", ApplyFormatInEditMode = true)]
        public double dPreisNaechte { get; set; }
        [Display(Name = "PreisVerpflegung", ResourceType = typeof(Translation.Admin.Beschriftung)), DisplayFormat(DataFormatString = "{0:n}", ApplyFormatInEditMode = true)]
        public double dPreisVerpf { get; set; }
        /// <summary>
        /// Nothing here sums the L_E prices into dPreisExtra or the L_P amounts into dPreisNaechte.
        /// The totals and the list items can differ unless the caller keeps them aligned.
        /// </summary>
        [Display(Name = "PreisExtraleistung", ResourceType = typeof(Translation.Admin.Beschriftung)), DisplayFormat(DataFormatString = "{0:n}", ApplyFormatInEditMode = true)]
        public double dPreisExtra { get; set; }
        [Display(Name = "Waehrung", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public EnumWaehrung enumWaehrung { get; set; }
        /// <summary>
        /// The salutation is held twice, as free text here and as EnumAnrede below. The class does
        /// not convert between the two, so code that edits one must update the other if both are
        /// read.
        /// </summary>
        [Display(Name = "Anrede", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sReAnrede { get; set; }
        public EnumAnrede enumRechnungAnrede { get; set; }
        [Display(Name = "Vorname", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sReVorname { get; set; }
        [Display(Name = "Nachname", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sReNachname { get; set; }
        [Display(Name = "Firma", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sReFirma { get; set; }
        [Display(Name = "Titel", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sReTitel { get; set; }
        [Display(Name = "Straße", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sReStrasse { get; set; }
        [Display(Name = "Plz", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sRePlz { get; set; }
        [Display(Name = "Ort", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sReOrt { get; set; }
        /// <summary>
        /// Both country properties use the Land label. The property a view binds to decides whether
        /// the enum or the free text is shown, and the two are not kept in step.
        /// </summary>
        [Display(Name = "Land", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public EnumLand enumReLand { get; set; }
        [Display(Name = "Land", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sReLand { get; set; }
        [Display(Name = "Telefon", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sReTelefon { get; set; }
        [Display(Name = "Fax", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sReFax { get; set; }
        [Display(Name = "Email", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sReEmail { get; set; }
        /// <summary>
        /// The second address block mirrors the first but has no Titel, Telefon, Fax or Email
        /// fields.
        /// </summary>
        [Display(Name = "Anrede", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sRe2Anrede { get; set; }
        public EnumAnrede enumRechnung2Anrede { get; set; }
        [Display(Name = "Vorname", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sRe2Vorname { get; set; }
        [Display(Name = "Nachname", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sRe2Nachname { get; set; }
        [Display(Name = "Firma", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sRe2Firma { get; set; }
        [Display(Name = "Straße", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sRe2Strasse { get; set; }
        [Display(Name = "Plz", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sRe2Plz { get; set; }
        [Display(Name = "Ort", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sRe2Ort { get; set; }
        [Display(Name = "Land", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public EnumLand enumRe2Land { get; set; }
        [Display(Name = "Land", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sRe2Land { get; set; }
        [Display(Name = "Sonderwuensche", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sSonderwuensche { get; set; }
        [Display(Name = "Newsletter", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public bool bNewsletter { get; set; }
        [Display(Name = "Quelle", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sQuelle { get; set; }
        [Display(Name = "Buchungsdatum", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public DateTime Buchungsdatum { get; set; }
        [Display(Name = "KreditkarteInhaber", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sKKInhaber { get; set; }
        [Display(Name = "KreditkarteGueltigBis", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public DateTime KKGueltigBis { get; set; }
        /// <summary>
        /// Payment ids, tokens and card amounts are stored as plain strings. sKKBetrag and
        /// sKKBetragZimmer are not numbers, so comparing them with the double price fields requires
        /// parsing by the caller.
        /// </summary>
        public string sHobexTransactionId { get; set; }
        public string sHobexCheckoutId { get; set; }
        public string sSixToken { get; set; }
        public string sTokenKKCvv { get; set; }
        public string sTokenKK { get; set; }
        public string sKKTyp { get; set; }
        public string sKKBetrag { get; set; }
        public string sKKBetragZimmer { get; set; }
        /// <summary>
        /// sKKWaehrung is a string separate from enumWaehrung, and this class does not check that
        /// the two agree.
        /// </summary>
        public string sKKWaehrung { get; set; }
        [Display(Name = "Buchungsgarantie", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sBuchungsgarantie { get; set; }
        [Display(Name = "Vorauszahlung", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sVorauszahlung { get; set; }
        /// <summary>
        /// The cancellation deadline exists both as this text and as the DateTime Stornofrist
        /// further down, and the two are set independently.
        /// </summary>
        [Display(Name = "Stornofrist", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sStornofrist { get; set; }
        [Display(Name = "KreditkartennummerSicherheitscode", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sLinkKK { get; set; }
        [Display(Name = "Bezahlt", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public bool bBezahlt { get; set; }
        /// <summary>
        /// sXml holds XML as a string. Nothing in this class parses or validates it.
        /// </summary>
        public string sXml { get; set; }
        [Display(Name = "GutscheinNummer", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sGutscheinNummer { get; set; }
        [Display(Name = "GutscheinBetrag", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public double dGutscheinBetrag { get; set; }
        [Display(Name = "StornoDatum", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public DateTime StornoDatum { get; set; }
        public List<Extraleistung> L_E { get; set; }
        public List<Gast> L_G { get; set; }
        /// <summary>
        /// L_P pairs dates with amounts through Preis. No ordering or uniqueness of dates is
        /// enforced here.
        /// </summary>
        public List<Preis> L_P { get; set; }
        public List<Geschenk> L_Ges { get; set; }
        public List<Wunsch> L_W { get; set; }

        /// <summary>
        /// The offer, guarantee, down-payment and surcharge settings below have no Display
        /// attributes. Views asking for their display name therefore fall back to the property
        /// name.
        /// </summary>
        public EnumAngebotArt enumAngebotArt { get; set; }
        public DateTime Stornofrist { get; set; }
        public bool bGarantie { get; set; }
        public EnumGarantie enumGarantie { get; set; }
        public double dAnzahlung { get; set; }
        public bool bVerpfBuchPflicht { get; set; }
        public EnumZuschlagTyp enumZuschlagTyp { get; set; }
    }
    /// <summary>
    /// Geschenk and Wunsch share the same shape: an Id, a second Guid, the sMap string, a label and
    /// an active flag. bAktiv is only stored and is not applied anywhere in these types.
    /// </summary>
    public class Geschenk
    {
        //Geschenk
        public Guid Id { get; set; }
        public Guid GId { get; set; }
        public string sMap { get; set; }
        [Display(Name = "Bezeichnung", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sBez { get; set; }
        public bool bAktiv { get; set; }
    }
    public class Wunsch
    {
        //Wunsch
        public Guid Id { get; set; }
        public Guid WId { get; set; }
        public string sMap { get; set; }
        [Display(Name = "Bezeichnung", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sBez { get; set; }
        public bool bAktiv { get; set; }
    }
    /// <summary>
    /// dPreis and dEinzelpreis are both stored beside enumPreisArt, but nothing here derives one
    /// from the other or caps iAnzahl at iMengeMax. For example, iAnzahl 3 with dEinzelpreis 10
    /// does not by itself set dPreis to 30.
    /// </summary>
    public class Extraleistung
    {
        //Extraleistung
        public Guid Id { get; set; }
        public Guid EId { get; set; }
        public string sMap { get; set; }
        [Display(Name = "Anzahl", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public int iAnzahl { get; set; }
        [Display(Name = "Bezeichnung", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sBez { get; set; }
        public double dPreis { get; set; }
        public double dEinzelpreis { get; set; }
        public EnumPreisgestaltung enumPreisArt { get; set; }
        public int iMengeMax { get; set; }
        public string sBes { get; set; }
    }
    /// <summary>
    /// sGeburtstag is a string, so any text is accepted and no date parsing happens here. iNummer
    /// is plain data with no uniqueness rule in this class.
    /// </summary>
    public class Gast
    {
        //Gast
        public Guid Id { get; set; }
        [Display(Name = "Anrede", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sAnrede { get; set; }
        public EnumAnrede enumAnrede { get; set; }
        [Display(Name = "Vorname", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sVorname { get; set; }
        [Display(Name = "Nachname", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sNachname { get; set; }
        [Display(Name = "Email", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sEmail { get; set; }
        [Display(Name = "Geburtsdatum", ResourceType = typeof(Translation.Admin.Beschriftung))]
        public string sGeburtstag { get; set; }
        public int iNummer { get; set; }
    }
    /// <summary>
    /// Pairs a DateTime with an amount, and the time part is kept exactly as assigned.
    /// </summary>
    public class Preis
    {
        // Preis
        public DateTime Datum { get; set; }
        public double dPreis { get; set; }
    }

    /// <summary>
    /// XmlRoot names the outer element request, and each XmlElement attribute fixes its child
    /// element name regardless of the C# property name. Renaming a property leaves the XML
    /// unchanged, while editing an attribute string changes it.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlRoot("request")]
    public class KreditkarteRequest
    {
        /// <summary>
        /// XmlSerializer omits null string members by default. Setting every property to an empty
        /// string makes it write each element, as an empty tag when nothing else is assigned.
        /// XmlSerializer also needs this parameterless constructor to create instances.
        /// </summary>
        public KreditkarteRequest()
        {
            sId = "";
            sTokenKreditkarte = "";
            sTokenCvv = "";
            sName = "";
            sEmail = "";
            sSchluessel = "";
            sSprache = "";
        }
        [System.Xml.Serialization.XmlElement("merchantId")]
        public string sId { get; set; }
        [System.Xml.Serialization.XmlElement("aliasCC")]
        public string sTokenKreditkarte { get; set; }
        [System.Xml.Serialization.XmlElement("aliasCVV")]
        public string sTokenCvv { get; set; }
        [System.Xml.Serialization.XmlElement("userName")]
        public string sName { get; set; }
        [System.Xml.Serialization.XmlElement("userEmail")]
        public string sEmail { get; set; }
        /// <summary>
        /// The SHASign element carries whatever sSchluessel holds. This class computes nothing for
        /// it, so the caller must fill it before serializing.
        /// </summary>
        [System.Xml.Serialization.XmlElement("SHASign")]
        public string sSchluessel { get; set; }
        [System.Xml.Serialization.XmlElement("language")]
        public string sSprache { get; set; }
    }
    /// <summary>
    /// There is no constructor, so after deserialization a missing url or errorCode element leaves
    /// sLink or sError null. Callers reading the result should test both for null.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlRoot("response")]
    public class KreditkarteResponse
    {
        [System.Xml.Serialization.XmlElement("url")]
        public string sLink { get; set; }
        [System.Xml.Serialization.XmlElement("errorCode")]
        public string sError { get; set; }
    }
}
