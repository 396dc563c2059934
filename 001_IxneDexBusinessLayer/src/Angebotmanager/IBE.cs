/*
 * Holds the whole state of one booking or offer request as a single settable object. It carries
 * reservation ids, the booker's contact data, the requested rooms, and hotel settings such as
 * currency, booking and guarantee modes. It also carries payment provider data, form field flags,
 * legal links, tracking keys, and blocked arrival and departure days. Apart from the country
 * default, only the constructor sets anything; every other member starts at its type default until
 * calling code assigns it. The attribute rules on the email and phone fields take effect only when
 * a DataAnnotations validator runs on the object.
 */
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.BusinessLayer.Admin.Verwaltung;
using System;
using System.Collections.Generic;

namespace IxneDex.BusinessLayer.Angebotmanager
{
    public class IBE
    {
        /// <summary>
        /// Only List_Zimmer is created here; List_GesperrteTageAnreise and
        /// List_GesperrteTageAbreise stay null until assigned, so callers must check them before
        /// iterating.
        /// </summary>
        public IBE()
        {
            List_Zimmer = new List<Zimmer>();
        }

        #region Reservierung
        public string sReservierungsnummer { get; set; }
        public string sReservierungscode { get; set; }
        public string sHotelId { get; set; }
        public string sSprache { get; set; }
        public string sLogo { get; set; }
        public string sHomepage { get; set; }
        public string sQuelle { get; set; }
        public bool bAngebotFreihalten { get; set; }
        /// <summary>
        /// A DateTime cannot be null, so an unset hold date reads DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime DateTime_AngebotFreihalten { get; set; }
        public string sAngebotNummer { get; set; }
        #endregion

        #region Besteller
        public EnumAnrede enumBestellerAnrede { get; set; }
        public string sBestellerTitel { get; set; }
        public string sBestellerVorname { get; set; }
        public string sBestellerNachname { get; set; }
        public string sBestellerFirma { get; set; }
        /// <summary>
        /// Required rejects null, empty and whitespace-only values and EmailAddress checks the
        /// format, but only when validation runs; assigning the property checks nothing.
        /// EmailAddress lets null through, so Required is what makes the address mandatory.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.EmailAddress]
        public string sBestellerEmail { get; set; }
        /// <summary>
        /// DataType only marks the value as a phone number for display and editors; it does not
        /// reject malformed input.
        /// </summary>
        [System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.PhoneNumber)]
        public string sBestellerTelefon { get; set; }
        [System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.PhoneNumber)]
        public string sBestellerFax { get; set; }
        public string sBestellerStrasse { get; set; }
        public string sBestellerPlz { get; set; }
        public string sBestellerOrt { get; set; }
        /// <summary>
        /// The country is kept twice, as free text here and as enumBestellerLand below; nothing in
        /// the class keeps the two in step.
        /// </summary>
        public string sBestellerLand { get; set; }
        /// <summary>
        /// Defaults to Deutschland, so a request that never sets the country reads as Germany, not
        /// as an empty value.
        /// </summary>
        public EnumLand enumBestellerLand { get; set; } = EnumLand.Deutschland;
        public string sBestellerZusatzinfo { get; set; }
        #endregion

        /// <summary>
        /// Each Zimmer carries its own dates, occupancy, offers and guests, so a multi-room request
        /// is this list with one entry per room.
        /// </summary>
        public List<Zimmer> List_Zimmer { get; set; }

        public System.DateTime DateTime_Kalender { get; set; }

        public int iAnzErwMax { get; set; }
        public int iAnzKindMax { get; set; }

        public EnumWaehrung enumWaehrung { get; set; }

        public EnumKomplettauslastung enumKomplett { get; set; }
        public EnumFristNichtGarantierteBuchung enumFristNGarBuchung { get; set; }
        public EnumBuchungsart enumBuchungsart { get; set; }
        public EnumBuchungsgarantie enumGarantie { get; set; }
        public EnumAnzahlungArt enumAnzArt { get; set; }
        public EnumZimmer enumZimmerMeldung { get; set; }

        public EnumSprache enumSprache { get; set; }

        /// <summary>
        /// Held as double, while the card amount sKKBetrag is text, so comparing the two needs a
        /// parse.
        /// </summary>
        public double dAnzahlung { get; set; }

        public bool bLizenzGarantie { get; set; }

        #region Gutschein

        public bool bVoucher { get; set; }

        public string sGutscheinNr { get; set; }
        public double dGutscheinBetrag { get; set; }

        public string sGutscheinFehler { get; set; }

        #endregion Gutschein

        #region Zahlung

        public bool bZahlungPflicht { get; set; }
        public bool bZahlungOption { get; set; }

        #region SIX

        public bool bBezahlt { get; set; }
        public string sSixTransactionId { get; set; }
        public string sSixRequestId { get; set; }
        public string sSixUrl { get; set; }
        public string sSixToken { get; set; }

        #endregion SIX

        #region Concardis

        // Aktiv
        public bool bSixAktiv { get; set; }
        /// <summary>
        /// Switches for SIX, Concardis and Adyen sit side by side with bHobexAktiv; nothing here
        /// stops more than one being true, so the choice among them is left to the code that reads
        /// the object.
        /// </summary>
        public bool bConcardisAktiv { get; set; }
        public bool bAdyenAktiv { get; set; }

        // Aktiv Einstellungen
        public string sConcardisMerchantId { get; set; }
        public string sConcardisApiKey { get; set; }

        // Voraussetzung für Zahlung bei Angebot/Buchung
        public string sConcardisOrderId { get; set; }

        #endregion Concardis

        #region Adyen

        public string sAdyenMerchantAccount { get; set; }
        public string sAdyenOrderId { get; set; }

        #endregion Adyen

        #region Hobex

        ////Voraussetzung für Zahlung bei Angebot/Buchung
        public bool bHobexAktiv { get; set; }

        public string sHobexTransactionId { get; set; }
        public string sHobexCheckoutId { get; set; }

        ////Kreditkarte
        public string sHobexAktiveAnbieter { get; set; }

        /// <summary>
        /// One flag per card brand; sHobexAktiveAnbieter is a separate string and is not derived
        /// from these flags by this class.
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

        #endregion Hobex

        #endregion Zahlung

        #region Formulare
        /// <summary>
        /// Each form field has a pair of flags with the suffixes SB and PF, and the Gast pairs
        /// below repeat this for guest data. The class only stores them and does not combine them.
        /// </summary>
        public bool bAnredeSB { get; set; }
        public bool bAnredePF { get; set; }
        public bool bTitelSB { get; set; }
        public bool bTitelPF { get; set; }
        public bool bVornameSB { get; set; }
        public bool bVornamePF { get; set; }
        public bool bNachnameSB { get; set; }
        public bool bNachnamePF { get; set; }
        public bool bFirmaSB { get; set; }
        public bool bFirmaPF { get; set; }
        public bool bStrasseSB { get; set; }
        public bool bStrassePF { get; set; }
        public bool bPlzSB { get; set; }
        public bool bPlzPF { get; set; }
        public bool bOrtSB { get; set; }
        public bool bOrtPF { get; set; }
        public bool bLandSB { get; set; }
        public bool bLandPF { get; set; }
        public bool bTelefonSB { get; set; }
        public bool bTelefonPF { get; set; }
        public bool bFaxSB { get; set; }
        public bool bFaxPF { get; set; }

        public bool bGastAnredeSB { get; set; }
        public bool bGastAnredePF { get; set; }
        public bool bGastVornameSB { get; set; }
        public bool bGastVornamePF { get; set; }
        public bool bGastNachnameSB { get; set; }
        public bool bGastNachnamePF { get; set; }
        public bool bGastGeburtsdatumSB { get; set; }
        public bool bGastGeburtsdatumPF { get; set; }
        #endregion

        #region Kreditkarte

        /// <summary>
        /// Card data is held as strings, including amount and currency, and no card number property
        /// exists beside the token fields.
        /// </summary>
        public string sKKInhaber { get; set; }
        public string sKKGueltigBis { get; set; }
        public string sKKTransactionId { get; set; }
        public string sTokenKK { get; set; }
        public string sTokenKKCvv { get; set; }
        public string sKKTyp { get; set; }
        public string sKKBetrag { get; set; }
        public string sKKWaehrung { get; set; }

        #endregion Kreditkarte

        #region CheckBox

        public bool bNewsSB { get; set; }
        public bool bNews { get; set; }

        #endregion CheckBox

        #region Links

        public string sLinkDatenschutz { get; set; }
        public string sLinkAgb { get; set; }
        public string sLinkBuchBed { get; set; }
        public string sLinkInfoblatt { get; set; }
        public string sLinkStornoBed { get; set; }

        #endregion Links

        #region Kinder

        public bool bKindSB { get; set; }

        #endregion Kinder

        #region Preisangabe

        public string sPreisInfo { get; set; }

        #endregion Preisangabe
        #region Tracker

        /// <summary>
        /// Keys and ids for external tracking services, stored as plain strings; an empty value is
        /// simply carried along, and the class does not decide whether a tracker is used.
        /// </summary>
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
        #endregion Tracker

        #region Browsergesicht

        public string sDomain { get; set; }
        public string sHotelname { get; set; }

        #endregion Browsergesicht


        #region Stornoversicherung
        /// <summary>
        /// Three independent flags, one per insurer; any combination can be set at once, and
        /// sStornoVersAgentNr is shared by all of them.
        /// </summary>
        public bool bAllianz { get; set; }
        public bool bErvAt { get; set; }
        public bool bErvDe { get; set; }
        public string sStornoVersAgentNr { get; set; }

        #endregion

        #region Sperre


        public List<DateTime> List_GesperrteTageAnreise { get; set; }
        public List<DateTime> List_GesperrteTageAbreise { get; set; }
        #endregion
    }
}
