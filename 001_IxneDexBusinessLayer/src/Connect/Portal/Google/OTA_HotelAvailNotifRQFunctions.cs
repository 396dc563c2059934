/*
 * Pushes hotel availability restrictions to Google as OTA_HotelAvailNotifRQ XML posted over HTTP.
 * Send_DatenKomplett rebuilds the data for three calendar years. It walks categories, meal-plan
 * surcharges and the allowed combinations of hot deal, early-booking, bonus and short-stay offers,
 * and calls Send_Rate once per combination. Send_Rate compresses the day-by-day values into date
 * ranges and posts one request. The three Send_*Aenderung methods instead take a DataTable of
 * changed days, batch them into one message, and hand the rows to Update_AenderungenSchnittstelle
 * unless the reply lacked SUCCESS. The private Get_* helpers read per-date settings and fall back
 * to neutral defaults on missing data or exceptions.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Rabatte;
using IxneDex.BusinessLayer.Admin.Schnittstellen;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Transactions;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Portal.Google
{
    /// <summary>
    /// The class has no fields. Each method builds its own Functions and helper objects, so nothing
    /// carries over between calls on one instance. Every public method catches its own exceptions
    /// and reports them through Functions instead of throwing, so callers get neither an exception
    /// nor a return value to check.
    /// </summary>
    public class OTA_HotelAvailNotifRQFunctions
    {
        public OTA_HotelAvailNotifRQFunctions()
        {
        }

        /// <summary>
        /// Full upload for one hotel. It loads categories, offers, stay rules and mappings once.
        /// Then, for the current year and the next two, it calls Send_Rate per category, per
        /// meal-plan surcharge and per allowed offer combination. Every Send_Rate call builds and
        /// posts its own request, so the request count grows with categories × surcharges × years ×
        /// qualifying offers. For example, 4 categories, 2 surcharges and 3 years already give 24
        /// calls for the plain rates alone. sUser only reaches Get_Google and the two mapping
        /// helpers.
        /// </summary>
        public void Send_DatenKomplett(string sHotelId, string sUser)
        {
            // Created before the try so the catch block can still use it for the error log and the
            // error e-mail.
            Functions Functions_Temp = new Functions();

            try
            {
                GoogleFunctions GoogleFunctions_Temp = new GoogleFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                MindestaufenthaltFunctions MindestaufenthaltFunctions_Temp = new MindestaufenthaltFunctions();
                AnreisetageFunctions AnreisetageFunctions_Temp = new AnreisetageFunctions();
                AbreisetageFunctions AbreisetageFunctions_Temp = new AbreisetageFunctions();
                HotDealFunctions HotDealFunctions_Temp = new HotDealFunctions();
                Fruehbucher_LastMinuteFunctions FruehbucherLastMinuteFunctions_Temp = new Fruehbucher_LastMinuteFunctions();
                BonusFunctions BonusFunctions_Temp = new BonusFunctions();
                KurzzeitFunctions KurzzeitFunctions_Temp = new KurzzeitFunctions();
                MindestaufenthaltDatenFunctions MindestaufenthaltDatenFunctions_Temp = new MindestaufenthaltDatenFunctions();
                HpVpZuschlagDatenFunctions HpVpZuschlaegeDatenFunctions_Temp = new HpVpZuschlagDatenFunctions();
                // The hotel's Google interface record. Its bAktiv flag gates the whole upload. Its
                // sHotelId, rather than the sHotelId argument, is used for the offer and mapping
                // lookups below.
                Admin.Schnittstellen.EmpfangendeSysteme.Portal.Google Google_Temp = GoogleFunctions_Temp.Get_Google(sHotelId, sUser);
                // Nothing is sent unless Check_HotelId accepts the id and the Google interface is
                // switched on. Otherwise the method returns without logging anything.
                if (Functions_Temp.Check_HotelId(sHotelId) && Google_Temp.bAktiv == true)
                {
                    if (Google_Temp.Id.ToString() != "")
                    {
                        // These lists are loaded once and reused across all years, categories and
                        // meal plans in the loops below. From the Mindestaufenthalt data only
                        // enumGueltigkeit is used later; Send_Rate uses it to choose between
                        // SetMinLOS and SetForwardMinStay.
                        List<Admin.Konfiguration.Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                        List<Kurzzeit> List_Kurzzeit = KurzzeitFunctions_Temp.Get_KurzzeitListe(Google_Temp.sHotelId);
                        List<Bonus> List_Bonus = BonusFunctions_Temp.Get_BonusListe(Google_Temp.sHotelId);
                        List<Fruehbucher_LastMinute> List_FruehbucherLastminute = FruehbucherLastMinuteFunctions_Temp.Get_FruehbucherLastminuteListe(Google_Temp.sHotelId);
                        HotDealListe HotDealListe_Temp = HotDealFunctions_Temp.Get_HotDealListe(Google_Temp.sHotelId);
                        MindestaufenthaltDaten MindestaufenthaltDaten_Temp = MindestaufenthaltDatenFunctions_Temp.Get_Mindestaufenthalt(sHotelId, "Connect");
                        List<HpVpZuschlagDaten> List_HpVpZuschlaege = HpVpZuschlaegeDatenFunctions_Temp.Get_HpVpZuschlaege(sHotelId);

                        // This filter runs before the detail reload, so only bonuses whose
                        // sBuchungscode is empty or whitespace are fetched in detail and offered
                        // to Google; bonuses with a booking code take part in no combination
                        // below.
                        List_Bonus = List_Bonus.Where(o => string.IsNullOrWhiteSpace(o.sBuchungscode)).ToList(); // Erstmal alle aussortieren, die ein Buchungscode haben

                        // Each list entry is replaced by the object Get_Kurzzeit returns for its
                        // Id in the Connect context. Send_Rate later reads L_K, L_Z and L_P from
                        // these entries and sends nothing when a needed list is null, so all four
                        // reload loops must finish before the first Send_Rate call.
                        for (int iKurzzeit = 0; iKurzzeit < List_Kurzzeit.Count; iKurzzeit++)
                        {
                            List_Kurzzeit[iKurzzeit] = KurzzeitFunctions_Temp.Get_Kurzzeit(List_Kurzzeit[iKurzzeit].Id, "Connect", sHotelId);
                        }
                        for (int iBonus = 0; iBonus < List_Bonus.Count; iBonus++)
                        {
                            List_Bonus[iBonus] = BonusFunctions_Temp.Get_Bonus(List_Bonus[iBonus].Id, "Connect", sHotelId);
                        }
                        for (int iFruehbucher = 0; iFruehbucher < List_FruehbucherLastminute.Count; iFruehbucher++)
                        {
                            List_FruehbucherLastminute[iFruehbucher] = FruehbucherLastMinuteFunctions_Temp.Get_FruehbucherLastminute(List_FruehbucherLastminute[iFruehbucher].Id, "Connect", sHotelId);
                        }
                        for (int i = 0; i < HotDealListe_Temp.List_HotDeal.Count; i++)
                        {
                            HotDealListe_Temp.List_HotDeal[i] = HotDealFunctions_Temp.Get_HotDeal(HotDealListe_Temp.List_HotDeal[i].Id, "Connect", sHotelId);
                        }

                        // Reads the Google mappings once. L_MHS and L_K are reset to empty lists
                        // before Get_MappingKategorie and Get_MappingRatenGoogle run, and the
                        // object those calls return replaces Google_Temp. Send_Rate looks up its
                        // rate plan code in Google_Temp.L_MHS, so any combination without a
                        // matching mapping there produces no request.
                        MappingFunctions MappingFunctions_Temp = new MappingFunctions();
                        List<Mapping> List_Mapping_Google = MappingFunctions_Temp.Get_MappingListe(Google_Temp.sHotelId, "GOOGLEHOTELS", Google_Temp.Id.ToString());
                        Google_Temp.L_MHS = new List<Mapping>();
                        Google_Temp.L_K = new List<Mapping>();
                        Google_Temp = Functions_Temp.Get_MappingKategorie(Google_Temp, List_Mapping_Google, MappingFunctions_Temp, Google_Temp.sHotelId, sUser, "GOOGLEHOTELS");
                        Google_Temp = Functions_Temp.Get_MappingRatenGoogle(Google_Temp, List_Mapping_Google, MappingFunctions_Temp, Google_Temp.sHotelId, sUser, "GOOGLEHOTELS", false);
                        // Computed once per hotel and passed to every Send_Rate call, where it is
                        // the lower bound for MinAdvancedBookingOffset.
                        int iVorausbuchungsfrist = Get_Vorausbuchungsfrist(sHotelId);

                        // Covers the current year and the two after it: with the clock in year Y
                        // the loop runs for Y, Y+1 and Y+2. The upper bound is re-read from
                        // DateTime.Now on each pass.
                        for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                        {
                            // The current year starts at the present moment, so past days are
                            // never sent; later years start on 1 January. The end date passed
                            // below is always 31 December of iJahr, and Send_Rate relies on that
                            // date to write its closing range.
                            DateTime DateTime_Temp = DateTime.Now;
                            if (iJahr != DateTime.Now.Year)
                            {
                                DateTime_Temp = new DateTime(iJahr, 1, 1);
                            }

                            // Year-specific rule sets loaded per pass. If any of the three has no
                            // category list, the whole year is skipped for every category and
                            // surcharge.
                            Admin.Zusatzoptionen.Mindestaufenthalt.Mindestaufenthalt Mindestaufenthalt_Temp = MindestaufenthaltFunctions_Temp.Get_Mindestaufenthalt(sHotelId, "Connect", iJahr);
                            Anreisetage Anreisetage_Temp = AnreisetageFunctions_Temp.Get_Anreisetage(iJahr, sHotelId, "Connect");
                            Abreisetage Abreisetage_Temp = AbreisetageFunctions_Temp.Get_Abreisetage(iJahr, sHotelId, "Connect");
                            if (Mindestaufenthalt_Temp.L_MK != null && Anreisetage_Temp.L_AnK != null && Abreisetage_Temp.L_AbK != null)
                            {
                                for (int iKategorie = 0; iKategorie < List_Kategorie.Count; iKategorie++)
                                {
                                    Guid KategorieId = List_Kategorie[iKategorie].Id;
                                    // Each lookup yields null when the category has no entry for
                                    // this year. Send_Rate checks these for null and then leaves
                                    // that rule out instead of failing.
                                    Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltKategorie MindestaufenthaltKategorie_Temp = Mindestaufenthalt_Temp.L_MK.FirstOrDefault(o => o.KId == KategorieId);
                                    AnreisetageKategorie AnreisetageKategorie_Temp = Anreisetage_Temp.L_AnK.FirstOrDefault(o => o.KId == KategorieId);
                                    AbreisetageKategorie AbreisetageKategorie_Temp = Abreisetage_Temp.L_AbK.FirstOrDefault(o => o.KId == KategorieId);

                                    // Every rate is sent once per meal-plan surcharge, whose Id
                                    // becomes the VerpflegungId in the mapping lookup. With a null
                                    // or empty surcharge list no call is made for the category,
                                    // not even for the plain rate.
                                    if (List_HpVpZuschlaege != null)
                                    {
                                        for (int iVersorgung = 0; iVersorgung < List_HpVpZuschlaege.Count; iVersorgung++)
                                        {
                                            // Plain rate: no offer objects and all four offer
                                            // flags false. Only minimum stay, arrival and
                                            // departure blocks, the hotel's advance booking limit
                                            // and active daily-price short stays shape its ranges.
                                            Send_Rate(sHotelId, Google_Temp, MindestaufenthaltDaten_Temp.enumGueltigkeit, List_Kategorie[iKategorie], DateTime_Temp, new DateTime(iJahr, 12, 31), iJahr, List_HpVpZuschlaege[iVersorgung].Id, null,
                                                                MindestaufenthaltKategorie_Temp, AnreisetageKategorie_Temp, AbreisetageKategorie_Temp, iVorausbuchungsfrist,
                                                                null, null, null, false, false, false, false, List_Kurzzeit);

                                            // Hot-deal branch. Each active hot deal with a
                                            // percentage price is sent on its own, then combined
                                            // with the early-booking, bonus and short-stay entries
                                            // whose flags allow pairing with a hot deal.
                                            if (HotDealListe_Temp != null && HotDealListe_Temp.List_HotDeal != null) // Für jeden Hoteldeal und Verpflegung aus Übertragung
                                            {
                                                for (int iHotDeal = 0; iHotDeal < HotDealListe_Temp.List_HotDeal.Count; iHotDeal++)
                                                {
                                                    // Hot deals that are inactive or not priced as a
                                                    // percentage are skipped together with all their
                                                    // combinations.
                                                    if (HotDealListe_Temp.List_HotDeal[iHotDeal].bAktiv && HotDealListe_Temp.List_HotDeal[iHotDeal].enumPreisart == HotDeal.EnumPreisart.Prozentual) // Hoteldeal
                                                    {
                                                        Send_Rate(sHotelId, Google_Temp, MindestaufenthaltDaten_Temp.enumGueltigkeit, List_Kategorie[iKategorie], DateTime_Temp, new DateTime(iJahr, 12, 31), iJahr, List_HpVpZuschlaege[iVersorgung].Id, null,
                                                                        MindestaufenthaltKategorie_Temp, AnreisetageKategorie_Temp, AbreisetageKategorie_Temp, iVorausbuchungsfrist,
                                                                        HotDealListe_Temp.List_HotDeal[iHotDeal], null, null, true, false, false, false, List_Kurzzeit);

                                                        if (List_FruehbucherLastminute != null)
                                                        {
                                                            for (int iFruehbucher = 0; iFruehbucher < List_FruehbucherLastminute.Count; iFruehbucher++)
                                                            {
                                                                // Only active, percentage-priced early-booking
                                                                // offers with bHotDeal set are combined with the hot
                                                                // deal. The resulting rate is looked up by both ids
                                                                // together with the meal plan.
                                                                if (List_FruehbucherLastminute[iFruehbucher].bAktiv && List_FruehbucherLastminute[iFruehbucher].enumPreisart == Fruehbucher_LastMinute.EnumPreisart.Prozentual
                                                                    && List_FruehbucherLastminute[iFruehbucher].bHotDeal) // Frühbucher Prozentual / Hoteldeal
                                                                {
                                                                    Send_Rate(sHotelId, Google_Temp, MindestaufenthaltDaten_Temp.enumGueltigkeit, List_Kategorie[iKategorie], DateTime_Temp, new DateTime(iJahr, 12, 31), iJahr, List_HpVpZuschlaege[iVersorgung].Id, null,
                                                                    MindestaufenthaltKategorie_Temp, AnreisetageKategorie_Temp, AbreisetageKategorie_Temp, iVorausbuchungsfrist,
                                                                    HotDealListe_Temp.List_HotDeal[iHotDeal], List_FruehbucherLastminute[iFruehbucher], null, true, true, false, false, List_Kurzzeit);

                                                                    if (List_Bonus != null)
                                                                    {
                                                                        for (int iBonus = 0; iBonus < List_Bonus.Count; iBonus++)
                                                                        {
                                                                            // Three-way combination. The bonus must be active,
                                                                            // priced per day or as a percentage, and allow
                                                                            // pairing with early booking through bFruehbucher.
                                                                            if (List_Bonus[iBonus].bAktiv && (List_Bonus[iBonus].enumPreisart == Bonus.EnumPreisart.BetragProTag || List_Bonus[iBonus].enumPreisart == Bonus.EnumPreisart.Prozentual) && List_Bonus[iBonus].bFruehbucher)
                                                                            { // Bonus / Frühbucher / Hoteldeal
                                                                                Send_Rate(sHotelId, Google_Temp, MindestaufenthaltDaten_Temp.enumGueltigkeit, List_Kategorie[iKategorie], DateTime_Temp, new DateTime(iJahr, 12, 31), iJahr, List_HpVpZuschlaege[iVersorgung].Id, null,
                                                                     MindestaufenthaltKategorie_Temp, AnreisetageKategorie_Temp, AbreisetageKategorie_Temp, iVorausbuchungsfrist,
                                                                     HotDealListe_Temp.List_HotDeal[iHotDeal], List_FruehbucherLastminute[iFruehbucher], List_Bonus[iBonus], true, true, true, false, List_Kurzzeit);

                                                                                if (List_Kurzzeit != null)
                                                                                { // Kurzzeitaufenthalt / Bonus / Frühbucher / Hoteldeal
                                                                                    for (int iKurzzeit = 0; iKurzzeit < List_Kurzzeit.Count; iKurzzeit++)
                                                                                    {
                                                                                        // Four-way combination. The short stay is chosen by
                                                                                        // its own bFruehbucher flag, and bKurzzeit true
                                                                                        // makes Send_Rate cap the stay at the short stay's
                                                                                        // nights.
                                                                                        if (List_Kurzzeit[iKurzzeit].bAktiv && List_Kurzzeit[iKurzzeit].bFruehbucher)
                                                                                        {
                                                                                            Send_Rate(sHotelId, Google_Temp, MindestaufenthaltDaten_Temp.enumGueltigkeit, List_Kategorie[iKategorie], DateTime_Temp, new DateTime(iJahr, 12, 31), iJahr, List_HpVpZuschlaege[iVersorgung].Id, List_Kurzzeit[iKurzzeit],
                                                                                            MindestaufenthaltKategorie_Temp, AnreisetageKategorie_Temp, AbreisetageKategorie_Temp, iVorausbuchungsfrist,
                                                                                            HotDealListe_Temp.List_HotDeal[iHotDeal], List_FruehbucherLastminute[iFruehbucher], List_Bonus[iBonus], true, true, true, true, List_Kurzzeit);
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    } // Bonus ist vorbei

                                                                    // Hot deal, early booking and short stay without a
                                                                    // bonus, using the same short-stay filter as the
                                                                    // four-way case.
                                                                    if (List_Kurzzeit != null)
                                                                    { // Kurzzeitaufenthalt / Frühbucher / Hoteldeal
                                                                        for (int iKurzzeit = 0; iKurzzeit < List_Kurzzeit.Count; iKurzzeit++)
                                                                        {
                                                                            if (List_Kurzzeit[iKurzzeit].bAktiv && List_Kurzzeit[iKurzzeit].bFruehbucher)
                                                                            {
                                                                                Send_Rate(sHotelId, Google_Temp, MindestaufenthaltDaten_Temp.enumGueltigkeit, List_Kategorie[iKategorie], DateTime_Temp, new DateTime(iJahr, 12, 31), iJahr, List_HpVpZuschlaege[iVersorgung].Id, List_Kurzzeit[iKurzzeit],
                                                                                MindestaufenthaltKategorie_Temp, AnreisetageKategorie_Temp, AbreisetageKategorie_Temp, iVorausbuchungsfrist,
                                                                                HotDealListe_Temp.List_HotDeal[iHotDeal], List_FruehbucherLastminute[iFruehbucher], null, true, true, false, true, List_Kurzzeit);
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        } // Frühbucher ist vorbei

                                                        // Hot deal with a bonus but no early booking. Here
                                                        // the bonus must carry bHotDeal instead of
                                                        // bFruehbucher, and its price type must be per day
                                                        // or percentage.
                                                        if (List_Bonus != null)
                                                        {
                                                            for (int iBonus = 0; iBonus < List_Bonus.Count; iBonus++)
                                                            {
                                                                if (List_Bonus[iBonus].bAktiv)
                                                                {
                                                                    if (List_Bonus[iBonus].enumPreisart == Bonus.EnumPreisart.BetragProTag || List_Bonus[iBonus].enumPreisart == Bonus.EnumPreisart.Prozentual)
                                                                    {
                                                                        if (List_Bonus[iBonus].bHotDeal)
                                                                        {// Bonus / Hoteldeal
                                                                            Send_Rate(sHotelId, Google_Temp, MindestaufenthaltDaten_Temp.enumGueltigkeit, List_Kategorie[iKategorie], DateTime_Temp, new DateTime(iJahr, 12, 31), iJahr, List_HpVpZuschlaege[iVersorgung].Id, null,
                                                                         MindestaufenthaltKategorie_Temp, AnreisetageKategorie_Temp, AbreisetageKategorie_Temp, iVorausbuchungsfrist,
                                                                         HotDealListe_Temp.List_HotDeal[iHotDeal], null, List_Bonus[iBonus], true, false, true, false, List_Kurzzeit);

                                                                            if (List_Kurzzeit != null)
                                                                            { // Kurzzeitaufenthalt / Bonus / Hoteldeal
                                                                                for (int iKurzzeit = 0; iKurzzeit < List_Kurzzeit.Count; iKurzzeit++)
                                                                                {
                                                                                    // Short stays joined to a hot deal and a bonus are
                                                                                    // selected by their bHotDeal flag.
                                                                                    if (List_Kurzzeit[iKurzzeit].bAktiv && List_Kurzzeit[iKurzzeit].bHotDeal)
                                                                                    {
                                                                                        Send_Rate(sHotelId, Google_Temp, MindestaufenthaltDaten_Temp.enumGueltigkeit, List_Kategorie[iKategorie], DateTime_Temp, new DateTime(iJahr, 12, 31), iJahr, List_HpVpZuschlaege[iVersorgung].Id, List_Kurzzeit[iKurzzeit],
                                                                                         MindestaufenthaltKategorie_Temp, AnreisetageKategorie_Temp, AbreisetageKategorie_Temp, iVorausbuchungsfrist,
                                                                                         HotDealListe_Temp.List_HotDeal[iHotDeal], null, List_Bonus[iBonus], true, false, true, true, List_Kurzzeit);
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        } // Bonus ist vorbei

                                                        // Hot deal with a short stay only, again selected by
                                                        // the short stay's bHotDeal flag.
                                                        if (List_Kurzzeit != null)
                                                        { // Kurzzeitaufenthalt / Hoteldeal
                                                            for (int iKurzzeit = 0; iKurzzeit < List_Kurzzeit.Count; iKurzzeit++)
                                                            {
                                                                if (List_Kurzzeit[iKurzzeit].bAktiv && List_Kurzzeit[iKurzzeit].bHotDeal)
                                                                {
                                                                    Send_Rate(sHotelId, Google_Temp, MindestaufenthaltDaten_Temp.enumGueltigkeit, List_Kategorie[iKategorie], DateTime_Temp, new DateTime(iJahr, 12, 31), iJahr, List_HpVpZuschlaege[iVersorgung].Id, List_Kurzzeit[iKurzzeit],
                                                                     MindestaufenthaltKategorie_Temp, AnreisetageKategorie_Temp, AbreisetageKategorie_Temp, iVorausbuchungsfrist,
                                                                     HotDealListe_Temp.List_HotDeal[iHotDeal], null, null, true, false, false, true, List_Kurzzeit);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            } // Hoteldeal ist vorbei

                                            // Stand-alone early-booking rates. The offer must be
                                            // active, priced as a percentage and marked
                                            // bTagespreis; its combinations with bonus and short
                                            // stay follow inside.
                                            if (List_FruehbucherLastminute != null) // Für jeden Frühbucher und Verpflegung aus Übertragung
                                            {
                                                for (int iFruehbucher = 0; iFruehbucher < List_FruehbucherLastminute.Count; iFruehbucher++)
                                                {
                                                    if (List_FruehbucherLastminute[iFruehbucher].bAktiv && List_FruehbucherLastminute[iFruehbucher].enumPreisart == Fruehbucher_LastMinute.EnumPreisart.Prozentual && List_FruehbucherLastminute[iFruehbucher].bTagespreis) // Frühbucher Prozentual
                                                    {
                                                        Send_Rate(sHotelId, Google_Temp, MindestaufenthaltDaten_Temp.enumGueltigkeit, List_Kategorie[iKategorie], DateTime_Temp, new DateTime(iJahr, 12, 31), iJahr, List_HpVpZuschlaege[iVersorgung].Id, null,
                                                               MindestaufenthaltKategorie_Temp, AnreisetageKategorie_Temp, AbreisetageKategorie_Temp, iVorausbuchungsfrist,
                                                               null, List_FruehbucherLastminute[iFruehbucher], null, false, true, false, false, List_Kurzzeit);

                                                        // A bonus joins an early-booking offer only when it
                                                        // is active, priced per day or as a percentage, and
                                                        // marked bFruehbucher, the same test as in the
                                                        // hot-deal branch.
                                                        if (List_Bonus != null)
                                                        {
                                                            for (int iBonus = 0; iBonus < List_Bonus.Count; iBonus++)
                                                            {
                                                                if (List_Bonus[iBonus].bAktiv && (List_Bonus[iBonus].enumPreisart == Bonus.EnumPreisart.BetragProTag || List_Bonus[iBonus].enumPreisart == Bonus.EnumPreisart.Prozentual) && List_Bonus[iBonus].bFruehbucher)
                                                                {// Bonus / Frühbucher
                                                                    Send_Rate(sHotelId, Google_Temp, MindestaufenthaltDaten_Temp.enumGueltigkeit, List_Kategorie[iKategorie], DateTime_Temp, new DateTime(iJahr, 12, 31), iJahr, List_HpVpZuschlaege[iVersorgung].Id, null,
                                                             MindestaufenthaltKategorie_Temp, AnreisetageKategorie_Temp, AbreisetageKategorie_Temp, iVorausbuchungsfrist,
                                                             null, List_FruehbucherLastminute[iFruehbucher], List_Bonus[iBonus], false, true, true, false, List_Kurzzeit);

                                                                    if (List_Kurzzeit != null)
                                                                    { // Kurzzeitaufenthalt / Bonus / Frühbucher
                                                                        for (int iKurzzeit = 0; iKurzzeit < List_Kurzzeit.Count; iKurzzeit++)
                                                                        {
                                                                            if (List_Kurzzeit[iKurzzeit].bAktiv && List_Kurzzeit[iKurzzeit].bFruehbucher)
                                                                            {
                                                                                Send_Rate(sHotelId, Google_Temp, MindestaufenthaltDaten_Temp.enumGueltigkeit, List_Kategorie[iKategorie], DateTime_Temp, new DateTime(iJahr, 12, 31), iJahr, List_HpVpZuschlaege[iVersorgung].Id, List_Kurzzeit[iKurzzeit],
                                                                                MindestaufenthaltKategorie_Temp, AnreisetageKategorie_Temp, AbreisetageKategorie_Temp, iVorausbuchungsfrist,
                                                                                null, List_FruehbucherLastminute[iFruehbucher], List_Bonus[iBonus], false, true, true, true, List_Kurzzeit);
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        } // Bonus ist vorbei

                                                        // Short stays paired with an early-booking offer,
                                                        // with or without a bonus, are selected by
                                                        // bFruehbucher.
                                                        if (List_Kurzzeit != null)
                                                        { // Kurzzeitaufenthalt / Frühbucher
                                                            for (int iKurzzeit = 0; iKurzzeit < List_Kurzzeit.Count; iKurzzeit++)
                                                            {
                                                                if (List_Kurzzeit[iKurzzeit].bAktiv && List_Kurzzeit[iKurzzeit].bFruehbucher)
                                                                {
                                                                    Send_Rate(sHotelId, Google_Temp, MindestaufenthaltDaten_Temp.enumGueltigkeit, List_Kategorie[iKategorie], DateTime_Temp, new DateTime(iJahr, 12, 31), iJahr, List_HpVpZuschlaege[iVersorgung].Id, List_Kurzzeit[iKurzzeit],
                                                                    MindestaufenthaltKategorie_Temp, AnreisetageKategorie_Temp, AbreisetageKategorie_Temp, iVorausbuchungsfrist,
                                                                    null, List_FruehbucherLastminute[iFruehbucher], null, false, true, false, true, List_Kurzzeit);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // Stand-alone bonus rates need bTagespreis. A bonus
                                            // whose enumPreisart is neither BetragProTag nor
                                            // Prozentual is sent in no branch of this method.
                                            if (List_Bonus != null)
                                            {
                                                for (int iBonus = 0; iBonus < List_Bonus.Count; iBonus++)
                                                {
                                                    if (List_Bonus[iBonus].bAktiv)
                                                    {
                                                        if (List_Bonus[iBonus].enumPreisart == Bonus.EnumPreisart.BetragProTag || List_Bonus[iBonus].enumPreisart == Bonus.EnumPreisart.Prozentual)
                                                        {
                                                            if (List_Bonus[iBonus].bTagespreis)
                                                            {// Bonus
                                                                Send_Rate(sHotelId, Google_Temp, MindestaufenthaltDaten_Temp.enumGueltigkeit, List_Kategorie[iKategorie], DateTime_Temp, new DateTime(iJahr, 12, 31), iJahr, List_HpVpZuschlaege[iVersorgung].Id, null,
                                                             MindestaufenthaltKategorie_Temp, AnreisetageKategorie_Temp, AbreisetageKategorie_Temp, iVorausbuchungsfrist,
                                                             null, null, List_Bonus[iBonus], false, false, true, false, List_Kurzzeit);

                                                                if (List_Kurzzeit != null)
                                                                { // Kurzzeitaufenthalt / Bonus
                                                                    for (int iKurzzeit = 0; iKurzzeit < List_Kurzzeit.Count; iKurzzeit++)
                                                                    {
                                                                        // Short stays combined with a stand-alone bonus are
                                                                        // picked by bTagespreis, the same flag as the
                                                                        // stand-alone short-stay rates.
                                                                        if (List_Kurzzeit[iKurzzeit].bAktiv && List_Kurzzeit[iKurzzeit].bTagespreis)
                                                                        {
                                                                            Send_Rate(sHotelId, Google_Temp, MindestaufenthaltDaten_Temp.enumGueltigkeit, List_Kategorie[iKategorie], DateTime_Temp, new DateTime(iJahr, 12, 31), iJahr, List_HpVpZuschlaege[iVersorgung].Id, List_Kurzzeit[iKurzzeit],
                                                                            MindestaufenthaltKategorie_Temp, AnreisetageKategorie_Temp, AbreisetageKategorie_Temp, iVorausbuchungsfrist,
                                                                            null, null, List_Bonus[iBonus], false, false, true, true, List_Kurzzeit);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // Stand-alone short-stay rates use bTagespreis. With
                                            // bKurzzeit true, Send_Rate raises the maximum stay to
                                            // the short stay's nights and closes days whose
                                            // minimum stay exceeds them.
                                            if (List_Kurzzeit != null) // Für jeden Kurzzeitaufenthalt und Verpflegung aus Übertragung
                                            { // Kurzzeitaufenthalt
                                                for (int iKurzzeit = 0; iKurzzeit < List_Kurzzeit.Count; iKurzzeit++)
                                                {
                                                    if (List_Kurzzeit[iKurzzeit].bAktiv && List_Kurzzeit[iKurzzeit].bTagespreis)
                                                    {
                                                        Send_Rate(sHotelId, Google_Temp, MindestaufenthaltDaten_Temp.enumGueltigkeit, List_Kategorie[iKategorie], DateTime_Temp, new DateTime(iJahr, 12, 31), iJahr, List_HpVpZuschlaege[iVersorgung].Id, List_Kurzzeit[iKurzzeit],
                                                             MindestaufenthaltKategorie_Temp, AnreisetageKategorie_Temp, AbreisetageKategorie_Temp, iVorausbuchungsfrist,
                                                             null, null, null, false, false, false, true, List_Kurzzeit);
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
            catch (Exception ex)
            {
                // Send_Rate catches its own exceptions, so this handler mostly sees failures from
                // the loading, reloading and mapping steps. It logs and e-mails them, and
                // everything not yet sent for later years or categories is skipped.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Sends changed departure-day blocks. Each DataTable row names a category (KATEGORIE_ID),
        /// a day of the year (TAG, JAHR) and a new flag (WERT_NEU). All qualifying rows become
        /// one-day Departure restrictions in a single message that is posted once. The table must
        /// provide the columns GOOGLEHOTELS, KATEGORIE_ID, TAG, JAHR and WERT_NEU; otherwise row
        /// access throws and the catch logs it.
        /// </summary>
        public void Send_AbreisetagAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            Functions Functions_Temp = new Functions();

            try
            {
                // Set only when a request was posted and the reply did not contain SUCCESS. It
                // stops Update_AenderungenSchnittstelle from being called for these rows.
                bool bInformierenEmpfangendesSystem = false;

                GoogleFunctions GoogleFunctions_Temp = new GoogleFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                Admin.Schnittstellen.EmpfangendeSysteme.Portal.Google Google_Temp = GoogleFunctions_Temp.Get_Google(sHotelId, "Connect");
                // The category list is loaded even before the guard below and is used only to
                // resolve each row's KATEGORIE_ID.
                List<Admin.Konfiguration.Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                // Header shared by every restriction in this call. EchoToken is the local time
                // down to ten-thousandths of a second, TimeStamp is the local time with its UTC
                // offset, and HotelCode is the hotel id passed in.
                OTA_HotelAvailNotifRQ.Restriktionen Restriktionen_Temp = new OTA_HotelAvailNotifRQ.Restriktionen()
                {
                    EchoToken = DateTime.Now.ToString("yyyyMMddHHmmssffff"),
                    TimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                    Version = "3.0",
                    Pos = new OTA_HotelAvailNotifRQ.Pos()
                    {
                        Source = new OTA_HotelAvailNotifRQ.Source()
                        {
                            RequestorID = new OTA_HotelAvailNotifRQ.RequestorID()
                            {
                                ID = Common.sSystemNameGoogle
                            }
                        }
                    },
                    AvailStatusMessages = new OTA_HotelAvailNotifRQ.AvailStatusMessages()
                    {
                        HotelCode = sHotelId
                    }
                };

                if (Functions_Temp.Check_HotelId(sHotelId) && Google_Temp.bAktiv == true)
                {
                    if (Google_Temp.Id.ToString() != "")
                    {
                        for (int iZaehler = 0; iZaehler < DataTable_Temp.Rows.Count; iZaehler++)
                        {
                            // A true GOOGLEHOTELS value marks a row already acknowledged for
                            // Google, so only rows where it is false are sent. Convert.ToBoolean
                            // throws on DBNull, which sends the whole batch into the catch.
                            if (System.Convert.ToBoolean(DataTable_Temp.Rows[iZaehler]["GOOGLEHOTELS"]) != true) // Connect-Quittung
                            {
                                // Rows whose KATEGORIE_ID matches no category of this hotel are
                                // skipped without any log entry.
                                Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZaehler]["KATEGORIE_ID"], "GUID"));
                                if (Kategorie_Temp != null)
                                {
                                    string sStatus = "Open";
                                    int iJahr = 0;
                                    int iTag = 0;
                                    DateTime DateTime_Datum = new DateTime();

                                    // TAG is the day of the year: the date is 1 January of JAHR
                                    // plus TAG - 1 days. TAG 1 is 1 January and TAG 32 is 1
                                    // February; a TAG beyond the year's length rolls into the next
                                    // year.
                                    iTag = System.Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZaehler]["TAG"], "INT"));
                                    iJahr = System.Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZaehler]["JAHR"], "INT"));
                                    DateTime_Datum = new DateTime(iJahr, 1, 1).AddDays(iTag - 1);
                                    // A true WERT_NEU sends the day as Close; false or a missing
                                    // value leaves Open, which reopens departures on that day.
                                    if (Functions_Temp.Get_Boolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZaehler]["WERT_NEU"], "BOOL").ToString()) == true)
                                    {
                                        sStatus = "Close";
                                    }

                                    // Days before today are dropped; only today and later reach
                                    // Google.
                                    if (DateTime_Datum.Date >= DateTime.Now.Date)
                                    {
                                        // The restriction is written once under the Google
                                        // record's Id and once per L_MHS mapping Id. One changed
                                        // row can therefore produce several messages with the same
                                        // date and category.
                                        if (Google_Temp.Id.ToString() != "")
                                        {
                                            Restriktionen_Temp.AvailStatusMessages.AvailStatusMessage.Add(Add_RestrictionItem(DateTime_Datum, Kategorie_Temp.Id, Google_Temp.Id.ToString(), sStatus, "Departure"));
                                        }
                                        for (int i = 0; i < Google_Temp.L_MHS.Count; i++) // Verpflegungen / Hoteldeals / Frühbucher / Bonus / Kurzzeitaufenthalt - alle für die gleiche Kategorie muss man gleichzeitig übertragen
                                        {
                                            if (Google_Temp.L_MHS[i].Id.ToString() != "")
                                            {
                                                Restriktionen_Temp.AvailStatusMessages.AvailStatusMessage.Add(Add_RestrictionItem(DateTime_Datum, Kategorie_Temp.Id, Google_Temp.L_MHS[i].Id.ToString(), sStatus, "Departure"));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // With no qualifying rows nothing is posted and the flag stays false, so the rows
                // are still passed to Update_AenderungenSchnittstelle.
                if (Restriktionen_Temp.AvailStatusMessages.AvailStatusMessage.Count > 0)
                {
                    XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelAvailNotifRQ.Restriktionen));
                    // Serialises the message as UTF-8 XML. Request and reply are both logged
                    // through Write_ProtokollWebservice, before and after the POST.
                    string sRequest = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, Restriktionen_Temp, null, "UTF-8");
                    Functions_Temp.Write_ProtokollWebservice("Connect", sRequest, "OTA_HotelAvailNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_avail_notif Request", sHotelId, "Google", null, null);
                    string sAntwort = Functions_Temp.Send_Request("https://www.google.com/travel/hotels/uploads/ota/hotel_avail_notif", sRequest, "", "", "application/xml", false, null, "POST", "", null, false, "");
                    Functions_Temp.Write_ProtokollWebservice("Connect", sAntwort, "OTA_HotelAvailNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_avail_notif Response", sHotelId, "Google", null, null);
                    // The reply is judged only by whether its upper-cased text contains SUCCESS.
                    // Any other reply blocks the row update, and a support e-mail follows unless
                    // the reply mentions an internal message processing error.
                    if (sAntwort.ToUpper().ToString().Contains("SUCCESS") == false)
                    {
                        bInformierenEmpfangendesSystem = true;
                        if (sAntwort.ToUpper().ToString().Contains("INTERNAL MESSAGE PROCESSING ERROR") == false)
                        {
                            Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequest, sAntwort, "Google", "");
                        }
                    }
                }

                // Reached after a success or when nothing was sent. An exception skips this call,
                // because the handler comes after it.
                if (bInformierenEmpfangendesSystem == false)
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "GOOGLEHOTELS", 0);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and e-mailed, not rethrown, and
                // Update_AenderungenSchnittstelle is not called for the rows.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds one restriction for a single day: Start and End are both the given date,
        /// InvTypeCode is the category Guid and RatePlanCode the mapping string. In the callers
        /// shown, sStatus is Open or Close and sRestriktion is Arrival or Departure. The catch only
        /// rethrows, so any error reaches the caller's handler.
        /// </summary>
        private OTA_HotelAvailNotifRQ.AvailStatusMessage Add_RestrictionItem(DateTime DateTime_Datum, Guid KategorieId, string sMapping, string sStatus, string sRestriktion)
        {
            try
            {
                return new OTA_HotelAvailNotifRQ.AvailStatusMessage()
                {
                    RestrictionStatus = new OTA_HotelAvailNotifRQ.RestrictionStatus()
                    {
                        Status = sStatus,
                        Restriction = sRestriktion
                    },
                    StatusApplicationControl = new OTA_HotelAvailNotifRQ.StatusApplicationControl()
                    {
                        Start = DateTime_Datum.Date.ToString("yyyy-MM-dd"),
                        End = DateTime_Datum.Date.ToString("yyyy-MM-dd"),
                        InvTypeCode = KategorieId.ToString(),
                        RatePlanCode = sMapping
                    }
                };
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Counterpart of the departure method for arrival days. It uses the same row columns, the
        /// same batching and the same acknowledgement rule, but every message carries the Arrival
        /// restriction.
        /// </summary>
        public void Send_AnreisetagAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            Functions Functions_Temp = new Functions();

            try
            {
                bool bInformierenEmpfangendesSystem = false;

                GoogleFunctions GoogleFunctions_Temp = new GoogleFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                Admin.Schnittstellen.EmpfangendeSysteme.Portal.Google Google_Temp = GoogleFunctions_Temp.Get_Google(sHotelId, "Connect");
                List<Admin.Konfiguration.Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                OTA_HotelAvailNotifRQ.Restriktionen Restriktionen_Temp = new OTA_HotelAvailNotifRQ.Restriktionen()
                {
                    EchoToken = DateTime.Now.ToString("yyyyMMddHHmmssffff"),
                    TimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                    Version = "3.0",
                    Pos = new OTA_HotelAvailNotifRQ.Pos()
                    {
                        Source = new OTA_HotelAvailNotifRQ.Source()
                        {
                            RequestorID = new OTA_HotelAvailNotifRQ.RequestorID()
                            {
                                ID = Common.sSystemNameGoogle
                            }
                        }
                    },
                    AvailStatusMessages = new OTA_HotelAvailNotifRQ.AvailStatusMessages()
                    {
                        HotelCode = sHotelId
                    }
                };

                if (Functions_Temp.Check_HotelId(sHotelId) && Google_Temp.bAktiv == true)
                {
                    if (Google_Temp.Id.ToString() != "")
                    {
                        for (int iZaehler = 0; iZaehler < DataTable_Temp.Rows.Count; iZaehler++)
                        {
                            // Rows already acknowledged for Google are skipped, as are rows with
                            // unknown categories and past days further down.
                            if (System.Convert.ToBoolean(DataTable_Temp.Rows[iZaehler]["GOOGLEHOTELS"]) != true) // Connect-Quittung
                            {
                                Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZaehler]["KATEGORIE_ID"], "GUID"));
                                if (Kategorie_Temp != null)
                                {
                                    string sStatus = "Open";
                                    int iJahr = 0;
                                    int iTag = 0;
                                    DateTime DateTime_Datum = new DateTime();

                                    iTag = System.Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZaehler]["TAG"], "INT"));
                                    iJahr = System.Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZaehler]["JAHR"], "INT"));
                                    // Same day-of-year conversion: 1 January of JAHR plus TAG - 1
                                    // days.
                                    DateTime_Datum = new DateTime(iJahr, 1, 1).AddDays(iTag - 1);
                                    // A true WERT_NEU closes arrivals on that day; otherwise the
                                    // day is sent as Open.
                                    if (Functions_Temp.Get_Boolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZaehler]["WERT_NEU"], "BOOL").ToString()) == true)
                                    {
                                        sStatus = "Close";
                                    }

                                    if (DateTime_Datum.Date >= DateTime.Now.Date)
                                    {
                                        if (Google_Temp.Id.ToString() != "")
                                        {
                                            // The Arrival restriction goes out under the main rate
                                            // plan code and again under each L_MHS mapping Id.
                                            Restriktionen_Temp.AvailStatusMessages.AvailStatusMessage.Add(Add_RestrictionItem(DateTime_Datum, Kategorie_Temp.Id, Google_Temp.Id.ToString(), sStatus, "Arrival"));
                                        }
                                        for (int i = 0; i < Google_Temp.L_MHS.Count; i++) // Verpflegungen / Hoteldeals / Frühbucher / Bonus / Kurzzeitaufenthalt - alle für die gleiche Kategorie muss man gleichzeitig übertragen
                                        {
                                            if (Google_Temp.L_MHS[i].Id.ToString() != "")
                                            {
                                                Restriktionen_Temp.AvailStatusMessages.AvailStatusMessage.Add(Add_RestrictionItem(DateTime_Datum, Kategorie_Temp.Id, Google_Temp.L_MHS[i].Id.ToString(), sStatus, "Arrival"));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (Restriktionen_Temp.AvailStatusMessages.AvailStatusMessage.Count > 0)
                {
                    XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelAvailNotifRQ.Restriktionen));
                    string sRequest = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, Restriktionen_Temp, null, "UTF-8");
                    Functions_Temp.Write_ProtokollWebservice("Connect", sRequest, "OTA_HotelAvailNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_avail_notif Request", sHotelId, "Google", null, null);
                    string sAntwort = Functions_Temp.Send_Request("https://www.google.com/travel/hotels/uploads/ota/hotel_avail_notif", sRequest, "", "", "application/xml", false, null, "POST", "", null, false, "");
                    Functions_Temp.Write_ProtokollWebservice("Connect", sAntwort, "OTA_HotelAvailNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_avail_notif Response", sHotelId, "Google", null, null);
                    if (sAntwort.ToUpper().ToString().Contains("SUCCESS") == false)
                    {
                        bInformierenEmpfangendesSystem = true;
                        if (sAntwort.ToUpper().ToString().Contains("INTERNAL MESSAGE PROCESSING ERROR") == false)
                        {
                            Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequest, sAntwort, "Google", "");
                        }
                    }
                }

                // Rows reach Update_AenderungenSchnittstelle only when no reply failed and no
                // exception occurred.
                if (bInformierenEmpfangendesSystem == false)
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "GOOGLEHOTELS", 0);
                }
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Sends changed minimum stays. For each pending row, WERT_NEU is the new number of nights.
        /// It is raised by the bonus and early-booking minimums of the category's mappings in
        /// Google_Temp.L_K, and one LengthOfStay message is added per mapping. All messages go out
        /// in one request and are acknowledged by the same SUCCESS rule as the arrival and
        /// departure methods.
        /// </summary>
        public void Send_MindestaufenthaltAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            Functions Functions_Temp = new Functions();

            try
            {
                bool bInformierenEmpfangendesSystem = false;
                GoogleFunctions GoogleFunctions_Temp = new GoogleFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                Fruehbucher_LastMinuteFunctions FruehbucherLastMinuteFunctions_Temp = new Fruehbucher_LastMinuteFunctions();
                BonusFunctions BonusFunctions_Temp = new BonusFunctions();
                MindestaufenthaltDatenFunctions MindestaufenthaltDatenFunctions_Temp = new MindestaufenthaltDatenFunctions();
                Admin.Schnittstellen.EmpfangendeSysteme.Portal.Google Google_Temp = GoogleFunctions_Temp.Get_Google(sHotelId, "Connect");
                OTA_HotelAvailNotifRQ.Restriktionen Restriktionen_Temp = new OTA_HotelAvailNotifRQ.Restriktionen()
                {
                    EchoToken = DateTime.Now.ToString("yyyyMMddHHmmssffff"),
                    TimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                    Version = "3.0",
                    Pos = new OTA_HotelAvailNotifRQ.Pos()
                    {
                        Source = new OTA_HotelAvailNotifRQ.Source()
                        {
                            RequestorID = new OTA_HotelAvailNotifRQ.RequestorID()
                            {
                                ID = Common.sSystemNameGoogle
                            }
                        }
                    },
                    AvailStatusMessages = new OTA_HotelAvailNotifRQ.AvailStatusMessages()
                    {
                        HotelCode = sHotelId
                    }
                };

                if (Functions_Temp.Check_HotelId(sHotelId) && Google_Temp.bAktiv == true)
                {
                    if (Google_Temp.Id.ToString() != "")
                    {
                        // SetMinLOS is the default; it switches to SetForwardMinStay when the
                        // hotel's minimum-stay validity is Zeitraum. The variable lives outside
                        // the row loop, so once a bonus or early-booking value sets it back to
                        // SetMinLOS, every later message in this call keeps SetMinLOS.
                        string sRestrictionType = "SetMinLOS";
                        List<Admin.Konfiguration.Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                        List<Bonus> List_Bonus = BonusFunctions_Temp.Get_BonusListe(Google_Temp.sHotelId);
                        List<Fruehbucher_LastMinute> List_FruehbucherLastminute = FruehbucherLastMinuteFunctions_Temp.Get_FruehbucherLastminuteListe(Google_Temp.sHotelId);
                        MindestaufenthaltDaten MindestaufenthaltDaten_Temp = MindestaufenthaltDatenFunctions_Temp.Get_Mindestaufenthalt(sHotelId, "Connect");
                        // With no minimum-stay data the type simply stays SetMinLOS.
                        if (MindestaufenthaltDaten_Temp != null)
                        {
                            if (MindestaufenthaltDaten_Temp.enumGueltigkeit == Admin.Zusatzoptionen.Mindestaufenthalt.EnumGueltigkeit.Zeitraum)
                            {
                                sRestrictionType = "SetForwardMinStay";
                            }
                        }
                        // Bonuses with a booking code are removed, so their minimums never raise
                        // the value. Only early-booking offers are reloaded in detail here;
                        // bonuses are used as the list returned them.
                        List_Bonus = List_Bonus.Where(o => string.IsNullOrWhiteSpace(o.sBuchungscode)).ToList(); // Erstmal alle aussortieren, die ein Buchungscode haben
                        // Each early-booking entry is replaced by the object
                        // Get_FruehbucherLastminute returns for its Id, whose iMindestaufenthalt
                        // is read below.
                        for (int iFruehbucher = 0; iFruehbucher < List_FruehbucherLastminute.Count; iFruehbucher++)
                        {
                            List_FruehbucherLastminute[iFruehbucher] = FruehbucherLastMinuteFunctions_Temp.Get_FruehbucherLastminute(List_FruehbucherLastminute[iFruehbucher].Id, "Connect", sHotelId);
                        }

                        for (int iZaehler = 0; iZaehler < DataTable_Temp.Rows.Count; iZaehler++)
                        {
                            // Same filter as for arrival and departure rows: only rows not yet
                            // acknowledged for Google are processed.
                            if (System.Convert.ToBoolean(DataTable_Temp.Rows[iZaehler]["GOOGLEHOTELS"]) != true) // Connect-Quittung
                            {
                                Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZaehler]["KATEGORIE_ID"], "GUID"));
                                if (Kategorie_Temp != null)
                                {
                                    int iTag = 0;
                                    int iJahr = 0;
                                    DateTime DateTime_Datum = new DateTime();
                                    string sWertNeu = "";

                                    iTag = System.Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZaehler]["TAG"], "INT"));
                                    iJahr = System.Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZaehler]["JAHR"], "INT"));
                                    DateTime_Datum = new DateTime(iJahr, 1, 1).AddDays(iTag - 1);
                                    // WERT_NEU is read as text and used only when Check_Integer
                                    // accepts it. Rows with a non-numeric value or a past date add
                                    // no message.
                                    sWertNeu = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZaehler]["WERT_NEU"], "STRING").ToString();

                                    if (DateTime_Datum.Date >= DateTime.Now.Date && (Functions_Temp.Check_Integer(sWertNeu) == true))
                                    {
                                        int iMindestaufenthalt = System.Convert.ToInt32(sWertNeu);
                                        // Zero or negative nights are sent as 1.
                                        if (iMindestaufenthalt <= 0)
                                        {
                                            iMindestaufenthalt = 1;
                                        }

                                        // Each Google category mapping of this category gets its
                                        // own message. iMindestaufenthalt is shared across these
                                        // mappings, so a raise for one mapping also applies to
                                        // those after it. For example, with a row value of 2 and a
                                        // bonus minimum of 4 on the first mapping, a following
                                        // plain mapping also sends 4.
                                        List<Admin.Schnittstellen.Mapping> List_Mapping = Google_Temp.L_K.FindAll(o => o.KId == Kategorie_Temp.Id);
                                        if (List_Mapping != null)
                                        {
                                            for (int iMapping = 0; iMapping < List_Mapping.Count; iMapping++)
                                            {
                                                // A mapping tied to a bonus takes the bonus's
                                                // iMinAufenthalt when it is larger. A bonus missing
                                                // from the filtered list, such as one with a booking
                                                // code, leaves the value unchanged.
                                                if (List_Mapping[iMapping].BId != Guid.Empty) // Bonus
                                                {
                                                    Bonus Bonus_Temp = List_Bonus.FirstOrDefault(o => o.Id == List_Mapping[iMapping].BId);
                                                    if (Bonus_Temp != null && Bonus_Temp.iMinAufenthalt > iMindestaufenthalt)
                                                    {
                                                        iMindestaufenthalt = Bonus_Temp.iMinAufenthalt;
                                                        sRestrictionType = "SetMinLOS";
                                                    }
                                                }
                                                // Early-booking mappings raise the value to the
                                                // offer's iMindestaufenthalt in the same way and
                                                // also force SetMinLOS.
                                                if (List_Mapping[iMapping].FId != Guid.Empty) // Frühbucher
                                                {
                                                    Fruehbucher_LastMinute FruehbucherLastMinute_Temp = List_FruehbucherLastminute.FirstOrDefault(o => o.Id == List_Mapping[iMapping].FId);
                                                    if (FruehbucherLastMinute_Temp != null && FruehbucherLastMinute_Temp.iMindestaufenthalt > iMindestaufenthalt)
                                                    {
                                                        iMindestaufenthalt = FruehbucherLastMinute_Temp.iMindestaufenthalt;
                                                        sRestrictionType = "SetMinLOS";
                                                    }
                                                }

                                                // A mapping with no meal plan, hot deal,
                                                // early-booking, bonus or short-stay id stands for
                                                // the plain rate and is sent under the Google
                                                // record's Id instead of its own.
                                                string sMapping = List_Mapping[iMapping].Id.ToString();
                                                if (List_Mapping[iMapping].VId == Guid.Empty && List_Mapping[iMapping].HdId == Guid.Empty && List_Mapping[iMapping].FId == Guid.Empty && List_Mapping[iMapping].BId == Guid.Empty && List_Mapping[iMapping].KzId == Guid.Empty)
                                                {
                                                    sMapping = Google_Temp.Id.ToString();
                                                }

                                                if (!string.IsNullOrWhiteSpace(sMapping))
                                                {
                                                    // Each message covers the row's single day and
                                                    // carries only a LengthsOfStay entry with TimeUnit
                                                    // Day. No RestrictionStatus is set, so open or
                                                    // closed status is not changed by this method.
                                                    Restriktionen_Temp.AvailStatusMessages.AvailStatusMessage.Add(new OTA_HotelAvailNotifRQ.AvailStatusMessage()
                                                    {
                                                        StatusApplicationControl = new OTA_HotelAvailNotifRQ.StatusApplicationControl()
                                                        {
                                                            Start = DateTime_Datum.Date.ToString("yyyy-MM-dd"),
                                                            End = DateTime_Datum.Date.ToString("yyyy-MM-dd"),
                                                            InvTypeCode = Kategorie_Temp.Id.ToString(),
                                                            RatePlanCode = sMapping
                                                        },
                                                        LengthsOfStay = new List<OTA_HotelAvailNotifRQ.LengthOfStay>()
                                                        {
                                                            new OTA_HotelAvailNotifRQ.LengthOfStay()
                                                            {
                                                                Time = iMindestaufenthalt.ToString(),
                                                                TimeUnit = "Day",
                                                                MinMaxMessageType = sRestrictionType
                                                            }
                                                        }
                                                    });
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Posted, logged and evaluated exactly as in the arrival and departure methods; a
                // reply without SUCCESS keeps the rows from being handed on.
                if (Restriktionen_Temp.AvailStatusMessages.AvailStatusMessage.Count > 0)
                {
                    XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelAvailNotifRQ.Restriktionen));
                    string sRequest = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, Restriktionen_Temp, null, "UTF-8");
                    Functions_Temp.Write_ProtokollWebservice("Connect", sRequest, "OTA_HotelAvailNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_avail_notif Request", sHotelId, "Google", null, null);
                    string sAntwort = Functions_Temp.Send_Request("https://www.google.com/travel/hotels/uploads/ota/hotel_avail_notif", sRequest, "", "", "application/xml", false, null, "POST", "", null, false, "");
                    Functions_Temp.Write_ProtokollWebservice("Connect", sAntwort, "OTA_HotelAvailNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_avail_notif Response", sHotelId, "Google", null, null);
                    if (sAntwort.ToUpper().ToString().Contains("SUCCESS") == false)
                    {
                        bInformierenEmpfangendesSystem = true;
                        if (sAntwort.ToUpper().ToString().Contains("INTERNAL MESSAGE PROCESSING ERROR") == false)
                        {
                            Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequest, sAntwort, "Google", "");
                        }
                    }
                }

                if (bInformierenEmpfangendesSystem == false)
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "GOOGLEHOTELS", 0);
                }
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns the minimum stay configured for one date in the category's L_MD list, with 0 or
        /// less lifted to 1. A missing list, no entry for the date, or an exception all give 1; an
        /// exception is logged and e-mailed first. Send_Rate checks the category object for null
        /// before calling.
        /// </summary>
        private int Get_Mindestaufenthalt(Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltKategorie MindestaufenthaltKategorie_Temp, DateTime DateTime_Datum, string sHotelId)
        {
            Functions Functions_Temp = new Functions();

            try
            {
                if (MindestaufenthaltKategorie_Temp.L_MD != null)
                {
                    // Matches on the date part only, so the time of day in DateTime_Datum is
                    // ignored. With several entries for one date, the first one wins.
                    var MindestaufenthaltDatum_Temp = MindestaufenthaltKategorie_Temp.L_MD.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                    if (MindestaufenthaltDatum_Temp != null)
                    {
                        var iMindestaufenthalt = MindestaufenthaltDatum_Temp.iAnz;
                        if (iMindestaufenthalt <= 0)
                        {
                            iMindestaufenthalt = 1;
                        }
                        return iMindestaufenthalt;
                    }
                }
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
            return 1;
        }

        /// <summary>
        /// Returns the bAktiv flag of the arrival-day entry for the given date. It returns false
        /// when the list is null, no entry matches, or an exception is logged. Send_Rate reads true
        /// as a blocked arrival and sends Close with the Arrival restriction.
        /// </summary>
        private bool Get_GesperrterAnreisetag(AnreisetageKategorie AnreisetageKategorie_Temp, DateTime DateTime_Datum, string sHotelId)
        {
            Functions Functions_Temp = new Functions();

            try
            {
                if (AnreisetageKategorie_Temp.L_A != null)
                {
                    var AnreisetagDatum_Temp = AnreisetageKategorie_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                    if (AnreisetagDatum_Temp != null)
                    {
                        return AnreisetagDatum_Temp.bAktiv;
                    }
                }
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// Same lookup for departure days. A true result makes Send_Rate send Close with the
        /// Departure restriction, unless the sale status or a blocked arrival already closed that
        /// range.
        /// </summary>
        private bool Get_GesperrterAbreisetag(AbreisetageKategorie AbreisetageKategorie_Temp, DateTime DateTime_Datum, string sHotelId)
        {
            Functions Functions_Temp = new Functions();

            try
            {
                if (AbreisetageKategorie_Temp.L_A != null)
                {
                    var AbreisetagDatum_Temp = AbreisetageKategorie_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                    if (AbreisetagDatum_Temp != null)
                    {
                        return AbreisetagDatum_Temp.bAktiv;
                    }
                }
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// Turns the hotel's advance booking setting into a number of days. VorAnk settings return
        /// their day count (VorAnk3Tage gives 3), and every AmAnk hour setting or unknown value
        /// gives 0. A missing configuration row counts as AmAnk18Uhr, also 0, and errors are
        /// logged, e-mailed and yield 0. The result is therefore always between 0 and 10.
        /// </summary>
        private int Get_Vorausbuchungsfrist(string sHotelId)
        {
            Functions Functions_Temp = new Functions();

            try
            {
                AllgemeinFunctions AllgemeinFunktionen_Temp = new AllgemeinFunctions();
                DataTable DataTable_Temp = AllgemeinFunktionen_Temp.Get_AllgemeinDataTable(sHotelId, "VORAUSBUCHUNGSFRIST");
                Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist enumVorausbuchungsfrist_Temp = Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk18Uhr;
                if (DataTable_Temp != null && DataTable_Temp.Rows.Count > 0)
                {
                    // The stored integer is cast straight to the enum. A value without a named
                    // member falls to the default branch and returns 0.
                    enumVorausbuchungsfrist_Temp = (Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[0]["VORAUSBUCHUNGSFRIST"], "INT");
                }

                switch (enumVorausbuchungsfrist_Temp)
                {
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk10Tage: return 10;
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk9Tage: return 9;
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk8Tage: return 8;
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk7Tage: return 7;
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk6Tage: return 6;
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk5Tage: return 5;
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk4Tage: return 4;
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk3Tage: return 3;
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk2Tage: return 2;
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.VorAnk1Tage: return 1;
                    // All same-day hour settings map to 0 days; the hour itself is not passed on
                    // to Google.
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk11Uhr:
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk12Uhr:
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk13Uhr:
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk14Uhr:
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk15Uhr:
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk16Uhr:
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk17Uhr:
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk18Uhr:
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk19Uhr:
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk20Uhr:
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk21Uhr:
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk22Uhr:
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk23Uhr:
                    case Admin.Konfiguration.Allgemein.EnumVorausbuchungsfrist.AmAnk24Uhr: return 0;
                    default: return 0;
                }
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
            return 0;
        }

        /// <summary>
        /// Finds the rate plan code for one exact combination in Google_Temp.L_MHS. Meal plan, hot
        /// deal, early-booking, bonus and short-stay ids must all match, with Guid.Empty for parts
        /// not involved. For example, a plain rate with meal plan V matches only a mapping whose
        /// VId is V and whose other four ids are empty. Returns the mapping Id as text, or an empty
        /// string when nothing matches or an error occurs.
        /// </summary>
        private string Get_MappingRate(Admin.Schnittstellen.EmpfangendeSysteme.Portal.Google Google_Temp, Guid VerpflegungId, Guid HotDealId, Guid FruehbucherId, Guid BonusId, Guid KurzzeitId)
        {
            Functions Functions_Temp = new Functions();

            try
            {
                Admin.Schnittstellen.Mapping Mapping_Temp = Google_Temp.L_MHS.FirstOrDefault(o => o.VId == VerpflegungId && o.HdId == HotDealId && o.FId == FruehbucherId && o.BId == BonusId && o.KzId == KurzzeitId);
                if (Mapping_Temp != null)
                {
                    return Mapping_Temp.Id.ToString();
                }
            }
            catch (Exception ex)
            {
                // Errors here are only logged, not e-mailed, and the empty result makes Send_Rate
                // send nothing.
                Functions_Temp.Write_ProtokollFehler(Google_Temp.sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
            return "";
        }

        /// <summary>
        /// Sends one rate plan for one category and meal plan over the given span. It resolves the
        /// rate plan code and checks that each flagged offer has the price type and the category,
        /// year and date entries it needs. It works out sale status and advance booking offsets,
        /// then walks the span day by day, writing a range whenever minimum or maximum stay, status
        /// or a blocked arrival or departure changes. All ranges go out in a single POST.
        /// </summary>
        private void Send_Rate(string sHotelId, Admin.Schnittstellen.EmpfangendeSysteme.Portal.Google Google_Temp, Admin.Zusatzoptionen.Mindestaufenthalt.EnumGueltigkeit MindestaufenthaltGueltigkeit, Admin.Konfiguration.Kategorie Kategorie_Temp,
                                DateTime DateTime_Start, DateTime DateTime_Ende, int iJahr, Guid VerpflegungId, Kurzzeit Kurzzeit_Temp, Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltKategorie MindestaufenthaltKategorie_Temp, AnreisetageKategorie AnreisetageKategorie_Temp, AbreisetageKategorie AbreisetageKategorie_Temp,
                                int iVorausbuchungsfrist, HotDeal HotDeal_Temp, Fruehbucher_LastMinute FruehbucherLastMinute_Temp, Bonus Bonus_Temp, bool bHotDeal, bool bFruehbucher, bool bBonus, bool bKurzzeit, List<Kurzzeit> List_Kurzzeit)
        {
            Functions Functions_Temp = new Functions();

            try
            {
                // An offer's id is used only when its flag is true and the object is present.
                // Otherwise Guid.Empty stays, which is what Get_MappingRate expects for parts not
                // in this combination.
                Guid HotDealId = Guid.Empty;
                Guid FruehbucherId = Guid.Empty;
                Guid BonusId = Guid.Empty;
                Guid KurzzeitId = Guid.Empty;
                if (HotDeal_Temp != null & bHotDeal == true)
                {
                    HotDealId = HotDeal_Temp.Id;
                }
                if (FruehbucherLastMinute_Temp != null & bFruehbucher == true)
                {
                    FruehbucherId = FruehbucherLastMinute_Temp.Id;
                }
                if (Bonus_Temp != null & bBonus == true)
                {
                    BonusId = Bonus_Temp.Id;
                }
                if (Kurzzeit_Temp != null & bKurzzeit == true)
                {
                    KurzzeitId = Kurzzeit_Temp.Id;
                }

                // An empty result means no mapping exists for this combination. The check below
                // then leaves the message list empty and nothing is posted.
                string sMapping = Get_MappingRate(Google_Temp, VerpflegungId, HotDealId, FruehbucherId, BonusId, KurzzeitId);

                OTA_HotelAvailNotifRQ.Restriktionen Restriktionen_Temp = new OTA_HotelAvailNotifRQ.Restriktionen()
                {
                    EchoToken = DateTime.Now.ToString("yyyyMMddHHmmssffff"),
                    TimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                    Version = "3.0",
                    Pos = new OTA_HotelAvailNotifRQ.Pos()
                    {
                        Source = new OTA_HotelAvailNotifRQ.Source()
                        {
                            RequestorID = new OTA_HotelAvailNotifRQ.RequestorID()
                            {
                                ID = Common.sSystemNameGoogle
                            }
                        }
                    },
                    AvailStatusMessages = new OTA_HotelAvailNotifRQ.AvailStatusMessages()
                    {
                        HotelCode = sHotelId
                    }
                };

                // Every following gate is nested, so failing any one of them leaves the message
                // list empty and no request is sent for this combination.
                if (!string.IsNullOrWhiteSpace(sMapping))
                {
                    // Price-type gates: a flagged hot deal or early-booking offer must be a
                    // percentage, and a flagged bonus must be per day or a percentage. Offers
                    // whose flag is false are not checked.
                    if (bHotDeal == false || (bHotDeal == true && HotDeal_Temp.enumPreisart == HotDeal.EnumPreisart.Prozentual))
                    {
                        if (bFruehbucher == false || (bFruehbucher == true && FruehbucherLastMinute_Temp.enumPreisart == Fruehbucher_LastMinute.EnumPreisart.Prozentual))
                        {
                            if (bBonus == false || (bBonus == true && (Bonus_Temp.enumPreisart == Bonus.EnumPreisart.BetragProTag || Bonus_Temp.enumPreisart == Bonus.EnumPreisart.Prozentual)))
                            {
                                // Each flagged offer needs a category list L_K and, below, an
                                // entry for this category; otherwise the combination is dropped.
                                if (bHotDeal == false || (bHotDeal == true && HotDeal_Temp.L_K != null))
                                {
                                    if (bFruehbucher == false || (bFruehbucher == true && FruehbucherLastMinute_Temp.L_K != null))
                                    {
                                        if (bBonus == false || (bBonus == true && Bonus_Temp.L_K != null))
                                        {
                                            if (bKurzzeit == false || (bKurzzeit == true && Kurzzeit_Temp.L_K != null))
                                            {
                                                Kategorie Kategorie_HotDeal = null;
                                                Kategorie Kategorie_Fruehbucher = null;
                                                Kategorie Kategorie_Bonus = null;
                                                Kategorie Kategorie_Kurzzeit = null;
                                                if (bHotDeal == true)
                                                {
                                                    Kategorie_HotDeal = HotDeal_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                }
                                                if (bFruehbucher == true)
                                                {
                                                    Kategorie_Fruehbucher = FruehbucherLastMinute_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                }
                                                if (bBonus == true)
                                                {
                                                    Kategorie_Bonus = Bonus_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                }
                                                if (bKurzzeit == true)
                                                {
                                                    Kategorie_Kurzzeit = Kurzzeit_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                }
                                                if ((bHotDeal == false || (bHotDeal == true && Kategorie_HotDeal != null)) &&
                                                    (bFruehbucher == false || (bFruehbucher == true && Kategorie_Fruehbucher != null)) &&
                                                    (bBonus == false || (bBonus == true && Kategorie_Bonus != null)) &&
                                                    (bKurzzeit == false || (bKurzzeit == true && Kategorie_Kurzzeit != null)))
                                                {
                                                    // Sale status starts at 99 and is only ever compared
                                                    // with 0: any value other than 0 leads to Open, 0 to
                                                    // Close. It becomes 0 when a flagged offer or its
                                                    // entry for this category is inactive, so such a
                                                    // combination is still sent, but closed for its
                                                    // whole span.
                                                    int iVerkaufsstatus = 99;
                                                    if (bHotDeal == true && HotDeal_Temp.bAktiv == false || (bFruehbucher == true && FruehbucherLastMinute_Temp.bAktiv == false || (bBonus == true && Bonus_Temp.bAktiv == false || (bKurzzeit == true && Kurzzeit_Temp.bAktiv == false))))
                                                    {
                                                        iVerkaufsstatus = 0;
                                                    }
                                                    if (bHotDeal == true && Kategorie_HotDeal.bAktiv == false || (bFruehbucher == true && Kategorie_Fruehbucher.bAktiv == false || (bBonus == true && Kategorie_Bonus.bAktiv == false || (bKurzzeit == true && Kategorie_Kurzzeit.bAktiv == false))))
                                                    {
                                                        iVerkaufsstatus = 0;
                                                    }
                                                    bool bInformieren = false;
                                                    // -1 means the offset is left off the message.
                                                    // Get_Vorausbuchungsfrist returns 0 to 10 on every
                                                    // path, so the minimum offset is always lifted to
                                                    // the hotel setting here and is always written. The
                                                    // maximum offset stays -1 unless a pattern below
                                                    // sets it.
                                                    int iRestrictionMinAdvBookingOffset = -1;
                                                    int iRestrictionMaxAdvBookingOffset = -1;
                                                    if (iVorausbuchungsfrist > iRestrictionMinAdvBookingOffset)
                                                    {
                                                        iRestrictionMinAdvBookingOffset = iVorausbuchungsfrist;
                                                    }
                                                    // The plain rate and a short stay on its own are
                                                    // always marked to inform. Combinations with a hot
                                                    // deal, early booking or bonus must match at least
                                                    // one of the four validity patterns below, or they
                                                    // are sent closed.
                                                    if (bHotDeal == false && bFruehbucher == false && bBonus == false)
                                                    {
                                                        bInformieren = true;
                                                    }

                                                    // Pattern one: hot deal valid before arrival, with
                                                    // early booking and bonus both Ausserhalb. The
                                                    // minimum offset becomes the largest of the hotel
                                                    // setting, the hot deal's iVorAnkunft, the
                                                    // early-booking iFristTage and the bonus
                                                    // iVBuchFrist. For example, setting 2 and
                                                    // iVorAnkunft 14 give 14.
                                                    if (bHotDeal == true || bFruehbucher == true || bBonus == true)
                                                    {
                                                        if ((bHotDeal == false || (bHotDeal == true && HotDeal_Temp.enumGueltigkeit == HotDeal.EnumGueltigkeit.VorAnkunft))
                                                            & (bFruehbucher == false || (bFruehbucher == true && FruehbucherLastMinute_Temp.enumFrist == Fruehbucher_LastMinute.EnumFrist.Ausserhalb))
                                                            & (bBonus == false || (bBonus == true && Bonus_Temp.enumFrist == Bonus.EnumFrist.Ausserhalb)))
                                                        {
                                                            bInformieren = true;
                                                            if (bHotDeal == true && HotDeal_Temp.iVorAnkunft > iRestrictionMinAdvBookingOffset)
                                                            {
                                                                iRestrictionMinAdvBookingOffset = HotDeal_Temp.iVorAnkunft;
                                                            }
                                                            if (bFruehbucher == true && FruehbucherLastMinute_Temp.iFristTage > iRestrictionMinAdvBookingOffset)
                                                            {
                                                                iRestrictionMinAdvBookingOffset = FruehbucherLastMinute_Temp.iFristTage;
                                                            }
                                                            if (bBonus == true && Bonus_Temp.iVBuchFrist > iRestrictionMinAdvBookingOffset)
                                                            {
                                                                iRestrictionMinAdvBookingOffset = Bonus_Temp.iVBuchFrist;
                                                            }
                                                        }
                                                    }

                                                    // Pattern two: hot deal valid on the arrival day,
                                                    // with early booking and bonus Innerhalb and zero
                                                    // days. The maximum offset is set to 0.
                                                    if (bHotDeal == true || bFruehbucher == true || bBonus == true)
                                                    {
                                                        if ((bHotDeal == false || (bHotDeal == true && HotDeal_Temp.enumGueltigkeit == HotDeal.EnumGueltigkeit.AmAnkunftstag))
                                                            & (bFruehbucher == false || (bFruehbucher == true && FruehbucherLastMinute_Temp.enumFrist == Fruehbucher_LastMinute.EnumFrist.Innerhalb && FruehbucherLastMinute_Temp.iFristTage == 0))
                                                            & (bBonus == false || (bBonus == true && Bonus_Temp.enumFrist == Bonus.EnumFrist.Innerhalb && Bonus_Temp.iVBuchFrist == 0)))
                                                        {
                                                            bInformieren = true;
                                                            iRestrictionMaxAdvBookingOffset = 0;
                                                        }
                                                    }

                                                    // Pattern three: hot deal Immer, with early booking
                                                    // and bonus Innerhalb. The maximum offset is raised
                                                    // to the early-booking iFristTage, then lowered to
                                                    // the bonus iVBuchFrist if that is smaller. For
                                                    // example, 14 and 7 give 7, and early booking 14
                                                    // alone gives 14.
                                                    if (bHotDeal == true || bFruehbucher == true || bBonus == true)
                                                    {
                                                        if ((bHotDeal == false || (bHotDeal == true && HotDeal_Temp.enumGueltigkeit == HotDeal.EnumGueltigkeit.Immer))
                                                            & (bFruehbucher == false || (bFruehbucher == true && FruehbucherLastMinute_Temp.enumFrist == Fruehbucher_LastMinute.EnumFrist.Innerhalb))
                                                            & (bBonus == false || (bBonus == true && Bonus_Temp.enumFrist == Bonus.EnumFrist.Innerhalb)))
                                                        {
                                                            bInformieren = true;
                                                            if (bFruehbucher == true && FruehbucherLastMinute_Temp.iFristTage > iRestrictionMaxAdvBookingOffset)
                                                            {
                                                                iRestrictionMaxAdvBookingOffset = FruehbucherLastMinute_Temp.iFristTage;
                                                            }
                                                            if (bBonus == true && Bonus_Temp.iVBuchFrist < iRestrictionMaxAdvBookingOffset)
                                                            {
                                                                iRestrictionMaxAdvBookingOffset = Bonus_Temp.iVBuchFrist;
                                                            }
                                                        }
                                                    }

                                                    // Pattern four: hot deal Immer, with early booking
                                                    // and bonus Ausserhalb. It raises the minimum offset
                                                    // like pattern one but ignores the hot deal's
                                                    // iVorAnkunft. Several patterns can match one
                                                    // combination, and their effects add up.
                                                    if (bHotDeal == true || bFruehbucher == true || bBonus == true)
                                                    {
                                                        if ((bHotDeal == false || (bHotDeal == true && HotDeal_Temp.enumGueltigkeit == HotDeal.EnumGueltigkeit.Immer))
                                                            & (bFruehbucher == false || (bFruehbucher == true && FruehbucherLastMinute_Temp.enumFrist == Fruehbucher_LastMinute.EnumFrist.Ausserhalb))
                                                            & (bBonus == false || (bBonus == true && Bonus_Temp.enumFrist == Bonus.EnumFrist.Ausserhalb)))
                                                        {
                                                            bInformieren = true;
                                                            if (bFruehbucher == true && FruehbucherLastMinute_Temp.iFristTage > iRestrictionMinAdvBookingOffset)
                                                            {
                                                                iRestrictionMinAdvBookingOffset = FruehbucherLastMinute_Temp.iFristTage;
                                                            }
                                                            if (bBonus == true && Bonus_Temp.iVBuchFrist > iRestrictionMinAdvBookingOffset)
                                                            {
                                                                iRestrictionMinAdvBookingOffset = Bonus_Temp.iVBuchFrist;
                                                            }
                                                        }
                                                    }

                                                    // A hot deal, early-booking or bonus combination
                                                    // that matched no pattern is still sent, but with
                                                    // Close for its whole span.
                                                    if (bInformieren == false)
                                                    {
                                                        iVerkaufsstatus = 0;
                                                    }

                                                    // Each flagged offer needs both its L_Z and L_P
                                                    // lists and, below, an L_Z record for iJahr;
                                                    // otherwise nothing is sent.
                                                    if (bHotDeal == false || (bHotDeal == true && HotDeal_Temp.L_Z != null && HotDeal_Temp.L_P != null))
                                                    {
                                                        if (bFruehbucher == false || (bFruehbucher == true && FruehbucherLastMinute_Temp.L_Z != null && FruehbucherLastMinute_Temp.L_P != null))
                                                        {
                                                            if (bBonus == false || (bBonus == true && Bonus_Temp.L_Z != null && Bonus_Temp.L_P != null))
                                                            {
                                                                if (bKurzzeit == false || (bKurzzeit == true && Kurzzeit_Temp.L_Z != null && Kurzzeit_Temp.L_P != null))
                                                                {
                                                                    Zulassen Zulassen_HotDeal = null;
                                                                    Zulassen Zulassen_Fruehbucher = null;
                                                                    Zulassen Zulassen_Bonus = null;
                                                                    Zulassen Zulassen_Kurzzeit = null;
                                                                    if (bHotDeal == true)
                                                                    {
                                                                        // Permission records are kept per year, so an offer
                                                                        // without a record for iJahr is not sent for that
                                                                        // year at all.
                                                                        Zulassen_HotDeal = HotDeal_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr);
                                                                    }
                                                                    if (bFruehbucher == true)
                                                                    {
                                                                        Zulassen_Fruehbucher = FruehbucherLastMinute_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr);
                                                                    }
                                                                    if (bBonus == true)
                                                                    {
                                                                        Zulassen_Bonus = Bonus_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr);
                                                                    }
                                                                    if (bKurzzeit == true)
                                                                    {
                                                                        Zulassen_Kurzzeit = Kurzzeit_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr);
                                                                    }
                                                                    if ((bHotDeal == false || (bHotDeal == true && Zulassen_HotDeal != null)) &&
                                                                        (bFruehbucher == false || (bFruehbucher == true && Zulassen_Fruehbucher != null)) &&
                                                                        (bBonus == false || (bBonus == true && Zulassen_Bonus != null)) &&
                                                                        (bKurzzeit == false || (bKurzzeit == true && Zulassen_Kurzzeit != null)))
                                                                    {
                                                                        if ((bHotDeal == false || (bHotDeal == true && Zulassen_HotDeal.L_A != null)) &&
                                                                            (bFruehbucher == false || (bFruehbucher == true && Zulassen_Fruehbucher != null)) &&
                                                                            (bBonus == false || (bBonus == true && Zulassen_Bonus != null)) &&
                                                                            (bKurzzeit == false || (bKurzzeit == true && Zulassen_Kurzzeit != null)))
                                                                        {
                                                                            // Short stays that can raise the minimum stay on a
                                                                            // day. By default these are the active ones marked
                                                                            // bTagespreis. For hot-deal rates they are replaced
                                                                            // by those marked bHotDeal, and for early-booking
                                                                            // rates by those marked bFruehbucher; when both
                                                                            // flags are set, the early-booking selection is
                                                                            // kept.
                                                                            List<Kurzzeit> List_Kurzzeit_Temp = List_Kurzzeit.FindAll(o => o.bAktiv == true && o.bTagespreis == true);
                                                                            if (bHotDeal == true)
                                                                            {
                                                                                List_Kurzzeit_Temp = List_Kurzzeit.FindAll(o => o.bAktiv == true && o.bHotDeal == true);
                                                                            }
                                                                            if (bFruehbucher == true)
                                                                            {
                                                                                List_Kurzzeit_Temp = List_Kurzzeit.FindAll(o => o.bAktiv == true && o.bFruehbucher == true);
                                                                            }

                                                                            // Run-length state. ZulassenNaechsteWoche_Start is
                                                                            // the first day of the open range, and the ErsterTag
                                                                            // variables hold that day's values. The
                                                                            // NaechsteWoche variables hold the day being
                                                                            // examined. A range is written only when the two
                                                                            // differ or the year ends.
                                                                            var ZulassenNaechsteWoche_Start = DateTime_Start;
                                                                            int iMindestaufenthaltNaechsteWoche = 1;
                                                                            int iMindestaufenthaltErsterTag = 1;
                                                                            int iMaximalaufenthaltNaechsteWoche = 0;
                                                                            int iMaximalaufenthaltErsterTag = 0;
                                                                            bool bGesperrterAnreisetagNaechsteWoche = false;
                                                                            bool bGesperrterAnreisetagErsterTag = false;
                                                                            bool bGesperrterAbreisetagNaechsteWoche = false;
                                                                            bool bGesperrterAbreisetagErsterTag = false;
                                                                            int iVerkaufsstatusErsterTag = iVerkaufsstatus;
                                                                            // Example: the span starts on the 10th, with minimum
                                                                            // stay 2 up to the 12th and 3 from the 13th. On the
                                                                            // 13th the values differ, so a range from the 10th
                                                                            // to the 12th with Time 2 is written and a new range
                                                                            // starts on the 13th. On 31 December the last range,
                                                                            // 13th to 31 December with Time 3, is written.
                                                                            for (DateTime DateTime_Temp = DateTime_Start.Date; DateTime_Temp <= DateTime_Ende.Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                                                            {
                                                                                // Per-day reset: sale status and maximum stay
                                                                                // restart from the rate's values each day, and the
                                                                                // restriction type is reset from the hotel's
                                                                                // minimum-stay validity.
                                                                                var iVerkaufsstatus_Temp = iVerkaufsstatus;
                                                                                iMaximalaufenthaltNaechsteWoche = 0;
                                                                                string sRestrictionType = "SetMinLOS";
                                                                                if (MindestaufenthaltGueltigkeit == Admin.Zusatzoptionen.Mindestaufenthalt.EnumGueltigkeit.Zeitraum)
                                                                                {
                                                                                    sRestrictionType = "SetForwardMinStay";
                                                                                }

                                                                                // For rates without a short stay, the first listed
                                                                                // short stay that is active for this category and
                                                                                // has an active date entry for this day in iJahr is
                                                                                // picked. The parameter Kurzzeit_Temp is reused to
                                                                                // hold it and is null on days without one.
                                                                                if (bKurzzeit == false)
                                                                                {
                                                                                    List_Kurzzeit_Temp = List_Kurzzeit_Temp.FindAll(o => o.L_K != null && o.L_K.FirstOrDefault(p => p.KId == Kategorie_Temp.Id && p.bAktiv == true) != null);
                                                                                    Kurzzeit_Temp = List_Kurzzeit_Temp.FirstOrDefault(o => o.L_Z != null && o.L_Z.FirstOrDefault(p => p.iJahr == iJahr && p.L_A != null && p.L_A.FirstOrDefault(l => l.Datum.Date == DateTime_Temp.Date && l.bAktiv == true) != null) != null);
                                                                                }

                                                                                // Per-day entries from each flagged offer's year
                                                                                // record. A day missing from any of them is skipped
                                                                                // entirely, leaving the open range unchanged.
                                                                                Aktiv Aktiv_HotDealDatum_Temp = null;
                                                                                Aktiv Aktiv_FruehbucherDatum_Temp = null;
                                                                                Aktiv Aktiv_BonusDatum_Temp = null;
                                                                                Aktiv Aktiv_KurzzeitDatum_Temp = null;
                                                                                if (bHotDeal == true)
                                                                                {
                                                                                    Aktiv_HotDealDatum_Temp = Zulassen_HotDeal.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                                                }
                                                                                if (bFruehbucher == true)
                                                                                {
                                                                                    Aktiv_FruehbucherDatum_Temp = Zulassen_Fruehbucher.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                                                }
                                                                                if (bBonus == true)
                                                                                {
                                                                                    Aktiv_BonusDatum_Temp = Zulassen_Bonus.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                                                }
                                                                                if (bKurzzeit == true)
                                                                                {
                                                                                    Aktiv_KurzzeitDatum_Temp = Zulassen_Kurzzeit.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                                                }
                                                                                if ((bHotDeal == false || (bHotDeal == true && Aktiv_HotDealDatum_Temp != null)) &&
                                                                                    (bFruehbucher == false || (bFruehbucher == true && Aktiv_FruehbucherDatum_Temp != null)) &&
                                                                                    (bBonus == false || (bBonus == true && Aktiv_BonusDatum_Temp != null)) &&
                                                                                    (bKurzzeit == false || (bKurzzeit == true && Aktiv_KurzzeitDatum_Temp != null)))
                                                                                {
                                                                                    // A date entry whose bAktiv is false closes this day
                                                                                    // only; the rate's overall status is untouched.
                                                                                    if ((bHotDeal == true && Aktiv_HotDealDatum_Temp.bAktiv == false) || (bFruehbucher == true && Aktiv_FruehbucherDatum_Temp.bAktiv == false) || (bBonus == true && Aktiv_BonusDatum_Temp.bAktiv == false) || (bKurzzeit == true && Aktiv_KurzzeitDatum_Temp.bAktiv == false))
                                                                                    {
                                                                                        iVerkaufsstatus_Temp = 0;
                                                                                    }
                                                                                    // The day's minimum stay comes from the category
                                                                                    // data, raised to the early-booking or bonus minimum
                                                                                    // when larger; either raise switches the type to
                                                                                    // SetMinLOS. The bonus maximum is taken here too.
                                                                                    // Without category data, the minimum keeps the
                                                                                    // previous day's value and the offer minimums and
                                                                                    // bonus maximum are not applied.
                                                                                    if (MindestaufenthaltKategorie_Temp != null)
                                                                                    {
                                                                                        iMindestaufenthaltNaechsteWoche = Get_Mindestaufenthalt(MindestaufenthaltKategorie_Temp, DateTime_Temp, sHotelId);
                                                                                        if (bFruehbucher == true && FruehbucherLastMinute_Temp.iMindestaufenthalt > iMindestaufenthaltNaechsteWoche)
                                                                                        {
                                                                                            iMindestaufenthaltNaechsteWoche = FruehbucherLastMinute_Temp.iMindestaufenthalt;
                                                                                            sRestrictionType = "SetMinLOS";
                                                                                        }
                                                                                        if (bBonus == true && Bonus_Temp.iMinAufenthalt > iMindestaufenthaltNaechsteWoche)
                                                                                        {
                                                                                            iMindestaufenthaltNaechsteWoche = Bonus_Temp.iMinAufenthalt;
                                                                                            sRestrictionType = "SetMinLOS";
                                                                                        }
                                                                                        if (bBonus == true)
                                                                                        {
                                                                                            iMaximalaufenthaltNaechsteWoche = Bonus_Temp.iMaxAufenthalt;
                                                                                        }
                                                                                    }
                                                                                    // Blocked arrival and departure flags for the day.
                                                                                    // They keep the previous day's value when the
                                                                                    // category has no such data, because they are not
                                                                                    // reset per day.
                                                                                    if (AnreisetageKategorie_Temp != null)
                                                                                    {
                                                                                        bGesperrterAnreisetagNaechsteWoche = Get_GesperrterAnreisetag(AnreisetageKategorie_Temp, DateTime_Temp, sHotelId);
                                                                                    }
                                                                                    if (AbreisetageKategorie_Temp != null)
                                                                                    {
                                                                                        bGesperrterAbreisetagNaechsteWoche = Get_GesperrterAbreisetag(AbreisetageKategorie_Temp, DateTime_Temp, sHotelId);
                                                                                    }
                                                                                    // Short-stay rate: a minimum stay above the short
                                                                                    // stay's nights closes the day and sends 0 nights;
                                                                                    // otherwise the maximum stay is raised to the
                                                                                    // nights. Example: 3 nights, minimum 2 and no bonus
                                                                                    // maximum give maximum 3, while minimum 4 gives
                                                                                    // Close with minimum 0.
                                                                                    if (bKurzzeit == true && Kurzzeit_Temp != null)
                                                                                    {
                                                                                        if (iMindestaufenthaltNaechsteWoche > Kurzzeit_Temp.iAnzahlNaechte)
                                                                                        {
                                                                                            iVerkaufsstatus_Temp = 0;
                                                                                            iMindestaufenthaltNaechsteWoche = 0;
                                                                                        }
                                                                                        else if (Kurzzeit_Temp.iAnzahlNaechte > iMaximalaufenthaltNaechsteWoche)
                                                                                        {
                                                                                            iMaximalaufenthaltNaechsteWoche = Kurzzeit_Temp.iAnzahlNaechte;
                                                                                        }
                                                                                    }
                                                                                    else if (bKurzzeit == false && Kurzzeit_Temp != null && (Kurzzeit_Temp.iAnzahlNaechte + 1) > iMindestaufenthaltNaechsteWoche)
                                                                                    {
                                                                                        // Other rates on a day with an active short stay get
                                                                                        // a minimum of its nights plus one. A 2-night short
                                                                                        // stay lifts a minimum of 1 to 3 and switches the
                                                                                        // type to SetMinLOS.
                                                                                        iMindestaufenthaltNaechsteWoche = Kurzzeit_Temp.iAnzahlNaechte + 1;
                                                                                        sRestrictionType = "SetMinLOS";
                                                                                    }

                                                                                    // On the span's first day the range values are taken
                                                                                    // from that day, so the comparison below cannot fire
                                                                                    // and no range is written for it yet.
                                                                                    if (DateTime_Temp.Date == DateTime_Start.Date)
                                                                                    {
                                                                                        iMindestaufenthaltErsterTag = iMindestaufenthaltNaechsteWoche;
                                                                                        iMaximalaufenthaltErsterTag = iMaximalaufenthaltNaechsteWoche;
                                                                                        bGesperrterAnreisetagErsterTag = bGesperrterAnreisetagNaechsteWoche;
                                                                                        bGesperrterAbreisetagErsterTag = bGesperrterAbreisetagNaechsteWoche;
                                                                                        iVerkaufsstatusErsterTag = iVerkaufsstatus_Temp;
                                                                                    }

                                                                                    // Any change in minimum, maximum, sale status,
                                                                                    // blocked arrival or blocked departure ends the open
                                                                                    // range on the previous day.
                                                                                    if (iMindestaufenthaltNaechsteWoche != iMindestaufenthaltErsterTag || iMaximalaufenthaltNaechsteWoche != iMaximalaufenthaltErsterTag || iVerkaufsstatusErsterTag != iVerkaufsstatus_Temp || bGesperrterAnreisetagNaechsteWoche != bGesperrterAnreisetagErsterTag || bGesperrterAbreisetagNaechsteWoche != bGesperrterAbreisetagErsterTag)
                                                                                    {
                                                                                        string sVerkaufsstatus = "Open";
                                                                                        string sRestriktion = "Arrival";
                                                                                        // Only one status is sent per range, in this order:
                                                                                        // closed sale, then blocked arrival (Close with
                                                                                        // Arrival), then blocked departure (Close with
                                                                                        // Departure). When arrival and departure are both
                                                                                        // blocked, only the arrival block is sent.
                                                                                        if (iVerkaufsstatusErsterTag == 0)
                                                                                        {
                                                                                            sVerkaufsstatus = "Close";
                                                                                        }
                                                                                        else if (bGesperrterAnreisetagErsterTag == true)
                                                                                        {
                                                                                            sVerkaufsstatus = "Close";
                                                                                        }
                                                                                        else if (bGesperrterAbreisetagErsterTag == true)
                                                                                        {
                                                                                            sVerkaufsstatus = "Close";
                                                                                            sRestriktion = "Departure";
                                                                                        }

                                                                                        // Each range carries two LengthOfStay entries: the
                                                                                        // minimum under sRestrictionType and the maximum as
                                                                                        // SetMaxLOS. A maximum of 0 is sent as 0 as well.
                                                                                        OTA_HotelAvailNotifRQ.AvailStatusMessage AvailStatusMessage_Temp = new OTA_HotelAvailNotifRQ.AvailStatusMessage()
                                                                                        {
                                                                                            LengthsOfStay = new List<OTA_HotelAvailNotifRQ.LengthOfStay>()
                                                                                        {
                                                                                            new OTA_HotelAvailNotifRQ.LengthOfStay()
                                                                                            {
                                                                                                Time = iMindestaufenthaltErsterTag.ToString(),
                                                                                                TimeUnit = "Day",
                                                                                                MinMaxMessageType = sRestrictionType
                                                                                            },
                                                                                            new OTA_HotelAvailNotifRQ.LengthOfStay()
                                                                                            {
                                                                                                Time = iMaximalaufenthaltErsterTag.ToString(),
                                                                                                TimeUnit = "Day",
                                                                                                MinMaxMessageType = "SetMaxLOS"
                                                                                            },
                                                                                        },
                                                                                            RestrictionStatus = new OTA_HotelAvailNotifRQ.RestrictionStatus()
                                                                                            {
                                                                                                Status = sVerkaufsstatus,
                                                                                                Restriction = sRestriktion
                                                                                            }

                                                                                        };
                                                                                        // Offsets still at -1 are left off the message.
                                                                                        if (iRestrictionMinAdvBookingOffset != -1)
                                                                                        {
                                                                                            AvailStatusMessage_Temp.RestrictionStatus.MinAdvancedBookingOffset = iRestrictionMinAdvBookingOffset.ToString();
                                                                                        }
                                                                                        if (iRestrictionMaxAdvBookingOffset != -1)
                                                                                        {
                                                                                            AvailStatusMessage_Temp.RestrictionStatus.MaxAdvancedBookingOffset = iRestrictionMaxAdvBookingOffset.ToString();
                                                                                        }

                                                                                        // The range ends on the day before the current one,
                                                                                        // because the current day opens the next range.
                                                                                        AvailStatusMessage_Temp.StatusApplicationControl = new OTA_HotelAvailNotifRQ.StatusApplicationControl()
                                                                                        {
                                                                                            Start = ZulassenNaechsteWoche_Start.Date.ToString("yyyy-MM-dd"),
                                                                                            End = DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date.ToString("yyyy-MM-dd"),
                                                                                            InvTypeCode = Kategorie_Temp.Id.ToString(),
                                                                                            RatePlanCode = sMapping
                                                                                        };
                                                                                        Restriktionen_Temp.AvailStatusMessages.AvailStatusMessage.Add(AvailStatusMessage_Temp);

                                                                                        // The current day becomes the start of the next
                                                                                        // range, and its values become the range values.
                                                                                        ZulassenNaechsteWoche_Start = DateTime_Temp;
                                                                                        iMindestaufenthaltErsterTag = iMindestaufenthaltNaechsteWoche;
                                                                                        iMaximalaufenthaltErsterTag = iMaximalaufenthaltNaechsteWoche;
                                                                                        bGesperrterAnreisetagErsterTag = bGesperrterAnreisetagNaechsteWoche;
                                                                                        bGesperrterAbreisetagErsterTag = bGesperrterAbreisetagNaechsteWoche;
                                                                                        iVerkaufsstatusErsterTag = iVerkaufsstatus_Temp;
                                                                                    }

                                                                                    // Writes the closing range, up to and including 31
                                                                                    // December of iJahr. When the values change on 31
                                                                                    // December itself, the branch above first writes the
                                                                                    // range to 30 December, and this one then writes 31
                                                                                    // December alone. It runs only if 31 December passes
                                                                                    // the per-date lookup above.
                                                                                    if (DateTime_Temp.Date == new DateTime(iJahr, 12, 31).Date)
                                                                                    {
                                                                                        string sVerkaufsstatus = "Open";
                                                                                        string sRestriktion = "Arrival";
                                                                                        if (iVerkaufsstatusErsterTag == 0)
                                                                                        {
                                                                                            sVerkaufsstatus = "Close";
                                                                                        }
                                                                                        else if (bGesperrterAnreisetagErsterTag == true)
                                                                                        {
                                                                                            sVerkaufsstatus = "Close";
                                                                                        }
                                                                                        else if (bGesperrterAbreisetagErsterTag == true)
                                                                                        {
                                                                                            sVerkaufsstatus = "Close";
                                                                                            sRestriktion = "Departure";
                                                                                        }

                                                                                        OTA_HotelAvailNotifRQ.AvailStatusMessage AvailStatusMessage_Temp = new OTA_HotelAvailNotifRQ.AvailStatusMessage()
                                                                                        {
                                                                                            LengthsOfStay = new List<OTA_HotelAvailNotifRQ.LengthOfStay>()
                                                                                        {
                                                                                            new OTA_HotelAvailNotifRQ.LengthOfStay()
                                                                                            {
                                                                                                Time = iMindestaufenthaltErsterTag.ToString(),
                                                                                                TimeUnit = "Day",
                                                                                                MinMaxMessageType = sRestrictionType
                                                                                            },
                                                                                            new OTA_HotelAvailNotifRQ.LengthOfStay()
                                                                                            {
                                                                                                Time = iMaximalaufenthaltErsterTag.ToString(),
                                                                                                TimeUnit = "Day",
                                                                                                MinMaxMessageType = "SetMaxLOS"
                                                                                            },
                                                                                        },
                                                                                            RestrictionStatus = new OTA_HotelAvailNotifRQ.RestrictionStatus()
                                                                                            {
                                                                                                Status = sVerkaufsstatus,
                                                                                                Restriction = sRestriktion
                                                                                            }
                                                                                        };
                                                                                        if (iRestrictionMinAdvBookingOffset != -1)
                                                                                        {
                                                                                            AvailStatusMessage_Temp.RestrictionStatus.MinAdvancedBookingOffset = iRestrictionMinAdvBookingOffset.ToString();
                                                                                        }
                                                                                        if (iRestrictionMaxAdvBookingOffset != -1)
                                                                                        {
                                                                                            AvailStatusMessage_Temp.RestrictionStatus.MaxAdvancedBookingOffset = iRestrictionMaxAdvBookingOffset.ToString();
                                                                                        }

                                                                                        // Unlike the change branch, End is the current day
                                                                                        // itself.
                                                                                        AvailStatusMessage_Temp.StatusApplicationControl = new OTA_HotelAvailNotifRQ.StatusApplicationControl()
                                                                                        {
                                                                                            Start = ZulassenNaechsteWoche_Start.Date.ToString("yyyy-MM-dd"),
                                                                                            End = DateTime_Temp.Date.ToString("yyyy-MM-dd"),
                                                                                            InvTypeCode = Kategorie_Temp.Id.ToString(),
                                                                                            RatePlanCode = sMapping
                                                                                        };
                                                                                        Restriktionen_Temp.AvailStatusMessages.AvailStatusMessage.Add(AvailStatusMessage_Temp);

                                                                                        ZulassenNaechsteWoche_Start = DateTime_Temp;
                                                                                        iMindestaufenthaltErsterTag = iMindestaufenthaltNaechsteWoche;
                                                                                        iMaximalaufenthaltErsterTag = iMaximalaufenthaltNaechsteWoche;
                                                                                        bGesperrterAnreisetagErsterTag = bGesperrterAnreisetagNaechsteWoche;
                                                                                        bGesperrterAbreisetagErsterTag = bGesperrterAbreisetagNaechsteWoche;
                                                                                        iVerkaufsstatusErsterTag = iVerkaufsstatus_Temp;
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
                                    }
                                }
                            }
                        }
                    }
                }

                // One POST for all ranges of this combination. Unlike the change methods nothing
                // is marked afterwards; a reply without SUCCESS only leads to a support e-mail,
                // unless it reports an internal message processing error.
                if (Restriktionen_Temp.AvailStatusMessages.AvailStatusMessage.Count > 0)
                {
                    XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelAvailNotifRQ.Restriktionen));
                    string sRequest = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, Restriktionen_Temp, null, "UTF-8");
                    Functions_Temp.Write_ProtokollWebservice("Connect", sRequest, "OTA_HotelAvailNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_avail_notif Request", sHotelId, "Google", null, null);
                    string sAntwort = Functions_Temp.Send_Request("https://www.google.com/travel/hotels/uploads/ota/hotel_avail_notif", sRequest, "", "", "application/xml", false, null, "POST", "", null, false, "");
                    Functions_Temp.Write_ProtokollWebservice("Connect", sAntwort, "OTA_HotelAvailNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_avail_notif Response", sHotelId, "Google", null, null);
                    if (sAntwort.ToUpper().ToString().Contains("SUCCESS") == false)
                    {
                        if (sAntwort.ToUpper().ToString().Contains("INTERNAL MESSAGE PROCESSING ERROR") == false)
                        {
                            Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequest, sAntwort, "Google", "");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and e-mailed, not rethrown, so Send_DatenKomplett carries
                // on with its next combination.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
    }
}
