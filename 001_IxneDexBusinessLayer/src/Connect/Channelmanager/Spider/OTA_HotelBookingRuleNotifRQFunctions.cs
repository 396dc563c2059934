/*
 * Sends booking restrictions per room category as OTA_HotelBookingRuleNotifRQ messages: closed
 * arrival or departure days and minimum length of stay. Send_DatenKomplett rebuilds every day from
 * today to the end of the year after next, with one request per category and year. The three
 * Send_…Aenderung methods send only the changed rows of a DataTable and then mark those rows as
 * handled. The private Get_Anreisetage, Get_Abreisetage and Get_Mindestaufenthalt helpers fill one
 * BookingRule for one category and day, and their call order matters: the departure step reads the
 * status left by the arrival step. Check_Daten decides whether two neighbouring days carry the
 * same rule, so that runs of equal days can be merged into one date range.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Spider
{
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    /// <summary>
    /// Holds no fields, so each public call builds its own helper objects and its own request, and
    /// nothing is shared between calls.
    /// </summary>
    public class OTA_HotelBookingRuleNotifRQFunctions
    {
        #region Globale Felder

        #endregion

        #region Send

        /// <summary>
        /// Full export for one hotel. For each mapped category and each of three calendar years it
        /// walks the days one by one, builds a rule per day, merges runs of equal days into
        /// start/end ranges, then serializes, sends, logs and checks the response. Exceptions are
        /// logged, mailed and rethrown, so the caller sees failures.
        /// </summary>
        public void Send_DatenKomplett(string sHotelId)
        {
            // Declared outside the try so that the catch block can use the same instance for
            // logging and mailing.
            Functions Functions_Temp = new Functions();
            try
            {
                #region Felder

                string sXml = "";
                string sXmlResponse = "";

                SpiderFunctions SpiderFunctions_Temp = new SpiderFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                MindestaufenthaltFunctions Mindestaufenthalt_MindestaufenthaltFunctions_Temp = new MindestaufenthaltFunctions();
                AnreisetageFunctions AnreisetageFunctions_Temp = new AnreisetageFunctions();
                AbreisetageFunctions AbreisetageFunctions_Temp = new AbreisetageFunctions();

                // The settings object is loaded before the hotel id is checked. Its flags (bAktiv,
                // bMindestaufenthalt, bAnreise, bAbreise) decide which parts of the rule are built
                // later.
                global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Spider Spider_Temp = SpiderFunctions_Temp.Get_Spider(sHotelId, "Connect");

                #endregion

                #region Datenermittlung und Datenübertragung

                // Nothing is built or sent unless the hotel id passes Check_HotelId and the
                // interface is switched on for this hotel.
                if (Functions_Temp.Check_HotelId(sHotelId) && Spider_Temp.bAktiv)
                {
                    // If at least one of the three restriction types is enabled, the loops run.
                    // Disabled types are skipped per day further down, so a rule can hold only
                    // some of the parts.
                    if (Spider_Temp.bMindestaufenthalt || Spider_Temp.bAnreise || Spider_Temp.bAbreise)
                    {
                        #region Überprüfung

                        // Every category of the hotel is visited. Whether a category is sent
                        // depends only on its mapping, checked below.
                        List<Kategorie> Kategorie_Liste = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId);
                        for (int i = 0; i < Kategorie_Liste.Count; i++)
                        {
                            #region Felder

                            // Two codes are resolved for the category: the inventory code
                            // (KATEGORIE_ID) and the rate plan code (RATE_KATEGORIE_ID). The
                            // category's own sMapping is passed in as well and is then used for
                            // the comparison below.
                            string sMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Liste[i].Id, Kategorie_Liste[i].sMapping, "SPIDER", "KATEGORIE_ID", Spider_Temp.Id.ToString());
                            string sMappingRate = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Liste[i].Id, Kategorie_Liste[i].sMapping, "SPIDER", "RATE_KATEGORIE_ID", Spider_Temp.Id.ToString());

                            #endregion

                            // A category is sent only when both resolved codes differ from its own
                            // sMapping. If either equals it, the whole category, all its years
                            // included, is skipped.
                            if (sMapping != Kategorie_Liste[i].sMapping && sMappingRate != Kategorie_Liste[i].sMapping)
                            {
                                #region Felder

                                // Start year of the outer loop. The bound is re-read from
                                // DateTime.Now on each pass and is the current year plus two, so
                                // three years are sent, each as its own request. Example: a run in
                                // year Y sends Y, Y+1 and Y+2.
                                int iJahrRaus = DateTime.Now.Year;

                                #endregion

                                for (int ii = iJahrRaus; ii <= DateTime.Now.AddYears(2).Year; ii++)
                                {
                                    #region Felder

                                    // The request envelope is rebuilt for every year, so each
                                    // request only contains that year's messages for this
                                    // category.
                                    OTA_HotelBookingRuleNotifRQ.Buchungsregeln Buchungsregeln_Temp = new OTA_HotelBookingRuleNotifRQ.Buchungsregeln();
                                    // The "o" format gives a round-trip ISO 8601 timestamp in UTC.
                                    Buchungsregeln_Temp.sTimeStamp = DateTime.UtcNow.ToString("o");
                                    // Demo accounts send with target "Test", all others with
                                    // "Production". The three change methods below always send
                                    // "Production".
                                    Buchungsregeln_Temp.sTarget = Functions_Temp.Check_DemoAccount(sHotelId) ? "Test" : "Production";
                                    Buchungsregeln_Temp.sVersion = "1.0";
                                    Buchungsregeln_Temp.sPrimaryLangID = "en";
                                    // The requestor id and the message password come from the
                                    // hotel's settings and go into the POS block of every request.
                                    Buchungsregeln_Temp.POS = new OTA_HotelBookingRuleNotifRQ.POS
                                    {
                                            Source = new OTA_HotelBookingRuleNotifRQ.Source
                                            {
                                                    RequestorID = new OTA_HotelBookingRuleNotifRQ.RequestorID
                                                    {
                                                            sID = Spider_Temp.sRequestorId,
                                                            sMessagePassword = Spider_Temp.sMessagePasswort
                                                    }
                                            }
                                    };
                                    // The partner-side hotel code and the hotel name identify the
                                    // hotel. The List_RulesMessage of this object collects the
                                    // merged date ranges.
                                    Buchungsregeln_Temp.RulesMessages = new OTA_HotelBookingRuleNotifRQ.RulesMessages
                                    {
                                            sHotelCode = Spider_Temp.sHotelIdSpider,
                                            sHotelName = Spider_Temp.sHotelname
                                    };

                                    // Same object as Buchungsregeln_Temp, not a copy. Messages
                                    // added through Buchungsregeln_Return end up in the envelope
                                    // that is serialized below.
                                    OTA_HotelBookingRuleNotifRQ.Buchungsregeln Buchungsregeln_Return = Buchungsregeln_Temp;
                                    // These two are only placeholders. On the first day of the
                                    // loop they are replaced by that day's message and rule, and
                                    // those then act as the open range that later days are
                                    // compared with.
                                    OTA_HotelBookingRuleNotifRQ.RulesMessage RulesMessage_Akt = new OTA_HotelBookingRuleNotifRQ.RulesMessage();
                                    OTA_HotelBookingRuleNotifRQ.BookingRule BookingRule_Akt = new OTA_HotelBookingRuleNotifRQ.BookingRule();

                                    // The current year starts today, so past days are not sent.
                                    // Later years start on January 1st.
                                    DateTime DateTime_Temp = DateTime.Now;
                                    if (ii != DateTime.Now.Year)
                                    {
                                        DateTime_Temp = new DateTime(ii, 1, 1);
                                    }

                                    // The minimum stay, arrival and departure data are loaded once
                                    // per year and reused for every day and every lookup in that
                                    // year.
                                    Mindestaufenthalt Mindestaufenthalt_Temp = Mindestaufenthalt_MindestaufenthaltFunctions_Temp.Get_Mindestaufenthalt(sHotelId, "Connect", ii);
                                    Anreisetage Anreisetage_Temp = AnreisetageFunctions_Temp.Get_Anreisetage(ii, sHotelId, "Connect");
                                    Abreisetage Abreisetage_Temp = AbreisetageFunctions_Temp.Get_Abreisetage(ii, sHotelId, "Connect");

                                    #endregion

                                    #region

                                    // Inclusive walk up to December 31st of year ii. Each day gets
                                    // its own single-day message first. The Auswertung block then
                                    // either extends the open range or closes it.
                                    for (DateTime Datetime_Run = DateTime_Temp.Date; Datetime_Run.Date <= new DateTime(ii, 12, 31).Date; Datetime_Run = Datetime_Run.AddDays(1))
                                    {
                                        #region Create Bookingrules

                                        // Start and end both equal the day being processed. sEnd
                                        // is widened later when following days carry the same
                                        // rule.
                                        OTA_HotelBookingRuleNotifRQ.RulesMessage RulesMessage_Temp = new OTA_HotelBookingRuleNotifRQ.RulesMessage
                                        {
                                                StatusApplicationControl = new OTA_HotelBookingRuleNotifRQ.StatusApplicationControl
                                                {
                                                        sInvCode = sMapping,
                                                        sRatePlanCode = sMappingRate,
                                                        sStart = Datetime_Run.ToString("yyyy-MM-dd"),
                                                        sEnd = Datetime_Run.ToString("yyyy-MM-dd")
                                                }
                                        };
                                        // Starts empty. Each enabled helper adds its part, so a
                                        // day without any data leaves RestrictionStatus and
                                        // List_LengthOfStay as they are from construction.
                                        OTA_HotelBookingRuleNotifRQ.BookingRule BookingRule_Temp = new OTA_HotelBookingRuleNotifRQ.BookingRule();
                                        // The order is required: Get_Abreisetage reads the sStatus
                                        // that Get_Anreisetage set, and only changes it when it is
                                        // "Open" or "Close". The minimum stay is independent and
                                        // comes last.
                                        if (Spider_Temp.bAnreise)
                                        {
                                            Get_Anreisetage(ref BookingRule_Temp, Anreisetage_Temp, Kategorie_Liste[i].Id, Datetime_Run, sHotelId);
                                        }

                                        if (Spider_Temp.bAbreise)
                                        {
                                            Get_Abreisetage(ref BookingRule_Temp, Abreisetage_Temp, Kategorie_Liste[i].Id, Datetime_Run, sHotelId);
                                        }

                                        if (Spider_Temp.bMindestaufenthalt)
                                        {
                                            Get_Mindestaufenthalt(ref BookingRule_Temp, Mindestaufenthalt_Temp, Kategorie_Liste[i].Id, Datetime_Run, sHotelId);
                                        }

                                        // The rule is added to the day's own message before the
                                        // comparison, so the message is complete if it becomes the
                                        // new open range.
                                        RulesMessage_Temp.List_BookingRule.Add(BookingRule_Temp);

                                        #endregion

                                        #region Auswertung

                                        // First day: this day's message becomes the open range,
                                        // and nothing is added to the request yet.
                                        if (Datetime_Run == DateTime_Temp.Date)
                                        {
                                            RulesMessage_Akt = RulesMessage_Temp;
                                            BookingRule_Akt = BookingRule_Temp;
                                        }
                                        else if (Datetime_Run == new DateTime(ii, 12, 31))
                                        {
                                            // Last day of the year: the open range has to be
                                            // flushed here, because no later day will do it. If
                                            // this day's rule equals it, the range is extended to
                                            // December 31st and added once. Otherwise both the
                                            // open range and the single-day message for December
                                            // 31st are added.
                                            if (Check_Daten(sHotelId, BookingRule_Akt, BookingRule_Temp))
                                            {
                                                RulesMessage_Akt.StatusApplicationControl.sEnd = Datetime_Run.ToString("yyyy-MM-dd");
                                                Buchungsregeln_Return.RulesMessages.List_RulesMessage.Add(RulesMessage_Akt);
                                            }
                                            else
                                            {
                                                Buchungsregeln_Return.RulesMessages.List_RulesMessage.Add(RulesMessage_Akt);
                                                Buchungsregeln_Return.RulesMessages.List_RulesMessage.Add(RulesMessage_Temp);
                                            }
                                        }
                                        else
                                        {
                                            // Middle day: an equal rule only moves the open
                                            // range's sEnd forward. Example: days 1–3 equal and
                                            // day 4 different gives one message for days 1–3,
                                            // added when day 4 is seen, and day 4 starts the next
                                            // range.
                                            if (Check_Daten(sHotelId, BookingRule_Akt, BookingRule_Temp))
                                            {
                                                RulesMessage_Akt.StatusApplicationControl.sEnd = Datetime_Run.ToString("yyyy-MM-dd");
                                            }
                                            else
                                            {
                                                // The closed range is added before the open range is
                                                // replaced. The new range starts with this day's
                                                // message and rule.
                                                Buchungsregeln_Return.RulesMessages.List_RulesMessage.Add(RulesMessage_Akt);
                                                RulesMessage_Akt = RulesMessage_Temp;
                                                BookingRule_Akt = BookingRule_Temp;
                                            }
                                        }

                                        #endregion
                                    }

                                    #endregion

                                    #region Senden

                                    // Binding the empty prefix to the OTA namespace makes the
                                    // serializer write it as the default namespace rather than
                                    // with a generated prefix.
                                    XmlSerializerNamespaces Namespaces_Temp = new XmlSerializerNamespaces();
                                    Namespaces_Temp.Add(string.Empty, "http://www.opentravel.org/OTA/2003/05");
                                    // Serialized through the Buchungsregeln type. Its shape
                                    // (element names, nesting) is defined by the
                                    // OTA_HotelBookingRuleNotifRQ classes.
                                    var Serializer_Temp = new XmlSerializer(typeof (OTA_HotelBookingRuleNotifRQ.Buchungsregeln));
                                    // Get_ResponseXml turns the envelope into text. The full text
                                    // is kept in sXml for logging and for support mails.
                                    sXml = Functions_Temp.Get_ResponseXml(Serializer_Temp, Buchungsregeln_Return, Namespaces_Temp);
                                    // The first 39 characters of the serialized text are dropped
                                    // before sending. The logs below still get the complete sXml.
                                    // The endpoint address is fixed in code and is the same in
                                    // every method of this class.
                                    sXmlResponse = Functions_Temp.Send_Request("https://staging.hotel-spider.ch/ota/OTA_HotelBookingRuleNotif/2014A", sXml.Substring(39));

                                    #endregion

                                    #region Protokoll

                                    // The request and the response are both written to the
                                    // webservice log, one entry each, for every category and year.
                                    Functions_Temp.Write_ProtokollWebservice("Connect", sXml, "OTA_HotelBookingRuleNotifRQ", "https://staging.hotel-spider.ch/ota/OTA_HotelBookingRuleNotif/2014A Request", sHotelId, "Spider");
                                    Functions_Temp.Write_ProtokollWebservice("Connect", sXmlResponse, "OTA_HotelBookingRuleNotifRQ", "https://staging.hotel-spider.ch/ota/OTA_HotelBookingRuleNotif/2014A Response", sHotelId, "Spider");

                                    // An empty or whitespace response does not trigger a support
                                    // mail here.
                                    if (!string.IsNullOrWhiteSpace(sXmlResponse))
                                    {
                                        // The check ignores case through ToUpper. A response is
                                        // reported to support when it lacks "SUCCESS" or contains
                                        // "ERROR" anywhere, even when "SUCCESS" is also present.
                                        if (!sXmlResponse.ToUpper().Contains("SUCCESS")
                                                || sXmlResponse.ToUpper().Contains("ERROR"))
                                        {
                                            // Support is mailed per failed request, and the loop
                                            // goes on with the next year or category. A failed
                                            // response does not stop the export.
                                            Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sXml, sXmlResponse, "Spider", "");
                                        }
                                    }

                                    #endregion
                                }
                            }
                        }

                        #endregion
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                // The error is written to the error log and mailed, then rethrown with throw;,
                // which keeps the original stack trace. Exceptions rethrown by the private helpers
                // are therefore logged and mailed a second time here.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrown, unlike the three change methods, which swallow the exception after
                // logging.
                throw;
            }
        }

        /// <summary>
        /// Returns true when two rules count as equal for merging. The restriction and status texts
        /// are compared only when both rules have a RestrictionStatus. The length-of-stay entries
        /// are compared by index only when both lists exist. Any exception is logged and returns
        /// false, so the days are then treated as different.
        /// </summary>
        private bool Check_Daten(string sHotelId, OTA_HotelBookingRuleNotifRQ.BookingRule BookingRule_Alt, OTA_HotelBookingRuleNotifRQ.BookingRule BookingRule_Neu)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                // If only one side has a RestrictionStatus, or neither has, this part of the
                // comparison is skipped and does not make the rules unequal.
                if (BookingRule_Alt.RestrictionStatus != null && BookingRule_Neu.RestrictionStatus != null)
                {
                    if (BookingRule_Alt.RestrictionStatus.sRestriction != BookingRule_Neu.RestrictionStatus.sRestriction)
                    {
                        return false;
                    }

                    if (BookingRule_Alt.RestrictionStatus.sStatus != BookingRule_Neu.RestrictionStatus.sStatus)
                    {
                        return false;
                    }
                }

                // The same rule applies to List_LengthOfStay: a null list on either side skips the
                // comparison entirely.
                if (BookingRule_Alt.List_LengthOfStay != null && BookingRule_Neu.List_LengthOfStay != null)
                {
                    // Walks the entries of the older rule. If the newer list has extra entries
                    // beyond that count, they are not looked at.
                    for (int i = 0; i < BookingRule_Alt.List_LengthOfStay.Count; i++)
                    {
                        // The newer list being shorter than the older one counts as a difference.
                        // Example: Alt has 2 MinLOS entries and Neu has 1, so index 1 returns
                        // false.
                        if (BookingRule_Neu.List_LengthOfStay.Count > i)
                        {
                            if (BookingRule_Alt.List_LengthOfStay[i].sMinMaxMessageType != BookingRule_Neu.List_LengthOfStay[i].sMinMaxMessageType)
                            {
                                return false;
                            }

                            if (BookingRule_Alt.List_LengthOfStay[i].sTime != BookingRule_Neu.List_LengthOfStay[i].sTime)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            // A missing counterpart in the newer list means the rules differ.
                            return false;
                        }
                    }
                }
                // Reached when none of the compared fields differ. This includes two rules that
                // are both empty.
                return true;
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Not rethrown and not mailed. The caller simply stops merging at this pair.
                return false;
            }
        }

        /// <summary>
        /// Fills the arrival part of a rule for one category and one day. It finds the category's
        /// entry by KId, then the entry whose Datum has the same date. A found entry gives
        /// restriction "Master" with status "Close" when bAktiv is set and "Open" otherwise.
        /// Missing data at any level leaves the rule unchanged.
        /// </summary>
        private void Get_Anreisetage(ref OTA_HotelBookingRuleNotifRQ.BookingRule BookingRule_Temp,
                Anreisetage Anreisetage_Temp,
                Guid KategorieId, DateTime DateTime_Temp,
                string sHotelId)
        {
            try
            {
                #region Ermittlung

                // Each level of the loaded data may be null. The null checks make missing data
                // mean "no arrival restriction for this day" rather than an error.
                if (Anreisetage_Temp != null)
                {
                    if (Anreisetage_Temp.L_AnK != null)
                    {
                        // The first entry with a matching category id is used. Further entries
                        // with the same KId are ignored.
                        AnreisetageKategorie AnreisetageKategorie_Temp = Anreisetage_Temp.L_AnK.FirstOrDefault(o => o.KId == KategorieId);
                        if (AnreisetageKategorie_Temp != null)
                        {
                            if (AnreisetageKategorie_Temp.L_A != null)
                            {
                                // Compares by date only, so the time part of Datum does not
                                // matter.
                                Aktiv Aktiv_Temp = AnreisetageKategorie_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                if (Aktiv_Temp != null)
                                {
                                    // The RestrictionStatus is created only on demand. Rules for
                                    // days without arrival data keep it null, and Check_Daten then
                                    // skips the restriction comparison for them.
                                    if (BookingRule_Temp.RestrictionStatus == null)
                                    {
                                        BookingRule_Temp.RestrictionStatus = new OTA_HotelBookingRuleNotifRQ.RestrictionStatus();
                                    }

                                    // Every day with arrival data starts as "Master"/"Open". A day
                                    // whose flag is set is switched to "Close". Get_Abreisetage
                                    // may then narrow "Master" to "Arrival" or "Departure".
                                    BookingRule_Temp.RestrictionStatus.sRestriction = "Master";
                                    BookingRule_Temp.RestrictionStatus.sStatus = "Open";

                                    // bAktiv set means the day is closed.
                                    if (Aktiv_Temp.bAktiv)
                                    {
                                        BookingRule_Temp.RestrictionStatus.sStatus = "Close";
                                    }
                                }
                            }
                        }
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Its own Functions instance, because this helper has none outside the try.
                Functions Functions_Temp = new Functions();
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrown, so the calling method's catch logs and mails the same exception again.
                throw;
            }
        }

        /// <summary>
        /// Adds the departure part on top of what Get_Anreisetage left, for the same category and
        /// day. With departure closed and status "Open", it becomes "Departure"/"Close". With
        /// departure open and status "Close", it becomes "Arrival"/"Close". Both closed keeps
        /// "Master"/"Close", and both open keeps "Master"/"Open".
        /// </summary>
        private void Get_Abreisetage(ref OTA_HotelBookingRuleNotifRQ.BookingRule BookingRule_Temp, Abreisetage Abreisetage_Temp, Guid KategorieId, DateTime DateTime_Temp, string sHotelId)
        {
            try
            {
                #region

                if (Abreisetage_Temp != null)
                {
                    if (Abreisetage_Temp.L_AbK != null)
                    {
                        AbreisetageKategorie AbreisetageKategorie_Temp = Abreisetage_Temp.L_AbK.FirstOrDefault(o => o.KId == KategorieId);
                        if (AbreisetageKategorie_Temp != null)
                        {
                            if (AbreisetageKategorie_Temp.L_A != null)
                            {
                                Aktiv Aktiv_Temp = AbreisetageKategorie_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                if (Aktiv_Temp != null)
                                {
                                    // A RestrictionStatus is only created for a closed departure
                                    // day. For an open departure day an existing status, normally
                                    // set by Get_Anreisetage, is read.
                                    if (BookingRule_Temp.RestrictionStatus == null && Aktiv_Temp.bAktiv)
                                    {
                                        BookingRule_Temp.RestrictionStatus = new OTA_HotelBookingRuleNotifRQ.RestrictionStatus();
                                    }

                                    // Departure closed on this day.
                                    if (Aktiv_Temp.bAktiv)
                                    {
                                        // Only an open day is narrowed to a closed departure. A
                                        // fresh RestrictionStatus created just above is not
                                        // changed by this branch.
                                        if (BookingRule_Temp.RestrictionStatus.sStatus == "Open")
                                        {
                                            BookingRule_Temp.RestrictionStatus.sRestriction = "Departure";
                                            BookingRule_Temp.RestrictionStatus.sStatus = "Close";
                                        }
                                    }
                                    else
                                    {
                                        // Departure open but the status is "Close" (arrival
                                        // closed): the restriction is narrowed from "Master" to
                                        // "Arrival", so departures stay possible.
                                        if (BookingRule_Temp.RestrictionStatus.sStatus == "Close")
                                        {
                                            // The status stays "Close". Only the restriction type
                                            // changes.
                                            BookingRule_Temp.RestrictionStatus.sRestriction = "Arrival";
                                            BookingRule_Temp.RestrictionStatus.sStatus = "Close";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                Functions Functions_Temp = new Functions();
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Adds one MinLOS entry for one category and day when the minimum stay data has an entry
        /// for that date. The count is sent as text. Values of 1 or less, including 0 and
        /// negatives, are sent as "1". Example: iAnz 3 gives "3", iAnz 0 gives "1". Missing data
        /// leaves the rule unchanged.
        /// </summary>
        private void Get_Mindestaufenthalt(ref OTA_HotelBookingRuleNotifRQ.BookingRule BookingRule_Temp,
                Mindestaufenthalt Mindestaufenthalt_Temp,
                Guid KategorieId, DateTime DateTime_Temp, string sHotelId)
        {
            try
            {
                #region Ermittlung

                if (Mindestaufenthalt_Temp != null)
                {
                    if (Mindestaufenthalt_Temp.L_MK != null)
                    {
                        MindestaufenthaltKategorie Mindestaufenthalt_MindestaufenthaltKategorie_Temp = Mindestaufenthalt_Temp.L_MK.FirstOrDefault(o => o.KId == KategorieId);
                        if (Mindestaufenthalt_MindestaufenthaltKategorie_Temp != null)
                        {
                            if (Mindestaufenthalt_MindestaufenthaltKategorie_Temp.L_MD != null)
                            {
                                MindestaufenthaltDatum Mindestaufenthalt_MindestaufenthaltDatum_Temp = Mindestaufenthalt_MindestaufenthaltKategorie_Temp.L_MD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                if (Mindestaufenthalt_MindestaufenthaltDatum_Temp != null)
                                {
                                    // The list is created only when the first entry is added. Days
                                    // without minimum stay data keep it null, and Check_Daten then
                                    // skips the length-of-stay comparison.
                                    if (BookingRule_Temp.List_LengthOfStay == null)
                                    {
                                        BookingRule_Temp.List_LengthOfStay  = new List<OTA_HotelBookingRuleNotifRQ.LengthOfStay>();
                                    }

                                    OTA_HotelBookingRuleNotifRQ.LengthOfStay LengthOfStay_Temp = new OTA_HotelBookingRuleNotifRQ.LengthOfStay();
                                    LengthOfStay_Temp.sMinMaxMessageType = "MinLOS";
                                    // Clamps the value to at least 1.
                                    if (Mindestaufenthalt_MindestaufenthaltDatum_Temp.iAnz > 1)
                                    {
                                        LengthOfStay_Temp.sTime = Mindestaufenthalt_MindestaufenthaltDatum_Temp.iAnz.ToString();
                                    }
                                    else
                                    {
                                        LengthOfStay_Temp.sTime = "1";
                                    }

                                    // Appended, not replaced. Calling this twice for the same rule
                                    // gives two MinLOS entries.
                                    BookingRule_Temp.List_LengthOfStay.Add(LengthOfStay_Temp);
                                }
                            }
                        }
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                Functions Functions_Temp = new Functions();
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Sends only changed minimum stay values. The DataTable rows carry SPIDER, KATEGORIE_ID,
        /// JAHR, TAG and WERT_NEU. Each row not yet sent becomes a one-day MinLOS message. Adjacent
        /// equal days are merged, and everything goes out in a single request. Afterwards the rows
        /// are marked as sent or support is mailed. Exceptions are logged and mailed but not
        /// rethrown.
        /// </summary>
        public void Send_MindestaufenthaltAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                #region Felder

                string sXml = "";
                string sXmlResponse = "";

                SpiderFunctions SpiderFunctions_Temp = new SpiderFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                // Categories are loaded once and looked up per row by id.
                List<Kategorie> Kategorie_Liste = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId);
                global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Spider Spider_Temp = SpiderFunctions_Temp.Get_Spider(sHotelId, "Connect");

                #endregion

                #region

                // Needs a valid hotel id, an active interface and the minimum stay flag. If any of
                // them is missing, nothing is sent and sXmlResponse stays empty, which the status
                // block below treats as success.
                if (Functions_Temp.Check_HotelId(sHotelId) && Spider_Temp.bAktiv && Spider_Temp.bMindestaufenthalt)
                {
                    #region

                    OTA_HotelBookingRuleNotifRQ.Buchungsregeln Buchungsregeln_Temp = new OTA_HotelBookingRuleNotifRQ.Buchungsregeln();
                    Buchungsregeln_Temp.sTimeStamp = DateTime.UtcNow.ToString("o");
                    // Always "Production" here. Unlike the full export, demo accounts are not
                    // checked.
                    Buchungsregeln_Temp.sTarget = "Production";
                    Buchungsregeln_Temp.sVersion = "1.0";
                    Buchungsregeln_Temp.sPrimaryLangID = "en";
                    Buchungsregeln_Temp.POS = new OTA_HotelBookingRuleNotifRQ.POS
                    {
                            Source = new OTA_HotelBookingRuleNotifRQ.Source
                            {
                                    RequestorID = new OTA_HotelBookingRuleNotifRQ.RequestorID
                                    {
                                            sID = Spider_Temp.sRequestorId,
                                            sMessagePassword = Spider_Temp.sMessagePasswort
                                    }
                            }
                    };
                    Buchungsregeln_Temp.RulesMessages = new OTA_HotelBookingRuleNotifRQ.RulesMessages
                    {
                            sHotelCode = Spider_Temp.sHotelIdSpider,
                            sHotelName = Spider_Temp.sHotelname
                    };

                    // Same object as Buchungsregeln_Temp. Because of that, the sorted and merged
                    // list assigned to Buchungsregeln_Temp further down is what gets serialized.
                    OTA_HotelBookingRuleNotifRQ.Buchungsregeln Buchungsregeln_Return = Buchungsregeln_Temp;

                    #region

                    // One request collects every row and every category, unlike the full export,
                    // which sends one request per category and year.
                    for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        // Rows whose SPIDER column is already true were sent before and are
                        // skipped.
                        if (!Convert.ToBoolean(DataTable_Temp.Rows[i]["SPIDER"]))
                        {
                            // Rows whose category id does not match any category of this hotel are
                            // skipped. They are still marked as sent by the status block if the
                            // request succeeds.
                            Kategorie Kategorie_Temp = Kategorie_Liste.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));

                            if (Kategorie_Temp != null)
                            {
                                #region Felder

                                // The same mapping rule as in the full export decides whether the
                                // row's category is sent at all.
                                string sMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "SPIDER", "KATEGORIE_ID", Spider_Temp.Id.ToString());
                                string sMappingRate = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "SPIDER", "RATE_KATEGORIE_ID", Spider_Temp.Id.ToString());

                                #endregion

                                // Unlike the full export, messages here are keyed by the rate plan
                                // code: sInvCode is set to sMappingRate.
                                if (sMapping != Kategorie_Temp.sMapping && sMappingRate != Kategorie_Temp.sMapping)
                                {
                                    #region Werteermittlung

                                    // An existing message is reused when its inventory code equals
                                    // the rate code and its day is this row's day.
                                    OTA_HotelBookingRuleNotifRQ.RulesMessage RulesMessage_Akt = Buchungsregeln_Temp.RulesMessages.List_RulesMessage.FirstOrDefault(o => o.StatusApplicationControl.sInvCode == sMappingRate && o.StatusApplicationControl.sStart == new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT")) - 1).ToString("yyyy-MM-dd"));
                                    // A new message is created when no match exists or the match
                                    // has no inventory code. The new message is added to the list
                                    // at once, and its dates are filled in below.
                                    if (RulesMessage_Akt == null || string.IsNullOrWhiteSpace(RulesMessage_Akt.StatusApplicationControl.sInvCode))
                                    {
                                        RulesMessage_Akt = new OTA_HotelBookingRuleNotifRQ.RulesMessage();
                                        RulesMessage_Akt.StatusApplicationControl.sInvCode = sMappingRate;
                                        Buchungsregeln_Temp.RulesMessages.List_RulesMessage.Add(RulesMessage_Akt);
                                    }

                                    // The day is derived from year and day of year: January 1st of
                                    // JAHR plus TAG − 1 days. Example: TAG 1 gives January 1st,
                                    // TAG 32 gives February 1st, and TAG 60 gives February 29th in
                                    // a leap year or March 1st otherwise.
                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                    DateTime DateTime_Akt = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1);
                                    DateTime_Akt = DateTime_Akt.AddDays(iTag - 1);
                                    // WERT_NEU is read as a string and turned into the minimum
                                    // stay count by Get_Integer.
                                    int iWert = Functions_Temp.Get_Integer(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString());
                                    // Each row gets its own rule with exactly one MinLOS entry. If
                                    // two rows hit the same code and day, the message holds two
                                    // rules, and only the first is used when merging.
                                    OTA_HotelBookingRuleNotifRQ.BookingRule BookingRule_Temp1 = new OTA_HotelBookingRuleNotifRQ.BookingRule
                                    {
                                            List_LengthOfStay = new List<OTA_HotelBookingRuleNotifRQ.LengthOfStay>()
                                    };

                                    #endregion

                                    #region                                    

                                    // Start and end are set to the row's day, so each message
                                    // begins as a one-day range.
                                    RulesMessage_Akt.StatusApplicationControl.sInvCode = sMappingRate;
                                    RulesMessage_Akt.StatusApplicationControl.sStart = DateTime_Akt.ToString("yyyy-MM-dd");
                                    RulesMessage_Akt.StatusApplicationControl.sEnd = DateTime_Akt.ToString("yyyy-MM-dd");

                                    OTA_HotelBookingRuleNotifRQ.LengthOfStay LengthOfStay_Temp = new OTA_HotelBookingRuleNotifRQ.LengthOfStay();
                                    LengthOfStay_Temp.sMinMaxMessageType = "MinLOS";
                                    // The same clamp as in Get_Mindestaufenthalt: values of 1 or
                                    // less are sent as "1".
                                    if (iWert > 1)
                                    {
                                        LengthOfStay_Temp.sTime = iWert.ToString();
                                    }
                                    else
                                    {
                                        LengthOfStay_Temp.sTime = "1";
                                    }

                                    // The rule is attached to the message found or created above,
                                    // so the message already in the list now carries it.
                                    BookingRule_Temp1.List_LengthOfStay.Add(LengthOfStay_Temp);
                                    RulesMessage_Akt.List_BookingRule.Add(BookingRule_Temp1);

                                    #endregion
                                }
                            }
                        }
                    }

                    #endregion

                    #region Vereinfachung Regeln

                    // With no collected messages, nothing is sent. sXmlResponse then stays empty,
                    // and the rows are still marked as sent below.
                    if (Buchungsregeln_Temp.RulesMessages.List_RulesMessage.Count > 0)
                    {

                        // Sorted by code, then by start. The "yyyy-MM-dd" format makes the string
                        // order equal to the date order, so messages of the same code are next to
                        // each other in day order.
                        Buchungsregeln_Temp.RulesMessages.List_RulesMessage = Buchungsregeln_Temp.RulesMessages.List_RulesMessage.OrderBy(o => o.StatusApplicationControl.sInvCode).ThenBy(o => o.StatusApplicationControl.sStart).ToList();

                        // Merges neighbours in place. Two neighbours are merged when they have the
                        // same code, their first rules are equal per Check_Daten, and their ranges
                        // touch. A merged neighbour is removed, and the same index is checked
                        // again against its new neighbour.
                        for (int i = 0; i < Buchungsregeln_Temp.RulesMessages.List_RulesMessage.Count; i++)
                        {
                            if (i + 1 < Buchungsregeln_Temp.RulesMessages.List_RulesMessage.Count)
                            {
                                // Only messages that have at least one rule are compared, because
                                // List_BookingRule[0] is read below.
                                if (Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i].List_BookingRule.Count > 0 &&
                                        Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i + 1].List_BookingRule.Count > 0)
                                {
                                    // Ranges of different codes are never merged.
                                    if (Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i].StatusApplicationControl.sInvCode ==
                                            Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i + 1].StatusApplicationControl.sInvCode)
                                    {
                                        // Only the first rule of each message is compared.
                                        if (Check_Daten(sHotelId, Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i].List_BookingRule[0], Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i + 1].List_BookingRule[0]))
                                        {
                                            // The next message ends the day before this one
                                            // starts, so this message takes over its start.
                                            if (Functions_Temp.Get_Datetime(Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i].StatusApplicationControl.sStart).Date ==
                                                    Functions_Temp.Get_Datetime(Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i + 1].StatusApplicationControl.sEnd).AddDays(1).Date)
                                            {
                                                Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i].StatusApplicationControl.sStart = Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i + 1].StatusApplicationControl.sStart;
                                            }
                                            else if (Functions_Temp.Get_Datetime(Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i].StatusApplicationControl.sEnd).AddDays(1).Date ==
                                                    Functions_Temp.Get_Datetime(Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i + 1].StatusApplicationControl.sStart).Date)
                                            {
                                                // The next message starts the day after this one
                                                // ends. Example: this message covers days 1–1 and
                                                // the next covers day 2, so this message becomes
                                                // days 1–2.
                                                Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i].StatusApplicationControl.sEnd = Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i + 1].StatusApplicationControl.sEnd;
                                            }
                                            else
                                            {
                                                // Equal rules but with a gap between the ranges:
                                                // both are kept, and the loop moves on.
                                                continue;
                                            }

                                            // Removing the absorbed message shifts the rest left.
                                            // The decrement then cancels the loop's increment, so
                                            // index i is compared with its new neighbour. At i = 0
                                            // it becomes −1 and returns to 0.
                                            Buchungsregeln_Temp.RulesMessages.List_RulesMessage.RemoveAt(i + 1);
                                            // Example: three consecutive equal days collapse into
                                            // one message in two passes on the same index.
                                            i--;
                                        }
                                    }
                                }
                            }
                        }

                        #region Senden

                        // Serialization, sending and logging follow the full export: default OTA
                        // namespace, the first 39 characters dropped before sending, and the full
                        // text logged.
                        XmlSerializerNamespaces Namespaces_Temp = new XmlSerializerNamespaces();
                        Namespaces_Temp.Add(string.Empty, "http://www.opentravel.org/OTA/2003/05");
                        var Serializer_Temp = new XmlSerializer(typeof (OTA_HotelBookingRuleNotifRQ.Buchungsregeln));
                        sXml = Functions_Temp.Get_ResponseXml(Serializer_Temp, Buchungsregeln_Return, Namespaces_Temp);
                        sXmlResponse = Functions_Temp.Send_Request("https://staging.hotel-spider.ch/ota/OTA_HotelBookingRuleNotif/2014A", sXml.Substring(39));

                        #endregion

                        #region Protokoll

                        // Logged only when a request was actually sent.
                        Functions_Temp.Write_ProtokollWebservice("Connect", sXml, "OTA_HotelBookingRuleNotifRQ", "https://staging.hotel-spider.ch/ota/OTA_HotelBookingRuleNotif/2014A Request", sHotelId, "Spider");
                        Functions_Temp.Write_ProtokollWebservice("Connect", sXmlResponse, "OTA_HotelBookingRuleNotifRQ", "https://staging.hotel-spider.ch/ota/OTA_HotelBookingRuleNotif/2014A Response", sHotelId, "Spider");

                        #endregion
                    }

                    #endregion

                    #endregion
                }

                #endregion

                #region Status

                // The rows are marked as sent when the response is empty, or contains SUCCESS and
                // no ERROR. Otherwise support is mailed.
                if (sXmlResponse == "" || (sXmlResponse.ToUpper().Contains("SUCCESS")
                        && !sXmlResponse.ToUpper().Contains("ERROR")))
                {
                    // Update_AenderungenSchnittstelle is given the whole DataTable, skipped rows
                    // included.
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "SPIDER");
                }
                else
                {
                    // On failure the rows stay unmarked, so a later call picks them up again.
                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sXml, sXmlResponse, "Spider");
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Logged and mailed but not rethrown. The rows stay unmarked because the status
                // block was not reached.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Sends changed arrival days. Each row not yet sent becomes a one-day rule, "Master"
        /// "Close" or "Open" from WERT_NEU. The departure day data of the same year and category is
        /// then applied through Get_Abreisetage, so the result matches the full export. Merging,
        /// sending and marking rows follow Send_MindestaufenthaltAenderung.
        /// </summary>
        public void Send_AnreisetageAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                #region Felder

                string sXml = "";
                string sXmlResponse = "";

                SpiderFunctions SpiderFunctions_Temp = new SpiderFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                AbreisetageFunctions AbreisetageFunctions_Temp = new AbreisetageFunctions();
                List<Kategorie> Kategorie_Liste = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId);
                global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Spider Spider_Temp = SpiderFunctions_Temp.Get_Spider(sHotelId, "Connect");
                // Replaced by the loaded departure days as soon as the first row is processed,
                // because iJahr starts at 0.
                Abreisetage Abreisetage_Temp = new Abreisetage();

                #endregion

                #region

                // Requires the arrival flag. If it is off, nothing is sent, and the rows are still
                // marked as sent because sXmlResponse stays empty.
                if (Functions_Temp.Check_HotelId(sHotelId) && Spider_Temp.bAktiv && Spider_Temp.bAnreise)
                {
                    #region

                    OTA_HotelBookingRuleNotifRQ.Buchungsregeln Buchungsregeln_Temp = new OTA_HotelBookingRuleNotifRQ.Buchungsregeln();
                    Buchungsregeln_Temp.sTimeStamp = DateTime.UtcNow.ToString("o");
                    Buchungsregeln_Temp.sTarget = "Production";
                    Buchungsregeln_Temp.sVersion = "1.0";
                    Buchungsregeln_Temp.sPrimaryLangID = "en";
                    Buchungsregeln_Temp.POS = new OTA_HotelBookingRuleNotifRQ.POS
                    {
                            Source = new OTA_HotelBookingRuleNotifRQ.Source
                            {
                                    RequestorID = new OTA_HotelBookingRuleNotifRQ.RequestorID
                                    {
                                            sID = Spider_Temp.sRequestorId,
                                            sMessagePassword = Spider_Temp.sMessagePasswort
                                    }
                            }
                    };
                    Buchungsregeln_Temp.RulesMessages = new OTA_HotelBookingRuleNotifRQ.RulesMessages
                    {
                            sHotelCode = Spider_Temp.sHotelIdSpider,
                            sHotelName = Spider_Temp.sHotelname
                    };

                    OTA_HotelBookingRuleNotifRQ.Buchungsregeln Buchungsregeln_Return = Buchungsregeln_Temp;

                    #region

                    // Year of the departure data currently held. Data is reloaded only when the
                    // row's year differs from the previous row's, so rows grouped by year are
                    // loaded once per year.
                    int iJahr = 0;
                    for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        if (!Convert.ToBoolean(DataTable_Temp.Rows[i]["SPIDER"]))
                        {
                            int iJahrDT = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT"));
                            // Example: rows of years Y, Y, Y+1, Y load twice in a row and then a
                            // third time, once at each change of year.
                            if (iJahr != iJahrDT)
                            {
                                Abreisetage_Temp = AbreisetageFunctions_Temp.Get_Abreisetage(iJahrDT, sHotelId, "Connect");
                                iJahr = iJahrDT;
                            }

                            // Rows of unknown categories are skipped, as in the minimum stay
                            // method.
                            Kategorie Kategorie_Temp = Kategorie_Liste.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));

                            if (Kategorie_Temp != null)
                            {
                                #region Felder

                                string sMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "SPIDER", "KATEGORIE_ID", Spider_Temp.Id.ToString());
                                string sMappingRate = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "SPIDER", "RATE_KATEGORIE_ID", Spider_Temp.Id.ToString());

                                #endregion

                                if (sMapping != Kategorie_Temp.sMapping && sMappingRate != Kategorie_Temp.sMapping)
                                {
                                    #region Werteermittlung

                                    // The same reuse-or-create lookup as in the minimum stay
                                    // method, keyed by rate plan code and the row's day.
                                    OTA_HotelBookingRuleNotifRQ.RulesMessage RulesMessage_Akt = Buchungsregeln_Temp.RulesMessages.List_RulesMessage.FirstOrDefault(o => o.StatusApplicationControl.sInvCode == sMappingRate && o.StatusApplicationControl.sStart == new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT")) - 1).ToString("yyyy-MM-dd"));
                                    if (RulesMessage_Akt == null || string.IsNullOrWhiteSpace(RulesMessage_Akt.StatusApplicationControl.sInvCode))
                                    {
                                        RulesMessage_Akt = new OTA_HotelBookingRuleNotifRQ.RulesMessage();
                                        RulesMessage_Akt.StatusApplicationControl.sInvCode = sMappingRate;
                                        Buchungsregeln_Temp.RulesMessages.List_RulesMessage.Add(RulesMessage_Akt);
                                    }

                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                    DateTime DateTime_Akt = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1);
                                    DateTime_Akt = DateTime_Akt.AddDays(iTag - 1);
                                    // WERT_NEU is read as a boolean. True means arrival closed on
                                    // that day.
                                    bool bWert = Functions_Temp.Get_Boolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "BOOL").ToString());
                                    OTA_HotelBookingRuleNotifRQ.BookingRule BookingRule_Temp = new OTA_HotelBookingRuleNotifRQ.BookingRule();

                                    #endregion

                                    #region

                                    // The message becomes a one-day range on the row's day.
                                    RulesMessage_Akt.StatusApplicationControl.sStart = DateTime_Akt.ToString("yyyy-MM-dd");
                                    RulesMessage_Akt.StatusApplicationControl.sEnd = DateTime_Akt.ToString("yyyy-MM-dd");

                                    // The rule is new and therefore empty, so this always creates
                                    // a RestrictionStatus. Every arrival row then carries a
                                    // status, unlike the full export, where days without data have
                                    // none.
                                    if (BookingRule_Temp.RestrictionStatus == null)
                                    {
                                        BookingRule_Temp.RestrictionStatus = new OTA_HotelBookingRuleNotifRQ.RestrictionStatus();
                                    }

                                    BookingRule_Temp.RestrictionStatus.sRestriction = "Master";
                                    // Starts open and is closed when WERT_NEU is true, the same as
                                    // Get_Anreisetage with the row value in place of the stored
                                    // flag.
                                    BookingRule_Temp.RestrictionStatus.sStatus = "Open";

                                    if (bWert)
                                    {
                                        BookingRule_Temp.RestrictionStatus.sStatus = "Close";
                                    }

                                    // Must come after the status is set: Get_Abreisetage narrows
                                    // "Master" to "Arrival" or "Departure" using the stored
                                    // departure days of this category and date.
                                    Get_Abreisetage(ref BookingRule_Temp, Abreisetage_Temp, Kategorie_Temp.Id, DateTime_Akt, sHotelId);

                                    // The rule is attached to the message, which is already in the
                                    // list when it was created above.
                                    RulesMessage_Akt.List_BookingRule.Add(BookingRule_Temp);

                                    #endregion
                                }
                            }
                        }
                    }

                    #endregion

                    #region Vereinfachung Regeln

                    // The same sort-and-merge pass as in Send_MindestaufenthaltAenderung. Equal
                    // arrival and departure statuses on touching days of one code become one
                    // range.
                    if (Buchungsregeln_Temp.RulesMessages.List_RulesMessage.Count > 0)
                    {

                        Buchungsregeln_Temp.RulesMessages.List_RulesMessage = Buchungsregeln_Temp.RulesMessages.List_RulesMessage.OrderBy(o => o.StatusApplicationControl.sInvCode).ThenBy(o => o.StatusApplicationControl.sStart).ToList();

                        // After a merge, the same index is checked again, so runs of any length
                        // collapse.
                        for (int i = 0; i < Buchungsregeln_Temp.RulesMessages.List_RulesMessage.Count; i++)
                        {
                            if (i + 1 < Buchungsregeln_Temp.RulesMessages.List_RulesMessage.Count)
                            {
                                if (Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i].List_BookingRule.Count > 0 &&
                                        Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i + 1].List_BookingRule.Count > 0)
                                {
                                    if (Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i].StatusApplicationControl.sInvCode ==
                                            Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i + 1].StatusApplicationControl.sInvCode)
                                    {
                                        if (Check_Daten(sHotelId, Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i].List_BookingRule[0], Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i + 1].List_BookingRule[0]))
                                        {
                                            if (Functions_Temp.Get_Datetime(Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i].StatusApplicationControl.sStart).Date ==
                                                    Functions_Temp.Get_Datetime(Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i + 1].StatusApplicationControl.sEnd).AddDays(1).Date)
                                            {
                                                Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i].StatusApplicationControl.sStart = Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i + 1].StatusApplicationControl.sStart;
                                            }
                                            else if (Functions_Temp.Get_Datetime(Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i].StatusApplicationControl.sEnd).AddDays(1).Date ==
                                                    Functions_Temp.Get_Datetime(Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i + 1].StatusApplicationControl.sStart).Date)
                                            {
                                                Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i].StatusApplicationControl.sEnd = Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i + 1].StatusApplicationControl.sEnd;
                                            }
                                            else
                                            {
                                                continue;
                                            }

                                            Buchungsregeln_Temp.RulesMessages.List_RulesMessage.RemoveAt(i + 1);
                                            i--;
                                        }
                                    }
                                }
                            }
                        }

                        #region Senden

                        XmlSerializerNamespaces Namespaces_Temp = new XmlSerializerNamespaces();
                        Namespaces_Temp.Add(string.Empty, "http://www.opentravel.org/OTA/2003/05");
                        var Serializer_Temp = new XmlSerializer(typeof (OTA_HotelBookingRuleNotifRQ.Buchungsregeln));
                        sXml = Functions_Temp.Get_ResponseXml(Serializer_Temp, Buchungsregeln_Return, Namespaces_Temp);
                        // A single request for all rows. The first 39 characters of the serialized
                        // text are dropped as in the other methods.
                        sXmlResponse = Functions_Temp.Send_Request("https://staging.hotel-spider.ch/ota/OTA_HotelBookingRuleNotif/2014A", sXml.Substring(39));

                        #endregion

                        #region Protokoll

                        Functions_Temp.Write_ProtokollWebservice("Connect", sXml, "OTA_HotelBookingRuleNotifRQ", "https://staging.hotel-spider.ch/ota/OTA_HotelBookingRuleNotif/2014A Request", sHotelId, "Spider");
                        Functions_Temp.Write_ProtokollWebservice("Connect", sXmlResponse, "OTA_HotelBookingRuleNotifRQ", "https://staging.hotel-spider.ch/ota/OTA_HotelBookingRuleNotif/2014A Response", sHotelId, "Spider");

                        #endregion
                    }

                    #endregion

                    #endregion
                }

                #endregion

                #region Status

                // The same success rule as in the minimum stay method: an empty response, or
                // "SUCCESS" without "ERROR" in any case, marks the rows as sent.
                if (sXmlResponse == "" || (sXmlResponse.ToUpper().Contains("SUCCESS")
                        && !sXmlResponse.ToUpper().Contains("ERROR")))
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "SPIDER");
                }
                else
                {
                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sXml, sXmlResponse, "Spider");
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Not rethrown. The rows stay unmarked and are tried again by a later call.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Sends changed departure days. For each row not yet sent, the stored arrival days of the
        /// same year and category are applied first through Get_Anreisetage. WERT_NEU is then
        /// applied with the same logic as Get_Abreisetage. Merging, sending and marking rows follow
        /// the other change methods.
        /// </summary>
        public void Send_AbreisetageAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                #region Felder

                string sXml = "";
                string sXmlResponse = "";

                SpiderFunctions SpiderFunctions_Temp = new SpiderFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                AnreisetageFunctions AnreisetageFunctions_Temp = new AnreisetageFunctions();
                List<Kategorie> Kategorie_Liste = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId);
                global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Spider Spider_Temp = SpiderFunctions_Temp.Get_Spider(sHotelId, "Connect");
                // Replaced by the loaded arrival days on the first processed row, because iJahr
                // starts at 0.
                Anreisetage Anreisetage_Temp = new Anreisetage();

                #endregion

                #region

                // Requires the departure flag. If it is off, the rows are still marked as sent,
                // since no response is received.
                if (Functions_Temp.Check_HotelId(sHotelId) && Spider_Temp.bAktiv && Spider_Temp.bAbreise)
                {
                    #region

                    OTA_HotelBookingRuleNotifRQ.Buchungsregeln Buchungsregeln_Temp = new OTA_HotelBookingRuleNotifRQ.Buchungsregeln();
                    Buchungsregeln_Temp.sTimeStamp = DateTime.UtcNow.ToString("o");
                    Buchungsregeln_Temp.sTarget = "Production";
                    Buchungsregeln_Temp.sVersion = "1.0";
                    Buchungsregeln_Temp.sPrimaryLangID = "en";
                    Buchungsregeln_Temp.POS = new OTA_HotelBookingRuleNotifRQ.POS
                    {
                            Source = new OTA_HotelBookingRuleNotifRQ.Source
                            {
                                    RequestorID = new OTA_HotelBookingRuleNotifRQ.RequestorID
                                    {
                                            sID = Spider_Temp.sRequestorId,
                                            sMessagePassword = Spider_Temp.sMessagePasswort
                                    }
                            }
                    };
                    Buchungsregeln_Temp.RulesMessages = new OTA_HotelBookingRuleNotifRQ.RulesMessages
                    {
                            sHotelCode = Spider_Temp.sHotelIdSpider,
                            sHotelName = Spider_Temp.sHotelname
                    };

                    OTA_HotelBookingRuleNotifRQ.Buchungsregeln Buchungsregeln_Return = Buchungsregeln_Temp;

                    #region

                    // Arrival data is cached per year, the same way as the departure data in
                    // Send_AnreisetageAenderung.
                    int iJahr = 0;
                    for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        if (!Convert.ToBoolean(DataTable_Temp.Rows[i]["SPIDER"]))
                        {
                            int iJahrDT = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT"));
                            if (iJahr != iJahrDT)
                            {
                                // Reloaded only when the row's year changes from the previous row.
                                Anreisetage_Temp = AnreisetageFunctions_Temp.Get_Anreisetage(iJahrDT, sHotelId, "Connect");
                                iJahr = iJahrDT;
                            }

                            Kategorie Kategorie_Temp = Kategorie_Liste.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));

                            if (Kategorie_Temp != null)
                            {
                                #region Felder

                                string sMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "SPIDER", "KATEGORIE_ID", Spider_Temp.Id.ToString());
                                string sMappingRate = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "SPIDER", "RATE_KATEGORIE_ID", Spider_Temp.Id.ToString());

                                #endregion

                                if (sMapping != Kategorie_Temp.sMapping && sMappingRate != Kategorie_Temp.sMapping)
                                {
                                    #region Werteermittlung

                                    // The same lookup by rate plan code and day as in the other
                                    // change methods. Rows for the same code and day share one
                                    // message.
                                    OTA_HotelBookingRuleNotifRQ.RulesMessage RulesMessage_Akt = Buchungsregeln_Temp.RulesMessages.List_RulesMessage.FirstOrDefault(o => o.StatusApplicationControl.sInvCode == sMappingRate && o.StatusApplicationControl.sStart == new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT")) - 1).ToString("yyyy-MM-dd"));
                                    if (RulesMessage_Akt == null || string.IsNullOrWhiteSpace(RulesMessage_Akt.StatusApplicationControl.sInvCode))
                                    {
                                        RulesMessage_Akt = new OTA_HotelBookingRuleNotifRQ.RulesMessage();
                                        RulesMessage_Akt.StatusApplicationControl.sInvCode = sMappingRate;
                                        Buchungsregeln_Temp.RulesMessages.List_RulesMessage.Add(RulesMessage_Akt);
                                    }

                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                    DateTime DateTime_Akt = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1);
                                    DateTime_Akt = DateTime_Akt.AddDays(iTag - 1);
                                    // True means departure closed on that day.
                                    bool bWert = Functions_Temp.Get_Boolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "BOOL").ToString());
                                    OTA_HotelBookingRuleNotifRQ.BookingRule BookingRule_Temp1 = new OTA_HotelBookingRuleNotifRQ.BookingRule();

                                    #endregion

                                    #region

                                    // Applied first, so the status it sets ("Master" with "Open"
                                    // or "Close") is what the departure logic below reads. Without
                                    // arrival data for the day, the rule keeps no
                                    // RestrictionStatus.
                                    Get_Anreisetage(ref BookingRule_Temp1, Anreisetage_Temp, Kategorie_Temp.Id, DateTime_Akt, sHotelId);

                                    RulesMessage_Akt.StatusApplicationControl.sStart = DateTime_Akt.ToString("yyyy-MM-dd");
                                    RulesMessage_Akt.StatusApplicationControl.sEnd = DateTime_Akt.ToString("yyyy-MM-dd");

                                    // A status is created only for a closed departure. An open
                                    // departure leaves the rule as Get_Anreisetage left it.
                                    if (BookingRule_Temp1.RestrictionStatus == null && bWert)
                                    {
                                        BookingRule_Temp1.RestrictionStatus = new OTA_HotelBookingRuleNotifRQ.RestrictionStatus();
                                    }

                                    // Departure closed: an open day becomes "Departure"/"Close". A
                                    // status created just above is not changed by this branch.
                                    if (bWert)
                                    {
                                        if (BookingRule_Temp1.RestrictionStatus.sStatus == "Open")
                                        {
                                            BookingRule_Temp1.RestrictionStatus.sRestriction = "Departure";
                                            BookingRule_Temp1.RestrictionStatus.sStatus = "Close";
                                        }
                                    }
                                    else
                                    {
                                        // Departure open and arrival closed: "Master" is narrowed
                                        // to "Arrival", so only arrivals stay blocked.
                                        if (BookingRule_Temp1.RestrictionStatus.sStatus == "Close")
                                        {
                                            BookingRule_Temp1.RestrictionStatus.sRestriction = "Arrival";
                                            BookingRule_Temp1.RestrictionStatus.sStatus = "Close";
                                        }
                                    }

                                    // Attached to the row's message, which is already in the list.
                                    RulesMessage_Akt.List_BookingRule.Add(BookingRule_Temp1);

                                    #endregion
                                }
                            }
                        }
                    }

                    #endregion

                    #region Vereinfachung Regeln

                    // The same merge of touching equal ranges per code as in the other change
                    // methods, then one request.
                    if (Buchungsregeln_Temp.RulesMessages.List_RulesMessage.Count > 0)
                    {

                        Buchungsregeln_Temp.RulesMessages.List_RulesMessage = Buchungsregeln_Temp.RulesMessages.List_RulesMessage.OrderBy(o => o.StatusApplicationControl.sInvCode).ThenBy(o => o.StatusApplicationControl.sStart).ToList();

                        for (int i = 0; i < Buchungsregeln_Temp.RulesMessages.List_RulesMessage.Count; i++)
                        {
                            if (i + 1 < Buchungsregeln_Temp.RulesMessages.List_RulesMessage.Count)
                            {
                                if (Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i].List_BookingRule.Count > 0 &&
                                        Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i + 1].List_BookingRule.Count > 0)
                                {
                                    if (Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i].StatusApplicationControl.sInvCode ==
                                            Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i + 1].StatusApplicationControl.sInvCode)
                                    {
                                        if (Check_Daten(sHotelId, Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i].List_BookingRule[0], Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i + 1].List_BookingRule[0]))
                                        {
                                            if (Functions_Temp.Get_Datetime(Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i].StatusApplicationControl.sStart).Date ==
                                                    Functions_Temp.Get_Datetime(Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i + 1].StatusApplicationControl.sEnd).AddDays(1).Date)
                                            {
                                                Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i].StatusApplicationControl.sStart = Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i + 1].StatusApplicationControl.sStart;
                                            }
                                            else if (Functions_Temp.Get_Datetime(Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i].StatusApplicationControl.sEnd).AddDays(1).Date ==
                                                    Functions_Temp.Get_Datetime(Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i + 1].StatusApplicationControl.sStart).Date)
                                            {
                                                Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i].StatusApplicationControl.sEnd = Buchungsregeln_Temp.RulesMessages.List_RulesMessage[i + 1].StatusApplicationControl.sEnd;
                                            }
                                            else
                                            {
                                                continue;
                                            }

                                            Buchungsregeln_Temp.RulesMessages.List_RulesMessage.RemoveAt(i + 1);
                                            i--;
                                        }
                                    }
                                }
                            }
                        }

                        #region Senden

                        XmlSerializerNamespaces Namespaces_Temp = new XmlSerializerNamespaces();
                        Namespaces_Temp.Add(string.Empty, "http://www.opentravel.org/OTA/2003/05");
                        var Serializer_Temp = new XmlSerializer(typeof (OTA_HotelBookingRuleNotifRQ.Buchungsregeln));
                        sXml = Functions_Temp.Get_ResponseXml(Serializer_Temp, Buchungsregeln_Return, Namespaces_Temp);
                        // Sent to the same fixed endpoint, with the first 39 characters of the
                        // serialized text dropped.
                        sXmlResponse = Functions_Temp.Send_Request("https://staging.hotel-spider.ch/ota/OTA_HotelBookingRuleNotif/2014A", sXml.Substring(39));

                        #endregion

                        #region Protokoll

                        Functions_Temp.Write_ProtokollWebservice("Connect", sXml, "OTA_HotelBookingRuleNotifRQ", "https://staging.hotel-spider.ch/ota/OTA_HotelBookingRuleNotif/2014A Request", sHotelId, "Spider");
                        Functions_Temp.Write_ProtokollWebservice("Connect", sXmlResponse, "OTA_HotelBookingRuleNotifRQ", "https://staging.hotel-spider.ch/ota/OTA_HotelBookingRuleNotif/2014A Response", sHotelId, "Spider");

                        #endregion
                    }

                    #endregion

                    #endregion
                }

                #endregion

                #region Status

                // Rows are marked as sent on an empty response or on "SUCCESS" without "ERROR".
                // Otherwise support gets the request and the response.
                if (sXmlResponse == "" || (sXmlResponse.ToUpper().Contains("SUCCESS")
                        && !sXmlResponse.ToUpper().Contains("ERROR")))
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "SPIDER");
                }
                else
                {
                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sXml, sXmlResponse,"Spider");
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Logged and mailed, then swallowed. The rows stay unmarked because the status
                // block was skipped.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        #endregion
    }
}
