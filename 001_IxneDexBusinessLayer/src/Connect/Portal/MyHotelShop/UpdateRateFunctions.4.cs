/*
 * Pushes changed per-day room prices from a change table to the MyHotelShop rates API as JSON PUT
 * requests, expanding each price into a fixed set of combinations of HP/VP board supplement and
 * discounts (HotDeal, early booking/last minute, bonus, short stay). Send_PreiseAenderung loads
 * the hotel's interface settings, categories, supplements and discount lists once. It then walks
 * the rows, builds one room per unsent future row through repeated Add_Rate calls on the same room
 * object, sends it, and marks the row after a "true" response. The supplement price list is
 * reloaded only when the row year changes, so the year order of the rows decides how often it is
 * fetched. Three private helpers read a per-date minimum stay and per-date arrival and departure
 * flags from category lists, falling back to 1 or false when no entry matches or an error occurs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using IxneDex.BusinessLayer.Admin.Rabatte;
using IxneDex.BusinessLayer.Admin.Preise;
using System.Collections.Specialized;
using IxneDex.BusinessLayer.Admin.Schnittstellen;

namespace IxneDex.BusinessLayer.Connect.Portal.MyHotelShop
{
    using Preisliste = global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.Preisliste;
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    using EnumPreisart = global::IxneDex.BusinessLayer.Admin.Rabatte.Bonus.EnumPreisart;
    // ReSharper disable once InconsistentNaming
    public partial class UpdateRateFunctions
    {
        //Preisänderung heute an den Myhotelshop senden
        //https://developers.myhotelshop.com/latest/reference/put-rates
        public void Send_PreiseAenderung(System.Data.DataTable DataTable_Temp, string sHotelId)
        {
            // Created outside the try so the catch block can still use it to log. One instance
            // serves the whole run for null checks, decimal parsing, JSON, the HTTP call and all
            // logging.
            Functions Functions_Temp = new Functions();
            // The single try covers loading and every row. An exception in any row ends the loop
            // at that row: rows already sent and marked keep their mark, and later rows are not
            // processed in this call.
            try
            {   //Instanzieren
                // Helper objects for the interface settings and for each price and discount
                // source. They are created fresh on every call; only the two price-list helpers
                // are used again inside the row loop.
                Admin.Schnittstellen.EmpfangendeSysteme.Portal.MyhotelshopFunctions Myhotelshop_ = new Admin.Schnittstellen.EmpfangendeSysteme.Portal.MyhotelshopFunctions();
                KategorieFunctions Kategorie_ = new KategorieFunctions();
                HpVpZuschlagDatenFunctions HpVpZuschlagDaten_ = new HpVpZuschlagDatenFunctions();
                HpVpZuschlagPreiseFunctions HpVpZuschlagPreise_ = new HpVpZuschlagPreiseFunctions();
                KinderpreisstufenFunctions Kinderpreisstufen_ = new KinderpreisstufenFunctions();
                PreiseFunctions Preise_ = new PreiseFunctions();
                HotDealFunctions HotDeal_ = new HotDealFunctions();
                Fruehbucher_LastMinuteFunctions FruehbucherLastminute_ = new Fruehbucher_LastMinuteFunctions();
                BonusFunctions Bonus_ = new BonusFunctions();
                KurzzeitFunctions Kurzzeit_ = new KurzzeitFunctions();
                //Daten laden
                Admin.Schnittstellen.EmpfangendeSysteme.Portal.Myhotelshop Myhotelshop_Temp = Myhotelshop_.Get_Myhotelshop(sHotelId, "Connect");
                // Categories of the hotel. Each row's KATEGORIE_ID is looked up in this list, and
                // a row whose category is missing here produces no room, so it is neither sent nor
                // marked.
                List<Kategorie> LKategorie_Temp = Kategorie_.Get_Kategorieliste(sHotelId, false);
                // HP/VP board supplements. When this list is null the whole supplement block is
                // skipped and only the base price and the combinations without a supplement are
                // built for each row.
                List<HpVpZuschlagDaten> LHpVpZuschlagDaten_Temp = HpVpZuschlagDaten_.Get_HpVpZuschlaege(sHotelId);
                // Child price levels, handed unchanged to every Add_Rate call together with the
                // row's child level id.
                List<Kinderpreisstufen> LKinderpreisstufen_Temp = Kinderpreisstufen_.Get_Kinderpreisstufenliste(sHotelId);
                // The discount lists are loaded with the hotel id stored in the interface
                // settings, not with the sHotelId argument. A null list removes every combination
                // that would use it; the other combinations are still built.
                List<Kurzzeit> LKurzzeit = Kurzzeit_.Get_KurzzeitListe(Myhotelshop_Temp.sHotelId);
                List<Bonus> LBonus = Bonus_.Get_BonusListe(Myhotelshop_Temp.sHotelId);
                List<Fruehbucher_LastMinute> LFruehbucher_LastMinute = FruehbucherLastminute_.Get_FruehbucherLastminuteListe(Myhotelshop_Temp.sHotelId);
                // HotDeal wrapper object; both the wrapper and its List_HotDeal are checked for
                // null before any HotDeal combination is built.
                HotDealListe LHotDealListe_Temp = HotDeal_.Get_HotDealListe(Myhotelshop_Temp.sHotelId);
                // Stays null until the first row dated today or later triggers the yearly load.
                // Calls without a supplement pass null in its place instead.
                Preisliste LPreisliste = null;
                //Kinderpreisstufen nach Von für Baby sortieren
                LKinderpreisstufen_Temp.OrderBy(o => o.iVon);
                //Vorausbuchungsfrist
                Get_Vorausbuchungsfrist(sHotelId);
                // Request root shared across rows. A room is appended for a row that yields rate
                // plans, and the object is replaced right after each send, so each PUT carries the
                // room of the current row only.
                UpdateRate.Rootobject OTA_HotelRateStandardRQ_Temp = new UpdateRate.Rootobject();
                // Nothing is sent when the hotel id fails this check, even though all lists were
                // already loaded above.
                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    // Requires the interface to be active and both the MyHotelShop property id,
                    // which forms part of the request URL, and the standard rate code to be set.
                    // Otherwise no row is touched and the method ends without logging anything.
                    if (Myhotelshop_Temp.bAktiv == true && !String.IsNullOrWhiteSpace(Myhotelshop_Temp.sMyHotelShopId) && !String.IsNullOrWhiteSpace(Myhotelshop_Temp.sRateCodeStandard))
                    {
                        // Year of the price lists currently loaded. 0 means none yet, so the first
                        // future row always loads. Example: rows of years A, A, B load twice,
                        // while rows ordered A, B, A load three times because only the last loaded
                        // year is remembered.
                        int iJahrLoad = 0;
                        // Each row is handled and, if it yields rates, sent on its own request.
                        // The index i is also used after the send to read the row's NUMMER for
                        // marking it.
                        for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                        {
                            // Only rows not yet transmitted to MyHotelShop are handled. The column
                            // has to convert to a boolean: a DBNull value would throw here and end
                            // the run in the catch block.
                            if (Convert.ToBoolean(DataTable_Temp.Rows[i]["MYHOTELSHOP"]) == false)
                            {
                                //Kategorie
                                Kategorie Kategorie_Temp = LKategorie_Temp.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                                // Rows whose category is not found are skipped without a room, a
                                // request or a database update.
                                if (Kategorie_Temp != null)
                                {
                                    // A fresh room per row collects every rate plan built for that
                                    // row's date, person count and child level. It is passed by
                                    // ref to each Add_Rate call and only added to the request if
                                    // it holds at least one plan.
                                    UpdateRate.Room OTA_HotelRateStandardRQRoomStay_Temp = new UpdateRate.Room();
                                    //Startdatum
                                    int iTag_Temp = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                    // Builds the stay date from year plus day of year, counting
                                    // from 1. TAG 1 gives January 1 of JAHR and TAG 32 gives
                                    // January 1 plus 31 days, i.e. February 1. TAG 366 in a year
                                    // without February 29 rolls over to January 1 of the following
                                    // year.
                                    DateTime DateTime_Temp = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iTag_Temp - 1);
                                    //Personenanzahl
                                    int iPersonenAnzahl = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PERSONENANZAHL"], "INT"));
                                    // Child price level of the row, passed unchanged into every
                                    // Add_Rate call for this row.
                                    Guid guidKinderpreisstufe = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KINDERPREISSTUFE_ID"], "GUID");
                                    // The new price is read as text from WERT_NEU, parsed through
                                    // Get_Decimal and then converted to double. This one base
                                    // amount feeds every combination below; supplements and
                                    // discounts are handed to Add_Rate separately.
                                    double dBetrag = Convert.ToDouble(Functions_Temp.Get_Decimal(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString()));

                                    // Past dates are skipped and today is included. A skipped row
                                    // adds no room, so it is neither sent nor marked as
                                    // transmitted.
                                    if (DateTime_Temp.Date >= DateTime.Now.Date)
                                    {
                                        //Wenn das Jahr immer gleich dann Preiseliste nicht neu laden
                                        if (iJahrLoad != DateTime_Temp.Year)
                                        {
                                            // The year is stored before fetching, so following
                                            // rows of the same year reuse the loaded price list
                                            // instead of loading it again.
                                            iJahrLoad = DateTime_Temp.Year;
                                            //Preisliste
                                            Preise_.Get_Preiseliste(sHotelId, "Connect", iJahrLoad);
                                            // HP/VP price list for the row's year. It is passed
                                            // only to the combinations built inside the supplement
                                            // loop.
                                            LPreisliste = HpVpZuschlagPreise_.Get_Preisliste(sHotelId, "Connect", iJahrLoad);
                                        }
                                        //Mapping
                                        global::IxneDex.BusinessLayer.Admin.Schnittstellen.Mapping Mapping_Temp = Myhotelshop_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id
                                            && o.VId == Guid.Empty && o.HdId == Guid.Empty && o.FId == Guid.Empty && o.BId == Guid.Empty && o.KzId == Guid.Empty);
                                        //Preisänderung heute an den Myhotelshop senden
                                        Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp, Kategorie_Temp, DateTime_Temp, dBetrag,
                                            iPersonenAnzahl, guidKinderpreisstufe, null, null, null, null, null, null, false, false, false, false, false);
                                        //Mit allen HP VP Tarifen und allen Rabatten neu berechnen
                                        if (LHpVpZuschlagDaten_Temp != null)
                                        {
                                            // One block of combinations per supplement: the
                                            // supplement alone, then with HotDeal chains, early
                                            // booking, bonus and short stay. Example: two
                                            // supplements and one eligible HotDeal with no other
                                            // discounts give 1 base call, plus 2 × (supplement
                                            // alone + supplement with HotDeal), plus 1 HotDeal
                                            // alone = 6 Add_Rate calls.
                                            for (int x = 0; x < LHpVpZuschlagDaten_Temp.Count; x++)
                                            {
                                                //Preis mit HP VP Tarif
                                                Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp, Kategorie_Temp, DateTime_Temp, dBetrag,
                                                    iPersonenAnzahl, guidKinderpreisstufe, null, null, LHpVpZuschlagDaten_Temp[x], LPreisliste, null, null, true, false, false, false, false);
                                                //Reihenfolge Rabatt: LastMinute, Fruehbucher, Bonus
                                                if (LHotDealListe_Temp != null && LHotDealListe_Temp.List_HotDeal != null)
                                                {
                                                    //HotDeal Tag
                                                    for (int z = 0; z < LHotDealListe_Temp.List_HotDeal.Count; z++)
                                                    {
                                                        // Only active HotDeals of price type Standard are
                                                        // combined. Inactive deals or deals of any other
                                                        // type add no rate here or in the block without a
                                                        // supplement.
                                                        if (LHotDealListe_Temp.List_HotDeal[z].bAktiv == true && LHotDealListe_Temp.List_HotDeal[z].enumPreisart == HotDeal.EnumPreisart.Standard)
                                                        {
                                                            //Preis mit HotDeal
                                                            Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp, Kategorie_Temp, DateTime_Temp, dBetrag,
                                                                iPersonenAnzahl, guidKinderpreisstufe, null, LHotDealListe_Temp.List_HotDeal[z], LHpVpZuschlagDaten_Temp[x], LPreisliste, null,
                                                                null, true, true, false, false, false);
                                                            //Fruehbuchertag
                                                            if (LFruehbucher_LastMinute != null)
                                                            {
                                                                // Early-booking and last-minute entries stacked on
                                                                // top of the current supplement and HotDeal.
                                                                for (int q = 0; q < LFruehbucher_LastMinute.Count; q++)
                                                                {
                                                                    // Under a HotDeal, an early-booking/last-minute
                                                                    // entry must be active, of type Standard and flagged
                                                                    // bHotDeal. The standalone early-booking blocks
                                                                    // require bTagespreis instead, so one entry can
                                                                    // appear in either chain, in both or in none.
                                                                    if (LFruehbucher_LastMinute[q].bAktiv == true && LFruehbucher_LastMinute[q].enumPreisart == Fruehbucher_LastMinute.
                                                                        EnumPreisart.Standard && LFruehbucher_LastMinute[q].bHotDeal == true)
                                                                    {
                                                                        //Preis mit HotDeal und FruehbucherTag
                                                                        Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp, Kategorie_Temp,
                                                                            DateTime_Temp, dBetrag, iPersonenAnzahl, guidKinderpreisstufe, null, LHotDealListe_Temp.List_HotDeal[z],
                                                                            LHpVpZuschlagDaten_Temp[x], LPreisliste, LFruehbucher_LastMinute[q], null, true, true, true, false, false);
                                                                        //Bonus Person
                                                                        if (LBonus != null)
                                                                        {
                                                                            // Bonus entries stacked on supplement, HotDeal and
                                                                            // early booking; the chain then continues with short
                                                                            // stay.
                                                                            for (int y = 0; y < LBonus.Count; y++)
                                                                            {
                                                                                // A bonus qualifies when it is active, its price
                                                                                // type is BetragProTag or Nichts, and it is flagged
                                                                                // for combination with early booking (bFruehbucher).
                                                                                // Any other price type is never combined in this
                                                                                // method.
                                                                                if (LBonus[y].bAktiv == true && (LBonus[y].enumPreisart == EnumPreisart.BetragProTag || LBonus[y].enumPreisart == Bonus.EnumPreisart.Nichts)
                                                                                    && LBonus[y].bFruehbucher == true)
                                                                                {
                                                                                    //Preis mit HotDeal und Fruehbuchertag und Bonus
                                                                                    Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp, Kategorie_Temp,
                                                                                        DateTime_Temp, dBetrag, iPersonenAnzahl, guidKinderpreisstufe, null, LHotDealListe_Temp.List_HotDeal[z],
                                                                                        LHpVpZuschlagDaten_Temp[x], LPreisliste, LFruehbucher_LastMinute[q], LBonus[y], true, true, true, true, false);
                                                                                    //Kurzzeit
                                                                                    if (LKurzzeit != null)
                                                                                    {
                                                                                        // Deepest level: supplement plus all four discounts,
                                                                                        // the only call that passes every object and all
                                                                                        // five flags as true.
                                                                                        for (int v = 0; v < LKurzzeit.Count; v++)
                                                                                        {
                                                                                            // Short-stay entries here are filtered by their own
                                                                                            // bFruehbucher flag, the flag of the nearest
                                                                                            // early-booking level, not by bHotDeal or by the
                                                                                            // bonus.
                                                                                            if (LKurzzeit[v].bAktiv == true && LKurzzeit[v].bFruehbucher == true)
                                                                                            {
                                                                                                //Preis mit HotDeal und Fruehbuchertag und Bonus und Kurzzeit
                                                                                                Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp,
                                                                                                    Kategorie_Temp, DateTime_Temp, dBetrag, iPersonenAnzahl, guidKinderpreisstufe, LKurzzeit[v], LHotDealListe_Temp.List_HotDeal[z],
                                                                                                    LHpVpZuschlagDaten_Temp[x], LPreisliste, LFruehbucher_LastMinute[q], LBonus[y], true, true, true, true, true);
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                        //Kurzzeit
                                                                        if (LKurzzeit != null)
                                                                        {
                                                                            // Short stay directly after HotDeal plus early
                                                                            // booking, without a bonus.
                                                                            for (int v = 0; v < LKurzzeit.Count; v++)
                                                                            {
                                                                                // Same bFruehbucher filter as in the bonus branch
                                                                                // above, so each qualifying short-stay entry yields
                                                                                // both a rate with the bonus and one without it.
                                                                                if (LKurzzeit[v].bAktiv == true && LKurzzeit[v].bFruehbucher == true)
                                                                                {
                                                                                    //Preis mit HotDeal und Fruehbuchertag und Kurzzeit
                                                                                    Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp,
                                                                                        Kategorie_Temp, DateTime_Temp, dBetrag, iPersonenAnzahl, guidKinderpreisstufe, LKurzzeit[v], LHotDealListe_Temp.List_HotDeal[z],
                                                                                        LHpVpZuschlagDaten_Temp[x], LPreisliste, LFruehbucher_LastMinute[q], null, true, true, true, false, true);
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            //Bonus Person
                                                            if (LBonus != null)
                                                            {
                                                                // Bonus directly after a HotDeal, without early
                                                                // booking.
                                                                for (int u = 0; u < LBonus.Count; u++)
                                                                {
                                                                    // In this chain the bonus must be flagged bHotDeal
                                                                    // instead of bFruehbucher; the price type rule stays
                                                                    // BetragProTag or Nichts.
                                                                    if (LBonus[u].bAktiv == true && (LBonus[u].enumPreisart == EnumPreisart.BetragProTag || LBonus[u].enumPreisart == Bonus.EnumPreisart.Nichts)
                                                                        && LBonus[u].bHotDeal == true)
                                                                    {
                                                                        //Preis mit HotDeal und Bonus
                                                                        Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp, Kategorie_Temp,
                                                                            DateTime_Temp, dBetrag, iPersonenAnzahl, guidKinderpreisstufe, null, LHotDealListe_Temp.List_HotDeal[z],
                                                                            LHpVpZuschlagDaten_Temp[x], LPreisliste, null, LBonus[u], true, true, false, true, false);
                                                                        //Kurzzeit
                                                                        if (LKurzzeit != null)
                                                                        {
                                                                            // Short stay added to supplement, HotDeal and bonus.
                                                                            for (int t = 0; t < LKurzzeit.Count; t++)
                                                                            {
                                                                                // Short-stay entries following a HotDeal-and-bonus
                                                                                // pair must themselves be flagged bHotDeal.
                                                                                if (LKurzzeit[t].bAktiv == true && LKurzzeit[t].bHotDeal == true)
                                                                                {
                                                                                    //Preis mit HotDeal und Bonus und Kurzzeit
                                                                                    Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp,
                                                                                        Kategorie_Temp, DateTime_Temp, dBetrag, iPersonenAnzahl, guidKinderpreisstufe, LKurzzeit[t], LHotDealListe_Temp.List_HotDeal[z],
                                                                                        LHpVpZuschlagDaten_Temp[x], LPreisliste, null, LBonus[u], true, true, false, true, true);
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            //Kurzzeit
                                                            if (LKurzzeit != null)
                                                            {
                                                                // Short stay directly after the HotDeal, with
                                                                // neither early booking nor bonus.
                                                                for (int s = 0; s < LKurzzeit.Count; s++)
                                                                {
                                                                    // Same bHotDeal filter for the short stay as in the
                                                                    // bonus branch, giving each qualifying entry one
                                                                    // rate with and one without a bonus.
                                                                    if (LKurzzeit[s].bAktiv == true && LKurzzeit[s].bHotDeal == true)
                                                                    {
                                                                        //Preis mit HotDeal und Kurzzeit
                                                                        Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp,
                                                                            Kategorie_Temp, DateTime_Temp, dBetrag, iPersonenAnzahl, guidKinderpreisstufe, LKurzzeit[s], LHotDealListe_Temp.List_HotDeal[z],
                                                                            LHpVpZuschlagDaten_Temp[x], LPreisliste, null, null, true, true, false, false, true);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                //Reihenfolge Rabatt: LastMinute, Fruehbucher, Bonus
                                                //Fruehbuchertag
                                                if (LFruehbucher_LastMinute != null)
                                                {
                                                    // Early booking combined with the supplement but
                                                    // without a HotDeal.
                                                    for (int q = 0; q < LFruehbucher_LastMinute.Count; q++)
                                                    {
                                                        // Without a HotDeal, the early-booking entry must be
                                                        // flagged bTagespreis, i.e. applicable to the plain
                                                        // daily price.
                                                        if (LFruehbucher_LastMinute[q].bAktiv == true && LFruehbucher_LastMinute[q].enumPreisart == Fruehbucher_LastMinute.EnumPreisart.
                                                            Standard && LFruehbucher_LastMinute[q].bTagespreis == true)
                                                        {
                                                            //Preis mit Fruehbuchertag
                                                            Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp, Kategorie_Temp,
                                                                DateTime_Temp, dBetrag, iPersonenAnzahl, guidKinderpreisstufe, null, null, LHpVpZuschlagDaten_Temp[x], LPreisliste,
                                                                LFruehbucher_LastMinute[q], null, true, false, true, false, false);
                                                            //Bonus Person
                                                            if (LBonus != null)
                                                            {
                                                                // Bonus stacked on supplement and early booking.
                                                                for (int y = 0; y < LBonus.Count; y++)
                                                                {
                                                                    // Here the bonus is checked against bFruehbucher,
                                                                    // exactly as under a HotDeal.
                                                                    if (LBonus[y].bAktiv == true && (LBonus[y].enumPreisart == EnumPreisart.BetragProTag || LBonus[y].enumPreisart == Bonus.EnumPreisart.Nichts)
                                                                        && LBonus[y].bFruehbucher == true)
                                                                    {
                                                                        //Preis mit Fruehbuchertag und Bonus
                                                                        Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp, Kategorie_Temp,
                                                                            DateTime_Temp, dBetrag, iPersonenAnzahl, guidKinderpreisstufe, null, null, LHpVpZuschlagDaten_Temp[x], LPreisliste,
                                                                            LFruehbucher_LastMinute[q], LBonus[y], true, false, true, true, false);
                                                                        //Kurzzeit
                                                                        if (LKurzzeit != null)
                                                                        {
                                                                            // Short stay added to supplement, early booking and
                                                                            // bonus.
                                                                            for (int v = 0; v < LKurzzeit.Count; v++)
                                                                            {
                                                                                // The short-stay entry needs bFruehbucher, again the
                                                                                // flag of the nearest early-booking level.
                                                                                if (LKurzzeit[v].bAktiv == true && LKurzzeit[v].bFruehbucher == true)
                                                                                {
                                                                                    //Preis mit Fruehbuchertag und Bonus und Kurzzeit
                                                                                    Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp,
                                                                                        Kategorie_Temp, DateTime_Temp, dBetrag, iPersonenAnzahl, guidKinderpreisstufe, LKurzzeit[v], null, LHpVpZuschlagDaten_Temp[x],
                                                                                        LPreisliste, LFruehbucher_LastMinute[q], LBonus[y], true, false, true, true, true);
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            //Kurzzeit
                                                            if (LKurzzeit != null)
                                                            {
                                                                // Short stay on supplement and early booking,
                                                                // without a bonus.
                                                                for (int v = 0; v < LKurzzeit.Count; v++)
                                                                {
                                                                    // Same bFruehbucher filter, so both the with-bonus
                                                                    // and the without-bonus variant are produced.
                                                                    if (LKurzzeit[v].bAktiv == true && LKurzzeit[v].bFruehbucher == true)
                                                                    {
                                                                        //Preis mit Fruehbuchertag und Kurzzeit
                                                                        Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp,
                                                                            Kategorie_Temp, DateTime_Temp, dBetrag, iPersonenAnzahl, guidKinderpreisstufe, LKurzzeit[v], null, LHpVpZuschlagDaten_Temp[x],
                                                                            LPreisliste, LFruehbucher_LastMinute[q], null, true, false, true, false, true);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                //Bonus Person
                                                if (LBonus != null)
                                                {
                                                    // Bonus stacked on the supplement without HotDeal or
                                                    // early booking.
                                                    for (int u = 0; u < LBonus.Count; u++)
                                                    {
                                                        // Standalone bonuses must be flagged bTagespreis;
                                                        // bonuses with only bHotDeal or bFruehbucher appear
                                                        // only in those chains.
                                                        if (LBonus[u].bAktiv == true && (LBonus[u].enumPreisart == EnumPreisart.BetragProTag || LBonus[u].enumPreisart == Bonus.EnumPreisart.Nichts)
                                                            && LBonus[u].bTagespreis == true)
                                                        {
                                                            //Preis mit Bonus
                                                            Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp, Kategorie_Temp,
                                                                DateTime_Temp, dBetrag, iPersonenAnzahl, guidKinderpreisstufe, null, null, LHpVpZuschlagDaten_Temp[x], LPreisliste, null,
                                                                LBonus[u], true, false, false, true, false);
                                                            //Kurzzeit
                                                            if (LKurzzeit != null)
                                                            {
                                                                // Short stay added to supplement and bonus.
                                                                for (int t = 0; t < LKurzzeit.Count; t++)
                                                                {
                                                                    // In the daily-price chain the short-stay entry must
                                                                    // also be flagged bTagespreis.
                                                                    if (LKurzzeit[t].bAktiv == true && LKurzzeit[t].bTagespreis == true)
                                                                    {
                                                                        //Preis mit Bonus und Kurzzeit
                                                                        Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp,
                                                                            Kategorie_Temp, DateTime_Temp, dBetrag, iPersonenAnzahl, guidKinderpreisstufe, LKurzzeit[t], null, LHpVpZuschlagDaten_Temp[x],
                                                                            LPreisliste, null, LBonus[u], true, false, false, true, true);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                //Kurzzeit
                                                if (LKurzzeit != null)
                                                {
                                                    // Short stay directly on the supplement, the last
                                                    // combination built per supplement.
                                                    for (int s = 0; s < LKurzzeit.Count; s++)
                                                    {
                                                        // Only active short-stay entries flagged bTagespreis
                                                        // qualify here.
                                                        if (LKurzzeit[s].bAktiv == true && LKurzzeit[s].bTagespreis == true)
                                                        {
                                                            //Preis mit Kurzzeit
                                                            Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp, Kategorie_Temp,
                                                               DateTime_Temp, dBetrag, iPersonenAnzahl, guidKinderpreisstufe, LKurzzeit[s], null, LHpVpZuschlagDaten_Temp[x], LPreisliste, null, null, false,
                                                               false, false, false, true);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        //Mit allen Rabatten neu berechnen
                                        //HotDeal
                                        if (LHotDealListe_Temp != null && LHotDealListe_Temp.List_HotDeal != null)
                                        {
                                            // Same tree of combinations as inside the supplement
                                            // loop, but with null passed for supplement and
                                            // supplement price list and the first flag false.
                                            // These run once per row, even when the supplement
                                            // list is null.
                                            for (int z = 0; z < LHotDealListe_Temp.List_HotDeal.Count; z++)
                                            {
                                                // Same HotDeal rule as above: active and price type
                                                // Standard.
                                                if (LHotDealListe_Temp.List_HotDeal[z].bAktiv == true && LHotDealListe_Temp.List_HotDeal[z].enumPreisart == HotDeal.EnumPreisart.Standard)
                                                {
                                                    //Preis mit HotDeal
                                                    Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp, Kategorie_Temp, DateTime_Temp, dBetrag,
                                                        iPersonenAnzahl, guidKinderpreisstufe, null, LHotDealListe_Temp.List_HotDeal[z], null, null,
                                                        null, null, false, true, false, false, false);
                                                    //Fruehbuchertag
                                                    if (LFruehbucher_LastMinute != null)
                                                    {
                                                        // Early booking stacked on a HotDeal without a
                                                        // supplement.
                                                        for (int q = 0; q < LFruehbucher_LastMinute.Count; q++)
                                                        {
                                                            // Entry must be active, of type Standard and flagged
                                                            // bHotDeal.
                                                            if (LFruehbucher_LastMinute[q].bAktiv == true && LFruehbucher_LastMinute[q].enumPreisart == Fruehbucher_LastMinute.
                                                                EnumPreisart.Standard && LFruehbucher_LastMinute[q].bHotDeal == true)
                                                            {
                                                                //Preis mit HotDeal und FruehbucherTag
                                                                Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp, Kategorie_Temp,
                                                                    DateTime_Temp, dBetrag, iPersonenAnzahl, guidKinderpreisstufe, null, LHotDealListe_Temp.List_HotDeal[z], null, null,
                                                                    LFruehbucher_LastMinute[q], null, false, true, true, false, false);
                                                                //Bonus Person
                                                                if (LBonus != null)
                                                                {
                                                                    // Bonus stacked on HotDeal and early booking without
                                                                    // a supplement.
                                                                    for (int y = 0; y < LBonus.Count; y++)
                                                                    {
                                                                        // Bonus must be active, of type BetragProTag or
                                                                        // Nichts, and flagged bFruehbucher.
                                                                        if (LBonus[y].bAktiv == true && (LBonus[y].enumPreisart == EnumPreisart.BetragProTag || LBonus[y].enumPreisart == Bonus.EnumPreisart.Nichts)
                                                                            && LBonus[y].bFruehbucher == true)
                                                                        {
                                                                            //Preis mit HotDeal und Fruehbuchertag und Bonus
                                                                            Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp, Kategorie_Temp,
                                                                                DateTime_Temp, dBetrag, iPersonenAnzahl, guidKinderpreisstufe, null, LHotDealListe_Temp.List_HotDeal[z], null, null,
                                                                                LFruehbucher_LastMinute[q], LBonus[y], false, true, true, true, false);
                                                                            //Kurzzeit
                                                                            if (LKurzzeit != null)
                                                                            {
                                                                                // Short stay on HotDeal, early booking and bonus
                                                                                // without a supplement.
                                                                                for (int v = 0; v < LKurzzeit.Count; v++)
                                                                                {
                                                                                    // Filtered by the short-stay entry's bFruehbucher
                                                                                    // flag.
                                                                                    if (LKurzzeit[v].bAktiv == true && LKurzzeit[v].bFruehbucher == true)
                                                                                    {
                                                                                        //Preis mit HotDeal und Fruehbuchertag und Bonus und Kurzzeit
                                                                                        Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp,
                                                                                            Kategorie_Temp, DateTime_Temp, dBetrag, iPersonenAnzahl, guidKinderpreisstufe, LKurzzeit[v], LHotDealListe_Temp.List_HotDeal[z],
                                                                                            null, null, LFruehbucher_LastMinute[q], LBonus[y], false, true, true, true, true);
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                                //Kurzzeit
                                                                if (LKurzzeit != null)
                                                                {
                                                                    // Short stay on HotDeal and early booking, without a
                                                                    // bonus.
                                                                    for (int v = 0; v < LKurzzeit.Count; v++)
                                                                    {
                                                                        // Same bFruehbucher filter as in the bonus branch
                                                                        // above.
                                                                        if (LKurzzeit[v].bAktiv == true && LKurzzeit[v].bFruehbucher == true)
                                                                        {
                                                                            //Preis mit HotDeal und Fruehbuchertag und Kurzzeit
                                                                            Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp,
                                                                                Kategorie_Temp, DateTime_Temp, dBetrag, iPersonenAnzahl, guidKinderpreisstufe, LKurzzeit[v], LHotDealListe_Temp.List_HotDeal[z],
                                                                                null, null, LFruehbucher_LastMinute[q], null, false, true, true, false, true);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    //Bonus Person
                                                    if (LBonus != null)
                                                    {
                                                        // Bonus directly on a HotDeal without a supplement.
                                                        for (int u = 0; u < LBonus.Count; u++)
                                                        {
                                                            // Bonus must be flagged bHotDeal in this chain.
                                                            if (LBonus[u].bAktiv == true && (LBonus[u].enumPreisart == EnumPreisart.BetragProTag || LBonus[u].enumPreisart == Bonus.EnumPreisart.Nichts)
                                                                && LBonus[u].bHotDeal == true)
                                                            {
                                                                //Preis mit HotDeal und Bonus
                                                                Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp, Kategorie_Temp,
                                                                    DateTime_Temp, dBetrag, iPersonenAnzahl, guidKinderpreisstufe, null, LHotDealListe_Temp.List_HotDeal[z], null, null, null, LBonus[u],
                                                                    false, true, false, true, false);
                                                                //Kurzzeit
                                                                if (LKurzzeit != null)
                                                                {
                                                                    // Short stay on HotDeal and bonus.
                                                                    for (int t = 0; t < LKurzzeit.Count; t++)
                                                                    {
                                                                        // Short-stay entry must be flagged bHotDeal.
                                                                        if (LKurzzeit[t].bAktiv == true && LKurzzeit[t].bHotDeal == true)
                                                                        {
                                                                            //Preis mit HotDeal und Bonus und Kurzzeit
                                                                            Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp,
                                                                                Kategorie_Temp, DateTime_Temp, dBetrag, iPersonenAnzahl, guidKinderpreisstufe, LKurzzeit[t], LHotDealListe_Temp.List_HotDeal[z],
                                                                                null, null, null, LBonus[u], false, true, false, true, true);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    //Kurzzeit
                                                    if (LKurzzeit != null)
                                                    {
                                                        // Short stay directly on the HotDeal.
                                                        for (int v = 0; v < LKurzzeit.Count; v++)
                                                        {
                                                            // Active short-stay entries flagged bHotDeal only.
                                                            if (LKurzzeit[v].bAktiv == true && LKurzzeit[v].bHotDeal == true)
                                                            {
                                                                //Preis mit HotDeal und Kurzzeit
                                                                Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp,
                                                                    Kategorie_Temp, DateTime_Temp, dBetrag, iPersonenAnzahl, guidKinderpreisstufe, LKurzzeit[v], LHotDealListe_Temp.List_HotDeal[z],
                                                                    null, null, null, null, false, true, false, false, true);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        //LastMinute
                                        if (LFruehbucher_LastMinute != null)
                                        {
                                            // Early booking or last minute on the plain daily
                                            // price, with neither supplement nor HotDeal.
                                            for (int q = 0; q < LFruehbucher_LastMinute.Count; q++)
                                            {
                                                // Requires active, type Standard and bTagespreis,
                                                // the same rule as the early-booking block inside
                                                // the supplement loop.
                                                if (LFruehbucher_LastMinute[q].bAktiv == true && LFruehbucher_LastMinute[q].enumPreisart == Fruehbucher_LastMinute.
                                                    EnumPreisart.Standard && LFruehbucher_LastMinute[q].bTagespreis == true)
                                                {
                                                    //Preis mit Tagespreis
                                                    Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp, Kategorie_Temp,
                                                        DateTime_Temp, dBetrag, iPersonenAnzahl, guidKinderpreisstufe, null, null, null, null,
                                                        LFruehbucher_LastMinute[q], null, false, false, true, false, false);
                                                    //Bonus Person
                                                    if (LBonus != null)
                                                    {
                                                        // Bonus stacked on early booking without a
                                                        // supplement.
                                                        for (int y = 0; y < LBonus.Count; y++)
                                                        {
                                                            // Bonus needs bFruehbucher and price type
                                                            // BetragProTag or Nichts.
                                                            if (LBonus[y].bAktiv == true && (LBonus[y].enumPreisart == EnumPreisart.BetragProTag || LBonus[y].enumPreisart == Bonus.EnumPreisart.Nichts)
                                                                && LBonus[y].bFruehbucher == true)
                                                            {
                                                                //Preis mit Fruehbuchertag und Bonus
                                                                Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp, Kategorie_Temp,
                                                                    DateTime_Temp, dBetrag, iPersonenAnzahl, guidKinderpreisstufe, null, null, null, null,
                                                                    LFruehbucher_LastMinute[q], LBonus[y], false, false, true, true, false);
                                                                //Kurzzeit
                                                                if (LKurzzeit != null)
                                                                {
                                                                    // Short stay on early booking and bonus.
                                                                    for (int v = 0; v < LKurzzeit.Count; v++)
                                                                    {
                                                                        // Short-stay entry must be flagged bFruehbucher.
                                                                        if (LKurzzeit[v].bAktiv == true && LKurzzeit[v].bFruehbucher == true)
                                                                        {
                                                                            //Preis mit Fruehbuchertag und Bonus und Kurzzeit
                                                                            Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp,
                                                                                Kategorie_Temp, DateTime_Temp, dBetrag, iPersonenAnzahl, guidKinderpreisstufe, LKurzzeit[v], null, null, null,
                                                                                LFruehbucher_LastMinute[q], LBonus[y], false, false, true, true, true);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    //Kurzzeit
                                                    if (LKurzzeit != null)
                                                    {
                                                        // Short stay on early booking, without a bonus.
                                                        for (int v = 0; v < LKurzzeit.Count; v++)
                                                        {
                                                            // Same bFruehbucher filter as in the bonus branch
                                                            // above.
                                                            if (LKurzzeit[v].bAktiv == true && LKurzzeit[v].bFruehbucher == true)
                                                            {
                                                                //Preis mit Fruehbuchertag und Kurzzeit
                                                                Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp,
                                                                    Kategorie_Temp, DateTime_Temp, dBetrag, iPersonenAnzahl, guidKinderpreisstufe, LKurzzeit[v], null, null, null,
                                                                    LFruehbucher_LastMinute[q], null, false, false, true, false, true);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        //Bonus Person
                                        if (LBonus != null)
                                        {
                                            // Bonus alone on the plain daily price.
                                            for (int u = 0; u < LBonus.Count; u++)
                                            {
                                                // Bonus must be active, of type BetragProTag or
                                                // Nichts, and flagged bTagespreis.
                                                if (LBonus[u].bAktiv == true && (LBonus[u].enumPreisart == EnumPreisart.BetragProTag || LBonus[u].enumPreisart == Bonus.EnumPreisart.Nichts)
                                                    && LBonus[u].bTagespreis == true)
                                                {
                                                    //Preis mit Bonus
                                                    Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp, Kategorie_Temp,
                                                        DateTime_Temp, dBetrag, iPersonenAnzahl, guidKinderpreisstufe, null, null, null, null, null, LBonus[u],
                                                        false, false, false, true, false);
                                                    //Kurzzeit
                                                    if (LKurzzeit != null)
                                                    {
                                                        // Short stay on the bonus without supplement or
                                                        // other discounts.
                                                        for (int t = 0; t < LKurzzeit.Count; t++)
                                                        {
                                                            // Short-stay entry must be flagged bTagespreis.
                                                            if (LKurzzeit[t].bAktiv == true && LKurzzeit[t].bTagespreis == true)
                                                            {
                                                                //Preis mit Bonus und Kurzzeit
                                                                Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp,
                                                                    Kategorie_Temp, DateTime_Temp, dBetrag, iPersonenAnzahl, guidKinderpreisstufe, LKurzzeit[t], null, null, null, null, LBonus[u], false, false, false, true, true);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        //Kurzzeit
                                        if (LKurzzeit != null)
                                        {
                                            // Short stay alone on the plain daily price, the last
                                            // combination built for the row.
                                            for (int s = 0; s < LKurzzeit.Count; s++)
                                            {
                                                // Only active short-stay entries flagged
                                                // bTagespreis.
                                                if (LKurzzeit[s].bAktiv == true && LKurzzeit[s].bTagespreis == true)
                                                {
                                                    //Preis mit Kurzzeit
                                                    Add_Rate(ref OTA_HotelRateStandardRQRoomStay_Temp, sHotelId, LKinderpreisstufen_Temp, Myhotelshop_Temp, Mapping_Temp, Kategorie_Temp,
                                                        DateTime_Temp, dBetrag, iPersonenAnzahl, guidKinderpreisstufe, LKurzzeit[s], null, null, null, null, null, false, false, false, false, true);
                                                }
                                            }
                                        }
                                        // rate_plans is filled only through the Add_Rate calls
                                        // above. A room that got no plan for this row is dropped,
                                        // so no empty room is ever put into the request.
                                        if (OTA_HotelRateStandardRQRoomStay_Temp.rate_plans.Count > 0)
                                        {
                                            // Appended to the shared root; the send step below
                                            // checks the rooms count before building any request.
                                            OTA_HotelRateStandardRQ_Temp.rooms.Add(OTA_HotelRateStandardRQRoomStay_Temp);
                                        }
                                    }
                                }
                            }
                            //Json senden
                            if (OTA_HotelRateStandardRQ_Temp.rooms.Count > 0)
                            {
                                // Serializes the whole root, holding this row's single room, into
                                // the PUT body.
                                String strJson = Functions_Temp.Get_Json(OTA_HotelRateStandardRQ_Temp);
                                //Request an Webservice
                                NameValueCollection NameValueCollection_Temp = new NameValueCollection();
                                // Authorization header attached to the request. The JSON body and
                                // the raw response are each written to the webservice log, before
                                // and after the PUT to the property's rates endpoint, whose path
                                // is built from sMyHotelShopId.
                                NameValueCollection_Temp.Add("Authorization", "MHS Key=<API_KEY>, Signature=<API_SIGNATURE>");
                                //Protokoll
                                Functions_Temp.Write_ProtokollWebservice("Connect", strJson, "UpdateRate", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId
                                    + "/rates Request", sHotelId, "MyHotelShop");
                                //Webservice
                                String strResponse = Functions_Temp.Send_Request("https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId
                                    + "/rates", strJson, "", "", "application/json", false, NameValueCollection_Temp, "PUT", "application/json");
                                //Protokoll
                                Functions_Temp.Write_ProtokollWebservice("Connect", strResponse, "UpdateRate", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId
                                    + "/rates Response", sHotelId, "MyHotelShop");

                                // Replaced right after the call and before the result is checked,
                                // so the next row starts with an empty rooms list and this room is
                                // never sent twice.
                                OTA_HotelRateStandardRQ_Temp = new UpdateRate.Rootobject();
                                // Only a response body of exactly "true" counts as success; then
                                // Update_AenderungenSchnittstelle marks the row in the MYHOTELSHOP
                                // column, found by its NUMMER. Any other text sends a support
                                // email with request and response, and the row stays unmarked.
                                if (strResponse != "true")
                                {
                                    //Fehler im Connect
                                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, strJson, strResponse, "MyHotelShop");
                                }
                                else
                                {
                                    //Aenderung in DB eintragen
                                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "MYHOTELSHOP",
                                        Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                // Any exception from loading or from any row is written to the error log with
                // class, method name, message and stack trace.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(),
                System.Reflection.MethodBase.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                // The same error is also mailed, and the exception is not rethrown to the caller.
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                    Exception_Temp.Message, Exception_Temp.StackTrace);
            }
        }

        //Mindestaufenthalt laden
        private int Get_Mindestaufenthalt(MindestaufenthaltKategorie MindestaufenthaltKategorie_Temp, DateTime DateTime_Datum, String sHotelId)
        {
            // Created before the try so the catch block can log with it.
            Functions Functions_ = new Functions();
            // A null MindestaufenthaltKategorie_Temp throws on the next line and ends in the
            // catch, which falls through to the default of 1.
            try
            {
                // Without a date list there is no per-date value, and the default of 1 night
                // applies.
                if (MindestaufenthaltKategorie_Temp.L_MD != null)
                {
                    // Takes the first entry whose calendar date matches. Time of day is ignored on
                    // both sides, and a later entry for the same day is never read.
                    MindestaufenthaltDatum MindestaufenthaltDatum_Temp = MindestaufenthaltKategorie_Temp.L_MD.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                    // No entry for the date also falls through to the default of 1.
                    if (MindestaufenthaltDatum_Temp != null)
                    {
                        // Stored minimum stay for that date, before the lower bound is applied.
                        int iAnz = MindestaufenthaltDatum_Temp.iAnz;
                        // A stored count of 0 or less is raised to 1, so every path of this method
                        // returns at least 1. Example: iAnz -2 returns 1, iAnz 3 returns 3.
                        if (iAnz <= 0)
                        {
                            // Replaces a non-positive value with the smallest allowed stay.
                            iAnz = 1;
                        }
                        //Return Mindestaufenthalttage
                        return iAnz;
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                // Errors are logged and mailed like in Send_PreiseAenderung, then the method still
                // returns the default 1.
                Functions_.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(),
                    System.Reflection.MethodBase.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                // Mail step of the error handling; nothing is rethrown to the caller.
                Functions_.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                    Exception_Temp.Message, Exception_Temp.StackTrace);
            }
            //Return Mindestaufenthalttage
            return 1;
        }

        //Gesperrter Anreisetag
        private Boolean Get_GesperrterAnreisetag(AnreisetageKategorie AnreisetageKategorie_Temp, DateTime DateTime_Datum, String sHotelId)
        {
            // Created before the try so the catch can log with it.
            Functions Functions_ = new Functions();
            // A null AnreisetageKategorie_Temp throws here and ends in the catch, which leads to
            // the default result false.
            try
            {
                // Without a date list the default false is returned.
                if (AnreisetageKategorie_Temp.L_A != null)
                {
                    // First entry whose calendar date matches; time of day is ignored and later
                    // duplicates for the same day are never read.
                    Aktiv Aktiv_Temp = AnreisetageKategorie_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                    // With no entry for the date the result is false.
                    if (Aktiv_Temp != null)
                    {
                        //Return Anreisetag
                        return Aktiv_Temp.bAktiv;
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                // Errors are logged and mailed, after which the default false is returned.
                Functions_.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(),
                    System.Reflection.MethodBase.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                // Mail step of the error handling; the exception is not rethrown.
                Functions_.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                    Exception_Temp.Message, Exception_Temp.StackTrace);
            }
            //Return Anreisetag
            return false;
        }

        //Gesperrter Abreisetag
        private Boolean Get_GesperrterAbreisetag(AbreisetageKategorie AbreisetageKategorie_Temp, DateTime DateTime_Datum, String sHotelId)
        {
            // Created before the try so the catch can log with it.
            Functions Functions_ = new Functions();
            // Same logic as the arrival-day lookup but over the departure-day list; a null
            // AbreisetageKategorie_Temp also ends in the catch and returns false.
            try
            {
                // Without a date list the default false is returned.
                if (AbreisetageKategorie_Temp.L_A != null)
                {
                    // First entry whose calendar date matches, time of day ignored.
                    Aktiv Aktiv_Temp = AbreisetageKategorie_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                    // The entry's bAktiv is returned unchanged; no entry means false.
                    if (Aktiv_Temp != null)
                    {
                        //Return Abreisetag
                        return Aktiv_Temp.bAktiv;
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                // Errors are logged and mailed, after which the default false is returned.
                Functions_.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(),
                    System.Reflection.MethodBase.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                // Mail step of the error handling; nothing is rethrown.
                Functions_.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                    Exception_Temp.Message, Exception_Temp.StackTrace);
            }
            //Return Abreisetag
            return false;
        }
    }
}
