/*
 * Works out how much a hotel reservation has to pay online, sends JSON requests to a payment proxy
 * (configured or built-in base address) and records the outcome on the reservation. Get_Data fills
 * the amount, currency and merchant account on the shared IBE object; GetPaymentMethods and
 * CheckPayment call it and then post that data. The redirect flows post the returned result
 * through CheckPaymentIntern, then let CheckResponse read the result code, mark the reservation
 * paid and persist it. CheckWebhook finds hotel and reservation from the reference fields and
 * marks the booking paid directly. Each public method catches any exception, logs it and returns
 * an empty string or the IBE object it was given.
 */
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme;
using IxneDex.Database;
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.Data;
using System.Reflection;
using System.Web;

namespace IxneDex.BusinessLayer.IBE.V5.Konfiguration
{
    /// <summary>
    /// Has no fields, so every method builds its own Functions helper and works only on the IBE
    /// object passed in, which several methods change in place and also return.
    /// </summary>
    public class AdyenFunctions
    {
        /// <summary>
        /// Liest eine Adresse aus den Einstellungen (appSettings); ohne Einstellung gilt die feste Adresse
        /// </summary>
        private string Get_Einstellung(string sSchluessel, string sUrl)
        {
            // AppSettings returns null for a missing key, so only then is the built-in address
            // kept; a key that is present but empty still replaces it with an empty string.
            string sEinstellung = ConfigurationManager.AppSettings[sSchluessel];
            if (sEinstellung != null)
            {
                sUrl = sEinstellung;
            }
            return sUrl;
        }

        /// <summary>
        /// Ermittelt Betrag, Währung und Händlerkonto für den Kreditkartenpartner des Hotels
        /// </summary>
        /// <param name="IBE_Temp">Daten der IBE Reservierung</param>        
        public IBE Get_Data(IBE IBE_Temp)
        {
            // Here the helper is only used to log an exception.
            Functions fFunctions = new Functions();

            try
            {
                //Gesamtsumme vom Hotel
                IBE_Temp.dAdyenBetrag = 0;
                // Amount and currency are reset before summing because Get_Data runs again on the
                // same object, for example inside CheckResponse after CheckPaymentIntern; without
                // the reset the amount would be added twice.
                IBE_Temp.sAdyenWaehrung = "";
                // The voucher is deducted only once for the whole reservation, from the first
                // active rate reached in the loops below, not from every room.
                bool bGutscheinAbgezogen = false;

                //Daten holen
                IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme.AdyenFunctions fAdyen = new IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme.AdyenFunctions();
                // Looked up by hotel id; if no settings row is found, sAdyenMerchantId keeps
                // whatever value the object already had.
                IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme.Adyen Adyen = fAdyen.Get_Adyen(IBE_Temp.sHotelId);

                if (Adyen != null)
                {
                    // Only the merchant account comes from these settings; amount and currency are
                    // worked out from the reservation itself below.
                    IBE_Temp.sAdyenMerchantId = Adyen.sMerchantId;
                }

                if (IBE_Temp.List_BuchbareZimmer != null)
                {
                    for (int iZi = 0; iZi < IBE_Temp.List_BuchbareZimmer.Count; iZi++)
                    {
                        // A rate counts only if its room group, room, rate arrangement and rate
                        // are all active and each list on the way is non-null; any inactive level
                        // skips everything below it.
                        if ((IBE_Temp.List_BuchbareZimmer[iZi].bAktiv == true) && (IBE_Temp.List_BuchbareZimmer[iZi].List_Zimmer != null))
                        {
                            //Preis der Zimmer (Zimmer, KK-Gebühr)
                            for (int iZim = 0; iZim < IBE_Temp.List_BuchbareZimmer[iZi].List_Zimmer.Count; iZim++)
                            {
                                // Inactive rooms or rooms without rate arrangements add nothing to
                                // the amount.
                                if ((IBE_Temp.List_BuchbareZimmer[iZi].List_Zimmer[iZim].bAktiv == true) && (IBE_Temp.List_BuchbareZimmer[iZi].List_Zimmer[iZim].List_RatenArrangement != null))
                                {
                                    for (int iRArr = 0; iRArr < IBE_Temp.List_BuchbareZimmer[iZi].List_Zimmer[iZim].List_RatenArrangement.Count; iRArr++)
                                    {
                                        // Same filter one level down, for the rate arrangements of
                                        // the room.
                                        if ((IBE_Temp.List_BuchbareZimmer[iZi].List_Zimmer[iZim].List_RatenArrangement[iRArr].bAktiv == true) && (IBE_Temp.List_BuchbareZimmer[iZi].List_Zimmer[iZim].List_RatenArrangement[iRArr].List_Raten != null))
                                        {
                                            for (int iR = 0; iR < IBE_Temp.List_BuchbareZimmer[iZi].List_Zimmer[iZim].List_RatenArrangement[iRArr].List_Raten.Count; iR++)
                                            {
                                                // Each active rate adds its own share, so two active
                                                // rates in one room are both charged.
                                                if (IBE_Temp.List_BuchbareZimmer[iZi].List_Zimmer[iZim].List_RatenArrangement[iRArr].List_Raten[iR].bAktiv == true)
                                                {
                                                    //Zimmerpreis
                                                    double dPreis = IBE_Temp.List_BuchbareZimmer[iZi].List_Zimmer[iZim].List_RatenArrangement[iRArr].List_Raten[iR].dGesamtpreis;

                                                    //Gesamtpreis Zimmer (oder Rabatt)
                                                    if (IBE_Temp.List_BuchbareZimmer[iZi].List_Zimmer[iZim].List_RatenArrangement[iRArr].List_Raten[iR].dGesamtpreisRabatt > 0)
                                                    {
                                                        // The discounted total replaces the normal total
                                                        // only when it is above zero, so a discount value of
                                                        // 0 means no discount rather than a free room.
                                                        dPreis = IBE_Temp.List_BuchbareZimmer[iZi].List_Zimmer[iZim].List_RatenArrangement[iRArr].List_Raten[iR].dGesamtpreisRabatt;
                                                    }

                                                    //Extraleistungen
                                                    if (IBE_Temp.List_BuchbareZimmer[iZi].List_Extraleistungen != null)
                                                    {
                                                        // Extras belong to the room group, so they are added
                                                        // to the price of each active rate within that
                                                        // group.
                                                        for (int iEL = 0; iEL < IBE_Temp.List_BuchbareZimmer[iZi].List_Extraleistungen.Count; iEL++)
                                                        {
                                                            // Only extras with a quantity above zero count; for
                                                            // example price 15.0 and quantity 2 add 30.0.
                                                            if (IBE_Temp.List_BuchbareZimmer[iZi].List_Extraleistungen[iEL].iMenge > 0)
                                                            {
                                                                // The extras are added before the voucher and the
                                                                // deposit are applied, so a percentage deposit also
                                                                // covers them.
                                                                dPreis = dPreis + (IBE_Temp.List_BuchbareZimmer[iZi].List_Extraleistungen[iEL].dPreis * IBE_Temp.List_BuchbareZimmer[iZi].List_Extraleistungen[iEL].iMenge);
                                                            }
                                                        }
                                                    }

                                                    //Gutscheinbetrag abziehen
                                                    if (!bGutscheinAbgezogen && (!string.IsNullOrWhiteSpace(IBE_Temp.sGutscheinNr)) && (string.IsNullOrWhiteSpace(IBE_Temp.sGutscheinFehler)) && (IBE_Temp.dGutscheinBetrag > 0))
                                                    {
                                                        // Deducted only if a voucher number is set, no
                                                        // voucher error is recorded and the voucher amount
                                                        // is positive; the price may go below zero here.
                                                        dPreis -= IBE_Temp.dGutscheinBetrag;
                                                        // Setting the flag makes every later rate skip the
                                                        // voucher.
                                                        bGutscheinAbgezogen = true;
                                                    }

                                                    //Anzahlung
                                                    if (IBE_Temp.List_BuchbareZimmer[iZi].List_Zimmer[iZim].List_RatenArrangement[iRArr].List_Raten[iR].dAnzahlung > 0)
                                                    {
                                                        // Percentage deposit when the reservation uses
                                                        // percentage deposits or the rate is a hot deal; for
                                                        // example price 400 with dAnzahlung 20 gives 400 /
                                                        // 100 * 20 = 80.
                                                        if ((IBE_Temp.enumAnzArt == EnumAnzahlungArt.Prozent) || (IBE_Temp.List_BuchbareZimmer[iZi].List_Zimmer[iZim].List_RatenArrangement[iRArr].List_Raten[iR].enumAngebotArt == EnumAngebotArt.HotDeal))
                                                        {
                                                            // The percentage is applied after extras and
                                                            // voucher, so a negative price gives a negative
                                                            // share here.
                                                            IBE_Temp.dAdyenBetrag += dPreis / 100 * IBE_Temp.List_BuchbareZimmer[iZi].List_Zimmer[iZim].List_RatenArrangement[iRArr].List_Raten[iR].dAnzahlung;
                                                        }
                                                        else
                                                        {
                                                            // A fixed deposit is added as it stands, so extras
                                                            // and voucher do not change it for this rate.
                                                            IBE_Temp.dAdyenBetrag += IBE_Temp.List_BuchbareZimmer[iZi].List_Zimmer[iZim].List_RatenArrangement[iRArr].List_Raten[iR].dAnzahlung;
                                                        }

                                                    }
                                                    else
                                                    {
                                                        // Without a deposit the full price, after discount,
                                                        // extras and voucher, is charged.
                                                        IBE_Temp.dAdyenBetrag += dPreis;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Maps the reservation currency to ISO 4217 codes; any other value falls back to
                // EUR.
                switch (IBE_Temp.enumWaehrung)
                {
                    case EnumWaehrung.Euro:
                        IBE_Temp.sAdyenWaehrung = "EUR";
                        break;
                    case EnumWaehrung.Dollar:
                        IBE_Temp.sAdyenWaehrung = "USD";
                        break;
                    case EnumWaehrung.BritischePfund:
                        IBE_Temp.sAdyenWaehrung = "GBP";
                        break;
                    case EnumWaehrung.SchweizerFranken:
                        IBE_Temp.sAdyenWaehrung = "CHF";
                        break;
                    default:
                        // Currencies not listed above are charged as EUR without conversion.
                        IBE_Temp.sAdyenWaehrung = "EUR";
                        break;
                }

                // A voucher larger than the amount would give a negative total; for example price
                // 50 minus voucher 80 gives -30, which is set to 0.
                if (IBE_Temp.dAdyenBetrag < 0)
                {
                    IBE_Temp.dAdyenBetrag = 0;
                }
            }
            catch (Exception eEx)
            {
                // After an exception the partly summed amount and the currency stay on the object,
                // which is still returned below.
                fFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/Ibe", GetType().ToString(), MethodBase.GetCurrentMethod().Name, eEx.Message, eEx.StackTrace);
            }
            return IBE_Temp;
        }        

        /// <summary>
        /// Holt die Zahlungsarten zum Adyen Kreditkartenpartner
        /// </summary>
        /// <param name="IBE_Temp">Daten der IBE Reservierung</param>     
        /// <returns>Response je nachdem welche Zahlungsarten für diese Optionen verfügbar sind.</returns>
        public string GetPaymentMethods(IBE IBE_Temp)
        {
            // Besides error logging, the helper supplies the demo check, the HTTP call and the
            // request log.
            Functions fFunctions = new Functions();

            // Everything, including Get_Data, runs inside this try, so any failure ends in an
            // empty string.
            try
            {
                //Ist es ein Demo Account
                bool bTest = fFunctions.Check_DemoAccount(IBE_Temp.sHotelId);

                //Adyen Daten holen
                IBE_Temp = Get_Data(IBE_Temp);

                // The amount is sent in minor units; Convert.ToInt32 rounds to the nearest
                // integer, for example 123.456 * 100 = 12345.6 becomes 12346.
                AdyenHelperModels.PaymentMethodsRequest PaymentMethods = new AdyenHelperModels.PaymentMethodsRequest
                {
                    MerchantAccount = IBE_Temp.sAdyenMerchantId,
                    Amount = new AdyenHelperModels.Amount
                    {
                        Currency = IBE_Temp.sAdyenWaehrung,
                        Value = Convert.ToInt32(IBE_Temp.dAdyenBetrag * 100)
                    },
                    ShopperLocale = IBE_Temp.sSprache
                };
                // Null properties are left out of the JSON, so an unset merchant account or locale
                // is not sent at all.
                string sRequestData = JsonConvert.SerializeObject(PaymentMethods, Newtonsoft.Json.Formatting.None, new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                });

                //Api-Url
                string sAdyenApiUrl = Get_Einstellung("AdyenApiUrl", "https://pay-api.booking-portal.example") + "/paysvc/webapi/pay/Adyen/paymentPage/paymentMethods?test=" + bTest;

                // The test flag is appended as bool text ("True" or "False"), so demo hotels are
                // sent with test set.
                string OutputText = fFunctions.Send_Request(sAdyenApiUrl, sRequestData, "", "", "application/json", false, null, "POST");
                // Request and response are logged after the call, so a call that throws is not
                // logged here but goes to the error log.
                fFunctions.Write_ProtokollWebservice("Payment", sRequestData, "GetPaymentMethods", sAdyenApiUrl + " Request", IBE_Temp.sHotelId, "Adyen");
                fFunctions.Write_ProtokollWebservice("Payment", OutputText, "GetPaymentMethods", sAdyenApiUrl + " Response", IBE_Temp.sHotelId, "Adyen");

                // The raw response text is returned without parsing.
                return OutputText;
            }
            catch (Exception eEx)
            {
                fFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/Ibe", GetType().ToString(), MethodBase.GetCurrentMethod().Name, eEx.Message, eEx.StackTrace);
            }
            // An empty string means the request could not be built or sent.
            return "";
        }

        /// <summary>
        /// Bezahlt die Reservierung
        /// </summary>
        /// <param name="data">Daten je nachdem mit welchem Verfahren der/die Gast bezahlt</param>
        /// <param name="IBE_Temp">Daten der IBE Reservierung</param>     
        /// <returns></returns>
        public string CheckPayment(AdyenHelperModels.PaymentData data, IBE IBE_Temp)
        {
            // Used for the demo check, the request, the logs and the error log.
            Functions fFunctions = new Functions();

            try
            {
                //Name des Bestellers (ersatzweise E-Mail)
                string sBestellerName = IBE_Temp.sBestellerEmail;

                //Ist es ein Demo Account
                bool bTest = fFunctions.Check_DemoAccount(IBE_Temp.sHotelId);

                //Adyen Daten holen
                IBE_Temp = Get_Data(IBE_Temp);

                //Sprache
                string sSprache = IBE_Temp.sSprache;

                // Buyer name is "Nachname Vorname" when a last name exists, the last name alone
                // without a first name, otherwise the e-mail address taken above.
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerNachname))
                {
                    sBestellerName = IBE_Temp.sBestellerNachname;
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerVorname))
                    {
                        sBestellerName = sBestellerName + " " + IBE_Temp.sBestellerVorname;
                    }
                }

                // The fallback language is used only for the shopper locale and the country code;
                // the return address below still uses the raw IBE language.
                if (string.IsNullOrWhiteSpace(sSprache))
                {
                    sSprache = "de-DE";
                }

                //Daten
                AdyenHelperModels.PaymentsRequest oRequestData = new AdyenHelperModels.PaymentsRequest();
                // Pipe-separated reference whose second field is the reservation number;
                // CheckWebhook splits on '|' and takes index 1, so the reservation number must
                // stay in that position.
                oRequestData.reference = "CD5|" + IBE_Temp.sReservierungsNr + "|" + sBestellerName;
                // These flags are sent as strings, not JSON booleans.
                oRequestData.additionalData = new AdyenHelperModels.PaymentAdditionalData
                {
                    allow3DS2 = "true",
                    executeThreeD = "true"
                };
                // The channel is always Web for these requests.
                oRequestData.channel = "Web";
                //Adresse der Buchungsmaschine (Einstellung IbeUrl)
                string sIbeUrl = Get_Einstellung("IbeUrl", "https://ibev5.booking-portal.example");
                // The origin is the booking engine address from the IbeUrl setting or the built-in
                // address.
                oRequestData.origin = sIbeUrl;
                // Return path built as hotel / language / reservation number / "true" / payment
                // method type under the booking engine address.
                oRequestData.returnUrl = sIbeUrl + "/ibe/" + IBE_Temp.sHotelId + "/" + IBE_Temp.sSprache + "/" + IBE_Temp.sReservierungsNr + "/true/" + data.paymentMethod.type;
                // Comes from Get_Data; it is left out of the JSON if no settings row was found.
                oRequestData.merchantAccount = IBE_Temp.sAdyenMerchantId;
                // Same minor-unit rounding as in GetPaymentMethods, for example 80.00 becomes
                // 8000.
                oRequestData.amount = new AdyenHelperModels.PaymentPageAmount
                {
                    currency = IBE_Temp.sAdyenWaehrung,
                    value = Convert.ToInt32(IBE_Temp.dAdyenBetrag * 100)
                };
                // Uses the language with its fallback, so the locale is never blank.
                oRequestData.shopperLocale = sSprache;

                // The e-mail is set only when present; otherwise the field stays null and the
                // serializer drops it.
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerEmail))
                {
                    oRequestData.shopperEmail = IBE_Temp.sBestellerEmail;
                }

                // The shopper reference repeats the pipe-separated payment reference.
                oRequestData.shopperReference = "CD5|" + IBE_Temp.sReservierungsNr + "|" + sBestellerName;
                // Departure converted to UTC and written as an ISO-style UTC timestamp.
                oRequestData.deliveryDate = IBE_Temp.Abreise.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ");
                // The country code is derived from the language, not from the billing address.
                oRequestData.countryCode = Functions.Get_Laendercode(sSprache);
                // A single line item covers the whole amount, as a string in the same minor units
                // as amount.
                oRequestData.lineItems = new AdyenHelperModels.LineItem[] {
                    new AdyenHelperModels.LineItem
                    {
                        // Computed the same way as amount.value, so both always agree.
                        amountIncludingTax = Convert.ToInt32(IBE_Temp.dAdyenBetrag * 100).ToString(),
                        id = "1",
                        quantity = "1",
                        description = "Online-Reservierung " + IBE_Temp.sHotelname
                    }
                };

                // The card fields are passed through encrypted as they came from the client; this
                // code does not read them.
                if (data.paymentMethod != null)
                {
                    oRequestData.paymentMethod = new AdyenHelperModels.PaymentMethod
                    {
                        encryptedCardNumber = data.paymentMethod.encryptedCardNumber,
                        encryptedExpiryMonth = data.paymentMethod.encryptedExpiryMonth,
                        encryptedExpiryYear = data.paymentMethod.encryptedExpiryYear,
                        encryptedSecurityCode = data.paymentMethod.encryptedSecurityCode,
                        type = data.paymentMethod.type,
                        holderName = data.paymentMethod.holderName,
                        issuer = data.paymentMethod.issuer,
                        subtype = data.paymentMethod.subtype
                    };

                    // The nullable flag is copied only when the client sent it, so an unset value
                    // is left out of the JSON.
                    if (data.clientStateDataIndicator != null)
                    {
                        oRequestData.paymentMethod.clientStateDataIndicator = (bool)(data.clientStateDataIndicator);
                    }
                }

                // Browser data, billing address and risk data are optional and copied only when
                // the client provided them.
                if (data.browserInfo != null)
                {
                    oRequestData.browserInfo = new AdyenHelperModels.BrowserInfo
                    {
                        acceptHeader = data.browserInfo.acceptHeader,
                        colorDepth = data.browserInfo.colorDepth,
                        javaEnabled = data.browserInfo.javaEnabled,
                        javaScriptEnabled = data.browserInfo.javaScriptEnabled,
                        language = data.browserInfo.language,
                        screenHeight = data.browserInfo.screenHeight,
                        screenWidth = data.browserInfo.screenWidth,
                        timeZoneOffset = data.browserInfo.timeZoneOffset,
                        userAgent = data.browserInfo.userAgent
                    };
                }

                // Without an address, billingAddress stays null and is not serialized.
                if (data.billingAddress != null)
                {
                    oRequestData.billingAddress = new AdyenHelperModels.Address
                    {
                        city = data.billingAddress.city,
                        country = data.billingAddress.country,
                        houseNumberOrName = data.billingAddress.houseNumberOrName,
                        postalCode = data.billingAddress.postalCode,
                        stateOrProvince = data.billingAddress.stateOrProvince,
                        street = data.billingAddress.street
                    };
                }

                // Only clientData is taken over from the risk data.
                if (data.riskData != null)
                {
                    oRequestData.riskData = new AdyenHelperModels.RiskData
                    {
                        clientData = data.riskData.clientData
                    };
                }

                // Null fields are dropped, so every optional part that was not set above is absent
                // from the request.
                string sAdyenRequestData = JsonConvert.SerializeObject(oRequestData, Newtonsoft.Json.Formatting.None, new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                });


                //Api-Url
                string sAdyenApiUrl = Get_Einstellung("AdyenApiUrl", "https://pay-api.booking-portal.example") + "/paysvc/webapi/pay/Adyen/paymentPage/payments?test=" + bTest;

                // Posts to the payments path of the proxy, with the same test flag as
                // GetPaymentMethods.
                string OutputText = fFunctions.Send_Request(sAdyenApiUrl, sAdyenRequestData, "", "", "application/json", false, null, "POST");
                // Logged under the name GetPayment, separately for request and response.
                fFunctions.Write_ProtokollWebservice("Payment", sAdyenRequestData, "GetPayment", sAdyenApiUrl + " Request", IBE_Temp.sHotelId, "Adyen");
                fFunctions.Write_ProtokollWebservice("Payment", OutputText, "GetPayment", sAdyenApiUrl + " Response", IBE_Temp.sHotelId, "Adyen");

                // Returned unparsed; the reservation is marked paid only when a response goes
                // through CheckResponse.
                return OutputText;
            }
            catch (Exception eEx)
            {
                fFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/Ibe", GetType().ToString(), MethodBase.GetCurrentMethod().Name, eEx.Message, eEx.StackTrace);
            }
            return "";
        }

        /// <summary>
        /// Bezahlt die Reservierung, die über Redirect bezahlt wird
        /// </summary>
        /// <param name="data">Daten je nachdem mit welchem Verfahren der/die Gast bezahlt</param>
        /// <param name="IBE_Temp">Daten der IBE Reservierung</param>     
        /// <returns></returns>
        public string CheckRedirectPayment(string data, IBE IBE_Temp, AdyenHelperModels.PaymentAdditionalDataResponse dataObject)
        {
            Functions fFunctions = new Functions();

            try
            {
                string sPaymentMethod = "";
                // Here data is always treated as a 3DS result; the dataObject fields are used only
                // when data is blank.
                string OutputText = CheckPaymentIntern(data, IBE_Temp, true, dataObject);

                // The payment source from the client is passed on as the default method, which
                // CheckResponse replaces if the response names one.
                if ((dataObject != null) && (dataObject.details != null) && (!string.IsNullOrWhiteSpace(dataObject.details.paymentSource)))
                {
                    sPaymentMethod = dataObject.details.paymentSource;
                }

                // The returned IBE is ignored, but CheckResponse changes the caller's object,
                // because Get_Data returns the same instance.
                CheckResponse(OutputText, IBE_Temp, sPaymentMethod);

                // The caller gets the raw response text, not the updated reservation.
                return OutputText;
            }
            catch (Exception eEx)
            {
                fFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/Ibe", GetType().ToString(), MethodBase.GetCurrentMethod().Name, eEx.Message, eEx.StackTrace);
            }
            return "";
        }

        /// <summary>
        /// Bezahlt die Reservierung, die über Redirect bezahlt wird
        /// </summary>
        /// <param name="data">Daten je nachdem mit welchem Verfahren der/die Gast bezahlt</param>
        /// <param name="IBE_Temp">Daten der IBE Reservierung</param>     
        /// <returns></returns>
        public IBE CheckRedirectPaymentAndResponse(string data, IBE IBE_Temp, string sPaymentMethod)
        {
            Functions fFunctions = new Functions();

            try
            {
                // Decides which field of the details request gets the data.
                bool bIs3DSResult = false;

                // Case-insensitive substring test; data without "THREEDSRESULT" is sent as a
                // redirect result.
                if ((data != null) && (data.ToUpper().Contains("THREEDSRESULT")))
                {
                    bIs3DSResult = true;
                }

                // No dataObject is passed, so blank data here gives a request without details.
                string OutputText = CheckPaymentIntern(data, IBE_Temp, bIs3DSResult);
                // Returns the reservation as updated by CheckResponse.
                return CheckResponse(OutputText, IBE_Temp, sPaymentMethod);
            }
            catch (Exception eEx)
            {
                fFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/Ibe", GetType().ToString(), MethodBase.GetCurrentMethod().Name, eEx.Message, eEx.StackTrace);
            }
            return IBE_Temp;
        }

        /// <summary>
        /// Bezahlt die Reservierung
        /// </summary>
        /// <param name="data">Daten je nachdem mit welchem Verfahren der/die Gast bezahlt</param>
        /// <param name="IBE_Temp">Daten der IBE Reservierung</param>     
        /// <returns></returns>
        public string CheckPaymentIntern(string data, IBE IBE_Temp, bool is3DSResult, AdyenHelperModels.PaymentAdditionalDataResponse dataObject = null)
        {
            // Used for the demo check, the request, the logs and the error log.
            Functions fFunctions = new Functions();

            try
            {
                //Ist es ein Demo Account
                bool bTest = fFunctions.Check_DemoAccount(IBE_Temp.sHotelId);

                // Holds the raw value only until it is URL-decoded into the request below.
                AdyenHelperModels.AdyenRedirect Rediect = new AdyenHelperModels.AdyenRedirect();
                // Blank data leaves both fields unset.
                if (!string.IsNullOrWhiteSpace(data))
                {
                    if (is3DSResult == true)
                    {
                        Rediect.threeDSResult = data;
                    }
                    else
                    {
                        Rediect.redirectResult = data;
                    }
                }

                //Request
                AdyenHelperModels.PaymentsDetailsRequest oRequest = null;
                // Non-blank data takes precedence over dataObject; dataObject is read only when
                // data is blank.
                if (!string.IsNullOrWhiteSpace(data))
                {
                    if (is3DSResult == true)
                    {
                        // The URL-encoded 3DS result is decoded before it is sent.
                        oRequest = new AdyenHelperModels.PaymentsDetailsRequest
                        {
                            Details = new AdyenHelperModels.PaymentCompletionDetails { ThreeDSResult = HttpUtility.UrlDecode(Rediect.threeDSResult) }
                        };
                    }
                    else
                    {
                        // The redirect result is decoded in the same way.
                        oRequest = new AdyenHelperModels.PaymentsDetailsRequest
                        {
                            Details = new AdyenHelperModels.PaymentCompletionDetails { RedirectResult = HttpUtility.UrlDecode(Rediect.redirectResult) }
                        };
                    }
                }
                else if (dataObject != null)
                {
                    // Forwards the token, order, payer and payment ids from the client details
                    // together with the paymentData.
                    oRequest = new AdyenHelperModels.PaymentsDetailsRequest
                    {
                        Details = new AdyenHelperModels.PaymentCompletionDetails
                        {
                            BillingToken = dataObject.details.billingToken,
                            FacilitatorAccessToken = dataObject.details.facilitatorAccessToken,
                            OrderID = dataObject.details.orderID,
                            PayerID = dataObject.details.payerID,
                            PaymentID = dataObject.details.paymentID
                        },
                        PaymentData = dataObject.paymentData
                    };
                }

                // If neither data nor dataObject is present, oRequest stays null and Newtonsoft
                // serializes it as the text "null", which is still posted.
                string sRequestData = JsonConvert.SerializeObject(oRequest, Newtonsoft.Json.Formatting.None, new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                });

                //Api-Url
                string sAdyenApiUrl = Get_Einstellung("AdyenApiUrl", "https://gateway-api.booking-portal.example") + "/paysvc/webapi/pay/Adyen/paymentPage/paymentDetails?test=" + bTest;

                // Posts to the paymentDetails path of the proxy.
                string OutputText = fFunctions.Send_Request(sAdyenApiUrl, sRequestData, "", "", "application/json", false, null, "POST");
                // Logged under the name GetRedirectPayment.
                fFunctions.Write_ProtokollWebservice("Payment", sRequestData, "GetRedirectPayment", sAdyenApiUrl + " Request", IBE_Temp.sHotelId, "Adyen");
                fFunctions.Write_ProtokollWebservice("Payment", OutputText, "GetRedirectPayment", sAdyenApiUrl + " Response", IBE_Temp.sHotelId, "Adyen");

                // The response goes back unparsed to CheckRedirectPayment or
                // CheckRedirectPaymentAndResponse.
                return OutputText;
            }
            catch (Exception eEx)
            {
                fFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/Ibe", GetType().ToString(), MethodBase.GetCurrentMethod().Name, eEx.Message, eEx.StackTrace);
            }
            // An empty string here makes CheckResponse leave the reservation unchanged.
            return "";
        }

        /// <summary>
        /// Prüft auf Authorised der Bezahlung
        /// </summary>
        /// <param name="response">Rückgabe von Adyen</param>
        /// <param name="IBE_Temp">IBE Reservierung</param>        
        public IBE CheckResponse(string response, IBE IBE_Temp, string paymentMethod = "")
        {
            // Besides error logging, it stores the payment state and logs the update.
            Functions fFunctions = new Functions();
            // Only used to write the psp reference for RedirectShopper responses.
            SqlFunctions fSQLFunctions = new SqlFunctions();

            try
            {
                // A blank response, for example after a failed request, returns the reservation
                // unchanged and writes nothing to the database.
                if (!string.IsNullOrWhiteSpace(response))
                {
                    //Adyen Daten holen
                    IBE_Temp = Get_Data(IBE_Temp);

                    //Json in Objekt wandeln
                    AdyenHelperModels.PaymentsResponse oResultData = JsonConvert.DeserializeObject<AdyenHelperModels.PaymentsResponse>(response);

                    // Get_Data runs first, so the fallback amount and currency below come from the
                    // current reservation.
                    if (oResultData != null)
                    {
                        // A response without a result code is ignored.
                        if (oResultData.resultCode != null)
                        {
                            // Counts as successful for both the numeric and the named form; names
                            // are compared case-insensitively, numbers only as exact strings.
                            if (oResultData.resultCode == "1" || oResultData.resultCode.ToUpper() == "AUTHENTICATIONFINISHED" ||
                                oResultData.resultCode == "2" || oResultData.resultCode.ToUpper() == "AUTHORISED" ||
                                oResultData.resultCode == "7" || oResultData.resultCode.ToUpper() == "PENDING" ||
                                oResultData.resultCode == "9" || oResultData.resultCode.ToUpper() == "RECEIVED" ||
                                oResultData.resultCode == "13" || oResultData.resultCode.ToUpper() == "SUCCESS")
                            {
                                //PaymentMehod
                                if (!string.IsNullOrWhiteSpace(oResultData.paymentMethod))
                                {
                                    // Precedence of the method name: the parameter (client payment
                                    // source) first, then the top-level response value, then
                                    // additionalData.
                                    paymentMethod = oResultData.paymentMethod;
                                }

                                //Zusatzdaten
                                if (oResultData.additionalData != null)
                                {
                                    //PaymentMehod
                                    if (!string.IsNullOrWhiteSpace(oResultData.additionalData.paymentMethod))
                                    {
                                        // additionalData wins over the top-level method when both
                                        // are set.
                                        paymentMethod = oResultData.additionalData.paymentMethod;
                                    }

                                    //Cardholder Name
                                    if (!string.IsNullOrWhiteSpace(oResultData.additionalData.cardHolderName))
                                    {
                                        // The card holder is stored only when the response sends
                                        // one, otherwise the old value stays.
                                        IBE_Temp.sKKInhaber = oResultData.additionalData.cardHolderName;
                                    }

                                    //ExpiryDate
                                    if (!string.IsNullOrWhiteSpace(oResultData.additionalData.expiryDate))
                                    {
                                        // Slashes are removed from the expiry date, for example
                                        // "03/2030" becomes "032030".
                                        IBE_Temp.sKKGueltigBis = oResultData.additionalData.expiryDate.Replace("/", "");
                                    }
                                }

                                //Amount
                                if (oResultData.amount != null)
                                {
                                    // Taken as sent by the service, in the same minor units as the
                                    // request.
                                    IBE_Temp.sKKBetrag = oResultData.amount.value.ToString();

                                    //Currency
                                    if (!string.IsNullOrWhiteSpace(oResultData.amount.currency))
                                    {
                                        // A blank currency keeps the existing value.
                                        IBE_Temp.sKKWaehrung = oResultData.amount.currency;
                                    }
                                }

                                //Wenn leer, Daten wieder zuweisen
                                if (string.IsNullOrEmpty(IBE_Temp.sKKBetrag))
                                {
                                    IBE_Temp.sKKBetrag = Convert.ToInt32(IBE_Temp.dAdyenBetrag * 100).ToString();
                                }
                                if (string.IsNullOrEmpty(IBE_Temp.sKKWaehrung))
                                {
                                    // Also used only when no currency came back.
                                    IBE_Temp.sKKWaehrung = IBE_Temp.sAdyenWaehrung;
                                }

                                //Auf Zimmer verteilen, da der gesamte Betrag bezahlt wird
                                if (IBE_Temp.List_BuchbareZimmer != null)
                                {
                                    // Splits the paid amount over the room groups: a group priced
                                    // below the payment gets its full price, a dearer one gets the
                                    // payment divided by the number of groups, and an equal one
                                    // gets the whole payment.
                                    for (int iZi = 0; iZi < IBE_Temp.List_BuchbareZimmer.Count; iZi++)
                                    {
                                        if (!string.IsNullOrWhiteSpace(IBE_Temp.sKKBetrag))
                                        {
                                            // For example, if "8000" reads as 8000 and the groups
                                            // cost 50 and 150: the first gets "5000" (8000 >
                                            // 5000), the second 8000 / 2 = 4000.
                                            if (fFunctions.Get_Double(IBE_Temp.sKKBetrag, false) > (IBE_Temp.List_BuchbareZimmer[iZi].dGesamtpreis * 100))
                                            {
                                                IBE_Temp.List_BuchbareZimmer[iZi].sKKBetrag = (IBE_Temp.List_BuchbareZimmer[iZi].dGesamtpreis * 100).ToString();
                                            }
                                            else if (fFunctions.Get_Double(IBE_Temp.sKKBetrag, false) < (IBE_Temp.List_BuchbareZimmer[iZi].dGesamtpreis * 100))
                                            {
                                                IBE_Temp.List_BuchbareZimmer[iZi].sKKBetrag = (fFunctions.Get_Double(IBE_Temp.sKKBetrag, false) / IBE_Temp.List_BuchbareZimmer.Count).ToString();
                                            }
                                            else
                                            {
                                                IBE_Temp.List_BuchbareZimmer[iZi].sKKBetrag = IBE_Temp.sKKBetrag;
                                            }
                                        }
                                    }
                                }

                                // Stays empty if neither the parameter nor the response gives a
                                // method.
                                IBE_Temp.sKKTyp = paymentMethod;
                                // Marked paid for each accepted code, pending included.
                                IBE_Temp.bBezahlt = true;

                                //Update Reservierung
                                if (oResultData.resultCode == "7" || oResultData.resultCode.ToUpper() == "PENDING")
                                {
                                    fFunctions.Set_PaymentMethodV5(IBE_Temp);
                                }
                                else
                                {
                                    fFunctions.Set_ReservierungStatusBezahltV5(IBE_Temp);
                                }
                            }
                            else if ((oResultData.resultCode.ToUpper() == "REDIRECTSHOPPER") && (!string.IsNullOrWhiteSpace(oResultData.pspReference)))
                            {
                                // For a redirect with a psp reference, that reference is stored in
                                // ADYEN_ORDERID for this reservation; both values pass through
                                // Check_Eingaben first.
                                string sSQLCommand = "update RESERVIERUNG set ADYEN_ORDERID=N'" + fFunctions.Check_Eingaben(oResultData.pspReference, true) + "' where RESERVIERUNGSNUMMER='" + fFunctions.Check_Eingaben(IBE_Temp.sReservierungsNr, true) + "'";
                                // The update is stored first and then logged with its SQL text.
                                fSQLFunctions.Save_DataToDatabase(sSQLCommand, true);
                                // Any other result code falls through and the reservation is
                                // returned without payment changes.
                                fFunctions.Write_ProtokollDaten(null, null, "BEARBEITEN", "Reservierung", GetType().ToString() + " - " + MethodBase.GetCurrentMethod().Name, IBE_Temp.sHotelId, IBE_Temp.sReservierungsNr, sSQLCommand);
                            }
                        }
                    }
                }
                // This is the same object the caller passed, now updated.
                return IBE_Temp;
            }
            catch (Exception eEx)
            {
                fFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/Ibe", GetType().ToString(), MethodBase.GetCurrentMethod().Name, eEx.Message, eEx.StackTrace);
            }
            // After an exception the object may be partly updated.
            return IBE_Temp;
        }

        /// <summary>
        /// Die Webhook Funktion kommt vom AdyenKreditkartenpartner, wenn Bezahlungsvorgang in eine bestimmte Richtung geht (abgeschlossen wurde, abgelehnt wurde...)
        /// </summary>
        /// <param name="merchantReference">Referenz der Reservierung</param>
        /// <param name="paymentMethod">Zahlungsart der Bezahlung</param>
        /// <param name="pspReference">Referenz vom Bezahldienstleister</param>        
        public void CheckWebhook(string merchantReference, string merchantAccount, string paymentMethod, string pspReference, string amount, string currency)
        {
            // Used for parsing, logs, loading the booking and setting its status.
            Functions fFunctions = new Functions();
            // Only used to look up the hotel by merchant account.
            SqlFunctions fSQLFunctions = new SqlFunctions();

            try
            {
                // Both stay empty when they cannot be found, which blocks the update below.
                string sHotelId = "";
                string sReservierungsNr = "";
                // Fixed language, used only to load the booking.
                string sSprache = "de-DE";

                //Reservierungsnummer ermitteln
                if (merchantReference != null)
                {
                    // Expects the pipe-separated reference built in CheckPayment; with fewer than
                    // two parts the reservation number stays empty and nothing is updated.
                    string[] ReservierungsArray = merchantReference.Split('|');
                    if ((ReservierungsArray != null) && (ReservierungsArray.Length >= 2))
                    {
                        sReservierungsNr = ReservierungsArray[1];
                    }
                }

                //HotelId ermitteln
                if (merchantAccount != "")
                {
                    // Hotel found by merchant account; both values pass through Check_Eingaben.
                    string sSQLCommand = "select HOTEL_ID from SCHNITTSTELLE_ADYEN where MERCHANTID='" + fFunctions.Check_Eingaben(merchantAccount, true) + "'";

                    // If several hotels share the merchant account, the first row returned is
                    // used.
                    DataTable dt = fSQLFunctions.Get_DataFromDatabase(sSQLCommand);
                    if ((dt != null) && (dt.Rows.Count > 0))
                    {
                        //HotelId
                        sHotelId = fFunctions.Check_NullValues(dt.Rows[0]["HOTEL_ID"], "STRING").ToString();
                    }
                }

                // Logged before any update, so notifications for unknown hotels or references are
                // recorded too.
                fFunctions.Write_ProtokollWebservice("Payment", "Merchant: " + merchantAccount + ", MerchantReference: " + merchantReference + ", PaymentMethod: " + paymentMethod + ", Reference: " + pspReference + ", Amount: " + amount + ", Currency: " + currency, "CheckWebhook", "", sHotelId, "Adyen");

                // Both hotel and reservation number must be found, otherwise the notification is
                // only logged.
                if ((sHotelId != "") && (sReservierungsNr != ""))
                {
                    //Reservierung
                    IBE IBE_Temp = fFunctions.Get_BuchungV5(sReservierungsNr, sHotelId, sSprache);
                    // A missing booking means nothing is changed.
                    if (IBE_Temp != null)
                    {
                        // Amount, currency and method are taken as raw strings from the
                        // notification and replace the stored values.
                        IBE_Temp.sKKBetrag = amount;
                        IBE_Temp.sKKWaehrung = currency;
                        IBE_Temp.sKKTyp = paymentMethod;
                        IBE_Temp.bBezahlt = true;

                        // Unlike CheckResponse, always sets the status to paid, with no special
                        // case for pending.
                        fFunctions.Set_ReservierungStatusBezahltV5(IBE_Temp);
                    }
                }
            }
            catch (Exception eEx)
            {
                // Logged with an empty hotel id, because sHotelId exists only inside the try
                // block.
                fFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Ibe", GetType().ToString(), MethodBase.GetCurrentMethod().Name, eEx.Message, eEx.StackTrace);
            }
        }
    }
}
