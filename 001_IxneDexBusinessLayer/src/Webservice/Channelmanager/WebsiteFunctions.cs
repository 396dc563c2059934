/*
 * Handles XML requests from a channel manager for one hotel. Get_Daten deserializes the request,
 * authenticates the hotel and dispatches on the function code to one of three private workers.
 * Send_Kategorien answers with the hotel's room categories and their mapping codes.
 * Send_VerfuegbarkeitenUndPreise builds a day-by-day XML of availability, prices, arrival and
 * departure blocks, minimum stay and booking guarantee for the requested categories.
 * Get_VerfuegbarkeitenUndPreise stores incoming day values and then reuses
 * Send_VerfuegbarkeitenUndPreise to return the stored state, and errors found by the checks are
 * returned as Create_Response texts with code "1" rather than thrown.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager
{
    using Buchungsgarantie = global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Buchungsgarantie;
    using BuchungsgarantieFunctions = global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.BuchungsgarantieFunctions;
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    using KategorieFunctions = global::IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions;
    /// <summary>
    /// Has no fields, so one instance can serve any number of requests; every method creates its
    /// own helper objects per call.
    /// </summary>
    public class WebsiteFunctions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WebsiteFunctions"/> class.
        /// </summary>
        public WebsiteFunctions()
        {
        }

        /// <summary>
        /// Parses sXml into Website.DatenChannelmanager and returns the response XML string.
        /// sHotelId is passed by ref so the caller sees the hotel id read from the request even
        /// when a check fails or an exception is rethrown, which lets it log against that hotel.
        /// The checks run in a fixed order (id present, hotel exists, password present, password
        /// matches, interface activated), and the first failure returns its message; the function
        /// code is read only after all of them pass.
        /// </summary>
        public string Get_Daten(ref string sHotelId, string sXml)
        {
            // Created before the try so the catch block can still use it for logging.
            Functions functions = new Functions();
            try
            {
                // str holds the result, str2 the password, str3 the start date text, str4 the
                // length text and str5 the function code. The empty defaults let absent XML
                // elements reach the "missing" or "Wrong function" responses instead of causing
                // null dereferences.
                string str = "";
                string str2 = "";
                string str3 = "";
                string str4 = "";
                string str5 = "";
                CDChannelDataFunctions functions2 = new CDChannelDataFunctions();
                XmlSerializer serializer = new XmlSerializer(typeof(Website.DatenChannelmanager));
                // Deserialize throws on malformed XML; that lands in the catch, is logged and
                // rethrown, so the caller gets an exception rather than an error response.
                Website.DatenChannelmanager objChannelmanager = (Website.DatenChannelmanager)serializer.Deserialize(new StringReader(sXml));
                // A null result falls through to the "Wrong or no data" response at the end of the
                // try.
                if (objChannelmanager != null)
                {
                    // Only non-null elements overwrite the defaults, so an absent hotel id element
                    // leaves the value the caller passed in by ref.
                    if (objChannelmanager.sHotelId != null)
                    {
                        sHotelId = objChannelmanager.sHotelId;
                    }
                    if (objChannelmanager.sPasswort != null)
                    {
                        str2 = objChannelmanager.sPasswort;
                    }
                    if (objChannelmanager.sLaenge != null)
                    {
                        str4 = objChannelmanager.sLaenge;
                    }
                    // The start date sits in its own element, so both that element and its text
                    // must be present before the text is taken.
                    if ((objChannelmanager.StartDate != null) && (objChannelmanager.StartDate.sText != null))
                    {
                        str3 = objChannelmanager.StartDate.sText;
                    }
                    if (objChannelmanager.sFunktion != null)
                    {
                        str5 = objChannelmanager.sFunktion;
                    }
                    // IsNullOrWhiteSpace also rejects an id made only of spaces, not just null or
                    // empty.
                    if (string.IsNullOrWhiteSpace(sHotelId))
                    {
                        return functions2.Create_Response("wrong User-ID", "1", sHotelId, "RateTiger");
                    }
                    if (!functions.Check_HotelId(sHotelId))
                    {
                        return functions2.Create_Response("hotel with user-ID " + sHotelId + "does not exist", "1", sHotelId, "RateTiger");
                    }
                    if (string.IsNullOrWhiteSpace(str2))
                    {
                        return functions2.Create_Response("Password missing", "1", sHotelId, "RateTiger");
                    }
                    if (!functions.Check_HotelIdKennwort(sHotelId, str2, "RateTiger"))
                    {
                        return functions2.Create_Response("wrong password", "1", sHotelId, "RateTiger");
                    }
                    // Runs after the password check, so a hotel with a valid login but without the
                    // activated interface gets this specific message.
                    if (!functions.Check_Schnittstelle(sHotelId, "RateTiger", "", false))
                    {
                        return functions2.Create_Response("Channel management system (RateTiger) not activated for user-ID " + sHotelId, "1", sHotelId, "RateTiger");
                    }
                    // The code is trimmed and upper-cased before comparison, so " 3 " matches "3".
                    // Code "1" returns the category list, "3" returns availability and prices, "5"
                    // stores the sent values and then returns the stored state; any other value,
                    // including a missing one, gets "Wrong function".
                    if (str5.Trim().ToUpper() == "1")
                    {
                        str = this.Send_Kategorien(sHotelId, "RateTiger");
                    }
                    else if (str5.Trim().ToUpper() == "3")
                    {
                        // iFunktion 3 makes the response carry function code "4" and include
                        // booking-guarantee flags when the hotel holds the license.
                        str = this.Send_VerfuegbarkeitenUndPreise(objChannelmanager.List_Kategorie, sHotelId, str3, str4, 3, "RateTiger");
                    }
                    else if (str5.Trim().ToUpper() == "5")
                    {
                        // The whole request object is passed because the update needs the per-date
                        // values inside each category, not only the category list.
                        str = this.Get_VerfuegbarkeitenUndPreise(objChannelmanager, sHotelId, str3, str4);
                    }
                    else
                    {
                        str = functions2.Create_Response("Wrong function", "1", sHotelId, "RateTiger");
                    }
                    return str;
                }
                return functions2.Create_Response("Wrong or no data", "1", sHotelId, "RateTiger");
            }
            catch (Exception exception)
            {
                // Writes the error to the protocol and by e-mail with hotel id, class and method
                // name; the bare throw then rethrows with the original stack trace.
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", base.GetType().ToString(), MethodBase.GetCurrentMethod().Name, exception.Message, exception.StackTrace);
                functions.Write_EmailFehler(sHotelId, base.GetType().ToString(), MethodBase.GetCurrentMethod().Name, exception.Message, exception.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Builds the function "2" response listing every row of the hotel's KATEGORIE table with
        /// its German name and the mapping code the channel manager is to use for that category.
        /// </summary>
        private string Send_Kategorien(string sHotelId, string sSystem)
        {
            Functions functions = new Functions();
            try
            {
                // The response and its header are built before the query, so even without rows a
                // valid XML with the hotel id is returned.
                WebsiteResponseFunktion1.Response response = new WebsiteResponseFunktion1.Response
                {
                    sFunktion = "2",
                    Website = new WebsiteResponseFunktion1.Website { sHotelId = sHotelId, sSender = "hotelportal.example" }
                };
                // A null table yields a response with the header and an empty category list rather
                // than an error.
                DataTable table = functions.Get_DatenAusDatenbank(sHotelId, "KATEGORIE", "");
                if (table != null)
                {
                    // Count - 1 with an inclusive loop visits every row; for an empty table num2
                    // is -1 and the body never runs.
                    int num2 = table.Rows.Count - 1;
                    for (int i = 0; i <= num2; i++)
                    {
                        // Check_NullValues with "GUID" and "STRING" normalises database nulls
                        // before the cast and the ToString; the name column is read directly.
                        Guid g = (Guid)functions.Check_NullValues(table.Rows[i]["ID"], "GUID");
                        string mEigenes_ERP_MAPPING_LEER = functions.Check_NullValues(table.Rows[i]["MAPPING"], "STRING").ToString();
                        // Get_MappingSystem turns the category id and its stored mapping into the
                        // code that is sent out; Send_VerfuegbarkeitenUndPreise makes the same
                        // call, so a category carries the same code in both responses and can be
                        // sent back in later requests.
                        response.Website.List_Kategorie.Add(new WebsiteResponseFunktion1.Kategorie { sBezeichnung = table.Rows[i]["BEZEICHNUNG_DEUTSCH"].ToString(), sMapping = functions.Get_MappingSystem(sHotelId, g, mEigenes_ERP_MAPPING_LEER, "RATETIGER", "KATEGORIE_ID", "") });
                    }
                }
                // The response is serialized as UTF-8 by Get_ResponseXml.
                XmlSerializer serializer = new XmlSerializer(typeof(WebsiteResponseFunktion1.Response));
                return functions.Get_ResponseXml(serializer, response, null, "UTF-8");
            }
            catch (Exception exception)
            {
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", base.GetType().ToString(), MethodBase.GetCurrentMethod().Name, exception.Message, exception.StackTrace);
                functions.Write_EmailFehler(sHotelId, base.GetType().ToString(), MethodBase.GetCurrentMethod().Name, exception.Message, exception.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Builds the function iFunktion + 1 response: for each requested category whose mapping
        /// matches a hotel category, one Datum entry per day from the start date up to but
        /// excluding start plus sLaenge days, filled from the hotel's yearly price list, departure
        /// and arrival day lists, minimum-stay list and, when licensed, booking-guarantee list.
        /// Get_Daten calls it with 3 and Get_VerfuegbarkeitenUndPreise with 5. It returns an empty
        /// string instead of XML when the window lies outside the accepted range.
        /// </summary>
        private string Send_VerfuegbarkeitenUndPreise(List<Website.Kategorie> List_Kategorie, string sHotelId, string sDatumStart, string sLaenge, int iFunktion, string sSystem)
        {
            Functions functions = new Functions();
            try
            {
                // Helpers and yearly data objects are created once per call; the data objects are
                // replaced whenever the day loop enters a new year.
                PreiseFunctions functions2 = new PreiseFunctions();
                global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.AbreisetageFunctions functions3 = new global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.AbreisetageFunctions();
                global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.AnreisetageFunctions functions4 = new global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.AnreisetageFunctions();
                global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltFunctions functions5 = new global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltFunctions();
                BuchungsgarantieFunctions functions6 = new BuchungsgarantieFunctions();
                KategorieFunctions functions7 = new KategorieFunctions();
                AllgemeinFunctions functions8 = new AllgemeinFunctions();
                Preisliste preisliste = new Preisliste();
                global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Abreisetage abreisetage = new global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Abreisetage();
                global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Anreisetage anreisetage = new global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Anreisetage();
                global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt.Mindestaufenthalt mindestaufenthalt = new global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt.Mindestaufenthalt();
                Buchungsgarantie buchungsgarantie = new Buchungsgarantie();
                // The hotel's categories are loaded once; requested categories are matched against
                // them by mapping text.
                List<Kategorie> list = functions7.Get_Kategorieliste(sHotelId, false, "");
                EnumWaehrung waehrung = functions8.Get_Waehrung(sHotelId);
                // flag holds the KREDITKARTEN license check; without it the guarantee data is
                // never loaded and no sGarantie is written.
                bool flag = functions.Check_Lizenz(sHotelId, "KREDITKARTEN");
                WebsiteResponseFunktion3Und5.Website obj2 = new WebsiteResponseFunktion3Und5.Website();
                // Defaults to EUR, so any EnumWaehrung value not listed in the switch is reported
                // as EUR.
                string str = "EUR";
                switch (waehrung)
                {
                    case EnumWaehrung.Euro:
                        str = "EUR";
                        break;

                    case EnumWaehrung.Dollar:
                        str = "USD";
                        break;

                    case EnumWaehrung.BritischePfund:
                        str = "GBP";
                        break;

                    case EnumWaehrung.SchweizerFranken:
                        str = "CHF";
                        break;
                }
                // The response code is the request code plus one: 3 gives "4", 5 gives "6".
                obj2.sFunktion = (iFunktion + 1).ToString();
                obj2.sHotelId = sHotelId;
                obj2.sLaenge = sLaenge;
                obj2.sSender = "hotelportal.example";
                obj2.sWaehrung = str;
                // The start date is echoed as the caller's own text with format MM/dd/yyyy,
                // independent of the conversion below.
                obj2.StartDatum.sFormat = "MM/dd/yyyy";
                obj2.StartDatum.sText = sDatumStart;
                // These defaults only survive when the date checks fail, and then no category is
                // added, so a header-only response results.
                DateTime time = DateTime.Now;
                DateTime time2 = DateTime.Now;
                // A missing start or length, or text failing Check_Datum or Check_Integer,
                // produces a response with header fields and no categories.
                if (!string.IsNullOrWhiteSpace(sDatumStart))
                {
                    if (!string.IsNullOrWhiteSpace(sLaenge))
                    {
                        // A 10-character MM/dd/yyyy text is rearranged by substrings into
                        // dd.MM.yyyy: characters 3-4 become the day, 0-1 the month and 6 onward
                        // the year. Other lengths go to Check_Datum unchanged, which takes the
                        // text by ref.
                        if (sDatumStart.Length == 10)
                        {
                            sDatumStart = sDatumStart.Substring(3, 2) + "." + sDatumStart.Substring(0, 2) + "." + sDatumStart.Substring(6);
                        }
                        if (functions.Check_Datum(ref sDatumStart) && functions.Check_Integer(sLaenge))
                        {
                            time = Convert.ToDateTime(sDatumStart);
                            // The end date is exclusive: sLaenge "7" gives an end seven days after
                            // the start, and the day loop then produces exactly seven entries.
                            time2 = time.AddDays(Convert.ToInt32(sLaenge));
                            // A start more than two years ahead, or an end before today, returns
                            // "" instead of XML, so callers must cope with an empty response.
                            if ((time.Date > DateTime.Now.AddYears(2).Date) || (time2.Date < DateTime.Now.Date))
                            {
                                return "";
                            }
                            // A window starting in the past is moved to begin today, so past days
                            // are not reported. Example: start three days ago with length 7 gives
                            // an end four days ahead and four entries, today through the day
                            // before the end.
                            if (time.Date < DateTime.Now.Date)
                            {
                                time = DateTime.Now.Date;
                            }
                            // An end whose year lies beyond the current year plus two is cut to 31
                            // December of that year; since the loop stops before time2, that last
                            // day itself is not reported.
                            if (time2.Year > DateTime.Now.AddYears(2).Year)
                            {
                                time2 = new DateTime(DateTime.Now.AddYears(2).Year, 12, 31);
                            }
                            // A null category list leaves the response with header fields only.
                            if (List_Kategorie != null)
                            {
                                int num4 = List_Kategorie.Count - 1;
                                for (int i = 0; i <= num4; i++)
                                {
                                    // Matching ignores case and surrounding spaces; a requested
                                    // mapping with no matching hotel category is skipped without
                                    // any message.
                                    Kategorie Kategorie_Temp = list.FirstOrDefault<Kategorie>(o => (o.sMapping.Trim().ToUpper() == List_Kategorie[i].sMapping.Trim().ToUpper()));
                                    if (Kategorie_Temp != null)
                                    {
                                        // year starts one below the first day's year so the first
                                        // day always triggers loading of the yearly data; because
                                        // it is reset for each category, the yearly objects are
                                        // reloaded at the start of every category.
                                        int year = time.Year - 1;
                                        WebsiteResponseFunktion3Und5.Kategorie item = new WebsiteResponseFunktion3Und5.Kategorie
                                        {
                                            sBezeichnung = Kategorie_Temp.sBezDe,
                                            sMapping = functions.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "RATETIGER", "KATEGORIE_ID", "")
                                        };
                                        // Only the update path marks categories with sUpdate
                                        // "TRUE".
                                        if (iFunktion == 5)
                                        {
                                            item.sUpdate = "TRUE";
                                        }
                                        DateTime time3 = time;

                                        // One Datum per day; time3 advances one day at a time
                                        // until it reaches the exclusive end.
                                        while (time3 < time2)
                                        {

                                            Preise preis;
                                            global::IxneDex.BusinessLayer.Admin.Preise.Verfuegbarkeit verfuegbarkeit;
                                            Person person;
                                            PreisDatum preisDatum;
                                            AbreisetageKategorie abreisetageKategorie;
                                            Aktiv aktiv;
                                            AnreisetageKategorie anreisetageKategorie;
                                            Aktiv aktiv2;
                                            MindestaufenthaltKategorie mindestaufenthaltKategorie;
                                            MindestaufenthaltDatum mindestaufenthaltDatum;
                                            BuchungsgarantieKategorie buchungsgarantieKategorie;
                                            Aktiv aktiv3;
                                            // Yearly data is fetched only on a change of year, so
                                            // a window spanning a year boundary loads two sets per
                                            // category, one per year.
                                            if (year != time3.Year)
                                            {
                                                year = time3.Year;
                                                preisliste = functions2.Get_Preiseliste(sHotelId, "WebService", year);
                                                abreisetage = functions3.Get_Abreisetage(year, sHotelId, "WebService");
                                                anreisetage = functions4.Get_Anreisetage(year, sHotelId, "WebService");
                                                mindestaufenthalt = functions5.Get_Mindestaufenthalt(sHotelId, "WebService", year);
                                                // Without the license buchungsgarantie keeps its
                                                // freshly created or previously loaded object; the
                                                // output step below tests flag again before using
                                                // it.
                                                if (flag)
                                                {
                                                    buchungsgarantie = functions6.Get_Buchungsgarantie(year, sHotelId, "WebService");
                                                }
                                            }
                                            // A new Datum per day; fields without data keep their
                                            // defaults.
                                            WebsiteResponseFunktion3Und5.Datum datum = new WebsiteResponseFunktion3Und5.Datum();
                                            if (preisliste.L_P != null)
                                            {
                                                // Price data is tied to categories by KId, and the
                                                // first matching entry is used.
                                                preis = preisliste.L_P.FirstOrDefault<Preise>(o => (o.KId == Kategorie_Temp.Id));
                                                if (preis != null)
                                                {
                                                    if (preis.L_V != null)
                                                    {
                                                        // Availability comes from the entry whose date
                                                        // equals the current day, ignoring the time part,
                                                        // and its count is written as text.
                                                        verfuegbarkeit = preis.L_V.FirstOrDefault<global::IxneDex.BusinessLayer.Admin.Preise.Verfuegbarkeit>(o => (o.Datum.Date == time3.Date));
                                                        if (verfuegbarkeit != null)
                                                        {
                                                            datum.sVerfuegbarkeit = verfuegbarkeit.iAnz.ToString();
                                                        }
                                                    }
                                                    if (preis.L_P != null)
                                                    {
                                                        // Every occupancy from iMin through iMax is tried,
                                                        // so a category with iMin 1 and iMax 3 makes three
                                                        // lookups per day.
                                                        for (int iBelegung = Kategorie_Temp.iMin; iBelegung <= Kategorie_Temp.iMax; iBelegung++)
                                                        {
                                                            person = null;
                                                            // Per-person categories keep one Person entry per
                                                            // occupancy count; other price types keep one entry
                                                            // with iAnz -1 that is used for every occupancy.
                                                            // This is the same -1 key that
                                                            // Get_VerfuegbarkeitenUndPreise writes for such
                                                            // categories.
                                                            if (preis.enumPreisArt == global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson)
                                                            {
                                                                person = preis.L_P.FirstOrDefault<Person>(o => (o.iAnz == iBelegung));
                                                            }
                                                            else
                                                            {
                                                                person = preis.L_P.FirstOrDefault<Person>(o => (o.iAnz == -1));
                                                            }
                                                            if ((person != null) && (person.L_PD != null))
                                                            {
                                                                preisDatum = person.L_PD.FirstOrDefault<PreisDatum>(o => (o.Datum.Date == time3.Date));
                                                                if (preisDatum != null)
                                                                {
                                                                    // The main sPreis is the price at the standard
                                                                    // occupancy iStd.
                                                                    if (iBelegung == Kategorie_Temp.iStd)
                                                                    {
                                                                        // "F" formats in the current culture, and replacing
                                                                        // commas with dots gives a dot separator: 89.5 under
                                                                        // a comma culture with two decimals becomes "89,50"
                                                                        // and is sent as "89.50".
                                                                        datum.sPreis = preisDatum.dPreis.ToString("F").Replace(",", ".");
                                                                    }
                                                                    // Only occupancies 1 through 9 have a field in
                                                                    // PreiseProBelegung; a price for a higher occupancy
                                                                    // appears only as sPreis when that occupancy equals
                                                                    // iStd.
                                                                    switch (iBelegung)
                                                                    {
                                                                        case 1:
                                                                            datum.PreiseProBelegung.sPreis1Person = preisDatum.dPreis.ToString("F").Replace(",", ".");
                                                                            break;

                                                                        case 2:
                                                                            datum.PreiseProBelegung.sPreis2Personen = preisDatum.dPreis.ToString("F").Replace(",", ".");
                                                                            break;

                                                                        case 3:
                                                                            datum.PreiseProBelegung.sPreis3Personen = preisDatum.dPreis.ToString("F").Replace(",", ".");
                                                                            break;

                                                                        case 4:
                                                                            datum.PreiseProBelegung.sPreis4Personen = preisDatum.dPreis.ToString("F").Replace(",", ".");
                                                                            break;

                                                                        case 5:
                                                                            datum.PreiseProBelegung.sPreis5Personen = preisDatum.dPreis.ToString("F").Replace(",", ".");
                                                                            break;

                                                                        case 6:
                                                                            datum.PreiseProBelegung.sPreis6Personen = preisDatum.dPreis.ToString("F").Replace(",", ".");
                                                                            break;

                                                                        case 7:
                                                                            datum.PreiseProBelegung.sPreis7Personen = preisDatum.dPreis.ToString("F").Replace(",", ".");
                                                                            break;

                                                                        case 8:
                                                                            datum.PreiseProBelegung.sPreis8Personen = preisDatum.dPreis.ToString("F").Replace(",", ".");
                                                                            break;

                                                                        case 9:
                                                                            datum.PreiseProBelegung.sPreis9Personen = preisDatum.dPreis.ToString("F").Replace(",", ".");
                                                                            break;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            // Departure blocking for the day: bAktiv true gives
                                            // "ON", false gives "OFF", and a day without an entry
                                            // leaves sAbreiseGesperrt unset.
                                            if (abreisetage.L_AbK != null)
                                            {
                                                abreisetageKategorie = abreisetage.L_AbK.FirstOrDefault<AbreisetageKategorie>(o => (o.KId == Kategorie_Temp.Id));
                                                if ((abreisetageKategorie != null) && (abreisetageKategorie.L_A != null))
                                                {
                                                    aktiv = abreisetageKategorie.L_A.FirstOrDefault<Aktiv>(o => (o.Datum.Date == time3.Date));
                                                    if (aktiv != null)
                                                    {
                                                        if (aktiv.bAktiv)
                                                        {
                                                            datum.sAbreiseGesperrt = "ON";
                                                        }
                                                        else
                                                        {
                                                            datum.sAbreiseGesperrt = "OFF";
                                                        }
                                                    }
                                                }
                                            }
                                            // Arrival blocking follows the same rule: "ON" for an
                                            // active entry, "OFF" for an inactive one, nothing for
                                            // a day without an entry.
                                            if (anreisetage.L_AnK != null)
                                            {
                                                anreisetageKategorie = anreisetage.L_AnK.FirstOrDefault<AnreisetageKategorie>(o => (o.KId == Kategorie_Temp.Id));
                                                if ((anreisetageKategorie != null) && (anreisetageKategorie.L_A != null))
                                                {
                                                    aktiv2 = anreisetageKategorie.L_A.FirstOrDefault<Aktiv>(o => (o.Datum.Date == time3.Date));
                                                    if (aktiv2 != null)
                                                    {
                                                        if (aktiv2.bAktiv)
                                                        {
                                                            datum.sAnreiseGesperrt = "ON";
                                                        }
                                                        else
                                                        {
                                                            datum.sAnreiseGesperrt = "OFF";
                                                        }
                                                    }
                                                }
                                            }
                                            // Minimum stay is written as integer text only when
                                            // the category has an entry for this exact day.
                                            if (mindestaufenthalt.L_MK != null)
                                            {
                                                mindestaufenthaltKategorie = mindestaufenthalt.L_MK.FirstOrDefault<MindestaufenthaltKategorie>(o => (o.KId == Kategorie_Temp.Id));
                                                if ((mindestaufenthaltKategorie != null) && (mindestaufenthaltKategorie.L_MD != null))
                                                {
                                                    mindestaufenthaltDatum = mindestaufenthaltKategorie.L_MD.FirstOrDefault<MindestaufenthaltDatum>(o => (o.Datum.Date == time3.Date));
                                                    if (mindestaufenthaltDatum != null)
                                                    {
                                                        datum.sMindestaufenthalt = mindestaufenthaltDatum.iAnz.ToString();
                                                    }
                                                }
                                            }
                                            // Guarantee flags are only produced for iFunktion 3
                                            // with the license, so the function "6" response after
                                            // an update never contains sGarantie.
                                            if (((iFunktion == 3) && flag) && (buchungsgarantie.L_BK != null))
                                            {
                                                buchungsgarantieKategorie = buchungsgarantie.L_BK.FirstOrDefault<BuchungsgarantieKategorie>(o => (o.KId == Kategorie_Temp.Id));
                                                if ((buchungsgarantieKategorie != null) && (buchungsgarantieKategorie.L_A != null))
                                                {
                                                    aktiv3 = buchungsgarantieKategorie.L_A.FirstOrDefault<Aktiv>(o => (o.Datum.Date == time3.Date));
                                                    if (aktiv3 != null)
                                                    {
                                                        if (aktiv3.bAktiv)
                                                        {
                                                            datum.sGarantie = "ON";
                                                        }
                                                        else
                                                        {
                                                            datum.sGarantie = "OFF";
                                                        }
                                                    }
                                                }
                                            }
                                            // The day entry is appended even when empty, so the
                                            // number of Datum entries always equals the number of
                                            // days in the window.
                                            item.List_Datum.Add(datum);
                                            time3 = time3.AddDays(1.0);
                                        }
                                        // A matched category is added even if none of its days
                                        // found data.
                                        obj2.List_Kategorie.Add(item);
                                    }
                                }
                            }
                        }
                    }
                }
                // The built object is serialized as UTF-8 by Get_ResponseXml.
                XmlSerializer serializer = new XmlSerializer(typeof(WebsiteResponseFunktion3Und5.Website));
                return functions.Get_ResponseXml(serializer, obj2, null, "UTF-8");
            }
            catch (Exception exception)
            {
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", base.GetType().ToString(), MethodBase.GetCurrentMethod().Name, exception.Message, exception.StackTrace);
                functions.Write_EmailFehler(sHotelId, base.GetType().ToString(), MethodBase.GetCurrentMethod().Name, exception.Message, exception.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Handles function 5: walks each sent category and its per-day values, collects them into
        /// five lists (availability, prices, minimum stay, arrival and departure blocks), stores
        /// each non-empty list with one Update call per kind, and then returns the
        /// Send_VerfuegbarkeitenUndPreise response for the same categories with iFunktion 5. The
        /// Update calls run only after the loop, so an unknown room returns an error before any of
        /// them runs.
        /// </summary>
        private string Get_VerfuegbarkeitenUndPreise(Website.DatenChannelmanager DatenChannelmanager_Temp, string sHotelId, string sStartDatum, string sLaenge)
        {
            Functions functions = new Functions();
            try
            {
                CDChannelDataFunctions functions2 = new CDChannelDataFunctions();
                VerfuegbarkeitFunctions functions3 = new VerfuegbarkeitFunctions();
                PreisFunctions functions4 = new PreisFunctions();
                MindestaufenthaltFunctions functions5 = new MindestaufenthaltFunctions();
                AnreisetageFunctions functions6 = new AnreisetageFunctions();
                AbreisetageFunctions functions7 = new AbreisetageFunctions();
                List<Verfuegbarkeit> verfuegbarkeitList = new List<Verfuegbarkeit>();
                List<Preis> preisList = new List<Preis>();
                List<Mindestaufenthalt> mindestaufenthaltList = new List<Mindestaufenthalt>();
                List<Anreisetage> anreisetageList = new List<Anreisetage>();
                List<Abreisetage> abreisetageList = new List<Abreisetage>();
                KategorieFunctions functions8 = new KategorieFunctions();
                List<Kategorie> list = functions8.Get_Kategorieliste(sHotelId, false, "");
                if ((DatenChannelmanager_Temp != null) && (DatenChannelmanager_Temp.List_Kategorie != null))
                {
                    // The interface account id for this hotel, used to resolve incoming mapping
                    // codes to the hotel's category ids.
                    Guid g = functions.Get_SchnittstelleAccountId(sHotelId, false, "RateTiger");
                    int num4 = DatenChannelmanager_Temp.List_Kategorie.Count - 1;
                    for (int i = 0; i <= num4; i++)
                    {
                        // The value locals are declared per category, not per day, so a day
                        // lacking availability or price elements reuses the value read for an
                        // earlier day of the same category; minimum stay and arrival and departure
                        // values are only stored for days that carry their own element.
                        Kategorie Kategorie_Temp = null;
                        string sDatumVon = "";
                        string sDatumBis = "";
                        string strMapping = "";
                        Guid gKategorieIdum_Mapping_Schnittstelle = Guid.Empty;
                        string str6 = "";
                        string cta = "";
                        string str8 = "";
                        string sAbreiseGesperrt = "";
                        string str10 = "";
                        string str11 = "";
                        string str12 = "";
                        string str13 = "";
                        string str14 = "";
                        string str15 = "";
                        string str16 = "";
                        string sPreis8Personen = "";
                        string str18 = "";
                        string str19 = "";
                        // A category without a mapping keeps Guid.Empty, and that empty id is what
                        // Check_Kategorie then tests.
                        if (DatenChannelmanager_Temp.List_Kategorie[i].sMapping != null)
                        {
                            strMapping = DatenChannelmanager_Temp.List_Kategorie[i].sMapping;
                            gKategorieIdum_Mapping_Schnittstelle = functions.Get_IdZumMappingIxneDex(sHotelId, strMapping, "RATETIGER", "KATEGORIE_ID", "KATEGORIE", g.ToString());
                            Kategorie_Temp = list.FirstOrDefault<Kategorie>(o => (o.Id == gKategorieIdum_Mapping_Schnittstelle));
                        }
                        // The first category the hotel does not know ends the call with an error
                        // response; earlier categories have only been collected into the lists.
                        if (!functions.Check_Kategorie(sHotelId, gKategorieIdum_Mapping_Schnittstelle))
                        {
                            return functions2.Create_Response("This room (" + strMapping + ") does not exist at this property (" + sHotelId + ")", "1", sHotelId, "RateTiger");
                        }
                        // Without start and length sDatumBis stays empty, and the day loop below,
                        // which requires it, is skipped for this category.
                        if (!string.IsNullOrWhiteSpace(sStartDatum) && !string.IsNullOrWhiteSpace(sLaenge))
                        {
                            // Same MM/dd/yyyy to dd.MM.yyyy rearrangement as in
                            // Send_VerfuegbarkeitenUndPreise; other lengths leave sDatumVon empty.
                            if (sStartDatum.Length == 10)
                            {
                                sDatumVon = sStartDatum.Substring(3, 2) + "." + sStartDatum.Substring(0, 2) + "." + sStartDatum.Substring(6);
                            }
                            // An invalid date or length skips only this category; the other
                            // categories of the request are still processed.
                            if (!functions.Check_Datum(ref sDatumVon) || !functions.Check_Integer(sLaenge))
                            {
                                continue;
                            }
                            // The end is start plus length, exclusive, formatted dd.MM.yyyy for
                            // Check_DatumVergangenheit, which takes both dates by ref; its false
                            // result also skips the category.
                            DateTime time = Convert.ToDateTime(sDatumVon).AddDays(Convert.ToInt32(sLaenge));
                            sDatumBis = time.ToString("dd.MM.yyyy");
                            if (!functions.Check_DatumVergangenheit(ref sDatumVon, ref sDatumBis))
                            {
                                continue;
                            }
                        }
                        // Day values are tied to dates by position: entry j is applied to start
                        // plus j days, not to any date inside the entry.
                        if ((DatenChannelmanager_Temp.List_Kategorie[i].List_Datum != null) && !string.IsNullOrWhiteSpace(sDatumBis))
                        {
                            DateTime datumBis = Convert.ToDateTime(sDatumBis);
                            int num8 = DatenChannelmanager_Temp.List_Kategorie[i].List_Datum.Count - 1;
                            for (int j = 0; j <= num8; j++)
                            {
                                // The loop stops at the end date, so surplus entries are ignored:
                                // length 3 with five entries uses only the first three.
                                DateTime datumTag = Convert.ToDateTime(sDatumVon).AddDays(j);
                                if (datumTag.Date >= datumBis.Date)
                                {
                                    break;
                                }
                                // The dd.MM.yyyy text is passed as both from and to date in the
                                // Add calls, so each collected entry covers a single day.
                                string str21 = datumTag.ToString("dd.MM.yyyy");
                                if (DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].sAbreiseGesperrt != null)
                                {
                                    sAbreiseGesperrt = DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].sAbreiseGesperrt;
                                }
                                if (DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].sAnreiseGesperrt != null)
                                {
                                    str8 = DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].sAnreiseGesperrt;
                                }
                                if (DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].sMindestaufenthalt != null)
                                {
                                    str10 = DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].sMindestaufenthalt;
                                }
                                if (DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].sPreis != null)
                                {
                                    str6 = DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].sPreis;
                                }
                                if (DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].sVerfuegbarkeit != null)
                                {
                                    cta = DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].sVerfuegbarkeit;
                                }
                                // Per-occupancy values are only read for per-person categories.
                                if ((DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].RoomRateByOccupancy != null) && (Kategorie_Temp.enumPreisArt == global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson))
                                {
                                    if (DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].RoomRateByOccupancy.sPreis1Person != null)
                                    {
                                        str11 = DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].RoomRateByOccupancy.sPreis1Person;
                                    }
                                    if (DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].RoomRateByOccupancy.sPreis2Personen != null)
                                    {
                                        str12 = DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].RoomRateByOccupancy.sPreis2Personen;
                                    }
                                    if (DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].RoomRateByOccupancy.sPreis3Personen != null)
                                    {
                                        str13 = DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].RoomRateByOccupancy.sPreis3Personen;
                                    }
                                    if (DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].RoomRateByOccupancy.sPreis4Personen != null)
                                    {
                                        str14 = DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].RoomRateByOccupancy.sPreis4Personen;
                                    }
                                    if (DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].RoomRateByOccupancy.sPreis5Personen != null)
                                    {
                                        str15 = DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].RoomRateByOccupancy.sPreis5Personen;
                                    }
                                    if (DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].RoomRateByOccupancy.sPreis6Personen != null)
                                    {
                                        str16 = DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].RoomRateByOccupancy.sPreis6Personen;
                                    }
                                    if (DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].RoomRateByOccupancy.sPreis7Personen != null)
                                    {
                                        str18 = DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].RoomRateByOccupancy.sPreis7Personen;
                                    }
                                    if (DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].RoomRateByOccupancy.sPreis8Personen != null)
                                    {
                                        sPreis8Personen = DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].RoomRateByOccupancy.sPreis8Personen;
                                    }
                                    if (DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].RoomRateByOccupancy.sPreis9Personen != null)
                                    {
                                        str19 = DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].RoomRateByOccupancy.sPreis9Personen;
                                    }
                                }
                                // Availability is collected only when its text is an integer.
                                if (functions.Check_Integer(cta))
                                {
                                    functions3.Add_VerfuegbarkeitZurListe(ref verfuegbarkeitList, gKategorieIdum_Mapping_Schnittstelle, str21, str21, cta, true, true, true, true, true, true, true);
                                }
                                // Three price cases: a per-person category with an occupancy block
                                // adds one entry per non-empty occupancy 1 through 9, passing the
                                // occupancy as text; a per-person category without a block writes
                                // the single sPreis value to occupancies 1 through 9; any other
                                // price type adds one entry with occupancy "-1", the key
                                // Send_VerfuegbarkeitenUndPreise reads for such categories.
                                if ((DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].RoomRateByOccupancy != null) && (Kategorie_Temp.enumPreisArt == global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson))
                                {
                                    if (!string.IsNullOrWhiteSpace(str11))
                                    {
                                        functions4.Add_PreisZurListe(ref preisList, gKategorieIdum_Mapping_Schnittstelle, str21, str21, str11, "0", "0", "1", sHotelId, true, true, true, true, true, true, true);
                                    }
                                    if (!string.IsNullOrWhiteSpace(str12))
                                    {
                                        functions4.Add_PreisZurListe(ref preisList, gKategorieIdum_Mapping_Schnittstelle, str21, str21, str12, "0", "0", "2", sHotelId, true, true, true, true, true, true, true);
                                    }
                                    if (!string.IsNullOrWhiteSpace(str13))
                                    {
                                        functions4.Add_PreisZurListe(ref preisList, gKategorieIdum_Mapping_Schnittstelle, str21, str21, str13, "0", "0", "3", sHotelId, true, true, true, true, true, true, true);
                                    }
                                    if (!string.IsNullOrWhiteSpace(str14))
                                    {
                                        functions4.Add_PreisZurListe(ref preisList, gKategorieIdum_Mapping_Schnittstelle, str21, str21, str14, "0", "0", "4", sHotelId, true, true, true, true, true, true, true);
                                    }
                                    if (!string.IsNullOrWhiteSpace(str15))
                                    {
                                        functions4.Add_PreisZurListe(ref preisList, gKategorieIdum_Mapping_Schnittstelle, str21, str21, str15, "0", "0", "5", sHotelId, true, true, true, true, true, true, true);
                                    }
                                    if (!string.IsNullOrWhiteSpace(str16))
                                    {
                                        functions4.Add_PreisZurListe(ref preisList, gKategorieIdum_Mapping_Schnittstelle, str21, str21, str16, "0", "0", "6", sHotelId, true, true, true, true, true, true, true);
                                    }
                                    if (!string.IsNullOrWhiteSpace(str18))
                                    {
                                        functions4.Add_PreisZurListe(ref preisList, gKategorieIdum_Mapping_Schnittstelle, str21, str21, str18, "0", "0", "7", sHotelId, true, true, true, true, true, true, true);
                                    }
                                    if (!string.IsNullOrWhiteSpace(sPreis8Personen))
                                    {
                                        functions4.Add_PreisZurListe(ref preisList, gKategorieIdum_Mapping_Schnittstelle, str21, str21, sPreis8Personen, "0", "0", "8", sHotelId, true, true, true, true, true, true, true);
                                    }
                                    if (!string.IsNullOrWhiteSpace(str19))
                                    {
                                        functions4.Add_PreisZurListe(ref preisList, gKategorieIdum_Mapping_Schnittstelle, str21, str21, str19, "0", "0", "9", sHotelId, true, true, true, true, true, true, true);
                                    }
                                }
                                else if (Kategorie_Temp.enumPreisArt == global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson)
                                {
                                    for (int k = 1; k <= 9; k++)
                                    {
                                        functions4.Add_PreisZurListe(ref preisList, gKategorieIdum_Mapping_Schnittstelle, str21, str21, str6, "0", "0", k.ToString(), sHotelId, true, true, true, true, true, true, true);
                                    }
                                }
                                else
                                {
                                    functions4.Add_PreisZurListe(ref preisList, gKategorieIdum_Mapping_Schnittstelle, str21, str21, str6, "0", "0", "-1", sHotelId, true, true, true, true, true, true, true);
                                }
                                // Minimum stay is collected only when the day has its own element
                                // and the value passes Check_Integer.
                                if ((DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].sMindestaufenthalt != null) && functions.Check_Integer(str10))
                                {
                                    functions5.Add_MindestaufenthaltZurListe(ref mindestaufenthaltList, gKategorieIdum_Mapping_Schnittstelle, str21, str21, str10, true, true, true, true, true, true, true);
                                }
                                // Departure and arrival values are passed on as received, only for
                                // days that carry the element.
                                if (DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].sAbreiseGesperrt != null)
                                {
                                    functions7.Add_AbreisetageZurListe(ref abreisetageList, gKategorieIdum_Mapping_Schnittstelle, str21, str21, sAbreiseGesperrt, true, true, true, true, true, true, true);
                                }
                                if (DatenChannelmanager_Temp.List_Kategorie[i].List_Datum[j].sAnreiseGesperrt != null)
                                {
                                    functions6.Add_AnreisetageZurListe(ref anreisetageList, gKategorieIdum_Mapping_Schnittstelle, str21, str21, str8, true, true, true, true, true, true, true);
                                }
                            }
                        }
                    }
                }
                // str23 gathers one message per failed Update, each ending in ", ".
                string str23 = "";
                // Each kind is saved only when its list has entries, so an update containing only
                // prices makes just the price call; the calls run in this order and a failure does
                // not stop the later ones.
                if ((verfuegbarkeitList.Count > 0) && !functions3.Update_Verfuegbarkeit(verfuegbarkeitList, sHotelId, "RateTiger"))
                {
                    str23 = "Error when saving availabilities, ";
                }
                if ((preisList.Count > 0) && !functions4.Update_Preise(preisList, sHotelId, "RateTiger"))
                {
                    str23 = str23 + "Error when saving prices, ";
                }
                if ((mindestaufenthaltList.Count > 0) && !functions5.Update_Mindestaufenthalt(mindestaufenthaltList, sHotelId, "RateTiger"))
                {
                    str23 = str23 + "Error when saving MinLOS, ";
                }
                if ((anreisetageList.Count > 0) && !functions6.Update_Anreisetage(anreisetageList, sHotelId, "RateTiger"))
                {
                    str23 = str23 + "Error when saving CTA, ";
                }
                if ((abreisetageList.Count > 0) && !functions7.Update_Abreisetage(abreisetageList, sHotelId, "RateTiger"))
                {
                    str23 = str23 + "Error when saving CTD, ";
                }
                // The trailing ", " is cut, so two failures give "Error when saving
                // availabilities, Error when saving prices". Any failure returns only this error
                // response, not the echo of stored values.
                if (!string.IsNullOrWhiteSpace(str23))
                {
                    str23 = str23.Substring(0, str23.Length - 2);
                    return functions2.Create_Response(str23, "1", sHotelId, "RateTiger");
                }
                // The original sStartDatum text is passed rather than the converted sDatumVon,
                // because Send_VerfuegbarkeitenUndPreise converts it itself and echoes the text as
                // sent.
                return this.Send_VerfuegbarkeitenUndPreise(DatenChannelmanager_Temp.List_Kategorie, sHotelId, sStartDatum, sLaenge, 5, "RateTiger");
            }
            catch (Exception exception)
            {
                // Logs to the protocol and by e-mail, then rethrows so the exception reaches
                // Get_Daten, which logs it again before rethrowing.
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", base.GetType().ToString(), MethodBase.GetCurrentMethod().Name, exception.Message, exception.StackTrace);
                functions.Write_EmailFehler(sHotelId, base.GetType().ToString(), MethodBase.GetCurrentMethod().Name, exception.Message, exception.StackTrace);
                throw;
            }
        }
    }
}
