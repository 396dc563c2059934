/*
 * Keeps per-hotel booking statistics up to date: a booking count, a night count and a revenue
 * figure. Each one is read with Get_Statistik, adjusted, and written back with Update_Statistik.
 * Write_StatistikV5 adds one booking per active rate found in a V5 booking-engine object.
 * Write_StatistikBearbeitetV4 and Write_StatistikBearbeitetV5 subtract one reservation's share
 * again. Every change goes into a GESAMT total and into either the BUCHUNG or the ARRANGEMENT
 * counters, chosen by whether the arrangement id is Guid.Empty, and each counter is handled once
 * with the final flag true and once with false. Exceptions are caught and reported, never
 * rethrown.
 */
using System;

namespace IxneDex.BusinessLayer
{
    public partial class Functions
    {
        #region -= Methoden =-

        /// <summary>
        /// Walks bookable rooms, then rooms, then rate arrangements, then rates, and records one
        /// booking for every rate reached through an active chain. It takes the nights from the
        /// object's own Anreise and Abreise and stamps every counter with DateTime.Now, not with a
        /// booking date. If the input is null or has no bookable-room list, nothing is written and
        /// nothing is logged.
        /// </summary>
        public void Write_StatistikV5(IBE.V5.IBE IBE_Temp, String sSystem)
        {
            // A fresh Statistik instance per call; it is the only object through which counters
            // are read and written here.
            IBE.V5.Statistik Statistik_Temp = new IBE.V5.Statistik();

            // Any exception stops the walk at that point. Counters already written by earlier
            // iterations keep their new values, because nothing below undoes them.
            try
            {
                // Both checks are needed before indexing, since the loops index
                // List_BuchbareZimmer directly.
                if (IBE_Temp != null && IBE_Temp.List_BuchbareZimmer != null)
                {
                    #region -= Kategorien =-

                    // Only entries with bAktiv == true contribute. Inactive bookable rooms are
                    // skipped together with all their rooms and rates.
                    for (int iBZ = 0; iBZ < IBE_Temp.List_BuchbareZimmer.Count; iBZ++)
                    {
                        if (IBE_Temp.List_BuchbareZimmer[iBZ].bAktiv == true)
                        {
                            // TimeSpan.Days counts whole days only, so Anreise on the 1st at 14:00
                            // and Abreise on the 4th at 10:00 give 2, not 3. If Abreise lies
                            // before Anreise the value is negative, and the night counters then
                            // shrink. The value is the same for every iteration because it only
                            // depends on IBE_Temp.
                            Int32 iDiffAbreiseAnreise = IBE_Temp.Abreise.Subtract(IBE_Temp.Anreise).Days;

                            #region -= Zimmer =-

                            // A bookable room without a room list contributes nothing, and the
                            // walk goes on with the next one.
                            if (IBE_Temp.List_BuchbareZimmer[iBZ].List_Zimmer != null)
                            {
                                // Index-based loops keep the full path
                                // IBE_Temp.List_BuchbareZimmer[iBZ].List_Zimmer[iZ]... in every
                                // expression, so any change to the nesting must be mirrored in all
                                // later lines of this block.
                                for (int iZ = 0; iZ < IBE_Temp.List_BuchbareZimmer[iBZ].List_Zimmer.Count; iZ++)
                                {
                                    // A room counts only when it is active and has an arrangement
                                    // list. A null list is treated like an empty one instead of
                                    // throwing.
                                    if (IBE_Temp.List_BuchbareZimmer[iBZ].List_Zimmer[iZ].bAktiv == true && IBE_Temp.List_BuchbareZimmer[iBZ].List_Zimmer[iZ].List_RatenArrangement != null)
                                    {
                                        #region -= Ratenarrangement =-

                                        // Every active arrangement of an active room is visited,
                                        // so one room with two active arrangements adds two
                                        // bookings.
                                        for (int iRA = 0; iRA < IBE_Temp.List_BuchbareZimmer[iBZ].List_Zimmer[iZ].List_RatenArrangement.Count; iRA++)
                                        {
                                            // An arrangement is skipped when it is inactive or its
                                            // rate list is null.
                                            if (IBE_Temp.List_BuchbareZimmer[iBZ].List_Zimmer[iZ].List_RatenArrangement[iRA].bAktiv == true && IBE_Temp.List_BuchbareZimmer[iBZ].List_Zimmer[iZ].List_RatenArrangement[iRA].List_Raten != null)
                                            {
                                                // Each rate is its own unit of counting. A room with
                                                // three active rates under one arrangement raises
                                                // ANZAHL_GESAMT by 3 and the nights by 3 ×
                                                // iDiffAbreiseAnreise.
                                                for (int iR = 0; iR < IBE_Temp.List_BuchbareZimmer[iBZ].List_Zimmer[iZ].List_RatenArrangement[iRA].List_Raten.Count; iR++)
                                                {
                                                    // Inactive rates are ignored entirely and add no
                                                    // count, nights or revenue.
                                                    if (IBE_Temp.List_BuchbareZimmer[iBZ].List_Zimmer[iZ].List_RatenArrangement[iRA].List_Raten[iR].bAktiv == true)
                                                    {
                                                        // The full price is the default revenue for this
                                                        // rate.
                                                        Double dPreis = IBE_Temp.List_BuchbareZimmer[iBZ].List_Zimmer[iZ].List_RatenArrangement[iRA].List_Raten[iR].dGesamtpreis;

                                                        // A discounted price replaces it only when it is
                                                        // strictly positive. Gesamtpreis 300 with Rabatt 270
                                                        // books 270, while Rabatt 0 or any negative value
                                                        // keeps 300.
                                                        if (IBE_Temp.List_BuchbareZimmer[iBZ].List_Zimmer[iZ].List_RatenArrangement[iRA].List_Raten[iR].dGesamtpreisRabatt > 0)
                                                        {
                                                            dPreis = IBE_Temp.List_BuchbareZimmer[iBZ].List_Zimmer[iZ].List_RatenArrangement[iRA].List_Raten[iR].dGesamtpreisRabatt;
                                                        }

                                                        #region -= Statistik =-

                                                        // The current totals are read again for every rate
                                                        // rather than cached outside the loops, so each
                                                        // iteration builds on whatever Get_Statistik returns
                                                        // at that moment. The final true selects one of the
                                                        // two series kept per key.
                                                        Double dAnzahlGesamtG = Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "ANZAHL_GESAMT", sSystem, DateTime.Now, true);
                                                        // Nights total for the true series.
                                                        Double dNaechteGesamtG = Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "NAECHTE_GESAMT", sSystem, DateTime.Now, true);
                                                        // Revenue total for the true series. It stays a
                                                        // double and is never rounded.
                                                        Double dUmsatzGesamtG = Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "UMSATZ_GESAMT", sSystem, DateTime.Now, true);

                                                        // The same three keys are read for the false series,
                                                        // so both series receive identical increments.
                                                        Double dAnzahlGesamtF = Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "ANZAHL_GESAMT", sSystem, DateTime.Now, false);
                                                        // Nights total for the false series.
                                                        Double dNaechteGesamtF = Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "NAECHTE_GESAMT", sSystem, DateTime.Now, false);
                                                        // Revenue total for the false series.
                                                        Double dUmsatzGesamtF = Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "UMSATZ_GESAMT", sSystem, DateTime.Now, false);

                                                        // Convert.ToInt32 rounds the stored double to the
                                                        // nearest integer (halves to even) before adding 1.
                                                        // A stored 4.0 becomes 5.0, and a stored 4.5 becomes
                                                        // 5.0 as well.
                                                        Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "ANZAHL_GESAMT", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlGesamtG) + 1), DateTime.Now, true);
                                                        // Adds the night count of the stay, e.g. a stored
                                                        // 10.0 plus 3 nights gives 13.0, with the same
                                                        // rounding of the stored value.
                                                        Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "NAECHTE_GESAMT", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteGesamtG) + iDiffAbreiseAnreise), DateTime.Now, true);
                                                        // Revenue is added as a plain double, e.g. 1200.50 +
                                                        // 270 = 1470.50.
                                                        Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "UMSATZ_GESAMT", sSystem, dUmsatzGesamtG + dPreis, DateTime.Now, true);

                                                        // Mirrors the three writes above for the false
                                                        // series, using the values read at 57 to 59.
                                                        Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "ANZAHL_GESAMT", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlGesamtF) + 1), DateTime.Now, false);
                                                        // Nights for the false series, rounded the same way
                                                        // as at 62.
                                                        Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "NAECHTE_GESAMT", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteGesamtF) + iDiffAbreiseAnreise), DateTime.Now, false);
                                                        // Revenue for the false series, added without
                                                        // rounding.
                                                        Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "UMSATZ_GESAMT", sSystem, dUmsatzGesamtF + dPreis, DateTime.Now, false);


                                                        // An arrangement id of Guid.Empty sends the rate to
                                                        // the BUCHUNG counters; any other id sends it to the
                                                        // ARRANGEMENT counters. Each rate therefore lands in
                                                        // exactly one of the two groups, besides GESAMT.
                                                        if (IBE_Temp.List_BuchbareZimmer[iBZ].List_Zimmer[iZ].List_RatenArrangement[iRA].ArrangementId == Guid.Empty)
                                                        {
                                                            //Normale Buchung
                                                            #region -= Buchung =-

                                                            Double dAnzahlBuchungG = Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "ANZAHL_BUCHUNG", sSystem, DateTime.Now, true);
                                                            // Reads the BUCHUNG nights for the true series; the
                                                            // count and revenue reads beside it follow the same
                                                            // pattern.
                                                            Double dNaechteBuchungG = Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "NAECHTE_BUCHUNG", sSystem, DateTime.Now, true);
                                                            // BUCHUNG revenue for the true series.
                                                            Double dUmsatzBuchungG = Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "UMSATZ_BUCHUNG", sSystem, DateTime.Now, true);

                                                            // The false series of the BUCHUNG counters, read
                                                            // before any of them is written.
                                                            Double dAnzahlBuchungF = Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "ANZAHL_BUCHUNG", sSystem, DateTime.Now, false);
                                                            // BUCHUNG nights, false series.
                                                            Double dNaechteBuchungF = Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "NAECHTE_BUCHUNG", sSystem, DateTime.Now, false);
                                                            // BUCHUNG revenue, false series.
                                                            Double dUmsatzBuchungF = Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "UMSATZ_BUCHUNG", sSystem, DateTime.Now, false);

                                                            // Adds one booking, the nights and dPreis to the
                                                            // true BUCHUNG series, rounding stored counts as in
                                                            // the GESAMT block.
                                                            Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "ANZAHL_BUCHUNG", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlBuchungG) + 1), DateTime.Now, true);
                                                            // BUCHUNG nights plus iDiffAbreiseAnreise, true
                                                            // series.
                                                            Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "NAECHTE_BUCHUNG", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteBuchungG) + iDiffAbreiseAnreise), DateTime.Now, true);
                                                            // BUCHUNG revenue plus dPreis, true series.
                                                            Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "UMSATZ_BUCHUNG", sSystem, dUmsatzBuchungG + dPreis, DateTime.Now, true);

                                                            // The same three increments for the false BUCHUNG
                                                            // series.
                                                            Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "ANZAHL_BUCHUNG", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlBuchungF) + 1), DateTime.Now, false);
                                                            // BUCHUNG nights, false series.
                                                            Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "NAECHTE_BUCHUNG", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteBuchungF) + iDiffAbreiseAnreise), DateTime.Now, false);
                                                            // BUCHUNG revenue, false series.
                                                            Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "UMSATZ_BUCHUNG", sSystem, dUmsatzBuchungF + dPreis, DateTime.Now, false);

                                                            #endregion
                                                        }
                                                        else
                                                        {
                                                            #region -= Arrangement =-

                                                            // ARRANGEMENT counters, reached only when the
                                                            // arrangement id is set. They are read the same way
                                                            // as the BUCHUNG ones.
                                                            Double dAnzahlArrangementG = Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "ANZAHL_ARRANGEMENT", sSystem, DateTime.Now, true);
                                                            // ARRANGEMENT nights, true series.
                                                            Double dNaechteArrangementG = Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "NAECHTE_ARRANGEMENT", sSystem, DateTime.Now, true);
                                                            // ARRANGEMENT revenue, true series.
                                                            Double dUmsatzArrangementG = Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "UMSATZ_ARRANGEMENT", sSystem, DateTime.Now, true);

                                                            // False series of the ARRANGEMENT counters.
                                                            Double dAnzahlArrangementF = Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "ANZAHL_ARRANGEMENT", sSystem, DateTime.Now, false);
                                                            // ARRANGEMENT nights, false series.
                                                            Double dNaechteArrangementF = Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "NAECHTE_ARRANGEMENT", sSystem, DateTime.Now, false);
                                                            // ARRANGEMENT revenue, false series.
                                                            Double dUmsatzArrangementF = Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "UMSATZ_ARRANGEMENT", sSystem, DateTime.Now, false);

                                                            // One more arrangement booking, with its nights and
                                                            // revenue, in the true series.
                                                            Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "ANZAHL_ARRANGEMENT", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlArrangementG) + 1), DateTime.Now, true);
                                                            // ARRANGEMENT nights plus the stay length, true
                                                            // series.
                                                            Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "NAECHTE_ARRANGEMENT", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteArrangementG) + iDiffAbreiseAnreise), DateTime.Now, true);
                                                            // ARRANGEMENT revenue plus dPreis, true series.
                                                            Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "UMSATZ_ARRANGEMENT", sSystem, dUmsatzArrangementG + dPreis, DateTime.Now, true);

                                                            // The same increments for the false ARRANGEMENT
                                                            // series.
                                                            Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "ANZAHL_ARRANGEMENT", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlArrangementF) + 1), DateTime.Now, false);
                                                            // ARRANGEMENT nights, false series.
                                                            Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "NAECHTE_ARRANGEMENT", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteArrangementF) + iDiffAbreiseAnreise), DateTime.Now, false);
                                                            // ARRANGEMENT revenue, false series.
                                                            Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "UMSATZ_ARRANGEMENT", sSystem, dUmsatzArrangementF + dPreis, DateTime.Now, false);

                                                            #endregion
                                                        }

                                                        #endregion
                                                    }
                                                }
                                            }
                                        }
                                        #endregion
                                    }
                                }
                            }
                            #endregion
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // The error is only logged with the hotel id, type and method name. The caller is
                // not told that the statistics may be partly updated.
                Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }


        /// <summary>
        /// Subtracts one V4 reservation from the statistics. It mirrors the add path key by key but
        /// works on a single reservation, not a nested list. All reads and writes use the
        /// reservation's Buchungsdatum, so the decrement lands on the counters of the booking date,
        /// not today's.
        /// </summary>
        public void Write_StatistikBearbeitetV4(IBE.V4.Reservierung Reservierung_Temp, String sSystem)
        {
            // V4 statistics accessor, separate from the V5 one used in the other two methods.
            IBE.V4.Statistik Statistik_Temp = new IBE.V4.Statistik();

            // A null reservation throws on the first property access and lands in the catch block
            // below.
            try
            {
                // In V4 the revenue removed is only dPreisUebernachtung.
                Double dPreis = Reservierung_Temp.dPreisUebernachtung;
                // Whole days between Anreise and Abreise. Arrival on the 10th and departure on the
                // 13th give 3 nights to subtract.
                Int32 iDiffAbreiseAnreise = Reservierung_Temp.Abreise.Subtract(Reservierung_Temp.Anreise).Days;

                // The current values of the three GESAMT keys are read first for the true series,
                // then for the false series.
                Double dAnzahlGesamtG = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_GESAMT", sSystem, Reservierung_Temp.Buchungsdatum, true);
                // GESAMT nights, true series.
                Double dNaechteGesamtG = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_GESAMT", sSystem, Reservierung_Temp.Buchungsdatum, true);
                // GESAMT revenue, true series.
                Double dUmsatzGesamtG = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_GESAMT", sSystem, Reservierung_Temp.Buchungsdatum, true);

                // GESAMT counters for the false series.
                Double dAnzahlGesamtF = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_GESAMT", sSystem, Reservierung_Temp.Buchungsdatum, false);
                // GESAMT nights, false series.
                Double dNaechteGesamtF = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_GESAMT", sSystem, Reservierung_Temp.Buchungsdatum, false);
                // GESAMT revenue, false series.
                Double dUmsatzGesamtF = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_GESAMT", sSystem, Reservierung_Temp.Buchungsdatum, false);

                // The count is rounded to an integer and lowered by one, e.g. 5.0 becomes 4.0.
                // Nothing here stops it from going below zero if the stored value is already 0.
                Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_GESAMT", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlGesamtG) - 1), Reservierung_Temp.Buchungsdatum, true);
                // Nights are lowered by the stay length after rounding, e.g. 13.0 − 3 = 10.0.
                Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_GESAMT", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteGesamtG) - iDiffAbreiseAnreise), Reservierung_Temp.Buchungsdatum, true);
                // Revenue is lowered by dPreis without rounding.
                Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_GESAMT", sSystem, dUmsatzGesamtG - dPreis, Reservierung_Temp.Buchungsdatum, true);

                // Same decrements for the false series, from the values read at 151 to 153.
                Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_GESAMT", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlGesamtF) - 1), Reservierung_Temp.Buchungsdatum, false);
                // GESAMT nights minus the stay length, false series.
                Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_GESAMT", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteGesamtF) - iDiffAbreiseAnreise), Reservierung_Temp.Buchungsdatum, false);
                // GESAMT revenue minus dPreis, false series.
                Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_GESAMT", sSystem, dUmsatzGesamtF - dPreis, Reservierung_Temp.Buchungsdatum, false);


                // The same Guid.Empty test as in the add path, here on AId. It picks whether
                // BUCHUNG or ARRANGEMENT is reduced alongside GESAMT.
                if (Reservierung_Temp.AId == Guid.Empty)
                {
                    //Normale Buchung
                    #region -= Buchung =-

                    Double dAnzahlBuchungG = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_BUCHUNG", sSystem, Reservierung_Temp.Buchungsdatum, true);
                    // BUCHUNG nights, true series; read together with count and revenue before
                    // writing.
                    Double dNaechteBuchungG = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_BUCHUNG", sSystem, Reservierung_Temp.Buchungsdatum, true);
                    // BUCHUNG revenue, true series.
                    Double dUmsatzBuchungG = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_BUCHUNG", sSystem, Reservierung_Temp.Buchungsdatum, true);

                    // False-series BUCHUNG values.
                    Double dAnzahlBuchungF = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_BUCHUNG", sSystem, Reservierung_Temp.Buchungsdatum, false);
                    // BUCHUNG nights, false series.
                    Double dNaechteBuchungF = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_BUCHUNG", sSystem, Reservierung_Temp.Buchungsdatum, false);
                    // BUCHUNG revenue, false series.
                    Double dUmsatzBuchungF = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_BUCHUNG", sSystem, Reservierung_Temp.Buchungsdatum, false);

                    // Removes one booking, its nights and its price from the true BUCHUNG series.
                    Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_BUCHUNG", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlBuchungG) - 1), Reservierung_Temp.Buchungsdatum, true);
                    // BUCHUNG nights minus the stay length, true series.
                    Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_BUCHUNG", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteBuchungG) - iDiffAbreiseAnreise), Reservierung_Temp.Buchungsdatum, true);
                    // BUCHUNG revenue minus dPreis, true series.
                    Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_BUCHUNG", sSystem, dUmsatzBuchungG - dPreis, Reservierung_Temp.Buchungsdatum, true);

                    // Same removal for the false BUCHUNG series.
                    Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_BUCHUNG", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlBuchungF) - 1), Reservierung_Temp.Buchungsdatum, false);
                    // BUCHUNG nights, false series.
                    Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_BUCHUNG", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteBuchungF) - iDiffAbreiseAnreise), Reservierung_Temp.Buchungsdatum, false);
                    // BUCHUNG revenue, false series.
                    Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_BUCHUNG", sSystem, dUmsatzBuchungF - dPreis, Reservierung_Temp.Buchungsdatum, false);

                    #endregion
                }
                else
                {
                    #region -= Arrangement =-

                    // ARRANGEMENT counters, used when AId is set.
                    Double dAnzahlArrangementG = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_ARRANGEMENT", sSystem, Reservierung_Temp.Buchungsdatum, true);
                    // ARRANGEMENT nights, true series.
                    Double dNaechteArrangementG = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_ARRANGEMENT", sSystem, Reservierung_Temp.Buchungsdatum, true);
                    // ARRANGEMENT revenue, true series.
                    Double dUmsatzArrangementG = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_ARRANGEMENT", sSystem, Reservierung_Temp.Buchungsdatum, true);

                    // False-series ARRANGEMENT values.
                    Double dAnzahlArrangementF = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_ARRANGEMENT", sSystem, Reservierung_Temp.Buchungsdatum, false);
                    // ARRANGEMENT nights, false series.
                    Double dNaechteArrangementF = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_ARRANGEMENT", sSystem, Reservierung_Temp.Buchungsdatum, false);
                    // ARRANGEMENT revenue, false series.
                    Double dUmsatzArrangementF = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_ARRANGEMENT", sSystem, Reservierung_Temp.Buchungsdatum, false);

                    // Decrements the true ARRANGEMENT series by one booking, the nights and
                    // dPreis.
                    Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_ARRANGEMENT", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlArrangementG) - 1), Reservierung_Temp.Buchungsdatum, true);
                    // ARRANGEMENT nights minus the stay length, true series.
                    Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_ARRANGEMENT", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteArrangementG) - iDiffAbreiseAnreise), Reservierung_Temp.Buchungsdatum, true);
                    // ARRANGEMENT revenue minus dPreis, true series.
                    Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_ARRANGEMENT", sSystem, dUmsatzArrangementG - dPreis, Reservierung_Temp.Buchungsdatum, true);

                    // Same decrements for the false ARRANGEMENT series.
                    Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_ARRANGEMENT", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlArrangementF) - 1), Reservierung_Temp.Buchungsdatum, false);
                    // ARRANGEMENT nights, false series.
                    Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_ARRANGEMENT", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteArrangementF) - iDiffAbreiseAnreise), Reservierung_Temp.Buchungsdatum, false);
                    // ARRANGEMENT revenue, false series.
                    Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_ARRANGEMENT", sSystem, dUmsatzArrangementF - dPreis, Reservierung_Temp.Buchungsdatum, false);

                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Logs the failure under the hotel id; unlike the add path, the next line also
                // reports it by e-mail.
                Write_ProtokollFehler(Reservierung_Temp.sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Sends the same error details by e-mail. The exception is swallowed afterwards.
                Write_EmailFehler(Reservierung_Temp.sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Same subtraction as the V4 method, but for a V5 reservation and with V5 statistics. The
        /// only difference in the arithmetic is how the revenue amount is formed.
        /// </summary>
        public void Write_StatistikBearbeitetV5(IBE.V5.Reservierung Reservierung_Temp, String sSystem)
        {
            // V5 accessor, the same type Write_StatistikV5 uses to add bookings.
            IBE.V5.Statistik Statistik_Temp = new IBE.V5.Statistik();

            // Failures after some writes leave those earlier decrements in place.
            try
            {
                // V5 revenue is accommodation plus board, e.g. 200 + 40 = 240 is subtracted from
                // every UMSATZ counter touched below.
                Double dPreis = Reservierung_Temp.dPreisUebernachtung + Reservierung_Temp.dPreisVerpflegung;
                // Whole-day stay length, truncated like in the other methods.
                Int32 iDiffAbreiseAnreise = Reservierung_Temp.Abreise.Subtract(Reservierung_Temp.Anreise).Days;

                // GESAMT values are read before writing, true series first.
                Double dAnzahlGesamtG = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_GESAMT", sSystem, Reservierung_Temp.Buchungsdatum, true);
                // GESAMT nights, true series.
                Double dNaechteGesamtG = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_GESAMT", sSystem, Reservierung_Temp.Buchungsdatum, true);
                // GESAMT revenue, true series.
                Double dUmsatzGesamtG = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_GESAMT", sSystem, Reservierung_Temp.Buchungsdatum, true);

                // GESAMT values for the false series.
                Double dAnzahlGesamtF = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_GESAMT", sSystem, Reservierung_Temp.Buchungsdatum, false);
                // GESAMT nights, false series.
                Double dNaechteGesamtF = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_GESAMT", sSystem, Reservierung_Temp.Buchungsdatum, false);
                // GESAMT revenue, false series.
                Double dUmsatzGesamtF = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_GESAMT", sSystem, Reservierung_Temp.Buchungsdatum, false);

                // Count rounded and reduced by one, e.g. 7.0 becomes 6.0.
                Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_GESAMT", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlGesamtG) - 1), Reservierung_Temp.Buchungsdatum, true);
                // GESAMT nights minus the stay length, true series.
                Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_GESAMT", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteGesamtG) - iDiffAbreiseAnreise), Reservierung_Temp.Buchungsdatum, true);
                // GESAMT revenue minus the combined price, true series.
                Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_GESAMT", sSystem, dUmsatzGesamtG - dPreis, Reservierung_Temp.Buchungsdatum, true);

                // False-series decrements, from the values read at 230 to 232.
                Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_GESAMT", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlGesamtF) - 1), Reservierung_Temp.Buchungsdatum, false);
                // GESAMT nights, false series.
                Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_GESAMT", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteGesamtF) - iDiffAbreiseAnreise), Reservierung_Temp.Buchungsdatum, false);
                // GESAMT revenue, false series.
                Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_GESAMT", sSystem, dUmsatzGesamtF - dPreis, Reservierung_Temp.Buchungsdatum, false);


                // Guid.Empty in AId means a plain booking; any other id means an arrangement.
                if (Reservierung_Temp.AId == Guid.Empty)
                {
                    //Normale Buchung
                    #region -= Buchung =-

                    Double dAnzahlBuchungG = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_BUCHUNG", sSystem, Reservierung_Temp.Buchungsdatum, true);
                    // BUCHUNG nights, true series; read with count and revenue.
                    Double dNaechteBuchungG = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_BUCHUNG", sSystem, Reservierung_Temp.Buchungsdatum, true);
                    // BUCHUNG revenue, true series.
                    Double dUmsatzBuchungG = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_BUCHUNG", sSystem, Reservierung_Temp.Buchungsdatum, true);

                    // False-series BUCHUNG values.
                    Double dAnzahlBuchungF = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_BUCHUNG", sSystem, Reservierung_Temp.Buchungsdatum, false);
                    // BUCHUNG nights, false series.
                    Double dNaechteBuchungF = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_BUCHUNG", sSystem, Reservierung_Temp.Buchungsdatum, false);
                    // BUCHUNG revenue, false series.
                    Double dUmsatzBuchungF = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_BUCHUNG", sSystem, Reservierung_Temp.Buchungsdatum, false);

                    // Reduces the true BUCHUNG series by one booking, its nights and the combined
                    // price.
                    Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_BUCHUNG", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlBuchungG) - 1), Reservierung_Temp.Buchungsdatum, true);
                    // BUCHUNG nights minus the stay length, true series.
                    Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_BUCHUNG", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteBuchungG) - iDiffAbreiseAnreise), Reservierung_Temp.Buchungsdatum, true);
                    // BUCHUNG revenue minus the combined price, true series.
                    Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_BUCHUNG", sSystem, dUmsatzBuchungG - dPreis, Reservierung_Temp.Buchungsdatum, true);

                    // Same for the false BUCHUNG series.
                    Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_BUCHUNG", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlBuchungF) - 1), Reservierung_Temp.Buchungsdatum, false);
                    // BUCHUNG nights, false series.
                    Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_BUCHUNG", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteBuchungF) - iDiffAbreiseAnreise), Reservierung_Temp.Buchungsdatum, false);
                    // BUCHUNG revenue, false series.
                    Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_BUCHUNG", sSystem, dUmsatzBuchungF - dPreis, Reservierung_Temp.Buchungsdatum, false);

                    #endregion
                }
                else
                {
                    #region -= Arrangement =-

                    // ARRANGEMENT values, true series.
                    Double dAnzahlArrangementG = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_ARRANGEMENT", sSystem, Reservierung_Temp.Buchungsdatum, true);
                    // ARRANGEMENT nights, true series.
                    Double dNaechteArrangementG = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_ARRANGEMENT", sSystem, Reservierung_Temp.Buchungsdatum, true);
                    // ARRANGEMENT revenue, true series.
                    Double dUmsatzArrangementG = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_ARRANGEMENT", sSystem, Reservierung_Temp.Buchungsdatum, true);

                    // False-series ARRANGEMENT values.
                    Double dAnzahlArrangementF = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_ARRANGEMENT", sSystem, Reservierung_Temp.Buchungsdatum, false);
                    // ARRANGEMENT nights, false series.
                    Double dNaechteArrangementF = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_ARRANGEMENT", sSystem, Reservierung_Temp.Buchungsdatum, false);
                    // ARRANGEMENT revenue, false series.
                    Double dUmsatzArrangementF = Statistik_Temp.Get_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_ARRANGEMENT", sSystem, Reservierung_Temp.Buchungsdatum, false);

                    // Reduces the true ARRANGEMENT series by one booking, its nights and the
                    // combined price.
                    Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_ARRANGEMENT", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlArrangementG) - 1), Reservierung_Temp.Buchungsdatum, true);
                    // ARRANGEMENT nights minus the stay length, true series.
                    Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_ARRANGEMENT", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteArrangementG) - iDiffAbreiseAnreise), Reservierung_Temp.Buchungsdatum, true);
                    // ARRANGEMENT revenue minus the combined price, true series.
                    Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_ARRANGEMENT", sSystem, dUmsatzArrangementG - dPreis, Reservierung_Temp.Buchungsdatum, true);

                    // Same for the false ARRANGEMENT series.
                    Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_ARRANGEMENT", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlArrangementF) - 1), Reservierung_Temp.Buchungsdatum, false);
                    // ARRANGEMENT nights, false series.
                    Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_ARRANGEMENT", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteArrangementF) - iDiffAbreiseAnreise), Reservierung_Temp.Buchungsdatum, false);
                    // ARRANGEMENT revenue, false series.
                    Statistik_Temp.Update_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_ARRANGEMENT", sSystem, dUmsatzArrangementF - dPreis, Reservierung_Temp.Buchungsdatum, false);

                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Logs the error, then reports it by e-mail on the next line, as in the V4
                // variant.
                Write_ProtokollFehler(Reservierung_Temp.sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The error is sent by e-mail and then swallowed, so the caller sees a normal
                // return.
                Write_EmailFehler(Reservierung_Temp.sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion
    }
}
