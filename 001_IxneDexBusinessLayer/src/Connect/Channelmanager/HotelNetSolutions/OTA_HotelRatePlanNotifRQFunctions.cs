/*
 * Builds hotel price messages in the OTA_HotelRatePlanNotifRQ format for a channel-manager
 * connection and posts them as XML. Two paths lead in. A full sync walks every mapped category day
 * by day over three calendar years and sends one request per category and year. A change sync
 * turns rows of a change table into one request and then marks those rows as sent. Both paths need
 * a valid hotel id and a connection whose active and price flags are set. Both use Check_Daten to
 * merge neighbouring days that have equal amounts into one date range, and they mask the message
 * password before anything is logged or mailed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.HotelNetSolutions
{
    /// <summary>
    /// The class keeps no fields. Every method creates its own helper objects, so one instance can
    /// serve any hotel and separate calls do not affect each other.
    /// </summary>
    public class OTA_HotelRatePlanNotifRQFunctions
    {
        #region Send_DatenKomplett
        /// <summary>
        /// Sends the complete price list for one hotel. For each mapped category and each of three
        /// calendar years it builds and posts a separate request, so a hotel with four mapped
        /// categories gives twelve requests. An exception is logged, mailed and rethrown, and
        /// requests that already went out stay sent.
        /// </summary>
        public void Send_DatenKomplett(string sHotelId)
        {
            // Created before the try block so that the catch handler can use the same helper for
            // logging and mail.
            Functions Functions_Temp = new Functions();
            try
            {
                string sRequestXml = "";
                string sResponseXml = "";
                Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.HotelNetSolutionsFunctions HotelNetSolutionsFunctions_Temp = new Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.HotelNetSolutionsFunctions();
                Admin.Konfiguration.KategorieFunctions KategorieFunctions_Temp = new Admin.Konfiguration.KategorieFunctions();
                Admin.Preise.PreiseFunctions PreiseFunctions_Temp = new Admin.Preise.PreiseFunctions();
                Admin.Konfiguration.AllgemeinFunctions AllgemeinFunctions_Temp = new Admin.Konfiguration.AllgemeinFunctions();
                Admin.Konfiguration.KinderpreisstufenFunctions KinderpreisstufenFunctions_Temp = new Admin.Konfiguration.KinderpreisstufenFunctions();
                // The connection settings supply the message password, the connection Id used in
                // the mapping lookups, the surcharge and the active and price flags checked below.
                Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.HotelNetSolutions HotelNetSolutions_Temp = HotelNetSolutionsFunctions_Temp.Get_HotelNetSolutions(sHotelId, "Connect");
                // The currency and the hotel's child price tiers are loaded once here and passed
                // unchanged into every Get_Preis call for every category, year and day.
                Admin.Konfiguration.Allgemein.EnumWaehrung enumWaehrung = AllgemeinFunctions_Temp.Get_Waehrung(sHotelId);
                List<Admin.Konfiguration.Kinderpreisstufen> List_Kinderpreisstufen = KinderpreisstufenFunctions_Temp.Get_Kinderpreisstufenliste(sHotelId);
                // Nothing is sent and no error is raised unless the hotel id passes the check and
                // the connection is both active and enabled for prices. The settings above are
                // loaded even when this check fails.
                if (Functions_Temp.Check_HotelId(sHotelId)
                    && HotelNetSolutions_Temp.bAktiv
                    && HotelNetSolutions_Temp.bPreise)
                {
                    List<Admin.Konfiguration.Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                    for (int iKategorie = 0; iKategorie < List_Kategorie.Count; iKategorie++)
                    {
                        // Two lookups run per category. The room code (KATEGORIE_ID) becomes the
                        // InvCode of the sellable product and of every rate, and the rate code
                        // (RATE_KATEGORIE_ID) becomes the RatePlanCode.
                        string sMapping = Functions_Temp.Get_MappingSystem(sHotelId, List_Kategorie[iKategorie].Id, List_Kategorie[iKategorie].sMapping, "HOTELNETSOLUTIONS", "KATEGORIE_ID", HotelNetSolutions_Temp.Id.ToString());
                        string sMappingRate = Functions_Temp.Get_MappingSystem(sHotelId, List_Kategorie[iKategorie].Id, List_Kategorie[iKategorie].sMapping, "HOTELNETSOLUTIONS", "RATE_KATEGORIE_ID", HotelNetSolutions_Temp.Id.ToString());
                        // A category is sent only when both lookups return something other than
                        // the category's own sMapping, which each lookup receives as an argument.
                        // A category with only one of the two mappings is skipped entirely.
                        if (sMapping != List_Kategorie[iKategorie].sMapping
                            && sMappingRate != List_Kategorie[iKategorie].sMapping)
                        {
                            // Runs for the current year, the next year and the year after. That is
                            // exactly three passes, because AddYears(2).Year is always two more
                            // than the current year.
                            for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                            {
                                // Each year gets a fresh message, so requests never share rate
                                // plans. The timestamp uses the round-trip "o" format in UTC, the
                                // requestor id is fixed, the password comes from the connection
                                // settings, and the hotel code is the internal hotel id.
                                OTA_HotelRatePlanNotifRQ.Preise OTA_HotelRatePlanNotifRQ_Temp = new OTA_HotelRatePlanNotifRQ.Preise
                                                                                                    {
                                                                                                        sTimeStamp = DateTime.UtcNow.ToString("o"),
                                                                                                        sTarget = "Production",
                                                                                                        sVersion = "1.0",
                                                                                                        POS = new OTA_HotelRatePlanNotifRQ.POS
                                                                                                        {
                                                                                                            Source = new OTA_HotelRatePlanNotifRQ.Source
                                                                                                            {
                                                                                                                RequestorID = new OTA_HotelRatePlanNotifRQ.RequestorID
                                                                                                                {
                                                                                                                    sID = "Hotline",
                                                                                                                    sMessagePassword = HotelNetSolutions_Temp.sMessagePasswort
                                                                                                                }
                                                                                                            }
                                                                                                        },
                                                                                                        RatePlans = new OTA_HotelRatePlanNotifRQ.RatePlans
                                                                                                        {
                                                                                                            sHotelCode = sHotelId
                                                                                                        }
                                                                                                    };
                                // Each message carries exactly one rate plan and one sellable
                                // product, both keyed by this category's two mapping codes.
                                OTA_HotelRatePlanNotifRQ.RatePlan RatePlan_Temp = new OTA_HotelRatePlanNotifRQ.RatePlan
                                                                                      {
                                                                                          sRatePlanCode = sMappingRate
                                                                                      };
                                OTA_HotelRatePlanNotifRQ.SellableProduct SellableProduct_Temp = new OTA_HotelRatePlanNotifRQ.SellableProduct
                                                                                                    {
                                                                                                        sInvCode = sMapping,
                                                                                                        sInvType = "Room"
                                                                                                    };
                                // A placeholder only: the first day of the loop replaces it before
                                // it is ever compared or added.
                                OTA_HotelRatePlanNotifRQ.Rate Rate_Temp = new OTA_HotelRatePlanNotifRQ.Rate();


                                // The current year starts today and later years start on 1
                                // January, so past days of the current year are never sent. Run on
                                // 15 March, the first pass covers 15 March to 31 December and the
                                // next two passes cover full years.
                                DateTime dt = DateTime.Now;
                                if (iJahr != DateTime.Now.Year)
                                {
                                    dt = new DateTime(iJahr, 1, 1);
                                }

                                // Loaded again on every pass, which means once per category and
                                // year. A null list or a missing category entry leaves every rate
                                // of that pass without amounts.
                                Admin.Preise.Preisliste Preisliste_Temp = PreiseFunctions_Temp.Get_Preiseliste(sHotelId, "Connect", iJahr);

                                // Walks each day up to and including 31 December. It keeps one
                                // open run in Rate_Temp and compares every new day against it, so
                                // days with identical amounts become a single date range.
                                for (System.DateTime dtDay = dt.Date; dtDay.Date <= new DateTime(iJahr, 12, 31); dtDay = dtDay.AddDays(1))
                                {
                                    {
                                        // Every day first becomes a one-day rate whose start and
                                        // end are both that day. Get_Preis then appends its
                                        // amounts, and the branches below either merge this rate
                                        // into the open run or start a new run with it.
                                        OTA_HotelRatePlanNotifRQ.Rate Rate_Temp2 = new OTA_HotelRatePlanNotifRQ.Rate
                                                                                {
                                                                                    sStart = dtDay.ToString("yyyy-MM-dd"),
                                                                                    sEnd = dtDay.ToString("yyyy-MM-dd"),
                                                                                    sInvCode = sMapping
                                                                                };

                                        Get_Preis(ref Rate_Temp2, Preisliste_Temp, List_Kinderpreisstufen, List_Kategorie[iKategorie].Id, dtDay, List_Kategorie[iKategorie].iMin, List_Kategorie[iKategorie].iMax, sHotelId, enumWaehrung, HotelNetSolutions_Temp);

                                        // The first day of the pass opens the run. If that first
                                        // day is already 31 December, the loop has no later day,
                                        // so the run is added at once.
                                        if (dtDay == dt.Date)
                                        {
                                            Rate_Temp = Rate_Temp2;
                                            if (dtDay == new DateTime(iJahr, 12, 31))
                                            {
                                                RatePlan_Temp.List_Rate.Add(Rate_Temp);
                                            }
                                        }
                                        else if (dtDay == new DateTime(iJahr, 12, 31))
                                        {
                                            // On the last day the run must always be written. When
                                            // the amounts match, the run is stretched to 31
                                            // December and added. Otherwise the open run and a
                                            // separate one-day rate for 31 December are both
                                            // added.
                                            if (Check_Daten(sHotelId, Rate_Temp, Rate_Temp2))
                                            {
                                                Rate_Temp.sEnd = dtDay.ToString("yyyy-MM-dd");
                                                RatePlan_Temp.List_Rate.Add(Rate_Temp);
                                            }
                                            else
                                            {
                                                RatePlan_Temp.List_Rate.Add(Rate_Temp);
                                                RatePlan_Temp.List_Rate.Add(Rate_Temp2);
                                            }
                                        }
                                        else
                                        {
                                            // Middle days either stretch the open run or close it.
                                            // With prices 80, 80, 80, 90 on 1 to 4 January, the
                                            // first three days merge into one rate from 1 to 3
                                            // January, and on 4 January that rate is added and a
                                            // new run starts with the 90 rate.
                                            if (Check_Daten(sHotelId, Rate_Temp, Rate_Temp2))
                                            {
                                                Rate_Temp.sEnd = dtDay.ToString("yyyy-MM-dd");
                                            }
                                            else
                                            {
                                                RatePlan_Temp.List_Rate.Add(Rate_Temp);
                                                Rate_Temp = Rate_Temp2;
                                            }
                                        }
                                    }
                                }
                                // The sellable product and the rate plan are attached only after
                                // the day loop, so the message holds the finished list of merged
                                // rates.
                                RatePlan_Temp.List_SellableProduct.Add(SellableProduct_Temp);
                                OTA_HotelRatePlanNotifRQ_Temp.RatePlans.List_RatePlan.Add(RatePlan_Temp);

                                // An empty prefix mapped to an empty namespace stops XmlSerializer
                                // from writing its default xsi and xsd namespace declarations on
                                // the root element.
                                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                                ns.Add(string.Empty, string.Empty);
                                XmlSerializer serializer = new XmlSerializer(typeof(OTA_HotelRatePlanNotifRQ.Preise));
                                // Turns the message into text using the serializer, the namespaces
                                // and UTF-8. The result is kept because it is both sent and
                                // logged.
                                sRequestXml = Functions_Temp.Get_ResponseXml(serializer, OTA_HotelRatePlanNotifRQ_Temp, ns, "UTF-8");

                                // Posts the serialized text as text/xml with POST, dropping its
                                // first 39 characters. The response text is kept for logging and
                                // for the check below.
                                sResponseXml = Functions_Temp.Send_Request("https://cbooking.de/xml/Hotline/service.aspx", sRequestXml.Substring(39), "", "", "text/xml", false, null, "POST", "", null, false, "");
                                // The request is logged with every occurrence of the password
                                // masked, and the response is logged as received.
                                Functions_Temp.Write_ProtokollWebservice("Connect", Get_XmlOhnePasswort(sRequestXml, HotelNetSolutions_Temp.sMessagePasswort), "OTA_HotelRatePlanNotifRQ", "https://cbooking.de/xml/Hotline/service.aspx Request", sHotelId, "HotelNetSolutions", null, null);
                                Functions_Temp.Write_ProtokollWebservice("Connect", sResponseXml, "OTA_HotelRatePlanNotifRQ", "https://cbooking.de/xml/Hotline/service.aspx Response", sHotelId, "HotelNetSolutions", null, null);
                                // An empty or whitespace response triggers neither a mail nor any
                                // other action. A non-empty one counts as success only when it
                                // contains "SUCCESS" and does not contain "ERROR", compared
                                // case-insensitively through ToUpper. A response containing both
                                // words counts as a failure.
                                if (!String.IsNullOrWhiteSpace(sResponseXml))
                                {
                                    if (sResponseXml.ToUpper().Contains("SUCCESS")
                                        &&
                                        !sResponseXml.ToUpper().Contains("ERROR"))
                                    {
                                    }
                                    else
                                    {
                                        // The support mail gets the masked request and the raw
                                        // response. The loop then goes on with the next year and
                                        // category, so one failed request does not stop the rest.
                                        Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, Get_XmlOhnePasswort(sRequestXml, HotelNetSolutions_Temp.sMessagePasswort), sResponseXml, "HotelNetSolutions", "");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors thrown by Get_Preis were already logged and mailed there, so they are
                // logged and mailed a second time here before the rethrow reaches the caller.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns true when two rates carry the same amount entries. It compares only the amount
        /// lists, never dates or InvCode, so callers must make sure the two rates are neighbours
        /// for the same room. Both callers use true to merge the ranges.
        /// </summary>
        private bool Check_Daten(string sHotelId, OTA_HotelRatePlanNotifRQ.Rate Rate_Alt, OTA_HotelRatePlanNotifRQ.Rate Rate_Neu)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                // When either list is null the comparison is skipped and the result is true. A
                // rate without a list therefore matches any other rate.
                if (Rate_Alt.List_BaseByGuestAmt != null
                    && Rate_Neu.List_BaseByGuestAmt != null)
                {
                    // Different counts always mean different prices, for example two occupancies
                    // priced on one day and three on the next.
                    if (Rate_Alt.List_BaseByGuestAmt.Count != Rate_Neu.List_BaseByGuestAmt.Count)
                    {
                        return false;
                    }
                    for (int i = 0; i < Rate_Alt.List_BaseByGuestAmt.Count; i++)
                    {
                        if (Rate_Neu.List_BaseByGuestAmt.Count > i)
                        {
                            // Entries are compared by position, so equal prices in a different
                            // order count as different. Amounts are exact whole numbers after
                            // Math.Round, so equal prices produce equal doubles.
                            if (Rate_Alt.List_BaseByGuestAmt[i].dAmountAfterTax != Rate_Neu.List_BaseByGuestAmt[i].dAmountAfterTax)
                            {
                                return false;
                            }
                            if (Rate_Alt.List_BaseByGuestAmt[i].iDecimalPlaces != Rate_Neu.List_BaseByGuestAmt[i].iDecimalPlaces)
                            {
                                return false;
                            }
                            // String fields are compared ordinally with ==, so two null values
                            // count as equal and null never equals an empty string.
                            if (Rate_Alt.List_BaseByGuestAmt[i].sAgeQualifyingCode != Rate_Neu.List_BaseByGuestAmt[i].sAgeQualifyingCode)
                            {
                                return false;
                            }
                            if (Rate_Alt.List_BaseByGuestAmt[i].sCurrencyCode != Rate_Neu.List_BaseByGuestAmt[i].sCurrencyCode)
                            {
                                return false;
                            }
                            if (Rate_Alt.List_BaseByGuestAmt[i].sNumberOfGuests != Rate_Neu.List_BaseByGuestAmt[i].sNumberOfGuests)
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
            catch (Exception ex)
            {
                // Unlike the other methods, this one only logs without sending a mail, and it
                // returns false. A failed comparison therefore keeps two rates apart instead of
                // merging them.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Appends to Rate_Temp.List_BaseByGuestAmt the adult or per-occupancy amounts and the
        /// child tier amounts for one category on one day. Any part whose data is missing is
        /// skipped silently, so a day without prices yields a rate with no amounts. Exceptions are
        /// logged, mailed and rethrown.
        /// </summary>
        private void Get_Preis(ref OTA_HotelRatePlanNotifRQ.Rate Rate_Temp, Admin.Preise.Preisliste Preisliste_Temp, List<Admin.Konfiguration.Kinderpreisstufen> List_Kinderpreisstufen, Guid KategorieId, DateTime DateTime_Temp, int iBelegungMin, int iBelegungMax, string sHotelId, Admin.Konfiguration.Allgemein.EnumWaehrung enumWaehrung, Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.HotelNetSolutions HotelNetSolutions_Temp)
        {
            try
            {
                if (Preisliste_Temp != null
                   && Preisliste_Temp.L_P != null)
                {
                    // Only the first price entry whose KId equals the category id is used.
                    Admin.Preise.Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == KategorieId);
                    if (Preise_Temp != null)
                    {
                        if (Preise_Temp.L_P != null)
                        {
                            // Per-person pricing: for each occupancy from iBelegungMin to
                            // iBelegungMax it looks up the entry with that person count and that
                            // day's price. Each hit adds one amount. A missing occupancy or day
                            // adds nothing, and a minimum above the maximum adds nothing at all.
                            if (Preise_Temp.enumPreisArt == global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson)
                            {
                                for (int iBelegung = iBelegungMin; iBelegung <= iBelegungMax; iBelegung++)
                                {
                                    Admin.Preise.Person Person_Temp = Preise_Temp.L_P.FirstOrDefault(o => o.iAnz == iBelegung);
                                    if (Person_Temp != null)
                                    {
                                        if (Person_Temp.L_PD != null)
                                        {
                                            Admin.Preise.PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                            if (PreisDatum_Temp != null)
                                            {
                                                double dPreis = PreisDatum_Temp.dPreis;
                                                // The surcharge applies only when both the surcharge
                                                // and the price are positive, so a zero price stays
                                                // zero. With a price of 80 and a surcharge of 5,
                                                // Betrag gives 85, while the other type adds 5
                                                // percent: 80 + 80 / 100 * 5 = 84.
                                                if (HotelNetSolutions_Temp.dAufpreis > 0 && dPreis > 0)
                                                {
                                                    if (HotelNetSolutions_Temp.enumPreisart == EnumPreisart.Betrag)
                                                    {
                                                        dPreis = dPreis + HotelNetSolutions_Temp.dAufpreis;
                                                    }
                                                    else
                                                    {
                                                        dPreis = dPreis + (dPreis / 100.00 * HotelNetSolutions_Temp.dAufpreis);
                                                    }
                                                }
                                                // The amount is sent as price × 100 with
                                                // DecimalPlaces 2, so 84.50 becomes 8450. Math.Round
                                                // rounds an exact half to the even whole number by
                                                // default.
                                                OTA_HotelRatePlanNotifRQ.BaseByGuestAmt BaseByGuestAmt_Temp = new OTA_HotelRatePlanNotifRQ.BaseByGuestAmt
                                                {
                                                    dAmountAfterTax = Math.Round(dPreis * 100),
                                                    sNumberOfGuests = iBelegung.ToString(),
                                                    iDecimalPlaces = 2,
                                                    sAgeQualifyingCode = "10"
                                                };
                                                // Only these four currencies set a code. Any other
                                                // currency value leaves sCurrencyCode unset in this
                                                // method.
                                                switch (enumWaehrung)
                                                {
                                                    case Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                                                        BaseByGuestAmt_Temp.sCurrencyCode = "EUR";
                                                        break;
                                                    case Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                                                        BaseByGuestAmt_Temp.sCurrencyCode = "USD";
                                                        break;
                                                    case Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                                                        BaseByGuestAmt_Temp.sCurrencyCode = "GBP";
                                                        break;
                                                    case Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                                                        BaseByGuestAmt_Temp.sCurrencyCode = "CHF";
                                                        break;
                                                }
                                                // Amounts are appended in ascending occupancy order.
                                                // Check_Daten compares by position, so that order
                                                // has to stay the same across days for them to
                                                // merge.
                                                Rate_Temp.List_BaseByGuestAmt.Add(BaseByGuestAmt_Temp);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Every other price type reads one price stored under person count
                                // -1 and repeats it once per occupancy from minimum to maximum.
                                // With a minimum of 1 and a maximum of 3 it adds three identical
                                // amounts, without a guest count or age code.
                                Admin.Preise.Person Person_Temp = Preise_Temp.L_P.FirstOrDefault(o => o.iAnz == -1);
                                if (Person_Temp != null)
                                {
                                    if (Person_Temp.L_PD != null)
                                    {
                                        Admin.Preise.PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                        if (PreisDatum_Temp != null)
                                        {
                                            double dPreis = PreisDatum_Temp.dPreis;
                                            if (HotelNetSolutions_Temp.dAufpreis > 0 && dPreis > 0)
                                            {
                                                if (HotelNetSolutions_Temp.enumPreisart == EnumPreisart.Betrag)
                                                {
                                                    dPreis = dPreis + HotelNetSolutions_Temp.dAufpreis;
                                                }
                                                else
                                                {
                                                    dPreis = dPreis + (dPreis / 100.00 * HotelNetSolutions_Temp.dAufpreis);
                                                }
                                            }
                                            for (int iBelegung = iBelegungMin; iBelegung <= iBelegungMax; iBelegung++)
                                            {
                                                OTA_HotelRatePlanNotifRQ.BaseByGuestAmt BaseByGuestAmt_Temp = new OTA_HotelRatePlanNotifRQ.BaseByGuestAmt
                                                {
                                                    dAmountAfterTax = Math.Round(dPreis * 100),
                                                    iDecimalPlaces = 2
                                                };
                                                switch (enumWaehrung)
                                                {
                                                    case Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                                                        BaseByGuestAmt_Temp.sCurrencyCode = "EUR";
                                                        break;
                                                    case Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                                                        BaseByGuestAmt_Temp.sCurrencyCode = "USD";
                                                        break;
                                                    case Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                                                        BaseByGuestAmt_Temp.sCurrencyCode = "GBP";
                                                        break;
                                                    case Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                                                        BaseByGuestAmt_Temp.sCurrencyCode = "CHF";
                                                        break;
                                                }
                                                Rate_Temp.List_BaseByGuestAmt.Add(BaseByGuestAmt_Temp);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Child prices are added for both price types, and even when the adult
                        // list L_P is null. The hotel's tier list sets the order, and each tier
                        // that has an entry and a price for the day adds one amount for one guest.
                        if (Preise_Temp.L_Kps != null)
                        {
                            for (int iKinderpreisstufe = 0; iKinderpreisstufe < List_Kinderpreisstufen.Count; iKinderpreisstufe++)
                            {
                                Admin.Preise.Kinderpreisstufe Kinderpreisstufe_Temp = Preise_Temp.L_Kps.FirstOrDefault(o => o.KId == List_Kinderpreisstufen[iKinderpreisstufe].Id);
                                if (Kinderpreisstufe_Temp != null)
                                {
                                    if (Kinderpreisstufe_Temp.L_PD != null)
                                    {
                                        Admin.Preise.PreisDatum PreisDatum_Temp = Kinderpreisstufe_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                        if (PreisDatum_Temp != null)
                                        {
                                            double dPreis = PreisDatum_Temp.dPreis;
                                            if (HotelNetSolutions_Temp.dAufpreis > 0 && dPreis > 0)
                                            {
                                                if (HotelNetSolutions_Temp.enumPreisart == EnumPreisart.Betrag)
                                                {
                                                    dPreis = dPreis + HotelNetSolutions_Temp.dAufpreis;
                                                }
                                                else
                                                {
                                                    dPreis = dPreis + (dPreis / 100.00 * HotelNetSolutions_Temp.dAufpreis);
                                                }
                                            }
                                            OTA_HotelRatePlanNotifRQ.BaseByGuestAmt BaseByGuestAmt_Temp = new OTA_HotelRatePlanNotifRQ.BaseByGuestAmt
                                            {
                                                dAmountAfterTax = Math.Round(dPreis * 100),
                                                sNumberOfGuests = "1",
                                                iDecimalPlaces = 2
                                            };
                                            // Tiers flagged bZusZurMaxBelegung always get code
                                            // "14". Other tiers get a code from their upper age
                                            // iBis: up to 2 gives "3", 3 to 10 gives "18", 11 to
                                            // 12 gives "4", 13 to 17 gives "5", 18 to 21 gives
                                            // "6", and anything above gives "9". A tier with iBis
                                            // 6 therefore gets "18".
                                            if (List_Kinderpreisstufen[iKinderpreisstufe].bZusZurMaxBelegung)
                                            {
                                                BaseByGuestAmt_Temp.sAgeQualifyingCode = "14";
                                            }
                                            else
                                            {
                                                if (List_Kinderpreisstufen[iKinderpreisstufe].iBis <= 2)
                                                {
                                                    BaseByGuestAmt_Temp.sAgeQualifyingCode = "3";
                                                }
                                                else if (List_Kinderpreisstufen[iKinderpreisstufe].iBis <= 10)
                                                {
                                                    BaseByGuestAmt_Temp.sAgeQualifyingCode = "18";
                                                }
                                                else if (List_Kinderpreisstufen[iKinderpreisstufe].iBis <= 12)
                                                {
                                                    BaseByGuestAmt_Temp.sAgeQualifyingCode = "4";
                                                }
                                                else if (List_Kinderpreisstufen[iKinderpreisstufe].iBis <= 17)
                                                {
                                                    BaseByGuestAmt_Temp.sAgeQualifyingCode = "5";
                                                }
                                                else if (List_Kinderpreisstufen[iKinderpreisstufe].iBis <= 21)
                                                {
                                                    BaseByGuestAmt_Temp.sAgeQualifyingCode = "6";
                                                }
                                                else
                                                {
                                                    BaseByGuestAmt_Temp.sAgeQualifyingCode = "9";
                                                }
                                            }
                                            switch (enumWaehrung)
                                            {
                                                case Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                                                    BaseByGuestAmt_Temp.sCurrencyCode = "EUR";
                                                    break;
                                                case Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                                                    BaseByGuestAmt_Temp.sCurrencyCode = "USD";
                                                    break;
                                                case Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                                                    BaseByGuestAmt_Temp.sCurrencyCode = "GBP";
                                                    break;
                                                case Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                                                    BaseByGuestAmt_Temp.sCurrencyCode = "CHF";
                                                    break;
                                            }
                                            Rate_Temp.List_BaseByGuestAmt.Add(BaseByGuestAmt_Temp);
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
                // The helper is created here only, because the normal path of this method needs no
                // logging.
                Functions Functions_Temp = new Functions();
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The rethrow ends the whole full sync, whose own catch logs and mails the error
                // again.
                throw;
            }
        }

        /// <summary>
        /// Hides the password before a message is logged or mailed by replacing every occurrence of
        /// it with eight asterisks. The same text elsewhere in the XML is masked as well.
        /// </summary>
        private string Get_XmlOhnePasswort(string sXml, string sPasswort)
        {
            // String.Replace throws on an empty search string, so an empty password returns the
            // XML unchanged. A null or empty XML is also returned as it is.
            if (String.IsNullOrEmpty(sXml) || String.IsNullOrEmpty(sPasswort))
            {
                return sXml;
            }
            return sXml.Replace(sPasswort, "********");
        }
        #endregion

        #region Send_PreiseAenderung
        /// <summary>
        /// Sends only the changed prices from the given change table as one request, then marks the
        /// rows as sent or mails support. Exceptions are logged and mailed but not rethrown, so the
        /// caller sees no error and the rows are not marked.
        /// </summary>
        public void Send_PreiseAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                string sRequestXml = "";
                string sResponseXml = "";

                Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.HotelNetSolutionsFunctions HotelNetSolutionsFunctions_Temp = new Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.HotelNetSolutionsFunctions();
                Admin.Konfiguration.KategorieFunctions KategorieFunctions_Temp = new Admin.Konfiguration.KategorieFunctions();
                Admin.Konfiguration.AllgemeinFunctions AllgemeinFunctions_Temp = new Admin.Konfiguration.AllgemeinFunctions();
                Admin.Konfiguration.KinderpreisstufenFunctions KinderpreisstufenFunctions_Temp = new Admin.Konfiguration.KinderpreisstufenFunctions();

                // These lookups run before the gate below, so they happen even for an inactive
                // connection.
                List<Admin.Konfiguration.Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                Admin.Konfiguration.Allgemein.EnumWaehrung enumWaehrung = AllgemeinFunctions_Temp.Get_Waehrung(sHotelId);
                Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.HotelNetSolutions HotelNetSolutions_Temp =
                    HotelNetSolutionsFunctions_Temp.Get_HotelNetSolutions(sHotelId, "Connect");
                List<Admin.Konfiguration.Kinderpreisstufen> List_Kinderpreisstufen = KinderpreisstufenFunctions_Temp.Get_Kinderpreisstufenliste(sHotelId);

                if (Functions_Temp.Check_HotelId(sHotelId)
                    && HotelNetSolutions_Temp.bAktiv
                    && HotelNetSolutions_Temp.bPreise)
                {
                    // One message collects all rows. Rate plans, rates and sellable products are
                    // found or created inside it as the rows are read.
                    OTA_HotelRatePlanNotifRQ.Preise OTA_HotelRatePlanNotifRQ_Temp = new OTA_HotelRatePlanNotifRQ.Preise
                                                        {
                                                            sTimeStamp = DateTime.UtcNow.ToString("o"),
                                                            sTarget = "Production",
                                                            sVersion = "1.0",
                                                            POS = new OTA_HotelRatePlanNotifRQ.POS
                                                                      {
                                                                          Source = new OTA_HotelRatePlanNotifRQ.Source
                                                                                       {
                                                                                           RequestorID = new OTA_HotelRatePlanNotifRQ.RequestorID
                                                                                                            {
                                                                                                                sID = "Hotline",
                                                                                                                sMessagePassword = HotelNetSolutions_Temp.sMessagePasswort
                                                                                                            }
                                                                                       }
                                                                      },
                                                            RatePlans = new OTA_HotelRatePlanNotifRQ.RatePlans
                                                                                {
                                                                                    sHotelCode = sHotelId
                                                                                }
                                                        };

                    // Rows whose HOTELNETSOLUTIONS column is already true are skipped.
                    // Convert.ToBoolean throws on a DBNull value, which ends the method through
                    // the catch handler.
                    for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        if (!Convert.ToBoolean(DataTable_Temp.Rows[i]["HOTELNETSOLUTIONS"]))
                        {
                            // A row whose category is not among the hotel's categories adds
                            // nothing to the message.
                            Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid) Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                            if (Kategorie_Temp != null)
                            {
                                string sMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping,
                                    "HOTELNETSOLUTIONS", "KATEGORIE_ID", HotelNetSolutions_Temp.Id.ToString());
                                string sMappingRate = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping,
                                    "HOTELNETSOLUTIONS", "RATE_KATEGORIE_ID", HotelNetSolutions_Temp.Id.ToString());
                                // The same rule as in the full sync: both mapping lookups must
                                // differ from the category's own sMapping, or the row is ignored.
                                if (sMapping != Kategorie_Temp.sMapping
                                    && sMappingRate != Kategorie_Temp.sMapping)
                                {
                                    // Rate plans are shared by rate code. Categories mapped to the
                                    // same rate code land in one plan and are told apart by their
                                    // InvCode.
                                    OTA_HotelRatePlanNotifRQ.RatePlan RatePlan_Temp = OTA_HotelRatePlanNotifRQ_Temp.RatePlans.List_RatePlan.FirstOrDefault(o => o.sRatePlanCode == sMappingRate);
                                    if (RatePlan_Temp == null || String.IsNullOrWhiteSpace(RatePlan_Temp.sRatePlanCode))
                                    {
                                        RatePlan_Temp = new OTA_HotelRatePlanNotifRQ.RatePlan
                                                            {
                                                                sRatePlanCode = sMappingRate
                                                            };
                                        OTA_HotelRatePlanNotifRQ_Temp.RatePlans.List_RatePlan.Add(RatePlan_Temp);
                                    }
                                    // TAG is the day of the year counted from 1, added to 1
                                    // January of JAHR. TAG 1 gives 1 January, and TAG 60 gives 1
                                    // March in a common year but 29 February in a leap year.
                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                    DateTime date = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1);
                                    date = date.AddDays(iTag - 1);
                                    // The rate for the room code and this row's day is reused. Rows
                                    // for the same category and day build up on one rate, and each
                                    // other day gets a rate of its own.
                                    OTA_HotelRatePlanNotifRQ.Rate Rate_Temp = RatePlan_Temp.List_Rate.FirstOrDefault(o => o.sInvCode == sMapping && o.sStart == date.ToString("yyyy-MM-dd"));
                                    // Each room code gets one sellable product per rate plan,
                                    // however many days and rows it has.
                                    OTA_HotelRatePlanNotifRQ.SellableProduct SellableProduct_Temp = RatePlan_Temp.List_SellableProduct.FirstOrDefault(o => o.sInvCode == sMapping);
                                    if (Rate_Temp == null || String.IsNullOrWhiteSpace(Rate_Temp.sInvCode))
                                    {
                                        Rate_Temp = new OTA_HotelRatePlanNotifRQ.Rate
                                                        {
                                                            sInvCode = sMapping
                                                        };
                                        RatePlan_Temp.List_Rate.Add(Rate_Temp);
                                    }
                                    if (SellableProduct_Temp == null || String.IsNullOrWhiteSpace(SellableProduct_Temp.sInvCode))
                                    {
                                        SellableProduct_Temp = new OTA_HotelRatePlanNotifRQ.SellableProduct
                                                                    {
                                                                        sInvCode = sMapping,
                                                                        sInvType = "Room"
                                                                    };
                                        RatePlan_Temp.List_SellableProduct.Add(SellableProduct_Temp);
                                    }

                                    // An empty child tier id marks an adult row. The new price is
                                    // read from WERT_NEU as text and converted through
                                    // Get_Decimal.
                                    Guid KinderpreisstufeId = (Guid) Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KINDERPREISSTUFE_ID"], "GUID");
                                    int iPersonenanzahl = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PERSONENANZAHL"], "INT"));
                                    double dPreis = Convert.ToDouble(Functions_Temp.Get_Decimal(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString()));

                                    // Applies the same surcharge rule as Get_Preis: only when both
                                    // values are positive, either as a fixed amount or as a
                                    // percentage.
                                    if (HotelNetSolutions_Temp.dAufpreis > 0 && dPreis > 0)
                                    {
                                        if (HotelNetSolutions_Temp.enumPreisart == EnumPreisart.Betrag)
                                        {
                                            dPreis = dPreis + HotelNetSolutions_Temp.dAufpreis;
                                        }
                                        else
                                        {
                                            dPreis = dPreis + (dPreis / 100.00 * HotelNetSolutions_Temp.dAufpreis);
                                        }
                                    }

                                    // Every rate covers only its own day at this point. The merge
                                    // pass after the row loop widens the ranges.
                                    Rate_Temp.sStart = date.ToString("yyyy-MM-dd");
                                    Rate_Temp.sEnd = date.ToString("yyyy-MM-dd");
                                    if (KinderpreisstufeId == Guid.Empty)
                                    {
                                        OTA_HotelRatePlanNotifRQ.BaseByGuestAmt BaseByGuestAmt_Temp = new OTA_HotelRatePlanNotifRQ.BaseByGuestAmt
                                                                                                          {
                                                                                                              dAmountAfterTax = Math.Round(dPreis * 100),
                                                                                                              iDecimalPlaces = 2
                                                                                                          };
                                        // The guest count and age code "10" are set only for a
                                        // positive person count. A row with zero persons yields an
                                        // amount that has neither.
                                        if (iPersonenanzahl > 0)
                                        {
                                            BaseByGuestAmt_Temp.sNumberOfGuests = iPersonenanzahl.ToString();
                                            BaseByGuestAmt_Temp.sAgeQualifyingCode = "10";
                                        }
                                        switch (enumWaehrung)
                                        {
                                            case Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                                                BaseByGuestAmt_Temp.sCurrencyCode = "EUR";
                                                break;
                                            case Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                                                BaseByGuestAmt_Temp.sCurrencyCode = "USD";
                                                break;
                                            case Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                                                BaseByGuestAmt_Temp.sCurrencyCode = "GBP";
                                                break;
                                            case Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                                                BaseByGuestAmt_Temp.sCurrencyCode = "CHF";
                                                break;
                                        }
                                        Rate_Temp.List_BaseByGuestAmt.Add(BaseByGuestAmt_Temp);
                                    }
                                    else
                                    {
                                        // A child tier id that is not in the hotel's tier list
                                        // adds no amount, but the rate and sellable product for
                                        // that day have already been created.
                                        Admin.Konfiguration.Kinderpreisstufen Kinderpreisstufe_Temp =
                                            List_Kinderpreisstufen.FirstOrDefault(o => o.Id == KinderpreisstufeId);
                                        if (Kinderpreisstufe_Temp != null)
                                        {
                                            OTA_HotelRatePlanNotifRQ.BaseByGuestAmt BaseByGuestAmt_Temp = new OTA_HotelRatePlanNotifRQ.BaseByGuestAmt
                                                                                                              {
                                                                                                                  dAmountAfterTax = Math.Round(dPreis * 100),
                                                                                                                  sNumberOfGuests = "1",
                                                                                                                  iDecimalPlaces = 2
                                                                                                              };
                                            // Uses the same mapping from bZusZurMaxBelegung and
                                            // upper age iBis to an age code as Get_Preis.
                                            if (Kinderpreisstufe_Temp.bZusZurMaxBelegung)
                                            {
                                                BaseByGuestAmt_Temp.sAgeQualifyingCode = "14";
                                            }
                                            else
                                            {
                                                if (Kinderpreisstufe_Temp.iBis <= 2)
                                                {
                                                    BaseByGuestAmt_Temp.sAgeQualifyingCode = "3";
                                                }
                                                else if (Kinderpreisstufe_Temp.iBis <= 10)
                                                {
                                                    BaseByGuestAmt_Temp.sAgeQualifyingCode = "18";
                                                }
                                                else if (Kinderpreisstufe_Temp.iBis <= 12)
                                                {
                                                    BaseByGuestAmt_Temp.sAgeQualifyingCode = "4";
                                                }
                                                else if (Kinderpreisstufe_Temp.iBis <= 17)
                                                {
                                                    BaseByGuestAmt_Temp.sAgeQualifyingCode = "5";
                                                }
                                                else if (Kinderpreisstufe_Temp.iBis <= 21)
                                                {
                                                    BaseByGuestAmt_Temp.sAgeQualifyingCode = "6";
                                                }
                                                else
                                                {
                                                    BaseByGuestAmt_Temp.sAgeQualifyingCode = "9";
                                                }
                                            }
                                            switch (enumWaehrung)
                                            {
                                                case Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                                                    BaseByGuestAmt_Temp.sCurrencyCode = "EUR";
                                                    break;
                                                case Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                                                    BaseByGuestAmt_Temp.sCurrencyCode = "USD";
                                                    break;
                                                case Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                                                    BaseByGuestAmt_Temp.sCurrencyCode = "GBP";
                                                    break;
                                                case Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                                                    BaseByGuestAmt_Temp.sCurrencyCode = "CHF";
                                                    break;
                                            }
                                            Rate_Temp.List_BaseByGuestAmt.Add(BaseByGuestAmt_Temp);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // With no matching rows nothing is sent and sResponseXml stays empty, which
                    // leads to the rows being marked below.
                    if (OTA_HotelRatePlanNotifRQ_Temp.RatePlans.List_RatePlan.Count > 0)
                    {
                        for (int r = 0; r < OTA_HotelRatePlanNotifRQ_Temp.RatePlans.List_RatePlan.Count; r++)
                        {
                            if (OTA_HotelRatePlanNotifRQ_Temp.RatePlans.List_RatePlan[r].List_Rate != null)
                            {
                                // Sorting by room code and then by start makes rates for the same
                                // room and neighbouring days sit next to each other. The fixed
                                // yyyy-MM-dd form makes text order follow date order.
                                OTA_HotelRatePlanNotifRQ_Temp.RatePlans.List_RatePlan[r].List_Rate = OTA_HotelRatePlanNotifRQ_Temp.RatePlans.List_RatePlan[r].List_Rate.OrderBy(o => o.sInvCode).ThenBy(o => o.sStart).ToList();
                                for (int i = 0; i < OTA_HotelRatePlanNotifRQ_Temp.RatePlans.List_RatePlan[r].List_Rate.Count; i++)
                                {
                                    // Only a neighbour with the same room code and equal amounts
                                    // according to Check_Daten is a candidate for merging. The
                                    // dates are checked next.
                                    if (i + 1 < OTA_HotelRatePlanNotifRQ_Temp.RatePlans.List_RatePlan[r].List_Rate.Count
                                        && OTA_HotelRatePlanNotifRQ_Temp.RatePlans.List_RatePlan[r].List_Rate[i].sInvCode ==
                                           OTA_HotelRatePlanNotifRQ_Temp.RatePlans.List_RatePlan[r].List_Rate[i + 1].sInvCode
                                        &&
                                        Check_Daten(sHotelId,
                                            OTA_HotelRatePlanNotifRQ_Temp.RatePlans.List_RatePlan[r].List_Rate[i],
                                            OTA_HotelRatePlanNotifRQ_Temp.RatePlans.List_RatePlan[r].List_Rate[i + 1]))
                                    {
                                        DateTime dtStart = Functions_Temp.Get_Datetime(OTA_HotelRatePlanNotifRQ_Temp.RatePlans.List_RatePlan[r].List_Rate[i].sStart);
                                        // If the next rate ends the day before this one starts,
                                        // this rate takes over the next rate's start date.
                                        if (dtStart.Date == Functions_Temp.Get_Datetime(OTA_HotelRatePlanNotifRQ_Temp.RatePlans.List_RatePlan[r].List_Rate[i + 1].sEnd).AddDays(1).Date)
                                        {
                                            OTA_HotelRatePlanNotifRQ_Temp.RatePlans.List_RatePlan[r].List_Rate[i].sStart = OTA_HotelRatePlanNotifRQ_Temp.RatePlans.List_RatePlan[r].List_Rate[i + 1].sStart;
                                        }
                                        else if (Functions_Temp.Get_Datetime(OTA_HotelRatePlanNotifRQ_Temp.RatePlans.List_RatePlan[r].List_Rate[i].sEnd).AddDays(1).Date
                                                 == Functions_Temp.Get_Datetime(OTA_HotelRatePlanNotifRQ_Temp.RatePlans.List_RatePlan[r].List_Rate[i + 1].sStart).Date)
                                        {
                                            // If this rate ends the day before the next one
                                            // starts, its end moves to the next rate's end.
                                            OTA_HotelRatePlanNotifRQ_Temp.RatePlans.List_RatePlan[r].List_Rate[i].sEnd = OTA_HotelRatePlanNotifRQ_Temp.RatePlans.List_RatePlan[r].List_Rate[i + 1].sEnd;
                                        }
                                        else
                                        {
                                            // Rates with a gap between them stay separate, and the
                                            // loop moves on to the next pair.
                                            continue;
                                        }

                                        // The absorbed rate is removed, and i is stepped back so
                                        // the widened rate is compared with its new neighbour.
                                        // Three equal rates on 1, 2 and 3 March become 1–2 March,
                                        // then 1–3 March.
                                        OTA_HotelRatePlanNotifRQ_Temp.RatePlans.List_RatePlan[r].List_Rate.RemoveAt(i + 1);
                                        i--;
                                    }
                                }
                            }
                        }

                        // Serializes, posts and logs in the same way as the full sync, including
                        // dropping the first 39 characters of the request text.
                        XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                        ns.Add(string.Empty, string.Empty);
                        XmlSerializer serializer = new XmlSerializer(typeof(OTA_HotelRatePlanNotifRQ.Preise));
                        sRequestXml = Functions_Temp.Get_ResponseXml(serializer, OTA_HotelRatePlanNotifRQ_Temp, ns, "UTF-8");

                        sResponseXml = Functions_Temp.Send_Request("https://cbooking.de/xml/Hotline/service.aspx", sRequestXml.Substring(39), "", "", "text/xml", false, null, "POST", "", null, false, "");
                        Functions_Temp.Write_ProtokollWebservice("Connect", Get_XmlOhnePasswort(sRequestXml, HotelNetSolutions_Temp.sMessagePasswort), "OTA_HotelRatePlanNotifRQ", "https://cbooking.de/xml/Hotline/service.aspx Request", sHotelId, "HotelNetSolutions", null, null);
                        Functions_Temp.Write_ProtokollWebservice("Connect", sResponseXml, "OTA_HotelRatePlanNotifRQ", "https://cbooking.de/xml/Hotline/service.aspx Response", sHotelId, "HotelNetSolutions", null, null);
                    }
                    // The request is masked here so that a later support mail never contains the
                    // password.
                    sRequestXml = Get_XmlOhnePasswort(sRequestXml, HotelNetSolutions_Temp.sMessagePasswort);
                }
                // The change rows are marked as sent when the response is empty, or contains
                // "SUCCESS" and lacks "ERROR". This includes the case where nothing was sent at
                // all, or the connection is inactive. Any other non-empty response sends a
                // support mail instead and leaves the rows as they are.
                if (sResponseXml == ""
                    ||
                    (sResponseXml.ToUpper().Contains("SUCCESS")
                    &&
                    !sResponseXml.ToUpper().Contains("ERROR")))
                {
                    // The whole table is passed, including rows that were skipped above for having
                    // no category or mapping.
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "HOTELNETSOLUTIONS", 0);
                }
                else
                {
                    // Mails support with the masked request and the response. The rows stay
                    // unmarked, so they are still recognised as unsent changes.
                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequestXml, sResponseXml, "HotelNetSolutions", "");
                }
            }
            catch (Exception ex)
            {
                // The error is logged and mailed but not rethrown, so a failure here never reaches
                // the caller.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion
    }
}
