/*
 * Sends a hotel's arrival, departure and minimum-stay rules as OTA booking-rule SOAP requests,
 * once for each active channel entry of the hotel. Send_DatenKomplett rebuilds the rules day by
 * day from stored settings for the current year and the next two. It folds equal consecutive days
 * into ranges with Check_Daten and sends one request per mapped category and year. The three
 * Send_…Aenderung methods instead turn change-table rows into one-day rules, merge neighbours,
 * send one request per entry and then mark the rows. Get_Anreisetage must run before
 * Get_Abreisetage, because the second reads the status the first leaves.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Feratel
{
    using Feratel = global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Feratel;
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;

    /// <summary>
    /// Has no fields. Every helper object is created inside the method that uses it. The private
    /// Get_ methods write into the BookingRule they receive instead of returning a value, so the
    /// caller's rule object carries their combined result.
    /// </summary>
    public class OTA_HotelBookingRuleNotifRQFunctions
    {
        public OTA_HotelBookingRuleNotifRQFunctions()
        {
        }

        /// <summary>
        /// Methode zum Senden der Regeln.
        /// </summary>
        /// <param name="sHotelId">Hotel-ID</param>
        public void Send_DatenKomplett(string sHotelId)
        {
            // Created before the try so the catch block can use it. The method walks channel
            // entries, then categories, then three calendar years, and builds and sends one
            // request for each mapped category and year. Example: two active entries with five
            // mapped categories each give 2 × 5 × 3 = 30 requests. Any exception, including those
            // rethrown by the Get_ helpers, ends the whole run, so entries, categories and years
            // not yet reached are not sent.
            Functions Functions_Temp = new Functions();

            try
            {
                FeratelFunctions FeratelFunctions_Temp = new FeratelFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                // These loaders are queried by year inside the category loop below, so their data
                // is fetched again for every category. Their results hold lists for all
                // categories, and the Get_ helpers pick the current category's part out of them by
                // KId.
                MindestaufenthaltFunctions Mindestaufenthalt_Functions_Temp = new MindestaufenthaltFunctions();
                AnreisetageFunctions Anreisetage_Functions_Temp = new AnreisetageFunctions();
                AbreisetageFunctions Abreisetage_Functions_Temp = new AbreisetageFunctions();
                // The list elements are used only for their id field. The full entry, with its
                // flags, is loaded again for each element through Get_Feratel below.
                List<Feratel> FeratelListe_Temp = FeratelFunctions_Temp.Get_FeratelListe(sHotelId);

                // A null list skips all work without an error, and an empty list does the same
                // because the loop body never runs.
                if (Functions_Temp.Check_HotelId(sHotelId) && FeratelListe_Temp != null)
                {
                    for (int i = 0; i < FeratelListe_Temp.Count; i++)
                    {
                        Feratel Feratel_Temp = FeratelFunctions_Temp.Get_Feratel(sHotelId, "Connect", FeratelListe_Temp[i].sHotelIdFeratel);

                        // A null result or an inactive entry is skipped without any log or mail.
                        if (Feratel_Temp != null && Feratel_Temp.bAktiv)
                        {
                            // At least one rule kind must be enabled for the entry. Each flag is
                            // checked again per day below, so a disabled kind leaves its part of
                            // every rule unset.
                            if (Feratel_Temp.bMindestaufenthalt || Feratel_Temp.bAnreise || Feratel_Temp.bAbreise)
                            {
                                List<Kategorie> KategorieListe_Temp = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false);

                                for (int j = 0; j < KategorieListe_Temp.Count; j++)
                                {
                                    // Looks up the rate code this category has for the current
                                    // channel entry; the entry's Id is passed as a string. A
                                    // result equal to the category's own sMapping is treated as
                                    // unmapped, and the category is skipped for this entry.
                                    string sMappingRate = Functions_Temp.Get_MappingSystem(sHotelId, KategorieListe_Temp[j].Id, KategorieListe_Temp[j].sMapping, "FERATEL", "RATE_KATEGORIE_ID", Feratel_Temp.Id.ToString());

                                    if (sMappingRate != KategorieListe_Temp[j].sMapping)
                                    {
                                        int iYear = DateTime.Now.Year;
                                        // Runs three times. Example: started in year Y, iYear
                                        // takes Y, Y+1 and Y+2, and each pass builds and sends its
                                        // own request. iYear is only incremented at the end of the
                                        // body, so no code in the body may continue this loop
                                        // early.
                                        while (iYear <= DateTime.Now.AddYears(2).Year)
                                        {
                                            //Erstellt die Xml-Datei die an Feratel gesendet wird
                                            OTA_HotelBookingRuleNotifRQ.Buchungsregeln Buchungsregeln_Temp = new OTA_HotelBookingRuleNotifRQ.Buchungsregeln();

                                            // The round-trip format "o" of DateTime.UtcNow gives
                                            // an ISO 8601 timestamp with a Z suffix. It is taken
                                            // fresh for each request.
                                            Buchungsregeln_Temp.sTimeStamp = DateTime.UtcNow.ToString("o");
                                            // Target, version and primary language are fixed for
                                            // every request this class builds. The same header
                                            // block is repeated in all three change methods, so a
                                            // change here has to be made there as well.
                                            Buchungsregeln_Temp.sTarget = "Production";
                                            Buchungsregeln_Temp.sVersion = "1.0";
                                            Buchungsregeln_Temp.sPrimaryLangID = "en";
                                            Buchungsregeln_Temp.POS = new OTA_HotelBookingRuleNotifRQ.POS();
                                            Buchungsregeln_Temp.POS.Source = new OTA_HotelBookingRuleNotifRQ.Source();
                                            // The agent duty code comes from a static setting on
                                            // Common, not from the channel entry, so it is the
                                            // same for every entry and hotel.
                                            Buchungsregeln_Temp.POS.Source.sAgentDutyCode = Common.sSystemFeratelBenutzername;
                                            Buchungsregeln_Temp.RuleMessages = new OTA_HotelBookingRuleNotifRQ.RuleMessages();
                                            // The hotel is identified on the remote side by a
                                            // field of the channel entry rather than by sHotelId,
                                            // so two entries of one hotel send different hotel
                                            // codes when those fields differ.
                                            Buchungsregeln_Temp.RuleMessages.sHotelCode = Feratel_Temp.sHotelIdFeratel;

                                            // Each request carries exactly one RuleMessage, for
                                            // this category's mapped rate code. Its BookingRule
                                            // list is filled by the day loop below.
                                            OTA_HotelBookingRuleNotifRQ.RuleMessage RuleMessage_Temp = new OTA_HotelBookingRuleNotifRQ.RuleMessage();
                                            RuleMessage_Temp.StatusApplicationControl = new OTA_HotelBookingRuleNotifRQ.StatusApplicationControl();
                                            RuleMessage_Temp.StatusApplicationControl.sInvCode = sMappingRate;

                                            // This empty instance is never sent. The first day of
                                            // the loop replaces it, and the break branch skips the
                                            // add when it fires on that first day.
                                            OTA_HotelBookingRuleNotifRQ.BookingRule BookingRule_Alt = new OTA_HotelBookingRuleNotifRQ.BookingRule();

                                            DateTime dtStart = DateTime.Now;

                                            // The current year starts today and later years start
                                            // on 1 January. Example: run on day 70 of year Y, year
                                            // Y covers day 70 to 31 December, while Y+1 and Y+2
                                            // are covered in full. Past days of the current year
                                            // are never sent.
                                            if (iYear != DateTime.Now.Year)
                                            {
                                                dtStart = new DateTime(iYear, 1, 1);
                                            }

                                            //MindestaufenthaltAnzahl
                                            Mindestaufenthalt MindestaufenthaltNeu_Temp = Mindestaufenthalt_Functions_Temp.Get_Mindestaufenthalt(sHotelId, "Connect", iYear);
                                            // Both are loaded per year and per category pass. A
                                            // null result is accepted, because the helpers then
                                            // leave the rules untouched.
                                            Anreisetage Anreisetage_Temp = Anreisetage_Functions_Temp.Get_Anreisetage(iYear, sHotelId, "Connect");
                                            Abreisetage Abreisetage_Temp = Abreisetage_Functions_Temp.Get_Abreisetage(iYear, sHotelId, "Connect");

                                            // Walks one day at a time up to 31 December of iYear.
                                            // Starting from dtStart.Date keeps every DateTime_Temp
                                            // at midnight, which the equality tests against
                                            // dtStart.Date and 31 December below rely on.
                                            for (DateTime DateTime_Temp = dtStart.Date; DateTime_Temp.Date <= new DateTime(iYear, 12, 31); DateTime_Temp = DateTime_Temp.AddDays(1))
                                            {
                                                // Days more than 800 days ahead are never sent. When
                                                // the limit falls inside a year, the loop stops
                                                // before 31 December. The flush branch below is then
                                                // never reached, so the last open range is added
                                                // here.
                                                if (DateTime_Temp.Date > DateTime.Now.AddDays(800).Date)
                                                {
                                                    // On the first day there is no finished range yet,
                                                    // because BookingRule_Alt still holds the empty
                                                    // placeholder, so nothing is added. Example: started
                                                    // on day 30 of year Y, the cutoff lands about day
                                                    // 100 of Y+2, give or take a leap day. Started on
                                                    // day 300, it lies in Y+3, and the Y+2 pass reaches
                                                    // 31 December normally.
                                                    if (DateTime_Temp != dtStart.Date)
                                                    {
                                                        RuleMessage_Temp.List_BookingRule.Add(BookingRule_Alt);
                                                    }
                                                    break;
                                                }

                                                OTA_HotelBookingRuleNotifRQ.BookingRule BookingRule_Temp = new OTA_HotelBookingRuleNotifRQ.BookingRule();

                                                // Start and end begin on the same day. Only the
                                                // range held in BookingRule_Alt later has its sEnd
                                                // moved forward.
                                                BookingRule_Temp.sStart = DateTime_Temp.ToString("yyyy-MM-dd");
                                                BookingRule_Temp.sEnd = DateTime_Temp.ToString("yyyy-MM-dd");

                                                // Order matters here. Arrival data must be applied
                                                // before departure data, because Get_Abreisetage
                                                // decides from the status Get_Anreisetage left on
                                                // the rule. Minimum stay only adds a LengthOfStay
                                                // entry and does not depend on the other two.
                                                if (Feratel_Temp.bAnreise)
                                                {
                                                    // The rule is passed by ref, but the helpers only
                                                    // change its fields and never replace the reference.
                                                    Get_Anreisetage(ref BookingRule_Temp, Anreisetage_Temp, KategorieListe_Temp[j].Id, DateTime_Temp, sHotelId);
                                                }

                                                if (Feratel_Temp.bAbreise)
                                                {
                                                    Get_Abreisetage(ref BookingRule_Temp, Abreisetage_Temp, KategorieListe_Temp[j].Id, DateTime_Temp, sHotelId);
                                                }

                                                if (Feratel_Temp.bMindestaufenthalt)
                                                {
                                                    Get_Mindestaufenthalt(ref BookingRule_Temp, MindestaufenthaltNeu_Temp, KategorieListe_Temp[j].Id, DateTime_Temp, sHotelId);
                                                }

                                                // Days are folded into ranges. Example: days 1–3
                                                // closed and day 4 open. Day 1 becomes
                                                // BookingRule_Alt, and days 2 and 3 match it and
                                                // push its sEnd to day 3. Day 4 differs, so the day
                                                // 1–3 range is added and day 4 becomes the new open
                                                // range.
                                                if (DateTime_Temp == dtStart.Date)
                                                {
                                                    BookingRule_Alt = BookingRule_Temp;
                                                }
                                                else if (DateTime_Temp == new DateTime(iYear, 12, 31))
                                                {
                                                    // 31 December ends the pass, so the open range is
                                                    // flushed here. A matching last day extends the
                                                    // range and adds it. A differing last day adds the
                                                    // open range and then the one-day rule for 31
                                                    // December.
                                                    if (Check_Daten(sHotelId, BookingRule_Alt, BookingRule_Temp))
                                                    {
                                                        BookingRule_Alt.sEnd = DateTime_Temp.ToString("yyyy-MM-dd");

                                                        RuleMessage_Temp.List_BookingRule.Add(BookingRule_Alt);
                                                    }
                                                    else
                                                    {
                                                        RuleMessage_Temp.List_BookingRule.Add(BookingRule_Alt);
                                                        RuleMessage_Temp.List_BookingRule.Add(BookingRule_Temp);
                                                    }
                                                }
                                                else if (Check_Daten(sHotelId, BookingRule_Alt, BookingRule_Temp))
                                                {
                                                    // The range only widens. The rule for this day is
                                                    // not kept, since it carries the same restriction
                                                    // and stay values as BookingRule_Alt.
                                                    BookingRule_Alt.sEnd = DateTime_Temp.ToString("yyyy-MM-dd");
                                                }
                                                else
                                                {
                                                    // The finished range is added before BookingRule_Alt
                                                    // moves to the new day, so each range object is
                                                    // added exactly once.
                                                    RuleMessage_Temp.List_BookingRule.Add(BookingRule_Alt);

                                                    BookingRule_Alt = BookingRule_Temp;
                                                }
                                            }
                                            // The message is attached only after the whole year is
                                            // folded. Unlike in the change methods, nothing here
                                            // checks that the message holds any rules before the
                                            // request is sent.
                                            Buchungsregeln_Temp.RuleMessages.List_RuleMessage.Add(RuleMessage_Temp);
                                            //Types must match the ones used in FERATEL request.
                                            var ns = new XmlSerializerNamespaces();
                                            // The xsd and xsi prefixes are registered for the
                                            // serializer. The change methods pass null in this
                                            // place instead.
                                            ns.Add("xsd", "http://www.w3.org/2001/XMLSchema");
                                            ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");

                                            // The OpenTravel 2003/05 namespace is the default
                                            // namespace for serialized elements whose mapping does
                                            // not name its own.
                                            var serializer = new XmlSerializer(typeof(OTA_HotelBookingRuleNotifRQ.Buchungsregeln), "http://www.opentravel.org/OTA/2003/05");

                                            //Erstellt den Request
                                            string sWebserviceRequest_Temp = Functions_Temp.Get_ResponseXml(serializer, Buchungsregeln_Temp, ns, "UTF-8");

                                            // The serialized text loses its first 39 characters
                                            // and is put into a SOAP 1.1 envelope body by string
                                            // concatenation. Text shorter than 39 characters makes
                                            // Substring throw, which ends the run in the catch
                                            // below.
                                            sWebserviceRequest_Temp = @"<soap:Envelope xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:soap=""http://schemas.xmlsoap.org/soap/envelope/""><soap:Body>" + sWebserviceRequest_Temp.Substring(39) + @"</soap:Body></soap:Envelope>";

                                            // SOAP 1.1 names the operation in the SOAPAction
                                            // header. Every method in this class sends the same
                                            // value.
                                            NameValueCollection Header_Temp = new NameValueCollection { { "SOAPAction", "OTA_HotelBookingRuleNotifRQ" } };

                                            //Sendet die Rate nach Feratel
                                            string sWebserviceResponse_Temp = Functions_Temp.Send_Request(
                                                "http://interface.deskline.net/OTA/ImportConditionTemplates.asmx",
                                                sWebserviceRequest_Temp,
                                                "",
                                                "",
                                                "text/xml; charset=utf-8",
                                                false,
                                                Header_Temp,
                                                "POST",
                                                "",
                                                null,
                                                false,
                                                "interface.deskline.net");

                                            //Schreibt den Request/Response in die Datenbank
                                            Functions_Temp.Write_ProtokollWebservice("Connect", sWebserviceRequest_Temp, "OTA_HotelBookingRuleNotifRQ", "http://interface.deskline.net/OTA/ImportConditionTemplates.asmx Request", sHotelId, "Feratel", null, null);
                                            // Both request and response are written to the
                                            // web-service log before the response is judged, so
                                            // failed sends are recorded too.
                                            Functions_Temp.Write_ProtokollWebservice("Connect", sWebserviceResponse_Temp, "OTA_HotelBookingRuleNotifRQ", "http://interface.deskline.net/OTA/ImportConditionTemplates.asmx Response", sHotelId, "Feratel", null, null);

                                            // An empty or whitespace response triggers no support
                                            // mail and is only visible in the log written above.
                                            if (!string.IsNullOrWhiteSpace(sWebserviceResponse_Temp))
                                            {
                                                // A case-insensitive substring test on the raw
                                                // response text. A body with SUCCESS and no ERROR
                                                // passes. A body lacking SUCCESS, or containing
                                                // ERROR anywhere, even next to SUCCESS, sends the
                                                // mail. The request is not retried in either case,
                                                // and the loop goes on to the next year.
                                                if (!sWebserviceResponse_Temp.ToUpper().Contains("SUCCESS") ||
                                                    sWebserviceResponse_Temp.ToUpper().Contains("ERROR"))
                                                {
                                                    //Sendet eine Email an den Support
                                                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sWebserviceRequest_Temp, sWebserviceResponse_Temp, "Feratel", "");
                                                }
                                            }
                                            // Must stay the last step of the body, or the while
                                            // condition never changes.
                                            iYear++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                // Logs to the error protocol and mails the error. The exception is not rethrown,
                // so callers cannot tell a failed run from a successful one.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
            }
        }

        /// <summary>
        /// Vergleicht die erste Regel mit der zweiten Regel.
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="BookingRule_Alt"></param>
        /// <param name="BookingRule_Neu"></param>
        /// <returns></returns>
        private bool Check_Daten(string sHotelId, OTA_HotelBookingRuleNotifRQ.BookingRule BookingRule_Alt, OTA_HotelBookingRuleNotifRQ.BookingRule BookingRule_Neu)
        {
            // Returns true when BookingRule_Neu may be folded into BookingRule_Alt. Only
            // RestrictionStatus and the LengthOfStay entries are compared. sStart and sEnd are
            // ignored, so each caller checks contiguity of dates on its own.
            Functions Functions_Temp = new Functions();

            try
            {
                // The restriction fields are compared only when both rules have a
                // RestrictionStatus. When only one has it, this block is skipped, and that
                // difference alone does not return false. Example: Master/Close against
                // Master/Open passes the sRestriction test and returns false at sStatus.
                if (BookingRule_Alt.RestrictionStatus != null && 
                    BookingRule_Neu.RestrictionStatus != null)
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

                // The comparison is one-sided. Only the entries of the old rule are checked
                // against the new one, so a new rule with extra LengthOfStay entries still counts
                // as equal. A null list on only one side makes the rules unequal.
                if ((BookingRule_Alt.List_LengthOfStay == null) != (BookingRule_Neu.List_LengthOfStay == null))
                {
                    return false;
                }

                if (BookingRule_Alt.List_LengthOfStay != null && 
                    BookingRule_Neu.List_LengthOfStay != null)
                {
                    // Entries are compared by position. Example: old [MinLOS, 3, Day] against new
                    // [MinLOS, 3, Day] is equal. An old rule with two entries against a new one
                    // with one entry returns false in the else branch.
                    for (int i = 0; i < BookingRule_Alt.List_LengthOfStay.Count; i++)
                    {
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

                            if (BookingRule_Alt.List_LengthOfStay[i].sTimeUnit != BookingRule_Neu.List_LengthOfStay[i].sTimeUnit)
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

                return true;
            }
            catch (Exception Exception_Temp)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                // A failure counts as a difference, so callers start a new range or keep two
                // messages apart. Unlike the Get_ helpers, nothing is mailed or rethrown here.
                return false;
            }
        }

        /// <summary>
        /// Erstellt die einzelne Regel entspr. den Daten in DataTable.
        /// </summary>
        /// <param name="BookingRule_Temp"></param>
        /// <param name="Anreisetage_Temp"></param>
        /// <param name="KategorieId"></param>
        /// <param name="DateTime_Temp"></param>
        /// <param name="sHotelId"></param>
        private void Get_Anreisetage(ref OTA_HotelBookingRuleNotifRQ.BookingRule BookingRule_Temp, 
                                     Anreisetage Anreisetage_Temp, 
                                     Guid KategorieId, 
                                     DateTime DateTime_Temp, 
                                     string sHotelId)
        {
            // Looks up the category by KId and then the exact calendar day; with duplicates the
            // first match wins. When either lookup finds nothing, the rule is left unchanged and
            // its RestrictionStatus may stay null.
            try
            {
                if (Anreisetage_Temp != null && 
                    Anreisetage_Temp.L_AnK != null)
                {
                    AnreisetageKategorie AnreisetageKategorie_Temp = Anreisetage_Temp.L_AnK.FirstOrDefault(o => o.KId == KategorieId);

                    if (AnreisetageKategorie_Temp != null && 
                        AnreisetageKategorie_Temp.L_A != null)
                    {
                        Aktiv Aktiv_Temp = AnreisetageKategorie_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                        if (Aktiv_Temp != null)
                        {
                            // An existing status is overwritten, not merged: whatever was set
                            // before becomes Master with Open or Close.
                            if (BookingRule_Temp.RestrictionStatus == null)
                            {
                                BookingRule_Temp.RestrictionStatus = new OTA_HotelBookingRuleNotifRQ.RestrictionStatus();
                            }
                            BookingRule_Temp.RestrictionStatus.sRestriction = "Master";
                            BookingRule_Temp.RestrictionStatus.sStatus = "Open";
                            
                            // A set bAktiv flag gives Master/Close and a cleared one gives
                            // Master/Open. Get_Abreisetage reads exactly these two outcomes.
                            if(Aktiv_Temp.bAktiv)
                            {
                                BookingRule_Temp.RestrictionStatus.sStatus = "Close";
                            }
                        }
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                Functions Functions_Temp = new Functions();
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                // The error is logged and mailed here and then rethrown. The calling public
                // method's catch logs and mails it a second time, and in Send_DatenKomplett the
                // whole run stops.
                throw;
            }
        }

        /// <summary>
        /// Erstellt die einzelne Regel entspr. den Daten in DataTable.
        /// </summary>
        /// <param name="BookingRule_Temp"></param>
        /// <param name="Abreisetage_Temp"></param>
        /// <param name="KategorieId"></param>
        /// <param name="DateTime_Temp"></param>
        /// <param name="sHotelId"></param>
        private void Get_Abreisetage(ref OTA_HotelBookingRuleNotifRQ.BookingRule BookingRule_Temp, Abreisetage Abreisetage_Temp, Guid KategorieId, DateTime DateTime_Temp, string sHotelId)
        {
            // Combines the stored departure flag of one day with the arrival status already on the
            // rule. With a set flag, Master/Open becomes Departure/Close and Master/Close stays
            // Master/Close. With a cleared flag, Master/Close becomes Arrival/Close and
            // Master/Open stays unchanged. No entry for the day leaves the rule untouched.
            try
            {
                if (Abreisetage_Temp != null && 
                    Abreisetage_Temp.L_AbK != null)
                {
                    AbreisetageKategorie AbreisetageKategorie_Temp = Abreisetage_Temp.L_AbK.FirstOrDefault(o => o.KId == KategorieId);

                    if (AbreisetageKategorie_Temp != null && 
                        AbreisetageKategorie_Temp.L_A != null)
                    {
                        Aktiv Aktiv_Temp = AbreisetageKategorie_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                        if (Aktiv_Temp != null)
                        {
                            // A status object is created only when the flag is set. With a cleared
                            // flag and no status, the rule keeps a null RestrictionStatus.
                            if (BookingRule_Temp.RestrictionStatus == null && Aktiv_Temp.bAktiv)
                            {
                                BookingRule_Temp.RestrictionStatus = new OTA_HotelBookingRuleNotifRQ.RestrictionStatus();
                            }

                            if (Aktiv_Temp.bAktiv)
                            {
                                // Only an Open status becomes a departure closure. Any other
                                // status text, including Close, is kept as it is.
                                if(BookingRule_Temp.RestrictionStatus.sStatus == "Open")
                                { 
                                    BookingRule_Temp.RestrictionStatus.sRestriction = "Departure";
                                    BookingRule_Temp.RestrictionStatus.sStatus = "Close";
                                }
                            }
                            else if (BookingRule_Temp.RestrictionStatus != null && BookingRule_Temp.RestrictionStatus.sStatus == "Close")
                            { 
                                // Reached when the day is closed but the departure flag is
                                // cleared. The restriction becomes Arrival and the status stays
                                // Close.
                                BookingRule_Temp.RestrictionStatus.sRestriction = "Arrival";
                                BookingRule_Temp.RestrictionStatus.sStatus = "Close";
                            }
                        }
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                Functions Functions_Temp = new Functions();
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                // Rethrown after logging and mailing, the same way as in Get_Anreisetage.
                throw;
            }
        }

        /// <summary>
        /// Erstellt die einzelne Regel entspr. den Daten in DataTable.
        /// </summary>
        /// <param name="BookingRule_Temp"></param>
        /// <param name="Mindestaufenthalt_Temp"></param>
        /// <param name="KategorieId"></param>
        /// <param name="DateTime_Temp"></param>
        /// <param name="sHotelId"></param>
        private void Get_Mindestaufenthalt(ref OTA_HotelBookingRuleNotifRQ.BookingRule BookingRule_Temp, Mindestaufenthalt Mindestaufenthalt_Temp, Guid KategorieId, DateTime DateTime_Temp, string sHotelId)
        {
            // Appends one MinLOS entry, in days, for the category's value on that day, adding to
            // any LengthOfStay list already present. With no entry for the day, the list stays as
            // it was, possibly null, which Check_Daten treats as different from a non-null list.
            try
            {
                if (Mindestaufenthalt_Temp != null && 
                    Mindestaufenthalt_Temp.L_MK != null)
                {
                    MindestaufenthaltKategorie MindestaufenthaltKategorie_Temp = Mindestaufenthalt_Temp.L_MK.FirstOrDefault(o => o.KId == KategorieId);

                    if (MindestaufenthaltKategorie_Temp != null && 
                        MindestaufenthaltKategorie_Temp.L_MD != null)
                    {
                        MindestaufenthaltDatum MindestaufenthaltDatum_Temp = MindestaufenthaltKategorie_Temp.L_MD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                        if (MindestaufenthaltDatum_Temp != null)
                        {
                            if (BookingRule_Temp.List_LengthOfStay == null)
                            {
                                BookingRule_Temp.List_LengthOfStay = new List<OTA_HotelBookingRuleNotifRQ.LengthOfStay>();
                            }

                            OTA_HotelBookingRuleNotifRQ.LengthOfStay LengthOfStay_Temp = new OTA_HotelBookingRuleNotifRQ.LengthOfStay();
                            LengthOfStay_Temp.sMinMaxMessageType = "MinLOS";
                            LengthOfStay_Temp.sTimeUnit = "Day";

                            // Values of 1 or less, including 0 and negatives, are sent as 1.
                            // Example: iAnz 4 gives "4" and iAnz 0 gives "1".
                            if (MindestaufenthaltDatum_Temp.iAnz > 1)
                            {
                                LengthOfStay_Temp.sTime = MindestaufenthaltDatum_Temp.iAnz.ToString();
                            }
                            else
                            {
                                LengthOfStay_Temp.sTime = "1";
                            }

                            BookingRule_Temp.List_LengthOfStay.Add(LengthOfStay_Temp);
                        }
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                Functions Functions_Temp = new Functions();
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                // Rethrown after logging and mailing, so the caller's catch reports the error
                // again.
                throw;
            }
        }

        /// <summary>
        /// Vergleicht den alten und den neuen Mindestaufenthalt und sendet die Aenderung an Feratel.
        /// </summary>
        public void Send_MindestaufenthaltAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            // Sends one request per active channel entry with minimum stay enabled, built from the
            // change rows in DataTable_Temp. The rows are then marked through
            // Update_AenderungenSchnittstelle. Liste and ListeNichtSenden span all entries, while
            // ListeProKategorie and the request belong to one entry.
            Functions Functions_Temp = new Functions();

            try
            {
                //Die Eintraege aus der Tabelle 'Aenderungen_Schnittstellen'
                List<int> Liste = new List<int>();

                //Die Eintraege, die nicht korrekt an Feratel geschickt wurden
                List<int> ListeNichtSenden = new List<int>();

                FeratelFunctions FeratelFunctions_Temp = new FeratelFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();

                // Unlike in Send_DatenKomplett, categories are loaded once and shared by all
                // entries.
                List<Kategorie> KategorieListe_Temp = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false);
                List<Feratel> FeratelListe_Temp = FeratelFunctions_Temp.Get_FeratelListe(sHotelId);

                if (Functions_Temp.Check_HotelId(sHotelId) && FeratelListe_Temp != null)
                {
                    for (int i = 0; i < FeratelListe_Temp.Count; i++)
                    {
                        Feratel Feratel_Temp = FeratelFunctions_Temp.Get_Feratel(sHotelId, "Connect", FeratelListe_Temp[i].sHotelIdFeratel);

                        // Entries without bMindestaufenthalt are skipped entirely, so their rows
                        // are not added to Liste for them.
                        if (Feratel_Temp != null && Feratel_Temp.bAktiv && Feratel_Temp.bMindestaufenthalt)
                        {
                            // Collects every row number seen for this entry, whether sent or not,
                            // so a failed request holds back all of this entry's rows.
                            List<int> ListeProKategorie = new List<int>();

                            //Erstellt die Xml-Datei die an Feratel gesendet wird
                            OTA_HotelBookingRuleNotifRQ.Buchungsregeln Buchungsregeln_Temp = new OTA_HotelBookingRuleNotifRQ.Buchungsregeln();

                            Buchungsregeln_Temp.sTimeStamp = DateTime.UtcNow.ToString("o");
                            Buchungsregeln_Temp.sTarget = "Production";
                            Buchungsregeln_Temp.sVersion = "1.0";
                            Buchungsregeln_Temp.sPrimaryLangID = "en";
                            Buchungsregeln_Temp.POS = new OTA_HotelBookingRuleNotifRQ.POS();
                            Buchungsregeln_Temp.POS.Source = new OTA_HotelBookingRuleNotifRQ.Source();
                            Buchungsregeln_Temp.POS.Source.sAgentDutyCode = Common.sSystemFeratelBenutzername;
                            Buchungsregeln_Temp.RuleMessages = new OTA_HotelBookingRuleNotifRQ.RuleMessages();
                            Buchungsregeln_Temp.RuleMessages.sHotelCode = Feratel_Temp.sHotelIdFeratel;

                            for (int ii = 0; ii < DataTable_Temp.Rows.Count; ii++)
                            {
                                // Every row is recorded, including rows skipped below because of
                                // the flag column, an unknown or unmapped category, or the 800-day
                                // limit. With two matching entries, each row number is added
                                // twice.
                                Liste.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[ii]["NUMMER"], "INT")));
                                ListeProKategorie.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[ii]["NUMMER"], "INT")));

                                // Rows with this flag set produce no rule but stay in Liste, so
                                // they are marked like sent rows.
                                if (!Convert.ToBoolean(DataTable_Temp.Rows[ii]["FERATEL"]))
                                {
                                    //Wenn eine Rate in Feratel angelegt ist, dann wird sie gesendet
                                    Kategorie Kategorie_Temp = KategorieListe_Temp.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[ii]["KATEGORIE_ID"], "GUID"));

                                    // Rows whose KATEGORIE_ID is not among the hotel's categories
                                    // are dropped without a log entry.
                                    if (Kategorie_Temp != null)
                                    {
                                        string sMappingRate = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "FERATEL", "RATE_KATEGORIE_ID", Feratel_Temp.Id.ToString());

                                        if (sMappingRate != Kategorie_Temp.sMapping)
                                        {
                                            // Rows of one mapped rate collect in a single
                                            // RuleMessage. The first row creates it and later rows
                                            // find it by sInvCode. A blank code is never reused,
                                            // so each such row gets a new message.
                                            OTA_HotelBookingRuleNotifRQ.RuleMessage RuleMessage_Temp = Buchungsregeln_Temp.RuleMessages.List_RuleMessage.FirstOrDefault(o => o.StatusApplicationControl.sInvCode == sMappingRate);

                                            if (RuleMessage_Temp == null || string.IsNullOrWhiteSpace(RuleMessage_Temp.StatusApplicationControl.sInvCode))
                                            {
                                                RuleMessage_Temp = new OTA_HotelBookingRuleNotifRQ.RuleMessage();
                                                RuleMessage_Temp.StatusApplicationControl.sInvCode = sMappingRate;
                                                Buchungsregeln_Temp.RuleMessages.List_RuleMessage.Add(RuleMessage_Temp);
                                            }

                                            // TAG is the day number within JAHR, counted from 1.
                                            // Example: TAG 32 gives 1 February of JAHR. TAG 60
                                            // gives 29 February in a leap year and 1 March
                                            // otherwise.
                                            int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[ii]["TAG"], "INT"));
                                            DateTime dtStart = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[ii]["JAHR"], "INT")), 1, 1);

                                            DateTime dtDatum = dtStart.AddDays(iTag - 1);

                                            // WERT_NEU is read as a string and converted with
                                            // Get_Integer. Values below 2 are sent as 1 further
                                            // down.
                                            int iWert = Functions_Temp.Get_Integer(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[ii]["WERT_NEU"], "STRING").ToString());

                                            // Days more than 800 days ahead are dropped, the same
                                            // limit as in Send_DatenKomplett. The row still counts
                                            // as handled and is marked with the others.
                                            if (dtDatum.Date <= DateTime.Now.AddDays(800).Date)
                                            {
                                                OTA_HotelBookingRuleNotifRQ.BookingRule BookingRule_Temp = new OTA_HotelBookingRuleNotifRQ.BookingRule();
                                                BookingRule_Temp.List_LengthOfStay = new List<OTA_HotelBookingRuleNotifRQ.LengthOfStay>();

                                                BookingRule_Temp.sStart = dtDatum.ToString("yyyy-MM-dd");
                                                BookingRule_Temp.sEnd = dtDatum.ToString("yyyy-MM-dd");

                                                OTA_HotelBookingRuleNotifRQ.LengthOfStay LengthOfStay_Temp = new OTA_HotelBookingRuleNotifRQ.LengthOfStay();
                                                LengthOfStay_Temp.sMinMaxMessageType = "MinLOS";
                                                LengthOfStay_Temp.sTimeUnit = "Day";

                                                if (iWert > 1)
                                                {
                                                    LengthOfStay_Temp.sTime = iWert.ToString();
                                                }
                                                else
                                                {
                                                    LengthOfStay_Temp.sTime = "1";
                                                }

                                                BookingRule_Temp.List_LengthOfStay.Add(LengthOfStay_Temp);

                                                // Each row becomes its own one-day rule, and rules
                                                // inside one message are not merged with each other.
                                                RuleMessage_Temp.List_BookingRule.Add(BookingRule_Temp);
                                            }
                                        }
                                    }
                                }
                            }

                            // Removes messages whose rows all lay past the limit. Each remaining
                            // message then has a first rule, which the sort and the merge below
                            // read as List_BookingRule[0].
                            Buchungsregeln_Temp.RuleMessages.List_RuleMessage = Buchungsregeln_Temp.RuleMessages.List_RuleMessage.Where(o => o.List_BookingRule.Count > 0).ToList();

                            // With no rules to send, no request is made, so none of this entry's
                            // rows can fail.
                            if (Buchungsregeln_Temp.RuleMessages.List_RuleMessage.Count > 0)
                            {
                                //sortieren
                                Buchungsregeln_Temp.RuleMessages.List_RuleMessage = Buchungsregeln_Temp.RuleMessages.List_RuleMessage.OrderBy(o => o.StatusApplicationControl.sInvCode).ThenBy(o => o.List_BookingRule[0].sStart).ToList();

                                //Alle gleichen am selben Tag zusammenfassen
                                for (int ii = 0; ii < Buchungsregeln_Temp.RuleMessages.List_RuleMessage.Count; ii++)
                                {
                                    if (ii + 1 < Buchungsregeln_Temp.RuleMessages.List_RuleMessage.Count)
                                    {
                                        if (Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii].List_BookingRule.Count > 0 && Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii + 1].List_BookingRule.Count > 0)
                                        {
                                            if (Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii].StatusApplicationControl.sInvCode == Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii + 1].StatusApplicationControl.sInvCode)
                                            {
                                                // Two neighbouring messages with the same code are
                                                // merged when their first rules are equal by
                                                // Check_Daten and the second starts the day after
                                                // the first ends. Example: first rule day 10–10 and
                                                // second day 11–11 become 10–11, and the second
                                                // message is removed as a whole.
                                                if (Check_Daten(sHotelId, Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii].List_BookingRule[0], Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii + 1].List_BookingRule[0]))
                                                    {
                                                        DateTime Datum_Temp = Functions_Temp.Get_Datetime(Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii].List_BookingRule[0].sEnd);
                                                        Datum_Temp = Datum_Temp.AddDays(1);

                                                        if (Datum_Temp.Date == Functions_Temp.Get_Datetime(Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii + 1].List_BookingRule[0].sStart).Date)
                                                        {
                                                            Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii].List_BookingRule[0].sEnd = Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii + 1].List_BookingRule[0].sEnd;

                                                            Buchungsregeln_Temp.RuleMessages.List_RuleMessage.RemoveAt(ii + 1);

                                                            // Stepping ii back makes the next pass compare the
                                                            // widened message with its new neighbour, so a chain
                                                            // of adjacent days collapses into one range.
                                                            ii--;
                                                        }
                                                    }
                                            }
                                        }
                                    }
                                }

                                //Erstellt den Request
                                //Types must match the ones used in FERATEL request.
                                var serializer = new XmlSerializer(typeof(OTA_HotelBookingRuleNotifRQ.Buchungsregeln), "http://www.opentravel.org/OTA/2003/05");

                                // No namespace set is passed here, unlike in Send_DatenKomplett.
                                string sWebserviceRequest_Temp = Functions_Temp.Get_ResponseXml(serializer, Buchungsregeln_Temp, null, "UTF-8");

                                sWebserviceRequest_Temp = @"<soap:Envelope xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:soap=""http://schemas.xmlsoap.org/soap/envelope/""><soap:Body>" + sWebserviceRequest_Temp.Substring(39) + @"</soap:Body></soap:Envelope>";

                                NameValueCollection Header_Temp = new NameValueCollection { { "SOAPAction", "OTA_HotelBookingRuleNotifRQ" } };

                                //Sendet die Mindestaufenthalt nach Feratel
                                string sWebserviceResponse_Temp = Functions_Temp.Send_Request("http://interface.deskline.net/OTA/ImportConditionTemplates.asmx",
                                    sWebserviceRequest_Temp,
                                    "",
                                    "",
                                    "text/xml; charset=utf-8",
                                    false,
                                    Header_Temp,
                                    "POST",
                                    "",
                                    null,
                                    false,
                                    "interface.deskline.net");

                                //Schreibt den Request/Response in die Datenbank
                                Functions_Temp.Write_ProtokollWebservice("Connect", sWebserviceRequest_Temp, "OTA_HotelBookingRuleNotifRQ", "http://interface.deskline.net/OTA/ImportConditionTemplates.asmx Request", sHotelId, "Feratel", null, null);
                                Functions_Temp.Write_ProtokollWebservice("Connect", sWebserviceResponse_Temp, "OTA_HotelBookingRuleNotifRQ", "http://interface.deskline.net/OTA/ImportConditionTemplates.asmx Response", sHotelId, "Feratel", null, null);

                                // Only an ERROR substring, in any letter case, counts as failure
                                // here. A response without SUCCESS is accepted, unlike in
                                // Send_DatenKomplett.
                                if (sWebserviceResponse_Temp.ToUpper().Contains("ERROR"))
                                {
                                    // All of this entry's row numbers are marked as failed, not
                                    // only the rows that went into the request.
                                    ListeNichtSenden.AddRange(ListeProKategorie);

                                    //Sendet eine Email an den Support
                                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sWebserviceRequest_Temp, sWebserviceResponse_Temp, "Feratel", "");
                                }
                            }
                        }
                    }
                }

                // Every copy of a failed row number is removed, even when several channel entries
                // added it, so the row is not cleaned up.
                if (ListeNichtSenden.Count > 0)
                {
                    for (int i = 0; i < ListeNichtSenden.Count; i++)
                    {
                        Liste.RemoveAll(o => o == ListeNichtSenden[i]);
                    }
                }

                //Loescht die Tabelleneintraege
                if (Liste.Count == 0 && ListeNichtSenden.Count == 0)
                {
                    // Both lists are empty only when no entry reached the row loop, or there were
                    // no rows. Update_AenderungenSchnittstelle is then called once with 0. If
                    // every row failed, Liste is empty but ListeNichtSenden is not, so no marking
                    // call is made at all.
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "FERATEL", 0); //Loeschkriterien
                }
                else
                {
                    for (int i = 0; i < Liste.Count; i++)
                    {
                        // Called once per list element, so a row number added by several entries
                        // is passed several times.
                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "FERATEL", Liste[i]);
                    }
                }
            }
            catch (Exception exeption)
            {
                // Logged and mailed, not rethrown. An exception raised before the marking step
                // leaves every row unmarked.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, exeption.Message, exeption.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, exeption.Message, exeption.StackTrace);
            }
        }

        /// <summary>
        /// Vergleicht die alten und neuen Anreisetage und sendet die Aenderung an Feratel.
        /// </summary>
        public void Send_AnreisetageAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            // Follows the flow of Send_MindestaufenthaltAenderung for entries with bAnreise. Each
            // change row becomes a one-day Master Open or Close rule from WERT_NEU.
            // Get_Abreisetage then combines that rule with the stored departure flag of the same
            // day.
            Functions Functions_Temp = new Functions();

            try
            {
                //Die Eintraege aus der Tabelle 'Aenderungen_Schnittstellen'
                List<int> Liste = new List<int>();

                //Die Eintraege, die nicht korrekt an Feratel geschickt wurden
                List<int> ListeNichtSenden = new List<int>();

                FeratelFunctions FeratelFunctions_Temp = new FeratelFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                AbreisetageFunctions Abreisetage_Functions_Temp = new AbreisetageFunctions();

                List<Kategorie> KategorieListe_Temp = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false);
                List<Feratel> FeratelListe_Temp = FeratelFunctions_Temp.Get_FeratelListe(sHotelId);

                // Replaced by loaded data at the first processed row, because iJahr starts at 0
                // for each entry.
                Abreisetage Abreisetage_Temp = new Abreisetage();

                if (Functions_Temp.Check_HotelId(sHotelId) && FeratelListe_Temp != null)
                {
                    for (int i = 0; i < FeratelListe_Temp.Count; i++)
                    {
                        Feratel Feratel_Temp = FeratelFunctions_Temp.Get_Feratel(sHotelId, "Connect", FeratelListe_Temp[i].sHotelIdFeratel);

                        if (Feratel_Temp != null && Feratel_Temp.bAktiv && Feratel_Temp.bAnreise)
                        {
                            List<int> ListeProKategorie = new List<int>();

                            //Erstellt die Xml-Datei die an Feratel gesendet wird
                            OTA_HotelBookingRuleNotifRQ.Buchungsregeln Buchungsregeln_Temp = new OTA_HotelBookingRuleNotifRQ.Buchungsregeln();

                            Buchungsregeln_Temp.sTimeStamp = DateTime.UtcNow.ToString("o");
                            Buchungsregeln_Temp.sTarget = "Production";
                            Buchungsregeln_Temp.sVersion = "1.0";
                            Buchungsregeln_Temp.sPrimaryLangID = "en";
                            Buchungsregeln_Temp.POS = new OTA_HotelBookingRuleNotifRQ.POS();
                            Buchungsregeln_Temp.POS.Source = new OTA_HotelBookingRuleNotifRQ.Source();
                            Buchungsregeln_Temp.POS.Source.sAgentDutyCode = Common.sSystemFeratelBenutzername;
                            Buchungsregeln_Temp.RuleMessages = new OTA_HotelBookingRuleNotifRQ.RuleMessages();
                            Buchungsregeln_Temp.RuleMessages.sHotelCode = Feratel_Temp.sHotelIdFeratel;

                            int iJahr = 0;

                            for (int ii = 0; ii < DataTable_Temp.Rows.Count; ii++)
                            {
                                Liste.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[ii]["NUMMER"], "INT")));
                                ListeProKategorie.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[ii]["NUMMER"], "INT")));

                                if (!Convert.ToBoolean(DataTable_Temp.Rows[ii]["FERATEL"]))
                                {
                                    // The year is read, and data reloaded if needed, before the
                                    // category lookup, so a row with an unknown category can still
                                    // cause a load.
                                    int iJahr_Temp = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[ii]["JAHR"], "INT"));

                                    // Departure data is cached only against the previous processed
                                    // row. Example: rows of years Y, Y, Y+1, Y load three times,
                                    // twice for Y and once for Y+1.
                                    if (iJahr != iJahr_Temp)
                                    {
                                        Abreisetage_Temp = Abreisetage_Functions_Temp.Get_Abreisetage(iJahr_Temp, sHotelId, "Connect");

                                        iJahr = iJahr_Temp;
                                    }

                                    //Wenn eine Rate in Feratel angelegt ist, dann wird sie gesendet
                                    Kategorie Kategorie_Temp = KategorieListe_Temp.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[ii]["KATEGORIE_ID"], "GUID"));

                                    if (Kategorie_Temp != null)
                                    {
                                        string sMappingRate = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "FERATEL", "RATE_KATEGORIE_ID", Feratel_Temp.Id.ToString());

                                        if (sMappingRate != Kategorie_Temp.sMapping)
                                        {
                                            OTA_HotelBookingRuleNotifRQ.RuleMessage RuleMessage_Temp = Buchungsregeln_Temp.RuleMessages.List_RuleMessage.FirstOrDefault(o => o.StatusApplicationControl.sInvCode == sMappingRate);

                                            if (RuleMessage_Temp == null || string.IsNullOrWhiteSpace(RuleMessage_Temp.StatusApplicationControl.sInvCode))
                                            {
                                                RuleMessage_Temp = new OTA_HotelBookingRuleNotifRQ.RuleMessage();
                                                RuleMessage_Temp.StatusApplicationControl.sInvCode = sMappingRate;
                                                Buchungsregeln_Temp.RuleMessages.List_RuleMessage.Add(RuleMessage_Temp);
                                            }

                                            int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[ii]["TAG"], "INT"));
                                            DateTime dtStart = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[ii]["JAHR"], "INT")), 1, 1);

                                            DateTime dtDatum = dtStart.AddDays(iTag - 1);

                                            // Converted with Get_Boolean. True gives Master/Close
                                            // and false gives Master/Open, the same outcomes
                                            // Get_Anreisetage derives from stored data.
                                            bool bWert = Functions_Temp.Get_Boolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[ii]["WERT_NEU"], "BOOL").ToString());

                                            OTA_HotelBookingRuleNotifRQ.BookingRule BookingRule_Temp = new OTA_HotelBookingRuleNotifRQ.BookingRule();

                                            BookingRule_Temp.sStart = dtDatum.ToString("yyyy-MM-dd");
                                            BookingRule_Temp.sEnd = dtDatum.ToString("yyyy-MM-dd");

                                            if (BookingRule_Temp.RestrictionStatus == null)
                                            {
                                                BookingRule_Temp.RestrictionStatus = new OTA_HotelBookingRuleNotifRQ.RestrictionStatus();
                                            }

                                            BookingRule_Temp.RestrictionStatus.sRestriction = "Master";
                                            BookingRule_Temp.RestrictionStatus.sStatus = "Open";
                                            if (bWert)
                                            {
                                                BookingRule_Temp.RestrictionStatus.sStatus = "Close";
                                            }
                                                

                                            // Runs after the arrival status is set, so it can
                                            // rewrite that status by the stored departure flag of
                                            // the row's category and day.
                                            Get_Abreisetage(ref BookingRule_Temp, Abreisetage_Temp, Kategorie_Temp.Id, dtDatum, sHotelId);

                                            RuleMessage_Temp.List_BookingRule.Add(BookingRule_Temp);
                                        }
                                    }
                                }
                            }

                            // No filter for empty messages is needed here. Every message created
                            // in the row loop gets a rule right away, and this method has no date
                            // limit.
                            if (Buchungsregeln_Temp.RuleMessages.List_RuleMessage.Count > 0)
                            {
                                //sortieren
                                Buchungsregeln_Temp.RuleMessages.List_RuleMessage = Buchungsregeln_Temp.RuleMessages.List_RuleMessage.OrderBy(o => o.StatusApplicationControl.sInvCode).ThenBy(o => o.List_BookingRule[0].sStart).ToList();

                                //Alle gleichen am selben Tag zusammenfassen
                                for (int ii = 0; ii < Buchungsregeln_Temp.RuleMessages.List_RuleMessage.Count; ii++)
                                {
                                    if (ii + 1 < Buchungsregeln_Temp.RuleMessages.List_RuleMessage.Count)
                                    {
                                        if (Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii].List_BookingRule.Count > 0 && Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii + 1].List_BookingRule.Count > 0)
                                        {
                                            if (Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii].StatusApplicationControl.sInvCode == Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii + 1].StatusApplicationControl.sInvCode)
                                            {
                                                if (Check_Daten(sHotelId, Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii].List_BookingRule[0], Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii + 1].List_BookingRule[0]))
                                                {
                                                    // Unlike the minimum-stay merge, this one also joins
                                                    // backwards. If the first message starts the day
                                                    // after the second ends, the first takes the
                                                    // second's start. Example: first 12–12 and second
                                                    // 11–11 become 11–12.
                                                    if (Functions_Temp.Get_Datetime(Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii].List_BookingRule[0].sStart).Date == Functions_Temp.Get_Datetime(Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii + 1].List_BookingRule[0].sEnd).AddDays(1).Date)
                                                    {
                                                        Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii].List_BookingRule[0].sStart = Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii + 1].List_BookingRule[0].sStart;
                                                    }
                                                    else if (Functions_Temp.Get_Datetime(Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii].List_BookingRule[0].sEnd).AddDays(1).Date == Functions_Temp.Get_Datetime(Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii + 1].List_BookingRule[0].sStart).Date)
                                                    {
                                                        Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii].List_BookingRule[0].sEnd = Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii + 1].List_BookingRule[0].sEnd;
                                                    }
                                                    else
                                                    {
                                                        // The ranges do not touch, so the pair is left alone
                                                        // and the loop moves on to the next index.
                                                        continue;
                                                    }

                                                    // The merged neighbour is removed, and stepping ii
                                                    // back lets the widened range meet its next
                                                    // neighbour on the following pass.
                                                    Buchungsregeln_Temp.RuleMessages.List_RuleMessage.RemoveAt(ii + 1);
                                                    ii--;
                                                }
                                            }
                                        }
                                    }
                                }

                                //Erstellt den Request
                                //Types must match the ones used in FERATEL request.
                                var serializer = new XmlSerializer(typeof(OTA_HotelBookingRuleNotifRQ.Buchungsregeln), "http://www.opentravel.org/OTA/2003/05");

                                string sWebserviceRequest_Temp = Functions_Temp.Get_ResponseXml(serializer, Buchungsregeln_Temp, null, "UTF-8");

                                sWebserviceRequest_Temp = @"<soap:Envelope xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:soap=""http://schemas.xmlsoap.org/soap/envelope/""><soap:Body>" + sWebserviceRequest_Temp.Substring(39) + @"</soap:Body></soap:Envelope>";

                                NameValueCollection Header_Temp = new NameValueCollection { { "SOAPAction", "OTA_HotelBookingRuleNotifRQ" } };

                                //Sendet die Anreisetage nach Feratel
                                string sWebserviceResponse_Temp = Functions_Temp.Send_Request("http://interface.deskline.net/OTA/ImportConditionTemplates.asmx",
                                    sWebserviceRequest_Temp,
                                    "",
                                    "",
                                    "text/xml; charset=utf-8",
                                    false,
                                    Header_Temp,
                                    "POST",
                                    "",
                                    null,
                                    false,
                                    "interface.deskline.net");

                                //Schreibt den Request/Response in die Datenbank
                                Functions_Temp.Write_ProtokollWebservice("Connect", sWebserviceRequest_Temp, "OTA_HotelBookingRuleNotifRQ", "http://interface.deskline.net/OTA/ImportConditionTemplates.asmx Request", sHotelId, "Feratel", null, null);
                                Functions_Temp.Write_ProtokollWebservice("Connect", sWebserviceResponse_Temp, "OTA_HotelBookingRuleNotifRQ", "http://interface.deskline.net/OTA/ImportConditionTemplates.asmx Response", sHotelId, "Feratel", null, null);

                                // As in the minimum-stay method, only ERROR marks failure. All
                                // rows of this entry are then held back from marking.
                                if (sWebserviceResponse_Temp.ToUpper().Contains("ERROR"))
                                {
                                    ListeNichtSenden.AddRange(ListeProKategorie);

                                    //Sendet eine Email an den Support
                                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sWebserviceRequest_Temp, sWebserviceResponse_Temp, "Feratel", "");
                                }
                            }
                        }
                    }
                }

                if (ListeNichtSenden.Count > 0)
                {
                    for (int i = 0; i < ListeNichtSenden.Count; i++)
                    {
                        Liste.RemoveAll(o => o == ListeNichtSenden[i]);
                    }
                }

                //Loescht die Tabelleneintraege
                if (Liste.Count == 0 && ListeNichtSenden.Count == 0)
                {
                    // Same marking rule as in Send_MindestaufenthaltAenderung: the 0 call happens
                    // only when both lists are empty.
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "FERATEL", 0); //Loeschkriterien
                }
                else
                {
                    for (int i = 0; i < Liste.Count; i++)
                    {
                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "FERATEL", Liste[i]);
                    }
                }
            }
            catch (Exception exeption)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, exeption.Message, exeption.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, exeption.Message, exeption.StackTrace);
            }
        }

        /// <summary>
        /// Vergleicht die alten und neuen Abreisetage und sendet die Aenderung an Feratel.
        /// </summary>
        public void Send_AbreisetageAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            // Mirrors Send_AnreisetageAenderung for entries with bAbreise. Stored arrival data is
            // loaded per year and applied first through Get_Anreisetage. The row's departure value
            // is then applied inline, with the same outcomes Get_Abreisetage produces from stored
            // data.
            Functions Functions_Temp = new Functions();

            try
            {
                //Die Eintraege aus der Tabelle 'Aenderungen_Schnittstellen'
                List<int> Liste = new List<int>();

                //Die Eintraege, die nicht korrekt an Feratel geschickt wurden
                List<int> ListeNichtSenden = new List<int>();

                FeratelFunctions FeratelFunctions_Temp = new FeratelFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                AnreisetageFunctions Anreisetage_Functions_Temp = new AnreisetageFunctions();

                List<Kategorie> KategorieListe_Temp = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false);
                List<Feratel> FeratelListe_Temp = FeratelFunctions_Temp.Get_FeratelListe(sHotelId);

                Anreisetage Anreisetage_Temp = new Anreisetage();

                if (Functions_Temp.Check_HotelId(sHotelId) && FeratelListe_Temp != null)
                {
                    for (int i = 0; i < FeratelListe_Temp.Count; i++)
                    {
                        Feratel Feratel_Temp = FeratelFunctions_Temp.Get_Feratel(sHotelId, "Connect", FeratelListe_Temp[i].sHotelIdFeratel);

                        if (Feratel_Temp != null && Feratel_Temp.bAktiv && Feratel_Temp.bAbreise)
                        {
                            List<int> ListeProKategorie = new List<int>();

                            //Erstellt die Xml-Datei die an Feratel gesendet wird
                            OTA_HotelBookingRuleNotifRQ.Buchungsregeln Buchungsregeln_Temp = new OTA_HotelBookingRuleNotifRQ.Buchungsregeln();

                            Buchungsregeln_Temp.sTimeStamp = DateTime.UtcNow.ToString("o");
                            Buchungsregeln_Temp.sTarget = "Production";
                            Buchungsregeln_Temp.sVersion = "1.0";
                            Buchungsregeln_Temp.sPrimaryLangID = "en";
                            Buchungsregeln_Temp.POS = new OTA_HotelBookingRuleNotifRQ.POS();
                            Buchungsregeln_Temp.POS.Source = new OTA_HotelBookingRuleNotifRQ.Source();
                            Buchungsregeln_Temp.POS.Source.sAgentDutyCode = Common.sSystemFeratelBenutzername;
                            Buchungsregeln_Temp.RuleMessages = new OTA_HotelBookingRuleNotifRQ.RuleMessages();
                            Buchungsregeln_Temp.RuleMessages.sHotelCode = Feratel_Temp.sHotelIdFeratel;

                            int iJahr = 0;

                            for (int ii = 0; ii < DataTable_Temp.Rows.Count; ii++)
                            {
                                Liste.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[ii]["NUMMER"], "INT")));
                                ListeProKategorie.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[ii]["NUMMER"], "INT")));

                                if (!Convert.ToBoolean(DataTable_Temp.Rows[ii]["FERATEL"]))
                                {
                                    int iJahr_Temp = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[ii]["JAHR"], "INT"));

                                    if (iJahr != iJahr_Temp)
                                    {
                                        // Arrival data is cached against the previous processed
                                        // row's year, the same way departure data is in the
                                        // arrival method.
                                        Anreisetage_Temp = Anreisetage_Functions_Temp.Get_Anreisetage(iJahr_Temp, sHotelId, "Connect");

                                        iJahr = iJahr_Temp;
                                    }

                                    //Wenn eine Rate in Feratel angelegt ist, dann wird sie gesendet
                                    Kategorie Kategorie_Temp = KategorieListe_Temp.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[ii]["KATEGORIE_ID"], "GUID"));

                                    if (Kategorie_Temp != null)
                                    {
                                        string sMappingRate = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "FERATEL", "RATE_KATEGORIE_ID", Feratel_Temp.Id.ToString());

                                        if (sMappingRate != Kategorie_Temp.sMapping)
                                        {
                                            OTA_HotelBookingRuleNotifRQ.RuleMessage RuleMessage_Temp = Buchungsregeln_Temp.RuleMessages.List_RuleMessage.FirstOrDefault(o => o.StatusApplicationControl.sInvCode == sMappingRate);

                                            if (RuleMessage_Temp == null || string.IsNullOrWhiteSpace(RuleMessage_Temp.StatusApplicationControl.sInvCode))
                                            {
                                                RuleMessage_Temp = new OTA_HotelBookingRuleNotifRQ.RuleMessage();
                                                RuleMessage_Temp.StatusApplicationControl.sInvCode = sMappingRate;
                                                Buchungsregeln_Temp.RuleMessages.List_RuleMessage.Add(RuleMessage_Temp);
                                            }

                                            int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[ii]["TAG"], "INT"));
                                            DateTime dtStart = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[ii]["JAHR"], "INT")), 1, 1);

                                            DateTime dtDatum = dtStart.AddDays(iTag - 1);

                                            bool bWert = Functions_Temp.Get_Boolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[ii]["WERT_NEU"], "BOOL").ToString());

                                            OTA_HotelBookingRuleNotifRQ.BookingRule BookingRule_Temp = new OTA_HotelBookingRuleNotifRQ.BookingRule();

                                            // Only touches RestrictionStatus, so setting sStart
                                            // and sEnd afterwards does not change the outcome.
                                            // With no stored arrival entry for the day, the rule
                                            // has no status yet.
                                            Get_Anreisetage(ref BookingRule_Temp, Anreisetage_Temp, Kategorie_Temp.Id, dtDatum, sHotelId);

                                            BookingRule_Temp.sStart = dtDatum.ToString("yyyy-MM-dd");
                                            BookingRule_Temp.sEnd = dtDatum.ToString("yyyy-MM-dd");

                                            // A status is created only when bWert is true. A false
                                            // value on a rule without status leaves it null.
                                            if (BookingRule_Temp.RestrictionStatus == null & bWert)
                                            {
                                                BookingRule_Temp.RestrictionStatus = new OTA_HotelBookingRuleNotifRQ.RestrictionStatus();
                                            }

                                            if (bWert)
                                            {
                                                // Example: stored arrival Open with bWert true gives
                                                // Departure/Close. Stored arrival Close with bWert
                                                // true stays Master/Close. Stored arrival Close with
                                                // bWert false gives Arrival/Close.
                                                if (BookingRule_Temp.RestrictionStatus.sStatus == "Open")
                                                {
                                                    BookingRule_Temp.RestrictionStatus.sRestriction = "Departure";
                                                    BookingRule_Temp.RestrictionStatus.sStatus = "Close";
                                                }
                                            }
                                            else if (BookingRule_Temp.RestrictionStatus != null && BookingRule_Temp.RestrictionStatus.sStatus == "Close")
                                            {
                                                BookingRule_Temp.RestrictionStatus.sRestriction = "Arrival";
                                                BookingRule_Temp.RestrictionStatus.sStatus = "Close";
                                            }

                                            // Each row adds its rule right after its message is
                                            // found or made, so every message has at least one
                                            // rule for the sort below.
                                            RuleMessage_Temp.List_BookingRule.Add(BookingRule_Temp);
                                        }
                                    }
                                }
                            }

                            if (Buchungsregeln_Temp.RuleMessages.List_RuleMessage.Count > 0)
                            {
                                //sortieren
                                Buchungsregeln_Temp.RuleMessages.List_RuleMessage = Buchungsregeln_Temp.RuleMessages.List_RuleMessage.OrderBy(o => o.StatusApplicationControl.sInvCode).ThenBy(o => o.List_BookingRule[0].sStart).ToList();

                                //Alle gleichen am selben Tag zusammenfassen
                                for (int ii = 0; ii < Buchungsregeln_Temp.RuleMessages.List_RuleMessage.Count; ii++)
                                {
                                    if (ii + 1 < Buchungsregeln_Temp.RuleMessages.List_RuleMessage.Count)
                                    {
                                        if (Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii].List_BookingRule.Count > 0 && Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii + 1].List_BookingRule.Count > 0)
                                        {
                                            if (Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii].StatusApplicationControl.sInvCode == Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii + 1].StatusApplicationControl.sInvCode)
                                            {
                                                if (Check_Daten(sHotelId, Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii].List_BookingRule[0], Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii + 1].List_BookingRule[0]))
                                                {
                                                    // Same two-way merge as in
                                                    // Send_AnreisetageAenderung: the first range grows
                                                    // either backwards or forwards to take in its
                                                    // neighbour.
                                                    if (Functions_Temp.Get_Datetime(Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii].List_BookingRule[0].sStart).Date == Functions_Temp.Get_Datetime(Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii + 1].List_BookingRule[0].sEnd).AddDays(1).Date)
                                                    {
                                                        Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii].List_BookingRule[0].sStart = Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii + 1].List_BookingRule[0].sStart;
                                                    }
                                                    else if (Functions_Temp.Get_Datetime(Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii].List_BookingRule[0].sEnd).AddDays(1).Date == Functions_Temp.Get_Datetime(Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii + 1].List_BookingRule[0].sStart).Date)
                                                    {
                                                        Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii].List_BookingRule[0].sEnd = Buchungsregeln_Temp.RuleMessages.List_RuleMessage[ii + 1].List_BookingRule[0].sEnd;
                                                    }
                                                    else
                                                    {
                                                        continue;
                                                    }

                                                    Buchungsregeln_Temp.RuleMessages.List_RuleMessage.RemoveAt(ii + 1);
                                                    ii--;
                                                }
                                            }
                                        }
                                    }
                                }

                                //Erstellt den Request
                                //Types must match the ones used in FERATEL request.
                                var serializer = new XmlSerializer(typeof(OTA_HotelBookingRuleNotifRQ.Buchungsregeln), "http://www.opentravel.org/OTA/2003/05");

                                string sWebserviceRequest_Temp = Functions_Temp.Get_ResponseXml(serializer, Buchungsregeln_Temp, null, "UTF-8");

                                sWebserviceRequest_Temp = @"<soap:Envelope xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:soap=""http://schemas.xmlsoap.org/soap/envelope/""><soap:Body>" + sWebserviceRequest_Temp.Substring(39) + @"</soap:Body></soap:Envelope>";

                                NameValueCollection Header_Temp = new NameValueCollection { { "SOAPAction", "OTA_HotelBookingRuleNotifRQ" } };

                                //Sendet die Abreisetage nach Feratel
                                string sWebserviceResponse_Temp = Functions_Temp.Send_Request("http://interface.deskline.net/OTA/ImportConditionTemplates.asmx",
                                    sWebserviceRequest_Temp,
                                    "",
                                    "",
                                    "text/xml; charset=utf-8",
                                    false,
                                    Header_Temp,
                                    "POST",
                                    "",
                                    null,
                                    false,
                                    "interface.deskline.net");

                                //Schreibt den Request/Response in die Datenbank
                                Functions_Temp.Write_ProtokollWebservice("Connect", sWebserviceRequest_Temp, "OTA_HotelBookingRuleNotifRQ", "http://interface.deskline.net/OTA/ImportConditionTemplates.asmx Request", sHotelId, "Feratel", null, null);
                                Functions_Temp.Write_ProtokollWebservice("Connect", sWebserviceResponse_Temp, "OTA_HotelBookingRuleNotifRQ", "http://interface.deskline.net/OTA/ImportConditionTemplates.asmx Response", sHotelId, "Feratel", null, null);

                                // Only ERROR marks failure. All row numbers seen for this entry
                                // are then kept from being marked.
                                if (sWebserviceResponse_Temp.ToUpper().Contains("ERROR"))
                                {
                                    ListeNichtSenden.AddRange(ListeProKategorie);

                                    //Sendet eine Email an den Support
                                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sWebserviceRequest_Temp, sWebserviceResponse_Temp, "Feratel", "");
                                }
                            }
                        }
                    }
                }

                if (ListeNichtSenden.Count > 0)
                {
                    for (int i = 0; i < ListeNichtSenden.Count; i++)
                    {
                        Liste.RemoveAll(o => o == ListeNichtSenden[i]);
                    }
                }

                //Loescht die Tabelleneintraege
                if (Liste.Count == 0 && ListeNichtSenden.Count == 0)
                {
                    // Reached only when no entry reached the row loop, or there were no rows. A
                    // fully failed run makes no marking call.
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "FERATEL", 0); //Loeschkriterien
                }
                else
                {
                    for (int i = 0; i < Liste.Count; i++)
                    {
                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "FERATEL", Liste[i]);
                    }
                }
            }
            catch (Exception exeption)
            {
                // Logged and mailed, not rethrown. Rows are left unmarked if the failure came
                // before the marking loop.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, exeption.Message, exeption.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, exeption.Message, exeption.StackTrace);
            }
        }
    }
}
