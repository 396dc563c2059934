/*
 * Pushes room availability per mapped category to a channel manager as OTA_HotelInvCountNotifRQ
 * XML messages, either as a full resend or as a delta built from a table of pending changes. Both
 * public methods load the partner settings, the categories and the active, unexpired contingents,
 * then compute each day's count as a base value minus a per-category deviation minus every
 * contingent's allocation for that day, never below zero. Check_Daten compares two Inventory
 * entries by their counts only, and both senders use it to fold neighbouring days with equal
 * counts into one date range. Each built message is serialized, posted, and logged as request and
 * response. A reply judged a failure is mailed to support.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent;

#endregion

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Hotelpartner
{
    /// <summary>
    /// Holds no fields, so every call creates its own helper objects and the two public entry
    /// points share nothing between calls.
    /// </summary>
    public class OTA_HotelInvCountNotifRQFunctions
    {
        #region

        /// <summary>
        /// Resends availability for every mapped category from today to the end of the year two
        /// years ahead. Each category gets one request per year. Failures are logged, mailed and
        /// rethrown to the caller.
        /// </summary>
        public void Send_DatenKomplett(string sHotelId)
        {
            // Created before the try so that the catch block can use it for logging and mailing.
            var Functions_Temp = new Functions();
            try
            {
                var sRequest = "";
                var sResponse = "";

                // Helpers for partner data, categories, price lists and contingents. They are used
                // only inside this call.
                var clsHotelpartnerFunctions = new HotelpartnerFunctions();
                var KategorieFunctions_Temp = new KategorieFunctions();
                var PreiseFunctions_Temp = new PreiseFunctions();
                var KontingentDatenFunctions_Temp = new KontingentDatenFunctions();
                var KontingentVerfuegbarkeitFunctions_Temp = new KontingentVerfuegbarkeitFunctions();

                // The partner record supplies the activity switches, the per-category deviations,
                // the message password and the hotel code for the partner.
                var Hotelpartner_Temp = clsHotelpartnerFunctions.Get_Hotelpartner(sHotelId, "Connect");
                // Contingents are filtered in place so that later loops see only active ones whose
                // expiry date is today or later.
                var List_Kontingente = KontingentDatenFunctions_Temp.Get_KontingentListe(sHotelId);
                // Removing an element shifts the rest down one place, so i is stepped back to look
                // at the element that moved into slot i.
                for (var i = 0; i < List_Kontingente.Count; i++)
                {
                    if (List_Kontingente[i].bAktiv)
                    {
                        // Only expiry before today removes a contingent. A contingent expiring
                        // today stays in the list. An expiry string that cannot be converted
                        // throws and ends in the catch block.
                        if (Convert.ToDateTime(List_Kontingente[i].sVerfallsdatum).Date < (DateTime.Now).Date)
                        {
                            List_Kontingente.RemoveAt(i);
                            i--;
                        }
                    }
                    else
                    {
                        List_Kontingente.RemoveAt(i);
                        i--;
                    }
                }
                // Nothing is sent unless the hotel id passes the check and the partner is both
                // active and set to receive availabilities.
                if (Functions_Temp.Check_HotelId(sHotelId) && Hotelpartner_Temp.bAktiv &&
                    Hotelpartner_Temp.bVerfuegbarkeiten)
                {
                    // Every category is handled on its own. The deviation, mapping and messages
                    // are rebuilt per category.
                    var List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                    for (var iKategorie = 0; iKategorie < List_Kategorie.Count; iKategorie++)
                    {
                        // The deviation is a per-category number set on the partner and subtracted
                        // from the base count. It stays 0 when the partner has no list or no entry
                        // for this category.
                        var iAbweichungVerfuegbarkeit = 0;
                        if (Hotelpartner_Temp.List_Verfuegbarkeiten != null)
                        {
                            var Verfuegbarkeit_Temp =
                                Hotelpartner_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                            if (Verfuegbarkeit_Temp != null)
                            {
                                iAbweichungVerfuegbarkeit = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                            }
                        }
                        // Looks up the code under which this category is known to the partner. It
                        // passes the category's own sMapping as a value to compare against.
                        var sMapping = Functions_Temp.Get_MappingSystem(sHotelId, List_Kategorie[iKategorie].Id,
                            List_Kategorie[iKategorie].sMapping, "HOTELPARTNER", "KATEGORIE_ID", Hotelpartner_Temp.Id.ToString());
                        // A category is sent only when the lookup yields a value different from
                        // the category's own sMapping. Otherwise the category is skipped with no
                        // request at all.
                        if (sMapping != List_Kategorie[iKategorie].sMapping)
                        {
                            // The year loop covers the current year and the next two. DateTime.Now
                            // is read again on every check, so the upper bound is the current year
                            // plus two.
                            var iYear_Start = DateTime.Now.Year;
                            while (iYear_Start <= DateTime.Now.AddYears(2).Year)
                            {
                                // A fresh message envelope is built for each year, so each year
                                // goes out as its own request with its own timestamp.
                                var OTA_HotelInvCountNotifRQ_Temp = new OTA_HotelInvCountNotifRQ.Verfuegbarkeiten();
                                // The "o" format writes the UTC time as round-trip ISO 8601 text.
                                OTA_HotelInvCountNotifRQ_Temp.sTimeStamp = DateTime.UtcNow.ToString("o");
                                OTA_HotelInvCountNotifRQ_Temp.sTarget = "Production";
                                OTA_HotelInvCountNotifRQ_Temp.sVersion = "1.0";
                                OTA_HotelInvCountNotifRQ_Temp.sPrimaryLangID = "en";
                                OTA_HotelInvCountNotifRQ_Temp.POS = new OTA_HotelInvCountNotifRQ.POS();
                                OTA_HotelInvCountNotifRQ_Temp.POS.Source = new OTA_HotelInvCountNotifRQ.Source();
                                OTA_HotelInvCountNotifRQ_Temp.POS.Source.RequestorID = new OTA_HotelInvCountNotifRQ.RequestorID();
                                OTA_HotelInvCountNotifRQ_Temp.POS.Source.RequestorID.sID = "Hotline";
                                OTA_HotelInvCountNotifRQ_Temp.POS.Source.RequestorID.sIdContext = "Hotline";
                                // The password comes from the partner record. The requestor id,
                                // context and channel type are fixed values.
                                OTA_HotelInvCountNotifRQ_Temp.POS.Source.RequestorID.sMessagePassword = Hotelpartner_Temp.sMessagePasswort;
                                OTA_HotelInvCountNotifRQ_Temp.POS.Source.BookingChannel = new OTA_HotelInvCountNotifRQ.BookingChannel();
                                OTA_HotelInvCountNotifRQ_Temp.POS.Source.BookingChannel.sTyp = "4";
                                OTA_HotelInvCountNotifRQ_Temp.Inventories = new OTA_HotelInvCountNotifRQ.Inventories();
                                // The partner's hotel id fills both the hotel code and the hotel
                                // name.
                                OTA_HotelInvCountNotifRQ_Temp.Inventories.sHotelCode =
                                    Hotelpartner_Temp.sHotelIdHotelpartner;
                                OTA_HotelInvCountNotifRQ_Temp.Inventories.sHotelName =
                                    Hotelpartner_Temp.sHotelIdHotelpartner;
                                var clsHotelInvCountNotifRQ = OTA_HotelInvCountNotifRQ_Temp;

                                // Placeholder only. The first day of the loop replaces it before
                                // Check_Daten ever reads it.
                                var OTA_HotelInvCountNotifRQ_Inventory_Alt =
                                    new OTA_HotelInvCountNotifRQ.Inventory();
                                // The first year starts today, and later years start on 1 January.
                                // In year Y the days therefore run from today to 31 December Y,
                                // and in years Y+1 and Y+2 from 1 January to 31 December.
                                var DateTime_Start = DateTime.Now;
                                if (iYear_Start != DateTime.Now.Year)
                                {
                                    DateTime_Start = new DateTime(iYear_Start, 1, 1);
                                }
                                // The price list for this year gives the base count per category
                                // and day in L_P and L_V.
                                var Preisliste_Temp = PreiseFunctions_Temp.Get_Preiseliste(sHotelId, "Connect",
                                    iYear_Start);

                                // Collects twelve monthly allocation lists per contingent for this
                                // year. Later lookups find an entry by contingent id and month.
                                var List_KontingentVerfuegbarkeitListe = new List<KontingentVerfuegbarkeitListe>();
                                // Verfügbarkeiten aller Kontingente holen
                                for (var iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                {
                                    // With three contingents this makes 36 calls per year and
                                    // category, made before any day is handled.
                                    for (var iMonat = 1; iMonat <= 12; iMonat++)
                                    {
                                        List_KontingentVerfuegbarkeitListe.Add(
                                            KontingentVerfuegbarkeitFunctions_Temp.Get_KontingentVerfuegbarkeitListe(
                                                sHotelId, "Connect", List_Kontingente[iKontingent].Id,
                                                iYear_Start,
                                                iMonat));
                                    }
                                }

                                // Walks one day at a time up to 31 December of the year being
                                // built. Each day first becomes its own single-day Inventory with
                                // equal start and end dates.
                                for (var DateTime_Temp = DateTime_Start.Date;
                                    DateTime_Temp <= new DateTime(iYear_Start, 12, 31).Date;
                                    DateTime_Temp = DateTime_Temp.AddDays(1))
                                {
                                    var OTA_HotelInvCountNotifRQ_Inventory_Neu =
                                        new OTA_HotelInvCountNotifRQ.Inventory
                                        {
                                            StatusApplicationControl =
                                                new OTA_HotelInvCountNotifRQ.StatusApplicationControl
                                                {
                                                    sStart = DateTime_Temp.ToString("yyyy-MM-dd"),
                                                    sEnd = DateTime_Temp.ToString("yyyy-MM-dd"),
                                                    sInvCode = sMapping
                                                }
                                        };

                                    // A day without a price-list entry for the category gets an
                                    // Inventory with no InvCount. Check_Daten treats that as equal
                                    // only to a neighbour without counts.
                                    if (Preisliste_Temp != null && Preisliste_Temp.L_P != null)
                                    {
                                        // Finds the price entry for the current category. Without
                                        // one, every day of the year stays without counts.
                                        var Preise_Temp =
                                            Preisliste_Temp.L_P.FirstOrDefault(
                                                o => o.KId == List_Kategorie[iKategorie].Id);

                                        if (Preise_Temp != null && Preise_Temp.L_V != null)
                                        {
                                            // The day's price-list entry supplies iAnz, the base
                                            // count before any deduction.
                                            var Verfuegbarkeit_Temp = Preise_Temp.L_V.FirstOrDefault(
                                                        o => o.Datum.Date == DateTime_Temp.Date);

                                            if (Verfuegbarkeit_Temp !=
                                                null)
                                            {
                                                // The count list is created only when a base count
                                                // exists. Check_Daten therefore sees such a day as
                                                // having one count.
                                                OTA_HotelInvCountNotifRQ_Inventory_Neu.List_InvCount =
                                                    new List<OTA_HotelInvCountNotifRQ.InvCount>();

                                                var OTA_HotelInvCountNotifRQ_InvCount_Neu =
                                                    new OTA_HotelInvCountNotifRQ.InvCount();

                                                // Example: a base of 10 and a deviation of 2 start
                                                // the day at 8.
                                                var iVerfuegbarkeit = Verfuegbarkeit_Temp.iAnz -
                                                                      iAbweichungVerfuegbarkeit;

                                                // Each remaining contingent reduces the day's count
                                                // by its allocation for this category and date.
                                                for (var iKontingent = 0;
                                                    iKontingent < List_Kontingente.Count;
                                                    iKontingent++)
                                                {
                                                    // A contingent counts only for days up to and
                                                    // including its expiry date, so later days in the
                                                    // range keep the full count.
                                                    if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date >= DateTime_Temp.Date)
                                                    {
                                                        // Finds the monthly list for this contingent and the
                                                        // day's month among the lists fetched for this year.
                                                        var KontingentVerfuegbarkeitListe_Temp =
                                                            List_KontingentVerfuegbarkeitListe.FirstOrDefault(
                                                                o =>
                                                                    o.Id ==
                                                                    List_Kontingente[iKontingent].Id &&
                                                                    o.iMonat == DateTime_Temp.Month);
                                                        if (KontingentVerfuegbarkeitListe_Temp != null &&
                                                            KontingentVerfuegbarkeitListe_Temp.L_K != null)
                                                        {
                                                            var Kategorie_Temp =
                                                                KontingentVerfuegbarkeitListe_Temp.L_K.FirstOrDefault(
                                                                    o =>
                                                                        o.KId == List_Kategorie[iKategorie].Id);
                                                            if (Kategorie_Temp != null && Kategorie_Temp.L_V != null)
                                                            {
                                                                // Finds this category's allocation for exactly this
                                                                // date. A missing entry leaves the count unchanged.
                                                                var KontingentVerfuegbarkeit_Temp =
                                                                    Kategorie_Temp.L_V.FirstOrDefault(o =>
                                                                        o.Datum.Date ==
                                                                        DateTime_Temp.Date);
                                                                if (KontingentVerfuegbarkeit_Temp != null)
                                                                {
                                                                    // Continuing the example: allocations of 3 and 4
                                                                    // take 8 down to 1. Allocations of 6 and 5 would
                                                                    // give -3.
                                                                    iVerfuegbarkeit -= KontingentVerfuegbarkeit_Temp.iAnz;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                                // Negative results are sent as 0, so -3 becomes 0.
                                                if (iVerfuegbarkeit < 0)
                                                {
                                                    iVerfuegbarkeit = 0;
                                                }

                                                // The count goes out as text with count type "14"
                                                // and action "Allocation". Check_Daten compares
                                                // these three values.
                                                OTA_HotelInvCountNotifRQ_InvCount_Neu.sCount =
                                                    iVerfuegbarkeit.ToString();
                                                OTA_HotelInvCountNotifRQ_InvCount_Neu.sCountType =
                                                    "14";
                                                OTA_HotelInvCountNotifRQ_InvCount_Neu.sActionType =
                                                    "Allocation";
                                                OTA_HotelInvCountNotifRQ_Inventory_Neu.List_InvCount
                                                    .Add(
                                                        OTA_HotelInvCountNotifRQ_InvCount_Neu);
                                            }
                                        }
                                    }

                                    // The first day opens the current run. Nothing is added to the
                                    // message yet.
                                    if (DateTime_Temp == DateTime_Start.Date)
                                    {
                                        OTA_HotelInvCountNotifRQ_Inventory_Alt =
                                            OTA_HotelInvCountNotifRQ_Inventory_Neu;
                                    }
                                    else if (DateTime_Temp == new DateTime(iYear_Start, 12, 31))
                                    {
                                        // 31 December closes the year. If it matches the open run,
                                        // the run is extended to it and added. Otherwise the open
                                        // run and the last day are both added.
                                        if (Check_Daten(sHotelId, OTA_HotelInvCountNotifRQ_Inventory_Alt,
                                            OTA_HotelInvCountNotifRQ_Inventory_Neu))
                                        {
                                            OTA_HotelInvCountNotifRQ_Inventory_Alt.StatusApplicationControl
                                                .sEnd =
                                                DateTime_Temp.ToString("yyyy-MM-dd");
                                            clsHotelInvCountNotifRQ.Inventories.List_Inventory.Add(
                                                OTA_HotelInvCountNotifRQ_Inventory_Alt);
                                        }
                                        else
                                        {
                                            clsHotelInvCountNotifRQ.Inventories.List_Inventory.Add(
                                                OTA_HotelInvCountNotifRQ_Inventory_Alt);
                                            clsHotelInvCountNotifRQ.Inventories.List_Inventory.Add(
                                                OTA_HotelInvCountNotifRQ_Inventory_Neu);
                                        }
                                    }
                                    else
                                    {
                                        // On any other day, equal counts stretch the open run's
                                        // end to this day. For example, counts 5, 5, 5, 3 on days
                                        // 1 to 4 give one range for days 1 to 3, and day 4 opens a
                                        // new run.
                                        if (Check_Daten(sHotelId, OTA_HotelInvCountNotifRQ_Inventory_Alt,
                                            OTA_HotelInvCountNotifRQ_Inventory_Neu))
                                        {
                                            OTA_HotelInvCountNotifRQ_Inventory_Alt.StatusApplicationControl
                                                    .sEnd =
                                                DateTime_Temp.ToString("yyyy-MM-dd");
                                        }
                                        else
                                        {
                                            // A change of count closes the open run into the
                                            // message, and today's Inventory becomes the new open
                                            // run.
                                            clsHotelInvCountNotifRQ.Inventories.List_Inventory.Add(
                                                OTA_HotelInvCountNotifRQ_Inventory_Alt);
                                            OTA_HotelInvCountNotifRQ_Inventory_Alt =
                                                OTA_HotelInvCountNotifRQ_Inventory_Neu;
                                        }
                                    }
                                }

                                // Adding an empty prefix mapped to an empty namespace keeps
                                // XmlSerializer from writing its default xsi and xsd declarations
                                // on the root element.
                                var oOTA_HotelInvCountNotifRQ_NS = new XmlSerializerNamespaces();
                                oOTA_HotelInvCountNotifRQ_NS.Add(string.Empty, string.Empty);
                                var oOTA_HotelInvCountNotifRQ_Serializer =
                                    new XmlSerializer(typeof(OTA_HotelInvCountNotifRQ.Verfuegbarkeiten));

                                // Turns the year's message into request text using the serializer,
                                // the namespaces and UTF-8 as the encoding name.
                                sRequest =
                                    Functions_Temp.Get_ResponseXml(oOTA_HotelInvCountNotifRQ_Serializer,
                                        clsHotelInvCountNotifRQ,
                                        oOTA_HotelInvCountNotifRQ_NS, "UTF-8");
                                // The first 39 characters of the serialized text are cut off
                                // before posting. The protocol below stores the full text.
                                sResponse = Functions_Temp.Send_Request(
                                    "https://yieldagent.ch/relay/hotline/shared/ota/2009A/OTA_HotelInvCountNotif.php",
                                    sRequest.Substring(39), "", "", "text/xml");
                                // Request and response are both written to the web service
                                // protocol, tagged with the hotel and the partner.
                                Functions_Temp.Write_ProtokollWebservice("Connect", sRequest,
                                    "OTA_HotelInvCountNotifRQ",
                                    "https://yieldagent.ch/relay/hotline/shared/ota/2009A/OTA_HotelInvCountNotif.php Request", sHotelId, "Hotelpartner");
                                Functions_Temp.Write_ProtokollWebservice("Connect", sResponse,
                                    "OTA_HotelInvCountNotifRQ",
                                    "https://yieldagent.ch/relay/hotline/shared/ota/2009A/OTA_HotelInvCountNotif.php Response", sHotelId, "Hotelpartner");
                                // A blank reply triggers no mail. A non-blank reply is a failure
                                // when it lacks SUCCESS or contains ERROR, ignoring case.
                                if (!String.IsNullOrWhiteSpace(sResponse))
                                {
                                    if (!sResponse.ToUpper().Contains("SUCCESS") || sResponse.ToUpper().Contains("ERROR"))
                                    {
                                        Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequest, sResponse, "Hotelpartner");
                                    }
                                }

                                // Advances to the next year. One request is made per year and
                                // category.
                                iYear_Start++;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Logs and mails the failure, then rethrows it. Categories and years after the
                // failing point are not sent.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(),
                    MethodInfo.GetCurrentMethod().Name,
                    e.Message, e.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(),
                    MethodInfo.GetCurrentMethod().Name,
                    e.Message, e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns true when two Inventories carry the same counts: equal length, and the same
        /// action type, count and count type at each position. Codes and dates are not compared, so
        /// callers decide which entries are neighbours. Any exception is logged and returns false
        /// without mailing.
        /// </summary>
        private bool Check_Daten(string sHotelId, OTA_HotelInvCountNotifRQ.Inventory Inventory_Alt,OTA_HotelInvCountNotifRQ.Inventory Inventory_Neu)
        {
            var Functions_Temp = new Functions();
            try
            {
                // Inventories with a different number of counts differ. A day without counts
                // therefore merges only with a neighbour that has no counts either.
                var iAnzahlAlt = Inventory_Alt.List_InvCount == null ? 0 : Inventory_Alt.List_InvCount.Count;
                // A null list counts as 0 entries, so two days without counts compare as equal and
                // merge.
                var iAnzahlNeu = Inventory_Neu.List_InvCount == null ? 0 : Inventory_Neu.List_InvCount.Count;
                if (iAnzahlAlt != iAnzahlNeu)
                {
                    return false;
                }
                if (Inventory_Alt.List_InvCount != null && Inventory_Neu.List_InvCount != null)
                {
                    // Only Alt's entries drive the loop. Neu having fewer entries gives false,
                    // and extra entries in Neu already gave false above.
                    for (var i = 0; i < Inventory_Alt.List_InvCount.Count; i++)
                    {
                        // Once the lengths have matched, this branch always holds. The else path
                        // returns false as a guard.
                        if (Inventory_Neu.List_InvCount.Count > i)
                        {
                            // Values are compared position by position, so the same counts in a
                            // different order make the Inventories differ.
                            if (Inventory_Alt.List_InvCount[i].sActionType != Inventory_Neu.List_InvCount[i].sActionType)
                            {
                                return false;
                            }
                            if (Inventory_Alt.List_InvCount[i].sCount != Inventory_Neu.List_InvCount[i].sCount)
                            {
                                return false;
                            }
                            if(Inventory_Alt.List_InvCount[i].sCountType != Inventory_Neu.List_InvCount[i].sCountType)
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
                // Reached when every position matched, or when both lists are null.
                return true;
            }
            catch (Exception e)
            {
                // Unlike the public methods, a failure here is only logged. It returns false, so
                // the two days stay separate.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(),
                    MethodInfo.GetCurrentMethod().Name,
                    e.Message, e.StackTrace);
                // Returning false on error keeps the two entries apart instead of merging them.
                return false;
            }
        }

        /// <summary>
        /// Sends only the days listed in a change table. It reads the KATEGORIE_ID, JAHR, TAG,
        /// WERT_NEU and HOTELPARTNER columns, builds one message, and then marks the rows handled
        /// or reports them to support. Errors are logged and mailed but not rethrown.
        /// </summary>
        public void Send_VerfuegbarkeitenAenderung(System.Data.DataTable DataTable_Temp, string sHotelId)
        {
            var Functions_Temp = new Functions();
            try
            {
                var sRequest = "";
                var sResponse = "";

                var clsHotelpartnerFunctions = new HotelpartnerFunctions();
                var KategorieFunctions_Temp = new KategorieFunctions();
                var KontingentDatenFunctions_Temp = new KontingentDatenFunctions();
                var KontingentVerfuegbarkeitFunctions_Temp = new KontingentVerfuegbarkeitFunctions();

                // Categories, the partner and the contingents are loaded once and used for every
                // row.
                var List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                var Hotelpartner_Temp = clsHotelpartnerFunctions.Get_Hotelpartner(sHotelId, "Connect");
                var List_Kontingente = KontingentDatenFunctions_Temp.Get_KontingentListe(sHotelId);
                // Same filter as in the full send: inactive contingents and those that expired
                // before today are removed in place.
                for (var i = 0; i < List_Kontingente.Count; i++)
                {
                    if (List_Kontingente[i].bAktiv)
                    {
                        if (Convert.ToDateTime(List_Kontingente[i].sVerfallsdatum).Date < (DateTime.Now).Date)
                        {
                            List_Kontingente.RemoveAt(i);
                            i--;
                        }
                    }
                    else
                    {
                        List_Kontingente.RemoveAt(i);
                        i--;
                    }
                }
                // If this check fails, nothing is built and sResponse stays empty. The rows are
                // then still marked handled below.
                if (Functions_Temp.Check_HotelId(sHotelId) && Hotelpartner_Temp.bAktiv &&
                    Hotelpartner_Temp.bVerfuegbarkeiten)
                {
                    // One message collects every row, unlike the full send, which builds one per
                    // category and year.
                    var OTA_HotelInvCountNotifRQ_Temp = new OTA_HotelInvCountNotifRQ.Verfuegbarkeiten();
                    OTA_HotelInvCountNotifRQ_Temp.sTimeStamp = DateTime.UtcNow.ToString("o");
                    OTA_HotelInvCountNotifRQ_Temp.sTarget = "Production";
                    OTA_HotelInvCountNotifRQ_Temp.sVersion = "1.0";
                    OTA_HotelInvCountNotifRQ_Temp.sPrimaryLangID = "en";
                    OTA_HotelInvCountNotifRQ_Temp.POS = new OTA_HotelInvCountNotifRQ.POS();
                    OTA_HotelInvCountNotifRQ_Temp.POS.Source = new OTA_HotelInvCountNotifRQ.Source();
                    OTA_HotelInvCountNotifRQ_Temp.POS.Source.RequestorID = new OTA_HotelInvCountNotifRQ.RequestorID();
                    OTA_HotelInvCountNotifRQ_Temp.POS.Source.RequestorID.sID = "Hotline";
                    OTA_HotelInvCountNotifRQ_Temp.POS.Source.RequestorID.sIdContext = "Hotline";
                    OTA_HotelInvCountNotifRQ_Temp.POS.Source.RequestorID.sMessagePassword = Hotelpartner_Temp.sMessagePasswort;
                    OTA_HotelInvCountNotifRQ_Temp.POS.Source.BookingChannel = new OTA_HotelInvCountNotifRQ.BookingChannel();
                    OTA_HotelInvCountNotifRQ_Temp.POS.Source.BookingChannel.sTyp = "4";
                    OTA_HotelInvCountNotifRQ_Temp.Inventories = new OTA_HotelInvCountNotifRQ.Inventories();
                    OTA_HotelInvCountNotifRQ_Temp.Inventories.sHotelCode = Hotelpartner_Temp.sHotelIdHotelpartner;
                    OTA_HotelInvCountNotifRQ_Temp.Inventories.sHotelName = Hotelpartner_Temp.sHotelIdHotelpartner;
                    var clsHotelInvCountNotifRQ = OTA_HotelInvCountNotifRQ_Temp;

                    // Each row contributes at most one count, added to the Inventory for its
                    // mapped code and date.
                    for (var i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        var List_KontingentVerfuegbarkeitListe = new
                            List<KontingentVerfuegbarkeitListe>();

                        // Rows whose HOTELPARTNER flag is true are skipped.
                        if (!Convert.ToBoolean(DataTable_Temp.Rows[i]["HOTELPARTNER"]))
                        {
                            // The row's category id, normalised as a GUID, must match a loaded
                            // category. Rows for unknown categories are ignored.
                            var Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                            if (Kategorie_Temp != null)
                            {
                                // Same per-category deviation as in the full send, subtracted from
                                // the new value.
                                var iAbweichungVerfuegbarkeit = 0;                                    
                                if (Hotelpartner_Temp.List_Verfuegbarkeiten != null)
                                {
                                    var Verfuegbarkeit_Temp = Hotelpartner_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                    if (Verfuegbarkeit_Temp != null)
                                    {
                                        iAbweichungVerfuegbarkeit = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                                    }
                                }

                                var sMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "HOTELPARTNER","KATEGORIE_ID",Hotelpartner_Temp.Id.ToString());
                                // As in the full send, a category is sent only when the mapping
                                // lookup differs from the category's own sMapping.
                                if (sMapping != Kategorie_Temp.sMapping)
                                {
                                    // TAG is the day of the year counted from 1. With JAHR 2024
                                    // and TAG 32, the date is 1 January plus 31 days, which is 1
                                    // February.
                                    var iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                    var DateTime_Start = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1);
                                    var DateTime_Datum = DateTime_Start.AddDays(iTag - 1);
                                    // Inventories are reused per mapped code and day. A row for a
                                    // code and day already in the message adds its count to that
                                    // existing Inventory.
                                    var OTA_HotelInvCountNotifRQ_Inventory_Temp = clsHotelInvCountNotifRQ.Inventories.List_Inventory.FirstOrDefault(
                                                    o => o.StatusApplicationControl.sInvCode == sMapping &&
                                                         o.StatusApplicationControl.sStart == DateTime_Datum.ToString("yyyy-MM-dd"));
                                    // A new Inventory is created when none exists for this code
                                    // and day, or when the one found has a blank code.
                                    if (OTA_HotelInvCountNotifRQ_Inventory_Temp == null ||
                                        String.IsNullOrWhiteSpace(
                                            OTA_HotelInvCountNotifRQ_Inventory_Temp.StatusApplicationControl.sInvCode))
                                    {
                                        OTA_HotelInvCountNotifRQ_Inventory_Temp =
                                            new OTA_HotelInvCountNotifRQ.Inventory();
                                        OTA_HotelInvCountNotifRQ_Inventory_Temp.StatusApplicationControl.sInvCode =
                                            sMapping;
                                        clsHotelInvCountNotifRQ.Inventories.List_Inventory.Add(OTA_HotelInvCountNotifRQ_Inventory_Temp);
                                    }

                                    // WERT_NEU is read as text and then turned into an integer. It
                                    // serves as the base count for that day.
                                    var iWertNeu =Functions_Temp.Get_Integer(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString());

                                    // Example: a new value of 10 and a deviation of 2 give 8
                                    // before contingents.
                                    iWertNeu = iWertNeu - iAbweichungVerfuegbarkeit;

                                    // For each contingent, the month's allocation list is fetched
                                    // and then searched. It is the same deduction as in the full
                                    // send, done per row.
                                    for (var iKontingent = 0;
                                            iKontingent < List_Kontingente.Count;
                                            iKontingent++)
                                    {
                                        List_KontingentVerfuegbarkeitListe.Add(
                                                KontingentVerfuegbarkeitFunctions_Temp.Get_KontingentVerfuegbarkeitListe(sHotelId, "Connect", List_Kontingente[iKontingent].Id,
                                                    DateTime_Datum.Year, DateTime_Datum.Month));
                                        // A contingent reduces the count only on days up to its
                                        // expiry date.
                                        if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date >= DateTime_Datum.Date)
                                        {
                                            var KontingentVerfuegbarkeitListe_Temp =  List_KontingentVerfuegbarkeitListe.FirstOrDefault(
                                                            o =>
                                                                o.Id ==
                                                                List_Kontingente[iKontingent].Id &&
                                                                o.iMonat == DateTime_Datum.Month);
                                            if (KontingentVerfuegbarkeitListe_Temp != null &&
                                                KontingentVerfuegbarkeitListe_Temp.L_K != null)
                                            {
                                                var Kategorie_Temp_ = KontingentVerfuegbarkeitListe_Temp.L_K.FirstOrDefault(
                                                                o =>
                                                                    o.KId == Kategorie_Temp.Id);
                                                if (Kategorie_Temp_ != null && Kategorie_Temp_.L_V != null)
                                                {
                                                    var Verfuegbarkeit_Temp =Kategorie_Temp_.L_V.FirstOrDefault(o =>o.Datum.Date == DateTime_Datum.Date);
                                                    if (Verfuegbarkeit_Temp != null)
                                                    {
                                                        // Allocations of 3 and 4 take 8 down to 1.
                                                        iWertNeu -= Verfuegbarkeit_Temp.iAnz;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // Negative results are sent as 0.
                                    if (iWertNeu < 0)
                                    {
                                        iWertNeu = 0;
                                    }

                                    // Count type "14" and action "Allocation" match the full send,
                                    // so Check_Daten can merge these entries.
                                    var OTA_HotelInvCountNotifRQ_InvCount_Neu = new OTA_HotelInvCountNotifRQ.InvCount();
                                    OTA_HotelInvCountNotifRQ_InvCount_Neu.sCount = iWertNeu.ToString();
                                    OTA_HotelInvCountNotifRQ_InvCount_Neu.sCountType = "14";
                                    OTA_HotelInvCountNotifRQ_InvCount_Neu.sActionType = "Allocation";
                                    // Start and end are both set to the row's date, so every
                                    // Inventory starts as a single day.
                                    OTA_HotelInvCountNotifRQ_Inventory_Temp.StatusApplicationControl.sStart =
                                    DateTime_Datum.ToString("yyyy-MM-dd");
                                    OTA_HotelInvCountNotifRQ_Inventory_Temp.StatusApplicationControl.sEnd =
                                    DateTime_Datum.ToString("yyyy-MM-dd");
                                    // A second row for the same code and day appends a second
                                    // count to the same Inventory rather than replacing the first.
                                    OTA_HotelInvCountNotifRQ_Inventory_Temp.List_InvCount.Add(
                                            OTA_HotelInvCountNotifRQ_InvCount_Neu);
                                }
                            }
                        }
                    }

                    // When no row produced an Inventory, no request is sent and sResponse stays
                    // empty.
                    if (clsHotelInvCountNotifRQ.Inventories.List_Inventory.Count > 0)
                    {
                        // The yyyy-MM-dd strings sort in date order, so each code's days line up
                        // in sequence.
                        clsHotelInvCountNotifRQ.Inventories.List_Inventory = clsHotelInvCountNotifRQ.Inventories.List_Inventory.OrderBy(o => o.StatusApplicationControl.sInvCode).ThenBy(o => o.StatusApplicationControl.sStart).ToList();

                        //Daten die gleich sind aktualisiehren
                        for (var i = 0;
                            i < clsHotelInvCountNotifRQ.Inventories.List_Inventory.Count; i++)
                        {
                            // Each entry is compared only with its direct successor.
                            if (i + 1 < clsHotelInvCountNotifRQ.Inventories.List_Inventory.Count)
                            {
                                // Merging needs equal counts and dates that touch, in either
                                // direction.
                                if (Check_Daten(sHotelId, clsHotelInvCountNotifRQ.Inventories.List_Inventory[i],
                                    clsHotelInvCountNotifRQ.Inventories.List_Inventory[i + 1]))
                                {
                                    // If the next entry ends the day before this one starts, this
                                    // entry takes over its start date.
                                    if (Functions_Temp.Get_Datetime(clsHotelInvCountNotifRQ.Inventories.List_Inventory[i].StatusApplicationControl.sStart).Date == Functions_Temp.Get_Datetime(clsHotelInvCountNotifRQ.Inventories.List_Inventory[i + 1].StatusApplicationControl.sEnd).AddDays(1).Date)
                                    {
                                        clsHotelInvCountNotifRQ.Inventories.List_Inventory[i].StatusApplicationControl.sStart = clsHotelInvCountNotifRQ.Inventories.List_Inventory[i + 1].StatusApplicationControl.sStart;
                                    }
                                    else if (Functions_Temp.Get_Datetime(clsHotelInvCountNotifRQ.Inventories.List_Inventory[i].StatusApplicationControl.sEnd).AddDays(1).Date == Functions_Temp.Get_Datetime(clsHotelInvCountNotifRQ.Inventories.List_Inventory[i + 1].StatusApplicationControl.sStart).Date)
                                    {
                                        // If this entry ends the day before the next one starts,
                                        // it takes over the next entry's end. Days 3 to 4 and day
                                        // 5 become days 3 to 5.
                                        clsHotelInvCountNotifRQ.Inventories.List_Inventory[i].StatusApplicationControl.sEnd = clsHotelInvCountNotifRQ.Inventories.List_Inventory[i + 1].StatusApplicationControl.sEnd;
                                    }
                                    else
                                    {
                                        // Equal counts on dates that do not touch stay separate
                                        // entries.
                                        continue;
                                    }
                                    // After a merge the successor is removed. Stepping i back
                                    // makes the same entry face its new neighbour, so a run such
                                    // as days 3, 4, 5 and 6 folds into one range.
                                    clsHotelInvCountNotifRQ.Inventories.List_Inventory.RemoveAt(i + 1);
                                    i--;
                                }
                            }
                        }

                        // Same serialization and posting as in the full send, with the first 39
                        // characters of the text cut off before sending.
                        var oOTA_HotelInvCountNotifRQ_NS = new XmlSerializerNamespaces();
                        oOTA_HotelInvCountNotifRQ_NS.Add(string.Empty, string.Empty);
                        var oOTA_HotelInvCountNotifRQ_Serializer = new XmlSerializer(typeof(OTA_HotelInvCountNotifRQ.Verfuegbarkeiten));

                        sRequest = Functions_Temp.Get_ResponseXml(oOTA_HotelInvCountNotifRQ_Serializer,
                            clsHotelInvCountNotifRQ, oOTA_HotelInvCountNotifRQ_NS, "UTF-8");
                        sResponse = Functions_Temp.Send_Request("https://yieldagent.ch/relay/hotline/shared/ota/2009A/OTA_HotelInvCountNotif.php", sRequest.Substring(39), "",
                            "", "text/xml");

                        // Request and response are logged only when a message was actually sent.
                        Functions_Temp.Write_ProtokollWebservice("Connect", sRequest,
                            "OTA_HotelInvCountNotifRQ", "https://yieldagent.ch/relay/hotline/shared/ota/2009A/OTA_HotelInvCountNotif.php Request", sHotelId,"Hotelpartner");
                        Functions_Temp.Write_ProtokollWebservice("Connect", sResponse,
                            "OTA_HotelInvCountNotifRQ", "https://yieldagent.ch/relay/hotline/shared/ota/2009A/OTA_HotelInvCountNotif.php Response", sHotelId, "Hotelpartner");
                    }
                }

                // Rows are marked handled when the reply is empty, or contains SUCCESS and lacks
                // ERROR. Any other reply keeps them pending and mails support.
                if (sResponse == "" || (sResponse.ToUpper().Contains("SUCCESS") &&
                    !sResponse.ToUpper().Contains("ERROR")))
                {
                    // Marks the processed table's rows for the HOTELPARTNER interface with the
                    // value 0.
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "HOTELPARTNER", 0);
                }
                else
                {
                    // Mails the request and reply to support. The rows are not marked, so they
                    // remain pending.
                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequest, sResponse, "Hotelpartner");
                }
            }
            catch (Exception e)
            {
                // Logs and mails the error without rethrowing. The rows are not marked as handled.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(),
                    MethodInfo.GetCurrentMethod().Name,
                    e.Message, e.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(),
                    MethodInfo.GetCurrentMethod().Name,
                    e.Message, e.StackTrace);
            }
        }
        #endregion
    }
}
