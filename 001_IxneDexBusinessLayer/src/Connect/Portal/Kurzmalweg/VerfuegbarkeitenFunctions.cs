/*
 * Pushes room availability and arrival restrictions for one hotel to an external portal as SOAP
 * setRoomContingents requests. Send_DatenKomplett rebuilds day-by-day entries from today up to two
 * years ahead for each mapped category. Send_AnreisetageAenderung and
 * Send_VerfuegbarkeitenAenderung turn rows of a change table into single-day requests. All three
 * methods load the hotel's portal accounts and categories, skip accounts that are inactive or lack
 * a numeric portal hotel id, translate each category into a portal room id, build the XML by
 * string concatenation and log both request and reply. Any exception is logged and mailed, ends
 * the call and is not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent;

namespace IxneDex.BusinessLayer.Connect.Portal.Kurzmalweg
{
    /// <summary>
    /// The class has no fields. Each method creates its own helper objects per call, so an instance
    /// carries no state between calls and every call reloads all the data it needs.
    /// </summary>
    public class VerfuegbarkeitenFunctions
    {
        /// <summary>
        /// Sends the full picture for one hotel. Each active portal account with availability or
        /// arrival syncing gets one request per year and mapped category, with one entry per day.
        /// The availability figure is the price-list count minus the account's reserved amount
        /// minus allotment bookings, floored at zero. The status comes from the arrival-day data.
        /// Nothing is returned; failures are reported only through logs and mails.
        /// </summary>
        public void Send_DatenKomplett(string sHotelId, string sUser)
        {
            // Created before the try block so that the catch block can use it to log and mail the
            // exception.
            global::IxneDex.BusinessLayer.Functions Functions_Temp = new Functions();
            try
            {
                global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.KurzmalwegFunctions KurzmalwegFunctions_Temp = new KurzmalwegFunctions();
                global::IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.KontingentDatenFunctions KontingentDatenFunctions_Temp = new KontingentDatenFunctions();
                global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeitFunctions_Temp = new KontingentVerfuegbarkeitFunctions();
                global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.AnreisetageFunctions AnreisetageFunctions_Temp = new global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.AnreisetageFunctions();
                global::IxneDex.BusinessLayer.Admin.Preise.PreiseFunctions PreiseFunctions_Temp = new global::IxneDex.BusinessLayer.Admin.Preise.PreiseFunctions();

                // Only sHotelIdKurzmalweg of each listed entry is used. The full account, with its
                // flags and reserved amounts, is reloaded per entry through Get_Kurzmalweg below.
                List<global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.Kurzmalweg> List_Kurzmalweg = KurzmalwegFunctions_Temp.Get_KurzmalwegListe(sHotelId);                
                List<global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.KontingentDaten> List_Kontingente = KontingentDatenFunctions_Temp.Get_KontingentListe(sHotelId);
                // Categories are loaded once and reused for every account and year. The false and
                // empty arguments are passed as they stand.
                List<global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");

                // Drops allotments that are inactive or that expired before today, so later loops
                // only see allotments that can still reduce availability. After RemoveAt the next
                // element shifts into index i, so i is stepped back to test that element on the
                // next pass. For example, with three items where the first is removed, i goes to
                // -1 and then back to 0.
                for (int i = 0; i < List_Kontingente.Count; i++)
                {
                    if (List_Kontingente[i].bAktiv)
                    {
                        // Only the date part is compared, so an allotment expiring today stays in.
                        // A value that Convert.ToDateTime cannot parse throws, and the whole
                        // method ends in the catch block.
                        if (Convert.ToDateTime(List_Kontingente[i].sVerfallsdatum).Date < DateTime.Now.Date)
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

                // If this hotel id check fails, nothing is sent and nothing is logged for that
                // case.
                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    for (int i = 0; i < List_Kurzmalweg.Count; i++)
                    {
                        // Reloads the account by hotel, user and portal hotel id. A null result is
                        // allowed and is skipped by the next condition.
                        global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.Kurzmalweg Kurzmalweg_Temp = KurzmalwegFunctions_Temp.Get_Kurzmalweg(sHotelId, sUser, List_Kurzmalweg[i].sHotelIdKurzmalweg);
                        int iHotelIdKurzmalweg;
                        // The portal hotel id must be present and must parse as an int, because it
                        // is written as xsd:int into every request. Accounts that fail any part of
                        // this condition are skipped without a log entry.
                        if (Kurzmalweg_Temp != null && Kurzmalweg_Temp.bAktiv && !string.IsNullOrWhiteSpace(Kurzmalweg_Temp.sHotelIdKurzmalweg) && int.TryParse(Kurzmalweg_Temp.sHotelIdKurzmalweg, out iHotelIdKurzmalweg))
                        {
                            // Accounts with neither flag set send nothing. Each flag separately
                            // controls which data are loaded and which keys appear in each entry.
                            if (Kurzmalweg_Temp.bVerfuegbarkeiten || Kurzmalweg_Temp.bAnreise)
                            {
                                // The upper bound is the current year plus two, so three calendar
                                // years are visited: the current one, the next and the one after.
                                for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                                {
                                    #region Überprüfen ob Daten vorhanden sind
                                    // Window worked through: for today in year Y, year Y runs from
                                    // now to December 31. Y+1 covers the whole year. Y+2 runs from
                                    // its January 1 to the same month and day as today, because
                                    // the end is capped at now plus two years.
                                    DateTime DateTime_Start = DateTime.Now;
                                    DateTime DateTime_Ende = new DateTime(iJahr, 12, 31);

                                    if (iJahr > DateTime.Now.Year)
                                    {
                                        DateTime_Start = new DateTime(iJahr, 1, 1);
                                    }
                                    if (DateTime_Ende > DateTime.Now.AddYears(2))
                                    {
                                        DateTime_Ende = DateTime.Now.AddYears(2);
                                    }

                                    // These stay null when their flag is off. The lookups below
                                    // treat null as absent and leave the defaults in place.
                                    global::IxneDex.BusinessLayer.Admin.Preise.Preisliste Preisliste_Temp = null;
                                    List<global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitListe> KontingentVerfuegbarkeit_Temp = null;
                                    global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Anreisetage Anreisetage_Temp = null;

                                    if (Kurzmalweg_Temp.bVerfuegbarkeiten)
                                    {
                                        // Prices are loaded per year, so Preisliste_Temp only
                                        // holds days of iJahr.
                                        Preisliste_Temp = PreiseFunctions_Temp.Get_Preiseliste(sHotelId, sUser, iJahr);
                                        // Collects one list per allotment and month, twelve per
                                        // allotment each year. With two allotments that is 24
                                        // calls to Get_KontingentVerfuegbarkeitListe per year and
                                        // account. The day loop later picks an entry by allotment
                                        // Id and month.
                                        KontingentVerfuegbarkeit_Temp = new List<global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitListe>();
                                        for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                        {
                                            for (int iMonat = 1; iMonat <= 12; iMonat++)
                                            {
                                                KontingentVerfuegbarkeit_Temp.Add(KontingentVerfuegbarkeitFunctions_Temp.Get_KontingentVerfuegbarkeitListe(sHotelId, sUser, List_Kontingente[iKontingent].Id, iJahr, iMonat));
                                            }
                                        }
                                    }

                                    if (Kurzmalweg_Temp.bAnreise)
                                    {
                                        // Arrival-day data are loaded for the whole year and
                                        // searched by category and day below.
                                        Anreisetage_Temp = AnreisetageFunctions_Temp.Get_Anreisetage(iJahr, sHotelId, sUser);
                                    }
                                    #endregion
                                    // Each mapped category produces its own request, so one
                                    // account and year can yield as many requests as there are
                                    // mapped categories.
                                    for (int iKategorie = 0; iKategorie < List_Kategorie.Count; iKategorie++)
                                    {
                                        // The returned value is used as the portal room id. The
                                        // category is sent only when that value differs from the
                                        // category's own sMapping and parses as an int. Otherwise
                                        // it is skipped without a log entry.
                                        string MAP = Functions_Temp.Get_MappingSystem(sHotelId, List_Kategorie[iKategorie].Id, List_Kategorie[iKategorie].sMapping, "KURZMALWEG", "KATEGORIE_ID", Kurzmalweg_Temp.Id.ToString());
                                        int iRoomId = 0;
                                        if (MAP != List_Kategorie[iKategorie].sMapping && int.TryParse(MAP, out iRoomId))
                                        {
                                            Verfuegbarkeiten Verfuegbarkeiten_Temp = new Verfuegbarkeiten();
                                            Verfuegbarkeiten_Temp.hotelId = iHotelIdKurzmalweg;
                                            Verfuegbarkeiten_Temp.roomId = iRoomId;

                                            // This is the amount held back from the portal for
                                            // this category, taken from the account's
                                            // List_Verfuegbarkeiten by category id. It stays 0
                                            // when availability syncing is off, when the list is
                                            // null or when the category has no entry.
                                            int iVerfuegbarkeit = 0;
                                            if (Kurzmalweg_Temp.bVerfuegbarkeiten && Kurzmalweg_Temp.List_Verfuegbarkeiten != null)
                                            {
                                                global::IxneDex.BusinessLayer.Verfuegbarkeit var_Verfuegbarkeit = Kurzmalweg_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                                if (var_Verfuegbarkeit != null)
                                                {
                                                    iVerfuegbarkeit = var_Verfuegbarkeit.iVerfuegbarkeit;
                                                }
                                            }
                                            global::IxneDex.BusinessLayer.Admin.Preise.Preise Preise_Temp = null;
                                            global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.AnreisetageKategorie AnreisetageKategorie_Temp = null;
                                            // The category-level lookups run once per category,
                                            // outside the day loop, so the loop only has to search
                                            // by date.
                                            if (Anreisetage_Temp != null && Anreisetage_Temp.L_AnK != null)
                                            {
                                                AnreisetageKategorie_Temp = Anreisetage_Temp.L_AnK.FirstOrDefault(x => x.KId == List_Kategorie[iKategorie].Id);
                                            }
                                            if (Preisliste_Temp != null && Preisliste_Temp.L_P != null)
                                            {
                                                Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);                                            
                                            }                                            

                                            // Steps one day at a time over the window and compares
                                            // dates only, so the time of day in DateTime_Start
                                            // does not drop the first day. Each day yields exactly
                                            // one entry, even when no price or arrival data exist
                                            // for it.
                                            for (DateTime DateTime_Temp = DateTime_Start.Date; DateTime_Temp.Date <= DateTime_Ende.Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                            {
                                                #region contingent
                                                // The defaults are contingent 0 and status active.
                                                // So when availability syncing is on, a day without
                                                // a price-list entry is sent as 0 with stopSale
                                                // true.
                                                int iContigent = 0;
                                                string Status = "active"; //closedForArrival
                                                #region Anreisetage
                                                if (AnreisetageKategorie_Temp != null && AnreisetageKategorie_Temp.L_A != null)
                                                {
                                                    // The first entry for the day decides. Only an entry
                                                    // with bAktiv true closes the day for arrival; a
                                                    // missing entry or bAktiv false leaves it active.
                                                    Aktiv Aktiv_Temp = AnreisetageKategorie_Temp.L_A.FirstOrDefault(x => x.Datum.Date == DateTime_Temp.Date);
                                                    if (Aktiv_Temp != null && Aktiv_Temp.bAktiv)
                                                    {
                                                        Status = "closedForArrival";
                                                    }
                                                }
                                                #endregion
                                                #region Verfügbarkeiten
                                                if (Preise_Temp != null && Preise_Temp.L_V != null)
                                                {
                                                    // The figure starts from the price-list count for
                                                    // this day, minus the account's reserved amount.
                                                    // Allotment bookings are subtracted next.
                                                    global::IxneDex.BusinessLayer.Admin.Preise.Verfuegbarkeit Verfuegbarkeit_Temp = Preise_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                    if (Verfuegbarkeit_Temp != null)
                                                    {
                                                        // Worked example: iAnz 10 and iVerfuegbarkeit 2 give
                                                        // 8. If two allotments hold 3 and 1 for this
                                                        // category and day, the result is 4.
                                                        iContigent = Verfuegbarkeit_Temp.iAnz - iVerfuegbarkeit;
                                                        // Only allotments whose expiry date is on or after
                                                        // the current day count. An allotment that expires
                                                        // before this day no longer reduces the day's
                                                        // figure, even though it is still active today.
                                                        for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                                        {
                                                            if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date >= DateTime_Temp.Date)
                                                            {
                                                                
                                                                // Looks up the list loaded earlier for this
                                                                // allotment and the day's month. The lists were
                                                                // loaded for iJahr alone, so the month is enough to
                                                                // tell them apart.
                                                                global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp = KontingentVerfuegbarkeit_Temp.FirstOrDefault(o => o.Id == List_Kontingente[iKontingent].Id && o.iMonat == DateTime_Temp.Month);
                                                                if (KontingentVerfuegbarkeitListe_Temp != null && KontingentVerfuegbarkeitListe_Temp.L_K != null)
                                                                {
                                                                    global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.Kategorie Kategorie_Temp = KontingentVerfuegbarkeitListe_Temp.L_K.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                                                    if (Kategorie_Temp != null && Kategorie_Temp.L_V != null)
                                                                    {
                                                                        global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit Verfuegbarkeit_Temp_1 = Kategorie_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                                        if (Verfuegbarkeit_Temp_1 != null)
                                                                        {
                                                                            // Each matching allotment subtracts its own count
                                                                            // for this category and day, so several allotments
                                                                            // add up.
                                                                            iContigent = iContigent - Verfuegbarkeit_Temp_1.iAnz;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        // Floors the result at zero, so bookings above the
                                                        // price-list count never give a negative figure. For
                                                        // example, 10 - 2 - 12 = -4 is sent as 0.
                                                        if (iContigent < 0)
                                                        {
                                                            iContigent = 0;
                                                        }
                                                    }
                                                }
                                                #endregion

                                                
                                                #endregion
                                                // Date is written as yyyy-MM-dd. Contingent,
                                                // StopSale and Status are only set under their
                                                // flags, and the XML below writes them under the
                                                // same flags.
                                                Kontingent Contingent_temp = new Kontingent();
                                                Contingent_temp.Date = DateTime_Temp.ToString("yyyy-MM-dd");
                                                if (Kurzmalweg_Temp.bVerfuegbarkeiten)
                                                {
                                                    Contingent_temp.Contingent = iContigent;
                                                    Contingent_temp.StopSale = false;
                                                    // StopSale is true exactly when the figure is 0,
                                                    // since negative values were already floored. A day
                                                    // with 1 unit left stays on sale.
                                                    if (iContigent <= 0)
                                                    {
                                                        Contingent_temp.StopSale = true;
                                                    }
                                                }
                                                if (Kurzmalweg_Temp.bAnreise)
                                                {
                                                    Contingent_temp.Status = Status;
                                                }
                                                // Entries are added in date order, and they appear
                                                // in the request in that order.
                                                Verfuegbarkeiten_Temp.contingentArray.Add(Contingent_temp);
                                            }

                                            #region setRoomContingents
                                            // The window always has at least one day, so this
                                            // holds for every mapped category and a request is
                                            // built for each one.
                                            if (Verfuegbarkeiten_Temp.contingentArray.Count > 0)
                                            {
                                                // The envelope is SOAP 1.2 with SOAP encoding.
                                                // enc:arraySize carries the entry count and has to
                                                // match the number of item elements appended below.
                                                string Nachricht = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                                                            "<env:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:env=\"http://www.w3.org/2003/05/soap-envelope\" xmlns:ns1=\"http://xml.apache.org/xml-soap\" xmlns:enc=\"http://www.w3.org/2003/05/soap-encoding\">" +
                                                                "<env:Body>" +
                                                                "<env:setRoomContingents env:encodingStyle=\"http://www.w3.org/2003/05/soap-encoding\">" +
                                                                "<hotelId xsi:type=\"xsd:int\">" + Verfuegbarkeiten_Temp.hotelId + "</hotelId>" +
                                                                "<roomId xsi:type=\"xsd:int\">" + Verfuegbarkeiten_Temp.roomId + "</roomId>" +
                                                                "<contingentArray enc:itemType=\"ns1:Map\" enc:arraySize=\"" + Verfuegbarkeiten_Temp.contingentArray.Count + "\" xsi:type=\"enc:Array\">";
                                                // This iContigent is a new counter local to this
                                                // loop. It is separate from the day loop's figure of
                                                // the same name, which is out of scope here.
                                                for (int iContigent = 0; iContigent < Verfuegbarkeiten_Temp.contingentArray.Count; iContigent++)
                                                {
                                                    // Each entry is a map whose items are key/value
                                                    // pairs. Date is always present; the other keys
                                                    // follow the account's flags.
                                                    Nachricht = Nachricht + "<item xsi:type=\"ns1:Map\">" +
                                                                        "<item>" +
                                                                            "<key xsi:type=\"xsd:string\">Date</key>" +
                                                                            "<value xsi:type=\"xsd:string\">" + Verfuegbarkeiten_Temp.contingentArray[iContigent].Date + "</value>" +
                                                                        "</item>";
                                                    if (Kurzmalweg_Temp.bVerfuegbarkeiten)
                                                    {
                                                        // The boolean is concatenated with default C#
                                                        // formatting, which writes True or False.
                                                        Nachricht = Nachricht + "<item>" +
                                                                            "<key xsi:type=\"xsd:string\">Contingent</key>" +
                                                                            "<value xsi:type=\"xsd:int\">" + Verfuegbarkeiten_Temp.contingentArray[iContigent].Contingent + "</value>" +
                                                                        "</item>" +
                                                                        "<item>" +
                                                                            "<key xsi:type=\"xsd:string\">stopSale</key>" +
                                                                            "<value xsi:type=\"xsd:boolean\">" + Verfuegbarkeiten_Temp.contingentArray[iContigent].StopSale + "</value>" +
                                                                        "</item>";
                                                    }
                                                    if (Kurzmalweg_Temp.bAnreise)
                                                    {
                                                        Nachricht = Nachricht + "<item>" +
                                                                            "<key xsi:type=\"xsd:string\">Status</key>" +
                                                                            "<value xsi:type=\"xsd:string\">" + Verfuegbarkeiten_Temp.contingentArray[iContigent].Status + "</value>" +
                                                                        "</item>";
                                                    }
                                                    Nachricht = Nachricht + "</item>";
                                                }
                                                Nachricht = Nachricht + "</contingentArray>" +
                                                                "</env:setRoomContingents>" +
                                                        "</env:Body>" +
                                                    "</env:Envelope>";                                                
                                                // The request and the reply are each logged, so both
                                                // appear in the web service log even when the reply
                                                // signals failure.
                                                Functions_Temp.Write_ProtokollWebservice("Connect", Nachricht, "Verfuegbarkeiten", "Request", sHotelId, "Kurzmalweg", null, null);                                                
                                                // The reply is used as a string below, both for the
                                                // response log and for the success check.
                                                string Antwort = Functions_Temp.Send_RequestKurzmalweg(Nachricht, "setRoomContingent", "POST", "https://extranet.kurz-mal-weg.de/ChannelManager/Soap/request");
                                                Functions_Temp.Write_ProtokollWebservice("Connect", Antwort, "Verfuegbarkeiten", "Response", sHotelId, "Kurzmalweg", null, null);
                                                // Success means the uppercased reply contains the
                                                // result marker followed by a boolean return of
                                                // TRUE. Anything else, including an empty reply,
                                                // sends a support mail with the request and the
                                                // reply. A null reply would throw on ToUpper and end
                                                // the method in the catch block. No retry follows in
                                                // either case.
                                                if (!Antwort.ToUpper().Contains("<RPC:RESULT>RETURN</RPC:RESULT><RETURN XSI:TYPE=\"XSD:BOOLEAN\">TRUE</RETURN>"))
                                                {
                                                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId + " - " + Kurzmalweg_Temp.sHotelIdKurzmalweg, Nachricht, Antwort.ToString(), "Kurzmalweg", "");
                                                }
                                            }
                                            #endregion
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception ends the whole run, so accounts, years and categories not yet
                // reached are not sent. It is logged and mailed rather than rethrown, so callers
                // see no failure.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Sendet die geänderten Anreisetage an Kurzmalweg.
        /// </summary>
        /// <param name="DataTable_Temp">DataTable mit der Änderung</param>
        /// <param name="sHotelId">HotelId</param>
        /// <param name="sUser">User</param>
        public void Send_AnreisetageAenderung(DataTable DataTable_Temp, string sHotelId, string sUser)
        {
            // Created outside the try block so that the catch block can report failures through
            // it.
            Functions Functions_Temp = new Functions();
            try
            {
                global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.KurzmalwegFunctions KurzmalwegFunctions_Temp = new KurzmalwegFunctions();
                global::IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions KategorieFunctions_Temp = new global::IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions();

                // Categories are loaded once, and change rows are matched to them by KATEGORIE_ID.
                List<global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");

                List<global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.Kurzmalweg> List_Kurzmalweg = KurzmalwegFunctions_Temp.Get_KurzmalwegListe(sHotelId);
                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    // The outer loop runs per portal account and the inner loop per change row.
                    // With two qualifying accounts, each row can be sent twice, once under each
                    // portal hotel id.
                    for (int iR = 0; iR < List_Kurzmalweg.Count; iR++)
                    {
                        global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.Kurzmalweg Kurzmalweg_Temp = KurzmalwegFunctions_Temp.Get_Kurzmalweg(sHotelId, sUser, List_Kurzmalweg[iR].sHotelIdKurzmalweg);
                        int iHotelIdKurzmalweg;
                        // Only accounts with bAnreise are considered; the availability flag plays
                        // no role in this method.
                        if (Kurzmalweg_Temp != null && Kurzmalweg_Temp.bAktiv && Kurzmalweg_Temp.bAnreise && !string.IsNullOrWhiteSpace(Kurzmalweg_Temp.sHotelIdKurzmalweg) && int.TryParse(Kurzmalweg_Temp.sHotelIdKurzmalweg, out iHotelIdKurzmalweg))
                        {
                            for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                            {
                                // Rows whose KURZMALWEG column is true are skipped.
                                // Convert.ToBoolean throws InvalidCastException on DBNull, which
                                // ends the method in the catch block.
                                if (!Convert.ToBoolean(DataTable_Temp.Rows[i]["KURZMALWEG"]))
                                {
                                    // KATEGORIE_ID goes through Check_NullValues and is cast to
                                    // Guid. Rows whose category is not in the hotel's list are
                                    // skipped.
                                    global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                                    if (Kategorie_Temp != null)
                                    {
                                        // Same mapping rule as the full send: only a value that
                                        // differs from sMapping and parses as an int becomes the
                                        // room id.
                                        string MAP = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "KURZMALWEG", "KATEGORIE_ID", Kurzmalweg_Temp.Id.ToString());
                                        int iRoomId = 0;
                                        if (MAP != Kategorie_Temp.sMapping && int.TryParse(MAP, out iRoomId))
                                        {
                                            Verfuegbarkeiten Verfuegbarkeiten_Temp = new Verfuegbarkeiten();
                                            Verfuegbarkeiten_Temp.hotelId = iHotelIdKurzmalweg;
                                            Verfuegbarkeiten_Temp.roomId = iRoomId;
                                            int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                            // The row stores the year and the day of the year. TAG
                                            // 1 gives January 1 and TAG 32 gives February 1; in a
                                            // leap year TAG 60 gives February 29. A TAG beyond the
                                            // year's length rolls into the next year through
                                            // AddDays.
                                            DateTime DateTime_Anreise = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                                            // WERT_NEU is read as a boolean. True closes the day
                                            // for arrival; false sends it as active.
                                            bool IsClosedToArrival = Functions_Temp.Get_Boolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "BOOL").ToString());
                                            // Days before today are neither sent nor passed to
                                            // Update_AenderungenSchnittstelle.
                                            if (DateTime_Anreise.Date >= DateTime.Now.Date)
                                            {
                                                // Only Date and Status are set. Contingent and
                                                // StopSale are left unset and are not written into
                                                // this request.
                                                global::IxneDex.BusinessLayer.Connect.Portal.Kurzmalweg.Kontingent Contingent_temp = new global::IxneDex.BusinessLayer.Connect.Portal.Kurzmalweg.Kontingent();
                                                Contingent_temp.Date = DateTime_Anreise.ToString("yyyy-MM-dd");
                                                Contingent_temp.Status = "active";
                                                if (IsClosedToArrival)
                                                {
                                                    Contingent_temp.Status = "closedForArrival";
                                                }
                                                // Each row gets its own Verfuegbarkeiten object, so
                                                // every request carries exactly one entry and
                                                // enc:arraySize is 1.
                                                Verfuegbarkeiten_Temp.contingentArray.Add(Contingent_temp);
                                                #region setRoomContingents
                                                // This check always passes here, because an entry
                                                // was just added.
                                                if (Verfuegbarkeiten_Temp.contingentArray.Count > 0)
                                                {
                                                    string Nachricht = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                                                                "<env:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:env=\"http://www.w3.org/2003/05/soap-envelope\" xmlns:ns1=\"http://xml.apache.org/xml-soap\" xmlns:enc=\"http://www.w3.org/2003/05/soap-encoding\">" +
                                                                    "<env:Body>" +
                                                                    "<env:setRoomContingents env:encodingStyle=\"http://www.w3.org/2003/05/soap-encoding\">" +
                                                                    "<hotelId xsi:type=\"xsd:int\">" + Verfuegbarkeiten_Temp.hotelId + "</hotelId>" +
                                                                    "<roomId xsi:type=\"xsd:int\">" + Verfuegbarkeiten_Temp.roomId + "</roomId>" +
                                                                    "<contingentArray enc:itemType=\"ns1:Map\" enc:arraySize=\"" + Verfuegbarkeiten_Temp.contingentArray.Count + "\" xsi:type=\"enc:Array\">";
                                                    for (int iContigent = 0; iContigent < Verfuegbarkeiten_Temp.contingentArray.Count; iContigent++)
                                                    {
                                                        // Entries here have only the Date and Status keys;
                                                        // no availability figure is sent by this method.
                                                        Nachricht = Nachricht + "<item xsi:type=\"ns1:Map\">" +
                                                                            "<item>" +
                                                                                "<key xsi:type=\"xsd:string\">Date</key>" +
                                                                                "<value xsi:type=\"xsd:string\">" + Verfuegbarkeiten_Temp.contingentArray[iContigent].Date + "</value>" +
                                                                            "</item>" +
                                                                            "<item>" +
                                                                                "<key xsi:type=\"xsd:string\">Status</key>" +
                                                                                "<value xsi:type=\"xsd:string\">" + Verfuegbarkeiten_Temp.contingentArray[iContigent].Status + "</value>" +
                                                                            "</item>" +
                                                                        "</item>";
                                                    }
                                                    Nachricht = Nachricht + "</contingentArray>" +
                                                                    "</env:setRoomContingents>" +
                                                            "</env:Body>" +
                                                        "</env:Envelope>";                                                    
                                                    Functions_Temp.Write_ProtokollWebservice("Connect", Nachricht, "Verfuegbarkeiten", "Request", sHotelId, "Kurzmalweg", null, null);
                                                    string Antwort = Functions_Temp.Send_RequestKurzmalweg(Nachricht, "setRoomContingents", "POST", "https://extranet.kurz-mal-weg.de/ChannelManager/Soap/request");
                                                    Functions_Temp.Write_ProtokollWebservice("Connect", Antwort.ToString(), "Verfuegbarkeiten", "Response", sHotelId, "Kurzmalweg", null, null);
                                                    // Only an empty reply counts as failure here; the
                                                    // reply's content is not inspected. On failure a
                                                    // support mail is sent and the row is not passed on.
                                                    // Any non-empty reply calls
                                                    // Update_AenderungenSchnittstelle with the table,
                                                    // the system key and the row's NUMMER.
                                                    if (Antwort == "")
                                                    {
                                                        Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId + " - " + Kurzmalweg_Temp.sHotelIdKurzmalweg, Nachricht, Antwort.ToString(), "Kurzmalweg", "");
                                                    }
                                                    else
                                                    {
                                                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "KURZMALWEG", Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));
                                                    }
                                                }
                                                #endregion
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // As in the other methods, an exception stops processing of the remaining rows and
                // accounts. It is reported, not rethrown.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Sends changed availability counts from a change table, one single-day request per
        /// qualifying row and account. Each row's new value WERT_NEU is reduced by the account's
        /// reserved amount for the category and by allotment bookings for that day, then floored at
        /// zero. Rows sent with a non-empty reply are passed to Update_AenderungenSchnittstelle.
        /// </summary>
        public void Send_VerfuegbarkeitenAenderung(DataTable DataTable_Temp, string sHotelId, string sUser)
        {
            global::IxneDex.BusinessLayer.Functions Functions_Temp = new Functions();
            try
            {
                global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.KurzmalwegFunctions KurzmalwegFunctions_Temp = new KurzmalwegFunctions();
                global::IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.KontingentDatenFunctions KontingentDatenFunctions_Temp = new KontingentDatenFunctions();
                global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeitFunctions_Temp = new KontingentVerfuegbarkeitFunctions();

                List<global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                List<global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.Kurzmalweg> List_Kurzmalweg = KurzmalwegFunctions_Temp.Get_KurzmalwegListe(sHotelId);
                List<global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.KontingentDaten> List_Kontingente = KontingentDatenFunctions_Temp.Get_KontingentListe(sHotelId);

                // Same filter as in Send_DatenKomplett: inactive allotments and those expired
                // before today are removed, and i is stepped back after each removal so the
                // shifted element is still checked.
                for (int i = 0; i < List_Kontingente.Count; i++)
                {
                    if (List_Kontingente[i].bAktiv)
                    {
                        if (Convert.ToDateTime(List_Kontingente[i].sVerfallsdatum).Date < DateTime.Now.Date)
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
                
                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    for (int iR = 0; iR < List_Kurzmalweg.Count; iR++)
                    {
                        global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.Kurzmalweg Kurzmalweg_Temp = KurzmalwegFunctions_Temp.Get_Kurzmalweg(sHotelId, sUser, List_Kurzmalweg[iR].sHotelIdKurzmalweg);
                        int iHotelIdKurzmalweg;
                        // Only accounts with bVerfuegbarkeiten are considered; bAnreise plays no
                        // role in this method.
                        if (Kurzmalweg_Temp != null && Kurzmalweg_Temp.bAktiv && Kurzmalweg_Temp.bVerfuegbarkeiten && !string.IsNullOrWhiteSpace(Kurzmalweg_Temp.sHotelIdKurzmalweg) && int.TryParse(Kurzmalweg_Temp.sHotelIdKurzmalweg, out iHotelIdKurzmalweg))
                        {
                            for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                            {
                                // A fresh list is created per row. Below, it gets one entry per
                                // allotment for the row's year and month and is searched right
                                // away.
                                List<global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitListe> List_KontingentVerfuegbarkeitListe = new List<global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitListe>();
                                if (!Convert.ToBoolean(DataTable_Temp.Rows[i]["KURZMALWEG"]))
                                {
                                    global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                                    if (Kategorie_Temp != null)
                                    {
                                        // The reserved amount is read without checking
                                        // bVerfuegbarkeiten here, since the account condition
                                        // already required that flag.
                                        int iVerfuegbarkeit = 0;
                                        if (Kurzmalweg_Temp.List_Verfuegbarkeiten != null)
                                        {
                                            global::IxneDex.BusinessLayer.Verfuegbarkeit var_Verfuegbarkeit = Kurzmalweg_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                            if (var_Verfuegbarkeit != null)
                                            {
                                                iVerfuegbarkeit = var_Verfuegbarkeit.iVerfuegbarkeit;
                                            }
                                        }
                                        string MAP = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "KURZMALWEG", "KATEGORIE_ID", Kurzmalweg_Temp.Id.ToString());
                                        int iRoomId = 0;
                                        if (MAP != Kategorie_Temp.sMapping && int.TryParse(MAP, out iRoomId))
                                        {
                                            Verfuegbarkeiten Verfuegbarkeiten_Temp = new Verfuegbarkeiten();
                                            Verfuegbarkeiten_Temp.hotelId = iHotelIdKurzmalweg;
                                            Verfuegbarkeiten_Temp.roomId = iRoomId;
                                            int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                            DateTime DateTime_Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                                            // WERT_NEU is read as a string and converted with
                                            // Get_Integer. This is the starting figure, where the
                                            // full send uses the price-list count.
                                            int iContigent = Functions_Temp.Get_Integer(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString());
                                            // Example: WERT_NEU 10 with a reserved amount of 2
                                            // gives 8 before allotments are subtracted.
                                            iContigent = iContigent - iVerfuegbarkeit;

                                            // For each allotment, the month list is fetched first
                                            // and then searched. The fetch also happens for
                                            // allotments that expired before the row's date, but
                                            // their lists are not used.
                                            for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                            {
                                                List_KontingentVerfuegbarkeitListe.Add(KontingentVerfuegbarkeitFunctions_Temp.Get_KontingentVerfuegbarkeitListe(sHotelId, sUser, List_Kontingente[iKontingent].Id, DateTime_Datum.Year, DateTime_Datum.Month));

                                                // An allotment counts for this day only when its
                                                // expiry date is on or after the day. Continuing the
                                                // example, bookings of 3 and 1 bring 8 down to 4.
                                                if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date >= DateTime_Datum.Date)
                                                {
                                                    global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp = List_KontingentVerfuegbarkeitListe.FirstOrDefault(o => o.Id == List_Kontingente[iKontingent].Id && o.iMonat == DateTime_Datum.Month);
                                                    if (KontingentVerfuegbarkeitListe_Temp != null && KontingentVerfuegbarkeitListe_Temp.L_K != null)
                                                    {
                                                        global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.Kategorie Kategorie_Temp_1 = KontingentVerfuegbarkeitListe_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                        if (Kategorie_Temp_1 != null && Kategorie_Temp_1.L_V != null)
                                                        {
                                                            global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit Verfuegbarkeit_Temp = Kategorie_Temp_1.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                            if (Verfuegbarkeit_Temp != null)
                                                            {
                                                                iContigent = iContigent - Verfuegbarkeit_Temp.iAnz;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            // Floors at zero, so 8 minus 12 booked is sent as 0
                                            // rather than -4.
                                            if (iContigent < 0)
                                            {
                                                iContigent = 0;
                                            }

                                            // The figure is computed before this check, but past
                                            // days produce no request and no call to
                                            // Update_AenderungenSchnittstelle.
                                            if (DateTime_Datum.Date >= DateTime.Now.Date)
                                            {
                                                Kontingent Contingent_temp = new Kontingent();
                                                Contingent_temp.Contingent = iContigent;
                                                Contingent_temp.Date = DateTime_Datum.ToString("yyyy-MM-dd");
                                                Contingent_temp.StopSale = false;
                                                // StopSale is set exactly when the floored figure is
                                                // 0.
                                                if (iContigent <= 0)
                                                {
                                                    Contingent_temp.StopSale = true;
                                                }
                                                Verfuegbarkeiten_Temp.contingentArray.Add(Contingent_temp);

                                                #region setRoomContingents
                                                // This is always true here; each request carries
                                                // only this row's day.
                                                if (Verfuegbarkeiten_Temp.contingentArray.Count > 0)
                                                {
                                                    string Nachricht = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                                                                "<env:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:env=\"http://www.w3.org/2003/05/soap-envelope\" xmlns:ns1=\"http://xml.apache.org/xml-soap\" xmlns:enc=\"http://www.w3.org/2003/05/soap-encoding\">" +
                                                                    "<env:Body>" +
                                                                    "<env:setRoomContingents env:encodingStyle=\"http://www.w3.org/2003/05/soap-encoding\">" +
                                                                    "<hotelId xsi:type=\"xsd:int\">" + Verfuegbarkeiten_Temp.hotelId + "</hotelId>" +
                                                                    "<roomId xsi:type=\"xsd:int\">" + Verfuegbarkeiten_Temp.roomId + "</roomId>" +
                                                                    "<contingentArray enc:itemType=\"ns1:Map\" enc:arraySize=\"" + Verfuegbarkeiten_Temp.contingentArray.Count + "\" xsi:type=\"enc:Array\">";
                                                    // Every entry writes Date, Contingent and stopSale;
                                                    // this method never sends a Status key.
                                                    for (int iContigent1 = 0; iContigent1 < Verfuegbarkeiten_Temp.contingentArray.Count; iContigent1++)
                                                    {
                                                        Nachricht = Nachricht + "<item xsi:type=\"ns1:Map\">" +
                                                                            "<item>" +
                                                                                "<key xsi:type=\"xsd:string\">Date</key>" +
                                                                                "<value xsi:type=\"xsd:string\">" + Verfuegbarkeiten_Temp.contingentArray[iContigent1].Date + "</value>" +
                                                                            "</item>" +
                                                                            "<item>" +
                                                                                "<key xsi:type=\"xsd:string\">Contingent</key>" +
                                                                                "<value xsi:type=\"xsd:int\">" + Verfuegbarkeiten_Temp.contingentArray[iContigent1].Contingent + "</value>" +
                                                                            "</item>" +
                                                                            "<item>" +
                                                                                "<key xsi:type=\"xsd:string\">stopSale</key>" +
                                                                                "<value xsi:type=\"xsd:boolean\">" + Verfuegbarkeiten_Temp.contingentArray[iContigent1].StopSale + "</value>" +
                                                                            "</item>" +
                                                                        "</item>";
                                                    }
                                                    Nachricht = Nachricht + "</contingentArray>" +
                                                                    "</env:setRoomContingents>" +
                                                            "</env:Body>" +
                                                        "</env:Envelope>";                                                    
                                                    Functions_Temp.Write_ProtokollWebservice("Connect", Nachricht, "Verfuegbarkeiten", "Request", sHotelId, "Kurzmalweg", null, null);                                                    
                                                    string Antwort = Functions_Temp.Send_RequestKurzmalweg(Nachricht, "setRoomContingents", "POST", "https://extranet.kurz-mal-weg.de/ChannelManager/Soap/request");
                                                    Functions_Temp.Write_ProtokollWebservice("Connect", Antwort.ToString(), "Verfuegbarkeiten", "Response", sHotelId, "Kurzmalweg", null, null);
                                                    // As in the arrival method, only an empty reply
                                                    // triggers the support mail. Any non-empty reply,
                                                    // whatever its content, leads to the update call for
                                                    // the row's NUMMER.
                                                    if(Antwort == "")
                                                    {
                                                        Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId + " - " + Kurzmalweg_Temp.sHotelIdKurzmalweg, Nachricht, Antwort.ToString(), "Kurzmalweg", "");
                                                    }
                                                    else
                                                    {
                                                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "KURZMALWEG", Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));
                                                    }
                                                }
                                                #endregion
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and mailed and the method returns normally, so remaining
                // rows and accounts are not sent and callers are not told of the failure.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
    }
}
