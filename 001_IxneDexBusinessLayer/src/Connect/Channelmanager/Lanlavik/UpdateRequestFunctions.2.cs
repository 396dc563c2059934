/*
 * Fills and compares the per-date UpdateRequest.DateRange entries of a hotel's Lanlavik update.
 * Get_Verfuegbarkeit writes a free-room count for one category and date into the range's
 * Availability: the stored count, minus a withheld amount and any contingent allotments.
 * Get_ArrangementPreise adds one RateUpdateArrangement per arrangement and occupancy, either open
 * with a per-night price or closed. Check_Daten compares an older range with a newer one field by
 * field and returns true only when nothing it checks differs. Both fill methods write into the
 * range passed by ref, and on errors they log, e-mail and rethrow, whereas Check_Daten logs and
 * reports a mismatch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO.Compression;


namespace IxneDex.BusinessLayer.Connect.Channelmanager.Lanlavik
{
  public partial class UpdateRequestFunctions
  {
        /// <summary>
        /// Prüft ob die Daten gleich sind.
        /// </summary>
        private bool Check_Daten(string sHotelId, UpdateRequest.DateRange DateRange_Alt, UpdateRequest.DateRange DateRange_Neu)
        {
            // The Functions instance is used only for error logging in the catch block.
            Functions cFunctions = new Functions();

            try
            {
                // Availability is compared only when both ranges carry one. If either side is null
                // the values are skipped, so adding or removing Availability alone never makes the
                // ranges differ.
                if (DateRange_Alt.Availability != null && DateRange_Neu.Availability != null && DateRange_Alt.Availability.dValue != DateRange_Neu.Availability.dValue)
                {
                    return false;
                }

                if(DateRange_Alt.List_RateUpdateArrangement != null)
                {
                    if (DateRange_Neu.List_RateUpdateArrangement != null && DateRange_Neu.List_RateUpdateArrangement.Count > DateRange_Alt.List_RateUpdateArrangement.Count)
                    {
                        return false;
                    }

                    // When the old list exists but the new one is null, reading its Count below
                    // throws. The catch block logs this and returns false, so that case is also
                    // reported as a change.
                    for(int x = 0; x < DateRange_Alt.List_RateUpdateArrangement.Count; x++)
                    {
                        // A new list shorter than the old one counts as a change. A longer new
                        // list counts as a change as well, and a null old list skips this check
                        // entirely.
                        if(DateRange_Neu.List_RateUpdateArrangement.Count > x)
                        {
                            // Arrangement entries are compared position by position, using only
                            // Rate.dValue, Rate.sOffsetType, sCtd, sOccupancy and sStatus. Fields
                            // such as iId, bPackage and sMinLos do not affect the result, and the
                            // same entries in another order count as different.
                            if(DateRange_Alt.List_RateUpdateArrangement[x].Rate.dValue != DateRange_Neu.List_RateUpdateArrangement[x].Rate.dValue)
                            {
                                return false;
                            }

                            if (DateRange_Alt.List_RateUpdateArrangement[x].Rate.sOffsetType != DateRange_Neu.List_RateUpdateArrangement[x].Rate.sOffsetType)
                            {
                                return false;
                            }

                            if (DateRange_Alt.List_RateUpdateArrangement[x].sCtd != DateRange_Neu.List_RateUpdateArrangement[x].sCtd)
                            {
                                return false;
                            }

                            if (DateRange_Alt.List_RateUpdateArrangement[x].sOccupancy != DateRange_Neu.List_RateUpdateArrangement[x].sOccupancy)
                            {
                                return false;
                            }

                            if (DateRange_Alt.List_RateUpdateArrangement[x].sStatus != DateRange_Neu.List_RateUpdateArrangement[x].sStatus)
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

                // Plain rate updates follow the same length rules as the arrangement list. A
                // non-null old list needs a new list of exactly the same length, and a null old
                // list ignores the new one.
                if (DateRange_Alt.List_RateUpdate != null)
                {
                    if (DateRange_Neu.List_RateUpdate != null && DateRange_Neu.List_RateUpdate.Count > DateRange_Alt.List_RateUpdate.Count)
                    {
                        return false;
                    }

                    for (int x = 0; x < DateRange_Alt.List_RateUpdate.Count; x++)
                    {
                        if (DateRange_Neu.List_RateUpdate.Count > x)
                        {
                            // Each entry is checked on the twelve fields below, returning at the
                            // first mismatch. A null Rate on either side throws and ends in the
                            // catch block with false.
                            if (DateRange_Alt.List_RateUpdate[x].Rate.dValue != DateRange_Neu.List_RateUpdate[x].Rate.dValue)
                            {
                                return false;
                            }

                            if (DateRange_Alt.List_RateUpdate[x].Rate.sOffsetType != DateRange_Neu.List_RateUpdate[x].Rate.sOffsetType)
                            {
                                return false;
                            }

                            if (DateRange_Alt.List_RateUpdate[x].sAge != DateRange_Neu.List_RateUpdate[x].sAge)
                            {
                                return false;
                            }

                            if (DateRange_Alt.List_RateUpdate[x].sAgeRank != DateRange_Neu.List_RateUpdate[x].sAgeRank)
                            {
                                return false;
                            }

                            if (DateRange_Alt.List_RateUpdate[x].sCta != DateRange_Neu.List_RateUpdate[x].sCta)
                            {
                                return false;
                            }

                            if (DateRange_Alt.List_RateUpdate[x].sCtd != DateRange_Neu.List_RateUpdate[x].sCtd)
                            {
                                return false;
                            }

                            if (DateRange_Alt.List_RateUpdate[x].sMaxLos != DateRange_Neu.List_RateUpdate[x].sMaxLos)
                            {
                                return false;
                            }

                            if (DateRange_Alt.List_RateUpdate[x].sMinLos != DateRange_Neu.List_RateUpdate[x].sMinLos)
                            {
                                return false;
                            }

                            if (DateRange_Alt.List_RateUpdate[x].sOccupancy != DateRange_Neu.List_RateUpdate[x].sOccupancy)
                            {
                                return false;
                            }

                            if (DateRange_Alt.List_RateUpdate[x].sOccupancyMax != DateRange_Neu.List_RateUpdate[x].sOccupancyMax)
                            {
                                return false;
                            }

                            if (DateRange_Alt.List_RateUpdate[x].sOccupancyMin != DateRange_Neu.List_RateUpdate[x].sOccupancyMin)
                            {
                                return false;
                            }

                            if (DateRange_Alt.List_RateUpdate[x].sStatus != DateRange_Neu.List_RateUpdate[x].sStatus)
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


                // True means every checked field matched. This includes the case where both old
                // lists are null and no Availability pair could be compared, so nothing was
                // actually checked.
                return true;
            }
            catch (Exception ex)
            {
                // Any exception is logged here and returned as a difference rather than rethrown,
                // so callers cannot tell a failure from a real change.
                cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                return false;
            }
        }

        /// <summary>
        /// Holt die Verfügbarkeit abhängig einer Kategorie.
        /// </summary>
        private void Get_Verfuegbarkeit(ref UpdateRequest.DateRange DateRange_Temp, Admin.Preise.Preisliste Preisliste_Temp, Guid KategorieId, DateTime DateTime_Temp, string sHotelId, int iZurueckgehalteneVerfuegbarkeit, List<Admin.Zusatzoptionen.Kontingent.KontingentDaten> List_Kontingente, List<Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitListe> List_KontingentVerfuegbarkeit)
        {
            try
            {
                // Each missing link in the chain leaves DateRange_Temp.Availability untouched, so
                // the value already on the range is kept. The links are the price list, the
                // category's prices and the entry for the date.
                if (Preisliste_Temp != null && Preisliste_Temp.L_P != null)
                {
                    global::IxneDex.BusinessLayer.Admin.Preise.Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == KategorieId);

                    if (Preise_Temp != null && Preise_Temp.L_V != null)
                    {
                        Admin.Preise.Verfuegbarkeit Verfuegbarkeit_Temp = Preise_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                        if (Verfuegbarkeit_Temp != null)
                        {
                            // The withheld count is taken off first. For example, 10 stored rooms
                            // with 2 withheld start at 8 before any contingents are subtracted.
                            int iVerfuegbarkeit = Verfuegbarkeit_Temp.iAnz - iZurueckgehalteneVerfuegbarkeit;

                            // List_Kontingente and List_KontingentVerfuegbarkeit are not checked
                            // for null. A null list throws here, and the catch block rethrows it.
                            for(int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                            {
                                // Only contingents whose expiry date is on or after the requested
                                // date reduce availability. The date is parsed from the
                                // sVerfallsdatum string with Convert.ToDateTime, so text that
                                // cannot be parsed throws.
                                if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date >= DateTime_Temp.Date)
                                {
                                    // The monthly lookup matches on contingent Id and month number
                                    // only; the year is not part of the match. The first fitting
                                    // entry is taken.
                                    Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitListe Monat_Temp = List_KontingentVerfuegbarkeit.FirstOrDefault(o => o.Id == List_Kontingente[iKontingent].Id && o.iMonat == DateTime_Temp.Month);

                                    if (Monat_Temp != null && Monat_Temp.L_K != null)
                                    {
                                        Admin.Zusatzoptionen.Kontingent.Kategorie Kategorie_KTemp = Monat_Temp.L_K.FirstOrDefault(o => o.KId == KategorieId);

                                        if (Kategorie_KTemp != null && Kategorie_KTemp.L_V != null)
                                        {
                                            Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit Verfuegbarkeit_KTemp = Kategorie_KTemp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                            if (Verfuegbarkeit_KTemp != null)
                                            {
                                                // Every matching contingent is subtracted in turn.
                                                // With 8 rooms left, contingents of 3 and 4 for this
                                                // category and date leave 1.
                                                iVerfuegbarkeit -= Verfuegbarkeit_KTemp.iAnz;
                                            }
                                        }
                                    }
                                }
                            }

                            // The count is clamped at zero. With 8 left and contingents of 3 and
                            // 6, the result would be -1 and is sent as 0.
                            if(iVerfuegbarkeit < 0)
                            {
                                iVerfuegbarkeit = 0;
                            }

                            // Availability must already exist on the range, because this line only
                            // assigns its value.
                            DateRange_Temp.Availability.dValue = iVerfuegbarkeit;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are written to the log and mailed, then rethrown so the calling update
                // run sees the failure.
                Functions cFunctions = new Functions();
                cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                cFunctions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Holt die Preise der Arrangements.
        /// </summary>
        private void Get_ArrangementPreise(ref UpdateRequest.DateRange DateRange_Temp, List<Admin.Arrangements.ArrangementDaten> List_Arrangements, List<ArrangementPreislisten> ArrangementPreislisten_Temp, Guid KategorieId, DateTime DateTime_Temp, int iBelegungMin, int iBelegungMax, string sHotelId, string sAnreise, string sAbreise, Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Lanlavik Lanlavik_Temp)
        {
            Functions cFunctions = new Functions();

            try
            {
                // A null arrangement list leaves the range unchanged.
                // DateRange_Temp.List_RateUpdateArrangement must already exist, because entries
                // are only added to it.
                if (List_Arrangements != null)
                {
                    for (int iArrangement = 0; iArrangement < List_Arrangements.Count; iArrangement++)
                    {
                        // The arrangement Id and its sMapping go to Get_MappingSystem together
                        // with the Lanlavik interface Id. When the returned value equals sMapping,
                        // the arrangement is skipped entirely and gets no entries, open or closed.
                        string sArrangementId = cFunctions.Get_MappingSystem(sHotelId, List_Arrangements[iArrangement].Id, List_Arrangements[iArrangement].sMapping, "LANLAVIK", "ARRANGEMENT_ID", Lanlavik_Temp.Id.ToString());

                        if (sArrangementId != List_Arrangements[iArrangement].sMapping)
                        {
                            // bEintrag records whether any occupancy passed the weekday and
                            // occupancy-range test. If none did, every occupancy is closed after
                            // the loop.
                            bool bEintrag = false;

                            // Occupancies run inclusively from iBelegungMin to iBelegungMax; for
                            // example, 1 to 3 gives three passes. Each pass adds at most one
                            // entry.
                            for (int iBelegung = iBelegungMin; iBelegung <= iBelegungMax; iBelegung++)
                            {
                                bool bAnreisetag = false;

                                // The flag for the date's weekday decides whether the arrangement
                                // may start on this date. DayOfWeek has exactly these seven
                                // values, so bAnreisetag is always assigned.
                                switch (DateTime_Temp.DayOfWeek)
                                {
                                    case DayOfWeek.Sunday:
                                        {
                                            bAnreisetag = List_Arrangements[iArrangement].bAnSo;
                                        }
                                        break;
                                    case DayOfWeek.Monday:
                                        {
                                            bAnreisetag = List_Arrangements[iArrangement].bAnMo;
                                        }
                                        break;
                                    case DayOfWeek.Tuesday:
                                        {
                                            bAnreisetag = List_Arrangements[iArrangement].bAnDi;
                                        }
                                        break;
                                    case DayOfWeek.Wednesday:
                                        {
                                            bAnreisetag = List_Arrangements[iArrangement].bAnMi;
                                        }
                                        break;
                                    case DayOfWeek.Thursday:
                                        {
                                            bAnreisetag = List_Arrangements[iArrangement].bAnDo;
                                        }
                                        break;
                                    case DayOfWeek.Friday:
                                        {
                                            bAnreisetag = List_Arrangements[iArrangement].bAnFr;
                                        }
                                        break;
                                    case DayOfWeek.Saturday:
                                        {
                                            bAnreisetag = List_Arrangements[iArrangement].bAnSa;
                                        }
                                        break;
                                }

                                // An occupancy outside the arrangement's iMin..iMax adds nothing
                                // here. It is closed only if no occupancy qualified at all. So
                                // with iMin 2 and occupancies 1 to 3, occupancy 1 gets no entry
                                // while 2 and 3 are handled.
                                if (bAnreisetag && List_Arrangements[iArrangement].iMin <= iBelegung && List_Arrangements[iArrangement].iMax >= iBelegung)
                                {
                                    bEintrag = true;

                                    // When L_Z exists, the date must be switched on explicitly. A
                                    // missing year or date entry closes it, and otherwise bAktiv
                                    // decides. Without L_Z, the weekday flag alone counts.
                                    if (bAnreisetag && List_Arrangements[iArrangement].L_Z != null)
                                    {
                                        bAnreisetag = false;

                                        Zulassen Zulassen_Temp = List_Arrangements[iArrangement].L_Z.FirstOrDefault(x => x.iJahr == DateTime_Temp.Year);

                                        if (Zulassen_Temp != null && Zulassen_Temp.L_A != null)
                                        {
                                            Aktiv Aktiv_Temp = Zulassen_Temp.L_A.FirstOrDefault(x => x.Datum.Date == DateTime_Temp.Date);

                                            if (Aktiv_Temp != null)
                                            {
                                                bAnreisetag = Aktiv_Temp.bAktiv;
                                            }
                                        }
                                    }

                                    if (!bAnreisetag)
                                    {
                                        // Closed entries carry no rate, only the mapped id, the
                                        // occupancy, the package flag and the status.
                                        DateRange_Temp.List_RateUpdateArrangement.Add(new UpdateRequest.RateUpdateArrangement()
                                        {
                                            iId = cFunctions.Get_Integer(sArrangementId),
                                            sOccupancy = iBelegung.ToString(),
                                            bPackage = true,
                                            sStatus = "Closed",
                                        });
                                    }
                                    else
                                    {
                                        // If ArrangementPreislisten_Temp is null, an open date
                                        // adds no entry at all for this occupancy.
                                        if (bAnreisetag && ArrangementPreislisten_Temp != null)
                                        {
                                            bAnreisetag = false;

                                            ArrangementPreislisten ArrangementPreislisten_Temp2 = ArrangementPreislisten_Temp.FirstOrDefault(x => x.ArrangementId == List_Arrangements[iArrangement].Id);

                                            // Prices are found through a chain of first matches:
                                            // the arrangement's price list, the year of the date,
                                            // the arrangement within that year, then the room
                                            // category. A miss anywhere in this chain adds nothing
                                            // for this occupancy.
                                            if (ArrangementPreislisten_Temp2 != null && ArrangementPreislisten_Temp2.Preisliste != null && ArrangementPreislisten_Temp2.Preisliste.L_P != null)
                                            {
                                                Admin.Arrangements.Preisliste Preisliste_Temp = ArrangementPreislisten_Temp2.Preisliste.L_P.FirstOrDefault(x => x.iJahr == DateTime_Temp.Year);

                                                if (Preisliste_Temp != null && Preisliste_Temp.L_PA != null)
                                                {
                                                    Admin.Arrangements.Preise Preise_Temp = Preisliste_Temp.L_PA.FirstOrDefault(o => o.ArrId == List_Arrangements[iArrangement].Id);

                                                    if (Preise_Temp != null && Preise_Temp.L_K != null)
                                                    {
                                                        Admin.Arrangements.ArrangementKategorie ArrangementKategorie_Temp = Preise_Temp.L_K.FirstOrDefault(o => o.KId == KategorieId);

                                                        if (ArrangementKategorie_Temp != null && ArrangementKategorie_Temp.L_P != null)
                                                        {
                                                            bool bOffen = true;

                                                            UpdateRequest.RateUpdateArrangement RateUpdateArrangement_Temp = new UpdateRequest.RateUpdateArrangement()
                                                            {
                                                                iId = cFunctions.Get_Integer(sArrangementId),
                                                                sOccupancy = iBelegung.ToString(),
                                                                bPackage = true,
                                                                sStatus = "Open",
                                                            };

                                                            // The departure value from sAbreise is sent as sCtd
                                                            // only when it contains text.
                                                            if (!String.IsNullOrWhiteSpace(sAbreise))
                                                            {
                                                                RateUpdateArrangement_Temp.sCtd = sAbreise;
                                                            }

                                                            // If there is no person entry for this occupancy, or
                                                            // no price for the date, dPreis stays 0 and bOffen
                                                            // stays true. The entry then goes out open with a
                                                            // rate of 0.
                                                            Admin.Arrangements.Person Person_Temp = ArrangementKategorie_Temp.L_P.FirstOrDefault(o => o.iAnz == iBelegung);

                                                            double dPreis = 0;

                                                            if (Person_Temp != null && Person_Temp.L_PD != null)
                                                            {
                                                                Admin.Arrangements.PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                                if (PreisDatum_Temp != null)
                                                                {
                                                                    // A stored price of 0 or 999 closes the entry. The
                                                                    // value is still carried into the rate below.
                                                                    if (PreisDatum_Temp.dPreis == 0 || PreisDatum_Temp.dPreis == 999)
                                                                    {
                                                                        bOffen = false;
                                                                    }

                                                                    dPreis = PreisDatum_Temp.dPreis;
                                                                }
                                                            }

                                                            // The surcharge applies only to positive prices.
                                                            // Betrag adds a fixed amount, and any other price
                                                            // type adds a percentage: 300 with dAufpreis 10
                                                            // becomes 300 + 3 × 10 = 330.
                                                            if (Lanlavik_Temp.dAufpreis > 0 && dPreis > 0)
                                                            {
                                                                if (Lanlavik_Temp.enumPreisart == EnumPreisart.Betrag)
                                                                {
                                                                    dPreis += Lanlavik_Temp.dAufpreis;
                                                                }
                                                                else
                                                                {
                                                                    dPreis += ((dPreis / 100) * Lanlavik_Temp.dAufpreis);
                                                                }
                                                            }

                                                            // The total is spread over the arrangement's nights
                                                            // and rounded to two decimals, with halves rounded
                                                            // away from zero. For example, 330 over 3 nights
                                                            // gives 110 and 100 over 3 gives 33.33.
                                                            RateUpdateArrangement_Temp.Rate.dValue = Math.Round((dPreis / List_Arrangements[iArrangement].iAnzNaechte), 2, MidpointRounding.AwayFromZero);
                                                            RateUpdateArrangement_Temp.Rate.sOffsetType = "FIXPREIS";

                                                            // Closed entries get no sMinLos. Open entries
                                                            // require a minimum stay equal to the arrangement's
                                                            // number of nights, e.g. "3".
                                                            if (!bOffen)
                                                            {
                                                                RateUpdateArrangement_Temp.sStatus = "Closed";
                                                            }
                                                            else
                                                            {
                                                                RateUpdateArrangement_Temp.sMinLos = List_Arrangements[iArrangement].iAnzNaechte.ToString();
                                                            }

                                                            DateRange_Temp.List_RateUpdateArrangement.Add(RateUpdateArrangement_Temp);

                                                            bAnreisetag = true;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Suppose the arrangement may start only on Saturdays, the date is a
                            // Monday and occupancies run from 1 to 2. Nothing qualified, so two
                            // Closed entries with occupancies "1" and "2" are added.
                            if (!bEintrag)
                            {
                                for (int iBelegung = iBelegungMin; iBelegung <= iBelegungMax; iBelegung++)
                                {
                                    DateRange_Temp.List_RateUpdateArrangement.Add(new UpdateRequest.RateUpdateArrangement()
                                    {
                                        iId = cFunctions.Get_Integer(sArrangementId),
                                        sOccupancy = iBelegung.ToString(),
                                        bPackage = true,
                                        sStatus = "Closed",
                                    });
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, mailed and rethrown. Entries already added to the range
                // before the failure stay in its list.
                cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                cFunctions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }
  }
}
