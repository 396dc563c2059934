/*
 * Builds and posts one OTA rate amount notification for a hotel, with prices, child prices,
 * minimum stays and arrival and departure days for each room category, from today to the end of
 * the year after next. Send_DatenKomplett loads the categories, settings, price lists and
 * restriction calendars. It then walks each category and year day by day: Get_Preis and
 * Get_Kinderpreis fill each day's guest amounts, and Check_Daten decides whether the day extends
 * the open date range or starts a new message. Get_Mindestaufenthalt, Get_Anreisetage and
 * Get_Abreisetage compress their per-date values into runs and append them through Add_Zeitraum,
 * using rates from Get_RateMindestaufenthalt or Get_RateTage. After each category is handled, the
 * shared request object is serialized, posted and logged.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Reflection;
using System.Linq;

using System.Web;

using System.Security.Cryptography;

using System.Xml.Serialization;
using System.Drawing.Imaging;


using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;

using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;


namespace IxneDex.BusinessLayer.Connect.Channelmanager.Cultuzz
{
    using Allgemein = global::IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
    using Cultuzz = global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Cultuzz;
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;

    #region OTA_HotelRateAmountNotifRQFunctions
    public partial class OTA_HotelRateAmountNotifRQFunctions
    {
        #region Constructor
        /// <summary>
        /// Holds no state. Every method creates the helper objects it needs, so instances can be
        /// created freely.
        /// </summary>
        public OTA_HotelRateAmountNotifRQFunctions() { }
        #endregion

        #region public void Send_DatenKomplett(string sHotelId)
        /// <summary>
        /// Sends the complete data for one hotel in one pass. Nothing is built unless the hotel id
        /// passes Check_HotelId, the connection is active, and prices or minimum stays are enabled.
        /// Errors are logged, mailed and then rethrown, so the caller sees every failure.
        /// </summary>
        public void Send_DatenKomplett(string sHotelId)
        {
            // Created before the try so the catch block can use the same helper for logging and
            // mail.
            Functions Functions_Temp = new Functions();
            try
            {
                String sRequest = "";
                String sResponse = "";

                CultuzzFunctions CultuzzFunctions_Temp = new CultuzzFunctions();

                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                AllgemeinFunctions AllgemeinFunctions_Temp = new AllgemeinFunctions();
                KinderpreisstufenFunctions KinderpreisstufenFunctions_Temp = new KinderpreisstufenFunctions();
                PreiseFunctions PreiseFunctions_Temp = new PreiseFunctions();
                MindestaufenthaltFunctions MindestaufenthaltFunctions_Temp = new MindestaufenthaltFunctions();
                AnreisetageFunctions AnreisetageFunctions_Temp = new AnreisetageFunctions();
                AbreisetageFunctions AbreisetageFunctions_Temp = new AbreisetageFunctions();

                // All of these lookups run before the checks below, so they happen even when the
                // connection turns out to be inactive or disabled.
                List<Kategorie> List_Kategorien_Temp = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false);

                Allgemein Allgemein_Temp = AllgemeinFunctions_Temp.Get_Allgemein(sHotelId);

                // Connection settings for the "Connect" context. Its flags decide which parts go
                // into the request, its hotel id fills the requestor and hotel code, and its
                // surcharge feeds Get_PreisMitAufpreis.
                Cultuzz Cultuzz_Temp = CultuzzFunctions_Temp.Get_Cultuzz(sHotelId, "Connect");
                List<Kinderpreisstufen> List_Kinderpreisstufen_Temp = KinderpreisstufenFunctions_Temp.Get_Kinderpreisstufenliste(sHotelId);

                // If this check fails, sResponse stays empty, so the method ends without sending
                // and without a support mail.
                if (Functions_Temp.Check_HotelId(sHotelId) == true && Cultuzz_Temp.bAktiv == true)
                {
                    // Arrival and departure days alone do not start a send. They are only added
                    // further down, inside this branch, when prices or minimum stays are also
                    // enabled.
                    if (Cultuzz_Temp.bPreise == true || Cultuzz_Temp.bMindestaufenthalt == true)
                    {
                        // EUR is the initial value, so any currency not handled by the four cases
                        // below is sent as EUR.
                        String sWaehrung = "EUR";
                        switch (Allgemein_Temp.enumWaehrung)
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
                        }

                        // One request envelope is shared by all categories and years. The
                        // timestamp is UTC in round-trip format, and the connection's hotel id is
                        // used both as the requestor id and as the hotel code of the message list.
                        OTA_HotelRateAmountNotifRQ.Preise Preise_Temp = new OTA_HotelRateAmountNotifRQ.Preise
                        {
                            sTimeStamp = DateTime.UtcNow.ToString("o"),
                            sTarget = "Production",
                            sVersion = "1.0",

                            POS = new OTA_HotelRateAmountNotifRQ.POS
                            {
                                Source = new OTA_HotelRateAmountNotifRQ.Source
                                {
                                    sAgentSine = "13",
                                    sAgentDutyCode = "AGENT_DUTY_CODE_PLACEHOLDER",
                                    RequestorID = new OTA_HotelRateAmountNotifRQ.RequestorID
                                    {
                                        sID = Cultuzz_Temp.sHotelIdCultuzz,
                                        sIDContext = "CLTZ",
                                        sType = "10"
                                    },
                                    BookingChannel = new OTA_HotelRateAmountNotifRQ.BookingChannel
                                    {
                                        sType = "4"
                                    }
                                }
                            },
                            RateAmountMessages = new OTA_HotelRateAmountNotifRQ.RateAmountMessages
                            {
                                sHotelCode = Cultuzz_Temp.sHotelIdCultuzz
                            }
                        };

                        // Categories are handled in the order Get_Kategorieliste returns them.
                        // Each handled category adds its messages to the same request object.
                        for (int i = 0; i < List_Kategorien_Temp.Count; i++)
                        {
                            // Resolves the room code to send for this category. It becomes the
                            // InvCode of every price and restriction message built for the
                            // category.
                            String sMapping = Functions_Temp.Get_MappingSystem(sHotelId, List_Kategorien_Temp[i].Id, List_Kategorien_Temp[i].sMapping, "CULTUZZ", "KATEGORIE_ID", Cultuzz_Temp.Id.ToString());

                            // When the resolved code equals the category's own mapping value, the
                            // whole category is left out and no request is posted for it.
                            if (sMapping != List_Kategorien_Temp[i].sMapping)
                            {
                                DateTime DateTime_Now_Temp = DateTime.Now;
                                // Covers three calendar years: a run in year Y handles Y, Y+1 and
                                // Y+2. The upper bound reads DateTime.Now again on each pass.
                                for (int iJahr = DateTime_Now_Temp.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                                {
                                    // Holds the open run. The message created here is replaced on
                                    // the first day of the loop below before it is compared or
                                    // added.
                                    OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Neu = new OTA_HotelRateAmountNotifRQ.RateAmountMessage
                                    {

                                    };

                                    // In the current year the range starts today, so past days are
                                    // never sent. Later years start on 1 January. The day loop
                                    // uses only the date part of this value.
                                    DateTime DateTime_Start = DateTime.Now;
                                    if (iJahr != DateTime.Now.Year)
                                    {
                                        DateTime_Start = new DateTime(iJahr, 1, 1);
                                    }

                                    // Prices, minimum stays, arrival days and departure days are
                                    // loaded once per year. All days of that year and the three
                                    // restriction helpers below share them.
                                    Preisliste Preisliste_Kategorie = PreiseFunctions_Temp.Get_Preiseliste(sHotelId, "Connect", iJahr);
                                    Mindestaufenthalt Mindestaufenthalt_Temp = MindestaufenthaltFunctions_Temp.Get_Mindestaufenthalt(sHotelId, "Connect", iJahr);
                                    Anreisetage Anreisetage_Temp = AnreisetageFunctions_Temp.Get_Anreisetage(iJahr, sHotelId, "Connect");
                                    Abreisetage Abreisetage_Temp = AbreisetageFunctions_Temp.Get_Abreisetage(iJahr, sHotelId, "Connect");

                                    // Builds one message per day, from the start date through 31
                                    // December inclusive. Consecutive equal days are then folded
                                    // into the open run.
                                    for (DateTime DateTime_Temp = DateTime_Start.Date; DateTime_Temp <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                    {
                                        // Start and end are the same single day here. Merging
                                        // later moves only sEnd of the open run and keeps its
                                        // start.
                                        OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Temp = new OTA_HotelRateAmountNotifRQ.RateAmountMessage
                                        {
                                            StatusApplicationControl = new OTA_HotelRateAmountNotifRQ.StatusApplicationControl
                                            {
                                                sStart = DateTime_Temp.ToString("yyyy-MM-dd"),
                                                sEnd = DateTime_Temp.ToString("yyyy-MM-dd"),
                                                sInvCode = sMapping,
                                                sRatePlanType = "13",
                                                sIsRoom = "1",
                                                sOverride = "1"
                                            }
                                        };

                                        // All weekday flags are True, so a price rate applies to
                                        // every weekday. The guest amount list starts empty and is
                                        // filled by the two price helpers.
                                        OTA_HotelRateAmountNotifRQ.Rate Rate_Temp = new OTA_HotelRateAmountNotifRQ.Rate
                                        {
                                            List_BaseByGuestAmt = new List<OTA_HotelRateAmountNotifRQ.BaseByGuestAmt>(),
                                            sMon = "True",
                                            sTue = "True",
                                            sWeds = "True",
                                            sThur = "True",
                                            sFri = "True",
                                            sSat = "True",
                                            sSun = "True"
                                        };

                                        // With prices disabled the day message keeps an empty rate
                                        // list. Check_Daten then finds every day equal, so each
                                        // year becomes a single message without rates.
                                        if (Cultuzz_Temp.bPreise == true)
                                        {
                                            // Adult or per-room amounts are added first and child
                                            // amounts after them. This keeps a fixed order for the
                                            // position-by-position comparison in Check_Daten.
                                            Get_Preis(ref Rate_Temp, Preisliste_Kategorie, List_Kategorien_Temp[i].Id, DateTime_Temp, List_Kategorien_Temp[i].iMin, List_Kategorien_Temp[i].iMax, sHotelId, sWaehrung, Cultuzz_Temp);
                                            Get_Kinderpreis(ref Rate_Temp, Preisliste_Kategorie, List_Kategorien_Temp[i].Id, DateTime_Temp, List_Kinderpreisstufen_Temp, sHotelId, sWaehrung, Cultuzz_Temp);
                                            // The rate is added even when no price was found for
                                            // the day. An empty amount list merges only with other
                                            // days that also have none.
                                            RateAmountMessage_Temp.List_Rate.Add(Rate_Temp);
                                        }

                                        // The first day opens the current run, and each later day
                                        // is compared with it through its rates.
                                        if (DateTime_Temp == DateTime_Start.Date)
                                        {
                                            // The first day's message opens the run but is not
                                            // added yet. It is added when a different day closes
                                            // it or when the year ends.
                                            RateAmountMessage_Neu = RateAmountMessage_Temp;
                                        }
                                        else if (DateTime_Temp == new DateTime(iJahr, 12, 31))
                                        {
                                            // The loop ends after 31 December, so the open run
                                            // must be closed here. An equal last day widens the
                                            // run and adds it. Otherwise the last day and the run
                                            // are both added as separate messages.
                                            if (Check_Daten(sHotelId, RateAmountMessage_Neu, RateAmountMessage_Temp) == true)
                                            {
                                                RateAmountMessage_Neu.StatusApplicationControl.sEnd = DateTime_Temp.ToString("yyyy-MM-dd");
                                                Preise_Temp.RateAmountMessages.List_RateAmountMessage.Add(RateAmountMessage_Neu);
                                            }
                                            else
                                            {
                                                Preise_Temp.RateAmountMessages.List_RateAmountMessage.Add(RateAmountMessage_Temp);
                                                Preise_Temp.RateAmountMessages.List_RateAmountMessage.Add(RateAmountMessage_Neu);
                                            }
                                        }
                                        else
                                        {
                                            // A day equal to the open run only moves the run's end
                                            // date. The day's own message is discarded.
                                            if (Check_Daten(sHotelId, RateAmountMessage_Neu, RateAmountMessage_Temp) == true)
                                            {
                                                RateAmountMessage_Neu.StatusApplicationControl.sEnd = DateTime_Temp.ToString("yyyy-MM-dd");
                                            }
                                            else
                                            {
                                                // A different day closes the run, which goes into
                                                // the request, and this day's message opens the next
                                                // run. For example, rates A, A, B on days 1 to 3
                                                // give one message for days 1 to 2 and a new run
                                                // from day 3.
                                                Preise_Temp.RateAmountMessages.List_RateAmountMessage.Add(RateAmountMessage_Neu);
                                                RateAmountMessage_Neu = RateAmountMessage_Temp;
                                            }
                                        }
                                    }

                                    // Restriction ranges are appended after all price messages of
                                    // the year. They are separate messages for the same room code
                                    // and are never merged into the price messages.
                                    if (Cultuzz_Temp.bMindestaufenthalt == true)
                                    {
                                        Get_Mindestaufenthalt(ref Preise_Temp, Mindestaufenthalt_Temp, List_Kategorien_Temp[i].Id, iJahr, sHotelId, sMapping);
                                    }

                                    // Arrival flags are added for the same category, year and room
                                    // code as the minimum stays, independently of them.
                                    if (Cultuzz_Temp.bAnreise == true)
                                    {
                                        Get_Anreisetage(ref Preise_Temp, Anreisetage_Temp, List_Kategorien_Temp[i].Id, iJahr, sHotelId, sMapping);
                                    }

                                    // Departure flags follow the same pattern, each run being its
                                    // own message.
                                    if (Cultuzz_Temp.bAbreise == true)
                                    {
                                        Get_Abreisetage(ref Preise_Temp, Abreisetage_Temp, List_Kategorien_Temp[i].Id, iJahr, sHotelId, sMapping);
                                    }
                                }

                                // Registering an empty prefix for the empty namespace stops
                                // XmlSerializer from writing its default xsi and xsd namespace
                                // declarations on the root element.
                                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                                ns.Add(String.Empty, String.Empty);
                                XmlSerializer xmlSerializer = new XmlSerializer(typeof(OTA_HotelRateAmountNotifRQ.Preise));
                                // Serialized as UTF-8 by the shared helper. sRequest keeps the
                                // full text for logging and for the support mail.
                                sRequest = Functions_Temp.Get_ResponseXml(xmlSerializer, Preise_Temp, ns, "UTF-8");

                                // The posted body is the serialized text without its first 39
                                // characters. The logged request still contains them.
                                sResponse = Functions_Temp.Send_Request(
                                    "https://cultswitch.cultuzz.de:8443/cultswitch/processOTA",
                                    sRequest.Substring(39),
                                    "",
                                    "",
                                    "text/xml",
                                    false,
                                    null,
                                    "POST",
                                    "",
                                    null,
                                    false);

                                // Request and response are logged after every post, whether or not
                                // the response reports success.
                                Functions_Temp.Write_ProtokollWebservice("Connect", sRequest, "OTA_HotelRateAmountNotifRQ", "https://cultswitch.cultuzz.de:8443/cultswitch/processOTA Request", sHotelId, "Cultuzz");
                                Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelRateAmountNotifRQ", "https://cultswitch.cultuzz.de:8443/cultswitch/processOTA Response", sHotelId, "Cultuzz");
                            }
                        }
                    }
                }

                // sResponse holds the response of the last request posted. It is empty when
                // nothing was sent, and in that case no support mail is written.
                if (String.IsNullOrWhiteSpace(sResponse) == false)
                {
                    // Both words are checked case-insensitively through ToUpper. A response counts
                    // as failed when SUCCESS is missing or ERROR appears anywhere, and only then
                    // is the support mail written.
                    if (sResponse.ToUpper().Contains("SUCCESS") == false || sResponse.ToUpper().Contains("ERROR") == true)
                    {
                        Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequest, sResponse, "Cultuzz", "");
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the class, method name, message and stack trace, mails the same details,
                // then rethrows so callers still see the exception.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion

        #region private bool Check_Daten(string sHotelId, OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Alt, OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Neu)
        /// <summary>
        /// Returns true when two messages carry the same restrictions and guest amounts, meaning
        /// they can share one date range. Dates are not compared; different room codes differ.
        /// </summary>
        private bool Check_Daten(string sHotelId, OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Alt, OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Neu)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                // Messages for different room codes never merge. This also keeps sorted change
                // lists from joining neighbours that belong to different rooms.
                if (RateAmountMessage_Alt.StatusApplicationControl.sInvCode != RateAmountMessage_Neu.StatusApplicationControl.sInvCode)
                {
                    return false;
                }

                // If either rate list is null, no rates are compared and the messages count as
                // equal.
                if (RateAmountMessage_Alt.List_Rate != null && RateAmountMessage_Neu.List_Rate != null)
                {
                    // Rates are compared by position, so equal messages must list their rates in
                    // the same order.
                    for (int i = 0; i < RateAmountMessage_Alt.List_Rate.Count; i++)
                    {
                        // A second message with fewer rates than the first counts as different.
                        if (RateAmountMessage_Neu.List_Rate.Count > i)
                        {
                            // Stay limits are compared as strings. Both being null counts as
                            // equal, which is the case for pure price rates.
                            if (RateAmountMessage_Alt.List_Rate[i].sMaxLos != RateAmountMessage_Neu.List_Rate[i].sMaxLos)
                            {
                                return false;
                            }

                            if (RateAmountMessage_Alt.List_Rate[i].sMinLos != RateAmountMessage_Neu.List_Rate[i].sMinLos)
                            {
                                return false;
                            }

                            // Arrival and departure flags are the same on all weekdays.
                            if (RateAmountMessage_Alt.List_Rate[i].sMon != RateAmountMessage_Neu.List_Rate[i].sMon)
                            {
                                return false;
                            }

                            // The names, such as LengthOfStay or ArrivalDays, are compared only
                            // when both rates carry a description.
                            if (RateAmountMessage_Alt.List_Rate[i].RateDescription != null && RateAmountMessage_Neu.List_Rate[i].RateDescription != null)
                            {
                                if (RateAmountMessage_Alt.List_Rate[i].RateDescription.sName != RateAmountMessage_Neu.List_Rate[i].RateDescription.sName)
                                {
                                    return false;
                                }
                            }

                            if (RateAmountMessage_Alt.List_Rate[i].List_BaseByGuestAmt != null && RateAmountMessage_Neu.List_Rate[i].List_BaseByGuestAmt != null)
                            {
                                // A day without prices does not merge with a day that has them.
                                if (RateAmountMessage_Alt.List_Rate[i].List_BaseByGuestAmt.Count != RateAmountMessage_Neu.List_Rate[i].List_BaseByGuestAmt.Count)
                                {
                                    return false;
                                }

                                for (int k = 0; k < RateAmountMessage_Alt.List_Rate[i].List_BaseByGuestAmt.Count; k++)
                                {
                                    if (RateAmountMessage_Neu.List_Rate[i].List_BaseByGuestAmt.Count > k)
                                    {
                                        // After Math.Round in the price helpers, amounts are whole
                                        // cents, so exact double comparison matches equal prices.
                                        if (RateAmountMessage_Alt.List_Rate[i].List_BaseByGuestAmt[k].dAmountAfterTax != RateAmountMessage_Neu.List_Rate[i].List_BaseByGuestAmt[k].dAmountAfterTax)
                                        {
                                            return false;
                                        }

                                        if (RateAmountMessage_Alt.List_Rate[i].List_BaseByGuestAmt[k].sNumberOfGuests != RateAmountMessage_Neu.List_Rate[i].List_BaseByGuestAmt[k].sNumberOfGuests)
                                        {
                                            return false;
                                        }

                                        if (RateAmountMessage_Alt.List_Rate[i].List_BaseByGuestAmt[k].sAgeQualifyingCode != RateAmountMessage_Neu.List_Rate[i].List_BaseByGuestAmt[k].sAgeQualifyingCode)
                                        {
                                            return false;
                                        }

                                        if (RateAmountMessage_Alt.List_Rate[i].List_BaseByGuestAmt[k].sMinAge != RateAmountMessage_Neu.List_Rate[i].List_BaseByGuestAmt[k].sMinAge)
                                        {
                                            return false;
                                        }

                                        if (RateAmountMessage_Alt.List_Rate[i].List_BaseByGuestAmt[k].sMaxAge != RateAmountMessage_Neu.List_Rate[i].List_BaseByGuestAmt[k].sMaxAge)
                                        {
                                            return false;
                                        }

                                        if (RateAmountMessage_Alt.List_Rate[i].List_BaseByGuestAmt[k].sCode != RateAmountMessage_Neu.List_Rate[i].List_BaseByGuestAmt[k].sCode)
                                        {
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                        else
                        { 
                            return false;
                        }

                    }
                }
                // No difference was found. This includes two messages whose rate lists are both
                // empty.
                return true;
            }
            catch (Exception ex)
            {
                // Logs the failure but does not mail it or rethrow. Returning false keeps the two
                // messages separate.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }
        #endregion

        #region private void Get_Preis(ref OTA_HotelRateAmountNotifRQ.Rate Rate_Temp, Preisliste Preisliste_Temp, Guid KategorieId, DateTime DateTime_Temp, int iBelegungMin, int iBelegungMax, string sHotelId, string sWaehrung, Cultuzz Cultuzz_Temp)
        /// <summary>
        /// Appends guest amounts for one category and day to Rate_Temp, one per occupancy from
        /// iBelegungMin to iBelegungMax. Occupancies or days without a stored price add nothing.
        /// Rate_Temp is passed by ref, but only its amount list is changed.
        /// </summary>
        private void Get_Preis(ref OTA_HotelRateAmountNotifRQ.Rate Rate_Temp, Preisliste Preisliste_Temp, Guid KategorieId, DateTime DateTime_Temp, int iBelegungMin, int iBelegungMax, string sHotelId, string sWaehrung, Cultuzz Cultuzz_Temp)
        {
            try
            {
                // A missing price list, or no entry for this category, leaves the amount list
                // unchanged.
                if (Preisliste_Temp != null && Preisliste_Temp.L_P != null)
                {
                    Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == KategorieId);

                    if (Preise_Temp != null && Preise_Temp.L_P != null)
                    {
                        // Per-person pricing stores one price series per occupancy. Any other
                        // price type is read from a single series that applies to every occupancy.
                        if (Preise_Temp.enumPreisArt == global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson)
                        {
                            // The occupancy range is inclusive. A category with minimum 1 and
                            // maximum 3 yields up to three amounts, for guest counts 1, 2 and 3.
                            for (int iBelegung = iBelegungMin; iBelegung <= iBelegungMax; iBelegung++)
                            {
                                Person Person_Temp = Preise_Temp.L_P.FirstOrDefault(o => o.iAnz == iBelegung);

                                if (Person_Temp != null && Person_Temp.L_PD != null)
                                {
                                    // Matches on the date part only, so a stored time of day does
                                    // not matter. If several entries share a date, the first one
                                    // wins.
                                    PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                    if (PreisDatum_Temp != null)
                                    {
                                        double dPreis_Temp = Get_PreisMitAufpreis(PreisDatum_Temp.dPreis, Cultuzz_Temp);

                                        // Amounts are sent in whole cents with two decimal places,
                                        // so 79.99 becomes 7999. Math.Round rounds halves to even,
                                        // so a result of 8856.5 becomes 8856.
                                        Rate_Temp.List_BaseByGuestAmt.Add(new OTA_HotelRateAmountNotifRQ.BaseByGuestAmt
                                        {
                                            dAmountAfterTax = Math.Round(dPreis_Temp * 100),
                                            sCurrencyCode = sWaehrung,
                                            sDecimalPlaces = "2",
                                            sNumberOfGuests = iBelegung.ToString(),
                                            sAgeQualifyingCode = "10",
                                            sCode = "PP",
                                            sType = "50"
                                        });
                                    }
                                }
                            }
                        }
                        else
                        {
                            // For prices that are not per person, this code looks up the entry
                            // whose occupancy key is -1.
                            Person Person_Temp = Preise_Temp.L_P.FirstOrDefault(o => o.iAnz == -1);

                            if (Person_Temp != null && Person_Temp.L_PD != null)
                            {
                                PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                if (PreisDatum_Temp != null)
                                {
                                    // The surcharge is applied once, and the result is reused for
                                    // every occupancy below. For example, 100 with a 10 percent
                                    // surcharge gives three amounts of 11000 for guest counts 1 to
                                    // 3.
                                    double dPreis_Temp = Get_PreisMitAufpreis(PreisDatum_Temp.dPreis, Cultuzz_Temp);

                                    for (int iBelegung = iBelegungMin; iBelegung <= iBelegungMax; iBelegung++)
                                    {
                                        // Every occupancy gets the same price, surcharge included.
                                        Rate_Temp.List_BaseByGuestAmt.Add(new OTA_HotelRateAmountNotifRQ.BaseByGuestAmt
                                        {
                                            dAmountAfterTax = Math.Round(dPreis_Temp * 100),
                                            sCurrencyCode = sWaehrung,
                                            sDecimalPlaces = "2",
                                            sNumberOfGuests = iBelegung.ToString(),
                                            sAgeQualifyingCode = "10",
                                            sCode = "PP",
                                            sType = "50"
                                        });
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs and mails here, then rethrows, so the error also reaches the catch block of
                // Send_DatenKomplett, which logs and mails it again.
                Functions Functions_Temp = new Functions();
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion

        #region private void Get_Kinderpreis(ref OTA_HotelRateAmountNotifRQ.Rate Rate_Temp, Preisliste Preisliste_Temp, Guid KategorieId, DateTime DateTime_Temp, List<Kinderpreisstufen> List_Kinderpreisstufen, string sHotelId, string sWaehrung, Cultuzz Cultuzz_Temp)
        /// <summary>
        /// Appends one child amount to Rate_Temp for each child price stage that has a price on the
        /// given day. The amounts go after the adult amounts Get_Preis added.
        /// </summary>
        private void Get_Kinderpreis(ref OTA_HotelRateAmountNotifRQ.Rate Rate_Temp, Preisliste Preisliste_Temp, Guid KategorieId, DateTime DateTime_Temp, List<Kinderpreisstufen> List_Kinderpreisstufen, string sHotelId, string sWaehrung, Cultuzz Cultuzz_Temp)
        {
            try
            {
                if (Preisliste_Temp != null && List_Kinderpreisstufen != null && Preisliste_Temp.L_P != null)
                {
                    Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == KategorieId);

                    // Categories not priced per person get no child amounts, even if they have
                    // stages stored.
                    if (Preise_Temp != null && Preise_Temp.L_Kps != null && Preise_Temp.enumPreisArt == global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson)
                    {
                        // Stages are taken in the order of the hotel's stage list, which fixes
                        // their position in the amount list that Check_Daten compares.
                        for (int i = 0; i < List_Kinderpreisstufen.Count; i++)
                        {
                            // The category's stage entry is found through the hotel stage's Id.
                            // Stages with no entry for this category are skipped.
                            Kinderpreisstufe Kinderpreisstufe_Temp = Preise_Temp.L_Kps.FirstOrDefault(o => o.KId == List_Kinderpreisstufen[i].Id);

                            if (Kinderpreisstufe_Temp != null && Kinderpreisstufe_Temp.L_PD != null)
                            {
                                PreisDatum PreisDatum_Temp = Kinderpreisstufe_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                if (PreisDatum_Temp != null)
                                {
                                    // Uses the same surcharge rule as adult prices, so a child
                                    // price of 30 with a fixed surcharge of 5 is sent as 3500.
                                    double dPreis_Temp = Get_PreisMitAufpreis(PreisDatum_Temp.dPreis, Cultuzz_Temp);

                                    // Each child amount counts one guest and carries the stage's
                                    // age range from iVon to iBis. Unlike adult amounts, it sets
                                    // no age qualifying code.
                                    Rate_Temp.List_BaseByGuestAmt.Add(new OTA_HotelRateAmountNotifRQ.BaseByGuestAmt
                                    {
                                        dAmountAfterTax = Math.Round(dPreis_Temp * 100),
                                        sCurrencyCode = sWaehrung,
                                        sDecimalPlaces = "2",
                                        sNumberOfGuests = "1",
                                        sMinAge = List_Kinderpreisstufen[i].iVon.ToString(),
                                        sMaxAge = List_Kinderpreisstufen[i].iBis.ToString(),
                                        sCode = "CD",
                                        sType = "50"
                                    });
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Functions Functions_Temp = new Functions();
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion

        #region private void Get_Mindestaufenthalt(ref OTA_HotelRateAmountNotifRQ.Preise Preise_Temp, Mindestaufenthalt Mindestaufenthalt_Temp, Guid KategorieId, int iJahr, string sHotelId, string sMapping)
        /// <summary>
        /// Compresses the year's per-date minimum stays for one category into runs of equal value.
        /// It appends one message per run, covering the same date range as the price loop in
        /// Send_DatenKomplett.
        /// </summary>
        private void Get_Mindestaufenthalt(ref OTA_HotelRateAmountNotifRQ.Preise Preise_Temp, Mindestaufenthalt Mindestaufenthalt_Temp, Guid KategorieId, int iJahr, string sHotelId, string sMapping)
        {
            try
            {
                // Uses the same start rule as the price loop: today in the current year, 1 January
                // in later years.
                DateTime DateTime_Start = DateTime.Now;
                if (iJahr != DateTime.Now.Year)
                {
                    DateTime_Start = new DateTime(iJahr, 1, 1);
                }

                if (Mindestaufenthalt_Temp != null && Mindestaufenthalt_Temp.L_MK != null)
                {
                    MindestaufenthaltKategorie MindestaufenthaltKategorie_Temp = Mindestaufenthalt_Temp.L_MK.FirstOrDefault(o => o.KId == KategorieId);

                    if (MindestaufenthaltKategorie_Temp != null && MindestaufenthaltKategorie_Temp.L_MD != null)
                    {
                        // iAnz stays 1 until the start day supplies a value. bGefunden records
                        // whether any date in the range had an entry at all.
                        int iAnz = 1;
                        bool bGefunden = false;

                        DateTime DateTime_Start_Intern = DateTime_Start;

                        for (DateTime DateTime_Temp = DateTime_Start.Date; DateTime_Temp <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                        {
                            // Dates without an entry do not break a run. They fall inside
                            // whichever run surrounds them.
                            MindestaufenthaltDatum MindestaufenthaltDatum = MindestaufenthaltKategorie_Temp.L_MD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                            if (MindestaufenthaltDatum != null)
                            {
                                bGefunden = true;
                                // Values below 1 are raised to 1 on the loaded entry itself, so
                                // zero or negative minimum stays are sent as 1.
                                if (MindestaufenthaltDatum.iAnz < 1)
                                {
                                    MindestaufenthaltDatum.iAnz = 1;
                                }

                                // Only an entry on the start day itself sets the first value. If
                                // the start day has none, the first run uses 1 until a different
                                // value appears.
                                if (DateTime_Temp.Date == DateTime_Start.Date)
                                {
                                    iAnz = MindestaufenthaltDatum.iAnz;
                                }
                                else if (MindestaufenthaltDatum.iAnz != iAnz)
                                {
                                    // A change closes the open run on the previous day. For
                                    // example, values 2, 2, 3 on days 1 to 3 send 2 for days 1 to
                                    // 2 and open a run with 3 from day 3.
                                    Add_Zeitraum(Preise_Temp, sMapping, DateTime_Start_Intern, DateTime_Temp.AddDays(-1), Get_RateMindestaufenthalt(iAnz));

                                    iAnz = MindestaufenthaltDatum.iAnz;
                                    // The new run starts on the changed day, and its value is what
                                    // later days are compared with.
                                    DateTime_Start_Intern = DateTime_Temp;
                                }
                            }
                        }

                        // The run still open at year end is sent up to 31 December.
                        if (bGefunden == true)
                        {
                            Add_Zeitraum(Preise_Temp, sMapping, DateTime_Start_Intern, new DateTime(iJahr, 12, 31), Get_RateMindestaufenthalt(iAnz));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Functions Functions_Temp = new Functions();
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion

        #region private void Get_Anreisetage(ref OTA_HotelRateAmountNotifRQ.Preise Preise_Temp, Anreisetage Anreisetage_Temp, Guid KategorieId, int iJahr, string sHotelId, string sMapping)
        /// <summary>
        /// Compresses the per-date arrival flags of one category into runs of equal flag. Each run
        /// is sent as an ArrivalDays rate with all weekdays set to that flag.
        /// </summary>
        private void Get_Anreisetage(ref OTA_HotelRateAmountNotifRQ.Preise Preise_Temp, Anreisetage Anreisetage_Temp, Guid KategorieId, int iJahr, string sHotelId, string sMapping)
        {
            try
            {
                // Uses the same start rule as the price loop, so only days from today onward are
                // sent in the current year.
                DateTime DateTime_Start = DateTime.Now;
                if (iJahr != DateTime.Now.Year)
                {
                    DateTime_Start = new DateTime(iJahr, 1, 1);
                }

                if (Anreisetage_Temp != null && Anreisetage_Temp.L_AnK != null)
                {
                    AnreisetageKategorie AnreisetageKategorie_Temp = Anreisetage_Temp.L_AnK.FirstOrDefault(o => o.KId == KategorieId);

                    if (AnreisetageKategorie_Temp != null && AnreisetageKategorie_Temp.L_A != null)
                    {
                        // Until the start day provides a value, the flag counts as false. For
                        // example, no entry on the start day and true from day 5 sends not allowed
                        // for the days before day 5.
                        bool bAktiv = false;
                        bool bGefunden = false;

                        DateTime DateTime_Start_Intern = DateTime_Start;

                        for (DateTime DateTime_Temp = DateTime_Start.Date; DateTime_Temp <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                        {
                            // Days without an entry keep the flag of the surrounding run.
                            Aktiv Aktiv_Temp = AnreisetageKategorie_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                            if (Aktiv_Temp != null)
                            {
                                bGefunden = true;

                                if (DateTime_Temp.Date == DateTime_Start.Date)
                                {
                                    bAktiv = Aktiv_Temp.bAktiv;
                                }
                                else if (Aktiv_Temp.bAktiv != bAktiv)
                                {
                                    // A changed flag closes the run on the previous day. For
                                    // example, true, true, false on days 1 to 3 sends allowed for
                                    // days 1 to 2 and opens a not-allowed run on day 3.
                                    Add_Zeitraum(Preise_Temp, sMapping, DateTime_Start_Intern, DateTime_Temp.AddDays(-1), Get_RateTage("ArrivalDays", bAktiv));

                                    bAktiv = Aktiv_Temp.bAktiv;
                                    DateTime_Start_Intern = DateTime_Temp;
                                }
                            }
                        }

                        // The run still open at year end is sent up to 31 December.
                        if (bGefunden == true)
                        {
                            Add_Zeitraum(Preise_Temp, sMapping, DateTime_Start_Intern, new DateTime(iJahr, 12, 31), Get_RateTage("ArrivalDays", bAktiv));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Functions Functions_Temp = new Functions();
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion

        #region private void Get_Abreisetage(ref OTA_HotelRateAmountNotifRQ.Preise Preise_Temp, Abreisetage Abreisetage_Temp, Guid KategorieId, int iJahr, string sHotelId, string sMapping)
        /// <summary>
        /// Does the same as Get_Anreisetage for the per-date departure flags, sending each run as a
        /// DepartureDays rate.
        /// </summary>
        private void Get_Abreisetage(ref OTA_HotelRateAmountNotifRQ.Preise Preise_Temp, Abreisetage Abreisetage_Temp, Guid KategorieId, int iJahr, string sHotelId, string sMapping)
        {
            try
            {
                // The start is today in the current year and 1 January otherwise, so the ranges
                // line up with the price messages.
                DateTime DateTime_Start = DateTime.Now;
                if (iJahr != DateTime.Now.Year)
                {
                    DateTime_Start = new DateTime(iJahr, 1, 1);
                }

                if (Abreisetage_Temp != null && Abreisetage_Temp.L_AbK != null)
                {
                    AbreisetageKategorie AbreisetageKategorie_Temp = Abreisetage_Temp.L_AbK.FirstOrDefault(o => o.KId == KategorieId);

                    if (AbreisetageKategorie_Temp != null && AbreisetageKategorie_Temp.L_A != null)
                    {
                        // The flag counts as false until the start day supplies one, so days
                        // before the first differing entry are sent as not allowed.
                        bool bAktiv = false;
                        bool bGefunden = false;

                        DateTime DateTime_Start_Intern = DateTime_Start;

                        for (DateTime DateTime_Temp = DateTime_Start.Date; DateTime_Temp <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                        {
                            // The first entry for a date wins. Dates without one do not end the
                            // open run.
                            Aktiv Aktiv_Temp = AbreisetageKategorie_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                            if (Aktiv_Temp != null)
                            {
                                bGefunden = true;

                                if (DateTime_Temp.Date == DateTime_Start.Date)
                                {
                                    bAktiv = Aktiv_Temp.bAktiv;
                                }
                                else if (Aktiv_Temp.bAktiv != bAktiv)
                                {
                                    // A changed flag closes the run on the day before, and the
                                    // message goes out as DepartureDays with the previous flag.
                                    Add_Zeitraum(Preise_Temp, sMapping, DateTime_Start_Intern, DateTime_Temp.AddDays(-1), Get_RateTage("DepartureDays", bAktiv));

                                    bAktiv = Aktiv_Temp.bAktiv;
                                    DateTime_Start_Intern = DateTime_Temp;
                                }
                            }
                        }

                        // The run still open at year end is sent up to 31 December.
                        if (bGefunden == true)
                        {
                            Add_Zeitraum(Preise_Temp, sMapping, DateTime_Start_Intern, new DateTime(iJahr, 12, 31), Get_RateTage("DepartureDays", bAktiv));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Functions Functions_Temp = new Functions();
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion

        #region private double Get_PreisMitAufpreis(double dPreis, Cultuzz Cultuzz_Temp)
        /// <summary>
        /// The price with the connection's surcharge, as an amount or a percentage. The surcharge
        /// applies only to positive prices, so a zero price stays zero. Example with 10 as a
        /// percentage: 80 + 80/100*10 = 88.
        /// </summary>
        private double Get_PreisMitAufpreis(double dPreis, Cultuzz Cultuzz_Temp)
        {
            // A surcharge of zero or less, or a price of zero or less, returns the price
            // unchanged.
            if (Cultuzz_Temp.dAufpreis > 0 && dPreis > 0)
            {
                // Betrag adds the surcharge as a fixed amount, so 80 with 10 gives 90. Any other
                // type is taken as a percentage.
                if (Cultuzz_Temp.enumPreisart == EnumPreisart.Betrag)
                {
                    return dPreis + Cultuzz_Temp.dAufpreis;
                }
                return dPreis + ((dPreis / 100) * Cultuzz_Temp.dAufpreis);
            }
            return dPreis;
        }
        #endregion

        #region private void Add_Zeitraum(OTA_HotelRateAmountNotifRQ.Preise Preise_Temp, string sMapping, DateTime DateTime_Von, DateTime DateTime_Bis, OTA_HotelRateAmountNotifRQ.Rate Rate_Temp)
        /// <summary>
        /// Adds one message for the room code from DateTime_Von to DateTime_Bis that carries
        /// Rate_Temp. Minimum stays, arrival days and departure days send each range with it.
        /// </summary>
        private void Add_Zeitraum(OTA_HotelRateAmountNotifRQ.Preise Preise_Temp, string sMapping, DateTime DateTime_Von, DateTime DateTime_Bis, OTA_HotelRateAmountNotifRQ.Rate Rate_Temp)
        {
            // Dates are written as yyyy-MM-dd like the day messages, so the time part of a start
            // taken from DateTime.Now is dropped.
            OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Temp = new OTA_HotelRateAmountNotifRQ.RateAmountMessage
            {
                StatusApplicationControl = new OTA_HotelRateAmountNotifRQ.StatusApplicationControl
                {
                    sStart = DateTime_Von.ToString("yyyy-MM-dd"),
                    sEnd = DateTime_Bis.ToString("yyyy-MM-dd"),
                    sInvCode = sMapping,
                    sRatePlanType = "13",
                    sIsRoom = "1",
                    sOverride = "1"
                }
            };

            // Each range message carries exactly one rate.
            RateAmountMessage_Temp.List_Rate.Add(Rate_Temp);

            // Appended at the end of the shared list. It is not merged with neighbouring messages.
            Preise_Temp.RateAmountMessages.List_RateAmountMessage.Add(RateAmountMessage_Temp);
        }
        #endregion

        #region private OTA_HotelRateAmountNotifRQ.Rate Get_RateMindestaufenthalt(int iAnz)
        /// <summary>
        /// The minimum stay iAnz on every weekday, with no maximum (999).
        /// </summary>
        private OTA_HotelRateAmountNotifRQ.Rate Get_RateMindestaufenthalt(int iAnz)
        {
            // The weekday flags are all True, so the minimum stay applies on every weekday.
            return new OTA_HotelRateAmountNotifRQ.Rate
            {
                RateDescription = new OTA_HotelRateAmountNotifRQ.RateDescription
                {
                    sName = "LengthOfStay"
                },
                sMon = "True",
                sTue = "True",
                sWeds = "True",
                sThur = "True",
                sFri = "True",
                sSat = "True",
                sSun = "True",
                sMinLos = iAnz.ToString(),
                sMaxLos = "999"
            };
        }
        #endregion

        #region private OTA_HotelRateAmountNotifRQ.Rate Get_RateTage(string sName, bool bAktiv)
        /// <summary>
        /// Arrival or departure days (sName) allowed or not. All seven weekdays get the same flag,
        /// because the rule is stored per date, not per weekday.
        /// </summary>
        private OTA_HotelRateAmountNotifRQ.Rate Get_RateTage(string sName, bool bAktiv)
        {
            // The flags are the strings True and False, the same spelling the price rates use for
            // weekdays.
            String sMonTueWeThFrSaSu = "False";
            if (bAktiv == true)
            {
                sMonTueWeThFrSaSu = "True";
            }

            return new OTA_HotelRateAmountNotifRQ.Rate
            {
                RateDescription = new OTA_HotelRateAmountNotifRQ.RateDescription
                {
                    sName = sName
                },
                sMon = sMonTueWeThFrSaSu,
                sTue = sMonTueWeThFrSaSu,
                sWeds = sMonTueWeThFrSaSu,
                sThur = sMonTueWeThFrSaSu,
                sFri = sMonTueWeThFrSaSu,
                sSat = sMonTueWeThFrSaSu,
                sSun = sMonTueWeThFrSaSu
            };
        }
        #endregion
    }
    #endregion
}
