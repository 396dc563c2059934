/*
 * Creates and reads payment orders at the PayEngine orders API for a booking held in an IBE
 * object. Create_Order adds up the price of the selected rooms, board, extras, deposits and
 * voucher, and converts the total to minor units. It then posts a DEBIT order with return URLs and
 * stores the returned order id on the booking object and in the RESERVIERUNG table. Get_Order
 * later fetches that order by the stored id and copies amount, currency, card type and paid state
 * back onto the booking. Neither method rethrows: errors only go to the error log and leave the
 * booking fields as they were at that point.
 */
using System;

namespace IxneDex.BusinessLayer.IBE.V4.Konfiguration
{
    /// <summary>
    /// Stateless helper; each call creates its own Functions and SqlFunctions objects, so one
    /// instance can be reused.
    /// </summary>
    public class ConcardisFunctions
    {
        #region Konstruktoren

        public ConcardisFunctions()
        {
        }

        #endregion Konstruktoren
        #region Order
        /// <summary>
        /// IBE_Temp is passed by ref and gains sSixTransactionId and, on success,
        /// sConcardisOrderId; bInlineIframe and bHeader are only echoed into the return URLs as
        /// query values, and bOnePage picks which route those URLs use.
        /// </summary>
        public void Create_Order(ref IxneDex.BusinessLayer.IBE.V4.IBE IBE_Temp, IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme.Concardis Concardis_Temp, bool bInlineIframe, bool bHeader, bool bOnePage)
        {
            IxneDex.BusinessLayer.Functions clsFunctions = new IxneDex.BusinessLayer.Functions();
            IxneDex.Database.SqlFunctions clsSql = new IxneDex.Database.SqlFunctions();
            
            try
            {
                // Any currency not matched by the switch below is sent as EUR.
                string strWaehrung = "EUR";
                switch (IBE_Temp.enumWaehrung)
                {
                    case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                        strWaehrung = "EUR";
                        break;

                    case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                        strWaehrung = "USD";
                        break;

                    case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                        strWaehrung = "GBP";
                        break;

                    case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                        strWaehrung = "CHF";
                        break;
                }

                double dblBetrag = 0;
                bool bGutscheinAbgezogen = false;
                string strShoppingcart = "";
                // Built from local time as the four-digit year followed by two-digit month, day,
                // hour, minute and second and three-digit milliseconds, giving 17 digits; it is
                // sent as merchantOrderId.
                string strTransactionId = DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00") + DateTime.Now.Hour.ToString("00") + DateTime.Now.Minute.ToString("00") + DateTime.Now.Second.ToString("00") + DateTime.Now.Millisecond.ToString("000");
                IBE_Temp.sSixTransactionId = strTransactionId;

                // Only active seasons with a room list are charged; a null season list gives a
                // zero amount and an empty description.
                if (IBE_Temp.L_BZ != null)
                {
                    for (int MySaison = 0; MySaison < IBE_Temp.L_BZ.Count; MySaison++)
                    {
                        if (IBE_Temp.L_BZ[MySaison].bAktiv && IBE_Temp.L_BZ[MySaison].L_Z != null)
                        {
                            for (int MyZimmer = 0; MyZimmer < IBE_Temp.L_BZ[MySaison].L_Z.Count; MyZimmer++)
                            {
                                // Rooms are matched by position against the index parsed from
                                // sZiAuswahl, so at most one room per season is charged, and a
                                // season whose selection matches no index adds nothing, not even
                                // its board or extras.
                                if (MyZimmer == clsFunctions.Get_Integer(clsFunctions.Check_Eingaben(IBE_Temp.L_BZ[MySaison].sZiAuswahl, true, -1)))
                                {
                                    #region VA
                                    if (IBE_Temp.L_BZ[MySaison].L_V != null)
                                    {
                                        for (int MyVerpflegung = 0; MyVerpflegung < IBE_Temp.L_BZ[MySaison].L_V.Count; MyVerpflegung++)
                                        {
                                            // Mandatory board is charged even when not marked
                                            // active; each entry adds its price once, with no
                                            // quantity.
                                            if (IBE_Temp.L_BZ[MySaison].L_V[MyVerpflegung].bAktiv || IBE_Temp.L_BZ[MySaison].L_V[MyVerpflegung].bBuchungPflicht)
                                            {
                                                dblBetrag = dblBetrag + IBE_Temp.L_BZ[MySaison].L_V[MyVerpflegung].dPreis;
                                            }
                                        }
                                    }
                                    #endregion

                                    #region Extras
                                    if (IBE_Temp.L_BZ[MySaison].L_E != null)
                                    {
                                        for (int MyExtra = 0; MyExtra < IBE_Temp.L_BZ[MySaison].L_E.Count; MyExtra++)
                                        {
                                            // Extras count only with a positive quantity, charged
                                            // as price times quantity, for example 15.00 × 2 adds
                                            // 30.00.
                                            if (IBE_Temp.L_BZ[MySaison].L_E[MyExtra].iMenge > 0)
                                            {
                                                dblBetrag = dblBetrag + (IBE_Temp.L_BZ[MySaison].L_E[MyExtra].dPreis * IBE_Temp.L_BZ[MySaison].L_E[MyExtra].iMenge);
                                            }
                                        }
                                    }
                                    #endregion

                                    // With a guarantee and a deposit, only the deposit is charged
                                    // instead of the room price.
                                    if (IBE_Temp.L_BZ[MySaison].L_Z[MyZimmer].bGarantie && IBE_Temp.L_BZ[MySaison].L_Z[MyZimmer].dAnzahlung > 0)
                                    {
                                        // Percentage deposits, and every HotDeal deposit, take
                                        // dAnzahlung as a percent of the discounted total if one
                                        // is set, else of the full total: 400 discounted with
                                        // dAnzahlung 20 gives 400 / 100 × 20 = 80.
                                        if (IBE_Temp.enumAnzArt == IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumAnzahlungArt.Prozent || IBE_Temp.L_BZ[MySaison].L_Z[MyZimmer].enumAngebotArt == IxneDex.BusinessLayer.EnumAngebotArt.HotDeal)
                                        {
                                            if (IBE_Temp.L_BZ[MySaison].L_Z[MyZimmer].dGesamtpreisRabatt > 0)
                                            {
                                                dblBetrag = dblBetrag + ((IBE_Temp.L_BZ[MySaison].L_Z[MyZimmer].dGesamtpreisRabatt / 100) * IBE_Temp.L_BZ[MySaison].L_Z[MyZimmer].dAnzahlung);
                                            }
                                            else
                                            {
                                                dblBetrag = dblBetrag + ((IBE_Temp.L_BZ[MySaison].L_Z[MyZimmer].dGesamtpreis / 100) * IBE_Temp.L_BZ[MySaison].L_Z[MyZimmer].dAnzahlung);
                                            }
                                        }
                                        else
                                        {
                                            // Otherwise dAnzahlung is a fixed amount added as is.
                                            dblBetrag = dblBetrag + IBE_Temp.L_BZ[MySaison].L_Z[MyZimmer].dAnzahlung;
                                        }
                                    }
                                    else if (IBE_Temp.L_BZ[MySaison].L_Z[MyZimmer].dGesamtpreisRabatt > 0)
                                    {
                                        dblBetrag = dblBetrag + IBE_Temp.L_BZ[MySaison].L_Z[MyZimmer].dGesamtpreisRabatt;
                                    }
                                    else
                                    {
                                        dblBetrag = dblBetrag + IBE_Temp.L_BZ[MySaison].L_Z[MyZimmer].dGesamtpreis;
                                    }

                                   


                                    // The voucher is taken off once per order, at the first
                                    // charged room, and only when a number is present, no voucher
                                    // error is recorded and its amount is positive.
                                    if (!bGutscheinAbgezogen && !string.IsNullOrWhiteSpace(IBE_Temp.sGutscheinNr) && string.IsNullOrWhiteSpace(IBE_Temp.sGutscheinFehler) && IBE_Temp.dGutscheinBetrag > 0)
                                    {
                                      
                                        dblBetrag = dblBetrag - IBE_Temp.dGutscheinBetrag;
                                        bGutscheinAbgezogen = true;
                                    }
                                  

                                    // Description lines read "1 " plus the room name, joined by
                                    // CRLF, for example "1 Double\r\n1 Single".
                                    if (!string.IsNullOrWhiteSpace(strShoppingcart))
                                    {
                                        strShoppingcart = strShoppingcart + "\r\n";
                                    }
                                    strShoppingcart = strShoppingcart + "1 " + IBE_Temp.L_BZ[MySaison].L_Z[MyZimmer].sBez;
                                }
                            }
                        }
                    }
                }

                // initialAmount is in minor units: 80.50 becomes 8050. Convert.ToInt32 rounds to
                // the nearest integer, and a value outside the int range throws, which the catch
                // below logs.
                IxneDex.BusinessLayer.IBE.V4.Konfiguration.Orders clsOrders = new IxneDex.BusinessLayer.IBE.V4.Konfiguration.Orders()
                {
                    initialAmount = Convert.ToInt32(dblBetrag * 100),

                    currency = strWaehrung,
                    transactionType = "DEBIT",
                    merchantOrderId = strTransactionId,
                    description = strShoppingcart,
                    locale = IBE_Temp.sSprache,
                    source = "ixnedex",

                    async = new IxneDex.BusinessLayer.IBE.V4.Konfiguration.Async()
                    {
                        successUrl = "https://ibe.hotel-booking.example/Concardis/Success/" + IBE_Temp.sSprache + "/" + IBE_Temp.sHotelId + "?inlineiframe=" + bInlineIframe.ToString() + "&header=" + bHeader.ToString() + "&resNr=" + IBE_Temp.sResNr + "&quelle=" + IBE_Temp.sQuelleKunde,
                        failureUrl = "https://ibe.hotel-booking.example/Concardis/Fail/" + IBE_Temp.sSprache + "/" + IBE_Temp.sHotelId + "?inlineiframe=" + bInlineIframe.ToString() + "&header=" + bHeader.ToString() + "&resNr=" + IBE_Temp.sResNr + "&quelle=" + IBE_Temp.sQuelleKunde,
                        cancelUrl = "https://ibe.hotel-booking.example/Concardis/Fail/" + IBE_Temp.sSprache + "/" + IBE_Temp.sHotelId + "?inlineiframe=" + bInlineIframe.ToString() + "&header=" + bHeader.ToString() + "&resNr=" + IBE_Temp.sResNr + "&quelle=" + IBE_Temp.sQuelleKunde
                    }
                };

                // clsRequest is the same object as clsOrders, so the one-page overrides change the
                // order that gets serialized.
                IxneDex.BusinessLayer.IBE.V4.Konfiguration.Orders clsRequest = clsOrders;

                // The one-page flow uses its own return routes; cancel shares the failure route in
                // both variants.
                if (bOnePage)
                {
                    clsRequest.async.successUrl = "https://ibe.hotel-booking.example/OnePage/ConcardisSuccess/" + IBE_Temp.sSprache + "/" + IBE_Temp.sHotelId + "?inlineiframe=" + bInlineIframe.ToString() + "&header=" + bHeader.ToString() + "&resNr=" + IBE_Temp.sResNr + "&quelle=" + IBE_Temp.sQuelleKunde;
                    clsRequest.async.failureUrl = "https://ibe.hotel-booking.example/OnePage/ConcardisFail/" + IBE_Temp.sSprache + "/" + IBE_Temp.sHotelId + "?inlineiframe=" + bInlineIframe.ToString() + "&header=" + bHeader.ToString() + "&resNr=" + IBE_Temp.sResNr + "&quelle=" + IBE_Temp.sQuelleKunde;
                    clsRequest.async.cancelUrl = "https://ibe.hotel-booking.example/OnePage/ConcardisFail/" + IBE_Temp.sSprache + "/" + IBE_Temp.sHotelId + "?inlineiframe=" + bInlineIframe.ToString() + "&header=" + bHeader.ToString() + "&resNr=" + IBE_Temp.sResNr + "&quelle=" + IBE_Temp.sQuelleKunde;
                }

                string strArgument = Newtonsoft.Json.JsonConvert.SerializeObject(clsRequest);
                string strUri = "https://api.payengine.de/v1/orders";
                // Demo hotels are sent to the test endpoint instead of the live one.
                if (clsFunctions.Check_DemoAccount(IBE_Temp.sHotelId))
                {
                    strUri = "https://apitest.payengine.de/v1/orders";
                }
                // The merchant id and API key from Concardis_Temp are trimmed before use; the
                // order is posted as JSON.
                string strResult = clsFunctions.Send_Request(strUri, strArgument, Concardis_Temp.sMerchantId.Trim(), Concardis_Temp.sApiKey.Trim(), "application/json", false, null, "POST", "", null, false, "");

                // Request and response are both logged before the result is checked, so failed
                // calls are still recorded.
                clsFunctions.Write_ProtokollWebservice("IBE", strArgument, "Concardis_Orders", strUri + " Request", IBE_Temp.sHotelId, "Concardis");
                clsFunctions.Write_ProtokollWebservice("IBE", strResult, "Concardis_Orders", strUri + " Response", IBE_Temp.sHotelId, "Concardis");
                // Any response containing "error" in any letter case counts as a failure, and then
                // nothing is stored; a null result would throw here and reach the catch.
                if (!strResult.ToUpper().Contains("ERROR"))
                {
                    dynamic result = Newtonsoft.Json.JsonConvert.DeserializeObject(strResult);
                    // Without an orderId the booking keeps its previous order id and the database
                    // is not touched.
                    if (result.orderId != null)
                    {
                        IBE_Temp.sConcardisOrderId = result.orderId;

                        // Keeps the order id in SIX_REQUEST_TOKEN of the reservation with this
                        // reservation number, passing both values through Check_Eingaben first.
                        string strSQL = "update RESERVIERUNG set SIX_REQUEST_TOKEN=N'" + clsFunctions.Check_Eingaben(IBE_Temp.sConcardisOrderId, true, -1) + "' where RESERVIERUNGSNUMMER='" + clsFunctions.Check_Eingaben(IBE_Temp.sResNr, true, -1) + "'";
                        clsSql.Save_DataToDatabase(strSQL, true);
                        // The data log entry carries the executed statement, for tracing which
                        // reservation was changed.
                        clsFunctions.Write_ProtokollDaten(null, null, "BEARBEITEN (Concardis)", "Reservierung", GetType().ToString() + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name, IBE_Temp.sHotelId, IBE_Temp.sResNr, strSQL);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged with hotel, type and method name but not rethrown, so the
                // caller cannot tell a failed order from one whose response lacked an order id.
                clsFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        #endregion Order

        #region GetOrder
        /// <summary>
        /// Needs sConcardisOrderId set by Create_Order; it fills sKKBetrag, sKKWaehrung, sKKTyp and
        /// bBezahlt on the booking and a share of the amount on each season.
        /// </summary>
        public void Get_Order(ref IxneDex.BusinessLayer.IBE.V4.IBE IBE_Temp)
        {
            IxneDex.BusinessLayer.Functions clsFunctions = new IxneDex.BusinessLayer.Functions();

            try
            {
                IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme.ConcardisFunctions clsConcardis = new IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme.ConcardisFunctions();
                // Credentials are loaded here from the hotel id instead of being passed in as in
                // Create_Order.
                IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme.Concardis clsC = clsConcardis.Get_Concardis(IBE_Temp.sHotelId);

                string strUri = "https://api.payengine.de/v1/orders/" + IBE_Temp.sConcardisOrderId;
                if (clsFunctions.Check_DemoAccount(IBE_Temp.sHotelId))
                {
                    strUri = "https://apitest.payengine.de/v1/orders/" + IBE_Temp.sConcardisOrderId;
                }
                // Plain GET with an empty body, sent to the test or live endpoint by the same demo
                // check as Create_Order.
                string strResult = clsFunctions.Send_Request(strUri, "", clsC.sMerchantId.Trim(), clsC.sApiKey.Trim(), "application/json", false, null, "GET", "", null, false, "");
                clsFunctions.Write_ProtokollWebservice("IBE", "", "Concardis_GetOrder", strUri + " Request", IBE_Temp.sHotelId, "Concardis");
                clsFunctions.Write_ProtokollWebservice("IBE", strResult, "Concardis_GetOrder", strUri + " Response", IBE_Temp.sHotelId, "Concardis");
                if (!strResult.ToUpper().Contains("ERROR"))
                {
                    dynamic result = Newtonsoft.Json.JsonConvert.DeserializeObject(strResult);
                    // initialAmount arrives in minor units and is kept as a string, as are the
                    // per-season shares below.
                    if (result.initialAmount != null)
                    {
                        IBE_Temp.sKKBetrag = result.initialAmount;


                        // Every season gets a share, active or not, and the split divides by the
                        // full season count.
                        if (IBE_Temp.L_BZ != null)
                        {
                            for (int MySaison = 0; MySaison < IBE_Temp.L_BZ.Count; MySaison++)
                            {
                                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sKKBetrag))
                                    {
                                        // Both sides are compared in minor units: the order total
                                        // against the season total times 100.
                                        if (clsFunctions.Get_Double(IBE_Temp.sKKBetrag, false) > (IBE_Temp.L_BZ[MySaison].dGesamtpreis*100))

                                        {
                                            // A total above the season price gives the season its
                                            // own price: 50000 against seasons of 400 and 300
                                            // yields 40000 and 30000.
                                            IBE_Temp.L_BZ[MySaison].sKKBetrag = (IBE_Temp.L_BZ[MySaison].dGesamtpreis * 100).ToString();
                                        }
                                        else if (clsFunctions.Get_Double(IBE_Temp.sKKBetrag, false) < (IBE_Temp.L_BZ[MySaison].dGesamtpreis * 100))

                                        {
                                            // A total below the season price is split evenly: 8000
                                            // over two seasons gives each 4000.
                                            IBE_Temp.L_BZ[MySaison].sKKBetrag = (clsFunctions.Get_Double(IBE_Temp.sKKBetrag, false) / IBE_Temp.L_BZ.Count).ToString();
                                        }
                                        else
                                        {
                                            // An exact match passes the whole amount through
                                            // unchanged.
                                            IBE_Temp.L_BZ[MySaison].sKKBetrag = IBE_Temp.sKKBetrag;
                                        }

                                    }
                            }
                        }
                    }
                    if (result.currency != null)
                    {
                        IBE_Temp.sKKWaehrung = result.currency;
                    }
                    // The card brand marks the booking as paid; the origin is only used as card
                    // type when no brand set the flag.
                    if (result.paymentInstrument != null)
                    {
                        if (result.paymentInstrument.attributes != null)
                        {
                            if (result.paymentInstrument.attributes.brand != null)
                            {
                                IBE_Temp.bBezahlt = true;
                                IBE_Temp.sKKTyp = result.paymentInstrument.attributes.brand;
                            }
                        }

                        // bBezahlt is only ever set to true here, so a value already true from
                        // earlier also skips the origin fallback.
                        if (!IBE_Temp.bBezahlt)
                        {
                            if (result.paymentInstrument.origin != null)
                            {
                                IBE_Temp.bBezahlt = true;
                                IBE_Temp.sKKTyp = result.paymentInstrument.origin;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Fields already copied before an exception stay set; the error is only logged.
                clsFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        #endregion GetOrder
    }
}
