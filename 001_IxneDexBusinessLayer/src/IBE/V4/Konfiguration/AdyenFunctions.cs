/*
 * Builds JSON requests for the Adyen payment gateway from a booking held in an IBE object, posts
 * them through Functions.Send_Request, and maps the answers back onto that object. GetData is the
 * shared first step: it sums the amount due across the booking entries and picks an ISO currency
 * code. GetPaymentMethods, CheckPayment and CheckResponse each call it before they use the amount.
 * After a redirect or 3-D Secure step, CheckRedirectPayment or CheckRedirectPaymentAndResponse
 * send the returned details through CheckPaymentIntern and pass the answer to CheckResponse, which
 * marks the booking paid and stores card data. Every public method catches its own exceptions,
 * logs them with Write_ProtokollFehler, and returns an empty string or the IBE object as it stands
 * instead of throwing.
 */
using Newtonsoft.Json;
using System;
using System.Reflection;
using System.Web;

namespace IxneDex.BusinessLayer.IBE.V4.Konfiguration
{
    /// <summary>
    /// Adyen Funktionen
    /// </summary>
    public class AdyenFunctions
    {
        #region GetPaymentMethods

        /// <summary>
        /// Abrufen der möglichen Payment-Methoden
        /// </summary>
        /// <param name="dBetrag">Betrag der Buchung</param>
        /// <param name="sWaehrung">Währung der Buchung</param>
        /// <param name="IBE_Temp">IBE Objekt</param>
        /// <returns>JSON mit Payment-Methods</returns>
        public string GetPaymentMethods(ref double dBetrag, ref string sWaehrung, IBE IBE_Temp)
        {
            // Each method creates its own Functions helper, and the class has no fields, so no
            // state is kept on an AdyenFunctions instance between calls.
            Functions Tools = new Functions();

            try
            {
                // The demo-account result is appended to the request URL as the value of the test
                // query parameter.
                var bDemoAccount = Tools.Check_DemoAccount(IBE_Temp.sHotelId);

                //load payment data
                GetData(ref dBetrag, ref sWaehrung, IBE_Temp);

                //generate request body
                AdyenHelperModels.PaymentMethodsRequest request = new AdyenHelperModels.PaymentMethodsRequest();
                // GetData adds to the caller's dBetrag and does not reset it, so the amount sent
                // is the incoming value plus the booking sum. Because both parameters are ref, the
                // caller also receives the final amount and currency.
                request.MerchantAccount = IBE_Temp.sAdyenMerchantId;

                AdyenHelperModels.Amount amount = new AdyenHelperModels.Amount();
                amount.Currency = sWaehrung;
                // Amounts go to the gateway in minor units, so 123.45 becomes 12345.
                // Convert.ToInt32 rounds the double to the nearest integer, so a product such as
                // 12344.9999 still yields 12345. It throws above Int32.MaxValue, and the catch
                // then turns that into an empty result.
                amount.Value = Convert.ToInt32(dBetrag * 100);
                request.Amount = amount;

                // sSprache is passed through unchanged here; unlike CheckPayment, no default
                // locale is substituted when it is empty.
                request.ShopperLocale = IBE_Temp.sSprache;

                // NullValueHandling.Ignore leaves unset properties out of the JSON instead of
                // sending them as null.
                string sBody = JsonConvert.SerializeObject(request, Newtonsoft.Json.Formatting.None,
                                new JsonSerializerSettings
                                {
                                    NullValueHandling = NullValueHandling.Ignore
                                });

                //generate request url
                string sRequestUrl = "https://pay-api.hotelbooking.example/gateway/webapi/pay/Adyen/paymentPage/paymentMethods?test=" + bDemoAccount;

                //send request
                string sResult = Tools.Send_Request(sRequestUrl, sBody, "", "", "application/json", false, null, "POST");

                //write log
                Tools.Write_ProtokollWebservice("Payment", sBody, "GetPaymentMethods", sRequestUrl + " Request", IBE_Temp.sHotelId, "Adyen");
                // Request and response are logged only after Send_Request returns. If the send
                // throws, only the error log in the catch block is written.
                Tools.Write_ProtokollWebservice("Payment", sResult, "GetPaymentMethods", sRequestUrl + " Response", IBE_Temp.sHotelId, "Adyen");

                // The raw response JSON is returned without being parsed here.
                return sResult;
            }
            catch (Exception ex)
            {
                Tools.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/Ibe", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            // Reached only through the catch block; an empty string is what callers get on any
            // failure.
            return "";
        }

        #endregion

        #region CheckPayment

        /// <summary>
        /// Senden der Zahlung an Adyen
        /// </summary>
        /// <param name="IBE_Temp">Ibe objekt</param>
        /// <param name="data">Zahlungsdaten von Adyen</param>
        /// <returns>Antwort von Adyen</returns>
        public string CheckPayment(AdyenHelperModels.PaymentData data, IBE IBE_Temp)
        {
            Functions Tools = new Functions();

            try
            {
                // dBetrag starts at zero because GetData adds onto it, so the amount sent is
                // exactly the booking sum.
                double dBetrag = 0;
                string sWaehrung = "";
                // dtArrivalDate starts at the current time and is replaced only by a departure
                // date that falls on a later day.
                DateTime dtArrivalDate = DateTime.Now;
                string sSprache = IBE_Temp.sSprache;
                // sEmail is the shopper label used in reference and shopperReference. It is the
                // billing email by default, replaced below by the last name, or by last name plus
                // first name, when a last name is present. For example, last name X and first name
                // Y give "X Y".
                string sEmail = IBE_Temp.sReEmail;
                var bDemoAccount = Tools.Check_DemoAccount(IBE_Temp.sHotelId);

                //load payment data
                GetData(ref dBetrag, ref sWaehrung, IBE_Temp);

                //get shopper name
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sReNachname))
                {
                    sEmail = IBE_Temp.sReNachname;

                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sReVorname))
                    {
                        sEmail = sEmail + " " + IBE_Temp.sReVorname;
                    }
                }

                //get arrival date
                if (IBE_Temp != null && IBE_Temp.L_BZ != null && IBE_Temp.L_BZ.Count > 0)
                {
                    // Scans every booking entry and keeps the latest sAbreise that lies on a later
                    // day than today; if none does, the current time stays. Convert.ToDateTime
                    // throws on an unparsable value, which aborts the whole payment through the
                    // catch.
                    for (int i = 0; i < IBE_Temp.L_BZ.Count; i++)
                    {
                        var dt = Convert.ToDateTime(IBE_Temp.L_BZ[i].sAbreise);

                        if (dt.Date > dtArrivalDate.Date)
                        {
                            dtArrivalDate = dt;
                        }
                    }
                }

                //replace shopper locale, if needed
                if (string.IsNullOrWhiteSpace(sSprache))
                {
                    // The defaulted locale feeds shopperLocale and countryCode, while returnUrl
                    // below still uses IBE_Temp.sSprache as stored.
                    sSprache = "de-DE";
                }

                //generate request body
                AdyenHelperModels.PaymentsRequest request = new AdyenHelperModels.PaymentsRequest()
                {
                    reference = "CD4|" + IBE_Temp.sResNr + "|" + sEmail,
                    additionalData = new AdyenHelperModels.PaymentAdditionalData()
                    {
                        allow3DS2 = "true",
                        executeThreeD = "true"
                    },
                    channel = "Web",
                    origin = "https://ibe.hotelbooking.example",
                    returnUrl = "https://ibe.hotelbooking.example/Adyen/Finish/" + IBE_Temp.sSprache + "/" + IBE_Temp.sHotelId + "?ResNr=" + IBE_Temp.sResNr + "&PaymentType=" + data.paymentMethod.type,
                    merchantAccount = IBE_Temp.sAdyenMerchantId,
                    amount = new AdyenHelperModels.PaymentPageAmount()
                    {
                        currency = sWaehrung,
                        value = Convert.ToInt32(dBetrag * 100)
                    },
                    shopperLocale = sSprache,
                    shopperReference = "CD4|" + IBE_Temp.sResNr + "|" + sEmail,
                    countryCode = Functions.Get_Laendercode(sSprache),
                    deliveryDate = dtArrivalDate.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ"),
                    lineItems = new AdyenHelperModels.LineItem[1]
                    {
                        new AdyenHelperModels.LineItem()
                        {
                            // The single line item carries the whole amount in the same minor
                            // units as amount.value, so the two always match. reference and
                            // shopperReference are identical, built as CD4|reservation
                            // number|shopper label. deliveryDate is the chosen date converted to
                            // UTC, with T and Z written literally.
                            amountIncludingTax = Convert.ToInt32(dBetrag * 100).ToString(),
                            id = "1",
                            quantity = "1",
                            description = "Online-Reservierung " + IBE_Temp.sHotelname
                        }
                    }
                };

                //add shopper email
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sReEmail))
                {
                    // shopperEmail is only set when an email exists; otherwise the property is
                    // absent from the JSON.
                    request.shopperEmail = IBE_Temp.sReEmail;
                }

                //add payment method
                if (data.paymentMethod != null)
                {
                    // The card fields arrive already encrypted from the client and are copied
                    // through as received, together with type, holder name, issuer and subtype.
                    request.paymentMethod = new AdyenHelperModels.PaymentMethod()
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

                    // clientStateDataIndicator is nullable and copied only when it has a value, so
                    // an absent value stays null and is omitted from the JSON.
                    if (data.clientStateDataIndicator.HasValue)
                    {
                        request.paymentMethod.clientStateDataIndicator = data.clientStateDataIndicator;
                    }
                }

                //add browser info
                if (data.browserInfo != null)
                {
                    // Browser details are copied field by field only when the client sent them.
                    // They accompany the 3-D Secure 2 request that additionalData enables through
                    // allow3DS2 and executeThreeD.
                    request.browserInfo = new AdyenHelperModels.BrowserInfo()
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

                //add billing address
                if (data.billingAddress != null)
                {
                    // The billing address is copied only when the client supplied one.
                    request.billingAddress = new AdyenHelperModels.Address()
                    {
                        city = data.billingAddress.city,
                        country = data.billingAddress.country,
                        houseNumberOrName = data.billingAddress.houseNumberOrName,
                        postalCode = data.billingAddress.postalCode,
                        stateOrProvince = data.billingAddress.stateOrProvince,
                        street = data.billingAddress.street
                    };
                }

                //add risk data
                if (data.riskData != null)
                {
                    // Only clientData is taken over from the risk data.
                    request.riskData = new AdyenHelperModels.RiskData()
                    {
                        clientData = data.riskData.clientData
                    };
                }

                // Optional blocks left unset above (browserInfo, billingAddress, riskData,
                // shopperEmail, paymentMethod) are dropped from the body by
                // NullValueHandling.Ignore.
                string sBody = JsonConvert.SerializeObject(request, Newtonsoft.Json.Formatting.None,
                                new JsonSerializerSettings
                                {
                                    NullValueHandling = NullValueHandling.Ignore
                                });

                //generate request url
                string sRequestUrl = "https://pay-api.hotelbooking.example/gateway/webapi/pay/Adyen/paymentPage/payments?test=" + bDemoAccount;

                //send request
                string sResponse = Tools.Send_Request(sRequestUrl, sBody, "", "", "application/json", false, null, "POST");

                //write log
                Tools.Write_ProtokollWebservice("Payment", sBody, "GetPayment", sRequestUrl + " Request", IBE_Temp.sHotelId, "Adyen");
                // These log entries carry the label GetPayment, not the method name, which matters
                // when searching the webservice log.
                Tools.Write_ProtokollWebservice("Payment", sResponse, "GetPayment", sRequestUrl + " Response", IBE_Temp.sHotelId, "Adyen");

                // The raw response is returned. CheckPayment itself does not call CheckResponse
                // and does not change the booking.
                return sResponse;
            }
            catch (Exception ex)
            {
                Tools.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/Ibe", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            return "";
        }

        #endregion

        #region CheckRedirectPayment

        /// <summary>
        /// Prüfen der Zahlung nach einem Redirect und Verarbeiten der Antwort
        /// </summary>
        /// <param name="IBE_Temp">Ibe objekt</param>
        /// <param name="data">Daten von Adyen (für redirect)</param>
        /// <param name="dataObject">Daten von Adyen (für Google Pay + PayPal)</param>
        /// <returns>Antwort von Adyen</returns>
        public string CheckRedirectPayment(string data, IBE IBE_Temp, AdyenHelperModels.PaymentAdditionalDataResponse dataObject)
        {
            Functions Tools = new Functions();

            try
            {
                // sPaymentBrand stays empty unless dataObject carries a paymentSource. In that
                // case it becomes the fallback payment type in CheckResponse, and a payment method
                // named in the response still overrides it.
                string sPaymentBrand = "";
                // is3DSResult is always true here, so a non-null data string is sent as
                // threeDSResult. When data is null, the dataObject details are used instead.
                string sPayment = CheckPaymentIntern(data, IBE_Temp, true, dataObject);

                if (dataObject != null && dataObject.details != null && !string.IsNullOrWhiteSpace(dataObject.details.paymentSource))
                {
                    sPaymentBrand = dataObject.details.paymentSource;
                }

                // The IBE object returned by CheckResponse is not used here. The raw response is
                // returned whether or not it reported success.
                CheckResponse(sPayment, IBE_Temp, sPaymentBrand);

                return sPayment;
            }
            catch (Exception ex)
            {
                Tools.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/Ibe", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            return "";
        }

        #endregion

        #region CheckRedirectPaymentAndResponse

        /// <summary>
        /// Prüfen der Zahlung nach einem Redirect und Übernehmen des Ergebnisses in das IBE-Objekt
        /// </summary>
        /// <param name="data">Response der Bank</param>
        /// <param name="IBE_Temp">IBE-Objekt</param>
        /// <param name="sPaymentMethod">Payment-Methode bei paypal</param>
        /// <returns>IBE-Objekt</returns>
        public IBE CheckRedirectPaymentAndResponse(string data, IBE IBE_Temp, string sPaymentMethod)
        {
            Functions Tools = new Functions();

            try
            {
                bool is3DSResult = false;

                // The details key is chosen by a case-insensitive search for THREEDSRESULT in the
                // returned data; any other non-null string is sent as redirectResult.
                if(data != null && data.ToUpper().Contains("THREEDSRESULT"))
                {
                    is3DSResult = true;
                }

                // No dataObject is passed, so a null data string leaves the details request empty
                // and the body becomes the JSON literal null.
                string sPayment = CheckPaymentIntern(data, IBE_Temp, is3DSResult);

                // sPaymentMethod is only the fallback payment type, used when the response names
                // none.
                return CheckResponse(sPayment, IBE_Temp, sPaymentMethod);
            }
            catch (Exception ex)
            {
                Tools.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/Ibe", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            // On an exception the IBE object is returned as it stands.
            return IBE_Temp;
        }

        #endregion

        #region CheckPaymentIntern

        /// <summary>
        /// Senden der Zahlungsdetails an Adyen
        /// </summary>
        /// <param name="IBE_Temp">Ibe objekt</param>
        /// <param name="data">Daten von Adyen (für redirect)</param>
        /// <param name="is3DSResult">true = 3ds-result</param>
        /// <param name="dataObject">Daten von Adyen (für Google Pay + PayPal)</param>
        /// <returns>Antwort von Adyen</returns>
        public string CheckPaymentIntern(string data, IBE IBE_Temp, bool is3DSResult, AdyenHelperModels.PaymentAdditionalDataResponse dataObject = null)
        {
            Functions Tools = new Functions();

            try
            {
                var bDemoAccount = Tools.Check_DemoAccount(IBE_Temp.sHotelId);

                // redirectObject only holds the raw string under the chosen key; the URL-decoded
                // copy is what goes into the request.
                AdyenHelperModels.AdyenRedirect redirectObject = new AdyenHelperModels.AdyenRedirect();

                if (data != null)
                {
                    if (is3DSResult)
                    {
                        redirectObject.threeDSResult = data;
                    }
                    else
                    {
                        redirectObject.redirectResult = data;
                    }
                }

                AdyenHelperModels.PaymentsDetailsRequest paymentDetails = null;

                // There are three cases. With data present, a URL-decoded threeDSResult or
                // redirectResult is sent. With data null and dataObject present, the token fields
                // plus paymentData are sent. With both null, paymentDetails stays null and
                // JsonConvert serialises it to the literal null.
                if (data != null)
                {
                    if (is3DSResult)
                    {
                        paymentDetails = new AdyenHelperModels.PaymentsDetailsRequest()
                        {
                            Details = new AdyenHelperModels.PaymentCompletionDetails
                            {
                                ThreeDSResult = (HttpUtility.UrlDecode(redirectObject.threeDSResult))
                            }
                        };
                    }
                    else
                    {
                        paymentDetails = new AdyenHelperModels.PaymentsDetailsRequest()
                        {
                            Details = new AdyenHelperModels.PaymentCompletionDetails
                            {
                                RedirectResult = (HttpUtility.UrlDecode(redirectObject.redirectResult))
                            }
                        };
                    }
                }
                else if (dataObject != null)
                {
                    // The wallet token fields and paymentData are copied from dataObject; null
                    // tokens are dropped from the JSON.
                    paymentDetails = new AdyenHelperModels.PaymentsDetailsRequest()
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

                string sBody = JsonConvert.SerializeObject(paymentDetails, Newtonsoft.Json.Formatting.None,
                                new JsonSerializerSettings
                                {
                                    NullValueHandling = NullValueHandling.Ignore
                                });

                //generate request url
                string sRequestUrl = "https://pay-api.hotelbooking.example/gateway/webapi/pay/Adyen/paymentPage/paymentDetails?test=" + bDemoAccount;

                //send request
                string sResponse = Tools.Send_Request(sRequestUrl, sBody, "", "", "application/json", false, null, "POST");

                //write log
                Tools.Write_ProtokollWebservice("Payment", sBody, "GetRedirectPayment", sRequestUrl + " Request", IBE_Temp.sHotelId, "Adyen");
                // All three cases are logged under the label GetRedirectPayment.
                Tools.Write_ProtokollWebservice("Payment", sResponse, "GetRedirectPayment", sRequestUrl + " Response", IBE_Temp.sHotelId, "Adyen");

                // Returns the gateway's raw answer, and its interpretation is left to
                // CheckResponse.
                return sResponse;
            }
            catch (Exception ex)
            {
                Tools.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/Ibe", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            return "";
        }

        #endregion

        #region CheckResponse

        /// <summary>
        /// Check Response Adyen Response 
        /// </summary>
        /// <param name="response">Antwort von Adyen</param>
        /// <param name="IBE_Temp">IBE-Objekt</param>
        /// <param name="paymentMethod">Payment-Methode</param>
        /// <returns>IBE-Objekt</returns>
        public IBE CheckResponse(string response, IBE IBE_Temp, string paymentMethod = "")
        {
            Functions Tools = new Functions();

            try
            {
                // A blank response leaves IBE_Temp untouched and returns it; so does any
                // resultCode outside the accepted list below.
                if (!string.IsNullOrWhiteSpace(response))
                {
                    double dBetrag = 0;
                    string sWaehrung = "";
                    // GetData runs here only to supply a fallback amount and currency when neither
                    // the response nor IBE_Temp already has them.
                    GetData(ref dBetrag, ref sWaehrung, IBE_Temp);

                    // Malformed JSON throws here, before any field is changed, and the catch logs
                    // it and returns IBE_Temp.
                    AdyenHelperModels.PaymentsResponse sr = JsonConvert.DeserializeObject<AdyenHelperModels.PaymentsResponse>(response);

                    if (!string.IsNullOrWhiteSpace(sr.resultCode))	//Payment
                    {
                        // Each accepted status is recognised in numeric or text form, the text
                        // compared case-insensitively.
                        if (sr.resultCode == "1" || sr.resultCode.ToUpper() == "AUTHENTICATIONFINISHED" ||	//AuthenticationFinished
                            sr.resultCode == "2" || sr.resultCode.ToUpper() == "AUTHORISED" ||				    //Authorised
                            sr.resultCode == "7" || sr.resultCode.ToUpper() == "PENDING" ||                     //Pending
                            sr.resultCode == "9" || sr.resultCode.ToUpper() == "RECEIVED" ||                    //Received
                            sr.resultCode == "13" || sr.resultCode.ToUpper() == "SUCCESS")                      //Success
                        {
                            // The stored payment type comes from the argument, then
                            // sr.paymentMethod, then additionalData.paymentMethod; the last
                            // non-null one wins.
                            if (sr.paymentMethod != null)
                            {
                                paymentMethod = sr.paymentMethod;
                            }

                            if (sr.additionalData != null)
                            {
                                if (sr.additionalData.paymentMethod != null)
                                {
                                    paymentMethod = sr.additionalData.paymentMethod;
                                }

                                if (sr.additionalData.cardHolderName != null)
                                {
                                    IBE_Temp.sKKInhaber = sr.additionalData.cardHolderName;
                                }

                                if (sr.additionalData.expiryDate != null)
                                {
                                    // Slashes are removed from the expiry date before it is
                                    // stored.
                                    IBE_Temp.sKKGueltigBis = sr.additionalData.expiryDate.Replace("/", "");
                                }
                            }

                            if (sr.amount != null)
                            {
                                // sKKBetrag holds the gateway's amount value as text, in minor
                                // units.
                                IBE_Temp.sKKBetrag = sr.amount.value.ToString();

                                if (sr.amount.currency != null)
                                {
                                    IBE_Temp.sKKWaehrung = sr.amount.currency;
                                }
                            }

                            // Without an amount in the response, the GetData amount is converted
                            // to minor units the same way as in the requests. An sKKBetrag already
                            // set on IBE_Temp before this call is kept.
                            if (string.IsNullOrEmpty(IBE_Temp.sKKBetrag))
                            {
                                IBE_Temp.sKKBetrag = Convert.ToInt32(dBetrag * 100).ToString();
                            }

                            if (string.IsNullOrEmpty(IBE_Temp.sKKWaehrung))
                            {
                                IBE_Temp.sKKWaehrung = sWaehrung;
                            }

                            //check anzahlung
                            if (IBE_Temp.L_BZ != null)
                            {
                                // Each booking entry, active or not, gets its sKKBetrag by
                                // comparing the paid total in minor units with its own
                                // dGesamtpreis times 100. If the total is higher, the entry gets
                                // its full price; if lower, the total split evenly over all
                                // entries; if equal, the total itself. For example, 15000 paid
                                // against two entries of 100.00 gives each 10000, and 5000 paid
                                // gives each 2500.
                                for (int i = 0; i < IBE_Temp.L_BZ.Count; i++)
                                {
                                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sKKBetrag))
                                    {
                                        if (Tools.Get_Double(IBE_Temp.sKKBetrag) > (IBE_Temp.L_BZ[i].dGesamtpreis * 100))
                                        {
                                            IBE_Temp.L_BZ[i].sKKBetrag = (IBE_Temp.L_BZ[i].dGesamtpreis * 100).ToString();
                                        }
                                        else if (Tools.Get_Double(IBE_Temp.sKKBetrag) < (IBE_Temp.L_BZ[i].dGesamtpreis * 100))
                                        {
                                            IBE_Temp.L_BZ[i].sKKBetrag = (Tools.Get_Double(IBE_Temp.sKKBetrag) / IBE_Temp.L_BZ.Count).ToString();
                                        }
                                        else
                                        {
                                            IBE_Temp.L_BZ[i].sKKBetrag = IBE_Temp.sKKBetrag;
                                        }
                                    }
                                }
                            }

                            IBE_Temp.sKKTyp = paymentMethod;
                            // bBezahlt is set for pending results as well as completed ones; only
                            // the follow-up call below differs.
                            IBE_Temp.bBezahlt = true;

                            // A pending result only records the payment method through
                            // Set_PaymentMethodV4, while every other accepted code marks the
                            // reservation paid through Set_ReservierungStatusBezahltV4.
                            if (sr.resultCode == "7" || sr.resultCode.ToUpper() == "PENDING")
                            {
                                Tools.Set_PaymentMethodV4(IBE_Temp);
                            }
                            else
                            {
                                Tools.Set_ReservierungStatusBezahltV4(IBE_Temp);
                            }
                        }
                    }
                }

                return IBE_Temp;
            }
            catch (Exception ex)
            {
                Tools.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/Ibe", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            return IBE_Temp;
        }

        #endregion

        #region GetData

        /// <summary>
        /// Load all data for Adyen
        /// </summary>
        /// <param name="dBetrag">Betrag</param>
        /// <param name="sWaehrung">Währung</param>
        /// <param name="IBE_Temp">IBE-Objekt</param>
        public void GetData(ref double dBetrag, ref string sWaehrung, IBE IBE_Temp)
        {
            Functions Tools = new Functions();

            try
            {
                // The voucher flag limits the deduction to the first matching entry of this call.
                // The deduction happens only when a voucher number is set, no voucher error is
                // recorded and the voucher amount is positive.
                bool bGutscheinAbgezogen = false;
                // dBetrag is only added to, never reset, so callers start it at zero. The currency
                // is still set below when L_BZ is null.
                if (IBE_Temp.L_BZ != null)
                {
                    for (int i = 0; i < IBE_Temp.L_BZ.Count; i++)
                    {
                        // Only active entries count, and within each only the L_Z offer whose
                        // index equals the integer read from sZiAuswahl through Check_Eingaben and
                        // Get_Integer. L_V and L_E are summed inside that match, so nothing is
                        // added for an entry when no index matches.
                        if (IBE_Temp.L_BZ[i].bAktiv)
                        {
                            if (IBE_Temp.L_BZ[i].L_Z != null)
                            {
                                for (int j = 0; j < IBE_Temp.L_BZ[i].L_Z.Count; j++)
                                {
                                    if (j == Tools.Get_Integer(Tools.Check_Eingaben(IBE_Temp.L_BZ[i].sZiAuswahl, true, -1)))
                                    {
                                        if (IBE_Temp.L_BZ[i].L_V != null)
                                        {
                                            for (int i2 = 0; i2 < IBE_Temp.L_BZ[i].L_V.Count; i2++)
                                            {
                                                // A service is charged when it is selected or
                                                // mandatory.
                                                if (IBE_Temp.L_BZ[i].L_V[i2].bAktiv || IBE_Temp.L_BZ[i].L_V[i2].bBuchungPflicht)
                                                {
                                                    dBetrag = dBetrag + IBE_Temp.L_BZ[i].L_V[i2].dPreis;
                                                }
                                            }
                                        }

                                        if (IBE_Temp.L_BZ[i].L_E != null)
                                        {
                                            for (int i3 = 0; i3 < IBE_Temp.L_BZ[i].L_E.Count; i3++)
                                            {
                                                // Extras add unit price times quantity, and zero or
                                                // negative quantities are skipped.
                                                if (IBE_Temp.L_BZ[i].L_E[i3].iMenge > 0)
                                                {
                                                    dBetrag = dBetrag + IBE_Temp.L_BZ[i].L_E[i3].dPreis * IBE_Temp.L_BZ[i].L_E[i3].iMenge;
                                                }
                                            }
                                        }

                                        // With a guarantee and a positive deposit, only the
                                        // deposit is charged, not the room price.
                                        if (IBE_Temp.L_BZ[i].L_Z[j].bGarantie && IBE_Temp.L_BZ[i].L_Z[j].dAnzahlung > 0)
                                        {
                                            // A percentage deposit applies when the deposit type
                                            // is percent or the offer is a HotDeal. dAnzahlung is
                                            // then a percentage of the discounted price if that is
                                            // positive, else of the full price: 200.00 with 30
                                            // gives 60.00.
                                            if (IBE_Temp.enumAnzArt == IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumAnzahlungArt.Prozent || IBE_Temp.L_BZ[i].L_Z[j].enumAngebotArt == EnumAngebotArt.HotDeal)
                                            {
                                                if (IBE_Temp.L_BZ[i].L_Z[j].dGesamtpreisRabatt > 0)
                                                {
                                                    dBetrag = dBetrag + (IBE_Temp.L_BZ[i].L_Z[j].dGesamtpreisRabatt / 100 * IBE_Temp.L_BZ[i].L_Z[j].dAnzahlung);
                                                }
                                                else
                                                {
                                                    dBetrag = dBetrag + (IBE_Temp.L_BZ[i].L_Z[j].dGesamtpreis / 100 * IBE_Temp.L_BZ[i].L_Z[j].dAnzahlung);
                                                }
                                            }
                                            else
                                            {
                                                // A fixed deposit is added to the running total.
                                                dBetrag = dBetrag + IBE_Temp.L_BZ[i].L_Z[j].dAnzahlung;
                                            }
                                        }
                                        else
                                        {
                                            // Without a deposit the room price is charged,
                                            // preferring the discounted price when it is positive.
                                            if (IBE_Temp.L_BZ[i].L_Z[j].dGesamtpreisRabatt > 0)
                                            {
                                                dBetrag = dBetrag + IBE_Temp.L_BZ[i].L_Z[j].dGesamtpreisRabatt;
                                            }
                                            else
                                            {
                                                dBetrag = dBetrag + IBE_Temp.L_BZ[i].L_Z[j].dGesamtpreis;
                                            }
                                        }

                                        //Gutscheinwert abziehen
                                        if (!bGutscheinAbgezogen && !string.IsNullOrWhiteSpace(IBE_Temp.sGutscheinNr) && string.IsNullOrWhiteSpace(IBE_Temp.sGutscheinFehler) && IBE_Temp.dGutscheinBetrag > 0)
                                        {
                                            // The voucher is subtracted once per booking.
                                            dBetrag = dBetrag - IBE_Temp.dGutscheinBetrag;
                                            bGutscheinAbgezogen = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                //check currency
                switch (IBE_Temp.enumWaehrung)
                {
                    case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                        sWaehrung = "EUR";
                        break;

                    case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                        sWaehrung = "USD";
                        break;

                    case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                        sWaehrung = "GBP";
                        break;

                    case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                        sWaehrung = "CHF";
                        break;

                    // Any currency not listed above falls back to EUR, the same code as Euro.
                    default:
                        sWaehrung = "EUR";
                        break;
                }
            }
            catch (Exception ex)
            {
                // An exception leaves dBetrag with whatever was summed so far and sWaehrung as
                // passed in, because the currency is set last.
                Tools.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/Ibe", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        #endregion
    }
}
