/*
 * Plain data holders with no logic beyond two computed properties: IBE is a root object that
 * callers fill and read, carrying flat settings, person and address fields, and lists of nested
 * objects. The nesting runs IBE to BuchbareZimmer to Zimmer to RatenArrangement to Raten to Preis,
 * alongside lists of Arrangement entries, per-day, per-category availability entries and a
 * BrowserData object. Every class declares a public parameterless constructor and no list property
 * has an initializer, so each list starts null and a reader must check for that, as
 * BuchenMehrererZimmer does. The only computed members are BuchenMehrererZimmer, which counts
 * active entries, and ZimmerDatenbank.KategorieId, which mirrors Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Data;
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography;
using Newtonsoft.Json;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin.Verwaltung;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;

namespace IxneDex.BusinessLayer.IBE.V5
{
    /// <summary>
    /// Root holder that adds its own properties to those inherited from AktiveSprachen. None of its
    /// setters checks or derives anything, so related values must be kept consistent by whoever
    /// writes them.
    /// </summary>
    public class IBE : AktiveSprachen
    {
        public string sPreisInfo { get; set; }

        public bool bBezeichnungPersonen { get; set; }
        public bool bAngebotdetailsImmerAnzeigen { get; set; }
        public bool bWetterAusblenden { get; set; }

        public string sDesign { get; set; }
        public string sKategorieId { get; set; }
        /// <summary>
        /// enumSchritt and iSchritt at 63 are independent properties; nothing here keeps them in
        /// step, so code that moves one must move the other itself.
        /// </summary>
        public EnumIbeSchritt enumSchritt { get; set; }
        public string sHotelbild { get; set; }
        public string sHauptbild { get; set; }
        public string sResponsivesBild { get; set; }

        /// <summary>
        /// Anreise and Abreise start as default(DateTime), which is DateTime.MinValue, and nothing
        /// checks their order. iAnzahlNaechte at 98 is stored separately and is not computed from
        /// them.
        /// </summary>
        public DateTime Anreise { get; set; }
        public DateTime Abreise { get; set; }


        public string sLatitude { get; set; }
        public string sLongitude { get; set; }

        /// <summary>
        /// These totals are not summed from List_BuchbareZimmer; they hold whatever was last
        /// written.
        /// </summary>
        public int iGesamtErwachsene { get; set; }
        public int iGesamtKinder { get; set; }
        /// <summary>
        /// Computed on every read and has no setter. Example: three entries with two active gives
        /// true; one active and two inactive gives false; a null or empty list gives false.
        /// </summary>
        public bool BuchenMehrererZimmer
        {
            get
            {
                // The list has no initializer, so it can be null. Without this check, Where would
                // throw ArgumentNullException instead of returning false.
                if (this.List_BuchbareZimmer != null)
                {
                    // Counts only entries whose bAktiv is true, so inactive rooms left in the list
                    // do not count. The whole list is walked even after a second active entry is
                    // found.
                    if (List_BuchbareZimmer.Where(x => x.bAktiv == true).Count() > 1)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public EnumReihenfolgeBuchungsvorgang enumReihenfolgeBuchungsvorgang { get; set; }


        /// <summary>
        /// Guid default is Guid.Empty until set.
        /// </summary>
        public Guid KontingentId { get; set; }
        public string sBuchungsCode { get; set; }
        /// <summary>
        /// This flag is stored separately from sBuchungsCode and is not derived from whether that
        /// string is filled.
        /// </summary>
        public Boolean bBuchungsCodeVorhanden { get; set; }
        public Boolean bZurueck { get; set; }
        public int iSchritt { get; set; }

        public string sLogo { get; set; }
        public string sHomepage { get; set; }
        public EnumLand enumHotelLand { get; set; }

        public bool bKorrektur { get; set; }

        public string sHotelId { get; set; }
        public string sUser { get; set; }
        public string sSprache { get; set; }
        public string sQuelle { get; set; }
        public string sQuelleKunde { get; set; }
        public EnumDesign enumDesign { get; set; }
        public Boolean bNurAnfrage { get; set; }
        public string sXml { get; set; }
        public DateTime DateTime_Kalender { get; set; }
        public DateTime DateTime_KalenderStart { get; set; }

        public string sReservierungsNr { get; set; }
        public string sReservierungsCode { get; set; }

        public string sFremdsystemReservierungId { get; set; }
        public string sFremdsystemReservierungNr { get; set; }

        public string sArrangementId { get; set; }
        public string sArrangementMapping { get; set; }
        public bool bNoArrangement { get; set; }


        public int iMaxAlterKind { get; set; }
        public int iAnzahlKinderZusaetzlichMax { get; set; }
        public int iAnzahlErwachseneMax { get; set; }
        public int iAnzahlErwachseneMin { get; set; }
        public int iAnzahlZimmerMax { get; set; }
        public int iAnzahlNaechte { get; set; }
        /// <summary>
        /// The currency enum and the symbol string at 100 are independent; changing one does not
        /// update the other.
        /// </summary>
        public EnumWaehrung enumWaehrung { get; set; }
        public string sWaehrungSymbol { get; set; }

        public EnumKomplettauslastung enumKomplett { get; set; }
        public EnumFristNichtGarantierteBuchung enumFristNGarBuchung { get; set; }
        public EnumBuchungsart enumBuchungsart { get; set; }
        public EnumBuchungsgarantie enumGarantie { get; set; }
        public EnumAnzahlungArt enumAnzArt { get; set; }
        public EnumZimmer enumZimmerMeldung { get; set; }
        public EnumSprache enumSprache { get; set; }
        public double dAnzahlung { get; set; }
        public string sBuchungsbedingung { get; set; }
        public Boolean bLizenzGarantie { get; set; }
        public bool bGarantiePflicht { get; set; }

        public bool bVoucher { get; set; }
        /// <summary>
        /// Voucher number, amount and error text are three separate fields. Clearing the number
        /// does not reset the amount or the error.
        /// </summary>
        public string sGutscheinNr { get; set; }
        public double dGutscheinBetrag { get; set; }
        public string sGutscheinFehler { get; set; }

        public Boolean bZahlungPflicht { get; set; }
        public Boolean bZahlungOption { get; set; }
        public Boolean bBezahlt { get; set; }

        public Boolean bAdyenAktiv { get; set; }
        public string sAdyenMerchantId { get; set; }
        public string sAdyenOrderId { get; set; }
        public double dAdyenBetrag { get; set; }
        public string sAdyenWaehrung { get; set; }
        /// <summary>
        /// Each card flag is its own boolean, with no shared enum or list, so adding a card type
        /// means adding a property here and in every place that reads these flags.
        /// </summary>
        public Boolean bKK_DinersClub { get; set; }
        public Boolean bKK_Discover { get; set; }
        public Boolean bKK_Mastercard { get; set; }
        public Boolean bKK_AmericanExpress { get; set; }
        public Boolean bKK_Maestro { get; set; }
        public Boolean bKK_Bancontact { get; set; }
        public Boolean bKK_Jcb { get; set; }
        public Boolean bKK_Visa { get; set; }
        public Boolean bKK_UnionPay { get; set; }


        /// <summary>
        /// From here on, each field comes as a triple with the same stem: two booleans with the
        /// suffixes SB and PF, and an int Index. The class keeps no link between the three, so
        /// adding a field means adding all of them.
        /// </summary>
        public Boolean bAnredeSB { get; set; }
        public Boolean bAnredePF { get; set; }
        public int iAnredeIndex { get; set; }
        public Boolean bTitelSB { get; set; }
        public Boolean bTitelPF { get; set; }
        public int iTitelIndex { get; set; }
        public Boolean bVornameSB { get; set; }
        public Boolean bVornamePF { get; set; }
        public int iVornameIndex { get; set; }
        public Boolean bNachnameSB { get; set; }
        public Boolean bNachnamePF { get; set; }
        public int iNachnameIndex { get; set; }
        public Boolean bFirmaSB { get; set; }
        public Boolean bFirmaPF { get; set; }
        public int iFirmaIndex { get; set; }
        public Boolean bStrasseSB { get; set; }
        public Boolean bStrassePF { get; set; }
        public int iStrasseIndex { get; set; }
        public Boolean bPlzSB { get; set; }
        public Boolean bPlzPF { get; set; }
        public int iPlzIndex { get; set; }
        public Boolean bOrtSB { get; set; }
        public Boolean bOrtPF { get; set; }
        public int iOrtIndex { get; set; }
        public Boolean bLandSB { get; set; }
        public Boolean bLandPF { get; set; }
        public int iLandIndex { get; set; }
        public Boolean bTelefonSB { get; set; }
        public Boolean bTelefonPF { get; set; }
        public int iTelefonIndex { get; set; }
        public Boolean bFaxSB { get; set; }
        public Boolean bFaxPF { get; set; }
        public int iFaxIndex { get; set; }
        public Boolean bEmailSB { get; set; }
        public Boolean bEmailPF { get; set; }
        public int iEmailIndex { get; set; }

        /// <summary>
        /// Same triple pattern for a second group of five fields; it includes Geburtsdatum, which
        /// the first group lacks.
        /// </summary>
        public Boolean bGastAnredeSB { get; set; }
        public Boolean bGastAnredePF { get; set; }
        public int iGastAnredeIndex { get; set; }
        public Boolean bGastVornameSB { get; set; }
        public Boolean bGastVornamePF { get; set; }
        public int iGastVornameIndex { get; set; }
        public Boolean bGastNachnameSB { get; set; }
        public Boolean bGastNachnamePF { get; set; }
        public int iGastNachnameIndex { get; set; }
        public Boolean bGastEmailSB { get; set; }
        public Boolean bGastEmailPF { get; set; }
        public int iGastEmailIndex { get; set; }
        public Boolean bGastGeburtsdatumSB { get; set; }
        public Boolean bGastGeburtsdatumPF { get; set; }
        public int iGastGeburtsdatumIndex { get; set; }

        /// <summary>
        /// Same triple pattern for eight fields. This group has no Titel, Telefon, Fax or Email
        /// entries, unlike the group starting at 139.
        /// </summary>
        public Boolean bRechnungAnredeSB { get; set; }
        public Boolean bRechnungAnredePF { get; set; }
        public int iRechnungAnredeIndex { get; set; }
        public Boolean bRechnungVornameSB { get; set; }
        public Boolean bRechnungVornamePF { get; set; }
        public int iRechnungVornameIndex { get; set; }
        public Boolean bRechnungNachnameSB { get; set; }
        public Boolean bRechnungNachnamePF { get; set; }
        public int iRechnungNachnameIndex { get; set; }
        public Boolean bRechnungFirmaSB { get; set; }
        public Boolean bRechnungFirmaPF { get; set; }
        public int iRechnungFirmaIndex { get; set; }
        public Boolean bRechnungStrasseSB { get; set; }
        public Boolean bRechnungStrassePF { get; set; }
        public int iRechnungStrasseIndex { get; set; }
        public Boolean bRechnungPlzSB { get; set; }
        public Boolean bRechnungPlzPF { get; set; }
        public int iRechnungPlzIndex { get; set; }
        public Boolean bRechnungOrtSB { get; set; }
        public Boolean bRechnungOrtPF { get; set; }
        public int iRechnungOrtIndex { get; set; }
        public Boolean bRechnungLandSB { get; set; }
        public Boolean bRechnungLandPF { get; set; }
        public int iRechnungLandIndex { get; set; }

        public string sBestellerVorname { get; set; }
        public string sBestellerNachname { get; set; }
        public string sBestellerFirma { get; set; }
        public string sBestellerTitel { get; set; }
        public string sBestellerStrasse { get; set; }
        public string sBestellerPlz { get; set; }
        public string sBestellerOrt { get; set; }
        /// <summary>
        /// No initializer, so a fresh object holds the zero value of EnumLand. Compare the Anrede
        /// property at 235, which is set explicitly.
        /// </summary>
        public EnumLand enumBestellerLand { get; set; }

        /// <summary>
        /// DataType attributes only tag the kind of value for code that reads DataAnnotations
        /// metadata. Assigning the property does not validate the string.
        /// </summary>
        [DataType(DataType.PhoneNumber)]
        public string sBestellerTelefon { get; set; }

        [DataType(DataType.PhoneNumber)]
        public string sBestellerFax { get; set; }

        [DataType(DataType.EmailAddress)]
        public string sBestellerEmail { get; set; }

        /// <summary>
        /// The initializer makes a new object start at KeineAngabe rather than at whatever member
        /// has value zero. The same applies to enumRechnungAnrede at 244.
        /// </summary>
        public IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede enumBestellerAnrede { get; set; }  = IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.KeineAngabe;

        public string sRechnungVorname { get; set; }
        public string sRechnungNachname { get; set; }
        public string sRechnungFirma { get; set; }
        public string sRechnungStrasse { get; set; }
        public string sRechnungPlz { get; set; }
        public string sRechnungOrt { get; set; }
        public EnumLand enumRechnungLand { get; set; }
        public IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede enumRechnungAnrede { get; set; }  = IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.KeineAngabe;

        public string sKKInhaber { get; set; }
        public string sKKGueltigBis { get; set; }

        /// <summary>
        /// Card transaction, token, type, amount and currency are all strings. The amount at 253 is
        /// text, not a number, so any arithmetic needs parsing first.
        /// </summary>
        public string sKKTransactionId { get; set; }
        public string sTokenKK { get; set; }
        public string sTokenKKCvv { get; set; }
        public string sKKTyp { get; set; }
        public string sKKBetrag { get; set; }
        public string sKKWaehrung { get; set; }


        public Boolean bArrSB { get; set; }
        public Boolean bBuchCodeSB { get; set; }
        public Boolean bNewsSB { get; set; }
        public Boolean bNews { get; set; }
        public Boolean bStornoSB { get; set; }
        public Boolean bDatenschutz { get; set; }
        public string sLinkDatenschutz { get; set; }
        public Boolean bAgb { get; set; }
        public string sLinkAgb { get; set; }
        public Boolean bBuchBed { get; set; }
        public string sLinkBuchBed { get; set; }
        public Boolean bInfoblatt { get; set; }
        public string sLinkInfoblatt { get; set; }
        public Boolean bStornoBed { get; set; }
        public string sLinkStornoBed { get; set; }

        public Boolean bKindSB { get; set; }

        /// <summary>
        /// Starts null, as do the other lists below. BuchenMehrererZimmer reads this list and
        /// treats null as no rooms.
        /// </summary>
        public List<BuchbareZimmer> List_BuchbareZimmer { get; set; }
        public List<Ausstattung> List_Ausstattung { get; set; }
        public List<Arrangement> List_Arrangement { get; set; }
        public List<IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen.ExtraleistungGruppe> List_ExtraleistungGruppe { get; set; }

        /// <summary>
        /// These fields form a separate block: flags, a text, a date, person counts and a night
        /// count. Nothing here ties them to Anreise, iGesamtErwachsene or iAnzahlNaechte.
        /// </summary>
        public Boolean bAbsageZimmer { get; set; }
        public Boolean bAbsage { get; set; }
        public Boolean bAbsageLinkDatum { get; set; }
        public string sAbsageText { get; set; }
        public DateTime AbsageAnreise { get; set; }
        public int iAbsagePersonen { get; set; }
        public int iAbsageKinderZusaetzlich { get; set; }
        /// <summary>
        /// Like the other lists in this file, this one starts null.
        /// </summary>
        public List<Monat> List_Monate { get; set; }
        public int iAbsageAnzahlNaechte { get; set; }
        public string sGoogleConversionTrackerId { get; set; }
        public string sGoogleConversionTrackerLabel { get; set; }
        public string sGoogleAnalytics { get; set; }
        public string sGoogleUniversalAnalytics { get; set; }
        public string sGoogleTagManager { get; set; }
        public string sFacebookKey { get; set; }
        public string sEtrackerKey { get; set; }
        public string sMyhotelshopKey { get; set; }
        public string sMyhotelshopApiKey { get; set; }
        public string sMyhotelshopUserId { get; set; }
        public string sDomain { get; set; }
        public string sHotelname { get; set; }
        public string sStrasse { get; set; }
        public string sPlzOrt { get; set; }
        public string sTelefon { get; set; }
        public string sEmail { get; set; }


        public Boolean bAllianz { get; set; }
        public Boolean bErvAt { get; set; }
        public Boolean bErvDe { get; set; }
        public string sStornoVersAgentNr { get; set; }
        public string sSonderwuensche { get; set; }

        /// <summary>
        /// Totals exist at this level, per BuchbareZimmer at 424 and per Raten at 542. Nothing in
        /// these classes sums one level into another.
        /// </summary>
        public double dGesamtpreis { get; set; }
        public double dGesamtpreisRabatt { get; set; }

        /// <summary>
        /// Each entry pairs a category Guid with a date and a count. Nothing prevents two entries
        /// for the same category and date.
        /// </summary>
        public List<VerfuegbarkeitProTagProKategorie> List_Verfuegbarkeiten { get; set; }

        public Allianz.AllianzIBE AllianzIBE { get; set; }

        public BrowserData BrowserData { get; set; }

        /// <summary>
        /// Chains to the base parameterless constructor. Beyond that, only the property
        /// initializers at 235 and 244 run.
        /// </summary>
        public IBE() : base() { }
    }


    /// <summary>
    /// All values are strings, including Height and Width, so numeric comparisons need parsing.
    /// </summary>
    public class BrowserData
    {
        public string Browser { get; set; }

        public string BrowserName { get; set; }
        public string BrowserVersion { get; set; }
        public string BrowserLanguage { get; set; }
        public string Platform { get; set; }
        public string UserAgent { get; set; }

        public string Height { get; set; }
        public string Width { get; set; }

        public BrowserData() { }
    }


    /// <summary>
    /// One availability figure for one category on one day. It uses the Guid that ZimmerDatenbank
    /// exposes as KategorieId.
    /// </summary>
    public class VerfuegbarkeitProTagProKategorie
    {
        public Guid KategorieId { get; set; }
        public DateTime DateTime_Datum { get; set; }
        public int iVerfuegbarkeit { get; set; }

        public VerfuegbarkeitProTagProKategorie() { }
    }


    /// <summary>
    /// Arrangement option with its own min, standard and max values at 359 to 361. No check keeps
    /// iMin at or below iStd, or iStd at or below iMax.
    /// </summary>
    public class Arrangement
    {
        public Guid Id { get; set; }
        public int iSortierung { get; set; }
        public string sBezeichnung { get; set; }
        public string sBeschreibung { get; set; }
        public int iMin { get; set; }
        public int iStd { get; set; }
        public int iMax { get; set; }
        public string sMapping { get; set; }
        public EnumPreisgestaltungMin enumPreisgestaltung { get; set; }

        /// <summary>
        /// Seven independent weekday flags. All false is a valid state here, and no code in this
        /// class reacts to it.
        /// </summary>
        public bool bAnreiseMontag { get; set; }
        public bool bAnreiseDienstag { get; set; }
        public bool bAnreiseMittwoch { get; set; }
        public bool bAnreiseDonnerstag { get; set; }
        public bool bAnreiseFreitag { get; set; }
        public bool bAnreiseSamstag { get; set; }
        public bool bAnreiseSonntag { get; set; }

        /// <summary>
        /// Base night count, a flag and an extra-night count are separate.
        /// iAnzahlVerlaengerungsnaechte keeps its value even when bVerlaengerbar is false.
        /// </summary>
        public int iAnzahlNaechte { get; set; }
        public bool bVerlaengerbar { get; set; }
        public int iAnzahlVerlaengerungsnaechte { get; set; }

        public string sGueltigkeit { get; set; }

        public DateTime DateTime_Anreise { get; set; }

        public bool bOhneKinder { get; set; }

        /// <summary>
        /// Starts null until filled.
        /// </summary>
        public List<Bild> List_Bilder { get; set; }

        public Arrangement() { }

        /// <summary>
        /// Explicit values pin the numbers. Because 0 is ProPerson, an Arrangement whose
        /// enumPreisgestaltung was never set reads as ProPerson.
        /// </summary>
        public enum EnumPreisgestaltungMin
        {
            ProPerson = 0,
            ProZimmer = 1
        }
    }


    /// <summary>
    /// One entry per room in IBE.List_BuchbareZimmer. Only bAktiv is read by code in this file,
    /// through IBE.BuchenMehrererZimmer.
    /// </summary>
    public class BuchbareZimmer
    {
        /// <summary>
        /// Guid.Empty until set.
        /// </summary>
        public Guid VorherigeZimmerId { get; set; }
        public bool bAktiv { get; set; }
        public string sReservierungsNr { get; set; }
        public string sReservierungsCode { get; set; }
        public string sFremdsystemReservierungsNr { get; set; }
        public string sFremdsystemReservierungsCode { get; set; }
        /// <summary>
        /// Despite the s prefix, this property is declared int and defaults to 0.
        /// </summary>
        public int sFremdsystemReservierungsZusatz { get; set; }
        public int iAnzahlErwachsene { get; set; }
        /// <summary>
        /// Child ages sit in ten fixed properties rather than a list, so at most ten children per
        /// room can be carried. Nothing ties iAnzahlKinder to how many age slots are filled, and
        /// unused slots read 0.
        /// </summary>
        public int iAnzahlKinder { get; set; }
        public int iAlterKind1 { get; set; }
        public int iAlterKind2 { get; set; }
        public int iAlterKind3 { get; set; }
        public int iAlterKind4 { get; set; }
        public int iAlterKind5 { get; set; }
        public int iAlterKind6 { get; set; }
        public int iAlterKind7 { get; set; }
        public int iAlterKind8 { get; set; }
        public int iAlterKind9 { get; set; }
        public int iAlterKind10 { get; set; }
        public int iNrZi { get; set; }

        /// <summary>
        /// DateTime.MinValue is the same as default(DateTime); the initializer only spells out the
        /// starting value.
        /// </summary>
        public DateTime DateTime_Buchungsdatum { get; set; } = DateTime.MinValue;
        public DateTime DateTime_DatumLetzteAenderung { get; set; } = DateTime.MinValue;



        public string sSonderwuensche { get; set; }
        public double dGesamtpreis { get; set; }
        public double dGesamtpreisRabatt { get; set; }
        public string sStornoVersLink { get; set; }

        /// <summary>
        /// All lists here start null. GeschenkId at 433 and WunschId at 435 are separate Guids and
        /// are not checked against the entries in List_Geschenke or List_Wuensche.
        /// </summary>
        public List<Zimmer> List_Zimmer { get; set; }
        public List<Extraleistung> List_Extraleistungen { get; set; }
        public List<Verpflegung> List_Verpflegungen { get; set; }
        public List<Gast> List_Gaeste { get; set; }
        public List<Geschenk> List_Geschenke { get; set; }
        public Guid GeschenkId { get; set; }
        public List<Wunsch> List_Wuensche { get; set; }
        public Guid WunschId { get; set; }

        /// <summary>
        /// The headings and multi-select flags for the two lists are plain values; nothing here
        /// enforces single selection when a Mehrfachauswahl flag is false.
        /// </summary>
        public string sGeschenkUeberschrift { get; set; }
        public bool bGeschenkMehrfachauswahl { get; set; }
        public string sWunschUeberschrift { get; set; }
        public bool bWunschMehrfachauswahl { get; set; }

        /// <summary>
        /// Amount kept as text here, as with IBE.sKKBetrag.
        /// </summary>
        public string sKKBetrag { get; set; }

        public BuchbareZimmer() { }
    }


    /// <summary>
    /// Room entry with its own arrangement texts and rate tree under List_RatenArrangement. The
    /// equipment flags match ZimmerDatenbank except that this class has bTv where that class has
    /// bFernseher, so copying between the two must map that field by hand.
    /// </summary>
    public class Zimmer
    {
        public bool bAktiv { get; set; }
        public Guid VorherigeArrangementId { get; set; }
        public Guid Id { get; set; }
        public string sBezeichnung { get; set; }
        public string sBeschreibung { get; set; }
        public string sMapping { get; set; }

        public string sArrangementBezeichnung { get; set; }
        public string sArrangementBeschreibung { get; set; }
        public string sArrangementMapping { get; set; }

        public EnumPreisArt enumPreisArt { get; set; }

        /// <summary>
        /// Occupancy totals and the min, standard and max values are independent fields. No check
        /// relates iBelegungGesamt to the sum of adults and children.
        /// </summary>
        public int iBelegungGesamt { get; set; }
        public int iBelegungErwachsene { get; set; }
        public int iBelegungKinder { get; set; }

        public int iMin { get; set; }
        public int iStd { get; set; }
        public int iMax { get; set; }

        /// <summary>
        /// The count and the message at 472 are separate; a zero count does not set sMeldung.
        /// </summary>
        public int iVerfuegbarkeit { get; set; }
        public string sMeldung { get; set; }

        public bool bEinzelbett { get; set; }
        public bool bDoppelbett { get; set; }
        public bool bKingSizeBett { get; set; }
        public bool bAllergikerbettwaesche { get; set; }
        public bool bDusche { get; set; }
        public bool bBadewanne { get; set; }
        public bool bWhirlpool { get; set; }
        public bool bBalkon { get; set; }
        public bool bTerrasse { get; set; }
        public bool bRaucherzimmer { get; set; }
        public bool bNichtraucherzimmer { get; set; }
        public bool bSitzbereich { get; set; }
        public bool bTv { get; set; }
        public bool bInternet { get; set; }
        public bool bKlimaanlage { get; set; }
        public bool bSafe { get; set; }
        public bool bMinibar { get; set; }
        public bool bKaffeemaschine { get; set; }
        public bool bWasserkocher { get; set; }
        public bool bKueche { get; set; }
        public bool bKuehlschrank { get; set; }
        public bool bWaschmaschine { get; set; }
        public bool bSpuelmaschine { get; set; }
        public bool bMikrowelle { get; set; }
        public bool bBarrierefrei { get; set; }
        public bool bFoehn { get; set; }
        public bool bSauna { get; set; }

        /// <summary>
        /// Starts null. sPfadBilder is a separate string and is not used to build the list.
        /// </summary>
        public List<Bild> List_Bilder { get; set; }
        public string sPfadBilder { get; set; }

        public List<RatenArrangement> List_RatenArrangement { get; set; }

        public Zimmer() { }
    }


    /// <summary>
    /// Groups rates under one arrangement Guid and one board Guid. iZuschlagTyp is a plain int
    /// here, while Verpflegungen uses an enum type for its value.
    /// </summary>
    public class RatenArrangement
    {
        public bool bAktiv { get; set; }
        public string sBezeichnung { get; set; }
        public Guid ArrangementId { get; set; }
        public string sVerpflegung { get; set; }
        public int iZuschlagTyp { get; set; }
        public Guid VerpflegungId { get; set; }
        /// <summary>
        /// A stored value, not computed from the prices in List_Raten.
        /// </summary>
        public double dPreisAb { get; set; }
        public int iSortierung { get; set; }
        public int iAnzahlVerlaengerung { get; set; }
        public List<Raten> List_Raten { get; set; }

        public RatenArrangement() { }
    }


    /// <summary>
    /// Rate entry carrying price totals, guarantee, prepayment and cancellation data, plus its own
    /// per-day prices in List_Preise.
    /// </summary>
    public class Raten
    {
        public bool bAktiv { get; set; }
        public string sBezeichnung { get; set; }
        public string sBezeichnungZusatz { get; set; }
        public string sBeschreibung { get; set; }
        public EnumAngebotArt enumAngebotArt { get; set; }

        public bool bAngebotHotDeal { get; set; }

        public EnumPreisArt enumPreisArt { get; set; }
        /// <summary>
        /// Two counts stored side by side. Nothing here computes a price from them.
        /// </summary>
        public int iAnzahlBuchen { get; set; }
        public int iAnzahlBezahlen { get; set; }

        public double dGesamtpreis { get; set; }
        public double dGesamtpreisRabatt { get; set; }

        public double dPreisanteilVerpflegung { get; set; }


        /// <summary>
        /// The bool and the enum at 550 are independent; setting one does not change the other.
        /// </summary>
        public bool bGarantie { get; set; }

        public IxneDex.BusinessLayer.Admin.Rabatte.HotDeal.EnumGarantie enumGarantie { get; set; }



        public string sBuchungsgarantie { get; set; }
        public string sVorauszahlung { get; set; }
        /// <summary>
        /// The cancellation deadline exists both as text here and as a DateTime at 561, and neither
        /// is derived from the other.
        /// </summary>
        public string sStornofrist { get; set; }
        public double dAnzahlung { get; set; }

        public Boolean bStornoVersAnz { get; set; }
        public string sBuchungsCodes { get; set; }
        public DateTime Stornofrist { get; set; }

        public string sRabatt { get; set; }

        /// <summary>
        /// Starts null. Prices here are separate from dGesamtpreis; no code in this class sums
        /// them.
        /// </summary>
        public List<Preis> List_Preise { get; set; }

        public Raten() { }
    }


    /// <summary>
    /// Price entry for the date in Datum. Each component is stored on its own, and dPreis is not
    /// computed from the other fields.
    /// </summary>
    public class Preis
    {
        public DateTime Datum { get; set; }
        public double dPreis { get; set; }
        public double dPreisNormal { get; set; }
        public double dPreisErwachsene { get; set; }
        public double dPreisKind { get; set; }
        public double dPreisRabatt { get; set; }
        public double dPreisAufpreis { get; set; }
        public double dPreisExtraleistung { get; set; }
        public string sNameRabatt { get; set; }
        public string sNameAufpreis { get; set; }
        public string sNameExtraleistung { get; set; }

        public double dPreisVerpflegung { get; set; }

        public Preis() { }
    }


    /// <summary>
    /// Category record holding capacity limits, equipment flags, date and board lists, and an
    /// activity flag.
    /// </summary>
    public class ZimmerDatenbank
    {
        public Guid Id { get; set; }
        public string sBezeichnung { get; set; }
        public string sBeschreibung { get; set; }
        public string sMapping { get; set; }
        /// <summary>
        /// The max, standard and min occupancy values are not checked against each other or against
        /// iKinderMax.
        /// </summary>
        public int iBelegungMax { get; set; }
        public int iBelegungStd { get; set; }
        public int iBelegungMin { get; set; }
        public int iKinderMax { get; set; }
        public EnumPreisArt enumPreisArt { get; set; }

        public bool bEinzelbett { get; set; }
        public bool bDoppelbett { get; set; }
        public bool bKingSizeBett { get; set; }
        public bool bAllergikerbettwaesche { get; set; }
        public bool bDusche { get; set; }
        public bool bBadewanne { get; set; }
        public bool bWhirlpool { get; set; }
        public bool bBalkon { get; set; }
        public bool bTerrasse { get; set; }
        public bool bRaucherzimmer { get; set; }
        public bool bNichtraucherzimmer { get; set; }
        public bool bSitzbereich { get; set; }
        public bool bFernseher { get; set; }
        public bool bInternet { get; set; }
        public bool bKlimaanlage { get; set; }
        public bool bSafe { get; set; }
        public bool bMinibar { get; set; }
        public bool bKaffeemaschine { get; set; }
        public bool bWasserkocher { get; set; }
        public bool bKueche { get; set; }
        public bool bKuehlschrank { get; set; }
        public bool bWaschmaschine { get; set; }
        public bool bSpuelmaschine { get; set; }
        public bool bMikrowelle { get; set; }
        public bool bBarrierefrei { get; set; }
        public bool bFoehn { get; set; }
        public bool bSauna { get; set; }

        public string sMeldung { get; set; }

        /// <summary>
        /// Both lists start null.
        /// </summary>
        public List<Datum> ListDatum { get; set; }

        public List<Verpflegungen> ListVerpflegungen { get; set; }
        public bool bHotlineV4Aktiv { get; set; }

        /// <summary>
        /// A category counts as bookable until a check takes it out; KategorieId is the Id under
        /// the name the offer manager reads.
        /// </summary>
        public bool bAktiv { get; set; } = true;
        /// <summary>
        /// Read-only, so it cannot drift from Id. It is Guid.Empty while Id is unset.
        /// </summary>
        public Guid KategorieId { get { return Id; } }

        public ZimmerDatenbank() { }
    }


    /// <summary>
    /// Board option. Unlike ZimmerDatenbank.bAktiv, bAktiv here has no initializer, so a new object
    /// starts inactive. bPflicht is also false by default.
    /// </summary>
    public class Verpflegungen
    {
        public Guid Id { get; set; }
        public string sHotelId { get; set; }
        public Guid HpVpZuschlagId { get; set; }
        public string sBezeichnung { get; set; }
        public string sMapping { get; set; }
        public Boolean bAktiv { get; set; }
        public Boolean bPflicht { get; set; }
        public IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp enumZuschlagTyp { get; set; }

        public Verpflegungen() { }
    }
}
