/*
 * Turns one date's room prices, child prices, meal-plan surcharges and arrival-day flags for a
 * single category into RateUpdate entries for a Lanlavik update request. Get_Preis and
 * Get_Kinderpreis look up the category in a price list. They append one entry per occupancy or per
 * child price level to the caller's date range, then repeat that for every mapped meal plan:
 * Closed when the plan is not bookable on that date, Open with a combined price otherwise. Both
 * apply the interface's markup, a flat amount or a percentage, before rounding to two decimals.
 * Get_Anreisetage reports whether the category is flagged active on the date in the arrival-day
 * settings, and every method logs a failure, sends an error email and rethrows.
 */
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Schnittstellen;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Lanlavik
{
    public partial class UpdateRequestFunctions
    {
        /// <summary>
        /// Appends to DateRange_Temp.List_RateUpdate rather than returning anything, so the caller
        /// reads the result from the list it passed in. The occupancy range iBelegungMin to
        /// iBelegungMax is inclusive, and if min exceeds max no per-occupancy entries are produced.
        /// The three restriction strings are copied through unchanged when non-blank. When bPreise
        /// is false, base entries still carry status and restrictions but no rate value, and the
        /// meal-plan section is skipped entirely.
        /// </summary>
        private void Get_Preis(
            ref UpdateRequest.DateRange DateRange_Temp,
            Admin.Preise.Preisliste Preisliste_Temp,
            Guid KategorieId,
            DateTime DateTime_Temp,
            int iBelegungMin,
            int iBelegungMax,
            string sHotelId,
            string sMindestaufenthalt,
            string sAnreise,
            string sAbreise,
            bool bPreise,
            Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Lanlavik Lanlavik_Temp,
            List<HpVpZuschlagDaten> List_Verpflegungen,
            Admin.Zusatzoptionen.HpVpZuschlag.Preisliste Preisliste_Verpflegungen
            )
        {
            // One Functions instance serves both the integer parsing of rate codes and the error
            // reporting in the catch block.
            Functions clsFunctions = new Functions();

            try
            {
                // Every later step, including the meal plans, is nested under this check, so a
                // missing price list or price collection means nothing at all is appended.
                if (Preisliste_Temp != null && Preisliste_Temp.L_P != null)
                {
                    // Only the first price entry for the category is used; any further entries
                    // with the same KId are ignored.
                    Admin.Preise.Preise Preis_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == KategorieId);
                    if (Preis_Temp != null && Preis_Temp.L_P != null)
                    {
                        // A blank standard rate code suppresses only the base-rate entries; the
                        // meal-plan block below still runs because it sits outside this if.
                        if (!string.IsNullOrWhiteSpace(Lanlavik_Temp.sRateCodeStandard))
                        {
                            // Example: min 1 and max 3 give three entries, with occupancy "1", "2"
                            // and "3", all carrying the same rate id.
                            for (int iBelegung = iBelegungMin; iBelegung <= iBelegungMax; iBelegung++)
                            {
                                // The target rate id comes from converting the interface's
                                // standard rate code string with Get_Integer; base entries always
                                // start as Open here.
                                UpdateRequest.RateUpdate RateUpdate_Temp = new UpdateRequest.RateUpdate
                                {
                                    iId = clsFunctions.Get_Integer(Lanlavik_Temp.sRateCodeStandard),
                                    sOccupancy = iBelegung.ToString(),
                                    sStatus = "Open"
                                };

                                // Minimum stay, closed-to-arrival and closed-to-departure are set
                                // only when a value is given, so blank inputs leave those fields
                                // as the RateUpdate was constructed.
                                if (!string.IsNullOrWhiteSpace(sMindestaufenthalt))
                                {
                                    RateUpdate_Temp.sMinLos = sMindestaufenthalt;
                                }

                                if (!string.IsNullOrWhiteSpace(sAnreise))
                                {
                                    RateUpdate_Temp.sCta = sAnreise;
                                }

                                if (!string.IsNullOrWhiteSpace(sAbreise))
                                {
                                    RateUpdate_Temp.sCtd = sAbreise;
                                }

                                // Without prices the entry still goes out, carrying only status
                                // and restrictions.
                                if (bPreise)
                                {
                                    Person Person_Temp = null;
                                    // For per-person pricing the price row whose iAnz equals the
                                    // current occupancy is used, e.g. occupancy 2 picks the row
                                    // with iAnz 2. For any other price type the single row marked
                                    // iAnz -1 serves every occupancy, so all occupancies get the
                                    // same room price.
                                    if (Preis_Temp.enumPreisArt == global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson)
                                    {
                                        Person_Temp = Preis_Temp.L_P.FirstOrDefault(o => o.iAnz == iBelegung);
                                    }
                                    else
                                    {
                                        Person_Temp = Preis_Temp.L_P.FirstOrDefault(o => o.iAnz == -1);
                                    }

                                    // If no matching row or date entry exists, the entry is still
                                    // appended below, just without a rate value set by this
                                    // method.
                                    if (Person_Temp != null && Person_Temp.L_PD != null)
                                    {
                                        // Dates are compared by their Date part only, so any
                                        // time-of-day component on either side is ignored.
                                        Admin.Preise.PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                        if (PreisDatum_Temp != null)
                                        {
                                            double dPreis = PreisDatum_Temp.dPreis;

                                            // The markup is applied only when both the markup and
                                            // the price are positive, so a zero price stays zero
                                            // rather than becoming the flat surcharge.
                                            if (Lanlavik_Temp.dAufpreis > 0 && dPreis > 0)
                                            {
                                                // Betrag adds the markup as a fixed amount, e.g. 80
                                                // + 5 = 85; any other price type treats it as a
                                                // percentage, e.g. 80 + (80 / 100) * 10 = 88.
                                                if (Lanlavik_Temp.enumPreisart == EnumPreisart.Betrag)
                                                {
                                                    dPreis += Lanlavik_Temp.dAufpreis;
                                                }
                                                else
                                                {
                                                    dPreis += (dPreis / 100) * Lanlavik_Temp.dAufpreis;
                                                }
                                            }

                                            // Rounds to two decimals with midpoint away from zero,
                                            // so 85.125 becomes 85.13 instead of banker's rounding
                                            // to 85.12.
                                            RateUpdate_Temp.Rate.dValue = Math.Round(dPreis, 2, MidpointRounding.AwayFromZero);
                                        }
                                    }
                                }

                                // Added whether or not a price was found, so every occupancy in
                                // the range gets an entry once the standard rate code is set.
                                DateRange_Temp.List_RateUpdate.Add(RateUpdate_Temp);
                            }
                        }

                        // Meal-plan entries are produced only when prices are being sent. This
                        // block runs even if the standard rate code was blank.
                        if (List_Verpflegungen != null & bPreise)
                        {
                            // Each meal plan is handled independently; a plan with no mapping in
                            // the interface produces no entries.
                            for (int iVerpflegung = 0; iVerpflegung < List_Verpflegungen.Count; iVerpflegung++)
                            {
                                if (Lanlavik_Temp.L_R != null)
                                {
                                    // One meal plan can be mapped to several target rates in the
                                    // interface. Each matching mapping gets its own full set of
                                    // entries under its own mapped id.
                                    List<Mapping> L_Mapping = Lanlavik_Temp.L_R.Where(x => x.RId == List_Verpflegungen[iVerpflegung].Id).ToList();
                                    if (L_Mapping != null)
                                    {
                                        foreach (var Mapping_Temp in L_Mapping)
                                        {
                                            // Mappings with bPreiseSenden switched off are skipped
                                            // without sending even a Closed status.
                                            if (Mapping_Temp.bPreiseSenden)
                                            {
                                                // A plan counts as bookable only when three
                                                // conditions hold: the category is listed for it and
                                                // active, it has an entry for the date's year, and
                                                // that year's entry for the exact date is active.
                                                // Otherwise it stays false.
                                                bool bBuchbar = false;

                                                if (List_Verpflegungen[iVerpflegung].L_K != null)
                                                {
                                                    // The first category entry for the plan decides; an
                                                    // inactive entry makes the plan unbookable for this
                                                    // category.
                                                    Kategorie Kategorie_Verpflegung = List_Verpflegungen[iVerpflegung].L_K.FirstOrDefault(x => x.KId == KategorieId);
                                                    if (Kategorie_Verpflegung != null && Kategorie_Verpflegung.bAktiv && List_Verpflegungen[iVerpflegung].L_Z != null)
                                                    {
                                                        // Availability is kept per calendar year, so the
                                                        // year of DateTime_Temp selects which list of daily
                                                        // flags is checked.
                                                        Zulassen Zulassen_Temp = List_Verpflegungen[iVerpflegung].L_Z.FirstOrDefault(x => x.iJahr == DateTime_Temp.Year);
                                                        if (Zulassen_Temp != null && Zulassen_Temp.L_A != null)
                                                        {
                                                            // A missing entry for that date leaves the plan
                                                            // closed.
                                                            if (Zulassen_Temp.L_A.FirstOrDefault(x => x.Datum.Date == DateTime_Temp.Date)?.bAktiv == true)
                                                            {
                                                                bBuchbar = true;
                                                            }
                                                        }
                                                    }
                                                }

                                                // An unbookable plan is pushed as Closed for every
                                                // occupancy in the range, with restrictions but
                                                // never a rate value.
                                                if (!bBuchbar)
                                                {
                                                    for (int iBelegung = iBelegungMin; iBelegung <= iBelegungMax; iBelegung++)
                                                    {
                                                        // Meal-plan entries use the mapping's sMapSys as the
                                                        // target rate id instead of the standard rate code.
                                                        UpdateRequest.RateUpdate RateUpdate_Vp = new UpdateRequest.RateUpdate
                                                        {
                                                            iId = clsFunctions.Get_Integer(Mapping_Temp.sMapSys),
                                                            sOccupancy = iBelegung.ToString(),
                                                            sStatus = "Closed"
                                                        };

                                                        if (!string.IsNullOrWhiteSpace(sMindestaufenthalt))
                                                        {
                                                            RateUpdate_Vp.sMinLos = sMindestaufenthalt;
                                                        }

                                                        if (!string.IsNullOrWhiteSpace(sAnreise))
                                                        {
                                                            RateUpdate_Vp.sCta = sAnreise;
                                                        }

                                                        if (!string.IsNullOrWhiteSpace(sAbreise))
                                                        {
                                                            RateUpdate_Vp.sCtd = sAbreise;
                                                        }

                                                        DateRange_Temp.List_RateUpdate.Add(RateUpdate_Vp);
                                                    }
                                                }
                                                else if (Preisliste_Verpflegungen != null && Preisliste_Verpflegungen.L_P != null)
                                                {
                                                    // A bookable plan without a meal price list, or
                                                    // without prices for this plan, produces no entry at
                                                    // all for this mapping, neither Open nor Closed.
                                                    Admin.Zusatzoptionen.HpVpZuschlag.Preise Preis_VpTemp = Preisliste_Verpflegungen.L_P.FirstOrDefault(o => o.VId == List_Verpflegungen[iVerpflegung].Id);
                                                    if (Preis_VpTemp != null && Preis_VpTemp.L_PD != null)
                                                    {
                                                        // One Open entry per occupancy, mirroring the
                                                        // base-rate loop but under the mapped id.
                                                        for (int iBelegung = iBelegungMin; iBelegung <= iBelegungMax; iBelegung++)
                                                        {
                                                            UpdateRequest.RateUpdate RateUpdate_Vp = new UpdateRequest.RateUpdate
                                                            {
                                                                iId = clsFunctions.Get_Integer(Mapping_Temp.sMapSys),
                                                                sOccupancy = iBelegung.ToString(),
                                                                sStatus = "Open"
                                                            };

                                                            if (!string.IsNullOrWhiteSpace(sMindestaufenthalt))
                                                            {
                                                                RateUpdate_Vp.sMinLos = sMindestaufenthalt;
                                                            }

                                                            if (!string.IsNullOrWhiteSpace(sAnreise))
                                                            {
                                                                RateUpdate_Vp.sCta = sAnreise;
                                                            }

                                                            if (!string.IsNullOrWhiteSpace(sAbreise))
                                                            {
                                                                RateUpdate_Vp.sCtd = sAbreise;
                                                            }

                                                            // The room price row is chosen exactly as for the
                                                            // base rate: per occupancy for per-person pricing,
                                                            // otherwise the shared iAnz -1 row.
                                                            Person Person_Temp = null;
                                                            if (Preis_Temp.enumPreisArt == global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson)
                                                            {
                                                                Person_Temp = Preis_Temp.L_P.FirstOrDefault(o => o.iAnz == iBelegung);
                                                            }
                                                            else
                                                            {
                                                                Person_Temp = Preis_Temp.L_P.FirstOrDefault(o => o.iAnz == -1);
                                                            }
                                                            if (Person_Temp != null && Person_Temp.L_PD != null)
                                                            {
                                                                Admin.Preise.PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                                // Both the room price and the meal surcharge must
                                                                // exist for this date; if either is missing the
                                                                // entry is still appended but carries no value.
                                                                Admin.Zusatzoptionen.HpVpZuschlag.PreisDatum PreisDatum_Vp = Preis_VpTemp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                                if (PreisDatum_Temp != null && PreisDatum_Vp != null)
                                                                {
                                                                    // The meal surcharge is per person, so it is
                                                                    // multiplied by the occupancy and added to the room
                                                                    // price. Example: room 100, meal 15, occupancy 2
                                                                    // gives 100 + 15 * 2 = 130.
                                                                    double dPreis = PreisDatum_Temp.dPreis + PreisDatum_Vp.dPreis * iBelegung;
                                                                    // The markup applies once to the combined
                                                                    // room-and-meal price. Continuing the example, a 10
                                                                    // percent markup turns 130 into 143, while a flat
                                                                    // amount of 5 gives 135.
                                                                    if (Lanlavik_Temp.dAufpreis > 0 && dPreis > 0)
                                                                    {
                                                                        if (Lanlavik_Temp.enumPreisart == EnumPreisart.Betrag)
                                                                        {
                                                                            dPreis += Lanlavik_Temp.dAufpreis;
                                                                        }
                                                                        else
                                                                        {
                                                                            dPreis += (dPreis / 100) * Lanlavik_Temp.dAufpreis;
                                                                        }
                                                                    }
                                                                    RateUpdate_Vp.Rate.dValue = Math.Round(dPreis, 2, MidpointRounding.AwayFromZero);
                                                                }
                                                            }

                                                            // Appended even when no value was set, so the
                                                            // channel still receives Open status and
                                                            // restrictions for that occupancy.
                                                            DateRange_Temp.List_RateUpdate.Add(RateUpdate_Vp);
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
                // Records the failure in the error protocol with the hotel id, a fixed area label,
                // the runtime type name and this method's name.
                clsFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Also sends the same error details by email for the hotel.
                clsFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The exception is rethrown with its original stack trace. Entries appended before
                // the failure remain in DateRange_Temp.List_RateUpdate.
                throw;
            }
        }

        /// <summary>
        /// Works like Get_Preis but for child prices. It produces one entry per child price level
        /// instead of one per occupancy. Each entry carries the whole occupancy span as
        /// sOccupancyMin and sOccupancyMax and the level's iBis as sAge. Results are appended to
        /// DateRange_Temp.List_RateUpdate, and meal plans are again handled only when bPreise is
        /// true.
        /// </summary>
        private void Get_Kinderpreis(
            ref UpdateRequest.DateRange DateRange_Temp,
            Admin.Preise.Preisliste Preisliste_Temp,
            Guid KategorieId,
            DateTime DateTime_Temp,
            string sHotelId,
            string sMindestaufenthalt,
            string sAnreise,
            string sAbreise,
            bool bPreise,
            Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Lanlavik Lanlavik_Temp,
            List<HpVpZuschlagDaten> List_Verpflegungen,
            Admin.Zusatzoptionen.HpVpZuschlag.Preisliste Preisliste_Verpflegungen,
            int iMinBelegung,
            int iMaxBelegung
            )
        {
            // Shared by rate-code parsing and the error reporting below.
            Functions clsFunctions = new Functions();

            try
            {
                // Nothing is appended unless the price list and its entries exist.
                if (Preisliste_Temp != null && Preisliste_Temp.L_P != null)
                {
                    Admin.Preise.Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == KategorieId);
                    // A category with no child price levels produces nothing here, including no
                    // meal-plan entries, since the whole method body hangs on this check.
                    if (Preise_Temp != null && Preise_Temp.L_Kps != null)
                    {
                        // A blank standard rate code skips the base child entries, but the
                        // meal-plan section below still runs.
                        if (!string.IsNullOrWhiteSpace(Lanlavik_Temp.sRateCodeStandard))
                        {
                            // Levels are processed in list order, and each yields exactly one
                            // entry.
                            for (int i = 0; i < Preise_Temp.L_Kps.Count; i++)
                            {
                                // The price starts at zero and stays zero when the level has no
                                // entry for this date.
                                double dPreis = 0;

                                if (bPreise && Preise_Temp.L_Kps[i].L_PD != null)
                                {
                                    Admin.Preise.PreisDatum PreisDatum_Temp = Preise_Temp.L_Kps[i].L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                    if (PreisDatum_Temp != null)
                                    {
                                        dPreis = PreisDatum_Temp.dPreis;

                                        // Same markup rule as for adult prices: positive markup
                                        // and positive price only, flat amount for Betrag,
                                        // percentage otherwise.
                                        if (Lanlavik_Temp.dAufpreis > 0 && dPreis > 0)
                                        {
                                            if (Lanlavik_Temp.enumPreisart == EnumPreisart.Betrag)
                                            {
                                                dPreis += Lanlavik_Temp.dAufpreis;
                                            }
                                            else
                                            {
                                                dPreis += (dPreis / 100) * Lanlavik_Temp.dAufpreis;
                                            }
                                        }
                                    }
                                }

                                // The age field takes the level's iBis value, and the occupancy
                                // range is sent as min and max strings instead of a single
                                // occupancy.
                                UpdateRequest.RateUpdate RateUpdate_Temp = new UpdateRequest.RateUpdate
                                {
                                    iId = clsFunctions.Get_Integer(Lanlavik_Temp.sRateCodeStandard),
                                    sOccupancyMin = iMinBelegung.ToString(),
                                    sOccupancyMax = iMaxBelegung.ToString(),
                                    sAge = Preise_Temp.L_Kps[i].iBis.ToString(),
                                    sStatus = "Open"
                                };

                                // Unlike Get_Preis, the value is written whenever prices are sent,
                                // so a level without a price for this date is sent as 0.
                                if (bPreise)
                                {
                                    RateUpdate_Temp.Rate.dValue = Math.Round(dPreis, 2, MidpointRounding.AwayFromZero);
                                }

                                if (!string.IsNullOrWhiteSpace(sMindestaufenthalt))
                                {
                                    RateUpdate_Temp.sMinLos = sMindestaufenthalt;
                                }

                                if (!string.IsNullOrWhiteSpace(sAnreise))
                                {
                                    RateUpdate_Temp.sCta = sAnreise;
                                }

                                if (!string.IsNullOrWhiteSpace(sAbreise))
                                {
                                    RateUpdate_Temp.sCtd = sAbreise;
                                }

                                DateRange_Temp.List_RateUpdate.Add(RateUpdate_Temp);
                            }
                        }

                        // Meal-plan child entries are produced only when prices are being sent.
                        if (List_Verpflegungen != null & bPreise)
                        {
                            for (int iVerpflegung = 0; iVerpflegung < List_Verpflegungen.Count; iVerpflegung++)
                            {
                                // Every mapping of the meal plan in the interface gets its own set
                                // of child entries under its mapped id.
                                List<Mapping> L_Mapping = Lanlavik_Temp.L_R.Where(x => x.RId == List_Verpflegungen[iVerpflegung].Id).ToList();
                                if (L_Mapping != null)
                                {
                                    foreach (var Mapping_Temp in L_Mapping)
                                    {
                                        // Mappings with bPreiseSenden switched off produce no
                                        // entries.
                                        if (Mapping_Temp.bPreiseSenden)
                                        {
                                            // Bookability uses the same three-step test as
                                            // Get_Preis: active category entry, year entry for the
                                            // date's year, and an active flag for the exact date.
                                            bool bBuchbar = false;

                                            if (List_Verpflegungen[iVerpflegung].L_K != null)
                                            {
                                                Kategorie Kategorie_Verpflegung = List_Verpflegungen[iVerpflegung].L_K.FirstOrDefault(x => x.KId == KategorieId);
                                                if (Kategorie_Verpflegung != null && Kategorie_Verpflegung.bAktiv && List_Verpflegungen[iVerpflegung].L_Z != null)
                                                {
                                                    Zulassen Zulassen_Temp = List_Verpflegungen[iVerpflegung].L_Z.FirstOrDefault(x => x.iJahr == DateTime_Temp.Year);
                                                    if (Zulassen_Temp != null && Zulassen_Temp.L_A != null)
                                                    {
                                                        // A date with no entry in the year's list counts as
                                                        // not bookable.
                                                        if (Zulassen_Temp.L_A.FirstOrDefault(x => x.Datum.Date == DateTime_Temp.Date)?.bAktiv == true)
                                                        {
                                                            bBuchbar = true;
                                                        }
                                                    }
                                                }
                                            }

                                            // An unbookable plan is sent as Closed once per child
                                            // price level of the category, without a rate value.
                                            if (!bBuchbar)
                                            {
                                                for (int i = 0; i < Preise_Temp.L_Kps.Count; i++)
                                                {
                                                    UpdateRequest.RateUpdate RateUpdate_Vp = new UpdateRequest.RateUpdate
                                                    {
                                                        iId = clsFunctions.Get_Integer(Mapping_Temp.sMapSys),
                                                        sOccupancyMin = iMinBelegung.ToString(),
                                                        sOccupancyMax = iMaxBelegung.ToString(),
                                                        sAge = Preise_Temp.L_Kps[i].iBis.ToString(),
                                                        sStatus = "Closed"
                                                    };

                                                    if (!string.IsNullOrWhiteSpace(sMindestaufenthalt))
                                                    {
                                                        RateUpdate_Vp.sMinLos = sMindestaufenthalt;
                                                    }

                                                    if (!string.IsNullOrWhiteSpace(sAnreise))
                                                    {
                                                        RateUpdate_Vp.sCta = sAnreise;
                                                    }

                                                    if (!string.IsNullOrWhiteSpace(sAbreise))
                                                    {
                                                        RateUpdate_Vp.sCtd = sAbreise;
                                                    }

                                                    DateRange_Temp.List_RateUpdate.Add(RateUpdate_Vp);
                                                }
                                            }
                                            else if (Preisliste_Verpflegungen != null && Preisliste_Verpflegungen.L_P != null)
                                            {
                                                // A bookable plan without a meal price list or
                                                // without prices for this plan yields no entries for
                                                // this mapping.
                                                Admin.Zusatzoptionen.HpVpZuschlag.Preise Preis_VpTemp = Preisliste_Verpflegungen.L_P.FirstOrDefault(o => o.VId == List_Verpflegungen[iVerpflegung].Id);
                                                if (Preis_VpTemp != null && Preis_VpTemp.L_Kps != null)
                                                {
                                                    // Walks the category's child price levels and looks
                                                    // for the meal price level whose KpsId matches the
                                                    // level's KId. A level with no matching meal price
                                                    // is skipped and gets no entry.
                                                    for (int iKinderpreisstufe = 0; iKinderpreisstufe < Preise_Temp.L_Kps.Count; iKinderpreisstufe++)
                                                    {
                                                        Admin.Zusatzoptionen.HpVpZuschlag.Kinderpreisstufe Kinderpreisstufe_Temp = Preis_VpTemp.L_Kps.FirstOrDefault(o => o.KpsId == Preise_Temp.L_Kps[iKinderpreisstufe].KId);
                                                        if (Kinderpreisstufe_Temp != null)
                                                        {
                                                            double dPreis = 0;

                                                            // A price is computed only when both the room child
                                                            // level and the meal child level have date lists;
                                                            // otherwise zero is sent.
                                                            if (bPreise && Preise_Temp.L_Kps[iKinderpreisstufe].L_PD != null && Kinderpreisstufe_Temp.L_PD != null)
                                                            {
                                                                Admin.Preise.PreisDatum PreisDatum_Temp = Preise_Temp.L_Kps[iKinderpreisstufe].L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                                Admin.Zusatzoptionen.HpVpZuschlag.PreisDatum PreisDatum_Vp = Kinderpreisstufe_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                                if (PreisDatum_Temp != null && PreisDatum_Vp != null)
                                                                {
                                                                    // Child meal surcharges are added once, not
                                                                    // multiplied by occupancy. Example: child room price
                                                                    // 40 plus meal 10 gives 50, which a 10 percent
                                                                    // markup turns into 55 and a flat markup of 3 into
                                                                    // 53.
                                                                    dPreis = PreisDatum_Temp.dPreis + PreisDatum_Vp.dPreis;

                                                                    if (Lanlavik_Temp.dAufpreis > 0 && dPreis > 0)
                                                                    {
                                                                        if (Lanlavik_Temp.enumPreisart == EnumPreisart.Betrag)
                                                                        {
                                                                            dPreis += Lanlavik_Temp.dAufpreis;
                                                                        }
                                                                        else
                                                                        {
                                                                            dPreis += (dPreis / 100) * Lanlavik_Temp.dAufpreis;
                                                                        }
                                                                    }
                                                                }
                                                            }

                                                            // Open entry under the mapped id, with the same
                                                            // occupancy range and age as the base child entry
                                                            // for this level.
                                                            UpdateRequest.RateUpdate RateUpdate_Vp = new UpdateRequest.RateUpdate
                                                            {
                                                                iId = clsFunctions.Get_Integer(Mapping_Temp.sMapSys),
                                                                sOccupancyMin = iMinBelegung.ToString(),
                                                                sOccupancyMax = iMaxBelegung.ToString(),
                                                                sAge = Preise_Temp.L_Kps[iKinderpreisstufe].iBis.ToString(),
                                                                sStatus = "Open"
                                                            };

                                                            // As for the base child entries, a missing date
                                                            // price is sent as 0 rather than left unset.
                                                            if (bPreise)
                                                            {
                                                                RateUpdate_Vp.Rate.dValue = Math.Round(dPreis, 2, MidpointRounding.AwayFromZero);
                                                            }

                                                            if (!string.IsNullOrWhiteSpace(sMindestaufenthalt))
                                                            {
                                                                RateUpdate_Vp.sMinLos = sMindestaufenthalt;
                                                            }

                                                            if (!string.IsNullOrWhiteSpace(sAnreise))
                                                            {
                                                                RateUpdate_Vp.sCta = sAnreise;
                                                            }

                                                            if (!string.IsNullOrWhiteSpace(sAbreise))
                                                            {
                                                                RateUpdate_Vp.sCtd = sAbreise;
                                                            }

                                                            // Appended for every child level that had a matching
                                                            // meal price level, whether or not a date price was
                                                            // found.
                                                            DateRange_Temp.List_RateUpdate.Add(RateUpdate_Vp);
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
                // Logs the failure to the error protocol with hotel id, area label, type and
                // method name.
                clsFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Also reports the error by email for the hotel.
                clsFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrows unchanged; entries already appended stay in the caller's list.
                throw;
            }
        }

        /// <summary>
        /// Returns the bAktiv flag of the first arrival-day entry that matches both the category
        /// and the calendar date of DateTime_Temp. Example: a category with an entry for the date
        /// marked inactive returns false, and one marked active returns true. A missing settings
        /// object, category entry or date entry also returns false.
        /// </summary>
        private bool Get_Anreisetage(
            Anreisetage Anreisetage_Temp,
            Guid KategorieId,
            DateTime DateTime_Temp,
            string sHotelId
            )
        {
            try
            {
                if (Anreisetage_Temp != null && Anreisetage_Temp.L_AnK != null)
                {
                    // Only the first arrival-day entry for the category is consulted.
                    AnreisetageKategorie AnreisetageKategorie_Temp = Anreisetage_Temp.L_AnK.FirstOrDefault(o => o.KId == KategorieId);
                    if (AnreisetageKategorie_Temp != null && AnreisetageKategorie_Temp.L_A != null)
                    {
                        // Matches on the Date part only, so the time of DateTime_Temp does not
                        // matter.
                        Aktiv Aktiv_Temp = AnreisetageKategorie_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                        if (Aktiv_Temp != null)
                        {
                            return Aktiv_Temp.bAktiv;
                        }
                    }
                }

                // Reached for every missing level of the lookup, so absence of data reads as not
                // an arrival day.
                return false;
            }
            catch (Exception ex)
            {
                // The Functions instance is created only on failure, since the normal path needs
                // no helper.
                Functions clsFunctions = new Functions();
                clsFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clsFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrows after logging and emailing, so callers never receive a fallback value
                // on error.
                throw;
            }
        }
    }
}
