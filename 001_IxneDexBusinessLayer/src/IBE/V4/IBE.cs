/*
 * Carries the whole state of one V4 booking session in a single flat class. Its auto-properties
 * hold hotel settings, availability results, booking terms, payment-provider state, form-field
 * flags, the billing address, tracking identifiers, and the lists of rooms, arrangements, calendar
 * months and per-day category availability. No member has logic: other code fills and reads the
 * values, so this file fixes no order of calls. In IBE only the billing salutation has an
 * initializer. Every other property starts at its type default: false, 0, null, or
 * DateTime.MinValue for dates.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.UI;

using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;

namespace IxneDex.BusinessLayer.IBE.V4
{
  /// <summary>
  /// Derives from AktiveSprachen, so that base's members travel with each IBE instance. The lists
  /// declared here are null until assigned, so code that reads L_BZ, L_Aus, L_Arr, L_M or L_V
  /// before a fill step must check for null.
  /// </summary>
  public class IBE : AktiveSprachen
  {
    // Einstellungen
    public bool bGoogleVerification { get; set; }
    public bool bZurueck { get; set; }
    /// <summary>
    /// An int that starts at 0, and nothing in this class bounds it. A step value of 0 therefore
    /// cannot be told apart from one that was never set.
    /// </summary>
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

    // Hotelspiegel
    public bool bNurAnfrage { get; set; }
    /// <summary>
    /// Kept as raw text; nothing in this class parses or checks it.
    /// </summary>
    public string sXml { get; set; }

    // Verfuegbarkeiten
    public DateTime DateTime_Kalender { get; set; }
    public string sResNr { get; set; }
    public string sResCode { get; set; }
    public string sFremdResId { get; set; }
    public string sFremdResNr { get; set; }
    public string sArrId { get; set; }
    public string sArrMap { get; set; }
    /// <summary>
    /// Like the other counts here, these start at 0, and no property ties iAnzErwMax, iAnzZiMax and
    /// iAnzNaechte to the lists they describe.
    /// </summary>
    public int iAnzErwMax { get; set; }
    public int iAnzZiMax { get; set; }
    public int iAnzNaechte { get; set; }
    public EnumWaehrung enumWaehrung { get; set; }

    //Loesung zum Strasse und PLZ-Ort in Kleinen Oben im Header
    public string sStrasse { get; set; }
    public string sPlzOrt { get; set; }

    // Buchungsbedingungen
    public EnumKomplettauslastung enumKomplett { get; set; }
    //hat mit "Kostenfrei stornieren bis" zu tuen
    public EnumFristNichtGarantierteBuchung enumFristNGarBuchung { get; set; }
    public EnumBuchungsart enumBuchungsart { get; set; }
    public EnumBuchungsgarantie enumGarantie { get; set; }
    public EnumAnzahlungArt enumAnzArt { get; set; }
    public EnumZimmer enumZimmerMeldung { get; set; }
    public EnumSprache enumSprache { get; set; }
    /// <summary>
    /// The deposit amount and the enumAnzArt value above are separate properties, so changing one
    /// never updates the other.
    /// </summary>
    public double dAnzahlung { get; set; }
    public string sBuchungsbedingung { get; set; }
    public bool bLizenzGarantie { get; set; }
    public bool bGarantiePflicht { get; set; }
    public bool bVoucher { get; set; }
    /// <summary>
    /// Voucher number, amount and error text are three independent properties. A failed voucher can
    /// therefore leave a message in sGutscheinFehler while dGutscheinBetrag stays at 0.
    /// </summary>
    public string sGutscheinNr { get; set; }
    public double dGutscheinBetrag { get; set; }
    public string sGutscheinFehler { get; set; }

    // Zahlungsakzeptanz
    public bool bZahlungPflicht { get; set; }
    public bool bZahlungOption { get; set; }
    public bool bBezahlt { get; set; }
    /// <summary>
    /// Each payment provider below has its own block: an activity flag plus its own ids, tokens or
    /// URL. The flags are independent booleans, so more than one provider can be marked active at
    /// once.
    /// </summary>
    public string sSixTransactionId { get; set; }
    public string sSixRequestId { get; set; }
    public string sSixUrl { get; set; }
    public string sSixToken { get; set; }
    public bool bSixAktiv { get; set; }

    public bool bConcardisAktiv { get; set; }
    public string sConcardisMerchantId { get; set; }
    public string sConcardisApiKey { get; set; }
    public string sConcardisOrderId { get; set; }

    public bool bHobexAktiv { get; set; }
    public string sHobexTransactionId { get; set; }
    public string sHobexCheckoutId { get; set; }
    public string sHobexAktiveAnbieter { get; set; }

    public bool bAdyenAktiv { get; set; }
    public string sAdyenMerchantId { get; set; }
    public string sAdyenOrderId { get; set; }
    /// <summary>
    /// The payment-method list is held twice, once as a string and once as an untyped object below.
    /// Setting one does not set the other, and the object may hold any shape.
    /// </summary>
    public string sAdyenPaymentMethods { get; set; }
    public object oAdyenPaymentMethods { get; set; }

    /// <summary>
    /// One boolean per card brand, each false until set; the class does not require that any of
    /// them be true.
    /// </summary>
    public bool bKK_DinersClub { get; set; }
    public bool bKK_Discover { get; set; }
    public bool bKK_Mastercard { get; set; }
    public bool bKK_AmericanExpress { get; set; }
    public bool bKK_Maestro { get; set; }
    public bool bKK_Bancontact { get; set; }
    public bool bKK_Jcb { get; set; }
    public bool bKK_Visa { get; set; }
    public bool bKK_UnionPay { get; set; }

    // Pflichtfelder etc.
    // Message: "Bitte geben Sie Ihre Anrede an."
    public bool bAnredeSB { get; set; }
    public bool bAnredePF { get; set; }
    // Message: "Bitte geben Sie Ihren Titel an."
    public bool bTitelSB { get; set; }
    public bool bTitelPF { get; set; }
    public bool bVornameSB { get; set; }
    public bool bVornamePF { get; set; }
    public bool bNachnameSB { get; set; }
    public bool bNachnamePF { get; set; }
    public bool bFirmaSB { get; set; }
    public bool bFirmaPF { get; set; }
    // Message: "Bitte geben Sie Ihre Strasse an."
    public bool bStrasseSB { get; set; }
    public bool bStrassePF { get; set; }
    public bool bPlzSB { get; set; }
    public bool bPlzPF { get; set; }
    public bool bOrtSB { get; set; }
    public bool bOrtPF { get; set; }
    // Message: "Bitte geben Sie Ihr Land an."
    public bool bLandSB { get; set; }
    public bool bLandPF { get; set; }
    //Message: "Bitte geben Sie Ihre Telefonnummer an."
    public bool bTelefonSB { get; set; }
    public bool bTelefonPF { get; set; }
    public bool bFaxSB { get; set; }
    public bool bFaxPF { get; set; }
    //Message: "Bitte geben Sie Ihre E-Mail-Adresse an."
    public bool bEmailSB { get; set; }
    public bool bEmailPF { get; set; }
    //Gast 1
    //Message: "Bitte geben Sie die Anrede des ersten Gastes an."
    public bool bGastAnredeSB { get; set; }
    public bool bGastAnredePF { get; set; }
    //Message: "Bitte geben Sie den Vornamen des ersten Gastes an."
    public bool bGastVornameSB { get; set; }
    public bool bGastVornamePF { get; set; }
    //Message: "Bitte geben Sie den Nachnamen des ersten Gastes an."
    public bool bGastNachnameSB { get; set; }
    public bool bGastNachnamePF { get; set; }
    //Message: "Bitte geben Sie das Geburtsdatum des ersten Gastes an."
    public bool bGastGeburtsdatumSB { get; set; }
    public bool bGastGeburtsdatumPF { get; set; }

    // Re-Adresse
    public string sReVorname { get; set; }
    public string sReNachname { get; set; }
    public string sReFirma { get; set; }
    public string sReTitel { get; set; }
    public string sReStrasse { get; set; }
    public string sRePlz { get; set; }
    public string sReOrt { get; set; }
    public EnumLand enumReLand { get; set; }
    /// <summary>
    /// [DataType] only tags the kind of value for MVC templates and display. On its own it does not
    /// reject a malformed phone number or e-mail address.
    /// </summary>
    [DataType(DataType.PhoneNumber)]
    public string sReTelefon { get; set; }
    [DataType(DataType.PhoneNumber)]
    public string sReFax { get; set; }
    [DataType(DataType.EmailAddress)]
    public string sReEmail { get; set; }

    /// <summary>
    /// Written with its full namespace because Admin.Verwaltung is not imported in this file. It
    /// starts at KeineAngabe rather than at the enum's default value.
    /// </summary>
    public IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede enumReAnrede { get; set; } = 
            IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.KeineAngabe;

    // Zahlungsinfos
    public string sKKInhaber { get; set; }
    public string sKKGueltigBis { get; set; } // Credit Card Expiry Date
    public string sKKTransactionId { get; set; } // Credit Card Transaction Id
    public string sTokenKK { get; set; }
    public string sTokenKKCvv { get; set; }
    public string sKKTyp { get; set; }   // Credit Card Type
    /// <summary>
    /// The amount is kept as text. Each BuchbareZimmer also has its own sKKBetrag, and the two are
    /// separate properties.
    /// </summary>
    public string sKKBetrag { get; set; } // Credit Card Amount

    public string sKKWaehrung { get; set; } // Credit Card Currency

    // Newsletter
    public bool bArrSB { get; set; }
    public bool bBuchCodeSB { get; set; }
    public bool bNewsSB { get; set; }
    public bool bNews { get; set; }

    public bool bStornoSB { get; set; }

    // Links
    public string sLinkDatenschutz { get; set; }
    public string sLinkAgb { get; set; }
    public string sLinkBuchBed { get; set; }
    public string sLinkInfoblatt { get; set; }
    public string sLinkStornoBed { get; set; }


    public bool bKindSB { get; set; }
    public string sPreisInfo { get; set; }
    /// <summary>
    /// Holds BuchbareZimmer entries from Listen.cs, each with its own rooms, extras, board options
    /// and guests.
    /// </summary>
    public List<BuchbareZimmer> L_BZ { get; set; }
    public List<Ausstattung> L_Aus { get; set; }
    public List<Arrangement> L_Arr { get; set; }
    public bool bAbsageZimmer { get; set; }
    public bool bAbsage { get; set; }
    public bool bAbsageLinkDatum { get; set; }
    public string sAbsageText { get; set; }
    /// <summary>
    /// Each Monat holds a month, a year and a list of Tag entries, so the calendar forms a
    /// two-level list.
    /// </summary>
    public List<Monat> L_M { get; set; }
    /// <summary>
    /// With the three counts below, this records arrival and party size for the Absage case. It
    /// defaults to DateTime.MinValue when unset.
    /// </summary>
    public DateTime AbsageAnreise { get; set; }
    public int iAbsPers { get; set; }
    public int iAbsKindZus { get; set; }
    public int iAbsAnzNaechte { get; set; }

    // Statistiken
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

    // Datenschutzbestimmung
    public string sDomain { get; set; }
    public string sHotelname { get; set; }
    public string sTelefon { get; set; }
    public string sEmail { get; set; }

    //VersicherungsHammer Modul
    public bool bAllianz { get; set; }
    public bool bErvAt { get; set; }
    public bool bErvDe { get; set; }
    public string sStornoVersAgentNr { get; set; }
    /// <summary>
    /// Although it shares the name L_V with the Verpflegung list on BuchbareZimmer, this list holds
    /// VerfuegbarkeitProTagProKategorie records instead.
    /// </summary>
    public List<VerfuegbarkeitProTagProKategorie> L_V { get; set; }
    public Allianz.AllianzIBE AllianzIBE { get; set; }
 }


  /// <summary>
  /// One availability count for a single category on a single date. A list of these forms a
  /// category-by-date grid, but nothing here stops two entries for the same KategorieId and date.
  /// </summary>
  public class VerfuegbarkeitProTagProKategorie
  {
    public Guid KategorieId { get; set; }
    public DateTime DateTime_Datum { get; set; }
    public int iVerfuegbarkeit { get; set; }
  }
}
