/*
 * Builds, compares, merges and sends rate-save requests for the HSVService web service.
 * Create_Request turns one day's price, availability, room type and board value into an
 * HRSHSVRateSaveRequest. Its rateType and matching extension depend on which rate flag is set
 * first, and the private Get_ helpers fill arrival days, minimum stay, cancellation terms and
 * reservable days by looking values up by category id and date. Check_Listen sorts a batch of such
 * requests by start date, joins neighbours whose dates touch and whose compared fields match via
 * Check_DatenVergleich, and hands each remaining request to Send_Request. Send_Request logs the
 * request, calls hsvRateSave up to three times, logs the outcome and, when asked to and the reply
 * counts as accepted, passes the change table on for acknowledgement. No state is shared between
 * calls, because every method creates its own Functions helper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.BusinessLayer.Admin.Rabatte;
using static IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRS;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt;
using IxneDex.BusinessLayer.WebReferences.WebService_HRS;
using IxneDex.Database;

namespace IxneDex.BusinessLayer.Connect.Portal.HRS
{
    /// <summary>
    /// The class has no fields, so instances hold no state and the same instance can be reused for
    /// any number of requests; all collaboration between the methods goes through parameters and
    /// the request objects passed by reference.
    /// </summary>
    public class HRSHSVRateSaveRequestFunctions
    {
        #region Senden und Empfangen Funktionen
        /// <summary>
        /// Sends one prepared request and classifies the reply by text search. The request is
        /// serialized and logged before any call, so a record exists even if every attempt fails.
        /// SOAP faults are retried, and the final text is sorted into accepted, quiet failure or
        /// support-worthy failure. Any other exception is logged, e-mailed and rethrown. With
        /// bLoeschen true and a non-null DataTable_Temp, an accepted reply leads to
        /// Update_AenderungenSchnittstelle for that table; Check_Listen always calls it in this
        /// form.
        /// </summary>
        public void Send_Request(WebReferences.WebService_HRS.HRSHSVRateSaveRequest HRSHSVRateSaveRequest_Temp, string sHotelId, bool bLoeschen = false, DataTable DataTable_Temp = null)
        {
            // Created per call; every logging and e-mail call in this method, including those in
            // the catch block, goes through this one instance.
            Functions o_Functions = new Functions();
            // The try covers serialization, logging and the whole retry loop, so any non-SOAP
            // failure in these steps ends in the catch at the bottom and is rethrown.
            try
            {
                //Serialisierung, um die Request ausgeben zu können
                XmlSerializer TempSer1 = new XmlSerializer(typeof(WebReferences.WebService_HRS.HRSHSVRateSaveRequest));
                XmlSerializer TempSer2 = new XmlSerializer(typeof(WebReferences.WebService_HRS.HRSHSVRateSaveResponse));

                // Attempt counter for the loop below. It counts failed SOAP attempts from 0 up to
                // 3, and a successful call sets it to 99 only so that the loop condition becomes
                // false.
                int i = 0;
                // Holds the text that decides the outcome. It stays empty unless a SOAP fault
                // fills it with the fault detail or a returned response object replaces it with
                // the serialized reply, and an empty value is treated as accepted further down.
                string sResponse = "";

                // A fresh proxy per call; hsvRateSave on it is the only remote operation this
                // class invokes.
                WebReferences.WebService_HRS.HSVService HSVService_Temp = new WebReferences.WebService_HRS.HSVService();

                // Request in Datenbank Schreiben
                string sRequest = o_Functions.Get_ResponseXml(TempSer1, HRSHSVRateSaveRequest_Temp);
                // Logs the outgoing request text under the hotel id before the first attempt.
                // sRequest is kept in a variable because the support e-mail at the end sends it
                // together with the reply text.
                o_Functions.Write_ProtokollWebservice("Connect", sRequest, "HRSHSVRateSave", "HRSHSVRateSave Request", sHotelId, "Hrs");

                // Stays null when every attempt ends in a SOAP fault, which is how the code after
                // the loop knows to keep the fault text instead of serializing a reply.
                HRSHSVRateSaveResponse o_HRSHSVRateSaveResponse = null;
                // Runs at most three calls, with i at 0, 1 and 2 at the start of each attempt.
                // Trace: fail, fail, fail gives i = 1, 2, 3 and the loop stops; fail then success
                // gives i = 1 and then 99. There is no pause between attempts, and exceptions
                // other than SoapException skip the retries and go straight to the outer catch.
                while (i <= 2)
                {
                    // Only SoapException is caught here; a timeout or other exception type from
                    // the proxy is not retried.
                    try
                    {
                        // A returned response, even one whose content reports a rejection, counts
                        // as a completed call and ends the loop; only a thrown SoapException is
                        // retried.
                        o_HRSHSVRateSaveResponse = HSVService_Temp.hsvRateSave(HRSHSVRateSaveRequest_Temp);
                        // Any value above 2 would end the loop; 99 simply makes the success exit
                        // easy to spot.
                        i = 99;
                    }
                    catch (SoapException e)
                    {
                        // Incremented before the log entries so the messages number attempts from
                        // 1 rather than 0.
                        i++;
                        // The last fault's detail text survives the loop and becomes the outcome
                        // text whenever no response object was ever returned.
                        sResponse = e.Detail.InnerText;
                        // Each failed attempt goes to both logs, so three failures leave three
                        // numbered entries in each before the final response entry is written.
                        o_Functions.Write_SchnittstelleAblaufProtokoll("Fehler Versuch " + i.ToString() + ": " + sResponse, "ConnectHrs");
                        // The label carries the attempt number, so a fault on attempt two is
                        // stored as a separate entry from the fault on attempt one.
                        o_Functions.Write_ProtokollWebservice("Connect", sResponse, "HRSHSVRateSave", "HRSHSVRateSave Response - FEHLER (Versuch " + i.ToString() + ")", sHotelId, "Hrs");

                        //Sonderfall
                        if (sResponse.ToUpper().Contains("THE MAXIMUM CANCEL FEE IN GERMANY IS 90%"))
                        {
                            // Leaves the while loop at once, so no further attempts are made for
                            // this message; sResponse keeps the full detail text, and the
                            // classification after the loop decides from it like any other fault
                            // text.
                            break;
                        }
                    }
                }
                //XMLausgeben
                if (o_HRSHSVRateSaveResponse != null)
                {
                    // Overwrites any fault text from earlier failed attempts: if the third attempt
                    // succeeds after two faults, only the successful reply is logged and
                    // classified.
                    sResponse = o_Functions.Get_ResponseXml(TempSer2, o_HRSHSVRateSaveResponse);
                }
                // Written exactly once per send, holding the serialized reply, the last fault text
                // or an empty string.
                o_Functions.Write_ProtokollWebservice("Connect", sResponse, "HRSHSVRateSave", "HRSHSVRateSave Response", sHotelId, "Hrs");

                // Accepted when the text is empty, contains SUCCESS or RESULTCODE, or contains
                // neither ERROR nor EXCEPTION, all compared in upper case. So any text containing
                // RESULTCODE passes even if it also contains ERROR, and a fault text mentioning
                // neither ERROR nor EXCEPTION passes too. Only text that mentions ERROR or
                // EXCEPTION and lacks both SUCCESS and RESULTCODE reaches the else branch.
                if (sResponse == "" || sResponse.ToUpper().Contains("SUCCESS") || sResponse.ToUpper().Contains("RESULTCODE") || (!sResponse.ToUpper().Contains("ERROR") && !sResponse.ToUpper().Contains("EXCEPTION")))
                {
                    //Änderungen Quittieren
                    if (DataTable_Temp != null & bLoeschen)
                    {
                        // Acknowledges the rows of DataTable_Temp with the literal "HRS". Both
                        // conditions must hold: a caller that passes no table or passes bLoeschen
                        // false only sends and leaves the rows untouched.
                        o_Functions.Update_AenderungenSchnittstelle(DataTable_Temp, "HRS");
                    }
                }
                else
                {
                    //Sonderfälle, die nicht an den Support weitergeleitet werden müssen
                    if (sResponse.ToUpper().Contains("YOU DON'T HAVE A VALID SESSION. PLEASE GET A NEW VALID SESSION!") || sResponse.ToUpper().Contains("SESSION IS NOT VALID") || sResponse.ToUpper().Contains("RATE SAVE FAILED DUE TO VALIDATION ERRORS") || sResponse.ToUpper().Contains("THE MAXIMUM CANCEL FEE IN GERMANY IS 90%") || sResponse.ToUpper().Contains("RATE MUST BE SPECIFIED FOR THE WHOLE YEAR"))
                    {
                        // These known messages are only written to the flow log and never trigger
                        // the support e-mail. The match is a substring test on the upper-cased
                        // text, so the literals in the condition must stay in upper case or they
                        // can never match.
                        o_Functions.Write_SchnittstelleAblaufProtokoll("Fehler: " + sResponse, "ConnectHrs");
                    }
                    else
                    {
                        // Any other failure text is written to the flow log the same way as the
                        // known messages.
                        o_Functions.Write_SchnittstelleAblaufProtokoll("Fehler: " + sResponse, "ConnectHrs");
                        // Unlike the known messages, these failures also send the full request and
                        // reply text to support under the hotel id.
                        o_Functions.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequest, sResponse, "Hrs");
                    }
                }
            }
            catch (Exception e)
            {
                // Reached by serialization, logging or non-SOAP failures. The error is recorded
                // with an empty first argument, whereas the helper methods pass sHotelId in that
                // position.
                o_Functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                o_Functions.Write_SchnittstelleAblaufProtokoll("Fehler: " + e.Message, "ConnectHrs");
                // The e-mail carries the class and method name taken by reflection, so renaming
                // this method changes what appears in the error mail.
                o_Functions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                // A bare throw keeps the original stack trace; in Check_Listen it ends the send
                // loop, so later entries of that batch are not sent.
                throw;
            }
        }
        #endregion

        #region Requestobjekte
        /// <summary>
        /// Builds the request for a single day, with from and to both set to DateTime_Datum. The
        /// flags are tested in the order bHrsRate, bSeasonRate, bTradeshowRate, bHotDealRate and
        /// only the first true one takes effect; with none set, no rateType or extension is
        /// assigned here. Optional int parameters use -1 for 'not given'. Exceptions here are
        /// logged and rethrown, but the Get_ helpers catch their own errors, so a failure inside
        /// them returns a partly filled request.
        /// </summary>
        public WebReferences.WebService_HRS.HRSHSVRateSaveRequest Create_Request(string sHotelId, bool bHrsRate, bool bTradeshowRate, bool bHotDealRate, bool bSeasonRate, int iRateGroup, string sSession, DateTime DateTime_Datum, double dPreis, int iVerfuegbarkeit, string sZimmertyp, string sFruehstueck,
            int iMindestaufenthalt = -1, int iVorauszahlung = -1, int iErstattung = -1, int iVorAnkunft = -1, Anreisetage Anreisetage_AktuellesJahr = null, Anreisetage Anreisetage_VorherigesJahr = null, Anreisetage Anreisetage_NaechstesJahr = null, Mindestaufenthalt Mindestaufenthalt_Temp = null, List<Stornofrist> List_Stornofrist = null, List<Buchungsgarantie> List_Buchungsgarantie = null, HotDeal HotDeal_Temp = null, string KategorieId = null, EnumHoteltyp enumHoteltyp = EnumHoteltyp.City)
        {
            // Used only by the catch block; the helpers create their own Functions instances.
            Functions o_Functions = new Functions();
            // Covers the base build, every Guid.Parse and the helper calls; the helpers swallow
            // their own errors, so only failures outside them reach this catch.
            try
            {
                // Base part shared by all rate types: a one-day range, fixed locale values,
                // removeOtherRates false, freeSale false and the caller's session id. dPreis goes
                // through Convert.ToDecimal, so 89.9 becomes 89.9m, and the zero-price check at
                // the end reads this converted value.
                WebReferences.WebService_HRS.HRSHSVRateSaveRequest HRSHSVRateSaveRequest_Temp = new WebReferences.WebService_HRS.HRSHSVRateSaveRequest
                {
                    removeOtherRates = false,
                    from = DateTime_Datum,
                    to = DateTime_Datum,
                    locale = new HRSLocale
                    {
                        iso3Country = "DEU",
                        iso3Language = "DEU",
                        isoCurrency = "EUR"
                    },
                    rate = new HRSHSVRate
                    {
                        rateGroup = iRateGroup,
                        room = new HRSHSVRoom
                        {
                            price = Convert.ToDecimal(dPreis),
                            priceSpecified = true,
                            availableRooms = iVerfuegbarkeit,
                            freeSale = false,
                            roomType = sZimmertyp
                        }
                    },
                    session = new HRSHSVSession
                    {
                        sessionId = sSession
                    }
                };

                //HRS
                if (bHrsRate)
                {
                    // The hrs branch sets only rateType and its own extension; it calls none of
                    // the helpers, so minimum stay, arrival days, cancellation lists and the
                    // category id are not used for this type.
                    HRSHSVRateSaveRequest_Temp.rate.rateType = "hrs";
                    // sFruehstueck goes into breakfastType here; Check_DatenVergleich compares
                    // this field for the HRS rate kind.
                    HRSHSVRateSaveRequest_Temp.rate.hrsRateExtension = new HRSHSVHRSRateExtension
                    {
                        exclusiveRate = false,
                        breakfastType = sFruehstueck
                    };
                }
                //Season
                else if (bSeasonRate)
                {
                    // rateType must be set before the helpers run, because Get_Anreisetage and
                    // Get_Mindestaufenthalt pick the extension to write by comparing rateType with
                    // the literals "tradeShow", "hotDeal" and "season".
                    HRSHSVRateSaveRequest_Temp.rate.rateType = "season";

                    // Clearing every other extension leaves the season extension as the only one
                    // in the request.
                    HRSHSVRateSaveRequest_Temp.rate.hrsRateExtension = null;
                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension = null;
                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension = null;
                    HRSHSVRateSaveRequest_Temp.rate.specialRateExtension = null;
                    HRSHSVRateSaveRequest_Temp.rate.weekendRateExtension = null;

                    // Starts with every weekday reservable and an empty arrivalDays object that
                    // Get_Anreisetage fills afterwards; sFruehstueck goes into boardType here,
                    // whereas the hrs and tradeShow extensions take it as breakfastType.
                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension = new HRSHSVSeasonRateExtension
                    {
                        exclusiveRate = false,
                        boardType = sFruehstueck,
                        reservationMode = "standard",
                        arrivalDays = new HRSHSVWeekRateDays(),
                        reservableDays = new HRSHSVWeekRateDays
                        {
                            monday = true,
                            tuesday = true,
                            wednesday = true,
                            thursday = true,
                            friday = true,
                            saturday = true,
                            sunday = true
                        }
                    };

                    //Anreisetage
                    if (Anreisetage_AktuellesJahr != null && KategorieId != null)
                    {
                        // Runs only with current-year arrival data and a category id; without them
                        // arrivalDays keeps the values of the new object. Guid.Parse throws on
                        // malformed text, which lands in this method's catch and is rethrown.
                        Get_Anreisetage(ref HRSHSVRateSaveRequest_Temp, Anreisetage_AktuellesJahr, Anreisetage_VorherigesJahr,
                            Anreisetage_NaechstesJahr, Guid.Parse(KategorieId), DateTime_Datum, sHotelId);
                    }

                    //Mindestaufenthalt
                    if (iMindestaufenthalt > -1)
                    {
                        // A caller-supplied value is used as given, including 0; the raise from 0
                        // to 1 happens only inside Get_Mindestaufenthalt, so passing 0 here leaves
                        // minimumStay at 0.
                        HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.minimumStay = iMindestaufenthalt;
                    }
                    else
                    {
                        // Without an explicit value the minimum stay is looked up by category and
                        // date. This parses KategorieId even when the arrival-day block was
                        // skipped, so a null or non-Guid KategorieId throws here. The
                        // Get_Stornofrist call that follows writes to tradeShowRateExtension when
                        // enumHoteltyp is City, which is also the parameter's default, and to
                        // seasonRateExtension for any other hotel type.
                        Get_Mindestaufenthalt(ref HRSHSVRateSaveRequest_Temp, Mindestaufenthalt_Temp, Guid.Parse(KategorieId), DateTime_Datum, sHotelId);
                    }

                    //Stornofrist
                    Get_Stornofrist(ref HRSHSVRateSaveRequest_Temp, List_Stornofrist, DateTime_Datum, sHotelId, enumHoteltyp, Guid.Parse(KategorieId), List_Buchungsgarantie);
                }
                //Tradeshow
                else if (bTradeshowRate)
                {
                    // The tradeShow branch is built like the season branch but on
                    // tradeShowRateExtension; these two blocks and the helper branches that test
                    // rateType have to be changed together to stay consistent.
                    HRSHSVRateSaveRequest_Temp.rate.rateType = "tradeShow";

                    HRSHSVRateSaveRequest_Temp.rate.hrsRateExtension = null;
                    // As in the season branch, every other extension is cleared so the tradeShow
                    // extension is the only one sent.
                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension = null;
                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension = null;
                    HRSHSVRateSaveRequest_Temp.rate.specialRateExtension = null;
                    HRSHSVRateSaveRequest_Temp.rate.weekendRateExtension = null;

                    // Same defaults as the season extension: every weekday reservable, empty
                    // arrivalDays and reservationMode "standard"; Get_Stornofrist may later
                    // replace cancelable, cancellationDeadlineType and reservationMode.
                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension = new HRSHSVTradeShowRateExtension
                    {
                        exclusiveRate = false,
                        breakfastType = sFruehstueck,
                        reservationMode = "standard",
                        arrivalDays = new HRSHSVWeekRateDays(),
                        reservableDays = new HRSHSVWeekRateDays
                        {
                            monday = true,
                            tuesday = true,
                            wednesday = true,
                            thursday = true,
                            friday = true,
                            saturday = true,
                            sunday = true
                        }
                    };

                    //Anreisetage
                    if (Anreisetage_AktuellesJahr != null && KategorieId != null)
                    {
                        // Same guard as in the season branch: without current-year arrival data or
                        // a category id the arrival flags are left as created.
                        Get_Anreisetage(ref HRSHSVRateSaveRequest_Temp, Anreisetage_AktuellesJahr, Anreisetage_VorherigesJahr,
                            Anreisetage_NaechstesJahr, Guid.Parse(KategorieId), DateTime_Datum, sHotelId);
                    }

                    //Mindestaufenthalt
                    if (iMindestaufenthalt > -1)
                    {
                        // Explicit minimum stay, copied unchanged even when it is 0.
                        HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.minimumStay = iMindestaufenthalt;
                    }
                    else
                    {
                        // Lookup path for the minimum stay; it needs a parsable KategorieId and
                        // turns a remaining 0 into 1.
                        Get_Mindestaufenthalt(ref HRSHSVRateSaveRequest_Temp, Mindestaufenthalt_Temp, Guid.Parse(KategorieId), DateTime_Datum, sHotelId);
                    }

                    //Stornofrist
                    Get_Stornofrist(ref HRSHSVRateSaveRequest_Temp, List_Stornofrist, DateTime_Datum, sHotelId, enumHoteltyp, Guid.Parse(KategorieId), List_Buchungsgarantie);
                }
                //HotDeal
                else if (bHotDealRate)
                {
                    // Unlike the other two branches, HotDeal calls Get_Anreisetage without first
                    // checking for arrival data or a category id, and it fills reservableDays from
                    // HotDeal_Temp instead of setting every day to true.
                    HRSHSVRateSaveRequest_Temp.rate.rateType = "hotDeal";

                    HRSHSVRateSaveRequest_Temp.rate.hrsRateExtension = null;
                    // Clearing the other extensions here also removes any tradeShow extension, so
                    // Get_Stornofrist is not called in this branch and cancellation terms come
                    // from the parameters instead.
                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension = null;
                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension = null;
                    HRSHSVRateSaveRequest_Temp.rate.specialRateExtension = null;
                    HRSHSVRateSaveRequest_Temp.rate.weekendRateExtension = null;

                    // Starting values: credit-card guarantee, not cancelable, both deadlines 0 and
                    // empty weekday objects; the parameters that follow may replace
                    // reservationDeadlineDays, the prepay share and the cancellation fee.
                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension = new HRSHSVHotDealRateExtension
                    {
                        boardType = sFruehstueck,
                        reservationMode = "guaranteedCreditCard",
                        reservationDeadlineDays = 0,
                        cancelable = false,
                        cancellationDeadlineDays = 0,
                        arrivalDays = new HRSHSVWeekRateDays(),
                        reservableDays = new HRSHSVWeekRateDays()
                    };

                    //Mindestaufenthalt
                    if (iMindestaufenthalt > -1)
                    {
                        // Explicit minimum stay, copied unchanged even when it is 0.
                        HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.minimumStay = iMindestaufenthalt;
                    }
                    else
                    {
                        // In this branch KategorieId is parsed again for the arrival-day call at
                        // the end, which is not guarded, so a null or malformed value always
                        // throws here or there and the whole call is rethrown.
                        Get_Mindestaufenthalt(ref HRSHSVRateSaveRequest_Temp, Mindestaufenthalt_Temp, Guid.Parse(KategorieId), DateTime_Datum, sHotelId);
                    }

                    //Prepay
                    if (iVorauszahlung > -1)
                    {
                        // The prepay percentage is copied as given; -1 leaves the field at
                        // whatever the new extension held.
                        HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.prepayFeePercent = iVorauszahlung;
                    }

                    //CancellationFee
                    if (iErstattung > -1)
                    {
                        //Bei HotDeal muss die Erstattung mindestens 10% betragen
                        if (iErstattung < 10)
                        {
                            // Raising a smaller value to 10 before the conversion caps the
                            // cancellation fee at 90 percent.
                            iErstattung = 10;
                        }
                        // Converts the refund share into a fee share. Examples: iErstattung 5 is
                        // first raised to 10 and gives 90; iErstattung 30 gives 70; iErstattung
                        // 100 gives 0.
                        HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.cancellationFeePercent = 100 - iErstattung;
                    }

                    //Vor Ankunft
                    if (iVorAnkunft > -1)
                    {
                        // iVorAnkunft replaces the initial 0 for reservationDeadlineDays; -1 keeps
                        // 0.
                        HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservationDeadlineDays = iVorAnkunft;
                    }

                    //Buchungstag
                    Get_Buchungstage(ref HRSHSVRateSaveRequest_Temp, HotDeal_Temp, DateTime_Datum, sHotelId);

                    //Anreisetag
                    Get_Anreisetage(ref HRSHSVRateSaveRequest_Temp, Anreisetage_AktuellesJahr, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, Guid.Parse(KategorieId), DateTime_Datum, sHotelId);
                }

                //Wenn kein Preis, dann muss availableRooms auf 0 gesetzt werden
                if (HRSHSVRateSaveRequest_Temp.rate.room.price == 0)
                {
                    // Applies to every rate type after the branches: a price of exactly 0 forces
                    // availableRooms to 0 whatever iVerfuegbarkeit was, so a request with price 0
                    // and 5 rooms goes out with 0 rooms.
                    HRSHSVRateSaveRequest_Temp.rate.room.availableRooms = 0;
                }

                // Check_Listen may later extend the to date of this same object when it merges
                // neighbouring days.
                return HRSHSVRateSaveRequest_Temp;
            }
            catch (Exception e)
            {
                // Logged with an empty first argument and e-mailed under the hotel id before
                // rethrowing, so the caller receives no request object when the base build or a
                // Guid.Parse fails.
                o_Functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                o_Functions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                // Rethrown unlike the helpers' errors, so a caller building many days must handle
                // a failure on one day itself.
                throw;
            }
        }
        #endregion

        #region Check_DatenVergleich
        /// <summary>
        /// Decides whether two requests carry the same data for the rate kind named by sRate, which
        /// is trimmed and compared in upper case with HRS, TRADESHOW, HOTDEAL and SEASON; any other
        /// value returns false. Only the listed fields are compared, so requests differing
        /// elsewhere, for example in from and to or in the HotDeal prepay and fee fields, count as
        /// equal. Strings use C# value equality and price is an exact decimal comparison. Any
        /// exception is logged and yields false.
        /// </summary>
        public Boolean Check_DatenVergleich(WebReferences.WebService_HRS.HRSHSVRateSaveRequest HRSHSVRateSaveRequest_1, WebReferences.WebService_HRS.HRSHSVRateSaveRequest HRSHSVRateSaveRequest_2, string sRate, string sHotelId)
        {
            // Used only if a comparison throws, for example when one request lacks the extension
            // for the named rate kind.
            Functions o_Functions = new Functions();
            // Every field access sits inside this try, so a missing extension on either request
            // ends in the catch rather than reaching the caller.
            try
            {
                //HRS
                if (sRate.Trim().ToUpper() == "HRS")
                {
                    //Preis
                    if (HRSHSVRateSaveRequest_1.rate.room.price != HRSHSVRateSaveRequest_2.rate.room.price)
                    {
                        // The first difference returns false; the order of the checks does not
                        // change the result, only how many fields are read.
                        return false;
                    }
                    //availableRooms
                    if (HRSHSVRateSaveRequest_1.rate.room.availableRooms != HRSHSVRateSaveRequest_2.rate.room.availableRooms)
                    {
                        // availableRooms is compared after Create_Request may have forced it to 0
                        // for a zero price, so two zero-price days with different input
                        // availability still match here.
                        return false;
                    }
                    //roomType
                    if (HRSHSVRateSaveRequest_1.rate.room.roomType != HRSHSVRateSaveRequest_2.rate.room.roomType)
                    {
                        // Room types are compared as strings with ==, so case and surrounding
                        // spaces count as differences.
                        return false;
                    }
                    //breakfastType
                    if (HRSHSVRateSaveRequest_1.rate.hrsRateExtension.breakfastType != HRSHSVRateSaveRequest_2.rate.hrsRateExtension.breakfastType)
                    {
                        // For HRS the only extension field compared is breakfastType from
                        // hrsRateExtension of both requests; if either has no such extension the
                        // access throws and the catch returns false.
                        return false;
                    }
                    // All four HRS fields match, so Check_Listen may merge the two entries.
                    return true;
                }
                //Tradeshow
                if (sRate.Trim().ToUpper() == "TRADESHOW")
                {
                    //Preis
                    if (HRSHSVRateSaveRequest_1.rate.room.price != HRSHSVRateSaveRequest_2.rate.room.price)
                    {
                        // Tradeshow compares the three room fields, the seven arrival flags and
                        // four extension fields; reservableDays is skipped, and Create_Request
                        // sets it to every day for this type.
                        return false;
                    }
                    //availableRooms
                    if (HRSHSVRateSaveRequest_1.rate.room.availableRooms != HRSHSVRateSaveRequest_2.rate.room.availableRooms)
                    {
                        return false;
                    }
                    //roomType
                    if (HRSHSVRateSaveRequest_1.rate.room.roomType != HRSHSVRateSaveRequest_2.rate.room.roomType)
                    {
                        return false;
                    }
                    //arrivalDays.monday
                    if (HRSHSVRateSaveRequest_1.rate.tradeShowRateExtension.arrivalDays.monday != HRSHSVRateSaveRequest_2.rate.tradeShowRateExtension.arrivalDays.monday)
                    {
                        // Each arrival flag is compared separately, so a single weekday whose
                        // Get_StatusAnreisetag result differs keeps two days apart.
                        return false;
                    }
                    //arrivalDays.tuesday
                    if (HRSHSVRateSaveRequest_1.rate.tradeShowRateExtension.arrivalDays.tuesday != HRSHSVRateSaveRequest_2.rate.tradeShowRateExtension.arrivalDays.tuesday)
                    {
                        return false;
                    }
                    //arrivalDays.wednesday
                    if (HRSHSVRateSaveRequest_1.rate.tradeShowRateExtension.arrivalDays.wednesday != HRSHSVRateSaveRequest_2.rate.tradeShowRateExtension.arrivalDays.wednesday)
                    {
                        return false;
                    }
                    //arrivalDays.thursday
                    if (HRSHSVRateSaveRequest_1.rate.tradeShowRateExtension.arrivalDays.thursday != HRSHSVRateSaveRequest_2.rate.tradeShowRateExtension.arrivalDays.thursday)
                    {
                        return false;
                    }
                    //arrivalDays.friday
                    if (HRSHSVRateSaveRequest_1.rate.tradeShowRateExtension.arrivalDays.friday != HRSHSVRateSaveRequest_2.rate.tradeShowRateExtension.arrivalDays.friday)
                    {
                        return false;
                    }
                    //arrivalDays.saturday
                    if (HRSHSVRateSaveRequest_1.rate.tradeShowRateExtension.arrivalDays.saturday != HRSHSVRateSaveRequest_2.rate.tradeShowRateExtension.arrivalDays.saturday)
                    {
                        return false;
                    }
                    //arrivalDays.sunday
                    if (HRSHSVRateSaveRequest_1.rate.tradeShowRateExtension.arrivalDays.sunday != HRSHSVRateSaveRequest_2.rate.tradeShowRateExtension.arrivalDays.sunday)
                    {
                        return false;
                    }
                    //minimumStay
                    if (HRSHSVRateSaveRequest_1.rate.tradeShowRateExtension.minimumStay != HRSHSVRateSaveRequest_2.rate.tradeShowRateExtension.minimumStay)
                    {
                        // minimumStay is compared after any lookup and the raise from 0 to 1, so
                        // the values sent are the ones compared.
                        return false;
                    }
                    //cancelable
                    if (HRSHSVRateSaveRequest_1.rate.tradeShowRateExtension.cancelable != HRSHSVRateSaveRequest_2.rate.tradeShowRateExtension.cancelable)
                    {
                        // cancelable, cancellationDeadlineType and reservationMode are the values
                        // Get_Stornofrist may have changed, so two days with different
                        // cancellation or guarantee settings are never merged.
                        return false;
                    }
                    //cancellationDeadlineType
                    if (HRSHSVRateSaveRequest_1.rate.tradeShowRateExtension.cancellationDeadlineType != HRSHSVRateSaveRequest_2.rate.tradeShowRateExtension.cancellationDeadlineType)
                    {
                        return false;
                    }
                    //reservationMode
                    if (HRSHSVRateSaveRequest_1.rate.tradeShowRateExtension.reservationMode != HRSHSVRateSaveRequest_2.rate.tradeShowRateExtension.reservationMode)
                    {
                        return false;
                    }
                    // All eleven tradeShow checks and the three room checks passed.
                    return true;
                }
                //HotDeal
                if (sRate.Trim().ToUpper() == "HOTDEAL")
                {
                    //Preis
                    if (HRSHSVRateSaveRequest_1.rate.room.price != HRSHSVRateSaveRequest_2.rate.room.price)
                    {
                        // HotDeal compares the room fields, both weekday sets and minimumStay;
                        // reservableDays is compared here because Get_Buchungstage fills it per
                        // date and it can differ between days.
                        return false;
                    }
                    //availableRooms
                    if (HRSHSVRateSaveRequest_1.rate.room.availableRooms != HRSHSVRateSaveRequest_2.rate.room.availableRooms)
                    {
                        return false;
                    }
                    //roomType
                    if (HRSHSVRateSaveRequest_1.rate.room.roomType != HRSHSVRateSaveRequest_2.rate.room.roomType)
                    {
                        return false;
                    }
                    //arrivalDays.monday
                    if (HRSHSVRateSaveRequest_1.rate.hotDealRateExtension.arrivalDays.monday != HRSHSVRateSaveRequest_2.rate.hotDealRateExtension.arrivalDays.monday)
                    {
                        return false;
                    }
                    //arrivalDays.tuesday
                    if (HRSHSVRateSaveRequest_1.rate.hotDealRateExtension.arrivalDays.tuesday != HRSHSVRateSaveRequest_2.rate.hotDealRateExtension.arrivalDays.tuesday)
                    {
                        return false;
                    }
                    //arrivalDays.wednesday
                    if (HRSHSVRateSaveRequest_1.rate.hotDealRateExtension.arrivalDays.wednesday != HRSHSVRateSaveRequest_2.rate.hotDealRateExtension.arrivalDays.wednesday)
                    {
                        return false;
                    }
                    //arrivalDays.thursday
                    if (HRSHSVRateSaveRequest_1.rate.hotDealRateExtension.arrivalDays.thursday != HRSHSVRateSaveRequest_2.rate.hotDealRateExtension.arrivalDays.thursday)
                    {
                        return false;
                    }
                    //arrivalDays.friday
                    if (HRSHSVRateSaveRequest_1.rate.hotDealRateExtension.arrivalDays.friday != HRSHSVRateSaveRequest_2.rate.hotDealRateExtension.arrivalDays.friday)
                    {
                        return false;
                    }
                    //arrivalDays.saturday
                    if (HRSHSVRateSaveRequest_1.rate.hotDealRateExtension.arrivalDays.saturday != HRSHSVRateSaveRequest_2.rate.hotDealRateExtension.arrivalDays.saturday)
                    {
                        return false;
                    }
                    //arrivalDays.sunday
                    if (HRSHSVRateSaveRequest_1.rate.hotDealRateExtension.arrivalDays.sunday != HRSHSVRateSaveRequest_2.rate.hotDealRateExtension.arrivalDays.sunday)
                    {
                        return false;
                    }
                    //reservableDays.monday
                    if (HRSHSVRateSaveRequest_1.rate.hotDealRateExtension.reservableDays.monday != HRSHSVRateSaveRequest_2.rate.hotDealRateExtension.reservableDays.monday)
                    {
                        // The reservable flags come from HotDeal_Temp, so two days with identical
                        // prices still stay separate if their booking days differ.
                        return false;
                    }
                    //reservableDays.tuesday
                    if (HRSHSVRateSaveRequest_1.rate.hotDealRateExtension.reservableDays.tuesday != HRSHSVRateSaveRequest_2.rate.hotDealRateExtension.reservableDays.tuesday)
                    {
                        return false;
                    }
                    //reservableDays.wednesday
                    if (HRSHSVRateSaveRequest_1.rate.hotDealRateExtension.reservableDays.wednesday != HRSHSVRateSaveRequest_2.rate.hotDealRateExtension.reservableDays.wednesday)
                    {
                        return false;
                    }
                    //reservableDays.thursday
                    if (HRSHSVRateSaveRequest_1.rate.hotDealRateExtension.reservableDays.thursday != HRSHSVRateSaveRequest_2.rate.hotDealRateExtension.reservableDays.thursday)
                    {
                        return false;
                    }
                    //reservableDays.friday
                    if (HRSHSVRateSaveRequest_1.rate.hotDealRateExtension.reservableDays.friday != HRSHSVRateSaveRequest_2.rate.hotDealRateExtension.reservableDays.friday)
                    {
                        return false;
                    }
                    //reservableDays.saturday
                    if (HRSHSVRateSaveRequest_1.rate.hotDealRateExtension.reservableDays.saturday != HRSHSVRateSaveRequest_2.rate.hotDealRateExtension.reservableDays.saturday)
                    {
                        return false;
                    }
                    //reservableDays.sunday
                    if (HRSHSVRateSaveRequest_1.rate.hotDealRateExtension.reservableDays.sunday != HRSHSVRateSaveRequest_2.rate.hotDealRateExtension.reservableDays.sunday)
                    {
                        return false;
                    }
                    //minimumStay
                    if (HRSHSVRateSaveRequest_1.rate.hotDealRateExtension.minimumStay != HRSHSVRateSaveRequest_2.rate.hotDealRateExtension.minimumStay)
                    {
                        // The last HotDeal check; prepay share, cancellation fee and reservation
                        // deadline are not among the compared fields.
                        return false;
                    }
                    // All seventeen HotDeal fields matched.
                    return true;
                }
                //Season
                if (sRate.Trim().ToUpper() == "SEASON")
                {
                    //Preis
                    if (HRSHSVRateSaveRequest_1.rate.room.price != HRSHSVRateSaveRequest_2.rate.room.price)
                    {
                        // Season mirrors the Tradeshow list field for field, reading
                        // seasonRateExtension instead.
                        return false;
                    }
                    //availableRooms
                    if (HRSHSVRateSaveRequest_1.rate.room.availableRooms != HRSHSVRateSaveRequest_2.rate.room.availableRooms)
                    {
                        return false;
                    }
                    //roomType
                    if (HRSHSVRateSaveRequest_1.rate.room.roomType != HRSHSVRateSaveRequest_2.rate.room.roomType)
                    {
                        return false;
                    }
                    //arrivalDays.monday
                    if (HRSHSVRateSaveRequest_1.rate.seasonRateExtension.arrivalDays.monday != HRSHSVRateSaveRequest_2.rate.seasonRateExtension.arrivalDays.monday)
                    {
                        return false;
                    }
                    //arrivalDays.tuesday
                    if (HRSHSVRateSaveRequest_1.rate.seasonRateExtension.arrivalDays.tuesday != HRSHSVRateSaveRequest_2.rate.seasonRateExtension.arrivalDays.tuesday)
                    {
                        return false;
                    }
                    //arrivalDays.wednesday
                    if (HRSHSVRateSaveRequest_1.rate.seasonRateExtension.arrivalDays.wednesday != HRSHSVRateSaveRequest_2.rate.seasonRateExtension.arrivalDays.wednesday)
                    {
                        return false;
                    }
                    //arrivalDays.thursday
                    if (HRSHSVRateSaveRequest_1.rate.seasonRateExtension.arrivalDays.thursday != HRSHSVRateSaveRequest_2.rate.seasonRateExtension.arrivalDays.thursday)
                    {
                        return false;
                    }
                    //arrivalDays.friday
                    if (HRSHSVRateSaveRequest_1.rate.seasonRateExtension.arrivalDays.friday != HRSHSVRateSaveRequest_2.rate.seasonRateExtension.arrivalDays.friday)
                    {
                        return false;
                    }
                    //arrivalDays.saturday
                    if (HRSHSVRateSaveRequest_1.rate.seasonRateExtension.arrivalDays.saturday != HRSHSVRateSaveRequest_2.rate.seasonRateExtension.arrivalDays.saturday)
                    {
                        return false;
                    }
                    //arrivalDays.sunday
                    if (HRSHSVRateSaveRequest_1.rate.seasonRateExtension.arrivalDays.sunday != HRSHSVRateSaveRequest_2.rate.seasonRateExtension.arrivalDays.sunday)
                    {
                        return false;
                    }
                    //minimumStay
                    if (HRSHSVRateSaveRequest_1.rate.seasonRateExtension.minimumStay != HRSHSVRateSaveRequest_2.rate.seasonRateExtension.minimumStay)
                    {
                        // As for Tradeshow, minimumStay is compared after the lookup and the raise
                        // from 0 to 1.
                        return false;
                    }
                    //cancelable
                    if (HRSHSVRateSaveRequest_1.rate.seasonRateExtension.cancelable != HRSHSVRateSaveRequest_2.rate.seasonRateExtension.cancelable)
                    {
                        return false;
                    }
                    //cancellationDeadlineType
                    if (HRSHSVRateSaveRequest_1.rate.seasonRateExtension.cancellationDeadlineType != HRSHSVRateSaveRequest_2.rate.seasonRateExtension.cancellationDeadlineType)
                    {
                        // Different deadline types, for example "30daysBeforeArrival" against
                        // "standard", keep the two days apart.
                        return false;
                    }
                    //reservationMode
                    if (HRSHSVRateSaveRequest_1.rate.seasonRateExtension.reservationMode != HRSHSVRateSaveRequest_2.rate.seasonRateExtension.reservationMode)
                    {
                        return false;
                    }
                    // All Season fields matched.
                    return true;
                }
                // Reached only for an sRate that is none of the four names, for example "Weekend";
                // such entries are never merged.
                return false;
            }
            catch (Exception e)
            {
                // Unlike Send_Request and Create_Request, this catch does not rethrow: an error
                // makes the pair count as different, so Check_Listen keeps both entries and sends
                // them separately.
                o_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                o_Functions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                return false;
            }
        }
        #endregion

        #region Check_DatenVergleich
        /// <summary>
        /// Merges and sends a batch of changes for one hotel and rate kind. The list is sorted by
        /// from, neighbours are joined when the earlier one's to date equals the next one's from
        /// date and Check_DatenVergleich reports equal data, and each remaining entry is sent with
        /// bLoeschen true and the same DataTable_Temp. An empty list does nothing; a null list
        /// throws on Count and ends in the catch. Errors are logged and e-mailed but not rethrown.
        /// </summary>
        public void Check_Listen(List<WebReferences.WebService_HRS.HRSHSVRateSaveRequest> List_Aenderungen, string sHotelId, DataTable DataTable_Temp, string sRate)
        {
            // Used only by the catch; Send_Request and Check_DatenVergleich create and use their
            // own instances.
            Functions o_Functions = new Functions();
            try
            {
                // OrderBy builds a new list, so the removals below do not change the caller's
                // list, but the request objects are shared and merging changes their to values.
                // OrderBy is stable, so entries with the same from keep their input order.
                if (List_Aenderungen.Count > 0)
                {
                    //Datumsweise sortieren
                    List_Aenderungen = List_Aenderungen.OrderBy(x => x.from).ToList();

                    //Aufeinanderfolgende Datum gleicher Datensatz verbinden
                    for (int x = 0; x < List_Aenderungen.Count; x++)
                    {
                        // Guards x + 1 against the end of the list. Example with three equal
                        // entries A (day 1 to 2), B (2 to 3) and C (3 to 4): A absorbs B and
                        // covers 1 to 3, x steps back so A is checked again, A absorbs C and
                        // covers 1 to 4, and one request is sent. Only date parts are compared, so
                        // times of day never block a merge.
                        if (List_Aenderungen.Count > (x + 1))
                            if (List_Aenderungen[x].to.Date == List_Aenderungen[x + 1].from.Date && Check_DatenVergleich(List_Aenderungen[x], List_Aenderungen[x + 1], sRate, sHotelId))
                            {
                                //Datum verbinden
                                List_Aenderungen[x].to = List_Aenderungen[x + 1].to;
                                // Removing shortens the list, and the Count check is re-evaluated
                                // on each pass, so the loop never reads past the end.
                                List_Aenderungen.RemoveAt(x + 1);
                                // Compensates for the loop's x++ so the widened entry is compared
                                // with its new neighbour instead of being skipped; at x = 0 it
                                // briefly becomes -1 and returns to 0.
                                x = x - 1;
                            }
                    }

                    //An Schnittstelle senden
                    for (int x = 0; x < List_Aenderungen.Count; x++)
                    {
                        // Send_Request rethrows after logging, so a failure on one entry stops
                        // this loop and the later entries are not sent. Each successful entry
                        // acknowledges the whole DataTable_Temp through
                        // Update_AenderungenSchnittstelle, once per entry.
                        Send_Request(List_Aenderungen[x], sHotelId, true, DataTable_Temp);
                    }
                }
            }
            catch (Exception e)
            {
                // An error rethrown by Send_Request is logged a second time here, now with the
                // hotel id, and is not passed on to the caller.
                o_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                // Sends the error e-mail for the batch; together with Send_Request's own mail, a
                // failed send produces two mails.
                o_Functions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }
        }
        #endregion

        #region Get_All_Anreisetage
        //Get_Anreisetage//
        private void Get_Anreisetage(ref WebReferences.WebService_HRS.HRSHSVRateSaveRequest HRSHSVRateSaveRequest_Temp, Anreisetage Anreisetage_AktuellesJahr, Anreisetage Anreisetage_VorherigesJahr, Anreisetage Anreisetage_NaechstesJahr, Guid KategorieId, DateTime DateTime_Temp, string sHotelId)
        {
            // Fills the seven arrivalDays flags of the extension chosen by rateType for the
            // Monday-to-Sunday week that contains DateTime_Temp. The category entry comes from the
            // current-year data, and each weekday's date is resolved by Get_StatusAnreisetag,
            // which switches to previous- or next-year data when the week crosses a year boundary.
            // The request is passed by ref but only its members change. Errors are logged, not
            // rethrown, so flags set before an error stay.
            Functions o_Functions = new Functions();
            // A missing extension for the rateType throws inside this try and is reported here
            // without reaching Create_Request.
            try
            {
                //Überprüfen, ob aktuell gewünschtes Jahr vorhanden ist
                if (Anreisetage_AktuellesJahr != null && Anreisetage_AktuellesJahr.L_AnK != null)
                {
                    // Takes the first entry whose KId equals the category; duplicates after it are
                    // ignored. Its L_A is what Get_StatusAnreisetag searches for dates in the same
                    // year as DateTime_Temp.
                    AnreisetageKategorie AnreisetageKategorie_Temp = Anreisetage_AktuellesJahr.L_AnK.FirstOrDefault(o => o.KId == KategorieId);
                    // Without a matching category or its L_A, nothing is set and arrivalDays keeps
                    // the values it was created with.
                    if (AnreisetageKategorie_Temp != null && AnreisetageKategorie_Temp.L_A != null)
                    {
                        // Only the three literal rateType values are handled; for "hrs" or any
                        // other value the method changes nothing. The three switch blocks are
                        // identical apart from the target extension, so a change to one needs the
                        // same change in the others.
                        if (HRSHSVRateSaveRequest_Temp.rate.rateType == "tradeShow")
                        {
                            // Each case maps the weekday slots to dates relative to DateTime_Temp,
                            // with monday lying as many days back as DateTime_Temp is after
                            // Monday. Example for a Thursday: monday is 3 days earlier, thursday
                            // the date itself, sunday 3 days later. Sunday is the last day of the
                            // week, so its monday is 6 days back.
                            switch (DateTime_Temp.DayOfWeek)
                            {
                                //Sonntag
                                case DayOfWeek.Sunday:
                                    // Subtract(new TimeSpan(n, 0, 0, 0)) is the same as
                                    // AddDays(-n); .Date drops the time so the lookups compare
                                    // whole days.
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.monday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(6, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.tuesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(5, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.wednesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(4, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.thursday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(3, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.friday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(2, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.saturday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.sunday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Date, sHotelId);
                                    break;

                                //Montag
                                case DayOfWeek.Monday:
                                    // A Monday starts the week, so every other slot lies ahead of
                                    // it, up to 6 days later for sunday.
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.monday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.tuesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(1).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.wednesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(2).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.thursday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(3).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.friday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(4).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.saturday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(5).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.sunday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(6).Date, sHotelId);
                                    break;

                                //Dienstag
                                case DayOfWeek.Tuesday:
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.monday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.tuesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.wednesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(1).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.thursday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(2).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.friday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(3).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.saturday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(4).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.sunday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(5).Date, sHotelId);
                                    break;

                                //Mittwoch
                                case DayOfWeek.Wednesday:
                                    // For a Wednesday the week runs from 2 days back to 4 days
                                    // ahead; the date itself fills the wednesday slot.
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.monday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(2, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.tuesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.wednesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.thursday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(1).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.friday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(2).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.saturday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(3).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.sunday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(4).Date, sHotelId);
                                    break;

                                //Donnerstag
                                case DayOfWeek.Thursday:
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.monday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(3, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.tuesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(2, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.wednesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.thursday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.friday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(1).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.saturday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(2).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.sunday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(3).Date, sHotelId);
                                    break;

                                //Freitag
                                case DayOfWeek.Friday:
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.monday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(4, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.tuesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(3, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.wednesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(2, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.thursday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.friday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.saturday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(1).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.sunday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(2).Date, sHotelId);
                                    break;

                                //Samstag
                                case DayOfWeek.Saturday:
                                    // For a Saturday monday is 5 days back and sunday 1 day ahead,
                                    // so a Saturday at year end puts its sunday into the next
                                    // year's data.
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.monday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(5, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.tuesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(4, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.wednesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(3, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.thursday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(2, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.friday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.saturday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.arrivalDays.sunday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(1).Date, sHotelId);
                                    break;
                            }
                        }
                        else if (HRSHSVRateSaveRequest_Temp.rate.rateType == "hotDeal")
                        {
                            // Same mapping, writing hotDealRateExtension.arrivalDays; in the
                            // HotDeal branch this runs after Get_Buchungstage, which touches only
                            // reservableDays.
                            switch (DateTime_Temp.DayOfWeek)
                            {
                                //Sonntag
                                case DayOfWeek.Sunday:
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.monday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(6, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.tuesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(5, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.wednesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(4, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.thursday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(3, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.friday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(2, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.saturday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.sunday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Date, sHotelId);
                                    break;

                                //Montag
                                case DayOfWeek.Monday:
                                    // Monday case for hotDeal: all slots from the date up to 6
                                    // days later.
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.monday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.tuesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(1).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.wednesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(2).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.thursday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(3).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.friday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(4).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.saturday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(5).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.sunday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(6).Date, sHotelId);
                                    break;

                                //Dienstag
                                case DayOfWeek.Tuesday:
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.monday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.tuesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.wednesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(1).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.thursday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(2).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.friday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(3).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.saturday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(4).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.sunday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(5).Date, sHotelId);
                                    break;

                                //Mittwoch
                                case DayOfWeek.Wednesday:
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.monday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(2, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.tuesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.wednesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.thursday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(1).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.friday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(2).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.saturday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(3).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.sunday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(4).Date, sHotelId);
                                    break;

                                //Donnerstag
                                case DayOfWeek.Thursday:
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.monday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(3, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.tuesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(2, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.wednesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.thursday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.friday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(1).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.saturday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(2).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.sunday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(3).Date, sHotelId);
                                    break;

                                //Freitag
                                case DayOfWeek.Friday:
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.monday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(4, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.tuesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(3, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.wednesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(2, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.thursday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.friday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.saturday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(1).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.sunday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(2).Date, sHotelId);
                                    break;

                                //Samstag
                                case DayOfWeek.Saturday:
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.monday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(5, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.tuesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(4, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.wednesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(3, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.thursday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(2, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.friday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.saturday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.arrivalDays.sunday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(1).Date, sHotelId);
                                    break;
                            }
                        }
                        else if (HRSHSVRateSaveRequest_Temp.rate.rateType == "season")
                        {
                            // Same mapping again, writing seasonRateExtension.arrivalDays.
                            switch (DateTime_Temp.DayOfWeek)
                            {
                                //Sonntag
                                case DayOfWeek.Sunday:
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.monday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(6, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.tuesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(5, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.wednesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(4, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.thursday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(3, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.friday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(2, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.saturday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.sunday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Date, sHotelId);
                                    break;

                                //Montag
                                case DayOfWeek.Monday:
                                    // Monday case for season: all slots from the date up to 6 days
                                    // later.
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.monday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.tuesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(1).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.wednesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(2).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.thursday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(3).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.friday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(4).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.saturday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(5).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.sunday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(6).Date, sHotelId);
                                    break;

                                //Dienstag
                                case DayOfWeek.Tuesday:
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.monday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.tuesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.wednesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(1).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.thursday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(2).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.friday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(3).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.saturday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(4).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.sunday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(5).Date, sHotelId);
                                    break;

                                //Mittwoch
                                case DayOfWeek.Wednesday:
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.monday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(2, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.tuesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.wednesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.thursday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(1).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.friday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(2).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.saturday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(3).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.sunday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(4).Date, sHotelId);
                                    break;

                                //Donnerstag
                                case DayOfWeek.Thursday:
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.monday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(3, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.tuesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(2, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.wednesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.thursday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.friday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(1).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.saturday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(2).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.sunday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(3).Date, sHotelId);
                                    break;

                                //Freitag
                                case DayOfWeek.Friday:
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.monday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(4, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.tuesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(3, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.wednesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(2, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.thursday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.friday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.saturday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(1).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.sunday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(2).Date, sHotelId);
                                    break;

                                //Samstag
                                case DayOfWeek.Saturday:
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.monday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(5, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.tuesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(4, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.wednesday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(3, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.thursday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(2, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.friday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.saturday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.Date, sHotelId);
                                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.arrivalDays.sunday = Get_StatusAnreisetag(AnreisetageKategorie_Temp.L_A, Anreisetage_VorherigesJahr, Anreisetage_NaechstesJahr, KategorieId, DateTime_Temp, DateTime_Temp.AddDays(1).Date, sHotelId);
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                o_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                o_Functions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }
        }
        /// <summary>
        /// Returns the arrival flag for one date of the week. A matching entry with bAktiv true
        /// gives false and bAktiv false gives true; no entry or an error gives true. The source
        /// depends on the date's year compared with DateTime_Aktuell's year: same year uses
        /// List_Aktiv, an earlier year Anreisetage_VorherigesJahr and a later year
        /// Anreisetage_NaechstesJahr, the last two looked up again by KId.
        /// </summary>
        private Boolean Get_StatusAnreisetag(List<Aktiv> List_Aktiv, Anreisetage Anreisetage_VorherigesJahr, Anreisetage Anreisetage_NaechstesJahr, Guid KategorieId, DateTime DateTime_Aktuell, DateTime DateTime_Anreisetag, string sHotelId)
        {
            // Used only when a lookup throws; each of the seven calls per week creates its own
            // instance.
            Functions o_Functions = new Functions();
            try
            {
                // Example: DateTime_Aktuell is a Thursday in the first days of January and its
                // monday slot falls in late December, so that slot takes the earlier-year branch
                // while the later slots stay in this one.
                if (DateTime_Aktuell.Year == DateTime_Anreisetag.Year)
                {
                    // Only the date part is compared and the first matching entry decides.
                    Aktiv Aktiv_Temp = List_Aktiv.FirstOrDefault(o => o.Datum.Date == DateTime_Anreisetag.Date);
                    if (Aktiv_Temp != null)
                    {
                        // A same-year miss does not fall back to the other years' data; it goes
                        // straight to the final return of true.
                        return (!Aktiv_Temp.bAktiv);
                    }
                }
                else if (DateTime_Aktuell.Year > DateTime_Anreisetag.Year)
                {
                    // A missing previous-year object, category list or category leaves the result
                    // at the default true.
                    if (Anreisetage_VorherigesJahr != null && Anreisetage_VorherigesJahr.L_AnK != null)
                    {
                        AnreisetageKategorie AnreisetageKategorie_Temp = Anreisetage_VorherigesJahr.L_AnK.FirstOrDefault(o => o.KId == KategorieId);
                        if (AnreisetageKategorie_Temp != null && AnreisetageKategorie_Temp.L_A != null)
                        {
                            // The earlier-year lookup repeats the category search because only the
                            // current year's L_A is passed in directly.
                            Aktiv Aktiv_Temp = AnreisetageKategorie_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Anreisetag.Date);
                            if (Aktiv_Temp != null)
                            {
                                return (!Aktiv_Temp.bAktiv);
                            }
                        }
                    }
                }
                else if (Anreisetage_NaechstesJahr != null && Anreisetage_NaechstesJahr.L_AnK != null)
                {
                    // Reached for dates in a later year, for example the sunday slot of a week
                    // that starts in late December; the null check sits in the else-if condition,
                    // so a missing next-year object also ends in true.
                    AnreisetageKategorie AnreisetageKategorie_Temp = Anreisetage_NaechstesJahr.L_AnK.FirstOrDefault(o => o.KId == KategorieId);
                    if (AnreisetageKategorie_Temp != null && AnreisetageKategorie_Temp.L_A != null)
                    {
                        Aktiv Aktiv_Temp = AnreisetageKategorie_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Anreisetag.Date);
                        if (Aktiv_Temp != null)
                        {
                            return (!Aktiv_Temp.bAktiv);
                        }
                    }
                }
                // Default for every miss: the weekday flag is set to true.
                return true;
            }
            catch (Exception e)
            {
                o_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                o_Functions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                // An error makes the flag true and is reported, and Get_Anreisetage goes on with
                // the next weekday slot.
                return true;
            }
        }
        #endregion

        #region Get_All_Mindestaufenthalt
        /// <summary>
        /// Fills minimumStay from the per-category, per-date data and then turns a remaining 0 into
        /// 1. The extension written is chosen by rateType, so for "hrs" nothing happens.
        /// Create_Request calls this only when no explicit minimum stay was passed.
        /// </summary>
        private void Get_Mindestaufenthalt(ref WebReferences.WebService_HRS.HRSHSVRateSaveRequest HRSHSVRateSaveRequest_Temp, Mindestaufenthalt Mindestaufenthalt_Temp, Guid KategorieId, DateTime DateTime_Temp, string sHotelId)
        {
            // Used only by the catch, which reports the error without rethrowing.
            Functions o_Functions = new Functions();
            try
            {
                // Any missing level, from the object down to the date entry, skips the lookup and
                // leaves minimumStay as it was before the call.
                if (Mindestaufenthalt_Temp != null && Mindestaufenthalt_Temp.L_MK != null)
                {
                    // First category entry with the matching KId; later duplicates are ignored.
                    MindestaufenthaltKategorie MindestaufenthaltKategorie_Temp = Mindestaufenthalt_Temp.L_MK.FirstOrDefault(o => o.KId == KategorieId);
                    if (MindestaufenthaltKategorie_Temp != null && MindestaufenthaltKategorie_Temp.L_MD != null)
                    {
                        // Matches on date only; the first entry for the date wins.
                        MindestaufenthaltDatum MindestaufenthaltDatum_Temp = MindestaufenthaltKategorie_Temp.L_MD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                        if (MindestaufenthaltDatum_Temp != null)
                        {
                            // iAnz is copied unchanged, so an entry of 3 gives minimumStay 3,
                            // while a value of 0 is raised to 1 in the block that follows.
                            if (HRSHSVRateSaveRequest_Temp.rate.rateType == "tradeShow")
                            {
                                HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.minimumStay = MindestaufenthaltDatum_Temp.iAnz;
                            }
                            else if (HRSHSVRateSaveRequest_Temp.rate.rateType == "hotDeal")
                            {
                                HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.minimumStay = MindestaufenthaltDatum_Temp.iAnz;
                            }
                            else if (HRSHSVRateSaveRequest_Temp.rate.rateType == "season")
                            {
                                HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.minimumStay = MindestaufenthaltDatum_Temp.iAnz;
                            }
                        }
                    }
                }

                // Runs whether or not the lookup found anything. Example: with no date entry and
                // an extension whose minimumStay starts at 0, the result is 1; an entry with iAnz
                // 0 also ends as 1, while iAnz 2 stays 2.
                if (HRSHSVRateSaveRequest_Temp.rate.rateType == "tradeShow")
                {
                    if (HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.minimumStay == 0)
                    {
                        HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.minimumStay = 1;
                    }
                }
                else if (HRSHSVRateSaveRequest_Temp.rate.rateType == "hotDeal")
                {
                    if (HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.minimumStay == 0)
                    {
                        HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.minimumStay = 1;
                    }
                }
                else if (HRSHSVRateSaveRequest_Temp.rate.rateType == "season")
                {
                    if (HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.minimumStay == 0)
                    {
                        HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.minimumStay = 1;
                    }
                }
            }
            catch (Exception e)
            {
                // A missing extension for the rateType ends here; the request keeps whatever
                // minimumStay it had.
                o_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                o_Functions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }
        }
        #endregion

        #region Get_All_Stornofrist
        /// <summary>
        /// Sets cancellation terms and reservation mode for one date on the tradeShow extension
        /// when enumHoteltyp is City and on the season extension for any other hotel type,
        /// regardless of rateType. Order: read the hotel's guarantee type, reset the defaults,
        /// apply each active Stornofrist entry, then apply an active Buchungsgarantie entry. Errors
        /// are logged and e-mailed but not rethrown, leaving whatever was set before the error.
        /// </summary>
        private void Get_Stornofrist(ref WebReferences.WebService_HRS.HRSHSVRateSaveRequest HRSHSVRateSaveRequest_Temp, List<Stornofrist> List_Stornofrist, DateTime DateTime_Temp, string sHotelId, EnumHoteltyp enumHoteltyp, Guid KategorieId, List<Buchungsgarantie> List_Buchungsgarantie)
        {
            Functions o_Functions = new Functions();
            // Created per call, so every day built by Create_Request runs its own query for the
            // hotel row.
            SqlFunctions o_SqlFunctions = new SqlFunctions();
            try
            {
                // Fallback when the query returns no row: the credit-card guarantee.
                EnumBuchungsgarantie iEnumBuchungsgarantie = EnumBuchungsgarantie.Kreditkarte;
                // Reads the hotel row by HOTEL_ID, with the id passed through Check_Eingaben
                // before it is placed into the SQL text.
                DataTable DataTable_Temp = o_SqlFunctions.Get_DataFromDatabase("select BUCHUNGSART, BUCHUNGSGARANTIE from HOTEL where HOTEL_ID='" + o_Functions.Check_Eingaben(sHotelId) + "'");
                if (DataTable_Temp != null && DataTable_Temp.Rows.Count > 0)
                {
                    // Only the first row is used; the BUCHUNGSGARANTIE value goes through
                    // Check_NullValues with "INT" and is cast to EnumBuchungsgarantie.
                    iEnumBuchungsgarantie = (EnumBuchungsgarantie)o_Functions.Check_NullValues(DataTable_Temp.Rows[0]["BUCHUNGSGARANTIE"], "INT");
                }

                //StandartWerte
                if (enumHoteltyp == EnumHoteltyp.City)
                {
                    // Defaults applied before any lookup: cancelable, standard deadline and
                    // standard reservation mode. They remain when no Stornofrist or
                    // Buchungsgarantie entry is active for the date.
                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.cancelable = true;
                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.cancellationDeadlineType = "standard";
                    HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.reservationMode = "standard";
                }
                else
                {
                    // The same defaults on the season extension for every non-City hotel type.
                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.cancelable = true;
                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.cancellationDeadlineType = "standard";
                    HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.reservationMode = "standard";
                }

                //Stornofrist
                if (List_Stornofrist != null)
                {
                    // Every entry is checked and nothing breaks the loop, so when several active
                    // entries match the date, the last one in the list sets the final deadline and
                    // mode.
                    for (int i = 0; i < List_Stornofrist.Count; i++)
                    {
                        if (List_Stornofrist[i].L_K != null)
                        {
                            Kategorie Kategorie_Temp = List_Stornofrist[i].L_K.FirstOrDefault(o => o.KId == KategorieId);
                            // Requires the category entry to exist with bAktiv true; an inactive
                            // category skips this Stornofrist entry entirely.
                            if (Kategorie_Temp != null && Kategorie_Temp.bAktiv && List_Stornofrist[i].L_Z != null)
                            {
                                // Picks the L_Z entry for the date's year, then the L_A entry for
                                // the exact date; both must exist and the date entry must have
                                // bAktiv true.
                                Zulassen Zulassen_Temp = List_Stornofrist[i].L_Z.FirstOrDefault(o => o.iJahr == DateTime_Temp.Year);
                                if (Zulassen_Temp != null && Zulassen_Temp.L_A != null)
                                {
                                    Aktiv Aktiv_Temp = Zulassen_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                    if (Aktiv_Temp != null && Aktiv_Temp.bAktiv)
                                    {
                                        //BuchungsartAnzahlung
                                        if (iEnumBuchungsgarantie == EnumBuchungsgarantie.Anzahlung)
                                        {
                                            // Anzahlung selects "guaranteed"; every other value,
                                            // including the Kreditkarte fallback, selects
                                            // "guaranteedCreditCard".
                                            if (enumHoteltyp == EnumHoteltyp.City)
                                            {
                                                HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.reservationMode = "guaranteed";
                                            }
                                            else
                                            {
                                                HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.reservationMode = "guaranteed";
                                            }
                                        }
                                        //BuchungsartKreditkarte
                                        else
                                        {
                                            // Credit-card path; it is taken for any guarantee type
                                            // other than Anzahlung.
                                            if (enumHoteltyp == EnumHoteltyp.City)
                                            {
                                                HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.reservationMode = "guaranteedCreditCard";
                                            }
                                            else
                                            {
                                                HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.reservationMode = "guaranteedCreditCard";
                                            }
                                        }

                                        //Stornofrist
                                        if (List_Stornofrist[i].iStornofrist1Tage > 45)
                                        {
                                            // Maps iStornofrist1Tage to a deadline by rounding up
                                            // to the next listed value, with everything over 45
                                            // mapped to 90 days: 31 to 45 gives 45 days, 16 to 30
                                            // gives 30, 8 to 15 gives 15, 4 to 7 gives 7, and 3,
                                            // 2, 1 and 0 are exact. Example: 20 gives
                                            // "30daysBeforeArrival", 8 gives
                                            // "15daysBeforeArrival". A negative value matches no
                                            // branch and keeps the current deadline type.
                                            if (enumHoteltyp == EnumHoteltyp.City)
                                            {
                                                HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.cancellationDeadlineType = "90daysBeforeArrival";
                                            }
                                            else
                                            {
                                                HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.cancellationDeadlineType = "90daysBeforeArrival";
                                            }
                                        }
                                        else if (List_Stornofrist[i].iStornofrist1Tage > 30)
                                        {
                                            // 31 to 45 days, for example 40 gives
                                            // "45daysBeforeArrival".
                                            if (enumHoteltyp == EnumHoteltyp.City)
                                            {
                                                HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.cancellationDeadlineType = "45daysBeforeArrival";
                                            }
                                            else
                                            {
                                                HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.cancellationDeadlineType = "45daysBeforeArrival";
                                            }
                                        }
                                        else if (List_Stornofrist[i].iStornofrist1Tage > 15)
                                        {
                                            // 16 to 30 days, for example 16 gives
                                            // "30daysBeforeArrival".
                                            if (enumHoteltyp == EnumHoteltyp.City)
                                            {
                                                HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.cancellationDeadlineType = "30daysBeforeArrival";
                                            }
                                            else
                                            {
                                                HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.cancellationDeadlineType = "30daysBeforeArrival";
                                            }
                                        }
                                        else if (List_Stornofrist[i].iStornofrist1Tage > 7)
                                        {
                                            // 8 to 15 days, for example 10 gives
                                            // "15daysBeforeArrival".
                                            if (enumHoteltyp == EnumHoteltyp.City)
                                            {
                                                HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.cancellationDeadlineType = "15daysBeforeArrival";
                                            }
                                            else
                                            {
                                                HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.cancellationDeadlineType = "15daysBeforeArrival";
                                            }
                                        }
                                        else if (List_Stornofrist[i].iStornofrist1Tage > 3)
                                        {
                                            // 4 to 7 days, for example 5 gives
                                            // "7daysBeforeArrival".
                                            if (enumHoteltyp == EnumHoteltyp.City)
                                            {
                                                HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.cancellationDeadlineType = "7daysBeforeArrival";
                                            }
                                            else
                                            {
                                                HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.cancellationDeadlineType = "7daysBeforeArrival";
                                            }
                                        }
                                        else if (List_Stornofrist[i].iStornofrist1Tage == 3)
                                        {
                                            // From 3 days down the values are matched exactly,
                                            // each with its own literal.
                                            if (enumHoteltyp == EnumHoteltyp.City)
                                            {
                                                HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.cancellationDeadlineType = "3daysBeforeArrival";
                                            }
                                            else
                                            {
                                                HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.cancellationDeadlineType = "3daysBeforeArrival";
                                            }
                                        }
                                        else if (List_Stornofrist[i].iStornofrist1Tage == 2)
                                        {
                                            if (enumHoteltyp == EnumHoteltyp.City)
                                            {
                                                HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.cancellationDeadlineType = "2daysBeforeArrival";
                                            }
                                            else
                                            {
                                                HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.cancellationDeadlineType = "2daysBeforeArrival";
                                            }
                                        }
                                        else if (List_Stornofrist[i].iStornofrist1Tage == 1)
                                        {
                                            // Note the singular "1dayBeforeArrival", unlike the
                                            // plural form of the other literals.
                                            if (enumHoteltyp == EnumHoteltyp.City)
                                            {
                                                HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.cancellationDeadlineType = "1dayBeforeArrival";
                                            }
                                            else
                                            {
                                                HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.cancellationDeadlineType = "1dayBeforeArrival";
                                            }
                                        }
                                        else if (List_Stornofrist[i].iStornofrist1Tage == 0)
                                        {
                                            // 0 days turns the rate non-cancelable and sets the
                                            // deadline type to an empty string instead of a day
                                            // count.
                                            if (enumHoteltyp == EnumHoteltyp.City)
                                            {
                                                HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.cancelable = false;
                                                HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.cancellationDeadlineType = "";
                                            }
                                            else
                                            {
                                                HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.cancelable = false;
                                                HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.cancellationDeadlineType = "";
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Runs after the Stornofrist loop, so an active guarantee entry for the date
                // overrides the reservation mode chosen there, using the same Anzahlung or
                // credit-card choice; it leaves cancelable and the deadline type alone.
                if (List_Buchungsgarantie != null)
                {
                    // Year first, then category, then exact date; the first match at each level is
                    // used.
                    Buchungsgarantie Buchungsgarantie_Temp = List_Buchungsgarantie.FirstOrDefault(o => o.iJahr == DateTime_Temp.Year);
                    if (Buchungsgarantie_Temp != null && Buchungsgarantie_Temp.L_BK != null)
                    {
                        BuchungsgarantieKategorie BuchungsgarantieKategorie_Temp = Buchungsgarantie_Temp.L_BK.FirstOrDefault(o => o.KId == KategorieId);
                        if (BuchungsgarantieKategorie_Temp != null && BuchungsgarantieKategorie_Temp.L_A != null)
                        {
                            Aktiv Aktiv_Temp = BuchungsgarantieKategorie_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                            // An inactive or missing date entry leaves the mode from the defaults
                            // or the Stornofrist loop.
                            if (Aktiv_Temp != null && Aktiv_Temp.bAktiv)
                            {
                                //BuchungsartAnzahlung
                                if (iEnumBuchungsgarantie == EnumBuchungsgarantie.Anzahlung)
                                {
                                    if (enumHoteltyp == EnumHoteltyp.City)
                                    {
                                        HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.reservationMode = "guaranteed";
                                    }
                                    else
                                    {
                                        HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.reservationMode = "guaranteed";
                                    }
                                }
                                //BuchungsartKreditkarte
                                else
                                {
                                    if (enumHoteltyp == EnumHoteltyp.City)
                                    {
                                        HRSHSVRateSaveRequest_Temp.rate.tradeShowRateExtension.reservationMode = "guaranteedCreditCard";
                                    }
                                    else
                                    {
                                        HRSHSVRateSaveRequest_Temp.rate.seasonRateExtension.reservationMode = "guaranteedCreditCard";
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A missing target extension, for example a season request with a City hotel type,
                // ends here after the defaults could not be written.
                o_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                o_Functions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }
        }
        #endregion

        #region Get_All_Buchungstage
        /// <summary>
        /// Fills reservableDays of the hotDeal extension for the Monday-to-Sunday week containing
        /// DateTime_Temp, asking Get_StatusBuchungstag for each date. Without HotDeal_Temp or its
        /// L_Z, reservableDays keeps the empty object Create_Request gave it. Only the hotDeal
        /// extension is touched, so it must exist before the call; Create_Request calls this only
        /// in the HotDeal branch.
        /// </summary>
        private void Get_Buchungstage(ref WebReferences.WebService_HRS.HRSHSVRateSaveRequest HRSHSVRateSaveRequest_Temp, HotDeal HotDeal_Temp, DateTime DateTime_Temp, string sHotelId)
        {
            Functions o_Functions = new Functions();
            try
            {
                // This null check is what makes the missing null check in Get_StatusBuchungstag
                // hold, since that method is only called from this switch.
                if (HotDeal_Temp != null && HotDeal_Temp.L_Z != null)
                {
                    // Same weekday-to-date mapping as in Get_Anreisetage: Sunday is the last day,
                    // so for a Sunday monday lies 6 days back.
                    switch (DateTime_Temp.DayOfWeek)
                    {
                        //Sonntag
                        case DayOfWeek.Sunday:
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.monday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.Subtract(new TimeSpan(6, 0, 0, 0)).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.tuesday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.Subtract(new TimeSpan(5, 0, 0, 0)).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.wednesday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.Subtract(new TimeSpan(4, 0, 0, 0)).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.thursday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.Subtract(new TimeSpan(3, 0, 0, 0)).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.friday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.Subtract(new TimeSpan(2, 0, 0, 0)).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.saturday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.sunday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.Date, sHotelId);
                            break;

                        //Montag
                        case DayOfWeek.Monday:
                            // Monday case: all reservable slots from the date up to 6 days later.
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.monday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.tuesday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.AddDays(1).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.wednesday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.AddDays(2).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.thursday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.AddDays(3).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.friday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.AddDays(4).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.saturday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.AddDays(5).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.sunday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.AddDays(6).Date, sHotelId);
                            break;

                        //Dienstag
                        case DayOfWeek.Tuesday:
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.monday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.tuesday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.wednesday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.AddDays(1).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.thursday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.AddDays(2).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.friday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.AddDays(3).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.saturday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.AddDays(4).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.sunday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.AddDays(5).Date, sHotelId);
                            break;

                        //Mittwoch
                        case DayOfWeek.Wednesday:
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.monday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.Subtract(new TimeSpan(2, 0, 0, 0)).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.tuesday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.wednesday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.thursday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.AddDays(1).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.friday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.AddDays(2).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.saturday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.AddDays(3).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.sunday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.AddDays(4).Date, sHotelId);
                            break;

                        //Donnerstag
                        case DayOfWeek.Thursday:
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.monday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.Subtract(new TimeSpan(3, 0, 0, 0)).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.tuesday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.Subtract(new TimeSpan(2, 0, 0, 0)).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.wednesday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.thursday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.friday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.AddDays(1).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.saturday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.AddDays(2).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.sunday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.AddDays(3).Date, sHotelId);
                            break;

                        //Freitag
                        case DayOfWeek.Friday:
                            // For a Friday the week runs from 4 days back to 2 days ahead.
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.monday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.Subtract(new TimeSpan(4, 0, 0, 0)).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.tuesday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.Subtract(new TimeSpan(3, 0, 0, 0)).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.wednesday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.Subtract(new TimeSpan(2, 0, 0, 0)).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.thursday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.friday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.saturday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.AddDays(1).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.sunday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.AddDays(2).Date, sHotelId);
                            break;

                        //Samstag
                        case DayOfWeek.Saturday:
                            // For a Saturday monday is 5 days back and sunday 1 day ahead.
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.monday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.Subtract(new TimeSpan(5, 0, 0, 0)).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.tuesday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.Subtract(new TimeSpan(4, 0, 0, 0)).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.wednesday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.Subtract(new TimeSpan(3, 0, 0, 0)).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.thursday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.Subtract(new TimeSpan(2, 0, 0, 0)).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.friday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.saturday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.Date, sHotelId);
                            HRSHSVRateSaveRequest_Temp.rate.hotDealRateExtension.reservableDays.sunday = Get_StatusBuchungstag(HotDeal_Temp, DateTime_Temp.AddDays(1).Date, sHotelId);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                o_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                o_Functions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }
        }
        /// <summary>
        /// Returns bAktiv of the entry for the given date, not inverted as in Get_StatusAnreisetag.
        /// The year entry is chosen by the date's own year, so a week crossing into another year
        /// simply reads that year's L_Z entry. No year entry, no date entry or an error gives
        /// false.
        /// </summary>
        private Boolean Get_StatusBuchungstag(HotDeal HotDeal_Temp, DateTime DateTime_Anreisetag, string sHotelId)
        {
            Functions o_Functions = new Functions();
            try
            {
                // HotDeal_Temp and its L_Z are not null-checked here; Get_Buchungstage checks both
                // before calling.
                Zulassen Zulassen_Temp = HotDeal_Temp.L_Z.FirstOrDefault(o => o.iJahr == DateTime_Anreisetag.Year);
                if (Zulassen_Temp != null && Zulassen_Temp.L_A != null)
                {
                    // Date-only comparison; the first entry for the date wins.
                    Aktiv Aktiv_Temp = Zulassen_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Anreisetag.Date);
                    if (Aktiv_Temp != null)
                    {
                        // Returned as stored, so bAktiv true makes the weekday reservable.
                        return Aktiv_Temp.bAktiv;
                    }
                }
                // A missing year or date makes that weekday not reservable.
                return false;
            }
            catch (Exception e)
            {
                o_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                o_Functions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                // An error also yields false, so the weekday is sent as not reservable while the
                // error is reported.
                return false;
            }
        }
        #endregion
    }
}
