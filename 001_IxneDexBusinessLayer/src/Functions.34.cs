/*
 * Keeps per-hotel statistic counters in step when a reservation is cancelled, reads a year's
 * availability columns for a span of days, generates short random passwords and appends text to
 * daily log files. Both cancellation methods follow one pattern: they read every affected counter
 * through their version's Statistik manager, then write each value back shifted by one booking,
 * its nights and its price. The amounts are added to the STORNO totals and taken off the GESAMT
 * totals and off either the BUCHUNG or the ARRANGEMENT totals. Get_NeuesPasswort uses Get_Zeichen
 * to turn random bytes into letters, and Write_SchnittstelleAblaufProtokoll calls CreateDirectory
 * to prepare the log folder before each append. Most errors are logged through
 * Write_ProtokollFehler and not passed on; only the availability query rethrows.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Data;
using System.Security.Cryptography;
using IxneDex.Database;

namespace IxneDex.BusinessLayer
{
    public partial class Functions
    {
        #region Statistiken

        /// <summary>
        /// Moves one cancelled V4 reservation from the booked totals into the cancellation totals
        /// for its hotel id, system and booking date. Every key is handled twice, once with the
        /// last Get/Update argument true and once with false (the false set is labelled Euro), and
        /// both sets get the same deltas. Example: a 3-night cancellation at 300 turns
        /// ANZAHL_STORNO 4 into 5, NAECHTE_STORNO 10 into 13 and UMSATZ_STORNO 1200 into 1500,
        /// while ANZAHL_GESAMT 20 becomes 19, NAECHTE_GESAMT 60 becomes 57 and UMSATZ_GESAMT drops
        /// by 300.
        /// </summary>
        public void Write_StatistikStorniertV4(IBE.V4.Reservierung Reservierung_Temp, string sSystem)
        {
            IBE.V4.Statistik Statistik_Manager = new IxneDex.BusinessLayer.IBE.V4.Statistik();
            try
            {
                // In V4 the revenue moved is the overnight price alone; every UMSATZ key below
                // shifts by exactly this amount.
                double dPreis = Reservierung_Temp.dPreisUebernachtung;
                // TimeSpan.Days counts only whole days and drops the rest, so an arrival at 14:00
                // and a departure two calendar days later at 10:00 give 44 hours and iTage 1, not
                // 2. If Abreise lies before Anreise the value is negative and the night counters
                // move the other way.
                int iTage = Reservierung_Temp.Abreise.Subtract(Reservierung_Temp.Anreise).Days;

                //Anzahl
                double dAnzahl = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_STORNO", sSystem, Reservierung_Temp.Buchungsdatum, true);
                // All twelve STORNO and GESAMT values are read before the first Update_Statistik
                // call, so each write starts from the value stored when this method began, not
                // from one already changed here.
                double dNaechte = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_STORNO", sSystem, Reservierung_Temp.Buchungsdatum, true);
                double dUmsatz = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_STORNO", sSystem, Reservierung_Temp.Buchungsdatum, true);

                //Euro
                double dAnzahl_Euro = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_STORNO", sSystem, Reservierung_Temp.Buchungsdatum, false);
                double dNaechte_Euro = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_STORNO", sSystem, Reservierung_Temp.Buchungsdatum, false);
                double dUmsatz_Euro = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_STORNO", sSystem, Reservierung_Temp.Buchungsdatum, false);

                // The GESAMT values use the same hotel id, system and booking date as the STORNO
                // values, so both sides of the move address matching statistic entries.
                double dAnzahlGesamt = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_GESAMT", sSystem, Reservierung_Temp.Buchungsdatum, true);
                double dNaechteGesamt = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_GESAMT", sSystem, Reservierung_Temp.Buchungsdatum, true);
                double dUmsatzGesamt = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_GESAMT", sSystem, Reservierung_Temp.Buchungsdatum, true);

                //Euro
                double dAnzahlGesamt_Euro = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_GESAMT", sSystem, Reservierung_Temp.Buchungsdatum, false);
                double dNaechteGesamt_Euro = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_GESAMT", sSystem, Reservierung_Temp.Buchungsdatum, false);
                double dUmsatzGesamt_Euro = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_GESAMT", sSystem, Reservierung_Temp.Buchungsdatum, false);


                //Anzahl
                Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_STORNO", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahl) + 1), Reservierung_Temp.Buchungsdatum, true);
                // Convert.ToInt32 rounds the stored double to the nearest whole number, halves
                // going to the even neighbour, before iTage is added: 10.5 becomes 10 and 11.5
                // becomes 12. The UMSATZ lines skip this step, so revenue keeps its fractional
                // part.
                Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_STORNO", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechte) + iTage), Reservierung_Temp.Buchungsdatum, true);
                Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_STORNO", sSystem, dUmsatz + dPreis, Reservierung_Temp.Buchungsdatum, true);

                //Euro
                Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_STORNO", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahl_Euro) + 1), Reservierung_Temp.Buchungsdatum, false);
                Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_STORNO", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechte_Euro) + iTage), Reservierung_Temp.Buchungsdatum, false);
                Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_STORNO", sSystem, dUmsatz_Euro + dPreis, Reservierung_Temp.Buchungsdatum, false);



                //Anzahl Gesamt
                Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_GESAMT", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlGesamt) - 1), Reservierung_Temp.Buchungsdatum, true);
                // The GESAMT totals get the exact opposite of the STORNO deltas, so for each key
                // the sum of its STORNO and GESAMT values is unchanged by a cancellation, apart
                // from the rounding on counts and nights.
                Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_GESAMT", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteGesamt) - iTage), Reservierung_Temp.Buchungsdatum, true);
                Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_GESAMT", sSystem, dUmsatzGesamt - dPreis, Reservierung_Temp.Buchungsdatum, true);

                //Euro Gesamt
                Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_GESAMT", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlGesamt_Euro) - 1), Reservierung_Temp.Buchungsdatum, false);
                Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_GESAMT", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteGesamt_Euro) - iTage), Reservierung_Temp.Buchungsdatum, false);
                Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_GESAMT", sSystem, dUmsatzGesamt_Euro - dPreis, Reservierung_Temp.Buchungsdatum, false);



                // A reservation whose AId is Guid.Empty is taken off the BUCHUNG totals; any other
                // AId takes it off the ARRANGEMENT totals. Only one of the two groups changes per
                // call.
                if (Reservierung_Temp.AId == Guid.Empty)
                {
                    //Anzahl
                    double dAnzahlBuchung = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_BUCHUNG", sSystem, Reservierung_Temp.Buchungsdatum, true);
                    double dNaechteBuchung = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_BUCHUNG", sSystem, Reservierung_Temp.Buchungsdatum, true);
                    double dUmsatzBuchung = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_BUCHUNG", sSystem, Reservierung_Temp.Buchungsdatum, true);

                    //Euro
                    double dAnzahlBuchung_Euro = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_BUCHUNG", sSystem, Reservierung_Temp.Buchungsdatum, false);
                    double dNaechteBuchung_Euro = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_BUCHUNG", sSystem, Reservierung_Temp.Buchungsdatum, false);
                    double dUmsatzBuchung_Euro = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_BUCHUNG", sSystem, Reservierung_Temp.Buchungsdatum, false);


                    //Anzahl
                    Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_BUCHUNG", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlBuchung) - 1), Reservierung_Temp.Buchungsdatum, true);
                    // Nights leave BUCHUNG with the same rounding as above: a stored 7 with a
                    // 2-night stay becomes 5.
                    Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_BUCHUNG", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteBuchung) - iTage), Reservierung_Temp.Buchungsdatum, true);
                    Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_BUCHUNG", sSystem, dUmsatzBuchung - dPreis, Reservierung_Temp.Buchungsdatum, true);

                    //Euro
                    Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_BUCHUNG", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlBuchung_Euro) - 1), Reservierung_Temp.Buchungsdatum, false);
                    Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_BUCHUNG", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteBuchung_Euro) - iTage), Reservierung_Temp.Buchungsdatum, false);
                    Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_BUCHUNG", sSystem, dUmsatzBuchung_Euro - dPreis, Reservierung_Temp.Buchungsdatum, false);
                }
                else
                {
                    //Anzahl
                    double dAnzahlArrangement = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_ARRANGEMENT", sSystem, Reservierung_Temp.Buchungsdatum, true);
                    double dNaechteArrangement = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_ARRANGEMENT", sSystem, Reservierung_Temp.Buchungsdatum, true);
                    double dUmsatzArrangement = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_ARRANGEMENT", sSystem, Reservierung_Temp.Buchungsdatum, true);

                    //Euro
                    double dAnzahlArrangement_Euro = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_ARRANGEMENT", sSystem, Reservierung_Temp.Buchungsdatum, false);
                    double dNaechteArrangement_Euro = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_ARRANGEMENT", sSystem, Reservierung_Temp.Buchungsdatum, false);
                    double dUmsatzArrangement_Euro = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_ARRANGEMENT", sSystem, Reservierung_Temp.Buchungsdatum, false);


                    //Anzahl
                    Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_ARRANGEMENT", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlArrangement) - 1), Reservierung_Temp.Buchungsdatum, true);
                    // The ARRANGEMENT branch applies the same one-booking, iTage and dPreis deltas
                    // as the BUCHUNG branch, only under different keys.
                    Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_ARRANGEMENT", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteArrangement) - iTage), Reservierung_Temp.Buchungsdatum, true);
                    Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_ARRANGEMENT", sSystem, dUmsatzArrangement - dPreis, Reservierung_Temp.Buchungsdatum, true);

                    //Euro
                    Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_ARRANGEMENT", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlArrangement_Euro) - 1), Reservierung_Temp.Buchungsdatum, false);
                    Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_ARRANGEMENT", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteArrangement_Euro) - iTage), Reservierung_Temp.Buchungsdatum, false);
                    Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_ARRANGEMENT", sSystem, dUmsatzArrangement_Euro - dPreis, Reservierung_Temp.Buchungsdatum, false);
                }

            }
            catch (Exception ex)
            {
                // Failures are logged with the hotel id and not rethrown, so the caller cannot see
                // whether the statistics changed; any Update_Statistik calls that ran before the
                // exception keep their effect and the rest are skipped.
                Write_ProtokollFehler(Reservierung_Temp.sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Same counter move as Write_StatistikStorniertV4, but through the V5 reservation and
        /// Statistik types and with meals included in the revenue moved. Counts and nights are
        /// handled identically, including the rounding and the BUCHUNG or ARRANGEMENT choice.
        /// </summary>
        public void Write_StatistikStorniertV5(IBE.V5.Reservierung Reservierung_Temp, string sSystem)
        {
            IBE.V5.Statistik Statistik_Manager = new IxneDex.BusinessLayer.IBE.V5.Statistik();
            try
            {
                // Room plus meal price: 250 for the room and 50 for meals move 300 out of each
                // UMSATZ total and into UMSATZ_STORNO. This sum is the only input computed
                // differently from the V4 method.
                double dPreis = Reservierung_Temp.dPreisUebernachtung + Reservierung_Temp.dPreisVerpflegung;
                // Whole days only, as in V4: a remainder of less than 24 hours between Anreise and
                // Abreise is dropped.
                int iTage = Reservierung_Temp.Abreise.Subtract(Reservierung_Temp.Anreise).Days;

                //Anzahl
                double dAnzahl = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_STORNO", sSystem, Reservierung_Temp.Buchungsdatum, true);
                double dNaechte = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_STORNO", sSystem, Reservierung_Temp.Buchungsdatum, true);
                double dUmsatz = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_STORNO", sSystem, Reservierung_Temp.Buchungsdatum, true);

                //Euro
                double dAnzahl_Euro = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_STORNO", sSystem, Reservierung_Temp.Buchungsdatum, false);
                double dNaechte_Euro = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_STORNO", sSystem, Reservierung_Temp.Buchungsdatum, false);
                double dUmsatz_Euro = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_STORNO", sSystem, Reservierung_Temp.Buchungsdatum, false);

                // As in V4, every read comes before the first write, so the deltas are applied to
                // the values from the start of the call.
                double dAnzahlGesamt = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_GESAMT", sSystem, Reservierung_Temp.Buchungsdatum, true);
                double dNaechteGesamt = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_GESAMT", sSystem, Reservierung_Temp.Buchungsdatum, true);
                double dUmsatzGesamt = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_GESAMT", sSystem, Reservierung_Temp.Buchungsdatum, true);

                //Euro
                double dAnzahlGesamt_Euro = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_GESAMT", sSystem, Reservierung_Temp.Buchungsdatum, false);
                double dNaechteGesamt_Euro = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_GESAMT", sSystem, Reservierung_Temp.Buchungsdatum, false);
                double dUmsatzGesamt_Euro = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_GESAMT", sSystem, Reservierung_Temp.Buchungsdatum, false);


                //Anzahl
                Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_STORNO", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahl) + 1), Reservierung_Temp.Buchungsdatum, true);
                Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_STORNO", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechte) + iTage), Reservierung_Temp.Buchungsdatum, true);
                Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_STORNO", sSystem, dUmsatz + dPreis, Reservierung_Temp.Buchungsdatum, true);

                //Euro
                Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_STORNO", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahl_Euro) + 1), Reservierung_Temp.Buchungsdatum, false);
                Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_STORNO", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechte_Euro) + iTage), Reservierung_Temp.Buchungsdatum, false);
                Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_STORNO", sSystem, dUmsatz_Euro + dPreis, Reservierung_Temp.Buchungsdatum, false);



                //Anzahl Gesamt
                Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_GESAMT", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlGesamt) - 1), Reservierung_Temp.Buchungsdatum, true);
                // A stored NAECHTE_GESAMT of 40 with a 3-night stay is written back as 37.
                Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_GESAMT", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteGesamt) - iTage), Reservierung_Temp.Buchungsdatum, true);
                Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_GESAMT", sSystem, dUmsatzGesamt - dPreis, Reservierung_Temp.Buchungsdatum, true);

                //Euro Gesamt
                Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_GESAMT", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlGesamt_Euro) - 1), Reservierung_Temp.Buchungsdatum, false);
                Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_GESAMT", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteGesamt_Euro) - iTage), Reservierung_Temp.Buchungsdatum, false);
                Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_GESAMT", sSystem, dUmsatzGesamt_Euro - dPreis, Reservierung_Temp.Buchungsdatum, false);



                // Guid.Empty selects the BUCHUNG keys; any other AId selects the ARRANGEMENT keys.
                if (Reservierung_Temp.AId == Guid.Empty)
                {
                    //Anzahl
                    double dAnzahlBuchung = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_BUCHUNG", sSystem, Reservierung_Temp.Buchungsdatum, true);
                    double dNaechteBuchung = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_BUCHUNG", sSystem, Reservierung_Temp.Buchungsdatum, true);
                    double dUmsatzBuchung = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_BUCHUNG", sSystem, Reservierung_Temp.Buchungsdatum, true);

                    //Euro
                    double dAnzahlBuchung_Euro = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_BUCHUNG", sSystem, Reservierung_Temp.Buchungsdatum, false);
                    double dNaechteBuchung_Euro = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_BUCHUNG", sSystem, Reservierung_Temp.Buchungsdatum, false);
                    double dUmsatzBuchung_Euro = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_BUCHUNG", sSystem, Reservierung_Temp.Buchungsdatum, false);


                    //Anzahl
                    Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_BUCHUNG", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlBuchung) - 1), Reservierung_Temp.Buchungsdatum, true);
                    Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_BUCHUNG", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteBuchung) - iTage), Reservierung_Temp.Buchungsdatum, true);
                    Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_BUCHUNG", sSystem, dUmsatzBuchung - dPreis, Reservierung_Temp.Buchungsdatum, true);

                    //Euro
                    Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_BUCHUNG", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlBuchung_Euro) - 1), Reservierung_Temp.Buchungsdatum, false);
                    Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_BUCHUNG", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteBuchung_Euro) - iTage), Reservierung_Temp.Buchungsdatum, false);
                    Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_BUCHUNG", sSystem, dUmsatzBuchung_Euro - dPreis, Reservierung_Temp.Buchungsdatum, false);
                }
                else
                {
                    //Anzahl
                    double dAnzahlArrangement = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_ARRANGEMENT", sSystem, Reservierung_Temp.Buchungsdatum, true);
                    double dNaechteArrangement = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_ARRANGEMENT", sSystem, Reservierung_Temp.Buchungsdatum, true);
                    double dUmsatzArrangement = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_ARRANGEMENT", sSystem, Reservierung_Temp.Buchungsdatum, true);

                    //Euro
                    double dAnzahlArrangement_Euro = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_ARRANGEMENT", sSystem, Reservierung_Temp.Buchungsdatum, false);
                    double dNaechteArrangement_Euro = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_ARRANGEMENT", sSystem, Reservierung_Temp.Buchungsdatum, false);
                    double dUmsatzArrangement_Euro = Statistik_Manager.Get_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_ARRANGEMENT", sSystem, Reservierung_Temp.Buchungsdatum, false);


                    //Anzahl
                    Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_ARRANGEMENT", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlArrangement) - 1), Reservierung_Temp.Buchungsdatum, true);
                    Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_ARRANGEMENT", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteArrangement) - iTage), Reservierung_Temp.Buchungsdatum, true);
                    Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_ARRANGEMENT", sSystem, dUmsatzArrangement - dPreis, Reservierung_Temp.Buchungsdatum, true);

                    //Euro
                    Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "ANZAHL_ARRANGEMENT", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahlArrangement_Euro) - 1), Reservierung_Temp.Buchungsdatum, false);
                    Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "NAECHTE_ARRANGEMENT", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechteArrangement_Euro) - iTage), Reservierung_Temp.Buchungsdatum, false);
                    Statistik_Manager.Update_Statistik(Reservierung_Temp.sHotelId, "UMSATZ_ARRANGEMENT", sSystem, dUmsatzArrangement_Euro - dPreis, Reservierung_Temp.Buchungsdatum, false);
                }

            }
            catch (Exception ex)
            {
                // Same log-and-continue handling as V4; updates already written stay in place.
                Write_ProtokollFehler(Reservierung_Temp.sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        #endregion

        #region Allgemeine Funktionen

        /// <summary>
        /// Queries VERFUEGBARKEIT for the hotel, category and year and returns only one column per
        /// day from DateTime_Start up to but not including DateTime_Ende. Both bounds are cut to
        /// Date, so their times of day make no difference.
        /// </summary>
        public System.Data.DataTable Get_VerfuegbarkeitenBuchungszeitraum(string sHotelId, string sKategorieId, int iJahr, DateTime DateTime_Start, DateTime DateTime_Ende)
        {
            try
            {
                SqlFunctions SqlManager = new SqlFunctions();
                string Tage = "";

                // Half-open range: a start on day of year 32 and an end on day 35 visit days 32,
                // 33 and 34. If the end is not after the start, the loop never runs and Tage stays
                // empty.
                for (DateTime DateTime_Temp = DateTime_Start.Date; DateTime_Temp < DateTime_Ende.Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                {
                    // Each column name is TAG plus the day of year padded to three digits, so day
                    // 5 gives TAG005 and day 200 gives TAG200; names are appended directly one
                    // after another. The number comes from the loop date, not from iJahr.
                    Tage = Tage + "TAG" + DateTime_Temp.DayOfYear.ToString().PadLeft(3, '0');
                }

                // The category id has each single quote doubled before it goes inside the quoted
                // literal, and a null category becomes an empty string. The hotel id passes
                // through Check_Eingaben, and iJahr, being an int, is written as plain digits.
                string Sql_State = "select " + Tage + " from VERFUEGBARKEIT where HOTEL_ID='" + Check_Eingaben(sHotelId, true, -1) + "' and KATEGORIE_ID='" + (sKategorieId ?? "").Replace("'", "''") + "' and JAHR='" + iJahr.ToString() + "'";
                DataTable dtt = SqlManager.Get_DataFromDatabase(Sql_State);

                return dtt;
            }
            catch (Exception ex)
            {
                // Any failure is both logged and emailed, then rethrown by the bare throw with its
                // original stack trace, so callers must handle it themselves.
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        #endregion

        #region Passwort neu erstellen

        /// <summary>
        /// Builds a nine-character password of six decimal digits followed by three lowercase
        /// letters, all taken from one block of cryptographic random bytes.
        /// </summary>
        public string Get_NeuesPasswort()
        {
            try
            {
                // Nine bytes, one per character: positions 0 to 5 feed the digits and 6 to 8 the
                // letters.
                byte[] Zufall = new byte[9];
                using (RNGCryptoServiceProvider Rng = new RNGCryptoServiceProvider())
                    Rng.GetBytes(Zufall);

                StringBuilder Passwort = new StringBuilder();
                // Each byte from 0 to 255 is reduced modulo 10 to one digit, so byte 137 gives 7.
                for (int iStelle = 0; iStelle < 6; iStelle++)
                    Passwort.Append(Zufall[iStelle] % 10);
                // Letters use the byte modulo 60, a value from 0 to 59, which Get_Zeichen maps to
                // a letter; byte 200 gives 20 and so u.
                for (int iStelle = 6; iStelle < 9; iStelle++)
                    Passwort.Append(Get_Zeichen(Zufall[iStelle] % 60));

                return Passwort.ToString();
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer.Angebotmanager", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // On failure the fallback is the current time as a twelve-digit string of day,
                // month, two-digit year, 12-hour clock hour, minute and second, so it holds no
                // letters.
                return DateTime.Now.ToString("ddMMyyhhmmss");
            }
        }

        /// <summary>
        /// Maps 0 to 25 onto a to z, 26 to 51 onto a to z again, and 52 to 59 onto a to h, so every
        /// value from 0 to 59 hits a case and returns from inside the switch.
        /// </summary>
        private string Get_Zeichen(int iZahl)
        {
            try
            {
                switch (iZahl)
                {
                    case 0:
                    case 26:
                    case 52: { return "a"; }

                    case 1:
                    case 27:
                    case 53: { return "b"; }

                    case 2:
                    case 28:
                    case 54: { return "c"; }

                    case 3:
                    case 29:
                    case 55: { return "d"; }

                    case 4:
                    case 30:
                    case 56: { return "e"; }

                    case 5:
                    case 31:
                    case 57: { return "f"; }

                    case 6:
                    case 32:
                    case 58: { return "g"; }

                    case 7:
                    case 33:
                    case 59: { return "h"; }

                    case 8:
                    case 34: { return "i"; }

                    case 9:
                    case 35: { return "j"; }

                    case 10:
                    case 36: { return "k"; }

                    case 11:
                    case 37: { return "l"; }

                    case 12:
                    case 38: { return "m"; }

                    case 13:
                    case 39: { return "n"; }

                    case 14:
                    case 40: { return "o"; }

                    case 15:
                    case 41: { return "p"; }

                    case 16:
                    case 42: { return "q"; }

                    case 17:
                    case 43: { return "r"; }

                    case 18:
                    case 44: { return "s"; }

                    case 19:
                    case 45: { return "t"; }

                    case 20:
                    case 46: { return "u"; }

                    case 21:
                    case 47: { return "v"; }

                    case 22:
                    case 48: { return "w"; }

                    case 23:
                    case 49: { return "x"; }

                    case 24:
                    case 50: { return "y"; }

                    case 25:
                    case 51: { return "z"; }
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler("", "IxneDex.BusinessLayer.Angebotmanager", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

            }

            // Reached only for a number outside 0 to 59, which then yields f.
            return "f";
        }

        #endregion

        #region Write and Excel

        /// <summary>
        /// Appends sText, preceded by the current time on its own line, to a per-day file named
        /// yyyy-MM-dd.txt in the sOrdner subfolder of the folder Get_LogOrdner returns. Up to five
        /// attempts are made, with a 200 ms pause after each failure; after the fifth failure the
        /// text is dropped and no error reaches the caller.
        /// </summary>
        public void Write_SchnittstelleAblaufProtokoll(string sText, string sOrdner)
        {
            for (int count = 0; count < 5; count++)
            {
                try
                {
                    // CreateDirectory swallows its own errors, so a folder that cannot be created
                    // shows up as an exception from File.AppendText and counts as a failed
                    // attempt.
                    CreateDirectory(Path.Combine(Get_LogOrdner(), sOrdner));
                    // The file name uses the date at the moment of writing, so entries after
                    // midnight go into the next day's file. The time and the text are separated by
                    // CRLF, and WriteLine ends the entry with a line break.
                    using (StreamWriter log = File.AppendText(Path.Combine(Get_LogOrdner(), sOrdner, DateTime.Now.ToString("yyyy-MM-dd") + ".txt")))
                        log.WriteLine(DateTime.Now.ToString("HH:mm:ss") + "\r\n" + sText);

                    // Stops the retries after the first successful write, so each call writes the
                    // text once.
                    break;
                }
                catch (Exception)
                {
                    // The pause gives a file that is briefly held open elsewhere a chance to
                    // become free before the next attempt.
                    System.Threading.Thread.Sleep(200);
                }
            }
        }

        /// <summary>
        /// Creates sPfad only when it is missing and then applies Set_OrdnerSicherheit to the new
        /// folder; an existing folder is left untouched. Any exception, including one from
        /// Set_OrdnerSicherheit, is swallowed, so a folder can exist without that second step
        /// having finished.
        /// </summary>
        private void CreateDirectory(string sPfad)
        {
            try
            {
                if (!Directory.Exists(sPfad))
                {
                    Directory.CreateDirectory(sPfad);
                    Set_OrdnerSicherheit(sPfad);
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }
}
