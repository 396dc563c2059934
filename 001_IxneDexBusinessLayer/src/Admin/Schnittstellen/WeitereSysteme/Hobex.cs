/*
 * Holds one hotel's settings for an interface: an Id, the hotel id, an active flag and a
 * payment-required flag. Two required credential strings are labelled EntityId and AccessToken.
 * After these come 126 boolean flags, each labelled with a fixed uppercase code through
 * DisplayName. The first four properties have the same names as the members Get_Concardis fills on
 * Concardis. Display attributes resolve their labels through the Beschriftung resource type, while
 * the flags use their DisplayName text as is. The flags come in three separately alphabetized
 * runs.
 */
using IxneDex.Translation.Admin;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme
{
    /// <summary>
    /// Plain settable properties with no logic; every bool starts as false and every string as null
    /// until it is set.
    /// </summary>
    public class Hobex
    {

        /// <summary>
        /// Has no attribute of its own; it identifies the stored record, while sHotelId says which
        /// hotel it belongs to.
        /// </summary>
        public Guid Id { get; set; }
        public string sHotelId { get; set; }

        /// <summary>
        /// Name here is the key of a Beschriftung resource entry, not the label text; the shown
        /// label comes from that resource in the current UI culture.
        /// </summary>
        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }

        /// <summary>
        /// Uses the same resource lookup as bAktiv, under the key "ZahlungPflicht".
        /// </summary>
        [Display(Name = "ZahlungPflicht", ResourceType = typeof(Beschriftung))]
        public bool bZahlungPflicht { get; set; }

        /// <summary>
        /// With Required, DataAnnotations validation rejects null, and by default also an empty
        /// string, so a model with a blank sEntityId fails validation.
        /// </summary>
        [Required]
        [Display(Name = "EntityId", ResourceType = typeof(Beschriftung))]
        public string sEntityId { get; set; }

        /// <summary>
        /// The property is named sBearer but labelled through the "AccessToken" resource key.
        /// Anything that reads labels sees AccessToken, and anything that reads property names sees
        /// sBearer. It is required like sEntityId.
        /// </summary>
        [Required]
        [Display(Name = "AccessToken", ResourceType = typeof(Beschriftung))]
        public string sBearer { get; set; }

        /// <summary>
        /// Start of the first alphabetical run of flags, AFFIRM to VPAY, 41 properties in all.
        /// DisplayName text is used verbatim and not localized. It does not always match the
        /// property name, for example FACILYPAY_3X for bFacilyPay3x. Code that maps a code to a
        /// flag must therefore use the DisplayName string.
        /// </summary>
        [DisplayName("AFFIRM")]
        public bool bAffirm { get; set; }

        [DisplayName("AIRPLUS")]
        public bool bAirplus { get; set; }

        [DisplayName("ALIA")]
        public bool bAlia { get; set; }

        [DisplayName("ALIADEBIT")]
        public bool bAliaDebit { get; set; }

        [DisplayName("AMEX")]
        public bool bAmex { get; set; }

        [DisplayName("APPLEPAY")]
        public bool bApplePay { get; set; }

        [DisplayName("ARGENCARD")]
        public bool bArgencard { get; set; }

        [DisplayName("BCMC")]
        public bool bBcmc { get; set; }

        [DisplayName("CARNET")]
        public bool bCarnet { get; set; }

        [DisplayName("CARTEBANCAIRE")]
        public bool bCarteBancaire { get; set; }

        [DisplayName("CARTEBLEUE")]
        public bool bCarteBleue { get; set; }

        [DisplayName("CENCOSUD")]
        public bool bCencosud { get; set; }

        [DisplayName("DANKORT")]
        public bool bDankort { get; set; }

        [DisplayName("DINERS")]
        public bool bDiners { get; set; }

        [DisplayName("DISCOVER")]
        public bool bDiscover { get; set; }

        [DisplayName("ELO")]
        public bool bElo { get; set; }

        /// <summary>
        /// The label keeps the underscore and the upper case "X", while the property name drops the
        /// underscore and uses "3x". Matching by property name would miss this code.
        /// </summary>
        [DisplayName("FACILYPAY_3X")]
        public bool bFacilyPay3x { get; set; }

        [DisplayName("FACILYPAY_3XSANSFRAIS")]
        public bool bFacilyPay3xSansFrais { get; set; }

        [DisplayName("FACILYPAY_4X")]
        public bool bFacilyPay4x { get; set; }

        [DisplayName("FACILYPAY_4XSANSFRAIS")]
        public bool bFacilyPay4xSansFrais { get; set; }

        [DisplayName("GOOGLEPAY")]
        public bool bGooglePay { get; set; }

        [DisplayName("HIPERCARD")]
        public bool bHipercard { get; set; }

        [DisplayName("JCB")]
        public bool bJcb { get; set; }

        [DisplayName("MADA")]
        public bool bMada { get; set; }

        [DisplayName("MAESTRO")]
        public bool bMaestro { get; set; }

        /// <summary>
        /// The label is MASTER, not the property-name form, and MASTERDEBIT below is a separate
        /// flag with its own code. Setting one of them does not touch the other.
        /// </summary>
        [DisplayName("MASTER")]
        public bool bMaster { get; set; }

        [DisplayName("MASTERDEBIT")]
        public bool bMasterDebit { get; set; }

        [DisplayName("MERCADOLIVRE")]
        public bool bMercadolivre { get; set; }

        [DisplayName("NARANJA")]
        public bool bNaranja { get; set; }

        [DisplayName("NATIVA")]
        public bool bNativa { get; set; }

        [DisplayName("SERVIRED")]
        public bool bServired { get; set; }

        [DisplayName("SISTEMACLAVE")]
        public bool bSistemaClave { get; set; }

        [DisplayName("TARJETASHOPPING")]
        public bool bTarjetaShopping { get; set; }

        [DisplayName("TCARD")]
        public bool bTCard { get; set; }

        [DisplayName("TCARDDEBIT")]
        public bool bTCardDebit { get; set; }

        /// <summary>
        /// UNIONPAY and UNIONPAY_SMS are two independent flags, and CHINAUNIONPAY further down is a
        /// third one.
        /// </summary>
        [DisplayName("UNIONPAY")]
        public bool bUnionPay { get; set; }

        [DisplayName("UNIONPAY_SMS")]
        public bool bUnionPaySms { get; set; }

        [DisplayName("VISA")]
        public bool bVisa { get; set; }

        [DisplayName("VISADEBIT")]
        public bool bVisaDebit { get; set; }

        [DisplayName("VISAELECTRON")]
        public bool bVisaElectron { get; set; }

        [DisplayName("VPAY")]
        public bool bVPay { get; set; }

        /// <summary>
        /// Start of the second alphabetical run, AFTERPAY to YANDEX, 70 properties. It restarts at
        /// "A" rather than continuing the first run's order. New codes that belong to this group
        /// should go here in alphabetical position so the run stays ordered.
        /// </summary>
        [DisplayName("AFTERPAY")]
        public bool bAfterPay { get; set; }

        [DisplayName("ALIPAY")]
        public bool bAliPay { get; set; }

        [DisplayName("APOSTAR")]
        public bool bApostar { get; set; }

        [DisplayName("ASTROPAY_STREAMLINE_CASH")]
        public bool bAstropayStreamlineCash { get; set; }

        [DisplayName("ASTROPAY_STREAMLINE_OT")]
        public bool bAstropayStreamlineOT { get; set; }

        [DisplayName("BALOTO")]
        public bool bBaloto { get; set; }

        [DisplayName("BANCOLOMBIA")]
        public bool bBancolombia { get; set; }

        [DisplayName("BBVA_CONTINENTAL")]
        public bool bBbvaContinental { get; set; }

        [DisplayName("BCP")]
        public bool bBcp { get; set; }

        [DisplayName("BEVALIDA")]
        public bool bBevalida { get; set; }

        [DisplayName("BOTON_PSE")]
        public bool bBotonPse { get; set; }

        [DisplayName("CAJA_AREQUIPA")]
        public bool bCajaArequipa { get; set; }

        [DisplayName("CAJA_CUSCO")]
        public bool bCajaCusco { get; set; }

        [DisplayName("CAJA_HUANCAYO")]
        public bool bCajaHuancayo { get; set; }

        [DisplayName("CAJA_ICA")]
        public bool bCajaIca { get; set; }

        [DisplayName("CAJA_PIURA")]
        public bool bCajaPiura { get; set; }

        [DisplayName("CAJA_TACNA")]
        public bool bCajaTacna { get; set; }

        [DisplayName("CAJA_TRUJILLO")]
        public bool bCajaTrujillo { get; set; }

        [DisplayName("CASHU")]
        public bool bCashu { get; set; }

        [DisplayName("CHINAUNIONPAY")]
        public bool bChinaUnionPay { get; set; }

        [DisplayName("DAOPAY")]
        public bool bDaoPay { get; set; }

        [DisplayName("DIMONEX")]
        public bool bDimonex { get; set; }

        [DisplayName("EFECTY")]
        public bool bEfecty { get; set; }

        [DisplayName("ENTERPAY")]
        public bool bEnterpay { get; set; }

        [DisplayName("GANA")]
        public bool bGana { get; set; }

        [DisplayName("IKANOOI_SE")]
        public bool bIkanooiSe { get; set; }

        [DisplayName("INICIS")]
        public bool bInicis { get; set; }

        [DisplayName("INTERBANK")]
        public bool bInterbank { get; set; }

        /// <summary>
        /// The four KLARNA_PAYMENTS_* codes are separate flags, each with its own label, and are
        /// not grouped into one setting.
        /// </summary>
        [DisplayName("KLARNA_PAYMENTS_BILLPAY")]
        public bool bKlarnaPaymentsBillpay { get; set; }

        [DisplayName("KLARNA_PAYMENTS_PAYLATER")]
        public bool bKlarnaPaymentsPayLater { get; set; }

        [DisplayName("KLARNA_PAYMENTS_PAYNOW")]
        public bool bKlarnaPaymentsPayNow { get; set; }

        [DisplayName("KLARNA_PAYMENTS_SLICEIT")]
        public bool bKlarnaPaymentsSliceIt { get; set; }

        [DisplayName("MASTERPASS")]
        public bool bMasterpass { get; set; }

        [DisplayName("MBWAY")]
        public bool bMbway { get; set; }

        /// <summary>
        /// The label is MONEYBOOKERS, plural, while the property is bMoneyBooker, singular. Lookups
        /// must use the DisplayName string for this flag.
        /// </summary>
        [DisplayName("MONEYBOOKERS")]
        public bool bMoneyBooker { get; set; }

        [DisplayName("MONEYSAFE")]
        public bool bMoneysafe { get; set; }

        [DisplayName("NEQUI")]
        public bool bNequi { get; set; }

        [DisplayName("ONECARD")]
        public bool bOneCard { get; set; }

        [DisplayName("PAGO_EFECTIVO")]
        public bool bPagoEfectivo { get; set; }

        [DisplayName("PAGO_FACIL")]
        public bool bPagoFacil { get; set; }

        [DisplayName("PAYBOX")]
        public bool bPayBox { get; set; }

        [DisplayName("PAYDIREKT")]
        public bool bPayDirekt { get; set; }

        [DisplayName("PAYNET")]
        public bool bPayNet { get; set; }

        [DisplayName("PAYOLUTION_ELV")]
        public bool bPayolutionElv { get; set; }

        [DisplayName("PAYOLUTION_INS")]
        public bool bPayolutionIns { get; set; }

        [DisplayName("PAYOLUTION_INVOICE")]
        public bool bPayolutionInvoice { get; set; }

        [DisplayName("PAYPAL")]
        public bool bPaypal { get; set; }

        [DisplayName("PAYSAFECARD")]
        public bool bPaySafeCard { get; set; }

        [DisplayName("PAYTRAIL")]
        public bool bPayTrail { get; set; }

        [DisplayName("PF_KARTE_DIRECT")]
        public bool bPfKarteDirect { get; set; }

        [DisplayName("PRZELEWY")]
        public bool bPrzelewy { get; set; }

        [DisplayName("PUNTO_RED")]
        public bool bPuntoRed { get; set; }

        [DisplayName("QIWI")]
        public bool bQiwi { get; set; }

        [DisplayName("RAPI_PAGO")]
        public bool bRapiPago { get; set; }

        /// <summary>
        /// RATENKAUF and the other codes are plain on/off values with no extra data. Any further
        /// settings for a code would need new properties.
        /// </summary>
        [DisplayName("RATENKAUF")]
        public bool bRatenkauf { get; set; }

        [DisplayName("RED_SERVI")]
        public bool bRedServi { get; set; }

        [DisplayName("SCOTIABANK")]
        public bool bScotiabank { get; set; }

        [DisplayName("SENCILLITO")]
        public bool bSencillito { get; set; }

        [DisplayName("SHETAB")]
        public bool bShetab { get; set; }

        [DisplayName("SIBS_MULTIBANCO")]
        public bool bSibsMultibanco { get; set; }

        [DisplayName("SOFINCO")]
        public bool bSofinco { get; set; }

        [DisplayName("SOFINCOSANSFRAIS")]
        public bool bSofincoSansFrais { get; set; }

        [DisplayName("STC_PAY")]
        public bool bStcPay { get; set; }

        [DisplayName("SU_RED")]
        public bool bSuRed { get; set; }

        [DisplayName("SU_SUERTE")]
        public bool bSuSuerte { get; set; }

        [DisplayName("TENPAY")]
        public bool bTenPay { get; set; }

        [DisplayName("TRUSTLY")]
        public bool bTrustly { get; set; }

        [DisplayName("WECHAT_PAY")]
        public bool bWechatPay { get; set; }

        [DisplayName("WESTERN_UNION")]
        public bool bWesternUnion { get; set; }

        [DisplayName("YANDEX")]
        public bool bYandex { get; set; }

        /// <summary>
        /// Start of the third alphabetical run, BITCOIN to TRUSTPAY_VA, 15 properties, again
        /// restarting at "B". Together the three runs hold 126 DisplayName-labelled flags.
        /// </summary>
        [DisplayName("BITCOIN")]
        public bool bBitcoin { get; set; }

        [DisplayName("BOLETO")]
        public bool bBoleto { get; set; }

        /// <summary>
        /// DIRECTDEBIT_SEPA and SEPA below are two distinct codes with independent flags.
        /// </summary>
        [DisplayName("DIRECTDEBIT_SEPA")]
        public bool bDirectDebitSepa { get; set; }

        [DisplayName("ENTERCASH")]
        public bool bEntercash { get; set; }

        [DisplayName("EPS")]
        public bool bEps { get; set; }

        [DisplayName("GIROPAY")]
        public bool bGiropay { get; set; }

        [DisplayName("IDEAL")]
        public bool bIdeal { get; set; }

        [DisplayName("INTERAC_ONLINE")]
        public bool bInteracOnline { get; set; }

        [DisplayName("OXXO")]
        public bool bOxxo { get; set; }

        [DisplayName("POLI")]
        public bool bPoli { get; set; }

        [DisplayName("PREPAYMENT")]
        public bool bPrePayment { get; set; }

        [DisplayName("SADAD")]
        public bool bSadad { get; set; }

        [DisplayName("SEPA")]
        public bool bSepa { get; set; }

        [DisplayName("SOFORTUEBERWEISUNG")]
        public bool bSofortueberweisung { get; set; }

        /// <summary>
        /// Last flag in the class. A new code added after it would fall outside the third run's
        /// alphabetical order unless it sorts after TRUSTPAY_VA.
        /// </summary>
        [DisplayName("TRUSTPAY_VA")]
        public bool bTrustpayVa { get; set; }

    }
}
