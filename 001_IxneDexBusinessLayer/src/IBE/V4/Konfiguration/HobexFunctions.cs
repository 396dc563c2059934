/*
 * Builds a hosted-checkout session with the card payment gateway for an online booking, and later
 * reads back whether that checkout was paid. Create_Iframe totals the price the guest must pay now
 * from the selected rooms, meals, extras, deposit rules and voucher. It posts that amount with
 * currency, billing data and reservation number to the gateway, then stores the returned checkout
 * id on the IBE object. Get_Order must run after that id is set: it queries the payment result for
 * the stored checkout id, marks the booking as paid and spreads the charged amount across the
 * bookings. Both methods read and write the same IBE instance passed by ref, and both log each
 * request and response through Functions.
 */
using System;
using System.Linq;
using System.Web;
using Newtonsoft.Json;
using IxneDex.Database;
using IxneDex.BusinessLayer;
using IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;

namespace IxneDex.BusinessLayer.IBE.V4.Konfiguration
{
    /// <summary>
    /// Holds no fields, so every call starts fresh and all state lives in the IBE and gateway
    /// configuration objects passed in.
    /// </summary>
    public class HobexFunctions
    {

        #region Hobex Functions

        /// <summary>
        /// Prepares the gateway payment page for one reservation and writes the transaction id,
        /// active payment brands and checkout id into IBE_Temp. Hobex_Temp supplies the entity id,
        /// bearer token and per-brand switches. Nothing is returned; on a failed call or an
        /// exception IBE_Temp.sHobexCheckoutId is simply left as it was, so callers must check it
        /// before rendering the page.
        /// </summary>
        public void Create_Iframe(ref IBE IBE_Temp, Admin.Schnittstellen.WeitereSysteme.Hobex Hobex_Temp)
        {
            // Created outside the try so the catch block can still use it for logging.
            Functions FE = new Functions();

            try
            {
                SqlFunctions SqlFunc = new SqlFunctions();

                // Start marker in the webservice log, keyed by reservation number, so one payment
                // run can be followed through its start and end entries.
                FE.Write_ProtokollWebservice("IBE", "Res-Nr.: " + IBE_Temp.sResNr + "\r\nPayment-Page initialisieren\r\n\r\n", "Hobex Ablauf", "", IBE_Temp.sHotelId, "Hobex");

                // Time-based id built as year, two-digit month, day, hour, minute, second and
                // three-digit milliseconds, giving 17 digits for a four-digit year; each part
                // reads DateTime.Now separately.
                IBE_Temp.sHobexTransactionId = DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00") + DateTime.Now.Hour.ToString("00") + DateTime.Now.Minute.ToString("00") + DateTime.Now.Second.ToString("00") + DateTime.Now.Millisecond.ToString("000");

                // Collects the codes of every enabled payment brand as one space-separated string.
                string sHobexAktiveAnbieter = "";

                // Each switch set to true appends its code plus a trailing space, in this fixed
                // order; with all switches off the result is an empty string, and with only the
                // first two on it is "AFFIRM AFTERPAY ".
                if (Hobex_Temp.bAffirm == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "AFFIRM "; }
                if (Hobex_Temp.bAfterPay == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "AFTERPAY "; }
                if (Hobex_Temp.bAirplus == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "AIRPLUS "; }
                if (Hobex_Temp.bAlia == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "ALIA "; }
                if (Hobex_Temp.bAliaDebit == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "ALIADEBIT "; }
                if (Hobex_Temp.bAliPay == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "ALIPAY "; }
                if (Hobex_Temp.bAmex == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "AMEX "; }
                if (Hobex_Temp.bApostar == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "APOSTAR "; }
                if (Hobex_Temp.bApplePay == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "APPLEPAY "; }
                if (Hobex_Temp.bArgencard == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "ARGENCARD "; }
                if (Hobex_Temp.bAstropayStreamlineCash == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "ASTROPAY_STREAMLINE_CASH "; }
                if (Hobex_Temp.bAstropayStreamlineOT == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "ASTROPAY_STREAMLINE_OT "; }
                if (Hobex_Temp.bBaloto == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "BALOTO "; }
                if (Hobex_Temp.bBancolombia == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "BANCOLOMBIA "; }
                if (Hobex_Temp.bBbvaContinental == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "BBVA_CONTINENTAL "; }
                if (Hobex_Temp.bBcmc == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "BCMC "; }
                if (Hobex_Temp.bBcp == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "BCP "; }
                if (Hobex_Temp.bBevalida == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "BEVALIDA "; }
                if (Hobex_Temp.bBitcoin == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "BITCOIN "; }
                if (Hobex_Temp.bBoleto == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "BOLETO "; }
                if (Hobex_Temp.bBotonPse == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "BOTON_PSE "; }
                if (Hobex_Temp.bCajaArequipa == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "CAJA_AREQUIPA "; }
                if (Hobex_Temp.bCajaCusco == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "CAJA_CUSCO "; }
                if (Hobex_Temp.bCajaHuancayo == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "CAJA_HUANCAYO "; }
                if (Hobex_Temp.bCajaIca == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "CAJA_ICA "; }
                if (Hobex_Temp.bCajaPiura == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "CAJA_PIURA "; }
                if (Hobex_Temp.bCajaTacna == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "CAJA_TACNA "; }
                if (Hobex_Temp.bCajaTrujillo == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "CAJA_TRUJILLO "; }
                if (Hobex_Temp.bCarnet == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "CARNET "; }
                if (Hobex_Temp.bCarteBancaire == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "CARTEBANCAIRE "; }
                if (Hobex_Temp.bCarteBleue == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "CARTEBLEUE "; }
                if (Hobex_Temp.bCashu == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "CASHU "; }
                if (Hobex_Temp.bCencosud == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "CENCOSUD "; }
                if (Hobex_Temp.bChinaUnionPay == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "CHINAUNIONPAY "; }
                if (Hobex_Temp.bDankort == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "DANKORT "; }
                if (Hobex_Temp.bDaoPay == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "DAOPAY "; }
                if (Hobex_Temp.bDimonex == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "DIMONEX "; }
                if (Hobex_Temp.bDiners == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "DINERS "; }
                if (Hobex_Temp.bDirectDebitSepa == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "DIRECTDEBIT_SEPA "; }
                if (Hobex_Temp.bDiscover == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "DISCOVER "; }
                if (Hobex_Temp.bEfecty == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "EFECTY "; }
                if (Hobex_Temp.bElo == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "ELO "; }
                if (Hobex_Temp.bEntercash == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "ENTERCASH "; }
                if (Hobex_Temp.bEnterpay == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "ENTERPAY "; }
                if (Hobex_Temp.bEps == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "EPS "; }
                if (Hobex_Temp.bFacilyPay3x == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "FACILYPAY_3X "; }
                if (Hobex_Temp.bFacilyPay3xSansFrais == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "FACILYPAY_3XSANSFRAIS "; }
                if (Hobex_Temp.bFacilyPay4x == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "FACILYPAY_4X "; }
                if (Hobex_Temp.bFacilyPay4xSansFrais == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "FACILYPAY_4XSANSFRAIS "; }
                if (Hobex_Temp.bGana == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "GANA "; }
                if (Hobex_Temp.bGiropay == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "GIROPAY "; }
                if (Hobex_Temp.bGooglePay == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "GOOGLEPAY "; }
                if (Hobex_Temp.bHipercard == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "HIPERCARD "; }
                if (Hobex_Temp.bIdeal == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "IDEAL "; }
                if (Hobex_Temp.bIkanooiSe == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "IKANOOI_SE "; }
                if (Hobex_Temp.bInicis == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "INICIS "; }
                if (Hobex_Temp.bInteracOnline == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "INTERAC_ONLINE "; }
                if (Hobex_Temp.bInterbank == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "INTERBANK "; }
                if (Hobex_Temp.bJcb == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "JCB "; }
                if (Hobex_Temp.bKlarnaPaymentsBillpay == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "KLARNA_PAYMENTS_BILLPAY "; }
                if (Hobex_Temp.bKlarnaPaymentsPayLater == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "KLARNA_PAYMENTS_PAYLATER "; }
                if (Hobex_Temp.bKlarnaPaymentsPayNow == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "KLARNA_PAYMENTS_PAYNOW "; }
                if (Hobex_Temp.bKlarnaPaymentsSliceIt == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "KLARNA_PAYMENTS_SLICEIT "; }
                if (Hobex_Temp.bMada == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "MADA "; }
                if (Hobex_Temp.bMaestro == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "MAESTRO "; }
                if (Hobex_Temp.bMaster == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "MASTER "; }
                if (Hobex_Temp.bMasterDebit == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "MASTERDEBIT "; }
                if (Hobex_Temp.bMasterpass == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "MASTERPASS "; }
                if (Hobex_Temp.bMbway == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "MBWAY "; }
                if (Hobex_Temp.bMercadolivre == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "MERCADOLIVRE "; }
                if (Hobex_Temp.bMoneyBooker == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "MONEYBOOKERS "; }
                if (Hobex_Temp.bMoneysafe == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "MONEYSAFE "; }
                if (Hobex_Temp.bNaranja == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "NARANJA "; }
                if (Hobex_Temp.bNativa == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "NATIVA "; }
                if (Hobex_Temp.bNequi == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "NEQUI "; }
                if (Hobex_Temp.bOneCard == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "ONECARD "; }
                if (Hobex_Temp.bOxxo == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "OXXO "; }
                if (Hobex_Temp.bPagoEfectivo == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "PAGO_EFECTIVO "; }
                if (Hobex_Temp.bPagoFacil == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "PAGO_FACIL "; }
                if (Hobex_Temp.bPayBox == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "PAYBOX "; }
                if (Hobex_Temp.bPayDirekt == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "PAYDIREKT "; }
                if (Hobex_Temp.bPayNet == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "PAYNET "; }
                if (Hobex_Temp.bPayolutionElv == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "PAYOLUTION_ELV "; }
                if (Hobex_Temp.bPayolutionIns == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "PAYOLUTION_INS "; }
                if (Hobex_Temp.bPayolutionInvoice == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "PAYOLUTION_INVOICE "; }
                if (Hobex_Temp.bPaypal == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "PAYPAL "; }
                if (Hobex_Temp.bPaySafeCard == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "PAYSAFECARD "; }
                if (Hobex_Temp.bPayTrail == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "PAYTRAIL "; }
                if (Hobex_Temp.bPfKarteDirect == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "PF_KARTE_DIRECT "; }
                if (Hobex_Temp.bPoli == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "POLI "; }
                if (Hobex_Temp.bPrePayment == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "PREPAYMENT "; }
                if (Hobex_Temp.bPrzelewy == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "PRZELEWY "; }
                if (Hobex_Temp.bPuntoRed == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "PUNTO_RED "; }
                if (Hobex_Temp.bQiwi == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "QIWI "; }
                if (Hobex_Temp.bRapiPago == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "RAPI_PAGO "; }
                if (Hobex_Temp.bRatenkauf == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "RATENKAUF "; }
                if (Hobex_Temp.bRedServi == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "RED_SERVI "; }
                if (Hobex_Temp.bSadad == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "SADAD "; }
                if (Hobex_Temp.bScotiabank == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "SCOTIABANK "; }
                if (Hobex_Temp.bSencillito == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "SENCILLITO "; }
                if (Hobex_Temp.bSepa == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "SEPA "; }
                if (Hobex_Temp.bServired == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "SERVIRED "; }
                if (Hobex_Temp.bShetab == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "SHETAB "; }
                if (Hobex_Temp.bSibsMultibanco == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "SIBS_MULTIBANCO "; }
                if (Hobex_Temp.bSistemaClave == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "SISTEMACLAVE "; }
                if (Hobex_Temp.bSofinco == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "SOFINCO "; }
                if (Hobex_Temp.bSofincoSansFrais == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "SOFINCOSANSFRAIS "; }
                if (Hobex_Temp.bSofortueberweisung == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "SOFORTUEBERWEISUNG "; }
                if (Hobex_Temp.bStcPay == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "STC_PAY "; }
                if (Hobex_Temp.bSuRed == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "SU_RED "; }
                if (Hobex_Temp.bSuSuerte == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "SU_SUERTE "; }
                if (Hobex_Temp.bTarjetaShopping == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "TARJETASHOPPING "; }
                if (Hobex_Temp.bTCard == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "TCARD "; }
                if (Hobex_Temp.bTCardDebit == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "TCARDDEBIT "; }
                if (Hobex_Temp.bTenPay == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "TENPAY "; }
                if (Hobex_Temp.bTrustly == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "TRUSTLY "; }
                if (Hobex_Temp.bTrustpayVa == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "TRUSTPAY_VA "; }
                if (Hobex_Temp.bUnionPay == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "UNIONPAY "; }
                if (Hobex_Temp.bUnionPaySms == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "UNIONPAY_SMS "; }
                if (Hobex_Temp.bVisa == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "VISA "; }
                if (Hobex_Temp.bVisaDebit == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "VISADEBIT "; }
                if (Hobex_Temp.bVisaElectron == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "VISAELECTRON "; }
                if (Hobex_Temp.bVPay == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "VPAY "; }
                if (Hobex_Temp.bWechatPay == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "WECHAT_PAY "; }
                if (Hobex_Temp.bWesternUnion == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "WESTERN_UNION "; }
                if (Hobex_Temp.bYandex == true) { sHobexAktiveAnbieter = sHobexAktiveAnbieter + "YANDEX "; }

                // Stored on the booking object so later page rendering can read which brands to
                // offer.
                IBE_Temp.sHobexAktiveAnbieter = sHobexAktiveAnbieter;

                // Defaults to EUR, so any currency value not listed in the switch below is sent as
                // EUR.
                string sWaehrung = "EUR";

                // Maps the booking currency enum to the three-letter code the gateway expects in
                // the currency parameter.
                switch (IBE_Temp.enumWaehrung)
                {
                    case EnumWaehrung.Euro:
                        sWaehrung = "EUR";
                        break;
                    case EnumWaehrung.Dollar:
                        sWaehrung = "USD";
                        break;
                    case EnumWaehrung.BritischePfund:
                        sWaehrung = "GBP";
                        break;
                    case EnumWaehrung.SchweizerFranken:
                        sWaehrung = "CHF";
                        break;
                }

                // Running total of what is charged now; it stays 0 when there are no active
                // bookings or no room selection matches.
                double dGesamtPreis = 0;
                // Ensures the voucher is subtracted at most once, even when several bookings each
                // have a selected room.
                bool bGutscheinAbgezogen = false;
                string sBezeichnung = "";

                // Without a booking list the amount sent is 0.
                if (IBE_Temp.L_BZ != null)
                {
                    for (int d = 0; d < IBE_Temp.L_BZ.Count; d++)
                    {
                        // Inactive bookings add nothing to the total.
                        if (IBE_Temp.L_BZ[d].bAktiv == true)
                        {
                            if (IBE_Temp.L_BZ[d].L_Z != null)
                            {
                                // Only the room whose index equals the parsed sZiAuswahl value is
                                // priced; an unparsable selection that yields -1 matches no index,
                                // so that booking contributes nothing, its meals and extras
                                // included.
                                for (int z = 0; z < IBE_Temp.L_BZ[d].L_Z.Count; z++)
                                {
                                    // Auswahlzimmer
                                    if (z == FE.Get_Integer(FE.Check_Eingaben(IBE_Temp.L_BZ[d].sZiAuswahl, true, -1)))
                                    {
                                        // Preis Verpflegungen
                                        if (IBE_Temp.L_BZ[d].L_V != null)
                                        {
                                            // Meal prices are added once per selected room, not
                                            // multiplied by any quantity.
                                            for (int v = 0; v < IBE_Temp.L_BZ[d].L_V.Count; v++)
                                            {
                                                // A meal counts when the guest chose it or when it
                                                // is mandatory for the booking.
                                                if (IBE_Temp.L_BZ[d].L_V[v].bAktiv == true || IBE_Temp.L_BZ[d].L_V[v].bBuchungPflicht == true)
                                                {

                                                    dGesamtPreis = dGesamtPreis + IBE_Temp.L_BZ[d].L_V[v].dPreis;
                                                }
                                            }
                                        }

                                        // Preis Extras
                                        if (IBE_Temp.L_BZ[d].L_E != null)
                                        {
                                            // Extras are multiplied by their quantity; for
                                            // example, a price of 15 with quantity 3 adds 45.
                                            for (int e = 0; e < IBE_Temp.L_BZ[d].L_E.Count; e++)
                                            {
                                                // Zero or negative quantities are skipped.
                                                if (IBE_Temp.L_BZ[d].L_E[e].iMenge > 0)
                                                {
                                                    dGesamtPreis = dGesamtPreis + (IBE_Temp.L_BZ[d].L_E[e].dPreis * IBE_Temp.L_BZ[d].L_E[e].iMenge);
                                                }
                                            }
                                        }


                                        // A guaranteed room with a positive deposit is charged
                                        // only its deposit now; otherwise the full room price is
                                        // added.
                                        if (IBE_Temp.L_BZ[d].L_Z[z].bGarantie == true && IBE_Temp.L_BZ[d].L_Z[z].dAnzahlung > 0)
                                        {
                                            // Percentage mode, or any HotDeal offer, treats
                                            // dAnzahlung as a percent of the room price rather
                                            // than an amount.
                                            if (IBE_Temp.enumAnzArt == EnumAnzahlungArt.Prozent || IBE_Temp.L_BZ[d].L_Z[z].enumAngebotArt == EnumAngebotArt.HotDeal)
                                            {
                                                if (IBE_Temp.L_BZ[d].L_Z[z].dGesamtpreisRabatt > 0)
                                                {
                                                    // The discounted total is the base when it is set;
                                                    // for example, a discounted total of 400 with a
                                                    // deposit of 20 adds 400 / 100 * 20 = 80.
                                                    dGesamtPreis = dGesamtPreis + ((IBE_Temp.L_BZ[d].L_Z[z].dGesamtpreisRabatt / 100) * IBE_Temp.L_BZ[d].L_Z[z].dAnzahlung);
                                                }
                                                else
                                                {
                                                    dGesamtPreis = dGesamtPreis + ((IBE_Temp.L_BZ[d].L_Z[z].dGesamtpreis / 100) * IBE_Temp.L_BZ[d].L_Z[z].dAnzahlung);
                                                }
                                            }
                                            else
                                            {
                                                // In the other case dAnzahlung is added as a fixed
                                                // amount in the booking currency.
                                                dGesamtPreis = dGesamtPreis + IBE_Temp.L_BZ[d].L_Z[z].dAnzahlung;
                                            }
                                        }
                                        else
                                        {
                                            // The discounted total wins whenever it is above 0; a
                                            // value of 0 means no discount, so the list price is
                                            // used.
                                            if (IBE_Temp.L_BZ[d].L_Z[z].dGesamtpreisRabatt > 0)
                                            {
                                                dGesamtPreis = dGesamtPreis + IBE_Temp.L_BZ[d].L_Z[z].dGesamtpreisRabatt;
                                            }
                                            else
                                            {
                                                dGesamtPreis = dGesamtPreis + IBE_Temp.L_BZ[d].L_Z[z].dGesamtpreis;
                                            }
                                        }

                                        // Gutschein 
                                        if (!bGutscheinAbgezogen && !string.IsNullOrWhiteSpace(IBE_Temp.sGutscheinNr) && string.IsNullOrWhiteSpace(IBE_Temp.sGutscheinFehler) && IBE_Temp.dGutscheinBetrag > 0)
                                        {
                                            // Applied to the running total at the first selected
                                            // room, and only when a voucher number exists, no
                                            // voucher error is recorded and the amount is above 0.
                                            dGesamtPreis = dGesamtPreis - IBE_Temp.dGutscheinBetrag;
                                            bGutscheinAbgezogen = true;
                                        }


                                        // Bezeichnung
                                        if (sBezeichnung.Trim() != "")
                                        {
                                            sBezeichnung = sBezeichnung + "\r\n";
                                        }

                                        sBezeichnung = sBezeichnung + "1 " + IBE_Temp.L_BZ[d].L_Z[z].sBez;

                                    }
                                }
                            }
                        }
                    }

                }

              

                // Live checkout endpoint; demo accounts are redirected to the test host below.
                string sUrl = "https://oppwa.com/v1/checkouts";

                // Test
                if (FE.Check_DemoAccount(IBE_Temp.sHotelId) == true)
                {
                    // Demo hotels use the gateway's test system, so no real money moves for them.
                    sUrl = "https://test.oppwa.com/v1/checkouts";
                }

                // Form-encoded checkout request. The amount uses the "F" format with any comma
                // turned into a dot, so 80 becomes "80.00" even under cultures that use a decimal
                // comma. paymentType DB is passed unchanged, and the reservation number is used as
                // both the invoice and the transaction reference. Every value is URL-encoded.
                string sParameter = "entityId=" + HttpUtility.UrlEncode(Hobex_Temp.sEntityId) + "&amount=" + HttpUtility.UrlEncode(dGesamtPreis.ToString("F").Replace(",", ".")) + "&currency=" + HttpUtility.UrlEncode(sWaehrung) + "&paymentType=DB&merchantInvoiceId=" + HttpUtility.UrlEncode(IBE_Temp.sResNr) + "&merchantTransactionId=" + HttpUtility.UrlEncode(IBE_Temp.sResNr) + "&billing.city=" + HttpUtility.UrlEncode(IBE_Temp.sReOrt) + "&billing.country=" + HttpUtility.UrlEncode(FE.Get_Land(IBE_Temp.enumReLand)) + "&billing.street1=" + HttpUtility.UrlEncode(IBE_Temp.sReStrasse) + "&billing.postcode=" + HttpUtility.UrlEncode(IBE_Temp.sRePlz) + "&customer.email=" + HttpUtility.UrlEncode(IBE_Temp.sReEmail);

                // POST authenticated with the configured bearer token; the raw response body comes
                // back as a string.
                string sResult = FE.Send_Request(sUrl, sParameter, Hobex_Temp.sBearer, "", "application/x-www-form-urlencoded", false, null, "POST","",null);

                // Request and response are both logged after the call, so the log holds the pair
                // even when the response reports a failure.
                FE.Write_ProtokollWebservice("IBE", sParameter, "Hobex_PaymentPageInitialize", sUrl + " Request", IBE_Temp.sHotelId, "Hobex");
                FE.Write_ProtokollWebservice("IBE", sResult, "Hobex_PaymentPageInitialize", sUrl + " Response", IBE_Temp.sHotelId, "Hobex");

                // Failure is detected by a case-insensitive search for "ERROR" anywhere in the
                // body, so any response containing that word is handled as a failed
                // initialisation.
                if (sResult.ToUpper().Contains("ERROR") == false)
                {

                    // Parsed dynamically with Newtonsoft.Json; only the id property is read.
                    dynamic oJson = JsonConvert.DeserializeObject(sResult);

                    if (oJson.id != null)
                    {
                        // This checkout id is what Get_Order later puts into its status URL, so it
                        // must be stored before the payment page is shown.
                        IBE_Temp.sHobexCheckoutId = oJson.id;
                    }

                    FE.Write_ProtokollWebservice("IBE", "Res-Nr.: " + IBE_Temp.sResNr + "\r\nENDE Payment-Page initialisieren\r\n\r\n", "Hobex Ablauf", "", IBE_Temp.sHotelId, "Hobex");

                }
                else
                {
                    // Only an end marker is logged here; the response itself was already logged
                    // above.
                    FE.Write_ProtokollWebservice("IBE", "Res-Nr.: " + IBE_Temp.sResNr + "\r\nENDE Fehler Response Payment-Page initialisieren\r\n\r\n", "Hobex Ablauf", "", IBE_Temp.sHotelId, "Hobex");
                }
            }
            catch (System.Exception Ex_Allg)
            {
                // Exceptions from pricing, the HTTP call or JSON parsing end here: an end marker
                // goes to the webservice log and message and stack trace go to the error log, and
                // the exception is not rethrown.
                FE.Write_ProtokollWebservice("IBE", "Res-Nr.: " + IBE_Temp.sResNr + "\r\nENDE Fehler Exception Payment-Page initialisieren\r\n\r\n", "Hobex Ablauf", "", IBE_Temp.sHotelId, "Hobex");
                FE.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Ex_Allg.Message, Ex_Allg.StackTrace);
            }
        }

        /// <summary>
        /// Queries the payment result of the checkout created by Create_Iframe. It returns true
        /// only when the gateway reports an accepted result code with a description; it then sets
        /// bBezahlt, card type, amount and currency on IBE_Temp. Every other path, exceptions
        /// included, returns false.
        /// </summary>
        public bool Get_Order(ref IBE IBE_Temp)
        {

            Functions FE = new Functions();

            try
            {
                // The gateway configuration is loaded fresh from the admin layer for the hotel
                // instead of being passed in.
                IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme.HobexFunctions HobexFunc = new IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme.HobexFunctions();

                // Supplies the entity id and bearer token for this hotel's account.
                Admin.Schnittstellen.WeitereSysteme.Hobex Hobex_Temp = HobexFunc.Get_Hobex(IBE_Temp.sHotelId);

                // The checkout id and entity id are appended to the path and query as they are,
                // without URL encoding.
                string sUrl = "https://oppwa.com/v1/checkouts/" + IBE_Temp.sHobexCheckoutId + "/payment?entityId=" + Hobex_Temp.sEntityId;

                // Test
                if (FE.Check_DemoAccount(IBE_Temp.sHotelId) == true)
                {
                    sUrl = "https://test.oppwa.com/v1/checkouts/" + IBE_Temp.sHobexCheckoutId + "/payment?entityId=" + Hobex_Temp.sEntityId;
                }

                // GET request with an empty body; the same bearer token as the checkout creation
                // is used.
                string sResult = FE.Send_Request(sUrl, "", Hobex_Temp.sBearer, "", "application/x-www-form-urlencoded", false, null, "GET", "", null);

                FE.Write_ProtokollWebservice("IBE", "", "Hobex_GetOrder", sUrl + " Request", IBE_Temp.sHotelId, "Hobex");
                FE.Write_ProtokollWebservice("IBE", sResult, "Hobex_GetOrder", sUrl + " Response", IBE_Temp.sHotelId, "Hobex");

                // The same "ERROR" substring test as in Create_Iframe; a match skips all
                // processing and the method returns false.
                if (sResult.ToUpper().Contains("ERROR") == false)
                {

                    dynamic oJson = JsonConvert.DeserializeObject(sResult);

                    if (oJson.result != null)
                    {
                        if (oJson.result.code != null)
                        {
                            // Result codes are dotted strings; only their leading characters are
                            // compared below.
                            string sResultCode = oJson.result.code;

                            // Accepted only when the code starts with "000" and its first seven
                            // characters are not "000.200". A code shorter than seven characters
                            // that starts with "000" makes Substring throw, which the catch turns
                            // into a false return.
                            if (sResultCode.Substring(0, 3) == "000" && sResultCode.Substring(0, 7) != "000.200")
                            {
                                if (oJson.result.description != null)
                                {
                                    // Set only when a description is present as well, so an
                                    // accepted code without a description still returns false and
                                    // leaves bBezahlt unchanged.
                                    IBE_Temp.bBezahlt = true;

                                    if (oJson.paymentBrand != null)
                                    {
                                        // The brand code reported by the gateway is stored as the
                                        // card type.
                                        IBE_Temp.sKKTyp = oJson.paymentBrand;
                                    }                                      

                                    if (oJson.amount != null)
                                    {
                                        // The charged amount is kept in hundredths: an amount of
                                        // 12.5 becomes "1250".
                                        IBE_Temp.sKKBetrag = (Convert.ToDouble(oJson.amount) * 100).ToString();

                                        if (IBE_Temp.L_BZ != null)
                                        {
                                            // Splits the charged amount across the bookings, each
                                            // compared against its own total in hundredths.
                                            for (int i = 0; i < IBE_Temp.L_BZ.Count; i++)
                                            {
                                                if (IBE_Temp.sKKBetrag.Trim() != "")
                                                {
                                                    // If more was charged than this booking costs, the
                                                    // booking gets exactly its own total; for example,
                                                    // 15000 charged against a total of 100 gives
                                                    // "10000".
                                                    if (FE.Get_Double(IBE_Temp.sKKBetrag, false) > (IBE_Temp.L_BZ[i].dGesamtpreis * 100))
                                                    {
                                                        IBE_Temp.L_BZ[i].sKKBetrag = (IBE_Temp.L_BZ[i].dGesamtpreis * 100).ToString();
                                                    }
                                                    else if (FE.Get_Double(IBE_Temp.sKKBetrag, false) < (IBE_Temp.L_BZ[i].dGesamtpreis * 100))
                                                    {
                                                        // If less was charged, the booking gets an equal
                                                        // share of the charged amount; for example, 5000
                                                        // charged with two bookings gives "2500" to each
                                                        // booking whose total is above 50.
                                                        IBE_Temp.L_BZ[i].sKKBetrag = (FE.Get_Double(IBE_Temp.sKKBetrag, false) / IBE_Temp.L_BZ.Count).ToString();
                                                    }
                                                    else
                                                    {
                                                        // An exact match gives the booking the full charged
                                                        // amount.
                                                        IBE_Temp.L_BZ[i].sKKBetrag = IBE_Temp.sKKBetrag;
                                                    }
                                                }

                                            }
                                        }

                                    }

                                    if (oJson.currency != null)
                                    {
                                        // The currency is taken from the gateway response, not
                                        // from the booking.
                                        IBE_Temp.sKKWaehrung = oJson.currency;
                                    }

                                    // Returned without reaching the end-of-method false, so the
                                    // currency is the last value set on success.
                                    return true;

                                }


                            }
                        }

                    }


                }

            }
            catch (System.Exception Ex_Allg)
            {
                // Errors go to the error log only; the method then falls through to return false,
                // which callers treat the same as an unpaid checkout.
                FE.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Ex_Allg.Message, Ex_Allg.StackTrace);
            }


            // Reached for every case except an accepted, described result: error responses, a
            // missing result or code, a rejected code, or an exception.
            return false;
        }
        #endregion

    }
}
