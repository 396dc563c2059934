/*
 * Builds one rate update for a single room category and a single remote rate plan, then sends it
 * over HTTP. Send_Rate first picks the remote rate code from the combination of add-on options in
 * play: board, hot deal, early booking/last minute, bonus and short stay. It then checks that
 * every option in use has the category, yearly approval and price data it needs. Next it walks day
 * by day from DateTime_Start to DateTime_Ende, computing adult prices for one to four guests, two
 * child prices, stay limits, cta/ctd flags and rooms offered, and merges consecutive identical
 * days into one rate-plan entry. The single room holding these entries is serialized to JSON,
 * logged, sent with PUT, logged again and reported to support when the answer is not "true"; every
 * helper call goes through one Functions instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Collections.Specialized;
using IxneDex.BusinessLayer.Admin;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Rabatte;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Schnittstellen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;

namespace IxneDex.BusinessLayer.Connect.Portal.MyHotelShop
{
    using IxneDex = global::IxneDex;
    public partial class UpdateRateFunctions
    {
        /// <summary>
        /// Sends the rates of Kategorie_Temp, mapped to the remote room by Mapping_Kategorie, for
        /// the days DateTime_Start through DateTime_Ende, reading yearly data for iJahr. Each
        /// b-flag says whether its option object takes part in this rate. When a flag is true, that
        /// object and its lists are dereferenced in many places without further null checks, so a
        /// caller must pass a usable object for every flag it sets. The one exception is
        /// Kurzzeit_Temp, which the day loop replaces on every day when bKurzzeit is false.
        /// </summary>
        private void Send_Rate(string sHotelId, IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.Myhotelshop Myhotelshop_Temp, IxneDex.BusinessLayer.Admin.Schnittstellen.Mapping Mapping_Kategorie, IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie Kategorie_Temp, DateTime DateTime_Start, DateTime DateTime_Ende, int iJahr, IxneDex.BusinessLayer.Admin.Preise.Preise Preise_ListPreise, IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kurzzeit Kurzzeit_Temp, IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltKategorie MindestaufenthaltKategorie_Temp, IxneDex.BusinessLayer.Admin.Zusatzoptionen.AnreisetageKategorie AnreisetageKategorie_Temp, IxneDex.BusinessLayer.Admin.Zusatzoptionen.AbreisetageKategorie AbreisetageKategorie_Temp, int iVorausbuchungsfrist, IxneDex.BusinessLayer.Admin.Rabatte.HotDeal HotDeal_Temp, IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDaten Verpflegung_Temp, IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.Preisliste Preisliste_Verpflegungen, IxneDex.BusinessLayer.Admin.Rabatte.Fruehbucher_LastMinute FruehbucherLastMinute_Temp, IxneDex.BusinessLayer.Admin.Rabatte.Bonus Bonus_Temp, bool bVerpflegung, bool bHotDeal, bool bFruehbucher, bool bBonus, bool bKurzzeit, List<IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kurzzeit> List_Kurzzeit)
        {
            // One helper instance serves the whole call: integer checks, date formatting, JSON
            // serialization, the HTTP request and all protocol and error logging go through j. It
            // is created before the try because the catch block also needs it to record failures.
            Functions j = new Functions();

            // Everything below runs inside this try, so any failure ends the method with a
            // protocol entry and an e-mail instead of propagating to the caller. Such a failure
            // can be a list entry that is dereferenced while missing, a failed number conversion
            // or an error during sending.
            try
            {
                // Guid.Empty marks an option that does not take part in this rate. The five ids
                // are later matched as one complete tuple against the mapping list, so every
                // unused option must stay Empty for the lookup to find the mapping made for
                // exactly this combination.
                Guid VerpflegungId = Guid.Empty;
                Guid HotDealId = Guid.Empty;
                Guid FruehbucherId = Guid.Empty;
                Guid BonusId = Guid.Empty;
                Guid KurzzeitId = Guid.Empty;

                // The single & evaluates both operands without short-circuiting, which does no
                // harm here because neither side dereferences anything. The id is copied only when
                // the object exists and its flag is set, so an object passed with its flag false
                // still counts as unused for the mapping.
                if (Verpflegung_Temp != null & bVerpflegung)
                {
                    VerpflegungId = Verpflegung_Temp.Id;
                }

                if (HotDeal_Temp != null & bHotDeal)
                {
                    HotDealId = HotDeal_Temp.Id;
                }

                if (FruehbucherLastMinute_Temp != null & bFruehbucher)
                {
                    FruehbucherId = FruehbucherLastMinute_Temp.Id;
                }

                // The bonus follows the same rule: a bonus object passed in while bBonus is false
                // leaves BonusId at Guid.Empty.
                if (Bonus_Temp != null & bBonus)
                {
                    BonusId = Bonus_Temp.Id;
                }

                // The short-stay id enters the mapping key only when bKurzzeit is true. When it is
                // false, Kurzzeit_Temp is still used further down, but only to raise the minimum
                // stay, never to choose the rate code.
                if (Kurzzeit_Temp != null & bKurzzeit)
                {
                    KurzzeitId = Kurzzeit_Temp.Id;
                }

                // This is the fallback rate code. It is used unchanged when no option takes part,
                // and also when options take part but no mapping matches their exact combination.
                string sRateId = Myhotelshop_Temp.sRateCodeStandard;

                // The mapping lookup is needed only when at least one option takes part; a rate
                // with no options always goes out under the standard code. The | operators are
                // harmless here because all operands are plain booleans.
                if (bVerpflegung | bHotDeal | bFruehbucher | bBonus | bKurzzeit)
                {
                    // Looks for the mapping whose five option ids all equal the ones collected
                    // above. Example: with only bHotDeal set, a match needs HdId equal to the hot
                    // deal's id while VId, FId, BId and KzId are all Guid.Empty, so a mapping that
                    // also names a board option does not match. If several mappings share the same
                    // tuple, the first one in L_MHS wins.
                    Mapping Mapping_Temp = Myhotelshop_Temp.L_MHS.FirstOrDefault(o => o.VId == VerpflegungId && o.HdId == HotDealId && o.FId == FruehbucherId && o.BId == BonusId && o.KzId == KurzzeitId);

                    // Without a match, the standard code from above stays in effect. An option
                    // combination that has no mapping is therefore sent under the standard rate
                    // plan id, not skipped.
                    if (Mapping_Temp != null)
                    {
                        // sMapSys of the matched mapping becomes the remote rate plan id that
                        // every entry of this request carries.
                        sRateId = Mapping_Temp.sMapSys;
                    }
                }

                // The remote room id and the rate id must both be non-blank and pass
                // j.Check_Integer, because both are later turned into numbers with Convert.ToInt32
                // for room_id and rate_plan_id. If either check fails, the method does nothing at
                // all: it sends no request and writes no log entry or e-mail.
                if (Mapping_Kategorie != null && !string.IsNullOrWhiteSpace(Mapping_Kategorie.sMapSys) && j.Check_Integer(Mapping_Kategorie.sMapSys) && !string.IsNullOrWhiteSpace(sRateId) && j.Check_Integer(sRateId))
                {
                    // Hot deals and early-booking options are handled only with the Standard price
                    // kind, and bonuses only with Standard or BetragProTag; any other kind ends
                    // the method without sending. The formulas further down rely on these kinds:
                    // hot deal and early-booking values are applied as percentages, a BetragProTag
                    // bonus as an amount per day and a Standard bonus as a percentage.
                    if (!bHotDeal || (bHotDeal && HotDeal_Temp.enumPreisart == HotDeal.EnumPreisart.Standard))
                    {
                        if (!bFruehbucher || (bFruehbucher && FruehbucherLastMinute_Temp.enumPreisart == Fruehbucher_LastMinute.EnumPreisart.Standard))
                        {
                            if (!bBonus || (bBonus && (Bonus_Temp.enumPreisart == Bonus.EnumPreisart.BetragProTag || Bonus_Temp.enumPreisart == Bonus.EnumPreisart.Standard)))
                            {
                                // Every option in use needs its per-category list L_K, because the
                                // next step searches that list for this category. The nested
                                // checks stop before a null list would be dereferenced, and a
                                // missing list means nothing is sent.
                                if (!bHotDeal || (bHotDeal && HotDeal_Temp.L_K != null))
                                {
                                    if (!bFruehbucher || (bFruehbucher && FruehbucherLastMinute_Temp.L_K != null))
                                    {
                                        if (!bBonus || (bBonus && Bonus_Temp.L_K != null))
                                        {
                                            if (!bKurzzeit || (bKurzzeit && Kurzzeit_Temp.L_K != null))
                                            {
                                                // These hold the settings of each option for this
                                                // category and stay null for options not in use.
                                                Kategorie Kategorie_HotDeal = null;
                                                Kategorie Kategorie_Fruehbucher = null;
                                                Kategorie Kategorie_Bonus = null;
                                                Kategorie Kategorie_Kurzzeit = null;

                                                if (bHotDeal)
                                                {
                                                    // Entries are matched by KId against the category's
                                                    // Id. FirstOrDefault returns null when the option is
                                                    // not set up for this category, and the checks below
                                                    // turn that into a silent skip of the whole
                                                    // category.
                                                    Kategorie_HotDeal = HotDeal_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                }

                                                if (bFruehbucher)
                                                {
                                                    Kategorie_Fruehbucher = FruehbucherLastMinute_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                }

                                                if (bBonus)
                                                {
                                                    Kategorie_Bonus = Bonus_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                }

                                                if (bKurzzeit)
                                                {
                                                    // The short-stay option's category entry is looked
                                                    // up only for a short-stay rate; for other rates
                                                    // Kurzzeit_Temp plays no part in these gates.
                                                    Kategorie_Kurzzeit = Kurzzeit_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                }

                                                // An option that is switched on but has no entry for
                                                // this category means nothing is sent for it. This
                                                // is checked per option in the order hot deal, early
                                                // booking, bonus, short stay.
                                                if (!bHotDeal || (bHotDeal && Kategorie_HotDeal != null))
                                                {
                                                    if (!bFruehbucher || (bFruehbucher && Kategorie_Fruehbucher != null))
                                                    {
                                                        if (!bBonus || (bBonus && Kategorie_Bonus != null))
                                                        {
                                                            if (!bKurzzeit || (bKurzzeit && Kategorie_Kurzzeit != null))
                                                            {
                                                                // This is the number of rooms offered on each day
                                                                // while the rate is open. Later steps lower it to 0
                                                                // to close the rate rather than skip it, so closed
                                                                // periods are still transmitted together with their
                                                                // prices and stay rules.
                                                                int iAnzahlZimmer = 99;

                                                                // If any option in use is switched off as a whole,
                                                                // every day of the period is sent with zero rooms.
                                                                if ((bHotDeal && HotDeal_Temp.bAktiv == false) || (bFruehbucher && FruehbucherLastMinute_Temp.bAktiv == false) || (bBonus && Bonus_Temp.bAktiv == false) || (bKurzzeit && Kurzzeit_Temp != null && Kurzzeit_Temp.bAktiv == false))
                                                                {
                                                                    iAnzahlZimmer = 0;
                                                                }

                                                                // The same rule applies one level down: an option
                                                                // that is active overall but switched off for this
                                                                // particular category also closes the rate for the
                                                                // whole period. The category entries read here were
                                                                // proven non-null by the checks above.
                                                                if ((bHotDeal && Kategorie_HotDeal.bAktiv == false) || (bFruehbucher && Kategorie_Fruehbucher.bAktiv == false) || (bBonus && Kategorie_Bonus.bAktiv == false) || (bKurzzeit && Kurzzeit_Temp != null && Kategorie_Kurzzeit.bAktiv == false))
                                                                {
                                                                    iAnzahlZimmer = 0;
                                                                }

                                                                // The next four blocks decide whether the
                                                                // booking-window settings of hot deal, early booking
                                                                // and bonus fit one of the patterns below.
                                                                // bLastMinute_Gefunden records that at least one
                                                                // pattern matched. Several patterns can match the
                                                                // same combination, and their values then
                                                                // accumulate.
                                                                bool bLastMinute_Gefunden = false;
                                                                // This is the booking cut-off in days, sent as
                                                                // cut_off_days. The value -1 means not set, and the
                                                                // field is then left off the entries.
                                                                int iVBuchFrist_Hoechster_Wert = -1;
                                                                // This is the last-minute window in days, sent as
                                                                // last_min_booking_days; -1 again means not set.
                                                                int iVBuchFrist_Niedrigster_Wert = -1;

                                                                // With none of the three window-bearing options in
                                                                // use there is nothing to check, so the rate counts
                                                                // as matched. A rate that uses only board or short
                                                                // stay therefore always passes this stage.
                                                                if (bHotDeal == false && bFruehbucher == false && bBonus == false)
                                                                {
                                                                    bLastMinute_Gefunden = true;
                                                                }

                                                                if (bHotDeal || bFruehbucher || bBonus)
                                                                {
                                                                    // Pattern one: the hot deal is valid VorAnkunft,
                                                                    // early booking has a Standard period and the bonus
                                                                    // has a Standard period. Each condition applies only
                                                                    // to options in use. The largest of their day counts
                                                                    // becomes the cut-off. Example: a hot deal with
                                                                    // iVorAnkunft 14 and a bonus with iVBuchFrist 7 give
                                                                    // 14. Because the start value is -1, the first
                                                                    // non-negative value always replaces it.
                                                                    if ((!bHotDeal || (bHotDeal && HotDeal_Temp.enumGueltigkeit == HotDeal.EnumGueltigkeit.VorAnkunft)) && (!bFruehbucher || (bFruehbucher && FruehbucherLastMinute_Temp.enumFrist == Fruehbucher_LastMinute.EnumFrist.Standard)) && (!bBonus || (bBonus && Bonus_Temp.enumFrist == Bonus.EnumFrist.Standard)))
                                                                    {
                                                                        bLastMinute_Gefunden = true;

                                                                        // The hot deal's iVorAnkunft contributes days only
                                                                        // in this pattern; the fourth pattern uses only the
                                                                        // early-booking and bonus values.
                                                                        if (bHotDeal == true && HotDeal_Temp.iVorAnkunft > iVBuchFrist_Hoechster_Wert)
                                                                        {
                                                                            iVBuchFrist_Hoechster_Wert = HotDeal_Temp.iVorAnkunft;
                                                                        }

                                                                        if (bFruehbucher == true && FruehbucherLastMinute_Temp.iFristTage > iVBuchFrist_Hoechster_Wert)
                                                                        {
                                                                            iVBuchFrist_Hoechster_Wert = FruehbucherLastMinute_Temp.iFristTage;
                                                                        }

                                                                        if (bBonus == true && Bonus_Temp.iVBuchFrist > iVBuchFrist_Hoechster_Wert)
                                                                        {
                                                                            iVBuchFrist_Hoechster_Wert = Bonus_Temp.iVBuchFrist;
                                                                        }
                                                                    }
                                                                }

                                                                if (bHotDeal || bFruehbucher || bBonus)
                                                                {
                                                                    // Pattern two: the hot deal is valid AmAnkunftstag,
                                                                    // while early booking and bonus both have the period
                                                                    // Innerhalb with 0 days. It fixes the last-minute
                                                                    // window at 0. The conditions again apply only to
                                                                    // options in use, so an early-booking option alone
                                                                    // with Innerhalb and 0 days also matches here.
                                                                    if (!bHotDeal || (bHotDeal && HotDeal_Temp.enumGueltigkeit == HotDeal.EnumGueltigkeit.AmAnkunftstag))
                                                                    {
                                                                        if (!bFruehbucher || (bFruehbucher && FruehbucherLastMinute_Temp.enumFrist == Fruehbucher_LastMinute.EnumFrist.Innerhalb && FruehbucherLastMinute_Temp.iFristTage == 0))
                                                                        {
                                                                            if (!bBonus || (bBonus && Bonus_Temp.enumFrist == Bonus.EnumFrist.Innerhalb && Bonus_Temp.iVBuchFrist == 0))
                                                                            {
                                                                                bLastMinute_Gefunden = true;
                                                                                iVBuchFrist_Niedrigster_Wert = 0;
                                                                            }
                                                                        }
                                                                    }
                                                                }

                                                                if (bHotDeal || bFruehbucher || bBonus)
                                                                {
                                                                    // Pattern three: the hot deal has Standard validity,
                                                                    // and early booking and bonus both have the period
                                                                    // Innerhalb. The early-booking day count is taken
                                                                    // first, then a smaller bonus count replaces it.
                                                                    // Example: early booking 3 days and bonus 2 days
                                                                    // first give 3, then 2.
                                                                    if ((!bHotDeal || (bHotDeal && HotDeal_Temp.enumGueltigkeit == HotDeal.EnumGueltigkeit.Standard)) && (!bFruehbucher || (bFruehbucher && FruehbucherLastMinute_Temp.enumFrist == Fruehbucher_LastMinute.EnumFrist.Innerhalb)) && (!bBonus || (bBonus && Bonus_Temp.enumFrist == Bonus.EnumFrist.Innerhalb)))
                                                                    {
                                                                        bLastMinute_Gefunden = true;

                                                                        if (bFruehbucher == true && FruehbucherLastMinute_Temp.iFristTage > iVBuchFrist_Niedrigster_Wert)
                                                                        {
                                                                            iVBuchFrist_Niedrigster_Wert = FruehbucherLastMinute_Temp.iFristTage;
                                                                        }

                                                                        if (bBonus == true && Bonus_Temp.iVBuchFrist < iVBuchFrist_Niedrigster_Wert)
                                                                        {
                                                                            iVBuchFrist_Niedrigster_Wert = Bonus_Temp.iVBuchFrist;
                                                                        }
                                                                    }
                                                                }

                                                                if (bHotDeal || bFruehbucher || bBonus)
                                                                {
                                                                    // Pattern four: the hot deal has Standard validity
                                                                    // and the other two have Standard periods. The
                                                                    // cut-off becomes the larger of the early-booking
                                                                    // and bonus day counts, and any larger value already
                                                                    // set by pattern one is kept.
                                                                    if ((!bHotDeal || (bHotDeal && HotDeal_Temp.enumGueltigkeit == HotDeal.EnumGueltigkeit.Standard)) && (!bFruehbucher || (bFruehbucher && FruehbucherLastMinute_Temp.enumFrist == Fruehbucher_LastMinute.EnumFrist.Standard)) && (!bBonus || (bBonus && Bonus_Temp.enumFrist == Bonus.EnumFrist.Standard)))
                                                                    {
                                                                        bLastMinute_Gefunden = true;

                                                                        if (bFruehbucher == true && FruehbucherLastMinute_Temp.iFristTage > iVBuchFrist_Hoechster_Wert)
                                                                        {
                                                                            iVBuchFrist_Hoechster_Wert = FruehbucherLastMinute_Temp.iFristTage;
                                                                        }

                                                                        if (bBonus == true && Bonus_Temp.iVBuchFrist > iVBuchFrist_Hoechster_Wert)
                                                                        {
                                                                            iVBuchFrist_Hoechster_Wert = Bonus_Temp.iVBuchFrist;
                                                                        }
                                                                    }
                                                                }

                                                                // When no pattern matched, every day is sent with
                                                                // zero rooms instead of the rate being left out. The
                                                                // prices and stay rules are still computed and
                                                                // transmitted.
                                                                if (bLastMinute_Gefunden == false)
                                                                {
                                                                    iAnzahlZimmer = 0;
                                                                }

                                                                // The request carries at most one room, and that
                                                                // room carries the rate-plan entries produced by the
                                                                // day loop.
                                                                UpdateRate.Rootobject Rootobject_Temp = new UpdateRate.Rootobject();

                                                                // room_id comes from the category mapping. Its text
                                                                // already passed j.Check_Integer above, before this
                                                                // conversion.
                                                                UpdateRate.Room Room_Temp = new UpdateRate.Room
                                                                {
                                                                    room_id = Convert.ToInt32(Mapping_Kategorie.sMapSys)
                                                                };

                                                                // This is the second gate, for the data needed to
                                                                // compute prices. Board needs the board price list
                                                                // and its yearly approvals, and every other option
                                                                // in use needs both its yearly approvals L_Z and its
                                                                // price list L_P. If anything is missing, the day
                                                                // loop is skipped, Room_Temp stays empty and nothing
                                                                // is sent.
                                                                if (!bVerpflegung || (bVerpflegung && Preisliste_Verpflegungen != null && Verpflegung_Temp.L_Z != null))
                                                                {
                                                                    if (!bHotDeal || (bHotDeal && HotDeal_Temp.L_Z != null && HotDeal_Temp.L_P != null))
                                                                    {
                                                                        if (!bFruehbucher || (bFruehbucher && FruehbucherLastMinute_Temp.L_Z != null && FruehbucherLastMinute_Temp.L_P != null))
                                                                        {
                                                                            if (!bBonus || (bBonus && Bonus_Temp.L_Z != null && Bonus_Temp.L_P != null))
                                                                            {
                                                                                if (!bKurzzeit || (bKurzzeit && Kurzzeit_Temp.L_Z != null && Kurzzeit_Temp.L_P != null))
                                                                                {
                                                                                    // These are yearly approval records; each one holds
                                                                                    // the per-day on/off list L_A for a single year.
                                                                                    Zulassen Zulassung_Verpflegungen = null;
                                                                                    Zulassen Zulassung_HotDeal = null;
                                                                                    Zulassen Zulassung_Fruehbucher = null;
                                                                                    Zulassen Zulassung_Bonus = null;
                                                                                    Zulassen Zulassung_Kurzzeit = null;

                                                                                    if (bVerpflegung)
                                                                                    {
                                                                                        // Only the record for iJahr counts. A period that
                                                                                        // reaches into another year still reads this year's
                                                                                        // approvals, and dates outside that year find no day
                                                                                        // entry.
                                                                                        Zulassung_Verpflegungen = Verpflegung_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr);
                                                                                    }

                                                                                    if (bHotDeal)
                                                                                    {
                                                                                        Zulassung_HotDeal = HotDeal_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr);
                                                                                    }

                                                                                    if (bFruehbucher)
                                                                                    {
                                                                                        Zulassung_Fruehbucher = FruehbucherLastMinute_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr);
                                                                                    }

                                                                                    if (bBonus)
                                                                                    {
                                                                                        Zulassung_Bonus = Bonus_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr);
                                                                                    }

                                                                                    if (bKurzzeit)
                                                                                    {
                                                                                        Zulassung_Kurzzeit = Kurzzeit_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr);
                                                                                    }

                                                                                    // Without an approval record for iJahr, or without
                                                                                    // the board price entries, the option cannot be
                                                                                    // priced and the whole request is skipped.
                                                                                    if (!bVerpflegung || (bVerpflegung && Preisliste_Verpflegungen.L_P != null && Zulassung_Verpflegungen != null))
                                                                                    {
                                                                                        if (!bHotDeal || (bHotDeal && Zulassung_HotDeal != null))
                                                                                        {
                                                                                            if (!bFruehbucher || (bFruehbucher && Zulassung_Fruehbucher != null))
                                                                                            {
                                                                                                if (!bBonus || (bBonus && Zulassung_Bonus != null))
                                                                                                {
                                                                                                    if (!bKurzzeit || (bKurzzeit && Zulassung_Kurzzeit != null))
                                                                                                    {
                                                                                                        // These are the price entries. Board prices are
                                                                                                        // found by the board option's own id (VId), and all
                                                                                                        // other options by the category id (KId).
                                                                                                        IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.Preise Preise_Verpflegung = null;
                                                                                                        Preis Preis_HotDeal = null;
                                                                                                        Preis Preis_Fruehbucher = null;
                                                                                                        Preis Preis_Bonus = null;
                                                                                                        Preis Preis_Kurzzeit = null;

                                                                                                        if (bVerpflegung)
                                                                                                        {
                                                                                                            Preise_Verpflegung = Preisliste_Verpflegungen.L_P.FirstOrDefault(o => o.VId == Verpflegung_Temp.Id);
                                                                                                        }

                                                                                                        if (bHotDeal)
                                                                                                        {
                                                                                                            // For hot deal and early booking, the dPreis of the
                                                                                                            // entry is a percentage. For a bonus it is an amount
                                                                                                            // when the kind is BetragProTag and a percentage
                                                                                                            // otherwise. For the short stay its meaning depends
                                                                                                            // on the Kurzzeit price kind.
                                                                                                            Preis_HotDeal = HotDeal_Temp.L_P.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                                                                        }

                                                                                                        if (bFruehbucher)
                                                                                                        {
                                                                                                            Preis_Fruehbucher = FruehbucherLastMinute_Temp.L_P.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                                                                        }

                                                                                                        if (bBonus)
                                                                                                        {
                                                                                                            Preis_Bonus = Bonus_Temp.L_P.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                                                                        }

                                                                                                        if (bKurzzeit)
                                                                                                        {
                                                                                                            Preis_Kurzzeit = Kurzzeit_Temp.L_P.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                                                                        }

                                                                                                        // This is the last data gate before the day loop.
                                                                                                        // Board needs its price entry with day prices and
                                                                                                        // the year's day list. The other options need their
                                                                                                        // yearly record and their category price entry, and
                                                                                                        // the hot deal also needs its day list.
                                                                                                        if (!bVerpflegung || (bVerpflegung && Preise_Verpflegung != null && Preise_Verpflegung.L_PD != null && Zulassung_Verpflegungen.L_A != null))
                                                                                                        {
                                                                                                            if (!bHotDeal || (bHotDeal && Zulassung_HotDeal.L_A != null && Preis_HotDeal != null))
                                                                                                            {
                                                                                                                if (!bFruehbucher || (bFruehbucher && Zulassung_Fruehbucher != null && Preis_Fruehbucher != null))
                                                                                                                {
                                                                                                                    if (!bBonus || (bBonus && Zulassung_Bonus != null && Preis_Bonus != null))
                                                                                                                    {
                                                                                                                        if (!bKurzzeit || (bKurzzeit && Zulassung_Kurzzeit != null && Preis_Kurzzeit != null))
                                                                                                                        {
                                                                                                                            // These are the short-stay options that can raise
                                                                                                                            // the minimum stay of a rate that is not itself a
                                                                                                                            // short-stay rate. By default they are the active
                                                                                                                            // options flagged bTagespreis. The list is only read
                                                                                                                            // when bKurzzeit is false.
                                                                                                                            List<IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kurzzeit> List_Kurzzeit_Temp = List_Kurzzeit.FindAll(o => o.bAktiv && o.bTagespreis);

                                                                                                                            if (bHotDeal)
                                                                                                                            {
                                                                                                                                // A hot-deal rate replaces the default list with the
                                                                                                                                // active options flagged bHotDeal; this replaces the
                                                                                                                                // list rather than narrowing it.
                                                                                                                                List_Kurzzeit_Temp = List_Kurzzeit.FindAll(o => o.bAktiv && o.bHotDeal);
                                                                                                                            }

                                                                                                                            if (bFruehbucher)
                                                                                                                            {
                                                                                                                                // An early-booking rate uses the options flagged
                                                                                                                                // bFruehbucher. Because this filter runs last, it
                                                                                                                                // wins when hot deal and early booking are both set.
                                                                                                                                List_Kurzzeit_Temp = List_Kurzzeit.FindAll(o => o.bAktiv && o.bFruehbucher);
                                                                                                                            }

                                                                                                                            // This is the start date of the run of identical
                                                                                                                            // days being collected. The run is written as one
                                                                                                                            // rate-plan entry when any value changes, or at year
                                                                                                                            // end.
                                                                                                                            DateTime DateTime_Von_Temp = DateTime_Start;
                                                                                                                            // Each value exists twice: the plain variable holds
                                                                                                                            // the day just computed, and the _Chk copy holds the
                                                                                                                            // value of the current run. A difference in any pair
                                                                                                                            // ends the run. Day values are not cleared between
                                                                                                                            // days, apart from rooms and maximum stay, so an
                                                                                                                            // occupancy with no price on a day repeats the
                                                                                                                            // previous day's figure.
                                                                                                                            double dHauptsaison_Minimum = 0;
                                                                                                                            double dHauptsaison_Minimum_Chk = 0;
                                                                                                                            double dHauptsaison_Maximum_2_Personen = 0;
                                                                                                                            double dHauptsaison_Maximum_2_Personen_Chk = 0;
                                                                                                                            double dHauptsaison_Maximum_3_Personen = 0;
                                                                                                                            double dHauptsaison_Maximum_3_Personen_Chk = 0;
                                                                                                                            double dHauptsaison_Maximum_4_Personen = 0;
                                                                                                                            double dHauptsaison_Maximum_4_Personen_Chk = 0;
                                                                                                                            double dHauptsaison_Kai = 0;
                                                                                                                            double dHauptsaison_Kai_Chk = 0;
                                                                                                                            double dHauptsaison_Kad = 0;
                                                                                                                            double dHauptsaison_Kad_Chk = 0;
                                                                                                                            // The minimum stay starts at 1 night and the maximum
                                                                                                                            // stay at 0. The maximum only becomes non-zero
                                                                                                                            // through a bonus or a short-stay option.
                                                                                                                            int iHauptsaison_Mindestaufenthalt = 1;
                                                                                                                            int iHauptsaison_Mindestaufenthalt_Chk = 1;
                                                                                                                            int iMaximalaufenthalt = 0;
                                                                                                                            int iMaximalaufenthalt_Chk = 0;
                                                                                                                            bool bHauptsaison_Kai = false;
                                                                                                                            bool bHauptsaison_Kai_Chk = false;
                                                                                                                            bool bHauptsaison_Kad = false;
                                                                                                                            bool bHauptsaison_Kad_Chk = false;
                                                                                                                            // The rooms snapshot of the run is seeded with the
                                                                                                                            // value for the whole period.
                                                                                                                            int iAnzahlZimmer_Chk = iAnzahlZimmer;

                                                                                                                            // Walks every calendar day from start to end
                                                                                                                            // inclusive, comparing by date only, so any time of
                                                                                                                            // day on the two bounds is ignored. A start after
                                                                                                                            // the end runs no days and sends nothing.
                                                                                                                            for (DateTime DateTime_Temp = DateTime_Start.Date; DateTime_Temp <= DateTime_Ende.Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                                                                                                            {
                                                                                                                                // The rooms for this day start from the period-wide
                                                                                                                                // value (99 or 0) and can only be lowered to 0 for
                                                                                                                                // this day.
                                                                                                                                int iAnzahlZimmer_Temp = iAnzahlZimmer;
                                                                                                                                // The maximum stay is rebuilt every day from the
                                                                                                                                // bonus and short-stay rules. The minimum stay is
                                                                                                                                // not reset here and keeps its last value unless a
                                                                                                                                // rule below sets it again.
                                                                                                                                iMaximalaufenthalt = 0;

                                                                                                                                // For a rate that is not itself a short-stay rate,
                                                                                                                                // Kurzzeit_Temp is overwritten each day. It takes
                                                                                                                                // the first candidate that is active for this
                                                                                                                                // category and has an active day entry for this date
                                                                                                                                // in iJahr, or null if none has one. This
                                                                                                                                // day-specific option only raises the minimum stay
                                                                                                                                // further down; its price is never applied because
                                                                                                                                // bKurzzeit is false.
                                                                                                                                if (bKurzzeit == false)
                                                                                                                                {
                                                                                                                                    // The candidate list is narrowed in place. Repeating
                                                                                                                                    // the same filter on later days returns the same
                                                                                                                                    // list, so doing this every day changes nothing
                                                                                                                                    // after the first pass.
                                                                                                                                    List_Kurzzeit_Temp = List_Kurzzeit_Temp.FindAll(o => o.L_K != null && o.L_K.FirstOrDefault(p => p.KId == Kategorie_Temp.Id && p.bAktiv == true) != null);
                                                                                                                                    Kurzzeit_Temp = List_Kurzzeit_Temp.FirstOrDefault(o => o.L_Z != null && o.L_Z.FirstOrDefault(p => p.iJahr == iJahr && p.L_A != null && p.L_A.FirstOrDefault(l => l.Datum.Date == DateTime_Temp.Date && l.bAktiv) != null) != null);
                                                                                                                                }

                                                                                                                                // These are the per-day records: the board price for
                                                                                                                                // the date and, for each option in use, its approval
                                                                                                                                // entry for the date.
                                                                                                                                Admin.Zusatzoptionen.HpVpZuschlag.PreisDatum Preisdatum_Verpflegung = null;
                                                                                                                                Aktiv Aktiv_Hauptsaison_Verpflegung = null;
                                                                                                                                Aktiv Aktiv_Hauptsaison_HotDeal = null;
                                                                                                                                Aktiv Aktiv_Hauptsaison_Fruehbucher = null;
                                                                                                                                Aktiv Aktiv_Hauptsaison_Bonus = null;
                                                                                                                                Aktiv Aktiv_Hauptsaison_Kurzzeit = null;

                                                                                                                                if (bVerpflegung)
                                                                                                                                {
                                                                                                                                    // Board needs both a price for the date and an
                                                                                                                                    // approval entry for the date. A missing price only
                                                                                                                                    // affects the price steps, while a missing approval
                                                                                                                                    // entry skips the whole day.
                                                                                                                                    Preisdatum_Verpflegung = Preise_Verpflegung.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                                                                                                }

                                                                                                                                if (bVerpflegung)
                                                                                                                                {
                                                                                                                                    Aktiv_Hauptsaison_Verpflegung = Zulassung_Verpflegungen.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                                                                                                }

                                                                                                                                if (bHotDeal)
                                                                                                                                {
                                                                                                                                    Aktiv_Hauptsaison_HotDeal = Zulassung_HotDeal.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                                                                                                }

                                                                                                                                if (bFruehbucher)
                                                                                                                                {
                                                                                                                                    Aktiv_Hauptsaison_Fruehbucher = Zulassung_Fruehbucher.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                                                                                                }

                                                                                                                                if (bBonus)
                                                                                                                                {
                                                                                                                                    Aktiv_Hauptsaison_Bonus = Zulassung_Bonus.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                                                                                                }

                                                                                                                                // For a short-stay rate, the day entry comes from
                                                                                                                                // the yearly record chosen before the loop, not from
                                                                                                                                // the daily candidate list.
                                                                                                                                if (bKurzzeit && Kurzzeit_Temp != null)
                                                                                                                                {
                                                                                                                                    Aktiv_Hauptsaison_Kurzzeit = Zulassung_Kurzzeit.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                                                                                                }

                                                                                                                                // A day on which any option in use has no approval
                                                                                                                                // entry is skipped entirely. No prices are computed
                                                                                                                                // and no comparison is made, so the day is absorbed
                                                                                                                                // into the current run and sent with that run's
                                                                                                                                // values.
                                                                                                                                if (!bVerpflegung || (bVerpflegung && Aktiv_Hauptsaison_Verpflegung != null))
                                                                                                                                {
                                                                                                                                    if (!bHotDeal || (bHotDeal && Aktiv_Hauptsaison_HotDeal != null))
                                                                                                                                    {
                                                                                                                                        if (!bFruehbucher || (bFruehbucher && Aktiv_Hauptsaison_Fruehbucher != null))
                                                                                                                                        {
                                                                                                                                            if (!bBonus || (bBonus && Aktiv_Hauptsaison_Bonus != null))
                                                                                                                                            {
                                                                                                                                                if (!bKurzzeit || (bKurzzeit && Kurzzeit_Temp != null && Aktiv_Hauptsaison_Kurzzeit != null))
                                                                                                                                                {
                                                                                                                                                    // An approval entry that exists but is switched off
                                                                                                                                                    // closes only this day by setting zero rooms. Its
                                                                                                                                                    // prices are still computed, and the change in rooms
                                                                                                                                                    // starts a new entry.
                                                                                                                                                    if ((bVerpflegung == true && Aktiv_Hauptsaison_Verpflegung.bAktiv == false) || (bHotDeal == true && Aktiv_Hauptsaison_HotDeal.bAktiv == false) || (bFruehbucher == true && Aktiv_Hauptsaison_Fruehbucher.bAktiv == false) || (bBonus == true && Aktiv_Hauptsaison_Bonus.bAktiv == false) || (bKurzzeit == true && Kurzzeit_Temp != null && Aktiv_Hauptsaison_Kurzzeit.bAktiv == false))
                                                                                                                                                    {
                                                                                                                                                        iAnzahlZimmer_Temp = 0;
                                                                                                                                                    }

                                                                                                                                                    {
                                                                                                                                                        // Computes the adult price for each occupancy from
                                                                                                                                                        // the category's minimum to its maximum guest count,
                                                                                                                                                        // both inclusive. Example: iMin 1 and iMax 3 compute
                                                                                                                                                        // 1, 2 and 3 guests. A category whose iMin is above
                                                                                                                                                        // its iMax computes nothing and keeps earlier
                                                                                                                                                        // values.
                                                                                                                                                        int iBelegung = Kategorie_Temp.iMin;

                                                                                                                                                        while (iBelegung <= Kategorie_Temp.iMax)
                                                                                                                                                        {
                                                                                                                                                            Admin.Preise.Person Person_Temp = null;

                                                                                                                                                            // With per-person pricing, each occupancy has its
                                                                                                                                                            // own price entry whose iAnz equals the guest count.
                                                                                                                                                            // Otherwise the single entry with iAnz -1 holds the
                                                                                                                                                            // price for every occupancy.
                                                                                                                                                            if (Preise_ListPreise.enumPreisArt == global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson)
                                                                                                                                                            {
                                                                                                                                                                Person_Temp = Preise_ListPreise.L_P.FirstOrDefault(o => o.iAnz == iBelegung);
                                                                                                                                                            }
                                                                                                                                                            else
                                                                                                                                                            {
                                                                                                                                                                Person_Temp = Preise_ListPreise.L_P.FirstOrDefault(o => o.iAnz == -1);
                                                                                                                                                            }

                                                                                                                                                            // An occupancy keeps its previous value when it has
                                                                                                                                                            // no price entry, no day price list or no day price.
                                                                                                                                                            // The same happens when board is in use and the
                                                                                                                                                            // board price for the day is missing.
                                                                                                                                                            if (Person_Temp != null)
                                                                                                                                                            {
                                                                                                                                                                if (!bVerpflegung || (bVerpflegung && Preisdatum_Verpflegung != null))
                                                                                                                                                                {
                                                                                                                                                                    if (Person_Temp.L_PD != null)
                                                                                                                                                                    {
                                                                                                                                                                        Admin.Preise.PreisDatum Preisdatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                                                                                                                                        if (Preisdatum_Temp != null)
                                                                                                                                                                        {
                                                                                                                                                                            // The discount and surcharge values are read from
                                                                                                                                                                            // the price entries chosen before the loop, so they
                                                                                                                                                                            // are the same on every day and for every occupancy.
                                                                                                                                                                            double dPreisKinderpreisstufe = 0;

                                                                                                                                                                            // dPreisKinderpreisstufe holds the short-stay
                                                                                                                                                                            // option's price value here, and it is set only for
                                                                                                                                                                            // a short-stay rate.
                                                                                                                                                                            if (bKurzzeit && Kurzzeit_Temp != null)
                                                                                                                                                                            {
                                                                                                                                                                                dPreisKinderpreisstufe = Preis_Kurzzeit.dPreis;
                                                                                                                                                                            }

                                                                                                                                                                            double dPreisBonus = 0;

                                                                                                                                                                            if (bBonus)
                                                                                                                                                                            {
                                                                                                                                                                                // For a BetragProTag bonus this value is an amount
                                                                                                                                                                                // per day; for a Standard bonus it is a percentage.
                                                                                                                                                                                dPreisBonus = Preis_Bonus.dPreis;
                                                                                                                                                                            }

                                                                                                                                                                            double dPreisFruehbucher = 0;

                                                                                                                                                                            if (bFruehbucher)
                                                                                                                                                                            {
                                                                                                                                                                                dPreisFruehbucher = Preis_Fruehbucher.dPreis;
                                                                                                                                                                            }

                                                                                                                                                                            double dPreisHotDeal = 0;

                                                                                                                                                                            if (bHotDeal)
                                                                                                                                                                            {
                                                                                                                                                                                dPreisHotDeal = Preis_HotDeal.dPreis;
                                                                                                                                                                            }

                                                                                                                                                                            double dPreisVerpflegung = 0;

                                                                                                                                                                            if (bVerpflegung)
                                                                                                                                                                            {
                                                                                                                                                                                // Board is priced per person, so its daily amount is
                                                                                                                                                                                // multiplied by the guest count. Example: a base
                                                                                                                                                                                // price of 100 and board of 15 for 2 guests give
                                                                                                                                                                                // 130.
                                                                                                                                                                                dPreisVerpflegung = Preisdatum_Verpflegung.dPreis * iBelegung;
                                                                                                                                                                            }

                                                                                                                                                                            // The steps apply in this order: base day price,
                                                                                                                                                                            // plus board, then the hot deal, early-booking and
                                                                                                                                                                            // bonus discounts one after another, then the
                                                                                                                                                                            // short-stay surcharge, then the markup. Each
                                                                                                                                                                            // percentage step works on the already reduced price
                                                                                                                                                                            // and rounds to two decimals, so reordering the
                                                                                                                                                                            // steps changes the result.
                                                                                                                                                                            double dPreis = Preisdatum_Temp.dPreis;

                                                                                                                                                                            if (bVerpflegung)
                                                                                                                                                                            {
                                                                                                                                                                                dPreis += dPreisVerpflegung;
                                                                                                                                                                            }

                                                                                                                                                                            if (bHotDeal)
                                                                                                                                                                            {
                                                                                                                                                                                // Example: 100 with a 10 percent hot deal becomes
                                                                                                                                                                                // 90, and a further 5 percent early-booking discount
                                                                                                                                                                                // gives 85.5, not 85.
                                                                                                                                                                                dPreis = Math.Round(dPreis - ((dPreisHotDeal / 100) * dPreis), 2);
                                                                                                                                                                            }

                                                                                                                                                                            if (bFruehbucher)
                                                                                                                                                                            {
                                                                                                                                                                                dPreis = Math.Round(dPreis - ((dPreisFruehbucher / 100) * dPreis), 2);
                                                                                                                                                                            }

                                                                                                                                                                            if (bBonus)
                                                                                                                                                                            {
                                                                                                                                                                                // BetragProTag subtracts a fixed amount per day, and
                                                                                                                                                                                // the Standard kind subtracts a percentage. Example:
                                                                                                                                                                                // 85.5 minus a bonus amount of 3 gives 82.5.
                                                                                                                                                                                if (Bonus_Temp.enumPreisart == Bonus.EnumPreisart.BetragProTag)
                                                                                                                                                                                {
                                                                                                                                                                                    dPreis = Math.Round(dPreis - dPreisBonus, 2);
                                                                                                                                                                                }
                                                                                                                                                                                else
                                                                                                                                                                                {
                                                                                                                                                                                    dPreis = Math.Round(dPreis - ((dPreisBonus / 100) * dPreis), 2);
                                                                                                                                                                                }
                                                                                                                                                                            }

                                                                                                                                                                            // The short-stay surcharge applies only on days
                                                                                                                                                                            // whose short-stay approval entry is active. On a
                                                                                                                                                                            // switched-off day the rooms are already 0 and the
                                                                                                                                                                            // price is sent without the surcharge.
                                                                                                                                                                            if (bKurzzeit && Kurzzeit_Temp != null && Aktiv_Hauptsaison_Kurzzeit.bAktiv)
                                                                                                                                                                            {

                                                                                                                                                                                // Prozent adds a percentage of the running price,
                                                                                                                                                                                // ProzentProPerson multiplies that percentage by the
                                                                                                                                                                                // guest count, BetragProPerson adds the amount once
                                                                                                                                                                                // per guest, and any other kind adds the amount
                                                                                                                                                                                // once. Example: at 82.5 for 2 guests with a value
                                                                                                                                                                                // of 10, Prozent gives 90.75, ProzentProPerson 99,
                                                                                                                                                                                // BetragProPerson 102.5 and any other kind 92.5.
                                                                                                                                                                                if (Kurzzeit_Temp.enumPreisart == Admin.Zusatzoptionen.Kurzzeit.EnumPreisart.Prozent)
                                                                                                                                                                                {
                                                                                                                                                                                    dPreis = Math.Round(dPreis + ((dPreisKinderpreisstufe / 100) * dPreis), 2);
                                                                                                                                                                                }
                                                                                                                                                                                else if (Kurzzeit_Temp.enumPreisart == Admin.Zusatzoptionen.Kurzzeit.EnumPreisart.ProzentProPerson)
                                                                                                                                                                                {
                                                                                                                                                                                    dPreis = Math.Round(dPreis + ((dPreisKinderpreisstufe / 100) * dPreis * iBelegung), 2);
                                                                                                                                                                                }
                                                                                                                                                                                else if (Kurzzeit_Temp.enumPreisart == Admin.Zusatzoptionen.Kurzzeit.EnumPreisart.BetragProPerson)
                                                                                                                                                                                {
                                                                                                                                                                                    dPreis = Math.Round(dPreis + (dPreisKinderpreisstufe * iBelegung), 2);
                                                                                                                                                                                }
                                                                                                                                                                                else
                                                                                                                                                                                {
                                                                                                                                                                                    dPreis = Math.Round(dPreis + dPreisKinderpreisstufe, 2);
                                                                                                                                                                                }
                                                                                                                                                                            }

                                                                                                                                                                            // The markup from Myhotelshop_Temp is added only
                                                                                                                                                                            // when it is positive and the price is above zero,
                                                                                                                                                                            // so a zero price stays zero. Betrag adds a fixed
                                                                                                                                                                            // amount and any other kind adds a percentage.
                                                                                                                                                                            // Example: 90 with a 10 percent markup gives 99.
                                                                                                                                                                            // This step is not rounded; rounding up happens when
                                                                                                                                                                            // the entry is built.
                                                                                                                                                                            if (Myhotelshop_Temp.dAufpreis > 0)
                                                                                                                                                                            {
                                                                                                                                                                                if (dPreis > 0)
                                                                                                                                                                                {
                                                                                                                                                                                    if (Myhotelshop_Temp.enumPreisart == EnumPreisart.Betrag)
                                                                                                                                                                                    {
                                                                                                                                                                                        dPreis = dPreis + Myhotelshop_Temp.dAufpreis;
                                                                                                                                                                                    }
                                                                                                                                                                                    else
                                                                                                                                                                                    {
                                                                                                                                                                                        dPreis = dPreis + (dPreis / 100) * Myhotelshop_Temp.dAufpreis;
                                                                                                                                                                                    }
                                                                                                                                                                                }
                                                                                                                                                                            }

                                                                                                                                                                            // Only occupancies 1 to 4 are kept, filling the four
                                                                                                                                                                            // adult price fields a1 to a4. Occupancies above 4
                                                                                                                                                                            // are computed but not stored, and an occupancy
                                                                                                                                                                            // below the category minimum keeps its initial 0.
                                                                                                                                                                            if (iBelegung == 1)
                                                                                                                                                                            {
                                                                                                                                                                                dHauptsaison_Minimum = dPreis;
                                                                                                                                                                            }

                                                                                                                                                                            if (iBelegung == 2)
                                                                                                                                                                            {
                                                                                                                                                                                dHauptsaison_Maximum_2_Personen = dPreis;
                                                                                                                                                                            }

                                                                                                                                                                            if (iBelegung == 3)
                                                                                                                                                                            {
                                                                                                                                                                                dHauptsaison_Maximum_3_Personen = dPreis;
                                                                                                                                                                            }

                                                                                                                                                                            if (iBelegung == 4)
                                                                                                                                                                            {
                                                                                                                                                                                dHauptsaison_Maximum_4_Personen = dPreis;
                                                                                                                                                                            }
                                                                                                                                                                        }
                                                                                                                                                                    }
                                                                                                                                                                }
                                                                                                                                                            }

                                                                                                                                                            iBelegung++;
                                                                                                                                                        }
                                                                                                                                                    }

                                                                                                                                                    // Child prices are computed only when the category's
                                                                                                                                                    // price list has child tiers. With board in use, the
                                                                                                                                                    // board price entry must also have its own tier
                                                                                                                                                    // list.
                                                                                                                                                    if (Preise_ListPreise.L_Kps != null)
                                                                                                                                                    {
                                                                                                                                                        if (!bVerpflegung || (bVerpflegung && Preise_Verpflegung.L_Kps != null))
                                                                                                                                                        {
                                                                                                                                                            Preise_ListPreise.L_Kps.OrderBy(o => o.iVon);

                                                                                                                                                            // At most two tiers are processed. Index 0 fills the
                                                                                                                                                            // first child price (c1) and index 1 the second
                                                                                                                                                            // (c2), taken by their position in L_Kps.
                                                                                                                                                            for (int i = 0; i < Preise_ListPreise.L_Kps.Count && i < 2; i++)
                                                                                                                                                            {
                                                                                                                                                                // The tier id links a tier of the category price
                                                                                                                                                                // list to the board surcharge for the same tier.
                                                                                                                                                                Guid KinderpreisstufeId = Preise_ListPreise.L_Kps[i].KId;
                                                                                                                                                                Admin.Zusatzoptionen.HpVpZuschlag.Kinderpreisstufe KinderpreisstufeVerpflegung_Temp = null;

                                                                                                                                                                if (bVerpflegung)
                                                                                                                                                                {
                                                                                                                                                                    // The board surcharge for a child tier is found by
                                                                                                                                                                    // matching its KpsId to the tier's KId. Without a
                                                                                                                                                                    // match, the tier is skipped when board is in use.
                                                                                                                                                                    KinderpreisstufeVerpflegung_Temp = Preise_Verpflegung.L_Kps.FirstOrDefault(o => o.KpsId == KinderpreisstufeId);
                                                                                                                                                                }

                                                                                                                                                                // A tier without a day price list is skipped, and
                                                                                                                                                                // its child value keeps what it had before.
                                                                                                                                                                if (Preise_ListPreise.L_Kps[i].L_PD != null)
                                                                                                                                                                {
                                                                                                                                                                    if (!bVerpflegung || (bVerpflegung && KinderpreisstufeVerpflegung_Temp != null && KinderpreisstufeVerpflegung_Temp.L_PD != null))
                                                                                                                                                                    {
                                                                                                                                                                        // This is the tier's price for the current day. A
                                                                                                                                                                        // missing day price, or a missing board price for
                                                                                                                                                                        // the day, leaves the previous child value in place.
                                                                                                                                                                        Admin.Preise.PreisDatum KinderpreisstufeDatum_Temp = Preise_ListPreise.L_Kps[i].L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                                                                                                                                        IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.PreisDatum KinderpreisstufePreisdatumVerpflegung_Temp = null;

                                                                                                                                                                        if (bVerpflegung)
                                                                                                                                                                        {
                                                                                                                                                                            // The board price for a child is taken per child and
                                                                                                                                                                            // is not multiplied by any count.
                                                                                                                                                                            KinderpreisstufePreisdatumVerpflegung_Temp = KinderpreisstufeVerpflegung_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                                                                                                                                        }

                                                                                                                                                                        if (KinderpreisstufeDatum_Temp != null)
                                                                                                                                                                        {
                                                                                                                                                                            if (!bVerpflegung || (bVerpflegung && KinderpreisstufePreisdatumVerpflegung_Temp != null))
                                                                                                                                                                            {
                                                                                                                                                                                // The chain is the same as for adults but for a
                                                                                                                                                                                // single child: the board amount is added once, and
                                                                                                                                                                                // the discounts and markup follow in the same order.
                                                                                                                                                                                double dPreisKinderpreisstufe = 0;

                                                                                                                                                                                if (bKurzzeit && Kurzzeit_Temp != null)
                                                                                                                                                                                {
                                                                                                                                                                                    dPreisKinderpreisstufe = Preis_Kurzzeit.dPreis;
                                                                                                                                                                                }

                                                                                                                                                                                double dPreisBonus = 0;

                                                                                                                                                                                if (bBonus)
                                                                                                                                                                                {
                                                                                                                                                                                    dPreisBonus = Preis_Bonus.dPreis;
                                                                                                                                                                                }

                                                                                                                                                                                double dPreisFruehbucher = 0;

                                                                                                                                                                                if (bFruehbucher)
                                                                                                                                                                                {
                                                                                                                                                                                    dPreisFruehbucher = Preis_Fruehbucher.dPreis;
                                                                                                                                                                                }

                                                                                                                                                                                double dPreisHotDeal = 0;

                                                                                                                                                                                if (bHotDeal)
                                                                                                                                                                                {
                                                                                                                                                                                    dPreisHotDeal = Preis_HotDeal.dPreis;
                                                                                                                                                                                }

                                                                                                                                                                                double dPreisVerpflegung = 0;

                                                                                                                                                                                if (bVerpflegung)
                                                                                                                                                                                {
                                                                                                                                                                                    dPreisVerpflegung = KinderpreisstufePreisdatumVerpflegung_Temp.dPreis;
                                                                                                                                                                                }

                                                                                                                                                                                // The child base price comes from the tier's day
                                                                                                                                                                                // price instead of an adult per-person entry.
                                                                                                                                                                                double dPreis = KinderpreisstufeDatum_Temp.dPreis;

                                                                                                                                                                                if (bVerpflegung)
                                                                                                                                                                                {
                                                                                                                                                                                    dPreis += dPreisVerpflegung;
                                                                                                                                                                                }

                                                                                                                                                                                if (bHotDeal)
                                                                                                                                                                                {
                                                                                                                                                                                    dPreis = Math.Round(dPreis - ((dPreisHotDeal / 100) * dPreis), 2);
                                                                                                                                                                                }

                                                                                                                                                                                if (bFruehbucher)
                                                                                                                                                                                {
                                                                                                                                                                                    dPreis = Math.Round(dPreis - ((dPreisFruehbucher / 100) * dPreis), 2);
                                                                                                                                                                                }

                                                                                                                                                                                // Unlike the adult prices, a BetragProTag bonus is
                                                                                                                                                                                // not deducted from child prices; only a percentage
                                                                                                                                                                                // bonus applies to them.
                                                                                                                                                                                if (bBonus && Bonus_Temp.enumPreisart != Bonus.EnumPreisart.BetragProTag)
                                                                                                                                                                                {
                                                                                                                                                                                    dPreis = Math.Round(dPreis - ((dPreisBonus / 100) * dPreis), 2);
                                                                                                                                                                                }

                                                                                                                                                                                // The short-stay surcharge for a child follows the
                                                                                                                                                                                // same rule as for adults and applies only on an
                                                                                                                                                                                // active short-stay day.
                                                                                                                                                                                if (bKurzzeit && Kurzzeit_Temp != null && Aktiv_Hauptsaison_Kurzzeit.bAktiv)
                                                                                                                                                                                {
                                                                                                                                                                                    if (Kurzzeit_Temp.enumPreisart == Admin.Zusatzoptionen.Kurzzeit.EnumPreisart.Prozent)
                                                                                                                                                                                    {
                                                                                                                                                                                        dPreis = Math.Round(dPreis + ((dPreisKinderpreisstufe / 100) * dPreis), 2);
                                                                                                                                                                                    }
                                                                                                                                                                                    else if (Kurzzeit_Temp.enumPreisart == Admin.Zusatzoptionen.Kurzzeit.EnumPreisart.ProzentProPerson)
                                                                                                                                                                                    {
                                                                                                                                                                                        // The per-person short-stay kinds count one person
                                                                                                                                                                                        // here, so ProzentProPerson gives the same result as
                                                                                                                                                                                        // Prozent and BetragProPerson the same as a plain
                                                                                                                                                                                        // amount.
                                                                                                                                                                                        dPreis = Math.Round(dPreis + ((dPreisKinderpreisstufe / 100) * dPreis * 1), 2);
                                                                                                                                                                                    }
                                                                                                                                                                                    else if (Kurzzeit_Temp.enumPreisart == Admin.Zusatzoptionen.Kurzzeit.EnumPreisart.BetragProPerson)
                                                                                                                                                                                    {
                                                                                                                                                                                        dPreis = Math.Round(dPreis + (dPreisKinderpreisstufe * 1), 2);
                                                                                                                                                                                    }
                                                                                                                                                                                    else
                                                                                                                                                                                    {
                                                                                                                                                                                        dPreis = Math.Round(dPreis + dPreisKinderpreisstufe, 2);
                                                                                                                                                                                    }
                                                                                                                                                                                }

                                                                                                                                                                                // The markup rule is the same as for adults: it
                                                                                                                                                                                // applies only when the markup and the price are
                                                                                                                                                                                // both positive.
                                                                                                                                                                                if (Myhotelshop_Temp.dAufpreis > 0)
                                                                                                                                                                                {
                                                                                                                                                                                    if (dPreis > 0)
                                                                                                                                                                                    {
                                                                                                                                                                                        if (Myhotelshop_Temp.enumPreisart == EnumPreisart.Betrag)
                                                                                                                                                                                        {
                                                                                                                                                                                            dPreis = dPreis + Myhotelshop_Temp.dAufpreis;
                                                                                                                                                                                        }
                                                                                                                                                                                        else
                                                                                                                                                                                        {
                                                                                                                                                                                            dPreis = dPreis + (dPreis / 100) * Myhotelshop_Temp.dAufpreis;
                                                                                                                                                                                        }
                                                                                                                                                                                    }
                                                                                                                                                                                }

                                                                                                                                                                                // The loop index, not the tier's own id, decides
                                                                                                                                                                                // which child field the price lands in.
                                                                                                                                                                                if (i == 0)
                                                                                                                                                                                {
                                                                                                                                                                                    dHauptsaison_Kai = dPreis;
                                                                                                                                                                                }

                                                                                                                                                                                if (i == 1)
                                                                                                                                                                                {
                                                                                                                                                                                    dHauptsaison_Kad = dPreis;
                                                                                                                                                                                }
                                                                                                                                                                            }
                                                                                                                                                                        }
                                                                                                                                                                    }
                                                                                                                                                                }
                                                                                                                                                            }
                                                                                                                                                        }
                                                                                                                                                    }

                                                                                                                                                    // The minimum stay is the category's own value for
                                                                                                                                                    // the day from Get_Mindestaufenthalt, raised to the
                                                                                                                                                    // early-booking or bonus minimum when those are
                                                                                                                                                    // larger. Example: category 2, early booking 3 and
                                                                                                                                                    // bonus 5 give 5. Without a category minimum-stay
                                                                                                                                                    // object none of this runs: the minimum keeps its
                                                                                                                                                    // previous value and the bonus maximum is not
                                                                                                                                                    // applied.
                                                                                                                                                    if (MindestaufenthaltKategorie_Temp != null)
                                                                                                                                                    {
                                                                                                                                                        iHauptsaison_Mindestaufenthalt = Get_Mindestaufenthalt(MindestaufenthaltKategorie_Temp, DateTime_Temp, sHotelId);

                                                                                                                                                        if (bFruehbucher && FruehbucherLastMinute_Temp.iMindestaufenthalt > iHauptsaison_Mindestaufenthalt)
                                                                                                                                                        {
                                                                                                                                                            iHauptsaison_Mindestaufenthalt = FruehbucherLastMinute_Temp.iMindestaufenthalt;
                                                                                                                                                        }

                                                                                                                                                        if (bBonus && Bonus_Temp.iMinAufenthalt > iHauptsaison_Mindestaufenthalt)
                                                                                                                                                        {
                                                                                                                                                            iHauptsaison_Mindestaufenthalt = Bonus_Temp.iMinAufenthalt;
                                                                                                                                                        }

                                                                                                                                                        if (bBonus)
                                                                                                                                                        {
                                                                                                                                                            // The bonus maximum stay replaces the daily 0, and
                                                                                                                                                            // for a short-stay rate the block below can still
                                                                                                                                                            // raise it.
                                                                                                                                                            iMaximalaufenthalt = Bonus_Temp.iMaxAufenthalt;
                                                                                                                                                        }
                                                                                                                                                    }

                                                                                                                                                    // These are the flags for arrival and departure on
                                                                                                                                                    // this day, sent as cta and ctd, where true becomes
                                                                                                                                                    // 1. Without the matching object, a flag keeps its
                                                                                                                                                    // earlier value, which is false by default.
                                                                                                                                                    if (AnreisetageKategorie_Temp != null)
                                                                                                                                                    {
                                                                                                                                                        bHauptsaison_Kai = Get_GesperrterAnreisetag(AnreisetageKategorie_Temp, DateTime_Temp, sHotelId);
                                                                                                                                                    }

                                                                                                                                                    if (AbreisetageKategorie_Temp != null)
                                                                                                                                                    {
                                                                                                                                                        bHauptsaison_Kad = Get_GesperrterAbreisetag(AbreisetageKategorie_Temp, DateTime_Temp, sHotelId);
                                                                                                                                                    }

                                                                                                                                                    // For a short-stay rate, the stay must fit within
                                                                                                                                                    // the option's number of nights. If the minimum stay
                                                                                                                                                    // exceeds it, the day is closed and its minimum stay
                                                                                                                                                    // is set to 0; otherwise the maximum stay is raised
                                                                                                                                                    // to at least the number of nights. Example: a
                                                                                                                                                    // minimum of 3 with 2 nights closes the day, while a
                                                                                                                                                    // minimum of 1 with 3 nights and no bonus maximum
                                                                                                                                                    // gives max_stay 3.
                                                                                                                                                    if (bKurzzeit && Kurzzeit_Temp != null)
                                                                                                                                                    {
                                                                                                                                                        if (iHauptsaison_Mindestaufenthalt > Kurzzeit_Temp.iAnzahlNaechte)
                                                                                                                                                        {
                                                                                                                                                            iAnzahlZimmer_Temp = 0;
                                                                                                                                                            iHauptsaison_Mindestaufenthalt = 0;
                                                                                                                                                        }
                                                                                                                                                        else
                                                                                                                                                        {
                                                                                                                                                            if (Kurzzeit_Temp.iAnzahlNaechte > iMaximalaufenthalt)
                                                                                                                                                            {
                                                                                                                                                                iMaximalaufenthalt = Kurzzeit_Temp.iAnzahlNaechte;
                                                                                                                                                            }
                                                                                                                                                        }
                                                                                                                                                    }
                                                                                                                                                    else if (bKurzzeit == false && Kurzzeit_Temp != null)
                                                                                                                                                    {
                                                                                                                                                        // For any other rate, a short-stay option that is
                                                                                                                                                        // active on this day pushes the minimum stay above
                                                                                                                                                        // its night count. Example: a 2-night option lifts a
                                                                                                                                                        // minimum of 1 to 3, while a minimum of 4 stays 4.
                                                                                                                                                        if (Kurzzeit_Temp.iAnzahlNaechte + 1 > iHauptsaison_Mindestaufenthalt)
                                                                                                                                                        {
                                                                                                                                                            iHauptsaison_Mindestaufenthalt = Kurzzeit_Temp.iAnzahlNaechte + 1;
                                                                                                                                                        }
                                                                                                                                                    }

                                                                                                                                                    // On the first day, the snapshot is taken from the
                                                                                                                                                    // day's own values. The comparison below therefore
                                                                                                                                                    // finds no change, and no entry is written for the
                                                                                                                                                    // first day on its own.
                                                                                                                                                    if (DateTime_Temp.Date == DateTime_Start.Date)
                                                                                                                                                    {
                                                                                                                                                        dHauptsaison_Minimum_Chk = dHauptsaison_Minimum;
                                                                                                                                                        dHauptsaison_Maximum_2_Personen_Chk = dHauptsaison_Maximum_2_Personen;
                                                                                                                                                        dHauptsaison_Maximum_3_Personen_Chk = dHauptsaison_Maximum_3_Personen;
                                                                                                                                                        dHauptsaison_Maximum_4_Personen_Chk = dHauptsaison_Maximum_4_Personen;
                                                                                                                                                        dHauptsaison_Kai_Chk = dHauptsaison_Kai;
                                                                                                                                                        dHauptsaison_Kad_Chk = dHauptsaison_Kad;
                                                                                                                                                        iHauptsaison_Mindestaufenthalt_Chk = iHauptsaison_Mindestaufenthalt;
                                                                                                                                                        iMaximalaufenthalt_Chk = iMaximalaufenthalt;
                                                                                                                                                        bHauptsaison_Kai_Chk = bHauptsaison_Kai;
                                                                                                                                                        bHauptsaison_Kad_Chk = bHauptsaison_Kad;
                                                                                                                                                        iAnzahlZimmer_Chk = iAnzahlZimmer_Temp;
                                                                                                                                                    }

                                                                                                                                                    // Any change against the run snapshot closes the
                                                                                                                                                    // current run. The entry covers DateTime_Von_Temp up
                                                                                                                                                    // to the previous day and carries the snapshot
                                                                                                                                                    // values, not today's. Example: a price of 80 on 1
                                                                                                                                                    // to 3 March and 90 on 4 March writes an entry for 1
                                                                                                                                                    // to 3 March at 80 on 4 March, and a new run starts
                                                                                                                                                    // that day. Doubles are compared exactly, so a
                                                                                                                                                    // difference in the second decimal already starts a
                                                                                                                                                    // new entry.
                                                                                                                                                    if (dHauptsaison_Minimum != dHauptsaison_Minimum_Chk || dHauptsaison_Maximum_2_Personen != dHauptsaison_Maximum_2_Personen_Chk || dHauptsaison_Maximum_3_Personen != dHauptsaison_Maximum_3_Personen_Chk || dHauptsaison_Maximum_4_Personen != dHauptsaison_Maximum_4_Personen_Chk || dHauptsaison_Kai != dHauptsaison_Kai_Chk || dHauptsaison_Kad != dHauptsaison_Kad_Chk || iHauptsaison_Mindestaufenthalt != iHauptsaison_Mindestaufenthalt_Chk || iMaximalaufenthalt != iMaximalaufenthalt_Chk || bHauptsaison_Kai != bHauptsaison_Kai_Chk || bHauptsaison_Kad != bHauptsaison_Kad_Chk || iAnzahlZimmer_Temp != iAnzahlZimmer_Chk)
                                                                                                                                                    {
                                                                                                                                                        // status 1 and units_sold 0 are sent as constants,
                                                                                                                                                        // and dates are formatted by j.Get_XmlDatum. Prices
                                                                                                                                                        // are rounded up to whole units with Math.Ceiling
                                                                                                                                                        // before conversion, so 82.5 and 82.01 are both sent
                                                                                                                                                        // as 83 while 82.00 stays 82.
                                                                                                                                                        UpdateRate.Rate_Plans Rate_Plans_Temp = new UpdateRate.Rate_Plans
                                                                                                                                                        {
                                                                                                                                                            rate_plan_id = Convert.ToInt32(sRateId),
                                                                                                                                                            from_date = j.Get_XmlDatum(DateTime_Von_Temp),
                                                                                                                                                            to_date = j.Get_XmlDatum(DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date),
                                                                                                                                                            status = 1,
                                                                                                                                                            units_to_sell = iAnzahlZimmer_Chk,
                                                                                                                                                            units_sold = 0,
                                                                                                                                                            min_stay = iHauptsaison_Mindestaufenthalt_Chk,
                                                                                                                                                            max_stay = iMaximalaufenthalt_Chk,
                                                                                                                                                            cta = Convert.ToInt32(bHauptsaison_Kai_Chk),
                                                                                                                                                            ctd = Convert.ToInt32(bHauptsaison_Kad_Chk),
                                                                                                                                                            rates = new UpdateRate.Rates
                                                                                                                                                            {
                                                                                                                                                                a1 = Convert.ToInt32(Math.Ceiling(dHauptsaison_Minimum_Chk)),
                                                                                                                                                                a2 = Convert.ToInt32(Math.Ceiling(dHauptsaison_Maximum_2_Personen_Chk)),
                                                                                                                                                                a3 = Convert.ToInt32(Math.Ceiling(dHauptsaison_Maximum_3_Personen_Chk)),
                                                                                                                                                                a4 = Convert.ToInt32(Math.Ceiling(dHauptsaison_Maximum_4_Personen_Chk)),
                                                                                                                                                                c1 = Convert.ToInt32(Math.Ceiling(dHauptsaison_Kai_Chk)),
                                                                                                                                                                c2 = Convert.ToInt32(Math.Ceiling(dHauptsaison_Kad_Chk))
                                                                                                                                                            }
                                                                                                                                                        };

                                                                                                                                                        // The booking-window values are set only when a
                                                                                                                                                        // pattern filled them. They are fixed for the whole
                                                                                                                                                        // period, so they never start a new run.
                                                                                                                                                        if (iVBuchFrist_Hoechster_Wert != -1)
                                                                                                                                                        {
                                                                                                                                                            Rate_Plans_Temp.cut_off_days = iVBuchFrist_Hoechster_Wert;
                                                                                                                                                        }

                                                                                                                                                        if (iVBuchFrist_Niedrigster_Wert != -1)
                                                                                                                                                        {
                                                                                                                                                            Rate_Plans_Temp.last_min_booking_days = iVBuchFrist_Niedrigster_Wert;
                                                                                                                                                        }

                                                                                                                                                        // Entries are appended in date order, one per run.
                                                                                                                                                        Room_Temp.rate_plans.Add(Rate_Plans_Temp);

                                                                                                                                                        // The current day becomes the start of the new run,
                                                                                                                                                        // and the snapshot takes over today's values so that
                                                                                                                                                        // the following days are compared against them.
                                                                                                                                                        DateTime_Von_Temp = DateTime_Temp;

                                                                                                                                                        dHauptsaison_Minimum_Chk = dHauptsaison_Minimum;
                                                                                                                                                        dHauptsaison_Maximum_2_Personen_Chk = dHauptsaison_Maximum_2_Personen;
                                                                                                                                                        dHauptsaison_Maximum_3_Personen_Chk = dHauptsaison_Maximum_3_Personen;
                                                                                                                                                        dHauptsaison_Maximum_4_Personen_Chk = dHauptsaison_Maximum_4_Personen;
                                                                                                                                                        dHauptsaison_Kai_Chk = dHauptsaison_Kai;
                                                                                                                                                        dHauptsaison_Kad_Chk = dHauptsaison_Kad;
                                                                                                                                                        iHauptsaison_Mindestaufenthalt_Chk = iHauptsaison_Mindestaufenthalt;
                                                                                                                                                        iMaximalaufenthalt_Chk = iMaximalaufenthalt;
                                                                                                                                                        bHauptsaison_Kai_Chk = bHauptsaison_Kai;
                                                                                                                                                        bHauptsaison_Kad_Chk = bHauptsaison_Kad;
                                                                                                                                                        iAnzahlZimmer_Chk = iAnzahlZimmer_Temp;
                                                                                                                                                    }

                                                                                                                                                    // On 31 December of iJahr, the open run is written
                                                                                                                                                    // up to and including that day. The snapshot already
                                                                                                                                                    // equals the day's values here, so using the day
                                                                                                                                                    // values gives the same entry. Example: a change on
                                                                                                                                                    // 31 December yields one entry ending 30 December
                                                                                                                                                    // and another covering only 31 December. Runs are
                                                                                                                                                    // written only on a change or on this date, so a
                                                                                                                                                    // period ending earlier sends nothing for its last
                                                                                                                                                    // run.
                                                                                                                                                    if (DateTime_Temp.Date == new DateTime(iJahr, 12, 31).Date)
                                                                                                                                                    {
                                                                                                                                                        // Here to_date is 31 December itself, whereas an
                                                                                                                                                        // entry written on a change ends on the day before
                                                                                                                                                        // the change.
                                                                                                                                                        UpdateRate.Rate_Plans Rate_Plans_Temp = new UpdateRate.Rate_Plans
                                                                                                                                                        {
                                                                                                                                                            rate_plan_id = Convert.ToInt32(sRateId),
                                                                                                                                                            from_date = j.Get_XmlDatum(DateTime_Von_Temp),
                                                                                                                                                            to_date = j.Get_XmlDatum(DateTime_Temp),
                                                                                                                                                            status = 1,
                                                                                                                                                            units_to_sell = iAnzahlZimmer_Chk,
                                                                                                                                                            units_sold = 0,
                                                                                                                                                            min_stay = iHauptsaison_Mindestaufenthalt,
                                                                                                                                                            max_stay = iMaximalaufenthalt,
                                                                                                                                                            cta = Convert.ToInt32(bHauptsaison_Kai),
                                                                                                                                                            ctd = Convert.ToInt32(bHauptsaison_Kad),
                                                                                                                                                            rates = new UpdateRate.Rates
                                                                                                                                                            {
                                                                                                                                                                a1 = Convert.ToInt32(Math.Ceiling(dHauptsaison_Minimum)),
                                                                                                                                                                a2 = Convert.ToInt32(Math.Ceiling(dHauptsaison_Maximum_2_Personen)),
                                                                                                                                                                a3 = Convert.ToInt32(Math.Ceiling(dHauptsaison_Maximum_3_Personen)),
                                                                                                                                                                a4 = Convert.ToInt32(Math.Ceiling(dHauptsaison_Maximum_4_Personen)),
                                                                                                                                                                c1 = Convert.ToInt32(Math.Ceiling(dHauptsaison_Kai)),
                                                                                                                                                                c2 = Convert.ToInt32(Math.Ceiling(dHauptsaison_Kad))
                                                                                                                                                            }
                                                                                                                                                        };

                                                                                                                                                        if (iVBuchFrist_Hoechster_Wert != -1)
                                                                                                                                                        {
                                                                                                                                                            Rate_Plans_Temp.cut_off_days = iVBuchFrist_Hoechster_Wert;
                                                                                                                                                        }

                                                                                                                                                        if (iVBuchFrist_Niedrigster_Wert != -1)
                                                                                                                                                        {
                                                                                                                                                            Rate_Plans_Temp.last_min_booking_days = iVBuchFrist_Niedrigster_Wert;
                                                                                                                                                        }

                                                                                                                                                        Room_Temp.rate_plans.Add(Rate_Plans_Temp);

                                                                                                                                                        // After the year-end entry, the run restarts on this
                                                                                                                                                        // day with a fresh snapshot, so any later days the
                                                                                                                                                        // loop visits are compared against the values of 31
                                                                                                                                                        // December.
                                                                                                                                                        DateTime_Von_Temp = DateTime_Temp;

                                                                                                                                                        dHauptsaison_Minimum_Chk = dHauptsaison_Minimum;
                                                                                                                                                        dHauptsaison_Maximum_2_Personen_Chk = dHauptsaison_Maximum_2_Personen;
                                                                                                                                                        dHauptsaison_Maximum_3_Personen_Chk = dHauptsaison_Maximum_3_Personen;
                                                                                                                                                        dHauptsaison_Maximum_4_Personen_Chk = dHauptsaison_Maximum_4_Personen;
                                                                                                                                                        dHauptsaison_Kai_Chk = dHauptsaison_Kai;
                                                                                                                                                        dHauptsaison_Kad_Chk = dHauptsaison_Kad;
                                                                                                                                                        iHauptsaison_Mindestaufenthalt_Chk = iHauptsaison_Mindestaufenthalt;
                                                                                                                                                        iMaximalaufenthalt_Chk = iMaximalaufenthalt;
                                                                                                                                                        bHauptsaison_Kai_Chk = bHauptsaison_Kai;
                                                                                                                                                        bHauptsaison_Kad_Chk = bHauptsaison_Kad;
                                                                                                                                                        iAnzahlZimmer_Chk = iAnzahlZimmer_Temp;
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
                                                                            }
                                                                        }
                                                                    }
                                                                }

                                                                // A room without entries is not added. This happens
                                                                // when the day loop never ran or never reached a
                                                                // change or year end.
                                                                if (Room_Temp.rate_plans.Count > 0)
                                                                {
                                                                    Rootobject_Temp.rooms.Add(Room_Temp);
                                                                }

                                                                // Nothing is sent, logged or reported when the
                                                                // request has no room.
                                                                if (Rootobject_Temp.rooms.Count > 0)
                                                                {
                                                                    // The request body is the root object with its
                                                                    // single room, turned into JSON text by j.Get_Json.
                                                                    string sMyHotelShop_Json = j.Get_Json(Rootobject_Temp);
                                                                    NameValueCollection NameValueCollection_Temp = new NameValueCollection();
                                                                    // The key and signature for the remote service
                                                                    // travel in the Authorization header through this
                                                                    // collection.
                                                                    NameValueCollection_Temp.Add("Authorization", "MHS Key=YOUR_MHS_API_KEY, Signature=YOUR_MHS_SIGNATURE");

                                                                    // The request is logged before sending, tagged with
                                                                    // the operation name, the endpoint for this property
                                                                    // and the hotel id. A failed call therefore still
                                                                    // leaves the request body in the protocol.
                                                                    j.Write_ProtokollWebservice("Connect", sMyHotelShop_Json, "UpdateRate", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/rates Request", sHotelId, "MyHotelShop");

                                                                    // Sends the JSON body with PUT and JSON content type
                                                                    // to the property's rates endpoint, built from
                                                                    // sMyHotelShopId. The other arguments of
                                                                    // j.Send_Request are passed empty, false or null as
                                                                    // shown.
                                                                    string sMyHotelShop_Response = j.Send_Request("https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/rates", sMyHotelShop_Json, "", "", "application/json", false, NameValueCollection_Temp, "PUT", "application/json", null, false, "");

                                                                    // The response is logged the same way, with Response
                                                                    // in place of Request in the label.
                                                                    j.Write_ProtokollWebservice("Connect", sMyHotelShop_Response, "UpdateRate", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/rates Response", sHotelId, "MyHotelShop");

                                                                    // Only the exact string "true" counts as success.
                                                                    // Anything else, an empty answer included, sends the
                                                                    // request and the response to support by e-mail, and
                                                                    // the method then ends without retrying.
                                                                    if (sMyHotelShop_Response != "true")
                                                                    {
                                                                        j.Write_EmailFehlerConnectFuerSupport(sHotelId, sMyHotelShop_Json, sMyHotelShop_Response, "MyHotelShop");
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
            catch (Exception ex)
            {
                // Any exception is recorded with the hotel id, the type and method name, the
                // message and the stack trace. It is not rethrown, so the caller cannot tell from
                // the call itself that sending failed. Entries built before the failure are lost,
                // because the request is only sent at the end.
                j.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The support e-mail carries the same details as the protocol entry written just
                // before it.
                j.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
    }
}
