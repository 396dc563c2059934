/*
 * Computes the price for one hotel category on one date. It compares the meal plan stored on the
 * HRS object with the meal plan from the Get_Verpflegung overload that takes KategorieId, then
 * applies a hot-deal reduction and the Aufpreis. Get_Preis drives the flow. It keeps only the meal
 * surcharges valid on the date and turns both meal plans into shared string codes. It then calls
 * Get_PreisVerpflegung once for each surcharge it adds or removes. Get_PreisVerpflegung returns 0
 * when any lookup misses, so a missing surcharge leaves the price unchanged, and errors in
 * Get_Preis and Get_Verpflegung become the fallback values 999 and "notAvailable".
 */
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;


namespace IxneDex.BusinessLayer.Connect.Portal.HRS
{
    public partial class PreiseVerfuegbarkeitenFunctions
    {
        /// <summary>
        /// Gibt den Preis zurück nach der Preisanpassung der Zuschläge (Halbpension, Fruehstueck,...)
        /// </summary>
        /// <param name="HRS_Temp">HRS</param>
        /// <param name="sHotelId">sHotelId</param>
        /// <param name="dPreis">dPreis</param>
        /// <param name="KategorieId">KategorieId</param>
        /// <param name="DateTime_Datum">DateTime_Datum</param>
        /// <param name="List_Verpflegung">HpVpZuschlag</param>
        /// <param name="List_VerpflegungPreise">Preisliste</param>
        /// <param name="iBelegung">iBelegung</param>
        /// <param name="bHotlineV4Aktiv">bHotlineV4Aktiv</param>
        /// <param name="bHotDeal">bHotDeal</param>
        /// <param name="dPreisHotDeal">dPreisHotDeal</param>
        /// <param name="enumPreisart">enumPreisart</param>
        /// <returns>Preis als double</returns>
        public double Get_Preis(global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRS HRS_Temp, string sHotelId, double dPreis, Guid KategorieId, DateTime DateTime_Datum,
                                List<HpVpZuschlagDaten> List_Verpflegung, Preisliste List_VerpflegungPreise, int iBelegung,
                                bool bHotlineV4Aktiv, bool bHotDeal = false, double dPreisHotDeal = 0.0, EnumPreisart enumPreisart = EnumPreisart.Betrag)
        {
            // Used only in the catch block, to report an exception.
            Functions obj_Function = new Functions();

            // A surcharge survives the filter below if bDurchgehendGueltig is set, or if its L_Z
            // entry for the date's year has an active L_A entry on that exact date. Any exception
            // from these lookups or the arithmetic returns 999, the same value a zero price gets,
            // so callers cannot tell an error from an unavailable price.
            try
            {
                // Zuschläge auf die Gültigkeit filtern
                List<HpVpZuschlagDaten> List_Verpflegung_Filter = List_Verpflegung
                    .Where(x => x.bDurchgehendGueltig || x.L_Z.FirstOrDefault(y => y.iJahr == DateTime_Datum.Year && y.L_A.FirstOrDefault(z => z.Datum.Date == DateTime_Datum.Date && z.bAktiv) != null) != null).ToList();

                // HRS Verpflegung
                string sVerpflegung_HRS = Get_Verpflegung(HRS_Temp, DateTime_Datum.Year, sHotelId);

                // Hotlime Verpflegung
                string sVerpflegung_Hotline = Get_Verpflegung(KategorieId, sHotelId, bHotlineV4Aktiv);

                // This is a working copy, so dPreis stays available for the hot-deal fallback
                // below. If dPreis is 0 or negative, every adjustment is skipped: 0 becomes 999 at
                // the end and a negative price is returned as it is.
                double dPreis_Temp = dPreis;

                // Nur wenn der Preis größer 0 ist
                if (dPreis_Temp > 0)
                {
                    // The hot deal is applied before any meal adjustment and before the Aufpreis,
                    // so a percentage Aufpreis later works on the already reduced price.
                    if (bHotDeal == true)
                    {
                        if (enumPreisart == EnumPreisart.Betrag)
                        {
                            // Fixed amount, e.g. 100 - 15 = 85.
                            dPreis_Temp -= dPreisHotDeal;
                        }
                        else
                        {
                            // Percentage of the current price, e.g. 100 - (100 / 100) * 10 = 90.
                            dPreis_Temp -= ((dPreis_Temp / 100) * dPreisHotDeal);
                        }

                        // A reduction larger than the price is discarded completely rather than
                        // clamped at 0. For example, a Betrag of 120 on a price of 100 gives -20,
                        // and the price goes back to 100.
                        if (dPreis_Temp < 0)
                        {
                            dPreis_Temp = dPreis;
                        }
                    }

                    #region -------------------- Deutschland --> Preis bleibt gleich immer inklusive Frühstück --------------------

                    // For City hotels, Get_Verpflegung yields only "inclusive", "exclusive" or
                    // "notAvailable" for HRS, while the hotline code can name a fuller board. So
                    // this branch takes the hotline board surcharges out and adds breakfast back
                    // where HRS includes it.
                    if (HRS_Temp.enumHoteltyp == Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRS.EnumHoteltyp.City)
                    {
                        // The block is skipped only when HRS says "inclusive" and the hotline says
                        // "inclusiveBreakfast", because both then include breakfast. Every other
                        // pairing, including matching "exclusive" codes, enters the block.
                        if ((sVerpflegung_HRS != "inclusive" || sVerpflegung_Hotline != "inclusiveBreakfast") && List_Verpflegung_Filter != null)
                        {
                            // Halbpension rausrechnen
                            if (sVerpflegung_Hotline == "inclusiveHalfBoard" && List_Verpflegung_Filter != null)
                            {
                                // If several Halbpension surcharges are valid on the date, the
                                // first one in the list is used.
                                HpVpZuschlagDaten Verpflegung_Temp = List_Verpflegung_Filter
                                    .FirstOrDefault(o => o.enumZuschlagTyp == EnumZuschlagTyp.Halbpension);

                                if (Verpflegung_Temp != null)
                                {
                                    // Preis holen
                                    double dPreis_Verpflegung = Get_PreisVerpflegung(sHotelId, KategorieId, DateTime_Datum, Verpflegung_Temp, List_VerpflegungPreise, iBelegung);

                                    // The half board is removed because the hotline price already
                                    // contains it. Without a matching price Get_PreisVerpflegung
                                    // returns 0, and the price stays as it is.
                                    dPreis_Temp -= dPreis_Verpflegung;
                                }
                            }

                            // Vollpension : HRS - Hotline
                            if (sVerpflegung_Hotline == "inclusiveFullBoard" && List_Verpflegung_Filter != null)
                            {
                                // Same lookup as above, for Vollpension.
                                HpVpZuschlagDaten Verpflegung_Temp = List_Verpflegung_Filter
                                    .FirstOrDefault(o => o.enumZuschlagTyp == EnumZuschlagTyp.Vollpension);

                                if (Verpflegung_Temp != null)
                                {
                                    // Preis holen
                                    double dPreis_Verpflegung = Get_PreisVerpflegung(sHotelId, KategorieId, DateTime_Datum, Verpflegung_Temp, List_VerpflegungPreise, iBelegung);

                                    // For example, a price of 120 with full board at 30 becomes
                                    // 90.
                                    dPreis_Temp -= dPreis_Verpflegung;
                                }
                            }

                            // AllInclusive
                            if (sVerpflegung_Hotline == "allInclusive" && List_Verpflegung_Filter != null)
                            {
                                // Same lookup, for the AllInclusive surcharge.
                                HpVpZuschlagDaten Verpflegung_Temp = List_Verpflegung_Filter
                                    .FirstOrDefault(o => o.enumZuschlagTyp == EnumZuschlagTyp.AllInclusive);

                                if (Verpflegung_Temp != null)
                                {
                                    // Preis holen
                                    double dPreis_Verpflegung = Get_PreisVerpflegung(sHotelId, KategorieId, DateTime_Datum, Verpflegung_Temp, List_VerpflegungPreise, iBelegung);

                                    // The all-inclusive surcharge is removed in the same way as
                                    // half and full board.
                                    dPreis_Temp -= dPreis_Verpflegung;
                                }
                            }

                            // When HRS includes breakfast, the hotline breakfast is not removed
                            // here; the block below adds breakfast instead.
                            if (sVerpflegung_HRS != "inclusive")
                            {
                                // Frühstück : Kein Frühstück - Frühstück
                                if (sVerpflegung_Hotline == "inclusiveBreakfast" && List_Verpflegung_Filter != null)
                                {
                                    // This is reached only when HRS does not include breakfast but
                                    // the hotline does, so the breakfast is taken out of the
                                    // price.
                                    HpVpZuschlagDaten Verpflegung_Temp = List_Verpflegung_Filter
                                        .FirstOrDefault(o => o.enumZuschlagTyp == EnumZuschlagTyp.Fruehstueck);

                                    if (Verpflegung_Temp != null)
                                    {
                                        // Preis holen
                                        double dPreis_Verpflegung = Get_PreisVerpflegung(sHotelId, KategorieId, DateTime_Datum, Verpflegung_Temp, List_VerpflegungPreise, iBelegung);

                                        // For example, a price of 100 with breakfast at 10 becomes
                                        // 90.
                                        dPreis_Temp -= dPreis_Verpflegung;
                                    }
                                }
                            }

                            // Frühstück drauf rechnen
                            if (sVerpflegung_HRS == "inclusive")
                            {
                                // This runs when HRS includes breakfast and the hotline code is
                                // anything other than "inclusiveBreakfast". Example: HRS
                                // "inclusive", hotline "inclusiveHalfBoard", price 100, half board
                                // 20, breakfast 10 gives 100 - 20 + 10 = 90.
                                HpVpZuschlagDaten Verpflegung_Temp = List_Verpflegung_Filter
                                    .FirstOrDefault(o => o.enumZuschlagTyp == EnumZuschlagTyp.Fruehstueck);

                                if (Verpflegung_Temp != null)
                                {
                                    // Preis holen
                                    double dPreis_Verpflegung = Get_PreisVerpflegung(sHotelId, KategorieId, DateTime_Datum, Verpflegung_Temp, List_VerpflegungPreise, iBelegung);

                                    // Breakfast is added on top because the HRS rate includes it.
                                    dPreis_Temp += dPreis_Verpflegung;
                                }
                            }
                        }
                    }

                    #endregion -------------------- Deutschland --> Preis bleibt gleich immer inklusive Frühstück --------------------


                    #region ------------------------------ Schweiz & Österreich ------------------------------

                    // For non-City hotels both codes use the same six values, so nothing changes
                    // when they are equal. Otherwise the HRS board is priced in and, where the
                    // hotline board is fuller, the hotline surcharge is removed.
                    if (HRS_Temp.enumHoteltyp != Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRS.EnumHoteltyp.City)
                    {
                        // wenn unterschiedlich
                        if (sVerpflegung_HRS != sVerpflegung_Hotline && List_Verpflegung_Filter != null)
                        {
                            // This holds the surcharge for the HRS board. It stays null for
                            // "exclusive", "notAvailable" or a board without a valid surcharge,
                            // and that sends control to the else branch.
                            HpVpZuschlagDaten Verpflegung_Temp = null;

                            // Each HRS code maps to exactly one EnumZuschlagTyp. Codes not listed
                            // leave Verpflegung_Temp null.
                            switch (sVerpflegung_HRS)
                            {
                                case "inclusiveBreakfast":

                                    Verpflegung_Temp = List_Verpflegung_Filter
                                        .FirstOrDefault(o => o.enumZuschlagTyp == EnumZuschlagTyp.Fruehstueck);
                                    break;

                                case "inclusiveHalfBoard":

                                    Verpflegung_Temp = List_Verpflegung_Filter
                                        .FirstOrDefault(o => o.enumZuschlagTyp == EnumZuschlagTyp.Halbpension);
                                    break;

                                case "inclusiveFullBoard":

                                    Verpflegung_Temp = List_Verpflegung_Filter
                                        .FirstOrDefault(o => o.enumZuschlagTyp == EnumZuschlagTyp.Vollpension);
                                    break;

                                case "allInclusive":

                                    Verpflegung_Temp = List_Verpflegung_Filter
                                        .FirstOrDefault(o => o.enumZuschlagTyp == EnumZuschlagTyp.AllInclusive);
                                    break;
                            }

                            // Of the two conditions below, the first covers a hotline board
                            // smaller than the HRS board and the second a fuller one, so at most
                            // one applies. Example of the first: HRS "inclusiveHalfBoard", hotline
                            // "inclusiveBreakfast", half board 20, price 100 gives 120.
                            if (Verpflegung_Temp != null)
                            {
                                // Preis holen
                                double dPreis_Verpflegung = Get_PreisVerpflegung(sHotelId, KategorieId, DateTime_Datum, Verpflegung_Temp, List_VerpflegungPreise, iBelegung);


                                #region Preis berechnen

                                // Ist im Preis immer enthalten
                                if (sVerpflegung_HRS == "inclusiveBreakfast" && (sVerpflegung_Hotline == "exclusive" || sVerpflegung_Hotline == "notAvailable") ||
                                    sVerpflegung_HRS == "inclusiveHalfBoard" && (sVerpflegung_Hotline == "exclusive" || sVerpflegung_Hotline == "notAvailable" || sVerpflegung_Hotline == "inclusiveBreakfast") ||
                                    sVerpflegung_HRS == "inclusiveFullBoard" && (sVerpflegung_Hotline == "exclusive" || sVerpflegung_Hotline == "notAvailable" || sVerpflegung_Hotline == "inclusiveBreakfast" || sVerpflegung_Hotline == "inclusiveHalfBoard") ||
                                    sVerpflegung_HRS == "allInclusive" && (sVerpflegung_Hotline == "exclusive" || sVerpflegung_Hotline == "notAvailable" || sVerpflegung_Hotline == "inclusiveBreakfast" || sVerpflegung_Hotline == "inclusiveHalfBoard" || sVerpflegung_Hotline == "inclusiveFullBoard")
                                    )
                                {
                                    // The hotline board is smaller than the HRS board, so the HRS
                                    // board surcharge is added and nothing is subtracted.
                                    dPreis_Temp += dPreis_Verpflegung;
                                }

                                // Aufrechnen und die Hotlinen-Verpflegung rausrechnen
                                if (sVerpflegung_HRS == "inclusiveBreakfast" && sVerpflegung_Hotline == "inclusiveHalfBoard" ||
                                    sVerpflegung_HRS == "inclusiveBreakfast" && sVerpflegung_Hotline == "inclusiveFullBoard" ||
                                    sVerpflegung_HRS == "inclusiveBreakfast" && sVerpflegung_Hotline == "allInclusive" ||
                                    sVerpflegung_HRS == "inclusiveHalfBoard" && sVerpflegung_Hotline == "inclusiveFullBoard" ||
                                    sVerpflegung_HRS == "inclusiveHalfBoard" && sVerpflegung_Hotline == "allInclusive" ||
                                    sVerpflegung_HRS == "inclusiveFullBoard" && sVerpflegung_Hotline == "allInclusive"
                                    )
                                {
                                    // Preis drauf rechnen
                                    dPreis_Temp += dPreis_Verpflegung;
                                    // This is a second lookup, for the hotline board.
                                    // "inclusiveBreakfast" needs no case here because the
                                    // condition above only allows half board, full board or
                                    // all-inclusive on the hotline side.
                                    HpVpZuschlagDaten Verpflegung_Temp_Hotline = null;

                                    // Any other hotline code leaves Verpflegung_Temp_Hotline null,
                                    // so only the addition above takes effect.
                                    switch (sVerpflegung_Hotline)
                                    {
                                        case "inclusiveHalfBoard":

                                            Verpflegung_Temp_Hotline = List_Verpflegung_Filter
                                                .FirstOrDefault(o => o.enumZuschlagTyp == EnumZuschlagTyp.Halbpension);
                                            break;

                                        case "inclusiveFullBoard":

                                            Verpflegung_Temp_Hotline = List_Verpflegung_Filter
                                                .FirstOrDefault(o => o.enumZuschlagTyp == EnumZuschlagTyp.Vollpension);
                                            break;

                                        case "allInclusive":

                                            Verpflegung_Temp_Hotline = List_Verpflegung_Filter
                                                .FirstOrDefault(o => o.enumZuschlagTyp == EnumZuschlagTyp.AllInclusive);
                                            break;
                                    }

                                    // If the hotline board has no valid surcharge, the HRS board
                                    // stays added and nothing is subtracted, so the price rises.
                                    if (Verpflegung_Temp_Hotline != null)
                                    {
                                        // Preis holen
                                        double dPreis_Verpflegung_Hotline = Get_PreisVerpflegung(sHotelId, KategorieId, DateTime_Datum, Verpflegung_Temp_Hotline, List_VerpflegungPreise, iBelegung);

                                        // Example: HRS breakfast at 10, hotline half board at 20,
                                        // price 100 gives 100 + 10 - 20 = 90.
                                        dPreis_Temp -= dPreis_Verpflegung_Hotline;
                                    }
                                }
                                #endregion
                            }
                            else
                            {
                                // Verpflegung der Hotline holen
                                switch (sVerpflegung_Hotline)
                                {
                                    // This branch is reached when the HRS board has no surcharge.
                                    // Verpflegung_Temp is reused to hold the surcharge for the
                                    // hotline board instead.
                                    case "inclusiveBreakfast":

                                        Verpflegung_Temp = List_Verpflegung_Filter
                                            .FirstOrDefault(o => o.enumZuschlagTyp == EnumZuschlagTyp.Fruehstueck);
                                        break;

                                    case "inclusiveHalfBoard":

                                        Verpflegung_Temp = List_Verpflegung_Filter
                                            .FirstOrDefault(o => o.enumZuschlagTyp == EnumZuschlagTyp.Halbpension);
                                        break;

                                    case "inclusiveFullBoard":

                                        Verpflegung_Temp = List_Verpflegung_Filter
                                            .FirstOrDefault(o => o.enumZuschlagTyp == EnumZuschlagTyp.Vollpension);
                                        break;

                                    case "allInclusive":

                                        Verpflegung_Temp = List_Verpflegung_Filter
                                            .FirstOrDefault(o => o.enumZuschlagTyp == EnumZuschlagTyp.AllInclusive);
                                        break;
                                }

                                // Wenn Hotline Frühstück ist und HRS nicht angeboten wird selber rausrechnen
                                if ((sVerpflegung_HRS == "exclusive" || sVerpflegung_HRS == "notAvailable") &&
                                    (sVerpflegung_Hotline == "inclusiveBreakfast" ||
                                     sVerpflegung_Hotline == "inclusiveHalfBoard" ||
                                     sVerpflegung_Hotline == "inclusiveFullBoard" ||
                                     sVerpflegung_Hotline == "allInclusive"))
                                {
                                    // The subtraction happens only for HRS "exclusive" or
                                    // "notAvailable". If the HRS board merely lacks a valid
                                    // surcharge, the hotline surcharge is looked up but the price
                                    // stays unchanged. Example: HRS "exclusive", hotline
                                    // "inclusiveFullBoard" at 30, price 100 gives 70.
                                    if (Verpflegung_Temp != null)
                                    {
                                        // Preis holen
                                        double dPreis_Verpflegung = Get_PreisVerpflegung(sHotelId, KategorieId, DateTime_Datum, Verpflegung_Temp, List_VerpflegungPreise, iBelegung);

                                        // Verpflegung rausrechnen, weil durch Hotline angeboten
                                        dPreis_Temp -= dPreis_Verpflegung;
                                    }
                                }
                            }
                        }
                    }
                    #endregion ------------------------------ Schweiz & Österreich ------------------------------


                    #region Aufpreis

                    // Prozentuizerung oder Betrag beachten
                    if (HRS_Temp.dAufpreis > 0 && dPreis_Temp > 0)
                    {
                        // Preisart = Betrag immer gleicher Preis für jede Verpflegung
                        if (HRS_Temp.enumPreisart == EnumPreisart.Betrag)
                        {
                            // Aufpreis drauf rechnen
                            dPreis_Temp += HRS_Temp.dAufpreis;
                        }
                        else
                        {
                            // Aufpreis prozentual berechnen
                            dPreis_Temp += (dPreis_Temp / 100) * HRS_Temp.dAufpreis;
                        }
                    }

                    #endregion
                }

                // Wenn der Preis null ist, ist das Hotel ausgebucht oder nicht mehr verfügbar
                if (dPreis_Temp == 0)
                {
                    // Only an exact 0 is replaced; a negative result after the subtractions is
                    // returned unchanged.
                    dPreis_Temp = 999;
                }

                // The result already includes the Aufpreis. As a percentage, 90 with dAufpreis 5
                // gives 90 + 0.9 * 5 = 94.5. It is skipped when the adjusted price is 0 or below.
                return (dPreis_Temp);
            }
            catch (Exception obj_Exception)
            {
                // The hotel id, class name, method name, message and stack trace are passed to
                // Write_ProtokollFehler and then to Write_EmailFehler.
                obj_Function.Write_ProtokollFehler(sHotelId, "IxneDex.Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, obj_Exception.Message, obj_Exception.StackTrace);
                obj_Function.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, obj_Exception.Message, obj_Exception.StackTrace);

                // This is the same fallback value used for a zero price.
                return 999;
            }
        }


        /// <summary>
        /// Gibt des Preis der gewählten Verpflegung vom aktuellem Datum zurück
        /// </summary>
        /// <param name="KategorieId">KategorieId</param>
        /// <param name="DateTime_Datum">DateTime</param>
        /// <param name="Verpflegung_Temp">Verpflegung_Temp</param>
        /// <param name="List_VerpflegungPreise">Preisliste</param>
        /// <param name="iBelegung">iBelegung</param>
        /// <returns>Preis als double</returns>
        private double Get_PreisVerpflegung(string sHotelId, Guid KategorieId, DateTime DateTime_Datum,
                                                HpVpZuschlagDaten Verpflegung_Temp, Preisliste List_VerpflegungPreise, int iBelegung)
        {
            // Used only in the catch block. Only Write_ProtokollFehler is called here, not
            // Write_EmailFehler.
            Functions obj_Function = new Functions();
            try
            {
                // A surcharge applies only to categories listed in L_K, matched on KId. Every miss
                // along the chain below falls through to return 0, which Get_Preis adds or
                // subtracts without effect.
                if (Verpflegung_Temp.L_K != null && Verpflegung_Temp.L_K.FirstOrDefault(o => o.KId == KategorieId) != null && Verpflegung_Temp.L_Z != null)
                {
                    // Zulassung des Jahres holen
                    Zulassen obj_Zulassungen = Verpflegung_Temp.L_Z
                        .FirstOrDefault(o => o.iJahr == DateTime_Datum.Year);

                    // The first L_Z entry for the year is used; any later entries for the same
                    // year are ignored.
                    if (obj_Zulassungen != null && obj_Zulassungen.L_A != null)
                    {
                        // The first L_A entry for the exact date is used, and only its bAktiv flag
                        // counts.
                        Aktiv obj_Datum = obj_Zulassungen.L_A
                            .FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);

                        // The date entry must be active even for surcharges that passed the filter
                        // in Get_Preis through bDurchgehendGueltig. Such a surcharge without an
                        // active entry for the date therefore prices at 0.
                        if (obj_Datum != null && obj_Datum.bAktiv)
                        {
                            // Verpflegungspreise holen
                            if (List_VerpflegungPreise != null && List_VerpflegungPreise.L_P != null)
                            {
                                // Preise
                                Preise obj_Preise = List_VerpflegungPreise.L_P
                                    .FirstOrDefault(o => o.VId == Verpflegung_Temp.Id);

                                // Prices are matched to the surcharge through VId equal to its Id.
                                if (obj_Preise != null && obj_Preise.L_PD != null)
                                {
                                    // The day price must exist for the exact date; neighbouring
                                    // dates are not used as a fallback.
                                    PreisDatum obj_PreisDatum = obj_Preise.L_PD
                                        .FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);

                                    if (obj_PreisDatum != null)
                                    {
                                        // The day price is multiplied by iBelegung, e.g. 12.5 * 2
                                        // = 25. An iBelegung of 0 gives 0, so the surcharge then
                                        // has no effect.
                                        return (obj_PreisDatum.dPreis * iBelegung);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception obj_Exception)
            {
                // The error is logged and the method falls through to return 0, so the caller's
                // price is left unadjusted instead of failing.
                obj_Function.Write_ProtokollFehler(sHotelId, "IxneDex.Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, obj_Exception.Message, obj_Exception.StackTrace);
            }
            // This is reached for every unmatched lookup as well as after an exception.
            return (0);
        }


        /// <summary>
        /// Gibt die gültigen Verpflegung zurück
        /// </summary>
        /// <param name="HRS_Temp">HRS</param>
        /// <returns>Verpflegung als string</returns>
        public string Get_Verpflegung(global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRS HRS_Temp, int iJahr, string sHotelId)
        {
            // Used only in the catch block, to report an exception.
            Functions obj_Function = new Functions();
            try
            {
                // This is the default result when the list is null, no entry exists for the year,
                // the entry Id is Guid.Empty, or the enum value is not handled below.
                string sVerpflegung = "notAvailable";

                if (HRS_Temp.List_Verpflegung != null)
                {
                    // The first entry for iJahr is used. Get_Preis passes the year of the date
                    // being priced.
                    HrsVerpflegung obj_Verpflegung = HRS_Temp.List_Verpflegung.FirstOrDefault(o => o.iJahr == iJahr);

                    if (obj_Verpflegung != null)
                    {
                        // An entry whose Id is Guid.Empty is treated as if no entry existed.
                        if (obj_Verpflegung.Id != Guid.Empty)
                        {
                            // Hotelart Deutschland
                            if (HRS_Temp.enumHoteltyp == Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRS.EnumHoteltyp.City)
                            {
                                // City hotels use enumFruehstueck and yield only the three codes
                                // that the City branch of Get_Preis compares against "inclusive".
                                switch (obj_Verpflegung.enumFruehstueck)
                                {
                                    case HrsVerpflegung.EnumFruehstueck.Keines:
                                        sVerpflegung = "notAvailable";
                                        break;

                                    case HrsVerpflegung.EnumFruehstueck.Exklusive:
                                        sVerpflegung = "exclusive";
                                        break;

                                    case HrsVerpflegung.EnumFruehstueck.Inklusive:
                                        sVerpflegung = "inclusive";
                                        break;
                                }
                            }
                            else
                            {
                                // Other hotels use enumVerpflegung. Its six codes are the strings
                                // Get_Preis compares directly with the hotline code.
                                switch (obj_Verpflegung.enumVerpflegung)
                                {
                                    case HrsVerpflegung.EnumVerpflegung.Keines:
                                        sVerpflegung = "notAvailable";
                                        break;

                                    case HrsVerpflegung.EnumVerpflegung.Exklusive:
                                        sVerpflegung = "exclusive";
                                        break;

                                    case HrsVerpflegung.EnumVerpflegung.Fruehstueck:
                                        sVerpflegung = "inclusiveBreakfast";
                                        break;

                                    case HrsVerpflegung.EnumVerpflegung.Halbpension:
                                        sVerpflegung = "inclusiveHalfBoard";
                                        break;

                                    case HrsVerpflegung.EnumVerpflegung.Vollpension:
                                        sVerpflegung = "inclusiveFullBoard";
                                        break;

                                    case HrsVerpflegung.EnumVerpflegung.AllInclusive:
                                        sVerpflegung = "allInclusive";
                                        break;
                                }
                            }
                        }
                    }
                }

                // The result is one of the fixed codes set above and is never null.
                return (sVerpflegung);
            }
            catch (Exception obj_Exception)
            {
                // The error is reported twice, first through Write_ProtokollFehler and then
                // through Write_EmailFehler.
                obj_Function.Write_ProtokollFehler(sHotelId, "IxneDex.Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, obj_Exception.Message, obj_Exception.StackTrace);
                obj_Function.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, obj_Exception.Message, obj_Exception.StackTrace);
                // In Get_Preis this fallback makes HRS count as offering no meals, which can lead
                // to hotline meal surcharges being subtracted.
                return ("notAvailable");
            }
        }
    }
}
