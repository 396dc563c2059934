/*
 * Builds guest placeholders and running price totals for the bookable rooms of a booking object
 * (IBE), and passes voucher checks on to VoucherFunctions. Each public method receives an IBE
 * instance, changes it in place and returns that same instance, so all state lives in the object
 * passed in and none in this class. Get_Gaeste only creates empty guest entries, while
 * Get_Gastdaten does the same and also sums rate, extra-service and board prices into dGesamtpreis
 * and dGesamtpreisRabatt. Get_Gastdaten also cuts each room's board list down to the highest board
 * level it finds. Errors are logged through Functions.Write_ProtokollFehler; the two Get methods
 * rethrow them, and the voucher check returns the input instead.
 */
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.IBE;
using IxneDex.BusinessLayer.IBE.V5.Konfiguration;
using System;
using System.Data.SqlClient;
using System.Reflection;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;

namespace IxneDex.BusinessLayer.IBE.V5
{
    /// <summary>
    /// Has no fields, so separate calls share nothing except the IBE object the caller passes back
    /// in.
    /// </summary>
    public class GastdatenFunctions
    {
        public GastdatenFunctions()
        {
        }

        #region Get

        /// <summary>
        /// Makes sure every active bookable room has one guest entry per adult and child, without
        /// touching rooms that already have guests.
        /// </summary>
        public IBE Get_Gaeste(IBE IBE_Temp)
        {
            // Temporäres Objekt für Funktionen.
            Functions F = new Functions();

            // F is created before the try so that the catch block can use it for logging.
            try
            {
                // Prüfen, ob die Sprache verfügbar ist.
                F.Check_Sprache(IBE_Temp.sSprache);

                // With no room list, the object is returned exactly as it was received.
                if (IBE_Temp.List_BuchbareZimmer != null)
                {
                    // Für jedes Zimmer.
                    for (int Z = 0; Z < IBE_Temp.List_BuchbareZimmer.Count; Z++)
                    {
                        // Inactive rooms are skipped, so their guest lists stay null or empty.
                        if (IBE_Temp.List_BuchbareZimmer[Z].bAktiv)
                        {
                            // Die Gästeliste leerer das Zimmer.
                            if (IBE_Temp.List_BuchbareZimmer[Z].List_Gaeste == null || IBE_Temp.List_BuchbareZimmer[Z].List_Gaeste.Count == 0)
                            {
                                // Gästeliste erstellen.
                                IBE_Temp.List_BuchbareZimmer[Z].List_Gaeste = new System.Collections.Generic.List<Gast>();

                                // Die Anzahl der Gäste entprechend der Anzahl der Erwachsenen und Kinder anlegen.
                                for (int G = 0; G < IBE_Temp.List_BuchbareZimmer[Z].iAnzahlErwachsene + IBE_Temp.List_BuchbareZimmer[Z].iAnzahlKinder; G++)
                                {
                                    // iNummer is read before Add, so guests are numbered from 1;
                                    // for 2 adults and 1 child the entries get 1, 2 and 3.
                                    IBE_Temp.List_BuchbareZimmer[Z].List_Gaeste.Add(new Gast()
                                    {
                                        iNummer = IBE_Temp.List_BuchbareZimmer[Z].List_Gaeste.Count + 1,
                                    });
                                }
                            }
                        }
                    }
                }

                return IBE_Temp;
            }
            catch (Exception ex)
            {
                // Logs the hotel id, the runtime class name, the method name found by reflection,
                // and the exception's message and stack trace.
                F.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // A bare throw passes the same exception on to the caller with its original stack
                // trace.
                throw;
            }
        }

        /// <summary>
        /// For each active room, totals the prices of the selected rates, extra services and the
        /// one kept board option into the IBE totals, and fills empty guest lists the same way
        /// Get_Gaeste does.
        /// </summary>
        public IBE Get_Gastdaten(IBE IBE_Temp)
        {
            // Temporäres Objekt für Funktionen.
            Functions F = new Functions();

            try
            {
                // Prüfen, ob die Sprache verfügbar ist.
                F.Check_Sprache(IBE_Temp.sSprache);

                if (IBE_Temp.List_BuchbareZimmer != null)
                {
                    // Für jedes Zimmer.
                    for (int Z = 0; Z < IBE_Temp.List_BuchbareZimmer.Count; Z++)
                    {
                        if (IBE_Temp.List_BuchbareZimmer[Z].bAktiv)
                        {
                            #region Gesamtpreis
                            // Both totals are set to zero here, before this room's rates, extras
                            // and board are added.
                            IBE_Temp.dGesamtpreis = 0.0;
                            IBE_Temp.dGesamtpreisRabatt = 0.0;

                            // Preis aller Zimmer zusammenrechnen.
                            if (IBE_Temp.List_BuchbareZimmer[Z].List_Zimmer != null &&  IBE_Temp.List_BuchbareZimmer[Z].List_Zimmer.Count > 0)
                            {

                                // A rate counts only when its room, its arrangement and the rate
                                // itself are all active; null arrangement or rate lists are
                                // skipped, not treated as errors.
                                for (int F1 = 0; F1 < IBE_Temp.List_BuchbareZimmer[Z].List_Zimmer.Count; F1++)
                                {
                                    if (IBE_Temp.List_BuchbareZimmer[Z].List_Zimmer[F1].bAktiv && IBE_Temp.List_BuchbareZimmer[Z].List_Zimmer[F1].List_RatenArrangement != null)
                                    {
                                        for (int F2 = 0; F2 < IBE_Temp.List_BuchbareZimmer[Z].List_Zimmer[F1].List_RatenArrangement.Count; F2++)
                                        {
                                            if (IBE_Temp.List_BuchbareZimmer[Z].List_Zimmer[F1].List_RatenArrangement[F2].bAktiv && IBE_Temp.List_BuchbareZimmer[Z].List_Zimmer[F1].List_RatenArrangement[F2].List_Raten != null)
                                            {
                                                for (int F3 = 0; F3 < IBE_Temp.List_BuchbareZimmer[Z].List_Zimmer[F1].List_RatenArrangement[F2].List_Raten.Count; F3++)
                                                {
                                                    if (IBE_Temp.List_BuchbareZimmer[Z].List_Zimmer[F1].List_RatenArrangement[F2].List_Raten[F3].bAktiv)
                                                    {
                                                        // A positive discounted price replaces the normal
                                                        // price and is also added to dGesamtpreisRabatt. For
                                                        // example, rate A costs 100 with a discounted price
                                                        // of 90 and rate B costs 50 with none; this gives
                                                        // dGesamtpreis 140 and dGesamtpreisRabatt 90.
                                                        if (IBE_Temp.List_BuchbareZimmer[Z].List_Zimmer[F1].List_RatenArrangement[F2].List_Raten[F3].dGesamtpreisRabatt > 0)
                                                        {
                                                            IBE_Temp.dGesamtpreis += IBE_Temp.List_BuchbareZimmer[Z].List_Zimmer[F1].List_RatenArrangement[F2].List_Raten[F3].dGesamtpreisRabatt;
                                                            IBE_Temp.dGesamtpreisRabatt += IBE_Temp.List_BuchbareZimmer[Z].List_Zimmer[F1].List_RatenArrangement[F2].List_Raten[F3].dGesamtpreisRabatt;
                                                        }
                                                        else
                                                        {
                                                            // Without a discount, only dGesamtpreis grows, so
                                                            // dGesamtpreisRabatt stays 0 when none of the rates
                                                            // is discounted.
                                                            IBE_Temp.dGesamtpreis += IBE_Temp.List_BuchbareZimmer[Z].List_Zimmer[F1].List_RatenArrangement[F2].List_Raten[F3].dGesamtpreis;
                                                        }
                                                    }
                                                }

                                            }
                                        }
                                    }
                                }
                            }
                            #endregion

                            // Die Gästeliste leerer das Zimmer.
                            if (IBE_Temp.List_BuchbareZimmer[Z].List_Gaeste == null || IBE_Temp.List_BuchbareZimmer[Z].List_Gaeste.Count == 0)
                            {
                                // Gästeliste erstellen.
                                IBE_Temp.List_BuchbareZimmer[Z].List_Gaeste = new System.Collections.Generic.List<Gast>();

                                // Die Anzahl der Gäste entprechend der Anzahl der Erwachsenen und Kinder anlegen.
                                for (int G = 0; G < IBE_Temp.List_BuchbareZimmer[Z].iAnzahlErwachsene + IBE_Temp.List_BuchbareZimmer[Z].iAnzahlKinder; G++)
                                {
                                    // Same numbering as in Get_Gaeste: iNummer is Count + 1, read
                                    // before each Add.
                                    IBE_Temp.List_BuchbareZimmer[Z].List_Gaeste.Add(new Gast()
                                    {
                                        iNummer = IBE_Temp.List_BuchbareZimmer[Z].List_Gaeste.Count + 1,
                                    });
                                }
                            }

                            #region Add Extraleistungen
                            // Every extra service with a positive quantity adds price times
                            // quantity, whatever its active flag is.
                            if (IBE_Temp.List_BuchbareZimmer[Z].List_Extraleistungen != null)
                            {
                                for (int F0 = 0; F0 < IBE_Temp.List_BuchbareZimmer[Z].List_Extraleistungen.Count; F0++)
                                {
                                    // A quantity of zero or less is skipped, so such an extra
                                    // never lowers the total.
                                    if (IBE_Temp.List_BuchbareZimmer[Z].List_Extraleistungen[F0].iMenge > 0)
                                    {
                                        IBE_Temp.dGesamtpreis += IBE_Temp.List_BuchbareZimmer[Z].List_Extraleistungen[F0].dPreis * IBE_Temp.List_BuchbareZimmer[Z].List_Extraleistungen[F0].iMenge;

                                        // The discounted total grows only when a discounted rate
                                        // already made it positive. Continuing the example, 2 × 15
                                        // = 30 gives 170 and 120.
                                        if (IBE_Temp.dGesamtpreisRabatt > 0)
                                        {
                                            IBE_Temp.dGesamtpreisRabatt += IBE_Temp.List_BuchbareZimmer[Z].List_Extraleistungen[F0].dPreis * IBE_Temp.List_BuchbareZimmer[Z].List_Extraleistungen[F0].iMenge;
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region Add Verpflegungen
                            // Walks the board options and keeps only the highest level it finds.
                            // iKeineVerpflegungIndex always points to the entry currently kept,
                            // whatever its level.
                            if (IBE_Temp.List_BuchbareZimmer[Z].List_Verpflegungen != null)
                            {
                                // EnumTyp records the highest board level accepted so far and
                                // starts at the lowest level.
                                EnumZuschlagTyp EnumTyp = EnumZuschlagTyp.KeineVerpflegung;
                                int iKeineVerpflegungIndex = -1;

                                for (int F0 = 0; F0 < IBE_Temp.List_BuchbareZimmer[Z].List_Verpflegungen.Count; F0++)
                                {
                                    // Only active or mandatory options take part; the rest are
                                    // left in the list and ignored.
                                    if (IBE_Temp.List_BuchbareZimmer[Z].List_Verpflegungen[F0].bAktiv || IBE_Temp.List_BuchbareZimmer[Z].List_Verpflegungen[F0].bBuchungPflicht)
                                    {
                                        // The levels rise in this order: no board, breakfast, half
                                        // board, full board, all inclusive. A higher level
                                        // replaces the kept entry, and an equal or lower level
                                        // other than no board is left in the list but not used.
                                        switch (IBE_Temp.List_BuchbareZimmer[Z].List_Verpflegungen[F0].enumZuschlagTyp)
                                        {
                                            case EnumZuschlagTyp.KeineVerpflegung:
                                                if (EnumTyp != EnumZuschlagTyp.KeineVerpflegung)
                                                {
                                                    // Once a real board level is chosen, later no-board
                                                    // entries are removed. F0 is decreased so that the
                                                    // loop's increment lands on the item that moved into
                                                    // this slot.
                                                    IBE_Temp.List_BuchbareZimmer[Z].List_Verpflegungen.RemoveAt(F0);
                                                    F0--;
                                                }
                                                else
                                                {
                                                    // A no-board entry becomes the kept entry only while
                                                    // nothing higher has been seen; a later one replaces
                                                    // the earlier index.
                                                    iKeineVerpflegungIndex = F0;
                                                }
                                                break;

                                            case EnumZuschlagTyp.Fruehstueck:
                                                if (EnumTyp == EnumZuschlagTyp.KeineVerpflegung)
                                                {
                                                    EnumTyp = EnumZuschlagTyp.Fruehstueck;

                                                    // Wenn Frühstück verfügbar, "Keine Verpflegung entfernen.
                                                    if (iKeineVerpflegungIndex != -1)
                                                    {
                                                        // The kept entry always sits before F0, so removing
                                                        // it moves the current item down one slot, and F0 is
                                                        // decreased to follow it. For the list no board,
                                                        // breakfast, half board, only half board remains at
                                                        // the end, at index 0.
                                                        IBE_Temp.List_BuchbareZimmer[Z].List_Verpflegungen.RemoveAt(iKeineVerpflegungIndex);
                                                        F0--;
                                                    }

                                                    // F0 now points to the current item's new position,
                                                    // which becomes the kept entry.
                                                    iKeineVerpflegungIndex = F0;
                                                }
                                                break;

                                            case EnumZuschlagTyp.Halbpension:
                                                // Half board replaces only lower levels, so a second
                                                // half board or a later breakfast changes nothing.
                                                if (EnumTyp == EnumZuschlagTyp.KeineVerpflegung || EnumTyp == EnumZuschlagTyp.Fruehstueck)
                                                {
                                                    EnumTyp = EnumZuschlagTyp.Halbpension;

                                                    // Wenn Frühstück verfügbar, "Keine Verpflegung entfernen.
                                                    if (iKeineVerpflegungIndex != -1)
                                                    {
                                                        IBE_Temp.List_BuchbareZimmer[Z].List_Verpflegungen.RemoveAt(iKeineVerpflegungIndex);
                                                        F0--;
                                                    }

                                                    iKeineVerpflegungIndex = F0;
                                                }
                                                break;

                                            case EnumZuschlagTyp.Vollpension:
                                                // Full board replaces any of the three lower levels.
                                                if (EnumTyp == EnumZuschlagTyp.KeineVerpflegung || EnumTyp == EnumZuschlagTyp.Fruehstueck || EnumTyp == EnumZuschlagTyp.Halbpension)
                                                {
                                                    EnumTyp = EnumZuschlagTyp.Vollpension;

                                                    // Wenn Frühstück verfügbar, "Keine Verpflegung entfernen.
                                                    if (iKeineVerpflegungIndex != -1)
                                                    {
                                                        IBE_Temp.List_BuchbareZimmer[Z].List_Verpflegungen.RemoveAt(iKeineVerpflegungIndex);
                                                        F0--;
                                                    }

                                                    iKeineVerpflegungIndex = F0;
                                                }
                                                break;

                                            case EnumZuschlagTyp.AllInclusive:
                                                // All inclusive is the top level and replaces every
                                                // other kept level.
                                                if (EnumTyp == EnumZuschlagTyp.KeineVerpflegung || EnumTyp == EnumZuschlagTyp.Fruehstueck || EnumTyp == EnumZuschlagTyp.Halbpension || EnumTyp == EnumZuschlagTyp.Vollpension)
                                                {
                                                    EnumTyp = EnumZuschlagTyp.AllInclusive;

                                                    // Wenn Frühstück verfügbar, "Keine Verpflegung entfernen.
                                                    if (iKeineVerpflegungIndex != -1)
                                                    {
                                                        IBE_Temp.List_BuchbareZimmer[Z].List_Verpflegungen.RemoveAt(iKeineVerpflegungIndex);
                                                        F0--;
                                                    }

                                                    iKeineVerpflegungIndex = F0;
                                                }
                                                break;
                                        }
                                    }
                                }

                                // Only the single kept option's dPreis is added once, as it
                                // stands, not multiplied by guests or nights.
                                if (iKeineVerpflegungIndex != -1)
                                {
                                    IBE_Temp.dGesamtpreis += IBE_Temp.List_BuchbareZimmer[Z].List_Verpflegungen[iKeineVerpflegungIndex].dPreis;

                                    // As with the extras, the discounted total grows only when it
                                    // is already positive.
                                    if (IBE_Temp.dGesamtpreisRabatt > 0)
                                    {
                                        IBE_Temp.dGesamtpreisRabatt += IBE_Temp.List_BuchbareZimmer[Z].List_Verpflegungen[iKeineVerpflegungIndex].dPreis;
                                    }
                                }
                            }
                            #endregion
                        }
                    }
                }

                return IBE_Temp;
            }
            catch (Exception ex)
            {
                // Logged the same way as in Get_Gaeste and then rethrown.
                F.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Delegates the voucher check to VoucherFunctions after the language check. Unlike the Get
        /// methods, it logs a failure and does not rethrow it.
        /// </summary>
        public IBE Check_Gutschein(IBE IBE_Temp)
        {
            // Temporäres Objekt für Funktionen.
            Functions F = new Functions();

            try
            {
                // Prüfen, ob die Sprache verfügbar ist.
                F.Check_Sprache(IBE_Temp.sSprache);

                VoucherFunctions VoucherFunctions = new VoucherFunctions();

                // Returns whatever VoucherFunctions returns, which need not be the same instance
                // that was passed in.
                return VoucherFunctions.Check_Gutschein(IBE_Temp);
            }
            catch (Exception ex)
            {
                // After logging, execution continues below instead of rethrowing, so callers do
                // not see the exception.
                F.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
            // Reached only after an exception, and returns the same IBE_Temp instance the method
            // received.
            return IBE_Temp;
        }
        #endregion
    }
}
