/*
 * Builds an OTA_HotelResNotifRQ booking notification from a stored reservation, posts it to the
 * Smarthotel channel manager and passes each reply on for evaluation. Send_Buchung first checks
 * that the interface is switched on for the hotel. It then reads the hotel's Smarthotel settings
 * for the WhiteLabelID header and asks Create_Xml for the request bodies. Create_Xml maps the
 * reservation onto the nested OTA_HotelResNotifRQ objects, spreads any gap between the nightly
 * total and the daily prices over the daily rates, and serializes the result into a list of at
 * most one string. For each body sent, the reply goes to OTA_HotelResNotifRSFunctions.Get_Response
 * before the request and the reply are written to the web service log. Failures in either method
 * are logged and mailed, and the method then returns normally.
 */
namespace IxneDex.BusinessLayer.Connect.Channelmanager.Smarthotel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Reflection;
    using System.Xml.Serialization;

    using global::IxneDex.BusinessLayer.Admin.Verwaltung;
    using global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
    using global::IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Channelmanager;

    using Verwaltungen = Admin.Konfiguration.Allgemein;

    /// <summary>
    /// Sends reservation notifications to the channel manager.
    /// </summary>
    public class OTA_HotelResNotifRQFunctions
    {
        #region Construktoren

        /// <summary>
        /// Initializes a new instance of the <see cref="OTA_HotelResNotifRQFunctions"/> class.
        /// </summary>
        public OTA_HotelResNotifRQFunctions()
        {
        }

        #endregion

        #region Procedures

        /// <summary>
        /// Send the Xml.
        /// </summary>
        /// <param name="Reservierung_Datenbank">
        /// The reservation from database.
        /// </param>
        /// <param name="sSystem">
        /// The name of the receiving system.
        /// </param>
        /// <param name="sLink">
        /// The link.
        /// </param>
        public void Send_Buchung(Reservierung Reservierung_Datenbank, string sSystem, string sLink)
        {
            // This one Functions instance serves the interface check, the send, both log entries
            // and the error handling in the catch block below.
            var pub_Functions = new Functions();

            // The interface check gets the system name trimmed and upper-cased, so ' smarthotel '
            // is checked as 'SMARTHOTEL'. When the check reports false, nothing is built, sent or
            // logged.
            try
            {
                // Prüfung ob überhaupt die Schnittstelle für das Hotel aktiviert ist.
                if (
                    pub_Functions.Check_Schnittstelle(
                        Reservierung_Datenbank.sHotelId, sSystem.Trim().ToUpper(), string.Empty, false))
                {
                    // Aufbau XML-Request
                    var smarthotelFunctions = new SmarthotelFunctions();
                    // The hotel's Smarthotel settings are read here only for the white-label id
                    // that goes into the HTTP header below.
                    var Schnittstellendaten = smarthotelFunctions.Get_Smarthotel(Reservierung_Datenbank.sHotelId);
                    // The list is empty when Create_Xml failed, in which case the loop sends
                    // nothing. Otherwise it holds one serialized request.
                    var cPostdatenListe = Create_Xml(Reservierung_Datenbank);

                    // Every request posted in the loop carries the same WhiteLabelID header, taken
                    // from the hotel's settings.
                    var header = new NameValueCollection { { "WhiteLabelID", Schnittstellendaten.sWhiteLabelId } };

                    // Senden der Buchung
                    for (var i = 0; i < cPostdatenListe.Count; i++)
                    {
                        // Senden des XML zum Webservice
                        var sAntwort = pub_Functions.Send_Request(
                            sLink, 
                            cPostdatenListe[i], 
                            string.Empty, 
                            string.Empty, 
                            "text/xml", 
                            false, 
                            header, 
                            "POST", 
                            string.Empty, 
                            null, 
                            false, 
                            string.Empty);

                        // Auswertung der Antwort vom Webservice
                        var pub_Smarthotel = new OTA_HotelResNotifRSFunctions();
                        // The reply is evaluated before anything is logged. Get_Response rethrows
                        // after its own logging, so a reply that cannot be parsed ends the loop
                        // here. Neither log entry for this round is then written, and control goes
                        // to the catch block.
                        pub_Smarthotel.Get_Response(sAntwort, Reservierung_Datenbank.sHotelId);

                        // Schreiben Protokolleintrag
                        pub_Functions.Write_ProtokollWebservice(
                            "Connect", 
                            cPostdatenListe[i], 
                            "OTA_HotelResNotifRQ", 
                            sLink + " Request", 
                            Reservierung_Datenbank.sHotelId, 
                            sSystem, 
                            null, 
                            null);

                        // The reply is logged under the same message name as the request. The two
                        // entries differ only by the ' Request' or ' Response' suffix added to the
                        // link.
                        pub_Functions.Write_ProtokollWebservice(
                            "Connect", 
                            sAntwort, 
                            "OTA_HotelResNotifRQ", 
                            sLink + " Response", 
                            Reservierung_Datenbank.sHotelId, 
                            sSystem, 
                            null, 
                            null);
                    }

                    // Regulärer Abschluss ohne Fehler
                }
            }
            catch (Exception ex)
            {
                // Errors from the interface check, the settings lookup, the send or the reply
                // evaluation all end here. They are written to the error log under the hotel id
                // and the method returns without rethrowing.
                pub_Functions.Write_ProtokollFehler(
                    Reservierung_Datenbank.sHotelId, 
                    "IxneDex.BusinessLayer/Connect", 
                    this.GetType().ToString(), 
                    MethodBase.GetCurrentMethod().Name, 
                    ex.Message, 
                    ex.StackTrace);

                // An error already logged and mailed by Get_Response is logged and mailed a second
                // time here, because that method rethrows.
                pub_Functions.Write_EmailFehler(
                    Reservierung_Datenbank.sHotelId, 
                    this.GetType().ToString(), 
                    MethodBase.GetCurrentMethod().Name, 
                    ex.Message, 
                    ex.StackTrace);
            }
        }
        #endregion

        #region Functions

        /// <summary>
        /// The create xml.
        /// </summary>
        /// <param name="Reservierung_Datenbank">
        /// The reservation from database.
        /// </param>
        /// <returns>
        /// The List of string.
        /// </returns>
        private List<string> Create_Xml(Reservierung Reservierung_Datenbank)
        {
            // The list stays empty when the reservation is null or when any step below throws.
            // Otherwise it receives exactly one serialized request, added as the last step.
            var L_Rueckgabe = new List<string>();
            var pub_Functions = new Functions();
            try
            {
                // A null reservation gives an empty list without any error entry.
                if (Reservierung_Datenbank != null)
                {
                    var pub_AnfrageReservierungen = new OTA_HotelResNotifRQ.AnfrageReservierungen();

                    // The round-trip format 'o' applied to UTC time ends in 'Z'. Version, language
                    // and target below are fixed for every request.
                    pub_AnfrageReservierungen.sTimeStamp = DateTime.UtcNow.ToString("o");
                    pub_AnfrageReservierungen.sVersion = "1.0";
                    pub_AnfrageReservierungen.sPrimaryLangID = "eng";
                    pub_AnfrageReservierungen.sTarget = "Production";

                    // The day, month and shifted year are added as integers before any string is
                    // involved, so they collapse into one number. The time as HHmmss is then
                    // appended as text. For example, a sum of 1032 and the time 143015 give the
                    // token '1032143015'.
                    pub_AnfrageReservierungen.sEchoToken = Convert.ToInt32(DateTime.Now.Day) + Convert.ToInt32(DateTime.Now.Month)
                                          + (Convert.ToInt32(DateTime.Now.Year) - 1000) + DateTime.Now.ToString("HHmmss");

                    // The POS block identifies the sender with a fixed agent duty code, plus the
                    // Smarthotel system id and message password as requestor.
                    pub_AnfrageReservierungen.POS = new OTA_HotelResNotifRQ.POS
                    {
                        Source =
                            new OTA_HotelResNotifRQ.Source
                            {
                                sAgentDutyCode = "CA2", 
                                RequestorID =
                                    new OTA_HotelResNotifRQ.RequestorID
                                    {
                                        sID = BusinessLayer.Common.sSystemIdSmarthotel, 
                                        sMessagePassword = "<MESSAGE_PASSWORD>"
                                    }
                            }
                    };

                    // Every notification built here carries ResStatus 'Book'.
                    var pub_HotelReservation = new OTA_HotelResNotifRQ.HotelReservation { sResStatus = "Book" };

                    // Creation time and last-modify time are both taken from the booking date, in
                    // round-trip format.
                    pub_HotelReservation.sCreateDateTime = Reservierung_Datenbank.Buchungsdatum.ToString("o");
                    pub_HotelReservation.sLastModifyDateTime = Reservierung_Datenbank.Buchungsdatum.ToString("o");

                    // The reservation total is extras plus nights plus dPreisVerpf, sent in minor
                    // units with two decimal places. For example, 200 + 50 + 30.5 = 280.50 becomes
                    // 28050. Convert.ToInt32 rounds to the nearest integer, ties to even. The same
                    // value is used before and after tax.
                    pub_HotelReservation.ResGlobalInfo = new OTA_HotelResNotifRQ.ResGlobalInfo
                    {
                        Total =
                            new OTA_HotelResNotifRQ.Base
                            {
                                iAmountAfterTax = Convert.ToInt32(
                                    (Reservierung_Datenbank.dPreisExtra + Reservierung_Datenbank.dPreisNaechte
                                     + Reservierung_Datenbank.dPreisVerpf) * 100).ToString(),
                                iAmountBeforeTax = Convert.ToInt32(
                                    (Reservierung_Datenbank.dPreisExtra + Reservierung_Datenbank.dPreisNaechte
                                     + Reservierung_Datenbank.dPreisVerpf) * 100).ToString(),
                                iDecimalPlaces = "2"
                            },
                        BasicPropertyInfo =
                            new OTA_HotelResNotifRQ.BasicPropertyInfo
                            {
                                sHotelCode = Reservierung_Datenbank.sHotelId
                            }
                    };

                    // Only one room stay, with index 1, is built per reservation.
                    var pub_RoomStay = new OTA_HotelResNotifRQ.RoomStay { iIndexNumber = "1" };

                    // Arrival and departure are sent as dates only; the time of day is dropped.
                    pub_RoomStay.TimeSpan = new OTA_HotelResNotifRQ.TimeSpan
                    {
                        Start = Reservierung_Datenbank.Anreise.ToString("yyyy-MM-dd"), 
                        End = Reservierung_Datenbank.Abreise.ToString("yyyy-MM-dd")
                    };

                    // RPH 0 here matches the iResGuestRPH of 0 set on the guest block further
                    // down, so the stay and the guests refer to each other.
                    pub_RoomStay.ResGuestRPHs = new OTA_HotelResNotifRQ.ResGuestRPHs { ResGuestRPH = new OTA_HotelResNotifRQ.ResGuestRPH { iRPH = "0" } };

                    // The room stay total covers only the nightly price, without extras. For
                    // example, 300.00 becomes 30000.
                    pub_RoomStay.Total = new OTA_HotelResNotifRQ.Total
                    {
                        iAmountAfterTax = Convert.ToInt32(Reservierung_Datenbank.dPreisNaechte * 100).ToString(), 
                        iAmountBeforeTax =
                            Convert.ToInt32(Reservierung_Datenbank.dPreisNaechte * 100).ToString(), 
                        iDecimalPlaces = "2"
                    };

                    // One unit is booked. The room type code is the mapped value for the category
                    // id (KId, sKMap) under system SMARTHOTEL and mapping kind KATEGORIE_ID.
                    var pub_RoomType = new OTA_HotelResNotifRQ.RoomType
                    {
                        iNumberOfUnits = "1", 
                        iRoomTypeCode =
                            pub_Functions.Get_MappingSystem(
                                Reservierung_Datenbank.sHotelId, 
                                Reservierung_Datenbank.KId, 
                                Reservierung_Datenbank.sKMap, 
                                "SMARTHOTEL", 
                                "KATEGORIE_ID", 
                                string.Empty)
                    };

                    // The rate plan code is fixed at 1. The daily Rate entries built below are
                    // added to this single RoomRate.
                    var pub_RoomRate = new OTA_HotelResNotifRQ.RoomRate { iRatePlanCode = "1" };
                    var pub_ResGuest = new OTA_HotelResNotifRQ.ResGuest();
                    var pub_ResGlobalInfo_ProfileInfo = new OTA_HotelResNotifRQ.ResGlobalInfo_ProfileInfo();

                    var pub_HotelReservationID = new OTA_HotelResNotifRQ.HotelReservationID();

                    // Only these four currencies set a code. Any other value leaves both totals
                    // without a currency code set here. The same mapping is repeated for each
                    // daily rate below.
                    switch (Reservierung_Datenbank.enumWaehrung)
                    {
                        case Verwaltungen.EnumWaehrung.Euro:
                            pub_RoomStay.Total.sCurrencyCode = "EUR";
                            pub_HotelReservation.ResGlobalInfo.Total.sCurrencyCode = "EUR";
                            break;

                        case Verwaltungen.EnumWaehrung.Dollar:
                            pub_RoomStay.Total.sCurrencyCode = "USD";
                            pub_HotelReservation.ResGlobalInfo.Total.sCurrencyCode = "USD";
                            break;

                        case Verwaltungen.EnumWaehrung.BritischePfund:
                            pub_RoomStay.Total.sCurrencyCode = "GBP";
                            pub_HotelReservation.ResGlobalInfo.Total.sCurrencyCode = "GBP";
                            break;

                        case Verwaltungen.EnumWaehrung.SchweizerFranken:
                            pub_RoomStay.Total.sCurrencyCode = "CHF";
                            pub_HotelReservation.ResGlobalInfo.Total.sCurrencyCode = "CHF";
                            break;
                    }

                    // Daily rates are produced only when a price list exists. With a null list the
                    // RoomRate goes out without any rates.
                    if (Reservierung_Datenbank.L_P != null)
                    {
                        // The sorted list replaces the reservation's own list, so the caller's
                        // object also ends up ordered by date. The rates are therefore emitted in
                        // date order.
                        Reservierung_Datenbank.L_P = Reservierung_Datenbank.L_P.OrderBy(o => o.Datum).ToList();

                        // The night count taken from the dates is only a starting value. Whenever
                        // it differs from the number of daily prices, it is replaced by that
                        // number below, so the per-night share is divided over the entries
                        // actually iterated.
                        var iNaechte =
                            (Reservierung_Datenbank.Abreise.Subtract(Reservierung_Datenbank.Anreise)).Days;
                        double dPreisGesamt = 0;

                        var blnWeniger = false;
                        double dPreisGesamtOptional = 0;
                        double dAnteilDifferenz = 0;

                        double dAnteilGesamt = 0;
                        if (iNaechte != Reservierung_Datenbank.L_P.Count)
                        {
                            iNaechte = Reservierung_Datenbank.L_P.Count;
                        }

                        // The sum of the daily prices is compared with the stored nightly total to
                        // find the gap that must be spread.
                        for (var i = 0; i < Reservierung_Datenbank.L_P.Count; i++)
                        {
                            dPreisGesamt += Reservierung_Datenbank.L_P[i].dPreis;
                        }

                        // When the stored total is higher, blnWeniger marks that the daily prices
                        // must be raised. The gap is divided per night and floored to cents. For
                        // example, a total of 100 against daily prices 30, 30 and 30 (sum 90)
                        // gives a gap of 10 and a share of 3.33.
                        if (Reservierung_Datenbank.dPreisNaechte > dPreisGesamt)
                        {
                            blnWeniger = true;
                            dPreisGesamtOptional = Reservierung_Datenbank.dPreisNaechte - dPreisGesamt;
                            dAnteilDifferenz =
                                Math.Floor((dPreisGesamtOptional / iNaechte) * 100) / 100;
                        }
                        else if (Reservierung_Datenbank.dPreisNaechte < dPreisGesamt)
                        {
                            // When the daily prices add up to more, the same floored share is
                            // subtracted instead. For example, daily prices 40, 40 and 40 against
                            // a total of 110 give a share of 3.33. When both totals are equal, the
                            // share stays 0 and no price is changed.
                            dPreisGesamtOptional = dPreisGesamt - Reservierung_Datenbank.dPreisNaechte;
                            dAnteilDifferenz =
                                Math.Floor((dPreisGesamtOptional / iNaechte) * 100) / 100;
                        }

                        for (var i = 0; i < Reservierung_Datenbank.L_P.Count; i++)
                        {
                            var dPreisTag = Reservierung_Datenbank.L_P[i].dPreis;
                            // This step is skipped when the totals match or the floored share is
                            // zero. For example, a gap of 0.02 over 3 nights gives 0.00 per night,
                            // and the daily prices go out unchanged.
                            if (dAnteilDifferenz > 0)
                            {
                                // This running total of shares handed out so far is used on the
                                // last day to work out the cents lost by flooring.
                                dAnteilGesamt += dAnteilDifferenz;
                                if (blnWeniger)
                                {
                                    dPreisTag += dAnteilDifferenz;

                                    // Am letzten Tag den Rest des verlorenen Anteils dazurechnen
                                    if (i == Reservierung_Datenbank.L_P.Count - 1)
                                    {
                                        // On the last day the remainder is added. In the 100
                                        // against 90 example, 10 - 9.99 = 0.01 gives 33.33, 33.33
                                        // and 33.34, which again add up to 100.
                                        dPreisTag += dPreisGesamtOptional - dAnteilGesamt;
                                    }
                                }
                                else
                                {
                                    dPreisTag -= dAnteilDifferenz;

                                    // Am letzten Tag den Rest des verlorenen Anteils abziehen
                                    if (i == Reservierung_Datenbank.L_P.Count - 1)
                                    {
                                        // On the last day the remainder is subtracted. In the 110
                                        // against 120 example the days become 36.67, 36.67 and
                                        // 36.66, which add up to 110.
                                        dPreisTag -= dPreisGesamtOptional - dAnteilGesamt;
                                    }
                                }
                            }

                            // Each daily rate carries its own date and the adjusted price in minor
                            // units, with two decimal places.
                            var pub_Rate = new OTA_HotelResNotifRQ.Rate
                            {
                                sEffectiveDate = Reservierung_Datenbank.L_P[i].Datum.ToString("yyyy-MM-dd"),
                                Base =
                                    new OTA_HotelResNotifRQ.Base
                                    {
                                        iAmountAfterTax = Convert.ToInt32(dPreisTag * 100).ToString(),
                                        iAmountBeforeTax = Convert.ToInt32(dPreisTag * 100).ToString(),
                                        iDecimalPlaces = "2"
                                    }
                            };

                            switch (Reservierung_Datenbank.enumWaehrung)
                            {
                                case Verwaltungen.EnumWaehrung.Euro:
                                    pub_Rate.Base.sCurrencyCode = "EUR";
                                    break;

                                case Verwaltungen.EnumWaehrung.Dollar:
                                    pub_Rate.Base.sCurrencyCode = "USD";
                                    break;

                                case Verwaltungen.EnumWaehrung.BritischePfund:
                                    pub_Rate.Base.sCurrencyCode = "GBP";
                                    break;

                                case Verwaltungen.EnumWaehrung.SchweizerFranken:
                                    pub_Rate.Base.sCurrencyCode = "CHF";
                                    break;
                            }

                            // Rates accumulate on the single RoomRate in the sorted date order.
                            pub_RoomRate.Rates.Add(pub_Rate);
                        }
                    }

                    // A meal plan is added only when sVMap is not blank. The surcharge is looked
                    // up by VId for the 'Connect' context and the hotel.
                    if (!string.IsNullOrWhiteSpace(Reservierung_Datenbank.sVMap))
                    {
                        var pub_HpVpZuschlagDaten = new HpVpZuschlagDatenFunctions();
                        var z_HVP =
                            pub_HpVpZuschlagDaten.Get_HpVpZuschlag(
                                Reservierung_Datenbank.VId, 
                                "Connect", 
                                Reservierung_Datenbank.sHotelId);

                        // When no surcharge record is found, RatePlans is not set here.
                        if (z_HVP != null)
                        {
                            // A new list holding exactly one RatePlan is assigned.
                            pub_RoomStay.RatePlans = new List<OTA_HotelResNotifRQ.RatePlan>();
                            var pub_RatePlan = new OTA_HotelResNotifRQ.RatePlan();

                            // Only breakfast, half board, full board and all inclusive set a meal
                            // plan code. Any other surcharge type still adds the RatePlan, but
                            // without a code set here.
                            switch (z_HVP.enumZuschlagTyp)
                            {
                                case EnumZuschlagTyp.Fruehstueck:
                                    pub_RatePlan.MealsIncluded.iMealPlanCodes = "3";
                                    break;

                                case EnumZuschlagTyp.Halbpension:
                                    pub_RatePlan.MealsIncluded.iMealPlanCodes = "12";
                                    break;

                                case EnumZuschlagTyp.Vollpension:
                                    pub_RatePlan.MealsIncluded.iMealPlanCodes = "10";
                                    break;

                                case EnumZuschlagTyp.AllInclusive:
                                    pub_RatePlan.MealsIncluded.iMealPlanCodes = "1";
                                    break;
                            }

                            pub_RoomStay.RatePlans.Add(pub_RatePlan);
                        }
                    }

                    // A guest count entry is added only for a positive number of adults or
                    // children. Counts of zero add no entry, so a stay may carry one, two or no
                    // guest counts.
                    if (Reservierung_Datenbank.iAnzErw > 0)
                    {
                        pub_RoomStay.GuestCounts.Add(
                            new OTA_HotelResNotifRQ.GuestCount
                            {
                                iAgeQualifyingCode = "10", 
                                iCount = Reservierung_Datenbank.iAnzErw.ToString(), 
                                isPerRoom = true
                            });
                    }

                    if (Reservierung_Datenbank.iAnzKind > 0)
                    {
                        pub_RoomStay.GuestCounts.Add(
                            new OTA_HotelResNotifRQ.GuestCount
                            {
                                iAgeQualifyingCode = "8", 
                                iCount = Reservierung_Datenbank.iAnzKind.ToString(), 
                                isPerRoom = true
                            });
                    }

                    // Comments are added in this order: the free-text special wishes, then active
                    // gifts, then active wishes. The list is created only when the first entry
                    // arrives.
                    if (!string.IsNullOrWhiteSpace(Reservierung_Datenbank.sSonderwuensche))
                    {
                        if (pub_RoomStay.Comments == null)
                        {
                            pub_RoomStay.Comments = new List<OTA_HotelResNotifRQ.Comment>();
                        }

                        pub_RoomStay.Comments.Add(
                            new OTA_HotelResNotifRQ.Comment { sCdataText = Reservierung_Datenbank.sSonderwuensche });
                    }

                    // Only gifts flagged bAktiv become comments, each prefixed 'Geschenk/Present:
                    // '.
                    if (Reservierung_Datenbank.L_Ges != null && Reservierung_Datenbank.L_Ges.Count > 0)
                    {
                        for (var i = 0; i < Reservierung_Datenbank.L_Ges.Count; i++)
                        {
                            if (Reservierung_Datenbank.L_Ges[i].bAktiv)
                            {
                                if (pub_RoomStay.Comments == null)
                                {
                                    pub_RoomStay.Comments = new List<OTA_HotelResNotifRQ.Comment>();
                                }

                                pub_RoomStay.Comments.Add(
                                    new OTA_HotelResNotifRQ.Comment
                                    {
                                        sCdataText =
                                            "Geschenk/Present: "
                                            + Reservierung_Datenbank.L_Ges[i].sBez
                                    });
                            }
                        }
                    }

                    // Only wishes flagged bAktiv become comments, each prefixed 'Wunsch/Wish: '.
                    if (Reservierung_Datenbank.L_W != null && Reservierung_Datenbank.L_W.Count > 0)
                    {
                        for (var i = 0; i < Reservierung_Datenbank.L_W.Count; i++)
                        {
                            if (Reservierung_Datenbank.L_W[i].bAktiv)
                            {
                                if (pub_RoomStay.Comments == null)
                                {
                                    pub_RoomStay.Comments = new List<OTA_HotelResNotifRQ.Comment>();
                                }

                                pub_RoomStay.Comments.Add(
                                    new OTA_HotelResNotifRQ.Comment
                                    {
                                        sCdataText = "Wunsch/Wish: " + Reservierung_Datenbank.L_W[i].sBez
                                    });
                            }
                        }
                    }

                    // SpecialRequests is created whenever the extras list is not null, even if
                    // that list is empty.
                    if (Reservierung_Datenbank.L_E != null)
                    {
                        pub_RoomStay.SpecialRequests = new List<OTA_HotelResNotifRQ.SpecialRequest>();

                        for (var i = 0;
                             i < Reservierung_Datenbank.L_E.Count;
                             i++)
                        {
                            // Each extra becomes a text such as '2x Parking, 12.5 per unit per
                            // day'. The unit price is appended by default string conversion, so
                            // its decimal separator follows the current culture.
                            var pub_SpecialRequest = new OTA_HotelResNotifRQ.SpecialRequest
                            {
                                sCdataText =
                                    Reservierung_Datenbank.L_E[i].iAnzahl.ToString() + "x "
                                    + Reservierung_Datenbank.L_E[i].sBez
                            };

                            pub_SpecialRequest.sCdataText += ", "
                                + Reservierung_Datenbank.L_E[i].dEinzelpreis;

                            // Price kinds other than these four leave the text without a unit
                            // suffix.
                            switch (Reservierung_Datenbank.L_E[i].enumPreisArt)
                            {
                                case Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung
                                    .ProPerson:
                                    pub_SpecialRequest.sCdataText += " per person";
                                    break;

                                case Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung
                                    .ProZimmer:
                                    pub_SpecialRequest.sCdataText += " per unit";
                                    break;

                                case Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung
                                    .ProZimmerProTag:
                                    pub_SpecialRequest.sCdataText += " per unit per day";
                                    break;

                                case Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung
                                    .ProPersonProTag:
                                    pub_SpecialRequest.sCdataText += " per person per day";
                                    break;
                            }

                            pub_RoomStay.SpecialRequests.Add(pub_SpecialRequest);
                        }
                    }

                    // Guest RPH 0 pairs this guest block with the ResGuestRPH set on the room
                    // stay.
                    pub_ResGuest.iResGuestRPH = "0";
                    // Each guest in L_G adds one profile that carries only the given name and the
                    // surname.
                    if (Reservierung_Datenbank.L_G != null)
                    {
                        for (var i = 0; i < Reservierung_Datenbank.L_G.Count; i++)
                        {
                            var pub_ProfileInfo = new OTA_HotelResNotifRQ.ProfileInfo();
                            pub_ProfileInfo.Profile.ResGuest_Customer.PersonName.sCdataGivenName =
                                Reservierung_Datenbank.L_G[i].sVorname;
                            pub_ProfileInfo.Profile.ResGuest_Customer.PersonName.sCdataSurname =
                                Reservierung_Datenbank.L_G[i].sNachname;

                            pub_ResGuest.Profiles.Add(pub_ProfileInfo);
                        }
                    }

                    // The billing profile always has profile type 1. It is filled from the Re*
                    // fields, and the country name is resolved through Get_Land.
                    pub_ResGlobalInfo_ProfileInfo.Profile.iProfileType = "1";
                    pub_ResGlobalInfo_ProfileInfo.Profile.ResGlobalInfo_Customer.PersonName.sCdataGivenName =
                        Reservierung_Datenbank.sReVorname;
                    pub_ResGlobalInfo_ProfileInfo.Profile.ResGlobalInfo_Customer.PersonName.sCdataSurname =
                        Reservierung_Datenbank.sReNachname;
                    pub_ResGlobalInfo_ProfileInfo.Profile.ResGlobalInfo_Customer.Telephone.sPhoneNumber =
                        Reservierung_Datenbank.sReTelefon;
                    pub_ResGlobalInfo_ProfileInfo.Profile.ResGlobalInfo_Customer.sEmail =
                        Reservierung_Datenbank.sReEmail;
                    pub_ResGlobalInfo_ProfileInfo.Profile.ResGlobalInfo_Customer.Address.sStreetNmbr =
                        Reservierung_Datenbank.sReStrasse;
                    pub_ResGlobalInfo_ProfileInfo.Profile.ResGlobalInfo_Customer.Address.sCityName =
                        Reservierung_Datenbank.sReOrt;
                    pub_ResGlobalInfo_ProfileInfo.Profile.ResGlobalInfo_Customer.Address.sPostalCode =
                        Reservierung_Datenbank.sRePlz;
                    pub_ResGlobalInfo_ProfileInfo.Profile.ResGlobalInfo_Customer.Address.sCountryName =
                        pub_Functions.Get_Land(Reservierung_Datenbank.enumReLand);
                    pub_ResGlobalInfo_ProfileInfo.Profile.ResGlobalInfo_Customer.Address.sCompanyName =
                        Reservierung_Datenbank.sReFirma;

                    // Only Frau and Herr map to a gender. Every other salutation sends an empty
                    // string.
                    switch (Reservierung_Datenbank.enumRechnungAnrede)
                    {
                        case EnumAnrede.Frau:
                            pub_ResGlobalInfo_ProfileInfo.Profile.ResGlobalInfo_Customer.sGender = "Female";
                            break;

                        case EnumAnrede.Herr:
                            pub_ResGlobalInfo_ProfileInfo.Profile.ResGlobalInfo_Customer.sGender = "Male";
                            break;

                        default:
                            pub_ResGlobalInfo_ProfileInfo.Profile.ResGlobalInfo_Customer.sGender = string.Empty;
                            break;
                    }

                    // The reservation id has type 14 and is built from the reservation number and
                    // its suffix. For example, 'R100' with suffix 1 gives 'R100-1'.
                    pub_HotelReservationID.sResID_Type = "14";
                    pub_HotelReservationID.sResID_Value = Reservierung_Datenbank.sResNr + "-"
                                                      + Reservierung_Datenbank.iResZusatz.ToString();

                    // A non-blank external reservation number replaces the internal one.
                    if (!string.IsNullOrWhiteSpace(Reservierung_Datenbank.sResNrFremd))
                    {
                        pub_HotelReservationID.sResID_Value = Reservierung_Datenbank.sResNrFremd;
                    }

                    // The parts are attached only after all of them are filled. Each list here
                    // receives exactly one entry.
                    pub_RoomStay.RoomTypes.Add(pub_RoomType);
                    pub_RoomStay.RoomRates.Add(pub_RoomRate);

                    pub_HotelReservation.RoomStays.Add(pub_RoomStay);
                    pub_HotelReservation.ResGuests.Add(pub_ResGuest);

                    pub_HotelReservation.ResGlobalInfo.Profiles.Add(pub_ResGlobalInfo_ProfileInfo);
                    pub_HotelReservation.ResGlobalInfo.HotelReservationIDs.Add(pub_HotelReservationID);

                    pub_AnfrageReservierungen.HotelReservations.Add(pub_HotelReservation);

                    var xmlns = new XmlSerializerNamespaces();
                    xmlns.Add(string.Empty, string.Empty);

                    // The serializer works on the root type, which the XmlRoot attribute of
                    // AnfrageReservierungen maps to its root element. The text is produced with
                    // UTF-8 encoding.
                    var x = new XmlSerializer(typeof(OTA_HotelResNotifRQ.AnfrageReservierungen));
                    // The first 39 characters of the serialized text are dropped before it is
                    // stored. A shorter result makes Substring throw, which leaves the list empty
                    // through the catch block below.
                    L_Rueckgabe.Add(pub_Functions.Get_ResponseXml(x, pub_AnfrageReservierungen, null, "UTF-8").Substring(39));

                    // Regulärer Abschluss ohne Fehler
                }

                // The list returned here holds the one request, or is empty for a null
                // reservation.
                return L_Rueckgabe;
            }
            catch (Exception ex)
            {
                // Any failure while building or serializing is logged and mailed under the
                // reservation's hotel id.
                pub_Functions.Write_ProtokollFehler(
                    Reservierung_Datenbank.sHotelId, 
                    "IxneDex.BusinessLayer/Connect", 
                    this.GetType().ToString(), 
                    MethodBase.GetCurrentMethod().Name, 
                    ex.Message, 
                    ex.StackTrace);

                pub_Functions.Write_EmailFehler(
                    Reservierung_Datenbank.sHotelId, 
                    this.GetType().ToString(), 
                    MethodBase.GetCurrentMethod().Name, 
                    ex.Message, 
                    ex.StackTrace);
                // The Add call is the last step that can fail, so the list returned from here is
                // always empty.
                return L_Rueckgabe;
            }
        }
        #endregion
    }
}
