/*
 * Builds OTA_HotelRateAmountNotifRQ price requests from the hotel's category price lists. Each
 * request is posted as escaped XML text inside a SOAP envelope, once for each entry of the hotel's
 * Feratel list that is active and has bPreise set. Send_DatenKomplett exports every mapped
 * category day by day, from today to the end of the year after next, capped at 800 days ahead, and
 * merges equal consecutive days into one date range while it walks. Send_PreiseAenderung exports
 * only the days named in a change table, merges adjacent equal days after sorting, and then marks
 * the table rows. Both use Check_Daten to decide whether two messages carry the same rates, and
 * Send_DatenKomplett uses Get_Preis to compute each day's amounts.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Feratel
{
    using IxneDex = global::IxneDex;
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    /// <summary>
    /// Has no fields. Every method creates its own Functions object and lookup helpers, so nothing
    /// is carried over from one call to the next.
    /// </summary>
    public class OTA_HotelRateAmountNotifRQFunctions
    {
        public OTA_HotelRateAmountNotifRQFunctions()
        {
        }

        /// <summary>
        /// Sends the complete price set for sHotelId, one request for each qualifying entry. The
        /// whole run sits in one try block. An exception at any entry ends the run, so entries
        /// after the failing one are not sent, and the error is logged and emailed in the catch
        /// block below.
        /// </summary>
        public void Send_DatenKomplett(string sHotelId)
        {
            // Declared outside the try block so that the catch block can use it for logging and
            // email.
            Functions Functions_Temp = new Functions();

            try
            {
                IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.FeratelFunctions FeratelFunctions_Temp = new IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.FeratelFunctions();
                IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions KategorieFunctions_Temp = new IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions();
                IxneDex.BusinessLayer.Admin.Preise.PreiseFunctions PreiseFunctions_Temp = new IxneDex.BusinessLayer.Admin.Preise.PreiseFunctions();
                IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagPreiseFunctions HpVpZuschlagPreiseFunctions_Temp = new IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagPreiseFunctions();
                // The list is read before Check_HotelId is tested. It only supplies the
                // sHotelIdFeratel keys, because each entry is fetched again by Get_Feratel inside
                // the loop.
                List<IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Feratel> Feratel_Liste = FeratelFunctions_Temp.Get_FeratelListe(sHotelId);
                // When the hotel id check fails, no request is sent and nothing is logged.
                if (Functions_Temp.Check_HotelId(sHotelId) == true)
                {
                    if (Feratel_Liste != null)
                    {
                        for (int i = 0; i < Feratel_Liste.Count; i++)
                        {
                            // The fresh copy, fetched with the "Connect" context, supplies the
                            // bAktiv and bPreise flags, the surcharge fields, VerpflegungPreisId
                            // and the Id used for the mapping lookup.
                            IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Feratel Feratel_Temp = FeratelFunctions_Temp.Get_Feratel(sHotelId, "Connect", Feratel_Liste[i].sHotelIdFeratel);
                            if (Feratel_Temp != null)
                            {
                                // Inactive entries, and entries whose bPreise is false, are
                                // skipped without sending anything.
                                if (Feratel_Temp.bAktiv == true)
                                {
                                    if (Feratel_Temp.bPreise == true)
                                    {
                                        // The category list is loaded again for every qualifying
                                        // entry, inside the entry loop.
                                        List<Kategorie> Kategorieliste_Temp = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");

                                        OTA_HotelRateAmountNotifRQ.Preise OTA_HotelRateAmountNotifRQ_Temp = new OTA_HotelRateAmountNotifRQ.Preise();
                                        // The "o" format gives a round-trip UTC timestamp of the
                                        // form yyyy-MM-ddTHH:mm:ss.fffffffZ. Target and version
                                        // are fixed values for every request.
                                        OTA_HotelRateAmountNotifRQ_Temp.sTimeStamp = DateTime.UtcNow.ToString("o");
                                        OTA_HotelRateAmountNotifRQ_Temp.sTarget = "Production";
                                        OTA_HotelRateAmountNotifRQ_Temp.sVersion = "1.0";

                                        OTA_HotelRateAmountNotifRQ_Temp.POS = new OTA_HotelRateAmountNotifRQ.POS();
                                        OTA_HotelRateAmountNotifRQ_Temp.POS.Source = new OTA_HotelRateAmountNotifRQ.Source();
                                        // The agent duty code comes from
                                        // Common.sSystemFeratelBenutzername, so it is the same for
                                        // every entry and every hotel.
                                        OTA_HotelRateAmountNotifRQ_Temp.POS.Source.sAgentDutyCode = Common.sSystemFeratelBenutzername;

                                        OTA_HotelRateAmountNotifRQ_Temp.RateAmountMessages = new OTA_HotelRateAmountNotifRQ.RateAmountMessages();
                                        // The hotel code is the entry's own sHotelIdFeratel, so
                                        // each entry's request addresses its own code even when
                                        // the same hotel has several entries.
                                        OTA_HotelRateAmountNotifRQ_Temp.RateAmountMessages.sHotelCode = Feratel_Temp.sHotelIdFeratel;

                                        // All categories write into the same RateAmountMessages
                                        // list, so one request carries the date ranges of every
                                        // exported category.
                                        for (int j = 0; j < Kategorieliste_Temp.Count; j++)
                                        {
                                            // The mapping is looked up for this category and for
                                            // this entry's Id. The returned text becomes sInvCode
                                            // on every message of the category.
                                            string sMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorieliste_Temp[j].Id, Kategorieliste_Temp[j].sMapping, "FERATEL", "RATE_KATEGORIE_ID", Feratel_Temp.Id.ToString());
                                            // A category is exported only when the returned
                                            // mapping differs from the category's own sMapping.
                                            // When the two are equal, the category is left out of
                                            // the request entirely.
                                            if (sMapping != Kategorieliste_Temp[j].sMapping)
                                            {
                                                // Covers the current year and the next two, three
                                                // calendar years in all. The 800-day cap below cuts
                                                // the third year short unless today falls within
                                                // roughly the last 70 days of the year.
                                                int iJahr = DateTime.Now.Year;
                                                while (iJahr <= (DateTime.Now.Year + 2))
                                                {
                                                    // The open run is replaced at the start of every
                                                    // year, so a run never continues past 31 December
                                                    // into the next year.
                                                    OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Alt = new OTA_HotelRateAmountNotifRQ.RateAmountMessage();
                                                    DateTime DateTime_Temp = DateTime.Now;
                                                    // In the current year the export starts today. In
                                                    // later years it starts on 1 January.
                                                    if (iJahr != DateTime.Now.Year)
                                                    {
                                                        DateTime_Temp = new DateTime(iJahr, 01, 01);
                                                    }

                                                    // Both price lists are fetched once per year.
                                                    // DateTime_Temp.Year matches iJahr here, so both
                                                    // lookups refer to the same year.
                                                    IxneDex.BusinessLayer.Admin.Preise.Preisliste Preisliste_Temp = PreiseFunctions_Temp.Get_Preiseliste(sHotelId, "Connect", iJahr);
                                                    IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.Preisliste HpVpPreisliste_Temp = HpVpZuschlagPreiseFunctions_Temp.Get_Preisliste(sHotelId, "Connect", DateTime_Temp.Year);

                                                    // The loop runs from DateTime_Temp.Date to 31
                                                    // December inclusive. It compares dates only, so the
                                                    // time of day taken from DateTime.Now has no effect.
                                                    for (DateTime DateTime_Temp1 = DateTime_Temp.Date; DateTime_Temp1.Date <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp1 = DateTime_Temp1.AddDays(1))
                                                    {
                                                        // Reset for each day. It stays at 0 when no meal
                                                        // price is configured or found for the day.
                                                        double dPreisHpVp = 0;
                                                        // The export stops at 800 days from today, so in the
                                                        // third year the loop may end before 31 December or
                                                        // run no days at all. Dates past the horizon are
                                                        // then never sent, and any run still open in
                                                        // RateAmountMessage_Alt is added to the request first.
                                                        if (DateTime_Temp1.Date > DateTime.Now.AddDays(800).Date)
                                                        {
                                                            // The open run is added only when at least one day
                                                            // of this year has already been handled. When the
                                                            // very first day is already past the cap,
                                                            // RateAmountMessage_Alt is still the empty message
                                                            // made for the year, and it is dropped.
                                                            if (DateTime_Temp1.Date > DateTime_Temp.Date)
                                                            {
                                                                OTA_HotelRateAmountNotifRQ_Temp.RateAmountMessages.List_RateAmountMessage.Add(RateAmountMessage_Alt);
                                                            }
                                                            break;
                                                        }

                                                        // A meal surcharge is looked up only when the entry
                                                        // names a VerpflegungPreisId and the surcharge list
                                                        // has a price list. The first price block whose VId
                                                        // matches is used, and from it the first date entry
                                                        // for this day.
                                                        if (Feratel_Temp.VerpflegungPreisId != Guid.Empty && HpVpPreisliste_Temp != null && HpVpPreisliste_Temp.L_P != null)
                                                        {
                                                            IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.Preise Verpflegung = HpVpPreisliste_Temp.L_P.FirstOrDefault(x => x.VId == Feratel_Temp.VerpflegungPreisId);
                                                            if (Verpflegung != null && Verpflegung.L_PD != null)
                                                            {
                                                                IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.PreisDatum Verpflegung_PreisDatum = Verpflegung.L_PD.FirstOrDefault(x => x.Datum.Date == DateTime_Temp1.Date);
                                                                if (Verpflegung_PreisDatum != null)
                                                                {
                                                                    // If the price block, its date list or the day's
                                                                    // entry is missing, dPreisHpVp stays 0 and the room
                                                                    // price is sent without meals.
                                                                    dPreisHpVp = Verpflegung_PreisDatum.dPreis;
                                                                }
                                                            }
                                                        }

                                                        // Each day first gets its own one-day message. The
                                                        // steps below either merge it into the open run or
                                                        // make it the next run.
                                                        OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Neu = new OTA_HotelRateAmountNotifRQ.RateAmountMessage();

                                                        RateAmountMessage_Neu.StatusApplicationControl = new OTA_HotelRateAmountNotifRQ.StatusApplicationControl();
                                                        RateAmountMessage_Neu.StatusApplicationControl.sStart = DateTime_Temp1.ToString("yyyy-MM-dd");
                                                        RateAmountMessage_Neu.StatusApplicationControl.sEnd = DateTime_Temp1.ToString("yyyy-MM-dd");
                                                        // Every message of the category carries the same
                                                        // mapped code, which is what separates one
                                                        // category's runs from another's in the request.
                                                        RateAmountMessage_Neu.StatusApplicationControl.sInvCode = sMapping;

                                                        OTA_HotelRateAmountNotifRQ.Rate Rate_Temp = new OTA_HotelRateAmountNotifRQ.Rate();
                                                        // Get_Preis appends one amount per occupancy from
                                                        // iMin to iMax. If no price exists for the day, the
                                                        // rate has no amounts and is still added, so such
                                                        // days are compared and merged like any other.
                                                        Get_Preis(ref Rate_Temp, Preisliste_Temp, Kategorieliste_Temp[j].Id, DateTime_Temp1, Kategorieliste_Temp[j].iMin, Kategorieliste_Temp[j].iMax, sHotelId, Feratel_Temp, dPreisHpVp);

                                                        RateAmountMessage_Neu.List_Rate.Add(Rate_Temp);

                                                        // The first day of the year's range opens the run
                                                        // without any comparison.
                                                        if (DateTime_Temp1 == DateTime_Temp.Date)
                                                        {
                                                            RateAmountMessage_Alt = RateAmountMessage_Neu;
                                                        }
                                                        else
                                                        {
                                                            // 31 December is the one point where the open run is
                                                            // written out. It is only written here if the loop
                                                            // reaches this date. A year cut short by the
                                                            // 800-day break writes its last run at the break.
                                                            if (DateTime_Temp1 == new DateTime(iJahr, 12, 31))
                                                            {
                                                                // At 31 December an equal day extends the run to the
                                                                // year end, and the run is added. If the day
                                                                // differs, both messages are added: first the
                                                                // one-day message for 31 December, then the open
                                                                // run.
                                                                if (Check_Daten(sHotelId, RateAmountMessage_Alt, RateAmountMessage_Neu) == true)
                                                                {
                                                                    RateAmountMessage_Alt.StatusApplicationControl.sEnd = DateTime_Temp1.ToString("yyyy-MM-dd");
                                                                    OTA_HotelRateAmountNotifRQ_Temp.RateAmountMessages.List_RateAmountMessage.Add(RateAmountMessage_Alt);
                                                                }
                                                                else
                                                                {
                                                                    OTA_HotelRateAmountNotifRQ_Temp.RateAmountMessages.List_RateAmountMessage.Add(RateAmountMessage_Neu);
                                                                    OTA_HotelRateAmountNotifRQ_Temp.RateAmountMessages.List_RateAmountMessage.Add(RateAmountMessage_Alt);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // On other days an equal rate set only moves the
                                                                // run's sEnd forward. A different set closes the run
                                                                // by adding it, and this day starts the new run. For
                                                                // example, days d1 to d3 with equal rates and d4
                                                                // with another rate give one message from d1 to d3,
                                                                // and a new run opens at d4.
                                                                if (Check_Daten(sHotelId, RateAmountMessage_Alt, RateAmountMessage_Neu) == true)
                                                                {
                                                                    RateAmountMessage_Alt.StatusApplicationControl.sEnd = DateTime_Temp1.ToString("yyyy-MM-dd");
                                                                }
                                                                else
                                                                {
                                                                    OTA_HotelRateAmountNotifRQ_Temp.RateAmountMessages.List_RateAmountMessage.Add(RateAmountMessage_Alt);
                                                                    RateAmountMessage_Alt = RateAmountMessage_Neu;
                                                                }
                                                            }
                                                        }
                                                    }

                                                    // Advances to the next year. The while condition
                                                    // stops after the year two ahead of the current one.
                                                    iJahr = iJahr + 1;
                                                }
                                            }
                                        }

                                        // Registers the xsd and xsi prefixes so the serializer
                                        // writes them instead of generating its own.
                                        XmlSerializerNamespaces XmlSerializerNamespaces_Temp = new XmlSerializerNamespaces();
                                        XmlSerializerNamespaces_Temp.Add("xsd", "http://www.w3.org/2001/XMLSchema");
                                        XmlSerializerNamespaces_Temp.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");

                                        // The serializer writes the Preise root in the default
                                        // namespace passed here.
                                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(OTA_HotelRateAmountNotifRQ.Preise), "http://interface.deskline.net/DSI/XSD");
                                        // Get_ResponseXml turns the filled object tree into a
                                        // string using the UTF-8 encoding name.
                                        String sRequestXml = Functions_Temp.Get_ResponseXml(xmlSerializer, OTA_HotelRateAmountNotifRQ_Temp, XmlSerializerNamespaces_Temp, "UTF-8");

                                        // The serialized text, from its 39th character on, is put
                                        // in xmlString as plain text. Replacing < and > with
                                        // entities keeps it from being read as child elements of
                                        // the envelope, so the service receives the whole document
                                        // as one string.
                                        sRequestXml = "<soap:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                                            "   <GetResponse xmlns=\"http://www.opentravel.org/OTA/2003/05\">" +
                                            "       <xmlString>" + sRequestXml.Substring(39).Replace("<", "&lt;").Replace(">", "&gt;") + "</xmlString>" +
                                            "   </GetResponse>" +
                                            "</soap:Body></soap:Envelope>";

                                        NameValueCollection HeaderFields = new System.Collections.Specialized.NameValueCollection();
                                        // SOAP 1.1 over HTTP names the called operation in the
                                        // SOAPAction header, so it has to match the GetResponse
                                        // element in the body.
                                        HeaderFields.Add("SOAPAction", "http://www.opentravel.org/OTA/2003/05/GetResponse");
                                        // The result is treated as the response text and is
                                        // checked below.
                                        String sErgebnis = Functions_Temp.Send_Request("http://interface.deskline.net/OTA/ImportPrices.asmx", sRequestXml, "", "", "text/xml; charset=utf-8", false, HeaderFields, "POST", "", null, false, "interface.deskline.net");
                                        // Request and response are both logged after the call,
                                        // whether it succeeded or not.
                                        Functions_Temp.Write_ProtokollWebservice("Connect", sRequestXml, "OTA_HotelRateAmountNotifRQ", "http://interface.deskline.net/OTA/ImportPrices.asmx Request", sHotelId, "Feratel");
                                        Functions_Temp.Write_ProtokollWebservice("Connect", sErgebnis, "OTA_HotelRateAmountNotifRQ", "http://interface.deskline.net/OTA/ImportPrices.asmx Response", sHotelId, "Feratel");
                                        // An empty or whitespace response sends no support email.
                                        if (string.IsNullOrWhiteSpace(sErgebnis) == false)
                                        {
                                            // ToUpper makes the check case-insensitive. A response
                                            // without SUCCESS, or with ERROR anywhere in it, sends
                                            // the request and the response to support. In both
                                            // cases the loop goes on with the next entry.
                                            if (!(sErgebnis.ToUpper().Contains("SUCCESS")) || sErgebnis.ToUpper().Contains("ERROR"))
                                            {
                                                Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequestXml, sErgebnis, "Feratel");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception Exc)
            {
                // Logs the failure with its stack trace and emails it. The entries not yet handled
                // are not sent in this run.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, Exc.Message, Exc.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, Exc.Message, Exc.StackTrace);
            }
        }

        /// <summary>
        /// Returns true when the second message carries the same rates as the first, which lets
        /// callers merge the two into one date range. Rates are compared by position over the first
        /// message's List_Rate: sMaxLos, then sMinLos, then each BaseByGuestAmt's dAmountAfterTax
        /// and iNumberOfGuests. Dates and sInvCode are not compared. For example, 50.00 for one
        /// guest and 45.00 for two compared with the same two amounts plus 40.00 for three gives
        /// true. 50.00 compared with 49.99 gives false.
        /// </summary>
        private bool Check_Daten(string sHotelId, OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Alt, OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Neu)
        {
            // Used only to log an exception in the catch block.
            Functions Functions_Temp = new Functions();

            try
            {
                // A null List_Rate on either side skips every check, so the method returns true.
                if (RateAmountMessage_Alt.List_Rate != null)
                {
                    if (RateAmountMessage_Neu.List_Rate != null)
                    {
                        for (int i = 0; i < RateAmountMessage_Alt.List_Rate.Count; i++)
                        {
                            // If the second message has fewer rates than the first, the result is
                            // false. Extra rates in the second message beyond the first's count
                            // are never looked at.
                            if (RateAmountMessage_Neu.List_Rate.Count > i)
                            {
                                if (RateAmountMessage_Alt.List_Rate[i].sMaxLos == RateAmountMessage_Neu.List_Rate[i].sMaxLos)
                                {
                                    if (RateAmountMessage_Alt.List_Rate[i].sMinLos == RateAmountMessage_Neu.List_Rate[i].sMinLos)
                                    {
                                        // A null amount list on either side skips this rate, and
                                        // the comparison continues with the next rate.
                                        if (RateAmountMessage_Alt.List_Rate[i].List_BaseByGuestAmt != null)
                                        {
                                            if (RateAmountMessage_Neu.List_Rate[i].List_BaseByGuestAmt != null)
                                            {
                                                for (int j = 0; j < RateAmountMessage_Alt.List_Rate[i].List_BaseByGuestAmt.Count; j++)
                                                {
                                                    // The second rate must have at least as many amounts
                                                    // as the first. Amounts it has beyond the first's
                                                    // count are ignored.
                                                    if (RateAmountMessage_Neu.List_Rate[i].List_BaseByGuestAmt.Count > j)
                                                    {
                                                        // This is exact equality of doubles. Get_Preis and
                                                        // Send_PreiseAenderung round every amount to two
                                                        // places first, so equal prices compare equal when
                                                        // their rounded values match.
                                                        if (RateAmountMessage_Alt.List_Rate[i].List_BaseByGuestAmt[j].dAmountAfterTax != RateAmountMessage_Neu.List_Rate[i].List_BaseByGuestAmt[j].dAmountAfterTax)
                                                        {
                                                            return false;
                                                        }
                                                        else
                                                        {
                                                            if (RateAmountMessage_Alt.List_Rate[i].List_BaseByGuestAmt[j].iNumberOfGuests != RateAmountMessage_Neu.List_Rate[i].List_BaseByGuestAmt[j].iNumberOfGuests)
                                                            {
                                                                return false;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        return false;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                                else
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

                // Reached only when no difference was found, which includes a first message with
                // no rates at all.
                return true;
            }
            catch (Exception Exc)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, Exc.Message, Exc.StackTrace);

                // Any exception counts as "different", so the caller keeps the two messages
                // separate. The error is logged but not emailed.
                return false;
            }
        }

        /// <summary>
        /// Appends to Rate_Temp one BaseByGuestAmt for each occupancy from iBelegungMin to
        /// iBelegungMax. Each holds that occupancy's total price divided by the number of guests,
        /// rounded to two places. ProPerson categories read the price entry whose iAnz equals the
        /// occupancy. Other categories read the single entry with iAnz -1 and use its price for
        /// every occupancy. The meal price is added once per guest, and the entry's dAufpreis is
        /// applied after that. Nothing is removed from Rate_Temp.
        /// </summary>
        private void Get_Preis(ref OTA_HotelRateAmountNotifRQ.Rate Rate_Temp, IxneDex.BusinessLayer.Admin.Preise.Preisliste Preisliste_Temp, Guid KategorieId, DateTime DateTime_Temp, int iBelegungMin, int iBelegungMax, string sHotelId, IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Feratel Feratel_Temp, double dPreisVerpflegung)
        {
            try
            {
                // A missing price list, price block or date entry adds nothing, so the caller
                // sends a rate without amounts for that day.
                if (Preisliste_Temp != null)
                {
                    if (Preisliste_Temp.L_P != null)
                    {
                        // Uses the first price block whose KId matches the category. If none
                        // matches, no amounts are added.
                        IxneDex.BusinessLayer.Admin.Preise.Preise Preis_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == KategorieId);
                        if (Preis_Temp != null)
                        {
                            if (Preis_Temp.L_P != null)
                            {
                                if (Preis_Temp.enumPreisArt == global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson)
                                {
                                    // If iBelegungMin is greater than iBelegungMax, the loop does
                                    // not run and no amounts are added.
                                    for (int i = iBelegungMin; i <= iBelegungMax; i++)
                                    {
                                        // An occupancy with no price entry of its own, or no date
                                        // entry for the day, is skipped. The rate can therefore
                                        // have gaps, for example amounts for one and three guests
                                        // but none for two.
                                        IxneDex.BusinessLayer.Admin.Preise.Person Person_Temp = Preis_Temp.L_P.FirstOrDefault(o => o.iAnz == i);
                                        if (Person_Temp != null)
                                        {
                                            if (Person_Temp.L_PD != null)
                                            {
                                                IxneDex.BusinessLayer.Admin.Preise.PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                if (PreisDatum_Temp != null)
                                                {
                                                    double dPreis = PreisDatum_Temp.dPreis;

                                                    // The meal price is per guest. A stored total of 100
                                                    // for two guests with a meal price of 15 gives 100 +
                                                    // 2 × 15 = 130.
                                                    dPreis = dPreis + (dPreisVerpflegung * i);

                                                    // The surcharge applies only when dAufpreis is
                                                    // positive and the price is above 0, so a day priced
                                                    // at 0 is sent as 0. Betrag adds a fixed amount to
                                                    // the total. Any other setting adds a percentage:
                                                    // 130 with a dAufpreis of 10 becomes 130 + 1.3 × 10
                                                    // = 143.
                                                    if (Feratel_Temp.dAufpreis > 0 && dPreis > 0)
                                                    {
                                                        if (Feratel_Temp.enumPreisart == EnumPreisart.Betrag)
                                                        {
                                                            dPreis = dPreis + Feratel_Temp.dAufpreis;
                                                        }
                                                        else
                                                        {
                                                            dPreis = dPreis + ((dPreis / 100) * Feratel_Temp.dAufpreis);
                                                        }
                                                    }

                                                    OTA_HotelRateAmountNotifRQ.BaseByGuestAmt BaseByGuestAmt_Temp = new OTA_HotelRateAmountNotifRQ.BaseByGuestAmt();
                                                    // Turns the total into a per-guest amount.
                                                    // Continuing the example, 143 for two guests gives
                                                    // 71.50.
                                                    BaseByGuestAmt_Temp.dAmountAfterTax = Math.Round(dPreis / i, 2);
                                                    BaseByGuestAmt_Temp.iNumberOfGuests = i;
                                                    Rate_Temp.List_BaseByGuestAmt.Add(BaseByGuestAmt_Temp);
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // In this branch the stored price belongs to the unit rather
                                    // than to an occupancy, and it is kept under iAnz -1.
                                    IxneDex.BusinessLayer.Admin.Preise.Person Person_Temp = Preis_Temp.L_P.FirstOrDefault(o => o.iAnz == -1);
                                    if (Person_Temp != null)
                                    {
                                        if (Person_Temp.L_PD != null)
                                        {
                                            IxneDex.BusinessLayer.Admin.Preise.PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                            if (PreisDatum_Temp != null)
                                            {
                                                // The base price is read once for the day. Only the
                                                // meal share and the percentage surcharge vary with
                                                // occupancy.
                                                double dPreis = PreisDatum_Temp.dPreis;

                                                for (int i = iBelegungMin; i <= iBelegungMax; i++)
                                                {
                                                    // For example, with a base of 80 and a meal price of
                                                    // 10, one guest gives 90 and three guests give 110.
                                                    // With a Betrag surcharge of 5, three guests give
                                                    // 115, sent as 38.33 per guest.
                                                    double _dPreis = dPreis + (dPreisVerpflegung * i);

                                                    if (Feratel_Temp.dAufpreis > 0 && _dPreis > 0)
                                                    {
                                                        if (Feratel_Temp.enumPreisart == EnumPreisart.Betrag)
                                                        {
                                                            _dPreis = _dPreis + Feratel_Temp.dAufpreis;
                                                        }
                                                        else
                                                        {
                                                            _dPreis = _dPreis + ((_dPreis / 100) * Feratel_Temp.dAufpreis);
                                                        }
                                                    }

                                                    OTA_HotelRateAmountNotifRQ.BaseByGuestAmt id = new OTA_HotelRateAmountNotifRQ.BaseByGuestAmt();
                                                    // Math.Round without a mode rounds values exactly
                                                    // halfway to the even neighbor. Because this is done
                                                    // on doubles, it works on the binary value of the
                                                    // amount.
                                                    id.dAmountAfterTax = Math.Round(_dPreis / i, 2);
                                                    id.iNumberOfGuests = i;
                                                    Rate_Temp.List_BaseByGuestAmt.Add(id);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception Exc)
            {
                // A new Functions object is created because none is in scope in this method.
                // Amounts appended before the failure stay in Rate_Temp, and the caller still
                // sends them.
                Functions Functions_Temp = new Functions();
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, Exc.Message, Exc.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, Exc.Message, Exc.StackTrace);
            }
        }


        /// <summary>
        /// Sends only the days listed in DataTable_Temp, one request for each qualifying entry, and
        /// then marks the table rows through Update_AenderungenSchnittstelle. Each row is read
        /// through its NUMMER, FERATEL, JAHR, TAG, KATEGORIE_ID and PERSONENANZAHL columns. The
        /// rows that go to an entry whose response contains ERROR are not marked.
        /// </summary>
        public void Send_PreiseAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            try
            {
                // Collects the NUMMER of every row once per processed entry. With two qualifying
                // entries, each number appears twice.
                List<int> Nummern_Temp = new List<int>();
                List<int> NummernDelete = new List<int>();

                Functions Functions_Temp = new Functions();
                IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.FeratelFunctions FeratelFunctions_Temp = new IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.FeratelFunctions();
                IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions KategorieFunctions_Temp = new IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions();
                IxneDex.BusinessLayer.Admin.Preise.PreiseFunctions PreiseFunctions_Temp = new IxneDex.BusinessLayer.Admin.Preise.PreiseFunctions();
                IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagPreiseFunctions HpVpZuschlagPreiseFunctions_Temp = new IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagPreiseFunctions();
                // Unlike the full export, the categories are loaded once for all entries.
                List<Kategorie> KategorieListe = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                List<IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Feratel> Feratel_Liste = FeratelFunctions_Temp.Get_FeratelListe(sHotelId);
                // These start as empty objects and are replaced by the first row that needs price
                // data.
                IxneDex.BusinessLayer.Admin.Preise.Preisliste Preisliste_Temp = new IxneDex.BusinessLayer.Admin.Preise.Preisliste();
                IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.Preisliste HpVpPreisliste_Temp = new IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.Preisliste();
                if (Functions_Temp.Check_HotelId(sHotelId) == true)
                {
                    if (Feratel_Liste != null)
                    {
                        for (int i = 0; i < Feratel_Liste.Count; i++)
                        {
                            IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Feratel Feratel_Temp = FeratelFunctions_Temp.Get_Feratel(sHotelId, "Connect", Feratel_Liste[i].sHotelIdFeratel);
                            if (Feratel_Temp != null)
                            {
                                if (Feratel_Temp.bAktiv == true)
                                {
                                    if (Feratel_Temp.bPreise == true)
                                    {
                                        // Holds only this entry's row numbers, so that they can be
                                        // moved to NummernDelete if this entry's send reports
                                        // ERROR.
                                        List<int> Nummern_Temp_Temp = new List<int>();
                                        OTA_HotelRateAmountNotifRQ.Preise OTA_HotelRateAmountNotifRQ_Temp = new OTA_HotelRateAmountNotifRQ.Preise();
                                        OTA_HotelRateAmountNotifRQ_Temp.sTimeStamp = DateTime.UtcNow.ToString("o");
                                        OTA_HotelRateAmountNotifRQ_Temp.sTarget = "Production";
                                        OTA_HotelRateAmountNotifRQ_Temp.sVersion = "1.0";

                                        OTA_HotelRateAmountNotifRQ_Temp.POS = new OTA_HotelRateAmountNotifRQ.POS();
                                        OTA_HotelRateAmountNotifRQ_Temp.POS.Source = new OTA_HotelRateAmountNotifRQ.Source();
                                        OTA_HotelRateAmountNotifRQ_Temp.POS.Source.sAgentDutyCode = Common.sSystemFeratelBenutzername;

                                        OTA_HotelRateAmountNotifRQ_Temp.RateAmountMessages = new OTA_HotelRateAmountNotifRQ.RateAmountMessages();
                                        OTA_HotelRateAmountNotifRQ_Temp.RateAmountMessages.sHotelCode = Feratel_Temp.sHotelIdFeratel;

                                        // Reset for each entry, so the first row that needs prices
                                        // loads them again for every entry.
                                        int iJahr = 0;
                                        for (int j = 0; j < DataTable_Temp.Rows.Count; j++)
                                        {
                                            // The numbers are recorded before the FERATEL check,
                                            // so rows flagged FERATEL are still marked at the end
                                            // even though they carry no prices.
                                            Nummern_Temp.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[j]["NUMMER"], "INT")));
                                            Nummern_Temp_Temp.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[j]["NUMMER"], "INT")));

                                            // Rows whose FERATEL column is true add no price data
                                            // to the request.
                                            if (Convert.ToBoolean(DataTable_Temp.Rows[j]["FERATEL"]) == false)
                                            {
                                                int iJahr_Temp = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[j]["JAHR"], "INT"));
                                                // The lists are reloaded only when the year differs
                                                // from the previous row's year. Rows grouped by JAHR
                                                // load each year once, while rows that alternate
                                                // between years reload on every change.
                                                if (iJahr != iJahr_Temp)
                                                {
                                                    Preisliste_Temp = PreiseFunctions_Temp.Get_Preiseliste(sHotelId, "Connect", iJahr_Temp);
                                                    HpVpPreisliste_Temp = HpVpZuschlagPreiseFunctions_Temp.Get_Preisliste(sHotelId, "Connect", iJahr_Temp);

                                                    iJahr = iJahr_Temp;
                                                }
                                                // A row whose year has no price list, or whose price
                                                // list has no L_P, is skipped.
                                                if (Preisliste_Temp != null)
                                                {
                                                    if (Preisliste_Temp.L_P != null)
                                                    {
                                                        // KATEGORIE_ID is cast to Guid and matched against
                                                        // the hotel's categories. A row for an unknown
                                                        // category is skipped.
                                                        Kategorie Kategorie_Temp = KategorieListe.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[j]["KATEGORIE_ID"], "GUID"));
                                                        if (Kategorie_Temp != null)
                                                        {
                                                            string sMappingRate = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "FERATEL", "RATE_KATEGORIE_ID", Feratel_Temp.Id.ToString());

                                                            // The same rule as in the full export: only
                                                            // categories whose mapping differs from their own
                                                            // sMapping are sent.
                                                            if (sMappingRate != Kategorie_Temp.sMapping)
                                                            {
                                                                IxneDex.BusinessLayer.Admin.Preise.Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                                if (Preise_Temp != null)
                                                                {
                                                                    if (Preise_Temp.L_P != null)
                                                                    {
                                                                        // A row is used only when the category's price block
                                                                        // has both an L_P and an L_V list.
                                                                        if (Preise_Temp.L_V != null)
                                                                        {
                                                                            // One message is kept per mapped category code and
                                                                            // day. A later row for the same day replaces that
                                                                            // day's rate in the same message.
                                                                            DateTime DateTime_Tag = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[j]["JAHR"], "INT")), 1, 1).AddDays(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[j]["TAG"], "INT")) - 1);
                                                                            // Reuses a message with the same code that either
                                                                            // has no start date yet or starts on this row's day.
                                                                            OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Temp = OTA_HotelRateAmountNotifRQ_Temp.RateAmountMessages.List_RateAmountMessage.FirstOrDefault(o => o.StatusApplicationControl.sInvCode == sMappingRate && (string.IsNullOrEmpty(o.StatusApplicationControl.sStart) || o.StatusApplicationControl.sStart == DateTime_Tag.ToString("yyyy-MM-dd")));
                                                                            // Otherwise a new message is created with only its
                                                                            // code set and is added to the request at once,
                                                                            // before any dates or rates are known.
                                                                            if (RateAmountMessage_Temp == null || string.IsNullOrWhiteSpace(RateAmountMessage_Temp.StatusApplicationControl.sInvCode))
                                                                            {
                                                                                RateAmountMessage_Temp = new OTA_HotelRateAmountNotifRQ.RateAmountMessage();
                                                                                RateAmountMessage_Temp.StatusApplicationControl.sInvCode = sMappingRate;

                                                                                OTA_HotelRateAmountNotifRQ_Temp.RateAmountMessages.List_RateAmountMessage.Add(RateAmountMessage_Temp);
                                                                            }

                                                                            // TAG counts from 1 on 1 January. For example, TAG
                                                                            // 60 gives 1 March in a common year and 29 February
                                                                            // in a leap year.
                                                                            int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[j]["TAG"], "INT"));

                                                                            DateTime DateTime_Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[j]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);

                                                                            // PERSONENANZAHL only decides whether the row
                                                                            // produces a rate. The rate itself always covers the
                                                                            // category's occupancies from iMin to iMax.
                                                                            int iPersonenAnz = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[j]["PERSONENANZAHL"], "INT"));

                                                                            double dPreisHpVp = 0;
                                                                            // Days more than 800 days ahead get no rate. A
                                                                            // message created for such a row stays in the list
                                                                            // with no dates and no rates.
                                                                            if (DateTime_Datum.Date <= DateTime.Now.AddDays(800).Date)
                                                                            {
                                                                                if (Feratel_Temp.VerpflegungPreisId != Guid.Empty && HpVpPreisliste_Temp != null && HpVpPreisliste_Temp.L_P != null)
                                                                                {
                                                                                    IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.Preise Verpflegung = HpVpPreisliste_Temp.L_P.FirstOrDefault(x => x.VId == Feratel_Temp.VerpflegungPreisId);
                                                                                    if (Verpflegung != null && Verpflegung.L_PD != null)
                                                                                    {
                                                                                        IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.PreisDatum Verpflegung_PreisDatum = Verpflegung.L_PD.FirstOrDefault(x => x.Datum.Date == DateTime_Datum.Date);
                                                                                        if (Verpflegung_PreisDatum != null)
                                                                                        {
                                                                                            dPreisHpVp = Verpflegung_PreisDatum.dPreis;
                                                                                        }
                                                                                    }
                                                                                }

                                                                                // A row with PERSONENANZAHL of 0 adds no rate. A
                                                                                // message created for it keeps an empty sStart, so
                                                                                // the next row with the same code reuses that
                                                                                // message whatever its day.
                                                                                if (iPersonenAnz != 0)
                                                                                {
                                                                                    OTA_HotelRateAmountNotifRQ.Rate Rate_Temp = new OTA_HotelRateAmountNotifRQ.Rate();

                                                                                    // The message covers exactly this one day.
                                                                                    // Neighboring days are joined later by the merge
                                                                                    // step.
                                                                                    RateAmountMessage_Temp.StatusApplicationControl.sStart = DateTime_Datum.ToString("yyyy-MM-dd");
                                                                                    RateAmountMessage_Temp.StatusApplicationControl.sEnd = DateTime_Datum.ToString("yyyy-MM-dd");
                                                                                    RateAmountMessage_Temp.StatusApplicationControl.sInvCode = sMappingRate;

                                                                                    // The same occupancy rules as in Get_Preis are
                                                                                    // applied inline: ProPerson blocks read the entry
                                                                                    // for each occupancy, and other blocks read the iAnz
                                                                                    // -1 entry for all of them.
                                                                                    for (int iBelegung = Kategorie_Temp.iMin; iBelegung <= Kategorie_Temp.iMax; iBelegung++)
                                                                                    {
                                                                                        IxneDex.BusinessLayer.Admin.Preise.Person Person_Temp = null;
                                                                                        if (Preise_Temp.enumPreisArt == global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson)
                                                                                        {
                                                                                            Person_Temp = Preise_Temp.L_P.FirstOrDefault(o => o.iAnz == iBelegung);
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            Person_Temp = Preise_Temp.L_P.FirstOrDefault(o => o.iAnz == -1);
                                                                                        }

                                                                                        if (Person_Temp != null)
                                                                                        {
                                                                                            // If the entry has no date entry for this day, this
                                                                                            // occupancy is left out of the rate.
                                                                                            IxneDex.BusinessLayer.Admin.Preise.PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                                                            if (PreisDatum_Temp != null)
                                                                                            {
                                                                                                double dPreis = PreisDatum_Temp.dPreis;

                                                                                                // The same arithmetic as in Get_Preis follows: the
                                                                                                // meal price times the occupancy, then the
                                                                                                // surcharge, then the per-guest amount rounded to
                                                                                                // two places.
                                                                                                dPreis = dPreis + (dPreisHpVp * iBelegung);

                                                                                                if (Feratel_Temp.dAufpreis > 0 && dPreis > 0)
                                                                                                {
                                                                                                    if (Feratel_Temp.enumPreisart == EnumPreisart.Betrag)
                                                                                                    {
                                                                                                        dPreis = dPreis + Feratel_Temp.dAufpreis;
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        dPreis = dPreis + ((dPreis / 100) * Feratel_Temp.dAufpreis);
                                                                                                    }
                                                                                                }

                                                                                                OTA_HotelRateAmountNotifRQ.BaseByGuestAmt BaseByGuestAmt_Temp = new OTA_HotelRateAmountNotifRQ.BaseByGuestAmt();
                                                                                                BaseByGuestAmt_Temp.dAmountAfterTax = Math.Round(dPreis / iBelegung, 2);
                                                                                                BaseByGuestAmt_Temp.iNumberOfGuests = iBelegung;
                                                                                                Rate_Temp.List_BaseByGuestAmt.Add(BaseByGuestAmt_Temp);
                                                                                            }
                                                                                        }
                                                                                    }

                                                                                    // Keeps exactly one Rate per message. A later row
                                                                                    // for the same day replaces the earlier rate instead
                                                                                    // of stacking a second one, which the merge step's
                                                                                    // Check_Daten comparison relies on.
                                                                                    RateAmountMessage_Temp.List_Rate.Clear();
                                                                                    RateAmountMessage_Temp.List_Rate.Add(Rate_Temp);
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // When no message was built, nothing is sent for this
                                        // entry and its rows are marked as handled.
                                        if (OTA_HotelRateAmountNotifRQ_Temp.RateAmountMessages.List_RateAmountMessage.Count > 0)
                                        {
                                            // Sorted by code and then by start date. The
                                            // yyyy-MM-dd text sorts in date order, so each code's
                                            // days sit next to each other in date order, and
                                            // messages with an empty sStart come first within
                                            // their code.
                                            OTA_HotelRateAmountNotifRQ_Temp.RateAmountMessages.List_RateAmountMessage = OTA_HotelRateAmountNotifRQ_Temp.RateAmountMessages.List_RateAmountMessage.OrderBy(o => o.StatusApplicationControl.sInvCode).ThenBy(o => o.StatusApplicationControl.sStart).ToList();
                                            for (int j = 0; j < OTA_HotelRateAmountNotifRQ_Temp.RateAmountMessages.List_RateAmountMessage.Count; j++)
                                            {
                                                // Two neighbors are merged only when they have the
                                                // same code and Check_Daten finds equal rates.
                                                if (j + 1 < OTA_HotelRateAmountNotifRQ_Temp.RateAmountMessages.List_RateAmountMessage.Count && OTA_HotelRateAmountNotifRQ_Temp.RateAmountMessages.List_RateAmountMessage[j].StatusApplicationControl.sInvCode == OTA_HotelRateAmountNotifRQ_Temp.RateAmountMessages.List_RateAmountMessage[j + 1].StatusApplicationControl.sInvCode && Check_Daten(sHotelId, OTA_HotelRateAmountNotifRQ_Temp.RateAmountMessages.List_RateAmountMessage[j], OTA_HotelRateAmountNotifRQ_Temp.RateAmountMessages.List_RateAmountMessage[j + 1]) == true)
                                                {
                                                    DateTime DateTime_Datum_Temp = Functions_Temp.Get_Datetime(OTA_HotelRateAmountNotifRQ_Temp.RateAmountMessages.List_RateAmountMessage[j].StatusApplicationControl.sEnd);
                                                    DateTime_Datum_Temp = DateTime_Datum_Temp.AddDays(1);

                                                    // They must also be consecutive days. For example, a
                                                    // message ending on day d merges with one starting
                                                    // on d + 1 but not with one starting on d + 2, so
                                                    // gaps keep separate ranges.
                                                    if (DateTime_Datum_Temp.Date == Functions_Temp.Get_Datetime(OTA_HotelRateAmountNotifRQ_Temp.RateAmountMessages.List_RateAmountMessage[j + 1].StatusApplicationControl.sStart).Date)
                                                    {
                                                        OTA_HotelRateAmountNotifRQ_Temp.RateAmountMessages.List_RateAmountMessage[j].StatusApplicationControl.sEnd = OTA_HotelRateAmountNotifRQ_Temp.RateAmountMessages.List_RateAmountMessage[j + 1].StatusApplicationControl.sEnd;
                                                        OTA_HotelRateAmountNotifRQ_Temp.RateAmountMessages.List_RateAmountMessage.RemoveAt(j + 1);
                                                        // Stepping back compares the widened message with
                                                        // its new neighbor, so a chain of equal consecutive
                                                        // days collapses into one message in a single pass.
                                                        j--;
                                                    }
                                                }
                                            }

                                            XmlSerializerNamespaces XmlSerializerNamespaces_Temp = new XmlSerializerNamespaces();
                                            XmlSerializerNamespaces_Temp.Add("xsd", "http://www.w3.org/2001/XMLSchema");
                                            XmlSerializerNamespaces_Temp.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");

                                            XmlSerializer xmlSerializer = new XmlSerializer(typeof(OTA_HotelRateAmountNotifRQ.Preise), "http://interface.deskline.net/DSI/XSD");
                                            String sRequestXml = Functions_Temp.Get_ResponseXml(xmlSerializer, OTA_HotelRateAmountNotifRQ_Temp, XmlSerializerNamespaces_Temp, "UTF-8");

                                            sRequestXml = "<soap:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                                                "   <GetResponse xmlns=\"http://www.opentravel.org/OTA/2003/05\">" +
                                                "       <xmlString>" + sRequestXml.Substring(39).Replace("<", "&lt;").Replace(">", "&gt;") + "</xmlString>" +
                                                "   </GetResponse>" +
                                                "</soap:Body></soap:Envelope>";

                                            NameValueCollection HeaderFields = new System.Collections.Specialized.NameValueCollection();
                                            HeaderFields.Add("SOAPAction", "http://www.opentravel.org/OTA/2003/05/GetResponse");
                                            String sErgebnis = Functions_Temp.Send_Request("http://interface.deskline.net/OTA/ImportPrices.asmx", sRequestXml, "", "", "text/xml; charset=utf-8", false, HeaderFields, "POST", "", null, false, "interface.deskline.net");
                                            Functions_Temp.Write_ProtokollWebservice("Connect", sRequestXml, "OTA_HotelRateAmountNotifRQ", "http://interface.deskline.net/OTA/ImportPrices.asmx Request", sHotelId, "Feratel");
                                            Functions_Temp.Write_ProtokollWebservice("Connect", sErgebnis, "OTA_HotelRateAmountNotifRQ", "http://interface.deskline.net/OTA/ImportPrices.asmx Response", sHotelId, "Feratel");
                                            // Only ERROR is checked here. Unlike the full export,
                                            // a response that lacks SUCCESS is not treated as a
                                            // failure.
                                            if (sErgebnis.ToUpper().Contains("ERROR"))
                                            {
                                                // This entry's rows are recorded as failed, so they
                                                // stay unmarked and can be sent again.
                                                NummernDelete.AddRange(Nummern_Temp_Temp);
                                                Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequestXml, sErgebnis, "Feratel");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Rows of a failed send are taken out before marking. RemoveAll drops every
                // occurrence of each number.
                if (NummernDelete.Count > 0)
                {
                    for (int i = 0; i < NummernDelete.Count; i++)
                    {
                        // Because Nummern_Temp holds the numbers from every entry, a failure at
                        // one entry also keeps rows unmarked that another entry sent without
                        // error.
                        Nummern_Temp.RemoveAll(o => o == NummernDelete[i]);
                    }
                }

                // When no row number was collected and none failed, the update is called once with
                // 0. Otherwise it is called for each remaining number.
                if (Nummern_Temp.Count == 0 && NummernDelete.Count == 0)
                {
                    // This also runs when Check_HotelId fails or no entry qualifies, because no
                    // numbers are collected then.
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "FERATEL", 0);
                }
                else
                {
                    for (int i = 0; i < Nummern_Temp.Count; i++)
                    {
                        // A number collected by several entries is passed once for each time it
                        // was collected.
                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "FERATEL", Nummern_Temp[i]);
                    }
                }
            }
            catch (Exception Exc)
            {
                // A new Functions object is created because the one above is declared inside the
                // try block. An exception before this point skips the marking step, so no rows are
                // marked.
                Functions Functions_Temp = new Functions();
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, Exc.Message, Exc.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, Exc.Message, Exc.StackTrace);
            }
        }
    }
}
