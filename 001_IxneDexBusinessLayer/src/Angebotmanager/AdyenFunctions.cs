/*
 * Works out how much a guest owes on an offer booking (IBE), sends it in minor currency units to a
 * payment gateway's Adyen endpoints, and applies a successful result back onto the booking.
 * GetData totals the selected offers and picks the ISO currency; GetPaymentMethods and
 * CheckPayment use it to build their JSON requests. Redirect and 3-D Secure returns go through
 * CheckRedirectPayment or CheckRedirectPaymentAndResponse, which post payment details via
 * CheckPaymentIntern and hand the reply to CheckResponse. CheckResponse writes card data, amounts
 * and paid status onto the IBE, then updates the offer. Every gateway call logs both the request
 * and the response, and most methods swallow exceptions, returning "" or null.
 */
using IxneDex.BusinessLayer.Angebotmanager;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Linq;
using System.Web;

namespace IxneDex.BusinessLayer.Angebotmanager
{
    public class AdyenFunctions
    {
        /// <summary>
        /// Adds the amount due onto dBetrag and sets sWaehrung to an ISO code, both via GetData, so
        /// the caller sees the values that were sent. Returns the gateway's raw response, or "" if
        /// anything throws.
        /// </summary>
        public string GetPaymentMethods(ref double dBetrag, ref string sWaehrung, IBE IBE_Temp)
        {
            Functions objFunctions = new Functions();

            try
            {
                // The boolean result is appended to the URL as the test query value, so the same
                // endpoint serves demo and live accounts.
                bool bDemoAccount = objFunctions.Check_DemoAccount(IBE_Temp.sHotelId);

                // GetData adds onto the incoming dBetrag rather than replacing it, so a caller
                // that passes a non-zero value gets that value plus the computed total.
                GetData(ref dBetrag, ref sWaehrung, IBE_Temp);

                // Value is in minor units, and Convert.ToInt32 rounds to the nearest integer:
                // 19.99 * 100 gives 1998.9999999999998, which becomes 1999. Null members are left
                // out of the JSON.
                string json = JsonConvert.SerializeObject(new AdyenHelperModels.PaymentMethodsRequest {
                        MerchantAccount = IBE_Temp.sAdyenMerchantAccount,
                        Amount = new AdyenHelperModels.Amount { Currency = sWaehrung, Value = Convert.ToInt32(dBetrag * 100)},
                        ShopperLocale = IBE_Temp.sSprache 
                    }, 
                    Formatting.None,
                    new JsonSerializerSettings {
                        NullValueHandling = NullValueHandling.Ignore
                    });   

                string URL = "https://pay-gateway.example/webapi/pay/Adyen/paymentPage/paymentMethods?test=" + bDemoAccount.ToString();

                // The request is logged only after the call returns, so nothing is logged if
                // Send_Request throws.
                string sResponse = objFunctions.Send_Request(URL, json, "", "", "application/json", false, null, "POST");

                objFunctions.Write_ProtokollWebservice("Payment", json, "GetPaymentMethods", URL + " Request", IBE_Temp.sHotelId, "Adyen");
                objFunctions.Write_ProtokollWebservice("Payment", sResponse, "GetPaymentMethods", URL + " Response", IBE_Temp.sHotelId, "Adyen");

                // On success the raw JSON from the gateway is passed through unchanged for the
                // client to parse.
                return sResponse;
            }
            catch (Exception ex)
            {

            }

            return "";
        }

        /// <summary>
        /// Builds and posts a payment request from the client-side payment data and returns the
        /// gateway's raw response. The return URL carries the hotel, bRahmen, offer id, reservation
        /// number and payment type so the redirect can reach the offer page again. Returns "" on
        /// any exception.
        /// </summary>
        public string CheckPayment(AdyenHelperModels.PaymentData data, IBE IBE_Temp, bool bRahmen, Guid AngebotId)
        {
            Functions objFunctions = new Functions();

            try
            {
                // Local totals are filled by GetData, starting from zero, so only this booking's
                // amount is sent.
                double db = 0;
                string sW = "";

                // Starts at the current time and is moved forward to the latest room
                // DateTime_Abreise date that is after today; it is sent as deliveryDate.
                DateTime anreise = DateTime.Now;

                string sLanguage = IBE_Temp.sSprache;

                string sName = IBE_Temp.sBestellerEmail;

                bool bDemoAccount = objFunctions.Check_DemoAccount(IBE_Temp.sHotelId);

                GetData(ref db, ref sW, IBE_Temp);

                // The shopper name is "Nachname Vorname" when a last name exists (for example
                // "Muster Max"), just the last name if no first name is given, and otherwise the
                // booker's email.
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerNachname))
                {
                    sName = IBE_Temp.sBestellerNachname;

                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerVorname))
                    {
                        sName = sName + " " + IBE_Temp.sBestellerVorname;
                    }
                }

                if (IBE_Temp != null && IBE_Temp.List_Zimmer != null && IBE_Temp.List_Zimmer.Count > 0)
                {
                    for (int i = 0; i < IBE_Temp.List_Zimmer.Count; i++)
                    {
                        if (IBE_Temp.List_Zimmer[i].DateTime_Abreise.Date > anreise.Date)
                        {
                            anreise = IBE_Temp.List_Zimmer[i].DateTime_Abreise.Date;
                        }
                    }
                }

                // Falls back to German so that shopperLocale and the country code lookup always
                // get a value.
                if (string.IsNullOrWhiteSpace(sLanguage))
                {
                    sLanguage = "de-DE";
                }

                // data.paymentMethod.type is read here with no null check, so a request without a
                // payment method throws and the method returns "".
                string returnUrl = string.Format("https://offers.example/Angebote/{0}/Angebot/{1}/{2}/Zahlung/true/true/{3}/{4}", IBE_Temp.sHotelId, bRahmen, AngebotId, IBE_Temp.sReservierungsnummer, data.paymentMethod.type);

                // reference and shopperReference use the same "CLE|<reservation number>|<name>"
                // form. 3DS2 is requested through additionalData, and deliveryDate is written as a
                // UTC ISO-8601 string.
                AdyenHelperModels.PaymentsRequest req = new AdyenHelperModels.PaymentsRequest
                {
                    reference = "CLE|" + IBE_Temp.sReservierungsnummer + "|" + sName,
                    additionalData = new AdyenHelperModels.PaymentAdditionalData { allow3DS2 = "true", executeThreeD = "true" },
                    channel = "Web",
                    origin = "https://offers.example",
                    returnUrl = returnUrl,
                    merchantAccount = IBE_Temp.sAdyenMerchantAccount,
                    amount = new AdyenHelperModels.PaymentPageAmount { currency = sW, value = Convert.ToInt32(db * 100) },
                    shopperLocale = sLanguage,
                    shopperReference = "CLE|" + IBE_Temp.sReservierungsnummer + "|" + sName,
                    countryCode = Functions.Get_Laendercode(sLanguage),
                    deliveryDate = anreise.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ"),
                    lineItems = new AdyenHelperModels.LineItem[] {
                        new AdyenHelperModels.LineItem {
                            // The single line item holds the full amount in minor units, written
                            // as a string, so it matches amount.value.
                            amountIncludingTax = Convert.ToInt32(db * 100).ToString(),
                            id = "1",
                            quantity = "1",
                            description = "Angebot " + IBE_Temp.sHotelname
                        }
                    }
                };

                // The email is set only when present, so the ignore-null setting leaves the field
                // out rather than sending an empty value.
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerEmail))
                {
                    req.shopperEmail = IBE_Temp.sBestellerEmail;
                }

                // Copies only the fields the gateway needs, including the encrypted card fields,
                // into a new object instead of sending the client's object directly.
                if (data.paymentMethod != null)
                {
                    req.paymentMethod = new AdyenHelperModels.PaymentMethod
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

                    // clientStateDataIndicator is nullable and is copied only when the client sent
                    // it.
                    if (data.clientStateDataIndicator.HasValue)
                    {
                        req.paymentMethod.clientStateDataIndicator = data.clientStateDataIndicator;
                    }
                }

                // Browser info is what 3DS2 uses to run the challenge in the shopper's browser. It
                // is copied only when present.
                if (data.browserInfo != null)
                {
                    req.browserInfo = new AdyenHelperModels.BrowserInfo {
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

                // Each optional block (billing address, risk data) is built only when the client
                // sent it, so missing parts are left out of the JSON.
                if (data.billingAddress != null)
                {
                    req.billingAddress = new AdyenHelperModels.Address {
                        city = data.billingAddress.city,
                        country = data.billingAddress.country,
                        houseNumberOrName = data.billingAddress.houseNumberOrName,
                        postalCode = data.billingAddress.postalCode,
                        stateOrProvince = data.billingAddress.stateOrProvince,
                        street = data.billingAddress.street
                    };
                }

                if (data.riskData != null)
                {
                    req.riskData = new AdyenHelperModels.RiskData
                    {
                        clientData = data.riskData.clientData
                    };
                }

                // Null values are ignored so optional fields that were never set do not appear in
                // the payload.
                string json = JsonConvert.SerializeObject(req,
                    Formatting.None,
                    new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore
                    });

                // Same demo or live switch as GetPaymentMethods, but this posts to the payments
                // endpoint.
                string URL = "https://pay-gateway.example/webapi/pay/Adyen/paymentPage/payments?test=" + bDemoAccount.ToString();

                string sResponse = objFunctions.Send_Request(URL, json, "", "", "application/json", false, null, "POST");

                // The log entry is labelled "GetPayment" even though the method is named
                // CheckPayment.
                objFunctions.Write_ProtokollWebservice("Payment", json, "GetPayment", URL + " Request", IBE_Temp.sHotelId, "Adyen");
                objFunctions.Write_ProtokollWebservice("Payment", sResponse, "GetPayment", URL + " Response", IBE_Temp.sHotelId, "Adyen");

                return sResponse;
            }
            catch (Exception ex)
            {

            }

            return "";
        }

        /// <summary>
        /// Handles a return whose data is always treated as a 3DS result (is3DSResult is passed as
        /// true). It then applies the result to the booking and returns the raw gateway response,
        /// or "" on an exception.
        /// </summary>
        public string CheckRedirectPayment(string data, IBE IBE_Temp, Guid AngebotId, AdyenHelperModels.PaymentAdditionalDataResponse dataObject)
        {
            try
            {
                string paymentMethod = "";

                // dataObject is passed on as well, so CheckPaymentIntern can build a details
                // request from it when data is null.
                string sResponse = CheckPaymentIntern(data, IBE_Temp, true, dataObject);

                // A paymentSource from the returned details becomes the default payment type.
                // CheckResponse may still replace it with values from the response.
                if (dataObject != null && dataObject.details != null && !string.IsNullOrWhiteSpace(dataObject.details.paymentSource))
                {
                    paymentMethod = dataObject.details.paymentSource;
                }

                // The updated IBE from CheckResponse is dropped; only the raw response string is
                // returned.
                CheckResponse(sResponse, IBE_Temp, AngebotId, paymentMethod);

                return sResponse;
            }
            catch (Exception ex)
            {

            }

            return "";
        }

        /// <summary>
        /// Same flow as CheckRedirectPayment, but decides between a 3DS result and a redirect
        /// result by looking at the data, and returns the updated IBE. Returns null if an exception
        /// reaches this level.
        /// </summary>
        public IBE CheckRedirectPaymentAndResponse(string data, IBE IBE_Temp, Guid AngebotId, string sPaymentMethod)
        {
            try
            {
                bool e3DSResult = false;

                // A case-insensitive substring check: any data containing "threeDSResult" in any
                // casing is sent as a 3DS result, and everything else as a redirectResult.
                if (data != null && data.ToUpper().Contains("THREEDSRESULT"))
                {
                    e3DSResult = true;
                }

                string sResponse = CheckPaymentIntern(data, IBE_Temp, e3DSResult);

                return CheckResponse(sResponse, IBE_Temp, AngebotId, sPaymentMethod);
            }
            catch (Exception ex)
            {

            }

            return null;
        }

        /// <summary>
        /// Posts a payment details request to complete a redirect or 3DS flow and returns the raw
        /// response, or "" on an exception. Non-null data takes priority over dataObject.
        /// </summary>
        public string CheckPaymentIntern(string data, IBE IBE_Temp, bool is3DSResult, AdyenHelperModels.PaymentAdditionalDataResponse dataObject = null)
        {
            Functions objFunctions = new Functions();

            try
            {
                bool bDemoAccount = objFunctions.Check_DemoAccount(IBE_Temp.sHotelId);

                // The redirect object only holds the raw value until it is URL-decoded into the
                // request below.
                AdyenHelperModels.AdyenRedirect redirect = new AdyenHelperModels.AdyenRedirect();

                if (data != null)
                {
                    if (is3DSResult)
                    {
                        redirect.threeDSResult = data;
                    }
                    else
                    {
                        redirect.redirectResult = data;
                    }
                }

                // Stays null when both data and dataObject are null. Json.NET then serializes it
                // as the literal "null", and that is posted.
                AdyenHelperModels.PaymentsDetailsRequest req = null;

                if (data != null)
                {
                    if (is3DSResult)
                    {
                        // The value arrives URL-encoded from the return query string, so it is
                        // decoded before it goes to the gateway.
                        req = new AdyenHelperModels.PaymentsDetailsRequest
                        {
                            Details = new AdyenHelperModels.PaymentCompletionDetails
                            {
                                ThreeDSResult = HttpUtility.UrlDecode(redirect.threeDSResult)
                            }
                        };  
                    }
                    else
                    {
                        req = new AdyenHelperModels.PaymentsDetailsRequest
                        {
                            Details = new AdyenHelperModels.PaymentCompletionDetails
                            {
                                RedirectResult = HttpUtility.UrlDecode(redirect.redirectResult)
                            }
                        };
                    }  
                }
                else if (dataObject != null)
                {
                    // Used when no redirect string exists: the wallet-style tokens and IDs from
                    // dataObject.details are forwarded together with paymentData. details must be
                    // non-null here or this throws.
                    req = new AdyenHelperModels.PaymentsDetailsRequest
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

                string json = JsonConvert.SerializeObject(req,
                    Formatting.None,
                    new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore
                    });

                string URL = "https://pay-gateway.example/webapi/pay/Adyen/paymentPage/paymentDetails?test=" + bDemoAccount.ToString();

                // Uses the longer Send_Request overload with extra arguments that are empty, null
                // or false.
                string sResponse = objFunctions.Send_Request(URL, json, "", "", "application/json", false, null, "POST", "", null, false, "");

                objFunctions.Write_ProtokollWebservice("Payment", json, "GetRedirectPayment", URL + " Request", IBE_Temp.sHotelId, "Adyen");
                objFunctions.Write_ProtokollWebservice("Payment", sResponse, "GetRedirectPayment", URL + " Response", IBE_Temp.sHotelId, "Adyen");

                return sResponse;
            }
            catch (Exception ex)
            {

            }

            return "";
        }

        /// <summary>
        /// Parses a gateway response and, only for success-like result codes, copies payment
        /// details onto IBE_Temp, sets its paid state and saves the offer. Always returns IBE_Temp,
        /// unchanged when the response is empty, unsuccessful or fails to parse.
        /// </summary>
        public IBE CheckResponse(string response, IBE IBE_Temp, Guid AngebotId, string paymentMethod = "")
        {
            Functions objFunctions = new Functions();

            try
            {
                double db = 0;
                string sW = "";

                if (!string.IsNullOrWhiteSpace(response))
                {
                    // GetData gives the fallback amount and currency for when the response does
                    // not contain them.
                    GetData(ref db, ref sW, IBE_Temp);

                    AdyenHelperModels.PaymentsResponse presponse = JsonConvert.DeserializeObject<AdyenHelperModels.PaymentsResponse>(response);

                    // Accepts both numeric and named result codes (1/AuthenticationFinished,
                    // 2/Authorised, 7/Pending, 9/Received, 13/Success). Names are compared in
                    // upper case, so casing does not matter. Any other code skips every update.
                    if (presponse != null && presponse.resultCode != null &&
                        (presponse.resultCode == "1" ||
                        presponse.resultCode.ToUpper() == "AUTHENTICATIONFINISHED" ||
                        presponse.resultCode == "2" ||
                        presponse.resultCode.ToUpper() == "AUTHORISED" ||
                        presponse.resultCode == "7" ||
                        presponse.resultCode.ToUpper() == "PENDING" ||
                        presponse.resultCode == "9" ||
                        presponse.resultCode.ToUpper() == "RECEIVED" ||
                        presponse.resultCode == "13" ||
                        presponse.resultCode.ToUpper() == "SUCCESS"))
                    {
                        // The payment type takes the last non-null value in this order: the
                        // argument, then the response's paymentMethod, then
                        // additionalData.paymentMethod.
                        if (presponse.paymentMethod != null)
                        {
                            paymentMethod = presponse.paymentMethod;
                        }

                        if (presponse.additionalData != null)
                        {
                            if (presponse.additionalData.paymentMethod != null)
                            {
                                paymentMethod = presponse.additionalData.paymentMethod;
                            }

                            if (presponse.additionalData.cardHolderName != null)
                            {
                                IBE_Temp.sKKInhaber = presponse.additionalData.cardHolderName;
                            }

                            if (presponse.additionalData.expiryDate != null)
                            {
                                // The slash is removed from the expiry date, so "03/2030" is
                                // stored as "032030".
                                IBE_Temp.sKKGueltigBis = presponse.additionalData.expiryDate.Replace("/", "");
                            }
                        }

                        if (presponse.amount != null)
                        {
                            // value is already in minor units, so it is stored as a string without
                            // scaling.
                            IBE_Temp.sKKBetrag = presponse.amount.value.ToString();

                            if (presponse.amount.currency != null)
                            {
                                IBE_Temp.sKKWaehrung = presponse.amount.currency;
                            }
                        }

                        // Falls back to the locally computed amount only when sKKBetrag is still
                        // empty, including any value it held before this call.
                        if (string.IsNullOrEmpty(IBE_Temp.sKKBetrag))
                        {
                            IBE_Temp.sKKBetrag = Convert.ToInt32(db * 100).ToString();
                        }

                        if (string.IsNullOrEmpty(IBE_Temp.sKKWaehrung))
                        {
                            IBE_Temp.sKKWaehrung = sW;
                        }


                        // Gives each room a share of the paid amount, in minor units, compared
                        // against that room's dGesamtpreis * 100.
                        if (IBE_Temp.List_Zimmer != null)
                        {
                            for (int iZ = 0; iZ < IBE_Temp.List_Zimmer.Count; iZ++)
                            {
                                if (!string.IsNullOrWhiteSpace(IBE_Temp.sKKBetrag))
                                {
                                    // If more was paid than this room costs, the room gets its own
                                    // price: a total of 30000 against a room priced 200 gives
                                    // 20000.
                                    if (objFunctions.Get_Double(IBE_Temp.sKKBetrag, false) > IBE_Temp.List_Zimmer[iZ].dGesamtpreis * 100)
                                    {
                                        IBE_Temp.List_Zimmer[iZ].sKKBetrag = (IBE_Temp.List_Zimmer[iZ].dGesamtpreis * 100).ToString();
                                    }
                                    else if (objFunctions.Get_Double(IBE_Temp.sKKBetrag, false) < IBE_Temp.List_Zimmer[iZ].dGesamtpreis * 100)
                                    {
                                        // If less was paid, the total is split evenly across all
                                        // rooms: 5000 paid with two rooms of 200 gives 2500 each.
                                        IBE_Temp.List_Zimmer[iZ].sKKBetrag = (objFunctions.Get_Double(IBE_Temp.sKKBetrag, false) / IBE_Temp.List_Zimmer.Count).ToString();
                                    }
                                    else
                                    {
                                        // An exact match gives the room the whole paid amount.
                                        IBE_Temp.List_Zimmer[iZ].sKKBetrag = IBE_Temp.sKKBetrag;
                                    }
                                }
                            }
                        }

                        IBE_Temp.sKKTyp = paymentMethod;
                        // The booking is marked paid for every accepted code, including Pending.
                        IBE_Temp.bBezahlt = true;

                        // Pending results only record the payment method; all other accepted codes
                        // set the reservation status to paid.
                        if (presponse.resultCode == "7" || presponse.resultCode.ToUpper() == "PENDING")
                        {
                            objFunctions.Set_PaymentMethod(IBE_Temp);
                        }
                        else
                        {
                            objFunctions.Set_ReservierungStatusBezahlt(IBE_Temp);
                        }

                        // The offer is saved last, after the IBE holds all payment fields.
                        AngeboteFunctions objAngeboteFunctions = new AngeboteFunctions();

                        objAngeboteFunctions.Update_Angebot(IBE_Temp, AngebotId);
                    }
                }
            }
            catch (Exception ex)
            {

            }

            return IBE_Temp;
        }

        /// <summary>
        /// Adds the amount due for all selected offers onto dBetrag and sets sWaehrung to an ISO
        /// currency code. Unlike the other methods it rethrows exceptions, so callers' own catch
        /// blocks handle them.
        /// </summary>
        public void GetData(ref double dBetrag, ref string sWaehrung, IBE IBE_Temp)
        {
            try
            {
                // Makes sure the voucher is subtracted only once, however many offers are
                // selected.
                bool bGutscheinAbgezogen = false;

                if (IBE_Temp.List_Zimmer != null)
                {
                    for (int iZ = 0; iZ < IBE_Temp.List_Zimmer.Count; iZ++)
                    {
                        if (IBE_Temp.List_Zimmer[iZ].List_Angebote != null)
                        {
                            for (int iA = 0; iA < IBE_Temp.List_Zimmer[iZ].List_Angebote.Count; iA++)
                            {
                                // Only offers marked as selected add to the amount; other offers
                                // in the room are ignored.
                                if (IBE_Temp.List_Zimmer[iZ].List_Angebote[iA].bAusgewaehlt)
                                {
                                    if (IBE_Temp.List_Zimmer[iZ].List_Angebote[iA].List_Extraleistungen != null)
                                    {
                                        for (int iE = 0; iE < IBE_Temp.List_Zimmer[iZ].List_Angebote[iA].List_Extraleistungen.Count; iE++)
                                        {
                                            // Each extra with a positive quantity adds price times
                                            // quantity, for example 2 × 15.0 = 30.0. Zero or
                                            // negative quantities add nothing.
                                            if (IBE_Temp.List_Zimmer[iZ].List_Angebote[iA].List_Extraleistungen[iE].iMenge > 0)
                                            {
                                                dBetrag = dBetrag + (IBE_Temp.List_Zimmer[iZ].List_Angebote[iA].List_Extraleistungen[iE].dPreis * IBE_Temp.List_Zimmer[iZ].List_Angebote[iA].List_Extraleistungen[iE].iMenge);
                                            }
                                        }
                                    }

                                    // With a guarantee and a positive deposit, only the deposit is
                                    // charged instead of the full price.
                                    if (IBE_Temp.List_Zimmer[iZ].List_Angebote[iA].bGarantie && IBE_Temp.List_Zimmer[iZ].List_Angebote[iA].dAnzahlung > 0)
                                    {
                                        // In percent mode, or for a HotDeal offer, dAnzahlung is a
                                        // percentage: a price of 400 with dAnzahlung 25 adds 400 /
                                        // 100 * 25 = 100. The discounted total is used when it is
                                        // above zero.
                                        if (IBE_Temp.enumAnzArt == Admin.Konfiguration.Allgemein.EnumAnzahlungArt.Prozent ||
                                            IBE_Temp.List_Zimmer[iZ].List_Angebote[iA].enumAngebotArt == EnumAngebotArt.HotDeal)
                                        {
                                            if (IBE_Temp.List_Zimmer[iZ].List_Angebote[iA].dGesamtpreisRabatt > 0)
                                            {
                                                dBetrag = dBetrag + (IBE_Temp.List_Zimmer[iZ].List_Angebote[iA].dGesamtpreisRabatt / 100 * IBE_Temp.List_Zimmer[iZ].List_Angebote[iA].dAnzahlung);
                                            }
                                            else 
                                            {
                                                dBetrag = dBetrag + (IBE_Temp.List_Zimmer[iZ].List_Angebote[iA].dGesamtpreis / 100 * IBE_Temp.List_Zimmer[iZ].List_Angebote[iA].dAnzahlung);
                                            }
                                        }
                                        else
                                        {
                                            // Otherwise dAnzahlung is a fixed amount and is added
                                            // as it is.
                                            dBetrag = dBetrag + IBE_Temp.List_Zimmer[iZ].List_Angebote[iA].dAnzahlung;
                                        }   
                                    }
                                    else
                                    {
                                        // Without a deposit the full price is charged, using the
                                        // discounted total when it is above zero and the regular
                                        // total otherwise.
                                        if (IBE_Temp.List_Zimmer[iZ].List_Angebote[iA].dGesamtpreisRabatt > 0)
                                        {
                                            dBetrag = dBetrag + IBE_Temp.List_Zimmer[iZ].List_Angebote[iA].dGesamtpreisRabatt;
                                        }
                                        else
                                        {
                                            dBetrag = dBetrag + IBE_Temp.List_Zimmer[iZ].List_Angebote[iA].dGesamtpreis;
                                        }
                                    }

                                    // The voucher counts only when it has a number, no error text
                                    // and a positive amount. It is subtracted right after the
                                    // first selected offer is added.
                                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sGutscheinNr) && 
                                        string.IsNullOrWhiteSpace(IBE_Temp.sGutscheinFehler) && 
                                        IBE_Temp.dGutscheinBetrag > 0 && !bGutscheinAbgezogen)
                                    {
                                        dBetrag = dBetrag - IBE_Temp.dGutscheinBetrag;
                                        bGutscheinAbgezogen = true;
                                    }
                                }
                            }
                        }
                    }
                }

                // Maps the configured currency to its ISO 4217 code; any currency not listed here
                // becomes EUR.
                switch (IBE_Temp.enumWaehrung)
	            {
		            case Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                        sWaehrung = "EUR";
			            break;
		            case Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                        sWaehrung = "USD";
                        break;
                    case Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                        sWaehrung = "GBP";
			            break;
                    case Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                        sWaehrung = "CHF";
                        break;
                    default:
                        sWaehrung = "EUR";
                        break;
	            }
            }
            catch (Exception ex)
            {
                // Rethrows with the original stack trace, so the failure reaches the caller's
                // handler.
                throw;
            }
        }
    }
}
