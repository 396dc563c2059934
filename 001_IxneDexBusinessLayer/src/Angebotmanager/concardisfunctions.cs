/*
 * Creates and later reads back card-payment orders on an external payment API for an offer booking
 * held in an IBE object. Create_Order adds up the prices of the selected offers and converts the
 * total to minor units. It then posts an order and logs the request and the response. On success
 * it stores the returned order id on the IBE object, in the reservation row and through
 * Update_Angebot. Get_Order then fetches that order by the stored sConcardisOrderId, copies the
 * charged amount, currency and card type back onto the IBE object and its rooms, and marks the
 * reservation paid, so Create_Order must run first.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Reflection;

namespace IxneDex.BusinessLayer.Angebotmanager
{
    /// <summary>
    /// Holds no state: each method creates its own helper objects, so instances share nothing and
    /// the constructor does no work.
    /// </summary>
    public class ConcardisFunctions
    {
        public ConcardisFunctions()
        {

        }

        /// <summary>
        /// Builds one order covering all selected offers and sends it. IBE_Temp is changed in place
        /// and nothing is returned, so callers see success only through sConcardisOrderId being
        /// set. bRahmen and AngebotId are used only in the return addresses and the offer update.
        /// </summary>
        public void Create_Order(ref IBE IBE_Temp, Admin.Schnittstellen.WeitereSysteme.Concardis Concardis_Temp, Boolean bRahmen, Guid AngebotId)
        {
            var Funktionen = new Functions();
            var SQLFunktionen = new Database.SqlFunctions();

            try
            {
                // Defaults to EUR, so any currency value not matched by the cases below is sent as
                // euro.
                var sWaehrung = "EUR";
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
                }

                var dGesamtpreis = 0.0d;
                var sBeschreibung = "";
                var bGutscheinAbgezogen = false;
                // Timestamp id made of the year, two-digit month, day, hour, minute and second,
                // and a three-digit millisecond. It is stored on IBE_Temp before the request and
                // sent as merchantOrderId, so it stays set even if the order fails.
                var sTransaktionsId = DateTime.Now.Year + DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00") + DateTime.Now.Hour.ToString("00") + DateTime.Now.Minute.ToString("00") + DateTime.Now.Second.ToString("00") + DateTime.Now.Millisecond.ToString("000");
                IBE_Temp.sSixTransactionId = sTransaktionsId;

                // Get_Order reads this value back for its test-endpoint check, so it must be set
                // here before that method runs.
                IBE_Temp.sConcardisMerchantId = Concardis_Temp.sMerchantId;

                //Zusammenstellen des Gesamtpreises und der Bezeichnung
                if (IBE_Temp.List_Zimmer != null)
                {
                    for (int i1 = 0; i1 < IBE_Temp.List_Zimmer.Count; i1++)
                    {
                        if (IBE_Temp.List_Zimmer[i1].List_Angebote != null)
                        {
                            for (int i2 = 0; i2 < IBE_Temp.List_Zimmer[i1].List_Angebote.Count; i2++)
                            {
                                // Only selected offers add to the amount and the description; null
                                // room or offer lists are skipped.
                                if (IBE_Temp.List_Zimmer[i1].List_Angebote[i2].bAusgewaehlt)
                                {
                                    //Verpflegungen
                                    if (IBE_Temp.List_Zimmer[i1].List_Angebote[i2].List_Verpflegungen != null)
                                    {
                                        for (var i3 = 0; i3 < IBE_Temp.List_Zimmer[i1].List_Angebote[i2].List_Verpflegungen.Count; i3++)
                                        {
                                            // A board option counts at its flat price if it is
                                            // either active or mandatory.
                                            if (IBE_Temp.List_Zimmer[i1].List_Angebote[i2].List_Verpflegungen[i3].bAktiv || IBE_Temp.List_Zimmer[i1].List_Angebote[i2].List_Verpflegungen[i3].bBuchungPflicht)
                                            {
                                                dGesamtpreis = dGesamtpreis + IBE_Temp.List_Zimmer[i1].List_Angebote[i2].List_Verpflegungen[i3].dPreis;
                                            }

                                        }
                                    }

                                    //Extraleistungen
                                    if (IBE_Temp.List_Zimmer[i1].List_Angebote[i2].List_Extraleistungen != null)
                                    {
                                        for (var i4 = 0; i4 < IBE_Temp.List_Zimmer[i1].List_Angebote[i2].List_Extraleistungen.Count; i4++)
                                        {
                                            // Extras count as price times quantity, e.g. 12.50
                                            // with quantity 3 adds 37.50; a quantity of zero or
                                            // below adds nothing.
                                            if (IBE_Temp.List_Zimmer[i1].List_Angebote[i2].List_Extraleistungen[i4].iMenge > 0)
                                            {
                                                dGesamtpreis = dGesamtpreis + (IBE_Temp.List_Zimmer[i1].List_Angebote[i2].List_Extraleistungen[i4].dPreis * IBE_Temp.List_Zimmer[i1].List_Angebote[i2].List_Extraleistungen[i4].iMenge);
                                            }

                                        }
                                    }
                                    //Anzahlungen
                                    if (IBE_Temp.List_Zimmer[i1].List_Angebote[i2].bGarantie && IBE_Temp.List_Zimmer[i1].List_Angebote[i2].dAnzahlung > 0)
                                    {
                                        //Prozentuale Anzahlung
                                        if (IBE_Temp.enumAnzArt == Admin.Konfiguration.Allgemein.EnumAnzahlungArt.Prozent || IBE_Temp.List_Zimmer[i1].List_Angebote[i2].enumAngebotArt == EnumAngebotArt.HotDeal)
                                        {
                                            //Wenn es einen Hotdealrabatt gibt, diesen bei der Anzahlung berücksichtigen
                                            if (IBE_Temp.List_Zimmer[i1].List_Angebote[i2].dGesamtpreisRabatt > 0)
                                            {
                                                // A percentage deposit, which is always used for hot
                                                // deals, takes dAnzahlung percent of the discounted
                                                // total when one exists. For example, a discounted
                                                // total of 400 with dAnzahlung 25 adds 400 / 100 *
                                                // 25 = 100.
                                                dGesamtpreis = dGesamtpreis + ((IBE_Temp.List_Zimmer[i1].List_Angebote[i2].dGesamtpreisRabatt / 100) * IBE_Temp.List_Zimmer[i1].List_Angebote[i2].dAnzahlung);
                                            }
                                            //Kein Hotdealrabatt
                                            else
                                            {
                                                dGesamtpreis = dGesamtpreis + ((IBE_Temp.List_Zimmer[i1].List_Angebote[i2].dGesamtpreis / 100) * IBE_Temp.List_Zimmer[i1].List_Angebote[i2].dAnzahlung);
                                            }
                                        }
                                        //Fester Betrag
                                        else
                                        {
                                            // Otherwise dAnzahlung is a fixed amount and is added
                                            // unchanged.
                                            dGesamtpreis = dGesamtpreis + IBE_Temp.List_Zimmer[i1].List_Angebote[i2].dAnzahlung;
                                        }
                                    }
                                    else
                                    {
                                        //Wenn es einen Hotdealrabatt gibt, diesen bei der Anzahlung berücksichtigen
                                        if (IBE_Temp.List_Zimmer[i1].List_Angebote[i2].dGesamtpreisRabatt > 0)
                                        {
                                            // Without a guarantee deposit the whole price is
                                            // charged, using the discounted total when it is above
                                            // zero.
                                            dGesamtpreis = dGesamtpreis + IBE_Temp.List_Zimmer[i1].List_Angebote[i2].dGesamtpreisRabatt;
                                        }
                                        else
                                        {
                                            dGesamtpreis = dGesamtpreis + IBE_Temp.List_Zimmer[i1].List_Angebote[i2].dGesamtpreis;
                                        }
                                    }

                                    // The voucher is subtracted once for the whole order, right
                                    // after the first selected offer is added. This happens only
                                    // if a voucher number exists, no voucher error is set and the
                                    // amount is positive. For example, offers of 300 and 200 with
                                    // a 50 voucher give 450.
                                    if (!bGutscheinAbgezogen && !String.IsNullOrWhiteSpace(IBE_Temp.sGutscheinNr) && String.IsNullOrWhiteSpace(IBE_Temp.sGutscheinFehler) && IBE_Temp.dGutscheinBetrag > 0)
                                    {
                                        dGesamtpreis -= IBE_Temp.dGutscheinBetrag;
                                        bGutscheinAbgezogen = true;
                                    }

                                    if (!String.IsNullOrWhiteSpace(sBeschreibung))
                                    {
                                        sBeschreibung = sBeschreibung + "\r\n";
                                    }
                                    // Each selected offer adds one line of quantity 1 and its
                                    // category name, with lines joined by CRLF.
                                    sBeschreibung = sBeschreibung + "1 " + IBE_Temp.List_Zimmer[i1].List_Angebote[i2].sKategorieBezeichnung;
                                }
                            }
                        }
                    }
                }

                Orders Order = new Orders();
                // The API takes amounts in minor units, so 123.45 becomes 12345. Convert.ToInt32
                // rounds to the nearest integer with ties to even, and it throws on overflow,
                // which ends in the catch below.
                Order.initialAmount = Convert.ToInt32(dGesamtpreis * 100);
                Order.currency = sWaehrung;
                Order.transactionType = "DEBIT";
                Order.merchantOrderId = sTransaktionsId;
                Order.description = sBeschreibung;
                Order.locale = IBE_Temp.sSprache;
                Order.source = "ixnedex Angebotmanager";
                // All three return addresses are identical and carry the hotel id, bRahmen,
                // AngebotId and the reservation number, so the outcome is not encoded in the
                // address.
                Order.@async.successUrl = "https://offers.booking-portal.example/Angebote/" + IBE_Temp.sHotelId + "/Angebot/" + bRahmen + "/" + AngebotId + "/Zahlung/true/true/" + IBE_Temp.sReservierungsnummer;
                Order.@async.failureUrl = "https://offers.booking-portal.example/Angebote/" + IBE_Temp.sHotelId + "/Angebot/" + bRahmen + "/" + AngebotId + "/Zahlung/true/true/" + IBE_Temp.sReservierungsnummer;
                Order.@async.cancelUrl = "https://offers.booking-portal.example/Angebote/" + IBE_Temp.sHotelId + "/Angebot/" + bRahmen + "/" + AngebotId + "/Zahlung/true/true/" + IBE_Temp.sReservierungsnummer;

                string sRequest = Newtonsoft.Json.JsonConvert.SerializeObject(Order);
                string sUrl = "https://api.payengine.de/v1/orders";
                // The test endpoint is used only when the hotel is a demo account and the merchant
                // id equals this fixed value; every other case goes to the live endpoint.
                if (Funktionen.Check_DemoAccount(IBE_Temp.sHotelId) == true && IBE_Temp.sConcardisMerchantId == "YOUR_DEMO_MERCHANT_ID")
                {
                    sUrl = "https://apitest.payengine.de/v1/orders";
                }

                // Merchant id and API key are trimmed before they are passed as credentials;
                // request and response are logged only after the call returns.
                string sResponse = Funktionen.Send_Request(sUrl, sRequest, Concardis_Temp.sMerchantId.Trim(), Concardis_Temp.sApiKey.Trim(), "application/json");
                Funktionen.Write_ProtokollWebservice("Angebotmanager", sRequest, "Concardis_Orders", sUrl + " Request", IBE_Temp.sHotelId, "Concardis");
                Funktionen.Write_ProtokollWebservice("Angebotmanager", sResponse, "Concardis_Orders", sUrl + " Response", IBE_Temp.sHotelId, "Concardis");

                // Any response containing ERROR in any letter case counts as a failure. The method
                // then ends without an exception, and only the transaction and merchant ids stay
                // changed.
                if (!sResponse.ToUpper().Contains("ERROR"))
                {
                    dynamic dyn_Data = Newtonsoft.Json.JsonConvert.DeserializeObject(sResponse);
                    if (dyn_Data.orderId != null)
                    {
                        IBE_Temp.sConcardisOrderId = dyn_Data.orderId;

                        // Stores the order id in the reservation's SIX_REQUEST_TOKEN column,
                        // matched by reservation number; both values first pass through
                        // Check_Eingaben.
                        var sSQL = "update RESERVIERUNG set SIX_REQUEST_TOKEN=N'" + Funktionen.Check_Eingaben(IBE_Temp.sConcardisOrderId, true) + "' where RESERVIERUNGSNUMMER='" + Funktionen.Check_Eingaben(IBE_Temp.sReservierungsnummer, true) + "'";
                        SQLFunktionen.Save_DataToDatabase(sSQL);
                        Funktionen.Write_ProtokollDaten(null, null, "BEARBEITEN (Concardis)", "Reservierung", this.GetType().ToString() + " - " + MethodBase.GetCurrentMethod().Name, IBE_Temp.sHotelId, IBE_Temp.sReservierungsnummer, sSQL);

                        var objAngebotFunctions = new AngeboteFunctions();
                        // Saves the IBE state, which now includes the order id, against this
                        // offer.
                        objAngebotFunctions.Update_Angebot(IBE_Temp, AngebotId);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a JSON or conversion error, is logged with the hotel id
                // and stack trace and then swallowed, so callers get no error signal.
                Funktionen.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name,
                   ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Reads the order made by Create_Order and applies its status. It needs
        /// IBE_Temp.sConcardisOrderId to be set, and it loads the hotel's merchant credentials
        /// itself rather than taking them as a parameter.
        /// </summary>
        public void Get_Order(ref IBE IBE_Temp, Guid AngebotId)
        {
            var Funktionen = new Functions();

            try
            {
                var objConcardisFunktionen = new Admin.Schnittstellen.WeitereSysteme.ConcardisFunctions();
                Admin.Schnittstellen.WeitereSysteme.Concardis Concardis_Temp = objConcardisFunktionen.Get_Concardis(IBE_Temp.sHotelId);

                string sUrl = "https://api.payengine.de/v1/orders/" + IBE_Temp.sConcardisOrderId;
                if (Funktionen.Check_DemoAccount(IBE_Temp.sHotelId) == true && IBE_Temp.sConcardisMerchantId == "YOUR_DEMO_MERCHANT_ID")
                {
                    sUrl = "https://apitest.payengine.de/v1/orders/" + IBE_Temp.sConcardisOrderId;
                }

                // Sent as GET with an empty body; the empty request is still logged for symmetry
                // with the response.
                string sResponse = Funktionen.Send_Request(sUrl, "", Concardis_Temp.sMerchantId.Trim(), Concardis_Temp.sApiKey.Trim(), "application/json", false, null, "GET");
                Funktionen.Write_ProtokollWebservice("Angebotmanager", "", "Concardis_GetOrder", sUrl + " Request", IBE_Temp.sHotelId, "Concardis");
                Funktionen.Write_ProtokollWebservice("Angebotmanager", sResponse, "Concardis_GetOrder", sUrl + " Response", IBE_Temp.sHotelId, "Concardis");

                if (!sResponse.ToUpper().Contains("ERROR"))
                {
                    dynamic dyn_Data = Newtonsoft.Json.JsonConvert.DeserializeObject(sResponse);

                    if (dyn_Data.initialAmount != null)
                    {
                        // initialAmount is kept as text in minor units, e.g. "15000" for 150.00,
                        // and every room comparison below uses that scale.
                        IBE_Temp.sKKBetrag = dyn_Data.initialAmount;

                        if (IBE_Temp.List_Zimmer != null)
                        {
                            for (int i1 = 0; i1 < IBE_Temp.List_Zimmer.Count; i1++)
                            {
                                if (!String.IsNullOrWhiteSpace(IBE_Temp.sKKBetrag))
                                {
                                    //Bei Mehrfachbelegung, hier die Aufteilung der Summe
                                    //Wenn es die einzige Buchung ist, den Gesamtpreis in den KK Betrag schreiben
                                    if (Funktionen.Get_Double(IBE_Temp.sKKBetrag) > (IBE_Temp.List_Zimmer[i1].dGesamtpreis * 100))
                                    {
                                        IBE_Temp.List_Zimmer[i1].sKKBetrag = (IBE_Temp.List_Zimmer[i1].dGesamtpreis * 100).ToString();
                                    }
                                    else if (Funktionen.Get_Double(IBE_Temp.sKKBetrag) < (IBE_Temp.List_Zimmer[i1].dGesamtpreis * 100))
                                    {
                                        IBE_Temp.List_Zimmer[i1].sKKBetrag = (Funktionen.Get_Double(IBE_Temp.sKKBetrag) / IBE_Temp.List_Zimmer.Count).ToString();
                                    }
                                    else
                                    {
                                        IBE_Temp.List_Zimmer[i1].sKKBetrag = IBE_Temp.sKKBetrag;
                                    }
                                }
                            }
                        }
                    }

                    if (dyn_Data.currency != null)
                    {
                        IBE_Temp.sKKWaehrung = dyn_Data.currency;
                    }
                    if (dyn_Data.paymentInstrument != null)
                    {
                        // A card brand marks the booking paid and is recorded as the card type;
                        // the reservation status and the offer are then saved.
                        if (dyn_Data.paymentInstrument.attributes.brand != null)
                        {
                            IBE_Temp.bBezahlt = true;
                            IBE_Temp.sKKTyp = dyn_Data.paymentInstrument.attributes.brand;

                            Funktionen.Set_ReservierungStatusBezahlt(IBE_Temp);

                            var objAngebotFunctions = new AngeboteFunctions();
                            objAngebotFunctions.Update_Angebot(IBE_Temp, AngebotId);
                        }

                        // origin is used as the card type only when no brand made the booking
                        // paid. If bBezahlt was already true before this call, this branch is
                        // skipped as well.
                        if (IBE_Temp.bBezahlt == false)
                        {
                            if (dyn_Data.paymentInstrument.origin != null)
                            {
                                IBE_Temp.bBezahlt = true;
                                IBE_Temp.sKKTyp = dyn_Data.paymentInstrument.origin;

                                Funktionen.Set_ReservierungStatusBezahlt(IBE_Temp);

                                var objAngebotFunctions = new AngeboteFunctions();
                                objAngebotFunctions.Update_Angebot(IBE_Temp, AngebotId);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed here too, so a failure partway through leaves
                // IBE_Temp holding whatever fields were set before it.
                Funktionen.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name,
                  ex.Message, ex.StackTrace);
            }
        }
    }
}
