/*
 * Builds OTA_HotelRatePlanNotifRQ price messages for a hotel and posts them to the Spider channel
 * manager in two ways. Send_DatenKomplett pushes every mapped room category day by day, from today
 * through the same month two years ahead. It sends one request per category and month, and folds
 * runs of identical days into one date range with Check_Daten. Send_PreiseAenderung turns a table
 * of pending price changes into a single request, grouped by rate code, room code and day; it
 * merges neighbouring equal days and marks the rows as sent when the reply allows it. Get_Preis
 * reads one day's adult, unit and child amounts from a loaded price list. Both send paths add the
 * interface surcharge, store amounts as whole minor units with two decimal places, and log the
 * request with the message password masked by Get_XmlProtokoll.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Spider
{
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    //------------------------------------------------------------------------------------
    // OTA HotelRatePlanNotify
    // Technische Beschreibung:
    // Versenden einer Preisänderung
    //
    // Partneranleitung:
    // Bei Ratenmeldungen wird die ID des Zimmer Produkts im Feld "InvCode" gemeldet!!
    // Im Feld "RatePlanCode" wird der Code des Ratenplans gemeldet.
    // AgeQualifyingCode: 3 = Children under 2 years old, 4 = Children under 12 years old, 5 = Children under 18 years old, 6 = Adult, 7 = Senior, 8 = Unspecified, 9 = Children over 18 years old
    // Systemintern werden ausschließlich AmountAfterTax übergeben!!!
    //------------------------------------------------------------------------------------
    public class OTA_HotelRatePlanNotifRQFunctions
    {
        //----------------------------------------------------------------
        // Konstruktor
        //----------------------------------------------------------------
        public OTA_HotelRatePlanNotifRQFunctions()
        {

        }
        //----------------------------------------------------------------
        // Daten komplett
        //----------------------------------------------------------------
        public void Send_DatenKomplett(string sHotelId)
        {
            // Created before the try block so the catch handler can still use it for the error log
            // and the error mail.
            Functions Functions_Temp = new Functions();
            try
            {
                // Holds the most recently serialized request; each month's send overwrites it,
                // together with sResponse.
                string sXml = "";
                string sResponse = "";
                //----------------------------------------------------------------
                // Klasse
                //----------------------------------------------------------------
                SpiderFunctions SpiderFunctions_Temp = new SpiderFunctions();
                // Helper services for categories, price lists, general settings and child price
                // levels; each is only queried by hotel ID here.
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                PreiseFunctions PreiseFunctions_Temp = new PreiseFunctions();
                AllgemeinFunctions AllgemeinFunctions_Temp = new AllgemeinFunctions();
                KinderpreisstufenFunctions KinderpreisstufenFunctions_Temp = new KinderpreisstufenFunctions();
                //----------------------------------------------------------------
                // Schnittstelle holen
                //----------------------------------------------------------------
                global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Spider Spider_Temp = SpiderFunctions_Temp.Get_Spider(sHotelId, "Connect");
                // Currency and child price levels are read once per run and handed to every
                // Get_Preis call, so all categories and days of one run share them.
                global::IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung enumWaehrung = AllgemeinFunctions_Temp.Get_Waehrung(sHotelId);
                List<Kinderpreisstufen> List_Kinderpreisstufen = KinderpreisstufenFunctions_Temp.Get_Kinderpreisstufenliste(sHotelId);
                // --> Nur wenn HotelId in Datenbank vorhanden
                // --> Nur wenn Schnittstelle aktiv
                // --> Nur wenn Schnittstelle Preise auf aktiv steht
                if (Functions_Temp.Check_HotelId(sHotelId) && Spider_Temp.bAktiv && Spider_Temp.bPreise)
                {
                    // Every category returned is a candidate. Only those whose Spider room and
                    // rate mappings both resolve are sent, as checked below.
                    List<Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false);

                    // Outer loop over categories; inside it every month of the window produces its
                    // own request, so the number of requests is roughly categories times months.
                    for (int i = 0; i < List_Kategorie.Count; i++)
                    {
                        // Mapping überprüfen
                        string sInvCode = Functions_Temp.Get_MappingSystem(sHotelId,
                            List_Kategorie[i].Id,
                            List_Kategorie[i].sMapping,
                            "SPIDER",
                            "KATEGORIE_ID",
                            Spider_Temp.Id.ToString());
                        // The rate plan code comes from a second mapping type on the same category
                        // and interface, so a category needs both a room code and a rate code to
                        // be sent.
                        string sRateCode = Functions_Temp.Get_MappingSystem(sHotelId,
                            List_Kategorie[i].Id,
                            List_Kategorie[i].sMapping,
                            "SPIDER",
                            "RATE_KATEGORIE_ID",
                            Spider_Temp.Id.ToString());

                        // A category is sent only when both looked-up codes differ from its own
                        // sMapping value. If either lookup returns that value, the category is
                        // skipped for every year and month.
                        if (sInvCode != List_Kategorie[i].sMapping && sRateCode != List_Kategorie[i].sMapping)
                        {
                            // --> Ab aktuellem Jahr
                            // --> 2 Jahre im VOrraus
                            for (int iYear = DateTime.Now.Year; iYear <= DateTime.Now.AddYears(2).Year; iYear++)
                            {
                                //----------------------------------------------------------------
                                // von Buchungsbeginn
                                //----------------------------------------------------------------
                                DateTime FirstDay = DateTime.Now;
                                // The window runs from the current year through the current year
                                // plus two. In the current year FirstDay stays today, so the month
                                // loop starts at today's month; in later years it is 1 January, so
                                // the loop starts at month 1.
                                if (iYear != DateTime.Now.Year)
                                {
                                    FirstDay = new System.DateTime(iYear, 1, 1);
                                }
                                //----------------------------------------------------------------
                                // Preise holen
                                //----------------------------------------------------------------
                                global::IxneDex.BusinessLayer.Admin.Preise.Preisliste Preisliste_Temp = PreiseFunctions_Temp.Get_Preiseliste(sHotelId, "Connect", iYear);
                                // --> Ab aktuellem Monat
                                for (int iMonth = FirstDay.Month; iMonth <= 12; iMonth++)
                                {
                                    // Each month is sent as one block from its first to its last
                                    // calendar day; DaysInMonth accounts for leap years, so month
                                    // 2 of a leap year ends on day 29.
                                    DateTime DateTime_Start = new DateTime(iYear, iMonth, 1);
                                    DateTime DateTime_End = new System.DateTime(iYear, iMonth, System.DateTime.DaysInMonth(iYear, iMonth));
                                    // --> Wenn Aktueller Monat, dann ab heute
                                    if (iMonth == DateTime.Now.Month && iYear == DateTime.Now.Year)
                                    {
                                        // In the current month of the current year the block
                                        // starts today, so past days are never sent.
                                        DateTime_Start = new DateTime(iYear, iMonth, DateTime.Now.Day);
                                    }
                                    // --> 2 Jahre im Vorraus
                                    if (iYear == DateTime.Now.AddYears(2).Year && iMonth > DateTime.Now.Month)
                                    {
                                        // Ends the final year after today's month. Example: today
                                        // is the 17th of month 5 in year Y. The run sends the 17th
                                        // to month end of month 5 in Y, months 6 to 12 of Y, all
                                        // of Y+1, and months 1 to 5 of Y+2 in full.
                                        break;
                                    }
                                    //----------------------------------------------------------------
                                    // Nachricht erzeugen
                                    //----------------------------------------------------------------
                                    OTA_HotelRatePlanNotifRQ.Preise Preise_Temp = new OTA_HotelRatePlanNotifRQ.Preise()
                                    {
                                        sTimeStamp = DateTime.UtcNow.ToString("o"),
                                        sTarget = (Functions_Temp.Check_DemoAccount(sHotelId) ? "Test" : "Production"),
                                        sVersion = "1.0",
                                        POS = new OTA_HotelRatePlanNotifRQ.POS()
                                        {
                                            Source = new OTA_HotelRatePlanNotifRQ.Source()
                                            {
                                                RequestorID = new OTA_HotelRatePlanNotifRQ.RequestorID()
                                                {
                                                    sID = Spider_Temp.sRequestorId,
                                                    sMessagePassword = Spider_Temp.sMessagePasswort
                                                }
                                            }
                                        },
                                        RatePlans = new OTA_HotelRatePlanNotifRQ.RatePlans()
                                        {
                                            sHotelCode = Spider_Temp.sHotelIdSpider
                                        }
                                    };

                                    // One rate plan per request, carrying the category's rate
                                    // code; its Rate list receives the compressed date ranges
                                    // built below.
                                    OTA_HotelRatePlanNotifRQ.RatePlan RatePlan_Temp = new OTA_HotelRatePlanNotifRQ.RatePlan()
                                    {
                                        sRatePlanCode = sRateCode
                                    };

                                    // The open range being built. The first day of the block
                                    // always replaces it before it is read, so this initial empty
                                    // instance is never added.
                                    OTA_HotelRatePlanNotifRQ.Rate Rate_Temp_Last = new OTA_HotelRatePlanNotifRQ.Rate();
                                    //----------------------------------------------------------------
                                    // Produkt
                                    //----------------------------------------------------------------
                                    OTA_HotelRatePlanNotifRQ.SellableProduct SellableProduct_Temp = new OTA_HotelRatePlanNotifRQ.SellableProduct()
                                    {
                                        sInvCode = sInvCode
                                    };
                                    //----------------------------------------------------------------
                                    // vom Monat bis zum Monatsende
                                    //----------------------------------------------------------------
                                    for (DateTime DateTime_Stay = DateTime_Start.Date; DateTime_Stay <= DateTime_End.Date; DateTime_Stay = DateTime_Stay.AddDays(1))
                                    {
                                        // Each day starts as a one-day Rate; Get_Preis fills its
                                        // amounts before it is compared with the open range.
                                        OTA_HotelRatePlanNotifRQ.Rate Rate_Temp = new OTA_HotelRatePlanNotifRQ.Rate()
                                        {
                                            sStart = DateTime_Stay.ToString("yyyy-MM-dd"),
                                            sEnd = DateTime_Stay.ToString("yyyy-MM-dd")
                                        };
                                        // Fills amounts for the category's occupancy span iMin to
                                        // iMax plus the child levels for this day; if no price
                                        // exists the Rate keeps an empty amount list.
                                        Get_Preis(ref Rate_Temp, Preisliste_Temp, List_Kinderpreisstufen,
                                            List_Kategorie[i].Id,
                                            DateTime_Stay,
                                            List_Kategorie[i].iMin,
                                            List_Kategorie[i].iMax,
                                            sHotelId,
                                            enumWaehrung,
                                            Spider_Temp);

                                        // Run-length compression. The first day opens a range,
                                        // middle days extend it while Check_Daten reports equal
                                        // amounts, and otherwise the open range is flushed and the
                                        // day opens a new one. The last day closes out. Example:
                                        // days 1 to 3 at 100 and days 4 to 30 at 120 give two
                                        // Rates, 1 to 3 and 4 to 30.
                                        if (DateTime_Stay == DateTime_Start.Date)
                                        {
                                            Rate_Temp_Last = Rate_Temp;
                                            // --> Wenn einziger Tag, dann direkt zufügen
                                            if (DateTime_Stay == DateTime_End.Date)
                                            {
                                                // A one-day block, when today is the month's last
                                                // day, has no later iteration to flush it, so it is
                                                // added at once.
                                                RatePlan_Temp.List_Rate.Add(Rate_Temp_Last);
                                            }
                                        }
                                        // --> Eingetragene Preise vergleichen
                                        // --> Letztes Element
                                        else if (DateTime_Stay == DateTime_End)
                                        {
                                            // --> Wenn Werte gleich, Last übernemen
                                            if (Check_Daten(sHotelId, Rate_Temp_Last, Rate_Temp))
                                            {
                                                // The last day equals the open range, so the range
                                                // is stretched to month end and added as one Rate.
                                                Rate_Temp_Last.sEnd = DateTime_Stay.ToString("yyyy-MM-dd");
                                                RatePlan_Temp.List_Rate.Add(Rate_Temp_Last);
                                            }
                                            // --> Wenn nicht gleich, dann Last und Temp zufügen
                                            else
                                            {
                                                // The last day differs, so the open range and the
                                                // final single day go in as two separate Rates.
                                                RatePlan_Temp.List_Rate.Add(Rate_Temp_Last);
                                                RatePlan_Temp.List_Rate.Add(Rate_Temp);
                                            }
                                        }
                                        else
                                        {
                                            // --> Wenn Werte gleich dann Last nur Datum anpassen
                                            if (Check_Daten(sHotelId, Rate_Temp_Last, Rate_Temp))
                                            {
                                                // Same amounts: only the end date of the open range
                                                // moves forward. The Rate is added later, when it is
                                                // flushed or closed.
                                                Rate_Temp_Last.sEnd = DateTime_Stay.ToString("yyyy-MM-dd");
                                            }
                                            // --> Wenn nicht gleich, dann Last zufügen
                                            else
                                            {
                                                // Different amounts: the open range is added
                                                // unchanged and this day becomes the new open range.
                                                RatePlan_Temp.List_Rate.Add(Rate_Temp_Last);
                                                Rate_Temp_Last = Rate_Temp;
                                            }
                                        }


                                    }
                                    // The sellable product carries the room code from the
                                    // inventory mapping. The finished plan then joins the
                                    // request's plan list, which holds only this one plan.
                                    RatePlan_Temp.List_SellableProduct.Add(SellableProduct_Temp);
                                    Preise_Temp.RatePlans.List_RatePlan.Add(RatePlan_Temp);
                                    //----------------------------------------------------------------
                                    // XML erzeugen
                                    //----------------------------------------------------------------
                                    var namespaces = new XmlSerializerNamespaces();
                                    // The empty prefix makes the OTA namespace the default
                                    // namespace, so serialized elements are written without a
                                    // prefix.
                                    namespaces.Add("", "http://www.opentravel.org/OTA/2003/05");
                                    var serializer = new XmlSerializer(typeof(OTA_HotelRatePlanNotifRQ.Preise));

                                    // Serializes the request to UTF-8 text through the shared
                                    // helper; the same text goes to the post and, masked, to the
                                    // log.
                                    sXml = Functions_Temp.Get_ResponseXml(serializer, Preise_Temp, namespaces, "UTF-8");

                                    // The body posted is the serialized text minus its first 39
                                    // characters, while the full text is what gets logged. The
                                    // returned text is the reply that is logged and checked below.
                                    sResponse = Functions_Temp.Send_Request("https://staging.hotel-spider.ch/ota/OTA_HotelRatePlanNotif/2014A", sXml.Substring(39), "", "", "text/xml", false, null, "POST");
                                    //----------------------------------------------------------------
                                    // Log
                                    //----------------------------------------------------------------
                                    string sXmlProtokoll = Get_XmlProtokoll(sXml, Spider_Temp.sMessagePasswort);
                                    // Request and response are both written to the webservice log
                                    // once per month and category; only the request copy has the
                                    // message password masked.
                                    Functions_Temp.Write_ProtokollWebservice("Connect",
                                        sXmlProtokoll,
                                        "OTA_HotelRatePlanNotifRQ",
                                        "https://staging.hotel-spider.ch/ota/OTA_HotelRatePlanNotif/2014A Request",
                                        sHotelId,
                                        "Spider");
                                    Functions_Temp.Write_ProtokollWebservice("Connect",
                                        sResponse,
                                        "OTA_HotelRatePlanNotifRQ",
                                        "https://staging.hotel-spider.ch/ota/OTA_HotelRatePlanNotif/2014A Response",
                                        sHotelId,
                                        "Spider");
                                    //----------------------------------------------------------------
                                    // Response überprüfen
                                    //----------------------------------------------------------------
                                    if (!string.IsNullOrWhiteSpace(sResponse))
                                    {
                                        // A non-empty reply fails when it lacks SUCCESS or
                                        // contains ERROR, tested on the upper-cased text so case
                                        // does not matter. Support then gets the masked request
                                        // and the reply. An empty reply sends no mail, and a
                                        // failure does not stop later months or categories.
                                        if (!sResponse.ToUpper().Contains("SUCCESS") || sResponse.ToUpper().Contains("ERROR"))
                                        {
                                            Functions_Temp.Write_EmailFehlerConnectFuerSupport(
                                                sHotelId,
                                                sXmlProtokoll,
                                                sResponse,
                                                "Spider");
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
                //----------------------------------------------------------------
                // Fehlerprotokoll
                //----------------------------------------------------------------
                Functions_Temp.Write_ProtokollFehler(sHotelId,
                    "IxneDex.BusinessLayer/Connect",
                    GetType().ToString(),
                    MethodBase.GetCurrentMethod().Name,
                    Exception_Temp.Message,
                    Exception_Temp.StackTrace);
                //----------------------------------------------------------------
                // Fehlerprotokoll per Mail
                //----------------------------------------------------------------
                Functions_Temp.Write_EmailFehler(sHotelId,
                    GetType().ToString(),
                    MethodBase.GetCurrentMethod().Name,
                    Exception_Temp.Message,
                    Exception_Temp.StackTrace);
                // Rethrows after logging and mailing, so the caller still sees the exception; the
                // remaining categories and months of this run are not sent.
                throw;
            }
        }
        //----------------------------------------------------------------
        // Passwort für Protokoll ausblenden
        //----------------------------------------------------------------
        private static string Get_XmlProtokoll(string sXml, string sPasswort)
        {
            // With an empty XML or empty password there is nothing to mask, and the XML is
            // returned as given.
            if (string.IsNullOrEmpty(sXml) || string.IsNullOrEmpty(sPasswort))
            {
                return sXml;
            }
            // The serializer writes characters such as & or < as entities, so the password can
            // appear in escaped form; both the raw and the escaped form are replaced. Example: a
            // password a&b appears as a&amp;b in the XML and is caught by the second replace.
            string sPasswortEscaped = System.Security.SecurityElement.Escape(sPasswort);
            string sResult = sXml.Replace(sPasswort, "********");
            if (!string.IsNullOrEmpty(sPasswortEscaped))
            {
                // Runs after the raw replace on the already partly masked text, so both spellings
                // end up as the same mask.
                sResult = sResult.Replace(sPasswortEscaped, "********");
            }
            return sResult;
        }
        //----------------------------------------------------------------
        // Check ob gleiche Daten
        //----------------------------------------------------------------
        private bool Check_Daten(string sHotelId, OTA_HotelRatePlanNotifRQ.Rate Rate_Alt, OTA_HotelRatePlanNotifRQ.Rate Rate_Neu)
        {
            // Used only by the catch handler for the error log.
            Functions Functions_Temp = new Functions();
            try
            {
                // Equality test used by both compression steps. It compares amount entries
                // position by position on amount, decimal places, age code, currency and guest
                // count. If either list is null, the two Rates count as equal and true is
                // returned.
                if (Rate_Alt.List_BaseByGuestAmt != null
                    && Rate_Neu.List_BaseByGuestAmt != null)
                {
                    // Only indexes of the old list are walked. A new list with extra trailing
                    // entries still counts as equal when the shared part matches, while a shorter
                    // new list returns false. Two empty lists also count as equal.
                    for (int i = 0; i < Rate_Alt.List_BaseByGuestAmt.Count; i++)
                    {
                        if (Rate_Neu.List_BaseByGuestAmt.Count > i)
                        {
                            // --> dAmountAfterTax
                            if (Rate_Alt.List_BaseByGuestAmt[i].dAmountAfterTax != Rate_Neu.List_BaseByGuestAmt[i].dAmountAfterTax)
                            {
                                return false;
                            }
                            // --> iDecimalPlaces
                            if (Rate_Alt.List_BaseByGuestAmt[i].iDecimalPlaces != Rate_Neu.List_BaseByGuestAmt[i].iDecimalPlaces)
                            {
                                return false;
                            }
                            // --> sAgeQualifyingCode
                            if (Rate_Alt.List_BaseByGuestAmt[i].sAgeQualifyingCode != Rate_Neu.List_BaseByGuestAmt[i].sAgeQualifyingCode)
                            {
                                return false;
                            }
                            // --> sCurrencyCode
                            if (Rate_Alt.List_BaseByGuestAmt[i].sCurrencyCode != Rate_Neu.List_BaseByGuestAmt[i].sCurrencyCode)
                            {
                                return false;
                            }
                            // --> sNumberOfGuests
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
            catch (Exception Exception_Temp)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId,
                    "IxneDex.BusinessLayer/Connect",
                    GetType().ToString(),
                    MethodBase.GetCurrentMethod().Name,
                    Exception_Temp.Message,
                    Exception_Temp.StackTrace);
                // On any exception the Rates are treated as different, which keeps them apart
                // instead of merging them; the error is logged but neither mailed nor rethrown.
                return false;
            }
        }
        //----------------------------------------------------------------
        // Preisangabe anhand Datum aus Preisliste zuschreiben
        //----------------------------------------------------------------
        private void Get_Preis(ref OTA_HotelRatePlanNotifRQ.Rate Rate_Temp, Preisliste Preisliste_Temp, List<Kinderpreisstufen> List_Kinderpreisstufen, System.Guid KategorieId, DateTime DateTime_Temp, int iBelegungMin, int iBelegungMax, string sHotelId, EnumWaehrung enumWaehrung, global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Spider Spider_Temp)
        {
            try
            {
                // Appends amounts for one category and one day to Rate_Temp. When the price list,
                // the category's entry or the day's price record is missing, nothing is added and
                // the Rate stays without amounts.
                if (Preisliste_Temp != null && Preisliste_Temp.L_P != null)
                {
                    // The first price entry whose KId matches the category is used; any later
                    // entry with the same KId is ignored.
                    global::IxneDex.BusinessLayer.Admin.Preise.Preise Preise_Temp = Preisliste_Temp.L_P
                        .FirstOrDefault(o => o.KId == KategorieId);
                    if (Preise_Temp != null)
                    {
                        // --> Personenpreise
                        if (Preise_Temp.L_P != null)
                        {
                            // --> Wenn Preisart Person
                            if (Preise_Temp.enumPreisArt == global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson)
                            {
                                // Per-person pricing: each occupancy from iBelegungMin to
                                // iBelegungMax looks up the person entry with that count. A
                                // category with min 1 and max 3 can therefore yield up to three
                                // amounts, one per guest count, in ascending order. If min exceeds
                                // max, nothing is added.
                                for (int iBelegung = iBelegungMin; iBelegung <= iBelegungMax; iBelegung++)
                                {
                                    global::IxneDex.BusinessLayer.Admin.Preise.Person Person_Temp = Preise_Temp.L_P
                                        .FirstOrDefault(o => o.iAnz == iBelegung);
                                    if (Person_Temp != null && Person_Temp.L_PD != null)
                                    {
                                        // Only the first price record for the same calendar date
                                        // is used; the time of day on either side is ignored by
                                        // comparing Date.
                                        PreisDatum PreisDatum_Temp = Person_Temp.L_PD
                                            .FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                        if (PreisDatum_Temp != null)
                                        {
                                            double dPreis = PreisDatum_Temp.dPreis;
                                            // --> Auf- bzw. Abschlag bei Spider beachten
                                            // --> Wenn Betrag
                                            if (Spider_Temp.dAufpreis > 0 && dPreis > 0)
                                            {
                                                // The surcharge applies only when both it and the
                                                // base price are positive. A fixed amount adds
                                                // directly, so 100 + 15 = 115. Otherwise it is a
                                                // percentage: 80 + (80 / 100) * 15 = 92.
                                                if (Spider_Temp.enumPreisart == EnumPreisart.Betrag)
                                                {
                                                    dPreis = dPreis + Spider_Temp.dAufpreis;
                                                }
                                                // --> Sonst Prozent
                                                else
                                                {
                                                    dPreis = dPreis + (dPreis / 100) * Spider_Temp.dAufpreis;
                                                }
                                            }
                                            // --> Wenn größer als 0
                                            if (dPreis > 0)
                                            {
                                                // Amounts go out as whole minor units with two
                                                // implied decimals. For example, 89.456 becomes
                                                // Math.Round(8945.6) = 8946, read as 89.46.
                                                // Math.Round rounds halves to even by default, so
                                                // 0.125 gives 12.5 and then 12.
                                                OTA_HotelRatePlanNotifRQ.BaseByGuestAmt BaseByGuestAmt_Temp = new OTA_HotelRatePlanNotifRQ.BaseByGuestAmt()
                                                {
                                                    dAmountAfterTax = Math.Round(dPreis * 100),
                                                    sNumberOfGuests = iBelegung.ToString(),
                                                    iDecimalPlaces = 2,
                                                    sAgeQualifyingCode = "10"
                                                };
                                                // Only these four currencies map to a code; any
                                                // other currency value leaves sCurrencyCode unset on
                                                // the amount.
                                                switch (enumWaehrung)
                                                {
                                                    case EnumWaehrung.Euro:
                                                        BaseByGuestAmt_Temp.sCurrencyCode = "EUR";
                                                        break;
                                                    case EnumWaehrung.Dollar:
                                                        BaseByGuestAmt_Temp.sCurrencyCode = "USD";
                                                        break;
                                                    case EnumWaehrung.BritischePfund:
                                                        BaseByGuestAmt_Temp.sCurrencyCode = "GBP";
                                                        break;
                                                    case EnumWaehrung.SchweizerFranken:
                                                        BaseByGuestAmt_Temp.sCurrencyCode = "CHF";
                                                        break;
                                                }
                                                // A price that is zero or negative after the
                                                // surcharge adds nothing for that occupancy, so the
                                                // Rate can end up with fewer entries than the span.
                                                Rate_Temp.List_BaseByGuestAmt.Add(BaseByGuestAmt_Temp);
                                            }
                                        }
                                    }
                                }
                            }
                            // --> Wenn Belegung
                            else
                            {
                                // Other price kinds read one entry with count -1 that holds a
                                // single unit price for the whole category.
                                global::IxneDex.BusinessLayer.Admin.Preise.Person Person_Temp = Preise_Temp.L_P
                                    .FirstOrDefault(o => o.iAnz == -1);
                                if (Person_Temp != null && Person_Temp.L_PD != null)
                                {
                                    PreisDatum PreisDatum_Temp = Person_Temp.L_PD
                                        .FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                    if (PreisDatum_Temp != null)
                                    {
                                        // The surcharge is applied once to the unit price, before
                                        // it is copied to every occupancy.
                                        double dPreis = PreisDatum_Temp.dPreis;
                                        // --> Auf- bzw. Abschlag bei Spider beachten
                                        // --> Wenn Betrag
                                        if (Spider_Temp.dAufpreis > 0 && dPreis > 0)
                                        {
                                            if (Spider_Temp.enumPreisart == EnumPreisart.Betrag)
                                            {
                                                dPreis = dPreis + Spider_Temp.dAufpreis;
                                            }
                                            // --> Sonst Prozent
                                            else
                                            {
                                                dPreis = dPreis + (dPreis / 100) * Spider_Temp.dAufpreis;
                                            }
                                        }
                                        // --> Wenn größer als 0
                                        if (dPreis > 0)
                                        {
                                            // The same unit amount is repeated for every occupancy
                                            // in the span, without guest count or age code. Min 1
                                            // and max 3 give three identical entries.
                                            for (int iBelegung = iBelegungMin; iBelegung <= iBelegungMax; iBelegung++)
                                            {
                                                OTA_HotelRatePlanNotifRQ.BaseByGuestAmt BaseByGuestAmt_Temp = new OTA_HotelRatePlanNotifRQ.BaseByGuestAmt()
                                                {
                                                    dAmountAfterTax = Math.Round(dPreis * 100),
                                                    iDecimalPlaces = 2
                                                };
                                                switch (enumWaehrung)
                                                {
                                                    case EnumWaehrung.Euro:
                                                        BaseByGuestAmt_Temp.sCurrencyCode = "EUR";
                                                        break;
                                                    case EnumWaehrung.Dollar:
                                                        BaseByGuestAmt_Temp.sCurrencyCode = "USD";
                                                        break;
                                                    case EnumWaehrung.BritischePfund:
                                                        BaseByGuestAmt_Temp.sCurrencyCode = "GBP";
                                                        break;
                                                    case EnumWaehrung.SchweizerFranken:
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
                        // --> Kinderpreise
                        if (Preise_Temp.L_Kps != null)
                        {
                            // Child prices walk the hotel's child price levels in list order. Each
                            // level that has a positive price for this day adds one single-guest
                            // amount. The list comes from the caller and must not be null when
                            // L_Kps is set.
                            for (int iKinderpreisstufe = 0; iKinderpreisstufe < List_Kinderpreisstufen.Count; iKinderpreisstufe++)
                            {
                                // --> Kinderpreisstufe
                                var Kinderpreisstufe_Temp = Preise_Temp.L_Kps.FirstOrDefault(o => o.KId == List_Kinderpreisstufen[iKinderpreisstufe].Id);
                                if (Kinderpreisstufe_Temp != null && Kinderpreisstufe_Temp.L_PD != null)
                                {
                                    // The level's price for the day is matched by calendar date,
                                    // as for adult prices.
                                    PreisDatum PreisDatum_Temp = Kinderpreisstufe_Temp.L_PD
                                        .FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                    if (PreisDatum_Temp != null)
                                    {
                                        double dPreis = PreisDatum_Temp.dPreis;
                                        // --> Auf- bzw. Abschlag bei Spider beachten
                                        // --> Wenn Betrag
                                        if (Spider_Temp.dAufpreis > 0 && dPreis > 0)
                                        {
                                            if (Spider_Temp.enumPreisart == EnumPreisart.Betrag)
                                            {
                                                dPreis = dPreis + Spider_Temp.dAufpreis;
                                            }
                                            // --> Sonst Prozent
                                            else
                                            {
                                                dPreis = dPreis + (dPreis / 100) * Spider_Temp.dAufpreis;
                                            }
                                        }
                                        // --> Wenn größer als 0
                                        if (dPreis > 0)
                                        {
                                            OTA_HotelRatePlanNotifRQ.BaseByGuestAmt BaseByGuestAmt_Temp = new OTA_HotelRatePlanNotifRQ.BaseByGuestAmt()
                                            {
                                                dAmountAfterTax = Math.Round(dPreis * 100),
                                                sNumberOfGuests = "1",
                                                iDecimalPlaces = 2
                                            };
                                            // --> z.B. Extrabett
                                            if (List_Kinderpreisstufen[iKinderpreisstufe].bZusZurMaxBelegung)
                                            {
                                                // The age code is picked by first match. The
                                                // extra-bed flag wins; otherwise the upper age iBis
                                                // picks a band of at most 2, 10, 12, 17 or 21, and
                                                // anything higher gets the last code. Example: iBis
                                                // 11 fails the tests for 2 and 10 and gets code 4.
                                                BaseByGuestAmt_Temp.sAgeQualifyingCode = "14";
                                            }
                                            // --> 0 - 2 Jahre
                                            else if (List_Kinderpreisstufen[iKinderpreisstufe].iBis <= 2)
                                            {
                                                BaseByGuestAmt_Temp.sAgeQualifyingCode = "3";
                                            }
                                            // --> 0 - 10 Jahre
                                            else if (List_Kinderpreisstufen[iKinderpreisstufe].iBis <= 10)
                                            {
                                                BaseByGuestAmt_Temp.sAgeQualifyingCode = "18";
                                            }
                                            // --> 0 - 12 Jahre
                                            else if (List_Kinderpreisstufen[iKinderpreisstufe].iBis <= 12)
                                            {
                                                BaseByGuestAmt_Temp.sAgeQualifyingCode = "4";
                                            }
                                            // --> 0 - 17 Jahre
                                            else if (List_Kinderpreisstufen[iKinderpreisstufe].iBis <= 17)
                                            {
                                                BaseByGuestAmt_Temp.sAgeQualifyingCode = "5";
                                            }
                                            // --> Bis 21 Jahre
                                            else if (List_Kinderpreisstufen[iKinderpreisstufe].iBis <= 21)
                                            {
                                                BaseByGuestAmt_Temp.sAgeQualifyingCode = "6";
                                            }
                                            else
                                            {
                                                BaseByGuestAmt_Temp.sAgeQualifyingCode = "9";
                                            }
                                            switch (enumWaehrung)
                                            {
                                                case EnumWaehrung.Euro:
                                                    BaseByGuestAmt_Temp.sCurrencyCode = "EUR";
                                                    break;
                                                case EnumWaehrung.Dollar:
                                                    BaseByGuestAmt_Temp.sCurrencyCode = "USD";
                                                    break;
                                                case EnumWaehrung.BritischePfund:
                                                    BaseByGuestAmt_Temp.sCurrencyCode = "GBP";
                                                    break;
                                                case EnumWaehrung.SchweizerFranken:
                                                    BaseByGuestAmt_Temp.sCurrencyCode = "CHF";
                                                    break;
                                            }
                                            // Child amounts follow the adult or unit amounts in
                                            // the list, and Check_Daten compares in that same
                                            // order.
                                            Rate_Temp.List_BaseByGuestAmt.Add(BaseByGuestAmt_Temp);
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
                //----------------------------------------------------------------
                // Fehlerprotokoll
                //----------------------------------------------------------------
                Functions Functions_Temp = new Functions();
                Functions_Temp.Write_ProtokollFehler(sHotelId,
                    "IxneDex.BusinessLayer/Connect",
                    GetType().ToString(),
                    MethodBase.GetCurrentMethod().Name,
                    Exception_Temp.Message,
                    Exception_Temp.StackTrace);
                //----------------------------------------------------------------
                // Fehlerprotokoll per Mail
                //----------------------------------------------------------------
                Functions_Temp.Write_EmailFehler(sHotelId,
                    GetType().ToString(),
                    MethodBase.GetCurrentMethod().Name,
                    Exception_Temp.Message,
                    Exception_Temp.StackTrace);
                // Rethrows after logging and mailing. The full-send caller then logs and mails the
                // same exception again in its own handler before rethrowing.
                throw;
            }
        }
        //----------------------------------------------------------------
        // Daten Änderung
        //----------------------------------------------------------------
        public void Send_PreiseAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            int i;
            // Created before the try block so the catch handler can reach it. That handler logs
            // and mails the error but does not rethrow, so the caller is not told and the table is
            // not updated.
            Functions Functions_Temp = new Functions();
            try
            {
                string sXml = "";
                string sResponse = "";
                // Kept outside the interface check so the failure branch at the end can mask the
                // password. It stays empty when the check fails, and Get_XmlProtokoll then returns
                // the XML unchanged.
                string sMessagePasswort = "";
                //----------------------------------------------------------------
                // Klasse
                //----------------------------------------------------------------
                SpiderFunctions SpiderFunctions_Temp = new SpiderFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                AllgemeinFunctions AllgemeinFunctions_Temp = new AllgemeinFunctions();
                KinderpreisstufenFunctions KinderpreisstufenFunctions_Temp = new KinderpreisstufenFunctions();
                //----------------------------------------------------------------
                // Schnittstelle holen
                //----------------------------------------------------------------
                List<Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false);
                // Categories, currency, interface settings and child price levels are loaded
                // before the interface check and are shared by every row.
                global::IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung enumWaehrung = AllgemeinFunctions_Temp.Get_Waehrung(sHotelId);
                global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Spider Spider_Temp = SpiderFunctions_Temp.Get_Spider(sHotelId, "Connect");
                List<Kinderpreisstufen> List_Kinderpreisstufen = KinderpreisstufenFunctions_Temp.Get_Kinderpreisstufenliste(sHotelId);
                // --> Nur wenn HotelId in Datenbank vorhanden
                // --> Nur wenn Schnittstelle aktiv
                // --> Nur wenn Schnittstelle Preise auf aktiv steht
                if (Functions_Temp.Check_HotelId(sHotelId) && Spider_Temp.bAktiv && Spider_Temp.bPreise)
                {
                    // Copied here so the masking after the if block uses the same password that
                    // went into the request.
                    sMessagePasswort = Spider_Temp.sMessagePasswort;
                    // One request collects every change for the hotel; its plan list is filled and
                    // grouped by rate code while the rows are read.
                    OTA_HotelRatePlanNotifRQ.Preise Preise_Temp = new OTA_HotelRatePlanNotifRQ.Preise()
                    {
                        sTimeStamp = DateTime.UtcNow.ToString("o"),
                        sTarget = "Production",
                        sVersion = "1.0",
                        POS = new OTA_HotelRatePlanNotifRQ.POS()
                        {
                            Source = new OTA_HotelRatePlanNotifRQ.Source()
                            {
                                RequestorID = new OTA_HotelRatePlanNotifRQ.RequestorID()
                                {
                                    sID = Spider_Temp.sRequestorId,
                                    sMessagePassword = Spider_Temp.sMessagePasswort
                                }
                            }
                        },
                        RatePlans = new OTA_HotelRatePlanNotifRQ.RatePlans()
                        {
                            sHotelCode = sHotelId
                        }
                    };
                    //----------------------------------------------------------------
                    // Daten Änderung
                    //----------------------------------------------------------------
                    for (i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        // --> Nur wenn nicht an Schnittstelle übertragen
                        if (!Convert.ToBoolean(DataTable_Temp.Rows[i]["SPIDER"]))
                        {
                            // --> Kategorie
                            Kategorie Kategorie_Temp = List_Kategorie
                                .FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                            // Rows whose KATEGORIE_ID matches no category of the hotel are skipped
                            // and add nothing to the request.
                            if (Kategorie_Temp != null)
                            {
                                // Mapping überprüfen
                                string sMapping = Functions_Temp.Get_MappingSystem(sHotelId,
                                    Kategorie_Temp.Id,
                                    Kategorie_Temp.sMapping,
                                    "SPIDER",
                                    "KATEGORIE_ID",
                                    Spider_Temp.Id.ToString());
                                string sMappingRate = Functions_Temp.Get_MappingSystem(sHotelId,
                                    Kategorie_Temp.Id,
                                    Kategorie_Temp.sMapping,
                                    "SPIDER",
                                    "RATE_KATEGORIE_ID",
                                    Spider_Temp.Id.ToString());

                                // Same rule as the full send: both mapped codes must differ from
                                // the category's sMapping, otherwise the row is skipped.
                                if (sMapping != Kategorie_Temp.sMapping && sMappingRate != Kategorie_Temp.sMapping)
                                {
                                    // Zimmerkategorie holen
                                    OTA_HotelRatePlanNotifRQ.RatePlan RatePlan_Temp = Preise_Temp.RatePlans.List_RatePlan
                                        .FirstOrDefault(o => o.sRatePlanCode == sMappingRate);
                                    // Categories that share a rate code share one RatePlan; the
                                    // first row with a new code creates it and appends it to the
                                    // request.
                                    if (RatePlan_Temp == null || string.IsNullOrWhiteSpace(RatePlan_Temp.sRatePlanCode))
                                    {
                                        RatePlan_Temp = new OTA_HotelRatePlanNotifRQ.RatePlan()
                                        {
                                            sRatePlanCode = sMappingRate
                                        };
                                        Preise_Temp.RatePlans.List_RatePlan.Add(RatePlan_Temp);
                                    }

                                    // A Rate is reused per room code and day within the plan (or
                                    // while it has no date yet), so each day gets its own Rate.
                                    OTA_HotelRatePlanNotifRQ.Rate Rate_Temp = RatePlan_Temp.List_Rate
                                        .FirstOrDefault(o => o.sInvCode == sMapping && (o.sStart == null || o.sStart == new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT")) - 1).ToString("yyyy-MM-dd")));
                                    // When no Rate matches, a new one is created for this room
                                    // code. It is dated only once a positive amount is written for
                                    // it.
                                    if (Rate_Temp == null || string.IsNullOrWhiteSpace(Rate_Temp.sInvCode))
                                    {
                                        Rate_Temp = new OTA_HotelRatePlanNotifRQ.Rate()
                                        {
                                            sInvCode = sMapping
                                        };
                                        RatePlan_Temp.List_Rate.Add(Rate_Temp);
                                    }
                                    // --> Tag
                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                    // --> Kinderpreisstufe
                                    Guid KinderpreisstufeId_Temp = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KINDERPREISSTUFE_ID"], "GUID");
                                    // --> Person
                                    int iPerson = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PERSONENANZAHL"], "INT"));
                                    // Gesuchtes Datum ermitteln
                                    DateTime StartDate_Temp = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1);
                                    // TAG is a day of the year counted from 1. TAG 32 in year JAHR
                                    // gives 1 January plus 31 days, which is 1 February.
                                    StartDate_Temp = StartDate_Temp.AddDays(iTag - 1);
                                    // Betrag holen
                                    double dBetrag = Convert.ToDouble(Functions_Temp.Get_Decimal(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString()));
                                    // --> Auf- bzw. Abschlag bei Spider beachten
                                    // --> Wenn Betrag
                                    if (Spider_Temp.dAufpreis > 0 && dBetrag > 0)
                                    {
                                        // Same surcharge rule as in Get_Preis, applied to the new
                                        // value WERT_NEU.
                                        if (Spider_Temp.enumPreisart == EnumPreisart.Betrag)
                                        {
                                            dBetrag = dBetrag + Spider_Temp.dAufpreis;
                                        }
                                        // --> Sonst Prozent
                                        else
                                        {
                                            dBetrag = dBetrag + (dBetrag / 100) * Spider_Temp.dAufpreis;
                                        }
                                    }
                                    //----------------------------------------------------------------
                                    // Zeit für neuen Preis
                                    // --> Wenn ein Partner einen Preis nach 22:00 schickt wird der Preis um 24:00 aktiviert
                                    // --> Wenn ein Partner einen Preis vor 22:00 schickt wird der Preis um 3:00 aktiviert
                                    // --> Dies wird umgesetzt, indem bei mit Start- uns Endedatum der Datumsbereich übergeben wird.
                                    //----------------------------------------------------------------
                                    // Wenn Betrag größer 0
                                    if (dBetrag > 0)
                                    {
                                        // The start and end are set to this row's date. A later
                                        // row for the same room and day adds its amounts to the
                                        // same list.
                                        Rate_Temp.sStart = StartDate_Temp.ToString("yyyy-MM-dd");
                                        // Each Rate covers a single day here; neighbouring days
                                        // are merged only after all rows have been read.
                                        Rate_Temp.sEnd = StartDate_Temp.ToString("yyyy-MM-dd");
                                        // --> Preis
                                        if (KinderpreisstufeId_Temp == Guid.Empty)
                                        {
                                            // An empty child level ID means an adult or unit
                                            // price.
                                            OTA_HotelRatePlanNotifRQ.BaseByGuestAmt BaseByGuestAmt_Temp = new OTA_HotelRatePlanNotifRQ.BaseByGuestAmt()
                                            {
                                                dAmountAfterTax = Math.Round(dBetrag * 100),
                                                iDecimalPlaces = 2
                                            };
                                            // With a positive PERSONENANZAHL the amount is tied to
                                            // that guest count. With zero or less it carries
                                            // neither guest count nor age code.
                                            if (iPerson > 0)
                                            {
                                                BaseByGuestAmt_Temp.sNumberOfGuests = iPerson.ToString();
                                                BaseByGuestAmt_Temp.sAgeQualifyingCode = "10";
                                            }
                                            switch (enumWaehrung)
                                            {
                                                case EnumWaehrung.Euro:
                                                    BaseByGuestAmt_Temp.sCurrencyCode = "EUR";
                                                    break;
                                                case EnumWaehrung.Dollar:
                                                    BaseByGuestAmt_Temp.sCurrencyCode = "USD";
                                                    break;
                                                case EnumWaehrung.BritischePfund:
                                                    BaseByGuestAmt_Temp.sCurrencyCode = "GBP";
                                                    break;
                                                case EnumWaehrung.SchweizerFranken:
                                                    BaseByGuestAmt_Temp.sCurrencyCode = "CHF";
                                                    break;
                                            }
                                            Rate_Temp.List_BaseByGuestAmt.Add(BaseByGuestAmt_Temp);
                                        }
                                        // --> Kinderpreisstufe
                                        else
                                        {
                                            Kinderpreisstufen Kinderpreisstufe_Temp = List_Kinderpreisstufen
                                                .FirstOrDefault(o => o.Id == KinderpreisstufeId_Temp);
                                            // An unknown child level ID adds no amount, although
                                            // the Rate has already been given this row's date.
                                            if (Kinderpreisstufe_Temp != null)
                                            {
                                                OTA_HotelRatePlanNotifRQ.BaseByGuestAmt BaseByGuestAmt_Temp = new OTA_HotelRatePlanNotifRQ.BaseByGuestAmt()
                                                {
                                                    dAmountAfterTax = Math.Round(dBetrag * 100),
                                                    sNumberOfGuests = "1",
                                                    iDecimalPlaces = 2
                                                };
                                                // --> z.B. Extrabett
                                                if (Kinderpreisstufe_Temp.bZusZurMaxBelegung)
                                                {
                                                    // Same age-band mapping as in Get_Preis: the
                                                    // extra-bed flag first, then the iBis thresholds in
                                                    // ascending order.
                                                    BaseByGuestAmt_Temp.sAgeQualifyingCode = "14";
                                                }
                                                // --> 0 - 2 Jahre
                                                else if (Kinderpreisstufe_Temp.iBis <= 2)
                                                {
                                                    BaseByGuestAmt_Temp.sAgeQualifyingCode = "3";
                                                }
                                                // --> 0 - 10 Jahre
                                                else if (Kinderpreisstufe_Temp.iBis <= 10)
                                                {
                                                    BaseByGuestAmt_Temp.sAgeQualifyingCode = "18";
                                                }
                                                // --> 0 - 12 Jahre
                                                else if (Kinderpreisstufe_Temp.iBis <= 12)
                                                {
                                                    BaseByGuestAmt_Temp.sAgeQualifyingCode = "4";
                                                }
                                                // --> 0 - 17 Jahre
                                                else if (Kinderpreisstufe_Temp.iBis <= 17)
                                                {
                                                    BaseByGuestAmt_Temp.sAgeQualifyingCode = "5";
                                                }
                                                // --> Bis 21 Jahre
                                                else if (Kinderpreisstufe_Temp.iBis <= 21)
                                                {
                                                    BaseByGuestAmt_Temp.sAgeQualifyingCode = "6";
                                                }
                                                else
                                                {
                                                    BaseByGuestAmt_Temp.sAgeQualifyingCode = "9";
                                                }
                                                switch (enumWaehrung)
                                                {
                                                    case EnumWaehrung.Euro:
                                                        BaseByGuestAmt_Temp.sCurrencyCode = "EUR";
                                                        break;
                                                    case EnumWaehrung.Dollar:
                                                        BaseByGuestAmt_Temp.sCurrencyCode = "USD";
                                                        break;
                                                    case EnumWaehrung.BritischePfund:
                                                        BaseByGuestAmt_Temp.sCurrencyCode = "GBP";
                                                        break;
                                                    case EnumWaehrung.SchweizerFranken:
                                                        BaseByGuestAmt_Temp.sCurrencyCode = "CHF";
                                                        break;
                                                }
                                                // Amounts are appended in row order, so equal days
                                                // compare equal in the merge only when their rows
                                                // arrived in the same order.
                                                Rate_Temp.List_BaseByGuestAmt.Add(BaseByGuestAmt_Temp);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    //----------------------------------------------------------------
                    // Zusammenfassen von Änderung
                    //----------------------------------------------------------------
                    if (Preise_Temp.RatePlans.List_RatePlan.Count > 0)
                    {
                        // Merge pass per rate plan. After sorting by room code and start date,
                        // neighbouring Rates with the same room code and equal amounts, whose
                        // dates touch, become one Rate.
                        for (int i2 = 0; i2 < Preise_Temp.RatePlans.List_RatePlan.Count; i2++)
                        {
                            if (Preise_Temp.RatePlans.List_RatePlan[i2].List_Rate != null)
                            {
                                // --> Nach Zimmer und Datum sortieren
                                Preise_Temp.RatePlans.List_RatePlan[i2].List_Rate = Preise_Temp.RatePlans.List_RatePlan[i2]
                                    .List_Rate.OrderBy(o => o.sInvCode)
                                    .ThenBy(o => o.sStart)
                                    .ToList();

                                // The sort uses the yyyy-MM-dd text, which orders chronologically.
                                // Example: one-day Rates for the same room on days 10, 11 and 12
                                // with equal amounts. Day 10 absorbs day 11, and its end becomes
                                // 11. Stepping back re-tests the same index, which then absorbs
                                // day 12, leaving one Rate from 10 to 12.
                                for (int i3 = 0; i3 < Preise_Temp.RatePlans.List_RatePlan[i2].List_Rate.Count; i3++)
                                {
                                    // --> Wenn gleich
                                    if (i3 + 1 < Preise_Temp.RatePlans.List_RatePlan[i2].List_Rate.Count
                                        && Preise_Temp.RatePlans.List_RatePlan[i2].List_Rate[i3].sInvCode == Preise_Temp.RatePlans.List_RatePlan[i2].List_Rate[i3 + 1].sInvCode
                                        && Check_Daten(sHotelId, Preise_Temp.RatePlans.List_RatePlan[i2].List_Rate[i3], Preise_Temp.RatePlans.List_RatePlan[i2].List_Rate[i3 + 1]))
                                    {
                                        // --> Wenn ein Tag an größer ist als der 1. Startet dann yesterday hochsetzen
                                        if (Functions_Temp.Get_Datetime(Preise_Temp.RatePlans.List_RatePlan[i2].List_Rate[i3].sStart).Date
                                            == Functions_Temp.Get_Datetime(Preise_Temp.RatePlans.List_RatePlan[i2].List_Rate[i3 + 1].sEnd).AddDays(1).Date)
                                        {
                                            // The next Rate ends the day before this one starts,
                                            // so this Rate's start moves back to the next one's
                                            // start.
                                            Preise_Temp.RatePlans.List_RatePlan[i2].List_Rate[i3].sStart = Preise_Temp.RatePlans.List_RatePlan[i2].List_Rate[i3 + 1].sStart;
                                        }
                                        // --> Wenn ein Tag a größer ist als der 1. Endet dann duedate hochsetzen
                                        else if (Functions_Temp.Get_Datetime(Preise_Temp.RatePlans.List_RatePlan[i2].List_Rate[i3].sEnd).AddDays(1).Date
                                            == Functions_Temp.Get_Datetime(Preise_Temp.RatePlans.List_RatePlan[i2].List_Rate[i3 + 1].sStart).Date)
                                        {
                                            // The next Rate starts the day after this one ends, so
                                            // this Rate's end moves forward to the next one's end.
                                            Preise_Temp.RatePlans.List_RatePlan[i2].List_Rate[i3].sEnd = Preise_Temp.RatePlans.List_RatePlan[i2].List_Rate[i3 + 1].sEnd;
                                        }
                                        else
                                        {
                                            // Equal amounts but a gap between the dates: both
                                            // Rates stay, and the loop moves on.
                                            continue;
                                        }
                                        // --> i3+1 löschen
                                        Preise_Temp.RatePlans.List_RatePlan[i2].List_Rate.RemoveAt(i3 + 1);
                                        // After the absorbed Rate is removed, stepping back
                                        // re-tests the same index against its new neighbour, so a
                                        // whole run of days collapses in one pass.
                                        i3--;
                                    }
                                }
                            }
                        }
                        //----------------------------------------------------------------
                        // XML erzeugen
                        //----------------------------------------------------------------
                        var namespaces = new XmlSerializerNamespaces();
                        // Serializing, posting and logging happen only when at least one rate plan
                        // was built; otherwise sResponse stays empty.
                        namespaces.Add("", "http://www.opentravel.org/OTA/2003/05");
                        var serializer = new XmlSerializer(typeof(OTA_HotelRatePlanNotifRQ.Preise));

                        sXml = Functions_Temp.Get_ResponseXml(serializer, Preise_Temp, namespaces, "UTF-8");

                        // Posted without the first 39 characters of the serialized text, as in the
                        // full send.
                        sResponse = Functions_Temp.Send_Request("https://staging.hotel-spider.ch/ota/OTA_HotelRatePlanNotif/2014A", sXml.Substring(39), "", "", "text/xml", false, null, "POST");
                        //----------------------------------------------------------------
                        // Log
                        //----------------------------------------------------------------
                        Functions_Temp.Write_ProtokollWebservice("Connect",
                            Get_XmlProtokoll(sXml, sMessagePasswort),
                            "OTA_HotelRatePlanNotifRQ",
                            "https://staging.hotel-spider.ch/ota/OTA_HotelRatePlanNotif/2014A Request",
                            sHotelId,
                            "Spider");
                        // Request and response are logged once for the whole batch, the request
                        // with the password masked.
                        Functions_Temp.Write_ProtokollWebservice("Connect",
                            sResponse,
                            "OTA_HotelRatePlanNotifRQ",
                            "https://staging.hotel-spider.ch/ota/OTA_HotelRatePlanNotif/2014A Response",
                            sHotelId,
                            "Spider");
                    }
                }
                //----------------------------------------------------------------
                // Response überprüfen
                //----------------------------------------------------------------
                if (sResponse == ""
                    || (sResponse.ToUpper().Contains("SUCCESS")
                    && !sResponse.ToUpper().Contains("ERROR")))
                {
                    // Rows are handed to the update when the reply is empty or contains SUCCESS
                    // without ERROR. An empty reply also covers a failed interface check and a
                    // batch with no rate plan. The whole table is passed, including rows skipped
                    // above.
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "SPIDER");
                }
                else
                {
                    // Otherwise support gets the masked request and the reply, and the table is
                    // not passed to the update.
                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(
                            sHotelId,
                            Get_XmlProtokoll(sXml, sMessagePasswort),
                            sResponse,
                            "Spider");
                }
            }
            catch (Exception Exception_Temp)
            {
                //----------------------------------------------------------------
                // Fehlerprotokoll
                //----------------------------------------------------------------
                Functions_Temp.Write_ProtokollFehler(sHotelId,
                    "IxneDex.BusinessLayer/Connect",
                    GetType().ToString(),
                    MethodBase.GetCurrentMethod().Name,
                    Exception_Temp.Message,
                    Exception_Temp.StackTrace);
                //----------------------------------------------------------------
                // Fehlerprotokoll per Mail
                //----------------------------------------------------------------
                Functions_Temp.Write_EmailFehler(sHotelId,
                    GetType().ToString(),
                    MethodBase.GetCurrentMethod().Name,
                    Exception_Temp.Message,
                    Exception_Temp.StackTrace);
            }
        }
    }
}
