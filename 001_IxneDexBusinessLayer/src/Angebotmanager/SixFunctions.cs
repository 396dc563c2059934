/*
 * Runs an offer's card payment through the Saferpay JSON API in three steps. Create_Iframe totals
 * the selected offers, opens a payment page and stores the returned token and redirect URL on the
 * passed IBE. Check_Zahlung later asserts that page by the same token, records a SIX_PROVISION row
 * and, for an authorized payment, hands over to Set_Zahlung to capture it, so Create_Iframe must
 * have filled sSixToken before Check_Zahlung runs. Each step logs its request and response, saves
 * the IBE through AngeboteFunctions.Update_Angebot and catches its own exceptions, reporting
 * failure only by log entries or a false result. Demo hotels are sent to the test host.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme;
using IxneDex.Database;
using Newtonsoft.Json;
using System;
using System.Data;

namespace IxneDex.BusinessLayer.Angebotmanager
{
    /// <summary>
    /// Has no fields: every method builds its own Functions and SqlFunctions helpers, so instances
    /// carry nothing between calls and the IBE passed by ref is the only state shared across the
    /// payment steps.
    /// </summary>
    public class SixFunctions
    {
        #region [Funktionen]

        public SixFunctions()
        {

        }

        /// <summary>
        /// Opens the hosted payment page for the reservation in IBE_Temp and writes sSixRequestId,
        /// sSixToken and sSixUrl back into the caller's object; bRahmen and AngebotId are only
        /// carried into the return and notification URLs, and AngebotId also into Update_Angebot.
        /// Nothing is returned or rethrown, so on an error response only log entries are written
        /// and the token and URL are not set by this call.
        /// </summary>
        public void Create_Iframe(ref IBE IBE_Temp, Six Six_Temp, Boolean bRahmen, Guid AngebotId)
        {
            #region [Variablen]

            // Created before the try so that the catch block can still log through it; the other
            // methods follow the same pattern.
            Functions CommonFunctions = new Functions();

            #endregion [Variablen]

            try
            {
                // Stays null when neither EMAIL1 nor EMAIL2 holds text; otherwise it holds one or
                // two trimmed addresses, EMAIL1 first.
                String[] sNotifyMail = null;

                AllgemeinFunctions AllgemeinFunctions = new AllgemeinFunctions();
                SqlFunctions SqlFunctions = new SqlFunctions();

                #region [MerchantMails]

                // Only the first row of the hotel's general settings is read, and only its two
                // address columns are requested.
                DataTable dtAllgemein = AllgemeinFunctions.Get_AllgemeinDataTable(IBE_Temp.sHotelId, "EMAIL1,EMAIL2");
                if (dtAllgemein != null && dtAllgemein.Rows.Count > 0)
                {
                    String sEmail1 = CommonFunctions.Check_NullValues(dtAllgemein.Rows[0]["EMAIL1"], "STRING").ToString();
                    String sEmail2 = CommonFunctions.Check_NullValues(dtAllgemein.Rows[0]["EMAIL2"], "STRING").ToString();

                    // Either address alone gives a one-element array and both give two, so a blank
                    // address never becomes an array entry.
                    if (!String.IsNullOrWhiteSpace(sEmail1))
                    {
                        if (!String.IsNullOrWhiteSpace(sEmail2))
                        {
                            sNotifyMail = new String[2];
                            sNotifyMail[0] = sEmail1.Trim();
                            sNotifyMail[1] = sEmail2.Trim();
                        }
                        else
                        {
                            sNotifyMail = new String[1];
                            sNotifyMail[0] = sEmail1.Trim();
                        }
                    }
                    else if (!String.IsNullOrWhiteSpace(sEmail2))
                    {
                        sNotifyMail = new String[1];
                        sNotifyMail[0] = sEmail2.Trim();
                    }
                }

                #endregion [MerchantMails]

                CommonFunctions.Write_ProtokollWebservice("Angebotmanager", "Res-Nr.: " + IBE_Temp.sReservierungsnummer + "\r\nPayment-Page initialisieren\r\n\r\n", "Six Ablauf", "", IBE_Temp.sHotelId, "Six");

                // Request id from local time: the year, then month, day, hour, minute and second
                // padded to two digits and milliseconds to three, so a four-digit year gives 17
                // digits.
                IBE_Temp.sSixRequestId = DateTime.Now.Year.ToString()
                                         + DateTime.Now.Month.ToString("00")
                                         + DateTime.Now.Day.ToString("00")
                                         + DateTime.Now.Hour.ToString("00")
                                         + DateTime.Now.Minute.ToString("00")
                                         + DateTime.Now.Second.ToString("00")
                                         + DateTime.Now.Millisecond.ToString("000");

                // Currencies not handled by the switch reach the default branch and keep EUR.
                String sWaehrung = "EUR";
                switch (IBE_Temp.enumWaehrung)
                {
                    case Allgemein.EnumWaehrung.Euro:
                        sWaehrung = "EUR";

                        break;
                    case Allgemein.EnumWaehrung.Dollar:
                        sWaehrung = "USD";

                        break;
                    case Allgemein.EnumWaehrung.BritischePfund:
                        sWaehrung = "GBP";

                        break;
                    case Allgemein.EnumWaehrung.SchweizerFranken:
                        sWaehrung = "CHF";

                        break;
                    default:
                        break;
                }

                // Accumulates in major currency units over every selected offer of every room; it
                // is turned into minor units only when the request amount is set.
                Double dBetrag = 0;

                String sDescription = "";

                if (IBE_Temp.List_Zimmer != null)
                {
                    for (int i = 0; i < IBE_Temp.List_Zimmer.Count; i++)
                    {
                        if (IBE_Temp.List_Zimmer[i].List_Angebote != null)
                        {
                            for (int y = 0; y < IBE_Temp.List_Zimmer[i].List_Angebote.Count; y++)
                            {
                                // Only offers flagged as selected count toward amount and
                                // description; rooms or offers whose lists are null are skipped
                                // without error.
                                if (IBE_Temp.List_Zimmer[i].List_Angebote[y].bAusgewaehlt)
                                {
                                    if (IBE_Temp.List_Zimmer[i].List_Angebote[y].List_Verpflegungen != null)
                                    {
                                        for (int x = 0; x < IBE_Temp.List_Zimmer[i].List_Angebote[y].List_Verpflegungen.Count; x++)
                                        {
                                            // A board counts if it is chosen or mandatory, and its
                                            // dPreis is added as it stands, without any quantity.
                                            if (IBE_Temp.List_Zimmer[i].List_Angebote[y].List_Verpflegungen[x].bAktiv ||
                                                IBE_Temp.List_Zimmer[i].List_Angebote[y].List_Verpflegungen[x].bBuchungPflicht)
                                            {
                                                dBetrag += IBE_Temp.List_Zimmer[i].List_Angebote[y].List_Verpflegungen[x].dPreis;
                                            }
                                        }
                                    }

                                    if (IBE_Temp.List_Zimmer[i].List_Angebote[y].List_Extraleistungen != null)
                                    {
                                        for (int x = 0; x < IBE_Temp.List_Zimmer[i].List_Angebote[y].List_Extraleistungen.Count; x++)
                                        {
                                            // Extras count only with a positive quantity, e.g.
                                            // dPreis 12.50 with iMenge 2 adds 25.
                                            if (IBE_Temp.List_Zimmer[i].List_Angebote[y].List_Extraleistungen[x].iMenge > 0)
                                            {
                                                dBetrag += IBE_Temp.List_Zimmer[i].List_Angebote[y].List_Extraleistungen[x].dPreis * IBE_Temp.List_Zimmer[i].List_Angebote[y].List_Extraleistungen[x].iMenge;
                                            }
                                        }
                                    }

                                    // Guaranteed offers with a positive deposit add only the
                                    // deposit; all other selected offers add their full price in
                                    // the else branch.
                                    if (IBE_Temp.List_Zimmer[i].List_Angebote[y].bGarantie && IBE_Temp.List_Zimmer[i].List_Angebote[y].dAnzahlung > 0)
                                    {
                                        // Percentage deposit, also taken for every HotDeal offer
                                        // whatever enumAnzArt says; the discounted total is the
                                        // base when above zero, e.g. dGesamtpreisRabatt 400 and
                                        // dAnzahlung 20 add 400 / 100 * 20 = 80.
                                        if (IBE_Temp.enumAnzArt == Allgemein.EnumAnzahlungArt.Prozent || IBE_Temp.List_Zimmer[i].List_Angebote[y].enumAngebotArt == EnumAngebotArt.HotDeal)
                                        {
                                            if (IBE_Temp.List_Zimmer[i].List_Angebote[y].dGesamtpreisRabatt > 0)
                                            {
                                                dBetrag += (IBE_Temp.List_Zimmer[i].List_Angebote[y].dGesamtpreisRabatt / 100) * IBE_Temp.List_Zimmer[i].List_Angebote[y].dAnzahlung;
                                            }
                                            else
                                            {
                                                dBetrag += (IBE_Temp.List_Zimmer[i].List_Angebote[y].dGesamtpreis / 100) * IBE_Temp.List_Zimmer[i].List_Angebote[y].dAnzahlung;
                                            }
                                        }
                                        else
                                        {
                                            // Otherwise dAnzahlung is a fixed amount and is added
                                            // unchanged, e.g. 50 adds 50.
                                            dBetrag += IBE_Temp.List_Zimmer[i].List_Angebote[y].dAnzahlung;
                                        }
                                    }
                                    else
                                    {
                                        // Without a deposit the discounted total is used whenever
                                        // it is positive, and dGesamtpreis only when no discount
                                        // is set.
                                        if (IBE_Temp.List_Zimmer[i].List_Angebote[y].dGesamtpreisRabatt > 0)
                                        {
                                            dBetrag += IBE_Temp.List_Zimmer[i].List_Angebote[y].dGesamtpreisRabatt;
                                        }
                                        else
                                        {
                                            dBetrag += IBE_Temp.List_Zimmer[i].List_Angebote[y].dGesamtpreis;
                                        }
                                    }

                                    // Builds one line per selected offer, each "1 " plus the
                                    // category name, separated by CRLF with no leading break.
                                    if (!String.IsNullOrWhiteSpace(sDescription))
                                    {
                                        sDescription += "\r\n";
                                    }

                                    sDescription += "1 " + IBE_Temp.List_Zimmer[i].List_Angebote[y].sKategorieBezeichnung;
                                }
                            }
                        }
                    }
                }

                // A voucher is deducted once from the sum over all rooms, and only when a number
                // is present, no voucher error is recorded and its amount is positive.
                if (!String.IsNullOrWhiteSpace(IBE_Temp.sGutscheinNr) && String.IsNullOrWhiteSpace(IBE_Temp.sGutscheinFehler) && IBE_Temp.dGutscheinBetrag > 0)
                {
                    dBetrag -= IBE_Temp.dGutscheinBetrag;
                }

                PaymentPageInitialize Six_PaymentPageInitialize = new PaymentPageInitialize();

                Six_PaymentPageInitialize.RequestHeader.CustomerId = Six_Temp.sCustomerId;
                // The request id generated above goes into the header; this request declares spec
                // version 1.17 while the assert and capture requests below declare 1.10.
                Six_PaymentPageInitialize.RequestHeader.RequestId = IBE_Temp.sSixRequestId;
                Six_PaymentPageInitialize.RequestHeader.RetryIndicator = 0;
                Six_PaymentPageInitialize.RequestHeader.SpecVersion = "1.17";

                Six_PaymentPageInitialize.TerminalId = Six_Temp.sTerminalId;

                // The amount is sent as an integer string in minor units, e.g. 123.45 becomes
                // "12345"; Convert.ToInt32 rounds to the nearest integer, with halves going to the
                // even neighbour.
                Six_PaymentPageInitialize.Payment.Amount.Value = Convert.ToInt32(dBetrag * 100).ToString();
                Six_PaymentPageInitialize.Payment.Amount.CurrencyCode = sWaehrung;
                Six_PaymentPageInitialize.Payment.Description = sDescription;
                Six_PaymentPageInitialize.Payment.PayerNote = "Reservierung " + CommonFunctions.Check_Eingaben(IBE_Temp.sHotelname, false, -1);
                Six_PaymentPageInitialize.Payment.OrderId = IBE_Temp.sReservierungsnummer;

                // The success URL carries offer id, hotel id, frame flag and reservation number as
                // path segments, while the fail URL carries only hotel id and frame flag.
                Six_PaymentPageInitialize.ReturnUrls.Success = "https://offers.portal-host.example/Six/Success/" + AngebotId.ToString() + "/" + IBE_Temp.sHotelId + "/" + bRahmen.ToString() + "/" + IBE_Temp.sReservierungsnummer;
                Six_PaymentPageInitialize.ReturnUrls.Fail = "https://offers.portal-host.example/Six/Fail/" + "/" + IBE_Temp.sHotelId + "/" + bRahmen.ToString();

                Six_PaymentPageInitialize.Styling.CssUrl = "https://styles.portal-host.example/Styles/Six.css";

                // The notification URL passes offer id, reservation number, request id, hotel id
                // and language as query parameters.
                Six_PaymentPageInitialize.Notification.NotifyUrl = "https://api.portal-host.example/api/Six/Get_NotifyA?sAngebotId=" + AngebotId.ToString() + "&sResNr=" + IBE_Temp.sReservierungsnummer + "&sRequestId=" + IBE_Temp.sSixRequestId + "&sHotelId=" + IBE_Temp.sHotelId + "&sSprache=" + IBE_Temp.sSprache;
                Six_PaymentPageInitialize.Notification.MerchantEmails = sNotifyMail;

                // Serialized with Newtonsoft's default settings, so the property names of
                // PaymentPageInitialize become the JSON field names.
                String sData = JsonConvert.SerializeObject(Six_PaymentPageInitialize);
                String sLink = "https://www.saferpay.com/api/Payment/v1/PaymentPage/Initialize";

                // Demo hotels are sent to the test host; the credentials from Six_Temp are used
                // for either host.
                if (CommonFunctions.Check_DemoAccount(IBE_Temp.sHotelId))
                {
                    sLink = "https://test.saferpay.com/api/Payment/v1/PaymentPage/Initialize";
                }

                // Request and response are logged only after Send_Request returns, so a throwing
                // call leaves just the exception entries from the catch.
                String sResponse = CommonFunctions.Send_Request(sLink, sData, Six_Temp.sBenutzername, Six_Temp.sPasswort, "application/json");

                CommonFunctions.Write_ProtokollWebservice("Angebotmanager", sData, "Six_PaymentPageInitialize", sLink + " Request", IBE_Temp.sHotelId, "Six");
                CommonFunctions.Write_ProtokollWebservice("Angebotmanager", sResponse, "Six_PaymentPageInitialize", sLink + " Response", IBE_Temp.sHotelId, "Six");

                // Any response whose text contains "error" in any letter case is treated as a
                // failure; every other response is parsed as JSON.
                if (!sResponse.ToUpper().Contains("ERROR"))
                {
                    // On Newtonsoft's dynamic JObject a missing property reads as null, so an
                    // absent Token or RedirectUrl leaves the earlier IBE value in place.
                    dynamic data = JsonConvert.DeserializeObject(sResponse);

                    if (data.Token != null)
                    {
                        IBE_Temp.sSixToken = data.Token;
                    }

                    if (data.RedirectUrl != null)
                    {
                        IBE_Temp.sSixUrl = data.RedirectUrl;
                    }

                    // Stores the token on the RESERVIERUNG row with this reservation number; it is
                    // written even when the response lacked a Token, in which case the previous
                    // sSixToken value is saved.
                    String sQuery = "update RESERVIERUNG set SIX_REQUEST_TOKEN=N'" + CommonFunctions.Check_Eingaben(IBE_Temp.sSixToken, true, -1) + "' where RESERVIERUNGSNUMMER='" + CommonFunctions.Check_Eingaben(IBE_Temp.sReservierungsnummer, true, -1) + "'";

                    SqlFunctions.Save_DataToDatabase(sQuery, false);

                    CommonFunctions.Write_ProtokollDaten(null, null, "BEARBEITEN (Six)", "Reservierung", GetType().ToString() + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name, IBE_Temp.sHotelId, IBE_Temp.sReservierungsnummer, sQuery);

                    AngeboteFunctions AngeboteFunctions = new AngeboteFunctions();
                    // Saves the IBE with the new request id, token and URL against the offer.
                    AngeboteFunctions.Update_Angebot(IBE_Temp, AngebotId);

                    CommonFunctions.Write_ProtokollWebservice("Angebotmanager", "Res-Nr.: " + IBE_Temp.sReservierungsnummer + "\r\nENDE Payment-Page initialisieren\r\n\r\n", "Six Ablauf", "", IBE_Temp.sHotelId, "Six");
                }
                else
                {
                    CommonFunctions.Write_ProtokollWebservice("Angebotmanager", "Res-Nr.: " + IBE_Temp.sReservierungsnummer + "\r\nENDE Fehler Response Payment-Page initialisieren\r\n\r\n", "Six Ablauf", "", IBE_Temp.sHotelId, "Six");
                }
            }
            catch (Exception Ex)
            {
                CommonFunctions.Write_ProtokollWebservice("Angebotmanager", "Res-Nr.: " + IBE_Temp.sReservierungsnummer + "\r\nENDE Fehler Exception Payment-Page initialisieren\r\n\r\n", "Six Ablauf", "", IBE_Temp.sHotelId, "Six");
                CommonFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Asserts the payment page identified by IBE_Temp.sSixToken and returns true only when the
        /// payment ends captured, either already in the assert response or after a successful
        /// capture by Set_Zahlung. Unlike Create_Iframe it loads the hotel's Six credentials
        /// itself.
        /// </summary>
        public Boolean Check_Zahlung(ref IBE IBE_Temp, Guid AngebotId)
        {
            #region [Variablen]

            Functions CommonFunctions = new Functions();

            #endregion [Variablen]

            #region [Zahlung überprüfen]

            try
            {
                CommonFunctions.Write_ProtokollWebservice("Angebotmanager", "Res-Nr.: " + IBE_Temp.sReservierungsnummer + "\r\nZahlung prüfen\r\n\r\n", "Six Ablauf", "", IBE_Temp.sHotelId, "Six");

                // Fully qualified because this class has the same name, SixFunctions, as the
                // settings class in the Admin namespace.
                Admin.Schnittstellen.WeitereSysteme.SixFunctions SixFunctions = new Admin.Schnittstellen.WeitereSysteme.SixFunctions();
                Six Six = SixFunctions.Get_Six(IBE_Temp.sHotelId);

                PaymentPageAssert Six_PaymentPageInitialize = new PaymentPageAssert();

                Six_PaymentPageInitialize.RequestHeader.CustomerId = Six.sCustomerId;
                // The token from Create_Iframe serves both as request id and as the page token of
                // the assert request.
                Six_PaymentPageInitialize.RequestHeader.RequestId = IBE_Temp.sSixToken;
                Six_PaymentPageInitialize.RequestHeader.RetryIndicator = 0;
                Six_PaymentPageInitialize.RequestHeader.SpecVersion = "1.10";

                Six_PaymentPageInitialize.Token = IBE_Temp.sSixToken;

                String sData = JsonConvert.SerializeObject(Six_PaymentPageInitialize);
                String sLink = "https://www.saferpay.com/api/Payment/v1/PaymentPage/Assert";

                if (CommonFunctions.Check_DemoAccount(IBE_Temp.sHotelId))
                {
                    sLink = "https://test.saferpay.com/api/Payment/v1/PaymentPage/Assert";
                }

                String sResponse = CommonFunctions.Send_Request(sLink, sData, Six.sBenutzername, Six.sPasswort, "application/json");

                CommonFunctions.Write_ProtokollWebservice("Angebotmanager", sData, "Six_PaymentPageAssert", sLink + " Request", IBE_Temp.sHotelId, "Six");
                CommonFunctions.Write_ProtokollWebservice("Angebotmanager", sResponse, "Six_PaymentPageAssert", sLink + " Response", IBE_Temp.sHotelId, "Six");

                if (!sResponse.ToUpper().Contains("ERROR"))
                {
                    String sStatus = "";
                    String sErrorName = "";
                    String sPayment = "";
                    Boolean bThreeDsCheck = false;

                    dynamic data = JsonConvert.DeserializeObject(sResponse);

                    // Each field is read only when present; anything missing leaves the matching
                    // IBE field unchanged and the local value empty.
                    if (data.Transaction != null)
                    {
                        if (data.Transaction.Status != null)
                        {
                            sStatus = data.Transaction.Status;
                        }

                        if (data.Transaction.SixTransactionReference != null)
                        {
                            sPayment = data.Transaction.SixTransactionReference;
                        }

                        if (data.Transaction.Id != null)
                        {
                            IBE_Temp.sSixTransactionId = data.Transaction.Id;
                        }

                        if (data.Transaction.Amount != null)
                        {
                            if (data.Transaction.Amount.Value != null)
                            {
                                // sKKBetrag keeps the amount as received, a minor-unit string.
                                IBE_Temp.sKKBetrag = data.Transaction.Amount.Value;

                                if (IBE_Temp.List_Zimmer != null)
                                {
                                    for (int i = 0; i < IBE_Temp.List_Zimmer.Count; i++)
                                    {
                                        if (!String.IsNullOrWhiteSpace(IBE_Temp.sKKBetrag))
                                        {
                                            // Spreads the paid amount over the rooms in minor
                                            // units: with 30000 paid and rooms of 200 and 100,
                                            // both totals are below it and the rooms get 20000 and
                                            // 10000; with 5000 paid and two rooms of 100, each
                                            // gets 5000 / 2 = 2500; an exact match copies the
                                            // string.
                                            if (CommonFunctions.Get_Double(IBE_Temp.sKKBetrag, false) > IBE_Temp.List_Zimmer[i].dGesamtpreis * 100)
                                            {
                                                IBE_Temp.List_Zimmer[i].sKKBetrag = (IBE_Temp.List_Zimmer[i].dGesamtpreis * 100).ToString();
                                            }
                                            else if (CommonFunctions.Get_Double(IBE_Temp.sKKBetrag, false) < IBE_Temp.List_Zimmer[i].dGesamtpreis * 100)
                                            {
                                                IBE_Temp.List_Zimmer[i].sKKBetrag = (CommonFunctions.Get_Double(IBE_Temp.sKKBetrag, false) / IBE_Temp.List_Zimmer.Count).ToString();
                                            }
                                            else
                                            {
                                                IBE_Temp.List_Zimmer[i].sKKBetrag = IBE_Temp.sKKBetrag;
                                            }
                                        }
                                    }
                                }
                            }

                            if (data.Transaction.Amount.CurrencyCode != null)
                            {
                                IBE_Temp.sKKWaehrung = data.Transaction.Amount.CurrencyCode;
                            }
                        }
                    }

                    if (data.PaymentMeans != null)
                    {
                        if (data.PaymentMeans.Brand != null)
                        {
                            if (data.PaymentMeans.Brand.PaymentMethod != null)
                            {
                                IBE_Temp.sKKTyp = data.PaymentMeans.Brand.PaymentMethod;
                            }
                        }
                    }

                    // The nested ThreeDs value is read first and the top-level LiabilityShift,
                    // when present, overrides it; with neither present the flag stays false.
                    if (data.Liability != null)
                    {
                        if (data.Liability.ThreeDs != null)
                        {
                            if (data.Liability.ThreeDs.LiabilityShift != null)
                            {
                                bThreeDsCheck = data.Liability.ThreeDs.LiabilityShift;
                            }
                        }

                        if (data.Liability.LiabilityShift != null)
                        {
                            bThreeDsCheck = data.Liability.LiabilityShift;
                        }
                    }

                    // A missing liability shift does not stop the payment; it only prefixes the
                    // stored status, giving "3D-Secure nicht möglich(AUTHORIZED)" instead of
                    // "(AUTHORIZED)".
                    if (!bThreeDsCheck)
                    {
                        sErrorName = "3D-Secure nicht möglich";
                    }

                    #region [Provision erfassen]

                    // This id is handed to Set_Zahlung, which overwrites the STATUS of this same
                    // row after the capture.
                    Guid ProvisionId = Guid.NewGuid();

                    SqlFunctions SqlFunctions = new SqlFunctions();

                    // A row is inserted for every assert response without "error" text, whatever
                    // its status, and before the status decides the next step.
                    string sSqlCommand = "insert SIX_PROVISION (ID, HOTEL_ID, STATUS, TRANSACTION_ID, TRANSACTION_REFERENCE, ZAHLART, BETRAG, WAEHRUNG, DATUM) values('"
                                         + ProvisionId.ToString()
                                         + "', '" + CommonFunctions.Check_Eingaben(IBE_Temp.sHotelId, true, -1)
                                         + "', '" + CommonFunctions.Check_Eingaben(sErrorName + "(" + sStatus + ")", true, -1)
                                         + "', '" + CommonFunctions.Check_Eingaben(IBE_Temp.sSixTransactionId, true, -1)
                                         + "', '" + CommonFunctions.Check_Eingaben(sPayment, true, -1)
                                         + "', '" + CommonFunctions.Check_Eingaben(IBE_Temp.sKKTyp, true, -1)
                                         + "', '" + CommonFunctions.Check_Eingaben(IBE_Temp.sKKBetrag, true, -1)
                                         + "', '" + CommonFunctions.Check_Eingaben(IBE_Temp.sKKWaehrung, true, -1)
                                         + "', '" + DateTime.Now.ToString() + "')";

                    SqlFunctions.Save_DataToDatabase(sSqlCommand, false);

                    AngeboteFunctions AngeboteFunctions = new AngeboteFunctions();
                    // Saves the card data gathered above before the status is evaluated, so it is
                    // kept even when the method then returns false.
                    AngeboteFunctions.Update_Angebot(IBE_Temp, AngebotId);

                    CommonFunctions.Write_ProtokollWebservice("Angebotmanager", "Res-Nr.: " + IBE_Temp.sReservierungsnummer + "\r\nENDE Zahlung prüfen\r\n\r\n", "Six Ablauf", "", IBE_Temp.sHotelId, "Six");

                    #endregion [Provision erfassen]

                    // Status is compared trimmed and case-insensitively: AUTHORIZED returns the
                    // capture result, CAPTURED marks the offer paid and saves it again, and any
                    // other status, including an empty one, falls through to false.
                    if (sStatus.Trim().ToUpper() == "AUTHORIZED")
                    {
                        return Set_Zahlung(ref IBE_Temp, ProvisionId, Six, AngebotId);
                    }
                    else if (sStatus.Trim().ToUpper() == "CAPTURED")
                    {
                        IBE_Temp.bBezahlt = true;
                        AngeboteFunctions.Update_Angebot(IBE_Temp, AngebotId);

                        return true;
                    }
                }
                else
                {
                    CommonFunctions.Write_ProtokollWebservice("Angebotmanager", "Res-Nr.: " + IBE_Temp.sReservierungsnummer + "\r\nENDE Fehler Response Zahlung prüfen\r\n\r\n", "Six Ablauf", "", IBE_Temp.sHotelId, "Six");
                }

                return false;
            }
            catch (Exception Ex)
            {
                CommonFunctions.Write_ProtokollWebservice("Angebotmanager", "Res-Nr.: " + IBE_Temp.sReservierungsnummer + "\r\nENDE Fehler Exception Zahlung prüfen\r\n\r\n", "Six Ablauf", "", IBE_Temp.sHotelId, "Six");
                CommonFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);

                return false;
            }

            #endregion [Zahlung überprüfen]
        }

        /// <summary>
        /// Overwrites STATUS of one SIX_PROVISION row by id. Unlike the other methods it rethrows
        /// after logging, so an error here ends in the catch of Set_Zahlung, which returns false.
        /// </summary>
        private void Update_Provision(Guid Id, String sHotelId, String sStatus)
        {
            #region [Variablen]

            Functions CommonFunctions = new Functions();

            #endregion [Variablen]

            #region [Zahlung überprüfen]

            try
            {
                SqlFunctions SqlFunctions = new SqlFunctions();

                string sSqlCommand = "update SIX_PROVISION set STATUS='" + CommonFunctions.Check_Eingaben(sStatus, true, -1) + "' where ID='" + Id.ToString() + "'";

                SqlFunctions.Save_DataToDatabase(sSqlCommand, false);
            }
            catch (Exception Ex)
            {
                CommonFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer.Angebotmanager", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);

                throw;
            }

            #endregion [Zahlung überprüfen]
        }

        /// <summary>
        /// Captures the transaction whose id Check_Zahlung took from the assert response. Returns
        /// true when the capture reports CAPTURED or the error name TRANSACTION_ALREADY_CAPTURED,
        /// so repeating a capture for an already captured transaction still marks the offer paid.
        /// </summary>
        private Boolean Set_Zahlung(ref IBE IBE_Temp, Guid ProvisionId, Six Six_Temp, Guid AngebotId)
        {
            #region [Variablen]

            Functions CommonFunctions = new Functions();

            #endregion [Variablen]

            #region [Zahlung überprüfen]

            try
            {
                CommonFunctions.Write_ProtokollWebservice("Angebotmanager", "Res-Nr.: " + IBE_Temp.sReservierungsnummer + "\r\nZahlung aktivieren\r\n\r\n", "Six Ablauf", "", IBE_Temp.sHotelId, "Six");

                TransactionCapture Six_TransactionCapture = new TransactionCapture();

                Six_TransactionCapture.RequestHeader.CustomerId = Six_Temp.sCustomerId;
                Six_TransactionCapture.RequestHeader.RequestId = IBE_Temp.sSixToken;
                Six_TransactionCapture.RequestHeader.RetryIndicator = 0;
                Six_TransactionCapture.RequestHeader.SpecVersion = "1.10";

                Six_TransactionCapture.TransactionReference.TransactionId = IBE_Temp.sSixTransactionId;

                String sData = JsonConvert.SerializeObject(Six_TransactionCapture);
                String sLink = "https://www.saferpay.com/api/Payment/v1/Transaction/Capture";
                String sStatus = "";
                String sFehler = "";

                if (CommonFunctions.Check_DemoAccount(IBE_Temp.sHotelId))
                {
                    sLink = "https://test.saferpay.com/api/Payment/v1/Transaction/Capture";
                }

                String sResponse = CommonFunctions.Send_Request(sLink, sData, Six_Temp.sBenutzername, Six_Temp.sPasswort, "application/json");

                CommonFunctions.Write_ProtokollWebservice("Angebotmanager", sData, "Six_TransactionCapture", sLink + " Request", IBE_Temp.sHotelId, "Six");
                CommonFunctions.Write_ProtokollWebservice("Angebotmanager", sResponse, "Six_TransactionCapture", sLink + " Response", IBE_Temp.sHotelId, "Six");

                // Besides the webservice log, the raw exchange is stored as a row in
                // PROTOKOLL_SIX.
                Write_Protokoll(IBE_Temp.sHotelId, "Set_Zahlung", sLink, sData, sResponse);

                // No "error" text check happens here: error bodies are parsed too, and Status or
                // ErrorName decide the result. A parse or property access that throws ends in the
                // catch with false.
                dynamic data = JsonConvert.DeserializeObject(sResponse);

                if (data.Status != null)
                {
                    sStatus = data.Status;
                }

                if (data.ErrorName != null)
                {
                    sFehler = data.ErrorName;
                }

                // The capture status replaces the text written by the assert step, so the 3-D
                // Secure prefix is gone after this call; an empty string is stored when the
                // response held no Status.
                Update_Provision(ProvisionId, IBE_Temp.sHotelId, sStatus);

                CommonFunctions.Write_ProtokollWebservice("Angebotmanager", "Res-Nr.: " + IBE_Temp.sReservierungsnummer + "\r\nENDE Zahlung aktivieren\r\n\r\n", "Six Ablauf", "", IBE_Temp.sHotelId, "Six");

                // Any other outcome returns false without marking the offer paid, though the
                // provision row already holds the new status.
                if (sStatus.Trim().ToUpper() == "CAPTURED" || sFehler.Trim().ToUpper() == "TRANSACTION_ALREADY_CAPTURED")
                {
                    IBE_Temp.bBezahlt = true;

                    AngeboteFunctions AngeboteFunctions = new AngeboteFunctions();
                    AngeboteFunctions.Update_Angebot(IBE_Temp, AngebotId);

                    return true;
                }

                return false;
            }
            catch (Exception Ex)
            {
                CommonFunctions.Write_ProtokollWebservice("Angebotmanager", "Res-Nr.: " + IBE_Temp.sReservierungsnummer + "\r\nENDE Fehler Exception Zahlung aktivieren\r\n\r\n", "Six Ablauf", "", IBE_Temp.sHotelId, "Six");
                CommonFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);

                return false;
            }

            #endregion [Zahlung überprüfen]
        }

        /// <summary>
        /// Inserts one raw request and response record into PROTOKOLL_SIX with a new id and the
        /// local time. Every exception is swallowed, so a logging failure cannot change the result
        /// of the payment step that calls it.
        /// </summary>
        public void Write_Protokoll(String sHotelId, String sFunktion, String sLink, String sDaten, String sAntwort)
        {
            try
            {
                Functions CommonFunctions = new Functions();
                SqlFunctions SqlFunctions = new SqlFunctions();

                string sSqlCommand = "insert PROTOKOLL_SIX (ID, HOTEL_ID, FUNKTION, LINK, DATEN, ANTWORT, DATUM) values('"
                                        + Guid.NewGuid().ToString()
                                        + "', '" + CommonFunctions.Check_Eingaben(sHotelId, true, -1)
                                        + "', '" + CommonFunctions.Check_Eingaben(sFunktion, true, -1)
                                        + "', '" + CommonFunctions.Check_Eingaben(sLink, true, -1)
                                        + "', '" + CommonFunctions.Check_Eingaben(sDaten, true, -1)
                                        + "', '" + CommonFunctions.Check_Eingaben(sAntwort, true, -1)
                                        + "', '" + DateTime.Now.ToString() + "')";

                SqlFunctions.Save_DataToDatabase(sSqlCommand, false);
            }
            catch (Exception)
            {
            }
        }

        #endregion [Funktionen]
    }
}
