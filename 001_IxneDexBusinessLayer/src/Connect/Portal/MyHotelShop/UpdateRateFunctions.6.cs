/*
 * Computes the price of one room category on one date, for one adult occupancy or one child price
 * tier, and appends it as a single-day rate plan to a room being built for a portal rate update.
 * Add_Rate first picks a rate plan code from the combination of active options. It then walks a
 * chain of guards. For every active option among Verpflegung, HotDeal, Fruehbucher, Bonus and
 * Kurzzeit, the guards require matching category, yearly, price and per-date entries, and any
 * missing piece silently skips the date. The price then takes the meal surcharge, the discounts,
 * the Kurzzeit surcharge and the configured markup in a fixed order before it is rounded up to a
 * whole number. An exception from the calculation is logged and sent by email rather than
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using Newtonsoft.Json;

namespace IxneDex.BusinessLayer.Connect.Portal.MyHotelShop
{
    public partial class UpdateRateFunctions
    {
        /// <summary>
        /// dPreis is the base price for the category on DateTime_Datum. A positive iBelegung
        /// selects the adult occupancy path; any other value selects the child path keyed by
        /// KinderpreisstufeId. Each set option flag needs its matching object to be non-null,
        /// because the checks below read that object's fields without testing it for null; a null
        /// object there throws and ends in the catch. Nothing is returned, so on success the only
        /// effect is on Room_Temp, through room_id and one appended entry in rate_plans.
        /// </summary>
        private void Add_Rate(ref UpdateRate.Room Room_Temp,
                              string sHotelId,
                              List<Admin.Konfiguration.Kinderpreisstufen> List_Kinderpreisstufen,
                              Admin.Schnittstellen.EmpfangendeSysteme.Portal.Myhotelshop Myhotelshop_Temp,
                              Admin.Schnittstellen.Mapping Mapping_Kategorie,
                              Admin.Konfiguration.Kategorie Kategorie_Temp,
                              DateTime DateTime_Datum,
                              double dPreis,
                              Int32 iBelegung,
                              Guid KinderpreisstufeId,
                              Kurzzeit Kurzzeit_Temp,
                              Admin.Rabatte.HotDeal HotDeal_Temp,
                              Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDaten Verpflegung_Temp,
                              Admin.Zusatzoptionen.HpVpZuschlag.Preisliste Preisliste_Verpflegungen,
                              Admin.Rabatte.Fruehbucher_LastMinute FruehbucherLastMinute_Temp,
                              Admin.Rabatte.Bonus Bonus_Temp,
                              Boolean bVerpflegung,
                              Boolean bHotDeal,
                              Boolean bFruehbucher,
                              Boolean bBonus,
                              Boolean bKurzzeit)
        {
            // Created before the try so that the catch block can use the same instance for
            // logging. It also supplies the integer check and the date formatting used further
            // down.
            Functions Functions = new Functions();

            try
            {
                // These are the ids of the options that take part. An option that is off, or whose
                // object is null, keeps Guid.Empty, and that is the value the rate plan lookup
                // below compares against.
                Guid VerpflegungId = Guid.Empty;
                Guid HotDealId = Guid.Empty;
                Guid FruehbucherId = Guid.Empty;
                Guid BonusId = Guid.Empty;
                Guid KurzzeitId = Guid.Empty;

                // The Id is taken only when the object exists and its flag is set. Both operands
                // of & are evaluated, and neither of them dereferences anything.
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

                if (Bonus_Temp != null & bBonus)
                {
                    BonusId = Bonus_Temp.Id;
                }

                if (Kurzzeit_Temp != null & bKurzzeit)
                {
                    KurzzeitId = Kurzzeit_Temp.Id;
                }

                // The standard rate code is the fallback when no option is on, or when no mapping
                // matches the combination of options.
                var sRatePlanId = Myhotelshop_Temp.sRateCodeStandard;

                // Looks for a mapping whose five ids all match the combination exactly, so an
                // inactive option must also appear as Guid.Empty in the mapping. Example: with
                // Verpflegung and Bonus on and the rest off, only a mapping holding those two ids
                // and three empty ids matches. If several mappings match, the first one wins.
                if (bVerpflegung | bHotDeal | bFruehbucher | bBonus | bKurzzeit)
                {
                    Admin.Schnittstellen.Mapping Mapping_RatePlan = Myhotelshop_Temp.L_MHS.FirstOrDefault(o => o.VId == VerpflegungId
                                                                                                                && o.HdId == HotDealId
                                                                                                                && o.FId == FruehbucherId
                                                                                                                && o.BId == BonusId
                                                                                                                && o.KzId == KurzzeitId);
                    // Without a match the standard code stays in place, so the rate is still sent,
                    // only under the standard plan.
                    if (Mapping_RatePlan != null)
                    {
                        sRatePlanId = Mapping_RatePlan.sMapSys;
                    }
                }

                // The room mapping and the chosen rate plan code must both be non-blank and pass
                // Check_Integer, because both are later passed to Convert.ToInt32. If either check
                // fails, nothing is added and nothing is logged.
                if (Mapping_Kategorie != null &&
                    !String.IsNullOrWhiteSpace(Mapping_Kategorie.sMapSys) && Functions.Check_Integer(Mapping_Kategorie.sMapSys) &&
                    !String.IsNullOrWhiteSpace(sRatePlanId) && Functions.Check_Integer(sRatePlanId))
                {
                    // Only some price kinds are handled. HotDeal and Fruehbucher must use
                    // Standard, and Bonus must use Standard or BetragProTag. Any other kind means
                    // the method adds nothing for this date.
                    if (!bHotDeal || bHotDeal && HotDeal_Temp.enumPreisart == Admin.Rabatte.HotDeal.EnumPreisart.Standard)
                    {
                        if (!bFruehbucher || bFruehbucher && FruehbucherLastMinute_Temp.enumPreisart == Admin.Rabatte.Fruehbucher_LastMinute.EnumPreisart.Standard)
                        {
                            if (!bBonus || bBonus && (Bonus_Temp.enumPreisart == Admin.Rabatte.Bonus.EnumPreisart.BetragProTag || Bonus_Temp.enumPreisart == Admin.Rabatte.Bonus.EnumPreisart.Standard))
                            {
                                // Every guard from here on follows one rule. An option that is off
                                // passes, and an option that is on must have the list that the
                                // next lookup reads. The L_K lists are searched by category id
                                // below.
                                if (!bHotDeal || bHotDeal && HotDeal_Temp.L_K != null)
                                {
                                    if (!bFruehbucher || bFruehbucher && FruehbucherLastMinute_Temp.L_K != null)
                                    {
                                        if (!bBonus || bBonus && Bonus_Temp.L_K != null)
                                        {
                                            if (!bKurzzeit || bKurzzeit && Kurzzeit_Temp.L_K != null)
                                            {
                                                // These hold each active option's entry for this
                                                // category, matched on KId. Verpflegung has no such
                                                // per-category list in this method.
                                                Kategorie Categorie_HotDeal = null;
                                                Kategorie Categorie_Fruehbucher = null;
                                                Kategorie Categorie_Bonus = null;
                                                Kategorie Categorie_Kurzzeit = null;

                                                if (bHotDeal)
                                                {
                                                    // FirstOrDefault returns the first entry for the
                                                    // category. A null result is not an error at this
                                                    // point, but it fails the combined check right
                                                    // after.
                                                    Categorie_HotDeal = HotDeal_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                }

                                                if (bFruehbucher)
                                                {
                                                    Categorie_Fruehbucher = FruehbucherLastMinute_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                }

                                                if (bBonus)
                                                {
                                                    Categorie_Bonus = Bonus_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                }

                                                if (bKurzzeit)
                                                {
                                                    Categorie_Kurzzeit = Kurzzeit_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                }

                                                // An active option that does not cover
                                                // Kategorie_Temp leaves this date without a rate.
                                                if ((!bHotDeal || bHotDeal && Categorie_HotDeal != null) &&
                                                    (!bFruehbucher || bFruehbucher && Categorie_Fruehbucher != null) &&
                                                    (!bBonus || bBonus && Categorie_Bonus != null) && (!bKurzzeit || bKurzzeit && Categorie_Kurzzeit != null))
                                                {
                                                    // Verpflegung needs the price list and its own L_Z.
                                                    // Each other active option needs both L_Z, searched
                                                    // by year, and L_P, searched by category.
                                                    if (!bVerpflegung || bVerpflegung && Preisliste_Verpflegungen != null && Verpflegung_Temp.L_Z != null)
                                                    {
                                                        if (!bHotDeal || bHotDeal && HotDeal_Temp.L_Z != null && HotDeal_Temp.L_P != null)
                                                        {
                                                            if (!bFruehbucher || bFruehbucher && FruehbucherLastMinute_Temp.L_Z != null && FruehbucherLastMinute_Temp.L_P != null)
                                                            {
                                                                if (!bBonus || bBonus && Bonus_Temp.L_Z != null && Bonus_Temp.L_P != null)
                                                                {
                                                                    if (!bKurzzeit || bKurzzeit && Kurzzeit_Temp.L_Z != null && Kurzzeit_Temp.L_P != null)
                                                                    {
                                                                        // These hold each active option's yearly entry. The
                                                                        // yearly entries carry the L_A lists that are
                                                                        // consulted per date further down.
                                                                        Zulassen Zulassen_Verpflegung = null;
                                                                        Zulassen Zulassen_HotDeal = null;
                                                                        Zulassen Zulassen_Fruehbucher = null;
                                                                        Zulassen Zulassen_Bonus = null;
                                                                        Zulassen Zulassen_Kurzzeit = null;

                                                                        // L_Z entries are picked by the calendar year of
                                                                        // DateTime_Datum. A date in a year that has no entry
                                                                        // drops out at the next combined check.
                                                                        if (bVerpflegung)
                                                                        {
                                                                            Zulassen_Verpflegung = Verpflegung_Temp.L_Z.FirstOrDefault(o => o.iJahr == DateTime_Datum.Year);
                                                                        }

                                                                        if (bHotDeal)
                                                                        {
                                                                            Zulassen_HotDeal = HotDeal_Temp.L_Z.FirstOrDefault(o => o.iJahr == DateTime_Datum.Year);
                                                                        }

                                                                        if (bFruehbucher)
                                                                        {
                                                                            Zulassen_Fruehbucher = FruehbucherLastMinute_Temp.L_Z.FirstOrDefault(o => o.iJahr == DateTime_Datum.Year);
                                                                        }

                                                                        if (bBonus)
                                                                        {
                                                                            Zulassen_Bonus = Bonus_Temp.L_Z.FirstOrDefault(o => o.iJahr == DateTime_Datum.Year);
                                                                        }

                                                                        if (bKurzzeit)
                                                                        {
                                                                            Zulassen_Kurzzeit = Kurzzeit_Temp.L_Z.FirstOrDefault(o => o.iJahr == DateTime_Datum.Year);
                                                                        }

                                                                        // Besides the yearly entries, Verpflegung also needs
                                                                        // Preisliste_Verpflegungen.L_P, which is read next.
                                                                        if ((!bVerpflegung || bVerpflegung && Preisliste_Verpflegungen.L_P != null && Zulassen_Verpflegung != null) &&
                                                                            (!bHotDeal || bHotDeal && Zulassen_HotDeal != null) &&
                                                                            (!bFruehbucher || bFruehbucher && Zulassen_Fruehbucher != null) &&
                                                                            (!bBonus || bBonus && Zulassen_Bonus != null) &&
                                                                            (!bKurzzeit || bKurzzeit && Zulassen_Kurzzeit != null))
                                                                        {
                                                                            // The Verpflegung price entry is found by the
                                                                            // Verpflegung id, and the option prices are found by
                                                                            // category id. As a result, one meal price list
                                                                            // serves every category.
                                                                            Admin.Zusatzoptionen.HpVpZuschlag.Preise Preise_Verpflegung = null;
                                                                            Preis Preis_HotDeal = null;
                                                                            Preis Preis_Fruehbucher = null;
                                                                            Preis Preis_Bonus = null;
                                                                            Preis Preis_Kurzzeit = null;

                                                                            // A price lookup can miss. A null here is tested in
                                                                            // the combined condition that follows, so a missing
                                                                            // price entry means no rate for this date.
                                                                            if (bVerpflegung)
                                                                            {
                                                                                Preise_Verpflegung = Preisliste_Verpflegungen.L_P.FirstOrDefault(o => o.VId == Verpflegung_Temp.Id);

                                                                            }

                                                                            if (bHotDeal)
                                                                            {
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

                                                                            // Every active option must have its price entry.
                                                                            // Verpflegung also needs its per-date list L_PD and
                                                                            // the L_A of its yearly entry, and HotDeal needs the
                                                                            // L_A of its yearly entry, because these lists are
                                                                            // searched by date below.
                                                                            if ((!bVerpflegung || bVerpflegung && Preise_Verpflegung != null && Preise_Verpflegung.L_PD != null && Zulassen_Verpflegung.L_A != null) &&
                                                                                (!bHotDeal || bHotDeal && Zulassen_HotDeal.L_A != null && Preis_HotDeal != null) &&
                                                                                (!bFruehbucher || bFruehbucher && Zulassen_Fruehbucher != null && Preis_Fruehbucher != null) &&
                                                                                (!bBonus || bBonus && Zulassen_Bonus != null && Preis_Bonus != null) &&
                                                                                (!bKurzzeit || bKurzzeit && Zulassen_Kurzzeit != null && Preis_Kurzzeit != null))
                                                                            {
                                                                                // These hold the per-date entries: the meal price
                                                                                // for the day, and one L_A entry per active option.
                                                                                Admin.Zusatzoptionen.HpVpZuschlag.PreisDatum PreisDatum_Verpflegung = null;
                                                                                Aktiv Activ_Verpflegung = null;
                                                                                Aktiv Aktiv_HotDeal = null;
                                                                                Aktiv Aktiv_Fruehbucher = null;
                                                                                Aktiv Aktiv_Bonus = null;
                                                                                Aktiv Aktiv_Kurzzeit = null;

                                                                                // Date lookups compare only the Date part, so a time
                                                                                // of day on DateTime_Datum or on the stored entries
                                                                                // does not matter. The meal price for the day comes
                                                                                // from L_PD, which is separate from the activation
                                                                                // entry in L_A.
                                                                                if (bVerpflegung)
                                                                                {
                                                                                    PreisDatum_Verpflegung = Preise_Verpflegung.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                                                }

                                                                                if (bVerpflegung)
                                                                                {
                                                                                    Activ_Verpflegung = Zulassen_Verpflegung.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                                                }

                                                                                if (bHotDeal)
                                                                                {
                                                                                    Aktiv_HotDeal = Zulassen_HotDeal.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                                                }

                                                                                if (bFruehbucher)
                                                                                {
                                                                                    Aktiv_Fruehbucher = Zulassen_Fruehbucher.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                                                }

                                                                                if (bBonus)
                                                                                {
                                                                                    Aktiv_Bonus = Zulassen_Bonus.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                                                }

                                                                                if (bKurzzeit)
                                                                                {
                                                                                    Aktiv_Kurzzeit = Zulassen_Kurzzeit.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                                                }

                                                                                // Each active option needs an L_A entry for the
                                                                                // date. Only the Kurzzeit entry's bAktiv flag is
                                                                                // read later; for the other options the existence of
                                                                                // the entry is enough.
                                                                                if ((!bVerpflegung || bVerpflegung && Activ_Verpflegung != null) &&
                                                                                    (!bHotDeal || bHotDeal && Aktiv_HotDeal != null) &&
                                                                                    (!bFruehbucher || bFruehbucher && Aktiv_Fruehbucher != null) &&
                                                                                    (!bBonus || bBonus && Aktiv_Bonus != null) &&
                                                                                    (!bKurzzeit || bKurzzeit && Aktiv_Kurzzeit != null))
                                                                                {
                                                                                    // From here on the rate will be added. room_id is
                                                                                    // written on the shared Room_Temp on every
                                                                                    // successful call, so the last successful call
                                                                                    // decides its value.
                                                                                    Room_Temp.room_id = Convert.ToInt32(Mapping_Kategorie.sMapSys);

                                                                                    // Each plan covers a single day. from_date and
                                                                                    // to_date are the same date formatted by
                                                                                    // Get_XmlDatum, and rate_plan_id is the code chosen
                                                                                    // above.
                                                                                    UpdateRate.Rate_Plans Rate_Plan = new UpdateRate.Rate_Plans
                                                                                    {
                                                                                        rate_plan_id = Convert.ToInt32(sRatePlanId),
                                                                                        from_date = Functions.Get_XmlDatum(DateTime_Datum),
                                                                                        to_date = Functions.Get_XmlDatum(DateTime_Datum)
                                                                                    };

                                                                                    // These are the values read from the option price
                                                                                    // entries, and an inactive option keeps 0. Whether a
                                                                                    // value acts as a percentage or as an amount depends
                                                                                    // on the price kind checked further down.
                                                                                    Double Preis_Prozent_Kurzzeit = 0;

                                                                                    if (bKurzzeit)
                                                                                    {
                                                                                        // For Kurzzeit on the adult path, the price kind
                                                                                        // decides whether this value is a percentage or an
                                                                                        // amount.
                                                                                        Preis_Prozent_Kurzzeit = Preis_Kurzzeit.dPreis;
                                                                                    }

                                                                                    Double Preis_Prozent_Bonus = 0;

                                                                                    if (bBonus)
                                                                                    {
                                                                                        // For Bonus, BetragProTag makes this value an amount
                                                                                        // per day, and Standard makes it a percentage.
                                                                                        Preis_Prozent_Bonus = Preis_Bonus.dPreis;
                                                                                    }

                                                                                    Double Preis_Prozent_Fruehbucher = 0;

                                                                                    if (bFruehbucher)
                                                                                    {
                                                                                        Preis_Prozent_Fruehbucher = Preis_Fruehbucher.dPreis;
                                                                                    }

                                                                                    Double Preis_Prozent_HotDeal = 0;

                                                                                    if (bHotDeal)
                                                                                    {
                                                                                        Preis_Prozent_HotDeal = Preis_HotDeal.dPreis;
                                                                                    }

                                                                                    // A positive iBelegung is an adult occupancy and
                                                                                    // fills one of a1 to a4. Zero or a negative value
                                                                                    // selects the child path, which fills c1 or c2
                                                                                    // through KinderpreisstufeId.
                                                                                    if (iBelegung > 0)
                                                                                    {
                                                                                        // This stays 0 unless Verpflegung is on.
                                                                                        Double Preis_Prozent_Verpflegung = 0;

                                                                                        if (bVerpflegung)
                                                                                        {
                                                                                            // On the adult path the meal price is per person:
                                                                                            // the daily price times the occupancy. Example: a
                                                                                            // base of 175 with a daily meal price of 12.50 for 2
                                                                                            // persons becomes 200.00.
                                                                                            Preis_Prozent_Verpflegung = PreisDatum_Verpflegung.dPreis * iBelegung;
                                                                                        }

                                                                                        if (bVerpflegung)
                                                                                        {
                                                                                            dPreis = dPreis + Preis_Prozent_Verpflegung;
                                                                                        }

                                                                                        // The discounts apply one after another to the
                                                                                        // already reduced price, and each result is rounded
                                                                                        // to two decimals, so they compound rather than add.
                                                                                        // Example: 200 with HotDeal 10 gives 180.00, then
                                                                                        // Fruehbucher 5 gives 171.00, not 170.
                                                                                        if (bHotDeal)
                                                                                        {
                                                                                            dPreis = Math.Round((dPreis - ((Preis_Prozent_HotDeal / 100) * dPreis)), 2);
                                                                                        }

                                                                                        if (bFruehbucher)
                                                                                        {
                                                                                            dPreis = Math.Round((dPreis - ((Preis_Prozent_Fruehbucher / 100) * dPreis)), 2);
                                                                                        }

                                                                                        // A BetragProTag bonus subtracts its value as a
                                                                                        // fixed amount per day, while the Standard kind
                                                                                        // subtracts a percentage. Example: 171 minus a
                                                                                        // BetragProTag bonus of 15 gives 156.00.
                                                                                        if (bBonus)
                                                                                        {
                                                                                            if (Bonus_Temp.enumPreisart == Admin.Rabatte.Bonus.EnumPreisart.BetragProTag)
                                                                                            {
                                                                                                // This can take the price to zero or below. The
                                                                                                // markup below is then skipped, because it requires
                                                                                                // a positive price.
                                                                                                dPreis = Math.Round((dPreis - Preis_Prozent_Bonus), 2);
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                dPreis = Math.Round((dPreis - ((Preis_Prozent_Bonus / 100) * dPreis)), 2);
                                                                                            }
                                                                                        }

                                                                                        // Kurzzeit raises the price, and only when the day's
                                                                                        // L_A entry has bAktiv set. Prozent adds p percent
                                                                                        // once, ProzentProPerson adds it once per person,
                                                                                        // BetragProPerson adds the amount per person, and
                                                                                        // any other kind adds the amount once. Example: 156
                                                                                        // with ProzentProPerson 5 and 2 persons becomes 156
                                                                                        // + 7.80 × 2 = 171.60.
                                                                                        if (bKurzzeit)
                                                                                        {
                                                                                            if (Aktiv_Kurzzeit.bAktiv)
                                                                                            {
                                                                                                if (Kurzzeit_Temp.enumPreisart == Kurzzeit.EnumPreisart.Prozent)
                                                                                                {
                                                                                                    dPreis = Math.Round((dPreis + ((Preis_Prozent_Kurzzeit / 100) * dPreis)), 2);
                                                                                                }
                                                                                                else if (Kurzzeit_Temp.enumPreisart == Kurzzeit.EnumPreisart.ProzentProPerson)
                                                                                                {
                                                                                                    // With 2 persons and a value of 5, this amounts to
                                                                                                    // adding 10 percent of the current price.
                                                                                                    dPreis = Math.Round((dPreis + (((Preis_Prozent_Kurzzeit / 100) * dPreis) * iBelegung)), 2);
                                                                                                }
                                                                                                else if (Kurzzeit_Temp.enumPreisart == Kurzzeit.EnumPreisart.BetragProPerson)
                                                                                                {
                                                                                                    // Example: an amount of 8 for 3 persons adds 24.
                                                                                                    dPreis = Math.Round((dPreis + (Preis_Prozent_Kurzzeit * iBelegung)), 2);
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    // Every remaining price kind is treated as a flat
                                                                                                    // amount added once.
                                                                                                    dPreis = Math.Round((dPreis + Preis_Prozent_Kurzzeit), 2);
                                                                                                }
                                                                                            }
                                                                                        }

                                                                                        // The markup applies only when both it and the price
                                                                                        // are positive. Betrag adds a flat amount, and any
                                                                                        // other kind adds dAufpreis percent. The result is
                                                                                        // not rounded again. Example: 171.60 with 10 percent
                                                                                        // gives 188.76.
                                                                                        if (Myhotelshop_Temp.dAufpreis > 0 && dPreis > 0)
                                                                                        {
                                                                                            if (Myhotelshop_Temp.enumPreisart == EnumPreisart.Betrag)
                                                                                            {
                                                                                                dPreis += Myhotelshop_Temp.dAufpreis;
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                // dPreis / 100 × dAufpreis is dAufpreis percent of
                                                                                                // the current price.
                                                                                                dPreis += (dPreis / 100) * Myhotelshop_Temp.dAufpreis;
                                                                                            }
                                                                                        }

                                                                                        // The price is rounded up to a whole number, so
                                                                                        // 188.76 becomes 189. Only occupancies 1 to 4 have a
                                                                                        // field; for a higher value no price is set, yet the
                                                                                        // plan is still appended below. A value beyond the
                                                                                        // Int32 range throws and ends in the catch.
                                                                                        if (iBelegung == 1)
                                                                                        {
                                                                                            Rate_Plan.rates.a1 = Convert.ToInt32(Math.Ceiling(dPreis));
                                                                                        }
                                                                                        else if (iBelegung == 2)
                                                                                        {
                                                                                            Rate_Plan.rates.a2 = Convert.ToInt32(Math.Ceiling(dPreis));
                                                                                        }
                                                                                        else if (iBelegung == 3)
                                                                                        {
                                                                                            Rate_Plan.rates.a3 = Convert.ToInt32(Math.Ceiling(dPreis));
                                                                                        }
                                                                                        else if (iBelegung == 4)
                                                                                        {
                                                                                            Rate_Plan.rates.a4 = Convert.ToInt32(Math.Ceiling(dPreis));
                                                                                        }
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        // On the child path the meal price is taken once,
                                                                                        // not multiplied by the occupancy. It starts from
                                                                                        // the adult daily price and is replaced by the child
                                                                                        // tier's own price for the date when the price entry
                                                                                        // has one.
                                                                                        Double Preis_Verpflegung = 0;

                                                                                        Admin.Konfiguration.Kinderpreisstufen Kinderpreisstufe = null;

                                                                                        if (bVerpflegung)
                                                                                        {
                                                                                            Preis_Verpflegung = PreisDatum_Verpflegung.dPreis;

                                                                                            // Every level of the child tier lookup is optional.
                                                                                            // A missing L_Kps, tier entry, L_PD or date entry
                                                                                            // simply keeps the adult daily meal price.
                                                                                            if (Preise_Verpflegung.L_Kps != null)
                                                                                            {
                                                                                                Admin.Zusatzoptionen.HpVpZuschlag.Kinderpreisstufe Kinderpreisstufe_Verpflegung = Preise_Verpflegung.L_Kps
                                                                                                                                                                                          .FirstOrDefault(o => o.KpsId == KinderpreisstufeId);

                                                                                                if (Kinderpreisstufe_Verpflegung != null)
                                                                                                {
                                                                                                    if (Kinderpreisstufe_Verpflegung.L_PD != null)
                                                                                                    {
                                                                                                        Admin.Zusatzoptionen.HpVpZuschlag.PreisDatum PreisDatum_Kinderpreisstufe = Kinderpreisstufe_Verpflegung.L_PD
                                                                                                            .FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);

                                                                                                        if (PreisDatum_Kinderpreisstufe != null)
                                                                                                        {
                                                                                                            // The tier's date price replaces the default meal
                                                                                                            // price rather than being added to it.
                                                                                                            Preis_Verpflegung = PreisDatum_Kinderpreisstufe.dPreis;
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }

                                                                                        if (bVerpflegung)
                                                                                        {
                                                                                            // Example: a base of 40 plus a child meal price of
                                                                                            // 20 gives 60.
                                                                                            dPreis = dPreis + Preis_Verpflegung;
                                                                                        }

                                                                                        // The HotDeal and Fruehbucher discounts compound
                                                                                        // exactly as on the adult path. Example: 60 with
                                                                                        // HotDeal 10 gives 54.00.
                                                                                        if (bHotDeal)
                                                                                        {
                                                                                            dPreis = Math.Round((dPreis - ((Preis_Prozent_HotDeal / 100) * dPreis)), 2);
                                                                                        }

                                                                                        if (bFruehbucher)
                                                                                        {
                                                                                            dPreis = Math.Round((dPreis - ((Preis_Prozent_Fruehbucher / 100) * dPreis)), 2);
                                                                                        }

                                                                                        // For children only a percentage Bonus is deducted,
                                                                                        // and a BetragProTag bonus leaves the child price
                                                                                        // unchanged. Example: 60 with a Standard bonus of 10
                                                                                        // gives 54.00.
                                                                                        if (bBonus && Bonus_Temp.enumPreisart != Admin.Rabatte.Bonus.EnumPreisart.BetragProTag)
                                                                                        {
                                                                                            dPreis = Math.Round((dPreis - ((Preis_Prozent_Bonus / 100) * dPreis)), 2);
                                                                                        }

                                                                                        // Here Kurzzeit is always added as a percentage,
                                                                                        // regardless of its price kind and without reading
                                                                                        // bAktiv. Example: 54 with a value of 5 gives 56.70.
                                                                                        if (bKurzzeit)
                                                                                        {
                                                                                            dPreis = Math.Round((dPreis + ((Preis_Prozent_Kurzzeit / 100) * dPreis)), 2);
                                                                                        }

                                                                                        // The same markup rule applies as on the adult path:
                                                                                        // it is used only when both the markup and the price
                                                                                        // are positive.
                                                                                        if (Myhotelshop_Temp.dAufpreis > 0 && dPreis > 0)
                                                                                        {
                                                                                            if (Myhotelshop_Temp.enumPreisart == EnumPreisart.Betrag)
                                                                                            {
                                                                                                dPreis += Myhotelshop_Temp.dAufpreis;
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                dPreis += (dPreis / 100) * Myhotelshop_Temp.dAufpreis;
                                                                                            }
                                                                                        }

                                                                                        // The tier's position in List_Kinderpreisstufen
                                                                                        // selects the field, not its id. The first tier
                                                                                        // fills c1 and the second fills c2. A tier that is
                                                                                        // missing from the list, or sits at a later
                                                                                        // position, sets no child price, and the plan is
                                                                                        // still appended. Example: 56.70 at position 0 gives
                                                                                        // c1 = 57.
                                                                                        Kinderpreisstufe = List_Kinderpreisstufen.FirstOrDefault(o => o.Id == KinderpreisstufeId);

                                                                                        if (Kinderpreisstufe != null)
                                                                                        {
                                                                                            // Positions count from zero, so the order of the
                                                                                            // list decides which tier becomes c1 and which
                                                                                            // becomes c2.
                                                                                            Int32 iPositionInListe = List_Kinderpreisstufen.IndexOf(Kinderpreisstufe);

                                                                                            if (iPositionInListe == 0)
                                                                                            {
                                                                                                Rate_Plan.rates.c1 = Convert.ToInt32(Math.Ceiling(dPreis));
                                                                                            }
                                                                                            else if (iPositionInListe == 1)
                                                                                            {
                                                                                                Rate_Plan.rates.c2 = Convert.ToInt32(Math.Ceiling(dPreis));
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                    // The plan is appended whichever path ran, even when
                                                                                    // no price field was set. Changes made through the
                                                                                    // ref parameter are seen by the caller.
                                                                                    Room_Temp.rate_plans.Add(Rate_Plan);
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
            catch (Exception exc)
            {
                // Any exception in the calculation is logged with the hotel id, component, class
                // name, method name, message and stack trace. It is not rethrown, so the caller
                // cannot tell a failure from a skipped date. Room_Temp may also already carry a
                // new room_id without a matching plan.
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, exc.Message, exc.StackTrace);

                // The email is sent after the log entry and carries the same details apart from
                // the component name.
                Functions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, exc.Message, exc.StackTrace);
            }
        }
    }
}
