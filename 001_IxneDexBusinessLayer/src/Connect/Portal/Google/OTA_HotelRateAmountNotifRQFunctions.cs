/*
 * Pushes a hotel's room prices to Google's hotel rate upload as OTA_HotelRateAmountNotifRQ XML. It
 * can send the current year and the next two years (Send_DatenKomplett), or only changed prices
 * read from a DataTable (Send_PreiseAenderung). Both paths load the hotel's categories, board
 * options, discounts, short-stay rules and extras, then call Add_Rates per category, which walks
 * each board option and its allowed combinations of hot deal, early booking, bonus and short stay.
 * Create_Rate finds each combination's rate plan code through Get_MappingRate, gates it with
 * Check_SendRate and prices each day and occupancy through AddData. Delete_Rates and
 * Delete_AllRates send Remove notifications for combinations that must be withdrawn.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Rabatte;
using IxneDex.BusinessLayer.Admin.Schnittstellen;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;


namespace IxneDex.BusinessLayer.Connect.Portal.Google
{
    /// <summary>
    /// Rate sender without fields: each public method creates its own Functions helper, loads the
    /// hotel's configuration and sends XML built from OTA_HotelRateAmountNotifRQ.Preise. The
    /// private methods form one pipeline. Add_Rates chooses the combinations, the two Create_Rate
    /// overloads build the messages, Check_SendRate decides whether a combination may be sent, and
    /// AddData prices a single day and occupancy.
    /// </summary>
    public class OTA_HotelRateAmountNotifRQFunctions
    {
        /// <summary>
        /// Nothing to initialise; every method gets its data from its parameters and from the
        /// helper classes it creates itself.
        /// </summary>
        public OTA_HotelRateAmountNotifRQFunctions()
        {
        }
        #region Delete_AllRates
        /// <summary>
        /// Removes every mapped rate for the hotel. For each mapped category it removes the base
        /// rate plan and every combination rate plan. The configuration is loaded fresh through
        /// Get_Google for sUser, so L_K and L_MHS come from that call, not from lists a caller has
        /// already filled. Each removal is its own Delete_Rates request: 3 mapped categories and 10
        /// combination mappings give 3 × (1 + 10) = 33 requests.
        /// </summary>
        public void Delete_AllRates(string sHotelId, string sUser)
        {
            // Created before the try so the catch block can use it to write the error protocol and
            // the error email.
            Functions fFunction = new Functions();
            try
            {
                GoogleFunctions gGoogleFunctions=new GoogleFunctions();
                // A null result ends the method quietly: nothing is removed and nothing is logged.
                Admin.Schnittstellen.EmpfangendeSysteme.Portal.Google gGoogle = gGoogleFunctions.Get_Google(sHotelId, sUser);

                if (gGoogle!=null)
                {
                    // L_K holds the category mappings; without it there is no InvTypeCode to
                    // remove, so the method does nothing.
                    if (gGoogle.L_K!=null)
                    {
                        for (int i = 0; i < gGoogle.L_K.Count; i++)
                        {
                            // A mapping entry whose KId is Guid.Empty has no category attached and
                            // is skipped. For the others, the category Id in string form is the
                            // InvTypeCode that Create_Rate writes, so the same string names the
                            // inventory to clear.
                            if (gGoogle.L_K[i].KId != Guid.Empty)
                            {
                                // The Google configuration Id doubles as the rate plan code of the
                                // plain board rate. The ref overload of Create_Rate writes exactly
                                // this code when no discount or short-stay rule is involved, so
                                // this call clears those base prices for the category.
                                Delete_Rates(gGoogle.sHotelId, gGoogle.L_K[i].KId.ToString(), gGoogle.Id.ToString());

                                // Each entry in L_MHS is a combination mapping of board option
                                // plus optional hot deal, early booking, bonus and short stay. Its
                                // Id is the RatePlanCode that Get_MappingRate hands out, so every
                                // mapped combination is removed for the current category.
                                for (int a = 0; a < gGoogle.L_MHS.Count; a++)
                                {
                                    Delete_Rates(gGoogle.sHotelId, gGoogle.L_K[i].KId.ToString(), gGoogle.L_MHS[a].Id.ToString());
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from the loading calls ends the loop here. Delete_Rates catches its
                // own errors, so a single failing request does not stop the loop. The protocol
                // entry records the class, the method name, the message and the stack trace.
                fFunction.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Besides the protocol entry, an error email is written with the same method name,
                // message and stack trace.
                fFunction.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion


        #region Delete_Rates
        /// <summary>
        /// Sends one OTA Remove notification for one category (sKategorie as InvTypeCode) and one
        /// rate plan code (sRate). The response is not evaluated. The outcome is only visible in
        /// the webservice protocol, which is written before and after the request.
        /// </summary>
        public void Delete_Rates(string sHotelId, string sKategorie, string sRate)
        {
            Functions fFunction = new Functions();
            try
            {
                // Get_MappingRate returns an empty string when no mapping matches, so callers pass
                // its result straight through. An unmapped combination therefore produces no
                // request at all, and neither does an empty category code.
                if (sKategorie != "" && sRate != "")
                {
                    // EchoToken is the current time down to ten-thousandths of a second, and
                    // TimeStamp carries the local UTC offset through the zzz pattern. The request
                    // names Common.sSystemNameGoogle as its RequestorID, and NotifType Remove
                    // tells the receiver to delete rather than overlay.
                    OTA_HotelRateAmountNotifRQ.Preise pPreise = new OTA_HotelRateAmountNotifRQ.Preise
                    {
                        EchoToken = DateTime.Now.ToString("yyyyMMddHHmmssffff"),
                        TimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                        Version = "3.0",
                        NotifType = "Remove",
                        Pos = new OTA_HotelRateAmountNotifRQ.Pos
                        {
                            Source = new OTA_HotelRateAmountNotifRQ.Source
                            {
                                RequestorID = new OTA_HotelRateAmountNotifRQ.RequestorID()
                                {
                                    ID = Common.sSystemNameGoogle
                                }
                            }
                        },
                        RateAmountMessages = new OTA_HotelRateAmountNotifRQ.RateAmountMessages
                        {
                            HotelCode = sHotelId,
                            RateAmountMessage = new List<OTA_HotelRateAmountNotifRQ.RateAmountMessage>()
                            {
                                new OTA_HotelRateAmountNotifRQ.RateAmountMessage
                                {
                                    // The removal window runs from today to the last day of the
                                    // year two years ahead, the same span that Send_DatenKomplett
                                    // fills. If today is in year Y, End is 31 December of Y+2.
                                    // Both dates are written as yyyy-MM-dd.
                                    StatusApplicationControl = new OTA_HotelRateAmountNotifRQ.StatusApplicationControl
                                    {
                                        Start = DateTime.Now.ToString("yyyy-MM-dd"),
                                        End = new DateTime(DateTime.Now.AddYears(2).Year,12,31).ToString("yyyy-MM-dd"),
                                        InvTypeCode = sKategorie,
                                        RatePlanCode =  sRate
                                    }
                                }
                            }
                        }
                    };

                    // A serializer is built per call for the Preise root type; Get_ResponseXml
                    // turns the object into the UTF-8 XML string that is both logged and sent.
                    XmlSerializer serializer = new XmlSerializer(typeof(OTA_HotelRateAmountNotifRQ.Preise));
                    string sResponseXml = fFunction.Get_ResponseXml(serializer, pPreise, null, "UTF-8");
                    // The request is written to the webservice protocol before it is sent, so it
                    // is recorded even when Send_Request throws and the catch block takes over.
                    fFunction.Write_ProtokollWebservice("Connect", sResponseXml, "OTA_HotelRateAmountNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_rate_amount_notif Request", sHotelId, "Google");

                    // The XML goes to the rate amount endpoint with content type application/xml;
                    // the returned text is kept only for the protocol.
                    string sResponse = fFunction.Send_Request("https://www.google.com/travel/hotels/uploads/ota/hotel_rate_amount_notif", sResponseXml, "", "", "application/xml", false);
                    // The response text is logged as is. Unlike Send_PreiseAenderung and
                    // Create_Rate, no SUCCESS check and no support email follow here.
                    fFunction.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelRateAmountNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_rate_amount_notif Response", sHotelId, "Google");
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and emailed but not rethrown, so callers such as Add_Rates
                // carry on with their next removal.
                fFunction.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                fFunction.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion


        #region Send_DatenKomplett
        /// <summary>
        /// Full push of all prices for the current year and the two following years. It loads the
        /// Google configuration and rebuilds its category and combination mappings. It then loads
        /// every discount, short-stay, extra and board rule in full detail. Finally it calls
        /// Add_Rates once per category and year with bSendAllData set, which sends daily rates for
        /// each combination and removes the combinations that do not qualify. sUser only reaches
        /// the mapping calls; the configuration and price lists are read as "Connect".
        /// </summary>
        public void Send_DatenKomplett(string sHotelId, string sUser)
        {
            Functions fFunction = new Functions();
            try
            {
                // Helpers for room prices and for board surcharge prices; both are queried once
                // per year inside the year loop.
                PreiseFunctions pPreiseFunctions = new PreiseFunctions();
                HpVpZuschlagPreiseFunctions hpVpZuschlagPreiseFunctions = new HpVpZuschlagPreiseFunctions();
                GoogleFunctions gGoogleFunctions = new GoogleFunctions();
                KategorieFunctions kKategorieFunctions = new KategorieFunctions();

                // Loaded before the hotel check. If the check passes and Get_Google returned null,
                // reading bAktiv throws and the catch block logs and emails the error.
                Admin.Schnittstellen.EmpfangendeSysteme.Portal.Google Google_Temp = gGoogleFunctions.Get_Google(sHotelId, "Connect");
                // This list holds summary records that are replaced with full records further
                // down; its order is the order in which categories are pushed.
                List<Admin.Konfiguration.Kategorie> List_Kategorie_ = kKategorieFunctions.Get_Kategorieliste(sHotelId);
                // Check_HotelId and the bAktiv flag together decide whether anything is sent; if
                // either fails, the method ends without sending or logging.
                if (fFunction.Check_HotelId(sHotelId))
                {
                    if (Google_Temp.bAktiv)
                    {
                        //HotDeals,Bonus,Fruehbucher,usw holen um Alle Raten zu Mappen

                        MappingFunctions mFunction = new MappingFunctions();
                        // Mappings are read for the GOOGLEHOTELS interface and this
                        // configuration's Id; both mapping calls below work from this one list.
                        List<Mapping> List_Mapping = mFunction.Get_MappingListe(Google_Temp.sHotelId, "GOOGLEHOTELS", Google_Temp.Id.ToString());
                        // Both mapping lists are replaced by empty lists before filling, so
                        // whatever Get_Google put there is discarded and only the two mapping
                        // calls below decide what Get_MappingRate can find.
                        Google_Temp.L_MHS = new List<Mapping>();
                        Google_Temp.L_K = new List<Mapping>();
                        // Get_MappingKategorie returns the updated configuration object, which
                        // replaces Google_Temp; all later code must use the returned instance.
                        Google_Temp = fFunction.Get_MappingKategorie(Google_Temp, List_Mapping, mFunction, Google_Temp.sHotelId, sUser, "GOOGLEHOTELS");
                        // Rate mappings are filled the same way, again returning the
                        // configuration. The L_MHS list it leaves behind is what Get_MappingRate
                        // searches for every combination in Add_Rates.
                        Google_Temp = fFunction.Get_MappingRatenGoogle(Google_Temp, List_Mapping, mFunction, Google_Temp.sHotelId, sUser, "GOOGLEHOTELS", false);

                        // Stays empty when allgemein.enumWaehrung is none of the four cases in the
                        // switch below; every BaseByGuestAmt then carries an empty CurrencyCode.
                        string sWaehrung = "";
                        Admin.Rabatte.HotDealFunctions hotDealsFunctions = new Admin.Rabatte.HotDealFunctions();
                        Admin.Rabatte.Fruehbucher_LastMinuteFunctions lastMinuteFunctions = new Admin.Rabatte.Fruehbucher_LastMinuteFunctions();
                        Admin.Rabatte.BonusFunctions bonusFunctions = new Admin.Rabatte.BonusFunctions();
                        Admin.Zusatzoptionen.KurzzeitFunctions kurzzeitFunctions = new Admin.Zusatzoptionen.KurzzeitFunctions();
                        Admin.Konfiguration.AllgemeinFunctions allgemeinFunctions = new Admin.Konfiguration.AllgemeinFunctions();
                        ExtraleistungDatenFunctions extraleistungDatenFunctions = new ExtraleistungDatenFunctions();
                        HpVpZuschlagDatenFunctions hpVpZuschlagDatenFunctions = new HpVpZuschlagDatenFunctions();

                        // Declared null and assigned right after. The reload loops below read
                        // Count on each list (and on List_HotDeal.List_HotDeal), so a null list
                        // throws and the catch block ends the push.
                        List<Admin.Zusatzoptionen.Kurzzeit> List_Kurzzeit = null;
                        List<Admin.Rabatte.Bonus> List_Bonus = null;
                        List<Admin.Rabatte.Fruehbucher_LastMinute> List_LastMinute = null;
                        Admin.Rabatte.HotDealListe List_HotDeal = null;
                        Admin.Konfiguration.Allgemein allgemein = null;
                        List<ExtraleistungDaten> List_Extraleistung = null;
                        List<HpVpZuschlagDaten> List_Verpflegungen = null;

                        // These Get_*Liste calls return summary entries; the loops below replace
                        // each entry with a full record fetched by its Id.
                        List_Kurzzeit = kurzzeitFunctions.Get_KurzzeitListe(Google_Temp.sHotelId);
                        List_Bonus = bonusFunctions.Get_BonusListe(Google_Temp.sHotelId);
                        List_LastMinute = lastMinuteFunctions.Get_FruehbucherLastminuteListe(Google_Temp.sHotelId);
                        List_HotDeal = hotDealsFunctions.Get_HotDealListe(Google_Temp.sHotelId);
                        allgemein = allgemeinFunctions.Get_Allgemein(Google_Temp.sHotelId);
                        List_Extraleistung = extraleistungDatenFunctions.Get_Extraleistungen(Google_Temp.sHotelId);
                        List_Verpflegungen = hpVpZuschlagDatenFunctions.Get_HpVpZuschlaege(Google_Temp.sHotelId);

                        // Each category is replaced by its full record, because Create_Rate,
                        // Check_SendRate and AddData read iMin, iMax, L_V and bHotlineV4Aktiv from
                        // it.
                        for (int k = 0; k < List_Kategorie_.Count; k++)
                        {
                            List_Kategorie_[k] = kKategorieFunctions.Get_Kategorie(List_Kategorie_[k].Id, "", Google_Temp.sHotelId);
                        }

                        // Short-stay rules are reloaded in full, since Check_SendRate needs their
                        // L_K, L_Z and L_P lists and AddData needs their enumPreisart.
                        for (int i = 0; i < List_Kurzzeit.Count; i++)
                        {
                            List_Kurzzeit[i] = kurzzeitFunctions.Get_Kurzzeit(List_Kurzzeit[i].Id, "Connect", Google_Temp.sHotelId);
                        }

                        // Bonus rules are reloaded with the details used later: bAktiv,
                        // sBuchungscode, enumPreisart, the bFruehbucher, bHotDeal and bTagespreis
                        // flags, and the L_K, L_Z and L_P lists.
                        for (int i = 0; i < List_Bonus.Count; i++)
                        {
                            List_Bonus[i] = bonusFunctions.Get_Bonus(List_Bonus[i].Id, "Connect", Google_Temp.sHotelId);
                        }

                        // Early-booking and last-minute rules are reloaded in full; Add_Rates
                        // tests bAktiv, enumPreisart, bHotDeal and bTagespreis on them.
                        for (int i = 0; i < List_LastMinute.Count; i++)
                        {
                            List_LastMinute[i] = lastMinuteFunctions.Get_FruehbucherLastminute(List_LastMinute[i].Id, "Connect", Google_Temp.sHotelId);
                        }

                        // The hot deals sit inside the HotDealListe wrapper, so each replacement
                        // is written back into List_HotDeal.List_HotDeal.
                        for (int i = 0; i < List_HotDeal.List_HotDeal.Count; i++)
                        {
                            List_HotDeal.List_HotDeal[i] = hotDealsFunctions.Get_HotDeal(List_HotDeal.List_HotDeal[i].Id, "Connect", Google_Temp.sHotelId);
                        }


                        // Extras are reloaded with their L_K and L_Z lists and pricing fields;
                        // AddData adds them to the room price when bBuchungZimmerpreis is set.
                        for (int i = 0; i < List_Extraleistung.Count; i++)
                        {
                            List_Extraleistung[i] = extraleistungDatenFunctions.Get_Extraleistung(List_Extraleistung[i].Id, "", Google_Temp.sHotelId, "Connect");
                        }

                        // Board options drive the outer loop of Add_Rates. Each full record brings
                        // the L_K and L_Z lists that Check_SendRate and AddData require.
                        for (int i = 0; i < List_Verpflegungen.Count; i++)
                        {
                            List_Verpflegungen[i] = hpVpZuschlagDatenFunctions.Get_HpVpZuschlag(List_Verpflegungen[i].Id, "Connect", Google_Temp.sHotelId);
                        }


                        // Maps the hotel's currency setting to the three-letter code written into
                        // every CurrencyCode: Euro → EUR, Dollar → USD, BritischePfund → GBP,
                        // SchweizerFranken → CHF.
                        switch (allgemein.enumWaehrung)
                        {
                            case Allgemein.EnumWaehrung.Euro:
                                sWaehrung = "EUR";
                                break;
                            case Allgemein.EnumWaehrung.Dollar:
                                sWaehrung = "USD";
                                break;
                            case Allgemein.EnumWaehrung.BritischePfund:
                                sWaehrung = "GBP";
                                break;
                            case Allgemein.EnumWaehrung.SchweizerFranken:
                                sWaehrung = "CHF";
                                break;
                        }



                        // Three passes: with the current year Y the loop runs for Y, Y+1 and Y+2,
                        // matching the window that Delete_Rates clears. The upper bound is
                        // recomputed from DateTime.Now on each pass.
                        for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                        {
                            // In the current year pricing starts now, so past days are never sent;
                            // later years start on 1 January. Create_Rate always ends on 31
                            // December of iJahr.
                            DateTime DateTime_Temp = DateTime.Now;
                            if (iJahr != DateTime.Now.Year)
                            {
                                DateTime_Temp = new DateTime(iJahr, 1, 1);
                            }

                            // Room prices and board surcharge prices are stored per year, so both
                            // lists are loaded for iJahr on every pass.
                            Admin.Preise.Preisliste Preisliste_Temp = pPreiseFunctions.Get_Preiseliste(sHotelId, "Connect", iJahr);
                            Admin.Zusatzoptionen.HpVpZuschlag.Preisliste Preisliste_Verpflegung_Temp = hpVpZuschlagPreiseFunctions.Get_Preisliste(sHotelId, "Connect", iJahr);
                            // A year in which either list or either L_P is missing is skipped
                            // entirely; nothing is sent or removed for it.
                            if (Preisliste_Temp != null && Preisliste_Temp.L_P != null && Preisliste_Verpflegung_Temp != null && Preisliste_Verpflegung_Temp.L_P != null)
                            {
                                for (int i = 0; i < List_Kategorie_.Count; i++)
                                {
                                    // Copied into a local so the lambda compares against a fixed
                                    // Guid.
                                    Guid KategorieId = List_Kategorie_[i].Id;
                                    // May be null when the year's price list has no entry for this
                                    // category; it is passed on unchanged.
                                    Admin.Preise.Preise Preise_ListPreise = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == KategorieId);

                                    // Full mode: bSendAllData is true, so the price, occupancy and
                                    // document arguments (0, 0, null) are ignored. Create_Rate
                                    // reads daily prices from Preise_ListPreise instead, and
                                    // Add_Rates also removes the combinations that do not qualify.
                                    Add_Rates(Google_Temp, List_Kategorie_, i, List_Verpflegungen, List_Extraleistung, List_HotDeal, List_LastMinute, List_Bonus, List_Kurzzeit, sWaehrung, DateTime_Temp, iJahr, Preise_ListPreise, Preisliste_Verpflegung_Temp, 0,0,null, true);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                fFunction.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                fFunction.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion


        #region Send_PreiseAenderung
        /// <summary>
        /// Sends only changed prices. Each DataTable row gives one category, day, occupancy and new
        /// price. Add_Rates collects the rows that pass the checks into one Overlay document, which
        /// is sent as a single request. Afterwards Update_AenderungenSchnittstelle is called for
        /// the whole table unless the response lacked SUCCESS or an exception occurred.
        /// </summary>
        public void Send_PreiseAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            // Declared outside the loop; the FindIndex lambda reads Rows[i], and FindIndex
            // finishes before i moves on.
            int i;

            Functions Functions_Temp = new Functions();
            try
            {
                // Set only when a response lacks SUCCESS; it decides whether the change table is
                // updated at the end.
                bool bError = false;
                PreiseFunctions pPreiseFunctions = new PreiseFunctions();
                HpVpZuschlagPreiseFunctions hpVpZuschlagPreiseFunctions = new HpVpZuschlagPreiseFunctions();
                GoogleFunctions gGoogleFunctions = new GoogleFunctions();
                KategorieFunctions kKategorieFunctions = new KategorieFunctions();

                // The configuration is read as "Connect"; unlike the full push, the L_K and L_MHS
                // mappings are not rebuilt here, so Get_MappingRate searches whatever Get_Google
                // returned.
                Admin.Schnittstellen.EmpfangendeSysteme.Portal.Google Google_Temp = gGoogleFunctions.Get_Google(sHotelId, "Connect");
                List<Admin.Konfiguration.Kategorie> List_Kategorie_ = kKategorieFunctions.Get_Kategorieliste(sHotelId);
                // Filled once per year inside the row loop; it stays null until the first row
                // dated today or later.
                Admin.Zusatzoptionen.HpVpZuschlag.Preisliste Preisliste_Verpflegung_Temp = null;
                //Leeres Preise Document erstellen um diesese zu füllen.
                OTA_HotelRateAmountNotifRQ.Preise Preise_Temp = new OTA_HotelRateAmountNotifRQ.Preise
                {
                    EchoToken = DateTime.Now.ToString("yyyyMMddHHmmssffff"),
                    TimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                    Version = "3.0",
                    NotifType = "Overlay",
                    Pos = new OTA_HotelRateAmountNotifRQ.Pos
                    {
                        Source = new OTA_HotelRateAmountNotifRQ.Source
                        {
                            RequestorID = new OTA_HotelRateAmountNotifRQ.RequestorID()
                            {
                                ID = Common.sSystemNameGoogle
                            }
                        }
                    },
                    RateAmountMessages = new OTA_HotelRateAmountNotifRQ.RateAmountMessages
                    {
                        HotelCode = sHotelId,
                    }
                };

                // When the hotel check fails or Google is inactive, no message is added, bError
                // stays false and the change table is still updated below.
                if (Functions_Temp.Check_HotelId(sHotelId) && Google_Temp.bAktiv)
                {
                    if (!string.IsNullOrEmpty(Google_Temp.Id.ToString()))
                    {


                        // Cache key for the board price list; the value 0 forces a load for the
                        // first row dated today or later.
                        int iJahr_Akt = 0;


                        // Currency code filled by the switch below; it stays empty for currencies
                        // the switch does not cover.
                        string sWaehrung = "";
                        Admin.Rabatte.HotDealFunctions hotDealsFunctions = new Admin.Rabatte.HotDealFunctions();
                        Admin.Rabatte.Fruehbucher_LastMinuteFunctions lastMinuteFunctions = new Admin.Rabatte.Fruehbucher_LastMinuteFunctions();
                        Admin.Rabatte.BonusFunctions bonusFunctions = new Admin.Rabatte.BonusFunctions();
                        Admin.Zusatzoptionen.KurzzeitFunctions kurzzeitFunctions = new Admin.Zusatzoptionen.KurzzeitFunctions();
                        AllgemeinFunctions allgemeinFunction = new AllgemeinFunctions();
                        ExtraleistungDatenFunctions extraleistungDatenFunctions = new ExtraleistungDatenFunctions();
                        HpVpZuschlagDatenFunctions hpVpZuschlagDatenFunctions = new HpVpZuschlagDatenFunctions();


                        List<Admin.Zusatzoptionen.Kurzzeit> List_Kurzzeit = null;
                        List<Admin.Rabatte.Bonus> List_Bonus = null;
                        List<Admin.Rabatte.Fruehbucher_LastMinute> List_LastMinute = null;
                        Admin.Rabatte.HotDealListe List_HotDeal = null;
                        Admin.Konfiguration.Allgemein allgemein = null;
                        List<ExtraleistungDaten> List_Extraleistung = null;
                        List<HpVpZuschlagDaten> List_Verpflegungen = null;

                        // Same loading sequence as in the full push: summaries first, then each
                        // entry replaced by its full record. It runs once per call, before any row
                        // is examined.
                        List_Kurzzeit = kurzzeitFunctions.Get_KurzzeitListe(Google_Temp.sHotelId);
                        List_Bonus = bonusFunctions.Get_BonusListe(Google_Temp.sHotelId);
                        List_LastMinute = lastMinuteFunctions.Get_FruehbucherLastminuteListe(Google_Temp.sHotelId);
                        List_HotDeal = hotDealsFunctions.Get_HotDealListe(Google_Temp.sHotelId);
                        allgemein = allgemeinFunction.Get_Allgemein(Google_Temp.sHotelId);
                        List_Extraleistung = extraleistungDatenFunctions.Get_Extraleistungen(Google_Temp.sHotelId);
                        List_Verpflegungen = hpVpZuschlagDatenFunctions.Get_HpVpZuschlaege(Google_Temp.sHotelId);

                        // Full category records are needed for iMin and iMax in the occupancy
                        // check and for the board inclusion flags used in AddData.
                        for (int k = 0; k < List_Kategorie_.Count; k++)
                        {
                            List_Kategorie_[k] = kKategorieFunctions.Get_Kategorie(List_Kategorie_[k].Id, "", Google_Temp.sHotelId);
                        }

                        for (int k = 0; k < List_Kurzzeit.Count; k++)
                        {
                            List_Kurzzeit[k] = kurzzeitFunctions.Get_Kurzzeit(List_Kurzzeit[k].Id, "Connect", Google_Temp.sHotelId);
                        }

                        for (int k = 0; k < List_Bonus.Count; k++)
                        {
                            List_Bonus[k] = bonusFunctions.Get_Bonus(List_Bonus[k].Id, "Connect", Google_Temp.sHotelId);
                        }

                        for (int k = 0; k < List_LastMinute.Count; k++)
                        {
                            List_LastMinute[k] = lastMinuteFunctions.Get_FruehbucherLastminute(List_LastMinute[k].Id, "Connect", Google_Temp.sHotelId);
                        }

                        for (int k = 0; k < List_HotDeal.List_HotDeal.Count; k++)
                        {
                            List_HotDeal.List_HotDeal[k] = hotDealsFunctions.Get_HotDeal(List_HotDeal.List_HotDeal[k].Id, "Connect", Google_Temp.sHotelId);
                        }

                        for (int k = 0; k < List_Extraleistung.Count; k++)
                        {
                            List_Extraleistung[k] = extraleistungDatenFunctions.Get_Extraleistung(List_Extraleistung[k].Id, "", Google_Temp.sHotelId, "Connect");
                        }

                        for (int k = 0; k < List_Verpflegungen.Count; k++)
                        {
                            List_Verpflegungen[k] = hpVpZuschlagDatenFunctions.Get_HpVpZuschlag(List_Verpflegungen[k].Id, "Connect", Google_Temp.sHotelId);
                        }


                        // Same currency mapping as in the full push.
                        switch (allgemein.enumWaehrung)
                        {
                            case Allgemein.EnumWaehrung.Euro:
                                sWaehrung = "EUR";
                                break;
                            case Allgemein.EnumWaehrung.Dollar:
                                sWaehrung = "USD";
                                break;
                            case Allgemein.EnumWaehrung.BritischePfund:
                                sWaehrung = "GBP";
                                break;
                            case Allgemein.EnumWaehrung.SchweizerFranken:
                                sWaehrung = "CHF";
                                break;
                        }


                        // Rows are handled in table order. The year cache reloads only when the
                        // year changes between consecutive rows, so rows sorted by year cause one
                        // load per year.
                        for (i = 0; i < DataTable_Temp.Rows.Count; i++)
                        {
                            // Only rows whose GOOGLEHOTELS value converts to false are sent; a
                            // true value skips the row. Convert.ToBoolean throws on a DBNull
                            // value, which ends the whole run in the catch block.
                            if (!Convert.ToBoolean(DataTable_Temp.Rows[i]["GOOGLEHOTELS"]))
                            {
                                // Matches the row's KATEGORIE_ID, read through Check_NullValues
                                // with "GUID" and cast to Guid, against the loaded categories; a
                                // row for an unknown category gives -1 and is skipped.
                                int iKategorie = List_Kategorie_.FindIndex(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));

                                if (iKategorie != -1)
                                {
                                    //Rate Senden
                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));

                                    // The date is 1 January of JAHR plus TAG − 1 days: in year Y,
                                    // TAG 1 gives 1 January and TAG 32 gives 1 February.
                                    DateTime DateTime_Start = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                                    // PERSONENANZAHL is the occupancy the new price belongs to; it
                                    // becomes NumberOfGuests in the message.
                                    int iBelegung = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PERSONENANZAHL"], "INT"));
                                    Guid iVerpflegungId = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KINDERPREISSTUFE_ID"], "GUID");



                                    // WERT_NEU is read as a string, converted by Get_Decimal, then
                                    // turned into a double. It is the room price before discounts,
                                    // short stay, board and extras.
                                    double dPreis = Convert.ToDouble(Functions_Temp.Get_Decimal(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"],"STRING").ToString()));
                                    // Rows dated before today are not sent, but they are still
                                    // part of the table passed to the final update.
                                    if (DateTime_Start.Date >= DateTime.Now.Date)
                                    {
                                        // The board surcharge prices are reloaded only when the
                                        // row's year differs from the cached one.
                                        if (iJahr_Akt != DateTime_Start.Year)
                                        {
                                            iJahr_Akt = DateTime_Start.Year;
                                            Admin.Preise.Preisliste Preisliste_Temp = pPreiseFunctions.Get_Preiseliste(sHotelId, "Connect", iJahr_Akt);
                                            // Board price list for the row's year; Add_Rates looks
                                            // up each board option's daily surcharges in it.
                                            Preisliste_Verpflegung_Temp = hpVpZuschlagPreiseFunctions.Get_Preisliste(sHotelId, "Connect", iJahr_Akt);
                                        }

                                        // Occupancy 0 is rejected, as is any occupancy outside the
                                        // category's iMin–iMax range: with iMin 1 and iMax 3, a
                                        // row for 4 persons is dropped.
                                        if (iBelegung != 0 && iBelegung >= List_Kategorie_[iKategorie].iMin && iBelegung <= List_Kategorie_[iKategorie].iMax)
                                        {
                                            // Delta mode: no room price list is passed, the row's
                                            // price and occupancy are used directly, and messages
                                            // are appended to Preise_Temp rather than sent one by
                                            // one.
                                            Add_Rates(Google_Temp, List_Kategorie_, iKategorie, List_Verpflegungen, List_Extraleistung, List_HotDeal, List_LastMinute, List_Bonus, List_Kurzzeit, sWaehrung, DateTime_Start, iJahr_Akt,  null,Preisliste_Verpflegung_Temp,dPreis,iBelegung,Preise_Temp, false);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Sends only when at least one row produced a message; an empty run sends nothing
                // and leaves bError false.
                if (Preise_Temp.RateAmountMessages.RateAmountMessage.Count > 0)
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(OTA_HotelRateAmountNotifRQ.Preise));
                    // Serialised once; the same string is logged, sent and, on failure, included
                    // in the support email.
                    string sResponseXml = Functions_Temp.Get_ResponseXml(serializer, Preise_Temp, null, "UTF-8");
                    Functions_Temp.Write_ProtokollWebservice("Connect", sResponseXml, "OTA_HotelRateAmountNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_rate_amount_notif Request", sHotelId, "Google");

                    // One request carries every collected day, category and combination of this
                    // run.
                    string sResponse = Functions_Temp.Send_Request("https://www.google.com/travel/hotels/uploads/ota/hotel_rate_amount_notif", sResponseXml, "", "", "application/xml", false);
                    Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelRateAmountNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_rate_amount_notif Response", sHotelId, "Google");

                    // The response is tested case-insensitively for the word SUCCESS; anything
                    // else counts as an error.
                    if (!sResponse.ToUpper().Contains("SUCCESS"))
                    {
                        bError = true;
                        // Responses mentioning an internal message processing error are not
                        // emailed to support, but they still block the table update through
                        // bError.
                        if (!sResponse.ToUpper().Contains("INTERNAL MESSAGE PROCESSING ERROR"))
                        {
                            Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sResponseXml, sResponse, "Google");
                        }
                    }
                }
                // Update_AenderungenSchnittstelle is skipped after a failed request and runs in
                // every other case, including runs where nothing was sent.
                if (!bError)
                {
                    // Called with the whole table, including rows skipped above, with the
                    // interface name GOOGLEHOTELS and 0.
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "GOOGLEHOTELS", 0);
                }
            }
            catch (Exception ex)
            {
                // An exception also skips the table update, because the update sits inside the
                // same try block.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion





        #region Funktionen

        #region Add_Rates
        /// <summary>
        /// Walks all combinations for one category. For each board option it first handles the
        /// plain board rate. Next come hot deals with their early-booking, bonus and short-stay
        /// sub-combinations, then early booking, bonus and short stay without a hot deal.
        /// bSendAllData picks the mode: true sends whole date ranges through the bool Create_Rate
        /// and removes rate plans of combinations that fail their filters; false appends one day
        /// and occupancy to Preise_Temp through the ref overload. Exceptions are swallowed
        /// silently.
        /// </summary>
        private void Add_Rates(Admin.Schnittstellen.EmpfangendeSysteme.Portal.Google Google_Temp, List<Admin.Konfiguration.Kategorie> List_Kategorie, int iKategorie, List<Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDaten> List_Verpflegung, List<ExtraleistungDaten> List_Extraleistungen, HotDealListe List_HotDeal, List<Admin.Rabatte.Fruehbucher_LastMinute> List_Fruehbucher_LastMinute, List<Admin.Rabatte.Bonus> List_Bonus, List<Admin.Zusatzoptionen.Kurzzeit> List_Kurzzeit, string sWaehrung, DateTime DateTime_Start, int iJahr, Admin.Preise.Preise Preise_ListPreise, Admin.Zusatzoptionen.HpVpZuschlag.Preisliste Preisliste_Verpflegung, double dPreis, int iBelegung, OTA_HotelRateAmountNotifRQ.Preise Preise_Temp, bool bSendAllData)
        {
            // Board option index shared by every nested block within one pass.
            int iVerpflegung;

            try
            {
                // With no board options there is nothing to price; the else branch removes every
                // mapped rate of the hotel through Delete_AllRates instead, in both modes.
                if (List_Verpflegung != null && List_Verpflegung.Count > 0)
                {
                    for (iVerpflegung = 0; iVerpflegung < List_Verpflegung.Count; iVerpflegung++)
                    {
                        #region Kombination ohne HotDeal/Frühebucher/Kurzzeit/Bonus
                        // Starts true so that in delta mode, where the ref overload returns
                        // nothing, the combinations below are always tried.
                        bool bPreise_Temp = true;
                        // Board surcharge prices for this option. They are null when the price
                        // list has no entry, and AddData then adds no board charge.
                        Admin.Zusatzoptionen.HpVpZuschlag.Preise Preise_Verpflegung = Preisliste_Verpflegung.L_P.FirstOrDefault(x => x.VId == List_Verpflegung[iVerpflegung].Id);

                        // Full mode: the plain board rate is sent for the span from DateTime_Start
                        // to 31 December of iJahr. Its result decides whether any discount
                        // combination is tried.
                        if (bSendAllData)
                        {
                            // All four flags are false, so the rate plan is looked up with the
                            // board option's Id and Guid.Empty for hot deal, early booking, bonus
                            // and short stay.
                            bPreise_Temp = Create_Rate(sWaehrung, Google_Temp, List_Extraleistungen,
                                       List_Kategorie[iKategorie], DateTime_Start, new DateTime(iJahr, 12, 31),
                                       iJahr, Preise_ListPreise, List_Verpflegung[iVerpflegung],
                                       Preise_Verpflegung,
                                       null, null,
                                       null, null,
                                       false, false, false, false);
                        }
                        else
                        {
                            // Delta mode: the plain board rate uses the Google configuration Id as
                            // rate plan code, since the ref overload calls Get_MappingRate only
                            // when a flag is set.
                            Create_Rate(ref Preise_Temp, sWaehrung, Google_Temp, List_Extraleistungen,
                                       List_Kategorie[iKategorie], DateTime_Start,
                                       dPreis, iBelegung,
                                       List_Verpflegung[iVerpflegung],
                                       Preise_Verpflegung,
                                       null, null,
                                       null, null,
                                       false, false, false, false);
                        }
                        // If the plain board rate could not be sent in full mode, no discount
                        // combination is attempted, and the else branch further down removes them
                        // instead.
                        if (bPreise_Temp)
                        {
                            #endregion

                            #region Kombination mit HotDeal/Frühebucher/Kurzzeit/Bonus
                            #region HotDeal
                            #region HotDeal exsistiert
                            // Hot deal block: both the wrapper and its inner list may be null, and
                            // each is checked before the loop.
                            if (List_HotDeal != null)
                            {
                                if (List_HotDeal.List_HotDeal != null)
                                {
                                    for (int i2 = 0; i2 < List_HotDeal.List_HotDeal.Count; i2++)
                                    {
                                        // Stays false for hot deals that are inactive or not
                                        // percentage based, which triggers the removal branch
                                        // after the block in full mode.
                                        bool bPreise_Temp_HotDeal = false;
                                        // Only active hot deals priced as Prozent take part; other
                                        // price kinds are not combined and are removed in full
                                        // mode.
                                        if (List_HotDeal.List_HotDeal[i2].bAktiv && List_HotDeal.List_HotDeal[i2].enumPreisart == Admin.Rabatte.HotDeal.EnumPreisart.Prozent)
                                        {
                                            bPreise_Temp_HotDeal = true;
                                            if (bSendAllData)
                                            {
                                                // Hot deal alone: Get_MappingRate looks for a
                                                // mapping with this board option and hot deal and
                                                // Guid.Empty for the rest. The return value is not
                                                // used, so the hot deal's sub-combinations are tried
                                                // whether or not this one could be sent.
                                                Create_Rate(sWaehrung, Google_Temp, List_Extraleistungen,
                                                    List_Kategorie[iKategorie],
                                                    DateTime_Start, new DateTime(iJahr, 12, 31),
                                                    iJahr,
                                                    Preise_ListPreise,
                                                    List_Verpflegung[iVerpflegung],
                                                    Preise_Verpflegung,
                                                    null, List_HotDeal.List_HotDeal[i2],
                                                    null, null,
                                                    true, false, false, false);
                                            }
                                            else
                                            {
                                                // The same combination in delta mode, which appends
                                                // at most one message for the row's day and
                                                // occupancy.
                                                Create_Rate(ref Preise_Temp, sWaehrung, Google_Temp, List_Extraleistungen,
                                                    List_Kategorie[iKategorie],
                                                    DateTime_Start,
                                                    dPreis, iBelegung,
                                                    List_Verpflegung[iVerpflegung],
                                                    Preise_Verpflegung,
                                                    null, List_HotDeal.List_HotDeal[i2],
                                                    null, null,
                                                    true, false, false, false);
                                            }

                                            #region FruehbucherLastMinute
                                            // Early-booking rules stacked on the current hot deal.
                                            if (List_Fruehbucher_LastMinute != null)
                                            {
                                                //FruehbucherLastMinute
                                                for (int i3 = 0; i3 < List_Fruehbucher_LastMinute.Count; i3++)
                                                {
                                                    bool bPreise_Temp_FruehbucherLastMinute = false;
                                                    // Only active, percentage-based early-booking rules
                                                    // flagged bHotDeal may be stacked on a hot deal.
                                                    if (List_Fruehbucher_LastMinute[i3].bAktiv && List_Fruehbucher_LastMinute[i3].enumPreisart == Admin.Rabatte.Fruehbucher_LastMinute.EnumPreisart.Prozent && List_Fruehbucher_LastMinute[i3].bHotDeal)
                                                    {
                                                        bPreise_Temp_FruehbucherLastMinute = true;
                                                        if (bSendAllData)
                                                        {
                                                            // Hot deal plus early booking; AddData later applies
                                                            // both percentages one after the other to the
                                                            // running price.
                                                            Create_Rate(sWaehrung, Google_Temp, List_Extraleistungen,
                                                                List_Kategorie[iKategorie],
                                                                DateTime_Start, new DateTime(iJahr, 12, 31),
                                                                iJahr,
                                                                Preise_ListPreise,
                                                                List_Verpflegung[iVerpflegung],
                                                                Preise_Verpflegung,
                                                                null, List_HotDeal.List_HotDeal[i2],
                                                                List_Fruehbucher_LastMinute[i3], null,
                                                                true, true, false, false);
                                                        }
                                                        else
                                                        {
                                                            Create_Rate(ref Preise_Temp, sWaehrung, Google_Temp, List_Extraleistungen,
                                                                List_Kategorie[iKategorie],
                                                                DateTime_Start,
                                                                dPreis, iBelegung,
                                                                List_Verpflegung[iVerpflegung],
                                                                Preise_Verpflegung,
                                                                null, List_HotDeal.List_HotDeal[i2],
                                                                List_Fruehbucher_LastMinute[i3], null,
                                                                true, true, false, false);
                                                        }
                                                        #region KurzzeitAufenthalt

                                                        #region FruehbucherLastMinute exsistiert
                                                        // Bonus rules on top of hot deal plus early booking.
                                                        if (List_Bonus != null)
                                                        {
                                                            //Kombi mit Bonus
                                                            for (int i4 = 0; i4 < List_Bonus.Count; i4++)
                                                            {
                                                                bool bPreise_Temp_Bonus = false;
                                                                // A bonus with a non-empty sBuchungscode is never
                                                                // pushed; only bonuses without a booking code
                                                                // qualify.
                                                                if (List_Bonus[i4].bAktiv && List_Bonus[i4].sBuchungscode == "")
                                                                {
                                                                    // A bonus may be a fixed amount per day
                                                                    // (BetragProTag) or a percentage; other kinds are
                                                                    // left out.
                                                                    if (List_Bonus[i4].enumPreisart == Admin.Rabatte.Bonus.EnumPreisart.BetragProTag || List_Bonus[i4].enumPreisart == Admin.Rabatte.Bonus.EnumPreisart.Prozent)
                                                                    {
                                                                        // Within an early-booking combination only bonuses
                                                                        // flagged bFruehbucher are used.
                                                                        if (List_Bonus[i4].bFruehbucher)
                                                                        {
                                                                            bPreise_Temp_Bonus = true;
                                                                            if (bSendAllData)
                                                                            {
                                                                                // Three rules stacked: hot deal, early booking and
                                                                                // bonus. Check_SendRate resolves each one to its own
                                                                                // Zulassen and Preis entries.
                                                                                Create_Rate(sWaehrung, Google_Temp, List_Extraleistungen,
                                                                                    List_Kategorie[iKategorie],
                                                                                    DateTime_Start, new DateTime(iJahr, 12, 31),
                                                                                    iJahr,
                                                                                    Preise_ListPreise,
                                                                                    List_Verpflegung[iVerpflegung],
                                                                                    Preise_Verpflegung,
                                                                                    null, List_HotDeal.List_HotDeal[i2],
                                                                                    List_Fruehbucher_LastMinute[i3], List_Bonus[i4],
                                                                                    true, true, true, false);
                                                                            }
                                                                            else
                                                                            {
                                                                                Create_Rate(ref Preise_Temp, sWaehrung, Google_Temp, List_Extraleistungen,
                                                                                    List_Kategorie[iKategorie],
                                                                                    DateTime_Start,
                                                                                    dPreis, iBelegung,
                                                                                    List_Verpflegung[iVerpflegung],
                                                                                    Preise_Verpflegung,
                                                                                    null, List_HotDeal.List_HotDeal[i2],
                                                                                    List_Fruehbucher_LastMinute[i3], List_Bonus[i4],
                                                                                    true, true, true, false);
                                                                            }

                                                                            //3er Kombination
                                                                            if (List_Kurzzeit != null)
                                                                            {
                                                                                // Short-stay rules complete the four-way combination
                                                                                // with hot deal, early booking and bonus.
                                                                                for (int i5 = 0; i5 < List_Kurzzeit.Count; i5++)
                                                                                {
                                                                                    bool bPreise_Temp_Kurzzeit = false;
                                                                                    // A short-stay rule joins an early-booking
                                                                                    // combination only when it is active and flagged
                                                                                    // bFruehbucher.
                                                                                    if (List_Kurzzeit[i5].bAktiv && List_Kurzzeit[i5].bFruehbucher)
                                                                                    {
                                                                                        bPreise_Temp_Kurzzeit = true;
                                                                                        if (bSendAllData)
                                                                                        {
                                                                                            // All four flags are set, so the mapping must match
                                                                                            // board option, hot deal, early booking, bonus and
                                                                                            // short stay at once.
                                                                                            Create_Rate(sWaehrung, Google_Temp, List_Extraleistungen,
                                                                                                List_Kategorie[iKategorie],
                                                                                                DateTime_Start, new DateTime(iJahr, 12, 31),
                                                                                                iJahr,
                                                                                                Preise_ListPreise,
                                                                                                List_Verpflegung[iVerpflegung],
                                                                                                Preise_Verpflegung,
                                                                                                List_Kurzzeit[i5], List_HotDeal.List_HotDeal[i2],
                                                                                                List_Fruehbucher_LastMinute[i3], List_Bonus[i4],
                                                                                                true, true, true, true);
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            Create_Rate(ref Preise_Temp, sWaehrung, Google_Temp, List_Extraleistungen,
                                                                                                List_Kategorie[iKategorie],
                                                                                                DateTime_Start,
                                                                                                dPreis, iBelegung,
                                                                                                List_Verpflegung[iVerpflegung],
                                                                                                Preise_Verpflegung,
                                                                                                List_Kurzzeit[i5], List_HotDeal.List_HotDeal[i2],
                                                                                                List_Fruehbucher_LastMinute[i3], List_Bonus[i4],
                                                                                                true, true, true, true);
                                                                                        }
                                                                                    }
                                                                                    // When the short-stay rule does not qualify, the
                                                                                    // rate plan mapped to this four-way combination is
                                                                                    // removed; this test does not check bSendAllData.
                                                                                    if (!bPreise_Temp_Kurzzeit)
                                                                                    {
                                                                                        Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(),
                                                                                                                            Get_MappingRate(Google_Temp, List_Verpflegung[iVerpflegung].Id, List_HotDeal.List_HotDeal[i2].Id,
                                                                                                                                List_Fruehbucher_LastMinute[i3].Id, List_Bonus[i4].Id, List_Kurzzeit[i5].Id));
                                                                                    }
                                                                                }
                                                                            }
                                                                            #endregion
                                                                        }
                                                                    }
                                                                }

                                                                // In full mode, a bonus that does not qualify has
                                                                // its hot deal, early booking and bonus rate plan
                                                                // removed, followed by its short-stay variants.
                                                                if (!bPreise_Temp_Bonus && bSendAllData)
                                                                {
                                                                    Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                                                        List_Verpflegung[iVerpflegung].Id, List_HotDeal.List_HotDeal[i2].Id,
                                                                        List_Fruehbucher_LastMinute[i3].Id, List_Bonus[i4].Id, new Guid()));

                                                                    // The short-stay variants here are removed with
                                                                    // Guid.Empty in the hot deal position of the mapping
                                                                    // key.
                                                                    if (List_Kurzzeit != null)
                                                                    {
                                                                        for (int i6 = 0; i6 < List_Kurzzeit.Count; i6++)
                                                                        {
                                                                            Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                                                            List_Verpflegung[iVerpflegung].Id, new Guid(),
                                                                            List_Fruehbucher_LastMinute[i3].Id, List_Bonus[i4].Id, List_Kurzzeit[i6].Id));
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        #endregion

                                                        //3er Kombination ohne Bonus
                                                        if (List_Kurzzeit != null)
                                                        {
                                                            // Hot deal, early booking and short stay, without a
                                                            // bonus.
                                                            for (int i5 = 0; i5 < List_Kurzzeit.Count; i5++)
                                                            {
                                                                bool bPreise_Temp_Kurzzeit = false;
                                                                // Same short-stay filter as in the four-way
                                                                // combination: active and flagged bFruehbucher.
                                                                if (List_Kurzzeit[i5].bAktiv && List_Kurzzeit[i5].bFruehbucher)
                                                                {
                                                                    bPreise_Temp_Kurzzeit = true;
                                                                    if (bSendAllData)
                                                                    {
                                                                        Create_Rate(sWaehrung, Google_Temp, List_Extraleistungen,
                                                                            List_Kategorie[iKategorie],
                                                                            DateTime_Start, new DateTime(iJahr, 12, 31),
                                                                            iJahr,
                                                                            Preise_ListPreise,
                                                                            List_Verpflegung[iVerpflegung],
                                                                            Preise_Verpflegung,
                                                                            List_Kurzzeit[i5], List_HotDeal.List_HotDeal[i2],
                                                                            List_Fruehbucher_LastMinute[i3], null,
                                                                            true, true, false, true);
                                                                    }
                                                                    else
                                                                    {
                                                                        Create_Rate(ref Preise_Temp, sWaehrung, Google_Temp, List_Extraleistungen,
                                                                            List_Kategorie[iKategorie],
                                                                            DateTime_Start,
                                                                            dPreis, iBelegung,
                                                                            List_Verpflegung[iVerpflegung],
                                                                            Preise_Verpflegung,
                                                                            List_Kurzzeit[i5], List_HotDeal.List_HotDeal[i2],
                                                                            List_Fruehbucher_LastMinute[i3], null,
                                                                            true, true, false, true);
                                                                    }
                                                                }

                                                                // A short-stay rule that does not qualify loses the
                                                                // rate plan of this three-way combination, keyed
                                                                // with Guid.Empty in the bonus position.
                                                                if (!bPreise_Temp_Kurzzeit && bSendAllData)
                                                                {
                                                                    Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                                                        List_Verpflegung[iVerpflegung].Id, List_HotDeal.List_HotDeal[i2].Id,
                                                                        List_Fruehbucher_LastMinute[i3].Id, new Guid(), List_Kurzzeit[i5].Id));
                                                                }
                                                            }
                                                        }

                                                        #endregion
                                                    }
                                                    // In full mode, an early-booking rule that cannot be
                                                    // stacked on this hot deal has its hot deal plus
                                                    // early-booking rate plan removed.
                                                    if (!bPreise_Temp_FruehbucherLastMinute && bSendAllData)
                                                    {
                                                        Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                                                        List_Verpflegung[iVerpflegung].Id, List_HotDeal.List_HotDeal[i2].Id,
                                                                        List_Fruehbucher_LastMinute[i3].Id, new Guid(), new Guid()));

                                                        // Then the bonus and bonus plus short-stay plans
                                                        // built on that early-booking rule are removed,
                                                        // keyed with Guid.Empty in the hot deal position.
                                                        if (List_Bonus != null)
                                                        {
                                                            for (int i4 = 0; i4 < List_Bonus.Count; i4++)
                                                            {
                                                                Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                                                    List_Verpflegung[iVerpflegung].Id, new Guid(),
                                                                    List_Fruehbucher_LastMinute[i3].Id, List_Bonus[i4].Id, new Guid()));
                                                                if (List_Kurzzeit != null)
                                                                {
                                                                    for (int i6 = 0; i6 < List_Kurzzeit.Count; i6++)
                                                                    {
                                                                        Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                                                        List_Verpflegung[iVerpflegung].Id, new Guid(),
                                                                        List_Fruehbucher_LastMinute[i3].Id, List_Bonus[i4].Id, List_Kurzzeit[i6].Id));
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            #endregion

                                            #region Bonus
                                            // Bonus combined directly with the hot deal, without
                                            // early booking.
                                            if (List_Bonus != null)
                                            {
                                                //Bonus
                                                for (int i3 = 0; i3 < List_Bonus.Count; i3++)
                                                {
                                                    bool bPreise_Temp_Bonus = false;
                                                    if (List_Bonus[i3].bAktiv && List_Bonus[i3].sBuchungscode == "")
                                                    {
                                                        if (List_Bonus[i3].enumPreisart == Admin.Rabatte.Bonus.EnumPreisart.BetragProTag || List_Bonus[i3].enumPreisart == Admin.Rabatte.Bonus.EnumPreisart.Prozent)
                                                        {
                                                            // Here the bonus must be flagged bHotDeal rather
                                                            // than bFruehbucher.
                                                            if (List_Bonus[i3].bHotDeal)
                                                            {
                                                                bPreise_Temp_Bonus = true;
                                                                if (bSendAllData)
                                                                {
                                                                    // Hot deal plus bonus; the early-booking argument is
                                                                    // null and its flag false, so Guid.Empty fills that
                                                                    // part of the mapping key.
                                                                    Create_Rate(sWaehrung, Google_Temp, List_Extraleistungen,
                                                                        List_Kategorie[iKategorie],
                                                                        DateTime_Start, new DateTime(iJahr, 12, 31),
                                                                        iJahr,
                                                                        Preise_ListPreise,
                                                                        List_Verpflegung[iVerpflegung],
                                                                        Preise_Verpflegung,
                                                                        null, List_HotDeal.List_HotDeal[i2],
                                                                        null, List_Bonus[i3],
                                                                        true, false, true, false);
                                                                }
                                                                else
                                                                {
                                                                    Create_Rate(ref Preise_Temp, sWaehrung, Google_Temp, List_Extraleistungen,
                                                                        List_Kategorie[iKategorie],
                                                                        DateTime_Start,
                                                                        dPreis, iBelegung,
                                                                        List_Verpflegung[iVerpflegung],
                                                                         Preise_Verpflegung,
                                                                        null, List_HotDeal.List_HotDeal[i2],
                                                                        null, List_Bonus[i3],
                                                                        true, false, true, false);
                                                                }

                                                                //3er Kombination
                                                                if (List_Kurzzeit != null)
                                                                {
                                                                    // Short-stay rules on top of hot deal plus bonus.
                                                                    for (int i4 = 0; i4 < List_Kurzzeit.Count; i4++)
                                                                    {
                                                                        bool bPreise_Temp_Kurzzeit = false;
                                                                        // Short-stay rules must be active and flagged
                                                                        // bHotDeal to join a hot deal combination.
                                                                        if (List_Kurzzeit[i4].bAktiv && List_Kurzzeit[i4].bHotDeal)
                                                                        {
                                                                            bPreise_Temp_Kurzzeit = true;
                                                                            if (bSendAllData)
                                                                            {
                                                                                Create_Rate(sWaehrung, Google_Temp, List_Extraleistungen,
                                                                                    List_Kategorie[iKategorie],
                                                                                    DateTime_Start, new DateTime(iJahr, 12, 31),
                                                                                    iJahr,
                                                                                    Preise_ListPreise,
                                                                                    List_Verpflegung[iVerpflegung],
                                                                                    Preise_Verpflegung,
                                                                                    List_Kurzzeit[i4], List_HotDeal.List_HotDeal[i2],
                                                                                    null, List_Bonus[i3],
                                                                                    true, false, true, true);
                                                                            }
                                                                            else
                                                                            {
                                                                                Create_Rate(ref Preise_Temp, sWaehrung, Google_Temp, List_Extraleistungen,
                                                                                    List_Kategorie[iKategorie],
                                                                                    DateTime_Start,
                                                                                    dPreis, iBelegung,
                                                                                    List_Verpflegung[iVerpflegung],
                                                                                    Preise_Verpflegung,
                                                                                    List_Kurzzeit[i4], List_HotDeal.List_HotDeal[i2],
                                                                                    null, List_Bonus[i3],
                                                                                    true, false, true, true);
                                                                            }
                                                                        }

                                                                        // A non-qualifying short-stay rule has its hot deal,
                                                                        // bonus and short-stay rate plan removed.
                                                                        if (!bPreise_Temp_Kurzzeit && bSendAllData)
                                                                        {
                                                                            Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                                                            List_Verpflegung[iVerpflegung].Id, List_HotDeal.List_HotDeal[i2].Id,
                                                                            new Guid(), List_Bonus[i3].Id, List_Kurzzeit[i4].Id));
                                                                        }
                                                                    }
                                                                }
                                                            }

                                                        }
                                                    }

                                                    // A bonus not usable with this hot deal loses its
                                                    // hot deal plus bonus plan, then each bonus plus
                                                    // short-stay plan keyed without the hot deal.
                                                    if (!bPreise_Temp_Bonus && bSendAllData)
                                                    {
                                                        Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                                            List_Verpflegung[iVerpflegung].Id, List_HotDeal.List_HotDeal[i2].Id,
                                                            new Guid(), List_Bonus[i3].Id, new Guid()));

                                                        if (List_Kurzzeit != null)
                                                        {
                                                            for (int i4 = 0; i4 < List_Kurzzeit.Count; i4++)
                                                            {
                                                                Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                                                    List_Verpflegung[iVerpflegung].Id, new Guid(),
                                                                    new Guid(), List_Bonus[i3].Id, List_Kurzzeit[i4].Id));
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            #endregion

                                            #region KurzzeitAufenthalt
                                            // Hot deal combined with a short-stay rule alone.
                                            if (List_Kurzzeit != null)
                                            {
                                                for (int i3 = 0; i3 < List_Kurzzeit.Count; i3++)
                                                {
                                                    bool bPreise_Temp_Kurzzeit = false;
                                                    // Active short-stay rules flagged bHotDeal are sent
                                                    // with the hot deal; the others are removed in full
                                                    // mode.
                                                    if (List_Kurzzeit[i3].bAktiv && List_Kurzzeit[i3].bHotDeal)
                                                    {
                                                        bPreise_Temp_Kurzzeit = true;
                                                        if (bSendAllData)
                                                        {
                                                            Create_Rate(sWaehrung, Google_Temp, List_Extraleistungen,
                                                                List_Kategorie[iKategorie],
                                                                DateTime_Start, new DateTime(iJahr, 12, 31),
                                                                 iJahr,
                                                                Preise_ListPreise,
                                                                List_Verpflegung[iVerpflegung],
                                                                Preise_Verpflegung,
                                                                List_Kurzzeit[i3], List_HotDeal.List_HotDeal[i2],
                                                                null, null,
                                                                true, false, false, true);
                                                        }
                                                        else
                                                        {
                                                            Create_Rate(ref Preise_Temp, sWaehrung, Google_Temp, List_Extraleistungen,
                                                                List_Kategorie[iKategorie],
                                                                DateTime_Start,
                                                                dPreis, iBelegung,
                                                                List_Verpflegung[iVerpflegung],
                                                                Preise_Verpflegung,
                                                                List_Kurzzeit[i3], List_HotDeal.List_HotDeal[i2],
                                                                null, null,
                                                                true, false, false, true);
                                                        }
                                                    }
                                                    // Removal key: board option, hot deal and short
                                                    // stay, with Guid.Empty for early booking and bonus.
                                                    if (!bPreise_Temp_Kurzzeit && bSendAllData)
                                                    {
                                                        Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                                                        List_Verpflegung[iVerpflegung].Id, List_HotDeal.List_HotDeal[i2].Id, new Guid(), new Guid(), List_Kurzzeit[i3].Id));
                                                    }
                                                }
                                            }
                                            #endregion
                                        }
                                        // In full mode, a hot deal that is inactive or not a
                                        // percentage is cleared. Its own rate plan goes first,
                                        // then its early-booking plans, their bonus plans and
                                        // their bonus plus short-stay plans.
                                        if (!bPreise_Temp_HotDeal && bSendAllData)
                                        {
                                            Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                                                        List_Verpflegung[iVerpflegung].Id, List_HotDeal.List_HotDeal[i2].Id,
                                                                        new Guid(), new Guid(), new Guid()));
                                            // The nested loops run over every early-booking rule,
                                            // bonus and short-stay rule, whatever their flags, and
                                            // remove each key that has a mapping.
                                            if (List_Fruehbucher_LastMinute != null)
                                            {
                                                for (int i3 = 0; i3 < List_Fruehbucher_LastMinute.Count; i3++)
                                                {
                                                    Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                                                       List_Verpflegung[iVerpflegung].Id, List_HotDeal.List_HotDeal[i2].Id,
                                                                       List_Fruehbucher_LastMinute[i3].Id, new Guid(), new Guid()));

                                                    if (List_Bonus != null)
                                                    {
                                                        for (int i4 = 0; i4 < List_Bonus.Count; i4++)
                                                        {
                                                            Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                                                                                   List_Verpflegung[iVerpflegung].Id, List_HotDeal.List_HotDeal[i2].Id,
                                                                                                   List_Fruehbucher_LastMinute[i3].Id, List_Bonus[i4].Id, new Guid()));

                                                            if (List_Kurzzeit != null)
                                                            {
                                                                for (int i5 = 0; i5 < List_Kurzzeit.Count; i5++)
                                                                {
                                                                    Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                                                                                           List_Verpflegung[iVerpflegung].Id, List_HotDeal.List_HotDeal[i2].Id,
                                                                                                           List_Fruehbucher_LastMinute[i3].Id, List_Bonus[i4].Id, List_Kurzzeit[i5].Id));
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
                            #endregion
                            #region HotDeal wird nicht gesendet, aber es exsistiert

                            #region FruehbucherLastMinute
                            // Early-booking rules without a hot deal. This block runs for each
                            // board option whose plain rate passed, independent of the hot deal
                            // loop.
                            if (List_Fruehbucher_LastMinute != null)
                            {
                                //FruehbucherLastMinute
                                for (int i3 = 0; i3 < List_Fruehbucher_LastMinute.Count; i3++)
                                {
                                    bool bPreise_Temp_FruehbucherLastMinute = false;
                                    // Without a hot deal, an early-booking rule must be active,
                                    // percentage based and flagged bTagespreis.
                                    if (List_Fruehbucher_LastMinute[i3].bAktiv && List_Fruehbucher_LastMinute[i3].enumPreisart == Admin.Rabatte.Fruehbucher_LastMinute.EnumPreisart.Prozent && List_Fruehbucher_LastMinute[i3].bTagespreis)
                                    {
                                        bPreise_Temp_FruehbucherLastMinute = true;
                                        if (bSendAllData)
                                        {
                                            // Board option plus early booking; the hot deal
                                            // argument is null and its flag false.
                                            Create_Rate(sWaehrung, Google_Temp, List_Extraleistungen,
                                                List_Kategorie[iKategorie],
                                                DateTime_Start, new DateTime(iJahr, 12, 31),
                                                 iJahr,
                                                Preise_ListPreise,
                                                List_Verpflegung[iVerpflegung],
                                                Preise_Verpflegung,
                                                null, null,
                                                List_Fruehbucher_LastMinute[i3], null,
                                                false, true, false, false);
                                        }
                                        else
                                        {
                                            Create_Rate(ref Preise_Temp, sWaehrung, Google_Temp, List_Extraleistungen,
                                                List_Kategorie[iKategorie],
                                                DateTime_Start,
                                                dPreis, iBelegung,
                                                List_Verpflegung[iVerpflegung],
                                                Preise_Verpflegung,
                                                null, null,
                                                List_Fruehbucher_LastMinute[i3], null,
                                                false, true, false, false);
                                        }

                                        #region FruehbucherLastMinute exsistiert
                                        // Bonus rules on top of early booking, without a hot deal.
                                        if (List_Bonus != null)
                                        {
                                            //Kombi mit Bonus
                                            for (int i4 = 0; i4 < List_Bonus.Count; i4++)
                                            {
                                                bool bPreise_Temp_Bonus = false;
                                                if (List_Bonus[i4].bAktiv && List_Bonus[i4].sBuchungscode == "")
                                                {
                                                    if (List_Bonus[i4].enumPreisart == Admin.Rabatte.Bonus.EnumPreisart.BetragProTag || List_Bonus[i4].enumPreisart == Admin.Rabatte.Bonus.EnumPreisart.Prozent)
                                                    {
                                                        // Only bonuses flagged bFruehbucher are stacked on
                                                        // an early-booking rule.
                                                        if (List_Bonus[i4].bFruehbucher)
                                                        {
                                                            bPreise_Temp_Bonus = true;
                                                            if (bSendAllData)
                                                            {
                                                                Create_Rate(sWaehrung, Google_Temp, List_Extraleistungen,
                                                                    List_Kategorie[iKategorie],
                                                                    DateTime_Start, new DateTime(iJahr, 12, 31),
                                                                    iJahr,
                                                                    Preise_ListPreise,
                                                                    List_Verpflegung[iVerpflegung],
                                                                    Preise_Verpflegung,
                                                                    null, null,
                                                                    List_Fruehbucher_LastMinute[i3], List_Bonus[i4],
                                                                    false, true, true, false);
                                                            }
                                                            else
                                                            {
                                                                Create_Rate(ref Preise_Temp, sWaehrung, Google_Temp, List_Extraleistungen,
                                                                    List_Kategorie[iKategorie],
                                                                    DateTime_Start,
                                                                    dPreis, iBelegung,
                                                                    List_Verpflegung[iVerpflegung],
                                                                    Preise_Verpflegung,
                                                                    null, null,
                                                                    List_Fruehbucher_LastMinute[i3], List_Bonus[i4],
                                                                    false, true, true, false);
                                                            }

                                                            //3er Kombination
                                                            if (List_Kurzzeit != null)
                                                            {
                                                                // Short-stay rules completing early booking plus
                                                                // bonus.
                                                                for (int i5 = 0; i5 < List_Kurzzeit.Count; i5++)
                                                                {
                                                                    bool bPreise_Temp_Kurzzeit = false;
                                                                    // Filter for this combination: active and flagged
                                                                    // bFruehbucher.
                                                                    if (List_Kurzzeit[i5].bAktiv && List_Kurzzeit[i5].bFruehbucher)
                                                                    {
                                                                        bPreise_Temp_Kurzzeit = true;
                                                                        if (bSendAllData)
                                                                        {
                                                                            Create_Rate(sWaehrung, Google_Temp, List_Extraleistungen,
                                                                                List_Kategorie[iKategorie],
                                                                                DateTime_Start, new DateTime(iJahr, 12, 31),
                                                                                iJahr,
                                                                                Preise_ListPreise,
                                                                                List_Verpflegung[iVerpflegung],
                                                                                Preise_Verpflegung,
                                                                                List_Kurzzeit[i5], null,
                                                                                List_Fruehbucher_LastMinute[i3], List_Bonus[i4],
                                                                                false, true, true, true);
                                                                        }
                                                                        else
                                                                        {
                                                                            Create_Rate(ref Preise_Temp, sWaehrung, Google_Temp, List_Extraleistungen,
                                                                                List_Kategorie[iKategorie],
                                                                                DateTime_Start,
                                                                                dPreis, iBelegung,
                                                                                List_Verpflegung[iVerpflegung],
                                                                                Preise_Verpflegung,
                                                                                List_Kurzzeit[i5], null,
                                                                                List_Fruehbucher_LastMinute[i3], List_Bonus[i4],
                                                                                false, true, true, true);
                                                                        }
                                                                    }
                                                                    // Removal key: board option, early booking, bonus
                                                                    // and short stay, with Guid.Empty for the hot deal.
                                                                    if (!bPreise_Temp_Kurzzeit && bSendAllData)
                                                                    {
                                                                        Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                                                                            List_Verpflegung[iVerpflegung].Id, new Guid(), List_Fruehbucher_LastMinute[i3].Id, List_Bonus[i4].Id, List_Kurzzeit[i5].Id));
                                                                    }
                                                                }
                                                            }

                                                        }
                                                    }
                                                }
                                                // A bonus not usable with this early-booking rule
                                                // loses its early booking plus bonus plan and each
                                                // short-stay variant of it.
                                                if (!bPreise_Temp_Bonus && bSendAllData)
                                                {
                                                    Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                                                 List_Verpflegung[iVerpflegung].Id, new Guid(), List_Fruehbucher_LastMinute[i3].Id, List_Bonus[i4].Id, new Guid()));

                                                    if (List_Kurzzeit != null)
                                                    {
                                                        for (int i5 = 0; i5 < List_Kurzzeit.Count; i5++)
                                                        {
                                                            Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                                                 List_Verpflegung[iVerpflegung].Id, new Guid(), List_Fruehbucher_LastMinute[i3].Id, List_Bonus[i4].Id, List_Kurzzeit[i5].Id));
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        #endregion

                                        //3er Kombination
                                        if (List_Kurzzeit != null)
                                        {
                                            // Early booking plus short stay, without a bonus.
                                            for (int i5 = 0; i5 < List_Kurzzeit.Count; i5++)
                                            {
                                                bool bPreise_Temp_Kurzzeit = false;
                                                if (List_Kurzzeit[i5].bAktiv && List_Kurzzeit[i5].bFruehbucher)
                                                {
                                                    bPreise_Temp_Kurzzeit = true;
                                                    if (bSendAllData)
                                                    {
                                                        Create_Rate(sWaehrung, Google_Temp, List_Extraleistungen,
                                                            List_Kategorie[iKategorie],
                                                            DateTime_Start, new DateTime(iJahr, 12, 31),
                                                             iJahr,
                                                            Preise_ListPreise,
                                                            List_Verpflegung[iVerpflegung],
                                                            Preise_Verpflegung,
                                                            List_Kurzzeit[i5], null,
                                                            List_Fruehbucher_LastMinute[i3], null,
                                                            false, true, false, true);
                                                    }
                                                    else
                                                    {
                                                        Create_Rate(ref Preise_Temp, sWaehrung, Google_Temp, List_Extraleistungen,
                                                            List_Kategorie[iKategorie],
                                                            DateTime_Start,
                                                            dPreis, iBelegung,
                                                            List_Verpflegung[iVerpflegung],
                                                            Preise_Verpflegung,
                                                            List_Kurzzeit[i5], null,
                                                            List_Fruehbucher_LastMinute[i3], null,
                                                            false, true, false, true);
                                                    }
                                                }
                                                // Removal key with Guid.Empty for hot deal and
                                                // bonus.
                                                if (!bPreise_Temp_Kurzzeit && bSendAllData)
                                                {
                                                    Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                                                List_Verpflegung[iVerpflegung].Id, new Guid(), List_Fruehbucher_LastMinute[i3].Id, new Guid(), List_Kurzzeit[i5].Id));
                                                }
                                            }
                                        }
                                    }
                                    // In full mode, an early-booking rule that fails the filter
                                    // has its own plan removed, then its bonus plans and bonus
                                    // plus short-stay plans.
                                    if (!bPreise_Temp_FruehbucherLastMinute && bSendAllData)
                                    {
                                        Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                                        List_Verpflegung[iVerpflegung].Id, new Guid(), List_Fruehbucher_LastMinute[i3].Id, new Guid(), new Guid()));

                                        if (List_Bonus != null)
                                        {
                                            for (int i4 = 0; i4 < List_Bonus.Count; i4++)
                                            {
                                                Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                                                       List_Verpflegung[iVerpflegung].Id, new Guid(), List_Fruehbucher_LastMinute[i3].Id, List_Bonus[i4].Id, new Guid()));

                                                if (List_Kurzzeit != null)
                                                {
                                                    for (int i5 = 0; i5 < List_Kurzzeit.Count; i5++)
                                                    {
                                                        Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                                                       List_Verpflegung[iVerpflegung].Id, new Guid(), List_Fruehbucher_LastMinute[i3].Id, List_Bonus[i4].Id, List_Kurzzeit[i5].Id));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region Bonus
                            // Bonus rules applied to the plain board rate.
                            if (List_Bonus != null)
                            {
                                //Bonus
                                for (int i3 = 0; i3 < List_Bonus.Count; i3++)
                                {
                                    bool bPreise_Temp_Bonus = false;
                                    if (List_Bonus[i3].bAktiv && List_Bonus[i3].sBuchungscode == "")
                                    {
                                        if (List_Bonus[i3].enumPreisart == Admin.Rabatte.Bonus.EnumPreisart.BetragProTag || List_Bonus[i3].enumPreisart == Admin.Rabatte.Bonus.EnumPreisart.Prozent)
                                        {
                                            // Without other rules a bonus must be flagged
                                            // bTagespreis.
                                            if (List_Bonus[i3].bTagespreis)
                                            {
                                                bPreise_Temp_Bonus = true;
                                                if (bSendAllData)
                                                {
                                                    // Board option plus bonus; all other rule arguments
                                                    // are null.
                                                    Create_Rate(sWaehrung, Google_Temp, List_Extraleistungen,
                                                        List_Kategorie[iKategorie],
                                                        DateTime_Start, new DateTime(iJahr, 12, 31),
                                                        iJahr,
                                                        Preise_ListPreise,
                                                        List_Verpflegung[iVerpflegung],
                                                        Preise_Verpflegung,
                                                        null, null,
                                                        null, List_Bonus[i3],
                                                        false, false, true, false);
                                                }
                                                else
                                                {
                                                    Create_Rate(ref Preise_Temp, sWaehrung, Google_Temp, List_Extraleistungen,
                                                        List_Kategorie[iKategorie],
                                                        DateTime_Start,
                                                        dPreis, iBelegung,
                                                        List_Verpflegung[iVerpflegung],
                                                        Preise_Verpflegung,
                                                        null, null,
                                                        null, List_Bonus[i3],
                                                        false, false, true, false);
                                                }

                                                //3er Kombination
                                                if (List_Kurzzeit != null)
                                                {
                                                    // Short-stay rules on top of the bonus.
                                                    for (int i4 = 0; i4 < List_Kurzzeit.Count; i4++)
                                                    {
                                                        bool bPreise_Temp_Kurzzeit = false;
                                                        // Here the short-stay rule must be active and
                                                        // flagged bTagespreis.
                                                        if (List_Kurzzeit[i4].bAktiv && List_Kurzzeit[i4].bTagespreis)
                                                        {
                                                            bPreise_Temp_Kurzzeit = true;
                                                            if (bSendAllData)
                                                            {
                                                                Create_Rate(sWaehrung, Google_Temp, List_Extraleistungen,
                                                                    List_Kategorie[iKategorie],
                                                                    DateTime_Start, new DateTime(iJahr, 12, 31),
                                                                     iJahr,
                                                                    Preise_ListPreise,
                                                                    List_Verpflegung[iVerpflegung],
                                                                    Preise_Verpflegung,
                                                                    List_Kurzzeit[i4], null,
                                                                    null, List_Bonus[i3],
                                                                    false, false, true, true);
                                                            }
                                                            else
                                                            {
                                                                Create_Rate(ref Preise_Temp, sWaehrung, Google_Temp, List_Extraleistungen,
                                                                    List_Kategorie[iKategorie],
                                                                    DateTime_Start,
                                                                    dPreis, iBelegung,
                                                                    List_Verpflegung[iVerpflegung],
                                                                    Preise_Verpflegung,
                                                                    List_Kurzzeit[i4], null,
                                                                    null, List_Bonus[i3],
                                                                    false, false, true, true);
                                                            }
                                                        }

                                                        // Removal key: board option, bonus and short stay.
                                                        if (!bPreise_Temp_Kurzzeit && bSendAllData)
                                                        {
                                                            Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                                                        List_Verpflegung[iVerpflegung].Id, new Guid(), new Guid(), List_Bonus[i3].Id, List_Kurzzeit[i4].Id));
                                                        }
                                                    }
                                                }

                                            }
                                        }
                                    }

                                    // A bonus that fails its filters loses its own plan and each
                                    // bonus plus short-stay plan.
                                    if (!bPreise_Temp_Bonus && bSendAllData)
                                    {
                                        Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                                       List_Verpflegung[iVerpflegung].Id, new Guid(), new Guid(), List_Bonus[i3].Id, new Guid()));

                                        if (List_Kurzzeit != null)
                                        {
                                            for (int i4 = 0; i4 < List_Kurzzeit.Count; i4++)
                                            {
                                                Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                                                        List_Verpflegung[iVerpflegung].Id, new Guid(), new Guid(), List_Bonus[i3].Id, List_Kurzzeit[i4].Id));
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region KurzzeitAufenthalt
                            // Short-stay rules applied to the plain board rate.
                            if (List_Kurzzeit != null)
                            {
                                for (int i3 = 0; i3 < List_Kurzzeit.Count; i3++)
                                {
                                    bool bPreise_Temp_Kurzzeit = false;
                                    // Active short-stay rules flagged bTagespreis qualify.
                                    if (List_Kurzzeit[i3].bAktiv && List_Kurzzeit[i3].bTagespreis)
                                    {
                                        bPreise_Temp_Kurzzeit = true;
                                        if (bSendAllData)
                                        {

                                            // Board option plus short stay; all discount arguments
                                            // are null.
                                            Create_Rate(sWaehrung, Google_Temp, List_Extraleistungen,
                                                List_Kategorie[iKategorie],
                                                DateTime_Start, new DateTime(iJahr, 12, 31),
                                                 iJahr,
                                                Preise_ListPreise,
                                                List_Verpflegung[iVerpflegung],
                                                Preise_Verpflegung,
                                                List_Kurzzeit[i3], null,
                                                null, null,
                                                false, false, false, true);
                                        }
                                        else
                                        {
                                            Create_Rate(ref Preise_Temp, sWaehrung, Google_Temp, List_Extraleistungen,
                                                List_Kategorie[iKategorie],
                                                DateTime_Start,
                                                dPreis, iBelegung,
                                                List_Verpflegung[iVerpflegung],
                                                Preise_Verpflegung,
                                                List_Kurzzeit[i3], null,
                                                null, null,
                                                false, false, false, true);
                                        }
                                    }
                                    // Removal key: board option and short stay, Guid.Empty
                                    // elsewhere.
                                    if (!bPreise_Temp_Kurzzeit && bSendAllData)
                                    {
                                        Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                                    List_Verpflegung[iVerpflegung].Id, new Guid(), new Guid(), new Guid(), List_Kurzzeit[i3].Id));
                                    }
                                }
                            }
                            #endregion

                            #endregion
                            #endregion
                        }
                        else if (bSendAllData)
                        {
                            // Full mode only: the plain board rate could not be sent, so its own
                            // plan is removed first. Then, for each hot deal, its plan, its
                            // early-booking plans, their bonus plans and their short-stay plans
                            // are removed.
                            Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                List_Verpflegung[iVerpflegung].Id, new Guid(), new Guid(), new Guid(), new Guid()));

                            // Same null checks on the wrapper and inner list as in the sending
                            // branch.
                            if (List_HotDeal != null)
                            {
                                if (List_HotDeal.List_HotDeal != null)
                                {
                                    for (int i2 = 0; i2 < List_HotDeal.List_HotDeal.Count; i2++)
                                    {
                                        Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                            List_Verpflegung[iVerpflegung].Id, List_HotDeal.List_HotDeal[i2].Id,
                                            new Guid(), new Guid(), new Guid()));
                                        if (List_Fruehbucher_LastMinute != null)
                                        {
                                            for (int i3 = 0; i3 < List_Fruehbucher_LastMinute.Count; i3++)
                                            {
                                                Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                                    List_Verpflegung[iVerpflegung].Id, List_HotDeal.List_HotDeal[i2].Id,
                                                    List_Fruehbucher_LastMinute[i3].Id, new Guid(), new Guid()));
                                                if (List_Bonus != null)
                                                {
                                                    for (int i4 = 0; i4 < List_Bonus.Count; i4++)
                                                    {
                                                        Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                                            List_Verpflegung[iVerpflegung].Id, List_HotDeal.List_HotDeal[i2].Id,
                                                            List_Fruehbucher_LastMinute[i3].Id, List_Bonus[i4].Id, new Guid()));
                                                        if (List_Kurzzeit != null)
                                                        {
                                                            for (int i5 = 0; i5 < List_Kurzzeit.Count; i5++)
                                                            {
                                                                Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp,
                                                                    List_Verpflegung[iVerpflegung].Id, List_HotDeal.List_HotDeal[i2].Id,
                                                                    List_Fruehbucher_LastMinute[i3].Id, List_Bonus[i4].Id, List_Kurzzeit[i5].Id));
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
                }
                else
                {
                    // Board list null or empty: Delete_AllRates reloads the configuration under
                    // the user "Connect" and clears everything mapped.
                    Delete_AllRates(Google_Temp.sHotelId, "Connect");
                }
            }
            catch (Exception) { }
        }
        #endregion

        #region Get_MappingRate
        /// <summary>
        /// Turns a combination into its rate plan code. A combination is the board option Id plus
        /// hot deal, early-booking, bonus and short-stay Ids, where Guid.Empty means "not part of
        /// it". The first L_MHS entry matching all five is taken and its Id returned as a string.
        /// No match, or an exception, yields an empty string, which Delete_Rates and Check_SendRate
        /// treat as nothing to do.
        /// </summary>
        private string Get_MappingRate(Admin.Schnittstellen.EmpfangendeSysteme.Portal.Google Google_Temp, Guid VerpflegungId, Guid HotDealId, Guid FruehbucherId, Guid BonusId, Guid KurzzeitId)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                // Example: board option B with bonus X looks for VId == B, BId == X and Guid.Empty
                // in HdId, FId and KzId. A mapping for B with bonus X and a short stay does not
                // match.
                Mapping Mapping_Temp = Google_Temp.L_MHS.FirstOrDefault(o => o.VId == VerpflegungId && o.HdId == HotDealId && o.FId == FruehbucherId && o.BId == BonusId && o.KzId == KurzzeitId);
                if (Mapping_Temp != null)
                {
                    return Mapping_Temp.Id.ToString();
                }
            }
            catch (Exception ex)
            {
                // Only the protocol entry is written here, without an email; the caller continues
                // with the empty code.
                Functions_Temp.Write_ProtokollFehler(Google_Temp.sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
            return "";
        }
        #endregion

        #region Create_Rate
        /// <summary>
        /// Full-mode sender for one combination and category. It resolves the rate plan code,
        /// validates the combination with Check_SendRate, then walks every day from DateTime_Start
        /// to DateTime_Ende, pricing each occupancy from iMin to iMax. Priced days are merged into
        /// Overlay messages and unpriced days into Remove messages, and both documents are sent at
        /// the end. The return value is the Check_SendRate result, which Add_Rates uses to decide
        /// whether to go deeper into the combination tree.
        /// </summary>
        private bool Create_Rate(string sWaehrung, Admin.Schnittstellen.EmpfangendeSysteme.Portal.Google Google_Temp, List<ExtraleistungDaten> List_Extraleistung, Admin.Konfiguration.Kategorie Kategorie_Temp, DateTime DateTime_Start, DateTime DateTime_Ende, int iJahr, Admin.Preise.Preise Preise_ListPreise, Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDaten Verpflegung_Temp, Admin.Zusatzoptionen.HpVpZuschlag.Preise Preise_Verpflegung, Admin.Zusatzoptionen.Kurzzeit Kurzzeit_Temp, Admin.Rabatte.HotDeal HotDeal_Temp, Admin.Rabatte.Fruehbucher_LastMinute FruehbucherLastMinute_Temp, Admin.Rabatte.Bonus Bonus_Temp, bool bHotDeal, bool bFruehbucher, bool bBonus, bool bKurzzeit)
        {
            // Remains false when an exception occurs before Check_SendRate returns; a later
            // exception keeps the value it set.
            bool bSendRate = false;
            Functions Functions_Temp = new Functions();
            try
            {
                bool bVerpflegungInklusive = false;
                // Each Id stays Guid.Empty unless its object is given and its flag is set, so a
                // rule passed with a false flag does not enter the mapping key.
                Guid HotDealId = Guid.Empty;
                Guid FruehbucherLastMinuteId = Guid.Empty;
                Guid BonusId = Guid.Empty;
                Guid KurzzeitId = Guid.Empty;
                Guid VerpflegungId = Guid.Empty;
                Zulassen Zulassen_HotDeal = null;
                Zulassen Zulassen_Fruehbucher = null;
                Zulassen Zulassen_Bonus = null;
                Zulassen Zulassen_Kurzzeit = null;
                Zulassen Zulassen_Verpflegung = null;
                // Check_SendRate fills these through ref parameters with the Zulassen entries for
                // iJahr and the Preis entries for this category; AddData then reads them per day.
                Preis Preise_HotDeal = null;
                Preis Preise_Fruehbucher = null;
                Preis Preise_Bonus = null;
                Preis Preise_Kurzzeit = null;

                if (HotDeal_Temp != null && bHotDeal)
                {
                    HotDealId = HotDeal_Temp.Id;
                }
                if (FruehbucherLastMinute_Temp != null && bFruehbucher)
                {
                    FruehbucherLastMinuteId = FruehbucherLastMinute_Temp.Id;
                }
                if (Bonus_Temp != null && bBonus)
                {
                    BonusId = Bonus_Temp.Id;
                }
                if (Kurzzeit_Temp != null && bKurzzeit)
                {
                    KurzzeitId = Kurzzeit_Temp.Id;
                }
                // The board option is always part of the key; a null option leaves Guid.Empty in
                // that position.
                if (Verpflegung_Temp != null)
                {
                    VerpflegungId = Verpflegung_Temp.Id;
                }
                // Unlike the ref overload, this one looks up the mapping even for the plain board
                // rate, using the L_MHS entry with Guid.Empty in all four discount positions.
                string sMapping = Get_MappingRate(Google_Temp, VerpflegungId, HotDealId, FruehbucherLastMinuteId, BonusId, KurzzeitId);
                // An empty sMapping fails the check at once, so an unmapped combination is neither
                // sent nor removed here.
                bSendRate = Check_SendRate(ref Zulassen_HotDeal, ref Zulassen_Fruehbucher, ref Zulassen_Bonus, ref Zulassen_Kurzzeit, ref Zulassen_Verpflegung,
                                            ref Preise_HotDeal, ref Preise_Fruehbucher, ref Preise_Bonus, ref Preise_Kurzzeit, ref bVerpflegungInklusive,
                                            Kategorie_Temp, Verpflegung_Temp, Kurzzeit_Temp, HotDeal_Temp, FruehbucherLastMinute_Temp, Bonus_Temp, bHotDeal, bFruehbucher, bBonus, bKurzzeit, sMapping, iJahr);

                // Overlay document for days with prices; its messages are built up day by day in
                // the loop.
                OTA_HotelRateAmountNotifRQ.Preise Preise_Temp = new OTA_HotelRateAmountNotifRQ.Preise
                {
                    EchoToken = DateTime.Now.ToString("yyyyMMddHHmmssffff"),
                    TimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                    Version = "3.0",
                    NotifType = "Overlay",
                    Pos = new OTA_HotelRateAmountNotifRQ.Pos
                    {
                        Source = new OTA_HotelRateAmountNotifRQ.Source
                        {
                            RequestorID = new OTA_HotelRateAmountNotifRQ.RequestorID()
                            {
                                ID = Common.sSystemNameGoogle
                            }
                        }
                    },
                    RateAmountMessages = new OTA_HotelRateAmountNotifRQ.RateAmountMessages
                    {
                        HotelCode = Google_Temp.sHotelId,
                    }
                };
                // Remove document for days that cannot be sold, for example when a rule or the
                // board option is not active on that date; it is sent after the overlay document.
                OTA_HotelRateAmountNotifRQ.Preise Preise_Temp_Remove = new OTA_HotelRateAmountNotifRQ.Preise
                {
                    EchoToken = DateTime.Now.ToString("yyyyMMddHHmmssffff"),
                    TimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                    Version = "3.0",
                    NotifType = "Remove",
                    Pos = new OTA_HotelRateAmountNotifRQ.Pos
                    {
                        Source = new OTA_HotelRateAmountNotifRQ.Source
                        {
                            RequestorID = new OTA_HotelRateAmountNotifRQ.RequestorID()
                            {
                                ID = Common.sSystemNameGoogle
                            }
                        }
                    },
                    RateAmountMessages = new OTA_HotelRateAmountNotifRQ.RateAmountMessages
                    {
                        HotelCode = Google_Temp.sHotelId
                    }
                };
                // When the check fails nothing is sent at all; Add_Rates then decides whether to
                // remove the combination.
                if (bSendRate)
                {
                    // The time of day is dropped so that the comparison with DateTime_Ende.Date
                    // counts whole days, both ends inclusive.
                    DateTime DateTime_Temp = DateTime_Start.Date;

                    while (DateTime_Temp <= DateTime_Ende.Date)
                    {
                        // Reset for each day. AddData only ever sets it to false, so a single
                        // failed occupancy puts the whole day into the remove document.
                        bool bPreiseDatum = true;

                        //Inv Rate
                        List<OTA_HotelRateAmountNotifRQ.BaseByGuestAmt> List_Belegungen = new List<OTA_HotelRateAmountNotifRQ.BaseByGuestAmt>();
                        //Preise für die Belegungsstufen holen
                        for (int iBelegung = Kategorie_Temp.iMin; iBelegung <= Kategorie_Temp.iMax; iBelegung++)
                        {
                            // Each occupancy of the category gets its own price lookup.
                            Admin.Preise.Person Preise_PreisePerson = null;
                            // Fallback amount kept when no daily price is found for this occupancy
                            // and date.
                            double dPreis = 999;
                            // Per-person pricing stores one entry per occupancy, with iAnz equal
                            // to the number of guests. Other pricing kinds use the single entry
                            // with iAnz -1 for all occupancies. A null Preise_ListPreise throws
                            // here and ends the method in the catch block.
                            if (Preise_ListPreise.enumPreisArt == global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson)
                            {
                                Preise_PreisePerson = Preise_ListPreise.L_P.FirstOrDefault(o => o.iAnz == iBelegung);
                            }
                            else
                            {
                                Preise_PreisePerson = Preise_ListPreise.L_P.FirstOrDefault(o => o.iAnz == -1);
                            }
                            if (Preise_PreisePerson != null)
                            {
                                if (Preise_PreisePerson.L_PD != null)
                                {
                                    // The first daily price whose date equals the current day is
                                    // used.
                                    Admin.Preise.PreisDatum Preise_PreisDatum = Preise_PreisePerson.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                    if (Preise_PreisDatum != null)
                                    {
                                        dPreis = Preise_PreisDatum.dPreis;
                                    }
                                }
                            }
                            // Adds one BaseByGuestAmt for this occupancy, or clears bPreiseDatum
                            // when the day cannot be sold for this combination.
                            AddData(ref bPreiseDatum, ref List_Belegungen, DateTime_Temp, iBelegung,
                                dPreis, Kategorie_Temp,
                                VerpflegungId,
                                Zulassen_HotDeal, Zulassen_Fruehbucher,
                                Zulassen_Bonus, Zulassen_Kurzzeit, Zulassen_Verpflegung,
                                Preise_HotDeal, Preise_Fruehbucher,
                                Preise_Bonus, Preise_Kurzzeit, Preise_Verpflegung, Kurzzeit_Temp,
                                HotDeal_Temp, FruehbucherLastMinute_Temp, Bonus_Temp,
                                List_Extraleistung, bHotDeal, bFruehbucher, bBonus, bKurzzeit, sWaehrung);
                        }

                        if (bPreiseDatum)
                        {
                            // Looks for a message of this category and rate plan whose End is
                            // yesterday; only such a message can be extended to today.
                            OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Temp = Preise_Temp.RateAmountMessages.RateAmountMessage.FirstOrDefault(o => o.StatusApplicationControl.InvTypeCode == Kategorie_Temp.Id.ToString() && o.StatusApplicationControl.RatePlanCode == sMapping && o.StatusApplicationControl.End == DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date.ToString("yyyy-MM-dd"));

                            //Wenn Datum äquivalent zum End Date, dann einfügen die Raten, wenn die Raten gleich sind.
                            if (RateAmountMessage_Temp == null)
                            {
                                // No run to extend: a one-day message is started with an empty
                                // Rate, which the amount check below fills.
                                RateAmountMessage_Temp = new OTA_HotelRateAmountNotifRQ.RateAmountMessage
                                {
                                    StatusApplicationControl = new OTA_HotelRateAmountNotifRQ.StatusApplicationControl
                                    {
                                        Start = DateTime_Temp.Date.ToString("yyyy-MM-dd"),
                                        End = DateTime_Temp.Date.ToString("yyyy-MM-dd"),
                                        InvTypeCode = Kategorie_Temp.Id.ToString(),
                                        RatePlanCode = sMapping,
                                    },
                                };
                                RateAmountMessage_Temp.Rates.Add(new OTA_HotelRateAmountNotifRQ.Rate());
                                Preise_Temp.RateAmountMessages.RateAmountMessage.Add(RateAmountMessage_Temp);
                            }

                            // Each message carries exactly one Rate, whose guest amounts apply to
                            // the whole date range.
                            OTA_HotelRateAmountNotifRQ.Rate Rate_Temp = RateAmountMessage_Temp.Rates[0];

                            // A run that already has amounts is extended only when today repeats
                            // them. A fresh message has no amounts yet and takes today's directly.
                            if (Rate_Temp.BaseByGuestAmts.Count > 0)
                            {
                                bool bKombinationVorhanden = true;
                                // Every amount already in the run must appear in today's list with
                                // the same NumberOfGuests and AmountAfterTax; a single mismatch
                                // breaks the run.
                                for (int i = 0; i < Rate_Temp.BaseByGuestAmts.Count; i++)
                                {
                                    if (List_Belegungen.FirstOrDefault(x => x.NumberOfGuests == Rate_Temp.BaseByGuestAmts[i].NumberOfGuests
                                                && x.AmountAfterTax == Rate_Temp.BaseByGuestAmts[i].AmountAfterTax) == null)
                                    {
                                        bKombinationVorhanden = false;
                                    }
                                }
                                // Extending sets End to today. Example: 120.00 for 2 guests on
                                // Monday and Tuesday gives one message from Monday to Tuesday;
                                // 125.00 on Wednesday starts a new one.
                                if (RateAmountMessage_Temp != null && bKombinationVorhanden)
                                {
                                    RateAmountMessage_Temp.StatusApplicationControl.End = DateTime_Temp.Date.ToString("yyyy-MM-dd");
                                }
                                else
                                {
                                    // A different price starts a new one-day message holding
                                    // today's amounts, and the old run keeps yesterday as its End.
                                    RateAmountMessage_Temp = new OTA_HotelRateAmountNotifRQ.RateAmountMessage
                                    {
                                        StatusApplicationControl = new OTA_HotelRateAmountNotifRQ.StatusApplicationControl
                                        {
                                            Start = DateTime_Temp.Date.ToString("yyyy-MM-dd"),
                                            End = DateTime_Temp.Date.ToString("yyyy-MM-dd"),
                                            InvTypeCode = Kategorie_Temp.Id.ToString(),
                                            RatePlanCode = sMapping
                                        },
                                    };
                                    RateAmountMessage_Temp.Rates.Add(new OTA_HotelRateAmountNotifRQ.Rate());
                                    Preise_Temp.RateAmountMessages.RateAmountMessage.Add(RateAmountMessage_Temp);
                                    Rate_Temp = RateAmountMessage_Temp.Rates[0];
                                    Rate_Temp.BaseByGuestAmts.AddRange(List_Belegungen);
                                }
                            }
                            else
                            {
                                // First day of a run: today's amounts are stored in it.
                                Rate_Temp.BaseByGuestAmts.AddRange(List_Belegungen);
                            }
                        }
                        else
                        {
                            // Days without prices are grouped the same way into Remove messages,
                            // but without any amount comparison: each following day simply extends
                            // End.
                            OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Temp = Preise_Temp_Remove.RateAmountMessages.RateAmountMessage.FirstOrDefault(o => o.StatusApplicationControl.InvTypeCode == Kategorie_Temp.Id.ToString() && o.StatusApplicationControl.RatePlanCode == sMapping && o.StatusApplicationControl.End == DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date.ToString("yyyy-MM-dd"));

                            //Wenn Datum äquivalent zum End Date, dann einfügen die Raten, wenn die Raten gleich sind.
                            if (RateAmountMessage_Temp == null)
                            {
                                RateAmountMessage_Temp = new OTA_HotelRateAmountNotifRQ.RateAmountMessage
                                {
                                    StatusApplicationControl = new OTA_HotelRateAmountNotifRQ.StatusApplicationControl
                                    {
                                        Start = DateTime_Temp.Date.ToString("yyyy-MM-dd"),
                                        End = DateTime_Temp.Date.ToString("yyyy-MM-dd"),
                                        InvTypeCode = Kategorie_Temp.Id.ToString(),
                                        RatePlanCode = sMapping,
                                    },
                                };
                                // The Rate added to a remove message stays empty; the message only
                                // names category, rate plan and date range.
                                RateAmountMessage_Temp.Rates.Add(new OTA_HotelRateAmountNotifRQ.Rate());
                                Preise_Temp_Remove.RateAmountMessages.RateAmountMessage.Add(RateAmountMessage_Temp);
                            }
                            else
                            {
                                // Yesterday already ended this removal run, so today extends it.
                                RateAmountMessage_Temp.StatusApplicationControl.End = DateTime_Temp.Date.ToString("yyyy-MM-dd");
                            }
                        }
                        // Moves to the next day; the loop stops after DateTime_Ende.
                        DateTime_Temp = DateTime_Temp.AddDays(1);
                    }

                    // The overlay messages go out first, in one request for the whole span.
                    if (Preise_Temp.RateAmountMessages.RateAmountMessage.Count > 0)
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(OTA_HotelRateAmountNotifRQ.Preise));
                        string sResponseXml = Functions_Temp.Get_ResponseXml(serializer, Preise_Temp, null, "UTF-8");
                        Functions_Temp.Write_ProtokollWebservice("Connect", sResponseXml, "OTA_HotelRateAmountNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_rate_amount_notif Request", Google_Temp.sHotelId, "Google");

                        string sResponse = Functions_Temp.Send_Request("https://www.google.com/travel/hotels/uploads/ota/hotel_rate_amount_notif", sResponseXml, "", "", "application/xml", false);
                        Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelRateAmountNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_rate_amount_notif Response", Google_Temp.sHotelId, "Google");

                        // A response without SUCCESS is emailed to support unless it mentions an
                        // internal message processing error; either way the method does not return
                        // false because of it.
                        if (!sResponse.ToUpper().Contains("SUCCESS"))
                        {
                            if (!sResponse.ToUpper().Contains("INTERNAL MESSAGE PROCESSING ERROR"))
                            {
                                Functions_Temp.Write_EmailFehlerConnectFuerSupport(Google_Temp.sHotelId, sResponseXml, sResponse, "Google");
                            }
                        }
                    }
                    // The remove request follows the overlay request and is handled the same way.
                    if (Preise_Temp_Remove.RateAmountMessages.RateAmountMessage.Count > 0)
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(OTA_HotelRateAmountNotifRQ.Preise));
                        string sResponseXml = Functions_Temp.Get_ResponseXml(serializer, Preise_Temp_Remove, null, "UTF-8");
                        Functions_Temp.Write_ProtokollWebservice("Connect", sResponseXml, "OTA_HotelRateAmountNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_rate_amount_notif Request", Google_Temp.sHotelId, "Google");

                        string sResponse = Functions_Temp.Send_Request("https://www.google.com/travel/hotels/uploads/ota/hotel_rate_amount_notif", sResponseXml, "", "", "application/xml", false);
                        Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelRateAmountNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_rate_amount_notif Response", Google_Temp.sHotelId, "Google");

                        if (!sResponse.ToUpper().Contains("SUCCESS"))
                        {
                            if (!sResponse.ToUpper().Contains("INTERNAL MESSAGE PROCESSING ERROR"))
                            {
                                Functions_Temp.Write_EmailFehlerConnectFuerSupport(Google_Temp.sHotelId, sResponseXml, sResponse, "Google");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and emailed; the method still returns bSendRate as set so far.
                Functions_Temp.Write_ProtokollFehler(Google_Temp.sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(Google_Temp.sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
            return bSendRate;
        }
        #endregion

        #region Check_SendRate
        /// <summary>
        /// Decides whether a combination can be sent and collects what AddData needs. It returns
        /// false when the mapping code is blank, the category's iMin exceeds iMax, or a flagged
        /// rule has the wrong price kind. It also returns false when a flagged rule or the board
        /// option lacks category, yearly or price data for this category and iJahr. On success the
        /// ref parameters hold the year's Zulassen entry of each flagged rule and of the board
        /// option, each flagged rule's Preis entry for the category, and bVerpflegungInklusive.
        /// </summary>
        private bool Check_SendRate(ref Zulassen Zulassen_HotDeal, ref Zulassen Zulassen_Fruehbucher, ref Zulassen Zulassen_Bonus, ref Zulassen Zulassen_Kurzzeit, ref Zulassen Zulassen_Verpflegung, ref Preis Preise_HotDeal, ref Preis Preise_Fruehbucher, ref Preis Preise_Bonus, ref Preis Preise_Kurzzeit, ref bool bVerpflegungInklusive, Admin.Konfiguration.Kategorie Kategorie_Temp, Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDaten Verpflegung_Temp, Admin.Zusatzoptionen.Kurzzeit Kurzzeit_Temp, Admin.Rabatte.HotDeal HotDeal_Temp, Admin.Rabatte.Fruehbucher_LastMinute FruehbucherLastMinute_Temp, Admin.Rabatte.Bonus Bonus_Temp, bool bHotDeal, bool bFruehbucher, bool bBonus, bool bKurzzeit, string sMapping, int iJahr)
        {
            // Starts true, and each failing gate sets it to false. An exception leaves it at its
            // current value.
            bool bChecked = true;
            try
            {
                // A blank mapping code or an empty occupancy range stops here: with iMin 2 and
                // iMax 1 there is nothing to price.
                if (!string.IsNullOrWhiteSpace(sMapping) && Kategorie_Temp.iMin <= Kategorie_Temp.iMax)
                {
                    // Hot deals must be percentage based, as must early booking in the next gate,
                    // while a bonus may also be a fixed amount per day.
                    if (!bHotDeal || (bHotDeal && HotDeal_Temp.enumPreisart == Admin.Rabatte.HotDeal.EnumPreisart.Prozent))
                    {
                        if (!bFruehbucher || (bFruehbucher && FruehbucherLastMinute_Temp.enumPreisart == Admin.Rabatte.Fruehbucher_LastMinute.EnumPreisart.Prozent))
                        {
                            if (!bBonus || (bBonus && (Bonus_Temp.enumPreisart == Admin.Rabatte.Bonus.EnumPreisart.BetragProTag || Bonus_Temp.enumPreisart == Admin.Rabatte.Bonus.EnumPreisart.Prozent)))
                            {
                                // Each flagged rule and the board option need an L_K category
                                // list; unflagged rules are not inspected, so their lists may be
                                // null.
                                if ((!bHotDeal || (bHotDeal && HotDeal_Temp.L_K != null)) &&
                                    (!bFruehbucher || (bFruehbucher && FruehbucherLastMinute_Temp.L_K != null)) &&
                                    (!bBonus || (bBonus && Bonus_Temp.L_K != null)) &&
                                    (!bKurzzeit || (bKurzzeit && Kurzzeit_Temp.L_K != null)) &&
                                    (Verpflegung_Temp.L_K != null))
                                {

                                    Kategorie Kategorie_HotDeal = null;
                                    Kategorie Kategorie_Fruehbucher = null;
                                    Kategorie Kategorie_Bonus = null;
                                    Kategorie Kategorie_Kurzzeit = null;
                                    Kategorie Kategorie_Verpflegung = null;
                                    if (bHotDeal)
                                    {
                                        // The rule's entry for this category must exist and be
                                        // active; otherwise the combination cannot be sent.
                                        Kategorie_HotDeal = HotDeal_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id && o.bAktiv);
                                    }
                                    if (bFruehbucher)
                                    {
                                        Kategorie_Fruehbucher = FruehbucherLastMinute_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id && o.bAktiv);
                                    }
                                    if (bBonus)
                                    {
                                        Kategorie_Bonus = Bonus_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id && o.bAktiv);
                                    }
                                    if (bKurzzeit)
                                    {
                                        Kategorie_Kurzzeit = Kurzzeit_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id && o.bAktiv);
                                    }
                                    // The board option must be active for this category as well,
                                    // in every combination, flagged or not.
                                    Kategorie_Verpflegung = Verpflegung_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id && o.bAktiv);

                                    if ((!bHotDeal || (bHotDeal && Kategorie_HotDeal != null)) &&
                                        (!bFruehbucher || (bFruehbucher && Kategorie_Fruehbucher != null)) &&
                                        (!bBonus || (bBonus && Kategorie_Bonus != null)) &&
                                        (!bKurzzeit || (bKurzzeit && Kategorie_Kurzzeit != null)) &&
                                        (Kategorie_Verpflegung != null))
                                    {
                                        // Board counts as included in the room price when the
                                        // category is not flagged bHotlineV4Aktiv and lists this
                                        // board option as active in L_V.
                                        if (!Kategorie_Temp.bHotlineV4Aktiv && Kategorie_Temp.L_V != null)
                                        {
                                            Admin.Konfiguration.Verpflegungen Verpflegungen_Temp = Kategorie_Temp.L_V.FirstOrDefault(x => x.VId == Verpflegung_Temp.Id);
                                            if (Verpflegungen_Temp != null)
                                            {
                                                if (Verpflegungen_Temp.bAktiv)
                                                {
                                                    bVerpflegungInklusive = true;
                                                }
                                            }
                                        }

                                        // Flagged rules need both their yearly Zulassen list and
                                        // their price list; the board option needs only its
                                        // Zulassen list.
                                        if ((!bHotDeal || (bHotDeal && HotDeal_Temp.L_Z != null && HotDeal_Temp.L_P != null)) &&
                                            (!bFruehbucher || (bFruehbucher && FruehbucherLastMinute_Temp.L_Z != null && FruehbucherLastMinute_Temp.L_P != null))&&
                                            (!bBonus || (bBonus && Bonus_Temp.L_Z != null && Bonus_Temp.L_P != null))&&
                                            (!bKurzzeit || (bKurzzeit && Kurzzeit_Temp.L_Z != null && Kurzzeit_Temp.L_P != null))&&
                                            (Verpflegung_Temp.L_Z != null))
                                        {
                                            if (bHotDeal)
                                            {
                                                // Takes the Zulassen entry for the year being
                                                // priced; a rule without one for iJahr is not sent
                                                // for that year.
                                                Zulassen_HotDeal = HotDeal_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr);
                                            }
                                            if (bFruehbucher)
                                            {
                                                Zulassen_Fruehbucher = FruehbucherLastMinute_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr);
                                            }
                                            if (bBonus)
                                            {
                                                Zulassen_Bonus = Bonus_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr);
                                            }
                                            if (bKurzzeit)
                                            {
                                                Zulassen_Kurzzeit = Kurzzeit_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr);
                                            }
                                            if (Verpflegung_Temp.L_Z != null)
                                            {
                                                // The board option's yearly entry; AddData looks up
                                                // its daily Aktiv record to decide whether a day can
                                                // be sold.
                                                Zulassen_Verpflegung = Verpflegung_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr);
                                            }

                                            // Every flagged rule and the board option must have an
                                            // entry for iJahr before any prices are read.
                                            if ((!bHotDeal || (bHotDeal && Zulassen_HotDeal != null)) &&
                                                (!bFruehbucher || (bFruehbucher && Zulassen_Fruehbucher != null)) &&
                                                (!bBonus || (bBonus && Zulassen_Bonus != null)) &&
                                                (!bKurzzeit || (bKurzzeit && Zulassen_Kurzzeit != null)) &&
                                                (Zulassen_Verpflegung != null))
                                            {
                                                if (bHotDeal)
                                                {
                                                    // Price entries are chosen per category; AddData
                                                    // reads the percentage or amount from their dPreis.
                                                    Preise_HotDeal = HotDeal_Temp.L_P.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                }
                                                if (bFruehbucher)
                                                {
                                                    Preise_Fruehbucher = FruehbucherLastMinute_Temp.L_P.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                }
                                                if (bBonus)
                                                {
                                                    Preise_Bonus = Bonus_Temp.L_P.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                }
                                                if (bKurzzeit)
                                                {
                                                    Preise_Kurzzeit = Kurzzeit_Temp.L_P.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                }
                                                // Final gate: the hot deal also needs its L_A day
                                                // list, which AddData reads directly; the other
                                                // flagged rules need their yearly and price entries.
                                                if ((!bHotDeal || (bHotDeal && Zulassen_HotDeal.L_A != null && Preise_HotDeal != null)) &&
                                                    (!bFruehbucher || (bFruehbucher && Zulassen_Fruehbucher != null && Preise_Fruehbucher != null)) &&
                                                    (!bBonus || (bBonus && Zulassen_Bonus != null && Preise_Bonus != null)) &&
                                                    (!bKurzzeit || (bKurzzeit && Zulassen_Kurzzeit != null && Preise_Kurzzeit != null)))
                                                {
                                                    //Ok :)
                                                }
                                                else { bChecked = false; }
                                            }
                                            else { bChecked = false; }
                                        }
                                        else { bChecked = false; }

                                    }
                                    else { bChecked = false; }
                                }
                                else { bChecked = false; }
                            }
                            else { bChecked = false; }
                        }
                        else { bChecked = false; }
                    }
                    else { bChecked = false; }
                }
                else { bChecked = false; }
            }
            catch (Exception) { }
            // The caller gets true only when every gate passed, unless an exception cut the checks
            // short.
            return bChecked;
        }
        #endregion
        #region AddData
        /// <summary>
        /// Prices one occupancy on one day. It first requires a daily Aktiv record for every
        /// flagged rule and for the board option on that date, and an active board record;
        /// otherwise it sets sendRateDate to false and adds nothing. The price is then built in a
        /// fixed order: hot deal, early booking, bonus, short stay, board surcharge per person,
        /// then extras. The result is appended to List_Belegungen as a BaseByGuestAmt.
        /// </summary>
        private void AddData(ref bool sendRateDate, ref List<OTA_HotelRateAmountNotifRQ.BaseByGuestAmt> List_Belegungen, DateTime DateTime_Temp, int iBelegung,
            double dPreis, Admin.Konfiguration.Kategorie Kategorie_Temp,
            Guid VerpflegungId,
            Zulassen Zulassen_HotDeal, Zulassen Zulassen_Fruehbucher,
            Zulassen Zulassen_Bonus, Zulassen Zulassen_Kurzzeit, Zulassen Zulassen_Verpflegung,
            Preis Preise_HotDeal, Preis Preise_Fruehbucher,
            Preis Preise_Bonus, Preis Preise_Kurzzeit, Admin.Zusatzoptionen.HpVpZuschlag.Preise Preise_Verpflegung, Admin.Zusatzoptionen.Kurzzeit Kurzzeit_Temp,
            Admin.Rabatte.HotDeal HotDeal_Temp, Admin.Rabatte.Fruehbucher_LastMinute FruehbucherLastMinute_Temp, Admin.Rabatte.Bonus Bonus_Temp,
            List<ExtraleistungDaten> List_Extraleistung, bool bHotDeal, bool bFruehbucher, bool bBonus, bool bKurzzeit, string sWaehrung)
        {
            try
            {
                // Daily availability records, one per rule; KZB holds the bonus record and KZA the
                // short-stay record.
                Aktiv Aktiv_HotDeal = null;
                Aktiv Aktiv_Fruehbucher = null;
                Aktiv Aktiv_KZB = null;
                Aktiv Aktiv_KZA = null;
                Aktiv Aktiv_Verpflegungen = null;
                if (bHotDeal)
                {
                    // Daily records are matched on the calendar date only.
                    Aktiv_HotDeal = Zulassen_HotDeal.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                }
                if (bFruehbucher)
                {
                    Aktiv_Fruehbucher = Zulassen_Fruehbucher.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                }
                if (bBonus)
                {
                    Aktiv_KZB = Zulassen_Bonus.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                }
                if (bKurzzeit)
                {
                    Aktiv_KZA = Zulassen_Kurzzeit.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                }
                if (Zulassen_Verpflegung != null)
                {
                    // The board record is needed for every combination; without it the day is not
                    // sold.
                    Aktiv_Verpflegungen = Zulassen_Verpflegung.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                }
                // A flagged rule without a record for the day, or a missing board record, sets
                // sendRateDate to false. A rule record that exists but is inactive does not block
                // the day; only that rule's price change is skipped below.
                if ((!bHotDeal || (bHotDeal && Aktiv_HotDeal != null)) &&
                    (!bFruehbucher || (bFruehbucher && Aktiv_Fruehbucher != null)) &&
                    (!bBonus || (bBonus && Aktiv_KZB != null)) &&
                    (!bKurzzeit || (bKurzzeit && Aktiv_KZA != null)) &&
                    Aktiv_Verpflegungen != null)
                {
                    // The board option itself must be active on the day, otherwise the day goes to
                    // the remove document.
                    if (Aktiv_Verpflegungen.bAktiv)
                    {
                        double dPreis_Verpflegung = 0;
                        double dPreis_KZB = 0;
                        double dPreis_KZA = 0;
                        double dPreis_FB = 0;
                        double dPreis_HD = 0;
                        bool bVerpflegungInklusive = false;
                        // Recomputed here from the category: when board is included, no surcharge
                        // is added below.
                        if (!Kategorie_Temp.bHotlineV4Aktiv && Kategorie_Temp.L_V != null)
                        {
                            Admin.Konfiguration.Verpflegungen Verpflegungen_Temp = Kategorie_Temp.L_V.FirstOrDefault(x => x.VId == VerpflegungId);
                            if (Verpflegungen_Temp != null)
                            {
                                if (Verpflegungen_Temp.bAktiv)
                                {
                                    bVerpflegungInklusive = true;
                                }
                            }
                        }
                        // When board is not included, the surcharge comes from the daily board
                        // price list; a missing daily entry leaves it at 0.
                        if (!bVerpflegungInklusive && Preise_Verpflegung != null && Preise_Verpflegung.L_PD != null)
                        {
                            //Preis hpVp
                            Admin.Zusatzoptionen.HpVpZuschlag.PreisDatum Preisdatum_HpVp = Preise_Verpflegung.L_PD.FirstOrDefault(x => x.Datum.Date == DateTime_Temp.Date);
                            if (Preisdatum_HpVp != null)
                            {
                                dPreis_Verpflegung = Preisdatum_HpVp.dPreis;
                            }
                        }

                        //Preis KZA
                        if (bKurzzeit)
                        {
                            // Each rule's value is read only when its daily record is active; an
                            // inactive record leaves it at 0, and the matching step below is
                            // skipped anyway.
                            if (Aktiv_KZA.bAktiv)
                            {
                                dPreis_KZA = Preise_Kurzzeit.dPreis;
                            }
                        }

                        //Preis KZB
                        if (bBonus)
                        {
                            if (Aktiv_KZB.bAktiv)
                            {
                                dPreis_KZB = Preise_Bonus.dPreis;
                            }
                        }
                        //Preis FB
                        if (bFruehbucher)
                        {
                            if (Aktiv_Fruehbucher.bAktiv)
                            {
                                dPreis_FB = Preise_Fruehbucher.dPreis;
                            }
                        }
                        //Preis HD
                        if (bHotDeal)
                        {
                            if (Aktiv_HotDeal.bAktiv)
                            {
                                dPreis_HD = Preise_HotDeal.dPreis;
                            }
                        }

                        if (bHotDeal)
                        {
                            if (Aktiv_HotDeal.bAktiv)
                            {
                                // Percentage discounts apply to the running price and are rounded
                                // to two decimals at each step. Example: 100 with a 10 % hot deal
                                // gives 100 − 10/100 × 100 = 90.
                                dPreis = Math.Round(dPreis - (dPreis_HD / 100 * dPreis), 2);
                            }
                        }
                        if (bFruehbucher)
                        {
                            if (Aktiv_Fruehbucher.bAktiv)
                            {
                                // Early booking applies to the already reduced price: 90 with 5 %
                                // gives 90 − 4.5 = 85.5.
                                dPreis = Math.Round(dPreis - (dPreis_FB / 100 * dPreis), 2);
                            }
                        }
                        if (bBonus)
                        {
                            if (Aktiv_KZB.bAktiv)
                            {
                                // A BetragProTag bonus subtracts a fixed amount, so 85.5 − 5 =
                                // 80.5; a percentage bonus reduces the running price like the
                                // steps before.
                                if (Bonus_Temp.enumPreisart == Admin.Rabatte.Bonus.EnumPreisart.BetragProTag)
                                {
                                    dPreis = Math.Round(dPreis - dPreis_KZB, 2);
                                }
                                else
                                {
                                    dPreis = Math.Round(dPreis - (dPreis_KZB / 100 * dPreis), 2);
                                }
                            }
                        }
                        if (bKurzzeit)
                        {
                            if (Aktiv_KZA.bAktiv)
                            {
                                // Short stay is a surcharge: Prozent adds a share of the running
                                // price, so 80 with 10 % becomes 88.
                                if (Kurzzeit_Temp.enumPreisart == Admin.Zusatzoptionen.Kurzzeit.EnumPreisart.Prozent)
                                {
                                    dPreis = Math.Round(dPreis + (dPreis_KZA / 100 * dPreis), 2);
                                }
                                else if (Kurzzeit_Temp.enumPreisart == Admin.Zusatzoptionen.Kurzzeit.EnumPreisart.ProzentProPerson)
                                {
                                    // ProzentProPerson multiplies that share by occupancy: 80 with
                                    // 5 % for 2 guests adds 5/100 × 80 × 2 = 8, giving 88.
                                    dPreis = Math.Round(dPreis + (dPreis_KZA / 100 * dPreis * iBelegung), 2);
                                }
                                else if (Kurzzeit_Temp.enumPreisart == Admin.Zusatzoptionen.Kurzzeit.EnumPreisart.BetragProPerson)
                                {
                                    // BetragProPerson adds a fixed amount per guest: 80 plus 4 × 2
                                    // guests gives 88.
                                    dPreis = Math.Round(dPreis + (dPreis_KZA * iBelegung), 2);
                                }
                                else
                                {
                                    // Any other price kind adds dPreis_KZA once per room.
                                    dPreis = Math.Round(dPreis + dPreis_KZA, 2);
                                }
                            }
                        }

                        // Room price after discounts and short stay, before board; extras priced
                        // as ProzentLogis are a share of this value.
                        double dPreis_ = dPreis;
                        if (!bVerpflegungInklusive)
                        {
                            // The board surcharge is per person: 15 for 2 guests adds 30, so 88
                            // becomes 118.
                            dPreis += (dPreis_Verpflegung * iBelegung);
                        }
                        double dPreis_eL = dPreis;
                        // A total of 0 or less, for instance after a fixed bonus larger than the
                        // price, is replaced by 999 and no extras are added.
                        if (dPreis_eL <= 0)
                        {
                            dPreis_eL = 999;
                        }
                        else
                        {
                            if (List_Extraleistung != null)
                            {
                                for (int i = 0; i < List_Extraleistung.Count; i++)
                                {
                                    // Only extras flagged bBuchungZimmerpreis that have a category
                                    // list are added to the room price.
                                    if (List_Extraleistung[i].bBuchungZimmerpreis && List_Extraleistung[i].L_K != null)
                                    {
                                        Kategorie Kategorie_eL = List_Extraleistung[i].L_K.FirstOrDefault(x => x.KId == Kategorie_Temp.Id);
                                        if (Kategorie_eL != null)
                                        {
                                            // The extra must be active for this category.
                                            if (Kategorie_eL.bAktiv)
                                            {
                                                // The extra's yearly entry is chosen by the day's
                                                // year, and its daily record for the date must be
                                                // active for the extra to count.
                                                Zulassen Zulassen_eL = List_Extraleistung[i].L_Z.FirstOrDefault(x => x.iJahr == DateTime_Temp.Year);
                                                if (Zulassen_eL != null && List_Extraleistung[i].L_Z != null && Zulassen_eL.L_A != null)
                                                {
                                                    Aktiv Aktiv_eL = Zulassen_eL.L_A.FirstOrDefault(x => x.Datum.Date == DateTime_Temp.Date);
                                                    if (Aktiv_eL != null)
                                                    {
                                                        if (Aktiv_eL.bAktiv)
                                                        {
                                                            // ProPerson and ProZimmer add nothing to the nightly
                                                            // amount; only the percentage and per-day kinds do.
                                                            switch (List_Extraleistung[i].enumPreisgestaltung)
                                                            {
                                                                case ExtraleistungDaten.EnumPreisgestaltung.ProPerson:
                                                                    break;
                                                                case ExtraleistungDaten.EnumPreisgestaltung.ProZimmer:
                                                                    break;
                                                                case ExtraleistungDaten.EnumPreisgestaltung.ProzentLogis:
                                                                    // ProzentLogis adds a share of the price before
                                                                    // board: 10 % on 88 adds 8.8.
                                                                    dPreis_eL += Math.Round(List_Extraleistung[i].dPreis / 100 * dPreis_, 2);
                                                                    break;
                                                                case ExtraleistungDaten.EnumPreisgestaltung.ProZimmerProTag:
                                                                    // ProZimmerProTag adds the extra's price once per
                                                                    // night: 118 plus 4 gives 122.
                                                                    dPreis_eL += List_Extraleistung[i].dPreis;
                                                                    break;
                                                                case ExtraleistungDaten.EnumPreisgestaltung.ProPersonProTag:
                                                                    // ProPersonProTag multiplies by occupancy: 3 for 2
                                                                    // guests adds 6.
                                                                    dPreis_eL += List_Extraleistung[i].dPreis * iBelegung;
                                                                    break;
                                                                default: break;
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
                        // ToString("F") formats in the current culture, whose decimal separator
                        // may be a comma; the Replace turns it into a dot, so the amount is always
                        // written with a dot separator.
                        OTA_HotelRateAmountNotifRQ.BaseByGuestAmt BaseByGuestAmt_Temp =
                            new OTA_HotelRateAmountNotifRQ.BaseByGuestAmt
                            {
                                AmountAfterTax = dPreis_eL.ToString("F").Replace(",", "."),
                                NumberOfGuests = iBelegung.ToString(),
                                CurrencyCode = sWaehrung
                            };

                        // Entries are added in occupancy order, so one day's list runs from iMin
                        // to iMax.
                        List_Belegungen.Add(BaseByGuestAmt_Temp);
                    }
                    else { sendRateDate = false; }
                }
                else { sendRateDate = false; }
            }
            catch (Exception) { }
        }
        #endregion
        #region Create_Rate
        /// <summary>
        /// Delta-mode builder: adds at most one RateAmountMessage, for one day, category,
        /// combination and occupancy, to the caller's Preise_Temp and sends nothing itself. The
        /// plain board rate uses the Google configuration Id as rate plan code, while combinations
        /// use the L_MHS mapping. Days that cannot be sold are left out, and no remove message is
        /// created.
        /// </summary>
        private void Create_Rate(ref OTA_HotelRateAmountNotifRQ.Preise Preise_Temp, string sWaehrung, Admin.Schnittstellen.EmpfangendeSysteme.Portal.Google Google_Temp, List<ExtraleistungDaten> List_Extraleistung, Admin.Konfiguration.Kategorie Kategorie_Temp, DateTime DateTime_Datum, double dPreis, int iBelegung, Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDaten Verpflegung_Temp, Admin.Zusatzoptionen.HpVpZuschlag.Preise Preise_Verpflegung, Admin.Zusatzoptionen.Kurzzeit Kurzzeit_Temp, Admin.Rabatte.HotDeal HotDeal_Temp, Admin.Rabatte.Fruehbucher_LastMinute FruehbucherLastMinute_Temp, Admin.Rabatte.Bonus Bonus_Temp, bool bHotDeal, bool bFruehbucher, bool bBonus, bool bKurzzeit)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                bool bVerpflegungInklusive = false;

                Guid HotDealId = Guid.Empty;
                Guid FruehbucherLastMinuteId = Guid.Empty;
                Guid BonusId = Guid.Empty;
                Guid KurzzeitId = Guid.Empty;
                Guid VerpflegungId = Guid.Empty;
                Zulassen Zulassen_HotDeal = null;
                Zulassen Zulassen_Fruehbucher = null;
                Zulassen Zulassen_Bonus = null;
                Zulassen Zulassen_Kurzzeit = null;
                Zulassen Zulassen_Verpflegung = null;
                Preis Preise_HotDeal = null;
                Preis Preise_Fruehbucher = null;
                Preis Preise_Bonus = null;
                Preis Preise_Kurzzeit = null;

                if (HotDeal_Temp != null && bHotDeal)
                {
                    HotDealId = HotDeal_Temp.Id;
                }
                if (FruehbucherLastMinute_Temp != null && bFruehbucher)
                {
                    FruehbucherLastMinuteId = FruehbucherLastMinute_Temp.Id;
                }
                if (Bonus_Temp != null && bBonus)
                {
                    BonusId = Bonus_Temp.Id;
                }
                if (Kurzzeit_Temp != null && bKurzzeit)
                {
                    KurzzeitId = Kurzzeit_Temp.Id;
                }
                if (Verpflegung_Temp != null)
                {
                    VerpflegungId = Verpflegung_Temp.Id;
                }
                // Code for the plain board rate: the configuration Id, the same code
                // Delete_AllRates removes for each category.
                string sMapping = Google_Temp.Id.ToString();
                if (bHotDeal || bFruehbucher || bBonus || bKurzzeit)
                {
                    // Any flagged rule switches to the mapping lookup; an unmapped combination
                    // returns an empty code, which Check_SendRate rejects.
                    sMapping = Get_MappingRate(Google_Temp, VerpflegungId, HotDealId, FruehbucherLastMinuteId, BonusId, KurzzeitId);
                }
                // The yearly Zulassen entries are taken for the year of the day being priced.
                if (Check_SendRate(ref Zulassen_HotDeal, ref Zulassen_Fruehbucher, ref Zulassen_Bonus, ref Zulassen_Kurzzeit, ref Zulassen_Verpflegung,
                                            ref Preise_HotDeal, ref Preise_Fruehbucher, ref Preise_Bonus, ref Preise_Kurzzeit, ref bVerpflegungInklusive,
                                            Kategorie_Temp, Verpflegung_Temp, Kurzzeit_Temp, HotDeal_Temp, FruehbucherLastMinute_Temp, Bonus_Temp, bHotDeal, bFruehbucher, bBonus, bKurzzeit, sMapping, DateTime_Datum.Year))
                {
                    // Cleared by AddData when the day cannot be sold for this combination.
                    bool bSendDate = true;

                    // Start and End are the same day; this overload never merges days into ranges.
                    OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Temp = new OTA_HotelRateAmountNotifRQ.RateAmountMessage
                    {
                        StatusApplicationControl = new OTA_HotelRateAmountNotifRQ.StatusApplicationControl
                        {
                            Start = DateTime_Datum.Date.ToString("yyyy-MM-dd"),
                            End = DateTime_Datum.Date.ToString("yyyy-MM-dd"),
                            InvTypeCode = Kategorie_Temp.Id.ToString(),
                            RatePlanCode = sMapping,
                        },
                    };
                    OTA_HotelRateAmountNotifRQ.Rate Rate_Temp = new OTA_HotelRateAmountNotifRQ.Rate();
                    List<OTA_HotelRateAmountNotifRQ.BaseByGuestAmt> List_Belegungen = new List<OTA_HotelRateAmountNotifRQ.BaseByGuestAmt>();
                    // dPreis from the change row is the starting price that AddData discounts and
                    // adds surcharges to.
                    AddData(ref bSendDate, ref List_Belegungen, DateTime_Datum, iBelegung,
                            dPreis, Kategorie_Temp,
                            VerpflegungId,
                            Zulassen_HotDeal, Zulassen_Fruehbucher,
                            Zulassen_Bonus, Zulassen_Kurzzeit, Zulassen_Verpflegung,
                            Preise_HotDeal, Preise_Fruehbucher,
                            Preise_Bonus, Preise_Kurzzeit, Preise_Verpflegung, Kurzzeit_Temp,
                            HotDeal_Temp, FruehbucherLastMinute_Temp, Bonus_Temp,
                            List_Extraleistung, bHotDeal, bFruehbucher, bBonus, bKurzzeit, sWaehrung);

                    // Only a sellable day is appended; its message then holds one Rate with a
                    // single BaseByGuestAmt.
                    if (bSendDate)
                    {
                        Rate_Temp.BaseByGuestAmts.AddRange(List_Belegungen);
                        RateAmountMessage_Temp.Rates.Add(Rate_Temp);
                        Preise_Temp.RateAmountMessages.RateAmountMessage.Add(RateAmountMessage_Temp);
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors are logged and emailed; Add_Rates continues with the next combination.
                Functions_Temp.Write_ProtokollFehler(Google_Temp.sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(Google_Temp.sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion
        #endregion
    }
}
