/*
 * Sends a hotel's room prices, minimum stays and closed-to-arrival/departure flags to a channel
 * manager as OTA_HotelRateAmountNotifRQ XML, posted over HTTP. Send_PreiseKomplett sends full data
 * for the current year and the two after it, and folds runs of consecutive days with equal content
 * into date ranges as it walks each category day by day. The four change methods each read a
 * DataTable of single-day changes, build one one-day message per usable row, sort the messages and
 * join equal neighbours into ranges before one request is sent. All five build the same request
 * header from the hotel's channel-manager settings, use Check_Daten to decide whether two messages
 * carry the same content, and log each request and response. The change methods then mark the
 * table rows or mail support depending on the response, and every method logs and mails exceptions
 * instead of rethrowing them.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Viato
{
    using Viato = global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Viato;
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    /// <summary>
    /// The class has no fields, and each method creates its own helper objects. The public methods
    /// therefore do not depend on one another, can be called in any order, and read the hotel's
    /// settings and categories again on every call.
    /// </summary>
    public class OTA_HotelRateAmountNotifRQFunctions
    {
        public OTA_HotelRateAmountNotifRQFunctions()
        {
        }

        /// <summary>
        /// Setzt alle Preise neu für ein Hotel.
        /// </summary>
        /// <param name="sHotelId">Hotel Id.</param>
        public void Send_PreiseKomplett(string sHotelId)
        {
            // Builds and sends one request per mapped category and per year. Functions_Temp is
            // created before the try so that the catch block can still write the error protocol
            // and the error mail through it. The method returns nothing, so failures show up only
            // in the protocol and in mails.
            Functions Functions_Temp = new Functions();
            try
            {
                // Both strings are reused for every category and year. Each request and response
                // pair is logged and checked right after sending, before the next iteration
                // overwrites it.
                string sXmlRequest = "";
                string sXmlResponse = "";

                ViatoFunctions ViatoFunctions_Temp = new ViatoFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                PreiseFunctions PreiseFunctions_Temp = new PreiseFunctions();
                MindestaufenthaltFunctions MindestaufenthaltFunctions_Temp = new MindestaufenthaltFunctions();
                AnreisetageFunctions AnreisetageFunctions_Temp = new AnreisetageFunctions();
                AbreisetageFunctions AbreisetageFunctions_Temp = new AbreisetageFunctions();

                // The settings object drives the run. bAktiv and the four feature flags decide
                // whether anything is sent; sRequestorId and sHotelIdViato fill the header;
                // dAufpreis and enumPreisart set the surcharge; Id selects the category mapping.
                Viato Viato_Temp = ViatoFunctions_Temp.Get_Viato(sHotelId, "Connect");
                // Supplies each message's sId. It is not reset between categories or years, so ids
                // keep rising across all requests of one call. It advances only when a finished
                // run is added to a request.
                int iMessagesCount = 0;

                if (Functions_Temp.Check_HotelId(sHotelId) && Viato_Temp.bAktiv)
                {
                    // If none of the four flags is set, no request is built at all. Each flag is
                    // tested again further down, so a rate carries only the parts that are
                    // enabled.
                    if (Viato_Temp.bPreise || Viato_Temp.bMindestaufenthalt || Viato_Temp.bAnreise || Viato_Temp.bAbreise)
                    {
                        // Covers three calendar years: with current year Y the loop runs for Y,
                        // Y+1 and Y+2, and each year's day loop ends on December 31 of that year.
                        for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                        {
                            // In the current year the days start today, so days already past are
                            // not sent. Later years start on January 1. The time of day is removed
                            // by .Date where the day loop starts.
                            DateTime DateTime_KomplettTemp = DateTime.Now;

                            if (iJahr != DateTime.Now.Year)
                            {
                                DateTime_KomplettTemp = new DateTime(iJahr, 1, 1);
                            }

                            // Categories are fetched again for every year. The price,
                            // minimum-stay, arrival and departure data are requested for iJahr
                            // only, and the lookups by date below search within that data.
                            List<Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                            Preisliste Preisliste_Temp = PreiseFunctions_Temp.Get_Preiseliste(sHotelId, "Connect", iJahr);
                            Mindestaufenthalt Mindestaufenthalt_Temp = MindestaufenthaltFunctions_Temp.Get_Mindestaufenthalt(sHotelId, "Connect", iJahr);
                            Anreisetage Anreisetage_Temp = AnreisetageFunctions_Temp.Get_Anreisetage(iJahr, sHotelId, "Connect");
                            Abreisetage Abreisetage_Temp = AbreisetageFunctions_Temp.Get_Abreisetage(iJahr, sHotelId, "Connect");

                            // Each category is handled on its own and, if it is mapped, gets a
                            // separate request with its own header and its own run of messages.
                            for (int iKategorie = 0; iKategorie < List_Kategorie.Count; iKategorie++)
                            {
                                // Categories whose mapping result equals their own sMapping are
                                // skipped. For the others, the result is the code written into
                                // sKategorieMapping of every message in this request.
                                string sKategorieMapping_Viato = Functions_Temp.Get_MappingSystem(sHotelId, List_Kategorie[iKategorie].Id, List_Kategorie[iKategorie].sMapping, "VIATO", "KATEGORIE_ID", Viato_Temp.Id.ToString());

                                if (sKategorieMapping_Viato != List_Kategorie[iKategorie].sMapping)
                                {
                                    // The request header is rebuilt for each category. The
                                    // requestor id and the hotel id on the receiving side both
                                    // come from the settings object. The change methods below
                                    // build the same header once per call.
                                    OTA_HotelRateAmountNotifRQ.Preise Preise_Temp = new OTA_HotelRateAmountNotifRQ.Preise();
                                    Preise_Temp.POS = new OTA_HotelRateAmountNotifRQ.POS();
                                    Preise_Temp.POS.Source = new OTA_HotelRateAmountNotifRQ.Source();
                                    Preise_Temp.POS.Source.sAgentDutyCode = "AGENT_DUTY_CODE_PLACEHOLDER";
                                    Preise_Temp.POS.Source.RequestorID = new OTA_HotelRateAmountNotifRQ.RequestorID();
                                    Preise_Temp.POS.Source.RequestorID.sSystemId = Viato_Temp.sRequestorId;
                                    Preise_Temp.RateAmountMessages = new OTA_HotelRateAmountNotifRQ.RateAmountMessages();
                                    Preise_Temp.RateAmountMessages.sHotelId = Viato_Temp.sHotelIdViato;

                                    // Holds the message that opens the current run of equal days.
                                    // Its sEnde moves forward while later days match, and it is
                                    // added to the request when a differing day or December 31
                                    // closes the run. The empty instance created here is replaced
                                    // on the first day.
                                    OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Alt = new OTA_HotelRateAmountNotifRQ.RateAmountMessage();

                                    // The category's data for this year is looked up once by
                                    // category id. Any of the four results can be null, and a null
                                    // only leaves that part out of every day's rate; it does not
                                    // stop the category from being sent.
                                    Preise Preise_TempTemp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                    MindestaufenthaltKategorie MindestaufenthaltKategorie_TempTemp = Mindestaufenthalt_Temp.L_MK.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                    AnreisetageKategorie AnreisetageKategorie_TempTemp = Anreisetage_Temp.L_AnK.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                    AbreisetageKategorie AbreisetageKategorie_TempTemp = Abreisetage_Temp.L_AbK.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);

                                    // One iteration per day, from the start date up to December 31
                                    // inclusive. Each day first gets a complete one-day message,
                                    // which the run logic at the end of the loop either merges
                                    // into the open run or adds to the request.
                                    for (DateTime DateTime_Temp = DateTime_KomplettTemp.Date; DateTime_Temp <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                    {
                                        OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Temp = new OTA_HotelRateAmountNotifRQ.RateAmountMessage();
                                        // The id is taken from the counter now. Because the
                                        // counter moves only when a run is added, several
                                        // consecutive days can get the same id, but only the
                                        // message that opens a run is sent.
                                        RateAmountMessage_Temp.sId = iMessagesCount.ToString();
                                        RateAmountMessage_Temp.StatusApplicationControl = new OTA_HotelRateAmountNotifRQ.StatusApplicationControl();
                                        RateAmountMessage_Temp.StatusApplicationControl.sKategorieMapping = sKategorieMapping_Viato;
                                        // Start and end are both this day. Only the opening
                                        // message of a run has its end widened later, so the other
                                        // days' end dates never reach the request.
                                        RateAmountMessage_Temp.StatusApplicationControl.sStart = Functions_Temp.Get_XmlDatum(DateTime_Temp);
                                        RateAmountMessage_Temp.StatusApplicationControl.sEnde = Functions_Temp.Get_XmlDatum(DateTime_Temp);

                                        OTA_HotelRateAmountNotifRQ.Rate Rate_Temp = new OTA_HotelRateAmountNotifRQ.Rate();

                                        // Amounts are added only when the category has price data
                                        // and bPreise is set. Without them the rate has an empty
                                        // amount list, and Check_Daten treats two empty lists as
                                        // equal, so such days still merge if the other parts
                                        // match.
                                        if (Preise_TempTemp != null)
                                        {
                                            if (Viato_Temp.bPreise && Preise_TempTemp.L_P != null)
                                            {
                                                // Per-person pricing: there is one amount per
                                                // occupancy from iMin to iMax, each taken from the
                                                // Person entry whose iAnz equals that occupancy. An
                                                // occupancy with no entry or no price for the day is
                                                // left out, so the list can be shorter than iMax -
                                                // iMin + 1.
                                                if (Preise_TempTemp.enumPreisArt == global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson)
                                                {
                                                    for (int iBelegung = List_Kategorie[iKategorie].iMin; iBelegung <= List_Kategorie[iKategorie].iMax; iBelegung++)
                                                    {
                                                        Person Person_Temp = Preise_TempTemp.L_P.FirstOrDefault(o => o.iAnz == iBelegung);

                                                        if (Person_Temp != null)
                                                        {
                                                            if (Person_Temp.L_PD != null)
                                                            {
                                                                PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                                if (PreisDatum_Temp != null)
                                                                {
                                                                    // Surcharge rule, shared by every price path in this
                                                                    // file. It applies only when both dAufpreis and the
                                                                    // price are positive. Betrag adds the fixed amount;
                                                                    // otherwise dAufpreis counts as a percentage. With a
                                                                    // price of 80 and dAufpreis 10, Betrag gives 90 and
                                                                    // the percentage gives 80 + 0.8 * 10 = 88. A price
                                                                    // of 0 stays 0.
                                                                    double dPreis = PreisDatum_Temp.dPreis;

                                                                    if (Viato_Temp.dAufpreis > 0 && dPreis > 0)
                                                                    {
                                                                        if (Viato_Temp.enumPreisart == EnumPreisart.Betrag)
                                                                        {
                                                                            dPreis += Viato_Temp.dAufpreis;
                                                                        }
                                                                        else
                                                                        {
                                                                            dPreis += (dPreis / 100) * Viato_Temp.dAufpreis;
                                                                        }
                                                                    }

                                                                    // On December 31 the end is set from the matched
                                                                    // price entry. That entry was found by this same
                                                                    // date, so the value equals the one already set when
                                                                    // the message was created.
                                                                    if (DateTime_Temp.Date == new DateTime(iJahr, 12, 31).Date)
                                                                    {
                                                                        RateAmountMessage_Temp.StatusApplicationControl.sEnde = Functions_Temp.Get_XmlDatum(PreisDatum_Temp.Datum.Date);
                                                                    }

                                                                    // sBelegung holds the occupancy and sBetrag the
                                                                    // price after the surcharge. Check_Daten compares
                                                                    // exactly these two strings, so two days merge only
                                                                    // when their amount strings are identical.
                                                                    Rate_Temp.List_BaseByGuestAmt.Add(new OTA_HotelRateAmountNotifRQ.BaseByGuestAmt() { sBelegung = iBelegung.ToString(), sBetrag = dPreis.ToString("") });
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Per-room pricing: the single Person entry with
                                                    // iAnz -1 holds the day's price, and that one price
                                                    // is repeated for every occupancy. With iMin 1, iMax
                                                    // 3 and a price of 90, the rate gets three entries:
                                                    // (1, 90), (2, 90) and (3, 90).
                                                    Person Person_Temp = Preise_TempTemp.L_P.FirstOrDefault(o => o.iAnz == -1);

                                                    if (Person_Temp != null)
                                                    {
                                                        if (Person_Temp.L_PD != null)
                                                        {
                                                            PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                            if (PreisDatum_Temp != null)
                                                            {
                                                                // The surcharge is applied once, before the amount
                                                                // is copied to each occupancy, so every occupancy
                                                                // gets the same raised price.
                                                                double dPreis = PreisDatum_Temp.dPreis;

                                                                if (Viato_Temp.dAufpreis > 0 && dPreis > 0)
                                                                {
                                                                    if (Viato_Temp.enumPreisart == EnumPreisart.Betrag)
                                                                    {
                                                                        dPreis += Viato_Temp.dAufpreis;
                                                                    }
                                                                    else
                                                                    {
                                                                        dPreis += (dPreis / 100) * Viato_Temp.dAufpreis;
                                                                    }
                                                                }

                                                                for (int iBelegung = List_Kategorie[iKategorie].iMin; iBelegung <= List_Kategorie[iKategorie].iMax; iBelegung++)
                                                                {
                                                                    // The year-end adjustment sits inside the occupancy
                                                                    // loop and is repeated once per occupancy. Each pass
                                                                    // writes the same date.
                                                                    if (DateTime_Temp.Date == new DateTime(iJahr, 12, 31).Date)
                                                                    {
                                                                        RateAmountMessage_Temp.StatusApplicationControl.sEnde = Functions_Temp.Get_XmlDatum(PreisDatum_Temp.Datum.Date);
                                                                    }

                                                                    Rate_Temp.List_BaseByGuestAmt.Add(new OTA_HotelRateAmountNotifRQ.BaseByGuestAmt() { sBelegung = iBelegung.ToString(), sBetrag = dPreis.ToString("") });
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // Minimum stay for the day: sMinLOS comes from the
                                        // category's entry for this date, and sMaxLOS is fixed at
                                        // 999. A stored 0 is sent as 1. Days without an entry
                                        // leave both unset, and Check_Daten then sees them as
                                        // different from days that have a value.
                                        if (MindestaufenthaltKategorie_TempTemp != null)
                                        {
                                            if (Viato_Temp.bMindestaufenthalt && MindestaufenthaltKategorie_TempTemp.L_MD != null)
                                            {
                                                MindestaufenthaltDatum MindestaufenthaltDatum_Temp = MindestaufenthaltKategorie_TempTemp.L_MD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                if (MindestaufenthaltDatum_Temp != null)
                                                {
                                                    Rate_Temp.sMinLOS = MindestaufenthaltDatum_Temp.iAnz.ToString();
                                                    Rate_Temp.sMaxLOS = "999";

                                                    if (Rate_Temp.sMinLOS == "0")
                                                    {
                                                        Rate_Temp.sMinLOS = "1";
                                                    }
                                                }
                                            }
                                        }

                                        // Closed to arrival: sCTA is 1 when the day's entry has
                                        // bAktiv set and 0 when it does not. Days without an entry
                                        // get no sCTA. TPA_Extensions is created only when needed
                                        // and is shared with sCTD below, so either flag on its own
                                        // produces the extension.
                                        if (AnreisetageKategorie_TempTemp != null)
                                        {
                                            if (Viato_Temp.bAnreise && AnreisetageKategorie_TempTemp.L_A != null)
                                            {
                                                Aktiv Anreise_Temp = AnreisetageKategorie_TempTemp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                if (Anreise_Temp != null)
                                                {
                                                    if (Rate_Temp.TPA_Extensions == null)
                                                        Rate_Temp.TPA_Extensions = new OTA_HotelRateAmountNotifRQ.TPA_Extensions();

                                                    Rate_Temp.TPA_Extensions.sCTA = "0";

                                                    if (Anreise_Temp.bAktiv)
                                                        Rate_Temp.TPA_Extensions.sCTA = "1";
                                                }
                                            }
                                        }

                                        // Closed to departure is built the same way as sCTA. It
                                        // goes into the same TPA_Extensions object if the arrival
                                        // step has already created one.
                                        if (AbreisetageKategorie_TempTemp != null)
                                        {
                                            if (Viato_Temp.bAbreise && AbreisetageKategorie_TempTemp.L_A != null)
                                            {
                                                Aktiv Abreise_Temp = AbreisetageKategorie_TempTemp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                if (Abreise_Temp != null)
                                                {
                                                    if (Rate_Temp.TPA_Extensions == null)
                                                        Rate_Temp.TPA_Extensions = new OTA_HotelRateAmountNotifRQ.TPA_Extensions();

                                                    Rate_Temp.TPA_Extensions.sCTD = "0";

                                                    if (Abreise_Temp.bAktiv)
                                                        Rate_Temp.TPA_Extensions.sCTD = "1";
                                                }
                                            }
                                        }

                                        // Each day's message holds exactly one rate. Check_Daten
                                        // compares rates by their position in the list, so this
                                        // one-rate layout keeps the comparison lined up between
                                        // days.
                                        RateAmountMessage_Temp.List_Rate.Add(Rate_Temp);

                                        // Run grouping: the first day always opens a run. On each
                                        // later day the new message is compared with the run's
                                        // opening message. If they are equal, the run's end moves
                                        // to this day; if not, the run is added to the request and
                                        // this day opens the next run. Prices 100, 100, 100, 120
                                        // on four days give one message for the first three days
                                        // and a new run from the fourth.
                                        if (DateTime_Temp == DateTime_KomplettTemp.Date)
                                        {
                                            RateAmountMessage_Alt = RateAmountMessage_Temp;
                                        }
                                        else if (DateTime_Temp == new DateTime(iJahr, 12, 31))
                                        {
                                            if (this.Check_Daten(sHotelId, RateAmountMessage_Alt, RateAmountMessage_Temp))
                                            {
                                                RateAmountMessage_Alt.StatusApplicationControl.sEnde = Functions_Temp.Get_XmlDatum(DateTime_Temp);
                                                Preise_Temp.RateAmountMessages.List_RateAmountMessage.Add(RateAmountMessage_Alt);
                                                iMessagesCount++;
                                            }
                                            else
                                            {
                                                Preise_Temp.RateAmountMessages.List_RateAmountMessage.Add(RateAmountMessage_Alt);
                                                iMessagesCount++;

                                                // The counter was just raised for the old run, so
                                                // this last one-day message gets the next id.
                                                RateAmountMessage_Temp.sId = iMessagesCount.ToString();
                                                Preise_Temp.RateAmountMessages.List_RateAmountMessage.Add(RateAmountMessage_Temp);
                                            }
                                        }
                                        else
                                        {
                                            if (this.Check_Daten(sHotelId, RateAmountMessage_Alt, RateAmountMessage_Temp))
                                            {
                                                RateAmountMessage_Alt.StatusApplicationControl.sEnde = Functions_Temp.Get_XmlDatum(DateTime_Temp);
                                            }
                                            else
                                            {
                                                Preise_Temp.RateAmountMessages.List_RateAmountMessage.Add(RateAmountMessage_Alt);
                                                iMessagesCount++;

                                                RateAmountMessage_Alt = RateAmountMessage_Temp;
                                            }
                                        }
                                    }

                                    // The whole request for this category and year is serialized,
                                    // posted as text/xml and then written to the webservice
                                    // protocol twice, once marked as Request and once as Response.
                                    XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelRateAmountNotifRQ.Preise));
                                    sXmlRequest = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, Preise_Temp, null, "UTF-8");

                                    sXmlResponse = Functions_Temp.Send_Request("http://cmm3.cm/ix/ota", sXmlRequest, "", "", "text/xml", false, null, "POST", "", null, false, "");

                                    Functions_Temp.Write_ProtokollWebservice("Connect", sXmlRequest, "OTA_HotelRateAmountNotifRQ", " Request", sHotelId, "Viato", null, null);
                                    Functions_Temp.Write_ProtokollWebservice("Connect", sXmlResponse, "OTA_HotelRateAmountNotifRQ", " Response", sHotelId, "Viato", null, null);

                                    // The response check is case-insensitive through ToUpper. A
                                    // mail to support goes out when the response lacks SUCCESS or
                                    // contains ERROR anywhere. An empty or blank response sends no
                                    // mail here. Either way the loops continue with the next
                                    // category.
                                    if (!string.IsNullOrWhiteSpace(sXmlResponse))
                                    {
                                        if (!sXmlResponse.ToUpper().Contains("SUCCESS") || sXmlResponse.ToUpper().Contains("ERROR"))
                                        {
                                            Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sXmlRequest, sXmlResponse, "Viato", "");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception f)
            {
                // An exception stops the whole run, including categories and years not yet sent.
                // It is written to the error protocol and mailed, and the method itself does not
                // throw.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, f.Message, f.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, f.Message, f.StackTrace);
            }
        }

        /// <summary>
        /// Decides whether two messages have the same content, ignoring their dates, ids and
        /// category codes; this is what lets the day loop and the change methods join them into
        /// ranges. Rates are compared pairwise by index on sMinLOS, sCTA and sCTD, then on each
        /// amount's occupancy and price strings. sMaxLOS is not compared. Returns true when either
        /// rate list is null, and false if an exception occurs.
        /// </summary>
        private bool Check_Daten(string sHotelId, OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Alt, OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Neu)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                // The loops follow the old message's lists. An entry missing at the same index in
                // the new message returns false, while entries the new message has beyond the old
                // one's count are not visited. Two empty rate lists compare as equal.
                if (RateAmountMessage_Alt.List_Rate != null && RateAmountMessage_Neu.List_Rate != null)
                {
                    for (int iRate = 0; iRate < RateAmountMessage_Alt.List_Rate.Count; iRate++)
                    {
                        if (RateAmountMessage_Neu.List_Rate.Count > iRate)
                        {
                            if (RateAmountMessage_Alt.List_Rate[iRate].sMinLOS != RateAmountMessage_Neu.List_Rate[iRate].sMinLOS)
                            {
                                return false;
                            }

                            // The null-conditional access makes a rate without TPA_Extensions
                            // compare as null. So a missing extension and an extension with sCTA
                            // unset are equal, while unset and 0 differ.
                            if (RateAmountMessage_Alt.List_Rate[iRate].TPA_Extensions?.sCTA != RateAmountMessage_Neu.List_Rate[iRate].TPA_Extensions?.sCTA)
                            {
                                return false;
                            }

                            if (RateAmountMessage_Alt.List_Rate[iRate].TPA_Extensions?.sCTD != RateAmountMessage_Neu.List_Rate[iRate].TPA_Extensions?.sCTD)
                            {
                                return false;
                            }

                            // Amounts are compared only when both lists exist. If either list is
                            // null, the amounts count as equal and only the flags above decide.
                            if (RateAmountMessage_Alt.List_Rate[iRate].List_BaseByGuestAmt != null && RateAmountMessage_Neu.List_Rate[iRate].List_BaseByGuestAmt != null)
                            {
                                for (int iBaseByGuestAmt = 0; iBaseByGuestAmt < RateAmountMessage_Alt.List_Rate[iRate].List_BaseByGuestAmt.Count; iBaseByGuestAmt++)
                                {
                                    if (RateAmountMessage_Neu.List_Rate[iRate].List_BaseByGuestAmt.Count > iBaseByGuestAmt)
                                    {
                                        // Occupancy is checked before price, so entries for
                                        // different occupancies, or the same entries in a
                                        // different order, count as a difference even when the
                                        // prices match.
                                        if (RateAmountMessage_Alt.List_Rate[iRate].List_BaseByGuestAmt[iBaseByGuestAmt].sBelegung != RateAmountMessage_Neu.List_Rate[iRate].List_BaseByGuestAmt[iBaseByGuestAmt].sBelegung)
                                        {
                                            return false;
                                        }
                                        else if (RateAmountMessage_Alt.List_Rate[iRate].List_BaseByGuestAmt[iBaseByGuestAmt].sBetrag != RateAmountMessage_Neu.List_Rate[iRate].List_BaseByGuestAmt[iBaseByGuestAmt].sBetrag)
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

                return true;
            }
            catch (Exception e)
            {
                // The error is logged but not mailed here. Returning false makes callers treat the
                // two messages as different and keep them apart.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Setzt geänderte Preise für ein Hotel.
        /// </summary>
        /// <param name="DataTable_Temp">DataTable mit Änderungen.</param>
        /// <param name="sHotelId">Hotel Id.</param>
        public void Send_PreiseAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            // Sends price changes from DataTable_Temp. Each row describes one change through the
            // columns VIATO, KATEGORIE_ID, TAG, JAHR, WERT_NEU and PERSONENANZAHL. All resulting
            // messages go into a single request for the hotel, which is sorted and joined before
            // it is sent.
            Functions Functions_Temp = new Functions();
            try
            {
                string sXmlRequest = "";
                string sXmlResponse = "";

                ViatoFunctions ViatoFunctions_Temp = new ViatoFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                // The settings and categories are read before Check_HotelId runs, and the header
                // below is filled from them even when that check or a flag then stops the send.
                Viato Viato_Temp = ViatoFunctions_Temp.Get_Viato(sHotelId, "Connect");
                List<Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");

                // One request is shared by all rows, whereas the full send builds a separate
                // request for each category and year.
                OTA_HotelRateAmountNotifRQ.Preise Preise_Temp = new OTA_HotelRateAmountNotifRQ.Preise();
                Preise_Temp.POS = new OTA_HotelRateAmountNotifRQ.POS();
                Preise_Temp.POS.Source = new OTA_HotelRateAmountNotifRQ.Source();
                Preise_Temp.POS.Source.sAgentDutyCode = "AGENT_DUTY_CODE_PLACEHOLDER";
                Preise_Temp.POS.Source.RequestorID = new OTA_HotelRateAmountNotifRQ.RequestorID();
                Preise_Temp.POS.Source.RequestorID.sSystemId = Viato_Temp.sRequestorId;
                Preise_Temp.RateAmountMessages = new OTA_HotelRateAmountNotifRQ.RateAmountMessages();
                Preise_Temp.RateAmountMessages.sHotelId = Viato_Temp.sHotelIdViato;

                int iMessagesCount = 0;

                // Without bPreise, or with an inactive connection, nothing is sent and
                // sXmlResponse stays empty. The final check treats an empty response as success.
                if (Functions_Temp.Check_HotelId(sHotelId) && Viato_Temp.bAktiv && Viato_Temp.bPreise)
                {
                    for (int iRow = 0; iRow < DataTable_Temp.Rows.Count; iRow++)
                    {
                        // Rows whose VIATO column is true are skipped. Convert.ToBoolean throws on
                        // DBNull, and that exception ends the whole method through the catch
                        // block.
                        if (!Convert.ToBoolean(DataTable_Temp.Rows[iRow]["VIATO"]))
                        {
                            // The row's category id passes through Check_NullValues with GUID and
                            // is then cast to Guid. Rows that name a category not in the hotel's
                            // list are skipped.
                            Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iRow]["KATEGORIE_ID"], "GUID"));

                            if (Kategorie_Temp != null)
                            {
                                string sKategorieMapping_Viato = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "VIATO", "KATEGORIE_ID", Viato_Temp.Id.ToString());

                                if (sKategorieMapping_Viato != Kategorie_Temp.sMapping)
                                {
                                    // TAG is the day of the year counted from 1. TAG 1 is January
                                    // 1, TAG 32 is February 1, and TAG 60 is February 29 in a leap
                                    // year or March 1 otherwise.
                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iRow]["TAG"], "INT"));
                                    int iJahr = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iRow]["JAHR"], "INT"));

                                    DateTime DateTime_Temp = new DateTime(iJahr, 1, 1);
                                    DateTime DateTime_TempTemp = DateTime_Temp.AddDays(iTag - 1);

                                    // WERT_NEU holds the new price as text. Get_Decimal turns it
                                    // into a number before the surcharge is added.
                                    string sWert_Neu = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iRow]["WERT_NEU"], "STRING").ToString();
                                    double dPreis = Convert.ToDouble(Functions_Temp.Get_Decimal(sWert_Neu));
                                    int iPersonenAnzahl = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iRow]["PERSONENANZAHL"], "INT"));

                                    // PERSONENANZAHL selects the occupancy. A value of 0 skips the
                                    // row, -1 stands for a per-room price sent for every occupancy
                                    // of the category, and any other value is sent for exactly
                                    // that occupancy.
                                    if (iPersonenAnzahl != 0)
                                    {
                                        if (Viato_Temp.dAufpreis > 0 && dPreis > 0)
                                        {
                                            if (Viato_Temp.enumPreisart == EnumPreisart.Betrag)
                                            {
                                                dPreis += Viato_Temp.dAufpreis;
                                            }
                                            else
                                            {
                                                dPreis += (dPreis / 100) * Viato_Temp.dAufpreis;
                                            }
                                        }

                                        if (iPersonenAnzahl == -1)
                                        {
                                            // One message per occupancy, each a one-day range with
                                            // the same price. With iMin 2 and iMax 4, a single row
                                            // produces three messages, for occupancies 2, 3 and 4.
                                            for (int iBelegung = Kategorie_Temp.iMin; iBelegung <= Kategorie_Temp.iMax; iBelegung++)
                                            {
                                                OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Temp = new OTA_HotelRateAmountNotifRQ.RateAmountMessage();
                                                RateAmountMessage_Temp.sId = iMessagesCount.ToString();
                                                RateAmountMessage_Temp.StatusApplicationControl = new OTA_HotelRateAmountNotifRQ.StatusApplicationControl();
                                                RateAmountMessage_Temp.StatusApplicationControl.sStart = Functions_Temp.Get_XmlDatum(DateTime_TempTemp);
                                                RateAmountMessage_Temp.StatusApplicationControl.sEnde = Functions_Temp.Get_XmlDatum(DateTime_TempTemp);
                                                RateAmountMessage_Temp.StatusApplicationControl.sKategorieMapping = sKategorieMapping_Viato;

                                                OTA_HotelRateAmountNotifRQ.Rate Rate_Temp = new OTA_HotelRateAmountNotifRQ.Rate();
                                                Rate_Temp.List_BaseByGuestAmt.Add(new OTA_HotelRateAmountNotifRQ.BaseByGuestAmt() { sBelegung = iBelegung.ToString(), sBetrag = dPreis.ToString() });

                                                RateAmountMessage_Temp.List_Rate.Add(Rate_Temp);

                                                Preise_Temp.RateAmountMessages.List_RateAmountMessage.Add(RateAmountMessage_Temp);

                                                iMessagesCount++;
                                            }
                                        }
                                        else
                                        {
                                            // A single message for the given occupancy. Like the
                                            // per-room branch, it carries only an amount, with no
                                            // minimum stay or arrival and departure flags.
                                            OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Temp = new OTA_HotelRateAmountNotifRQ.RateAmountMessage();
                                            RateAmountMessage_Temp.sId = iMessagesCount.ToString();
                                            RateAmountMessage_Temp.StatusApplicationControl = new OTA_HotelRateAmountNotifRQ.StatusApplicationControl();
                                            RateAmountMessage_Temp.StatusApplicationControl.sStart = Functions_Temp.Get_XmlDatum(DateTime_TempTemp);
                                            RateAmountMessage_Temp.StatusApplicationControl.sEnde = Functions_Temp.Get_XmlDatum(DateTime_TempTemp);
                                            RateAmountMessage_Temp.StatusApplicationControl.sKategorieMapping = sKategorieMapping_Viato;

                                            OTA_HotelRateAmountNotifRQ.Rate Rate_Temp = new OTA_HotelRateAmountNotifRQ.Rate();
                                            Rate_Temp.List_BaseByGuestAmt.Add(new OTA_HotelRateAmountNotifRQ.BaseByGuestAmt() { sBelegung = iPersonenAnzahl.ToString(), sBetrag = dPreis.ToString() });

                                            RateAmountMessage_Temp.List_Rate.Add(Rate_Temp);

                                            Preise_Temp.RateAmountMessages.List_RateAmountMessage.Add(RateAmountMessage_Temp);

                                            iMessagesCount++;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Nothing is sent when no row produced a message, which leaves sXmlResponse
                    // empty.
                    if (Preise_Temp.RateAmountMessages.List_RateAmountMessage.Count > 0)
                    {
                        // Sorting by category code and then by the start string puts each
                        // category's days next to each other. The order comes from comparing the
                        // strings returned by Get_XmlDatum. OrderBy is stable, so messages with
                        // equal keys, such as the occupancies of one day, keep the order in which
                        // they were added.
                        Preise_Temp.RateAmountMessages.List_RateAmountMessage = Preise_Temp.RateAmountMessages.List_RateAmountMessage.OrderBy(o => o.StatusApplicationControl.sKategorieMapping).ThenBy(o => o.StatusApplicationControl.sStart).ToList();

                        // Joins neighbouring messages with equal content into one range. If the
                        // pair is equal, the first message takes the second's start when the
                        // second ends the day before it, or the second's end when the second
                        // starts the day after it. The second message is then removed. Equal
                        // messages for days 10, 11 and 12 become 10–11 and then 10–12.
                        for (int iMessage = 0; iMessage < Preise_Temp.RateAmountMessages.List_RateAmountMessage.Count; iMessage++)
                        {
                            if (iMessage + 1 < Preise_Temp.RateAmountMessages.List_RateAmountMessage.Count)
                            {
                                if (this.Check_Daten(sHotelId, Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage], Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage + 1]))
                                {
                                    if (Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage].StatusApplicationControl.sStart).Date == Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage + 1].StatusApplicationControl.sEnde).AddDays(1).Date)
                                    {
                                        Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage].StatusApplicationControl.sStart = Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage + 1].StatusApplicationControl.sStart;
                                    }
                                    else if (Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage].StatusApplicationControl.sEnde).AddDays(1).Date == Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage + 1].StatusApplicationControl.sStart).Date)
                                    {
                                        Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage].StatusApplicationControl.sEnde = Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage + 1].StatusApplicationControl.sEnde;
                                    }
                                    else
                                    {
                                        // The pair matches in content but not in dates, so both
                                        // messages stay and the loop moves on without removing
                                        // anything.
                                        continue;
                                    }

                                    Preise_Temp.RateAmountMessages.List_RateAmountMessage.RemoveAt(iMessage + 1);

                                    // Stepping back cancels the loop's increment. The same index
                                    // is then tested again against what is now its next element,
                                    // which lets a range keep growing.
                                    iMessage--;
                                }
                            }
                        }

                        // Serialized, posted and logged the same way as in the full send, but only
                        // once, for all rows together.
                        XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelRateAmountNotifRQ.Preise));
                        sXmlRequest = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, Preise_Temp, null, "UTF-8");

                        sXmlResponse = Functions_Temp.Send_Request("http://cmm3.cm/ix/ota", sXmlRequest, "", "", "text/xml", false, null, "POST", "", null, false, "");

                        Functions_Temp.Write_ProtokollWebservice("Connect", sXmlRequest, "OTA_HotelRateAmountNotifRQ", " Request", sHotelId, "Viato", null, null);
                        Functions_Temp.Write_ProtokollWebservice("Connect", sXmlResponse, "OTA_HotelRateAmountNotifRQ", " Response", sHotelId, "Viato", null, null);
                    }
                }

                // The change rows are marked as transferred when the response contains "SUCCESS"
                // without "ERROR", or when nothing was sent and the response is still empty. In
                // the failure case the rows stay unmarked and support gets an e-mail.
                if (sXmlResponse == "" || (sXmlResponse.ToUpper().Contains("SUCCESS") && !sXmlResponse.ToUpper().Contains("ERROR")))
                {
                    // The whole table is passed, so rows skipped above for being already
                    // transferred, for an unknown category or for occupancy 0 are handed over
                    // along with the sent ones.
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "VIATO", 0);
                }
                else
                {
                    // On failure, support receives both the request and the response that came
                    // back.
                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sXmlRequest, sXmlResponse, "Viato", "");
                }
            }
            catch (Exception e)
            {
                // An exception thrown before the marking step leaves the rows unmarked. It is
                // logged and mailed and is not rethrown.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }
        }

        /// <summary>
        /// Setzt geänderte Mindestaufenthalte für ein Hotel.
        /// </summary>
        /// <param name="DataTable_Temp">DataTable mit Änderungen.</param>
        /// <param name="sHotelId">Hotel Id.</param>
        public void Send_MindestaufenthaltAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            // Sends minimum-stay changes. It uses the same row layout, the same single request and
            // the same sorting and joining as the price changes. Sending depends on
            // bMindestaufenthalt instead of bPreise, and the PERSONENANZAHL column is not read.
            Functions Functions_Temp = new Functions();
            try
            {
                string sXmlRequest = "";
                string sXmlResponse = "";

                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                List<Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");

                ViatoFunctions ViatoFunctions_Temp = new ViatoFunctions();
                Viato Viato_Temp = ViatoFunctions_Temp.Get_Viato(sHotelId, "Connect");

                OTA_HotelRateAmountNotifRQ.Preise Preise_Temp = new OTA_HotelRateAmountNotifRQ.Preise();
                Preise_Temp.POS = new OTA_HotelRateAmountNotifRQ.POS();
                Preise_Temp.POS.Source = new OTA_HotelRateAmountNotifRQ.Source();
                Preise_Temp.POS.Source.sAgentDutyCode = "AGENT_DUTY_CODE_PLACEHOLDER";
                Preise_Temp.POS.Source.RequestorID = new OTA_HotelRateAmountNotifRQ.RequestorID();
                Preise_Temp.POS.Source.RequestorID.sSystemId = Viato_Temp.sRequestorId;
                Preise_Temp.RateAmountMessages = new OTA_HotelRateAmountNotifRQ.RateAmountMessages();
                Preise_Temp.RateAmountMessages.sHotelId = Viato_Temp.sHotelIdViato;

                int iMessagesCount = 0;

                // Without bMindestaufenthalt no request is sent, and the empty response then
                // counts as success in the final check.
                if (Functions_Temp.Check_HotelId(sHotelId) && Viato_Temp.bAktiv && Viato_Temp.bMindestaufenthalt)
                {
                    for (int iRow = 0; iRow < DataTable_Temp.Rows.Count; iRow++)
                    {
                        if (!Convert.ToBoolean(DataTable_Temp.Rows[iRow]["VIATO"]))
                        {
                            // The category is found in the same way as for prices. Rows for
                            // unknown categories, or for categories whose mapping equals their own
                            // sMapping, produce no message.
                            Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iRow]["KATEGORIE_ID"], "GUID"));

                            if (Kategorie_Temp != null)
                            {
                                string sKategorieMapping_Viato = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "VIATO", "KATEGORIE_ID", Viato_Temp.Id.ToString());

                                if (sKategorieMapping_Viato != Kategorie_Temp.sMapping)
                                {
                                    // TAG and JAHR give the date in the same way as for prices:
                                    // January 1 of JAHR plus TAG - 1 days.
                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iRow]["TAG"], "INT"));
                                    int iJahr = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iRow]["JAHR"], "INT"));

                                    DateTime DateTime_Temp = new DateTime(iJahr, 1, 1);
                                    DateTime DateTime_TempTemp = DateTime_Temp.AddDays(iTag - 1);

                                    // WERT_NEU is taken as text and sent unchanged as sMinLOS.
                                    string sWert_Neu = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iRow]["WERT_NEU"], "STRING").ToString();

                                    OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Temp = new OTA_HotelRateAmountNotifRQ.RateAmountMessage();
                                    RateAmountMessage_Temp.sId = iMessagesCount.ToString();
                                    RateAmountMessage_Temp.StatusApplicationControl = new OTA_HotelRateAmountNotifRQ.StatusApplicationControl();
                                    RateAmountMessage_Temp.StatusApplicationControl.sStart = Functions_Temp.Get_XmlDatum(DateTime_TempTemp);
                                    RateAmountMessage_Temp.StatusApplicationControl.sEnde = Functions_Temp.Get_XmlDatum(DateTime_TempTemp);
                                    RateAmountMessage_Temp.StatusApplicationControl.sKategorieMapping = sKategorieMapping_Viato;

                                    // Each message carries one rate with only sMinLOS and sMaxLOS
                                    // 999 set. Check_Daten therefore joins neighbouring days of a
                                    // category whose text values are identical.
                                    RateAmountMessage_Temp.List_Rate.Add(new OTA_HotelRateAmountNotifRQ.Rate() { sMinLOS = sWert_Neu, sMaxLOS = "999" });

                                    Preise_Temp.RateAmountMessages.List_RateAmountMessage.Add(RateAmountMessage_Temp);

                                    iMessagesCount++;
                                }
                            }
                        }
                    }

                    if (Preise_Temp.RateAmountMessages.List_RateAmountMessage.Count > 0)
                    {
                        // Sorted and joined exactly as in the price changes. A run of consecutive
                        // days with the same minimum stay collapses into one range per category.
                        Preise_Temp.RateAmountMessages.List_RateAmountMessage = Preise_Temp.RateAmountMessages.List_RateAmountMessage.OrderBy(o => o.StatusApplicationControl.sKategorieMapping).ThenBy(o => o.StatusApplicationControl.sStart).ToList();

                        for (int iMessage = 0; iMessage < Preise_Temp.RateAmountMessages.List_RateAmountMessage.Count; iMessage++)
                        {
                            if (iMessage + 1 < Preise_Temp.RateAmountMessages.List_RateAmountMessage.Count)
                            {
                                if (this.Check_Daten(sHotelId, Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage], Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage + 1]))
                                {
                                    if (Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage].StatusApplicationControl.sStart).Date == Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage + 1].StatusApplicationControl.sEnde).AddDays(1).Date)
                                    {
                                        Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage].StatusApplicationControl.sStart = Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage + 1].StatusApplicationControl.sStart;
                                    }
                                    else if (Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage].StatusApplicationControl.sEnde).AddDays(1).Date == Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage + 1].StatusApplicationControl.sStart).Date)
                                    {
                                        Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage].StatusApplicationControl.sEnde = Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage + 1].StatusApplicationControl.sEnde;
                                    }
                                    else
                                    {
                                        // Equal values on days that are not adjacent stay as
                                        // separate messages.
                                        continue;
                                    }

                                    Preise_Temp.RateAmountMessages.List_RateAmountMessage.RemoveAt(iMessage + 1);

                                    iMessage--;
                                }
                            }
                        }

                        XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelRateAmountNotifRQ.Preise));
                        sXmlRequest = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, Preise_Temp, null, "UTF-8");

                        // One POST for all collected changes. The request and the response are
                        // logged before the marking check.
                        sXmlResponse = Functions_Temp.Send_Request("http://cmm3.cm/ix/ota", sXmlRequest, "", "", "text/xml", false, null, "POST", "", null, false, "");

                        Functions_Temp.Write_ProtokollWebservice("Connect", sXmlRequest, "OTA_HotelRateAmountNotifRQ", " Request", sHotelId, "Viato", null, null);
                        Functions_Temp.Write_ProtokollWebservice("Connect", sXmlResponse, "OTA_HotelRateAmountNotifRQ", " Response", sHotelId, "Viato", null, null);
                    }
                }

                // Same rule as for prices: rows are marked only when the response has "SUCCESS"
                // and no "ERROR", or is empty.
                if (sXmlResponse == "" || (sXmlResponse.ToUpper().Contains("SUCCESS") && !sXmlResponse.ToUpper().Contains("ERROR")))
                {
                    // As in the price method, the whole table is handed to
                    // Update_AenderungenSchnittstelle with the same arguments.
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "VIATO", 0);
                }
                else
                {
                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sXmlRequest, sXmlResponse, "Viato", "");
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and mailed. Rows are left unmarked when the exception
                // occurs before the marking step.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }
        }

        /// <summary>
        /// Setzt geänderte Anreisetage für ein Hotel.
        /// </summary>
        /// <param name="DataTable_Temp">DataTable mit Änderungen.</param>
        /// <param name="sHotelId">Hotel Id.</param>
        public void Send_AnreisetageAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            // Sends arrival-day changes. Each row becomes a one-day message whose rate carries
            // only sCTA. Filtering, sorting, joining, sending and marking follow the other change
            // methods, and sending depends on bAnreise.
            Functions Functions_Temp = new Functions();
            try
            {
                string sXmlRequest = "";
                string sXmlResponse = "";

                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                List<Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");

                ViatoFunctions ViatoFunctions_Temp = new ViatoFunctions();
                Viato Viato_Temp = ViatoFunctions_Temp.Get_Viato(sHotelId, "Connect");

                OTA_HotelRateAmountNotifRQ.Preise Preise_Temp = new OTA_HotelRateAmountNotifRQ.Preise();
                Preise_Temp.POS = new OTA_HotelRateAmountNotifRQ.POS();
                Preise_Temp.POS.Source = new OTA_HotelRateAmountNotifRQ.Source();
                Preise_Temp.POS.Source.sAgentDutyCode = "AGENT_DUTY_CODE_PLACEHOLDER";
                Preise_Temp.POS.Source.RequestorID = new OTA_HotelRateAmountNotifRQ.RequestorID();
                Preise_Temp.POS.Source.RequestorID.sSystemId = Viato_Temp.sRequestorId;
                Preise_Temp.RateAmountMessages = new OTA_HotelRateAmountNotifRQ.RateAmountMessages();
                Preise_Temp.RateAmountMessages.sHotelId = Viato_Temp.sHotelIdViato;

                int iMessagesCount = 0;

                // Without bAnreise nothing is sent, and the table is marked because the response
                // stays empty.
                if (Functions_Temp.Check_HotelId(sHotelId) && Viato_Temp.bAktiv && Viato_Temp.bAnreise)
                {
                    for (int iRow = 0; iRow < DataTable_Temp.Rows.Count; iRow++)
                    {
                        if (!Convert.ToBoolean(DataTable_Temp.Rows[iRow]["VIATO"]))
                        {
                            Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iRow]["KATEGORIE_ID"], "GUID"));

                            if (Kategorie_Temp != null)
                            {
                                string sKategorieMapping_Viato = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "VIATO", "KATEGORIE_ID", Viato_Temp.Id.ToString());

                                if (sKategorieMapping_Viato != Kategorie_Temp.sMapping)
                                {
                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iRow]["TAG"], "INT"));
                                    int iJahr = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iRow]["JAHR"], "INT"));

                                    DateTime DateTime_Temp = new DateTime(iJahr, 1, 1);
                                    DateTime DateTime_TempTemp = DateTime_Temp.AddDays(iTag - 1);

                                    // WERT_NEU goes through Check_NullValues with BOOL, is turned
                                    // into text and is read back as a bool by Get_Boolean.
                                    bool bWert_Neu = Functions_Temp.Get_Boolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iRow]["WERT_NEU"], "BOOL").ToString());

                                    OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Temp = new OTA_HotelRateAmountNotifRQ.RateAmountMessage();
                                    RateAmountMessage_Temp.sId = iMessagesCount.ToString();
                                    RateAmountMessage_Temp.StatusApplicationControl = new OTA_HotelRateAmountNotifRQ.StatusApplicationControl();
                                    RateAmountMessage_Temp.StatusApplicationControl.sStart = Functions_Temp.Get_XmlDatum(DateTime_TempTemp);
                                    RateAmountMessage_Temp.StatusApplicationControl.sEnde = Functions_Temp.Get_XmlDatum(DateTime_TempTemp);
                                    RateAmountMessage_Temp.StatusApplicationControl.sKategorieMapping = sKategorieMapping_Viato;

                                    OTA_HotelRateAmountNotifRQ.Rate Rate_Temp = new OTA_HotelRateAmountNotifRQ.Rate();
                                    // The extension is always created with sCTA 0, so a false
                                    // value is sent explicitly rather than left out. sCTD is not
                                    // set.
                                    Rate_Temp.TPA_Extensions = new OTA_HotelRateAmountNotifRQ.TPA_Extensions() { sCTA = "0" };

                                    if (bWert_Neu)
                                    {
                                        Rate_Temp.TPA_Extensions.sCTA = "1";
                                    }

                                    RateAmountMessage_Temp.List_Rate.Add(Rate_Temp);

                                    Preise_Temp.RateAmountMessages.List_RateAmountMessage.Add(RateAmountMessage_Temp);

                                    iMessagesCount++;
                                }
                            }
                        }
                    }

                    if (Preise_Temp.RateAmountMessages.List_RateAmountMessage.Count > 0)
                    {
                        Preise_Temp.RateAmountMessages.List_RateAmountMessage = Preise_Temp.RateAmountMessages.List_RateAmountMessage.OrderBy(o => o.StatusApplicationControl.sKategorieMapping).ThenBy(o => o.StatusApplicationControl.sStart).ToList();

                        // With no amounts, no minimum stay and no sCTD set, two messages count as
                        // equal exactly when their sCTA values match.
                        for (int iMessage = 0; iMessage < Preise_Temp.RateAmountMessages.List_RateAmountMessage.Count; iMessage++)
                        {
                            if (iMessage + 1 < Preise_Temp.RateAmountMessages.List_RateAmountMessage.Count)
                            {
                                if (this.Check_Daten(sHotelId, Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage], Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage + 1]))
                                {
                                    if (Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage].StatusApplicationControl.sStart).Date == Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage + 1].StatusApplicationControl.sEnde).AddDays(1).Date)
                                    {
                                        Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage].StatusApplicationControl.sStart = Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage + 1].StatusApplicationControl.sStart;
                                    }
                                    else if (Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage].StatusApplicationControl.sEnde).AddDays(1).Date == Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage + 1].StatusApplicationControl.sStart).Date)
                                    {
                                        Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage].StatusApplicationControl.sEnde = Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage + 1].StatusApplicationControl.sEnde;
                                    }
                                    else
                                    {
                                        continue;
                                    }

                                    Preise_Temp.RateAmountMessages.List_RateAmountMessage.RemoveAt(iMessage + 1);

                                    iMessage--;
                                }
                            }
                        }

                        XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelRateAmountNotifRQ.Preise));
                        sXmlRequest = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, Preise_Temp, null, "UTF-8");

                        sXmlResponse = Functions_Temp.Send_Request("http://cmm3.cm/ix/ota", sXmlRequest, "", "", "text/xml", false, null, "POST", "", null, false, "");

                        Functions_Temp.Write_ProtokollWebservice("Connect", sXmlRequest, "OTA_HotelRateAmountNotifRQ", " Request", sHotelId, "Viato", null, null);
                        Functions_Temp.Write_ProtokollWebservice("Connect", sXmlResponse, "OTA_HotelRateAmountNotifRQ", " Response", sHotelId, "Viato", null, null);
                    }
                }

                // Marking rule as in the price and minimum-stay methods: the response must be
                // empty, or contain SUCCESS and no ERROR.
                if (sXmlResponse == "" || (sXmlResponse.ToUpper().Contains("SUCCESS") && !sXmlResponse.ToUpper().Contains("ERROR")))
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "VIATO", 0);
                }
                else
                {
                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sXmlRequest, sXmlResponse, "Viato", "");
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and mailed and are not rethrown.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }
        }

        /// <summary>
        /// Setzt geänderte Abreisetage für ein Hotel.
        /// </summary>
        /// <param name="DataTable_Temp">DataTable mit Änderungen.</param>
        /// <param name="sHotelId">Hotel Id.</param>
        public void Send_AbreisetageAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            // Sends departure-day changes and mirrors the arrival method. The flag goes into sCTD,
            // sending depends on bAbreise, and filtering, joining, sending and marking are the
            // same.
            Functions Functions_Temp = new Functions();
            try
            {
                string sXmlRequest = "";
                string sXmlResponse = "";

                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                List<Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");

                ViatoFunctions ViatoFunctions_Temp = new ViatoFunctions();
                Viato Viato_Temp = ViatoFunctions_Temp.Get_Viato(sHotelId, "Connect");

                OTA_HotelRateAmountNotifRQ.Preise Preise_Temp = new OTA_HotelRateAmountNotifRQ.Preise();
                Preise_Temp.POS = new OTA_HotelRateAmountNotifRQ.POS();
                Preise_Temp.POS.Source = new OTA_HotelRateAmountNotifRQ.Source();
                Preise_Temp.POS.Source.sAgentDutyCode = "AGENT_DUTY_CODE_PLACEHOLDER";
                Preise_Temp.POS.Source.RequestorID = new OTA_HotelRateAmountNotifRQ.RequestorID();
                Preise_Temp.POS.Source.RequestorID.sSystemId = Viato_Temp.sRequestorId;
                Preise_Temp.RateAmountMessages = new OTA_HotelRateAmountNotifRQ.RateAmountMessages();
                Preise_Temp.RateAmountMessages.sHotelId = Viato_Temp.sHotelIdViato;

                int iMessagesCount = 0;

                // Without bAbreise nothing is sent, and the empty response leads to the rows being
                // marked.
                if (Functions_Temp.Check_HotelId(sHotelId) && Viato_Temp.bAktiv && Viato_Temp.bAbreise)
                {
                    for (int iRow = 0; iRow < DataTable_Temp.Rows.Count; iRow++)
                    {
                        if (!Convert.ToBoolean(DataTable_Temp.Rows[iRow]["VIATO"]))
                        {
                            Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iRow]["KATEGORIE_ID"], "GUID"));

                            if (Kategorie_Temp != null)
                            {
                                string sKategorieMapping_Viato = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "VIATO", "KATEGORIE_ID", Viato_Temp.Id.ToString());

                                if (sKategorieMapping_Viato != Kategorie_Temp.sMapping)
                                {
                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iRow]["TAG"], "INT"));
                                    int iJahr = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iRow]["JAHR"], "INT"));

                                    DateTime DateTime_Temp = new DateTime(iJahr, 1, 1);
                                    // January 1 of JAHR plus TAG - 1 days, so TAG 1 is January 1.
                                    DateTime DateTime_TempTemp = DateTime_Temp.AddDays(iTag - 1);

                                    // The new value is read through Check_NullValues with BOOL and
                                    // Get_Boolean, as for arrival days.
                                    bool bWert_Neu = Functions_Temp.Get_Boolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iRow]["WERT_NEU"], "BOOL").ToString());

                                    OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Temp = new OTA_HotelRateAmountNotifRQ.RateAmountMessage();
                                    RateAmountMessage_Temp.sId = iMessagesCount.ToString();
                                    RateAmountMessage_Temp.StatusApplicationControl = new OTA_HotelRateAmountNotifRQ.StatusApplicationControl();
                                    RateAmountMessage_Temp.StatusApplicationControl.sStart = Functions_Temp.Get_XmlDatum(DateTime_TempTemp);
                                    RateAmountMessage_Temp.StatusApplicationControl.sEnde = Functions_Temp.Get_XmlDatum(DateTime_TempTemp);
                                    RateAmountMessage_Temp.StatusApplicationControl.sKategorieMapping = sKategorieMapping_Viato;

                                    OTA_HotelRateAmountNotifRQ.Rate Rate_Temp = new OTA_HotelRateAmountNotifRQ.Rate();
                                    // sCTD starts at 0 and becomes 1 for a true value. sCTA is not
                                    // set on these messages.
                                    Rate_Temp.TPA_Extensions = new OTA_HotelRateAmountNotifRQ.TPA_Extensions() { sCTD = "0" };

                                    if (bWert_Neu)
                                    {
                                        Rate_Temp.TPA_Extensions.sCTD = "1";
                                    }

                                    RateAmountMessage_Temp.List_Rate.Add(Rate_Temp);

                                    Preise_Temp.RateAmountMessages.List_RateAmountMessage.Add(RateAmountMessage_Temp);

                                    iMessagesCount++;
                                }
                            }
                        }
                    }

                    if (Preise_Temp.RateAmountMessages.List_RateAmountMessage.Count > 0)
                    {
                        Preise_Temp.RateAmountMessages.List_RateAmountMessage = Preise_Temp.RateAmountMessages.List_RateAmountMessage.OrderBy(o => o.StatusApplicationControl.sKategorieMapping).ThenBy(o => o.StatusApplicationControl.sStart).ToList();

                        // Equal neighbours are joined as in the other change methods. Here, equal
                        // means the same sCTD.
                        for (int iMessage = 0; iMessage < Preise_Temp.RateAmountMessages.List_RateAmountMessage.Count; iMessage++)
                        {
                            if (iMessage + 1 < Preise_Temp.RateAmountMessages.List_RateAmountMessage.Count)
                            {
                                if (this.Check_Daten(sHotelId, Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage], Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage + 1]))
                                {
                                    if (Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage].StatusApplicationControl.sStart).Date == Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage + 1].StatusApplicationControl.sEnde).AddDays(1).Date)
                                    {
                                        Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage].StatusApplicationControl.sStart = Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage + 1].StatusApplicationControl.sStart;
                                    }
                                    else if (Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage].StatusApplicationControl.sEnde).AddDays(1).Date == Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage + 1].StatusApplicationControl.sStart).Date)
                                    {
                                        Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage].StatusApplicationControl.sEnde = Preise_Temp.RateAmountMessages.List_RateAmountMessage[iMessage + 1].StatusApplicationControl.sEnde;
                                    }
                                    else
                                    {
                                        continue;
                                    }

                                    Preise_Temp.RateAmountMessages.List_RateAmountMessage.RemoveAt(iMessage + 1);

                                    iMessage--;
                                }
                            }
                        }

                        XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelRateAmountNotifRQ.Preise));
                        sXmlRequest = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, Preise_Temp, null, "UTF-8");

                        // One POST for all departure changes, followed by logging of the request
                        // and the response.
                        sXmlResponse = Functions_Temp.Send_Request("http://cmm3.cm/ix/ota", sXmlRequest, "", "", "text/xml", false, null, "POST", "", null, false, "");

                        Functions_Temp.Write_ProtokollWebservice("Connect", sXmlRequest, "OTA_HotelRateAmountNotifRQ", " Request", sHotelId, "Viato", null, null);
                        Functions_Temp.Write_ProtokollWebservice("Connect", sXmlResponse, "OTA_HotelRateAmountNotifRQ", " Response", sHotelId, "Viato", null, null);
                    }
                }

                // Same marking rule as in the other change methods. A failed or unclear response
                // sends a mail to support instead.
                if (sXmlResponse == "" || (sXmlResponse.ToUpper().Contains("SUCCESS") && !sXmlResponse.ToUpper().Contains("ERROR")))
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "VIATO", 0);
                }
                else
                {
                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sXmlRequest, sXmlResponse, "Viato", "");
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and mailed here as in every other method of the class.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }
        }
    }
}
