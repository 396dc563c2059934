/*
 * Creates a hosted checkout with the payment provider for a reservation, and later reads the
 * outcome of the payment made there. Create_Iframe builds the list of enabled payment methods and
 * maps the currency. It adds up the selected offers and posts that total to the provider's
 * checkout endpoint, which is the test host for demo accounts. It then stores the returned
 * checkout id on IBE_Temp and in the RESERVIERUNG row, and updates the offer. Get_Order needs that
 * stored sHobexCheckoutId, so it must run after Create_Iframe: on an accepted result it records
 * the card data, marks the reservation paid and updates the offer, and on an error response it
 * deletes the booking. Both methods work on the same IBE_Temp passed by ref, and both log any
 * exception instead of throwing it.
 */
using System;
using System.Globalization;
using System.Linq;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.Database;
using Newtonsoft.Json;

namespace IxneDex.BusinessLayer.Angebotmanager
{
    /// <summary>
    /// Holds no fields; each method creates its own Functions, SqlFunctions and AngeboteFunctions
    /// helpers, so calls share nothing except the IBE object passed to them.
    /// </summary>
    public class HobexFunctions
    {
        public HobexFunctions() { }

        /// <summary>
        /// Returns nothing and swallows every exception, so the caller can only judge success by
        /// whether IBE_Temp.sHobexCheckoutId was set. Hobex_Temp supplies the method flags, entity
        /// id and bearer token, and AngebotId selects the offer passed to Update_Angebot.
        /// </summary>
        public void Create_Iframe(ref IxneDex.BusinessLayer.Angebotmanager.IBE IBE_Temp, IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme.Hobex Hobex_Temp, Guid AngebotId)
        {
            Functions Functions = new Functions();

            try
            {
                IxneDex.Database.SqlFunctions SqlFunctions = new IxneDex.Database.SqlFunctions();

                // Writes the start marker of the flow log, which every path below closes with a
                // matching end or error marker.
                Functions.Write_ProtokollWebservice("Angebotmanager", "Res-Nr.: " + IBE_Temp.sReservierungsnummer + "\r\nPayment-Page initialisieren\r\n\r\n", "Hobex Ablauf", "", IBE_Temp.sHotelId, "Hobex", null, null);

                // Concatenates the parts of the local time: the year, then month, day, hour,
                // minute and second each padded to two digits, and milliseconds padded to three.
                // With a four-digit year this gives a 17-digit purely numeric id.
                IBE_Temp.sHobexTransactionId = DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00") + DateTime.Now.Hour.ToString("00") + DateTime.Now.Minute.ToString("00") + DateTime.Now.Second.ToString("00") + DateTime.Now.Millisecond.ToString("000");

                // Each enabled flag appends a fixed token followed by one space, so the result
                // ends with a space and is an empty string when no flag is set. The order of these
                // checks sets the order of the tokens: with only bMaster and bVisa set the list is
                // "MASTER VISA ".
                string sPaymentMethods = "";
                if (Hobex_Temp.bAffirm) { sPaymentMethods += "AFFIRM "; }
                if (Hobex_Temp.bAfterPay) { sPaymentMethods += "AFTERPAY "; }
                if (Hobex_Temp.bAirplus) { sPaymentMethods += "AIRPLUS "; }
                if (Hobex_Temp.bAlia) { sPaymentMethods += "ALIA "; }
                if (Hobex_Temp.bAliaDebit) { sPaymentMethods += "ALIADEBIT "; }
                if (Hobex_Temp.bAliPay) { sPaymentMethods += "ALIPAY "; }
                if (Hobex_Temp.bAmex) { sPaymentMethods += "AMEX "; }
                if (Hobex_Temp.bApostar) { sPaymentMethods += "APOSTAR "; }
                if (Hobex_Temp.bApplePay) { sPaymentMethods += "APPLEPAY "; }
                if (Hobex_Temp.bArgencard) { sPaymentMethods += "ARGENCARD "; }
                if (Hobex_Temp.bAstropayStreamlineCash) { sPaymentMethods += "ASTROPAY_STREAMLINE_CASH "; }
                if (Hobex_Temp.bAstropayStreamlineOT) { sPaymentMethods += "ASTROPAY_STREAMLINE_OT "; }
                if (Hobex_Temp.bBaloto) { sPaymentMethods += "BALOTO "; }
                if (Hobex_Temp.bBancolombia) { sPaymentMethods += "BANCOLOMBIA "; }
                if (Hobex_Temp.bBbvaContinental) { sPaymentMethods += "BBVA_CONTINENTAL "; }
                if (Hobex_Temp.bBcmc) { sPaymentMethods += "BCMC "; }
                if (Hobex_Temp.bBcp) { sPaymentMethods += "BCP "; }
                if (Hobex_Temp.bBevalida) { sPaymentMethods += "BEVALIDA "; }
                if (Hobex_Temp.bBitcoin) { sPaymentMethods += "BITCOIN "; }
                if (Hobex_Temp.bBoleto) { sPaymentMethods += "BOLETO "; }
                if (Hobex_Temp.bBotonPse) { sPaymentMethods += "BOTON_PSE "; }
                if (Hobex_Temp.bCajaArequipa) { sPaymentMethods += "CAJA_AREQUIPA "; }
                if (Hobex_Temp.bCajaCusco) { sPaymentMethods += "CAJA_CUSCO "; }
                if (Hobex_Temp.bCajaHuancayo) { sPaymentMethods += "CAJA_HUANCAYO "; }
                if (Hobex_Temp.bCajaIca) { sPaymentMethods += "CAJA_ICA "; }
                if (Hobex_Temp.bCajaPiura) { sPaymentMethods += "CAJA_PIURA "; }
                if (Hobex_Temp.bCajaTacna) { sPaymentMethods += "CAJA_TACNA "; }
                if (Hobex_Temp.bCajaTrujillo) { sPaymentMethods += "CAJA_TRUJILLO "; }
                if (Hobex_Temp.bCarnet) { sPaymentMethods += "CARNET "; }
                if (Hobex_Temp.bCarteBancaire) { sPaymentMethods += "CARTEBANCAIRE "; }
                if (Hobex_Temp.bCarteBleue) { sPaymentMethods += "CARTEBLEUE "; }
                if (Hobex_Temp.bCashu) { sPaymentMethods += "CASHU "; }
                if (Hobex_Temp.bCencosud) { sPaymentMethods += "CENCOSUD "; }
                if (Hobex_Temp.bChinaUnionPay) { sPaymentMethods += "CHINAUNIONPAY "; }
                if (Hobex_Temp.bDankort) { sPaymentMethods += "DANKORT "; }
                if (Hobex_Temp.bDaoPay) { sPaymentMethods += "DAOPAY "; }
                if (Hobex_Temp.bDimonex) { sPaymentMethods += "DIMONEX "; }
                if (Hobex_Temp.bDiners) { sPaymentMethods += "DINERS "; }
                if (Hobex_Temp.bDirectDebitSepa) { sPaymentMethods += "DIRECTDEBIT_SEPA "; }
                if (Hobex_Temp.bDiscover) { sPaymentMethods += "DISCOVER "; }
                if (Hobex_Temp.bEfecty) { sPaymentMethods += "EFECTY "; }
                if (Hobex_Temp.bElo) { sPaymentMethods += "ELO "; }
                if (Hobex_Temp.bEntercash) { sPaymentMethods += "ENTERCASH "; }
                if (Hobex_Temp.bEnterpay) { sPaymentMethods += "ENTERPAY "; }
                if (Hobex_Temp.bEps) { sPaymentMethods += "EPS "; }
                if (Hobex_Temp.bFacilyPay3x) { sPaymentMethods += "FACILYPAY_3X "; }
                if (Hobex_Temp.bFacilyPay3xSansFrais) { sPaymentMethods += "FACILYPAY_3XSANSFRAIS "; }
                if (Hobex_Temp.bFacilyPay4x) { sPaymentMethods += "FACILYPAY_4X "; }
                if (Hobex_Temp.bFacilyPay4xSansFrais) { sPaymentMethods += "FACILYPAY_4XSANSFRAIS "; }
                if (Hobex_Temp.bGana) { sPaymentMethods += "GANA "; }
                if (Hobex_Temp.bGiropay) { sPaymentMethods += "GIROPAY "; }
                if (Hobex_Temp.bGooglePay) { sPaymentMethods += "GOOGLEPAY "; }
                if (Hobex_Temp.bHipercard) { sPaymentMethods += "HIPERCARD "; }
                if (Hobex_Temp.bIdeal) { sPaymentMethods += "IDEAL "; }
                if (Hobex_Temp.bIkanooiSe) { sPaymentMethods += "IKANOOI_SE "; }
                if (Hobex_Temp.bInicis) { sPaymentMethods += "INICIS "; }
                if (Hobex_Temp.bInteracOnline) { sPaymentMethods += "INTERAC_ONLINE "; }
                if (Hobex_Temp.bInterbank) { sPaymentMethods += "INTERBANK "; }
                if (Hobex_Temp.bJcb) { sPaymentMethods += "JCB "; }
                if (Hobex_Temp.bKlarnaPaymentsBillpay) { sPaymentMethods += "KLARNA_PAYMENTS_BILLPAY "; }
                if (Hobex_Temp.bKlarnaPaymentsPayLater) { sPaymentMethods += "KLARNA_PAYMENTS_PAYLATER "; }
                if (Hobex_Temp.bKlarnaPaymentsPayNow) { sPaymentMethods += "KLARNA_PAYMENTS_PAYNOW "; }
                if (Hobex_Temp.bKlarnaPaymentsSliceIt) { sPaymentMethods += "KLARNA_PAYMENTS_SLICEIT "; }
                if (Hobex_Temp.bMada) { sPaymentMethods += "MADA "; }
                if (Hobex_Temp.bMaestro) { sPaymentMethods += "MAESTRO "; }
                if (Hobex_Temp.bMaster) { sPaymentMethods += "MASTER "; }
                if (Hobex_Temp.bMasterDebit) { sPaymentMethods += "MASTERDEBIT "; }
                if (Hobex_Temp.bMasterpass) { sPaymentMethods += "MASTERPASS "; }
                if (Hobex_Temp.bMbway) { sPaymentMethods += "MBWAY "; }
                if (Hobex_Temp.bMercadolivre) { sPaymentMethods += "MERCADOLIVRE "; }
                if (Hobex_Temp.bMoneyBooker) { sPaymentMethods += "MONEYBOOKERS "; }
                if (Hobex_Temp.bMoneysafe) { sPaymentMethods += "MONEYSAFE "; }
                if (Hobex_Temp.bNaranja) { sPaymentMethods += "NARANJA "; }
                if (Hobex_Temp.bNativa) { sPaymentMethods += "NATIVA "; }
                if (Hobex_Temp.bNequi) { sPaymentMethods += "NEQUI "; }
                if (Hobex_Temp.bOneCard) { sPaymentMethods += "ONECARD "; }
                if (Hobex_Temp.bOxxo) { sPaymentMethods += "OXXO "; }
                if (Hobex_Temp.bPagoEfectivo) { sPaymentMethods += "PAGO_EFECTIVO "; }
                if (Hobex_Temp.bPagoFacil) { sPaymentMethods += "PAGO_FACIL "; }
                if (Hobex_Temp.bPayBox) { sPaymentMethods += "PAYBOX "; }
                if (Hobex_Temp.bPayDirekt) { sPaymentMethods += "PAYDIREKT "; }
                if (Hobex_Temp.bPayNet) { sPaymentMethods += "PAYNET "; }
                if (Hobex_Temp.bPayolutionElv) { sPaymentMethods += "PAYOLUTION_ELV "; }
                if (Hobex_Temp.bPayolutionIns) { sPaymentMethods += "PAYOLUTION_INS "; }
                if (Hobex_Temp.bPayolutionInvoice) { sPaymentMethods += "PAYOLUTION_INVOICE "; }
                if (Hobex_Temp.bPaypal) { sPaymentMethods += "PAYPAL "; }
                if (Hobex_Temp.bPaySafeCard) { sPaymentMethods += "PAYSAFECARD "; }
                if (Hobex_Temp.bPayTrail) { sPaymentMethods += "PAYTRAIL "; }
                if (Hobex_Temp.bPfKarteDirect) { sPaymentMethods += "PF_KARTE_DIRECT "; }
                if (Hobex_Temp.bPoli) { sPaymentMethods += "POLI "; }
                if (Hobex_Temp.bPrePayment) { sPaymentMethods += "PREPAYMENT "; }
                if (Hobex_Temp.bPrzelewy) { sPaymentMethods += "PRZELEWY "; }
                if (Hobex_Temp.bPuntoRed) { sPaymentMethods += "PUNTO_RED "; }
                if (Hobex_Temp.bQiwi) { sPaymentMethods += "QIWI "; }
                if (Hobex_Temp.bRapiPago) { sPaymentMethods += "RAPI_PAGO "; }
                if (Hobex_Temp.bRatenkauf) { sPaymentMethods += "RATENKAUF "; }
                if (Hobex_Temp.bRedServi) { sPaymentMethods += "RED_SERVI "; }
                if (Hobex_Temp.bSadad) { sPaymentMethods += "SADAD "; }
                if (Hobex_Temp.bScotiabank) { sPaymentMethods += "SCOTIABANK "; }
                if (Hobex_Temp.bSencillito) { sPaymentMethods += "SENCILLITO "; }
                if (Hobex_Temp.bSepa) { sPaymentMethods += "SEPA "; }
                if (Hobex_Temp.bServired) { sPaymentMethods += "SERVIRED "; }
                if (Hobex_Temp.bShetab) { sPaymentMethods += "SHETAB "; }
                if (Hobex_Temp.bSibsMultibanco) { sPaymentMethods += "SIBS_MULTIBANCO "; }
                if (Hobex_Temp.bSistemaClave) { sPaymentMethods += "SISTEMACLAVE "; }
                if (Hobex_Temp.bSofinco) { sPaymentMethods += "SOFINCO "; }
                if (Hobex_Temp.bSofincoSansFrais) { sPaymentMethods += "SOFINCOSANSFRAIS "; }
                if (Hobex_Temp.bSofortueberweisung) { sPaymentMethods += "SOFORTUEBERWEISUNG "; }
                if (Hobex_Temp.bStcPay) { sPaymentMethods += "STC_PAY "; }
                if (Hobex_Temp.bSuRed) { sPaymentMethods += "SU_RED "; }
                if (Hobex_Temp.bSuSuerte) { sPaymentMethods += "SU_SUERTE "; }
                if (Hobex_Temp.bTarjetaShopping) { sPaymentMethods += "TARJETASHOPPING "; }
                if (Hobex_Temp.bTCard) { sPaymentMethods += "TCARD "; }
                if (Hobex_Temp.bTCardDebit) { sPaymentMethods += "TCARDDEBIT "; }
                if (Hobex_Temp.bTenPay) { sPaymentMethods += "TENPAY "; }
                if (Hobex_Temp.bTrustly) { sPaymentMethods += "TRUSTLY "; }
                if (Hobex_Temp.bTrustpayVa) { sPaymentMethods += "TRUSTPAY_VA "; }
                if (Hobex_Temp.bUnionPay) { sPaymentMethods += "UNIONPAY "; }
                if (Hobex_Temp.bUnionPaySms) { sPaymentMethods += "UNIONPAY_SMS "; }
                if (Hobex_Temp.bVisa) { sPaymentMethods += "VISA "; }
                if (Hobex_Temp.bVisaDebit) { sPaymentMethods += "VISADEBIT "; }
                if (Hobex_Temp.bVisaElectron) { sPaymentMethods += "VISAELECTRON "; }
                if (Hobex_Temp.bVPay) { sPaymentMethods += "VPAY "; }
                if (Hobex_Temp.bWechatPay) { sPaymentMethods += "WECHAT_PAY "; }
                if (Hobex_Temp.bWesternUnion) { sPaymentMethods += "WESTERN_UNION "; }
                if (Hobex_Temp.bYandex) { sPaymentMethods += "YANDEX "; }

                // Only the IBE object receives this list; the request body built below does not
                // contain it.
                IBE_Temp.sHobexAktiveAnbieter = sPaymentMethods;

                // EUR is both the starting value and what any currency not matched by the switch
                // falls back to.
                string sCurrency = "EUR";
                switch (IBE_Temp.enumWaehrung)
                {
                    case EnumWaehrung.Euro: sCurrency = "EUR"; break;
                    case EnumWaehrung.Dollar: sCurrency = "USD"; break;
                    case EnumWaehrung.BritischePfund: sCurrency = "GBP"; break;
                    case EnumWaehrung.SchweizerFranken: sCurrency = "CHF"; break;
                }

                // dGesamt collects the amount to charge, sMerchant collects one text line per
                // selected offer, and bGutscheinAbgezogen makes sure the voucher is taken off only
                // once for all rooms.
                double dGesamt = 0;
                string sMerchant = "";
                bool bGutscheinAbgezogen = false;

                // A null list at any level is skipped instead of failing. Only offers with
                // bAusgewaehlt set add to the total or to sMerchant.
                if (IBE_Temp.List_Zimmer != null)
                {
                    for (int i = 0; i < IBE_Temp.List_Zimmer.Count; i++)
                    {
                        if (IBE_Temp.List_Zimmer[i].List_Angebote != null)
                        {
                            for (int ii = 0; ii < IBE_Temp.List_Zimmer[i].List_Angebote.Count; ii++)
                            {
                                if (IBE_Temp.List_Zimmer[i].List_Angebote[ii].bAusgewaehlt == true)
                                {
                                    if (IBE_Temp.List_Zimmer[i].List_Angebote[ii].List_Verpflegungen != null)
                                    {
                                        for (int iii = 0; iii < IBE_Temp.List_Zimmer[i].List_Angebote[ii].List_Verpflegungen.Count; iii++)
                                        {
                                            // A board option counts if it is active or mandatory,
                                            // and its dPreis is added once with no quantity
                                            // factor.
                                            if (IBE_Temp.List_Zimmer[i].List_Angebote[ii].List_Verpflegungen[iii].bAktiv == true || IBE_Temp.List_Zimmer[i].List_Angebote[ii].List_Verpflegungen[iii].bBuchungPflicht == true)
                                            {
                                                dGesamt += IBE_Temp.List_Zimmer[i].List_Angebote[ii].List_Verpflegungen[iii].dPreis;
                                            }
                                        }
                                    }

                                    if (IBE_Temp.List_Zimmer[i].List_Angebote[ii].List_Extraleistungen != null)
                                    {
                                        for (int iii = 0; iii < IBE_Temp.List_Zimmer[i].List_Angebote[ii].List_Extraleistungen.Count; iii++)
                                        {
                                            // Extras are charged as price times quantity, and only
                                            // when the quantity is positive; for example 2 × 15.0
                                            // adds 30.0.
                                            if (IBE_Temp.List_Zimmer[i].List_Angebote[ii].List_Extraleistungen[iii].iMenge > 0)
                                            {
                                                dGesamt += (IBE_Temp.List_Zimmer[i].List_Angebote[ii].List_Extraleistungen[iii].dPreis * IBE_Temp.List_Zimmer[i].List_Angebote[ii].List_Extraleistungen[iii].iMenge);
                                            }
                                        }
                                    }

                                    // For a guaranteed offer with a positive deposit, only the
                                    // deposit is charged and the full offer price is not added.
                                    if (IBE_Temp.List_Zimmer[i].List_Angebote[ii].bGarantie && IBE_Temp.List_Zimmer[i].List_Angebote[ii].dAnzahlung > 0)
                                    {
                                        // In the percentage case dAnzahlung is a percent of the
                                        // discounted price when that price is positive, otherwise
                                        // of the full price. For example dGesamtpreisRabatt 400
                                        // and dAnzahlung 30 give 400 / 100 × 30 = 120. Hot deals
                                        // always take this branch, whatever enumAnzArt is set to.
                                        if (IBE_Temp.enumAnzArt == EnumAnzahlungArt.Prozent || IBE_Temp.List_Zimmer[i].List_Angebote[ii].enumAngebotArt == EnumAngebotArt.HotDeal)
                                        {
                                            if (IBE_Temp.List_Zimmer[i].List_Angebote[ii].dGesamtpreisRabatt > 0)
                                            {
                                                dGesamt += ((IBE_Temp.List_Zimmer[i].List_Angebote[ii].dGesamtpreisRabatt / 100) * IBE_Temp.List_Zimmer[i].List_Angebote[ii].dAnzahlung);
                                            }
                                            else
                                            {
                                                dGesamt += ((IBE_Temp.List_Zimmer[i].List_Angebote[ii].dGesamtpreis / 100) * IBE_Temp.List_Zimmer[i].List_Angebote[ii].dAnzahlung);
                                            }
                                        }
                                        else
                                        {
                                            // For a fixed deposit that is not a hot deal, the
                                            // deposit amount is added to dGesamt.
                                            dGesamt += IBE_Temp.List_Zimmer[i].List_Angebote[ii].dAnzahlung;
                                        }
                                    }
                                    else
                                    {
                                        // Without a guarantee or a deposit the whole offer price
                                        // is charged, and the discounted price wins whenever it is
                                        // above zero.
                                        if (IBE_Temp.List_Zimmer[i].List_Angebote[ii].dGesamtpreisRabatt > 0)
                                        {
                                            dGesamt += IBE_Temp.List_Zimmer[i].List_Angebote[ii].dGesamtpreisRabatt;
                                        }
                                        else
                                        {
                                            dGesamt += IBE_Temp.List_Zimmer[i].List_Angebote[ii].dGesamtpreis;
                                        }
                                    }

                                    // The voucher is subtracted once per booking, and
                                    // only when there is a voucher number, no voucher error and a
                                    // positive amount.
                                    if (bGutscheinAbgezogen == false && string.IsNullOrWhiteSpace(IBE_Temp.sGutscheinNr) == false && string.IsNullOrWhiteSpace(IBE_Temp.sGutscheinFehler) == true && IBE_Temp.dGutscheinBetrag > 0)
                                    {
                                        dGesamt -= IBE_Temp.dGutscheinBetrag;
                                        bGutscheinAbgezogen = true;
                                    }

                                    // The line break goes only between entries, so two selected
                                    // offers give "1 <category>\r\n1 <category>" with no break at
                                    // the end.
                                    if (string.IsNullOrWhiteSpace(sMerchant) == false)
                                    {
                                        sMerchant += "\r\n";
                                    }

                                    sMerchant += "1 " + IBE_Temp.List_Zimmer[i].List_Angebote[ii].sKategorieBezeichnung;
                                }
                            }
                        }
                    }
                }

                // Both the production and the test URL point to the same checkout path;
                // Check_DemoAccount on the hotel id chooses between them.
                string sUrl = "https://oppwa.com/v1/checkouts";

                if (Functions.Check_DemoAccount(IBE_Temp.sHotelId) == true)
                {
                    sUrl = "https://test.oppwa.com/v1/checkouts";
                }

                // The form body carries the amount from the "F" format, which gives two decimals
                // in the current culture, with any comma then replaced by a dot. So 123.5 is sent
                // as "123.50" even where the culture prints "123,50". The reservation number
                // serves as both the invoice id and the transaction id.
                string sBody = "entityId=" + Hobex_Temp.sEntityId + "&amount=" + dGesamt.ToString("F").Replace(",", ".") + "&currency=" + sCurrency + "&paymentType=DB&merchantInvoiceId=" + IBE_Temp.sReservierungsnummer + "&merchantTransactionId=" + IBE_Temp.sReservierungsnummer;

                // The request is sent as a POST with the bearer token from Hobex_Temp. The request
                // and the response are logged only after the call returns, so an exception thrown
                // in Send_Request leaves neither in the log.
                string sResult = Functions.Send_Request(sUrl, sBody, Hobex_Temp.sBearer, "", "application/x-www-form-urlencoded", false, null, "POST");
                Functions.Write_ProtokollWebservice("Angebotmanager", sBody, "Hobex_PaymentPageInitialize", sUrl + " Request", IBE_Temp.sHotelId, "Hobex", null, null);
                Functions.Write_ProtokollWebservice("Angebotmanager", sResult, "Hobex_PaymentPageInitialize", sUrl + " Response", IBE_Temp.sHotelId, "Hobex", null, null);

                // Failure is judged only by the text: a response that contains "error" in any
                // letter case skips the id, the database update and Update_Angebot, and only
                // writes the error end marker.
                if (sResult.ToUpper().Contains("ERROR") == false)
                {
                    dynamic dynObj = JsonConvert.DeserializeObject(sResult);

                    // When the response has no id, sHobexCheckoutId keeps its earlier value, and
                    // that value is still written to the database below.
                    if (dynObj.id != null)
                    {
                        IBE_Temp.sHobexCheckoutId = dynObj.id;
                    }

                    // Writes the checkout id into the reservation row whose number matches. Both
                    // values pass through Check_Eingaben before they are put into the SQL text,
                    // and the exact statement is then logged with Write_ProtokollDaten.
                    string sSql = "update RESERVIERUNG set HOBEX_CHECKOUT_ID=N'" + Functions.Check_Eingaben(IBE_Temp.sHobexCheckoutId, true, -1) + "' where RESERVIERUNGSNUMMER='" + Functions.Check_Eingaben(IBE_Temp.sReservierungsnummer, true, -1) + "'";
                    SqlFunctions.Save_DataToDatabase(sSql, false);
                    Functions.Write_ProtokollDaten(null, null, "BEARBEITEN (Hobex)", "Reservierung", this.GetType().ToString() + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name, IBE_Temp.sHotelId, IBE_Temp.sReservierungsnummer, sSql);

                    //Angebote füllen
                    AngeboteFunctions AngeboteFunctions = new AngeboteFunctions();
                    // Runs after the transaction id, method list and checkout id are set on
                    // IBE_Temp, so Update_Angebot receives the object with these values.
                    AngeboteFunctions.Update_Angebot(IBE_Temp, AngebotId);

                    Functions.Write_ProtokollWebservice("Angebotmanager", "Res-Nr.: " + IBE_Temp.sReservierungsnummer + "\r\nENDE Payment-Page initialisieren\r\n\r\n", "Hobex Ablauf", "", IBE_Temp.sHotelId, "Hobex", null, null);
                }
                else
                {
                    Functions.Write_ProtokollWebservice("Angebotmanager", "Res-Nr.: " + IBE_Temp.sReservierungsnummer + "\r\nENDE Fehler Response Payment-Page initialisieren\r\n\r\n", "Hobex Ablauf", "", IBE_Temp.sHotelId, "Hobex", null, null);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from parsing the response or from the database,
                // ends the flow with the exception marker and an error log entry. Nothing is
                // rethrown.
                Functions.Write_ProtokollWebservice("Angebotmanager", "Res-Nr.: " + IBE_Temp.sReservierungsnummer + "\r\nENDE Fehler Exception Payment-Page initialisieren\r\n\r\n", "Hobex Ablauf", "", IBE_Temp.sHotelId, "Hobex", null, null);
                Functions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotsmanager", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns true only when the provider reports an accepted payment with a description. The
        /// provider settings come from the hotel id rather than from a parameter, and the checkout
        /// id must already be on IBE_Temp from Create_Iframe.
        /// </summary>
        public bool Get_Order(ref IxneDex.BusinessLayer.Angebotmanager.IBE IBE_Temp, Guid AngebotId)
        {
            Functions Functions = new Functions();

            try
            {
                IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme.HobexFunctions HobexFunctions = new IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme.HobexFunctions();
                // Loads the entity id and bearer token for this hotel; these must match the ones
                // used when the checkout was created.
                IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme.Hobex Hobex = HobexFunctions.Get_Hobex(IBE_Temp.sHotelId);

                // The checkout id goes into the path and the entity id into the query string; the
                // GET below sends an empty body.
                string sUrl = "https://oppwa.com/v1/checkouts/" + IBE_Temp.sHobexCheckoutId + "/payment?entityId=" + Hobex.sEntityId;

                if (Functions.Check_DemoAccount(IBE_Temp.sHotelId) == true)
                {
                    sUrl = "https://test.oppwa.com/v1/checkouts/" + IBE_Temp.sHobexCheckoutId + "/payment?entityId=" + Hobex.sEntityId;
                }

                string sResult = Functions.Send_Request(sUrl, "", Hobex.sBearer, "", "application/x-www-form-urlencoded", false, null, "GET");
                Functions.Write_ProtokollWebservice("Angebotmanager", "", "Hobex_GetOrder", sUrl + " Request", IBE_Temp.sHotelId, "Hobex", null, null);
                Functions.Write_ProtokollWebservice("Angebotmanager", sResult, "Hobex_GetOrder", sUrl + " Response", IBE_Temp.sHotelId, "Hobex", null, null);

                // A response containing "error" in any letter case is the only case that deletes
                // the booking. Unaccepted codes and missing fields return false and leave the
                // booking as it is.
                if (sResult.ToUpper().Contains("ERROR") == false)
                {
                    dynamic dynObj = JsonConvert.DeserializeObject(sResult);

                    if (dynObj.result != null)
                    {
                        if (dynObj.result.code != null)
                        {
                            string sResultCode = dynObj.result.code;

                            // A code counts as accepted when it begins with "000" but not with
                            // "000.200". For example "000.000.000" passes, while "000.200.100" and
                            // "800.100.100" do not.
                            if (sResultCode.Substring(0, 3) == "000" && sResultCode.Substring(0, 7) != "000.200")
                            {
                                // The payment is marked as paid only when the response also has a
                                // description; without one the method falls through and returns
                                // false.
                                if (dynObj.result.description != null)
                                {
                                    IBE_Temp.bBezahlt = true;

                                    if (dynObj.paymentBrand != null)
                                    {
                                        IBE_Temp.sKKTyp = dynObj.paymentBrand;
                                    }

                                    if (dynObj.amount != null)
                                    {
                                        // The amount is parsed with the invariant culture and
                                        // stored in cents as a string, so "120.50" becomes
                                        // "12050".
                                        IBE_Temp.sKKBetrag = (Convert.ToDouble(dynObj.amount, CultureInfo.InvariantCulture) * 100).ToString();

                                        if (IBE_Temp.List_Zimmer != null)
                                        {
                                            //Pro Zimmer den Kreditkartenwert hinterlegen (bei Split-Zahlungen)
                                            for (int i = 0; i < IBE_Temp.List_Zimmer.Count; i++)
                                            {
                                                // Each room is compared in cents with the total
                                                // paid. If the total is larger, the room gets its
                                                // own full price; if it is smaller, it gets the
                                                // total split evenly over all rooms; if it is equal,
                                                // it gets the whole total. For example, with 120.00
                                                // paid and rooms at 100.00 and 50.00, 12000 is above
                                                // both 10000 and 5000, so the rooms get "10000" and
                                                // "5000".
                                                if (string.IsNullOrWhiteSpace(IBE_Temp.sKKBetrag) == false)
                                                {
                                                    if (Functions.Get_Double(IBE_Temp.sKKBetrag, false) > IBE_Temp.List_Zimmer[i].dGesamtpreis * 100)
                                                    {
                                                        IBE_Temp.List_Zimmer[i].sKKBetrag = (IBE_Temp.List_Zimmer[i].dGesamtpreis * 100).ToString();
                                                    }
                                                    else if (Functions.Get_Double(IBE_Temp.sKKBetrag, false) < IBE_Temp.List_Zimmer[i].dGesamtpreis * 100)
                                                    {
                                                        IBE_Temp.List_Zimmer[i].sKKBetrag = (Functions.Get_Double(IBE_Temp.sKKBetrag, false) / IBE_Temp.List_Zimmer.Count).ToString();
                                                    }
                                                    else
                                                    {
                                                        IBE_Temp.List_Zimmer[i].sKKBetrag = IBE_Temp.sKKBetrag;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    if (dynObj.currency != null)
                                    {
                                        IBE_Temp.sKKWaehrung = dynObj.currency;
                                    }

                                    // Runs after bBezahlt and the card fields are set on IBE_Temp,
                                    // so Set_ReservierungStatusBezahlt receives the completed
                                    // object.
                                    Functions.Set_ReservierungStatusBezahlt(IBE_Temp);

                                    //Angebote füllen
                                    AngeboteFunctions AngeboteFunctions = new AngeboteFunctions();
                                    // The offer is updated with the paid state before true is
                                    // returned; this is the only path that returns true.
                                    AngeboteFunctions.Update_Angebot(IBE_Temp, AngebotId);

                                    return true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    //Fehler in der Response aufgetreten, Buchung zurücksetzen (LanriroX-541)
                    AngeboteFunctions AngeboteFunctions = new AngeboteFunctions();
                    // Delete_Buchung takes IBE_Temp by ref, so the caller's object may be changed
                    // by the deletion as well.
                    AngeboteFunctions.Delete_Buchung(ref IBE_Temp, AngebotId);
                }
            }
            catch (Exception ex)
            {
                // An exception is logged and control falls through to return false. Unlike an
                // error response, an exception does not delete the booking.
                Functions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotsmanager", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            // Reached after an error response, a code that is not accepted, a missing result, code
            // or description, or a caught exception.
            return false;
        }
    }
}
