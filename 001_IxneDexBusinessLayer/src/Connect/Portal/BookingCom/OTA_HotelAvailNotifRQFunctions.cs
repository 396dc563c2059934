/*
 * Builds OTA_HotelAvailNotifRQ XML documents for a hotel's configured portal accounts and posts
 * them to the portal's availability-notification endpoint. The documents carry room availability,
 * minimum stay, and arrival or departure restrictions. Send_DatenKomplett sends three calendar
 * years of data, folding runs of equal day values into date ranges. The four *Aenderung methods
 * instead take a DataTable of changed day values and send one single-day message per changed row
 * and rate. They then pass the row numbers that did not hit a technical error to
 * Update_AenderungenSchnittstelle. Private helpers append messages to one shared document through
 * ref parameters and number them with a ref counter.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Portal.BookingCom
{
    using Preisliste = global::IxneDex.BusinessLayer.Admin.Preise.Preisliste;
    using Preise = global::IxneDex.BusinessLayer.Admin.Preise.Preise;
    using BookingCom = global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.BookingCom;
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    using Mapping = global::IxneDex.BusinessLayer.Admin.Schnittstellen.Mapping;

    /// <summary>
    /// Holds no fields, so every call builds its own helper objects and nothing carries over
    /// between calls or instances. Each public method catches every exception itself, logs it and
    /// emails it, so callers never see a failure.
    /// </summary>
    public class OTA_HotelAvailNotifRQFunctions
    {
        #region Methoden

        /// <summary>
        /// Sends the complete data for every active account of sHotelId, from today to the end of
        /// the year two years ahead. sUser is not read by this method.
        /// </summary>
        public void Send_DatenKomplett(string sHotelId, string sUser)
        {
            // Created outside the try block so that the catch handler can use it to write the
            // error log and send the error email.
            Functions Functions_Temp = new Functions();
            try
            {
                BookingComFunctions BookingComFunctions_Temp = new BookingComFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                PreiseFunctions PreiseFunctions_Temp = new PreiseFunctions();
                MindestaufenthaltFunctions MindestaufenthaltFunctions_Temp = new MindestaufenthaltFunctions();
                AnreisetageFunctions AnreisetageFunctions_Temp = new AnreisetageFunctions();
                AbreisetageFunctions AbreisetageFunctions_Temp = new AbreisetageFunctions();
                KontingentDatenFunctions KontingentDatenFunctions_Temp = new KontingentDatenFunctions();
                KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeitFunctions_Temp = new KontingentVerfuegbarkeitFunctions();
                HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions_Temp = new HpVpZuschlagDatenFunctions();
                // The entries in this list only supply each account's portal hotel id. The full
                // account record, with its flags, rate mappings and withheld availability, is
                // reloaded per account further down through Get_BookingCom.
                List<BookingCom> List_BookingCom = BookingComFunctions_Temp.Get_BookingComListe(sHotelId);
                List<KontingentDaten> List_Kontingente = KontingentDatenFunctions_Temp.Get_KontingentListe(sHotelId);
                // Keeps only active contingents whose expiry date is today or later. After
                // RemoveAt the next element shifts into index i, and i-- makes the loop test that
                // element again. Example: with [inactive, active] the first element is removed, i
                // goes back to 0, and the former second element is checked next.
                for (int i = 0; i < List_Kontingente.Count; i++)
                {
                    if (List_Kontingente[i].bAktiv)
                    {
                        // Convert.ToDateTime throws when sVerfallsdatum cannot be parsed as a
                        // date. The outer catch then ends the whole run before anything is sent. A
                        // contingent that expires today is kept, because only dates strictly
                        // before today are removed.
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
                // Each entry supplies a board variant (Id, sMapping). Every mapped category is
                // sent once with Guid.Empty and then once per entry, so that the rates mapped to
                // that variant get their own restriction messages.
                List<HpVpZuschlagDaten> List_HpVpZuschlagDaten = HpVpZuschlagDatenFunctions_Temp.Get_HpVpZuschlaege(sHotelId);

                // The header is built once for the whole run. sDatum is the current UTC time in
                // round-trip format, sTarget depends on whether the hotel is a demo account, and
                // the version string is fixed.
                OTA_HotelAvailNotifRQ.Verfuegbarkeiten Verfuegbarkeiten_Temp = new OTA_HotelAvailNotifRQ.Verfuegbarkeiten()
                {
                    sDatum = DateTime.UtcNow.ToString("o"),
                    sTarget = Functions_Temp.Check_DemoAccount(sHotelId) == true ? "Test" : "Production",
                    sVersion = "1.005"
                };
                // The message counter lives outside the account and year loops and is handed by
                // ref to the helper. Every message appended in this run therefore gets the next
                // number, across all accounts, years, categories and variants.
                int iId = 0;
                // When this check fails, the method builds nothing and sends nothing, and it
                // neither logs nor emails anything.
                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    // The categories are loaded once and reused for every account and year. The
                    // arguments false and "" are passed through unchanged.
                    List<Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                    for (int i = 0; i < List_BookingCom.Count; i++)
                    {
                        // A null result or an inactive account skips that account completely. The
                        // remaining accounts are still processed.
                        BookingCom BookingCom_Temp = BookingComFunctions_Temp.Get_BookingCom(sHotelId, "Connect", List_BookingCom[i].sHotelIdBooking);
                        if (BookingCom_Temp != null)
                        {
                            if (BookingCom_Temp.bAktiv)
                            {
                                // Runs over three calendar years: the current year and the next
                                // two. If the current year is Y, iJahr takes the values Y, Y+1 and
                                // Y+2, and each year is walked up to its 31 December.
                                for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                                {
                                    // For the current year the walk starts at the current moment,
                                    // so days already past are not sent. Later years start on 1
                                    // January.
                                    DateTime DateTime_Start = DateTime.Now;
                                    if (iJahr != DateTime.Now.Year)
                                    {
                                        DateTime_Start = new DateTime(iJahr, 1, 1);
                                    }
                                    // Prices, minimum stays, arrival days and departure days are
                                    // loaded once per account and year. They are then shared by
                                    // every category and board variant of that year.
                                    Preisliste Preisliste_Temp = PreiseFunctions_Temp.Get_Preiseliste(sHotelId, "Connect", iJahr);
                                    Mindestaufenthalt Mindestaufenthalt_Temp = MindestaufenthaltFunctions_Temp.Get_Mindestaufenthalt(sHotelId, "Connect", iJahr);
                                    Anreisetage Anreisetage_Temp = AnreisetageFunctions_Temp.Get_Anreisetage(iJahr, sHotelId, "Connect");
                                    Abreisetage Abreisetage_Temp = AbreisetageFunctions_Temp.Get_Abreisetage(iJahr, sHotelId, "Connect");
                                    // Loads the availability of every remaining contingent for
                                    // each month of iJahr: n contingents give 12·n lookups per
                                    // year. The helper later picks an entry by contingent Id and
                                    // month.
                                    List<KontingentVerfuegbarkeitListe> List_KontingentVerfuegbarkeit = new List<KontingentVerfuegbarkeitListe>();
                                    for (int y = 0; y < List_Kontingente.Count; y++)
                                    {
                                        for (int k = 1; k <= 12; k++)
                                        {
                                            List_KontingentVerfuegbarkeit.Add(KontingentVerfuegbarkeitFunctions_Temp.Get_KontingentVerfuegbarkeitListe(sHotelId, "Connect", List_Kontingente[y].Id, iJahr, k));
                                        }
                                    }
                                    for (int iKategorie = 0; iKategorie < List_Kategorie.Count; iKategorie++)
                                    {
                                        // Reset to true for each category. The first helper call
                                        // that finds an availability day clears it through ref, so
                                        // availability is sent once per category and not again for
                                        // each board variant.
                                        bool bVerfuegbarkeiten = true;
                                        // Rooms withheld from the portal for this category. They
                                        // are subtracted from every day's count in the helper, and
                                        // the value stays 0 when the account has no entry for the
                                        // category.
                                        int iZurueckgehalteneVerfuegbarkeit = 0;
                                        if (BookingCom_Temp.List_Verfuegbarkeiten != null)
                                        {
                                            Verfuegbarkeit Verfuegbarkeit_Temp = BookingCom_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                            if (Verfuegbarkeit_Temp != null)
                                            {
                                                iZurueckgehalteneVerfuegbarkeit = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                                            }
                                        }
                                        // A category is only sent when the mapping returned for
                                        // this account differs from the category's own sMapping.
                                        // Categories without a separate mapping for the account
                                        // are skipped entirely.
                                        string sMappingKategorie = Functions_Temp.Get_MappingSystem(sHotelId, List_Kategorie[iKategorie].Id, List_Kategorie[iKategorie].sMapping, "BOOKING", "KATEGORIE_ID", BookingCom_Temp.Id.ToString());
                                        if (sMappingKategorie != List_Kategorie[iKategorie].sMapping)
                                        {
                                            // First call with Guid.Empty and an empty board
                                            // mapping. This is the call that normally emits the
                                            // category's availability messages, as well as the
                                            // restrictions for its plain rate.
                                            Send_DatenKomplett(ref Verfuegbarkeiten_Temp, ref iId, ref bVerfuegbarkeiten, BookingCom_Temp, List_Kategorie[iKategorie], Guid.Empty, "", List_Kontingente, sMappingKategorie, iZurueckgehalteneVerfuegbarkeit, Preisliste_Temp,
                                                Mindestaufenthalt_Temp, Anreisetage_Temp, Abreisetage_Temp, List_KontingentVerfuegbarkeit, DateTime_Start, iJahr, sHotelId);
                                            // One further call per board variant. It adds the
                                            // minimum-stay, arrival and departure messages for the
                                            // rate mapped to that variant, reusing the same
                                            // prices, contingents and start date.
                                            for (int iHpVpZuschlag = 0; iHpVpZuschlag < List_HpVpZuschlagDaten.Count; iHpVpZuschlag++)
                                            {
                                                Send_DatenKomplett(ref Verfuegbarkeiten_Temp, ref iId, ref bVerfuegbarkeiten, BookingCom_Temp, List_Kategorie[iKategorie], List_HpVpZuschlagDaten[iHpVpZuschlag].Id, List_HpVpZuschlagDaten[iHpVpZuschlag].sMapping, List_Kontingente, sMappingKategorie, iZurueckgehalteneVerfuegbarkeit, Preisliste_Temp,
                                                    Mindestaufenthalt_Temp, Anreisetage_Temp, Abreisetage_Temp, List_KontingentVerfuegbarkeit, DateTime_Start, iJahr, sHotelId);
                                            }
                                        }
                                    }
                                }
                                // The document object and its message list are created before the
                                // account loop and never cleared. When this send runs for a later
                                // account, the list still holds the messages gathered for the
                                // earlier accounts.
                                if (Verfuegbarkeiten_Temp.List_AvailStatusMessage.Count > 0)
                                {
                                    // The document is serialized with XmlSerializer into a UTF-8
                                    // XML string through Get_ResponseXml. The Accept-Version
                                    // header with value 1.1 is passed along with the request.
                                    XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelAvailNotifRQ.Verfuegbarkeiten));
                                    NameValueCollection NameValueCollection_Temp = new NameValueCollection();
                                    NameValueCollection_Temp.Add("Accept-Version", "1.1");
                                    string sXmlRequest = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, Verfuegbarkeiten_Temp, null, "UTF-8");
                                    // Request and response are each written to the web-service
                                    // protocol under the same message name. The protocol entry's
                                    // endpoint text carries a Request or Response suffix.
                                    Functions_Temp.Write_ProtokollWebservice("Connect", sXmlRequest, "OTA_HotelAvailNotifRQ", "https://supply-xml.booking.com/hotels/ota/OTA_HotelAvailNotif Request", sHotelId, "Booking", null, null);
                                    // Posts the XML as application/xml. The two credential setting
                                    // names and the remaining arguments are passed through
                                    // unchanged to Send_Request.
                                    string sXmlResponse = Functions_Temp.Send_Request("https://supply-xml.booking.com/hotels/ota/OTA_HotelAvailNotif", sXmlRequest, "BOOKING_API_USER", "BOOKING_API_PASSWORD", "application/xml", false,
                                        NameValueCollection_Temp, "POST", "", null, false, "");
                                    Functions_Temp.Write_ProtokollWebservice("Connect", sXmlResponse, "OTA_HotelAvailNotifRQ", "https://supply-xml.booking.com/hotels/ota/OTA_HotelAvailNotif Response", sHotelId, "Booking", null, null);
                                    if (string.IsNullOrWhiteSpace(sXmlResponse) == false)
                                    {
                                        // Compares in upper case. A response counts as failed when
                                        // it lacks SUCCESS or contains ERROR, so "Success" with an
                                        // "Error" element still counts as failed. An empty or
                                        // blank response is ignored and triggers no email.
                                        if (sXmlResponse.ToUpper().Contains("SUCCESS") == false || sXmlResponse.ToUpper().Contains("ERROR") == true)
                                        {
                                            // The support email names both the hotel id and the
                                            // account's portal hotel id, then carries the request
                                            // and the response. Nothing is retried, and the run
                                            // continues with the next account.
                                            Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId + " - " + BookingCom_Temp.sHotelIdBooking, sXmlRequest, sXmlResponse, "Booking", "");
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
                // Any exception in the loading, building or sending ends the whole method, so
                // accounts that were not reached yet are not sent. The error is logged and emailed
                // with the method name and stack trace.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name,
                    Exception_Temp.Message, Exception_Temp.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name,
                    Exception_Temp.Message, Exception_Temp.StackTrace);
            }
        }

        /// <summary>
        /// Diese Funktion wird zum Senden von ausgewählten Daten benutzt
        /// </summary>
        private void Send_DatenKomplett(ref OTA_HotelAvailNotifRQ.Verfuegbarkeiten Verfuegbarkeiten_Temp, ref int iId, ref bool bVerfuegbarkeiten, BookingCom BookingCom_Temp, Kategorie Kategorie_Temp,
            Guid VerpflegungId, string sVerpflegungMapping, List<KontingentDaten> List_Kontingente, string sMappingKategorie, int iZurueckgehalteneVerfuegbarkeit,
            Preisliste Preisliste_Temp, Mindestaufenthalt Mindestaufenthalt_Temp, Anreisetage Anreisetage_Temp, Abreisetage Abreisetage_Temp, List<KontingentVerfuegbarkeitListe> List_KontingentVerfuegbarkeit,
            DateTime DateTime_Start, int iJahr, string sHotelId)
        {
            // Adds the messages for one category and one rate variant to the shared document,
            // covering DateTime_Start through 31 December of iJahr. It writes up to four blocks
            // (availability, minimum stay, arrival, departure), each gated by its account flag.
            // Each block folds consecutive days with the same value into one date range.
            Functions Functions_Temp = new Functions();
            try
            {
                // Finds the account's rate mapping for this category and board variant; Guid.Empty
                // selects the plain rate. Without such a record nothing is added for this variant,
                // and bVerfuegbarkeiten stays unchanged.
                Mapping Mapping_Satz = BookingCom_Temp.L_R.FirstOrDefault(x => x.RId == Kategorie_Temp.Id && x.VId == VerpflegungId);
                if (Mapping_Satz is null)
                {
                    return;
                }
                string sMapping = Mapping_Satz.sMapSys;
                // The rate is only sent when its portal mapping is not blank and differs from the
                // category's own sMapping followed by the board mapping. Example: category mapping
                // "A" and board mapping "B" skip a rate mapped as "AB".
                if (sMapping != Kategorie_Temp.sMapping + sVerpflegungMapping && string.IsNullOrWhiteSpace(sMapping) == false)
                {
                    // Takes the first price entry of the year's list for this category. Its L_V
                    // list holds the day-by-day room counts used for availability.
                    Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);

                    // Verfügbarkeiten
                    if (Preise_Temp != null && BookingCom_Temp.bVerfuegbarkeiten && bVerfuegbarkeiten)
                    {
                        // Availability is only sent when the account allows it and no earlier call
                        // for this category has already sent it. It also needs price data for the
                        // category.
                        if (Preise_Temp.L_V != null)
                        {
                            // Holds the first day of the range currently open and its value. A
                            // message is only written when the value changes or 31 December is
                            // reached.
                            DateTime DateTime_LastDay = DateTime_Start;
                            int iLastValue = 0;
                            // Walks day by day from the start date to 31 December of iJahr. Days
                            // without an entry in L_V neither close nor open a range.
                            for (DateTime DateTime_Temp = DateTime_Start.Date; DateTime_Temp.Date <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                            {
                                Admin.Preise.Verfuegbarkeit Verfuegbarkeit_Temp = Preise_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                if (Verfuegbarkeit_Temp != null)
                                {
                                    // Day count minus withheld rooms minus every still-valid
                                    // contingent's rooms for that date. Example: 10 rooms, 2
                                    // withheld and contingents of 3 and 1 give 4. With 2 rooms, 1
                                    // withheld and a contingent of 4, the result is -3, and the
                                    // clamp below raises it to 0.
                                    int iValue = Verfuegbarkeit_Temp.iAnz - iZurueckgehalteneVerfuegbarkeit;
                                    // Kontingent prüfen
                                    for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                    {
                                        // Contingents that expired before today are skipped again
                                        // here. This check compares with today's date, not with
                                        // the day being processed.
                                        if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date >= DateTime.Now.Date)
                                        {
                                            // The contingent data was loaded per month, so the
                                            // entry is chosen by contingent Id and the month of
                                            // the current day. The category and the exact date are
                                            // then looked up inside it.
                                            KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp = List_KontingentVerfuegbarkeit.FirstOrDefault(o => o.Id == List_Kontingente[iKontingent].Id && o.iMonat == DateTime_Temp.Month);
                                            if (KontingentVerfuegbarkeitListe_Temp != null && KontingentVerfuegbarkeitListe_Temp.L_K != null)
                                            {
                                                Admin.Zusatzoptionen.Kontingent.Kategorie Kontingent_Kategorie_Temp = KontingentVerfuegbarkeitListe_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                if (Kontingent_Kategorie_Temp != null && Kontingent_Kategorie_Temp.L_V != null)
                                                {
                                                    Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit Kontingent_Verfuegbarkeit_Temp = Kontingent_Kategorie_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                    if (Kontingent_Verfuegbarkeit_Temp != null)
                                                    {
                                                        iValue = iValue - Kontingent_Verfuegbarkeit_Temp.iAnz;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Availability is never sent below zero.
                                    if (iValue < 0)
                                    {
                                        iValue = 0;
                                    }
                                    // Seeds the run with the start day's value. If the start day
                                    // has no entry, the previous value stays 0 until a day with
                                    // data appears.
                                    if (DateTime_Temp.Date == DateTime_Start.Date)
                                    {
                                        iLastValue = iValue;
                                    }
                                    // When the value changes, the finished range is sent from the
                                    // range start up to the day before the change, and a new range
                                    // starts today. Example: values 5, 5, 3 on the first three
                                    // days send 5 for days one to two, then continue with 3 from
                                    // day three. Availability messages carry only the category
                                    // mapping, no rate mapping.
                                    if (iLastValue != iValue)
                                    {
                                        OTA_HotelAvailNotifRQ.AvailStatusMessage Verfuegbarkeit_Message = new OTA_HotelAvailNotifRQ.AvailStatusMessage()
                                        {
                                            sId = iId.ToString(),
                                            sVerfuegbarkeit = iLastValue.ToString(),
                                            StatusApplicationControl = new OTA_HotelAvailNotifRQ.StatusApplicationControl()
                                            {
                                                sStart = Functions_Temp.Get_XmlDatum(DateTime_LastDay),
                                                sEnde = Functions_Temp.Get_XmlDatum(Verfuegbarkeit_Temp.Datum.Subtract(new TimeSpan(1, 0, 0, 0))),
                                                sKategorieMapping = sMappingKategorie
                                            }
                                        };
                                        Verfuegbarkeiten_Temp.List_AvailStatusMessage.Add(Verfuegbarkeit_Message);
                                        DateTime_LastDay = DateTime_Temp;
                                        iLastValue = iValue;
                                        iId++;
                                    }
                                    // Closes the year on 31 December with the range from the last
                                    // change through that day. If that day also changed the value,
                                    // the change message above first covers up to 30 December, and
                                    // this one sends 31 December alone. If 31 December has no
                                    // entry, no closing message is written.
                                    if (DateTime_Temp.Date == new DateTime(iJahr, 12, 31).Date)
                                    {
                                        OTA_HotelAvailNotifRQ.AvailStatusMessage Verfuegbarkeit_Message = new OTA_HotelAvailNotifRQ.AvailStatusMessage()
                                        {
                                            sId = iId.ToString(),
                                            sVerfuegbarkeit = iLastValue.ToString(),
                                            StatusApplicationControl = new OTA_HotelAvailNotifRQ.StatusApplicationControl()
                                            {
                                                sStart = Functions_Temp.Get_XmlDatum(DateTime_LastDay),
                                                sEnde = Functions_Temp.Get_XmlDatum(Verfuegbarkeit_Temp.Datum.Date),
                                                sKategorieMapping = sMappingKategorie
                                            }
                                        };
                                        Verfuegbarkeiten_Temp.List_AvailStatusMessage.Add(Verfuegbarkeit_Message);
                                        DateTime_LastDay = DateTime_Temp;
                                        iLastValue = iValue;
                                        iId++;
                                    }
                                    // Cleared on the first day that has data. The flag is passed
                                    // by ref, so the following board-variant calls for the same
                                    // category skip availability.
                                    bVerfuegbarkeiten = false;
                                }
                            }
                        }
                    }

                    // Mindestaufenthalt
                    MindestaufenthaltKategorie MindestaufenthaltKategorie_Temp = Mindestaufenthalt_Temp.L_MK.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                    // Minimum stays are sent for every rate variant whenever the account allows
                    // them and the year holds an entry for this category.
                    if (MindestaufenthaltKategorie_Temp != null && BookingCom_Temp.bMindestaufenthalt)
                    {
                        if (MindestaufenthaltKategorie_Temp.L_MD != null)
                        {
                            // Uses the same range folding as availability, with the raw
                            // minimum-stay count per day. There is no clamping and no contingent
                            // correction.
                            DateTime DateTime_LastDay = DateTime_Start;
                            int iLastValue = 0;
                            for (DateTime DateTime_Temp = DateTime_Start.Date; DateTime_Temp.Date <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                            {
                                MindestaufenthaltDatum MindestaufenthaltDatum_Temp = MindestaufenthaltKategorie_Temp.L_MD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                if (MindestaufenthaltDatum_Temp != null)
                                {
                                    if (DateTime_Temp.Date == DateTime_Start.Date)
                                    {
                                        iLastValue = MindestaufenthaltDatum_Temp.iAnz;
                                    }
                                    // A change sends the previous count as SetMinLOS for the range
                                    // up to the day before the change. Unlike availability, the
                                    // message carries the rate mapping as well as the category
                                    // mapping.
                                    if (iLastValue != MindestaufenthaltDatum_Temp.iAnz)
                                    {
                                        OTA_HotelAvailNotifRQ.AvailStatusMessage Mindestaufenthalt_Message = new OTA_HotelAvailNotifRQ.AvailStatusMessage()
                                        {
                                            List_LengthOfStay = new List<OTA_HotelAvailNotifRQ.LengthOfStay>(),
                                            sId = iId.ToString(),
                                            StatusApplicationControl = new OTA_HotelAvailNotifRQ.StatusApplicationControl()
                                            {
                                                sRateMapping = sMapping,
                                                sKategorieMapping = sMappingKategorie,
                                                sStart = Functions_Temp.Get_XmlDatum(DateTime_LastDay),
                                                sEnde = Functions_Temp.Get_XmlDatum(MindestaufenthaltDatum_Temp.Datum.Subtract(new TimeSpan(1, 0, 0, 0))),
                                            }
                                        };
                                        Mindestaufenthalt_Message.List_LengthOfStay.Add(new OTA_HotelAvailNotifRQ.LengthOfStay()
                                        {
                                            sAnzahl = iLastValue.ToString(),
                                            sTyp = "SetMinLOS"
                                        });
                                        Verfuegbarkeiten_Temp.List_AvailStatusMessage.Add(Mindestaufenthalt_Message);
                                        DateTime_LastDay = DateTime_Temp;
                                        iLastValue = MindestaufenthaltDatum_Temp.iAnz;
                                        iId++;
                                    }
                                    // The year-end message sends the last count up to 31 December
                                    // itself. It is only written when that day has an entry.
                                    if (DateTime_Temp.Date == new DateTime(iJahr, 12, 31).Date)
                                    {
                                        OTA_HotelAvailNotifRQ.AvailStatusMessage Mindestaufenthalt_Message = new OTA_HotelAvailNotifRQ.AvailStatusMessage()
                                        {
                                            List_LengthOfStay = new List<OTA_HotelAvailNotifRQ.LengthOfStay>(),
                                            sId = iId.ToString(),
                                            StatusApplicationControl = new OTA_HotelAvailNotifRQ.StatusApplicationControl()
                                            {
                                                sRateMapping = sMapping,
                                                sKategorieMapping = sMappingKategorie,
                                                sStart = Functions_Temp.Get_XmlDatum(DateTime_LastDay),
                                                sEnde = Functions_Temp.Get_XmlDatum(MindestaufenthaltDatum_Temp.Datum.Date),
                                            }
                                        };
                                        Mindestaufenthalt_Message.List_LengthOfStay.Add(new OTA_HotelAvailNotifRQ.LengthOfStay()
                                        {
                                            sAnzahl = iLastValue.ToString(),
                                            sTyp = "SetMinLOS"
                                        });
                                        Verfuegbarkeiten_Temp.List_AvailStatusMessage.Add(Mindestaufenthalt_Message);
                                        DateTime_LastDay = DateTime_Temp;
                                        iLastValue = MindestaufenthaltDatum_Temp.iAnz;
                                        iId++;
                                    }
                                }
                            }
                        }
                    }

                    // Anreisetage
                    AnreisetageKategorie AnreisetageKategorie_Temp = Anreisetage_Temp.L_AnK.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                    // Arrival restrictions follow the same range folding, using the per-day bAktiv
                    // flag of the category.
                    if (AnreisetageKategorie_Temp != null && BookingCom_Temp.bAnreise)
                    {
                        if (AnreisetageKategorie_Temp.L_A != null)
                        {
                            DateTime DateTime_LastDay = DateTime_Start;
                            bool bLastValue = false;
                            for (DateTime DateTime_Temp = DateTime_Start.Date; DateTime_Temp.Date <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                            {
                                Aktiv Aktiv_Temp = AnreisetageKategorie_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                if (Aktiv_Temp != null)
                                {
                                    // The range starts with the flag of the start day. If the
                                    // start day has no entry, it starts with false.
                                    if (DateTime_Temp.Date == DateTime_Start.Date)
                                    {
                                        bLastValue = Aktiv_Temp.bAktiv;
                                    }
                                    // A change of the flag closes the previous range. The flag
                                    // value true is sent as status "Close" and false as "Open",
                                    // the same mapping that AddAnAbreisetage uses.
                                    if (bLastValue != Aktiv_Temp.bAktiv)
                                    {
                                        OTA_HotelAvailNotifRQ.AvailStatusMessage Anreise_Temp = new OTA_HotelAvailNotifRQ.AvailStatusMessage()
                                        {
                                            RestrictionStatus = new OTA_HotelAvailNotifRQ.RestrictionStatus()
                                            {
                                                sAnAbreise = "Arrival",
                                                sStatus = "Open"
                                            },
                                            sId = iId.ToString(),
                                            StatusApplicationControl = new OTA_HotelAvailNotifRQ.StatusApplicationControl()
                                            {
                                                sRateMapping = sMapping,
                                                sKategorieMapping = sMappingKategorie,
                                                sStart = Functions_Temp.Get_XmlDatum(DateTime_LastDay),
                                                sEnde = Functions_Temp.Get_XmlDatum(Aktiv_Temp.Datum.Subtract(new TimeSpan(1, 0, 0, 0))),
                                            }
                                        };
                                        if (bLastValue)
                                        {
                                            Anreise_Temp.RestrictionStatus.sStatus = "Close";
                                        }
                                        Verfuegbarkeiten_Temp.List_AvailStatusMessage.Add(Anreise_Temp);
                                        DateTime_LastDay = DateTime_Temp;
                                        bLastValue = Aktiv_Temp.bAktiv;
                                        iId++;
                                    }
                                    // On 31 December the last range is sent through that day, with
                                    // the same Open or Close rule as for a change.
                                    if (DateTime_Temp.Date == new DateTime(iJahr, 12, 31).Date)
                                    {
                                        OTA_HotelAvailNotifRQ.AvailStatusMessage Anreise_Temp = new OTA_HotelAvailNotifRQ.AvailStatusMessage()
                                        {
                                            RestrictionStatus = new OTA_HotelAvailNotifRQ.RestrictionStatus()
                                            {
                                                sAnAbreise = "Arrival",
                                                sStatus = "Open"
                                            },
                                            sId = iId.ToString(),
                                            StatusApplicationControl = new OTA_HotelAvailNotifRQ.StatusApplicationControl()
                                            {
                                                sRateMapping = sMapping,
                                                sKategorieMapping = sMappingKategorie,
                                                sStart = Functions_Temp.Get_XmlDatum(DateTime_LastDay),
                                                sEnde = Functions_Temp.Get_XmlDatum(Aktiv_Temp.Datum.Date),
                                            }
                                        };
                                        if (bLastValue)
                                        {
                                            Anreise_Temp.RestrictionStatus.sStatus = "Close";
                                        }
                                        Verfuegbarkeiten_Temp.List_AvailStatusMessage.Add(Anreise_Temp);
                                        DateTime_LastDay = DateTime_Temp;
                                        bLastValue = Aktiv_Temp.bAktiv;
                                        iId++;
                                    }
                                }
                            }
                        }
                    }

                    // Abreisetage
                    AbreisetageKategorie AbreisetageKategorie_Temp = Abreisetage_Temp.L_AbK.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                    // Departure restrictions repeat the arrival logic, with "Departure" as the
                    // restriction type and the account's bAbreise flag as the gate.
                    if (AbreisetageKategorie_Temp != null && BookingCom_Temp.bAbreise)
                    {
                        if (AbreisetageKategorie_Temp.L_A != null)
                        {
                            DateTime DateTime_LastDay = DateTime_Start;
                            bool bLastValue = false;
                            for (DateTime DateTime_Temp = DateTime_Start.Date; DateTime_Temp.Date <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                            {
                                Aktiv Abreise_Temp = AbreisetageKategorie_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                if (Abreise_Temp != null)
                                {
                                    if (DateTime_Temp.Date == DateTime_Start.Date)
                                    {
                                        bLastValue = Abreise_Temp.bAktiv;
                                    }
                                    // On each change of the departure flag, the previous range is
                                    // sent, and a previous value of true becomes "Close".
                                    if (bLastValue != Abreise_Temp.bAktiv)
                                    {
                                        OTA_HotelAvailNotifRQ.AvailStatusMessage Abreise_Temp2 = new OTA_HotelAvailNotifRQ.AvailStatusMessage()
                                        {
                                            RestrictionStatus = new OTA_HotelAvailNotifRQ.RestrictionStatus()
                                            {
                                                sAnAbreise = "Departure",
                                                sStatus = "Open"
                                            },
                                            sId = iId.ToString(),
                                            StatusApplicationControl = new OTA_HotelAvailNotifRQ.StatusApplicationControl()
                                            {
                                                sRateMapping = sMapping,
                                                sKategorieMapping = sMappingKategorie,
                                                sStart = Functions_Temp.Get_XmlDatum(DateTime_LastDay),
                                                sEnde = Functions_Temp.Get_XmlDatum(Abreise_Temp.Datum.Subtract(new TimeSpan(1, 0, 0, 0))),
                                            }
                                        };
                                        if (bLastValue)
                                        {
                                            Abreise_Temp2.RestrictionStatus.sStatus = "Close";
                                        }
                                        Verfuegbarkeiten_Temp.List_AvailStatusMessage.Add(Abreise_Temp2);
                                        DateTime_LastDay = DateTime_Temp;
                                        bLastValue = Abreise_Temp.bAktiv;
                                        iId++;
                                    }
                                    // Sends the last departure range through 31 December, but only
                                    // if that day has an entry.
                                    if (DateTime_Temp.Date == new DateTime(iJahr, 12, 31).Date)
                                    {
                                        OTA_HotelAvailNotifRQ.AvailStatusMessage Abreise_Temp2 = new OTA_HotelAvailNotifRQ.AvailStatusMessage()
                                        {
                                            RestrictionStatus = new OTA_HotelAvailNotifRQ.RestrictionStatus()
                                            {
                                                sAnAbreise = "Departure",
                                                sStatus = "Open"
                                            },
                                            sId = iId.ToString(),
                                            StatusApplicationControl = new OTA_HotelAvailNotifRQ.StatusApplicationControl()
                                            {
                                                sRateMapping = sMapping,
                                                sKategorieMapping = sMappingKategorie,
                                                sStart = Functions_Temp.Get_XmlDatum(DateTime_LastDay),
                                                sEnde = Functions_Temp.Get_XmlDatum(Abreise_Temp.Datum.Date),
                                            }
                                        };
                                        if (bLastValue)
                                        {
                                            Abreise_Temp2.RestrictionStatus.sStatus = "Close";
                                        }
                                        Verfuegbarkeiten_Temp.List_AvailStatusMessage.Add(Abreise_Temp2);
                                        DateTime_LastDay = DateTime_Temp;
                                        bLastValue = Abreise_Temp.bAktiv;
                                        iId++;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                // Errors in one category or board variant are logged and emailed here. The caller
                // then goes on with the next variant, and messages already appended stay in the
                // document.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name,
                    Exception_Temp.Message, Exception_Temp.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name,
                    Exception_Temp.Message, Exception_Temp.StackTrace);
            }
        }

        /// <summary>
        /// Verfügbarkeit senden, die in den Preisen geändert wurde
        /// </summary>
        public void Send_VerfuegbarkeitenAenderung(System.Data.DataTable DataTable_Temp, string sHotelId)
        {
            // Sends the changed availability rows of DataTable_Temp. Each row contributes NUMMER,
            // BOOKING, KATEGORIE_ID, JAHR, TAG and WERT_NEU, and produces one single-day
            // availability message per mapped category and active account that allows
            // availability.
            Functions Functions_Temp = new Functions();
            try
            {
                // List_Int_Alle collects each row's number once per account that processes the
                // table. List_Int_Technischer_Fehler collects the rows of accounts whose request
                // ended in an error that is not on the support list.
                List<int> List_Int_Alle = new List<int>();
                List<int> List_Int_Technischer_Fehler = new List<int>();
                BookingComFunctions BookingComFunctions_Temp = new BookingComFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                KontingentDatenFunctions KontingentDatenFunctions_Temp = new KontingentDatenFunctions();
                KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeitFunctions_Temp = new KontingentVerfuegbarkeitFunctions();
                List<Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                List<BookingCom> List_BookingCom = BookingComFunctions_Temp.Get_BookingComListe(sHotelId);
                List<KontingentDaten> List_Kontingente = KontingentDatenFunctions_Temp.Get_KontingentListe(sHotelId);
                // Keeps only active, unexpired contingents, in the same way as the full send.
                // Removed entries are re-checked at the same index through i--.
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
                // One document and one message counter serve all accounts. Messages from earlier
                // accounts are still in the list when a later account's request is serialized.
                OTA_HotelAvailNotifRQ.Verfuegbarkeiten Verfuegbarkeiten_Temp = new OTA_HotelAvailNotifRQ.Verfuegbarkeiten()
                {
                    sDatum = DateTime.UtcNow.ToString("o"),
                    sTarget = Functions_Temp.Check_DemoAccount(sHotelId) == true ? "Test" : "Production",
                    sVersion = "1.005"
                };
                int iId = 0;
                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    for (int i = 0; i < List_BookingCom.Count; i++)
                    {
                        BookingCom BookingCom_Temp = BookingComFunctions_Temp.Get_BookingCom(sHotelId, "Connect", List_BookingCom[i].sHotelIdBooking);
                        if (BookingCom_Temp != null)
                        {
                            if (BookingCom_Temp.bAktiv)
                            {
                                // If no account is active with availability enabled, both lists
                                // stay empty, and the update at the end runs once with 0 for the
                                // whole table.
                                if (BookingCom_Temp.bVerfuegbarkeiten)
                                {
                                    // Row numbers of this account only. If this account's request
                                    // fails technically, these rows are moved into the failure
                                    // list.
                                    List<int> List_iADef = new List<int>();
                                    for (int i2 = 0; i2 < DataTable_Temp.Rows.Count; i2++)
                                    {
                                        // Every row is counted before the BOOKING and category
                                        // checks. Rows that are skipped below, or whose day is in
                                        // the past, are therefore still passed to the update.
                                        List_Int_Alle.Add( Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i2]["NUMMER"], "INT")));
                                        List_iADef.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i2]["NUMMER"], "INT")));
                                        // Created fresh for each row and filled with the month
                                        // data of every contingent for the row's year and month.
                                        List<KontingentVerfuegbarkeitListe> List_KontingentVerfuegbarkeit = new List<KontingentVerfuegbarkeitListe>();
                                        // Rows whose BOOKING value is true are skipped. A DBNull
                                        // in that column makes Convert.ToBoolean throw, which ends
                                        // the method in the catch block before any update.
                                        if (!Convert.ToBoolean(DataTable_Temp.Rows[i2]["BOOKING"]))
                                        {
                                            Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i2]["KATEGORIE_ID"], "GUID"));
                                            if (Kategorie_Temp != null)
                                            {
                                                // Rooms withheld for this category on this account.
                                                // They are subtracted from the new value before the
                                                // contingents are.
                                                int iZurueckgehalteneVerfuegbarkeit = 0;
                                                if (BookingCom_Temp.List_Verfuegbarkeiten != null)
                                                {
                                                    Verfuegbarkeit Verfuegbarkeit_Temp = BookingCom_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                    if (Verfuegbarkeit_Temp != null)
                                                    {
                                                        iZurueckgehalteneVerfuegbarkeit = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                                                    }
                                                }
                                                string sMappingKategorie = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "BOOKING", "KATEGORIE_ID", BookingCom_Temp.Id.ToString());
                                                if (sMappingKategorie != Kategorie_Temp.sMapping)
                                                {
                                                    // TAG is the day of the year, counted from 1.
                                                    // Example: TAG 1 gives 1 January, and TAG 32 gives 1
                                                    // February of year JAHR.
                                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i2]["TAG"], "INT"));
                                                    DateTime DateTime_Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i2]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                                                    // WERT_NEU is read as a string and converted with
                                                    // Get_Integer. The withheld rooms are then
                                                    // subtracted from the result.
                                                    int iVerfuegbarkeit = Functions_Temp.Get_Integer(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i2]["WERT_NEU"], "STRING").ToString());
                                                    iVerfuegbarkeit = iVerfuegbarkeit - iZurueckgehalteneVerfuegbarkeit;
                                                    // Kontingent prüfen
                                                    for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                                    {
                                                        // Fetched for every contingent, including those
                                                        // skipped by the expiry check that follows.
                                                        List_KontingentVerfuegbarkeit.Add(KontingentVerfuegbarkeitFunctions_Temp.Get_KontingentVerfuegbarkeitListe(sHotelId, "Connect", List_Kontingente[iKontingent].Id, DateTime_Datum.Year, DateTime_Datum.Month));
                                                        // A contingent only counts if it has not expired
                                                        // before the changed day. The full send instead
                                                        // compares expiry with today.
                                                        if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date >= DateTime_Datum.Date)
                                                        {
                                                            KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp = List_KontingentVerfuegbarkeit.FirstOrDefault(o => o.Id == List_Kontingente[iKontingent].Id && o.iMonat == DateTime_Datum.Month);
                                                            if (KontingentVerfuegbarkeitListe_Temp != null && KontingentVerfuegbarkeitListe_Temp.L_K != null)
                                                            {
                                                                Admin.Zusatzoptionen.Kontingent.Kategorie Kontingent_Kategorie_Temp = KontingentVerfuegbarkeitListe_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                                if (Kontingent_Kategorie_Temp != null && Kontingent_Kategorie_Temp.L_V != null)
                                                                {
                                                                    Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit Kontingent_Verfuegbarkeit_Temp = Kontingent_Kategorie_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                                    if (Kontingent_Verfuegbarkeit_Temp != null)
                                                                    {
                                                                        iVerfuegbarkeit = iVerfuegbarkeit - Kontingent_Verfuegbarkeit_Temp.iAnz;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    // Example: new value 4, 1 withheld and a contingent
                                                    // holding 5 on that day gives -2, which is sent as
                                                    // 0.
                                                    if (iVerfuegbarkeit < 0)
                                                    {
                                                        iVerfuegbarkeit = 0;
                                                    }
                                                    // Rows for days before today are counted in the
                                                    // lists but produce no message.
                                                    if (DateTime_Datum.Date >= DateTime.Now.Date)
                                                    {
                                                        // Start and end are the same day. The message
                                                        // carries only the category mapping, no rate
                                                        // mapping, and no rate-mapping check applies to
                                                        // availability here.
                                                        OTA_HotelAvailNotifRQ.AvailStatusMessage Verfuegbarkeit_Temp = new OTA_HotelAvailNotifRQ.AvailStatusMessage()
                                                        {
                                                            sId = iId.ToString(),
                                                            sVerfuegbarkeit = iVerfuegbarkeit.ToString(),
                                                            StatusApplicationControl = new OTA_HotelAvailNotifRQ.StatusApplicationControl()
                                                            {
                                                                sStart = Functions_Temp.Get_XmlDatum(DateTime_Datum),
                                                                sEnde = Functions_Temp.Get_XmlDatum(DateTime_Datum),
                                                                sKategorieMapping = sMappingKategorie
                                                            }
                                                        };
                                                        Verfuegbarkeiten_Temp.List_AvailStatusMessage.Add(Verfuegbarkeit_Temp);
                                                        iId++;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Nothing is posted for an account that produced no messages
                                    // so far. Its rows still count as processed.
                                    if (Verfuegbarkeiten_Temp.List_AvailStatusMessage.Count > 0)
                                    {
                                        XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelAvailNotifRQ.Verfuegbarkeiten));
                                        NameValueCollection NameValueCollection_Temp = new NameValueCollection();
                                        NameValueCollection_Temp.Add("Accept-Version", "1.1");
                                        string sXmlRequest = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, Verfuegbarkeiten_Temp, null, "UTF-8");
                                        Functions_Temp.Write_ProtokollWebservice("Connect", sXmlRequest, "OTA_HotelAvailNotifRQ", "https://supply-xml.booking.com/hotels/ota/OTA_HotelAvailNotif Request", sHotelId, "Booking", null, null);
                                        string sXmlResponse = Functions_Temp.Send_Request("https://supply-xml.booking.com/hotels/ota/OTA_HotelAvailNotif", sXmlRequest, "BOOKING_API_USER", "BOOKING_API_PASSWORD", "application/xml", false,
                                            NameValueCollection_Temp, "POST", "", null, false, "");
                                        Functions_Temp.Write_ProtokollWebservice("Connect", sXmlResponse, "OTA_HotelAvailNotifRQ", "https://supply-xml.booking.com/hotels/ota/OTA_HotelAvailNotif Response", sHotelId, "Booking", null, null);
                                        // Only the word ERROR is checked here. Unlike the full
                                        // send, a response lacking SUCCESS is not treated as
                                        // failed.
                                        if (sXmlResponse.ToUpper().Contains("ERROR") == true)
                                        {
                                            // Errors containing one of the listed codes count as
                                            // support cases. Their rows are not held back, so they
                                            // are still passed to the update afterwards.
                                            bool bSupport = false;
                                            if (sXmlResponse.ToUpper().Contains("RATE_DOES_NOT_BELONG_TO_HOTEL") == true)
                                            {
                                                bSupport = true;
                                            }
                                            else if (sXmlResponse.ToUpper().Contains("HOTEL_NOT_ALLOWED_FOR_CONNECTION_TYPE") == true)
                                            {
                                                bSupport = true;
                                            }
                                            else if (sXmlResponse.ToUpper().Contains("HOTEL_ACCESS_DENIED") == true)
                                            {
                                                bSupport = true;
                                            }
                                            else if (sXmlResponse.ToUpper().Contains("OCCUPANCY_NOT_VALID") == true)
                                            {
                                                bSupport = true;
                                            }
                                            else if (sXmlResponse.ToUpper().Contains("RATE_EDITABLE_ONLY_ON_EXTRANET") == true)
                                            {
                                                bSupport = true;
                                            }
                                            else if (sXmlResponse.ToUpper().Contains("OBP_PRICING_PASSED_FOR_RLO_RATE") == true)
                                            {
                                                bSupport = true;
                                            }
                                            // Example: two accounts and rows 7 and 8 give
                                            // List_Int_Alle 7, 8, 7, 8. If the second account
                                            // fails technically, 7 and 8 are removed completely
                                            // and no update runs at all. If it only hits a support
                                            // code, the update runs four times.
                                            if (bSupport == false)
                                            {
                                                List_Int_Technischer_Fehler.AddRange(List_iADef);
                                            }
                                            // Every error response triggers the support email,
                                            // whether or not it is a support case.
                                            Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sXmlRequest, sXmlResponse, "Booking", "");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Every occurrence of a failed row is removed, also where the row was counted for
                // other accounts as well.
                if (List_Int_Technischer_Fehler.Count > 0)
                {
                    for (int i = 0; i < List_Int_Technischer_Fehler.Count; i++)
                    {
                        List_Int_Alle.RemoveAll(o => o == List_Int_Technischer_Fehler[i]);
                    }                    
                }
                // With no rows left and none failed the update runs with 0, which passes the whole table to
                // Update_AenderungenSchnittstelle. Otherwise each remaining row number is marked
                // on its own.
                if (List_Int_Alle.Count == 0 && List_Int_Technischer_Fehler.Count == 0)
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "BOOKING", 0);
                }
                else
                {
                    for (int i = 0; i < List_Int_Alle.Count; i++)
                    {
                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "BOOKING", List_Int_Alle[i]);
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, 
                    Exception_Temp.Message, Exception_Temp.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name,
                    Exception_Temp.Message, Exception_Temp.StackTrace);
            }
        }

        /// <summary>
        /// Mindestaufenthalt senden, die in den Preisen geändert wurde
        /// </summary>
        public void Send_MindestaufenthaltAenderung(System.Data.DataTable DataTable_Temp, string sHotelId)
        {
            // Sends changed minimum stays from DataTable_Temp. Each future-dated row of a mapped
            // category becomes one single-day SetMinLOS message for the plain rate and for each
            // board-variant rate of every active account with minimum stay enabled. The row
            // bookkeeping and the update work as in the availability method.
            Functions Functions_Temp = new Functions();
            try
            {
                List<int> List_Int_Alle = new List<int>();
                List<int> List_Int_Technischer_Fehler = new List<int>();
                BookingComFunctions BookingComFunctions_Temp = new BookingComFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions_Temp = new HpVpZuschlagDatenFunctions();
                List<Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                List<BookingCom> List_BookingCom = BookingComFunctions_Temp.Get_BookingComListe(sHotelId);
                List<HpVpZuschlagDaten> List_HpVpZuschlagDaten = HpVpZuschlagDatenFunctions_Temp.Get_HpVpZuschlaege(sHotelId);
                OTA_HotelAvailNotifRQ.Verfuegbarkeiten Verfuegbarkeiten_Temp = new OTA_HotelAvailNotifRQ.Verfuegbarkeiten()
                {
                    sDatum = DateTime.UtcNow.ToString("o"),
                    sTarget = Functions_Temp.Check_DemoAccount(sHotelId) == true ? "Test" : "Production",
                    sVersion = "1.005"
                };
                int iId = 0;
                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    for (int i = 0; i < List_BookingCom.Count; i++)
                    {
                        BookingCom BookingCom_Temp = BookingComFunctions_Temp.Get_BookingCom(sHotelId, "Connect", List_BookingCom[i].sHotelIdBooking);
                        if (BookingCom_Temp != null)
                        {
                            if (BookingCom_Temp.bAktiv)
                            {
                                if (BookingCom_Temp.bMindestaufenthalt)
                                {
                                    List<int> List_iADef = new List<int>();
                                    for (int i2 = 0; i2 < DataTable_Temp.Rows.Count; i2++)
                                    {
                                        // Counts the row once per processing account, whether or
                                        // not a message is built for it.
                                        List_Int_Alle.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i2]["NUMMER"], "INT")));
                                        List_iADef.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i2]["NUMMER"], "INT")));
                                        if (!Convert.ToBoolean(DataTable_Temp.Rows[i2]["BOOKING"]))
                                        {
                                            Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i2]["KATEGORIE_ID"], "GUID"));
                                            if (Kategorie_Temp != null)
                                            {
                                                string sMappingKategorie = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "BOOKING", "KATEGORIE_ID", BookingCom_Temp.Id.ToString());
                                                if (sMappingKategorie != Kategorie_Temp.sMapping)
                                                {
                                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i2]["TAG"], "INT"));
                                                    DateTime DateTime_Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i2]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                                                    // WERT_NEU is forwarded as text without conversion.
                                                    // The message therefore carries exactly the stored
                                                    // value.
                                                    string sMindestaufenthalt = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i2]["WERT_NEU"], "STRING").ToString();
                                                    // Rows for past days produce no message but are
                                                    // still passed to the update.
                                                    if (DateTime_Datum.Date >= DateTime.Now.Date)
                                                    {
                                                        // Plain rate first (Guid.Empty and an empty board
                                                        // mapping), followed by one call per board variant.
                                                        // Each call adds a message only if the account maps
                                                        // that rate.
                                                        AddMindestaufenthalt(ref Verfuegbarkeiten_Temp, ref iId, BookingCom_Temp, DateTime_Datum, sMindestaufenthalt, sMappingKategorie, Kategorie_Temp, Guid.Empty, "", sHotelId);
                                                        for (int iHpVpZuschlag = 0; iHpVpZuschlag < List_HpVpZuschlagDaten.Count; iHpVpZuschlag++)
                                                        {
                                                            AddMindestaufenthalt(ref Verfuegbarkeiten_Temp, ref iId, BookingCom_Temp, DateTime_Datum, sMindestaufenthalt, sMappingKategorie, Kategorie_Temp, List_HpVpZuschlagDaten[iHpVpZuschlag].Id, List_HpVpZuschlagDaten[iHpVpZuschlag].sMapping, sHotelId);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    if (Verfuegbarkeiten_Temp.List_AvailStatusMessage.Count > 0)
                                    {
                                        XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelAvailNotifRQ.Verfuegbarkeiten));
                                        NameValueCollection NameValueCollection_Temp = new NameValueCollection();
                                        NameValueCollection_Temp.Add("Accept-Version", "1.1");
                                        string sXmlRequest = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, Verfuegbarkeiten_Temp, null, "UTF-8");
                                        Functions_Temp.Write_ProtokollWebservice("Connect", sXmlRequest, "OTA_HotelAvailNotifRQ", "https://supply-xml.booking.com/hotels/ota/OTA_HotelAvailNotif Request", sHotelId, "Booking", null, null);
                                        string sXmlResponse = Functions_Temp.Send_Request("https://supply-xml.booking.com/hotels/ota/OTA_HotelAvailNotif", sXmlRequest, "BOOKING_API_USER", "BOOKING_API_PASSWORD", "application/xml", false,
                                            NameValueCollection_Temp, "POST", "", null, false, "");
                                        Functions_Temp.Write_ProtokollWebservice("Connect", sXmlResponse, "OTA_HotelAvailNotifRQ", "https://supply-xml.booking.com/hotels/ota/OTA_HotelAvailNotif Response", sHotelId, "Booking", null, null);
                                        // Same error handling as the availability method: support
                                        // codes still let the rows be updated, and every other
                                        // error holds back this account's rows.
                                        if (sXmlResponse.ToUpper().Contains("ERROR") == true)
                                        {
                                            bool bSupport = false;
                                            if (sXmlResponse.ToUpper().Contains("RATE_DOES_NOT_BELONG_TO_HOTEL") == true)
                                            {
                                                bSupport = true;
                                            }
                                            else if (sXmlResponse.ToUpper().Contains("HOTEL_NOT_ALLOWED_FOR_CONNECTION_TYPE") == true)
                                            {
                                                bSupport = true;
                                            }
                                            else if (sXmlResponse.ToUpper().Contains("HOTEL_ACCESS_DENIED") == true)
                                            {
                                                bSupport = true;
                                            }
                                            else if (sXmlResponse.ToUpper().Contains("OCCUPANCY_NOT_VALID") == true)
                                            {
                                                bSupport = true;
                                            }
                                            else if (sXmlResponse.ToUpper().Contains("RATE_EDITABLE_ONLY_ON_EXTRANET") == true)
                                            {
                                                bSupport = true;
                                            }
                                            else if (sXmlResponse.ToUpper().Contains("OBP_PRICING_PASSED_FOR_RLO_RATE") == true)
                                            {
                                                bSupport = true;
                                            }
                                            if (bSupport == false)
                                            {
                                                // The rows are added once per failing account.
                                                // RemoveAll below drops them from List_Int_Alle no
                                                // matter how often they occur.
                                                List_Int_Technischer_Fehler.AddRange(List_iADef);
                                            }
                                            Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sXmlRequest, sXmlResponse, "Booking", "");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Removes every occurrence of the rows of failed requests.
                if (List_Int_Technischer_Fehler.Count > 0)
                {
                    for (int i = 0; i < List_Int_Technischer_Fehler.Count; i++)
                    {
                        List_Int_Alle.RemoveAll(o => o == List_Int_Technischer_Fehler[i]);
                    }
                }
                // 0 stands for the whole table when none failed; otherwise only the remaining row numbers are
                // updated.
                if (List_Int_Alle.Count == 0 && List_Int_Technischer_Fehler.Count == 0)
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "BOOKING", 0);
                }
                else
                {
                    for (int i = 0; i < List_Int_Alle.Count; i++)
                    {
                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "BOOKING", List_Int_Alle[i]);
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, 
                    Exception_Temp.Message, Exception_Temp.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name,
                    Exception_Temp.Message, Exception_Temp.StackTrace);
            }
        }

        /// <summary>
        /// Diese Funktion wird zum Senden von ausgewählten Daten benutzt
        /// </summary>
        private void AddMindestaufenthalt(ref OTA_HotelAvailNotifRQ.Verfuegbarkeiten Verfuegbarkeiten_Temp, ref int iId, BookingCom BookingCom_Temp, DateTime DateTime_Datum, string sMindestaufenthalt,
            string sMappingKategorie, Kategorie Kategorie_Temp, Guid VerpflegungId, string sVerpflegungMapping, string sHotelId)
        {
            // Appends one single-day SetMinLOS message for one category and rate variant. It
            // advances the shared counter only when a message was added.
            Functions Functions_Temp = new Functions();
            try
            {
                // Without a rate mapping for this category and variant, the method returns and
                // adds nothing.
                Mapping Mapping_Satz = BookingCom_Temp.L_R.FirstOrDefault(x => x.RId == Kategorie_Temp.Id && x.VId == VerpflegungId);
                if (Mapping_Satz is null)
                {
                    return;
                }
                string sMapping = Mapping_Satz.sMapSys;
                // Same mapping rule as in the full send: a blank mapping, or one equal to the
                // category mapping followed by the board mapping, is skipped.
                if (sMapping != Kategorie_Temp.sMapping + sVerpflegungMapping && string.IsNullOrWhiteSpace(sMapping) == false)
                {
                    // Start and end are both DateTime_Datum, so the restriction applies to that
                    // single day.
                    OTA_HotelAvailNotifRQ.AvailStatusMessage Mindestaufenthalt_Temp = new OTA_HotelAvailNotifRQ.AvailStatusMessage()
                    {
                        List_LengthOfStay = new List<OTA_HotelAvailNotifRQ.LengthOfStay>(),
                        sId = iId.ToString(),
                        StatusApplicationControl = new OTA_HotelAvailNotifRQ.StatusApplicationControl()
                        {
                            sRateMapping = sMapping,
                            sKategorieMapping = sMappingKategorie,
                            sStart = Functions_Temp.Get_XmlDatum(DateTime_Datum),
                            sEnde = Functions_Temp.Get_XmlDatum(DateTime_Datum),
                        }
                    };
                    // Each message carries exactly one LengthOfStay entry of type SetMinLOS,
                    // holding the raw value from the table.
                    Mindestaufenthalt_Temp.List_LengthOfStay.Add(new OTA_HotelAvailNotifRQ.LengthOfStay()
                    {
                        sAnzahl = sMindestaufenthalt,
                        sTyp = "SetMinLOS"
                    });
                    Verfuegbarkeiten_Temp.List_AvailStatusMessage.Add(Mindestaufenthalt_Temp);
                    iId++;
                }
            }
            catch (Exception Exception_Temp)
            {
                // Errors are only logged here and not emailed. The caller carries on with the next
                // variant or row.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name,
                    Exception_Temp.Message, Exception_Temp.StackTrace);
            }
        }

        /// <summary>
        /// Arrival senden, die in den Preisen geändert wurde
        /// </summary>
        public void Send_AnreisetageAenderung(System.Data.DataTable DataTable_Temp, string sHotelId)
        {
            // Sends changed arrival days from DataTable_Temp. Each future-dated row of a mapped
            // category becomes one single-day Arrival restriction for the plain rate and for each
            // board-variant rate of every active account with arrivals enabled.
            Functions Functions_Temp = new Functions();
            try
            {
                List<int> List_Int_Alle = new List<int>();
                List<int> List_Int_Technischer_Fehler = new List<int>();
                BookingComFunctions BookingComFunctions_Temp = new BookingComFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions_Temp = new HpVpZuschlagDatenFunctions();
                List<Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                List<BookingCom> List_BookingCom = BookingComFunctions_Temp.Get_BookingComListe(sHotelId);
                List<HpVpZuschlagDaten> List_HpVpZuschlagDaten = HpVpZuschlagDatenFunctions_Temp.Get_HpVpZuschlaege(sHotelId);
                OTA_HotelAvailNotifRQ.Verfuegbarkeiten Verfuegbarkeiten_Temp = new OTA_HotelAvailNotifRQ.Verfuegbarkeiten()
                {
                    sDatum = DateTime.UtcNow.ToString("o"),
                    sTarget = Functions_Temp.Check_DemoAccount(sHotelId) == true ? "Test" : "Production",
                    sVersion = "1.005"
                };
                int iId = 0;
                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    for (int i = 0; i < List_BookingCom.Count; i++)
                    {
                        BookingCom BookingCom_Temp = BookingComFunctions_Temp.Get_BookingCom(sHotelId, "Connect", List_BookingCom[i].sHotelIdBooking);
                        if (BookingCom_Temp != null)
                        {
                            if (BookingCom_Temp.bAktiv)
                            {
                                if (BookingCom_Temp.bAnreise)
                                {
                                    List<int> List_iADef = new List<int>();
                                    for (int i2 = 0; i2 < DataTable_Temp.Rows.Count; i2++)
                                    {
                                        List_Int_Alle.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i2]["NUMMER"], "INT")));
                                        List_iADef.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i2]["NUMMER"], "INT")));
                                        if (!Convert.ToBoolean(DataTable_Temp.Rows[i2]["BOOKING"]))
                                        {
                                            Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i2]["KATEGORIE_ID"], "GUID"));
                                            if (Kategorie_Temp != null)
                                            {
                                                string sMappingKategorie = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "BOOKING", "KATEGORIE_ID", BookingCom_Temp.Id.ToString());
                                                if (sMappingKategorie != Kategorie_Temp.sMapping)
                                                {
                                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i2]["TAG"], "INT"));
                                                    DateTime DateTime_Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i2]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                                                    // WERT_NEU is read as a boolean through Get_Boolean.
                                                    // The flag value true later becomes status Close and
                                                    // false becomes Open.
                                                    bool bAktiv = Functions_Temp.Get_Boolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i2]["WERT_NEU"], "BOOL").ToString());
                                                    if (DateTime_Datum.Date >= DateTime.Now.Date)
                                                    {
                                                        // true selects Arrival in AddAnAbreisetage. Plain
                                                        // rate first, then one call per board variant.
                                                        AddAnAbreisetage(ref Verfuegbarkeiten_Temp, ref iId, BookingCom_Temp, DateTime_Datum, bAktiv, true, sMappingKategorie, Kategorie_Temp, Guid.Empty, "", sHotelId);
                                                        for (int iHpVpZuschlag = 0; iHpVpZuschlag < List_HpVpZuschlagDaten.Count; iHpVpZuschlag++)
                                                        {
                                                            AddAnAbreisetage(ref Verfuegbarkeiten_Temp, ref iId, BookingCom_Temp, DateTime_Datum, bAktiv, true, sMappingKategorie, Kategorie_Temp, List_HpVpZuschlagDaten[iHpVpZuschlag].Id, List_HpVpZuschlagDaten[iHpVpZuschlag].sMapping, sHotelId);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    if (Verfuegbarkeiten_Temp.List_AvailStatusMessage.Count > 0)
                                    {
                                        XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelAvailNotifRQ.Verfuegbarkeiten));
                                        NameValueCollection NameValueCollection_Temp = new NameValueCollection();
                                        NameValueCollection_Temp.Add("Accept-Version", "1.1");
                                        string sXmlRequest = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, Verfuegbarkeiten_Temp, null, "UTF-8");
                                        Functions_Temp.Write_ProtokollWebservice("Connect", sXmlRequest, "OTA_HotelAvailNotifRQ", "https://supply-xml.booking.com/hotels/ota/OTA_HotelAvailNotif Request", sHotelId, "Booking", null, null);
                                        string sXmlResponse = Functions_Temp.Send_Request("https://supply-xml.booking.com/hotels/ota/OTA_HotelAvailNotif", sXmlRequest, "BOOKING_API_USER", "BOOKING_API_PASSWORD", "application/xml", false,
                                            NameValueCollection_Temp, "POST", "", null, false, "");
                                        Functions_Temp.Write_ProtokollWebservice("Connect", sXmlResponse, "OTA_HotelAvailNotifRQ", "https://supply-xml.booking.com/hotels/ota/OTA_HotelAvailNotif Response", sHotelId, "Booking", null, null);
                                        // Same error handling and row bookkeeping as the other
                                        // change methods, with support codes excluded from holding
                                        // back rows.
                                        if (sXmlResponse.ToUpper().Contains("ERROR") == true)
                                        {
                                            bool bSupport = false;
                                            if (sXmlResponse.ToUpper().Contains("RATE_DOES_NOT_BELONG_TO_HOTEL") == true)
                                            {
                                                bSupport = true;
                                            }
                                            else if (sXmlResponse.ToUpper().Contains("HOTEL_NOT_ALLOWED_FOR_CONNECTION_TYPE") == true)
                                            {
                                                bSupport = true;
                                            }
                                            else if (sXmlResponse.ToUpper().Contains("HOTEL_ACCESS_DENIED") == true)
                                            {
                                                bSupport = true;
                                            }
                                            else if (sXmlResponse.ToUpper().Contains("OCCUPANCY_NOT_VALID") == true)
                                            {
                                                bSupport = true;
                                            }
                                            else if (sXmlResponse.ToUpper().Contains("RATE_EDITABLE_ONLY_ON_EXTRANET") == true)
                                            {
                                                bSupport = true;
                                            }
                                            else if (sXmlResponse.ToUpper().Contains("OBP_PRICING_PASSED_FOR_RLO_RATE") == true)
                                            {
                                                bSupport = true;
                                            }
                                            if (bSupport == false)
                                            {
                                                List_Int_Technischer_Fehler.AddRange(List_iADef);
                                            }
                                            Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sXmlRequest, sXmlResponse, "Booking", "");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Removes every occurrence of failed rows before the update.
                if (List_Int_Technischer_Fehler.Count > 0)
                {
                    for (int i = 0; i < List_Int_Technischer_Fehler.Count; i++)
                    {
                        List_Int_Alle.RemoveAll(o => o == List_Int_Technischer_Fehler[i]);
                    }
                }
                // 0 stands for the whole table when no single row is left and none failed.
                if (List_Int_Alle.Count == 0 && List_Int_Technischer_Fehler.Count == 0)
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "BOOKING", 0);
                }
                else
                {
                    for (int i = 0; i < List_Int_Alle.Count; i++)
                    {
                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "BOOKING", List_Int_Alle[i]);
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, 
                    Exception_Temp.Message, Exception_Temp.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name,
                    Exception_Temp.Message, Exception_Temp.StackTrace);
            }
        }

        /// <summary>
        /// Departure senden, die in den Preisen geändert wurde
        /// </summary>
        public void Send_AbreisetageAenderung(System.Data.DataTable DataTable_Temp, string sHotelId)
        {
            // Sends changed departure days. It matches the arrival method except that it is gated
            // by the account's bAbreise flag and calls AddAnAbreisetage with false.
            Functions Functions_Temp = new Functions();
            try
            {
                List<int> List_Int_Alle = new List<int>();
                List<int> List_Int_Technischer_Fehler = new List<int>();
                BookingComFunctions BookingComFunctions_Temp = new BookingComFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions_Temp = new HpVpZuschlagDatenFunctions();
                List<Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                List<BookingCom> List_BookingCom = BookingComFunctions_Temp.Get_BookingComListe(sHotelId);
                List<HpVpZuschlagDaten> List_HpVpZuschlagDaten = HpVpZuschlagDatenFunctions_Temp.Get_HpVpZuschlaege(sHotelId);
                OTA_HotelAvailNotifRQ.Verfuegbarkeiten Verfuegbarkeiten_Temp = new OTA_HotelAvailNotifRQ.Verfuegbarkeiten()
                {
                    sDatum = DateTime.UtcNow.ToString("o"),
                    sTarget = Functions_Temp.Check_DemoAccount(sHotelId) == true ? "Test" : "Production",
                    sVersion = "1.005"
                };
                int iId = 0;
                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    for (int i = 0; i < List_BookingCom.Count; i++)
                    {
                        BookingCom BookingCom_Temp = BookingComFunctions_Temp.Get_BookingCom(sHotelId, "Connect", List_BookingCom[i].sHotelIdBooking);
                        if (BookingCom_Temp != null)
                        {
                            if (BookingCom_Temp.bAktiv)
                            {
                                if (BookingCom_Temp.bAbreise)
                                {
                                    List<int> List_iADef = new List<int>();
                                    for (int i2 = 0; i2 < DataTable_Temp.Rows.Count; i2++)
                                    {
                                        List_Int_Alle.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i2]["NUMMER"], "INT")));
                                        List_iADef.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i2]["NUMMER"], "INT")));
                                        if (!Convert.ToBoolean(DataTable_Temp.Rows[i2]["BOOKING"]))
                                        {
                                            Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i2]["KATEGORIE_ID"], "GUID"));
                                            if (Kategorie_Temp != null)
                                            {
                                                string sMappingKategorie = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "BOOKING", "KATEGORIE_ID", BookingCom_Temp.Id.ToString());
                                                if (sMappingKategorie != Kategorie_Temp.sMapping)
                                                {
                                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i2]["TAG"], "INT"));
                                                    DateTime DateTime_Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i2]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                                                    // The flag value true becomes status Close and false
                                                    // becomes Open, as for arrivals.
                                                    bool bAktiv = Functions_Temp.Get_Boolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i2]["WERT_NEU"], "BOOL").ToString());
                                                    if (DateTime_Datum.Date >= DateTime.Now.Date)
                                                    {
                                                        // false makes AddAnAbreisetage switch the
                                                        // restriction type to Departure.
                                                        AddAnAbreisetage(ref Verfuegbarkeiten_Temp, ref iId, BookingCom_Temp, DateTime_Datum, bAktiv, false, sMappingKategorie, Kategorie_Temp, Guid.Empty, "", sHotelId);
                                                        for (int iHpVpZuschlag = 0; iHpVpZuschlag < List_HpVpZuschlagDaten.Count; iHpVpZuschlag++)
                                                        {
                                                            AddAnAbreisetage(ref Verfuegbarkeiten_Temp, ref iId, BookingCom_Temp, DateTime_Datum, bAktiv, false, sMappingKategorie, Kategorie_Temp, List_HpVpZuschlagDaten[iHpVpZuschlag].Id, List_HpVpZuschlagDaten[iHpVpZuschlag].sMapping, sHotelId);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    if (Verfuegbarkeiten_Temp.List_AvailStatusMessage.Count > 0)
                                    {
                                        XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelAvailNotifRQ.Verfuegbarkeiten));
                                        NameValueCollection NameValueCollection_Temp = new NameValueCollection();
                                        NameValueCollection_Temp.Add("Accept-Version", "1.1");
                                        string sXmlRequest = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, Verfuegbarkeiten_Temp, null, "UTF-8");
                                        Functions_Temp.Write_ProtokollWebservice("Connect", sXmlRequest, "OTA_HotelAvailNotifRQ", "https://supply-xml.booking.com/hotels/ota/OTA_HotelAvailNotif Request", sHotelId, "Booking", null, null);
                                        string sXmlResponse = Functions_Temp.Send_Request("https://supply-xml.booking.com/hotels/ota/OTA_HotelAvailNotif", sXmlRequest, "BOOKING_API_USER", "BOOKING_API_PASSWORD", "application/xml", false,
                                            NameValueCollection_Temp, "POST", "", null, false, "");
                                        Functions_Temp.Write_ProtokollWebservice("Connect", sXmlResponse, "OTA_HotelAvailNotifRQ", "https://supply-xml.booking.com/hotels/ota/OTA_HotelAvailNotif Response", sHotelId, "Booking", null, null);
                                        if (sXmlResponse.ToUpper().Contains("ERROR") == true)
                                        {
                                            bool bSupport = false;
                                            if (sXmlResponse.ToUpper().Contains("RATE_DOES_NOT_BELONG_TO_HOTEL") == true)
                                            {
                                                bSupport = true;
                                            }
                                            else if (sXmlResponse.ToUpper().Contains("HOTEL_NOT_ALLOWED_FOR_CONNECTION_TYPE") == true)
                                            {
                                                bSupport = true;
                                            }
                                            else if (sXmlResponse.ToUpper().Contains("HOTEL_ACCESS_DENIED") == true)
                                            {
                                                bSupport = true;
                                            }
                                            else if (sXmlResponse.ToUpper().Contains("OCCUPANCY_NOT_VALID") == true)
                                            {
                                                bSupport = true;
                                            }
                                            else if (sXmlResponse.ToUpper().Contains("RATE_EDITABLE_ONLY_ON_EXTRANET") == true)
                                            {
                                                bSupport = true;
                                            }
                                            else if (sXmlResponse.ToUpper().Contains("OBP_PRICING_PASSED_FOR_RLO_RATE") == true)
                                            {
                                                bSupport = true;
                                            }
                                            if (bSupport == false)
                                            {
                                                List_Int_Technischer_Fehler.AddRange(List_iADef);
                                            }
                                            Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sXmlRequest, sXmlResponse, "Booking", "");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Removes every occurrence of failed rows.
                if (List_Int_Technischer_Fehler.Count > 0)
                {
                    for (int i = 0; i < List_Int_Technischer_Fehler.Count; i++)
                    {
                        List_Int_Alle.RemoveAll(o => o == List_Int_Technischer_Fehler[i]);
                    }
                }
                // 0 stands for the whole table when no single row is left and none failed.
                if (List_Int_Alle.Count == 0 && List_Int_Technischer_Fehler.Count == 0)
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "BOOKING", 0);
                }
                else
                {
                    for (int i = 0; i < List_Int_Alle.Count; i++)
                    {
                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "BOOKING", List_Int_Alle[i]);
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name,
                    Exception_Temp.Message, Exception_Temp.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name,
                    Exception_Temp.Message, Exception_Temp.StackTrace);
            }
        }

        /// <summary>
        /// Diese Funktion wird zum Senden von ausgewählten Daten benutzt
        /// </summary>
        private void AddAnAbreisetage(ref OTA_HotelAvailNotifRQ.Verfuegbarkeiten Verfuegbarkeiten_Temp, ref int iId, BookingCom BookingCom_Temp, DateTime DateTime_Datum, bool bAktiv, bool bAnreise, string sMappingKategorie, Kategorie Kategorie_Temp, Guid VerpflegungId, string sVerpflegungMapping, string sHotelId)
        {
            // Appends one single-day arrival or departure restriction for one category and rate
            // variant. It advances the shared counter only when a message was added.
            Functions Functions_Temp = new Functions();
            try
            {
                // No rate mapping for this category and variant means no message is added.
                Mapping Mapping_Satz = BookingCom_Temp.L_R.FirstOrDefault(x => x.RId == Kategorie_Temp.Id && x.VId == VerpflegungId);
                if (Mapping_Satz is null)
                {
                    return;
                }
                string sMapping = Mapping_Satz.sMapSys;
                if (sMapping != Kategorie_Temp.sMapping + sVerpflegungMapping && string.IsNullOrWhiteSpace(sMapping) == false)
                {
                    // The message starts as an open Arrival restriction for the single day, and
                    // the two flags below adjust it.
                    OTA_HotelAvailNotifRQ.AvailStatusMessage Mindestaufenthalt_Temp = new OTA_HotelAvailNotifRQ.AvailStatusMessage()
                    {
                        RestrictionStatus = new OTA_HotelAvailNotifRQ.RestrictionStatus()
                        { 
                            sAnAbreise = "Arrival",
                            sStatus = "Open"
                        },
                        sId = iId.ToString(),
                        StatusApplicationControl = new OTA_HotelAvailNotifRQ.StatusApplicationControl()
                        {
                            sRateMapping = sMapping,
                            sKategorieMapping = sMappingKategorie,
                            sStart = Functions_Temp.Get_XmlDatum(DateTime_Datum),
                            sEnde = Functions_Temp.Get_XmlDatum(DateTime_Datum)
                        }
                    };
                    // A true flag closes the day. Example: bAktiv true with bAnreise false yields
                    // a closed Departure restriction.
                    if(bAktiv)
                    {
                        Mindestaufenthalt_Temp.RestrictionStatus.sStatus = "Close";
                    }
                    // bAnreise false turns the restriction into Departure. The status set above is
                    // kept.
                    if(bAnreise == false)
                    {
                        Mindestaufenthalt_Temp.RestrictionStatus.sAnAbreise = "Departure";
                    }
                    Verfuegbarkeiten_Temp.List_AvailStatusMessage.Add(Mindestaufenthalt_Temp);
                    iId++;
                }
            }
            catch (Exception Exception_Temp)
            {
                // Errors are only logged, not emailed, so the calling loop continues with the
                // remaining variants.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name,
                    Exception_Temp.Message, Exception_Temp.StackTrace);
            }
        }
        #endregion
    }
}
