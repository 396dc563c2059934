/*
 * Builds booking-rule notifications for room categories (minimum length of stay, arrival
 * restrictions and departure restrictions) and posts them as serialised XML to a receiving
 * system's web service. Send_DatenKomplett walks every day from now to the end of the year after
 * next, and merges runs of equal values into date-range rules. The three methods ending in
 * Aenderung turn each unsent row of a change table into a rule for a single day. Every method
 * first reads the receiving system's "Connect" settings, and sends only when the matching rule
 * type is enabled and at least one rule was built. Each method logs the request and response. The
 * change methods mark rows as sent only after a successful response, and any exception is logged
 * and mailed instead of thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.IxneDex.v1
{
    /// <summary>
    /// Has no fields: every method creates its own helper objects, so an instance holds no state
    /// and the methods can be called in any order.
    /// </summary>
    public class OTA_HotelBookingRuleNotifRQFunctions
    {
        public OTA_HotelBookingRuleNotifRQFunctions() { }

        #region Methoden die von periodischen Aufgabe genutzt werden
        ///<summary>Sendet den Mindestaufenthalt inkl. An/Abreisetage an ein System</summary>
        ///<param name="sHotelId">Hotel ID</param>
        ///<param name="sSystem">System</param>
        ///<param name="sLink">Link des Webservice</param>
        public void Send_DatenKomplett(string sHotelId, string sSystem, string sLink, string sBenutzername = "", string sPasswort = "")
        {
            // Created before the try block so that the catch handler can still use it to log and
            // mail an exception.
            Functions Functions_Temp = new Functions();

            // An exception anywhere inside, whether from data access, serialisation or the HTTP
            // call, ends the run and is caught below without being rethrown.
            try
            {
                Admin.Konfiguration.KategorieFunctions KategorieFunctions_Temp = new Admin.Konfiguration.KategorieFunctions();
                Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltFunctions MindestaufenthaltFunctions_Temp = new Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltFunctions();
                Admin.Zusatzoptionen.AnreisetageFunctions AnreisetageFunctions_Temp = new Admin.Zusatzoptionen.AnreisetageFunctions();
                Admin.Zusatzoptionen.AbreisetageFunctions AbreisetageFunctions_Temp = new Admin.Zusatzoptionen.AbreisetageFunctions();
                Admin.Schnittstellen.EmpfangendeSysteme.DefaultInterfaceFunctions DefaultInterfaceFunctions_Temp = new Admin.Schnittstellen.EmpfangendeSysteme.DefaultInterfaceFunctions();

                // When this check fails, the method returns without sending or logging anything.
                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    // These are the settings of the "Connect" interface for this system. The three
                    // flags choose which rule types are built, and sHotelIdSystem becomes the
                    // hotel code in the request.
                    Admin.Schnittstellen.EmpfangendeSysteme.DefaultInterface DefaultInterface_Temp = DefaultInterfaceFunctions_Temp.Get_Settings(sHotelId, "Connect", sSystem);
                    // Null settings, or all three flags off, leave nothing to send.
                    if (DefaultInterface_Temp != null && (DefaultInterface_Temp.bAbreise || DefaultInterface_Temp.bAnreise || DefaultInterface_Temp.bMindestaufenthalt))
                    {
                        // A single request collects the rules of all years and categories and is
                        // sent once after the loops. TimeStamp is the UTC time in round-trip ISO
                        // 8601 format. Demo accounts get Target Test and all others get
                        // Production.
                        OTA_HotelBookingRuleNotifRQ.BuchungsregelnRQ BuchungsregelnRQ_Temp = new OTA_HotelBookingRuleNotifRQ.BuchungsregelnRQ
                        {
                            TimeStamp = DateTime.UtcNow.ToString("o"),
                            Target = Functions_Temp.Check_DemoAccount(sHotelId) ? "Test" : "Production",
                            Version = "1.0"
                        };
                        BuchungsregelnRQ_Temp.RuleMessages.HotelCode = DefaultInterface_Temp.sHotelIdSystem;

                        // Covers the current year and the next two: if the year is now Y, iYear
                        // runs through Y, Y+1 and Y+2. DateTime.Now is read again on each check of
                        // the condition.
                        for (int iYear = DateTime.Now.Year; iYear <= DateTime.Now.AddYears(2).Year; iYear++)
                        {
                            // In the current year the walk starts at the current moment, so days
                            // already past are not sent. Later years start on 1 January.
                            DateTime DateTime_Period_From = DateTime.Now;
                            if (iYear != DateTime.Now.Year) { DateTime_Period_From = new DateTime(iYear, 1, 1); }

                            // The category list is read again for every year. Each category's
                            // sMapping is sent as InvTypeCode.
                            List<Admin.Konfiguration.Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");

                            //###Mindestaufenthalt###
                            Admin.Zusatzoptionen.Mindestaufenthalt.Mindestaufenthalt Mindestaufenthalt_Temp = MindestaufenthaltFunctions_Temp.Get_Mindestaufenthalt(sHotelId, "Connect", iYear);

                            //###An- und Abreiseregeln###
                            Admin.Zusatzoptionen.Anreisetage Anreisetage_Temp = AnreisetageFunctions_Temp.Get_Anreisetage(iYear, sHotelId, "Connect");
                            // The minimum-stay, arrival and departure data of iYear are loaded
                            // once per year whatever the flags say, and all categories in the loop
                            // below share them.
                            Admin.Zusatzoptionen.Abreisetage Abreisetage_Temp = AbreisetageFunctions_Temp.Get_Abreisetage(iYear, sHotelId, "Connect");

                            // For each category, every enabled rule type is merged into runs
                            // separately. Messages are appended in category order: minimum stay
                            // first, then arrival, then departure.
                            for (int iKategorie = 0; iKategorie < List_Kategorie.Count; iKategorie++)
                            {
                                //Mindestaufenthalt
                                if (DefaultInterface_Temp.bMindestaufenthalt)
                                {
                                    // This is the category's entry in the year's minimum-stay
                                    // data. A category with no entry or no day list produces no
                                    // minimum-stay rules.
                                    Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltKategorie MindestaufenthaltKategorie_Temp = Mindestaufenthalt_Temp.L_MK.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                    if (MindestaufenthaltKategorie_Temp != null && MindestaufenthaltKategorie_Temp.L_MD != null)
                                    {
                                        // DateTime_Temp_From marks the start of the run being
                                        // built and iDays holds the run's value. iDays stays 0
                                        // when the first day has no entry.
                                        DateTime DateTime_Temp_From = DateTime_Period_From;
                                        int iDays = 0;
                                        // Walks day by day up to and including 31 December of
                                        // iYear. A day without an entry in L_MD is passed over, so
                                        // it stays inside whatever run is open.
                                        for (DateTime DateTime_Temp = DateTime_Period_From.Date; DateTime_Temp.Date <= new DateTime(iYear, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                        {
                                            // Matching is by date only, so a time part on stored
                                            // dates is ignored. If a day has several entries, the
                                            // first one wins.
                                            Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltDatum MindestaufenthaltDatum_Temp = MindestaufenthaltKategorie_Temp.L_MD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                            if (MindestaufenthaltDatum_Temp != null)
                                            {
                                                // The first day seeds the run with its own value, so
                                                // that value does not count as a change.
                                                if (DateTime_Temp.Date == DateTime_Period_From.Date) { iDays = MindestaufenthaltDatum_Temp.iAnz; }

                                                //###Wiederholungen bzw. Rules ausschließen. Nur wenn sich der Wert ändert eine neue Regel anlegen###
                                                if (iDays == MindestaufenthaltDatum_Temp.iAnz && DateTime_Temp.Date != new DateTime(iYear, 12, 31).Date) { continue; }

                                                // A change closes the previous run. The rule covers
                                                // DateTime_Temp_From up to the day before the change
                                                // and carries the old value iDays, not the new one.
                                                // Example: if days D to D+3 hold 2 and D+4 onward
                                                // hold 3, then on D+4 a rule from D to D+3 with Time
                                                // 2 is emitted. On 31 December, the run from D+4
                                                // goes out with Time 3.
                                                OTA_HotelBookingRuleNotifRQ.RuleMessage RuleMessage_Temp = new OTA_HotelBookingRuleNotifRQ.RuleMessage
                                                {
                                                    StatusApplicationControl = new OTA_HotelBookingRuleNotifRQ.StatusApplicationControl { Start = Functions_Temp.Get_XmlDatum(DateTime_Temp_From), InvTypeCode = List_Kategorie[iKategorie].sMapping, End = Functions_Temp.Get_XmlDatum(MindestaufenthaltDatum_Temp.Datum.Subtract(new TimeSpan(1, 0, 0, 0))) }
                                                };
                                                // Each rule message holds exactly one booking rule,
                                                // which holds exactly one length-of-stay entry.
                                                OTA_HotelBookingRuleNotifRQ.BookingRule BookingRule_Temp = new OTA_HotelBookingRuleNotifRQ.BookingRule
                                                {
                                                    LengthsOfStay = new OTA_HotelBookingRuleNotifRQ.LengthsOfStay()
                                                };
                                                // SetMinLOS tells the receiver that Time is a
                                                // minimum length of stay.
                                                OTA_HotelBookingRuleNotifRQ.LengthOfStay LengthOfStay_Temp = new OTA_HotelBookingRuleNotifRQ.LengthOfStay
                                                {
                                                    Time = iDays,
                                                    MinMaxMessageType = "SetMinLOS"
                                                };
                                                // On 31 December, End is moved from the day before
                                                // to 31 December itself so the year is covered to
                                                // its last day. Time still holds iDays, the value
                                                // the run had before this day.
                                                if (DateTime_Temp.Date == new DateTime(iYear, 12, 31).Date) { RuleMessage_Temp.StatusApplicationControl.End = Functions_Temp.Get_XmlDatum(MindestaufenthaltDatum_Temp.Datum.Date); }
                                                BookingRule_Temp.LengthsOfStay.LengthOfStay.Add(LengthOfStay_Temp);
                                                RuleMessage_Temp.BookingRules.Add(BookingRule_Temp);
                                                BuchungsregelnRQ_Temp.RuleMessages.RuleMessage.Add(RuleMessage_Temp);

                                                // The day of the change opens the next run and
                                                // carries its own value.
                                                DateTime_Temp_From = DateTime_Temp;
                                                iDays = MindestaufenthaltDatum_Temp.iAnz;
                                            }
                                        }
                                    }
                                }

                                //Anreisetage
                                if (DefaultInterface_Temp.bAnreise)
                                {
                                    // This is the category's arrival data. Each day's bAktiv
                                    // becomes an Arrival restriction.
                                    Admin.Zusatzoptionen.AnreisetageKategorie AnreisetageKategorie_Temp = Anreisetage_Temp.L_AnK.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                    if (AnreisetageKategorie_Temp != null && AnreisetageKategorie_Temp.L_A != null)
                                    {
                                        // Uses the same run merging as minimum stay, but with a
                                        // boolean value. It starts as false, so a first day
                                        // without an entry counts as not active.
                                        DateTime DateTime_Temp_From = DateTime_Period_From;
                                        bool bLaeanreise = false;
                                        for (DateTime DateTime_Temp = DateTime_Period_From.Date; DateTime_Temp.Date <= new DateTime(iYear, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                        {
                                            Aktiv Aktiv_Temp = AnreisetageKategorie_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                            if (Aktiv_Temp != null)
                                            {
                                                // Seeds the run from the first day so the first day
                                                // does not count as a change.
                                                if (DateTime_Temp.Date == DateTime_Period_From.Date) { bLaeanreise = Aktiv_Temp.bAktiv; }

                                                //###Wiederholungen bzw. Rules ausschließen. Nur wenn sich der Wert ändert eine neue Regel anlegen###
                                                if (bLaeanreise == Aktiv_Temp.bAktiv && DateTime_Temp.Date != new DateTime(iYear, 12, 31).Date) { continue; }

                                                // Closes the previous run on the day before the
                                                // change. The status sent reflects the old value
                                                // bLaeanreise, not the value of the current day.
                                                OTA_HotelBookingRuleNotifRQ.RuleMessage RuleMessage_Temp = new OTA_HotelBookingRuleNotifRQ.RuleMessage
                                                {
                                                    StatusApplicationControl = new OTA_HotelBookingRuleNotifRQ.StatusApplicationControl { Start = Functions_Temp.Get_XmlDatum(DateTime_Temp_From), InvTypeCode = List_Kategorie[iKategorie].sMapping, End = Functions_Temp.Get_XmlDatum(Aktiv_Temp.Datum.Subtract(new TimeSpan(1, 0, 0, 0))) }
                                                };
                                                // Status starts as Open and is switched to Close
                                                // below when the run's value was true.
                                                OTA_HotelBookingRuleNotifRQ.BookingRule BookingRule_Temp = new OTA_HotelBookingRuleNotifRQ.BookingRule
                                                {
                                                    RestrictionStatus = new OTA_HotelBookingRuleNotifRQ.RestrictionStatus { Restriction = "Arrival", Status = "Open" }
                                                };
                                                // On the last day of the year, End is extended to 31
                                                // December itself, the same as for minimum stay.
                                                if (DateTime_Temp.Date == new DateTime(iYear, 12, 31).Date) { RuleMessage_Temp.StatusApplicationControl.End = Functions_Temp.Get_XmlDatum(Aktiv_Temp.Datum.Date); }
                                                // A stored value of true means arrival is closed for
                                                // every day of the run.
                                                if (bLaeanreise) { BookingRule_Temp.RestrictionStatus.Status = "Close"; }
                                                RuleMessage_Temp.BookingRules.Add(BookingRule_Temp);
                                                BuchungsregelnRQ_Temp.RuleMessages.RuleMessage.Add(RuleMessage_Temp);

                                                // The changed day starts the next run with its own
                                                // flag.
                                                DateTime_Temp_From = DateTime_Temp;
                                                bLaeanreise = Aktiv_Temp.bAktiv;
                                            }
                                        }
                                    }
                                }

                                //Abreisetage
                                if (DefaultInterface_Temp.bAbreise)
                                {
                                    // Departure rules follow the arrival rules step for step. They
                                    // differ only in the data source (L_AbK) and in Restriction
                                    // Departure.
                                    Admin.Zusatzoptionen.AbreisetageKategorie AbreisetageKategorie_Temp = Abreisetage_Temp.L_AbK.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                    if (AbreisetageKategorie_Temp != null && AbreisetageKategorie_Temp.L_A != null)
                                    {
                                        DateTime DateTime_Temp_From = DateTime_Period_From;
                                        // Starts as false, so a first day without an entry counts
                                        // as not active.
                                        bool bLaeaebreise = false;
                                        for (DateTime DateTime_Temp = DateTime_Period_From.Date.Date; DateTime_Temp.Date <= new DateTime(iYear, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                        {
                                            Aktiv Aktiv_Temp = AbreisetageKategorie_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                            if (Aktiv_Temp != null)
                                            {
                                                // The first day seeds the run value, so a run can
                                                // only be emitted on a later change or on 31
                                                // December.
                                                if (DateTime_Temp.Date == DateTime_Period_From.Date) { bLaeaebreise = Aktiv_Temp.bAktiv; }

                                                //###Wiederholungen bzw. Rules ausschließen. Nur wenn sich der Wert ändert eine neue Regel anlegen###
                                                if (bLaeaebreise == Aktiv_Temp.bAktiv && DateTime_Temp.Date != new DateTime(iYear, 12, 31).Date) { continue; }

                                                // The rule covers the finished run up to the day
                                                // before the change, with the status of the old
                                                // value.
                                                OTA_HotelBookingRuleNotifRQ.RuleMessage RuleMessage_Temp = new OTA_HotelBookingRuleNotifRQ.RuleMessage
                                                {
                                                    StatusApplicationControl = new OTA_HotelBookingRuleNotifRQ.StatusApplicationControl { Start = Functions_Temp.Get_XmlDatum(DateTime_Temp_From), InvTypeCode = List_Kategorie[iKategorie].sMapping, End = Functions_Temp.Get_XmlDatum(Aktiv_Temp.Datum.Subtract(new TimeSpan(1, 0, 0, 0))) }
                                                };
                                                OTA_HotelBookingRuleNotifRQ.BookingRule BookingRule_Temp = new OTA_HotelBookingRuleNotifRQ.BookingRule
                                                {
                                                    RestrictionStatus = new OTA_HotelBookingRuleNotifRQ.RestrictionStatus { Restriction = "Departure", Status = "Open" }
                                                };
                                                // On 31 December, End becomes 31 December so the
                                                // final run reaches the end of the year.
                                                if (DateTime_Temp.Date == new DateTime(iYear, 12, 31).Date) { RuleMessage_Temp.StatusApplicationControl.End = Functions_Temp.Get_XmlDatum(Aktiv_Temp.Datum.Date); }
                                                // A previous value of true closes departure for the
                                                // whole run.
                                                if (bLaeaebreise) { BookingRule_Temp.RestrictionStatus.Status = "Close"; }
                                                RuleMessage_Temp.BookingRules.Add(BookingRule_Temp);
                                                BuchungsregelnRQ_Temp.RuleMessages.RuleMessage.Add(RuleMessage_Temp);

                                                // The changed day opens the next run.
                                                DateTime_Temp_From = DateTime_Temp;
                                                bLaeaebreise = Aktiv_Temp.bAktiv;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // An empty request is neither sent nor logged, for example when no
                        // category has data for any enabled type.
                        if (BuchungsregelnRQ_Temp.RuleMessages.RuleMessage.Count > 0)
                        {
                            XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelBookingRuleNotifRQ.BuchungsregelnRQ));
                            // Serialised into a UTF-8 XML string, which becomes the body of the
                            // outgoing request.
                            string sRequest = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, BuchungsregelnRQ_Temp, null, "UTF-8");
                            // Posted with the optional credentials. Here the response is only
                            // logged and not checked, unlike in the three change methods.
                            string sResponse = Functions_Temp.Send_Request(sLink, sRequest, sBenutzername, sPasswort);
                            // Request and response are logged after the call returns. If
                            // Send_Request throws, this request gets no webservice protocol entry,
                            // only the error entry from the catch block.
                            Functions_Temp.Write_ProtokollWebservice("Connect", sRequest, "OTA_HotelBookingRuleNotifRQ", sLink + " Request", sHotelId, sSystem);
                            Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelBookingRuleNotifRQ", sLink + " Response", sHotelId, sSystem);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error protocol records the method name and stack trace, and a mail follows.
                // The exception is swallowed, so the caller cannot tell a failure from a run with
                // nothing to send.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        ///<summary>Sendet den Mindestaufenthalt an ein empfangendes System</summary>
        ///<param name="DataTable_Temp">DataTable</param>
        ///<param name="sHotelId">Hotel ID</param>
        ///<param name="sSystem">System</param>
        ///<param name="sLink">Link des Webservice</param>
        public void Send_MindestaufenthaltAenderung(DataTable DataTable_Temp, string sHotelId, string sSystem, string sLink, string sBenutzername = "", string sPasswort = "")
        {
            // Created outside the try block so the error handler below can use it.
            Functions Functions_Temp = new Functions();

            try
            {
                Admin.Konfiguration.KategorieFunctions KategorieFunctions_Temp = new Admin.Konfiguration.KategorieFunctions();
                Admin.Schnittstellen.EmpfangendeSysteme.DefaultInterfaceFunctions DefaultInterfaceFunctions_Temp = new Admin.Schnittstellen.EmpfangendeSysteme.DefaultInterfaceFunctions();
                // The category list is loaded before the hotel id check, so this read also happens
                // for an id that is then rejected.
                List<Admin.Konfiguration.Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");

                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    Admin.Schnittstellen.EmpfangendeSysteme.DefaultInterface DefaultInterface_Temp = DefaultInterfaceFunctions_Temp.Get_Settings(sHotelId, "Connect", sSystem);
                    // Only the minimum-stay flag matters for this method.
                    if (DefaultInterface_Temp != null && DefaultInterface_Temp.bMindestaufenthalt)
                    {
                        // The request header is built as in Send_DatenKomplett, with a UTC
                        // timestamp and Target Test for demo accounts.
                        OTA_HotelBookingRuleNotifRQ.BuchungsregelnRQ BuchungsregelnRQ_Temp = new OTA_HotelBookingRuleNotifRQ.BuchungsregelnRQ
                        {
                            TimeStamp = DateTime.UtcNow.ToString("o"),
                            Target = Functions_Temp.Check_DemoAccount(sHotelId) ? "Test" : "Production",
                            Version = "1.0"
                        };
                        BuchungsregelnRQ_Temp.RuleMessages.HotelCode = DefaultInterface_Temp.sHotelIdSystem;

                        // Each row is one changed day for one category. Rows are handled in table
                        // order, and each becomes its own single-day rule without merging with its
                        // neighbours.
                        for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                        {
                            // The column named after the system, trimmed and upper-cased (a system
                            // " abc " reads column "ABC"), records whether this row was already
                            // sent there. Rows with true are skipped.
                            if (!Convert.ToBoolean(DataTable_Temp.Rows[i][sSystem.Trim().ToUpper()]))
                            {
                                // KATEGORIE_ID is read as a Guid through Check_NullValues and
                                // matched against the hotel's categories. Rows whose category is
                                // not found are left out of the request.
                                Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                                if (Kategorie_Temp != null)
                                {
                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                    // JAHR and TAG give a 1-based day of the year. TAG 1 is 1
                                    // January and TAG 32 is 1 February. TAG 60 is 1 March in a
                                    // common year and 29 February in a leap year.
                                    DateTime DateTime_Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);

                                    // WERT_NEU is the new minimum stay, converted to an integer
                                    // through its string form.
                                    int iWert = Functions_Temp.Get_Integer(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "INT").ToString());

                                    // Start and End are the same day, so the rule covers exactly
                                    // that day.
                                    OTA_HotelBookingRuleNotifRQ.RuleMessage RuleMessage_Temp = new OTA_HotelBookingRuleNotifRQ.RuleMessage
                                    {
                                        StatusApplicationControl = new OTA_HotelBookingRuleNotifRQ.StatusApplicationControl { Start = Functions_Temp.Get_XmlDatum(DateTime_Datum), InvTypeCode = Kategorie_Temp.sMapping, End = Functions_Temp.Get_XmlDatum(DateTime_Datum) }
                                    };
                                    OTA_HotelBookingRuleNotifRQ.BookingRule BookingRule_Temp = new OTA_HotelBookingRuleNotifRQ.BookingRule
                                    {
                                        LengthsOfStay = new OTA_HotelBookingRuleNotifRQ.LengthsOfStay()
                                    };
                                    OTA_HotelBookingRuleNotifRQ.LengthOfStay LengthOfStay_Temp = new OTA_HotelBookingRuleNotifRQ.LengthOfStay
                                    {
                                        Time = iWert,
                                        MinMaxMessageType = "SetMinLOS"
                                    };
                                    BookingRule_Temp.LengthsOfStay.LengthOfStay.Add(LengthOfStay_Temp);
                                    RuleMessage_Temp.BookingRules.Add(BookingRule_Temp);
                                    BuchungsregelnRQ_Temp.RuleMessages.RuleMessage.Add(RuleMessage_Temp);
                                }
                            }
                        }

                        // If no row produced a rule, nothing is sent and
                        // Update_AenderungenSchnittstelle is not called.
                        if (BuchungsregelnRQ_Temp.RuleMessages.RuleMessage.Count > 0)
                        {
                            XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelBookingRuleNotifRQ.BuchungsregelnRQ));
                            string sRequest = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, BuchungsregelnRQ_Temp, null, "UTF-8");
                            string sResponse = Functions_Temp.Send_Request(sLink, sRequest, sBenutzername, sPasswort);
                            Functions_Temp.Write_ProtokollWebservice("Connect", sRequest, "OTA_HotelBookingRuleNotifRQ", sLink + " Request", sHotelId, sSystem);
                            // The response is logged before it is evaluated, so failed responses
                            // are recorded as well.
                            Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelBookingRuleNotifRQ", sLink + " Response", sHotelId, sSystem);

                            // Counts as success when the response is empty, or contains "SUCCESS"
                            // and not "ERROR" (ignoring case). Only then are the rows
                            // marked as sent for this system. Otherwise they stay unsent and are
                            // picked up again on a later run.
                            if (sResponse == "" || (sResponse.ToUpper().Contains("SUCCESS") && !sResponse.ToUpper().Contains("ERROR")))
                            { Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, sSystem.Trim().ToUpper(), 0); }
                            else
                            {
                                // Any other response mails the request and response to support for
                                // this system.
                                Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequest, sResponse, sSystem);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Handled the same way as in Send_DatenKomplett. An exception raised before the
                // update leaves the rows without the sent mark.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        ///<summary>Sendet die Anreisetage an ein empfangendes System</summary>
        ///<param name="DataTable_Temp">DataTable</param>
        ///<param name="sHotelId">Hotel ID</param>
        ///<param name="sSystem">System</param>
        ///<param name="sLink">Link des Webservice</param>
        public void Send_AnreisetageAenderung(DataTable DataTable_Temp, string sHotelId, string sSystem, string sLink, string sBenutzername = "", string sPasswort = "")
        {
            // Created outside the try block so the error handler below can use it.
            Functions Functions_Temp = new Functions();

            try
            {
                Admin.Konfiguration.KategorieFunctions KategorieFunctions_Temp = new Admin.Konfiguration.KategorieFunctions();
                Admin.Schnittstellen.EmpfangendeSysteme.DefaultInterfaceFunctions DefaultInterfaceFunctions_Temp = new Admin.Schnittstellen.EmpfangendeSysteme.DefaultInterfaceFunctions();
                // Loaded before the hotel id check, as in the minimum-stay method.
                List<Admin.Konfiguration.Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");

                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    Admin.Schnittstellen.EmpfangendeSysteme.DefaultInterface DefaultInterface_Temp = DefaultInterfaceFunctions_Temp.Get_Settings(sHotelId, "Connect", sSystem);
                    // Only the arrival flag is checked here. Minimum-stay and departure settings
                    // do not affect this method.
                    if (DefaultInterface_Temp != null && DefaultInterface_Temp.bAnreise)
                    {
                        OTA_HotelBookingRuleNotifRQ.BuchungsregelnRQ BuchungsregelnRQ_Temp = new OTA_HotelBookingRuleNotifRQ.BuchungsregelnRQ
                        {
                            TimeStamp = DateTime.UtcNow.ToString("o"),
                            Target = Functions_Temp.Check_DemoAccount(sHotelId) ? "Test" : "Production",
                            Version = "1.0"
                        };
                        BuchungsregelnRQ_Temp.RuleMessages.HotelCode = DefaultInterface_Temp.sHotelIdSystem;

                        for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                        {
                            // Uses the same sent-flag column test as the minimum-stay method: rows
                            // already sent to this system are skipped.
                            if (!Convert.ToBoolean(DataTable_Temp.Rows[i][sSystem.Trim().ToUpper()]))
                            {
                                // Rows whose category is not among the hotel's categories are
                                // dropped.
                                Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                                if (Kategorie_Temp != null)
                                {
                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                    // The same 1-based day-of-year conversion from JAHR and TAG
                                    // gives the single day the rule covers.
                                    DateTime DateTime_Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);

                                    // WERT_NEU is read as a boolean here. True becomes Status
                                    // Close below, and false leaves Open.
                                    bool iWert = Functions_Temp.Get_Boolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "BOOL").ToString());

                                    OTA_HotelBookingRuleNotifRQ.RuleMessage RuleMessage_Temp = new OTA_HotelBookingRuleNotifRQ.RuleMessage
                                    {
                                        StatusApplicationControl = new OTA_HotelBookingRuleNotifRQ.StatusApplicationControl { Start = Functions_Temp.Get_XmlDatum(DateTime_Datum), InvTypeCode = Kategorie_Temp.sMapping, End = Functions_Temp.Get_XmlDatum(DateTime_Datum) }
                                    };
                                    // Restriction Arrival with Status Open unless the new value
                                    // switches it.
                                    OTA_HotelBookingRuleNotifRQ.BookingRule BookingRule_Temp = new OTA_HotelBookingRuleNotifRQ.BookingRule
                                    {
                                        RestrictionStatus = new OTA_HotelBookingRuleNotifRQ.RestrictionStatus { Restriction = "Arrival", Status = "Open" }
                                    };
                                    if (iWert) { BookingRule_Temp.RestrictionStatus.Status = "Close"; }
                                    RuleMessage_Temp.BookingRules.Add(BookingRule_Temp);
                                    BuchungsregelnRQ_Temp.RuleMessages.RuleMessage.Add(RuleMessage_Temp);
                                }
                            }
                        }

                        // An empty request is not sent, and no rows are marked.
                        if (BuchungsregelnRQ_Temp.RuleMessages.RuleMessage.Count > 0)
                        {
                            XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelBookingRuleNotifRQ.BuchungsregelnRQ));
                            string sRequest = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, BuchungsregelnRQ_Temp, null, "UTF-8");
                            string sResponse = Functions_Temp.Send_Request(sLink, sRequest, sBenutzername, sPasswort);
                            Functions_Temp.Write_ProtokollWebservice("Connect", sRequest, "OTA_HotelBookingRuleNotifRQ", sLink + " Request", sHotelId, sSystem);
                            Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelBookingRuleNotifRQ", sLink + " Response", sHotelId, sSystem);

                            // Uses the same success test as the minimum-stay method, and only on
                            // success are the rows passed on to be marked for this system.
                            if (sResponse == "" || (sResponse.ToUpper().Contains("SUCCESS") && !sResponse.ToUpper().Contains("ERROR")))
                            { Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, sSystem.Trim().ToUpper(), 0); }
                            else
                            {
                                // On any other response, support receives the request and response
                                // by mail.
                                Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequest, sResponse, sSystem);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and mailed but not rethrown.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        ///<summary>Sendet die Abreisetage an ein empfangendes System</summary>
        ///<param name="DataTable_Temp">DataTable</param>
        ///<param name="sHotelId">Hotel ID</param>
        ///<param name="sSystem">System</param>
        ///<param name="sLink">Link des Webservice</param>
        public void Send_AbreisetageAenderung(DataTable DataTable_Temp, string sHotelId, string sSystem, string sLink, string sBenutzername = "", string sPasswort = "")
        {
            // Created outside the try block so the error handler below can use it.
            Functions Functions_Temp = new Functions();

            try
            {
                Admin.Konfiguration.KategorieFunctions KategorieFunctions_Temp = new Admin.Konfiguration.KategorieFunctions();
                Admin.Schnittstellen.EmpfangendeSysteme.DefaultInterfaceFunctions DefaultInterfaceFunctions_Temp = new Admin.Schnittstellen.EmpfangendeSysteme.DefaultInterfaceFunctions();
                // Loaded before the hotel id check, as in the other change methods.
                List<Admin.Konfiguration.Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");

                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    Admin.Schnittstellen.EmpfangendeSysteme.DefaultInterface DefaultInterface_Temp = DefaultInterfaceFunctions_Temp.Get_Settings(sHotelId, "Connect", sSystem);
                    // Only the departure flag is checked here.
                    if (DefaultInterface_Temp != null && DefaultInterface_Temp.bAbreise)
                    {
                        OTA_HotelBookingRuleNotifRQ.BuchungsregelnRQ BuchungsregelnRQ_Temp = new OTA_HotelBookingRuleNotifRQ.BuchungsregelnRQ
                        {
                            TimeStamp = DateTime.UtcNow.ToString("o"),
                            Target = Functions_Temp.Check_DemoAccount(sHotelId) ? "Test" : "Production",
                            Version = "1.0"
                        };
                        BuchungsregelnRQ_Temp.RuleMessages.HotelCode = DefaultInterface_Temp.sHotelIdSystem;

                        // Each unsent row with a known category becomes one single-day Departure
                        // rule. Rows are not merged.
                        for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                        {
                            // The column named after the trimmed, upper-cased system holds the
                            // sent flag, and rows with true are skipped.
                            if (!Convert.ToBoolean(DataTable_Temp.Rows[i][sSystem.Trim().ToUpper()]))
                            {
                                Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                                if (Kategorie_Temp != null)
                                {
                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                    // JAHR plus TAG minus one day gives the rule's single day, so
                                    // TAG 1 is 1 January of JAHR.
                                    DateTime DateTime_Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);

                                    // WERT_NEU as a boolean: true closes departure on that day.
                                    bool iWert = Functions_Temp.Get_Boolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "BOOL").ToString());

                                    OTA_HotelBookingRuleNotifRQ.RuleMessage RuleMessage_Temp = new OTA_HotelBookingRuleNotifRQ.RuleMessage
                                    {
                                        StatusApplicationControl = new OTA_HotelBookingRuleNotifRQ.StatusApplicationControl { Start = Functions_Temp.Get_XmlDatum(DateTime_Datum), InvTypeCode = Kategorie_Temp.sMapping, End = Functions_Temp.Get_XmlDatum(DateTime_Datum) }
                                    };
                                    // Restriction Departure, with Status Open unless switched
                                    // below.
                                    OTA_HotelBookingRuleNotifRQ.BookingRule BookingRule_Temp = new OTA_HotelBookingRuleNotifRQ.BookingRule
                                    {
                                        RestrictionStatus = new OTA_HotelBookingRuleNotifRQ.RestrictionStatus { Restriction = "Departure", Status = "Open" }
                                    };
                                    if (iWert) { BookingRule_Temp.RestrictionStatus.Status = "Close"; }
                                    RuleMessage_Temp.BookingRules.Add(BookingRule_Temp);
                                    BuchungsregelnRQ_Temp.RuleMessages.RuleMessage.Add(RuleMessage_Temp);
                                }
                            }
                        }

                        // Nothing is sent when no row produced a rule.
                        if (BuchungsregelnRQ_Temp.RuleMessages.RuleMessage.Count > 0)
                        {
                            XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelBookingRuleNotifRQ.BuchungsregelnRQ));
                            string sRequest = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, BuchungsregelnRQ_Temp, null, "UTF-8");
                            string sResponse = Functions_Temp.Send_Request(sLink, sRequest, sBenutzername, sPasswort);
                            Functions_Temp.Write_ProtokollWebservice("Connect", sRequest, "OTA_HotelBookingRuleNotifRQ", sLink + " Request", sHotelId, sSystem);
                            Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelBookingRuleNotifRQ", sLink + " Response", sHotelId, sSystem);

                            // Uses the same success test as the other change methods: an empty
                            // response, or SUCCESS without ERROR in any case, marks the rows.
                            if (sResponse == "" || (sResponse.ToUpper().Contains("SUCCESS") && !sResponse.ToUpper().Contains("ERROR")))
                            { Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, sSystem.Trim().ToUpper(), 0); }
                            else
                            {
                                // Any other response goes to support by mail, together with the
                                // request.
                                Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequest, sResponse, sSystem);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The exception is swallowed after logging and mailing, so the caller sees no
                // failure.
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion
    }
}
